using System;
using System.Drawing;

using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
    public static class SectionDrawModeExtentions
    {
        // Добавляет к режиму рисования секции множитель.
        public static SectionDrawMode Factor(SectionDrawMode mode, byte Factor)
        {
            // The factor is ORed into the mode bits, so it must not overlap bits the mode already
            // uses.
            return (SectionDrawMode)((int)mode | Factor);
        }
    }   // конец класса SectionDrawModeExtentions

    public static class SlotAlignExtentions
    {
        // Выравнивание во внутренней области задано младшим байтом.
        public static bool IsAlignedInInternalArea(this SlotAlignArea areatype)
        {
            // Low byte nonzero means internal-area alignment; a value may set both bytes.
            return ((int)areatype & 0xFF) > 0;
        }

        // Выравнивание во внешней области задано вторым байтом.
        public static bool IsAlignedInExternalArea(this SlotAlignArea areatype)
        {
            return ((int)areatype & 0xFF00) > 0;
        }
    }   // конец класса SlotAlignExtentions

    public static class SlotGlobalTypeExtentions
    {
        public static bool IsScroller(this SlotGlobalType type)
        {
            // Only these three types count as scrollers; the repeater relies on this before
            // casting to DashScroller.
            return type == SlotGlobalType.ScrollMaster || type == SlotGlobalType.ScrollCustom || type == SlotGlobalType.ScrollVirtual;
        }

        public static bool IsButton(this SlotGlobalType type)
        {
            // Any type with bit 0x10 set is a button; custom and select buttons are listed
            // separately as they lack that bit.
            if (((byte)type & 0x10) > 0)
                return true;
            return type == SlotGlobalType.ButtonCustom || type == SlotGlobalType.ButtonSelect;
        }
    }   // конец класса SlotGlobalTypeExtentions

    /// <summary>
    /// Параметры группировки филлеров: отступ сверху и ширина в процентах, признак отсечения.
    /// </summary>
    public class FillerGroupingParameters
    {
        public readonly int PercentWideness;
        public readonly int PercentTop;
        public readonly bool Clipped;

        public FillerGroupingParameters(int PercentTop, int PercentWideness, bool Clipped = true)
        {
            this.PercentTop = PercentTop;
            this.PercentWideness = PercentWideness;
            this.Clipped = Clipped;
        }

        /// <summary>
        /// Full-height grouping: top 0 percent, width 100 percent.
        /// </summary>
        public FillerGroupingParameters(bool Clipped)
        {
            PercentTop = 0;
            PercentWideness = 100;
            this.Clipped = Clipped;
        }
    }   // конец класса FillerGroupingParameters

    /// <summary>
    /// Параметры уведомления кнопки, передаваемые обработчику нажатия кнопки панели инструментов.
    /// </summary>
    /// <param name="BoardAction">Тип действия кнопки.</param>
    /// <param name="ButtonRect">Прямоугольник кнопки в координатах содержащего слота..</param>
    /// <param name="Clicks">Количество кликов кнопки мыши (всегда 1).</param>
    public class DashBoardButtonEventArgs : EventArgs
    {
        public DashButtonCustomAction BoardAction;
        public Rectangle ButtonRect;
        public int Clicks;

        public DashBoardButtonEventArgs(DashButtonCustomAction BoardAction, Rectangle ButtonRect, int Clicks)
        {
            this.BoardAction = BoardAction;
            this.ButtonRect = ButtonRect;
            this.Clicks = Clicks;
        }

    }   // конец класса DashBoardButtonEventArgs

}   // Конец namespace Ralvidor.GARLARAView
