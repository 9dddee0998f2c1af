using System;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The items a window's description of its recording parameters lists; tested as flags.
	/// Cuts stands for both cut filters, ExplicitFIR for the band filter.
	/// </summary>
	[Flags]
	public enum SessionParametersDescriptionParameter
	{
		None = 0,
		Undefined = None,
		Gain = 0x1,
		Speed = 0x2,
		HFF = 0x4,
		LFF = 0x8,
		Notch = 0x10,
		FirSpec = 0x20,
		Montage = 0x40,
		Date = 0x80,
		Cuts = HFF | LFF,
		ExplicitFIR = FirSpec
	}
}
