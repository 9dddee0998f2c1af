// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A list box: holds a WinForms list box; owner-drawn items are drawn by DrawItem.</summary>
    public class ListBox : ScrollableControl, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Wraps a docked WinForms list box and forwards its selection, mouse, key and draw events.
        /// ItemDrawMode maps OwnerDraw to variable-height owner drawing, Text to normal drawing and
        /// the rest to fixed-height owner drawing. With no DrawItem handler, an owner-drawn item
        /// gets the standard background and its item's text.
        /// </summary>
        private readonly System.Windows.Forms.ListBox box = new System.Windows.Forms.ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private ListBoxItemDrawMode itemDrawMode;

        public event EventHandler<ListBoxDrawItemEventArgs> DrawItem;
        public event EventHandler SelectionChanged;

        public ListBox()
        {
            box.SelectedIndexChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            box.DrawItem += (s, e) =>
            {
                if (e.Index < 0 || e.Index >= box.Items.Count)
                    return;
                ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, e.Bounds, box.Items[e.Index], (e.State & DrawItemState.Selected) != 0);
                OnDrawItem(args);
            };
            box.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            box.MouseClick += (s, e) => OnMouseClick(e);
            box.KeyDown += (s, e) => OnKeyDown(e);
            box.MouseHover += (s, e) => { if (!string.IsNullOrEmpty(ScreenTip.Text)) ScreenTipData.Show(this, ScreenTip.Text); };
            Controls.Add(box);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public string Id { get; set; }
        public ScreenTipData ScreenTip { get; set; } = new ScreenTipData();

        public System.Windows.Forms.ListBox.ObjectCollection Items { get { return box.Items; } }
        public bool FormattingEnabled { get { return box.FormattingEnabled; } set { box.FormattingEnabled = value; } }
        public new bool AutoScroll { get; set; }

        public int SelectedItemIndex
        {
            get { return box.SelectedIndex; }
            set { box.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return box.SelectedItem; }
            set { box.SelectedItem = value; }
        }

        public bool MultipleSelection
        {
            get { return box.SelectionMode == SelectionMode.MultiExtended; }
            set { box.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        public int UserDefinedFixedHeight
        {
            get { return box.ItemHeight; }
            set { box.ItemHeight = Math.Max(1, Math.Min(255, value)); }
        }

        public ListBoxItemDrawMode ItemDrawMode
        {
            get { return itemDrawMode; }
            set
            {
                itemDrawMode = value;
                box.DrawMode = value == ListBoxItemDrawMode.OwnerDraw ? DrawMode.OwnerDrawVariable : value == ListBoxItemDrawMode.Text ? DrawMode.Normal : DrawMode.OwnerDrawFixed;
            }
        }

        public void ClearSelection()
        {
            box.ClearSelected();
        }

        public void SetItemSelection(object item, bool selected)
        {
            int i = box.Items.IndexOf(item);
            if (i >= 0)
                box.SetSelected(i, selected);
        }

        protected virtual void OnDrawItem(ListBoxDrawItemEventArgs e)
        {
            if (DrawItem != null)
                DrawItem(this, e);
            else
            {
                e.DrawItemStandardBackground();
                TextRenderer.DrawText(e.Graphics, Convert.ToString(e.Item), Font, e.DrawingBounds, ForeColor, TextFormatFlags.VerticalCenter);
            }
        }
    }
}
