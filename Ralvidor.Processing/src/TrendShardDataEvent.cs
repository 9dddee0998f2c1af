/*
 * Turns an integer channel whose bits flag data events into one occurrence per event, with a
 * cluster from each event's start to its end. AddChaserParameters creates a chaser for each event
 * the session supports, and each chaser tracks whether its bit is set. ProcessSegment detects
 * edges: a rising bit adds a cluster to the chaser's occurrence, which is created and added to the
 * bank on first use, and a falling bit moves that cluster's stop. While inputing, an event still
 * in progress also moves the stop forward at each later sample. All banks and wrappers feed the
 * same chaser list, so the edge state is shared among them.
 */
using System.Collections.Generic;

using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;


namespace Ralvidor.Processing
{
    public class TrendShardDataEvent : TrendShardChaser
    {

        /// <summary>
        /// Edge state for one data event: whether its bit is currently set and the offset of the
        /// last edge or extension.
        /// </summary>
        protected class ChaserParametersDataEvent : ChaserParametersBase
        {

            public int EventMask { get; private set; }
            public bool InEvent;
            /// <summary>
            /// Starts at -1, so any sample index counts as later than it.
            /// </summary>
            public long OffsetStart = -1;

            public DataEvent AssignedEvent { get; private set; }


            public GraphicOccurrence Occ;
            /// <summary>
            /// The occurrence ID is the event's bit mask; AddCluster tags clusters with this ID.
            /// </summary>
            public GraphicOccurrence CreateOccurrence()
            {
                Occ = new GraphicOccurrence();
                Occ.Tail = new OccurrenceTail();
                Occ.Tail.Clusters = new TailClusterList();
                Occ.ID = EventMask;
                Occ.SetDefaultAttributes();
                Occ.Name = "ExtEvents";
                return Occ;
            }


            public ChaserParametersDataEvent(DataEvent AssignedEvent)
            {
                this.AssignedEvent = AssignedEvent;
                // The event value itself is used as the bit mask tested against each sample.
                EventMask = (int)this.AssignedEvent;
                InEvent = false;
                Occ = null;
            }


            public override void Destroy()
            {
                base.Destroy();
                Occ = null;
            }
        }





        public TrendShardDataEvent(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }


        /// <summary>
        /// This shard takes no calculation parameters; whatever is passed in is ignored.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
        }


        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Ralvidor.ObsaNor.Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
                return;


            DataBankGeneric DataBank = GetExistingDataBank(SlotLayout, WrappersList);
            if (DataBank == null)
                DataBank = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList);

            if (DataBank == null)
            {

                // it does not exist or it does not fit, so we make a new one and connect the wrappers list
                if (SlotLayout.RequiresRecalculation)
                {
                    // Creates a DataBankOccurrence, the bank type that AddCluster expects to
                    // receive.
                    DataBank = new DataBankOccurrence(SlotLayout.Kind);
                    TrendCalc.Banks.AddValueBank(DataBank);
                }

                if (DataBank != null)
                    SetupDataBank(SlotLayout, DataBank, WrappersList);
            }
        }



        protected override void AddChaserParameters()
        {
            // Events are included in groups, one group for each support flag the session reports;
            // unsupported groups get no chaser.
            DataEventSupportFlags SupportFlags = TrendCalc.session.GetDataEventSupportFlags();

            List<DataEvent> MetLst = new List<DataEvent>();

            if ((SupportFlags & DataEventSupportFlags.Pulse) > 0)
            {
                MetLst.Add(DataEvent.Pulse_heart);
                MetLst.Add(DataEvent.Pulse_noise);
            }

            if ((SupportFlags & DataEventSupportFlags.Movement) > 0)
            {
                MetLst.Add(DataEvent.In_motion);
                MetLst.Add(DataEvent.Motionless);
            }

            if ((SupportFlags & DataEventSupportFlags.Presentation) > 0)
            {
                MetLst.Add(DataEvent.Presentation_this);
                MetLst.Add(DataEvent.Presentation_total);
                MetLst.Add(DataEvent.User_file_1);
                MetLst.Add(DataEvent.User_file_2);
            }

            if ((SupportFlags & DataEventSupportFlags.Photostimulation) > 0)
            {
                MetLst.Add(DataEvent.Stimulation);
                MetLst.Add(DataEvent.Pause);
            }

            if ((SupportFlags & DataEventSupportFlags.Remarks) > 0)
            {
                MetLst.Add(DataEvent.Marking);
            }

            if ((SupportFlags & DataEventSupportFlags.Requests) > 0)
            {
                MetLst.Add(DataEvent.Request_BG_EEG);
                MetLst.Add(DataEvent.Request_print);
            }

            // The list order is the order in which ProcessSegment tests the events for each
            // sample.
            foreach (DataEvent d in MetLst)
            {
                ChaserParametersDataEvent ChaserParams = new ChaserParametersDataEvent(d);
                ChaserList.Add(ChaserParams);
            }
        }




        public override bool ProcessSegment(TickInterval interval)
        {

            // Returns false when no chasers have been set up.
            if (ChaserList == null)
                return false;


            bool Resulting = false;

            int[] data = null;

            // process ext event channels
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
                                    //
                                    // MARKS processing
                                    //
                                    SegmentedDataBuilder<int> SegmentedSource_Ext = TrendCalc.sreader.GetSegmentedDataBuilder((ViewChannel).DataSourceID) as SegmentedDataBuilder<int>;
                                    if (SegmentedSource_Ext != null)
                                    {
                                        data = SegmentedSource_Ext.segment_data[ViewChannel.DataIndex];

                                        // Only as many samples as both the segment buffer and the
                                        // interval hold are processed.
                                        long length = (long)data.Length;
                                        if (interval.Length < length)
                                            length = interval.Length;

                                        //
                                        // multi-mark analysis
                                        //
                                        for (int offset = 0; offset < length; offset++)
                                        {

                                            long collapsed_sample_index = interval.CollapsedStart + offset;

                                            // Each sample is a bit set of the events active at
                                            // that sample, and every chaser checks its own bit.
                                            int maskno = data[offset];

                                            bool em = true;

                                            foreach (ChaserParametersDataEvent ChaserParams in ChaserList)
                                            {
                                                bool PreInEvent = ChaserParams.InEvent;

                                                // InEvent flips only when the bit changes, so a run
                                                // of samples with the bit set gives one edge in and
                                                // one edge out.
                                                if (!ChaserParams.InEvent)
                                                {
                                                    if ((maskno & ChaserParams.EventMask) > 0)
                                                        ChaserParams.InEvent = true;
                                                }
                                                else
                                                {
                                                    if ((maskno & ChaserParams.EventMask) == 0)
                                                        ChaserParams.InEvent = false;
                                                }

                                                // Example with mask 4 and samples 0, 4, 4, 0 at
                                                // indices 10 to 13: at 11 a cluster 11-12 is added,
                                                // at 13 its stop moves to 13, and while inputing
                                                // index 12 also moves the stop to 12.
                                                if ((ChaserParams.InEvent != PreInEvent) && em)
                                                {
                                                    ChaserParams.OffsetStart = collapsed_sample_index;

                                                    if (ChaserParams.InEvent)
                                                    {
                                                        AddCluster(TrendCalc.session, DataBank as DataBankOccurrence, ChaserParams);
                                                        Resulting = true;
                                                    }
                                                    else
                                                    {
                                                        ExtendClusters(ChaserParams);
                                                        // Retention is reset only when an event ends.
                                                        ResetRetention();
                                                        Resulting = true;
                                                    }
                                                }
                                                else
                                                    // if it has not changed, and we are still in some occurrence - keep calculating that occurrence
                                                    if (TrendCalc.session.Parameters.Inputing && collapsed_sample_index > ChaserParams.OffsetStart && ChaserParams.InEvent)
                                                {
                                                    ChaserParams.OffsetStart = collapsed_sample_index;
                                                    ExtendClusters(ChaserParams);
                                                    Resulting = true;
                                                }
                                            }

                                        } // samples

                                    }//segmented source
                                }//if ViewCompositeChannel
                            }

                        }// for all wrappers

                    }
                }

            }// for all of banks



            return Resulting;
        }




        /// <summary>
        /// The occurrence is created and added to the bank on the first rising edge, so events that
        /// never occur add nothing to the bank.
        /// </summary>
        private void AddCluster(Session session, DataBankOccurrence bank, ChaserParametersDataEvent chaser)
        {

            if (chaser.Occ == null)
            {
                GraphicOccurrence occ = chaser.CreateOccurrence();
                bank.AddOccurrence(occ);
            }

            TailCluster cluster = new TailCluster(chaser.Occ.ID);


            long Offset = chaser.OffsetStart;
            // While inputing the collapsed index is used as it is; otherwise it is mapped through
            // the exclude interval list.
            long ExcludedOffsetStart = Offset;

            // if it's not inputing mode then calculate excluded offset for the new cluster
            if (!session.Parameters.Inputing)
                ExcludedOffsetStart = session.Depository.ExcludeIntervalList.GetExpandedOffset(Offset, false);

            cluster.ExpandedOffsetStart = cluster.ExpandedInputOffsetStart = ExcludedOffsetStart;
            // The new cluster spans a single sample until ExtendClusters moves its stop.
            cluster.ExpandedOffsetStop = cluster.ExpandedInputOffsetStop = ExcludedOffsetStart + 1;

            chaser.Occ.Tail.Clusters.Items.Add(cluster);

            if (session.Parameters.Inputing)
                chaser.Occ.Tail.Clusters.UpdatePartialStartIndex();
        }




        /// <summary>
        /// Moves the stop of the newest cluster to the chaser's current offset. When not inputing,
        /// this stop is mapped through the exclude list, like the start in AddCluster.
        /// </summary>
        private void ExtendClusters(ChaserParametersDataEvent chaser)
        {
            if (chaser.Occ == null)
                return;

            // Only the newest cluster is changed, and that is the one the last rising edge added.
            TailCluster cluster = chaser.Occ.Tail.Clusters.GetLastItem();

            if (cluster != null)
            {
                long ExcludedOffsetStop = chaser.OffsetStart;
                if (!TrendCalc.session.Parameters.Inputing)
                    ExcludedOffsetStop = TrendCalc.session.Depository.ExcludeIntervalList.GetExpandedOffset(ExcludedOffsetStop, false);
                // Both stops are set to the same value, as in AddCluster.
                cluster.ExpandedOffsetStop = ExcludedOffsetStop;
                cluster.ExpandedInputOffsetStop = ExcludedOffsetStop;
            }
            // The partial start index is refreshed even when the list has no cluster.
            chaser.Occ.Tail.Clusters.UpdatePartialStartIndex();
        }


    }
}
