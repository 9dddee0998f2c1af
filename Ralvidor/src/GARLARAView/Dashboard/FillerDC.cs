/*
 * Colors the DC info-value channel. Each value is divided by 1000 and compared with the two DC
 * input thresholds from the board's tuning parameters, which gives one of three fixed colors;
 * negative values get a neutral color. Tracing and drawing come from the base class, and the scale
 * is set to a single gradient-mode ruler with no grid.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System.Collections.Generic;

namespace Ralvidor.GARLARAView.Dashboard
{
    internal class FillerDC : FillerGradientedInfoValue
   {
      public FillerDC(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null)
         : base(Scaling, Bank, DataDrawMode, Grouping)
      {
         // With the overline off, the top rows of every DC section fall through to the background
         // branch of the row painter.
         this.OverlineEnabled = false;
         this.IV_Flag = Essentials.InfoValueChannelFlag.DC;
      }
      public override uint GetValueColor(double _value, uint[] palette, int PaletteIndexMax)
      {
         if(_value<0)
         {
            return 0xffeeeeee;
         }
         Ralvidor.Parameters.TuningParameters tpar = Slot.Board.MasterPlot.TunePar;
         // The comparisons are strict. With a bad threshold of 20, a raw value of 20000 gives 20,
         // which is not bad and is tested against the good threshold next. A raw value of 25000
         // gives 25 and takes the first color.
         double value=_value / 1000;
         if (value > tpar.DCInputThresholdBad)
         {
            return 0xffff0000;
         }
         else if (value > tpar.DCInputThresholdGood)
         {
            return 0xffffff00;
         }
         else
         {
            return 0xff00ff00;
         }
      }
      #region prepare scaling
      public override void PrepareScaling(TrendSlotLayout Layout)
      {
         if (this.Scaling == null)
         {
            return;
         }
         // Replaces any earlier scale list, so repeated calls leave exactly one ruler.
         this.Scaling.Params = new List<Dashboard.ScaleParameters>();
         ScaleParameters scaling = GetStandardScaling(Layout, 1f);
         scaling.ScaleMode = CommonData.VerticalScaleMode.Gradient;
         Layout.SetDoubleScales(0, 1);

         scaling.RulerAttributes = ScaleDrawAttributes.ShowAlways | ScaleDrawAttributes.LaconizeSingle | ScaleDrawAttributes.FirstPlus;
         scaling.GridAttributes = ScaleDrawAttributes.None;
         this.Scaling.Params.Add(scaling);
      }
      #endregion
   }
}
