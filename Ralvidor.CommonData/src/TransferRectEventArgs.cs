using System;
using System.Drawing;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The area of a view to hand on (to paste as a picture).
    /// </summary>
    public class TransferRectEventArgs : EventArgs
    {
        public Rectangle Rect { get; private set; }

        public TransferRectEventArgs(Rectangle Rect)
        {
            this.Rect = Rect;
        }
    }
}
