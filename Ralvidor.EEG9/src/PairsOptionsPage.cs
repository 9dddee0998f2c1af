/*
 * Drives an options page for editing a library of electrode pair sets, made of three views: a
 * gallery of sets, a grid of pairs for the selected set, and a 3D head that draws those pairs as
 * connections. The constructor builds the controls, the head wrapper, the grid editor and the
 * library binder in that order. InitializePage then binds the shared pair-set library, and
 * BeforePageEnter engages the EEG input, recomputes electrode attributes and loads the current set
 * into the grid and the head. Head events add, edit or select grid rows, and grid change events
 * are turned into UpdateLayoutMode flags that redraw the head and the error list and refresh the
 * buttons. Switching sets writes the grid back into the outgoing set first. SaveConfigParameters
 * writes it into the current set and makes that set the library's in and out item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Managers;

namespace Ralvidor.EEG9 {
    /// <summary>
    /// Options page for the pair-set library. It ties together the library gallery (li), the pair
    /// grid (PairEditor) and the 3D head (head_compound). Grid changes fan out through
    /// OnGridChanged into UpdateLayout and UpdateButtons.
    /// </summary>
    internal class PairsOptionsPage : ParametersPageBase {

        /// <summary>
        /// Контрол с 3D-изображением головы
        /// </summary>
        private Controls.HeadControl_.HeadControl headControl;
        /// <summary>
        /// Мост между контролом с 3D-изображением головы и PairEditor'ом
        /// </summary>
        private HeadControlCompound head_compound;
        /// <summary>
        /// Мост между контролом с 3D-изображением головы, который инкапулирует взаимодействие с виджетами в классе
        /// </summary>
        private PairGridEditor PairEditor;
        /// <summary>
        /// Библиотекарь (для работы окна с библиотекой объектов)
        /// </summary>
        private LibraryInterface<PairSet> li;
        /// <summary>Усилитель мастер</summary>
        private ObsaNor.InputComposite MasterInput;
        /// <summary>
        /// Filled through the ref argument of EngageInput in BeforePageEnter and cleared at the
        /// start of every entry, so it is null until the page has been entered at least once.
        /// </summary>
        private CommutationProfile ResultingCommutation;

        private System.ComponentModel.IContainer components = null;
        private Elegant.Ui.MoreColorsButton moreColorsButton1;
        private Elegant.Ui.PictureBox pbChannelsTable;
        private TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.Label labelCaption;
        private Elegant.Ui.Label labelPairsName;
        private Elegant.Ui.TextBox textBoxMontageName;
        private Elegant.Ui.Label labelPairsIcon;
        private FlowLayoutPanel flowLayoutPanelMontageNameIcon;
        private Controls.ImageDropDownGallery galleryMontageIcon;
        /// <summary>
        /// Enabled only when a device is present or the input is secured and ShowAllUIDs is
        /// supported; its state is saved to PairsShowAllChannels only in the supported case.
        /// </summary>
        private Elegant.Ui.CheckBox checkBoxShowAllChannels;
        private Elegant.Ui.Button button1;
        private Elegant.Ui.Button button2;
        private Elegant.Ui.TextBox textBoxMontageShortcut;
        private Elegant.Ui.Label labelPairsShortcut;
        /// <summary>
        /// Shows the connection errors collected in UpdateLayout; each item's text comes from
        /// OnJointListBoxGetItemParameters, and selecting an item selects the grid rows it names.
        /// </summary>
        private GridErrorListBox listBoxErrors;
        private Elegant.Ui.Separator separatorPairSetList;
        private Elegant.Ui.Separator separatorPairsList;
        private Elegant.Ui.Separator separatorScheme;
        private Elegant.Ui.Separator separatorErrors;
        /// <summary>
        /// The gallery of pair sets driven by li as GalleryLibrary; its item width is set in
        /// AfterPageEnter and its item height in ResizeControls.
        /// </summary>
        private GalleryExt galleryPairs;
        /// <summary>
        /// Holds one row per pair of the current set; PairEditor binds and edits it, and
        /// UpdateButtons disables the pair buttons when it is null.
        /// </summary>
        private DataGridView dgvPairs;
        private FlowLayoutPanel flowLayoutPanelMontageSideButtons;
        private Elegant.Ui.Button buttonAddPairSet;
        private Elegant.Ui.Button buttonCopyPairSet;
        private Elegant.Ui.Button buttonUpMontage;
        private Elegant.Ui.Button buttonDownMontage;
        private Elegant.Ui.Button buttonDeleteMontage;
        private FlowLayoutPanel flowLayoutPanelLeadSideButtons;
        private Elegant.Ui.Button buttonAddPair;
        private Elegant.Ui.Button buttonCopyPair;
        private Elegant.Ui.Button buttonUpPair;
        private Elegant.Ui.Button buttonDownPair;
        private Elegant.Ui.Button buttonDeletePair;
        /// <summary>
        /// Hosts the head control created in code; UpdateLayout switches its table row span between
        /// 1 and 3 depending on whether the error list is visible.
        /// </summary>
        private Elegant.Ui.Panel panelHeadControl;
        /// <summary>
        /// Runs AddAllPairs; it is not among the buttons whose Enabled state UpdateButtons sets.
        /// </summary>
        private Elegant.Ui.Button buttonAddAllPairs;

        /// <summary>
        /// Returns the root table, the only control added directly to this page; every other
        /// visible control sits inside it.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel() {
            return tableLayoutPanelMain;
        }
        /// <summary>
        /// The optional remap and remove delegates are not used here and are passed unchanged to
        /// the shortcut text box wrapper built in SetupLibraryInterface.
        /// </summary>
        internal PairsOptionsPage(ApplicationOptionsDlg AppOptDlg,
			ShortсutRemapDelegate<PairSet> remap = null,
			ShortCutRemoveDelegate<PairSet> remove = null)
			: base(AppOptDlg, true) {
            // Must run first, because the setup calls below use the panel, grid, error list and
            // buttons created here.
            InitializeComponent();

			// None of these steps loads data yet; the library is bound in InitializePage and the
			// grid and head are filled in BeforePageEnter.
			SetupHeadController();
            SetupPairEditor();
			SetupLibraryInterface(remap, remove);

			// process item wrappers
			ProcessControls(this);
		}

        /// <summary>
        /// The head control is created in code rather than in the designer. Layout is suspended on
        /// both containers until it is docked and wired.
        /// </summary>
        private void SetupHeadController() {
            // Layout stays suspended until the new control is added, docked and wired, and the
            // finally block resumes it even if a step throws.
            try {
                tableLayoutPanelMain.SuspendLayout();
                panelHeadControl.SuspendLayout();
                headControl = new Controls.HeadControl_.HeadControl(HeadActiveMode.Connections);
                headControl.AutoValidate = AutoValidate.Disable;
                headControl.BackColor = Color.Transparent;
                headControl.Dock = DockStyle.Fill;
                headControl.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                // Location and Size are only starting values; DockStyle.Fill lets the panel set
                // the real bounds.
                headControl.Location = new Point(570, 110);
                headControl.Margin = new Padding(14, 0, 14, 7);
                headControl.Size = new Size(419, 594);
                panelHeadControl.Controls.Add(headControl);
                panelHeadControl.BackColor = Color.Transparent;
                head_compound = new HeadControlCompound(headControl);
                // Modes are set after the compound wraps the control so its handlers see them.
                headControl.SetModes(HeadEditMode.EditConnection, HeadSelectMode.EditConnection | HeadSelectMode.Electrode | HeadSelectMode.Group, HeadConnectionDrawMode.All);
                // The four head events lead back into the grid editor: drawn and edited
                // connections change rows, and selecting an electrode or connection selects rows.
                head_compound.EventConnectionSelected += head_controller_ConnectionSelected;
                head_compound.EventElectrodeSelected += head_controller_ElectrodeSelected;
                head_compound.EventNewConnection += head_controller_NewConnection;
                head_compound.EventEditConnection += head_controller_EditConnection;
            } finally {
                // ResumeLayout(false) resumes layout without forcing an immediate layout pass; the
                // two containers are resumed in the reverse of the order they were suspended in.
                panelHeadControl.ResumeLayout(false);
                tableLayoutPanelMain.ResumeLayout(false);
            }
        }

        /// <summary>
        /// The change handler is attached only after CreateBinding has run. From then on every grid
        /// change reaches OnGridChanged.
        /// </summary>
        private void SetupPairEditor() {            
            // The owning form comes from a static reference on DocumentForm rather than from this
            // page's parent chain.
            Form form = DocumentForm.applicationOptionsDlg;
            PairEditor = new PairGridEditor(dgvPairs, form);
            PairEditor.CreateBinding();
            PairEditor.EventGridChanged += OnGridChanged;
            // The error list asks this page for each item's text through this event instead of
            // formatting the errors itself.
            listBoxErrors.EventGetItemParameters += OnJointListBoxGetItemParameters;
        }

		/// <summary>
		/// Creates the library binder, which ties one current PairSet to the gallery, the name,
		/// shortcut and icon controls, and the set buttons; the grid and head follow it through the
		/// two change events.
		/// </summary>
		private void SetupLibraryInterface(
			ShortсutRemapDelegate<PairSet> remap = null,
			ShortCutRemoveDelegate<PairSet> remove = null) {
            // Factory for new sets: a user-defined set with the default name and the first pairs
            // icon.
            li = new LibraryInterface<PairSet>(() => new PairSet() {
                Parameters = new LibraryItemParameters() {
                    Name = Strings.PairsOptionsPage_NewPairset,
                    Status = LibraryItemStatus.UserDefined,
                    Thumbnail = "Pairs_01",
                },
            }) {
                // VisibleItems decides which sets the gallery lists; IsVisibleItems hides service
                // sets.
                VisibleItems = IsVisibleItems,
                ButtonAdd = buttonAddPairSet,
                ButtonCopy = buttonCopyPairSet,
                ButtonDelete = buttonDeleteMontage,
                ButtonMoveDown = buttonDownMontage,
                ButtonMoveUp = buttonUpMontage,
                GalleryIcon = galleryMontageIcon,
                GalleryLibrary = galleryPairs,
                TextBoxName = textBoxMontageName,
                TextBoxShortcut = new TextBoxShortcutWrapper<PairSet>(
					textBoxMontageShortcut, remap, remove),
                IconPattern = "Pairs_{0}",
                ParentControl = this,
            };
            // The Before handler saves grid edits into the set being left and the After handler
            // loads the newly selected set, so both must stay attached for edits to survive
            // switching.
            li.AfterCurrentItemChanged += li_AfterCurrentItemChanged;
            li.BeforeCurrentItemChanged += li_BeforeCurrentItemChanged;
		}

        /// <summary>
        /// Service sets are kept in the library but hidden from the gallery.
        /// </summary>
        private bool IsVisibleItems(PairSet pairSet) {
            if (pairSet.IsService)
                return false;
            return true;
        }

        /// <summary>
        /// Called to bind data before entry; BeforePageEnter depends on li.CurrentItem being set
        /// here, and it loads the grid read-only when it is null.
        /// </summary>
        public override void InitializePage() {
            // The EEG input is engaged before the library is bound so electrode data exists when
            // the current item loads.
            AppSharedData.ResMan.EngageInput(InputDataType.Eeg, EngageInputMode.Auto, true);
			// ControlsUpdating stays raised while the gallery and current item are populated, and
			// the finally block clears it even if one of these calls throws.
			try {
				ControlsUpdating = true;

				li.Library = AppSharedData.PairSetLib;
                li.Library.InItem = AppSharedData.PairSetLib.InItem;
				li.PopulateIconsGallery();
				// The gallery surroundings are prepared for InItem before it is selected; the as
				// cast in the next call turns an InItem that is not a PairSet into a null current
				// item.
				li.UpdateMainGalleryEnvironment(li.Library.InItem);
				li.SetCurrentItem(li.Library.InItem as PairSet);
			} finally {
				ControlsUpdating = false;
			}
        }

        /// <summary>
        /// The electrode space covers EEG electrodes with EEG, impedance, ECG and pulse subtypes.
        /// </summary>
        private void UpdateElectrodeSpace() {
            // Sets the filters that AppSharedData.ResMan.electrodeSpace is built from.
            // UpdateUIDItemsAttributes, UpdateLayout and the add-all methods later iterate that
            // space.
            const UTID types = UTID.Electroencephalogram;
            USTID subtypes = USTID.Electroencephalogram | USTID.Impedance;
            subtypes |= USTID.ECG;
            subtypes |= USTID.Pulse;
            // Called from BeforePageEnter after the resource manager has been handed to the head
            // and editor and before attributes are computed, so the attribute pass walks the
            // updated space.
            AppSharedData.ResMan.UpdateElectrodeSpace(types, subtypes);
        }

        public override void BeforePageEnter(bool Initialiation) {
			// a is passed only to satisfy the ref signature and is not read afterwards.
			// MasterInput, returned by the call below, gates UpdateUIDItemsAttributes: while it is
			// null no electrode attributes are recalculated.
			CommutationProfile a = null;
            // Cleared before the call, so after it the field holds only what EngageInput wrote
            // through the ref for this entry.
            ResultingCommutation = null;
            // The ref call fills ResultingCommutation, which later item switches reuse when
            // building the referent kit.
            MasterInput = AppSharedData.ResMan
                .EngageInput(InputDataType.Eeg, EngageInputMode.Auto, true,
                ref a, ref ResultingCommutation);
			// Layers must exist before the compound and the editor receive the resource manager
			// and before the electrode space is updated.
			headControl.CreateLayers_();
            head_compound.SetResourceManager(AppSharedData.ResMan);
            PairEditor.SetResourceManager(AppSharedData.ResMan);

            // Must follow SetResourceManager and come before UpdateUIDItemsAttributes, which walks
            // the space built here.
            UpdateElectrodeSpace();
            try {
                ControlsUpdating = true;

                this.SuspendLayout();
                // The checkbox is the inverse of ShowAllUIDs: checked means hide unavailable
                // channels. It is set while ControlsUpdating is true so the change handler does
                // not react.
                AppSharedData.ResMan.ShowAllUIDs = AppSharedData.conf.SysPar.PairsShowAllChannels;
                checkBoxShowAllChannels.Enabled = AppSharedData.ResMan.IsDevicePresentOrInputSecured && AppSharedData.ResMan.ShowAllUIDsSupported;
                checkBoxShowAllChannels.Checked = !AppSharedData.ResMan.ShowAllUIDs;
                // On entry the kit comes with its reference states already applied; switching sets
                // later uses GetCurrentReferentKit with ResultingCommutation instead.
                ReferentKitEx refKit = AppSharedData.ResMan.GetCurrentReferentKitWithRefStates();
                UpdateUIDItemsAttributes(refKit);
                // With no current set both grid and head are loaded read-only with
                // GridEditMode.Nothing.
                if (li.CurrentItem != null) {
                    const GridEditMode JointEditModeFlags = GridEditMode.All;
                    PairEditor.Load(li.CurrentItem, JointEditModeFlags);
                    headControl.UdpateInteractionLevel(li.CurrentItem, JointEditModeFlags);
                } else {
                    PairEditor.Load(null, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);                    
                }
                // Activated only after the grid and head are loaded, so it starts with the current
                // set's connections; DeativateControl in BeforePageLeave is its counterpart.
                head_compound.ActivateControl();
                // The layout pass reads connections back from the grid, so it has to follow
                // PairEditor.Load.
                UpdateLayout(UpdateLayoutMode.All);
            } finally {
                this.ResumeLayout(false);
                ControlsUpdating = false;
            }            
            // Buttons are refreshed after ControlsUpdating is cleared so they reflect the loaded
            // editor state.
            UpdateButtons();
        }

        /// <summary>
        /// The gallery item width is applied here, after entry, rather than in BeforePageEnter, and
        /// the buttons are refreshed a second time.
        /// </summary>
        public override void AfterPageEnter() {
            GalleryExt.SetGalleryItemWidth(galleryPairs);
            UpdateButtons();
        }

        /// <summary>
        /// A head edit in progress is cancelled, while a grid edit is committed. The order keeps
        /// the grid from receiving a half-made connection.
        /// </summary>
        public override void BeforePageLeave() {
            if (head_compound != null) {
                head_compound.CancelEditing();
                head_compound.DeativateControl();
            }
            if (PairEditor != null)
                PairEditor.CommitEditing();
        }

        /// <summary>
        /// Runs when the dialog saves its settings. It writes the current set back into the
        /// library, stores the checkbox preference and widens the update scope.
        /// </summary>
        public override void SaveConfigParameters() {
			// Nothing is written into the library when none is bound, as after SessionOver, or
			// when no set is selected.
			if (li.Library != null && li.CurrentItem != null) {
				// Grid contents are written into the current set before it becomes both the
				// library's in and out item; without this, unsaved grid edits would be lost.
				PairEditor.Extract(li.CurrentItem, 0);
                li.Library.InItem = li.Library.OutItem = li.CurrentItem;
			}
            // The preference is stored as the negation of Checked, which is the value
            // BeforePageEnter copies back into ShowAllUIDs on the next entry.
            if (AppSharedData.ResMan.ShowAllUIDsSupported)
                AppSharedData.conf.SysPar.PairsShowAllChannels = !checkBoxShowAllChannels.Checked;
            // The flags are OR-ed in, so scopes requested by other pages are kept.
            AppSharedData.ComplexUpdateSelectorScope |=
                SelectorScope.AdcInput | SelectorScope.Pairs;
        }

        /// <summary>
        /// Drops head contents and the library reference at the end of the session so the next
        /// InitializePage rebinds them.
        /// </summary>
        public override void SessionOver() {
            if (head_compound != null) {
                head_compound.DestroyContents();
            }
            // With the library cleared, SaveConfigParameters skips its library write until
            // InitializePage binds a library again.
            li.Library = null;
            if (PairEditor != null)
                PairEditor.Clear();
        }

        /// <summary>
        /// SuspendLayout is paired with ResumeLayout in finally, so layout resumes even if scaling
        /// or localizing throws.
        /// </summary>
        public override void TuneView() {
            try {
                SuspendLayout();
                // DPI scaling is applied once per page lifetime, but text and sizes are redone on
                // every call.
                if (!PageScaled) {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }
                // The texts are set before ResizeControls, which sizes the labels and the checkbox
                // to them.
                Localize();
                ResizeControls();
            } finally {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Sizes the page's own labels, checkbox and gallery first, then lets the grid editor and
        /// error list resize their contents.
        /// </summary>
        private void ResizeControls() {
			SizingAndSpacing.SetCheckBoxWidth(checkBoxShowAllChannels);

			// make labels wide and equalize it
			SizingAndSpacing.SetLabelWidth(labelPairsIcon, wide: true);
			SizingAndSpacing.SetLabelWidth(labelPairsShortcut, wide: true);
			SizingAndSpacing.SetLabelWidth(labelPairsName, wide: true);

			// equialize attached controls
			var ctrls1 = new Control[] {
				labelPairsName,
				labelPairsShortcut,
				labelPairsIcon,
			};
			foreach (Elegant.Ui.Label ctrl in ctrls1)
				SizingAndSpacing.SetLabelWidth(ctrl, wide: true);
			// Widths inside the name, shortcut and icon flow panel are equalized against
			// labelPairsName so the three text fields line up.
			SizingAndSpacing.EqualizeControlsWidth(
				flowLayoutPanelMontageNameIcon, labelPairsName, wide: true);

			// Gallery item height is 36 at 100% and scales with the system factor; at 150% it is
			// 54.
			galleryPairs.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);

            // The editor and error list size their own parts after the page's labels are done.
            if (PairEditor != null)
                PairEditor.ResizeControls();
            listBoxErrors.ResizeControls();
        }

        /// <summary>
        /// Replaces every underscore-prefixed designer text and tooltip with a localized string,
        /// then lets the grid editor localize its columns.
        /// </summary>
        private void Localize() {
            labelCaption.Text = Strings.PairsOptionsPage_Caption;

            separatorPairSetList.Text = Strings.PairsOptionsPage_SeparatorLibrary;
            // A separator is invalidated after its Text changes so the new caption is repainted.
            separatorPairSetList.Invalidate();

            separatorPairsList.Text = Strings.PairsOptionsPage_SeparatorDerivations;
            separatorPairsList.Invalidate();

            separatorScheme.Text = Strings.PairsOptionsPage_SeparatorScheme;
            separatorScheme.Invalidate();

            labelPairsName.Text = Strings.ApplicationOptionsDlg_labelName;
            labelPairsIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            labelPairsShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;

            textBoxMontageShortcut.ScreenTip.Text = Strings.PairsOptionsPage_textBoxMontageShortcut_Tip;
            textBoxMontageName.ScreenTip.Text = Strings.PairsOptionsPage_textBoxMontageName_Tip;
            galleryMontageIcon.ScreenTip.Text = Strings.PairsOptionsPage_galleryMontageIcon_Tip;

            checkBoxShowAllChannels.Text = Strings.PairsOptionsPage_CheckBoxOnlyAvailableChannels_Text;
            checkBoxShowAllChannels.ScreenTip.Text = Strings.PairsOptionsPage_checkBoxShowAllChannels_Tip;
            separatorErrors.Text = Strings.ApplicationOptionsDlg_separatorErrorList;

            buttonAddPairSet.ScreenTip.Text = Strings.PairsOptionsPage_buttonAddPairSet_Tip;
            buttonCopyPairSet.ScreenTip.Text = Strings.PairsOptionsPage_buttonCopyPairSet_Tip;
            buttonDownMontage.ScreenTip.Text = Strings.PairsOptionsPage_buttonDownPairSet_Tip;
            buttonUpMontage.ScreenTip.Text = Strings.PairsOptionsPage_buttonUpPairSet_Tip;
            buttonDeleteMontage.ScreenTip.Text = Strings.PairsOptionsPage_buttonDeletePairSet_Tip;

            buttonAddPair.ScreenTip.Text = Strings.PairsOptionsPage_ButtonAddPair_Tip;
            buttonAddAllPairs.ScreenTip.Text = Strings.PairsOptionsPage_ButtonAddAllPairs_Tip;
            buttonUpPair.ScreenTip.Text = Strings.PairsOptionsPage_buttonUpPair_Tip;
            buttonDownPair.ScreenTip.Text = Strings.PairsOptionsPage_buttonDownPair_Tip;
            buttonDeletePair.ScreenTip.Text = Strings.PairsOptionsPage_buttonDeletePair_Tip;

            if (PairEditor != null)
                PairEditor.Localize();
        }

        /// <summary>Сообщаем о начале переключения страниц диалога</summary>
        public override void BeginPageSwitch() {
            // AutoSize on the head control is switched off during page switching and restored
            // afterwards, so it does not resize while pages swap.
            base.BeginPageSwitch();
            if (headControl != null)
                headControl.AutoSize = false;
        }
        
        /// <summary>Сообщаем о завершении переключения страниц диалога</summary>
        public override void EndPageSwitch() {
            base.EndPageSwitch();
            if (headControl != null)
                headControl.AutoSize = true;
        }

        /// <summary>
        /// The grid is flushed into the outgoing set before the library switches items, otherwise
        /// edits to it would be discarded when the next set is loaded.
        /// </summary>
        private void li_BeforeCurrentItemChanged(object sender, EventArgs e) {
            // While interaction is suspended the outgoing set is not written, so any grid edits
            // remain only in the grid.
            if (InteractionSuspended)
                return;
            // At this point li still reports the outgoing set as current, so Extract writes into
            // that set.
            if (li.CurrentItem != null)
                PairEditor.Extract(li.CurrentItem, 0);
        }

        /// <summary>
        /// Reloads the grid and head for the newly selected set, with ControlsUpdating raised, and
        /// refreshes the buttons once it is done.
        /// </summary>
        private void li_AfterCurrentItemChanged(object sender, EventArgs e) {
            if (InteractionSuspended)
                return;
            try {
                ControlsUpdating = true;
                this.SuspendLayout();
                // The head layout is reset before loading the new set so electrode attributes from
                // the previous one do not remain.
                headControl.ResetElectrodeLayout(AppSharedData.ResMan.IsDevicePresentOrInputSecured);

                if (li.CurrentItem != null) {
                    ReferentOverrideFlags overrideFlags =
                        ReferentOverrideFlags.Registered;
                    // Uses the commutation obtained in BeforePageEnter. The referent states are
                    // refreshed from the engaged input before the electrode attributes are
                    // recalculated.
                    ReferentKitEx refKit = AppSharedData.ResMan.
                        GetCurrentReferentKit(ResultingCommutation, overrideFlags);
                    refKit.UpdateREFChannelStates(AppSharedData.ResMan.EngagedInput);
                    UpdateUIDItemsAttributes(refKit);
                    const GridEditMode JointEditModeFlags = GridEditMode.All;
                    // Loading happens after the attributes are recalculated, so the grid and head
                    // see the new set's electrode validity.
                    PairEditor.Load(li.CurrentItem, JointEditModeFlags);
                    headControl.UdpateInteractionLevel(li.CurrentItem, JointEditModeFlags);
                } else {
                    // With no set selected, the grid and head are emptied and locked with
                    // GridEditMode.Nothing, the same as on page entry.
                    PairEditor.Load(null, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);
                }
                this.UpdateLayout(UpdateLayoutMode.All);
            } finally {
                this.ResumeLayout(false);
                ControlsUpdating = false;                
            }
            // Called outside the try block, after ControlsUpdating has been cleared, matching the
            // order used in BeforePageEnter.
            UpdateButtons();
        }

        private void checkBoxOnlyAvailableChannels_CheckedChanged(object sender, EventArgs e) {
            if (InteractionSuspended)
                return;
            // This toggles instead of reading Checked. It relies on Checked and ShowAllUIDs
            // staying opposite, as set on page entry. Only head coordinates need recomputing
            // because the set of shown electrodes changes.
            AppSharedData.ResMan.ShowAllUIDs = !AppSharedData.ResMan.ShowAllUIDs;
            UpdateLayout(UpdateLayoutMode.HeadCoords);
        }

        private void listBoxErrors_SelectionChanged(object sender, EventArgs e) {
            if (InteractionSuspended)
                return;
            if (listBoxErrors.SelectedItem != null) {
                GridError gridError = listBoxErrors.SelectedItem as GridError;
                // Selecting an error selects the grid rows it refers to.
                PairEditor.SetSelectedByError(gridError.Indices);
            }
        }

        private void buttonAddAllPairs_Click(object sender, EventArgs e) {
            AddAllPairs();
        }

        /// <summary>
        /// Maps one grid change to the smallest set of updates: layout flags for head and errors, a
        /// grid repaint and a button refresh.
        /// </summary>
        private void OnGridChanged(object sender, GridChangedEventArgs e) {
            if (InteractionSuspended)
                return;

            // Three accumulators collect the work; each test below only adds to them, so several
            // tests can contribute for one event.
            UpdateLayoutMode update_mode = UpdateLayoutMode.None;
            bool updateTooSheetState = false;
            bool updateLibZoomState = false;
            // IncorrectCurrent and ChangedByUser are matched exactly, while ChangedCount is tested
            // as a bit. A level carrying the count bit plus others still triggers a full refresh
            // and marks the entry count as changed.
            if (e.Level == GlobalGridChangeLevel.IncorrectCurrent) {
                // A change of the current row redraws only the head and the buttons; the error
                // list is left as it is.
                update_mode |= UpdateLayoutMode.Head;
                updateTooSheetState = true;
            }
            // A user change refreshes the head and the errors but not the highlights.
            if (e.Level == GlobalGridChangeLevel.ChangedByUser) {
                update_mode |= UpdateLayoutMode.Head;
                update_mode |= UpdateLayoutMode.JointErrors;             
                updateTooSheetState = true;
            }
            // For example, a Level of ChangedCount alone produces JointErrors, JointHighlights and
            // Head, a grid repaint, a button refresh and one LibraryItemEntriesCountChanged
            // notice.
            if ((e.Level & GlobalGridChangeLevel.ChangedCount) > 0) {
                update_mode |= UpdateLayoutMode.JointErrors;
                update_mode |= UpdateLayoutMode.JointHighlights;
                update_mode |= UpdateLayoutMode.Head;
                updateLibZoomState = true;
                updateTooSheetState = true;
                // The base page is told that the number of entries changed; UserOperation below
                // reports LibraryItemEntryParametersChanged instead.
                EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
            }
            // Any user operation marks entry parameters changed. Electrode and referent columns
            // also refresh errors and highlights, ground columns only the head, and bridge flags
            // nothing beyond the grid repaint.
            if (e.Level == GlobalGridChangeLevel.UserOperation) {
                updateLibZoomState = true;
                // RefMode and the two electrode columns lead to the same three flags. Column types
                // not listed add no flags but still count as a parameter change.
                switch (e.ColumnType) {
                    case GridEditorColumnType.RefMode:
                        update_mode |= UpdateLayoutMode.JointErrors;
                        update_mode |= UpdateLayoutMode.JointHighlights;
                        update_mode |= UpdateLayoutMode.Head;
                        break;
                    case GridEditorColumnType.DstUid:
                    case GridEditorColumnType.SrcUid:
                        update_mode |= UpdateLayoutMode.JointErrors;
                        update_mode |= UpdateLayoutMode.JointHighlights;
                        update_mode |= UpdateLayoutMode.Head;
                        break;
                    case GridEditorColumnType.GroundSrcRef:
                    case GridEditorColumnType.GroundSrcResultant:
                    case GridEditorColumnType.GroundSrcAverage:
                        update_mode |= UpdateLayoutMode.Head;
                        break;
                    // A BridgeFlags edit adds no layout flag but still repaints the grid and marks
                    // the parameters changed.
                    case GridEditorColumnType.BridgeFlags:
                        break;
                }
                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }
            // With no flags set, as after a BridgeFlags edit, UpdateLayout returns at once.
            UpdateLayout(update_mode);
            // The grid is repainted when entries or their parameters changed, and the buttons are
            // refreshed when the count or current row changed.
            if (updateLibZoomState) PairEditor.Grid.Invalidate();
            if (updateTooSheetState) UpdateButtons();
        }

        private void buttonAddLead_Click(object sender, EventArgs e) {
            // A new pair starts as FZ against FZ and is inserted at the current grid position.
            PairGridObject desc = PairEditor.GetDefaultObject(UID.FZ, UID.FZ) as PairGridObject;
                        PairEditor.AddObjectAtCurrent(desc);
        }

        private void buttonUpLead_Click(object sender, EventArgs e) {
            PairEditor.MoveSelectedUp();
        }

        private void buttonDownLead_Click(object sender, EventArgs e) {
            PairEditor.MoveSelectedDown();
        }

        private void buttonDeleteLead_Click(object sender, EventArgs e) {
            PairEditor.DeleteAllSelected();
        }

        private void bEnableAll_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// The two ends of a connection drawn on the head become a new grid pair, in
        /// first-then-second order.
        /// </summary>
        private void head_controller_NewConnection(object sender, NewConnectionEventArgs e) {
            PairEditor.AddConnection(e.FirstUID, e.SecondUID, true);
        }

        /// <summary>
        /// The head only forwards the edit. The grid remains the single store of pairs, and
        /// UpdateLayout redraws the head from it.
        /// </summary>
        private void head_controller_EditConnection(object sender, EditConnectionEventArgs e) {
            PairEditor.EditConnections(e.OldUID, e.NewUID, e.Connections);
        }

        /// <summary>
        /// A double click adds pairs and returns without changing the selection. A single click
        /// selects every row that uses the electrode.
        /// </summary>
        private void head_controller_ElectrodeSelected(object sender, ElectrodeSelectedEventArgs e) {
            if (e.DoubleClick) {
                AddAllDependentPairs(e.uidItem);
                return;
            } 
            if (e.uidItem != null)
                PairEditor.SelectRowsWithElectrode(e.uidItem.uid, SelectRowsWithElectrodeMode.Any);
        }

        private void head_controller_ConnectionSelected(object sender, ConnectionSelectedEventArgs e) {
            // A null argument means the head lost its connection selection, so the grid selection
            // is cleared too.
            if (e != null)
                PairEditor.SelectFirstRowWithElectrodes(e.FirstUID, e.SecondUID);
            else
                PairEditor.ClearSelection();
        }

        /// <summary>
        /// Rebuilds the views that depend on the grid. Every branch reads a fresh extraction of the
        /// grid, so callers must load or edit the grid before calling.
        /// </summary>
        private void UpdateLayout(UpdateLayoutMode Mode) {
            // None means there is nothing to refresh, so the grid is not extracted at all.
            if (Mode == UpdateLayoutMode.None)
                return;

            var currentPairSet = new PairSet();
            // The grid is extracted into a temporary set so the page's library item is not touched
            // during layout updates.
            PairEditor.Extract(currentPairSet, 1);
            // GetConnections fills errorjointlist as a side result. The connections feed the head
            // branch and the errors feed the error-list branch; JointAll below is tested as a
            // mask, so any overlapping bit rebuilds the head.
            var errorjointlist = new GridErrorList();
            List<ConnectionDescription> connections =
                PairEditor.GetConnections(errorjointlist);

            //обновляем состояния эклектродов, если они изменилсь; нужно только когда меняется отдельная запись
            if ((Mode & UpdateLayoutMode.JointHighlights) > 0)
                PairEditor.UpdateAllHighlights();

            //обновляем контрол с головой
            if ((Mode & UpdateLayoutMode.JointAll) > 0) {
                //доступные и отображенные на голове электроды
                var allowed_disp = new List<UIDItem>();
                // An electrode is shown when allowed and displayed on the head. Invalid ones are
                // included only while ShowAllUIDs is on.
                foreach (UIDItem item in AppSharedData.ResMan.electrodeSpace) {
                    // For example, an electrode that is allowed and displayed but not valid is
                    // drawn only while ShowAllUIDs is true, which the checkbox toggles.
                    if (item.Allowed && item.DisplayedOnHead)
                        if (item.Valid || AppSharedData.ResMan.ShowAllUIDs)
                            allowed_disp.Add(item);
                }
                // Electrode positions are recomputed only when HeadCoords is set, as the checkbox
                // handler does; other updates keep the current positions.
                bool recompute_coordinates = ((Mode & UpdateLayoutMode.HeadCoords) > 0);
                head_compound.ElectrodesAndConnectionsWasChanged(allowed_disp,
                    connections.AsEnumerable(), recompute_coordinates,
                    AppSharedData.ResMan.GetCommonPolyName());
            }

            //обновляем список ошибок и его видимость
            if ((Mode & UpdateLayoutMode.JointErrors) > 0) {
                // ControlsUpdating is raised while visibility, row span and list contents change,
                // and it is cleared in finally after the forced layout.
                try {
                    ControlsUpdating = true;
                    this.SuspendLayout();
                    tableLayoutPanelMain.SuspendLayout();
                    // The error list and its separator are shown only when there are errors and
                    // highlights are enabled.
                    bool enabled1 = errorjointlist.Count > 0 && PairEditor.HighlighsEnabled;
					listBoxErrors.Visible = separatorErrors.Visible = enabled1;
					// When the list is hidden the head panel spans rows 2 to 4 and takes over the
					// space of the separator and list rows.
					tableLayoutPanelMain.SetRowSpan(panelHeadControl, enabled1 ? 1 : 3);
                    // The list is filled even while hidden, so its contents already match the grid
                    // whenever it is shown again.
                    listBoxErrors.SetGridErrorList(errorjointlist);
                    listBoxErrors.UpdateSelection(errorjointlist);
                } finally {
                    this.ResumeLayout(false);
                    tableLayoutPanelMain.ResumeLayout(false);
                    // Layout is forced after resuming because the row span and visibility changed
                    // while layout was suspended.
                    PerformLayout();
                    tableLayoutPanelMain.PerformLayout();
                    ControlsUpdating = false;                    

                }
            }
        }

        /// <summary>
        /// Обновляет состояние кнопок редактора пар
        /// </summary>
        private void UpdateButtons() {
            // If the editor or grid is missing, all pair buttons are disabled. The copy button is
            // only touched in that case.
            bool init = true;
            if (PairEditor != null && dgvPairs != null) {
                buttonAddPair.Enabled = PairEditor.AddEnabled;
                buttonDeletePair.Enabled = PairEditor.RemoveEnabled;
                buttonUpPair.Enabled = PairEditor.MoveUpEnabled;
                buttonDownPair.Enabled = PairEditor.MoveDownEnabled;
                init = false;
            }

            if (init) {
                buttonAddPair.Enabled = false;
                buttonCopyPair.Enabled = false;
                buttonUpPair.Enabled = false;
                buttonDownPair.Enabled = false;
                buttonDeletePair.Enabled = false;
            }
        }

        /// <summary>
        /// Recomputes the display and validity attributes of every item in the electrode space from
        /// the master input's commutation, its channels and the given referent kit. The head, the
        /// error list and the add-all methods later rely on the resulting flags.
        /// </summary>
        private void UpdateUIDItemsAttributes(ReferentKitEx refKit) {
            // Without a master input the items are not reset either. They keep whatever attributes
            // they had before.
            if (MasterInput == null)
                return;
            // A null electrode space leaves nothing to update.
            if (AppSharedData.ResMan.electrodeSpace != null) {
                foreach (UIDItem item in AppSharedData.ResMan.electrodeSpace) {
                    // Every item is reset first, so no attribute from a previous set or device
                    // carries over; an item that a continue skips below keeps only these defaults.
                    item.SetDefaultAttributes();

                    UID flag = item.uid;
                    // MM and MC are looked up as the left and right mastoid for type, electrode
                    // instance and channel. item.uid itself keeps its original value, and only
                    // flag is remapped.
                    if (flag == UID.MM)
                        flag = UID.LeftMastoid;
                    else if (flag == UID.MC)
                        flag = UID.RightMastoid;
                    // Only EEG and reference types look up a device electrode; any other type
                    // skips the block, keeps deviceElectrode false and so keeps its defaults.
                    UTID type = UIDDefaultsEx.GetType(flag);
                    bool item_grounded = false;
                    bool deviceElectrode = false;
                    if (type == UTID.Electroencephalogram || type == UTID.Reference) {
                        Electrode e = MasterInput.Commutation.GetElectrodeInstance(flag);

                        // 1. Электрод синхронений или просто чистый электрод
                        if (e != null) {
                            // A discarded electrode keeps the default attributes just set. The
                            // rest of the loop is skipped, so deviceElectrode stays false and the
                            // final Invalid/Unregistered marking cannot apply.
                            if (e.State == ElectrodeState.Discard)
                                continue;

                            // Реальные номера от устройства
                            // В интерфейсе АЦП - только активные, потенциально возможные (помеченные изначально как USABLE), отсекаем неактивные
                            // В интерфейсе конвертной - фильтрованные реальные MasterDeviceIndex

                            InputCompositeChannel ch = MasterInput.GetChannel(flag);
                            // complex is decided on the remapped flag, so MM and MC are judged as
                            // the mastoids.
                            bool complex = flag.IsComplex();
                            // The channel's device index wins over the electrode's own. The
                            // electrode index is only the fallback when the master input has no
                            // channel for this electrode.
                            int ws_di = e.DeviceIndex;
                            if (ch != null)
                                ws_di = ch.DeviceIndex;

                            // The resource is looked up by the chosen index. For example, a
                            // channel index of 2 and an electrode index of 0 look up resource 2.
                            IHardwareResource ws = AppSharedData.ResMan.GetAllEngagedResource((int)ws_di);
                            // With no engaged resource at that index the item keeps its defaults
                            // and is not treated as a device electrode.
                            if (ws == null)
                                continue;
                            // 2. Электрод мастера и при этом КОМПЛЕКСНЫЙ электрод
                            if (ch != null) {
                                // Only electrodes that have a master channel get a master device
                                // index, a logical name from the channel and its registered flag.
                                // Complex ones are also forced onto the head and into menus.
                                item.MasterDeviceIndex = AppSharedData.ResMan.GetMasterEngagedResourceIndex((int)ws_di);
                                if (complex) {
                                    item.DisplayedOnHead = true;
                                    item.DisplayedInMenu = true;
                                }
                                item.CommutationLogicalName = ch.Name;
                                item.Registered = ch.Registered != 0;
                                item.Align = ch.Align;
                                // item_grounded is derived only here. Electrodes without a master
                                // channel are never considered grounded, so they can only end up
                                // Invalid, never Unregistered.
                                item_grounded = !item.Registered; // Если не регистрируется - то с высокой вероятностью является заводемыми, в которые заземление входит
                            } else {
                                item.CommutationLogicalName = e.DiscoverName(ws);
                                item.Registered = false;
                                item.Align = GenericAlign.Auto;
                            }
                            // The physical name is discovered from the logical UID on the same
                            // resource whether or not a master channel exists.
                            item.PhysicalName = e.LogicalUID.DiscoverName(ws, UIDNameType.Physical);
                            // Without a physical electrode the item can be neither end of a pair.
                            // Otherwise validity is probed by pairing it with FZ, once as the
                            // first electrode and once as the second.
                            if (e.PhysicalUID != UID.VOID) {
                                // "Analog = true" means that joint (referent event ?!) does not require special algorithm to get channel data, 
                                // just value from referent level
                                LeadJointType jt = MasterInput.GetJointType(flag, UID.FZ, refKit, true, false);
                                LeadJointType jt1 = MasterInput.GetJointType(UID.FZ, flag, refKit, true, false);
                                // For example, when flag-to-FZ is valid but FZ-to-flag is not, the
                                // item can only be the first electrode of a pair and its outlet
                                // mode stays Normal.
                                item.ValidAsPrimary = jt.IsValid();
                                item.ValidAsSecondary = jt1.IsValid();
                            } else {
                                item.ValidAsPrimary = false;
                                item.ValidAsSecondary = false;
                            }

                            // An electrode usable in neither position is marked Unregistered when
                            // it is not registered, otherwise Invalid.
                            if (!item.ValidAsPrimary && !item.ValidAsSecondary) {
                                if (item_grounded)
                                    item.OutletMode = ElectrodeOutLetMode.Unregistered;
                                else
                                    item.OutletMode = ElectrodeOutLetMode.Invalid;
                            }

                            // Switchable electrodes are drawn as composite shapes. Coordinates are
                            // taken from the commutation only for EEG-type electrodes, not
                            // references.
                            item.Shape = item.Switchable ? ElectrodeShape.Composite : ElectrodeShape.Circle;
                            if (type == UTID.Electroencephalogram)
                                item.UpdateCoordinates(e.Coords);

                            // update group info if it is required
                            if (e.GroupID != 0 &&
                                MasterInput.Commutation.GroupManager != null) {
                                // A zero GroupID or a missing group manager skips this; an ID with
                                // no existing group leaves the item without a group glow.
                                ElectrodeGroup grp = MasterInput.Commutation
                                    .GroupManager.GetExistingGroup(e.GroupID);
                                if (grp != null) {
                                    item.SetGlow(ElectrodeGlowMode.Group, grp.GlyphColor.ToColor());
                                }
                            }

                            // Set last in the device branch, so only items that passed every
                            // continue above qualify for the final check.
                            deviceElectrode = true;
                        }
                    }

                    // 3. Электроды, кот. нельзя реализовать
                    // Если все критерии соблюдены для этого электрода, но ему не нашлось реализации его в данном
                    // устройстве, то эти электроды и должны быть помечены как Invalid (устройство может и заработает без него)
                    if (deviceElectrode && item.OutletMode == ElectrodeOutLetMode.Normal && !item.ValidAsPrimary && !item.ValidAsSecondary) {
                        if (item_grounded)
                            item.OutletMode = ElectrodeOutLetMode.Unregistered;
                        else
                            item.OutletMode = ElectrodeOutLetMode.Invalid;
                    }
                }
            }
        }

        /// <summary>показывает состояние параметров монтажа (для использования внешним классом)</summary>
        public bool IsPairSetChanged { get; private set; }

        /// <summary>Сбрасывает состояние изменения параметров монтажей</summary>
        public void ResetPairsetChangedFlag() {
            IsPairSetChanged = false;
        }

        private void OnJointListBoxGetItemParameters(object sender, ErrorListBoxGetItemParametersEventArgs e) {
            // Joint descriptions in error texts are turned off while the input is secured.
            bool enableJointDescription = !AppSharedData.ResMan.IsInputSecured;
            // The numeric error code is cast back to a LeadJointType to build the text, and the
            // device index is passed along.
            e.Text = ((LeadJointType)e.Code).GetPairsErrorDescription(
				e.DeviceIndex, enableJointDescription);
        }

        /// <summary>
        /// Each unordered pair of eligible EEG electrodes is added once, in electrode-space order,
        /// with the earlier electrode first. For example, 19 eligible electrodes give 19·18/2 = 171
        /// pairs.
        /// </summary>
        private void AddAllPairs() {
            // The electrode space is copied to a list so that the two index loops can address it
            // by position.
            List<UIDItem> electrodeItems = AppSharedData.ResMan.electrodeSpace.ToList();
			if (electrodeItems == null)
				return;
			var pairs = new List<PairGridObject>();
			for (int i = 0; i < electrodeItems.Count; i++) {
				UIDItem item_i = electrodeItems[i];
				// Both ends must pass the same four tests. j starts at i + 1, so no electrode is
				// paired with itself and no reversed duplicate is produced.
				if (item_i.Allowed && item_i.DisplayedOnHead && item_i.Valid && item_i.uid.IsEEG()) {
					for (int j = i + 1; j < electrodeItems.Count; j++) {
						UIDItem item_j = electrodeItems[j];
						if (item_j.Allowed && item_j.DisplayedOnHead && item_j.Valid && item_j.uid.IsEEG()) {
							PairGridObject desc = PairEditor.GetDefaultObject(item_i.uid, item_j.uid) as PairGridObject;
							pairs.Add(desc);
						}
					}
				}
			}

			// All generated pairs are handed to the editor in one call rather than one row at a
			// time.
			PairEditor.AddObjectsAtCurrent(pairs);
        }

        /// <summary>
        /// Pairs the double-clicked electrode with every other eligible EEG electrode. The clicked
        /// electrode is always first and is not itself checked for eligibility; 18 other eligible
        /// electrodes give 18 pairs.
        /// </summary>
        private void AddAllDependentPairs(UIDItem item1) {
            List<UIDItem> electrodeItems = AppSharedData.ResMan.electrodeSpace.ToList();
            if (electrodeItems == null)
                return;
            var pairs = new List<PairGridObject>();
            for (int j = 0; j < electrodeItems.Count; j++) {
				UIDItem item_j = electrodeItems[j];
                // The uid comparison leaves out the clicked electrode itself, so no pair joins an
                // electrode to itself.
                if (item_j.uid != item1.uid && item_j.Allowed && item_j.DisplayedOnHead && item_j.Valid && item_j.uid.IsEEG()) {
                    PairGridObject desc = PairEditor.GetDefaultObject(item1.uid, item_j.uid) as PairGridObject;
                    pairs.Add(desc);
                }
			}

			// As in AddAllPairs, the pairs are inserted together at the current grid position.
			PairEditor.AddObjectsAtCurrent(pairs);
        }

        protected override void Dispose(bool disposing) {
            // Only the components container is disposed here; child controls are disposed by the
            // base Control.Dispose.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds a table of five columns and seven rows. The three percent columns, at 22, 21 and
        /// 57, hold the gallery, the grid and the head panel, and the two auto-sized columns
        /// between them hold the set and pair button strips. Row 2 takes the spare height. The grid
        /// spans rows 2 to 4, and the name, shortcut and icon fields sit below the gallery. The
        /// error separator, error list and checkbox fill rows 3 to 5 under the head. Texts that
        /// start with an underscore are replaced by Localize, and the red head panel is made
        /// transparent in SetupHeadController.
        /// </summary>
        private void InitializeComponent() {
            this.moreColorsButton1 = new Elegant.Ui.MoreColorsButton();
            this.button1 = new Elegant.Ui.Button();
            this.button2 = new Elegant.Ui.Button();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.galleryPairs = new GalleryExt();
            this.dgvPairs = new DataGridView();
            this.flowLayoutPanelMontageSideButtons = new FlowLayoutPanel();
            this.flowLayoutPanelLeadSideButtons = new FlowLayoutPanel();
            this.flowLayoutPanelMontageNameIcon = new FlowLayoutPanel();
            this.labelPairsName = new Elegant.Ui.Label();
            this.textBoxMontageName = new Elegant.Ui.TextBox();
            this.labelPairsShortcut = new Elegant.Ui.Label();
            this.textBoxMontageShortcut = new Elegant.Ui.TextBox();
            this.labelPairsIcon = new Elegant.Ui.Label();
            this.galleryMontageIcon = new Controls.ImageDropDownGallery();
            this.panelHeadControl = new Elegant.Ui.Panel();
            this.separatorPairSetList = new Elegant.Ui.Separator();
            this.separatorPairsList = new Elegant.Ui.Separator();
            this.separatorScheme = new Elegant.Ui.Separator();
            this.checkBoxShowAllChannels = new Elegant.Ui.CheckBox();
            this.listBoxErrors = new GridErrorListBox();
            this.separatorErrors = new Elegant.Ui.Separator();
            this.labelCaption = new Elegant.Ui.Label();
            this.buttonAddPairSet = new Elegant.Ui.Button();
            this.buttonAddAllPairs = new Elegant.Ui.Button();
            this.buttonCopyPairSet = new Elegant.Ui.Button();
            this.buttonUpMontage = new Elegant.Ui.Button();
            this.buttonDownMontage = new Elegant.Ui.Button();
            this.buttonDeleteMontage = new Elegant.Ui.Button();
            this.buttonAddPair = new Elegant.Ui.Button();
            this.buttonCopyPair = new Elegant.Ui.Button();
            this.buttonUpPair = new Elegant.Ui.Button();
            this.buttonDownPair = new Elegant.Ui.Button();
            this.buttonDeletePair = new Elegant.Ui.Button();
            this.pbChannelsTable = new Elegant.Ui.PictureBox();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPairs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPairs.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPairs)).BeginInit();
            this.flowLayoutPanelMontageSideButtons.SuspendLayout();
            this.flowLayoutPanelLeadSideButtons.SuspendLayout();
            this.flowLayoutPanelMontageNameIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // moreColorsButton1
            // 
            this.moreColorsButton1.Id = "4b1ac783-efee-4e47-80e3-5f7f400aeb24";
            this.moreColorsButton1.Location = new Point(0, 0);
            this.moreColorsButton1.Name = "moreColorsButton1";
            this.moreColorsButton1.Size = new Size(0, 0);
            this.moreColorsButton1.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.Id = "6e30a99d-30b9-47ac-b58f-8c20bdedaeca";
            this.button1.Location = new Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Ушной референт";
            // 
            // button2
            // 
            this.button2.Id = "ea2e7619-a068-4c9a-8d3e-3fc234f06dcf";
            this.button2.Location = new Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new Size(75, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "Усредненный референт";
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 5;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 22F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 57F));
            this.tableLayoutPanelMain.Controls.Add(this.galleryPairs, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.dgvPairs, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMontageSideButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelLeadSideButtons, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMontageNameIcon, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.panelHeadControl, 4, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorPairSetList, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorPairsList, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorScheme, 4, 1);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxShowAllChannels, 4, 5);
            this.tableLayoutPanelMain.Controls.Add(this.listBoxErrors, 4, 4);
            this.tableLayoutPanelMain.Controls.Add(this.separatorErrors, 4, 3);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new Point(0, 0);
            this.tableLayoutPanelMain.Margin = new Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 7;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new Size(845, 655);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // galleryPairs
            // 
            this.galleryPairs.AutoScrollMinSize = new Size(0, 0);
            this.galleryPairs.Dock = DockStyle.Fill;
            this.galleryPairs.ExpandButtonVisible = false;
            this.galleryPairs.Id = "a569df01-3e43-43d0-a429-68d4d89a386a";
            this.galleryPairs.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryPairs.ItemHeight = 40;
            this.galleryPairs.ItemWidth = 40;
            this.galleryPairs.Location = new Point(28, 78);
            this.galleryPairs.Margin = new Padding(28, 0, 0, 7);
            this.galleryPairs.MaximumItemsInRowCount = 1;
            this.galleryPairs.MinimumItemsInRowCount = 1;
            this.galleryPairs.MinimumSize = new Size(100, 0);
            this.galleryPairs.Name = "galleryPairs";
            this.galleryPairs.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPairs.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryPairs.Popup.RedirectKeyboardInputToChild = false;
            this.galleryPairs.Popup.Size = new Size(100, 100);
            this.galleryPairs.Size = new Size(205, 422);
            this.galleryPairs.TabIndex = 0;
            // 
            // dgvPairs
            // 
            this.dgvPairs.AllowUserToAddRows = false;
            this.dgvPairs.AllowUserToDeleteRows = false;
            this.dgvPairs.AllowUserToResizeColumns = false;
            this.dgvPairs.AllowUserToResizeRows = false;
            this.dgvPairs.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvPairs.BackgroundColor = Color.White;
            this.dgvPairs.BorderStyle = BorderStyle.Fixed3D;
            this.dgvPairs.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.dgvPairs.ColumnHeadersHeight = 25;
            this.dgvPairs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvPairs.Dock = DockStyle.Fill;
            this.dgvPairs.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvPairs.GridColor = Color.LightGray;
            this.dgvPairs.Location = new Point(294, 78);
            this.dgvPairs.Margin = new Padding(28, 0, 0, 7);
            this.dgvPairs.Name = "dgvPairs";
            this.dgvPairs.RowHeadersVisible = false;
            this.dgvPairs.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tableLayoutPanelMain.SetRowSpan(this.dgvPairs, 3);
            this.dgvPairs.ScrollBars = ScrollBars.Vertical;
            this.dgvPairs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvPairs.Size = new Size(166, 514);
            this.dgvPairs.TabIndex = 3;
            // 
            // flowLayoutPanelMontageSideButtons
            // 
            this.flowLayoutPanelMontageSideButtons.AutoSize = true;
            this.flowLayoutPanelMontageSideButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonAddPairSet);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonCopyPairSet);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonUpMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDownMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDeleteMontage);
            this.flowLayoutPanelMontageSideButtons.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanelMontageSideButtons.Location = new Point(238, 92);
            this.flowLayoutPanelMontageSideButtons.Margin = new Padding(5, 14, 0, 0);
            this.flowLayoutPanelMontageSideButtons.Name = "flowLayoutPanelMontageSideButtons";
            this.flowLayoutPanelMontageSideButtons.Size = new Size(28, 165);
            this.flowLayoutPanelMontageSideButtons.TabIndex = 1;
            // 
            // flowLayoutPanelLeadSideButtons
            // 
            this.flowLayoutPanelLeadSideButtons.AutoSize = true;
            this.flowLayoutPanelLeadSideButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonAddPair);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonAddAllPairs);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonCopyPair);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonUpPair);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonDownPair);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonDeletePair);
            this.flowLayoutPanelLeadSideButtons.FlowDirection = FlowDirection.TopDown;
            this.flowLayoutPanelLeadSideButtons.Location = new Point(465, 92);
            this.flowLayoutPanelLeadSideButtons.Margin = new Padding(5, 14, 0, 0);
            this.flowLayoutPanelLeadSideButtons.Name = "flowLayoutPanelLeadSideButtons";
            this.flowLayoutPanelLeadSideButtons.Size = new Size(28, 200);
            this.flowLayoutPanelLeadSideButtons.TabIndex = 4;
            // 
            // flowLayoutPanelMontageNameIcon
            // 
            this.flowLayoutPanelMontageNameIcon.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelMontageNameIcon, 2);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelPairsName);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.textBoxMontageName);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelPairsShortcut);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.textBoxMontageShortcut);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelPairsIcon);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.galleryMontageIcon);
            this.flowLayoutPanelMontageNameIcon.Dock = DockStyle.Fill;
            this.flowLayoutPanelMontageNameIcon.Location = new Point(28, 507);
            this.flowLayoutPanelMontageNameIcon.Margin = new Padding(28, 0, 0, 10);
            this.flowLayoutPanelMontageNameIcon.Name = "flowLayoutPanelMontageNameIcon";
            this.flowLayoutPanelMontageNameIcon.Padding = new Padding(1, 0, 1, 0);
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelMontageNameIcon, 3);
            this.flowLayoutPanelMontageNameIcon.Size = new Size(238, 110);
            this.flowLayoutPanelMontageNameIcon.TabIndex = 2;
            // 
            // labelPairsName
            // 
            this.labelPairsName.AutoSize = false;
            this.labelPairsName.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelPairsName.Location = new Point(1, 0);
            this.labelPairsName.Margin = new Padding(0, 0, 3, 0);
            this.labelPairsName.Name = "labelPairsName";
            this.labelPairsName.Size = new Size(40, 23);
            this.labelPairsName.TabIndex = 0;
            this.labelPairsName.Text = "_Name";
            this.labelPairsName.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // textBoxMontageName
            // 
            this.flowLayoutPanelMontageNameIcon.SetFlowBreak(this.textBoxMontageName, true);
            this.textBoxMontageName.Id = "f6a9db09-2fd3-4dcc-873c-f925faa0a532";
            this.textBoxMontageName.Location = new Point(44, 0);
            this.textBoxMontageName.Margin = new Padding(0, 0, 20, 4);
            this.textBoxMontageName.MaximumSize = new Size(141, 0);
            this.textBoxMontageName.Name = "textBoxMontageName";
            this.textBoxMontageName.Size = new Size(120, 23);
            this.textBoxMontageName.TabIndex = 0;
            this.textBoxMontageName.TextEditorWidth = 114;
            // 
            // labelPairsShortcut
            // 
            this.labelPairsShortcut.AutoSize = false;
            this.labelPairsShortcut.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelPairsShortcut.Location = new Point(1, 27);
            this.labelPairsShortcut.Margin = new Padding(0, 0, 3, 0);
            this.labelPairsShortcut.Name = "labelPairsShortcut";
            this.labelPairsShortcut.Size = new Size(50, 23);
            this.labelPairsShortcut.TabIndex = 5;
            this.labelPairsShortcut.Text = "_Shortcut";
            this.labelPairsShortcut.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // textBoxMontageShortcut
            // 
            this.textBoxMontageShortcut.AcceptsReturn = true;
            this.textBoxMontageShortcut.AcceptsTab = true;
            this.flowLayoutPanelMontageNameIcon.SetFlowBreak(this.textBoxMontageShortcut, true);
            this.textBoxMontageShortcut.Id = "e60f815f-ee64-4e61-a29a-ac152059ebc3";
            this.textBoxMontageShortcut.Location = new Point(54, 27);
            this.textBoxMontageShortcut.Margin = new Padding(0, 0, 20, 4);
            this.textBoxMontageShortcut.MaximumSize = new Size(141, 0);
            this.textBoxMontageShortcut.Name = "textBoxMontageShortcut";
            this.textBoxMontageShortcut.Size = new Size(120, 23);
            this.textBoxMontageShortcut.TabIndex = 1;
            this.textBoxMontageShortcut.TextEditorWidth = 114;
            this.textBoxMontageShortcut.WordWrap = false;
            // 
            // labelPairsIcon
            // 
            this.labelPairsIcon.AutoSize = false;
            this.labelPairsIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelPairsIcon.Location = new Point(1, 54);
            this.labelPairsIcon.Margin = new Padding(0, 0, 3, 0);
            this.labelPairsIcon.Name = "labelPairsIcon";
            this.labelPairsIcon.Size = new Size(27, 23);
            this.labelPairsIcon.TabIndex = 2;
            this.labelPairsIcon.Text = "_Icon";
            this.labelPairsIcon.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // galleryMontageIcon
            // 
            this.galleryMontageIcon.AutoScrollMinSize = new Size(0, 0);
            this.galleryMontageIcon.DefaultPreferedSizeMode = true;
            this.galleryMontageIcon.DisableInactiveTextStyle = false;
            this.galleryMontageIcon.DrawHeaderFromSelected = true;
            this.galleryMontageIcon.DrawItemInfoInHeader = true;
            this.galleryMontageIcon.ExpandButtonVisible = false;
            this.galleryMontageIcon.ExpandedLayout = false;
            this.galleryMontageIcon.HeaderImage = null;
            this.galleryMontageIcon.HeaderText = null;
            this.galleryMontageIcon.Id = "993b1ba6-ac20-4894-9d05-ed77e8a385e8";
            this.galleryMontageIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryMontageIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryMontageIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryMontageIcon.ItemHeight = 40;
            this.galleryMontageIcon.ItemWidth = 40;
            this.galleryMontageIcon.Location = new Point(31, 54);
            this.galleryMontageIcon.MaximumItemsInRowCount = 6;
            this.galleryMontageIcon.MaxInRibbonTextLength = 100;
            this.galleryMontageIcon.MinimumItemsInRowCount = 6;
            this.galleryMontageIcon.Name = "galleryMontageIcon";
            this.galleryMontageIcon.Popup.Font = new Font("Segoe UI", 9F);
            this.galleryMontageIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryMontageIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryMontageIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryMontageIcon.Popup.Size = new Size(100, 100);
            this.galleryMontageIcon.PopupMaximumItemsInRowCount = 6;
            this.galleryMontageIcon.PopupMinimumItemsInRowCount = 6;
            this.galleryMontageIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryMontageIcon.ScaleBounds = false;
            this.galleryMontageIcon.ScaleItemsBounds = true;
            this.galleryMontageIcon.SelectedIsNullImage = null;
            this.galleryMontageIcon.SelectedIsNullText = null;
            this.galleryMontageIcon.Size = new Size(52, 40);
            this.galleryMontageIcon.TabIndex = 2;
            this.galleryMontageIcon.UseMnemonic = false;
            // 
            // panelHeadControl
            // 
            this.panelHeadControl.BackColor = Color.Red;
            this.panelHeadControl.Dock = DockStyle.Fill;
            this.panelHeadControl.Location = new Point(507, 78);
            this.panelHeadControl.Margin = new Padding(14, 0, 14, 7);
            this.panelHeadControl.Name = "panelHeadControl";
            this.panelHeadControl.Size = new Size(324, 422);
            this.panelHeadControl.TabIndex = 20;
            this.panelHeadControl.TabStop = false;
            this.panelHeadControl.Text = "panel1";
            this.panelHeadControl.UseVisualThemeForBackground = false;
            this.panelHeadControl.UseVisualThemeForForeground = false;
            // 
            // separatorPairSetList
            // 
            this.separatorPairSetList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorPairSetList, 2);
            this.separatorPairSetList.Dock = DockStyle.Fill;
            this.separatorPairSetList.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.separatorPairSetList.Id = "436dd034-a41c-411c-84e9-f277047d73bf";
            this.separatorPairSetList.Location = new Point(14, 49);
            this.separatorPairSetList.Margin = new Padding(14, 0, 0, 7);
            this.separatorPairSetList.Name = "separatorPairSetList";
            this.separatorPairSetList.Padding = new Padding(5, 0, 0, 0);
            this.separatorPairSetList.Size = new Size(252, 22);
            this.separatorPairSetList.TabIndex = 114;
            this.separatorPairSetList.Text = "_Pairs Library";
            // 
            // separatorPairsList
            // 
            this.separatorPairsList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorPairsList, 2);
            this.separatorPairsList.Dock = DockStyle.Fill;
            this.separatorPairsList.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.separatorPairsList.Id = "a83d2f4a-5132-4bf2-bd69-17186e3a6aca";
            this.separatorPairsList.Location = new Point(280, 49);
            this.separatorPairsList.Margin = new Padding(14, 0, 0, 7);
            this.separatorPairsList.Name = "separatorPairsList";
            this.separatorPairsList.Padding = new Padding(5, 0, 0, 0);
            this.separatorPairsList.Size = new Size(213, 22);
            this.separatorPairsList.TabIndex = 114;
            this.separatorPairsList.Text = "_Pairs List";
            // 
            // separatorScheme
            // 
            this.separatorScheme.AutoSize = false;
            this.separatorScheme.Dock = DockStyle.Top;
            this.separatorScheme.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.separatorScheme.Id = "8bc30da7-c3ea-41d5-86a2-f7b9b4ad5910";
            this.separatorScheme.Location = new Point(507, 49);
            this.separatorScheme.Margin = new Padding(14, 0, 14, 7);
            this.separatorScheme.Name = "separatorScheme";
            this.separatorScheme.Padding = new Padding(5, 0, 0, 0);
            this.separatorScheme.Size = new Size(324, 22);
            this.separatorScheme.TabIndex = 114;
            this.separatorScheme.Text = "_Scheme";
            // 
            // checkBoxShowAllChannels
            // 
            this.checkBoxShowAllChannels.AutoEllipsis = true;
            this.checkBoxShowAllChannels.Dock = DockStyle.Right;
            this.checkBoxShowAllChannels.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxShowAllChannels.Id = "6a89b2dd-a5f3-4c52-af08-32e294789c1c";
            this.checkBoxShowAllChannels.Location = new Point(671, 599);
            this.checkBoxShowAllChannels.Margin = new Padding(14, 0, 14, 0);
            this.checkBoxShowAllChannels.Name = "checkBoxShowAllChannels";
            this.checkBoxShowAllChannels.Size = new Size(160, 28);
            this.checkBoxShowAllChannels.TabIndex = 6;
            this.checkBoxShowAllChannels.Text = "_Hide unavailable channels";
            this.checkBoxShowAllChannels.WordWrap = true;
            this.checkBoxShowAllChannels.CheckedChanged += new EventHandler(this.checkBoxOnlyAvailableChannels_CheckedChanged);
            // 
            // listBoxErrors
            // 
            this.listBoxErrors.AutoScroll = true;
            this.listBoxErrors.Dock = DockStyle.Fill;
            this.listBoxErrors.FormattingEnabled = false;
            this.listBoxErrors.Id = "8c95291a-d70d-4544-8d4b-6570e18bc62e";
            this.listBoxErrors.ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.OwnerDrawFixed;
            this.listBoxErrors.Items.AddRange(new object[] {
            "111111111111111111111111111111111",
            "33333333333333333333333333333",
            "555555555555555555555555555555555",
            "66666666666666666666666666666",
            "7777777777777777777777777777777777777777777777777777"});
            this.listBoxErrors.Location = new Point(521, 536);
            this.listBoxErrors.Margin = new Padding(28, 0, 14, 7);
            this.listBoxErrors.MultipleSelection = true;
            this.listBoxErrors.Name = "listBoxErrors";
            this.listBoxErrors.Size = new Size(310, 56);
            this.listBoxErrors.TabIndex = 5;
            this.listBoxErrors.Text = "listBox1";
            this.listBoxErrors.UserDefinedFixedHeight = 18;
            this.listBoxErrors.SelectionChanged += new EventHandler(this.listBoxErrors_SelectionChanged);
            // 
            // separatorErrors
            // 
            this.separatorErrors.AutoSize = false;
            this.separatorErrors.Dock = DockStyle.Top;
            this.separatorErrors.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.separatorErrors.Id = "8bb1d3ac-2cf3-4399-b0e1-1afba4713815";
            this.separatorErrors.Location = new Point(507, 507);
            this.separatorErrors.Margin = new Padding(14, 0, 14, 7);
            this.separatorErrors.Name = "separatorErrors";
            this.separatorErrors.Padding = new Padding(5, 0, 0, 0);
            this.separatorErrors.Size = new Size(324, 22);
            this.separatorErrors.TabIndex = 116;
            this.separatorErrors.Text = "_Errors";
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 5);
            this.labelCaption.Dock = DockStyle.Top;
            this.labelCaption.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = Color.FromArgb(0, 51, 153);
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new Point(0, 0);
            this.labelCaption.Margin = new Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new Padding(25, 5, 0, 5);
            this.labelCaption.Size = new Size(845, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.OptionsPagePairs_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "_Pairs library";
            this.labelCaption.TextAlignment = ContentAlignment.MiddleLeft;
            // 
            // buttonAddPairSet
            // 
            this.buttonAddPairSet.Id = "9b420b22-8c51-4fd7-a5a6-0762a50ac144";
            this.buttonAddPairSet.Location = new Point(0, 0);
            this.buttonAddPairSet.Name = "buttonAddPairSet";
            this.buttonAddPairSet.Size = new Size(28, 28);
            this.buttonAddPairSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddPairSet.TabIndex = 0;
            // 
            // buttonAddAllPairs
            // 
            this.buttonAddAllPairs.Id = "dcd4aa3e-c71f-4400-9c0c-74d314c62225";
            this.buttonAddAllPairs.Location = new Point(0, 35);
            this.buttonAddAllPairs.Margin = new Padding(0, 7, 0, 0);
            this.buttonAddAllPairs.Name = "buttonAddAllPairs";
            this.buttonAddAllPairs.Size = new Size(28, 28);
            this.buttonAddAllPairs.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemAddFull_16)});
            this.buttonAddAllPairs.TabIndex = 0;
            this.buttonAddAllPairs.Click += new EventHandler(this.buttonAddAllPairs_Click);
            // 
            // buttonCopyPairSet
            // 
            this.buttonCopyPairSet.Id = "229c20d6-c7ae-4534-b124-f16fa169072d";
            this.buttonCopyPairSet.Location = new Point(2, 35);
            this.buttonCopyPairSet.Margin = new Padding(2, 7, 0, 0);
            this.buttonCopyPairSet.Name = "buttonCopyPairSet";
            this.buttonCopyPairSet.Size = new Size(24, 24);
            this.buttonCopyPairSet.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyPairSet.TabIndex = 1;
            // 
            // buttonUpMontage
            // 
            this.buttonUpMontage.Id = "3231bd5a-f5bf-423c-9b29-bedc40fd16a2";
            this.buttonUpMontage.Location = new Point(2, 73);
            this.buttonUpMontage.Margin = new Padding(2, 14, 0, 0);
            this.buttonUpMontage.Name = "buttonUpMontage";
            this.buttonUpMontage.Size = new Size(24, 24);
            this.buttonUpMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemUp_16)});
            this.buttonUpMontage.TabIndex = 2;
            // 
            // buttonDownMontage
            // 
            this.buttonDownMontage.Id = "80953b1e-3ca6-4f79-80db-ecbd1ea89c1f";
            this.buttonDownMontage.Location = new Point(2, 104);
            this.buttonDownMontage.Margin = new Padding(2, 7, 0, 0);
            this.buttonDownMontage.Name = "buttonDownMontage";
            this.buttonDownMontage.Size = new Size(24, 24);
            this.buttonDownMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemDown_16)});
            this.buttonDownMontage.TabIndex = 3;
            // 
            // buttonDeleteMontage
            // 
            this.flowLayoutPanelMontageSideButtons.SetFlowBreak(this.buttonDeleteMontage, true);
            this.buttonDeleteMontage.Id = "15d03ae3-026c-4039-afc9-eb045973c138";
            this.buttonDeleteMontage.Location = new Point(2, 142);
            this.buttonDeleteMontage.Margin = new Padding(2, 14, 0, 0);
            this.buttonDeleteMontage.Name = "buttonDeleteMontage";
            this.buttonDeleteMontage.Padding = new Padding(3);
            this.buttonDeleteMontage.Size = new Size(23, 23);
            this.buttonDeleteMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteMontage.TabIndex = 4;
            // 
            // buttonAddPair
            // 
            this.buttonAddPair.Id = "5f37aa91-20a5-42bd-b561-ef0500abcdb7";
            this.buttonAddPair.Location = new Point(0, 0);
            this.buttonAddPair.Name = "buttonAddPair";
            this.buttonAddPair.Size = new Size(28, 28);
            this.buttonAddPair.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddPair.TabIndex = 0;
            this.buttonAddPair.Click += new EventHandler(this.buttonAddLead_Click);
            // 
            // buttonCopyPair
            // 
            this.buttonCopyPair.Id = "43667f07-a16f-40ed-b8c7-3e49d3d370a0";
            this.buttonCopyPair.Location = new Point(2, 70);
            this.buttonCopyPair.Margin = new Padding(2, 7, 0, 0);
            this.buttonCopyPair.Name = "buttonCopyPair";
            this.buttonCopyPair.Size = new Size(24, 24);
            this.buttonCopyPair.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyPair.TabIndex = 1;
            this.buttonCopyPair.Visible = false;
            // 
            // buttonUpPair
            // 
            this.buttonUpPair.Id = "ad976b34-87d5-41e7-80b4-4b76061ebd96";
            this.buttonUpPair.Location = new Point(2, 108);
            this.buttonUpPair.Margin = new Padding(2, 14, 0, 0);
            this.buttonUpPair.Name = "buttonUpPair";
            this.buttonUpPair.Size = new Size(24, 24);
            this.buttonUpPair.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemUp_16)});
            this.buttonUpPair.TabIndex = 2;
            this.buttonUpPair.Click += new EventHandler(this.buttonUpLead_Click);
            // 
            // buttonDownPair
            // 
            this.buttonDownPair.DescriptionToTextSpace = 0;
            this.buttonDownPair.Id = "570f2217-f76d-46c5-b492-e5f8adf293d3";
            this.buttonDownPair.Location = new Point(2, 139);
            this.buttonDownPair.Margin = new Padding(2, 7, 0, 0);
            this.buttonDownPair.Name = "buttonDownPair";
            this.buttonDownPair.Size = new Size(24, 24);
            this.buttonDownPair.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemDown_16)});
            this.buttonDownPair.TabIndex = 3;
            this.buttonDownPair.Click += new EventHandler(this.buttonDownLead_Click);
            // 
            // buttonDeletePair
            // 
            this.buttonDeletePair.Id = "eae577d8-f2ba-4066-b97d-544ac7a29228";
            this.buttonDeletePair.Location = new Point(2, 177);
            this.buttonDeletePair.Margin = new Padding(2, 14, 0, 0);
            this.buttonDeletePair.Name = "buttonDeletePair";
            this.buttonDeletePair.Padding = new Padding(3);
            this.buttonDeletePair.Size = new Size(23, 23);
            this.buttonDeletePair.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeletePair.TabIndex = 4;
            this.buttonDeletePair.Click += new EventHandler(this.buttonDeleteLead_Click);
            // 
            // pbChannelsTable
            // 
            this.pbChannelsTable.Location = new Point(0, 0);
            this.pbChannelsTable.Name = "pbChannelsTable";
            this.pbChannelsTable.Size = new Size(100, 50);
            this.pbChannelsTable.TabIndex = 0;
            this.pbChannelsTable.TabStop = false;
            // 
            // PairsOptionsPage
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Name = "PairsOptionsPage";
            this.Size = new Size(845, 655);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPairs.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPairs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPairs)).EndInit();
            this.flowLayoutPanelMontageSideButtons.ResumeLayout(false);
            this.flowLayoutPanelLeadSideButtons.ResumeLayout(false);
            this.flowLayoutPanelMontageNameIcon.ResumeLayout(false);
            this.flowLayoutPanelMontageNameIcon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
