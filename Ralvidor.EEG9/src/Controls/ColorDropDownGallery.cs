/*
 * A color picker dropdown that paints a swatch of its current color over its own face, plus static
 * helpers that fill a picker with standard colors and run the Windows color dialog. ActiveColor
 * keeps the last non-empty SelectedColor, so the swatch survives an empty selection.
 * OnPaintChildren draws that swatch after the base control paints. ShowColorDialog calls
 * ShowSystemColorDialog, adds any color not yet in the gallery to the recent category, then sets
 * both color properties and repaints. Custom dialog colors are kept in a static on EegConst that
 * every dialog call reads and updates.
 */
using System;
using System.Drawing;
using System.Linq;
using Elegant.Ui;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.Controls
{
    internal class ColorDropDownGallery : DropDownColorPicker
    {
        // Allows rendering to change depending on whether this dropdown appears on a ribbon, or in a context bar.
        private Boolean RibbonMode = true;

        private Color activeColor = Color.Black;

        public ColorDropDownGallery(Boolean RibbonMode = true)
        {
            this.RibbonMode = RibbonMode;
        }

        public override Image GetSmallImage()
        {
            return null;
        }

        public Color ActiveColor {
            get { 
                // Copies SelectedColor into the backing field only when it is non-empty, so
                // clearing the selection leaves the last real color showing.
                if ((activeColor != this.SelectedColor) &&
                    (this.SelectedColor != Color.Empty)) {
                    activeColor = this.SelectedColor;
                }
                return activeColor;
            }
            set { 
                activeColor = value;
                // Sets both values so the getter does not overwrite the new color on its next
                // read.
                this.SelectedColor = value;
            }
        }

        private void DrawSelectedColorArea(Graphics g)
        {
            Rectangle ClientRect = new Rectangle(0, 0, this.Width, this.Height);
            Bitmap b = global::Ralvidor.EEG9.Properties.Resources.ColorSelectFrame_16;
            if (b == null)
            {
                return;
            }
            int outsideHeight = this.Height;
            int insideWidth = b.Width;
            int insideHeight = b.Height;
            b.Dispose();

            int squareDim = (int)16;
            // The Color gallery dropdown code needs to know if it's going to display in a Ribbon, or in a floating Context Bar (a la text formatting)
            if (!this.RibbonMode)
            {
                // For a 24-pixel-high control, 24 * 0.75 = 18 before CommonProc.FloorDown turns it
                // into an int.
                squareDim = CommonProc.FloorDown(this.Height * 0.75);// Context bar mode - looks better closer to maximum size
            }
            else {
                squareDim = CommonProc.FloorDown(this.Height * 0.58); // "Perfect fit" mode for a Ribbon Gallery
            }
            insideWidth = squareDim;
            insideHeight = squareDim;
            
            // draw image, centered
            int left = (outsideHeight - insideWidth) / 2;
            int top = (outsideHeight - insideHeight) / 2;
            Rectangle r = new Rectangle(left, top, insideWidth, insideHeight);
            if (this.Enabled)
            {
                using (SolidBrush brush = new SolidBrush(ActiveColor))
                {
                    g.FillRectangle(brush, r);
                }
                using (Pen pen = new Pen(FrameColor))
                {
                    // GDI+ outlines cover Width + 1 pixels, so subtracting one keeps the frame on
                    // the filled square's edge.
                    g.DrawRectangle(pen , new Rectangle(r.Left, r.Top, r.Width -1, r.Height -1));
                }
            }
            else
            {
                using (Pen pen = new Pen(Color.LightGray))
                {
                    // When disabled, no fill is drawn, only a light gray outline inset by one
                    // pixel.
                    r.Inflate(-1, -1);
                    g.DrawRectangle(pen, new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1));
                }
            }
        }

        static Color FrameColor = Color.FromArgb(192, 135, 151, 170);
        protected override void OnPaintChildren(System.Windows.Forms.PaintEventArgs e)
        {
            // The base paints first so the swatch is drawn on top of it.
            base.OnPaintChildren(e);
            DrawSelectedColorArea(e.Graphics);
        }

        public const string ColorGalleryStandardCategory = "StandardColors";
        public const string ColorGalleryRecentCategory = "RecentColors";

        public static void PopulateColorGallery(Elegant.Ui.DropDownColorPicker gallery)
        {

            if (gallery == null)
            {
                return;

            }
            if (gallery.Items == null)
            {
                return;
            }

            // Populates only when fewer than three items exist, so repeated calls do not add the
            // standard colors again.
            if (gallery.Items.Count < 3)
            {
                gallery.ItemWidth = Elegant.Ui.SizingAndSpacing.ScaledPixels(20);
                gallery.ItemHeight = Elegant.Ui.SizingAndSpacing.ScaledPixels(20);
                gallery.PopupMaximumItemsInRowCount = 16;

                gallery.Items.Clear();
                foreach (Color color in GraphicUtility.GetStandardColorMatrix())
                {
                    ColorItem item = new ColorItem(color, null, ColorGalleryStandardCategory);
                    gallery.Items.Add(item);
                }
            }
        }


        public static bool ShowColorDialog(ColorDropDownGallery gallery)
        {
            Color color = ShowSystemColorDialog(gallery.SelectedColor);
            // Color.Empty means the dialog was cancelled, and the method then returns false with
            // nothing changed.
            if (color != Color.Empty)
            {
                Elegant.Ui.GalleryItemBase item = gallery.GetItemFromColor(color);
                // A color with no matching item is added under the recent category so it can be
                // picked again from the gallery.
                if (item == null)
                {
                    // create a new item
                    Elegant.Ui.ColorItem galleryItem = new Elegant.Ui.ColorItem(color, null, ColorGalleryRecentCategory);
                    gallery.Items.Add(galleryItem);
                }
                gallery.SelectedColor = color;
                gallery.ActiveColor = color;
                // Forces a repaint so OnPaintChildren redraws the swatch with the new color.
                gallery.Refresh();
                return true;
            }
            
            return false;
        }

        public static Color ShowSystemColorDialog(Color InitialColor){
            System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.AnyColor = true;
            dlg.FullOpen = true;
            dlg.Color = InitialColor;
            // The custom colors are copied back only on OK, so a cancelled dialog keeps the
            // previous set.
            dlg.CustomColors = EegConst.customColors;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                EegConst.customColors = dlg.CustomColors;
                
                return dlg.Color;
            }
            return Color.Empty;
        }
    }
}
