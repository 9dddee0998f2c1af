/*
 * Holds one playlist row for the grid. Using, Name, Total and ElementColor are bindable
 * properties, while members marked Browsable(false) carry the full path, the playing and error
 * flags, and the color as an ARGB int. IsValid is true until ErrorDetected is set.
 */
using System.ComponentModel;
using System.Drawing;

using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.Dialogs.PlayList
{
	internal class PlaylistGridObject : GridEditorObject
	{
		[Browsable(false)]
		public bool Playing;

		[Browsable(false)]
		public bool ErrorDetected;

		public bool Using { get; set; }

		[Browsable(false)]
		public string FullFileName { get; set; }

		public string Name { get; set; }

		public decimal Total { get; set; }
		
		public Color ElementColor { get; set; }
		[Browsable(false)]
		public int ElementColorInt { get { return ElementColor.ToArgb(); } }

		public override bool IsUsing()
		{
			return Using;
		}

		public override bool IsValid()
		{
			return !ErrorDetected;
		}

		public PlaylistGridObject()
		{
		}

		public override string ToString()
		{
			return Using.ToString();
		}
	}
}
