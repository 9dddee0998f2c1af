// Stand-in for the DevExpress XtraEditors check, date, look-up, radio, memo, button and progress editors: plain WinForms controls with an EditValue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum FindMode { Default, Always, FindClick }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); AutoSize = true; }
        public RepositoryItemCheckEdit Properties { get; private set; }
        public object StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }

        /// <summary>A check edit of a radio group index unchecks the others of its index beside it.</summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (CheckEdit other in Parent.Controls.OfType<CheckEdit>().Where(c => c != this && c.Properties.RadioGroupIndex == Properties.RadioGroupIndex))
                    other.Checked = false;
            base.OnCheckedChanged(e);
        }
    }

    /// <summary>A date picker; a value before its first date (the null date) leaves it as it is.</summary>
    public class DateEdit : DateTimePicker
    {
        public DateEdit() { Properties = new RepositoryItemDateEdit(); Format = DateTimePickerFormat.Short; }
        public RepositoryItemDateEdit Properties { get; private set; }
        public object StyleController { get; set; }
        public object EditValue
        {
            get { return Value; }
            // A null or non-DateTime value, or one outside MinDate to MaxDate, is dropped here and
            // the old date stays, so the getter never returns null; a DevExpress DateEdit takes
            // null as its EditValue and shows an empty editor.
            set { if (value is DateTime && (DateTime)value >= MinDate && (DateTime)value <= MaxDate) Value = (DateTime)value; }
        }
        public event EventHandler EditValueChanged;
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
    }

    /// <summary>A drop-down list of its data source's rows, showing the display member; its value is the row's value member.</summary>
    public class LookUpEdit : ComboBox
    {
        public LookUpEdit() { DropDownStyle = ComboBoxStyle.DropDownList; Properties = new RepositoryItemLookUpEdit(); Properties.Initialized += (o, a) => Fill(); }
        public RepositoryItemLookUpEdit Properties { get; private set; }
        public object StyleController { get; set; }

        void Fill()
        {
            Items.Clear();
            if (Properties.DataSource is IEnumerable) foreach (object row in (IEnumerable)Properties.DataSource) Items.Add(row);
            DisplayMember = Properties.DisplayMember;
        }

        static object Member(object row, string name) { return row == null || string.IsNullOrEmpty(name) ? row : row.GetType().GetProperty(name).GetValue(row, null); }

        public object EditValue
        {
            get { return SelectedItem == null ? null : Member(SelectedItem, Properties.ValueMember); }
            // A value that matches no row clears the selection, so EditValue then reads back null;
            // a DevExpress LookUpEdit keeps such a value as its EditValue.
            set { SelectedItem = Items.Cast<object>().FirstOrDefault(row => Equals(Member(row, Properties.ValueMember), value)); }
        }
        public event EventHandler EditValueChanged;
        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
    }

    /// <summary>One radio button an item; its value is the checked item's value.</summary>
    public class RadioGroup : Panel
    {
        public RadioGroup() { Properties = new RepositoryItemRadioGroup(this); }
        public RepositoryItemRadioGroup Properties { get; private set; }
        public object StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler EditValueChanged;

        internal void ItemAdded(RadioGroupItem item)
        {
            RadioButton button = new RadioButton { Text = item.Description, Enabled = item.Enabled, AutoSize = true, Tag = item };
            button.Location = new System.Drawing.Point(4, 4 + Controls.Count * 24);
            item.Button = button;
            button.CheckedChanged += (o, a) =>
            {
                if (!button.Checked) return;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
                if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            };
            Controls.Add(button);
        }

        public int SelectedIndex
        {
            get { return Properties.Items.FindIndex(i => i.Button.Checked); }
            // An index out of range, -1 included, is ignored here and the checked button stays; in
            // a DevExpress RadioGroup, -1 clears the selection. So an EditValue that matches no
            // item leaves the old choice in place.
            set { if (value >= 0 && value < Properties.Items.Count) Properties.Items[value].Button.Checked = true; }
        }

        public object EditValue
        {
            get { int index = SelectedIndex; return index < 0 ? null : Properties.Items[index].Value; }
            set { SelectedIndex = Properties.Items.FindIndex(i => Equals(i.Value, value)); }
        }
    }

    public class MemoEdit : BaseEdit
    {
        public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; }
    }

    /// <summary>A text editor with a button beside it that raises ButtonClick.</summary>
    public class ButtonEdit : BaseEdit
    {
        public ButtonEdit()
        {
            // There is always just this one ellipsis button, whatever buttons are configured; a
            // DevExpress ButtonEdit draws one button for each entry of its Properties.Buttons.
            Button button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
            button.Click += (o, a) => PerformClick(new EditorButton(ButtonPredefines.Ellipsis));
            Controls.Add(button);
        }
        public event ButtonPressedEventHandler ButtonClick;
        public void PerformClick(EditorButton button) { if (ButtonClick != null) ButtonClick(this, new ButtonPressedEventArgs(button)); }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl() { Properties = new RepositoryItem(); }
        public RepositoryItem Properties { get; private set; }
        public object StyleController { get; set; }
        public int Position { get { return Value; } set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); } }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum ResizeMode { Default, FrameResize, LiveResize }

    public class RadioGroupItem
    {
        public RadioGroupItem() { Enabled = true; }
        public RadioGroupItem(object value, string description) : this() { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        internal RadioButton Button { get; set; }
        bool enabled;
        public bool Enabled { get { return enabled; } set { enabled = value; if (Button != null) Button.Enabled = value; } }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class LookUpColumnInfo
    {
        public string FieldName { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
        public LookUpColumnInfo this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName); } }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        readonly RadioGroup owner;
        public RepositoryItemRadioGroup(RadioGroup owner) { this.owner = owner; Items = new ItemCollection(this); }
        public ItemCollection Items { get; private set; }
        /// <summary>
        /// This value is stored but never read: ItemAdded stacks every button in one column, 24
        /// pixels apart, while DevExpress lays the items out in this many columns.
        /// </summary>
        public int Columns { get; set; }

        public class ItemCollection : List<RadioGroupItem>
        {
            readonly RepositoryItemRadioGroup properties;
            public ItemCollection(RepositoryItemRadioGroup properties) { this.properties = properties; }
            public new void Add(RadioGroupItem item) { base.Add(item); properties.owner.ItemAdded(item); }
        }
    }

    /// <summary>Editor buttons, as the designer adds them.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }
}
