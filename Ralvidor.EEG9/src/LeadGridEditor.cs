/*
 * Edits a montage's list of leads in a data grid, where each ViewCompositeChannel of a
 * ViewComposite becomes one LeadGridObject row with active and passive UIDs, a name, a color and a
 * group. Load copies channels into rows through TransferToObject and clones the composite's lead
 * group manager and the commutation's electrode group manager into editor state. Extract later
 * rebuilds the composite's channels from the rows through TransferFromObject, computes each joint
 * type and writes a clone of the lead group manager back. Cell edits reach rows through
 * ApplyValue, which re-validates the UID pair, refreshes default names and regroups, while the
 * context menu and the group popup act on selected rows. GetConnections and UpdateHighlights then
 * read the joint types that Extract stored on the rows.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Ralvidor.GARLARAView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	// ********************************************************************************
	// LeadGridEditor class implements montage leads table.
	class LeadGridEditor : UIDGridEditor<LeadGridObject>
	{
		// ====================================================================================================
		// CONSTRUCTOR

		public LeadGridEditor(System.Windows.Forms.DataGridView Grid, System.Windows.Forms.Form Owner) : base(Grid, Owner)
		{
			// The second argument of each AddColumn matches a LeadGridObject property name
			// ("Using", "PrimaryUIDName", "Group" and so on); GetOrderer later compares against
			// "Group", so renaming one of these strings changes sorting too.
			AddColumn
				(
				GridEditorColumnType.UsedIn,
				"Using",
				8,
				false,
				null
				);

			AddColumn
				(
				GridEditorColumnType.Active,
				"PrimaryUIDName",
				25,
				true,
				"TableHeaderActive_16"
				);

			AddColumn
				(
				GridEditorColumnType.Passive,
				"SecondaryUIDName",
				25,
				true,
				"TableHeaderPassive_16"
				);

			AddColumn
				(
				GridEditorColumnType.Name,
				"Name",
				35,
				true,
				null
				);

			AddColumn
				(
				GridEditorColumnType.Color,
				"ElementColor",
				20,
				true,
				null
				);

			AddColumn
				(
				GridEditorColumnType.Groups,
				"Group",
				15,
				true,
				null
				);

			// The context menu is built once per editor and its command event is wired here;
			// ShowContextMenu only re-runs its Setup before each display.
			CreateContextMenu();

			MultiMoveEnabled = true;
		}

		// ====================================================================================================
		// LOCALIZATION

		public override void Localize()
		{
			if (Grid.Columns is not null)
			{
				// Columns are matched by the type decoded from their names rather than by
				// position, so the order of the AddColumn calls does not matter here.
				foreach (DataGridViewColumn col in Grid.Columns)
				{
					// Only the Name column receives translated header text; the other columns get
					// tooltips only, and the active and passive headers keep the images given in
					// the constructor.
					switch (GridEditorBase.ColumnNameToColumnType(col.Name))
					{
						case GridEditorColumnType.UsedIn:
							{
								col.ToolTipText = Strings.MontagesOptionsPage_GridUsing_Tip;
								break;
							}
						case GridEditorColumnType.Active:
							{
								col.ToolTipText = Strings.MontagesOptionsPage_GridActive_Tip;
								break;
							}
						case GridEditorColumnType.Passive:
							{
								col.ToolTipText = Strings.MontagesOptionsPage_GridRef_Tip;
								break;
							}
						case GridEditorColumnType.Name:
							{
								col.HeaderText = Strings.MontagesOptionsPage_GridName_Text;
								col.ToolTipText = Strings.MontagesOptionsPage_GridName_Tip;
								break;
							}
						case GridEditorColumnType.Color:
							{
								col.ToolTipText = Strings.MontagesOptionsPage_GridColor_Tip;
								break;
							}
						case GridEditorColumnType.Groups:
							{
								col.ToolTipText = Strings.MontagesOptionsPage_GridGroup_Tip;
								break;
							}
					}
				}
			}
		}

		// ====================================================================================================
		// primary methods

		public ObsaNor.CommutationProfile OriginalCommutation
		{
			// Set only through the three-argument Load; while it is null, TryAssignGroup does
			// nothing and Load starts from an empty electrode group manager.
			get;
			private set;
		}

		// ----------------------------------------------------------------------------------------------------
		public void Load(LibraryItem Item, ObsaNor.CommutationProfile OriginalCommutation, GridEditMode EditMode)
		{
			// Must be stored before delegating, because the two-argument Load clones its electrode
			// group manager from this commutation.
			this.OriginalCommutation = OriginalCommutation;
			Load(Item, EditMode);
		}

		// ----------------------------------------------------------------------------------------------------
		LeadGroupManager CurrentLeadGroupMan = null;
		/// <summary>
		/// Both managers are clones made in Load, so group edits through the menus change only
		/// these copies; only the lead manager is written back, as a clone, in Extract.
		/// </summary>
		ElectrodeGroupManager CurrentElectrodeGroupMan = null;

		/// <summary>
		/// Passed to the shared group popup on every ShowGroupMenu call.
		/// </summary>
		public FilterContainer FilterCon = new FilterContainer();

		// ----------------------------------------------------------------------------------------------------
		void TransferToObject(LeadGridObject o, ViewCompositeChannel channel, bool AutoGroupEnabled)
		{
			// Display
			o.Using = channel.Display != ViewCompositeChannel.EDisplay.Invisible;

			// UID
			UID UID1 = channel.UID;
			// Stored channels encode the HI and LO ends with their "Regular" UIDs, while the grid
			// works with plain EEG_HI and EEG_LO, so both ends are mapped back here. A primary of
			// EEG_BothRegular expands to the pair EEG_HI over EEG_LO whatever REF_UID held, and a
			// reference of EEG_BothRegular becomes Source_Avg.
			UID UID2 = channel.REF_UID;

			if (UID1 == UID.EEG_HIRegular)
			{
				UID1 = UID.EEG_HI;
			}
			else
			  if (UID1 == UID.EEG_LORegular)
			{
				UID1 = UID.EEG_LO;
			}
			else
			  if (UID1 == UID.EEG_BothRegular)
			{
				UID1 = UID.EEG_HI;
				UID2 = UID.EEG_LO;
			}

			// UID2
			if (UID2 == UID.EEG_HIRegular)
			{
				UID2 = UID.EEG_HI;
			}
			else
				if (UID2 == UID.EEG_LORegular)
			{
				UID2 = UID.EEG_LO;
			}
			else
			  if (UID2 == UID.EEG_BothRegular)
			{
				UID2 = UID.Source_Avg;
			}

			o.PrimaryUID = UID1;
			o.SecondaryUID = UID2;

			// Swapping is allowed but no default referent is filled in, so a loaded channel with
			// an empty reference stays empty while mismatched types are still corrected before the
			// names are computed from the final pair.
			ValidateUIDCombination(o, true, false);

			o.PrimaryUIDName = GetPrimaryUIDName(o.PrimaryUID);
			o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);

			// UserName
			string DefaultName = ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);

			// A stored name that is null or equal to the generated default counts as no custom
			// name; UserName stays null so later UID edits regenerate Name, e.g. a channel named
			// exactly what GetUIDCombinationName returns for its pair is treated as unnamed.
			if (channel.Name is null)
			{
				o.Name = DefaultName;
				o.UserName = null;
			}
			else
			  if (channel.Name == DefaultName)
			{
				o.Name = DefaultName;
				o.UserName = null;
			}
			else
			{
				// Any other name becomes both the displayed name and the user override that
				// ApplyValue and UpdateCombinationName preserve.
				o.Name = o.UserName = channel.Name;
			}

			// Color
			o.ElementColor = GraphicUtility.IntToColor(channel.Color, true);

			// Group
			o.Group = (int)channel.GroupID;

			// Load passes false so saved groups and colors are kept; GetDefaultObject passes true
			// so a new row picks up group and color from the commutation's electrodes.
			if (AutoGroupEnabled)
			{
				TryAssignGroup(o);
			}
			else
			{
				UpdateGroupColor(o);
			}
		}

		/// <summary>
		/// Fills only an empty group: the primary electrode's group in the original commutation is
		/// tried first, then the secondary's when the primary gave none. A found group also
		/// overwrites ElementColor with that group's glyph color, and GroupColor is refreshed at
		/// the end. Example: primary NoEEG, secondary an electrode in group 3 that exists in the
		/// manager, so the row gets Group 3 and the color of group 3.
		/// </summary>
		void TryAssignGroup(LeadGridObject o)
		{
			if (OriginalCommutation is null)
			{
				return;
			}

			if (o.Group != EleectrodeGroupID.None)
			{
				return;
			}

			// -1 means nothing found yet; it is kept apart from EleectrodeGroupID.None so the
			// secondary lookup runs only when the primary produced no real group.
			int AssignedGroupID = -1;

			if (o.PrimaryUID != UID.NoEEG)
			{
				Electrode e = OriginalCommutation.GetElectrode(o.PrimaryUID);

				if (e is not null)
				{
					o.Group = e.GroupID;

					if (o.Group != EleectrodeGroupID.None)
					{
						AssignedGroupID = o.Group;
					}
				}
			}

			if ((AssignedGroupID == -1) && (o.SecondaryUID != UID.NoEEG))
			{
				Electrode e = OriginalCommutation.GetElectrode(o.SecondaryUID);

				if (e is not null)
				{
					o.Group = e.GroupID;

					if (o.Group != EleectrodeGroupID.None)
					{
						AssignedGroupID = o.Group;
					}
				}
			}

			if ((AssignedGroupID != -1) && (CurrentElectrodeGroupMan is not null))
			{
				ElectrodeGroup g = CurrentElectrodeGroupMan.GetExistingGroup(AssignedGroupID, false, 1);

				if (g is not null)
				{
					o.ElementColor = g.GlyphColor.ToColor();
				}
			}

			UpdateGroupColor(o);
		}

		/// <summary>
		/// GroupColor is reset to Transparent first so a row whose group is cleared or missing from
		/// the manager shows no group tint; UpdateHighlights blends this color in when
		/// IsGroupColorAssigned holds.
		/// </summary>
		void UpdateGroupColor(LeadGridObject o)
		{
			o.GroupColor = Color.Transparent;

			if (o.Group != EleectrodeGroupID.None)
			{
				ElectrodeGroup g = CurrentElectrodeGroupMan.GetExistingGroup(o.Group, false, 1);

				if (g is not null)
				{
					o.GroupColor = g.GlyphColor.ToColor();
				}
			}
		}

		// ----------------------------------------------------------------------------------------------------
		// backward compatible
		void TransferFromObject(LeadGridObject o, ViewCompositeChannel channel)
		{
			if (channel is null)
			{
				return;
			}

			if (o is null)
			{
				return;
			}

			channel.Display = o.Using ? ViewCompositeChannel.EDisplay.Visible : ViewCompositeChannel.EDisplay.Invisible;

			// HI and LO primaries go back to their Regular UIDs, the reverse of TransferToObject,
			// while the secondary is stored unchanged, so a HI over LO row is saved as
			// EEG_HIRegular over EEG_LO rather than as EEG_BothRegular.
			if (o.PrimaryUID == UID.EEG_HI)
			{
				channel.UID = UID.EEG_HIRegular;
				channel.REF_UID = o.SecondaryUID;
			}
			else
			  if (o.PrimaryUID == UID.EEG_LO)
			{
				channel.UID = UID.EEG_LORegular;
				channel.REF_UID = o.SecondaryUID;
			}
			else
			{
				channel.UID = o.PrimaryUID;
				channel.REF_UID = o.SecondaryUID;
			}

			// UserName
			channel.Name = o.UserName;

			// The name stored just above is UserName, so rows with generated names save null and
			// get a fresh default name when reloaded.
			channel.Color = GraphicUtility.ColorToInt(o.ElementColor);

			// Group
			channel.GroupID = o.Group;
		}

		/// <summary>
		/// Builds a row for a new UID pair by passing a temporary channel through TransferToObject
		/// with auto-grouping on. The "?" name, the black color and the group set here are all
		/// overwritten there; JointType stays Unknown until Extract computes it.
		/// </summary>
		public override UIDGridEditorObject GetDefaultObject(UID uid1, UID uid2)
		{
			ViewCompositeChannel channel = new ViewCompositeChannel();

			channel.UID = uid1;
			channel.REF_UID = uid2;

			LeadGridObject o = new LeadGridObject();

			o.Using = true;

			o.Name = "?";
			o.UserName = null;

			o.Group = EleectrodeGroupID.None;
			o.ElementColor = Color.Black;
			o.JointType = LeadJointType.Unknown;

			TransferToObject(o, channel, true);

			return o;
		}

		// ====================================================================================================
		// BASIC METHODS

		// ----------------------------------------------------------------------------------------------------
		public override void Load(LibraryItem Item, GridEditMode EditMode)
		{
			ViewComposite v = Item as ViewComposite;

			// An item that is not a ViewComposite empties the grid and switches editing off.
			if (v is null)
			{
				this.EditMode = GridEditMode.Nothing;
				Clear();

				return;
			}

			// ------------------------------
			this.EditMode = EditMode;
			// ------------------------------
			var ll = GetSelectedIndices();
			// ------------------------------
			if (v.GroupManager is not null)
			{
				// Selection indices were captured just above, before the rebuild, so
				// UpdateSelectedRow can restore them afterwards. The clones mean menu edits act on
				// copies, and the composite's own manager changes only when Extract assigns a
				// clone back.
				CurrentLeadGroupMan = v.GroupManager.Clone() as LeadGroupManager;
			}
			else
			{
				CurrentLeadGroupMan = new LeadGroupManager();
			}

			if (OriginalCommutation is not null)
			{
				CurrentElectrodeGroupMan = OriginalCommutation.GroupManager.Clone() as ElectrodeGroupManager;
			}
			else
			{
				CurrentElectrodeGroupMan = new ElectrodeGroupManager();
			}

			// The composite is asked to validate its parameters and lead groups before its
			// channels are read, so the rows reflect the validated state.
			v.ValidateParameters();

			v.ValidateLeadGroups((ElectrodeGroupManager)null, false);
			// ------------------------------
			GridEditorBindingSource<LeadGridObject> l = null;

			try
			{
				// LockGrid and UnlockGrid bracket the rebuild; the finally block guarantees the
				// unlock even if a transfer throws.
				LockGrid(true);

				// With no channels, l stays null, the existing binding source is only emptied, and
				// SetSortColumn receives null.
				if (v.Channels.Count > 0)
				{
					l = new GridEditorBindingSource<LeadGridObject>(this);

					for (int i11 = 0; i11 < v.Channels.Count; i11++)
					{
						ViewCompositeChannel channel = (ViewCompositeChannel)v.Channels[i11];

						LeadGridObject o = new LeadGridObject();

						TransferToObject(o, channel, false);

						l.Add(o);
					}

					Grid.DataSource = l;

					// bindingSource is re-read from the grid so that Extract, GetConnections and
					// ExecuteCommand walk the same list the grid displays.
					bindingSource = (BindingSource)Grid.DataSource;
				}
				else
				{
					bindingSource.Clear();
				}

				SetSortColumn(l, v.SortColumn, false);

				// The whole grid is read-only only in Nothing mode; per-column rules come from
				// GetCellEditState.
				Grid.ReadOnly = (this.EditMode == GridEditMode.Nothing);
			}
			finally
			{
				UnlockGrid(true, true);
			}
			// ------------------------------
			UpdateSelectedRow(Item, ll);
			// ------------------------------
		}

		// ----------------------------------------------------------------------------------------------------
		public override void Extract(LibraryItem item, int Param = 0)
		{
			ViewComposite v = item as ViewComposite;

			// The composite is rebuilt from scratch: ClearAll, then one new channel per
			// LeadGridObject row in list order, so row order becomes channel order.
			if (v is null)
			{
				return;
			}

			// Status is marked as edited on every extract, except for the service item with ID
			// "evox", which is set back to OK.
			item.Parameters.Status = LibraryItemStatus.HasBeenEdited;

			if ((item.IsService) && (item.Parameters.ServiceID == "evox"))
			{
				item.Parameters.Status = LibraryItemStatus.OK;
			}

			// The engaged input and the referent kit are fetched once and shared by every
			// GetJointType call in the loop.
			var input = ResMan.EngagedInput;
			var refkit = ResMan.GetCurrentReferentKitWithRefStates();

			try
			{
				LockGrid(false);

				v.ClearAll();

				if (bindingSource is not null)
				{
					for (int i32 = 0; i32 < bindingSource.Count; i32++)
					{
						DataGridViewRow row = GetRow(i32);

						LeadGridObject o = bindingSource.List[i32] as LeadGridObject;

						if (o is not null)
						{
							ViewCompositeChannel channel = new ViewCompositeChannel();

							TransferFromObject(o, channel);

							// -------------------------------------
							{
								// The joint type is computed from the saved channel UIDs (the
								// Regular forms), not from the grid's HI and LO values, and copied
								// back to the row so GetConnections and UpdateHighlights can use
								// it.
								channel.JointType = ObsaNor.Session.GetJointType
									(
									input,

									channel.UID,
									channel.REF_UID,

									refkit
									);

								// ------
								o.JointType = channel.JointType;
							}

							// Row selection is mirrored into the object so GetConnections can
							// report which connections are selected.
							o.Selected = (row is not null) && (row.Selected);
							// -------------------------------------
							v.AddChannel(channel);
						}
					}
				}

				// Commutation is cleared on every extract, and the group manager is replaced by a
				// clone so the editor and the composite never share one instance.
				v.Commutation = null;

				if (CurrentLeadGroupMan is not null)
				{
					v.GroupManager = CurrentLeadGroupMan.Clone() as LeadGroupManager;
				}
				else
				{
					v.GroupManager = new LeadGroupManager();
				}

				v.SortColumn = GetSortColumn();
			}
			finally
			{
				UnlockGrid(false, false);
			}
		}

		// ====================================================================================================
		// COLOR CODING

		public List<ConnectionDescription> GetConnections(GridErrorList InvalidJoints)
		{
			// Produces one description per row in list order. An end gets an arrow cap when the
			// joint type marks a problem on it: primary or common problems cap the active end, and
			// secondary, common or referent problems cap the passive end.
			List<ConnectionDescription> l = new List<ConnectionDescription>();

			for (int i11 = 0; i11 < bindingSource.List.Count; i11++)
			{
				LeadGridObject o = bindingSource.List[i11] as LeadGridObject;

				if (o is not null)
				{
					ConnectionDescription c = new ConnectionDescription();

					c.ActiveCapMode = JointTypeExtentions.IsPrimaryProblem(o.JointType) || JointTypeExtentions.IsCommonProblem(o.JointType) ? ConnectionCapMode.Arrow : ConnectionCapMode.Nothing;
					c.PassiveCapMode = JointTypeExtentions.IsSecondaryProblem(o.JointType) || JointTypeExtentions.IsCommonProblem(o.JointType) || JointTypeExtentions.IsReferentProblem(o.JointType) ? ConnectionCapMode.Arrow : ConnectionCapMode.Nothing;
					c.Enabled = o.Using;
					c.Selected = o.Selected;
					c.ActiveUID = o.PrimaryUID;
					c.PassiveUID = o.SecondaryUID;
					// A row with Source_Avg or NoEEG on either end is not drawable as a line.
					c.IsDrawableAsLine = (c.ActiveUID != UID.Source_Avg) && (c.PassiveUID != UID.Source_Avg) && (c.ActiveUID != UID.NoEEG) && (c.PassiveUID != UID.NoEEG);

					if (InvalidJoints is not null)
					{
						if ((!JointTypeExtentions.IsValid(o.JointType)) && (o.IsUsing()))
						{
							// Only used rows with an invalid joint type are reported, together
							// with the row index and selection; the low 8 bits of the joint type
							// are cleared first, e.g. 0x00040012 is reported as 0x00040000.
							InvalidJoints.Add((uint)o.JointType & 0xFFFFFF00u, i11, c.Selected);
						}
					}

					// Skip if not found
					// ------------------------
					bool pass = true;
					// ------------------------
					if ((((uint)o.JointType & 0x40000u) > 0) && (ResMan.electrodeSpace.GetItem(c.ActiveUID) is null))
					{
						// A description is dropped when this joint-type bit is set and the
						// electrode space has no item for the active UID; the second test does the
						// same for the passive UID with another bit, and only runs if the first
						// did not already drop it.
						pass = false;
					}
					// ------------------------
					if (pass && (((uint)o.JointType & 0x4000000u) > 0) && (ResMan.electrodeSpace.GetItem(c.PassiveUID) is null))
					{
						pass = false;
					}
					// ------------------------
					if (pass)
					{
						l.Add(c);
					}
				}
			}

			return l;
		}

		// ====================================================================================================
		// SPREADSHEET

		// --------------------------------------------------------------------------------
		// AUX HANDLERS

		// ---------------------------------------------------
		// CLICK
		protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// The lead and reference selector options differ only in the lowest bit.
			const UIDSelectorOptions SelectorLeadMode = (UIDSelectorOptions)0x2000401;
			const UIDSelectorOptions SelectorRefMode = (UIDSelectorOptions)0x2000400;

			// Every branch checks GetCellEditState first, so disabled, impossible or unknown cells
			// open nothing, and no picker opens when the row object is missing.
			GridEditorColumnType ColType = GetColumnTypeForIndex(e.ColumnIndex);

			switch (ColType)
			{
				case GridEditorColumnType.Active:
					{
						if (GetCellEditState(ColType, e.RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
						{
							UID CurrentPrimaryUID = UID.NoEEG;

							LeadGridObject o = GetGridEditorObject(e.RowIndex);

							if (o is not null)
							{
								CurrentPrimaryUID = o.PrimaryUID;

								ShowUIDSelectorMenu
									(
									e.ColumnIndex, e.RowIndex,
									null,
									Strings.MontagesOptionsPage_ChannelSelector_Main_AUX,
									CurrentPrimaryUID,
									UID.NoEEG,
									SelectorLeadMode
									);
							}
						}

						break;
					}
				case GridEditorColumnType.Passive:
					{
						if (GetCellEditState(ColType, e.RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
						{
							UID CurrentSecondaryUID = UID.NoEEG;

							LeadGridObject o = GetGridEditorObject(e.RowIndex);

							if (o is not null)
							{
								CurrentSecondaryUID = o.SecondaryUID;

								// The reference selector also receives the row's primary UID,
								// while the lead selector gets NoEEG in that slot.
								ShowUIDSelectorMenu
									(
									e.ColumnIndex, e.RowIndex,
									null,
									Strings.MontagesOptionsPage_ChannelSelector_Ref_REF,
									CurrentSecondaryUID,
									o.PrimaryUID,
									SelectorRefMode
									);
							}
						}

						break;
					}
				case GridEditorColumnType.Groups:
					{
						if (GetCellEditState(ColType, e.RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
						{
							int CurrentGroupID = EleectrodeGroupID.None;
							UID CurrentPrimaryUID = UID.NoEEG;

							LeadGridObject o = GetGridEditorObject(e.RowIndex);

							if (o is not null)
							{
								CurrentGroupID = o.Group;
								CurrentPrimaryUID = o.PrimaryUID;

								// The popup reports the chosen group later through the callback
								// set in ShowGroupMenu, not through a return value here.
								ShowGroupMenu(e.ColumnIndex, e.RowIndex, CurrentGroupID, CurrentPrimaryUID);
							}
						}

						break;
					}
				case GridEditorColumnType.Color:
					{
						if (GetCellEditState(ColType, e.RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
						{
							// Red is only an initial value; the menu opens only when the row
							// exists, and then it receives the row's own color.
							Color CurrentElementColor = Color.Red;

							LeadGridObject o = GetGridEditorObject(e.RowIndex);

							if (o is not null)
							{
								CurrentElementColor = o.ElementColor;

								ShowColorMenuEx(e.ColumnIndex, e.RowIndex, CurrentElementColor, Strings.ColorDlg_UseDefault);
							}
						}

						break;
					}
				default:
					{
						// Name has no case of its own, so it is handled under default; it is the
						// only column that enters in-place text editing.
						if (ColType == GridEditorColumnType.Name)
						{
							if (GetCellEditState(ColType, e.RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
							{
								EnterEditMode(ColType, e.RowIndex);
							}

							return;
						}

						break;
					}
			}
		}

		// --------------------------------------------------------------------------------
		// inherited members

		protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, object Value)
		{
			// Returns Nothing while GridUpdating is set or for row -1, so those calls change
			// nothing and skip CheckResetSort.
			if (GridUpdating)
			{
				return 0;
			}

			if (RowIndex == -1)
			{
				return 0;
			}

			LeadGridObject o = null;
			UID uid;

			GlobalGridChangeLevel Level = GlobalGridChangeLevel.Nothing;

			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					{
						if (GetCellEditState(ColType, RowIndex) == GridEditor<LeadGridObject>.CellEditState.Enabled)
						{
							o = GetGridEditorObject(RowIndex);

							if (o is not null)
							{
								// Value is ignored here; each apply flips the flag.
								o.Using = !o.Using;

								Level = GlobalGridChangeLevel.FromSelf;
							}
						}

						break;
					}
				case GridEditorColumnType.Active:
					{
						uid = (UID)Value;

						o = GetGridEditorObject(RowIndex);

						if (o is not null)
						{
							o.PrimaryUID = uid;

							// Changing the primary allows a default referent to be filled in but
							// no swap; changing the passive end below allows neither. Names
							// regenerate only when there is no user name, so a custom name
							// survives any UID change.
							ValidateUIDCombination(o, false, true);

							o.PrimaryUIDName = GetPrimaryUIDName(o.PrimaryUID);
							o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);

							if (o.UserName is null)
							{
								o.Name = ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);
							}

							TryAssignGroup(o);

							Level = GlobalGridChangeLevel.FromSelf;
						}

						break;
					}
				case GridEditorColumnType.Passive:
					{
						uid = (UID)Value;

						o = GetGridEditorObject(RowIndex);

						if (o is not null)
						{
							o.SecondaryUID = uid;

							ValidateUIDCombination(o, false, false);

							o.PrimaryUIDName = GetPrimaryUIDName(o.PrimaryUID);
							o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);

							if (o.UserName is null)
							{
								o.Name = ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);
							}

							TryAssignGroup(o);

							Level = GlobalGridChangeLevel.FromSelf;
						}

						break;
					}
				case GridEditorColumnType.Name:
					{
						o = GetGridEditorObject(RowIndex);

						if (o is not null)
						{
							// Value is not read here; the edited text is taken from o.Name. Empty
							// text reverts to the generated name and clears the override; any
							// other text becomes the override, even if it equals the default.
							if (string.IsNullOrEmpty(o.Name))
							{
								o.UserName = null;
								o.Name = ResMan.electrodeSpace.GetUIDCombinationName(o.PrimaryUID, o.SecondaryUID);
							}
							else
							{
								o.UserName = o.Name;
							}

							Level = GlobalGridChangeLevel.FromSelf;
						}

						break;
					}
				case GridEditorColumnType.Color:
					{
						o = GetGridEditorObject(RowIndex);

						if (o is not null)
						{
							Color c = (Color)Value;

							o.ElementColor = c;

							Level = GlobalGridChangeLevel.FromSelf;
						}

						break;
					}
				case GridEditorColumnType.Groups:
					{
						o = GetGridEditorObject(RowIndex);

						if (o is not null)
						{
							// Value is a group ID; the group tint is refreshed, but ElementColor
							// is left alone, unlike in TryAssignGroup.
							o.Group = (int)Value;

							UpdateGroupColor(o);

							Level = GlobalGridChangeLevel.FromSelf;
						}

						break;
					}
				default:
					{
						Level = GlobalGridChangeLevel.FromSelf;

						break;
					}
			}

			// CheckResetSort runs for every column that gets past the early returns, even when
			// Level stays Nothing.
			CheckResetSort(ColType);

			return Level;
		}

		protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
		{
			// Unknown remains the answer when the row object is missing or the column has no case
			// below.
			var s = CellEditState.Unknown;

			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					{
						if ((uint)(EditMode & GridEditMode.AllowUsed) > 0)
						{
							s = CellEditState.Enabled;
						}
						else
						{
							s = CellEditState.Disabled;
						}

						break;
					}
				case GridEditorColumnType.Passive:
					{
						if ((uint)(EditMode & GridEditMode.AllowPassive) > 0)
						{
							LeadGridObject o = GetGridEditorObject(RowIndex);

							if (o is not null)
							{
								// The passive end is editable for HI or LO primaries and for EEG
								// or PSG primaries; other primaries report Impossible, while
								// Disabled is kept for a mode without AllowPassive.
								if ((o.PrimaryUID == UID.EEG_HI) || (o.PrimaryUID == UID.EEG_LO))
								{
									s = CellEditState.Enabled;
								}
								else
								{
									UTID Primary_Type = UIDDefaultsEx.GetType(o.PrimaryUID);

									if ((Primary_Type == UTID.EEG) || (Primary_Type == UTID.PSG))
									{
										s = CellEditState.Enabled;
									}
									else
									{
										s = CellEditState.Impossible;
									}
								}
							}
						}
						else
						{
							s = CellEditState.Disabled;
						}

						break;
					}
				case GridEditorColumnType.Active:
					{
						// Active editing is also gated by AllowPassive; separator rows are never
						// editable in this column or in those below.
						if ((uint)(EditMode & GridEditMode.AllowPassive) > 0)
						{
							LeadGridObject o = GetGridEditorObject(RowIndex);

							if (o is not null)
							{
								if (!o.IsSeparator())
								{
									s = CellEditState.Enabled;
								}
								else
								{
									s = CellEditState.Disabled;
								}
							}
						}
						else
						{
							s = CellEditState.Disabled;
						}

						break;
					}
				case GridEditorColumnType.Groups:
				case GridEditorColumnType.Color:
					{
						// Groups and Color share the AllowGroups flag.
						if ((uint)(EditMode & GridEditMode.AllowGroups) > 0)
						{
							LeadGridObject o = GetGridEditorObject(RowIndex);

							if (o is not null)
							{
								if (!o.IsSeparator())
								{
									s = CellEditState.Enabled;
								}
								else
								{
									s = CellEditState.Disabled;
								}
							}
						}
						else
						{
							s = CellEditState.Disabled;
						}

						break;
					}
				case GridEditorColumnType.Name:
					{
						if ((uint)(EditMode & GridEditMode.AllowNames) > 0)
						{
							LeadGridObject o = GetGridEditorObject(RowIndex);

							if (o is not null)
							{
								if (!o.IsSeparator())
								{
									s = CellEditState.Enabled;
								}
								else
								{
									s = CellEditState.Disabled;
								}
							}
						}
						else
						{
							s = CellEditState.Disabled;
						}

						break;
					}
			}

			return s;
		}

		protected override void AssignCellStyle(GridEditorColumnType ColType, GridEditorObject o, DataGridViewCellStyle style)
		{
			// With highlights on, a used row with a custom name paints its name cell with the
			// row's back color and the modified fore color; every other case falls back to the
			// base style.
			if (ColType == GridEditorColumnType.Name)
			{
				if (HighlighsEnabled)
				{
					LeadGridObject c = o as LeadGridObject;

					if (c.Using && c.UserName is not null)
					{
						SetBackColor(style, c.BackColor);
						SetForeColor(style, ForeModified);

						return;
					}
				}
			}

			base.AssignCellStyle(ColType, o, style);
		}

		protected override void PaintCellContentForeground(Graphics g, Rectangle CellBounds, GridEditorColumnType ColType, int RowIndex, object Value)
		{
			// Groups cells draw the group glyph centered, or an empty inset square when no group
			// is set; Color cells defer to the base painter; other columns and separator rows draw
			// nothing here.
			if (ColType == GridEditorColumnType.Groups)
			{
				LeadGridObject o = GetGridEditorObject(RowIndex);

				if (o is not null)
				{
					if (!o.IsSeparator())
					{
						int GroupID = 0;

						// A null value leaves GroupID at 0.
						if (Value is not null)
						{
							GroupID = (int)Value;
						}

						if (GroupID != EleectrodeGroupID.None)
						{
							Bitmap GroupImage = GroupGlyphResource.GetImage(GroupID, true, true);

							if (GroupImage is not null)
							{
								// The resolution is fixed at 96 DPI and centering uses the scaled
								// size, e.g. a 40-pixel-wide cell and an image scaled to 16 give a
								// left offset of 12; the -1 lifts the glyph one pixel.
								GroupImage.SetResolution(96, 96);

								int GroupLeft = CellBounds.Left + (CellBounds.Width - SizingAndSpacing.ScaledPixels(GroupImage.Width)) / 2;
								int GroupTop = CellBounds.Top + (CellBounds.Height - SizingAndSpacing.ScaledPixels(GroupImage.Height)) / 2 - 1;

								g.DrawImage(GroupImage, new Point(GroupLeft, GroupTop));
							}
						}
						else
						{
							// The empty square is inset by three scaled pixels on each side.
							int Inflate = SizingAndSpacing.ScaledPixels(3);

							Rectangle FilledRect = CellBounds;
							FilledRect.Inflate(-Inflate, -Inflate);

							DrawInCellSquareRect(g, CellBounds, FilledRect, Color.Transparent);
						}
					}
				}
			}
			else
			{
				if (ColType == GridEditorColumnType.Color)
				{
					LeadGridObject o = GetGridEditorObject(RowIndex);

					if (o is not null)
					{
						if (!o.IsSeparator())
						{
							base.PaintCellContentForeground(g, CellBounds, ColType, RowIndex, Value);
						}
					}
				}
			}
		}

		// ----------------------------------------------------------------------------------------------------
		static ChannelMenuLight groupMenu = null;
		/// <summary>
		/// One popup and one menu are shared by every editor instance and built lazily on the first
		/// ShowGroupMenu call.
		/// </summary>
		static Popup groupMenuHostPopup = null;

		// ---------------------------------------------------
		static void CreateGroupMenu()
		{
			groupMenuHostPopup = new Popup();
			groupMenu = new ChannelMenuLight(groupMenuHostPopup);

			groupMenuHostPopup.Child = groupMenu;
			groupMenuHostPopup.HideByClickingOnParentControl = true;
			groupMenuHostPopup.PlacementMode = PopupPlacementMode.AbsolutePoint;
			groupMenuHostPopup.AllowAnimation = false;
			groupMenuHostPopup.AllowShadow = false;
			groupMenuHostPopup.HidingAnimationEnabled = false;
		}

		// ---------------------------------------------------
		// MENU
		protected void ShowGroupMenu(int ColumnIndex, int RowIndex, int GroupID, UID uid)
		{
			if (groupMenu is null)
			{
				CreateGroupMenu();
			}

			UTID Primary_Type = UIDDefaultsEx.GetType(uid);

			bool bAllowGroupEdit = true;
			// Filtering is offered unless the primary type is Light or the type 0x200; inversion
			// depends on the UID itself.
			bool bAllowFilter = (Primary_Type != UTID.Light) && (Primary_Type != (UTID)0x200);
			bool bAllowInvert = uid.IsInvertable();

			groupMenu.Setup(null, CurrentLeadGroupMan, CurrentElectrodeGroupMan, FilterCon, GroupID, bAllowGroupEdit, bAllowFilter, bAllowInvert);

			// The callback is replaced on every show, so the shared menu always reports to the
			// editor, column and row that opened it last; it reads the chosen group ID and passes
			// it to DoValueChanged.
			groupMenu.EditFinishedCallBack = new Action(() =>
			{
				GridEditorColumnType ColType = GetColumnTypeForIndex(ColumnIndex);
				var id = groupMenu.GetGroupID();
				DoValueChanged(ColType, RowIndex, id);
			});
						
			var p = GetPopupPoint(ColumnIndex, RowIndex, groupMenu.Size);
			groupMenuHostPopup.PlacementOffset = new Size(p);

			groupMenuHostPopup.Owner = OwnerForm;
			groupMenuHostPopup.ShowWithoutOwner();
		}

		// ----------------------------------------------------------------------------------------------------
		GridContextMenuMontage cmenu;

		void CreateContextMenu()
		{
			cmenu = new GridContextMenuMontage(GridContextMenuOptions.None);

			cmenu.GridContextMenuCommandExecute += new GridContextMenuCommandEventHandler(OnGridContextMenuCommand);
		}

		protected override void ShowContextMenu(System.Windows.Forms.Control MenuOwner, Point OriginPoint)
		{
			GridEditMode editmode = EditMode;

			// An empty grid opens the menu in Nothing mode, and the menu appears only when Setup
			// returns true.
			if (ItemCount == 0)
			{
				editmode = GridEditMode.Nothing;
			}

			if (cmenu.Setup(CurrentElectrodeGroupMan, ResMan, editmode))
			{
				cmenu.Show(MenuOwner, OriginPoint);
			}
		}

		// ---------------------------------------------------
		void ExecuteCommand(GridContextMenuCommand cmd, int Parameter)
		{
			try
			{
				LockGrid(false);

				// Walks every row, assuming list index and grid row index match. Selection
				// commands set row.Selected directly; the Using, color and group commands skip
				// unselected rows with continue. The switch compares cmd masked with CommandMask
				// because the low bits can carry a value.
				for (int i11 = 0; i11 < bindingSource.List.Count; i11++)
				{
					LeadGridObject o = bindingSource.List[i11] as LeadGridObject;

					if (o is not null)
					{
						DataGridViewRow row = Grid.Rows[i11];

						switch (cmd & GridContextMenuCommand.CommandMask)
						{
							case GridContextMenuCommand.SelectAll:
								{
									row.Selected = true;
									break;
								}
							case GridContextMenuCommand.SelectLeft:
								{
									GenericAlign align = o.PrimaryUID.GetDefaultAlign();
									row.Selected = (align == GenericAlign.Left);
									break;
								}
							case GridContextMenuCommand.SelectRight:
								{
									GenericAlign align = o.PrimaryUID.GetDefaultAlign();
									row.Selected = (align == GenericAlign.Right);
									break;
								}
							case GridContextMenuCommand.SelectEEG:
								{
									row.Selected = o.PrimaryUID.IsPureEEGUID();
									break;
								}
							case GridContextMenuCommand.SelectComplex:
								{
									row.Selected = o.PrimaryUID.IsComplex();
									break;
								}
							case GridContextMenuCommand.Deselect:
								{
									row.Selected = false;
									break;
								}
							case GridContextMenuCommand.UsingAll:
								{
									if (!row.Selected)
									{
										continue;
									}

									o.Using = true;
									break;
								}
							case GridContextMenuCommand.UsingNone:
								{
									if (!row.Selected)
									{
										continue;
									}

									o.Using = false;
									break;
								}
							case GridContextMenuCommand.SetColor:
								{
									if (!row.Selected)
									{
										continue;
									}

									// Parameter carries an ARGB value for the color.
									Color cmenuColor = Color.FromArgb(Parameter);

									o.ElementColor = cmenuColor;
									break;
								}
							case GridContextMenuCommand.SetStandardGroup:
								{
									if (!row.Selected)
									{
										continue;
									}

									// The group ID comes from the low 16 bits of the command, e.g.
									// low bits of 5 set group 5.
									int NewGroupID = ((int)cmd) & 0xFFFF;

									o.Group = NewGroupID;
									UpdateGroupColor(o);

									break;
								}
							case GridContextMenuCommand.GroupSetExisting:
								{
									if (!row.Selected)
									{
										continue;
									}

									o.Group = Parameter;
									UpdateGroupColor(o);

									break;
								}
							case GridContextMenuCommand.SetReferentAs:
								{
									// Decoded inside the loop, so a NoEEG request resolves to a
									// separate default for each row. Only selected rows with EEG
									// primaries change; NoEEG asks for the default referent,
									// computed from the current kit's mode for the channel's
									// device and the channel's align.
									UID ReferentUID = (UID)(((int)cmd) & 0xFFFF);

									if (row.Selected)
									{
										UTID Primary_Type = UIDDefaultsEx.GetType(o.PrimaryUID);

										if (Primary_Type == UTID.EEG)
										{
											if (ReferentUID == UID.NoEEG)
											{
												ReferentKitEx curref = ResMan.GetCurrentReferentKit();
												InputCompositeChannel chan = ResMan.EngagedInput.GetChannel(o.PrimaryUID);

												if (chan is not null)
												{
													int dev_idx = chan.DeviceIndex;

													// A negative device index falls back to device 0.
													if (dev_idx < 0)
													{
														dev_idx = 0;
													}

													ReferentOperationMode cur_owbo_mode = curref.GetMode(dev_idx);

													UID NewSecondaryUID = ReferentForge.GetDefaultSecondaryUID(o.PrimaryUID, cur_owbo_mode, chan.Align);

													ReferentUID = NewSecondaryUID;
												}
											}

											// If not yet processed
											if (ReferentUID != UID.NoEEG)
											{
												UID OldSecondaryUID = o.SecondaryUID;
												o.SecondaryUID = ReferentUID;
												o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);

												// The name is compared with the default for the old
												// pair, so a row still showing the old default name
												// switches to the new default.
												UpdateCombinationName(o, o.PrimaryUID, OldSecondaryUID);
											}
										}
									}

									break;
								}
						}
					}
				}

			}
			finally
			{
				UnlockGrid(false, false);
			}
		}

		// ---------------------------------------------------
		void OnGridContextMenuCommand(object sender, GridContextMenuCommandEventArgs e)
		{
			GridContextMenuCommand cmd = e.cmd;

			switch (cmd)
			{
				// Remove deletes the selected rows; every other command goes through
				// ExecuteCommand. Both paths then refresh highlights and fire a FromParent change.
				case GridContextMenuCommand.Remove:
				{
					DeleteAllSelected();

					break;
				}
				default:
				{
					ExecuteCommand(e.cmd, e.Parameter);

					break;
				}
			}

			UpdateAllHighlights();
			FireGridChanged(GlobalGridChangeLevel.FromParent);
		}

		// ====================================================================================================
		// COLORS

		protected override void UpdateHighlights(LeadGridObject o)
		{
			// Unused rows get the non-active back color and the non-active fore color in all three
			// fore slots. Used valid rows get a back color by basic joint type, tinted by the
			// group color when one is assigned; used invalid rows get the invalid pair. Any used
			// row takes active and passive fore colors from RetrieveColorsForJoint.
			Color BackColor = Color.White;
			Color ForeColor = Color.Black;

			Color ActiveForeColor = Color.Black;
			Color PassiveForeColor = Color.Black;

			if (o.IsUsing())
			{
				if (o.IsValid())
				{
					switch (o.JointType & LeadJointType.BasicMask)
					{
						case LeadJointType.StandardEEG:
							BackColor = BackExclusiveBlue;
							break;
						case LeadJointType.DX:
							BackColor = BackExclusiveGreen;
							break;
						case LeadJointType.NonrefEEG:
							BackColor = BackExclusiveFuchsia;
							break;
						case LeadJointType.Service:
							BackColor = BackExclusiveService;
							break;

						default:
							break;// there is no color we wish to highlight falsely...
					}

					if (o.IsGroupColorAssigned)
					{
						BackColor = GroupCommon.GetGroupHighlight(BackColor, o.GroupColor);
					}
				}
				else
				{
					BackColor = BackInvalid;
					ForeColor = ForeInvalid;
				}


				RetrieveColorsForJoint(o.JointType, ForeDefault, out ActiveForeColor, out PassiveForeColor);

				// EEG-LO pairs show the passive column in the active color
				if ((o.PrimaryUID == UID.EEG_HI) && (o.SecondaryUID == UID.EEG_LO))
				{
					PassiveForeColor = ActiveForeColor;
				}

			}
			else
			{
				BackColor = BackNonActive;
				var c = ForeNonActive;

				ForeColor = c;
				PassiveForeColor = c;
				ActiveForeColor = c;
			}

			o.BackColor = BackColor;
			o.ForeColor = ForeColor;
			o.PrimaryForeColor = ActiveForeColor;
			o.SecondaryForeColor = PassiveForeColor;
		}

		// ====================================================================================================
		// SORTING

		public override UniversalOrdererBase<LeadGridObject> GetOrderer(string Name, ListSortDirection Direction, ref string AlternatePropertyName)
		{
			UniversalOrdererBase<LeadGridObject> Orderer = null;
			AlternatePropertyName = null;

			// Group sorts by integer ID; every other column uses the base orderer, which sees
			// AlternatePropertyName cleared to null.
			if (Name == "Group")
			{
				Orderer = new IntOrderer<LeadGridObject>();
			}

			if (Orderer is not null)
			{
				return Orderer;
			}
			else
			{
				return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
			}
		}

		// ====================================================================================================
		// INTERNAL ACTION
		protected override bool ValidateUIDCombination(UIDGridEditorObject o, bool SwapEnabled, bool AutoSelectDefaultSecondaryEnabled)
		{
			// Coerces the secondary UID to suit the primary's type and returns true on any branch
			// that reassigns or swaps, even if the value written equals the old one. EEG: an empty
			// secondary may be auto-filled, then any secondary that is neither EEG nor type
			// 0x20000 becomes NoEEG unless it is Source_Avg. PSG: a non-PSG secondary becomes
			// Source_Avg. DC or Light: always Source_Avg, e.g. primary DC with any secondary
			// returns true with Source_Avg.
			UTID Primary_Type = UIDDefaultsEx.GetType(o.PrimaryUID);

			if (Primary_Type == UTID.EEG)
			{
				if (o.SecondaryUID == UID.NoEEG)
				{
					if (AutoSelectDefaultSecondaryEnabled)
					{
						// Any align and Undefined mode are used when there is no engaged input or
						// it has no channel for the primary.
						GenericAlign Align = GenericAlign.Any;
						ReferentOperationMode refmode = ReferentOperationMode.Undefined;

						InputComposite input = ResMan.EngagedInput;

						if (input is not null)
						{
							InputCompositeChannel chan = input.GetChannel(o.PrimaryUID);

							if (chan is not null)
							{
								Align = chan.Align;
								refmode = chan.RefMode;
							}
						}

						o.SecondaryUID = ReferentForge.GetDefaultSecondaryUID(o.PrimaryUID, refmode, Align);
					}
				}

				UTID Secondary_Type = UIDDefaultsEx.GetType(o.SecondaryUID);

				if ((Secondary_Type != (UTID)0x20000) && (Secondary_Type != UTID.EEG))
				{
					if (o.SecondaryUID == UID.Source_Avg)
					{
						o.SecondaryUID = UID.Source_Avg;
					}
					else
					{
						o.SecondaryUID = UID.NoEEG;
					}

					return true;
				}
			}
			else
				if (Primary_Type == UTID.PSG)
			{
				UTID Secondary_Type = UIDDefaultsEx.GetType(o.SecondaryUID);

				if (Secondary_Type != UTID.PSG)
				{
					o.SecondaryUID = UID.Source_Avg;
					return true;
				}
			}
			else
			  if ((Primary_Type == UTID.DC) || (Primary_Type == UTID.Light))
			{
				o.SecondaryUID = UID.Source_Avg;
				return true;
			}
			else
			{
				// Other types, except Service_Default: a PSG secondary becomes Source_Avg;
				// otherwise, when swapping is allowed, the ends may be exchanged and validation
				// runs again without swap.
				if (o.PrimaryUID != UID.Service_Default)
				{
					UTID Secondary_Type = UIDDefaultsEx.GetType(o.SecondaryUID);

					if (Secondary_Type == UTID.PSG)
					{
						o.SecondaryUID = UID.Source_Avg;
						return true;
					}
					else
					{
						if (SwapEnabled)
						{
							if (o.SwapIfRequired())
							{
								// since the uids are swapped, we must execute validation again
								// in order not to lose PSG uid...
								bool x = ValidateUIDCombination(o, false, false);

								return true;
							}
						}
					}
				}
			}

			return false;
		}

		public override void UpdateCombinationName(UIDGridEditorObject o, UID OldPrimaryUID, UID OldSecondaryUID)
		{
			LeadGridObject g = o as LeadGridObject;

			if (g is not null)
			{
				// A row without UserName counts as default-named. Otherwise both names are
				// lowercased and trimmed, and every "rf" in the row's name becomes "ref" first,
				// e.g. "Fp1-Rf" matches an old default "Fp1-Ref". A default-named row gets the
				// default for the new pair, and its override is cleared.
				bool IsDefaultName = true;

				string DefaultName = ResMan.electrodeSpace.GetUIDCombinationName(OldPrimaryUID, OldSecondaryUID);

				if (!string.IsNullOrEmpty(g.UserName))
				{
					string UName = g.Name.ToLower().Trim();
					UName = UName.Replace("rf", "ref");
					if (UName != DefaultName.ToLower().Trim())
					{
						IsDefaultName = false;
					}
				}

				if (IsDefaultName)
				{
					g.Name = ResMan.electrodeSpace.GetUIDCombinationName(g.PrimaryUID, g.SecondaryUID);
					g.UserName = null;
				}
			}
		}

		public override string GetColumnTitles(ref int Count)
		{
			// Reports four titles; the string is tab-separated and ends with a tab.
			Count = 4;
			return "Name\tUID1\tUID2\tGROUP\t";
		}
	}
}
