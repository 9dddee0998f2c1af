using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Ralvidor.Win32API
{
    /// <summary>
    /// GDI drawing declarations: device contexts, pens, brushes, blits and clipping.
    /// </summary>
    public static partial class Win32
    {
        public const int SRCCOPY = 0x00CC0020;
        public const int PS_SOLID = 0;
        public const int R2_COPYPEN = 13;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateSolidBrush(int crColor);

        [DllImport("gdi32.dll")]
        public static extern int SetROP2(IntPtr hDC, int fnDrawMode);

        [DllImport("gdi32.dll", EntryPoint = "MoveToEx")]
        private static extern bool MoveToEx(IntPtr hDC, int X, int Y, IntPtr lpPoint);

        /// <summary>
        /// Moves the current position of the DC, forgetting the previous one.
        /// </summary>
        public static bool MoveTo(IntPtr hDC, int X, int Y)
        {
            return MoveToEx(hDC, X, Y, IntPtr.Zero);
        }

        [DllImport("gdi32.dll")]
        public static extern bool LineTo(IntPtr hDC, int nXEnd, int nYEnd);

        [DllImport("gdi32.dll")]
        public static extern bool Polyline(IntPtr hDC, ref POINT lppt, int cPoints);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        [DllImport("gdi32.dll")]
        public static extern bool PatBlt(IntPtr hDC, int nXLeft, int nYLeft, int nWidth, int nHeight, int dwRop);

        [DllImport("msimg32.dll")]
        public static extern bool TransparentBlt(IntPtr hdcDest, int xoriginDest, int yoriginDest, int wDest, int hDest, IntPtr hdcSrc, int xoriginSrc, int yoriginSrc, int wSrc, int hSrc, uint crTransparent);

        [DllImport("gdi32.dll")]
        public static extern int SelectClipRgn(IntPtr hDC, IntPtr hrgn);

        [DllImport("gdi32.dll")]
        public static extern int IntersectClipRect(IntPtr hDC, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        /// <summary>
        /// The screen's resolution in dots per inch; the values passed in stay when none is reported.
        /// </summary>
        public static void RetrieveSystemDpi(ref double Horizontal, ref double Vertical)
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    Horizontal = g.DpiX;
                    Vertical = g.DpiY;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
