/*
 * Colors the impedance channel by indexing the gradient palette with the value, truncated and
 * clamped, and enables the overline for values at or above the layout edge value. PrepareScaling
 * builds the ruler background: a left strip in the board back color holding the edge-value label
 * and a marker bar, with the deployed gradient bitmap on the right. The gradient is redeployed
 * only when its height changes, and an invalid slot gets a plain framed strip instead.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Ralvidor.GARLARAView.Dashboard
{
    internal class FillerImpedance : FillerGradientedInfoValue
   {
      public FillerImpedance(DashScaling Scaling,DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null)
         : base(Scaling,Bank, DataDrawMode, Grouping)
      {
         this.OverlineEnabled = true;
         this.IV_Flag = InfoValueChannelFlag.Impedance;
      }
#region fields-impedance part
       /// <summary>
       /// Height at which the gradient bitmap was last deployed; -1 forces the first deployment.
       /// </summary>
       private int ScaleDeployHeight = -1;
#endregion

      /// <summary>
      /// Ignores the scale minimum, factor and mode: the value is truncated to an int and clamped
      /// to the range 0 to PaletteMax. For example, 12.7 gives 12, and 150 with a maximum of 99
      /// gives 99.
      /// </summary>
      protected override int ValueToPaletteIndex(double Value, double ScaleMin, double ScaleFactor, int PaletteMax, DataValueMode dataValueMode)
      {
         int v = (int)Value;
         if (v < 0)
         {
            v = 0;
         }
         if (v > PaletteMax)
         {
            v = PaletteMax;
         }
         return v;
      }
      private int ValueToPaletteIndex_(double Value, int PaletteMax)
      {
         int v = (int)Value;
         if (v < 0)
         {
            v = 0;
         }
         if (v > PaletteMax)
         {
            v = PaletteMax;
         }
         return v;
      }
      /// <summary>
      /// Needs a non-null palette, which DrawTracedGradient builds only when the layout requires a
      /// gradient scale adjustment. Negative values get a fixed color before any lookup.
      /// </summary>
      public override uint GetValueColor(double rvalue, uint[] palette, int PaletteIndexMax)
      {
         if(rvalue<0)
         {
            return 0xff555555;
         }
         int PaletteIndex = ValueToPaletteIndex_(rvalue,PaletteIndexMax);
         return palette[PaletteIndex];
      }

    #region prepare scaling
    public override void PrepareScaling(TrendSlotLayout Layout)
    {
      if (this.Scaling == null)
      {
        return;
      }
      Scaling.Params = new List<ScaleParameters>();
      ScaleParameters scaling = GetStandardScaling(Layout,1f);
      scaling.ScaleMode = CommonData.VerticalScaleMode.Gradient;
           float fedge = Layout.KindPars.EdgeValue;
           // Edge label text; an edge value of 5 gives "5K".
           string szfedge = string.Format("{0}K", fedge);
           // Y of the edge marker bar; the label is drawn so it ends just above this line.
           int edge = Slot.Board.Pars.GetScaledPixels(15);

           Layout.SetDoubleScales(0, 1);

           int iHeight = Slot.FaceBeginArea.Rect.Height;
      // The ruler is iW wide: the left iW_gradientscale pixels hold the label and the rest holds
      // the gradient. Scaled widths of 35 and 25 therefore leave 10 pixels for the gradient.
      int iW_gradientscale=Slot.Board.Pars.GetScaledPixels(25);
      int iW = Slot.Board.Pars.GetScaledPixels(35);
      Rectangle Rz = new Rectangle(0, 0, iW, iHeight);
      Rectangle Rzgd = new Rectangle(0, 0, iW - iW_gradientscale, iHeight);
      if (Slot.IsValid)
      {
         GradientScaleAdjust ga = Layout.Adj_GradientScale;
         if(ga==null)
         {
            return;
         }
         GradientScale gs = ga.ActiveScale;
         if(gs==null)
         {
            return;
         }
         // Redeploys the gradient bitmap when it was never deployed as a bitmap or when the face
         // height changed since the last deployment.
         if (!gs.IsDeployed(GradientDeployMode.Bitmap) || ScaleDeployHeight != Rzgd.Height)
         {
            GraphicUtility.CreateBitmapDelicate(ref gs.Bmp, Rzgd.Size, PixelFormat.Format32bppArgb, false);
            gs.DeployPalette(GradientDeployMode.Bitmap, Rzgd, true, ref gs.Bmp);
            ScaleDeployHeight = Rzgd.Height;
         }
         Color clX=Slot.Board.GlobalBackColor;
         Bitmap b = new Bitmap(Rz.Width, Rz.Height);
         using (Graphics g = Graphics.FromImage(b))
         {
            using (SolidBrush sb = new SolidBrush(clX))
            {
               g.FillRectangle(sb, new Rectangle(0, 0, iW_gradientscale, iHeight));
            }
#region draw edge value mark
            using (Font F = new Font(scaling.FontName, (float)scaling.FontSize))
            {
                SizeF size = g.MeasureString(szfedge, F);
                var pt1=new Point(3, (int)(edge - size.Height));
                g.DrawString(szfedge, F, Brushes.Red, pt1);
            }
            // Marker bar, 4 pixels high, starting at the edge y.
            g.FillRectangle(Brushes.Red, 6, edge, Slot.Board.Pars.GetScaledPixels(17), 4);
#endregion
#region draw gradientscale
            // The gradient is drawn at its deployed size, to the right of the label strip.
            g.DrawImageUnscaled(gs.Bmp, iW_gradientscale,0);
#endregion
         }
#region assignment
         scaling.BackgroundImage = b;
#endregion
      }
      else
      {
         Bitmap b = new Bitmap(Rz.Width, Rz.Height);
         using (Graphics g = Graphics.FromImage(b))
         {
#region background
            using (SolidBrush sb = new SolidBrush(Slot.Board.GlobalBackColor))
            {
               g.FillRectangle(sb, new Rectangle(0, 0, iW_gradientscale, iHeight));
            }
#endregion
            // Frame in a color blended from the board back color, drawn where the gradient would
            // be.
            using (Pen pen = new Pen(Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)(Slot.Board.GlobalBackColor.ToArgb()), 0xff000000, 90,false))))
            {
               g.DrawRectangle(pen, new Rectangle(iW_gradientscale+ Rzgd.Left, Rzgd.Top, Rzgd.Width - 1, Rzgd.Height - 1));
            }
         }
         scaling.BackgroundImage = b;
      }
      scaling.RulerAttributes = ScaleDrawAttributes.ShowAlways | ScaleDrawAttributes.LaconizeSingle | ScaleDrawAttributes.FirstPlus;
      scaling.GridAttributes = ScaleDrawAttributes.None;
      this.Scaling.Params.Add(scaling);
    }
    #endregion
   }
}
