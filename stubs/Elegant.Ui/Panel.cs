// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A container of controls, with an optional border.</summary>
    public class Panel : Control
    {
        public Panel()
        {
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        public PanelBorderStyle BorderStyle { get; set; }
        public bool AutoScroll { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (BorderStyle != PanelBorderStyle.None && Width > 0 && Height > 0)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }
    }
}
