/*
 * Keeps a band set library and the band ranges of its sets editable inside the options dialog. A
 * library interface is handed the set gallery, its buttons and the name, shortcut and icon fields,
 * while a grid editor holds the ranges of whichever set is current. When the selection changes,
 * data moves both ways: the grid is extracted into the outgoing set, and the incoming set is
 * loaded with an edit mode chosen from its service and expression flags. Grid change events become
 * layout refreshes, which rebuild the error list from a scratch copy of the grid and then set the
 * range buttons from the editor's state. The page lifecycle runs InitializePage to bind the
 * library, BeforePageEnter to load the grid, BeforePageLeave to commit an open cell and
 * SaveConfigParameters to extract the grid and publish the current set. ControlsUpdating is raised
 * around updates made in code, and the selection, grid and error list handlers return early while
 * InteractionSuspended is set.
 */
using System;
using System.Collections.Generic;
using Elegant.Ui;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.SharedTypes;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Options page for the band set library: a gallery of sets on the left and a grid editor for
    /// the selected set's band ranges on the right, with an error list under the grid.
    /// </summary>
    class BandRangesOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Wraps dgvBandranges and is created in SetupEditor. Several methods check it for null
        /// before use.
        /// </summary>
        private BandGridEditor BandEditor;
        /// <summary>
        /// Links the band set library to the gallery and the property controls. Its CurrentItem is
        /// the set whose ranges the grid shows. Library is set in InitializePage and reset to null
        /// in SessionOver.
        /// </summary>
        private LibraryInterface<Ralvidor.CommonData.BandSet> li;
        private System.ComponentModel.IContainer components = null;
        private Elegant.Ui.Button buttonDeleteRange;
        private Elegant.Ui.Button buttonDownRange;
        private Elegant.Ui.Button buttonUpRange;
        /// <summary>
        /// Lists the visible band sets, one per row, because the minimum and maximum items per row
        /// are both 1.
        /// </summary>
        private GalleryExt galleryBandranges;
        private Elegant.Ui.Button buttonDeleteBandSet;
        private Elegant.Ui.Button buttonDownBandSet;
        private Elegant.Ui.Button buttonUpBandSet;
        /// <summary>
        /// Cells are edited only from code, and users cannot add or delete rows directly. Range
        /// changes therefore go through the editor and the range buttons.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvBandranges;
        private Elegant.Ui.Label labelCaption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGridButtons;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGalleryButtons;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPaneltemProperties;
        private Elegant.Ui.Label labelTbBandName;
        private Elegant.Ui.TextBox textBoxBandName;
        private Elegant.Ui.Label labelDdBandIcon;
        /// <summary>
        /// Icon picker for the current set. It is handed to the library interface together with the
        /// "Band_{0}" icon pattern.
        /// </summary>
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryBandIcon;
        private Elegant.Ui.Label labelTbBandShortcut;
        /// <summary>
        /// Shortcut field for the current set. The library interface sees it only through a wrapper
        /// that also carries the remap and remove callbacks.
        /// </summary>
        private Elegant.Ui.TextBox textBoxBandShortcut;
        private Elegant.Ui.Separator separatorBandrangesList;
        private Elegant.Ui.Separator separatorBands;
        private Elegant.Ui.Button buttonAddRange;
        private Elegant.Ui.Button buttonCopyRange;
        private Elegant.Ui.Button buttonAddBandSet;
        private Elegant.Ui.Button buttonCopyBandSet;
        private Ralvidor.EEG9.GridEditor.GridErrorListBox listBoxErrors;
        private Elegant.Ui.Separator separatorErrors;

        /// <summary>
        /// Gives the base class the root table, which fills the page and holds every other control.
        /// </summary>
        public override System.Windows.Forms.TableLayoutPanel GetTableLayoutPanel() { return tableLayoutPanelMain; }
        /// <summary>
        /// The order matters here. Controls must exist before the editor binds to the grid and
        /// before the library interface is given the buttons, galleries and text boxes.
        /// </summary>
        internal BandRangesOptionsPage( ApplicationOptionsDlg AppOptDlg
                                      , ShortсutRemapDelegate<Ralvidor.CommonData.BandSet> remap = null
                                      , ShortCutRemoveDelegate<Ralvidor.CommonData.BandSet> remove = null
                                      ) : base(AppOptDlg, true)
        {
            InitializeComponent();
            FitSpanningControls(separatorBandrangesList, flowLayoutPaneltemProperties, separatorBands, separatorErrors, listBoxErrors);
            // Mono's table measures no control whose rows end at the last but one or lower (it would give
            // the fields' rows no height with the error list hidden): the fields span the error rows alone.
            tableLayoutPanelMain.SetRowSpan(flowLayoutPaneltemProperties, 2);
            SetupEditor();
            SetupLibraryInterface(remap, remove);
            ProcessControls(this);
        }

        private void SetupEditor()
        {
            // The owning form is read from DocumentForm.applicationOptionsDlg rather than from the
            // constructor argument.
            System.Windows.Forms.Form frm = DocumentForm.applicationOptionsDlg;
            BandEditor = new BandGridEditor(this.dgvBandranges, frm);
            // The binding is created before OnGridChanged is attached, so any change event raised
            // while binding does not reach this page.
            BandEditor.CreateBinding();
            BandEditor.EventGridChanged += new GridChangedEventHandler(this.OnGridChanged);
            // The error list asks this page for the text of each row it draws.
            this.listBoxErrors.EventGetItemParameters += new ErrorListBoxGetItemParametersEventHandler(OnJointListBoxGetItemParameters);
        }
        private void SetupLibraryInterface(
                                            ShortсutRemapDelegate<Ralvidor.CommonData.BandSet> remap = null
                                          , ShortCutRemoveDelegate<Ralvidor.CommonData.BandSet> remove = null
                                          )
        {
            // The factory builds every new library item as Modified, with the default name and
            // thumbnail "Band_00". That thumbnail follows the same "Band_{0}" pattern used for the
            // icon gallery below.
            li = new LibraryInterface<Ralvidor.CommonData.BandSet>(
                () =>
                {
                    var desc = new LibraryItemParameters()
                    {
                        Name = Strings.BandrangesOptionsPage_NewBandSetName,
                        Status = LibraryItemStatus.Modified,
                        Thumbnail = "Band_00"
                    };
                    var bands = new Ralvidor.CommonData.BandSet() { Parameters = desc };
                    return bands;
                }
                )
            {
                // Only sets with the Report flag are listed. Among those, every non-service set is
                // shown. A service set is shown only if its ServiceID is "manual", or if it is
                // "bfb" and the parent document form exists and has biofeedback mode.
                VisibleItems = (x) =>
                {
                    // SetType is tested as a bit set, so a set whose type combines Report with
                    // another bit still passes.
                    if ((x.SetType & BandSetType.Report) > 0)
                    {
                        if (!x.IsService)
                            return true;
                        else
                        {
                            if (x.Parameters.ServiceID == "manual")
                                return true;

                            // The parent form is read each time the filter runs, so the bfb test
                            // follows the document that is open at that moment.
                            var DocForm = AppOptionsDlg.ParentDocForm;
                            if( DocForm != null &&
                                (DocForm.Capabilities & GlobalInterfaceCapabilities.BiofeedbackMode) > 0 &&
                                x.Parameters.ServiceID == "bfb" 
                              )
                                return true;
                        }
                    }
                    // Sets without the Report bit end here, and so do service sets that pass
                    // neither ServiceID test.
                    return false;
                },
                ButtonAdd = buttonAddBandSet,
                ButtonCopy = buttonCopyBandSet,
                ButtonDelete = buttonDeleteBandSet,
                ButtonMoveDown = buttonDownBandSet,
                ButtonMoveUp = buttonUpBandSet,
                GalleryIcon = galleryBandIcon,
                GalleryLibrary = galleryBandranges,
                TextBoxName = textBoxBandName,
                IconPattern = "Band_{0}",
                TextBoxShortcut = new TextBoxShortcutWrapper<Ralvidor.CommonData.BandSet>(textBoxBandShortcut, remap, remove),
                ParentControl = this
            };
            // Before the selection moves, the grid is written back into the outgoing item. After
            // it moves, the incoming item is loaded into the grid.
            li.BeforeCurrentItemChanged += new EventHandler(this.li_BeforeCurrentItemChanged);
            li.AfterCurrentItemChanged += new EventHandler(this.li_AfterCurrentItemChanged);  
        }
        public override void InitializePage()
        {
            try
            {
                // The flag stays raised while the library is bound and the gallery is filled. The
                // finally block clears it even if loading throws.
                ControlsUpdating = true;
                // Binds the shared band set library from AppSharedData.
                li.Library = AppSharedData.BandSetLib;
                li.Library.InItem = AppSharedData.BandSetLib.InItem;
                // The icon gallery is filled before the main gallery and before the current item
                // is chosen.
                li.PopulateIconsGallery();
                li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true, null);
                // The library's input item becomes the current set. The as cast gives null if that
                // item is not a BandSet.
                li.SetCurrentItem(li.Library.InItem as Ralvidor.CommonData.BandSet);
            }
            finally
            {
                ControlsUpdating = false;
            }

        }
        public override void BeforePageEnter(bool Initialiation)
        {
            try
            {
                ControlsUpdating = true;
                SuspendLayout();
                // The edit mode is chosen from the current item, so service sets and sets with
                // expressions open read-only.
                var bands = li.CurrentItem;
                GridEditMode mode = GetGridEditMode(bands);
                // In Nothing mode the set's rows are shown but cannot be edited.
                BandEditor.Load(bands, mode);
                // All three flags are passed, so the error list and highlights are rebuilt for the
                // rows just loaded.
                UpdateLayout(true, true, true);
            }
            finally
            {
                // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
                ResumeLayout(false);
                ControlsUpdating = false;
            }
            // This runs after the finally block, so button state is computed with the flag already
            // cleared and layout resumed.
            UpdateButtons();
        }
        public override void AfterPageEnter()
        {
            GalleryExt.SetGalleryItemWidth(galleryBandranges);
        }
        public override void BeforePageLeave()
        {
            // A cell still in edit is committed here. A later Extract then sees the typed value
            // instead of the old one.
            if (BandEditor != null)
            {
                BandEditor.CommitEditing();
            }
        }
        public override void SaveConfigParameters()
        {
            // After SessionOver, Library is null. With no selected set there is nothing to
            // extract, and in both cases nothing is published.
            if( li.Library != null && li.CurrentItem != null)
            {
                // The grid contents are copied into the current item before it is published as
                // OutItem. Without this, edits made since the last selection change would not be
                // saved.
                BandEditor.Extract(li.CurrentItem, 0);
                li.Library.OutItem = li.CurrentItem;
            }
            // The update scope is widened even when no library or item is present.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.BandSet | SelectorScope.Status;
        }
        public override void SessionOver()
        {
            // Dropping the library ends the session binding, and the grid is emptied so no rows
            // from this session remain.
            li.Library = null;
            if( BandEditor != null)
            {
                BandEditor.Clear();
            }
        }
        public override void TuneView()
        {
            try
            {
                SuspendLayout();
                // DPI scaling is applied only once per page. Scaling again on every call would
                // grow sizes each time.
                if( !PageScaled )
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }
                // Localize runs first, so ResizeControls sets the label widths after their texts
                // have been assigned.
                Localize();
                ResizeControls();
            }
            finally
            {
                ResumeLayout(false);
            }
        }
        private void ResizeControls()
        {
            // Each field label gets its width set, then all three are made equally wide, so the
            // name, shortcut and icon fields start in one column.
            Elegant.Ui.Control[] labels = new Elegant.Ui.Control[]{labelTbBandName, labelTbBandShortcut, labelDdBandIcon };
            foreach (var cntr in labels) SizingAndSpacing.SetLabelWidth(cntr as Elegant.Ui.Label, true);
            SizingAndSpacing.EqualizeControlsWidth(labels, false);

            // The row height follows the system scale, for example 36 × 1.5 = 54 pixels at 150%.
            this.galleryBandranges.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);
            if(BandEditor != null) BandEditor.ResizeControls();
            this.listBoxErrors.ResizeControls();
        }
        private void Localize()
        {
            labelCaption.Text = Strings.BandrangesOptionsPage_Caption;

            separatorBandrangesList.Text = Strings.BandrangesOptionsPage_SeparatorBandrangesList;
            // Invalidate makes the separator repaint with its new caption.
            this.separatorBandrangesList.Invalidate();
            this.separatorBands.Text = Strings.BandrangesOptionsPage_SeparatorBands;
            this.separatorBands.Invalidate();
            this.labelDdBandIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            this.labelTbBandName.Text = Strings.ApplicationOptionsDlg_labelName;
            this.labelTbBandShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;
            this.separatorErrors.Text = Strings.ApplicationOptionsDlg_separatorErrorList;

            // The set and range buttons show only images, so these screen tips carry their
            // localized hints.
            this.buttonAddBandSet.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonAddBandSet_Tip;
            this.buttonCopyBandSet.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonCopyBandSet_Tip;
            this.buttonUpBandSet.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonUpBandSet_Tip;
            this.buttonDownBandSet.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonDownBandSet_Tip;
            this.buttonDeleteBandSet.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonDeleteBandSet_Tip;
            this.buttonAddRange.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonAddRange_Tip;
            this.buttonCopyRange.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonCloneRange_Tip;
            this.buttonUpRange.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonUpRange_Tip;
            this.buttonDownRange.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonDownRange_Tip;
            this.buttonDeleteRange.ScreenTip.Text = Strings.BandrangesOptionsPage_buttonDeleteRange_Tip;
            this.textBoxBandShortcut.ScreenTip.Text = Strings.BandrangesOptionsPage_textBoxBandShortcut_Tip;
            this.textBoxBandName.ScreenTip.Text = Strings.BandrangesOptionsPage_textBoxBandName_Tip;
            this.galleryBandIcon.ScreenTip.Text = Strings.BandrangesOptionsPage_galleryBandIcon_Tip;

            // The editor localizes its own column texts when it exists.
            if(BandEditor != null) BandEditor.Localize();
        }
        /// <summary>
        /// While interaction is suspended, the outgoing item is not overwritten from the grid.
        /// </summary>
        private void li_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            if (li.CurrentItem != null)
            {
                // Row 0 onward of the grid is written into the item that is about to lose
                // selection.
                BandEditor.Extract(li.CurrentItem, 0);
            }
        }
        private void li_AfterCurrentItemChanged(object sender, EventArgs e)
        {
            // Returning here skips both the grid load and the button update, so the grid keeps the
            // rows of the previous set.
            if (InteractionSuspended) return;

            try
            {
                ControlsUpdating = true;
                SuspendLayout();

                if (li.CurrentItem != null)
                {
                    var band = li.CurrentItem;
                    GridEditMode mode = GetGridEditMode(band);
                    BandEditor.Load(band, mode);
                }
                else
                {
                    // With no current item, the grid is cleared and nothing can be edited.
                    BandEditor.Load(null, GridEditor.GridEditMode.Nothing);
                }
                this.UpdateLayout(true, true, true);
            }
            finally
            {
                ResumeLayout(false);
                ControlsUpdating = false;
            }
            UpdateButtons();
        }
  
        private void listBoxErrors_SelectionChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            // Only errors picked in the list move the grid selection. A cleared selection leaves
            // the grid as it is.
            if (this.listBoxErrors.SelectedItem != null)
            {
                GridError ge = this.listBoxErrors.SelectedItem as GridError;
                // The error's Indices tell the editor which grid positions to select.
                this.BandEditor.SetSelectedByError(ge.Indices);
            }
        }
        private void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (InteractionSuspended) return;

            // Each flag collects the work this change needs. The work runs once at the end, even
            // when several level tests match.
            var UpdatePicture = false;
            var UpdateJoints = false;
            var UpdateHighlights = false;
            var UpdateButtons = false;
            var Invalidate = false;

            // ProcessingCompleted and Modified must match exactly, while Replaced is tested as a
            // bit. A level that combines Replaced with other bits still triggers the full refresh.
            if (e.Level == GlobalGridChangeLevel.ProcessingCompleted )
            {
                UpdateJoints = true;
                UpdateButtons = true;
            }
            
            if (e.Level == GlobalGridChangeLevel.Modified)
            {
                UpdateJoints = true;
                UpdatePicture = true;
                UpdateButtons = true;
            }
            if ((e.Level & GlobalGridChangeLevel.Replaced) > 0)
            {
                UpdateJoints = true;
                UpdateHighlights = true;
                UpdateButtons = true;
                Invalidate = true;
                UpdatePicture = true;
                // A replaced grid counts as a change in the number of entries, so the page is
                // marked as edited at that level.
                EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
            }
            // For LocalChange, the column type decides how much beyond a repaint is refreshed.
            if (e.Level == GlobalGridChangeLevel.LocalChange)
            {
                Invalidate = true;
                // Other column types only cause a repaint, but they are still reported as an entry
                // parameter change below.
                switch (e.ColumnType)
                {
                    case GridEditorColumnType.Check:
                        UpdateJoints = true;
                        UpdateHighlights = true;
                        UpdatePicture = true;
                        break;
                    case GridEditorColumnType.Name:
                    case GridEditorColumnType.Low:
                    case GridEditorColumnType.High:
                        UpdateJoints = true;
                        UpdateHighlights = true;
                        UpdatePicture = true;
                        break;
                }
                // The page is marked edited at the entry parameter level for every LocalChange,
                // whatever the column type.
                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }
            // Layout is recalculated only when at least one of these parts needs it.
            if (UpdateHighlights || UpdatePicture || UpdateJoints)
            {
                // For example, a ProcessingCompleted level sets only joints and buttons, so
                // UpdateLayout(true, false, false) refreshes the error list without redrawing
                // highlights.
                UpdateLayout(UpdateJoints, UpdatePicture, UpdateHighlights);
            }
            if (Invalidate)
            {
                BandEditor.Grid.Invalidate();
            }
            // The this. qualifier is required, because the local bool named UpdateButtons hides
            // the method name.
            if(UpdateButtons) this.UpdateButtons();
        }
        private void buttonAddRange_Click(object sender, EventArgs e)
        {
            // The editor builds a default range, which is then inserted at the current grid
            // position.
            BandGridObject bgo = BandEditor.GetDefaultObject();
            BandEditor.AddObjectAtCurrent(bgo);
        }
        private void buttonCopyRange_Click(object sender, EventArgs e)
        {
            BandEditor.DuplicateSelectedRows();
        }
        private void buttonUpRange_Click(object sender, EventArgs e)
        {
            BandEditor.MoveSelectedUp();
        }
        private void buttonDownRange_Click(object sender, EventArgs e)
        {
            BandEditor.MoveSelectedDown();
        }
        private void buttonDeleteRange_Click(object sender, EventArgs e)
        {
            BandEditor.DeleteAllSelected();
        }
        public void UpdateLayout(bool UpdateJoints, bool UpdatePicture, bool UpdateHighlights)
        {
            // Validation runs on a throwaway set, so the current library item is not touched by a
            // layout refresh.
            var bands = new Ralvidor.CommonData.BandSet();
            // Extracting from row 0 copies every grid row into the scratch set.
            BandEditor.Extract(bands, 0);

            GridErrorList errlist = new GridErrorList();
            // Errors are collected after the extract, so they describe the grid as it stands now.
            BandEditor.GetErrors(errlist);

            // Highlights depend only on their own flag, so they are redrawn even when the error
            // list is not refreshed.
            if (UpdateHighlights)
            {
                BandEditor.UpdateAllHighlights();
            }
            // Only the joints flag leads to any change to the error list. With joints false, the
            // list keeps its previous contents and visibility.
            if(UpdateJoints)
            {
                try
                {
                    ControlsUpdating = true;
                    if (UpdateJoints)
                    {
                        // The error list and its separator appear only when there is at least one
                        // error. With zero errors, both are hidden.
                        this.listBoxErrors.Visible = this.separatorErrors.Visible = (errlist.Count > 0);
                        // The list is filled before its selection is updated from the same error
                        // list.
                        this.listBoxErrors.SetGridErrorList(errlist);
                        this.listBoxErrors.UpdateSelection(errlist);
                    }
                    this.listBoxErrors.UpdateSelection(errlist);
                }
                finally
                {
                    ControlsUpdating = false;
                }
            }
        }
        private void UpdateButtons()
        {
            // If the editor or grid is missing, every range button is disabled rather than left in
            // its previous state.
            bool done = true;

            // Both the editor and the grid must exist before the editor's enabled flags are read.
            if ( BandEditor != null && dgvBandranges != null)
            {

                buttonAddRange.Enabled = BandEditor.AddEnabled;
                buttonCopyRange.Enabled = BandEditor.CopyEnabled;
                buttonDeleteRange.Enabled = BandEditor.RemoveEnabled;
                buttonUpRange.Enabled = BandEditor.MoveUpEnabled;
                buttonDownRange.Enabled = BandEditor.MoveDownEnabled;
                done = false;
            }
            // This branch is reached only when the editor or grid is missing.
            if( done )
            {
                buttonAddRange.Enabled = false;
                buttonCopyRange.Enabled = false;
                buttonUpRange.Enabled = false;
                buttonDownRange.Enabled = false;
                buttonDeleteRange.Enabled = false;
            }
        }
        /// <summary>
        /// Null, service and expression-based sets all give the Nothing mode. Only a plain user set
        /// is fully editable.
        /// </summary>
        private GridEditMode GetGridEditMode(Ralvidor.CommonData.BandSet bands)
        {
            if (bands == null)
            {
                return GridEditMode.Nothing;
            }
            if (bands.IsService)
            {
                return GridEditMode.Nothing;
            }

            if (bands.ContainsExpression)
            {
                return GridEditMode.Nothing;
            }
            return GridEditMode.All;
        }
        
        private void OnJointListBoxGetItemParameters(object sender, ErrorListBoxGetItemParametersEventArgs e)
        {
            // Every error code shown in this list is expected to be a BandGridError. Its text
            // comes from that error's own description.
            e.Text = ((BandGridError)e.Code).GetBandsErrorDescription();
        }

        /// <summary>
        /// When disposing, the designer container is disposed first if it exists, and then the base
        /// class disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a four-column table. Columns 0 and 1 hold the set gallery and its buttons, and
        /// columns 2 and 3 hold the range grid and its buttons. Separators sit in row 1, while the
        /// fields and the error list lie below row 2. Row 2 takes all spare height at 100 percent,
        /// so the gallery and grid grow with the page. The two percent columns share the spare
        /// width at about 51 to 49. The range buttons are wired to click handlers here, while the
        /// set buttons are handed to the library interface instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorErrors = new Elegant.Ui.Separator();
            this.flowLayoutPanelGridButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddRange = new Elegant.Ui.Button();
            this.buttonCopyRange = new Elegant.Ui.Button();
            this.buttonUpRange = new Elegant.Ui.Button();
            this.buttonDownRange = new Elegant.Ui.Button();
            this.buttonDeleteRange = new Elegant.Ui.Button();
            this.labelCaption = new Elegant.Ui.Label();
            this.flowLayoutPanelGalleryButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddBandSet = new Elegant.Ui.Button();
            this.buttonCopyBandSet = new Elegant.Ui.Button();
            this.buttonUpBandSet = new Elegant.Ui.Button();
            this.buttonDownBandSet = new Elegant.Ui.Button();
            this.buttonDeleteBandSet = new Elegant.Ui.Button();
            this.dgvBandranges = new System.Windows.Forms.DataGridView();
            this.galleryBandranges = new GalleryExt();
            this.separatorBandrangesList = new Elegant.Ui.Separator();
            this.separatorBands = new Elegant.Ui.Separator();
            this.flowLayoutPaneltemProperties = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTbBandName = new Elegant.Ui.Label();
            this.textBoxBandName = new Elegant.Ui.TextBox();
            this.labelTbBandShortcut = new Elegant.Ui.Label();
            this.textBoxBandShortcut = new Elegant.Ui.TextBox();
            this.labelDdBandIcon = new Elegant.Ui.Label();
            this.galleryBandIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.listBoxErrors = new Ralvidor.EEG9.GridEditor.GridErrorListBox();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanelGridButtons.SuspendLayout();
            this.flowLayoutPanelGalleryButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBandranges)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandranges)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandranges.Popup)).BeginInit();
            this.flowLayoutPaneltemProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.26792F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.73208F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.separatorErrors, 2, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelGridButtons, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelGalleryButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.dgvBandranges, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.galleryBandranges, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorBandrangesList, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorBands, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPaneltemProperties, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.listBoxErrors, 2, 4);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 7;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(812, 582);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // separatorErrors
            // 
            this.separatorErrors.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorErrors, 2);
            this.separatorErrors.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorErrors.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorErrors.Id = "3a17db48-da61-42b3-beb8-71af229b51ce";
            this.separatorErrors.Location = new System.Drawing.Point(422, 446);
            this.separatorErrors.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorErrors.Name = "separatorErrors";
            this.separatorErrors.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorErrors.Size = new System.Drawing.Size(376, 22);
            this.separatorErrors.TabIndex = 118;
            this.separatorErrors.Text = "_Errors";
            // 
            // flowLayoutPanelGridButtons
            // 
            this.flowLayoutPanelGridButtons.AutoSize = true;
            this.flowLayoutPanelGridButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelGridButtons.Controls.Add(this.buttonAddRange);
            this.flowLayoutPanelGridButtons.Controls.Add(this.buttonCopyRange);
            this.flowLayoutPanelGridButtons.Controls.Add(this.buttonUpRange);
            this.flowLayoutPanelGridButtons.Controls.Add(this.buttonDownRange);
            this.flowLayoutPanelGridButtons.Controls.Add(this.buttonDeleteRange);
            this.flowLayoutPanelGridButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelGridButtons.Location = new System.Drawing.Point(769, 89);
            this.flowLayoutPanelGridButtons.Margin = new System.Windows.Forms.Padding(5, 11, 14, 0);
            this.flowLayoutPanelGridButtons.Name = "flowLayoutPanelGridButtons";
            this.flowLayoutPanelGridButtons.Size = new System.Drawing.Size(28, 166);
            this.flowLayoutPanelGridButtons.TabIndex = 4;
            // 
            // buttonAddRange
            // 
            this.buttonAddRange.Id = "cac7470f-9c8d-47e3-878e-4df48912acbf";
            this.buttonAddRange.Location = new System.Drawing.Point(0, 0);
            this.buttonAddRange.Name = "buttonAddRange";
            this.buttonAddRange.Size = new System.Drawing.Size(28, 28);
            this.buttonAddRange.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddRange.TabIndex = 0;
            this.buttonAddRange.Click += new System.EventHandler(this.buttonAddRange_Click);
            // 
            // buttonCopyRange
            // 
            this.buttonCopyRange.Id = "70a56b06-8eeb-4acb-abc5-a59ce85e1144";
            this.buttonCopyRange.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyRange.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyRange.Name = "buttonCopyRange";
            this.buttonCopyRange.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyRange.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyRange.TabIndex = 1;
            this.buttonCopyRange.Click += new System.EventHandler(this.buttonCopyRange_Click);
            // 
            // buttonUpRange
            // 
            this.buttonUpRange.Id = "27c2e892-2f22-47ee-92fd-9782714698a3";
            this.buttonUpRange.Location = new System.Drawing.Point(2, 73);
            this.buttonUpRange.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpRange.Name = "buttonUpRange";
            this.buttonUpRange.Size = new System.Drawing.Size(24, 24);
            this.buttonUpRange.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpRange.TabIndex = 2;
            this.buttonUpRange.Click += new System.EventHandler(this.buttonUpRange_Click);
            // 
            // buttonDownRange
            // 
            this.buttonDownRange.Id = "10dbdb52-1049-41fa-9d29-e4c697dfbd5c";
            this.buttonDownRange.Location = new System.Drawing.Point(2, 104);
            this.buttonDownRange.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownRange.Name = "buttonDownRange";
            this.buttonDownRange.Size = new System.Drawing.Size(24, 24);
            this.buttonDownRange.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownRange.TabIndex = 3;
            this.buttonDownRange.Click += new System.EventHandler(this.buttonDownRange_Click);
            // 
            // buttonDeleteRange
            // 
            this.buttonDeleteRange.Id = "6f9cf21f-923c-419b-a423-59da458d4276";
            this.buttonDeleteRange.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteRange.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteRange.Name = "buttonDeleteRange";
            this.buttonDeleteRange.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteRange.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteRange.TabIndex = 4;
            this.buttonDeleteRange.Click += new System.EventHandler(this.buttonDeleteRange_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 4);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(812, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Bands_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "_Bandranges";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanelGalleryButtons
            // 
            this.flowLayoutPanelGalleryButtons.AutoSize = true;
            this.flowLayoutPanelGalleryButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonAddBandSet);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonCopyBandSet);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonUpBandSet);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDownBandSet);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDeleteBandSet);
            this.flowLayoutPanelGalleryButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelGalleryButtons.Location = new System.Drawing.Point(380, 89);
            this.flowLayoutPanelGalleryButtons.Margin = new System.Windows.Forms.Padding(5, 11, 0, 0);
            this.flowLayoutPanelGalleryButtons.Name = "flowLayoutPanelGalleryButtons";
            this.flowLayoutPanelGalleryButtons.Size = new System.Drawing.Size(28, 166);
            this.flowLayoutPanelGalleryButtons.TabIndex = 1;
            // 
            // buttonAddBandSet
            // 
            this.buttonAddBandSet.Id = "09d8ce05-56ec-47f5-9732-74a486f4bbdc";
            this.buttonAddBandSet.Location = new System.Drawing.Point(0, 0);
            this.buttonAddBandSet.Name = "buttonAddBandSet";
            this.buttonAddBandSet.Size = new System.Drawing.Size(28, 28);
            this.buttonAddBandSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddBandSet.TabIndex = 0;
            // 
            // buttonCopyBandSet
            // 
            this.buttonCopyBandSet.Id = "fc7a1af1-67db-4b90-a5af-f076e6ffaafa";
            this.buttonCopyBandSet.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyBandSet.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyBandSet.Name = "buttonCopyBandSet";
            this.buttonCopyBandSet.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyBandSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyBandSet.TabIndex = 1;
            // 
            // buttonUpBandSet
            // 
            this.buttonUpBandSet.Id = "506a7b45-46fc-4974-ab13-a1ef06e666aa";
            this.buttonUpBandSet.Location = new System.Drawing.Point(2, 73);
            this.buttonUpBandSet.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpBandSet.Name = "buttonUpBandSet";
            this.buttonUpBandSet.Size = new System.Drawing.Size(24, 24);
            this.buttonUpBandSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpBandSet.TabIndex = 2;
            // 
            // buttonDownBandSet
            // 
            this.buttonDownBandSet.Id = "d363253a-749d-471e-be70-507b7f4847ea";
            this.buttonDownBandSet.Location = new System.Drawing.Point(2, 104);
            this.buttonDownBandSet.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownBandSet.Name = "buttonDownBandSet";
            this.buttonDownBandSet.Size = new System.Drawing.Size(24, 24);
            this.buttonDownBandSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownBandSet.TabIndex = 3;
            // 
            // buttonDeleteBandSet
            // 
            this.buttonDeleteBandSet.Id = "43969b57-cda4-484e-8f52-6b28a27655dc";
            this.buttonDeleteBandSet.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteBandSet.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteBandSet.Name = "buttonDeleteBandSet";
            this.buttonDeleteBandSet.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteBandSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteBandSet.TabIndex = 4;
            // 
            // dgvBandranges
            // 
            this.dgvBandranges.AllowUserToAddRows = false;
            this.dgvBandranges.AllowUserToDeleteRows = false;
            this.dgvBandranges.AllowUserToResizeColumns = false;
            this.dgvBandranges.AllowUserToResizeRows = false;
            this.dgvBandranges.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvBandranges.BackgroundColor = System.Drawing.Color.White;
            this.dgvBandranges.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvBandranges.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvBandranges.ColumnHeadersHeight = 25;
            this.dgvBandranges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvBandranges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvBandranges.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvBandranges.GridColor = System.Drawing.Color.LightGray;
            this.dgvBandranges.Location = new System.Drawing.Point(436, 78);
            this.dgvBandranges.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.dgvBandranges.Name = "dgvBandranges";
            this.dgvBandranges.RowHeadersVisible = false;
            this.dgvBandranges.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvBandranges.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvBandranges.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBandranges.Size = new System.Drawing.Size(328, 361);
            this.dgvBandranges.TabIndex = 3;
            // 
            // galleryBandranges
            // 
            this.galleryBandranges.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryBandranges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryBandranges.ExpandButtonVisible = false;
            this.galleryBandranges.Id = "37bd0ec3-12cf-4271-9605-cc99e1e6e71f";
            this.galleryBandranges.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryBandranges.ItemHeight = 40;
            this.galleryBandranges.ItemWidth = 40;
            this.galleryBandranges.Location = new System.Drawing.Point(28, 78);
            this.galleryBandranges.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.galleryBandranges.MaximumItemsInRowCount = 1;
            this.galleryBandranges.MinimumItemsInRowCount = 1;
            this.galleryBandranges.MinimumSize = new System.Drawing.Size(100, 0);
            this.galleryBandranges.Name = "galleryBandranges";
            this.galleryBandranges.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryBandranges.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryBandranges.Popup.RedirectKeyboardInputToChild = false;
            this.galleryBandranges.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryBandranges.Size = new System.Drawing.Size(347, 357);
            this.galleryBandranges.TabIndex = 0;
            // 
            // separatorBandrangesList
            // 
            this.separatorBandrangesList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorBandrangesList, 2);
            this.separatorBandrangesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorBandrangesList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorBandrangesList.Id = "8ff8c106-5d17-4d57-8c4d-32f755b40a79";
            this.separatorBandrangesList.Location = new System.Drawing.Point(14, 49);
            this.separatorBandrangesList.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorBandrangesList.Name = "separatorBandrangesList";
            this.separatorBandrangesList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorBandrangesList.Size = new System.Drawing.Size(394, 22);
            this.separatorBandrangesList.TabIndex = 114;
            this.separatorBandrangesList.Text = "_Band Set Library";
            // 
            // separatorBands
            // 
            this.separatorBands.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorBands, 2);
            this.separatorBands.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorBands.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorBands.Id = "4869ed3a-98af-4313-8a29-b3307477647f";
            this.separatorBands.Location = new System.Drawing.Point(422, 49);
            this.separatorBands.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorBands.Name = "separatorBands";
            this.separatorBands.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorBands.Size = new System.Drawing.Size(376, 22);
            this.separatorBands.TabIndex = 114;
            this.separatorBands.Text = "_Band List";
            // 
            // flowLayoutPaneltemProperties
            // 
            this.flowLayoutPaneltemProperties.AutoSize = true;
            this.flowLayoutPaneltemProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPaneltemProperties, 2);
            this.flowLayoutPaneltemProperties.Controls.Add(this.labelTbBandName);
            this.flowLayoutPaneltemProperties.Controls.Add(this.textBoxBandName);
            this.flowLayoutPaneltemProperties.Controls.Add(this.labelTbBandShortcut);
            this.flowLayoutPaneltemProperties.Controls.Add(this.textBoxBandShortcut);
            this.flowLayoutPaneltemProperties.Controls.Add(this.labelDdBandIcon);
            this.flowLayoutPaneltemProperties.Controls.Add(this.galleryBandIcon);
            this.flowLayoutPaneltemProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPaneltemProperties.Location = new System.Drawing.Point(42, 446);
            this.flowLayoutPaneltemProperties.Margin = new System.Windows.Forms.Padding(42, 0, 0, 14);
            this.flowLayoutPaneltemProperties.Name = "flowLayoutPaneltemProperties";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPaneltemProperties, 3);
            this.flowLayoutPaneltemProperties.Size = new System.Drawing.Size(366, 94);
            this.flowLayoutPaneltemProperties.TabIndex = 2;
            // 
            // labelTbBandName
            // 
            this.labelTbBandName.AutoSize = false;
            this.labelTbBandName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbBandName.Location = new System.Drawing.Point(0, 0);
            this.labelTbBandName.Name = "labelTbBandName";
            this.labelTbBandName.Size = new System.Drawing.Size(72, 23);
            this.labelTbBandName.TabIndex = 0;
            this.labelTbBandName.Text = "Name";
            this.labelTbBandName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxBandName
            // 
            this.flowLayoutPaneltemProperties.SetFlowBreak(this.textBoxBandName, true);
            this.textBoxBandName.Id = "826b5ccf-dc02-4e18-9255-36d9619fe5a7";
            this.textBoxBandName.Location = new System.Drawing.Point(72, 0);
            this.textBoxBandName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxBandName.Name = "textBoxBandName";
            this.textBoxBandName.Size = new System.Drawing.Size(125, 23);
            this.textBoxBandName.TabIndex = 1;
            this.textBoxBandName.TextEditorWidth = 119;
            // 
            // labelTbBandShortcut
            // 
            this.labelTbBandShortcut.AutoSize = false;
            this.labelTbBandShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbBandShortcut.Location = new System.Drawing.Point(0, 27);
            this.labelTbBandShortcut.Name = "labelTbBandShortcut";
            this.labelTbBandShortcut.Size = new System.Drawing.Size(72, 23);
            this.labelTbBandShortcut.TabIndex = 2;
            this.labelTbBandShortcut.Text = "Shortcut";
            this.labelTbBandShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxBandShortcut
            // 
            this.textBoxBandShortcut.AcceptsReturn = true;
            this.textBoxBandShortcut.AcceptsTab = true;
            this.flowLayoutPaneltemProperties.SetFlowBreak(this.textBoxBandShortcut, true);
            this.textBoxBandShortcut.Id = "c5f14fda-13f5-4669-8623-fbf6122067e0";
            this.textBoxBandShortcut.Location = new System.Drawing.Point(72, 27);
            this.textBoxBandShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 1, 4);
            this.textBoxBandShortcut.Name = "textBoxBandShortcut";
            this.textBoxBandShortcut.Size = new System.Drawing.Size(125, 23);
            this.textBoxBandShortcut.TabIndex = 3;
            this.textBoxBandShortcut.TextEditorWidth = 119;
            this.textBoxBandShortcut.WordWrap = false;
            // 
            // labelDdBandIcon
            // 
            this.labelDdBandIcon.AutoSize = false;
            this.labelDdBandIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDdBandIcon.Location = new System.Drawing.Point(0, 54);
            this.labelDdBandIcon.Name = "labelDdBandIcon";
            this.labelDdBandIcon.Size = new System.Drawing.Size(72, 23);
            this.labelDdBandIcon.TabIndex = 4;
            this.labelDdBandIcon.Text = "Icon";
            this.labelDdBandIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryBandIcon
            // 
            this.galleryBandIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryBandIcon.DefaultPreferedSizeMode = true;
            this.galleryBandIcon.DisableInactiveTextStyle = false;
            this.galleryBandIcon.DrawHeaderFromSelected = true;
            this.galleryBandIcon.DrawItemInfoInHeader = true;
            this.galleryBandIcon.ExpandButtonVisible = false;
            this.galleryBandIcon.ExpandedLayout = false;
            this.galleryBandIcon.HeaderImage = null;
            this.galleryBandIcon.HeaderText = null;
            this.galleryBandIcon.Id = "6fe29295-691a-43f7-9dae-6ca05a441c0b";
            this.galleryBandIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryBandIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryBandIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryBandIcon.ItemHeight = 40;
            this.galleryBandIcon.ItemWidth = 40;
            this.galleryBandIcon.Location = new System.Drawing.Point(72, 54);
            this.galleryBandIcon.MaximumItemsInRowCount = 4;
            this.galleryBandIcon.MaxInRibbonTextLength = 100;
            this.galleryBandIcon.MinimumItemsInRowCount = 4;
            this.galleryBandIcon.Name = "galleryBandIcon";
            this.galleryBandIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryBandIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryBandIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryBandIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryBandIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryBandIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryBandIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryBandIcon.ScaleBounds = false;
            this.galleryBandIcon.ScaleItemsBounds = true;
            this.galleryBandIcon.SelectedIsNullImage = null;
            this.galleryBandIcon.SelectedIsNullText = null;
            this.galleryBandIcon.Size = new System.Drawing.Size(60, 40);
            this.galleryBandIcon.TabIndex = 5;
            this.galleryBandIcon.UseMnemonic = false;
            // 
            // listBoxErrors
            // 
            this.listBoxErrors.AutoScroll = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.listBoxErrors, 2);
            this.listBoxErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxErrors.FormattingEnabled = false;
            this.listBoxErrors.Id = "b6f5009a-ea15-4754-9591-d076d3fbc374";
            this.listBoxErrors.ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.OwnerDrawFixed;
            this.listBoxErrors.Items.AddRange(new object[] {
            "111111111111111111111111111111111",
            "33333333333333333333333333333",
            "555555555555555555555555555555555",
            "66666666666666666666666666666",
            "7777777777777777777777777777777777777777777777777777"});
            this.listBoxErrors.Location = new System.Drawing.Point(436, 475);
            this.listBoxErrors.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.listBoxErrors.MultipleSelection = true;
            this.listBoxErrors.Name = "listBoxErrors";
            this.listBoxErrors.Size = new System.Drawing.Size(362, 56);
            this.listBoxErrors.TabIndex = 5;
            this.listBoxErrors.Text = "listBox1";
            this.listBoxErrors.UserDefinedFixedHeight = 18;
            this.listBoxErrors.SelectionChanged += new System.EventHandler(this.listBoxErrors_SelectionChanged);
            // 
            // BandRangesOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "BandRangesOptionsPage";
            this.Size = new System.Drawing.Size(812, 582);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanelGridButtons.ResumeLayout(false);
            this.flowLayoutPanelGalleryButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBandranges)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandranges.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandranges)).EndInit();
            this.flowLayoutPaneltemProperties.ResumeLayout(false);
            this.flowLayoutPaneltemProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
