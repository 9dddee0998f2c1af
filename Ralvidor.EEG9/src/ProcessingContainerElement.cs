/*
 * Base for one cell of the processing grid. It holds the element's parameters, grid placement and
 * texts, plus the body and private rectangles that the container's Paint pass assigns. DrawTitles
 * draws, inside the body, an optional title background, a colored status indicator, one or two
 * title lines with an optional right-aligned subtitle, and a description line. Text that is too
 * wide is shortened by a binary search over prefix lengths and ends with an ellipsis.
 */
using System;
using System.Drawing;
using Ralvidor.Parameters;
using NLog;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
  abstract class ProcessingContainerElement
  {
    /// <summary>
    /// 0 centers title lines and drops the gap after the indicator; any other value left-aligns
    /// them after the indicator and gap.
    /// </summary>
    public int TitleAlign = 1;
    protected IndividualParametersBase IndPars { get; private set; }
    public void SetIndividualParams(IndividualParametersBase IndPars)
    {
      this.IndPars = IndPars;
    }
    protected SubViewModeBaseParameters SubPars { get; private set; }
    public void SetSubViewModeParams(SubViewModeBaseParameters SubPars)
    {
      this.SubPars = SubPars;
    }
    public AppearanceParametersBase AppearPar { get; private set; }
    public void SetAppearanceParams(AppearanceParametersBase AppearPar)
    {
      this.AppearPar = AppearPar;
    }

    public SliceLayoutBaseParameters Par;
    /// <summary>
    /// -1 lets the container place the element in flow order; GridYIndex is used only when
    /// GridXIndex is not -1.
    /// </summary>
    public int GridXIndex = -1;
    public int GridYIndex = -1;
    /// <summary>
    /// Recomputed by the container on every Paint pass from magnify state and intersection with the
    /// view.
    /// </summary>
    public bool Visible = false;

    public string Title;
    public bool Active;
    public string Description;
    public string SubTitle;
    private string _banner = "";
    public string BannerTitle { get { return _banner; }  set { _banner = value; } }
    /// <summary>
    /// DrawTitles treats 0 as 1. With 2 or more rows, a Title containing a newline is split across
    /// two lines, and the description line is skipped.
    /// </summary>
    public int TitleRows;

    public bool Banned { get; set; }

    /// <summary>
    /// Set by the container when the element starts a row.
    /// </summary>
    public bool LeftSide = false;

    /// <summary>
    /// Forces flow layout to start a new row before this element, unless it is already first in its
    /// row.
    /// </summary>
    public bool NewLine = false;

    /// <summary>
    /// Drawn as the status indicator only when defined and the sub-view mode enables indicators.
    /// </summary>
    public ColorStorage AssociatedColor = new ColorStorage(0);

    /// <summary>
    /// View coordinates after scrolling; each rectangle is one pixel larger than its floored size.
    /// </summary>
    internal Rectangle BodyRect;
    internal Rectangle PrivateRect;

    protected ProcessingContainerElement()
    {
    }

    /// <summary>
    /// Binary search for the longest prefix narrower than RequestedWidth minus 10. The step starts
    /// at the full length and halves on each move, shrinking while too wide and growing while it
    /// fits. It stops when a prefix fits with step 1. For 20 characters where 12 fit, the lengths
    /// tried are 20, 10, 15, 13 and 12. The result is an empty string when no prefix fits and the
    /// whole string when growth passes the end. Size holds the last measured prefix without the
    /// ellipsis.
    /// </summary>
    protected static string GetCompactString(Graphics g, Font font, string str, int RequestedWidth, ref SizeF size, StringFormat stringFormat)
    {
      int Len = str.Length;
      int Step = Len;
      string rv;
      for (;;)
      {
        rv = str.Substring(0, Len);
        size = g.MeasureString(rv, font, 0, stringFormat);
        if (size.Width > RequestedWidth - 10)
        {
          if (Step > 1)
          {
            Step = Step / 2;
          }
          Len -= Step;
          if (Len <= 0)
          {
            return "";
          }
          continue;
        }
        else if (size.Width <= RequestedWidth - 10 && Step > 1)
        {
          if (Step > 1)
          {
            Step = Step / 2;
          }
          Len += Step;
          if (Len > str.Length)
          {
            return str;
          }
          continue;
        }
        break;
      }
      return rv + "…";
    }

    /// <summary>
    /// Returns true when the text fits within the target width minus Offset, the subtitle width.
    /// Text wider than the whole target is shortened. Text that only overlaps the subtitle is drawn
    /// in full but reported as not fitting. Empty text returns true with TargetRect unchanged.
    /// Otherwise TargetRect becomes the drawn text's box.
    /// </summary>
    private bool DrawTitleText(Graphics ExternalGraphics, AppearanceParametersGraphics AppearPar
      , float Offset, string text, ref RectangleF TargetRect)
    {
      bool fits = true;

      if (String.IsNullOrEmpty(text))
      {
        return fits;
      }

      SizeF size;
      size = ExternalGraphics.MeasureString(text, AppearPar.TitleFont, 0, AppearPar.InternalStringFormat);

      if (size.Width > TargetRect.Width - Offset)
      {
        if (size.Width > TargetRect.Width)
        {
          text = GetCompactString(ExternalGraphics, AppearPar.TitleFont, text, (int)TargetRect.Width, ref size, AppearPar.InternalStringFormat);
        }
        fits = false;
      }

      using (SolidBrush TextBrush = new SolidBrush(AppearPar.TitleTextColor.ToColor()))
      {
        if (TitleAlign == 0)
        {
          // Centered mode measures from PrivateRect.Left plus half the spare target width, not
          // from the target's own left edge.
          TargetRect = new RectangleF((int)(this.PrivateRect.Left + (TargetRect.Width - size.Width) / 2), TargetRect.Top, (int)size.Width, TargetRect.Height);
        }
        else
        {
          TargetRect = new RectangleF(TargetRect.Left, TargetRect.Top, (int)size.Width, TargetRect.Height);
        }
        ExternalGraphics.DrawString(text, AppearPar.TitleFont, TextBrush, new PointF(TargetRect.Left, TargetRect.Top), AppearPar.InternalStringFormat);
      }

      return fits;
    }

    public virtual void DrawTitles(Graphics ExternalGraphics, AppearanceParametersGraphics AppearPar, SubViewModeBaseParameters SubPars)
    {
      if (TitleRows == 0) TitleRows = 1;

      // Titles are drawn only when the sub-view mode defines a title rectangle and Title is not
      // null.
      if ((RectangleF)SubPars.TitleRect != RectangleF.Empty && this.Title != null)
      {
        // Row height is the larger of the title and scale symbol heights minus 2. Title 16 and
        // scale 14 give 14 per row, or 28 for two rows.
        int LineHeight = this.Par.TitleSymbolHeight;
        if (LineHeight < this.Par.ScaleSymbolHeight)
        {
          LineHeight = this.Par.ScaleSymbolHeight;
        }
        LineHeight -= 2;
        Rectangle TitleRect = new Rectangle(
          CommonProc.FloorDown(BodyRect.Left + SubPars.TitleRect.Left),
          CommonProc.FloorDown(BodyRect.Top + SubPars.TitleRect.Top),
          CommonProc.CeilUp(SubPars.TitleRect.Width),
          LineHeight * TitleRows);

        // Draw title background first
        if (AppearPar.TitleBackColor.IsDefined())
        {
          using (SolidBrush Brush = new SolidBrush(AppearPar.TitleBackColor.ToColor()))
          ExternalGraphics.FillRectangle(Brush, TitleRect);
        }

        // Draw indicator
        int TitleOffset = (this.Par.TitleSymbolHeight / 4);
        Rectangle StatusRectangle = Rectangle.Empty;
        if (SubPars.IndicatorEnabled && this.AssociatedColor.IsDefined())
        {
          StatusRectangle = new Rectangle(TitleRect.Left, TitleRect.Top, this.Par.TitleSymbolHeight / 2, TitleRect.Height);
          using (SolidBrush Brush = new SolidBrush(AssociatedColor.ToColor()))

          ExternalGraphics.FillRectangle(Brush, StatusRectangle);

          // 通道状态区域后，留一点空白（2020-03-12改）
          TitleOffset = this.Par.TitleSymbolHeight / 8;
        }

        if (TitleOffset < 1)
        {
          TitleOffset = 1;
        }
        if (TitleAlign == 0)
        {
          TitleOffset = 0;
        }

        int avaliableWidth = TitleRect.Width - StatusRectangle.Width - TitleOffset;

        // Draw subTitle
        bool Fits = true;
        SizeF subttlSize = new Size(0, 0);

        // The subtitle is measured only when enabled and non-empty. Otherwise Fits is false, so no
        // subtitle is drawn, and its width stays 0 so titles may use the full width.
        string subttl = "";
        if (SubPars.SubtitleEnabled && !string.IsNullOrWhiteSpace(SubTitle))
        {
          subttl = string.Copy(SubTitle);
          subttlSize = ExternalGraphics.MeasureString(subttl, AppearPar.TitleFont);
          subttlSize.Height = this.Par.TitleSymbolHeight;
          Fits = true;
        }
        
        // SubTitle may be defined but empty
        if (SubPars.SubtitleEnabled && !String.IsNullOrEmpty(SubTitle))
        {
          subttl = string.Copy(SubTitle);
          subttlSize = ExternalGraphics.MeasureString(subttl, AppearPar.TitleFont);
        }
        else
        {
          Fits = false;
        }

        // Draw Title
        string ToPush = null;
        bool BypassLast = true;
        // With a newline in Title, the text before and after the first newline is drawn on
        // consecutive lines. A separator spans the wider drawn line plus 2 pixels on each side, at
        // the top of the second line. Without a newline, the single-line path below runs.
        if (TitleRows > 1)
        {
          string ttl2 = null;

          int Index = Title.IndexOf("\n");
          if (Index != -1)
          {
            ToPush = Title.Substring(0, Index);
            ttl2 = Title.Substring(Index + 1, Title.Length - Index - 1);

            RectangleF TargetRect1 = new RectangleF(TitleRect.Left + StatusRectangle.Width + TitleOffset, TitleRect.Top,
                                                    avaliableWidth, TitleRect.Height);

            if (!DrawTitleText(ExternalGraphics, AppearPar, subttlSize.Width, ToPush, ref TargetRect1))
            {
              Fits = false;
            }

            RectangleF TargetRect2 = new RectangleF(TitleRect.Left + StatusRectangle.Width + TitleOffset, TitleRect.Top + LineHeight,
                                        avaliableWidth, TitleRect.Height);

            if (!DrawTitleText(ExternalGraphics, AppearPar, subttlSize.Width, ttl2, ref TargetRect2))
            {
              Fits = false;
            }
            
            // 两行的情况下，画上横线作为上下行间的分隔线（2020.1.9）
            BypassLast = false;

            RectangleF TargetRect = (TargetRect1.Width > TargetRect2.Width) ? TargetRect1 : TargetRect2;

            using (Pen TextPen = new Pen(AppearPar.TitleTextColor.ToColor()))
            {
              // 比最长的一行放宽2个像素，相当于每个标题边框左右各留1个空白
              ExternalGraphics.DrawLine(TextPen, TargetRect.Left - 2, TargetRect2.Top, TargetRect.Right + 2, TargetRect2.Top);              
            }
          }
        }

        if (BypassLast == true)
        {
          if (!string.IsNullOrEmpty(Title))
          {
            ToPush = string.Copy(Title);
          }

          RectangleF TargetRect = new RectangleF(TitleRect.Left + StatusRectangle.Width + TitleOffset, TitleRect.Top,
                                      avaliableWidth, TitleRect.Height);

          if (!DrawTitleText(ExternalGraphics, AppearPar, subttlSize.Width, ToPush, ref TargetRect))
          {
            Fits = false;
          }
        }

        // Draw subTitle
        if (Fits)
        {
          using (SolidBrush TextBrush = new SolidBrush(AppearPar.SubTitleTextColor.ToColor()))
          {
            ExternalGraphics.DrawString(subttl, AppearPar.TitleFont, TextBrush, TitleRect.Right - subttlSize.Width, TitleRect.Top, AppearPar.InternalStringFormat);
          }
        }
      }

      // Draw unit & time base
      int Offset = 0;
      // The description line appears only for single-row titles when its mode isn't disabled.
      if (SubPars.DescriptionMode != SectionLayoutMode.Disabled && TitleRows < 2)
      {
        Offset = this.Par.ScaleSymbolHeight;

        if (!string.IsNullOrEmpty(Description))
        {
          int ScaleSymbolGap = 2;
          using (SolidBrush TextBrush = new SolidBrush(AppearPar.DescriptionTextColor.ToColor()))
          {
            Rectangle ScaleRect = new Rectangle(
              CommonProc.FloorDown(BodyRect.Left + SubPars.DescriptionRect.Left),
              CommonProc.FloorDown(BodyRect.Top + SubPars.DescriptionRect.Top),
              CommonProc.CeilUp(SubPars.DescriptionRect.Width),
              CommonProc.CeilUp(SubPars.DescriptionRect.Height));

            SizeF WholeSize = ExternalGraphics.MeasureString(Description, AppearPar.ScaleFont);
            // If the text fits the private rectangle widened by 2 pixels on each side, it is
            // centered there. With a width of 100 the allowance is 104, and an 80-pixel text
            // starts at PrivateRect.Left - 2 + 12. Otherwise it is shortened to the body width
            // minus 8 and drawn from the description rectangle's left edge.
            if (WholeSize.Width < PrivateRect.Width + ScaleSymbolGap * 2)
            {
              ExternalGraphics.DrawString(Description, AppearPar.ScaleFont, TextBrush, new Point(
                (int)(PrivateRect.Left - ScaleSymbolGap + ((PrivateRect.Width + ScaleSymbolGap * 2) - WholeSize.Width) / 2),
                ScaleRect.Top));
            }
            else
            {
              SizeF Size = SizeF.Empty;
              string CompactDescription = GetCompactString(ExternalGraphics, AppearPar.ScaleFont, Description, BodyRect.Width - ScaleSymbolGap * 4, ref Size, AppearPar.InternalStringFormat);
              ExternalGraphics.DrawString(CompactDescription, AppearPar.ScaleFont, TextBrush, new Point(
                ScaleRect.Left,
                ScaleRect.Top));
            }
          }
        }
      }
    }

    protected virtual void CreateGraphicBuffers()
    {
    }

    /// <summary>
    /// Empty in the base class; overrides release whatever buffers CreateGraphicBuffers made.
    /// </summary>
    public virtual void DestroyGraphicBuffers()
    {

    }
  }
}
