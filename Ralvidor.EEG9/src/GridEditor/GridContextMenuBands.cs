/*
 * Builds the grid editor's context menu for bands: a selection drop-down, a usage drop-down, a
 * color gallery and a remove button. Setup enables these from the edit mode.
 */
using Elegant.Ui;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Managers;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ralvidor.EEG9.GridEditor
{
	internal class GridContextMenuBands : GridContextMenuBase
    {
		public GridContextMenuBands(GridContextMenuOptions Options) : base(Options)
		{
		}


		protected override void AssembleSubmenus()
		{
			// Обязательное наличие выпадающего списка с возможностями подведения
			CreateSelectionSubmenu(false);

			CreateUsingSubmenu();
			CreateColorsSubMenu();
			CreateOtherButtons();

			// The controls are added in this order, with separators between the selection, the
			// editing and the remove groups.
			contextmenu.Items.AddRange(new System.Windows.Forms.Control[] { dropDownSelect, separatorTop, dropDownUsing,
					galleryColor, separatorOtherButtons, buttonRemove });
		}


		public override bool Setup(ElectrodeGroupManager CurrentElectrodeGroupMan, ResourceManager ResMan, GridEditMode EditMode)
		{
			this.ResMan = ResMan;
			this.EditMode = EditMode;

			galleryColor.ActiveColor = Color.Empty;

			// Ignored disables everything; selection needs any other mode, and the editing
			// controls need All.
			dropDownSelect.Enabled = EditMode != GridEditMode.Ignored;
			dropDownUsing.Enabled = EditMode == GridEditMode.All;
			galleryColor.Enabled = EditMode == GridEditMode.All;
			buttonRemove.Enabled = EditMode == GridEditMode.All;

			Localize();
            // Set after Localize, so it replaces whatever text Localize gave the default color
            // button.
            buttonDefaultColor.Text = Strings.BandrangesOptionsPage_ColorTransparent;

            return true;
		}
    }
}
