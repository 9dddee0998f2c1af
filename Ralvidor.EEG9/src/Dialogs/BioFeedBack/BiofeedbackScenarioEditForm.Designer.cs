using Ralvidor.EEG9.Controls;

namespace Ralvidor.EEG9.Dialogs.BioFeedBack
{
    partial class BiofeedbackScenarioEditForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelResting = new Elegant.Ui.Label();
            this.numericResting = new Elegant.Ui.NumericUpDown();
            this.labelCalibration = new Elegant.Ui.Label();
            this.numericCalibration = new Elegant.Ui.NumericUpDown();
            this.labelTraining = new Elegant.Ui.Label();
            this.numericTraining = new Elegant.Ui.NumericUpDown();
            this.labelEntriesCount = new Elegant.Ui.Label();
            this.numericEntriesCount = new Elegant.Ui.NumericUpDown();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorAdditionalSettings = new Elegant.Ui.Separator();
            this.labelCaption = new Elegant.Ui.Label();
            this.panelCProgs = new System.Windows.Forms.FlowLayoutPanel();
            this.labelScenarioName = new Elegant.Ui.Label();
            this.textBoxName = new Elegant.Ui.TextBox();
            this.labelScenarioIcon = new Elegant.Ui.Label();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddScenario = new Elegant.Ui.Button();
            this.buttonCopyScenario = new Elegant.Ui.Button();
            this.buttonUpScenario = new Elegant.Ui.Button();
            this.buttonDownScenario = new Elegant.Ui.Button();
            this.buttonDeleteScenario = new Elegant.Ui.Button();
            this.separatorScenarios = new Elegant.Ui.Separator();
            this.layoutPanelParameters = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxBeep = new Elegant.Ui.CheckBox();
            this.separatorParameters = new Elegant.Ui.Separator();
            this.checkBoxUseRestForCalibration = new Elegant.Ui.CheckBox();
            this.checkBox1 = new Elegant.Ui.CheckBox();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new Elegant.Ui.Button();
            this.buttonApply = new Elegant.Ui.Button();
            this.buttonCancel = new Elegant.Ui.Button();
            this.tableLayoutPanelSettings = new System.Windows.Forms.TableLayoutPanel();
            this.labelSmoothFactor = new Elegant.Ui.Label();
            this.sliderSmooth = new Elegant.Ui.Slider();
            this.labelSmoothValue = new Elegant.Ui.Label();
            this.galleryBandIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.galleryTemplates = new GalleryExt();
            ((System.ComponentModel.ISupportInitialize)(this.numericResting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCalibration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTraining)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEntriesCount)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelCProgs.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.layoutPanelParameters.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.tableLayoutPanelSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // labelResting
            // 
            this.labelResting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelResting.Location = new System.Drawing.Point(0, 58);
            this.labelResting.Name = "labelResting";
            this.labelResting.Size = new System.Drawing.Size(234, 29);
            this.labelResting.TabIndex = 61;
            this.labelResting.Text = "___Resting:";
            this.labelResting.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericResting
            // 
            this.numericResting.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericResting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericResting.Id = "d71a360f-0eb3-4173-9afb-b4e7a63b3e3d";
            this.numericResting.Location = new System.Drawing.Point(237, 61);
            this.numericResting.Margin = new System.Windows.Forms.Padding(3);
            this.numericResting.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numericResting.Name = "numericResting";
            this.numericResting.Size = new System.Drawing.Size(82, 23);
            this.numericResting.TabIndex = 2;
            this.numericResting.TextEditorWidth = 60;
            this.numericResting.ValueChanged += new System.EventHandler(this.numericResting_ValueChanged);
            // 
            // labelCalibration
            // 
            this.labelCalibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCalibration.Location = new System.Drawing.Point(0, 0);
            this.labelCalibration.Name = "labelCalibration";
            this.labelCalibration.Size = new System.Drawing.Size(234, 29);
            this.labelCalibration.TabIndex = 59;
            this.labelCalibration.Text = "___Calibration:";
            this.labelCalibration.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericCalibration
            // 
            this.numericCalibration.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericCalibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericCalibration.Id = "f1d77f99-602a-4ffc-a9a9-542fffe188a3";
            this.numericCalibration.Location = new System.Drawing.Point(237, 3);
            this.numericCalibration.Margin = new System.Windows.Forms.Padding(3);
            this.numericCalibration.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numericCalibration.Name = "numericCalibration";
            this.numericCalibration.Size = new System.Drawing.Size(82, 23);
            this.numericCalibration.TabIndex = 0;
            this.numericCalibration.TextEditorWidth = 60;
            this.numericCalibration.ValueChanged += new System.EventHandler(this.numericCalibration_ValueChanged);
            // 
            // labelTraining
            // 
            this.labelTraining.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTraining.Location = new System.Drawing.Point(0, 29);
            this.labelTraining.Name = "labelTraining";
            this.labelTraining.Size = new System.Drawing.Size(234, 29);
            this.labelTraining.TabIndex = 64;
            this.labelTraining.Text = "___Training:";
            this.labelTraining.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericTraining
            // 
            this.numericTraining.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericTraining.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericTraining.Id = "d188b777-57f3-40ee-b7b5-f0c00102449c";
            this.numericTraining.Location = new System.Drawing.Point(237, 32);
            this.numericTraining.Margin = new System.Windows.Forms.Padding(3);
            this.numericTraining.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numericTraining.Name = "numericTraining";
            this.numericTraining.Size = new System.Drawing.Size(82, 23);
            this.numericTraining.TabIndex = 1;
            this.numericTraining.TextEditorWidth = 60;
            this.numericTraining.ValueChanged += new System.EventHandler(this.numericTraining_ValueChanged);
            // 
            // labelEntriesCount
            // 
            this.labelEntriesCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelEntriesCount.Location = new System.Drawing.Point(0, 87);
            this.labelEntriesCount.Name = "labelEntriesCount";
            this.labelEntriesCount.Size = new System.Drawing.Size(234, 29);
            this.labelEntriesCount.TabIndex = 66;
            this.labelEntriesCount.Text = "__EntriesCount:";
            this.labelEntriesCount.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numericEntriesCount
            // 
            this.numericEntriesCount.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericEntriesCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericEntriesCount.Id = "65a7c7c4-8db0-4417-8915-5debe6debdca";
            this.numericEntriesCount.Location = new System.Drawing.Point(237, 90);
            this.numericEntriesCount.Margin = new System.Windows.Forms.Padding(3);
            this.numericEntriesCount.Name = "numericEntriesCount";
            this.numericEntriesCount.Size = new System.Drawing.Size(82, 23);
            this.numericEntriesCount.TabIndex = 3;
            this.numericEntriesCount.TextEditorWidth = 60;
            this.numericEntriesCount.ValueChanged += new System.EventHandler(this.numericEntriesCount_ValueChanged);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.separatorAdditionalSettings, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelCProgs, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.galleryTemplates, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorScenarios, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.layoutPanelParameters, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorParameters, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxUseRestForCalibration, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.checkBox1, 2, 6);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelSettings, 0, 5);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 9;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(763, 467);
            this.tableLayoutPanelMain.TabIndex = 67;
            // 
            // separatorAdditionalSettings
            // 
            this.separatorAdditionalSettings.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorAdditionalSettings, 3);
            this.separatorAdditionalSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorAdditionalSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorAdditionalSettings.Id = "895a46ac-f709-4a49-9e33-c2f03db48efe";
            this.separatorAdditionalSettings.Location = new System.Drawing.Point(14, 311);
            this.separatorAdditionalSettings.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorAdditionalSettings.Name = "separatorAdditionalSettings";
            this.separatorAdditionalSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorAdditionalSettings.Size = new System.Drawing.Size(735, 22);
            this.separatorAdditionalSettings.TabIndex = 36;
            this.separatorAdditionalSettings.Text = "_AdditionalSettings";
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 3);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(763, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.BosScen_Blue_32)});
            this.labelCaption.TabIndex = 11;
            this.labelCaption.Text = "_BFB Scenario Manager";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.UseVisualThemeForForeground = false;
            // 
            // panelCProgs
            // 
            this.panelCProgs.AutoSize = true;
            this.panelCProgs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelCProgs.Controls.Add(this.labelScenarioName);
            this.panelCProgs.Controls.Add(this.textBoxName);
            this.panelCProgs.Controls.Add(this.labelScenarioIcon);
            this.panelCProgs.Controls.Add(this.galleryBandIcon);
            this.panelCProgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCProgs.Location = new System.Drawing.Point(42, 234);
            this.panelCProgs.Margin = new System.Windows.Forms.Padding(42, 0, 0, 13);
            this.panelCProgs.Name = "panelCProgs";
            this.panelCProgs.Size = new System.Drawing.Size(322, 64);
            this.panelCProgs.TabIndex = 2;
            // 
            // labelScenarioName
            // 
            this.labelScenarioName.AutoSize = false;
            this.labelScenarioName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelScenarioName.Location = new System.Drawing.Point(0, 0);
            this.labelScenarioName.Name = "labelScenarioName";
            this.labelScenarioName.Size = new System.Drawing.Size(73, 21);
            this.labelScenarioName.TabIndex = 0;
            this.labelScenarioName.Text = "Name";
            this.labelScenarioName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxName
            // 
            this.panelCProgs.SetFlowBreak(this.textBoxName, true);
            this.textBoxName.Id = "27e7fdc6-2155-4caf-810b-4ac3e64dc51a";
            this.textBoxName.Location = new System.Drawing.Point(73, 0);
            this.textBoxName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(172, 23);
            this.textBoxName.TabIndex = 0;
            this.textBoxName.Text = "___TEST___";
            this.textBoxName.TextEditorWidth = 165;
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // labelScenarioIcon
            // 
            this.labelScenarioIcon.AutoSize = false;
            this.labelScenarioIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelScenarioIcon.Location = new System.Drawing.Point(0, 27);
            this.labelScenarioIcon.Name = "labelScenarioIcon";
            this.labelScenarioIcon.Size = new System.Drawing.Size(73, 21);
            this.labelScenarioIcon.TabIndex = 4;
            this.labelScenarioIcon.Text = "Icon";
            this.labelScenarioIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelScenarioIcon.Visible = false;
            // 
            // flowLayoutPanelButtons
            // 
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonAddScenario);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCopyScenario);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonUpScenario);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonDownScenario);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonDeleteScenario);
            this.flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelButtons.Location = new System.Drawing.Point(371, 84);
            this.flowLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(7, 13, 0, 0);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelButtons, 2);
            this.flowLayoutPanelButtons.Size = new System.Drawing.Size(28, 158);
            this.flowLayoutPanelButtons.TabIndex = 1;
            // 
            // buttonAddScenario
            // 
            this.buttonAddScenario.Id = "9d2a1999-042a-427b-9c27-e8d81d1bad1a";
            this.buttonAddScenario.Location = new System.Drawing.Point(0, 0);
            this.buttonAddScenario.Name = "buttonAddScenario";
            this.buttonAddScenario.Size = new System.Drawing.Size(28, 26);
            this.buttonAddScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddScenario.TabIndex = 0;
            this.buttonAddScenario.Click += new System.EventHandler(this.buttonAddScenario_Click);
            // 
            // buttonCopyScenario
            // 
            this.buttonCopyScenario.Enabled = false;
            this.buttonCopyScenario.Id = "1a19dfdf-400e-4964-9d47-ea4cbe469bc3";
            this.buttonCopyScenario.Location = new System.Drawing.Point(2, 33);
            this.buttonCopyScenario.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyScenario.Name = "buttonCopyScenario";
            this.buttonCopyScenario.Size = new System.Drawing.Size(24, 23);
            this.buttonCopyScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyScenario.TabIndex = 1;
            this.buttonCopyScenario.Visible = false;
            // 
            // buttonUpScenario
            // 
            this.buttonUpScenario.Id = "6a107ce6-9371-4b75-aa16-212953aa1e1b";
            this.buttonUpScenario.Location = new System.Drawing.Point(2, 69);
            this.buttonUpScenario.Margin = new System.Windows.Forms.Padding(2, 13, 0, 0);
            this.buttonUpScenario.Name = "buttonUpScenario";
            this.buttonUpScenario.Size = new System.Drawing.Size(24, 23);
            this.buttonUpScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpScenario.TabIndex = 2;
            this.buttonUpScenario.Click += new System.EventHandler(this.buttonUpScenario_Click);
            // 
            // buttonDownScenario
            // 
            this.buttonDownScenario.Id = "71e03c30-f649-4038-86c7-3eace994cc29";
            this.buttonDownScenario.Location = new System.Drawing.Point(2, 99);
            this.buttonDownScenario.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownScenario.Name = "buttonDownScenario";
            this.buttonDownScenario.Size = new System.Drawing.Size(24, 23);
            this.buttonDownScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownScenario.TabIndex = 3;
            this.buttonDownScenario.Click += new System.EventHandler(this.buttonDownScenario_Click);
            // 
            // buttonDeleteScenario
            // 
            this.buttonDeleteScenario.Id = "fc3186a8-603d-47f2-8fa3-e0a45f56e09e";
            this.buttonDeleteScenario.Location = new System.Drawing.Point(2, 135);
            this.buttonDeleteScenario.Margin = new System.Windows.Forms.Padding(2, 13, 0, 0);
            this.buttonDeleteScenario.Name = "buttonDeleteScenario";
            this.buttonDeleteScenario.Size = new System.Drawing.Size(24, 23);
            this.buttonDeleteScenario.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteScenario.TabIndex = 4;
            this.buttonDeleteScenario.Click += new System.EventHandler(this.buttonDeleteScenario_Click);
            // 
            // separatorScenarios
            // 
            this.separatorScenarios.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorScenarios, 2);
            this.separatorScenarios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorScenarios.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorScenarios.Id = "af291b40-fac6-4f4f-b154-496c59eab38e";
            this.separatorScenarios.Location = new System.Drawing.Point(14, 42);
            this.separatorScenarios.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorScenarios.Name = "separatorScenarios";
            this.separatorScenarios.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorScenarios.Size = new System.Drawing.Size(385, 22);
            this.separatorScenarios.TabIndex = 34;
            this.separatorScenarios.Text = "_Scenarios";
            // 
            // layoutPanelParameters
            // 
            this.layoutPanelParameters.AutoSize = true;
            this.layoutPanelParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanelParameters.ColumnCount = 2;
            this.layoutPanelParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanelParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutPanelParameters.Controls.Add(this.numericCalibration, 1, 0);
            this.layoutPanelParameters.Controls.Add(this.labelCalibration, 0, 0);
            this.layoutPanelParameters.Controls.Add(this.checkBoxBeep, 0, 5);
            this.layoutPanelParameters.Controls.Add(this.labelEntriesCount, 0, 3);
            this.layoutPanelParameters.Controls.Add(this.numericEntriesCount, 1, 3);
            this.layoutPanelParameters.Controls.Add(this.labelResting, 0, 2);
            this.layoutPanelParameters.Controls.Add(this.numericResting, 1, 2);
            this.layoutPanelParameters.Controls.Add(this.numericTraining, 1, 1);
            this.layoutPanelParameters.Controls.Add(this.labelTraining, 0, 1);
            this.layoutPanelParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutPanelParameters.Location = new System.Drawing.Point(427, 71);
            this.layoutPanelParameters.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.layoutPanelParameters.Name = "layoutPanelParameters";
            this.layoutPanelParameters.RowCount = 7;
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanelParameters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanelParameters.Size = new System.Drawing.Size(322, 156);
            this.layoutPanelParameters.TabIndex = 3;
            // 
            // checkBoxBeep
            // 
            this.layoutPanelParameters.SetColumnSpan(this.checkBoxBeep, 2);
            this.checkBoxBeep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxBeep.Id = "6447fa0f-a2fe-4cdb-ad32-ce0544077aa8";
            this.checkBoxBeep.Location = new System.Drawing.Point(7, 123);
            this.checkBoxBeep.Margin = new System.Windows.Forms.Padding(7);
            this.checkBoxBeep.Name = "checkBoxBeep";
            this.checkBoxBeep.Size = new System.Drawing.Size(308, 19);
            this.checkBoxBeep.TabIndex = 4;
            this.checkBoxBeep.Text = "Beep";
            this.checkBoxBeep.CheckedChanged += new System.EventHandler(this.checkBoxBeep_CheckedChanged);
            // 
            // separatorParameters
            // 
            this.separatorParameters.AutoSize = false;
            this.separatorParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorParameters.Id = "cb84ded9-2688-4ba3-8c0f-588ea0fbba3a";
            this.separatorParameters.Location = new System.Drawing.Point(413, 42);
            this.separatorParameters.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorParameters.Name = "separatorParameters";
            this.separatorParameters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorParameters.Size = new System.Drawing.Size(336, 22);
            this.separatorParameters.TabIndex = 34;
            this.separatorParameters.Text = "_Parameters";
            // 
            // checkBoxUseRestForCalibration
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.checkBoxUseRestForCalibration, 2);
            this.checkBoxUseRestForCalibration.Id = "bf3af5b5-18f5-486b-8347-e46ba80942c1";
            this.checkBoxUseRestForCalibration.Location = new System.Drawing.Point(28, 382);
            this.checkBoxUseRestForCalibration.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.checkBoxUseRestForCalibration.Name = "checkBoxUseRestForCalibration";
            this.checkBoxUseRestForCalibration.Size = new System.Drawing.Size(222, 19);
            this.checkBoxUseRestForCalibration.TabIndex = 38;
            this.checkBoxUseRestForCalibration.Text = "_Use Resting settings For Calibration";
            // 
            // checkBox1
            // 
            this.checkBox1.Id = "c9bcec7f-a611-4f16-9dd7-5a258f1da890";
            this.checkBox1.Location = new System.Drawing.Point(427, 382);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(222, 19);
            this.checkBox1.TabIndex = 38;
            this.checkBox1.Text = "_Use Resting settings For Calibration";
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelButtons.ColumnCount = 4;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonApply, 3, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 434);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(763, 33);
            this.tableLayoutPanelButtons.TabIndex = 68;
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(255, 128, 255);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonOK.Id = "9b34d4d6-b3ed-4bea-8b30-00b5c83f3900";
            this.buttonOK.Location = new System.Drawing.Point(510, 0);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(76, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonApply.Id = "45398ab0-c6b9-4826-9d90-a5314d9db3bf";
            this.buttonApply.Location = new System.Drawing.Point(676, 0);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(7, 0, 11, 11);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(76, 23);
            this.buttonApply.TabIndex = 6;
            this.buttonApply.Text = "Apply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonCancel.Id = "54646bcc-6509-4c21-b7a7-faa77e991f40";
            this.buttonCancel.Location = new System.Drawing.Point(593, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(76, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "_Cancel";
            // 
            // tableLayoutPanelSettings
            // 
            this.tableLayoutPanelSettings.ColumnCount = 3;
            this.tableLayoutPanelMain.SetColumnSpan(this.tableLayoutPanelSettings, 3);
            this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40.8284F));
            this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 59.1716F));
            this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelSettings.Controls.Add(this.labelSmoothFactor, 0, 0);
            this.tableLayoutPanelSettings.Controls.Add(this.sliderSmooth, 1, 0);
            this.tableLayoutPanelSettings.Controls.Add(this.labelSmoothValue, 2, 0);
            this.tableLayoutPanelSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanelSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelSettings.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelSettings.Location = new System.Drawing.Point(28, 337);
            this.tableLayoutPanelSettings.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.tableLayoutPanelSettings.Name = "tableLayoutPanelSettings";
            this.tableLayoutPanelSettings.RowCount = 1;
            this.tableLayoutPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSettings.Size = new System.Drawing.Size(543, 47);
            this.tableLayoutPanelSettings.TabIndex = 128;
            // 
            // labelSmoothFactor
            // 
            this.labelSmoothFactor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSmoothFactor.Location = new System.Drawing.Point(0, 7);
            this.labelSmoothFactor.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.labelSmoothFactor.Name = "labelSmoothFactor";
            this.labelSmoothFactor.Size = new System.Drawing.Size(201, 30);
            this.labelSmoothFactor.TabIndex = 126;
            this.labelSmoothFactor.Text = "_Smoth factor sldfsdlfkj  sldfkjsdlfksdj sdlfkjsdklfj:";
            this.labelSmoothFactor.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sliderSmooth
            // 
            this.sliderSmooth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.sliderSmooth.AutoSize = false;
            this.sliderSmooth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sliderSmooth.Id = "f4c0058c-6bab-4010-bd87-6d943b07b596";
            this.sliderSmooth.LargeChange = 1000;
            this.sliderSmooth.Location = new System.Drawing.Point(211, 4);
            this.sliderSmooth.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.sliderSmooth.Maximum = 10000;
            this.sliderSmooth.Name = "sliderSmooth";
            this.sliderSmooth.Size = new System.Drawing.Size(296, 30);
            this.sliderSmooth.SmallChange = 10;
            this.sliderSmooth.TabIndex = 0;
            this.sliderSmooth.TickFrequency = 1000;
            this.sliderSmooth.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.sliderSmooth_ValueChanged);
            // 
            // labelSmoothValue
            // 
            this.labelSmoothValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSmoothValue.Location = new System.Drawing.Point(514, 8);
            this.labelSmoothValue.Margin = new System.Windows.Forms.Padding(7, 8, 0, 7);
            this.labelSmoothValue.Name = "labelSmoothValue";
            this.labelSmoothValue.Size = new System.Drawing.Size(28, 15);
            this.labelSmoothValue.TabIndex = 125;
            this.labelSmoothValue.Text = "100%";
            this.labelSmoothValue.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryBandIcon
            // 
            this.galleryBandIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryBandIcon.DefaultPreferedSizeMode = true;
            this.galleryBandIcon.DisableInactiveTextStyle = false;
            this.galleryBandIcon.DrawHeaderFromSelected = true;
            this.galleryBandIcon.DrawItemInfoInHeader = true;
            this.galleryBandIcon.Enabled = false;
            this.galleryBandIcon.ExpandButtonVisible = false;
            this.galleryBandIcon.ExpandedLayout = false;
            this.galleryBandIcon.HeaderImage = null;
            this.galleryBandIcon.HeaderText = null;
            this.galleryBandIcon.Id = "38008063-2b9d-4c46-9a5e-e538a7fc33d5";
            this.galleryBandIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryBandIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryBandIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryBandIcon.ItemHeight = 40;
            this.galleryBandIcon.ItemWidth = 40;
            this.galleryBandIcon.Location = new System.Drawing.Point(59, 27);
            this.galleryBandIcon.MaximumItemsInRowCount = 4;
            this.galleryBandIcon.MaxInRibbonTextLength = 100;
            this.galleryBandIcon.MinimumItemsInRowCount = 4;
            this.galleryBandIcon.Name = "galleryBandIcon";
            this.galleryBandIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryBandIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryBandIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryBandIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryBandIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryBandIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryBandIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryBandIcon.ScaleBounds = false;
            this.galleryBandIcon.ScaleItemsBounds = false;
            this.galleryBandIcon.SelectedIsNullImage = null;
            this.galleryBandIcon.SelectedIsNullText = null;
            this.galleryBandIcon.Size = new System.Drawing.Size(60, 37);
            this.galleryBandIcon.TabIndex = 1;
            this.galleryBandIcon.UseMnemonic = false;
            this.galleryBandIcon.Visible = false;
            // 
            // galleryTemplates
            // 
            this.galleryTemplates.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryTemplates.ExpandButtonVisible = false;
            this.galleryTemplates.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryTemplates.Id = "568c4814-9e8e-4153-bdcd-02e77c4c7cc2";
            this.galleryTemplates.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryTemplates.ItemHeight = 40;
            this.galleryTemplates.ItemWidth = 40;
            this.galleryTemplates.Location = new System.Drawing.Point(28, 71);
            this.galleryTemplates.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryTemplates.MaximumItemsInRowCount = 1;
            this.galleryTemplates.MinimumItemsInRowCount = 1;
            this.galleryTemplates.MinimumSize = new System.Drawing.Size(25, 0);
            this.galleryTemplates.Name = "galleryTemplates";
            this.galleryTemplates.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryTemplates.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryTemplates.Popup.RedirectKeyboardInputToChild = false;
            this.galleryTemplates.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryTemplates.Size = new System.Drawing.Size(247, 153);
            this.galleryTemplates.TabIndex = 0;
            // 
            // BiofeedbackScenarioEditForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(763, 467);
            this.Controls.Add(this.tableLayoutPanelButtons);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "BiofeedbackScenarioEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "_BFB Scenario Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BiofeedbackScenarioEditForm_FormClosing);
            this.Load += new System.EventHandler(this.BiofeedbackScenarioEditForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericResting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCalibration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTraining)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericEntriesCount)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panelCProgs.ResumeLayout(false);
            this.panelCProgs.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.layoutPanelParameters.ResumeLayout(false);
            this.layoutPanelParameters.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelSettings.ResumeLayout(false);
            this.tableLayoutPanelSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Elegant.Ui.Label labelResting;
        private Elegant.Ui.NumericUpDown numericResting;
        private Elegant.Ui.Label labelCalibration;
        private Elegant.Ui.NumericUpDown numericCalibration;
        private Elegant.Ui.Label labelTraining;
        private Elegant.Ui.NumericUpDown numericTraining;
        private Elegant.Ui.Label labelEntriesCount;
        private Elegant.Ui.NumericUpDown numericEntriesCount;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.TableLayoutPanel layoutPanelParameters;
        private Elegant.Ui.CheckBox checkBoxBeep;
        private Elegant.Ui.Label labelCaption;
        private System.Windows.Forms.FlowLayoutPanel panelCProgs;
        private Elegant.Ui.Label labelScenarioName;
        private Elegant.Ui.TextBox textBoxName;
        private Elegant.Ui.Label labelScenarioIcon;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryBandIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
        private Elegant.Ui.Button buttonAddScenario;
        private Elegant.Ui.Button buttonCopyScenario;
        private Elegant.Ui.Button buttonUpScenario;
        private Elegant.Ui.Button buttonDownScenario;
        private Elegant.Ui.Button buttonDeleteScenario;
        private GalleryExt galleryTemplates;
        private Elegant.Ui.Separator separatorScenarios;
        private Elegant.Ui.Separator separatorParameters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private Elegant.Ui.Button buttonOK;
        private Elegant.Ui.Button buttonApply;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Separator separatorAdditionalSettings;
        private Elegant.Ui.CheckBox checkBoxUseRestForCalibration;
        private Elegant.Ui.CheckBox checkBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSettings;
        private Elegant.Ui.Label labelSmoothFactor;
        private Elegant.Ui.Slider sliderSmooth;
        private Elegant.Ui.Label labelSmoothValue;
    }
}
