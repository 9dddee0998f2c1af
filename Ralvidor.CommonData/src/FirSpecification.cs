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

        /// <summary>The window the taps are shaped with.</summary>
        [XmlAttribute]
        public FFTWindowType WindowType = FFTWindowType.Hamming;

        /// <summary>Scale the taps so that the pass band's peak gain is 1.</summary>
        [XmlAttribute]
        public bool NormalizeAmplitude;

        /// <summary>Ipp when the filter comes with coefficients calculated elsewhere.</summary>
        [XmlAttribute]
        public ExternalCoefficientsState PreCalcState = ExternalCoefficientsState.Unknown;

        /// <summary>The coefficients calculated elsewhere (PreCalcState Ipp).</summary>
        public double[] preloadedCoef;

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

        /// <summary>The order kept inside its range and even, so the taps are symmetric about the middle one.</summary>
        public static int ValidateOrder(int Order)
        {
            CommonProc.Ensure(ref Order, OrderMin, OrderMax);
            return Order & ~1;
        }

        /// <summary>The windows a filter may be designed with; any other gives Hamming.</summary>
        public static FFTWindowType ValidateWindowType(FFTWindowType WindowType)
        {
            switch (WindowType)
            {
                case FFTWindowType.Rect:
                case FFTWindowType.Triangle:
                case FFTWindowType.Blackman:
                case FFTWindowType.Hamming:
                case FFTWindowType.Hann:
                    return WindowType;
                default:
                    return FFTWindowType.Hamming;
            }
        }

        /// <summary>
        /// A sum over what decides the taps (the parameters, or the preloaded coefficients), so that
        /// a change of filter is seen.
        /// </summary>
        public uint GetCoeffCheckSum()
        {
            unchecked
            {
                uint sum = (uint)PreCalcState;
                if (PreCalcState == ExternalCoefficientsState.Unknown)
                {
                    sum = sum * 31 + (uint)Order;
                    sum = sum * 31 + (uint)LowPass.GetHashCode();
                    sum = sum * 31 + (uint)HighPass.GetHashCode();
                    sum = sum * 31 + (uint)WindowType;
                    sum = sum * 31 + (NormalizeAmplitude ? 1u : 0u);
                }
                else if (preloadedCoef != null)
                {
                    foreach (double c in preloadedCoef)
                    {
                        sum = sum * 31 + (uint)c.GetHashCode();
                    }
                }
                return sum;
            }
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
        /// Calculates Order + 1 band-pass taps for the sampling frequency: the preloaded ones, or a
        /// windowed sinc. False, and no taps, when the band does not fit below half that frequency.
        /// </summary>
        public bool RecalculateCoefficients(double SamplingFrequency)
        {
            Coef = null;
            this.SamplingFrequency = SamplingFrequency;
            double[] taps = PreCalcState == ExternalCoefficientsState.Ipp ? preloadedCoef : DesignTaps(SamplingFrequency);
            if (taps == null) return false;
            Coef = Array.ConvertAll(taps, x => (float)x);
            return true;
        }

        /// <summary>Order + 1 windowed-sinc band-pass taps; null when the band does not fit.</summary>
        public double[] DesignTaps(double SamplingFrequency)
        {
            double nyquist = SamplingFrequency / 2;
            if (SamplingFrequency <= 0 || HighPass <= LowPass || HighPass > nyquist) return null;
            int n = Order + 1;
            double f1 = LowPass / SamplingFrequency, f2 = HighPass / SamplingFrequency;
            var taps = new double[n];
            double middle = Order / 2.0;
            for (int i = 0; i < n; i++)
            {
                double k = i - middle;
                double ideal = k == 0 ? 2 * (f2 - f1) : (Math.Sin(2 * Math.PI * f2 * k) - Math.Sin(2 * Math.PI * f1 * k)) / (Math.PI * k);
                taps[i] = ideal * Window((double)i / Order);
            }
            if (NormalizeAmplitude)
            {
                // The gain at the band's middle frequency is brought to 1.
                double w = Math.PI * (f1 + f2), re = 0, im = 0;
                for (int i = 0; i < n; i++)
                {
                    re += taps[i] * Math.Cos(w * i);
                    im -= taps[i] * Math.Sin(w * i);
                }
                double gain = Math.Sqrt(re * re + im * im);
                if (gain > 0)
                {
                    for (int i = 0; i < n; i++) taps[i] /= gain;
                }
            }
            return taps;
        }

        /// <summary>The window's weight at x, running 0..1 over the taps.</summary>
        double Window(double x)
        {
            switch (ValidateWindowType(WindowType))
            {
                case FFTWindowType.Rect: return 1;
                case FFTWindowType.Triangle: return 1 - Math.Abs(2 * x - 1);
                case FFTWindowType.Blackman: return 0.42 - 0.5 * Math.Cos(2 * Math.PI * x) + 0.08 * Math.Cos(4 * Math.PI * x);
                case FFTWindowType.Hann: return 0.5 - 0.5 * Math.Cos(2 * Math.PI * x);
                default: return 0.54 - 0.46 * Math.Cos(2 * Math.PI * x);
            }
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
