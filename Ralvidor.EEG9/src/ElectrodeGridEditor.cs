using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The electrodes table of the commutation page: a row a contact of the device (its physical
	/// UID), the electrode it stands for (its logical UID, its role), its name, place on the head
	/// and group. The commutation's settings and groups are edited on copies that Extract writes
	/// back.
	/// </summary>
	class ElectrodeGridEditor : UIDGridEditor<ElectrodeGridObject>
	{
		/// <summary>Settings of the commutation shown (electrode system, numbering, coordinates, impedance).</summary>
		public CommutationProfileSettings Settings = new CommutationProfileSettings();

		/// <summary>The electrode groups of the commutation shown.</summary>
		public ElectrodeGroupManager GroupMan;

		/// <summary>How the device lets its electrodes be numbered.</summary>
		public ElectrodeNumericMode NumericSupportMode;

		public bool PolyToEEGSupported;

		/// <summary>What the device lets the user assign: any role, the polygraphic roles (as the device allows, as the user chose), the referents.</summary>
		public bool AnyCustomizable;
		public bool BioFreeCustomizable_;
		public bool BioUserFreeCustomizable_;
		public bool ReferentsCustomizable;

		/// <summary>The commutation the shown one is compared with (the device's full one).</summary>
		public CommutationProfile FullCommutation { get; private set; }

		public ElectrodeGridEditor(DataGridView Grid, Form Owner) : base(Grid, Owner)
		{
			AddColumn(GridEditorColumnType.UsedIn, "Using", 8, false, null);
			AddColumn(GridEditorColumnType.Active, "PrimaryUIDName", 25, true, "TableHeaderActive_16");
			AddColumn(GridEditorColumnType.Passive, "SecondaryUIDName", 25, true, "TableHeaderPassive_16");
			AddColumn(GridEditorColumnType.Name, "Name", 35, true, null);
			AddColumn(GridEditorColumnType.Theta, "Theta", 20, true, null);
			AddColumn(GridEditorColumnType.Phi, "Phi", 20, true, null);
			AddColumn(GridEditorColumnType.Groups, "GroupID", 15, true, null);
		}

		/// <summary>The columns' texts and tips, as the page's Localize asks (the name's header; the others' are pictures).</summary>
		public override void Localize()
		{
			foreach (DataGridViewColumn col in Grid.Columns)
			{
				switch (GridEditorBase.ColumnNameToColumnType(col.Name))
				{
					case GridEditorColumnType.UsedIn: col.ToolTipText = Strings.CommutationsOptionsPage_GridUsing_Tip; break;
					case GridEditorColumnType.Active: col.ToolTipText = Strings.CommutationsOptionsPage_GridPhysicalElectrode_Tip; break;
					case GridEditorColumnType.Passive: col.ToolTipText = Strings.CommutationsOptionsPage_GridLogicalElectrode_Tip; break;
					case GridEditorColumnType.Name:
						col.HeaderText = Strings.CommutationsOptionsPage_GridName_Text;
						col.ToolTipText = Strings.CommutationsOptionsPage_GridName_Tip;
						break;
					case GridEditorColumnType.Theta: col.ToolTipText = Strings.CommutationsOptionsPage_GridCoordTheta_Tip; break;
					case GridEditorColumnType.Phi: col.ToolTipText = Strings.CommutationsOptionsPage_GridCoordPhi_Tip; break;
					case GridEditorColumnType.Groups: col.ToolTipText = Strings.CommutationsOptionsPage_GridGroup_Tip; break;
				}
			}
		}

		public void Load(CommutationProfile Full, CommutationProfile Current, GridEditMode EditMode)
		{
			FullCommutation = Full;
			Load(Current, EditMode);
		}

		public override void Load(LibraryItem Item, GridEditMode EditMode)
		{
			CommutationProfile p = Item as CommutationProfile;
			if (p == null)
			{
				this.EditMode = GridEditMode.Nothing;
				Clear();
				return;
			}
			this.EditMode = EditMode;
			var selected = GetSelectedIndices();
			p.ValidateSettings();
			Settings = p.Settings != null ? (CommutationProfileSettings)p.Settings.Clone() : new CommutationProfileSettings();
			GroupMan = p.GroupManager != null ? (ElectrodeGroupManager)p.GroupManager.Clone() : new ElectrodeGroupManager();
			try
			{
				LockGrid(true);
				var l = new GridEditorBindingSource<ElectrodeGridObject>(this);
				// A commutation keeps only its electrodes that differ from their defaults: the rows are the
				// device's inputs, the full commutation's electrodes (the shown one's where it names them).
				List<Electrode> rows = FullCommutation != null ? FullCommutation.Electrodes : p.Electrodes;
				if (rows != null)
				{
					int[] numbers = new int[16];
					foreach (Electrode e in rows)
					{
						ElectrodeGridObject o = ToObject(e);
						int device = Math.Max(0, Math.Min(numbers.Length - 1, e.DeviceIndex));
						o.PrimaryNumericValue = ++numbers[device];
						l.Add(o);
					}
				}
				Grid.DataSource = l;
				bindingSource = l;
				Grid.ReadOnly = (this.EditMode == GridEditMode.Nothing);
			}
			finally
			{
				UnlockGrid(true, true);
			}
			UpdatePhysicalNames();
			UpdateSelectedRow(Item, selected);
		}

		private ElectrodeGridObject ToObject(Electrode e)
		{
			ElectrodeGridObject o = new ElectrodeGridObject();
			// The row shows the name and position an electrode kept without them takes (their defaults).
			e = o.DefaultElectrode = (Electrode)e.Clone();
			e.ValidateParameters();
			o.Using = e.State == ElectrodeState.Enabled;
			o.PrimaryUID = e.PhysicalUID;
			o.SecondaryUID = e.LogicalUID;
			o.SecondaryUIDName = GetSecondaryUIDName(e.LogicalUID);
			o.Name = e.Name;
			o.Theta = e.Coords != null ? e.Coords.Theta : -1;
			o.Phi = e.Coords != null ? e.Coords.Phi : -1;
			o.GroupID = e.GroupID;
			o.DeviceIndex = e.DeviceIndex;
			o.HardwareReferent = e.HardwareReferent;
			return o;
		}

		public override void Extract(LibraryItem Item, int Param = 0)
		{
			CommutationProfile p = Item as CommutationProfile;
			if (p == null || bindingSource == null)
			{
				return;
			}
			Item.Parameters.Status = LibraryItemStatus.Modified;
			p.Electrodes = new List<Electrode>();
			for (int i = 0; i < bindingSource.Count; i++)
			{
				ElectrodeGridObject o = bindingSource.List[i] as ElectrodeGridObject;
				if (o == null)
				{
					continue;
				}
				Electrode e = o.DefaultElectrode != null ? (Electrode)o.DefaultElectrode.Clone() : new Electrode();
				e.PhysicalUID = o.PrimaryUID;
				e.LogicalUID = o.SecondaryUID;
				e.DeviceIndex = o.DeviceIndex;
				e.Name = o.Name;
				e.State = o.Using ? ElectrodeState.Enabled : ElectrodeState.Disabled;
				e.GroupID = o.GroupID;
				e.HardwareReferent = o.HardwareReferent;
				if (o.CoordsValid)
				{
					Coordinate c = e.Coords != null ? (Coordinate)e.Coords.Clone() : new Coordinate();
					c.Theta = o.Theta;
					c.Phi = o.Phi;
					e.Coords = c;
				}
				else
				{
					e.Coords = null;
				}
				p.IncorporateElectrode(e, e.StandardPhysicalName);
			}
			p.Settings = (CommutationProfileSettings)Settings.Clone();
			p.GroupManager = GroupMan != null ? (ElectrodeGroupManager)GroupMan.Clone() : new ElectrodeGroupManager();
		}

		/// <summary>
		/// The contacts wired to another electrode than their own, for the head picture, with the
		/// table's errors: a role not set, a role or a name given twice, two electrodes at one place.
		/// </summary>
		public List<ConnectionDescription> GetConnections(GridErrorList Errors)
		{
			List<ConnectionDescription> l = new List<ConnectionDescription>();
			if (bindingSource == null)
			{
				return l;
			}
			var roles = new Dictionary<UID, int>();
			var names = new Dictionary<string, int>();
			var places = new Dictionary<string, int>();
			for (int i = 0; i < bindingSource.Count; i++)
			{
				ElectrodeGridObject o = bindingSource.List[i] as ElectrodeGridObject;
				if (o == null)
				{
					continue;
				}
				DataGridViewRow row = GetRow(i);
				bool selected = row != null && row.Selected;
				o.ErrorDetected = false;
				if (o.Using)
				{
					ElectrodeGridError error = ElectrodeGridError.None;
					if (o.SecondaryUID == UID.UNKNOWN || o.SecondaryUID == UID.INVALID)
						error = ElectrodeGridError.ElectrodeRoleNotSet;
					else if (roles.ContainsKey(o.SecondaryUID))
						error = ElectrodeGridError.DuplicateRole;
					else if (!string.IsNullOrEmpty(o.Name) && names.ContainsKey(o.Name))
						error = ElectrodeGridError.DuplicateElectrodeNames;
					else if (Settings.CoordinatesEnabled && o.CoordsValid && places.ContainsKey(o.Theta + "/" + o.Phi))
						error = ElectrodeGridError.ElectrodeCoordCollapse;
					roles[o.SecondaryUID] = i;
					if (!string.IsNullOrEmpty(o.Name)) names[o.Name] = i;
					if (o.CoordsValid) places[o.Theta + "/" + o.Phi] = i;
					if (error != ElectrodeGridError.None)
					{
						o.ErrorDetected = true;
						if (Errors != null)
							Errors.Add((uint)error, o.DeviceIndex, 0, i, selected);
					}
				}
				ConnectionDescription c = new ConnectionDescription();
				c.ActiveUID = o.SecondaryUID;
				c.PassiveUID = o.PrimaryUID;
				c.ActiveCapMode = o.ErrorDetected ? ConnectionCapMode.Arrow : ConnectionCapMode.Nothing;
				c.PassiveCapMode = ConnectionCapMode.Nothing;
				c.Enabled = o.Using;
				c.Selected = selected;
				c.IsDrawableAsLine = o.PrimaryUID != o.SecondaryUID;
				l.Add(c);
			}
			return l;
		}

		/// <summary>Names the contacts by their numbers when the numbering is on, else by the device's names.</summary>
		public void UpdatePhysicalNames()
		{
			if (bindingSource == null)
			{
				return;
			}
			bool numeric = Settings.NumericMode.IsOn();
			foreach (object item in bindingSource.List)
			{
				ElectrodeGridObject o = item as ElectrodeGridObject;
				if (o != null)
				{
					o.PrimaryUIDName = numeric ? o.PrimaryNumericValue.ToString() : GetPrimaryUIDName(o.PrimaryUID);
				}
			}
			Grid.Invalidate();
		}

		/// <summary>Places an electrode where it was put on the head picture.</summary>
		public void EditElectrodeEx(UID uid, double Theta, double Phi)
		{
			if (bindingSource == null || EditMode == GridEditMode.Nothing)
			{
				return;
			}
			for (int i = 0; i < bindingSource.Count; i++)
			{
				ElectrodeGridObject o = bindingSource.List[i] as ElectrodeGridObject;
				if (o != null && o.SecondaryUID == uid)
				{
					o.Theta = Theta;
					o.Phi = Phi;
					Grid.InvalidateRow(i);
					FireGridChanged(GlobalGridChangeLevel.Cell, GridEditorColumnType.Theta, i);
					return;
				}
			}
		}

		protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
		{
			ElectrodeGridObject o = GetGridEditorObject(RowIndex);
			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					return (EditMode & GridEditMode.AllowUsed) != 0 ? CellEditState.Enabled : CellEditState.Disabled;
				case GridEditorColumnType.Name:
					return (EditMode & GridEditMode.AllowNames) != 0 ? CellEditState.Enabled : CellEditState.Disabled;
				case GridEditorColumnType.Theta:
				case GridEditorColumnType.Phi:
					return (EditMode & GridEditMode.CellOther) != 0 && Settings.CoordinatesEnabled ? CellEditState.Enabled : CellEditState.Disabled;
				case GridEditorColumnType.Groups:
					return (EditMode & GridEditMode.AllowGroups) != 0 ? CellEditState.Enabled : CellEditState.Disabled;
				case GridEditorColumnType.Active:
					return CellEditState.Impossible;
				case GridEditorColumnType.Passive:
					if ((EditMode & GridEditMode.AllowPassive) == 0 || o == null)
						return CellEditState.Disabled;
					if (AnyCustomizable
						|| (ReferentsCustomizable && o.HardwareReferent)
						|| ((BioFreeCustomizable_ || BioUserFreeCustomizable_) && o.PrimaryUID.IsBIO()))
						return CellEditState.Enabled;
					return CellEditState.Impossible;
			}
			return CellEditState.Unknown;
		}

		protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, object Value)
		{
			if (GridUpdating || RowIndex == -1)
			{
				return GlobalGridChangeLevel.Nothing;
			}
			ElectrodeGridObject o = GetGridEditorObject(RowIndex);
			if (o == null || GetCellEditState(ColType, RowIndex) != CellEditState.Enabled)
			{
				return GlobalGridChangeLevel.Nothing;
			}
			switch (ColType)
			{
				case GridEditorColumnType.UsedIn:
					// Each apply toggles the value, as a click on the check does.
					o.Using = !o.Using;
					return GlobalGridChangeLevel.FromSelf;
				case GridEditorColumnType.Passive:
					o.SecondaryUID = (UID)Value;
					o.SecondaryUIDName = GetSecondaryUIDName(o.SecondaryUID);
					return GlobalGridChangeLevel.FromSelf;
				case GridEditorColumnType.Name:
				case GridEditorColumnType.Theta:
				case GridEditorColumnType.Phi:
				case GridEditorColumnType.Groups:
					return GlobalGridChangeLevel.FromSelf;
			}
			return GlobalGridChangeLevel.Nothing;
		}
	}
}
