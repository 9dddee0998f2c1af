/*
 * Runs the montage library page of the options dialog. A LibraryInterface ties the montage
 * gallery, the name, shortcut and icon fields and the side buttons to the shared montage library.
 * A LeadGridEditor over dgvLeads holds the derivations of the montage being edited, and a head
 * control shows the same electrodes and connections. InitializePage picks a PageMode from the
 * session and sets the library's rules. BeforePageEnter engages the input, refreshes electrode
 * attributes and loads the current montage into the grid. Grid and head events then meet in
 * UpdateLayout, and SaveConfigParameters writes the montage and the AvW choice back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Essentials.Filtering;

using Ralvidor.EEG9;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Parameters;
using GalleryExtentions = Ralvidor.CommonData.GallerySupport.GalleryExtentions;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Application_Options.LibraryInterface;
using DeviceMode = Ralvidor.EEG9.Managers.GlobalDeviceModeFlags;


namespace Ralvidor.EEG9
{
	partial class MontagesOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Hands the base page the root table that holds every cell of this page.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }

        #region Declarations...
        /// <summary>
        /// Access level of the page; InitializePage derives it from the session, device and
        /// application mode, and ActionAllowed, IsVisibleForMode, GetGridEditMode and
        /// BeforePageEnter's highlight switch all read it.
        /// </summary>
        private enum MontagePageMode
        {
            /// <summary>
            /// Fallback when there is no session or its secure state is none of the handled ones;
            /// every check treats it like free editing.
            /// </summary>
            Unknown,
            FreeState,
            SecuredState,
            Transparent,
            TestSignal,
            DataTransfer,
            ReadOnly
        }
        /// <summary>
        /// Written only by InitializePage, so every later call sees the mode of the last
        /// initialization.
        /// </summary>
        MontagePageMode PageMode = MontagePageMode.Unknown;
        /// <summary>
        /// Built in SetupHeadController and placed in the table cell above panelHeadControl.
        /// </summary>
        Controls.HeadControl_.HeadCaptionControl HeadCaption;
        /// <summary>
        /// Drawing surface for electrodes and connections, docked inside panelHeadControl.
        /// </summary>
        Controls.HeadControl_.HeadControl headControl;
        /// <summary>
        /// Wraps headControl; raises the selection and connection events this page routes into the
        /// lead grid.
        /// </summary>
        Controls.HeadControl_.HeadControlCompound head_compound;
        /// <summary>
        /// Editor over dgvLeads; holds the rows of li.CurrentItem between a Load and the next
        /// Extract.
        /// </summary>
        public LeadGridEditor LeadsEditor;

        /// <summary>
        /// Links the library buttons and galleries to AppSharedData.MontageLib; its CurrentItem is
        /// the montage shown in the grid.
        /// </summary>
        private LibraryInterface<ViewComposite> li;

        /// <summary>
        /// Set by EngageInput in BeforePageEnter; UpdateUIDItemsAttributes does nothing while it is
        /// still null.
        /// </summary>
        InputComposite MasterInput;
        /// <summary>
        /// Filled through a ref argument of EngageInput in BeforePageEnter; may stay null, and the
        /// grid then gets null instead of a clone.
        /// </summary>
        CommutationProfile ResultingCommutation;
        /// <summary>
        /// Refreshed in InitializePage and BeforePageEnter; AvailableForUser passes it to the
        /// montage list's check.
        /// </summary>
        Ralvidor.Hardware.Resource_MultiChannel mainResource;
        
        #endregion
        #region ////---- Constructors and initialization ----////
        /// <summary>
        /// The setup calls keep this order: designer controls first, then the layout patch, then
        /// head, grid editor and library interface, then gallery sources; ProcessControls runs
        /// last, after the setup methods have added their controls. The remap and remove delegates
        /// may be null and go only to the shortcut box wrapper.
        /// </summary>
        internal MontagesOptionsPage(ApplicationOptionsDlg AppOptDlg, ShortсutRemapDelegate<ViewComposite> remap = null, ShortCutRemoveDelegate<ViewComposite> remove = null)
            : base(AppOptDlg, true)
        {
            InitializeComponent();
            // Mono's table sizes its auto-size columns before its percent columns, so a control that
            // spans both gives the auto-size column its whole width, and its scroll area keeps the reach
            // of a right-docked cell from the layout before (the list, the leads and the head would keep a
            // few pixels, the head past the page's edge): the spanning separators and panels take the
            // width of their cells, and the check box keeps to its cell's right side by its anchors.
            foreach (Control spanning in new Control[] { separatorMontageList, separatorDerivationList, flowLayoutPanelMontageNameIcon, flowLayoutPanel2 })
            {
                spanning.AutoSize = false;
                spanning.Width = 0;
            }
            // Fill replaces the designer's Left docking so the AvW row stretches over both spanned
            // cells.
            flowLayoutPanel2.Dock = DockStyle.Fill;
            // Setting Anchor resets the designer's Right docking to None, so the check box keeps
            // its size and sticks to the right and to both edges of its row.
            checkBoxShowValidChannels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            // Must run before InitializePage and BeforePageEnter, which use headControl,
            // head_compound and HeadCaption without null checks.
            SetupHeadController();
            SetupLeadsEditor();
            SetupLibraryInterface(remap, remove);

            SetupGallerySources();
            ProcessControls(this);//инициализация автоподборки параметров размещения и выравнивания контролов в соответствии с их именами
        }

        /// <summary>
        /// Creates the head control in Connections mode, docks it into panelHeadControl, wraps it
        /// in a HeadControlCompound and routes its four events to the grid. Both containers stay
        /// suspended until the finally block, which resumes them with false, so no layout pass runs
        /// here.
        /// </summary>
        private void SetupHeadController()
        {
            try
            {
                tableLayoutPanelMain.SuspendLayout();
                panelHeadControl.SuspendLayout();
                
                headControl = new Controls.HeadControl_.HeadControl(HeadActiveMode.Connections, null, false);
                this.headControl.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                this.headControl.BackColor = System.Drawing.Color.Transparent;
                this.headControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.headControl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
                // Location and Size are overruled by the Fill docking once the panel lays out its
                // child.
                this.headControl.Location = new System.Drawing.Point(570, 110);
                this.headControl.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
                this.headControl.Size = new System.Drawing.Size(419, 594);
                
                panelHeadControl.Controls.Add(this.headControl);
                // Replaces the designer's colored panel background so only the head drawing is
                // visible.
                this.panelHeadControl.BackColor = System.Drawing.Color.Transparent;
                head_compound = new Controls.HeadControl_.HeadControlCompound(headControl);
                // Lets the user edit connections, select electrodes by single or double click,
                // select connections, see highlights and move anchors; all connections are drawn.
                headControl.SetModes(HeadEditMode.EditConnection, HeadSelectMode.ElectrodeDoubleClick
                    | HeadSelectMode.ElectrodeSingleClick
                    | HeadSelectMode.ConnectionSingleClick
                    | HeadSelectMode.Highlight
                    | HeadSelectMode.AnchorMove,
                                HeadConnectionDrawMode.All);
                // Selection on the head becomes row selection in the grid.
                head_compound.EventConnectionSelected += new EventHandler<ConnectionSelectedEventArgs>(head_controller_ConnectionSelected);
                head_compound.EventElectrodeSelected += new EventHandler<ElectrodeSelectedEventArgs>(head_controller_ElectrodeSelected);

                // Drawing or rewiring a connection on the head adds or rewrites grid rows, which
                // then raise OnGridChanged.
                head_compound.EventNewConnection += new EventHandler<NewConnectionEventArgs>(head_controller_NewConnection);
                head_compound.EventEditConnection += new EventHandler<EditConnectionEventArgs>(head_controller_EditConnection);

                HeadCaption = new Controls.HeadControl_.HeadCaptionControl();
                HeadCaption.Dock = System.Windows.Forms.DockStyle.Fill;
                HeadCaption.Margin = new System.Windows.Forms.Padding(16, 0, 14, 0);
                // Column 4, row 2 lies between separatorPreview in row 1 and panelHeadControl in
                // row 3.
                tableLayoutPanelMain.Controls.Add(HeadCaption, 4, 2);
            }
            finally
            {
                panelHeadControl.ResumeLayout(false);
                tableLayoutPanelMain.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Builds the grid editor with the options dialog as host form, then subscribes
        /// OnGridChanged so every grid change refreshes head, errors and buttons; the error list
        /// asks OnJointListBoxGetItemParameters for each item's text.
        /// </summary>
        private void SetupLeadsEditor()
        {
            Form hostOwner = DocumentForm.applicationOptionsDlg;
            LeadsEditor = new LeadGridEditor(dgvLeads, hostOwner);

            LeadsEditor.CreateBinding();
            LeadsEditor.EventGridChanged += new GridChangedEventHandler(OnGridChanged); // подписываем на событие изменение таблицы
            listBoxErrors.EventGetItemParameters += new Ralvidor.EEG9.GridEditor.ErrorListBoxGetItemParametersEventHandler(OnJointListBoxGetItemParameters);

        }

        /// <summary>
        /// The factory lambda makes each new montage with the localized default name, Common status
        /// and thumbnail "Montage01_32", which fits IconPattern: formatting "Montage{0}_32" with
        /// "01" gives that same name. The shortcut box is wrapped so the remap and remove delegates
        /// take part in shortcut edits.
        /// </summary>
        private void SetupLibraryInterface(ShortсutRemapDelegate<ViewComposite> remap, ShortCutRemoveDelegate<ViewComposite> remove)
        {
            li = new LibraryInterface<ViewComposite>(() =>
                      {
                          return new ViewComposite
                                   {Parameters = new LibraryItemParameters {Name = Strings.MontagesOptionsPage_NewMontage, Status = LibraryItemStatus.Common, Thumbnail = "Montage01_32"}};
                      })
                 {
                     ButtonAdd = buttonAddMontage,
                     ButtonCopy = buttonCopyMontage,
                     ButtonSetAsDefault = buttonSetDefault,
                     ButtonDelete = buttonDeleteMontage,
                     ButtonMoveDown = buttonDownMontage,
                     ButtonMoveUp = buttonUpMontage,
                     ButtonExport = buttonExport,
                     ButtonImport = buttonImport,
                     GalleryIcon = galleryMontageIcon,
                     GalleryLibrary = galleryMontages,
                     TextBoxName = textBoxMontageName,
                     TextBoxShortcut = new TextBoxShortcutWrapper<ViewComposite>(textBoxMontageShortcut, remap, remove),
                     IconPattern = "Montage{0}_32",
                     ParentControl = this
                 };

            // Before saves the grid into the outgoing montage and After loads the incoming one, so
            // edits survive switching between montages.
            li.AfterCurrentItemChanged += new EventHandler(li_AfterCurrentItemChanged);
            li.BeforeCurrentItemChanged += new EventHandler(li_BeforeCurrentItemChanged);
        }

        private void SetupGallerySources()
        {
            // Entries are added later, in InitializePage.
            galleryAvW.DataSource = AvWSelectorSource;
            // Tooltips show the text each entry got as its user value when InitializePage built
            // the list.
            galleryAvW.ItemTooltipTextPropertyName = "UserValue";
        }
        #endregion
        #region ////---- Base interface implementation ----////
        /// <summary>
        /// Entries wrap AverageMatrix objects with a display text.
        /// </summary>
        private BindingList<GalleryValue<AverageMatrix>> AvWSelectorSource = new BindingList<GalleryValue<AverageMatrix>>(){AllowNew = true, AllowEdit = true, AllowRemove = true};
        /// <summary>
        /// Defers to the montage list's own rule in MontageEditor mode, given session, engaged
        /// input, main resource and application mode; li.VisibleItems calls it for each montage.
        /// </summary>
        private bool AvailableForUser(ViewComposite view)
        {
            var AppMode = this.AppOptionsDlg.ParentDocForm.ExternalAppMode;
            return Program.MontageList.AvailableForUser(AppSharedData.ResMan.session, AppSharedData.ResMan.EngagedInput,
                                                         view, mainResource, AppMode, MontageLibrary.AvailableForUserMode.MontageEditor);
        }

        /// <summary>
        /// Engages EEG input, works out PageMode, gives the library interface its visibility, flag
        /// and permission rules, fills the AvW list and selects the current montage. PageMode is
        /// decided in steps: secure state first, then a busy device overrides it with TestSignal
        /// and then DataTransfer, then ModelsCatalogue overrides everything. Example: state
        /// InputChange gives FreeState; with a busy device, an active test signal and a started
        /// server it ends as DataTransfer; under ModelsCatalogue it becomes ReadOnly.
        /// </summary>
        public override void InitializePage()
        {
            AppSharedData.ResMan.EngageInput(InputDataType.Eeg, EngageInputMode.Auto, true);

            List<Ralvidor.Hardware.Resource_MultiChannel> engagedMainResources = AppSharedData.ResMan.GetMasterEngagedResources();
            mainResource = AppSharedData.ResMan.GetMainMasterEngagedResource();
            ExternalApplicationMode AppMode = this.AppOptionsDlg.ParentDocForm.ExternalAppMode;

            // Reset on each call so a mode from an earlier call cannot linger when there is no
            // session.
            PageMode = MontagePageMode.Unknown;
            if (AppSharedData.ResMan.session != null)
            {
                // Secure states other than the five listed leave Unknown.
                switch (AppSharedData.ResMan.session.Input.State)
                {
                    case ProcessingSecureState.Checksum:
                    case ProcessingSecureState.Immitator:
                        PageMode = MontagePageMode.SecuredState;
                        break;
                    case ProcessingSecureState.InputChange:
                        PageMode = MontagePageMode.FreeState;
                        break;
                    case ProcessingSecureState.MakeCommutation:
                        PageMode = MontagePageMode.Transparent;
                        break;
                }

                if (Program.DeviceController.IsBusy)
                {
                    if (AppSharedData.ResMan.session.TestSignalActive)
                    {
                        PageMode = MontagePageMode.TestSignal;
                    }

                    // Checked after the test signal, so DataTransfer wins when both hold.
                    if (DataTransfer.isServerStarted)
                    {
                        PageMode = MontagePageMode.DataTransfer;
                    }
                }

            }

            // Applied last, so ReadOnly overrides any session-derived mode.
            if (AppMode == ExternalApplicationMode.ModelsCatalogue)
            {
                PageMode = MontagePageMode.ReadOnly;
            }

            try
            {
                // Held true for the whole setup and reset in finally even if a library call
                // throws.
                ControlsUpdating = true;
                // Read before li.Library is set, from the same shared library.
                ViewComposite currentItem = AppSharedData.MontageLib.InItem as ViewComposite;
                AppSharedData.MontageLib.EmphasizeCurrentItem(currentItem, false);

                li.Library = AppSharedData.MontageLib;
                li.Library.InItem = AppSharedData.MontageLib.InItem;//OK, copy initial data to the new basket, and the following changes will fall there

                // In TestSignal, Transparent and DataTransfer only the library's InItem passes
                // IsVisibleForMode; the user check applies in every mode.
                li.VisibleItems = (view) => this.IsVisibleForMode(view) && this.AvailableForUser(view);

                // Marks the montage whose compact file name equals the configured default montage
                // file; buttonSetDefault changes that setting, so the mark follows it.
                li.GetGalleryValueFlags = item =>
				 	{
				 		var flags = GalleryValueFlags.None;
                        if (item.Parameters.CompactFileName == AppSharedData.conf.InputDefPar.MontageFileName)
				 		{
				 			flags |= GalleryValueFlags.IsDefault;
				 		}
				 		return flags;
				 	};

                // Rules in order: ReadOnly, TestSignal and DataTransfer deny everything; with no
                // item only add, save and rename pass; in Transparent an action passes only up to
                // CREATE_ITEM_COPY; the "devicedefault" service item allows only copy and add;
                // "current" and "bfb" deny every action up to two past CREATE_ITEM_COPY; all else
                // is allowed.
                li.ActionAllowed = (item, action) =>
                    {
                        if (PageMode == MontagePageMode.ReadOnly)
                            return false;

                        if (PageMode == MontagePageMode.TestSignal
                            || PageMode == MontagePageMode.DataTransfer)
                            return false;


                        if (item == null)//Сервисные действия, доступные всегда.
                            if (action == ActionControlElement.ADD_ITEM
                                || action == ActionControlElement.SAVE_ITEM
                                || action == ActionControlElement.SET_NAME)
                                return true;
                            else
                                return false;


                        // Compares by the enum's numeric order, so inserting members into
                        // ActionControlElement changes which actions pass here and in the service
                        // checks below.
                        if (PageMode == MontagePageMode.Transparent)//прозрачный режим с сервсными действиями
                            if (action > ActionControlElement.CREATE_ITEM_COPY)//все действия после копии
                                return false;
                            else
                                return true;


                        if (item.IsService)
                        {
                            if (item.Parameters.ServiceID == "devicedefault")
                            {
                                switch (action)
                                {
                                    case ActionControlElement.CREATE_ITEM_COPY:
                                    case ActionControlElement.ADD_ITEM:
                                        return true;
                                }
                                return false;
                            }
                                
                            else if (item.Parameters.ServiceID == "current")
                            {
                                // Covers CREATE_ITEM_COPY and the next two enum values, whichever
                                // they are.
                                if (action <= ActionControlElement.CREATE_ITEM_COPY + 2)
                                    return false;
                            }
                            else if (item.Parameters.ServiceID == "bfb")
                                if (action <= ActionControlElement.CREATE_ITEM_COPY + 2)
                                    return false;
                                
                        }
                        return true;
                    };
                // The icon gallery is filled before the main gallery environment is built.
                li.PopulateIconsGallery();
                // Builds the montage gallery around InItem, passing the default montage file name
                // so the default entry can be marked.
                li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true, AppSharedData.conf.InputDefPar.MontageFileName);



                // The lambda adds the "empty" service matrix first, labelled with the localized
                // empty text, then each visible service matrix whose ServiceID, lower-cased, is
                // not full, left, right or empty. Matrices without a ServiceID never show.
                // Example: ServiceIDs "Empty", "custom1" and "" yield only the empty entry plus
                // "custom1" under its Name.
                AvWSelectorSource.Populate(
                    () =>
                    {
                        string userValue = null;
                        // Asks for the service item with the listed add flags; when it returns
                        // null the list simply starts with the first eligible matrix.
                        var emptyServiceItem = Program.AverageMatrixList.GetServiceItem("empty", true, true, true, AddItemFlags.Normalize | AddItemFlags.Add | AddItemFlags.Load | AddItemFlags.CheckUniqueName);
                        if (emptyServiceItem != null)
                        {
                            userValue = Strings.MontagesOptionsPage_AvWEmpty;
                            AvWSelectorSource.Add(new GalleryValue<AverageMatrix>(emptyServiceItem, userValue, null, null, null, GalleryValueFlags.Separator));
                        }
                        foreach (var matrix in Program.AverageMatrixList)
                        {
                            // The Invisible bit of the matrix mode hides a matrix even when it has
                            // a ServiceID.
                            if (!String.IsNullOrEmpty(matrix.Parameters.ServiceID) && (matrix.Mode & AverageMatrixMode.Invisible) == 0)
                            {
                                switch (matrix.Parameters.ServiceID.ToLower())
                                {
                                    case "full":
                                    case "left":
                                    case "right":
                                    case "empty":
                                        break;
                                    default:
                                        userValue = matrix.Parameters.Name;
                                        AvWSelectorSource.Add(new GalleryValue<AverageMatrix>(matrix, userValue, null, null, null, GalleryValueFlags.Separator));
                                        break;
                                }
                            }
                        }
                    }, true);


                // Matches by compact file name against WeightedMatrixCompactFileName, the same
                // setting SaveConfigParameters writes back.
                galleryAvW.SelectedItem = AvWSelectorSource.FirstOrDefaultOrFirst(x => x.Value.Parameters.CompactFileName == AppSharedData.conf.SysPar.WeightedMatrixCompactFileName);
                
                // Selected last, once the rules, galleries and AvW list are in place; the `as`
                // cast gives null when InItem is not a ViewComposite, and the later loads handle a
                // null current item.
                li.SetCurrentItem(li.Library.InItem as ViewComposite);
            }
            finally
            {
                ControlsUpdating = false;
            }
        }
        /// <summary>
        /// Builds a type mask of every electrode kind and a subtype mask from the valid
        /// commutation's EEG subtypes, always adding bio and aux subtypes, and has the resource
        /// manager rebuild electrodeSpace from them. UpdateUIDItemsAttributes and UpdateLayout both
        /// read that rebuilt space.
        /// </summary>
        private void UpdateElectrodeSpace()
        {
            UTID types = UTID.Electrode | UTID.MathElectrode | UTID.MathBfbElectrode | UTID.BfbElectrode | UTID.AverageElectrode;
            CommutationElectrodeSystem ce = AppSharedData.ResMan.GetValidCommutationElectrodeSystem(ResultingCommutation);
            
            USTID subtypes = ce.GetEegSubTypes();
            // When any bit of this tested mask is present, three more subtype bits join the mask.
            if ((subtypes & (USTID) 0x10000002) > 0)
                subtypes |= (USTID) 0x01000000 | (USTID) 0x02000000 | (USTID) 0x08000000;
            subtypes |= USTID.eBio;
            subtypes |= USTID.eAux;
            AppSharedData.ResMan.UpdateElectrodeSpace(types, subtypes);
        }

        /// <summary>
        /// Prepares the page for display: takes a montage requested elsewhere, engages the input
        /// (filling MasterInput and ResultingCommutation), binds head and grid to the resource
        /// manager, rebuilds the electrode space, then with layout suspended sets highlighting,
        /// gallery, channel filter and electrode attributes, loads the grid and does a full layout.
        /// UpdateUIDItemsAttributes needs MasterInput and electrodeSpace first, so that order must
        /// stay.
        /// </summary>
        public override void BeforePageEnter(bool Initialization)
        {
            CheckNewCurrentItem();
            CommutationProfile tempProfile = null;
            // Cleared so that when EngageInput produces no commutation the grid gets null rather
            // than a profile from a previous visit.
            ResultingCommutation = null;
            MasterInput =  AppSharedData.ResMan.EngageInput(InputDataType.Eeg, EngageInputMode.Auto, true,
                ref tempProfile, ref ResultingCommutation);
            FilterListOptions filters = AppSharedData.conf.SysPar.GetActiveFiltersOptions();
            if (MasterInput.IsSecured())
                filters = Config.Data.SysPar.GetActiveFiltersOptions((NotchModeInterfaceSelection)AppSharedData.ResMan.session.Parameters.NotchInterfaceMode);

            // Recomputed on every entry from the session and configuration.
            LeadsEditor.FilterCon = ResourceManager.UpdateFilterContainer(AppSharedData.ResMan.session, AppSharedData.conf, false);

            //привязка головы 
            headControl.CreateLayers_();
            // Head and grid get the same resource manager, so both read one electrode space.
            this.head_compound.SetResourceManager(AppSharedData.ResMan);
            this.LeadsEditor.SetResourceManager(AppSharedData.ResMan);

            // Must follow EngageInput, whose commutation it reads.
            this.UpdateElectrodeSpace();
            

            Ralvidor.GARLARAView.GroupGlyphResource.Check(ResultingCommutation);

            List<Ralvidor.Hardware.Resource_MultiChannel> engagedMainResources = AppSharedData.ResMan.GetMasterEngagedResources();
            // Refreshed here because EngageInput has just run again.
            mainResource = AppSharedData.ResMan.GetMainMasterEngagedResource();


            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();

                // Highlights stay off in TestSignal, Transparent and DataTransfer; UpdateLayout
                // shows errors only while highlights are on, so in those modes the error list
                // stays hidden.
                LeadsEditor.HighlighsEnabled = (PageMode != MontagePageMode.TestSignal
                    && PageMode != MontagePageMode.Transparent
                    && PageMode != MontagePageMode.DataTransfer);
                li.UpdateMainGalleryEnvironment(li.CurrentItem, true, true, AppSharedData.conf.InputDefPar.MontageFileName);
                // The stored setting is the opposite of the check box: checked means unavailable
                // channels are hidden.
                AppSharedData.ResMan.ShowAllUIDs = AppSharedData.conf.SysPar.MontageShowAllChannels;
                // Usable only when a device is present or input is secured, and the resource
                // manager supports showing all channels.
                this.checkBoxShowValidChannels.Enabled = AppSharedData.ResMan.IsDevicePresentOrInputSecured && AppSharedData.ResMan.ShowAllUIDsSupported;
                this.checkBoxShowValidChannels.Checked = !AppSharedData.ResMan.ShowAllUIDs;
                // The referent kit is read for the current commutation and its REF channel states
                // updated from the engaged input before electrode attributes use it.
                var refKit_baseLevel = ReferentOverrideFlags.TruncateBaseRef0IfPossible;
                var refKit = AppSharedData.ResMan.GetCurrentReferentKit(ResultingCommutation, refKit_baseLevel);
                refKit.UpdateREFChannelStates(AppSharedData.ResMan.EngagedInput);
                UpdateUIDItemsAttributes(refKit);

                //- calculate the type of the current head
                HeadCaption.SetParameters(AppSharedData.ResMan, refKit, ResultingCommutation, AppSharedData.ResMan.IsInputSecured);

                // The object cast compares references, skipping any == overload of ViewComposite.
                if ((object)li.CurrentItem != null)
                {
                    var gridMode = GetGridEditMode(li.CurrentItem);
                    // A clone is handed to the grid, not ResultingCommutation itself, which
                    // li_AfterCurrentItemChanged reuses for later montages.
                    LeadsEditor.Load(li.CurrentItem, ResultingCommutation != null ? ResultingCommutation.Clone() as CommutationProfile : null, gridMode);
                    headControl.UdpateInteractionLevel(li.CurrentItem, gridMode);
                }
                else
                {
                    LeadsEditor.Load(null, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);
                }
                head_compound.ActivateControl(); //* Должно быть после headControl.UdpateInteractionLevel();
                // All flags: head, connections, highlights and the error list are rebuilt.
                UpdateLayout(UpdateLayoutMode.All);
            }
            finally
            {
                this.ResumeLayout(false);
                ControlsUpdating = false;
                
            }


            // Runs after layout resumes and the grid is loaded, so the lead buttons reflect the
            // loaded rows.
            UpdateButtons();
        }

        public override void AfterPageEnter()
        {
            // Sets the montage gallery's item width once entering is complete.
            GalleryExt.SetGalleryItemWidth(galleryMontages);

            UpdateButtons();
        }

        /// <summary>
        /// Cancels any head edit in progress and commits the grid's pending cell edit, so
        /// SaveConfigParameters extracts committed values.
        /// </summary>
        public override void BeforePageLeave()
        {
            if (head_compound != null)
            {
                head_compound.CancelEditing();
                head_compound.DeativateControl();
            }
            if (LeadsEditor != null)
            {
                LeadsEditor.CommitEditing();
            }
        }

        /// <summary>
        /// Writes the grid into the current montage and makes it both the library's in and out
        /// item, then stores the AvW matrix and the channel filter in the system settings and asks
        /// for the montage selectors to refresh.
        /// </summary>
        public override void SaveConfigParameters()
        {
            if (li != null && li.CurrentItem != null)
            {
                LeadsEditor.Extract(li.CurrentItem, 0);

                // The chained assignment sets OutItem, then InItem, to the same current montage.
                li.Library.InItem = li.Library.OutItem = li.CurrentItem;


            }
            AverageMatrix avw = null;
            if (galleryAvW.SelectedItem != null)
            {
                avw = ((GalleryValue<AverageMatrix>)galleryAvW.SelectedItem).Value;
            }

            
            // Left unchanged when showing all channels is unsupported, since the check box was
            // disabled.
            if (AppSharedData.ResMan.ShowAllUIDsSupported)
                AppSharedData.conf.SysPar.MontageShowAllChannels = !checkBoxShowValidChannels.Checked;
            // An empty name is stored when no AvW entry is selected.
            AppSharedData.conf.SysPar.WeightedMatrixCompactFileName = avw != null ? avw.Parameters.CompactFileName : "";


            // OR-ing keeps scopes that other pages have already requested.
            AppSharedData.ComplexUpdateSelectorScope |= (SelectorScope.MP | SelectorScope.MP_InPD | SelectorScope.MP_InPD_Annot);
        }

        /// <summary>
        /// Для высвобождения переменных, не несущих оригинальную информацию
        /// </summary>
        public override void SessionOver()
        {
            if (head_compound != null)
                head_compound.DestroyContents();
            if (LeadsEditor != null)
            {
                LeadsEditor.Clear();
            }
            // InitializePage sets the library again, so it must run before the page is used after
            // this.
            li.Library = null;
        }

        /// <summary>
        /// Scales to the DPI only once per page through PageScaled, then tunes the head caption,
        /// sets localized texts and only then resizes, because the label widths fit the texts
        /// Localize has just set.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                this.SuspendLayout();

                if (!PageScaled)
                {
					SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }
                if (HeadCaption != null)
                {
                    HeadCaption.TuneView();
                }

                Localize();

                ResizeControls();
            }
            finally
            {
                this.ResumeLayout(false);
                
            }
        }

        /// <summary>
        /// Fits each label to its text, evens out the widths in the name, shortcut and icon panel
        /// using labelMontageName, sizes the check box, and scales the montage gallery row height
        /// from 36. Example: factor 1.25 gives 45; factor 1.75 gives 63, the cast truncating any
        /// fraction.
        /// </summary>
        private void ResizeControls()
        {
            SizingAndSpacing.SetLabelWidth(labelRefAvW, true);
            SizingAndSpacing.SetLabelWidth(labelMontageIcon, true);
            SizingAndSpacing.SetLabelWidth(labelMontageShortcut, true);
            SizingAndSpacing.SetLabelWidth(labelMontageName, true);
   
            Elegant.Ui.Control[] montageConstolLabels = { labelMontageName, labelMontageShortcut, labelMontageIcon };
            foreach (Elegant.Ui.Label l in montageConstolLabels)
			{
			    SizingAndSpacing.SetLabelWidth(l, true);
			}
            SizingAndSpacing.EqualizeControlsWidth(flowLayoutPanelMontageNameIcon, labelMontageName, true);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxShowValidChannels);

            galleryMontages.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);

            if (LeadsEditor != null)
            {
                LeadsEditor.ResizeControls();
            }

            listBoxErrors.ResizeControls();
        }

        /// <summary>
        /// Takes every visible text and screen tip from the string resources; each separator is
        /// invalidated so its new caption is repainted, and the grid editor localizes its own
        /// columns.
        /// </summary>
        private void Localize()
        {
            this.labelCaption.Text = Strings.MontagesOptionsPage_Caption;
            separatorMontageList.Text = Strings.MontagesOptionsPage_SeparatorLibrary;
            separatorMontageList.Invalidate();
            separatorDerivationList.Text = Strings.MontagesOptionsPage_SeparatorDerivations;
            separatorDerivationList.Invalidate();
            separatorPreview.Text = Strings.MontagesOptionsPage_SeparatorScheme;
            separatorPreview.Invalidate();

            labelMontageName.Text = Strings.ApplicationOptionsDlg_labelName;
            textBoxMontageName.ScreenTip.Text = Strings.MontagesOptionsPage_MontageName_Tip;
            labelMontageIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            galleryMontageIcon.ScreenTip.Text = Strings.MontagesOptionsPage_MontageIcon_Tip;
            labelMontageShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;
            textBoxMontageShortcut.ScreenTip.Text = Strings.MontagesOptionsPage_MontageShortcut_Tip;

            checkBoxShowValidChannels.Text = Strings.MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Text;

            checkBoxShowValidChannels.ScreenTip.Text = Strings.MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Tip;

            labelRefAvW.Text = Strings.MontagesOptionsPage_labelAvW_Text;
            galleryAvW.ScreenTip.Text = Strings.MontagesOptionsPage_galleryAvW_Tip;

            separatorErrors.Text = Strings.ApplicationOptionsDlg_separatorErrorList;
            listBoxErrors.ScreenTip.Text = Strings.MontagesOptionsPage_ErrorList_Tip;

            buttonAddMontage.ScreenTip.Text = Strings.MontagesOptionsPage_ButtonAddMontage_Tip;
            buttonCopyMontage.ScreenTip.Text = Strings.MontagesOptionsPage_ButtonDublicateMontage_Tip;
            buttonDownMontage.ScreenTip.Text = Strings.MontageOptionsPage_buttonDownMontage_Tip;
            buttonUpMontage.ScreenTip.Text = Strings.MontageOptionsPage_buttonUpMontage_Tip;
            buttonDeleteMontage.ScreenTip.Text = Strings.MontageOptionsPage_buttonDeleteMontage_Tip;
            buttonSetDefault.ScreenTip.Text = Strings.MontageOptionsPage_ButtonSetDefault_Tip;
            buttonExport.ScreenTip.Text = Strings.MontageOptionsPage_ButtonExport_Tip;
            buttonImport.ScreenTip.Text = Strings.MontageOptionsPage_ButtonImport_Tip;

            buttonAddLead.ScreenTip.Text = Strings.MontagesOptionsPage_ButtonAddLead_Tip;
            buttonAddSeparator.ScreenTip.Text = Strings.MontagesOptionsPage_ButtonAddSeparator_Tip;
            buttonUpLead.ScreenTip.Text = Strings.MontagesOptionsPage_buttonUpLead_Tip;
            buttonDownLead.ScreenTip.Text = Strings.MontagesOptionsPage_buttonDownLead_Tip;
            buttonDeleteLead.ScreenTip.Text = Strings.MontagesOptionsPage_buttonDeleteLead_Tip;

            if (LeadsEditor != null)
                LeadsEditor.Localize();
        }

        public override void BeginPageSwitch()
        {
            base.BeginPageSwitch();

            // The head control's AutoSize is off for the length of a page switch and back on at
            // its end.
            if (headControl != null)
                headControl.AutoSize = false;
        }

        public override void EndPageSwitch()
        {
            base.EndPageSwitch();

            if (headControl != null)
                headControl.AutoSize = true;
        }
        #endregion
        #region ////---- LibraryInterface event handling ----////
        /// <summary>
        /// Saves the grid rows into the outgoing montage before the library interface changes
        /// CurrentItem; without this, edits to that montage would be lost.
        /// </summary>
        private void li_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            if (li.CurrentItem != null)
            {
                LeadsEditor.Extract(li.CurrentItem, 0);
            }
        }

        /// <summary>
        /// Loads the newly selected montage: clears the head's electrode layout, refreshes
        /// electrode attributes from the current referent kit, reloads the grid with a fresh
        /// commutation clone and the mode allowed for that montage, then does a full layout.
        /// </summary>
        private void li_AfterCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();
                // Reset with the device-present-or-secured flag before new attributes are applied.
                headControl.ResetElectrodeLayout(AppSharedData.ResMan.IsDevicePresentOrInputSecured);

                if (li.CurrentItem != null)
                {
                    var refKit_baseLevel = ReferentOverrideFlags.TruncateBaseRef0IfPossible;
                    var refKit_currentMode = AppSharedData.ResMan.GetCurrentReferentKit(ResultingCommutation, refKit_baseLevel);
                    refKit_currentMode.UpdateREFChannelStates(AppSharedData.ResMan.EngagedInput);
                    UpdateUIDItemsAttributes(refKit_currentMode);

                    var gridMode = GetGridEditMode(li.CurrentItem);
                    LeadsEditor.Load(li.CurrentItem, ResultingCommutation != null ? ResultingCommutation.Clone() as CommutationProfile : null, gridMode);
                    headControl.UdpateInteractionLevel(li.CurrentItem, gridMode);
                }
                else
                {
                    LeadsEditor.Load(null, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);
                }

                UpdateLayout(UpdateLayoutMode.All);
            }
            finally
            {
                this.ResumeLayout(false);
                ControlsUpdating = false;
            }

            UpdateButtons();
        }
        #endregion
        #region ////---- Other event handling ----////

        /// <summary>
        /// Toggles rather than reads Checked, so it depends on Checked and ShowAllUIDs being kept
        /// inverse, as BeforePageEnter sets them, and on returning early during programmatic
        /// changes. Only electrode menus and head are refreshed; the error list is not recomputed.
        /// </summary>
        private void checkBoxOnlyAvailableChannels_CheckedChanged(object sender, EventArgs e) 
        {
            if (InteractionSuspended)return;
            AppSharedData.ResMan.ShowAllUIDs = !AppSharedData.ResMan.ShowAllUIDs;
            UpdateLayout(UpdateLayoutMode.UpdateElecMenusData | UpdateLayoutMode.UpdateHead); 
        }

        /// <summary>
        /// Stores the current montage's compact file name as the input default, then updates the
        /// library's default mark and repaints the gallery so the mark moves at once.
        /// </summary>
        private void buttonSetDefault_Click(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            if (li.CurrentItem != null)
            {
                var currItem = li.CurrentItem;
                AppSharedData.conf.InputDefPar.MontageFileName = currItem.Parameters.CompactFileName;
                li.UpdateDefaultItem(AppSharedData.conf.InputDefPar.MontageFileName);
                li.GalleryLibrary.Refresh();
            }
        }

        /// <summary>
        /// Selects the grid rows listed in the chosen error's Indices.
        /// </summary>
        private void listBoxErrors_SelectionChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended) return;

            if (listBoxErrors.SelectedItem != null)
            {
                GridError error = listBoxErrors.SelectedItem as GridError;

                LeadsEditor.SetSelectedByError(error.Indices);
            }
        }

        /// <summary>
        /// Turns a grid change into layout flags. Reset and TableContentChanged match only when
        /// they are the whole level, while Reload is tested with HasFlag and also fires when
        /// combined with other bits. Example: Reload refreshes head, errors, preview and menus,
        /// repaints the grid, updates the buttons and reports an entry-count change. RedrawCells on
        /// Sign, Ref1 or Ref2 refreshes the same four; on Amp only menus and the diagram; on any
        /// other column nothing, though the grid is still repainted and a parameter change
        /// reported.
        /// </summary>
        private void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (InteractionSuspended) return;
            UpdateLayoutMode requestUpdateParam = UpdateLayoutMode.None;
            bool gridUpdate=false;
            bool updateButtons = false;

            if (e.Level == GlobalGridChangeLevel.Reset)
            {
                requestUpdateParam |= UpdateLayoutMode.UpdateMenus | UpdateLayoutMode.UpdateErrors;
                updateButtons = true;
            }

            if (e.Level == GlobalGridChangeLevel.TableContentChanged)
            {
                requestUpdateParam |= UpdateLayoutMode.UpdateMenus | UpdateLayoutMode.UpdateErrors | UpdateLayoutMode.UpdateHighlight;
                updateButtons = true;
            }

            if (e.Level.HasFlag(GlobalGridChangeLevel.Reload))
            {
                requestUpdateParam |= UpdateLayoutMode.UpdateHead
                    | UpdateLayoutMode.UpdateErrors
                    | UpdateLayoutMode.UpdatePreviewDiagram
                    | UpdateLayoutMode.UpdateMenus;
                gridUpdate = true;
                updateButtons = true;
                EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
            }

            if (e.Level == GlobalGridChangeLevel.RedrawCells)
            {
                gridUpdate = true;
                switch (e.ColumnType)
                {
                    case GridEditorColumnType.Sign:
                        requestUpdateParam |= UpdateLayoutMode.UpdateMenus
                       | UpdateLayoutMode.UpdateHead
                       | UpdateLayoutMode.UpdateErrors
                       | UpdateLayoutMode.UpdatePreviewDiagram;
                        break;
                    case GridEditorColumnType.Ref1:
                    case GridEditorColumnType.Ref2:
                        requestUpdateParam |= UpdateLayoutMode.UpdateMenus
                       | UpdateLayoutMode.UpdateHead
                       | UpdateLayoutMode.UpdateErrors
                       | UpdateLayoutMode.UpdatePreviewDiagram;
                        break;
                    case GridEditorColumnType.Amp:
                        requestUpdateParam |= UpdateLayoutMode.UpdateMenus
                       | UpdateLayoutMode.UpdateDiagram;
                        break;
                }

                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }
            // UpdateLayout returns at once when no flag was collected.
            UpdateLayout(requestUpdateParam);
            if (gridUpdate) LeadsEditor.Grid.Invalidate();
            if (updateButtons) UpdateButtons();
        }

        private void buttonPublish_Click(object sender, EventArgs e)
        {
            this.LeadsEditor.PublishTable(null);
        }

        private void buttonAddLead_Click(object sender, EventArgs e)
        {
            // Default lead with refM1 at both ends, inserted at the current row.
            LeadGridObject gObj = LeadsEditor.GetDefaultObject(UID.refM1, UID.refM1) as LeadGridObject;
            LeadsEditor.AddObjectAtCurrent(gObj);
        }

        private void buttonAddSeparator_Click(object sender, EventArgs e)
        {
            // Default separator row built from PolyLine and refLB, inserted like a lead.
            LeadGridObject gObj = LeadsEditor.GetDefaultObject(UID.PolyLine, UID.refLB) as LeadGridObject;
            LeadsEditor.AddObjectAtCurrent(gObj);
        }

        private void buttonUpLead_Click(object sender, EventArgs e)
        {
            LeadsEditor.MoveSelectedUp();
        }

        private void buttonDownLead_Click(object sender, EventArgs e)
        {
            LeadsEditor.MoveSelectedDown();
        }

        private void buttonDeleteLead_Click(object sender, EventArgs e)
        {
            LeadsEditor.DeleteAllSelected();
        }

        /// <summary>
        /// Adds a grid row for the pair just drawn on the head.
        /// </summary>
        private void head_controller_NewConnection(object sender, NewConnectionEventArgs e)
        {
            LeadsEditor.AddConnection(e.FirstUID, e.SecondUID, true);
        }


        private void head_controller_EditConnection(object sender, EditConnectionEventArgs e)
        {
            // Rewrites the listed connections, replacing the old electrode with the new one.
            LeadsEditor.EditConnections(e.OldUID, e.NewUID, e.Connections);
        }


        /// <summary>
        /// A double click on a plain electrode adds a lead from it to the referent highlighted for
        /// its master device, unless that is refM1. A double click on refAv or refAv2 adds refAvL
        /// or refAvR against refLB. A single click selects every grid row that uses the electrode.
        /// </summary>
        private void head_controller_ElectrodeSelected(object sender, ElectrodeSelectedEventArgs e)
        {
            if (e.DoubleClick)
            {
                if (e.uidItem != null)
                {
                    UID uid = e.uidItem.uid;
                    UTID type = UIDDefaultsEx.GetType(uid);
                    if (type == UTID.Electrode)
                    {
                        int masterDevIndex = e.uidItem.MasterDeviceIndex;
                        ReferentKit refKit = AppSharedData.ResMan.GetCurrentReferentKit();
                        UID referentUid = refKit.GetHighlighted(masterDevIndex);
                        if (referentUid != UID.refM1)
                        {
                            LeadsEditor.AddConnection(uid, referentUid, true);
                        }
                    }
                    else if (type == UTID.AverageElectrode)
                    {
                        if (uid == UID.refAv)
                        {
                            LeadsEditor.AddConnection(UID.refAvL, UID.refLB, false);
                        }
                        else if (uid == UID.refAv2)
                        {
                            LeadsEditor.AddConnection(UID.refAvR, UID.refLB, false);
                        }
                    }
                }
            }
            else
            {
                if (e.uidItem != null)
                {
                    LeadsEditor.SelectRowsWithElectrode(e.uidItem.uid, SelectRowsWithElectrodeMode.Any);
                }
                
            }
        }

        
        /// <summary>
        /// A null argument clears the grid selection; otherwise the first row joining both
        /// electrodes is selected.
        /// </summary>
        private void head_controller_ConnectionSelected(object sender, ConnectionSelectedEventArgs e)
        {  
            if (e != null)
            {
                LeadsEditor.SelectFirstRowWithElectrodes(e.FirstUID, e.SecondUID);
            }
            else
            {
                LeadsEditor.ClearSelection();
            }
        }
        #endregion
        #region ////---- Actions under GUI ----////

        /// <summary>
        /// Обновляет: 1) Модель головы 2) Представление головы 3) Список ошибок 4) Выбор полей на голове, в редакторе схемы и в списке ошибок
        /// </summary>
        /// <param name="Mode">Метод обновления</param>
        private void UpdateLayout(UpdateLayoutMode Mode)
        {
            // Callers can pass accumulated flags without checking them, since None returns before
            // any work.
            if (Mode == UpdateLayoutMode.None)
                return;
            
            //формирование используемых данных.
            ViewComposite previewPicture = new ViewComposite();
            LeadsEditor.Extract(previewPicture, 1);
            // Connections and errors are rebuilt from the grid on every call, even when only one
            // part will be refreshed.
            GridErrorList errors = new GridErrorList();
            var connectons = LeadsEditor.GetConnections(errors);

            if ((Mode & UpdateLayoutMode.UpdateHighlight) > 0)
            {
                LeadsEditor.UpdateAllHighlights();
            }

            //обновление головы.
            if ((Mode & (UpdateLayoutMode)15) > 0)
            {
                
                // Keeps electrodes that are allowed and shown on the head, and of those only valid
                // ones unless ShowAllUIDs is set. Example: an allowed, head-visible but invalid
                // electrode is dropped while the check box is checked.
                List<UIDItem> displayedItems =new List<UIDItem>();
                if (AppSharedData.ResMan.electrodeSpace != null)
                    foreach (var item in AppSharedData.ResMan.electrodeSpace)
                    {
                        if (item.Allowed & item.DisplayedOnHead)
                            if (item.Valid || AppSharedData.ResMan.ShowAllUIDs)
                                displayedItems.Add(item);
                    }
                // The head reloads its connection set only when this bit is requested.
                var reloadConnections = (Mode & UpdateLayoutMode.UpdateHeadWithconnections) > 0;
                head_compound.ElectrodesAndConnectionsWasChanged(displayedItems, connectons, reloadConnections, AppSharedData.ResMan.GetCommonPolyName());
            }

            if ((Mode & UpdateLayoutMode.UpdateCompile) > 0)
            {
                try
                {
                    ControlsUpdating = true;
                    this.SuspendLayout();
                    tableLayoutPanelMain.SuspendLayout();

                    //обновление ошибок
                    bool anyError = false;
                    if (listBoxErrors != null)
                    {
                        // Errors show only when some exist and highlighting is on.
                        anyError = errors.Count > 0 && LeadsEditor.HighlighsEnabled;
                        listBoxErrors.Visible = separatorErrors.Visible = anyError;
                        // Without errors the head panel spans rows 3 to 5, taking the space of the
                        // hidden errors separator and list; with errors it keeps only row 3.
                        tableLayoutPanelMain.SetRowSpan(panelHeadControl, anyError ? 1 : 3);
                        listBoxErrors.SetGridErrorList(errors);
                        listBoxErrors.UpdateSelection(errors);
                    }
                }
                finally
                {
                    // Both containers resume without layout, then each performs one pass so the
                    // new row span and visibility apply together.
                    this.ResumeLayout(false);
                    tableLayoutPanelMain.ResumeLayout(false);
                    this.PerformLayout();
                    tableLayoutPanelMain.PerformLayout();
                    ControlsUpdating = false;
                }
            }
        }

        /// <summary>
        /// Enables lead buttons from the editor's flags, with lead and separator adding sharing
        /// AddEnabled; with no editor or grid all five are disabled.
        /// </summary>
        private void UpdateButtons()
        {
            bool AreAllButtonsDisable = true;
            if (LeadsEditor != null && dgvLeads != null)
            {
                this.buttonAddLead.Enabled = LeadsEditor.AddEnabled;
                this.buttonAddSeparator.Enabled = LeadsEditor.AddEnabled;
                this.buttonDeleteLead.Enabled = LeadsEditor.RemoveEnabled;
                this.buttonUpLead.Enabled = LeadsEditor.MoveUpEnabled;
                this.buttonDownLead.Enabled = LeadsEditor.MoveDownEnabled;
                AreAllButtonsDisable = false;
            }
            if(AreAllButtonsDisable)
            {
                this.buttonAddLead.Enabled = false;
                this.buttonAddSeparator.Enabled = false;
                this.buttonUpLead.Enabled = false;
                this.buttonDownLead.Enabled = false;
                this.buttonDeleteLead.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds display attributes of every electrode-space item: defaults, names,
        /// registration, validity as first or second lead electrode, shape, coordinates, group and
        /// referent glow. refAv and refAv2 are looked up as refAvL and refAvR, and items whose UID
        /// passes IsBION are left at their defaults. An item whose engaged resource is missing is
        /// skipped by continue, keeping the defaults set at the top of the loop.
        /// </summary>
        public void UpdateUIDItemsAttributes(ReferentKitEx refKit)
        {
            if (MasterInput == null)
                return;

            if (AppSharedData.ResMan.electrodeSpace != null)
                foreach (var item in AppSharedData.ResMan.electrodeSpace)
                {
                    item.SetDefaultAttributes();
                    UID uid = item.uid;
                    // Only the lookup UID changes; item.uid keeps its own value, and the glow
                    // check below tests both.
                    if (uid == UID.refAv)
                        uid = UID.refAvL;
                    else if (uid == UID.refAv2)
                        uid = UID.refAvR;
                    if (!uid.IsBION())
                    {
                        UTID utid = UIDDefaultsEx.GetType(uid);
                       
                        bool isElectrode = false;
                        bool wasEditted = false;
                        if (utid == UTID.Electrode || utid == UTID.MathElectrode)
                        {

                            // With no electrode instance the item keeps defaults, gets no outlet
                            // mode, and only the referent glow check still applies.
                            Electrode electrode = MasterInput.Commutation.GetElectrodeInstance(uid, true);
                            if (electrode != null)
                            {
                                var channel = MasterInput.GetChannel(uid);
                                // Complex UIDs that have a channel are forced onto the head and
                                // into the menus.
                                bool allowRefPreview = uid.IsComplex();
                                // The electrode's device index is used unless a channel exists,
                                // whose index then wins.
                                int ch_idx = electrode.DeviceIndex;
                                if (channel != null)
                                {
                                    ch_idx = channel.DeviceIndex;
                                }
                                IHardwareResource resource = AppSharedData.ResMan.GetAllEngagedResource(ch_idx);
                                if (resource == null)
                                    continue;
                                if (channel != null)
                                {
                                    item.MasterDeviceIndex = AppSharedData.ResMan.GetMasterEngagedResourceIndex(ch_idx);
                                }
                                wasEditted = false;
                                if (channel != null)
                                {
                                    if (allowRefPreview)
                                    {
                                        item.DisplayedOnHead = true;
                                        item.DisplayedInMenu = true;
                                    }
                                    if (uid == UID.BrainA2)
                                    {
                                        // In common inverted referent mode the EMPTY item takes
                                        // this channel's name as its logical name.
                                        if (refKit.GetMode(ch_idx) == ReferentOperationMode.CommonInverted)
                                        {
                                            var a1Item = AppSharedData.ResMan.electrodeSpace.GetItem(UID.EMPTY);
                                            if (a1Item != null)
                                            {
                                                a1Item.CommutationLogicalName = channel.Name;
                                            }
                                        }
                                    }
                                    item.CommutationLogicalName = channel.Name;
                                    item.Registered = channel.Registered != GenericRegState.Unregistered;
                                    item.Align = channel.Align;
                                    // An unregistered channel later gives the Unregistered outlet
                                    // mode instead of Invalid.
                                    wasEditted = !item.Registered;
                                }
                                else
                                {
                                    item.CommutationLogicalName = electrode.DiscoverName(resource, InputDataType.Eeg);//If not installed
                                    item.Registered = false;
                                    item.Align = GenericAlign.Normal;
                                }


                                item.PhysicalName = electrode.LogicalUID.DiscoverName(resource);
                                // A disabled physical UID makes the electrode invalid in either
                                // lead position.
                                if (electrode.PhysicalUID != UID.Disabled)
                                {
                                    // The electrode is tested first against refM1 and second after
                                    // it; placeholder bits are cleared from the first result only
                                    // before its validity check.
                                    var jType1 = Session.GetJointType(MasterInput, uid, UID.refM1, refKit, true, false);
                                    var jType2 = Session.GetJointType(MasterInput, UID.refM1, item.uid, refKit, true, false);
                                    jType1 = jType1 & (~LeadJointType.PlaceholderMask);
                                    item.ValidAsPrimary = jType1.IsValid();
                                    item.ValidAsSecondary = jType2.IsValid();
                                }
                                else
                                {
                                    item.ValidAsPrimary = false;
                                    item.ValidAsSecondary = false;
                                }
                                item.Shape = item.Switchable ? ElectrodeShape.Hexagon : ElectrodeShape.Round;

                                // Only plain electrodes take coordinates from the commutation;
                                // math electrodes keep their defaults.
                                if (utid == UTID.Electrode)
                                {
                                    item.UpdateCoordinates(electrode.Coords);
                                }

                                // Group glow needs a nonzero group, a group manager and an
                                // existing group.
                                if (electrode.GroupID != 0 && MasterInput.Commutation.GroupManager != null)
                                {
                                    ElectrodeGroup group = MasterInput.Commutation.GroupManager.GetExistingGroup(electrode.GroupID, false, 1);
                                    if (group != null)
                                    {
                                        item.SetGlow(ElectrodeGlowMode.Group,
                                            group.GlyphColor.ToColor());
                                    }
                                }

                                isElectrode = true;
                            }
                        }
                        else if (utid == UTID.BfbElectrode || utid == UTID.MathBfbElectrode)
                        {
                            InputCompositeChannel channel = MasterInput.GetChannel(uid);
                            // Without a channel the resource at device index 0 is used.
                            int devIndex = 0;
                            if (channel != null)
                            {
                                devIndex = channel.DeviceIndex;
                            }
                            IHardwareResource resource = AppSharedData.ResMan.GetAllEngagedResource(devIndex);
                            if (resource == null)
                                continue;
                            if (channel != null)
                            {

                                item.CommutationLogicalName = channel.Name;
                                item.Registered = channel.Registered != GenericRegState.Unregistered;
                                item.Align = channel.Align;
                                // Feedback electrodes with a channel are always valid as the first
                                // electrode and never as the second.
                                item.ValidAsPrimary = true;
                                wasEditted = !item.Registered;
                            }
                            else
                            {
                                item.CommutationLogicalName = uid.DiscoverName();//If not installed
                                item.Registered = false;
                                item.Align = GenericAlign.Normal;
                            }

                            item.PhysicalName = uid.DiscoverName(resource);
                            item.ValidAsSecondary = false;
                            item.Shape = item.Switchable ? ElectrodeShape.Hexagon : ElectrodeShape.Round;
                            isElectrode = true;
                        }
                        else if (utid == UTID.AverageElectrode)
                        {
                            // Average electrodes start with no master device; only refAvW may take
                            // the refAvL channel's index below.
                            item.MasterDeviceIndex = -1;
                            item.PhysicalName = uid.DiscoverName();
                            item.CommutationLogicalName = item.PhysicalName;
                            item.Registered = false;
                            item.Align = GenericAlign.Normal;
                            item.Shape = ElectrodeShape.Circle;
                            if(uid.IsAverageReferent())
                            {
                                item.ValidAsPrimary = false;
                                // Average referents are valid as second electrode only while the
                                // device mode has a bit of the commutation mask.
                                item.ValidAsSecondary = ((AppSharedData.ResMan.GlobalDeviceMode & DeviceMode.DeviceModeCommMask) > 0);
                            }
                            else
                            {
                                var jType = Session.GetJointType(MasterInput, UID.refM1, item.uid, refKit, true, false);
                                if (jType.IsValid() && item.uid != UID.EMPTY && item.uid == UID.refAvW)
                                {
                                    var edL1 = MasterInput.GetChannel(UID.refAvL);
                                    if (edL1 != null)
                                    {
                                        item.MasterDeviceIndex = edL1.DeviceIndex;
                                    }
                                }
                                item.ValidAsPrimary = false;
                                item.ValidAsSecondary = jType.IsValid();
                            }

                        }

                        // Outlet mode is set only for electrodes that have none yet and are valid
                        // in neither position.
                        if (isElectrode)
                            if (item.OutletMode == ElectrodeOutLetMode.None && !item.ValidAsPrimary && !item.ValidAsSecondary)
                            {
                                if (wasEditted)
                                {
                                    item.OutletMode = ElectrodeOutLetMode.Unregistered;
                                }
                                else
                                {
                                    item.OutletMode = ElectrodeOutLetMode.Invalid;
                                }
                            }

                        // For BIO UIDs the lookup UID becomes the twin, so a highlighted twin also
                        // makes this item glow.
                        if (item.uid.IsBIO())
                        {
                            uid = item.uid.GetTwinUID();
                        }
                        if (refKit.IsHighlighted(item.uid, false) || refKit.IsHighlighted(uid, false))
                        {
                            item.SetGlow(ElectrodeGlowMode.Referent, ElectrodeArrange.GlowColorRef);
                        }
                    }
                }
        }

        /// <summary>
        /// Describes the error code as a lead joint type for the item's device; the flag is true
        /// while the input is not secured.
        /// </summary>
        private void OnJointListBoxGetItemParameters(object sender, ErrorListBoxGetItemParametersEventArgs e)
        {
            bool mode = !AppSharedData.ResMan.IsInputSecured;
            e.Text = ((LeadJointType)e.Code).GetMontageErrorDescription(e.DeviceIndex, mode);
        }
        #endregion

        #region ///---- Misc support ----///

        /// <summary>
        /// Every montage is visible except in TestSignal, Transparent and DataTransfer, where only
        /// the library's InItem stays.
        /// </summary>
        private bool IsVisibleForMode(ViewComposite view)
        {
            return !(PageMode == MontagePageMode.TestSignal
                || PageMode == MontagePageMode.Transparent
                || PageMode == MontagePageMode.DataTransfer)
                || view == AppSharedData.MontageLib.InItem;
        }

        /// <summary>
        /// No editing for a null montage, the catalogue application mode or the "devicedefault" and
        /// "bfb" service montages; otherwise by PageMode: TestSignal allows cell use only,
        /// DataTransfer nothing, Transparent connections, color and cell use, and any other mode
        /// everything. ReadOnly arises only under the catalogue mode already caught above, as long
        /// as that mode is unchanged since InitializePage.
        /// </summary>
        private GridEditMode GetGridEditMode(ViewComposite view)
        {
            if (view == null) return GridEditMode.Nothing;
            var AppMode = this.AppOptionsDlg.ParentDocForm.ExternalAppMode;

            if (AppMode == ExternalApplicationMode.ModelsCatalogue)
                return GridEditMode.Nothing;
            else if (view.IsService && view.Parameters.ServiceID == "devicedefault")
                return GridEditMode.Nothing;
            else if (view.IsService && view.Parameters.ServiceID == "bfb")
                return GridEditMode.Nothing;
            switch (PageMode)
            {
                case MontagePageMode.TestSignal:
                    return GridEditMode.CellUsing;
                case MontagePageMode.DataTransfer:
                    return GridEditMode.Nothing;
                case MontagePageMode.Transparent:
                    return GridEditMode.Connections | GridEditMode.ChangeColor | GridEditMode.CellUsing;
                default:
                    return GridEditMode.All;
            }
        }

        /// <summary>
        /// Takes a montage requested through the library's ActiveItem and makes it current. While
        /// the session input is secured the request is left pending and not cleared. The
        /// "inputdefault" service item is replaced by the library montage named by the input
        /// default file. ActiveItem is cleared afterwards, so each request is used once.
        /// </summary>
        private void CheckNewCurrentItem()
        {
            if (AppSharedData.MontageLib.ActiveItem != null)
            {
                var allowed = true;
                if (AppSharedData.ResMan.session != null && AppSharedData.ResMan.session.Input.IsSecured())
                    allowed = false;
                if (allowed)
                {
                    try
                    {
                        ControlsUpdating = true;
                        ViewComposite item = AppSharedData.MontageLib.ActiveItem as ViewComposite;
                        if (item.Parameters.ServiceID == "inputdefault")
                        {
                            item = AppSharedData.MontageLib.GetLibraryItem_ByFileName(AppSharedData.ResMan.InputDefPar.MontageFileName, false);
                        }
                        AppSharedData.MontageLib.EmphasizeCurrentItem(item, false);
                        li.SetCurrentItem(item);
                        AppSharedData.MontageLib.ActiveItem = null;
                    }
                    finally
                    {
                        ControlsUpdating = false;
                    }
                }
            }
        }
        #endregion

    }
}
