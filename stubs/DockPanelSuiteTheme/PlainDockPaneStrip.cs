// Stand-in for a DockPanelSuite theme package (none is served): plain system colours, no images.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    /// <summary>The tabs of a pane: one a content, side by side, the active one drawn raised; a click activates.</summary>
    internal class PlainDockPaneStrip : DockPaneStripBase
    {
        public PlainDockPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight()
        {
            if (Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count <= 1)
                return 0;
            return Font.Height + 8;
        }

        /// <summary>
        /// This does nothing, so tabs are never scrolled and any that lie past the strip's width
        /// stay out of sight. DockPanelSuite's own themed strips bring the tab into view or offer a
        /// list of the hidden ones.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
        }

        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
                if (GetTabBounds(Tabs[i]).Contains(point))
                    return i;
            return -1;
        }

        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            Rectangle tab = RectangleToScreen(GetTabBounds(Tabs[index]));
            Rectangle pane = DockPane.RectangleToScreen(DockPane.DisplayingRectangle);
            path.AddRectangle(tab);
            path.AddRectangle(pane);
            return path;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            int x = 0;
            for (int i = 0; i < Tabs.Count; i++)
            {
                int w = TextRenderer.MeasureText(TabText(Tabs[i]), Font).Width + 16;
                if (Tabs[i] == tab)
                    return new Rectangle(x, 0, w, Height);
                x += w;
            }
            return Rectangle.Empty;
        }

        private static string TabText(Tab tab)
        {
            return tab.Content.DockHandler.TabText ?? "";
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            foreach (Tab tab in Tabs)
            {
                Rectangle r = GetTabBounds(tab);
                bool active = tab.Content == DockPane.ActiveContent;
                e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                TextRenderer.DrawText(e.Graphics, TabText(tab), Font, r, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
