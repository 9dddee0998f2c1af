/*
 * Builds a smaller context menu for the play-list grid, with only a selection submenu (without its
 * all-buttons), a using submenu and a remove button. Setup stores the resource manager and edit
 * mode, enables the items by mode as the montage menu does, and localizes. It has no color,
 * referent or group handling.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.GridEditor
{
internal class GridContextMenuPlayList : GridContextMenuBase
{
	public GridContextMenuPlayList(GridContextMenuOptions Options)
		: base(Options)
	{
	}

	protected override void AssembleSubmenus()
	{
		CreateSelectionSubmenu(includeAllButtons: false);
		CreateUsingSubmenu();
		CreateOtherButtons();
		// Only these four controls are added, so any other buttons made by CreateOtherButtons do
		// not appear in this menu.
		contextmenu.Items.AddRange(new Control[4] { dropDownSelect, separatorTop, dropDownUsing, buttonRemove });
	}

	public override bool Setup(ElectrodeGroupManager CurrentElectrodeGroupMan, Managers.ResourceManager ResMan, GridEditMode EditMode)
	{
		this.ResMan = ResMan;
		this.EditMode = EditMode;
		dropDownSelect.Enabled = EditMode != GridEditMode.None;
		dropDownUsing.Enabled = EditMode == GridEditMode.All;
		buttonRemove.Enabled = EditMode == GridEditMode.All;
		Localize();
		return true;
	}
}
}
