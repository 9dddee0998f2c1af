using System.Drawing;

using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Класс кнопки со свойствами прижатия/отжатия. 
    /// </summary>
    public class DashButton : DashButtonBase
    {
        public DashButtonStyle Style;   // тип отображения кнопки без проверки
        protected bool _Checked = false;   // текущее состояние кнопки с точки зрения проверки ее состояния
        public Image GlyphImage;   // Картинка, заменяющая стандартную картинку кнопки

        public DashButton(DashboardCompound Board)
            : base(Board)
        {
        }

        /// <summary>
        /// While the board is publishing, the button always reads as unchecked, while the stored
        /// state is kept for later.
        /// </summary>
        public bool Checked { get => Board.Pars.IsPublishing ? false : _Checked; set => _Checked = value; }

        /* *******************  Переопределенные методы базового класса  ********************** */
        public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
        {
            DrawButton(g, InternalArea.Rect);
            DrawGlyph(g, InternalArea, GlyphImage, Enabled);
        }   // Конец DrawInternalElements

        /// <summary>
        /// The background is filled first, since the glyph bitmap is drawn unscaled at the top-left
        /// corner and may not cover the whole rect.
        /// </summary>
        protected override void DrawButton(Graphics g, Rectangle rect)
        {
            Color color = Board.GlobalBackColor;
            if (Board.DebugDrawing)
                color = CommonProc.GetRandomColor(false);
            using (SolidBrush hbr = new SolidBrush(color))
                g.FillRectangle(hbr, rect);

            bool Super_Flat = Style == DashButtonStyle.Flat;
            PGlyph glyph = Board.GlyphCon.GetGlyph(GlyphIndex);
            if (glyph != null)
            {
                // Задать состояние кнопки для отображения
                GlyphState State = GlyphState.None;
                if (Enabled)
                {
                    // A hovered button looks pressed when it is checked or captured, so holding
                    // the mouse down shows it pressed.
                    if (ActiveFeature == DashSlotFeature.HotAreaBody)
                    {
                        if (Checked || Captured)
                            State = GlyphState.PressedHovered;
                        else
                            State = GlyphState.Hovered;
                    }
                    else
                     if (Checked)
                        State = GlyphState.Pressed;
                    else //если мышь не работает
                        State = Super_Flat ? GlyphState.Normal : GlyphState.Shadowed;
                }
                else
                    State = Super_Flat ? GlyphState.Normal : GlyphState.Disabled;

                Bitmap Bmp = glyph.GetBitmap(State);
                if (Bmp != null)
                    g.DrawImageUnscaled(Bmp, rect.Left, rect.Top);
            }
        }   // Конец DrawButton

    }   // Конец класса DashButton
}   // Конец namespace Ralvidor.GARLARAView
