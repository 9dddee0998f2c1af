using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The measures a calculation produces, in display order.
    /// </summary>
    [Serializable]
    public class MeasureSet : ICloneable
    {
        [XmlElement("Measure")]
        public List<MeasureItem> items = new List<MeasureItem>();

        [XmlIgnore]
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>Index of the measure of that ID; -1 where the set has none.</summary>
        public int GetMeasureItemIndex(MeasureID ID)
        {
            return items.FindIndex(item => item.ID == ID);
        }

        /// <summary>Every measure of the set is calculated.</summary>
        public void SetDefaults()
        {
            foreach (MeasureItem item in items) item.Enabled = true;
        }

        public object Clone()
        {
            MeasureSet result = new MeasureSet();
            foreach (MeasureItem item in items) result.items.Add((MeasureItem)item.Clone());
            return result;
        }
    }
}
