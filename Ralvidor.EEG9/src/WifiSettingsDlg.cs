/*
 * Edits the Wi-Fi access point settings of a device in a modal dialog, working on a cloned
 * NetworkParameters that holds two sets: a default set and a device-memory set. Setup clones the
 * input, clears the device set, fills the galleries while UpdatingControls is set, and sizes the
 * form by mode. The Shown handler then scans the PC's Wi-Fi interfaces and reads the settings
 * stored on the device. Control handlers write straight into ActiveSettings, which the set field
 * chooses. The write button sends that set to the device, polls a status byte and maps it to a
 * ConnectionCheckError that UpdateControls displays. Setup must run before the form is shown or
 * ResultNetPars is read, because NetPars is null until then.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials.Smart;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Controls;
using System.Linq;
using Ralvidor.Hardware;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Device wifi parametrs dialog
	/// </summary>
	public class WifiSettingsDlg : Form
	{
		/// <summary>
		/// param source
		/// </summary>
		WifiSettingsSet set;
		/// <summary>
		/// Way this dialog work (visible or hidden)
		/// </summary>
		AddressDialogOptions Mode;
		/// <summary>
		/// Result of the last write and check. NotChecked hides labelConnectResult. Setup resets it
		/// and WriteAccessPointData sets it.
		/// </summary>
		ConnectionCheckError CheckError;
		/// <summary>
		/// Set by SelectAccessPoint when the stored name has no match in the gallery. The warning
		/// appears only once ShowErrorEnabled is also true.
		/// </summary>
		bool AccessPointNotFound;
		/// <summary>
		/// When true, the password is shown as plain text. Only buttonReveal_Click flips it.
		/// </summary>
		bool EyeEnabled;
		/// <summary>
		/// Only ever set to true, in InitialReadAccessPointData, once a device opens with an
		/// IWifiConnectable protocol. It enables the write button.
		/// </summary>
		bool IsDeviceAccessible;
		/// <summary>
		/// True once settings have been read from or written to the device. Until then the set
		/// selector is disabled.
		/// </summary>
		bool IsDeviceDataAvailable;
		/// <summary>
		/// Device to open for reading and writing. When it is null, both device operations return
		/// at once.
		/// </summary>
		DeviceDescription devDesc;
		/// <summary>
		/// network parameters
		/// </summary>
		NetworkParameters NetPars;
		/// <summary>
		/// show connect error enable
		/// </summary>
		bool ShowErrorEnabled;
		/// <summary>
		/// param for the manual ap choice
		/// </summary>
		bool ScanEnabled = true;
		/// <summary>
		/// scaled
		/// </summary>
		bool scaled;
		/// <summary>
		/// checkbox protection flag
		/// </summary>
		bool UpdatingControls;
		/// <summary>
		/// Text of the manual gallery entry, also used as header text while manual mode is active.
		/// </summary>
		string ManualAPName = "_Manual";
		/// <summary>
		/// Designer container, released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
		private Elegant.Ui.Label labelHeader;
		private Elegant.Ui.Panel panelMain;
		private Separator separatorAccessPointParameters;
		private Elegant.Ui.Label labelAccessPoint;
		private TextDropDownGallery galleryAccessPoint;
		private Elegant.Ui.Button buttonAPRefresh;
		private Elegant.Ui.Label labelAPPassword;
		private Elegant.Ui.TextBox textBoxAPPassword;
		private Elegant.Ui.Label labelAuthType;
		private TextDropDownGallery galleryAuthType;
		private Elegant.Ui.Button buttonWriteToDevice;
		private Elegant.Ui.Label labelAPManual;
		private Elegant.Ui.TextBox textBoxApManual;
		private ToggleButton buttonReveal;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelAP;
		private Elegant.Ui.Label labelAPWarning;
		private Elegant.Ui.Label labelConnectResult;
		private TextDropDownGallery gallerySets;
		private Elegant.Ui.Separator separator1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.Button buttonParameters;
		internal Elegant.Ui.Button buttonOK;
		private Elegant.Ui.Button buttonCancel;
		/// <summary>
		/// The first item is always the manual entry with an empty-string value, followed by
		/// scanned SSIDs whose value and text are the same.
		/// </summary>
		BindingList<GalleryValue<string>> AccessPointSelectorSource = new BindingList<GalleryValue<string>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		/// <summary>
		/// Holds the four security types added by PopulateAuthGallery, in display order.
		/// </summary>
		BindingList<GalleryValue<WifiSecurityType>> SecTypeSource = new BindingList<GalleryValue<WifiSecurityType>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		/// <summary>
		/// Holds the Default and Device entries. SelectSettingsSet matches the set field against
		/// their values.
		/// </summary>
		BindingList<GalleryValue<WifiSettingsSet>> SetsSource = new BindingList<GalleryValue<WifiSettingsSet>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		/// <summary>
		/// constructor
		/// </summary>
		public WifiSettingsDlg()
		{
			// Designer setup must run first, because every line below touches controls it creates.
			InitializeComponent();

			ShowInTaskbar = false;
			// Esc triggers buttonCancel, whose DialogResult closes the form without
			// SaveParameters. Enter triggers buttonOK.
			CancelButton = buttonCancel;
			AcceptButton = buttonOK;

			// Both the manual SSID and the password are limited to 128 characters.
			textBoxApManual.MaxLength = 128;
			textBoxAPPassword.MaxLength = 128;

			// Overrides the designer's false, so each header shows the selected item's text.
			// SelectAccessPoint writes its own header text when nothing matches.
			galleryAccessPoint.DrawHeaderFromSelected = true;
			galleryAuthType.DrawHeaderFromSelected = true;
			gallerySets.DrawHeaderFromSelected = true;

			galleryAccessPoint.DefaultSmallImage = Properties.Resources.Wifi_16;
			galleryAccessPoint.ItemContentPadding = new Padding(0);

			// Only the binding happens here. The items are added later by the Populate methods.
			gallerySets.DataSource = SetsSource;
			gallerySets.ItemTooltipTextPropertyName = @"UserValue";

			galleryAccessPoint.DataSource = AccessPointSelectorSource;
			galleryAccessPoint.ItemTooltipTextPropertyName = @"UserValue";

			galleryAuthType.DataSource = SecTypeSource;
			galleryAuthType.ItemTooltipTextPropertyName = @"UserValue";
		}
		/// <summary>
		/// update net pars
		/// </summary>
		public NetworkParameters ResultNetPars
		{
			// Valid only after Setup, because NetPars is assigned there.
			get
			{
				// The caller gets a clone, so later edits in this dialog do not reach the returned
				// object.
				var Pars = NetPars.Clone() as NetworkParameters;
				return Pars;
			}
		}

		/// <summary>
		/// active set parameters
		/// </summary>
		WifiSettings ActiveSettings
		{
			get
			{
				// All edits go straight into the active set inside NetPars. Switching sets
				// switches which object the controls write to.
				if (set == WifiSettingsSet.Device)
				{
					return NetPars.wifiSettingsDevice;
				}
				else
				{
					return NetPars.wifiSettings;
				}
			}
		}

		/// <summary>
		/// Setup dialog for the given mode
		/// </summary>
		/// <param name="NetPars"></param>
		/// <param name="Mode"></param>
		/// <returns></returns>
		public bool Setup(NetworkParameters NetPars, AddressDialogOptions Mode, DeviceDescription devDesc, string Address, string User = null, string Pass = null)
		{
			// The dialog works on a clone, so the caller's parameters change only through
			// ResultNetPars.
			this.NetPars = NetPars.Clone() as NetworkParameters;
			//final reset current parameters
			this.NetPars.wifiSettingsDevice = new WifiSettings();
			this.Mode = Mode;
			this.devDesc = devDesc;
			try
			{
				// While this flag is set, filling and selecting the galleries fires change
				// handlers that return early, so nothing is written back into the settings.
				UpdatingControls = true;

				this.SuspendLayout();

				// This is a bit test, so any mode that includes WifiSettingsVisible shows the
				// access point section.
				tableLayoutPanelAP.Visible =
				separatorAccessPointParameters.Visible = (Mode & AddressDialogOptions.WifiSettingsVisible) > 0;

				// Cleared so that a reused dialog does not show the previous write result.
				CheckError = ConnectionCheckError.NotChecked;

				// The galleries must be filled before the selection calls below look items up in
				// them. The false argument adds only the manual entry, so a stored SSID is flagged
				// as not found here, but the warning stays hidden because ShowErrorEnabled is
				// still false.
				PopulateSetsGallery();
				PopulateAccessPointGallery(false);
				PopulateAuthGallery();

				// Setup does not change set, so this selects the entry matching whatever value set
				// already holds.
				SelectSettingsSet();

				UpdateSetParameters();

				// Heights are chosen by exact mode value. Combined flags other than these fall to
				// the unscaled 200.
				if (Mode == AddressDialogOptions.Wifi)
				{
					// Heights are given at 96 DPI and converted by SizingAndSpacing.
					Height = SizingAndSpacing.ScaledPixels(320);
				}
				else if (Mode == AddressDialogOptions.IPSettingsVisible)
				{
					Height = SizingAndSpacing.ScaledPixels(140);
				}
				else if (Mode == AddressDialogOptions.WifiSettingsVisible)
				{
					Height = SizingAndSpacing.ScaledPixels(450);
				}
				else
				{
					Height = 200;
				}
			}
			finally
			{
				// Runs even if filling throws, so the change handlers are not left disabled.
				UpdatingControls = false;
				ResumeLayout();
			}
			// TuneView runs after ResumeLayout, so DPI scaling applies to the final layout. The
			// scaled flag keeps a second Setup call from scaling twice.
			TuneView();

			// Setup returns true on every path that does not throw.
			return true;
		}
		/// <summary>
		/// form shown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>

		private void WifiSettingsDlg_Shown(object sender, EventArgs e)
		{
			// find some allowed setting
			Application.DoEvents();

			// The finally block restores the cursor even when the scan or the device read throws.
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// The hardware scan runs only after the form is shown. Setup fills the gallery
				// with the manual entry alone.
				PopulateAccessPointGallery(true);

				// Fills wifiSettingsDevice and the two device flags before the set gallery is
				// reselected.
				InitialReadAccessPointData();

				// The gallery is reselected after the device read, because the selected set may
				// now have data.
				SelectSettingsSet();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// The not-found warning is suppressed until the first real scan has finished. Before
			// that, every stored name would look missing.
			ShowErrorEnabled = true;
			// This reload runs without the UpdatingControls guard. The change handlers therefore
			// run and store back the values that were just loaded.
			UpdateSetParameters();
		}

		/// <summary>
		/// Tune view
		/// </summary>
		private void TuneView()
		{
			// ScaleFormDpi runs once per instance, and later calls only redo localization and
			// label sizing.
			if (!scaled)
			{
				SizingAndSpacing.ScaleFormDpi(this);
				scaled = true;
			}

			// Texts are set before ResizeControls, so the label widths are measured after
			// localization.
			Localize();
			ResizeControls();
		}

		/// <summary>
		/// Localize
		/// </summary>
		private void Localize()
		{
			// Only these two buttons are localized here. Every other control keeps its designer
			// text.
			buttonOK.Text = CommonStrings.Common_OK;
			buttonCancel.Text = CommonStrings.Common_Cancel;
		}

		/// <summary>
		/// Resize controls
		/// </summary>
		private void ResizeControls()
		{
			// The four labels of the first column of tableLayoutPanelAP are sized by
			// SizingAndSpacing.
			SizingAndSpacing.SetLabelWidth(labelAccessPoint, true);
			SizingAndSpacing.SetLabelWidth(labelAPManual, true);
			SizingAndSpacing.SetLabelWidth(labelAPPassword, true);
			SizingAndSpacing.SetLabelWidth(labelAuthType, true);
		}

		/// <summary>
		/// Select current settings.
		/// </summary>
		void SelectSettingsSet()
		{
			// With no matching entry this gives null, and the gallery is left with no selection.
			var Item = SetsSource.FirstOrDefault(x => x.Value == set);
			gallerySets.SelectedItem = Item;
		}

		/// <summary>
		/// select settings
		/// </summary>
		void UpdateSetParameters()
		{
			// The access point and security type are selected first. UpdateControls, called last,
			// reads the AccessPointNotFound flag that SelectAccessPoint sets.
			SelectAccessPoint();
			SelectAuthMethod();
			textBoxApManual.Text = ActiveSettings.AccessPointManualName;
			textBoxAPPassword.Text = ActiveSettings.Password;

			UpdateControls();
		}

		/// <summary>
		/// select access point by name gallery value
		/// </summary>
		void SelectAccessPoint()
		{
			// Reset on each call so that a miss from an earlier set or scan does not carry over.
			AccessPointNotFound = false;
			if (!ActiveSettings.AccessPointManualMode)
			{
				// The saved name is matched against the gallery values. The value is the SSID, or
				// the empty string for manual entry.
				var v = AccessPointSelectorSource.FirstOrDefault(x => x.Value == ActiveSettings.AccessPointName);
				galleryAccessPoint.SelectedItem = v;
				// If the name is not in the scan list, the stored name is still shown as header
				// text and flagged for the warning.
				if (galleryAccessPoint.SelectedItem == null)
				{
					galleryAccessPoint.HeaderText = ActiveSettings.AccessPointName;
					galleryAccessPoint.Text = ActiveSettings.AccessPointName;
					AccessPointNotFound = true;
				}
			}
			else
			{
				//manual
				galleryAccessPoint.Text = ManualAPName;
			}

		}

		/// <summary>
		/// select auth method
		/// </summary>
		void SelectAuthMethod()
		{
			// A security type outside the four listed gives null, so nothing is selected.
			var v = SecTypeSource.FirstOrDefault(x => x.Value == ActiveSettings.SecurityType);
			galleryAuthType.SelectedItem = v;
		}

		/// <summary>
		/// update controls
		/// </summary>
		void UpdateControls()
		{
			try
			{
				this.SuspendLayout();
				tableLayoutPanelAP.SuspendLayout();

				// The set selector stays disabled until device data exists, so Device cannot be
				// chosen while it holds only the empty WifiSettings from Setup.
				gallerySets.Enabled = IsDeviceDataAvailable;
				// The manual name row is visible only in manual mode.
				labelAPManual.Visible = ActiveSettings.AccessPointManualMode;
				textBoxApManual.Visible = ActiveSettings.AccessPointManualMode;
				// Clearing PasswordChar leaves masking to UseSystemPasswordChar alone, which the
				// eye toggle drives.
				textBoxAPPassword.PasswordChar = '\0';
				// For example, with EyeEnabled false the text is masked and the toggle is not
				// pressed.
				textBoxAPPassword.UseSystemPasswordChar = !EyeEnabled;
				buttonReveal.Pressed = EyeEnabled;

				// The text is assigned only when the warning is about to be shown.
				if (AccessPointNotFound && ShowErrorEnabled)
				{
					labelAPWarning.Text = "_Access Point not found";
				}
				labelAPWarning.Visible = AccessPointNotFound && ShowErrorEnabled;

				// The write button follows device access, not data availability.
				buttonWriteToDevice.Enabled = IsDeviceAccessible;

				// Message text is built only after a write has set CheckError. NotChecked leaves
				// the label hidden by the last line of the try block.
				if (CheckError != ConnectionCheckError.NotChecked)
				{
					string msg = null;
					switch (CheckError)
					{
						case ConnectionCheckError.OK:
							msg = "_OK";
							break;
						case ConnectionCheckError.Aborted:
							msg = "_Operation interrupted";
							break;
						case ConnectionCheckError.AccessPointNotFound:
							msg = "_Access point not found";
							break;
						case ConnectionCheckError.UnknownError:
						case ConnectionCheckError.AttemptError:
						case ConnectionCheckError.OtherUnknownError:
							msg = "_Connection error";
							break;
						case ConnectionCheckError.Rejected:
							msg = "_Connection rejected";
							break;
						case ConnectionCheckError.AuthFailure:
							msg = "_Authentification error";
							break;
						case ConnectionCheckError.TimeOut:
							msg = "_Time out error";
							break;
						case ConnectionCheckError.WriteError:
							msg = "_Write error";
							break;
						case ConnectionCheckError.SendError:
							msg = "_Send error";
							break;
						case ConnectionCheckError.NoAnswer:
							msg = "_No answer";
							break;
					}
					// Success uses the form's normal text color and the OK sign. Every other
					// result is shown in red with the error sign.
					if (CheckError == ConnectionCheckError.OK)
					{
						labelConnectResult.DefaultSmallImage = Properties.Resources.Sign_Ok;
						labelConnectResult.ForeColor = ForeColor;
					}
					else
					{
						labelConnectResult.ForeColor = Color.Red;
						labelConnectResult.DefaultSmallImage = Properties.Resources.Sign_Error;
					}
					// The shown text is the message plus the enum name, for example "_Write error
					// [WriteError]".
					labelConnectResult.Text = @msg + @" [" + CheckError + @"]";
				}
				// Also hides any progress text that ConnectLog left visible before a check was
				// recorded.
				labelConnectResult.Visible = CheckError != ConnectionCheckError.NotChecked;
			}
			finally
			{
				// Layout resumes in the reverse order of suspension: the inner panel first, then
				// the form.
				tableLayoutPanelAP.ResumeLayout();
				ResumeLayout();
			}
		}

		/// <summary>
		/// set selection changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void gallerySets_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			// UpdatingControls is set while code fills the controls. The change handlers check it
			// so programmatic updates are not written back into the settings.
			if (UpdatingControls)
				return;
			// A null selection, as when the list is cleared, is ignored.
			var v = gallerySets.SelectedItem as GalleryValue<WifiSettingsSet>;
			if (v != null)
			{
				// Changing set changes which object ActiveSettings returns, and the reload below
				// then shows that set.
				set = v.Value;
				UpdateSetParameters();
			}
		}

		/// <summary>
		/// change access point
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="ManualMode"></param>
		/// <param name="Automatic"></param>
		void SelectAccessPoint(string name, bool ManualMode, bool Automatic)
		{
			// This overload handles a user's pick. The parameterless SelectAccessPoint only loads
			// a stored choice into the gallery.
			AccessPointNotFound = false;
			// In manual mode, the typed name is also copied into AccessPointName so the device
			// receives it as the network name.
			ActiveSettings.AccessPointManualMode = ManualMode;
			if (ActiveSettings.AccessPointManualMode)
			{
				// The stored manual name is put back into the text box and used as the network
				// name at once. For example, choosing the manual entry with the stored name "lab"
				// makes AccessPointName "lab".
				textBoxApManual.Text = ActiveSettings.AccessPointManualName;
				ActiveSettings.AccessPointName = ActiveSettings.AccessPointManualName;
				galleryAccessPoint.HeaderText = ManualAPName;
				galleryAccessPoint.Text = ManualAPName;
			}
			else
			{
				// A scanned SSID is stored as is, and the stored manual name is left unchanged.
				ActiveSettings.AccessPointName = name;
			}
			// Shows or hides the manual name row for the new mode and clears the not-found
			// warning.
			UpdateControls();
		}

		/// <summary>
		/// access point changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void galleryAccessPoint_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
				return;
			// The values are strings: an SSID, or the empty string for the manual entry.
			var v = galleryAccessPoint.SelectedItem as GalleryValue<string>;
			if (v != null)
			{
				// The empty-string value marks the manual entry added by
				// PopulateAccessPointGallery.
				SelectAccessPoint(v.Value, v.Value == "", false);
			}
		}

		/// <summary>
		/// auth changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void galleryAuthType_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
				return;
			// The chosen type is stored at once in the active set.
			var v = galleryAuthType.SelectedItem as GalleryValue<WifiSecurityType>;
			if (v != null)
				ActiveSettings.SecurityType = v.Value;
		}

		/// <summary>
		/// ap manual changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxApManual_TextChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
				return;
			// The manual name is always stored, but AccessPointName follows it only while manual
			// mode is on.
			ActiveSettings.AccessPointManualName = textBoxApManual.Text;
			if (ActiveSettings.AccessPointManualMode)
				ActiveSettings.AccessPointName = textBoxApManual.Text;
		}

		/// <summary>
		/// ap password changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxAPPassword_TextChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
				return;
			// Each keystroke updates the active set's password.
			ActiveSettings.Password = textBoxAPPassword.Text;
		}

		/// <summary>
		/// change pass hide/show mode
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonReveal_Click(object sender, EventArgs e)
		{
			if (UpdatingControls)
				return;
			// Only the masking changes. The stored password stays the same.
			EyeEnabled = !EyeEnabled;
			UpdateControls();
		}

		/// <summary>
		/// connect to device and write new access point parameters
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonTryConnect_Click(object sender, EventArgs e)
		{
			// The result is shown through CheckError in UpdateControls rather than through the
			// return value. The guard stops the reselection from re-entering the change handlers.
			WriteAccessPointData(true);
			// The guard stays on during the reselection, and the finally block clears it even if
			// reselecting throws.
			try
			{
				UpdatingControls = true;
				SelectSettingsSet();
				UpdateSetParameters();
			}
			finally
			{
				UpdatingControls = false;
			}
		}

		/// <summary>
		/// rescan button clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonAPRefresh_Click(object sender, System.EventArgs e)
		{
			// A refresh rebuilds the list. Afterwards the stored name is looked up again, which
			// may raise or clear the not-found warning.
			PopulateAccessPointGallery(ScanEnabled);
			// ScanEnabled is initialized to true and never changed in this code, so each refresh
			// rescans the hardware, which takes about 1 s per interface.
			UpdateSetParameters();
		}

		/// <summary>
		/// Save parameters in case of OK
		/// </summary>
		void SaveParameters()
		{
			//update target parameters
			if (set == WifiSettingsSet.Device)
			{
				// With Device active, the values read from or written to the device become the
				// result. With Default active, edits are already in wifiSettings.
				NetPars.wifiSettings = NetPars.wifiSettingsDevice.Clone() as WifiSettings;
			}
		}

		/// <summary>
		/// OK button clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OKButton_Click(object sender, EventArgs e)
		{
			// Cancel skips this, because buttonCancel only sets DialogResult.
			SaveParameters();
			// The result is set before Close, so ShowDialog returns OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Fill sets gallery
		/// </summary>
		void PopulateSetsGallery()
		{
			// The previous flag value is restored rather than cleared. Inside Setup the guard
			// therefore stays on after this method returns.
			bool wasUpdating = UpdatingControls;
			try
			{
				UpdatingControls = true;

				SetsSource.Populate
				(
					() =>
					{
						// Default is added first and Device second.
						SetsSource.Add(new GalleryValue<WifiSettingsSet>(WifiSettingsSet.Default, @"_Default", null, null, null, GalleryValueFlags.Enabled));
						SetsSource.Add(new GalleryValue<WifiSettingsSet>(WifiSettingsSet.Device, @"_Device memory", null, null, null, GalleryValueFlags.Enabled));
					}, true
				);
			}
			finally
			{
				UpdatingControls = wasUpdating;
			}
		}

		/// <summary>
		/// Populate access poforms
		/// </summary>
		/// <param name="ScanHardwareAccessPointsEnabled"></param>
		void PopulateAccessPointGallery(bool ScanHardwareAccessPointsEnabled)
		{
			bool wasUpdating = UpdatingControls;
			try
			{
				UpdatingControls = true;

				AccessPointSelectorSource.Populate
				(
					() =>
					{
						// The scan runs inside the populate callback, so the list is filled only
						// after every interface has been scanned.
						List<string> hwAPList = new List<string>();

						if (ScanHardwareAccessPointsEnabled)
						{
							var hap = GetAccessPointList();
							hwAPList.AddRange(hap);
						}

						//manual mode
						//tag value set to empty string
						AccessPointSelectorSource.Add(new GalleryValue<string>("", ManualAPName, Properties.Resources.Wifi_16, null, null, GalleryValueFlags.Enabled));
						// Duplicate SSIDs, from several interfaces or networks, are all added.
						// SelectAccessPoint then matches the first one.
						for (int i = 0; i < hwAPList.Count; i++)
						{
							//tag contains same value
							AccessPointSelectorSource.Add(new GalleryValue<string>(hwAPList[i], hwAPList[i], Properties.Resources.Wifi_16, null, null, GalleryValueFlags.Enabled));
						}
					}, true
				);
			}
			finally
			{
				UpdatingControls = wasUpdating;
			}
		}

		/// <summary>
		/// Populate secturity types
		/// </summary>
		void PopulateAuthGallery()
		{
			bool wasUpdating = UpdatingControls;
			try
			{
				UpdatingControls = true;

				SecTypeSource.Populate
				(
					() =>
					{
						// The shown text differs from the enum name. For example, WPA is listed as
						// "WPA1/WPA2".
						SecTypeSource.Add(new GalleryValue<WifiSecurityType>(WifiSecurityType.OpenSystem, @"_Opn", null, null, null, GalleryValueFlags.Enabled));
						SecTypeSource.Add(new GalleryValue<WifiSecurityType>(WifiSecurityType.SharedKey, @"WEP", null, null, null, GalleryValueFlags.Enabled));
						SecTypeSource.Add(new GalleryValue<WifiSecurityType>(WifiSecurityType.WPA, @"WPA1/WPA2", null, null, null, GalleryValueFlags.Enabled));
						SecTypeSource.Add(new GalleryValue<WifiSecurityType>(WifiSecurityType.WPA2, @"WPA2", null, null, null, GalleryValueFlags.Enabled));
					}, true
				);
			}
			finally
			{
				UpdatingControls = wasUpdating;
			}
		}

		/// <summary>
		/// Open device and read access point source as DEVICE
		/// </summary>
		void InitialReadAccessPointData()
		{

			// Reset before each read so that a failed read does not leave stale availability.
			IsDeviceDataAvailable = false;

			// Without a device description, both device flags stay false. The set selector and the
			// write button stay disabled.
			if (devDesc is null)
				return;

			DeviceInput d = new DeviceInput();
			try
			{
				// A device that opens but whose protocol is not IWifiConnectable leaves
				// IsDeviceAccessible false.
				if (d.Open(devDesc))
				{
					//check protocol
					if (d.Protocol is IWifiConnectable icon)
					{
						IsDeviceAccessible = true;

						//try read
						WifiSettings deviceSettings = null;
						// deviceSettings starts as null and is expected to be filled when the call
						// returns true. The clone keeps the dialog's copy apart from the
						// protocol's object.
						bool ok = icon.ReadAccessPointData(ref deviceSettings);
						if (ok)
						{
							NetPars.wifiSettingsDevice = deviceSettings.Clone() as WifiSettings;
							// A set read from the device is always treated as a name picked from
							// the list, not as a manual entry.
							NetPars.wifiSettingsDevice.AccessPointManualMode = false;
							// When the read fails, wifiSettingsDevice keeps the empty WifiSettings
							// that Setup assigned.
							IsDeviceDataAvailable = true;
						}
					}
				}
			}
			finally
			{
				// The device is closed on every path, including when reading throws.
				if (d.IsOpened)
					d.Close(true); //try to stop device
			}
		}

		/// <summary>
		/// Add LOG string
		/// </summary>
		/// <param name="LogStr"></param>
		void ConnectLog(string LogStr)
		{
			// Progress text replaces any earlier result. UpdateControls later overwrites it with
			// the mapped result.
			labelConnectResult.Visible = true;
			labelConnectResult.Text = LogStr;
			labelConnectResult.DefaultSmallImage = null;
			labelConnectResult.ForeColor = Color.Blue;
			// Refresh paints the label at once, because the caller blocks the UI thread between
			// log steps.
			labelConnectResult.Refresh();
		}

		/// <summary>
		/// Write access point parameters to device
		/// </summary>
		bool WriteAccessPointData(bool CheckEnabled)
		{
			// With no device, CheckError is left as it was and nothing is shown.
			if (devDesc is null)
				return false;

			// This is reset before the device is opened. If the open fails or the protocol is not
			// IWifiConnectable, the result stays UnknownError and false is returned.
			CheckError = ConnectionCheckError.UnknownError;

			DeviceInput d = new DeviceInput();
			try
			{
				// Both the application-wide and the form's cursor are set, and both are restored
				// in the finally block.
				Application.UseWaitCursor = true;
				Cursor = Cursors.WaitCursor;

				ConnectLog(@"Opening device...");
				if (d.Open(devDesc))
				{
					if (d.Protocol is IWifiConnectable icon)
					{
						ConnectLog(@"Writting data...");
						// The active set is sent, whether that is Default or Device.
						bool ok = icon.WriteAccessPointData(ActiveSettings);
						if (ok)
						{
							// After a successful write the written values become the device copy
							// and the Device set becomes active. Callers then reselect the set so
							// the gallery follows.
							NetPars.wifiSettingsDevice = ActiveSettings.Clone() as WifiSettings;
							// Callers reselect the set gallery after this, so the gallery follows
							// the new value.
							set = WifiSettingsSet.Device;
							IsDeviceDataAvailable = true;

							if (CheckEnabled)
							{

								ConnectLog(@"Waiting...");
								// The device gets 2 s after the write before the first check. The
								// form does not repaint during these sleeps, which is why
								// ConnectLog forces a Refresh.
								Thread.Sleep(2000);
								// The starting value is always replaced, because the loop reads
								// the status at least once.
								int cry = 0xff;
								int attempt = 0;
								// Bit 0x80 in the status ends polling early. Otherwise the check
								// is retried up to 10 times, 200 ms apart. Worst case before the
								// switch is about 2000 + 9 × 200 + 200 = 4000 ms, plus the time
								// the check calls take, all on the UI thread.
								while (true)
								{
									// Attempts are numbered from 1 in the log, so the text runs
									// from "Attempt #1" to "#10".
									ConnectLog(@"Checking connect... Attempt #" + (attempt + 1));
									cry = icon.CheckAccessPointData();
									// For example, 0x81 has bit 0x80 set and stops polling at
									// once, while 2 does not and polling goes on.
									if ((cry & 0x80) > 0)
									{
										break;
									}
									attempt++;
									if (attempt >= 10)
									{
										break;
									}
									// The sleep comes after the attempt count is checked, so the
									// tenth attempt is not followed by a 200 ms wait.
									Thread.Sleep(200);
								}

								// Another 200 ms pause before the status is mapped, matching the
								// 200 ms in the worst-case sum above.
								ConnectLog(@"Processing result...");
								Thread.Sleep(200);

								// If all 10 attempts pass without bit 0x80, cry holds the last
								// status read. For example, 2 maps to NoAnswer and any other
								// unlisted value maps to OtherUnknownError. Both 0 and 0x80 count
								// as success.
								switch (cry)
								{
									case 0:
										CheckError = ConnectionCheckError.OK;
										break;
									case 0x80:
										CheckError = ConnectionCheckError.OK;
										break;
									case 2:
										CheckError = ConnectionCheckError.NoAnswer;
										break;
									case 3:
										CheckError = ConnectionCheckError.SendError;
										break;
									case 0x81:
										CheckError = ConnectionCheckError.AccessPointNotFound;
										break;
									case 0x82:
										CheckError = ConnectionCheckError.Aborted;
										break;
									case 0x83:
										CheckError = ConnectionCheckError.TimeOut;
										break;
									case 0x84:
										CheckError = ConnectionCheckError.Rejected;
										break;
									case 0x85:
										CheckError = ConnectionCheckError.AuthFailure;
										break;
									case 0x86:
										CheckError = ConnectionCheckError.AttemptError;
										break;
									default:
										CheckError = ConnectionCheckError.OtherUnknownError;
										break;
								}
							}

							return true;
						}
						else
						{
							// The device opened and accepted the call but reported failure. The
							// method then falls through to return false.
							CheckError = ConnectionCheckError.WriteError;
						}
					}
				}
			}
			finally
			{
				// The device is closed and the wait cursor is cleared on every path, including the
				// early return true.
				if (d.IsOpened)
					d.Close(true);//try to stop device, error is possible
				Application.UseWaitCursor = false;
				Cursor = Cursors.Default;
			}
			// Reached when the device fails to open, the protocol is not IWifiConnectable, or the
			// write fails.
			return false;
		}

		/// <summary>
		/// Scan for available wifi networks
		/// </summary>
		/// <returns></returns>
		List<string> GetAccessPointList()
		{

			// When no interfaces are found, the list comes back empty and the gallery then holds
			// only the manual entry.
			List<string> retVal = new List<string>();

			global::Hardware.Wlan.WlanClient client = new global::Hardware.Wlan.WlanClient();

			// A null interface collection is treated like no adapters.
			if (client.Interfaces != null)
			{
				foreach (global::Hardware.Wlan.WlanClient.WlanInterface wlanIface in client.Interfaces)
				{
					wlanIface.Scan();
					// The list is read 1 s after Scan is requested on each interface, so scanning
					// takes about 1 s per interface.
					System.Threading.Thread.Sleep(1000);
					global::Hardware.Wlan.Wlan.WlanAvailableNetwork[] networks = wlanIface.GetAvailableNetworkList(0);
					int i = 0;
					foreach (global::Hardware.Wlan.Wlan.WlanAvailableNetwork network in networks)
					{
						string ssid = global::Hardware.Wlan.Wlan.GetStringForSSID(network.dot11Ssid);
						// i restarts at 0 for each interface and is used only in this console
						// line.
						System.Console.WriteLine(i.ToString() + " Found WEP network with SSID {0}.", ssid);
						i++;
						// Entries whose SSID converts to null or empty are skipped.
						if (!string.IsNullOrEmpty(ssid))
							retVal.Add(ssid);
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container before the base form disposes the controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Wires all event handlers. The constructor and Setup then override several of the
		/// designer values set here.
		/// </summary>
		void InitializeComponent()
		{
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.gallerySets = new Ralvidor.EEG9.Controls.TextDropDownGallery();
			this.labelHeader = new Elegant.Ui.Label();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.buttonParameters = new Elegant.Ui.Button();
			this.buttonOK = new Elegant.Ui.Button();
			this.buttonCancel = new Elegant.Ui.Button();
			this.separatorAccessPointParameters = new Elegant.Ui.Separator();
			this.tableLayoutPanelAP = new System.Windows.Forms.TableLayoutPanel();
			this.labelAPWarning = new Elegant.Ui.Label();
			this.buttonWriteToDevice = new Elegant.Ui.Button();
			this.galleryAuthType = new Ralvidor.EEG9.Controls.TextDropDownGallery();
			this.labelAuthType = new Elegant.Ui.Label();
			this.buttonReveal = new Elegant.Ui.ToggleButton();
			this.textBoxAPPassword = new Elegant.Ui.TextBox();
			this.labelAPPassword = new Elegant.Ui.Label();
			this.textBoxApManual = new Elegant.Ui.TextBox();
			this.labelAPManual = new Elegant.Ui.Label();
			this.labelAccessPoint = new Elegant.Ui.Label();
			this.galleryAccessPoint = new Ralvidor.EEG9.Controls.TextDropDownGallery();
			this.buttonAPRefresh = new Elegant.Ui.Button();
			this.labelConnectResult = new Elegant.Ui.Label();
			this.separator1 = new Elegant.Ui.Separator();
			this.panelMain = new Elegant.Ui.Panel();
			this.tableLayoutMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gallerySets)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gallerySets.Popup)).BeginInit();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.tableLayoutPanelAP.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryAuthType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAuthType.Popup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAccessPoint)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAccessPoint.Popup)).BeginInit();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutMain.ColumnCount = 1;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.Controls.Add(this.gallerySets, 0, 2);
			this.tableLayoutMain.Controls.Add(this.labelHeader, 0, 0);
			this.tableLayoutMain.Controls.Add(this.tableLayoutPanelButtons, 0, 5);
			this.tableLayoutMain.Controls.Add(this.separatorAccessPointParameters, 0, 3);
			this.tableLayoutMain.Controls.Add(this.tableLayoutPanelAP, 0, 4);
			this.tableLayoutMain.Controls.Add(this.separator1, 0, 1);
			this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.RowCount = 6;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.Size = new System.Drawing.Size(442, 444);
			this.tableLayoutMain.TabIndex = 54;
			// 
			// gallerySets
			// 
			this.gallerySets.AutoEllipsis = true;
			this.gallerySets.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.gallerySets.CustomOwnerDraw = true;
			this.gallerySets.DefaultPreferedSizeMode = true;
			this.gallerySets.Dock = System.Windows.Forms.DockStyle.Top;
			this.gallerySets.DrawHeaderFromSelected = false;
			this.gallerySets.ExpandButtonVisible = false;
			this.gallerySets.ExpandedLayout = false;
			this.gallerySets.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.gallerySets.HeaderText = "kukuk";
			this.gallerySets.Id = "43820496-e358-487a-8e94-8a5e0a8749ef";
			this.gallerySets.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.gallerySets.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.gallerySets.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.gallerySets.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.gallerySets.ItemCategoryFilterDropDownVisible = false;
			this.gallerySets.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DrawDropDownSmallImagesNotDropDownLargeImages;
			this.gallerySets.ItemHeight = 24;
			this.gallerySets.ItemWidth = 320;
			this.gallerySets.Location = new System.Drawing.Point(28, 72);
			this.gallerySets.Margin = new System.Windows.Forms.Padding(28, 3, 14, 14);
			this.gallerySets.Name = "gallerySets";
			this.gallerySets.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.gallerySets.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomSizeToContent;
			this.gallerySets.Popup.RedirectKeyboardInputToChild = false;
			this.gallerySets.Popup.Size = new System.Drawing.Size(100, 100);
			this.gallerySets.PopupMaximumItemsInRowCount = 1;
			this.gallerySets.PopupMinimumItemsInRowCount = 1;
			this.gallerySets.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.ResizeToContent;
			this.gallerySets.ScaleBounds = false;
			this.gallerySets.ScaleItemsBounds = true;
			this.gallerySets.Size = new System.Drawing.Size(400, 23);
			this.gallerySets.TabIndex = 61;
			this.gallerySets.Text = "-";
			this.gallerySets.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.gallerySets.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.gallerySets.UseMnemonic = false;
			this.gallerySets.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.gallerySets_SelectedItemChanged);
			// 
			// labelHeader
			// 
			this.labelHeader.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelHeader.ImageToTextSpace = 11;
			this.labelHeader.Location = new System.Drawing.Point(0, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelHeader.Size = new System.Drawing.Size(442, 42);
			this.labelHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.AppIcon_32)});
			this.labelHeader.TabIndex = 1;
			this.labelHeader.Text = "_Device wifi settings";
			this.labelHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelHeader.UseVisualThemeForForeground = false;
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelButtons.ColumnCount = 3;
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonParameters, 0, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 411);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(428, 33);
			this.tableLayoutPanelButtons.TabIndex = 5;
			// 
			// buttonParameters
			// 
			this.buttonParameters.Id = "8f54e4ac-21bf-46a1-af7d-25488d443c2a";
			this.buttonParameters.Location = new System.Drawing.Point(21, 0);
			this.buttonParameters.Margin = new System.Windows.Forms.Padding(21, 0, 0, 0);
			this.buttonParameters.Name = "buttonParameters";
			this.buttonParameters.Size = new System.Drawing.Size(114, 23);
			this.buttonParameters.TabIndex = 0;
			this.buttonParameters.Text = "_Parameters";
			this.buttonParameters.Visible = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonOK.Id = "63fcd7eb-1291-4a64-885c-85a0a8ff83b1";
			this.buttonOK.Location = new System.Drawing.Point(269, 0);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(7, 0, 0, 14);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(76, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "_OK";
			this.buttonOK.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonCancel.Id = "ddf129ee-6f00-4886-b63e-893d03c72084";
			this.buttonCancel.Location = new System.Drawing.Point(352, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 14);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(76, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "_Cancel";
			// 
			// separatorAccessPointParameters
			// 
			this.separatorAccessPointParameters.AutoSize = false;
			this.separatorAccessPointParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorAccessPointParameters.Id = "e3eb407d-0947-4707-b8b8-0ce1115fe125";
			this.separatorAccessPointParameters.Location = new System.Drawing.Point(14, 109);
			this.separatorAccessPointParameters.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorAccessPointParameters.Name = "separatorAccessPointParameters";
			this.separatorAccessPointParameters.Size = new System.Drawing.Size(414, 20);
			this.separatorAccessPointParameters.TabIndex = 46;
			this.separatorAccessPointParameters.Text = "_Access Point Settings";
			// 
			// tableLayoutPanelAP
			// 
			this.tableLayoutPanelAP.AutoSize = true;
			this.tableLayoutPanelAP.ColumnCount = 3;
			this.tableLayoutPanelAP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelAP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelAP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelAP.Controls.Add(this.labelAPWarning, 1, 1);
			this.tableLayoutPanelAP.Controls.Add(this.buttonWriteToDevice, 1, 5);
			this.tableLayoutPanelAP.Controls.Add(this.galleryAuthType, 1, 4);
			this.tableLayoutPanelAP.Controls.Add(this.labelAuthType, 0, 4);
			this.tableLayoutPanelAP.Controls.Add(this.buttonReveal, 2, 3);
			this.tableLayoutPanelAP.Controls.Add(this.textBoxAPPassword, 1, 3);
			this.tableLayoutPanelAP.Controls.Add(this.labelAPPassword, 0, 3);
			this.tableLayoutPanelAP.Controls.Add(this.textBoxApManual, 1, 2);
			this.tableLayoutPanelAP.Controls.Add(this.labelAPManual, 0, 2);
			this.tableLayoutPanelAP.Controls.Add(this.labelAccessPoint, 0, 0);
			this.tableLayoutPanelAP.Controls.Add(this.galleryAccessPoint, 1, 0);
			this.tableLayoutPanelAP.Controls.Add(this.buttonAPRefresh, 2, 0);
			this.tableLayoutPanelAP.Controls.Add(this.labelConnectResult, 1, 6);
			this.tableLayoutPanelAP.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanelAP.Location = new System.Drawing.Point(28, 136);
			this.tableLayoutPanelAP.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.tableLayoutPanelAP.Name = "tableLayoutPanelAP";
			this.tableLayoutPanelAP.RowCount = 7;
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelAP.Size = new System.Drawing.Size(400, 223);
			this.tableLayoutPanelAP.TabIndex = 60;
			// 
			// labelAPWarning
			// 
			this.labelAPWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelAPWarning.AutoSize = false;
			this.tableLayoutPanelAP.SetColumnSpan(this.labelAPWarning, 2);
			this.labelAPWarning.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelAPWarning.ForeColor = System.Drawing.Color.Red;
			this.labelAPWarning.Location = new System.Drawing.Point(114, 35);
			this.labelAPWarning.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.labelAPWarning.Name = "labelAPWarning";
			this.labelAPWarning.Size = new System.Drawing.Size(286, 18);
			this.labelAPWarning.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Sign_Error)});
			this.labelAPWarning.TabIndex = 56;
			this.labelAPWarning.Text = "#$%@#$%@$#%@#$%@#$%#%@#$%@$%@#$%@%@#$%@#$%@#$%@#$%@#$%";
			this.labelAPWarning.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelAPWarning.UseVisualThemeForBackground = false;
			this.labelAPWarning.UseVisualThemeForForeground = false;
			// 
			// buttonWriteToDevice
			// 
			this.tableLayoutPanelAP.SetColumnSpan(this.buttonWriteToDevice, 2);
			this.buttonWriteToDevice.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonWriteToDevice.Id = "a9257849-1cde-4719-bc75-a5ca70ac8d62";
			this.buttonWriteToDevice.Location = new System.Drawing.Point(114, 168);
			this.buttonWriteToDevice.Margin = new System.Windows.Forms.Padding(7, 14, 0, 7);
			this.buttonWriteToDevice.Name = "buttonWriteToDevice";
			this.buttonWriteToDevice.Size = new System.Drawing.Size(286, 23);
			this.buttonWriteToDevice.TabIndex = 0;
			this.buttonWriteToDevice.Text = "_Write Settings to Device";
			this.buttonWriteToDevice.Click += new System.EventHandler(this.buttonTryConnect_Click);
			// 
			// galleryAuthType
			// 
			this.galleryAuthType.AutoEllipsis = true;
			this.galleryAuthType.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.tableLayoutPanelAP.SetColumnSpan(this.galleryAuthType, 2);
			this.galleryAuthType.CustomOwnerDraw = true;
			this.galleryAuthType.DefaultPreferedSizeMode = true;
			this.galleryAuthType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryAuthType.DrawHeaderFromSelected = false;
			this.galleryAuthType.ExpandButtonVisible = false;
			this.galleryAuthType.ExpandedLayout = false;
			this.galleryAuthType.HeaderText = null;
			this.galleryAuthType.Id = "0f87783d-84ff-475e-ae59-dab8b26ace1d";
			this.galleryAuthType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryAuthType.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryAuthType.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryAuthType.ItemCategoryFilterDropDownVisible = false;
			this.galleryAuthType.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DrawDropDownSmallImagesNotDropDownLargeImages;
			this.galleryAuthType.ItemHeight = 24;
			this.galleryAuthType.ItemWidth = 320;
			this.galleryAuthType.Location = new System.Drawing.Point(114, 125);
			this.galleryAuthType.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.galleryAuthType.Name = "galleryAuthType";
			this.galleryAuthType.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryAuthType.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomSizeToContent;
			this.galleryAuthType.Popup.RedirectKeyboardInputToChild = false;
			this.galleryAuthType.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryAuthType.PopupMaximumItemsInRowCount = 1;
			this.galleryAuthType.PopupMinimumItemsInRowCount = 1;
			this.galleryAuthType.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.ResizeToContent;
			this.galleryAuthType.ScaleBounds = false;
			this.galleryAuthType.ScaleItemsBounds = true;
			this.galleryAuthType.Size = new System.Drawing.Size(286, 22);
			this.galleryAuthType.TabIndex = 8;
			this.galleryAuthType.Text = "gallery";
			this.galleryAuthType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryAuthType.UseMnemonic = false;
			this.galleryAuthType.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryAuthType_SelectedItemChanged);
			// 
			// labelAuthType
			// 
			this.labelAuthType.AutoSize = false;
			this.labelAuthType.Location = new System.Drawing.Point(0, 125);
			this.labelAuthType.Name = "labelAuthType";
			this.labelAuthType.Size = new System.Drawing.Size(107, 18);
			this.labelAuthType.TabIndex = 7;
			this.labelAuthType.Text = "_Security Type:";
			this.labelAuthType.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonReveal
			// 
			this.buttonReveal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReveal.Id = "e4cb8515-8512-4e04-b525-9248db63de0e";
			this.buttonReveal.Location = new System.Drawing.Point(372, 90);
			this.buttonReveal.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.buttonReveal.Name = "buttonReveal";
			this.buttonReveal.Size = new System.Drawing.Size(28, 28);
			this.buttonReveal.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.eye_16)});
			this.buttonReveal.TabIndex = 9;
			this.buttonReveal.Click += new System.EventHandler(this.buttonReveal_Click);
			// 
			// textBoxAPPassword
			// 
			this.textBoxAPPassword.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBoxAPPassword.Id = "5a84464c-ad9e-4392-aeda-611f093c76b4";
			this.textBoxAPPassword.Location = new System.Drawing.Point(114, 93);
			this.textBoxAPPassword.Margin = new System.Windows.Forms.Padding(7, 3, 0, 3);
			this.textBoxAPPassword.Name = "textBoxAPPassword";
			this.textBoxAPPassword.Size = new System.Drawing.Size(251, 23);
			this.textBoxAPPassword.TabIndex = 2;
			this.textBoxAPPassword.Text = "66456456";
			this.textBoxAPPassword.TextEditorWidth = 349;
			this.textBoxAPPassword.TextChanged += new System.EventHandler(this.textBoxAPPassword_TextChanged);
			// 
			// labelAPPassword
			// 
			this.labelAPPassword.AutoSize = false;
			this.labelAPPassword.Location = new System.Drawing.Point(0, 90);
			this.labelAPPassword.Name = "labelAPPassword";
			this.labelAPPassword.Size = new System.Drawing.Size(107, 18);
			this.labelAPPassword.TabIndex = 6;
			this.labelAPPassword.Text = "_Password:";
			this.labelAPPassword.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxApManual
			// 
			this.tableLayoutPanelAP.SetColumnSpan(this.textBoxApManual, 2);
			this.textBoxApManual.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBoxApManual.Id = "895d1e3e-e077-47ca-a290-1da9ba5a456d";
			this.textBoxApManual.Location = new System.Drawing.Point(114, 60);
			this.textBoxApManual.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.textBoxApManual.Name = "textBoxApManual";
			this.textBoxApManual.Size = new System.Drawing.Size(286, 23);
			this.textBoxApManual.TabIndex = 1;
			this.textBoxApManual.TextEditorWidth = 384;
			this.textBoxApManual.TextChanged += new System.EventHandler(this.textBoxApManual_TextChanged);
			// 
			// labelAPManual
			// 
			this.labelAPManual.AutoSize = false;
			this.labelAPManual.Location = new System.Drawing.Point(0, 60);
			this.labelAPManual.Name = "labelAPManual";
			this.labelAPManual.Size = new System.Drawing.Size(107, 18);
			this.labelAPManual.TabIndex = 4;
			this.labelAPManual.Text = "_Manual name:";
			this.labelAPManual.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelAccessPoint
			// 
			this.labelAccessPoint.AutoSize = false;
			this.labelAccessPoint.Location = new System.Drawing.Point(0, 4);
			this.labelAccessPoint.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.labelAccessPoint.Name = "labelAccessPoint";
			this.labelAccessPoint.Size = new System.Drawing.Size(107, 18);
			this.labelAccessPoint.TabIndex = 4;
			this.labelAccessPoint.Text = "_Access point:";
			this.labelAccessPoint.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// galleryAccessPoint
			// 
			this.galleryAccessPoint.AutoEllipsis = true;
			this.galleryAccessPoint.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryAccessPoint.CustomOwnerDraw = true;
			this.galleryAccessPoint.DefaultPreferedSizeMode = true;
			this.galleryAccessPoint.Dock = System.Windows.Forms.DockStyle.Top;
			this.galleryAccessPoint.DrawHeaderFromSelected = false;
			this.galleryAccessPoint.ExpandButtonVisible = false;
			this.galleryAccessPoint.ExpandedLayout = false;
			this.galleryAccessPoint.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.galleryAccessPoint.HeaderText = "kukuk";
			this.galleryAccessPoint.Id = "1e04593f-84ac-4ecb-bd37-45c90337517f";
			this.galleryAccessPoint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryAccessPoint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.galleryAccessPoint.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryAccessPoint.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryAccessPoint.ItemCategoryFilterDropDownVisible = false;
			this.galleryAccessPoint.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DrawDropDownSmallImagesNotDropDownLargeImages;
			this.galleryAccessPoint.ItemHeight = 24;
			this.galleryAccessPoint.ItemWidth = 320;
			this.galleryAccessPoint.Location = new System.Drawing.Point(114, 3);
			this.galleryAccessPoint.Margin = new System.Windows.Forms.Padding(7, 3, 0, 3);
			this.galleryAccessPoint.Name = "galleryAccessPoint";
			this.galleryAccessPoint.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryAccessPoint.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomSizeToContent;
			this.galleryAccessPoint.Popup.RedirectKeyboardInputToChild = false;
			this.galleryAccessPoint.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryAccessPoint.PopupMaximumItemsInRowCount = 1;
			this.galleryAccessPoint.PopupMinimumItemsInRowCount = 1;
			this.galleryAccessPoint.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.ResizeToContent;
			this.galleryAccessPoint.ScaleBounds = false;
			this.galleryAccessPoint.ScaleItemsBounds = true;
			this.galleryAccessPoint.Size = new System.Drawing.Size(251, 23);
			this.galleryAccessPoint.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Spectrum_SQRAmplitude_16)});
			this.galleryAccessPoint.TabIndex = 8;
			this.galleryAccessPoint.Text = "kukuk";
			this.galleryAccessPoint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryAccessPoint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.galleryAccessPoint.UseMnemonic = false;
			this.galleryAccessPoint.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryAccessPoint_SelectedItemChanged);
			// 
			// buttonAPRefresh
			// 
			this.buttonAPRefresh.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonAPRefresh.Id = "034e873a-a9ce-47fb-bf2f-c76024113969";
			this.buttonAPRefresh.Location = new System.Drawing.Point(372, 0);
			this.buttonAPRefresh.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.buttonAPRefresh.Name = "buttonAPRefresh";
			this.buttonAPRefresh.Size = new System.Drawing.Size(28, 28);
			this.buttonAPRefresh.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.HardwareRescan_16)});
			this.buttonAPRefresh.TabIndex = 9;
			this.buttonAPRefresh.Click += new System.EventHandler(this.buttonAPRefresh_Click);
			// 
			// labelConnectResult
			// 
			this.labelConnectResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelConnectResult.AutoSize = false;
			this.labelConnectResult.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelConnectResult.ForeColor = System.Drawing.Color.Red;
			this.labelConnectResult.Location = new System.Drawing.Point(114, 198);
			this.labelConnectResult.Margin = new System.Windows.Forms.Padding(7, 0, 0, 7);
			this.labelConnectResult.Name = "labelConnectResult";
			this.labelConnectResult.Size = new System.Drawing.Size(251, 18);
			this.labelConnectResult.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Sign_Error)});
			this.labelConnectResult.TabIndex = 56;
			this.labelConnectResult.Text = "#$%@#$%@$#%@#$%@#$%#%@#$%@$%@#$%@%@#$%@#$%@#$%@#$%@#$%";
			this.labelConnectResult.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelConnectResult.UseVisualThemeForBackground = false;
			this.labelConnectResult.UseVisualThemeForForeground = false;
			// 
			// separator1
			// 
			this.separator1.AutoSize = false;
			this.separator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separator1.Id = "8ffd2c1a-9c29-482e-afff-27a7e3c97a16";
			this.separator1.Location = new System.Drawing.Point(14, 42);
			this.separator1.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(414, 20);
			this.separator1.TabIndex = 46;
			this.separator1.Text = "_Active settings set";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.tableLayoutMain);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(442, 444);
			this.panelMain.TabIndex = 55;
			this.panelMain.Text = "panel2";
			// 
			// WifiSettingsDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(442, 444);
			this.Controls.Add(this.panelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WifiSettingsDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "_Netowork Parameters";
			this.Shown += new System.EventHandler(this.WifiSettingsDlg_Shown);
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gallerySets.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gallerySets)).EndInit();
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.tableLayoutPanelAP.ResumeLayout(false);
			this.tableLayoutPanelAP.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryAuthType.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAuthType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAccessPoint.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryAccessPoint)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// connection test result
		/// </summary>
		private enum ConnectionCheckError
		{
			/// <summary>
			/// No test was made yet
			/// </summary>
			NotChecked = 0,
			/// <summary>
			/// The numbers here are only this dialog's own codes. The device status bytes are
			/// mapped to them in WriteAccessPointData.
			/// </summary>
			UnknownError = 1,
			/// <summary>
			/// Mapped from device status 0x81.
			/// </summary>
			AccessPointNotFound = 2,
			Aborted = 3,
			TimeOut = 4,
			Rejected = 5,
			AuthFailure = 6,
			AttemptError = 7,
			/// <summary>
			/// Used for any device status that the switch in WriteAccessPointData does not list.
			/// </summary>
			OtherUnknownError = 8,
			/// <summary>
			/// write error
			/// </summary>
			WriteError = 9,
			/// <summary>
			/// send error
			/// </summary>
			SendError = 10,
			/// <summary>
			/// No answer
			/// </summary>
			NoAnswer = 11,
			/// <summary>
			/// Mapped from status 0 or 0x80. It is the only value drawn with the OK sign and the
			/// normal text color.
			/// </summary>
			OK = 12
		}
	}
}
