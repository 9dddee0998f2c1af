using System;

using System.Drawing;

using Ralvidor.Win32API;

using Ralvidor.Parameters;
using System.Drawing.Imaging;

namespace Ralvidor.Render {
	/// <summary>
	/// Набор параметров шрифта для ассоциированного текста
	/// </summary>
	public class StampFontDescription {
		/// <summary>
		/// Имя
		/// </summary>
		public string Name;
		/// <summary>
		/// Размер
		/// </summary>
		public int Size;
		/// <summary>
		/// Полужирный?
		/// </summary>
		public bool Bold;
		/// <summary>
		/// Наклонный?
		/// </summary>
		public bool Italic;
		/// <summary>
		/// Подчеркнутый?
		/// </summary>
		public bool Underline;
		/// <summary>
		/// Цвет текста
		/// </summary>
		public uint TextColor;
		/// <summary>
		/// Цвет подложки
		/// </summary>
		public uint BackColor;
		/// <summary>
		/// Overall length scale factor
		/// </summary>
		public double ScaleFactor;
		/// <summary>
		/// Конструктор
		/// </summary>
		public StampFontDescription() {
			this.Name="System";
			this.Size=12;
			this.Bold=false;
			this.Italic=false;
			this.Underline=false;
			//
			this.TextColor=0xFF000000;
			// The colours keep their alpha in the top byte; 0xFF there means fully opaque.
			this.BackColor=0xFFF0F0F0;
			//
			this.ScaleFactor=1.0;
			this.FontObject=null;
			this.StringFormat=null;
			this.SymbolWidth=0;
			this.SymbolHeight=0;
			this.SymbolVerticalMargin=0;
			this.SymbolHorizontalMargin=0;
			// -1 means no font resource is associated yet.
			this.ResourceIndex=-1;
			}

		/// <summary>
		/// Конструктор
		/// </summary>
		public StampFontDescription(DataPlotElementFont FontPar,double ScaleFactor) {
			this.Name=FontPar.Name;
			this.Size=FontPar.Size;
			this.Bold=FontPar.Bold;
			this.Italic=FontPar.Italic;
			this.Underline=FontPar.Underline;
			// The scale factor comes from the caller, not from the font parameters.
			this.ScaleFactor=ScaleFactor;
			//
			this.TextColor=0xFF000000;
			this.BackColor=0xFFF0F0F0;
			//
			this.FontObject=null;
			this.StringFormat=null;
			this.SymbolWidth=0;
			this.SymbolHeight=0;
			this.SymbolVerticalMargin=0;
			this.SymbolHorizontalMargin=0;
			// Measured symbol metrics and the font object start empty and are filled in later.
			this.ResourceIndex=-1;
			}

		/// <summary>
		/// Font
		/// </summary>
		public Font FontObject=null;

		/// <summary>
		/// StringFormat for rendering
		/// </summary>
		public StringFormat StringFormat=null;
		/// <summary>
		/// SymbolWidth
		/// </summary>
		public int SymbolWidth;
		/// <summary>
		/// SymbolHeight
		/// </summary>
		public int SymbolHeight;
		/// <summary>
		/// Vertical margin between symbol and its background
		/// </summary>
		public int SymbolVerticalMargin;
		/// <summary>
		/// Horizontal margin between symbol and its background
		/// </summary>
		public int SymbolHorizontalMargin;

		/// <summary>
		/// Index of associated resource in Renderer.Fonts
		/// </summary>
		public int ResourceIndex=-1;
		}

	}
