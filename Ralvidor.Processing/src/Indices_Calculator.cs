/*
 * Builds a per-channel histogram of signal periods expressed as frequency bins, taken from two
 * kinds of key points: upward zero crossings with hysteresis, and midpoints of trough-to-peak
 * rises. CreateProcessData sizes the segments and buffers. ProcessSegment then runs both detectors
 * on each channel of every segment, writing marks into the shared KeyPoint buffer.
 * ExtrudeFrequencies turns the spacing between consecutive marks into bin counts that are added to
 * the channel's fibre. ChannelIndexCalc keeps detector state across segments, and PostProcessData
 * converts the counts into percentages of the cycles possible at each frequency.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class Indices_Calculator : FibreCalculator
    {
        /// <summary>
        /// Detector state carried from one segment to the next: CrossMin for the zero-crossing
        /// detector, and the extrema plus phase flag for the min-max detector, with x indices
        /// shifted to be relative to the next segment's start.
        /// </summary>
        private class ChannelIndexCalc
        {
            public float CrossMin;
            public ePoint min;
            public ePoint max;
            public ePoint absmin;
            public ePoint absmax;
            public bool plus;

            public ChannelIndexCalc()
            {
                CrossMin = 0;
                min.y = max.y = 0;
                min.x = max.x = 0;
                absmin.y = absmax.y = 0;
                absmin.x = absmax.x = 0;
                plus = false;
            }
        }
        List<ChannelIndexCalc> chlist = new List<ChannelIndexCalc>();

        /// <summary>
        /// A sample value y and its index x relative to the current segment start; x is negative
        /// for points from earlier segments.
        /// </summary>
        struct ePoint
        {
            public float y;
            public long x;
        }

        public Indices_Calculator(Session session, CalcParametersBase Params) : base(session, Params) { }
        #region MeasureUnits

        protected override void SetMeasureUnits()
        {
            DefaultDataValueProcMode = DataValueProcessingMode.DataValueProc_PeakToPeak;
                                                                                         // Base  Y
            VerticalUnits = MeasureUnits.Percents | MeasureUnits.VoltDivByHz;
                                                                              // Base  X
            HorizontalUnits = MeasureUnits.Hertz;
        }

        #endregion

        /// <summary>
        /// One mark per sample of the current segment: 0 for none, or 1–4 for a key point and its
        /// sub-sample class. Both detectors reuse it in turn.
        /// </summary>
        private byte[] KeyPoint;
        /// <summary>
        /// Per-bin counts for one channel and segment, where bin j stands for j/8 Hz (see
        /// ExtrudeFrequencies).
        /// </summary>
        private double[] FrequenciesZero;
        private double[] FrequenciesMinMax;

        private IndicesMode Mode = IndicesMode.ZeroCross;

        /// <summary>
        /// Hysteresis levels taken from Sensitivity[0] and Sensitivity[1]; the zero-crossing
        /// detector applies half of its level on each side of zero.
        /// </summary>
        private float fGisterZero;
        private float fGisterMinMax;

        /// <summary>
        /// Samples processed over all segments, counted once per segment; PostProcessData converts
        /// it to elapsed time.
        /// </summary>
        long TotalSegmentLength;
        const long BaseSegmentLength = 100000;

        /// <summary>
        /// When true, fraction 0 collects zero-crossing bins and fraction 1 collects min-max bins;
        /// otherwise Mode chooses which of them goes to fraction 0.
        /// </summary>
        private bool Simultaneous_Mode = true;

        /// <summary>
        /// Segment length is 100000 samples by default, or the master sampling frequency times the
        /// chunking seconds, floored; 500 Hz × 20 s gives 10000. Each fibre gets 2 fractions of
        /// 2000 bins. Returns false when the segment list check or the segmented setup fails, or
        /// when the buffers cannot be allocated, in which case an out-of-memory code is reported.
        /// </summary>
        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            IndicesCalcParameters Params = (IndicesCalcParameters)ActiveParams;


            CreateFibres(ProcessWrappersList.Count, FibreArrayMode.Linear);
            SetMeasureUnits();

            SegmentLength = BaseSegmentLength;

            if (Chunking != null && Chunking.ModeList.Seconds != 0)
            {
                SegmentLength = ((long)(CommonProc.FloorDown(session.Parameters.MasterSamplingFrequency *
                    Chunking.ModeList.Seconds)));
            }

            SegmentShift = 0;
            AdditionalSegmentCount = 0;
            AdditionalSegmentLength = 0;

            FibreResolution = 2000;
            FibreFractions = 2;
            OverallDataDensityFactor = 8;

            for (int i = 0; i < Fibres.ComplexSize; i++)
            {
                Fibres.SetFibreParameters(i, FibreFractions, FibreResolution, OverallDataDensityFactor, 1000);
            }

            SegmentVariableLengthEnabled = false;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;

            CreateSegmentList(IntervalList, session.Depository.ArtifactList);
            if (!CheckSegmentList())
            {
                return false;
            }

            if (!InitializeSegmentedDataProcessing((Composite)session.ActiveView, SegmentLength))
            {
                return false;
            }
            fGisterZero = (float)Params.Sensitivity[0];
            fGisterMinMax = (float)Params.Sensitivity[1];

            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                // One state object per channel, indexed like ProcessWrappersList.
                chlist.Add(new ChannelIndexCalc());
            }

            try
            {
                // Sized to a whole segment, because both detectors index it by sample position
                // within the segment.
                KeyPoint = new byte[SegmentLength];
                FrequenciesZero = new double[FibreResolution];
                FrequenciesMinMax = new double[FibreResolution];
            }
            catch (OutOfMemoryException)
            {
                ErrorCode = EEG9ErrorCode.EEGERR_OUTOFMEMORY;
                ErrorMessage = "";
                return false;
            }
            catch (Exception ex)
            {
                ErrorCode = EEG9ErrorCode.EEGERR_OUTOFMEMORY;
                ErrorMessage = ex.Message;
                return false;
            }

            TotalSegmentLength = 0;

            // One sub-processing per segment, matching the single progress step that
            // ProcessSegment reports.
            SubProcessingsCount = SegmentCount;
            SubProcessingsIterationsCount = 1;
            return true;
        }

        public override void DestroyProcessData()
        {
            if (KeyPoint != null)
            {
                KeyPoint = null;
            }
            if (FrequenciesZero != null)
            {
                FrequenciesZero = null;
            }
            if (FrequenciesMinMax != null)
            {
                FrequenciesMinMax = null;
            }


            base.DestroyProcessData();


        }

        /// <summary>
        /// For each composite channel with float segment data and a fibre, bins the zero-crossing
        /// marks before the min-max detector overwrites KeyPoint with its own marks, then adds both
        /// histograms to the fibre. Bin 0 is never added to. Returns false on cancellation.
        /// </summary>
        protected override bool ProcessSegment(TickInterval interval)
        {

            float[] segment_data = null;
            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                ViewCompositeChannel vch = ProcessWrappersList[i].channel_ as ViewCompositeChannel;
                if (vch != null)
                {
                    SegmentedDataBuilder<float> builder = sreader.GetSegmentedDataBuilder(vch.DataSourceID) as SegmentedDataBuilder<float>;
                    if (builder != null)
                    {


                        int findex = Fibres.GetFibreIndex(i);

                        Fibre f = Fibres[findex];
                        if (f != null)
                        {
                            segment_data = builder.segment_data[vch.DataIndex];
                            MakeZeroCross(segment_data, KeyPoint, interval.Length, i);
                            ExtrudeFrequencies(FrequenciesZero, KeyPoint, interval.Length, builder.ds.SamplingFrequency);

                            MakeZeroMinMax(segment_data, KeyPoint, interval.Length, i);
                            ExtrudeFrequencies(FrequenciesMinMax, KeyPoint, interval.Length, builder.ds.SamplingFrequency);

                            for (int j = 1; j < FibreResolution; j++)
                            {
                                if (Simultaneous_Mode)
                                {
                                    f.Fractions[0].Data[j] += ((float)FrequenciesZero[j]);
                                    f.Fractions[1].Data[j] += ((float)FrequenciesMinMax[j]);
                                }
                                else
                                {
                                    if (Mode == IndicesMode.ZeroCross)
                                    {
                                        f.Fractions[0].Data[j] += ((float)FrequenciesZero[j]);
                                    }
                                    else
                                    {
                                        f.Fractions[0].Data[j] += ((float)FrequenciesMinMax[j]);
                                    }
                                }
                            }


                            if (Cancelled)
                            {
                                return false;
                            }
                        }
                    }
                }

            }

            TotalSegmentLength += interval.Length;

            FireProgressMeterCommand(ProgressMeterCommand.PROGRESS_DONE_ADD, 0, null);

            if (Cancelled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Divides each nonzero bin count by the number of cycles that bin's frequency could
        /// complete over the processed time, as a percentage. ftotal/fs is the elapsed time in
        /// milliseconds, and 0.000125·j is bin j's frequency (j/8 Hz) in cycles per millisecond.
        /// For example, 500000 samples at 500 Hz give 1000000 ms; bin 80 (10 Hz) then allows 10000
        /// cycles, so a count of 2500 becomes 25%.
        /// </summary>
        public override bool PostProcessData()
        {
            float ftotal = TotalSegmentLength * 1000;

            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                ViewCompositeChannel vch = ProcessWrappersList[i].channel_ as ViewCompositeChannel;
                if (vch != null)
                {
                    SegmentedDataBuilder<float> builder = sreader.GetSegmentedDataBuilder(vch.DataSourceID) as SegmentedDataBuilder<float>;
                    if (builder != null)
                    {
                        int findex = Fibres.GetFibreIndex(i);

                        Fibre f = Fibres[findex];
                        if (f != null)
                        {

                            float fltotal = ftotal / builder.ds.SamplingFrequency;
                            for (int j = 0; j < f.Length; j++)
                            {
                                float totalres = f.Fractions[0].Data[j];
                                if (totalres != 0)
                                {
                                    f.Fractions[0].Data[j] = 100.0f * totalres / (fltotal * (0.000125f * (float)j));
                                    // 100% - Это окно, 0.000125 это дельта, (float)j - Это отрезок участвовавший в расчетах 
                                }

                                if (Simultaneous_Mode)
                                {
                                    totalres = f.Fractions[1].Data[j];
                                    if (totalres != 0)
                                    {
                                        f.Fractions[1].Data[j] = 100.0f * totalres / (fltotal * (0.000125f * (float)j));
                                    }
                                }


                            }


                            if (Cancelled)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Marks upward zero crossings with hysteresis. Samples i and i+1 must step from ≤0 to
        /// &gt;0, the signal must have reached −limit or lower since the last accepted crossing,
        /// and it must exceed +limit before it next returns to ≤0. With Sensitivity[0] = 10 the
        /// limit is 5. An accepted crossing is marked at i and resets the running minimum.
        /// </summary>
        int MakeZeroCross(float[] segment_data, byte[] byZeroMark, long Length, int chindex)
        {
            for (int i = 0; i < byZeroMark.Length; i++) byZeroMark[i] = 0;

            // Running minimum since the last accepted crossing, continuing from the value left by
            // the previous segment.
            float mincross = chlist[chindex].CrossMin;
            float limit = fGisterZero / 2;

            for (int i = 0; i < Length - 1; i++)
            {
                float val_now = segment_data[i];
                float val_last = segment_data[i + 1];

                //                --  MIN  -
                //           --            --
                //         -                 -
                //   ---                        -----------



                // Last point below MINLAST
                // Current above 0
                // Next OK...


                if (val_last < mincross) mincross = val_last;

                if (val_now < val_last &&
                    val_last > 0 &&
                    val_now <= 0 &&
                    mincross <= -limit)
                {
                    bool goodnext = false;
                    // The look-ahead stays within this segment, so a crossing whose confirming
                    // rise lies past the segment end is not marked.
                    for (int j = i + 1; j < Length - 1; j++)
                    {
                        float val_next = segment_data[j];
                        if (val_next <= 0)
                        {
                            break;
                        }
                        if (val_next > limit)
                        {
                            goodnext = true;
                            break;
                        }
                    }

                    if (goodnext)
                    {
                        mincross = 0;

                        if (val_last == 0) val_last += 0.01f; // DEBUG

                        // The ratio of the depth below zero to the height above it places the zero
                        // between the two samples, at |a|/(|a|+b) past i. Ratio ≥3 (≥0.75 of the
                        // step) gives class 4, ≥2 gives 3, ≥1/3 (≥0.25) gives 2, and lower values
                        // give 1. For example, −0.3 followed by 0.1 is ratio 3, class 4.
                        float relation = Math.Abs(val_now / val_last);
                        byte val = 1; // default
                        if (relation >= 3) val = 4;
                        else if (relation >= 2) val = 3;
                        else if (relation >= 1 / 3d) val = 2;

                        byZeroMark[i] = val;
                    }
                }
            }

            chlist[chindex].CrossMin = mincross;
            return 1;
        }

        /// <summary>
        /// Two-phase extremum tracker. While rising it follows the maximum, and a drop of more than
        /// Sensitivity[1] below it confirms a peak and switches to falling. While falling it
        /// follows the minimum, and a rise of more than the limit confirms a trough and switches
        /// back. Each confirmed peak marks the midpoint between the last trough and that peak, so
        /// there is one mark per cycle. Phase and extrema resume from the previous segment's state.
        /// </summary>
        int MakeZeroMinMax(float[] segment_data, byte[] byZeroMark, long Length, int chindex)
        {
            for (int i = 0; i < byZeroMark.Length; i++) byZeroMark[i] = 0;

            ePoint min = chlist[chindex].min;
            ePoint max = chlist[chindex].max;
            ePoint absmin = chlist[chindex].absmin;
            ePoint absmax = chlist[chindex].absmax;
            bool plus = chlist[chindex].plus;

            float limit = fGisterMinMax;

            for (int i = 0; i < Length; i++)
            {
                float cur = segment_data[i];
                if (plus)
                {

                    if (cur >= max.y)
                    {
                        max.y = cur;
                        max.x = i;
                    }
                    else if (Math.Abs(max.y - cur) > limit)
                    {
                        plus = false;

                        absmax.y = max.y;
                        absmax.x = max.x;

                        min.y = cur;
                        min.x = i;

                        if (i > 0)
                        {
                            //  d1		=					D - (D+M)/2		/	 (m-(m+d)/2)
                            //	d2		=					D - (D+M)/2		/	 (m-(m+d)/2)


                            //							> 3	-  4
                            //			1/3 -> 3		2   -  3
                            //							1/3  - 2
                            //							< 1/3 - 1


                            float d1 = absmin.y - (absmax.y + absmin.y) / 2.0f;
                            // d1 and d2 are the distances of the trough and the peak from their
                            // midpoint, so dV is 1 unless both levels are equal, in which case it
                            // is 0. The class then follows dX, the trough-to-peak span in samples:
                            // a trough at 100 and a peak at 140 give ranew 1/40, class 1, marked
                            // at 120.
                            float d2 = absmax.y - (absmax.y + absmin.y) / 2.0f;

                            if (d2 == 0)
                            {
                                d2 += 0.01f; // DEBUG
                            }

                            float dV = Math.Abs(d1 / d2);

                            float dX = (float)(absmax.x - absmin.x);

                            float ranew = dV / dX;

                            byte typeval = 1;

                            if (ranew >= 3)
                            {
                                typeval = 4;
                            }
                            else if (ranew >= 2)
                            {
                                typeval = 3;
                            }
                            else if (ranew >= 1 / 3d)
                            {
                                typeval = 2;
                            }

                            // Indices from earlier segments are negative after the end-of-segment
                            // shift, so a midpoint falling before this segment's start is dropped.
                            long cross = (long)(absmin.x + (absmax.x - absmin.x) / 2);
                            if (cross >= 0)
                            {
                                byZeroMark[cross] = typeval;
                            }
                        }
                    }
                }
                else
                {
                    if (cur <= min.y)
                    {
                        min.y = cur;
                        min.x = i;
                    }
                    else if (Math.Abs(min.y - cur) > limit)
                    {
                        // A rise at the segment's first sample is not accepted as confirming a
                        // trough.
                        if (i > 0)
                        {
                            plus = true;

                            absmin.y = min.y;
                            absmin.x = min.x;

                            max.y = cur;
                            max.x = i;
                        }
                    }
                }
            }




            // Shifts every stored index by −Length so it stays meaningful relative to the next
            // segment; a peak at 99990 in a 100000-sample segment becomes −10.
            min.x = min.x - Length;
            max.x = max.x - Length;

            absmin.x = absmin.x - Length;
            absmax.x = absmax.x - Length;

            chlist[chindex].min = min;
            chlist[chindex].max = max;
            chlist[chindex].absmin = absmin;
            chlist[chindex].absmax = absmax;
            chlist[chindex].plus = plus;

            return 1;
        }


        /// <summary>
        /// Converts the spacing between consecutive marks of one segment into bin counts, with bin
        /// = round(8·fs/interval), which is 1/8 Hz per bin. The first mark of a segment has no
        /// predecessor, so spans across segment boundaries are not counted.
        /// </summary>
        void ExtrudeFrequencies(double[] Freqs, byte[] KeyPoint, long Length, float SamplingFrequency)
        {

            for (int i = 0; i < Freqs.Length; i++) Freqs[i] = 0;

            int resol = Freqs.Length;
            int CurMark = 0; int LastMark = 0; long CurIndex = 0; long LastIndex = 0;
            for (int i = 0; i < Length; i++)
            {
                if (KeyPoint[i] != 0)
                {
                    //                --  MIN  -
                    //           --     Curr    --
                    //         -        Last         -
                    //   ---                        -----------

                    LastMark = CurMark; LastIndex = CurIndex;
                    CurMark = KeyPoint[i]; CurIndex = i;


                    if (LastMark != 0)
                    {
                        int levdelta = CurMark - LastMark;

                        float dindex = CurIndex - LastIndex;

                        float add = 0;

                        // Each class step between the two marks shifts the interval by a quarter
                        // sample, refining it below whole-sample resolution.
                        switch (levdelta)
                        {
                            case 1: add = 1 / 4f; break;
                            case 2: add = 2 / 4f; break;
                            case 3: add = 3 / 4f; break;

                            case -1: add = -1 / 4f; break;
                            case -2: add = -2 / 4f; break;
                            case -3: add = -3 / 4f; break;
                        }
                        dindex = dindex + add;

                        // The interval minus a quarter sample gives the upper bin edge. At 500 Hz,
                        // 50 samples give 80 and 49.75 gives 80.4, so bin 80 gains 1. For 10
                        // samples, 400 and 410.3 make bins 400–409 gain 0.1 each.
                        float dindex2 = dindex - 1 / 4f;


                        dindex = 8f / dindex;

                        dindex = dindex / (1 / SamplingFrequency);

                        // Rounds half up, so 80.4 becomes 80 and 80.5 becomes 81.
                        int resdindex = CommonProc.FloorDown(dindex);
                        if (dindex - resdindex >= 1 / 2f) resdindex++;

                        if (dindex2 != 0) dindex2 = 8f / dindex2;
                        dindex2 = dindex2 / (1 / SamplingFrequency);

                        int resdindex2 = CommonProc.FloorDown(dindex2);
                        if (dindex2 - resdindex2 >= 0.5) resdindex2++;



                        // Bins at or above Freqs.Length are dropped, which with 2000 bins means
                        // 250 Hz and up; the upper edge is clipped to the last bin, and a single
                        // count is spread evenly across [bin, bin2).
                        if ((resdindex < resol) && (resdindex >= 0))
                        {
                            if ((resdindex2 >= resol))
                            {
                                resdindex2 = resol - 1;
                            }

                            if (resdindex == resdindex2)
                            {
                                Freqs[resdindex]++;
                            }
                            else
                            {
                                int lendres = resdindex2 - resdindex;
                                for (int j = resdindex; j < resdindex2; j++)
                                {
                                    Freqs[j] += (float)1f / lendres;
                                }
                            }
                        }
                    }
                }
            }
        }


         
    }
}
