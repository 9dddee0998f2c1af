/*
 * Detects beat peaks per channel from shredded signal portions and records each accepted peak as a
 * cluster in an HRV occurrence. PreProcessData builds the shredders, then the filters, then one
 * detector state per wrapper, since the detector buffers are sized from the filter.
 * ProcessShredderPortions filters each lane's block, tracks a stable deviation level that sets a
 * detection threshold, collects the extreme of every threshold excursion, and screens those
 * candidates by polarity, spacing and amplitude against recently accepted peaks. Detector state,
 * including the FIR delay line and accepted peak history, persists across calls. PostProcessData
 * then stores or marks each occurrence depending on the run mode.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Win32API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralvidor.Processing

{
    //*****************************************************************

    public class TrendShardHRV : TrendShardShredder
    {
        /// <summary>
        /// Detection state for one wrapper, kept across portions so excursions and filter history
        /// continue over portion borders.
        /// </summary>
        private class ChannelDetectParams
        {
			public ShardDelayBuffer sourceDelayBuffer { get; private set; }
			public SmoothedShardDelayBuffer devBuffer { get; private set; }
			public SmoothedShardDelayBuffer ascendBuffer { get; private set; }
			
			/// <summary>
			/// Reset, which the constructor calls, sets this to 100, so a new detector starts from
			/// 100.
			/// </summary>
			public double StableDeviationLevel = +0.001d;


            /// <summary>
            /// True while the ascend is sufficient; AscendTempMax holds the largest ascend of the
            /// current rise.
            /// </summary>
            public bool InInfllection = false;
            public double AscendTempMax = 0d;
            public double AscendMax = 0d;

            public GraphicOccurrence HRV_Occurrence = null;

			/// <summary>
			/// 0 outside an excursion, -1 inside a negative one, 1 inside a positive one.
			/// </summary>
			public int InPeak = 0;
            public double PeakValue = 0.0f;
            public long PeakValueOffset = -1;
            /// <summary>
            /// Accepted peaks in order; the last entry is the reference for spacing and
            /// replacement.
            /// </summary>
            public List<PeakValue> peakValues = null;
            public double[] firdelayline;

			public ChannelDetectParams()
			{
				peakValues = new List<PeakValue>();
				Reset();
			}
			/// <summary>
			/// Reset leaves the peak history, the buffers and the occurrence untouched.
			/// </summary>
			public void Reset()
			{
				InPeak = 0;
                PeakValue = 0.0d;
                PeakValueOffset = 0;

                InInfllection = false;
                StableDeviationLevel = 100.0f;
            }

            /// <summary>
            /// The source delay buffer holds two seconds of samples, and the FIR delay line is as
            /// long as the filter order.
            /// </summary>
            public void CreateDelayLine(int SamplingFrequency,  int FirHistoryLength, int LowHistoryLength, RPeakDetectParameters RDetect)
            {
                sourceDelayBuffer = new ShardDelayBuffer(SamplingFrequency * 2);
                devBuffer = new SmoothedShardDelayBuffer(RDetect.DeviationBufferLength, RDetect.DeviationAveragingLength, true);
                ascendBuffer = new SmoothedShardDelayBuffer(RDetect.AscendBufferLength, RDetect.AscendAveragingLength, true);
                firdelayline = new double[FirHistoryLength];
            }
        }

        private bool DebugMessages = false;


        private int PrecisionIndex = 0;

        //===============
        private List<ChannelDetectParams> ChDetectList = null;
        private OmniFilteringHRV flt = null;

        //===========
        private double ArtifactEdge = 3000.0;
        private double DetectFactor = 2.0;
		private int LanesCount = 1;
        //=============
        //=============
        public TrendShardHRV(TrendShardArrayCalculator TrendCalc, TrendKind Kind) : base(TrendCalc, Kind)
        {
        }
        //=============
        public override void Destroy()
        {
            // The base teardown runs first; filters and the detector list are released only if
            // they were created.
            base.Destroy();
            if (flt != null)
            {
                flt.DestroyAllFilters();
            }
            if (ChDetectList != null)
            {
                ChDetectList.Clear();
            }
        }
        //=============
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            if (CalcParams is TrendHRExCalculationParameters TrCalcParHRV)
            {
                // The portion length is forced to 1000 milliseconds, written back into the
                // parameter object, and converted to ticks at the session sampling frequency.
                TrCalcParHRV.ShredderPortionMilliseconds = 1000;
                PortionLength = TrCalcParHRV.GetTicks(TrCalcParHRV.ShredderPortionMilliseconds, TrendCalc.SamplingFrequency);

                PrecisionIndex = TrCalcParHRV.PrecisionIndex;
                ArtifactEdge = TrCalcParHRV.ArtifactEdgeValue;
                DetectFactor = TrCalcParHRV.DetectFactor;
            }
            else
            {
                // Without HR parameters a fixed 500-tick portion is used.
                PortionLength = 500;
            }
            
            // One portion per step with a shift equal to its length, so portions follow each other
            // without overlap.
            PortionCount = 1;
            PortionShift = PortionLength;
            ResultDataPortionLength = 3;
        }
        //=============
        //Create big arrays ChannelDetectParams for all WrapperList
        private bool CreateChannelDetectorArray()
        {
            // One detector per shredder wrapper; an empty list yields false, which PreProcessData
            // reports as an internal memory error.
            int DetectorCount = ShredderWrapperList.Count;
            if (DetectorCount > 0)
            {
                ChDetectList = new List<ChannelDetectParams>(DetectorCount);
            }
            else
            {
                ChDetectList = null;
                return false;
            }

			bool _AddIfNoExistentFlag = false;

			// LocalRun creates its own occurrence below, so only InputInit reaches the fetch with
			// this add-if-missing flag set.
			if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.LocalRun || TrendCalc.GlobalMode == GlobalTrendCalculatorMode.InputInit)
			{
				_AddIfNoExistentFlag = true;
			}

			int FirHistoryLength = 0;
            if (flt != null)
            {
                FirHistoryLength = flt.GetFIROrder();
            }

            int LowHistoryLength = TrendCalc.SamplingFrequency * 2;

            int DataSourceIndex = 0;
            int ProcessorIndex = 0;

            foreach (Wrapper wrapper in ShredderWrapperList)
            {
				ChannelDetectParams chdetParams = new ChannelDetectParams();
                if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.LocalRun)
                {
                    // LocalRun starts from a newly created occurrence, which PostProcessData later
                    // puts into the depository in place of the stored one.
                    chdetParams.HRV_Occurrence = TrendCalc.session.Depository.CreateClusteredOccurrence(GlobalOccurrenceType.HRV_ANACLUSTERS, wrapper.PrimaryUID, wrapper.SecondaryUID);
                }
                else
                {
					chdetParams.HRV_Occurrence = TrendCalc.session.Depository.GetClusteredOccurrence(GlobalOccurrenceType.HRV_ANACLUSTERS, wrapper.PrimaryUID, wrapper.SecondaryUID, true, true, _AddIfNoExistentFlag);
                }

                // The delay buffers are built only when the filter reports a nonzero FIR order.
                if (FirHistoryLength != 0)
                {
					chdetParams.CreateDelayLine(TrendCalc.SamplingFrequency, FirHistoryLength, LowHistoryLength, flt.RDetect);
                }
                ChDetectList.Add(chdetParams);

                // ProcessorIndex records the detector's position so each lane can find its state
                // in ChDetectList.
                wrapper.ProcessorIndex = ProcessorIndex;

                ++ProcessorIndex;
            }
            return true;
        }
        //=============
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            // An existing bank is left as is; a new generic bank is made and set up only when the
            // layout asks for recalculation.
            DataBankGeneric bank = GetExistingDataBank(SlotLayout, WrappersList);
            if (bank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    bank = new DataBankGeneric(SlotLayout.Kind);
                    TrendCalc.Banks.AddValueBank(bank);
                }
                if (bank != null)
                {
                    SetupDataBank(SlotLayout, bank, WrappersList, true);
                }
            }
        }
        //==========
        public bool CreateFiltering()
        {
			// A new filter set is built on each call, sized for the sampling frequency.
			flt = new OmniFilteringHRV();
            return flt.CreateAllFilters(TrendCalc.SamplingFrequency);
        }
        //=============
        protected override bool PreProcessData()
        {
            if (InitShredders() == false)
            {
                bankErrorCode = DataBankErrorCode.ReaderRelatedWrapperData;
                return false;
            }
            // Filters must exist before the detectors, whose delay line length and buffer sizes
            // come from flt.
            if (CreateFiltering() == false)
            {
                int _flt_err = (int)flt.ErrorCode;
                bankErrorCode = DataBankErrorCode.InsufficientFilteringData;
                return false;
            }
            if (CreateChannelDetectorArray() == false)
            {
                bankErrorCode = DataBankErrorCode.InsufficientInternalMemory;
                return false;
            }
            return true;
        }
        //=============
        protected override bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
        {
			if (ChDetectList == null)
            {
                return false;
            }

            bool Data_Ready = false;
            // Half the FIR order plus the filtered-data delay is how far detected samples lag
            // their source.
            long Overlay = flt.GetFIROrder() / 2;
			long _hiLatencyLength = flt.RDetect.FilteredDataDelay;

            for (int portion_index = 0; portion_index < slist.Count; portion_index += PortionCount)
            {
                // Peaks are stored at i plus this offset, mapping back to source positions: a
                // portion at 5000 with FIR order 100 and delay 20 gives 4930, so a peak at i = 70
                // is stored at 5000.
                long _src_Offset = slist[portion_index].Offset - Overlay - _hiLatencyLength;

                foreach (ShredderLane lane in shredder.Lanes)
                {
                    Wrapper _wrapper = lane.WrapperLink;
                    // Lanes whose wrapper has no valid detector index are skipped.
                    if (_wrapper.ProcessorIndex < 0 || _wrapper.ProcessorIndex >= ChDetectList.Count)
                    {
                        continue;
                    }
                    ChannelDetectParams chD = ChDetectList[_wrapper.ProcessorIndex];

                    ShredderDataBlock _block = shredder.GetDataBlock(lane, slist[portion_index], PortionLength);
                    int _block_length = (int)slist[portion_index].Length;
                    int Length = (int)PortionLength;

                    // Length ends up as the shortest of the portion length, the block data and the
                    // bounds length.
                    if (Length > _block.ResultData.Length)
                        Length = _block.ResultData.Length;
                    if (Length > _block_length)
                        Length = _block_length;

                    double[] filtered = null;

                    //==============
                    filtered = flt.TransferData(_block.ResultData, chD.StableDeviationLevel);

					long _delay_offset = 0;
                    // The FIR step covers samples 0 to Length of filtered, using the channel's own
                    // delay line so history carries across portions.
                    flt.ProcessDataFIR(filtered, chD.firdelayline, _delay_offset, _delay_offset + Length);


                    //============
                    List<PeakValue> plist = new List<PeakValue>();

                    //=======
                    long LastOffset = -1;
                    for (int i = 0; i < Length; i++)
                    {
                        // The deviation buffer takes the absolute filtered value, and the ascend
                        // value is derived from that deviation.
                        double baselinedeviation = chD.devBuffer.GetDeviationValue(Math.Abs((filtered[i])), 98.0f);
                        double ascend = chD.ascendBuffer.GetAscendValue(0, baselinedeviation);

                        // While the ascend is sufficient the largest ascend of this rise is
                        // tracked; when it stops being sufficient the rise is judged.
                        if (flt.SufficientAscend(baselinedeviation, ascend))
                        {
                            if (!chD.InInfllection)
                            {
                                chD.InInfllection = true;

                                chD.AscendTempMax = 0.0d;
                            }

                            if (ascend > chD.AscendTempMax)
                            {
                                chD.AscendTempMax = ascend;
                            }
                        }
                        else
                        {
                            if (chD.InInfllection)
                            {
                                // A rise replaces the stable level when its peak ascend exceeds
                                // twice the deviation or the ratio is not positive: ascend max 6
                                // over deviation 2 gives 3 and sets the level to 2. Zero over zero
                                // gives NaN, which fails both tests.
                                double factor = chD.AscendTempMax / baselinedeviation;
                                chD.InInfllection = false;
                                if (factor > 2.0d || factor <= 0.0d)
                                {
                                    chD.StableDeviationLevel = baselinedeviation;
                                    chD.AscendMax = chD.AscendTempMax;
                                }
                            }
                        }

                        // The detection threshold is 1.9 times the stable level, applied to both
                        // polarities.
                        float peak_limitlevel = (float)(chD.StableDeviationLevel * 1.9);

                        // Detection works on the value returned by the source delay buffer for the
                        // filtered-data delay, not on the current filtered sample.
                        double delayed_value = chD.sourceDelayBuffer.GetDelayedValue((int)_hiLatencyLength, filtered[i]);
                        // Crossing the threshold opens an excursion with an empty extreme; the
                        // crossing sample itself is not compared as a candidate.
                        if (chD.InPeak == 0)
                        {
                            if (delayed_value < -peak_limitlevel)
                            {
                                chD.InPeak = -1;
                                chD.PeakValue = 0.0f;
                                chD.PeakValueOffset = -1;
                            }
                            else
                            {
                                if (delayed_value >= (peak_limitlevel))
                                {
                                    chD.InPeak = 1;
                                    chD.PeakValue = 0.0f;
                                    chD.PeakValueOffset = -1;
                                }
                            }
                        }
                        else
                        {
                            if (chD.InPeak == -1)
                            {
                                // Coming back inside the threshold closes the excursion and emits
                                // its extreme; if none was recorded, the offset of the previous
                                // peak in this portion, or -1, is reused.
                                if (delayed_value > -(peak_limitlevel))
                                {
                                    if (chD.PeakValueOffset != -1)
                                    {
                                        LastOffset = chD.PeakValueOffset;
                                    }

                                    plist.Add(new PeakValue(LastOffset, chD.PeakValue));
                                    chD.InPeak = 0;
                                }
                                else
                                {
                                    // Inside a negative excursion the lowest value and its source
                                    // offset are kept.
                                    if (delayed_value < chD.PeakValue)
                                    {
                                        chD.PeakValue = delayed_value;
                                        chD.PeakValueOffset = i + _src_Offset;
                                    }
                                }
                            }
                            else
                            {
                                // The positive branch mirrors the negative one, keeping the
                                // highest value.
                                if (delayed_value < (peak_limitlevel))
                                {
                                    if (chD.PeakValueOffset != -1)
                                    {
                                        LastOffset = chD.PeakValueOffset;
                                    }

                                    plist.Add(new PeakValue(LastOffset, chD.PeakValue));

                                    chD.InPeak = 0;
                                }
                                else
                                {
                                    if (delayed_value > chD.PeakValue)
                                    {
                                        chD.PeakValue = delayed_value;
                                        chD.PeakValueOffset = i + _src_Offset;
                                    }
                                }
                            }
                        }
                    }

                    //-----filtering
                    double _check_offset = TrendCalc.SamplingFrequency;
                    // Candidates within 200 ms of the last accepted peak are not added as new
                    // peaks; at 500 Hz that is 100 ticks.
                    int _check_shift = 200 * TrendCalc.SamplingFrequency / 1000;

                    PeakValue _last_cluster_peak = new PeakValue(0, 0);
                    // Up to 8 recent accepted peaks vote on polarity, and a side dominates only
                    // with a net count of 6 or more.
                    int check = 8;
                    int check2 = 6;
                    for (int k = 0; k < plist.Count; k++)
                    {
                        int sum = 0; int ssum = 0; double suvm = 0.0d;
                        if (chD.peakValues.Count >= check)
                        {
                            for (int z = chD.peakValues.Count - 1; z >= chD.peakValues.Count - check; z--)
                            {
                                // The vote walks back from the newest peak and stops at one more
                                // than five seconds of ticks before this portion's source offset.
                                if ((_src_Offset) - chD.peakValues[z].Offset > _check_offset * 5)
                                    break;
                                if (chD.peakValues[z].Value > 0.0d)
                                    sum++;
                                else
                                {
                                    if (chD.peakValues[z].Value < 0.0d)
                                        sum--;
                                }
                                ssum++;
                                suvm += chD.peakValues[z].Value;
                            }
                        }

                        if (ssum > 0)
                            suvm /= (double)ssum;

                        // Net counts strictly between -6 and 6 become 0, meaning no dominant
                        // polarity: 7 positive and 1 negative gives 6 and rejects negative
                        // candidates, while 5 and 3 gives 2 and accepts both.
                        if (sum > 0 && sum < check2)
                            sum = 0;
                        else
                        {
                            if (sum < 0 && sum > -check2)
                                sum = 0;
                        }

                        // Candidates against a dominant polarity are dropped outright.
                        if (sum > 0 && plist[k].Value < 0.0d)
                        {
                            continue;
                        }
                        if (sum < 0 && plist[k].Value > 0.0d)
                        {
                            continue;
                        }

                        if (chD.peakValues.Count > 0)
                        {
                            // With no accepted peak yet, the reference stays at offset 0 and value
                            // 0.
                            _last_cluster_peak = chD.peakValues[chD.peakValues.Count - 1];
                        }
                        bool _collapse_this_peak = true;


                        // A close candidate never adds a new peak, but may replace the last one if
                        // it is larger in the dominant direction, or larger in magnitude when no
                        // side dominates.
                        if (plist[k].Offset - _last_cluster_peak.Offset < _check_shift)
                        {
                            bool _replace_peak = false;
                            if (sum > 0)
                            {
                                if (plist[k].Value > 0.0d)
                                    _replace_peak = (plist[k].Value > _last_cluster_peak.Value);
                            }
                            else
                            {
                                if (sum < 0)
                                {
                                    if (plist[k].Value < 0.0d)
                                        _replace_peak = (plist[k].Value < _last_cluster_peak.Value);
                                }
                                else
                                {
                                    _replace_peak = (Math.Abs(plist[k].Value) > Math.Abs(_last_cluster_peak.Value));
                                }
                            }
                            if (_replace_peak)
                            {

                                // Replacement happens only outside input mode; it overwrites the
                                // last peak and moves the last cluster to the new offset.
                                if (TrendCalc.session.Parameters.Inputing == false)
                                {
                                    if (chD.peakValues.Count > 0)
                                    {
                                        long _new_beat_offset = plist[k].Offset;

                                        chD.peakValues[chD.peakValues.Count - 1] = plist[k];
                                        TailCluster _last_cluster = chD.HRV_Occurrence.Tail.Clusters.GetLastItem();
                                        UpdateClusterOffsets(TrendCalc.session, _last_cluster, _new_beat_offset);
                                    }
                                }
                            }
                            _collapse_this_peak = false;
                        }
                        // Candidates whose magnitude is below a third of the signed mean of the
                        // voted peaks are not added.
                        if (ssum > 0 && (Math.Abs(plist[k].Value) < suvm * 0.33f))
                        {
                            _collapse_this_peak = false;
                        }

                        if (_collapse_this_peak)
                        {
                            // The peak is appended before AddCluster, which builds its cluster
                            // from the last entry of peakValues.
                            chD.peakValues.Add(plist[k]);

                            AddCluster(TrendCalc.session, chD);

                            Data_Ready = true;
                        }
                    }
                }
            }
            // True when at least one new peak was accepted in any lane or portion.
            return Data_Ready;
        }
        //=========================================
        protected override bool PostProcessData()
        {
            long TotalCollapsedSampleCountMax = TrendCalc.session.Parameters.TotalCollapsedSampleCountMax;

            // Detectors without an occurrence are skipped.
            foreach (ChannelDetectParams chD in ChDetectList)
            {
                if (chD.HRV_Occurrence == null)
                {
                    continue;
                }
                // LocalRun stores its freshly created occurrence; other modes mark the fetched one
                // as OK.
                if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.LocalRun)
                {
                    TrendCalc.session.Depository.ReplaceClusteredOccurrence(chD.HRV_Occurrence, false);
                }
                else
                {
                    chD.HRV_Occurrence.Status = OccurrenceStatus.ItemOK;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets a five-tick cluster range at the given source offset; outside input mode the offset
        /// is first mapped through the exclude interval list, while in input mode it is used
        /// directly for both the expanded and the input ranges.
        /// </summary>
        private void UpdateClusterOffsets(Session session, TailCluster cluster, long _offset)
        {
            if (session.Parameters.Inputing == false)
            {
                long _newclustersource = _offset;

                long _new_start_offset_ins = session.Depository.ExcludeIntervalList.GetExpandedOffset(_newclustersource, false);
                cluster.ExpandedOffsetStart = _new_start_offset_ins;
                cluster.ExpandedOffsetStop = _new_start_offset_ins + 5;
            }
            else
            {
                long _new_start_offset_inp = _offset;

                cluster.ExpandedOffsetStart = _new_start_offset_inp;
                cluster.ExpandedOffsetStop = _new_start_offset_inp + 5;
                cluster.ExpandedInputOffsetStart = _new_start_offset_inp;
                cluster.ExpandedInputOffsetStop = _new_start_offset_inp + 5;
            }
        }
        //===
        struct PeakValue
        {
            public long Offset;
            public double Value;

            public PeakValue(long Offset, double Value)
            {
                this.Offset = Offset;
                this.Value = Value;
            }
            public override string ToString()
            {
                // Formatting assumes 500 samples per second, not the session's sampling frequency.
                int _SamplingFrequency = 500;
                string info_time_offset = CommonProc.ShowTimeOffset((float)(Offset / (double)(float)_SamplingFrequency), ShowTimeOptions.ToMilliseconds);
                StringBuilder sb = new StringBuilder(); sb.Append(info_time_offset); sb.Append(Value);
                return sb.ToString();
            }
        }
        //------------

        private TailCluster CreateCluster(Session session, ChannelDetectParams chD)
        {
            // Requires a nonempty peakValues; the cluster is built for the most recent peak with
            // the default cluster ID.
            int Index = chD.peakValues.Count - 1;
            PeakValue mvalue = chD.peakValues[Index];
            TailCluster tailcluster = new TailCluster(chD.HRV_Occurrence.Tail.Clusters.DefaultClusterID);

            UpdateClusterOffsets(session, tailcluster, mvalue.Offset);
            return tailcluster;
        }
        /// <summary>
        /// Appends a cluster for the latest peak to the occurrence's tail; in input mode the
        /// partial start index is refreshed after each addition, and the result is true in every
        /// case.
        /// </summary>
        private bool AddCluster(Session session, ChannelDetectParams chD)
        {
            TailCluster cluster = CreateCluster(session, chD);
            if (cluster != null)
            {
                chD.HRV_Occurrence.Tail.Clusters.Items.Add(cluster);

                if (session.Parameters.Inputing)
                {
                    chD.HRV_Occurrence.Tail.Clusters.UpdatePartialStartIndex();
                }
            }
            return true;
        }
    }
}
