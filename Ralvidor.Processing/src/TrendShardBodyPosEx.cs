/*
 * Detects changes of body position in integer channel samples and records each stable new position
 * as a one-sample cluster in a single clustered body-position occurrence. PreProcessData creates
 * one chaser per belonging bank and links the bank to it through BankFillerIndex, then creates or
 * fetches the shared occurrence depending on the global mode. ProcessSegment passes non-zero
 * samples through a delay line of length 3, set by SetCalculationParameters, and adds a cluster
 * only when the whole line agrees on a position that differs from the last one. PostProcessData
 * either replaces the occurrence in the depository or resets its status, and Destroy also resets
 * the status when in global mode or cancelled.
 */
using System;
using System.Collections.Generic;

using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;


namespace Ralvidor.Processing
{
    public class TrendShardBodyPosEx : TrendShardChaser
    {
        /// <summary>
        /// The occurrence shared by all banks of this shard; every cluster goes into its tail.
        /// </summary>
        GraphicOccurrence bodyPosOccurrence;


        /// <summary>
        /// Per-bank chase state: the position and offset of the change being recorded, on top of
        /// the delay line, recent value and recent offset kept by the base class.
        /// </summary>
        private class ChaserParametersBodyPos : ChaserParameters<GeneralizedBodyPosition>
        {
            public GeneralizedBodyPosition BodyPosValue;
            public long OffsetStart;

            public GraphicOccurrence Occurrence;


            public ChaserParametersBodyPos(int DelayLineLength)
                : base(DelayLineLength)
            {
            }


            public override void Destroy()
            {
                base.Destroy();
            }
        }


        public TrendShardBodyPosEx(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }




        public override void Destroy()
        {

            base.Destroy();


            // due to bugs in zero-build optimization in global mode and when a cancelled recalculation of bodypos
            // was destroyed in progress and then a new critical recalculation was run again
            // the global occurrence crossings may not happen
            // therefore those should be cleared anyway

            bool clean = false;
            // The status is cleared in any global mode, or in non-global mode when the calculation
            // was cancelled; otherwise the occurrence is left as PostProcessData set it.
            if ((TrendCalc.GlobalMode != GlobalTrendCalculatorMode.None))
                clean = true;
            else
                if (TrendCalc.Cancelled)
                clean = true;

            if (clean)
                if ((bodyPosOccurrence != null))
                {
                    bodyPosOccurrence.Status = OccurrenceStatus.None;
                }
        }


        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            // Parameters of any other type are ignored and the current settings stay in place.
            TrendBodyPosCalculationParameters e = CalcParams as TrendBodyPosCalculationParameters;

            if (e != null)
            {
                ZeroValueMode = e.ZeroValueMode;
                SignalChangeSensitivity = e.Sensitivity;
                // The chase breaker interval depends on the sampling frequency and on whether a
                // global mode is active.
                ChaseBreakerTicks = e.GetChaseBreakerTicks_(TrendCalc.SamplingFrequency, TrendCalc.GlobalMode != GlobalTrendCalculatorMode.None);

                // A delay line of 3 means a new position must be seen in three non-zero samples in
                // a row before it counts.
                DelayLineLength = 3;
            }
        }



        /// <summary>
        /// Reuses a matching bank, then one from the old banks; a new bank is created only when the
        /// layout requires recalculation, and only a newly created bank is set up with the
        /// wrappers.
        /// </summary>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Ralvidor.ObsaNor.Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
                return;

            DataBankGeneric DataBank = GetExistingDataBank(SlotLayout, WrappersList);

            if (DataBank == null)
                DataBank = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList);

            if (DataBank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    DataBank = new DataBankGeneric(SlotLayout.Kind);
                    TrendCalc.Banks.AddValueBank(DataBank);
                }

                if (DataBank != null)
                {
                    SetupDataBank(SlotLayout, DataBank, WrappersList);
                }
            }
        }


        protected override void AddChaserParameters()
        {
            ChaserParametersBodyPos ChaserParams = new ChaserParametersBodyPos(this.DelayLineLength);
            ChaserList.Add(ChaserParams);
        }


        protected override bool PreProcessData()
        {

            // Chasers are rebuilt on every run, so no delay line state is carried over from an
            // earlier calculation.
            ChaserList = new List<ChaserParametersBase>();
            foreach (DataBankGeneric DataBank in TrendCalc.Banks)
            {
                if (Belongs(DataBank) && DataBank.ProcessWrappersList != null)
                {
                    // Records this bank's chaser index before the chaser is added, so
                    // ProcessSegment can find its state by that index.
                    DataBank.BankFillerIndex = ChaserList.Count;
                    AddChaserParameters();
                }
            }


            bool CirclePreprocessed = false;
            // True in non-global mode and in InputInit mode; it is passed on to
            // GetClusteredOccurrence.
            if ((TrendCalc.GlobalMode == GlobalTrendCalculatorMode.None) || (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.InputInit))
                CirclePreprocessed = true;


            // In non-global mode a new occurrence is created and later put in place by
            // PostProcessData; in global modes the existing one is fetched from the depository.
            if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.None)
                bodyPosOccurrence = TrendCalc.session.Depository.CreateClusteredOccurrence(GlobalOccurrenceType.BodyPosition, (UID)990, (UID)990);
            else
                bodyPosOccurrence = TrendCalc.session.Depository.GetClusteredOccurrence(GlobalOccurrenceType.BodyPosition, (UID)990, (UID)990, true, true, CirclePreprocessed);


            return true;
        }




        public override bool ProcessSegment(TickInterval interval)
        {
            // Returns false when PreProcessData has not run yet.
            if (ChaserList == null)
                return false;


            bool Resulting = false;
            
            int[] data = null;

            foreach (DataBankGeneric DataBank in TrendCalc.Banks)
            {
                if (DataBank.Recalculated && Belongs(DataBank))
                {
                    if (DataBank.ProcessWrappersList != null)
                    {
                        foreach (Wrapper wrapper in DataBank.ProcessWrappersList)
                        {
                            if (wrapper.RequiredChannelValid)
                            {
                                ViewCompositeChannel ViewChannel = (wrapper.channel_ as ViewCompositeChannel);

                                if (ViewChannel != null) //when in zero mode
                                {
                                    SegmentedDataBuilder<int> SegmentedSource_BodyPos = TrendCalc.sreader.GetSegmentedDataBuilder((ViewChannel).DataSourceID) as SegmentedDataBuilder<int>;


                                    if (SegmentedSource_BodyPos != null)
                                    {
                                        data = SegmentedSource_BodyPos.segment_data[ViewChannel.DataIndex];

                                        // Only as many samples as both the segment buffer and the
                                        // interval hold are processed.
                                        long length = (long)data.Length;
                                        if (interval.Length < length)
                                            length = interval.Length;


                                        ChaserParametersBodyPos ChaserParams = ChaserList[DataBank.BankFillerIndex] as ChaserParametersBodyPos;

                                        // The chaser state from the previous segment is loaded
                                        // into locals and written back after the loop, so chasing
                                        // carries on across segment edges.
                                        long PreviousValueOffset = ChaserParams.RecentStableOffset;
                                        GeneralizedBodyPosition PreviousValue = ChaserParams.RecentValue.Value; ;

                                        for (int offset = 0; offset < length; offset++)
                                        {

                                            // Zero samples are skipped and never enter the delay
                                            // line, so they neither confirm nor break a position.
                                            if (data[offset] != 0)
                                            {

                                                long collapsed_sample_index = interval.CollapsedStart + offset;

                                                GeneralizedBodyPosition CurrentPos = BodyPositionCommon.CalculateteBodyPosition((uint)data[offset], null);

                                                // Any value with bits set above the low 16 is
                                                // replaced by one fixed marker, which InUnknown
                                                // below checks for.
                                                if (((uint)CurrentPos & unchecked((uint)~0xFFFF)) > 0)
                                                    CurrentPos = unchecked((GeneralizedBodyPosition)(-65536));


                                                // The delay line is a ring of the last positions,
                                                // written at DelayLinePos, which wraps to 0.
                                                ChaserParams.DelayLine[ChaserParams.DelayLinePos] = CurrentPos;
                                                ++ChaserParams.DelayLinePos;
                                                if (ChaserParams.DelayLinePos >= ChaserParams.DelayLine.Count)
                                                    ChaserParams.DelayLinePos = 0;

                                                // True only when every entry equals the first.
                                                // Example: previous position A, then samples B, B, B
                                                // give a full line of B on the third, and the
                                                // cluster starts at that third sample's index.
                                                GeneralizedBodyPosition FirstEl = ChaserParams.DelayLine[0].Value;
                                                bool CommonValue = true;
                                                for (int i = 1; i < ChaserParams.DelayLine.Count; i++)
                                                {
                                                    if (ChaserParams.DelayLine[i] != FirstEl)
                                                    {
                                                        CommonValue = false;
                                                        break;
                                                    }
                                                }
                                                bool InUnknown = CurrentPos == unchecked((GeneralizedBodyPosition)(-65536));


                                                // The marker value never starts a cluster, and while
                                                // it is being seen the recorded previous position
                                                // stays unchanged.
                                                if ((CurrentPos != PreviousValue) && CommonValue && !InUnknown)
                                                {
                                                    ChaserParams.OffsetStart = collapsed_sample_index;
                                                    ChaserParams.BodyPosValue = CurrentPos;

                                                    AddCluster(TrendCalc.session, ChaserParams);

                                                    PreviousValue = CurrentPos;
                                                    PreviousValueOffset = collapsed_sample_index;

                                                    if (!InUnknown)
                                                    {
                                                        // Retention is reset only when a real new position
                                                        // is recorded.
                                                        ResetRetention();
                                                        Resulting = true;
                                                    }
                                                }
                                                else
                                                    if (TrendCalc.session.Parameters.Inputing && ChaseBreakerTicks != 0 && PreviousValueOffset != -1 && collapsed_sample_index > (PreviousValueOffset + ChaseBreakerTicks))
                                                {
                                                    // While inputing, if no change happens for more than
                                                    // ChaseBreakerTicks after the last recorded offset,
                                                    // the clusters' partial index is refreshed and the
                                                    // offset moves on. Example: with 100 ticks and a
                                                    // last offset of 1000, this fires at sample 1101,
                                                    // then again after 1201.
                                                    ExtendClusters();
                                                    PreviousValueOffset = collapsed_sample_index;
                                                    Resulting = true;
                                                }

                                            }//if (data[offset] != 0)


                                        }// samples loop

                                        // Saves the state so the next segment continues from it.
                                        ChaserParams.RecentValue = PreviousValue;
                                        ChaserParams.RecentStableOffset = PreviousValueOffset;

                                    }

                                }
                            }

                        }// for all wrappers

                    }
                }

            }// for all of banks 


            return Resulting;
        }



        protected override bool PostProcessData()
        {
            if (bodyPosOccurrence != null)
            {
                // In non-global mode the newly built occurrence takes the place of the one in the
                // depository; in global modes only the status is reset.
                if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.None)
                    TrendCalc.session.Depository.ReplaceClusteredOccurrence(bodyPosOccurrence, false);
                else
                    bodyPosOccurrence.Status = OccurrenceStatus.None;
            }
            return true;
        }



        private void AddCluster(Session session, ChaserParametersBodyPos chaser)
        {

            if (bodyPosOccurrence == null)
                return;


            // The cluster is tagged with the position value as an int.
            TailCluster cluster = new TailCluster((int)chaser.BodyPosValue);


            long collapsed_sample_index = chaser.OffsetStart;
            // While inputing the collapsed index is used as it is; otherwise it is mapped through
            // the exclude interval list into an expanded offset.
            long ExcludedOffsetStart = collapsed_sample_index;

            // if it's not inputing mode then calculate excluded offset for the new cluster
            if (!session.Parameters.Inputing)
                ExcludedOffsetStart = session.Depository.ExcludeIntervalList.GetExpandedOffset(collapsed_sample_index, false);

            cluster.ExpandedOffsetStart = cluster.ExpandedInputOffsetStart = ExcludedOffsetStart;
            // Each cluster spans one sample; body position clusters are never extended to a later
            // stop.
            cluster.ExpandedOffsetStop = cluster.ExpandedInputOffsetStop = ExcludedOffsetStart + 1;

            bodyPosOccurrence.Tail.Clusters.Items.Add(cluster);

            // While inputing the partial start index is refreshed right after each new cluster.
            if (session.Parameters.Inputing)
                bodyPosOccurrence.Tail.Clusters.UpdatePartialStartIndex();
        }



        /// <summary>
        /// Only refreshes the partial start index of the shared occurrence and moves no cluster
        /// stops.
        /// </summary>
        private void ExtendClusters()
        {
            if (bodyPosOccurrence != null)
                bodyPosOccurrence.Tail.Clusters.UpdatePartialStartIndex();
        }



    }

}
