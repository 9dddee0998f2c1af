using Elegant.Ui;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9
{
    partial class LicenseKeyOptionsPageEx
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label labelCaption;
        private Separator separatorFeatures;
        private Separator separatorAvailableKeys;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Button buttonRefresh;
        private Gallery galleryHardwareKeys;
        private GalleryExt galleryFeatures;
        private Panel panel1;
        private Button buttonEnterLicenseCode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Button buttonCopyToClipboard;
        private TextBox textBoxRequestCode;
        private Label labelProblems;
        private Label labelActivationNote;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный учебником по конструкторам компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelCaption = new Elegant.Ui.Label();
            this.separatorFeatures = new Elegant.Ui.Separator();
            this.separatorAvailableKeys = new Elegant.Ui.Separator();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.galleryFeatures = new GalleryExt();
            this.buttonRefresh = new Elegant.Ui.Button();
            this.galleryHardwareKeys = new Elegant.Ui.Gallery();
            this.panel1 = new Elegant.Ui.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelActivationNote = new Elegant.Ui.Label();
            this.buttonCopyToClipboard = new Elegant.Ui.Button();
            this.textBoxRequestCode = new Elegant.Ui.TextBox();
            this.labelProblems = new Elegant.Ui.Label();
            this.buttonEnterLicenseCode = new Elegant.Ui.Button();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFeatures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFeatures.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHardwareKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHardwareKeys.Popup)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 2);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(772, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageLicenceKey_32)});
            this.labelCaption.TabIndex = 67;
            this.labelCaption.Text = "_License key.";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // separatorFeatures
            // 
            this.separatorFeatures.AutoSize = false;
            this.separatorFeatures.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorFeatures.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.separatorFeatures.Id = "2a93b738-ae3c-40b3-8edd-c514135470df";
            this.separatorFeatures.Location = new System.Drawing.Point(361, 49);
            this.separatorFeatures.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorFeatures.Name = "separatorFeatures";
            this.separatorFeatures.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorFeatures.Size = new System.Drawing.Size(397, 22);
            this.separatorFeatures.TabIndex = 46;
            this.separatorFeatures.Text = "Features";
            // 
            // separatorAvailableKeys
            // 
            this.separatorAvailableKeys.AutoSize = false;
            this.separatorAvailableKeys.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorAvailableKeys.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorAvailableKeys.Id = "4d62d260-405e-49c0-8cce-6e33a78c0c76";
            this.separatorAvailableKeys.Location = new System.Drawing.Point(14, 49);
            this.separatorAvailableKeys.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorAvailableKeys.Name = "separatorAvailableKeys";
            this.separatorAvailableKeys.Size = new System.Drawing.Size(333, 22);
            this.separatorAvailableKeys.TabIndex = 44;
            this.separatorAvailableKeys.Text = "_Licenses";
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanelMain.Controls.Add(this.galleryFeatures, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.buttonRefresh, 1, 6);
            this.tableLayoutPanelMain.Controls.Add(this.separatorFeatures, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.galleryHardwareKeys, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.separatorAvailableKeys, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panel1, 0, 4);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 8;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.28379F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.28379F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 1.432409F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(772, 615);
            this.tableLayoutPanelMain.TabIndex = 1;
            // 
            // galleryFeatures
            // 
            this.galleryFeatures.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryFeatures.DescriptionText = "";
            this.galleryFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryFeatures.ExpandButtonVisible = false;
            this.galleryFeatures.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryFeatures.Id = "c5e249bd-565b-44ad-8e60-fabc7275ab50";
            this.galleryFeatures.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryFeatures.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryFeatures.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ClassicSmallImagesAndText;
            this.galleryFeatures.ItemHeight = 40;
            this.galleryFeatures.Items.AddRange(new object[] {
            new Elegant.Ui.GalleryItem(null, null, null, null)});
            this.galleryFeatures.ItemWidth = 100;
            this.galleryFeatures.Location = new System.Drawing.Point(375, 78);
            this.galleryFeatures.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.galleryFeatures.MaximumItemsInRowCount = 1;
            this.galleryFeatures.MinimumItemsInRowCount = 1;
            this.galleryFeatures.Name = "galleryFeatures";
            this.galleryFeatures.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryFeatures.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Automatic;
            this.galleryFeatures.Popup.RedirectKeyboardInputToChild = false;
            this.galleryFeatures.Popup.Size = new System.Drawing.Size(100, 100);
            this.tableLayoutPanelMain.SetRowSpan(this.galleryFeatures, 4);
            this.galleryFeatures.Size = new System.Drawing.Size(383, 491);
            this.galleryFeatures.TabIndex = 74;
            this.galleryFeatures.Text = "gallery1";
            this.galleryFeatures.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.galleryFeatures.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryFeatures.DrawItem += new System.EventHandler<Elegant.Ui.GalleryDrawItemEventArgs>(this.KeyFeature_DrawItem);
            this.galleryFeatures.SizeChanged += new System.EventHandler(this.galleryKeyFeature_SizeChanged);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonRefresh.Id = "852b6dc0-5a5b-4372-8eec-08093c78e3b7";
            this.buttonRefresh.Location = new System.Drawing.Point(683, 576);
            this.buttonRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 14, 7);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(75, 23);
            this.buttonRefresh.TabIndex = 50;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // galleryHardwareKeys
            // 
            this.galleryHardwareKeys.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryHardwareKeys.DescriptionText = "";
            this.galleryHardwareKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryHardwareKeys.ExpandButtonVisible = false;
            this.galleryHardwareKeys.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryHardwareKeys.Id = "14405e0f-cc22-4568-a479-fbbb2f97f898";
            this.galleryHardwareKeys.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryHardwareKeys.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryHardwareKeys.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ClassicSmallImagesAndText;
            this.galleryHardwareKeys.ItemHeight = 40;
            this.galleryHardwareKeys.Items.AddRange(new object[] {
            new Elegant.Ui.GalleryItem(null, null, null, null)});
            this.galleryHardwareKeys.ItemWidth = 100;
            this.galleryHardwareKeys.Location = new System.Drawing.Point(28, 78);
            this.galleryHardwareKeys.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryHardwareKeys.MaximumItemsInRowCount = 1;
            this.galleryHardwareKeys.MinimumItemsInRowCount = 1;
            this.galleryHardwareKeys.Name = "galleryHardwareKeys";
            this.galleryHardwareKeys.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryHardwareKeys.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Automatic;
            this.galleryHardwareKeys.Popup.RedirectKeyboardInputToChild = false;
            this.galleryHardwareKeys.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryHardwareKeys.PopupMinimumItemsInRowCount = 0;
            this.galleryHardwareKeys.Size = new System.Drawing.Size(319, 235);
            this.galleryHardwareKeys.TabIndex = 73;
            this.galleryHardwareKeys.Text = "galleryHardwareKeys";
            this.galleryHardwareKeys.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.galleryHardwareKeys.DrawItem += new System.EventHandler<Elegant.Ui.GalleryDrawItemEventArgs>(this.HardwareKeyGallery_DrawItem);
            this.galleryHardwareKeys.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.HardwareKeyGallery_SelectedItemChanged);
            this.galleryHardwareKeys.SizeChanged += new System.EventHandler(this.galleryHardwareKeys_SizeChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(28, 327);
            this.panel1.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(319, 235);
            this.panel1.TabIndex = 75;
            this.panel1.UseVisualThemeForBackground = false;
            this.panel1.UseVisualThemeForForeground = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.Controls.Add(this.labelActivationNote, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonCopyToClipboard, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxRequestCode, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelProblems, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonEnterLicenseCode, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(319, 235);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // labelActivationNote
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelActivationNote, 2);
            this.labelActivationNote.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelActivationNote.Location = new System.Drawing.Point(1, 10);
            this.labelActivationNote.Margin = new System.Windows.Forms.Padding(1, 10, 0, 7);
            this.labelActivationNote.Name = "labelActivationNote";
            this.labelActivationNote.Size = new System.Drawing.Size(306, 42);
            this.labelActivationNote.TabIndex = 97;
            this.labelActivationNote.Text = "_To activate the program features, insert the USB dongle or enter the license cod" +
    "e.";
            // 
            // buttonCopyToClipboard
            // 
            this.buttonCopyToClipboard.BackColor = System.Drawing.SystemColors.Desktop;
            this.buttonCopyToClipboard.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonCopyToClipboard.Id = "7dcc212d-121c-47de-b464-4a587fc3e04f";
            this.buttonCopyToClipboard.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyToClipboard_32)});
            this.buttonCopyToClipboard.Location = new System.Drawing.Point(295, 201);
            this.buttonCopyToClipboard.Name = "buttonCopyToClipboard";
            this.buttonCopyToClipboard.ScreenTip.Text = "_CopyToClipboard";
            this.buttonCopyToClipboard.Size = new System.Drawing.Size(24, 23);
            this.buttonCopyToClipboard.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyToClipboard_16)});
            this.buttonCopyToClipboard.TabIndex = 94;
            this.buttonCopyToClipboard.Click += new System.EventHandler(this.buttonCopyToClipboard_Click);
            // 
            // textBoxRequestCode
            // 
            this.textBoxRequestCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxRequestCode.Id = "88c5446a-a7cf-4d53-9360-eab3dfb0fd93";
            this.textBoxRequestCode.Location = new System.Drawing.Point(1, 201);
            this.textBoxRequestCode.Margin = new System.Windows.Forms.Padding(1, 0, 1, 5);
            this.textBoxRequestCode.MaxLength = 128;
            this.textBoxRequestCode.Name = "InstallationIDTextBox";
            this.textBoxRequestCode.Size = new System.Drawing.Size(293, 29);
            this.textBoxRequestCode.TabIndex = 90;
            this.textBoxRequestCode.TextEditorWidth = 378;
            // 
            // labelProblems
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelProblems, 2);
            this.labelProblems.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelProblems.Location = new System.Drawing.Point(1, 134);
            this.labelProblems.Margin = new System.Windows.Forms.Padding(1, 10, 0, 7);
            this.labelProblems.Name = "labelProblems";
            this.labelProblems.Size = new System.Drawing.Size(318, 60);
            this.labelProblems.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Info)});
            this.labelProblems.TabIndex = 96;
            this.labelProblems.Text = "_If you have any problems with the activation of the program, copy your Installat" +
    "ion ID and contact us for more information.";
            // 
            // buttonEnterLicenseCode
            // 
            this.buttonEnterLicenseCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.buttonEnterLicenseCode, 2);
            this.buttonEnterLicenseCode.Id = "c056ce3a-36da-4b0d-9c89-f0234e1b0f23";
            this.buttonEnterLicenseCode.Location = new System.Drawing.Point(150, 59);
            this.buttonEnterLicenseCode.Name = "buttonEnterLicenseCode";
            this.buttonEnterLicenseCode.Size = new System.Drawing.Size(169, 23);
            this.buttonEnterLicenseCode.TabIndex = 0;
            this.buttonEnterLicenseCode.Text = "_Enter license code...";
            this.buttonEnterLicenseCode.Click += new System.EventHandler(this.buttonActivateByCode_Click);
            // 
            // LicenseKeyOptionsPageEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LicenseKeyOptionsPageEx";
            this.Size = new System.Drawing.Size(772, 615);
            this.tableLayoutPanelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryFeatures.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryFeatures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHardwareKeys.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryHardwareKeys)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
