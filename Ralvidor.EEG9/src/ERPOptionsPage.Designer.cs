namespace Ralvidor.EEG9
{
    partial class ERPOptionsPage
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sepErpOutput = new Elegant.Ui.Separator();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelCommunication = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxSeparatePC = new Elegant.Ui.CheckBox();
            this.buttonAutomaticSearch = new Elegant.Ui.Button();
            this.comboBoxComputers = new Elegant.Ui.ComboBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxResultChecking = new Elegant.Ui.PictureBox();
            this.labelErpState = new Elegant.Ui.Label();
            this.flowLayoutPanelIP = new System.Windows.Forms.FlowLayoutPanel();
            this.label18 = new Elegant.Ui.Label();
            this.textBoxIP = new Elegant.Ui.MaskedTextBox();
            this.toggleBtnEditIP = new Elegant.Ui.ToggleButton();
            this.buttonCheckIP = new Elegant.Ui.Button();
            this.progressBarChecking = new Ralvidor.EEG9.Controls.ProgressBarWithText();
            this.labelCaption = new Elegant.Ui.Label();
            this.tableLayoutPanelOptions = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new Elegant.Ui.Label();
            Elegant.Ui.Label labelDisplayMode = new Elegant.Ui.Label();
            this.radioButtonFullScreen = new Elegant.Ui.RadioButton();
            this.radioButtonWindow = new Elegant.Ui.RadioButton();
            this.labelDisplayOn = new Elegant.Ui.Label();
            this.galleryDisplays = new Elegant.Ui.Gallery();
            this.galleryWindowSize = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.checkBoxResolutionAdjustment = new Elegant.Ui.CheckBox();
            this.labelTestTrialAmount = new Elegant.Ui.Label();
            this.galleryImageScaling = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.spinBoxTestTrialAmount = new Ralvidor.EEG9.NumericUpDownExt();
            this.labelImageScaling = new Elegant.Ui.Label();
            this.sepERPCommunication = new Elegant.Ui.Separator();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelCommunication.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanelIP.SuspendLayout();
            this.tableLayoutPanelOptions.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDisplays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDisplays.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowSize.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryImageScaling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryImageScaling.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBoxTestTrialAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // sepErpOutput
            // 
            this.sepErpOutput.AutoSize = false;
            this.sepErpOutput.Dock = System.Windows.Forms.DockStyle.Top;
            this.sepErpOutput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sepErpOutput.Id = "9be7d946-3b57-45f4-88bd-1959e0ef85d3";
            this.sepErpOutput.Location = new System.Drawing.Point(14, 49);
            this.sepErpOutput.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.sepErpOutput.Name = "sepErpOutput";
            this.sepErpOutput.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.sepErpOutput.Size = new System.Drawing.Size(700, 22);
            this.sepErpOutput.TabIndex = 1;
            this.sepErpOutput.Text = "Output";
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelCommunication, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.sepErpOutput, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelOptions, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.sepERPCommunication, 0, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 5;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 183F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(728, 562);
            this.tableLayoutPanelMain.TabIndex = 1;
            // 
            // tableLayoutPanelCommunication
            // 
            this.tableLayoutPanelCommunication.ColumnCount = 3;
            this.tableLayoutPanelCommunication.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCommunication.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCommunication.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelCommunication.Controls.Add(this.checkBoxSeparatePC, 0, 0);
            this.tableLayoutPanelCommunication.Controls.Add(this.buttonAutomaticSearch, 0, 1);
            this.tableLayoutPanelCommunication.Controls.Add(this.comboBoxComputers, 1, 1);
            this.tableLayoutPanelCommunication.Controls.Add(this.flowLayoutPanel2, 2, 2);
            this.tableLayoutPanelCommunication.Controls.Add(this.flowLayoutPanelIP, 1, 2);
            this.tableLayoutPanelCommunication.Controls.Add(this.buttonCheckIP, 0, 2);
            this.tableLayoutPanelCommunication.Controls.Add(this.progressBarChecking, 0, 4);
            this.tableLayoutPanelCommunication.Location = new System.Drawing.Point(28, 325);
            this.tableLayoutPanelCommunication.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.tableLayoutPanelCommunication.Name = "tableLayoutPanelCommunication";
            this.tableLayoutPanelCommunication.RowCount = 5;
            this.tableLayoutPanelCommunication.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommunication.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommunication.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommunication.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommunication.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelCommunication.Size = new System.Drawing.Size(584, 136);
            this.tableLayoutPanelCommunication.TabIndex = 75;
            // 
            // checkBoxSeparatePC
            // 
            this.tableLayoutPanelCommunication.SetColumnSpan(this.checkBoxSeparatePC, 2);
            this.checkBoxSeparatePC.Id = "ef2d300e-bd1d-424b-8a54-d94c661e6c37";
            this.checkBoxSeparatePC.Location = new System.Drawing.Point(0, 0);
            this.checkBoxSeparatePC.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.checkBoxSeparatePC.Name = "checkBoxSeparatePC";
            this.checkBoxSeparatePC.Size = new System.Drawing.Size(214, 17);
            this.checkBoxSeparatePC.TabIndex = 2;
            this.checkBoxSeparatePC.Text = "A separate computer for presentation";
            this.checkBoxSeparatePC.CheckedChanged += new System.EventHandler(this.cbSeparatePc_CheckedChanged);
            // 
            // buttonAutomaticSearch
            // 
            this.buttonAutomaticSearch.Id = "ed3460ac-e836-4dd8-bc0a-3b387593b796";
            this.buttonAutomaticSearch.Location = new System.Drawing.Point(0, 27);
            this.buttonAutomaticSearch.Margin = new System.Windows.Forms.Padding(0, 0, 16, 10);
            this.buttonAutomaticSearch.Name = "buttonAutomaticSearch";
            this.buttonAutomaticSearch.Size = new System.Drawing.Size(193, 23);
            this.buttonAutomaticSearch.TabIndex = 12;
            this.buttonAutomaticSearch.Text = "Automatic search";
            this.buttonAutomaticSearch.Click += new System.EventHandler(this._btnAutomaticSearch_Click);
            // 
            // comboBoxComputers
            // 
            this.comboBoxComputers.Editable = false;
            this.comboBoxComputers.FormattingEnabled = false;
            this.comboBoxComputers.Id = "1029eabe-fcda-4474-b043-43cac4ee786e";
            this.comboBoxComputers.InformativenessFixedLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithImageAndLabel";
            this.comboBoxComputers.InformativenessMinimumLevel = "Elegant.Ui.ComboBoxInformativenessLevel:ComboBoxWithImageAndLabel";
            this.comboBoxComputers.ItemHeight = 23;
            this.comboBoxComputers.Location = new System.Drawing.Point(209, 27);
            this.comboBoxComputers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.comboBoxComputers.Name = "comboBoxComputers";
            this.comboBoxComputers.Size = new System.Drawing.Size(238, 23);
            this.comboBoxComputers.Sorted = true;
            this.comboBoxComputers.TabIndex = 5;
            this.comboBoxComputers.TextEditorWidth = 219;
            this.comboBoxComputers.SelectedIndexChanged += new System.EventHandler(this.cbSeparatePcIPs_SelectedIndexChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.pictureBoxResultChecking);
            this.flowLayoutPanel2.Controls.Add(this.labelErpState);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(448, 60);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(112, 35);
            this.flowLayoutPanel2.TabIndex = 15;
            // 
            // pictureBoxResultChecking
            // 
            this.pictureBoxResultChecking.Image = global::Ralvidor.EEG9.Properties.Resources.ERP_IpNotChecked;
            this.pictureBoxResultChecking.Location = new System.Drawing.Point(16, 0);
            this.pictureBoxResultChecking.Margin = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.pictureBoxResultChecking.Name = "pictureBoxResultChecking";
            this.pictureBoxResultChecking.Size = new System.Drawing.Size(36, 35);
            this.pictureBoxResultChecking.SizeMode = Elegant.Ui.PictureBoxSizeMode.StretchImage;
            this.pictureBoxResultChecking.TabIndex = 10;
            this.pictureBoxResultChecking.TabStop = false;
            // 
            // labelErpState
            // 
            this.labelErpState.Location = new System.Drawing.Point(52, 8);
            this.labelErpState.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.labelErpState.Name = "labelErpState";
            this.labelErpState.Size = new System.Drawing.Size(60, 15);
            this.labelErpState.TabIndex = 13;
            this.labelErpState.Text = "Configured";
            this.labelErpState.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowLayoutPanelIP
            // 
            this.flowLayoutPanelIP.AutoSize = true;
            this.flowLayoutPanelIP.Controls.Add(this.label18);
            this.flowLayoutPanelIP.Controls.Add(this.textBoxIP);
            this.flowLayoutPanelIP.Controls.Add(this.toggleBtnEditIP);
            this.flowLayoutPanelIP.Location = new System.Drawing.Point(209, 65);
            this.flowLayoutPanelIP.Margin = new System.Windows.Forms.Padding(0, 5, 0, 12);
            this.flowLayoutPanelIP.Name = "flowLayoutPanelIP";
            this.flowLayoutPanelIP.Size = new System.Drawing.Size(239, 23);
            this.flowLayoutPanelIP.TabIndex = 13;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(16, 3);
            this.label18.Margin = new System.Windows.Forms.Padding(16, 3, 0, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(13, 15);
            this.label18.TabIndex = 4;
            this.label18.Text = "IP:";
            // 
            // textBoxIP
            // 
            this.textBoxIP.Enabled = false;
            this.textBoxIP.Id = "3ecf0be5-3bed-496c-bba0-634ebd8c7c3c";
            this.textBoxIP.Location = new System.Drawing.Point(45, 0);
            this.textBoxIP.Margin = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.textBoxIP.Mask = "000\\.000\\.000\\.000";
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.PromptChar = ' ';
            this.textBoxIP.ResetOnSpace = false;
            this.textBoxIP.Size = new System.Drawing.Size(155, 23);
            this.textBoxIP.SkipLiterals = false;
            this.textBoxIP.TabIndex = 6;
            this.textBoxIP.TextEditorWidth = 149;
            this.textBoxIP.TextChanged += new System.EventHandler(this.tbIP_TextChanged);
            // 
            // toggleBtnEditIP
            // 
            this.toggleBtnEditIP.Enabled = false;
            this.toggleBtnEditIP.Id = "9f9c26bd-55ad-4cb1-be80-73363e5e1e96";
            this.toggleBtnEditIP.Location = new System.Drawing.Point(216, 0);
            this.toggleBtnEditIP.Margin = new System.Windows.Forms.Padding(16, 0, 0, 0);
            this.toggleBtnEditIP.Name = "toggleBtnEditIP";
            this.toggleBtnEditIP.ScreenTip.Text = "Edit IP";
            this.toggleBtnEditIP.Size = new System.Drawing.Size(23, 23);
            this.toggleBtnEditIP.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ERP_EditIP)});
            this.toggleBtnEditIP.TabIndex = 7;
            this.toggleBtnEditIP.PressedChanged += new System.EventHandler(this.toggleBtnEditIP_PressedChanged);
            // 
            // buttonCheckIP
            // 
            this.buttonCheckIP.Enabled = false;
            this.buttonCheckIP.Id = "9c91a47d-77c3-49fd-a3a8-4063a49d24ed";
            this.buttonCheckIP.Location = new System.Drawing.Point(0, 65);
            this.buttonCheckIP.Margin = new System.Windows.Forms.Padding(0, 5, 16, 10);
            this.buttonCheckIP.Name = "buttonCheckIP";
            this.buttonCheckIP.ScreenTip.Text = "Check connection";
            this.buttonCheckIP.Size = new System.Drawing.Size(193, 23);
            this.buttonCheckIP.TabIndex = 8;
            this.buttonCheckIP.Text = "Проверить";
            this.buttonCheckIP.Click += new System.EventHandler(this.btnCheckIP_Click);
            // 
            // progressBarChecking
            // 
            this.progressBarChecking.BarFont = new System.Drawing.Font("Segoe UI", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.progressBarChecking.BarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarChecking.BarText = "Checking...";
            this.tableLayoutPanelCommunication.SetColumnSpan(this.progressBarChecking, 2);
            this.progressBarChecking.Location = new System.Drawing.Point(0, 100);
            this.progressBarChecking.Margin = new System.Windows.Forms.Padding(0);
            this.progressBarChecking.Name = "progressBarChecking";
            this.progressBarChecking.Size = new System.Drawing.Size(448, 23);
            this.progressBarChecking.TabIndex = 11;
            this.progressBarChecking.Visible = false;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(728, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ERPCalibration_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Evoked Response Potentials settings.";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.UseVisualThemeForForeground = false;
            // 
            // tableLayoutPanelOptions
            // 
            this.tableLayoutPanelOptions.ColumnCount = 2;
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOptions.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanelOptions.Controls.Add(this.labelDisplayOn, 0, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.galleryDisplays, 1, 0);
            this.tableLayoutPanelOptions.Controls.Add(this.galleryWindowSize, 1, 1);
            this.tableLayoutPanelOptions.Controls.Add(this.checkBoxResolutionAdjustment, 0, 3);
            this.tableLayoutPanelOptions.Controls.Add(this.labelTestTrialAmount, 0, 5);
            this.tableLayoutPanelOptions.Controls.Add(this.galleryImageScaling, 1, 4);
            this.tableLayoutPanelOptions.Controls.Add(this.spinBoxTestTrialAmount, 1, 5);
            this.tableLayoutPanelOptions.Controls.Add(this.labelImageScaling, 0, 4);
            this.tableLayoutPanelOptions.Location = new System.Drawing.Point(28, 78);
            this.tableLayoutPanelOptions.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.tableLayoutPanelOptions.Name = "tableLayoutPanelOptions";
            this.tableLayoutPanelOptions.RowCount = 6;
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelOptions.Size = new System.Drawing.Size(533, 218);
            this.tableLayoutPanelOptions.TabIndex = 14;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(labelDisplayMode);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonFullScreen);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonWindow);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 32);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(168, 55);
            this.flowLayoutPanel1.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(3, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = " ";
            // 
            // labelDisplayMode
            // 
            labelDisplayMode.AccessibleName = "  ";
            labelDisplayMode.AutoSize = false;
            this.flowLayoutPanel1.SetFlowBreak(labelDisplayMode, true);
            labelDisplayMode.Location = new System.Drawing.Point(3, 0);
            labelDisplayMode.Name = "labelDisplayMode";
            labelDisplayMode.Size = new System.Drawing.Size(79, 17);
            labelDisplayMode.TabIndex = 7;
            labelDisplayMode.Text = "_Display Mode";
            // 
            // radioButtonFullScreen
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.radioButtonFullScreen, true);
            this.radioButtonFullScreen.Id = "600c490b-55d8-46cb-959a-455680658697";
            this.radioButtonFullScreen.Location = new System.Drawing.Point(16, 19);
            this.radioButtonFullScreen.Margin = new System.Windows.Forms.Padding(16, 2, 0, 0);
            this.radioButtonFullScreen.Name = "radioButtonFullScreen";
            this.radioButtonFullScreen.RadioGroupName = "showMode";
            this.radioButtonFullScreen.Size = new System.Drawing.Size(75, 17);
            this.radioButtonFullScreen.TabIndex = 1;
            this.radioButtonFullScreen.Text = "Full Screen";
            this.radioButtonFullScreen.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButtonWindow
            // 
            this.radioButtonWindow.Checked = true;
            this.radioButtonWindow.Id = "4f65bdfd-d6b7-47e4-903a-e01f42fea600";
            this.radioButtonWindow.Location = new System.Drawing.Point(16, 38);
            this.radioButtonWindow.Margin = new System.Windows.Forms.Padding(16, 2, 0, 0);
            this.radioButtonWindow.Name = "radioButtonWindow";
            this.radioButtonWindow.RadioGroupName = "showMode";
            this.radioButtonWindow.Size = new System.Drawing.Size(61, 17);
            this.radioButtonWindow.TabIndex = 3;
            this.radioButtonWindow.Text = "Window";
            this.radioButtonWindow.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // labelDisplayOn
            // 
            this.labelDisplayOn.AutoSize = false;
            this.labelDisplayOn.Location = new System.Drawing.Point(0, 3);
            this.labelDisplayOn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 10);
            this.labelDisplayOn.Name = "labelDisplayOn";
            this.labelDisplayOn.Size = new System.Drawing.Size(193, 19);
            this.labelDisplayOn.TabIndex = 7;
            this.labelDisplayOn.Text = "_Display Visual stimuli on:";
            this.labelDisplayOn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryDisplays
            // 
            this.galleryDisplays.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryDisplays.ExpandButtonVisible = false;
            this.galleryDisplays.Id = "2fac7d28-28b8-4293-9206-56e328000a09";
            this.galleryDisplays.ImageToTextSpace = 4;
            this.galleryDisplays.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryDisplays.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryDisplays.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryDisplays.ItemCategoryFilterDropDownVisible = false;
            this.galleryDisplays.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryDisplays.ItemHeight = 76;
            this.galleryDisplays.ItemWidth = 100;
            this.galleryDisplays.Location = new System.Drawing.Point(193, 0);
            this.galleryDisplays.MaximumItemsInRowCount = 3;
            this.galleryDisplays.MinimumItemsInRowCount = 1;
            this.galleryDisplays.Name = "galleryDisplays";
            this.galleryDisplays.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryDisplays.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryDisplays.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryDisplays.Popup.RedirectKeyboardInputToChild = false;
            this.galleryDisplays.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryDisplays.PopupMaximumItemsInRowCount = 3;
            this.galleryDisplays.PopupMinimumItemsInRowCount = 1;
            this.galleryDisplays.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryDisplays.Size = new System.Drawing.Size(117, 23);
            this.galleryDisplays.TabIndex = 2;
            this.galleryDisplays.Text = "Display";
            this.galleryDisplays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryDisplays.DrawItem += new System.EventHandler<Elegant.Ui.GalleryDrawItemEventArgs>(this.galleryDisplays_DrawItem);
            this.galleryDisplays.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryDisplays_SelectedItemChanged);
            // 
            // galleryWindowSize
            // 
            this.galleryWindowSize.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.galleryWindowSize.AutoEllipsis = true;
            this.galleryWindowSize.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryWindowSize.CustomOwnerDraw = true;
            this.galleryWindowSize.DefaultPreferedSizeMode = true;
            this.galleryWindowSize.DrawHeaderFromSelected = true;
            this.galleryWindowSize.ExpandButtonVisible = false;
            this.galleryWindowSize.ExpandedLayout = false;
            this.galleryWindowSize.HeaderText = null;
            this.galleryWindowSize.Id = "ed944009-ef72-4634-80a9-65bf99641eca";
            this.galleryWindowSize.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindowSize.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindowSize.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindowSize.ItemCategoryFilterDropDownVisible = false;
            this.galleryWindowSize.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryWindowSize.ItemHeight = 24;
            this.galleryWindowSize.ItemWidth = 100;
            this.galleryWindowSize.Location = new System.Drawing.Point(193, 64);
            this.galleryWindowSize.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.galleryWindowSize.Name = "galleryWindowSize";
            this.galleryWindowSize.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryWindowSize.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryWindowSize.Popup.RedirectKeyboardInputToChild = false;
            this.galleryWindowSize.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryWindowSize.PopupMaximumItemsInRowCount = 1;
            this.galleryWindowSize.PopupMinimumItemsInRowCount = 1;
            this.galleryWindowSize.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryWindowSize.ScaleBounds = false;
            this.galleryWindowSize.ScaleItemsBounds = true;
            this.galleryWindowSize.Size = new System.Drawing.Size(117, 23);
            this.galleryWindowSize.TabIndex = 4;
            this.galleryWindowSize.Text = "glWindowSize";
            this.galleryWindowSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindowSize.UseMnemonic = false;
            // 
            // checkBoxResolutionAdjustment
            // 
            this.tableLayoutPanelOptions.SetColumnSpan(this.checkBoxResolutionAdjustment, 2);
            this.checkBoxResolutionAdjustment.Id = "3b6a12e8-a89a-4431-9100-68a5921698ac";
            this.checkBoxResolutionAdjustment.Location = new System.Drawing.Point(0, 97);
            this.checkBoxResolutionAdjustment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.checkBoxResolutionAdjustment.Name = "checkBoxResolutionAdjustment";
            this.checkBoxResolutionAdjustment.Size = new System.Drawing.Size(300, 17);
            this.checkBoxResolutionAdjustment.TabIndex = 1;
            this.checkBoxResolutionAdjustment.Text = "Reduce resolution of the monitor to improve quality";
            // 
            // labelTestTrialAmount
            // 
            this.labelTestTrialAmount.Location = new System.Drawing.Point(0, 173);
            this.labelTestTrialAmount.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelTestTrialAmount.Name = "labelTestTrialAmount";
            this.labelTestTrialAmount.Size = new System.Drawing.Size(114, 15);
            this.labelTestTrialAmount.TabIndex = 5;
            this.labelTestTrialAmount.Text = "labelTestTrialAmount";
            // 
            // galleryImageScaling
            // 
            this.galleryImageScaling.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryImageScaling.DefaultPreferedSizeMode = false;
            this.galleryImageScaling.DisableInactiveTextStyle = false;
            this.galleryImageScaling.DrawHeaderFromSelected = true;
            this.galleryImageScaling.DrawItemInfoInHeader = true;
            this.galleryImageScaling.ExpandButtonVisible = false;
            this.galleryImageScaling.ExpandedLayout = false;
            this.galleryImageScaling.HeaderImage = null;
            this.galleryImageScaling.HeaderText = null;
            this.galleryImageScaling.Id = "db093487-5dac-4e24-bc70-c4f0211e36ba";
            this.galleryImageScaling.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.galleryImageScaling.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryImageScaling.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryImageScaling.ItemCategoryFilterDropDownVisible = false;
            this.galleryImageScaling.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryImageScaling.ItemHeight = 40;
            this.galleryImageScaling.ItemWidth = 120;
            this.galleryImageScaling.Location = new System.Drawing.Point(193, 124);
            this.galleryImageScaling.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.galleryImageScaling.MaxInRibbonTextLength = 100;
            this.galleryImageScaling.Name = "galleryImageScaling";
            this.galleryImageScaling.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryImageScaling.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryImageScaling.Popup.RedirectKeyboardInputToChild = false;
            this.galleryImageScaling.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryImageScaling.PopupMaximumItemsInRowCount = 1;
            this.galleryImageScaling.PopupMinimumItemsInRowCount = 1;
            this.galleryImageScaling.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryImageScaling.ScaleBounds = false;
            this.galleryImageScaling.ScaleItemsBounds = false;
            this.galleryImageScaling.SelectedIsNullImage = null;
            this.galleryImageScaling.SelectedIsNullText = null;
            this.galleryImageScaling.Size = new System.Drawing.Size(117, 36);
            this.galleryImageScaling.TabIndex = 6;
            this.galleryImageScaling.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.galleryImageScaling.UseMnemonic = false;
            // 
            // spinBoxTestTrialAmount
            // 
            this.spinBoxTestTrialAmount.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.spinBoxTestTrialAmount.Id = "fcc4a827-673f-41c6-a29d-a949f66e67e9";
            this.spinBoxTestTrialAmount.Location = new System.Drawing.Point(194, 170);
            this.spinBoxTestTrialAmount.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinBoxTestTrialAmount.Name = "spinBoxTestTrialAmount";
            this.spinBoxTestTrialAmount.ProcessTabAsKey = false;
            this.spinBoxTestTrialAmount.Size = new System.Drawing.Size(115, 23);
            this.spinBoxTestTrialAmount.TabIndex = 1;
            this.spinBoxTestTrialAmount.TextEditorWidth = 92;
            // 
            // labelImageScaling
            // 
            this.labelImageScaling.Location = new System.Drawing.Point(0, 142);
            this.labelImageScaling.Margin = new System.Windows.Forms.Padding(0, 18, 0, 0);
            this.labelImageScaling.Name = "labelImageScaling";
            this.labelImageScaling.Size = new System.Drawing.Size(73, 15);
            this.labelImageScaling.TabIndex = 7;
            this.labelImageScaling.Text = "_Scale Images";
            // 
            // sepERPCommunication
            // 
            this.sepERPCommunication.AutoSize = false;
            this.sepERPCommunication.Dock = System.Windows.Forms.DockStyle.Top;
            this.sepERPCommunication.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sepERPCommunication.Id = "e09d8655-56d8-4ded-9259-15b7ca441fc1";
            this.sepERPCommunication.Location = new System.Drawing.Point(14, 296);
            this.sepERPCommunication.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.sepERPCommunication.Name = "sepERPCommunication";
            this.sepERPCommunication.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.sepERPCommunication.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.sepERPCommunication.Size = new System.Drawing.Size(700, 22);
            this.sepERPCommunication.TabIndex = 73;
            this.sepERPCommunication.Text = "_Communication";
            // 
            // ERPOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ERPOptionsPage";
            this.Size = new System.Drawing.Size(728, 562);
            this.Tag = "ERP";
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelCommunication.ResumeLayout(false);
            this.tableLayoutPanelCommunication.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanelIP.ResumeLayout(false);
            this.flowLayoutPanelIP.PerformLayout();
            this.tableLayoutPanelOptions.ResumeLayout(false);
            this.tableLayoutPanelOptions.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDisplays.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDisplays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowSize.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryImageScaling.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryImageScaling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBoxTestTrialAmount)).EndInit();
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.Separator sepErpOutput;
        private Elegant.Ui.Label labelCaption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCommunication;
        private Elegant.Ui.Separator sepERPCommunication;
        private Elegant.Ui.PictureBox pictureBoxResultChecking;
        private Elegant.Ui.Label labelErpState;
        private Controls.ProgressBarWithText progressBarChecking;
        private Elegant.Ui.Button buttonCheckIP;
        private Elegant.Ui.ToggleButton toggleBtnEditIP;
        private Elegant.Ui.MaskedTextBox textBoxIP;
        private Elegant.Ui.CheckBox checkBoxSeparatePC;
        private Elegant.Ui.Label label18;
        private Elegant.Ui.ComboBox comboBoxComputers;
        private Elegant.Ui.Button buttonAutomaticSearch;

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOptions;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Elegant.Ui.Label label1;
        private Elegant.Ui.RadioButton radioButtonFullScreen;
        private Elegant.Ui.RadioButton radioButtonWindow;
        private Elegant.Ui.Label labelDisplayOn;
        private Elegant.Ui.Gallery galleryDisplays;
        private Controls.TextDropDownGallery galleryWindowSize;
        private Elegant.Ui.CheckBox checkBoxResolutionAdjustment;
        private Elegant.Ui.Label labelTestTrialAmount;
        private Controls.ImageDropDownGallery galleryImageScaling;
        private NumericUpDownExt spinBoxTestTrialAmount;
        private Elegant.Ui.Label labelImageScaling;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelIP;
    }
}
