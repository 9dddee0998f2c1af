/*
 * Trace filler for band-power data. Each value goes through an optional square or square-root
 * step, then is scaled and clamped to a palette index. Percent histograms are colored with the
 * colors of the enabled bands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerBand : FillerTrace
	{
		public FillerBand(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping) :
			base(Scaling, Bank, DataDrawMode, Grouping)
		{
		}

		public FillerBand(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) :
			base(Scaling, Bank, DataDrawMode, Grouping, RenderScope)
		{
			// Unlike the four-argument constructor, this one also sets DataDrawMode on this
			// instance after the base constructor runs.
			this.DataDrawMode = DataDrawMode;
		}

		protected override int ValueToPaletteIndex(double Value, double ScaleMin, double ScaleFactor, int PaletteMaxIndex, DataValueMode dataValueMode)
		{
			if (dataValueMode == DataValueMode.Square)
			{
				// Example: Value 3 with Square, ScaleMin 1 and ScaleFactor 2 becomes 9, then (9 -
				// 1) * 2 = 16, which is clamped to PaletteMaxIndex if it is larger.
				Value = Value * Value;
			}
			else if (dataValueMode == DataValueMode.Sqrt)
			{
				Value = Math.Sqrt(Value);
			}
			int ResVal = CommonProc.FloorDown((Value - ScaleMin) * ScaleFactor);
			if (ResVal < 0) ResVal = 0;
			if (ResVal > PaletteMaxIndex) ResVal = PaletteMaxIndex;
			return ResVal;
		}

		protected override uint[] GetPercentHistogrammPalette(int ActiveValuesLength)
		{
			DataBankBands bank = Bank as DataBankBands;
			if (bank != null && bank.OriginalBands != null)
			{
				List<Band> orderedBands = bank.OriginalBands.GetFilteredEntries(ColumnEnabledState.Enable, bank.BandsMode);
				if (orderedBands != null)
				{
					// Entries beyond the band count stay UInt32.MaxValue; band i colors entry i
					// after conversion through RendererBase.SwapRB.
					uint[] Palette = new uint[ActiveValuesLength];
					for (int i = 0; i < Palette.Length; i++)
						Palette[i] = UInt32.MaxValue;
					for (int i = 0; i < orderedBands.Count; i++)
					{
						Band band = orderedBands[i];
						Palette[i] = Ralvidor.Render.RendererBase.SwapRB(band.Color.ToUint());
					}
					return Palette;
				}
			}
			// Used when the bank is not a DataBankBands, or has no band list to color from.
			return base.GetPercentHistogrammPalette(ActiveValuesLength);
		}
	}
}
