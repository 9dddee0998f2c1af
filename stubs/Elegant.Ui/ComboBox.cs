// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A combo box: holds a WinForms combo box (a drop-down list unless Editable).</summary>
    public class ComboBox : EditorHost
    {
        private readonly System.Windows.Forms.ComboBox box = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public event EventHandler SelectedIndexChanged;

        public ComboBox()
        {
            box.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
            box.TextChanged += (s, e) => { if (base.Text != box.Text) base.Text = box.Text; };
            Editor = box;
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public bool Editable
        {
            get { return box.DropDownStyle == ComboBoxStyle.DropDown; }
            set { box.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public System.Windows.Forms.ComboBox.ObjectCollection Items { get { return box.Items; } }
        public bool FormattingEnabled { get { return box.FormattingEnabled; } set { box.FormattingEnabled = value; } }
        public int ItemHeight { get { return box.ItemHeight; } set { box.ItemHeight = value; } }
        public bool Sorted { get { return box.Sorted; } set { box.Sorted = value; } }
        public int SelectedIndex { get { return box.SelectedIndex; } set { box.SelectedIndex = value; } }
        public object SelectedItem { get { return box.SelectedItem; } set { box.SelectedItem = value; } }
    }
}
