using Ralvidor.CommonData;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Timeline scroller whose visible range is limited by the configured virtual factor when the
    /// aperture mode is a factor.
    /// </summary>
    public class DashScrollerTimeLine : DashScrollerWithFillers
    {
        public DashScrollerTimeLine(DashboardCompound Board)
            : base(Board)
        {
            GlobalType = SlotGlobalType.ScrollCustom;
            LeftFeatureDetection = DashSlotFeature.MovingSlider | DashSlotFeature.ButtonUp |  DashSlotFeature.ButtonDown;
            RightFeatureDetection = DashSlotFeature.WholeArea;
        }

        internal override bool RecalculateSliderRects(bool UpdateSliderLocationEnabled)
        {
            // In factor mode the range is recomputed before the base lays out the slider
            // rectangles, so the rectangles reflect the narrowed range.
            if( ((DashboardConfigParametersBase)Board.Pars).Layout.TimeLinePar.ActiveAperture.Mode.IsFactor() )
            {
                // Сигнал, что режим линии прокрутки фиксирован по числу секунд.
                // Управление слайдером отключено.
                ScrollPositionBoundsDual Position = null;

                Position = GetPositionBoundsDual();
                if (Position != null)
                {
                    // The visible range is the overall range divided by the factor: overall 600
                    // with factor 4 gives 150, starting at Begin.
                    double NewRangeOverall = Position.Overall / ((DashboardConfigParametersBase)Board.Pars).Layout.TimeLinePar.VirtualFactor;

                    // A factor below 1 would widen the range, so it is capped at the overall
                    // length.
                    if (NewRangeOverall > Position.Overall)
                        NewRangeOverall = Position.Overall;

                    double NewBegin = Position.Begin;
                    double NewEnd = Position.Begin + NewRangeOverall;
                    Position.SetParameters_(NewBegin, false, NewEnd, true);
                    // The line is stretched by its own range, as the trends it scrolls are by the
                    // factor: its area is laid out again over the narrowed range (the layout laid
                    // it out over the former one, before the trends measured the factor).
                    RecalculateVirtualArea();
                    // The board's scroller it shares them with scrolls by the narrowed page at once
                    // (the layout found the page whole).
                    VirtualController.ScrollInternalEnabled = VirtualController.Enabled = VirtualController.GetScrollPossible();
                }
            }

            return base.RecalculateSliderRects(UpdateSliderLocationEnabled);
        }

        public override CurrentValueRecalculateResult RecalculateCurrentValue(bool Forced)
        {
            CurrentValueRecalculateResult Result = CurrentValueRecalculateResult.None;
            // CurrentValue existence test. If there is no current value, no need to recalculate it:
            if (this != null && MainFiller != null)
            {
                // The tooltip text changes only when the filler reports an update, so unchanged
                // values keep the previous tooltip.
                Result = MainFiller.RecalculateCurrentValue(Forced);

                // Let the scroller to know the signal current value result: 
                if (Result == CurrentValueRecalculateResult.Updated || Result == CurrentValueRecalculateResult.ForcedUpdated)
                {
                    // OK. update the scroller's current value by the specified filler.
                    CurrentValueToolTipText = MainFiller.GetCurrentFormattedValue();
                }
            }
            return Result;
        }

    }   // Конец класса TimeLine
}   // Конец пространства Dashboard
