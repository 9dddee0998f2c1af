/*
 * Shows a pair set as editable grid rows, writes the rows back to it, and turns them into
 * connection lines with problem arrows. Load builds one PairGridObject per Pair and replaces the
 * grid's binding source. Edits go through ApplyValue, and Extract rebuilds the set's entries from
 * that source. GetConnections reads the same binding source. It uses each row's JointType as last
 * computed by Load, ApplyValue or Extract, and Selected as last copied by Extract. Joint types
 * always come from the engaged input and the current referent kit at the time of the call.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The pairs page's grid: a row a pair of electrodes (first and second channel) of a pair set,
	/// used or not. Each pair is checked against the engaged input as the lead first minus second.
	/// </summary>
	class PairGridEditor : UIDGridEditor<PairGridObject>
	{
		/// <summary>
		/// Passed unchanged to every channel selector opened by a double-click.
		/// </summary>
		const UIDSelectorOptions SelectorMode = UIDSelectorOptions.PrimaryMode | UIDSelectorOptions.AuxSectionVisible | UIDSelectorOptions.LogicalName;

		public PairGridEditor(DataGridView Grid, Form Owner) : base(Grid, Owner)
		{
			AddColumn(GridEditorColumnType.UsedIn, "Using", 8, false, null);
			AddColumn(GridEditorColumnType.SrcUid, "PrimaryUIDName", 45, true, "TableHeaderActive_16");
			AddColumn(GridEditorColumnType.DstUid, "SecondaryUIDName", 45, true, "TableHeaderPassive_16");

			MultiMoveEnabled = true;
		}

		public override void Localize()
		{
			// Columns are matched by type through their names. UsedIn gets only a tooltip and
			// keeps its header text.
			foreach (DataGridViewColumn col in Grid.Columns)
			{
				switch (GridEditorBase.ColumnNameToColumnType(col.Name))
				{
					case GridEditorColumnType.UsedIn:
						col.ToolTipText = Strings.PairsOptionsPage_GridUsing_Tip;
						break;
					case GridEditorColumnType.SrcUid:
						col.HeaderText = Strings.PairsOptionsPage_Grid_Chanel1_Text;
						col.ToolTipText = Strings.PairsOptionsPage_Grid_Chanel1_Tip;
						break;
					case GridEditorColumnType.DstUid:
						col.HeaderText = Strings.PairsOptionsPage_Grid_Chanel2_Text;
						col.ToolTipText = Strings.PairsOptionsPage_Grid_Chanel2_Tip;
						break;
				}
			}
		}

		/// <summary>
		/// Any nonzero EnabledState reads as used, so a stored 2 comes back as 1 through
		/// TransferFromObject. A missing name is built from the two UIDs.
		/// </summary>
		void TransferToObject(PairGridObject o, Pair pair)
		{
			o.Using = pair.EnabledState != 0;
			o.PrimaryUID = pair.FirstUID;
			o.SecondaryUID = pair.SecondUID;
			o.PrimaryUIDName = GetPrimaryUIDName(o.PrimaryUID);
			o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);
			o.Name = pair.Name ?? ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);
		}

		/// <summary>
		/// Name is stored as it stands, so a name generated at load is saved into the pair on
		/// extract.
		/// </summary>
		void TransferFromObject(PairGridObject o, Pair pair)
		{
			pair.EnabledState = o.Using ? 1 : 0;
			pair.FirstUID = o.PrimaryUID;
			pair.SecondUID = o.SecondaryUID;
			pair.Name = o.Name;
		}

		public override UIDGridEditorObject GetDefaultObject(UID uid1, UID uid2)
		{
			var o = new PairGridObject();
			// TransferToObject does not set JointType, so it is computed here for the new row.
			TransferToObject(o, new Pair { EnabledState = 1, FirstUID = uid1, SecondUID = uid2 });
			o.JointType = ObsaNor.Session.GetJointType(ResMan.EngagedInput, uid1, uid2, ResMan.GetCurrentReferentKitWithRefStates());
			return o;
		}

		public override void Load(LibraryItem Item, GridEditMode EditMode)
		{
			PairSet set = Item as PairSet;
			if (set is null)
			{
				this.EditMode = GridEditMode.Nothing;
				Clear();
				return;
			}

			this.EditMode = EditMode;
			// The selection is taken before the data source is swapped, so UpdateSelectedRow can
			// restore it afterwards.
			var selected = GetSelectedIndices();
			// The input and referent kit are read once, so every row is checked against the same
			// state.
			var input = ResMan.EngagedInput;
			var refkit = ResMan.GetCurrentReferentKitWithRefStates();
			GridEditorBindingSource<PairGridObject> l = null;
			try
			{
				LockGrid(true);
				// An empty set clears the current source instead of replacing it, and
				// SetSortColumn then gets a null list.
				if (set.Entries.Count > 0)
				{
					l = new GridEditorBindingSource<PairGridObject>(this);
					foreach (Pair pair in set.Entries)
					{
						var o = new PairGridObject();
						TransferToObject(o, pair);
						o.JointType = ObsaNor.Session.GetJointType(input, o.PrimaryUID, o.SecondaryUID, refkit);
						l.Add(o);
					}
					Grid.DataSource = l;
					// Extract and GetConnections read this field, so it must point at the list
					// just bound.
					bindingSource = (BindingSource)Grid.DataSource;
				}
				else
				{
					bindingSource.Clear();
				}
				SetSortColumn(l, set.SortColumn, false);
				Grid.ReadOnly = (this.EditMode == GridEditMode.Nothing);
			}
			finally
			{
				// Unlocking in finally keeps the grid from staying locked if building a row
				// throws.
				UnlockGrid(true, true);
			}
			UpdateSelectedRow(Item, selected);
		}

		/// <summary>
		/// Writes the rows back into the pair set, in grid order; Param 0 marks the set as edited
		/// (1 only reads the grid, for the page's layout).
		/// </summary>
		public override void Extract(LibraryItem Item, int Param = 0)
		{
			PairSet set = Item as PairSet;
			if (set is null)
			{
				return;
			}

			if (Param == 0)
			{
				Item.Parameters.Status = LibraryItemStatus.HasBeenEdited;
			}

			var input = ResMan.EngagedInput;
			var refkit = ResMan.GetCurrentReferentKitWithRefStates();
			try
			{
				LockGrid(false);
				// The set ends up holding exactly the PairGridObject rows, in list order. Any
				// other items are dropped.
				set.Entries.Clear();
				if (bindingSource is not null)
				{
					for (int i = 0; i < bindingSource.Count; i++)
					{
						DataGridViewRow row = GetRow(i);
						if (bindingSource.List[i] is PairGridObject o)
						{
							var pair = new Pair();
							TransferFromObject(o, pair);
							// Refreshing JointType and Selected here makes a later GetConnections
							// match the grid's current state.
							o.JointType = ObsaNor.Session.GetJointType(input, o.PrimaryUID, o.SecondaryUID, refkit);
							o.Selected = (row is not null) && row.Selected;
							set.Entries.Add(pair);
						}
					}
				}
				set.SortColumn = GetSortColumn();
			}
			finally
			{
				UnlockGrid(false, false);
			}
		}

		/// <summary>The head's lines, one a pair; invalid used pairs go into InvalidJoints.</summary>
		public List<ConnectionDescription> GetConnections(GridErrorList InvalidJoints)
		{
			var l = new List<ConnectionDescription>();
			// Unlike Extract, this loop does not check for a null binding source.
			for (int i = 0; i < bindingSource.List.Count; i++)
			{
				if (bindingSource.List[i] is PairGridObject o)
				{
					var c = new ConnectionDescription();
					// The active end gets an arrow for primary or common problems, and the passive
					// end for secondary, common or referent ones. A pair with only a referent
					// problem shows one arrow, at the passive end.
					c.ActiveCapMode = o.JointType.IsPrimaryProblem() || o.JointType.IsCommonProblem() ? ConnectionCapMode.Arrow : ConnectionCapMode.Nothing;
					c.PassiveCapMode = o.JointType.IsSecondaryProblem() || o.JointType.IsCommonProblem() || o.JointType.IsReferentProblem() ? ConnectionCapMode.Arrow : ConnectionCapMode.Nothing;
					c.Enabled = o.Using;
					c.Selected = o.Selected;
					c.ActiveUID = o.PrimaryUID;
					c.PassiveUID = o.SecondaryUID;
					c.IsDrawableAsLine = true;
					// Only used invalid pairs are reported. The mask drops the joint type's low 8
					// bits and keeps the rest with the row index.
					if (InvalidJoints is not null && !o.JointType.IsValid() && o.IsUsing())
					{
						InvalidJoints.Add((uint)o.JointType & 0xFFFFFF00u, i, c.Selected);
					}
					l.Add(c);
				}
			}
			return l;
		}

		protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			GridEditorColumnType ColType = GetColumnTypeForIndex(e.ColumnIndex);
			if ((ColType == GridEditorColumnType.SrcUid || ColType == GridEditorColumnType.DstUid)
				&& GetCellEditState(ColType, e.RowIndex) == CellEditState.Enabled)
			{
				PairGridObject o = GetGridEditorObject(e.RowIndex);
				if (o is not null)
				{
					bool first = ColType == GridEditorColumnType.SrcUid;
					// The UID.NoEEG argument for the first channel sits where the second channel's
					// selector gets the row's primary UID.
					ShowUIDSelectorMenu(e.ColumnIndex, e.RowIndex, Strings.PairsOptionsPage_ChannelSelector_Main_EEG,
						Strings.PairsOptionsPage_ChannelSelector_Main_AUX,
						first ? o.PrimaryUID : o.SecondaryUID, first ? UID.NoEEG : o.PrimaryUID, SelectorMode);
				}
			}
		}

		protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, object Value)
		{
			// Calls made while the grid is updating, or for the header row (-1), change nothing.
			if (GridUpdating || RowIndex == -1)
			{
				return GlobalGridChangeLevel.Nothing;
			}

			PairGridObject o = GetGridEditorObject(RowIndex);
			if (o is null)
			{
				return GlobalGridChangeLevel.Nothing;
			}

			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					if (GetCellEditState(ColType, RowIndex) != CellEditState.Enabled)
					{
						return GlobalGridChangeLevel.Nothing;
					}
					// The checkbox toggles and ignores Value. Its edit state is checked here
					// because ApplyValue can be reached without the cell being editable.
					o.Using = !o.Using;
					break;
				case GridEditorColumnType.SrcUid:
				case GridEditorColumnType.DstUid:
					if (ColType == GridEditorColumnType.SrcUid)
					{
						o.PrimaryUID = (UID)Value;
					}
					else
					{
						o.SecondaryUID = (UID)Value;
					}
					// Both names and the joint type are recomputed. Name is regenerated from the
					// UIDs, which replaces any custom name the pair had.
					o.PrimaryUIDName = GetPrimaryUIDName(o.PrimaryUID);
					o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);
					o.Name = ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);
					o.JointType = ObsaNor.Session.GetJointType(ResMan.EngagedInput, o.PrimaryUID, o.SecondaryUID, ResMan.GetCurrentReferentKitWithRefStates());
					break;
			}

			// Any other column type still reaches this point and reports UserOperation without
			// changing the row.
			CheckResetSort(ColType);
			return GlobalGridChangeLevel.UserOperation;
		}

		protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
		{
			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					// EditMode is tested as flags: UsedIn needs AllowUsed, and both UID columns
					// need AllowPassive.
					return (EditMode & GridEditMode.AllowUsed) > 0 ? CellEditState.Enabled : CellEditState.Disabled;
				case GridEditorColumnType.SrcUid:
				case GridEditorColumnType.DstUid:
					return (EditMode & GridEditMode.AllowPassive) > 0 ? CellEditState.Enabled : CellEditState.Disabled;
				default:
					return CellEditState.Unknown;
			}
		}

		public override string GetColumnTitles(ref int Count)
		{
			// Two tab-terminated titles are returned, one for each UID column.
			Count = 2;
			return "UID1\tUID2\t";
		}
	}
}
