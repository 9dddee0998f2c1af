/*
 * Vertical slider that lets the user pick an integer offset, with captions for the top, bottom and
 * midpoint values. A polarity of -1 mirrors the scale: the slider holds the negated value, and
 * SetValue, SetParameters and the ValueChanged handler each flip the sign, so callers and
 * EventValueChanged subscribers see the unmirrored value. The loaded flag gates notifications.
 * SetValue and the range constructor clear it while they change the value, so they raise no event.
 * While it is true, user moves and SetParameters pass the value on through FireNotification.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Ползунок параметров фильтра
    /// </summary>
    public class OffsetSlider : UserControl
    {
        /// <summary>
        /// Событие изменения значений фильтра
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> EventValueChanged;

        #region members

        //Признак загрузки контрола
        private bool loaded;
        //Полярность. Если она отрицательная, инвертировать позицию ползунка
        int polarity = 1;

        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Slider slider1;
        private Elegant.Ui.Panel panelValues;
        private Elegant.Ui.Label labelPlus;
        private Elegant.Ui.Label labelMinus;
        private Elegant.Ui.Label labelZero;
        private Elegant.Ui.Panel panelSlider;
        #endregion
        #region public methods
        /// <summary>
        /// Создать контрол с параметрами по умолчанию
        /// </summary>
        public OffsetSlider()
        {
            // loaded stays false here, so no EventValueChanged is raised until SetValue has run
            // once. The designer range -25..25 stays in effect until SetParameters replaces it.
            InitializeComponent();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="min">Минимальное выбираемое значение</param>
        /// <param name="max">Максимальное выбираемое Значение</param>
        /// <param name="offset">Начальное значение</param> 
        public OffsetSlider( int min, int max, int offset)
        {
            loaded = false;
            InitializeComponent();
            this.slider1.SetStyle(ControlStyles.Selectable, false);           // ползунком нельзя управлять с клавиатуры
            // Any exception from these assignments is swallowed, and SetRange below applies min
            // and max together either way.
            try {
                this.slider1.Maximum = max;                                         // работает только если слайдер уже обработал изменения размера сделанные в Дизайнере
                this.slider1.Minimum = min;
            } catch( Exception ) {
            }
            this.slider1.SetRange( min, max );
            // Clamp the starting value into the final range, e.g. offset 15 with range -10..10
            // becomes 10. Polarity is still 1 here, so offset is stored unnegated.
            if( offset > this.slider1.Maximum ) offset = this.slider1.Maximum;
            if( offset < this.slider1.Minimum ) offset = this.slider1.Minimum;
            this.slider1.Value = offset;
            this.loaded = true;
        }

        /// <summary>
        /// Задать значение параметра программно. При этом событие изменения значения не вызывается.
        /// </summary>
        /// <param name="value">Новое значение</param>
        public void SetValue( int value )
        {
            // Cleared so that the ValueChanged raised by the assignment below is not forwarded to
            // subscribers.
            loaded = false;
            if (polarity > 0)
            {
                slider1.Value = value;
            }
            else
            {
                // With negative polarity the slider holds the negated value, e.g. value 5 is
                // stored as -5 and read back as 5 by slider1_ValueChanged.
                slider1.Value = -value;
            }

            loaded = true;
        }

        /// <summary>
        /// Задать параметры
        /// </summary>
        /// <param name="value">Текущее значение</param>
        /// <param name="min">Доступный минимум</param>
        /// <param name="max">Доступный максимум</param>
        /// <param name="polarity">Полярность</param>
        /// <param name="Units">Физическая единица измерения данных в данном канале</param>
        public void SetParameters(int value, int min, int max, int polarity, MeasureUnits Units)
        {
            // Swap so that min <= max, whichever order the caller passed.
            if (min > max)
            {
                var s = min;
                min = max;
                max = s;
            }

            // Tick spacing is an eighth of the span by integer division, e.g. range -25..25 gives
            // 50 / 8 = 6, and spans under 8 give 0.
            int nTF = Math.Abs( max - min ) / 8;
            // Captions carry the sign the user sees. With min -10, max 30 and polarity -1, the top
            // label shows -30, the bottom 10 and the middle (30 + -10) / 2 * -1 = -10. The
            // midpoint division truncates toward zero, so -25..24 yields 0.
            string titleMax = UnitFactorConvert.ShowValue(max * polarity, Units, -1, true, UnitFormatMode.MaxFraction);
            string titleMin = UnitFactorConvert.ShowValue(min * polarity, Units, -1, true, UnitFormatMode.MaxFraction);
            string titleZero = UnitFactorConvert.ShowValue((max + min) / 2 * polarity, Units, -1, true, UnitFormatMode.MaxFraction);
            SetParameters(value, min, max, titleMin, titleMax, titleZero, nTF, polarity, Units);

        }

        /// <summary>
        /// Задать параметры
        /// </summary>
        /// <param name="value">Текущее значение</param>
        /// <param name="min">Доступный минимум</param>
        /// <param name="max">Доступный максимум</param>
        /// <param name="minTitle">Подпись для для нижнего значения в мкВ</param>
        /// <param name="maxTitle">Подпись для для верхнего значения в мкВ</param>
        /// <param name="zeroTitle">Подпись для для нулевого значения в мкВ</param>
        /// <param name="TickFreqeuncy">Частота меток ползунка. Если 0 не показывать метки</param>
        /// <param name="Units">Физическая единица измерения данных в данном канале</param>
        /// <param name="polarity">Полярность</param>
        public void SetParameters(int value, int min, int max, string minTitle, string maxTitle, string zeroTitle, int TickFreqeuncy, int polarity, MeasureUnits Units)
        {
            // Ordered again because this overload is public and may be called directly.
            if (min > max)
            {
                var s = min;
                min = max;
                max = s;
            }
            // Stored before the slider value is set, so slider1_ValueChanged, if raised, already
            // uses the new sign.
            this.polarity = polarity;
            slider1.Minimum = min;
            slider1.Maximum = max;
            // value is converted to slider terms as in SetValue; loaded is not cleared, so a ValueChanged
            // raised by these assignments is passed on to subscribers.
            slider1.Value = polarity < 0 ? -value : value;
            slider1.TickFrequency = TickFreqeuncy;
            labelPlus.Text = maxTitle;
            labelMinus.Text = minTitle;
            labelZero.Text = zeroTitle;

        }


        #endregion
        #region events

        /// <summary>
        /// Изменилось значение параметра
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider1_ValueChanged( object sender, Elegant.Ui.SliderValueChangedEventArgs e )
        {
            // False during SetValue and the range constructor, and after the parameterless
            // constructor until SetValue first runs, so those changes are not reported.
            if (loaded)
            {
                var value = (sender as Elegant.Ui.Slider).Value;
                if (polarity < 0)
                {
                    // Undo the mirroring so that subscribers get the caller's value, not the
                    // slider's.
                    value *= -1;
                }
                FireNotification(value);
                // Repaint the slider after subscribers have run.
                this.slider1.Refresh();
            }
        }

        #endregion

        #region event functions
        /// <summary>
        /// Оповестить подписчиков события
        /// </summary>
        /// <param name="value">Новое значение параметра</param>
        private void FireNotification(int value)
        {
            // With no subscribers the change is dropped.
            if (EventValueChanged != null)
                this.EventValueChanged(this, new OffsetSlider.ValueChangedEventArgs(value));
        }
        #endregion

        #region  Класс ValueChangedEventArgs - параметры события
        /// <summary>
        /// Параметры события
        /// </summary>
        public sealed class ValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="value">Код параметра в новом состоянии</param>
            public ValueChangedEventArgs( int value )
            {
                // Value carries the sign-corrected value, the same form that SetValue accepts.
                this.Value = value;
            }
            public int Value { get; set; }
        };
        #endregion
        //протокольный метод. Освобождение выделенных ресурсов
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The slider docks in a 29-pixel left panel with the captions beside it: labelPlus at the
        /// top, labelZero near the middle and labelMinus anchored to the bottom. ValueChanged is
        /// wired after the designer range is set and before either constructor changes the range.
        /// </summary>
        private void InitializeComponent()
        {
            this.slider1 = new Elegant.Ui.Slider();
            this.panelValues = new Elegant.Ui.Panel();
            this.labelZero = new Elegant.Ui.Label();
            this.labelPlus = new Elegant.Ui.Label();
            this.labelMinus = new Elegant.Ui.Label();
            this.panelSlider = new Elegant.Ui.Panel();
            this.panelValues.SuspendLayout();
            this.panelSlider.SuspendLayout();
            this.SuspendLayout();
            // 
            // slider1
            // 
            this.slider1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slider1.Id = "0acb4cba-7781-4efd-adfe-4d7a8b5b555a";
            this.slider1.Location = new System.Drawing.Point(0, 7);
            this.slider1.Margin = new System.Windows.Forms.Padding(0, 14, 0, 14);
            this.slider1.Maximum = 25;
            this.slider1.Minimum = -25;
            this.slider1.Name = "slider1";
            this.slider1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.slider1.Size = new System.Drawing.Size(29, 246);
            this.slider1.Style = Elegant.Ui.SliderStyle.Standard;
            this.slider1.TabIndex = 0;
            this.slider1.Text = "slider1";
            this.slider1.TickStyle = Elegant.Ui.TickStyle.Both;
            this.slider1.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.slider1_ValueChanged);
            // 
            // panelValues
            // 
            this.panelValues.Controls.Add(this.labelZero);
            this.panelValues.Controls.Add(this.labelPlus);
            this.panelValues.Controls.Add(this.labelMinus);
            this.panelValues.Location = new System.Drawing.Point(29, 0);
            this.panelValues.Name = "panelValues";
            this.panelValues.Size = new System.Drawing.Size(71, 260);
            this.panelValues.TabIndex = 4;
            this.panelValues.Text = "panel2";
            // 
            // labelZero
            // 
            this.labelZero.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelZero.Location = new System.Drawing.Point(0, 121);
            this.labelZero.Name = "labelZero";
            this.labelZero.Size = new System.Drawing.Size(58, 16);
            this.labelZero.TabIndex = 2;
            this.labelZero.Text = "0";
            // 
            // labelPlus
            // 
            this.labelPlus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPlus.Location = new System.Drawing.Point(0, 4);
            this.labelPlus.Name = "labelPlus";
            this.labelPlus.Size = new System.Drawing.Size(58, 16);
            this.labelPlus.TabIndex = 1;
            this.labelPlus.Text = "labelPlus";
            // 
            // labelMinus
            // 
            this.labelMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelMinus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMinus.Location = new System.Drawing.Point(0, 239);
            this.labelMinus.Name = "labelMinus";
            this.labelMinus.Size = new System.Drawing.Size(58, 16);
            this.labelMinus.TabIndex = 0;
            this.labelMinus.Text = "labelMinus";
            // 
            // panelSlider
            // 
            this.panelSlider.Controls.Add(this.slider1);
            this.panelSlider.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelSlider.Location = new System.Drawing.Point(0, 0);
            this.panelSlider.Name = "panelSlider";
            this.panelSlider.Padding = new System.Windows.Forms.Padding(0, 7, 0, 7);
            this.panelSlider.Size = new System.Drawing.Size(29, 260);
            this.panelSlider.TabIndex = 5;
            this.panelSlider.Text = "panel3";
            // 
            // OffsetSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelSlider);
            this.Controls.Add(this.panelValues);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "OffsetSlider";
            this.Size = new System.Drawing.Size(101, 260);
            this.panelValues.ResumeLayout(false);
            this.panelValues.PerformLayout();
            this.panelSlider.ResumeLayout(false);
            this.panelSlider.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
