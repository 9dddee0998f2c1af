using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.TableSupport
{
    internal class TextBoxCell : DataGridViewTextBoxCell
    {
        public TextBoxCell(){}
        
        /// <summary>
        /// Only a left double-click starts editing, and only when the grid edits programmatically
        /// and the cell is writable; true selects all of the text.
        /// </summary>
        protected override void OnMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
	        base.OnMouseDoubleClick(e);
	        if (e.Button != MouseButtons.Left) return;
	        
	        // If DataGridView is set to EditMode.EditOnEnter, not all mouse events receive, so double click on might not work
	        if (this.DataGridView != null && this.DataGridView.EditMode == DataGridViewEditMode.EditProgrammatically && !this.ReadOnly)
	        {
	        	this.DataGridView.BeginEdit(true);
	        }
        }  
    }
}
