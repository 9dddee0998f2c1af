using System.Drawing;

namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// A gallery entry: the text shown (UserValue), its image, category, tool tip and flags.
    /// </summary>
    public class GalleryValue
    {
        public GalleryValue()
        {
            Flags = GalleryValueFlags.Default;
        }

        public GalleryValue(string userValue, Image image, string category, string toolTip, GalleryValueFlags flags)
        {
            UserValue = userValue;
            Image = image;
            Category = category;
            ToolTip = toolTip;
            Flags = flags;
        }

        public string UserValue { get; set; }

        public Image Image { get; set; }

        public string Category { get; set; }

        public string ToolTip { get; set; }

        public GalleryValueFlags Flags { get; set; }

        public bool Enabled
        {
            get { return (Flags & GalleryValueFlags.Enabled) != 0; }
            set { Flags = value ? Flags | GalleryValueFlags.Enabled : Flags & ~GalleryValueFlags.Enabled; }
        }

        public override string ToString()
        {
            return UserValue ?? string.Empty;
        }
    }
}
