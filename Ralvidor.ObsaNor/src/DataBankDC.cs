/*
 * DC data bank that assigns consecutive data indices to channels by logical UID and fails its
 * transform when the slot layout lacks a needed IV_UID combination.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.Collections.Generic;
    using CommonData;
    using Essentials;

    public class DataBankDC : DataBankInfoValueArray
    {
        public DataBankDC(TrendKind Kind)
            : base(Kind)
        {
        }

        /// <summary>
        /// Elements whose UID falls outside uidIndices are skipped and take no index. With three
        /// elements and the middle one out of range, the first maps to 0, the third to 1, and 2 is
        /// returned. Each accepted element also adds an IV_UID whose Index is the list's count
        /// before adding.
        /// </summary>
        protected override int CreateIndices(List<InfoChannelElement> ElemList)
        {
            int data_index = 0;

            int count = ElemList.Count;
            for (int i = 0; i < count; i++)
            {
                InfoChannelElement elem = ElemList[i];
                UID uid = elem.LogicalUID;

                int c_uid = (int)uid;
                if ((c_uid < 0) || (c_uid >= this.uidIndices.Length))
                    continue;

                this.uidIndices[c_uid] = data_index;

                IV_UID iv_uid = new IV_UID(uid, ivUIDList.Count);

                iv_uid.DeviceIndex = elem.DeviceIndex;

                ivUIDList.Add(iv_uid);
                data_index++;
            }

            return data_index;
        }

        protected override int GetDefaultValue()
        {
            return 0;
        }

        public override TrendErrorState TransformValues(
                        TrendSlotLayout slotLayout,
                        long TotalSamples,
                        Session session
                        )
        {
            if (this.DataElementCount == 0)
                return TrendErrorState.OK;

            DataBankTracer Tracer = this.Tracer;
            if (Tracer == null)
                return TrendErrorState.OK;

            // Empty banks and banks without a tracer return OK before this layout check runs.
            if (CheckIV_UIDCombinationAvilability(slotLayout) == false)
                return TrendErrorState.CriticalMissingElement;

            return TrendErrorState.OK;
        }
    }
}
