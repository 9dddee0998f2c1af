/*
 * Draws a vertical value ruler beside its parent slot. For each scale in the shared scaling it can
 * draw a title image, a units label and ticks with values. DrawExternalElements paints these in
 * that order, so the ticks land over the title and the label. Each step returns early when the
 * scaling is null or its parameters are not valid. Each step also switches to DisabledColor when
 * the parent slot reports itself invalid. The scale parameters draw the ticks themselves, using
 * the method that matches their scale mode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Diagnostics;

using Ralvidor.Parameters; //for ColorModificationParameters
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class DashRuler : DashSlotSingleFaced
	{
		/// <summary>
		/// Shared scaling, which may be null; in that case nothing is drawn and GetCaption returns
		/// null.
		/// </summary>
		DashScaling Scaling;
		
		public Color ValuesColor;
		
		public Color HardTickColor;
		public Color LightTickColor;
		public Color DisabledColor;

		public DashRuler(DashboardCompound Board, DashScaling Scaling) : base(Board)
		{
			this.Scaling = Scaling;			
			SetDefaultColors();
		}
		
		public override void DrawExternalElements(Graphics g, DashboardUpdateMode Mode)
		{
			// Set on every draw, before anything is painted.
			MarginsTransparent = true;

			DrawTitle(g);
			DrawUnits(g);
			DrawRuler(g);
		}

		/// <summary>Units of the ruler's primary scale; null without a valid scale.</summary>
		public string GetCaption()
		{
			if (Scaling == null || !Scaling.ScaleParametersVaild)
				return null;
			return Scaling.Params[0].ValueUnitsLabel;
		}

		private void SetDefaultColors ()
		{
			ValuesColor = Color.Black;
			HardTickColor = Color.DarkGray;
			LightTickColor = Color.LightGray; 
			DisabledColor = Color.LightGray;
		}
		
		private void DrawRuler (Graphics g)
		{
			if (Scaling == null)
			{
				return;
			}
			
			if (!Scaling.ScaleParametersVaild)
			{
				return;
			}

			// Ticks are positioned against the parent's whole-area top rather than the ruler face,
			// so values line up with the parent's plot.
			int ParentSlotWholeAreaTop = ParentSlot.WholeArea.Rect.Top;

			Color HardTickColorStyled = HardTickColor;
			Color LightTickColorStyled = LightTickColor;
			Color ValuesColorStyled = ValuesColor;

			bool ParentSlotValid = ParentSlot.IsValid;
			
			// An invalid parent greys values and both tick kinds alike; only the Fixed mode also
			// receives the validity flag itself.
			if (!ParentSlotValid)
			{
				ValuesColorStyled = LightTickColorStyled = HardTickColorStyled = DisabledColor;
			}

			foreach (ScaleParameters ScaleParams in Scaling.Params)
            {
				if (ScaleParams.BackgroundImage != null)
				{
					// The background image is right-aligned, 2 px inside the face's right edge and
					// 1 px below the parent's top.
					g.DrawImageUnscaled(ScaleParams.BackgroundImage, FaceArea.Rect.Right - ScaleParams.BackgroundImage.Width - 2,
					                    ParentSlot.WholeArea.Rect.Top + 1);
				}
                // Scales without ruler attributes still get their background image, but no font is
                // built and no ticks are drawn.
                if (ScaleParams.RulerAttributes != ScaleDrawAttributes.None)
                {
					using(Font TestFont = new Font(ScaleParams.FontName, ScaleParams.FontSize))
					{
						switch (ScaleParams.ScaleMode)
						{
							case VerticalScaleMode.Fixed:
								ScaleParams.DrawFixedVerticalScale(g, TestFont, FaceArea.Rect, ParentSlotWholeAreaTop, HardTickColorStyled,
								                                    LightTickColorStyled, ValuesColorStyled, ScaleParams.RulerAttributes, ParentSlotValid);
							break;
							case VerticalScaleMode.Regular:
							case VerticalScaleMode.CenteredZero:
								ScaleParams.DrawVerticalScale(g, TestFont, FaceArea.Rect, ParentSlotWholeAreaTop, HardTickColorStyled,
								                               LightTickColorStyled, ValuesColorStyled, ScaleParams.RulerAttributes);
							break;
							case VerticalScaleMode.Logarithmic:
								ScaleParams.DrawLogarithmicVerticalScale(g, TestFont, FaceArea.Rect, ParentSlotWholeAreaTop, HardTickColorStyled,
								                                         LightTickColorStyled, ValuesColorStyled,
								                                          ScaleParams.RulerAttributes);
							break;
							// For an unhandled mode nothing is drawn, except in debug drawing,
							// where a red diagonal across the face marks the slot.
							default:
								if (Board.DebugDrawing)
								{
									using(Pen PenDebug = new Pen (Color.Red))
									{
										g.DrawLine(PenDebug, FaceArea.Rect.Left, FaceArea.Rect.Top,
										           FaceArea.Rect.Right, FaceArea.Rect.Bottom);
									}
								}
							break;
						}
					}
                }
            }
		}
		
		private void DrawUnits (Graphics g)
		{
			if (Scaling == null)
			{
				return;
			}
			
			if (!Scaling.ScaleParametersVaild)
			{
				return;
			}

			Color UnitsColorStyled = ValuesColor;

			if (!ParentSlot.IsValid)
			{
				UnitsColorStyled = DisabledColor;
			}
			
			DashScrollerTrend ScrollerTrend = ParentSlot as DashScrollerTrend;
			
			foreach (ScaleParameters ScaleParams in Scaling.Params)
			{
				// A label is drawn only when its mode is not None and it has text.
				if (ScaleParams.UnitsMode != UnitsDisplayMode.None && ScaleParams.ValueUnitsLabel != null)
				{
					using (Font TestFont = new Font(ScaleParams.FontName, ScaleParams.FontSize))
                    {
						ScrollerTrend.Layout.GetScaleUnits();
						
						string UnitsText = ScaleParams.ValueUnitsLabel;
						UnitsDisplayMode Mode = ScaleParams.UnitsMode;
						bool Multiline = false;

						// A slash splits the label into two lines, e.g. "m/s" becomes "m" over
						// "s"; Auto then resolves to Center, while a single-line Auto resolves to
						// End below.
						if (UnitsText.Contains ("/"))
						{
							Multiline = true;
							UnitsText = UnitsText.Replace ("/", Environment.NewLine);
							if (Mode == UnitsDisplayMode.Auto)
							{
								Mode = UnitsDisplayMode.Center;
							}
						}

						if (Mode == UnitsDisplayMode.Auto)
						{
							Mode = UnitsDisplayMode.End;
						}
						
						StringFormat drawFormat = new StringFormat();
						
						drawFormat.Alignment = StringAlignment.Near;
						drawFormat.LineAlignment = StringAlignment.Center;

						drawFormat.FormatFlags = StringFormatFlags.FitBlackBox;
						// NoWrap is added only for single-line text, so the inserted line break
						// still takes effect.
						if (!Multiline)
						{
							drawFormat.FormatFlags |= StringFormatFlags.NoWrap;
						}
						
						// The text is measured against a 200 px maximum width, with the same
						// format used for drawing.
						SizeF Size = g.MeasureString (UnitsText, TestFont, 200, drawFormat);

						int Height = (int)Size.Height;
		
						Rectangle UnitsRect = Rectangle.Empty;
						
						// The width is padded by 10 percent so the backing box clears the glyphs,
						// e.g. a measured width of 40 becomes 44.
						int Width = (int)(Size.Width * 1.1);
						
						switch (Mode)
						{
							case UnitsDisplayMode.Beginning:
								// Beginning puts the label's bottom edge at the scale's TargetY,
								// taken relative to the trend's whole-area top.
								int FillerTrendTop = ScrollerTrend.WholeArea.Rect.Top;
                                            
								int FillerTrendTopScaleCent = (int)ScaleParams.TargetY + FillerTrendTop;
								UnitsRect = new Rectangle (FaceArea.Rect.Left, FillerTrendTopScaleCent - Height, Width, Height);
								break;
							case UnitsDisplayMode.End:
								UnitsRect = new Rectangle (FaceArea.Rect.Left, FaceArea.Rect.Bottom - Height, Width, Height);
								break;
							case UnitsDisplayMode.Center:
							default:
								// The label is centred vertically in the face, e.g. with a face
								// height of 100 and a text height of 20 the top is Top + (50 - 10)
								// = Top + 40.
								UnitsRect = new Rectangle (FaceArea.Rect.Left, FaceArea.Rect.Top +
								                           (int)((double)(FaceArea.Rect.Height) / 2.0 - Height / 2.0), Width, Height);
								break;
						}
		
						if (ParentSlot.IsValid)
						{
							Color GlobalBackColor = Board.GlobalBackColor;
							
							// The backing colour is derived from the board background; the OR with
							// 0xFF000000 forces the alpha byte to fully opaque.
							uint TempInt = GraphicUtility.GetDissolveColor (0, (uint)GlobalBackColor.ToArgb(), 7, false);
							using (SolidBrush brush = new SolidBrush(Color.FromArgb(unchecked((int)0xFF000000) | (int)TempInt)))
							{
								g.FillRectangle(brush, UnitsRect);
							}
						}
						
						using (SolidBrush brush = new SolidBrush(UnitsColorStyled))
						{
							g.DrawString (UnitsText, TestFont, brush, UnitsRect, drawFormat);
						}
						
						// For two-line labels, a rule is drawn through the vertical middle, inset
						// 2 px on each side, between numerator and denominator.
						if (Multiline)
						{
							using (Pen pen = new Pen(UnitsColorStyled))
							{
								int line_y = UnitsRect.Top + UnitsRect.Height / 2;
								
								g.DrawLine(pen, UnitsRect.Left + 2, line_y, UnitsRect.Right - 2, line_y);
							}
						}
						
						drawFormat.Dispose();
						
					}
				}
            }
		}

		private void DrawTitle(System.Drawing.Graphics g)
		{
			if (Scaling == null)
			{
				return;
			}
			
			if (!Scaling.ScaleParametersVaild)
			{
				return;
			}
			
			foreach (ScaleParameters ScaleParams in Scaling.Params)
			{
				if (ScaleParams.TitleImage != null)
				{
					int x = FaceArea.Rect.Left + 2;
					int y = FaceArea.Rect.Top + 2;
					
					// The icon is drawn normally only when the parent is valid and the ruler is
					// enabled; otherwise the disabled rendering is used, scaled by the system
					// scale factor.
					if (ParentSlot.IsValid && Enabled)
               		{
						(ScaleParams.TitleImage as Bitmap).SetResolution(96f, 96f);
						// this is to draw equally sized icons in Debug and Release
						g.DrawImageUnscaled(ScaleParams.TitleImage, x, y);
					}
					else
					{
						GraphicUtility.DrawImageDisabled(g, ScaleParams.TitleImage, x, y,
						                                  Board.Pars.SystemScaleFactor);
					}
				}
			}
		}
	}
}
