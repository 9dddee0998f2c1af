/*
 * Builds a popup context menu for an electrode grid, with selection, usage and color submenus, and
 * turns every choice in it into one GridContextMenuCommandExecute event that carries a command and
 * an integer parameter. The constructor calls CreateContextMenu, which calls the virtual
 * AssembleSubmenus to create the submenus and add them to the menu. Command buttons keep their
 * command code in Tag, shifted left by 16 bits, and the shared click handler casts it back to
 * GridContextMenuCommand. Color choices raise SetColor with an ARGB value, or with 0 for the
 * default button. Setup stores the resource manager and edit mode, clears the active color and
 * reapplies localized captions; Show then places the menu at a given point or at the mouse.
 */
using Elegant.Ui;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using ContextMenu = Elegant.Ui.ContextMenu;
using Button = Elegant.Ui.Button;
using ButtonBase = Elegant.Ui.ButtonBase;
using Control = System.Windows.Forms.Control;

namespace Ralvidor.EEG9.GridEditor
{
    /// <summary>
    /// Base class of the main electrode grid context menu (mostly for selection and coloring)
    /// </summary>
    class GridContextMenuBase
    {
        #region Fields

        /// <summary>
        /// Assigned in the constructor before any menu is built, so it is already set when
        /// overrides of AssembleSubmenus run.
        /// </summary>
        protected GridContextMenuOptions Options;
        /// <summary>Default main menu</summary>
        protected ContextMenu contextmenu;
        /// <summary>Separator below dropDownSelect</summary>
        protected Separator separatorTop;
        /// <summary>Main menu sections</summary>
        protected DropDown dropDownSelect;
        private PopupMenu popupMenuSelect;
        private Button buttonSelectLeft;
        private Button buttonSelectRight;
        private Button buttonSelectEEG;
        private Button buttonSelectComplex;
        private Button buttonSelectAll;
        private Button buttonDeselect;
        private Separator separatorSelect;
        /// <summary>
        /// Set by CreateSelectionSubmenu. When it is false the left, right, EEG and complex buttons
        /// are never created and stay null, so Localize checks this flag before touching them.
        /// </summary>
        private bool FullSelectionMenu;

        /// <summary>
        /// Localize tolerates this being null, which is the case when an override of
        /// AssembleSubmenus does not call CreateUsingSubmenu.
        /// </summary>
        protected DropDown dropDownUsing;
        private PopupMenu popupMenuUsing;
        private Button buttonUsingAll;
        private Button buttonUsingNone;

        /// <summary>Colors gallery with standard colors and a colors dialog button</summary>
        protected ColorDropDownGallery galleryColor;
        /// <summary>
        /// Its Tag holds galleryColor, and its click opens the color dialog for that gallery.
        /// </summary>
        private MoreColorsButton buttonMoreColors;
        protected Button buttonDefaultColor;

        /// <summary>Other buttons (deletion...)</summary>
        protected Separator separatorOtherButtons;
        /// <summary>
        /// Stays null unless CreateOtherButtons runs. AssembleSubmenus does not add it or
        /// separatorOtherButtons to contextmenu, so whoever creates them must place them in the
        /// menu.
        /// </summary>
        protected Button buttonRemove;

        /// <summary>Localized string resources</summary>
        protected ResourceManager ResMan;
        /// <summary>
        /// Stored by Setup for use by derived menus; nothing in this class reads it.
        /// </summary>
        protected GridEditMode EditMode;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the user chooses a command from the grid context menu
        /// </summary>
        public event GridContextMenuCommandEventHandler GridContextMenuCommandExecute;

        #endregion

        #region Creation

        /// <summary>
        /// Constructor
        /// </summary>
        public GridContextMenuBase(GridContextMenuOptions Options)
        {
            // Must come before CreateContextMenu, because the menu build can call overrides that
            // read Options.
            this.Options = Options;
            CreateContextMenu();
        }

        /// <summary>
        /// Creation of the main context menu for the grid
        /// </summary>
        protected void CreateContextMenu()
        {
            contextmenu = new ContextMenu();

            // Created before AssembleSubmenus runs, because the base AssembleSubmenus puts it
            // between the Select and Using drop-downs.
            separatorTop = new Separator();

            ((System.ComponentModel.ISupportInitialize)(this.contextmenu)).BeginInit();

            // Runs between BeginInit and EndInit, so the menu applies its items and properties as
            // one batch.
            AssembleSubmenus();

            this.contextmenu.AllowShadow = false;
            this.contextmenu.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.contextmenu.PlacementMode = Elegant.Ui.PopupPlacementMode.Right;
            // This offset only lasts until the first call to Show, which sets PlacementMode and
            // PlacementOffset again on every display.
            this.contextmenu.PlacementOffset = new System.Drawing.Size(9, 124);
            this.contextmenu.Size = new System.Drawing.Size(100, 100);

            ((System.ComponentModel.ISupportInitialize)(this.contextmenu)).EndInit();
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before any derived constructor
        /// body. It can rely only on Options and on derived field initializers.
        /// </summary>
        protected virtual void AssembleSubmenus()
        {
            CreateSelectionSubmenu();
            CreateUsingSubmenu();
            CreateColorsSubMenu();

            // The menu order is Select, separator, Using, then the color gallery; the Remove
            // button is not part of this list.
            this.contextmenu.Items.AddRange(new System.Windows.Forms.Control[] {
                this.dropDownSelect, this.separatorTop, this.dropDownUsing, this.galleryColor});
        }

        /// <summary>
        /// Localization of menu items' captions 
        /// </summary>
        protected virtual void Localize()
        {
            // Replaces the hard-coded default captions set during creation with resource strings.
            // It runs only from Setup, so a menu shown without Setup keeps those defaults.
            this.dropDownSelect.Text = Strings.Menu_Grid_Select;
            if (FullSelectionMenu)
            {
                this.buttonSelectLeft.Text = Strings.Menu_Grid_Select_Left;
                this.buttonSelectRight.Text = Strings.Menu_Grid_Select_Right;
                this.buttonSelectEEG.Text = Strings.Menu_Grid_Select_EEG;
                this.buttonSelectComplex.Text = Strings.Menu_Grid_Select_X;
            }
            // These two buttons are created whatever includeAllButtons is, so they need only
            // CreateSelectionSubmenu to have run.
            this.buttonSelectAll.Text = Strings.Menu_Grid_Select_All;
            this.buttonDeselect.Text = Strings.Menu_Grid_Select_None;

            // Only dropDownUsing is tested; the two using buttons are created together with it in
            // CreateUsingSubmenu.
            if(dropDownUsing!=null)
            {
                this.dropDownUsing.Text = Strings.Menu_Grid_Using;
                this.buttonUsingAll.Text = Strings.Menu_Grid_Using_All;
                this.buttonUsingNone.Text = Strings.Menu_Grid_Using_None;
            }

            if (galleryColor != null)
            {
                // Categories are matched by the names given to them in CreateColorsSubMenu; a
                // category with any other name keeps its caption.
                foreach (GalleryItemCategory cat in this.galleryColor.ItemCategories)
                {
                    if (cat.Name == "StandardColors")
                    {
                        cat.Caption = Strings.ColorDlg_Cat_StandardColors;
                    }
                    else if (cat.Name == "RecentColors")
                    {
                        cat.Caption = Strings.ColorDlg_Cat_RecentColors;
                    }
                }

                // Refreshes the gallery so the changed category captions take effect.
                this.galleryColor.UpdateItemCategories();
                this.buttonMoreColors.Text = Strings.ColorDlg_MoreColors;
                this.galleryColor.Text = Strings.Menu_Grid_Color;
            }

            if(buttonRemove != null)
            {
                this.buttonRemove.Text = Strings.Menu_Grid_Delete;
            }
        }

        /// <summary>
        /// Creation of the electrode selection submenu
        /// </summary>
        protected virtual void CreateSelectionSubmenu(bool includeAllButtons = true)
        {
            // Stored in a field because Localize reads it later to decide whether the four extra
            // buttons exist.
            this.FullSelectionMenu = includeAllButtons;
            // dropDownSelect
            this.dropDownSelect = new Elegant.Ui.DropDown();

            // popupMenuSelect
            this.popupMenuSelect = new Elegant.Ui.PopupMenu();

            // buttonSelectLeft
            if (FullSelectionMenu) this.buttonSelectLeft = new Elegant.Ui.Button();

            // buttonSelectRight
            if (FullSelectionMenu) this.buttonSelectRight = new Elegant.Ui.Button();

            // buttonSelectEEG
            if (FullSelectionMenu) this.buttonSelectEEG = new Elegant.Ui.Button();

            // buttonSelectComplex
            if (FullSelectionMenu) this.buttonSelectComplex = new Elegant.Ui.Button();

            // buttonSelectAll
            this.buttonSelectAll = new Elegant.Ui.Button();

            // separatorSelect
            this.separatorSelect = new Elegant.Ui.Separator();

            // buttonDeselect
            this.buttonDeselect = new Elegant.Ui.Button();

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSelect)).BeginInit();

            this.dropDownSelect.Text = "_Select...";
            this.dropDownSelect.Popup = this.popupMenuSelect;

            // When the full menu is built, the four side/type buttons come first, above Select All
            // and Deselect.
            if (FullSelectionMenu)
            {
                this.popupMenuSelect.Items.AddRange(new System.Windows.Forms.Control[] {
                this.buttonSelectLeft, this.buttonSelectRight, this.buttonSelectEEG, this.buttonSelectComplex});
            }

            this.popupMenuSelect.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonSelectAll,
            this.separatorSelect, this.buttonDeselect});

            // buttonSelectLeft
            if (FullSelectionMenu)
            {
                this.buttonSelectLeft.Text = "_Select Left";
                // The Tag is unboxed to int and cast to GridContextMenuCommand on click, so the
                // enum member for this action must equal 2 << 16 = 131072. Select Right is 3 << 16
                // = 196608, and so on.
                this.buttonSelectLeft.Tag = 2 << 16;
                this.buttonSelectLeft.Click +=
                    new System.EventHandler(this.menuButtonOperation_Click);
            }

            // buttonSelectRight
            if (FullSelectionMenu)
            {
                this.buttonSelectRight.Text = "_Select Right";
                this.buttonSelectRight.Tag = 3 << 16;
                this.buttonSelectRight.Click +=
                    new System.EventHandler(this.menuButtonOperation_Click);
            }

            // buttonSelectEEG
            if (FullSelectionMenu)
            {
                this.buttonSelectEEG.Text = "_Select EEG";
                this.buttonSelectEEG.Tag = 4 << 16;
                this.buttonSelectEEG.Click +=
                    new System.EventHandler(this.menuButtonOperation_Click);
            }

            // buttonSelectComplex
            if (FullSelectionMenu)
            {
                this.buttonSelectComplex.Text = "_Select Complex";
                this.buttonSelectComplex.Tag = 5 << 16;
                this.buttonSelectComplex.Click +=
                    new System.EventHandler(this.menuButtonOperation_Click);
            }

            // buttonSelectAll
            this.buttonSelectAll.Text = "_Select All";
            // 1 << 16 = 65536 is the command value raised when Select All is clicked.
            this.buttonSelectAll.Tag = 1 << 16;
            this.buttonSelectAll.Click +=
                new System.EventHandler(this.menuButtonOperation_Click);

            // buttonDeselect
            this.buttonDeselect.Text = "_Deselect";
            // 15 << 16 = 983040 is the command value raised for Deselect.
            this.buttonDeselect.Tag = 15 << 16;
            this.buttonDeselect.Click +=
                new System.EventHandler(this.menuButtonOperation_Click);

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuSelect)).EndInit();
        }

        /// <summary>
        /// Creation of the electrode usage submenu
        /// </summary>
        protected virtual void CreateUsingSubmenu()
        {
            // dropDownUsing
            this.dropDownUsing = new Elegant.Ui.DropDown();

            // popupMenuUsing
            this.popupMenuUsing = new Elegant.Ui.PopupMenu();

            // buttonUsingAll
            this.buttonUsingAll = new Elegant.Ui.Button();

            // buttonUsingNone
            this.buttonUsingNone = new Elegant.Ui.Button();

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuUsing)).BeginInit();

            this.dropDownUsing.Text = "_Using...";
            this.dropDownUsing.Popup = this.popupMenuUsing;

            this.popupMenuUsing.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonUsingAll, this.buttonUsingNone});

            // buttonUsingAll
            this.buttonUsingAll.Text = "_Using All";
            // 48 << 16 = 3145728 for Using All, and 64 << 16 = 4194304 for Using None; both are
            // raised with parameter 0.
            this.buttonUsingAll.Tag = 48 << 16;
            this.buttonUsingAll.Click +=
                new System.EventHandler(this.menuButtonOperation_Click);

            // buttonUsingNone
            this.buttonUsingNone.Text = "_Using None";
            this.buttonUsingNone.Tag = 64 << 16;
            this.buttonUsingNone.Click +=
                new System.EventHandler(this.menuButtonOperation_Click);

            ((System.ComponentModel.ISupportInitialize)(this.popupMenuUsing)).EndInit();
        }

        /// <summary>
        /// Creation of the colors submenu
        /// </summary>
        protected void CreateColorsSubMenu()
        {
            // galleryColor
            this.galleryColor = new ColorDropDownGallery(false);
            // Its click handler opens the color dialog and raises SetColor only if that dialog
            // reports success.
            this.buttonMoreColors = new Elegant.Ui.MoreColorsButton();
            // buttonDefaultColor
            this.buttonDefaultColor = new Elegant.Ui.Button();

            ((System.ComponentModel.ISupportInitialize)(this.galleryColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColor.Popup)).BeginInit();

            this.galleryColor.Text = "_Color...";
            // Color.Empty means no color is marked as active; Setup resets to this value each time
            // the menu is prepared.
            this.galleryColor.ActiveColor = System.Drawing.Color.Empty;
            this.galleryColor.DropDownStyle = Elegant.Ui.DropDownControlStyle.DropDown;
            this.galleryColor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0xCC)));
            // Captions are read from Strings when the menu is built; Localize later finds these
            // categories by name and rewrites their captions.
            string captionForCategoryOfStandardColors = Strings.ColorDlg_Cat_StandardColors;
            string captionForCategoryOfChosenColors = Strings.ColorDlg_Cat_RecentColors;
            this.galleryColor.ItemCategories.AddRange(new Elegant.Ui.GalleryItemCategory[] {
                new Elegant.Ui.ColorItemCategory("StandardColors", captionForCategoryOfStandardColors, false, true, null, null),
                new Elegant.Ui.ColorItemCategory("RecentColors", captionForCategoryOfChosenColors, false, true, null, null)
            });
            // Lets the gallery keep its RecentColors category up to date from colors the user
            // chooses.
            this.galleryColor.FillRecentColorsAutomatically = true;

            this.galleryColor.Popup.FixedImageBoxWidth = 24;
            // The Default and More Colors buttons appear in the gallery popup next to the color
            // swatches.
            this.galleryColor.Popup.Items.AddRange(new System.Windows.Forms.Control[] {
                this.buttonDefaultColor, this.buttonMoreColors});
            this.galleryColor.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryColor.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Right;
            this.galleryColor.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryColor.PopupMinimumItemsInRowCount = 8;
            this.galleryColor.Size = new System.Drawing.Size(40, 24);
            this.galleryColor.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeaderColor_16;
            // The handler acts only on changes where CausedByUser is true, so a selection changed
            // from code raises no command.
            this.galleryColor.SelectedItemChanged +=
                new EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(
                    this.galleryColor_SelectedItemChanged);
            ColorDropDownGallery.PopulateColorGallery(galleryColor);
            // buttonMoreColors
            this.buttonMoreColors.Text = Strings.ColorDlg_MoreColors;
            this.buttonMoreColors.Size = new System.Drawing.Size(144, 23);
            this.buttonMoreColors.Click +=
                new System.EventHandler(this.OnMoreColorsButttonClick);
            // The Tag points back to the owning gallery; the click handler itself uses the
            // galleryColor field.
            this.buttonMoreColors.Tag = this.galleryColor;

            // buttonDefaultColor
            this.buttonDefaultColor.Text = "_Default";
            this.buttonDefaultColor.Size = new System.Drawing.Size(144, 23);
            this.buttonDefaultColor.Click +=
                new System.EventHandler(this.OnDefaultColorButttonClick);

            ((System.ComponentModel.ISupportInitialize)(this.galleryColor.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColor)).EndInit();
        }

        /// <summary>
        /// Handler of the "Default color" button click
        /// </summary>
        private void OnDefaultColorButttonClick(object sender, EventArgs e)
        {
            if (galleryColor == null) return;

            // Parameter 0 tells the receiver to use the default color instead of an ARGB value.
            ExecuteMenuCommand(GridContextMenuCommand.SetColor, 0);
        }

        /// <summary>
        /// Handler of color selection
        /// </summary>
        private void galleryColor_SelectedItemChanged(object sender,
            Elegant.Ui.GallerySelectedItemChangedEventArgs e)
        {
            // Non-user changes are ignored so that filling or resetting the gallery from code
            // sends no SetColor command.
            if (e.CausedByUser)
            {
                ColorDropDownGallery ddg = sender as ColorDropDownGallery;
                if (ddg == null) return;


                // ToArgb packs alpha, red, green and blue into one int; opaque red, 0xFFFF0000,
                // arrives as -65536.
                ExecuteMenuCommand(GridContextMenuCommand.SetColor, ddg.ActiveColor.ToArgb());
            }
        }

        /// <summary>
        /// Handler of click on the "More Colors" button
        /// </summary>
        private void OnMoreColorsButttonClick(object sender, System.EventArgs e)
        {
            if (galleryColor == null) return;

            // The command is raised only when the dialog reports a chosen color; cancelling
            // changes nothing and raises nothing.
            if (ColorDropDownGallery.ShowColorDialog(galleryColor))
            {
                this.ExecuteMenuCommand(GridContextMenuCommand.SetColor,
                    galleryColor.ActiveColor.ToArgb());
            }
        }

        /// <summary>
        /// Builds the Remove button and a separator but does not insert them into any menu; the
        /// caller must add them.
        /// </summary>
        protected void CreateOtherButtons()
        {
            this.separatorOtherButtons = new Elegant.Ui.Separator();

            // buttonRemove
            this.buttonRemove = new Elegant.Ui.Button();

            // buttonRemove
            this.buttonRemove.Text = "_Remove";
            // 128 << 16 = 8388608 is the command value raised for Remove.
            this.buttonRemove.Tag = 128 << 16;
            this.buttonRemove.Click +=
                new System.EventHandler(this.menuButtonOperation_Click);
        }

        #endregion

        #region Events' handlers

        /// <summary>
        /// Redirection of the click to command execution
        /// </summary>
        protected void menuButtonOperation_Click(object sender, System.EventArgs e)
        {
            ButtonBase smcm = sender as ButtonBase;
            if (smcm != null)
            {
                // Unboxing needs Tag to hold a boxed int; every button this class wires to this
                // handler has one.
                int i = (int)smcm.Tag;
                // Casting an int to an enum never fails, so a Tag with no matching enum member
                // still goes out as a command.
                GridContextMenuCommand cmd = (GridContextMenuCommand)i;
                this.ExecuteMenuCommand(cmd, 0);
            }
        }

        #endregion

        #region Setup and execution

        /// <summary>
        /// Setup of the main context menu
        /// </summary>
        public virtual bool Setup(ElectrodeGroupManager CurrentElectrodeGroupMan, 
            ResourceManager ResMan, GridEditMode EditMode)
        {
            // Debug.Assert is checked only in debug builds; a release build stores a null ResMan
            // without complaint.
            System.Diagnostics.Debug.Assert(ResMan != null,
                "ResourceManager ResMan == null");

            this.ResMan = ResMan;
            this.EditMode = EditMode;

            // Clears any color left active from an earlier display, so the gallery opens with no
            // color marked.
            if (galleryColor != null) galleryColor.ActiveColor = Color.Empty;

            // Called on every Setup, so resource strings are applied again each time the menu is
            // prepared.
            this.Localize();

            // Returns true on every path; overrides may return false.
            return true;
        }


        /// <summary>
        /// Displaying the context menu on the screen
        /// </summary>
        public void Show(Control MenuOwner, Point originPoint)
        {
            ContextMenu menu = contextmenu;
            menu.Owner = MenuOwner;
            menu.HideByClickingOnParentControl = true;
            menu.HidingAnimationEnabled = false;
            menu.AllowShadow = false;
            // With BottomOrigin the menu is positioned by the PlacementOffset set below, which is
            // applied as a size.
            menu.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomOrigin;

            int x = originPoint.X;
            int y = originPoint.Y;
            // int.MinValue in either coordinate acts as a sentinel. For example, Show(owner, new
            // Point(int.MinValue, 0)) ignores the point and opens the menu at the mouse.
            if (x != int.MinValue && y != int.MinValue)
            {
                menu.PlacementOffset = new Size(x, y);
            }
            else
            {
                // Control.MousePosition gives the cursor position in screen coordinates.
                menu.PlacementOffset = new Size(Control.MousePosition);
            }

            menu.Show();
        }

        /// <summary>
        /// Command execution
        /// </summary>
        protected void ExecuteMenuCommand(GridContextMenuCommand cmd, int Parameter)
        {
            // With no subscribers the command is dropped without error; each subscriber gets the
            // same args object holding cmd and Parameter.
            if (this.GridContextMenuCommandExecute != null)
            {
                this.GridContextMenuCommandExecute(this,
                    new GridContextMenuCommandEventArgs(cmd, Parameter));
            }
        }

        #endregion
    }
}
