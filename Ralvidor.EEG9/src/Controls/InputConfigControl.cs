/*
 * Builds a settings panel for the recording input and fills galleries for wiring scheme, montage,
 * sampling frequency and speed, plus two reference dropdowns, one per amplifier, from the resource
 * manager given to Setup. Setup stores its collaborators and resizes the two-slot reference
 * arrays. It then shows or hides rows from the option flags and calls the populate steps in a
 * fixed order, with UpdatingControls raised so selection handlers stay silent. The Get* readers
 * and GetSelectedReferentKit read the choices back. Reference picking goes through a static popup
 * shared by all panels, and Destroy releases sources and the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Elegant.Ui;
using Ralvidor.Parameters;


namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Settings panel for the recording input: wiring scheme, reference electrode per amplifier (at
    /// most two), montage, sampling rate and speed. Call Setup before reading any selection, and
    /// call Destroy when the panel is discarded.
    /// </summary>
    public class InputConfigControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Callbacks run by the Edit buttons beside the montage and wiring galleries. A click with
        /// no callback assigned does nothing.
        /// </summary>
        public Action MontageEditAction;
        public Action CommutationEditAction;

        /// <summary>
        /// The constructor sets this true and nothing in this class sets it false. While it is
        /// true, the gain galleries and the three checkboxes are never shown, their sources are not
        /// bound, and those settings are edited only through InputAdvSettingsDlg.
        /// </summary>
        private bool AdvancedModeEnabled = true;
        /// <summary>
        /// Holds one electrode UID per amplifier at indexes 0 and 1, with UID.NOT_MEASURABLE
        /// meaning nothing is chosen. It stays null until ValidateRefSelectionCount runs inside
        /// Setup.
        /// </summary>
        private UID[] selectedRefUIDs = null;
        /// <summary>
        /// Holds the reference modes each amplifier accepts, rebuilt on every
        /// PopulateAndSelectReferentOperationModes call. A device that reports no list gets a
        /// one-entry list holding Not_used.
        /// </summary>
        private List<ReferentOperationMode>[] SupportedRefList = null;

        /// <summary>
        /// Binding sources behind the galleries. Each is emptied and refilled through
        /// GalleryExtentions.Populate on every Setup, and cleaned up by Destroy or when its option
        /// flag is off.
        /// </summary>
        BindingList<GalleryValue<CommutationProfile>> CommutationProfileGallerySource = new BindingList<GalleryValue<CommutationProfile>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        BindingList<GalleryValue<ViewComposite>> MontageGallerySource = new BindingList<GalleryValue<ViewComposite>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        BindingList<GalleryValue<SpeedCode>> SpeedGallerySource = new BindingList<GalleryValue<SpeedCode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        BindingList<GalleryValue<double>> SamplingFrequencyGallerySource = new BindingList<GalleryValue<double>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        BindingList<GalleryValue<int>> GainEEGGallerySource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        BindingList<GalleryValue<int>> GainPolyGallerySource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Set by Setup and cleared by Destroy. Many methods here dereference it without a null
        /// check, so Setup must run before the panel is used.
        /// </summary>
        private ResourceManager ResMan = null;
        private MontageLibrary MontageLib = null;
        private SystemParameters SysPar = null;
        /// <summary>
        /// Flags given to Setup that decide which rows are shown and which may be edited. Every
        /// test in this class masks a single flag and compares the result with zero.
        /// </summary>
        private InputControlOptions options;
       
        /// <summary>
        /// Master resources of the devices in the Selected engage mode, fetched in Setup. Positions
        /// 0 and 1 line up with the two reference slots. With more than two entries, reference
        /// editing is switched off.
        /// </summary>
        private List<Resource_MultiChannel> MasterResources = null;

        private ReferentKit RefKit = null;
        /// <summary>
        /// Passed through to MontageLib.AvailableForUser, so the montage list depends on the
        /// external application mode given to Setup.
        /// </summary>
        private ExternalApplicationMode ExtAppMode;

        /// <summary>
        /// Re-entrancy guard. While it is true, the gallery and checkbox handlers return at once.
        /// Every place in this class that sets it clears it again in a finally block.
        /// </summary>
        private bool UpdatingControls = false;
        /// <summary>
        /// Reset before each device scan and handed by reference to the resource manager's lookup
        /// for each device. UpdateUIDItemsAttributes uses it to choose how electrode items are
        /// marked, and returns it.
        /// </summary>
        private bool FreeReferentsInvolved = false;

        /// <summary>
        /// Created on the first click of the advanced button and reused on later clicks. Its own
        /// Setup is called again before every showing.
        /// </summary>
        private InputAdvSettingsDlg AdvSettsDlg = null;

        /// <summary>
        /// These are static, so every instance of this panel shares one popup and one selector.
        /// Each instance attaches its own handler in InitializePopupMenu, and Destroy must detach
        /// it, or the shared selector keeps a discarded panel alive and keeps calling it.
        /// </summary>
        private static Popup HostPopup = null;
        private static UIDSelector UIDSelectorMenu = null;

        //
        public InputConfigControl()
        {
            // The designer controls must exist before the tag, popup and data-source steps below
            // touch them.
            InitializeComponent();

            // Layout
            this.Dock = DockStyle.Fill;
            // The table fills the control, so the rows stretch with the panel instead of keeping
            // the designer width.
            tableLayoutPanelGlobal.Dock = DockStyle.Fill;
            
            // Tags
            for (int i = 0; i < 2; i++)
            {
                // The constructor runs after InitializeComponent, so these tags replace the
                // designer's Tag = 1 on the first dropdown. Handlers cast Tag to int and use it as
                // the array index, which must be 0 or 1.
                int IVal = i;
                DropDown dd = null;

                if (IVal == 0)
                    dd = this.dropDownRefMode1;
                else
                    dd = this.dropDownRefMode2;

                if (dd != null)
                    dd.Tag = IVal;
            }
 
            // Elegant Context Menu
            InitializePopupMenu();

            // Advanced Mode
            AdvancedModeEnabled = true;

            // Only the visibility of the advanced button is fixed here. Setup sets its Enabled
            // state from the edit permission.
            buttonAdvSettings.Visible = AdvancedModeEnabled;

            // Galleries sources
            galleryMontages.DataSource = MontageGallerySource;
            // Each gallery takes its item tooltips from the property named UserValue on the bound
            // GalleryValue items.
            galleryMontages.ItemTooltipTextPropertyName = "UserValue";

            galleryCommutation.DataSource = CommutationProfileGallerySource;
            galleryCommutation.ItemTooltipTextPropertyName = "UserValue";
            
            gallerySpeeds.DataSource = SpeedGallerySource;
            gallerySpeeds.ItemTooltipTextPropertyName = "UserValue";
            
            galleryFrequencies.DataSource = SamplingFrequencyGallerySource;
            galleryFrequencies.ItemTooltipTextPropertyName = "UserValue";

            // The gain sources are bound only outside advanced mode. Destroy cleans them up under
            // the same condition, so binding and cleanup stay paired.
            if (!AdvancedModeEnabled)
            {
                galleryGainEEG.DataSource = GainEEGGallerySource;
                galleryGainEEG.ItemTooltipTextPropertyName = "UserValue";

                galleryGainPoly.DataSource = GainPolyGallerySource;
                galleryGainPoly.ItemTooltipTextPropertyName = "UserValue";
            }
        }

        // Property only to control view (Duplicated in Input Control panel)
        public bool MontageApplyEnabled { get; private set; }

        /// <summary>
        /// Existing arrays of the right length are kept. Selections therefore survive a repeated
        /// Setup call, and only a missing or wrongly sized array is replaced.
        /// </summary>
        private void ValidateRefSelectionCount()
        {
            // Both arrays are kept at exactly two slots, one per amplifier. Every indexer in this
            // class assumes length 2.
            if (selectedRefUIDs == null || selectedRefUIDs.Length != 2)
            {
                selectedRefUIDs = new UID[2];
                for (int i = 0; i < selectedRefUIDs.Length; i++)
                    selectedRefUIDs[i] = UID.NOT_MEASURABLE;
            }

            if (SupportedRefList == null || SupportedRefList.Length != 2)
            {
                SupportedRefList = new List<ReferentOperationMode>[2];
                for (int i = 0; i < SupportedRefList.Length; i++)
                    SupportedRefList[i] = new List<ReferentOperationMode>();
            }
        }

        // 
        public void SetMontageLibrary(MontageLibrary MontageLib)
        {
            // Replaces the library that PopulateAndSelectMontages lists. Setup also overwrites
            // this field, so the value from the last call of either method is used.
            this.MontageLib = MontageLib;
        }

        // Local utility
        private Resource_MultiChannel GetLocalMasterResource(int Index)
        {
            // An index outside the list, or a missing list, gives null instead of throwing. For
            // example, with one selected device, index 1 returns null, and callers treat that as
            // no device for that slot.
            if (MasterResources != null && Index >= 0 && Index < MasterResources.Count)
                return MasterResources[Index];
            else
                return null;
        }

        // 
        public void Setup(ResourceManager ResMan, MontageLibrary MontageLib, 
            SystemParameters SysPar, InputControlOptions options, ExternalApplicationMode ExtAppMode)
        {
           
            // All collaborators are stored before anything is populated, because the populate
            // steps read these fields and not their own parameters.
            this.ResMan = ResMan;
            this.MontageLib = MontageLib;
            this.SysPar = SysPar;
            this.ExtAppMode = ExtAppMode;

            this.options = options;

            // Only devices whose descriptions are in the Selected engage mode count. This list
            // feeds the wiring filter, the reference scan and the montage choice.
            MasterResources = ResMan.GetMasterResourcesFromDeviceDescriptions(DeviceDescriptionEngageMode.Selected);
            bool MasterResourceExists = (MasterResources != null && MasterResources.Count > 0);
            // Editing needs both the option flag and at least one selected master resource.
            // Without resources every gallery stays read-only.
            bool EditEnabled = ((options & InputControlOptions.EditButtonEnabled) > 0) && MasterResourceExists;

            // I. Ensure validity of arrays and lists
            ValidateRefSelectionCount();

            // II. Retrieve
            this.RefKit = ResMan.GetCurrentReferentKit();

            //
            try
            {
                // This flag suppresses selection and checkbox handlers while every gallery and
                // checkbox is reset below. The finally block clears it even if a populate step
                // throws.
                UpdatingControls = true;

                // Reset here because PopulateAndSelectMontages sets this property only when the
                // montage gallery is on. Without the reset, a true value from an earlier Setup
                // would survive with the gallery turned off.
                MontageApplyEnabled = false;

                // This inner try only pairs SuspendLayout with ResumeLayout. The outer try is the
                // one that clears UpdatingControls.
                try
                {
                    // Pre-conditon processing
                    tableLayoutPanelGlobal.SuspendLayout();
                    // Each label and its control share one visibility expression, so a hidden row
                    // never leaves its label behind.
                    labelCommutation.Visible = galleryCommutation.Visible = (options & InputControlOptions.CommutationGalleryEnabled) > 0;
                    labelMontage.Visible = galleryMontages.Visible = (options & InputControlOptions.MontageGalleryEnabled) > 0;
                    labelRefMode1.Visible = dropDownRefMode1.Visible = (options & InputControlOptions.RefExAssignEnabled) > 0;
                    // The second amplifier's reference is shown only in dual-device mode.
                    labelRefMode2.Visible = dropDownRefMode2.Visible = ((options & InputControlOptions.RefExAssignEnabled) > 0) && ResMan.DualDeviceMode;
                    labelSamplingFrequency.Visible = galleryFrequencies.Visible = (options & InputControlOptions.SamplingFrequencyGalleryEnabled) > 0;
                    // The gain rows need advanced mode to be off as well as their option flag.
                    // With the constructor's setting they are therefore hidden.
                    labelGainEEG.Visible = galleryGainEEG.Visible = ((options & InputControlOptions.HardGainEEGGalleryEnabled) > 0) && !AdvancedModeEnabled;
                    labelGainPoly.Visible = galleryGainPoly.Visible = ((options & InputControlOptions.HardGainPolyGalleryEnabled) > 0) && !AdvancedModeEnabled;
                    labelSpeed.Visible = gallerySpeeds.Visible = (options & InputControlOptions.SpeedGalleryEnabled) > 0;
                    // The three checkboxes appear only in test mode. With AdvancedModeEnabled
                    // always true here, they stay hidden, and these settings are edited in the
                    // advanced dialog instead.
                    checkBoxGainControlEnabled.Visible = Program.TestModeEnabled && !AdvancedModeEnabled;
                    checkBoxShortControlEnabled.Visible = Program.TestModeEnabled && !AdvancedModeEnabled;
                    checkBoxImpProbingAlternateEnabled.Visible = Program.TestModeEnabled && !AdvancedModeEnabled;

                    // The Edit buttons have separate flags for visibility and for Enabled. The
                    // Enabled flags are applied further down, after all galleries are filled.
                    buttonEditCommutations.Visible = (options & InputControlOptions.CommutationEditButtonVisible) > 0;
                    buttonEditMontages.Visible = (options & InputControlOptions.MontageEditButtonVisible) > 0;

                    // Refinements
                    labelRefDescription.BackColor = (EditEnabled) ? SystemColors.Info : Color.LightGray; //! Should be in the Run state only
                }
                finally
                {
                    // Layout is resumed before populating, so the galleries size against the final
                    // visibility of rows.
                    tableLayoutPanelGlobal.ResumeLayout(true);
                }

                // Each populate step combines EditEnabled with its own count and restriction tests
                // to set its control's Enabled state. A step whose option flag is off empties its
                // source instead.
                PopulateAndSelectCommutations(EditEnabled);

                PopulateAndSelectReferentOperationModes(EditEnabled);

                PopulateAndSelectMontages(EditEnabled);

                // The speed list and the check of the stored speed both use the same permissions
                // and interface mode, so the stored value is checked against exactly the codes
                // that are listed.
                SpeedModePermissions SpModePermissions = ResMan.GetSpeedModePermissions();
                SpeedModeInterfaceSelectionMode SpMode = SysPar.GetActiveSpeedModeInterface(SpModePermissions);
                PopulateAndSelectSpeeds(SpMode, SpModePermissions, EditEnabled);

                PopulateAndSelectFrequencies(EditEnabled);

                PopulateAndSelectHardGains(EditEnabled);

                // The Check* calls must run before "Apply state", because they set the
                // ShortingEnabled and ImpedanceAlternateProbingEnabled values read there.
                CheckShortingControl(EditEnabled);

                CheckImpedanceAlternateProbing(EditEnabled);
            
                // Apply state 
                checkBoxGainControlEnabled.Enabled = EditEnabled && (EEGGainsEnabled || PolyGainsEnabled);
                // These checkboxes combine the edit permission with the values the Check* steps
                // just computed. In advanced mode those values are false, so the boxes are
                // disabled as well as hidden.
                checkBoxShortControlEnabled.Enabled = EditEnabled && ShortingEnabled;
                checkBoxImpProbingAlternateEnabled.Enabled = EditEnabled && ImpedanceAlternateProbingEnabled;
                // Unlike the other controls, the Edit buttons ignore EditEnabled and follow only
                // their own option flags, so they can be pressed even when no device is selected.
                buttonEditCommutations.Enabled = (options & InputControlOptions.CommutationEditButtonEnabled) > 0; 
                buttonEditMontages.Enabled = (options & InputControlOptions.MontageEditButtonEnabled) > 0;
                // The advanced dialog needs a selected device as well as the edit option, because
                // it reads and writes the resource manager's input parameters.
                buttonAdvSettings.Enabled = EditEnabled;

                // UpdateButtons writes checkbox states while UpdatingControls is still set, so
                // their CheckedChanged handlers do not write back to InputDefPar.
                UpdateButtons();

                // Widths are computed last, once the texts and gallery items are in place.
                ResizeControls();
            }
            finally
            {
                UpdatingControls = false;
            }
        }

        // Fills the commutation gallery and selects the current item
        private bool TryToAddToGallery(List<Resource_MultiChannel> masterResources, CommutationProfile commprofile)
        {
            // Profiles with the "dummy" service id are never listed.
            if (commprofile.Parameters.ServiceID == "dummy")
                return false;

            // In BIOS-only mode, just these two service ids are accepted.
            if ((options & InputControlOptions.CommutationGalleryShowBiosOnly) > 0)  // duplicated in InputParametersPage own gallery,
                // because this gallery has another event processing path
                if (commprofile.Parameters.ServiceID != "smarttouch24" && commprofile.Parameters.ServiceID != "smartbci_electrocap")
                    return false;

            // Only profiles compatible with the selected master resources are added. The return
            // value tells the caller whether this profile reached the gallery.
            if (commprofile.CompatibleWith(masterResources))
            {
                // Every added item carries Enabled. NotValid is added when impedance is off for
                // the profile, and InnerUse when it is a service profile. For example, a service
                // profile with impedance off gets Enabled, NotValid and InnerUse together.
                var ImpedanceEnabled = commprofile.GetImpedanceEnabled();
                GalleryValueFlags image_flags = GalleryValueFlags.Enabled;     
                if (!ImpedanceEnabled)
                    image_flags |= GalleryValueFlags.NotValid;
     
                if (commprofile.IsService)
                    image_flags |= GalleryValueFlags.InnerUse;


                // The display name comes from the commutation library for this profile, not from
                // the profile's parameters directly.
                string CommName = ResMan.CommutationLibrary.GetProfileName(commprofile);
                Image CommImage = commprofile.GetThumbnail(LibraryItemThumbnailSizeMode.Exact);

                if (!ImpedanceEnabled && CommImage != null)
                {
                    // The restriction sign is drawn onto the thumbnail 16 pixels down from its
                    // top-left corner. The thumbnail bitmap is modified in place.
                    int yposition = 16;
                    GraphicUtility.CombineImages((Bitmap)CommImage, Properties.Resources.Sign_ImpRestricted, new Point(0, yposition));
                }

                // The item holds the profile, its library name and the thumbnail. When impedance
                // is off, that thumbnail already carries the restriction sign drawn above.
                CommutationProfileGallerySource.Add(new GalleryValue<CommutationProfile>(commprofile,
                                                                            CommName, CommImage, null, null, image_flags));
                return true;
            }
            return false;
        
        }
             

        // This method performs commutation gallery initialization; its current data
        // source is both Resource and view components of resource manager
        public void PopulateAndSelectCommutations(bool EditEnabled)
        {
            // When the option is off, the else branch empties the source, so no profiles from an
            // earlier Setup remain behind the hidden gallery.
            if ((options & InputControlOptions.CommutationGalleryEnabled) > 0)
            {                              
                // I. Fill the gallery with array of commutation items
                CommutationProfile CurrentCommutation = null;
                // CurrentCommutation is assigned inside this lambda and read after Populate
                // returns. Without master resources or a library, it stays null and nothing is
                // added.
                GalleryExtentions.Populate(CommutationProfileGallerySource, () =>
                    {
                        if (MasterResources != null)
                        {
                            bool MasterResourceExists = false;
                            if (ResMan.CommutationLibrary != null)
                            {
                                // Each library profile is offered to TryToAddToGallery, which
                                // drops dummy profiles, profiles outside the two accepted ids in
                                // BIOS-only mode, and incompatible profiles.
                                foreach (var cp in ResMan.CommutationLibrary)
                                {
                                    if (TryToAddToGallery(MasterResources, cp))
                                        MasterResourceExists = true;                                                                
                                }
                                // пока выбор коммутации не привязан ни к коммутатору, ни к конфигурации, а запоминается в комнасе
                                // то берётся подходящая
                                CurrentCommutation = ResMan.CommutationLibrary.GetValidProfile(MasterResources, ResMan.InputDefPar, false);
                            }
                        }
                    }, true);

                // II. Find out selected commutation
                // A. Retrieve current settings
                string CurrentProfileCompactFileName = (CurrentCommutation == null) ? null : CurrentCommutation.Parameters.CompactFileName;
                // III. Select current commutation
                GalleryValue<CommutationProfile> FirstOrDefault = null;
                // The match is on CompactFileName. When no valid profile was found, the name
                // searched for is null, and the fallback of FirstOrDefaultOrFirst decides which
                // item is selected.
                FirstOrDefault = CommutationProfileGallerySource.FirstOrDefaultOrFirst(x => x.Value.Parameters.CompactFileName == CurrentProfileCompactFileName);
                galleryCommutation.SelectedItem = FirstOrDefault;
                
                // The scheme can be changed only when there is more than one compatible choice,
                // editing is allowed, and the item is not restricted.
                galleryCommutation.Enabled = EditEnabled && (CommutationProfileGallerySource.Count > 1) 
                    && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.Commutation);
            }
            else
            {
                GalleryExtentions.CleanUp(CommutationProfileGallerySource, true);
            }
        }

        // This method fills the referent lists of the devices and selects the current referents
        public void PopulateAndSelectReferentOperationModes(bool EditEnabled)
        {
            // The lists are cleared so no entry from a previous device survives, even when the
            // option is off.
            foreach (List<ReferentOperationMode> reflist in SupportedRefList)
                reflist.Clear();

            // This is reset before the device scan, so when the option is off or no device is
            // scanned it stays false, and UpdateUIDItemsAttributes takes its list-driven branch.
            FreeReferentsInvolved = false;

            if ((options & InputControlOptions.RefExAssignEnabled) > 0)
            {
                // A dropdown is enabled only when its device is scanned in the loop below. With
                // one device, the second dropdown stays disabled.
                bool RefMode1Enabled = false;
                bool RefMode2Enabled = false;

                // I. Retrieve supported referents of each device
                if (MasterResources != null && MasterResources.Count > 0)
                {
                    int DeviceCount = MasterResources.Count;
                    // With more than two master resources, no device list is filled. Both
                    // reference dropdowns then stay disabled and both lists stay empty.
                    if (DeviceCount > 2)
                        DeviceCount = 0;

                    for (int i = 0; i < DeviceCount; i++)
                    {
                        Resource_MultiChannel resource = MasterResources[i];
                        // The returned list replaces the slot's list outright. A null result is
                        // handled below by a one-entry placeholder.
                        List<ReferentOperationMode> supportedlist = ResMan.GetLogicalSupportedReferentOperationModeList(resource, i, ref FreeReferentsInvolved);
                        // Null is recorded before the slot is replaced, so a device with no list
                        // keeps its dropdown disabled even though its slot receives the Not_used
                        // placeholder.
                        bool SupportedListExists = (supportedlist != null);
                        SupportedRefList[i] = supportedlist;

                        if (SupportedRefList[i] != null)
                        {
                            // A. Check the selected referent against the new list
                            UID suid = GetSelectedRefUID(i);
                            // A stored reference that the new device list no longer accepts is
                            // dropped. Its stored mode in InputDefPar is reset to empty as well,
                            // so the stale choice is not restored on the next Setup.
                            if (suid != UID.NOT_MEASURABLE)
                            {
                                bool SelectionValid = false;
                                // The stored UID is checked by finding its electrode item and the
                                // mode the new list gives it. With ForceFullName false,
                                // CheckUIDAsReferent also rewrites that item's display names as a
                                // side effect.
                                UIDItem item = ResMan.electrodeSpace.GetItem(suid);
                                if (item != null)
                                {
                                    ReferentOperationMode refMode = ReferentForge.GetReferentOperationModeForUID(supportedlist, item.uid);
                                    if (CheckUIDAsReferent(item, refMode, i, false))
                                        SelectionValid = true;
                                }

                                if (!SelectionValid)
                                {
                                    selectedRefUIDs[i] = UID.NOT_MEASURABLE;
                                    ResMan.InputDefPar.SetRefMode(i, ReferentOperationMode.empty);
                                }
                            }
                        }
                        else
                        {
                            // A device with no supported list gets a single Not_used entry.
                            // SetSelectedRefUID shows this as "not available" rather than
                            // "unassigned".
                            SupportedRefList[i] = new List<ReferentOperationMode>();
                            SupportedRefList[i].Add(ReferentOperationMode.Not_used);
                        }

                        // Here i is only 0 or 1, because DeviceCount was capped above. The
                        // restriction flag is the same for both devices.
                        if (i == 0)
                            RefMode1Enabled = EditEnabled && SupportedListExists && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.Referent);
                        else
                            RefMode2Enabled = EditEnabled && SupportedListExists && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.Referent);
                    }
                }

                dropDownRefMode1.Enabled = RefMode1Enabled;
                dropDownRefMode2.Enabled = RefMode2Enabled;

                // II. Select current referents
                ReferentKit refkit = ResMan.GetCurrentReferentKit();
                // Each mode in the current kit is mapped back to a UID and written into
                // selectedRefUIDs by SetSelectedRefUID, overwriting the value validated above. A
                // kit with only one mode leaves slot 1 as the loop above left it.
                List<ReferentOperationMode> modelist = refkit.GetModeList();
                // SelectReferentOperationMode indexes the two-slot arrays. It relies on the kit
                // holding at most two modes.
                for (int i = 0; i < modelist.Count; i++)
                    SelectReferentOperationMode(i, modelist[i]);

                UpdateRefDescription(refkit);
            }
        }

        /// <summary>
        /// Maps a stored mode to its electrode UID and shows it. Empty modes and devices without
        /// supported modes show as unselected.
        /// </summary>
        private void SelectReferentOperationMode(int Index, ReferentOperationMode RefMode)
        {
            if (RefMode != ReferentOperationMode.empty)
            {
                // An empty list means nothing is selectable, so any mode, even a non-empty one, is
                // shown as unassigned.
                if (SupportedRefList[Index].Count == 0)
                {
                    SetSelectedRefUID(Index, UID.NOT_MEASURABLE); 
                }
                else
                {
                    ReferentOperationMode oper = RefMode;                    
                    // ReferentForge gives the UID for the mode. SetSelectedRefUID then stores it
                    // in the slot and refreshes the dropdown text.
                    UID uid = ReferentForge.GetUIDForReferentOperationMode(oper);
                    SetSelectedRefUID(Index, uid);
                }
            }
            else
            {
                SetSelectedRefUID(Index, UID.NOT_MEASURABLE);
            }

        }

        // This method performs montage gallery initialization; its current data
        // source is both Resource and view components of resource manager
        public void PopulateAndSelectMontages(bool EditEnabled)
        {
            if ((options & InputControlOptions.MontageGalleryEnabled) > 0)
            {
                string TargetMontageCompactFileName = ResMan.InputDefPar.MontageFileName;

                GalleryValue<ViewComposite> defgv = null;

                // Device 0 drives both the automatic montage pick and the availability filter.
                // With no resources it is null, so no montage is picked automatically.
                Resource_MultiChannel mainResource = GetLocalMasterResource(0);

                // With no stored montage, a montage appropriate to the first device is chosen and
                // written back into InputDefPar. Opening the panel can therefore change stored
                // parameters.
                if (String.IsNullOrEmpty(TargetMontageCompactFileName))
                {
                    if (mainResource != null)
                    {
                        // The automatic pick comes from Program.MontageList, while the gallery
                        // lists MontageLib. A picked montage is selected only if MontageLib also
                        // offers it; otherwise the fallback below applies.
                        ViewComposite vc = Program.MontageList.GetAppropriateMontage(mainResource, this.ResMan.EngagedInput);
                        if (vc != null)
                        {
                            TargetMontageCompactFileName = vc.Parameters.CompactFileName;
                            ResMan.InputDefPar.MontageFileName = TargetMontageCompactFileName;
                        }

                    }
                }
				
                GalleryExtentions.Populate(MontageGallerySource, () =>
                    {
                        // Filling in
                        foreach (ViewComposite vc in this.MontageLib)
                        {

                            // A montage is listed only if AvailableForUser accepts it for the
                            // engaged input, device 0 and ExtAppMode in InputConfig mode, with
                            // null passed as the first argument.
                            if (MontageLib.AvailableForUser(null, this.ResMan.EngagedInput, vc, mainResource, ExtAppMode, MontageLibrary.AvailableForUserMode.InputConfig))
                            {
                                string montagename = vc.Parameters.Name;
                                var temp = new GalleryValue<ViewComposite>(vc, montagename, vc.GetThumbnail(LibraryItemThumbnailSizeMode.Exact), null, null, GalleryValueFlags.Enabled);
                                // defgv ends as the last montage added. It is the fallback when
                                // the stored file name is not in the gallery, and it stays null if
                                // the gallery is empty.
                                defgv = temp;
                                MontageGallerySource.Add(temp);
                            }

                        }
                    }, true);

                GalleryValue<ViewComposite> MontageObject = null;
                if (!String.IsNullOrEmpty(TargetMontageCompactFileName))
                {
                    // String == is ordinal and case-sensitive, so a stored name that differs from
                    // the gallery item's name only in letter case does not match.
                    MontageObject = MontageGallerySource.FirstOrDefault(x => x.Value.Parameters.CompactFileName == TargetMontageCompactFileName);
                }

				if (MontageObject == null)
                    MontageObject = defgv;
                
                // With an empty gallery, MontageObject is null here, so nothing is selected and
                // GetMontageCompactFileName returns null.
                galleryMontages.SelectedItem = MontageObject;
               
                // Montage editing needs at least one montage available. Other views read
                // MontageApplyEnabled.
                MontageApplyEnabled = EditEnabled && MontageGallerySource.Count > 0 && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.Montage); 

                galleryMontages.Enabled = MontageApplyEnabled;
            }
            else
            {
                GalleryExtentions.CleanUp(MontageGallerySource, true);
            }

        }

        // Utility property
        public bool FreqsEnabled { get; private set; }

        // This method performs sampling frequency gallery initialization; its current data
        // source is both Resource and view components of resource manager
        public void PopulateAndSelectFrequencies(bool EditEnabled)
        {
            // Reset first, so the property reads false whenever the frequency option is off.
            FreqsEnabled = false;
            
            if ((options & InputControlOptions.SamplingFrequencyGalleryEnabled) > 0)
            {                
                double defval = 0.0;
                // defval is filled by the resource manager and replaces a configured frequency
                // that the hardware list does not offer.
                var freqlist = ResMan.GetSamplingFrequencyList(ref defval);

                // One item is added per listed frequency, labelled by
                // CommonProc.ShowSamplingFrequency. An empty list adds nothing here.
                GalleryExtentions.Populate(SamplingFrequencyGallerySource, () =>
                    {
                        if (freqlist.Count > 0)
                        {
                            foreach (var val in freqlist)
                            {
                                SamplingFrequencyGallerySource.Add(new GalleryValue<double>(     //! need improvement
                                    val, CommonProc.ShowSamplingFrequency(val, true), null, null, null, GalleryValueFlags.Enabled));
                            }
                        }
                    }, true);

                // active parameters here are taken from configuration not from board
                double currentfreq = ResMan.InputDefPar.SamplingFrequency;

                // List<double>.Contains uses exact equality. For example, a stored 499.999 does
                // not match a listed 500, so defval replaces it.
                if (!freqlist.Contains(currentfreq))
                {
                    currentfreq = defval;
                }

                bool EnabledCondition = false;
                // With an empty list, 500 is added after Populate as the only entry, selected, and
                // the gallery stays disabled.
                if (freqlist.Count == 0)   // in case when frequency divisor list is broken
                {
                    SamplingFrequencyGallerySource.Add(new GalleryValue<double>(     //! need improvement or exceptions
                                                     500, CommonProc.ShowSamplingFrequency(500, true), null, null, null, GalleryValueFlags.Enabled));
                    galleryFrequencies.SelectedItem = SamplingFrequencyGallerySource[0];
                }
                else if (freqlist.Count == 1 || currentfreq <= 0) // avoid case when parameters are incorrect 
                {
                    // This branch covers a single frequency, or a current value of zero or below
                    // after the defval swap. For example, with list {250, 500}, stored 1000 and
                    // defval 0, the current value becomes 0, 250 is selected, and the gallery
                    // stays disabled.
                    galleryFrequencies.SelectedItem = SamplingFrequencyGallerySource[0];
                }
                else
                {
                    // Equality is exact on doubles. Both sides come from the same list or its
                    // default, so no rounding enters.
                    var item = SamplingFrequencyGallerySource.FirstOrDefaultOrFirst(x => currentfreq == x.Value);
                    galleryFrequencies.SelectedItem = item;
                    // Only this branch allows editing: at least two frequencies and a positive
                    // current value.
                    EnabledCondition = true;
                }

                FreqsEnabled = EditEnabled && EnabledCondition && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.SamplingFrequency);

                galleryFrequencies.Enabled = FreqsEnabled;
            }
            else
            {
                GalleryExtentions.CleanUp(SamplingFrequencyGallerySource, true);
            }
        }

        // Utility 
        private bool PopulateAndSelectSingleHardGain(int CurrentValue, BindingList<GalleryValue<int>> GallerySource,
            TextDropDownGallery gallery, InteractiveItemType itemType, bool ReducedListEnabled, bool EditEnabled)
        {
            // Content
            var gainlist = ResMan.GetHardGainSpreadList();
            bool ret = false;

            return ret;
        }

        // Utility property only
        public bool EEGGainsEnabled { get; private set; }
        public bool PolyGainsEnabled { get; private set; }


        // Hardware gain gallery initialization
        public void PopulateAndSelectHardGains(bool EditEnabled)
        {
        }

        private void UpdateGainControls()
        {
        }

        // This method performs speed gallery initialization; its current data
        // source is both Resource and view components of resource manager
        public void PopulateAndSelectSpeeds(SpeedModeInterfaceSelectionMode SpeedSelectionMode, SpeedModePermissions Permissions, bool EditEnabled)
        {
            if ((options & InputControlOptions.SpeedGalleryEnabled) > 0)
            {
                // The listed codes come from SpeedCodeExtentions.GetValuesList for the given mode
                // and permissions, and each label comes from CommonProc.ShowSpeed.
                GalleryExtentions.Populate(SpeedGallerySource, () =>
                {
                    foreach (SpeedCode val in SpeedCodeExtentions.GetValuesList(SpeedSelectionMode, Permissions))
                    {
                        SpeedGallerySource.Add(new GalleryValue<SpeedCode>(val,
                                                                           CommonProc.ShowSpeed(val), null, null, null, GalleryValueFlags.Enabled));
                    }
                }, true);

                // Selection of the current values
                SpeedCode _speedCode = SpeedCodeExtentions.Validate(ResMan.InputDefPar.Speed, SpeedSelectionMode, Permissions);
                // This can be null if the validated code is not among the listed values. The
                // gallery then has no selection and GetSpeedCode returns SPD.
                var FirstOrDefault = SpeedGallerySource.FirstOrDefault(x => _speedCode == x.Value);

                gallerySpeeds.SelectedItem = FirstOrDefault;

                // Unlike the frequency gallery, this one is enabled even with one item or no
                // selection, as long as editing is allowed and Speed is not restricted.
                gallerySpeeds.Enabled = EditEnabled && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.Speed);
            }
            else
            {
                GalleryExtentions.CleanUp(SpeedGallerySource, true);
            }

        }

        /// <summary>
        /// CheckShortingControl writes this during Setup, and Setup reads it to enable the shorting
        /// checkbox.
        /// </summary>
        public bool ShortingEnabled { get; private set; }

        private void CheckShortingControl(bool EditEnabled)
        {
            bool _enabled = false;

            // In advanced mode this stays false whatever the hardware offers, so the checkbox path
            // is fully bypassed.
            if (!AdvancedModeEnabled)
            {
                if ((options & InputControlOptions.ShortingCheckBoxEnabled) > 0)
                {
                    _enabled = (ResMan.ShortingControlAvailable() && EditEnabled && !ResMan.InputDefPar.IsRestricted(InteractiveItemType.ShortCircuit));

                }
            }

            ShortingEnabled = _enabled;
        }

        /// <summary>
        /// CheckImpedanceAlternateProbing writes this during Setup, and Setup reads it for the
        /// alternate-probing checkbox. In advanced mode it is always false.
        /// </summary>
        public bool ImpedanceAlternateProbingEnabled { get; private set; }
        private void CheckImpedanceAlternateProbing(bool EditEnabled)
        {
            bool _enabled = false;

            if (!AdvancedModeEnabled)
            {
                if (ResMan != null)
                {
                    _enabled = (ResMan == null ? false : ResMan.ImpedanceAlternateProbingModeSupported() && EditEnabled);                    
                }
            }

            ImpedanceAlternateProbingEnabled = _enabled;
        }
        /// <summary>
        /// Sources are cleaned first, then the popup handler is detached, then the references are
        /// dropped. Destroy does not dispose the control; that is left to Dispose.
        /// </summary>
        public void Destroy()
        {
            GalleryExtentions.CleanUp(CommutationProfileGallerySource, true);
            GalleryExtentions.CleanUp(MontageGallerySource, true);
            GalleryExtentions.CleanUp(SpeedGallerySource, true);
            GalleryExtentions.CleanUp(SamplingFrequencyGallerySource, true);
            
            // The gain sources are cleaned only under the same condition that bound them in the
            // constructor.
            if (!AdvancedModeEnabled)
            {
                GalleryExtentions.CleanUp(GainEEGGallerySource, true);
                GalleryExtentions.CleanUp(GainPolyGallerySource, true);
            }
            
            // The handler must be detached from the static selector. After Destroy, ResMan is
            // null, and the panel needs Setup again before use.
            DeinitializePopuMenu();
            ResMan = null;
            MontageLib = null;
        }

        /// <summary>
        /// Sets label texts and screen tips from the Strings resources. It does not touch the
        /// reference dropdown texts, which SetSelectedRefUID writes, so those keep their old
        /// language until a slot is set again.
        /// </summary>
        public void Localize()
        {
            labelCommutation.Text = Strings.InputParametersPage_GalleryCommutation;
            galleryCommutation.ScreenTip.Text = Strings.InputParametersPage_galleryCommutation_Tip;

            labelRefMode1.Text = labelRefMode2.Text = Strings.InputParametersPage_LabelRefMode_Text;
            dropDownRefMode1.ScreenTip.Text = dropDownRefMode2.ScreenTip.Text = Strings.InputParametersPage_glRefMode_Tip;

            labelMontage.Text = Strings.InputParametersPage_Montage;
            galleryMontages.ScreenTip.Text = Strings.InputParametersPage_glMontage_Tip;
            
            labelSamplingFrequency.Text = Strings.InputParametersPage_LabelSamplingFrequency_Text;
            galleryFrequencies.ScreenTip.Text = Strings.InputParametersPage_glSamplingFrequency_Tip;
            
            buttonAdvSettings.Text = Strings.InputParametersPage_buttonAdvSettings_Text;
            buttonAdvSettings.ScreenTip.Text = Strings.InputParametersPage_buttonAdvSettings_Tip;

            labelSpeed.Text = Strings.InputParametersPage_LabelSpeed_Text;
            gallerySpeeds.ScreenTip.Text = Strings.InputParametersPage_glSpeed_Tip;

            // Both Edit buttons share one caption but get separate tips.
            buttonEditCommutations.Text = buttonEditMontages.Text = Strings.InputParametersPage_buttonEditLibrary_Text;

            buttonEditCommutations.ScreenTip.Text = Strings.InputParametersPage_buttonEditCommutations_Tip;
            buttonEditMontages.ScreenTip.Text = Strings.InputParametersPage_buttonEditMontages_Tip;
        }

        //
        public void ResizeControls()
        {
            // The control and its table both suspend layout, and the finally block resumes them in
            // reverse order even if a sizing call throws.
            try
            {
                SuspendLayout();
                tableLayoutPanelGlobal.SuspendLayout();

                // Each label is fitted by the sizing helper. Both reference labels are sized even
                // when the second row is hidden.
                SizingAndSpacing.SetLabelWidth(labelCommutation, true);
                SizingAndSpacing.SetLabelWidth(labelMontage, true);
                SizingAndSpacing.SetLabelWidth(labelRefMode1, true);
                SizingAndSpacing.SetLabelWidth(labelRefMode2, true);

                SizingAndSpacing.SetButtonBaseWidth(buttonEditCommutations, false, 75);
                SizingAndSpacing.SetButtonBaseWidth(buttonEditMontages, false, 75);

                SizingAndSpacing.SetLabelWidth(labelRefDescription, true);

                // 1000 overrides the designer limits of 300 and 100, so long names are not cut
                // before width is computed.
                galleryCommutation.MaxInRibbonTextLength = 1000;
                SizingAndSpacing.SetImageDropDownGalleryWidth(galleryCommutation, false, true);

                galleryMontages.MaxInRibbonTextLength = 1000;
                SizingAndSpacing.SetImageDropDownGalleryWidth(galleryMontages, false, true);

                // 160 is in unscaled pixels and is scaled for the current DPI.
                galleryFrequencies.ItemWidth = SizingAndSpacing.ScaledPixels(160);

                SizingAndSpacing.SetButtonBaseWidth(buttonAdvSettings, false, 75); //! as long as this button is in the same column with grid panel of the Refex Description, we do not need the exact montage button
            }
            finally
            {
                tableLayoutPanelGlobal.ResumeLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected, when the selected item is not a commutation
        /// GalleryValue, or when it holds no profile.
        /// </summary>
        public string GetCommutationProfileCompactFileName()
        {
            if (galleryCommutation.SelectedItem != null)
            {
                var selectedvalue = galleryCommutation.SelectedItem as GalleryValue<CommutationProfile>;
                if (selectedvalue != null)
                {
                    var profile = selectedvalue.Value;
                    if (profile != null)
                        return profile.Parameters.CompactFileName;
                }
                
            }

            return null;
        }

        // Utility function
        private ReferentOperationMode CheckReferentOperationMode(int Index, ReferentOperationMode _Ref, bool ForceDefaultEnabled, bool UpdateReferentHistoryEnabled)
        {
            // Without a resource manager, the mode is returned unchanged and no history is
            // written.
            if (ResMan == null)
                return _Ref;

            // I. If value is undefined, retrieve from parameters
            if (_Ref == ReferentOperationMode.empty)
            {
                // An empty mode is replaced by the stored one, and the method returns early, so
                // the history is not updated in this case.
                if (ForceDefaultEnabled && ResMan.InputDefPar != null)
                {
                    _Ref = ResMan.InputDefPar.GetRefMode(Index);

                    return _Ref;
                }
            }

            // II. Update histories
            if (UpdateReferentHistoryEnabled && _Ref != ReferentOperationMode.empty && _Ref != ReferentOperationMode.Undefined)
            {
                // History goes into the active input parameter set. For example, Average with
                // history on is recorded, while empty with ForceDefaultEnabled returns the stored
                // mode early, and that stored mode is not recorded even when it is a real mode.
                var ActiveConfiguration = ResMan.InputDefPar.GetActiveInputParametersSet();

                ActiveConfiguration.UpdateReferentHistory(_Ref);
            }

            return _Ref;
        }

        /// <summary>
        /// Builds a new kit on every call. It never changes selectedRefUIDs, but it may write
        /// referent history.
        /// </summary>
        public ReferentKit GetSelectedReferentKit(bool ForceDefaultEnabled, bool UpdateReferentHistoryEnabled)
        {
            ReferentKit rk = new ReferentKit();
            // The loop always runs twice once Setup has run. Before that SupportedRefList is null,
            // so this must not be called before Setup.
            for (int i = 0; i < this.SupportedRefList.Length; i++)
            {
                // When the mapping gives empty, CheckReferentOperationMode substitutes the stored
                // mode for this index if ForceDefaultEnabled is set.
                ReferentOperationMode DirtyRef = ReferentForge.GetReferentOperationModeForUID(SupportedRefList[i], selectedRefUIDs[i]);
                ReferentOperationMode CleanRef = CheckReferentOperationMode(i, DirtyRef, ForceDefaultEnabled, UpdateReferentHistoryEnabled);
                // Add is called for both slots, so a second entry is produced even in
                // single-device mode.
                rk.Add(CleanRef, i);
            }

            return rk;
        }

        /// <summary>
        /// Follows the same null rules as GetCommutationProfileCompactFileName, but for the montage
        /// gallery.
        /// </summary>
        public string GetMontageCompactFileName()
        {
            if (galleryMontages.SelectedItem != null)
            {
                var selectedvalue = galleryMontages.SelectedItem as GalleryValue<ViewComposite>;
                if (selectedvalue != null)
                {
                    var montage = selectedvalue.Value;
                    if (montage != null)
                        return montage.Parameters.CompactFileName;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the selection whether or not the gallery is enabled. Only the gain readers check
        /// Enabled.
        /// </summary>
        public double GetSamplingFrequency()
        {
            if (galleryFrequencies.SelectedItem != null)
            {
                var selectedvalue = galleryFrequencies.SelectedItem as GalleryValue<double>;
                if (selectedvalue != null)
                    return selectedvalue.Value;
            }

            // 0 means no frequency is selected.
            return 0;
        }

        public int GetHardGainEEG()
        {
            // 5 is returned when the gallery is disabled or has no selection, whatever its item
            // holds.
            int value = 5;
            // A disabled gallery returns 5 even when an item is selected, unlike the frequency and
            // speed readers.
            if (galleryGainEEG.SelectedItem != null && galleryGainEEG.Enabled)
            {
                var selectedvalue = galleryGainEEG.SelectedItem as GalleryValue<int>;
                if (selectedvalue != null)
                    value = selectedvalue.Value;
            }
            
            return value;
        }

        /// <summary>
        /// Follows the same rule as GetHardGainEEG and also falls back to 5.
        /// </summary>
        public int GetHardGainPoly()
        {
            int value = 5;
            if (galleryGainPoly.SelectedItem != null && galleryGainPoly.Enabled)
            {
                var selectedvalue = galleryGainPoly.SelectedItem as GalleryValue<int>;
                if (selectedvalue != null)
                    value = selectedvalue.Value;
            }

            return value;
        }

        /// <summary>
        /// Reads the speed selection whatever the gallery's Enabled state.
        /// </summary>
        public SpeedCode GetSpeedCode()
        {
            if (gallerySpeeds.SelectedItem != null)
            {
                var selectedvalue = gallerySpeeds.SelectedItem as GalleryValue<SpeedCode>;
                if (selectedvalue != null)
                    return selectedvalue.Value;
            }

            // SPD is the fallback when no speed is selected.
            return SpeedCode.SPD;
        }

        /// <summary>
        /// Copies the three stored flags into the checkboxes, and only outside advanced mode, the
        /// only case in which they can be visible.
        /// </summary>
        private void UpdateButtons()
        {
            if (!AdvancedModeEnabled)
            {
                checkBoxGainControlEnabled.Checked = ResMan.InputDefPar.HardwareGainControlActive;
                checkBoxShortControlEnabled.Checked = ResMan.InputDefPar.HardwareShortCircuitControlActive;
                checkBoxImpProbingAlternateEnabled.Checked = ResMan.InputDefPar.ImpedanceProbingAlternateActive;
            }
        }

        private void UpdateRefDescription(ReferentKit refkit)
        {
            // The description area is hidden on every call, whatever kit is passed in.
            panelRefDescription.Visible = labelRefDescription.Visible = false;   //disable Structural RefExDescription for release
        }
     
        // Called via UIDSelectorChangeEventHandler
        private void OnUIDDataChange(object sender, UIDSelectorChangeEventArgs e)
        {
            // Every live panel subscribes to the one static selector, so this handler runs in each
            // of them, not only in the panel whose dropdown opened.
            UIDSelector UIDsel = sender as UIDSelector;
            if (UIDsel == null)
                return;
            
            // This tag is the device index set in ShowUIDSelectorMenu, 0 or 1. It is not the
            // dropdown's own tag.
            int Index = (int)UIDsel.Tag;
            
            // The slot is updated and its text refreshed before listeners hear of it.
            this.SetSelectedRefUID(Index, e.SelectedUID);

            // Because the slot is already updated, a listener that calls GetSelectedReferentKit
            // sees the new choice.
            FireSelecteItemChanged(InputConfigItemType.ReferentEx);

            UpdateRefDescription(ResMan.GetCurrentReferentKit());
        }

        // Handlers
        private void galleryCommutation_SelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
        {
            // Selection changes raised while the gallery is being filled must not reach listeners
            // or refill the references.
            if (this.UpdatingControls)
                return;

            // Listeners are told about the new scheme before the references are refilled.
            FireSelecteItemChanged(InputConfigItemType.Commutation);

            try
            {
                this.UpdatingControls = true;

                // The reference lists depend on the newly chosen scheme, so they are rebuilt with
                // editing allowed. The guard flag stops that refill from re-entering handlers.
                PopulateAndSelectReferentOperationModes(true);
            }
            finally
            {
                this.UpdatingControls = false;
            }

            UpdateRefDescription(ResMan.GetCurrentReferentKit());
        }

        /// <summary>
        /// A montage change needs no refill, so it only notifies listeners.
        /// </summary>
        private void galleryMontages_SelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
        {
            if (this.UpdatingControls)
                return;
            FireSelecteItemChanged(InputConfigItemType.Montage);
        }

        private void buttonEditCommutations_Click(object sender, EventArgs e)
        {
            if (CommutationEditAction != null)
                CommutationEditAction();
        }
        private void buttonEditMontages_Click(object sender, EventArgs e)
        {
            if (MontageEditAction != null)
                MontageEditAction();
        }

        private void buttonAdvSettings_Click(object sender, EventArgs e)
        {
            if (AdvSettsDlg == null)
                AdvSettsDlg = new InputAdvSettingsDlg();

            // The notch mode is captured before the dialog so a change made inside it can be
            // reported afterwards.
            NotchModeInterfaceSelection oldNotchSelection = SysPar.NotchInterfaceMode;

            // The && short-circuits: when the dialog's Setup returns false the dialog is never
            // shown, and only an OK result copies anything back.
            if (AdvSettsDlg.Setup(ResMan, SysPar, options) && AdvSettsDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only groups the dialog reports as supported are copied. Unsupported settings
                // keep their current values.
                if (AdvSettsDlg.EEGGainsEnabled || AdvSettsDlg.PolyGainsEnabled)
                {
                    // The gain flag and both gain values are copied together whenever either gain
                    // group is supported.
                    ResMan.InputDefPar.HardwareGainControlActive = AdvSettsDlg.InputDefPar.HardwareGainControlActive;
                    ResMan.InputDefPar.HardGainEEG = AdvSettsDlg.GetHardGainEEG();
                    ResMan.InputDefPar.HardGainPoly = AdvSettsDlg.GetHardGainPoly();
                }

                // Each of these flags is copied only if the dialog reports support, so an
                // unsupported group keeps its current value in InputDefPar.
                if (AdvSettsDlg.ShortingSupported)
                    ResMan.InputDefPar.HardwareShortCircuitControlActive = AdvSettsDlg.InputDefPar.HardwareShortCircuitControlActive;

                if (AdvSettsDlg.ImpedanceAlternateProbingSupported)
                    ResMan.InputDefPar.ImpedanceProbingAlternateActive = AdvSettsDlg.InputDefPar.ImpedanceProbingAlternateActive;

                if (AdvSettsDlg.DataCompressionSupported)
                    ResMan.InputDefPar.DataCompressionActive = AdvSettsDlg.InputDefPar.DataCompressionActive;

                try
                {
                    // The guard stops the checkbox handlers, fired by UpdateButtons, from writing
                    // the same values back.
                    UpdatingControls = true;

                    // The dialog receives SysPar in its Setup, and comparing against the value
                    // captured before the dialog shows whether the notch mode changed.
                    if (oldNotchSelection != SysPar.NotchInterfaceMode)
                        FireSelecteItemChanged(InputConfigItemType.NotchInterfaceMode); 

                    UpdateButtons(); //! forced update

                }
                finally
                {
                    UpdatingControls = false;
                }
            }
        }

        private void dropDownRefEx_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
        {
            DropDown senderControl = sender as DropDown;
            if (senderControl != null)
            {
                int Index = (int)senderControl.Tag;
                // Work is done only as the popup opens. Closing it does nothing here.
                if (e.NewIsPopupOpenValue)
                {
                    // Preparing the options rewrites electrode-item attributes for this device,
                    // and must happen before the selector's Setup below shows those items.
                    UIDSelectorOptions options = PrepareUIDSelectorOptions(Index);

                    UIDSelectorMenu.EEGCategory_Name = Strings.InputParametersPage_RefEx_Menu_Main;
                    UIDSelectorMenu.COMPLEXCategory_Name = Strings.InputParametersPage_RefEx_Menu_X;

                    // These three category names are fixed literals, unlike the two localized
                    // names above.
                    UIDSelectorMenu.REFCategory_Name = "_refs";
                    UIDSelectorMenu.POLYCategory_Name = "_AUX";
                    UIDSelectorMenu.ServiceCategory_Name = "_Service";

                    // The menu width follows the dropdown that opened it.
                    int _width = senderControl.Width;

                    ShowUIDSelectorMenu(Index, options, _width);
                }
            }
        }

        private void checkBoxGainControlEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdatingControls)
                return;

            // I. Update parameters (controller of both)
            if (ResMan != null)
            {
                // The checkbox writes straight into InputDefPar. No other confirmation step
                // applies.
                ResMan.InputDefPar.HardwareGainControlActive = checkBoxGainControlEnabled.Checked;
            }

            UpdateGainControls();
        }

        private void checkBoxShortingControlEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdatingControls)
                return;

            // I. Update parameters (controller of both)
            if (ResMan != null)
            {
                ResMan.InputDefPar.HardwareShortCircuitControlActive = checkBoxShortControlEnabled.Checked;
            }
        }

        private void checkBoxImpProbingAlternateEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdatingControls)
                return;

            // I. Update parameters (controller of both)
            if (ResMan != null)
            {
                ResMan.InputDefPar.ImpedanceProbingAlternateActive = checkBoxImpProbingAlternateEnabled.Checked;
            }
        }
            

        // Internal member accessor
        private UID GetSelectedRefUID(int Index)
        {
            // Indexes outside the two slots read as no selection instead of throwing.
            if (Index < 0 || Index >= 2)
                return UID.NOT_MEASURABLE;

            return selectedRefUIDs[Index];
        }

        private void SetSelectedRefUID(int DeviceIndex, UID value)
        {
            // An index outside 0..1 is ignored entirely, with no store and no text update.
            if (DeviceIndex >= 0 && DeviceIndex < 2)
                selectedRefUIDs[DeviceIndex] = value;
            else
                return;

            // The slot is stored before these checks. Without a resource manager or electrode
            // space, the value is kept but the dropdown text is not refreshed.
            if (ResMan == null)
                return;

            if (ResMan.electrodeSpace == null)
                return;

            DropDown dd = null;

            // Only 0 or 1 can reach this point, so the else branch means device 1.
            if (DeviceIndex == 0)
                dd = this.dropDownRefMode1;
            else
                dd = this.dropDownRefMode2;

            if (dd != null)
            {
                if (value == UID.NOT_MEASURABLE)
                {
                    // Three texts are possible for "nothing selected". A null list and a list
                    // holding Not_used both give "not available"; test mode adds a tag to tell
                    // them apart. Any other list gives "unassigned".
                    string text = "";
                    if (SupportedRefList[DeviceIndex] == null)
                    {
                        text = Strings.InputParametersPage_Ref_NotAvailable;     
                        if (Program.TestModeEnabled)
                            text += " (null)";
                    }
                    else if (SupportedRefList[DeviceIndex].Contains(ReferentOperationMode.Not_used))
                    {
                        text = Strings.InputParametersPage_Ref_NotAvailable;     
                        if (Program.TestModeEnabled)
                            text += " (unused)";
                    }
                    else
                    {
                        text = Strings.InputParametersPage_Ref_Unassigned;
                    }

                    dd.Text = text; 
                    return;
                }

                // Attributes are refreshed first, because CheckUIDAsReferent writes the SubName
                // and logical name read just below.
                UpdateUIDItemsAttributes(DeviceIndex);

                UIDItem uiditem = ResMan.electrodeSpace.GetItem(selectedRefUIDs[DeviceIndex]);
                if (uiditem != null)
                {
                    // SubName wins when present. "?" marks a UID that is not in the electrode
                    // space.
                    if (!String.IsNullOrEmpty(uiditem.SubName))
                        dd.Text = uiditem.SubName;
                    else
                        dd.Text = uiditem.CommutationLogicalName;
                }
                else
                {
                    dd.Text = "?"; //!
                }

            }

        }
        
        // Entry point for popup menu evoking
        private void InitializePopupMenu()
        {
            // The first panel creates the popup and the selector, and later panels reuse them.
            // Only the handler subscription below belongs to each instance.
            if (InputConfigControl.HostPopup == null)
            {
                InputConfigControl.HostPopup = new Popup();
                InputConfigControl.HostPopup.PlacementMode = PopupPlacementMode.Bottom;
                InputConfigControl.HostPopup.AutoCloseOnHide = false;
            }

            if (InputConfigControl.UIDSelectorMenu == null)
            {
                // The selector is built with the popup and then set as the popup's child, so
                // opening either dropdown shows this selector.
                InputConfigControl.UIDSelectorMenu = new UIDSelector(InputConfigControl.HostPopup);
                InputConfigControl.HostPopup.Child = InputConfigControl.UIDSelectorMenu;
                
                InputConfigControl.UIDSelectorMenu.AutoSizeGalleries = true;
            }

            // Both dropdowns of every panel point at the same popup. The device they act on is
            // told apart only by the tag set when the menu opens.
            dropDownRefMode1.Popup = InputConfigControl.HostPopup;
            dropDownRefMode2.Popup = InputConfigControl.HostPopup;

            // Event handlers
            UIDSelectorMenu.DataChange += OnUIDDataChange;
        }

        // Required to remove links to this control from the popup objects
        private void DeinitializePopuMenu()
        {
            // Pairs with the += in InitializePopupMenu. Each constructed panel adds one handler,
            // so each panel needs its own Destroy.
            UIDSelectorMenu.DataChange -= OnUIDDataChange;
        }

        // Utility
        private UIDSelectorOptions PrepareUIDSelectorOptions(int Index)
        {
            // Every menu gets ComplexForceExpanded, the EEG and COMPLEX categories and
            // AuxInUndetermined. Only MainIsAux varies.
            UIDSelectorOptions options = UIDSelectorOptions.None;

            options |= UIDSelectorOptions.ComplexForceExpanded;

            options |= UIDSelectorOptions.EEGCategory | UIDSelectorOptions.COMPLEXCategory;
            
            // This call also rewrites every electrode item's attributes for this device before the
            // menu opens.
            bool isaux = UpdateUIDItemsAttributes(Index);
            // Apart from FreeReferentsInvolved being false, a missing engaged input or electrode
            // space also makes the call return false, and so adds MainIsAux.
            if (!isaux)
                options |= UIDSelectorOptions.MainIsAux;

            options |= UIDSelectorOptions.AuxInUndetermined;

            return options;
        }

        // Call it to activate popup menus and its lists and containers
        private bool ShowUIDSelectorMenu(int Index, UIDSelectorOptions options, int ParentWidth)
        {
            // The slot's current UID becomes the menu's initial selection. NOT_MEASURABLE is also
            // passed as a separate argument to the selector's Setup.
            UID suid = GetSelectedRefUID(Index);

            // Set the tag before Setup. OnUIDDataChange reads this tag to decide which amplifier's
            // reference to write, so a stale tag would change the other device.
            UIDSelectorMenu.Tag = Index;

            // The selector's Setup result is passed back unchanged.
            bool ret = UIDSelectorMenu.Setup(ResMan, suid, null, UID.NOT_MEASURABLE, ParentWidth, options);

            return ret;
        
        }

        /// <summary>
        /// Sets display names on the item for use as a reference on the given device. Returns false
        /// when the item cannot serve, which happens when its channel is missing from the engaged
        /// input, or for the ECG_ID case with ECG1 but no ECG2.
        /// </summary>
        private bool CheckUIDAsReferent(UIDItem item, ReferentOperationMode refMode, int DeviceIndex, bool ForceFullName)
        {
            // This mutates the shared electrode-space item, so SubName is reset first. Otherwise a
            // name from a previous call or device would survive on branches that do not set it.
            item.SubName = null;
            InputComposite comp = ResMan.EngagedInput;

            // The branches go by UID. GND, REF, MS_SYNC and ECG_ID have fixed naming rules, and
            // any other UID needs a matching channel in the engaged input.
            if (item.uid == UID.GND)
            {
				
		        // GND names the DRL mode when DRL is used. Otherwise it takes the physical name
		        // from the device, or the default UID name if there is no resource for this index.
		        if (refMode == ReferentOperationMode.DRL)
		        {
		            item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(ReferentOperationMode.DRL, comp, true);
		        }
		        else
		        {
					IHardwareResource hw = GetLocalMasterResource(DeviceIndex);
		            if (hw != null)
		            {
		               // PhysicalName is written only when a device resource exists for this
		               // index. Otherwise it keeps whatever the item held before.
		               item.PhysicalName = item.uid.DiscoverName(hw, UIDNameType.CommonName);
		               item.CommutationLogicalName = item.PhysicalName;
		            }
                    else
                    {
                        item.CommutationLogicalName = UIDDefaultsEx.GetDefaultUIDName(item.uid); //! better than skip
                    }
		        }
				
            }
            else if (item.uid == UID.REF)
            {
                // REF under Average takes the mode name. Otherwise it takes the mode name when the
                // device resource exists, or the default UID name if there is none.
                if (refMode == ReferentOperationMode.Average)
                {
                    item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(ReferentOperationMode.Average, comp, true);
                }
                else
                {
					IHardwareResource hw = GetLocalMasterResource(DeviceIndex);
                    if (hw != null)
                    {
                        item.PhysicalName = item.uid.DiscoverName(hw, UIDNameType.CommonName);
                        // A non-Average REF on a present device records the device's own name in
                        // PhysicalName, but is shown under the name of the actual mode.
                        item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(refMode, comp, true);
                    }
                    else
                    {
                        item.CommutationLogicalName = UIDDefaultsEx.GetDefaultUIDName(item.uid);
                    }
			    }
				
            }
            else if (item.uid == UID.MS_SYNC)
            {
                // MS_SYNC is always accepted and named after the ms mode, whatever refMode is.
                item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(ReferentOperationMode.ms, comp, true);
            }
            else if (item.uid == UID.ECG_ID)
            {
                // ECG_ID_R is always accepted and named with false as the last argument, unlike
                // most names in this method.
                if (refMode == ReferentOperationMode.ECG_ID_R)
                {
                    item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(refMode, comp, false);
                }
                else
                {
                    // If ECG1 is absent, the item is still accepted, but no logical name is set
                    // here.
                    if (comp.GetChannel(UID.ECG1) != null)
                    {
                        if (comp.GetChannel(UID.ECG2) != null)
                        {
                            item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(ReferentOperationMode.ECG_Diff, comp, true);
                        }
                        else
                        {
                            return false;  // ecg2 
                        }
                    }

                }
            }
            else
            {
                UTID UID_Type = UIDDefaultsEx.GetType(item.uid);

                bool RefCondCross = false;  // Takes into account BION ecg
                UID CompChanName = item.uid;
                // ECG and RESP are looked up through the ECG1 and ECG2 channels. BION items are
                // looked up through their twin UID.
                if (item.uid == UID.ECG)
                    CompChanName = UID.ECG1;
                else if (item.uid == UID.RESP)
                    CompChanName = UID.ECG2;
                else if (item.uid.IsBION())
                {
                    CompChanName = UIDDefaultsEx.GetTwinUID(item.uid);
                    RefCondCross = true;
                }


                // For example, an ECG item is accepted only if the engaged input has an ECG1
                // channel, and a RESP item only if it has ECG2. A missing channel rejects the
                // item.
                Ralvidor.ObsaNor.InputCompositeChannel ict = comp.GetChannel(CompChanName);
                if (ict != null)
                {
                    bool PreventBionUpdateCondition = true;
                    // For an ECG-type item when bit 0 of the wiring scheme's BioMode is set, the
                    // mode name is used and SubName is not set, so it stays null from the reset
                    // above.
                    if (UID_Type == UTID.ECG)
                    {
                        bool BIO_Enabled = false;
                        if (comp.Commutation != null)
                            BIO_Enabled = (comp.Commutation.BioMode & 1) > 0;

                        if (BIO_Enabled)
                        {
                            item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(refMode, comp, true);
                            PreventBionUpdateCondition = false;
                        }
                    }

                    if (PreventBionUpdateCondition)
                    {
                        // The menu path passes true and shows the full mode name. The validation
                        // path passes false and shows the channel name. Both paths set SubName to
                        // the mode name.
                        if (ForceFullName)
                        {
                            item.CommutationLogicalName = ConfigExtentions.GetReferentModeName(refMode, comp, true);
                        }
                        else
                        {
                            item.CommutationLogicalName = ict.Name;
                        }
                        item.SubName = ConfigExtentions.GetReferentModeName(refMode, comp, true);
                    }
                    
                    // Every accepted item on this branch takes its Align from the matching
                    // channel.
                    item.Align = ict.Align;
                }
                else
                    return false;

            }
            // Reaching this line means the item was accepted. GND, REF and MS_SYNC are never
            // rejected.
            return true;
        }

        /// <summary>
        /// Rebuilds electrode-item attributes so that only valid references for this device appear
        /// in the selector menu.
        /// </summary>
        private bool UpdateUIDItemsAttributes(int DeviceIndex)
        {
            // With no engaged input or electrode space, nothing is reset and false is returned, so
            // items keep their attributes from the last call.
            InputComposite comp = ResMan.EngagedInput;

            if (comp == null)
                return false;

            if (ResMan.electrodeSpace == null)
                return false;

            //! to improve performance do not update attributes every time
            if (!FreeReferentsInvolved)
            {
                // Every item is reset to defaults first, so items allowed for the other device are
                // hidden again before this device's items are marked.
                foreach (var item in ResMan.electrodeSpace)
                    item.SetDefaultAttributes();

                // Only items that CheckUIDAsReferent accepts are marked allowed, valid and
                // displayed. A rejected mode stays hidden even though the device lists it.
                foreach (ReferentOperationMode refMode in SupportedRefList[DeviceIndex])
                {
                    // On this branch, items are reached through the list's modes, so only UIDs
                    // that some listed mode maps to are considered.
                    UID uid = ReferentForge.GetUIDForReferentOperationMode(refMode);

                    UIDItem item = ResMan.electrodeSpace.GetItem(uid);
                    if (item != null)
                    {
                        if (CheckUIDAsReferent(item, refMode, DeviceIndex, true))
                        {
                            item.AllowedAsSecondary = true;
                            item.ValidAsSecondary = true;
                            item.DisplayedInMenu = true;
                        }
                    }
                }         
            }
            else
            {
                // On this branch every electrode item is visited and its mode looked up in the
                // device list. Contains confirms the lookup gave a listed mode.
                foreach (var item in ResMan.electrodeSpace)
                {
                    item.SetDefaultAttributes();

                    ReferentOperationMode refMode = ReferentForge.GetReferentOperationModeForUID(SupportedRefList[DeviceIndex], item.uid);
                    
                    bool refflag = SupportedRefList[DeviceIndex].Contains(refMode);
                    if (refflag)
                    {
                        // Here ForceFullName is false, so accepted channel items show the channel
                        // name instead of the full mode name used on the other branch.
                        if (CheckUIDAsReferent(item, refMode, DeviceIndex, false))
                        {
                            item.AllowedAsSecondary = true;
                            item.ValidAsSecondary = true;
                            item.DisplayedInMenu = true;
                        }
                    }
                }
            }

            // PrepareUIDSelectorOptions reads this return value as "aux" and adds MainIsAux when
            // it is false.
            return FreeReferentsInvolved;
        }

		// Event signaling
        public event InputConfigSelectedItemChangedHandler EventSelectedItemChanged;

        /// <summary>
        /// Having no subscribers is allowed; the change is then dropped.
        /// </summary>
        private void FireSelecteItemChanged(InputConfigItemType ItemType)
        {
            // Handlers run synchronously on the calling thread before this method returns, so
            // listeners see the panel in its updated state.
            if (EventSelectedItemChanged != null)
                EventSelectedItemChanged(this, new InputConfigSelectedItemChangedEventArgs(ItemType));
        }

        #region Code edited by the designer

        /// <summary>
        /// This container holds designer components, and Dispose releases them. The shared popup
        /// and selector are not placed in it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Elegant.Ui.Label labelMontage;
        private ImageDropDownGallery galleryMontages;
        private ImageDropDownGallery galleryCommutation;
        private Elegant.Ui.Label labelCommutation;
        private TextDropDownGallery gallerySpeeds;
        private Elegant.Ui.Label labelSpeed;
        private TextDropDownGallery galleryFrequencies;
        private Elegant.Ui.Label labelSamplingFrequency;
        private System.Windows.Forms.Panel panelRefDescription;
        private Elegant.Ui.Label labelRefDescription;
        private Elegant.Ui.Label labelRefMode1;
        private Elegant.Ui.Label labelRefMode2;
        /// <summary>
        /// The two reference dropdowns share one IsPopupOpenChanging handler and are told apart
        /// only by their Tag.
        /// </summary>
        private Elegant.Ui.DropDown dropDownRefMode1;
        private Elegant.Ui.DropDown dropDownRefMode2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGlobal;
        private Elegant.Ui.Button buttonEditCommutations;
        private Elegant.Ui.Button buttonEditMontages;
        private Elegant.Ui.Label labelGainEEG;
        private Elegant.Ui.Label labelGainPoly;
        private TextDropDownGallery galleryGainEEG;
        private TextDropDownGallery galleryGainPoly;
        private Elegant.Ui.CheckBox checkBoxGainControlEnabled;
        private Elegant.Ui.CheckBox checkBoxShortControlEnabled;
        private Elegant.Ui.CheckBox checkBoxImpProbingAlternateEnabled;
        private Elegant.Ui.Button buttonAdvSettings;

        /// <summary>
        /// Освобождение всех используемых ресурсов.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Destroy is a separate step that
            // Dispose does not call, so the popup handler must be detached before disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A five-column table holds the labels in column 0, the controls in column 1, and the
        /// description panel and both Edit buttons in column 3. The row order is wiring, two
        /// references, frequency, checkboxes, gains, montage, speed and the advanced button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelMontage = new Elegant.Ui.Label();
            this.labelCommutation = new Elegant.Ui.Label();
            this.labelSpeed = new Elegant.Ui.Label();
            this.labelSamplingFrequency = new Elegant.Ui.Label();
            this.panelRefDescription = new System.Windows.Forms.Panel();
            this.labelRefDescription = new Elegant.Ui.Label();
            this.tableLayoutPanelGlobal = new System.Windows.Forms.TableLayoutPanel();
            this.gallerySpeeds = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryCommutation = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.buttonEditCommutations = new Elegant.Ui.Button();
            this.labelRefMode1 = new Elegant.Ui.Label();
            this.dropDownRefMode1 = new Elegant.Ui.DropDown();
            this.labelRefMode2 = new Elegant.Ui.Label();
            this.dropDownRefMode2 = new Elegant.Ui.DropDown();
            this.labelGainEEG = new Elegant.Ui.Label();
            this.labelGainPoly = new Elegant.Ui.Label();
            this.galleryGainEEG = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryGainPoly = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryFrequencies = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.galleryMontages = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.buttonEditMontages = new Elegant.Ui.Button();
            this.checkBoxGainControlEnabled = new Elegant.Ui.CheckBox();
            this.checkBoxImpProbingAlternateEnabled = new Elegant.Ui.CheckBox();
            this.checkBoxShortControlEnabled = new Elegant.Ui.CheckBox();
            this.buttonAdvSettings = new Elegant.Ui.Button();
            this.panelRefDescription.SuspendLayout();
            this.tableLayoutPanelGlobal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySpeeds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySpeeds.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutation.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainEEG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainEEG.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainPoly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainPoly.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFrequencies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFrequencies.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMontage
            // 
            this.labelMontage.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMontage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMontage.Location = new System.Drawing.Point(0, 311);
            this.labelMontage.Margin = new System.Windows.Forms.Padding(0, 12, 14, 7);
            this.labelMontage.Name = "labelMontage";
            this.labelMontage.Size = new System.Drawing.Size(199, 15);
            this.labelMontage.TabIndex = 0;
            this.labelMontage.Text = "_Montage:";
            // 
            // labelCommutation
            // 
            this.labelCommutation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCommutation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCommutation.Location = new System.Drawing.Point(0, 12);
            this.labelCommutation.Margin = new System.Windows.Forms.Padding(0, 12, 14, 7);
            this.labelCommutation.Name = "labelCommutation";
            this.labelCommutation.Size = new System.Drawing.Size(199, 15);
            this.labelCommutation.TabIndex = 5;
            this.labelCommutation.Text = "_Commutation scheme:";
            // 
            // labelSpeed
            // 
            this.labelSpeed.AutoSize = false;
            this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeed.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSpeed.Location = new System.Drawing.Point(0, 348);
            this.labelSpeed.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(199, 24);
            this.labelSpeed.TabIndex = 2;
            this.labelSpeed.Text = "_Speed";
            this.labelSpeed.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelSamplingFrequency
            // 
            this.labelSamplingFrequency.AutoSize = false;
            this.labelSamplingFrequency.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSamplingFrequency.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSamplingFrequency.Location = new System.Drawing.Point(0, 115);
            this.labelSamplingFrequency.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelSamplingFrequency.Name = "labelSamplingFrequency";
            this.labelSamplingFrequency.Size = new System.Drawing.Size(199, 24);
            this.labelSamplingFrequency.TabIndex = 2;
            this.labelSamplingFrequency.Text = "_Sampling freq";
            this.labelSamplingFrequency.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelRefDescription
            // 
            this.panelRefDescription.AutoSize = true;
            this.panelRefDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRefDescription.Controls.Add(this.labelRefDescription);
            this.panelRefDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRefDescription.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.panelRefDescription.Location = new System.Drawing.Point(485, 47);
            this.panelRefDescription.Margin = new System.Windows.Forms.Padding(7, 0, 14, 7);
            this.panelRefDescription.MinimumSize = new System.Drawing.Size(120, 39);
            this.panelRefDescription.Name = "panelRefDescription";
            this.tableLayoutPanelGlobal.SetRowSpan(this.panelRefDescription, 3);
            this.panelRefDescription.Size = new System.Drawing.Size(316, 59);
            this.panelRefDescription.TabIndex = 4;
            // 
            // labelRefDescription
            // 
            this.labelRefDescription.AutoSize = false;
            this.labelRefDescription.BackColor = System.Drawing.SystemColors.Info;
            this.labelRefDescription.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelRefDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelRefDescription.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.labelRefDescription.ImageToTextSpace = 8;
            this.labelRefDescription.Location = new System.Drawing.Point(0, 0);
            this.labelRefDescription.Margin = new System.Windows.Forms.Padding(4);
            this.labelRefDescription.MinimumSize = new System.Drawing.Size(120, 60);
            this.labelRefDescription.Name = "labelRefDescription";
            this.labelRefDescription.Padding = new System.Windows.Forms.Padding(12, 5, 12, 5);
            this.labelRefDescription.Size = new System.Drawing.Size(314, 60);
            this.labelRefDescription.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Info)});
            this.labelRefDescription.TabIndex = 6;
            this.labelRefDescription.Text = "_Verbose referent description";
            this.labelRefDescription.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelRefDescription.UseVisualThemeForBackground = false;
            // 
            // tableLayoutPanelGlobal
            // 
            this.tableLayoutPanelGlobal.AutoSize = true;
            this.tableLayoutPanelGlobal.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelGlobal.ColumnCount = 5;
            this.tableLayoutPanelGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelGlobal.Controls.Add(this.panelRefDescription, 3, 1);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelSpeed, 0, 12);
            this.tableLayoutPanelGlobal.Controls.Add(this.gallerySpeeds, 1, 12);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelCommutation, 0, 0);
            this.tableLayoutPanelGlobal.Controls.Add(this.galleryCommutation, 1, 0);
            this.tableLayoutPanelGlobal.Controls.Add(this.buttonEditCommutations, 3, 0);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelRefMode1, 0, 1);
            this.tableLayoutPanelGlobal.Controls.Add(this.dropDownRefMode1, 1, 1);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelRefMode2, 0, 2);
            this.tableLayoutPanelGlobal.Controls.Add(this.dropDownRefMode2, 1, 2);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelGainEEG, 0, 8);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelGainPoly, 0, 9);
            this.tableLayoutPanelGlobal.Controls.Add(this.galleryGainEEG, 1, 8);
            this.tableLayoutPanelGlobal.Controls.Add(this.galleryGainPoly, 1, 9);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelSamplingFrequency, 0, 4);
            this.tableLayoutPanelGlobal.Controls.Add(this.galleryFrequencies, 1, 4);
            this.tableLayoutPanelGlobal.Controls.Add(this.labelMontage, 0, 11);
            this.tableLayoutPanelGlobal.Controls.Add(this.galleryMontages, 1, 11);
            this.tableLayoutPanelGlobal.Controls.Add(this.buttonEditMontages, 3, 11);
            this.tableLayoutPanelGlobal.Controls.Add(this.checkBoxGainControlEnabled, 1, 7);
            this.tableLayoutPanelGlobal.Controls.Add(this.checkBoxImpProbingAlternateEnabled, 1, 5);
            this.tableLayoutPanelGlobal.Controls.Add(this.checkBoxShortControlEnabled, 1, 6);
            this.tableLayoutPanelGlobal.Controls.Add(this.buttonAdvSettings, 1, 13);
            this.tableLayoutPanelGlobal.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGlobal.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.tableLayoutPanelGlobal.Name = "tableLayoutPanelGlobal";
            this.tableLayoutPanelGlobal.RowCount = 12;
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelGlobal.Size = new System.Drawing.Size(835, 417);
            this.tableLayoutPanelGlobal.TabIndex = 3;
            // 
            // gallerySpeeds
            // 
            this.gallerySpeeds.AutoEllipsis = true;
            this.gallerySpeeds.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.gallerySpeeds.CustomOwnerDraw = true;
            this.gallerySpeeds.DefaultPreferedSizeMode = true;
            this.gallerySpeeds.Dock = System.Windows.Forms.DockStyle.Top;
            this.gallerySpeeds.DrawHeaderFromSelected = true;
            this.gallerySpeeds.ExpandButtonVisible = false;
            this.gallerySpeeds.ExpandedLayout = false;
            this.gallerySpeeds.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gallerySpeeds.HeaderText = null;
            this.gallerySpeeds.Id = "1c465ceb-e97f-47c3-b829-ce79a820cbcb";
            this.gallerySpeeds.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallerySpeeds.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallerySpeeds.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.gallerySpeeds.ItemCategoryFilterDropDownVisible = false;
            this.gallerySpeeds.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.gallerySpeeds.ItemHeight = 24;
            this.gallerySpeeds.ItemWidth = 80;
            this.gallerySpeeds.Location = new System.Drawing.Point(218, 346);
            this.gallerySpeeds.Margin = new System.Windows.Forms.Padding(5, 0, 0, 14);
            this.gallerySpeeds.MinimumItemsInRowCount = 1;
            this.gallerySpeeds.Name = "gallerySpeeds";
            this.gallerySpeeds.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gallerySpeeds.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.gallerySpeeds.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.gallerySpeeds.Popup.RedirectKeyboardInputToChild = false;
            this.gallerySpeeds.Popup.Size = new System.Drawing.Size(100, 100);
            this.gallerySpeeds.PopupMaximumItemsInRowCount = 1;
            this.gallerySpeeds.PopupMinimumItemsInRowCount = 1;
            this.gallerySpeeds.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.gallerySpeeds.ScaleBounds = false;
            this.gallerySpeeds.ScaleItemsBounds = true;
            this.gallerySpeeds.Size = new System.Drawing.Size(169, 26);
            this.gallerySpeeds.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Speed_16)});
            this.gallerySpeeds.TabIndex = 8;
            this.gallerySpeeds.Text = "Choose Speed";
            this.gallerySpeeds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gallerySpeeds.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.gallerySpeeds.UseMnemonic = false;
            // 
            // galleryCommutation
            // 
            this.galleryCommutation.AutoEllipsis = true;
            this.galleryCommutation.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.tableLayoutPanelGlobal.SetColumnSpan(this.galleryCommutation, 2);
            this.galleryCommutation.DefaultPreferedSizeMode = true;
            this.galleryCommutation.DisableInactiveTextStyle = false;
            this.galleryCommutation.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryCommutation.DrawHeaderFromSelected = true;
            this.galleryCommutation.DrawItemInfoInHeader = true;
            this.galleryCommutation.ExpandButtonVisible = false;
            this.galleryCommutation.ExpandedLayout = false;
            this.galleryCommutation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryCommutation.HeaderImage = null;
            this.galleryCommutation.HeaderText = null;
            this.galleryCommutation.Id = "0c983a97-9666-4935-bfb0-41bff130e5bb";
            this.galleryCommutation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryCommutation.ImageToTextSpace = 4;
            this.galleryCommutation.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryCommutation.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryCommutation.ItemCategoryFilterDropDownVisible = false;
            this.galleryCommutation.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryCommutation.ItemHeight = 40;
            this.galleryCommutation.ItemWidth = 180;
            this.galleryCommutation.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Transparent_32)});
            this.galleryCommutation.Location = new System.Drawing.Point(218, 0);
            this.galleryCommutation.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.galleryCommutation.MaxInRibbonTextLength = 300;
            this.galleryCommutation.MinimumItemsInRowCount = 1;
            this.galleryCommutation.Name = "galleryCommutation";
            this.galleryCommutation.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryCommutation.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryCommutation.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryCommutation.Popup.RedirectKeyboardInputToChild = false;
            this.galleryCommutation.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryCommutation.PopupMaximumItemsInRowCount = 1;
            this.galleryCommutation.PopupMinimumItemsInRowCount = 1;
            this.galleryCommutation.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryCommutation.ScaleBounds = false;
            this.galleryCommutation.ScaleItemsBounds = true;
            this.galleryCommutation.SelectedIsNullImage = null;
            this.galleryCommutation.SelectedIsNullText = null;
            this.galleryCommutation.Size = new System.Drawing.Size(260, 40);
            this.galleryCommutation.TabIndex = 0;
            this.galleryCommutation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryCommutation.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryCommutation.UseMnemonic = false;
            this.galleryCommutation.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryCommutation_SelectedItemChanged);
            // 
            // buttonEditCommutations
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.buttonEditCommutations, 2);
            this.buttonEditCommutations.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonEditCommutations.Id = "660e6394-9190-42f4-97c5-5950166754d7";
            this.buttonEditCommutations.Location = new System.Drawing.Point(485, 8);
            this.buttonEditCommutations.Margin = new System.Windows.Forms.Padding(7, 8, 0, 0);
            this.buttonEditCommutations.Name = "buttonEditCommutations";
            this.buttonEditCommutations.Size = new System.Drawing.Size(90, 23);
            this.buttonEditCommutations.TabIndex = 1;
            this.buttonEditCommutations.Text = "_Edit";
            this.buttonEditCommutations.Click += new System.EventHandler(this.buttonEditCommutations_Click);
            // 
            // labelRefMode1
            // 
            this.labelRefMode1.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelRefMode1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelRefMode1.Location = new System.Drawing.Point(0, 49);
            this.labelRefMode1.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelRefMode1.Name = "labelRefMode1";
            this.labelRefMode1.Size = new System.Drawing.Size(199, 15);
            this.labelRefMode1.TabIndex = 2;
            this.labelRefMode1.Text = "_Referent operation mode 1";
            this.labelRefMode1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dropDownRefMode1
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.dropDownRefMode1, 2);
            this.dropDownRefMode1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dropDownRefMode1.Id = "a5d3af76-fbfa-45dd-9373-73f618f36fed";
            this.dropDownRefMode1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dropDownRefMode1.Location = new System.Drawing.Point(218, 47);
            this.dropDownRefMode1.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.dropDownRefMode1.Name = "dropDownRefMode1";
            this.dropDownRefMode1.Padding = new System.Windows.Forms.Padding(3);
            this.dropDownRefMode1.Size = new System.Drawing.Size(260, 26);
            this.dropDownRefMode1.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Ref_16)});
            this.dropDownRefMode1.TabIndex = 3;
            this.dropDownRefMode1.Tag = 1;
            this.dropDownRefMode1.Text = "D_UID1";
            this.dropDownRefMode1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dropDownRefMode1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.dropDownRefMode1.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownRefEx_IsPopupOpenChanging);
            // 
            // labelRefMode2
            // 
            this.labelRefMode2.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelRefMode2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelRefMode2.Location = new System.Drawing.Point(0, 82);
            this.labelRefMode2.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelRefMode2.Name = "labelRefMode2";
            this.labelRefMode2.Size = new System.Drawing.Size(199, 15);
            this.labelRefMode2.TabIndex = 2;
            this.labelRefMode2.Text = "_Referent operation mode 2";
            this.labelRefMode2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dropDownRefMode2
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.dropDownRefMode2, 2);
            this.dropDownRefMode2.Dock = System.Windows.Forms.DockStyle.Top;
            this.dropDownRefMode2.Id = "a5d3af76-fbfa-45dd-9373-73f018536fed";
            this.dropDownRefMode2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dropDownRefMode2.Location = new System.Drawing.Point(218, 80);
            this.dropDownRefMode2.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.dropDownRefMode2.Name = "dropDownRefMode2";
            this.dropDownRefMode2.Padding = new System.Windows.Forms.Padding(3);
            this.dropDownRefMode2.Size = new System.Drawing.Size(260, 26);
            this.dropDownRefMode2.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Ref_16)});
            this.dropDownRefMode2.TabIndex = 4;
            this.dropDownRefMode2.Text = "D_UID2";
            this.dropDownRefMode2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dropDownRefMode2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.dropDownRefMode2.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownRefEx_IsPopupOpenChanging);
            // 
            // labelGainEEG
            // 
            this.labelGainEEG.AutoSize = false;
            this.labelGainEEG.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelGainEEG.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelGainEEG.Location = new System.Drawing.Point(0, 219);
            this.labelGainEEG.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelGainEEG.Name = "labelGainEEG";
            this.labelGainEEG.Size = new System.Drawing.Size(199, 24);
            this.labelGainEEG.TabIndex = 20;
            this.labelGainEEG.Text = "_Gain EEG";
            this.labelGainEEG.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelGainPoly
            // 
            this.labelGainPoly.AutoSize = false;
            this.labelGainPoly.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelGainPoly.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelGainPoly.Location = new System.Drawing.Point(0, 252);
            this.labelGainPoly.Margin = new System.Windows.Forms.Padding(0, 2, 14, 7);
            this.labelGainPoly.Name = "labelGainPoly";
            this.labelGainPoly.Size = new System.Drawing.Size(199, 24);
            this.labelGainPoly.TabIndex = 20;
            this.labelGainPoly.Text = "_Gain Poly";
            this.labelGainPoly.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryGainEEG
            // 
            this.galleryGainEEG.AutoEllipsis = true;
            this.galleryGainEEG.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryGainEEG.CustomOwnerDraw = true;
            this.galleryGainEEG.DefaultPreferedSizeMode = true;
            this.galleryGainEEG.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryGainEEG.DrawHeaderFromSelected = true;
            this.galleryGainEEG.ExpandButtonVisible = false;
            this.galleryGainEEG.ExpandedLayout = false;
            this.galleryGainEEG.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryGainEEG.HeaderText = null;
            this.galleryGainEEG.Id = "408f8988-55eb-4e1a-a493-ad81acc390de";
            this.galleryGainEEG.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryGainEEG.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryGainEEG.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryGainEEG.ItemCategoryFilterDropDownVisible = false;
            this.galleryGainEEG.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryGainEEG.ItemHeight = 24;
            this.galleryGainEEG.ItemWidth = 80;
            this.galleryGainEEG.Location = new System.Drawing.Point(218, 217);
            this.galleryGainEEG.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.galleryGainEEG.MinimumItemsInRowCount = 1;
            this.galleryGainEEG.Name = "galleryGainEEG";
            this.galleryGainEEG.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryGainEEG.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryGainEEG.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryGainEEG.Popup.RedirectKeyboardInputToChild = false;
            this.galleryGainEEG.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryGainEEG.PopupMaximumItemsInRowCount = 1;
            this.galleryGainEEG.PopupMinimumItemsInRowCount = 1;
            this.galleryGainEEG.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryGainEEG.ScaleBounds = false;
            this.galleryGainEEG.ScaleItemsBounds = true;
            this.galleryGainEEG.Size = new System.Drawing.Size(169, 26);
            this.galleryGainEEG.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Gain_16)});
            this.galleryGainEEG.TabIndex = 5;
            this.galleryGainEEG.Text = "_eeg gains";
            this.galleryGainEEG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryGainEEG.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryGainEEG.UseMnemonic = false;
            // 
            // galleryGainPoly
            // 
            this.galleryGainPoly.AutoEllipsis = true;
            this.galleryGainPoly.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryGainPoly.CustomOwnerDraw = true;
            this.galleryGainPoly.DefaultPreferedSizeMode = true;
            this.galleryGainPoly.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryGainPoly.DrawHeaderFromSelected = true;
            this.galleryGainPoly.ExpandButtonVisible = false;
            this.galleryGainPoly.ExpandedLayout = false;
            this.galleryGainPoly.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryGainPoly.HeaderText = null;
            this.galleryGainPoly.Id = "c093d0c2-3053-419f-a911-fe21c0727fc6";
            this.galleryGainPoly.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryGainPoly.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryGainPoly.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryGainPoly.ItemCategoryFilterDropDownVisible = false;
            this.galleryGainPoly.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryGainPoly.ItemHeight = 24;
            this.galleryGainPoly.ItemWidth = 80;
            this.galleryGainPoly.Location = new System.Drawing.Point(218, 250);
            this.galleryGainPoly.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.galleryGainPoly.MinimumItemsInRowCount = 1;
            this.galleryGainPoly.Name = "galleryGainPoly";
            this.galleryGainPoly.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryGainPoly.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryGainPoly.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryGainPoly.Popup.RedirectKeyboardInputToChild = false;
            this.galleryGainPoly.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryGainPoly.PopupMaximumItemsInRowCount = 1;
            this.galleryGainPoly.PopupMinimumItemsInRowCount = 1;
            this.galleryGainPoly.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryGainPoly.ScaleBounds = false;
            this.galleryGainPoly.ScaleItemsBounds = true;
            this.galleryGainPoly.Size = new System.Drawing.Size(169, 26);
            this.galleryGainPoly.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Gain_16)});
            this.galleryGainPoly.TabIndex = 6;
            this.galleryGainPoly.Text = "_poly gains";
            this.galleryGainPoly.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryGainPoly.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryGainPoly.UseMnemonic = false;
            // 
            // galleryFrequencies
            // 
            this.galleryFrequencies.AutoEllipsis = true;
            this.galleryFrequencies.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryFrequencies.CustomOwnerDraw = true;
            this.galleryFrequencies.DefaultPreferedSizeMode = true;
            this.galleryFrequencies.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryFrequencies.DrawHeaderFromSelected = true;
            this.galleryFrequencies.ExpandButtonVisible = false;
            this.galleryFrequencies.ExpandedLayout = false;
            this.galleryFrequencies.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryFrequencies.HeaderText = null;
            this.galleryFrequencies.Id = "64e0a998-5885-472a-a8d9-2eda51674bd5";
            this.galleryFrequencies.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryFrequencies.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryFrequencies.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryFrequencies.ItemCategoryFilterDropDownVisible = false;
            this.galleryFrequencies.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryFrequencies.ItemHeight = 24;
            this.galleryFrequencies.ItemWidth = 80;
            this.galleryFrequencies.Location = new System.Drawing.Point(218, 113);
            this.galleryFrequencies.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.galleryFrequencies.MinimumItemsInRowCount = 1;
            this.galleryFrequencies.Name = "galleryFrequencies";
            this.galleryFrequencies.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryFrequencies.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryFrequencies.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryFrequencies.Popup.RedirectKeyboardInputToChild = false;
            this.galleryFrequencies.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryFrequencies.PopupMaximumItemsInRowCount = 1;
            this.galleryFrequencies.PopupMinimumItemsInRowCount = 1;
            this.galleryFrequencies.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryFrequencies.ScaleBounds = false;
            this.galleryFrequencies.ScaleItemsBounds = true;
            this.galleryFrequencies.Size = new System.Drawing.Size(169, 26);
            this.galleryFrequencies.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.SamplingFreq_16)});
            this.galleryFrequencies.TabIndex = 4;
            this.galleryFrequencies.Text = "Choose Freq";
            this.galleryFrequencies.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryFrequencies.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryFrequencies.UseMnemonic = false;
            // 
            // galleryMontages
            // 
            this.galleryMontages.AutoEllipsis = true;
            this.galleryMontages.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.tableLayoutPanelGlobal.SetColumnSpan(this.galleryMontages, 2);
            this.galleryMontages.DefaultPreferedSizeMode = true;
            this.galleryMontages.DisableInactiveTextStyle = false;
            this.galleryMontages.Dock = System.Windows.Forms.DockStyle.Top;
            this.galleryMontages.DrawHeaderFromSelected = true;
            this.galleryMontages.DrawItemInfoInHeader = true;
            this.galleryMontages.ExpandButtonVisible = false;
            this.galleryMontages.ExpandedLayout = false;
            this.galleryMontages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryMontages.HeaderImage = null;
            this.galleryMontages.HeaderText = null;
            this.galleryMontages.Id = "e9efe20d-b2a9-4b2e-a15d-d755aeb39ac3";
            this.galleryMontages.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryMontages.ImageToTextSpace = 4;
            this.galleryMontages.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryMontages.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryMontages.ItemCategoryFilterDropDownVisible = false;
            this.galleryMontages.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryMontages.ItemHeight = 40;
            this.galleryMontages.ItemWidth = 180;
            this.galleryMontages.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Transparent_32)});
            this.galleryMontages.Location = new System.Drawing.Point(218, 299);
            this.galleryMontages.Margin = new System.Windows.Forms.Padding(5, 0, 0, 7);
            this.galleryMontages.MaxInRibbonTextLength = 100;
            this.galleryMontages.MinimumItemsInRowCount = 1;
            this.galleryMontages.Name = "galleryMontages";
            this.galleryMontages.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryMontages.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryMontages.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryMontages.Popup.RedirectKeyboardInputToChild = false;
            this.galleryMontages.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryMontages.PopupMaximumItemsInRowCount = 1;
            this.galleryMontages.PopupMinimumItemsInRowCount = 1;
            this.galleryMontages.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryMontages.ScaleBounds = false;
            this.galleryMontages.ScaleItemsBounds = true;
            this.galleryMontages.SelectedIsNullImage = null;
            this.galleryMontages.SelectedIsNullText = null;
            this.galleryMontages.Size = new System.Drawing.Size(260, 40);
            this.galleryMontages.TabIndex = 7;
            this.galleryMontages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryMontages.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryMontages.UseMnemonic = false;
            this.galleryMontages.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryMontages_SelectedItemChanged);
            // 
            // buttonEditMontages
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.buttonEditMontages, 2);
            this.buttonEditMontages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonEditMontages.Id = "70c6a1fd-6669-4e3a-a222-9cb09b883bd3";
            this.buttonEditMontages.Location = new System.Drawing.Point(485, 307);
            this.buttonEditMontages.Margin = new System.Windows.Forms.Padding(7, 8, 0, 0);
            this.buttonEditMontages.Name = "buttonEditMontages";
            this.buttonEditMontages.Size = new System.Drawing.Size(90, 23);
            this.buttonEditMontages.TabIndex = 8;
            this.buttonEditMontages.Text = "_Edit";
            this.buttonEditMontages.Click += new System.EventHandler(this.buttonEditMontages_Click);
            // 
            // checkBoxGainControlEnabled
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.checkBoxGainControlEnabled, 3);
            this.checkBoxGainControlEnabled.Id = "0077fc6c-54aa-48a2-9f10-5078c62e5a41";
            this.checkBoxGainControlEnabled.Location = new System.Drawing.Point(217, 190);
            this.checkBoxGainControlEnabled.Margin = new System.Windows.Forms.Padding(4, 0, 0, 7);
            this.checkBoxGainControlEnabled.Name = "checkBoxGainControlEnabled";
            this.checkBoxGainControlEnabled.Size = new System.Drawing.Size(151, 20);
            this.checkBoxGainControlEnabled.TabIndex = 21;
            this.checkBoxGainControlEnabled.Text = "Gain Control Enabled";
            this.checkBoxGainControlEnabled.CheckedChanged += new System.EventHandler(this.checkBoxGainControlEnabled_CheckedChanged);
            // 
            // checkBoxImpProbingAlternateEnabled
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.checkBoxImpProbingAlternateEnabled, 3);
            this.checkBoxImpProbingAlternateEnabled.Id = "0077fc2c-54aa-48a3-9f10-5078c6275a42";
            this.checkBoxImpProbingAlternateEnabled.Location = new System.Drawing.Point(217, 146);
            this.checkBoxImpProbingAlternateEnabled.Margin = new System.Windows.Forms.Padding(4, 0, 0, 2);
            this.checkBoxImpProbingAlternateEnabled.Name = "checkBoxImpProbingAlternateEnabled";
            this.checkBoxImpProbingAlternateEnabled.Size = new System.Drawing.Size(151, 20);
            this.checkBoxImpProbingAlternateEnabled.TabIndex = 21;
            this.checkBoxImpProbingAlternateEnabled.Text = "_Alternate probing";
            this.checkBoxImpProbingAlternateEnabled.CheckedChanged += new System.EventHandler(this.checkBoxImpProbingAlternateEnabled_CheckedChanged);
            // 
            // checkBoxShortControlEnabled
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.checkBoxShortControlEnabled, 3);
            this.checkBoxShortControlEnabled.Id = "0077fc6c-54aa-48a3-9f10-5078c6275a41";
            this.checkBoxShortControlEnabled.Location = new System.Drawing.Point(217, 168);
            this.checkBoxShortControlEnabled.Margin = new System.Windows.Forms.Padding(4, 0, 0, 2);
            this.checkBoxShortControlEnabled.Name = "checkBoxShortControlEnabled";
            this.checkBoxShortControlEnabled.Size = new System.Drawing.Size(151, 20);
            this.checkBoxShortControlEnabled.TabIndex = 21;
            this.checkBoxShortControlEnabled.Text = "Shorting Control Enabled";
            this.checkBoxShortControlEnabled.CheckedChanged += new System.EventHandler(this.checkBoxShortingControlEnabled_CheckedChanged);
            // 
            // buttonAdvSettings
            // 
            this.tableLayoutPanelGlobal.SetColumnSpan(this.buttonAdvSettings, 2);
            this.buttonAdvSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAdvSettings.Id = "417f7930-1ef1-474e-943a-09e3530dc46c";
            this.buttonAdvSettings.Location = new System.Drawing.Point(218, 394);
            this.buttonAdvSettings.Margin = new System.Windows.Forms.Padding(5, 8, 0, 0);
            this.buttonAdvSettings.Name = "buttonAdvSettings";
            this.buttonAdvSettings.Size = new System.Drawing.Size(129, 23);
            this.buttonAdvSettings.TabIndex = 9;
            this.buttonAdvSettings.Text = "_Adv Settings...";
            this.buttonAdvSettings.Click += new System.EventHandler(this.buttonAdvSettings_Click);
            // 
            // InputConfigControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanelGlobal);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "InputConfigControl";
            this.Size = new System.Drawing.Size(885, 447);
            this.panelRefDescription.ResumeLayout(false);
            this.tableLayoutPanelGlobal.ResumeLayout(false);
            this.tableLayoutPanelGlobal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySpeeds.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySpeeds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutation.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryCommutation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainEEG.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainEEG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainPoly.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryGainPoly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFrequencies.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFrequencies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion //Designer code
    }
}
