/*
 * Draws a traced signal as one polyline, with one point per traced element, and can write each
 * element's annotation text rotated beside the point where the value changes. The last annotated
 * value and the right extent of the last label are kept across calls. A partial redraw therefore
 * continues from the previous pass, and PrepareDrawing clears this state only on a full redraw. A
 * value of zero counts as no signal: its point drops to YLimitOut, it gets no annotation, and
 * GetCurrentValue reports null. DoRecalculateCurrentValue stores the element under the view
 * offset, or the last element in input mode, in currentValue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerAnnotatedSignalTrace : FillerDetailedSignalTrace
	{
		/// <summary>
		/// Value of the most recently drawn label. A new label is drawn only when an element's
		/// value differs from it, and null means nothing has been annotated since the last full
		/// redraw.
		/// </summary>
		float? LastAnnotationValue = null;
		/// <summary>
		/// X up to which the last label reaches. The label is centred on its point, so this is the
		/// point's x plus half the text height.
		/// </summary>
		int LastValueRight;
		bool SignalAnnotationsEnabled = true;

		public FillerAnnotatedSignalTrace(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode,
			FillerGroupingParameters Grouping = null, bool SignalAnnotationsEnabled = true)
			: base(Scaling, Bank, DataDrawMode, Grouping)
		{
			this.SignalAnnotationsEnabled = SignalAnnotationsEnabled;
		}

		override protected void PrepareDrawing(bool Partial)
		{
			// A partial redraw keeps the annotation state so labels already on screen are not
			// repeated. A full redraw resets it so the first value gets a label again.
			if (!Partial)
			{
				LastAnnotationValue = null;
				LastValueRight = Int32.MinValue;
			}
		}

		protected override void DrawTracedMultiLine(Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer,
			int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, int LineCount, bool Partial)
		{
			// The scale mode of the first scaling parameter decides whether MinValue is subtracted
			// before scaling. Orig applies when there are no parameters.
			VerticalScaleMode scaleMode = VerticalScaleMode.Orig;

			if (Scaling != null && Scaling.Params != null && Scaling.Params.Count > 0)
			{
				scaleMode = Scaling.Params[0].ScaleMode;
			}

			double MinValue = 0;
			double Factor = trendSlot.Layout.GetValueFactor(VirtualRect.Height, out MinValue);
			// A factor of -1 means no factor could be derived, so nothing is drawn, not even the
			// final point.
			if (Factor == -1d)
				return;

			int DatumThickness = Slot.bitmapNestedShadow.Height;

			if (!CheckLineDrawList(LineCount))
				return;

			// Each draw set gets a fresh point list and a pen in its line colour, and Destroy is
			// called on each set after drawing.
			foreach (FillerLineDrawSet drawSet in lineDrawList)
			{
				drawSet.list = new List<Point>();
				Color lineColor = GetLineColor(drawSet.Index);
				drawSet.pen = new Pen(lineColor);
			}

			bool finalPointDrawn = false;

			Int64 TotalCollapsedSamplesMax = Slot.Board.BoundSession.Parameters.TotalCollapsedSampleCountMax;
			int X_EndTime = CollapsedOffsetToX(TotalCollapsedSamplesMax);

			if (StartTraceIndex < tracer.DataElementCount)
			{
				foreach (FillerLineDrawSet drawSet in lineDrawList)
					drawSet.LastPoint = Point.Empty;

				int pointX = 0;
				// The tracer can hold more elements than DrawBank, and this difference maps tracer
				// indices onto the bank. For example, 100 traced and 80 banked gives 20, so tracer
				// index 25 reads bank element 5 and indices below 20 are skipped.
				Int64 DataOffsetAdvance = tracer.DataElementCount - DrawBank.DataElementCount;

				// Drawing starts one element early so the line joins onto the last point of the
				// previously drawn part.
				int FirstTraceIndex = (StartTraceIndex > 0 ? StartTraceIndex - 1 : 0);

				bool refLostTowardsRight = false;
				bool allowAnnotation = false;

				using (Font font = new Font(Slot.FontName, 8.0f) )
				{
					Rectangle refRect = new Rectangle(0, 0, 10, 12);

					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Near;
					stringFormat.LineAlignment = StringAlignment.Near;
					stringFormat.Trimming = StringTrimming.None;
					stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

					using (stringFormat)
					using (SolidBrush brush = new SolidBrush(GetLineColor(0)))
					{
						for (int i = FirstTraceIndex; i < tracer.DataElementCount; ++i)
						{
							allowAnnotation = SignalAnnotationsEnabled;

							pointX = CollapsedOffsetToX(tracer.DataElementList[i].CollapsedOffset);

							if (pointX <= Int32.MinValue)
							{
								break;
							}

							// The first point past the right edge is still drawn so the line
							// reaches the edge, and the loop then stops after it. If the start
							// element already lies beyond the edge, nothing is drawn.
							if (pointX > RightEdge)
							{
								if (i == StartTraceIndex)
									break;
								else
									refLostTowardsRight = true;
							}

							if (i == (tracer.DataElementCount - 1))
							{
								finalPointDrawn = true;
							}

							int i_shared = (int)(i - DataOffsetAdvance);

							if (i_shared >= 0)
							{

								double y_min = 0;

								DataElementAnnotated element = DrawBank.GetDataElement(i_shared) as DataElementAnnotated;

								if (element != null)
								{
									int y_absolute = 0;

									if (element.Value == 0)
									{
										y_absolute = YLimitOut;
										allowAnnotation = false;
									}
									else
									{

										if (scaleMode == VerticalScaleMode.Norm)
										{
											// In Norm mode the value is offset by MinValue. For
											// example, value 12, MinValue 10 and Factor 3 give 6
											// pixels above ZeroY.
											y_min = CommonProc.FloorDown((element.Value - MinValue) * Factor);
											// No rounding up, by definition of min = floor(val*X).
										}
										else
										{
											y_min = element.Value * Factor;
										}

										// Negative offsets go through CeilUp and the others
										// through FloorDown, so both round toward ZeroY. The
										// result is then clamped into YLimitMin..YLimitMax.
										y_absolute = ZeroY - (y_min < 0 ? CommonProc.CeilUp(y_min) : CommonProc.FloorDown(y_min));

										if (y_absolute < YLimitMin) y_absolute = YLimitMin;
										if (y_absolute > YLimitMax) y_absolute = YLimitMax;
									}

									if (DataDrawMode == FillerDataDrawMode.CoarseLine)
									{
										// Coarse line goes vertically downwards, following each zero cut;
										// the mode is guaranteed to be never used together with
										// diagnostic signal annotation display
										Point lastPoint = lineDrawList[0].LastPoint;
										Point curPoint = new Point(pointX, y_absolute);

										if (lastPoint != Point.Empty)
											lineDrawList[0].list.Add(new Point(pointX, lastPoint.Y));

										lineDrawList[0].list.Add(curPoint);
										lineDrawList[0].LastPoint = curPoint;
									}
									else
									{
										Point lastPoint = lineDrawList[0].LastPoint;

										// When the signal drops to zero, the line steps
										// horizontally at the old height to this x and then drops
										// vertically to YLimitOut.
										if (element.Value == 0 && lastPoint.Y != YLimitOut)
										{
											// Stretching the line back to zero, then to the bottom
											lineDrawList[0].list.Add(new Point(pointX, lastPoint.Y));
											Point curPoint = new Point(pointX, y_absolute);
											lineDrawList[0].list.Add(curPoint);
											lineDrawList[0].LastPoint = curPoint;
										}
										else
											if (element.Value != 0 && lastPoint.Y == YLimitOut)
											{
												// When the signal returns from zero, the line steps
												// at YLimitOut to this x and then rises to the new
												// height. A point clamped onto YLimitMin or
												// YLimitMax is left out of the list but still
												// becomes LastPoint.
												lineDrawList[0].list.Add(new Point(pointX, lastPoint.Y));
												Point curPoint = new Point(pointX, y_absolute);
												if ((y_absolute > YLimitMin && y_absolute < YLimitMax) ||
													y_absolute == YLimitOut)
													lineDrawList[0].list.Add(curPoint);
												lineDrawList[0].LastPoint = curPoint;
											}
											else
											{
												Point curPoint = new Point(pointX, y_absolute);

												if ((y_absolute > YLimitMin && y_absolute < YLimitMax) ||
													y_absolute == YLimitOut)
													lineDrawList[0].list.Add(curPoint);

												lineDrawList[0].LastPoint = curPoint;
											}
									}

									if (allowAnnotation)
									{
										// A label needs the point to lie right of the previous
										// label, or no label yet, plus non-empty text and a value
										// different from the last annotated one.
										if (pointX > LastValueRight || !LastAnnotationValue.HasValue)
										{
											if (!String.IsNullOrEmpty(element.Annotation))
											{
												if (element.Value != LastAnnotationValue)
												{
													string text = element.Annotation;

													SizeF textSize = g.MeasureString(text, font, 100, stringFormat);
													int textWidth = (int)textSize.Width;
													int textLeft = y_absolute - textWidth;
													int textHeight = (int)textSize.Height;

													LastValueRight = pointX + textHeight / 2;

													// Draw the text
													g.TranslateTransform(0, textWidth + DatumThickness);
													// At 270° the text runs upward, screen x becomes the
													// text's vertical axis, and screen y equals
													// textWidth + DatumThickness minus the text's x. The
													// rectangles below therefore centre the label
													// horizontally on pointX.
													g.RotateTransform(270);

													// On a falling value the label sits below the point
													// and ends at y_absolute. Otherwise it starts at
													// y_absolute and runs upward; this includes the
													// first label, where the null comparison is false.
													if (LastAnnotationValue > element.Value)
													{
														refRect = new Rectangle(DatumThickness - textLeft - textWidth,
														pointX - textHeight / 2, textWidth, textHeight);
													}
													else
													{
														refRect = new Rectangle(DatumThickness - textLeft,
															pointX - textHeight / 2, textWidth, textHeight);
													}

													g.DrawString(text, font, brush, refRect.Left, refRect.Top);
													// The transform is reset to identity so later labels
													// and the polylines are drawn unrotated.
													g.ResetTransform();

													LastAnnotationValue = element.Value;
												}
											}
										}
									}
								}

								if (refLostTowardsRight)
									break;
							} // if (i_shared >= 0)
						} // for


						foreach (FillerLineDrawSet drawSet in lineDrawList)
						{
							// The polylines are drawn once, after every point has been collected.
							GraphicUtility.DrawOptimizedPolyline(g, drawSet.pen, drawSet.list, false);
						}
					} // using (SolidBrush brush = new SolidBrush(GetLineColor(0)))
				} // using (Font font = new Font



			}

			// This runs even when StartTraceIndex is at or beyond the element count.
			DrawFinalPoint(g, trendSlot, finalPointDrawn, X_EndTime);

			foreach (FillerLineDrawSet drawSet in lineDrawList)
			{
				drawSet.Destroy();
			}

		}



		/// <summary>
		/// Zero counts as no signal and is reported as null; any other stored value is returned as
		/// is.
		/// </summary>
		public override float? GetCurrentValue(int Index)
		{
			float? value = currentValue;

			if (value == 0.0f)
				return null;
			else return currentValue;
		}



		/// <summary>
		/// Returns Error when the bank is not traced or has no tracer. An index outside the bank
		/// also gives Error and clears currentValue. The result is Updated only when the found
		/// value differs from currentValue. It is NothingChanged when the value is equal or the
		/// element is not a DataElementSingle.
		/// </summary>
		override protected CurrentValueRecalculateResult DoRecalculateCurrentValue(Int64 ViewOffset, bool InputMode)
		{
			if (Bank == null)
				return CurrentValueRecalculateResult.Error;
			DataBankTracedElements tracedElements = Bank as DataBankTracedElements;
			if (tracedElements == null)
				return CurrentValueRecalculateResult.Error;
			DataBankTracer tracer = tracedElements.Tracer;
			if (tracer == null)
				return CurrentValueRecalculateResult.Error;

			DataElementSingle found = null;
			if (!InputMode)
			{
				int dataElementIndex = 0;
				dataElementIndex = tracer.GetFastDataElementIndex(ViewOffset);
				if (dataElementIndex < 0 || dataElementIndex >= tracedElements.DataElementCount)
				{
					currentValue = null;
					return CurrentValueRecalculateResult.Error;
				}
				found = tracedElements.GetDataElement(dataElementIndex) as DataElementSingle;
			}
			else
			{
				found = tracedElements.GetLastDataElement() as DataElementSingle;
			}

			if (found != null)
			{
				if (currentValue != found.Value)
				{
					currentValue = found.Value;
					return CurrentValueRecalculateResult.Updated;
				}
			}

			return CurrentValueRecalculateResult.NothingChanged;
		}


	}

}
