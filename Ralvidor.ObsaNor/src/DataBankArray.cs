/*
 * Holds the value banks of a trend display, the tracers that record sample positions for them, and
 * a snapshot of the session's artifact layout. UpdateSessionData stores the session and, when
 * asked or when no snapshot exists yet, copies the artifact list and total sample count so that
 * IsSameDataStructure can later tell whether the layout changed. Tracers are shared per
 * TracerGroupID: ReassignTracers gives each traced bank its group's tracer and a use index, and
 * only the bank with index 0 extends the tracer in CheckTracer. ReleaseTracers undoes that link,
 * and TransformTracers recomputes collapsed offsets after the session's intervals change.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public partial class DataBankArray : IEnumerable
    {
        #region "Data Structure Update"
        /// <summary>
        /// Becomes true only once SetDataStructure has stored a non-null artifact list. While it is
        /// false, UpdateSessionData rebuilds the snapshot even when its caller passes false.
        /// </summary>
        private bool DataStructureUpdated = false;
        /// <summary>
        /// Snapshot of the session's artifact list taken by SetDataStructure; null when the last
        /// update had no session.
        /// </summary>
        private List<Occurrence> _ArtifactList = null;
        /// <summary>
        /// Total expanded sample count stored with the snapshot. IsSameDataStructure compares it
        /// first, and ToString prints it.
        /// </summary>
        private long TotalExpandedSampleCount;
        #endregion
        #region "Constructor"
        public DataBankArray()
        {
            this.CreateBanks();
        }

        /// <summary>
        /// Starts with empty, non-null bank and tracer lists.
        /// </summary>
        private void CreateBanks()
        {
            this.ValueBanks = new List<DataBankBase>();
            this.TracerBanks = new List<DataBankTracer>();
        }

        /// <summary>
        /// Empties both lists but keeps the stored session and artifact snapshot.
        /// </summary>
        public void Clear()
        {
            if (this.ValueBanks != null)
            {
                this.ValueBanks.Clear();
            }

            if (this.TracerBanks != null)
            {
                this.TracerBanks.Clear();
            }
        }
        #endregion

        #region "Session"
        public Session session { get; private set; }

        /// <summary>
        /// UpdateDataStructureEnabled forces a new snapshot; without it, a snapshot is only taken
        /// while none has been stored. Example: a first call with a null session stores nothing, so
        /// the next call with a real session still takes a snapshot even if the flag is false.
        /// </summary>
        public void UpdateSessionData(Session session, bool UpdateDataStructureEnabled)
        {
            this.session = session; // NB: may be null! (when reseting data, ref. UnlinkSession)
            if (UpdateDataStructureEnabled || !this.DataStructureUpdated)
            {
                if(session != null)
                { 
                    this.SetDataStructure(session.Depository.ArtifactList, session.Parameters.TotalExpandedSampleCountMax);
                }
                else
                {// do not provide an actual data structure for artifacts in the case session is null (so paintings and calcs would know they should be skipped here)
                    this.SetDataStructure(null, 0);
                }
            }
        }

        /// <summary>
        /// Replaces the snapshot. A null list clears it without marking the structure as updated.
        /// Otherwise each Occurrence's Clone() result is kept instead of the session's own
        /// instance, so later comparisons use these copies.
        /// </summary>
        private void SetDataStructure(List<Occurrence> ArtifactList, long TotalExpandedSampleCount)
        {
            this.TotalExpandedSampleCount = TotalExpandedSampleCount;
            if (ArtifactList == null)
            {
                this._ArtifactList = null;
                return;
            }

            this._ArtifactList = new List<Occurrence>();

            foreach (Occurrence item in ArtifactList)
            {
                this._ArtifactList.Add(item.Clone() as Occurrence);
            }

            this.DataStructureUpdated = true;
        }


        /// <summary>
        /// Reports whether a given artifact list and total match the snapshot. The totals must be
        /// equal, and the lists must be both null or both present with the same count. At each
        /// index, the Tail collapsed flag and the expanded start and stop offsets must agree. Order
        /// matters, and other Occurrence fields are not compared.
        /// </summary>
        public bool IsSameDataStructure(List<Occurrence> ArtifactList, long TotalExpandedSampleCount)
        {
            if (TotalExpandedSampleCount != this.TotalExpandedSampleCount)
            {
                return false;
            }

            if (ArtifactList == null && this._ArtifactList == null)
            {
                return true;
            }

            // After the both-null case, exactly one null side means a mismatch; past this point
            // both lists are non-null.
            if ((ArtifactList != null && this._ArtifactList == null) || (ArtifactList == null && this._ArtifactList != null))
            {
                return false;
            }

            if (ArtifactList.Count != this._ArtifactList.Count)
            {
                return false;
            }

            for (int i = 0; i < ArtifactList.Count; i++)
            {
                Occurrence oc1 = ArtifactList[i];
                Occurrence oc2 = this._ArtifactList[i];

                if (oc1.Tail.IsCollapsed() != oc2.Tail.IsCollapsed())
                {
                    return false;
                }

                if (oc1.Tail.ExpandedOffsetStart != oc2.Tail.ExpandedOffsetStart)
                {
                    return false;
                }

                if (oc1.Tail.ExpandedOffsetStop != oc2.Tail.ExpandedOffsetStop)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region "Value banks"
        /// <summary>
        /// Appends without checking for null or duplicates, and recreates the list if it was null.
        /// </summary>
        public void AddValueBank(DataBankBase bank)
        {
            if (this.ValueBanks == null)
            {
                this.ValueBanks = new List<DataBankBase>();
            }

            this.ValueBanks.Add(bank);
        }

        public void RemoveValueBanks(List<DataBankBase> banklist)
        {
            if (this.ValueBanks == null)
            {
                return;
            }

            if (banklist == null)
            {
                return;
            }

            if (banklist.Count == 0)
            {
                return;
            }


            // Removes every entry of ValueBanks that banklist contains, including repeated entries
            // of the same bank.
            this.ValueBanks.RemoveAll(x => banklist.Contains(x));
        }

        public int Count
        {
            get
            {
                if (this.ValueBanks != null)
                {
                    return this.ValueBanks.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Value banks in insertion order. GetCompatibleDataBank and ReassignTracers walk them in
        /// this order, so earlier banks are found first.
        /// </summary>
        List<DataBankBase> ValueBanks;
        #endregion

        #region "Tracers"
        /// <summary>
        /// Tracers shared by traced banks and looked up by TracerGroupID. GetTracer returns the
        /// first match, so a second tracer with the same ID would never be found.
        /// </summary>
        public List<DataBankTracer> TracerBanks { get; private set; }

        /// <summary>
        /// Searches linearly by group ID. With CreateIfAbsent a missing tracer is created and
        /// appended; otherwise null is returned.
        /// </summary>
        public DataBankTracer GetTracer(int TracerGroupID, bool CreateIfAbsent)
        {
            if (this.TracerBanks != null)
            {
                foreach (DataBankTracer tracer in this.TracerBanks)
                {
                    if (tracer.TracerGroupID == TracerGroupID)
                    {
                        return tracer;
                    }
                }
            }

            DataBankTracer result = null;
            if (CreateIfAbsent)
            {
                result = this.CreateTracer(TracerGroupID);
            }

            return result;
        }

        /// <summary>
        /// Ignores null and does not check whether a tracer with the same group ID is already
        /// present.
        /// </summary>
        public void AddTracer(DataBankTracer newtracer)
        {
            if (newtracer != null)
            {
                if (this.TracerBanks == null)
                {
                    this.TracerBanks = new List<DataBankTracer>();
                }

                this.TracerBanks.Add(newtracer);
            }
        }

        public DataBankTracer CreateTracer(int TracerGroupID)
        {
            DataBankTracer result = new DataBankTracer(TracerGroupID);
            this.AddTracer(result);
            return result;
        }

        /// <summary>
        /// Unlinks every traced bank from its tracer and resets all use indices to -1 and
        /// Recalculated to false. This makes CheckTracer and ExtendTracer do nothing until the
        /// tracers are reassigned and marked recalculated again. The tracers themselves stay in
        /// TracerBanks.
        /// </summary>
        public void ReleaseTracers()
        {
            if (this.ValueBanks != null)
            {
                foreach (DataBankBase bank in this.ValueBanks)
                {
                    DataBankTracedElements etbank = bank as DataBankTracedElements;
                    if (etbank != null)
                    {
                        etbank.Tracer = null;
                        etbank.TraceUseIndex = -1;
                    }
                }
            }
            if (this.TracerBanks != null)
            {
                foreach (DataBankTracer tracer in this.TracerBanks)
                {
                    tracer.TraceUseIndex = -1;
                    tracer.Recalculated = false;
                }
            }
        }

        /// <summary>
        /// Recomputes the collapsed offsets of every tracer for the given session. Returns true if
        /// at least one tracer had elements to transform.
        /// </summary>
        public bool TransformTracers(Session session)
        {
            if (this.TracerBanks != null)
            {
                bool tracertransformed = false;

                foreach (DataBankTracer tracer in this.TracerBanks)
                {
                    // NB: do not break in exceptions such as 'tracer.Transform(session)'
                    // because they are (some on occasions) extremely time-consuming
                    if (tracer.Transform(session))
                    {
                        tracertransformed = true;
                    }
                }

                return tracertransformed;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the bank-to-tracer links. Every tracer's counter goes back to -1; then each
        /// traced bank, in ValueBanks order, gets the tracer of its group (never created here) and
        /// the next counter value. Example: two banks of group 5 get use indices 0 and 1, leaving
        /// the tracer's counter at 1, and only the bank with 0 adds trace elements in CheckTracer.
        /// </summary>
        public void ReassignTracers()
        {
            if (this.TracerBanks != null)
            {
                foreach (DataBankTracer tracer in this.TracerBanks)
                {
                    tracer.TraceUseIndex = -1;
                }
            }
            if (this.ValueBanks != null)
            {
                foreach (DataBankBase bank in this.ValueBanks)
                {
                    DataBankTracedElements etbank = bank as DataBankTracedElements;
                    if (etbank != null)
                    {
                        DataBankTracer tracer = this.GetTracer(etbank.TracerGroupID, false);
                        etbank.Tracer = tracer;
                        // A bank whose group has no tracer is left with Tracer null and keeps its
                        // previous TraceUseIndex.
                        if (tracer != null)
                        {
                            etbank.TraceUseIndex = ++tracer.TraceUseIndex;
                        }
                    }
                }
            }

        }
        #endregion

        #region "Compatibility"
        private delegate void AddServiceChannel(InputCompositeChannel inputChannel);

        /// <summary>
        /// The first value bank of the slot's kind whose leads suit the slot; with CheckBands a
        /// band bank must also hold the slot's band set. Null when none is.
        /// </summary>
        public DataBankBase GetCompatibleDataBank(TrendSlotLayout SlotLayout, bool CheckBands)
        {
            if (SlotLayout == null || this.ValueBanks == null)
            {
                return null;
            }

            foreach (DataBankBase bank in this.ValueBanks)
            {
                DataBankGeneric generic = bank as DataBankGeneric;
                // Skips banks that are not DataBankGeneric, are of another kind, or whose channels
                // do not suit the slot.
                if (generic == null || !generic.Kind.TheSameAs(SlotLayout.Kind) || !WrappersCompatible(SlotLayout, generic))
                {
                    continue;
                }

                DataBankBands bands = bank as DataBankBands;
                // The band check applies only to DataBankBands; other generic banks pass it.
                if (CheckBands && bands != null && !BandsSetsCompatible(SlotLayout, bands.OriginalBands))
                {
                    continue;
                }

                return bank;
            }
            return null;
        }
        /// <summary>
        /// In List mode only the Primary and Any channel modes can match, through the bank's
        /// wrapper list; any other channel mode falls through to false. Outside List mode, a Matrix
        /// slot needs the bank to match the matrix file, and every other mode matches.
        /// </summary>
        private bool WrappersCompatible(TrendSlotLayout SlotLayout, DataBankGeneric Bank)
        {
            var list = GetWrapperList(SlotLayout);

            if (SlotLayout.ChannelConfigMode == TrendChannelConfigurationMode.List)
            {
                if (SlotLayout.KindPars.ChannelMode == RequiredChannelMode.Primary ||
                    SlotLayout.KindPars.ChannelMode == RequiredChannelMode.Any)
                {
                    return Bank.CompliesWrappersList(list);
                }
            }
            else
            {
                return SlotLayout.ChannelConfigMode != TrendChannelConfigurationMode.Matrix || Bank.CompliesChannelMatrix(SlotLayout.MatrixCompactFileName);
            }

            return false;
        }

        /// <summary>
        /// Compares the slot's active band set with a bank's. The same instance or the same entries
        /// list matches, and a null on only one side does not. Otherwise the entries are compared
        /// pairwise by index.
        /// </summary>
        private bool BandsSetsCompatible(TrendSlotLayout SlotLayout, BandSet bands)
        {
            BandSet refbands = SlotLayout.ActiveBands;

            if (refbands == bands)
            {
                return true;
            }

            if ((refbands == null) || (bands == null))
            {
                return false;
            }

            if (refbands.Entries == bands.Entries)
            {
                return true;
            }

            if ((refbands.Entries == null) || (bands.Entries == null))
            {
                return false;
            }


            if (refbands.Entries.Count != bands.Entries.Count)
            {
                return false;
            }

            for (int i = 0; i < refbands.Entries.Count; i++)
            {
                // Enabled states must match exactly. Color, range and expression are compared only
                // when the DescriptionEnabled bit is set; for example, two entries without that
                // bit but with different colors still count as equal.
                if (refbands.Entries[i].EnabledState == bands.Entries[i].EnabledState)
                {
                    if ((refbands.Entries[i].EnabledState & ColumnEnabledState.DescriptionEnabled) > 0)
                    {
                        if (refbands.Entries[i].Color != bands.Entries[i].Color)
                        {
                            return false;
                        }

                        if (refbands.Entries[i].From != bands.Entries[i].From)
                        {
                            return false;
                        }

                        if (refbands.Entries[i].To != bands.Entries[i].To)
                        {
                            return false;
                        }

                        if (refbands.Entries[i].FullExpressionStr != bands.Entries[i].FullExpressionStr)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

            }
            return true;
        }
        #endregion

        #region  IEnumerable Members
        /// <summary>
        /// Enumerates the value banks only, not the tracers; returns null when ValueBanks is null.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            if (this.ValueBanks != null)
            {
                return this.ValueBanks.GetEnumerator();
            }
            return null;
        }
        #endregion "IEnumerable Members"

        #region "Other"

        /// <summary>
        /// Adds each UID of every value bank to uidList unless it is already present, so the list
        /// grows like a set while keeping its existing order. The foreach casts each bank to
        /// DataBankGeneric, so every value bank must be one.
        /// </summary>
        public void UpdateTrendsAffectedUIDList(List<UID> uidList)
        {
            if (this.ValueBanks == null)
            {
                return;
            }
            if (uidList == null)
            {
                return;
            }

            foreach (DataBankGeneric bank in this.ValueBanks)
            {
                foreach (UID id in bank.GetUIDList())
                {
                    if (!uidList.Contains(id))
                    {
                        uidList.Add(id);
                    }
                }
            }
        }
        #endregion

        #region "Overrides"
        /// <summary>
        /// Debug text: the hash code in hex, the total sample count, then one line per value bank
        /// and one per tracer.
        /// </summary>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(" [" + this.GetHashCode().ToString("X8") + "]");
            s.AppendLine(" TOTAL:" + this.TotalExpandedSampleCount.ToString());

            if (this.ValueBanks != null)
            {
                foreach (DataBankBase bank in this.ValueBanks)
                {
                    s.AppendLine(" > " + bank.ToString());
                }
            }

            if (this.TracerBanks != null)
            {
                foreach (DataBankTracer tracer in this.TracerBanks)
                {
                    s.AppendLine("  > " + tracer.ToString());
                }
            }

            return s.ToString();
        }
        #endregion
    }
}
