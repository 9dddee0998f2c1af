using System;

namespace Ralvidor.CommonData.Composite
{
    /// <summary>
    /// The ranges of group IDs: 0 the master group, 1..15 the fixed individual kinds, 0x10..0xff
    /// user defined lead groups, from 0x100 on electrode groups.
    /// </summary>
    public static class GroupCommon
    {
        public const int ElectrodeIDStart = 0x100;

        public static bool IsElectrodeRelated(int GroupID)
        {
            return GroupID >= ElectrodeIDStart;
        }

        public static GroupCommonType GetGroupCommonType(int GroupID)
        {
            if (GroupID == 0) return GroupCommonType.None;
            if (GroupID < LeadGroupManager.IndividualIDStart)
                return Enum.IsDefined(typeof(GroupCommonType), GroupID) ? (GroupCommonType)GroupID : GroupCommonType.Individual;
            if (GroupID < ElectrodeIDStart) return GroupCommonType.UserDefined;
            return GroupCommonType.Internal;
        }

        /// <summary>A row's background tinted with a quarter of its group's colour.</summary>
        public static System.Drawing.Color GetGroupHighlight(System.Drawing.Color BackColor, System.Drawing.Color GroupColor)
        {
            return System.Drawing.Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)BackColor.ToArgb(), (uint)GroupColor.ToArgb(), 25, false));
        }
    }
}
