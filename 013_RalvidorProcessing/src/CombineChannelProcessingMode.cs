namespace Ralvidor.Processing
{
    public enum CombineChannelProcessingMode : byte {
		Nothing = 0,
		MeasuresAll = 2,
		/// <summary>
		/// Single is the All bit shifted down; masks select each group's bits.
		/// </summary>
		MeasureSingle = MeasuresAll >> 1,
		MeasureMask = 15,
		SpectrumAll = MeasuresAll << 4,
		SpectrumSingle = SpectrumAll >> 1,
		SpectrumMask = SpectrumAll | SpectrumSingle,
		TopoAll = SpectrumAll << 2,
		TopoMask = TopoAll,
	}
}
