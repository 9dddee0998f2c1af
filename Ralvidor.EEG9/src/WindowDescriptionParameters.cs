using System;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The items a window's description of its contents lists; tested as flags.
	/// </summary>
	[Flags]
	public enum WindowDescriptionParameters
	{
		None = 0,
		Scheme = 0x1,
		ValueMode = 0x2,
		ValueNorm = 0x4,
		Asymmetry = 0x8,
		/// <summary>The options the processing runs with, without the scheme.</summary>
		ProcessingOptions = ValueMode | ValueNorm | Asymmetry,
		BasicEpi = Scheme | ProcessingOptions
	}
}
