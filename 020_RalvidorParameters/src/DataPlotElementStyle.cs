using System;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class DataPlotElementStyle : ICloneable
	{
		[XmlAttribute(AttributeName = "Type")]
		public DataPlotElementType ElementType;

		public ColorStorage Col = new ColorStorage();

		[XmlAttribute]
		public Int32	Mode;
		[XmlAttribute]
		public Int32	Adjustable;

		public DataPlotElementStyle() { }
		public DataPlotElementStyle(DataPlotElementType ElementType, UInt32 ColValue, Int32 Mode, Int32 Adjustable)
		{
			this.ElementType = ElementType;
			Col.Set(ColValue);
			this.Mode = Mode;
			this.Adjustable = Adjustable;
		}
		public Object Clone()
		{
			DataPlotElementStyle R = (DataPlotElementStyle)MemberwiseClone();
			// Col is a reference type, so it is cloned separately to keep the two styles' colours
			// independent.
			R.Col = (ColorStorage)Col.Clone();
			return R;
		}
	}
}
