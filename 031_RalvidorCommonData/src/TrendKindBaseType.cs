namespace Ralvidor.CommonData
{
    /// <summary>
    /// The base types of the banks an FFT shard serves: the core bank holding each window's
    /// amplitude spectrum, and the banks computed from it (band power, spectral density,
    /// correlation and coherence).
    /// </summary>
    public static class TrendKindBaseType
    {
        public const TrendBaseDataType FFTCore = TrendBaseDataType.FFTCORE;
        /// <summary>Summed power in a frequency band.</summary>
        public const TrendBaseDataType Power = TrendBaseDataType.BAND;
        /// <summary>The power spectrum (density spectral array).</summary>
        public const TrendBaseDataType SpectralDensity = TrendBaseDataType.DSA;
        public const TrendBaseDataType Correlation = TrendBaseDataType.Correlation;
        public const TrendBaseDataType Coherence = TrendBaseDataType.Coherence;
    }
}
