// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>A colour gallery: its items are colours; SelectedColor is the selected item's colour.</summary>
    public class DropDownColorPicker : Gallery
    {
        public DropDownControlStyle DropDownStyle { get; set; }
        public bool FillRecentColorsAutomatically { get; set; }

        public Color SelectedColor
        {
            get { ColorItem c = SelectedItem as ColorItem; return c != null ? c.Color : Color.Empty; }
            set { SelectedItem = GetItemFromColor(value); }
        }

        public GalleryItemBase GetItemFromColor(Color color)
        {
            foreach (object o in Items)
            {
                ColorItem c = o as ColorItem;
                if (c != null && c.Color.ToArgb() == color.ToArgb())
                    return c;
            }
            return null;
        }
    }
}
