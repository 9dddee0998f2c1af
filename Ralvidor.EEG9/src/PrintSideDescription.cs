using System.Drawing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// One side block of a printed EEG page: whether it is printed, where, and its two texts.
	/// </summary>
	public struct PrintSideDescription
	{
		public bool Enabled;
		public Rectangle Rect;
		public SideTextType PrimaryTextType;
		public SideTextType SecondaryTextType;
	}
}
