using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The name the EEG print uses for its colour modes (ColorAppearancePrintMode): None prints in grey.
	/// </summary>
	public static class ChannelColorPrintMode
	{
		public const ColorAppearancePrintMode None = ColorAppearancePrintMode.Gray;
	}
}
