/*
 * Builds the options page where the user picks a primary and a secondary hardware source and the
 * devices for each, then writes that choice to the shared configuration. Each side has a
 * vendor/protocol selector, a device gallery and a characteristics panel, all placed in one table.
 * Selector changes and scan buttons call Rescan, which enumerates devices, splits them by role in
 * PopulateHardware and fills the galleries in PopulateAndArrangeCore. BeforePageEnter sets Blocked
 * and loads saved or running devices before AfterPageEnter starts live detection.
 * SaveConfigParameters writes the checked devices back, and ControlsUpdating is raised during bulk
 * updates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elegant.Ui;
using Ralvidor.Parameters;
using Ralvidor.Hardware;
using Ralvidor.EEG9.Controls;
using Ralvidor.Essentials;
using System.Windows.Forms;
using System.Threading;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Protection;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Hardware Options page
	/// </summary>
	internal class HardwareOptionsPageEx : ParametersPageBase
	{
		private enum HardwareArrangeMode
		{
			Manufacturer,
			HardwareClass
		}

		/// <summary>
		/// Passed as the last argument to DeviceDetector.IdentifyDeviceDescriptionList on each
		/// identification pass in PopulateAndArrangeCore.
		/// </summary>
		bool DebugMode = false;

		/// <summary>
		/// Vendor/protocol pickers for the two sides. The bundle each one returns from
		/// GetDeviceDetectBundle chooses what EnumerateHardwareLaunch scans for on that side and
		/// which bundles that side's gallery is filled with. UpdateButtons and BeforePageEnter call
		/// SecondaryVendorSel without a null check, so it must exist once the constructor has run.
		/// </summary>
		private VendorProtocolSelector PrimaryVendorSel;
		private VendorProtocolSelector SecondaryVendorSel;

		/// <summary>
		/// Device galleries. The checked devices of PrimaryDevSel set the compatibility roles shown
		/// in SecondaryDevSel (see GetCompabilityRole and SwitchPrimaryCheckState), so a change on
		/// the primary side rebuilds or re-rates the secondary gallery.
		/// </summary>
		private DeviceSelector PrimaryDevSel;
		private DeviceSelector SecondaryDevSel;

		/// <summary>
		/// The characteristics of the device in row No 8
		/// </summary>
		const int CharsRowIndex = 8;
		/// <summary>
		/// Characteristics of the primary device
		/// </summary>
		private DeviceCharacteristics PrimaryChars;
		/// <summary>
		/// Characteristics of the secondary device
		/// </summary>
		private DeviceCharacteristics SecondaryChars;

		/// <summary>
		/// True while the page is read-only. BeforePageEnter sets it when the device controller is
		/// not idle or the input parameter set is not user-editable. While it is set, Rescan and
		/// AfterPageEnter enumerate nothing, list identification is skipped, controls are disabled,
		/// and SaveConfigParameters leaves the stored device lists untouched.
		/// </summary>
		public bool Blocked = false;

		/// <summary>
		/// Chooses the button layout in UpdateButtons. True shows the Edit and Firmware drop-downs
		/// with their popup menus and hides the separate buttons. False shows the split remove
		/// button, the add button and the firmware buttons instead.
		/// </summary>
		private bool DropDownMode = true;

		/// <summary>
		/// Enumeration the delegate type of DeviceArrange function
		/// </summary>
		private delegate void ArrangeFunction(DeviceDescription devdesc);

		/// <summary>
		/// Initializes a new instance of class
		/// </summary>
		internal HardwareOptionsPageEx(ApplicationOptionsDlg AppOptDlg)
			: base(AppOptDlg, true)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// ControlsUpdating is raised and layout is suspended while the custom selectors and
			// characteristics panels are created and added to the table. The finally block
			// restores both even if creation throws.
			try
			{
				ControlsUpdating = true;
				this.SuspendLayout();
				// Each call places its controls in fixed table cells, in columns 0 and 2:
				// characteristics panels at row 8, vendor selectors at row 2 and device galleries
				// at row 3.
				InitializeCharacteristics();
				InitializeVendorSelectors();
				InitializeDeviceSelectors();
			}
			finally
			{
				this.ResumeLayout();
				ControlsUpdating = false;
			}
			// GetHardwareType reads these tags, so both scan buttons can share buttonScan_Click
			// and still rescan only their own side.
			buttonPrimaryScan.Tag = HardwareType.Primary;
			buttonSecondaryScan.Tag = HardwareType.Secondary;

			ProcessControls(this);
		}

		public override System.Windows.Forms.TableLayoutPanel GetTableLayoutPanel()
		{
			// Returns the table that holds every selector, panel and button of the page.
			return tableLayoutPanelInput;
		}

		/// <summary>
		/// Called from SessionOver. The primary gallery is torn down with Destroy. The secondary
		/// gallery first saves its categories and then cleans up. Either step is skipped if that
		/// gallery was never created.
		/// </summary>
		public void Destroy()
		{
			if (PrimaryDevSel != null) PrimaryDevSel.Destroy();
			if (SecondaryDevSel != null)
			{
				SecondaryDevSel.SaveCatetories();
				SecondaryDevSel.CleanUp();
			}
		}

		/// <summary>
		/// Gives the page's scroll area a fixed minimum of 200 by 300 pixels.
		/// </summary>
		protected override Size GetMinScrollSize()
		{
			return new Size(200, 300);
		}

		/// <summary>
		/// Initializes device and protocol selector combo boxes
		/// </summary>
		private void InitializeVendorSelectors()
		{

			// Each selector takes one column (0 or 2) of row 2, which leaves columns 1 and 3 of
			// that row to the scan buttons placed by InitializeComponent. Tab indexes 0 and 3 put
			// each selector just before its scan button, since those buttons carry 1 and 4.
			PrimaryVendorSel = new VendorProtocolSelector();
			PrimaryVendorSel.Margin = new Padding(28, 6, 0, 14);
			PrimaryVendorSel.Dock = DockStyle.Fill;
			PrimaryVendorSel.TabStop = true;
			PrimaryVendorSel.TabIndex = 0;
			tableLayoutPanelInput.Controls.Add(PrimaryVendorSel, 0, 2);
			tableLayoutPanelInput.SetColumnSpan(PrimaryVendorSel, 1);
			PrimaryVendorSel.SelectedItemChanged += new EventHandler(OnPrimaryVendorSelectedItemChanged);

			SecondaryVendorSel = new VendorProtocolSelector();
			SecondaryVendorSel.Margin = new Padding(28, 6, 0, 14);
			SecondaryVendorSel.Dock = DockStyle.Fill;
			SecondaryVendorSel.TabStop = true;
			SecondaryVendorSel.TabIndex = 3;
			tableLayoutPanelInput.Controls.Add(SecondaryVendorSel, 2, 2);
			tableLayoutPanelInput.SetColumnSpan(SecondaryVendorSel, 1);
			SecondaryVendorSel.SelectedItemChanged += new EventHandler(OnSecondaryVendorSelectedItemChanged);
			// Row 2 sizes itself to its contents, so its height follows the taller of the
			// selectors and scan buttons in it.
			tableLayoutPanelInput.RowStyles[2].SizeType = SizeType.AutoSize;

		}

		private void InitializeDeviceSelectors()
		{
			// The primary gallery's compatibility callback is left null. The secondary gallery
			// below gets GetCompabilityRole, which judges each device against the first checked
			// primary device.
			PrimaryDevSel = new DeviceSelector();
			PrimaryDevSel.GetCompabilityRole = null;
			PrimaryDevSel.GetCategoryID = new DeviceSelector.GetDeviceCategoryFunction(DeviceDetector.GetCategoryID);
			// Check-box clicks in each gallery go through SwitchPrimaryCheckState or
			// SwitchSecondaryCheckState. Both run DeviceDetector.SwitchCheckState and then refresh
			// the galleries that the change affects.
			PrimaryDevSel.SwitchCheckedState = new DeviceSelector.SwitchCheckedStateFunction(SwitchPrimaryCheckState);
			// Synchronize context menu and call DeviceSelector.InitializeComponent
			PrimaryDevSel.ContextMenuEnabled = true;

			// Mono's table sizes the auto column that a docked control spans by the size the control
			// was made with: the selectors take only the size the table gives them.
			PrimaryDevSel.Size = Size.Empty;
			PrimaryDevSel.Margin = new Padding(28, 0, 0, 0);
			PrimaryDevSel.Padding = new Padding(0, 0, 0, 0);
			PrimaryDevSel.Dock = DockStyle.Fill;
			PrimaryDevSel.TabStop = false;
			// Row 3 is the table's only percentage row (100%), so the galleries take whatever
			// height the other rows leave. Each gallery spans two columns, which covers its side's
			// scan-button column as well.
			tableLayoutPanelInput.Controls.Add(PrimaryDevSel, 0, 3);
			tableLayoutPanelInput.SetRowSpan(PrimaryDevSel, 1);
			tableLayoutPanelInput.SetColumnSpan(PrimaryDevSel, 2);
			// Selection changes and context-menu commands from each gallery go to side-specific
			// handlers. These forward to UpdateCharacteristics, UpdateButtons,
			// IdentifyActiveHardware or ExecuteCommand with that side's gallery.
			PrimaryDevSel.SelectedItemChanged += new DeviceSelectedEventHandler(OnPrimaryDeviceSelectedItemChanged);
			PrimaryDevSel.ExecuteCommand += new DeviceSelectorCommandHandler(OnPrimaryDeviceSelectorCommand);

			SecondaryDevSel = new DeviceSelector();
			SecondaryDevSel.GetCompabilityRole = new DeviceSelector.GetCompabilityRoleFunction(GetCompabilityRole);
			SecondaryDevSel.GetCategoryID = new DeviceSelector.GetDeviceCategoryFunction(DeviceDetector.GetCategoryID);
			SecondaryDevSel.SwitchCheckedState = new DeviceSelector.SwitchCheckedStateFunction(SwitchSecondaryCheckState);

			SecondaryDevSel.Size = Size.Empty;
			// The secondary gallery keeps a 14-pixel right margin, the same right margin the
			// secondary separators use, because it sits against the table's right edge.
			SecondaryDevSel.Margin = new Padding(28, 0, 14, 0);
			SecondaryDevSel.Padding = new Padding(0, 0, 0, 0);
			SecondaryDevSel.Dock = DockStyle.Fill;
			SecondaryDevSel.TabStop = false;
			tableLayoutPanelInput.Controls.Add(SecondaryDevSel, 2, 3);
			tableLayoutPanelInput.SetRowSpan(SecondaryDevSel, 1);
			tableLayoutPanelInput.SetColumnSpan(SecondaryDevSel, 2);
			SecondaryDevSel.SelectedItemChanged += new DeviceSelectedEventHandler(OnSecondaryDeviceSelectedItemChanged);
			SecondaryDevSel.ExecuteCommand += new DeviceSelectorCommandHandler(OnSecondaryDeviceSelectorCommand);
		}

		private void InitializeCharacteristics()
		{
			try
			{
				// Table layout is suspended while both panels are added and is resumed in finally.
				tableLayoutPanelInput.SuspendLayout();

				PrimaryChars = new DeviceCharacteristics();
				PrimaryChars.Margin = new System.Windows.Forms.Padding(28, 0, 14, 0);
				// Docked to the top, not filling: the panel sets its own height as it draws (Render), and
				// under Mono a filling panel's table gives it another height at once, again and again.
				PrimaryChars.Dock = System.Windows.Forms.DockStyle.Top;
				// The primary panel spans two columns and two rows starting at row 8, so it
				// reaches into row 9. On the secondary side, row 9 holds the compatible-only check
				// box (column 2).
				tableLayoutPanelInput.Controls.Add(this.PrimaryChars, 0, CharsRowIndex);
				this.tableLayoutPanelInput.SetColumnSpan(this.PrimaryChars, 2);
				this.tableLayoutPanelInput.SetRowSpan(this.PrimaryChars, 2);

				SecondaryChars = new DeviceCharacteristics();
				// Only the secondary panel has a 14-pixel bottom margin. It spans a single row,
				// and the compatible-only check box sits directly under it in row 9.
				SecondaryChars.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
				SecondaryChars.Dock = System.Windows.Forms.DockStyle.Top;
				tableLayoutPanelInput.Controls.Add(this.SecondaryChars, 2, CharsRowIndex);
				this.tableLayoutPanelInput.SetColumnSpan(this.SecondaryChars, 2);
				// InitializeComponent creates row 8 with an absolute height of 56 pixels.
				// Switching the row to AutoSize lets it follow the height the characteristics
				// panels set for themselves.
				tableLayoutPanelInput.RowStyles[CharsRowIndex].SizeType = SizeType.AutoSize;
			}
			finally
			{
				tableLayoutPanelInput.ResumeLayout();
			}
		}

		/// <summary>
		/// Nothing to do here: the controls are built in the constructor and filled in
		/// BeforePageEnter.
		/// </summary>
		public override void InitializePage()
		{
		}

		/// <summary>
		/// Prepares the page on each entry. It works out Blocked, fills the vendor selectors once
		/// per session, restores their bundles from the configuration, and loads the galleries from
		/// either the saved device lists or the devices the controller is running. Live detection
		/// is left to AfterPageEnter.
		/// </summary>
		public override void BeforePageEnter(bool Initialization)
		{
			// Blocked is recomputed on every entry, so the page becomes editable again once the
			// controller is idle and the input set is user-editable.
			Blocked = (!Program.DeviceController.IsIdle ||
				!AppSharedData.conf.InputDefPar.IsUserEditable() );
			// In test mode the caption also shows the active parameter set type in parentheses.
			if (Program.TestModeEnabled)
				labelCaption.Text = Strings.HardwareOptionsPage_Caption + " ("+ AppSharedData.conf.InputDefPar.ActiveSetType.ToString() +") ";
            try
			{
				ControlsUpdating = true;
				this.SuspendLayout();
				tableLayoutPanelInput.SuspendLayout();

				// The manufacturer lists are built only once per options session, and the shared
				// flag stops later entries from rebuilding them. UpdateLicenseDependentControls
				// rebuilds them regardless of the flag.
				if (!AppSharedData.ManufacturersPopulated)
				{
					PopulateManufacturers();
					AppSharedData.ManufacturersPopulated = true;
				}

				// When SetDeviceDetectBundle returns true, the configuration is overwritten with
				// the bundle the selector now holds. This keeps the stored detect mode and the
				// selector in agreement before any scan uses them.
				if (PrimaryVendorSel.SetDeviceDetectBundle(AppSharedData.conf.InputDefPar.MainDeviceDetectMode))
					AppSharedData.conf.InputDefPar.MainDeviceDetectMode = PrimaryVendorSel.GetDeviceDetectBundle();
				if (SecondaryVendorSel.SetDeviceDetectBundle(AppSharedData.conf.InputDefPar.SecondaryDeviceDetectMode))
					AppSharedData.conf.InputDefPar.SecondaryDeviceDetectMode = SecondaryVendorSel.GetDeviceDetectBundle(); ;

				// Both galleries are emptied before they are reloaded. The reload below goes
				// through PopulateHardware with HardwareType.MainAndAux.
				PrimaryDevSel.ClearDeviceList();
				SecondaryDevSel.ClearDeviceList();
				List<DeviceDescription> combinedDevices = new List<DeviceDescription>();
				// An editable page shows the devices saved in the configuration, main list first
				// and then auxiliary. A blocked page instead shows the active description of each
				// device the controller currently holds in its input and auxiliary lists.
				if (!Blocked)
				{
					if (AppSharedData.conf.InputDefPar.MainDevDesc != null)
						combinedDevices.AddRange(AppSharedData.conf.InputDefPar.MainDevDesc);
					if (AppSharedData.conf.InputDefPar.AuxDevDesc != null)
						combinedDevices.AddRange(AppSharedData.conf.InputDefPar.AuxDevDesc);
				}
				else
				{   // Blocked
					if (Program.DeviceController.DeviceList != null)
					{
						foreach (DeviceInput device in Program.DeviceController.DeviceList)
						{
							DeviceDescription devdesc = device.ActiveDeviceDescription;
							combinedDevices.Add(devdesc);
						}
					}
					if (Program.DeviceController.AuxDeviceList != null)
					{
						foreach (DeviceAux device in Program.DeviceController.AuxDeviceList)
						{
							DeviceDescription devdesc = device.ActiveDeviceDescription;
							combinedDevices.Add(devdesc);
						}
					}
				}

				// Filtering pass. Descriptions with protocol class Proto_SimulatorEx are dropped.
				// Descriptions from the two restricted vendors are kept only while their Protector
				// feature is enabled. For example, once MKS_USING is disabled, a saved device of
				// that vendor no longer appears on the next entry.
				List<DeviceDescription> combinedDevices2 = new List<DeviceDescription>();
				foreach (DeviceDescription dev in combinedDevices)
				{
					if (dev.ProtocolClass == ProtocolClassID.Proto_SimulatorEx) continue;
					if (dev.Resource.Vendor == VendorID.RalvidorMks) // Restricted
					{
						if (!Protector.Instance[RestrictedFeatures.MKS_USING].IsEnabled) continue;
					}
					else if (dev.Resource.Vendor == VendorID.Farmed) // Restricted
					{
						if (!Protector.Instance[RestrictedFeatures.FARMED].IsEnabled) continue;
					}
					combinedDevices2.Add(dev);
				}
				combinedDevices = combinedDevices2;

				// Each kept description is reset for display. On an editable page it gets the
				// Internal flag and becomes checkable and selectable; on a blocked page it is only
				// selectable. Every description is marked Listed and has its signal strength
				// cleared.
				foreach (DeviceDescription dd in combinedDevices)
				{
					CompabilityRole Role = DeviceDetector.GetGeneralRole(dd);
					if (!Blocked)
					{
						dd.Flags |= DeviceDescriptionLinkFlags.Internal;
						dd.State = DeviceState.Checkable | DeviceState.Selectable;
					}
					else
						dd.State = DeviceState.Selectable;
					dd.Flags |= DeviceDescriptionLinkFlags.Listed;
					// SaveConfigParameters stores the checked state of each Master or Slave device
					// in DependentDevice. Here only Master-role devices get their Checked flag
					// back from it; Slave devices are not re-checked.
					if (Role == CompabilityRole.Master && dd.DependentDevice)
						dd.Flags |= DeviceDescriptionLinkFlags.Checked;

					dd.SignalStrength = null;
				}
				// While the controller is not idle, both galleries hide their check boxes, use
				// ForceToDefault and are disabled. Otherwise the RollOver and ForcedCheckToLast
				// check actions apply.
				bool simulating = (!Program.DeviceController.IsIdle);
				PrimaryDevSel.CheckBoxesVisible = !simulating;
				SecondaryDevSel.CheckBoxesVisible = !simulating;
				PrimaryDevSel.DefaultCheckAction = simulating ? DeviceSelectorCheckAction.ForceToDefault : (DeviceSelectorCheckAction.RollOver | DeviceSelectorCheckAction.ForcedCheckToLast);
				SecondaryDevSel.DefaultCheckAction = simulating ? DeviceSelectorCheckAction.ForceToDefault : (DeviceSelectorCheckAction.RollOver | DeviceSelectorCheckAction.ForcedCheckToLast);
				PrimaryDevSel.Enabled = !simulating;
				SecondaryDevSel.Enabled = !simulating;

				// checkBoxShowOnlyCompatible_CheckedChanged returns while ControlsUpdating is
				// true, so this assignment does not rebuild the gallery. The gallery's filter flag
				// is therefore set directly on the next line.
				checkBoxShowOnlyCompatible.Checked = AppSharedData.conf.InputDefPar.ShowOnlyCompatibleSecondaryHardware;
				SecondaryDevSel.ShowCompatibleHardwareEnabled = AppSharedData.conf.InputDefPar.ShowOnlyCompatibleSecondaryHardware;

				// Identification is Off on this initial load, so no device is probed when the page
				// is entered.
				PopulateHardware(HardwareType.MainAndAux, combinedDevices, HardwareIdentifyMode.Off, true);
			}
			finally
			{
				tableLayoutPanelInput.ResumeLayout();
				this.ResumeLayout();
				ControlsUpdating = false;
			}
			// Runs after ControlsUpdating is cleared and layout is resumed, so the panels are
			// filled from the galleries' final active devices.
			UpdateCharacteristics(HardwareType.MainAndAux);

		}

		
		/// <summary>
		/// Runs after the page is entered. DoEvents first lets pending window messages, paints
		/// included, be processed. The controller's stimulator output is then switched off. On an
		/// editable page both sides' hardware is then enumerated and identified.
		/// </summary>
		public override void AfterPageEnter()
		{
			System.Windows.Forms.Application.DoEvents();
			Program.DeviceController.SwitchStimulatorOff (HardwareClassID.Stimulator);

			if (!Blocked)
			{
                // Both sides start with OptionRestoreDebug. The primary side switches to
                // OptionAllowFlash only when its bundle is USB and at least one checked primary
                // device has protocol class Proto_Calibri.
                EnumOptions primaryAddOptions = EnumOptions.OptionRestoreDebug;
                EnumOptions auxAddOptions = EnumOptions.OptionRestoreDebug;

                DeviceDetectBundle devicedetect = AppSharedData.conf.InputDefPar.MainDeviceDetectMode;
				if (devicedetect.ProtocolID == ProtocolClassID.Proto_USB)
				{
					List<IDeviceDescriptionLink> CheckedDevs = PrimaryDevSel.GetCheckedDevices();
					if (CheckedDevs != null && System.Linq.Enumerable.OfType<DeviceDescription>(CheckedDevs).Any(e => e.ProtocolClass == ProtocolClassID.Proto_Calibri))
					{
						primaryAddOptions = EnumOptions.OptionAllowFlash;
					}
				}
				List<DeviceDescription> devdesclist = null;
                devdesclist = DeviceDetector.EnumerateHardwareLaunch(devicedetect.Vendor, devicedetect.ProtocolID,
                               primaryAddOptions, HardwareType.Primary | HardwareType.Auxillary, AppSharedData.conf.SysPar);

				DeviceDetectBundle auxDevicedetect = AppSharedData.conf.InputDefPar.SecondaryDeviceDetectMode;
				// The secondary side is enumerated separately only when its bundle differs from
				// the primary one. With equal bundles, the primary scan, launched for Primary |
				// Auxillary, is the only scan. Secondary results are appended to the primary list,
				// which is created first if the primary scan returned null.
				if (auxDevicedetect != devicedetect)
				{
					List<DeviceDescription> auxdevdesclist = 
						DeviceDetector.EnumerateHardwareLaunch(auxDevicedetect.Vendor, 
						auxDevicedetect.ProtocolID,
                        auxAddOptions, HardwareType.Secondary, AppSharedData.conf.SysPar);
					if (auxdevdesclist != null)
					{
						if (devdesclist == null) devdesclist = new List<DeviceDescription>();
						devdesclist.AddRange(auxdevdesclist);
					}
				}
				// Both bundles are identified. PopulateHardware splits the combined list by role
				// before the galleries are filled.
				HardwareIdentifyMode identifyMode = HardwareIdentifyMode.PrimaryBundle | HardwareIdentifyMode.SecondaryBundle;
				PopulateHardware(HardwareType.MainAndAux, devdesclist, identifyMode, false);
			}
			// Runs even on a blocked page, so the buttons and selectors are disabled to match
			// Blocked.
			UpdateButtons(HardwareType.MainAndAux);
		}

		/// <summary>
		/// Writes the page back to the shared configuration only when not blocked. It stores the
		/// detect modes from the vendor selectors and fresh main and auxiliary device lists built
		/// from the checked devices of both galleries. The selector scope flag is raised in every
		/// case.
		/// </summary>
		public override void SaveConfigParameters()
		{
			// Save data into apconf

			DeviceDescription MasterDevDesc = null;

			if (!Blocked)
			{
				AppSharedData.conf.InputDefPar.MainDeviceDetectMode = PrimaryVendorSel.GetDeviceDetectBundle();
				if (SecondaryVendorSel != null)
					AppSharedData.conf.InputDefPar.SecondaryDeviceDetectMode = SecondaryVendorSel.GetDeviceDetectBundle();
				AppSharedData.conf.InputDefPar.MainDevDesc = new List<DeviceDescription>();
				AppSharedData.conf.InputDefPar.AuxDevDesc = new List<DeviceDescription>();
				// Files one checked device. Its Checked flag is read before Flags is cleared to
				// None. Master and Slave devices go to MainDevDesc with DependentDevice set from
				// that flag, and the first of them becomes MasterDevDesc. Connectable devices go
				// to AuxDevDesc only when DeviceDetector rates them Connectable against
				// MasterDevDesc. Devices with any other role are dropped.
				ArrangeFunction Arrange = (DeviceDescription devdesc) =>
				{
					bool Checked = ((devdesc.Flags & DeviceDescriptionLinkFlags.Checked) == DeviceDescriptionLinkFlags.Checked);
					devdesc.Flags = DeviceDescriptionLinkFlags.None;
					CompabilityRole devrole = DeviceDetector.GetGeneralRole(devdesc);
					if (devrole == CompabilityRole.Master || devrole == CompabilityRole.Slave)
					{
						devdesc.DependentDevice = Checked;
						AppSharedData.conf.InputDefPar.MainDevDesc.Add(devdesc);
						if (MasterDevDesc == null)
						{
							MasterDevDesc = devdesc;
							return;
						}
					}
					else if (devrole == CompabilityRole.Connectable)
					{
						devdesc.DependentDevice = false;
						CompabilityRole CompRole = DeviceDetector.GetCompabilityRole(MasterDevDesc, devdesc);
						if (CompRole == CompabilityRole.Connectable)
							AppSharedData.conf.InputDefPar.AuxDevDesc.Add(devdesc);
					}
				};
				// Primary devices are arranged before secondary ones, so MasterDevDesc comes from
				// the primary gallery whenever it has a checked Master or Slave device. Example:
				// primary checks [A: Master] and secondary checks [B: Connectable with A] give
				// MainDevDesc = [A] and AuxDevDesc = [B].
				List<IDeviceDescriptionLink> CheckedDevs = PrimaryDevSel.GetCheckedDevices();
				if (CheckedDevs != null)
					foreach (IDeviceDescriptionLink link in CheckedDevs)
					{
						Arrange(link as DeviceDescription);
					}
				List<IDeviceDescriptionLink> CheckedDevs2 = SecondaryDevSel.GetCheckedDevices();
				if (CheckedDevs2 != null)
					foreach (IDeviceDescriptionLink link in CheckedDevs2)
					{
						Arrange(link as DeviceDescription);
					}
				AppSharedData.conf.InputDefPar.ShowOnlyCompatibleSecondaryHardware = checkBoxShowOnlyCompatible.Checked;
			}

			// Raised even on a blocked page, where nothing else is written.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.All;
		}

		/// <summary>
		/// Stores the session's shared data. BeforePageEnter and the handlers dereference it for
		/// every configuration access.
		/// </summary>
		internal override void SessionStarted(ApplOptSessionSharedData AppSharedData)
		{
			this.AppSharedData = AppSharedData;
		}

		/// <summary>
		/// Ends the session by tearing down both device galleries through Destroy.
		/// </summary>
		public override void SessionOver()
		{
			Destroy();
		}

		#region Design
		/// <summary>
		/// Scales the page for DPI only on the first call, with PageScaled recording that it was
		/// done. It then applies the localized texts, retunes both characteristics panels and
		/// resizes buttons and selectors. Layout resumes without an immediate layout pass.
		/// </summary>
		public override void TuneView()
		{
			try
			{
				this.SuspendLayout();

				if (!this.PageScaled) { SizingAndSpacing.ScaleFormDpi(this); this.PageScaled = true; }
				Localize();
				if (this.PrimaryChars!=null) this.PrimaryChars.TuneView();
				if (this.SecondaryChars != null) this.SecondaryChars.TuneView();

				ResizeControls();
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}

		private void ResizeControls()
		{
			// The fixed buttons and the check box get their base widths first. The custom
			// selectors then resize their own inner controls.
			SizingAndSpacing.SetButtonBaseWidth(buttonFirmwareReset, true, 75);
			SizingAndSpacing.SetButtonBaseWidth(buttonFirmwareUpdate, true, 75);
			SizingAndSpacing.SetButtonBaseWidth(checkBoxShowOnlyCompatible, true, 75);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxShowOnlyCompatible);

			if (PrimaryDevSel != null) PrimaryDevSel.ResizeControls();
			if (SecondaryDevSel != null) SecondaryDevSel.ResizeControls();
			if (PrimaryVendorSel != null) PrimaryVendorSel.ResizeControls();
			if (SecondaryVendorSel != null) SecondaryVendorSel.ResizeControls();
		}

		/// <summary>
		/// Sets every visible text from the resource strings. This includes the popup-menu entries,
		/// which share texts and tips with the matching separate buttons through chained
		/// assignments. Each separator is invalidated after its text changes so that it repaints.
		/// </summary>
		private void Localize()
		{
			this.labelCaption.Text = Strings.HardwareOptionsPage_Caption;

			this.separatorPrimaryHardware.Text = Strings.HardwareOptionsPage_separatorMainDevices;
			this.separatorPrimaryHardware.Invalidate();
			this.separatorSecondaryHardware.Text = Strings.HardwareOptionsPage_separatorAuxDevices;
			this.separatorSecondaryHardware.Invalidate();
			this.separatorPrimaryChars.Text = Strings.HardwareOptionsPage_separatorMainChars;
			this.separatorPrimaryChars.Invalidate();
			this.separatorSecondaryChars.Text = Strings.HardwareOptionsPage_separatorMainChars;
			this.separatorSecondaryChars.Invalidate();

			// Both scan buttons share one tooltip text.
			this.buttonPrimaryScan.ScreenTip.Text =
				this.buttonSecondaryScan.ScreenTip.Text = Strings.HardwareOptionsPage_buttonDetect_Tip;

			dropDownEdit.Text = Strings.HardwareOptionsPage_buttonEdit_Text;
			dropDownEdit.ScreenTip.Text = Strings.HardwareOptionsPage_buttonEdit_Tip;

			dropDownFirmware.Text = Strings.HardwareOptionsPage_buttonFirmware_Text;
			dropDownFirmware.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmware_Tip;

			this.buttonMenuFirmwareUpdate.Text = this.buttonFirmwareUpdate.Text = Strings.HardwareOptionsPage_buttonFirmwareUpdate_Text;
			this.buttonMenuFirmwareUpdate.ScreenTip.Text = this.buttonFirmwareUpdate.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmwareUpdate_Tip;
			this.buttonMenuFirmwareReset.Text = this.buttonFirmwareReset.Text = Strings.HardwareOptionsPage_buttonFirmwareReset_Text;
			this.buttonMenuFirmwareReset.ScreenTip.Text = this.buttonFirmwareReset.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmwareReset_Tip;
			this.buttonMenuFirmwareCheck.Text = this.buttonCheckFirmwareUpdates.Text = Strings.HardwareOptionsPage_buttonFirmwareCheckUpdates_Text;
			this.buttonMenuFirmwareCheck.ScreenTip.Text = this.buttonCheckFirmwareUpdates.ScreenTip.Text = Strings.HardwareOptionsPage_buttonFirmwareCheckUpdates_Tip;

			this.buttonAddManual.Text = Strings.HardwareOptionsPage_buttonAdd_Text;
			this.buttonAddManual.ScreenTip.Text = Strings.HardwareOptionsPage_buttonAdd_Tip;
			this.buttonRemove.Text = Strings.HardwareOptionsPage_buttonRemove_Text;
			this.buttonRemove.ScreenTip.Text = Strings.HardwareOptionsPage_buttonRemove_Tip;
			this.splitButtonRemove.Text = Strings.HardwareOptionsPage_buttonRemove_Text;
			this.splitButtonRemove.ScreenTip.Text = Strings.HardwareOptionsPage_buttonRemove_Tip;
			this.buttonMenuAdd.Text = Strings.HardwareOptionsPage_buttonAdd_Text;
			this.buttonMenuRemove.Text = Strings.HardwareOptionsPage_buttonRemove_Text;
			this.buttonMenuRemoveAll.Text = Strings.HardwareOptionsPage_buttonRemoveAll_Text;

			this.checkBoxShowOnlyCompatible.Text = Strings.HardwareOptionsPage_checkBoxShowOnlyCompatible_Text;
			this.checkBoxShowOnlyCompatible.ScreenTip.Text = Strings.HardwareOptionsPage_checkBoxShowOnlyCompatible_Tip;

			if (PrimaryVendorSel != null) PrimaryVendorSel.Localize();
			if (SecondaryVendorSel != null) SecondaryVendorSel.Localize();
		}
		#endregion

		/// <summary>
		/// Recomputes visibility and enabled state of every action control. The inputs are the
		/// primary bundle, the primary gallery's active device, Blocked and test mode.
		/// </summary>
		private void UpdateButtons(HardwareType htype)
		{
			try
			{
				ControlsUpdating = true;

				// Layout of the button panel and the four selectors is suspended while flags
				// change. The finally block resumes them and lays out the button panel at once.
				flowLayoutPanelPrimaryButtons.SuspendLayout();
				PrimaryVendorSel.SuspendLayout();
				SecondaryVendorSel.SuspendLayout();
				PrimaryDevSel.SuspendLayout();
				SecondaryDevSel.SuspendLayout();

				DeviceDetectBundle FirstBundle = PrimaryVendorSel.GetDeviceDetectBundle();
				DeviceDescription FirstDevDesc = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;

				bool firmware_f = false;

				bool identify_f = true;  // Always

				bool removable_f = false;
				bool manual_f = false;
				bool edit_f = false;

				bool settings_f = false;

				bool manual_able_f = false;
				bool firmware_fw_f = false;
				bool dependent_f = true;

				// Edit applies to protocols whose devices are stored in the depository, whether or
				// not a device is active.
				edit_f = FirstBundle.ProtocolID.StoredInDepository();
				if (FirstDevDesc != null)
				{
					// Firmware commands are offered only for a device whose protocol class
					// supports firmware updates and is USB CDC or USB HID.
					if (FirstDevDesc.ProtocolClass.SupportsFirmwareUpdate())
					{
						if ((FirstDevDesc.ProtocolClass == ProtocolClassID.Proto_USB_CDC) ||
							(FirstDevDesc.ProtocolClass == ProtocolClassID.Proto_USB_HID)) firmware_f = true;
					}
					// A device can be removed only when the selected protocol keeps devices in the
					// depository and the device itself uses that protocol.
					if (FirstBundle.ProtocolID.StoredInDepository() && FirstBundle.ProtocolID == FirstDevDesc.ProtocolClass) removable_f = true;
                    manual_f = (FirstBundle.ProtocolID == ProtocolClassID.Proto_TCPIP);
					// Firmware update and reset also need the device state to be exactly Selected.
					// A state combined with any other flag fails this equality test.
					firmware_fw_f = (FirstDevDesc.State == DeviceState.Selected);
					// A RalvidorEu primary device disables the whole secondary side: the vendor
					// selector, the device list, the scan button and the compatible-only check
					// box.
					dependent_f = FirstDevDesc.Resource.Vendor != VendorID.RalvidorEu;
				}
                // A TCP/IP bundle enables manual adding and the Add menu entry even with no active
                // device. The Settings button, through manual_f, also needs an active device.
                if (FirstBundle.ProtocolID == ProtocolClassID.Proto_TCPIP)
				{
					settings_f = true;
					manual_able_f = true;
				}
				bool primary_sel = FirstDevDesc != null;

				flowLayoutPanelPrimaryButtons.Visible = true;
				// Drop-down layout: every separate button is hidden. The Edit drop-down appears
				// for depository protocols. Its Add entry and separator appear only for TCP/IP.
				// The Firmware drop-down appears only in test mode on an editable page.
				if (DropDownMode)
				{
					splitButtonFirmware.Visible = false;
					splitButtonRemove.Visible = false;
					buttonAddManual.Visible = false;
					separatorMenuEdit.Visible = buttonMenuAdd.Visible = settings_f;
					buttonFirmwareUpdate.Visible = false;
					buttonFirmwareReset.Visible = false;
					buttonCheckFirmwareUpdates.Visible = false;

					dropDownEdit.Visible = edit_f;
					buttonMenuAdd.Enabled = manual_able_f && !Blocked;
					buttonMenuRemove.Enabled = removable_f && !Blocked;
					buttonMenuRemoveAll.Enabled = edit_f && !Blocked;

					dropDownFirmware.Visible = !Blocked && Program.TestModeEnabled;
					buttonMenuFirmwareUpdate.Enabled = firmware_f && !Blocked && Program.TestModeEnabled && firmware_fw_f;
					buttonMenuFirmwareReset.Enabled = firmware_f && !Blocked && Program.TestModeEnabled && firmware_fw_f;
				}
				else
				{
					// Button layout: the split remove button takes the place of the Edit
					// drop-down, and firmware buttons appear only in test mode for
					// firmware-capable devices.
					splitButtonRemove.Visible = edit_f;
					buttonRemove.Visible = false;
					buttonAddManual.Visible = settings_f;

					// Here Remove, Remove All and the split button share one enabled state based
					// on removable_f. In the drop-down layout, Remove All follows edit_f instead.
					splitButtonRemove.Enabled = buttonMenuRemoveAll.Enabled = buttonRemove.Enabled = removable_f && !Blocked;
					buttonAddManual.Enabled = manual_able_f && !Blocked;

					buttonFirmwareUpdate.Visible = Program.TestModeEnabled && firmware_f;
					buttonFirmwareReset.Visible = Program.TestModeEnabled && firmware_f;
					buttonFirmwareUpdate.Enabled = firmware_f && !Blocked && firmware_fw_f;
					buttonFirmwareReset.Enabled = firmware_f && !Blocked && firmware_fw_f;
					buttonCheckFirmwareUpdates.Visible = Program.TestModeEnabled;

				}
				// Settings shows only in test mode, for a TCP/IP bundle with an active primary
				// device.
				buttonSettings.Visible = manual_f && Program.TestModeEnabled;

				PrimaryVendorSel.Enabled = !Blocked;
				if (SecondaryVendorSel != null) SecondaryVendorSel.Enabled = !Blocked && dependent_f;
				PrimaryDevSel.Enabled = !Blocked;
				SecondaryDevSel.Enabled = !Blocked && dependent_f;
				buttonPrimaryScan.Enabled = !Blocked && identify_f;
				// The secondary scan button also needs a secondary bundle other than the empty (0,
				// 0) bundle.
				if (SecondaryVendorSel != null) buttonSecondaryScan.Enabled = (!Blocked && (SecondaryVendorSel.GetDeviceDetectBundle() != new DeviceDetectBundle(0, 0))) && dependent_f;
				else
					buttonSecondaryScan.Enabled = false;

				// Identify from the primary context menu needs an active primary device.
				PrimaryDevSel.ContextMenuIdentifyEnabled = primary_sel && !Blocked;
				PrimaryDevSel.ContextMenuRemoveEnabled = removable_f && !Blocked;
                // Unlike the other secondary controls, the check box is not disabled by Blocked;
                // only dependent_f governs it.
                checkBoxShowOnlyCompatible.Enabled = dependent_f;
			}
			finally
			{
				PrimaryVendorSel.ResumeLayout();
				SecondaryVendorSel.ResumeLayout();
				PrimaryDevSel.ResumeLayout();
				SecondaryDevSel.ResumeLayout();
				flowLayoutPanelPrimaryButtons.ResumeLayout(true);
				ControlsUpdating = false;
			}
		}

		/// <summary>
		/// Shows characteristics of a device
		/// </summary>
		/// <param name="htype">Main, Auxiliary or both</param>
		private void UpdateCharacteristics(HardwareType htype)
		{
			// A panel is refilled only when its side has an active device. The panel and its
			// separator are shown only in that case, so with no active device the old contents
			// stay hidden instead of being redrawn.
			try
			{
				tableLayoutPanelInput.SuspendLayout();
				PrimaryDevSel.SuspendLayout();
				SecondaryDevSel.SuspendLayout();

				if (((byte)htype & (byte)(1)) > 0 &&
					PrimaryChars != null)
				{
					if (PrimaryDevSel.ActiveDeviceLink != null)
						PrimaryChars.Show(PrimaryDevSel.ActiveDeviceLink, DevicePropertyType.All);
					separatorPrimaryChars.Visible = this.PrimaryChars.Visible = (PrimaryDevSel.ActiveDeviceLink != null);
				}

				if (((byte)htype & (byte)(4)) > 0 &&
					SecondaryChars != null)
				{
					if (SecondaryDevSel.ActiveDeviceLink != null)
						SecondaryChars.Show(SecondaryDevSel.ActiveDeviceLink, DevicePropertyType.All);
					// Secondary characteristics are also hidden while the secondary selector is
					// disabled, for example for a RalvidorEu primary device.
					this.separatorSecondaryChars.Visible = this.SecondaryChars.Visible = (SecondaryDevSel.ActiveDeviceLink != null) && SecondaryDevSel.Enabled;
				}
			}
			finally
			{
				// The selectors and the table resume without their own layout pass. Explicit
				// PerformLayout calls follow, table first and then the galleries inside it, and
				// both panels are repainted at once with Refresh after layout is done.
				PrimaryDevSel.ResumeLayout(false);
				SecondaryDevSel.ResumeLayout(false);
				tableLayoutPanelInput.ResumeLayout(false);
				tableLayoutPanelInput.PerformLayout();
				SecondaryDevSel.PerformLayout();
				PrimaryDevSel.PerformLayout();
			}
			if (PrimaryChars != null)
			{
				PrimaryChars.Refresh();
			}
			if (SecondaryChars != null)
			{
				SecondaryChars.Refresh();
			}
		}

		/// <summary>
		/// A scan click rescans only the clicked button's side with OptionForceAdapt. That option
		/// is one of those that make Rescan reset device states before repopulating.
		/// </summary>
		private void buttonScan_Click(object sender, EventArgs e)
		{
			HardwareType htype = GetHardwareType(sender);
			Rescan(htype, EnumOptions.OptionForceAdapt);
		}

		/// <summary>
		/// Rebuilds the vendor lists, whose restricted entries depend on the Protector feature
		/// flags. It then re-runs BeforePageEnter, so the galleries are reloaded and refiltered by
		/// the same flags.
		/// </summary>
		public override void UpdateLicenseDependentControls()
		{
			PopulateManufacturers();
			this.BeforePageEnter(false);
		}

		/// <summary>
		/// A vendor change rescans only that side with OptionRescan. The change is ignored while
		/// InteractionSuspended is true.
		/// </summary>
		private void OnPrimaryVendorSelectedItemChanged(object sender, EventArgs e)
		{
			if (InteractionSuspended) return;
			Rescan(HardwareType.Primary, EnumOptions.OptionRescan);
		}

		private void OnSecondaryVendorSelectedItemChanged(object sender, EventArgs e)
		{
			if (InteractionSuspended) return;
			Rescan(HardwareType.Secondary, EnumOptions.OptionRescan);
		}

		/// <summary>
		/// Characteristics and the gallery are refreshed on every selection change, even while
		/// interaction is suspended. Identification runs only when IdentifyOnSelect is configured
		/// and a user action changed the check state to something other than WasUnchecked or
		/// Unchanged. Buttons are updated before identification so they match the new selection
		/// while it runs.
		/// </summary>
		private void OnPrimaryDeviceSelectedItemChanged(object sender, DeviceSelectedEventArgs e)
		{
			UpdateCharacteristics(HardwareType.Primary);
			PrimaryDevSel.Refresh();
			if (InteractionSuspended) return;
			if (e.UserAction && e.StateChange != CheckedStateChange.WasUnchecked && e.StateChange != CheckedStateChange.Unchanged &&
					AppSharedData.conf.InputDefPar.IdentifyOnSelect)
			{
				UpdateButtons(HardwareType.Primary);
				IdentifyActiveHardware(HardwareType.Primary, e.ForcedAction);
				return;
			}
			UpdateButtons(HardwareType.Primary);
		}

		/// <summary>
		/// Works like the primary handler, except that an Unchanged state change also triggers
		/// identification here.
		/// </summary>
		private void OnSecondaryDeviceSelectedItemChanged(object sender, DeviceSelectedEventArgs e)
		{
			UpdateCharacteristics(HardwareType.Secondary);
			SecondaryDevSel.Refresh();
			if (InteractionSuspended) return;
			if (e.UserAction && e.StateChange != CheckedStateChange.WasUnchecked &&
					AppSharedData.conf.InputDefPar.IdentifyOnSelect)
			{
				UpdateButtons(HardwareType.Secondary);
				IdentifyActiveHardware(HardwareType.Secondary, e.ForcedAction);
				return;
			}
			UpdateButtons(HardwareType.Secondary);
		}

		private void OnPrimaryDeviceSelectorCommand(object sender, DeviceSelectorCommandEventArgs e) 
		{ 
			ExecuteCommand(PrimaryDevSel, e.Command); 
		}
		private void OnSecondaryDeviceSelectorCommand(object sender, DeviceSelectorCommandEventArgs e) 
		{ 
			ExecuteCommand(SecondaryDevSel, e.Command); 
		}

		/// <summary>
		/// The button and menu handlers below always address the primary gallery.
		/// </summary>
		private void buttonAddManual_Click(object sender, EventArgs e)
		{
			ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Add);
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Remove);
		}

		private void splitButtonRemove_ButtonClick(object sender, EventArgs e)
		{
			ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Remove);
		}

		private void buttonRemoveAll_Click(object sender, EventArgs e)
		{
			ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.RemoveAll);
		}

		private void buttonSettings_Click(object sender, EventArgs e)
		{
			ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Settings);
		}

		/// <summary>
		/// Identify targets the gallery of the clicked button's side. A tag other than Primary or
		/// Secondary does nothing.
		/// </summary>
		private void buttonIdentify_Click(object sender, EventArgs e)
		{
			HardwareType htype = GetHardwareType(sender);
			switch (htype)
			{
				case HardwareType.Primary:
					ExecuteCommand(PrimaryDevSel, DeviceSelectorCommand.Identify);
					break;
				case HardwareType.Secondary:
					ExecuteCommand(SecondaryDevSel, DeviceSelectorCommand.Identify);
					break;
			}
		}

		/// <summary>
		/// Ignored during bulk updates. Otherwise the secondary gallery's compatible-only filter
		/// follows the check box and the gallery is rebuilt at once. The setting reaches the
		/// configuration only in SaveConfigParameters.
		/// </summary>
		private void checkBoxShowOnlyCompatible_CheckedChanged(object sender, EventArgs e)
		{
			if (ControlsUpdating) return;
			SecondaryDevSel.ShowCompatibleHardwareEnabled = checkBoxShowOnlyCompatible.Checked;

			SecondaryDevSel.PopulateGallery();
		}

		/// <summary>
		/// Runs the shared check logic on the primary gallery and then propagates the change. The
		/// primary gallery's values and check boxes are updated. The secondary gallery recomputes
		/// roles against the new primary checks and, when it shows only compatible hardware, is
		/// rebuilt. Both galleries are repainted, and the result of SwitchCheckState is returned
		/// unchanged.
		/// </summary>
		private CheckedStateChange SwitchPrimaryCheckState(IDeviceDescriptionLink dlink, DeviceSelectorCheckAction action, bool Slave)
		{
			CheckedStateChange Result = DeviceDetector.SwitchCheckState(PrimaryDevSel, dlink, action, Slave);

			PrimaryDevSel.UpdateGalleryValue(dlink);
			PrimaryDevSel.UpdateCheckBoxFlags();
			SecondaryDevSel.UpdateRoles();
			if (SecondaryDevSel.ShowCompatibleHardwareEnabled)
				SecondaryDevSel.PopulateGallery();
			PrimaryDevSel.Refresh();
			SecondaryDevSel.Refresh();

			return Result;
		}

		/// <summary>
		/// Secondary checks affect nothing outside the secondary gallery, so only that gallery is
		/// repainted.
		/// </summary>
		private CheckedStateChange SwitchSecondaryCheckState(IDeviceDescriptionLink dlink, DeviceSelectorCheckAction action, bool Slave)
		{
			CheckedStateChange Result = DeviceDetector.SwitchCheckState(SecondaryDevSel, dlink, action, Slave); 
			SecondaryDevSel.Refresh();
			return Result;
		}

		#region Hardware enumerators and populators

		/// <summary>
		/// Rescans hardware for the protocol specified
		/// </summary>
		/// <param name="htype">Identidies the device selector where the newly detected devices will be placed - main, auxliliary or both</param>
		/// <param name="options">Detection options</param>
		private void Rescan(HardwareType htype, EnumOptions options)
		{
			// The identification mode grows with what was found. Primary results ask for both
			// bundles to be identified, and secondary results add the secondary bundle. An empty
			// scan leaves the mode Off.
			HardwareIdentifyMode identifyMode = HardwareIdentifyMode.Off;

			// Detection
			List<DeviceDescription> devdesclist = new List<DeviceDescription>();
			DeviceDetectBundle primaryDevicedetect = PrimaryVendorSel.GetDeviceDetectBundle();
			// populate is true when options shares any bit with OptionRescan, OptionMask0,
			// OptionMask1 or OptionForceAdapt. It decides whether device states are reset below
			// and whether the secondary scan keeps the caller's options.
			bool populate = ((options & (EnumOptions.OptionRescan | EnumOptions.OptionMask0 | EnumOptions.OptionMask1 | EnumOptions.OptionForceAdapt)) > 0);

            // The primary scan covers primary and auxiliary hardware. On a blocked page nothing is
            // enumerated and the list stays empty.
            if ((htype & HardwareType.Primary) > 0)
			{
				List<DeviceDescription> firstlist = null;
				if (!Blocked)
				{
					firstlist = DeviceDetector.EnumerateHardwareLaunch(
						primaryDevicedetect.Vendor,
						primaryDevicedetect.ProtocolID,
						options, HardwareType.Primary | HardwareType.Auxillary, AppSharedData.conf.SysPar);
				}
				if (firstlist != null && firstlist.Count > 0)
				{
					devdesclist.AddRange(firstlist);
					identifyMode |= HardwareIdentifyMode.PrimaryBundle;
					identifyMode |= HardwareIdentifyMode.SecondaryBundle;
				}
			}

			if (SecondaryVendorSel != null)
			{
				DeviceDetectBundle secondaryDevicedetect = SecondaryVendorSel.GetDeviceDetectBundle();

				if ((htype & HardwareType.Secondary) > 0)
				{
					List<DeviceDescription> secondlist = null;
					// The secondary scan keeps the caller's options only when populating the
					// secondary side alone; in every other case it uses default options. Example:
					// a secondary scan click calls Rescan(Secondary, OptionForceAdapt), so the
					// secondary scan keeps OptionForceAdapt.
					if (!populate || htype != HardwareType.Secondary) // Secondary only can be populated with devices
						options = default(EnumOptions);
					if (!Blocked)
					{
						secondlist = DeviceDetector.EnumerateHardwareLaunch(
							secondaryDevicedetect.Vendor,
							secondaryDevicedetect.ProtocolID,
							options, HardwareType.Secondary, AppSharedData.conf.SysPar);
					}
					if (secondlist != null && secondlist.Count > 0)
					{
						devdesclist.AddRange(secondlist);
						identifyMode |= HardwareIdentifyMode.SecondaryBundle;
					}
				}
			}
			// Before repopulating, Listed devices in each rescanned gallery become checkable and
			// selectable again, unless they are exactly Selected.
			if (populate)
			{
				// Reset device states for compatible device change ability
				if ((htype & HardwareType.Primary) > 0) ResetCheckedDevicesStates(PrimaryDevSel);
				if ((htype & HardwareType.Secondary) > 0 && SecondaryDevSel != null) ResetCheckedDevicesStates(SecondaryDevSel);
			}

			// Presentation
			if (htype == HardwareType.Primary)
				PopulateHardware(HardwareType.MainAndAux, devdesclist, identifyMode);
			else if (htype == HardwareType.Secondary)
				PopulateHardware(htype, devdesclist, identifyMode);

			// Buttons are updated for both sides whatever htype was. Before this, a Primary rescan
			// refilled both galleries, since its scan includes auxiliary hardware that
			// ArrangeByRole may route to the secondary list. A Secondary rescan refilled only the
			// secondary gallery, and any other htype refilled nothing.
			UpdateButtons(HardwareType.MainAndAux);
		}

		/// <summary>
		/// Populates hardware selector(s) with the list of devices provided
		/// </summary>
		/// <param name="htype">Identifies the hardware selector(s) to be populated</param>
		/// <param name="devdesclist">The list of devices</param>
		/// <param name="IdentifyMode_">identidies the device of a signal source needed for identication by 
		/// <see cref="Ralvidor.EEG9.DeviceDetector.IdentifyHardware"/>(<see cref="Ralvidor.EEG9.DeviceSelector"/>, <see cref="Ralvidor.Hardware.DeviceDescription"/>)
		/// method</param>
		private void PopulateHardware(HardwareType htype, List<DeviceDescription> devdesclist, HardwareIdentifyMode IdentifyMode_, bool Initial = false)
		{
			// DeviceDetector.ArrangeByRole routes each description into the primary or the
			// secondary list. A null input list gives two empty lists, and PopulateAndArrangeCore
			// still runs with them.
			List<DeviceDescription> primarayDevDescList = new List<DeviceDescription>();
			List<DeviceDescription> secondaryDevDescList = new List<DeviceDescription>();
			if (devdesclist != null)
			{
				foreach (DeviceDescription dd in devdesclist)
				{
					DeviceDetector.ArrangeByRole(dd, primarayDevDescList, secondaryDevDescList);
				}
			}
			PopulateAndArrangeCore(htype, primarayDevDescList, secondaryDevDescList, IdentifyMode_, Initial);
		}

		/// <summary>
		/// Populate hardware combo box
		/// </summary>
		private void PopulateAndArrangeCore(HardwareType type, List<DeviceDescription> PrimaryDevList, List<DeviceDescription> SecondaryDevList, HardwareIdentifyMode IdentifyMode_, bool Initial)
		{
			// ControlsUpdating stays raised for the whole fill and is cleared in finally. Handlers
			// that test it therefore ignore the changes made here.
			try
			{
				ControlsUpdating = true;
				DeviceDetectBundle primaryDevicedetect = PrimaryVendorSel.GetDeviceDetectBundle();
				DeviceDetectBundle secondaryDevicedetect;
				// Without a secondary selector, the secondary detect mode is the (0, 0) bundle.
				if (SecondaryVendorSel != null) secondaryDevicedetect = SecondaryVendorSel.GetDeviceDetectBundle();
				else secondaryDevicedetect = new DeviceDetectBundle(0, 0);

				// Detection bundles of the device selectors
				List<DeviceDetectBundle> PrimaryBundles = new List<DeviceDetectBundle>();
				List<DeviceDetectBundle> SecondaryBundles = new List<DeviceDetectBundle>();
				if ((type & HardwareType.Primary) > 0)
					PrimaryBundles.Add(primaryDevicedetect);
				// The secondary gallery accepts several bundles. These are the secondary
				// selector's own bundle, a Proto_NONE bundle, the simulator when the primary side
				// simulates, and the primary bundle when AutoDetectSecondaryFromMaster is set and
				// the two differ. Example: primary USB and secondary Bluetooth with auto-detect on
				// give [Bluetooth, NONE, USB].
				if ((type & HardwareType.Secondary) > 0)
				{
					SecondaryBundles.Add(secondaryDevicedetect);
					SecondaryBundles.Add(new DeviceDetectBundle(0, ProtocolClassID.Proto_NONE));
					if (primaryDevicedetect.ProtocolID == ProtocolClassID.Proto_Simulator)
						SecondaryBundles.Add(new DeviceDetectBundle(0, ProtocolClassID.Proto_Simulator));
					if (AppSharedData.conf.SysPar.AutoDetectSecondaryFromMaster && primaryDevicedetect != secondaryDevicedetect)
						SecondaryBundles.Add(primaryDevicedetect);
				}

				List<IDeviceDescriptionLink> combinedlist = new List<IDeviceDescriptionLink>();

				// Primary device categories:
				List<string> PrimaryCategories = null;
				List<IDeviceDescriptionLink> arrangedprimarylist = null;
				if ((type & HardwareType.Primary) > 0)
				{
					// The primary gallery shows the input, auxiliary and shared-component
					// categories.
					PrimaryCategories = new List<string>();
					PrimaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Input));
					PrimaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Auxillary));
					PrimaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.GenSharedComponents));

					if (AppSharedData.conf.InputDefPar.MainDevDesc == null) AppSharedData.conf.InputDefPar.MainDevDesc = new List<DeviceDescription>();
					// When the configuration holds no main device yet, a clone of the first device
					// found is added to it and the original is marked Listed. A fresh
					// configuration thus gets a main device from its first scan.
					if (AppSharedData.conf.InputDefPar.MainDevDesc.Count == 0 && PrimaryDevList != null && PrimaryDevList.Count > 0)
					{
						IDeviceDescriptionLink fdl = PrimaryDevList[0];
						DeviceDescription fdd = fdl as DeviceDescription;
						if (fdd != null)
						{
							AppSharedData.conf.InputDefPar.MainDevDesc.Add(fdd.Clone() as DeviceDescription);
							fdl.Flags |= DeviceDescriptionLinkFlags.Listed;
						}
					}

					// The arranged list feeds both the identification pass below and
					// PopulateGallery. A null result is left out of combinedlist but is still
					// passed to PopulateGallery.
					arrangedprimarylist = DeviceDetector.GetUpdatedDevList(PrimaryDevSel, PrimaryDevList, PrimaryCategories, PrimaryBundles);
					if (arrangedprimarylist != null)
						combinedlist.AddRange(arrangedprimarylist);
				}

				// Secondary device categories:
				List<string> SecondaryCategories = null;
				List<IDeviceDescriptionLink> arrangedsecondarylist = null;
				if ((type & HardwareType.Secondary) > 0)
				{
					// The secondary gallery shows the output, shared-component, microphone,
					// stimulator and SpO2 categories.
					SecondaryCategories = new List<string>();
					SecondaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Output));
					SecondaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.GenSharedComponents));
					SecondaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Microphone));
					SecondaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.Stimulator));
					SecondaryCategories.Add(DeviceDetector.GetCategoryID(HardwareClassID.SpO2));
					arrangedsecondarylist = DeviceDetector.GetUpdatedDevList(SecondaryDevSel, SecondaryDevList, SecondaryCategories, SecondaryBundles);
					if (arrangedsecondarylist != null)
						combinedlist.AddRange(arrangedsecondarylist);
				}

				// Detection
				if (!Blocked && IdentifyMode_ != HardwareIdentifyMode.Off)
					DeviceDetector.IdentifyDeviceDescriptionList(combinedlist, primaryDevicedetect, secondaryDevicedetect, IdentifyMode_, DebugMode);

				// Identification above runs on combinedlist before either gallery is populated, so
				// the galleries receive the descriptions it updated.
				if ((type & HardwareType.Primary) > 0)
				{
					bool Arrange = true;
					PrimaryDevSel.PopulateGallery(arrangedprimarylist, PrimaryCategories, PrimaryBundles, Arrange);
				}
				if ((type & HardwareType.Secondary) > 0)
				{
					bool Arrange = true;
					SecondaryDevSel.PopulateGallery(arrangedsecondarylist, SecondaryCategories, SecondaryBundles, Arrange);
				}
			}
			finally
			{
				ControlsUpdating = false;
			}
		}

		/// <summary>
		/// Populates the vendor/protocol selectors
		/// </summary>
		private void PopulateManufacturers()
		{
			// See VendorProtocolSelector.Populate for correct format
			List<DeviceDetectBundle> PrimaryEntries = new List<DeviceDetectBundle>();
			// Primary USB and Bluetooth entries are always offered. Test mode adds five more
			// protocol entries; otherwise a single raw-protocol entry is added. Restricted vendors
			// appear only while their Protector feature is enabled, and two of them also need test
			// mode.
			PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_USB, string.Format("{0} (USB)", DeviceDetectorCommon.String_VendorRalvidor)));
			PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_BT125, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "Bluetooth")));
			if (Program.TestModeEnabled)
			{
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_SmartAIRAuto, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (Auto)")));
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_SmartAIRRaw, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (BGX)")));
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_SmartAIRLib, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR (BT122)")));
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_BT_LE, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "Bluetooth (LE)")));
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_TCPIP, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "TCP/IP")));
			}
			else
			{
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_SmartAIRRaw, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorRalvidor, "SmartAIR")));
			}
			// Primary simulator entries need SimulatorMode above 0. The secondary list below
			// requires it to be above 1.
			if (Program.DeviceController.SimulatorMode > 0)
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator, DeviceDetectorCommon.String_VendorRalvidor));

			PrimaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorEu, ProtocolClassID.Proto_USB, string.Format("{0} (USB)", "RalvidorEU OU")));
			if (Program.DeviceController.SimulatorMode > 0)
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorEu, ProtocolClassID.Proto_Simulator, "RalvidorEU OU"));
			if (Protector.Instance[RestrictedFeatures.MKS_USING].IsEnabled)
			{
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorMks, ProtocolClassID.Proto_USB_HID, DeviceDetectorCommon.String_VendorMCS));

				if (Program.TestModeEnabled)
				{
					PrimaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorMks, ProtocolClassID.Proto_MKS_BTLE, "Bluetooth (LE)"));
				}
				if (Program.DeviceController.SimulatorMode > 0)
					PrimaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorMks, ProtocolClassID.Proto_Simulator, DeviceDetectorCommon.String_VendorMCS));

			}
			if (Program.TestModeEnabled && Protector.Instance[RestrictedFeatures.BRAIN_MASTER_USING].IsEnabled)
			{
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.BrainmasterUSA, ProtocolClassID.Proto_Brainmaster_USB, "BrainMaster Technologies, Inc."));
			}
			if (Program.TestModeEnabled && Protector.Instance[RestrictedFeatures.FARMED].IsEnabled)
			{
				PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Farmed, ProtocolClassID.Proto_Farmed_TCPIP, DeviceDetectorCommon.String_VendorFarmed));
				if (Program.DeviceController.SimulatorMode > 0)
					PrimaryEntries.Add(new DeviceDetectBundle(VendorID.Farmed, ProtocolClassID.Proto_Simulator, DeviceDetectorCommon.String_VendorFarmed));
			}

			// The primary gallery's categories come from GetCategories(true) and the secondary
			// gallery's from GetCategories(false).
			PrimaryVendorSel.Populate(PrimaryEntries);

			PrimaryDevSel.SetCategories(DeviceDetector.GetCategories(true));

			// Secondary entries always include USB and two Bluetooth variants. Simulators need
			// SimulatorMode above 1, and restricted and test-mode entries follow the same feature
			// and test-mode checks as on the primary side.
			List<DeviceDetectBundle> SecondaryEntries = new List<DeviceDetectBundle>();
			SecondaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_USB, DeviceDetectorCommon.String_VendorRalvidor));
			if (Program.DeviceController.SimulatorMode > 1)
				SecondaryEntries.Add(new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator, DeviceDetectorCommon.String_VendorRalvidor));
			if (Protector.Instance[RestrictedFeatures.MKS_USING].IsEnabled)
			{
				SecondaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorMks, ProtocolClassID.Proto_SmartMKS515, DeviceDetectorCommon.String_VendorMCS));
				if (Program.TestModeEnabled)
					SecondaryEntries.Add(new DeviceDetectBundle(VendorID.RalvidorMks, ProtocolClassID.Proto_MKS_BTLE, DeviceDetectorCommon.String_VendorMCS));
			}
			if (Program.TestModeEnabled)
				SecondaryEntries.Add(new DeviceDetectBundle(VendorID.Microsoft, ProtocolClassID.Proto_MS_Microphone, "Microsoft"));

			SecondaryEntries.Add(new DeviceDetectBundle(VendorID.ElratroMedical, ProtocolClassID.Proto_Elratro_BT, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorElratro, "Bluetooth")));
			SecondaryEntries.Add(new DeviceDetectBundle(VendorID.ElratroMedical, ProtocolClassID.Proto_Elratro_BTLE, string.Format("{0} ({1})", DeviceDetectorCommon.String_VendorElratro, "Bluetooth (LE)")));
			if (Program.DeviceController.SimulatorMode > 1)
				SecondaryEntries.Add(new DeviceDetectBundle(VendorID.ElratroMedical, ProtocolClassID.Proto_Simulator, DeviceDetectorCommon.String_VendorElratro));
			if (Program.TestModeEnabled)
				SecondaryEntries.Add(new DeviceDetectBundle(VendorID.Calibri, ProtocolClassID.Proto_Calibri_BTLE, DeviceDetectorCommon.String_VendorCalibri));

			// The secondary selector is filled only if it exists, but the secondary gallery's
			// categories are always set.
			if (SecondaryVendorSel != null)
				SecondaryVendorSel.Populate(SecondaryEntries);
			SecondaryDevSel.SetCategories(DeviceDetector.GetCategories(false));
		}

		#endregion

        /// <summary>
        /// Performes device identification 
        /// </summary>
        /// <param name="type">Device selector identifier</param>
        /// <param name="Forced">Forced identification regardless change of identification parameters</param>
        private void IdentifyActiveHardware(HardwareType type, bool Forced)
		{
			// Maps the side to its gallery. Any other HardwareType leaves the gallery null, and
			// the overload below then returns at once.
			DeviceSelector DevSel = null;
			if (type == HardwareType.Primary) DevSel = PrimaryDevSel;
			else if (type == HardwareType.Secondary) DevSel = SecondaryDevSel;
			IdentifyActiveHardware(DevSel, Forced);
		}

        /// <summary>
        /// Performs device identification
        /// </summary>
        private void IdentifyActiveHardware(DeviceSelector DevSel, bool Forced)
        {
            // The page is repainted before identification starts. After a successful
            // identification the UI thread pauses for 50 ms.
            if (DevSel == null) return;
            this.Refresh();
            var AccessMeta = DevSel.ActiveDeviceLink;
            bool Identified = DeviceDetector.IdentifyHardware(DevSel, AccessMeta, Forced);
            if (Identified)
            {
                Thread.Sleep(50);
            }
            try
            {
                // While ControlsUpdating is raised, a newly identified primary device refreshes
                // the primary check boxes and rebuilds the secondary gallery, whose compatibility
                // depends on the primary side. The identified description is then written back to
                // the depository, and both panels and all buttons are updated.
                ControlsUpdating = true;
                if (Identified && DevSel == PrimaryDevSel)
                {
                    PrimaryDevSel.UpdateCheckBoxFlags();
                    SecondaryDevSel.PopulateGallery();
                }
                if (AccessMeta != null && Config.Data.SysPar.DevDescDepository != null)
                    AppSharedData.conf.SysPar.DevDescDepository.UpdateDeviceDescription(AccessMeta as DeviceDescription);

                DevSel.Refresh();

                UpdateCharacteristics(HardwareType.MainAndAux);
                UpdateButtons(HardwareType.MainAndAux);
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

		/// <summary>
		/// Executes device selector command chosen from the context menu
		/// </summary>
		/// <param name="DevSelector">The addressee device selector</param>
		/// <param name="cmd">The command from the context menu</param>
		private void ExecuteCommand(DeviceSelector DevSelector, DeviceSelectorCommand cmd)
		{
			// Remove, Remove All and Add change the device depository. When the depository reports
			// a change, the primary side is rescanned with OptionPopulate, whichever gallery
			// issued the command.
			switch (cmd)
			{
				case DeviceSelectorCommand.Remove:
					DeviceDescription ddescr = DevSelector.ActiveDeviceLink as DeviceDescription;
					if (AppSharedData.conf.SysPar.DevDescDepository != null &&
						AppSharedData.conf.SysPar.DevDescDepository.RemoveDeviceDescription(ddescr))
						Rescan(HardwareType.Primary, EnumOptions.OptionPopulate);
					break;
				// Remove All needs a selected protocol other than Proto_NONE. It passes every
				// device the gallery holds, together with that protocol, to the depository.
				case DeviceSelectorCommand.RemoveAll:
					DeviceDetectBundle bundle = PrimaryVendorSel.GetDeviceDetectBundle();
					ProtocolClassID ProtoClass = bundle.ProtocolID;
					if (ProtoClass != ProtocolClassID.Proto_NONE && AppSharedData.conf.SysPar.DevDescDepository != null)
					{
						List<IDeviceDescriptionLink> ddlist = DevSelector.GetDevices();
                        if (AppSharedData.conf.SysPar.DevDescDepository.RemoveAllDeviceDescriptions(ddlist, ProtoClass))
							Rescan(HardwareType.Primary, EnumOptions.OptionPopulate);
					}
					break;
				// If the depository accepts a new custom description, the primary side is
				// rescanned. If it returns false but a description came back, a matching entry
				// already in the gallery is selected instead.
				case DeviceSelectorCommand.Add:
					DeviceDescription ddescr2 = null;

					if (DeviceDetector.AddCustomDeviceDescription(AppSharedData.conf.NetPar, AppSharedData.conf.SysPar, ref ddescr2))
						Rescan(HardwareType.Primary, EnumOptions.OptionPopulate);
					else if (ddescr2 != null)
					{
						IDeviceDescriptionLink Existing = DevSelector.GetExisting(ddescr2);
						if (Existing != null)
							DevSelector.SelectItem(Existing);
					}
					break;
				// Identify from the context menu is always forced, even if the identification
				// parameters have not changed.
				case DeviceSelectorCommand.Identify: IdentifyActiveHardware(DevSelector, true); break;
				case DeviceSelectorCommand.Settings:
					DeviceDescription dd = DevSelector.ActiveDeviceLink as DeviceDescription;
					ShowWifiSettings(dd);
					break;
			}
		}

		/// <summary>
		/// The network parameters are replaced only when Setup succeeds for the device and the user
		/// confirms with OK. The using block disposes the dialog in every case.
		/// </summary>
		private void ShowWifiSettings(DeviceDescription DevDesc)
		{
			using (WifiSettingsDlg dlg = new WifiSettingsDlg())
			{
				NetworkParameters netpar = AppSharedData.conf.NetPar;
				AddressDialogOptions addrdlgoptions = AddressDialogOptions.WifiSettingsVisible;
				if (dlg.Setup(netpar, addrdlgoptions, DevDesc, "", null, null))
				{
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						AppSharedData.conf.NetPar = dlg.ResultNetPars;
					}
				}
			}
		}

		#region Firmware Update

		/// <summary>
		/// Performes the firmware update according to the parameter set
		/// </summary>
		private void buttonFWUpdate_Click(object sender, EventArgs e)
		{
			// Only the primary gallery's active device can be updated. After a launch succeeds,
			// the device is marked Flashing and the primary side is rescanned. A failed launch
			// changes nothing.
			DeviceDescription devdesc = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;
			if (devdesc != null)
			{
				FirmwareUpdateManager updater = new FirmwareUpdateManager();
				if (updater.LaunchUpdate(devdesc))
				{
					devdesc.State = DeviceState.Flashing;
					Rescan(HardwareType.Primary, EnumOptions.OptionPopulate);
				}
			}
		}

		/// <summary>
		/// Performes the firmware reset according to the parameter set
		/// </summary>
		private void buttonFWReset_Click(object sender, EventArgs e)
		{
			// Same flow as the update handler, except that it launches a firmware reset.
			DeviceDescription devdesc = PrimaryDevSel.ActiveDeviceLink as DeviceDescription;
			if (devdesc != null)
			{
				FirmwareUpdateManager updater = new FirmwareUpdateManager();
				if (updater.LaunchReset(devdesc))
				{
					devdesc.State = DeviceState.Flashing;
					Rescan(HardwareType.Primary, EnumOptions.OptionPopulate);
				}
			}
		}
		/// <summary>
		/// Checks for new firmware options and opens Update manager if any is found
		/// </summary>
		private void buttonCheckFirmwareUpdates_Click(object sender, EventArgs e)
		{
			// Needs no selected device.
			FirmwareUpdateManager updater = new FirmwareUpdateManager();
			updater.LaunchCheckUpdates();
		}

		#endregion
		#region Miscellaneous

		/// <summary>
		/// Reads the side from the Tag the constructor puts on each scan button. Senders that are
		/// not Elegant.Ui buttons give HardwareType.Unknown.
		/// </summary>
		private HardwareType GetHardwareType(object sender)
		{
			Elegant.Ui.Button btn = sender as Elegant.Ui.Button;
			if (btn != null)
				return (HardwareType)btn.Tag;
			return HardwareType.Unknown;
		}

		/// <summary>
		/// Returns the compatibility role of a device relative to the first checked primary device
		/// </summary>
		private CompabilityRole GetCompabilityRole(IDeviceDescriptionLink deviceAccess)
		{
			// Only the first checked primary device counts. Example: with primary checks [A, B], a
			// secondary device is judged against A alone. With no checks, or a first entry that is
			// not a DeviceDescription, the result is Undetermined.
			List<IDeviceDescriptionLink> Checked = PrimaryDevSel.GetCheckedDevices();
			if (Checked != null && Checked.Count>0)
			{
				DeviceDescription devdesc1 = Checked[0] as DeviceDescription;
				if (devdesc1 != null)
					return DeviceDetector.GetCompabilityRole(devdesc1, deviceAccess as DeviceDescription);
			}
			return CompabilityRole.Undetermined;
		}


		/// <summary>
		/// Visits every device the gallery holds, but changes only the Listed ones. Each of those
		/// gains the Internal flag and, unless exactly Selected, has its state replaced by
		/// Selectable | Checkable, which drops any other state flags.
		/// </summary>
		private void ResetCheckedDevicesStates(DeviceSelector DevSel)
		{
			if (DevSel != null)
			{
				List<IDeviceDescriptionLink> CheckedDevs = DevSel.GetDevices();
				if (CheckedDevs != null)
				{
					foreach (IDeviceDescriptionLink link in CheckedDevs)
					{
						if ((link.Flags & DeviceDescriptionLinkFlags.Listed) > 0)
						{
							DeviceDescription devdesc = (link as DeviceDescription);
							if (devdesc != null)
							{
								devdesc.Flags |= DeviceDescriptionLinkFlags.Internal;
								if (devdesc.State != DeviceState.Selected)
									devdesc.State = DeviceState.Selectable | DeviceState.Checkable;

							}
						}
					}
				}
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Owns the two popup menus and the context-menu extender created with it in
		/// InitializeComponent, so Dispose releases them through this container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Elegant.Ui.Label labelCaption;
		private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
		private Elegant.Ui.Separator separatorPrimaryChars;
		private Elegant.Ui.Separator separatorPrimaryHardware;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelInput;
		private Elegant.Ui.Button buttonPrimaryScan;
		private Elegant.Ui.Button buttonSecondaryScan;
		private Elegant.Ui.Separator separatorSecondaryHardware;
		private Elegant.Ui.Separator separatorSecondaryChars;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelPrimaryButtons;
		private Elegant.Ui.Button buttonFirmwareUpdate;
		private Elegant.Ui.Button buttonFirmwareReset;
		private Elegant.Ui.CheckBox checkBoxShowOnlyCompatible;
		private Elegant.Ui.Button buttonAddManual;
		private Elegant.Ui.Button buttonRemove;
		private Elegant.Ui.Button buttonSettings;
		private Elegant.Ui.Button buttonCheckFirmwareUpdates;
		private Elegant.Ui.SplitButton splitButtonRemove;
		private Elegant.Ui.DropDown dropDownEdit;
		private Elegant.Ui.PopupMenu popupMenuEdit;
		private Elegant.Ui.Button buttonMenuRemoveAll;
		private Elegant.Ui.SplitButton splitButtonFirmware;
		private Elegant.Ui.DropDown dropDownFirmware;
		private Elegant.Ui.PopupMenu popupMenuFirmware;
		private Elegant.Ui.Button buttonMenuFirmwareUpdate;
		private Elegant.Ui.Button buttonMenuFirmwareReset;
		private Elegant.Ui.Separator separatorMenuFirmware;
		private Elegant.Ui.Button buttonMenuFirmwareCheck;
		private Elegant.Ui.Button buttonMenuRemove;
		private Elegant.Ui.Separator separatorMenuEdit;
		private Elegant.Ui.Button buttonMenuAdd;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, before the base class
			// runs its own disposal.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.separatorPrimaryHardware = new Elegant.Ui.Separator();
			this.separatorPrimaryChars = new Elegant.Ui.Separator();
			this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
			this.tableLayoutPanelInput = new System.Windows.Forms.TableLayoutPanel();
			this.buttonSecondaryScan = new Elegant.Ui.Button();
			this.buttonPrimaryScan = new Elegant.Ui.Button();
			this.separatorSecondaryChars = new Elegant.Ui.Separator();
			this.labelCaption = new Elegant.Ui.Label();
			this.separatorSecondaryHardware = new Elegant.Ui.Separator();
			this.checkBoxShowOnlyCompatible = new Elegant.Ui.CheckBox();
			this.flowLayoutPanelPrimaryButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonFirmwareUpdate = new Elegant.Ui.Button();
			this.buttonRemove = new Elegant.Ui.Button();
			this.buttonFirmwareReset = new Elegant.Ui.Button();
			this.buttonCheckFirmwareUpdates = new Elegant.Ui.Button();
			this.splitButtonRemove = new Elegant.Ui.SplitButton();
			this.popupMenuEdit = new Elegant.Ui.PopupMenu(this.components);
			this.buttonMenuRemove = new Elegant.Ui.Button();
			this.buttonMenuRemoveAll = new Elegant.Ui.Button();
			this.separatorMenuEdit = new Elegant.Ui.Separator();
			this.buttonMenuAdd = new Elegant.Ui.Button();
			this.dropDownEdit = new Elegant.Ui.DropDown();
			this.buttonAddManual = new Elegant.Ui.Button();
			this.splitButtonFirmware = new Elegant.Ui.SplitButton();
			this.popupMenuFirmware = new Elegant.Ui.PopupMenu(this.components);
			this.buttonMenuFirmwareUpdate = new Elegant.Ui.Button();
			this.buttonMenuFirmwareReset = new Elegant.Ui.Button();
			this.separatorMenuFirmware = new Elegant.Ui.Separator();
			this.buttonMenuFirmwareCheck = new Elegant.Ui.Button();
			this.dropDownFirmware = new Elegant.Ui.DropDown();
			this.buttonSettings = new Elegant.Ui.Button();
			this.tableLayoutPanelInput.SuspendLayout();
			this.flowLayoutPanelPrimaryButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuFirmware)).BeginInit();
			this.SuspendLayout();
			// 
			// separatorPrimaryHardware
			// 
			this.separatorPrimaryHardware.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.separatorPrimaryHardware, 2);
			this.separatorPrimaryHardware.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorPrimaryHardware.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorPrimaryHardware.Id = "34384d87-7a30-405d-a0cf-c71cd2b4984c";
			this.separatorPrimaryHardware.Location = new System.Drawing.Point(14, 49);
			this.separatorPrimaryHardware.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.separatorPrimaryHardware.Name = "separatorPrimaryHardware";
			this.separatorPrimaryHardware.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorPrimaryHardware.Size = new System.Drawing.Size(268, 22);
			this.separatorPrimaryHardware.TabIndex = 1;
			this.separatorPrimaryHardware.Text = "_Primary Hardware";
			// 
			// separatorPrimaryChars
			// 
			this.separatorPrimaryChars.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.separatorPrimaryChars, 2);
			this.separatorPrimaryChars.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorPrimaryChars.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorPrimaryChars.Id = "2221a0a0-7510-48e5-ba4e-afbb0a7abe8f";
			this.separatorPrimaryChars.Location = new System.Drawing.Point(14, 343);
			this.separatorPrimaryChars.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.separatorPrimaryChars.Name = "separatorPrimaryChars";
			this.separatorPrimaryChars.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorPrimaryChars.Size = new System.Drawing.Size(268, 22);
			this.separatorPrimaryChars.TabIndex = 3;
			this.separatorPrimaryChars.Text = "_separatorPrimaryChars";
			// 
			// tableLayoutPanelInput
			// 
			this.tableLayoutPanelInput.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelInput.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.tableLayoutPanelInput.ColumnCount = 4;
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelInput.Controls.Add(this.buttonSecondaryScan, 3, 2);
			this.tableLayoutPanelInput.Controls.Add(this.buttonPrimaryScan, 1, 2);
			this.tableLayoutPanelInput.Controls.Add(this.separatorSecondaryChars, 2, 7);
			this.tableLayoutPanelInput.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutPanelInput.Controls.Add(this.separatorPrimaryHardware, 0, 1);
			this.tableLayoutPanelInput.Controls.Add(this.separatorSecondaryHardware, 2, 1);
			this.tableLayoutPanelInput.Controls.Add(this.separatorPrimaryChars, 0, 7);
			this.tableLayoutPanelInput.Controls.Add(this.checkBoxShowOnlyCompatible, 2, 9);
			this.tableLayoutPanelInput.Controls.Add(this.flowLayoutPanelPrimaryButtons, 0, 4);
			this.tableLayoutPanelInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelInput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tableLayoutPanelInput.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelInput.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelInput.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelInput.Name = "tableLayoutPanelInput";
			this.tableLayoutPanelInput.RowCount = 11;
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelInput.Size = new System.Drawing.Size(579, 475);
			this.tableLayoutPanelInput.TabIndex = 1;
			// 
			// buttonSecondaryScan
			// 
			this.buttonSecondaryScan.Id = "e5dcb31a-431d-486b-80db-6fa7f9b5651f";
			this.buttonSecondaryScan.Location = new System.Drawing.Point(536, 82);
			this.buttonSecondaryScan.Margin = new System.Windows.Forms.Padding(12, 4, 14, 12);
			this.buttonSecondaryScan.Name = "buttonSecondaryScan";
			this.buttonSecondaryScan.Size = new System.Drawing.Size(28, 28);
			this.buttonSecondaryScan.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.HardwareRescan_16)});
			this.buttonSecondaryScan.TabIndex = 4;
			this.buttonSecondaryScan.Click += new System.EventHandler(this.buttonScan_Click);
			// 
			// buttonPrimaryScan
			// 
			this.buttonPrimaryScan.Id = "b117ec63-8e5b-4a35-9035-548ddac396eb";
			this.buttonPrimaryScan.Location = new System.Drawing.Point(254, 82);
			this.buttonPrimaryScan.Margin = new System.Windows.Forms.Padding(12, 4, 0, 12);
			this.buttonPrimaryScan.Name = "buttonPrimaryScan";
			this.buttonPrimaryScan.Size = new System.Drawing.Size(28, 28);
			this.buttonPrimaryScan.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.HardwareRescan_16)});
			this.buttonPrimaryScan.TabIndex = 1;
			this.buttonPrimaryScan.Click += new System.EventHandler(this.buttonScan_Click);
			// 
			// separatorSecondaryChars
			// 
			this.separatorSecondaryChars.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.separatorSecondaryChars, 2);
			this.separatorSecondaryChars.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorSecondaryChars.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorSecondaryChars.Id = "27206ac6-a182-440a-889c-615cc4e423c0";
			this.separatorSecondaryChars.Location = new System.Drawing.Point(296, 343);
			this.separatorSecondaryChars.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorSecondaryChars.Name = "separatorSecondaryChars";
			this.separatorSecondaryChars.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorSecondaryChars.Size = new System.Drawing.Size(269, 22);
			this.separatorSecondaryChars.TabIndex = 29;
			this.separatorSecondaryChars.Text = "_separatorSecondaryChars";
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = false;
			this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tableLayoutPanelInput.SetColumnSpan(this.labelCaption, 4);
			this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
			this.labelCaption.ImageToTextSpace = 11;
			this.labelCaption.Location = new System.Drawing.Point(0, 0);
			this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelCaption.Size = new System.Drawing.Size(579, 42);
			this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageEquipment_32)});
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = "_Hardware Settings";
			this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// separatorSecondaryHardware
			// 
			this.separatorSecondaryHardware.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.separatorSecondaryHardware, 2);
			this.separatorSecondaryHardware.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorSecondaryHardware.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorSecondaryHardware.Id = "9dd14214-35dd-42f8-a7d6-def6cb176506";
			this.separatorSecondaryHardware.Location = new System.Drawing.Point(296, 49);
			this.separatorSecondaryHardware.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorSecondaryHardware.Name = "separatorSecondaryHardware";
			this.separatorSecondaryHardware.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorSecondaryHardware.Size = new System.Drawing.Size(269, 22);
			this.separatorSecondaryHardware.TabIndex = 28;
			this.separatorSecondaryHardware.Text = "_Secondary Hardware";
			// 
			// checkBoxShowOnlyCompatible
			// 
			this.tableLayoutPanelInput.SetColumnSpan(this.checkBoxShowOnlyCompatible, 2);
			// Held to the cell's right side by its anchors: Mono's scrolling table counts a right-docked
			// cell's width again in its scroll area on each layout, so the page would grow wider each time.
			this.checkBoxShowOnlyCompatible.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.checkBoxShowOnlyCompatible.Id = "ffacebca-6b03-4a2d-97df-81d2508545db";
			this.checkBoxShowOnlyCompatible.Location = new System.Drawing.Point(352, 432);
			this.checkBoxShowOnlyCompatible.Margin = new System.Windows.Forms.Padding(28, 4, 14, 0);
			this.checkBoxShowOnlyCompatible.Name = "checkBoxShowOnlyCompatible";
			this.checkBoxShowOnlyCompatible.Size = new System.Drawing.Size(213, 23);
			this.checkBoxShowOnlyCompatible.TabIndex = 4;
			this.checkBoxShowOnlyCompatible.Text = "_Show compatible hardware only";
			this.checkBoxShowOnlyCompatible.CheckedChanged += new System.EventHandler(this.checkBoxShowOnlyCompatible_CheckedChanged);
			// 
			// flowLayoutPanelPrimaryButtons
			// 
			this.flowLayoutPanelPrimaryButtons.AutoSize = true;
			this.tableLayoutPanelInput.SetColumnSpan(this.flowLayoutPanelPrimaryButtons, 2);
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
			this.flowLayoutPanelPrimaryButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.flowLayoutPanelPrimaryButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.flowLayoutPanelPrimaryButtons.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.flowLayoutPanelPrimaryButtons.Location = new System.Drawing.Point(40, 191);
			this.flowLayoutPanelPrimaryButtons.Margin = new System.Windows.Forms.Padding(28, 7, 0, 14);
			this.flowLayoutPanelPrimaryButtons.Name = "flowLayoutPanelPrimaryButtons";
			this.flowLayoutPanelPrimaryButtons.Size = new System.Drawing.Size(242, 138);
			this.flowLayoutPanelPrimaryButtons.TabIndex = 2;
			this.flowLayoutPanelPrimaryButtons.Visible = false;
			// 
			// buttonFirmwareUpdate
			// 
			this.buttonFirmwareUpdate.Id = "816c47ce-ca6b-4d8e-8984-b9fbaa936ba8";
			this.buttonFirmwareUpdate.Location = new System.Drawing.Point(135, 0);
			this.buttonFirmwareUpdate.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.buttonFirmwareUpdate.Name = "buttonFirmwareUpdate";
			this.buttonFirmwareUpdate.Size = new System.Drawing.Size(100, 23);
			this.buttonFirmwareUpdate.TabIndex = 4;
			this.buttonFirmwareUpdate.Text = "_Firmware update";
			this.buttonFirmwareUpdate.Visible = false;
			this.buttonFirmwareUpdate.WordWrap = true;
			this.buttonFirmwareUpdate.Click += new System.EventHandler(this.buttonFWUpdate_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Id = "7e7989b3-7c71-4ec6-80b4-18e48388e6c1";
			this.buttonRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonRemove.Location = new System.Drawing.Point(28, 0);
			this.buttonRemove.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(100, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "_Remove";
			this.buttonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonRemove.Visible = false;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonFirmwareReset
			// 
			this.buttonFirmwareReset.Id = "88043ac8-763a-4412-97e8-69746fe336d1";
			this.buttonFirmwareReset.Location = new System.Drawing.Point(135, 23);
			this.buttonFirmwareReset.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.buttonFirmwareReset.Name = "buttonFirmwareReset";
			this.buttonFirmwareReset.Size = new System.Drawing.Size(100, 23);
			this.buttonFirmwareReset.TabIndex = 3;
			this.buttonFirmwareReset.Text = "_Firmware reset";
			this.buttonFirmwareReset.Visible = false;
			this.buttonFirmwareReset.WordWrap = true;
			this.buttonFirmwareReset.Click += new System.EventHandler(this.buttonFWReset_Click);
			// 
			// buttonCheckFirmwareUpdates
			// 
			this.buttonCheckFirmwareUpdates.Id = "f7148aa2-e133-4282-aa80-29323642b9d6";
			this.buttonCheckFirmwareUpdates.Location = new System.Drawing.Point(21, 23);
			this.buttonCheckFirmwareUpdates.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
			this.buttonCheckFirmwareUpdates.Name = "buttonCheckFirmwareUpdates";
			this.buttonCheckFirmwareUpdates.Size = new System.Drawing.Size(100, 23);
			this.buttonCheckFirmwareUpdates.TabIndex = 5;
			this.buttonCheckFirmwareUpdates.Text = "_Check Updates";
			this.buttonCheckFirmwareUpdates.Visible = false;
			this.buttonCheckFirmwareUpdates.WordWrap = true;
			this.buttonCheckFirmwareUpdates.Click += new System.EventHandler(this.buttonCheckFirmwareUpdates_Click);
			// 
			// splitButtonRemove
			// 
			this.splitButtonRemove.DescriptionText = null;
			this.splitButtonRemove.Id = "7e7989b3-7c71-4ec6-86b4-18e48388e6c2";
			this.splitButtonRemove.Location = new System.Drawing.Point(114, 46);
			this.splitButtonRemove.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.splitButtonRemove.Name = "splitButtonRemove";
			this.splitButtonRemove.Popup = this.popupMenuEdit;
			this.splitButtonRemove.Size = new System.Drawing.Size(128, 23);
			this.splitButtonRemove.TabIndex = 2;
			this.splitButtonRemove.Text = "_Split Remove";
			this.splitButtonRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.splitButtonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.splitButtonRemove.ButtonClick += new System.EventHandler(this.splitButtonRemove_ButtonClick);
			this.splitButtonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// popupMenuEdit
			// 
			this.popupMenuEdit.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonMenuRemove,
            this.buttonMenuRemoveAll,
            this.separatorMenuEdit,
            this.buttonMenuAdd});
			this.popupMenuEdit.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.popupMenuEdit.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.popupMenuEdit.Size = new System.Drawing.Size(100, 100);
			// 
			// buttonMenuRemove
			// 
			this.buttonMenuRemove.Id = "45c618a0-26a8-433a-b486-35964448be69";
			this.buttonMenuRemove.Location = new System.Drawing.Point(2, 2);
			this.buttonMenuRemove.Name = "buttonMenuRemove";
			this.buttonMenuRemove.Size = new System.Drawing.Size(126, 23);
			this.buttonMenuRemove.TabIndex = 5;
			this.buttonMenuRemove.Text = "_Remove";
			this.buttonMenuRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonMenuRemoveAll
			// 
			this.buttonMenuRemoveAll.Id = "2d4d2f2f-1811-4e87-b116-48fa9f76070f";
			this.buttonMenuRemoveAll.Location = new System.Drawing.Point(2, 25);
			this.buttonMenuRemoveAll.Name = "buttonMenuRemoveAll";
			this.buttonMenuRemoveAll.Size = new System.Drawing.Size(126, 23);
			this.buttonMenuRemoveAll.TabIndex = 3;
			this.buttonMenuRemoveAll.Text = "_Remove All";
			this.buttonMenuRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
			// 
			// separatorMenuEdit
			// 
			this.separatorMenuEdit.Id = "c19783c8-ba54-4029-a7cc-5efd31f2a69c";
			this.separatorMenuEdit.Location = new System.Drawing.Point(2, 48);
			this.separatorMenuEdit.Name = "separatorMenuEdit";
			this.separatorMenuEdit.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
			this.separatorMenuEdit.Size = new System.Drawing.Size(126, 5);
			this.separatorMenuEdit.TabIndex = 7;
			this.separatorMenuEdit.Text = "separator1";
			// 
			// buttonMenuAdd
			// 
			this.buttonMenuAdd.Id = "84009b64-94b5-49ee-a333-a6c2f45301b4";
			this.buttonMenuAdd.Location = new System.Drawing.Point(2, 53);
			this.buttonMenuAdd.Name = "buttonMenuAdd";
			this.buttonMenuAdd.Size = new System.Drawing.Size(126, 23);
			this.buttonMenuAdd.TabIndex = 8;
			this.buttonMenuAdd.Text = "_Add...";
			this.buttonMenuAdd.Click += new System.EventHandler(this.buttonAddManual_Click);
			// 
			// dropDownEdit
			// 
			this.dropDownEdit.Id = "7e798ab3-7c71-4ec6-86b4-18e48388e692";
			this.dropDownEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownEdit.Location = new System.Drawing.Point(114, 69);
			this.dropDownEdit.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.dropDownEdit.Name = "dropDownEdit";
			this.dropDownEdit.Popup = this.popupMenuEdit;
			this.dropDownEdit.Size = new System.Drawing.Size(128, 23);
			this.dropDownEdit.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ScaleSetDefault_16)});
			this.dropDownEdit.TabIndex = 2;
			this.dropDownEdit.Text = "_Edit";
			this.dropDownEdit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.dropDownEdit.Visible = false;
			// 
			// buttonAddManual
			// 
			this.buttonAddManual.Id = "e5fabce0-51cf-4b56-b758-8282473e7852";
			this.buttonAddManual.Location = new System.Drawing.Point(7, 69);
			this.buttonAddManual.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.buttonAddManual.Name = "buttonAddManual";
			this.buttonAddManual.Size = new System.Drawing.Size(100, 23);
			this.buttonAddManual.TabIndex = 1;
			this.buttonAddManual.Text = "_Add Manual...";
			this.buttonAddManual.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonAddManual.Click += new System.EventHandler(this.buttonAddManual_Click);
			// 
			// splitButtonFirmware
			// 
			this.splitButtonFirmware.DescriptionText = null;
			this.splitButtonFirmware.Id = "6c85f680-986c-4ff2-a967-22ca5bc6c9ed";
			this.splitButtonFirmware.Location = new System.Drawing.Point(114, 92);
			this.splitButtonFirmware.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.splitButtonFirmware.Name = "splitButtonFirmware";
			this.splitButtonFirmware.Popup = this.popupMenuFirmware;
			this.splitButtonFirmware.Size = new System.Drawing.Size(128, 23);
			this.splitButtonFirmware.TabIndex = 6;
			this.splitButtonFirmware.Text = "_Update Firmware...";
			this.splitButtonFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.splitButtonFirmware.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			// 
			// popupMenuFirmware
			// 
			this.popupMenuFirmware.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonMenuFirmwareUpdate,
            this.buttonMenuFirmwareReset,
            this.separatorMenuFirmware,
            this.buttonMenuFirmwareCheck});
			this.popupMenuFirmware.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.popupMenuFirmware.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.popupMenuFirmware.Size = new System.Drawing.Size(100, 100);
			// 
			// buttonMenuFirmwareUpdate
			// 
			this.buttonMenuFirmwareUpdate.Id = "a5f0116e-9df2-485d-ab42-d618ea8278e6";
			this.buttonMenuFirmwareUpdate.Location = new System.Drawing.Point(2, 2);
			this.buttonMenuFirmwareUpdate.Name = "buttonMenuFirmwareUpdate";
			this.buttonMenuFirmwareUpdate.Size = new System.Drawing.Size(188, 23);
			this.buttonMenuFirmwareUpdate.TabIndex = 3;
			this.buttonMenuFirmwareUpdate.Text = "Update from File...";
			this.buttonMenuFirmwareUpdate.Click += new System.EventHandler(this.buttonFWUpdate_Click);
			// 
			// buttonMenuFirmwareReset
			// 
			this.buttonMenuFirmwareReset.Id = "3f52e8bd-420d-444a-af21-a320285c82db";
			this.buttonMenuFirmwareReset.Location = new System.Drawing.Point(2, 25);
			this.buttonMenuFirmwareReset.Name = "buttonMenuFirmwareReset";
			this.buttonMenuFirmwareReset.Size = new System.Drawing.Size(188, 23);
			this.buttonMenuFirmwareReset.TabIndex = 4;
			this.buttonMenuFirmwareReset.Text = "Reset to Base...";
			this.buttonMenuFirmwareReset.Click += new System.EventHandler(this.buttonFWReset_Click);
			// 
			// separatorMenuFirmware
			// 
			this.separatorMenuFirmware.Id = "f5a1801d-fed8-429b-8310-3a487902d6c3";
			this.separatorMenuFirmware.Location = new System.Drawing.Point(2, 48);
			this.separatorMenuFirmware.Name = "separatorMenuFirmware";
			this.separatorMenuFirmware.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
			this.separatorMenuFirmware.Size = new System.Drawing.Size(188, 5);
			this.separatorMenuFirmware.TabIndex = 6;
			this.separatorMenuFirmware.Text = "separator1";
			// 
			// buttonMenuFirmwareCheck
			// 
			this.buttonMenuFirmwareCheck.Id = "3e8899de-4e42-4791-9cf8-c6fddcbb6687";
			this.buttonMenuFirmwareCheck.Location = new System.Drawing.Point(2, 53);
			this.buttonMenuFirmwareCheck.Name = "buttonMenuFirmwareCheck";
			this.buttonMenuFirmwareCheck.Size = new System.Drawing.Size(188, 23);
			this.buttonMenuFirmwareCheck.TabIndex = 5;
			this.buttonMenuFirmwareCheck.Text = "Check for New Version...";
			this.buttonMenuFirmwareCheck.Click += new System.EventHandler(this.buttonCheckFirmwareUpdates_Click);
			// 
			// dropDownFirmware
			// 
			this.dropDownFirmware.Id = "6c85f980-986c-4ff2-a967-22ca5bc679ed";
			this.dropDownFirmware.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownFirmware.Location = new System.Drawing.Point(114, 115);
			this.dropDownFirmware.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.dropDownFirmware.Name = "dropDownFirmware";
			this.dropDownFirmware.Popup = this.popupMenuFirmware;
			this.dropDownFirmware.Size = new System.Drawing.Size(128, 23);
			this.dropDownFirmware.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Firmware_16)});
			this.dropDownFirmware.TabIndex = 6;
			this.dropDownFirmware.Text = "Firmware";
			this.dropDownFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownFirmware.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.dropDownFirmware.Visible = false;
			// 
			// buttonSettings
			// 
			this.buttonSettings.Id = "14965683-9145-41a4-b8ee-775a0462a534";
			this.buttonSettings.Location = new System.Drawing.Point(7, 115);
			this.buttonSettings.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.Size = new System.Drawing.Size(100, 23);
			this.buttonSettings.TabIndex = 1;
			this.buttonSettings.Text = "_Settings...";
			this.buttonSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
			// 
			// HardwareOptionsPageEx
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelInput);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "HardwareOptionsPageEx";
			this.Size = new System.Drawing.Size(579, 475);
			this.tableLayoutPanelInput.ResumeLayout(false);
			this.tableLayoutPanelInput.PerformLayout();
			this.flowLayoutPanelPrimaryButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.popupMenuEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuFirmware)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

	}
}
