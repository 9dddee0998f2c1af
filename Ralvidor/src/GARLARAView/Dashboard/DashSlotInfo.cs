/*
 * Lays out and draws a row-wrapped set of info sections inside a dashboard slot's face area, and
 * updates their contents by index. SetSections hands in the section list, RecalculatePhysicalAreas
 * places each section after the base layout, and OffsetArea moves the sections with the slot. Each
 * external redraw clears the face area with the board background and then draws the sections. The
 * setters change a section only when the index is in range and the section is of the expected
 * kind, and they report whether a redraw is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Ralvidor.Win32API;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Класс слота информационной области панели управления.
    /// Рисует область инфо, установка текста, предоставление обновлений
    /// </summary>
    public class DashSlotInfo : DashSlotSingleFaced
    {
        /// <summary>
        /// The caller's list is stored by reference, so sections it adds or removes later are seen
        /// by counting and drawing without another SetSections call.
        /// </summary>
        List<TrendInfoSectionBase> SectionListLink = null;
        /// <summary>
        /// Only InfoSections mode lays out and draws sections; in any other mode the face area is
        /// just cleared.
        /// </summary>
        InfoDrawMode DrawMode = InfoDrawMode.InfoSections;

        /// <summary>
        /// Конструктор класса DashSlotInfo, запоминает режим
        /// рисования информационной области
        /// </summary> 
        /// <param name="Board">Создатель объекта</param>
        /// <param name="DrawMode">Режим рисования</param>
        public DashSlotInfo( DashboardCompound Board, InfoDrawMode DrawMode = InfoDrawMode.InfoSections ) : base(Board) 
        {
            this.DrawMode = DrawMode;
        }

        public int SectionCount { get { if (SectionListLink != null) return SectionListLink.Count; else return 0; } }

        public void SetSections(List<TrendInfoSectionBase> _SectionList)
        {
            SectionListLink = _SectionList;
        }   // Конец SetSections

        public override void OffsetArea(int XOffset, int YOffset)
        {
            // Сдвиг по Х и по У общего (клиентского) прямоугольника:
            base.OffsetArea(XOffset, YOffset);

            // Section rectangles share the slot's coordinates, so they shift by the same offset.
            if (SectionListLink != null)
                foreach (TrendInfoSectionBase section in SectionListLink)
                    section.Rect.Offset(XOffset, YOffset);
        }

        void RecalculateInfoSectionsLayouts()
        {
            if (DrawMode == InfoDrawMode.InfoSections)
            {
                // при установке - полностью, пересчитываем программные и пользовательские секции
                int AreaTop = FaceArea.Rect.Top;

                // Each section's rectangle takes the full face-area width less both margin widths,
                // whatever its own Width.
                int SectionHeight = FaceArea.Rect.Width;

                // отступ первой секции от "границы" области, отведенной под нее.
                int SectionLeft = FaceArea.Rect.Left;

                int Y = AreaTop;

                int X = SectionLeft;

                // ПРОГРАММНЫЕ СЕКЦИИ
                if (SectionListLink != null)           // если есть секции
                    for (int i = 0; i < SectionListLink.Count; i++)
                    {
                        TrendInfoSectionBase CurrentSection = SectionListLink[i];
                        int Width = SectionHeight;

                        // Worked example: with face area left 10 and top 20, a section with X
                        // offset 5 and Width 30 starts at X 15 and moves X to 45. If it has Break
                        // set, Y grows by its Height and X returns to 10 instead.
                        X += (int)CurrentSection.GetXOffset();
                        CurrentSection.Rect = new Rectangle(X, Y, Width - MarginHighlightWideness - MarginShadowWideness, CurrentSection.Height);

                        if (CurrentSection.Break)
                        {
                            Y += CurrentSection.Height;
                            X = SectionLeft;

                        }
                        else
                            X += (int)CurrentSection.Width;
                    }
            }   // Конец if(DrawMode==InfoSections)
        }   // Конец RecalculateInfoSectionsLayouts

        internal override void RecalculatePhysicalAreas(Rectangle WholeRect)
        {
            // The section layout reads FaceArea, so it runs after the base recalculation.
            base.RecalculatePhysicalAreas(WholeRect);

            // Пересчет областей для всех секций:
            RecalculateInfoSectionsLayouts();
        }   // Конец RecalculatePhysicalAreas

        void ClearAllSections(Graphics g)
        {
            Rectangle r = FaceArea.Rect;
            //Det: стереть прежнее только общую рамку:
            Color bc = SystemColors.Window;
            // The board background replaces the window colour, and debug drawing replaces both
            // with a random colour.
            bc = Board.GlobalBackColor;
            if (Board.DebugDrawing)
                bc = CommonProc.GetRandomColor(false);
            using (SolidBrush hbr = new SolidBrush(bc))
                g.FillRectangle(hbr, r);
        }   // Конец ClearAllSections

        void DrawSections(Graphics g)
        {
            if (DrawMode == InfoDrawMode.InfoSections)
            {
                if (SectionListLink == null)
                    return;

                // Подготовим формат строки для DrawText или DrawTextEx:
                StringFormat sf = new StringFormat
                {
                    Alignment = StringAlignment.Near,   // Выравнивание по левому краю DarwText(Ex)
                    LineAlignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter,  // Если строка не умещается, с конца добавится "...". 
                    FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap  // Если строка обрезается, оставляет пробелы.
                };

                // Определим область, где можно нарисовать:
                Rectangle r = FaceArea.Rect;

                // рисуем каждую секцию
                foreach (TrendInfoSectionBase  section in SectionListLink)
                {
                    // Each section takes the slot's Enabled state before drawing, and every
                    // section gets the whole face rectangle and the one shared format.
                    section.Enabled = Enabled;
                    section.Draw(g, r, sf);    
                }
                sf.Dispose();
            }

        }   // Конец DrawSections

        public override void DrawExternalElements(Graphics G, DashboardUpdateMode Mode)
        {
            // Margins are marked transparent before the base draws, and the sections are cleared
            // and drawn after it, so they lie on top.
            MarginsTransparent = true;
            base.DrawExternalElements(G, Mode);

            // Стереть старые секции; нарисовать новые
            ClearAllSections( G );
            DrawSections( G );
        }   // Конец DrawExternalElements

        public bool SetInfoText(int Index, string Text, ValueAlarmMode AlarmMode = ValueAlarmMode.Off)
        {
            bool ToRedraw = false;

            // An index out of range, a missing list or a section of another kind leaves everything
            // unchanged and returns false.
            if (SectionListLink != null && Index >= 0 && Index < SectionListLink.Count )
            {
                TrendInfoSectionText Section = SectionListLink[Index] as TrendInfoSectionText;
                if (Section != null )
                    if( Section.SetText(Text))
                    {
                        // Reached only when SetText reports a change, so a new alarm mode with the
                        // same text is not stored and no redraw is requested.
                        Section.SetAlarmMode(AlarmMode);
                        ToRedraw = true;
                    }
            }

            return ToRedraw;
        }

        public bool SetInfoText(int Index, string Text, Color BoxColor, bool Visible = true, ValueAlarmMode AlarmMode = ValueAlarmMode.Off)
        {
            bool ToRedraw = false;

            if (SectionListLink != null && Index >= 0 && Index < SectionListLink.Count)
            {
                TrendInfoSectionColorBoxText Section = SectionListLink[Index] as TrendInfoSectionColorBoxText;
                if (Section != null)
                {
                    // Every setter runs even after one reports a change, so all four values are
                    // applied and any change requests a redraw.
                    if (Section.SetVisible(Visible))
                        ToRedraw = true;

                    if (Section.SetAlarmMode(AlarmMode))
                        ToRedraw = true;

                    if (Section.SetText(Text))
                        ToRedraw = true;

                    if (Section.SetBoxColor(BoxColor))
                        ToRedraw = true;
                }
            }

            return ToRedraw;
        }

        public void SetValues( int Index, float[] Values, MeasureUnits units = MeasureUnits.None )
        {
            if( SectionListLink != null && Index >= 0 && Index < SectionListLink.Count )
            {
                TrendInfoSectionBandsValues Section = SectionListLink[Index] as TrendInfoSectionBandsValues;
                if( Section != null )
                {
                    Section.SetValues( Values );
                    // None leaves the section's units unchanged.
                    if( units != MeasureUnits.None )
                        Section.SetMeasureUnits(units);
                }
            }
        }

    }   // Конец класса DashSlotInfo
}   // Конец пространс
