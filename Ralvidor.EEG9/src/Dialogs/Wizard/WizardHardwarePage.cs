/*
 * Builds the wizard page where the user picks the primary acquisition device. A vendor/protocol
 * selector drives a device gallery, and the gallery's active device is shown in a characteristics
 * panel. Initialize creates those three controls once. BeforeEnter works out TemplateMode from the
 * wizard's global mode and the saved main device, fills the vendor list filtered by that mode, and
 * shows the saved devices with state ComError; AfterEnter then enumerates hardware with
 * identification. Vendor changes, scans, firmware and edit commands end in Rescan, which
 * enumerates and calls PopulateHardware to filter by protocol and protocol mode before filling the
 * gallery. CheckSettings validates the device held in ResMan.InputDefPar, and
 * TransferSettingFromControls writes the checked devices back there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.Protection;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
   /// <summary>
   ///  Wizard page with hardware options (devices, amplifiers, stimulators.
   /// </summary>
   internal class WizardHardwarePage : WizardPage
   {
      /// <summary>
      /// Bit flags naming the device families the page may offer. ProtocolAllowed and
      /// ProtocolModeAllowed test them with bitwise AND, so a combined value such as
      /// FullEEG|SmartEEG (0x03), set by BeforeEnter, admits the union of both families.
      /// </summary>
      private enum TemplateDeviceMode : byte
      {
         /// <summary>
         /// Any sets every bit, so each single-bit test passes for it and all three families are
         /// admitted. The ambulatory branch of ProtocolModeAllowed compares with == SmartEEG
         /// instead, where Any does not match.
         /// </summary>
         Any = 0xff,
         FullEEG = 0x01,
         SmartEEG = 0x02,
         BFB = 0x04,
      }
      /// <summary>
      /// Primary vendor selector.
      /// </summary>
      private VendorProtocolSelector PrimaryVendorSel;

      /// <summary>
      /// Primary device selector.
      /// </summary>
      private DeviceSelector PrimaryDevSel;


      /// <summary>
      ///  Characteristics table row index.
      /// </summary>
      private const int CharsRowIndex = 6;


      /// <summary>
      ///  Hardware characteristics.
      /// </summary>
      private DeviceCharacteristics PrimaryChars;

      /// <summary>
      ///  Current template mode for device mode. 
      /// </summary>
      private TemplateDeviceMode TemplateMode = TemplateDeviceMode.Any;

      /// <summary>
      ///  Dropdown Mode flag (else - separate). 
      /// </summary>
      private bool DropDownMode = true;

      /// <summary>
      /// Storage availablity required.
      /// </summary>
      private bool CheckStorageEnabled;

      /// <summary>
      /// Constructs the hardware selector page for wizard dialog.
      /// </summary>
      /// <param name="Pars">Page parameters.</param>
      public WizardHardwarePage(WizardPageParameters Pars)
          : base(Pars)
      {
         // The designer must run first because tableLayoutMain only exists afterwards. The next
         // line hands that table to the base page's layoutPanel.
         InitializeComponent();
         layoutPanel = tableLayoutMain;
      }

      /// <summary>
      /// Initializes the page.
      /// </summary>
      /// <param name="ParentDlg">Dialog to which this page belongs.</param>
      internal override void Initialize(WizardDlg ParentDlg)
      {
         base.Initialize(ParentDlg);

         // Layout is suspended and ControlsUpdating raised while the dynamic controls are built.
         // The finally restores both even if one initializer throws.
         try
         {
            ControlsUpdating = true;
            this.SuspendLayout();

            // Initialize input selector.
            InitializeVendorSelectors();

            // Initialize device selectors.
            InitializeDeviceSelectors();

            // Initialize characteristics.
            InitializeCharacteristics();
         }
         finally
         {
            this.ResumeLayout();
            ControlsUpdating = false;
         }

         // Set tags for the buttons to determine what they must do.

         buttonPrimaryScan.Tag = HardwareType.Primary; // Primary scan hardware.
      }

      /// <summary>
      /// Destroys page.
      /// </summary>
      public override void Destroy()
      {
         // Each selector is destroyed only if Initialize created it, so a page that was never
         // initialized can still be destroyed. base.Destroy runs last.
         if (PrimaryDevSel != null)
            PrimaryDevSel.Destroy();

         if (PrimaryVendorSel != null)
            PrimaryVendorSel.Destroy();

         base.Destroy();
      }

      // Initialize

      private void InitializeVendorSelectors()
      {
         // Vendor/protocol selector.
         PrimaryVendorSel = new VendorProtocolSelector();
         // The vendor selector takes column 0 of row 2, beside buttonPrimaryScan, which the
         // designer puts in column 1 of the same row. Its change event starts a rescan with the
         // newly chosen bundle.
         PrimaryVendorSel.Margin = new Padding(28, 6, 0, 14);
         PrimaryVendorSel.Dock = DockStyle.Fill;
         tableLayoutMain.Controls.Add(PrimaryVendorSel, 0, 2);
         tableLayoutMain.SetColumnSpan(PrimaryVendorSel, 1);
         PrimaryVendorSel.SelectedItemChanged += OnPrimaryVendorSelectedItemChanged;

         // Row 2 is switched to auto-size so it takes the selector's height rather than the
         // designer's default row style.
         tableLayoutMain.RowStyles[2].SizeType = SizeType.AutoSize;
      }

      /// <summary>
      /// Creates the device gallery in row 3, the only percent-sized row (100%), spanning both
      /// columns so it takes the free height. The gallery calls back into this page: categories
      /// come from DeviceDetector.GetCategoryID, checkbox toggles go through
      /// SwitchPrimaryCheckState, and selection changes and context-menu commands reach
      /// OnPrimaryDeviceSelectedItemChanged and OnPrimaryDeviceSelectorCommand.
      /// </summary>
      private void InitializeDeviceSelectors()
      {
         // Primary device selector.
         PrimaryDevSel = new DeviceSelector();
         PrimaryDevSel.Margin = new Padding(28, 0, 14, 0);
         PrimaryDevSel.Padding = new Padding(0, 0, 0, 0);
         PrimaryDevSel.GetCompabilityRole = null;
         PrimaryDevSel.GetCategoryID = DeviceDetector.GetCategoryID;
         PrimaryDevSel.SwitchCheckedState = SwitchPrimaryCheckState;
         PrimaryDevSel.ContextMenuEnabled = true;
         PrimaryDevSel.Dock = DockStyle.Fill;
         PrimaryDevSel.SelectedItemChanged += OnPrimaryDeviceSelectedItemChanged;
         PrimaryDevSel.ExecuteCommand += OnPrimaryDeviceSelectorCommand;

         tableLayoutMain.Controls.Add(PrimaryDevSel, 0, 3);
         tableLayoutMain.SetRowSpan(PrimaryDevSel, 1);
         tableLayoutMain.SetColumnSpan(PrimaryDevSel, 2);
      }

      /// <summary>
      /// The characteristics panel goes into row CharsRowIndex (6), under separatorPrimaryChars in
      /// row 5, and spans both columns. Rows 5 and 6 become auto-sized, replacing the designer's
      /// absolute 44-pixel height for row 6. The literal 6 below and CharsRowIndex must name the
      /// same row.
      /// </summary>
      private void InitializeCharacteristics()
      {
         PrimaryChars = new DeviceCharacteristics();
         PrimaryChars.Margin = new Padding(28, 0, 14, 14);
         PrimaryChars.Dock = DockStyle.Fill;
         // The background is taken from Skin only here. Later visual tuning goes through
         // TuneViewInternal, which calls PrimaryChars.TuneView.
         Color c = Skin.GetPanelBackColor();
         PrimaryChars.BackColor = c;

         tableLayoutMain.Controls.Add(PrimaryChars, 0, CharsRowIndex);
         tableLayoutMain.SetColumnSpan(PrimaryChars, 2);

         // Make characteristics rows auto-sized.
         tableLayoutMain.RowStyles[5].SizeType = SizeType.AutoSize;
         tableLayoutMain.RowStyles[6].SizeType = SizeType.AutoSize;
      }

      //  ...........    BeforeEnter    ................

      public override void BeforeEnter()
      {
         // What mode?
         CheckStorageEnabled = false;

         // TemplateMode is recomputed on every entry. Ambulatory forces SmartEEG and turns on the
         // storage checks in CheckSettings. BiofeedbackPrimary allows Any. In every other mode the
         // saved main device decides.
         if (ParentDlg.GlobalMode == WizardGlobalMode.Ambulatory)
         {
            TemplateMode = TemplateDeviceMode.SmartEEG;
            CheckStorageEnabled = true;
         }
         else if (ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
         {
            TemplateMode = TemplateDeviceMode.Any;
         }
         else
         {
            TemplateMode = TemplateDeviceMode.Any;

            // Depending on what was selected as main device

            DeviceDescription mainDev = DeviceDetector.GetMainCompatibleDeviceDescription(Config.Data.InputDefPar);

            // With no compatible saved main device the mode stays Any. A device whose resource
            // version reports Smart bio mode narrows the page to BFB protocols. Any other device
            // gives FullEEG|SmartEEG, which leaves out Protocol_UART_airfb122, because only the
            // BFB group lists it.
            if (mainDev != null)
            {
               // SmartEEG
               if (Ralvidor.Essentials.Smart.SmartConst.IsSmartInBioMode(mainDev.Resource.Version))
                  TemplateMode = TemplateDeviceMode.BFB;
               else
                  TemplateMode = TemplateDeviceMode.FullEEG | TemplateDeviceMode.SmartEEG;
            }
         }

         // Page and table layout are both suspended while the lists are rebuilt.
         // ResumeLayout(true) in the finally forces one layout pass at the end, and
         // ControlsUpdating is cleared even on failure.
         try
         {
            ControlsUpdating = true;
            this.SuspendLayout();
            tableLayoutMain.SuspendLayout();

            // The vendor list has to be filled before the saved bundle is applied to it, because
            // SetDeviceDetectBundle selects among the items added by Populate.
            // PopulateManufacturers filters with TemplateMode, so it must also come after the mode
            // is computed above.
            PopulateManufacturers();

            // Set Manufacturer/protocol.
            // Set the control parameters with only those available display options, that are listed
            // available display options, that are listed in previously saved device parameters
            if (PrimaryVendorSel.SetDeviceDetectBundle(ResMan.InputDefPar.MainDeviceDetectMode))
            {
               // Force update of saved device parameters, becaused the saved settings was incompatbile with current list of available
               ResMan.InputDefPar.MainDeviceDetectMode = PrimaryVendorSel.GetDeviceDetectBundle();
            }

            // Set device to be shown in device selectors.

            PrimaryDevSel.ClearDeviceList();

            // The saved MainDevDesc items are copied into a new list, so the saved list itself is
            // not replaced. DeviceDescription is a reference type, so the flag and state changes
            // below do reach the saved descriptions.
            List<DeviceDescription> primarySelectorList = new List<DeviceDescription>();

            if (ResMan.InputDefPar.MainDevDesc != null)
               primarySelectorList.AddRange(ResMan.InputDefPar.MainDevDesc);

            // Restore combined availability flags.
            foreach (DeviceDescription item in primarySelectorList)
            {
               // Each saved device gets the UnmarkAutoDetect and AutoDetect flags and the state
               // ComError. Until AfterEnter enumerates hardware, none of them is in state Ok,
               // which CheckSettings requires.
               item.Flags |= DeviceDescriptionLinkFlags.UnmarkAutoDetect;
               item.State = DeviceState.ComError;
               item.Flags |= DeviceDescriptionLinkFlags.AutoDetect;
            }

            // Checkboxes are shown only in test mode. The default check action combines SetEnabled
            // and AllCompatibles as flags.
            PrimaryDevSel.CheckBoxesVisible = Program.TestModeEnabled;
            PrimaryDevSel.DefaultCheckAction = DeviceSelectorCheckAction.SetEnabled | DeviceSelectorCheckAction.AllCompatibles;
            PrimaryDevSel.Enabled = true;

            // Populate secondary / primary.
            PopulateHardware(HardwareType.Primary, primarySelectorList, HardwareIdentifyMode.Off, true);
         }
         finally
         {
            tableLayoutMain.ResumeLayout(true);
            this.ResumeLayout(true);
            ControlsUpdating = false;
         }

         // The parameterless UpdateButtons is the base page's overload. The Primary overload then
         // sets this page's own buttons, and UpdateCharacteristics shows the active device's data.
         UpdateButtons();

         UpdateButtons(HardwareType.Primary);
         UpdateCharacteristics(HardwareType.Primary);

      }

      /// <summary>
      /// DoEvents processes pending window messages so the page can paint before enumeration
      /// starts. Enumeration uses the bundle stored in InputDefPar, which BeforeEnter already
      /// aligned with the selector, and is limited to compatible roles.
      /// </summary>
      public override void AfterEnter()
      {
         // Do AfterEnter action: detect hardware. 

         System.Windows.Forms.Application.DoEvents();

         DeviceDetectBundle primaryBundle = ResMan.InputDefPar.MainDeviceDetectMode;

         List<DeviceDescription> primaryDevList = DeviceDetector.EnumerateHardwareLaunch(
            primaryBundle.Vendor, primaryBundle.ProtocolID, EnumOptions.CompatibleRolesOnly, HardwareType.Primary,
            Config.Data.SysPar);

         // Unlike Rescan, which sets PrimaryBundle only when devices were found, AfterEnter always
         // asks for identification with these three flags. Initial is false, so PopulateGallery
         // receives true.
         HardwareIdentifyMode IdentifyMode = HardwareIdentifyMode.CurrentCompatibleOnly |
                        HardwareIdentifyMode.AllPrimaryCompatible |
                        HardwareIdentifyMode.UsedAlways;

         PopulateHardware(HardwareType.Primary, primaryDevList, IdentifyMode, false);

         UpdateButtons(HardwareType.Primary);
      }

      /// <summary>
      /// Checks, whether the settings are OK.
      /// </summary>
      /// <returns>Settings Ok or Not.</returns>
      public override bool CheckSettings(bool ShowMessagesEnabled)
      {
         // The device is read from ResMan.InputDefPar, so this checks what the parameters
         // currently hold, not the selector's live state. AuxDevDesc is cleared on every call,
         // including calls that fail.
         DeviceDescription device = DeviceDetector.GetMainCompatibleDeviceDescription(ResMan.InputDefPar);
         ResMan.InputDefPar.AuxDevDesc = null; // Do not use aux device; 

         // Every failure path follows one pattern. When messages are wanted, it refreshes the
         // dialog buttons, shows an error box, then returns false. With ShowMessagesEnabled false
         // the method is a silent yes/no test.
         if (device == null)
         {
            if (ShowMessagesEnabled)
            {
               ParentDlg.UpdateButtons();
               MBox.ShowSplitted(Strings.WizardDlg_Msg_DevSelect_Nothing, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
            }
            return false;
         }


         // Check the selected device, that it isn't unplugged.
         if (device.State == DeviceState.NoDevice)
         {
            if (ShowMessagesEnabled)
            {
               ParentDlg.UpdateButtons();
               MBox.ShowSplitted(Strings.WizardDlg_Msg_DevSelect_StatusFail, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
            }
            // NoDevice and any other state except Ok end with the same StatusFail message.
            return false;
         }
         else
         {

            // Check, if the device status is ok.

            if (device.State != DeviceState.Ok)
            {
               if (ShowMessagesEnabled)
               {
                  ParentDlg.UpdateButtons();
                  MBox.ShowSplitted(Strings.WizardDlg_Msg_DevSelect_StatusFail, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
               }
               return false;
            }
         }

         // Storage checks run only in ambulatory mode, as set by BeforeEnter. They go in a fixed
         // order: ParamStatus must be non-null before its fields are read, then storage support,
         // then error state, then an active recording.
         if (CheckStorageEnabled)
         {
            if (device.ParamStatus == null)
            {
               if (ShowMessagesEnabled)
               {
                  ParentDlg.UpdateButtons();
                  MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_DevSelect_StorageNotSupported, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
               }
               return false;
            }

            // Both the reported status and the resource's own IsStorageSupported must confirm
            // storage. The resource is cast to Resource_MultiChannel to reach that method.
            Resource_MultiChannel res = device.Resource as Resource_MultiChannel;
            // Chekc if storage sopported 
            if (device.ParamStatus.StorageAvailable == false ||
               res.IsStorageSupported() == false)
            {
               if (ShowMessagesEnabled)
               {
                  ParentDlg.UpdateButtons();
                  MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_DevSelect_StorageNotSupported, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
               }
               return false;
            }

            // Check, if the state's error
            if (device.ParamStatus.StorageState == InternalStorageState.Error)
            {
               if (ShowMessagesEnabled)
               {
                  ParentDlg.UpdateButtons();
                  MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_DevSelect_StorageError, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
               }
               return false;
            }

            // A device already recording is refused unless RecordLengthLimit is -2. Example: a
            // limit of 600 gives the AlreadyWritting message and false. A limit of -2 stops the
            // recording through SwitchCardRecordMode, and the method goes on to return true.
            if (device.ParamStatus.StorageState == InternalStorageState.Recording) // Recoring in progress
            {
               if (device.ParamStatus.RecordLengthLimit != -2) // Infinite record or not?
               {
                  if (ShowMessagesEnabled)
                  {
                     ParentDlg.UpdateButtons();
                     MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_Msg_DevSelect_AlreadyWritting, System.Drawing.SystemIcons.Error, MessageBoxButtons.OK, MBoxFlags.NoInformation);
                  }
                  return false;
               }
               else
               {
                  // Just stop record, even before we know parameters.
                  SwitchRecordResult result = DeviceController.SwitchCardRecordMode(device, patInfo, null, null, 0, 0, true, false, false);
               }
            }

         }
         // Reaching this line means a device exists and is in state Ok. In ambulatory mode it also
         // has storage that passed the checks above.
         return true;
      }

      /// <summary>
      /// Transfers settings from controls to Input parameters class.
      /// </summary>
      public override void TransferSettingFromControls()
      {
         // The bundle is written first. MainDevDesc is then replaced by a fresh list, so devices
         // saved earlier but no longer checked are dropped. A null checked list leaves MainDevDesc
         // empty.
         ResMan.InputDefPar.MainDeviceDetectMode = PrimaryVendorSel.GetDeviceDetectBundle();

         ResMan.InputDefPar.MainDevDesc = new List<DeviceDescription>();
         List<IDeviceDescriptionLink> checkedList = PrimaryDevSel.GetCheckedDevices();

         if (checkedList != null)
         {
            foreach (IDeviceDescriptionLink dlink in checkedList)
            {
               DeviceDescription dev = dlink as DeviceDescription;
               // Each checked link is stored as the result of Clone() rather than as the gallery's
               // own object.
               ResMan.InputDefPar.MainDevDesc.Add(dev.Clone() as DeviceDescription);
            }
         }
      }

      /// <summary>
      /// Tunes view depending on application settings
      /// </summary>
      public override void TuneViewInternal()
      {
         // The dynamic controls are created in Initialize. These null checks let TuneViewInternal
         // and ResizeControls run before that without touching missing controls.
         if (PrimaryChars != null)
            PrimaryChars.TuneView();
      }

      /// <summary>
      /// Resizes controls
      /// </summary>
      protected override void ResizeControls()
      {
         if (PrimaryDevSel != null)
            PrimaryDevSel.ResizeControls();

         if (PrimaryVendorSel != null)
            PrimaryVendorSel.ResizeControls();


      }

      /// <summary>
      /// Localize texts in control.
      /// </summary>
      protected override void Localize()
      {
         // Device page
         labelDevicePageCaption.Text = Strings.WizardDlg_Page_Devices;

         // Device lists.

         separatorDeviceList.Text = Strings.WizardDlg_separatorDevices;

         // Invalidate makes the separator repaint with its new caption.
         separatorDeviceList.Invalidate();

         // Device Chars
         separatorPrimaryChars.Text = Strings.HardwareOptionsPage_separatorMainChars;
         separatorPrimaryChars.Invalidate();

         // The scan button carries only a tooltip; its face is the image set in the designer.
         buttonPrimaryScan.ScreenTip.Text = Strings.HardwareOptionsPage_buttonDetect_Tip;

         // Device edit

         dropDownEdit.Text = Strings.HardwareOptionsPage_buttonEdit_Text;
         dropDownEdit.ScreenTip.Text = Strings.HardwareOptionsPage_buttonEdit_Tip;

         // Firmware update

         dropDownFirmware.Text = Strings.HardwareOptionsPage_buttonFirmware_Text;
         dropDownFirmware.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmware_Tip;
         // Each menu item and its separate-button twin get one text and one tooltip through
         // chained assignment, so both layouts show the same wording whichever DropDownMode is
         // active.
         buttonMenuFirmwareUpdate.Text = buttonFirmwareUpdate.Text = Strings.HardwareOptionsPage_buttonFirmwareUpdate_Text;
         buttonMenuFirmwareUpdate.ScreenTip.Text = buttonFirmwareUpdate.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmwareUpdate_Tip;
         buttonMenuFirmwareReset.Text = buttonFirmwareReset.Text = Strings.HardwareOptionsPage_buttonFirmwareReset_Text;
         buttonMenuFirmwareReset.ScreenTip.Text = buttonFirmwareReset.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmwareReset_Tip;

         // Device add

         buttonMenuAdd.Text = Strings.HardwareOptionsPage_buttonAdd_Text;

         // Device remove

         buttonMenuRemove.Text = Strings.HardwareOptionsPage_buttonRemove_Text;
         buttonMenuRemoveAll.Text = Strings.HardwareOptionsPage_buttonRemoveAll_Text;

         // The vendor selector localizes its own items. The guard covers the case where it has not
         // been created yet.
         if (PrimaryVendorSel != null)
            PrimaryVendorSel.Localize();
      }

      /// <summary>
      /// slot: Update buttons.
      /// </summary>
      /// <param name="htype"></param>
      private void UpdateButtons(HardwareType htype)
      {
         // Every capability flag starts false except autoScanCapable. anyEnabled is not set
         // anywhere in this method, so the !anyEnabled terms below never block a control.
         bool anyEnabled = false;

         bool autoScanCapable = true;
         bool firmwareCapable = false;

         bool storeCapable = false;
         bool addCapable = false;
         bool removeCapable = false;
         bool manualSelectionEnabled = false;
         bool settingsEnabled = false;

         try
         {
            ControlsUpdating = true;
            this.SuspendLayout();
            tableLayoutMain.SuspendLayout();
            flowLayoutPanelPrimaryButtons.SuspendLayout();

            // Primary.
            {
               // Capabilities come from two places: the selector's bundle, which says what the
               // chosen protocol allows, and the highlighted gallery device, which says what that
               // device can do.
               DeviceDetectBundle bundle = PrimaryVendorSel.GetDeviceDetectBundle();

               // Active device.
               DeviceDescription highlightedDevice = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;

               // Firmware needs a protocol class that supports updates and a device in Working or
               // Upload mode. Removal needs a depository protocol equal to the device's own
               // protocol class. Example: TCP bundle with a TCP device highlighted gives
               // settingsEnabled true. With nothing highlighted, settingsEnabled stays false, but
               // Add is still offered.
               if (highlightedDevice != null)
               {
                  // Process firmware controlls for device-specific features.
                  if (highlightedDevice.ProtocolClass.SupportsFirmwareUpdate())
                  {
                     if ((highlightedDevice.ProtocolMode == ProtocolMode.Working) || (highlightedDevice.ProtocolMode == ProtocolMode.Upload))
                     {
                        firmwareCapable = true;
                     }
                  }

                  // If device is selected, the user can edit the list.
                  if ((bundle.ProtocolID.StoredInDepository()) && (bundle.ProtocolID == highlightedDevice.ProtocolClass))
                     removeCapable = true;

                  settingsEnabled = bundle.ProtocolID == ProtocolClassID.Protocol_aura_tcp;
               }

               // storeCapable depends only on the bundle, so Remove All is offered for depository
               // protocols even when no device is highlighted.
               if (bundle.ProtocolID.StoredInDepository())
               {
                  storeCapable = true;
               }

               if (bundle.ProtocolID == ProtocolClassID.Protocol_aura_tcp)
               {
                  manualSelectionEnabled = true;
                  addCapable = true;
               }
            }

            PrimaryVendorSel.Enabled = !anyEnabled;
            PrimaryDevSel.Enabled = !anyEnabled;

            // New: Always enabled.
            buttonPrimaryScan.Enabled = !anyEnabled && autoScanCapable;

            // Manage buttons panel.

            bool globalEditCapable = (PrimaryDevSel.ActiveDeviceLink as DeviceDescription) != null;
            // The designer hides this panel; it becomes visible on the first call here.
            flowLayoutPanelPrimaryButtons.Visible = true;

            // The field initializer sets DropDownMode to true, so the dropdown branch is the one
            // taken. The separate-button branch hides all menu-style controls' counterparts in the
            // other branch.
            if (DropDownMode)
            {
               // Dropdown mode
               buttonFirmwareUpdate.Visible = false;
               buttonFirmwareReset.Visible = false;
               buttonCheckFirmwareUpdates.Visible = false;
               splitButtonRemove.Visible = false;
               splitButtonFirmware.Visible = false;
               buttonAddManual.Visible = false;

               // Add and its separator appear only for the TCP bundle. The Edit dropdown appears
               // for depository protocols. Per item, Add needs manual selection, Remove needs a
               // matching highlighted device, and Remove All needs only a depository protocol.
               separatorMenuEdit.Visible = buttonMenuAdd.Visible = addCapable;
               dropDownEdit.Visible = storeCapable;

               buttonMenuAdd.Enabled = manualSelectionEnabled && !anyEnabled;
               buttonMenuRemove.Enabled = removeCapable && !anyEnabled;
               buttonMenuRemoveAll.Enabled = storeCapable && !anyEnabled;


               // The firmware dropdown appears only in test mode and never in ambulatory mode. Its
               // Update and Reset items also need firmwareCapable.
               dropDownFirmware.Visible = !anyEnabled && Program.TestModeEnabled && !(this.ParentDlg.GlobalMode == WizardGlobalMode.Ambulatory);
               buttonMenuFirmwareUpdate.Enabled = firmwareCapable && !anyEnabled && Program.TestModeEnabled;
               buttonMenuFirmwareReset.Enabled = firmwareCapable && !anyEnabled && Program.TestModeEnabled;
               buttonMenuFirmwareUpdate.Enabled = firmwareCapable && !anyEnabled && Program.TestModeEnabled;

            }
            else
            {
               // Separate buttons
               splitButtonRemove.Visible = storeCapable;
               buttonRemove.Visible = false;

               buttonAddManual.Visible = addCapable;


               // In this branch one expression enables the split button, Remove All and the single
               // Remove button together, all from removeCapable.
               splitButtonRemove.Enabled = buttonMenuRemoveAll.Enabled = buttonRemove.Enabled = removeCapable && !anyEnabled;

               buttonAddManual.Enabled = manualSelectionEnabled && !anyEnabled;

               buttonFirmwareUpdate.Visible = Program.TestModeEnabled & firmwareCapable;
               buttonFirmwareReset.Visible = Program.TestModeEnabled & firmwareCapable;
               buttonFirmwareUpdate.Enabled = firmwareCapable && !anyEnabled;
               buttonFirmwareReset.Enabled = firmwareCapable && !anyEnabled;
               buttonCheckFirmwareUpdates.Visible = Program.TestModeEnabled;

            }

            // Settings needs a highlighted device on the TCP bundle and test mode. The
            // non-short-circuit & gives the same result as && for these booleans.
            buttonSettings.Visible = settingsEnabled & Program.TestModeEnabled;

            // Identify in the context menu needs any highlighted device. Remove there uses the
            // same rule as the Remove menu item.
            PrimaryDevSel.ContextMenuIdentifyEnabled = globalEditCapable && !anyEnabled;
            PrimaryDevSel.ContextMenuRemoveEnabled = removeCapable && !anyEnabled;
         }
         finally
         {
            // Layouts resume innermost first, the reverse of the order in which they were
            // suspended.
            flowLayoutPanelPrimaryButtons.ResumeLayout(true);
            tableLayoutMain.ResumeLayout(true);
            this.ResumeLayout(true);
            ControlsUpdating = false;
         }
      }

      /// <summary>
      /// Update characterstics.
      /// </summary>
      /// <param name="htype"></param>
      private void UpdateCharacteristics(HardwareType htype)
      {
         try
         {
            tableLayoutMain.SuspendLayout();
            PrimaryDevSel.SuspendLayout();

            // Acts only when htype includes Primary. The panel and its separator are visible
            // exactly when the gallery has an active device. When there is none they are hidden
            // without calling Show, so the panel keeps its last content.
            if ((htype & HardwareType.Primary) > 0)
            {
               if (PrimaryDevSel.ActiveDeviceLink != null) // not necessary to check PrimaryDevSel.CheckedDevice != null, as we just switched to new device, so its active == checked
                  PrimaryChars.Show(PrimaryDevSel.ActiveDeviceLink, DevicePropertyType.All);

               separatorPrimaryChars.Visible = PrimaryChars.Visible = PrimaryDevSel.ActiveDeviceLink != null;

            }


         }
         finally
         {
            PrimaryDevSel.ResumeLayout();
            tableLayoutMain.ResumeLayout();
         }

         // Refresh runs after layout has resumed, so the panel repaints at its final size.
         PrimaryChars.Refresh();
      }

      // Callback: rescans for primary hardware.
      private void buttonPrimaryScan_Click(object sender, EventArgs e)
      {
         // A manual scan uses EnumOptions.Forced. A vendor change uses Bundle, and firmware and
         // removal commands use FlushFirst.
         HardwareType htype = HardwareType.Primary;
         Rescan(htype, EnumOptions.Forced);
      }

      // Event slot: modified selected options
      private void OnPrimaryVendorSelectedItemChanged(object sender, EventArgs e)
      {
         // Returns early while InteractionSuspended is set. Otherwise a vendor change starts a
         // full enumeration with the new bundle.
         if (InteractionSuspended)
            return;

         Rescan(HardwareType.Primary, EnumOptions.Bundle);

      }

      // Eventslot: called when device has changed. 
      private void OnPrimaryDeviceSelectedItemChanged(object sender, DeviceSelectedEventArgs e)
      {
         // Characteristics are refreshed even while interaction is suspended, so the panel follows
         // the active device during programmatic updates. Buttons and identification are handled
         // only after the check below.
         UpdateCharacteristics(HardwareType.Primary);
         PrimaryDevSel.Refresh();

         if (InteractionSuspended)
            return;

         /* Switching state of device checkbox updates the device. If the checkbox is not checked,
          * and we want identify device on selected, don't identify (as after it will turn to checked state), then we won't
          * lose any information about device, so get otherwise.*/
         if (e.UserAction && (e.StateChange != CheckedStateChange.WasUnchecked) && (e.StateChange != CheckedStateChange.Unchanged)
            && ResMan.InputDefPar.IdentifyOnSelect)
         {
            // Identification runs only for a user action that newly checked the item (state change
            // neither Unchanged nor WasUnchecked) and only with IdentifyOnSelect on. Buttons are
            // updated first in both branches.
            UpdateButtons(HardwareType.Primary);
            IdentifyActiveHardware(HardwareType.Primary, e.ForcedAction);
         }
         else
         {
            UpdateButtons(HardwareType.Primary);
         }
      }

      // Command button handler.
      private void OnPrimaryDeviceSelectorCommand(object sender, DeviceSelectorCommandEventArgs e)
      {
         // Context-menu commands from the gallery and the Edit menu buttons all go through
         // ExecuteCommand.
         ExecuteCommand(PrimaryDevSel, e.Command);
      }


      // add item from menu
      private void buttonMenuAdd_Click(object sender, EventArgs e)
      {
         ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Add);
      }
      // remove item from menu.
      private void buttonMenuRemove_Click(object sender, EventArgs e)
      {
         ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Remove);
      }
      // remove all from menu.
      private void buttonMenuRemoveAll_Click(object sender, EventArgs e)
      {
         ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.RemoveAll);
      }
      /// <summary>
      /// Launches a firmware update for the highlighted device. A rescan with FlushFirst follows
      /// only if LaunchUpdate returns true. With nothing highlighted the click does nothing.
      /// </summary>
      private void buttonMenuFirmwareUpdate_Click(object sender, EventArgs e)
      {
         DeviceDescription devDesc = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;

         if (devDesc != null)
         {
            var fwManager = new FirmwareUpdateManager();
            if (fwManager.LaunchUpdate(devDesc))
               Rescan(HardwareType.Primary, EnumOptions.FlushFirst);
         }
      }

      /// <summary>
      /// Same flow as the update handler, with LaunchReset in place of LaunchUpdate.
      /// </summary>
      private void buttonMenuFirmwareReset_Click(object sender, EventArgs e)
      {
         DeviceDescription devDesc = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;

         if (devDesc != null)
         {
            var fwManager = new FirmwareUpdateManager();
            if (fwManager.LaunchReset(devDesc))
               Rescan(HardwareType.Primary, EnumOptions.FlushFirst);
         }
      }
      /// <summary>
      /// Needs no selected device and triggers no rescan afterwards.
      /// </summary>
      private void buttonFirmwareCheck_Click(object sender, EventArgs e)
      {
         var fwManager = new FirmwareUpdateManager();
         fwManager.LaunchCheckUpdates();
      }

      // Execute command specified by DeviceSelector
      private void ExecuteCommand(DeviceSelector DevSelector, DeviceSelectorCommand cmd)
      {

         // Only Remove, RemoveAll and Identify are handled; any other command leaves the switch
         // with no effect.
         switch (cmd)
         {
            case DeviceSelectorCommand.Remove:

               DeviceDescription devDesc = DevSelector.ActiveDeviceLink as DeviceDescription;

               // Removal goes through the depository in SysPar. The gallery is rebuilt with
               // FlushFirst only when RemoveDeviceDescription reports success.
               if (Config.Data.SysPar.DevDescDepository != null &&
                  Config.Data.SysPar.DevDescDepository.RemoveDeviceDescription(devDesc))
                  Rescan(HardwareType.Primary, EnumOptions.FlushFirst);

               break;

            case DeviceSelectorCommand.RemoveAll:
               // Skipped for Protocol_physical and when there is no depository. Otherwise every
               // device listed in the selector is passed with the bundle's protocol ID, and a
               // rescan follows only on success.
               DeviceDetectBundle bundle = PrimaryVendorSel.GetDeviceDetectBundle();

               ProtocolClassID protocolID = bundle.ProtocolID;

               if (protocolID != ProtocolClassID.Protocol_physical &&
                        Config.Data.SysPar.DevDescDepository != null)
               {
                  List<IDeviceDescriptionLink> deviceList = DevSelector.GetDevices();

                  if (Config.Data.SysPar.DevDescDepository.RemoveAllDeviceDescriptions(deviceList, protocolID))
                     Rescan(HardwareType.Primary, EnumOptions.FlushFirst);

               }
               break;

            // Identification from the menu is always forced, whereas selection-triggered
            // identification passes the event's ForcedAction.
            case DeviceSelectorCommand.Identify:
               // Perform forced identification.

               IdentifyActiveHardware(DevSelector, true);
               break;
         }
      }

      // Rescan hardware
      private void Rescan(HardwareType htype, EnumOptions options)
      {
         // Identification is requested only if enumeration found something. A null or empty result
         // leaves IdentifyMode Off and passes an empty list on. Example: two devices found gives
         // PrimaryBundle identification over both.
         HardwareIdentifyMode IdentifyMode = HardwareIdentifyMode.Off;

         List<DeviceDescription> detectedDeviceList = new List<DeviceDescription>();

         DeviceDetectBundle primaryBundle = PrimaryVendorSel.GetDeviceDetectBundle();

         // Update device lists
         if ((htype & HardwareType.Primary) > 0)
         {
            List<DeviceDescription> primaryDevList = DeviceDetector.EnumerateHardwareLaunch(
            primaryBundle.Vendor, primaryBundle.ProtocolID, options,
            HardwareType.Primary, Config.Data.SysPar);

            if (primaryDevList != null && primaryDevList.Count > 0)
            {
               detectedDeviceList.AddRange(primaryDevList);
               IdentifyMode |= HardwareIdentifyMode.PrimaryBundle;
            }
         }

         // Populate device list.
         PopulateHardware(htype, detectedDeviceList,
             IdentifyMode, false);

         // Update buttons
         UpdateButtons();
         // Both button updates run after population, so they see the rebuilt gallery and its
         // active device.
         UpdateButtons(HardwareType.Primary);
      }

      // Populate hardware in the device selector according to list, and additionally
      // identify it according to specified.
      // The function distributes devices selected by htype between the devdesclist passed
      // can be partially used elsewhere, for example, if we don't use depository, or "Primary
      // only"  mode is activated
      private void PopulateHardware(HardwareType type,
         List<DeviceDescription> devdesclist, HardwareIdentifyMode IdentifyMode_, bool Initial)
      {
         // A device is kept only if its hardware class is master, DeviceAllowed accepts its
         // protocol and protocol mode under the current TemplateMode, and it has a Resource.
         // ArrangeByRole splits kept devices by role, and PopulateAndArrangeCore receives the
         // primary list. Example: in ambulatory mode a Bluetooth device in Command mode is kept,
         // while the same device in Upload mode is dropped.
         List<DeviceDescription> primaryDevList = new List<DeviceDescription>();
         List<DeviceDescription> depositoryDevList = new List<DeviceDescription>();

         if (devdesclist != null)
         {
            foreach (DeviceDescription devDesc in devdesclist)
            {
               if ((devDesc.HardwareClass.IsMaster()) && (DeviceAllowed(devDesc.ProtocolClass, devDesc.ProtocolMode)) &&
                  (devDesc.Resource != null))
               {
                  DeviceDetector.ArrangeByRole(devDesc, primaryDevList, depositoryDevList);
               }
            }
         }

         PopulateAndArrangeCore(type, primaryDevList, IdentifyMode_, Initial);
      }

      // Core function for HwSelection and DepSelection.
      private void PopulateAndArrangeCore(HardwareType type,
       List<DeviceDescription> PrimaryDevList,
       HardwareIdentifyMode IdentifyMode_, bool Initial)
      {

         try
         {
            // ControlsUpdating stays raised for the whole rebuild and is cleared in the finally
            // even if detection throws.
            ControlsUpdating = true;

            // Obtain current hardware wizard mode.
            DeviceDetectBundle primaryBundle = PrimaryVendorSel.GetDeviceDetectBundle();

            // Create bundle filters.
            DeviceDetectBundle primaryBundleMask = new DeviceDetectBundle(VendorID.None, ProtocolClassID.None);

            // Create a list of devices, taking part in detection.
            List<DeviceDetectBundle> detectList = new List<DeviceDetectBundle>();

            // Extra detect bundles
            if ((type & HardwareType.Primary) > 0)
               detectList.Add(primaryBundle);

            // Collects the links that may be identified. It stays empty unless type includes
            // Primary.
            List<IDeviceDescriptionLink> devdesclist = new List<IDeviceDescriptionLink>();

            // Determine allowed device categories
            List<string> allowedCategories = null;
            List<IDeviceDescriptionLink> detectedDevList = null;

            if ((type & HardwareType.Primary) > 0)
            {
               // Amplifier, Stimulator and Both categories are allowed. The same list goes to
               // GetUpdatedDevList and PopulateGallery, so both filter by the same categories.
               allowedCategories = new List<string>();
               allowedCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Amplifier));
               allowedCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Stimulator));
               allowedCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Both));

               // MainDevDesc is created when null, so the count test below can read it.
               if (ResMan.InputDefPar.MainDevDesc == null)
                  ResMan.InputDefPar.MainDevDesc = new List<DeviceDescription>();

               // If the device is not yet selected, still make some to be selected - e.g. first.
               if (ResMan.InputDefPar.MainDevDesc.Count == 0 && PrimaryDevList != null && PrimaryDevList.Count > 0)
               {
                  // With nothing saved and at least one device found, the first one is chosen. A
                  // clone goes into MainDevDesc and the original item is flagged AutoDetect.
                  // Example: saved list empty and found [A, B] gives MainDevDesc = [clone of A]. A
                  // saved list with any entry is left as it is.
                  IDeviceDescriptionLink deviceFirst = PrimaryDevList[0];
                  DeviceDescription firstDevice = deviceFirst as DeviceDescription;

                  if (firstDevice != null)
                  {
                     ResMan.InputDefPar.MainDevDesc.Add(firstDevice.Clone() as DeviceDescription);
                     deviceFirst.Flags |= DeviceDescriptionLinkFlags.AutoDetect;
                  }
               }
               // GetUpdatedDevList works from the selector, the filtered devices, the categories
               // and the detect bundles. Its result feeds both identification and the gallery.
               detectedDevList = DeviceDetector.GetUpdatedDevList(PrimaryDevSel, PrimaryDevList, allowedCategories, detectList);

               if (detectedDevList != null)
                  devdesclist.AddRange(detectedDevList);
            }

            // Identification runs before PopulateGallery, so the gallery is filled with
            // descriptions that identification has already processed.
            if (IdentifyMode_ != HardwareIdentifyMode.Off)
            {
               bool silent = false;
               DeviceDetector.IdentifyDeviceDescriptionList(devdesclist, primaryBundle, primaryBundleMask, IdentifyMode_, silent);
            }

            // PopulateGallery receives Initial inverted: BeforeEnter's true becomes false, and
            // every later fill passes true.
            if ((type & HardwareType.Primary) > 0)
               PrimaryDevSel.PopulateGallery(detectedDevList, allowedCategories, detectList, Initial == false);

         }
         finally
         {
            ControlsUpdating = false;
         }
      }

      // Fills vendor combobox. This method just fills combo
      // with items; setting of default value is performed
      // either during controls's initialization, or elsewhere immediately.
      private void PopulateManufacturers()
      {
         // Builds the candidate bundles in display order, then keeps those BundleAllowed accepts,
         // so the list depends on the TemplateMode chosen in BeforeEnter. Test mode adds the
         // SmartAIR Auto, BGX and BT122 entries and a Bluetooth (LE) entry. Otherwise a single
         // SmartAIR entry backed by Protocol_SmartAir_BGX is offered.
         List<DeviceDetectBundle> detectModes = new List<DeviceDetectBundle>();

         detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_aura_usb, string.Format("{0} (USB)", DeviceDetectorCommon.String_VendorRalvidor)));

         detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_aura_bluetooth,
                                                 string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "Bluetooth")));

         if (Program.TestModeEnabled)
         {
            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_SmartAir_Auto,
                     string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (Auto)")));

            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_SmartAir_BGX,
               string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (BGX)")));

            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_SmartAir_BT122,
                     string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (BT122)")));

            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_UART_airfb122,
                     string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "Bluetooth (LE)")));
         }
         else
         {
            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_SmartAir_BGX, // decided to hide Auto search on the wizard.
               string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR")));
         }

         detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_aura_tcp, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "TCP/IP")));

         // Outside ambulatory mode, the first vendor's simulator needs SimulatorMode above 0 and
         // the second vendor's simulator needs it above 1. In ambulatory mode a simulator entry is
         // added only in test mode.
         if (ParentDlg.GlobalMode != WizardGlobalMode.Ambulatory)
         {
            if (Program.DeviceController.SimulatorMode > 0)
               detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_tcpip_sim, DeviceDetectorCommon.String_VendorRalvidor));

            detectModes.Add(new DeviceDetectBundle(VendorID.RalvidorEU, ProtocolClassID.Protocol_aura_usb,
                     string.Format("{0} (USB)", "RalvidorEU OU")));

            if (Program.DeviceController.SimulatorMode > 1)
               detectModes.Add(new DeviceDetectBundle(VendorID.RalvidorEU, ProtocolClassID.Protocol_tcpip_sim, "RalvidorEU OU"));
         }
         else if (Program.TestModeEnabled && Program.DeviceController.SimulatorMode > 0)
         {
            detectModes.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Protocol_tcpip_sim, DeviceDetectorCommon.String_VendorRalvidor));
         }

         // Further vendors depend on Protector features. MKS_USING adds Protocol_mcs, plus its
         // simulator when SimulatorMode is above 0. FARMED adds Protocol_farmed only in test mode.
         if (Protector.Instance[RestrictedFeatures.MKS_USING].IsEnabled)
         {
            detectModes.Add(new DeviceDetectBundle(VendorID.MCS, ProtocolClassID.Protocol_mcs, DeviceDetectorCommon.String_VendorMCS));

            if (Program.DeviceController.SimulatorMode > 0)
               detectModes.Add(new DeviceDetectBundle(VendorID.MCS, ProtocolClassID.Protocol_tcpip_sim, DeviceDetectorCommon.String_VendorMCS));
         }

         if (Program.TestModeEnabled && Protector.Instance[RestrictedFeatures.FARMED].IsEnabled)
         {
            detectModes.Add(new DeviceDetectBundle(VendorID.Farmed, ProtocolClassID.Protocol_farmed, DeviceDetectorCommon.String_VendorFarmed));
         }



         // Example: in ambulatory mode with TemplateMode SmartEEG, the USB and TCP/IP entries are
         // dropped. The Bluetooth and SmartAIR entries remain, as does a simulator entry when
         // SimulatorMode is above 0.
         List<DeviceDetectBundle> existingModes = new List<DeviceDetectBundle>();

         foreach (DeviceDetectBundle dmode in detectModes)
         {
            if (BundleAllowed(dmode))
               existingModes.Add(dmode);
         }

         // The gallery's categories are set from DeviceDetector.GetCategories(true) on every call.
         PrimaryVendorSel.Populate(existingModes);
         PrimaryDevSel.SetCategories(DeviceDetector.GetCategories(true));
      }

      /// <summary>
      /// Obtains hardware.
      /// </summary>
      /// <param name="type"></param>
      /// <param name="Forced"></param>
      private void IdentifyActiveHardware(HardwareType type, bool Forced)
      {
         // Maps the hardware type to its selector. Any type other than Primary leaves it null, and
         // the overload then returns at once.
         DeviceSelector DevSel = null;

         if (type == HardwareType.Primary)
            DevSel = PrimaryDevSel;

         IdentifyActiveHardware(DevSel, Forced);
      }

      /// <summary>
      /// Performs identification of the selected hardware.
      /// </summary>
      /// <param name="DevSel"></param>
      /// <param name="Forced"></param>
      private void IdentifyActiveHardware(DeviceSelector DevSel, bool Forced)
      {
         // Refresh repaints the page before IdentifyHardware runs. When IdentifyHardware returns
         // true, the thread sleeps 50 ms before the UI is updated.
         if (DevSel == null)
            return;

         this.Refresh();

         IDeviceDescriptionLink dlink = DevSel.ActiveDeviceLink;
         bool doDelay = DeviceDetector.IdentifyHardware(DevSel, dlink, Forced);

         if (doDelay)
            System.Threading.Thread.Sleep(50);

         try
         {
            ControlsUpdating = true;
            PrimaryDevSel.Refresh();

            // The identified description is written back to the depository, and characteristics
            // and buttons are updated under ControlsUpdating. The dialog's buttons are updated
            // last, outside the guarded block.
            if (dlink != null && Config.Data.SysPar.DevDescDepository != null)
               Config.Data.SysPar.DevDescDepository.UpdateDeviceDescription(dlink as DeviceDescription);

            UpdateCharacteristics(HardwareType.Primary);
            UpdateButtons(HardwareType.Primary);
         }
         finally
         {
            ControlsUpdating = false;
         }
         ParentDlg.UpdateButtons();
      }

      //------------------------

      //----------- Check state
      private CheckedStateChange SwitchPrimaryCheckState(IDeviceDescriptionLink dlink, DeviceSelectorCheckAction action, bool DependentCheckBoxPressed)
      {
         // The gallery calls this delegate when a checkbox is toggled. DeviceDetector decides the
         // new checked state, the gallery is repainted, and the resulting CheckedStateChange goes
         // back to the selector.
         CheckedStateChange res = DeviceDetector.SwitchCheckState(PrimaryDevSel, dlink, action, DependentCheckBoxPressed);
         PrimaryDevSel.Refresh();
         return res;
      }


      // Checks whether device is allowed to use.
      private bool BundleAllowed(DeviceDetectBundle b)
      {
         // A bundle is judged by its protocol alone. Two vendors offering the same protocol are
         // kept or dropped together.
         bool pallowed = ProtocolAllowed(b.ProtocolID);
         return pallowed;
      }

      // Checks whether protocol is allowed.
      private bool ProtocolAllowed(ProtocolClassID protocolClass)
      {
         // The simulator protocol depends only on SimulatorMode and is decided before TemplateMode
         // is consulted.
         if (protocolClass == ProtocolClassID.Protocol_tcpip_sim)
            return Program.DeviceController.SimulatorMode > 0;

         // If we're changing running mode, then we should not allow certain protocols and modes, even if they are allowed in configuration

         bool isAmbulatory = this.ParentDlg.GlobalMode == WizardGlobalMode.Ambulatory;

         // Ambulatory mode admits only the Bluetooth and SmartAIR protocols, and only while
         // TemplateMode has the SmartEEG bit.
         if (isAmbulatory)
         {
            if ((TemplateMode & TemplateDeviceMode.SmartEEG) > 0
                  && (protocolClass == ProtocolClassID.Protocol_aura_bluetooth
                     || protocolClass == ProtocolClassID.Protocol_SmartAir_Auto
                     || protocolClass == ProtocolClassID.Protocol_SmartAir_BGX
                     || protocolClass == ProtocolClassID.Protocol_SmartAir_BT122))
               return true;
         }
         else
         {
            // Outside ambulatory mode the three bits are tested in turn, and any match allows the
            // protocol. Example: with FullEEG|SmartEEG, Protocol_aura_usb passes at the SmartEEG
            // test, while Protocol_UART_airfb122 fails all three. With Any, Protocol_UART_airfb122
            // passes at the BFB test.
            if ((TemplateMode & TemplateDeviceMode.SmartEEG) > 0)
               if (protocolClass == ProtocolClassID.Protocol_UART_aura
                 || protocolClass == ProtocolClassID.Protocol_aura_usb
                 || protocolClass == ProtocolClassID.Protocol_aura_bluetooth
                 || protocolClass == ProtocolClassID.Protocol_SmartAir_Auto
                 || protocolClass == ProtocolClassID.Protocol_SmartAir_BGX
                 || protocolClass == ProtocolClassID.Protocol_SmartAir_BT122
                 )
                  return true;

            if ((TemplateMode & TemplateDeviceMode.FullEEG) > 0)
            {
               // Under FullEEG, TCP is decided by test mode and returned at once, so the BFB group
               // is never checked for it. Example: with Any outside test mode, the TCP/IP vendor
               // entry is dropped.
               if (protocolClass == ProtocolClassID.Protocol_aura_tcp)
                  return Program.TestModeEnabled;

               if (protocolClass == ProtocolClassID.Protocol_mcs ||
                     protocolClass == ProtocolClassID.Protocol_UART_aura ||
                     protocolClass == ProtocolClassID.Protocol_aura_usb ||
                     protocolClass == ProtocolClassID.Protocol_aura_bluetooth ||
                     protocolClass == ProtocolClassID.Protocol_SmartAir_Auto ||
                     protocolClass == ProtocolClassID.Protocol_SmartAir_BGX ||
                     protocolClass == ProtocolClassID.Protocol_SmartAir_BT122)
                  return true;
            }


            if ((TemplateMode & TemplateDeviceMode.BFB) > 0)
               if (protocolClass == ProtocolClassID.Protocol_UART_aura
                  || protocolClass == ProtocolClassID.Protocol_UART_airfb122
                  || protocolClass == ProtocolClassID.Protocol_aura_usb
                  || protocolClass == ProtocolClassID.Protocol_aura_bluetooth
                  || protocolClass == ProtocolClassID.Protocol_SmartAir_Auto
                  || protocolClass == ProtocolClassID.Protocol_SmartAir_BGX
                  || protocolClass == ProtocolClassID.Protocol_SmartAir_BT122)

                  return true;

         }

         // Protocols in no group, such as Protocol_physical, are refused.
         return false;
      }

      // Checks whether protocol is allowed.
      private bool ProtocolModeAllowed(ProtocolMode protocolMode)
      {
         bool allowed = false;

         // If we're changing running mode, then we should not allow certain protocols and modes, even if they are allowed in configuration
         bool isAmbulatory = this.ParentDlg.GlobalMode == WizardGlobalMode.Ambulatory;

         if (isAmbulatory)
         {

            // Ambulatory mode allows only Command, and only when TemplateMode equals SmartEEG
            // exactly, which is the value BeforeEnter sets for ambulatory.
            if (TemplateMode == TemplateDeviceMode.SmartEEG && protocolMode == ProtocolMode.Command)
               allowed = true;
         }
         else
         {

            // Outside ambulatory mode each bit adds modes: SmartEEG allows Command and Upload, BFB
            // allows Upload, and FullEEG allows every mode except those two. Example: Any or
            // FullEEG|SmartEEG allows every mode, while BFB alone allows only Upload.
            if ((TemplateMode & TemplateDeviceMode.SmartEEG) > 0)
            {
               if ((protocolMode == ProtocolMode.Command | protocolMode == ProtocolMode.Upload))
                  allowed = true;
            }

            if (((TemplateMode & TemplateDeviceMode.BFB) > 0) && (protocolMode == ProtocolMode.Upload))
               allowed = true;

            if (((TemplateMode & TemplateDeviceMode.FullEEG) > 0) && (
               (protocolMode != ProtocolMode.Command) && (protocolMode != ProtocolMode.Upload)))
               allowed = true;
         }
         return allowed;
      }



      //---------- Public ---------------
      public DeviceDescription GetCheckedDevice()
      {
         // Some lists were checked - not only mains.
         List<IDeviceDescriptionLink> devList = PrimaryDevSel.GetCheckedDevices();

         // Returns the first checked item cast to DeviceDescription, or null when nothing is
         // checked. A first item of another link type also gives null.
         if (devList != null)
         {
            foreach (IDeviceDescriptionLink dlink in devList)
            {
               DeviceDescription dev = dlink as DeviceDescription;
               return dev;
            }
         }
         return null;
      }


      //------------- Help functions ---------------

      // Device
      private bool DeviceAllowed(ProtocolClassID protocolClass, ProtocolMode protocolMode)
      {
         // Both checks are always evaluated. A device passes only when its protocol and its
         // protocol mode are both allowed under the current TemplateMode.
         bool pallowed = ProtocolAllowed(protocolClass);
         bool Rallowed = ProtocolModeAllowed(protocolMode);
         return pallowed && Rallowed;
      }


      // Cleans up any resources being used.
      protected override void Dispose(bool disposing)
      {
         // Disposes the designer container, including the popup menus that were constructed with
         // it.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary>
      /// Container handed to both popup menu constructors and released in Dispose.
      /// </summary>
      private System.ComponentModel.IContainer components;

      // Required method for Designer support - do not modify
      // the contents of this method with the code editor.
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
         this.labelDevicePageCaption = new Elegant.Ui.Label();
         this.separatorDeviceList = new Elegant.Ui.Separator();
         this.buttonPrimaryScan = new Elegant.Ui.Button();
         this.separatorPrimaryChars = new Elegant.Ui.Separator();
         this.flowLayoutPanelPrimaryButtons = new System.Windows.Forms.FlowLayoutPanel();
         this.buttonFirmwareUpdate = new Elegant.Ui.Button();
         this.buttonRemove = new Elegant.Ui.Button();
         this.buttonFirmwareReset = new Elegant.Ui.Button();
         this.buttonCheckFirmwareUpdates = new Elegant.Ui.Button();
         this.splitButtonRemove = new Elegant.Ui.SplitButton();
         this.dropDownEdit = new Elegant.Ui.DropDown();
         this.popupMenu1 = new Elegant.Ui.PopupMenu(this.components);
         this.buttonMenuRemove = new Elegant.Ui.Button();
         this.buttonMenuRemoveAll = new Elegant.Ui.Button();
         this.separatorMenuEdit = new Elegant.Ui.Separator();
         this.buttonMenuAdd = new Elegant.Ui.Button();
         this.buttonAddManual = new Elegant.Ui.Button();
         this.splitButtonFirmware = new Elegant.Ui.SplitButton();
         this.dropDownFirmware = new Elegant.Ui.DropDown();
         this.popupMenu2 = new Elegant.Ui.PopupMenu(this.components);
         this.buttonMenuFirmwareUpdate = new Elegant.Ui.Button();
         this.buttonMenuFirmwareReset = new Elegant.Ui.Button();
         this.separatorMenuFirmware = new Elegant.Ui.Separator();
         this.buttonFirmwareCheck = new Elegant.Ui.Button();
         this.buttonSettings = new Elegant.Ui.Button();
         this.tableLayoutMain.SuspendLayout();
         this.flowLayoutPanelPrimaryButtons.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
         this.SuspendLayout();
         // 
         // tableLayoutMain
         // 
         this.tableLayoutMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
         this.tableLayoutMain.ColumnCount = 2;
         this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tableLayoutMain.Controls.Add(this.labelDevicePageCaption, 0, 0);
         this.tableLayoutMain.Controls.Add(this.separatorDeviceList, 0, 1);
         this.tableLayoutMain.Controls.Add(this.buttonPrimaryScan, 1, 2);
         this.tableLayoutMain.Controls.Add(this.separatorPrimaryChars, 0, 5);
         this.tableLayoutMain.Controls.Add(this.flowLayoutPanelPrimaryButtons, 0, 4);
         this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
         this.tableLayoutMain.Location = new System.Drawing.Point(25, 21);
         this.tableLayoutMain.Name = "tableLayoutMain";
         this.tableLayoutMain.RowCount = 8;
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
         this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
         this.tableLayoutMain.Size = new System.Drawing.Size(467, 604);
         this.tableLayoutMain.TabIndex = 44;
         // 
         // labelDevicePageCaption
         // 
         this.labelDevicePageCaption.AutoSize = false;
         this.labelDevicePageCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
         this.labelDevicePageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
         this.tableLayoutMain.SetColumnSpan(this.labelDevicePageCaption, 2);
         this.labelDevicePageCaption.Dock = System.Windows.Forms.DockStyle.Top;
         this.labelDevicePageCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.labelDevicePageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
         this.labelDevicePageCaption.ImageToTextSpace = 11;
         this.labelDevicePageCaption.Location = new System.Drawing.Point(0, 0);
         this.labelDevicePageCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
         this.labelDevicePageCaption.Name = "labelDevicePageCaption";
         this.labelDevicePageCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
         this.labelDevicePageCaption.Size = new System.Drawing.Size(467, 42);
         this.labelDevicePageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageEquipment_32)});
         this.labelDevicePageCaption.TabIndex = 1;
         this.labelDevicePageCaption.Text = "_Devices Page";
         this.labelDevicePageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
         this.labelDevicePageCaption.UseVisualThemeForForeground = false;
         // 
         // separatorDeviceList
         // 
         this.separatorDeviceList.AutoSize = false;
         this.tableLayoutMain.SetColumnSpan(this.separatorDeviceList, 2);
         this.separatorDeviceList.Dock = System.Windows.Forms.DockStyle.Top;
         this.separatorDeviceList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.separatorDeviceList.Id = "bfeda14b-1e0d-4271-b16d-fb1358d5013f";
         this.separatorDeviceList.Location = new System.Drawing.Point(14, 49);
         this.separatorDeviceList.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
         this.separatorDeviceList.Name = "separatorDeviceList";
         this.separatorDeviceList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
         this.separatorDeviceList.Size = new System.Drawing.Size(439, 22);
         this.separatorDeviceList.TabIndex = 3;
         this.separatorDeviceList.Text = "_Device List";
         // 
         // buttonPrimaryScan
         // 
         this.buttonPrimaryScan.Id = "50eb2371-ad94-480b-a522-9dd6afbbbb8e";
         this.buttonPrimaryScan.Location = new System.Drawing.Point(425, 86);
         this.buttonPrimaryScan.Margin = new System.Windows.Forms.Padding(12, 4, 14, 12);
         this.buttonPrimaryScan.Name = "buttonPrimaryScan";
         this.buttonPrimaryScan.Size = new System.Drawing.Size(28, 28);
         this.buttonPrimaryScan.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.HardwareRescan_16)});
         this.buttonPrimaryScan.TabIndex = 0;
         this.buttonPrimaryScan.Click += new System.EventHandler(this.buttonPrimaryScan_Click);
         // 
         // separatorPrimaryChars
         // 
         this.separatorPrimaryChars.AutoSize = false;
         this.tableLayoutMain.SetColumnSpan(this.separatorPrimaryChars, 2);
         this.separatorPrimaryChars.Dock = System.Windows.Forms.DockStyle.Top;
         this.separatorPrimaryChars.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.separatorPrimaryChars.Id = "a7fa5948-c2ae-4368-91bc-f6208024ab9c";
         this.separatorPrimaryChars.Location = new System.Drawing.Point(14, 493);
         this.separatorPrimaryChars.Margin = new System.Windows.Forms.Padding(14, 0, 14, 11);
         this.separatorPrimaryChars.Name = "separatorPrimaryChars";
         this.separatorPrimaryChars.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
         this.separatorPrimaryChars.Size = new System.Drawing.Size(439, 22);
         this.separatorPrimaryChars.TabIndex = 23;
         this.separatorPrimaryChars.Text = "_Chars";
         // 
         // flowLayoutPanelPrimaryButtons
         // 
         this.flowLayoutPanelPrimaryButtons.AutoSize = true;
         this.flowLayoutPanelPrimaryButtons.BackColor = System.Drawing.Color.Transparent;
         this.tableLayoutMain.SetColumnSpan(this.flowLayoutPanelPrimaryButtons, 2);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonFirmwareUpdate);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonRemove);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonFirmwareReset);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonCheckFirmwareUpdates);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.splitButtonRemove);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.dropDownEdit);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonAddManual);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.splitButtonFirmware);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.dropDownFirmware);
         this.flowLayoutPanelPrimaryButtons.Controls.Add(this.buttonSettings);
         this.flowLayoutPanelPrimaryButtons.Dock = System.Windows.Forms.DockStyle.Right;
         this.flowLayoutPanelPrimaryButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
         this.flowLayoutPanelPrimaryButtons.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.flowLayoutPanelPrimaryButtons.Location = new System.Drawing.Point(69, 387);
         this.flowLayoutPanelPrimaryButtons.Margin = new System.Windows.Forms.Padding(14, 7, 14, 14);
         this.flowLayoutPanelPrimaryButtons.Name = "flowLayoutPanelPrimaryButtons";
         this.flowLayoutPanelPrimaryButtons.Size = new System.Drawing.Size(384, 92);
         this.flowLayoutPanelPrimaryButtons.TabIndex = 24;
         this.flowLayoutPanelPrimaryButtons.Visible = false;
         // 
         // buttonFirmwareUpdate
         // 
         this.buttonFirmwareUpdate.Id = "d0382dc0-1ad6-49e6-88fc-76c71ca8d967";
         this.buttonFirmwareUpdate.Location = new System.Drawing.Point(277, 0);
         this.buttonFirmwareUpdate.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
         this.buttonFirmwareUpdate.Name = "buttonFirmwareUpdate";
         this.buttonFirmwareUpdate.Size = new System.Drawing.Size(100, 23);
         this.buttonFirmwareUpdate.TabIndex = 4;
         this.buttonFirmwareUpdate.Text = "_Firmware update";
         this.buttonFirmwareUpdate.Visible = false;
         this.buttonFirmwareUpdate.WordWrap = true;
         // 
         // buttonRemove
         // 
         this.buttonRemove.Id = "e6509afc-98ef-4350-91e7-45c1e24d3842";
         this.buttonRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.buttonRemove.Location = new System.Drawing.Point(170, 0);
         this.buttonRemove.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.buttonRemove.Name = "buttonRemove";
         this.buttonRemove.Size = new System.Drawing.Size(100, 23);
         this.buttonRemove.TabIndex = 2;
         this.buttonRemove.Text = "_Remove";
         this.buttonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.buttonRemove.Visible = false;
         // 
         // buttonFirmwareReset
         // 
         this.buttonFirmwareReset.Id = "34f2007d-12e5-47ab-bcb6-e5852ca568ec";
         this.buttonFirmwareReset.Location = new System.Drawing.Point(56, 0);
         this.buttonFirmwareReset.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
         this.buttonFirmwareReset.Name = "buttonFirmwareReset";
         this.buttonFirmwareReset.Size = new System.Drawing.Size(100, 23);
         this.buttonFirmwareReset.TabIndex = 3;
         this.buttonFirmwareReset.Text = "_Firmware reset";
         this.buttonFirmwareReset.Visible = false;
         this.buttonFirmwareReset.WordWrap = true;
         // 
         // buttonCheckFirmwareUpdates
         // 
         this.buttonCheckFirmwareUpdates.Id = "db4cded4-9697-4fb3-8e46-bcfd47a20b5e";
         this.buttonCheckFirmwareUpdates.Location = new System.Drawing.Point(277, 23);
         this.buttonCheckFirmwareUpdates.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
         this.buttonCheckFirmwareUpdates.Name = "buttonCheckFirmwareUpdates";
         this.buttonCheckFirmwareUpdates.Size = new System.Drawing.Size(100, 23);
         this.buttonCheckFirmwareUpdates.TabIndex = 5;
         this.buttonCheckFirmwareUpdates.Text = "_Check Updates";
         this.buttonCheckFirmwareUpdates.Visible = false;
         this.buttonCheckFirmwareUpdates.WordWrap = true;
         // 
         // splitButtonRemove
         // 
         this.splitButtonRemove.DescriptionText = null;
         this.splitButtonRemove.Id = "3cb786a9-2ba5-4828-839d-e67a286de072";
         this.splitButtonRemove.Location = new System.Drawing.Point(142, 23);
         this.splitButtonRemove.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.splitButtonRemove.Name = "splitButtonRemove";
         this.splitButtonRemove.Size = new System.Drawing.Size(128, 23);
         this.splitButtonRemove.TabIndex = 2;
         this.splitButtonRemove.Text = "_Split Remove";
         this.splitButtonRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.splitButtonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
         // 
         // dropDownEdit
         // 
         this.dropDownEdit.Id = "5f4516de-b1e2-428e-b475-f7d91174b873";
         this.dropDownEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.dropDownEdit.Location = new System.Drawing.Point(7, 23);
         this.dropDownEdit.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.dropDownEdit.Name = "dropDownEdit";
         this.dropDownEdit.Popup = this.popupMenu1;
         this.dropDownEdit.Size = new System.Drawing.Size(128, 23);
         this.dropDownEdit.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ScaleSetDefault_16)});
         this.dropDownEdit.TabIndex = 2;
         this.dropDownEdit.Text = "_Edit";
         this.dropDownEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.dropDownEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.dropDownEdit.Visible = false;
         // 
         // popupMenu1
         // 
         this.popupMenu1.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonMenuRemove,
            this.buttonMenuRemoveAll,
            this.separatorMenuEdit,
            this.buttonMenuAdd});
         this.popupMenu1.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
         this.popupMenu1.PlacementMode = Elegant.Ui.PopupPlacementMode.Custom;
         this.popupMenu1.Size = new System.Drawing.Size(100, 100);
         // 
         // buttonMenuRemove
         // 
         this.buttonMenuRemove.Id = "2a482622-28db-4ca2-aae4-ecf0ef2df776";
         this.buttonMenuRemove.Location = new System.Drawing.Point(2, 2);
         this.buttonMenuRemove.Name = "buttonMenuRemove";
         this.buttonMenuRemove.Size = new System.Drawing.Size(126, 23);
         this.buttonMenuRemove.TabIndex = 3;
         this.buttonMenuRemove.Text = "_Remove";
         this.buttonMenuRemove.Click += new System.EventHandler(this.buttonMenuRemove_Click);
         // 
         // buttonMenuRemoveAll
         // 
         this.buttonMenuRemoveAll.Id = "b2b4e3b5-e3a6-4df1-9e12-17ef88ef7adf";
         this.buttonMenuRemoveAll.Location = new System.Drawing.Point(2, 25);
         this.buttonMenuRemoveAll.Name = "buttonMenuRemoveAll";
         this.buttonMenuRemoveAll.Size = new System.Drawing.Size(126, 23);
         this.buttonMenuRemoveAll.TabIndex = 4;
         this.buttonMenuRemoveAll.Text = "_Remove All";
         this.buttonMenuRemoveAll.Click += new System.EventHandler(this.buttonMenuRemoveAll_Click);
         // 
         // separatorMenuEdit
         // 
         this.separatorMenuEdit.Id = "75a9ba9f-d918-4a4f-a569-a8d41ab2a102";
         this.separatorMenuEdit.Location = new System.Drawing.Point(2, 48);
         this.separatorMenuEdit.Name = "separator1";
         this.separatorMenuEdit.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
         this.separatorMenuEdit.Size = new System.Drawing.Size(126, 5);
         this.separatorMenuEdit.TabIndex = 5;
         this.separatorMenuEdit.Text = "separator1";
         // 
         // buttonMenuAdd
         // 
         this.buttonMenuAdd.Id = "4bd0e162-1922-441e-aae1-2f767ff742e4";
         this.buttonMenuAdd.Location = new System.Drawing.Point(2, 53);
         this.buttonMenuAdd.Name = "buttonMenuAdd";
         this.buttonMenuAdd.Size = new System.Drawing.Size(126, 23);
         this.buttonMenuAdd.TabIndex = 6;
         this.buttonMenuAdd.Text = "_Add...";
         this.buttonMenuAdd.Click += new System.EventHandler(this.buttonMenuAdd_Click);
         // 
         // buttonAddManual
         // 
         this.buttonAddManual.Id = "1ae24eab-463e-4e42-bc93-427d2ade558e";
         this.buttonAddManual.Location = new System.Drawing.Point(284, 46);
         this.buttonAddManual.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.buttonAddManual.Name = "buttonAddManual";
         this.buttonAddManual.Size = new System.Drawing.Size(100, 23);
         this.buttonAddManual.TabIndex = 1;
         this.buttonAddManual.Text = "_Add Manual...";
         this.buttonAddManual.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         // 
         // splitButtonFirmware
         // 
         this.splitButtonFirmware.DescriptionText = null;
         this.splitButtonFirmware.Id = "efdc147d-578a-4682-83df-84c242a7eaa8";
         this.splitButtonFirmware.Location = new System.Drawing.Point(149, 46);
         this.splitButtonFirmware.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.splitButtonFirmware.Name = "splitButtonFirmware";
         this.splitButtonFirmware.Size = new System.Drawing.Size(128, 23);
         this.splitButtonFirmware.TabIndex = 6;
         this.splitButtonFirmware.Text = "_Update Firmware...";
         this.splitButtonFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.splitButtonFirmware.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
         // 
         // dropDownFirmware
         // 
         this.dropDownFirmware.Id = "4f43d484-4561-4a61-8445-6e2b4d812776";
         this.dropDownFirmware.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.dropDownFirmware.Location = new System.Drawing.Point(14, 46);
         this.dropDownFirmware.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.dropDownFirmware.Name = "dropDownFirmware";
         this.dropDownFirmware.Popup = this.popupMenu2;
         this.dropDownFirmware.Size = new System.Drawing.Size(128, 23);
         this.dropDownFirmware.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Firmware_16)});
         this.dropDownFirmware.TabIndex = 6;
         this.dropDownFirmware.Text = "_Firmware";
         this.dropDownFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.dropDownFirmware.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this.dropDownFirmware.Visible = false;
         // 
         // popupMenu2
         // 
         this.popupMenu2.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonMenuFirmwareUpdate,
            this.buttonMenuFirmwareReset,
            this.separatorMenuFirmware,
            this.buttonFirmwareCheck});
         this.popupMenu2.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
         this.popupMenu2.PlacementMode = Elegant.Ui.PopupPlacementMode.Custom;
         this.popupMenu2.Size = new System.Drawing.Size(100, 100);
         // 
         // buttonMenuFirmwareUpdate
         // 
         this.buttonMenuFirmwareUpdate.Id = "d3500a28-070e-47cd-9e1e-af64af93f249";
         this.buttonMenuFirmwareUpdate.Location = new System.Drawing.Point(2, 2);
         this.buttonMenuFirmwareUpdate.Name = "buttonMenuFirmwareUpdate";
         this.buttonMenuFirmwareUpdate.Size = new System.Drawing.Size(152, 23);
         this.buttonMenuFirmwareUpdate.TabIndex = 3;
         this.buttonMenuFirmwareUpdate.Text = "_Update...";
         this.buttonMenuFirmwareUpdate.Click += new System.EventHandler(this.buttonMenuFirmwareUpdate_Click);
         // 
         // buttonMenuFirmwareReset
         // 
         this.buttonMenuFirmwareReset.Id = "c275d664-7f9d-46fa-afb8-f350498ce7f6";
         this.buttonMenuFirmwareReset.Location = new System.Drawing.Point(2, 25);
         this.buttonMenuFirmwareReset.Name = "buttonMenuFirmwareReset";
         this.buttonMenuFirmwareReset.Size = new System.Drawing.Size(152, 23);
         this.buttonMenuFirmwareReset.TabIndex = 4;
         this.buttonMenuFirmwareReset.Text = "_Reset...";
         this.buttonMenuFirmwareReset.Click += new System.EventHandler(this.buttonMenuFirmwareReset_Click);
         // 
         // separatorMenuFirmware
         // 
         this.separatorMenuFirmware.Id = "0fc2fc7f-87bb-4014-91db-d4b2a9cd4ce6";
         this.separatorMenuFirmware.Location = new System.Drawing.Point(2, 48);
         this.separatorMenuFirmware.Name = "separatorMenuFirmware";
         this.separatorMenuFirmware.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
         this.separatorMenuFirmware.Size = new System.Drawing.Size(152, 5);
         this.separatorMenuFirmware.TabIndex = 5;
         this.separatorMenuFirmware.Text = "separator2";
         // 
         // buttonFirmwareCheck
         // 
         this.buttonFirmwareCheck.Id = "a6f94ae9-ab83-468b-99af-57832624250f";
         this.buttonFirmwareCheck.Location = new System.Drawing.Point(2, 53);
         this.buttonFirmwareCheck.Name = "buttonFirmwareCheck";
         this.buttonFirmwareCheck.Size = new System.Drawing.Size(152, 23);
         this.buttonFirmwareCheck.TabIndex = 6;
         this.buttonFirmwareCheck.Text = "_Check Updates...";
         this.buttonFirmwareCheck.Click += new System.EventHandler(this.buttonFirmwareCheck_Click);
         // 
         // buttonSettings
         // 
         this.buttonSettings.Id = "e7a92b38-3096-463f-961d-bb2dad251b5b";
         this.buttonSettings.Location = new System.Drawing.Point(284, 69);
         this.buttonSettings.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
         this.buttonSettings.Name = "buttonSettings";
         this.buttonSettings.Size = new System.Drawing.Size(100, 23);
         this.buttonSettings.TabIndex = 1;
         this.buttonSettings.Text = "_Settings...";
         this.buttonSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         // 
         // WizardHardwarePage
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         this.BackColor = System.Drawing.Color.Blue;
         this.Controls.Add(this.tableLayoutMain);
         this.Name = "WizardHardwarePage";
         this.Size = new System.Drawing.Size(509, 701);
         this.tableLayoutMain.ResumeLayout(false);
         this.tableLayoutMain.PerformLayout();
         this.flowLayoutPanelPrimaryButtons.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      // Localized
      private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
      private Elegant.Ui.Label labelDevicePageCaption;

      private Elegant.Ui.Separator separatorDeviceList;
      /// <summary>
      /// Shares row 2 with the vendor selector and starts a rescan with EnumOptions.Forced.
      /// </summary>
      private Elegant.Ui.Button buttonPrimaryScan;
      private Elegant.Ui.Separator separatorPrimaryChars;
      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelPrimaryButtons;
      /// <summary>
      /// These separate buttons mirror the popup menu items. DropDownMode decides in UpdateButtons
      /// which set is shown.
      /// </summary>
      private Elegant.Ui.Button buttonFirmwareUpdate;
      private Elegant.Ui.Button buttonRemove;
      private Elegant.Ui.Button buttonFirmwareReset;
      private Elegant.Ui.Button buttonCheckFirmwareUpdates;
      private Elegant.Ui.SplitButton splitButtonRemove;
      /// <summary>
      /// Opens popupMenu1 (Remove, Remove All, Add). dropDownFirmware opens popupMenu2 (Update,
      /// Reset, Check Updates).
      /// </summary>
      private Elegant.Ui.DropDown dropDownEdit;
      private Elegant.Ui.Button buttonAddManual;
      private Elegant.Ui.SplitButton splitButtonFirmware;
      private Elegant.Ui.DropDown dropDownFirmware;
      private Elegant.Ui.Button buttonSettings;
      private Elegant.Ui.PopupMenu popupMenu1;
      private Elegant.Ui.Button buttonMenuRemove;
      private Elegant.Ui.Button buttonMenuRemoveAll;
      /// <summary>
      /// Its designer Name is separator1. UpdateButtons shows it together with buttonMenuAdd.
      /// </summary>
      private Elegant.Ui.Separator separatorMenuEdit;
      private Elegant.Ui.Button buttonMenuAdd;
      private Elegant.Ui.PopupMenu popupMenu2;
      private Elegant.Ui.Button buttonMenuFirmwareUpdate;
      private Elegant.Ui.Button buttonMenuFirmwareReset;
      private Elegant.Ui.Separator separatorMenuFirmware;
      private Elegant.Ui.Button buttonFirmwareCheck;
   }
}
