/*
 * Stores a window's bounds kind, position, size and state as XML attributes. StoreBounds captures
 * these from a form or from a rectangle. ApplyBoundsTo places a form by passing the stored or
 * given rectangle, together with a scaled default size, to
 * WindowPlacementHelper.GetWindowRectangle. ValidateMin and ValidateMax clamp only the size.
 */
using Ralvidor.CommonData;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class WindowBoundsAttributes : ICloneable
    {
        [XmlAttribute(AttributeName = "Type")]
        public WindowsBoundsType BoundsType;
        [XmlAttribute(AttributeName = "Left")]
        public int Left;
        [XmlAttribute(AttributeName = "Top")]
        public int Top;
        [XmlAttribute(AttributeName = "Width")]
        public int Width;
        [XmlAttribute(AttributeName = "Height")]
        public int Height;
        /// <summary>
        /// Holds a FormWindowState as an int for serialization and is read through FormState; 0 is
        /// Normal.
        /// </summary>
        [XmlAttribute(AttributeName = "State")]
        public int State;
        [XmlIgnore]
        public FormWindowState FormState
        {
            get { return (FormWindowState)State; }
            set { State = (int)value; }
        }
        public WindowBoundsAttributes()
        {
        }

        public WindowBoundsAttributes(WindowsBoundsType BoundsType)
        {
            this.BoundsType = BoundsType;
            // Starts with zero position and size and state 0.
            SetParameters(0, 0, 0, 0);
        }
        public void SetParameters(int Left, int Top, int Width, int Height, int State = 0)
        {
            this.Left = Left;
            this.Top = Top;
            this.Width = Width;
            this.Height = Height;
            this.State = State;
        }

        /// <summary>
        /// Uses the stored Left, Top, Width and Height as the requested rectangle.
        /// </summary>
        public void ApplyBoundsTo(Form form, Rectangle DefaultRect, float ScaleFactor)
        {
            Rectangle r = new Rectangle(Left, Top, Width, Height);
            ApplyBoundsTo(form, r, DefaultRect, ScaleFactor);
        }

        public void ApplyBoundsTo(Form form, Rectangle r, Rectangle DefaultRect, float ScaleFactor)
        {
            // Builds the default rectangle at the origin with its size scaled and truncated to
            // int. For example, 800x600 at ScaleFactor 1.25 gives 1000x750.
            Rectangle c = new Rectangle(0, 0, (int)(DefaultRect.Width * ScaleFactor), (int)(DefaultRect.Height * ScaleFactor));
            Rectangle nr = WindowPlacementHelper.GetWindowRectangle(r, c);
            // The try/finally makes layout resume, with pending layout performed, even if
            // SetBounds throws.
            try
            {
                form.SuspendLayout();
                form.SetBounds(nr.Left, nr.Top, nr.Width, nr.Height);
            }
            finally
            {
                form.ResumeLayout(true);
            }
        }
        /// <summary>
        /// Copies only position and size; State keeps its old value, unlike in the Rectangle
        /// overload.
        /// </summary>
        public void StoreBounds(Form form)
        {
            Left = form.Left;
            Top = form.Top;
            Width = form.Width;
            Height = form.Height;
        }
        public void StoreBounds(Rectangle Bounds, FormWindowState state)
        {
            Left = Bounds.Left;
            Top = Bounds.Top;
            Width = Bounds.Width;
            Height = Bounds.Height;

            FormState = state;
        }
        public void ValidateMin(Size size)
        {
            ValidateMin(size.Width, size.Height);
        }
        /// <summary>
        /// Only raises the size; Left and Top are untouched. For example, Width 300 with MinWidth
        /// 400 becomes 400.
        /// </summary>
        public void ValidateMin(int MinWidth, int MinHeight)
        {
            if (Width < MinWidth)
                Width = MinWidth;
            if (Height < MinHeight)
                Height = MinHeight;
        }
        public void ValidateMax(Size size)
        {
            ValidateMax(size.Width, size.Height);
        }
        /// <summary>
        /// Only lowers the size; a Width of 2000 with MaxWidth 1920 becomes 1920.
        /// </summary>
        public void ValidateMax(int MaxWidth, int MaxHeight)
        {
            if (Width > MaxWidth)
                Width = MaxWidth;
            if (Height > MaxHeight)
                Height = MaxHeight;
        }

        public Rectangle GetRectangle()
        {
            return new Rectangle(Left, Top, Width, Height);
        }

        public object Clone()
        {
            // Every field is a value type, so a shallow copy is a full copy.
            return MemberwiseClone();
        }
    }
}
