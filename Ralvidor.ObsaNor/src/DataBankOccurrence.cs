/*
 * Keeps graphic occurrences for a trend in a list created on first use and finds them by linked
 * UID and referent UID. For OCCURRENCES_EVX trends it also builds the UID list from the process
 * wrappers.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System.Collections.Generic;

namespace Ralvidor.ObsaNor
{
    public class DataBankOccurrence : DataBankGeneric
    {
        public List<GraphicOccurrence> OccList { get; private set; }

        public DataBankOccurrence(TrendKind Kind) : base(Kind) { }

        public override List<UID> GetUIDList()
        {
            if (Kind.BaseType == TrendBaseDataType.OCCURRENCES_EVX)
            {
                var uidlist = new List<UID>();
                if (ProcessWrappersList == null) return null;
                // A wrapper's secondary UID is always added, and its primary only when it is an
                // emitter; duplicates are not removed.
                foreach (var wr in ProcessWrappersList)
                {
                    if (UIDDefaultsEx.IsEmitter(wr.PrimaryUID)) uidlist.Add(wr.PrimaryUID);
                    uidlist.Add(wr.SecondaryUID);
                }
                return uidlist;
            }

            return base.GetUIDList();
        }

        #region OccurrenceList

        public void ClearOccurrenceList()
        {
            // Creates the list if needed, so OccList is non-null afterwards even when nothing is
            // added.
            if (OccList == null) OccList = new List<GraphicOccurrence>();
            OccList.Clear();
        }

        public void AddOccurrence(GraphicOccurrence Occ)
        {
            if (OccList == null) OccList = new List<GraphicOccurrence>();
            OccList.Add(Occ);
        }

        public GraphicOccurrence GetOccurrence(UID uid, UID ruid)
        {
            if (OccList != null)
            {
                foreach (var o in OccList)
                {
                    // The first occurrence matching both links is returned.
                    if (o.Link_UID == uid && o.Link_RUID == ruid) return o;
                }
            }
            return null;
        }
        #endregion

    }
}
