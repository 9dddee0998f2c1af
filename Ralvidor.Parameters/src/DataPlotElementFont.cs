/*
 * Describes the font of one plot element type: its name, size and bold, italic and underline
 * flags, stored as XML attributes. Adjustable is not serialized, so after loading it holds 0 and
 * is set only through the full constructor. Clone is a plain memberwise copy.
 */
using System;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
	public class DataPlotElementFont : ICloneable
	{
		[XmlAttribute(AttributeName = "Type")]
		public DataPlotElementFontType	ElementFontType;
		[XmlAttribute]
		public String Name;
		[XmlAttribute]
		public Int32 Size;
		[XmlAttribute]
		public Boolean	Bold;
		[XmlAttribute]
		public Boolean	Italic;
		[XmlAttribute]
		public Boolean	Underline;
		[XmlIgnore]
		public Int32	Adjustable;

		public DataPlotElementFont() { }
		public DataPlotElementFont(DataPlotElementFontType ElementFontType, String Name, Int32 Size, Boolean Bold, Boolean Italic, Boolean Underline, Int32 Adjustable)
		{
			this.ElementFontType = ElementFontType;
			this.Name = Name;
			this.Size = Size;
			this.Bold = Bold;
			this.Italic = Italic;
			this.Underline = Underline;
			this.Adjustable = Adjustable;
		}
		public Object Clone()
		{
			DataPlotElementFont R = (DataPlotElementFont)MemberwiseClone();
			return R;
		}
	}
}
