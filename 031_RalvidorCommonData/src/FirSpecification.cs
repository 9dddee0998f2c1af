using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A band-pass FIR filter description kept in the FIR library: order and edges in hertz,
    /// for a sampling frequency (0 = any).
    /// </summary>
    [Serializable]
    public class FirSpecification : LibraryItem
    {
        public const int OrderMin = 2;
        public const int OrderMax = 8192;

        [XmlAttribute]
        public int Order = 512;

        [XmlAttribute]
        public double LowPass;

        [XmlAttribute]
        public double HighPass;

        [XmlAttribute]
        public double SamplingFrequency;

        /// <summary>Contact types the filter applies to.</summary>
        [XmlAttribute]
        public Ralvidor.Essentials.UTID ChannelTypeSet = Ralvidor.Essentials.UTID.EEG;

        /// <summary>The taps for <see cref="SamplingFrequency"/>; null until calculated.</summary>
        [XmlIgnore]
        public float[] Coef;

        public FirSpecification()
        {
        }

        public FirSpecification(double LowPass, double HighPass, int Order)
        {
            this.LowPass = LowPass;
            this.HighPass = HighPass;
            this.Order = Order;
        }

        /// <summary>Order kept inside its range; edges kept non-negative and in order.</summary>
        public override void ValidateParameters()
        {
            CommonProc.Ensure(ref Order, OrderMin, OrderMax);
            if (LowPass < 0) LowPass = 0;
            if (HighPass < 0) HighPass = 0;
            if (HighPass < LowPass)
            {
                double t = LowPass;
                LowPass = HighPass;
                HighPass = t;
            }
        }
    
        public bool AreParametersEqual(FirSpecification other)
        {
            return other != null && Order == other.Order && LowPass == other.LowPass && HighPass == other.HighPass &&
                ChannelTypeSet == other.ChannelTypeSet;
        }

        /// <summary>The watermark a filtered view shows: the band in hertz and the order.</summary>
        public string GetWaterMarkText()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "FIR {0}-{1} Hz ({2})", LowPass, HighPass, Order);
        }

        /// <summary>
        /// Calculates Order + 1 band-pass taps (windowed sinc, Hamming window) for the sampling
        /// frequency. False, and no taps, when the band does not fit below half that frequency.
        /// </summary>
        public bool RecalculateCoefficients(double SamplingFrequency)
        {
            Coef = null;
            this.SamplingFrequency = SamplingFrequency;
            double nyquist = SamplingFrequency / 2;
            if (SamplingFrequency <= 0 || HighPass <= LowPass || HighPass > nyquist) return false;
            int n = Order + 1;
            double f1 = LowPass / SamplingFrequency, f2 = HighPass / SamplingFrequency;
            var taps = new float[n];
            double middle = Order / 2.0;
            for (int i = 0; i < n; i++)
            {
                double k = i - middle;
                double ideal = k == 0 ? 2 * (f2 - f1) : (Math.Sin(2 * Math.PI * f2 * k) - Math.Sin(2 * Math.PI * f1 * k)) / (Math.PI * k);
                taps[i] = (float)(ideal * (0.54 - 0.46 * Math.Cos(2 * Math.PI * i / Order)));
            }
            Coef = taps;
            return true;
        }

        /// <summary>The band as "low-high", with the Hz unit and the order when asked.</summary>
        public string GetTextDescription(bool ShowUnits, bool ShowOrder)
        {
            string text = string.Format("{0}-{1}", LowPass, HighPass);
            if (ShowUnits) text += " " + CommonStrings.Herz;
            if (ShowOrder) text += string.Format(", {0}", Order);
            return text;
        }
    }
}
