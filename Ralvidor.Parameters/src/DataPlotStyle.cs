/*
 * Holds the plot's element styles and element fonts and looks them up by element or font type.
 * GetElementFont repairs the font list on demand through ValidateFonts. ValidateElements reports
 * whether the element list needs replacing and otherwise adjusts colors in place. Clone
 * deep-copies both lists through CloneElements and CloneFonts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class DataPlotStyle : ICloneable
	{
		public List<DataPlotElementStyle>	Element;
		public List<DataPlotElementFont>	Element_Font;
		private const Int32 TotalFontCount = 3;

		/// <summary>
		/// A linear search that returns the first style of the given type; a null list or no match
		/// gives null.
		/// </summary>
		public DataPlotElementStyle GetElementStyle(DataPlotElementType elemType)
		{
			if (Element == null)
				return null;
			foreach (DataPlotElementStyle S in Element)
				if (S.ElementType == elemType)
					return S;
			return null;
		}
		/// <summary>
		/// After repair the list holds three fonts, indexed by the enum's numeric value. The enum
		/// order must therefore match the order in which CreateDefaultFonts adds them: General,
		/// Seconds, PulseOxy. A value outside 0 to 2 falls back to the first font.
		/// </summary>
		public DataPlotElementFont GetElementFont(DataPlotElementFontType FontType)
		{
			if (Element_Font == null || Element_Font.Count != TotalFontCount)
				ValidateFonts();
			Int32 Ieft = (Int32)FontType;
			if (Ieft >= 0 && Ieft < Element_Font.Count)
				return Element_Font[Ieft];
			return Element_Font[0];
		}

		/// <summary>
		/// Returns true, changing nothing, when the list is null, has a count other than 37, or
		/// contains no element whose color has a nonzero top byte. Otherwise it rewrites certain
		/// colors in place and returns false.
		/// </summary>
		public Boolean ValidateElements()
		{
			Int32 ElementCount = 37;
			if (Element == null)
				return true;
			if (Element.Count != ElementCount)
				return true;
			// Проверим, используется ли доавно альфа-канал
			Boolean FirstTimeColorProcessing = false;
			foreach (DataPlotElementStyle S in Element)
				if ((S.Col.ToUint() & 0xFF000000) != 0)
				{
					FirstTimeColorProcessing = true;
					break;
				}
			if (! FirstTimeColorProcessing)
				return true;

			// C is read before any change, so the zero-top-byte check below sees the stored value.
			// The Seconds and Overlay replacements both have a nonzero top byte, so that check
			// does not override them.
			foreach (DataPlotElementStyle S in Element)
			{
				UInt32 C = S.Col.ToUint();
				if (S.ElementType == DataPlotElementType.Seconds && C == 0xFF0A10FC)
					S.Col.Set(0xFF000001);

				if (S.ElementType == DataPlotElementType.Overlay && C == 0xFF000000)
					S.Col.Set(0xFF64BB04);


				// A color whose top byte is zero gets a fixed replacement: one value for Rec,
				// another for element types numbered 0 to 3, and a third for all the rest.
				if ((C & 0xFF000000) == 0)
					switch(S.ElementType)
					{
						case DataPlotElementType.Rec:			S.Col.Set(0xFF0000FF);	break;
						default:
							if ((UInt32)S.ElementType <= 3)
								S.Col.Set(0xFFFFFFFF);
							else
								S.Col.Set(0xFF000000);
							break;
					}
			}
			return false;
		}
		public void ValidateFonts()
		{
			Boolean RecalculateNeeded = false;
			if (Element_Font == null)
				RecalculateNeeded = true;
			else if (Element_Font.Count != TotalFontCount)
				RecalculateNeeded = true;

			if (RecalculateNeeded)
				Element_Font = CreateDefaultFonts();
		}
		/// <summary>
		/// Builds a new list on each call, so the fonts it returns are not shared with any other
		/// DataPlotStyle.
		/// </summary>
		public List<DataPlotElementFont> CreateDefaultFonts()
		{
			List<DataPlotElementFont> R = new List<DataPlotElementFont>();
			DataPlotElementFont D = new DataPlotElementFont(DataPlotElementFontType.General, "Arial", 16, false, false, false, 1);
			R.Add(D);
			D = new DataPlotElementFont(DataPlotElementFontType.Seconds, "Arial", 16, false, false, false, 1);
			R.Add(D);
			D = new DataPlotElementFont(DataPlotElementFontType.PulseOxy, "Arial Black", 24, false, false, false, 1);
			R.Add(D);
			return R;
		}
		public Object Clone()
		{
			DataPlotStyle R = (DataPlotStyle)MemberwiseClone();
			R.Element	= CloneElements();
			R.Element_Font = CloneFonts();
			return R;
		}
		public List<DataPlotElementStyle> CloneElements()
		{
			List<DataPlotElementStyle> R = null;
			if (Element != null)
			{
				R = new List<DataPlotElementStyle>();
				foreach (DataPlotElementStyle P in Element)
					R. Add((DataPlotElementStyle)P.Clone());
			}
			return R;
		}
		public List<DataPlotElementFont> CloneFonts()
		{
			List<DataPlotElementFont> R = null;
			if (Element_Font != null)
			{
				R = new List<DataPlotElementFont>();
				foreach (DataPlotElementFont P in Element_Font)
					R. Add((DataPlotElementFont)P.Clone());
			}
			return R;
		}
	}
}
