using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The rules a biofeedback test rewards.
    /// </summary>
    [Serializable]
    public class BioTestFormula : ICloneable
    {
        [XmlElement("Item")]
        public List<BioTestFormulaItem> Items = new List<BioTestFormulaItem>();

        /// <summary>The column the formula grid is sorted by.</summary>
        [XmlAttribute]
        public string SortColumn;

        /// <summary>True when an item that is switched on plays that role.</summary>
        public bool ContainsRole(FormulaItemRole Role)
        {
            return Items.Exists(x => x.EnabledState != 0 && x.Role == Role);
        }

        /// <summary>The bands of the items that are switched on; null when there are none.</summary>
        public BandSet GetBandSet()
        {
            BandSet bands = new BandSet();
            AssignToBandSet(bands);
            return (bands.Entries.Count > 0) ? bands : null;
        }

        /// <summary>The set's bands become those of the items that are switched on, in their order.</summary>
        public void AssignToBandSet(BandSet Bands)
        {
            Bands.SetType = BandSetType.Numeric;
            Bands.Entries.Clear();
            foreach (BioTestFormulaItem item in Items)
            {
                if (item.EnabledState == 0)
                    continue;
                Band band = new Band();
                band.Name = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", item.RangeFrom, item.RangeTo);
                band.From = item.RangeFrom;
                band.To = item.RangeTo;
                band.Color = (ColorStorage)item.Color.Clone();
                band.EnabledState = ColumnEnabledState.Used | ColumnEnabledState.DescriptionEnabled;
                Bands.Entries.Add(band);
            }
        }

        public object Clone()
        {
            BioTestFormula result = (BioTestFormula)MemberwiseClone();
            result.Items = new List<BioTestFormulaItem>();
            foreach (BioTestFormulaItem item in Items)
            {
                BioTestFormulaItem copy = (BioTestFormulaItem)item.Clone();
                result.Items.Add(copy);
            }
            return result;
        }
    }
}
