using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The trend slots of a dashboard and the width of its advanced mode panel.
    /// </summary>
    [Serializable]
    public class DashboardLayout : ICloneable
    {
        /// <summary>The height of the shown trend board; a new layout takes the library's empty layout's.</summary>
        [XmlAttribute]
        public int UserAdvancedModeWideness = 123;

        [XmlAttribute]
        public bool AdvancedModeEnabled;

        [XmlAttribute]
        public bool InfoAreaEnabled = true;

        /// <summary>The board has a time line above its trends.</summary>
        [XmlAttribute]
        public bool TimeLineEnabled = true;

        [XmlAttribute]
        public bool TimeMarksEnabled = true;

        /// <summary>The width in use: the user's, corrected to fit the board.</summary>
        [XmlIgnore]
        public int CorrectedAdvancedModeWideness;

        /// <summary>The height kept within 0 and the board's limit.</summary>
        public int ValidateHeight(int Height, int Limit)
        {
            return Math.Max(0, Math.Min(Height, Limit));
        }

        public TimeLineLayoutParameters TimeLinePar = new TimeLineLayoutParameters();

        [XmlElement("Slot")]
        public List<TrendSlotLayout> TrendSlotList = new List<TrendSlotLayout>();

        /// <summary>A missing slot list becomes empty; slots without a kind are dropped.</summary>
        public void Validate()
        {
            if (TrendSlotList == null) TrendSlotList = new List<TrendSlotLayout>();
            TrendSlotList.RemoveAll(s => s == null || s.Kind == null);
            if (UserAdvancedModeWideness < 0) UserAdvancedModeWideness = 0;
            if (TimeLinePar == null) TimeLinePar = new TimeLineLayoutParameters();
        }

        public TrendSlotLayout GetTrendSlotLayout(int InstanceID)
        {
            return TrendSlotList.Find(s => s.InstanceID == InstanceID);
        }

        /// <summary>The first slot of the kind.</summary>
        public TrendSlotLayout GetTrendSlotLayout(TrendKind Kind)
        {
            return TrendSlotList.Find(s => s.Kind != null && s.Kind.TheSameAs(Kind));
        }

        /// <summary>The first slot of the sample's kind.</summary>
        public TrendSlotLayout GetTrendSlotLayout(TrendSlotLayout Sample)
        {
            return Sample == null ? null : GetTrendSlotLayout(Sample.Kind);
        }

        public int GetTrendSlotLayoutIndex(int InstanceID)
        {
            return TrendSlotList.FindIndex(s => s.InstanceID == InstanceID);
        }

        /// <summary>Inserts the slot at Index (kept within the list) under a new instance number.</summary>
        public bool AddTrendSlotLayout(TrendSlotLayout Slot, int Index)
        {
            if (Slot == null) return false;
            int id = 0;
            foreach (TrendSlotLayout s in TrendSlotList) id = Math.Max(id, s.InstanceID);
            Slot.InstanceID = id + 1;
            TrendSlotList.Insert(Math.Max(0, Math.Min(Index, TrendSlotList.Count)), Slot);
            return true;
        }

        public bool RemoveTrendSlotLayout(int InstanceID)
        {
            return TrendSlotList.RemoveAll(s => s.InstanceID == InstanceID) > 0;
        }

        /// <summary>Removes every slot but the one with that instance number; -1 (no instance) removes all slots.</summary>
        public void RemoveAllTrendSlotLayouts(int InstanceID)
        {
            TrendSlotList.RemoveAll(s => s.InstanceID != InstanceID);
        }

        /// <summary>Exchanges two slots; false where either index lies outside the list.</summary>
        public bool SwapTrendSlotLayout(int Index1, int Index2)
        {
            if (Index1 < 0 || Index2 < 0 || Index1 >= TrendSlotList.Count || Index2 >= TrendSlotList.Count) return false;
            TrendSlotLayout slot = TrendSlotList[Index1];
            TrendSlotList[Index1] = TrendSlotList[Index2];
            TrendSlotList[Index2] = slot;
            return true;
        }

        /// <summary>
        /// Takes over the other layout's width, time line and (copies of) its slots, each under an
        /// instance number of its own as a slot added gets (the library's layouts number none); the
        /// board stays shown or hidden.
        /// </summary>
        public void Implant(DashboardLayout Other)
        {
            if (Other == null) return;
            DashboardLayout copy = (DashboardLayout)Other.Clone();
            UserAdvancedModeWideness = copy.UserAdvancedModeWideness;
            TimeLineEnabled = copy.TimeLineEnabled;
            TimeMarksEnabled = copy.TimeMarksEnabled;
            TimeLinePar = copy.TimeLinePar;
            TrendSlotList = new List<TrendSlotLayout>();
            if (copy.TrendSlotList != null)
                foreach (TrendSlotLayout slot in copy.TrendSlotList)
                    AddTrendSlotLayout(slot, TrendSlotList.Count);
        }

        public object Clone()
        {
            DashboardLayout result = (DashboardLayout)MemberwiseClone();
            if (TimeLinePar != null) result.TimeLinePar = (TimeLineLayoutParameters)TimeLinePar.Clone();
            if (TrendSlotList != null)
            {
                result.TrendSlotList = new List<TrendSlotLayout>();
                foreach (TrendSlotLayout s in TrendSlotList) result.TrendSlotList.Add((TrendSlotLayout)s.Clone());
            }
            return result;
        }
    }
}
