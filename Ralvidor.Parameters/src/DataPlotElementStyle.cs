/*
 * Style of one plot element type: a color held in a ColorStorage, plus Mode and Adjustable values
 * with named constants for both. The constructor stores a packed unsigned color through Col.Set.
 * Clone copies Col separately, so changing the copy's color does not affect the original.
 */
using System;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class DataPlotElementStyle : ICloneable
	{
		[XmlAttribute(AttributeName = "Type")]
		public DataPlotElementType ElementType;

		/// <summary>
		/// Col is serialized as a child element. It starts as a new ColorStorage, so Set and ToUint
		/// work on a style built with the parameterless constructor.
		/// </summary>
		public ColorStorage Col = new ColorStorage();

		// Values of Adjustable.
		public const Int32 AntialiasingDisabled = 0;
		public const Int32 AntialiasingEnabled = 1;

		// Values of Mode: the element's size in pixels.
		public const Int32 PixelSize_TopArea = 24;
		public const Int32 PixelSize_BottomArea = 24;
		public const Int32 PixelSize_TimeGrid = 1;
		public const Int32 PixelSize_ZeroLines = 1;
		public const Int32 PixelSize_Marker = 16;
		public const Int32 PixelSize_MarkEpochTop = 16;
		public const Int32 PixelSize_MediaTracks = 12;
		public const Int32 PixelSize_AudioTrack = 24;
		public const Int32 PixelSize_Spike = 16;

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
			R.Col = (ColorStorage)Col.Clone();
			return R;
		}
	}
}
