/*
 * Paints an info-value channel as colored vertical sections written straight into the slot's
 * shadow bitmap, one section per trace element or per group of elements that share a pixel column.
 * Subclasses set the channel flag and the overline switch in their constructors and override
 * GetValueColor, which turns a channel value into a pixel color. DrawTracedGradient collects
 * values through GetDataElementValue, asks GetValueColor for each color and hands the span to an
 * inner row painter. CheckErrorConditions reports a missing channel to the trend layout, and
 * DoRecalculateCurrentValue refreshes the value for the view position or the newest sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Ralvidor.Parameters;
using System.Drawing.Imaging;

namespace Ralvidor.GARLARAView.Dashboard
{
   internal abstract class FillerGradientedInfoValue :FillerTrace
   {
      /// <summary>
      /// When set, sections whose value reaches the layout's edge value get the layout fore color
      /// in their top rows.
      /// </summary>
      protected bool OverlineEnabled;
      /// <summary>
      /// Channel that CheckErrorConditions asks the session about; DC and Impedance also choose
      /// which layout error state is set.
      /// </summary>
      protected InfoValueChannelFlag IV_Flag;

#region local types
      /// <summary>
      /// Fills columns x1 up to x2 over every precomputed row with col; Overs selects the overline
      /// color for the top band.
      /// </summary>
      private delegate void DrawVerticalSection(int x1,int x2,uint col,bool Overs);
#endregion

      #region construction
      public FillerGradientedInfoValue(DashScaling Scaling,DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null)
         : base(Scaling,Bank,DataDrawMode,Grouping)
      {
      }
      /// <summary>
      /// Returns true only when the session has no data for IV_Flag and the slot is a trend
      /// scroller. The error state is set only for the DC and Impedance flags; any other flag still
      /// returns true without touching it.
      /// </summary>
      public override bool CheckErrorConditions()
      {
         if (!Slot.Board.BoundSession.IsInfoValueDataAvailable(IV_Flag))
         {
            DashScrollerTrend dstrend = Slot as DashScrollerTrend;
            if (dstrend != null)
            {
               switch (IV_Flag)
               {
                  case InfoValueChannelFlag.DC:
                  dstrend.Layout.ErrorState = TrendErrorState.DC_edge;
                  break;
                  case InfoValueChannelFlag.Impedance:
                  dstrend.Layout.ErrorState = TrendErrorState.Impedance_edge;
                  break;
               }
               return true;
            }
         }
         return false;
      }

      #endregion

      /// <summary>
      /// Takes the largest active value among the listed channel indices and skips indices outside
      /// ActiveValues. For example, ActiveValues {3, 7, 5} with indices 0, 2 and 9 gives 5, because
      /// 9 is out of range. An empty or null list, or one with no index in range, yields 0, so
      /// callers cannot tell missing data from a real zero.
      /// </summary>
      protected float GetDataElementValue(DataElementArray elem, List<IV_UID> iuList)
      {
         if(iuList == null || iuList.Count==0)
         {
            return 0;
         }
         // Starting at negative infinity lets negative channel values still be picked as the
         // maximum.
         float value = float.NegativeInfinity;
         foreach(IV_UID iu in iuList)
         {
            if(iu.Index >= 0 && iu.Index < elem.ActiveValues.Length)
            {
               if(elem.ActiveValues[iu.Index]>value)
               {
                  value = elem.ActiveValues[iu.Index];
               }
            }
         }
         if(Single.IsNegativeInfinity(value))
         {
            value = 0;
         }
         return value;
      }
      /// <summary>
      /// Default color for any value; subclasses replace it with a threshold test or a palette
      /// lookup.
      /// </summary>
      public virtual uint GetValueColor(double rvalue, uint[] palette, int PaletteIndexMax)
      {
         return 0xffeeeeee;
      }

      /// <summary>
      /// Returns early without drawing when the virtual width is zero, when a required gradient
      /// scale or palette is missing, or when the bank is not an info-value array or has no
      /// affected channels.
      /// </summary>
      protected override void DrawTracedGradient(Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, bool Partial)
      {   //draws the dots for traced render mode
#region setup vars
         long tec = tracer.DataElementCount;
         int TraceLength = (int)tec;
         Bitmap b = Slot.bitmapNestedShadow;
         int DisplayWidth = b.Width;
         int TexturingHeight = b.Height;
         // Pixels per trace element. An 800 px width over 1600 elements gives 0.5 and takes the
         // grouping branch; over 400 elements it gives 2 and takes the per-element branch.
         double DataElementScaleH = (double)VirtualRect.Width / (double)tec;
         if (DataElementScaleH == 0)
         {
            return;
         }
         // Stays null, with a maximum index of 0, when the layout needs no gradient scale.
         // GetValueColor overrides that index the palette therefore depend on that layout flag
         // being set.
         uint[] palette = null;
         int PaletteIndexMax=0;
         if(trendSlot.Layout.KindPars.RequiresGradientScaleAdjust)
         {
            GradientScaleAdjust ga=trendSlot.Layout.Adj_GradientScale;
            if(ga==null)
            {
               return;
            }
            GradientScale gs=ga.ActiveScale;
            if(gs==null)
            {
               return;
            }
            if(!gs.IsDeployed(GradientDeployMode.Uint))
            {
               // The palette is deployed on demand; if deployment still leaves PaletteUintImp
               // null, nothing is drawn.
               gs.DeployPalette(GradientDeployMode.Uint);
            }
            if(gs.PaletteUintImp==null)
            {
               return;
            }
            // A working copy, so the scale's own palette keeps its colors. Each entry is dissolved
            // toward 0xffffffff with factor 35, or replaced by a random opaque color in debug
            // drawing.
            palette=new uint[gs.PaletteUintImp.Length];
            if(Slot.Board.DebugDrawing)
            {
               for(int ix=0;ix<palette.Length;ix++)
               {
                  palette[ix] = (uint)(CommonProc.GetRandomColor(false).ToArgb() | 0xff000000);
               }
            }
            else
            {
               for(int ix=0;ix<palette.Length;ix++)
               {
                  palette[ix] = (uint)(GraphicUtility.GetDissolveColor(gs.PaletteUintImp[ix],0xffffffff,35,false));
               }
            }
            PaletteIndexMax = palette.Length - 1;
         }
         DataBankInfoValueArray bankIVC = DrawBank as DataBankInfoValueArray;
         if (bankIVC == null)
         {
            return;
         }
         List<IV_UID> IVList=bankIVC.GetAffectedInfoValuesUIDList(trendSlot.Layout);
         if (IVList.Count==0)
         {
            return;
         }
         // A section whose value is at or above this edge value counts as over the edge for the
         // overline.
         int edgeValue=trendSlot.Layout.KindPars.EdgeValue;
         long bTotalWidth = Slot.Board.BoundSession.Parameters.TotalCollapsedSampleCountMax;
         // Pixel x of the session's maximum collapsed sample count; in the per-element branch the
         // last element's span ends here.
         int eval_position = CollapsedOffsetToX(bTotalWidth);

         BitmapData bmpd = null;
#endregion
         try
         {
#region prepare lock bits
            // The whole bitmap is locked for read and write. The finally block unlocks it on every
            // exit, including the early returns inside the loops.
            bmpd = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, b.PixelFormat);
            unsafe
            {
               // Each pixel is addressed as one 32-bit value, so the stride divided by 4 is the
               // row pitch in pixels.
               uint* pb = (uint*)(void*)bmpd.Scan0;
               int inc = bmpd.Stride / 4;
#endregion
#region vertical stepper closure
               // The row table is built once so the painter avoids per-row multiplication: bitmap
               // row ty is iy plus the highlight margin, and ScanLineY is its pixel offset. Rows
               // stop at the first one that reaches VirtualRect.Bottom; for example, a margin of 2
               // and a bottom of 50 give rows 2 to 49, which is 48 entries.
               List<TexelBounds> TYBoundsList = new List<TexelBounds>();
               int ty = 0;
               for (int iy = 0; iy < TexturingHeight; iy++)
               {
                  ty = iy+ this.MarginHighlightWideness;
                  TexelBounds tb = new TexelBounds()
                  {
                     y_ = ty,
                     TexelStart = 0,
                     TexelStop = 0,
                     TexelY = 0,
                     ScanLineY = ty * inc,
                     Valid = true,
                  };
                  tb.Valid = tb.y_ >= this.MarginHighlightWideness && tb.y_ < VirtualRect.Bottom;
                  if (!tb.Valid)
                  {
                     break;
                  }
                  TYBoundsList.Add(tb);
               }
#region offline colors
               // Colors for the overline band and for the background band.
               uint CriticalCol = (uint)(trendSlot.Layout.KindPars.ForeColor.ToArgb());
               uint WhiteCol = (uint)(trendSlot.Layout.KindPars.BackColor.ToArgb());
#endregion
               // Rows above CriticalY form the overline band and rows above SplitY the background
               // band; value colors fill only the rows from SplitY down.
               int CriticalY = Slot.Board.Pars.GetScaledPixels(4);
               int SplitY = Slot.Board.Pars.GetScaledPixels(10);

               DrawVerticalSection DoDrawVerticalSection = (px1_, px2_, col, Overs) =>
                {
#region vertical loop
                    for (int iy = 0; iy < TexturingHeight; iy++)
                    {
#region vertical bounds
                       if (iy >= TYBoundsList.Count)
                       {
                          break;
                       }
                       TexelBounds tb = TYBoundsList[iy];
                       if (!tb.Valid)
                       {
                          break;
                       }
#endregion
                       // The overline is drawn only in the top band, only for sections over the
                       // edge and only where the subclass enables it. Otherwise these rows fall
                       // into the background branch.
                       if (iy >= 0 && iy < CriticalY && Overs == true && this.OverlineEnabled)
                       {//overline color
                           // A span of one column or less, including an empty or reversed one,
                           // still writes the single pixel at px1_; the same holds in the two
                           // branches below.
                           if (px2_ - px1_ > 1)
                           {
                               for (int px = px1_; px < px2_; px++)
                               {
                                  *(pb + (tb.ScanLineY + px)) = CriticalCol;
                               }
                           }
                           else
                           {
                               *(pb + (tb.ScanLineY + px1_)) = CriticalCol;
                           }
                       }
                       else if (iy < SplitY)//background - split
                       {
                           if (px2_ - px1_ > 1)
                           {
                               for (int px = px1_; px < px2_; px++)
                               {
                                   *(pb + (tb.ScanLineY + px)) = WhiteCol;
                               }
                           }
                           else
                           {
                               *(pb + (tb.ScanLineY + px1_)) = WhiteCol;
                           }
                       }
                       else
                       {//graphics color
                           if (px2_ - px1_ > 1)
                           {
                               for (int px = px1_; px < px2_; px++)
                               {
                                   *(pb + (tb.ScanLineY + px)) = col;
                               }
                           }
                           else
                           {
                               *(pb + (tb.ScanLineY + px1_)) = col;
                           }
                       }
                    }//vertical scanline fill
#endregion
                };
#endregion
#region prepare horizontal stepper
               // -10000 marks the start x of the first group as not yet placed.
               int xi1 = -10000;
               int xi2 = -1;
               // A tracer index minus this offset is the bank index. Tracer positions before the
               // bank's first element give a negative index and are skipped.
               long firstElement = tec - DrawBank.DataElementCount;
#endregion
               if (DataElementScaleH <= 1)
               {
#region steppers for 1-scale
#region pick x-bounds
                  // In variable mode the helper sets the start and end x by reference; in static
                  // mode the end x comes from the slot's maximum sample count.
                  if (trendSlot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode)
                  {
                     UpdateVariableModeDrawingBounds(tracer,StartTraceIndex,Partial,ref xi1,ref xi2);
                  }
                  else //static-samples-length mode
                  {
                     xi2 = CollapsedOffsetToX(Slot.TotalSamplesMax);//static or dynamic
                  }
#endregion
#region horizontal loop
                  int xi1_old;
                  int idx;
                  xi1_old=xi1;
                  idx = StartTraceIndex;
                  while (idx < TraceLength)
                  {
                     // First pass only: the group starts at the x of the first element to draw.
                     if (xi1_old == -10000)
                     {
                        xi1_old = CollapsedOffsetToX(tracer.DataElementList[idx].CollapsedOffset);//always
                     }
#region find next data element index
                     xi1 = xi1_old;
                     int _iStart = idx;
                     int _iEnd = idx;
                     {
                        bool fl;
                        // Advances _iEnd until an element maps to a larger x than the group start,
                        // or until the list ends, so elements _iStart to _iEnd-1 share the start
                        // column. For example, x values 100, 100, 100, 101 starting at idx 10 stop
                        // at 13, and elements 10 to 12 are drawn from x 100 to 101.
                        do
                        {
                           _iEnd++;
                           fl = false;
                           if (_iEnd < tracer.DataElementList.Count)
                           {
                              xi1 = CollapsedOffsetToX(tracer.DataElementList[_iEnd].CollapsedOffset);//always
                              if (xi1 > xi1_old)
                              {
                                 fl = true;
                              }
                           }
                           else
                           {
                              fl = true;
                           }
                        } while (!fl);
#region technical : BOF - mini-cursor exceptions
                        // _iEnd is always past idx, so the outer loop always moves forward.
                        idx = _iEnd;//the new stepper begin
#endregion
                     }
#endregion
#region step and draw

                     int _iEndIndex = _iEnd;
                     if (_iEndIndex > TraceLength)
                     {
                        _iEndIndex = TraceLength;
                     }
                     // Groups that end left of the view are not drawn and do not move the start x.
                     if (xi1 >= 0)
                     {//still visible or last one  
                        // Drawing stops at the first group that starts past the right edge of the
                        // bitmap.
                        if(xi1_old > DisplayWidth)
                        {//do not draw out of right edge
                           return;
                        }
#region draw step
                        // Keeps the largest non-negative value of the group and ignores negative
                        // values. If every found value is negative, the group still counts as
                        // found, and float.MinValue goes to GetValueColor, which treats it as a
                        // negative value.
                        float dataElemValue=float.MinValue;
                        bool dataElemFound=false;
                        for (int _i = _iStart; _i < _iEndIndex; _i++)
                        {//take basic elements for the trend-range element
                           int _index = (int)(_i - firstElement);
                           if (_index >= 0)
                           {
                              DataElementArray _elem = DrawBank.GetDataElement(_index) as DataElementArray;
                              if (_elem != null)
                              {
                                 float d = GetDataElementValue(_elem,IVList);
                                 if(d>=0 && d > dataElemValue)
                                 {
                                    dataElemValue=d;
                                 }
                                 dataElemFound=true;
                              }
#region drawer call
                           }
#endregion
                        }
                        if(dataElemFound)
                        {
                           float rgbValue = dataElemValue;
                           uint dotColor=GetValueColor(rgbValue,palette,PaletteIndexMax);
                           // The start is clamped into the bitmap width and the end is capped at
                           // DisplayWidth. At the end of the list xi1 is not advanced, so the last
                           // group gets a single-pixel span.
                           int dx1 = Math.Min(Math.Max(xi1_old, 0), DisplayWidth - 1);
                           int dx2 = Math.Min(xi1, DisplayWidth);
                           DoDrawVerticalSection(dx1,dx2,dotColor,(rgbValue >= edgeValue));
#endregion
                        }
                        // The next group starts where this one ended.
                        xi1_old = xi1;//^
                     }
                  }
#endregion
#endregion
               }
               else
               {
#region swepper for up-scale
                  // Each element spans from its own x to the next element's x; the last element
                  // ends at the evaluation position.
                  int _iStartIndex = StartTraceIndex;
                  int xi1_old;
                  if (trendSlot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode)
                  {
                     // No new elements since the last draw, so only the last element is repainted,
                     // from its x to the evaluation position.
                     if (StartTraceIndex == tracer.DataElementCount)
                     {
                        //single sample
                        DataElementTrace del = tracer.GetLastDataElement();
                        if (del != null)
                        {
                           long collapsedOffs = del.CollapsedOffset;
                           xi1 = CollapsedOffsetToX(collapsedOffs);
                           xi2 = eval_position;
                           _iStartIndex = TraceLength - 1;
                        }
                     }
                     else
                     {
                        UpdateVariableModeDrawingBounds(tracer,StartTraceIndex,Partial,ref xi1,ref xi2);
                     }
                  }
                  else
                  {
                     xi2 = CollapsedOffsetToX(Slot.TotalSamplesMax);//static or dynamic
                  }
                  // In static mode xi1 still holds -10000 for the first element, so the clamp
                  // below starts that span at LeftEdge.
                  for (int ix = _iStartIndex; ix < TraceLength; ix++)
                  {
                     xi1_old = xi1;
                     if (ix < TraceLength - 1)
                     {
                        xi2 = CollapsedOffsetToX(tracer.DataElementList[ix + 1].CollapsedOffset);
                     }
                     else
                     {
                        xi2 = eval_position;
                     }
                     xi1 = xi2;
                     if (xi2 >= 0)
                     {//still visible or last one
#region draw step
                        {
                           if (xi1_old > DisplayWidth)
                           {//do not draw out of right edge
                              return;
                           }
                           if(xi1_old < LeftEdge)
                           {
                              xi1_old = LeftEdge;
                           }
                           if(xi2 > DisplayWidth)
                           {
                              xi2 = DisplayWidth;
                           }
                           // Unlike the grouping branch, this branch passes negative values to
                           // GetValueColor unchanged.
                           int _index = (int)(ix - firstElement);
                           if (_index >= 0)
                           {
                              DataElementArray _elem = DrawBank.GetDataElement(_index) as DataElementArray;
                              if (_elem != null)
                              {
                                 float rgbValue = GetDataElementValue(_elem,IVList);
                                 uint dotColor=GetValueColor(rgbValue,palette,PaletteIndexMax);
                                   DoDrawVerticalSection(xi1_old, xi2, dotColor, (rgbValue >= edgeValue));
#endregion
                              }
#region drawer call
                           }//BOF-if index is valid
#endregion
                        }
                     }
                  }
#endregion
               }
            }

#endregion
         }
         finally
         {
            // bmpd stays null if LockBits threw, so only a successful lock is released.
            if (bmpd != null)
            {
               b.UnlockBits(bmpd);//unlock region
            }
         }
      }
      /// <summary>
      /// Only forwards to the base render.
      /// </summary>
      public override void Render(Graphics g, bool Partial)
      {
#region entry check
         base.Render(g,Partial);
#endregion
      }
      #region fill core procedures
      #region recalculator type X:1
      /// <summary>
      /// In non-input mode the element at the view offset is found through the tracer's index; in
      /// input mode the bank's newest element is read. An index outside the bank clears
      /// currentValue and reports Error.
      /// </summary>
      protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
      {
         if (Bank == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         DataBankInfoValueArray dbiva = Bank as DataBankInfoValueArray;
         if (dbiva == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         DataBankTracer tracer = dbiva.Tracer;
         if(tracer == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         DashScrollerTrend dstrend = Slot as DashScrollerTrend;
         DataElementArray elem = null;

         if (!InputMode)
         {
            int eindex = tracer.GetFastDataElementIndex(ViewOffset);
            if (eindex < 0 || eindex >= dbiva.DataElementCount)
            {
               currentValue = null;
               return CurrentValueRecalculateResult.Error;
            }
            elem = dbiva.GetDataElement(eindex) as DataElementArray;
         }
         else
         {
            elem = dbiva.GetLastDataElement() as DataElementArray;
         }
         if (elem != null)
         {
            List<IV_UID> IVList=dbiva.GetAffectedInfoValuesUIDList(dstrend.Layout);
            float fnew = GetDataElementValue(elem,IVList);
            // Reports Updated only when no value was stored yet or the new value differs. A
            // missing element or an equal value gives NothingChanged.
            if (currentValue == null || (fnew != currentValue))
            {
               currentValue = fnew;
               return CurrentValueRecalculateResult.Updated;
            }
         }
         return CurrentValueRecalculateResult.NothingChanged;
      }
      #endregion
      #endregion
   }
}
