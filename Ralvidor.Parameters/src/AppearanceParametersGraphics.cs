/*
 * Appearance settings for graphic views: three fonts, a typographic string format and seven
 * colours. Only the font names and sizes go to XML. The Font objects are hidden from the
 * serializer and must be built elsewhere from those values, because this code never creates them.
 * The colours are ColorStorage objects serialized as elements, each with a fixed default. The
 * string format is built only by the parameterless constructor.
 */
using Ralvidor.CommonData;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    [XmlType("AppearGraphics")]
    public class AppearanceParametersGraphics : AppearanceParametersBase
    {
        /// <summary>
        /// Runtime only. It stays null until something outside this class assigns it, which is why
        /// Clone checks it for null.
        /// </summary>
        [XmlIgnore]
        public Font ScaleFont;
        [XmlIgnore]
        public Font TitleFont;
        [XmlIgnore]
        public Font BigFont;

        [XmlAttribute(AttributeName = "ScaleFont")]
        public string ScaleFontName = "Segoe UI";

        [XmlAttribute(AttributeName = "ScaleFontSize")]
        public int ScaleFontSize = 8;

        [XmlAttribute(AttributeName = "TitleFont")]
        public string TitleFontName = "Segoe UI";

        [XmlAttribute(AttributeName = "TitleFontSize")]
        public int TitleFontSize = 10;

        [XmlAttribute(AttributeName = "BigFont")]
        public string BigFontName = "Segoe UI";

        [XmlAttribute(AttributeName = "BigFontSize")]
        public int BigFontSize = 12;

        [XmlIgnore]
        public StringFormat InternalStringFormat;

        public ColorStorage BackColor = new ColorStorage(0xFFFFFFFFu);
        public ColorStorage TitleBackColor = new ColorStorage(0xFFE8E8E8u);
        public ColorStorage TitleTextColor = new ColorStorage(0xFF000000u);
        public ColorStorage SubTitleTextColor = new ColorStorage(0xFF404040u);
        public ColorStorage DescriptionTextColor = new ColorStorage(0xFF808080u);
        public ColorStorage MarginTextColor1 = new ColorStorage(0xFF080808u);
        public ColorStorage MarginTextColor2 = new ColorStorage(0xFF787878u);

        /// <summary>
        /// This constructor chains only to the base constructor, so InternalStringFormat stays null
        /// on this path. Only the parameterless constructor, which the XML serializer uses, builds
        /// it.
        /// </summary>
        public AppearanceParametersGraphics(ProcessingType ProcType, GlobalProcessingViewMode ViewMode)
            : base(ProcType, ViewMode)
        {

        }

        public AppearanceParametersGraphics()
        {
            InternalStringFormat = new StringFormat(StringFormat.GenericTypographic);
            // The assignment replaces the flags copied from GenericTypographic rather than adding
            // to them.
            InternalStringFormat.FormatFlags =
            StringFormatFlags.FitBlackBox |
            StringFormatFlags.MeasureTrailingSpaces |
            StringFormatFlags.NoClip;
        }

        /// <summary>
        /// The colours are cloned one by one, so the copy does not share ColorStorage objects with
        /// this instance. InternalStringFormat is still shared. The fonts are copied, because a
        /// container disposes its parameters' fonts as it makes them anew, while a window may
        /// still draw with this instance.
        /// </summary>
        public override object Clone()
        {
            // base.Clone uses MemberwiseClone, which yields the runtime type, so the cast
            // succeeds. Until the lines below run, the copy still points at this instance's
            // colours and fonts.
            var c = base.Clone() as AppearanceParametersGraphics;
            c.BackColor = (ColorStorage)this.BackColor.Clone();
            c.TitleBackColor = (ColorStorage)this.TitleBackColor.Clone();
            c.TitleTextColor = (ColorStorage)this.TitleTextColor.Clone();
            c.SubTitleTextColor = (ColorStorage)this.SubTitleTextColor.Clone();
            c.DescriptionTextColor = (ColorStorage)this.DescriptionTextColor.Clone();
            c.MarginTextColor1 = (ColorStorage)this.MarginTextColor1.Clone();
            c.MarginTextColor2 = (ColorStorage)this.MarginTextColor2.Clone();
            c.ScaleFont = (this.ScaleFont != null) ? (Font)this.ScaleFont.Clone() : null;
            c.TitleFont = (this.TitleFont != null) ? (Font)this.TitleFont.Clone() : null;
            c.BigFont = (this.BigFont != null) ? (Font)this.BigFont.Clone() : null;

            return (object)c;
        }
    }
}
