namespace Ralvidor.EEG9
{
    partial class SpectrumOptionsPage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.dgvThresholds = new System.Windows.Forms.DataGridView();
            this.labelCaption = new Elegant.Ui.Label();
            this.labelTableHeader = new Elegant.Ui.Label();
            this.separatorAppearance = new Elegant.Ui.Separator();
            this.flowLayoutPanelCoh = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxUseSpectraSettings = new Elegant.Ui.CheckBox();
            this.radioButtonEpochCoh = new Elegant.Ui.RadioButton();
            this.galleryEpochCoh = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.radioButtonResolutionCoh = new Elegant.Ui.RadioButton();
            this.galleryResolutionCoh = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelWindowCog = new Elegant.Ui.Label();
            this.galleryWindowCoh = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelOverlapCog = new Elegant.Ui.Label();
            this.galleryOverlapCoh = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.separatorCohCalcMode = new Elegant.Ui.Separator();
            this.separatorCalcMode = new Elegant.Ui.Separator();
            this.flowLayoutPanelSpectra = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonEpoch = new Elegant.Ui.RadioButton();
            this.galleryEpoch = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.radioButtonResolution = new Elegant.Ui.RadioButton();
            this.galleryResolution = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelWindow = new Elegant.Ui.Label();
            this.galleryWindow = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelOverlap = new Elegant.Ui.Label();
            this.galleryOverlap = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.flowLayoutPanelUpDownDelete = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddThreshold = new Elegant.Ui.Button();
            this.buttonCopyFilter = new Elegant.Ui.Button();
            this.buttonMoveUpFilter = new Elegant.Ui.Button();
            this.buttonMoveDownFilter = new Elegant.Ui.Button();
            this.buttonDeleteThreshold = new Elegant.Ui.Button();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvThresholds)).BeginInit();
            this.flowLayoutPanelCoh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpochCoh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpochCoh.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolutionCoh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolutionCoh.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowCoh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowCoh.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlapCoh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlapCoh.Popup)).BeginInit();
            this.flowLayoutPanelSpectra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolution.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindow.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlap.Popup)).BeginInit();
            this.flowLayoutPanelUpDownDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.Controls.Add(this.dgvThresholds, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelTableHeader, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.separatorAppearance, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelCoh, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorCohCalcMode, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.separatorCalcMode, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelSpectra, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelUpDownDelete, 1, 5);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 8;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(661, 476);
            this.tableLayoutPanelMain.TabIndex = 7;
            // 
            // dgvThresholds
            // 
            this.dgvThresholds.AllowUserToAddRows = false;
            this.dgvThresholds.AllowUserToDeleteRows = false;
            this.dgvThresholds.AllowUserToResizeColumns = false;
            this.dgvThresholds.AllowUserToResizeRows = false;
            this.dgvThresholds.BackgroundColor = System.Drawing.Color.White;
            this.dgvThresholds.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvThresholds.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvThresholds.ColumnHeadersHeight = 25;
            this.dgvThresholds.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvThresholds.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvThresholds.GridColor = System.Drawing.Color.LightGray;
            this.dgvThresholds.Location = new System.Drawing.Point(28, 283);
            this.dgvThresholds.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.dgvThresholds.Name = "dgvThresholds";
            this.dgvThresholds.RowHeadersVisible = false;
            this.dgvThresholds.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvThresholds.Size = new System.Drawing.Size(285, 151);
            this.dgvThresholds.TabIndex = 2;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 3);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(661, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageSpectrum_32)});
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "_Spectrum calculation settings";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTableHeader
            // 
            this.labelTableHeader.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelTableHeader, 2);
            this.labelTableHeader.Location = new System.Drawing.Point(28, 260);
            this.labelTableHeader.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.labelTableHeader.Name = "labelTableHeader";
            this.labelTableHeader.Size = new System.Drawing.Size(320, 23);
            this.labelTableHeader.TabIndex = 12;
            this.labelTableHeader.Text = "_Treshold table";
            this.labelTableHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // separatorAppearance
            // 
            this.separatorAppearance.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorAppearance, 3);
            this.separatorAppearance.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorAppearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorAppearance.Id = "ad49e9c9-ba5e-4729-a6bf-e303a1285bbb";
            this.separatorAppearance.Location = new System.Drawing.Point(14, 231);
            this.separatorAppearance.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorAppearance.Name = "separatorAppearance";
            this.separatorAppearance.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorAppearance.Size = new System.Drawing.Size(633, 22);
            this.separatorAppearance.TabIndex = 10;
            this.separatorAppearance.Text = "_Appearance";
            // 
            // flowLayoutPanelCoh
            // 
            this.flowLayoutPanelCoh.AutoSize = true;
            this.flowLayoutPanelCoh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelCoh.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelCoh.Controls.Add(this.checkBoxUseSpectraSettings);
            this.flowLayoutPanelCoh.Controls.Add(this.radioButtonEpochCoh);
            this.flowLayoutPanelCoh.Controls.Add(this.galleryEpochCoh);
            this.flowLayoutPanelCoh.Controls.Add(this.radioButtonResolutionCoh);
            this.flowLayoutPanelCoh.Controls.Add(this.galleryResolutionCoh);
            this.flowLayoutPanelCoh.Controls.Add(this.labelWindowCog);
            this.flowLayoutPanelCoh.Controls.Add(this.galleryWindowCoh);
            this.flowLayoutPanelCoh.Controls.Add(this.labelOverlapCog);
            this.flowLayoutPanelCoh.Controls.Add(this.galleryOverlapCoh);
            this.flowLayoutPanelCoh.Location = new System.Drawing.Point(376, 78);
            this.flowLayoutPanelCoh.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanelCoh.Name = "flowLayoutPanelCoh";
            this.flowLayoutPanelCoh.Size = new System.Drawing.Size(255, 139);
            this.flowLayoutPanelCoh.TabIndex = 1;
            // 
            // checkBoxUseSpectraSettings
            // 
            this.flowLayoutPanelCoh.SetFlowBreak(this.checkBoxUseSpectraSettings, true);
            this.checkBoxUseSpectraSettings.Id = "97867ab0-9785-44ba-8ee6-f9d322b2756a";
            this.checkBoxUseSpectraSettings.Location = new System.Drawing.Point(0, 0);
            this.checkBoxUseSpectraSettings.Name = "checkBoxUseSpectraSettings";
            this.checkBoxUseSpectraSettings.Size = new System.Drawing.Size(149, 24);
            this.checkBoxUseSpectraSettings.TabIndex = 0;
            this.checkBoxUseSpectraSettings.Text = "_Use spectra settings";
            this.checkBoxUseSpectraSettings.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // radioButtonEpochCoh
            // 
            this.radioButtonEpochCoh.Id = "2af509de-f3c3-4110-8549-a7ed95aea467";
            this.radioButtonEpochCoh.Location = new System.Drawing.Point(1, 27);
            this.radioButtonEpochCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.radioButtonEpochCoh.Name = "radioButtonEpochCoh";
            this.radioButtonEpochCoh.RadioGroupName = "ResolutionEpochCog";
            this.radioButtonEpochCoh.Size = new System.Drawing.Size(104, 23);
            this.radioButtonEpochCoh.TabIndex = 1;
            this.radioButtonEpochCoh.Text = "_Epoch:";
            this.radioButtonEpochCoh.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // galleryEpochCoh
            // 
            this.galleryEpochCoh.AutoEllipsis = true;
            this.galleryEpochCoh.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryEpochCoh.CustomOwnerDraw = true;
            this.galleryEpochCoh.DefaultPreferedSizeMode = true;
            this.galleryEpochCoh.DrawHeaderFromSelected = true;
            this.galleryEpochCoh.ExpandButtonVisible = false;
            this.galleryEpochCoh.ExpandedLayout = false;
            this.flowLayoutPanelCoh.SetFlowBreak(this.galleryEpochCoh, true);
            this.galleryEpochCoh.HeaderText = null;
            this.galleryEpochCoh.Id = "b7510950-ae70-4ee0-85d4-08f5c1ebcf39";
            this.galleryEpochCoh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpochCoh.ImageToTextSpace = 0;
            this.galleryEpochCoh.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpochCoh.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpochCoh.ItemCategoryFilterDropDownVisible = false;
            this.galleryEpochCoh.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryEpochCoh.ItemHeight = 24;
            this.galleryEpochCoh.ItemWidth = 110;
            this.galleryEpochCoh.Location = new System.Drawing.Point(107, 27);
            this.galleryEpochCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryEpochCoh.Name = "galleryEpochCoh";
            this.galleryEpochCoh.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryEpochCoh.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryEpochCoh.Popup.RedirectKeyboardInputToChild = false;
            this.galleryEpochCoh.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryEpochCoh.PopupMaximumItemsInRowCount = 1;
            this.galleryEpochCoh.PopupMinimumItemsInRowCount = 1;
            this.galleryEpochCoh.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryEpochCoh.ScaleBounds = false;
            this.galleryEpochCoh.ScaleItemsBounds = true;
            this.galleryEpochCoh.Size = new System.Drawing.Size(120, 24);
            this.galleryEpochCoh.TabIndex = 2;
            this.galleryEpochCoh.Text = "galleryEpochCoh";
            this.galleryEpochCoh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpochCoh.UseMnemonic = false;
            this.galleryEpochCoh.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryResEpoch_SelectedItemChanged);
            // 
            // radioButtonResolutionCoh
            // 
            this.radioButtonResolutionCoh.Id = "26112d31-e7f2-4c47-990e-a86be783bdf9";
            this.radioButtonResolutionCoh.Location = new System.Drawing.Point(1, 55);
            this.radioButtonResolutionCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.radioButtonResolutionCoh.Name = "radioButtonResolutionCoh";
            this.radioButtonResolutionCoh.RadioGroupName = "ResolutionEpochCog";
            this.radioButtonResolutionCoh.Size = new System.Drawing.Size(104, 23);
            this.radioButtonResolutionCoh.TabIndex = 3;
            this.radioButtonResolutionCoh.Text = "_Resolution:";
            this.radioButtonResolutionCoh.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // galleryResolutionCoh
            // 
            this.galleryResolutionCoh.AutoEllipsis = true;
            this.galleryResolutionCoh.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryResolutionCoh.CustomOwnerDraw = true;
            this.galleryResolutionCoh.DefaultPreferedSizeMode = true;
            this.galleryResolutionCoh.DrawHeaderFromSelected = true;
            this.galleryResolutionCoh.ExpandButtonVisible = false;
            this.galleryResolutionCoh.ExpandedLayout = false;
            this.flowLayoutPanelCoh.SetFlowBreak(this.galleryResolutionCoh, true);
            this.galleryResolutionCoh.HeaderText = null;
            this.galleryResolutionCoh.Id = "d3f54127-acb1-4664-9e4a-48d5aa136115";
            this.galleryResolutionCoh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryResolutionCoh.ImageToTextSpace = 0;
            this.galleryResolutionCoh.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryResolutionCoh.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryResolutionCoh.ItemCategoryFilterDropDownVisible = false;
            this.galleryResolutionCoh.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryResolutionCoh.ItemHeight = 24;
            this.galleryResolutionCoh.ItemWidth = 110;
            this.galleryResolutionCoh.Location = new System.Drawing.Point(107, 55);
            this.galleryResolutionCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryResolutionCoh.Name = "galleryResolutionCoh";
            this.galleryResolutionCoh.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryResolutionCoh.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryResolutionCoh.Popup.RedirectKeyboardInputToChild = false;
            this.galleryResolutionCoh.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryResolutionCoh.PopupMaximumItemsInRowCount = 1;
            this.galleryResolutionCoh.PopupMinimumItemsInRowCount = 1;
            this.galleryResolutionCoh.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryResolutionCoh.ScaleBounds = false;
            this.galleryResolutionCoh.ScaleItemsBounds = true;
            this.galleryResolutionCoh.Size = new System.Drawing.Size(120, 24);
            this.galleryResolutionCoh.TabIndex = 4;
            this.galleryResolutionCoh.Text = "galleryResolutionCoh";
            this.galleryResolutionCoh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryResolutionCoh.UseMnemonic = false;
            this.galleryResolutionCoh.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryResEpoch_SelectedItemChanged);
            // 
            // labelWindowCog
            // 
            this.labelWindowCog.AutoSize = false;
            this.labelWindowCog.Location = new System.Drawing.Point(1, 83);
            this.labelWindowCog.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.labelWindowCog.Name = "labelWindowCog";
            this.labelWindowCog.Size = new System.Drawing.Size(103, 23);
            this.labelWindowCog.TabIndex = 0;
            this.labelWindowCog.Text = "_Window:";
            this.labelWindowCog.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryWindowCoh
            // 
            this.galleryWindowCoh.AutoEllipsis = true;
            this.galleryWindowCoh.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryWindowCoh.CustomOwnerDraw = true;
            this.galleryWindowCoh.DefaultPreferedSizeMode = true;
            this.galleryWindowCoh.DrawHeaderFromSelected = true;
            this.galleryWindowCoh.ExpandButtonVisible = false;
            this.galleryWindowCoh.ExpandedLayout = false;
            this.flowLayoutPanelCoh.SetFlowBreak(this.galleryWindowCoh, true);
            this.galleryWindowCoh.HeaderText = null;
            this.galleryWindowCoh.Id = "1cfdb8b9-1d20-4228-8e7a-e644ac2e8bdc";
            this.galleryWindowCoh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindowCoh.ImageToTextSpace = 0;
            this.galleryWindowCoh.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindowCoh.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindowCoh.ItemCategoryFilterDropDownVisible = false;
            this.galleryWindowCoh.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryWindowCoh.ItemHeight = 24;
            this.galleryWindowCoh.ItemWidth = 110;
            this.galleryWindowCoh.Location = new System.Drawing.Point(106, 83);
            this.galleryWindowCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryWindowCoh.Name = "galleryWindowCoh";
            this.galleryWindowCoh.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryWindowCoh.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryWindowCoh.Popup.RedirectKeyboardInputToChild = false;
            this.galleryWindowCoh.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryWindowCoh.PopupMaximumItemsInRowCount = 1;
            this.galleryWindowCoh.PopupMinimumItemsInRowCount = 1;
            this.galleryWindowCoh.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryWindowCoh.ScaleBounds = false;
            this.galleryWindowCoh.ScaleItemsBounds = true;
            this.galleryWindowCoh.Size = new System.Drawing.Size(120, 24);
            this.galleryWindowCoh.TabIndex = 5;
            this.galleryWindowCoh.Text = "galleryWindowCoh";
            this.galleryWindowCoh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindowCoh.UseMnemonic = false;
            // 
            // labelOverlapCog
            // 
            this.labelOverlapCog.AutoSize = false;
            this.labelOverlapCog.Location = new System.Drawing.Point(1, 111);
            this.labelOverlapCog.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.labelOverlapCog.Name = "labelOverlapCog";
            this.labelOverlapCog.Size = new System.Drawing.Size(103, 23);
            this.labelOverlapCog.TabIndex = 5;
            this.labelOverlapCog.Text = "_Overlap:";
            this.labelOverlapCog.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryOverlapCoh
            // 
            this.galleryOverlapCoh.AutoEllipsis = true;
            this.galleryOverlapCoh.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryOverlapCoh.CustomOwnerDraw = true;
            this.galleryOverlapCoh.DefaultPreferedSizeMode = true;
            this.galleryOverlapCoh.DrawHeaderFromSelected = true;
            this.galleryOverlapCoh.ExpandButtonVisible = false;
            this.galleryOverlapCoh.ExpandedLayout = false;
            this.galleryOverlapCoh.HeaderText = null;
            this.galleryOverlapCoh.Id = "49ed4bc3-84bc-4cba-9568-37fc864f6c33";
            this.galleryOverlapCoh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOverlapCoh.ImageToTextSpace = 0;
            this.galleryOverlapCoh.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryOverlapCoh.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryOverlapCoh.ItemCategoryFilterDropDownVisible = false;
            this.galleryOverlapCoh.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryOverlapCoh.ItemHeight = 24;
            this.galleryOverlapCoh.ItemWidth = 110;
            this.galleryOverlapCoh.Location = new System.Drawing.Point(106, 111);
            this.galleryOverlapCoh.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryOverlapCoh.Name = "galleryOverlapCoh";
            this.galleryOverlapCoh.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryOverlapCoh.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryOverlapCoh.Popup.RedirectKeyboardInputToChild = false;
            this.galleryOverlapCoh.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryOverlapCoh.PopupMaximumItemsInRowCount = 1;
            this.galleryOverlapCoh.PopupMinimumItemsInRowCount = 1;
            this.galleryOverlapCoh.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryOverlapCoh.ScaleBounds = false;
            this.galleryOverlapCoh.ScaleItemsBounds = true;
            this.galleryOverlapCoh.Size = new System.Drawing.Size(120, 24);
            this.galleryOverlapCoh.TabIndex = 6;
            this.galleryOverlapCoh.Text = "galleryOverlapCoh";
            this.galleryOverlapCoh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOverlapCoh.UseMnemonic = false;
            // 
            // separatorCohCalcMode
            // 
            this.separatorCohCalcMode.AutoSize = false;
            this.separatorCohCalcMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorCohCalcMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorCohCalcMode.Id = "b15d61df-25b6-4d75-ae2d-6fca9a38a966";
            this.separatorCohCalcMode.Location = new System.Drawing.Point(362, 49);
            this.separatorCohCalcMode.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorCohCalcMode.Name = "separatorCohCalcMode";
            this.separatorCohCalcMode.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorCohCalcMode.Size = new System.Drawing.Size(285, 22);
            this.separatorCohCalcMode.TabIndex = 8;
            this.separatorCohCalcMode.Text = "_Calculation mode";
            // 
            // separatorCalcMode
            // 
            this.separatorCalcMode.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorCalcMode, 2);
            this.separatorCalcMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorCalcMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorCalcMode.Id = "2ec8952a-1516-437d-8160-1193ac92c8bd";
            this.separatorCalcMode.Location = new System.Drawing.Point(14, 49);
            this.separatorCalcMode.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorCalcMode.Name = "separatorCalcMode";
            this.separatorCalcMode.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorCalcMode.Size = new System.Drawing.Size(334, 22);
            this.separatorCalcMode.TabIndex = 7;
            this.separatorCalcMode.Text = "_Calculation mode";
            // 
            // flowLayoutPanelSpectra
            // 
            this.flowLayoutPanelSpectra.AutoSize = true;
            this.flowLayoutPanelSpectra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelSpectra.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelSpectra, 2);
            this.flowLayoutPanelSpectra.Controls.Add(this.radioButtonEpoch);
            this.flowLayoutPanelSpectra.Controls.Add(this.galleryEpoch);
            this.flowLayoutPanelSpectra.Controls.Add(this.radioButtonResolution);
            this.flowLayoutPanelSpectra.Controls.Add(this.galleryResolution);
            this.flowLayoutPanelSpectra.Controls.Add(this.labelWindow);
            this.flowLayoutPanelSpectra.Controls.Add(this.galleryWindow);
            this.flowLayoutPanelSpectra.Controls.Add(this.labelOverlap);
            this.flowLayoutPanelSpectra.Controls.Add(this.galleryOverlap);
            this.flowLayoutPanelSpectra.Location = new System.Drawing.Point(28, 78);
            this.flowLayoutPanelSpectra.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanelSpectra.Name = "flowLayoutPanelSpectra";
            this.flowLayoutPanelSpectra.Size = new System.Drawing.Size(228, 112);
            this.flowLayoutPanelSpectra.TabIndex = 0;
            // 
            // radioButtonEpoch
            // 
            this.radioButtonEpoch.Id = "533d29df-7061-4351-acdd-02dc4e6097ab";
            this.radioButtonEpoch.Location = new System.Drawing.Point(1, 0);
            this.radioButtonEpoch.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.radioButtonEpoch.Name = "radioButtonEpoch";
            this.radioButtonEpoch.RadioGroupName = "ResolutionEpoch";
            this.radioButtonEpoch.Size = new System.Drawing.Size(104, 23);
            this.radioButtonEpoch.TabIndex = 0;
            this.radioButtonEpoch.Text = "_Epoch:";
            this.radioButtonEpoch.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // galleryEpoch
            // 
            this.galleryEpoch.AutoEllipsis = true;
            this.galleryEpoch.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryEpoch.CustomOwnerDraw = true;
            this.galleryEpoch.DefaultPreferedSizeMode = true;
            this.galleryEpoch.DrawHeaderFromSelected = true;
            this.galleryEpoch.ExpandButtonVisible = false;
            this.galleryEpoch.ExpandedLayout = false;
            this.flowLayoutPanelSpectra.SetFlowBreak(this.galleryEpoch, true);
            this.galleryEpoch.HeaderText = null;
            this.galleryEpoch.Id = "d2fefdae-dd29-464f-a450-97c7a79519f9";
            this.galleryEpoch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpoch.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpoch.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpoch.ItemCategoryFilterDropDownVisible = false;
            this.galleryEpoch.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryEpoch.ItemHeight = 24;
            this.galleryEpoch.ItemWidth = 110;
            this.galleryEpoch.Location = new System.Drawing.Point(107, 0);
            this.galleryEpoch.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryEpoch.Name = "galleryEpoch";
            this.galleryEpoch.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryEpoch.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryEpoch.Popup.RedirectKeyboardInputToChild = false;
            this.galleryEpoch.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryEpoch.PopupMaximumItemsInRowCount = 1;
            this.galleryEpoch.PopupMinimumItemsInRowCount = 1;
            this.galleryEpoch.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryEpoch.ScaleBounds = false;
            this.galleryEpoch.ScaleItemsBounds = true;
            this.galleryEpoch.Size = new System.Drawing.Size(120, 24);
            this.galleryEpoch.TabIndex = 1;
            this.galleryEpoch.Text = "galleryEpoch";
            this.galleryEpoch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpoch.UseMnemonic = false;
            this.galleryEpoch.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryResEpoch_SelectedItemChanged);
            // 
            // radioButtonResolution
            // 
            this.radioButtonResolution.Id = "b8cfc9d1-0c8e-4ac5-a4b2-f78547421126";
            this.radioButtonResolution.Location = new System.Drawing.Point(1, 28);
            this.radioButtonResolution.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.radioButtonResolution.Name = "radioButtonResolution";
            this.radioButtonResolution.RadioGroupName = "ResolutionEpoch";
            this.radioButtonResolution.Size = new System.Drawing.Size(104, 23);
            this.radioButtonResolution.TabIndex = 2;
            this.radioButtonResolution.Text = "_Resolution:";
            this.radioButtonResolution.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            // 
            // galleryResolution
            // 
            this.galleryResolution.AutoEllipsis = true;
            this.galleryResolution.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryResolution.CustomOwnerDraw = true;
            this.galleryResolution.DefaultPreferedSizeMode = true;
            this.galleryResolution.DrawHeaderFromSelected = true;
            this.galleryResolution.ExpandButtonVisible = false;
            this.galleryResolution.ExpandedLayout = false;
            this.flowLayoutPanelSpectra.SetFlowBreak(this.galleryResolution, true);
            this.galleryResolution.HeaderText = null;
            this.galleryResolution.Id = "0e24265c-260d-4c56-b85f-6c3388f3572b";
            this.galleryResolution.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryResolution.ImageToTextSpace = 0;
            this.galleryResolution.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryResolution.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryResolution.ItemCategoryFilterDropDownVisible = false;
            this.galleryResolution.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryResolution.ItemHeight = 24;
            this.galleryResolution.ItemWidth = 110;
            this.galleryResolution.Location = new System.Drawing.Point(107, 28);
            this.galleryResolution.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryResolution.Name = "galleryResolution";
            this.galleryResolution.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryResolution.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryResolution.Popup.RedirectKeyboardInputToChild = false;
            this.galleryResolution.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryResolution.PopupMaximumItemsInRowCount = 1;
            this.galleryResolution.PopupMinimumItemsInRowCount = 1;
            this.galleryResolution.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryResolution.ScaleBounds = false;
            this.galleryResolution.ScaleItemsBounds = true;
            this.galleryResolution.Size = new System.Drawing.Size(120, 24);
            this.galleryResolution.TabIndex = 3;
            this.galleryResolution.Text = "galleryResolution";
            this.galleryResolution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryResolution.UseMnemonic = false;
            this.galleryResolution.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryResEpoch_SelectedItemChanged);
            // 
            // labelWindow
            // 
            this.labelWindow.AutoSize = false;
            this.labelWindow.Location = new System.Drawing.Point(1, 56);
            this.labelWindow.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.labelWindow.Name = "labelWindow";
            this.labelWindow.Size = new System.Drawing.Size(103, 23);
            this.labelWindow.TabIndex = 0;
            this.labelWindow.Text = "_Window:";
            this.labelWindow.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryWindow
            // 
            this.galleryWindow.AutoEllipsis = true;
            this.galleryWindow.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryWindow.CustomOwnerDraw = true;
            this.galleryWindow.DefaultPreferedSizeMode = true;
            this.galleryWindow.DrawHeaderFromSelected = true;
            this.galleryWindow.ExpandButtonVisible = false;
            this.galleryWindow.ExpandedLayout = false;
            this.flowLayoutPanelSpectra.SetFlowBreak(this.galleryWindow, true);
            this.galleryWindow.HeaderText = null;
            this.galleryWindow.Id = "2a2dfaca-a5ba-4fcc-a793-b124f19cb758";
            this.galleryWindow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindow.ImageToTextSpace = 0;
            this.galleryWindow.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindow.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryWindow.ItemCategoryFilterDropDownVisible = false;
            this.galleryWindow.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryWindow.ItemHeight = 24;
            this.galleryWindow.ItemWidth = 110;
            this.galleryWindow.Location = new System.Drawing.Point(106, 56);
            this.galleryWindow.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryWindow.Name = "galleryWindow";
            this.galleryWindow.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryWindow.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryWindow.Popup.RedirectKeyboardInputToChild = false;
            this.galleryWindow.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryWindow.PopupMaximumItemsInRowCount = 1;
            this.galleryWindow.PopupMinimumItemsInRowCount = 1;
            this.galleryWindow.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryWindow.ScaleBounds = false;
            this.galleryWindow.ScaleItemsBounds = true;
            this.galleryWindow.Size = new System.Drawing.Size(120, 24);
            this.galleryWindow.TabIndex = 4;
            this.galleryWindow.Text = "galleryWindow";
            this.galleryWindow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryWindow.UseMnemonic = false;
            this.galleryWindow.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryOverlapWindow_SelectedItemChanged);
            // 
            // labelOverlap
            // 
            this.labelOverlap.AutoSize = false;
            this.labelOverlap.Location = new System.Drawing.Point(1, 84);
            this.labelOverlap.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.labelOverlap.Name = "labelOverlap";
            this.labelOverlap.Size = new System.Drawing.Size(103, 23);
            this.labelOverlap.TabIndex = 5;
            this.labelOverlap.Text = "_Overlap:";
            this.labelOverlap.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryOverlap
            // 
            this.galleryOverlap.AutoEllipsis = true;
            this.galleryOverlap.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryOverlap.CustomOwnerDraw = true;
            this.galleryOverlap.DefaultPreferedSizeMode = true;
            this.galleryOverlap.DrawHeaderFromSelected = true;
            this.galleryOverlap.ExpandButtonVisible = false;
            this.galleryOverlap.ExpandedLayout = false;
            this.galleryOverlap.HeaderText = null;
            this.galleryOverlap.Id = "fa339d6d-11f0-432a-adad-f69218e4862f";
            this.galleryOverlap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOverlap.ImageToTextSpace = 0;
            this.galleryOverlap.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryOverlap.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryOverlap.ItemCategoryFilterDropDownVisible = false;
            this.galleryOverlap.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryOverlap.ItemHeight = 24;
            this.galleryOverlap.ItemWidth = 110;
            this.galleryOverlap.Location = new System.Drawing.Point(106, 84);
            this.galleryOverlap.Margin = new System.Windows.Forms.Padding(1, 0, 1, 4);
            this.galleryOverlap.Name = "galleryOverlap";
            this.galleryOverlap.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryOverlap.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryOverlap.Popup.RedirectKeyboardInputToChild = false;
            this.galleryOverlap.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryOverlap.PopupMaximumItemsInRowCount = 1;
            this.galleryOverlap.PopupMinimumItemsInRowCount = 1;
            this.galleryOverlap.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryOverlap.ScaleBounds = false;
            this.galleryOverlap.ScaleItemsBounds = true;
            this.galleryOverlap.Size = new System.Drawing.Size(120, 24);
            this.galleryOverlap.TabIndex = 5;
            this.galleryOverlap.Text = "galleryOverlap";
            this.galleryOverlap.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOverlap.UseMnemonic = false;
            this.galleryOverlap.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryOverlapWindow_SelectedItemChanged);
            // 
            // flowLayoutPanelUpDownDelete
            // 
            this.flowLayoutPanelUpDownDelete.AutoSize = true;
            this.flowLayoutPanelUpDownDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelUpDownDelete.Controls.Add(this.buttonAddThreshold);
            this.flowLayoutPanelUpDownDelete.Controls.Add(this.buttonCopyFilter);
            this.flowLayoutPanelUpDownDelete.Controls.Add(this.buttonMoveUpFilter);
            this.flowLayoutPanelUpDownDelete.Controls.Add(this.buttonMoveDownFilter);
            this.flowLayoutPanelUpDownDelete.Controls.Add(this.buttonDeleteThreshold);
            this.flowLayoutPanelUpDownDelete.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelUpDownDelete.Location = new System.Drawing.Point(320, 297);
            this.flowLayoutPanelUpDownDelete.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowLayoutPanelUpDownDelete.Name = "flowLayoutPanelUpDownDelete";
            this.flowLayoutPanelUpDownDelete.Size = new System.Drawing.Size(28, 128);
            this.flowLayoutPanelUpDownDelete.TabIndex = 3;
            // 
            // buttonAddThreshold
            // 
            this.buttonAddThreshold.Id = "628bfd38-da48-4987-b048-94d954bc38fe";
            this.buttonAddThreshold.Location = new System.Drawing.Point(0, 0);
            this.buttonAddThreshold.Name = "buttonAddThreshold";
            this.buttonAddThreshold.Size = new System.Drawing.Size(28, 28);
            this.buttonAddThreshold.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddThreshold.TabIndex = 0;
            this.buttonAddThreshold.Click += new System.EventHandler(this.buttonAddThreshold_Click);
            // 
            // buttonCopyFilter
            // 
            this.buttonCopyFilter.Id = "01964931-bfd4-4253-9cc8-8d560099cd10";
            this.buttonCopyFilter.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyFilter.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyFilter.Name = "buttonCopyFilter";
            this.buttonCopyFilter.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyFilter.TabIndex = 1;
            this.buttonCopyFilter.Visible = false;
            // 
            // buttonMoveUpFilter
            // 
            this.buttonMoveUpFilter.Id = "b5a031a1-b7c7-4fa2-aad7-03a65dd27518";
            this.buttonMoveUpFilter.Location = new System.Drawing.Point(2, 73);
            this.buttonMoveUpFilter.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonMoveUpFilter.Name = "buttonMoveUpFilter";
            this.buttonMoveUpFilter.Size = new System.Drawing.Size(24, 24);
            this.buttonMoveUpFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonMoveUpFilter.TabIndex = 2;
            this.buttonMoveUpFilter.Visible = false;
            // 
            // buttonMoveDownFilter
            // 
            this.buttonMoveDownFilter.Id = "d6a0df83-5b89-4c46-bac6-416589f3fb1b";
            this.buttonMoveDownFilter.Location = new System.Drawing.Point(2, 104);
            this.buttonMoveDownFilter.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonMoveDownFilter.Name = "buttonMoveDownFilter";
            this.buttonMoveDownFilter.Size = new System.Drawing.Size(24, 24);
            this.buttonMoveDownFilter.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonMoveDownFilter.TabIndex = 3;
            this.buttonMoveDownFilter.Visible = false;
            // 
            // buttonDeleteThreshold
            // 
            this.buttonDeleteThreshold.Id = "2f45d4d2-67dc-44a1-b096-8f6dcab63ce8";
            this.buttonDeleteThreshold.Location = new System.Drawing.Point(30, 14);
            this.buttonDeleteThreshold.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteThreshold.Name = "buttonDeleteThreshold";
            this.buttonDeleteThreshold.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteThreshold.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteThreshold.TabIndex = 2;
            this.buttonDeleteThreshold.Click += new System.EventHandler(this.buttonDeleteThreshold_Click);
            // 
            // SpectrumOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SpectrumOptionsPage";
            this.Size = new System.Drawing.Size(661, 476);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvThresholds)).EndInit();
            this.flowLayoutPanelCoh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpochCoh.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpochCoh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolutionCoh.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolutionCoh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowCoh.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindowCoh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlapCoh.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlapCoh)).EndInit();
            this.flowLayoutPanelSpectra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolution.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryResolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindow.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlap.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryOverlap)).EndInit();
            this.flowLayoutPanelUpDownDelete.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Elegant.Ui.Label labelCaption;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryWindow;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryResolution;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryEpoch;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryOverlap;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSpectra;
        private Elegant.Ui.Label labelWindow;
        private Elegant.Ui.Label labelOverlap;
        private Elegant.Ui.RadioButton radioButtonResolution;
        private Elegant.Ui.RadioButton radioButtonEpoch;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCoh;
        private Elegant.Ui.CheckBox checkBoxUseSpectraSettings;
        private Elegant.Ui.RadioButton radioButtonEpochCoh;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryEpochCoh;
        private Elegant.Ui.RadioButton radioButtonResolutionCoh;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryResolutionCoh;
        private Elegant.Ui.Label labelWindowCog;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryWindowCoh;
        private Elegant.Ui.Label labelOverlapCog;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryOverlapCoh;
        private Elegant.Ui.Separator separatorCohCalcMode;
        private Elegant.Ui.Separator separatorCalcMode;
        private Elegant.Ui.Separator separatorAppearance;
        private Elegant.Ui.Label labelTableHeader;
        private System.Windows.Forms.DataGridView dgvThresholds;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelUpDownDelete;
        private Elegant.Ui.Button buttonAddThreshold;
        private Elegant.Ui.Button buttonCopyFilter;
        private Elegant.Ui.Button buttonMoveUpFilter;
        private Elegant.Ui.Button buttonMoveDownFilter;
        private Elegant.Ui.Button buttonDeleteThreshold;
    }
}
