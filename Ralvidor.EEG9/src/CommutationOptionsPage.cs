/*
 * Implements an options-dialog page for editing commutation profiles. It combines a library
 * gallery with add, copy, order, default, import and export buttons, an electrode grid, and a head
 * diagram that mirrors the grid. The constructor wires up the head control, the grid editor and
 * the library interface. InitializePage fills the library once, and BeforePageEnter re-engages the
 * input on every entry, rebuilding the render-only full commutation and the electrode space. Grid
 * edits reach UpdateLayout through OnGridChanged, which recomputes referents and errors and
 * redraws the head and error list; two updating flags mute handlers while code itself changes
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;

using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Controls.HeadControl_;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Managers;
using InputSetType = Ralvidor.Parameters.InputParametersSetType;

using Elegant.Ui;

namespace Ralvidor.EEG9
{
    // Вкладка "Отведения" диалога параметров приложения
    class CommutationOptionsPage: ParametersPageBase
    {

        #region Conrol member declaration

       
        /// <summary>
        /// Caption shown above the head diagram, added in code to column 3, row 2 of the main
        /// table. UpdateLayout refreshes it with the resource manager, the referent kit and the
        /// lock state whenever the caption flag is set, and TuneView retunes it on every call.
        /// </summary>
        HeadCaptionControl HeadCaption;

        #region HeadControl
        
        /// <summary>
        /// Head diagram control, created in code rather than in the designer and docked to fill
        /// panelHeadControl. Its layers are rebuilt on each page entry, its extra electrodes are
        /// cleared when the current item changes, and its AutoSize is switched off during page
        /// switches.
        /// </summary>
        HeadControl headControl;

        /// <summary>
        /// Wrapper around headControl. It raises the selection and edit events handled further
        /// down, and it receives the electrode and connection lists that UpdateLayout computes from
        /// the grid and the full commutation.
        /// </summary>
        HeadControlCompound head_controller;

        #endregion

        #region Common managers

        /// <summary>
        /// Grid editor bound to dgvElectrodes. It holds the live edits of the current profile, and
        /// those edits reach a profile object only when Extract is called. This happens before an
        /// item switch, on save, and at the start of each layout update.
        /// </summary>
        ElectrodeGridEditor ElectrodeEditor;

        /// <summary>
        /// Library interface that links the gallery, name box, icon gallery and side buttons to the
        /// commutation library. Its CurrentItem is the profile the grid edits, and its before and
        /// after events bracket every change of that item.
        /// </summary>
        LibraryInterface<CommutationProfile> li;
        /// <summary>
        /// Result of the latest EngageInput call made on page entry or in UpdateLayout.
        /// UpdateUIDItemsAttributes does nothing while it is null.
        /// </summary>
        InputComposite MasterInput;
        /// <summary>
        /// Master resources engaged at the last page entry. The list can be null or empty, so
        /// MasterResourcesValid is checked before index 0 is read anywhere on the page.
        /// </summary>
        List<Resource_MultiChannel> MasterResources;
        /// <summary>
        /// Referent kit computed from the scratch profile in UpdateLayout. While it is null, the
        /// next UpdateLayout call recomputes it whatever mode is passed, so the first layout pass
        /// always fills it.
        /// </summary>
        ReferentKit recentRefkit;
        /// <summary>
        /// Set only inside UpdateButtons while it changes toggle states, so the two toggle handlers
        /// ignore those changes. It is separate from the ControlsUpdating flag of the base page,
        /// which guards other handlers.
        /// </summary>
        bool updatingControls;
        /// <summary>
        /// Settings dialog created on first use in ShowCommutationSettings and reused after that.
        /// Dispose releases it.
        /// </summary>
        CommSettingsDlg SettingsDlg;

        #endregion

        #region Auxilliary commutation only for rendering

        /// <summary>
        /// Render-only profile that holds one electrode for each UID emitted by the engaged
        /// resources, rebuilt by UpdateFullCommutation. It decides which electrodes appear on the
        /// head, which grid edit mode applies and which numeric mode wins. It is null while no
        /// master resource is engaged.
        /// </summary>
        CommutationProfile fullcommutation;

        #endregion

        #region Device config selector

        /// <summary>
        /// Value type for the device config selector: a display name plus the profile code that is
        /// written to the code override when the entry is chosen.
        /// </summary>
        public struct DeviceConfigSelection
        {
            public string Name;
            public CommutationProfileCode profileCode;
            public DeviceConfigSelection(string Name, CommutationProfileCode profileCode)
            {
                this.Name = Name;
                this.profileCode = profileCode;
            }
        }

        /// <summary>
        /// Binding list of device config choices, created to allow edits, additions and removals.
        /// </summary>
        BindingList<GalleryValue<DeviceConfigSelection>> DeviceConfigSelectorSource = new BindingList<GalleryValue<DeviceConfigSelection>>
        { 
            AllowEdit = true, 
            AllowNew = true, 
            AllowRemove = true 
        };
        
        #endregion

        #endregion

        /// <summary>
        /// Hands the designer's root table to the base page.
        /// </summary>
        override public TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }
        
        #region Constructor
        
        /// <summary>
        /// Builds the page in a fixed order: designer layout, head control, grid editor, library
        /// interface, then the device gallery. ProcessControls runs last, so it sees the head
        /// control and caption that were created in code above. The remap and remove delegates are
        /// handed on to SetupLibraryInterface.
        /// </summary>
        internal CommutationOptionsPage(ApplicationOptionsDlg AppOptDlg, 
            ShortсutRemapDelegate<CommutationProfile> remap = null,
            ShortCutRemoveDelegate<CommutationProfile> remove = null) : base(AppOptDlg, true)
        {
            InitializeComponent();
            // The three controls passed here are the ones that span two table columns in the
            // designer layout.
            FitSpanningControls(separatorCommultationsList, flowLayoutPanelNameIcon, labelDeviceConfig);
            flowLayoutPanelNameIcon.Dock = DockStyle.Fill;

            SetupHeadController();

            SetupElectrodeEditor();

            SetupLibraryInterface(remap, remove);

            SetupOverrideDeviceGallery();

            ProcessControls(this);
        }

        #endregion

        #region Control setup

        /// <summary>
        /// Creates the head control in code, places it in panelHeadControl, adds the caption to the
        /// main table, and subscribes the page to the controller's events. Layout of both
        /// containers is suspended for the whole build and is resumed in finally, even if
        /// construction throws.
        /// </summary>
        void SetupHeadController()
        {           
            try
            {
                tableLayoutPanelMain.SuspendLayout();
                panelHeadControl.SuspendLayout();

                // create new head control
                headControl = new HeadControl(
                    HeadActiveMode.Electrodes, 
                    null, // layout managers aren't used
                    false);
                // Turns off implicit validation when focus changes on the head control.
                headControl.AutoValidate = AutoValidate.Disable;

                headControl.BackColor = Color.Transparent;

                headControl.Dock = DockStyle.Fill;
                headControl.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
                // With Dock set to Fill, this location and size hold only until the panel lays the
                // control out.
                headControl.Location = new Point(570, 110);
                headControl.Margin = new Padding(14, 0, 14, 7);
                headControl.Size = new Size(419, 594);
                panelHeadControl.Controls.Add(headControl);

                panelHeadControl.BackColor = Color.Transparent;
                // The compound wraps the control after it has been parented. The modes below are
                // then set on the control itself.
                head_controller = new HeadControlCompound(headControl);

                // Uses electrode editing and electrode selection, draws connections to secondary
                // electrodes, and draws the grid with the 10_10 sphere projection.
                headControl.SetModes(HeadEditMode.EditElectrode,
                    HeadSelectMode.Electrode, HeadConnectionDrawMode.SecondaryElectrode);
                headControl.GridDrawMode = HeadGridDrawMode.SphereProjection10_10;

                // установка обработчиков событий
                head_controller.EventConnectionSelected += new EventHandler<ConnectionSelectedEventArgs>(OnHead_controller_ConnectionSelected);
                // Electrode selection selects matching grid rows, connection selection clears the
                // grid selection, and electrode edits pass their position angles to the grid
                // editor.
                head_controller.EventElectrodeSelected += new EventHandler<ElectrodeSelectedEventArgs>(OnHead_controller_ElectrodeSelected);
                head_controller.EventEditElectrodeEx += new EventHandler<EditElectrodeEventArgsEx>(OnHead_controller_EditElectrodeEx);

                HeadCaption = new HeadCaptionControl();
                HeadCaption.Dock = DockStyle.Top;
                HeadCaption.Margin = new Padding(14, 0, 14, 0);
                // Column 3, row 2 sits directly above panelHeadControl, which the designer places
                // at row 3 of the same column.
                this.tableLayoutPanelMain.Controls.Add(HeadCaption, 3, 2);
            }
            finally
            {
                // Layout is resumed in the reverse order of suspension, without an immediate
                // layout pass.
                panelHeadControl.ResumeLayout(false);
                tableLayoutPanelMain.ResumeLayout(false);
            }
        }


        /// <summary>
        /// Binds the grid editor to dgvElectrodes, using the application options dialog as its host
        /// window. It then routes grid changes to OnGridChanged and asks this page for error texts
        /// through OnJointListBoxGetItemParameters.
        /// </summary>
        void SetupElectrodeEditor()
        {
            System.Windows.Forms.Form host = DocumentForm.applicationOptionsDlg;
            ElectrodeEditor = new ElectrodeGridEditor(dgvElectrodes, host);
            ElectrodeEditor.CreateBinding();
            ElectrodeEditor.EventGridChanged += new GridChangedEventHandler(OnGridChanged);

            // создание соэдиения между глобальными ошибками и редактором электродов
            listBoxErrors.EventGetItemParameters += new ErrorListBoxGetItemParametersEventHandler(OnJointListBoxGetItemParameters);
        }


        
         /// <summary>
         /// Connects the library interface to the page's gallery, name box, icon gallery and eight
         /// side buttons. New items come from CreateEmptyCommutation. The icon name pattern has one
         /// placeholder, and the Comm_00 thumbnail of a new empty profile follows it.
         /// </summary>
         void SetupLibraryInterface(ShortсutRemapDelegate<CommutationProfile> remap = null,
            ShortCutRemoveDelegate<CommutationProfile> remove = null)
        {
            li = new LibraryInterface<CommutationProfile>
                (this.CreateEmptyCommutation)
                {
                    ButtonAdd = buttonAddCommutation,
                    ButtonCopy = buttonCopyCommutation,
                    ButtonSetAsDefault = buttonSetDefault,
                    ButtonDelete = buttonDeleteCommutation,
                    ButtonMoveDown = buttonDownCommutation,
                    ButtonMoveUp = buttonUpCommutation,
                    ButtonExport = buttonExport,
                    ButtonImport = buttonImport,
                    GalleryIcon = galleryCommutationIcon,
                    GalleryLibrary = galleryCommutations,
                   
                    TextBoxName = textBoxCommutationName,
                    TextBoxShortcut = null,
                    IconPattern = "Comm_{0}",
                    ParentControl = this,                    
                };
           
            // The shortcut row is hidden, since no shortcut box is given to the interface.
            labelCommutationShortcut.Visible = false;
            textBoxCommutationShortcut.Visible = false;

            // The before handler extracts the grid into the outgoing item, and the after handler
            // loads the incoming item into the grid and head.
            li.AfterCurrentItemChanged += new EventHandler(li_AfterCurrentItemChanged);
            li.BeforeCurrentItemChanged += new EventHandler(li_BeforeCurrentItemChanged);
        }

        /// <summary>
        /// Factory passed to the library interface for new profiles. It first tries a service
        /// template picked by the appearance create mode and the channel count of the first engaged
        /// resource, and otherwise builds an empty profile.
        /// </summary>
        private CommutationProfile CreateEmptyCommutation()
        {
            // The engaged master resources and the main appearance resource decide which template,
            // if any, a new profile starts from.
            List<Resource_MultiChannel> list = AppSharedData.ResMan.GetMasterEngagedResources();
            AppearanceResource? eres = AppSharedData.ResMan.GetMainAppearanceResource();
            if(eres != null)
            {
                // в зависимости от настроек ресурса может делаться либо 
                // дуалдевайсная либо монодевайсная коммутация
   
                CommutationProfile cp2 = null;
                string profileServiceName = null;
                // One engaged resource gives a single-device template. Any other count is treated
                // as dual-device and reads only the first resource, whose nominal count is the sum
                // of both devices.
                if (list.Count == 1)
                {
                    // A channel count that is not in the switch leaves the name null, and the code
                    // falls through to the empty profile below.
                    int neededchcount = list[0].GetNominalChannelCount();
                    // Clip-combo mode maps the nominal channel count to a template name. For
                    // example, 16 channels gives fullcomplex16, while 12 matches no case and
                    // leaves the name null.
                    if (eres.Value.CreateMode == CreateCommutationMode.CommutationEEGClipCombo)
                    {
                        switch (neededchcount)
                        {
                            case 6: profileServiceName = "fullcomplex6"; break;
                            case 8: profileServiceName = "fullcomplex8"; break;
                            case 16: profileServiceName = "fullcomplex16"; break;
                            case 24: profileServiceName = "fullcomplex24"; break;
                            case 32: profileServiceName = "fullcomplex32"; break;
                            case 64: profileServiceName = "fullcomplex64"; break;
                        }
                    }
                    else if (eres.Value.CreateMode == CreateCommutationMode.CommutationDIParams)
                    {
                        // The DI, E2N and M2F parameter modes each use one fixed template,
                        // whatever the channel count.
                        profileServiceName = "fullcomplex24";
                    }
                    else if (eres.Value.CreateMode == CreateCommutationMode.CommutationE2NParams)
                    {
                        profileServiceName = "fullcomplex32";
                    }
                    else if (eres.Value.CreateMode == CreateCommutationMode.CommutationM2FParams)
                    {
                        profileServiceName = "fullcomplex64";
                    }
                }
                else
                {
                    int neededchcount = list[0].GetNominalChannelCount(); // =N0+N1
                    // In dual-device clip-combo mode the summed count selects a smart template.
                    // For example, 24 gives smart24_x_d and 12 gives smart6_x_d; other modes leave
                    // the name null.
                    if (eres.Value.CreateMode == CreateCommutationMode.CommutationEEGClipCombo)
                    {
                        switch (neededchcount)
                        {
                            case 12: profileServiceName = "smart6_x_d"; break;
                            case 24: profileServiceName = "smart24_x_d"; break;
                            case 32: profileServiceName = "smart32_x_d"; break;
                            case 64: profileServiceName = "smart64_x_d"; break;
                        }
                    }
                }

                if (!String.IsNullOrEmpty(profileServiceName))
                {
                    // If the library produces no profile for the name, or the result is not a
                    // CommutationProfile, cp2 stays null and the empty profile below is built
                    // instead.
                    cp2 = Program.CommProfileList.GenerateServiceItem(profileServiceName) as CommutationProfile;
                    if (cp2 != null)
                    {
                        // Template properties are reset so the new item is a plain user profile:
                        // no service ID and priority -1.
                        cp2.ValidateSettings();
                        cp2.Parameters.ServiceID = null;
                        cp2.Parameters.Priority = -1;

                        // Naming-only numbering is set on the template when the appearance's
                        // numeric mode can be switched on.
                        if (eres.Value.NumericMode.CanBeON())
                            cp2.Settings.NumericMode = NumericShowMode.NumericNamingOnly;

                        // Returned at once, so the empty-profile code below runs only when no
                        // template was produced.
                        return cp2;
                    }
                }
            }
            
            // Fallback profile with the localized default name, the Comm_00 thumbnail, and status
            // flags for a system-basis item with some electrodes disabled.
            CommutationProfile cp = new CommutationProfile();
            cp.Parameters = new LibraryItemParameters
            {
                Name = Strings.CommutationsOptionsPage_NewCommutation,
                Status = LibraryItemStatus.BasisSys |
                LibraryItemStatus.SomeElectrodesAreDisabled,
                Thumbnail = "Comm_00",
            };

            // The code mask is set to all 24 low bits, so the new profile is not limited to
            // particular device codes.
            cp.Codes.SetCode((CommutationProfileCode)0x00ffffff);
            cp.ValidateSettings();

            // Numeric naming is switched on only when the resource appearance allows it; without
            // an appearance the profile keeps its validated default.
            if (eres != null && eres.Value.NumericMode.CanBeON())
                cp.Settings.NumericMode = NumericShowMode.NumericNamingOnly;

            return cp;
        }

        /// <summary>
        /// For PSG and Qualify setups the page is locked only while a session exists; for other
        /// setups it is locked when input is secured or the user may not edit the input defaults.
        /// </summary>
        bool Secured => 
            (AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.Psg ||
            AppSharedData.conf.InputDefPar.ActiveSetType == InputSetType.Qualify)
                ? AppSharedData.ResMan.session != null
                : (AppSharedData.ResMan.IsInputSecured || !AppSharedData.conf.InputDefPar.IsUserEditable());

        /// <summary>
        /// The profile's numeric mode and the resource appearance mode are both checked, in
        /// priority order, and the first match wins. With no engaged resource the editor falls back
        /// to naming and head numbering together.
        /// </summary>
        void UpdateNumericModes()
        {
            // The appearance is taken from the first engaged master resource only. Further
            // resources in dual-device mode do not affect the numeric mode.
            Resource_MultiChannel res = null;

            if (MasterResourcesValid)
                res = MasterResources[0];

            AppearanceResource? resAppearance = res?.GetAppearance();

            if (resAppearance != null)
            {
                var ra = resAppearance.Value;
                // The tests run in order: on-the-head first, then naming with on-the-head, then
                // naming only. Example: a profile set to NumericNamingANDOnTheHead with an
                // appearance of OnTheHeadANDNumericNaming gets OnTheHeadANDNumericNaming, because
                // the first test accepts a match on either side.
                if(fullcommutation.Settings.NumericMode == NumericShowMode.OnTheHeadANDNumericNaming 
                    || ra.NumericMode == ElectrodeNumericMode.OnTheHeadANDNumericNaming)
                {
                    ElectrodeEditor.NumericSupportMode = ElectrodeNumericMode.OnTheHeadANDNumericNaming;
                }
                else if (fullcommutation.Settings.NumericMode == NumericShowMode.NumericNamingANDOnTheHead 
                    || ra.NumericMode == ElectrodeNumericMode.NumericNamingANDOnTheHead)
                {
                    ElectrodeEditor.NumericSupportMode = ElectrodeNumericMode.NumericNamingANDOnTheHead;
                }
                else
                {
                    ElectrodeEditor.NumericSupportMode = ElectrodeNumericMode.NumericNamingOnly;
                }
            }
            else
            {
                ElectrodeEditor.NumericSupportMode = ElectrodeNumericMode.NumericNamingANDOnTheHead;
            }
        }


        /// <summary>
        /// Acts only on a locked page. It clones the session's commutation and sorts its electrodes
        /// by physical UID. When no code override is set, the clone loses its service ID and takes
        /// the library default codes and name, and the library is asked to emphasize the item that
        /// matches it.
        /// </summary>
        private void UpdateCurrentFileCommutation()
        {
            CommutationProfile cf = null;
            if (Secured)
            {
                // Null-conditional access covers a missing session or input. Without a
                // commutation, cf stays null and the override branch below is skipped.
                if(AppSharedData.ResMan.session?.Input?.Commutation != null)
                {
                    // Parameters are validated on the session object before the clone is taken.
                    AppSharedData.ResMan.session.Input.Commutation.ValidateParameters();
                    // The session commutation is cloned so that edits made on this page never
                    // reach the running session object directly.
                    cf = AppSharedData.ResMan.session.Input.Commutation.Clone() as CommutationProfile; //Take as is!
                    // A clone without an electrode list skips the sort.
                    if (cf.Electrodes != null)
                        cf.Electrodes.Sort(CommutationProfile.ComparePhysicalUIDs);
                }

               // в случае если это преопределенный вопрос коммутации то нужно скорректировать коды
                if (AppSharedData.conf.SysPar.CommnutationProfileCodeOverride == CommutationProfileCode.Undefined && cf != null)
                {
                    cf.Parameters.ServiceID = null;
                    cf.Codes.SetList(AppSharedData.CommutationsLib.DefaultCodes);
                    cf.Parameters.Name = AppSharedData.CommutationsLib.GetProfileName(cf);
                    // The item is matched by functions, EEG channel codes and name.
                    ItemCompareRules mode = ItemCompareRules.Functions | ItemCompareRules.EEGChannelCodes | ItemCompareRules.Name;
                    AppSharedData.CommutationsLib.EmphasizeCurrentItem(cf, mode, false);
                }
            }
            

        }

        /// <summary>
        /// Called once when the dialog is set up. The input must be engaged before the library is
        /// bound, or profile icons cannot be drawn.
        /// </summary>
        public override void InitializePage()
        {
            // Для того чтобы можно было в библиотеке коммутаций рисовать пиктограмму коммутации 
            // нужно предварительно подключить коммутацию
            AppSharedData.ResMan.EngageInput(InputDataType.Polysomnography, EngageInputMode.Auto, false);

            // The default profile code list follows the engaged resources. It is set before
            // UpdateDefaultProfile, because the default service profile may copy DefaultCodes.
            List<Resource_MultiChannel> list = AppSharedData.ResMan.GetMasterEngagedResources();            
            AppSharedData.CommutationsLib.SetDefaultProfileCodeList(list);

            // ControlsUpdating mutes change handlers while the library and gallery are filled, and
            // finally clears it even if filling fails.
            try
            {
                ControlsUpdating = true;

                // Service profiles get their codes and names before any item is picked or shown.
                UpdateDefaultProfile();
                UpdateCurrentFileCommutation();

                // A locked page keeps the item chosen by UpdateCurrentFileCommutation. Otherwise
                // the saved default file is picked, but only if it is visible and compatible with
                // the engaged resources.
                if (!Secured)
                {
                    string filename = AppSharedData.ResMan.InputDefPar.CommutationProfileFileName;
                    if (!(String.IsNullOrEmpty(filename)))
                    {
                        // The lookup may return null for a missing file, and IsVisibleAndSupported
                        // then rejects it, leaving the In item unchanged.
                        CommutationProfile c = AppSharedData.CommutationsLib.GetLibraryItem_ByFileName(filename, false);

                        // Скорректировать коммутацию с точки зрения видимости
                        if (IsVisibleAndSupported(c, list))
                            AppSharedData.CommutationsLib.InItem = c;
                    }
                    //  else library stays as it is after CurrentFileCommutation update
                }

                // The library is attached to the interface only after the In item is settled.
                li.Library = AppSharedData.CommutationsLib;

                li.Library.InItem = AppSharedData.CommutationsLib.InItem;

                // MasterResources is read each time the filter runs, so after BeforePageEnter
                // re-engages the input, visibility follows the new resources.
                li.VisibleItems = profile => IsVisibleAndSupported(profile, MasterResources);

                // The configured default file gets the Default flag, and items whose
                // GetImpedanceEnabled is false get the ImpedanceControl flag.
                li.GetGalleryValueFlags = item =>
                {
                    GalleryValueFlags flags = 0;
                    // Compared by compact file name, the same value that buttonSetDefault_Click
                    // stores.
                    if (item.Parameters.CompactFileName == AppSharedData.conf.InputDefPar.CommutationProfileFileName)
                        flags |= GalleryValueFlags.Default;
                    if(item is CommutationProfile cp)
                        if(!cp.GetImpedanceEnabled())
                            flags |= GalleryValueFlags.ImpedanceControl;
                    return flags;
                };
                
                // Locked pages allow library actions only when resources are overridden, and a
                // page with no engaged resource allows none. With no current item only add, copy
                // and import are offered.
                li.ActionAllowed = (CommutationProfile item, Application_Options.LibraryInterface.ActionControlElement action) =>
                {
                    // Example: on a locked page without overridden resources every action is
                    // refused, including add and import.
                    if (Secured && !AppSharedData.ResMan.ResourcesAreOverriden)
                    {
                        return false;
                    }
                    
                    if (!MasterResourcesValid)
                    {
                        return false;
                    }
                    
                    if (item == null)
                    {
                        switch (action)
                        {
                            case Application_Options.LibraryInterface.ActionControlElement.ADD:
                            case Application_Options.LibraryInterface.ActionControlElement.COPY:
                            case Application_Options.LibraryInterface.ActionControlElement.IMPORT:
                                    return true;
                        }
                        return false;
                    }

                    // Service items cannot be moved, deleted or exported. Both branches give the
                    // same result for "current" and other service IDs.
                    if (item.IsService)
                    {
                        if (item.Parameters.ServiceID == "current")
                        {
                            switch (action)
                            {
                                case Application_Options.LibraryInterface.ActionControlElement.MOVEUP:
                                case Application_Options.LibraryInterface.ActionControlElement.MOVEDOWN:
                                case Application_Options.LibraryInterface.ActionControlElement.DELETE:
                                case Application_Options.LibraryInterface.ActionControlElement.EXPORT:
                                    return false;
                            }
                        }
                        else
                        {
                            switch (action)
                            {
                                case Application_Options.LibraryInterface.ActionControlElement.MOVEUP:
                                case Application_Options.LibraryInterface.ActionControlElement.MOVEDOWN:
                                case Application_Options.LibraryInterface.ActionControlElement.DELETE:
                                case Application_Options.LibraryInterface.ActionControlElement.EXPORT:
                                    return false;
                            }
                        }
                    }
                    // Non-service items allow every action once the checks above pass. Service
                    // items reach this line for any action not listed in the switches, such as
                    // add, copy or set as default.
                    return true;
                };

                // The icon gallery is filled first, and then the main gallery is built around the
                // In item with the default file marked.
                li.PopulateIconsGallery();
                li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true,
                    AppSharedData.conf.InputDefPar.CommutationProfileFileName);

                PopulateOverrideConfigList();
                // The In item becomes current last, after the filters, flags and action rules are
                // in place.
                li.SetCurrentItem(li.Library.InItem as CommutationProfile);
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// Rebuilds the resource manager's electrode space for the master montage source. It uses
        /// the EEG subtypes of the profile's valid electrode system, widened with the
        /// electrode-space and auxiliary flags.
        /// </summary>
        private void UpdateElectrodeSpace(CommutationProfile commutation)
        {
            UTID masteruid = UTID._MasterMontageSourceSignal;
            CommutationElectrodeSystem commsys = AppSharedData.ResMan.
                GetValidCommutationElectrodeSystem(commutation);
            USTID ustid = commsys.GetEegSubTypes();
            ustid |= USTID._ElectrodeSpace_; // relational accessibility to uid space
            ustid |= USTID.AuxiliaryAllowed;
            AppSharedData.ResMan.UpdateElectrodeSpace(masteruid, ustid);
        }

        /// <summary>
        /// Guards every read of MasterResources[0]. It is false for both a null list and an empty
        /// one.
        /// </summary>
        private bool MasterResourcesValid => MasterResources != null && MasterResources.Count > 0;

        /// <summary>
        /// Called on every entry to the page. It re-engages the input with the current item, and
        /// the resource manager may return a different item in autosetup, which then becomes
        /// current.
        /// </summary>
        public override void BeforePageEnter(bool Initialization)
        {
            // Для того чтобы можно было в библиотеке коммутаций рисовать пиктограмму коммутации 
            // нужно предварительно подключить коммутацию
            CommutationProfile corig = li.CurrentItem;
            // Both values are passed by reference, so the resource manager can replace the current
            // item and return an autosetup item.
            CommutationProfile autosetup = null;

            var outlets = GetOverrideHardwareResourceList();
            MasterInput = AppSharedData.ResMan.EngageInput(
                InputDataType.Polysomnography,
                EngageInputMode.Auto, outlets, false, ref corig, ref autosetup);

            // Refreshed right after engaging, so every step below sees the resources of this
            // entry.
            MasterResources = AppSharedData.ResMan.GetMasterEngagedResources();

            // The library default codes are reset from the new resources before
            // UpdateDefaultProfile and UpdateFullCommutation read them.
            AppSharedData.CommutationsLib.SetDefaultProfileCodeList(MasterResources);

            // The head layers are rebuilt before the resource manager is attached and the
            // electrode space is updated, so the UID attributes set later land on the new layers.
            headControl.CreateLayers_(); // update headcontrol layout

            head_controller.SetResourceManager(AppSharedData.ResMan);
            ElectrodeEditor.SetResourceManager(AppSharedData.ResMan);

            UpdateElectrodeSpace(corig);

            // Taken before the item is set. The head attributes below use this kit, while
            // UpdateLayout later computes its own kit from the grid.
            ReferentKit recentKit = AppSharedData.ResMan.GetCurrentReferentKit();

            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();
                ElectrodeEditor.HighlighsEnabled = true;

                UpdateDefaultProfile();

                // Скорректировать коммутацию с точки зрения видимости
                li.UpdateMainGalleryEnvironment(corig, true, true,
                    AppSharedData.conf.InputDefPar.CommutationProfileFileName);

                // A null autosetup leaves no current item; the else branch below then loads an
                // empty editor with no editing allowed.
                li.SetCurrentItem(autosetup);
                // The full commutation is rebuilt for the new current item before attributes, edit
                // modes and numeric modes are derived from it.
                UpdateFullCommutation(li.CurrentItem);

                // инициализация атрибутов электродов на голове
                UpdateUIDItemsAttributes(recentKit);

                bool czSupported = false;
                if (MasterResourcesValid)
                {
                    // czSupported stays false unless the first master resource reports PolyToEEG
                    // support.
                    czSupported = MasterResources[0]?.IsPolyToEEGSupported() == true;
                }
                    
                ElectrodeEditor.PolyToEEGSupported = czSupported;

               // update appearance related content for interface to work correctly

                AppearanceResource? resAppearance = MasterResourcesValid ? MasterResources[0]?.GetAppearance() : null;
                if (resAppearance != null)
                {
                    var ra = resAppearance.Value;
                    // Each customizable flag is copied straight from the appearance. Without an
                    // appearance, all four are cleared.
                    ElectrodeEditor.AnyCustomizable = ra.ANYCustomizable;
                    ElectrodeEditor.BioFreeCustomizable_ = ra.BIOCustomizable;
                    ElectrodeEditor.BioUserFreeCustomizable_ = ra.BIOUserCustomizable;
                    ElectrodeEditor.ReferentsCustomizable = ra.ReferentsCustomizable;
                }
                else
                {
                    ElectrodeEditor.AnyCustomizable = false;
                    ElectrodeEditor.BioFreeCustomizable_ = false;
                    ElectrodeEditor.BioUserFreeCustomizable_ = false;
                    ElectrodeEditor.ReferentsCustomizable = false;
                }

                // Runs after fullcommutation is rebuilt, because it reads the numeric mode of the
                // full profile.
                UpdateNumericModes();

                if (li.CurrentItem != null)
                {
                    // The edit mode is taken from the full commutation rather than the current
                    // item, and it is Nothing when the full commutation is null.
                    GridEditMode mode = GetGridEditMode(fullcommutation);
                    CommutationProfile auxmask = fullcommutation?.Clone() as CommutationProfile;

                    // The grid is loaded with the full profile and the current item together, and
                    // the head takes the same edit mode.
                    ElectrodeEditor.Load(fullcommutation, li.CurrentItem, mode);
                    headControl.UdpateInteractionLevel(li.CurrentItem, mode);
                }
                else
                {
                    // Without a current item the grid is emptied and both grid and head are set to
                    // no interaction.
                    ElectrodeEditor.Load(null, li.CurrentItem, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);
                }

                // Activated on every entry and deactivated again in BeforePageLeave.
                head_controller.ActivateControl();

                // A full layout pass recomputes referents, errors, head and caption for the
                // freshly loaded grid.
                UpdateLayout(UpdateLayoutMode.UpdateAll);
            }
            finally
            {
                this.ResumeLayout(false);
                ControlsUpdating = false;
                
            }
            // Buttons are updated after ControlsUpdating is cleared, because the toggles change
            // pressed state here and are guarded by their own flag.
            UpdateButtons();
        }

        public override void AfterPageEnter()
        {
            // Gallery item width is set after BeforePageEnter has filled and laid out the page.
            GalleryExt.SetGalleryItemWidth(galleryCommutations);
        }

        /// <summary>
        /// Pending head and grid edits are closed before leaving, so SaveConfigParameters extracts
        /// what the user last typed.
        /// </summary>
        public override void BeforePageLeave()
        {
            if (head_controller != null)
            {
                // Head edits are cancelled rather than applied, while pending grid edits are
                // committed.
                head_controller.CancelEditing();
                head_controller.DeativateControl();
            }

            if (ElectrodeEditor != null)
            {
                ElectrodeEditor.CommitEditing();
            }
        }

        /// <summary>
        /// Extracts current file settings and reconcile with library
        /// </summary>
        public override void SaveConfigParameters()
        {
            // The grid is extracted into the current item, which then becomes both the library In
            // and Out item.
            if (li.Library != null && li.CurrentItem != null)
            {
                // Extract writes into the object the interface holds as current, so In and Out
                // then refer to that same edited object.
                ElectrodeEditor.Extract(li.CurrentItem);

                // installing current changes into library

                li.Library.InItem = li.Library.OutItem = li.CurrentItem;
            }
            // Marks the state-relevant selectors, which include commutation, for a later complex
            // update.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.StateRelevant; //includes commutation
        }
        /// <summary>
        /// Session is over terminated again after being created. 
        /// </summary>
        public override void SessionOver()
        {
            if (head_controller != null)
            {
                // Both guards allow this call to run before the head control or grid editor exist.
                head_controller.DestroyContents();
            }

            // The library is detached so the page keeps no profiles from the ended session.
            li.Library = null;
            if (ElectrodeEditor != null)
                ElectrodeEditor.Clear();
        }
        #endregion

        #region User interface work

        #region Control sizing and localization

        /// <summary>
        /// Scales the page once, then retunes the caption, texts and sizes on every call. Layout is
        /// suspended throughout and resumed in finally.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                SuspendLayout();
                // DPI scaling is applied only once. TuneView may run again, and scaling twice
                // would enlarge the controls a second time.
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                if (HeadCaption != null)
                    HeadCaption.TuneView();

                // Texts are set before ResizeControls, which fits label widths after the texts
                // have changed.
                Localize();
                ResizeControls(); 
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        /// <summary>
        /// Fits label widths, matches the name panel to its label, sets the settings button to 150
        /// scaled pixels and the gallery rows to 36 scaled pixels, and then lets the grid editor
        /// and error list size themselves.
        /// </summary>
        private void ResizeControls()
        {
            SizingAndSpacing.SetLabelWidth(labelCommutationIcon);
            SizingAndSpacing.SetLabelWidth(labelCommutationName);

            Elegant.Ui.Control[] buttons = { labelCommutationName,
                                      labelCommutationShortcut,
                                      labelCommutationIcon};

            foreach (Elegant.Ui.Label l in buttons)
            {
                SizingAndSpacing.SetLabelWidth(l);
            }

            SizingAndSpacing.EqualizeControlsWidth(
            flowLayoutPanelNameIcon, labelCommutationName);

            // ScaledPixels converts the design width for the current scale.
            splitButtonSettings.Width = SizingAndSpacing.ScaledPixels(150);

            // The item height is set again after scaling so the gallery rebuilds its content; 36
            // at a scale factor of 1.5 gives 54 pixels.
            galleryCommutations.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor); // provoke ribbon to rebuild content
            if (ElectrodeEditor != null)
                ElectrodeEditor.ResizeControls();
            listBoxErrors.ResizeControls();
        }

        private void Localize()
        {
            labelCaption.Text = Strings.CommutationsOptionsPage_Caption;
            separatorCommultationsList.Text = Strings.CommutationsOptionsPage_SeparatorLibrary;
            // Each separator is invalidated after its text changes, so the new caption is painted.
            separatorCommultationsList.Invalidate();
            separatorElectrodesList.Text = Strings.CommutationsOptionsPage_SeparatorElectrodes;
            separatorElectrodesList.Invalidate();
            separatorScheme.Text = Strings.CommutationsOptionsPage_SeparatorScheme;
            separatorScheme.Invalidate();

            labelCommutationName.Text = Strings.ApplicationOptionsDlg_labelName;
            // The shortcut label text is cleared, and SetupLibraryInterface keeps the label
            // hidden.
            labelCommutationShortcut.Text = "";
            
            // One string serves as the screen tip for both the name box and its label, and the
            // icon tip is shared the same way below.
            textBoxCommutationName.ScreenTip.Text = labelCommutationName.ScreenTip.Text = Strings.CommutationsOptionsPage_CommName_Tip;

            labelCommutationIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            galleryCommutationIcon.ScreenTip.Text = labelCommutationIcon.ScreenTip.Text = Strings.CommutationsOptionsPage_CommIcon_Tip;


            separatorErrors.Text = Strings.ApplicationOptionsDlg_separatorErrorList;

            toggleButtonShowNumbers.Text = Strings.CommutationsOptionsPage_CheckBoxUseNumbers_Text;
            toggleButtonShowNumbers.ScreenTip.Text = Strings.CommutationsOptionsPage_CheckBoxUseNumbers_Tip;
            toggleButtonShowCoords.Text = Strings.CommutationsOptionsPage_CheckBoxShowCoordinates_Text;
            toggleButtonShowCoords.ScreenTip.Text = Strings.CommutationsOptionsPage_CheckBoxShowCoordinates_Tip;
            buttonMenuPublish.Text = Strings.CommutationsOptionsPage_buttonExportToRTF_Text;
            buttonMenuPublish.ScreenTip.Text = Strings.CommutationsOptionsPage_buttonExportToRTF_Tip;

            // The split button face and its Settings menu item share one text.
            splitButtonSettings.Text = buttonMenuSettings.Text = Strings.CommutationsOptionsPage_ButtonAdvanced_Text;
            buttonMenuSettings.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonAdvanced_Tip;

            buttonAddCommutation.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonAddComm_Tip;
            buttonCopyCommutation.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonDublicateComm_Tip;
            buttonUpCommutation.ScreenTip.Text = Strings.CommutationsOptionsPage_buttonUpComm_Tip;
            buttonDownCommutation.ScreenTip.Text = Strings.CommutationsOptionsPage_buttonDownComm_Tip;
            buttonDeleteCommutation.ScreenTip.Text = Strings.CommutationsOptionsPage_buttonDeleteComm_Tip;
            buttonSetDefault.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonSetDefault_Tip;
            buttonExport.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonExport_Tip;
            buttonImport.ScreenTip.Text = Strings.CommutationsOptionsPage_ButtonImport_Tip;

            if (ElectrodeEditor != null)
            {
                // The grid editor localizes itself last, and only once it exists.
                ElectrodeEditor.Localize();
            }
        }

        #endregion

        /// <summary>
        /// AutoSize on the head control is turned off while the dialog switches pages and turned
        /// back on in EndPageSwitch.
        /// </summary>
        public override void BeginPageSwitch()
        {
            base.BeginPageSwitch();
            if (headControl != null)
            {
                headControl.AutoSize = false;
            }
        }

        /// <summary>
        /// Base handling runs first in both switch methods, and head AutoSize is set after it.
        /// </summary>
        public override void EndPageSwitch()
        {
            base.EndPageSwitch();
            if (headControl != null)
            {
                headControl.AutoSize = true;
            }
        }

        #region Device config switch

        /// <summary>
        /// Hides the device config gallery and its label. No other code on the page makes them
        /// visible again.
        /// </summary>
        void SetupOverrideDeviceGallery()
        {
            galleryDeviceConfig.Visible = false;
            labelDeviceConfig.Visible = false;
        }

        void PopulateOverrideConfigList()
        {
        }

        /// <summary>
        /// Returns null when there is no code override, and the resource manager then picks the
        /// hardware itself. With an override it still returns null here.
        /// </summary>
        private List<Resource_MultiChannel> GetOverrideHardwareResourceList()
        {
            if (AppSharedData.conf.SysPar.CommnutationProfileCodeOverride == CommutationProfileCode.Undefined)
                return null; // resource manager is fine

            List<Resource_MultiChannel> outlets = null;

            return outlets;
        }

        #endregion

        #region Forward handling library operation

        /// <summary>
        /// The grid holds the edits and the library item does not, so they must be extracted before
        /// the library switches items or they are lost.
        /// </summary>
        void li_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            // store old current electrode grid into Library InOut item
            if (li.CurrentItem != null)
            {
                ElectrodeEditor.Extract(li.CurrentItem);
            }
        }

        /// <summary>
        /// Loads the newly current item into the grid and head the same way BeforePageEnter does,
        /// but without re-engaging the input. It then runs a full layout pass and refreshes the
        /// buttons once the updating flag is cleared.
        /// </summary>
        void li_AfterCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;
            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();

                // Extra electrodes from the previous profile are cleared before the new one is
                // loaded, so none are left on the head.
                headControl.ResetElectrodeLayout(true);  // first, clear auxilliary electrodes

                if (li.CurrentItem != null)
                {
                    UpdateFullCommutation(li.CurrentItem);

                    GridEditMode mode = GetGridEditMode(fullcommutation);
                    CommutationProfile auxmask = fullcommutation?.Clone() as CommutationProfile;

                    // Numeric modes are derived from the rebuilt full profile before the grid
                    // loads.
                    UpdateNumericModes();
                    ElectrodeEditor.Load(fullcommutation, li.CurrentItem, mode);
                    headControl.UdpateInteractionLevel(li.CurrentItem, mode);
                }
                else
                {
                    // With no item, the grid is emptied and editing is blocked. Numbering falls
                    // back to the same default that UpdateNumericModes uses without a resource.
                    ElectrodeEditor.Load(null, null, GridEditMode.Nothing);
                    headControl.UdpateInteractionLevel(null, GridEditMode.Nothing);
                    ElectrodeEditor.NumericSupportMode = ElectrodeNumericMode.NumericNamingANDOnTheHead;
                }
                UpdateLayout(UpdateLayoutMode.UpdateAll);
            }
            finally
            {
                this.ResumeLayout(false);
                ControlsUpdating = false;
            }
            UpdateButtons();
        }

        /// <summary>
        /// Stores the current item's compact file name as the default in the config, lets the
        /// library interface re-mark the default item, and repaints the gallery so the Default flag
        /// from GetGalleryValueFlags shows.
        /// </summary>
        private void buttonSetDefault_Click(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            if (li.CurrentItem != null)
            {
                CommutationProfile profile = li.CurrentItem;
                
                AppSharedData.conf.InputDefPar.CommutationProfileFileName = profile.Parameters.CompactFileName;

                // Update Library/InProfileItem
                li.UpdateDefaultItem(AppSharedData.conf.InputDefPar.CommutationProfileFileName);

                galleryCommutations.Refresh();
            }
        }

        #endregion



        /// <summary>
        /// Selecting an error selects the grid rows listed in that error's indices.
        /// </summary>
        private void listBoxErrors_SelectionChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            if (listBoxErrors.SelectedItem != null)
            {
                GridError be = listBoxErrors.SelectedItem as GridError;
                ElectrodeEditor.SetSelectedByError(be.Indices);
            }
        }

        /// <summary>
        /// обработка всех возможных сигналов об изменении в отведениях. отведения могут пометить новый уровень как измененный
        /// </summary>
        void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            // Each change level adds update flags, and their union is applied once at the end, so
            // one event causes at most one layout update.
            UpdateLayoutMode layoutUpdMode = UpdateLayoutMode.Nothing;
            bool invalidatedata = false;

            //if the table has been updated, it is worth updating layout
            if (e.Level == GlobalGridChangeLevel.ModelRecalculation)
            {
                // Recalculation redraws only the head. Linking also refreshes the data area, which
                // holds the error list.
                layoutUpdMode |= UpdateLayoutMode.UpdateHead;
            }
            if (e.Level == GlobalGridChangeLevel.ModelLinking)
            {
                layoutUpdMode |= UpdateLayoutMode.UpdateHead;
                layoutUpdMode |= UpdateLayoutMode.UpdateData;
            }

            // Adding or removing a row changes the entry count, so the page is marked with the
            // stronger edit level.
            if ((e.Level & GlobalGridChangeLevel.StructureFlag) > 0) //Row added or removed
            {
                layoutUpdMode |= UpdateLayoutMode.UpdateRefs;
                layoutUpdMode |= UpdateLayoutMode.UpdateSelection;
                layoutUpdMode |= UpdateLayoutMode.UpdateData;
                layoutUpdMode |= UpdateLayoutMode.UpdateErrors;
                layoutUpdMode |= UpdateLayoutMode.UpdateCaption;
                // invalidatedata repaints the grid after the layout update.
                invalidatedata = true;

           	    EditChanged(PageEditLevel.LibraryItemEntriesCountChanged); //all entries updated!
            }

            // Minor cell edits choose flags by column, and every one of them marks the item's
            // entry parameters as changed.
            if (e.Level == GlobalGridChangeLevel.CellMinor)
            {
                invalidatedata = true;

                switch (e.ColumnType)
                {
                    case GridEditorColumnType.PhysicalInputUID:
                         
                        // вызвать обновление списка и ошибок раз изменилась строка
                        layoutUpdMode |= UpdateLayoutMode.UpdateRefs;
                        layoutUpdMode |= UpdateLayoutMode.UpdateSelection;
                        layoutUpdMode |= UpdateLayoutMode.UpdateData;
                        layoutUpdMode |= UpdateLayoutMode.UpdateErrors;
                        layoutUpdMode |= UpdateLayoutMode.UpdateCaption;
                        break;


                    // Name edits of either UID rebuild the head without the selection flag, so the
                    // head is redrawn without connections.
                    case GridEditorColumnType.PrimaryUIDText:
                    case GridEditorColumnType.SecondaryUIDText:
                         
                        layoutUpdMode |= UpdateLayoutMode.UpdateRefs;
                        layoutUpdMode |= UpdateLayoutMode.UpdateHead;
                        layoutUpdMode |= UpdateLayoutMode.UpdateData;
                        layoutUpdMode |= UpdateLayoutMode.UpdateErrors;
                        layoutUpdMode |= UpdateLayoutMode.UpdateCaption;
                        break;


                    // значит было изменено регулируемое значение
                    case GridEditorColumnType.PrimaryShape:
                    case GridEditorColumnType.SecondaryShape:
                    case GridEditorColumnType.Selected:
                         
                        //вызвать обновление ошибок и списка
                        layoutUpdMode |= UpdateLayoutMode.UpdateRefs;
                        layoutUpdMode |= UpdateLayoutMode.UpdateSelection;
                        layoutUpdMode |= UpdateLayoutMode.UpdateData;
                        layoutUpdMode |= UpdateLayoutMode.UpdateErrors;
                        layoutUpdMode |= UpdateLayoutMode.UpdateCaption;
                        break;

                    //  changed group
                    case GridEditorColumnType.GroupID:
                         
                         //вызвать обновление ошибок и списка
                        layoutUpdMode |= UpdateLayoutMode.UpdateRefs;
                        // Group changes leave out the caption flag but otherwise match the shape
                        // case.
                        layoutUpdMode |= UpdateLayoutMode.UpdateSelection;
                        layoutUpdMode |= UpdateLayoutMode.UpdateData;
                        layoutUpdMode |= UpdateLayoutMode.UpdateErrors;
                        break;

                    // Referent and PolyToEEG changes only repaint the grid and mark the item as
                    // edited; the head and the error list are left as they are.
                    case GridEditorColumnType.Referent:
                        break;

                    case GridEditorColumnType.PolyToEEG:
                        break;

                    default:
                        break;
                }
                // This is a weaker edit level than structural changes, which report
                // LibraryItemEntriesCountChanged.
                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }


            // Called even when no flag is set; UpdateLayout then returns at once.
            UpdateLayout(layoutUpdMode);

            if (invalidatedata)
                ElectrodeEditor.Grid.Invalidate();
        }
        #region buttons realization
       
        /// <summary>
        /// Switching the device config stores the override, then runs a full leave, save and
        /// re-enter cycle, so the resources and the full commutation are rebuilt for the new codes.
        /// </summary>
        private void galleryDeviceConfig_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (ControlsUpdating)
            {
                return;
            }
            if (galleryDeviceConfig.SelectedItem != null)
            {
                GalleryValue<DeviceConfigSelection> item = galleryDeviceConfig.SelectedItem as GalleryValue<DeviceConfigSelection>;
                if (item != null)
                {
                    // The override is stored first, so the leave, save and enter cycle below sees
                    // it.
                    AppSharedData.conf.SysPar.CommnutationProfileCodeOverride = item.Value.profileCode;

                    BeforePageLeave();
                    SaveConfigParameters();
                    // Runs between save and enter, so a locked page emphasizes the session item
                    // again under the new override.
                    UpdateCurrentFileCommutation();

                    BeforePageEnter(false);
                    AfterPageEnter();

                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Pressed means naming-only numbering and released means no numbering. Names are refreshed
        /// before the sort, so the sort uses the new names.
        /// </summary>
        private void toggleButtonShowNumbers_PressedChanged(object sender, EventArgs e)
        {
            // updatingControls is set while UpdateButtons sets the pressed state, so code-driven
            // toggles do not write back into the settings.
            if (updatingControls)
                return;

            ElectrodeEditor.Settings.NumericMode = toggleButtonShowNumbers.Pressed ?
                              NumericShowMode.NumericNamingOnly : NumericShowMode.NoNumericNaming;

            ElectrodeEditor.UpdatePhysicalNames();
            // When numbering is on, rows are sorted by primary UID name.
            if (ElectrodeEditor.Settings.NumericMode.IsOn())
                ElectrodeEditor.SetSortColumn(ElectrodeEditor.Grid.DataSource as GridEditorBindingSource<ElectrodeGridObject>, 
                        nameof(ElectrodeGridObject.PrimaryUIDName), true);

            // A full layout refresh follows, and the grid is repainted for the changed names.
            UpdateLayout(UpdateLayoutMode.UpdateAll);
            ElectrodeEditor.Grid.Invalidate();
        }

        /// <summary>
        /// Copies the toggle state into the grid editor's coordinate setting and refreshes the
        /// whole layout.
        /// </summary>
        private void toggleButtonShowCoords_PressedChanged(object sender, EventArgs e)
        {
            if (updatingControls)
                return;

            ElectrodeEditor.Settings.CoordinatesEnabled = toggleButtonShowCoords.Pressed;
            UpdateLayout(UpdateLayoutMode.UpdateAll);
        }

        /// <summary>
        /// The split button face and the Settings menu item open the same dialog.
        /// </summary>
        private void splitButtonSettings_ButtonClick(object sender, EventArgs e)
        {
            ShowCommutationSettings();
        }

        private void buttonMenuSettings_Click(object sender, EventArgs e)
        {
            ShowCommutationSettings();
        }

        private void buttonPublish_Click(object sender, EventArgs e)
        {
            // Publishes the grid table through the editor. UpdateButtons enables this menu item
            // only while there is a current item.
            ElectrodeEditor.PublishTable(null);
        }

        #region empty button handlers

        private void buttonAddLead_Click(object sender, EventArgs e) { }

        private void buttonUpLead_Click(object sender, EventArgs e) { }

        private void buttonDownLead_Click(object sender, EventArgs e) { }

        private void buttonDeleteLead_Click(object sender, EventArgs e) { }

        private void buttonCopyElectrode_Click(object sender, EventArgs e) { }

        #endregion
        #endregion

        #region handling events from head controls

        /// <summary>
        /// Forwards the head's electrode edit, with its UID and its Theta and Phi angles, to the
        /// grid editor.
        /// </summary>
        private void OnHead_controller_EditElectrodeEx(object sender, EditElectrodeEventArgsEx e)
        {
            ElectrodeEditor.EditElectrodeEx(e.uid, e.Theta, e.Phi);
        }

        /// <summary>
        /// A1 and A2 are selected in the table through T1 and T2, the same mapping used when the
        /// head items are built.
        /// </summary>
        private void OnHead_controller_ElectrodeSelected(object sender, ElectrodeSelectedEventArgs e)
        {
            if (e.uidItem != null)
            {
                UID uid = e.uidItem.uid;
                if (uid == UID.A1) uid = UID.T1;
                else if (uid == UID.A2) uid = UID.T2;
                // highlight electrodes on the table            
                ElectrodeEditor.SelectRowsWithElectrode(uid, SelectRowsWithElectrodeMode.SecondaryOrPrimary);
            }
        }

        /// <summary>
        /// Selecting a connection on the head clears the grid's row selection.
        /// </summary>
        private void OnHead_controller_ConnectionSelected(object sender, ConnectionSelectedEventArgs e)
        {
            ElectrodeEditor.ClearSelection();
        }



        #endregion

        #endregion


        /// <summary>
        /// Refreshes the parts of the page named by Mode. The grid is always extracted and errors
        /// are always collected, but they reach the highlights, caption, head or error list only
        /// for the flags that are set. Example: UpdateHead alone rebuilds the head electrodes
        /// without connections and leaves the error list as it was.
        /// </summary>
        public void UpdateLayout(UpdateLayoutMode Mode)
        {
            if (Mode == UpdateLayoutMode.Nothing)
                return;

            // The grid is the live copy of the profile being edited, so each refresh pulls it into
            // a scratch profile first; the head, referents and errors are then computed from what
            // is on screen, not from the stored library item.
            CommutationProfile cp = new CommutationProfile();
            ElectrodeEditor.Extract(cp);


            // Referents are recalculated only when asked or when none exist yet; the first call
            // after the page is built always takes this branch, so the referent kit is never null
            // below it.
            if ((Mode & UpdateLayoutMode.UpdateRefs) > 0
               || recentRefkit == null)
            {
                var outlets = GetOverrideHardwareResourceList();
                // The full commutation is rebuilt from the scratch profile, so grid edits reach
                // the head before the input is engaged again.
                UpdateFullCommutation(cp);
                CommutationProfile corig = null;
                // Passing the scratch profile by reference lets the resource manager adjust it
                // while engaging the input; the referent kit and electrode space below are then
                // taken from that adjusted profile.
                MasterInput = AppSharedData.ResMan.EngageInput(
                    InputDataType.Polysomnography,
                    EngageInputMode.Auto, outlets, false, ref cp, ref corig);

                // обновить доступность операций в головном контроллере
                ReferentOverrideFlags flags = ReferentOverrideFlags._AsUnipolar;
                // The kit is computed with the unipolar override flag and kept for later calls
                // that do not ask for referents.
                recentRefkit = AppSharedData.ResMan.
                    GetCurrentReferentKit(cp, flags);
                UpdateElectrodeSpace(cp);
                UpdateUIDItemsAttributes(recentRefkit);
            }

            // GetConnections fills a fresh error list with grid errors, and referent errors for
            // each device are added below.
            GridErrorList errors = new GridErrorList();
            var digestedConnections = ElectrodeEditor.GetConnections(errors);
            if (MasterResourcesValid)
            {
                for (int i = 0; i < MasterResources.Count; i++)
                {
                    // в зависимости от удвоения - для главного устройства просто ошибка, для подчиненного класса ошибка
                    int glbindex = -1;
                    // In dual-device mode the error carries the device index; otherwise it gets
                    // -1.
                    if (AppSharedData.ResMan.DualDeviceMode)
                        glbindex = i;

                    // A device with no referent scope is skipped and adds no error.
                    ReferentScope refscope = recentRefkit.GetReferentScope(i);
                    if (refscope != null)
                    {
                        // Valid is reset to true on each pass, so a scope marked invalid earlier
                        // is checked afresh.
                        refscope.Valid = true;

                        // учесть режим "без режима"
                        if (refscope.RefMode == ReferentOperationMode.__DoNotUse)
                            //do not apply!
                        {
                            // Codes 64, 32 and 128 are passed to the error list and turned into
                            // text by OnJointListBoxGetItemParameters. A scope marked invalid here
                            // is not applied.
                            errors.Add(64u, glbindex, -1, -1, false);
                            refscope.Valid = false;
                        }
                        else
                        {
                            // Validation uses the config input defaults, this device and its
                            // index, and the full commutation, with no override flags.
                            ReferentOperationMode refval =
                                ResourceCommon.ValidateReferentOperationMode(Config.Data.InputDefPar, refscope.RefMode,
                                    MasterResources[i], i, fullcommutation, ReferentOverrideFlags._None);

                            // If validation returns a different mode, the mode requested in the
                            // scope cannot be used with this device and commutation, so it is
                            // reported instead of being applied silently.
                            if (refval != refscope.RefMode)
                            {
                                //do not apply!
                                errors.Add(32u, glbindex, -1, -1, false);
                                refscope.Valid = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no engaged master resource there are no referent scopes to check, so a
                // single page-wide error is added.
                errors.Add(128u, -1, false);
            }


            // Highlights are refreshed only for UpdateErrors, even though errors are collected on
            // every call.
            if ((Mode & UpdateLayoutMode.UpdateErrors) > 0)
                ElectrodeEditor.UpdateAllHighlights();

            if ((Mode & UpdateLayoutMode.UpdateCaption) > 0)
                this.HeadCaption.SetParameters(AppSharedData.ResMan, recentRefkit, null,
                    Secured);

            // Head and selection updates share one rebuild of the electrode list; selection only
            // adds the drawing of connections.
            if ((Mode & (UpdateLayoutMode.UpdateHead | UpdateLayoutMode.UpdateSelection)) > 0)
            {
                // from umbrella electrode list pick the ones to be displayed - they are supposed to be connected to model
                List<UIDItem> items = new List<UIDItem>();
                // A null electrode space leaves the item list empty.
                if (AppSharedData.ResMan.electrodeSpace != null)
                    foreach (var u in AppSharedData.ResMan.electrodeSpace)
                    {
                        // Only items that are allowed, displayed on the head and valid are
                        // candidates.
                        if (u.Allowed && u.DisplayedOnHead && u.Valid)
                        {
                            UID uid = u.uid;
                            // A1 and A2 are looked up through T1 and T2 in the full commutation.
                            // The same mapping is used in OnHead_controller_ElectrodeSelected and
                            // UpdateUIDItemsAttributes, so all three must stay in step.
                            if (uid == UID.A1)
                                uid = UID.T1;
                            else if (uid == UID.A2)
                                uid = UID.T2;

                            // Electrodes that the resource space allows but the full commutation
                            // does not contain are left off the head.
                            Electrode e = fullcommutation.GetElectrode(uid);
                            if (e != null)//  ignore refuted electrodes
                                items.Add(u);
                        }
                    }

                // Connections are drawn only when the selection flag is set.
                bool showConnections = (Mode & UpdateLayoutMode.UpdateSelection) > 0;
                head_controller.ElectrodesAndConnectionsWasChanged(items,
                    digestedConnections, showConnections, AppSharedData.ResMan.GetCommonPolyName());
            }

            if ((Mode & UpdateLayoutMode.UpdateData) > 0)
            {
                try
                {
                    ControlsUpdating = true;
                    this.SuspendLayout();
                    tableLayoutPanelMain.SuspendLayout();
                    // обработка возможных ошибок для строк

                    bool showErrorList = false;
                    if (listBoxErrors != null)
                    {
                        // The error list shows only while there are errors. The head panel then
                        // spans 4 rows instead of 7 to make room for the list, which sits in rows
                        // 8 and 9 of the designer table.
                        showErrorList = separatorErrors.Visible = errors.Count > 0;
                        separatorErrors.Visible = listBoxErrors.Visible = showErrorList;
                        // Example: with three errors the head panel spans rows 3 to 6 and the list
                        // shows below it; with no errors the panel spans rows 3 to 9.
                        this.tableLayoutPanelMain.SetRowSpan(panelHeadControl, showErrorList ? 4 : 7);
                        listBoxErrors.SetGridErrorList(errors);
                        listBoxErrors.UpdateSelection(errors);
                    }

                    listBoxErrors.UpdateSelection(errors);
                }
                finally
                {
                    this.ResumeLayout(false);
                    tableLayoutPanelMain.ResumeLayout(false);
                    // ResumeLayout(false) does not lay out, so the explicit PerformLayout calls
                    // are needed to apply the new row span.
                    this.PerformLayout();
            	    this.tableLayoutPanelMain.PerformLayout();
                    ControlsUpdating = false;
                }
            }

        }

        /// <summary>
        /// updatingControls stays set while the toggles are changed here, so their handlers return
        /// early.
        /// </summary>
        private void UpdateButtons()
        {
            try
            {
                updatingControls = true;
                if (li.CurrentItem != null)
                {
                    // Settings and publish need a current item. Without one, every control here is
                    // disabled and both toggles are released.
                    splitButtonSettings.Enabled = true;
                    buttonMenuPublish.Enabled = true;

                    // Number toggling is offered only in naming-only support mode; the pressed
                    // state also needs a support mode in which numbering can be on.
                    toggleButtonShowNumbers.Enabled = ElectrodeEditor.NumericSupportMode == ElectrodeNumericMode.NumericNamingOnly;
                    toggleButtonShowNumbers.Pressed = ElectrodeEditor.Settings.NumericMode.IsOn()
                        && ElectrodeEditor.NumericSupportMode.CanBeON();

                    toggleButtonShowCoords.Enabled = true;
                    // The coordinates toggle mirrors the grid editor's setting.
                    toggleButtonShowCoords.Pressed = ElectrodeEditor.Settings.CoordinatesEnabled;
                }
                else
                {
                    splitButtonSettings.Enabled = false;
                    buttonMenuPublish.Enabled = false;

                    toggleButtonShowNumbers.Enabled = false;
                    toggleButtonShowNumbers.Pressed = false;
                    toggleButtonShowCoords.Enabled = false;
                    toggleButtonShowCoords.Pressed = false;
                }

            }
            finally
            {
                updatingControls = false;
            }
        }

        /// <summary>
        /// The settings dialog is created once and reused. Changes are applied only on OK, and a
        /// change of electrode system rebuilds the electrode space.
        /// </summary>
        void ShowCommutationSettings()
        {
            if (SettingsDlg == null)
                SettingsDlg = new CommSettingsDlg();

            GridEditMode engage_mode = GetGridEditMode(fullcommutation);

            // Editing is possible only when the full commutation allows some grid edit mode;
            // locked and service profiles give Nothing.
            bool isedit = engage_mode != GridEditMode.Nothing;

            var commutation = li.CurrentItem;
            if (commutation == null)
                return;

            // Settings are validated before the old electrode system is read, so the comparison
            // after OK starts from a valid value.
            commutation.ValidateSettings();

            CommutationElectrodeSystem oldsys = commutation.Settings.CommSystem;

            // The main engaged master resource is given to the dialog along with the edit and lock
            // flags.
            Resource_MultiChannel res = AppSharedData.ResMan.GetMainMasterEngagedResource();
            
            // The dialog is shown only if Setup succeeds. On OK, the electrode system and
            // impedance setting are read back from the grid editor's settings into the current
            // profile.
            if (SettingsDlg.Setup(isedit, Secured, res, ElectrodeEditor) && SettingsDlg.ShowDialog() == DialogResult.OK)
            {
                commutation.SetCommSystem(ElectrodeEditor.Settings.CommSystem);
                commutation.Settings.ImpedanceEnabled = ElectrodeEditor.Settings.ImpedanceEnabled;
                // Example: moving to another electrode system rebuilds the electrode space for the
                // current item before the layout refresh.
                if (oldsys != commutation.Settings.CommSystem)
                    UpdateElectrodeSpace(li.CurrentItem);

                ElectrodeEditor.UpdatePhysicalNames();

               if(ElectrodeEditor.Settings.NumericMode.IsOn())
                    ElectrodeEditor.SetSortColumn(ElectrodeEditor.Grid.DataSource as GridEditorBindingSource<ElectrodeGridObject>, 
                    nameof(ElectrodeGridObject.PrimaryUIDName), true);

                UpdateLayout(UpdateLayoutMode.UpdateAll);                
                ElectrodeEditor.Grid.Invalidate();

                // The gallery is repainted because the impedance setting feeds the gallery flags.
                galleryCommutations.Refresh();
            }
        }
        /// <summary>
        /// Builds the render-only profile: one electrode for each UID emitted by each real engaged
        /// resource, with codes, settings, groups and parameters copied from the current profile.
        /// Returns null with no engaged resource.
        /// </summary>
        private CommutationProfile CreateFullCommutation(CommutationProfile CurrentCommutation)
        {
            // создаем начальную коммутацию
            CommutationProfile fcommutation = new CommutationProfile();

            if (!MasterResourcesValid)
                return null;

            // The library default codes follow the current resources each time the full profile is
            // built.
            AppSharedData.CommutationsLib.SetDefaultProfileCodeList(MasterResources);

            AppearanceResource? appearance = AppSharedData.ResMan.GetMainAppearanceResource();
            // Without a main appearance a default-constructed one is used, so the checks below
            // always have a value.
            if (appearance == null)
            {
                appearance = new AppearanceResource();
            }

            List<Electrode> tempelectrodes = null;

            
            if (CurrentCommutation != null)
            {
                // This writes the appearance numeric mode into the current profile itself, not
                // only into the copy.
                if(appearance != null)
                    if (appearance.Value.NumericMode == ElectrodeNumericMode.OnTheHeadANDNumericNaming)
                        CurrentCommutation.Settings.NumericMode = NumericShowMode.OnTheHeadANDNumericNaming;
                    else if (appearance.Value.NumericMode == ElectrodeNumericMode.NumericNamingOnly)
                        CurrentCommutation.Settings.NumericMode = NumericShowMode.NumericNamingOnly;

                // The current profile's electrodes are the pool that
                // GetElectrodeInstanceForPhysical reuses from.
                tempelectrodes = CurrentCommutation.Electrodes;

                // Codes are copied, or left null when the current profile has none. Settings,
                // groups and parameters are cloned below.
                if (CurrentCommutation.Codes != null)
                    fcommutation.Codes = CurrentCommutation.Codes.Clone() as CommutationProfileCodesEx;
                else
                    fcommutation.Codes = null;

                fcommutation.Settings = CurrentCommutation.Settings.Clone() as CommutationProfileSettings;
                fcommutation.GroupManager = CurrentCommutation.GroupManager.Clone() as Ralvidor.CommonData.Composite.ElectrodeGroupManager;

                if (AppSharedData.conf.SysPar.ElectrodeGroupDepository == null)
                    AppSharedData.conf.SysPar.ElectrodeGroupDepository = new Ralvidor.CommonData.Composite.ElectrodeGroupManager();
                // Every group manager clone is linked to one shared group store, which is created
                // on first use.
                fcommutation.GroupManager.GroupDepoLink = AppSharedData.conf.SysPar.ElectrodeGroupDepository;

                fcommutation.Parameters = CurrentCommutation.Parameters.Clone() as LibraryItemParameters;
                fcommutation.SortColumn = CurrentCommutation.SortColumn;
            }

            // создаем по отдельному ресурсу и добавляем их УИД
            foreach (var res in MasterResources)
            {
                // первые каналы должны быть уже получены
                if (!res.IsDummy)
                {
                    // The supported referent modes decide the hardware-referent mark set on each
                    // electrode.
                    var refmodes = res.GetSupportedReferentOperationModeListEx(true, 
                        out bool interactive);
                    // проверить все электроды и создать для них электроды в новом профиле
                    IHardwareResource source = res;
                    EmitterDescriptionFactory factory = source.GetEmitterFactory();
                    
                    // A resource without an emitter factory adds nothing.
                    if (factory != null)
                        foreach (var ed in factory)
                        {

                            // Clip, A1, A2, reference, void and AD UIDs are skipped here. A1 and
                            // A2 are shown through T1 and T2.
                            if (ed.UID == UID.T1Clip || ed.UID == UID.A1
                                || ed.UID == UID.T2Clip || ed.UID == UID.A2
                                || ed.UID == UID.REFELECTRODE || ed.UID.IsVOID() || ed.UID.IsAD())
                                continue;

                            UID uid_val = ed.UID;
                            if (uid_val == UID.T1)
                            {
                                uid_val = UID.T1;
                                //создать А1, по Т1
                            }
                            else if (uid_val == UID.T2)
                            {
                                uid_val = UID.T2;
                                //создать А2, по Т2
                            }

                            // Electrodes already in the current profile are reused, so user edits
                            // survive; UIDs without one get a new physical electrode.
                            Electrode elec = Electrode.GetElectrodeInstanceForPhysical(
                                tempelectrodes, uid_val, ed.DeviceIndex, false, res);
                            // The standard name is discovered on this resource for the physical
                            // UID, accepting any name type.
                            elec.StandardPhysicalName = elec.PhysicalUID.
                                DiscoverName(res, UIDNameType.Any);

                            // The hardware-referent mark comes from the emitter's own UID and the
                            // resource's referent modes.
                            elec.HardwareReferent = Ralvidor.Essentials.UIDDefaultsEx.IsHardwareReferent(refmodes, ed.UID);
                            // Electrodes are added in emitter order, and the sort after the loop
                            // sets the final order.
                            fcommutation.AddElectrode(elec);
                        }
                }
            }

            // Sorted by physical UID, the same order UpdateCurrentFileCommutation gives the
            // session clone.
            if (fcommutation.Electrodes != null)
                fcommutation.Electrodes.Sort(CommutationProfile.ComparePhysicalUIDs);

            return fcommutation;
        }

        /// <summary>
        /// Validates the current profile, gives it the library default codes, then rebuilds
        /// fullcommutation from it. A null profile still yields a full profile built from the
        /// resources alone, and no engaged resource yields null.
        /// </summary>
        private void UpdateFullCommutation(CommutationProfile CurrentCommutation)
        {
            if (CurrentCommutation != null)
            {
                CurrentCommutation.ValidateParameters();
                // The current profile gets the library default codes before the full commutation
                // copies its codes.
                CurrentCommutation.Codes.SetList(AppSharedData.CommutationsLib.DefaultCodes);
            }


            fullcommutation = CreateFullCommutation(CurrentCommutation);
        }
        /// <summary>
        /// updates UIDItems used in HeadControl from the full commutation and the referent kit
        /// </summary>
        private void UpdateUIDItemsAttributes(ReferentKit refKit)
        {
            // Nothing is reset while no input is engaged.
            if (MasterInput == null)
                return;

            if (AppSharedData.ResMan.electrodeSpace != null)
                foreach (var u in AppSharedData.ResMan.electrodeSpace)
                {
                    // Attributes are reset first so glow and visibility from an earlier profile do
                    // not carry over.
                    u.SetDefaultAttributes(); // сбросим атрибуты - перед тем, как получить их от коммутации

                    if (fullcommutation != null)
                    {
                        UID uid = u.uid;
                        bool inverse = false;

                        // inverse marks items reached through the A1 to T1 or A2 to T2 mapping,
                        // which get an extra support check below.
                        if (uid == UID.A1)
                        {
                            inverse = true; uid = UID.T1;
                        }
                        else if (uid == UID.A2)
                        {
                            inverse = true; uid = UID.T2;
                        }

                        var el = fullcommutation.GetElectrodeInstance(uid, true);
                        if (el != null)
                            // может быть null если для заданного UID метки нет в пресете коммутации
                        {
                            int eDeviceIndex = el.DeviceIndex;
                            // The electrode's device index selects the engaged resource used for
                            // the names and the support check.
                            IHardwareResource r = AppSharedData.ResMan.GetMasterEngagedResource(eDeviceIndex);
                            if (r == null)
                                continue;//definitely wrong, something with who set up the commutation

                            // rude check for unknown support code state - apply dummies
                            if (inverse)
                            {
                                // When the device does not support T1 or T2 for A1 or A2 and
                                // referents cannot be customized, the item is hidden on the head
                                // and in the menu.
                                bool valid = r.IsSupported(uid, InputDataType.Polysomnography);
                                if (!valid && !ElectrodeEditor.ReferentsCustomizable)
                                {
                                    u.AllowedAsPrimary = false;
                                    u.DisplayedOnHead = false;
                                    u.DisplayedInMenu = false;
                                    continue;
                                }
                            }

                            // The physical name comes from the logical UID and the commutation
                            // name from the electrode, both discovered on that resource.
                            u.MasterDeviceIndex = AppSharedData.ResMan.GetMasterEngagedResourceIndex(eDeviceIndex);
                            u.PhysicalName = el.LogicalUID.DiscoverName(
                                r, UIDNameType.Any);
                            u.CommutationLogicalName = el.DiscoverName(r, UIDNameType.Any);

                            // A matched item is shown as a valid external circle that can serve as
                            // primary and secondary.
                            u.UpdateCoordinates(el.Coords);
                            u.Align = GenericAlign.External;
                            u.ValidAsPrimary = true;
                            u.ValidAsSecondary = true;
                            u.DisplayedOnHead = true;
                            u.DisplayedInMenu = true;
                            u.Shape = ElectrodeShape.Circle;
                            u.OutletMode = ElectrodeOutLetMode.Valid;
                            if (el.LogicalUID == UID.SWEEP_TRIGGER)
                            {
                                u.OutletMode = ElectrodeOutLetMode.Invalid;
                            }

                            // An electrode with state 0 is shown as excluded, and this overrides
                            // the sweep trigger's invalid mark.
                            if (el.State == 0)
                            {
                                u.OutletMode = ElectrodeOutLetMode.Excluded;
                            }
                        }
                        //
                        if (u.uid == UID.REFELECTRODE
                            && refKit.IsHighlighted(UID.Undefined, false))
                        {
                            var mode =
                                refKit.GetMode(u.MasterDeviceIndex);
                            if (mode == ReferentOperationMode.Hardware)
                            {
                                u.SetGlow(ElectrodeGlowMode.Referent, ElectrodeArrange.GlowColorRef);
                            }
                        }

                        // определить референт для электродов из группы

                        if (u.uid.IsBIO())
                        {
                            // получаем парный (активный) электрод
                            uid = u.uid.GetTwinUID();
                            //с ним и сравниваем

                        }

                        // A group ID of 0 gets no group glow, and neither does an ID with no
                        // existing group.
                        if (el != null)
                        {
                            // определить группу
                            if (el.GroupID != 0
                                 && ElectrodeEditor.GroupMan != null)
                            {
                                var group = ElectrodeEditor.GroupMan.GetExistingGroup(el.GroupID);
                                if (group != null)
                                {
                                    u.SetGlow(ElectrodeGlowMode.Group, group.GlyphColor.ToColor());
                                }
                            }
                        }

                        //
                        if (refKit.IsHighlighted(u.uid)
                          || refKit.IsHighlighted(uid))
                        {
                            // Referent glow is applied after group glow, for a highlight on either
                            // the item's own UID or the looked-up UID.
                            u.SetGlow(ElectrodeGlowMode.Referent, ElectrodeArrange.GlowColorRef);
                        }
                    }
                }
        }

        /// <summary>
        /// Turns the error code stored in the list item, such as the 64, 32 or 128 added in
        /// UpdateLayout, into text for its device index.
        /// </summary>
        private void OnJointListBoxGetItemParameters(object sender, ErrorListBoxGetItemParametersEventArgs e)
        {
            e.Text = ((ElectrodeGridError)e.Code).GetElectrodesErrorDescription(e.DeviceIndex);
        }

        /// <summary>
        /// When there is no override and the page is locked, only the In item is visible. Otherwise
        /// only the "dummy" service item is hidden.
        /// </summary>
        bool IsVisible(CommutationProfile profile)
        {
            if (AppSharedData.conf.SysPar.CommnutationProfileCodeOverride == CommutationProfileCode.Undefined &&
                        Secured)
            {
                bool a = profile == AppSharedData.CommutationsLib.InItem;
                return a;
            }
            else
            {
                // Только дамми-вариант должен быть скрыт!!!!
                if (profile.IsService && profile.Parameters.ServiceID == "dummy")
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Combines a null check, the visibility rule and compatibility with the given resources.
        /// The library filter passes MasterResources, and InitializePage passes its freshly read
        /// list.
        /// </summary>
        private bool IsVisibleAndSupported(CommutationProfile profile, List<Resource_MultiChannel> masterResourceList)
        {
            return profile != null && IsVisible(profile) &&
                   profile.CompatibleWith(masterResourceList);
        }




        /// <summary>
        /// Service profiles get fixed codes by service ID and names from the library on each call.
        /// "default" takes the library default codes only in the DI create mode, and is always set
        /// to naming-only numbering.
        /// </summary>
        private void UpdateDefaultProfile()
        {
            AppearanceResource? appearance = AppSharedData.ResMan.GetMainAppearanceResource();
            if (appearance == null)
            {
                appearance = new AppearanceResource();
            }

            foreach (CommutationProfile cp in AppSharedData.CommutationsLib)
            {
                if (cp.IsService)
                {
                    // A service profile without codes first gets an empty set, so the codes below
                    // have a target.
                    if (cp.Codes == null)
                        cp.Codes = new CommutationProfileCodesEx();

                    switch (cp.Parameters.ServiceID)
                    {
                            // replace "as is" with commutation built into resource appearance
                            case "smartbfb2": cp.Codes.Set(CommutationProfileCode.Bip2AsBip2, 1); break;
                            case "smartbfb6": cp.Codes.Set(CommutationProfileCode.BipAsBip6, 1); break;
                            case "smartbfb8": cp.Codes.Set(CommutationProfileCode.Bip2AsBip8, 1); break;
                            case "smarttouch16": cp.Codes.Set(CommutationProfileCode.EniAsEni16, 1); break;
                            case "smarttouch24": cp.Codes.Set(CommutationProfileCode.EniAsEni24, 1); break;
                            case "smarttouch32": cp.Codes.Set(CommutationProfileCode.EniAsEni, 1); break;
                            case "default":
                                if(appearance.Value.CreateMode == CreateCommutationMode.CommutationDI)
                                {
                                    CommutationProfileCodesEx codes =
                                        AppSharedData.CommutationsLib.DefaultCodes;
                                        cp.Codes.SetList(codes);
                                }
                                break;
                    }
                    // Each service profile is renamed and validated after its codes are set.
                    cp.Parameters.Name = AppSharedData.CommutationsLib.GetProfileName(cp);
                    cp.ValidateSettings();
                    if (cp.Parameters.ServiceID == "default")
                        cp.Settings.NumericMode = NumericShowMode.NumericNamingOnly;
                }
            }
        }

        /// <summary>
        /// Editing is blocked on a locked page with no override, with no profile, and for service
        /// profiles. Any other profile is fully editable.
        /// </summary>
        private GridEditMode GetGridEditMode(CommutationProfile profile)
        {
            if (AppSharedData.conf.SysPar.CommnutationProfileCodeOverride == CommutationProfileCode.Undefined &&
                Secured)
            {
                return GridEditMode.Nothing;
            }

            if (profile == null)
                return GridEditMode.Nothing;

            if (profile.IsService)
                return GridEditMode.Nothing;

            return GridEditMode.All;

        }

        #region Designer

        /// <summary>
        /// Container for designer components. popupMenu1 is created with it, and Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Elegant.Ui.MoreColorsButton moreColorsButton1;
        private Elegant.Ui.PictureBox pbChannelsTable;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.Label labelCaption;
        private Elegant.Ui.Label labelCommutationName;
        private Elegant.Ui.TextBox textBoxCommutationName;
        private Elegant.Ui.Label labelCommutationIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelNameIcon;
        private ImageDropDownGallery galleryCommutationIcon;
        private Elegant.Ui.TextBox textBoxCommutationShortcut;
        private Elegant.Ui.Label labelCommutationShortcut;
        private Elegant.Ui.Panel panelHeadControl;
        /// <summary>
        /// Error list in rows 8 and 9 of column 3, shown only while UpdateLayout finds errors.
        /// </summary>
        private GridErrorListBox listBoxErrors;
        private Elegant.Ui.Separator separatorCommultationsList;
        private Elegant.Ui.Separator separatorElectrodesList;
        private Elegant.Ui.Separator separatorScheme;
        private GalleryExt galleryCommutations;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMontageSideButtons;
        private Elegant.Ui.Button buttonAddCommutation;
        private Elegant.Ui.Button buttonCopyCommutation;
        private Elegant.Ui.Button buttonUpCommutation;
        private Elegant.Ui.Button buttonDownCommutation;
        private Elegant.Ui.Button buttonDeleteCommutation;
        private Elegant.Ui.Separator separatorErrors;
        private Elegant.Ui.Button buttonExport;
        private Elegant.Ui.Button buttonImport;
        private Elegant.Ui.Button buttonSetDefault;
        private Elegant.Ui.Label labelDeviceConfig;
        /// <summary>
        /// Device config gallery in row 9, hidden at construction.
        /// </summary>
        private TextDropDownGallery galleryDeviceConfig;
        private Elegant.Ui.SplitButton splitButtonSettings;
        private Elegant.Ui.PopupMenu popupMenu1;
        private Elegant.Ui.Button buttonMenuPublish;
        /// <summary>
        /// Electrode grid in column 2, spanning seven rows from row 2. Cells enter edit mode only
        /// from code, because EditMode is EditProgrammatically.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvElectrodes;
        /// <summary>
        /// The number and coordinate toggles sit in popupMenu1 under the settings split button.
        /// </summary>
        private Elegant.Ui.ToggleButton toggleButtonShowNumbers;
        private Elegant.Ui.ToggleButton toggleButtonShowCoords;
        private Elegant.Ui.Separator separatorSettings;
        private Elegant.Ui.Separator separatorExport;
        private Elegant.Ui.Button buttonMenuSettings;

        /// <summary>
        /// The settings dialog is created in code, so it is released here apart from the designer
        /// components and before the base page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && SettingsDlg != null)
            {
                SettingsDlg.Dispose();
                SettingsDlg = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an 11-row, 4-column table whose columns take 22 percent, auto, 28 percent and 50
        /// percent. Row 3 takes the remaining height, and the last row is fixed at 28 pixels. The
        /// library gallery and side buttons sit in columns 0 and 1, the grid in column 2, and the
        /// scheme, head panel and errors in column 3.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.galleryCommutations = new GalleryExt();
            this.labelCaption = new Elegant.Ui.Label();
            this.flowLayoutPanelMontageSideButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddCommutation = new Elegant.Ui.Button();
            this.buttonCopyCommutation = new Elegant.Ui.Button();
            this.buttonUpCommutation = new Elegant.Ui.Button();
            this.buttonDownCommutation = new Elegant.Ui.Button();
            this.buttonDeleteCommutation = new Elegant.Ui.Button();
            this.buttonSetDefault = new Elegant.Ui.Button();
            this.buttonExport = new Elegant.Ui.Button();
            this.buttonImport = new Elegant.Ui.Button();
            this.flowLayoutPanelNameIcon = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCommutationName = new Elegant.Ui.Label();
            this.textBoxCommutationName = new Elegant.Ui.TextBox();
            this.labelCommutationShortcut = new Elegant.Ui.Label();
            this.textBoxCommutationShortcut = new Elegant.Ui.TextBox();
            this.labelCommutationIcon = new Elegant.Ui.Label();
            this.galleryCommutationIcon = new ImageDropDownGallery();
            this.panelHeadControl = new Elegant.Ui.Panel();
            this.separatorCommultationsList = new Elegant.Ui.Separator();
            this.separatorScheme = new Elegant.Ui.Separator();
            this.listBoxErrors = new GridErrorListBox();
            this.separatorErrors = new Elegant.Ui.Separator();
            this.labelDeviceConfig = new Elegant.Ui.Label();
            this.galleryDeviceConfig = new TextDropDownGallery();
            this.splitButtonSettings = new Elegant.Ui.SplitButton();
            this.popupMenu1 = new Elegant.Ui.PopupMenu(this.components);
            this.toggleButtonShowNumbers = new Elegant.Ui.ToggleButton();
            this.toggleButtonShowCoords = new Elegant.Ui.ToggleButton();
            this.separatorSettings = new Elegant.Ui.Separator();
            this.buttonMenuPublish = new Elegant.Ui.Button();
            this.separatorExport = new Elegant.Ui.Separator();
            this.buttonMenuSettings = new Elegant.Ui.Button();
            this.separatorElectrodesList = new Elegant.Ui.Separator();
            this.dgvElectrodes = new System.Windows.Forms.DataGridView();
            this.pbChannelsTable = new Elegant.Ui.PictureBox();
            this.moreColorsButton1 = new Elegant.Ui.MoreColorsButton();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutations.Popup)).BeginInit();
            this.flowLayoutPanelMontageSideButtons.SuspendLayout();
            this.flowLayoutPanelNameIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutationIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutationIcon.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDeviceConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDeviceConfig.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvElectrodes)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.galleryCommutations, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMontageSideButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelNameIcon, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.panelHeadControl, 3, 3);
            this.tableLayoutPanelMain.Controls.Add(this.separatorCommultationsList, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorScheme, 3, 1);
            this.tableLayoutPanelMain.Controls.Add(this.listBoxErrors, 3, 8);
            this.tableLayoutPanelMain.Controls.Add(this.separatorErrors, 3, 7);
            this.tableLayoutPanelMain.Controls.Add(this.labelDeviceConfig, 0, 8);
            this.tableLayoutPanelMain.Controls.Add(this.galleryDeviceConfig, 0, 9);
            this.tableLayoutPanelMain.Controls.Add(this.splitButtonSettings, 2, 9);
            this.tableLayoutPanelMain.Controls.Add(this.separatorElectrodesList, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.dgvElectrodes, 2, 2);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 11;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(935, 634);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // galleryCommutations
            // 
            this.galleryCommutations.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryCommutations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryCommutations.ExpandButtonVisible = false;
            this.galleryCommutations.Id = "b8dd1483-3080-4477-9529-e02d0689f3f1";
            this.galleryCommutations.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryCommutations.ItemHeight = 40;
            this.galleryCommutations.ItemWidth = 40;
            this.galleryCommutations.Location = new System.Drawing.Point(28, 78);
            this.galleryCommutations.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryCommutations.MaximumItemsInRowCount = 1;
            this.galleryCommutations.MinimumItemsInRowCount = 1;
            this.galleryCommutations.MinimumSize = new System.Drawing.Size(25, 0);
            this.galleryCommutations.Name = "galleryCommutations";
            this.galleryCommutations.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryCommutations.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryCommutations.Popup.RedirectKeyboardInputToChild = false;
            this.galleryCommutations.Popup.Size = new System.Drawing.Size(100, 100);
            this.tableLayoutPanelMain.SetRowSpan(this.galleryCommutations, 4);
            this.galleryCommutations.Size = new System.Drawing.Size(170, 369);
            this.galleryCommutations.TabIndex = 0;
            this.galleryCommutations.TabStop = false;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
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
            this.labelCaption.Size = new System.Drawing.Size(935, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageCommutations)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "_Commutations library";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanelMontageSideButtons
            // 
            this.flowLayoutPanelMontageSideButtons.AutoSize = true;
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonAddCommutation);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonCopyCommutation);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonSetDefault);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonUpCommutation);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDownCommutation);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDeleteCommutation);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonExport);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonImport);
            this.flowLayoutPanelMontageSideButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelMontageSideButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelMontageSideButtons.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.flowLayoutPanelMontageSideButtons.Location = new System.Drawing.Point(203, 92);
            this.flowLayoutPanelMontageSideButtons.Margin = new System.Windows.Forms.Padding(5, 14, 0, 0);
            this.flowLayoutPanelMontageSideButtons.Name = "flowLayoutPanelMontageSideButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelMontageSideButtons, 4);
            this.flowLayoutPanelMontageSideButtons.Size = new System.Drawing.Size(28, 283);
            this.flowLayoutPanelMontageSideButtons.TabIndex = 1;
            // 
            // buttonAddCommutation
            // 
            this.buttonAddCommutation.Id = "81ea7dd6-693e-42d4-8b78-bbacc003399d";
            this.buttonAddCommutation.Location = new System.Drawing.Point(0, 0);
            this.buttonAddCommutation.Name = "buttonAddCommutation";
            this.buttonAddCommutation.Size = new System.Drawing.Size(28, 28);
            this.buttonAddCommutation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddCommutation.TabIndex = 0;
            // 
            // buttonCopyCommutation
            // 
            this.buttonCopyCommutation.Id = "e08d5852-3362-4a0c-bcff-7ff2519462a1";
            this.buttonCopyCommutation.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyCommutation.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyCommutation.Name = "buttonCopyCommutation";
            this.buttonCopyCommutation.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyCommutation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyCommutation.TabIndex = 1;
            // 
            // buttonUpCommutation
            // 
            this.buttonUpCommutation.Id = "61c2ddd0-71e6-4158-a557-0105869ee25b";
            this.buttonUpCommutation.Location = new System.Drawing.Point(2, 110);
            this.buttonUpCommutation.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpCommutation.Name = "buttonUpCommutation";
            this.buttonUpCommutation.Size = new System.Drawing.Size(24, 24);
            this.buttonUpCommutation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpCommutation.TabIndex = 2;
            // 
            // buttonDownCommutation
            // 
            this.buttonDownCommutation.Id = "307c4002-c6d6-4ff9-8bd9-2b0242d4e629";
            this.buttonDownCommutation.Location = new System.Drawing.Point(2, 141);
            this.buttonDownCommutation.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownCommutation.Name = "buttonDownCommutation";
            this.buttonDownCommutation.Size = new System.Drawing.Size(24, 24);
            this.buttonDownCommutation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownCommutation.TabIndex = 3;
            // 
            // buttonDeleteCommutation
            // 
            this.buttonDeleteCommutation.Id = "189df11f-0bd9-427f-81ec-a47c7d8205a3";
            this.buttonDeleteCommutation.Location = new System.Drawing.Point(2, 179);
            this.buttonDeleteCommutation.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteCommutation.Name = "buttonDeleteCommutation";
            this.buttonDeleteCommutation.Padding = new System.Windows.Forms.Padding(3);
            this.buttonDeleteCommutation.Size = new System.Drawing.Size(23, 23);
            this.buttonDeleteCommutation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteCommutation.TabIndex = 4;
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Id = "e5a59803-17bc-4d40-861a-b405e2900138";
            this.buttonSetDefault.Location = new System.Drawing.Point(2, 73);
            this.buttonSetDefault.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Padding = new System.Windows.Forms.Padding(3);
            this.buttonSetDefault.Size = new System.Drawing.Size(23, 23);
            this.buttonSetDefault.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDefault_16)});
            this.buttonSetDefault.TabIndex = 7;
            this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.Id = "5b83e899-7893-4a34-9d93-a59ad31f79db";
            this.buttonExport.Location = new System.Drawing.Point(2, 230);
            this.buttonExport.Margin = new System.Windows.Forms.Padding(2, 28, 0, 0);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Padding = new System.Windows.Forms.Padding(3);
            this.buttonExport.ScreenTip.Text = "_Export";
            this.buttonExport.Size = new System.Drawing.Size(23, 23);
            this.buttonExport.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemExport_16)});
            this.buttonExport.TabIndex = 5;
            // 
            // buttonImport
            // 
            this.buttonImport.Id = "5973d4f8-0bb6-467a-965a-fdcb2a14cbc6";
            this.buttonImport.Location = new System.Drawing.Point(2, 260);
            this.buttonImport.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Padding = new System.Windows.Forms.Padding(3);
            this.buttonImport.ScreenTip.Text = "_Import";
            this.buttonImport.Size = new System.Drawing.Size(23, 23);
            this.buttonImport.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemImport_16)});
            this.buttonImport.TabIndex = 6;
            // 
            // flowLayoutPanelNameIcon
            // 
            this.flowLayoutPanelNameIcon.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelNameIcon, 2);
            this.flowLayoutPanelNameIcon.Controls.Add(this.labelCommutationName);
            this.flowLayoutPanelNameIcon.Controls.Add(this.textBoxCommutationName);
            this.flowLayoutPanelNameIcon.Controls.Add(this.labelCommutationShortcut);
            this.flowLayoutPanelNameIcon.Controls.Add(this.textBoxCommutationShortcut);
            this.flowLayoutPanelNameIcon.Controls.Add(this.labelCommutationIcon);
            this.flowLayoutPanelNameIcon.Controls.Add(this.galleryCommutationIcon);
            this.flowLayoutPanelNameIcon.Location = new System.Drawing.Point(28, 454);
            this.flowLayoutPanelNameIcon.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.flowLayoutPanelNameIcon.Name = "flowLayoutPanelNameIcon";
            this.flowLayoutPanelNameIcon.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelNameIcon, 2);
            this.flowLayoutPanelNameIcon.Size = new System.Drawing.Size(175, 94);
            this.flowLayoutPanelNameIcon.TabIndex = 2;
            // 
            // labelCommutationName
            // 
            this.labelCommutationName.AutoSize = false;
            this.labelCommutationName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCommutationName.Location = new System.Drawing.Point(1, 0);
            this.labelCommutationName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelCommutationName.Name = "labelCommutationName";
            this.labelCommutationName.Size = new System.Drawing.Size(40, 23);
            this.labelCommutationName.TabIndex = 0;
            this.labelCommutationName.Text = "_Name";
            this.labelCommutationName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCommutationName
            // 
            this.flowLayoutPanelNameIcon.SetFlowBreak(this.textBoxCommutationName, true);
            this.textBoxCommutationName.Id = "2aebb51b-da5d-4c78-ae3d-9aad45f1986e";
            this.textBoxCommutationName.Location = new System.Drawing.Point(44, 0);
            this.textBoxCommutationName.Margin = new System.Windows.Forms.Padding(0, 0, 20, 4);
            this.textBoxCommutationName.MaximumSize = new System.Drawing.Size(141, 0);
            this.textBoxCommutationName.Name = "textBoxCommutationName";
            this.textBoxCommutationName.Size = new System.Drawing.Size(110, 23);
            this.textBoxCommutationName.TabIndex = 0;
            this.textBoxCommutationName.TextEditorWidth = 104;
            // 
            // labelCommutationShortcut
            // 
            this.labelCommutationShortcut.AutoSize = false;
            this.labelCommutationShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCommutationShortcut.Location = new System.Drawing.Point(1, 27);
            this.labelCommutationShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelCommutationShortcut.Name = "labelCommutationShortcut";
            this.labelCommutationShortcut.Size = new System.Drawing.Size(50, 23);
            this.labelCommutationShortcut.TabIndex = 5;
            this.labelCommutationShortcut.Text = "_Shortcut";
            this.labelCommutationShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCommutationShortcut
            // 
            this.textBoxCommutationShortcut.AcceptsReturn = true;
            this.textBoxCommutationShortcut.AcceptsTab = true;
            this.flowLayoutPanelNameIcon.SetFlowBreak(this.textBoxCommutationShortcut, true);
            this.textBoxCommutationShortcut.Id = "8b452314-6ab7-477f-8c9d-d97f5003155e";
            this.textBoxCommutationShortcut.Location = new System.Drawing.Point(54, 27);
            this.textBoxCommutationShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 20, 4);
            this.textBoxCommutationShortcut.MaximumSize = new System.Drawing.Size(141, 0);
            this.textBoxCommutationShortcut.Name = "textBoxCommutationShortcut";
            this.textBoxCommutationShortcut.Size = new System.Drawing.Size(70, 23);
            this.textBoxCommutationShortcut.TabIndex = 1;
            this.textBoxCommutationShortcut.TextEditorWidth = 64;
            this.textBoxCommutationShortcut.WordWrap = false;
            // 
            // labelCommutationIcon
            // 
            this.labelCommutationIcon.AutoSize = false;
            this.labelCommutationIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCommutationIcon.Location = new System.Drawing.Point(1, 54);
            this.labelCommutationIcon.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelCommutationIcon.Name = "labelCommutationIcon";
            this.labelCommutationIcon.Size = new System.Drawing.Size(28, 15);
            this.labelCommutationIcon.TabIndex = 2;
            this.labelCommutationIcon.Text = "_Icon";
            this.labelCommutationIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryCommutationIcon
            // 
            this.galleryCommutationIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryCommutationIcon.DefaultPreferedSizeMode = true;
            this.galleryCommutationIcon.DisableInactiveTextStyle = false;
            this.galleryCommutationIcon.DrawHeaderFromSelected = true;
            this.galleryCommutationIcon.DrawItemInfoInHeader = true;
            this.galleryCommutationIcon.ExpandButtonVisible = false;
            this.galleryCommutationIcon.ExpandedLayout = false;
            this.galleryCommutationIcon.HeaderImage = null;
            this.galleryCommutationIcon.HeaderText = null;
            this.galleryCommutationIcon.Id = "76c5afea-c8e9-4484-9a62-e26d96bb9976";
            this.galleryCommutationIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryCommutationIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryCommutationIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryCommutationIcon.ItemHeight = 40;
            this.galleryCommutationIcon.ItemWidth = 40;
            this.galleryCommutationIcon.Location = new System.Drawing.Point(32, 54);
            this.galleryCommutationIcon.MaximumItemsInRowCount = 6;
            this.galleryCommutationIcon.MaxInRibbonTextLength = 100;
            this.galleryCommutationIcon.MinimumItemsInRowCount = 6;
            this.galleryCommutationIcon.Name = "galleryCommutationIcon";
            this.galleryCommutationIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryCommutationIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryCommutationIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryCommutationIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryCommutationIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryCommutationIcon.PopupMaximumItemsInRowCount = 6;
            this.galleryCommutationIcon.PopupMinimumItemsInRowCount = 6;
            this.galleryCommutationIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryCommutationIcon.ScaleBounds = false;
            this.galleryCommutationIcon.ScaleItemsBounds = true;
            this.galleryCommutationIcon.SelectedIsNullImage = null;
            this.galleryCommutationIcon.SelectedIsNullText = null;
            this.galleryCommutationIcon.Size = new System.Drawing.Size(52, 40);
            this.galleryCommutationIcon.TabIndex = 2;
            this.galleryCommutationIcon.UseMnemonic = false;
            // 
            // panelHeadControl
            // 
            this.panelHeadControl.BackColor = System.Drawing.Color.Transparent;
            this.panelHeadControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeadControl.Location = new System.Drawing.Point(497, 79);
            this.panelHeadControl.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.panelHeadControl.Name = "panelHeadControl";
            this.panelHeadControl.Size = new System.Drawing.Size(424, 364);
            this.panelHeadControl.TabIndex = 20;
            this.panelHeadControl.TabStop = false;
            this.panelHeadControl.Text = "panelHeadControl";
            this.panelHeadControl.UseVisualThemeForBackground = false;
            this.panelHeadControl.UseVisualThemeForForeground = false;
            // 
            // separatorCommultationsList
            // 
            this.separatorCommultationsList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorCommultationsList, 2);
            this.separatorCommultationsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorCommultationsList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorCommultationsList.Id = "7019e28e-43b9-4252-89be-25cf9aefc0c8";
            this.separatorCommultationsList.Location = new System.Drawing.Point(14, 49);
            this.separatorCommultationsList.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorCommultationsList.Name = "separatorCommultationsList";
            this.separatorCommultationsList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorCommultationsList.Size = new System.Drawing.Size(217, 22);
            this.separatorCommultationsList.TabIndex = 114;
            this.separatorCommultationsList.Text = "_Commutations Library";
            // 
            // separatorScheme
            // 
            this.separatorScheme.AutoSize = false;
            this.separatorScheme.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorScheme.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorScheme.Id = "c6e7f3a2-3d15-42e5-a989-f35989cfd354";
            this.separatorScheme.Location = new System.Drawing.Point(497, 49);
            this.separatorScheme.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorScheme.Name = "separatorScheme";
            this.separatorScheme.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorScheme.Size = new System.Drawing.Size(424, 22);
            this.separatorScheme.TabIndex = 114;
            this.separatorScheme.Text = "_Scheme";
            // 
            // listBoxErrors
            // 
            this.listBoxErrors.AutoScroll = true;
            this.listBoxErrors.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.listBoxErrors.CausesValidation = false;
            this.listBoxErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxErrors.FormattingEnabled = false;
            this.listBoxErrors.Id = "3394dd68-a615-4ba7-bd81-c0c24315ee49";
            this.listBoxErrors.ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.OwnerDraw;
            this.listBoxErrors.Items.AddRange(new object[] {
                "111111111111111111111111111111111",
                "33333333333333333333333333333",
                "555555555555555555555555555555555",
                "66666666666666666666666666666",
                "7777777777777777777777777777777777777777777777777777"});
            this.listBoxErrors.Location = new System.Drawing.Point(511, 548);
            this.listBoxErrors.Margin = new System.Windows.Forms.Padding(28, 0, 14, 0);
            this.listBoxErrors.MinimumSize = new System.Drawing.Size(0, 58);
            this.listBoxErrors.MultipleSelection = true;
            this.listBoxErrors.Name = "listBoxErrors";
            this.tableLayoutPanelMain.SetRowSpan(this.listBoxErrors, 2);
            this.listBoxErrors.Size = new System.Drawing.Size(410, 58);
            this.listBoxErrors.TabIndex = 5;
            this.listBoxErrors.Text = "listBox1";
            this.listBoxErrors.UserDefinedFixedHeight = 18;
            this.listBoxErrors.SelectionChanged += new System.EventHandler(this.listBoxErrors_SelectionChanged);
            // 
            // separatorErrors
            // 
            this.separatorErrors.AutoSize = false;
            this.separatorErrors.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorErrors.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorErrors.Id = "f23c68ee-e312-413f-b010-60386f3781fc";
            this.separatorErrors.Location = new System.Drawing.Point(497, 519);
            this.separatorErrors.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorErrors.Name = "separatorErrors";
            this.separatorErrors.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorErrors.Size = new System.Drawing.Size(424, 22);
            this.separatorErrors.TabIndex = 119;
            this.separatorErrors.Text = "_Errors";
            // 
            // labelDeviceConfig
            // 
            this.labelDeviceConfig.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelDeviceConfig, 2);
            this.labelDeviceConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeviceConfig.Location = new System.Drawing.Point(28, 555);
            this.labelDeviceConfig.Margin = new System.Windows.Forms.Padding(28, 7, 3, 0);
            this.labelDeviceConfig.Name = "labelDeviceConfig";
            this.labelDeviceConfig.Size = new System.Drawing.Size(200, 23);
            this.labelDeviceConfig.TabIndex = 0;
            this.labelDeviceConfig.Text = "_Device Config:";
            this.labelDeviceConfig.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryDeviceConfig
            // 
            this.galleryDeviceConfig.AutoEllipsis = true;
            this.galleryDeviceConfig.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryDeviceConfig.CustomOwnerDraw = true;
            this.galleryDeviceConfig.DefaultPreferedSizeMode = true;
            this.galleryDeviceConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryDeviceConfig.DrawHeaderFromSelected = true;
            this.galleryDeviceConfig.ExpandButtonVisible = false;
            this.galleryDeviceConfig.ExpandedLayout = false;
            this.galleryDeviceConfig.HeaderText = null;
            this.galleryDeviceConfig.Id = "56a33c3e-ea17-4aa6-ae50-0a08e8d65374";
            this.galleryDeviceConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryDeviceConfig.ImageToTextSpace = 4;
            this.galleryDeviceConfig.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryDeviceConfig.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryDeviceConfig.ItemCategoryFilterDropDownVisible = false;
            this.galleryDeviceConfig.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryDeviceConfig.ItemHeight = 24;
            this.galleryDeviceConfig.ItemWidth = 105;
            this.galleryDeviceConfig.Location = new System.Drawing.Point(28, 578);
            this.galleryDeviceConfig.Margin = new System.Windows.Forms.Padding(28, 0, 7, 0);
            this.galleryDeviceConfig.Name = "galleryDeviceConfig";
            this.galleryDeviceConfig.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryDeviceConfig.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryDeviceConfig.Popup.RedirectKeyboardInputToChild = false;
            this.galleryDeviceConfig.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryDeviceConfig.PopupMaximumItemsInRowCount = 1;
            this.galleryDeviceConfig.PopupMinimumItemsInRowCount = 1;
            this.galleryDeviceConfig.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryDeviceConfig.ScaleBounds = false;
            this.galleryDeviceConfig.ScaleItemsBounds = true;
            this.galleryDeviceConfig.Size = new System.Drawing.Size(163, 24);
            this.galleryDeviceConfig.TabIndex = 1;
            this.galleryDeviceConfig.Text = "galleryDevConfig";
            this.galleryDeviceConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryDeviceConfig.UseMnemonic = false;
            this.galleryDeviceConfig.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryDeviceConfig_SelectedItemChanged);
            // 
            // splitButtonSettings
            // 
            this.splitButtonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.splitButtonSettings.DescriptionText = null;
            this.splitButtonSettings.Id = "70ed5fd7-f9b0-4457-aa03-a74c9e1f04ef";
            this.splitButtonSettings.Location = new System.Drawing.Point(386, 578);
            this.splitButtonSettings.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.splitButtonSettings.Name = "splitButtonSettings";
            this.splitButtonSettings.Popup = this.popupMenu1;
            this.splitButtonSettings.Size = new System.Drawing.Size(97, 23);
            this.splitButtonSettings.TabIndex = 121;
            this.splitButtonSettings.Text = "_Settings...";
            this.splitButtonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.splitButtonSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.splitButtonSettings.ButtonClick += new System.EventHandler(this.splitButtonSettings_ButtonClick);
            // 
            // popupMenu1
            // 
            this.popupMenu1.Items.AddRange(new System.Windows.Forms.Control[] {
                this.toggleButtonShowNumbers,
                this.toggleButtonShowCoords,
                this.separatorSettings,
                this.buttonMenuPublish,
                this.separatorExport,
                this.buttonMenuSettings});
            this.popupMenu1.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.popupMenu1.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.popupMenu1.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonShowNumbers
            // 
            this.toggleButtonShowNumbers.Id = "f57cce7b-3fe2-4b08-bf6f-c0ea4a7643bc";
            this.toggleButtonShowNumbers.Location = new System.Drawing.Point(2, 2);
            this.toggleButtonShowNumbers.Name = "toggleButtonShowNumbers";
            this.toggleButtonShowNumbers.Size = new System.Drawing.Size(160, 23);
            this.toggleButtonShowNumbers.TabIndex = 6;
            this.toggleButtonShowNumbers.Text = "_Show Numbers";
            this.toggleButtonShowNumbers.PressedChanged += new System.EventHandler(this.toggleButtonShowNumbers_PressedChanged);
            // 
            // toggleButtonShowCoords
            // 
            this.toggleButtonShowCoords.Id = "976f1cfb-e1ce-47ce-8a61-6e8b35129f92";
            this.toggleButtonShowCoords.Location = new System.Drawing.Point(2, 25);
            this.toggleButtonShowCoords.Name = "toggleButtonShowCoords";
            this.toggleButtonShowCoords.Size = new System.Drawing.Size(160, 23);
            this.toggleButtonShowCoords.TabIndex = 7;
            this.toggleButtonShowCoords.Text = "_Show Coordinates";
            this.toggleButtonShowCoords.PressedChanged += new System.EventHandler(this.toggleButtonShowCoords_PressedChanged);
            // 
            // separatorSettings
            // 
            this.separatorSettings.Id = "eee0dc21-524a-4b31-b0ca-08cf8c6f68c8";
            this.separatorSettings.Location = new System.Drawing.Point(2, 48);
            this.separatorSettings.Name = "separatorSettings";
            this.separatorSettings.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorSettings.Size = new System.Drawing.Size(160, 5);
            this.separatorSettings.TabIndex = 5;
            this.separatorSettings.Text = "separator1";
            // 
            // buttonMenuPublish
            // 
            this.buttonMenuPublish.Id = "e446bd63-0961-4ff0-982e-01e695230752";
            this.buttonMenuPublish.Location = new System.Drawing.Point(2, 53);
            this.buttonMenuPublish.Name = "buttonMenuPublish";
            this.buttonMenuPublish.Size = new System.Drawing.Size(160, 23);
            this.buttonMenuPublish.TabIndex = 3;
            this.buttonMenuPublish.Text = "_Export to RTF...";
            this.buttonMenuPublish.Click += new System.EventHandler(this.buttonPublish_Click);
            // 
            // separatorExport
            // 
            this.separatorExport.Id = "64e77460-a002-4da6-b6e6-ffe63745a2af";
            this.separatorExport.Location = new System.Drawing.Point(2, 76);
            this.separatorExport.Name = "separatorExport";
            this.separatorExport.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorExport.Size = new System.Drawing.Size(160, 5);
            this.separatorExport.TabIndex = 10;
            this.separatorExport.Text = "separator1";
            // 
            // buttonMenuSettings
            // 
            this.buttonMenuSettings.Id = "62fe1cd8-be10-46ee-a112-ad63541a496b";
            this.buttonMenuSettings.Location = new System.Drawing.Point(2, 81);
            this.buttonMenuSettings.Name = "buttonMenuSettings";
            this.buttonMenuSettings.Size = new System.Drawing.Size(160, 23);
            this.buttonMenuSettings.TabIndex = 9;
            this.buttonMenuSettings.Text = "_Settings...";
            this.buttonMenuSettings.Click += new System.EventHandler(this.buttonMenuSettings_Click);
            // 
            // separatorElectrodesList
            // 
            this.separatorElectrodesList.AutoSize = false;
            this.separatorElectrodesList.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorElectrodesList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorElectrodesList.Id = "b4f43d76-728d-46b5-8e84-3c61e48e81af";
            this.separatorElectrodesList.Location = new System.Drawing.Point(245, 49);
            this.separatorElectrodesList.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorElectrodesList.Name = "separatorElectrodesList";
            this.separatorElectrodesList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorElectrodesList.Size = new System.Drawing.Size(238, 22);
            this.separatorElectrodesList.TabIndex = 114;
            this.separatorElectrodesList.Text = "_Electrodes List";
            // 
            // dgvElectrodes
            // 
            this.dgvElectrodes.AllowUserToAddRows = false;
            this.dgvElectrodes.AllowUserToDeleteRows = false;
            this.dgvElectrodes.AllowUserToResizeColumns = false;
            this.dgvElectrodes.AllowUserToResizeRows = false;
            this.dgvElectrodes.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvElectrodes.BackgroundColor = System.Drawing.Color.White;
            this.dgvElectrodes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvElectrodes.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvElectrodes.ColumnHeadersHeight = 25;
            this.dgvElectrodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvElectrodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvElectrodes.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvElectrodes.GridColor = System.Drawing.Color.LightGray;
            this.dgvElectrodes.Location = new System.Drawing.Point(259, 78);
            this.dgvElectrodes.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.dgvElectrodes.Name = "dgvElectrodes";
            this.dgvElectrodes.RowHeadersVisible = false;
            this.dgvElectrodes.RowHeadersWidth = 54;
            this.dgvElectrodes.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tableLayoutPanelMain.SetRowSpan(this.dgvElectrodes, 7);
            this.dgvElectrodes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvElectrodes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvElectrodes.Size = new System.Drawing.Size(224, 493);
            this.dgvElectrodes.TabIndex = 3;
            // 
            // pbChannelsTable
            // 
            this.pbChannelsTable.Location = new System.Drawing.Point(0, 0);
            this.pbChannelsTable.Name = "pbChannelsTable";
            this.pbChannelsTable.Size = new System.Drawing.Size(100, 50);
            this.pbChannelsTable.TabIndex = 0;
            this.pbChannelsTable.TabStop = false;
            // 
            // moreColorsButton1
            // 
            this.moreColorsButton1.Id = "f8c84544-7a5b-444f-b8a8-25d03c50cdd7";
            this.moreColorsButton1.Location = new System.Drawing.Point(0, 0);
            this.moreColorsButton1.Name = "moreColorsButton1";
            this.moreColorsButton1.Size = new System.Drawing.Size(0, 0);
            this.moreColorsButton1.TabIndex = 2;
            // 
            // CommutationOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CommutationOptionsPage";
            this.Size = new System.Drawing.Size(935, 634);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutations.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutations)).EndInit();
            this.flowLayoutPanelMontageSideButtons.ResumeLayout(false);
            this.flowLayoutPanelNameIcon.ResumeLayout(false);
            this.flowLayoutPanelNameIcon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutationIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutationIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDeviceConfig.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDeviceConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvElectrodes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
