/*
 * Builds an options page for ERP tests: a test list gallery with a column of list buttons, name
 * and icon editors, and four toggle buttons, all placed in one five-column table that fills the
 * page. The four toggle buttons carry Tag values 1 to 4 and share a single Click handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elegant.Ui;

using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	internal class ERPTestEditorPage : ParametersPageBase
	{
        private IContainer			components;
		private Elegant.Ui.Label				labelCaption;
		private TableLayoutPanel tableLayoutPanelMain;
		private FlowLayoutPanel flowLayoutPanelLibraryControls;
		private Elegant.Ui.Button				buttonTestUp;
		private Elegant.Ui.Button				buttonTestDown;
		private Elegant.Ui.Button				buttonTestDelete;
		private Elegant.Ui.Button				buttonTestAdd;
		private Elegant.Ui.Button				buttonTestCopy;
		private Elegant.Ui.Button				buttonTestOpen;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
		private Elegant.Ui.Label labelTestList;
		private FlowLayoutPanel flowLayoutPanelTestOptions;
		private Elegant.Ui.Label labelTestIcon;
		private Controls.ImageDropDownGallery galleryERPTestIcon;
		private Elegant.Ui.Label labelTestName;
		private Elegant.Ui.TextBox textBoxERPTestName;
		private GalleryExt galleryERPTestLibrary;
		private FlowLayoutPanel flowLayoutPanel1;
		private ToggleButton toggleButtonScenario;
		private ToggleButton toggleButtonStimuls;
		private ToggleButton toggleButtonTrials;
		private ToggleButton toggleButtonResponse;

		internal ERPTestEditorPage(ApplicationOptionsDlg AppOptDlg) : base(AppOptDlg, false)
		{
			// Every control field stays null until this call returns, so nothing may touch them
			// earlier.
			InitializeComponent();
		}

		private void ERPOptionsPage_Load(object sender, EventArgs e)
		{
			
		}

		private void galleryERPTestLibrary_SelectedItemChanged(object sender, EventArgs e)
		{
		}

		private void parentControl_Resize(object sender, EventArgs e)
		{
		}

		public override void InitializePage()
		{
		}

		private void ResizeControls()
		{
		}

        private void buttonAddTest_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All four toggle buttons raise this handler; the sender's Tag tells them apart: 1
        /// Scenario, 2 Trials, 3 Stimuls, 4 Response.
        /// </summary>
        private void toggleButton_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit dispose, not on
            // finalization; the base call runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on each container before children are added and resumed at the end,
        /// so sizes are computed once; column 3 and row 2, which holds the test list gallery, take
        /// the remaining width and height.
        /// </summary>
        private void InitializeComponent()
        {
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.labelCaption = new Elegant.Ui.Label();
			this.flowLayoutPanelLibraryControls = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonTestUp = new Elegant.Ui.Button();
			this.buttonTestDown = new Elegant.Ui.Button();
			this.buttonTestDelete = new Elegant.Ui.Button();
			this.buttonTestAdd = new Elegant.Ui.Button();
			this.buttonTestCopy = new Elegant.Ui.Button();
			this.buttonTestOpen = new Elegant.Ui.Button();
			this.flowLayoutPanelTestOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.labelTestName = new Elegant.Ui.Label();
			this.textBoxERPTestName = new Elegant.Ui.TextBox();
			this.labelTestIcon = new Elegant.Ui.Label();
			this.galleryERPTestIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
			this.labelTestList = new Elegant.Ui.Label();
			this.galleryERPTestLibrary = new Ralvidor.EEG9.GalleryExt();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.toggleButtonScenario = new Elegant.Ui.ToggleButton();
			this.toggleButtonTrials = new Elegant.Ui.ToggleButton();
			this.toggleButtonStimuls = new Elegant.Ui.ToggleButton();
			this.toggleButtonResponse = new Elegant.Ui.ToggleButton();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tableLayoutPanelMain.SuspendLayout();
			this.flowLayoutPanelLibraryControls.SuspendLayout();
			this.flowLayoutPanelTestOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestIcon.Popup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestLibrary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestLibrary.Popup)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.AutoScroll = true;
			this.tableLayoutPanelMain.AutoSize = true;
			this.tableLayoutPanelMain.ColumnCount = 5;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelLibraryControls, 2, 2);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelTestOptions, 1, 3);
			this.tableLayoutPanelMain.Controls.Add(this.labelTestList, 1, 1);
			this.tableLayoutPanelMain.Controls.Add(this.galleryERPTestLibrary, 1, 2);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 3, 1);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 5;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(995, 775);
			this.tableLayoutPanelMain.TabIndex = 1;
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
			this.labelCaption.Size = new System.Drawing.Size(995, 49);
			this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.ERPCalibration_32)))});
			this.labelCaption.TabIndex = 0;
			this.labelCaption.Text = "Evoked Response Potentials settings.";
			this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// flowLayoutPanelLibraryControls
			// 
			this.flowLayoutPanelLibraryControls.AutoSize = true;
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestUp);
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestDown);
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestDelete);
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestAdd);
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestCopy);
			this.flowLayoutPanelLibraryControls.Controls.Add(this.buttonTestOpen);
			this.flowLayoutPanelLibraryControls.Location = new System.Drawing.Point(283, 95);
			this.flowLayoutPanelLibraryControls.Margin = new System.Windows.Forms.Padding(5, 11, 30, 0);
			this.flowLayoutPanelLibraryControls.Name = "flowLayoutPanelLibraryControls";
			this.flowLayoutPanelLibraryControls.Size = new System.Drawing.Size(24, 185);
			this.flowLayoutPanelLibraryControls.TabIndex = 73;
			// 
			// buttonTestUp
			// 
			this.buttonTestUp.Id = "c5eea208-6061-4531-9f5c-c39227c4df4d";
			this.buttonTestUp.Location = new System.Drawing.Point(0, 0);
			this.buttonTestUp.Name = "buttonTestUp";
			this.buttonTestUp.Size = new System.Drawing.Size(24, 24);
			this.buttonTestUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)))});
			this.buttonTestUp.TabIndex = 1;
			// 
			// buttonTestDown
			// 
			this.buttonTestDown.Id = "31ae2c31-8842-4a72-aa26-6383574d9996";
			this.buttonTestDown.Location = new System.Drawing.Point(0, 29);
			this.buttonTestDown.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonTestDown.Name = "buttonTestDown";
			this.buttonTestDown.Size = new System.Drawing.Size(24, 24);
			this.buttonTestDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)))});
			this.buttonTestDown.TabIndex = 3;
			// 
			// buttonTestDelete
			// 
			this.buttonTestDelete.Id = "615aaf16-0678-4c73-87d4-0e8c4e9fd7a3";
			this.buttonTestDelete.Location = new System.Drawing.Point(0, 63);
			this.buttonTestDelete.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.buttonTestDelete.Name = "buttonTestDelete";
			this.buttonTestDelete.Size = new System.Drawing.Size(24, 24);
			this.buttonTestDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)))});
			this.buttonTestDelete.TabIndex = 4;
			// 
			// buttonTestAdd
			// 
			this.buttonTestAdd.Id = "816f3387-cbc7-4fa1-a53b-ad1bee22402a";
			this.buttonTestAdd.Location = new System.Drawing.Point(0, 103);
			this.buttonTestAdd.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
			this.buttonTestAdd.Name = "buttonTestAdd";
			this.buttonTestAdd.Size = new System.Drawing.Size(24, 24);
			this.buttonTestAdd.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)))});
			this.buttonTestAdd.TabIndex = 7;
			// 
			// buttonTestCopy
			// 
			this.buttonTestCopy.Id = "f74a6568-c997-4c77-8e8b-6159b4c6b6b4";
			this.buttonTestCopy.Location = new System.Drawing.Point(0, 132);
			this.buttonTestCopy.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonTestCopy.Name = "buttonTestCopy";
			this.buttonTestCopy.Size = new System.Drawing.Size(24, 24);
			this.buttonTestCopy.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)))});
			this.buttonTestCopy.TabIndex = 8;
			// 
			// buttonTestOpen
			// 
			this.buttonTestOpen.Id = "cd0ac0d3-51af-4890-adea-0e6ec186ea12";
			this.buttonTestOpen.Location = new System.Drawing.Point(0, 161);
			this.buttonTestOpen.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.buttonTestOpen.Name = "buttonTestOpen";
			this.buttonTestOpen.Size = new System.Drawing.Size(24, 24);
			this.buttonTestOpen.TabIndex = 9;
			// 
			// flowLayoutPanelTestOptions
			// 
			this.flowLayoutPanelTestOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.flowLayoutPanelTestOptions.AutoSize = true;
			this.flowLayoutPanelTestOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanelTestOptions.Controls.Add(this.labelTestName);
			this.flowLayoutPanelTestOptions.Controls.Add(this.textBoxERPTestName);
			this.flowLayoutPanelTestOptions.Controls.Add(this.labelTestIcon);
			this.flowLayoutPanelTestOptions.Controls.Add(this.galleryERPTestIcon);
			this.flowLayoutPanelTestOptions.Location = new System.Drawing.Point(42, 686);
			this.flowLayoutPanelTestOptions.Margin = new System.Windows.Forms.Padding(14, 5, 0, 5);
			this.flowLayoutPanelTestOptions.Name = "flowLayoutPanelTestOptions";
			this.flowLayoutPanelTestOptions.Size = new System.Drawing.Size(161, 68);
			this.flowLayoutPanelTestOptions.TabIndex = 72;
			// 
			// labelTestName
			// 
			this.labelTestName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTestName.Location = new System.Drawing.Point(0, 0);
			this.labelTestName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.labelTestName.Name = "labelTestName";
			this.labelTestName.Size = new System.Drawing.Size(32, 15);
			this.labelTestName.TabIndex = 11;
			this.labelTestName.Text = "Name";
			this.labelTestName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxERPTestName
			// 
			this.flowLayoutPanelTestOptions.SetFlowBreak(this.textBoxERPTestName, true);
			this.textBoxERPTestName.Id = "1b92a722-c816-4256-858a-a8a6754e3989";
			this.textBoxERPTestName.Location = new System.Drawing.Point(35, 0);
			this.textBoxERPTestName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.textBoxERPTestName.Name = "textBoxERPTestName";
			this.textBoxERPTestName.Size = new System.Drawing.Size(126, 23);
			this.textBoxERPTestName.TabIndex = 8;
			this.textBoxERPTestName.TextEditorWidth = 120;
			// 
			// labelTestIcon
			// 
			this.labelTestIcon.AutoSize = false;
			this.labelTestIcon.Location = new System.Drawing.Point(0, 28);
			this.labelTestIcon.Name = "labelTestIcon";
			this.labelTestIcon.Size = new System.Drawing.Size(82, 28);
			this.labelTestIcon.TabIndex = 10;
			this.labelTestIcon.Text = "Icon:";
			this.labelTestIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// galleryERPTestIcon
			// 
			this.galleryERPTestIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryERPTestIcon.DefaultPreferedSizeMode = true;
			this.galleryERPTestIcon.DisableInactiveTextStyle = false;
			this.galleryERPTestIcon.DrawHeaderFromSelected = true;
			this.galleryERPTestIcon.DrawItemInfoInHeader = true;
			this.galleryERPTestIcon.ExpandButtonVisible = false;
			this.galleryERPTestIcon.ExpandedLayout = false;
			this.flowLayoutPanelTestOptions.SetFlowBreak(this.galleryERPTestIcon, true);
			this.galleryERPTestIcon.HeaderImage = null;
			this.galleryERPTestIcon.HeaderText = null;
			this.galleryERPTestIcon.Id = "22f692fa-0116-424f-ab36-a0cc45b716de";
			this.galleryERPTestIcon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryERPTestIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryERPTestIcon.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryERPTestIcon.ItemCategoryFilterDropDownVisible = false;
			this.galleryERPTestIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.LargeImageAndText;
			this.galleryERPTestIcon.ItemHeight = 40;
			this.galleryERPTestIcon.ItemWidth = 40;
			this.galleryERPTestIcon.Location = new System.Drawing.Point(92, 28);
			this.galleryERPTestIcon.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.galleryERPTestIcon.MaxInRibbonTextLength = 100;
			this.galleryERPTestIcon.Name = "galleryERPTestIcon";
			this.galleryERPTestIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryERPTestIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
			this.galleryERPTestIcon.Popup.RedirectKeyboardInputToChild = false;
			this.galleryERPTestIcon.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryERPTestIcon.PopupMaximumItemsInRowCount = 4;
			this.galleryERPTestIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Default;
			this.galleryERPTestIcon.ScaleBounds = false;
			this.galleryERPTestIcon.ScaleItemsBounds = true;
			this.galleryERPTestIcon.SelectedIsNullImage = null;
			this.galleryERPTestIcon.SelectedIsNullText = null;
			this.galleryERPTestIcon.Size = new System.Drawing.Size(52, 40);
			this.galleryERPTestIcon.TabIndex = 7;
			this.galleryERPTestIcon.UseMnemonic = false;
			// 
			// labelTestList
			// 
			this.labelTestList.Location = new System.Drawing.Point(28, 60);
			this.labelTestList.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.labelTestList.Name = "labelTestList";
			this.labelTestList.Size = new System.Drawing.Size(43, 15);
			this.labelTestList.TabIndex = 75;
			this.labelTestList.Text = "Test List";
			// 
			// galleryERPTestLibrary
			// 
			this.galleryERPTestLibrary.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryERPTestLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryERPTestLibrary.ExpandButtonVisible = false;
			this.galleryERPTestLibrary.Id = "e3f064be-bfb8-48de-9acc-d2bd8f9bbab9";
			this.galleryERPTestLibrary.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.LargeImageAndText;
			this.galleryERPTestLibrary.ItemHeight = 50;
			this.galleryERPTestLibrary.Location = new System.Drawing.Point(28, 84);
			this.galleryERPTestLibrary.MaximumItemsInRowCount = 1;
			this.galleryERPTestLibrary.MinimumItemsInRowCount = 1;
			this.galleryERPTestLibrary.Name = "galleryERPTestLibrary";
			this.galleryERPTestLibrary.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryERPTestLibrary.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Center;
			this.galleryERPTestLibrary.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryERPTestLibrary.Size = new System.Drawing.Size(250, 597);
			this.galleryERPTestLibrary.TabIndex = 0;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.toggleButtonScenario);
			this.flowLayoutPanel1.Controls.Add(this.toggleButtonTrials);
			this.flowLayoutPanel1.Controls.Add(this.toggleButtonStimuls);
			this.flowLayoutPanel1.Controls.Add(this.toggleButtonResponse);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(337, 56);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(400, 23);
			this.flowLayoutPanel1.TabIndex = 76;
			// 
			// toggleButtonScenario
			// 
			this.toggleButtonScenario.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonScenario.Id = "c424a79b-a133-450a-9f7d-d9edbde3595a";
			this.toggleButtonScenario.Location = new System.Drawing.Point(0, 0);
			this.toggleButtonScenario.Name = "toggleButtonScenario";
			this.toggleButtonScenario.Size = new System.Drawing.Size(90, 23);
			this.toggleButtonScenario.TabIndex = 0;
			this.toggleButtonScenario.Tag = "1";
			this.toggleButtonScenario.Text = "_Scenario";
			this.toggleButtonScenario.Click += new System.EventHandler(this.toggleButton_Click);
			// 
			// toggleButtonTrials
			// 
			this.toggleButtonTrials.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonTrials.Id = "4d8d0a3b-3aac-48be-9d5b-ab008c83d797";
			this.toggleButtonTrials.Location = new System.Drawing.Point(90, 0);
			this.toggleButtonTrials.Name = "toggleButtonTrials";
			this.toggleButtonTrials.Size = new System.Drawing.Size(90, 23);
			this.toggleButtonTrials.TabIndex = 3;
			this.toggleButtonTrials.Tag = "2";
			this.toggleButtonTrials.Text = "_Trials";
			this.toggleButtonTrials.Click += new System.EventHandler(this.toggleButton_Click);
			// 
			// toggleButtonStimuls
			// 
			this.toggleButtonStimuls.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonStimuls.Id = "d94d2822-7be9-4be6-89d4-04b984a2a022";
			this.toggleButtonStimuls.Location = new System.Drawing.Point(180, 0);
			this.toggleButtonStimuls.Name = "toggleButtonStimuls";
			this.toggleButtonStimuls.Size = new System.Drawing.Size(90, 23);
			this.toggleButtonStimuls.TabIndex = 1;
			this.toggleButtonStimuls.Tag = "3";
			this.toggleButtonStimuls.Text = "_Stimuls";
			this.toggleButtonStimuls.Click += new System.EventHandler(this.toggleButton_Click);
			// 
			// toggleButtonResponse
			// 
			this.toggleButtonResponse.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			this.toggleButtonResponse.Id = "0843df6d-1731-49fc-b082-ed55a7a8bd4f";
			this.toggleButtonResponse.Location = new System.Drawing.Point(270, 0);
			this.toggleButtonResponse.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.toggleButtonResponse.Name = "toggleButtonResponse";
			this.toggleButtonResponse.Size = new System.Drawing.Size(120, 23);
			this.toggleButtonResponse.TabIndex = 2;
			this.toggleButtonResponse.Tag = "4";
			this.toggleButtonResponse.Text = "_Response";
			this.toggleButtonResponse.Click += new System.EventHandler(this.toggleButton_Click);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Name";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Name";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.HeaderText = "Trial Time";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.HeaderText = "Time After Trial";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.HeaderText = "Test Trial";
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.HeaderText = "№";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.HeaderText = "Name";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.HeaderText = "ID";
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			// 
			// dataGridViewTextBoxColumn8
			// 
			this.dataGridViewTextBoxColumn8.HeaderText = "Command Time";
			this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
			// 
			// ERPTestEditorPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ERPTestEditorPage";
			this.Size = new System.Drawing.Size(995, 775);
			this.Tag = "ERP";
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.flowLayoutPanelLibraryControls.ResumeLayout(false);
			this.flowLayoutPanelTestOptions.ResumeLayout(false);
			this.flowLayoutPanelTestOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestIcon.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestLibrary.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryERPTestLibrary)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        private void dataGridViewScenario_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
	}
}
