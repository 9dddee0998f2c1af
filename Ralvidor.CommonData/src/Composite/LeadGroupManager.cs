using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>The lead groups of a view. The group with ID 0 is the master group.</summary>
    [Serializable]
    public class LeadGroupManager : ICloneable
    {
        /// <summary>IDs from here on are individual groups made for one set of settings.</summary>
        public const int IndividualIDStart = 0x10;

        public List<LeadGroup> Groups = new List<LeadGroup>();

        public LeadGroupManager()
        {
        }

        public LeadGroupManager(bool CreateMasterGroup)
        {
            if (CreateMasterGroup) Groups.Add(new LeadGroup());
        }

        public LeadGroup GetMasterGroup()
        {
            return Groups.Find(g => g.ID == 0);
        }

        /// <summary>Puts a copy of the given group in place of the master group.</summary>
        public void UpdateMasterGroup(LeadGroup MasterGroup)
        {
            if (MasterGroup == null) return;
            var master = (LeadGroup)MasterGroup.Clone();
            master.ID = 0;
            int index = Groups.FindIndex(g => g.ID == 0);
            if (index >= 0) Groups[index] = master;
            else Groups.Insert(0, master);
        }

        /// <summary>
        /// The group with the ID; when absent, CreateIfAbsent adds one with that ID (with the
        /// master group's settings when there is a master), else null.
        /// </summary>
        public LeadGroup GetGroup(int ID, bool CreateIfAbsent)
        {
            var group = Groups.Find(g => g.ID == ID);
            if (group == null && CreateIfAbsent)
            {
                var master = GetMasterGroup();
                group = master != null ? (LeadGroup)master.Clone() : new LeadGroup();
                group.ID = ID;
                group.RefCount = 0;
                Groups.Add(group);
            }
            return group;
        }

        /// <summary>The ID of an individual group with the same settings, or -1.</summary>
        public int GetGroupID(LeadGroup Group)
        {
            foreach (var g in Groups)
                if (g.ID >= IndividualIDStart && g.SettingsEqual(Group))
                    return g.ID;
            return -1;
        }

        public int GenerateIndividualID()
        {
            int id = IndividualIDStart;
            while (Groups.Exists(g => g.ID == id)) id++;
            return id;
        }

        /// <summary>Adds the group unless a group with its ID is there already; either way the group with that ID counts one lead more.</summary>
        public void IncorporateGroup(LeadGroup Group)
        {
            var group = Groups.Find(g => g.ID == Group.ID);
            if (group == null) Groups.Add(group = Group);
            group.RefCount++;
        }

        public object Clone()
        {
            var clone = new LeadGroupManager();
            foreach (var g in Groups) clone.Groups.Add((LeadGroup)g.Clone());
            return clone;
        }
    }
}
