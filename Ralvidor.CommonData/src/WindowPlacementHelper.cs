using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Places a window from stored bounds, falling back to a default size when the stored
    /// rectangle is empty or lies on no screen; keeps a popup on the screen of its point.
    /// </summary>
    public static class WindowPlacementHelper
    {
        /// <summary>
        /// Where a popup of that size shows at the screen point: there, moved back inside the
        /// working area of the point's screen where it would stand out of it.
        /// </summary>
        public static Point GetPopupPlacement(Point ScreenPoint, Size PopupSize)
        {
            Rectangle area = Screen.FromPoint(ScreenPoint).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(ScreenPoint.X, area.Right - PopupSize.Width));
            int y = System.Math.Max(area.Top, System.Math.Min(ScreenPoint.Y, area.Bottom - PopupSize.Height));
            return new Point(x, y);
        }

        public static Rectangle GetWindowRectangle(Rectangle Stored, Rectangle Default)
        {
            if (Stored.Width > 0 && Stored.Height > 0)
            {
                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.IntersectsWith(Stored))
                        return Stored;
                }
            }
            Rectangle area = Screen.PrimaryScreen != null ? Screen.PrimaryScreen.WorkingArea : new Rectangle(0, 0, Default.Width, Default.Height);
            int width = System.Math.Min(Default.Width, area.Width);
            int height = System.Math.Min(Default.Height, area.Height);
            return new Rectangle(area.Left + (area.Width - width) / 2, area.Top + (area.Height - height) / 2, width, height);
        }
    }
}
