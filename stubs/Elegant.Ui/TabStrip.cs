// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Base of the tab control and the ribbon: a row of page headers, the current page filling the rest.</summary>
    public abstract class TabStrip<T> : Control where T : System.Windows.Forms.Control
    {
        private T current;

        protected TabStrip()
        {
            Pages = new PageCollection<T>(this);
            SetStyle(ControlStyles.ContainerControl, true);
        }

        internal PageCollection<T> Pages { get; }

        protected int HeaderHeight { get { return Font.Height + 8; } }

        /// <summary>The page shown; it is the first page until another is chosen.</summary>
        protected T Current
        {
            get { return current ?? (Pages.Count > 0 ? Pages[0] : null); }
            set
            {
                if (current == value)
                    return;
                current = value;
                PerformLayout();
                Invalidate();
                OnCurrentChanged(EventArgs.Empty);
            }
        }

        protected abstract void OnCurrentChanged(EventArgs e);

        private Rectangle HeaderBounds(int index)
        {
            int x = 2;
            for (int i = 0; i < index; i++)
                x += TextRenderer.MeasureText(Title(Pages[i]), Font).Width + 16;
            return new Rectangle(x, 0, TextRenderer.MeasureText(Title(Pages[index]), Font).Width + 16, HeaderHeight);
        }

        private static string Title(T page)
        {
            string t = page.Text ?? "";
            return t.StartsWith("_") ? t.Substring(1) : t;
        }

        /// <summary>The area below the headers, where the pages stand.</summary>
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight)); }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            T shown = Current;
            foreach (T p in Pages)
            {
                if (p == shown && p.Dock == DockStyle.None)
                    p.Bounds = DisplayRectangle;
                p.Visible = p == shown;
            }
            base.OnLayout(levent);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < Pages.Count; i++)
                if (HeaderBounds(i).Contains(e.Location))
                    Current = Pages[i];
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            for (int i = 0; i < Pages.Count; i++)
            {
                Rectangle r = HeaderBounds(i);
                if (Pages[i] == Current)
                    e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width, r.Height - 1);
                TextRenderer.DrawText(e.Graphics, Title(Pages[i]), Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            base.OnPaint(e);
        }
    }
}
