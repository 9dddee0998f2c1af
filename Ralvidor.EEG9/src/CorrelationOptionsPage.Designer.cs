using System.ComponentModel;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.EEG9.Controls;
using Ralvidor.Parameters;
using Label = Elegant.Ui.Label;
using CheckBox = Elegant.Ui.CheckBox;
using RadioButton = Elegant.Ui.RadioButton;
using Button = Elegant.Ui.Button;

namespace Ralvidor.EEG9
{
    partial class CorrelationOptionsPage
    {
        #region Component Designer generated code

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanelMain;
        private Label labelCaption;
        private Separator separatorCalcMode;
        private Separator separatorAppearance;
        private TextDropDownGallery galleryEpoch;
        private DataGridView dgvThresholds;
        private CheckBox checkBoxShowArrows;
        private Label labelGridHeader;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label labelWindowSize;
        private Label labelCalcMethod;
        private RadioButton radioButtonFFT;
        private RadioButton radioButtonConv;
        private FlowLayoutPanel flowLayoutPanelUpDownDelete;
        private Button buttonAddThreshold;
        /// <summary>
        /// The copy and move buttons are hidden in the designer and have no Click handlers.
        /// </summary>
        private Button buttonCopyFilter;
        private Button buttonMoveUpFilter;
        private Button buttonMoveDownFilter;
        private Button buttonDeleteThreshold;
        private Separator separatorPublishing;
        private CheckBox checkBoxCopyAllRanges;

        /// <summary>
        /// The base page uses this to reach the main layout table.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return this.tableLayoutPanelMain;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; controls on the page are disposed by
            // the base class.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorAppearance = new Elegant.Ui.Separator();
            this.separatorCalcMode = new Elegant.Ui.Separator();
            this.labelCaption = new Elegant.Ui.Label();
            this.dgvThresholds = new System.Windows.Forms.DataGridView();
            this.checkBoxShowArrows = new Elegant.Ui.CheckBox();
            this.labelGridHeader = new Elegant.Ui.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelWindowSize = new Elegant.Ui.Label();
            this.galleryEpoch = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelCalcMethod = new Elegant.Ui.Label();
            this.radioButtonFFT = new Elegant.Ui.RadioButton();
            this.radioButtonConv = new Elegant.Ui.RadioButton();
            this.flowLayoutPanelUpDownDelete = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddThreshold = new Elegant.Ui.Button();
            this.buttonCopyFilter = new Elegant.Ui.Button();
            this.buttonMoveUpFilter = new Elegant.Ui.Button();
            this.buttonMoveDownFilter = new Elegant.Ui.Button();
            this.buttonDeleteThreshold = new Elegant.Ui.Button();
            this.separatorPublishing = new Elegant.Ui.Separator();
            this.checkBoxCopyAllRanges = new Elegant.Ui.CheckBox();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvThresholds)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch.Popup)).BeginInit();
            this.flowLayoutPanelUpDownDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62.6409F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 37.3591F));
            this.tableLayoutPanelMain.Controls.Add(this.separatorAppearance, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.separatorCalcMode, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);

            this.tableLayoutPanelMain.Controls.Add(this.dgvThresholds, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxShowArrows, 0, 6);
            this.tableLayoutPanelMain.Controls.Add(this.labelGridHeader, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 2);

            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelUpDownDelete, 1, 5);

            this.tableLayoutPanelMain.Controls.Add(this.separatorPublishing, 0, 7);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxCopyAllRanges, 0, 8);

            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 10;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(670, 501);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // separatorAppearance
            // 
            this.separatorAppearance.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorAppearance, 3);
            this.separatorAppearance.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorAppearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorAppearance.Id = "3b14e22b-e461-4f7e-9aca-f904b975c385";
            this.separatorAppearance.Location = new System.Drawing.Point(14, 190);
            this.separatorAppearance.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorAppearance.Name = "separatorAppearance";
            this.separatorAppearance.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorAppearance.Size = new System.Drawing.Size(642, 22);
            this.separatorAppearance.TabIndex = 5;
            this.separatorAppearance.Text = "Appearance";
            // 
            // separatorCalcMode
            // 
            this.separatorCalcMode.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorCalcMode, 3);
            this.separatorCalcMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorCalcMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorCalcMode.Id = "ce0df0b3-e6a9-4055-ac57-a82c4aebd60d";
            this.separatorCalcMode.Location = new System.Drawing.Point(14, 49);
            this.separatorCalcMode.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorCalcMode.Name = "separatorCalcMode";
            this.separatorCalcMode.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorCalcMode.Size = new System.Drawing.Size(642, 22);
            this.separatorCalcMode.TabIndex = 3;
            this.separatorCalcMode.Text = "Calculation mode";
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
            this.labelCaption.Size = new System.Drawing.Size(670, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageCorrelation_32)});
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "_Correlation settings";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.dgvThresholds.Location = new System.Drawing.Point(28, 242);
            this.dgvThresholds.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.dgvThresholds.MultiSelect = false;
            this.dgvThresholds.Name = "dgvThresholds";
            this.dgvThresholds.RowHeadersVisible = false;
            this.dgvThresholds.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvThresholds.Size = new System.Drawing.Size(360, 123);
            this.dgvThresholds.TabIndex = 1;
            // 
            // checkBoxShowArrows
            // 
            this.checkBoxShowArrows.Id = "19ac8698-45e3-468e-b43c-2202227d571b";
            this.checkBoxShowArrows.Location = new System.Drawing.Point(28, 376);
            this.checkBoxShowArrows.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.checkBoxShowArrows.Name = "checkBoxShowArrows";
            this.checkBoxShowArrows.Size = new System.Drawing.Size(104, 20);
            this.checkBoxShowArrows.TabIndex = 3;
            this.checkBoxShowArrows.Text = "_Show link arrow";
            // 
            // labelGridHeader
            // 
            this.labelGridHeader.AutoSize = false;
            this.labelGridHeader.Location = new System.Drawing.Point(28, 219);
            this.labelGridHeader.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.labelGridHeader.Name = "labelGridHeader";
            this.labelGridHeader.Size = new System.Drawing.Size(134, 23);
            this.labelGridHeader.TabIndex = 11;
            this.labelGridHeader.Text = "_label1";
            this.labelGridHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.labelWindowSize);
            this.flowLayoutPanel1.Controls.Add(this.galleryEpoch);
            this.flowLayoutPanel1.Controls.Add(this.labelCalcMethod);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonFFT);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonConv);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(28, 78);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(244, 98);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // labelWindowSize
            // 
            this.labelWindowSize.AutoSize = false;
            this.labelWindowSize.Location = new System.Drawing.Point(0, 0);
            this.labelWindowSize.Name = "labelWindowSize";
            this.labelWindowSize.Size = new System.Drawing.Size(91, 23);
            this.labelWindowSize.TabIndex = 5;
            this.labelWindowSize.Text = "_Window size:";
            this.labelWindowSize.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.flowLayoutPanel1.SetFlowBreak(this.galleryEpoch, true);
            this.galleryEpoch.HeaderText = null;
            this.galleryEpoch.Id = "56e64e02-3b0f-4d5f-91cf-9df9d7fb1483";
            this.galleryEpoch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpoch.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpoch.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryEpoch.ItemCategoryFilterDropDownVisible = false;
            this.galleryEpoch.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryEpoch.ItemHeight = 24;
            this.galleryEpoch.ItemWidth = 110;
            this.galleryEpoch.Location = new System.Drawing.Point(92, 0);
            this.galleryEpoch.Margin = new System.Windows.Forms.Padding(1, 0, 1, 14);
            this.galleryEpoch.Name = "galleryEpoch";
            this.galleryEpoch.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryEpoch.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BestFitToParentWindow;
            this.galleryEpoch.Popup.RedirectKeyboardInputToChild = false;
            this.galleryEpoch.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryEpoch.PopupMaximumItemsInRowCount = 1;
            this.galleryEpoch.PopupMinimumItemsInRowCount = 1;
            this.galleryEpoch.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryEpoch.ScaleBounds = false;
            this.galleryEpoch.ScaleItemsBounds = true;
            this.galleryEpoch.Size = new System.Drawing.Size(120, 24);
            this.galleryEpoch.TabIndex = 0;
            this.galleryEpoch.Text = "galleryEpoch";
            this.galleryEpoch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryEpoch.UseMnemonic = false;
            // 
            // labelCalcMethod
            // 
            this.labelCalcMethod.AutoSize = false;
            this.flowLayoutPanel1.SetFlowBreak(this.labelCalcMethod, true);
            this.labelCalcMethod.Location = new System.Drawing.Point(0, 38);
            this.labelCalcMethod.Name = "labelCalcMethod";
            this.labelCalcMethod.Size = new System.Drawing.Size(105, 17);
            this.labelCalcMethod.TabIndex = 6;
            this.labelCalcMethod.Text = "_Calculation method";
            // 
            // radioButtonFFT
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.radioButtonFFT, true);
            this.radioButtonFFT.Id = "bbfe7be8-eb5f-4f99-b394-f46ec178525f";
            this.radioButtonFFT.Location = new System.Drawing.Point(18, 58);
            this.radioButtonFFT.Margin = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.radioButtonFFT.Name = "radioButtonFFT";
            this.radioButtonFFT.RadioGroupName = "CalcMethod";
            this.radioButtonFFT.Size = new System.Drawing.Size(104, 20);
            this.radioButtonFFT.TabIndex = 1;
            this.radioButtonFFT.Text = "_FFT";
            // 
            // radioButtonConv
            // 
            this.radioButtonConv.Id = "b7e62947-be28-42da-b15d-1fabdb22ad20";
            this.radioButtonConv.Location = new System.Drawing.Point(18, 78);
            this.radioButtonConv.Margin = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.radioButtonConv.Name = "radioButtonConv";
            this.radioButtonConv.RadioGroupName = "CalcMethod";
            this.radioButtonConv.Size = new System.Drawing.Size(104, 20);
            this.radioButtonConv.TabIndex = 2;
            this.radioButtonConv.Text = "_FIR";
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
            this.flowLayoutPanelUpDownDelete.Location = new System.Drawing.Point(395, 256);
            this.flowLayoutPanelUpDownDelete.Margin = new System.Windows.Forms.Padding(7, 14, 14, 0);
            this.flowLayoutPanelUpDownDelete.Name = "flowLayoutPanelUpDownDelete";
            this.flowLayoutPanelUpDownDelete.Size = new System.Drawing.Size(28, 97);
            this.flowLayoutPanelUpDownDelete.TabIndex = 2;
            // 
            // buttonAddThreshold
            // 
            this.buttonAddThreshold.Id = "92c54e3f-dc60-4d42-abb5-4ec092ee0250";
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
            this.buttonCopyFilter.Id = "5112c594-e0f0-42d7-8107-fd3961a39859";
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
            this.buttonMoveUpFilter.Id = "d57fa6d9-60c6-4eaf-b054-011a4a706dcb";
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
            this.buttonMoveDownFilter.Id = "e0520d02-5a6c-4a2d-a341-31d6f6dd6a9b";
            this.buttonMoveDownFilter.Location = new System.Drawing.Point(30, 7);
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
            this.buttonDeleteThreshold.Id = "318a0349-c07c-4f29-924a-c463a216eb39";
            this.buttonDeleteThreshold.Location = new System.Drawing.Point(30, 45);
            this.buttonDeleteThreshold.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteThreshold.Name = "buttonDeleteThreshold";
            this.buttonDeleteThreshold.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteThreshold.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteThreshold.TabIndex = 4;
            this.buttonDeleteThreshold.Click += this.buttonDeleteThreshold_Click; 
            // separatorPublishing
            // 
            this.separatorPublishing.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorPublishing, 3);
            this.separatorPublishing.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPublishing.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPublishing.Id = "014b948b-6630-4529-bba3-38f445eb7138";
            this.separatorPublishing.Location = new System.Drawing.Point(14, 410);
            this.separatorPublishing.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPublishing.Name = "separatorPublishing";
            this.separatorPublishing.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPublishing.Size = new System.Drawing.Size(642, 22);
            this.separatorPublishing.TabIndex = 12;
            this.separatorPublishing.Text = "_Publishing";
            // 
            // checkBoxCopyAllRanges
            // 
            this.checkBoxCopyAllRanges.Id = "7ea15311-78ad-4b53-8944-37739303c97d";
            this.checkBoxCopyAllRanges.Location = new System.Drawing.Point(28, 439);
            this.checkBoxCopyAllRanges.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.checkBoxCopyAllRanges.Name = "checkBoxCopyAllRanges";
            this.checkBoxCopyAllRanges.Size = new System.Drawing.Size(104, 20);
            this.checkBoxCopyAllRanges.TabIndex = 13;
            this.checkBoxCopyAllRanges.Text = "_Copy All Ranges to conclusion and clipbpoard";
            // 
            // CorrelationOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CorrelationOptionsPage";
            this.Size = new System.Drawing.Size(670, 501);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvThresholds)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryEpoch)).EndInit();
            this.flowLayoutPanelUpDownDelete.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion
        #endregion
    }
}
