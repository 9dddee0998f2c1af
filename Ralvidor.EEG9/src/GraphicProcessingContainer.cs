/*
 * Lays out a grid of processing elements for each slice and paints it into an off-screen bitmap
 * the size of the primary screen, which OnPaint then copies onto the control. Render runs one loop
 * in two modes. Measure walks the elements to size the slice's scroll area and to clamp its scroll
 * offsets. Paint shifts each element by those offsets, stores its body and private rectangles,
 * culls it against the visible area and passes it to the subclass's DrawElement.
 * GetPicturePresentation reuses the Paint path to draw the whole scroll area into an external
 * bitmap, and SwitchMagnifyDepth enters or leaves single-element magnify mode and raises update
 * events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommonData;
using VisualFactorType = Ralvidor.CommonData.AppearanceParameter;
using Ralvidor.Parameters;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
  abstract class GraphicProcessingContainer : ProcessingContainerBase
  {
    public AppearanceParametersGraphics AppearPar { get; private set; }
    public void SetAppearanceParams(AppearanceParametersGraphics AppearPar)
    {
      this.AppearPar = AppearPar;
    }
    /// <summary>
    /// GetSlice searches this list front to back, so when group IDs or view modes repeat, only the
    /// first matching slice is ever found.
    /// </summary>
    public List<ProcessContainerSlice> Slice_List = new List<ProcessContainerSlice>();
    protected bool DebugMessages = false;
    /// <summary>
    /// Must be non-null before Render runs, because Render reads its focused index for Paint and
    /// its error code for Measure.
    /// </summary>
    public ProcessContainerSlice ActiveSlice;

    /// <summary>
    /// Screen draws into ShadowBmp; any other value draws into ExternalGraphics, which the caller
    /// must set before calling Render.
    /// </summary>
    public ProcessingContainerRenderTarget RenderTarget = ProcessingContainerRenderTarget.Screen;
    /// <summary>
    /// Overwritten with the appearance back color on every Paint pass that has appearance
    /// parameters.
    /// </summary>
    public Color TransparentColor = Color.White;

    protected EnhancedToolTip etip = null;

    /// <summary>
    /// When GridYMax is zero or more, flow layout starts on the row after it; with -1 it starts at
    /// row 0.
    /// </summary>
    protected int GridXMax = -1;
    protected int GridYMax = -1;

    /// <summary>
    /// Pixel margins around the element grid, added to every element position and to the computed
    /// scroll area size.
    /// </summary>
    protected int GlobalAreaLeftOffset = 20;
    protected int GlobalAreaTopOffset = 20;
    protected int GlobalAreaRightOffset = 20;
    protected int GlobalAreaBottomOffset = 20;
    public int KeepColumnCount;

    public GraphicProcessingContainer()
    {
    }

    /// <summary>
    /// Turns off built-in double buffering and background erasing and enables opaque user painting,
    /// because every frame is composed in ShadowBmp and copied in OnPaint. The shadow bitmap is
    /// allocated before Localize runs.
    /// </summary>
    public GraphicProcessingContainer(WindowLayoutParameters WindowPar)
    {
      this.WindowPar = WindowPar;

      CreateToolTip();

      buttonCloseMagnifyMode.Height = SizingAndSpacing.ScaledPixels(23);
      buttonCloseMagnifyMode.Location = new Point(SizingAndSpacing.ScaledPixels(14), SizingAndSpacing.ScaledPixels(11));
      buttonCloseMagnifyMode.SetStyle(ControlStyles.Selectable, false);
      buttonCloseMagnifyMode.Click += new EventHandler(this.OnButtonCloseMagnifyMode_Click);
      this.Controls.Add(buttonCloseMagnifyMode);
      buttonCloseMagnifyMode.Visible = false;

      SetStyle(ControlStyles.Selectable, false);

      SetStyle(ControlStyles.ResizeRedraw, false);
      SetStyle(ControlStyles.Opaque, true);

      SetStyle(ControlStyles.ResizeRedraw, false);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, false);

      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);

      this.DoubleBuffered = false;

      CreateShadow();
      Localize();
    }

    public ProcessContainerSlice GetSlice(int GroupID)
    {
      foreach (ProcessContainerSlice slice in Slice_List)
      {
        if (slice.GroupID == GroupID)
        {
          return slice;
        }
      }
      return null;
    }

    /// <summary>
    /// Same linear search as the group ID overload, keyed on the slice parameters' view mode;
    /// returns null when nothing matches.
    /// </summary>
    public ProcessContainerSlice GetSlice(GlobalProcessingViewMode ViewMode)
    {
      foreach (ProcessContainerSlice slice in Slice_List)
      {
        if (slice.Pars.ViewMode == ViewMode)
        {
          return slice;
        }
      }
      return null;
    }

    protected void CreateToolTip()
    {
      etip = new EnhancedToolTip(this);
    }

    /// <summary>
    /// Called from the base constructor, so an override runs before the derived class's constructor
    /// body has executed.
    /// </summary>
    public virtual void Localize()
    {
      buttonCloseMagnifyMode.Text = Strings.ProcessingWindow_CloseMagnifyMode;
      SizingAndSpacing.SetButtonBaseWidth(buttonCloseMagnifyMode, false, 75);
    }

    /// <summary>
    /// Unhooks the close button, clears every slice's elements and releases the shadow bitmap;
    /// Render and OnPaint both depend on ShadowBmp, so no painting should follow this call.
    /// </summary>
    public void DestroyControl()
    {
      buttonCloseMagnifyMode.Click -= new EventHandler(this.OnButtonCloseMagnifyMode_Click);
      if (Slice_List != null)
      {
        foreach (ProcessContainerSlice Slice in Slice_List)
        {
          Slice.ClearElements();
        }
      }
      DestroyShadow();
    }

    /// <summary>
    /// Created at primary-screen size; Screen-target rendering draws here and OnPaint copies it to
    /// the control at the origin.
    /// </summary>
    public Bitmap ShadowBmp = null;
    /// <summary>
    /// Borrowed drawing surface for non-Screen targets; ReleaseGraphics leaves it alone, so whoever
    /// set it must dispose it.
    /// </summary>
    public Graphics ExternalGraphics = null;
    protected Graphics ActiveGraphics = null;

    /// <summary>
    /// While false, Render clears only the background and returns, so elements are neither measured
    /// nor drawn.
    /// </summary>
    protected bool TransformationValid = false;

    public Elegant.Ui.Button buttonCloseMagnifyMode = new Elegant.Ui.Button();

    /// <summary>
    /// Furthest right and bottom pixel reached by any element. Measure grows them from zero; Paint
    /// seeds them from the scroll area minus the margins.
    /// </summary>
    protected int GlobalAreaRightMax = 0;
    protected int GlobalAreaBottomMax = 0;

    protected void CreateShadow()
    {
      int Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
      int Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
      GraphicUtility.CreateBitmapDelicate(ref ShadowBmp, Width, Height);
    }

    private void DestroyShadow()
    {
      GraphicUtility.DestroyBitmapDelicate(ref ShadowBmp);
    }

    /// <summary>
    /// Must be paired with ReleaseGraphics. For Screen, a new Graphics over ShadowBmp is created
    /// here and disposed on release.
    /// </summary>
    protected void CaptureGraphics()
    {
      switch (RenderTarget)
      {
        case ProcessingContainerRenderTarget.Screen:
          {
            ActiveGraphics = Graphics.FromImage(ShadowBmp);
            break;
          }
        default:
          {
            ActiveGraphics = ExternalGraphics;
            break;
          }
      }
    }

    protected void ReleaseGraphics()
    {
      switch (RenderTarget)
      {
        case ProcessingContainerRenderTarget.Screen:
          {
            ActiveGraphics.Dispose();
            break;
          }
      }
    }

    public virtual void Transform()
    {
    }

    public virtual void Arrange(ProcessContainerSlice Slice)
    { }

    /// <summary>
    /// Always runs Render in Measure mode, which computes the scroll area and clamps the scroll
    /// offsets without drawing anything.
    /// </summary>
    public void Measure(ProcessContainerSlice Slice, int iMode = (int)ContainerProcessMode.Measure)
    {
      Render(Slice, (int)ContainerProcessMode.Measure);
    }

    /// <summary>
    /// Subclass hook, reached only after the early exits for an invalid transformation, a slice
    /// error in Paint and an empty element list.
    /// </summary>
    protected virtual void PreRender(ProcessContainerSlice Slice, ContainerProcessMode Mode)
    {
    }

    /// <summary>
    /// Skipped whenever Render returns early, so subclasses cannot rely on it after every
    /// PreRender-less pass.
    /// </summary>
    protected virtual void PostRender(ProcessContainerSlice Slice, ContainerProcessMode Mode)
    {
    }

    protected virtual string GetErrorMessage(ProcessContainerSlice Slice)
    {
      return "FFFFFFFUUUUUUUUU";
    }

    /// <summary>
    /// Called only in Paint mode for elements that pass the visibility test. Focused compares the
    /// loop position, not the wrapped element index, with the active slice's focused index.
    /// </summary>
    protected virtual void DrawElement(ProcessContainerSlice BaseSlice, ProcessingContainerElement Element, bool Focused)
    {
    }

    /// <summary>
    /// Paint uses the scroll area width and height left by the last Measure, so a Measure must come
    /// first. Without it, the layout and culling work against a stale or zero area.
    /// </summary>
    internal void Render(ProcessContainerSlice Slice, int iMode = (int)ContainerProcessMode.Paint)
    {
      ContainerProcessMode Mode = (ContainerProcessMode)iMode;
      try
      {
        CaptureGraphics();

        if (Mode == ContainerProcessMode.Measure)
        {
          // Measure starts from a zero scroll area so the totals computed below are fresh.
          Slice.ScrollAreaWidth = 0;
          Slice.ScrollAreaHeight = 0;
        }

        int AreaWidth, AreaHeight;
        // Measure wraps rows against the client width, while Paint wraps against the measured
        // scroll width; the two produce the same rows only when those widths agree.
        if (Mode == ContainerProcessMode.Measure)
        {
          AreaWidth = ClientRectangle.Width;
          AreaHeight = ClientRectangle.Height;
          GlobalAreaRightMax = 0;
          GlobalAreaBottomMax = 0;
        }
        else
        {
          AreaWidth = Slice.ScrollAreaWidth;
          AreaHeight = Slice.ScrollAreaHeight;
          GlobalAreaRightMax = AreaWidth - GlobalAreaRightOffset;
          GlobalAreaBottomMax = AreaHeight - GlobalAreaBottomOffset;
        }

        // Draw Background
        if (Mode == ContainerProcessMode.Paint && AppearPar != null)
        {
          using (SolidBrush Brush = new SolidBrush(AppearPar.BackColor.ToColor()))
          {
            TransparentColor = AppearPar.BackColor.ToColor();
            Rectangle r;
            // On screen the whole client rectangle of the shadow bitmap is cleared; an external
            // bitmap is cleared over the slice's scroll area instead.
            switch (RenderTarget)
            {
              case ProcessingContainerRenderTarget.Screen:
                {
                  r = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
                  break;
                }
              default:
                {
                  r = Slice.GetScrollArea();
                  break;
                }
            }
            ActiveGraphics.FillRectangle(Brush, r);
          }
        }

        // The finally block still releases the graphics and refreshes the control on this early
        // return.
        if (TransformationValid == false)
        {
          return;
        }

        // Show Alert Message
        if (Mode == ContainerProcessMode.Paint && Slice.ErrorCode != EEG9ErrorCode.None)
        {
          var b = new StringBuilder();
          b.Append(GetErrorMessage(Slice));
          b.Append(" ");
          var msg = ErrorManager.GetErrorText(Slice.ErrorCode);
          b.Append(msg);
          RenderErrorMessage(ActiveGraphics, b.ToString());
          ReleaseGraphics();
          this.Refresh();
          return;
        }

        // An empty element list leaves only the background; PreRender and PostRender are not
        // called.
        if (Slice.ElementList.Count == 0)
        {
          return;
        }

        PreRender(Slice, Mode);

        // Overall Magnification
        if (Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0)
        {
          GlobalAreaTopOffset += 2 * 20;
        }

        // Cursor for flow-placed elements: GridX is the next column and GridY the current row.
        // Cols records the widest row seen, in cells.
        int GridX = 0;
        bool NewLineEntered = false;
        int GridY = 0;
        if (GridYMax >= 0)
        {
          GridY = GridYMax + 1;
        }

        int Cols = 0;

        // VirtualElementListCount can exceed the real element count; the extra positions reuse
        // elements cyclically.
        for (int i = 0; i < Slice.VirtualElementListCount; i++)
        {
          int Index = i;

          // Magnification
          if (Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0)
          {
            if (Slice.Pars.MagnifiedElementIndex >= 0 && Slice.Pars.MagnifiedElementIndex < Slice.VirtualElementListCount)
            {
              Index = Slice.Pars.MagnifiedElementIndex;
            }
            else
            {
              Slice.Pars.ActiveSubViewModePars.MagnifyDepth = 0;
            }
          }

          ProcessingContainerElement element = null;
          // Positions past the element count wrap around, so with 4 elements virtual position 6
          // draws element 2.
          if (Index >= 0 && Index < Slice.ElementCount)
          {
            element = Slice.ElementList[Index];
          }
          else
          {
            element = Slice.ElementList[Index % Slice.ElementList.Count];
          }

          System.Drawing.RectangleF Rect = new System.Drawing.RectangleF();
          Rect.Width = Slice.Pars.ActiveSubViewModePars.ElementBodySize.Width;
          Rect.Height = Slice.Pars.ActiveSubViewModePars.ElementBodySize.Height;

          int RectGridX = element.GridXIndex;
          int RectGridY = element.GridYIndex;

          // A magnified element is always placed in the top-left cell.
          if (Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0)
          {
            RectGridX = 0;
            RectGridY = 0;
          }
          // GridXIndex -1 means flow placement at the cursor with wrapping; any other value fixes
          // the cell from the stored X and Y grid indices.
          bool DynamicX = (RectGridX == -1);

          if (DynamicX == true)
          {
            // Example: with a width of 100 and a left margin of 20, column 3 starts at X 320.
            // MaxX, the wrap limit, never falls below the widest extent already recorded.
            Rect.X = (GridX) * Rect.Width + GlobalAreaLeftOffset;
            int MaxX = AreaWidth - GlobalAreaRightOffset;
            if (MaxX < GlobalAreaRightMax)
            {
              MaxX = GlobalAreaRightMax;
            }
            // new line detection
            if (GridX > 0)
            {
              if (Rect.Right > MaxX || element.NewLine)
              {
                if (GridX > Cols)
                {
                  Cols = GridX;
                }
                GridX = 0;
                GridY++;
                Rect.X = GridX * Rect.Width + GlobalAreaLeftOffset;
                NewLineEntered = true;
              }
            }
            element.LeftSide = GridX == 0;
            GridX++;

            if (GridX > Cols)
            {
              Cols = GridX;
            }

            Rect.Y = GridY * Rect.Height + GlobalAreaTopOffset;
          }
          else
          {
            Rect.X = RectGridX * Rect.Width + GlobalAreaLeftOffset;
            Rect.Y = RectGridY * Rect.Height + GlobalAreaTopOffset;
            element.LeftSide = RectGridX == 0;
          }

          // Extents are rounded up to whole pixels so the scroll area always covers fractional
          // cell edges.
          if (Mode == ContainerProcessMode.Measure)
          {
            if (Rect.Right > GlobalAreaRightMax)
            {
              GlobalAreaRightMax = CommonProc.CeilUp(Rect.Right);
            }
            if (Rect.Bottom > GlobalAreaBottomMax)
            {
              GlobalAreaBottomMax = CommonProc.CeilUp(Rect.Bottom);
            }
          }


          if (Mode == ContainerProcessMode.Paint)
          {
            // Converts layout coordinates to view coordinates by subtracting the scroll offsets.
            Rect.X = Rect.X - Slice.ScrollAreaLeft;
            Rect.Y = Rect.Y - Slice.ScrollAreaTop;

            // Both rectangles are floored and widened by one pixel. The private rectangle is a
            // sub-area defined relative to the element's top-left corner and is moved here to the
            // element's position.
            element.BodyRect = new Rectangle(CommonProc.FloorDown(Rect.Left), CommonProc.FloorDown(Rect.Top), CommonProc.FloorDown(Rect.Width) + 1, CommonProc.FloorDown(Rect.Height) + 1);
            element.PrivateRect = new Rectangle(CommonProc.FloorDown(Slice.Pars.ActiveSubViewModePars.PrivateRect.Left)
              , CommonProc.FloorDown(Slice.Pars.ActiveSubViewModePars.PrivateRect.Top)
              , CommonProc.FloorDown(Slice.Pars.ActiveSubViewModePars.PrivateRect.Width) + 1
              , CommonProc.FloorDown(Slice.Pars.ActiveSubViewModePars.PrivateRect.Height) + 1);
            element.PrivateRect.X = element.PrivateRect.X + CommonProc.FloorDown(Rect.Left);
            element.PrivateRect.Y = element.PrivateRect.Y + CommonProc.FloorDown(Rect.Top);


            // Magnified elements are always drawn. Others are drawn only when they intersect the
            // control bounds on screen, or the scroll area size when the target is an external
            // bitmap.
            element.Visible = Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0;
            if (element.Visible == false)
            {
              if (RenderTarget == ProcessingContainerRenderTarget.Screen)
              {
                if (Rect.Left < this.Width
                 && Rect.Right > 0
                 && Rect.Top < this.Height
                 && Rect.Bottom > 0)
                {
                  element.Visible = true;
                }
              }
              else
              {
                if (Rect.Left < Slice.ScrollAreaWidth
                 && Rect.Right > 0
                 && Rect.Top < Slice.ScrollAreaHeight
                 && Rect.Bottom > 0)
                {
                  element.Visible = true;
                }
              }
            }

            if (element.Visible)
            {
              bool Focused = (ActiveSlice.FocusedElementIndex == i);
              DrawElement(Slice, element, Focused);
            }
          }

          // Magnify mode handles a single cell. In uniform fill, Measure stops after the first
          // wrap because Cols already gives the column count.
          if (Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0
            || (Mode == ContainerProcessMode.Measure
            && Slice.UniformFill
            && NewLineEntered != false))
          {
            break;
          }
        }

        if (Mode == ContainerProcessMode.Measure)
        {
          // Free layout sizes the area from the measured extents plus the right and bottom
          // margins.
          if (Slice.UniformFill == false)
          {
            Slice.ScrollAreaWidth = GlobalAreaRightMax + GlobalAreaRightOffset;
            Slice.ScrollAreaHeight = GlobalAreaBottomMax + GlobalAreaBottomOffset;
          }
          else
          {
            int ColumnCount;
            int RowCount;

            ColumnCount = Cols;

            if (ColumnCount > 0 && Slice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
            {
              RowCount = Slice.VirtualElementListCount / ColumnCount;
              if (Slice.VirtualElementListCount % ColumnCount > 0)
              {
                RowCount++;
              }
            }
            else
            {
              RowCount = 1;
              ColumnCount = 1;
            }

            Slice.ScrollAreaWidth = CommonProc.CeilUp(
              GlobalAreaLeftOffset +
              ColumnCount * Slice.Pars.ActiveSubViewModePars.ElementBodySize.Width +
              GlobalAreaRightOffset);

            Slice.ScrollAreaHeight = CommonProc.CeilUp(
              GlobalAreaTopOffset +
              RowCount * Slice.Pars.ActiveSubViewModePars.ElementBodySize.Height +
              GlobalAreaBottomOffset);

            Slice.ColCount = ColumnCount;
          }

          // Keeps the view inside the scroll area: with a height of 800, a view of 600 and a top
          // of 300, the top becomes 200. An area smaller than the view resets the offset to 0.
          if (Slice.ScrollAreaTop + AreaHeight > Slice.ScrollAreaHeight)
          {
            Slice.ScrollAreaTop = Slice.ScrollAreaHeight - AreaHeight;
          }

          if (Slice.ScrollAreaHeight < AreaHeight)
          {
            Slice.ScrollAreaTop = 0;
          }

          if (Slice.ScrollAreaLeft + AreaWidth > Slice.ScrollAreaWidth)
          {
            Slice.ScrollAreaLeft = Slice.ScrollAreaWidth - AreaWidth;
          }

          if (Slice.ScrollAreaWidth < AreaWidth)
          {
            Slice.ScrollAreaLeft = 0;
          }

          // An error on the active slice collapses the measured slice's scroll area and offsets to
          // zero.
          if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
          {
            Slice.ScrollAreaLeft = 0;
            Slice.ScrollAreaTop = 0;
            Slice.ScrollAreaWidth = 0;
            Slice.ScrollAreaHeight = 0;
          }
        }

        PostRender(Slice, Mode);
      }
      finally
      {
        // In Paint mode, Refresh makes OnPaint copy the updated shadow bitmap onto the control.
        ReleaseGraphics();
        if (Mode == ContainerProcessMode.Paint)
        {
          Refresh();
        }
      }
    }

    /// <summary>
    /// Left empty so nothing is erased before OnPaint covers the control with the shadow bitmap.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.DrawImageUnscaled(ShadowBmp, 0, 0);
    }

    public virtual string GetSubViewModeDescription()
    {
      return "";
    }

    public virtual StringBuilder GetTextPresentation(int Mode)
    {
      return null;
    }

    /// <summary>
    /// Returns false when there is no active slice or the bitmap can't be created. Returns true
    /// with a null bitmap when the slice has no elements.
    /// </summary>
    public virtual bool GetPicturePresentation(ref Bitmap Bmp)
    {
      if (ActiveSlice == null)
      {
        return false;
      }

      if (ActiveSlice.ElementList.Count == 0)
      {
        Bmp = null;
        return true;
      }

      Rectangle ScrollArea;
      ScrollArea = ActiveSlice.GetScrollArea();

      try
      {
        GraphicUtility.CreateBitmapDelicate(ref Bmp, ScrollArea.Width, ScrollArea.Height, PixelFormat.Format32bppArgb);
      }
      catch (Exception)
      {
        Bmp = null;
        return false;
      }

      RenderTarget = ProcessingContainerRenderTarget.ExternalBitmap;
      ExternalGraphics = Graphics.FromImage(Bmp);

      // Moves the scroll origin to 0,0 with the full scroll size so every element lands inside the
      // bitmap and passes culling. The original area and the Screen target are restored
      // afterwards.
      ActiveSlice.SetScrollArea(new Rectangle(0, 0, ScrollArea.Width, ScrollArea.Height));
      ActiveSlice.FirstVisibleRow = 0;
      Render(ActiveSlice, (int)ContainerProcessMode.Paint);
      ActiveSlice.SetScrollArea(ScrollArea);

      RenderTarget = ProcessingContainerRenderTarget.Screen;
      ExternalGraphics.Dispose();
      ExternalGraphics = null;
      return true;
    }

    /// <summary>
    /// Has no effect unless magnify is enabled. Depth 0 returns to standard scrolling, and any
    /// other depth switches to horizontal scrolling. It records the magnified element and layer,
    /// then asks listeners to recompute scrolling and refresh the selectors.
    /// </summary>
    protected virtual void SwitchMagnifyDepth(int Depth, int ElementIndex = -1, int ElementLayerIndex = -1)
    {
      if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyEnabled)
      {
        ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth = Depth;
        ActiveSlice.ScrollAreaMode = Depth == 0 ? (int)ContainerScrollAreaMode.Standard : (int)ContainerScrollAreaMode.Horizontal;
        ActiveSlice.Pars.MagnifiedElementIndex = ElementIndex;
        ActiveSlice.Pars.MagnifiedElementLayerIndex = ElementLayerIndex;
        FireComplexUpdate(ProcUpdateMode.Manual | ProcUpdateMode.HScrolling | ProcUpdateMode.VScrolling | ProcUpdateMode.Magnified);
        FireUpdateSelectors(SelectorScope.VerticalAllScales);
      }

    }

    public virtual void ChangeVisualFactor(VisualFactorType FactorType, int iFactorInc)
    {
    }

    /// <summary>
    /// Leaves magnify mode with element and layer indexes reset to -1.
    /// </summary>
    protected void OnButtonCloseMagnifyMode_Click(object sender, EventArgs e)
    {
      SwitchMagnifyDepth(0);
    }

    /// <summary>
    /// Each Fire method raises its event only when handlers are attached, passing the mode, scope
    /// or rectangle as the event argument.
    /// </summary>
    public event ParametricEventHandler EventComplexUpdate;
    public void FireComplexUpdate(ProcUpdateMode mode)
    {
      if (this.EventComplexUpdate != null)
      {
        this.EventComplexUpdate(this, new ParametricEventArgs((int)mode));
      }
    }
    public event ParametricEventHandler EventUpdateSelectors;
    internal void FireUpdateSelectors(SelectorScope Scope)
    {
      if (this.EventUpdateSelectors != null)
      {
        this.EventUpdateSelectors(this, new ParametricEventArgs((int)Scope));
      }
    }
    public event ParametricEventHandler EventContextMenu;
    public void FireContextMenu()
    {
      if (this.EventContextMenu != null)
      {
        this.EventContextMenu(this, new ParametricEventArgs(0));
      }
    }
    public event TransferRectEventHandler EventPastePicture;
    public void FirePastePicture(Rectangle Rect)
    {
      if (this.EventPastePicture != null)
      {
        this.EventPastePicture(this, new TransferRectEventArgs(Rect));
      }
    }
  }
}
