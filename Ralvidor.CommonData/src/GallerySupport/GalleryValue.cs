using System.Drawing;

namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// A gallery entry: the text shown (UserValue), its thumbnail, category, tool tip and flags.
    /// </summary>
    public class GalleryValue
    {
        public GalleryValue()
        {
            Flags = GalleryValueFlags.Default;
        }

        public GalleryValue(string userValue, Image thumbnail, string category, string toolTip, GalleryValueFlags flags)
        {
            UserValue = userValue;
            Thumbnail = thumbnail;
            Category = category;
            ToolTip = toolTip;
            Flags = flags;
        }

        public string UserValue { get; set; }

        public Image Thumbnail { get; set; }

        public string Category { get; set; }

        public string ToolTip { get; set; }

        public GalleryValueFlags Flags { get; set; }

        /// <summary>
        /// An accented entry is drawn in the accent colour (the Special1 flag).
        /// </summary>
        public bool Accented
        {
            get { return (Flags & SpecialFlags.Special1) != 0; }
        }

        public bool Enabled
        {
            get { return (Flags & GalleryValueFlags.Enabled) != 0; }
            set { Flags = value ? Flags | GalleryValueFlags.Enabled : Flags & ~GalleryValueFlags.Enabled; }
        }

        /// <summary>The library's default item is marked (the IsDefault flag).</summary>
        public bool Default
        {
            get { return (Flags & GalleryValueFlags.IsDefault) != 0; }
            set { Flags = value ? Flags | GalleryValueFlags.IsDefault : Flags & ~GalleryValueFlags.IsDefault; }
        }

        /// <summary>The value the entry carries; an entry without one gives null.</summary>
        public virtual object GetValue()
        {
            return null;
        }

        public override string ToString()
        {
            return UserValue ?? string.Empty;
        }
    }
}
