using System;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>
    /// Keeps the user's electrode groups.
    /// </summary>
    [Serializable]
    public class ElectrodeGroupManager : ICloneable
    {
        public System.Collections.Generic.List<ElectrodeGroup> Groups = new System.Collections.Generic.List<ElectrodeGroup>();

        /// <summary>The shared store of groups (the depository) that this manager's menus offer.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public ElectrodeGroupManager GroupDepoLink;

        /// <summary>The lowest electrode group ID no group has.</summary>
        public int GetUnusedID()
        {
            int id = GroupCommon.ElectrodeIDStart;
            while (Groups.Exists(g => g.ID == id)) id++;
            return id;
        }

        public ElectrodeGroup CreateNew(string Name)
        {
            int id = GetUnusedID();
            var group = new ElectrodeGroup { ID = id, BaseName = Name };
            Groups.Add(group);
            return group;
        }

        /// <summary>
        /// The group with the ID, or null. With Required 1 only a group in use counts, with -1 any.
        /// </summary>
        public ElectrodeGroup GetExistingGroup(int ID, bool PUJ = false, int Required = -1)
        {
            foreach (var g in Groups)
                if (g.ID == ID && (Required < 0 || (g.State != 0) == (Required > 0)))
                    return g;
            return null;
        }

        /// <summary>Drops groups with an ID outside the electrode range, and repeated IDs.</summary>
        public void Validate()
        {
            if (Groups == null) Groups = new System.Collections.Generic.List<ElectrodeGroup>();
            var seen = new System.Collections.Generic.HashSet<int>();
            Groups.RemoveAll(g => g == null || !GroupCommon.IsElectrodeRelated(g.ID) || !seen.Add(g.ID));
        }

        public object Clone()
        {
            var clone = new ElectrodeGroupManager();
            foreach (var g in Groups) clone.Groups.Add((ElectrodeGroup)g.Clone());
            clone.GroupDepoLink = GroupDepoLink;
            return clone;
        }
    }
}
