// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A popup holding a column of menu items (buttons, separators, galleries...).</summary>
    public class PopupMenu : Popup
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container) : base(container)
        {
        }

        /// <summary>The width kept for the items' images.</summary>
        public int FixedImageBoxWidth { get; set; }

        ItemCollection items;

        /// <summary>The menu's items, top to bottom: each one added is a control of the menu.</summary>
        public ItemCollection Items
        {
            get { return items ?? (items = new ItemCollection(this)); }
        }

        /// <summary>The items of a menu, kept as the menu's controls in the same order.</summary>
        public class ItemCollection : ListWithEvents<System.Windows.Forms.Control>
        {
            readonly PopupMenu owner;

            public ItemCollection(PopupMenu owner)
            {
                this.owner = owner;
            }

            public void AddRange(System.Windows.Forms.Control[] controls)
            {
                foreach (System.Windows.Forms.Control c in controls)
                    Add(c);
            }

            protected override void InsertItem(int index, System.Windows.Forms.Control item)
            {
                base.InsertItem(index, item);
                owner.Controls.Add(item);
                owner.Controls.SetChildIndex(item, index);
            }

            protected override void SetItem(int index, System.Windows.Forms.Control item)
            {
                owner.Controls.Remove(this[index]);
                base.SetItem(index, item);
                owner.Controls.Add(item);
                owner.Controls.SetChildIndex(item, index);
            }

            protected override void RemoveItem(int index)
            {
                owner.Controls.Remove(this[index]);
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                owner.Controls.Clear();
                base.ClearItems();
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            int w = 0, h = 0;
            foreach (System.Windows.Forms.Control c in Controls)
                if (c.Visible)
                {
                    w = Math.Max(w, Math.Max(c.Width, TextRenderer.MeasureText(c.Text ?? "", c.Font).Width + 40));
                    h += c.Height;
                }
            return new Size(Math.Max(w, 20), Math.Max(h, 4));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int y = 0;
            foreach (System.Windows.Forms.Control c in Controls)
                if (c.Visible)
                {
                    c.SetBounds(0, y, Width, c.Height);
                    y += c.Height;
                }
            base.OnLayout(levent);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            Size = GetPreferredSize(Size.Empty);
        }
    }
}
