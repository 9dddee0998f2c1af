/*
 * Binds a flash stimulation program to a DataGridView. Load copies each program entry into a
 * FlashProgGridObject row held in a BindingSource. The user edits those rows, and Extract rebuilds
 * the program's entry list from them and marks the item modified. The mode, power and pattern
 * cells are editable only when UpdateSupportedModes has switched them on and the row's frequency
 * is nonzero; otherwise they are drawn in the non-active color. A context menu selects, deselects,
 * enables, disables or removes rows, then refreshes highlights and reports a grid-wide change.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
	internal class FlashProgGridEditor : GridEditor.GridEditor<FlashProgGridObject>
	{
		private GridEditor.GridContextMenuFlashProg cmenu;

		/// <summary>
		/// Adds the six columns in display order and sets the numeric limits. Frequency runs from 0
		/// to FlashStimProgram.FrequencyMax in whole steps, and 0 is formatted with the ZeroIsPause
		/// option. Duration runs from 1 to 3600 in whole steps.
		/// </summary>
		public FlashProgGridEditor(DataGridView Grid, Form Owner)
			: base (Grid, Owner)
		{
			AddColumn (GridEditorColumnType.Using, "Using", 8, false);

			GridEditor.DataGridViewNumericColumn NumericColumn = null;

			NumericColumn = AddColumn(GridEditorColumnType.Frequency, "Frequency", 15, false) as GridEditor.DataGridViewNumericColumn;
			NumericColumn.MinimumValue = 0;
			NumericColumn.MaximumValue = FlashStimProgram.FrequencyMax;
			NumericColumn.DecimalPlaces = 0;
			NumericColumn.StepValue = 1;
			NumericColumn.Options = GridEditor.NumericFormattingOptions.ZeroIsPause;

			NumericColumn = AddColumn (GridEditorColumnType.Duration, "Duration", 15, false) as GridEditor.DataGridViewNumericColumn;
			NumericColumn.MinimumValue = 1;
			NumericColumn.MaximumValue = 3600;
			NumericColumn.DecimalPlaces = 0;
			NumericColumn.StepValue = 1;

			AddColumn (GridEditorColumnType.FlashMode, "FlashMode", 25, false);
			AddColumn (GridEditorColumnType.FlashPower, "FlashPower", 15, false);
			AddColumn (GridEditorColumnType.FlashPattern, "FlashPattern", 25, false);

			CreateContextMenu ();

			MultiMoveEnabled = true;
		}

		#region GridEditor overrides
		/// <summary>
		/// Looks up each column's type from its name and sets its header and tooltip from resource
		/// strings. The Using column gets only a tooltip, so its header is left unchanged.
		/// </summary>
		public override void Localize()
		{
			if (Grid.Columns != null)
			{
				foreach (DataGridViewColumn col in Grid.Columns)
				{
					switch (ColumnNameToColumnType(col.Name))
					{
						case GridEditorColumnType.Using:
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Using_Tip;
							break;
						case GridEditorColumnType.Frequency:
							col.HeaderText = Strings.StimulationOptionsPage_Grid_Frequency;
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Frequency_Tip;
							break;
						case GridEditorColumnType.Duration:
							col.HeaderText = Strings.StimulationOptionsPage_Grid_Duriation;
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Duration_Tip;
							break;
						case GridEditorColumnType.FlashMode:
							col.HeaderText = Strings.StimulationOptionsPage_Grid_Mode;
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Mode_Tip;
							break;
						case GridEditorColumnType.FlashPower:
							col.HeaderText = Strings.StimulationOptionsPage_Grid_Power;
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Power_Tip;
							break;
						case GridEditorColumnType.FlashPattern:
							col.HeaderText = Strings.StimulationOptionsPage_Grid_Pattern;
							col.ToolTipText = Strings.StimulationOptionsPage_Grid_Pattern_Tip;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Copies an entry into a row object; the mode, power and pattern enums are stored as their
		/// integer values, which TransferFromObject casts back.
		/// </summary>
		private void TransferToObject (FlashProgGridObject o, FlashStimProgramEntry entry)
		{
			o.Using = entry.Enabled;
			o.Frequency = (decimal)entry.Freq;
			o.Duration = entry.Duration;
			o.FlashMode = (int) entry.Mode;
			o.FlashPower = (int) entry.Power;
			o.FlashPattern = (int) entry.Pattern;
		}

		/// <summary>
		/// Reverse of TransferToObject, and does nothing when entry is null. The decimal frequency
		/// and duration are cast to int, which drops any fraction: 12.7 becomes 12.
		/// </summary>
		private void TransferFromObject (FlashProgGridObject o, FlashStimProgramEntry entry)
		{
			if (entry == null) return;

			entry.Enabled = o.Using;
			entry.Freq = (int) o.Frequency;
			entry.Duration = (int) o.Duration;
			entry.Mode = (StimMode)o.FlashMode;
			entry.Power = (StimPower)o.FlashPower;
			entry.Pattern = (StimPattern)o.FlashPattern;
		}

		/// <summary>
		/// Fills a default entry (enabled, frequency 10, duration 1, default mode, power and
		/// pattern) and copies it through TransferToObject, so a new row goes through the same
		/// mapping as a loaded one.
		/// </summary>
		public FlashProgGridObject GetDefaultObject ()
		{
			FlashStimProgramEntry entry = new FlashStimProgramEntry ();
			entry.Enabled = true;
			entry.Freq = 10;
			entry.Duration = 1;
			entry.Mode = StimMode.Default;
			entry.Power = StimPower.Default;
			entry.Pattern = StimPattern.Default;

			FlashProgGridObject o = new FlashProgGridObject ();
			TransferToObject (o, entry);
			return o;
		}

		/// <summary>
		/// Any item that is not a FlashStimProgram clears the grid and switches editing off.
		/// Otherwise the selected row indices are saved first, the rows are rebuilt between
		/// LockGrid and UnlockGrid, and UpdateSelectedRow then restores the selection from the
		/// saved list.
		/// </summary>
		public override void Load (LibraryItem Item, GridEditor.GridEditMode EditMode)
		{
			FlashStimProgram prog = Item as FlashStimProgram;

			if (prog == null) 
			{
				this.EditMode = GridEditor.GridEditMode.Nothing;
				Clear ();
				return;
			}

			this.EditMode = EditMode;

			int total = Grid.Columns.Count;

			List <int> l = GetSelectedIndices ();

			BindingSource source = null;

			try 
			{
				LockGrid (true);

				if (prog.Entries.Count > 0) 
				{
					source = new BindingSource ();
					for (int i = 0; i < prog.Entries.Count; i++) 
					{
						FlashStimProgramEntry entry = prog.Entries [i] as FlashStimProgramEntry;
						FlashProgGridObject o = new FlashProgGridObject ();
						TransferToObject (o, entry);

						source.Add (o);
					}

					// Each load with entries gives the grid a new BindingSource; bindingSource is
					// read back from the grid so that later calls work on the list the grid shows.
					Grid.DataSource = source;

					bindingSource = Grid.DataSource as BindingSource;
				} 
				else
				{
					// With no entries, the existing list is emptied instead of being replaced.
					bindingSource.Clear ();
				}
			} 
			finally
			{
				UnlockGrid (true);
			}

			UpdateSelectedRow (Item, l);
		}

		/// <summary>
		/// Marks the item modified, then replaces all program entries with new ones built from the
		/// rows in binding-source order, so the row order becomes the entry order. Param is not
		/// used here.
		/// </summary>
		public override void Extract(LibraryItem item, int Param=0)
		{
			FlashStimProgram prog = item as FlashStimProgram;

			if (prog == null) return;

			item.Parameters.Status = LibraryItemStatus.Modified;
		
			try
			{
				LockGrid (false);

				if (prog.Entries == null)
				{
					prog.Entries = new List<StimProgramEntry> ();
				}
				else 
				{
					prog.Entries.Clear ();
				}

				if (bindingSource != null)
				{
					for (int i = 0; i < bindingSource.Count; i++)
					{
						DataGridViewRow row = GetRow (i);

						FlashProgGridObject o = bindingSource.List[i] as FlashProgGridObject;

						if (o != null)
						{
							FlashStimProgramEntry entry = new FlashStimProgramEntry();

							TransferFromObject (o, entry);

							// Records on each row object whether its grid row is selected at the
							// time of extraction.
							o.Selected = (row != null && row.Selected);

							prog.Entries.Add (entry);
						}
					}
				}
			}
			finally
			{
				UnlockGrid (false);
			}
		}

		/// <summary>
		/// Opens the editor at once when the clicked frequency, duration, mode, power or pattern
		/// cell is enabled. Checking the edit state first keeps greyed mode, power and pattern
		/// cells from opening.
		/// </summary>
		protected override void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
		{
			GridEditorColumnType ct = GetColumnTypeForIndex (e.ColumnIndex);

			switch (ct)
			{
				case GridEditorColumnType.Frequency:
				case GridEditorColumnType.Duration:
					if (GetCellEditState (ct, e.RowIndex) == CellEditState.Enabled)
					{
						EnterEditMode (ct, e.RowIndex);
					}
					return;

				case GridEditorColumnType.FlashMode:
				case GridEditorColumnType.FlashPower:
				case GridEditorColumnType.FlashPattern:
					if (GetCellEditState(ct, e.RowIndex) == CellEditState.Enabled)
					{
						EnterEditMode(ct, e.RowIndex);
					}
					break;
			}
		}

		/// <summary>
		/// Returns None while the grid is being filled by code or for the header row (index -1). A
		/// click on Using flips the row's flag each time. For Frequency and Duration this method
		/// does not write Value; it only reports RequiredCheck when the row exists. Every other
		/// column returns RequiredCheck.
		/// </summary>
		protected override GlobalGridChangeLevel ApplyValue (GridEditorColumnType ColType, int RowIndex, object Value)
		{
			if (GridUpdating) return GlobalGridChangeLevel.None;
			if (RowIndex == -1) return GlobalGridChangeLevel.None;

			FlashProgGridObject o = null;

			GlobalGridChangeLevel change = GlobalGridChangeLevel.None;

			switch (ColType)
			{
				case GridEditorColumnType.Using:
					{
						o = GetGridEditorObject (RowIndex);

						if (o != null)
						{
							o.Using = !o.Using;
							change = GlobalGridChangeLevel.RequiredCheck;
						}
					}
					return change;

				case GridEditorColumnType.Frequency:
					{
						o = GetGridEditorObject (RowIndex);

						if (o != null)
						{
							change = GlobalGridChangeLevel.RequiredCheck;
						}
					}
					return change;

				case GridEditorColumnType.Duration:
					o = GetGridEditorObject (RowIndex);

					if (o != null)
					{
						change = GlobalGridChangeLevel.RequiredCheck;
					}
					return change;
			}

			return GlobalGridChangeLevel.RequiredCheck;
		}

		/// <summary>
		/// Any other column, or a missing row, gives Unknown. Frequency and duration are enabled
		/// for any existing row. Mode, power and pattern also need their support flag and a nonzero
		/// frequency; for example, a row with frequency 0 gets Unknown for all three.
		/// </summary>
		protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
		{
			CellEditState ces = CellEditState.Unknown;

			switch (ColType)
			{
				case GridEditorColumnType.Frequency:
				case GridEditorColumnType.Duration:
					{
						FlashProgGridObject o = GetGridEditorObject(RowIndex);

						if (o != null) ces = CellEditState.Enabled;
					}
					break;

				case GridEditorColumnType.FlashMode:
					{
						FlashProgGridObject o = GetGridEditorObject(RowIndex);

						if (o != null && ModeSupported && o.Frequency != 0) ces = CellEditState.Enabled;
					}
					break;

				case GridEditorColumnType.FlashPower:
					{
						FlashProgGridObject o = GetGridEditorObject(RowIndex);

						if (o != null && PowerSupported && o.Frequency != 0) ces = CellEditState.Enabled;
					}
					break;

				case GridEditorColumnType.FlashPattern:
					{
						FlashProgGridObject o = GetGridEditorObject(RowIndex);

						if (o != null && PatternSupported && o.Frequency != 0) ces = CellEditState.Enabled;
					}
					break;
			}

			return ces;
		}

		/// <summary>
		/// Greys out mode, power and pattern cells under the same conditions that make
		/// GetCellEditState withhold Enabled, keeping the row's own background. All other cells use
		/// the base styling.
		/// </summary>
		protected override void AssignCellStyle(GridEditorColumnType ColType, GridEditor.GridEditorObject o, DataGridViewCellStyle style)
		{
			FlashProgGridObject fo = o as FlashProgGridObject;

			switch (ColType) {
				case GridEditorColumnType.FlashMode:
				case GridEditorColumnType.FlashPower:
				case GridEditorColumnType.FlashPattern:
					if (fo.Frequency == 0 ||
						(ColType == GridEditorColumnType.FlashMode && !ModeSupported) ||
						(ColType == GridEditorColumnType.FlashPower && !PowerSupported) ||
						(ColType == GridEditorColumnType.FlashPattern && !PatternSupported)) {
						SetBackColor (style, fo.BackColor);
						SetForeColor (style, ForeNonActive);
						return;
					}
					break;
			}

			base.AssignCellStyle(ColType, o, style);
		}
		#endregion

		#region context menu

		/// <summary>
		/// Created once by the constructor; the menu's command event goes to
		/// OnGridContextMenuCommand.
		/// </summary>
		private void CreateContextMenu ()
		{
			cmenu = new GridEditor.GridContextMenuFlashProg (GridEditor.GridContextMenuOptions.None);
			cmenu.GridContextMenuCommandExecute += OnGridContextMenuCommand;
		}

		/// <summary>
		/// An empty grid sets the menu up in Nothing mode, and the menu is shown only when Setup
		/// returns true.
		/// </summary>
		protected override void ShowContextMenu (Control MenuOwner, Point OriginPoint)
		{
			GridEditor.GridEditMode mode = EditMode;

			if (ItemCount == 0) {
				mode = GridEditor.GridEditMode.Nothing;
			}

			if (cmenu.Setup(null, ResMan, mode)) {
				cmenu.Show (MenuOwner, OriginPoint);
			}
		}

		/// <summary>
		/// Pairs list index i with grid row i and applies the command after masking with
		/// CommandMask. SelectAll and Deselect change every row, UsingAll and UsingNone set Using
		/// only on selected rows, and other commands change nothing. Parameter is not used.
		/// </summary>
		private void ExecuteCommand(GridEditor.GridContextMenuCommand cmd, int Parameter)
		{
			try
			{
				LockGrid (false);

				for (int i = 0; i < bindingSource.List.Count; i++)
				{
					FlashProgGridObject o = bindingSource.List[i] as FlashProgGridObject;

					if (o != null)
					{
						DataGridViewRow row = Grid.Rows[i];

						switch (cmd & GridEditor.GridContextMenuCommand.CommandMask)
						{
						case GridEditor.GridContextMenuCommand.SelectAll:
							row.Selected = true;
							break;
						case GridEditor.GridContextMenuCommand.Deselect:
							row.Selected = false;
							break;
						case GridEditor.GridContextMenuCommand.UsingAll:
							if (row.Selected) o.Using = true; 
							break;
						case GridEditor.GridContextMenuCommand.UsingNone:
							if (row.Selected) o.Using = false; 
							break;
						}
					}
				}
			}
			finally
			{
				UnlockGrid (false);
			}
		}

		/// <summary>
		/// Remove deletes the selected rows, and any other command goes to ExecuteCommand.
		/// Highlights are refreshed afterwards, and X_Changed is fired with an unknown column and
		/// row -1, so the change is reported for the whole grid rather than one cell.
		/// </summary>
		private void OnGridContextMenuCommand(object sender, GridEditor.GridContextMenuCommandEventArgs e)
		{
			GridEditor.GridContextMenuCommand cmd = e.cmd;

			switch (cmd)
			{
				case GridEditor.GridContextMenuCommand.Remove:
					{
						DeleteAllSelected();
					}
					break;

				default:
					{
						ExecuteCommand(e.cmd, e.Parameter);
					}
					break;
			}

			UpdateAllHighlights ();
			UpdateAllHighlights ();

			FireGridChanged(GlobalGridChangeLevel.X_Changed, GridEditorColumnType.Unknown, -1);
		}
		#endregion

		/// <summary>
		/// Picks row colors from state: unused rows get the non-active colors, used rows that fail
		/// IsValid get the invalid colors, used rows with frequency 0 get exclusive blue, and all
		/// others get the defaults.
		/// </summary>
		protected override void UpdateHighlights (FlashProgGridObject o)
		{
			System.Drawing.Color BackColor = System.Drawing.Color.White;
			System.Drawing.Color ForeColor = System.Drawing.Color.Black;

			if (o.IsUsing())
			{
				if (o.IsValid())
				{
					if (o.Frequency == 0)
					{
						BackColor = BackExclusiveBlue;
						ForeColor = ForeDefault;
					}
					else
					{
						BackColor = BackDefault;
						ForeColor = ForeDefault;
					}
				}
				else
				{
					BackColor = BackInvalid;
					ForeColor = ForeInvalid;
				}
			}
			else
			{
				BackColor = BackNonActive;
				ForeColor = ForeNonActive;
			}

			o.BackColor = BackColor;
			o.ForeColor = ForeColor;
		}

		#region working with mode

		/// <summary>
		/// Set only through UpdateSupportedModes and read per cell by GetCellEditState and
		/// AssignCellStyle.
		/// </summary>
		public bool ModeSupported { get; private set; }
		public bool PowerSupported { get; private set; }
		public bool PatternSupported { get; private set; }

		/// <summary>
		/// Stores the three flags. Each matching combo-box column becomes read-only and drawn
		/// without a drop-down when its feature is unsupported, or editable as a combo box when it
		/// is supported. Columns that are missing or are not combo boxes are skipped.
		/// </summary>
		public void UpdateSupportedModes (bool ModeSupported, bool PowerSupported, bool PatternSupported)
		{
			this.ModeSupported = ModeSupported;
			this.PowerSupported = PowerSupported;
			this.PatternSupported = PatternSupported;

			DataGridViewComboBoxColumn col = null;

			col = GetColumn (GridEditorColumnType.FlashMode) as DataGridViewComboBoxColumn;

			if (col != null)
			{
				col.ReadOnly = !ModeSupported;
				col.DisplayStyle = col.ReadOnly ? DataGridViewComboBoxDisplayStyle.Nothing : DataGridViewComboBoxDisplayStyle.ComboBox;
			}

			col = GetColumn (GridEditorColumnType.FlashPower) as DataGridViewComboBoxColumn;

			if (col != null)
			{
				col.ReadOnly = !PowerSupported;
				col.DisplayStyle = col.ReadOnly ? DataGridViewComboBoxDisplayStyle.Nothing : DataGridViewComboBoxDisplayStyle.ComboBox;
			}

			col = GetColumn (GridEditorColumnType.FlashPattern) as DataGridViewComboBoxColumn;

			if (col != null)
			{
				col.ReadOnly = !PatternSupported;
				col.DisplayStyle = col.ReadOnly ? DataGridViewComboBoxDisplayStyle.Nothing : DataGridViewComboBoxDisplayStyle.ComboBox;
			}
		}
		#endregion


	}
}
