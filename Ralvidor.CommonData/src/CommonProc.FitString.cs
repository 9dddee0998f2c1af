using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        private const string FitEllipsis = "...";

        /// <summary>
        /// Shortens Text, ending it with "...", until it is no wider than Width in the given
        /// graphics, font and format.
        /// </summary>
        public static void FitString2(ref string Text, int Width, Graphics g, Font font, StringFormat format)
        {
            FitString2(ref Text, (float)Width, g, font, format);
        }

        public static void FitString2(ref string Text, float Width, Graphics g, Font font, StringFormat format)
        {
            if (string.IsNullOrEmpty(Text) || g.MeasureString(Text, font, int.MaxValue, format).Width <= Width)
                return;
            string body = Text;
            while (body.Length > 0 && g.MeasureString(body + FitEllipsis, font, int.MaxValue, format).Width > Width)
                body = body.Substring(0, body.Length - 1);
            Text = body + FitEllipsis;
        }

        /// <summary>
        /// Shortens Text, ending it with "...", until it is no wider than Width in the control's font.
        /// Measured on a bitmap's graphics: the control's own would make its window, maybe before it
        /// has a parent (a gallery measures in its constructor), and Mono keeps such a window under
        /// its hidden foster window when the control is hidden as its parent is shown.
        /// </summary>
        public static void FitString2(ref string Text, Control control, int Width)
        {
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b))
                FitString2(ref Text, Width, g, control.Font, StringFormat.GenericDefault);
        }
    }
}
