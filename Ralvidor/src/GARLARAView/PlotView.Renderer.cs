/*
 * Builds the renderer backend chosen by a RendererType and derives the areas it draws into. It
 * also works out the vertical placement of each sequence, the horizontal scroll range and the
 * telescope bounds that enlarge the virtual vertical area, and it draws the gain scale mark.
 * CreateRenderer swaps renderers under RendererLock and hands setup to Initialize_Renderer, which
 * sets DPI, line width and back buffer size before creating the engine. RecalculateProperties runs
 * the layout chain in a fixed order while graphic context 0 is captured, because each step reads
 * values the one before it wrote. Scroll requests go through a DelayedQueue whose callback posts a
 * Render back to the synchronization context captured at creation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Render;
using Ralvidor.Win32API;

namespace Ralvidor.GARLARAView
{
    public partial class PlotView : UserControl
    {
        /// <summary>
        /// Draws an L-shaped calibration mark 10 mm wide and 10 mm tall whose bottom edge sits at
        /// GetFillBottom(), and puts the current gain text next to it. The mark's right edge is 2 ×
        /// 10 mm to the left of BackArea.Left + ScaleMarkAreaWidth.
        /// </summary>
        public void DrawScaleMark()
        {
            // A ScaleMarkAreaWidth of -1 means no mark area is reserved, so nothing is drawn.
            if (this.ScaleMarkAreaWidth == -1)
            {
                return;
            }
            int Top = GetFillBottom();
            // Pixels per 10 mm at the corrected DPI, found as dpi × 10 / 25.4. At 96 dpi this is
            // about 37.8, which floors to a 37-pixel side for the mark.
            double Density = (double)Renderer.CorrectedDpiY * 10.0 / 25.4f;
            double DensityX = (double)this.Renderer.CorrectedDpiX * 10.0 / 25.4f;
            Rectangle ScaleMark = new Rectangle(
                Renderer.BackArea.Left + this.ScaleMarkAreaWidth - (int)(DensityX * 2.0),
                CommonProc.FloorDown((double)Top - Density),
                CommonProc.FloorDown(DensityX),
                CommonProc.FloorDown(Density)
            );
            Renderer.SetPen(GraphicUtility.COLOR_BLACK, ColorCombinationMode.Uniform, PenLineStyle.Solid);
            Renderer.LineV(ScaleMark.Right, ScaleMark.Top, ScaleMark.Bottom);
            Renderer.LineV(ScaleMark.Right - 1, ScaleMark.Top, ScaleMark.Bottom);
            Renderer.LineV(ScaleMark.Right + 1, ScaleMark.Top, ScaleMark.Bottom);
            Renderer.LineH(ScaleMark.Left, ScaleMark.Right, ScaleMark.Bottom);
            Renderer.LineH(ScaleMark.Left, ScaleMark.Right, ScaleMark.Bottom - 1);
            Renderer.LineH(ScaleMark.Left, ScaleMark.Right, ScaleMark.Bottom + 1);
            // Short end ticks, each Width / 10 long (3 px for a 37-px mark): one at the top runs
            // left from the right edge, and one at the left end rises from the bottom.
            Renderer.LineH(ScaleMark.Right, ScaleMark.Right - ScaleMark.Width / 10, ScaleMark.Top);
            Renderer.LineV(ScaleMark.Left, ScaleMark.Bottom, ScaleMark.Bottom - ScaleMark.Width / 10);

            // The gain is shown in microvolts only when the vertical scale interface is set to
            // microvolts; every other mode uses percent.
            MeasureUnits ConvUnit = SysPar.VertScaleInterface ==
                VerticalScaleInteractionMode.Microvolts ? MeasureUnits.Microvolts : MeasureUnits.Percent;

            // The label always shows the gain of group 0 of the active view, whatever gains the
            // individual sequences have.
            String Gain = CommonProc.ShowGain
            (
                ((ViewComposite)(Compound.SessionLink.ActiveView)).GroupManager.GetGroup(0, true).Gain,
                ConvUnit
            );

            // Only the font family of the first stamp font is used. The size is fixed at 10, which
            // System.Drawing.Font reads as points.
            StampFontDescription Font = Renderer.Stamp[0];
            double FontHeight = 10.0;
            using (Font FontObject = new Font(Font.FontObject.FontFamily, (int)FontHeight))
            {
                // The label background takes the first style element's color. When printing
                // without a colored background it becomes white, so the black text and border stay
                // readable on paper.
                Color TextColor = PlotPar.Style.Element[0].Col.ToColor();
                if(Renderer.PlatformType == RendererType.Print && !this.PrintPar.ColorBackground)
                {
                    TextColor = Color.White;
                }
                if (this.Renderer.PlatformType == RendererType.Print)
                {
                    // On print, drawing goes straight to GraphicsOverride with a clip set to
                    // BackArea. Context 0 is released first and captured again at the end, so the
                    // renderer holds it on return just as before.
                    this.Renderer.ReleaseGraphicContext(0);
                    using (var clip = new System.Drawing.Region(this.Renderer.BackArea))
                        this.Renderer.GraphicsOverride.Clip = clip;
                    SizeF TextSize = Renderer.GraphicsOverride.MeasureString(Gain, FontObject);
                    // The label's right edge sits Width / 5 to the left of the mark's right edge,
                    // and the label is centred vertically in the 10 mm height. With Density 37.8
                    // and text 15 px high, the top is ScaleMark.Top + 11.
                    Rectangle TextArea = new Rectangle(
                        ScaleMark.Right - (int)TextSize.Width - ScaleMark.Width / 5,
                        (int)(ScaleMark.Top + (Density - TextSize.Height) / 2),
                        (int)TextSize.Width,
                        (int)TextSize.Height
                    );
                    using (SolidBrush Back = new SolidBrush(TextColor))
                    {
                        using (SolidBrush Fore = new SolidBrush(Color.Black))
                        {
                            Renderer.GraphicsOverride.FillRectangle(Back, TextArea);
                            Renderer.GraphicsOverride.DrawString(Gain, FontObject, Fore, new Point(TextArea.Left, TextArea.Top));
                        }
                    }
                    using (Pen DrawPen = new Pen(Color.Black))
                    {
                        // The border is Width-1 by Height-1 because DrawRectangle covers one pixel
                        // more than its size. This keeps the outline inside the filled area.
                        Renderer.GraphicsOverride.DrawRectangle(DrawPen, TextArea.Left, TextArea.Top, TextArea.Width-1, TextArea.Height-1);
                    }
                    Renderer.GraphicsOverride.ResetClip();
                    this.Renderer.CaptureGraphicContext(0);
                }
                else
                {
                    // On screen renderers the label is first drawn into an offscreen bitmap and
                    // then handed over through the renderer's own graphic resource API. This path
                    // does not draw through GraphicsOverride.
                    SizeF TextSize = Renderer.GraphicsOverride.MeasureString(Gain, FontObject);
                    Rectangle TextArea = new Rectangle(
                        ScaleMark.Right - (int)TextSize.Width - ScaleMark.Width / 5,
                        (int)(ScaleMark.Top + (Density - TextSize.Height) / 2),
                        (int)TextSize.Width,
                        (int)TextSize.Height
                    );
                    using (Bitmap BMP = new Bitmap((int)TextSize.Width, (int)TextSize.Height))
                    {
                        using (Graphics g = Graphics.FromImage(BMP))
                        {
                            using (SolidBrush Back = new SolidBrush(TextColor))
                            {
                                using (SolidBrush Fore = new SolidBrush(Color.Black))
                                {
                                    g.FillRectangle(Back, 0, 0, TextArea.Width, TextArea.Height);
                                    g.DrawString(Gain, FontObject, Fore, new Point(0, 0));
                                }
                            }
                            using (Pen DrawPen = new Pen(Color.Black))
                            {
                                g.DrawRectangle(DrawPen, 0, 0, TextArea.Width-1, TextArea.Height-1);
                            }
                            g.Dispose();
                            // The resource is created from the finished bitmap, pasted with its
                            // top-left corner at the label position, and destroyed again before
                            // the bitmap is disposed.
                            GraphicResource Resource = Renderer.CreateGraphicResource(BMP);
                            Renderer.PasteGraphicResource(Resource, TextArea.Left, TextArea.Top);
                            Renderer.DestroyGraphicResource(Resource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Null when no renderer exists. A Ready state is downgraded to WorkingAreaInvalid
        /// when the renderer reports that its working size no longer fits this control; every other
        /// state passes through unchanged.
        /// </summary>
        public RendererState GetRendererState()
        {
            RendererState State = RendererState.Null;
            if (Renderer != null)
            {
                State = Renderer.GetState_();
            }

            if (State == RendererState.Ready)
            {
                if (!Renderer.WorkingSizeValid(this))
                {
                    return RendererState.WorkingAreaInvalid;
                }
            }
            return State;
        }

        #region Renderer_Banal
        /// <summary>
        /// These factory helpers only assign the Renderer field. Engine setup happens afterwards in
        /// Initialize_Renderer.
        /// </summary>
        private void CreateDCRenderer ()
        {
            Renderer = new RendererDC ();
        }
        private void CreateFrameRenderer ()
        {
            Renderer = new RendererFrame ();
        }

        private void CreateGDIPlusRenderer ()
        {
            Renderer = new RendererGDIPlus ();
        }

        private void CreateXNARenderer ()
        {
            Renderer = new RendererXNA ();
        }

        /// <summary>
        /// Only SlimDX9 and SlimDX9Ex assign a renderer here; any other type leaves Renderer as it
        /// was. CreateRenderer only calls this helper with those two types.
        /// </summary>
        private void CreateSlimDXRenderer (RendererType rendererType)
        {
            if (rendererType == RendererType.SlimDX9Ex)
            {
                Renderer = new RendererSlimDX9Ex();
            }
            else if (rendererType == RendererType.SlimDX9)
            {
                Renderer = new RendererSlimDX9();
            }
        }

        private void CreateSharpDX11Renderer()
        {
            Renderer = new RendererSharpDX11Light();
        }

        private void CreatePrintRenderer ()
        {
            Renderer = new RendererPrint ();
        }
        #endregion

        #region Renderer
        #region Renderer_Descriptor

        /// <summary>
        /// Replaces any existing renderer with one of the requested type and initializes it while
        /// holding RendererLock; Active stays false for the whole swap. Returns true on success. On
        /// failure the partly built renderer is destroyed and Renderer set to null. If
        /// GenerateException is set, an encoded exception is raised; otherwise the method returns
        /// false.
        /// </summary>
        public bool CreateRenderer(RendererType rendererType, Graphics GraphicsOverride = null, bool GenerateException = true)
        {
            bool IsSuccess = false;
            lock (RendererLock)
            {
                Active = false;
                try
                {
                    // The old renderer's engine is destroyed before the new one is built, so the
                    // two never exist together.
                    if (Renderer != null)
                    {
                        DestroyRenderer();
                        GC.Collect();
                    }

                    switch (rendererType)
                    {
                        case RendererType.GDI:
                            CreateDCRenderer();
                            break;
                        case RendererType.GDIPlus:
                            CreateGDIPlusRenderer();
                            break;
                        case RendererType.XNA:
                            CreateXNARenderer();
                            break;
                        case RendererType.SlimDX9:
                        case RendererType.SlimDX9Ex:
                            CreateSlimDXRenderer(rendererType);
                            break;
                        case RendererType.Print:
                            CreatePrintRenderer();
                            break;
                        case RendererType.Frame:
                            CreateFrameRenderer();
                            break;
                        case RendererType.HighBit:
                            Renderer = new RendererHighBit();
                            break;
                        case RendererType.SharpDX11:
                            CreateSharpDX11Renderer();
                            break;
                        case RendererType.Debug:
                            Renderer = new RendererDebug();
                            break;
                        case RendererType.Null:
                        default:
                            // Null and unknown types throw here. The catch below turns this into
                            // the same encoded error as a failed initialization.
                            throw new Exception("Invalid renderer type " + rendererType.ToString());
                    }

                    Initialize_Renderer(GraphicsOverride);

                    this.Active = true;
                    IsSuccess = true;
                }
                catch (Exception ex)
                {
                    // Errors during cleanup are swallowed so that the original failure is the one
                    // reported.
                    try
                    {
                        DestroyRenderer();
                    }
                    catch
                    {
                    }
                    Renderer = null;
                    if (GenerateException)
                    {
                        string Message = null;
                        EEG9ErrorCode ErrorCode = EEG9ErrorCode.EEG9EX_RENDERER_INIT_FAILED;
                        // The error code depends on the type: GDI and GDIPlus get the _1 code,
                        // Print gets PRINT_NOT_ACCEPTED, and every other type keeps the generic
                        // init-failed code.
                        if (rendererType == RendererType.GDIPlus || rendererType == RendererType.GDI)
                        {
                            ErrorCode = EEG9ErrorCode.EEG9EX_RENDERER_INIT_FAILED_1;
                        }

                        if (rendererType == RendererType.Print)
                        {
                            ErrorCode = EEG9ErrorCode.EEG9EX_PRINT_NOT_ACCEPTED;
                        }

                        // For a RendererException the message is its own text (if any), a blank
                        // line, then the renderer type and its error code. Example with an empty
                        // message: "\n\nRenderer SharpDX11 error code: <code>". Other exceptions
                        // pass their Message through unchanged.
                        RendererException RendException = ex as RendererException;
                        if (RendException != null)
                        {
                            if (!String.IsNullOrEmpty(RendException.ErrorMessage))
                            {
                                Message = RendException.ErrorMessage + "\n\n";
                            }
                            else
                            {
                                Message = "\n\n";
                            }
                            Message = Message + "Renderer " + rendererType.ToString() + " error code: <" + RendException.ErrorCode.ToString() + ">";
                        }
                        else
                        {
                            Message = ex.Message;
                        }

                        CommonProc.RaiseEncodedException((uint)ErrorCode, Message);
                    }
                }
            }
            return IsSuccess;
        }

        /// <summary>
        /// Fills RendererParameters differently for screen and print, then creates the engine, the
        /// back buffer and the stock resources in that order. UpdateWorkingArea and UpdateDPI run
        /// first so the later steps see the current size and resolution.
        /// </summary>
        private void Initialize_Renderer(Graphics GraphicsOverride = null)
        {
            RendererParameters Pars = new RendererParameters();
            this.Renderer.UpdateWorkingArea(this);
            if (Renderer.PlatformType != RendererType.Print)
            {
                Pars.Owner = this;
                double ResolutionX = 96.0;
                double ResolutionY = 96.0;

                // 96 dpi is the starting value passed by reference to the system DPI query.
                Win32.RetrieveSystemDpi(ref ResolutionX, ref ResolutionY);

                Pars.FrameSynchronization = PlotPar.VerticaSynchronization;
                Pars.LineAntialiasing = PlotPar.LineAntialiasing;
                // The watermark surface for static scale lines is enabled only on accelerated
                // renderers, and then only when PlotPar.StaticScaleLines is set.
                if (Renderer.IsAccelerated())
                {
                    Pars.WatermarkSurfaceEnabled = PlotPar.StaticScaleLines;
                }
                else
                {
                    Pars.WatermarkSurfaceEnabled = false;
                }
                Pars.MonitorFactorX = PlotPar.MonitorStretchX;
                Pars.MonitorFactorY = PlotPar.MonitorStretchY;
                Pars.ResolutionX = ResolutionX;
                Pars.ResolutionY = ResolutionY;
                Renderer.UpdateDPI(Pars);

                Pars.LineWidth = 1;
                Pars.GraphicsOverride = null;
                // The screen back buffer size comes from the renderer for ResolutionMax.
                Pars.BackBufferSize = Renderer.GetScreenBackBufferSize(ResolutionMax, Pars.MarginMin);
                if (this.FrameSize != Size.Empty)
                {
                    // A fixed FrameSize overrides the screen back buffer size, rounded up to the
                    // next multiple of 32 above it. For example, 1000×700 becomes 1024×704; an
                    // exact multiple such as 1024 still grows to 1056.
                    Pars.BackBufferSize = new Size(((this.FrameSize.Width / 32) + 1) * 32, ((this.FrameSize.Height / 32) + 1) * 32);
                }
            }
            else
            {
                Pars.Owner = this;
                Pars.FrameSynchronization = false;
                Pars.LineAntialiasing = false;
                Pars.WatermarkSurfaceEnabled = false;
                Pars.MonitorFactorX = 0.0;
                Pars.MonitorFactorY = 0.0;
                Pars.ResolutionX = PrintPar.PageResolutionX;
                Pars.ResolutionY = PrintPar.PageResolutionY;
                Renderer.UpdateDPI(Pars);

                Pars.LineWidth = 1;
                // Print line width scales with the smaller page resolution relative to 300 dpi. At
                // 600×600 the ratio is 2, so Thin1 gives 2, Thin2 gives 1, Thick1 gives 3 and
                // Thick2 gives 4.
                double ResRatio = (double)((Pars.ResolutionX > Pars.ResolutionY) ? Pars.ResolutionY : Pars.ResolutionX) / 300.0;
                switch (PrintPar.LineWidthMode)
                {
                    case LineWidthPrintMode.Thin1:
                    default:
                        Pars.LineWidth = CommonProc.FloorDown(ResRatio);
                        break;
                    case LineWidthPrintMode.Thin2:
                        Pars.LineWidth = CommonProc.FloorDown(ResRatio / 2.0);
                        break;
                    case LineWidthPrintMode.Thick1:
                        Pars.LineWidth = CommonProc.FloorDown(ResRatio * 3.0 / 2.0);
                        break;
                    case LineWidthPrintMode.Thick2:
                        Pars.LineWidth = CommonProc.FloorDown(ResRatio * 2.0);
                        break;
                }

                // At low resolutions the floor can reach 0 (for example Thin2 at 300 dpi gives
                // 0.5, which floors to 0), so the width is raised to at least one pixel.
                if (Pars.LineWidth < 1)
                {
                    Pars.LineWidth = 1;
                }
                // Print draws through the caller's Graphics, so only a minimal 10×10 back buffer
                // is requested.
                Pars.GraphicsOverride = GraphicsOverride;
                Pars.BackBufferSize = new Size(10, 10);
            }
            Renderer.CreateEngine(Pars);
            Renderer.CreateBackBuffer();
            CreateStockGraphicResources();
        }
        /// <summary>
        /// Destroys the engine and clears Renderer; does nothing when no renderer exists.
        /// </summary>
        public void DestroyRenderer()
        {
            if (Renderer != null)
            {
                Renderer.DestroyEngine();
                Renderer = null;
            }
        }

        /// <summary>
        /// Sets BackArea and ViewArea for the current platform and publishes the view width to the
        /// session parameters; it returns early when no session is linked. For Frame and on-screen
        /// renderers, a target size of zero or less leaves both areas as they were.
        /// </summary>
        public void UpdateAreas()
        {
            if (Compound.SessionLink == null)
            {
                return;
            }
            switch (Renderer.PlatformType)
            {
                case RendererType.Print:
                    // On print the back area is the page's PrintArea, and the view area has the
                    // same size with its origin at 0,0.
                    Renderer.BackArea = PrintArea;
                    Renderer.ViewArea = new Rectangle(0, 0, PrintArea.Width, PrintArea.Height);
                    break;
                case RendererType.Frame:
                    {
                        Size targetSize = this.FrameSize;
                        if (targetSize.Width > 0 && targetSize.Height > 0)
                        {
                            Renderer.ViewArea = new Rectangle(0, 0, targetSize.Width, targetSize.Height);
                            Renderer.BackArea.Height = targetSize.Height;
                            Renderer.BackArea.Width = Renderer.BackBufferArea.Width;
                            // The back area starts at the renderer's safety shift plus 10 pixels,
                            // and its width is first set to the whole back buffer width.
                            Renderer.BackArea.X = Renderer.BackAreaSafetyShift + 10;
                        }
                        break;
                    }
                case RendererType.Debug:
                    // The Debug renderer uses fixed rectangles, taking only the height from the
                    // control.
                    Renderer.BackArea = new Rectangle(100, 0, 267, ClientSize.Height);
                    Renderer.ViewArea = new Rectangle(50, 0, 179, ClientSize.Height);
                    break;
                default:
                    {
                        Rectangle rc = base.ClientRectangle;
                        Size targetSize = rc.Size;
                        if (targetSize.Width > 0 && targetSize.Height > 0)
                        {
                            Renderer.ViewArea = new Rectangle(0, 0, targetSize.Width, targetSize.Height);
                            Renderer.BackArea.Height = targetSize.Height;
                            Renderer.BackArea.Width = Renderer.BackBufferArea.Width;
                            Renderer.BackArea.X = Renderer.BackAreaSafetyShift + 10;
                        }
                        // While input runs in WaveTrace mode the back area is exactly as wide as
                        // the view. Otherwise it reaches from its left edge to the end of the back
                        // buffer.
                        if (Compound.SessionLink.Parameters.Inputing && PlotPar.InputScrollMode == DataPlotInputScrollMode.WaveTrace)
                        {
                            Renderer.BackArea.Width = Renderer.ViewArea.Width;
                        }
                        else
                        {
                            Renderer.BackArea.Width = Renderer.BackBufferArea.Width - Renderer.BackArea.Left;
                        }

                        break;
                    }
            }
            // UpdateHorizontalBounds later reads this published width when it computes each race's
            // time stretch.
            Compound.SessionLink.Parameters.ViewAreaWidth = Renderer.ViewArea.Width;
        }

        /// <summary>
        /// Builds a clip rectangle that leaves out the seconds band at the top and the footer band
        /// at the bottom, but only when one of these elements has Mode 2. RecalculateVerticalShifts
        /// reserves band heights for any Mode above 0. Example: back height 500 with both bands of
        /// 18 gives a clip from Top+18 that is 464 high. Width and height never go below 1.
        /// </summary>
        internal void UpdateClipArea()
        {
            bool IsSecondsActive = PlotPar.Style.Element[(int)DataPlotElementType.SecondsMark].Mode == 2;
            bool IsFooterActive = PlotPar.Style.Element[(int)DataPlotElementType.FooterArea].Mode == 2;
            if ((IsSecondsActive || IsFooterActive))
            {
                int SecondsHeight = 0;
                if (IsSecondsActive)
                {
                    SecondsHeight = BackAreaSecondsHeight;
                }
                int FooterHeight = 0;
                if (IsFooterActive)
                {
                    FooterHeight = BackAreaFooterHeight;
                }
                int ClipAreaWidth = Renderer.BackArea.Width;
                if (ClipAreaWidth <= 0)
                {
                    ClipAreaWidth = 1;
                }
                int ClipAreaHeight = Renderer.BackArea.Height - SecondsHeight - FooterHeight;
                if (ClipAreaHeight <= 0)
                {
                    ClipAreaHeight = 1;
                }
                Renderer.ClipArea = new Rectangle(
                    Renderer.BackArea.Left,
                    Renderer.BackArea.Top + SecondsHeight,
                    ClipAreaWidth,
                    ClipAreaHeight
                );
            }
            else
            {
                Renderer.ClipArea = Rectangle.Empty;
            }
        }

        /// <summary>
        /// The order matters. UpdateAreas sets the ViewArea height used for the vertical shifts and
        /// publishes the width that horizontal bounds need, and the clip area reads the band
        /// heights set by the vertical shifts. Graphic context 0 is held for the whole chain. The
        /// method does nothing without a renderer.
        /// </summary>
        public void RecalculateProperties()
        {
            if(this.Renderer == null)
            {
                return;
            }
            this.Renderer.CaptureGraphicContext(0);
            UpdateAreas();
            RecalculateVerticalShifts(Renderer.ViewArea.Height);
            UpdateHorizontalBounds();
            Recalculate_ScaleLayout();
            UpdateClipArea();
            this.Renderer.ReleaseGraphicContext(0);
        }

        /// <summary>
        /// The band height is the first stamp font's symbol height plus 2, or 16 when no stamp font
        /// is loaded.
        /// </summary>
        private int GetExtendedSymbolHeight()
        {
            int Delta = 16;
            if (Renderer.Stamp != null && Renderer.Stamp.Count > 0)
            {
                StampFontDescription Font = Renderer.Stamp[0];
                Delta = Font.SymbolHeight + 2;
            }
            return Delta;
        }
        /// <summary>
        /// Sets the seconds and footer band heights and the top and bottom margins from the target
        /// view height, then refreshes the virtual area and the per-sequence bounds that depend on
        /// them.
        /// </summary>
        internal void RecalculateVerticalShifts(int TargetViewAreaHeight)
        {
            int Delta = GetExtendedSymbolHeight();
            BackAreaSecondsHeight = (PlotPar.Style.Element[(int)DataPlotElementType.SecondsMark].Mode > 0 ? Delta : 0);
            BackAreaFooterHeight = (PlotPar.Style.Element[(int)DataPlotElementType.FooterArea].Mode > 0 ? Delta : 0);

            // Without a seconds band the top margin is DataTopShiftPercentWithoutSeconds percent
            // of the height. With a band it is the band height plus 1.5 %. Example: height 600 and
            // band 18 give 18 + 9 = 27.
            if (BackAreaSecondsHeight == 0)
            {
                BackAreaComplexTopShift = CommonProc.FloorDown(BackAreaSecondsHeight + TargetViewAreaHeight * DataTopShiftPercentWithoutSeconds / 100.0);
            }
            else
            {
                BackAreaComplexTopShift = CommonProc.FloorDown(BackAreaSecondsHeight + TargetViewAreaHeight * 1.5 / 100.0);
            }
            BackAreaComplexBottomShift = CommonProc.FloorDown(BackAreaFooterHeight + TargetViewAreaHeight * 1.5 / 100.0);

            // The virtual area must be updated before the vertical bounds, because
            // UpdateVerticalBounds reads VirtualAreaHeight and VirtualAreaTop.
            UpdateVirtualAreaBounds();
            UpdateVerticalBounds();
        }

        /// <summary>
        /// Stacks each positioned sequence (PositionIndex other than -1) top to bottom in weight
        /// units normalized by its compound's ComplexWeight. Each one sits after the previous
        /// bottom edge plus its own gap. Sequences with index -1 keep their old values. It finishes
        /// by rebuilding the event styles.
        /// </summary>
        private void UpdateVerticalBounds()
        {
            foreach (ViewCompound di in Compound.View_List)
            {
                float PreviousWeightShiftSumm = 0.0f;
                foreach (SampleSequence ss in di.Sequences)
                {
                    if (ss.CompositeChannelLink.PositionIndex != -1)
                    {
                        ss.TopLimit = 0;
                        ss.BottomLimit = 0;

                        // Example: ComplexWeight 4, Weight 1 and WeightShift 0.5 starting from 0
                        // give a top edge of 0.125 and a bottom edge of 0.375.
                        float RealWeight = ss.Weight / di.ComplexWeight;
                        float WeightShift = ss.WeightShift / di.ComplexWeight;

                        ss.TopWeightEdge = PreviousWeightShiftSumm + WeightShift;
                        ss.BottomWeightEdge = ss.TopWeightEdge + RealWeight;

                        PreviousWeightShiftSumm = ss.BottomWeightEdge;

                        ss.GapHeight = CommonProc.CeilUp(WeightShift * VirtualAreaHeight);
                        // Weight edges become pixels by scaling with VirtualAreaHeight, adding the
                        // top margin and subtracting VirtualAreaTop. In telescope mode this moves
                        // the sequences by the scrolled offset.
                        ss.EnclosingTop = BackAreaComplexTopShift + VirtualAreaHeight * ss.TopWeightEdge - VirtualAreaTop;
                        ss.EnclosingHeight = BackAreaComplexTopShift + VirtualAreaHeight * ss.BottomWeightEdge - VirtualAreaTop - ss.EnclosingTop;

                        // When a lead is zoomed, every positioned sequence puts its zero line at
                        // the middle of the render area.
                        if (Compound.SessionLink.Parameters.ActiveLeadZoomed == 1)
                        {
                            ss.ZeroLine = GetRenderAreaHalf();
                        }
                        else
                        {
                            // Otherwise the zero line is the midpoint of the sequence's edges.
                            // Edges 0.125 and 0.375 at height 800 give 200 + top margin −
                            // VirtualAreaTop.
                            ss.ZeroLine = CommonProc.FloorDown((ss.TopWeightEdge + ss.BottomWeightEdge) * VirtualAreaHeight / 2f) + BackAreaComplexTopShift - VirtualAreaTop;
                        }
                        GainCode Gain = ((ViewComposite)(Compound.SessionLink.ActiveView)).GroupManager.GetGroup(ss.CompositeChannelLink.GroupID, true).Gain;
                        // The vertical stretch comes from the corrected DPI and the gain factor of
                        // the sequence's group. It is negated when negative polarity is drawn
                        // upward, which flips the trace.
                        ss.YStretch = GraphicUtility.GetYStretch(Renderer.CorrectedDpiY, GainCodeExtentions.GainCodeToGainFactor(Gain));
                        if (PlotPar.PolarityMinusUp)
                        {
                            ss.YStretch = -ss.YStretch;
                        }
                    }
                }
            }

            UpdateDataEventStyles();
        }
        /// <summary>
        /// Derives the event marker heights from the footer band and builds one style per event
        /// kind, each with its own fade-up height. Colors come from the plot style, each combined
        /// with a reserve value through GetColorWithReserve.
        /// </summary>
        private void UpdateDataEventStyles()
        {
            uint BackFoot = PlotPar.Style.Element[(int)DataPlotElementType.FooterBackground].Col.ToUint();
            EventBaseHeight = Ralvidor.CommonData.CommonProc.CeilUp(BackAreaFooterHeight / 2f);
            EventBaseHeightHalf = EventBaseHeight / 2;
            RecColor = GraphicUtility.GetColorWithReserve(PlotPar.Style.Element[(int)DataPlotElementType.RecordMark].Col.ToUint(), 0xFFFF0000u);
            if (Renderer.PlatformType == RendererType.GDI)
            {
                uint BackRules = GraphicUtility.GetColorWithReserve(PlotPar.Style.Element[(int)DataPlotElementType.SecondsMark].Col.ToUint(), PlotPar.Style.Element[(int)DataPlotElementType.WorkingArea].Col.ToUint());

                // On GDI the record color becomes the complement of (background XOR record color),
                // with the top byte forced to 0xFF.
                RecColor = 0xFF000000 | ~(BackRules ^ RecColor);
            }
                
            // Eight styles, indexed in the order of the switch below. The fade-up height starts at
            // the footer height and grows by ceil(footer / 6) per style. A footer of 18 gives 18,
            // 21, 24 and so on up to 39.
            eventStyle = new DataEventStyle[8];
            float NextFadeUp = BackAreaFooterHeight;
            int Delta = Ralvidor.CommonData.CommonProc.CeilUp(NextFadeUp / 6);
            for (int i = 0; i < 8; i++)
            {
                DataEvent Event = 0;
                DataPlotElementType Element = DataPlotElementType.EventIsDefault;
                switch (i)
                {
                    case 0:
                        Event = DataEvent.Default;
                        Element = DataPlotElementType.EventIsDefault;
                        break;
                    case 1:
                        Event = DataEvent.BeforeRaceSpike;
                        Element = DataPlotElementType.EventBeforeRaceSpike;
                        break;
                    case 2:
                        Event = DataEvent.AfterRaceSpike;
                        Element = DataPlotElementType.EventAfterRaceSpike;
                        break;
                    case 3:
                        Event = DataEvent.AcceptedAsInvalid;
                        Element = DataPlotElementType.EventAcceptByInvalidation;
                        break;
                    case 4:
                        Event = DataEvent.Ocular;
                        Element = DataPlotElementType.EventOcular;
                        break;
                    case 5:
                        Event = DataEvent.Myographic;
                        Element = DataPlotElementType.EventMyographic;
                        break;
                    case 6:
                        Event = DataEvent.Cardiographic;
                        Element = DataPlotElementType.EventCardiographic;
                        break;
                    case 7:
                        Event = DataEvent.Respiratory;
                        Element = DataPlotElementType.EventRespiratory;
                        break;
                }
                uint Color = GraphicUtility.GetColorWithReserve(PlotPar.Style.Element[(int)Element].Col.ToUint(), BackFoot);
                    
                eventStyle[i] = new DataEventStyle(Event, Color, NextFadeUp);

                NextFadeUp += Delta;
            }
        }

        #region Renderer_VerticalScrollBound
        /// <summary>
        /// The largest horizontal scroll offset: the whole content width minus the view width,
        /// floored. It is zero or negative when the content fits.
        /// </summary>
        private int GetMaxViewX()
        {
            return CommonProc.FloorDown(ViewAreaWidthOverall_Precised - Renderer.ViewArea.Width);
        }

        /// <summary>
        /// The floored maximum scroll offset, refreshed by UpdateHorizontalBounds.
        /// </summary>
        public double ViewXMax { get; private set; }

        /// <summary>
        /// Recomputes each race's time stretch and the overall content width, rescales the scroll
        /// position when the primary stretch has changed, and then clamps it. Without a primary
        /// data view it stops early and leaves the overall width at 0.
        /// </summary>
        public void UpdateHorizontalBounds()
        {
            ViewAreaWidthOverall_Precised = 0.0;

            LastViewSecond = -1;
            ViewTickGridSnap = Compound.SessionLink.Parameters.ViewTickGridSnap;

            if (Compound.PrimaryDataView == null)
            {
                return;
            }

            foreach (ViewCompound View in Compound.View_List)
            {
                foreach (SampleSequenceRace sr in View.Races)
                {
                    if (sr.DataSourceLink != null)
                    {
                        sr.TimeStretch = SpeedCodeExtentions.GetTimeStretch(Renderer.CorrectedDpiX, Compound.SessionLink.Parameters.SpeedCode, (double)sr.DataSourceLink.SamplingFrequency, (double)Compound.SessionLink.Parameters.ViewAreaWidth);

                        // The content width is the span between the first and last samples in
                        // pixels. For example, 1001 samples at 0.5 px each give 500 px. The widest
                        // race defines the overall width.
                        double WidthOverall = (sr.DataSourceLink.TotalCollapsedSampleCount - 1) * sr.TimeStretch;
                        if (ViewAreaWidthOverall_Precised < WidthOverall)
                        {
                            ViewAreaWidthOverall_Precised = WidthOverall;
                        }
                    }
                }
            }

            // The offset is rescaled so the same sample stays at the left edge. Offset 1000 at
            // stretch 0.5 becomes 2000 at stretch 1.0.
            if (lasttimestretch != Compound.PrimaryDataView.ScaleRace.TimeStretch)
            {
                if (view_X.HasValue)
                {
                    double Coefficient = view_X.Value / lasttimestretch;
                    view_X = CommonProc.FloorDown(Coefficient * Compound.PrimaryDataView.ScaleRace.TimeStretch);
                }
                lasttimestretch = Compound.PrimaryDataView.ScaleRace.TimeStretch;
            }

            Overflowing = ViewAreaWidthOverall_Precised > Renderer.ViewArea.Width;
            ViewXMax = GetMaxViewX();

            // When the session reports no samples at all, the view is never treated as
            // overflowing.
            if (Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax == 0)
            {
                Overflowing = false;
            }

            // Clamping applies only when not inputting, on non-print renderers with drop enabled.
            // The offset is reset to 0 when it is negative or the content fits, and capped at
            // ViewXMax otherwise. A null offset stays null while overflowing, because lifted
            // comparisons with null are false.
            if (!Compound.SessionLink.Parameters.Inputing)
            {
                if (DropEnabled && Renderer.PlatformType != RendererType.Print)
                {
                    if (view_X < 0 || !Overflowing)
                    {
                        view_X = 0;
                    }
                    else
                    {
                        if (view_X > ViewXMax)
                        {
                            view_X = (int)ViewXMax;
                        }

                    }
                }
            }


            // The overlay marker is checked only after the new bounds are in place.
            if (OverlayMarkerEnabled)
            { 
            
                ValidateOverlayMarker(); 
            }
        }

        #endregion

        #region TelescopeModeSupport

        /// <summary>
        /// Set by ValidateTelescopeBounds. When it is false, the telescope bounds are not applied
        /// to the layout.
        /// </summary>
        public bool TelescopeValid { get; private set; }

        /// <summary>
        /// Creates reset bounds on first use. It copies the session's telescope range only when
        /// begin is below end; otherwise the current bounds are kept.
        /// </summary>
        public void LoadTelescopeBounds(Session session)
        {
            if (telescopeBounds == null)
            {
                telescopeBounds = new ScrollPositionBoundsDual();
                telescopeBounds.ResetForVirtual();
            }

            if (session.Parameters.TelescopeBegin < session.Parameters.TelescopeEnd)
            {
                telescopeBounds.SetParameters_(session.Parameters.TelescopeBegin, session.Parameters.TelescopeEnd);
            }
        }

        /// <summary>
        /// Writes the floored begin and end back to the bound session's parameters, but only when
        /// the current bounds are ordered.
        /// </summary>
        public void SaveTelescopeBounds()
        {
            if (telescopeBounds == null)
            {
                telescopeBounds = new ScrollPositionBoundsDual();
                telescopeBounds.ResetForVirtual();
            }

            if (telescopeBounds.Begin < telescopeBounds.End)
            {
                BoundSession.Parameters.TelescopeBegin = CommonProc.FloorDown(telescopeBounds.Begin);
                BoundSession.Parameters.TelescopeEnd = CommonProc.FloorDown(telescopeBounds.End);
            }
        }

        /// <summary>
        /// When the telescope is invalid it returns a fresh 0–100000 range. Otherwise it returns
        /// the shared bounds object itself, so any change the caller makes reaches this view.
        /// </summary>
        public ScrollPositionBoundsDual GetTelescopeScrollBoundsDual()
        {
            ValidateTelescopeBounds();
            if (!TelescopeValid)
            {
                return new ScrollPositionBoundsDual(0, 100000, 100000);
            }
            return telescopeBounds;
        }

        /// <summary>
        /// Sets the page limits and clamps the telescope range. The telescope is valid only with
        /// more than four positioned channels and no zoomed lead. The minimum page is Overall /
        /// channels × 2, so 100000 with 10 channels gives 20000. Without a linked session it stays
        /// valid and the bounds are left untouched.
        /// </summary>
        private void ValidateTelescopeBounds()
        {
            TelescopeValid = true;

            if (telescopeBounds == null)
            {
                telescopeBounds = new ScrollPositionBoundsDual();
                telescopeBounds.ResetForVirtual();
            }

            double MinPage = 1000.0;

            if (Compound.SessionLink != null)
            {
                double Begin = telescopeBounds.Begin;
                double End = telescopeBounds.End;

                if (Compound.SessionLink.Parameters.PositionedChannelCount > 4)
                {
                    MinPage = telescopeBounds.Overall / Compound.SessionLink.Parameters.PositionedChannelCount * 2;
                }
                else
                {
                    MinPage = telescopeBounds.Overall;
                    TelescopeValid = false;
                }


                telescopeBounds.SetPageLimits(MinPage, telescopeBounds.Overall);
                // The current page is forced into the new limits, and the range is then rebuilt
                // from Begin using that page.
                double NewPage = telescopeBounds.ValidatePage(telescopeBounds.Page, telescopeBounds.Page);
                if (TelescopeValid)
                {
                    if (Compound.SessionLink.Parameters.ActiveLeadZoomed == 0)
                    {
                        if (Begin < 0.0)
                        {
                            Begin = 0.0;
                        }

                        // Begin is clamped to the range 0 to Overall − page so that the whole page
                        // stays inside the overall range.
                        if (Begin + NewPage > telescopeBounds.Overall)
                        {
                            Begin = telescopeBounds.Overall - NewPage;
                        }

                        End = Begin + NewPage;
                        telescopeBounds.SetParameters_(Begin, End);
                    }
                    else
                    {
                        TelescopeValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores null arguments. While the telescope is valid it takes the new range and requests
        /// a telescope redraw together with full dashboard and derivation updates.
        /// </summary>
        public void OnTelescopeScrollStatusChange(Object sender, ScrollStatusChangeEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (TelescopeValid)
            {
                telescopeBounds.SetParameters_(e.Begin, e.End);
                FireComplexUpdate
                (
                    CommonData.PlotViewUpdateMode.Telescope,
                    CommonData.DashboardUpdateMode.All,
                    CommonData.DerivationsUpdateMode.All
                );
            }

            #endregion

        }

        /// <summary>
        /// Both values are set by UpdateVirtualAreaBounds and read by UpdateVerticalBounds for
        /// pixel placement.
        /// </summary>
        public int VirtualAreaTop { get; private set; }
        public int VirtualAreaHeight { get; private set; }

        /// <summary>
        /// The base height is the back area height minus the top and bottom margins. In telescope
        /// mode 1 with valid bounds the virtual area grows by Overall / Page and is offset by Begin
        /// / Page. Example: base 500, Overall 100000, Page 25000 and Begin 50000 give height 2000
        /// and top 1000. The bounds are then saved to the session.
        /// </summary>
        private void UpdateVirtualAreaBounds()
        {
            ValidateTelescopeBounds();

            double VirtualComplexHeight = Renderer.BackArea.Height - BackAreaComplexTopShift - BackAreaComplexBottomShift;
            VirtualAreaTop = 0;
            VirtualAreaHeight = CommonProc.FloorDown(VirtualComplexHeight);
            if (TelescopeValid && (Compound.SessionLink.Parameters.TelescopeMode == 1) && telescopeBounds != null)
            {
                VirtualAreaHeight = CommonProc.FloorDown(VirtualComplexHeight * telescopeBounds.Overall / telescopeBounds.Page);
                VirtualAreaTop = CommonProc.FloorDown(VirtualComplexHeight * telescopeBounds.Begin / telescopeBounds.Page);
            }
            SaveTelescopeBounds();
        }
        #endregion

        #region Messaging

        /// <summary>
        /// SynchronizationContext.Current is read on the thread that creates the queue, and the
        /// callbacks post their render to that context.
        /// </summary>
        private void CreateQueueTask()
        {
            QueueTask = new DelayedQueue<ScrollPos>(ScrollPosCallBack, 20);
            QueueTask.Start();
            QueueContext = System.Threading.SynchronizationContext.Current;
        }

        private void DestroyQueueTask()
        {
            if (QueueTask != null)
            {
                QueueTask.Stop();
                QueueTask = null;
            }
        }

        /// <summary>
        /// The position passed in is not used; each callback posts a full Render(0, 0, true). Once
        /// DestroyQueueTask has cleared QueueTask, later callbacks post nothing.
        /// </summary>
        private void ScrollPosCallBack(ScrollPos pos)
        {
            if (QueueTask != null)
            {
                QueueContext.Post(
                    _ => Render(0, 0, true),
                    null);
            }
        }

        
        #endregion

        #region ViewXHangling
        public int? PageX { get; private set; }
        /// <summary>
        /// Sets the offset without rendering or broadcasting; use SetViewX when the change must be
        /// drawn.
        /// </summary>
        public void SetViewXExplicit(int ViewX)
        {
            view_X = ViewX;
        }

        public int? GetViewX()
        {
            return view_X;
        }
        /// <summary>
        /// Stores the offset. When updates are enabled it renders at once and then broadcasts the
        /// time with the given mode and lazy archive positioning.
        /// </summary>
        public void SetViewX(int? view_X_, BroadcastMode Mode, bool UpdateEnabled)
        {
            view_X = view_X_;
            if (UpdateEnabled)
            {
                Render(0, 0, true);
                UpdateTime_(true, true, true, true, Mode, MediaBroadcastMode.LazyArchivePositioning, true);
            }
        }
        #endregion

        #endregion

        #region Event
        public event BroadcastEventHandler EventPositionBroadcast;
        #endregion
    }
}
