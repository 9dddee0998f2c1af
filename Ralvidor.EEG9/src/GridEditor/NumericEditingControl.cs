/*
 * A NumericUpDown hosted as a DataGridView cell editor. Every value change, whether spun or typed,
 * and every Enter key flags the edit as changed and marks the current cell dirty so the grid
 * commits it. The formatted value goes through Value's string form and decimal.Parse, both in the
 * current culture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace Ralvidor.EEG9.GridEditor
{
    class NumericEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public NumericEditingControl()
        {
             // With validation disabled, moving focus out of the editor does not trigger implicit
             // validation.
             AutoValidate = System.Windows.Forms.AutoValidate.Disable;
             KeyPress += NumericEditingControl_KeyPress;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter is consumed here. The edit is flagged, the cell is marked dirty and the editor
            // is hidden, and returning true keeps the base from handling the key.
            if (keyData == Keys.Return)
            {
                ((IDataGridViewEditingControl)this).EditingControlValueChanged = true;
                ((IDataGridViewEditingControl)this).EditingControlDataGridView.NotifyCurrentCellDirty(true);
                Hide();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void NumericEditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Both '.' and ',' become the first character of the current culture's decimal
            // separator, so either key types a decimal point.
            if (e.KeyChar == '.' || e.KeyChar == ',')
                e.KeyChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        }

        #region IDataGridViewEditingControl Members

        /// <summary>
        /// The grid assigns this when it hosts the control, and it must be set before
        /// OnValueChanged or Enter dereference it.
        /// </summary>
        DataGridView IDataGridViewEditingControl.EditingControlDataGridView
        {
            get;
            set;
        }

        object IDataGridViewEditingControl.EditingControlFormattedValue
        {
            get
            {
                // For example, 2.5 becomes "2,5" under a comma culture. The setter parses it back
                // in the same culture, so the text round-trips. Values that are not strings are
                // ignored, and a non-numeric string makes decimal.Parse throw.
                return Value.ToString();
            }
            set
            {
                if (value is String)
                    Value = decimal.Parse((String)value);
            }
        }
        int IDataGridViewEditingControl.EditingControlRowIndex
        {
            get;
            set;
        }

        bool IDataGridViewEditingControl.EditingControlValueChanged
        {
            get;
            set;
        }

        Cursor IDataGridViewEditingControl.EditingPanelCursor
        {
            get { return Cursor; }
        }

        bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // The editor never claims a key, so the grid handles navigation keys such as arrows
            // and Tab itself.
            return false;
        }

        object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return ((IDataGridViewEditingControl)this).EditingControlFormattedValue;
        }

        /// <summary>
        /// The editor needs no preparation, so selectAll has no effect.
        /// </summary>
        void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
        {
        }

        #endregion

        protected override void OnValueChanged(EventArgs eventargs)
        {
            ((IDataGridViewEditingControl)this).EditingControlValueChanged = true;
            ((IDataGridViewEditingControl)this).EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
