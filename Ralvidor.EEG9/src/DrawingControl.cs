using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Holds a control's layout and drawing while it is being built, and lets it draw again
	/// afterwards. A control suspended twice needs one resume.
	/// </summary>
	public static class DrawingControl
	{
		private static readonly HashSet<Control> suspended = new HashSet<Control>();

		public static void SuspendDrawing(Control control)
		{
			if (suspended.Add(control))
				control.SuspendLayout();
		}

		public static void ResumeDrawing(Control control)
		{
			if (suspended.Remove(control))
			{
				control.ResumeLayout(true);
				control.Invalidate(true);
			}
		}
	}
}
