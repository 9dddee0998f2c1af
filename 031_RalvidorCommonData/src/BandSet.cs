using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A named list of bands kept in the band set library.
    /// </summary>
    [Serializable]
    public class BandSet : LibraryItem
    {
        [XmlAttribute]
        public BandSetType SetType = BandSetType.Numeric;

        [XmlElement("Band")]
        public List<Band> Entries = new List<Band>();

        /// <summary>The band grid's sort column, kept with the set.</summary>
        [XmlAttribute]
        public string SortColumn;

        /// <summary>True when a band's value comes from an expression over the others.</summary>
        [XmlIgnore]
        public bool ContainsExpression
        {
            get { return Entries != null && Entries.Exists(b => b.ExpressionAssigned); }
        }

        /// <summary>The relation band a spectrum adds when the set has none: the first band over the second.</summary>
        public static Band CreateDefaultExpressionBand()
        {
            return new Band
            {
                Name = "X00/X01",
                FullExpressionStr = "X00/X01",
                EnabledState = BandEnabledState.IsValid | BandEnabledState.DescriptionEnabled
            };
        }

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<Band>();
        }

        /// <summary>
        /// A copy of the set for a trend: all bands where Mode is Full, else only plain bands, or only
        /// expression bands where Mode asks for expressions; each band in the given state.
        /// </summary>
        public BandSet CreateBandsForTrend(ColumnEnabledState State, RequiredBandsMode Mode, bool BodyPosBands)
        {
            BandSet result = (BandSet)Clone();
            if ((Mode & RequiredBandsMode.Full) == 0)
            {
                bool expressions = (Mode & RequiredBandsMode.Expressions) != 0;
                result.Entries.RemoveAll(b => b.ExpressionAssigned != expressions);
            }
            return result;
        }

        public override object Clone()
        {
            BandSet result = (BandSet)base.Clone();
            result.Entries = new List<Band>();
            foreach (Band b in Entries) result.Entries.Add((Band)b.Clone());
            return result;
        }
    }
}
