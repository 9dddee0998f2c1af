/*
 * Draws a ruler strip in centimetres or inches whose scale comes from Value, and lets the user
 * stretch or shrink that scale by dragging with the mouse. SetParameters derives the allowed range
 * of Value from a screen width, a factor and two diagonal limits. The Value setter clamps to that
 * range and also to the span between minimum and the right edge. The mouse handlers share the
 * pressed and hover flags and the drag proportion, and they call Invalidate so that Repaint
 * redraws the tint and ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    internal class RulerScaleBar : Elegant.Ui.PictureBox
    {
        public void SetParameters(double DiagMin, double DiagMax, double Factor, int ScreenWidth, bool IsMetric)
        {
            // The larger diagonal gives the lower bound and the smaller diagonal gives the upper
            // bound, because the diagonal is the divisor.
            ValueMin = CommonProc.FloorDown(ScreenWidth * Factor / DiagMax);
            ValueMax = CommonProc.FloorDown(ScreenWidth * Factor / DiagMin);
            Mode = IsMetric ? RulerUnitsMode.Cm : RulerUnitsMode.Inch;
        }
            
        // Максимальное и минимальное допустимые значения
        int ValueMin = 47;
        int ValueMax = 260;
        RulerUnitsMode Mode = RulerUnitsMode.Inch;

        // Положения индикатора значения
        private double value = 100;

        // Положение метки нулевого значения
        private int minimum = 40;

        /// <summary>
        /// Right limit in pixels for Value and for the drawn ticks; it starts at 300 and becomes
        /// Width - 2 on every resize.
        /// </summary>
        private int maximum = 300;


        // Свойства
        public double Value
        {
            get { return value; }
            set
            {
                // Clamping to the SetParameters range runs first. The result is stored only if it
                // lies strictly between minimum and maximum; otherwise the old value stays and
                // nothing is redrawn.
                if (value < ValueMin)
                    value = ValueMin;
                if (value > ValueMax)
                    value = ValueMax;
                if ((value > minimum) && (value < maximum))
                {
                    this.value = value;
                    Invalidate();
                }
            }
        }

        public int Minimum
        {
            get { return minimum; }
        }
        public int Maximum
        {
            get { return maximum; }
        }

        // Нажата ли кнопка для перемещения
        private bool mousePressed = false;
        // Находится ли курсор над бегунком
        private bool mouseIn = false;

        /// <summary>
        /// Коэффициент, ожидаемый при следующем событии
        /// мыши для того, чтобы перемещение индикатора
        /// было не быстрее и не медленнее движения мыши
        /// </summary>
        private double proportion = 0;

        public RulerScaleBar()
        {
            Name = "pic";
            TabStop = false;
            Paint += new System.Windows.Forms.PaintEventHandler(this.Repaint);
            MouseEnter += new EventHandler(this.MyScaleBar_MouseEnter);
            MouseLeave += new EventHandler(this.MyScaleBar_MouseLeave);
            MouseDown += new MouseEventHandler(this.MyScaleBar_MouseDown);
            MouseUp += new MouseEventHandler(this.MyScaleBar_MouseUp);
            MouseMove += new MouseEventHandler(this.MyScaleBar_MouseMove);
            SizeChanged += new EventHandler(this.MyScaleBar_SizeChanged);
            EnabledChanged += new EventHandler(MyScaleBar_EnabledChanged);
        }

        private void MyScaleBar_EnabledChanged(object sender, EventArgs e)
        {
        }

        public void Repaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            
            // Вычисляем коэффициент пересчета (сантиметры в пиксели)
            double koef = value / 30.0;

            // Длина линий
            int len1;
            
            // Положение линий
            double pt1;

            // Пропорция
            double pr = 0.5;

            // Цвет линий
            Color cl;

            // фон шкалы - всегда на белом, можно и без этого
            using (SolidBrush bw = new SolidBrush(Color.White))
                g.FillRectangle(bw, new Rectangle(0, 0, Width, Height));

            // Цвет фона шкалы 
            Color cl1;
            // Pressed takes precedence over hover, so the stronger orange stays while dragging
            // even after the cursor leaves the control.
            if (mousePressed)
            {
                cl1 = Color.FromArgb(120, Color.Orange);
            }
            else
                if (mouseIn)
                {
                    cl1 = Color.FromArgb(80, Color.Orange);
                }
                else
                {
                    cl1 = Color.FromArgb(80, Color.PaleGoldenrod);
                }
            // Заливаем задний фон
            using (SolidBrush bb = new SolidBrush(cl1))
                g.FillRectangle(bb, new Rectangle(0, 0, Width, Height));
                        
            // Линии
            using (Pen lc1 = new Pen(Color.FromArgb(80, Color.White)))
            using (Pen lc2 = new Pen(Color.FromArgb(80, Color.Black)))
            {
                // Линии обрамления величины
                g.DrawLine(lc1, 0, 0, Width, 0);
                g.DrawLine(lc1, 0, 0, 0, Height - 1);

                // Dark bottom and right edges against the light top and left ones give the strip a
                // raised frame.
                g.DrawLine(lc2, 0, Height - 1, Width, Height - 1);
                g.DrawLine(lc2, Width - 1, 0, Width - 1, Height - 1);
            }

            // Вычисление размера шрифта
            SizeF sz = g.MeasureString("40", Font);
            // Размер шрифта
            float sf = (float)(Font.SizeInPoints * koef * pr);

            // Если оставляем разметку как есть - буквы не должны перекрываться
            if (sz.Width + 2 >= 10.0 * koef)
            {
                // This branch runs when a "40" label plus 2 px does not fit in the 10-unit gap
                // between labels. The font is then scaled by half of koef, with a floor of 5
                // points, and divided by the system scale factor; otherwise the control's own font
                // size is used.
                if (sf < 5)
                {
                    sf = 5;
                }
                sf = sf / SizingAndSpacing.systemScaleFactor;
            }
            else // если разметка слишком мелкая
            {
                sf = Font.SizeInPoints;
            }
            
            // Шкала в сантиметрах или дюймах
            double mult = koef;
            int mod = 2;
            double div = 10.0;
            // In inch mode each unit i is 1.27 times a centimetre unit, so 20 units span 25.4, one
            // inch. Labels fall every 20 units (mod 4 with a step of 5), half inches get 12-pixel
            // ticks and quarter inches get 6-pixel ticks. In centimetre mode labels fall every 10
            // units and the ticks between them are short.
            if (Mode == RulerUnitsMode.Inch)
            {
                mult *= 1.27;
                mod = 4;
                div = 20.0;
            }

            // Шрифт для разметки
            using (Font fnt = new Font(Font.Name, sf))
            {
                for (int i = 0; i <= 800; i += 5)
                {
                    // Example: value 150 gives koef 5, so in centimetre mode i = 5 gets a short
                    // tick at 25 px and i = 10 lands at 50 px with label 1.
                    pt1 = i * mult;

                    // Ticks stop at the right limit, so the 800-unit cap matters only for a very
                    // wide control or a small scale.
                    if (pt1 > maximum)
                        break;

                    if (i % mod == 0)
                    {
                        len1 = Height - 1;
                        using (SolidBrush tb = new SolidBrush(Color.FromArgb(180, Color.Black)))
                            g.DrawString((i / div).ToString(), fnt, tb, (float)(pt1 + 2), (float)(SizingAndSpacing.ScaledPixels(8)));
                        cl = Color.FromArgb(180, Color.Black);
                    }
                    else
                    {
                        if((i % 2 == 0) && (mod == 4))
                            len1 = SizingAndSpacing.ScaledPixels(12);
                        else
                            len1 = SizingAndSpacing.ScaledPixels(6);
                        cl = Color.FromArgb(120, Color.Black);
                    }
                    using (Pen tp = new Pen(cl))
                        g.DrawLine(tp, (float)pt1, 0, (float)pt1, len1);
                }
                string str = Mode == RulerUnitsMode.Cm ? CommonStrings.Cm : CommonStrings.Inch;
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(180, Color.Black)))
                    g.DrawString(str, fnt, sb,
                            new PointF(2, (float)(SizingAndSpacing.ScaledPixels(18))));
            }
        }

        /// <summary>
        /// Steps value by one without the clamping and range checks that the Value setter applies.
        /// </summary>
        public void Increase()
        {
            value++;
            Invalidate();
        }

        public void Decrease()
        {
            value--;
            Invalidate();
        }

        public void MyScaleBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (!mousePressed)
            {
                mousePressed = true;
                // Stores cursor pixels per unit of value at the moment of the press. Math.Max
                // keeps this above zero so the division in MouseMove stays finite.
                proportion = Math.Max(e.X, 1) / value;
                Invalidate();
            }
        }

        public void MyScaleBar_MouseUp(object sender, MouseEventArgs e)
        {
            mousePressed = false;
            // MouseLeave is ignored while dragging, so the hover state is recomputed here from the
            // point where the button was released.
            if (ClientRectangle.Contains(e.Location))
                mouseIn = true;
            else
                mouseIn = false;
            Invalidate();
        }

        public void MyScaleBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (mousePressed)
            {
                // Dividing the cursor X by the stored proportion keeps the grabbed point under the
                // cursor. Example: a press at X 50 with value 100 gives proportion 0.5, and moving
                // to X 60 sets Value to 120.
                Value = e.X / proportion;
            }
        }

        public void MyScaleBar_MouseEnter(object sender, EventArgs e)
        {
            mouseIn = true;
        }

        public void MyScaleBar_MouseLeave(object sender, EventArgs e)
        {
            // Keeps the pressed tint while dragging outside the control; MouseUp settles the flag
            // afterwards.
            if (!mousePressed)
                mouseIn = false;
        }

        public void MyScaleBar_SizeChanged(object sender, EventArgs e)
        {
            maximum = Width - 2;
        }
    }
}
