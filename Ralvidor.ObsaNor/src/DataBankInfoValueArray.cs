/*
 * Stores info-value data arrays for a trend and maps channel UIDs to positions within each array.
 * A table indexed by the UID's integer value gives an index into ivUIDList and into every value
 * array. PrepareElements builds this table and the initial PreValues before data arrays arrive,
 * and CreateIndices in derived classes decides how many values there are. Each successful
 * GetIV_UID lookup marks its entry affected, which is what GetUIDList reports. GetExportText
 * writes the arrays as tab-separated text with a time column.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public class DataBankInfoValueArray : DataBankElements<DataElementArray>
    {
        #region Construction

        /// <summary>
        /// Entries are addressed by the index stored in uidIndices; an entry's ReferentIndex is
        /// also an index into this list.
        /// </summary>
        protected List<IV_UID> ivUIDList;
        protected int[] uidIndices;

        public DataBankInfoValueArray(TrendKind Kind)
            : base(Kind)
        {
            CreateUIDList();
        }

        private void CreateUIDList()
        {
            ivUIDList = new List<IV_UID>();
        }

        public IV_UID GetIV_UID(UID uid)
        {
            if (ivUIDList != null)
            {
                // NN and NN_R are looked up as XLTX and XLTX_R, so those UIDs share an entry.
                if (uid == UIDDefaults.NN) uid = UIDDefaults.XLTX;
                else if (uid == UIDDefaults.NN_R) uid = UIDDefaults.XLTX_R;

                int idx = GetUIDIndex(uid);
                if (idx >= 0 && idx < ivUIDList.Count)
                {
                    // Marking the entry affected is a side effect of every successful lookup and
                    // puts its UID into GetUIDList.
                    ivUIDList[idx].Affected = true;
                    return ivUIDList[idx];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the list in the order primary, secondary, referent. Secondary and referent are
        /// dropped when the primary is its own referent or IsLogicN is true. The referent is also
        /// dropped when the secondary is NNEEG or NL. The referent is read straight from ivUIDList,
        /// so unlike the other two it is not marked affected.
        /// </summary>
        public List<IV_UID> GetAffectedInfoValuesUIDList(TrendSlotLayout layout)
        {
            var uidList = new List<IV_UID>();
            int refindex = -1;
            var status = true;
            if (layout.ActivePrimaryUID != UIDDefaults.NNEEG)
            {
                var ivprim = GetIV_UID(layout.ActivePrimaryUID);

                if (ivprim != null)
                {
                    uidList.Add(ivprim);
                    refindex = ivprim.ReferentIndex;
                    if (refindex == ivprim.Index) status = false;
                }
            }
            if (layout.ActivePrimaryUID.IsLogicN()) status = false;

            if (status)
            {
                if (layout.ActiveSecondaryUID != UIDDefaults.NNEEG && layout.ActiveSecondaryUID != UIDDefaults.NL)
                {
                    var ivsecon = GetIV_UID(layout.ActiveSecondaryUID);
                    if (ivsecon != null)
                        uidList.Add(ivsecon);
                }
                else status = false;
            }
            if (status && refindex >= 0 && refindex < ivUIDList.Count)
            {
                var refClone = ivUIDList[refindex];

                if (refClone != null)
                    uidList.Add(refClone);

            }
            return uidList;
        }

        public bool CheckIV_UIDCombinationAvilability(TrendSlotLayout slotLayout)
        {
            // A missing primary fails the check unless it is NNEEG; the secondary counts only when
            // it is an EEG UID other than NNEEG. Both lookups mark any entries they find as
            // affected.
            if (slotLayout.ActivePrimaryUID != UIDDefaults.NNEEG && GetIV_UID(slotLayout.ActivePrimaryUID) == null) return false;
            if (slotLayout.ActiveSecondaryUID != UIDDefaults.NNEEG && slotLayout.ActiveSecondaryUID.IsEEG() && GetIV_UID(slotLayout.ActiveSecondaryUID) == null) return false;
            return true;
        }

        public override List<UID> GetUIDList()
        {
            var uidlist = new List<UID>();
            if (ivUIDList != null)
            {
                for (int i = 0; i < ivUIDList.Count; i++)
                {
                    if (ivUIDList[i].Affected)
                    {
                        uidlist.Add(ivUIDList[i].uid);
                    }
                }
            }
            return uidlist;
        }


        /// <summary>
        /// Orders entries by UID with the same order type that CompositeChannel.CompareTo uses; a
        /// null on either side counts as equal.
        /// </summary>
        protected int CompareIV_UIDS(IV_UID ivuid1, IV_UID ivuid2)
        {
            if (ivuid1 != null && ivuid2 != null)
            {
                return UIDDefaultsEx.Compare(ivuid1.uid, ivuid2.uid, (UIDDefaultsEx.UIDOrderType)1);
            }
            return 0;
        }


        private void CreateIndexArray(int Count)
        {
            uidIndices = new int[Count];
            for (int i = 0; i < uidIndices.Length; i++)
                uidIndices[i] = -1;
        }

        /// <summary>
        /// UIDs outside the table, or any UID before PrepareElements has run, give -1.
        /// </summary>
        private int GetUIDIndex(UID uid)
        {
            var iuid = (int)uid;
            if (uidIndices != null && iuid >= 0 && iuid < uidIndices.Length)
                return uidIndices[iuid];
            return -1;
        }

        /// <summary>
        /// The base version fills neither ivUIDList nor uidIndices and reports one value, so
        /// without an override every UID lookup gives -1.
        /// </summary>
        protected virtual int CreateIndices(List<InfoChannelElement> ElemList)
        {
            return 1;
        }

        protected virtual int GetDefaultValue()
        {
            return 0;
        }

        #endregion

        #region Elements

        protected int GetElementSpread(List<InfoChannelElement> ElemList)
        {
            // The spread runs from UID.INVALID_UID up to the largest LogicalUID, inclusive. With
            // an empty list MaxUID stays INVALID_UID and the spread is 1.
            var MinUID = UID.INVALID_UID;
            var MaxUID = UID.INVALID_UID;
            foreach (var el in ElemList)
            {
                if (el.LogicalUID > MaxUID) MaxUID = el.LogicalUID;
            }
            MinUID = UID.INVALID_UID;
            var spread = (int)MaxUID - (int)MinUID + 1;

            return spread;
        }

        /// <summary>
        /// Must be done before the first data array is added
        /// </summary>
        public void PrepareElements(List<InfoChannelElement> ElemList)
        {
            // The order of steps matters. The UID list and index table are rebuilt first so
            // CreateIndices can fill them. The value count, with 0 raised to 1, then sizes
            // PreValues and the array length. Only after that are the element values copied in.
            CreateUIDList();
            var spread = GetElementSpread(ElemList);
            if (spread <= 0) spread = 1;
            CreateIndexArray(spread);

            var NumInfoValues = CreateIndices(ElemList);
            if (NumInfoValues == 0) NumInfoValues = 1;
            CreateActiveValues(NumInfoValues, GetDefaultValue());
            SetArrayLength(NumInfoValues);
            foreach (var el in ElemList)
                SetPreValues(el);
        }

        public int[] PreValues { get; private set; }

        public void CreateActiveValues(int Count, int DefaultValue)
        {
            PreValues = new int[Count];
            for (int i = 0; i < Count; i++)
                PreValues[i] = DefaultValue;
        }

        public void SetPreValues(InfoChannelElement el)
        {
            if (uidIndices != null && PreValues != null)
            {
                var idx = GetUIDIndex(el.LogicalUID);
                // An active element stores its ResultValue truncated to int; an inactive one
                // stores -1 whatever its value.
                if (idx != -1 && idx < PreValues.Length)
                    PreValues[idx] = el.Active ? (int)el.ResultValue : -1;
            }
        }

        public void SetPreValuesDirect(InfoChannelElement el)
        {
            if (PreValues != null)
            {
                // Indexes by DeviceIndex instead of the UID table, and ignores Active.
                var idx = el.DeviceIndex;
                if (idx != -1 && idx < PreValues.Length)
                    PreValues[idx] = (int)el.ResultValue;



            }
        }

        #endregion

        public override StringBuilder GetExportText(Session session)
        {
            char ch_Delimiter = '\x0009';
            var sb = new StringBuilder();

            if (DataElementList != null)
            {
                // With data present but no UID list the result is null; with no data an empty
                // builder is returned.
                if (ivUIDList == null) return null;

                var uidlist = new List<IV_UID>();
                foreach (var ivuid in ivUIDList)
                {
                    // Entries are cloned before sorting, so the order of ivUIDList itself is kept.
                    uidlist.Add(ivuid.Clone() as IV_UID);
                }
                uidlist.Sort(CompareIV_UIDS);

                sb.Append(ch_Delimiter);

                for (int i = 0; i < uidlist.Count; i++)
                {
                    var ch = session.Input.GetChannel(uidlist[i].uid);
                    // Unknown or unregistered input channels get no header column, and the same
                    // test is repeated for every row.
                    if (ch != null && ch.Registered != 0)
                    {
                        if (!string.IsNullOrEmpty(ch.Name))
                            sb.AppendFormat("{0} ", ch.Name);
                        else sb.AppendFormat("{0} ", uidlist[i].uid);
                        sb.Append(ch_Delimiter);
                    }
                }

                sb.Append(Environment.NewLine);

                // Row i takes its time from the tracer element's ExpandedOffset and its values
                // from DataElementList[i].
                for (int i = 0; i < Tracer.DataElementCount; i++)
                {
                    var del = Tracer.DataElementList[i];
                    var dt = session.GetAbsoluteDateTime_ExportDefault(del.ExpandedOffset);
                    sb.Append(dt.ToDetailedTimeString(true));
                    sb.Append(ch_Delimiter);

                    var darr = DataElementList[i];

                    for (int j = 0; j < uidlist.Count; j++)
                    {
                        var ch = session.Input.GetChannel(uidlist[j].uid);
                        if (ch != null && ch.Registered != 0)
                        {
                            int valIdx = GetUIDIndex(uidlist[j].uid);
                            if (valIdx >= 0 && valIdx < darr.Values.Length)
                            {
                                var val = darr.Values[valIdx];
                                switch (Kind.BaseType)
                                {
                                    default: sb.Append(val.ToString()); break;
                                    case TrendBaseDataType.INFO_VALUES_USL:
                                    case TrendBaseDataType.INFO_VALUES_SF: sb.Append(val.ToString("G")); break;
                                }

                                sb.Append(ch_Delimiter);
                            }
                        }
                    }
                    sb.Append(Environment.NewLine);
                }
            }
            return sb;
        }
    }
}
