/*
 * Combo-box grid cell whose stored value is an int, shown as text through the owning
 * DataGridViewFixedListColumn's BindingList of GalleryValue<int>. Parsing maps the displayed text
 * back to an int by comparing it with each item's ToString, and formatting maps an int to the text
 * of the item with that Value. The int shown is not the value passed in: it is read from the row's
 * GridEditorObject through IListedGridProperty, using the column's FixedListPropertyIndex. While
 * the cell is being edited, two handlers are attached to the grid so each selection is committed
 * at once, and both are removed when the edit ends.
 */
using Ralvidor.CommonData.GallerySupport;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.GridEditor
{
internal class DataGridViewFixedListCell : DataGridViewComboBoxCell, ICloneable
{
	public override Type EditType => typeof(FixedListEditingControl);

	public override Type ValueType => typeof(int);

	public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
	{
		base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
		FixedListEditingControl fixedListEditingControl = base.DataGridView.EditingControl as FixedListEditingControl;
		// Once a new selection marks the current cell dirty, this handler commits the edit at
		// once, so the value reaches the row without leaving the cell.
		base.DataGridView.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
		// The end-of-edit handler detaches both handlers, so they do not pile up on the grid over
		// repeated edits.
		base.DataGridView.CellEndEdit += DataGridView_CellEndEdit;
	}

	private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
	{
		if (base.DataGridView.IsCurrentCellDirty)
		{
			base.DataGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
		}
	}

	private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
	{
		base.DataGridView.CurrentCellDirtyStateChanged -= DataGridView_CurrentCellDirtyStateChanged;
		base.DataGridView.CellEndEdit -= DataGridView_CellEndEdit;
	}

	/// <summary>
	/// Returns the Value of the first list item whose ToString equals the displayed text, or null
	/// when no item matches.
	/// </summary>
	public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
	{
		DataGridViewFixedListColumn dataGridViewFixedListColumn = base.OwningColumn as DataGridViewFixedListColumn;
		BindingList<GalleryValue<int>> bindingList = dataGridViewFixedListColumn.DataSource as BindingList<GalleryValue<int>>;
		string valueToSearch = formattedValue.ToString();
		foreach (GalleryValue<int> item in bindingList)
		{
			if (item.ToString() == valueToSearch)
			{
				return item.Value;
			}
		}
		return null;
	}

	protected GridEditorObject GetGridEditorObject(int rowIndex)
	{
		if (((base.DataGridView.DataSource as System.Windows.Forms.BindingSource) is System.Windows.Forms.BindingSource bindingSource) && rowIndex >= 0 && rowIndex < bindingSource.List.Count && bindingSource.List[rowIndex] is GridEditorObject result)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Ignores the int in value apart from its null check and reads the number from the row object
	/// instead.
	/// </summary>
	protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
	{
		DataGridViewFixedListColumn dataGridViewFixedListColumn = base.OwningColumn as DataGridViewFixedListColumn;
		BindingList<GalleryValue<int>> bindingList = dataGridViewFixedListColumn.DataSource as BindingList<GalleryValue<int>>;
		if (bindingList != null)
		{
			if (value == null)
			{
				// A null value is formatted by the base combo cell.
				return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}
			GridEditorObject gridEditorObject = GetGridEditorObject(rowIndex);
			if (gridEditorObject != null)
			{
				// The row object is cast to IListedGridProperty, and the column's
				// FixedListPropertyIndex picks which listed property is read.
				int listedProperty = (gridEditorObject as IListedGridProperty).GetListedProperty(dataGridViewFixedListColumn.FixedListPropertyIndex);
				// In a read-only column the row's default value is shown unless it is -1. For
				// example, with a listed value of 3 and a default of 5 the item with Value 5 is
				// shown; with a default of -1 the item with Value 3 is shown.
				if (dataGridViewFixedListColumn.ReadOnly)
				{
					int defaultValue = (gridEditorObject as IListedGridProperty).GetDefaultValue(dataGridViewFixedListColumn.FixedListPropertyIndex);
					if (defaultValue != -1)
					{
						listedProperty = defaultValue;
					}
				}
				foreach (GalleryValue<int> item in bindingList)
				{
					if (item.Value == listedProperty)
					{
						return item.ToString();
					}
				}
			}
		}
		// Reached when the column has no matching list, the row has no object, or no item carries
		// the number, so the cell shows nothing.
		return null;
	}
}
}
