// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A number box: an editor made by CreateEditor, the arrow keys and the wheel step the value within its bounds.</summary>
    public class NumericUpDown : EditorHost
    {
        /// <summary>
        /// Keeps its value as a decimal and shows it in a text editor. Enter or leaving the editor
        /// parses the text, as hex or as a current-culture decimal, and clamps it into range; a
        /// failed parse rewrites the editor from the value. Arrow keys and the wheel step by
        /// Increment within bounds.
        /// </summary>
        private decimal value, minimum, maximum = 100, increment = 1;
        private int decimalPlaces;
        private bool hexadecimal;
        private readonly System.Windows.Forms.TextBox box;

        public event EventHandler ValueChanged;

        public NumericUpDown()
        {
            box = CreateEditor();
            box.Leave += (s, e) => ParseEditor();
            box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) ParseEditor();
                else if (e.KeyCode == Keys.Up) Value = Clamp(value + increment);
                else if (e.KeyCode == Keys.Down) Value = Clamp(value - increment);
            };
            box.MouseWheel += (s, e) => Value = Clamp(value + Math.Sign(e.Delta) * increment);
            Editor = box;
            UpdateEditor();
        }

        public FontStyle BannerTextStyle { get; set; }
        public HorizontalAlignment TextAlign { get { return box.TextAlign; } set { box.TextAlign = value; } }

        public decimal Value
        {
            get { return value; }
            set
            {
                if (value < minimum || value > maximum)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (this.value == value)
                    return;
                this.value = value;
                UpdateEditor();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public decimal Minimum { get { return minimum; } set { minimum = value; if (maximum < value) maximum = value; if (this.value < value) Value = value; } }
        public decimal Maximum { get { return maximum; } set { maximum = value; if (minimum > value) minimum = value; if (this.value > value) Value = value; } }
        public decimal Increment { get { return increment; } set { increment = value; } }
        public int DecimalPlaces { get { return decimalPlaces; } set { decimalPlaces = value; UpdateEditor(); } }
        public bool Hexadecimal { get { return hexadecimal; } set { hexadecimal = value; UpdateEditor(); } }

        protected virtual System.Windows.Forms.TextBox CreateEditor()
        {
            return new System.Windows.Forms.TextBox();
        }

        private decimal Clamp(decimal v)
        {
            return Math.Max(minimum, Math.Min(maximum, v));
        }

        private void ParseEditor()
        {
            long h;
            decimal v;
            if (hexadecimal && long.TryParse(box.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out h))
                Value = Clamp(h);
            else if (!hexadecimal && decimal.TryParse(box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out v))
                Value = Clamp(v);
            else
                UpdateEditor();
        }

        private void UpdateEditor()
        {
            if (box != null)
                box.Text = hexadecimal ? ((long)value).ToString("X", CultureInfo.InvariantCulture) : value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
        }
    }
}
