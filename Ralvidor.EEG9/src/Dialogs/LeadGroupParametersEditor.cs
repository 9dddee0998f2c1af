using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// The group part of the channel menus: the channel's lead group, and that group's gain, filters,
	/// polarity and gain lock. A change of a parameter is written into the group and reported by
	/// ParameterChanged; a change of the group is only reported (the menu moves the channel).
	/// </summary>
	internal class LeadGroupParametersEditor : UserControl
	{
		private class Item
		{
			public object Value;
			public string Text;
			public override string ToString() { return Text; }
		}

		private LeadGroupManager GroupMan;
		private int GroupID;
		private bool Updating;
		private readonly Label labelGroup = new Label();
		private readonly Label labelFilters = new Label();
		private readonly ComboBox comboGroup = NewCombo();
		private readonly ComboBox comboGain = NewCombo();
		private readonly ComboBox comboLowPass = NewCombo();
		private readonly ComboBox comboHighPass = NewCombo();
		private readonly ComboBox comboNotch = NewCombo();
		private readonly CheckBox checkInvert = new CheckBox();
		private readonly CheckBox checkSensLock = new CheckBox();
		private readonly ToolTip toolTip = new ToolTip();
		private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, AutoScroll = true };

		public bool ChannelDisplayed = true;
		public bool ParametersModifyEnabled = true;
		public bool InteractivityEnabled = true;
		public bool InvertEnabled = true;
		public bool FilterSelectEnabled = true;
		public bool MasterGroupSelectEnabled = true;

		public event LeadGroupParameterChangedEventHandler ParameterChanged;

		/// <summary>The gains a group may take, one a factor, finest first.</summary>
		public static List<GainCode> GainCodes
		{
			get
			{
				return Enum.GetValues(typeof(GainCode)).Cast<GainCode>().Where(c => c != GainCode.None)
					.GroupBy(c => c.GainCodeToGainFactor()).Select(g => g.First()).OrderBy(c => c.GainCodeToGainFactor()).ToList();
			}
		}

		public LeadGroupParametersEditor()
		{
			foreach (Control c in new Control[] { labelGroup, comboGroup, comboGain, checkSensLock, labelFilters, comboHighPass, comboLowPass, comboNotch, checkInvert })
				table.Controls.Add(c);
			labelGroup.AutoSize = labelFilters.AutoSize = true;
			Controls.Add(table);

			foreach (GainCode code in GainCodes)
				comboGain.Items.Add(new Item { Value = code, Text = CommonProc.ShowGain(code, MeasureUnits.Microvolts) });

			comboGroup.SelectedIndexChanged += (s, e) => OnChanged(LeadGroupParameterType.GroupID);
			comboGain.SelectedIndexChanged += (s, e) => OnChanged(LeadGroupParameterType.Gain);
			comboLowPass.SelectedIndexChanged += (s, e) => OnChanged(LeadGroupParameterType.LowFilter);
			comboHighPass.SelectedIndexChanged += (s, e) => OnChanged(LeadGroupParameterType.HighFilter);
			comboNotch.SelectedIndexChanged += (s, e) => OnChanged(LeadGroupParameterType.NotchFilter);
			checkInvert.CheckedChanged += (s, e) => OnChanged(LeadGroupParameterType.Invert);
			checkSensLock.CheckedChanged += (s, e) => OnChanged(LeadGroupParameterType.SensLock);
		}

		private static ComboBox NewCombo()
		{
			return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		}

		private LeadGroup ActiveGroup
		{
			get { return GroupMan == null ? null : GroupMan.GetGroup(GroupID, true); }
		}

		/// <summary>While the owner form's document is open the editor edits it; a closed document's groups are let go.</summary>
		public void InitDynamicUpdateEvents(DocumentForm OwnerForm)
		{
			OwnerForm.DocumentClosed += (s, e) =>
			{
				GroupMan = null;
				UpdateControlStates();
			};
		}

		public void Localize()
		{
			labelGroup.Text = Strings.ChannelMenuDlg_Group_Label_Text;
			checkInvert.Text = Strings.ChannelMenuDlg_InvertPolarity_Text;
			toolTip.SetToolTip(checkInvert, Strings.ChannelMenuDlg_InvertPolarity_Tip);
			toolTip.SetToolTip(checkSensLock, Strings.ChannelMenuDlg_LockSens_Tip);
			toolTip.SetToolTip(comboGain, Strings.ChannelMenuDlg_LabelSens_Tip);
			toolTip.SetToolTip(comboHighPass, Strings.ChannelMenuDlg_LabelHighPass_Tip);
			toolTip.SetToolTip(comboLowPass, Strings.ChannelMenuDlg_LabelLowerPass_Tip);
			toolTip.SetToolTip(comboNotch, Strings.ChannelMenuDlg_LabelNotch_Tip);
			toolTip.SetToolTip(comboGroup, GroupID >= LeadGroupManager.IndividualIDStart ? Strings.ChannelMenuDlg_GroupIndividual_Tip : Strings.ChannelMenuDlg_GroupN_Tip);
			labelFilters.Text = GroupID == 0 ? Strings.ChannelMenuDlg_Filters_Common_Separator_Title
				: GroupID >= LeadGroupManager.IndividualIDStart ? Strings.ChannelMenuDlg_Filters_Individual_Separator_Title
				: Strings.ChannelMenuDlg_Filters_Group_Separator_Title;
		}

		public void ResizeControls()
		{
			int width = Math.Max(ClientSize.Width - table.Padding.Horizontal - 8, 50);
			foreach (ComboBox combo in new[] { comboGroup, comboGain, comboLowPass, comboHighPass, comboNotch })
				combo.Width = width;
		}

		/// <summary>The filters offered for the group: high-pass, low-pass and notch.</summary>
		public void PopulateFilters(FilterContainer Filters)
		{
			Updating = true;
			Fill(comboLowPass, Filters.LowPassList, f => f.ShowLowPass(true));
			Fill(comboHighPass, Filters.HighPassList, f => f.ShowHighPass(true, false));
			Fill(comboNotch, Filters.NotchList, f => f.ShowNotch(true));
			Updating = false;
		}

		private static void Fill(ComboBox combo, List<SoftFilter> filters, Func<SoftFilter, string> text)
		{
			combo.Items.Clear();
			foreach (SoftFilter f in filters)
				combo.Items.Add(new Item { Value = f, Text = text(f) });
		}

		/// <summary>The groups a channel can be put in: the common (master) group where allowed, and the electrode groups.</summary>
		public void PopulateGroups(ElectrodeGroupManager Groups)
		{
			Updating = true;
			comboGroup.Items.Clear();
			if (MasterGroupSelectEnabled)
				comboGroup.Items.Add(new Item { Value = 0, Text = Strings.ChannelMenuDlg_Filters_Common_Separator_Title });
			if (Groups != null)
				foreach (ElectrodeGroup g in Groups.Groups)
					comboGroup.Items.Add(new Item { Value = g.ID, Text = g.GetDisplayName(false) });
			Updating = false;
		}

		public void SetupControlStates(LeadGroupManager GroupMan, int GroupID)
		{
			this.GroupMan = GroupMan;
			this.GroupID = GroupID;
		}

		public void SetGroup(int GroupID)
		{
			this.GroupID = GroupID;
			Localize();
			UpdateSelectors();
		}

		/// <summary>Shows the active group's values in the controls.</summary>
		public void UpdateSelectors()
		{
			LeadGroup group = ActiveGroup;
			Updating = true;
			Select(comboGroup, GroupID);
			if (group != null)
			{
				Select(comboGain, group.Gain);
				Select(comboLowPass, group.HighCut);
				Select(comboHighPass, group.LowCut);
				Select(comboNotch, group.Notch);
				checkInvert.Checked = group.Inverted;
				checkSensLock.Checked = group.SensitivityLocked;
			}
			Updating = false;
		}

		private static void Select(ComboBox combo, object value)
		{
			combo.SelectedIndex = combo.Items.Cast<Item>().ToList().FindIndex(i => i.Value.Equals(value));
		}

		public void UpdateControlStates()
		{
			bool editable = InteractivityEnabled && ChannelDisplayed && ActiveGroup != null;
			comboGroup.Enabled = editable;
			comboGain.Enabled = checkSensLock.Enabled = editable && ParametersModifyEnabled;
			comboLowPass.Enabled = comboHighPass.Enabled = comboNotch.Enabled = editable && ParametersModifyEnabled && FilterSelectEnabled;
			checkInvert.Enabled = editable && ParametersModifyEnabled && InvertEnabled;
		}

		private void OnChanged(LeadGroupParameterType Type)
		{
			LeadGroup group = ActiveGroup;
			if (Updating || group == null)
				return;
			int id = GroupID;
			switch (Type)
			{
				case LeadGroupParameterType.GroupID:
					if (comboGroup.SelectedItem == null) return;
					id = (int)((Item)comboGroup.SelectedItem).Value;
					break;
				case LeadGroupParameterType.Gain:
					if (comboGain.SelectedItem == null) return;
					group.Gain = (GainCode)((Item)comboGain.SelectedItem).Value;
					break;
				case LeadGroupParameterType.LowFilter:
					if (comboLowPass.SelectedItem == null) return;
					group.HighCut = (SoftFilter)((Item)comboLowPass.SelectedItem).Value;
					break;
				case LeadGroupParameterType.HighFilter:
					if (comboHighPass.SelectedItem == null) return;
					group.LowCut = (SoftFilter)((Item)comboHighPass.SelectedItem).Value;
					break;
				case LeadGroupParameterType.NotchFilter:
					if (comboNotch.SelectedItem == null) return;
					group.Notch = (SoftFilter)((Item)comboNotch.SelectedItem).Value;
					break;
				case LeadGroupParameterType.Invert:
					group.Inverted = checkInvert.Checked;
					break;
				case LeadGroupParameterType.SensLock:
					group.SensitivityLocked = checkSensLock.Checked;
					break;
			}
			if (ParameterChanged != null)
				ParameterChanged(this, new LeadGroupParameterChangedEventArgs(Type, id));
		}
	}
}
