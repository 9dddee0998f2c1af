using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    public partial class DataBankArray
    {
        /// <summary>
        /// The wrappers a trend slot is computed on: its active lead, bound to the session's view
        /// channel when the view has one. An empty list when the slot names no lead.
        /// </summary>
        public List<Wrapper> GetWrapperList(TrendSlotLayout SlotLayout)
        {
            var list = new List<Wrapper>();
            if (SlotLayout == null || SlotLayout.ActivePrimaryUID == UID.UNDEFINED) return list;
            var wrapper = new Wrapper(SlotLayout.ActivePrimaryUID, SlotLayout.ActiveSecondaryUID) { RequiresRealViewChannel = true };
            if (session != null && session.ActiveView != null)
                wrapper.channel_ = session.ActiveView.GetChannel(SlotLayout.ActivePrimaryUID, SlotLayout.ActiveSecondaryUID, "");
            list.Add(wrapper);
            return list;
        }
    }
}
