/*
 * Binds a FilePlayList library item to a DataGridView, with one PlaylistGridObject per entry. Load
 * clones the playlist for Cancel, copies each entry into a row object with TransferToObject and
 * installs a new binding source. Extract goes the other way: it rebuilds Entries from the binding
 * list with TransferFromObject and copies each row's selection into the object's Selected flag.
 * Cell clicks and edits reach ApplyValue, which changes the row object and reports a change level,
 * and context-menu commands delete, select or deselect rows or set Using on selected rows.
 * UpdateTrack marks the row whose path matches as Playing, UpdateHighlights colors it, and
 * GetSelectedElements turns rows back into playlist elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.Dialogs.PlayList
{
	internal class PlaylistGridEditor : GridEditor<PlaylistGridObject>
	{
		/// <summary>
		/// Copy of the playlist taken at Load, kept apart from the edits made in the grid.
		/// </summary>
		private FilePlayList OriginalPlayList;
		private GridContextMenuPlayList cmenu;

		/// <summary>
		/// Adds a narrow fixed-width Using column and a resizable Name column, then creates the
		/// context menu and hooks up its command event.
		/// </summary>
		public PlaylistGridEditor(DataGridView Grid, Form Owner)
			: base(Grid, Owner)
		{
			AddColumn(GridEditorColumnType.Using, "Using", 8, false/*Resizable*/, null/*LinkedChannel*/);
			AddColumn(GridEditorColumnType.FileName, "Name", 200, true/*Resizable*/, null/*LinkedChannel*/);

			CreateContextMenu();
			MultiMoveEnabled = true;
		}

		public override void Localize()
		{
			if (Grid.Columns != null) {
				foreach (DataGridViewColumn GridCol in Grid.Columns) {
					// Each column name is mapped back to its column type; types with no case here
					// keep their current header and tooltip.
					GridEditorColumnType ct = ColumnNameToColumnType(GridCol.Name, true);
					switch (ct) {
						case GridEditorColumnType.Using:
							GridCol.ToolTipText = Strings.PlaylistDlg_Grid_ColUsing_Tip;
							break;
						case GridEditorColumnType.Total:
							GridCol.HeaderText = Strings.PlaylistDlg_Grid_ColDuration;
							GridCol.ToolTipText = Strings.PlaylistDlg_Grid_ColDuration_Tip;
							break;
						case GridEditorColumnType.FileName:
							GridCol.HeaderText = Strings.PlaylistDlg_Grid_ColFileName;
							GridCol.ToolTipText = Strings.PlaylistDlg_Grid_ColFileName_Tip;
							break;
						case GridEditorColumnType.Color:
							GridCol.ToolTipText = "_Background color";
							break;
					}
				}
			}
		}

		#region Sync Object & Grid
		private void TransferToObject(PlaylistGridObject o, FilePlayListElement item)
		{
			o.Using = item.Checked;
			// Only the file name part of the path is shown; FullFileName keeps the whole path,
			// which UpdateTrack and GetObject match on.
			o.Name = Path.GetFileName(item.FullFileName);
			o.FullFileName = item.FullFileName;
			o.Total = item.Total;
			o.ElementColor = item.Color.ToColor();
		}

		/// <summary>
		/// Writes a row back into an element; Name is not copied because it is derived from
		/// FullFileName. A null on either side does nothing.
		/// </summary>
		private void TransferFromObject(PlaylistGridObject o, FilePlayListElement item)
		{
			if (item == null) return;

			if (o == null) return;

			item.Checked = o.Using;
			item.FullFileName = o.FullFileName;
			// Total is a decimal on the row and a long on the element, so the cast drops any
			// fraction, e.g. 1234.7 becomes 1234.
			item.Total = (long)o.Total;
			item.Color = new ColorStorage(o.ElementColor);
		}

		/// <summary>
		/// Builds a row for a new, checked entry with no file; Path.GetFileName(null) returns null,
		/// so Name stays null as well.
		/// </summary>
		public PlaylistGridObject GetDefaultObject()
		{
			FilePlayListElement item = new FilePlayListElement();
			{
				item.Checked = true;
				item.FullFileName = null;
			}
			PlaylistGridObject t = new PlaylistGridObject();
			TransferToObject(t, item);
			return t;
		}

		public PlaylistGridObject GetDefaultObject(FilePlayListElement item)
		{
			PlaylistGridObject t = new PlaylistGridObject();
			TransferToObject(t, item);
			return t;
		}
		#endregion

		public override void Load(LibraryItem Item, GridEditMode EditMode)
		{
			// Anything that is not a FilePlayList clears the grid and switches editing off.
			FilePlayList PlayList = Item as FilePlayList;
			if (PlayList == null) {
				this.EditMode = GridEditMode.Nothing;
				Clear();
				return;
			}

			// Save original PlayList object for restoring if CANCEL is clicked
			OriginalPlayList = PlayList.Clone() as FilePlayList;

			this.EditMode = EditMode;

			// Selection is read before rebinding so that UpdateSelectedRow can restore it
			// afterwards.
			List<int> SelectedIndices = GetSelectedIndices();
			GridEditorBindingSource<PlaylistGridObject> GSource = null;
			// The grid is locked while rows are rebuilt and unlocked in finally, so an exception
			// cannot leave it locked.
			try {
				LockGrid(true);

				if (PlayList.Entries.Count > 0) {
					GSource = new GridEditorBindingSource<PlaylistGridObject>(this);
					for (int i = 0; i < PlayList.Entries.Count; i++) {
						FilePlayListElement item = PlayList.Entries[i];
						PlaylistGridObject t = new PlaylistGridObject();
						TransferToObject(t, item);

						GSource.Add(t);
					}
					// Each load gives the grid a new binding source, and bindingSource is read
					// back from the grid so later methods work on the list the grid shows.
					Grid.DataSource = GSource;
					bindingSource = Grid.DataSource as BindingSource;
				}
				else {
					bindingSource.Clear();
				}

				// Reapplies the sort column stored with the playlist.
				SetSortColumn(GSource, PlayList.SortColumn, false);
			}
			finally {
				UnlockGrid(true, true);
			}

			UpdateSelectedRow(Item, SelectedIndices);
		}
		
		public override void Extract(LibraryItem item, int Param = 0)
		{
			FilePlayList PlayList = (item as FilePlayList);
			if (PlayList == null) return;

			// Marks the item as being read from the grid while Entries is rebuilt.
			item.Parameters.Status = LibraryItemStatus.ExtractingFromGrid;
			try {
				LockGrid(false);

				// Entries is emptied and refilled in grid order, so the stored order follows any
				// sort or reordering done in the grid.
				if (PlayList.Entries == null) {
					PlayList.Entries = new List<FilePlayListElement>();
				}
				else {
					PlayList.Entries.Clear();
				}
				if (bindingSource != null) {
					for (int i = 0; i < bindingSource.Count; i++) {
						// The grid row and the list item are paired by the same index i.
						DataGridViewRow Row = GetRow(i);

						PlaylistGridObject t = bindingSource.List[i] as PlaylistGridObject;
						if (t != null) {
							FilePlayListElement item1 = new FilePlayListElement();
							TransferFromObject(t, item1);
							t.Selected = Row != null && Row.Selected; // Must update rows first

							PlayList.Entries.Add(item1);
						}
					}
				}
				PlayList.SortColumn = GetSortColumn();
			}
			finally {
				UnlockGrid(false, false);
			}
		}

		public void GetErrors(GridErrorList InvalidJoints)
		{
		}

		protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A double-click on an editable Color cell opens the color menu preset to the row's
			// current color.
			GridEditorColumnType gct = GetColumnTypeForIndex(e.ColumnIndex);
			if (gct == GridEditorColumnType.Color && GetCellEditState(gct, e.RowIndex) == CellEditState.Enabled) {
				Color SelectedColor = Color.Red;
				PlaylistGridObject t = GetGridEditorObject(e.RowIndex);
				if (t != null) {
					SelectedColor = t.ElementColor;
					string OkText = null;
					ShowColorMenuEx(e.ColumnIndex, e.RowIndex, SelectedColor, OkText);
				}
			}
		}

		protected override void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
		{
			GridEditorColumnType gct = GetColumnTypeForIndex(e.ColumnIndex);
			// A single click on an editable Total cell starts editing at once.
			if (gct == GridEditorColumnType.Total && GetCellEditState(gct, e.RowIndex) == CellEditState.Enabled) {
				EnterEditMode(gct, e.RowIndex);
			}
		}

		/// <summary>
		/// Returns the change level for an edit. Calls made while GridUpdating is set, or for the
		/// new-row index -1, change nothing.
		/// </summary>
		protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, object Value)
		{
			if (GridUpdating) {
				return GlobalGridChangeLevel.None;
			}
			if (RowIndex == -1) {
				return GlobalGridChangeLevel.None; // -1 is new row
			}

			PlaylistGridObject t = null;
			GlobalGridChangeLevel f = GlobalGridChangeLevel.None;
			switch (ColType) {
				case GridEditorColumnType.Using:
					t = GetGridEditorObject(RowIndex);
					if (t != null) {
						// Using is flipped rather than read from Value, so each call toggles it:
						// true becomes false, and false becomes true.
						t.Using = !t.Using;
						f = GlobalGridChangeLevel.Params;
					}
					break;
				case GridEditorColumnType.Total:
					t = GetGridEditorObject(RowIndex);
					if (t != null) {
						// Total is not written here; the edit is only reported as a parameter
						// change.
						f = GlobalGridChangeLevel.Params;
					}
					break;
				case GridEditorColumnType.Color:
					t = GetGridEditorObject(RowIndex);
					if (t != null) {
						Color c = (Color)Value;
						t.ElementColor = c;
						f = GlobalGridChangeLevel.Params;
					}
					break;
				default:
					f = GlobalGridChangeLevel.Params;
					break;
			}

			// Reached for every edit that gets past the early returns, including rows that did not
			// resolve to an object.
			CheckResetSort(ColType);
			return f;
		}

		/// <summary>
		/// Only Color and Total cells on rows that resolve to an object are editable; every other
		/// column is Disabled.
		/// </summary>
		protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
		{
			CellEditState ces = CellEditState.Unknown;
			ces = CellEditState.Disabled;
			switch (ColType) {
				case GridEditorColumnType.Color:
					PlaylistGridObject t = GetGridEditorObject(RowIndex);
					if (t != null) {
						ces = CellEditState.Enabled;
					}
					else {
						ces = CellEditState.Disabled;
					}
					break;
				case GridEditorColumnType.Total:
					PlaylistGridObject t1 = GetGridEditorObject(RowIndex);
					if (t1 != null) {
						ces = CellEditState.Enabled;
					}
					break;
			}
			return ces;
		}

		private void CreateContextMenu()
		{
			cmenu = new GridContextMenuPlayList(GridContextMenuOptions.None);
			cmenu.GridContextMenuCommandExecute += OnGridContextMenuCommand;
		}

		protected override void ShowContextMenu(Control MenuOwner, Point OriginPoint)
		{
			GridEditMode em = EditMode;
			// With no rows, the menu is set up as if nothing were editable; it is shown only if
			// Setup returns true.
			if (ItemCount == 0) em = GridEditMode.Nothing;

			if (cmenu.Setup(null, ResMan, em)) {
				cmenu.Show(MenuOwner, OriginPoint);
			}
		}

		/// <summary>
		/// Applies a selection or Using command to every row. The command is masked with
		/// CommandMask so extra flag bits do not stop it matching, and grid row i is taken to match
		/// list item i. UsingAll and UsingNone change only selected rows, e.g. with rows 2 and 5
		/// selected, UsingNone clears Using on those two and leaves the rest as they were.
		/// </summary>
		private void ExecuteCommand(GridContextMenuCommand cmd, int Parameter)
		{
			try {
				LockGrid(false);

				for (int i = 0; i < bindingSource.List.Count; i++) {
					PlaylistGridObject t = bindingSource.List[i] as PlaylistGridObject;
					if (t != null) {
						DataGridViewRow Row = Grid.Rows[i];

						switch (cmd & GridContextMenuCommand.CommandMask) {
							case GridContextMenuCommand.SelectAll:
								Row.Selected = true;
								break;

							case GridContextMenuCommand.Deselect:
								Row.Selected = false;
								break;
							
							case GridContextMenuCommand.UsingAll:
								if (Row.Selected) {
									t.Using = true;
								}
								break;

							case GridContextMenuCommand.UsingNone:
								if (Row.Selected) {
									t.Using = false;
								}
								break;
						}
					}
				}
			}
			finally {
				UnlockGrid(false, false);
			}
		}

		private void OnGridContextMenuCommand(object sender, GridContextMenuCommandEventArgs e)
		{
			GridContextMenuCommand Action = e.cmd;
			// Remove deletes all selected rows; every other command goes to ExecuteCommand.
			switch (Action) {
				case GridContextMenuCommand.Remove:
					DeleteAllSelected();
					break;

				default:
					ExecuteCommand(e.cmd, e.Parameter);
					break;
			}

			// After any command, highlights are redrawn and a FilterChanged change is raised with
			// no row index.
			UpdateAllHighlights();
			FireGridChanged(GlobalGridChangeLevel.FilterChanged, 0/*ColType*/, -1/*RowIndex*/);
		}

		/// <summary>
		/// Marks every row whose FullFileName exactly equals trackFileName as Playing and clears
		/// the flag on all others. A positive TotalMilliseconds replaces the row's Total; zero or
		/// less keeps the old value.
		/// </summary>
		public void UpdateTrack(string trackFileName, decimal TotalMilliseconds)
		{
			for (int i = 0; i < bindingSource.List.Count; i++) {
				PlaylistGridObject t = bindingSource.List[i] as PlaylistGridObject;
				if (t != null) {
					if (t.FullFileName == trackFileName) {
						t.Playing = true;
						if (TotalMilliseconds > 0) {
							t.Total = TotalMilliseconds;
						}
					}
					else {
						t.Playing = false;
					}
				}
			}
		}

		protected override void UpdateHighlights(PlaylistGridObject o)
		{
			// The base highlight runs first, so the playing color set after it overrides the base
			// ForeColor.
			base.UpdateHighlights(o);
			if (o.Playing) {
				o.ForeColor = Color.FromArgb(80, 80, 240);
			}
		}

		public override UniversalOrdererBase<PlaylistGridObject> GetOrderer(string Name, ListSortDirection Direction, ref string AlternatePropertyName)
		{
			UniversalOrdererBase<PlaylistGridObject> Orderer = null;

			// AlternatePropertyName is cleared first. Only the "Duration" name gets a decimal
			// orderer; every other name falls back to the base class.
			AlternatePropertyName = null;
			if (Name == "Duration") {
				Orderer = new DecimalOrderer<PlaylistGridObject>();
			}
			if (Orderer != null) {
				return Orderer;
			}

			return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
		}

		/// <summary>
		/// Returns the first row whose path matches exactly, or null if none does.
		/// </summary>
		public PlaylistGridObject GetObject(string FullFilename)
		{
			for (int i = 0; i < bindingSource.List.Count; i++) {
				PlaylistGridObject t = bindingSource.List[i] as PlaylistGridObject;
				if (t != null && t.FullFileName == FullFilename) {
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds elements from rows: with SelectedOnly set, only rows whose Selected flag is
		/// set; otherwise every row. Only rows in use are returned, but if none is, the last row
		/// considered is returned alone, e.g. one unused selected row gives a list holding just
		/// that row. An empty grid gives an empty list. Extract is where this editor copies row
		/// selection into Selected.
		/// </summary>
		public List<FilePlayListElement> GetSelectedElements(bool SelectedOnly)
		{
			List<FilePlayListElement> ret = new List<FilePlayListElement>();
			FilePlayListElement last = null;
			for (int i = 0; i < bindingSource.List.Count; i++) {
				PlaylistGridObject t = bindingSource.List[i] as PlaylistGridObject;
				if (t != null) {
					if (t.Selected || SelectedOnly == false) {
						FilePlayListElement item = new FilePlayListElement();
						TransferFromObject(t, item);
						last = item;
						if (t.IsUsing()) {
							ret.Add(item);
						}
					}
				}
			}
			if (ret.Count == 0 && last != null) {
				ret.Add(last);
			}

			return ret;
		}
	}
}
