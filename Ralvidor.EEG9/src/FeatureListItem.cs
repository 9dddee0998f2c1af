/*
 * Data holder for one piece of feature-list text: the string, an optional sign image, a measured
 * size starting empty, a color and a font style.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Imaging;

namespace Ralvidor.EEG9
{
	public class FeatureListItem
	{
		public string Text;
		public Image SignImage;
		public SizeF Size = SizeF.Empty;
		public Color Color = Color.Transparent;
		public FontStyle FontStyle;
	}
}
