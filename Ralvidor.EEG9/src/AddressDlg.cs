/*
 * Edits the manual LAN device address on a private clone of the network settings. Setup loads and
 * validates the stored address and refreshes the warning label. The OK handler validates the typed
 * text again through SaveParameters and closes with DialogResult.OK only when the shared error
 * field is NoError. Setup must run before the dialog is shown or ResultNetPars is read, because
 * NetPars is unset until then.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Parameters;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Dialog that edits a copy of the network settings; the caller reads the result through
	/// ResultNetPars only after OK.
	/// </summary>
	public class AddressDlg : Form
	{
		/// <summary>
		/// Result of the latest ValidateIPAddress call. Setup and SaveParameters write it;
		/// UpdateControls picks the warning text from it, and the OK handler refuses to close
		/// unless it is NoError.
		/// </summary>
		private IPAddressParseError error;

		private AddressDialogOptions Mode;

		private bool IsDeviceAccessible;

		private bool IsDeviceDataAvailable;

		private DeviceDescription devDesc;

		private NetworkParameters NetPars;

		/// <summary>
		/// Set only while Setup refreshes the controls. The finally block clears it even if
		/// UpdateControls throws.
		/// </summary>
		private bool UpdatingControls;

		/// <summary>
		/// Keeps ScaleFormDpi to a single run per dialog instance, however often TuneView runs.
		/// </summary>
		private bool scaled;

		private IContainer components;

		private Elegant.Ui.MaskedTextBox textBoxAddress;

		private Elegant.Ui.TextBox textBoxPassword;

		private Elegant.Ui.Label labelPassword;

		private Elegant.Ui.TextBox textBoxUserName;

		private Elegant.Ui.Label labelUser;

		private Elegant.Ui.Label labelIPWarning;

		private TableLayoutPanel tableLayoutMain;

		private Elegant.Ui.Label labelHeader;

		private Elegant.Ui.Panel panelMain;

		private TableLayoutPanel tableLayoutPanelButtons;

		private Elegant.Ui.Button buttonParameters;

		private Elegant.Ui.Button buttonCancel;

		internal Elegant.Ui.Button buttonOK;

		private Elegant.Ui.Separator separatorIP;

		private Elegant.Ui.Separator separatorCredentials;

		private FlowLayoutPanel flowLayoutPanelCredentials;

		private Elegant.Ui.Label labelCredentialsWarning;

		private Elegant.Ui.Separator separator1;

		public string User
		{
			get;
			private set;
		}

		public string Password
		{
			get;
			private set;
		}

		public AddressDlg()
		{
			this.InitializeComponent();
			// The designer leaves this label visible with placeholder text. Hiding it here keeps
			// it off until UpdateControls has a real message to show.
			this.labelIPWarning.Visible = false;
			base.CancelButton = this.buttonCancel;
			base.AcceptButton = this.buttonOK;
			this.textBoxAddress.Mask = "000.000.000.000";
			this.textBoxUserName.MaxLength = 128;
			this.textBoxPassword.MaxLength = 128;
			// Starting at NoError means an UpdateControls call before Setup shows no warning.
			this.error = IPAddressParseError.NoError;
			base.ShowInTaskbar = false;
		}

		public NetworkParameters ResultNetPars
		{
			get
			{
				// Returns a fresh clone on each read, so callers cannot change the dialog's copy.
				return this.NetPars.Clone() as NetworkParameters;
			}
		}

		public bool Setup(NetworkParameters NetPars, AddressDialogOptions Mode, DeviceDescription devDesc)
		{
			// Works on a clone so Cancel leaves the caller's settings untouched.
			this.NetPars = (NetPars.Clone() as NetworkParameters);
			this.Mode = Mode;
			this.devDesc = devDesc;
			this.textBoxAddress.Text = NetPars.LastManualLANDeviceAddress;
			// Only the parse error is kept here; the text box already holds the raw stored
			// address.
			DeviceDescriptionDepository.ValidateIPAddress(NetPars.LastManualLANDeviceAddress, false, ref this.error);
			try
			{
				// Passing false hides the length error, so an address that was never fully entered
				// shows no warning on opening.
				this.UpdatingControls = true;
				base.SuspendLayout();
				this.UpdateControls(false);
				// Height is set inside the suspended layout so the form lays out once at this
				// size.
				base.Height = 400;
			}
			finally
			{
				this.UpdatingControls = false;
				base.ResumeLayout();
			}
			// Runs after the layout is resumed; the DPI scaling inside it happens only on the
			// first call, because the scaled flag stops a second call from scaling again.
			this.TuneView();
			return true;
		}

		private void TuneView()
		{
			if (!this.scaled)
			{
				SizingAndSpacing.ScaleFormDpi(this);
				this.scaled = true;
			}
			this.Localize();
			this.ResizeControls();
		}

		private void Localize()
		{
			this.labelHeader.Text = Strings.AddressDlg_Caption;
			this.separatorIP.Text = Strings.AddressDlg_Parameters;
			this.textBoxAddress.LabelText = Strings.AddressDlg_EditIP_Text;
			this.textBoxAddress.ScreenTip.Text = Strings.AddressDlg_EditIP_Tip;
			this.buttonOK.Text = CommonStrings.Common_OK;
			this.buttonCancel.Text = CommonStrings.Common_Cancel;
		}

		private void ResizeControls()
		{
		}

		private void SaveParameters()
		{
			// The stored address is the validated string, not the raw masked text, and the error
			// field is refreshed for the warning below.
			string text = DeviceDescriptionDepository.ValidateIPAddress(this.textBoxAddress.Text, false, ref this.error);
			this.NetPars.LastManualLANDeviceAddress = text;
			// True makes an incomplete address show its warning after OK as well.
			this.UpdateControls(true);
		}

		/// <summary>
		/// An invalid entry still overwrites the clone's address, but the dialog stays open with
		/// the warning shown. Cancel then discards the clone, so the caller's object never sees the
		/// change.
		/// </summary>
		private void OKButton_Click(object sender, EventArgs e)
		{
			this.SaveParameters();
			// For example, a LengthError after SaveParameters shows the not-defined message,
			// because SaveParameters passes true, and then returns here without closing.
			if (this.error != IPAddressParseError.NoError)
			{
				return;
			}
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		/// <summary>
		/// Maps the error field to a warning message. Only LengthError depends on the flag; every
		/// other error is always shown.
		/// </summary>
		private void UpdateControls(bool ShowIncompleteError)
		{
			string value = "";
			switch (this.error)
			{
			case IPAddressParseError.LengthError:
				if (ShowIncompleteError)
				{
					value = Strings.AddressDlg_Error_NotDefined;
				}
				break;
			case IPAddressParseError.InvalidCharacterError:
			case IPAddressParseError.PartInvalidCharacter:
				value = Strings.AddressDlg_Error_InvalidChar;
				break;
			case IPAddressParseError.NoNumbersError:
				value = Strings.AddressDlg_Error_PartNotDefined;
				break;
			case IPAddressParseError.InvalidValueError:
			case IPAddressParseError.PartOutOfRange:
				// For example, PartOutOfRange gives the part-not-defined text followed by "
				// [0...255]".
				value = string.Format("{0} {1}", Strings.AddressDlg_Error_PartNotDefined, "[0...255]");
				break;
			case IPAddressParseError.NoError:
				break;
			}
			// An empty message, as with NoError or a hidden length error, hides the warning label.
			if (!string.IsNullOrEmpty(value))
			{
				this.labelIPWarning.Text = value;
				this.labelIPWarning.Visible = true;
				return;
			}
			this.labelIPWarning.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is released here; base.Dispose handles the
			// form and its controls.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a 12-row single-column table. Row 10, which holds the IP warning, takes all spare
		/// height at 100 percent, and the button strip is docked to the bottom. The credentials
		/// section starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxPassword = new Elegant.Ui.TextBox();
			this.labelPassword = new Elegant.Ui.Label();
			this.labelUser = new Elegant.Ui.Label();
			this.textBoxUserName = new Elegant.Ui.TextBox();
			this.textBoxAddress = new Elegant.Ui.MaskedTextBox();
			this.labelIPWarning = new Elegant.Ui.Label();
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.separatorCredentials = new Elegant.Ui.Separator();
			this.labelHeader = new Elegant.Ui.Label();
			this.flowLayoutPanelCredentials = new System.Windows.Forms.FlowLayoutPanel();
			this.labelCredentialsWarning = new Elegant.Ui.Label();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.buttonParameters = new Elegant.Ui.Button();
			this.buttonOK = new Elegant.Ui.Button();
			this.buttonCancel = new Elegant.Ui.Button();
			this.separatorIP = new Elegant.Ui.Separator();
			this.separator1 = new Elegant.Ui.Separator();
			this.panelMain = new Elegant.Ui.Panel();
			this.tableLayoutMain.SuspendLayout();
			this.flowLayoutPanelCredentials.SuspendLayout();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPassword.Id = "f6810c0b-0433-45b8-a56b-fbefe4dab3ba";
			this.textBoxPassword.Location = new System.Drawing.Point(188, 27);
			this.textBoxPassword.Margin = new System.Windows.Forms.Padding(7, 0, 0, 4);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '●';
			this.textBoxPassword.Size = new System.Drawing.Size(181, 23);
			this.textBoxPassword.TabIndex = 2;
			this.textBoxPassword.TextEditorWidth = 175;
			this.textBoxPassword.UseSystemPasswordChar = true;
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = false;
			this.labelPassword.Location = new System.Drawing.Point(22, 27);
			this.labelPassword.Margin = new System.Windows.Forms.Padding(22, 0, 0, 0);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(159, 18);
			this.labelPassword.TabIndex = 6;
			this.labelPassword.Text = "______Password:_____";
			this.labelPassword.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelUser
			// 
			this.labelUser.AutoSize = false;
			this.labelUser.Location = new System.Drawing.Point(22, 0);
			this.labelUser.Margin = new System.Windows.Forms.Padding(22, 0, 0, 0);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new System.Drawing.Size(159, 18);
			this.labelUser.TabIndex = 4;
			this.labelUser.Text = "____User:____";
			this.labelUser.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxUserName
			// 
			this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanelCredentials.SetFlowBreak(this.textBoxUserName, true);
			this.textBoxUserName.Id = "06558f1b-2a7a-42af-9a67-631176537dee";
			this.textBoxUserName.Location = new System.Drawing.Point(188, 0);
			this.textBoxUserName.Margin = new System.Windows.Forms.Padding(7, 0, 0, 4);
			this.textBoxUserName.Name = "textBoxUserName";
			this.textBoxUserName.Size = new System.Drawing.Size(174, 23);
			this.textBoxUserName.TabIndex = 1;
			this.textBoxUserName.TextEditorWidth = 168;
			// 
			// textBoxAddress
			// 
			this.textBoxAddress.Culture = new System.Globalization.CultureInfo("");
			this.textBoxAddress.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.textBoxAddress.Id = "0d1208ff-7168-41c6-8d72-8c48f29555f6";
			this.textBoxAddress.LabelText = "_LAN IP Address: ";
			this.textBoxAddress.Location = new System.Drawing.Point(28, 216);
			this.textBoxAddress.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
			this.textBoxAddress.Name = "textBoxAddress";
			this.textBoxAddress.Size = new System.Drawing.Size(297, 23);
			this.textBoxAddress.TabIndex = 0;
			this.textBoxAddress.Text = "192.168.0.1";
			this.textBoxAddress.TextEditorWidth = 241;
			// 
			// labelIPWarning
			// 
			this.labelIPWarning.AutoSize = false;
			this.labelIPWarning.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelIPWarning.ForeColor = System.Drawing.Color.Red;
			this.labelIPWarning.Location = new System.Drawing.Point(41, 246);
			this.labelIPWarning.Margin = new System.Windows.Forms.Padding(41, 0, 21, 21);
			this.labelIPWarning.Name = "labelIPWarning";
			this.labelIPWarning.Size = new System.Drawing.Size(306, 1);
			this.labelIPWarning.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Error)});
			this.labelIPWarning.TabIndex = 56;
			this.labelIPWarning.Text = "#$%@#$%@$#%@#$%@#$%#%@#$%@$%@#$%@%@#$%@#$%@#$%@#$%@#$%";
			this.labelIPWarning.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelIPWarning.UseVisualThemeForBackground = false;
			this.labelIPWarning.UseVisualThemeForForeground = false;
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutMain.ColumnCount = 1;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.Controls.Add(this.separatorCredentials, 0, 5);
			this.tableLayoutMain.Controls.Add(this.labelHeader, 0, 0);
			this.tableLayoutMain.Controls.Add(this.flowLayoutPanelCredentials, 0, 7);
			this.tableLayoutMain.Controls.Add(this.tableLayoutPanelButtons, 0, 11);
			this.tableLayoutMain.Controls.Add(this.separatorIP, 0, 8);
			this.tableLayoutMain.Controls.Add(this.textBoxAddress, 0, 9);
			this.tableLayoutMain.Controls.Add(this.labelIPWarning, 0, 10);
			this.tableLayoutMain.Controls.Add(this.separator1, 0, 1);
			this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.RowCount = 12;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.Size = new System.Drawing.Size(442, 593);
			this.tableLayoutMain.TabIndex = 54;
			// 
			// separatorCredentials
			// 
			this.separatorCredentials.AutoSize = false;
			this.separatorCredentials.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorCredentials.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorCredentials.Id = "d72bddb7-ec7a-4a03-bcc7-c02c261df509";
			this.separatorCredentials.Location = new System.Drawing.Point(14, 69);
			this.separatorCredentials.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorCredentials.Name = "separatorCredentials";
			this.separatorCredentials.Size = new System.Drawing.Size(414, 20);
			this.separatorCredentials.TabIndex = 46;
			this.separatorCredentials.Text = "_Credentials";
			this.separatorCredentials.Visible = false;
			// 
			// labelHeader
			// 
			this.labelHeader.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
			this.labelHeader.ImageToTextSpace = 11;
			this.labelHeader.Location = new System.Drawing.Point(0, 0);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelHeader.Size = new System.Drawing.Size(442, 42);
			this.labelHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.AppIcon_32)});
			this.labelHeader.TabIndex = 1;
			this.labelHeader.Text = "_Device connect";
			this.labelHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelHeader.UseVisualThemeForForeground = false;
			// 
			// flowLayoutPanelCredentials
			// 
			this.flowLayoutPanelCredentials.AutoSize = true;
			this.flowLayoutPanelCredentials.Controls.Add(this.labelUser);
			this.flowLayoutPanelCredentials.Controls.Add(this.textBoxUserName);
			this.flowLayoutPanelCredentials.Controls.Add(this.labelPassword);
			this.flowLayoutPanelCredentials.Controls.Add(this.textBoxPassword);
			this.flowLayoutPanelCredentials.Controls.Add(this.labelCredentialsWarning);
			this.flowLayoutPanelCredentials.Location = new System.Drawing.Point(28, 96);
			this.flowLayoutPanelCredentials.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.flowLayoutPanelCredentials.Name = "flowLayoutPanelCredentials";
			this.flowLayoutPanelCredentials.Size = new System.Drawing.Size(369, 79);
			this.flowLayoutPanelCredentials.TabIndex = 59;
			this.flowLayoutPanelCredentials.Visible = false;
			// 
			// labelCredentialsWarning
			// 
			this.labelCredentialsWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.labelCredentialsWarning.AutoSize = false;
			this.labelCredentialsWarning.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCredentialsWarning.ForeColor = System.Drawing.Color.Red;
			this.labelCredentialsWarning.Location = new System.Drawing.Point(0, 54);
			this.labelCredentialsWarning.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelCredentialsWarning.Name = "labelCredentialsWarning";
			this.labelCredentialsWarning.Size = new System.Drawing.Size(274, 18);
			this.labelCredentialsWarning.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Error)});
			this.labelCredentialsWarning.TabIndex = 56;
			this.labelCredentialsWarning.Text = "#$%@#$%@$#%@#$%@#$%#%@#$%@$%@#$%@%@#$%@#$%@#$%@#$%@#$%";
			this.labelCredentialsWarning.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelCredentialsWarning.UseVisualThemeForBackground = false;
			this.labelCredentialsWarning.UseVisualThemeForForeground = false;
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
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 560);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(428, 33);
			this.tableLayoutPanelButtons.TabIndex = 5;
			// 
			// buttonParameters
			// 
			this.buttonParameters.Id = "bdf43c92-af3f-47c7-9ae7-2715bee9b572";
			this.buttonParameters.Location = new System.Drawing.Point(21, 0);
			this.buttonParameters.Margin = new System.Windows.Forms.Padding(21, 0, 0, 0);
			this.buttonParameters.Name = "buttonParameters";
			this.buttonParameters.Size = new System.Drawing.Size(176, 23);
			this.buttonParameters.TabIndex = 0;
			this.buttonParameters.Text = "_Parameters";
			this.buttonParameters.Visible = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonOK.Id = "5303d1c0-04a8-476b-b906-f39730ca601e";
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
			this.buttonCancel.Id = "d8d59602-bf70-4b1e-992c-e491dd270bcc";
			this.buttonCancel.Location = new System.Drawing.Point(352, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 14);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(76, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "_Cancel";
			// 
			// separatorIP
			// 
			this.separatorIP.AutoSize = false;
			this.separatorIP.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorIP.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorIP.Id = "8c189121-8241-41e4-a4cb-6219bd09e86d";
			this.separatorIP.Location = new System.Drawing.Point(14, 189);
			this.separatorIP.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorIP.Name = "separatorIP";
			this.separatorIP.Size = new System.Drawing.Size(414, 20);
			this.separatorIP.TabIndex = 45;
			this.separatorIP.Text = "_Device params";
			// 
			// separator1
			// 
			this.separator1.AutoSize = false;
			this.separator1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separator1.Id = "12e03e58-6303-4cd1-9f81-7eb8b67a396b";
			this.separator1.Location = new System.Drawing.Point(14, 42);
			this.separator1.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separator1.Name = "separator1";
			this.separator1.Size = new System.Drawing.Size(414, 20);
			this.separator1.TabIndex = 46;
			this.separator1.Text = "_Access Point Parameters";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.tableLayoutMain);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(442, 593);
			this.panelMain.TabIndex = 55;
			this.panelMain.Text = "panel2";
			// 
			// AddressDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(442, 593);
			this.Controls.Add(this.panelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddressDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EEG Studio";
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.flowLayoutPanelCredentials.ResumeLayout(false);
			this.flowLayoutPanelCredentials.PerformLayout();
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
