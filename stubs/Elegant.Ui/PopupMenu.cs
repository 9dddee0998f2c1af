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

        /// <summary>The menu's items, top to bottom.</summary>
        public ItemCollection Items
        {
            get { return (ItemCollection)Controls; }
        }

        protected override ControlCollection CreateControlsInstance()
        {
            return new ItemCollection(this);
        }

        /// <summary>The items of a menu, which may also be put in at a place.</summary>
        public class ItemCollection : ControlCollection
        {
            public ItemCollection(PopupMenu owner) : base(owner)
            {
            }

            public void Insert(int index, System.Windows.Forms.Control item)
            {
                Add(item);
                SetChildIndex(item, index);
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
