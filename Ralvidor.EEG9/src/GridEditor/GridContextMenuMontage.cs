/*
 * Builds the montage grid's context menu from these submenus: selection with all buttons, using, a
 * color gallery, referents, electrode groups and remove. The fixed buttons keep a number in Tag
 * and share menuButtonOperation_Click. Group entries that ElectrodeGroupMenuSupport adds in Setup
 * go through menuButtonGroupOperation_Click instead, which sends GroupSetExisting with the entry's
 * Tag. Setup must run after the controls are assembled. It stores the resource manager and edit
 * mode, rebuilds the group entries, and enables items by edit mode. It then calls Localize, which
 * needs that resource manager to name the referent electrodes.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.EEG9;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Dialogs.ElectrodeGroups;

namespace Ralvidor.EEG9.GridEditor
{
internal class GridContextMenuMontage : GridContextMenuBase
{
	private DropDown dropDownReferents;

	private PopupMenu popupMenuReferents;

	private Elegant.Ui.Button buttonSetReferentAsCurrent;

	private Separator separatorReferents;

	private Elegant.Ui.Button buttonSetReferentAsREF;

	private Elegant.Ui.Button buttonSetReferentAsA1;

	private Elegant.Ui.Button buttonSetReferentAsA2;

	private Elegant.Ui.Button buttonSetReferentAsAA;

	private Elegant.Ui.Button buttonSetReferentAsAv;

	private DropDown dropDownGroups;

	private PopupMenu popupMenuGroups;

	private Elegant.Ui.Button buttonSetGroupAsMaster;

	private Separator separatorSetGroup1;

	private Separator separatorSetGroupInd;

	private Elegant.Ui.Button buttonSetGroupAsInd;

	private Elegant.Ui.Button buttonSetGroupAs1;

	private Elegant.Ui.Button buttonSetGroupAs2;

	private Elegant.Ui.Button buttonSetGroupAs3;

	private Elegant.Ui.Button buttonSetGroupAs4;

	private Separator separatorSetGroupEl;

	private ElectrodeGroupMenuSupport groupmenusupport;

	public GridContextMenuMontage(GridContextMenuOptions Options)
		: base(Options)
	{
	}

	protected override void AssembleSubmenus()
	{
		CreateSelectionSubmenu(includeAllButtons: true);
		CreateUsingSubmenu();
		CreateColorsSubMenu();
		CreateReferentsSubmenu();
		CreateGroupsSubmenu();
		CreateOtherButtons();
		// The array order sets the on-screen order. All of these controls must already have been
		// created by the Create calls above, which is why those calls come first.
		contextmenu.Items.AddRange(new System.Windows.Forms.Control[8]
		{
			dropDownSelect,
			separatorTop,
			dropDownUsing,
			dropDownReferents,
			galleryColor,
			dropDownGroups,
			separatorOtherButtons,
			buttonRemove
		});
	}

	protected override void Localize()
	{
		base.Localize();
		dropDownReferents.Text = Strings.Menu_Grid_Referents;
		buttonSetReferentAsCurrent.Text = Strings.Menu_Grid_ReferentDefault;
		// The five referent targets in button order. Cz labels the "Av" button.
		List<UID> list = new List<UID>();
		list.Add(UID.REF);
		list.Add(UID.A1);
		list.Add(UID.A2);
		list.Add(UID.AA);
		list.Add(UID.Cz);
		foreach (UID item in list)
		{
			// Gives "?" when no resource manager or electrode space is available yet. That is why
			// Localize has to run after Setup stores ResMan.
			string secondaryUIDName = GetSecondaryUIDName(item);
			string text = string.Format(Strings.Menu_Grid_ReferentTo, secondaryUIDName);
			switch (item)
			{
			case UID.REF:
				buttonSetReferentAsREF.Text = text;
				break;
			case UID.A1:
				buttonSetReferentAsA1.Text = text;
				break;
			case UID.A2:
				buttonSetReferentAsA2.Text = text;
				break;
			case UID.AA:
				buttonSetReferentAsAA.Text = text;
				break;
			case UID.Cz:
				buttonSetReferentAsAv.Text = text;
				break;
			}
		}
		dropDownGroups.Text = Strings.Menu_Grid_Groups;
		buttonSetGroupAsMaster.Text = Strings.Menu_Grid_Groups_SetMasterGroup;
		buttonSetGroupAsInd.Text = Strings.Menu_Grid_Groups_SetIndividualGroup;
		// The four standard-group buttons share one format string and differ only in the number 1
		// to 4.
		buttonSetGroupAs1.Text = string.Format(Strings.Menu_Grid_Groups_SetStandardGroup, 1);
		buttonSetGroupAs2.Text = string.Format(Strings.Menu_Grid_Groups_SetStandardGroup, 2);
		buttonSetGroupAs3.Text = string.Format(Strings.Menu_Grid_Groups_SetStandardGroup, 3);
		buttonSetGroupAs4.Text = string.Format(Strings.Menu_Grid_Groups_SetStandardGroup, 4);
	}

	/// <summary>
	/// Creates the referent buttons and adds them to the popup between BeginInit and EndInit. The
	/// texts set here are placeholders that Localize overwrites.
	/// </summary>
	protected virtual void CreateReferentsSubmenu()
	{
		dropDownReferents = new DropDown();
		popupMenuReferents = new PopupMenu();
		buttonSetReferentAsCurrent = new Elegant.Ui.Button();
		separatorReferents = new Separator();
		buttonSetReferentAsREF = new Elegant.Ui.Button();
		buttonSetReferentAsA1 = new Elegant.Ui.Button();
		buttonSetReferentAsA2 = new Elegant.Ui.Button();
		buttonSetReferentAsAA = new Elegant.Ui.Button();
		buttonSetReferentAsAv = new Elegant.Ui.Button();
		popupMenuReferents.BeginInit();
		dropDownReferents.Text = "_Referents...";
		dropDownReferents.Popup = popupMenuReferents;
		dropDownReferents.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeaderPassive_16;
		popupMenuReferents.Items.AddRange(new System.Windows.Forms.Control[7]
		{
			buttonSetReferentAsCurrent,
			separatorReferents,
			buttonSetReferentAsREF,
			buttonSetReferentAsA1,
			buttonSetReferentAsA2,
			buttonSetReferentAsAA,
			buttonSetReferentAsAv
		});
		buttonSetReferentAsCurrent.Text = "_Set Default Referent";
		// Each Tag here is the command value that the shared menuButtonOperation_Click reads, so
		// every button must keep a distinct Tag.
		buttonSetReferentAsCurrent.Tag = 268436446;
		buttonSetReferentAsCurrent.Click += menuButtonOperation_Click;
		buttonSetReferentAsREF.Text = "_Set Referent as REF";
		buttonSetReferentAsREF.Tag = 268435456;
		buttonSetReferentAsREF.Click += menuButtonOperation_Click;
		buttonSetReferentAsA1.Text = "_Set Referent as A1";
		buttonSetReferentAsA1.Tag = 268435466;
		buttonSetReferentAsA1.Click += menuButtonOperation_Click;
		buttonSetReferentAsA2.Text = "_Set Referent as A2";
		buttonSetReferentAsA2.Tag = 268435467;
		buttonSetReferentAsA2.Click += menuButtonOperation_Click;
		buttonSetReferentAsAA.Text = "_Set Referent as AA";
		buttonSetReferentAsAA.Tag = 268435468;
		buttonSetReferentAsAA.Click += menuButtonOperation_Click;
		buttonSetReferentAsAv.Text = "_Set Referent as Av";
		buttonSetReferentAsAv.Tag = 268435457;
		buttonSetReferentAsAv.Click += menuButtonOperation_Click;
		popupMenuReferents.EndInit();
	}

	/// <summary>
	/// Creates the nine fixed entries of the groups popup and sets how it is shown. Setup later
	/// appends the existing groups after them.
	/// </summary>
	protected virtual void CreateGroupsSubmenu()
	{
		dropDownGroups = new DropDown();
		popupMenuGroups = new PopupMenu();
		buttonSetGroupAsMaster = new Elegant.Ui.Button();
		separatorSetGroup1 = new Separator();
		separatorSetGroupInd = new Separator();
		buttonSetGroupAsInd = new Elegant.Ui.Button();
		buttonSetGroupAs1 = new Elegant.Ui.Button();
		buttonSetGroupAs2 = new Elegant.Ui.Button();
		buttonSetGroupAs3 = new Elegant.Ui.Button();
		buttonSetGroupAs4 = new Elegant.Ui.Button();
		separatorSetGroupEl = new Separator();
		popupMenuGroups.BeginInit();
		dropDownGroups.Text = "_Electrode groups...";
		dropDownGroups.Popup = popupMenuGroups;
		dropDownGroups.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeader_Group_16;
		popupMenuGroups.Items.AddRange(new System.Windows.Forms.Control[9]
		{
			buttonSetGroupAsMaster,
			separatorSetGroup1,
			buttonSetGroupAsInd,
			separatorSetGroupInd,
			buttonSetGroupAs1,
			buttonSetGroupAs2,
			buttonSetGroupAs3,
			buttonSetGroupAs4,
			separatorSetGroupEl
		});
		popupMenuGroups.HideByClickingOnParentControl = true;
		popupMenuGroups.HidingAnimationEnabled = false;
		popupMenuGroups.AllowShadow = false;
		// PlacementMode is assigned twice, and the later value, BottomLeft, is the one in effect.
		popupMenuGroups.PlacementMode = PopupPlacementMode.ParentMiddleLeft;
		popupMenuGroups.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
		popupMenuGroups.PlacementMode = PopupPlacementMode.BottomLeft;
		popupMenuGroups.Size = new Size(100, 100);
		buttonSetGroupAsMaster.Text = "_Set Group as Master";
		buttonSetGroupAsMaster.Tag = 2097152;
		buttonSetGroupAsMaster.Click += menuButtonOperation_Click;
		buttonSetGroupAs1.Text = "_Set Group as 1";
		buttonSetGroupAs1.Tag = 2097153;
		// Standard buttons 1 to 4 use the glyph with the same number as their group.
		buttonSetGroupAs1.DefaultSmallImage = Ralvidor.GARLARAView.GroupGlyphResource.GetStandardImage(1);
		buttonSetGroupAs1.Click += menuButtonOperation_Click;
		buttonSetGroupAs2.Text = "_Set Group as 2";
		buttonSetGroupAs2.Tag = 2097154;
		buttonSetGroupAs2.DefaultSmallImage = Ralvidor.GARLARAView.GroupGlyphResource.GetStandardImage(2);
		buttonSetGroupAs2.Click += menuButtonOperation_Click;
		buttonSetGroupAs3.Text = "_Set Group as 3";
		buttonSetGroupAs3.Tag = 2097155;
		buttonSetGroupAs3.DefaultSmallImage = Ralvidor.GARLARAView.GroupGlyphResource.GetStandardImage(3);
		buttonSetGroupAs3.Click += menuButtonOperation_Click;
		buttonSetGroupAs4.Text = "_Set Group as 4";
		buttonSetGroupAs4.Tag = 2097156;
		buttonSetGroupAs4.DefaultSmallImage = Ralvidor.GARLARAView.GroupGlyphResource.GetStandardImage(4);
		buttonSetGroupAs4.Click += menuButtonOperation_Click;
		buttonSetGroupAsInd.Text = "_Set Group as Individual";
		buttonSetGroupAsInd.Tag = 2097161;
		buttonSetGroupAsInd.DefaultSmallImage = Ralvidor.GARLARAView.GroupGlyphResource.GetStandardImage(1048576);
		// The individual-group button goes through menuButtonOperation_Click like the other fixed
		// group buttons, so its Tag is taken as the command.
		buttonSetGroupAsInd.Click += menuButtonOperation_Click;
		popupMenuGroups.EndInit();
	}

	/// <summary>
	/// Click handler for the group entries built in Setup. The button's Tag must hold a boxed int,
	/// since it is cast directly.
	/// </summary>
	private void menuButtonGroupOperation_Click(object sender, EventArgs e)
	{
		if (sender is Elegant.Ui.ButtonBase buttonBase)
		{
			int parameter = (int)buttonBase.Tag;
			ExecuteMenuCommand(GridContextMenuCommand.GroupSetExisting, parameter);
		}
	}

	/// <summary>
	/// Falls back to "?" so labels can still be formatted before an electrode space is present.
	/// </summary>
	protected string GetSecondaryUIDName(UID uid)
	{
		if (ResMan != null && ResMan.electrodeSpace != null)
		{
			return ResMan.electrodeSpace.GetUIDItemName(uid);
		}
		return "?";
	}

	/// <summary>
	/// Runs each time before the menu is shown. It returns true in all cases.
	/// </summary>
	public override bool Setup(ElectrodeGroupManager CurrentElectrodeGroupMan, Managers.ResourceManager ResMan, GridEditMode EditMode)
	{
		this.ResMan = ResMan;
		this.EditMode = EditMode;
		// Clears the gallery's highlighted color so no earlier choice stays marked.
		galleryColor.ActiveColor = Color.Empty;
		// The support object is created on the first call and reused on later ones.
		if (groupmenusupport == null)
		{
			groupmenusupport = new ElectrodeGroupMenuSupport();
		}
		// The 9 passed here equals the number of fixed items added to popupMenuGroups in
		// CreateGroupsSubmenu.
		groupmenusupport.CreateGroupPopupMenuContents(CurrentElectrodeGroupMan, popupMenuGroups, menuButtonGroupOperation_Click, 9, GroupCommandSource.MontageEditor);
		// Selection works in any mode except None. All other items are enabled only in
		// GridEditMode.All.
		dropDownSelect.Enabled = EditMode != GridEditMode.None;
		dropDownUsing.Enabled = EditMode == GridEditMode.All;
		dropDownReferents.Enabled = EditMode == GridEditMode.All;
		galleryColor.Enabled = EditMode == GridEditMode.All;
		dropDownGroups.Enabled = EditMode == GridEditMode.All;
		// The separator after the standard groups is shown only when the support object holds at
		// least one group.
		separatorSetGroupEl.Visible = groupmenusupport.Count > 0;
		buttonRemove.Enabled = EditMode == GridEditMode.All;
		Localize();
		// Set after Localize, so this text is the one left in place.
		buttonDefaultColor.Text = Strings.ColorDlg_UseDefault;
		return true;
	}
}
}
