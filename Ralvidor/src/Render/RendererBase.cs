/*
 * Defines the shared skeleton of a renderer. CreateEngine clones the parameters, makes a measuring
 * Graphics if none is given and calls the overridable CreateDevice; DestroyEngine tears resources
 * down in a fixed order. Bitmaps become graphic resources through the overridable
 * CreateGraphicResource and are kept as sprites or as service resources, addressed by list index.
 * Fonts are pre-rendered into a strip of digits and a time separator, which the text methods slice
 * into per-character rectangles for PasteGraphicResource. Text is drawn only between
 * CaptureGraphicContext and ReleaseGraphicContext, and many primitives here are empty defaults for
 * derived renderers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Ralvidor.CommonData;

using Ralvidor.Win32API;

namespace Ralvidor.Render
{
    public abstract class RendererBase
    {
        /// <summary>
        /// Flags set by derived constructors; IsAccelerated tests the ACCELERATED bit in it.
        /// </summary>
        protected RendererType platformType;
        protected bool initialized;

        public Rectangle BackArea = Rectangle.Empty;
        public Rectangle ViewArea = Rectangle.Empty;

        /// <summary>
        /// Snapped client size cached by UpdateWorkingArea. WorkingSizeValid compares against it
        /// and GetScreenBackBufferSize derives from it, so until UpdateWorkingArea runs both work
        /// from Size.Empty.
        /// </summary>
        protected Size workingSize = Size.Empty;

        /// <summary>
        /// Step sizes for GetWorkingSize: width grows in steps of 256 and height in steps of 64, so
        /// small resizes keep the same working size.
        /// </summary>
        private int WidthSnap = 256;
        private int HeightSnap = 64;

        public int BackAreaSafetyShift;
        public int FirstUserObjectIndex;

        public Rectangle ClipArea = Rectangle.Empty;

        /// <summary>
        /// Filled by AddGraphicResource for non-service bitmaps. The returned index is a position
        /// in this list, which SortSprites can reorder.
        /// </summary>
        public List<Sprite> SpriteList = new List<Sprite>();

        public int WaterMarkGraphicResourceIndex = -1;
        public int ExpandGraphicResourceIndex = -1;
        public int CollapseGraphicResourceIndex = -1;


        /// <summary>
        /// Service resources such as font strips; fonts keep their position here in ResourceIndex,
        /// and GetServiceGraphicResource reads it.
        /// </summary>
        protected List<GraphicResource> ServiceResourceList = new List<GraphicResource>();

        /// <summary>
        /// Set by CaptureGraphicContext and cleared by ReleaseGraphicContext; both text-drawing
        /// paths draw nothing while it is false.
        /// </summary>
        protected bool Captured;


        /// <summary>
        /// Fonts registered by AddFontGraphicResource with their measured cell sizes.
        /// PasteGraphicResourceSmear reads entry 0, so at least one font must be added before it is
        /// called.
        /// </summary>
        public List<StampFontDescription> Stamp = new List<StampFontDescription>();

        public const Byte BlendFactor = 176;

        public bool CrossSplit;

        public bool OverlayDrawEnabled;

        public int OverlayObjectLeft = 500;

        protected const int OverlayObjectColor = 0x999999;

        protected const int OverlayObjectWidth = 5;


        #region Constructor

        public RendererBase()
        {
        }

        #endregion Constructors


        #region Accessors

        public RendererType PlatformType
        {
            get
            {
                return platformType;
            }
        }


        public Rectangle BackBufferArea
        {
            get;
            protected set;
        }


        public bool Initialized
        {
            get
            {
                return initialized;
            }
        }


        internal virtual RendererState GetState_()
        {
            return RendererState.Unknown;
        }

        #endregion Accessors


        #region Work With Area

        /// <summary>
        /// Takes the CommonProc.FloorDown quotient of each client dimension by its snap, adds one
        /// and multiplies back. For a 1000x600 client with quotients 3 and 9, the result is
        /// 1024x640. A null control leaves the result empty, so the primary screen's working area
        /// is used instead.
        /// </summary>
        protected virtual Size GetWorkingSize(Control control)
        {
            Size Result = Size.Empty;
            int W = -1;
            int H = -1;

            if (control != null)
            {
                Control pControl = control;
                if (pControl != null)
                {
                    W = pControl.ClientSize.Width;
                    H = pControl.ClientSize.Height;
                }
            }

            if (W != -1 && H != -1)
            {
                int ResultWidth = (CommonProc.FloorDown((double)W / WidthSnap) + 1) * WidthSnap;
                int ResultHeight = (CommonProc.FloorDown((double)H / HeightSnap) + 1) * HeightSnap;

                Result = new Size(ResultWidth, ResultHeight);
            }


            if (Result == Size.Empty)
            {
                Result = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            }

            return Result;
        }


        /// <summary>
        /// False until UpdateWorkingArea has cached a size, then true only while the control still
        /// snaps to that same size. A client growing from 1000 to 1010 wide stays at 1024 and
        /// remains valid.
        /// </summary>
        public virtual bool WorkingSizeValid(Control TargetControl)
        {
            Size _workingSize = GetWorkingSize(TargetControl);
            if (workingSize == Size.Empty || _workingSize == Size.Empty)
            {
                return false;
            }

            if (_workingSize.Width != workingSize.Width || _workingSize.Height != workingSize.Height)
            {
                return false;
            }

            return true;
        }


        public void UpdateWorkingArea(Control TargetControl)
        {
            workingSize = GetWorkingSize(TargetControl);
        }


        /// <summary>
        /// Width is the working width scaled by GetBackBufferFactor and truncated, widened to leave
        /// at least MarginMin spare columns, then capped at SizeMax. Height is the working height
        /// capped at SizeMax, and neither drops below 1. A 1280x640 working size with factor 1,
        /// MarginMin 64 and SizeMax 4096 gives 1345x640.
        /// </summary>
        public Size GetScreenBackBufferSize(int SizeMax, int MarginMin)
        {
            int ResultWidth = (int)((float)workingSize.Width * GetBackBufferFactor() / 32f * 32f);
            if (ResultWidth - workingSize.Width < MarginMin)
            {
                ResultWidth = workingSize.Width + MarginMin + 1;
            }

            if (ResultWidth > SizeMax)
            {
                ResultWidth = SizeMax;
            }
            int ResultHeight = workingSize.Height;

            if (ResultHeight > SizeMax)
            {
                ResultHeight = SizeMax;
            }

            if (ResultWidth <= 0)
            {
                ResultWidth = 1;
            }

            if (ResultHeight <= 0)
            {
                ResultHeight = 1;
            }

            Size WorkAreaSize = new Size(ResultWidth, ResultHeight);

            return WorkAreaSize;
        }


        #endregion Work With Area


        #region Parameters && Constructor

        protected RendererParameters LocalParameters { get; set; }


        /// <summary>
        /// Bit test on the flags enum, so a combined value such as DIRECTX11XNA | ACCELERATED
        /// counts as accelerated.
        /// </summary>
        public bool IsAccelerated()
        {
            return ((uint)platformType & (uint)RendererType.ACCELERATED) > 0;
        }

        /// <summary>
        /// Accelerated renderers get antialiased text, and others get one-bit grid-fitted text.
        /// AddFontGraphicResource applies this when drawing the font strip.
        /// </summary>
        public System.Drawing.Text.TextRenderingHint GetTextRenderringHint()
        {
            if (IsAccelerated())
            {
                return System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            }
            else
            {
                return System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            }
        }

        /// <summary>
        /// Reads LocalParameters, like the accessors below, so they all need CreateEngine to have
        /// run first. Without a caller-supplied Graphics, this is the 1x1 bitmap Graphics used to
        /// measure fonts.
        /// </summary>
        public Graphics GraphicsOverride
        {
            get
            {
                return LocalParameters.GraphicsOverride;
            }
        }


        public void SetGraphicsOverride(Graphics GraphicsOverride)
        {
            LocalParameters.GraphicsOverride = GraphicsOverride;
        }

        public double CorrectedDpiX
        {
            get
            {
                return LocalParameters.MonitorCorrectedDpiX;
            }
        }

        public double CorrectedDpiY
        {
            get
            {
                return LocalParameters.MonitorCorrectedDpiY;
            }
        }

        public double ScaleFactor
        {
            get
            {
                return LocalParameters.ScaleFactor;
            }
        }


        /// <summary>
        /// Writes into the passed object. ScaleFactor is ResolutionY over 96, so 144 gives 1.5.
        /// ResolutionX is used only when that result is zero or negative.
        /// </summary>
        public virtual void UpdateDPI(RendererParameters _Parameters)
        {
            Rectangle bounds = Screen.GetBounds(_Parameters.Owner);

            double resolutionX = _Parameters.ResolutionX;
            double resolutionY = _Parameters.ResolutionY;
        
            _Parameters.MonitorCorrectedDpiX = GraphicUtility.GetMonitorCorrectedXDPI(bounds, _Parameters.MonitorFactorX);
            _Parameters.MonitorCorrectedDpiY = GraphicUtility.GetMonitorCorrectedXDPI(bounds, _Parameters.MonitorFactorY);
            
            _Parameters.ScaleFactor = (float)(resolutionY / 96d);
            if (_Parameters.ScaleFactor <= 0)
            {
                _Parameters.ScaleFactor = (float)(resolutionX / 96d);
            }
        }


        public Control Owner
        {
            get
            {
                return LocalParameters.Owner;
            }
        }

        public bool LineAntialiasing
        {
            get
            {
                return this.LocalParameters.LineAntialiasing;
            }
        }

        public bool AdvancedAlphaBlending
        {
            get
            {
                return this.LocalParameters.AdvancedAlphaBlending;
            }
        }

        public bool FrameSynchronization
        {
            get
            {
                return this.LocalParameters.FrameSynchronization;
            }
        }

        public bool WatermarkSurfaceEnabled
        {
            get
            {
                return this.LocalParameters.WatermarkSurfaceEnabled;
            }
        }

        public int LineWidth
        {
            get
            {
                return LocalParameters.LineWidth;
            }
        }

        #endregion Parameters && Constructor


        #region Destructor

        /// <summary>
        /// Must precede other use of the engine, since the parameter accessors read
        /// LocalParameters, which is set here. InternalGraphicsOverriden records whether the caller
        /// supplied a Graphics. If not, a Graphics over a 1x1 bitmap is made so text can still be
        /// measured, and DestroyDevice disposes only that internal one. The device is made last, by
        /// the overridable CreateDevice.
        /// </summary>
        public void CreateEngine(RendererParameters Parameters)
        {
            LocalParameters = (RendererParameters)(Parameters.Clone());
            LocalParameters.InternalGraphicsOverriden = (Parameters.GraphicsOverride != null);
            if (!LocalParameters.InternalGraphicsOverriden)
            {
                Bitmap bmp = new Bitmap(1, 1);
                LocalParameters.GraphicsOverride = Graphics.FromImage(bmp);
            }
            else
            {
                LocalParameters.GraphicsOverride = Parameters.GraphicsOverride;
            }
        
            CreateDevice();
        }


        /// <summary>
        /// LocalParameters itself stays set, so DestroyDevice can still check
        /// InternalGraphicsOverriden.
        /// </summary>
        public void DestroyEngine()
        {
            LocalParameters.Owner = null;

            DestroyDevice();
        }

        protected virtual void CreateDevice()
        {
            initialized = false;
        }

        /// <summary>
        /// An override that skips this base leaves these unreleased: the internal measuring
        /// Graphics, fonts, service resources, sprites, back buffer, pen and brush. They are
        /// released in that order.
        /// </summary>
        protected virtual void DestroyDevice()
        {
            initialized = false;

            if (!LocalParameters.InternalGraphicsOverriden)
            {
                LocalParameters.GraphicsOverride.Dispose();
            }

            DestroyFontGraphicResources();
            DestroyServiceGraphicResources();
            DestroySprites();
            DestroyBackBuffer();
            DestroyPen();
            DestroyBrush();
        }

        #endregion Destructor



        #region VisualProcessing

        /// <summary>
        /// Clamps the rectangle to the back buffer, from 0 up to BackBufferArea's width and height,
        /// and returns Rectangle.Empty if nothing remains. With an 80x40 back buffer, (-10, 5, 100,
        /// 50) becomes (0, 5, 80, 35).
        /// </summary>
        public Rectangle ValidateClipArea(Rectangle TargetClipRect)
        {
            int X1 = TargetClipRect.Left;
            int X2 = TargetClipRect.Right;
            int Y1 = TargetClipRect.Top;
            int Y2 = TargetClipRect.Bottom;

            if (X1 < 0)
            {
                X1 = 0;
            }

            if (Y1 < 0)
            {
                Y1 = 0;
            }

            if (X2 > BackBufferArea.Width)
            {
                X2 = BackBufferArea.Width;
            }

            if (Y2 > BackBufferArea.Height)
            {
                Y2 = BackBufferArea.Height;
            }

            int W = X2 - X1;
            if (W <= 0)
            {
              return Rectangle.Empty;
            }

            int H = Y2 - Y1;
            if (H <= 0)
            {
              return Rectangle.Empty;
            }

            return new Rectangle(X1, Y1, W, H);
        }


        public virtual void SetClip()
        {
        }


        public virtual void ResetClip()
        {
        }

        #endregion VisualProcessing


        #region GraphicResources

        /// <summary>
        /// Range-checked lookup: -1 or any index past the end yields null instead of throwing.
        /// </summary>
        private GraphicResource GetGraphicResource(int Index, List<GraphicResource> ResourceList)
        {
            if (Index >= 0 && Index < ResourceList.Count)
            {
                return ResourceList[Index];
            }

            return null;
        }


        public GraphicResource GetServiceGraphicResource(int Index)
        {
            return GetGraphicResource(Index, ServiceResourceList);
        }


        public virtual GraphicResource CreateGraphicResource()
        {
          return null;
        }


        /// <summary>
        /// The base creates no resource, so AddGraphicResource returns -1 unless a derived renderer
        /// overrides this.
        /// </summary>
        public virtual GraphicResource CreateGraphicResource(Bitmap bmp)
        {
           return null;
        }


        public virtual bool DeployGraphicResource(GraphicResource sprite, Bitmap bmp)
        {
            return false;
        }


        public virtual void ObliterateGraphicResource(GraphicResource sprite)
        {
        }


        public virtual void DestroyGraphicResource(GraphicResource res)
        {
            ObliterateGraphicResource(res);
            res = null;
        }

        /// <summary>
        /// Null entries are skipped. The list is emptied afterwards, so earlier sprite indices no
        /// longer refer to anything.
        /// </summary>
        public void DestroySprites()
        {
            foreach(Sprite sprite in SpriteList)
            {
                if (sprite != null)
                {
                    DestroyGraphicResource(sprite.Resource);
                }
            }

            SpriteList.Clear();
        }

        /// <summary>
        /// Font strips are freed here too, so ResourceIndex values held by fonts no longer point at
        /// a resource.
        /// </summary>
        public void DestroyServiceGraphicResources()
        {
            foreach (GraphicResource resource in ServiceResourceList)
            {
                DestroyGraphicResource(resource);
            }

            ServiceResourceList.Clear();
        }

        /// <summary>
        /// Returns an index into ServiceResourceList when Service is true, otherwise into
        /// SpriteList, where the resource is wrapped in a new Sprite. The two index spaces are
        /// separate. -1 means CreateGraphicResource returned null.
        /// </summary>
        public int AddGraphicResource(Bitmap bitmap, bool Service = false)
        {
          GraphicResource pNewramka = CreateGraphicResource(bitmap);

          if (pNewramka != null)
          {
                if (Service)
                {
                  ServiceResourceList.Add(pNewramka);
                  return ServiceResourceList.Count - 1;
                }
                else
                {
                  Sprite pNewSprite = new Sprite();
                  pNewSprite.Resource = pNewramka;

                  SpriteList.Add(pNewSprite);

                  return SpriteList.Count - 1;
                }
          }

          return -1;
        }


        /// <summary>
        /// The font height is Size times ScaleFactor in pixels, raised to 2 if it is 1 or less.
        /// When CreateTextureEnabled, the digits and the current culture's time separator are
        /// rendered into a service bitmap, and the strip's service index is returned. Otherwise -1
        /// is returned.
        /// </summary>
        public int AddFontGraphicResource(StampFontDescription FontDesc, bool CreateTextureEnabled)
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            // Glyph order matters: GetStampCharacterPos maps '0'..'9' to slots 0..9 and every
            // other character to slot 10, where the separator is drawn.
            String StampName = "0123456789" + ci.DateTimeFormat.TimeSeparator;

            int StampIndex = -1;


            float SymbolHeight = (float)(FontDesc.Size * FontDesc.ScaleFactor);

            if (SymbolHeight <= 1)
            {
                SymbolHeight = 2;
            }


            FontStyle PrimaryStyle = FontStyle.Regular;
            if (FontDesc.Italic)
            {
                PrimaryStyle = PrimaryStyle | FontStyle.Italic;
            }

            if (FontDesc.Bold)
            {
                PrimaryStyle = PrimaryStyle | FontStyle.Bold;
            }

            if (FontDesc.Underline)
            {
                PrimaryStyle = PrimaryStyle | FontStyle.Underline;
            }
       
            FontDesc.StringFormat = new StringFormat(StringFormat.GenericTypographic);
            FontDesc.StringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            FontDesc.FontObject = new Font(FontDesc.Name, SymbolHeight, PrimaryStyle, GraphicsUnit.Pixel, 1, false);
       

            if (CreateTextureEnabled)
            {
                int StampLength = StampName.Length;

                // One measured '0' sets the cell size for every glyph. A 9.4x15.2 measurement
                // gives SymbolWidth 10, SymbolHeight 16, a vertical margin of (int)(0.76 + 1) = 1
                // and a horizontal margin of (int)(4.7 + 1) = 5.
                SizeF pSymSize = GraphicsOverride.MeasureString("0", FontDesc.FontObject, new Point(0, 0), FontDesc.StringFormat);
                FontDesc.SymbolWidth = (int)(pSymSize.Width + 1);
                FontDesc.SymbolHeight = (int)(pSymSize.Height + 1);
                FontDesc.SymbolVerticalMargin = (int)(pSymSize.Height * 0.05d + 1);
                if (FontDesc.SymbolVerticalMargin == 0)
                {
                    FontDesc.SymbolVerticalMargin = 1;
                }

                FontDesc.SymbolHorizontalMargin = (int)(pSymSize.Width * 0.5d + 1);
                if (FontDesc.SymbolHorizontalMargin == 0)
                {
                    FontDesc.SymbolHorizontalMargin = 1;
                }

                using (Bitmap StampBitmap = new Bitmap(FontDesc.SymbolWidth * 12, FontDesc.SymbolHeight))
                {
                    using (Graphics SurfaceGraphic = Graphics.FromImage(StampBitmap))
                    {
                        SurfaceGraphic.TextRenderingHint = GetTextRenderringHint();

                        using (SolidBrush BrushWhite = new SolidBrush(ValidateColor(Color.FromArgb((int)FontDesc.TextColor))))
                        {
                            int StampPos = 0;
                            for (int i = 0; i < StampLength; i++)
                            {
                                SurfaceGraphic.DrawString(StampName[i].ToString(), FontDesc.FontObject, BrushWhite, StampPos, 0, StringFormat.GenericTypographic);
                                StampPos += FontDesc.SymbolWidth;
                            }
                        }
                    }
                    

                    // Stored as a service resource, so it stays out of SpriteList and SortSprites
                    // cannot move it.
                    StampIndex = AddGraphicResource(StampBitmap, true);

                    if (StampIndex != -1)
                    {
                        FontDesc.ResourceIndex = StampIndex;
                        ServiceResourceList[StampIndex].Transparent = true;

                        Stamp.Add(FontDesc);
                    }
                }
            }
            else
            {
                // The font is still registered, but ResourceIndex -1 makes
                // GetServiceGraphicResource return null, so the text methods draw nothing with it.
                FontDesc.ResourceIndex = -1;

                Stamp.Add(FontDesc);
            }

            return StampIndex;
        }



        /// <summary>
        /// Only Font objects are disposed; the strip bitmaps are freed by
        /// DestroyServiceGraphicResources.
        /// </summary>
        public void DestroyFontGraphicResources()
        {
            foreach(StampFontDescription FontStepDesc in Stamp)
            {
                if (FontStepDesc.FontObject != null)
                {
                    FontStepDesc.FontObject.Dispose();
                    FontStepDesc.FontObject = null;
                }
            }

            Stamp.Clear();
        }

        /// <summary>
        /// After sorting, indices returned earlier by AddGraphicResource may refer to different
        /// sprites.
        /// </summary>
        public void SortSprites()
        {
            SpriteComparer ObjectSpriteComparer = new SpriteComparer();
            SpriteList.Sort(ObjectSpriteComparer);
        }

        #endregion GraphicResources


        #region Rendering

        public virtual double GetBackBufferFactor()
        {
            return 1;
        }

        public virtual void CreateBackBuffer()
        {
        }

        public virtual void DestroyBackBuffer()
        {
        }


        public virtual void CaptureGraphicContext(int Index = 0)
        {
            if (!Captured)
            {
                Captured = true;
            }
        }

        public virtual void ReleaseGraphicContext(int Index = 0)
        {
            if (Captured)
            {
                Captured = false;
            }
        }


        /// <summary>
        /// Swaps the red and blue bytes and keeps alpha and green: 0xFF112233 becomes 0xFF332211.
        /// </summary>
        public static int SwapRB(int color)
        {
            return (int)(color & 0xFF00FF00) | ((color & 0xFF) << 16) | ((color & 0xFF0000) >> 16);
        }

        public static UInt32 SwapRB(UInt32 color)
        {
            return (color & 0xFF00FF00) | ((color & 0xFF) << 16) | ((color & 0xFF0000) >> 16);
        }


        public static Color SwapRB(Color color)
        {
            return Color.FromArgb(SwapRB(color.ToArgb()));
        }


        public virtual Color ValidateColor(Color col)
        {
            return col;
        }


        public virtual Color ValidateColor(UInt32 col)
        {
            return Color.FromArgb((int)col);
        }


        public Color UintToColor(UInt32 col, bool Swapped)
        {
            if (!Swapped)
            {
                return Color.FromArgb((int)col);
            }
            else
            {
                return Color.FromArgb((int)SwapRB(col));
            }
        }

        public virtual void SetPen(UInt32 color, ColorCombinationMode Mode, PenLineStyle lineStyle = PenLineStyle.Solid)
        {
        }

        public virtual void SetBrush(UInt32 color, ColorCombinationMode Mode)
        {
        }

        protected virtual void DestroyPen()
        {
        }

        protected virtual void DestroyBrush()
        {
        }

        public virtual void Purge()
        {
        }

        public virtual void Fill(int x1, int y1, int x2, int y2)
        {
        }

        public virtual void FillGradient(int x1, int y1, int x2, int y2, GradientFillMode GradMode)
        {
        }

        public virtual void Line(int x1, int y1, int x2, int y2)
        {
        }

        public virtual void DashedVLine(int x, int y1, int y2)
        {
            Line(x, y1, x, y2);
        }

        public virtual void LineV(int x, int y1, int y2)
        {
            Line(x, y1, x, y2);
        }

        public virtual void LineH(int x1, int x2, int y)
        {
            Line(x1, y, x2, y);
        }

        public virtual void PolyLine(Win32.POINT[] points, int Count)
        {
        }

        public virtual void PasteGraphicResource(GraphicResource sprite, int X, int Y)
        {
        }

        /// <summary>
        /// Each richer overload falls back to the simpler one, dropping first the colour and then
        /// the source rectangle. A renderer that overrides only the three-argument version
        /// therefore pastes whole resources without colour.
        /// </summary>
        public virtual void PasteGraphicResource(GraphicResource sprite, int X, int Y, Rectangle Rect)
        {
            PasteGraphicResource(sprite, X, Y);
        }

        public virtual void PasteGraphicResource(GraphicResource sprite, int X, int Y, Rectangle Rect, UInt32 color)
        {
            PasteGraphicResource(sprite, X, Y, Rect);
        }


        /// <summary>
        /// Stretches a resource vertically between TopY and BottomY. The top rows,
        /// SecondaryTextWidth plus Stamp[0].SymbolHorizontalMargin of them, go at TopY. The
        /// remaining rows end exactly at BottomY, and a middle band is tiled in between.
        /// </summary>
        public void PasteGraphicResourceSmear(GraphicResource _sprite, int X, int TopY, int BottomY)
        {
            int StampIndex = 0; //time

            bool DisplayExcept = false;

            int YShift = 0; //Для выбора минимально возможного сдвига (бордюра в пикселях)
            int YStampHeight = _sprite.SecondaryTextWidth + Stamp[StampIndex].SymbolHorizontalMargin; //Для контроля за пределами

            int StartY1 = TopY + YShift;
            int EndY1 = TopY + YStampHeight; // чтобы рисовалось Top + YStampHeight

            // If the top part would pass BottomY, it is cut there and the middle tiling is
            // skipped.
            if (EndY1 > BottomY)
            {
                EndY1 = BottomY - YShift; // чтобы не рисовалось не вправленных элементов
                DisplayExcept = true;
            }

            int StartY2 = BottomY - YShift;
            int EndY2 = YStampHeight + YShift; // чтобы рисовалось Bottom - YStampHeight

            int StartY3 = BottomY - (_sprite.Height - YStampHeight);
            // If the bottom part would start above TopY + 2, it is pinned there. EndY2 moves down
            // the source by the same amount, so the resource's bottom edge still lands on BottomY
            // and fewer rows are copied.
            if (StartY3 < TopY + YShift + 2)
            {
                StartY3 = TopY + YShift + 2; // чтобы рисовалось Top + YStampHeight
                if (StartY3 > BottomY)
                {
                    StartY3 = BottomY;
                }

                EndY2 = YShift - BottomY + _sprite.Height + StartY3; // чтобы не рисовалось не вправленных элементов
                DisplayExcept = true;
            }

            // The bottom part is drawn before the top part, so the top covers any overlap.
            Rectangle rect1 = new Rectangle(0, EndY2, _sprite.Width, StartY2 - StartY3);
            PasteGraphicResource(_sprite, X, StartY3, rect1);

            Rectangle rect2 = new Rectangle(0, 0, _sprite.Width, EndY1 - StartY1);
            PasteGraphicResource(_sprite, X, StartY1, rect2);

            if (!DisplayExcept)
            {
                int middleHeight = _sprite.Height - _sprite.PrimaryTextWidth - _sprite.SecondaryTextWidth - 1;

                if (middleHeight > 0)
                {
                    Rectangle rect = new Rectangle(0, EndY2, _sprite.Width, 1);
                    // Tiles source rows starting at EndY2 from EndY1 down to StartY3 and trims the
                    // last tile. With Height 40, YStampHeight 10, PrimaryTextWidth 20,
                    // SecondaryTextWidth 6, TopY 100 and BottomY 200, the band is 13 rows and 60
                    // rows are filled as 13, 13, 13, 13 and 8.
                    for (int Y = EndY1; Y < StartY3; Y += middleHeight)
                    {
                        int height = StartY3 - Y;
                        if (height > middleHeight)
                        {
                            height = middleHeight;
                        }

                        if (height < 0)
                        {
                            break;
                        }

                        rect.Height = height;

                        PasteGraphicResource(_sprite, X, Y, rect);
                    }
                }
            }
        }


        /// <summary>
        /// Returns the glyph's x offset in the font strip and sets W to the advance. For '0'..'9'
        /// the offset is digit times W and W is unchanged. Any other character gives the slot-10
        /// offset with W halved. A space gives -1, so nothing is drawn but the half advance
        /// remains. With W 10, '7' gives 70 and ':' gives 100 with W 5.
        /// </summary>
        protected int GetStampCharacterPos(char c, ref Int32 W)
        {
            byte byteCode = (byte)c;
            int StampIndex = byteCode - 48;
            int x = 0;


            if (byteCode < 48 || byteCode > 57)
            {
                StampIndex = 10; //Или двоеточие в смысле ':' или дефис '-' или тире '—'.
                x = StampIndex * W;

                W = W / 2;

                if (byteCode == ' ')
                {
                    x = -1; //Нет символа, но есть нужный интервал слева.
                }

            }
            else
            {
                x = StampIndex * W;
            }

            return x;
        }


        /// <summary>
        /// Looks up the strip by ResourceIndex; a font without one (-1) draws nothing.
        /// </summary>
        public void PasteText(StampFontDescription Stamp, String Text, int x, int y, UInt32 color)
        {
            if (Stamp != null)
            {
              GraphicResource resStamp = GetServiceGraphicResource(Stamp.ResourceIndex);

              PasteText(resStamp, Stamp, Text, x, y, color);
            }
        }


        /// <summary>
        /// Each glyph is cut as a full cell at its strip offset, and the pen moves right by the
        /// returned W. With SymbolWidth 10, "12:5" at x 0 pastes strip offsets 10, 20, 100 and 50
        /// at 0, 10, 20 and 25.
        /// </summary>
        protected virtual void PasteText(GraphicResource res, StampFontDescription FontDesc, String Text, int x, int y, UInt32 color)
        {
            if (Captured)
            {
                if (FontDesc == null)
                {
                    return;
                }

                if (res == null)
                {
                    return;
                }

                int CharWidth = 0;

                for (int n = 0; n < Text.Length; n++)
                {

                    int W = FontDesc.SymbolWidth;
                    int StampIndex = GetStampCharacterPos(Text[n], ref W);

                    int X = x + CharWidth;

                    if (StampIndex >= 0)
                    {
                        Rectangle Rect = new Rectangle(StampIndex, 0, FontDesc.SymbolWidth, FontDesc.SymbolHeight);

                        PasteGraphicResource(res, X, y, Rect, color);
                    }


                    CharWidth += W;
                }
            }
        }


        /// <summary>
        /// One horizontal slice of clipped text. X is the destination x, x1..x2 is the slice in
        /// text pixels, Index is the character index or -1 when nothing is drawn, and SymbolX is
        /// the glyph offset in the strip.
        /// </summary>
        private struct SubCut
        {
            public int X;

            public int Index; //Index of symbol

            public int SymbolX;

            public int x1;
            public int x2;

            public SubCut(int X, int x1, int x2, int index, int SymbolX)
            {
                this.X = X;

                this.x1 = x1;
                this.x2 = x2;

                this.Index = index;
                this.SymbolX = SymbolX;
            }

            public override string ToString()
            {
                return X.ToString() + " " + x1.ToString() + "..." + x2.ToString() + " INDEx "  + Index.ToString() + " SyX " + SymbolX.ToString();
            }

        }


        /// <summary>
        /// Draws only the part of the text inside CutRect, whose coordinates are measured from the
        /// text's own origin.
        /// </summary>
        public void PasteTextEx(StampFontDescription Stamp, String Text, int x, int y, Rectangle CutRect, UInt32 color)
        {
            if (Stamp != null)
            {
                GraphicResource resStamp = GetServiceGraphicResource(Stamp.ResourceIndex);

                PasteFontStampResourceEx(resStamp, Stamp, Text, x, y, CutRect, color);
            }
        }


        /// <summary>
        /// Splits CutRect.Left..Right at multiples of SymbolWidth and treats every character as one
        /// full cell. Each slice's part of its glyph is pasted at x plus the slice's distance from
        /// CutRect.Left. With SymbolWidth 10, CutRect 15..38, x 100 and text "1234", strip columns
        /// 25..30, 30..40 and 40..48 land at 100, 105 and 115.
        /// </summary>
        protected virtual void PasteFontStampResourceEx(GraphicResource res, StampFontDescription FontDesc, String Text, int x, int y, Rectangle CutRect, UInt32 color)
        {
            if (Captured)
            {
                if (FontDesc == null)
                {
                    return;
                }

                if (res == null)
                {
                    return;
                }

                List<SubCut> ListSubCut = new List<SubCut>();

                int SymbolW = FontDesc.SymbolWidth;


                int n = CommonProc.FloorDown(CutRect.Left / SymbolW);

                int x1 = CutRect.Left;

                //Первую можем получить при на к границе или внутри интервала
                int x2 = (x1 / SymbolW + 1) * SymbolW;

                int CharWidth = x;

                bool EndLine = false;

                int _index = -1;

                while (true)
                {
                    if (x2 >= CutRect.Right)
                    {
                        x2 = CutRect.Right;
                        EndLine = true;
                    }

                    Int32 CharSymbolX = -1;

                    // Slices beyond the text, and spaces with offset -1, get Index -1 and are
                    // skipped when drawing.
                    if (n >= 0 && n < Text.Length)
                    {
                        int ASymbolW = SymbolW;
                        CharSymbolX = GetStampCharacterPos(Text[n], ref ASymbolW);
                        if (CharSymbolX >= 0)
                        {
                            _index = n;
                        }
                        else
                        {
                            _index = -1;
                        }


                    }
                    else
                    {
                        _index = -1;
                    }

                    ListSubCut.Add(new SubCut(CharWidth, x1, x2, _index, CharSymbolX));


                    if (EndLine)
                    {
                        break;
                    }
                  

                    CharWidth = x + (x2 - CutRect.Left);

                    x1 = x2;
                    x2 += SymbolW;

                    n += 1;
                }


                foreach (SubCut SCut in ListSubCut)
                {

                    if (SCut.Index != -1)
                    {
                        int FontWidth = SCut.x2 - SCut.x1;
                        // When CutRect.Right is at or before Left, the single slice has zero or
                        // negative width and is skipped.
                        if (FontWidth > 0)
                        {
                            int FontLeft = SCut.x1 + SCut.SymbolX - SCut.Index * SymbolW;

                            Rectangle SymbolRect = new Rectangle(FontLeft, CutRect.Top, FontWidth, FontDesc.SymbolHeight);
                            PasteGraphicResource(res, SCut.X, y, SymbolRect, color);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal union that keeps Rect1's Top and Height: (10,0,20,5) and (25,3,10,9) give
        /// (10,0,25,5).
        /// </summary>
        protected Rectangle GetIntergralRect(Rectangle Rect1, Rectangle Rect2)
        {
            int PX = Rect1.Left;
            if  (Rect1.Left < Rect2.Left)
            {
                PX = Rect1.Left;
            }
            else
            {
                PX = Rect2.Left;
            }


            int PR = Rect1.Right;
            if (Rect1.Right > Rect2.Right)
            {
                PR = Rect1.Right;
            }
            else
            {
                PR = Rect2.Right;
            }

            return new Rectangle(PX, Rect1.Top, PR - PX, Rect1.Height);
        }


        #endregion Rendering


        #region BackBuffer - Drop

        public virtual bool Drop(Rectangle DestinationPrimaryRect, int SourcePrimaryOffset, Rectangle DestinationSecondaryRect, int SourceSecondaryOffset)
        {
            return false;
        }

        /// <summary>
        /// Presents the whole back buffer as the primary area with no secondary area.
        /// </summary>
        public virtual bool Drop()
        {
            return Drop(new Rectangle(0, 0, BackBufferArea.Width, BackBufferArea.Height), 0, Rectangle.Empty, 0);
        }


        public virtual Bitmap GetBitmap(Rectangle SourceRect)
        {
            return null;
        }

        #endregion Drop


        #region Additionals

        protected static void CheckRemoteSession()
        {
        }

        #endregion Additionals
    }
}
