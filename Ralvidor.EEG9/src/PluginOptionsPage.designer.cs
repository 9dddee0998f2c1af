namespace Ralvidor.EEG9
{
    partial class PluginOptionsPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GalleryExt galleryPlugins;
        private Elegant.Ui.Button buttonDeletePlugin;
        private Elegant.Ui.Button buttonDownPlugin;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
        private System.Windows.Forms.FlowLayoutPanel panelCProgs;
        private Elegant.Ui.Label labelPluginName;
        private Elegant.Ui.TextBox textBoxPluginName;
        private Elegant.Ui.Label labelPluginIcon;
        private EEG9.Controls.ImageDropDownGallery galleryBandIcon;
        private Elegant.Ui.Label labelPluginShortcut;
        private Elegant.Ui.TextBox textBoxPluginShortcut;
        private Elegant.Ui.Label labelCaption;
        private Elegant.Ui.Label labelPath;
        private Elegant.Ui.CheckBox checkBoxIsActive;
        private Elegant.Ui.TextBox textBoxPath;
        private Elegant.Ui.Button buttonEditPath;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPath;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelIntervalOptions;
        private Elegant.Ui.RadioButton radioButtonMarkers;
        private Elegant.Ui.RadioButton radioButtonMarkersOrWholeFile;
        private Elegant.Ui.RadioButton radioButtonByUserRequest;
        private Elegant.Ui.CheckBox checkBoxExportRawData;
        private Elegant.Ui.Label labelExportRange;
        private Elegant.Ui.RadioButton radioButtonWholeFile;
        private Elegant.Ui.CheckBox checkBoxExportWithoutArtefacts;
        private Elegant.Ui.Button buttonUpPlugin;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private Elegant.Ui.CheckBox checkBoxTransferRawData;
        private Elegant.Ui.Separator separatorLibrary;
        private Elegant.Ui.Separator separatorOnlineExport;
        private Elegant.Ui.Button buttonAddPlugin;
        private Elegant.Ui.Button buttonCopyPlugin;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Elegant.Ui.Separator separatorParameters;
        private Elegant.Ui.Button buttonLoadPlugin;
        private EEG9.Controls.TextDropDownGallery galleryLSLMode;
        private Elegant.Ui.Label labelLSLDataType;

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
            this.buttonDeletePlugin = new Elegant.Ui.Button();
            this.buttonDownPlugin = new Elegant.Ui.Button();
            this.buttonUpPlugin = new Elegant.Ui.Button();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelLSLDataType = new Elegant.Ui.Label();
            this.separatorOnlineExport = new Elegant.Ui.Separator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxIsActive = new Elegant.Ui.CheckBox();
            this.tableLayoutPanelPath = new System.Windows.Forms.TableLayoutPanel();
            this.labelPath = new Elegant.Ui.Label();
            this.buttonEditPath = new Elegant.Ui.Button();
            this.textBoxPath = new Elegant.Ui.TextBox();
            this.labelExportRange = new Elegant.Ui.Label();
            this.tableLayoutPanelIntervalOptions = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonWholeFile = new Elegant.Ui.RadioButton();
            this.radioButtonMarkers = new Elegant.Ui.RadioButton();
            this.radioButtonMarkersOrWholeFile = new Elegant.Ui.RadioButton();
            this.radioButtonByUserRequest = new Elegant.Ui.RadioButton();
            this.checkBoxExportWithoutArtefacts = new Elegant.Ui.CheckBox();
            this.checkBoxExportRawData = new Elegant.Ui.CheckBox();
            this.labelCaption = new Elegant.Ui.Label();
            this.panelCProgs = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPluginName = new Elegant.Ui.Label();
            this.textBoxPluginName = new Elegant.Ui.TextBox();
            this.labelPluginShortcut = new Elegant.Ui.Label();
            this.textBoxPluginShortcut = new Elegant.Ui.TextBox();
            this.labelPluginIcon = new Elegant.Ui.Label();
            this.galleryBandIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddPlugin = new Elegant.Ui.Button();
            this.buttonLoadPlugin = new Elegant.Ui.Button();
            this.buttonCopyPlugin = new Elegant.Ui.Button();
            this.galleryPlugins = new GalleryExt();
            this.separatorLibrary = new Elegant.Ui.Separator();
            this.separatorParameters = new Elegant.Ui.Separator();
            this.checkBoxTransferRawData = new Elegant.Ui.CheckBox();
            this.galleryLSLMode = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelPath.SuspendLayout();
            this.tableLayoutPanelIntervalOptions.SuspendLayout();
            this.panelCProgs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).BeginInit();
            this.flowLayoutPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlugins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlugins.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLSLMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLSLMode.Popup)).BeginInit();
            this.SuspendLayout();
            //
            // buttonDeletePlugin
            //
            this.buttonDeletePlugin.Enabled = false;
            this.buttonDeletePlugin.Id = "d4ef1fe4-fbd1-4973-ab2e-35de3a1bfee5";
            this.buttonDeletePlugin.Location = new System.Drawing.Point(2, 170);
            this.buttonDeletePlugin.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeletePlugin.Name = "buttonDeletePlugin";
            this.buttonDeletePlugin.Size = new System.Drawing.Size(24, 24);
            this.buttonDeletePlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeletePlugin.TabIndex = 5;
            //
            // buttonDownPlugin
            //
            this.buttonDownPlugin.Id = "1afaeb89-7bd6-44ae-9671-7c8d99d8aaf5";
            this.buttonDownPlugin.Location = new System.Drawing.Point(2, 132);
            this.buttonDownPlugin.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownPlugin.Name = "buttonDownPlugin";
            this.buttonDownPlugin.Size = new System.Drawing.Size(24, 24);
            this.buttonDownPlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownPlugin.TabIndex = 4;
            //
            // buttonUpPlugin
            //
            this.buttonUpPlugin.Id = "db20c8b8-05ba-43ed-840e-8b7c68d49f09";
            this.buttonUpPlugin.Location = new System.Drawing.Point(2, 101);
            this.buttonUpPlugin.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpPlugin.Name = "buttonUpBand";
            this.buttonUpPlugin.Size = new System.Drawing.Size(24, 24);
            this.buttonUpPlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpPlugin.TabIndex = 3;
            //
            // tableLayoutPanelMain
            //
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 42.46575F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 57.53425F));
            this.tableLayoutPanelMain.Controls.Add(this.labelLSLDataType, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.separatorOnlineExport, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelCProgs, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.galleryPlugins, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorLibrary, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorParameters, 3, 1);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxTransferRawData, 3, 6);
            this.tableLayoutPanelMain.Controls.Add(this.galleryLSLMode, 1, 6);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.MinimumSize = new System.Drawing.Size(600, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 8;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(934, 656);
            this.tableLayoutPanelMain.TabIndex = 0;
            //
            // labelLSLDataType
            //
            this.labelLSLDataType.AutoSize = false;
            this.labelLSLDataType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelLSLDataType.Location = new System.Drawing.Point(28, 600);
            this.labelLSLDataType.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.labelLSLDataType.Name = "labelLSLDataType";
            this.labelLSLDataType.Size = new System.Drawing.Size(72, 23);
            this.labelLSLDataType.TabIndex = 37;
            this.labelLSLDataType.Text = "_Data Type:";
            this.labelLSLDataType.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // separatorOnlineExport
            //
            this.separatorOnlineExport.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorOnlineExport, 4);
            this.separatorOnlineExport.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorOnlineExport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorOnlineExport.Id = "73ea7adb-e096-49e4-b67e-e18a7bdde091";
            this.separatorOnlineExport.Location = new System.Drawing.Point(14, 569);
            this.separatorOnlineExport.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorOnlineExport.Name = "separatorOnlineExport";
            this.separatorOnlineExport.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorOnlineExport.Size = new System.Drawing.Size(906, 24);
            this.separatorOnlineExport.TabIndex = 35;
            this.separatorOnlineExport.Text = "Advanced options";
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Controls.Add(this.checkBoxIsActive);
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanelPath);
            this.flowLayoutPanel1.Controls.Add(this.labelExportRange);
            this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanelIntervalOptions);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxExportWithoutArtefacts);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxExportRawData);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(502, 78);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(374, 274);
            this.flowLayoutPanel1.TabIndex = 3;
            //
            // checkBoxIsActive
            //
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxIsActive, true);
            this.checkBoxIsActive.Id = "f6ebb287-9198-4556-ab0a-23c18451a29f";
            this.checkBoxIsActive.Location = new System.Drawing.Point(0, 0);
            this.checkBoxIsActive.Name = "checkBoxIsActive";
            this.checkBoxIsActive.Size = new System.Drawing.Size(75, 20);
            this.checkBoxIsActive.TabIndex = 0;
            this.checkBoxIsActive.Text = "Is Active";
            //
            // tableLayoutPanelPath
            //
            this.tableLayoutPanelPath.AutoSize = true;
            this.tableLayoutPanelPath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelPath.ColumnCount = 3;
            this.tableLayoutPanelPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPath.Controls.Add(this.labelPath, 0, 0);
            this.tableLayoutPanelPath.Controls.Add(this.buttonEditPath, 2, 0);
            this.tableLayoutPanelPath.Controls.Add(this.textBoxPath, 1, 0);
            this.flowLayoutPanel1.SetFlowBreak(this.tableLayoutPanelPath, true);
            this.tableLayoutPanelPath.Location = new System.Drawing.Point(0, 30);
            this.tableLayoutPanelPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.tableLayoutPanelPath.Name = "tableLayoutPanelPath";
            this.tableLayoutPanelPath.RowCount = 1;
            this.tableLayoutPanelPath.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPath.Size = new System.Drawing.Size(295, 23);
            this.tableLayoutPanelPath.TabIndex = 29;
            //
            // labelPath
            //
            this.labelPath.Location = new System.Drawing.Point(0, 4);
            this.labelPath.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(24, 15);
            this.labelPath.TabIndex = 1;
            this.labelPath.Text = "Path";
            //
            // buttonEditPath
            //
            this.buttonEditPath.Id = "85e702b6-46cb-4dd2-8d49-00969c36e74a";
            this.buttonEditPath.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonEditPath.Location = new System.Drawing.Point(272, 0);
            this.buttonEditPath.Name = "buttonEditPath";
            this.buttonEditPath.Size = new System.Drawing.Size(23, 23);
            this.buttonEditPath.TabIndex = 2;
            this.buttonEditPath.Text = "...";
            this.buttonEditPath.Click += new System.EventHandler(this.buttonEditPath_Click);
            //
            // textBoxPath
            //
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Id = "2bf9b333-80d3-4e09-8a1e-7bb1e5913c42";
            this.textBoxPath.Location = new System.Drawing.Point(34, 0);
            this.textBoxPath.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(228, 23);
            this.textBoxPath.TabIndex = 1;
            this.textBoxPath.Tag = "";
            this.textBoxPath.TextEditorWidth = 253;
            //
            // labelExportRange
            //
            this.labelExportRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelExportRange.AutoSize = false;
            this.flowLayoutPanel1.SetFlowBreak(this.labelExportRange, true);
            this.labelExportRange.Location = new System.Drawing.Point(0, 67);
            this.labelExportRange.Margin = new System.Windows.Forms.Padding(0, 7, 14, 7);
            this.labelExportRange.Name = "labelExportRange";
            this.labelExportRange.Size = new System.Drawing.Size(163, 18);
            this.labelExportRange.TabIndex = 30;
            this.labelExportRange.Text = "Export Range:";
            //
            // tableLayoutPanelIntervalOptions
            //
            this.tableLayoutPanelIntervalOptions.ColumnCount = 2;
            this.tableLayoutPanelIntervalOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelIntervalOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelIntervalOptions.Controls.Add(this.radioButtonWholeFile, 1, 0);
            this.tableLayoutPanelIntervalOptions.Controls.Add(this.radioButtonMarkers, 1, 1);
            this.tableLayoutPanelIntervalOptions.Controls.Add(this.radioButtonMarkersOrWholeFile, 1, 2);
            this.tableLayoutPanelIntervalOptions.Controls.Add(this.radioButtonByUserRequest, 1, 3);
            this.flowLayoutPanel1.SetFlowBreak(this.tableLayoutPanelIntervalOptions, true);
            this.tableLayoutPanelIntervalOptions.Location = new System.Drawing.Point(14, 92);
            this.tableLayoutPanelIntervalOptions.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.tableLayoutPanelIntervalOptions.Name = "tableLayoutPanelIntervalOptions";
            this.tableLayoutPanelIntervalOptions.RowCount = 4;
            this.tableLayoutPanelIntervalOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelIntervalOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelIntervalOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelIntervalOptions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelIntervalOptions.Size = new System.Drawing.Size(415, 87);
            this.tableLayoutPanelIntervalOptions.TabIndex = 30;
            //
            // radioButtonWholeFile
            //
            this.radioButtonWholeFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonWholeFile.Id = "94e72672-5350-4f38-856f-0f31330978a9";
            this.radioButtonWholeFile.Location = new System.Drawing.Point(0, 0);
            this.radioButtonWholeFile.Name = "radioButtonWholeFile";
            this.radioButtonWholeFile.RadioGroupName = "Range";
            this.radioButtonWholeFile.Size = new System.Drawing.Size(415, 20);
            this.radioButtonWholeFile.TabIndex = 3;
            this.radioButtonWholeFile.Text = "All File";
            //
            // radioButtonMarkers
            //
            this.radioButtonMarkers.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonMarkers.Id = "f187d771-db31-46b9-b962-47a4062c1ed6";
            this.radioButtonMarkers.Location = new System.Drawing.Point(0, 20);
            this.radioButtonMarkers.Name = "radioButtonMarkers";
            this.radioButtonMarkers.RadioGroupName = "Range";
            this.radioButtonMarkers.Size = new System.Drawing.Size(415, 20);
            this.radioButtonMarkers.TabIndex = 4;
            this.radioButtonMarkers.Text = "Markers";
            //
            // radioButtonMarkersOrWholeFile
            //
            this.radioButtonMarkersOrWholeFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonMarkersOrWholeFile.Id = "37a5dfc8-80a3-4fcc-a5df-4d3930eaf2ca";
            this.radioButtonMarkersOrWholeFile.Location = new System.Drawing.Point(0, 40);
            this.radioButtonMarkersOrWholeFile.Name = "radioButtonMarkersOrWholeFile";
            this.radioButtonMarkersOrWholeFile.RadioGroupName = "Range";
            this.radioButtonMarkersOrWholeFile.Size = new System.Drawing.Size(415, 20);
            this.radioButtonMarkersOrWholeFile.TabIndex = 5;
            this.radioButtonMarkersOrWholeFile.Text = "Markers or All File";
            //
            // radioButtonByUserRequest
            //
            this.radioButtonByUserRequest.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonByUserRequest.Id = "e08a5962-5cc1-4fb9-8848-9d7a1d4ea820";
            this.radioButtonByUserRequest.Location = new System.Drawing.Point(0, 60);
            this.radioButtonByUserRequest.Name = "radioButtonByUserRequest";
            this.radioButtonByUserRequest.RadioGroupName = "Range";
            this.radioButtonByUserRequest.Size = new System.Drawing.Size(415, 28);
            this.radioButtonByUserRequest.TabIndex = 6;
            this.radioButtonByUserRequest.Text = "By user request";
            //
            // checkBoxExportWithoutArtefacts
            //
            this.checkBoxExportWithoutArtefacts.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxExportWithoutArtefacts, true);
            this.checkBoxExportWithoutArtefacts.Id = "c75f58e7-cfdd-4394-a030-8e4bcbd2dd29";
            this.checkBoxExportWithoutArtefacts.Location = new System.Drawing.Point(0, 186);
            this.checkBoxExportWithoutArtefacts.Name = "checkBoxExportWithoutArtefacts";
            this.checkBoxExportWithoutArtefacts.Size = new System.Drawing.Size(301, 20);
            this.checkBoxExportWithoutArtefacts.TabIndex = 7;
            this.checkBoxExportWithoutArtefacts.Text = "Export without artifacts";
            //
            // checkBoxExportRawData
            //
            this.checkBoxExportRawData.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxExportRawData, true);
            this.checkBoxExportRawData.Id = "7a1ce08a-4fe7-4603-9f36-f6955581600a";
            this.checkBoxExportRawData.Location = new System.Drawing.Point(0, 206);
            this.checkBoxExportRawData.Name = "checkBoxExportRawData";
            this.checkBoxExportRawData.Size = new System.Drawing.Size(301, 20);
            this.checkBoxExportRawData.TabIndex = 8;
            this.checkBoxExportRawData.Text = "Export raw data";
            //
            // labelCaption
            //
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 4);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(934, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPagePlugins_32)});
            this.labelCaption.TabIndex = 11;
            this.labelCaption.Text = "Plugin and Export Settings";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.UseVisualThemeForForeground = false;
            //
            // panelCProgs
            //
            this.panelCProgs.AutoSize = true;
            this.panelCProgs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.SetColumnSpan(this.panelCProgs, 2);
            this.panelCProgs.Controls.Add(this.labelPluginName);
            this.panelCProgs.Controls.Add(this.textBoxPluginName);
            this.panelCProgs.Controls.Add(this.labelPluginShortcut);
            this.panelCProgs.Controls.Add(this.textBoxPluginShortcut);
            this.panelCProgs.Controls.Add(this.labelPluginIcon);
            this.panelCProgs.Controls.Add(this.galleryBandIcon);
            this.panelCProgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCProgs.Location = new System.Drawing.Point(42, 433);
            this.panelCProgs.Margin = new System.Windows.Forms.Padding(42, 0, 0, 14);
            this.panelCProgs.Name = "panelCProgs";
            this.panelCProgs.Size = new System.Drawing.Size(397, 94);
            this.panelCProgs.TabIndex = 2;
            //
            // labelPluginName
            //
            this.labelPluginName.AutoSize = false;
            this.labelPluginName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPluginName.Location = new System.Drawing.Point(0, 0);
            this.labelPluginName.Name = "labelPluginName";
            this.labelPluginName.Size = new System.Drawing.Size(72, 23);
            this.labelPluginName.TabIndex = 0;
            this.labelPluginName.Text = "Name";
            this.labelPluginName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxPluginName
            //
            this.textBoxPluginName.Enabled = false;
            this.panelCProgs.SetFlowBreak(this.textBoxPluginName, true);
            this.textBoxPluginName.Id = "e10a82ea-e4a2-4797-967e-b797928fc0eb";
            this.textBoxPluginName.Location = new System.Drawing.Point(72, 0);
            this.textBoxPluginName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxPluginName.Name = "textBoxPluginName";
            this.textBoxPluginName.Size = new System.Drawing.Size(171, 23);
            this.textBoxPluginName.TabIndex = 0;
            this.textBoxPluginName.TextEditorWidth = 165;
            //
            // labelPluginShortcut
            //
            this.labelPluginShortcut.AutoSize = false;
            this.labelPluginShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPluginShortcut.Location = new System.Drawing.Point(0, 27);
            this.labelPluginShortcut.Name = "labelPluginShortcut";
            this.labelPluginShortcut.Size = new System.Drawing.Size(72, 23);
            this.labelPluginShortcut.TabIndex = 2;
            this.labelPluginShortcut.Text = "Shortcut";
            this.labelPluginShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxPluginShortcut
            //
            this.textBoxPluginShortcut.AcceptsReturn = true;
            this.textBoxPluginShortcut.AcceptsTab = true;
            this.panelCProgs.SetFlowBreak(this.textBoxPluginShortcut, true);
            this.textBoxPluginShortcut.Id = "48b27cd2-bebc-42ed-bc9f-32348f17c60f";
            this.textBoxPluginShortcut.Location = new System.Drawing.Point(72, 27);
            this.textBoxPluginShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 1, 4);
            this.textBoxPluginShortcut.Name = "textBoxPluginShortcut";
            this.textBoxPluginShortcut.Size = new System.Drawing.Size(125, 23);
            this.textBoxPluginShortcut.TabIndex = 1;
            this.textBoxPluginShortcut.TextEditorWidth = 119;
            this.textBoxPluginShortcut.WordWrap = false;
            //
            // labelPluginIcon
            //
            this.labelPluginIcon.AutoSize = false;
            this.labelPluginIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPluginIcon.Location = new System.Drawing.Point(0, 54);
            this.labelPluginIcon.Name = "labelPluginIcon";
            this.labelPluginIcon.Size = new System.Drawing.Size(72, 23);
            this.labelPluginIcon.TabIndex = 4;
            this.labelPluginIcon.Text = "Icon";
            this.labelPluginIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPluginIcon.Visible = false;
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
            this.galleryBandIcon.Id = "156c3b85-9011-4e35-8684-bbf3263cacbf";
            this.galleryBandIcon.InformativenessFixedLevel = Elegant.Ui.GalleryInformativenessLevel.DropDownLargeImage;
            this.galleryBandIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryBandIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.LargeImageAndText;
            this.galleryBandIcon.ItemHeight = 40;
            this.galleryBandIcon.ItemWidth = 40;
            this.galleryBandIcon.Location = new System.Drawing.Point(72, 54);
            this.galleryBandIcon.MaximumItemsInRowCount = 4;
            this.galleryBandIcon.MaxInRibbonTextLength = 100;
            this.galleryBandIcon.MinimumItemsInRowCount = 4;
            this.galleryBandIcon.Name = "galleryBandIcon";
            this.galleryBandIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryBandIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryBandIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomRight;
            this.galleryBandIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryBandIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryBandIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryBandIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.VisibleItemsOnly;
            this.galleryBandIcon.ScaleBounds = false;
            this.galleryBandIcon.ScaleItemsBounds = false;
            this.galleryBandIcon.SelectedIsNullImage = null;
            this.galleryBandIcon.SelectedIsNullText = null;
            this.galleryBandIcon.Size = new System.Drawing.Size(60, 40);
            this.galleryBandIcon.TabIndex = 2;
            this.galleryBandIcon.UseMnemonic = false;
            this.galleryBandIcon.Visible = false;
            //
            // flowLayoutPanelButtons
            //
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonAddPlugin);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonLoadPlugin);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCopyPlugin);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonUpPlugin);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonDownPlugin);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonDeletePlugin);
            this.flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelButtons.Location = new System.Drawing.Point(446, 92);
            this.flowLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelButtons, 2);
            this.flowLayoutPanelButtons.Size = new System.Drawing.Size(28, 194);
            this.flowLayoutPanelButtons.TabIndex = 1;
            //
            // buttonAddPlugin
            //
            this.buttonAddPlugin.Id = "984561b0-11e6-4917-b537-9259cfa91271";
            this.buttonAddPlugin.Location = new System.Drawing.Point(0, 0);
            this.buttonAddPlugin.Name = "buttonAddPlugin";
            this.buttonAddPlugin.Size = new System.Drawing.Size(28, 28);
            this.buttonAddPlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddPlugin.TabIndex = 0;
            //
            // buttonLoadPlugin
            //
            this.buttonLoadPlugin.Id = "3fc8bf8e-6647-4f60-af1a-1e364eafa4b0";
            this.buttonLoadPlugin.Location = new System.Drawing.Point(0, 28);
            this.buttonLoadPlugin.Name = "buttonLoadPlugin";
            this.buttonLoadPlugin.Size = new System.Drawing.Size(28, 28);
            this.buttonLoadPlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonLoadPlugin.TabIndex = 1;
            this.buttonLoadPlugin.Click += new System.EventHandler(this.buttonLoad_Click);
            //
            // buttonCopyPlugin
            //
            this.buttonCopyPlugin.Id = "895f762f-3fd3-44f4-b242-ade72dd5aea9";
            this.buttonCopyPlugin.Location = new System.Drawing.Point(2, 63);
            this.buttonCopyPlugin.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyPlugin.Name = "buttonCopyPlugin";
            this.buttonCopyPlugin.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyPlugin.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyPlugin.TabIndex = 2;
            //
            // galleryPlugins
            //
            this.galleryPlugins.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.tableLayoutPanelMain.SetColumnSpan(this.galleryPlugins, 2);
            this.galleryPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryPlugins.ExpandButtonVisible = false;
            this.galleryPlugins.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryPlugins.Id = "5f66be3a-ac4a-4e77-b740-61073d07a8c1";
            this.galleryPlugins.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.LargeImageAndText;
            this.galleryPlugins.ItemHeight = 40;
            this.galleryPlugins.ItemWidth = 40;
            this.galleryPlugins.Location = new System.Drawing.Point(28, 78);
            this.galleryPlugins.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryPlugins.MaximumItemsInRowCount = 1;
            this.galleryPlugins.MinimumItemsInRowCount = 1;
            this.galleryPlugins.MinimumSize = new System.Drawing.Size(25, 0);
            this.galleryPlugins.Name = "galleryPlugins";
            this.galleryPlugins.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPlugins.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomRight;
            this.galleryPlugins.Popup.RedirectKeyboardInputToChild = false;
            this.galleryPlugins.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryPlugins.Size = new System.Drawing.Size(411, 348);
            this.galleryPlugins.TabIndex = 0;
            //
            // separatorLibrary
            //
            this.separatorLibrary.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorLibrary, 3);
            this.separatorLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorLibrary.Id = "815b1cf3-92f7-427a-9d86-1dbc1df48bb5";
            this.separatorLibrary.Location = new System.Drawing.Point(14, 49);
            this.separatorLibrary.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorLibrary.Name = "separatorLibrary";
            this.separatorLibrary.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorLibrary.Size = new System.Drawing.Size(460, 22);
            this.separatorLibrary.TabIndex = 34;
            this.separatorLibrary.Text = "Advanced options";
            //
            // separatorParameters
            //
            this.separatorParameters.AutoSize = false;
            this.separatorParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorParameters.Id = "c9b3e680-37d8-4ad3-be67-10e6a7f27a29";
            this.separatorParameters.Location = new System.Drawing.Point(488, 49);
            this.separatorParameters.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorParameters.Name = "separatorParameters";
            this.separatorParameters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorParameters.Size = new System.Drawing.Size(432, 22);
            this.separatorParameters.TabIndex = 34;
            this.separatorParameters.Text = "_Parameters";
            //
            // checkBoxTransferRawData
            //
            this.checkBoxTransferRawData.Id = "419c4d2f-b3c4-47c8-9e5d-18d3d08873bd";
            this.checkBoxTransferRawData.Location = new System.Drawing.Point(502, 600);
            this.checkBoxTransferRawData.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.checkBoxTransferRawData.Name = "checkBoxTransferRawData";
            this.checkBoxTransferRawData.Size = new System.Drawing.Size(113, 28);
            this.checkBoxTransferRawData.TabIndex = 4;
            this.checkBoxTransferRawData.Text = "_Transfer raw data";
            //
            // galleryLSLMode
            //
            this.galleryLSLMode.AutoEllipsis = true;
            this.galleryLSLMode.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLSLMode.CustomOwnerDraw = true;
            this.galleryLSLMode.DefaultPreferedSizeMode = true;
            this.galleryLSLMode.DrawHeaderFromSelected = true;
            this.galleryLSLMode.ExpandButtonVisible = false;
            this.galleryLSLMode.ExpandedLayout = false;
            this.galleryLSLMode.HeaderText = null;
            this.galleryLSLMode.Id = "6e795676-fd25-4ddb-b09e-e409e150de41";
            this.galleryLSLMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLSLMode.InformativenessFixedLevel = Elegant.Ui.GalleryInformativenessLevel.DropDownSmallImage;
            this.galleryLSLMode.InformativenessMaximumLevel = Elegant.Ui.GalleryInformativenessLevel.DropDownSmallImage;
            this.galleryLSLMode.ItemCategoryFilterDropDownVisible = false;
            this.galleryLSLMode.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.LargeImageAndText;
            this.galleryLSLMode.ItemHeight = 24;
            this.galleryLSLMode.ItemWidth = 105;
            this.galleryLSLMode.Location = new System.Drawing.Point(102, 600);
            this.galleryLSLMode.Margin = new System.Windows.Forms.Padding(2, 0, 7, 0);
            this.galleryLSLMode.Name = "galleryLSLMode";
            this.galleryLSLMode.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLSLMode.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomRight;
            this.galleryLSLMode.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLSLMode.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLSLMode.PopupMaximumItemsInRowCount = 1;
            this.galleryLSLMode.PopupMinimumItemsInRowCount = 1;
            this.galleryLSLMode.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.VisibleItemsOnly;
            this.galleryLSLMode.ScaleBounds = false;
            this.galleryLSLMode.ScaleItemsBounds = true;
            this.galleryLSLMode.Size = new System.Drawing.Size(238, 24);
            this.galleryLSLMode.TabIndex = 36;
            this.galleryLSLMode.Text = "_LSLMode";
            this.galleryLSLMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLSLMode.UseMnemonic = false;
            //
            // openFileDialog
            //
            this.openFileDialog.FileName = "openFileDialog";
            //
            // PluginOptionsPage
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "PluginOptionsPage";
            this.Size = new System.Drawing.Size(934, 656);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanelPath.ResumeLayout(false);
            this.tableLayoutPanelPath.PerformLayout();
            this.tableLayoutPanelIntervalOptions.ResumeLayout(false);
            this.panelCProgs.ResumeLayout(false);
            this.panelCProgs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryBandIcon)).EndInit();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlugins.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlugins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLSLMode.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLSLMode)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
