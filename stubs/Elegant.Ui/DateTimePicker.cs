// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Drawing;

namespace Elegant.Ui
{
    /// <summary>A date/time box: holds a WinForms date-time picker.</summary>
    public class DateTimePicker : EditorHost
    {
        private readonly System.Windows.Forms.DateTimePicker box = new System.Windows.Forms.DateTimePicker();
        private DateTimePickerFormat format = DateTimePickerFormat.ShortDate;

        public event EventHandler ValueChanged;

        public DateTimePicker()
        {
            box.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            Editor = box;
        }

        /// <summary>The chosen date and time (never null here; setting null keeps the current one).</summary>
        public DateTime? Value { get { return box.Value; } set { if (value.HasValue) box.Value = value.Value; } }
        public DateTime MinDate { get { return box.MinDate; } set { box.MinDate = value; } }
        public DateTime MaxDate { get { return box.MaxDate; } set { box.MaxDate = value; } }
        /// <summary>
        /// Stored only here; nothing in this stub reads these two.
        /// </summary>
        public Font BannerTextFont { get; set; }
        public bool IncrementOrDecrementWholeDate { get; set; }

        /// <summary>
        /// Also stored only: the WinForms box keeps its calendar button unless up-down buttons are
        /// on.
        /// </summary>
        public bool CalendarDropDownVisible { get; set; } = true;

        public bool UpDownButtonsVisible
        {
            get { return box.ShowUpDown; }
            set { box.ShowUpDown = value; }
        }

        public DateTimePickerFormat Format
        {
            get { return format; }
            set
            {
                format = value;
                box.Format = value == DateTimePickerFormat.LongTime ? System.Windows.Forms.DateTimePickerFormat.Time
                    : value == DateTimePickerFormat.LongDate ? System.Windows.Forms.DateTimePickerFormat.Long : System.Windows.Forms.DateTimePickerFormat.Short;
            }
        }
    }
}
