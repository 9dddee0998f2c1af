using System;
using System.Collections.Generic;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// Provides methods and fields for detecting 3- or 5-point signal waves within the available memory image.
    /// If the detection is successful, the caller can further perform process of analyzing datasource content
    /// and building some kind of report depending on the detected signal shape.
    /// </summary>
    /// <remarks>
    /// Each wave consists of certain number of points; this object can detect both plain and more complex waves.
    /// The Detect method starts with a topological array of 'uncertain' points within a local range of the current cursor position.
    /// The main mission of this routine is to refine the inflection points in a such a way that satisfies the spike requirements.
    /// Note: The WaveDetector examines data channel attached to a given SampleSequence object; it is assumed that the latter
    /// has been properly initialized for datasource samples inspection.
    /// </remarks>
    public class SignalWaveDetector
    {

        #region instance part
        /// <summary>
        /// The table of primary approximate points and refined inflection points.
        /// </summary>
        public WaveNode[] Nodes;

        /// <summary>
        /// The number of points that constitute the given shape of detected wave.
        /// </summary>
        public int PointCount { get; private set; }



        /// <summary>
        /// The standard layout is Nodes[0..3]. Nodes[1] and Nodes[2] are the two extremes around
        /// the cursor, and Nodes[0] and Nodes[3] are the outer turning points.
        /// </summary>
        const int StandardModePointCount = 4; // the number of inflection points of the classical spike
        const int AdvancedModePointCount = 5; // inflection points pair at each side of the spike ansd the 'peak'
        /// <summary> 
        /// The variable indicating advanced mode of spike detection.
        /// In advanced mode the wave detection is performed according
        /// too the spike parameter set donated by the caller.
        /// </summary>
        public bool AdvancedMode { get; set; }



        private int SamplingFrequency;

        PlotView BoundPlot;

        /// <summary>
        /// Initializes a new instance of the SignalWaveDetector class.
        /// </summary>
        public SignalWaveDetector() { }

        float fSensivity = 3f;

        /// <summary>
        /// Initializes process of 3- or 5-point wave detection and inflection refinement.
        /// </summary>
        /// <param name="BoundPlot">The current view object; to be moved in future revisions.</param>
        /// <param name="SamplingFrequency">The SamplingFrequency value of the current datasource object.</param>
        public void SetParameters(PlotView BoundPlot, int SamplingFrequency)
        {
            // internal initialization code  
            this.BoundPlot = BoundPlot;
            this.SamplingFrequency = SamplingFrequency;
            // PointCount and the size of Nodes follow AdvancedMode as it is at this call, so
            // AdvancedMode must be set before SetParameters.
            this.PointCount = AdvancedMode ? AdvancedModePointCount : StandardModePointCount;
            this.Nodes = new WaveNode[PointCount];
            for (int i=0; i<PointCount; i++)
                Nodes[i] = new WaveNode();

            if (AdvancedMode)
            {
                // The value is in units of the filtered channel data. A move of more than 3 counts
                // as a real turn, and smaller wiggles are ignored.
                this.fSensivity = 3f;
                // at filter range 10 ... 30 the sensivity of 3 looks reasonable... up to when the filter is really turned off
            }
            else
            {
                this.fSensivity = 3f;
            }
        }

        /// <summary>
        /// Deifnes process of the detector destruction.
        /// </summary>
        public void Destroy()
        {            BoundPlot = null;            Nodes = null;        }

        /// <summary>
        /// Walks sample by sample from iExtTic in iDirection (+1 or -1). It tracks the running
        /// extreme of the current slope and returns true once the signal falls back from that
        /// extreme by more than fSensivity. On true, iExtTic and fExtValue hold the extreme and
        /// iSlope holds the slope that led up to it. iSlope 0 means no slope is known yet. On
        /// false, the ref values may already have moved.
        /// </summary>
        public bool LocateInflection(DataSource ds, int iDirection,
            int iChannelDataIndex, ref int iSlope, ref long iExtTic, ref float fExtValue)
        {
            // The walk is capped at twice the sampling frequency. For example, at 250 Hz the loop
            // runs at most 501 steps, about two seconds of signal, and then gives up with false.
            int iLimitedLength = SamplingFrequency * 2;

            var daco = (CyclicDataMatrix<float>)ds.AccessMatrix();
            int iNestedLoop = 0;

            long iCursorTic = iExtTic;
            do
            {
                iCursorTic += iDirection;

                if (iCursorTic < 0)
                    return false;
                if (iCursorTic >= ds.TotalCollapsedSampleCount)
                    return false;

                // Any of these bounds ends the search with false, so a wave near the edge of the
                // recording or of the loaded window is never reported.
                if (iCursorTic < daco.SafeBoundTickStart || iCursorTic >= daco.SafeBoundTickStop)
                    return false;
                float fData = daco.GetBoundDataImplicit(iChannelDataIndex, iCursorTic, DataReadMode.Filtered);

                // Going forward, an equal sample still moves the extreme, so the latest of several
                // equal samples wins. Going backward, an equal sample does not move it, so the
                // sample nearest the start wins.
                if (iDirection == 1)
                {
                    if (iSlope == 1)
                    {
                        if (fData >= fExtValue)
                        {
                            iExtTic = iCursorTic;
                            fExtValue = fData;
                        }
                        else
                            if (fData < fExtValue - this.fSensivity)
                                return true;
                    }

                    if (iSlope == -1)
                    {
                        if (fData <= fExtValue)
                        {
                            iExtTic = iCursorTic;
                            fExtValue = fData;
                        }
                        else
                            if (fData > fExtValue + this.fSensivity)
                                return true;
                    }
                }
                else
                {
                    if (iSlope == 1)
                    {
                        if (fData > fExtValue)
                        {
                            iExtTic = iCursorTic;
                            fExtValue = fData;
                        }
                        else
                            if (fData < fExtValue - this.fSensivity)
                                return true;
                    }
                    if (iSlope == -1)
                    {
                        if (fData < fExtValue)
                        {
                            iExtTic = iCursorTic;
                            fExtValue = fData;
                        }
                        else
                            if (fData > fExtValue + this.fSensivity)
                                return true;
                    }
                }

                // This runs after the slope blocks, so a slope chosen here is first tested against
                // the next sample. Going from 0 to a slope needs a move of more than fSensivity
                // from the start value.
                if (iSlope == 0)
                {
                    if (fData > fExtValue + this.fSensivity)
                    {
                        iSlope = 1;
                        iExtTic = iCursorTic;
                        fExtValue = fData;
                    }

                    if (fData < fExtValue - this.fSensivity)
                    {
                        iSlope = -1;
                        iExtTic = iCursorTic;
                        fExtValue = fData;
                    }
                }
                iNestedLoop++;
            }
            while (iNestedLoop <= iLimitedLength);

            return false;
        }

        /// <summary>
        /// Perform execution of the spike detection algorithm.
        /// </summary>
        /// <param name="lead">The source describing the range of data where the detection will be performed,
        /// the lead channel, and the initial sample for detection.</param>
        /// <returns></returns>
        internal bool Detect(SampleSequence lead)
        {
            if (lead == null)
                return false;
            if (lead.Race == null)
                return false;

            if (lead.Race.DataSourceLink == null)
            {
                return false;
            }

            bool bConformed = true;

            var daco = lead.Race.DataSourceLink.AccessMatrix() as CyclicDataMatrix<float>;
            if (daco == null)
                return false;

            int iChannelDataIndex = lead.CompositeChannelLink.DataIndex;
            float fLeadSignalValue = daco.GetBoundDataImplicit(iChannelDataIndex, lead.TicDetect, DataReadMode.Filtered);

            int iTrendDirection = 0;
            long iTrendValueTic = 0;
            float fTrendValue = 0;

            if (Nodes == null)
                return false;

            if (!AdvancedMode)
            {
                if (bConformed)
                {
                    iTrendDirection = 0;
                    iTrendValueTic = lead.TicDetect;
                    fTrendValue = fLeadSignalValue;
                    // The first extreme is searched backward from the cursor with no slope given,
                    // so it may be a peak or a trough.
                    if (LocateInflection(lead.Race.DataSourceLink, -1, iChannelDataIndex,
                        ref iTrendDirection, ref iTrendValueTic, ref fTrendValue))
                    {
                        this.Nodes[1].Tick = iTrendValueTic;
                        this.Nodes[1].Value = fTrendValue;
                    }
                    else
                        bConformed = false;
                }

                if (bConformed)
                {
                    // Negating the slope alternates between seeking a maximum and a minimum, so
                    // Nodes[1..3] come out as alternating extremes.
                    iTrendDirection = -iTrendDirection;
                    iTrendValueTic = lead.TicDetect;
                    fTrendValue = fLeadSignalValue;
                    if (LocateInflection(lead.Race.DataSourceLink, +1, iChannelDataIndex,
                        ref iTrendDirection, ref iTrendValueTic, ref fTrendValue))
                    {
                        Nodes[2].Tick = iTrendValueTic;
                        Nodes[2].Value = fTrendValue;
                    }
                    else
                        bConformed = false;
                }

                // iTrendValueTic and fTrendValue are not reset here, so Nodes[3] continues from
                // Nodes[2].
                if (bConformed)
                {
                    iTrendDirection = -iTrendDirection;
                    if (LocateInflection(lead.Race.DataSourceLink, +1, iChannelDataIndex,
                        ref iTrendDirection, ref iTrendValueTic, ref fTrendValue))
                    {
                        Nodes[3].Tick = iTrendValueTic;
                        Nodes[3].Value = fTrendValue;
                    }
                    else
                        bConformed = false;
                }

                if (bConformed)
                {
                    iTrendDirection = -iTrendDirection;
                    // Nodes[0] is sought backward from Nodes[1] and not from the cursor, so it
                    // lies on the far side of the first extreme.
                    iTrendValueTic = Nodes[1].Tick;
                    fTrendValue = (float)Nodes[1].Value;
                    if (LocateInflection(lead.Race.DataSourceLink, -1, iChannelDataIndex,
                        ref iTrendDirection, ref iTrendValueTic, ref fTrendValue))
                    {
                        Nodes[0].Tick = iTrendValueTic;
                        Nodes[0].Value = fTrendValue;
                    }
                    else
                        bConformed = false;
                }

                // If an outer point falls on the same sample as its neighbour, the wave has no
                // flank on that side and is rejected.
                if (Nodes[0].Tick == Nodes[1].Tick
                    || Nodes[2].Tick == Nodes[3].Tick)
                    bConformed = false; // check temporarily...
            }
            else
            {
                long iPrevTic = 0;
                float fPrevValue = 0;
                int i;
                // In advanced mode every point is sought forward: the first from the cursor, and
                // each later one from the previous extreme with the slope reversed. A failure
                // stops the loop and leaves the remaining nodes as they were.
                for (i = 0; i < PointCount; i++)
                {
                    if (i == 0)
                    {
                        iTrendDirection = 0;
                        iTrendValueTic = lead.TicDetect;
                        fTrendValue = fLeadSignalValue;
                    }
                    else
                    {
                        iTrendDirection = -iTrendDirection;
                        iTrendValueTic = iPrevTic;
                        fTrendValue = fPrevValue;
                    }
                    if (LocateInflection(lead.Race.DataSourceLink, +1, iChannelDataIndex,
                        ref iTrendDirection, ref iTrendValueTic, ref fTrendValue))
                    {
                        this.Nodes[i].Tick = iTrendValueTic;
                        this.Nodes[i].Value = fTrendValue;

                        iPrevTic = iTrendValueTic;
                        fPrevValue = fTrendValue;
                    }
                    else
                    {
                        bConformed = false;
                        return bConformed;
                    }
                }

                // get the prev/next values of the peak point
                int iPeakPos = 1;
                WaveNode PointPeak = Nodes[iPeakPos];
                long iPeakTic = PointPeak.Tick;
                float fPeakValue = daco.GetBoundDataImplicit(iChannelDataIndex, iPeakTic, DataReadMode.Filtered);
                long iPeakPrvTic = PointPeak.Tick - 1;
                float fPeakPrvValue = daco.GetBoundDataImplicit(iChannelDataIndex, iPeakPrvTic, DataReadMode.Filtered);
                long iPeakNxtTic = PointPeak.Tick + 1;
                float fPeakNxtValue = daco.GetBoundDataImplicit(iChannelDataIndex, iPeakNxtTic, DataReadMode.Filtered);

                PointPeak.PrevValue = fPeakPrvValue;
                PointPeak.NextValue = fPeakNxtValue;
            }

            return bConformed;
        }

        /// <summary>
        /// Provide method for reporting the spike conformation.
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            // a pattern for spike description...
            System.Text.StringBuilder spikedescr = new StringBuilder();
            // A description is built only when the outer points are in time order. Otherwise no
            // frequency or amplitude lines are written.
            if (Nodes[3].Tick > Nodes[0].Tick)
            {
                string frequency = @"-";
                string amplitude = @"-";

                long duration = 0;
                // The amplitude is the larger of the middle swing and one outer swing. The side is
                // chosen by whether Nodes[0] lies below Nodes[1].
                double magnitude = Math.Abs(Nodes[2].Value - Nodes[1].Value);
                // dual value switcher
                if (Nodes[0].Value < Nodes[1].Value)
                {
                    // The duration spans three nodes on the side selected above. It is then taken
                    // as one period.
                    duration = Nodes[2].Tick - Nodes[0].Tick;
                    double dAltMagn = Math.Abs(Nodes[0].Value - Nodes[1].Value);
                    if (magnitude < dAltMagn)
                        magnitude = dAltMagn;
                }
                else
                {
                    duration = Nodes[3].Tick - Nodes[1].Tick;
                    double dAltMagn = Math.Abs(Nodes[3].Value - Nodes[2].Value);
                    if (magnitude < dAltMagn)
                        magnitude = dAltMagn;
                }
                if(duration!=0)
                    frequency = UnitFactorConvert.ShowValue((float)((float)(double)SamplingFrequency / duration), MeasureUnits.Freq);
                amplitude = UnitFactorConvert.ShowValue(magnitude, MeasureUnits.Generic);
                spikedescr.AppendLine(frequency);
                spikedescr.AppendLine(amplitude);
            }

            if (AdvancedMode)
            {
                spikedescr.AppendLine("Spike Parameters");

                // This reads five nodes, so Nodes must have been allocated while AdvancedMode was
                // on.
                int iPointCount = 5;
                List<WaveNode> nodeList = new List<WaveNode>();
                for(int i=0; i<iPointCount; i++)
                    nodeList.Add(Nodes[i]);
                string desc = null;

                this.BoundPlot.TunePar.spikeWaveMetric.SetDetectionParameters(this.SamplingFrequency);
                this.BoundPlot.TunePar.spikeWaveMetric.Conforms(nodeList, true, ref desc);

                spikedescr.AppendFormat(desc);
            }

            return spikedescr.ToString();
        }
        #endregion
    }
}
