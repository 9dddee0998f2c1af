/*
 * Shows a modal form where the user picks license activation by code or by key file, checks the
 * input as it changes, and writes the choices into an ActivationParams object that the caller
 * reads after the form closes. UpdateControls rebuilds every control's state from the Mode, Code
 * and File values in that object. The text-change, radio and browse handlers change those values
 * and, except for the text handler, call UpdateControls again. When the form is shown modally,
 * Activate and Reset both close it with OK, and only Reset also sets NeedReset.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Protection;
using Button=Elegant.Ui.Button;
using Label=Elegant.Ui.Label;
using MaskedTextBox=Elegant.Ui.MaskedTextBox;
using RadioButton=Elegant.Ui.RadioButton;
using TextBox=Elegant.Ui.TextBox;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// 	Вызов диалога активации.
	/// 	Позволяет программно выставить параметры активации:
	/// 	код или файл.
	/// 	Внимание! При этом неизбежно измениться внутреннее состояние лицензии
	/// </summary>
	internal class ActivationParams
	{
		/// <summary>
		/// These defaults start the dialog in code mode with no code and no file chosen. The dialog
		/// writes its results back into this shared object.
		/// </summary>
		public bool NeedReset = false;
		public string Code = "";
		public string File = "";
		public LicenseMode Mode = LicenseMode.Code;
	}

	/// <summary>
	/// 	Диалог активации программы.
	/// 	Позволяет осуществлять активацию программы
	/// 	по коду активации или файлу. Внимание! При
	/// 	нажатии на кнопку "Отмена" возможно нарушение
	/// 	внутреннего состояния лицензии!
	/// </summary>
	public class ActivationDialog : Form
	{
		/// <summary>
		/// This object comes from the caller and is the dialog's only output. Handlers change it in
		/// place while the form is open, so a Cancel can still leave an edited Code, File or Mode
		/// behind.
		/// </summary>
		private readonly ActivationParams activationParams;

		private IContainer components;
		private TableLayoutPanel tableLayoutPanelRadios;
		private RadioButton radioButtonLicenseCode;
		private RadioButton radioButtonLicenseFile;
		internal MaskedTextBox textBoxLicenseCode;
		private Button buttonBrowseLicenseFile;
		private TextBox textBoxLicenseFile;
		private TableLayoutPanel tableLayoutPanelMain;
		private Label labelMainTitle;
		private TableLayoutPanel tableLayoutPanelButtons;
		internal Button buttonActivate;
		private Button buttonCancel;
		internal Button buttonReset;
		private Separator separatorParameters;
		private Label labelRequiresInternet;

		internal ActivationDialog(ActivationParams pars)
		{
			InitializeComponent();
            // The label is hidden here and never shown again. UpdateControls only toggles its
            // Enabled state.
            labelRequiresInternet.Visible = false;
			// activationParams must be assigned before UpdateControls runs, because UpdateControls
			// reads it to set up every control.
			activationParams = pars;
			BackColor = Skin.GetPanelBackColor();

			// Reset also closes the dialog with OK, so the caller has to check NeedReset to tell a
			// reset from an activation. The Click handler runs before the dialog closes, so
			// NeedReset is already set by then.
			buttonActivate.DialogResult = DialogResult.OK;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonReset.DialogResult = DialogResult.OK;

			TuneView();
			UpdateControls();

			// This is subscribed only after UpdateControls has set the radio states, so the
			// constructor does not fire it. Inside the handler, UpdateControls sets Checked again
			// to the same value.
			radioButtonLicenseCode.CheckedChanged += radioButtonLicenseCode_CheckedChanged;
			// Focus starts on Cancel, so pressing Enter right away does not activate.
			buttonCancel.Select();
		}

		///<summary>
		///	Настройка внешнего вида
		///</summary>
		private void TuneView()
		{
			tableLayoutPanelMain.BackColor = Color.Transparent;
			tableLayoutPanelRadios.BackColor = Color.Transparent;
			BackColor = Skin.GetPanelBackColor();
			// Localize runs before ResizeControls, so the label is sized to its final translated
			// text rather than to the designer text.
			Localize();
			ResizeControls();
		}

		internal void Localize()
		{
			// Replaces every designer placeholder text, the ones starting with "_", with localized
			// strings.
			Text = Strings.Licence_ActivationDialog_Caption;

			separatorParameters.Text = Strings.Licence_ActivationDialog_separatorParameters_Test;
			labelMainTitle.Text = Strings.Licence_ActivationDialog_labelMainTitle_Text;

			buttonActivate.Text = Strings.Licence_ActivationDialog_buttonActivate_Text;
			buttonActivate.ScreenTip.Text = Strings.Licence_ActivationDialog_buttonActivate_Tip;

			buttonCancel.Text = CommonStrings.Common_Cancel;
			buttonCancel.ScreenTip.Text = Strings.ApplicationOptionsDlg_buttonCancel_Tip;

			radioButtonLicenseCode.Text = Strings.Licence_ActivationDialog_RadioButtonLicenseCode_Text;
			radioButtonLicenseFile.Text = Strings.Licence_ActivationDialog_RadioButtonLicenseFile_Text;

			// The chained assignment gives the text box and its radio button the same tip.
			textBoxLicenseCode.ScreenTip.Text = radioButtonLicenseCode.ScreenTip.Text = Strings.Licence_ActivationDialog_RadioButtonLicenseCode_Tip;
			textBoxLicenseFile.ScreenTip.Text = radioButtonLicenseFile.ScreenTip.Text = Strings.Licence_ActivationDialog_RadioButtonLicenseFile_Tip;
            labelRequiresInternet.Text = Strings.Licence_ActivationDialog_labelInternetRequired_Text;
			buttonReset.Text = Strings.Licence_ActivationDialog_buttonReset_Text;
			buttonReset.ScreenTip.Text = Strings.Licence_ActivationDialog_buttonReset_Tip;
			buttonBrowseLicenseFile.ScreenTip.Text = Strings.Licence_ActivationDialog_buttonSelectFile_Tip;
		}

		/// <summary>
		///	Устанавливает размер самых громоздких элементов контрола
		/// под размер текста
		/// </summary>
		private void ResizeControls()
		{
			SizingAndSpacing.SetLabelWidth(labelRequiresInternet, true);
		}

		#region Event handlers

		/// <summary>
		/// The mask's dashes are stripped, so a full entry of 24 characters checks as 20
		/// characters. An invalid entry disables Activate but leaves the last valid code in
		/// activationParams.Code.
		/// </summary>
		private void textBoxLicenseCode_TextChanged(object sender, EventArgs e)
		{
			// Подстраховываемся и удаляем ранее не стертые "-"
			// Обрезаем пробелы
			string code = textBoxLicenseCode.Text.Replace("-", "").Trim();

			bool valid = Protector.IsValidLicenseCode(code);
			buttonActivate.Enabled = valid;
			if (valid)
			{
				// Only codes that pass the check are stored, so Code is either the initial empty
				// string or a code that was valid when entered.
				activationParams.Code = code;
			}
		}

		private void buttonLicenseFile_Click(object sender, EventArgs e)
		{
			// The filter allows only *.key files to be picked.
			var dlg = new OpenFileDialog
			{
				Title = Strings.Licence_FileDlg_Title,
				Filter = String.Format("{0} (*.key)|*.key", Strings.Licence_FileDlg_Filter_Key)
			};
			DialogResult res = dlg.ShowDialog();
			// A cancelled file dialog keeps the previously chosen path.
			if (res == DialogResult.OK)
			{
				// Calling UpdateControls here runs the File.Exists check, so Activate is enabled
				// only if the chosen path exists at this moment.
				activationParams.File = dlg.FileName;
				UpdateControls();
			}
		}

		private void radioButtonLicenseCode_CheckedChanged(object sender, EventArgs e)
		{
			// Only the code radio is handled, so Mode becomes File whenever that radio is
			// unchecked. The file radio's own handler does nothing.
			activationParams.Mode = radioButtonLicenseCode.Checked ? LicenseMode.Code : LicenseMode.File;
			UpdateControls();
		}

		private void radioButtonLicenseFile_CheckedChanged(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// 	Обновление т.на.
		/// </summary>
		private void UpdateControls()
		{
            // Starting at false means a Mode other than Code or File leaves Activate disabled.
            bool valid = false;
			textBoxLicenseCode.Enabled = activationParams.Mode == LicenseMode.Code;
			textBoxLicenseFile.Enabled = activationParams.Mode == LicenseMode.File;
			buttonBrowseLicenseFile.Enabled = activationParams.Mode == LicenseMode.File;

			radioButtonLicenseCode.Checked = activationParams.Mode == LicenseMode.Code;
			radioButtonLicenseFile.Checked = activationParams.Mode == LicenseMode.File;
            labelRequiresInternet.Enabled = activationParams.Mode == LicenseMode.Code;

			// Assigning Text raises TextChanged, which validates the code again and may store it
			// again.
			textBoxLicenseCode.Text = activationParams.Code;
			textBoxLicenseFile.Text = activationParams.File;
			// File mode counts as valid only if the file exists at the moment of this update. It
			// is not checked again later.
			if (activationParams.Mode == LicenseMode.Code)
				valid = Protector.IsValidLicenseCode(activationParams.Code);
			else if (activationParams.Mode == LicenseMode.File)
				valid = File.Exists(activationParams.File);
			// This overrides the Enabled value set by textBoxLicenseCode_TextChanged, which runs
			// during the Text assignment above and judges only the code. Without this line, a
			// valid stored code could enable Activate in File mode even when no file exists.
			buttonActivate.Enabled = valid;
		}
		#endregion

		private void buttonReset_Click(object sender, EventArgs e)
		{
			// Nothing in the dialog sets NeedReset back to false, so once Reset is clicked the
			// flag stays true even if the user then cancels.
			activationParams.NeedReset = true;
		}

		private void SaveParameters()
		{
		}

		private void buttonActivate_Click(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null here and the null
			// check is what keeps this call from failing.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a two-row layout: the option grid on top and the Reset, Activate and Cancel
		/// buttons below. In the grid, the code box spans both columns on row 3 and the file box
		/// shares row 6 with the browse button. The tinted panel colours set here are replaced with
		/// Transparent by TuneView, and the "_" texts are replaced by Localize. Layout is suspended
		/// while the controls are added and resumed at the end, so the panels are measured only
		/// once.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanelRadios = new TableLayoutPanel();
			this.textBoxLicenseFile = new TextBox();
			this.radioButtonLicenseCode = new RadioButton();
			this.textBoxLicenseCode = new MaskedTextBox();
			this.radioButtonLicenseFile = new RadioButton();
			this.buttonBrowseLicenseFile = new Button();
			this.separatorParameters = new Separator();
			this.labelMainTitle = new Label();
			this.labelRequiresInternet = new Label();
			this.tableLayoutPanelMain = new TableLayoutPanel();
			this.tableLayoutPanelButtons = new TableLayoutPanel();
			this.buttonActivate = new Button();
			this.buttonCancel = new Button();
			this.buttonReset = new Button();
			this.tableLayoutPanelRadios.SuspendLayout();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelRadios
			// 
			this.tableLayoutPanelRadios.AutoSize = true;
			this.tableLayoutPanelRadios.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelRadios.BackColor = Color.FromArgb(255, 192, 192);
			this.tableLayoutPanelRadios.ColumnCount = 2;
			this.tableLayoutPanelRadios.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelRadios.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelRadios.Controls.Add(this.textBoxLicenseFile, 0, 6);
			this.tableLayoutPanelRadios.Controls.Add(this.radioButtonLicenseCode, 0, 2);
			this.tableLayoutPanelRadios.Controls.Add(this.textBoxLicenseCode, 0, 3);
			this.tableLayoutPanelRadios.Controls.Add(this.radioButtonLicenseFile, 0, 5);
			this.tableLayoutPanelRadios.Controls.Add(this.buttonBrowseLicenseFile, 1, 6);
			this.tableLayoutPanelRadios.Controls.Add(this.separatorParameters, 0, 0);
			this.tableLayoutPanelRadios.Controls.Add(this.labelMainTitle, 0, 1);
			this.tableLayoutPanelRadios.Controls.Add(this.labelRequiresInternet, 0, 4);
			this.tableLayoutPanelRadios.Dock = DockStyle.Fill;
			this.tableLayoutPanelRadios.Font = new Font("Segoe UI", 9F);
			this.tableLayoutPanelRadios.Location = new Point(0, 0);
			this.tableLayoutPanelRadios.Margin = new Padding(0, 0, 0, 14);
			this.tableLayoutPanelRadios.Name = "tableLayoutPanelRadios";
			this.tableLayoutPanelRadios.RowCount = 8;
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanelRadios.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelRadios.Size = new Size(469, 308);
			this.tableLayoutPanelRadios.TabIndex = 1;
			// 
			// textBoxLicenseFile
			// 
			this.textBoxLicenseFile.Dock = DockStyle.Fill;
			this.textBoxLicenseFile.Id = "9f14ce45-d8ce-4a7c-b0fb-93d1d7de0951";
			this.textBoxLicenseFile.Location = new Point(50, 211);
			this.textBoxLicenseFile.Margin = new Padding(50, 0, 7, 14);
			this.textBoxLicenseFile.MaxLength = 128;
			this.textBoxLicenseFile.Name = "textBoxLicenseFile";
			this.textBoxLicenseFile.ReadOnly = true;
			this.textBoxLicenseFile.Size = new Size(376, 23);
			this.textBoxLicenseFile.TabIndex = 90;
			this.textBoxLicenseFile.TextEditorWidth = 806;
			// 
			// radioButtonLicenseCode
			// 
			this.radioButtonLicenseCode.Checked = true;
			this.radioButtonLicenseCode.Dock = DockStyle.Top;
			this.radioButtonLicenseCode.Id = "5eb6ee98-9941-4f29-a27f-5778562f3ccb";
			this.radioButtonLicenseCode.Location = new Point(28, 87);
			this.radioButtonLicenseCode.Margin = new Padding(28, 0, 14, 4);
			this.radioButtonLicenseCode.Name = "radioButtonLicenseCode";
			this.radioButtonLicenseCode.RadioGroupName = "_LicensesRadioGroup";
			this.radioButtonLicenseCode.Size = new Size(391, 21);
			this.radioButtonLicenseCode.TabIndex = 60;
			this.radioButtonLicenseCode.Text = "_Enter license code";
			// 
			// textBoxLicenseCode
			// 
			this.tableLayoutPanelRadios.SetColumnSpan(this.textBoxLicenseCode, 2);
			this.textBoxLicenseCode.Dock = DockStyle.Fill;
			this.textBoxLicenseCode.Id = "9b839e31-9bbe-4310-afea-e805c6d6c024";
			this.textBoxLicenseCode.Location = new Point(50, 112);
			this.textBoxLicenseCode.Margin = new Padding(50, 0, 14, 7);
			this.textBoxLicenseCode.Mask = "AAAA-AAAA-AAAA-AAAA-AAAA";
			this.textBoxLicenseCode.Name = "textBoxLicenseCode";
			this.textBoxLicenseCode.Size = new Size(405, 23);
			this.textBoxLicenseCode.TabIndex = 70;
			this.textBoxLicenseCode.TextEditorWidth = 821;
			this.textBoxLicenseCode.TextChanged += new EventHandler(this.textBoxLicenseCode_TextChanged);
			// 
			// radioButtonLicenseFile
			// 
			this.radioButtonLicenseFile.Dock = DockStyle.Top;
			this.radioButtonLicenseFile.Id = "dc58182e-2c0e-40da-8201-18f044267ac1";
			this.radioButtonLicenseFile.Location = new Point(28, 186);
			this.radioButtonLicenseFile.Margin = new Padding(28, 0, 14, 4);
			this.radioButtonLicenseFile.Name = "radioButtonLicenseFile";
			this.radioButtonLicenseFile.RadioGroupName = "_LicensesRadioGroup";
			this.radioButtonLicenseFile.Size = new Size(391, 21);
			this.radioButtonLicenseFile.TabIndex = 80;
			this.radioButtonLicenseFile.Text = "_Specify the license file";
			this.radioButtonLicenseFile.CheckedChanged += new EventHandler(this.radioButtonLicenseFile_CheckedChanged);
			// 
			// buttonBrowseLicenseFile
			// 
			this.buttonBrowseLicenseFile.BackColor = SystemColors.Desktop;
			this.buttonBrowseLicenseFile.Id = "0343cf2d-e5d0-43a8-85fc-c29bbdd36489";
			this.buttonBrowseLicenseFile.Location = new Point(433, 211);
			this.buttonBrowseLicenseFile.Margin = new Padding(0, 0, 14, 0);
			this.buttonBrowseLicenseFile.Name = "buttonBrowseLicenseFile";
			this.buttonBrowseLicenseFile.Size = new Size(22, 20);
			this.buttonBrowseLicenseFile.TabIndex = 95;
			this.buttonBrowseLicenseFile.Text = "...";
			this.buttonBrowseLicenseFile.Click += new EventHandler(this.buttonLicenseFile_Click);
			// 
			// separatorParameters
			// 
			this.separatorParameters.AutoSize = false;
			this.tableLayoutPanelRadios.SetColumnSpan(this.separatorParameters, 2);
			this.separatorParameters.Dock = DockStyle.Fill;
			this.separatorParameters.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.separatorParameters.Id = "0d31c128-69c1-4ac2-8e26-4f147850a531";
			this.separatorParameters.Location = new Point(14, 7);
			this.separatorParameters.Margin = new Padding(14, 7, 14, 7);
			this.separatorParameters.Name = "separatorParameters";
			this.separatorParameters.Size = new Size(441, 22);
			this.separatorParameters.TabIndex = 108;
			this.separatorParameters.Text = "_Activation Options";
			// 
			// labelMainTitle
			// 
			this.labelMainTitle.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
			this.labelMainTitle.Location = new Point(28, 43);
			this.labelMainTitle.Margin = new Padding(28, 7, 0, 28);
			this.labelMainTitle.Name = "labelMainTitle";
			this.labelMainTitle.Size = new Size(279, 16);
			this.labelMainTitle.SmallImages.Images.AddRange(new ControlImage[] {
				new ControlImage("Normal", Properties.Resources.Sign_Info)});
			this.labelMainTitle.TabIndex = 107;
			this.labelMainTitle.Text = "_Select how you want to activate the program:";
			// 
			// labelRequiresInternet
			// 
			this.labelRequiresInternet.Font = new Font("Segoe UI", 9F);
			this.labelRequiresInternet.Location = new Point(50, 142);
			this.labelRequiresInternet.Margin = new Padding(50, 0, 14, 28);
			this.labelRequiresInternet.Name = "labelRequiresInternet";
			this.labelRequiresInternet.Size = new Size(184, 16);
			this.labelRequiresInternet.SmallImages.Images.AddRange(new ControlImage[] {
				new ControlImage("Normal", Properties.Resources.Sign_Warning)});
			this.labelRequiresInternet.TabIndex = 109;
			this.labelRequiresInternet.Text = "_ (requires internet connection)";
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.AutoSize = true;
			this.tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelMain.BackColor = Color.FromArgb(255, 255, 128);
			this.tableLayoutPanelMain.ColumnCount = 1;
			this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelRadios, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButtons, 0, 1);
			this.tableLayoutPanelMain.Dock = DockStyle.Fill;
			this.tableLayoutPanelMain.Location = new Point(0, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 2;
			this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelMain.Size = new Size(469, 355);
			this.tableLayoutPanelMain.TabIndex = 109;
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.AutoSize = true;
			this.tableLayoutPanelButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelButtons.BackColor = Color.Transparent;
			this.tableLayoutPanelButtons.ColumnCount = 3;
			this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonActivate, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonReset, 0, 0);
			this.tableLayoutPanelButtons.Dock = DockStyle.Fill;
			this.tableLayoutPanelButtons.Location = new Point(0, 322);
			this.tableLayoutPanelButtons.Margin = new Padding(0, 0, 14, 0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new RowStyle());
			this.tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
			this.tableLayoutPanelButtons.Size = new Size(455, 33);
			this.tableLayoutPanelButtons.TabIndex = 108;
			// 
			// buttonActivate
			// 
			this.buttonActivate.Font = new Font("Segoe UI", 9F);
			this.buttonActivate.Id = "19f685f5-d7b3-43c1-88dc-09c757578771";
			this.buttonActivate.Location = new Point(249, 0);
			this.buttonActivate.Margin = new Padding(7, 0, 0, 10);
			this.buttonActivate.Name = "buttonActivate";
			this.buttonActivate.Size = new Size(124, 23);
			this.buttonActivate.TabIndex = 20;
			this.buttonActivate.Text = "_Activate";
			this.buttonActivate.Click += new EventHandler(this.buttonActivate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Font = new Font("Segoe UI", 9F);
			this.buttonCancel.Id = "a7816056-b268-4d40-8e4b-3fd0ff65c4d6";
			this.buttonCancel.Location = new Point(380, 0);
			this.buttonCancel.Margin = new Padding(7, 0, 0, 10);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "_Cancel";
			// 
			// buttonReset
			// 
			this.buttonReset.Font = new Font("Segoe UI", 9F);
			this.buttonReset.Id = "2a387077-f657-467a-940a-edf8c47e3d82";
			this.buttonReset.Location = new Point(14, 0);
			this.buttonReset.Margin = new Padding(14, 0, 0, 10);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new Size(88, 23);
			this.buttonReset.TabIndex = 30;
			this.buttonReset.Text = "_Reset";
			this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
			// 
			// ActivationDialog
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.ClientSize = new Size(469, 355);
			this.Controls.Add(this.tableLayoutPanelMain);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationDialog";
			this.ShowInTaskbar = false;
			this.Text = "_Activation";
			this.tableLayoutPanelRadios.ResumeLayout(false);
			this.tableLayoutPanelRadios.PerformLayout();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
