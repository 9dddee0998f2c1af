using System;
using System.Drawing;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// The class in an argument of the DerivationPanelCustomAreaDrawEvent event,.
    /// </summary>
    public class DerivationPanelCustomAreaDrawEventArgs : EventArgs
    {
        public Graphics g;
        public Rectangle Rect;
        public int Index;
        /// <summary>
        /// This flag is passed through as given; the handler decides how to draw when the area does
        /// not fit.
        /// </summary>
        public bool Oversized;

        public DerivationPanelCustomAreaDrawEventArgs(Graphics g, Rectangle Rect, int Index, bool Oversized)
        {
            this.g = g;
            this.Rect = Rect;
            this.Index = Index;
            this.Oversized = Oversized;    
        }
    }

    /// <summary>
    /// The class in an argument of the DerivationPanelCustomAreaResizeEvent event,.
    /// </summary>
    public class DerivationPanelCustomAreaResizeEventArgs : EventArgs
    {
        public Rectangle Rect;
        public int Count;

        /// <summary>
        /// The argument order is Count then Rect, which is the reverse of the field order.
        /// </summary>
        public DerivationPanelCustomAreaResizeEventArgs(int Count, Rectangle Rect)
        {
            this.Count = Count;
            this.Rect = Rect;
        }
    }
}
