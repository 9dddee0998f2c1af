using System.Windows.Forms;

using Ralvidor.CommonData;
using Strings=Ralvidor.EEG9.Properties.Strings;
using System;

namespace Ralvidor.EEG9
{
	partial class ApplicationOptionsDlg
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new Elegant.Ui.Button();
			this.buttonOK = new Elegant.Ui.Button();
			this.buttonApply = new Elegant.Ui.Button();
			this.buttonDefault = new Elegant.Ui.Button();
			this.flowLayoutPanelNavigationGroup = new System.Windows.Forms.FlowLayoutPanel();
			this.toggleButtonGeneral = new Elegant.Ui.ToggleButton();
			this.toggleButtonViewParams = new Elegant.Ui.ToggleButton();
			this.toggleButtonPrint = new Elegant.Ui.ToggleButton();
			this.pictureBoxPrintSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonHardware = new Elegant.Ui.ToggleButton();
			this.toggleButtonInputParameters = new Elegant.Ui.ToggleButton();
			this.toggleButtonVideo = new Elegant.Ui.ToggleButton();
			this.pictureBoxHardwarelSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonERPOptions = new Elegant.Ui.ToggleButton();
			this.toggleButtonERPTestEditor = new Elegant.Ui.ToggleButton();
			this.pictureBoxERPSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonCommutations = new Elegant.Ui.ToggleButton();
			this.toggleButtonMontages = new Elegant.Ui.ToggleButton();
			this.toggleButtonLabels = new Elegant.Ui.ToggleButton();
			this.toggleButtonStimulationPrograms = new Elegant.Ui.ToggleButton();
			this.toggleButtonSoundsLibrary = new Elegant.Ui.ToggleButton();
			this.toggleButtonFirsLibrary = new Elegant.Ui.ToggleButton();
			this.toggleButtonCalcPairs = new Elegant.Ui.ToggleButton();
			this.toggleButtonBandranges = new Elegant.Ui.ToggleButton();
			this.toggleButtonConclusionTemplate = new Elegant.Ui.ToggleButton();
			this.toggleButtonPlugins = new Elegant.Ui.ToggleButton();
			this.pictureBoxLibrariesSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonArtifacts = new Elegant.Ui.ToggleButton();
			this.toggleButtonSpectrum = new Elegant.Ui.ToggleButton();
			this.toggleButtonCorrelation = new Elegant.Ui.ToggleButton();
			this.toggleButtonIndex = new Elegant.Ui.ToggleButton();
			this.toggleButtonAmplitudeMaps = new Elegant.Ui.ToggleButton();
			this.pictureBoxProcessSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonLicenseKey = new Elegant.Ui.ToggleButton();
			this.pictureBoxLicenseSeparator = new Elegant.Ui.PictureBox();
			this.toggleButtonAboutProgram = new Elegant.Ui.ToggleButton();
			this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			this.labelHardwareResource = new Elegant.Ui.Label();
			this.panelContent = new System.Windows.Forms.Panel();
			this.panelCategories = new System.Windows.Forms.Panel();
			this.panelPageButtons = new Elegant.Ui.Panel();
			this.separatorPageButtons = new Elegant.Ui.Separator();
			this.flowLayoutPanelNavigationGroup.SuspendLayout();
			this.tableLayoutPanelButtons.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelCategories.SuspendLayout();
			this.panelPageButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonCancel.Id = "237e6676-12c2-4138-b06c-575546316698";
			this.buttonCancel.Location = new System.Drawing.Point(387, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(8, 0, 0, 13);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(86, 26);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonOK.Id = "248691f9-da88-4af3-b227-cf0613d9f1c9";
			this.buttonOK.Location = new System.Drawing.Point(293, 0);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(8, 0, 0, 13);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(86, 26);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			// 
			// buttonApply
			// 
			this.buttonApply.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonApply.Id = "97e5ce32-c476-41b6-91e9-b3548a8242a2";
			this.buttonApply.Location = new System.Drawing.Point(481, 0);
			this.buttonApply.Margin = new System.Windows.Forms.Padding(8, 0, 13, 13);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(86, 26);
			this.buttonApply.TabIndex = 2;
			this.buttonApply.Text = "Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonDefault
			// 
			this.buttonDefault.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonDefault.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.buttonDefault.Id = "7caccc65-dcc0-4550-a3ad-5e6bbb7e8f04";
			this.buttonDefault.Location = new System.Drawing.Point(8, 712);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(363, 26);
			this.buttonDefault.TabIndex = 2;
			this.buttonDefault.Text = "_Restore defaults";
			this.buttonDefault.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
			// 
			// flowLayoutPanelNavigationGroup
			// 
			this.flowLayoutPanelNavigationGroup.AutoScroll = true;
			this.flowLayoutPanelNavigationGroup.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanelNavigationGroup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonGeneral);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonViewParams);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonPrint);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxPrintSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonHardware);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonInputParameters);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonVideo);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxHardwarelSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonERPOptions);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonERPTestEditor);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxERPSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonCommutations);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonMontages);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonLabels);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonStimulationPrograms);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonSoundsLibrary);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonFirsLibrary);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonCalcPairs);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonBandranges);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonConclusionTemplate);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonPlugins);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxLibrariesSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonArtifacts);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonSpectrum);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonCorrelation);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonIndex);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonAmplitudeMaps);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxProcessSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonLicenseKey);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.pictureBoxLicenseSeparator);
			this.flowLayoutPanelNavigationGroup.Controls.Add(this.toggleButtonAboutProgram);
			this.flowLayoutPanelNavigationGroup.Dock = System.Windows.Forms.DockStyle.Left;
			this.flowLayoutPanelNavigationGroup.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelNavigationGroup.Location = new System.Drawing.Point(1, 1);
			this.flowLayoutPanelNavigationGroup.Margin = new System.Windows.Forms.Padding(1);
			this.flowLayoutPanelNavigationGroup.Name = "flowLayoutPanelNavigationGroup";
			this.flowLayoutPanelNavigationGroup.Size = new System.Drawing.Size(195, 681);
			this.flowLayoutPanelNavigationGroup.TabIndex = 2;
			this.flowLayoutPanelNavigationGroup.WrapContents = false;
			// 
			// toggleButtonGeneral
			// 
			this.toggleButtonGeneral.DescriptionText = "=";
			this.toggleButtonGeneral.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonGeneral.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonGeneral.Id = "8bfdcfac-0bbf-4b66-ac55-5f8cd780a993";
			this.toggleButtonGeneral.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonGeneral.ImageToTextSpace = 8;
			this.toggleButtonGeneral.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonGeneral.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonGeneral.Location = new System.Drawing.Point(1, 1);
			this.toggleButtonGeneral.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonGeneral.Name = "toggleButtonGeneral";
			this.toggleButtonGeneral.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonGeneral.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonGeneral.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonGeneral.TabIndex = 0;
			this.toggleButtonGeneral.Text = "_General";
			this.toggleButtonGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonGeneral.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonGeneral.Visible = false;
			this.toggleButtonGeneral.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonViewParams
			// 
			this.toggleButtonViewParams.DescriptionText = "=";
			this.toggleButtonViewParams.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonViewParams.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonViewParams.Id = "ec57e6cf-049d-4335-9c9d-2c6668f681e8";
			this.toggleButtonViewParams.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonViewParams.ImageToTextSpace = 8;
			this.toggleButtonViewParams.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonViewParams.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonViewParams.Location = new System.Drawing.Point(1, 29);
			this.toggleButtonViewParams.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonViewParams.Name = "toggleButtonViewParams";
			this.toggleButtonViewParams.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonViewParams.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonViewParams.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonViewParams.TabIndex = 3;
			this.toggleButtonViewParams.Text = "_Appearance";
			this.toggleButtonViewParams.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonViewParams.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonViewParams.Visible = false;
			this.toggleButtonViewParams.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonPrint
			// 
			this.toggleButtonPrint.DescriptionText = "=";
			this.toggleButtonPrint.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonPrint.Id = "1e4ca09d-30bf-4dcd-aa6b-14f9798a0295";
			this.toggleButtonPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonPrint.ImageToTextSpace = 8;
			this.toggleButtonPrint.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonPrint.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonPrint.Location = new System.Drawing.Point(1, 57);
			this.toggleButtonPrint.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonPrint.Name = "toggleButtonPrint";
			this.toggleButtonPrint.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonPrint.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonPrint.TabIndex = 4;
			this.toggleButtonPrint.Text = "_Print";
			this.toggleButtonPrint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonPrint.Visible = false;
			this.toggleButtonPrint.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxPrintSeparator
			// 
			this.pictureBoxPrintSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxPrintSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxPrintSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBoxPrintSeparator.Location = new System.Drawing.Point(5, 84);
			this.pictureBoxPrintSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxPrintSeparator.Name = "pictureBoxPrintSeparator";
			this.pictureBoxPrintSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxPrintSeparator.TabIndex = 19;
			this.pictureBoxPrintSeparator.TabStop = false;
			this.pictureBoxPrintSeparator.Text = "pictureBox1";
			this.pictureBoxPrintSeparator.Visible = false;
			// 
			// toggleButtonHardware
			// 
			this.toggleButtonHardware.DescriptionText = "=";
			this.toggleButtonHardware.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonHardware.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonHardware.Id = "6c8e66db-9e12-433f-9ee1-491d40b709ad";
			this.toggleButtonHardware.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonHardware.ImageToTextSpace = 8;
			this.toggleButtonHardware.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonHardware.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonHardware.Location = new System.Drawing.Point(1, 90);
			this.toggleButtonHardware.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonHardware.Name = "toggleButtonHardware";
			this.toggleButtonHardware.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonHardware.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonHardware.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonHardware.TabIndex = 28;
			this.toggleButtonHardware.Text = "_Hardware";
			this.toggleButtonHardware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonHardware.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonHardware.Visible = false;
			this.toggleButtonHardware.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonInputParameters
			// 
			this.toggleButtonInputParameters.DescriptionText = "=";
			this.toggleButtonInputParameters.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonInputParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonInputParameters.Id = "f109c7f1-e39f-4902-9d2f-737f6477aceb";
			this.toggleButtonInputParameters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonInputParameters.ImageToTextSpace = 8;
			this.toggleButtonInputParameters.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonInputParameters.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonInputParameters.Location = new System.Drawing.Point(1, 118);
			this.toggleButtonInputParameters.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonInputParameters.Name = "toggleButtonInputParameters";
			this.toggleButtonInputParameters.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonInputParameters.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonInputParameters.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonInputParameters.TabIndex = 2;
			this.toggleButtonInputParameters.Text = "_Input Settings";
			this.toggleButtonInputParameters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonInputParameters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonInputParameters.Visible = false;
			this.toggleButtonInputParameters.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonVideo
			// 
			this.toggleButtonVideo.DescriptionText = "=";
			this.toggleButtonVideo.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonVideo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonVideo.Id = "5aaeb5ab-c63e-4f1a-9aff-6428215d55ad";
			this.toggleButtonVideo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonVideo.ImageToTextSpace = 8;
			this.toggleButtonVideo.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonVideo.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonVideo.Location = new System.Drawing.Point(1, 146);
			this.toggleButtonVideo.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonVideo.Name = "toggleButtonVideo";
			this.toggleButtonVideo.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonVideo.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonVideo.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonVideo.TabIndex = 23;
			this.toggleButtonVideo.Text = "_Video";
			this.toggleButtonVideo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonVideo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonVideo.Visible = false;
			this.toggleButtonVideo.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxHardwarelSeparator
			// 
			this.pictureBoxHardwarelSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxHardwarelSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxHardwarelSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBoxHardwarelSeparator.Location = new System.Drawing.Point(5, 173);
			this.pictureBoxHardwarelSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxHardwarelSeparator.Name = "pictureBoxHardwarelSeparator";
			this.pictureBoxHardwarelSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxHardwarelSeparator.TabIndex = 26;
			this.pictureBoxHardwarelSeparator.TabStop = false;
			this.pictureBoxHardwarelSeparator.Text = "pictureBox1";
			// 
			// toggleButtonERPOptions
			// 
			this.toggleButtonERPOptions.DescriptionText = "=";
			this.toggleButtonERPOptions.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonERPOptions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonERPOptions.Id = "0bda3495-407b-48e8-a2ee-1f1f3c2350ed";
			this.toggleButtonERPOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonERPOptions.ImageToTextSpace = 8;
			this.toggleButtonERPOptions.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonERPOptions.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonERPOptions.Location = new System.Drawing.Point(1, 179);
			this.toggleButtonERPOptions.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonERPOptions.Name = "toggleButtonERPOptions";
			this.toggleButtonERPOptions.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonERPOptions.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonERPOptions.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonERPOptions.TabIndex = 10;
			this.toggleButtonERPOptions.Text = "_ERP Options";
			this.toggleButtonERPOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonERPOptions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonERPOptions.Visible = false;
			this.toggleButtonERPOptions.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonERPTestEditor
			// 
			this.toggleButtonERPTestEditor.DescriptionText = "=";
			this.toggleButtonERPTestEditor.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonERPTestEditor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonERPTestEditor.Id = "ed40c54b-2e4c-462d-9b2c-792d6701806e";
			this.toggleButtonERPTestEditor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonERPTestEditor.ImageToTextSpace = 8;
			this.toggleButtonERPTestEditor.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonERPTestEditor.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonERPTestEditor.Location = new System.Drawing.Point(1, 207);
			this.toggleButtonERPTestEditor.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonERPTestEditor.Name = "toggleButtonERPTestEditor";
			this.toggleButtonERPTestEditor.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonERPTestEditor.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonERPTestEditor.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonERPTestEditor.TabIndex = 24;
			this.toggleButtonERPTestEditor.Text = "_ERP Test Editor";
			this.toggleButtonERPTestEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonERPTestEditor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonERPTestEditor.Visible = false;
			this.toggleButtonERPTestEditor.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxERPSeparator
			// 
			this.pictureBoxERPSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxERPSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxERPSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBoxERPSeparator.Location = new System.Drawing.Point(5, 234);
			this.pictureBoxERPSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxERPSeparator.Name = "pictureBoxERPSeparator";
			this.pictureBoxERPSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxERPSeparator.TabIndex = 25;
			this.pictureBoxERPSeparator.TabStop = false;
			this.pictureBoxERPSeparator.Visible = false;
			// 
			// toggleButtonCommutations
			// 
			this.toggleButtonCommutations.DescriptionText = "=";
			this.toggleButtonCommutations.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonCommutations.Id = "1325dda1-b0f1-435f-83da-337666714489";
			this.toggleButtonCommutations.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCommutations.ImageToTextSpace = 8;
			this.toggleButtonCommutations.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCommutations.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCommutations.Location = new System.Drawing.Point(1, 240);
			this.toggleButtonCommutations.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonCommutations.Name = "toggleButtonCommutations";
			this.toggleButtonCommutations.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonCommutations.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonCommutations.TabIndex = 14;
			this.toggleButtonCommutations.Text = "_Commutations";
			this.toggleButtonCommutations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCommutations.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonCommutations.Visible = false;
			this.toggleButtonCommutations.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonMontages
			// 
			this.toggleButtonMontages.DescriptionText = "=";
			this.toggleButtonMontages.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonMontages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonMontages.Id = "b6903ee8-c0c3-495d-9ff2-a77723a357a8";
			this.toggleButtonMontages.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonMontages.ImageToTextSpace = 8;
			this.toggleButtonMontages.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonMontages.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonMontages.Location = new System.Drawing.Point(1, 268);
			this.toggleButtonMontages.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonMontages.Name = "toggleButtonMontages";
			this.toggleButtonMontages.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonMontages.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonMontages.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonMontages.TabIndex = 5;
			this.toggleButtonMontages.Text = "_Montages";
			this.toggleButtonMontages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonMontages.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonMontages.Visible = false;
			this.toggleButtonMontages.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonLabels
			// 
			this.toggleButtonLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.toggleButtonLabels.DescriptionText = "=";
			this.toggleButtonLabels.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonLabels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonLabels.Id = "e2d118f0-7ab3-478e-be3e-2abe38c2bca8";
			this.toggleButtonLabels.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonLabels.ImageToTextSpace = 8;
			this.toggleButtonLabels.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonLabels.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonLabels.Location = new System.Drawing.Point(1, 296);
			this.toggleButtonLabels.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonLabels.Name = "toggleButtonLabels";
			this.toggleButtonLabels.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonLabels.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonLabels.Size = new System.Drawing.Size(194, 26);
			this.toggleButtonLabels.TabIndex = 6;
			this.toggleButtonLabels.Text = "_Labels";
			this.toggleButtonLabels.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonLabels.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonLabels.Visible = false;
			this.toggleButtonLabels.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonStimulationPrograms
			// 
			this.toggleButtonStimulationPrograms.DescriptionText = "=";
			this.toggleButtonStimulationPrograms.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonStimulationPrograms.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonStimulationPrograms.Id = "1a4646cd-b48d-4526-92e6-1288508f7319";
			this.toggleButtonStimulationPrograms.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonStimulationPrograms.ImageToTextSpace = 8;
			this.toggleButtonStimulationPrograms.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonStimulationPrograms.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonStimulationPrograms.Location = new System.Drawing.Point(1, 324);
			this.toggleButtonStimulationPrograms.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonStimulationPrograms.Name = "toggleButtonStimulationPrograms";
			this.toggleButtonStimulationPrograms.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonStimulationPrograms.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonStimulationPrograms.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonStimulationPrograms.TabIndex = 7;
			this.toggleButtonStimulationPrograms.Text = "_Flash Stimulation";
			this.toggleButtonStimulationPrograms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonStimulationPrograms.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonStimulationPrograms.Visible = false;
			this.toggleButtonStimulationPrograms.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonSoundsLibrary
			// 
			this.toggleButtonSoundsLibrary.DescriptionText = "=";
			this.toggleButtonSoundsLibrary.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonSoundsLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonSoundsLibrary.Id = "6351d31a-b09d-4a80-9c5e-836d20a4a552";
			this.toggleButtonSoundsLibrary.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonSoundsLibrary.ImageToTextSpace = 8;
			this.toggleButtonSoundsLibrary.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonSoundsLibrary.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonSoundsLibrary.Location = new System.Drawing.Point(1, 352);
			this.toggleButtonSoundsLibrary.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonSoundsLibrary.Name = "toggleButtonSoundsLibrary";
			this.toggleButtonSoundsLibrary.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonSoundsLibrary.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonSoundsLibrary.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonSoundsLibrary.TabIndex = 8;
			this.toggleButtonSoundsLibrary.Text = "_Sound";
			this.toggleButtonSoundsLibrary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonSoundsLibrary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonSoundsLibrary.Visible = false;
			this.toggleButtonSoundsLibrary.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonFirsLibrary
			// 
			this.toggleButtonFirsLibrary.DescriptionText = "=";
			this.toggleButtonFirsLibrary.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonFirsLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonFirsLibrary.Id = "7ce55f3b-79c8-446d-8940-e38d96e993f9";
			this.toggleButtonFirsLibrary.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonFirsLibrary.ImageToTextSpace = 8;
			this.toggleButtonFirsLibrary.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonFirsLibrary.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonFirsLibrary.Location = new System.Drawing.Point(1, 380);
			this.toggleButtonFirsLibrary.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonFirsLibrary.Name = "toggleButtonFirsLibrary";
			this.toggleButtonFirsLibrary.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonFirsLibrary.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonFirsLibrary.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonFirsLibrary.TabIndex = 9;
			this.toggleButtonFirsLibrary.Text = "_Firs";
			this.toggleButtonFirsLibrary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonFirsLibrary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonFirsLibrary.Visible = false;
			this.toggleButtonFirsLibrary.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonCalcPairs
			// 
			this.toggleButtonCalcPairs.DescriptionText = "=";
			this.toggleButtonCalcPairs.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonCalcPairs.Id = "c547652f-08ba-47fa-8718-d2ec02faa3c1";
			this.toggleButtonCalcPairs.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCalcPairs.ImageToTextSpace = 8;
			this.toggleButtonCalcPairs.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCalcPairs.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCalcPairs.Location = new System.Drawing.Point(1, 408);
			this.toggleButtonCalcPairs.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonCalcPairs.Name = "toggleButtonCalcPairs";
			this.toggleButtonCalcPairs.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonCalcPairs.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonCalcPairs.TabIndex = 16;
			this.toggleButtonCalcPairs.Text = "_Pairs";
			this.toggleButtonCalcPairs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCalcPairs.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonCalcPairs.Visible = false;
			this.toggleButtonCalcPairs.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonBandranges
			// 
			this.toggleButtonBandranges.DescriptionText = "=";
			this.toggleButtonBandranges.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonBandranges.Id = "a1bd5bcb-21f4-481f-861a-ec3e2be80039";
			this.toggleButtonBandranges.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonBandranges.ImageToTextSpace = 8;
			this.toggleButtonBandranges.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonBandranges.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonBandranges.Location = new System.Drawing.Point(1, 436);
			this.toggleButtonBandranges.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonBandranges.Name = "toggleButtonBandranges";
			this.toggleButtonBandranges.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonBandranges.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonBandranges.TabIndex = 17;
			this.toggleButtonBandranges.Text = "_Bands";
			this.toggleButtonBandranges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonBandranges.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonBandranges.Visible = false;
			this.toggleButtonBandranges.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonConclusionTemplate
			// 
			this.toggleButtonConclusionTemplate.DescriptionText = "=";
			this.toggleButtonConclusionTemplate.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonConclusionTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonConclusionTemplate.Id = "8385d501-138f-46c8-b550-a94e4e2d015f";
			this.toggleButtonConclusionTemplate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonConclusionTemplate.ImageToTextSpace = 8;
			this.toggleButtonConclusionTemplate.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonConclusionTemplate.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonConclusionTemplate.Location = new System.Drawing.Point(1, 464);
			this.toggleButtonConclusionTemplate.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonConclusionTemplate.Name = "toggleButtonConclusionTemplate";
			this.toggleButtonConclusionTemplate.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonConclusionTemplate.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonConclusionTemplate.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonConclusionTemplate.TabIndex = 13;
			this.toggleButtonConclusionTemplate.Text = "_Conclusions";
			this.toggleButtonConclusionTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonConclusionTemplate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonConclusionTemplate.Visible = false;
			this.toggleButtonConclusionTemplate.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonPlugins
			// 
			this.toggleButtonPlugins.DescriptionText = "=";
			this.toggleButtonPlugins.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonPlugins.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonPlugins.Id = "ff6250e4-a566-4bb0-89d5-d9c7b6237bbc";
			this.toggleButtonPlugins.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonPlugins.ImageToTextSpace = 8;
			this.toggleButtonPlugins.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonPlugins.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonPlugins.Location = new System.Drawing.Point(1, 492);
			this.toggleButtonPlugins.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonPlugins.Name = "toggleButtonPlugins";
			this.toggleButtonPlugins.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonPlugins.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonPlugins.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonPlugins.TabIndex = 12;
			this.toggleButtonPlugins.Text = "_Plugins";
			this.toggleButtonPlugins.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonPlugins.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonPlugins.Visible = false;
			this.toggleButtonPlugins.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxLibrariesSeparator
			// 
			this.pictureBoxLibrariesSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxLibrariesSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxLibrariesSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBoxLibrariesSeparator.Location = new System.Drawing.Point(5, 519);
			this.pictureBoxLibrariesSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxLibrariesSeparator.Name = "pictureBoxLibrariesSeparator";
			this.pictureBoxLibrariesSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxLibrariesSeparator.TabIndex = 20;
			this.pictureBoxLibrariesSeparator.TabStop = false;
			this.pictureBoxLibrariesSeparator.Text = "pictureBox2";
			this.pictureBoxLibrariesSeparator.Visible = false;
			// 
			// toggleButtonArtifacts
			// 
			this.toggleButtonArtifacts.DescriptionText = "=";
			this.toggleButtonArtifacts.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonArtifacts.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonArtifacts.Id = "2e73ac88-2015-4b8f-b22e-34e3f67a2262";
			this.toggleButtonArtifacts.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonArtifacts.ImageToTextSpace = 8;
			this.toggleButtonArtifacts.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonArtifacts.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonArtifacts.Location = new System.Drawing.Point(1, 525);
			this.toggleButtonArtifacts.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonArtifacts.Name = "toggleButtonArtifacts";
			this.toggleButtonArtifacts.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonArtifacts.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonArtifacts.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonArtifacts.TabIndex = 11;
			this.toggleButtonArtifacts.Text = "Artifacts";
			this.toggleButtonArtifacts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonArtifacts.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonArtifacts.Visible = false;
			this.toggleButtonArtifacts.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonSpectrum
			// 
			this.toggleButtonSpectrum.DescriptionText = "=";
			this.toggleButtonSpectrum.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonSpectrum.Id = "1dfee349-f199-4600-8c72-f2a61beee918";
			this.toggleButtonSpectrum.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonSpectrum.ImageToTextSpace = 8;
			this.toggleButtonSpectrum.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonSpectrum.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonSpectrum.Location = new System.Drawing.Point(1, 553);
			this.toggleButtonSpectrum.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonSpectrum.Name = "toggleButtonSpectrum";
			this.toggleButtonSpectrum.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonSpectrum.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonSpectrum.TabIndex = 13;
			this.toggleButtonSpectrum.Text = "_Spectrum";
			this.toggleButtonSpectrum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonSpectrum.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonSpectrum.Visible = false;
			this.toggleButtonSpectrum.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonCorrelation
			// 
			this.toggleButtonCorrelation.DescriptionText = "=";
			this.toggleButtonCorrelation.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonCorrelation.Id = "c6eceb3f-3eab-438b-8a0f-47ddb5ffad0b";
			this.toggleButtonCorrelation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCorrelation.ImageToTextSpace = 8;
			this.toggleButtonCorrelation.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCorrelation.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonCorrelation.Location = new System.Drawing.Point(1, 581);
			this.toggleButtonCorrelation.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonCorrelation.Name = "toggleButtonCorrelation";
			this.toggleButtonCorrelation.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonCorrelation.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonCorrelation.TabIndex = 16;
			this.toggleButtonCorrelation.Text = "_Correlation";
			this.toggleButtonCorrelation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonCorrelation.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonCorrelation.Visible = false;
			this.toggleButtonCorrelation.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonIndex
			// 
			this.toggleButtonIndex.DescriptionText = "=";
			this.toggleButtonIndex.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonIndex.Id = "66f75ad5-4a98-4a81-b0bd-b0b341b03bc9";
			this.toggleButtonIndex.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonIndex.ImageToTextSpace = 8;
			this.toggleButtonIndex.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonIndex.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonIndex.Location = new System.Drawing.Point(1, 609);
			this.toggleButtonIndex.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonIndex.Name = "toggleButtonIndex";
			this.toggleButtonIndex.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonIndex.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonIndex.TabIndex = 14;
			this.toggleButtonIndex.Text = "_Indices";
			this.toggleButtonIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonIndex.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonIndex.Visible = false;
			this.toggleButtonIndex.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// toggleButtonAmplitudeMaps
			// 
			this.toggleButtonAmplitudeMaps.DescriptionText = "=";
			this.toggleButtonAmplitudeMaps.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonAmplitudeMaps.Id = "209e153b-e491-4041-87d9-d3caf8328ba7";
			this.toggleButtonAmplitudeMaps.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonAmplitudeMaps.ImageToTextSpace = 8;
			this.toggleButtonAmplitudeMaps.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonAmplitudeMaps.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonAmplitudeMaps.Location = new System.Drawing.Point(1, 637);
			this.toggleButtonAmplitudeMaps.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonAmplitudeMaps.Name = "toggleButtonAmplitudeMaps";
			this.toggleButtonAmplitudeMaps.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonAmplitudeMaps.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonAmplitudeMaps.TabIndex = 15;
			this.toggleButtonAmplitudeMaps.Text = "_Mapping";
			this.toggleButtonAmplitudeMaps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonAmplitudeMaps.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonAmplitudeMaps.Visible = false;
			this.toggleButtonAmplitudeMaps.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxProcessSeparator
			// 
			this.pictureBoxProcessSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxProcessSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxProcessSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBoxProcessSeparator.Location = new System.Drawing.Point(5, 664);
			this.pictureBoxProcessSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxProcessSeparator.MaximumSize = new System.Drawing.Size(0, 5);
			this.pictureBoxProcessSeparator.MinimumSize = new System.Drawing.Size(0, 5);
			this.pictureBoxProcessSeparator.Name = "pictureBoxProcessSeparator";
			this.pictureBoxProcessSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxProcessSeparator.TabIndex = 21;
			this.pictureBoxProcessSeparator.TabStop = false;
			this.pictureBoxProcessSeparator.Visible = false;
			// 
			// toggleButtonLicenseKey
			// 
			this.toggleButtonLicenseKey.DescriptionText = "=";
			this.toggleButtonLicenseKey.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonLicenseKey.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonLicenseKey.Id = "a482c68a-3546-414c-baa4-363f74f5490a";
			this.toggleButtonLicenseKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonLicenseKey.ImageToTextSpace = 8;
			this.toggleButtonLicenseKey.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonLicenseKey.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonLicenseKey.Location = new System.Drawing.Point(1, 670);
			this.toggleButtonLicenseKey.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonLicenseKey.Name = "toggleButtonLicenseKey";
			this.toggleButtonLicenseKey.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonLicenseKey.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonLicenseKey.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonLicenseKey.TabIndex = 18;
			this.toggleButtonLicenseKey.Text = "License key";
			this.toggleButtonLicenseKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonLicenseKey.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonLicenseKey.Visible = false;
			this.toggleButtonLicenseKey.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// pictureBoxLicenseSeparator
			// 
			this.pictureBoxLicenseSeparator.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
			this.pictureBoxLicenseSeparator.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBoxLicenseSeparator.Location = new System.Drawing.Point(5, 697);
			this.pictureBoxLicenseSeparator.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.pictureBoxLicenseSeparator.Name = "pictureBoxLicenseSeparator";
			this.pictureBoxLicenseSeparator.Size = new System.Drawing.Size(186, 5);
			this.pictureBoxLicenseSeparator.TabIndex = 22;
			this.pictureBoxLicenseSeparator.TabStop = false;
			this.pictureBoxLicenseSeparator.Text = "pbProcessBottomSeparator";
			this.pictureBoxLicenseSeparator.Visible = false;
			// 
			// toggleButtonAboutProgram
			// 
			this.toggleButtonAboutProgram.DescriptionText = "=";
			this.toggleButtonAboutProgram.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonAboutProgram.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toggleButtonAboutProgram.Id = "95197b96-6c0a-40ff-abab-3cdb33fa84cf";
			this.toggleButtonAboutProgram.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonAboutProgram.ImageToTextSpace = 8;
			this.toggleButtonAboutProgram.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonAboutProgram.InformativenessMaximumLevel = "Elegant.Ui.ButtonInformativenessLevel:SmallImage";
			this.toggleButtonAboutProgram.Location = new System.Drawing.Point(1, 703);
			this.toggleButtonAboutProgram.Margin = new System.Windows.Forms.Padding(1);
			this.toggleButtonAboutProgram.Name = "toggleButtonAboutProgram";
			this.toggleButtonAboutProgram.Padding = new System.Windows.Forms.Padding(3);
			this.toggleButtonAboutProgram.RadioGroupName = "NavigationButtonsGroup";
			this.toggleButtonAboutProgram.Size = new System.Drawing.Size(192, 26);
			this.toggleButtonAboutProgram.TabIndex = 19;
			this.toggleButtonAboutProgram.Text = "About Program";
			this.toggleButtonAboutProgram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toggleButtonAboutProgram.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toggleButtonAboutProgram.Visible = false;
			this.toggleButtonAboutProgram.Click += new System.EventHandler(this.navigationToggleButton_Click);
			// 
			// tableLayoutPanelButtons
			// 
			this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.tableLayoutPanelButtons.ColumnCount = 4;
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonApply, 3, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelButtons.Controls.Add(this.labelHardwareResource, 0, 0);
			this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 712);
			this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			this.tableLayoutPanelButtons.RowCount = 1;
			this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelButtons.Size = new System.Drawing.Size(580, 39);
			this.tableLayoutPanelButtons.TabIndex = 0;
			// 
			// labelHardwareResource
			// 
			this.labelHardwareResource.Location = new System.Drawing.Point(16, 8);
			this.labelHardwareResource.Margin = new System.Windows.Forms.Padding(16, 8, 0, 0);
			this.labelHardwareResource.Name = "labelHardwareResource";
			this.labelHardwareResource.Size = new System.Drawing.Size(63, 19);
			this.labelHardwareResource.TabIndex = 0;
			this.labelHardwareResource.Text = "_hardware";
			this.labelHardwareResource.Visible = false;
			// 
			// panelContent
			// 
			this.panelContent.BackColor = System.Drawing.Color.Yellow;
			this.panelContent.Controls.Add(this.tableLayoutPanelButtons);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(379, 0);
			this.panelContent.Margin = new System.Windows.Forms.Padding(3, 3, 13, 3);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(580, 751);
			this.panelContent.TabIndex = 0;
			// 
			// panelCategories
			// 
			this.panelCategories.AutoSize = true;
			this.panelCategories.BackColor = System.Drawing.SystemColors.Window;
			this.panelCategories.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panelCategories.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCategories.Controls.Add(this.flowLayoutPanelNavigationGroup);
			this.panelCategories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCategories.Location = new System.Drawing.Point(8, 8);
			this.panelCategories.Margin = new System.Windows.Forms.Padding(6);
			this.panelCategories.Name = "panelCategories";
			this.panelCategories.Padding = new System.Windows.Forms.Padding(1);
			this.panelCategories.Size = new System.Drawing.Size(363, 685);
			this.panelCategories.TabIndex = 0;
			// 
			// panelPageButtons
			// 
			this.panelPageButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelPageButtons.Controls.Add(this.panelCategories);
			this.panelPageButtons.Controls.Add(this.separatorPageButtons);
			this.panelPageButtons.Controls.Add(this.buttonDefault);
			this.panelPageButtons.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelPageButtons.Location = new System.Drawing.Point(0, 0);
			this.panelPageButtons.Name = "panelPageButtons";
			this.panelPageButtons.Padding = new System.Windows.Forms.Padding(8, 8, 8, 13);
			this.panelPageButtons.Size = new System.Drawing.Size(379, 751);
			this.panelPageButtons.TabIndex = 2;
			this.panelPageButtons.TabStop = false;
			this.panelPageButtons.Text = "panel1";
			// 
			// separatorPageButtons
			// 
			this.separatorPageButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.separatorPageButtons.Id = "3cccf067-5661-42a0-a8e4-dd6406804fe8";
			this.separatorPageButtons.Location = new System.Drawing.Point(8, 693);
			this.separatorPageButtons.Name = "separatorPageButtons";
			this.separatorPageButtons.Size = new System.Drawing.Size(363, 19);
			this.separatorPageButtons.TabIndex = 1;
			this.separatorPageButtons.TabStop = false;
			this.separatorPageButtons.Text = "   ";
			this.separatorPageButtons.UseVisualThemeForBackground = false;
			// 
			// ApplicationOptionsDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.AutoScaleDimensions = new System.Drawing.SizeF(110F, 110F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(959, 751);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.panelPageButtons);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(685, 452);
			this.Name = "ApplicationOptionsDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Application Options";
			this.Load += new System.EventHandler(this.ApplicationOptionsDlg_Load);
			this.Shown += new System.EventHandler(this.ApplicationOptionsDlg_Shown);
			this.flowLayoutPanelNavigationGroup.ResumeLayout(false);
			this.tableLayoutPanelButtons.ResumeLayout(false);
			this.tableLayoutPanelButtons.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelCategories.ResumeLayout(false);
			this.panelPageButtons.ResumeLayout(false);
			this.panelPageButtons.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private Elegant.Ui.Button buttonCancel;
		private Elegant.Ui.Button buttonOK;
		private Elegant.Ui.Button buttonApply;
		private Elegant.Ui.Button buttonDefault;
		private Elegant.Ui.ToggleButton toggleButtonGeneral;
		private Elegant.Ui.ToggleButton toggleButtonMontages;
		private Elegant.Ui.ToggleButton toggleButtonInputParameters;
		private Elegant.Ui.ToggleButton toggleButtonLabels;
		private Elegant.Ui.ToggleButton toggleButtonStimulationPrograms;
		private Elegant.Ui.ToggleButton toggleButtonViewParams;
		private Elegant.Ui.ToggleButton toggleButtonAboutProgram;
		private Elegant.Ui.ToggleButton toggleButtonPlugins;
		private FlowLayoutPanel flowLayoutPanelNavigationGroup;
		private Panel panelCategories;
		private Panel panelContent;
		private Elegant.Ui.ToggleButton toggleButtonLicenseKey;

		private Elegant.Ui.ToggleButton toggleButtonSoundsLibrary;
		private Ralvidor.EEG9.Controls.Divider divider;

		private Elegant.Ui.ToggleButton toggleButtonFirsLibrary;
		private Elegant.Ui.ToggleButton toggleButtonArtifacts;

		private Elegant.Ui.ToggleButton toggleButtonERPOptions;

		private Elegant.Ui.PictureBox pictureBoxPrintSeparator;
		private Elegant.Ui.PictureBox pictureBoxLibrariesSeparator;
		private Elegant.Ui.PictureBox pictureBoxProcessSeparator;
		private TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.ToggleButton toggleButtonSpectrum;
	
		private Elegant.Ui.PictureBox pictureBoxLicenseSeparator;
		private Elegant.Ui.ToggleButton toggleButtonIndex;
		private Elegant.Ui.ToggleButton toggleButtonAmplitudeMaps;
		private Elegant.Ui.ToggleButton toggleButtonBandranges;
		private Elegant.Ui.ToggleButton toggleButtonPrint;
		private Elegant.Ui.ToggleButton toggleButtonCorrelation;
		private Elegant.Ui.ToggleButton toggleButtonCalcPairs;
		private Elegant.Ui.ToggleButton toggleButtonConclusionTemplate;
		private Elegant.Ui.ToggleButton toggleButtonVideo;
		private Elegant.Ui.ToggleButton toggleButtonERPTestEditor;
		private Elegant.Ui.PictureBox pictureBoxERPSeparator;
		private Elegant.Ui.Panel panelPageButtons;
		private Elegant.Ui.ToggleButton toggleButtonCommutations;
		private Elegant.Ui.PictureBox pictureBoxHardwarelSeparator;
		private Elegant.Ui.ToggleButton toggleButtonHardware;
		private Elegant.Ui.Label labelHardwareResource;

		private Elegant.Ui.Separator 		separatorPageButtons;
	}
}
