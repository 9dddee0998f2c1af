using System;

using Ralvidor.CommonData;

using windows=System.Windows.Forms;


namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Класс кнопки со свойствами сдвига линейки прокрутки на фиксированное число шагов.
    /// Кнопки этого типа сдвигают текущее положение ползунка прокрутки на фиксированное количество шагов.
    /// Поддерживается автоматический повтор при удержании кнопки.
    /// </summary>
    public class DashButtonRepeater : DashButton
    {
        windows::Timer ScrollTimer = null;
        int ScrollTimerInterval = 5;

        /// <summary>
        /// Конструктор класса задания параметров кнопки.
        /// Задает интервал обновления положения в циклическом режиме.
        /// </summary>
        /// <param name="Board">Ссылка на владельца (панель инструментов).</param>
        /// <param name="Interval">Интервал между перемещениями в циклическом режиме.</param>
        public DashButtonRepeater(DashboardCompound Board, int Interval) : base(Board)
        {
            ScrollTimerInterval = Interval;
        }

        /// <summary>
        /// Обработчик нажатия кнопки мыши в области тела слота.
        /// Включает возможность циклического перемещения ползунка, если это разрешено.
        /// </summary>
        /// <param name="Clicks">Количество кликов.</param>
        /// <returns></returns>
        public override bool FireHotAreaBodyMouseDown(int Clicks)
        {
            // The base handler gets first claim on the press; the repeat timer starts only when
            // the base did not consume it.
            if (base.FireHotAreaBodyMouseDown(Clicks))
                return true;
            else if (((byte)GlobalType & 0x10) > 0 &&
                ParentSlot.GlobalType.IsScroller())
            {
                // A press stops any previous timer before starting a new one, so a down
                // with no matching up does not leave the old timer ticking.
                CreateTimer();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Обработчик отпускания кнопки мыши в облатси тела слота.
        /// Выключает возможность циклического перемещения ползунка.
        /// </summary>
        /// <param name="Clicks">Количество кликов.</param>
        /// <returns></returns>
        public override bool FireHotAreaBodyMouseUp(int Clicks)
        {
            // Releasing uses the same test as pressing, so the timer started on mouse down is
            // always the one stopped here.
            if (base.FireHotAreaBodyMouseUp(Clicks))
                return true;
            else if (((byte)GlobalType & 0x10) > 0 &&
                ParentSlot.GlobalType.IsScroller())
            {
                DestroyTimer();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The timer is kept disabled until the handler and interval are set, so the first tick
        /// already uses the configured interval.
        /// </summary>
        void CreateTimer()
        {
            DestroyTimer();
            ScrollTimer = new windows::Timer();
            ScrollTimer.Enabled = false;
            ScrollTimer.Tick += new EventHandler(OnScrollTimerTick);
            ScrollTimer.Interval = ScrollTimerInterval;   // При включении таймера 5мс наблюдается "хвост" от щелчка???
            ScrollTimer.Enabled = true;
        }

        /// <summary>
        /// Safe to call repeatedly: with no timer it does nothing. The timer is disabled and
        /// unhooked but not disposed.
        /// </summary>
        void DestroyTimer()
        {
            if (ScrollTimer != null)
            {
                ScrollTimer.Enabled = false;
                ScrollTimer.Tick -= new EventHandler(OnScrollTimerTick);
                ScrollTimer = null;
            }
        }

        public void OnScrollTimerTick(object sender, EventArgs e)
        {
            // Button types not listed below leave the mode Unknown, and the board is still called
            // with it on every tick.
            SliderChangeBoundsMode cm = SliderChangeBoundsMode.Unknown;
            switch (GlobalType)
            {
                case SlotGlobalType.ButtonBegin:
                    cm = SliderChangeBoundsMode.EntireShiftToBegin;
                    break;
                case SlotGlobalType.ButtonEnd:
                    cm = SliderChangeBoundsMode.EntireShiftToEnd;
                    break;
                case SlotGlobalType.StretchUp:
                    cm = SliderChangeBoundsMode.EntirePageStretchUp;
                    break;
                case SlotGlobalType.StretchDown:
                    cm = SliderChangeBoundsMode.EntirePageStretchDown;
                    break;
            }
            // Each tick moves the parent scroller one step in the "moving page slowly" status.
            Board.ChangeScrollerBounds(ParentSlot as DashScroller, cm, ScrollStatus.MovingPageSlowly);
        }
    }
}
