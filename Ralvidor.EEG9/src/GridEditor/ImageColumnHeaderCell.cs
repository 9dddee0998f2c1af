/*
 * A DataGridView column header cell that draws an image centred in the header instead of its text.
 * Setting HeaderImage repaints the cell when it is on screen, and Clone gives the copy its own
 * image.
 */
using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9.GridEditor
{
    class ImageColumnHeaderCell : DataGridViewColumnHeaderCell, ICloneable
    {
        private System.Drawing.Image im;

        public System.Drawing.Image HeaderImage
        {
            get { return im; }
            set
            {
                im = value;
                // Only a displayed cell is invalidated; a hidden one picks up the new image the
                // next time it is painted.
                if (Displayed)
                    OwningColumn.DataGridView.InvalidateCell(this);
            }
        }

        public override object Clone()
        {
            var cell = (ImageColumnHeaderCell)base.Clone();
            if (HeaderImage != null)
                cell.HeaderImage = (System.Drawing.Image)this.HeaderImage.Clone();
            return cell;
        }

        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Passing " " as the formatted value makes the base draw the background, borders and
            // glyphs but no header text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, " ", errorText, cellStyle, advancedBorderStyle, paintParts);

            if (HeaderImage == null)
                return;

            (HeaderImage as System.Drawing.Bitmap).SetResolution(96,96);
            // Centring uses the scaled image size: for a 100-pixel-wide cell and a scaled width of
            // 40, x = Left + (100 - 40) / 2 = Left + 30.
            int x = cellBounds.Left + ((cellBounds.Width) - SizingAndSpacing.ScaledPixels(HeaderImage.Width)) / 2;
            int y = cellBounds.Top + ((cellBounds.Height) - SizingAndSpacing.ScaledPixels(HeaderImage.Height)) / 2;
            graphics.DrawImage(HeaderImage, new System.Drawing.Point(x, y));
        }
    }
}
