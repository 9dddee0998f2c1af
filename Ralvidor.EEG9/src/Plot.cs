/*
 * Renders one plot panel that stacks several DataLayer objects, with a grid, axes, accessory
 * buttons and a mouse crosshair, and answers hit tests on the panel's zones. The
 * SetIndividualParams, SetSubViewModeParams and SetAppearanceParams methods must supply their
 * parameters first, because nearly every method reads IndPars, SubPars or AppearPar. Transform
 * asks each layer and then the button layout to recompute from those parameters. DrawDataTo
 * rebuilds an off-screen bitmap shared with all layers, paints grid, layers and axes into it, and
 * copies it into the private rectangle. DropPrivateArea later recopies that bitmap without
 * redrawing the layers, so crosshairs can follow the mouse cheaply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Ralvidor.EEG9
{
    using Ralvidor.CommonData;
    using CommonProc = Ralvidor.CommonData.CommonProc;

    using Ralvidor.Essentials;

    using Ralvidor.Media;

    using Ralvidor.Parameters;


    /// <summary>
    /// Графическое отображение сигнала.
    /// Содержит несколько объектов DataLayer у которых назначается прозрачность и для которых можно
    /// осуществить графическое наложение
    /// </summary>
    internal class Plot : ProcessingContainerElement
    {
        public Plot()
        {
        }
        public int ProcLinkIndex;

        /// <summary>
        /// Off-screen ARGB buffer holding the rendered private area. It is rebuilt on every
        /// DrawDataTo, handed to each layer through SetPrivateShadow, and reused by DropPrivateArea
        /// until the next full draw.
        /// </summary>
        internal Bitmap PrivateShadowBmp;

        /// <summary>
        /// ссылка на экземпляр параметров перов показа для отображения обрабатываемого отведения
        /// изменения этих параметров произволь на уровне Visual, их всего несколько, скобируем на вход
        /// </summary>
        public IndividualParametersPlot IndPars { get; private set; }

        /// <summary>
        /// Keeps a typed reference for this class and passes the same object to the base container,
        /// so both work on one shared parameter instance.
        /// </summary>
        public void SetIndividualParams(IndividualParametersPlot IndPars)
        {
            this.IndPars = IndPars;
            base.SetIndividualParams(IndPars);
        }

        /// <summary>
        /// ссылка на экземпляр параметров корнего типа всех графических объектов,
        /// в котором содержаться все внещние параметры, без которых невозможен показ и которые создатся
        /// на каждый показываемый Canvas
        /// </summary>
        public SubViewModePlotParameters SubPars { get; private set; }

        /// <summary>
        /// SubPars must be set before ActiveLayerIndex is assigned, because SetActiveLayer writes
        /// the chosen index back into it.
        /// </summary>
        public void SetSubViewModeParams(SubViewModePlotParameters SubPars)
        {
            this.SubPars = SubPars;
            base.SetSubViewModeParams(SubPars);
        }

        /// <summary>
        /// ссылка на структуру параметров показа канала plots
        /// </summary>
        public AppearanceParametersPlots AppearPar { get; private set; }

        public void SetAppearanceParams(AppearanceParametersPlots AppearPar)
        {
            this.AppearPar = AppearPar;
            base.SetAppearanceParams(AppearPar);
        }

        /// <summary>
        /// List order is the drawing order and also the search order of GetLayerByY. Adding through
        /// AddLayer keeps each layer's OwnIndex equal to its position.
        /// </summary>
        public List<DataLayer> Layers = new List<DataLayer>();

        /// <summary>
        /// -1 means no layer is singled out, and in that state every layer counts as active.
        /// </summary>
        private int _activeLayerIndex = -1;

        /// <summary>
        /// Returns null instead of throwing for any index outside 0..Count-1.
        /// </summary>
        public DataLayer GetLayerByIndex(int Index)
        {
            if (Index >= 0 && Index < Layers.Count) return Layers[Index];
            return null;
        }

        /// <summary>
        /// Both band edges are inclusive. When bands overlap, the earliest layer in the list wins,
        /// and null is returned when Y falls in no band.
        /// </summary>
        public DataLayer GetLayerByY(int YPosition)
        {
            foreach (var DL in Layers)
            {
                if (YPosition >= DL.fTop && YPosition <= DL.fBottom) return DL;
            }

            return null;
        }

        /// <summary>
        /// Only the list is emptied and the active index is left as it was, so after new layers are
        /// added it selects whichever layer lands at that position.
        /// </summary>
        public void ClearLayers()
        {
            Layers.Clear();
        }

        /// <summary>
        /// The layer gets a back reference to the shared list, and its OwnIndex is the count before
        /// adding; the third layer added gets 2. IsLayerActive and DrawDataTo compare against this
        /// index.
        /// </summary>
        public void AddLayer(DataLayer Layer)
        {
            Layer.ParentLayerList = Layers;
            Layer.OwnIndex = Layers.Count;
            Layers.Add(Layer);
        }

        public int ActiveLayerIndex
        {
            get => _activeLayerIndex;
            set => SetActiveLayer(value);
        }

        /// <summary>
        /// Any out-of-range index, negative or past the last layer, collapses to -1. The result is
        /// mirrored into SubPars.ActiveLayerIndex, so SubPars must not be null here.
        /// </summary>
        private void SetActiveLayer(int Index)
        {
            if (Index >= 0 && Index < Layers.Count)
                _activeLayerIndex = Index;
            else
                _activeLayerIndex = -1;

            SubPars.ActiveLayerIndex = _activeLayerIndex;
        }

        /// <summary>
        /// True for every layer when no valid active index is set; otherwise true only for the
        /// layer whose OwnIndex equals the active index.
        /// </summary>
        public bool IsLayerActive(DataLayer layer)
        {
            return _activeLayerIndex < 0 //non-active layer not specified
                   || _activeLayerIndex >= Layers.Count //active layer index is out of range
                   || _activeLayerIndex == layer.OwnIndex; //current layer is active
        }

        /// <summary>
        /// Agrees with IsLayerActive: 1 when a valid active layer is chosen, otherwise every layer
        /// counts, so 4 layers with index -1 give 4.
        /// </summary>
        public int ActiveLayersCount
        {
            get
            {
                //If there is an active layer that is not non-active layer
                if (_activeLayerIndex >= 0 //It means if non-active layer specified
                    && _activeLayerIndex < Layers.Count) //And non-active layer is in the list range
                    return 1;

                return Layers.Count;
            }
        }


        /// <summary>
        /// Every layer recomputes from the current SubPars and IndPars, then the button rectangles
        /// are laid out again from SubPars.
        /// </summary>
        public void Transform()
        {
            foreach (DataLayer Layer in Layers)
                Layer.Transform(SubPars, IndPars);
            TransformButtons(SubPars);
        }

        /// <summary>
        /// Создание графического бутера адекватного размерам SubPars
        /// При создании выброшенного буфера удаляет его, затем создает обязательно новый
        /// </summary>
        private void RecreatePrivateShadow(RectangleF PrivateRect)
        {
            // Sizes are rounded to whole hundreds plus one spare hundred, so small resizes can
            // keep the same bitmap size. If CeilUp rounds 2.5 up to 3, a width of 250 gives (3 +
            // 1) * 100 = 400. The spare area lies outside PrivateRect and is clipped away when the
            // bitmap is copied out.
            int width = (CommonProc.CeilUp(PrivateRect.Width / 100.0) + 1) * 100;
            int height = (CommonProc.CeilUp(PrivateRect.Height / 100.0) + 1) * 100;
            // An empty or negative rectangle can make the rounded size zero or less, so a 10-pixel
            // minimum is used instead.
            if (width <= 0) width = 10;
            if (height <= 0) height = 10;
            // The field is passed by ref, so the helper may put a different bitmap into
            // PrivateShadowBmp.
            bool Result = GraphicUtility.CreateBitmapDelicate(ref PrivateShadowBmp, width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb, false);

            // Each layer is pointed at the current bitmap after every recreation, so the layers
            // and Plot draw into the same buffer.
            foreach (DataLayer Layer in Layers)
                Layer.SetPrivateShadow(PrivateShadowBmp);
        }

        /// <summary>
        /// При изменении объекта удаляем связанный с этим объектом графический буфер
        /// </summary>
        public void DestroyPrivateShadow()
        {
            // Layers are detached first, so no layer keeps a reference to the bitmap destroyed
            // next.
            foreach (DataLayer Layer in Layers)
                Layer.SetPrivateShadow(null);

            GraphicUtility.DestroyBitmapDelicate(ref PrivateShadowBmp);
        }

        /// <summary>
        /// The shadow buffer is built on demand in DrawDataTo, so nothing is created here.
        /// </summary>
        protected override void CreateGraphicBuffers()
        {
        }

        public override void DestroyGraphicBuffers()
        {
            DestroyPrivateShadow();
        }



        #region Accessory buttons
        public List<AccessoryButton> BtnList;

        /// <summary>
        /// Count of centrally aligned buttons in BtnList. TransformButtons divides the free band
        /// between the top and bottom stacks by it.
        /// </summary>
        int CentralAlignedButtonsCount = 0;

        public double NormalizationValueMin = 0;
        public double NormalizationValueMax = 0;

        public double? ChasedVerticalValue;
        public double? ChasedHorizontalValue;

        /// <summary>
        /// Passing null, the default, detaches all buttons. The central count is recounted only for
        /// a non-null list, which does no harm because every button method returns early on a null
        /// BtnList.
        /// </summary>
        public void AssignButtons(List<AccessoryButton> BtnList = null)
        {
            this.BtnList = BtnList;
            if (this.BtnList == null)
                return;
            CentralAlignedButtonsCount = 0;
            foreach (var B in BtnList)
                if (B.Align == PlotButton.AlignmentType.CentralAligned)
                    CentralAlignedButtonsCount++;
        }

        /// <summary>
        /// Рассчитать для кнопок их размещение (в момент трансформации например)
        /// Результат децсь сохраняется привязанным к кнопкам. Для графической плоскости
        /// не создается свойства с распределением кнопок по плоскости, это лишь
        /// служебная информация. Поэтому расчт делается суммарный.
        /// </summary>
        /// <param name="SubPars"></param>
        public void TransformButtons(SubViewModePlotParameters SubPars)
        {
            // Top and bottom buttons stack inward from the two edges of a band as tall as
            // PrivateRect, with a 2-pixel gap. With ButtonHeight 20 and height 300, top buttons
            // land at Y 0, 22, 44 and bottom ones at 278, 256. Central buttons share whatever band
            // lies between the stacks when they are reached, so list order matters. Rectangles are
            // relative to ButtonsRect.
            if (BtnList == null)
                return;

            double privateHight = SubPars.PrivateRect.Height;
            // Buttons are inset 5 pixels on each side of ButtonsRect.
            int ButtonLeft = 5, ButtonWidth = SubPars.ButtonsRect.Width - 10, ButtonHight = SubPars.ButtonHeight;
            double _TopAligned = 0, _BottomAligned = SubPars.PrivateRect.Height;
            int _CentralIndex = 0;
            foreach (AccessoryButton B in BtnList)
            {
                switch (B.Align)
                {
                    case PlotButton.AlignmentType.CentralAligned:
                        {
                            // Each central button is centered in its own equal slice. For example,
                            // with a work height of 300, 3 buttons and a button height of 20, the
                            // first button's Y is 300*0.5/3 - 10 = 40 below the top stack.
                            double workHeight = _BottomAligned - _TopAligned;
                            double _calulatedButtonY = _TopAligned + workHeight * (_CentralIndex + 0.5) /
                                                       CentralAlignedButtonsCount - SubPars.ButtonHeight / 2;
                            B.Rect = new Rectangle(ButtonLeft, CommonProc.FloorDown(_calulatedButtonY), ButtonWidth, ButtonHight);
                            _CentralIndex += 1;
                        }
                        break;
                    case PlotButton.AlignmentType.TopAligned:
                        {
                            B.Rect = new Rectangle(ButtonLeft, CommonProc.FloorDown(_TopAligned), ButtonWidth, ButtonHight);
                            _TopAligned += ButtonHight + 2;
                        }
                        break;
                    case PlotButton.AlignmentType.BottomAligned:
                        {
                            _BottomAligned -= ButtonHight + 2;
                            B.Rect = new Rectangle(ButtonLeft, CommonProc.FloorDown(_BottomAligned), ButtonWidth, ButtonHight);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Посмотреть нет ли среди данных кнопок по указанной точке, по координатам
        /// Возвращается PlotButtonsActions.None - указатель данных или же само указанное действие назначенное кнопке
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="SubPars"></param>
        /// <returns></returns>
        public AccessoryButtonAction GetButtonAction(int x, int y, SubViewModePlotParameters SubPars)
        {
            // Button rectangles are relative to ButtonsRect, which is itself relative to BodyRect,
            // so both offsets are added before testing. Edges are half-open, and the first
            // matching button in list order wins.
            if (BtnList != null)
            {
                int LefTopX = this.BodyRect.Left + SubPars.ButtonsRect.Left;
                int LefTopY = this.BodyRect.Top + SubPars.ButtonsRect.Top;
                foreach (AccessoryButton B in BtnList)
                {
                    if (x >= LefTopX + B.Rect.Left && x < LefTopX + B.Rect.Right &&
                        y >= LefTopY + B.Rect.Top && y < LefTopY + B.Rect.Bottom) return B.Action;
                }
            }

            return AccessoryButtonAction.None;
        }
        #region DrawGrid -function

        public void DrawGrid(Graphics g, Rectangle TargetRect, Color BackColor, SubViewModePlotParameters SubPars, bool DrawVertical, bool DrawHorizontal)
        {
            // The minor line colour mixes the background with the grid colour using the helper's
            // parameter 50. Major lines use the grid colour itself.
            Color colorGrid = GraphicUtility.IntToColor(GraphicUtility.GetDissolveColor(GraphicUtility.ColorToInt(BackColor), this.AppearPar.GridColor.ToUint(), 50), true);
            using (Pen penWMajor = new Pen(AppearPar.GridColor.ToColor()))
            {
                using (Pen penWMinor = new Pen(colorGrid))
                {
                    int StepMajor = 10;
                    //вертикальная линия вниз от hostRect.Top=0
                    if (IndPars.GridHorizontal == true)
                    {
                        if (DrawHorizontal == true)
                        {
                            int iTic = 0;
                            StepMajor = 10;
                            if (IndPars.ResultHDataSign == PlotDataSign.PositiveSignData)
                            {
                                // Ticks advance by iHorzRulerStepTic and map to X = tick *
                                // fHorzRulerStretchFactor, and every tick divisible by 10 uses the
                                // major pen. With step 1 and factor 5, lines fall at X 0, 5, 10…,
                                // with major ones at 0, 50, 100. The loop stops at the right edge
                                // of TargetRect or at tick 10000.
                                while (iTic < 10000)
                                {
                                    int Pos = CommonProc.FloorDown((double)(iTic * SubPars.fHorzRulerStretchFactor));
                                    if (Pos >= TargetRect.Width) break;
                                    if ((iTic % StepMajor) == 0)
                                        g.DrawLine(penWMajor, Pos, 0, Pos, TargetRect.Height);
                                    else
                                        g.DrawLine(penWMinor, Pos, 0, Pos, TargetRect.Height);
                                    iTic += SubPars.iHorzRulerStepTic;
                                }
                            }
                        }
                    }
                    //горизонтальная линия влево от this.VisualRect.Left=0
                    if (IndPars.GridVertical == true)
                        if (DrawVertical == true && IndPars.GainControlMode == VerticalUnitsControlMode.SetByVertStep)//выключить при задании вручную
                        {
                            // Horizontal lines run only when gain follows the vertical step, and
                            // they are measured from AxisHorizontalY. Only every tenth tick,
                            // excluding tick 0 on the axis itself, gets a line, always with the
                            // major pen. The loop stops once a line would rise above the top.
                            double dPos = IndPars.AxisHorizontalY;
                            int iPos = CommonProc.FloorDown(dPos);
                            StepMajor = 10;
                            for (int i = 0; i < 1000; i += IndPars.iVertStep_Tic)
                            {
                                double iVertPos = i * IndPars.fVertGridStretch_Factor;
                                if (dPos - iVertPos < 0) break;
                                if (((i % StepMajor) == 0) && (i != 0))
                                {
                                    if (IndPars.ResultVDataSign == PlotDataSign.Zero)
                                    {
                                        // Zero-sign data is mirrored below the axis, with rounding
                                        // that differs by side. With the axis at 100, stretch 4
                                        // and tick 10, the offset is 40, so lines go at 100 -
                                        // (int)40.5 = 60 and 100 + (int)39.5 = 139.
                                        int iVertGrid = (int)(iVertPos + 0.5);
                                        g.DrawLine(penWMajor, 0, iPos - iVertGrid, TargetRect.Width, iPos - iVertGrid);
                                        iVertGrid = (int)(iVertPos - 0.5);
                                        g.DrawLine(penWMajor, 0, iPos + iVertGrid, TargetRect.Width, iPos + iVertGrid);
                                    }
                                    else
                                    {
                                        // Other signs get only the line above the axis.
                                        int iVertGrid = (int)(iVertPos + 0.5);
                                        g.DrawLine(penWMajor, 0, iPos - iVertGrid, TargetRect.Width, iPos - iVertGrid);
                                    }
                                }
                            }
                        }
                }
            }
        }
        #endregion

        #region DrawVAxis
        public void DrawVAxis(Graphics g, Pen AxisPen)
        {
            // X is in private-area coordinates, so the line belongs in the shadow bitmap and spans
            // its full private height.
            int Pos = CommonProc.FloorDown(IndPars.AxisVerticalX);
            g.DrawLine(AxisPen, Pos, 0, Pos, this.PrivateRect.Height);
        }
        #endregion

        #region DrawHAxis
        public void DrawHAxis(Graphics g, Pen AxisPen, DataLayer layer)
        {
            // Each layer gets its own zero line at its fZeroYLevel. The right end at Width - 1
            // keeps the line inside the last pixel column.
            int Pos = CommonProc.FloorDown(layer.fZeroYLevel);
            g.DrawLine(AxisPen, 0, Pos, this.PrivateRect.Width - 1, Pos);
        }
        #endregion

        #region DrawMargin

        public void DrawMargin(Graphics g)
        {

        }

        #endregion

        #region Button
        public void DrawButtons(Graphics g, SubViewModePlotParameters SubPars)
        {
            if (BtnList == null)
                return;
            // ButtonsRect is shifted by BodyRect into outer coordinates, the same mapping
            // GetButtonAction uses, so drawn and clickable positions agree.
            RectangleF rctShift = SubPars.ButtonsRect;
            rctShift.X += BodyRect.Left;
            rctShift.Y += BodyRect.Top;

            using (Pen penBlack = new Pen(System.Drawing.Color.Black))
            {
                using (SolidBrush fontBrush = new SolidBrush(AppearPar.DescriptionTextColor.ToColor()))
                {
                    using (SolidBrush brushBlack = new SolidBrush(System.Drawing.Color.Black))
                    {
                        foreach (AccessoryButton B in BtnList)
                        {
                            Rectangle rctBtn = B.Rect;
                            rctBtn.X += CommonProc.FloorDown(rctShift.Left); rctBtn.Y += CommonProc.FloorDown(rctShift.Top);
                            int delta = 0;
                            // Layer selector buttons carry a layer index in the low 16 bits of
                            // Action, with the upper bits equal to LayerSelector; LayerSelector
                            // plus 2 refers to layer 2. The selector of the current active layer
                            // is filled light grey.
                            if (((int)B.Action & ~0xffff) == (int)AccessoryButtonAction.LayerSelector)
                            {
                                int layerIndex = (int)B.Action & 0xffff;
                                bool Activated = layerIndex == this.ActiveLayerIndex;
                                if (Activated)
                                {
                                    using (SolidBrush focusBrush = new SolidBrush(Color.LightGray))
                                        g.FillRectangle(focusBrush, rctBtn);
                                }
                            }

                            // Text is centred on ButtonHeight plus one pixel. TransformButtons
                            // makes each rectangle exactly ButtonHeight tall, so the offset comes
                            // to 1 pixel, and delta stays 0.
                            int iTop = rctBtn.Top + (rctBtn.Height - SubPars.ButtonHeight) / 2 + 1 + delta;
                            int iLeft = rctBtn.Left + delta;

                            g.DrawString(B.Title, AppearPar.ScaleFont, fontBrush, iLeft, iTop);
                        }
                    }
                }
            }
        }
        #endregion

        #region DrawDataTo
        /// <summary>
        /// Titles and buttons go straight onto the caller's Graphics. Grid, layers and axes are
        /// rendered into the shadow bitmap, which is rebuilt on every call and only then copied
        /// into PrivateRect.
        /// </summary>
        public void DrawDataTo(Graphics ExternalGraphics, bool Magnified, bool Focused)
        {
            Rectangle rct = this.BodyRect;

            const bool DrawCommonBackground = false;
            //По умолчанию Back по умолчанию Backcolor
            if (DrawCommonBackground)
            {
                using (SolidBrush BackBrush = new SolidBrush(this.AppearPar.BackColor.ToColor()))
                    ExternalGraphics.FillRectangle(BackBrush, rct);
            }

            Color commonBackColor = this.AppearPar.BackColor.ToColor();
            Color panelBackColor = this.AppearPar.PlotBackColor.ToColor();

            DrawTitles(ExternalGraphics, AppearPar, SubPars);

            DrawButtons(ExternalGraphics, SubPars);

            RecreatePrivateShadow(SubPars.PrivateRect);
            using (Graphics shadowGraphics = Graphics.FromImage(this.PrivateShadowBmp))
            {
                // The shadow bitmap's origin is the private area's top-left corner, so everything
                // drawn into it uses 0-based coordinates of PrivateRect's size.
                Rectangle zerodRect = new Rectangle(0, 0, this.PrivateRect.Width, this.PrivateRect.Height);

                // In Surface mode neither the panel background nor the grid is painted, so the
                // bitmap stays transparent wherever layers do not draw. Other modes fill only when
                // PlotBackColor is defined.
                if (IndPars.FillMode != PlotFillMode.Surface && AppearPar.PlotBackColor.IsDefined())
                {
                    //Можно нарисовать и в теневом буфере но при этолм длжен сохранится BackColor для всего отведения
                    //который получен в вышестоящем канале
                    //Это сделано для Surface3d для нарисовки цветными столбиками, без черных линий
                    using (SolidBrush PrivateBackBrush = new SolidBrush(panelBackColor))
                        shadowGraphics.FillRectangle(PrivateBackBrush, zerodRect);
                }

                //отрисовываем на графической поверхности личные элементы
                shadowGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

                if (IndPars.FillMode != PlotFillMode.Surface)
                {
                    DrawGrid(shadowGraphics, this.PrivateRect, panelBackColor, SubPars, true, true);
                }

                using (System.Drawing.Pen AxisPen = new Pen(this.AppearPar.AxisColor.ToColor()))
                {
                    DataLayer ActiveLayer = null;
                    // Inactive layers are drawn first, and the active one is held back and drawn
                    // last so it ends up on top. With index -1, all layers are drawn in list
                    // order. Each layer's horizontal axis follows its own data.
                    for (int LayerIndex = 0; LayerIndex < Layers.Count; LayerIndex++)
                    {
                        DataLayer Layer = Layers[LayerIndex];

                        if (_activeLayerIndex != LayerIndex)
                        {
                            Layer.DrawDataTo(shadowGraphics, this.PrivateRect, _activeLayerIndex, SubPars, IndPars);

                            if (SubPars.AxisEnabled == true)
                            {
                                DrawHAxis(shadowGraphics, AxisPen, Layer);
                            }
                        }
                        else
                        {
                            ActiveLayer = Layer;
                        }
                    }

                    if (ActiveLayer != null)
                    {
                        ActiveLayer.DrawDataTo(shadowGraphics, this.PrivateRect, _activeLayerIndex, SubPars, IndPars);
                        if (SubPars.AxisEnabled == true)
                        {
                            DrawHAxis(shadowGraphics, AxisPen, ActiveLayer);
                        }
                    }

                    // The vertical axis is drawn after all layers so data cannot cover it.
                    if (SubPars.AxisEnabled == true)
                    {
                        DrawVAxis(shadowGraphics, AxisPen);
                    }
                }
            }
            DrawPrivateArea(ExternalGraphics);
        }

        private void DrawPrivateArea(Graphics g)
        {
            // The caller's compositing mode is saved and restored, so the copy leaves that
            // Graphics state unchanged. The bitmap is placed unscaled at PrivateRect and clipped
            // to its size, so the spare padding never shows.
            System.Drawing.Drawing2D.CompositingMode CompMode = g.CompositingMode;
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            g.DrawImageUnscaledAndClipped(PrivateShadowBmp, this.PrivateRect);
            g.CompositingMode = CompMode;
        }

        /// <summary>
        /// Repaints the last rendered private area from the buffer without re-rendering layers,
        /// then overlays crosshairs at X and Y, relative to PrivateRect. DrawDataTo must have run
        /// first, since it creates the bitmap. CursorOn follows only the horizontal result: it
        /// turns false when Y leaves the area, which stops both lines on later calls until the
        /// caller sets it again.
        /// </summary>
        public void DropPrivateArea(Graphics ExternalGraphics, int X, int Y, bool ExtremumDetect, bool TopArea, ref bool CursorOn, bool VerticalCursorEnabled, bool HorizontalCursorEnabled)
        {
            DrawPrivateArea(ExternalGraphics);
            if (CursorOn == true)
            {
                if (HorizontalCursorEnabled == true)
                    CursorOn = DrawCrossHairH(ExternalGraphics, Y);
                if (VerticalCursorEnabled == true)
                    DrawCrossHairV(ExternalGraphics, X);
            }
        }

        /// <summary>
        /// Y is relative to the private area's top. Out of range, nothing is drawn and false is
        /// returned; otherwise a black line spans the full width.
        /// </summary>
        public bool DrawCrossHairH(Graphics ExternalGraphics, int Y)
        {
            bool Result = false;
            if (Y < 0 || Y >= this.PrivateRect.Height) return Result;

            using (Pen CrossPen = new Pen(System.Drawing.Color.Black))
                ExternalGraphics.DrawLine(CrossPen, this.PrivateRect.Left, this.PrivateRect.Top + Y, this.PrivateRect.Right - 1, this.PrivateRect.Top + Y);

            return Result = true;
        }

        /// <summary>
        /// X is relative to the private area's left edge. Out of range, nothing is drawn and false
        /// is returned; otherwise a black line spans the full height.
        /// </summary>
        public bool DrawCrossHairV(Graphics ExternalGraphics, int X)
        {
            bool Result = false;
            if (X < 0 || X >= this.PrivateRect.Width) return Result;

            using (Pen CrossPen = new Pen(System.Drawing.Color.Black))
                ExternalGraphics.DrawLine(CrossPen, this.PrivateRect.Left + X, this.PrivateRect.Top, this.PrivateRect.Left + X, this.PrivateRect.Bottom - 1);

            return Result = true;
        }

        /// <summary>
        /// к данному моменту параметры наличия transpose  и смещения валиды. 
        /// В даноый методе только расчитываем работу со смещением. 
        /// Отражают ли позиции данных значения в измеряемых единицах ?
        /// данный метод  используется для позиционирования данных под курсором мыши
        /// </summary>
        /// <param name="Sens"></param>
        /// <returns></returns>
        public int GetHorizontalOverrunIndex(float Sens)
        {
            // Mouse positioning uses only the first layer, and with no layers the result is 0.
            DataLayer FirstLayer = GetLayerByIndex(0);
            if (FirstLayer == null) 
                return 0;
            return FirstLayer.GetHorizontalOverrunIndex(Sens);
        }

        #endregion

        /// <summary>
        /// Half-open test of CheckRect after shifting it by BodyRect's top-left corner into the
        /// caller's coordinates.
        /// </summary>
        private bool IsHit(int x, int y, Rectangle CheckRect, Rectangle BodyRect)
        {
            if (x >= BodyRect.Left + CheckRect.Left && x < BodyRect.Left + CheckRect.Right &&
                y >= BodyRect.Top + CheckRect.Top && y < BodyRect.Top + CheckRect.Bottom) return true;
            return false;
        }

        /// <summary>
        /// Same test for a float rectangle, with the integer point compared against float edges.
        /// </summary>
        private bool IsHit(int x, int y, RectangleF CheckRect, Rectangle BodyRect)
        {
            if (x >= BodyRect.Left + CheckRect.Left && x < BodyRect.Left + CheckRect.Right &&
                y >= BodyRect.Top + CheckRect.Top && y < BodyRect.Top + CheckRect.Bottom) return true;
            return false;
        }

        /// <summary>
        /// Zones are tested in a fixed order and the first hit wins, so the private area takes
        /// priority over any zone overlapping it. A point outside all zones gives None.
        /// </summary>
        public HitZone GetHitZone(int x, int y, SubViewModePlotParameters SubPars)
        {
            if (IsHit(x, y, SubPars.PrivateRect, BodyRect)) return HitZone.Private;
            if (IsHit(x, y, SubPars.ButtonsRect, BodyRect)) return HitZone.Buttons;
            if (IsHit(x, y, SubPars.MarginRect, BodyRect)) return HitZone.Buttons;
            if (IsHit(x, y, SubPars.TitleRect, BodyRect)) return HitZone.Title;
            if (IsHit(x, y, SubPars.DescriptionRect, BodyRect)) return HitZone.Description;
            if (IsHit(x, y, SubPars.VRulerRect, BodyRect)) return HitZone.VerticalRuler;
            if (IsHit(x, y, SubPars.HRulerRect, BodyRect)) return HitZone.HorizontalRuler;
            return HitZone.None;
        }

        public enum HitZone
        {
            None,
            Private,
            VerticalRuler,
            HorizontalRuler,
            Title,
            Description,
            Margin,
            Buttons
        }

        /// <summary>
        ///  Костыль - неявное сталкивание изображений. Непонятно нужно это всралось
        /// </summary>
        public const float Width_Default = 1290f / 10f;

        /// <summary>
        /// Костыль - неявное сталкивание изображений. Непонятно нужно это всралось
        /// </summary>
        public const float Height_Default = 900f / 10f;

        /// <summary>
        /// Zoom corresponding to a single spin of mouse wheel (described in IndividualParametersPlot.SetZoom)
        /// </summary>
        public const double ZoomFactor = 1.01;

        /// <summary>
        /// Stretch corresponding to a single click of PageUp/PageDown button  (described in IndividualParametersPlot.SetStretchH)
        /// </summary>
        public const double ScaleFactor = 1.1;

        /// <summary>
        /// Gain corresponding to a single click of Up Arrow/Down Arrow button (described in IndividualParametersPlot.GainChange)
        /// </summary>
        public const double GainFactorKeyboard = 1.2;

        /// <summary>
        /// Gain corresponding to a single spin of mouse wheel (described in IndividualParametersPlot.GainChange)
        /// </summary>
        public const double GainFactorWheel = 1.05;

        public override string ToString()
        {
            string s = "";
            s +=GridXIndex.ToString() + ", " + GridYIndex.ToString() + "] ";
            return "";
        }

        #endregion
    }
}
