/*
 * Draws grid lines and scale labels for a slot by handing each of the Scaling's parameter sets to
 * its draw routine for that set's vertical scale mode. Partial redraws consume the pending
 * horizontal range stored on the Scaling and reset it, while full redraws use the slot's own draw
 * limits. Colors come from the trend layout, are randomized in debug drawing, and are half
 * transparent when Transparent is set.
 */
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.GARLARAView;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
    {
    class FillerGrid : Filler
        {
        /// <summary>
        /// When set, the grid and light grid colors get alpha 128; the zero color keeps its alpha.
        /// </summary>
        public bool Transparent = false;

        public FillerGrid(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(Scaling, Grouping, RenderScope) { }
        /// <summary>
        /// Without an explicit scope the grid renders in the LINE and CURSOR scopes.
        /// </summary>
        public FillerGrid(DashScaling Scaling, FillerGroupingParameters Grouping) : base(Scaling, Grouping, FillerRenderScope.LINE | FillerRenderScope.CURSOR) { }
        public FillerGrid(DashScaling Scaling) : base(Scaling, null, FillerRenderScope.LINE | FillerRenderScope.CURSOR) { }

        public override void Render(Graphics g, bool Partial) { DrawGrid(g, Partial); }

        private void DrawGrid(Graphics g, bool Partial)
            {
            if (Scaling == null) return;
            if (!Scaling.ScaleParametersVaild) return;

            int iSlotDrawLimitLeft = Slot.GetLeftFillerDrawLimit(true);
            int iSlotDrawLimitRight = Slot.GetRightFillerDrawLimit(true);

            int iDrawLimitLeft = 0;
            int iDrawLimitRight = 0;
            bool FullDraw = Partial;

            // The pending range is read and then reset to INVALID, so each requested range is
            // drawn once; if neither edge was pending there is nothing to draw.
            if (Partial)
                {
                iDrawLimitLeft  = Scaling.PartialDrawLeft;
                iDrawLimitRight = Scaling.PartialDrawRight;

                if (iDrawLimitLeft == CONST.INVALID && iDrawLimitRight == CONST.INVALID) return;       // Nothing to draw.

                Scaling.PartialDrawLeft = CONST.INVALID;
                Scaling.PartialDrawRight = CONST.INVALID;
                }

            // FullDraw equals Partial, so this branch is taken for non-partial renders, which take
            // the whole slot range.
            if (!FullDraw)
                {
                iDrawLimitLeft = iSlotDrawLimitLeft;
                iDrawLimitRight = iSlotDrawLimitRight;
                }

            // Whatever the source, the range is clipped to the slot limits and never starts left
            // of zero.
            if (iDrawLimitLeft < iSlotDrawLimitLeft)
                iDrawLimitLeft = iSlotDrawLimitLeft;

            if (iDrawLimitLeft < 0)             //We are in excessive left margin
                iDrawLimitLeft = 0;             //Cut draw from left edge of View

            if (iDrawLimitRight > iSlotDrawLimitRight)
                iDrawLimitRight = iSlotDrawLimitRight;

            // Only the fixed scale mode receives this validity flag.
            bool IsValid = Slot.IsValid;

            DashScrollerTrend trend = Slot as DashScrollerTrend;
            if (trend == null) return;
            Color BgColor = trend.Layout.KindPars.GridColor;
            Color LtColor = trend.Layout.KindPars.LightGridColor;
            Color ZeroColor = BgColor;

            if (Slot.Board.DebugDrawing)
                {
                BgColor = CommonProc.GetRandomColor();
                LtColor = CommonProc.GetRandomColor();
                ZeroColor = CommonProc.GetRandomColor();
                }

            if (Transparent)
                {
                BgColor = Color.FromArgb(128, BgColor);
                LtColor = Color.FromArgb(128, LtColor);
                }

            for (int i = 0; i < Scaling.Params.Count; i++)
                {
                ScaleParameters Pars = Scaling.Params[i];

                if (Pars.GridAttributes == ScaleDrawAttributes.DO_NOT_DRAW) continue;

                // The rectangle covers only the clipped horizontal range but the full virtual
                // height.
                Rectangle VRect = new Rectangle(iDrawLimitLeft, VirtualRect.Top, iDrawLimitRight - iDrawLimitLeft, VirtualRect.Height);

                DashArea IntArea = Slot.GetInternalArea();
                // Vertical offset from the internal area's top to the slot's whole-area top,
                // passed to every draw routine.
                int YShift = Slot.WholeArea.Rect.Top - IntArea.Rect.Top;

                using (Font font = new Font(Pars.FontName, Pars.FontSize))
                    {
                    // Scale modes not listed here draw nothing.
                    switch (Pars.ScaleMode)
                        {
                        case VerticalScaleMode.FRECVENCY:
                        case VerticalScaleMode.FRECVENCY_RELATIVE: Pars.DrawVerticalScale(g, font, VRect, YShift, BgColor, LtColor, ZeroColor, Pars.GridAttributes); break;
                        case VerticalScaleMode.LOG: Pars.DrawLogarithmicVerticalScale(g, font, VRect, YShift, BgColor, LtColor, ZeroColor, Pars.GridAttributes); break;
                        case VerticalScaleMode.FIXED: Pars.DrawFixedVerticalScale(g, font, VRect, YShift, BgColor, LtColor, ZeroColor, Pars.GridAttributes, IsValid); break;
                        }
                    }
                }
            }
        }
    }
