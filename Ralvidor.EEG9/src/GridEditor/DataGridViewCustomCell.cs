/*
 * Text-box grid cell that can look up the GridEditorObject bound to a given row of its grid.
 */
using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9.GridEditor
{
	internal class DataGridViewCustomCell : DataGridViewTextBoxCell, ICloneable
	{
		protected GridEditorObject GetObject(int rowIndex)
		{
			// Returns null unless the grid is bound through a BindingSource, the row index is
			// inside its list, and that row's item is a GridEditorObject.
			if (((base.DataGridView.DataSource as System.Windows.Forms.BindingSource) is System.Windows.Forms.BindingSource bindingSource) && rowIndex >= 0 && rowIndex < bindingSource.List.Count && bindingSource.List[rowIndex] is GridEditorObject result)
			{
				return result;
			}
			return null;
		}
	}
}
