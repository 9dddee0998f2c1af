using System;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which event types (UIDs) and layers (UTIDs) an occurrence template may be linked to.
    /// Empty lists restrict nothing.
    /// </summary>
    [Serializable]
    public class OccurrenceLinkRestrictions : ICloneable
    {
        public List<UTID> UTIDFilters = new List<UTID>();
        public List<UID> UIDGroups = new List<UID>();

        public void SetUTIDFilters(UTID[] Filters)
        {
            UTIDFilters = new List<UTID>(Filters);
        }

        public void SetUIDGroups(UID[] Groups)
        {
            UIDGroups = new List<UID>(Groups);
        }

        public bool Comply(UID uid)
        {
            return UIDGroups.Count == 0 || UIDGroups.Contains(uid);
        }

        /// <summary>The channels an occurrence may be linked to.</summary>
        public List<UID> GetComplyList()
        {
            return new List<UID>(UIDGroups);
        }

        public object Clone()
        {
            OccurrenceLinkRestrictions result = new OccurrenceLinkRestrictions();
            result.UTIDFilters = new List<UTID>(UTIDFilters);
            result.UIDGroups = new List<UID>(UIDGroups);
            return result;
        }
    }
}
