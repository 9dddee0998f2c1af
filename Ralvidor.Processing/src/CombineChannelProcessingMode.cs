using System.Xml.Serialization;

namespace Ralvidor.Processing
{
    public enum CombineChannelProcessingMode : byte {
		/// <summary>
		/// The instant measure manager's names of the same bits: while recording, measures of all
		/// channels (the maps' values) and the spectrum of the selected one (the spectrum panel's, the
		/// biofeedback's), aligned to the marks; measures and spectra of all channels over the
		/// working interval in review (the manager's only mode for its spectrum there), spectra of
		/// the selected channel or of the available ones (the maps' channels: with their
		/// topography), and the topography of the working interval.
		/// </summary>
		[XmlIgnore] Unknown = Nothing,
		Nothing = 0,
		MeasuresAll = 2,
		[XmlIgnore] AlignToMarks = MeasuresAll | SpectrumSingle,
		/// <summary>
		/// Single is the All bit shifted down; masks select each group's bits.
		/// </summary>
		MeasureSingle = MeasuresAll >> 1,
		MeasureMask = 15,
		SpectrumAll = MeasuresAll << 4,
		SpectrumSingle = SpectrumAll >> 1,
		[XmlIgnore] SelectedChannelOnly = SpectrumSingle,
		SpectrumMask = SpectrumAll | SpectrumSingle,
		TopoAll = SpectrumAll << 2,
		TopoMask = TopoAll,
		ConsiderWorkingIntervalButMsrs = MeasuresAll | SpectrumAll,
		AvailableChannelsOnly = SpectrumAll | TopoAll,
		ConsiderWorkingInterval = TopoAll,
	}
}
