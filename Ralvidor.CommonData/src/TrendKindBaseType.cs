using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The base types of the banks an FFT shard serves, each standing for the kinds whose banks
    /// are of that type: the core bank holding each window's amplitude spectrum (the spectrum
    /// kinds of the dashboard and the library), and the band banks computed from it (band power
    /// with the band, expression and index kinds, spectral density, correlation and coherence).
    /// A base type equals one of these where it is among its kinds.
    /// </summary>
    public sealed class TrendKindBaseType
    {
        public static readonly TrendKindBaseType FFTCore = new TrendKindBaseType(TrendBaseDataType.FFTCORE,
            TrendBaseDataType.Spectrum, TrendBaseDataType.Spectrum2, TrendBaseDataType.Spectrum3,
            TrendBaseDataType.AutoSpectrum, TrendBaseDataType.OVERLAP_CROSSMAP);
        /// <summary>Summed power in a frequency band.</summary>
        public static readonly TrendKindBaseType Power = new TrendKindBaseType(TrendBaseDataType.BAND,
            TrendBaseDataType.HBAND, TrendBaseDataType.HFO, TrendBaseDataType.EXPR, TrendBaseDataType.INDEX);
        /// <summary>The power spectrum (density spectral array).</summary>
        public static readonly TrendKindBaseType SpectralDensity = new TrendKindBaseType(TrendBaseDataType.DSA);
        public static readonly TrendKindBaseType Correlation = new TrendKindBaseType(TrendBaseDataType.Correlation);
        public static readonly TrendKindBaseType Coherence = new TrendKindBaseType(TrendBaseDataType.Coherence);

        private readonly TrendBaseDataType[] Kinds;

        private TrendKindBaseType(params TrendBaseDataType[] Kinds)
        {
            this.Kinds = Kinds;
        }

        /// <summary>A bank the shard makes of this type has the first base type.</summary>
        public static implicit operator TrendBaseDataType(TrendKindBaseType Type)
        {
            return Type.Kinds[0];
        }

        public static bool operator ==(TrendBaseDataType BaseType, TrendKindBaseType Type)
        {
            return Array.IndexOf(Type.Kinds, BaseType) >= 0;
        }

        public static bool operator !=(TrendBaseDataType BaseType, TrendKindBaseType Type)
        {
            return !(BaseType == Type);
        }
    }
}
