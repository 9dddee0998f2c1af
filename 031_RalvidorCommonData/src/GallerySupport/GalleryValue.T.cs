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

        public GalleryValue(T value, string userValue, Image thumbnail, string category, string toolTip, GalleryValueFlags flags = GalleryValueFlags.Default)
            : base(userValue, thumbnail, category, toolTip, flags)
        {
            Value = value;
        }

        public T Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }
    }
}
