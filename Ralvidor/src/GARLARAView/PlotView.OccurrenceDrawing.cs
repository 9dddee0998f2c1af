/*
 * Draws occurrence overlays on the plot: edge lines for occurrence tails and their clusters,
 * long-term interval bars and comb marks, the filled and labelled box of an occurrence sprite, and
 * the wave detector trace with its node markers. DrawTailFrames walks TailDrawList and turns
 * collapsed sample offsets into back-area pixels as floor(offset * TimeStretch) - PageX. It sets
 * the renderer pen and passes each span to DrawTailFrame or DrawClusterFrame, which only choose a
 * line style and hand off to DrawFrame. DrawFrame draws the visible edges with that current pen,
 * then a comb via DrawComb or a two-line bar via DrawLongTermInterval, and both end in
 * DrawLongTermLine. GetOccurrenceSize and RenderOccurrence measure and paint one sprite into a
 * caller-supplied Graphics, using the renderer's first stamp font. DrawWaveDetect overwrites the
 * race's RenderTicStart, RenderTicCount and SmartX_Reserved to draw the detected wave, and puts
 * the saved SmartX_Reserved back after drawing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Remoting.Contexts;

using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Render;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView
{
    public partial class PlotView : UserControl
    {
        /// <summary>
        /// Draws the frames of occurrence tails in TailDrawList, either once per tail or once per
        /// cluster of a clustered tail. It returns early when occurrences cannot be drawn or the
        /// list is empty. The pen is set on the renderer here before each DrawTailFrame or
        /// DrawClusterFrame call, because DrawFrame draws with whatever pen is current.
        /// </summary>
        void DrawTailFrames()
        {
            // отрисовка скоплений эпизодов

            if (!CanDrawOccurrences())
            {
                return;
            }

            if (TailDrawList.Count == 0)
            {
                return;
            }


            // вычислям координаты фрейма по вертикали
            int y1;
            y1 = GetFillTop();
            int y2;
            y2 = GetFillBottom();

            int x1;
            int x2;

            int EdgeFirstX = this.FirstBackX;
            int EdgeLastX = this.LastBackX;

            SetOccurrenceDrawEdges(ref EdgeFirstX, ref EdgeLastX);


            List<Sprite> LS;
            LS = TailDrawList;

            int CollapsedOffset;
            CollapsedOffset = CommonProc.FloorDown((PageX.Value + this.Compound.PrimaryDataView.ScaleRace.SmartX) /
                this.Compound.PrimaryDataView.ScaleRace.TimeStretch);

            // A sprite is skipped unless it has an occurrence with a tail, that occurrence's tail
            // frame is visible, and the sprite's vertical zone is valid. The frame then spans the
            // sprite's resource zone vertically, whatever the fill bounds were.
            foreach (Sprite obj in LS)
            {
                if (obj.Occurrence_Link == null)
                {
                    continue;
                }

                if (obj.Occurrence_Link.Tail == null)
                {
                    continue;
                }

                if (!obj.Occurrence_Link.TailFrameVisible)
                {
                    continue;
                }

                if (!obj.VerticalZoneValid)
                {
                    continue;
                }

                y1 = obj.Resource.ZoneTop;
                y2 = obj.Resource.ZoneBottom;

                uint FrameColor;
                FrameColor = obj.Occurrence_Link.FrameColor;

                // On the print renderer, tag clusters get no tail frame at all. In grayscale print
                // the occurrence's own frame colour is replaced with the SingleSelected style
                // colour.
                if (this.Renderer.PlatformType == RendererType.Print)
                {
                    if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.TagCluster)
                    {
                        continue;
                    }

                    if (this.PrintPar.GrayScale)
                    {
                        FrameColor = this.PlotPar.Style.Element[(int)DataPlotElementType.SingleSelected].Col.ToUint();
                    }
                }


                Boolean LeftVisible;
                // IntervalState is read as two flags: bit 0 shows the left edge and bit 1 the
                // right edge. For example, state 3 shows both edges, 2 only the right one, and 0
                // neither.
                LeftVisible = (obj.Occurrence_Link.Tail.IntervalState & 1) > 0;
                Boolean RightVisible;
                RightVisible = (obj.Occurrence_Link.Tail.IntervalState & 2) > 0;


                // A clustered tail is drawn cluster by cluster over the inclusive index range
                // InternalStartIndex..InternalStopIndex. A start index of -1 means no range, and
                // nothing is drawn.
                if (obj.Occurrence_Link.Tail.Clustered)
                {
                    if (obj.InternalStartIndex != -1)
                    {
                        for (int j = obj.InternalStartIndex; j <= obj.InternalStopIndex; j++)
                        {
                            TailCluster T;
                            T = obj.Occurrence_Link.Tail.Clusters.Items[j];
                            // Clusters whose collapsed state is Invalid have no usable offsets and
                            // are skipped.
                            if (T.CollapsedState == (byte)TickIntervalSimpleState.Invalid)
                            {
                                continue;
                            }


                            // A cluster that starts at or past the session's maximum collapsed
                            // sample count lies wholly outside the data and is skipped. A stop
                            // past that limit is cut back to the limit, so the frame ends at the
                            // data end.
                            if (T.CollapsedOffsetStart >= this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax)
                            {
                                continue;
                            }

                            Int64 OffsetStop;
                            OffsetStop = T.CollapsedOffsetStop;
                            if (OffsetStop >= this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax)
                            {
                                OffsetStop = this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax;
                            }

                            // Offset to pixel: with start 1000, TimeStretch 0.5 and PageX 200, x1
                            // = 500 - 200 = 300. A start beyond LastBackX ends the loop rather
                            // than skipping one cluster, which assumes the clusters that follow
                            // start even further right.
                            x1 = CommonProc.FloorDown(T.CollapsedOffsetStart * this.Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
                            if (x1 > LastBackX)
                            {
                                break;
                            }
                            x2 = CommonProc.FloorDown(OffsetStop * this.Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;
                            // A cluster that ends before the first visible pixel is skipped, but
                            // later clusters are still examined.
                            if (x2 < FirstBackX)
                            {
                                continue;
                            }

                            // Both ends are clamped to the visible back range, so DrawFrame's own
                            // out-of-range tests never reject a cluster edge.
                            if (x1 < FirstBackX)
                            {
                                x1 = FirstBackX;
                            }
                            if (x2 > LastBackX)
                            {
                                x2 = LastBackX;
                            }

                            // Basic and extra clusters get no frame, even though their coordinates
                            // were computed.
                            if ((obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.ClusterBasic) || (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.ClusterExtra))
                            {
                                continue;
                            }

                            // Selected clusters use a dashed pen and dashed style, and their right
                            // edge is never drawn. Other clusters use a solid pen with both edge
                            // flags taken from IntervalState.
                            if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.SelectedCluster || obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.SelectedClusterExtra)
                            {
                                this.Renderer.SetPen(FrameColor, ColorCombinationMode.Uniform, PenLineStyle.Dashed);
                                DrawClusterFrame(obj.Occurrence_Link, x1, x2, y1, y2, LeftVisible, false, true);
                            }
                            else
                            {
                                this.Renderer.SetPen(FrameColor, ColorCombinationMode.Uniform, PenLineStyle.Solid);
                                DrawClusterFrame(obj.Occurrence_Link, x1, x2, y1, y2, LeftVisible, RightVisible, false);
                            }
                        }
                    }
                }
                else  // не кластер
                {
                    // An unclustered tail is not clamped here: x1 and x2 may lie off screen, and
                    // DrawFrame decides per edge whether to draw it.
                    Renderer.SetPen(FrameColor, ColorCombinationMode.Uniform, PenLineStyle.Solid);

                    Int64 OffsetStart;
                    OffsetStart = obj.Occurrence_Link.Tail.CollapsedOffsetStart;


                    // A tail that starts past the maximum collapsed sample count is not drawn; its
                    // stop is clamped to that maximum just as a cluster's is.
                    if (OffsetStart >= this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax)
                    {
                        continue;
                    }

                    // двухсторонняя отрисовка
                    x1 = CommonProc.FloorDown(OffsetStart * this.Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;

                    Int64 OffsetStop;
                    OffsetStop = obj.Occurrence_Link.Tail.CollapsedOffsetStop;
                    if (OffsetStop >= this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax)
                    {
                        OffsetStop = this.Compound.SessionLink.Parameters.TotalCollapsedSampleCountMax;
                    }

                    x2 = CommonProc.FloorDown(OffsetStop * this.Compound.PrimaryDataView.ScaleRace.TimeStretch) - PageX.Value;

                    DrawTailFrame(obj.Occurrence_Link, x1, x2, y1, y2, LeftVisible, RightVisible);
                }
            }
        }


        /// <summary>
        /// Отрисовка фрейма хвоста эпизода (скопления)
        /// </summary>
        private void DrawTailFrame(GraphicOccurrence occ, int x1, int x2, int y1, int y2, Boolean LeftVisible, Boolean RightVisible)
        {
            // Edge lines are drawn only for a tail that can be moved horizontally and is not in
            // Selected status. Otherwise the style stays None, and DrawFrame skips the edges but
            // still draws the interval bar or comb.
            FrameLineDrawStyle Style = FrameLineDrawStyle.None;

            if (occ.TailHorizontallyMovable && occ.Status != OccurrenceStatus.Selected)
            {
                Style = FrameLineDrawStyle.Solid;
            }

            DrawFrame(occ, x1, x2, y1, y2, LeftVisible, RightVisible, Style);
        }


        /// <summary>
        /// Same as DrawTailFrame, but the edge condition is ClusterAnyEdgeMovable, and Dashed
        /// chooses dashed rather than solid edge lines.
        /// </summary>
        private void DrawClusterFrame(GraphicOccurrence occ, int x1, int x2, int y1, int y2, Boolean LeftVisible, Boolean RightVisible, Boolean Dashed)
        {
            FrameLineDrawStyle Style = FrameLineDrawStyle.None;

            if (occ.ClusterAnyEdgeMovable && occ.Status != OccurrenceStatus.Selected)
            {
                if (Dashed)
                {
                    Style = FrameLineDrawStyle.Dashed;
                }
                else
                {
                    Style = FrameLineDrawStyle.Solid;
                }
            }

            DrawFrame(occ, x1, x2, y1, y2, LeftVisible, RightVisible, Style);
        }


        /// <summary>
        /// Draws the left and right edges of one span, then its interval mark. x1 and x2 are
        /// relative to the back area and get offset by BackArea.Left when drawn. Each MarkOut value
        /// records where its edge fell: -1 left of the visible range, 1 right of it, 0 inside. It
        /// stays 0 when that edge is not shown.
        /// </summary>
        private void DrawFrame(GraphicOccurrence occ, int x1, int x2, int y1, int y2, Boolean LeftVisible, Boolean RightVisible, FrameLineDrawStyle Style)
        {
            // в кач-ве аналога DrawTailFrame

            int FirstBackX = this.FirstBackX;
            int LastBackX = this.LastBackX;

            // 1. слева
            Int32 MarkOutLeft = 0;
            // A left edge off either side of the visible range is not drawn, but its side is
            // remembered for the marking test below. Style None matches neither case, so no line
            // is drawn.
            if (LeftVisible)
            {
                // отбрасывание случая, когда отрисован далеко в прошлом хвост вроде закончился слева
                if (x1 < FirstBackX)
                {
                    MarkOutLeft = -1;
                }
                else if (x1 > LastBackX)
                {
                    MarkOutLeft = 1;
                }

                if (MarkOutLeft == 0)
                {
                    switch (Style)
                    {
                        case FrameLineDrawStyle.Solid:
                            Renderer.LineV(Renderer.BackArea.Left + x1, y1, y2);
                            break;

                        case FrameLineDrawStyle.Dashed:
                            Renderer.DashedVLine(Renderer.BackArea.Left + x1, y1, y2);
                            break;
                    }
                }
            }


            // 2. справа
            Int32 MarkOutRight = 0;
            // The right edge follows the same rules as the left edge, at x2.
            if (RightVisible)
            {
                // отбрасывание случая, когда отрисован далеко в будущем хвост вроде закончился справа
                if (x2 < FirstBackX)
                {
                    MarkOutRight = -1;
                }
                else if (x2 > LastBackX)
                {
                    MarkOutRight = 1;
                }

                if (MarkOutRight == 0)
                {
                    switch (Style)
                    {
                        case FrameLineDrawStyle.Solid:
                            Renderer.LineV(Renderer.BackArea.Left + x2, y1, y2);
                            break;


                        case FrameLineDrawStyle.Dashed:
                            Renderer.DashedVLine(Renderer.BackArea.Left + x2, y1, y2);
                            break;
                    }
                }
            }


            // A monoselected occurrence gets a mark across its full height if it is vertically
            // movable or linked by its left or right edge. The mark is dropped when either edge is
            // hidden, or when both edges fall off the same side (product 1). Example: x1 = -50 and
            // x2 = -10 are both left of view, so -1 * -1 = 1 and no mark is drawn; x1 left and x2
            // right give -1 and the mark is kept.
            if (occ.Status == OccurrenceStatus.Monoselected)
            {
                Boolean Mark;
                Mark = occ.TailVerticallyMovable || occ.LinkMode == LabelLinkMode.LeftEdge || occ.LinkMode == LabelLinkMode.RightEdge;

                if (Mark)
                {
                    if ((!LeftVisible) || (!RightVisible) || (MarkOutLeft * MarkOutRight == 1))
                    {
                        Mark = false;
                    }
                }


                if (Mark)
                {
                    // Comb-mode occurrences get evenly spaced ticks; all others get the two-line
                    // long-term bar over the full y1..y2 height.
                    if (occ.ServiceMode == ServiceOccurrenceMode.Comb)
                    {
                        DrawComb(x1, x2, y1, y2);
                    }
                    else
                    {
                        DrawLongTermInterval(x1, x2, y1, y2);
                    }
                }
            }
            else
            {
                // Occurrences that are not monoselected get a bar on their last two pixel rows
                // instead: y2 - 1 and y2 become the bar's two lines.
                DrawLongTermInterval(x1, x2, y2 - 1, y2);
            }
        }


        /// <summary>
        /// Draws two horizontal lines at Y1 and Y2 between X1 and X2, after ordering the ends and
        /// clamping them to the visible window widened by one scroll step on each side. The window
        /// is computed from view_X - PageX and the view area width.
        /// </summary>
        private void DrawLongTermInterval(Int32 X1, Int32 X2, Int32 Y1, Int32 Y2)
        {
            // The widening margin equals one pixel scroll step.
            Double EdgeExtent = (Double)PixelScroll_Step;

            Int32 Left = X1;
            Int32 Right = X2;
            Boolean RightEdgeTouch = false;
            Boolean RightEdgeBoundOut = false;
            Boolean LeftEdgeTouch = false;
            Boolean LeftEdgeBoundOut = false;

            // инвертирует если надо
            if (Left > Right)
            {
                Int32 Swap = Left;
                Left = Right;
                Right = Swap;
            }


            // правый (визуальный) край хвоста приблизился к правому (визуальному) краю экрана
            // продлить на ровную величину шага прокрутки (на самый край)
            Int32 Edge = (Int32)(view_X.Value - PageX.Value + Renderer.ViewArea.Width + EdgeExtent);
            if (Right > Edge)
            {
                Right = Edge;
                RightEdgeTouch = true;
            }

            // левый (визуальный) край хвоста вышел за правый (визуальный) край экрана
            Edge = (Int32)(this.view_X.Value - this.PageX.Value + Renderer.ViewArea.Width + EdgeExtent);
            if (Left > Edge)
            {
                Left = Edge;
                LeftEdgeTouch = true;
            }

            // правый визуальный край хвоста выбит за левый визуальный край экрана
            Edge = (Int32)((view_X.Value - PageX.Value) - EdgeExtent);
            if (Right < Edge)
            {
                Right = Edge;
                RightEdgeBoundOut = true;
            }

            // левый визуальный край хвоста выбит за левый визуальный край экрана
            Edge = (Int32)((view_X.Value - PageX.Value) - EdgeExtent);
            if (Left < Edge)
            {
                Left = Edge;
                LeftEdgeBoundOut = true;
            }


            // края отброшены, но это не совпадает с приближением к краям экрана
            // тогда сокращаем еще на повороте
            if (LeftEdgeBoundOut && !RightEdgeBoundOut)
            {
                Left -= (Int32)EdgeExtent;
                if (Left < X1)
                {
                    Left = X1;
                }
            }
            if (RightEdgeTouch && !LeftEdgeTouch)
            {
                Right += (Int32)EdgeExtent;
                if (Right > X2)
                {
                    Right = X2;
                }
            }

            // The bar is two lines, one at each given height; DrawLongTermLine skips them when
            // Left equals Right.
            DrawLongTermLine(Left, Right, Y1);
            DrawLongTermLine(Left, Right, Y2);
        }


        /// <summary>
        /// Draws vertical ticks from x1 toward x2 in steps of a tenth of the span, skipping ticks
        /// outside FirstBackX..LastBackX, then a horizontal line through the middle height.
        /// Example: x1 0 and x2 100 give D 10 and ticks at 0, 10, ... 90; at C = 100 the test C
        /// &gt;= 99 stops the loop, so no tick is drawn at x2. When x2 &lt;= x1 the first test
        /// already stops the loop after one tick at x1.
        /// </summary>
        private void DrawComb(Int32 x1, Int32 x2, Int32 y1, Int32 y2)
        {
            Double D = (x2 - x1) / 10.0;
            Double C;
            C = x1;
            while (true)
            {
                if (C >= FirstBackX && C <= LastBackX)
                {
                    Int32 X = Renderer.BackArea.Left + CommonProc.FloorDown(C);
                    Renderer.LineV(X, y1, y2);
                }

                C += D;

                if (C >= x2 - 1)
                {
                    break;
                }
            }

            // Middle row by integer division: y1 10 and y2 20 give 15, and y1 10 and y2 21 also
            // give 15.
            Int32 Y = y1 + (y2 - y1) / 2;
            DrawLongTermLine(x1, x2, Y);
        }


        /// <summary>
        /// Draws one horizontal line at back-area x positions. Equal ends draw nothing. When X1
        /// &gt; X2 the span is drawn as two pieces: from 2 pixels left of the back area to X2, and
        /// from X1 to 2 pixels past the view width.
        /// </summary>
        private void DrawLongTermLine(Int32 X1, Int32 X2, Int32 Y)
        {
            // посчитаем длину
            if (X1 == X2)
            {
                return;
            }

            if (X1 < X2)
            {
                Renderer.LineH(Renderer.BackArea.Left + X1, Renderer.BackArea.Left + X2, Y);
            }
            else
            {
                Renderer.LineH(Renderer.BackArea.Left - 2, Renderer.BackArea.Left + X2, Y);
                Renderer.LineH(Renderer.BackArea.Left + X1, Renderer.BackArea.Left + Renderer.ViewArea.Width + 2, Y);
            }
        }

        #region работа с визфетами

        /// <summary>
        /// Measures the occurrence label with the first stamp font, then adds twice the vertical
        /// margin to the height and twice the horizontal margin to the width. Example: margins 2
        /// and 3 add 4 and 6. An empty or null label is measured as "0", so even an unlabelled
        /// occurrence has the size of one character plus margins.
        /// </summary>
        private SizeF GetOccurrenceSize(Graphics TargetGraphics, Sprite obj)
        {
            StampFontDescription Stamp;
            Stamp = Renderer.Stamp[0];

            string SampleString;
            SampleString = obj.Occurrence_Link.DisplayedText;
            if (string.IsNullOrEmpty(SampleString))
            {
                SampleString = "0";
            }

            SizeF R;
            R = TargetGraphics.MeasureString(
                SampleString,
                Stamp.FontObject,
                new Point(0, 0),
                Stamp.StringFormat);

            R.Height += Stamp.SymbolVerticalMargin << 1;
            R.Width += Stamp.SymbolHorizontalMargin << 1;


            return R;
        }




        // прорисовка фонового визуального компонента наблюдаемого эпизода
        private void RenderOccurrence(Graphics TargetGraphics, Rectangle TargetRect, Sprite obj)
        {
            // A loaded skin bitmap switches to skinned mode. In that mode layer-0 frames are not
            // drawn and the skin texture is stretched over the target at the end.
            Boolean SkinnedMode;
            SkinnedMode = OccurrenceSkinBmp != null;

            // A back colour whose alpha byte is zero marks the sprite transparent. That flag,
            // stored on the resource, then decides whether the box is filled and framed.
            obj.Resource.Transparent = (obj.Occurrence_Link.BackColor & 0xFF000000) == 0;

            uint FontCol;
            uint FrameCol;
            FontCol = obj.Occurrence_Link.TextColor;
            FrameCol = obj.Occurrence_Link.FrameColor;

            // A text or frame colour whose RGB part is zero keeps its alpha but gets RGB 0x000001,
            // so 0xFF000000 becomes 0xFF000001 before ValidateColor sees it.
            if ((FontCol & 0xFFFFFF) == 0)
            {
                FontCol = (FontCol & 0xFF000000) | 1;
            }

            if ((FrameCol & 0xFFFFFF) == 0)
            {
                FrameCol = (FrameCol & 0xFF000000) | 1;
            }

            uint BackCol;
            BackCol = obj.Occurrence_Link.BackColor;

            StampFontDescription Stamp;
            Stamp = Renderer.Stamp[0];


            // Grayscale printing replaces the fill with the EpisodeFill style colour and both text
            // and frame with the SingleSelected style colour.
            if (this.Renderer.PlatformType == RendererType.Print)
            {
                if (this.PrintPar.GrayScale)
                {
                    BackCol = PlotPar.Style.Element[(int)DataPlotElementType.EpisodeFill].Col.ToUint();
                    FontCol = FrameCol = PlotPar.Style.Element[(int)DataPlotElementType.SingleSelected].Col.ToUint();
                }
            }


            // Inactive occurrences get fixed fill, text and frame colours. These are set after the
            // print override, so they win over it.
            if (!obj.Occurrence_Link.Active)
            {
                BackCol = 4293848814U;
                FontCol = FrameCol = 4288256409U;
            }


            Color ColBackColor;
            Color ColFontColor;
            Color ColFrameColor;
            ColBackColor = Renderer.ValidateColor(BackCol);
            ColFontColor = Renderer.ValidateColor(FontCol);

            // Tag clusters always take their text colour from the TagCluster style, after every
            // other override.
            if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.TagCluster)
            {
                ColFontColor = Renderer.ValidateColor(this.PlotPar.Style.Element[(int)DataPlotElementType.TagCluster].Col.ToUint());
            }

            ColFrameColor = Renderer.ValidateColor(FrameCol);
            string Text;
            Text = obj.Occurrence_Link.DisplayedText;


            // Only opaque sprites are filled, except for a layer-1 occurrence with the ClusterTail
            // display flag. The fill is inset one pixel on every side: a 100x20 target at (0,0)
            // fills (1,1,98,18).
            if (!obj.Resource.Transparent)
            {
                Boolean MarkPseudoClusterDraw;
                MarkPseudoClusterDraw = false;

                if (obj.Occurrence_Link.Layer == 1)
                {
                    if ((obj.Occurrence_Link.DispStyle & OccurrenceDisplayStyle.ClusterTail) > 0)
                    {
                        MarkPseudoClusterDraw = true;
                    }
                }

                if (!MarkPseudoClusterDraw)
                {
                    using (SolidBrush Brush = new SolidBrush(ColBackColor))
                    {
                        Rectangle R0;
                        R0 = new Rectangle(TargetRect.Left + 1, TargetRect.Top + 1, TargetRect.Width - 2, TargetRect.Height - 2);
                        TargetGraphics.FillRectangle(Brush, R0);
                    }
                }
            }

            using (SolidBrush Brush = new SolidBrush(ColFontColor))
            {
                TargetGraphics.TextRenderingHint = Renderer.GetTextRenderringHint();

                Boolean MarkLateral;
                MarkLateral = false;
                // On the print renderer, every display style except TailSmallHeight gets its label
                // rotated.
                if (this.Renderer.PlatformType == RendererType.Print)
                {
                    if (obj.Occurrence_Link.DispStyle != OccurrenceDisplayStyle.TailSmallHeight)
                    {
                        MarkLateral = true;
                    }
                }

                if (MarkLateral)
                {
                    // текст с поворотом
                    TargetGraphics.TranslateTransform(0.0F, (Single)TargetRect.Bottom);
                    TargetGraphics.RotateTransform(270);
                    TargetGraphics.DrawString(
                        Text,
                        Stamp.FontObject,
                        Brush,
                        new Point(
                            Stamp.SymbolHorizontalMargin,
                            TargetRect.Left + Stamp.SymbolVerticalMargin),
                        Stamp.StringFormat);
                    TargetGraphics.ResetTransform();
                }
                else
                {
                    // текст без вращения
                    TargetGraphics.DrawString(
                        Text,
                        Stamp.FontObject,
                        Brush,
                        new Point(
                            TargetRect.Left + Stamp.SymbolHorizontalMargin,
                            TargetRect.Top + Stamp.SymbolVerticalMargin),
                        Stamp.StringFormat);
                }


                // A collapsed, collapsible occurrence shown as ClusterTailSmallHeight also gets
                // its collapsed duration. SecondaryTextWidth is zeroed first, so it stays 0 for
                // every other sprite.
                Boolean MarkDrawDurationOfCollapsed;
                MarkDrawDurationOfCollapsed = false;
                obj.Resource.SecondaryTextWidth = 0;
                if ((obj.Occurrence_Link.Collapsible == true) && (obj.Occurrence_Link.DispStyle == OccurrenceDisplayStyle.ClusterTailSmallHeight))
                {
                    if (obj.Occurrence_Link.Tail != null)
                    {
                        if (obj.Occurrence_Link.Tail.IsCollapsed())
                        {
                            MarkDrawDurationOfCollapsed = true;
                        }
                    }
                }


                if (MarkDrawDurationOfCollapsed)
                {
                    Int64 CollapsedLength = 0;
                    // The collapsed length is taken from the exclude-interval entry that starts
                    // exactly at the tail's expanded start. If there is none, it falls back to the
                    // expanded stop minus start, for example 5000 - 2000 = 3000 ticks, before
                    // conversion to seconds.
                    TickInterval CollapsedOccTail = this.Compound.SessionLink.Depository.ExcludeIntervalList.GetExact(obj.Occurrence_Link.Tail.ExpandedOffsetStart);
                    if (CollapsedOccTail != null)
                    {
                        CollapsedLength = CollapsedOccTail.Length;
                    }
                    else
                    {
                        CollapsedLength = obj.Occurrence_Link.Tail.ExpandedOffsetStop - obj.Occurrence_Link.Tail.ExpandedOffsetStart;
                    }

                    String ShowString;
                    ShowString = CommonProc.ShowTimeOffset(this.Compound.SessionLink.Parameters.TicksToSeconds(CollapsedLength),
                        ShowTimeOptions.MarkDelta | ShowTimeOptions.OperateMargin | ShowTimeOptions.ExplodeToMinorTo6,
                        ShowTimeMode.H24,
                        true,   // avoid short
                        false
                        );

                    SizeF SecondaryWidthSize;
                    // The measured width is stored on the resource and used to right-align the
                    // duration. Example: Left 10, Width 200, text width 60 and margin 3 put the
                    // text at x 147.
                    SecondaryWidthSize = TargetGraphics.MeasureString(ShowString, Stamp.FontObject, new Point(), Stamp.StringFormat);
                    obj.Resource.SecondaryTextWidth = (int)(SecondaryWidthSize.Width);

                    // In print the duration is drawn in the same rotated frame as the label,
                    // right-aligned along the target's height.
                    if (this.Renderer.PlatformType == RendererType.Print)
                    {
                        TargetGraphics.TranslateTransform(0.0F, (Single)TargetRect.Bottom);
                        TargetGraphics.RotateTransform(270);
                        TargetGraphics.DrawString(
                            ShowString,
                            Stamp.FontObject,
                            Brush,
                            (Single)(TargetRect.Height - obj.Resource.SecondaryTextWidth - Stamp.SymbolHorizontalMargin),
                            (Single)(TargetRect.Left + Stamp.SymbolVerticalMargin),
                            Stamp.StringFormat);
                        TargetGraphics.ResetTransform();
                    }
                    else
                    {
                        TargetGraphics.DrawString(
                            ShowString,
                            Stamp.FontObject,
                            Brush,
                            new Point(
                                TargetRect.Left + TargetRect.Width - obj.Resource.SecondaryTextWidth - Stamp.SymbolHorizontalMargin,
                                TargetRect.Top + Stamp.SymbolVerticalMargin));
                    }
                }
            }


            // Opaque layer-0 sprites get a frame unless a skin is drawn. Selected occurrences get
            // only the top, left and right sides, leaving the bottom open; all others get a full
            // rectangle one pixel inside Width and Height.
            if (!obj.Resource.Transparent)
            {
                if (obj.Occurrence_Link.Layer == 0)
                {
                    using (Pen Pen = new Pen(ColFrameColor))
                    {
                        // не рисуем если скин
                        if (!SkinnedMode)
                        {
                            if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.Selected)
                            {
                                TargetGraphics.DrawLine(Pen, TargetRect.Left, TargetRect.Top, TargetRect.Width - 1, TargetRect.Top);
                                TargetGraphics.DrawLine(Pen, TargetRect.Left, TargetRect.Top, TargetRect.Left, TargetRect.Bottom);
                                TargetGraphics.DrawLine(Pen, TargetRect.Right - 1, TargetRect.Top, TargetRect.Right - 1, TargetRect.Bottom);
                            }
                            else
                            {
                                TargetGraphics.DrawRectangle(Pen, new Rectangle(TargetRect.Left, TargetRect.Top, TargetRect.Width - 1, TargetRect.Height - 1));
                            }
                        }

                    }
                }
            }
            else if (obj.Occurrence_Link.DispStyle == OccurrenceDisplayStyle.ClusterTailSmallHeight)
            {
                // A transparent ClusterTailSmallHeight sprite gets a single line only for
                // ClusterGroundNotLarge, or for a Cluster whose tail is collapsed. The line is the
                // top edge on screen and the left edge in print, which matches the rotated print
                // layout.
                Boolean MarkFrame;
                MarkFrame = false;

                if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.ClusterGroundNotLarge)
                {
                    MarkFrame = true;
                }

                if (obj.Occurrence_Link.GlobalType == GlobalOccurrenceType.Cluster && obj.Occurrence_Link.Tail.IsCollapsed())
                {
                    MarkFrame = true;
                }


                if (MarkFrame)
                {
                    using (Pen Pen = new Pen(ColFrameColor))
                    {
                        if (this.Renderer.PlatformType != RendererType.Print)
                        {
                            TargetGraphics.DrawLine(Pen, TargetRect.Left, TargetRect.Top, TargetRect.Right, TargetRect.Top);
                        }
                        else
                        {
                            TargetGraphics.DrawLine(Pen, TargetRect.Left, TargetRect.Top, TargetRect.Left, TargetRect.Bottom);
                        }
                    }
                }
            }


            // The skin is stretched over the target's width and height last, after the text is
            // drawn.
            if (SkinnedMode && (!obj.Resource.Transparent) && (obj.Occurrence_Link.Layer == 0))
            {
                GraphicUtility.stretchElegantTexture(OccurrenceSkinBmp, TargetGraphics, TargetRect.Width, TargetRect.Height, SkinnedMode, false);
            }
        }

        #endregion


        /// <summary>
        /// Runs the wave detector on the sample sequence under the mouse and draws the detected
        /// wave in the detector style colour. It returns without drawing when there are no emitter
        /// or valid channels, when the cursor is left of or above the control, or when there is no
        /// sequence, race, detector or node list. When nothing is detected it zeroes the ticks of
        /// the first four nodes, so Nodes must hold at least four entries.
        /// </summary>
        private void DrawWaveDetect()
        {
            if (this.Compound.SessionLink.Parameters.EmitterChannelCount == 0)
            {
                return;
            }

            if (this.Compound.SessionLink.Parameters.ValidChannelCount == 0)
            {
                return;
            }


            Point P;
            // The screen cursor position is converted to client coordinates. Only negative values
            // are rejected here; positions past the right or bottom edge are left to
            // GetSampleSequence.
            P = this.PointToClient(Cursor.Position);

            if (P.X < 0 || P.Y < 0)
            {
                return;
            }

            SampleSequence SS;
            SS = OperationMan.GetSampleSequence(P.X, P.Y);

            P = Point.Empty;    // System.Drawing.Point
            if (SS == null)
            {
                return;
            }

            if (SS.Race == null)
            {
                return;
            }

            if (this.WaveDetector == null)
            {
                return;
            }
            if (this.WaveDetector.Nodes == null)
            {
                return;
            }


            Boolean DetectorOn;
            DetectorOn = WaveDetector.Detect(SS);


            // SmartX_Reserved is saved here and written back after each DrawSequence call.
            // RenderTicStart and RenderTicCount are overwritten and not restored.
            Double OldX;
            OldX = SS.Race.SmartX_Reserved;


            DataPlotElementStyle DetectorStyle;
            DetectorStyle = PlotPar.Style.Element[(int)DataPlotElementType.WaveDetector];
            uint Color;
            Color = DetectorStyle.Col.ToUint();


            if (DetectorOn)
            {
                // Simple mode uses four nodes. If node 1's value is below node 0's, the wave spans
                // node 1 to node 3; otherwise it spans node 0 to node 2. The count is inclusive:
                // ticks 100 to 140 give 41.
                if (WaveDetector.AdvancedMode == false)
                {
                    // 1. простой детектор - работает с диапазоном просмотра
                    if (WaveDetector.Nodes[1].Value < WaveDetector.Nodes[0].Value)
                    {
                        SS.Race.RenderTicStart = WaveDetector.Nodes[1].Tick;
                        SS.Race.RenderTicCount = (int)(this.WaveDetector.Nodes[3].Tick - WaveDetector.Nodes[1].Tick) + 1;
                    }
                    else
                    {
                        SS.Race.RenderTicStart = WaveDetector.Nodes[0].Tick;
                        SS.Race.RenderTicCount = (int)(this.WaveDetector.Nodes[2].Tick - WaveDetector.Nodes[0].Tick) + 1;
                    }

                    // The wave's first tick is converted to a pixel (tick * TimeStretch - PageX)
                    // and placed in SmartX_Reserved for this one DrawSequence call.
                    Double X = SS.Race.RenderTicStart * SS.Race.TimeStretch - PageX.Value;
                    SS.Race.SmartX_Reserved = X;

                    this.OptimizedPolylineLocal = false;

                    DrawSequence(SS, Color);

                    SS.Race.SmartX_Reserved = OldX;
                }
                else
                {
                    // 2. солидный детектор - полные размеры волны
                    Int32 LastIndex;
                    // Advanced mode draws the whole wave, from node 0 to the last detector point,
                    // and then marks every node.
                    LastIndex = this.WaveDetector.PointCount - 1;

                    SS.Race.RenderTicStart = WaveDetector.Nodes[0].Tick;
                    SS.Race.RenderTicCount = (Int32)(this.WaveDetector.Nodes[LastIndex].Tick - WaveDetector.Nodes[0].Tick) + 1;

                    Double X = SS.Race.RenderTicStart * SS.Race.TimeStretch - PageX.Value;
                    SS.Race.SmartX_Reserved = X;


                    this.OptimizedPolylineLocal = false;
                    DrawSequence(SS, Color);    // в точках: SS.Race.RenderTicStart и SS.Race.RenderTicCount
                    SS.Race.SmartX_Reserved = OldX;


                    // рисуем маркеры узлов детектора
                    Int32 Left;
                    // Marker positions use device coordinates: x from the back area's left, y from
                    // the sequence's zero line below the back area's top.
                    Left = this.Renderer.BackArea.Left;
                    Int32 ZeroLevel;
                    ZeroLevel = this.Renderer.BackArea.Top + SS.ZeroLine;


                    // The node markers need the float sample matrix; for other data types only the
                    // wave trace is drawn.
                    if (SS.Race.DataSourceLink.DataType != MatrixDataType.Float)
                    {
                        return;
                    }

                    CyclicDataMatrix<Single> FloatMatrix;
                    // The source matrix is cast to a float cyclic matrix; if that yields null, no
                    // markers are drawn.
                    FloatMatrix = (CyclicDataMatrix<Single>)SS.Race.DataSourceLink.AccessMatrix();
                    if (FloatMatrix == null)
                    {
                        return;
                    }

                    Int32 FloatMatrixRepeatIndex;
                    // The matrix's total cell count (Cols * Rows) serves as the wrap limit; an
                    // empty matrix ends drawing here.
                    FloatMatrixRepeatIndex = (Int32)(FloatMatrix.Cols * FloatMatrix.Rows);
                    if (FloatMatrixRepeatIndex == 0)
                    {
                        return;
                    }


                    // 1. querying SmartX
                    Double SmartX;
                    SmartX = X;

                    // 2. querying Races
                    Int64 TickStart;
                    Int64 TickStop;

                    TickStart = SS.Race.RenderTicStart;
                    // The tick range is cut at the source's total collapsed sample count, and an
                    // empty or inverted range draws no markers.
                    TickStop = SS.Race.RenderTicStart + SS.Race.RenderTicCount;
                    if (TickStop > SS.Race.DataSourceLink.TotalCollapsedSampleCount)
                    {
                        TickStop = SS.Race.DataSourceLink.TotalCollapsedSampleCount;
                    }

                    if (TickStart >= TickStop)
                    {
                        return;
                    }

                    // 3. count backward skips
                    Int64 BackwardSkips;
                    // If rendering starts later than the wave (RenderTicOffset past TickStart),
                    // both the start tick and SmartX advance by the skipped ticks. Example: offset
                    // 120 and TickStart 100 give 20 skips, so SmartX grows by 20 * TimeStretch and
                    // TickStart becomes 120. The node x below comes out unchanged, because the two
                    // shifts cancel.
                    BackwardSkips = SS.Race.RenderTicOffset - TickStart;
                    if (BackwardSkips > 0)
                    {
                        SmartX += SS.Race.TimeStretch * BackwardSkips;
                        TickStart += BackwardSkips;
                    }

                    Int32 FloatMatrixStartIndex;
                    FloatMatrixStartIndex = (int)(TickStart % FloatMatrix.Cols) * FloatMatrix.Rows;


                    for (Int32 t = 0; t < this.WaveDetector.PointCount; t++)  // каждый узел детектора
                    {
                        Double DeltaX;
                        DeltaX = SmartX + SS.Race.TimeStretch * (this.WaveDetector.Nodes[t].Tick - TickStart);

                        Single YValue;
                        YValue = (float)this.WaveDetector.Nodes[t].Value;

                        Int32 DevX = (Int32)(Left + DeltaX);
                        Int32 DevY = ZeroLevel - (Int32)(YValue * SS.YStretch + 0.5);

                        FloatMatrixStartIndex += FloatMatrix.Rows;
                        if (FloatMatrixStartIndex >= FloatMatrixRepeatIndex)
                        {
                            FloatMatrixStartIndex -= FloatMatrixRepeatIndex;
                        }

                        // Each node is marked by a 7x7 pixel square outline centred on it.
                        this.Renderer.Line(DevX - 3, DevY - 3, DevX + 3, DevY - 3);
                        this.Renderer.Line(DevX + 3, DevY - 3, DevX + 3, DevY + 3);
                        this.Renderer.Line(DevX + 3, DevY + 3, DevX - 3, DevY + 3);
                        this.Renderer.Line(DevX - 3, DevY + 3, DevX - 3, DevY - 3);
                    }

                    SS.Race.SmartX_Reserved = OldX;
                }

            }
            else
            {
                // With no detection, the first four node ticks are reset to 0.
                this.WaveDetector.Nodes[0].Tick = 0;
                this.WaveDetector.Nodes[1].Tick = 0;
                this.WaveDetector.Nodes[2].Tick = 0;
                this.WaveDetector.Nodes[3].Tick = 0;
            }
        }



    }
}
