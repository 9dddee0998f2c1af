namespace Ralvidor.EEG9
{
    partial class MontagesOptionsPage
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorMontageList = new Elegant.Ui.Separator();
            this.listBoxErrors = new Ralvidor.EEG9.GridEditor.GridErrorListBox();
            this.galleryMontages = new Ralvidor.EEG9.GalleryExt();
            this.separatorErrors = new Elegant.Ui.Separator();
            this.dgvLeads = new System.Windows.Forms.DataGridView();
            this.labelCaption = new Elegant.Ui.Label();
            this.flowLayoutPanelMontageSideButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddMontage = new Elegant.Ui.Button();
            this.buttonCopyMontage = new Elegant.Ui.Button();
            this.buttonUpMontage = new Elegant.Ui.Button();
            this.buttonDownMontage = new Elegant.Ui.Button();
            this.buttonDeleteMontage = new Elegant.Ui.Button();
            this.buttonSetDefault = new Elegant.Ui.Button();
            this.buttonExport = new Elegant.Ui.Button();
            this.buttonImport = new Elegant.Ui.Button();
            this.separatorPreview = new Elegant.Ui.Separator();
            this.separatorDerivationList = new Elegant.Ui.Separator();
            this.flowLayoutPanelLeadSideButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddLead = new Elegant.Ui.Button();
            this.buttonAddSeparator = new Elegant.Ui.Button();
            this.buttonUpLead = new Elegant.Ui.Button();
            this.buttonDownLead = new Elegant.Ui.Button();
            this.buttonDeleteLead = new Elegant.Ui.Button();
            this.checkBoxShowValidChannels = new Elegant.Ui.CheckBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelRefAvW = new Elegant.Ui.Label();
            this.galleryAvW = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.flowLayoutPanelMontageNameIcon = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMontageName = new Elegant.Ui.Label();
            this.textBoxMontageName = new Elegant.Ui.TextBox();
            this.labelMontageShortcut = new Elegant.Ui.Label();
            this.textBoxMontageShortcut = new Elegant.Ui.TextBox();
            this.labelMontageIcon = new Elegant.Ui.Label();
            this.galleryMontageIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.panelHeadControl = new Elegant.Ui.Panel();
            this.button1 = new Elegant.Ui.Button();
            this.button2 = new Elegant.Ui.Button();
            this.pbChannelsTable = new Elegant.Ui.PictureBox();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLeads)).BeginInit();
            this.flowLayoutPanelMontageSideButtons.SuspendLayout();
            this.flowLayoutPanelLeadSideButtons.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryAvW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryAvW.Popup)).BeginInit();
            this.flowLayoutPanelMontageNameIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 5;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46F));
            this.tableLayoutPanelMain.Controls.Add(this.separatorMontageList, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.listBoxErrors, 4, 5);
            this.tableLayoutPanelMain.Controls.Add(this.galleryMontages, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorErrors, 4, 4);
            this.tableLayoutPanelMain.Controls.Add(this.dgvLeads, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMontageSideButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorPreview, 4, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorDerivationList, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelLeadSideButtons, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxShowValidChannels, 4, 6);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 2, 6);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMontageNameIcon, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.panelHeadControl, 4, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 8;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(838, 555);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // separatorMontageList
            // 
            this.separatorMontageList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorMontageList, 2);
            this.separatorMontageList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorMontageList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorMontageList.Id = "25f4ef59-0b14-4aea-92b8-2e88fcfa593b";
            this.separatorMontageList.Location = new System.Drawing.Point(14, 49);
            this.separatorMontageList.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorMontageList.Name = "separatorMontageList";
            this.separatorMontageList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorMontageList.Size = new System.Drawing.Size(226, 22);
            this.separatorMontageList.TabIndex = 113;
            this.separatorMontageList.Text = "_Montage Library";
            // 
            // listBoxErrors
            // 
            this.listBoxErrors.AutoScroll = true;
            this.listBoxErrors.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.listBoxErrors.CausesValidation = false;
            this.listBoxErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxErrors.ForeColor = System.Drawing.SystemColors.ControlText;
            this.listBoxErrors.FormattingEnabled = false;
            this.listBoxErrors.Id = "75d55c09-caef-44bc-af0f-07cae248e89e";
            this.listBoxErrors.ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.OwnerDrawFixed;
            this.listBoxErrors.Items.AddRange(new object[] {
            "111111111111111111111111111",
            "555555555555555555555555555555555555",
            "6666666666666666666666666666666666"});
            this.listBoxErrors.Location = new System.Drawing.Point(510, 413);
            this.listBoxErrors.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.listBoxErrors.MaximumSize = new System.Drawing.Size(0, 58);
            this.listBoxErrors.MultipleSelection = true;
            this.listBoxErrors.Name = "listBoxErrors";
            this.listBoxErrors.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.listBoxErrors.Size = new System.Drawing.Size(314, 58);
            this.listBoxErrors.TabIndex = 7;
            this.listBoxErrors.UserDefinedFixedHeight = 18;
            this.listBoxErrors.SelectionChanged += new System.EventHandler(this.listBoxErrors_SelectionChanged);
            // 
            // galleryMontages
            // 
            this.galleryMontages.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryMontages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryMontages.ExpandButtonVisible = false;
            this.galleryMontages.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryMontages.Id = "4453f41d-b0f0-4c7d-afa7-86065055a29e";
            this.galleryMontages.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryMontages.ItemHeight = 40;
            this.galleryMontages.ItemWidth = 40;
            this.galleryMontages.Location = new System.Drawing.Point(28, 78);
            this.galleryMontages.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryMontages.MaximumItemsInRowCount = 1;
            this.galleryMontages.MinimumItemsInRowCount = 1;
            this.galleryMontages.MinimumSize = new System.Drawing.Size(25, 0);
            this.galleryMontages.Name = "galleryMontages";
            this.galleryMontages.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryMontages.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryMontages.Popup.RedirectKeyboardInputToChild = false;
            this.galleryMontages.Popup.Size = new System.Drawing.Size(100, 100);
            this.tableLayoutPanelMain.SetRowSpan(this.galleryMontages, 2);
            this.galleryMontages.Size = new System.Drawing.Size(179, 299);
            this.galleryMontages.TabIndex = 0;
            this.galleryMontages.TabStop = false;
            // 
            // separatorErrors
            // 
            this.separatorErrors.AutoSize = false;
            this.separatorErrors.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorErrors.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorErrors.Id = "1164259e-8f81-469d-9f9b-8389798879bd";
            this.separatorErrors.Location = new System.Drawing.Point(496, 384);
            this.separatorErrors.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorErrors.Name = "separatorErrors";
            this.separatorErrors.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorErrors.Size = new System.Drawing.Size(328, 22);
            this.separatorErrors.TabIndex = 118;
            this.separatorErrors.Text = "_Errors";
            // 
            // dgvLeads
            // 
            this.dgvLeads.AllowUserToAddRows = false;
            this.dgvLeads.AllowUserToDeleteRows = false;
            this.dgvLeads.AllowUserToResizeColumns = false;
            this.dgvLeads.AllowUserToResizeRows = false;
            this.dgvLeads.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvLeads.BackgroundColor = System.Drawing.Color.White;
            this.dgvLeads.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvLeads.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvLeads.ColumnHeadersHeight = 25;
            this.dgvLeads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvLeads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLeads.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvLeads.GridColor = System.Drawing.Color.LightGray;
            this.dgvLeads.Location = new System.Drawing.Point(268, 78);
            this.dgvLeads.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.dgvLeads.Name = "dgvLeads";
            this.dgvLeads.RowHeadersVisible = false;
            this.dgvLeads.RowHeadersWidth = 53;
            this.dgvLeads.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.tableLayoutPanelMain.SetRowSpan(this.dgvLeads, 4);
            this.dgvLeads.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvLeads.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLeads.Size = new System.Drawing.Size(179, 393);
            this.dgvLeads.TabIndex = 3;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 5);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(838, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageMontageLibrary_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Montage library";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanelMontageSideButtons
            // 
            this.flowLayoutPanelMontageSideButtons.AutoSize = true;
            this.flowLayoutPanelMontageSideButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonAddMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonCopyMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonSetDefault);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonUpMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDownMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonDeleteMontage);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonExport);
            this.flowLayoutPanelMontageSideButtons.Controls.Add(this.buttonImport);
            this.flowLayoutPanelMontageSideButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelMontageSideButtons.Location = new System.Drawing.Point(212, 92);
            this.flowLayoutPanelMontageSideButtons.Margin = new System.Windows.Forms.Padding(5, 14, 0, 0);
            this.flowLayoutPanelMontageSideButtons.Name = "flowLayoutPanelMontageSideButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelMontageSideButtons, 2);
            this.flowLayoutPanelMontageSideButtons.Size = new System.Drawing.Size(28, 283);
            this.flowLayoutPanelMontageSideButtons.TabIndex = 1;
            // 
            // buttonAddMontage
            // 
            this.buttonAddMontage.Id = "91f687fd-c298-4e24-8d3a-f6a108d79295";
            this.buttonAddMontage.Location = new System.Drawing.Point(0, 0);
            this.buttonAddMontage.Name = "buttonAddMontage";
            this.buttonAddMontage.Size = new System.Drawing.Size(28, 28);
            this.buttonAddMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddMontage.TabIndex = 0;
            // 
            // buttonCopyMontage
            // 
            this.buttonCopyMontage.Id = "b9899f1f-8011-4f75-910f-e0fbf3c952d2";
            this.buttonCopyMontage.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyMontage.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyMontage.Name = "buttonCopyMontage";
            this.buttonCopyMontage.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyMontage.TabIndex = 1;
            // 
            // buttonUpMontage
            // 
            this.buttonUpMontage.Id = "fd5bd403-8958-4e03-8222-c573f12310a7";
            this.buttonUpMontage.Location = new System.Drawing.Point(2, 110);
            this.buttonUpMontage.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpMontage.Name = "buttonUpMontage";
            this.buttonUpMontage.Size = new System.Drawing.Size(24, 24);
            this.buttonUpMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpMontage.TabIndex = 2;
            // 
            // buttonDownMontage
            // 
            this.buttonDownMontage.Id = "cff8f6ae-b3aa-46ce-8f4f-ebe4d92f6fd7";
            this.buttonDownMontage.Location = new System.Drawing.Point(2, 141);
            this.buttonDownMontage.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownMontage.Name = "buttonDownMontage";
            this.buttonDownMontage.Size = new System.Drawing.Size(24, 24);
            this.buttonDownMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownMontage.TabIndex = 3;
            // 
            // buttonDeleteMontage
            // 
            this.buttonDeleteMontage.Id = "928f63f5-3a73-4556-9da3-dd220649b094";
            this.buttonDeleteMontage.Location = new System.Drawing.Point(2, 179);
            this.buttonDeleteMontage.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteMontage.Name = "buttonDeleteMontage";
            this.buttonDeleteMontage.Padding = new System.Windows.Forms.Padding(3);
            this.buttonDeleteMontage.Size = new System.Drawing.Size(23, 23);
            this.buttonDeleteMontage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteMontage.TabIndex = 4;
            // 
            // buttonSetDefault
            // 
            this.buttonSetDefault.Id = "765728ec-24d7-40bb-989a-e5d8ea58f43a";
            this.buttonSetDefault.Location = new System.Drawing.Point(2, 73);
            this.buttonSetDefault.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonSetDefault.Name = "buttonSetDefault";
            this.buttonSetDefault.Padding = new System.Windows.Forms.Padding(3);
            this.buttonSetDefault.Size = new System.Drawing.Size(23, 23);
            this.buttonSetDefault.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDefault_16)});
            this.buttonSetDefault.TabIndex = 7;
            this.buttonSetDefault.Click += new System.EventHandler(this.buttonSetDefault_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.Id = "60defe9b-d1a5-439d-989b-acfde963b39e";
            this.buttonExport.Location = new System.Drawing.Point(2, 230);
            this.buttonExport.Margin = new System.Windows.Forms.Padding(2, 28, 0, 0);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Padding = new System.Windows.Forms.Padding(3);
            this.buttonExport.ScreenTip.Text = "_Export";
            this.buttonExport.Size = new System.Drawing.Size(23, 23);
            this.buttonExport.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemExport_16)});
            this.buttonExport.TabIndex = 5;
            // 
            // buttonImport
            // 
            this.buttonImport.Id = "b8b0b40a-9358-4fa2-a76d-f64db4730335";
            this.buttonImport.Location = new System.Drawing.Point(2, 260);
            this.buttonImport.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Padding = new System.Windows.Forms.Padding(3);
            this.buttonImport.ScreenTip.Text = "_Import";
            this.buttonImport.Size = new System.Drawing.Size(23, 23);
            this.buttonImport.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemImport_16)});
            this.buttonImport.TabIndex = 6;
            // 
            // separatorPreview
            // 
            this.separatorPreview.AutoSize = false;
            this.separatorPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorPreview.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPreview.Id = "61d2a922-9266-437c-8346-f07e551142e9";
            this.separatorPreview.Location = new System.Drawing.Point(496, 49);
            this.separatorPreview.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPreview.Name = "separatorPreview";
            this.separatorPreview.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPreview.Size = new System.Drawing.Size(328, 22);
            this.separatorPreview.TabIndex = 114;
            this.separatorPreview.Text = "_Scheme";
            // 
            // separatorDerivationList
            // 
            this.separatorDerivationList.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorDerivationList, 2);
            this.separatorDerivationList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorDerivationList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorDerivationList.Id = "dcd940ca-d672-4665-a41c-491c2ec34897";
            this.separatorDerivationList.Location = new System.Drawing.Point(254, 49);
            this.separatorDerivationList.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorDerivationList.Name = "separatorDerivationList";
            this.separatorDerivationList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorDerivationList.Size = new System.Drawing.Size(228, 22);
            this.separatorDerivationList.TabIndex = 115;
            this.separatorDerivationList.Text = "_Derivation List";
            // 
            // flowLayoutPanelLeadSideButtons
            // 
            this.flowLayoutPanelLeadSideButtons.AutoSize = true;
            this.flowLayoutPanelLeadSideButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelLeadSideButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonAddLead);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonAddSeparator);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonUpLead);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonDownLead);
            this.flowLayoutPanelLeadSideButtons.Controls.Add(this.buttonDeleteLead);
            this.flowLayoutPanelLeadSideButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelLeadSideButtons.Location = new System.Drawing.Point(454, 92);
            this.flowLayoutPanelLeadSideButtons.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowLayoutPanelLeadSideButtons.Name = "flowLayoutPanelLeadSideButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelLeadSideButtons, 3);
            this.flowLayoutPanelLeadSideButtons.Size = new System.Drawing.Size(28, 165);
            this.flowLayoutPanelLeadSideButtons.TabIndex = 5;
            // 
            // buttonAddLead
            // 
            this.buttonAddLead.Id = "dd2946df-20c2-4dde-b608-4c2eaa7c4b7c";
            this.buttonAddLead.Location = new System.Drawing.Point(0, 0);
            this.buttonAddLead.Name = "buttonAddLead";
            this.buttonAddLead.Size = new System.Drawing.Size(28, 28);
            this.buttonAddLead.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddLead.TabIndex = 0;
            this.buttonAddLead.Click += new System.EventHandler(this.buttonAddLead_Click);
            // 
            // buttonAddSeparator
            // 
            this.buttonAddSeparator.Id = "d49046ce-3c9a-460a-816f-238a49400bc9";
            this.buttonAddSeparator.Location = new System.Drawing.Point(2, 35);
            this.buttonAddSeparator.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonAddSeparator.Name = "buttonAddSeparator";
            this.buttonAddSeparator.Size = new System.Drawing.Size(24, 24);
            this.buttonAddSeparator.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAddSeparator_16)});
            this.buttonAddSeparator.TabIndex = 1;
            this.buttonAddSeparator.Click += new System.EventHandler(this.buttonAddSeparator_Click);
            // 
            // buttonUpLead
            // 
            this.buttonUpLead.Id = "36ace710-fdaf-4575-b85b-906d0172cba0";
            this.buttonUpLead.Location = new System.Drawing.Point(2, 73);
            this.buttonUpLead.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpLead.Name = "buttonUpLead";
            this.buttonUpLead.Size = new System.Drawing.Size(24, 24);
            this.buttonUpLead.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpLead.TabIndex = 2;
            this.buttonUpLead.Click += new System.EventHandler(this.buttonUpLead_Click);
            // 
            // buttonDownLead
            // 
            this.buttonDownLead.DescriptionToTextSpace = 0;
            this.buttonDownLead.Id = "17a1eb6c-af5e-4d81-abf4-45e6418c6fa8";
            this.buttonDownLead.Location = new System.Drawing.Point(2, 104);
            this.buttonDownLead.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownLead.Name = "buttonDownLead";
            this.buttonDownLead.Size = new System.Drawing.Size(24, 24);
            this.buttonDownLead.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownLead.TabIndex = 3;
            this.buttonDownLead.Click += new System.EventHandler(this.buttonDownLead_Click);
            // 
            // buttonDeleteLead
            // 
            this.buttonDeleteLead.Id = "deb133c0-7b7f-4810-89f4-f721e9ff63e5";
            this.buttonDeleteLead.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteLead.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteLead.Name = "buttonDeleteLead";
            this.buttonDeleteLead.Padding = new System.Windows.Forms.Padding(3);
            this.buttonDeleteLead.Size = new System.Drawing.Size(23, 23);
            this.buttonDeleteLead.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteLead.TabIndex = 4;
            this.buttonDeleteLead.Click += new System.EventHandler(this.buttonDeleteLead_Click);
            // 
            // checkBoxShowValidChannels
            // 
            this.checkBoxShowValidChannels.AutoEllipsis = true;
            this.checkBoxShowValidChannels.Dock = System.Windows.Forms.DockStyle.Right;
            this.checkBoxShowValidChannels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxShowValidChannels.Id = "19c86755-9f0c-4ab5-b61c-5ea8af752f13";
            this.checkBoxShowValidChannels.Location = new System.Drawing.Point(669, 478);
            this.checkBoxShowValidChannels.Margin = new System.Windows.Forms.Padding(14, 0, 14, 0);
            this.checkBoxShowValidChannels.Name = "checkBoxShowValidChannels";
            this.checkBoxShowValidChannels.Size = new System.Drawing.Size(155, 47);
            this.checkBoxShowValidChannels.TabIndex = 8;
            this.checkBoxShowValidChannels.Text = "Hide unavailable channels";
            this.checkBoxShowValidChannels.WordWrap = true;
            this.checkBoxShowValidChannels.CheckedChanged += new System.EventHandler(this.checkBoxOnlyAvailableChannels_CheckedChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanel2, 2);
            this.flowLayoutPanel2.Controls.Add(this.labelRefAvW);
            this.flowLayoutPanel2.Controls.Add(this.galleryAvW);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(268, 478);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(28, 0, 14, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(122, 47);
            this.flowLayoutPanel2.TabIndex = 4;
            // 
            // labelRefAvW
            // 
            this.labelRefAvW.AutoSize = false;
            this.labelRefAvW.Location = new System.Drawing.Point(0, 0);
            this.labelRefAvW.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelRefAvW.Name = "labelRefAvW";
            this.labelRefAvW.Size = new System.Drawing.Size(86, 23);
            this.labelRefAvW.TabIndex = 0;
            this.labelRefAvW.Text = "_Referent AvW:";
            this.labelRefAvW.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryAvW
            // 
            this.galleryAvW.AutoEllipsis = true;
            this.galleryAvW.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryAvW.CustomOwnerDraw = true;
            this.galleryAvW.DefaultPreferedSizeMode = true;
            this.galleryAvW.DrawHeaderFromSelected = true;
            this.galleryAvW.ExpandButtonVisible = false;
            this.galleryAvW.ExpandedLayout = false;
            this.flowLayoutPanel2.SetFlowBreak(this.galleryAvW, true);
            this.galleryAvW.HeaderText = null;
            this.galleryAvW.Id = "b0214a62-203e-4d3d-aecb-12d0119f3f00";
            this.galleryAvW.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryAvW.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryAvW.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryAvW.ItemCategoryFilterDropDownVisible = false;
            this.galleryAvW.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryAvW.ItemHeight = 24;
            this.galleryAvW.ItemWidth = 105;
            this.galleryAvW.Location = new System.Drawing.Point(0, 23);
            this.galleryAvW.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.galleryAvW.Name = "galleryAvW";
            this.galleryAvW.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryAvW.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryAvW.Popup.RedirectKeyboardInputToChild = false;
            this.galleryAvW.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryAvW.PopupMaximumItemsInRowCount = 1;
            this.galleryAvW.PopupMinimumItemsInRowCount = 1;
            this.galleryAvW.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.AdaptSizeToContent;
            this.galleryAvW.ScaleBounds = false;
            this.galleryAvW.ScaleItemsBounds = true;
            this.galleryAvW.Size = new System.Drawing.Size(115, 24);
            this.galleryAvW.TabIndex = 1;
            this.galleryAvW.Text = "galleryAvW";
            this.galleryAvW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryAvW.UseMnemonic = false;
            // 
            // flowLayoutPanelMontageNameIcon
            // 
            this.flowLayoutPanelMontageNameIcon.AutoSize = true;
            this.flowLayoutPanelMontageNameIcon.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelMontageNameIcon, 2);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelMontageName);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.textBoxMontageName);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelMontageShortcut);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.textBoxMontageShortcut);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.labelMontageIcon);
            this.flowLayoutPanelMontageNameIcon.Controls.Add(this.galleryMontageIcon);
            this.flowLayoutPanelMontageNameIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelMontageNameIcon.Location = new System.Drawing.Point(28, 384);
            this.flowLayoutPanelMontageNameIcon.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.flowLayoutPanelMontageNameIcon.Name = "flowLayoutPanelMontageNameIcon";
            this.flowLayoutPanelMontageNameIcon.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelMontageNameIcon, 2);
            this.flowLayoutPanelMontageNameIcon.Size = new System.Drawing.Size(212, 94);
            this.flowLayoutPanelMontageNameIcon.TabIndex = 2;
            // 
            // labelMontageName
            // 
            this.labelMontageName.AutoSize = false;
            this.labelMontageName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMontageName.Location = new System.Drawing.Point(1, 0);
            this.labelMontageName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelMontageName.Name = "labelMontageName";
            this.labelMontageName.Size = new System.Drawing.Size(52, 23);
            this.labelMontageName.TabIndex = 0;
            this.labelMontageName.Text = "Name";
            this.labelMontageName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxMontageName
            // 
            this.flowLayoutPanelMontageNameIcon.SetFlowBreak(this.textBoxMontageName, true);
            this.textBoxMontageName.Id = "b957ffaa-2ca5-4a4d-93d4-a5d93d9e4a01";
            this.textBoxMontageName.Location = new System.Drawing.Point(56, 0);
            this.textBoxMontageName.Margin = new System.Windows.Forms.Padding(0, 0, 20, 4);
            this.textBoxMontageName.Name = "textBoxMontageName";
            this.textBoxMontageName.Size = new System.Drawing.Size(110, 23);
            this.textBoxMontageName.TabIndex = 0;
            this.textBoxMontageName.TextEditorWidth = 104;
            // 
            // labelMontageShortcut
            // 
            this.labelMontageShortcut.AutoSize = false;
            this.labelMontageShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMontageShortcut.Location = new System.Drawing.Point(1, 27);
            this.labelMontageShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelMontageShortcut.Name = "labelMontageShortcut";
            this.labelMontageShortcut.Size = new System.Drawing.Size(52, 23);
            this.labelMontageShortcut.TabIndex = 5;
            this.labelMontageShortcut.Text = "Shortcut";
            this.labelMontageShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxMontageShortcut
            // 
            this.textBoxMontageShortcut.AcceptsReturn = true;
            this.textBoxMontageShortcut.AcceptsTab = true;
            this.flowLayoutPanelMontageNameIcon.SetFlowBreak(this.textBoxMontageShortcut, true);
            this.textBoxMontageShortcut.Id = "2105afda-622b-4765-91c6-a93d880b8a03";
            this.textBoxMontageShortcut.Location = new System.Drawing.Point(56, 27);
            this.textBoxMontageShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 20, 4);
            this.textBoxMontageShortcut.Name = "textBoxMontageShortcut";
            this.textBoxMontageShortcut.Size = new System.Drawing.Size(110, 23);
            this.textBoxMontageShortcut.TabIndex = 1;
            this.textBoxMontageShortcut.TextEditorWidth = 104;
            // 
            // labelMontageIcon
            // 
            this.labelMontageIcon.AutoSize = false;
            this.labelMontageIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMontageIcon.Location = new System.Drawing.Point(1, 54);
            this.labelMontageIcon.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelMontageIcon.Name = "labelMontageIcon";
            this.labelMontageIcon.Size = new System.Drawing.Size(23, 15);
            this.labelMontageIcon.TabIndex = 2;
            this.labelMontageIcon.Text = "Icon";
            this.labelMontageIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryMontageIcon
            // 
            this.galleryMontageIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryMontageIcon.DefaultPreferedSizeMode = true;
            this.galleryMontageIcon.DisableInactiveTextStyle = false;
            this.galleryMontageIcon.DrawHeaderFromSelected = true;
            this.galleryMontageIcon.DrawItemInfoInHeader = true;
            this.galleryMontageIcon.ExpandButtonVisible = false;
            this.galleryMontageIcon.ExpandedLayout = false;
            this.galleryMontageIcon.HeaderImage = null;
            this.galleryMontageIcon.HeaderText = null;
            this.galleryMontageIcon.Id = "0e848ef0-38c5-4a44-9612-d1119440ea00";
            this.galleryMontageIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryMontageIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryMontageIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryMontageIcon.ItemHeight = 40;
            this.galleryMontageIcon.ItemWidth = 40;
            this.galleryMontageIcon.Location = new System.Drawing.Point(27, 54);
            this.galleryMontageIcon.MaximumItemsInRowCount = 6;
            this.galleryMontageIcon.MaxInRibbonTextLength = 100;
            this.galleryMontageIcon.MinimumItemsInRowCount = 6;
            this.galleryMontageIcon.Name = "galleryMontageIcon";
            this.galleryMontageIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryMontageIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryMontageIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
            this.galleryMontageIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryMontageIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryMontageIcon.PopupMaximumItemsInRowCount = 6;
            this.galleryMontageIcon.PopupMinimumItemsInRowCount = 6;
            this.galleryMontageIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.AdaptSizeToContent;
            this.galleryMontageIcon.ScaleBounds = false;
            this.galleryMontageIcon.ScaleItemsBounds = true;
            this.galleryMontageIcon.SelectedIsNullImage = null;
            this.galleryMontageIcon.SelectedIsNullText = null;
            this.galleryMontageIcon.Size = new System.Drawing.Size(52, 40);
            this.galleryMontageIcon.TabIndex = 2;
            this.galleryMontageIcon.UseMnemonic = false;
            // 
            // panelHeadControl
            // 
            this.panelHeadControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.panelHeadControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHeadControl.Location = new System.Drawing.Point(496, 85);
            this.panelHeadControl.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.panelHeadControl.Name = "panelHeadControl";
            this.panelHeadControl.Size = new System.Drawing.Size(328, 292);
            this.panelHeadControl.TabIndex = 6;
            this.panelHeadControl.Text = "panel1";
            this.panelHeadControl.UseVisualThemeForBackground = false;
            this.panelHeadControl.UseVisualThemeForForeground = false;
            // 
            // button1
            // 
            this.button1.Id = "55e3b741-0105-434b-af97-923880f2965b";
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Ушной референт";
            // 
            // button2
            // 
            this.button2.Id = "e37ca33b-d90f-442a-9d60-68665d519271";
            this.button2.Location = new System.Drawing.Point(0, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "Усредненный референт";
            // 
            // pbChannelsTable
            // 
            this.pbChannelsTable.Location = new System.Drawing.Point(0, 0);
            this.pbChannelsTable.Name = "pbChannelsTable";
            this.pbChannelsTable.Size = new System.Drawing.Size(100, 50);
            this.pbChannelsTable.TabIndex = 0;
            this.pbChannelsTable.TabStop = false;
            // 
            // MontagesOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MontagesOptionsPage";
            this.Size = new System.Drawing.Size(838, 555);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLeads)).EndInit();
            this.flowLayoutPanelMontageSideButtons.ResumeLayout(false);
            this.flowLayoutPanelLeadSideButtons.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryAvW.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryAvW)).EndInit();
            this.flowLayoutPanelMontageNameIcon.ResumeLayout(false);
            this.flowLayoutPanelMontageNameIcon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryMontageIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Elegant.Ui.Button buttonDeleteMontage;
        private Elegant.Ui.Button buttonDownMontage;
        private Elegant.Ui.Button buttonUpMontage;
        private Elegant.Ui.PictureBox pbChannelsTable;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMontageSideButtons;
        private Elegant.Ui.Label labelCaption;
        private GalleryExt galleryMontages;
        private Elegant.Ui.Button button1;
        private Elegant.Ui.Button button2;

        private System.Windows.Forms.DataGridView dgvLeads;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelLeadSideButtons;
        private Elegant.Ui.Button buttonUpLead;
        private Elegant.Ui.Button buttonDownLead;
        private Elegant.Ui.Button buttonDeleteLead;
        private Elegant.Ui.Button buttonAddMontage;
        private Elegant.Ui.Button buttonCopyMontage;
        private Elegant.Ui.Button buttonAddLead;
        private GridEditor.GridErrorListBox listBoxErrors;
        private Elegant.Ui.Separator separatorMontageList;
        private Elegant.Ui.Separator separatorPreview;
        private Elegant.Ui.Separator separatorDerivationList;
        private Elegant.Ui.TextBox textBoxMontageShortcut;
        private Elegant.Ui.TextBox textBoxMontageName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMontageNameIcon;
        private Elegant.Ui.Label labelMontageName;
        private Elegant.Ui.Label labelMontageIcon;
        private Elegant.Ui.Label labelMontageShortcut;
        private Controls.ImageDropDownGallery galleryMontageIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private Elegant.Ui.Label labelRefAvW;
        private Controls.TextDropDownGallery galleryAvW;
        private Elegant.Ui.CheckBox checkBoxShowValidChannels;
        private Elegant.Ui.Panel panelHeadControl;
        private Elegant.Ui.Separator separatorErrors;
        private Elegant.Ui.Button buttonAddSeparator;
        private Elegant.Ui.Button buttonImport;
        private Elegant.Ui.Button buttonExport;
        private Elegant.Ui.Button buttonSetDefault;

        

    }
}
