// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>The control that shows one item of a gallery.</summary>
    public class GalleryItemControl : Control
    {
        internal GalleryItemControl(Gallery gallery, object item)
        {
            Gallery = gallery;
            GalleryItem = item;
            SetStyle(ControlStyles.Selectable, true);
        }

        public Gallery Gallery { get; }
        public object GalleryItem { get; }

        protected override void OnMouseEnter(EventArgs e)
        {
            Gallery.HoveredItem = GalleryItem;
            string tip = Gallery.ItemTooltip(GalleryItem);
            if (!string.IsNullOrEmpty(tip))
                ScreenTip.Text = tip;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (Gallery.HoveredItem == GalleryItem)
                Gallery.HoveredItem = null;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Gallery.ItemPreview(this, e, false))
                base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (!Gallery.ItemPreview(this, e, true))
                base.OnMouseDoubleClick(e);
        }

        /// <summary>The wheel, which Mono gives the focused control (an item clicked), scrolls the gallery's rows.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Gallery.ScrollRows(-Math.Sign(e.Delta));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Focus();
            Gallery.ItemClicked(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool selected = Equals(Gallery.SelectedItem, GalleryItem);
            Gallery.PaintItem(new GalleryDrawItemEventArgs(e.Graphics, ClientRectangle, GalleryItem, selected, Hovered, Font, ForeColor));
            base.OnPaint(e);
        }
    }
}
