using System.Drawing;

namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// A gallery entry that carries a value of type T.
    /// </summary>
    public class GalleryValue<T> : GalleryValue
    {
        public GalleryValue()
        {
        }

        public GalleryValue(T value, string userValue)
            : this(value, userValue, null, null, null, GalleryValueFlags.Default)
        {
        }

        public GalleryValue(T value, string userValue, Image thumbnail = null, string category = null, string toolTip = null, GalleryValueFlags PageFlags = GalleryValueFlags.Default)
            : base(userValue, thumbnail, category, toolTip, PageFlags)
        {
            Value = value;
        }

        /// <summary>An entry without image, shown under the given category.</summary>
        public GalleryValue(T value, string userValue, string categoryName)
            : this(value, userValue, null, categoryName)
        {
        }

        /// <summary>An entry without image, with the given flags (its layout in the gallery).</summary>
        public GalleryValue(T value, string userValue, GalleryValueFlags layout)
            : this(value, userValue, null, null, null, layout)
        {
        }

        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
    }
}
