/*
 * Draws a plot's value ruler and horizontal ruler into bitmaps, using the brushes and pen held in
 * the public fields. Both rulers pick a grid scale from the EegConst.ValueRulerStretch table so
 * that labelled gridlines lie far enough apart for their text. They then write the chosen pixel
 * stretch and tick step back into the plot parameters, and draw a tick every step with a label
 * every ten units. GetFormatFactor supplies the number of decimals for the value labels.
 */
using System;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using System.Drawing;
using Ralvidor.Essentials;
using NLog;
namespace Ralvidor.EEG9
{
  public class PlotRuler
  {
    public Brush BackBrush;
    public Brush TextBrush;
    public Pen AxisPen;
    public Bitmap HorRulerBmp;
    /// <summary>
    /// Finds a decimal count by rounding 10/f, dividing by 10 until below 1 while counting p, and
    /// adding (int)log2 of the remainder plus one. For f = 0.2: 50 gives p = 2 and a remainder of
    /// 0.5, and (int)log2(0.5) = -1, so the result is -1+2+1 = 2. An f of 10 or more rounds to at
    /// most 1 and gives 0.
    /// </summary>
    public static int GetFormatFactor(double f)
    {
      f = (int)((10.0 / f) + 0.5);
      if (f <= 1)
      {
        return 0;
      }
      int p = 0;
      while (f >= 1)
      {
        f = f / 10;
        p++;
      }
      int result = (p <= 0) ? 0 : ((int)Math.Log(f, 2) + p + 1);
      if (result < 0)
      {
        result = 0;
      }
      return result;
    }

    // Нижний уровень прорисовки вертикальной линейки отсчета Y
    // В нормальном режиме, не оверлей.
    internal void DrawVerticalRuler(
            ProcessContainerSlice Slice, IndividualParametersPlot IndPars, double BaseHeight,
            SubViewModePlotParameters SubPars,
            AppearanceParametersPlots AppearPar,
            ref Bitmap Bmp)
    {
      if (SubPars == null)
        return;

      int maxres = 10000;

      if (maxres == -1)
        maxres = 10000;

      double fV = 1.0;
      int maxyy = 0;

      IndPars.fVertGridStretch_Factor = IndPars.fVertStretch_Factor * fV;

      // A zero stretch would make every grid spacing zero, so the bitmap is left unchanged.
      if (IndPars.fVertGridStretch_Factor == 0)
        return;

      Graphics g = Graphics.FromImage(Bmp);
      Rectangle Rect = new Rectangle(0, 0, Bmp.Width, Bmp.Height);

      g.FillRectangle(BackBrush, Rect);

      // dest is the scale symbol height; the first table entry whose ten-unit spacing reaches
      // dest-1 pixels is chosen, otherwise the last entry. For example, a stretch of 0.5 px per
      // unit and an entry of 5 give 10*5*0.5 = 25 px, which is enough for dest 20.
      int dest = CommonProc.FloorDown(Slice.Pars.ScaleSymbolHeight);

      int kk = 0;
      int Vgrid = 0;
      do
      {
        Vgrid = (int)((10.0 * EegConst.ValueRulerStretch[kk]) * IndPars.fVertGridStretch_Factor);
        if (Vgrid >= dest - 1)
          break;
        kk++;
      } while (kk < EegConst.ValueRulerStretch.Length);

      if (kk >= EegConst.ValueRulerStretch.Length)
        kk = EegConst.ValueRulerStretch.Length - 1;
      double Hz = EegConst.ValueRulerStretch[kk];
      // From here on, fVertGridStretch_Factor is the number of pixels per tick unit for the chosen
      // entry, 0.5*5 = 2.5 in the example.
      IndPars.fVertGridStretch_Factor = IndPars.fVertStretch_Factor * fV * Hz;

      // Шаг меток на вертикальной линейке отсчета
      IndPars.iVertStep_Tic = 1;

      // Entries at kk%3 == 1 always use step 2. Otherwise the step grows 1, 2, 5 until one step
      // spans at least 5 pixels, so 2.5 px per unit gives step 2 (5 px); nothing beyond 5 is
      // tried.
      if ((kk % 3) == 1)
      {
        IndPars.iVertStep_Tic = 2;
      }
      else
      {
        int nnn = (int)(IndPars.iVertStep_Tic * IndPars.fVertGridStretch_Factor);
        if (nnn < 5)
        {
          IndPars.iVertStep_Tic = 2;
          nnn = (int)(IndPars.iVertStep_Tic * IndPars.fVertGridStretch_Factor);
          if (nnn < 5)
          {
            IndPars.iVertStep_Tic = 5;
            nnn = (int)(IndPars.iVertStep_Tic * IndPars.fVertGridStretch_Factor);
          }
        }
      }

      // Подготовка маркеров (на вертикальной линейке)
      if (SubPars.RulerVerticalMode != RulerMode.None)
      {
        double sc = 1.0;
        string units = UnitFactorConvert.GetUnitName(IndPars.VerticalUnits);
        string vvs = IndPars.VerticalUnits == MeasureUnits.μV ? "√" : "";

        int m_n = 5;
        int n_n = 5;

        string sc_fmt, text;
        SizeF sz;
        // sc turns a tick count R into a label value: the table entry itself for Raw, ADC and
        // Relative, or the entry divided by an automatically chosen prefix for μV and any unlisted
        // unit. m_n, the prefix index shown in the caption, is n_n shifted by (int)μ - 5.
        switch (IndPars.VerticalUnits)
        {
          case MeasureUnits.Raw:
            sc = Hz;
            break;
          case MeasureUnits.μV:
          default:
            var cc = UnitFactor.μ;
            n_n = UnitFactorConvert.GetUnitFactor(Hz * 100.0, cc, UnitFactor.n, UnitFactor.none, UnitFactor.Auto, false);
            var d_n = ((int)cc - 5);
            //Int(FactorIn) - 5
            m_n = n_n + d_n;
            sc = Hz / UnitFactorConvert.UnitFactorList[n_n].Div;
            break;
          case MeasureUnits.ADC:
            sc = Hz;
            break;
          case MeasureUnits.Relative:
            sc = Hz;
            break;
        }
        // Decimals come from GetFormatFactor applied to ten times sc, the value difference between
        // two labels.
        sc_fmt = "{0:F" + GetFormatFactor(sc * 10.0) + "}";
        text = "";
        int nKK = 0;
        int KK_add = 10;
        int miss = 10;

        double ScY = 0;
        // Ticks and labels are drawn only in AUTO gain mode; otherwise maxyy stays 0 and the unit
        // caption is drawn at the top.
        if (IndPars.GainControlMode == VerticalUnitsControlMode.AUTO)
        {
          bool absValue = IndPars.ResultVDataSign == PlotDataSign.AbsValue;
          ScY = IndPars.AxisHorizontalY;
          // R counts tick units upward from the zero line at AxisHorizontalY until a tick would
          // fall above the bitmap top; with step 2, R runs 0, 2, 4… and is labelled at 0, 10, 20.
          for (int R = 0; ; R += IndPars.iVertStep_Tic)
          {
            double Velin = R * IndPars.fVertGridStretch_Factor;
            if (ScY - Velin < 0)
              break;


            // Tick length is 2 px normally, 3 px on every fifth unit when the step is 1, and 5 px
            // where a label is drawn.
            if ((IndPars.iVertStep_Tic == 1) && (R % 5 == 0))
              miss = 3;
            else
              miss = 2;

            if (R % KK_add == 0)
            {
              if (R == 0)
              {
                text = "0";
                sz = g.MeasureString(text, AppearPar.ScaleFont);
                int n = (int)(Velin + 0.5);
                int dy = CommonProc.FloorDown(ScY - sz.Height / 2) - n + 1;
                g.DrawString(text, AppearPar.ScaleFont, TextBrush, Rect.Width - (int)sz.Width - Slice.Pars.PlotScaleTicLength - 1, dy);
                // The unit caption is placed one text height above the bitmap bottom.
                maxyy = Rect.Bottom - (int)sz.Height;
              }
              else
              {
                // maxres caps the number of numeric labels at 10000.
                if (nKK < maxres)
                {
                  text = string.Format(sc_fmt, R * sc);
                  sz = g.MeasureString(text, AppearPar.ScaleFont);
                  g.DrawString(text, AppearPar.ScaleFont, TextBrush, Rect.Width - (int)sz.Width - Slice.Pars.PlotScaleTicLength - 2, (int)(ScY - Velin - sz.Height / 2) + 1);
                  int n = (int)(Velin + 0.5);
                  // For absolute-value data, the same label is repeated with a minus sign below
                  // the zero line.
                  if (absValue && R != 0)
                  {
                    text = "-" + text;
                    sz = g.MeasureString(text, AppearPar.ScaleFont);
                    g.DrawString(text, AppearPar.ScaleFont, TextBrush, Rect.Width - (int)sz.Width - Slice.Pars.PlotScaleTicLength - 2, CommonProc.FloorDown(ScY - sz.Height / 2) + n + 1);
                  }
                }
              }
              miss = 5;
              nKK++; // Цифры, т.е. обычный режим отсчета
            }

            int ynbn = CommonProc.FloorDown(ScY);

            // In absolute-value mode, each tick is also mirrored below the zero line.
            if (absValue)
            {
              int n = (int)(Velin + 0.5);
              g.DrawLine(AxisPen, Rect.Width - 1, ynbn - n, Rect.Width - 1 - miss, ynbn - n);
              // The mirrored mark uses the same rounding so both halves stay symmetric about the
              // zero line.
              n = (int)(Velin + 0.5);
              g.DrawLine(AxisPen, Rect.Width - 1, ynbn + n, Rect.Width - 1 - miss, ynbn + n);
            }
            else if (!double.IsNaN(Velin))
            {
              int n = (int)(Velin + 0.5);
              g.DrawLine(AxisPen, Rect.Width - 1, ynbn - n, Rect.Width - 1 - miss, ynbn - n);
            }
          }
        }

        string scaleText

        = string.Format("{0}{1}{2}",
            vvs, // √
            UnitFactorConvert.UnitFactorList[m_n].Str, // μ, m etc
            units); // V, %, Relative...
        sz = g.MeasureString(scaleText, AppearPar.ScaleFont);
        g.DrawString(scaleText, AppearPar.ScaleFont, TextBrush,
          (Rect.Width - sz.Width) / 2,
          maxyy);
      }
      g.Dispose();
    }

    public void DrawVerGradient(SolidBrush RulerBrush, SolidBrush TextBrush, Pen AxisPen, int BaseHeight, int YZeroSplit, MeasureUnits Units, int ScaleCounts,
                                 bool DrawUnits, IndividualParametersPlot IndPars, ref Bitmap Bmp)
    {
    }

    /// <summary>
    /// Draws into HorRulerBmp, which must be assigned beforehand; the drawing area starts half a
    /// scale symbol width from the left edge.
    /// </summary>
    internal void DrawHorRuler(PlotProcessContainerSlice PlotSlice,
                                AppearanceParametersPlots AppearPar, SubViewModePlotParameters SubPars,
                                bool BottomTicks)
    {
      Graphics g = Graphics.FromImage(HorRulerBmp);
      var rect = new Rectangle(PlotSlice.Pars.ScaleSymbolWidth / 2, 0,
              HorRulerBmp.Width - PlotSlice.Pars.ScaleSymbolWidth / 2, HorRulerBmp.Height);
      var orig_rect = rect;

      g.FillRectangle(BackBrush, new Rectangle(0, 0, HorRulerBmp.Width, HorRulerBmp.Height));
      SizeF sz;

      double fH = 1.0;
      SubPars.fHorzRulerStretchFactor = SubPars.fHorzStretchFactor * fH;
      string text = "";

      int nKK = 0;
      int HGrid = 0;
      double Hz;
      // Table entries are tried in order until the grid spacing is at least as wide as a sample
      // label of 210 times the entry. For example, stretch 3 and entry 2 give floor(10*2*3) = 60
      // px against the width of "-420". The loop stops at the last entry, and nKK ends one past
      // the chosen entry.
      do
      {
        Hz = EegConst.ValueRulerStretch[nKK];
        HGrid = CommonProc.FloorDown((10 * Hz) * SubPars.fHorzRulerStretchFactor);
        nKK++;
        if (nKK >= EegConst.ValueRulerStretch.Length)
          break;
        text = string.Format("-{0:G4}", 210 * Hz);
        sz = g.MeasureString(text, AppearPar.ScaleFont);
      } while (HGrid < (int)sz.Width);
      SubPars.fHorzRulerStretchFactor = SubPars.fHorzStretchFactor * Hz * fH;

      SubPars.iHorzRulerStepTic = 1;

      // Here nKK is one past the chosen entry when it is tested; otherwise the step grows 1, 2, 5
      // until one step spans 5 pixels.
      if (nKK % 3 == 1)
      {
        SubPars.iHorzRulerStepTic = 2;
      }
      else
      {
        HGrid = (int)(SubPars.iHorzRulerStepTic * SubPars.fHorzRulerStretchFactor);
        if (HGrid < 5)
        {
          SubPars.iHorzRulerStepTic = 2;
          HGrid = (int)(SubPars.iHorzRulerStepTic * SubPars.fHorzRulerStretchFactor);
          if (HGrid < 5)
          {
            SubPars.iHorzRulerStepTic = 5;
            HGrid = (int)(SubPars.iHorzRulerStepTic * SubPars.fHorzRulerStretchFactor);
          }
        }
      }
      string sf = "{0:G}";
      if (SubPars.RulerHorizontalMode != RulerMode.None)
      {
        int midi;

        // Ticks and labels are measured from midi, the vertical axis shift, which is also the left
        // edge of the colour strip.
        midi = CommonProc.FloorDown(SubPars.AxisVerticalRulerXShift);
        int light = 0;

        int KK_add = 10;
        int misses = 10;
        int r = midi;
        int wiy = BottomTicks ? (rect.Top + 2) : (rect.Top + 7);

        // The palette is scanned once per pixel column. Each run of equal colour except ZeroColor
        // becomes three 3-px rows fading from alpha 160 to 64, so a run over columns 10 to 19
        // fills 10 px starting at midi+10. A one-pixel run is widened to 2 px.
        if ((PlotSlice.Pars.BandColoredRuler) &&
            (PlotSlice.Pars.BandPalette != null))
        {
          Color curcolor = PlotSlice.Pars.BandPalette[0];
          int st = 0;
          for (int i = 0; i <= rect.Width; i++)
          {
            bool end = i >= rect.Width || i >= PlotSlice.Pars.BandPalette.Length;
            if (end || PlotSlice.Pars.BandPalette[i] != curcolor)
            {
              int j = i - 1;
              if ((curcolor != PlotSlice.Pars.ZeroColor) && (j >= st))
              {
                using (var b0 = new SolidBrush(Color.FromArgb(160, curcolor)))
                using (var b1 = new SolidBrush(Color.FromArgb(128, curcolor)))
                using (var b2 = new SolidBrush(Color.FromArgb(64, curcolor)))
                {
                  int x0, x1;
                  x0 = (r + st);
                  x1 = (r + j);
                  if (x0 == x1)
                    x1 = x0 + 1;
                  int dist = (x1 - x0 + 1);
                  g.FillRectangle(b0, x0, 0, dist, 3);
                  g.FillRectangle(b1, x0, 3, dist, 3);
                  g.FillRectangle(b2, x0, 6, dist, 3);
                }
              }
              if (end)
                break;
              st = i;
              curcolor = PlotSlice.Pars.BandPalette[i];
            }
          }
        }

        // Ticks go right from midi until the next one would pass the area width, for at most 10000
        // units.
        for (int lli = 0; lli < 10000; lli += SubPars.iHorzRulerStepTic)
        {
          int ew = CommonProc.FloorDown(lli * SubPars.fHorzRulerStretchFactor);
          if ((midi + ew) > rect.Width)
            break;

          misses = 2;
          if (SubPars.iHorzRulerStepTic == 1)
            if (lli % 5 == 0)
              misses = 3;

          if (lli % KK_add == 0)
          {
            if (lli == 0)
            {
              text = "0";
              sz = g.MeasureString(text, AppearPar.ScaleFont);
              g.DrawString(text, AppearPar.ScaleFont, TextBrush,
                (int)(r + ew - sz.Width / 2) + 1 - 1, wiy);
            }
            else
            {
              double dt = lli * Hz;
              text = string.Format(sf, dt);
              sz = g.MeasureString(text, AppearPar.ScaleFont);
              g.DrawString(text, AppearPar.ScaleFont, TextBrush,
              (int)(r + ew - sz.Width / 2) + 1, wiy);
              // Negative mirrored labels appear only when ZeroDataIndex is positive, while the
              // mirrored ticks below need only a non-zero ZeroDataIndex.
              if (PlotSlice.Pars.ZeroDataIndex > 0)
              {
                g.DrawString("-" + text, AppearPar.ScaleFont, TextBrush,
                (int)(r - ew - sz.Width / 2) + 1 - light, wiy);
              }
            }
            misses = 5;
          }
          int yioi, after;

          // Bottom ticks rise from the bitmap bottom with labels 2 px below the top; top ticks
          // hang from the top with labels 7 px down.
          if (BottomTicks)
          {
            yioi = rect.Bottom - misses - 1;
            after = rect.Bottom;
          }
          else
          {
            yioi = rect.Top;
            after = rect.Top + misses + 1;
          }

          if (PlotSlice.Pars.ZeroDataIndex != 0)
          {
            g.DrawLine(AxisPen, r - ew, yioi, r - ew, after);
            g.DrawLine(AxisPen, r + ew, yioi, r + ew, after);
          }
          else
          {
            g.DrawLine(AxisPen, r + ew, yioi, r + ew, after);
          }
        }
      }
      g.Dispose();
    }
  }
}
