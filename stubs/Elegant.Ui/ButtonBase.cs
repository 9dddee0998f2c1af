// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Base of the clickable controls: images, text and their placement, painted plainly.</summary>
    public class ButtonBase : Control
    {
        public ButtonBase()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick, true);
            Size = new Size(75, 23);
        }

        public ControlImageSet SmallImages { get; } = new ControlImageSet();
        public ControlImageSet LargeImages { get; } = new ControlImageSet();
        public Image DefaultSmallImage { get; set; }
        public Image DefaultLargeImage { get; set; }
        /// <summary>
        /// ImageAlign, TextImageRelation and DescriptionToTextSpace are only stored: this stub's
        /// painting never reads them.
        /// </summary>
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleCenter;
        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;
        public int ImageToTextSpace { get; set; } = 3;
        public int DescriptionToTextSpace { get; set; }
        public bool WordWrap { get; set; }
        public bool AutoEllipsis { get; set; }
        public FlatStyle FlatStyle { get; set; }
        public Image Image { get; set; }
        public bool UseVisualStyleBackColor { get; set; }
        public FlatButtonAppearance FlatAppearance { get; } = new FlatButtonAppearance();

        /// <summary>Only the left button clicks, as the library's buttons do (a WinForms control clicks with any button).</summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_RBUTTONUP = 0x205, WM_MBUTTONUP = 0x208;
            if (m.Msg != WM_RBUTTONUP && m.Msg != WM_MBUTTONUP)
            {
                base.WndProc(ref m);
                return;
            }
            // StandardClick is switched off only while WinForms handles a right or middle
            // button-up, so that release raises no Click or MouseClick. The finally switches it
            // back on even if handling throws, so later left clicks still raise Click.
            SetStyle(ControlStyles.StandardClick, false);
            try { base.WndProc(ref m); }
            finally { SetStyle(ControlStyles.StandardClick, true); }
        }

        /// <summary>True while the control is drawn as pressed.</summary>
        protected virtual bool IsDrawnPressed { get { return false; } }

        /// <summary>The image painted: the default small image, else the small set's, else the large set's, else Image.</summary>
        protected Image CurrentImage
        {
            get { return DefaultSmallImage ?? SmallImages.Normal ?? DefaultLargeImage ?? LargeImages.Normal ?? Image; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            if (IsDrawnPressed)
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, r);
            else if (Hovered && Enabled)
                e.Graphics.FillRectangle(SystemBrushes.ControlLight, r);
            if (FlatStyle != FlatStyle.Flat && r.Width > 0 && r.Height > 0)
                ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            PaintContent(e.Graphics, r);
            base.OnPaint(e);
        }

        /// <summary>Draws the image and the text inside r: a tall control shows its large image above the text.</summary>
        protected void PaintContent(Graphics g, Rectangle r)
        {
            Image large = DefaultLargeImage ?? LargeImages.Normal;
            if (large != null && r.Height >= 56)
            {
                int side = Math.Min(32, r.Width - 4);
                g.DrawImage(large, new Rectangle(r.X + (r.Width - side) / 2, r.Y + 3, side, side));
                TextRenderer.DrawText(g, DisplayText, Font, Rectangle.FromLTRB(r.Left, r.Top + side + 5, r.Right, r.Bottom),
                    Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak);
                return;
            }
            Image img = CurrentImage;
            if (img != null)
            {
                Size s = img.Size;
                if (s.Height > r.Height - 2 && r.Height > 2)
                    s = new Size(s.Width * (r.Height - 2) / s.Height, r.Height - 2);
                int x = string.IsNullOrEmpty(DisplayText) ? r.X + (r.Width - s.Width) / 2 : r.X + 2;
                g.DrawImage(img, new Rectangle(x, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height));
                r = Rectangle.FromLTRB(x + s.Width + ImageToTextSpace, r.Top, r.Right, r.Bottom);
            }
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | (WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine)
                | (img != null ? TextFormatFlags.Left : TextFlags.Of(TextAlign) & ~TextFormatFlags.Bottom) | (AutoEllipsis ? TextFormatFlags.EndEllipsis : 0);
            TextRenderer.DrawText(g, DisplayText, Font, r, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }
    }
}
