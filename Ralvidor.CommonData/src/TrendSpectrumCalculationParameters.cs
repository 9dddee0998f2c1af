using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the spectrum trends: window width, overlap and window function.</summary>
    [Serializable]
    public class TrendSpectrumCalculationParameters : TrendCalculationParameters
    {
        /// <summary>Window width in milliseconds; the window takes the power of two of samples nearest below.</summary>
        public int WindowWidth_MS = 2000;
        /// <summary>Window shift in thousandths of the window; outside 1..999 the windows do not overlap.</summary>
        public int OverlapFactor = 500;
        public FFTWindowType WindowType = FFTWindowType.Hann;
        [System.Xml.Serialization.XmlIgnore]
        public int SamplingFrequency;

        public TrendSpectrumCalculationParameters()
        {
        }

        public TrendSpectrumCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }

        public override void Validate()
        {
            base.Validate();
            if (WindowWidth_MS <= 0) WindowWidth_MS = 2000;
        }

        /// <summary>The largest power of two not above the length, as its exponent; false where the length holds none.</summary>
        public bool GetWindowDepth(int Length, out int DepthExp)
        {
            DepthExp = 0;
            if (Length < 2) return false;
            while ((2 << DepthExp) <= Length) DepthExp++;
            return true;
        }
    }
}
