/*
 * Builds the right-click menus for four grid editors (electrodes, pairs, thresholds and flash
 * programs), each a GridContextMenuBase subclass. AssembleSubmenus picks which shared submenus to
 * build and adds them to contextmenu in display order. Setup is called with a group manager, a
 * resource manager and an edit mode: it stores what the class needs, enables items for that mode
 * and then calls Localize to set the texts. The electrode menu also has group and assign submenus;
 * on every Setup it refills the group lists from the group manager and its depository, and group
 * clicks pass the button's Tag to ExecuteMenuCommand as an id.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Drawing;

using Ralvidor.Hardware;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Dialogs.ElectrodeGroups;
using Ralvidor.GARLARAView;

using ElementIndex = System.Int32;
using ResourceIndex = System.Int32;

namespace Ralvidor.EEG9.GridEditor
{
    #region Context menus for corresponding editors
    /// <summary>
    /// Menu for the electrode grid. It is the only menu here with group and assign submenus, and
    /// the only one whose Setup reads the ElectrodeGroupManager.
    /// </summary>
    class GridContextMenuElectrodes : GridContextMenuBase
    {
        public GridContextMenuElectrodes(GridContextMenuOptions Options)
            : base(Options)
        {
        }

        protected override void AssembleSubmenus()
        {
            // The true argument is shared with the pairs menu; the threshold and flash-program
            // menus pass false.
            CreateSelectionSubmenu(true);
            CreateUsingSubmenu();
            CreateColorsSubMenu();
            CreateAssignSubmenu();
            CreateGroupsSubmenu();

            // The order of this array is the order of the items on screen. galleryColor is built
            // above but is not placed in this menu.
            contextmenu.Items.AddRange(new System.Windows.Forms.Control[]
            {
                dropDownSelect,
                separatorTop,
                dropDownUsing,
                dropDownAssign,
                dropDownGroups
            });
        }

        protected override void Localize()
        {
            // Base texts come first, then the texts of the submenus that only this class owns.
            // Because Setup calls Localize, these Strings values replace the literal texts set
            // when the items are created.
            base.Localize();

            dropDownAssign.Text = Strings.Menu_Grid_Assign;
            buttonAssignDefaults.Text = Strings.Menu_Grid_AssignDefault;
            buttonAssignDefaultsX.Text = Strings.Menu_Grid_AssignDefaultX;
            buttonAssignStraightX.Text = Strings.Menu_Grid_AssignStraightX;

            dropDownGroups.Text = Strings.Menu_Grid_Groups;
            buttonGroupAddNew.Text = Strings.Menu_Grid_Groups_Add;
            dropDownGroupsDepo.Text = Strings.Menu_Grid_Groups_AddFromDepository;
            buttonGroupUnmark.Text = Strings.Menu_Grid_Groups_Unmark;
            buttonGroupSettings.Text = Strings.Menu_Grid_Groups_Settings;
        }

        /// <summary>
        /// Group submenu. Setup rebuilds its popup with the current groups, and the two
        /// GroupsIn/GroupsOut separators mark where those groups sit.
        /// </summary>
        private Elegant.Ui.DropDown dropDownGroups;

        private Elegant.Ui.PopupMenu popupMenuGroups;
        private Elegant.Ui.Button buttonGroupAddNew;
        private Elegant.Ui.Separator buttonGroupSeparatorGroupsIn;
        private Elegant.Ui.Separator buttonGroupSeparatorGroupsOut;
        private Elegant.Ui.Button buttonGroupMarkRandom;
        private Elegant.Ui.Button buttonGroupUnmark;

        private Elegant.Ui.DropDown dropDownGroupsDepo;
        private Elegant.Ui.PopupMenu popupMenuGroupsDepo;

        private Elegant.Ui.Button buttonGroupSettings;
        private Elegant.Ui.Separator buttonGroupSeparator;

        /// <summary>
        /// Both helpers are created on the first Setup and then reused; Count reports how many
        /// group buttons the last fill produced.
        /// </summary>
        private ElectrodeGroupMenuSupport groupmenuSupport;
        private ElectrodeGroupMenuSupport groupmenuDepoSupport;

        /// <summary>
        /// Creates the group submenu items, gives the fixed buttons their Tag codes and fills
        /// popupMenuGroups. Group entries from the manager are added later, in Setup.
        /// </summary>
        protected virtual void CreateGroupsSubmenu()
        {
            dropDownGroups = new Elegant.Ui.DropDown();
            popupMenuGroups = new Elegant.Ui.PopupMenu();

            dropDownGroupsDepo = new Elegant.Ui.DropDown();
            popupMenuGroupsDepo = new Elegant.Ui.PopupMenu();

            buttonGroupAddNew = new Elegant.Ui.Button();

            buttonGroupSeparatorGroupsIn = new Elegant.Ui.Separator();
            buttonGroupSeparatorGroupsOut = new Elegant.Ui.Separator();

            buttonGroupMarkRandom = new Elegant.Ui.Button();
            buttonGroupUnmark = new Elegant.Ui.Button();

            buttonGroupSeparator = new Elegant.Ui.Separator();

            buttonGroupSettings = new Elegant.Ui.Button();

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGroupsDepo)).BeginInit();

            //
            // dropDownGroups
            //
            dropDownGroups.Text = "_Electrode groups...";
            dropDownGroups.Popup = popupMenuGroups;
            dropDownGroups.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeader_Group_16;

            //
            // buttonGroupAddNew
            //
            buttonGroupAddNew.Text = "_Add...";
            // 1 << 24 is 16777216. The fixed group buttons get 1, 2, 3 and 4 in the top byte so
            // the shared menuButtonOperation_Click handler can tell them apart.
            buttonGroupAddNew.Tag = (Int32)(1 << 24);
            buttonGroupAddNew.Click += new System.EventHandler(menuButtonOperation_Click);

            //
            // buttonGroupSeparatorGroupsIn
            //
            buttonGroupSeparatorGroupsIn.Name = "buttonGroupSeparatorNew";
            // This separator is shown only when Setup finds at least one group (Count > 0).
            buttonGroupSeparatorGroupsIn.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;

            //
            // buttonGroupSeparatorGroupsOut
            //
            buttonGroupSeparatorGroupsOut.Name = "buttonGroupSeparatorNew";
            buttonGroupSeparatorGroupsOut.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;

            //
            // buttonGroupMarkRandom
            //
            buttonGroupMarkRandom.Name = "buttonGroupMarkRandom";
            buttonGroupMarkRandom.Text = "_Mark Random";
            // 2 << 24 is 33554432. This button is placed in the popup only in test mode.
            buttonGroupMarkRandom.Tag = (Int32)(2 << 24);
            buttonGroupMarkRandom.Click += new System.EventHandler(menuButtonOperation_Click);

            //
            // buttonGroupUnmark
            //
            buttonGroupUnmark.Name = "buttonGroupUnmark";
            buttonGroupUnmark.Text = "_Unmark";
            buttonGroupUnmark.Tag = (Int32)(3 << 24);
            buttonGroupUnmark.Click += new System.EventHandler(menuButtonOperation_Click);

            //
            // buttonGroupSeparator
            //
            buttonGroupSeparator.Name = "buttonGroupSeparator";
            buttonGroupSeparator.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;

            //
            // buttonGroupSettings
            //
            buttonGroupSettings.Name = "buttonGroupSettings";
            buttonGroupSettings.Text = "_Group Settings...";
            buttonGroupSettings.Tag = (Int32)(4 << 24);
            buttonGroupSettings.Click += new System.EventHandler(menuButtonOperation_Click);


            //
            // dropDownGroupsDepo
            //
            if (Config.Data.IsCyrillicLanguage)
            {
                // This text is only used until Setup calls Localize, which sets it from
                // Strings.Menu_Grid_Groups_AddFromDepository.
                dropDownGroupsDepo.Text = "Добавить из хранилища...";
            }
            else
            {
                dropDownGroupsDepo.Text = "Add from depository...";
            }

            // Setup fills this popup from GroupMan.GroupDepoLink.
            dropDownGroupsDepo.Popup = popupMenuGroupsDepo;
            dropDownGroupsDepo.DefaultSmallImage = null;

            // The two lists differ in one item only: buttonGroupMarkRandom, which is shown when
            // Program.TestModeEnabled is set.
            if (global::Ralvidor.EEG9.Program.TestModeEnabled)
            {
                popupMenuGroups.Items.AddRange(new System.Windows.Forms.Control[] {
                    buttonGroupAddNew,
                    buttonGroupSeparatorGroupsIn,
                    buttonGroupSeparatorGroupsOut,
                    dropDownGroupsDepo,
                    buttonGroupMarkRandom,
                    buttonGroupUnmark,
                    buttonGroupSeparator,
                    buttonGroupSettings
                    });
            }
            else
            {
                popupMenuGroups.Items.AddRange(new System.Windows.Forms.Control[] {
                    buttonGroupAddNew,
                    buttonGroupSeparatorGroupsIn,
                    buttonGroupSeparatorGroupsOut,
                    dropDownGroupsDepo,
                    buttonGroupUnmark,
                    buttonGroupSeparator,
                    buttonGroupSettings
                    });
            }

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGroupsDepo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuGroups)).EndInit();

        }

        /// <summary>
        /// Handles clicks on the group buttons that groupmenuSupport builds in Setup. The button's
        /// Tag is unboxed as an int id and sent as GroupSetExisting. A Tag that is not a boxed
        /// Int32 throws InvalidCastException, and a sender that is not a ButtonBase is ignored.
        /// </summary>
        private void menuButtonGroupOperation_Click(object sender, EventArgs e)
        {
            Elegant.Ui.ButtonBase btn = sender as Elegant.Ui.ButtonBase;
            if (btn != null)
            {
                int id = (int)btn.Tag;
                ExecuteMenuCommand(GridContextMenuCommand.GroupSetExisting, id);
            }
        }

        /// <summary>
        /// Does the same for the depository buttons, but sends the id as GroupSetFromDepo.
        /// </summary>
        private void menuButtonGroupDepoOperation_Click(object sender, EventArgs e)
        {
            Elegant.Ui.ButtonBase btn = sender as Elegant.Ui.ButtonBase;
            if (btn != null)
            {
                int id = (int)btn.Tag;
                ExecuteMenuCommand(GridContextMenuCommand.GroupSetFromDepo, id);
            }
        }

        /// <summary>
        /// Builds the Assign dropdown with three buttons. SetNumericSupportMode enables or disables
        /// them according to the numeric mode.
        /// </summary>
        protected virtual void CreateAssignSubmenu()
        {
            dropDownAssign = new Elegant.Ui.DropDown();
            popupMenuAssign = new Elegant.Ui.PopupMenu();
            buttonAssignDefaults = new Elegant.Ui.Button();
            buttonAssignDefaultsX = new Elegant.Ui.Button();
            buttonAssignStraightX = new Elegant.Ui.Button();

            // BeginInit and EndInit bracket the filling of the popup, the same way the group
            // submenu uses ISupportInitialize.
            popupMenuAssign.BeginInit();

            //
            // dropDownAssign
            //
            dropDownAssign.Text = "_Assign...";
            dropDownAssign.Popup = popupMenuAssign;
            dropDownAssign.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeaderPassive_16;

            popupMenuAssign.Items.AddRange(new System.Windows.Forms.Control[] {
                buttonAssignDefaults,
                buttonAssignDefaultsX,
                buttonAssignStraightX
            });

            //
            // buttonAssignDefaults
            //
            buttonAssignDefaults.Text = "_Set default electrodes";
            // 32 << 24 is 536870912. 48 << 24 and 64 << 24 give 805306368 and 1073741824, so each
            // of the three assign buttons has its own top-byte code for menuButtonOperation_Click.
            buttonAssignDefaults.Tag = (32 << 24); 
            buttonAssignDefaults.Click += new System.EventHandler(menuButtonOperation_Click);
            //
            // buttonAssignDefaultsX
            //
            buttonAssignDefaultsX.Text = "_Set default X electrodes";
            buttonAssignDefaultsX.Tag = (48 << 24);
            buttonAssignDefaultsX.Click += new System.EventHandler(menuButtonOperation_Click);
            //
            // buttonAssignStraightX
            //
            buttonAssignStraightX.Text = "_Set straight X electrodes";
            buttonAssignStraightX.Tag = (64 << 24);
            buttonAssignStraightX.Click += new System.EventHandler(menuButtonOperation_Click);

            popupMenuAssign.EndInit();
        }

        private Elegant.Ui.DropDown dropDownAssign;
        private Elegant.Ui.PopupMenu popupMenuAssign;
        private Elegant.Ui.Button buttonAssignDefaults;
        private Elegant.Ui.Button buttonAssignDefaultsX;
        private Elegant.Ui.Button buttonAssignStraightX;

        /// <summary>
        /// Must be called before the menu is shown. It refreshes both group lists and then enables
        /// items by EditMode. Unlike the other menus, it does not store ResMan.
        /// </summary>
        public override bool Setup(
            ElectrodeGroupManager GroupMan,
            ResourceManager ResMan,
            GridEditMode EditMode)
        {
            this.EditMode = EditMode;

            // GroupGlyphResource.Check runs before each fill, for the manager and for its
            // depository.
            if (groupmenuSupport == null) groupmenuSupport = new ElectrodeGroupMenuSupport();
            GroupGlyphResource.Check(GroupMan);
            groupmenuSupport.CreateGroupPopupMenuContents(
                GroupMan, popupMenuGroups,
                new ElectrodeGroupMenuSupport.GroupButtonClick(this.menuButtonGroupOperation_Click),
                2, GroupCommandSource.ElectrodeEditor
                );
            // With no groups the GroupsIn separator is hidden, so that separator does not follow
            // the Add button directly.
            this.buttonGroupSeparatorGroupsIn.Visible = (groupmenuSupport.Count > 0);

            // HasDepo stays false when GroupMan is null, so the depository dropdown is disabled in
            // that case. Otherwise its final value comes from the depository Count.
            bool HasDepo = false;
            if (GroupMan != null)
            {
                if (groupmenuDepoSupport == null) groupmenuDepoSupport = new ElectrodeGroupMenuSupport();
                GroupGlyphResource.Check(GroupMan.GroupDepoLink);

                HasDepo = groupmenuDepoSupport.CreateGroupPopupMenuContents(
                    GroupMan.GroupDepoLink, popupMenuGroupsDepo,
                    new ElectrodeGroupMenuSupport.GroupButtonClick(this.menuButtonGroupDepoOperation_Click),
                    0, GroupCommandSource.ElectrodeDepository);

                HasDepo = groupmenuDepoSupport.Count > 0;
            }

            // NoEdition disables everything. Any mode other than All leaves only the selection
            // submenu enabled. Example: with a mode that is neither NoEdition nor All,
            // dropDownSelect is true and the other four are false.
            dropDownSelect.Enabled = (EditMode != GridEditMode.NoEdition);
            dropDownUsing.Enabled = EditMode == GridEditMode.All;
            dropDownAssign.Enabled = EditMode == GridEditMode.All;
            dropDownGroups.Enabled = EditMode == GridEditMode.All;
            // The depository entry needs both full edit mode and at least one depository group.
            dropDownGroupsDepo.Enabled = EditMode == GridEditMode.All && HasDepo;

            // Localize runs last, so texts set at creation are overwritten on every Setup.
            Localize();
            return true;
        }

        /// <summary>
        /// Symbolic mode disables "Set default electrodes", Normal mode disables "Set default X
        /// electrodes", and any other mode enables both. "Set straight X electrodes" is always
        /// enabled.
        /// </summary>
        public void SetNumericSupportMode(ElectrodeNumericMode NumericSupportMode)
        {
            buttonAssignDefaults.Enabled = (NumericSupportMode != ElectrodeNumericMode.Symbolic);
            buttonAssignDefaultsX.Enabled = (NumericSupportMode != ElectrodeNumericMode.Normal);
            buttonAssignStraightX.Enabled = true;
        }
    }

    /// <summary>
    /// Menu for the pairs grid. It has selection, using and a Remove button, with no colors or
    /// groups, and it ignores the group manager it is given.
    /// </summary>
    class GridContextMenuPairs : GridContextMenuBase
    {
        public GridContextMenuPairs(GridContextMenuOptions Options)
            : base(Options)
        {
        }

        protected override void AssembleSubmenus()
        {
            CreateSelectionSubmenu(true);
            CreateUsingSubmenu();
            CreateOtherButtons();

            contextmenu.Items.AddRange(new System.Windows.Forms.Control[]
            {
                dropDownSelect,
                separatorTop,
                dropDownUsing,
                separatorOtherButtons,
                buttonRemove
            });
        }

        protected override void Localize()
        {
            base.Localize();
        }

        /// <summary>
        /// Returns the name from the electrode space for a UID, or "?" when ResMan or its
        /// electrodeSpace is null. Names are only looked up through the ResMan that Setup stores.
        /// </summary>
        protected string GetSecondaryUIDName(Ralvidor.Essentials.UID uid)
        {
            if (ResMan != null && ResMan.electrodeSpace != null)
            {
                return ResMan.electrodeSpace.GetUIDItemName(uid);
            }
            return "?";
        }

        /// <summary>
        /// Stores ResMan, which GetSecondaryUIDName needs, and applies the same rule as the other
        /// menus: NoEdition disables selection, and only All enables Using and Remove.
        /// </summary>
        public override bool Setup(
            ElectrodeGroupManager CurrentElectrodeGroupMan,
            ResourceManager ResMan,
            GridEditMode EditMode)
        {
            this.ResMan = ResMan;
            this.EditMode = EditMode;

            dropDownSelect.Enabled = (EditMode != GridEditMode.NoEdition);
            dropDownUsing.Enabled = EditMode == GridEditMode.All;
            buttonRemove.Enabled = EditMode == GridEditMode.All;

            Localize();
            return true;
        }
    }

    /// <summary>
    /// Menu for the threshold grid. It is the only one here that shows the color gallery, placed
    /// between Using and Remove.
    /// </summary>
    class GridContextMenuThreshold : GridContextMenuBase
    {
        public GridContextMenuThreshold(GridContextMenuOptions Options)
            : base(Options)
        {
        }

        protected override void AssembleSubmenus()
        {
            CreateSelectionSubmenu(false);
            CreateUsingSubmenu();
            CreateColorsSubMenu();
            CreateOtherButtons();

            contextmenu.Items.AddRange(new System.Windows.Forms.Control[]
            {
                dropDownSelect,
                separatorTop,
                dropDownUsing,
                galleryColor,
                separatorOtherButtons,
                buttonRemove
            });
        }

        public override bool Setup(
            ElectrodeGroupManager CurrentElectrodeGroupMan,
            ResourceManager ResMan,
            GridEditMode EditMode)
        {
            this.ResMan = ResMan;
            this.EditMode = EditMode;

            // Color.Empty clears the gallery's active color, so no color is marked when the menu
            // opens.
            galleryColor.ActiveColor = Color.Empty;
            dropDownSelect.Enabled = (EditMode != GridEditMode.NoEdition);
            dropDownUsing.Enabled = EditMode == GridEditMode.All;
            galleryColor.Enabled = EditMode == GridEditMode.All;
            buttonRemove.Enabled = EditMode == GridEditMode.All;

            Localize();
            // The default-color button is hidden after Localize on every Setup, so this menu never
            // offers it.
            buttonDefaultColor.Visible = false;
            return true;
        }
    }

    /// <summary>
    /// Menu for the flash-program grid. It has the same items and enable rules as the pairs menu
    /// but no UID name lookup, and it passes false to CreateSelectionSubmenu.
    /// </summary>
    class GridContextMenuFlashProg : GridContextMenuBase
    {
        public GridContextMenuFlashProg(GridContextMenuOptions Options)
            : base(Options)
        {
        }

        protected override void AssembleSubmenus()
        {
            CreateSelectionSubmenu(false);
            CreateUsingSubmenu();
            CreateOtherButtons();

            contextmenu.Items.AddRange(new System.Windows.Forms.Control[]
            {
                dropDownSelect,
                separatorTop,
                dropDownUsing,
                separatorOtherButtons,
                buttonRemove
            });
        }

        protected override void Localize()
        {
            base.Localize();
        }

        /// <summary>
        /// Stores ResMan and EditMode, enables selection unless the mode is NoEdition, and enables
        /// Using and Remove only in All mode. The group manager is not used.
        /// </summary>
        public override bool Setup(
            ElectrodeGroupManager CurrentElectrodeGroupMan,
            ResourceManager ResMan,
            GridEditMode EditMode)
        {
            this.ResMan = ResMan;
            this.EditMode = EditMode;

            dropDownSelect.Enabled = (EditMode != GridEditMode.NoEdition);
            dropDownUsing.Enabled = EditMode == GridEditMode.All;
            buttonRemove.Enabled = EditMode == GridEditMode.All;

            Localize();
            return true;
        }
    }
    #endregion
}
