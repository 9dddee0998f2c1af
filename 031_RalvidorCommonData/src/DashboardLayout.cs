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
        [XmlAttribute]
        public int UserAdvancedModeWideness;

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

        /// <summary>Takes over the other layout's width and (copies of) its slots.</summary>
        public void Implant(DashboardLayout Other)
        {
            if (Other == null) return;
            DashboardLayout copy = (DashboardLayout)Other.Clone();
            UserAdvancedModeWideness = copy.UserAdvancedModeWideness;
            AdvancedModeEnabled = copy.AdvancedModeEnabled;
            TimeLinePar = copy.TimeLinePar;
            TrendSlotList = copy.TrendSlotList;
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
