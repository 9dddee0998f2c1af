using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elegant.Ui;
using Panel = System.Windows.Forms.Panel;

using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Application_Options;
using Ralvidor.EEG9.Properties;
using Strings = Ralvidor.EEG9.Properties.Strings;

namespace Ralvidor.EEG9
{
    partial class ConclusionTemplatesOptionsPage
	{
		#region Component Designer generated code

		///<summary>
		/// Designer variable used to keep track of non-visual components.
		///</summary>
		private IContainer components;

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        private TableLayoutPanel tableLayoutPanelMain;

        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel panelCProgs;
        
        private Elegant.Ui.Label labelTemplateName;
        private Elegant.Ui.TextBox textBoxTemplateName;

        private Elegant.Ui.Label labelTemplateIcon;
        private ImageDropDownGallery galleryTemplateIcon;

        private Elegant.Ui.Label labelTemplateShortcut;
        private Elegant.Ui.TextBox textBoxTemplateShortcut;


        private Elegant.Ui.Label labelCaption;
        private Elegant.Ui.GroupBox groupBoxTemplateParameters;
        private Elegant.Ui.Label labelPath;
        private Elegant.Ui.TextBox textBoxPath;
        private Elegant.Ui.Button buttonEditPath;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;

        private Elegant.Ui.Button buttonUpTemplate;               // First part of ControlSet // Facility for repositioning new templates
        private OpenFileDialog openFileDialog;

        private Elegant.Ui.Button buttonAddTemplate;            // Second part of ControlSet // Object template
        private Elegant.Ui.Button buttonEditTemplate;
        private Elegant.Ui.Button buttonCopyTemplate;
        private Elegant.Ui.Button buttonDownTemplate;
        private Elegant.Ui.Button buttonDeleteTemplate;

        private GalleryExt galleryTemplates;

        private Elegant.Ui.Separator separatorTemplatesLibrary;
		#endregion
        
		///<summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelCaption = new Elegant.Ui.Label();
            this.panelCProgs = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTemplateName = new Elegant.Ui.Label();
            this.textBoxTemplateName = new Elegant.Ui.TextBox();
            this.labelTemplateShortcut = new Elegant.Ui.Label();
            this.textBoxTemplateShortcut = new Elegant.Ui.TextBox();
            this.labelTemplateIcon = new Elegant.Ui.Label();
            this.galleryTemplateIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddTemplate = new Elegant.Ui.Button();
            this.buttonEditTemplate = new Elegant.Ui.Button();
            this.buttonCopyTemplate = new Elegant.Ui.Button();
            this.buttonUpTemplate = new Elegant.Ui.Button();
            this.buttonDownTemplate = new Elegant.Ui.Button();
            this.buttonDeleteTemplate = new Elegant.Ui.Button();
            this.galleryTemplates = new Ralvidor.EEG9.GalleryExt();
            this.groupBoxTemplateParameters = new Elegant.Ui.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelPath = new Elegant.Ui.Label();
            this.buttonEditPath = new Elegant.Ui.Button();
            this.textBoxPath = new Elegant.Ui.TextBox();
            this.separatorTemplatesLibrary = new Elegant.Ui.Separator();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelCProgs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplateIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplateIcon.Popup)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates.Popup)).BeginInit();
            this.groupBoxTemplateParameters.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.56904F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.43096F));
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelCProgs, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.galleryTemplates, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.groupBoxTemplateParameters, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorTemplatesLibrary, 0, 1);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 5;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(779, 424);
            this.tableLayoutPanelMain.TabIndex = 0;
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
            this.labelCaption.Size = new System.Drawing.Size(779, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageConclusions_32)});
            this.labelCaption.TabIndex = 11;
            this.labelCaption.Text = "Conclusion Templates";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelCProgs
            // 
            this.panelCProgs.AutoSize = true;
            this.panelCProgs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelCProgs.Controls.Add(this.labelTemplateName);
            this.panelCProgs.Controls.Add(this.textBoxTemplateName);
            this.panelCProgs.Controls.Add(this.labelTemplateShortcut);
            this.panelCProgs.Controls.Add(this.textBoxTemplateShortcut);
            this.panelCProgs.Controls.Add(this.labelTemplateIcon);
            this.panelCProgs.Controls.Add(this.galleryTemplateIcon);
            this.panelCProgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCProgs.Location = new System.Drawing.Point(28, 288);
            this.panelCProgs.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.panelCProgs.Name = "panelCProgs";
            this.panelCProgs.Size = new System.Drawing.Size(355, 94);
            this.panelCProgs.TabIndex = 1;
            // 
            // labelTemplateName
            // 
            this.labelTemplateName.AutoSize = false;
            this.labelTemplateName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTemplateName.Location = new System.Drawing.Point(0, 0);
            this.labelTemplateName.Name = "labelTemplateName";
            this.labelTemplateName.Size = new System.Drawing.Size(72, 23);
            this.labelTemplateName.TabIndex = 0;
            this.labelTemplateName.Text = "Name";
            this.labelTemplateName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTemplateName
            // 
            this.textBoxTemplateName.Enabled = false;
            this.panelCProgs.SetFlowBreak(this.textBoxTemplateName, true);
            this.textBoxTemplateName.Id = "ef2781e8-d6ac-4720-a411-79c5e28b423c";
            this.textBoxTemplateName.Location = new System.Drawing.Point(72, 0);
            this.textBoxTemplateName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxTemplateName.Name = "textBoxTemplateName";
            this.textBoxTemplateName.Size = new System.Drawing.Size(171, 23);
            this.textBoxTemplateName.TabIndex = 0;
            this.textBoxTemplateName.TextEditorWidth = 165;
            // 
            // labelTemplateShortcut
            // 
            this.labelTemplateShortcut.AutoSize = false;
            this.labelTemplateShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTemplateShortcut.Location = new System.Drawing.Point(0, 27);
            this.labelTemplateShortcut.Name = "labelTemplateShortcut";
            this.labelTemplateShortcut.Size = new System.Drawing.Size(72, 23);
            this.labelTemplateShortcut.TabIndex = 2;
            this.labelTemplateShortcut.Text = "Shortcut";
            this.labelTemplateShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTemplateShortcut
            // 
            this.textBoxTemplateShortcut.AcceptsReturn = true;
            this.textBoxTemplateShortcut.AcceptsTab = true;
            this.panelCProgs.SetFlowBreak(this.textBoxTemplateShortcut, true);
            this.textBoxTemplateShortcut.Id = "5326af0b-c020-4325-a754-22040067bb4c";
            this.textBoxTemplateShortcut.Location = new System.Drawing.Point(72, 27);
            this.textBoxTemplateShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 1, 4);
            this.textBoxTemplateShortcut.Name = "textBoxTemplateShortcut";
            this.textBoxTemplateShortcut.Size = new System.Drawing.Size(171, 23);
            this.textBoxTemplateShortcut.TabIndex = 1;
            this.textBoxTemplateShortcut.TextEditorWidth = 165;
            this.textBoxTemplateShortcut.WordWrap = false;
            // 
            // labelTemplateIcon
            // 
            this.labelTemplateIcon.AutoSize = false;
            this.labelTemplateIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTemplateIcon.Location = new System.Drawing.Point(0, 54);
            this.labelTemplateIcon.Name = "labelTemplateIcon";
            this.labelTemplateIcon.Size = new System.Drawing.Size(72, 23);
            this.labelTemplateIcon.TabIndex = 4;
            this.labelTemplateIcon.Text = "_Icon";
            this.labelTemplateIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryTemplateIcon
            // 
            this.galleryTemplateIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryTemplateIcon.DefaultPreferedSizeMode = true;
            this.galleryTemplateIcon.DisableInactiveTextStyle = false;
            this.galleryTemplateIcon.DrawHeaderFromSelected = true;
            this.galleryTemplateIcon.DrawItemInfoInHeader = true;
            this.galleryTemplateIcon.Enabled = false;
            this.galleryTemplateIcon.ExpandButtonVisible = false;
            this.galleryTemplateIcon.ExpandedLayout = false;
            this.galleryTemplateIcon.HeaderImage = null;
            this.galleryTemplateIcon.HeaderText = null;
            this.galleryTemplateIcon.Id = "e3d98043-cdbb-497f-9b27-23ea391d9bfc";
            this.galleryTemplateIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryTemplateIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryTemplateIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ImageOnly;
            this.galleryTemplateIcon.ItemHeight = 40;
            this.galleryTemplateIcon.ItemWidth = 40;
            this.galleryTemplateIcon.Location = new System.Drawing.Point(72, 54);
            this.galleryTemplateIcon.MaximumItemsInRowCount = 4;
            this.galleryTemplateIcon.MaxInRibbonTextLength = 100;
            this.galleryTemplateIcon.MinimumItemsInRowCount = 4;
            this.galleryTemplateIcon.Name = "galleryTemplateIcon";
            this.galleryTemplateIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryTemplateIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Adjacent;
            this.galleryTemplateIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryTemplateIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryTemplateIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryTemplateIcon.ScaleBounds = false;
            this.galleryTemplateIcon.ScaleItemsBounds = false;
            this.galleryTemplateIcon.SelectedIsNullImage = null;
            this.galleryTemplateIcon.SelectedIsNullText = null;
            this.galleryTemplateIcon.Size = new System.Drawing.Size(60, 40);
            this.galleryTemplateIcon.TabIndex = 2;
            this.galleryTemplateIcon.UseMnemonic = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.buttonAddTemplate);
            this.flowLayoutPanel2.Controls.Add(this.buttonEditTemplate);
            this.flowLayoutPanel2.Controls.Add(this.buttonCopyTemplate);
            this.flowLayoutPanel2.Controls.Add(this.buttonUpTemplate);
            this.flowLayoutPanel2.Controls.Add(this.buttonDownTemplate);
            this.flowLayoutPanel2.Controls.Add(this.buttonDeleteTemplate);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(390, 92);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(28, 159);
            this.flowLayoutPanel2.TabIndex = 2;
            // 
            // buttonAddTemplate
            // 
            this.buttonAddTemplate.Id = "cd0ac0d3-51af-4890-adea-0e6ec186ea12";
            this.buttonAddTemplate.Location = new System.Drawing.Point(0, 0);
            this.buttonAddTemplate.Name = "buttonAddTemplate";
            this.buttonAddTemplate.Size = new System.Drawing.Size(28, 28);
            this.buttonAddTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddTemplate.TabIndex = 0;
            // 
            // buttonEditTemplate
            // 
            this.buttonEditTemplate.Id = "816f3387-cbc7-4fa1-a53b-ad1bee22402a";
            this.buttonEditTemplate.Location = new System.Drawing.Point(2, 35);
            this.buttonEditTemplate.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonEditTemplate.Name = "buttonEditTemplate";
            this.buttonEditTemplate.Size = new System.Drawing.Size(24, 24);
            this.buttonEditTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemEdit_16)});
            this.buttonEditTemplate.TabIndex = 1;
            // 
            // buttonCopyTemplate
            // 
            this.buttonCopyTemplate.Id = "f74a6568-c997-4c77-8e8b-6159b4c6b6b4";
            this.buttonCopyTemplate.Location = new System.Drawing.Point(2, 66);
            this.buttonCopyTemplate.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyTemplate.Name = "buttonCopyTemplate";
            this.buttonCopyTemplate.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyTemplate.TabIndex = 2;
            // 
            // buttonUpTemplate
            // 
            this.buttonUpTemplate.Id = "72eb5e07-04bb-4fbf-9174-406df22a0be9";
            this.buttonUpTemplate.Location = new System.Drawing.Point(2, 104);
            this.buttonUpTemplate.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpTemplate.Name = "buttonUpTemplate";
            this.buttonUpTemplate.Size = new System.Drawing.Size(24, 24);
            this.buttonUpTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpTemplate.TabIndex = 3;
            // 
            // buttonDownTemplate
            // 
            this.buttonDownTemplate.Id = "1233d143-ecfc-4e59-bd2d-1c3968f04beb";
            this.buttonDownTemplate.Location = new System.Drawing.Point(2, 135);
            this.buttonDownTemplate.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownTemplate.Name = "buttonDownTemplate";
            this.buttonDownTemplate.Size = new System.Drawing.Size(24, 24);
            this.buttonDownTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownTemplate.TabIndex = 4;
            // 
            // buttonDeleteTemplate
            // 
            this.buttonDeleteTemplate.Id = "b729573d-a895-4e1f-ad0f-1b15bd544417";
            this.buttonDeleteTemplate.Location = new System.Drawing.Point(30, 14);
            this.buttonDeleteTemplate.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteTemplate.Name = "buttonDeleteTemplate";
            this.buttonDeleteTemplate.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteTemplate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteTemplate.TabIndex = 2;
            // 
            // galleryTemplates
            // 
            this.galleryTemplates.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryTemplates.ExpandButtonVisible = false;
            this.galleryTemplates.Id = "f5dfb91a-dee7-45e8-b93c-401acde6951f";
            this.galleryTemplates.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ImageOnly;
            this.galleryTemplates.ItemHeight = 40;
            this.galleryTemplates.ItemWidth = 40;
            this.galleryTemplates.Location = new System.Drawing.Point(28, 78);
            this.galleryTemplates.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.galleryTemplates.MaximumItemsInRowCount = 1;
            this.galleryTemplates.MinimumItemsInRowCount = 1;
            this.galleryTemplates.MinimumSize = new System.Drawing.Size(100, 0);
            this.galleryTemplates.Name = "galleryTemplates";
            this.galleryTemplates.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryTemplates.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Adjacent;
            this.galleryTemplates.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryTemplates.Size = new System.Drawing.Size(355, 199);
            this.galleryTemplates.TabIndex = 0;
            // 
            // groupBoxTemplateParameters
            // 
            this.groupBoxTemplateParameters.Controls.Add(this.panel1);
            this.groupBoxTemplateParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTemplateParameters.Enabled = false;
            this.groupBoxTemplateParameters.Id = "8f65c46b-7c16-4d98-a2e9-f4db6dce4728";
            this.groupBoxTemplateParameters.Location = new System.Drawing.Point(446, 78);
            this.groupBoxTemplateParameters.Margin = new System.Windows.Forms.Padding(28, 0, 14, 11);
            this.groupBoxTemplateParameters.Name = "groupBoxTemplateParameters";
            this.groupBoxTemplateParameters.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.groupBoxTemplateParameters.Size = new System.Drawing.Size(319, 199);
            this.groupBoxTemplateParameters.TabIndex = 3;
            this.groupBoxTemplateParameters.Text = "Template Parameters";
            this.groupBoxTemplateParameters.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(10, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(299, 177);
            this.panel1.TabIndex = 34;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.labelPath, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonEditPath, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBoxPath, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(299, 30);
            this.tableLayoutPanel2.TabIndex = 29;
            // 
            // labelPath
            // 
            this.labelPath.Location = new System.Drawing.Point(0, 0);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(24, 15);
            this.labelPath.TabIndex = 1;
            this.labelPath.Text = "Path";
            // 
            // buttonEditPath
            // 
            this.buttonEditPath.Id = "caf7a874-4da8-42f0-af5a-732f461a7e2d";
            this.buttonEditPath.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonEditPath.Location = new System.Drawing.Point(276, 0);
            this.buttonEditPath.Name = "buttonEditPath";
            this.buttonEditPath.Size = new System.Drawing.Size(23, 23);
            this.buttonEditPath.TabIndex = 1;
            this.buttonEditPath.Text = "...";
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPath.Id = "e2b68eff-676c-49cf-b4b6-221661f66a28";
            this.textBoxPath.Location = new System.Drawing.Point(34, 0);
            this.textBoxPath.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(232, 23);
            this.textBoxPath.TabIndex = 0;
            this.textBoxPath.Tag = "";
            this.textBoxPath.TextEditorWidth = 347;
            // 
            // separatorTemplatesLibrary
            // 
            this.separatorTemplatesLibrary.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorTemplatesLibrary, 3);
            this.separatorTemplatesLibrary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorTemplatesLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorTemplatesLibrary.Id = "09842908-2f19-401f-985c-883c4ddece12";
            this.separatorTemplatesLibrary.Location = new System.Drawing.Point(14, 49);
            this.separatorTemplatesLibrary.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorTemplatesLibrary.Name = "separatorTemplatesLibrary";
            this.separatorTemplatesLibrary.Size = new System.Drawing.Size(751, 22);
            this.separatorTemplatesLibrary.TabIndex = 45;
            this.separatorTemplatesLibrary.Text = "_Conclusions";
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // ConclusionTemplatesOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "ConclusionTemplatesOptionsPage";
            this.Size = new System.Drawing.Size(779, 424);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panelCProgs.ResumeLayout(false);
            this.panelCProgs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplateIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplateIcon)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryTemplates)).EndInit();
            this.groupBoxTemplateParameters.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
