using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Calculation settings of one trend kind, kept by a dashboard; the kinds' own settings
    /// live in the derived classes.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TrendChaserCalculationParameters))]
    [XmlInclude(typeof(TrendBodyPosCalculationParameters))]
    [XmlInclude(typeof(TrendDataEventsCalculationParameters))]
    [XmlInclude(typeof(TrendHRExCalculationParameters))]
    [XmlInclude(typeof(TrendImpedanceCalculationParameters))]
    [XmlInclude(typeof(TrendAmpChaserCalculationParameters))]
    [XmlInclude(typeof(TrendBFBCalculationParameters))]
    [XmlInclude(typeof(TrendShredderCalculationParameters))]
    [XmlInclude(typeof(TrendSpectrumCalculationParameters))]
    [XmlInclude(typeof(TrendAEEGCalculationParameters))]
    [XmlInclude(typeof(TrendDCCalculationParameters))]
    [XmlInclude(typeof(TrendBatteryCalculationParameters))]
    public class TrendCalculationParameters : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        /// <summary>How long a shard keeps its recent results before it lets them go.</summary>
        [XmlAttribute]
        public int RetentionMilliseconds = 5000;

        /// <summary>The kind's display settings, set by the dashboard each time the parameters are fetched.</summary>
        [XmlIgnore]
        public TrendKindParameters KindPars;

        public TrendCalculationParameters()
        {
        }

        public TrendCalculationParameters(TrendKind Kind)
        {
            this.Kind = Kind;
        }

        public virtual void SetDefaults()
        {
        }

        public virtual void Validate()
        {
            if (Kind == null) Kind = new TrendKind();
        }

        /// <summary>Values the kind always needs, whatever was stored.</summary>
        public virtual void SetMandatory()
        {
        }

        public void SetKindParameters(TrendKindParameters KindPars)
        {
            this.KindPars = KindPars;
        }

        /// <summary>Samples in the given milliseconds at the sampling frequency, at least one.</summary>
        public int GetTicks(int Milliseconds, int SamplingFrequency)
        {
            return Math.Max(1, (int)((long)Milliseconds * SamplingFrequency / 1000));
        }

        public virtual object Clone()
        {
            TrendCalculationParameters result = (TrendCalculationParameters)MemberwiseClone();
            if (Kind != null) result.Kind = (TrendKind)Kind.Clone();
            return result;
        }
    }
}
