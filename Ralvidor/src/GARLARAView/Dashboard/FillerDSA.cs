/*
 * Gradient band filler. In variable total-samples mode it widens the drawing range by one default
 * offset step past the last element and before the first. PrepareScaling adds a value ruler and,
 * when the layout needs bands, a second ruler that marks each enabled band's frequency range as a
 * tinted level.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerDSA : FillerBand
	{
		public FillerDSA(DashScaling Scaling, DataBankGeneric Bank, FillerGroupingParameters Grouping = null)
			: base(Scaling, Bank, FillerDataDrawMode.Gradient, Grouping)
		{
		}

		protected override void UpdateVariableModeDrawingBounds(DataBankTracer tracer, int StartIndex, bool Partial, ref int PrevX, ref int FinalX)
		{
			// A partial redraw starts from the X of the first element being redrawn.
			if (Partial && StartIndex > 0)
			{
				long PrevCollapsedOffset = tracer.DataElementList[StartIndex].CollapsedOffset;
				PrevX = CollapsedOffsetToX(PrevCollapsedOffset);
			}
			if (tracer.DefaultOffsetInc > 0)
			{
				DataElementTrace lastTrace = tracer.GetLastDataElement();
				if (lastTrace != null)
				{
					// FinalX is one default step after the last element, so the last column gets a
					// width.
					long FinCollapsedOffset = lastTrace.CollapsedOffset + tracer.DefaultOffsetInc;
					FinalX = CollapsedOffsetToX(FinCollapsedOffset);
				}
				if (StartIndex == 0)
				{
					// Example: first offset 500 and step 200 give PrevX at offset 300; a first
					// offset of 100 would give -100, so PrevX clamps to offset 0.
					long PrevCollapsedOffset = tracer.GetFirstDataElement().CollapsedOffset - tracer.DefaultOffsetInc;
					if (PrevCollapsedOffset > 0) PrevX = CollapsedOffsetToX(PrevCollapsedOffset);
					else PrevX = CollapsedOffsetToX(0);
				}
			}
			if (Partial && Scaling != null)
			{
				// Partial redraws publish their horizontal extent through Scaling.
				Scaling.PartialDrawLeft = PrevX;
				Scaling.PartialDrawRight = FinalX;
			}
		}

		public override void PrepareScaling(TrendSlotLayout Layout)
		{
			if (Scaling == null) return;
			Scaling.Params = new List<ScaleParameters>();

			double ScaleMin = 0;
			double ScaleMax = 0;

			Layout.GetDoubleScales(ref ScaleMin, ref ScaleMax);
			ScaleParameters standardScaling = GetStandardScaling(Layout, 1);
			standardScaling.TitleImage = GetValueModeThumbnail(Layout.ValueMode);
			standardScaling.GridAttributes = ScaleDrawAttributes.None;
			MeasureUnits valueUnits = Layout.GetScaleUnits();
			standardScaling.CalculateValueUnitFactors(0, valueUnits, UnitFactor.Micro, UnitsDisplayMode.None);
			standardScaling.CalculateDoubleBaseScaleParams(VirtualRect.Height, ScaleMin, ScaleMax);
			Scaling.Params.Add(standardScaling);

			if (Layout.KindPars.RequiresBands && Layout.ActiveBands != null && Bank != null)
			{
				// The band list comes from the slot's own layout, cast to DashScrollerTrend, and
				// not from the Layout argument.
				List<Band> orderedBands = (Slot as DashScrollerTrend).Layout.ActiveBands.GetFilteredEntries(ColumnEnabledState.Enable, RequiredBandsMode.Full);
				if (orderedBands != null && orderedBands.Count > 0)
				{
					ScaleParameters Bands = GetStandardScaling(Layout, 1);
					Bands.ScaleMode = VerticalScaleMode.Line;
					/// Hz
					double Density = Bank.Density;
					double BandScaleMax = ScaleMax * Density;
					double BandScaleMin = ScaleMin * Density;
					Bands.Levels = new List<RulerLevel>();
					double BandScaleDiff = BandScaleMax - BandScaleMin;
					// When the band span is under 1 the value ruler stays, but no band ruler is
					// added.
					if (BandScaleDiff < 1) return;
					double ScaleFactor = 0;
					if (BandScaleDiff > 0)
					{
						ScaleFactor = VirtualRect.Height / BandScaleDiff;
					}

					foreach (Band band in orderedBands)
					{
						// Density cancels out of the ratio, so position depends only on (From -
						// ScaleMin) / (ScaleMax - ScaleMin). Example: scale 0..30, height 300,
						// band 8..13 gives y1 79 and y2 129.
						int y1 = CommonProc.FloorDown((band.From * Density - BandScaleMin) * ScaleFactor) - 1;
						int y2 = CommonProc.FloorDown((band.To * Density - BandScaleMin) * ScaleFactor) - 1;
						RulerLevelAttributes attr = RulerLevelAttributes.All;
						foreach (RulerLevel lev in Bands.Levels)
						{
							// A band edge that coincides with an earlier level's edge loses its
							// line, or its value label, so nothing is drawn twice; the check ends
							// once no attribute bits remain.
							if (lev.Y1 == y1 || lev.Y2 == y1) attr = attr & (~RulerLevelAttributes.DrawLine);
							if (lev.Y1 == y2 || lev.Y2 == y2) attr = attr & (~RulerLevelAttributes.DrawValue);
							if (attr == 0) break;
						}
						Bands.Levels.Add(new RulerLevel(band.Name, y1, y2, Color.FromArgb(64, band.Color.ToColor()), attr));
					}
					Bands.RulerAttributes = ScaleDrawAttributes.DrawLines | ScaleDrawAttributes.DrawValuesOutside;
					Bands.GridAttributes = ScaleDrawAttributes.DrawLines | ScaleDrawAttributes.GridLines;
					Scaling.Params.Add(Bands);
				}
			}
		}

	}
}
