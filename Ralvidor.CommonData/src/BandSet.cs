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

        /// <summary>
        /// The relation band a spectrum adds when the set has none: the first band over the second,
        /// enabled in every place (its table and its maps) as the service sets' bands are.
        /// </summary>
        public static Band CreateDefaultExpressionBand()
        {
            Band band = new Band
            {
                Name = "X00/X01",
                FullExpressionStr = "X00/X01",
                EnabledAttribute = "11111111"
            };
            band.Validate();
            band.EnabledState |= ColumnEnabledState.DescriptionEnabled;
            return band;
        }

        /// <summary>Each band takes its state from its places and its range (Band.Validate).</summary>
        public override void ValidateParameters()
        {
            base.ValidateParameters();
            foreach (Band b in Entries)
                b.Validate();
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
            // The bands enabled in that state take a value of the trend each.
            foreach (Band b in result.GetFilteredEntries(State, Mode))
                b.EnabledState |= ColumnEnabledState.IsValid | ColumnEnabledState.IsVariable;
            return result;
        }

        /// <summary>
        /// The bands, in order, that Mode takes (as CreateBandsForTrend) and that are enabled for
        /// each place State names: bit N of State reads character N of the band's EnabledAttribute,
        /// where '0' leaves the band out and a missing character keeps it.
        /// </summary>
        public List<Band> GetFilteredEntries(ColumnEnabledState State, RequiredBandsMode Mode)
        {
            List<Band> result = new List<Band>();
            bool expressions = (Mode & RequiredBandsMode.Expressions) != 0;
            foreach (Band b in Entries)
            {
                if ((Mode & RequiredBandsMode.Full) == 0 && b.ExpressionAssigned != expressions) continue;
                bool enabled = true;
                for (int bit = 0; bit < 32 && enabled; bit++)
                    if (((int)State & (1 << bit)) != 0 && b.EnabledAttribute != null && bit < b.EnabledAttribute.Length)
                        enabled = b.EnabledAttribute[bit] != '0';
                if (enabled) result.Add(b);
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
