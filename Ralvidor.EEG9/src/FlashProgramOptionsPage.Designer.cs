namespace Ralvidor.EEG9
{
    partial class FlashProgramOptionsPage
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
            this.buttonDeleteStim = new Elegant.Ui.Button();
            this.buttonDownStim = new Elegant.Ui.Button();
            this.buttonUpStim = new Elegant.Ui.Button();
            this.buttonDeleteProg = new Elegant.Ui.Button();
            this.buttonDownProg = new Elegant.Ui.Button();
            this.buttonUpProg = new Elegant.Ui.Button();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelManualParams = new System.Windows.Forms.FlowLayoutPanel();
            this.labelManualPower = new Elegant.Ui.Label();
            this.galleryManualPower = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelManualMask = new Elegant.Ui.Label();
            this.galleryManualMask = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.separatorPrograms = new Elegant.Ui.Separator();
            this.separatorManual = new Elegant.Ui.Separator();
            this.panelCProgs = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTbProgName = new Elegant.Ui.Label();
            this.textBoxProgName = new Elegant.Ui.TextBox();
            this.labelTbProgShortcut = new Elegant.Ui.Label();
            this.textBoxProgShortcut = new Elegant.Ui.TextBox();
            this.labelDdProgIcon = new Elegant.Ui.Label();
            this.galleryProgIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddStimul = new Elegant.Ui.Button();
            this.buttonCopyStim = new Elegant.Ui.Button();
            this.labelCaption = new Elegant.Ui.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddProgram = new Elegant.Ui.Button();
            this.buttonCopyProgram = new Elegant.Ui.Button();
            this.galleryPhoticStims = new GalleryExt();
            this.dgvGridPhoticStim = new System.Windows.Forms.DataGridView();
            this.separatorStimuli = new Elegant.Ui.Separator();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanelManualParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualPower.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualMask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualMask.Popup)).BeginInit();
            this.panelCProgs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProgIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProgIcon.Popup)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticStims)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticStims.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGridPhoticStim)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonDeleteStim
            // 
            this.buttonDeleteStim.Id = "f304c8fb-affc-4e6b-a017-5bec02bf5321";
            this.buttonDeleteStim.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteStim.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteStim.Name = "buttonDeleteStim";
            this.buttonDeleteStim.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteStim.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteStim.TabIndex = 4;
            this.buttonDeleteStim.Click += new System.EventHandler(this.buttonDeleteStim_Click);
            // 
            // buttonDownStim
            // 
            this.buttonDownStim.Id = "829c767b-2220-41d4-80c3-6f758c710046";
            this.buttonDownStim.Location = new System.Drawing.Point(2, 104);
            this.buttonDownStim.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownStim.Name = "buttonDownStim";
            this.buttonDownStim.Size = new System.Drawing.Size(24, 24);
            this.buttonDownStim.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownStim.TabIndex = 3;
            this.buttonDownStim.Click += new System.EventHandler(this.buttonDownStim_Click);
            // 
            // buttonUpStim
            // 
            this.buttonUpStim.Id = "2ce3d272-d3c9-4cd6-bc17-8f978a184945";
            this.buttonUpStim.Location = new System.Drawing.Point(2, 73);
            this.buttonUpStim.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpStim.Name = "buttonUpStim";
            this.buttonUpStim.Size = new System.Drawing.Size(24, 24);
            this.buttonUpStim.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpStim.TabIndex = 2;
            this.buttonUpStim.Click += new System.EventHandler(this.buttonUpStim_Click);
            // 
            // buttonDeleteProg
            // 
            this.buttonDeleteProg.Id = "431f3493-86dd-4db3-8db3-689e904c28af";
            this.buttonDeleteProg.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteProg.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteProg.Name = "buttonDeleteProg";
            this.buttonDeleteProg.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteProg.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteProg.TabIndex = 4;
            // 
            // buttonDownProg
            // 
            this.buttonDownProg.Id = "00f02256-9556-42b6-aef0-562ec6186903";
            this.buttonDownProg.Location = new System.Drawing.Point(2, 104);
            this.buttonDownProg.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownProg.Name = "buttonDownProg";
            this.buttonDownProg.Size = new System.Drawing.Size(24, 24);
            this.buttonDownProg.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownProg.TabIndex = 3;
            // 
            // buttonUpProg
            // 
            this.buttonUpProg.Id = "505c24ac-58ea-4fea-ad5c-369ea521e1c5";
            this.buttonUpProg.Location = new System.Drawing.Point(2, 73);
            this.buttonUpProg.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpProg.Name = "buttonUpProg";
            this.buttonUpProg.Size = new System.Drawing.Size(24, 24);
            this.buttonUpProg.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpProg.TabIndex = 2;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelManualParams, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorPrograms, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.separatorManual, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelCProgs, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel3, 3, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.galleryPhoticStims, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.dgvGridPhoticStim, 2, 4);
            this.tableLayoutPanelMain.Controls.Add(this.separatorStimuli, 2, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 8;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(594, 542);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // flowLayoutPanelManualParams
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelManualParams, 4);
            this.flowLayoutPanelManualParams.Controls.Add(this.labelManualPower);
            this.flowLayoutPanelManualParams.Controls.Add(this.galleryManualPower);
            this.flowLayoutPanelManualParams.Controls.Add(this.labelManualMask);
            this.flowLayoutPanelManualParams.Controls.Add(this.galleryManualMask);
            this.flowLayoutPanelManualParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelManualParams.Location = new System.Drawing.Point(28, 78);
            this.flowLayoutPanelManualParams.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.flowLayoutPanelManualParams.Name = "flowLayoutPanelManualParams";
            this.flowLayoutPanelManualParams.Size = new System.Drawing.Size(552, 24);
            this.flowLayoutPanelManualParams.TabIndex = 0;
            this.flowLayoutPanelManualParams.WrapContents = false;
            // 
            // labelManualPower
            // 
            this.labelManualPower.AutoSize = false;
            this.labelManualPower.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelManualPower.Location = new System.Drawing.Point(0, 0);
            this.labelManualPower.Name = "labelManualPower";
            this.labelManualPower.Size = new System.Drawing.Size(66, 23);
            this.labelManualPower.TabIndex = 22;
            this.labelManualPower.Text = "_Power";
            this.labelManualPower.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryManualPower
            // 
            this.galleryManualPower.AutoEllipsis = true;
            this.galleryManualPower.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryManualPower.CustomOwnerDraw = true;
            this.galleryManualPower.DefaultPreferedSizeMode = true;
            this.galleryManualPower.DrawHeaderFromSelected = true;
            this.galleryManualPower.ExpandButtonVisible = false;
            this.galleryManualPower.ExpandedLayout = false;
            this.galleryManualPower.HeaderText = null;
            this.galleryManualPower.Id = "91769db6-48d5-46a8-a4cc-36bb8d3c72c5";
            this.galleryManualPower.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryManualPower.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryManualPower.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryManualPower.ItemCategoryFilterDropDownVisible = false;
            this.galleryManualPower.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryManualPower.ItemHeight = 24;
            this.galleryManualPower.ItemWidth = 70;
            this.galleryManualPower.Location = new System.Drawing.Point(67, 0);
            this.galleryManualPower.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.galleryManualPower.Name = "galleryManualPower";
            this.galleryManualPower.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryManualPower.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryManualPower.Popup.RedirectKeyboardInputToChild = false;
            this.galleryManualPower.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryManualPower.PopupMaximumItemsInRowCount = 1;
            this.galleryManualPower.PopupMinimumItemsInRowCount = 1;
            this.galleryManualPower.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryManualPower.ScaleBounds = false;
            this.galleryManualPower.ScaleItemsBounds = true;
            this.galleryManualPower.Size = new System.Drawing.Size(90, 24);
            this.galleryManualPower.TabIndex = 0;
            this.galleryManualPower.Text = "galleryManualPower";
            this.galleryManualPower.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryManualPower.UseMnemonic = false;
            // 
            // labelManualMask
            // 
            this.labelManualMask.AutoSize = false;
            this.labelManualMask.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelManualMask.Location = new System.Drawing.Point(172, 0);
            this.labelManualMask.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelManualMask.Name = "labelManualMask";
            this.labelManualMask.Size = new System.Drawing.Size(49, 23);
            this.labelManualMask.TabIndex = 23;
            this.labelManualMask.Text = "_Pattern";
            this.labelManualMask.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryManualMask
            // 
            this.galleryManualMask.AutoEllipsis = true;
            this.galleryManualMask.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryManualMask.CustomOwnerDraw = true;
            this.galleryManualMask.DefaultPreferedSizeMode = true;
            this.galleryManualMask.DrawHeaderFromSelected = true;
            this.galleryManualMask.ExpandButtonVisible = false;
            this.galleryManualMask.ExpandedLayout = false;
            this.galleryManualMask.HeaderText = null;
            this.galleryManualMask.Id = "ca41285f-8360-47ed-ac61-14ec2008b94a";
            this.galleryManualMask.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryManualMask.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryManualMask.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryManualMask.ItemCategoryFilterDropDownVisible = false;
            this.galleryManualMask.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryManualMask.ItemHeight = 24;
            this.galleryManualMask.ItemWidth = 120;
            this.galleryManualMask.Location = new System.Drawing.Point(222, 0);
            this.galleryManualMask.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.galleryManualMask.Name = "galleryManualMask";
            this.galleryManualMask.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryManualMask.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryManualMask.Popup.RedirectKeyboardInputToChild = false;
            this.galleryManualMask.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryManualMask.PopupMaximumItemsInRowCount = 1;
            this.galleryManualMask.PopupMinimumItemsInRowCount = 1;
            this.galleryManualMask.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryManualMask.ScaleBounds = false;
            this.galleryManualMask.ScaleItemsBounds = true;
            this.galleryManualMask.Size = new System.Drawing.Size(130, 24);
            this.galleryManualMask.TabIndex = 1;
            this.galleryManualMask.Text = "galleryManualMask";
            this.galleryManualMask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryManualMask.UseMnemonic = false;
            // 
            // separatorPrograms
            // 
            this.separatorPrograms.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorPrograms, 2);
            this.separatorPrograms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.separatorPrograms.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPrograms.Id = "24f191a7-9cf2-4e55-8aa7-a6563b3d5a79";
            this.separatorPrograms.Location = new System.Drawing.Point(14, 116);
            this.separatorPrograms.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorPrograms.Name = "separatorPrograms";
            this.separatorPrograms.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPrograms.Size = new System.Drawing.Size(225, 22);
            this.separatorPrograms.TabIndex = 13;
            this.separatorPrograms.Text = "_Program list";
            // 
            // separatorManual
            // 
            this.separatorManual.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorManual, 4);
            this.separatorManual.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorManual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorManual.Id = "6e78cbb1-a0d8-4045-82c3-64046294cab7";
            this.separatorManual.Location = new System.Drawing.Point(14, 49);
            this.separatorManual.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorManual.Name = "separatorManual";
            this.separatorManual.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorManual.Size = new System.Drawing.Size(566, 22);
            this.separatorManual.TabIndex = 12;
            this.separatorManual.Text = "_Manual ";
            // 
            // panelCProgs
            // 
            this.panelCProgs.AutoSize = true;
            this.panelCProgs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.SetColumnSpan(this.panelCProgs, 2);
            this.panelCProgs.Controls.Add(this.labelTbProgName);
            this.panelCProgs.Controls.Add(this.textBoxProgName);
            this.panelCProgs.Controls.Add(this.labelTbProgShortcut);
            this.panelCProgs.Controls.Add(this.textBoxProgShortcut);
            this.panelCProgs.Controls.Add(this.labelDdProgIcon);
            this.panelCProgs.Controls.Add(this.galleryProgIcon);
            this.panelCProgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCProgs.Location = new System.Drawing.Point(28, 360);
            this.panelCProgs.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.panelCProgs.Name = "panelCProgs";
            this.panelCProgs.Size = new System.Drawing.Size(211, 140);
            this.panelCProgs.TabIndex = 3;
            // 
            // labelTbProgName
            // 
            this.labelTbProgName.AutoSize = false;
            this.labelTbProgName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbProgName.Location = new System.Drawing.Point(0, 0);
            this.labelTbProgName.Name = "labelTbProgName";
            this.labelTbProgName.Size = new System.Drawing.Size(72, 23);
            this.labelTbProgName.TabIndex = 0;
            this.labelTbProgName.Text = "_Name";
            this.labelTbProgName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxProgName
            // 
            this.panelCProgs.SetFlowBreak(this.textBoxProgName, true);
            this.textBoxProgName.Id = "b19f59db-da16-43c3-a896-91d42402f5fa";
            this.textBoxProgName.Location = new System.Drawing.Point(0, 23);
            this.textBoxProgName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxProgName.Name = "textBoxProgName";
            this.textBoxProgName.Size = new System.Drawing.Size(125, 23);
            this.textBoxProgName.TabIndex = 0;
            this.textBoxProgName.TextEditorWidth = 119;
            // 
            // labelTbProgShortcut
            // 
            this.labelTbProgShortcut.AutoSize = false;
            this.labelTbProgShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbProgShortcut.Location = new System.Drawing.Point(0, 50);
            this.labelTbProgShortcut.Name = "labelTbProgShortcut";
            this.labelTbProgShortcut.Size = new System.Drawing.Size(72, 23);
            this.labelTbProgShortcut.TabIndex = 2;
            this.labelTbProgShortcut.Text = "_Shortcut";
            this.labelTbProgShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxProgShortcut
            // 
            this.textBoxProgShortcut.AcceptsReturn = true;
            this.textBoxProgShortcut.AcceptsTab = true;
            this.panelCProgs.SetFlowBreak(this.textBoxProgShortcut, true);
            this.textBoxProgShortcut.Id = "2bc2e050-cca4-489f-9dd6-8391ae9d4675";
            this.textBoxProgShortcut.Location = new System.Drawing.Point(0, 73);
            this.textBoxProgShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxProgShortcut.Name = "textBoxProgShortcut";
            this.textBoxProgShortcut.Size = new System.Drawing.Size(125, 23);
            this.textBoxProgShortcut.TabIndex = 1;
            this.textBoxProgShortcut.TextEditorWidth = 119;
            this.textBoxProgShortcut.WordWrap = false;
            // 
            // labelDdProgIcon
            // 
            this.labelDdProgIcon.AutoSize = false;
            this.labelDdProgIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDdProgIcon.Location = new System.Drawing.Point(0, 100);
            this.labelDdProgIcon.Name = "labelDdProgIcon";
            this.labelDdProgIcon.Size = new System.Drawing.Size(72, 23);
            this.labelDdProgIcon.TabIndex = 4;
            this.labelDdProgIcon.Text = "_Icon";
            this.labelDdProgIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryProgIcon
            // 
            this.galleryProgIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryProgIcon.DefaultPreferedSizeMode = true;
            this.galleryProgIcon.DisableInactiveTextStyle = false;
            this.galleryProgIcon.DrawHeaderFromSelected = true;
            this.galleryProgIcon.DrawItemInfoInHeader = true;
            this.galleryProgIcon.ExpandButtonVisible = false;
            this.galleryProgIcon.ExpandedLayout = false;
            this.galleryProgIcon.HeaderImage = null;
            this.galleryProgIcon.HeaderText = null;
            this.galleryProgIcon.Id = "83a2beb6-7827-438d-8903-a819b58e18e0";
            this.galleryProgIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
            this.galleryProgIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryProgIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryProgIcon.ItemHeight = 40;
            this.galleryProgIcon.ItemWidth = 40;
            this.galleryProgIcon.Location = new System.Drawing.Point(72, 100);
            this.galleryProgIcon.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.galleryProgIcon.MaximumItemsInRowCount = 4;
            this.galleryProgIcon.MaxInRibbonTextLength = 100;
            this.galleryProgIcon.MinimumItemsInRowCount = 4;
            this.galleryProgIcon.Name = "galleryProgIcon";
            this.galleryProgIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryProgIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryProgIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryProgIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryProgIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryProgIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryProgIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryProgIcon.ScaleBounds = false;
            this.galleryProgIcon.ScaleItemsBounds = true;
            this.galleryProgIcon.SelectedIsNullImage = null;
            this.galleryProgIcon.SelectedIsNullText = null;
            this.galleryProgIcon.Size = new System.Drawing.Size(52, 40);
            this.galleryProgIcon.TabIndex = 2;
            this.galleryProgIcon.UseMnemonic = false;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Controls.Add(this.buttonAddStimul);
            this.flowLayoutPanel3.Controls.Add(this.buttonCopyStim);
            this.flowLayoutPanel3.Controls.Add(this.buttonUpStim);
            this.flowLayoutPanel3.Controls.Add(this.buttonDownStim);
            this.flowLayoutPanel3.Controls.Add(this.buttonDeleteStim);
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(552, 159);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(7, 14, 14, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(28, 166);
            this.flowLayoutPanel3.TabIndex = 5;
            // 
            // buttonAddStimul
            // 
            this.buttonAddStimul.Id = "31bd6a13-6cee-4f10-8031-8580b7cd733a";
            this.buttonAddStimul.Location = new System.Drawing.Point(0, 0);
            this.buttonAddStimul.Name = "buttonAddStimul";
            this.buttonAddStimul.Size = new System.Drawing.Size(28, 28);
            this.buttonAddStimul.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddStimul.TabIndex = 0;
            this.buttonAddStimul.Click += new System.EventHandler(this.buttonAddStim_Click);
            // 
            // buttonCopyStim
            // 
            this.buttonCopyStim.Id = "0729ef52-9d66-4062-b759-72d6c5072e53";
            this.buttonCopyStim.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyStim.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyStim.Name = "buttonCopyStim";
            this.buttonCopyStim.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyStim.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyStim.TabIndex = 1;
            this.buttonCopyStim.Click += new System.EventHandler(this.buttonCloneStim_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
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
            this.labelCaption.Size = new System.Drawing.Size(594, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.OptionsPageFlashStim_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "_Photo stimulation settings";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.buttonAddProgram);
            this.flowLayoutPanel2.Controls.Add(this.buttonCopyProgram);
            this.flowLayoutPanel2.Controls.Add(this.buttonUpProg);
            this.flowLayoutPanel2.Controls.Add(this.buttonDownProg);
            this.flowLayoutPanel2.Controls.Add(this.buttonDeleteProg);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(211, 159);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(28, 166);
            this.flowLayoutPanel2.TabIndex = 2;
            // 
            // buttonAddProgram
            // 
            this.buttonAddProgram.Id = "1991e8a2-eeeb-4de4-ae2b-bb7f4554e1d1";
            this.buttonAddProgram.Location = new System.Drawing.Point(0, 0);
            this.buttonAddProgram.Name = "buttonAddProgram";
            this.buttonAddProgram.Size = new System.Drawing.Size(28, 28);
            this.buttonAddProgram.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddProgram.TabIndex = 0;
            // 
            // buttonCopyProgram
            // 
            this.buttonCopyProgram.Id = "87032a70-e224-4d61-b53e-d5d613ee8c62";
            this.buttonCopyProgram.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyProgram.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyProgram.Name = "buttonCopyProgram";
            this.buttonCopyProgram.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyProgram.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyProgram.TabIndex = 1;
            // 
            // galleryPhoticStims
            // 
            this.galleryPhoticStims.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryPhoticStims.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryPhoticStims.ExpandButtonVisible = false;
            this.galleryPhoticStims.Id = "82f4cc37-9594-4c32-a68c-1ea4336293aa";
            this.galleryPhoticStims.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryPhoticStims.ItemHeight = 40;
            this.galleryPhoticStims.Location = new System.Drawing.Point(28, 145);
            this.galleryPhoticStims.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryPhoticStims.MaximumItemsInRowCount = 1;
            this.galleryPhoticStims.MinimumItemsInRowCount = 1;
            this.galleryPhoticStims.MinimumSize = new System.Drawing.Size(100, 0);
            this.galleryPhoticStims.Name = "galleryPhoticStims";
            this.galleryPhoticStims.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPhoticStims.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryPhoticStims.Popup.RedirectKeyboardInputToChild = false;
            this.galleryPhoticStims.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryPhoticStims.Size = new System.Drawing.Size(176, 208);
            this.galleryPhoticStims.TabIndex = 1;
            // 
            // dgvGridPhoticStim
            // 
            this.dgvGridPhoticStim.AllowUserToAddRows = false;
            this.dgvGridPhoticStim.AllowUserToDeleteRows = false;
            this.dgvGridPhoticStim.AllowUserToResizeColumns = false;
            this.dgvGridPhoticStim.AllowUserToResizeRows = false;
            this.dgvGridPhoticStim.BackgroundColor = System.Drawing.Color.White;
            this.dgvGridPhoticStim.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvGridPhoticStim.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvGridPhoticStim.ColumnHeadersHeight = 25;
            this.dgvGridPhoticStim.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvGridPhoticStim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvGridPhoticStim.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvGridPhoticStim.GridColor = System.Drawing.Color.LightGray;
            this.dgvGridPhoticStim.Location = new System.Drawing.Point(267, 145);
            this.dgvGridPhoticStim.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.dgvGridPhoticStim.Name = "dgvGridPhoticStim";
            this.dgvGridPhoticStim.RowHeadersVisible = false;
            this.tableLayoutPanelMain.SetRowSpan(this.dgvGridPhoticStim, 2);
            this.dgvGridPhoticStim.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvGridPhoticStim.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGridPhoticStim.ShowEditingIcon = false;
            this.dgvGridPhoticStim.ShowRowErrors = false;
            this.dgvGridPhoticStim.Size = new System.Drawing.Size(278, 355);
            this.dgvGridPhoticStim.TabIndex = 4;
            // 
            // separatorStimuli
            // 
            this.separatorStimuli.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorStimuli, 2);
            this.separatorStimuli.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorStimuli.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorStimuli.Id = "e26580fd-393e-4d2b-9cdc-1cb1ef2aeb39";
            this.separatorStimuli.Location = new System.Drawing.Point(253, 116);
            this.separatorStimuli.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorStimuli.Name = "separatorStimuli";
            this.separatorStimuli.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorStimuli.Size = new System.Drawing.Size(327, 22);
            this.separatorStimuli.TabIndex = 25;
            this.separatorStimuli.Text = "_Stimuli list";
            // 
            // FlashProgramOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "FlashProgramOptionsPage";
            this.Size = new System.Drawing.Size(594, 542);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanelManualParams.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualPower.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualMask.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryManualMask)).EndInit();
            this.panelCProgs.ResumeLayout(false);
            this.panelCProgs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProgIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProgIcon)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticStims.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPhoticStims)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGridPhoticStim)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Elegant.Ui.Button buttonDeleteStim;
        private Elegant.Ui.Button buttonDownStim;
        private Elegant.Ui.Button buttonUpStim;
        private GalleryExt galleryPhoticStims;
        private Elegant.Ui.Button buttonDeleteProg;
        private Elegant.Ui.Button buttonDownProg;
        private Elegant.Ui.Button buttonUpProg;
        private System.Windows.Forms.DataGridView dgvGridPhoticStim;
        private Elegant.Ui.Label labelCaption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel panelCProgs;
        private Elegant.Ui.Label labelTbProgName;
        private Elegant.Ui.TextBox textBoxProgName;
        private Elegant.Ui.Label labelDdProgIcon;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryProgIcon;
        private Elegant.Ui.Label labelTbProgShortcut;
        private Elegant.Ui.TextBox textBoxProgShortcut;
        private Elegant.Ui.Separator separatorPrograms;
        private Elegant.Ui.Separator separatorManual;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelManualParams;
        private Elegant.Ui.Label labelManualPower;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryManualPower;
        private Elegant.Ui.Label labelManualMask;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryManualMask;
        private Elegant.Ui.Separator separatorStimuli;
        private Elegant.Ui.Button buttonAddProgram;
        private Elegant.Ui.Button buttonCopyProgram;
        private Elegant.Ui.Button buttonAddStimul;
        private Elegant.Ui.Button buttonCopyStim;
    }
}
