using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.Essentials;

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

        /// <summary>Data index of the channel the set measures.</summary>
        [XmlIgnore]
        public int DataIndex;
        /// <summary>Set once the first segment has been measured.</summary>
        [XmlIgnore]
        public bool Initialized;
        /// <summary>The set holds the average of other sets.</summary>
        [XmlIgnore]
        public bool Averaged;
        [XmlIgnore]
        public long TickStart;
        [XmlIgnore]
        public long TickStop;
        /// <summary>The half-wave search of the frequency measures.</summary>
        [XmlIgnore]
        public FrequencyMeasureParameters FreqPars;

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

        /// <summary>The measure of that ID; null where the set has none.</summary>
        public MeasureItem GetMeasureItem(MeasureID ID)
        {
            return items.Find(item => item.ID == ID);
        }

        public void AddItem(MeasureID ID, MeasureUnits UnitsOverride, float Value, bool Visible)
        {
            items.Add(new MeasureItem(ID, Visible) { UnitsOverride = UnitsOverride, Value = Value });
        }

        /// <summary>Measures in the order of their IDs.</summary>
        public void Sort()
        {
            items.Sort((a, b) => a.ID.CompareTo(b.ID));
        }

        /// <summary>
        /// Takes the measures of Source, adding hidden the counters its derived measures are
        /// worked out from, each at its starting value: the extremes at the far end, the
        /// frequency measure's divisor at SamplingFrequency, all else 0.
        /// </summary>
        public void Spread(MeasureSet Source, float SamplingFrequency)
        {
            items.Clear();
            if (Source != null)
                foreach (MeasureItem item in Source.items) items.Add((MeasureItem)item.Clone());
            foreach (MeasureItem item in items.ToArray())
                foreach (MeasureID needed in CountersOf(item.ID))
                    if (GetMeasureItemIndex(needed) == -1) items.Add(new MeasureItem(needed, false));
            foreach (MeasureItem item in items)
            {
                switch (item.ID)
                {
                    case MeasureID.Minimum: item.Value = float.MaxValue; break;
                    case MeasureID.Maximum: item.Value = float.MinValue; break;
                    case MeasureID.Vychislennyj: item.Value = SamplingFrequency; break;
                    default: item.Value = 0; break;
                }
            }
        }

        static MeasureID[] CountersOf(MeasureID ID)
        {
            switch (ID)
            {
                case MeasureID.Dissipaciya: return new[] { MeasureID.Kolichestvo, MeasureID.Poslednij };
                case MeasureID.Razmah:
                case MeasureID.ModulAmplitudy: return new[] { MeasureID.Minimum, MeasureID.Maximum };
                case MeasureID.Srednee: return new[] { MeasureID.Schitano, MeasureID.Summa };
                case MeasureID.StandartnoeOtklonenie: return new[] { MeasureID.Schitano, MeasureID.Summa, MeasureID.SummaKvadratov };
                case MeasureID.UsrednOtklonOdnofaz: return new[] { MeasureID.ChastotaPoNulju, MeasureID.ChastotaPoPilu, MeasureID.Vychislennyj };
                default: return new MeasureID[0];
            }
        }

        /// <summary>Every measure of the set is calculated.</summary>
        public void SetDefaults()
        {
            foreach (MeasureItem item in items) item.Visible = true;
        }

        public object Clone()
        {
            MeasureSet result = new MeasureSet();
            foreach (MeasureItem item in items) result.items.Add((MeasureItem)item.Clone());
            return result;
        }
    }
}
