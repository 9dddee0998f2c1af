// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Scales design pixels (96 dpi) to the screen's dpi.</summary>
    public static class SizingAndSpacing
    {
        private static float? scale;

        public static int ScaledPixels(int pixels)
        {
            if (scale == null)
            {
                try
                {
                    using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
                        scale = g.DpiX / 96f;
                }
                catch (System.Exception)
                {
                    scale = 1f;
                }
            }
            return (int)System.Math.Round(pixels * scale.Value);
        }
    }
}
