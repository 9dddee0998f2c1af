/*
 * Holds per-electrode values with connection states, and the shared machinery for topographic map
 * elements. TopoBase keeps typed parameter objects alongside the base element's copies, an
 * electrode array parallel to the map's active coordinate list, and an input normalization range.
 * Convert turns that range into fnMin_out, fnMax_out and fnAverage_out. The drawing helpers place
 * margin captions inside the body rectangle, and electrode markers with optional value labels
 * inside the private rectangle. The map body itself is left to subclasses through CheckResolution,
 * Convert and DrawInterior, which here do nothing beyond copying the range.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Text;

namespace Ralvidor.EEG9
{
	//структура для хранения ЭЭГ и состояния электрода
	public struct TopoElectrode
	{
		public double Value;
		/// <summary>
		/// DrawElectrodes hides the marker only for State -1, and prints a value label only for
		/// State 1.
		/// </summary>
		public int State;
		public TopoElectrode(double Value, int State = 1)//1 - связан, 0 не связан, вычислен, -1 полностью не задействован
		{
			this.Value = Value;
			this.State = State;
		}
	}

	//	Basic class for different kinds of topo maps
	//
	//	level: ProcessingContainerElement element of image system
	//	
	//	Registry:
	//	1. NormalizationValueMin, NormalizationValueMax - minimum and maximum for color map calculations
	internal abstract class TopoBase : ProcessingContainerElement
	{
		/// <summary>
		/// Each setter keeps a typed reference and also passes the same object to the base class
		/// setter, so both views see one parameter object.
		/// </summary>
		public IndividualParametersTopo IndPars { get; private set; }
		public void SetIndividualParams(IndividualParametersTopo IndPars)
		{
			this.IndPars = IndPars;
			base.SetIndividualParams(IndPars);
		}

		public SubViewModeTopoParameters SubPars { get; private set; }
		public void SetSubViewModeParams(SubViewModeTopoParameters SubPars)
		{
			this.SubPars = SubPars;
			base.SetSubViewModeParams(SubPars);
		}

		public AppearanceParametersTopos AppearPar { get; private set; }
		public void SetAppearanceParams(AppearanceParametersTopos AppearPar)
		{
			this.AppearPar = AppearPar;
			base.SetAppearanceParams(AppearPar);
		}

		public int ColumnIndex = -1;//если < 0 то он один.

		public bool Charged = false;
		public bool Converted = false;
		public const int DefaultMapSize = 100; //pixels
		public bool Pure = false;
		public bool AdvancedExpression = false;
		public bool GlobalNormalizationAffected = true;
		public MeasureUnits Units = MeasureUnits.uV;

		/// <summary>
		/// Indexed in step with MapStruct.ActiveCoordList_ in DrawElectrodes, so it needs at least
		/// as many entries as that list.
		/// </summary>
		public TopoElectrode[] Electrode = null; 
		/// <summary>
		/// Input range for the colour map. Convert derives the fn*_out values from it.
		/// </summary>
		public double NormalizationValueMin;
		public double NormalizationValueMax;
		public double fnMin_out;
		public double fnMax_out;
		/// <summary>
		/// Stays at 50 until the first Convert call replaces it with the midpoint of the output
		/// range.
		/// </summary>
		public double fnAverage_out = 50;
		public string MarginText1;
		public string MarginText2;
		public const double ZoomFactor = 1.025;

		public TopoBase()
            : base()
		{

		}

		/// <summary>
		/// Returns a new array of the values alone, dropping the states. It returns null when no
		/// electrodes are set.
		/// </summary>
		public double[] GetTopoElectrodeValues()
		{
			if (Electrode == null)
				return null;

			double[] ElVal = new double[Electrode.Length];

			for (int i = 0; i < Electrode.Length; i++)
				ElVal[i] = Electrode[i].Value;

			return ElVal;
		}    


		public virtual void CheckResolution(int Resolution)
		{


		}

		/// <summary>
		/// The base version ignores the shift and copies the range as is. For example, min -20 and
		/// max 40 give an average of 10.
		/// </summary>
		public virtual void Convert(double NormalizationShift)
		{
			fnMin_out = NormalizationValueMin;
			fnMax_out = NormalizationValueMax;
			fnAverage_out = (fnMax_out + fnMin_out) / 2;
			Converted = true;
		}

		public virtual void DrawEnvironment(Graphics ExternalGraphics)
		{
		}

		/// <summary>
		/// MarginRect is relative to BodyRect, so it is offset and then floored to whole pixels. If
		/// either parameter object is missing or the rectangle is empty, nothing is drawn.
		/// </summary>
		public void DrawMargin(Graphics g)
		{
			if (SubPars == null)
				return;

			if (AppearPar == null)
				return;

			if (SubPars.MarginRect == Rectangle.Empty)
				return;

			RectangleF RectMargin = SubPars.MarginRect;

			RectMargin.X = RectMargin.X + BodyRect.Left;
			RectMargin.Y = RectMargin.Y + BodyRect.Top;
			Rectangle iRectMargin = new Rectangle(
				CommonProc.FloorDown(RectMargin.Left),
				CommonProc.FloorDown(RectMargin.Top),
				CommonProc.FloorDown(RectMargin.Width),
				CommonProc.FloorDown(RectMargin.Height));
			SizeF SizeMargin1 = SizeF.Empty, SizeMargin2 = SizeF.Empty;

			if (!string.IsNullOrEmpty(MarginText1))
				SizeMargin1 = g.MeasureString(MarginText1, AppearPar.BigFont);
			if (!string.IsNullOrEmpty(MarginText2))
				SizeMargin2 = g.MeasureString(MarginText2, AppearPar.BigFont);
			// At this point the flag only means that both captions exist. The width test below
			// decides whether they can share the row.
			bool bSpaceEnough = !SizeMargin1.IsEmpty && !SizeMargin2.IsEmpty;
			int HalfSpace = 2;
			if (bSpaceEnough)
			{
				int y = iRectMargin.Top + CommonProc.FloorDown((iRectMargin.Height - SizeMargin1.Height) / 2.0);
				// The two captions share a row only if their total width is below the rectangle
				// width plus 4. For example, in a 100-pixel margin, widths 60 and 45 give 105,
				// which is not below 104, so only the first caption is drawn, in the
				// single-caption path.
				if (SizeMargin1.Width + SizeMargin2.Width < iRectMargin.Width + HalfSpace * 2)
				{
					using (SolidBrush brush1 = new SolidBrush(AppearPar.MarginTextColor1.ToColor()))
					using (SolidBrush brush2 = new SolidBrush(AppearPar.MarginTextColor2.ToColor()))
					{
						g.DrawString(MarginText1, AppearPar.BigFont, brush1, new Point(iRectMargin.Left, y));
						// The second caption is right-aligned. Both captions use the first
						// caption's height for vertical centring.
						g.DrawString(MarginText2, AppearPar.BigFont, brush2, new Point((int)(iRectMargin.Right - SizeMargin2.Width), y));
					}
				}
				else
					bSpaceEnough = false;
			}
			if (!bSpaceEnough)
			{
				// The first caption is preferred, and the second is used only when the first is
				// absent. When both are absent nothing is drawn.
				SizeF SizeMargin = SizeMargin1;
				string Text = MarginText1;
				if (SizeMargin.IsEmpty)
				{
					SizeMargin = SizeMargin2;
					Text = MarginText2;
				}

				if (SizeMargin.IsEmpty)
					return;

				// The second colour applies only when the first caption is absent.
				using (SolidBrush WB = new SolidBrush(SizeMargin1.IsEmpty ? AppearPar.MarginTextColor2.ToColor() : AppearPar.MarginTextColor1.ToColor()))
				{
					int y = iRectMargin.Top + CommonProc.FloorDown((iRectMargin.Height - SizeMargin.Height) / 2.0);
					if (SizeMargin.Width < iRectMargin.Width + HalfSpace * 2)
					{
						// The caption is centred over the rectangle widened by 2 pixels on each
						// side. For example, Left 10, Width 100 and text width 40 give x = 8 +
						// (104 - 40) / 2 = 40.
						g.DrawString(Text, AppearPar.BigFont, WB,
							new Point((int)(iRectMargin.Left - HalfSpace + (iRectMargin.Width + HalfSpace * 2 - SizeMargin.Width) / 2.0),
								y));

					}
					else
					{
						SizeF _SizeMargin = default(SizeF);
						// A caption that is too wide is shortened to fit the width minus 8 and
						// drawn left-aligned.
						string _Text = ProcessingContainerElement.GetCompactString(g, AppearPar.BigFont, Text,
							iRectMargin.Width - HalfSpace * 4, ref _SizeMargin,
							AppearPar.InternalStringFormat);
						g.DrawString(_Text, AppearPar.BigFont, WB,
							new Point(iRectMargin.Left, y));
					}
				}
			}

		}

		/// <summary>
		/// The fill has diameter D and the outline diameter D + 2. Both are centred one pixel up
		/// and to the left of Pos, so the ring sits one pixel outside the fill.
		/// </summary>
		public virtual void DrawElectrode(Graphics g, Brush brush, Pen pen, PointF Pos, float R, float D)
		{
			g.FillEllipse(brush, Pos.X - R - 1, Pos.Y - R - 1, D, D);
			g.DrawEllipse(pen, Pos.X - R - 2, Pos.Y - R - 2, D + 2, D + 2);
		}

		/// <summary>
		/// Marker positions are offsets from PrivateRect. Smoothing is raised to HighQuality for
		/// the markers and restored afterwards.
		/// </summary>
		public virtual void DrawElectrodes(Graphics ExternalGraphics, MapStructureSupport MapStruct, bool DrawValues)
		{
			if (SubPars == null)
				return;

			if (AppearPar == null)
				return;

			if (MapStruct == null)
				return;

			if (MapStruct.ActiveCoordList_ == null)
				return;

			if (MapStruct.ActiveCoordList_.Count == 0)
				return;

			if (Electrode == null)
				return;

			SmoothingMode PrevMode = ExternalGraphics.SmoothingMode;
			ExternalGraphics.SmoothingMode = SmoothingMode.HighQuality;

			using (Pen pen1 = new Pen(Color.FromArgb(150, Color.Black)))
			using (Pen penText = new Pen(AppearPar.TextColor.ToColor()))
			using (SolidBrush HighLight = new SolidBrush(Color.FromArgb(50, Color.Yellow)))
			using (SolidBrush Back = new SolidBrush(Color.FromArgb(156, AppearPar.BackColor.ToColor())))
			using (SolidBrush ScaleBrush = new SolidBrush(AppearPar.TextColor.ToColor()))
			{
				SizeF ZeroSize = SizeF.Empty;

				if (DrawValues)
				{
					// The width of "0" is used as padding, half on each side of every value label.
					ZeroSize = ExternalGraphics.MeasureString("0", AppearPar.ScaleFont);
				}

				for (int Index = 0; Index < MapStruct.ActiveCoordList_.Count; Index++)
				{
					PointF Pos = new PointF(PrivateRect.Left + MapStruct.ActiveCoordList_[Index].X,
						PrivateRect.Top + MapStruct.ActiveCoordList_[Index].Y);

					if (Electrode[Index].State != -1) //отображает все кроме полностью отключенного электрода
					{
						DrawElectrode(ExternalGraphics, HighLight, pen1, Pos, SubPars.Electrode_Diameter / 2.0f, SubPars.Electrode_Diameter);
					}

					// Value labels need a positive MagnifyDepth as well as DrawValues. Markers are
					// drawn either way.
					if (Par.ActiveSubViewModePars.MagnifyDepth > 0)
					{
						if (DrawValues && Electrode[Index].State == 1)//отображает только связанные электроды
						{
							double Value = Electrode[Index].Value;

							string Text = UnitFactorConvert.ShowValue(Value, Units, Par.NumberConvertFactorIndex, false, UnitFormatMode.NormalExclusivelyNotation);
							SizeF Size = ExternalGraphics.MeasureString(Text, AppearPar.ScaleFont);
							// The label box is centred under the marker, one text height below its
							// centre, with its height taken from Par.ScaleSymbolHeight.
							Rectangle BarRect = new Rectangle
								(
								(int)(Pos.X - (Size.Width + ZeroSize.Width) / 2),
								(int)(Pos.Y + Size.Height),
								(int)(Size.Width + ZeroSize.Width),
								Par.ScaleSymbolHeight
								);

							//	fill
							ExternalGraphics.FillRectangle(Back, BarRect);

							//	text
							ExternalGraphics.DrawString(Text, AppearPar.ScaleFont, ScaleBrush, new Point((int)(BarRect.Left + ZeroSize.Width / 2.0f), BarRect.Top + 1));

							// frame
							ExternalGraphics.DrawRectangle(penText, BarRect);

						}
					}
				}
			}

			ExternalGraphics.SmoothingMode = PrevMode;

		}

		/// <summary>
		/// Draws a 0.2-pixel marker at every active coordinate, whatever the electrode states, and
		/// without value labels.
		/// </summary>
		public virtual void DrawPointElectrodes(Graphics ExternalGraphics, MapStructureSupport MapStruct)
		{
			if (MapStruct.ActiveCoordList_ == null)
				return;

			if (MapStruct.ActiveCoordList_.Count == 0)
				return;

			SmoothingMode PrevMode = ExternalGraphics.SmoothingMode;
			ExternalGraphics.SmoothingMode = SmoothingMode.HighQuality;

			using (Pen pen1 = new Pen(Color.FromArgb(150, Color.Black)))
			using (Pen penText = new Pen(AppearPar.TextColor.ToColor()))
			using (SolidBrush HighLight = new SolidBrush(Color.FromArgb(50, Color.Yellow)))
			using (SolidBrush Back = new SolidBrush(Color.FromArgb(156, AppearPar.BackColor.ToColor())))
			using (SolidBrush ScaleBrush = new SolidBrush(AppearPar.TextColor.ToColor()))
			{
				float D = 0.2f;

				for (int Index = 0; Index < MapStruct.ActiveCoordList_.Count; Index++)
				{
					PointF Pos = new PointF(PrivateRect.Left + MapStruct.ActiveCoordList_[Index].X,
						PrivateRect.Top + MapStruct.ActiveCoordList_[Index].Y);

					DrawElectrode(ExternalGraphics, HighLight, pen1, Pos, D / 2.0f, D);
				}
			}

			ExternalGraphics.SmoothingMode = PrevMode;

		}

		public virtual void DrawInterior(Rectangle EntireRect, Bitmap TargetBitmap, Graphics ExternalGraphics, bool bForceFillBackground, MapStructureSupport MapStruct)
		{

		}

		/// <summary>
		/// Joins Title, Visible and BodyRect with single spaces.
		/// </summary>
		public override string ToString()
		{
			StringBuilder Sb = new StringBuilder();
			Sb.Append(Title);
			Sb.Append(" ");
			Sb.Append(Visible);
			Sb.Append(" ");
			Sb.Append(BodyRect);

			return Sb.ToString();
		}
	}
}
