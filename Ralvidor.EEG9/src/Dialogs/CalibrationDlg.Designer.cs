namespace Ralvidor.EEG9.Dialogs
{
    partial class CalibrationDlg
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationDlg));
            this.ribbonCalibration = new Elegant.Ui.Ribbon();
            this.ribbonTabPageMain = new Elegant.Ui.RibbonTabPage();
            this.ribbonGroupScript = new Elegant.Ui.RibbonGroup();
            this.splitButtonRunScript = new Elegant.Ui.SplitButton();
            this.popupMenuScript = new Elegant.Ui.PopupMenu(this.components);
            this.separatorScript = new Elegant.Ui.Separator();
            this.toggleButtonScriptPanel = new Elegant.Ui.ToggleButton();
            this.buttonMasterCalibrateScript = new Elegant.Ui.Button();
            this.galleryScript = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.ribbonGroupFile = new Elegant.Ui.RibbonGroup();
            this.buttonOpen = new Elegant.Ui.Button();
            this.buttonSave = new Elegant.Ui.Button();
            this.ribbonGroupMemory = new Elegant.Ui.RibbonGroup();
            this.buttonReadMemory = new Elegant.Ui.Button();
            this.buttonWriteMemory = new Elegant.Ui.Button();
            this.ribbonGroupMisc = new Elegant.Ui.RibbonGroup();
            this.splitButtonReset = new Elegant.Ui.SplitButton();
            this.popupMenu3 = new Elegant.Ui.PopupMenu(this.components);
            this.buttonResetOffset = new Elegant.Ui.Button();
            this.buttonResetGain = new Elegant.Ui.Button();
            this.buttonResetITGain = new Elegant.Ui.Button();
            this.separatorResetMenu = new Elegant.Ui.Separator();
            this.buttonResetToZero = new Elegant.Ui.Button();
            this.ribbonGroupState = new Elegant.Ui.RibbonGroup();
            this.toggleButtonLock = new Elegant.Ui.ToggleButton();
            this.ribbonTabPageCal = new Elegant.Ui.RibbonTabPage();
            this.ribbonGroupView = new Elegant.Ui.RibbonGroup();
            this.galleryDerPanelMode = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.ribbonGroupEEGInput = new Elegant.Ui.RibbonGroup();
            this.buttonEEGInputStart = new Elegant.Ui.Button();
            this.buttonFitOffset = new Elegant.Ui.Button();
            this.splitButtonFitGain = new Elegant.Ui.SplitButton();
            this.popupMenu2 = new Elegant.Ui.PopupMenu(this.components);
            this.buttonFitGainAA = new Elegant.Ui.Button();
            this.buttonFitGainCz = new Elegant.Ui.Button();
            this.ribbonGroupTSInput = new Elegant.Ui.RibbonGroup();
            this.buttonTSInputStart = new Elegant.Ui.Button();
            this.buttonFitTestSignal = new Elegant.Ui.Button();
            this.ribbonGroupITInput = new Elegant.Ui.RibbonGroup();
            this.buttonITInputStart = new Elegant.Ui.Button();
            this.splitButtonFitITGain = new Elegant.Ui.SplitButton();
            this.popupMenu4 = new Elegant.Ui.PopupMenu(this.components);
            this.buttonFitITGainN = new Elegant.Ui.Button();
            this.separator1 = new Elegant.Ui.Separator();
            this.toggleButtonRFitToZero = new Elegant.Ui.ToggleButton();
            this.toggleButtonRFitTo10 = new Elegant.Ui.ToggleButton();
            this.toggleButtonRFitTo30 = new Elegant.Ui.ToggleButton();
            this.ribbonGroupInputControl = new Elegant.Ui.RibbonGroup();
            this.toggleButtonRec = new Elegant.Ui.ToggleButton();
            this.buttonStop = new Elegant.Ui.Button();
            this.ribbonGroupInterval = new Elegant.Ui.RibbonGroup();
            this.galleryInterval = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.ribbonGroupSelection = new Elegant.Ui.RibbonGroup();
            this.gallerySelection = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.ribbonGroupLFF = new Elegant.Ui.RibbonGroup();
            this.textBoxLFF = new Elegant.Ui.TextBox();
            this.labelHz = new Elegant.Ui.Label();
            this.panelButtons = new Elegant.Ui.Panel();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonApply = new Elegant.Ui.Button();
            this.buttonCancel = new Elegant.Ui.Button();
            this.buttonOK = new Elegant.Ui.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.dlgSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.panelScript = new Elegant.Ui.Panel();
            this.listBoxScript = new Elegant.Ui.ListBox();
            this.labelScriptTitle = new Elegant.Ui.Label();
            this.buttonScriptPanelClose = new Elegant.Ui.Button();
            this.panelTable2 = new System.Windows.Forms.Panel();
            this.labelNoTable = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonCalibration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageMain)).BeginInit();
            this.ribbonTabPageMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupScript)).BeginInit();
            this.ribbonGroupScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScript.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupFile)).BeginInit();
            this.ribbonGroupFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMemory)).BeginInit();
            this.ribbonGroupMemory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMisc)).BeginInit();
            this.ribbonGroupMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupState)).BeginInit();
            this.ribbonGroupState.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageCal)).BeginInit();
            this.ribbonTabPageCal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupView)).BeginInit();
            this.ribbonGroupView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDerPanelMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDerPanelMode.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupEEGInput)).BeginInit();
            this.ribbonGroupEEGInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupTSInput)).BeginInit();
            this.ribbonGroupTSInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupITInput)).BeginInit();
            this.ribbonGroupITInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupInputControl)).BeginInit();
            this.ribbonGroupInputControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupInterval)).BeginInit();
            this.ribbonGroupInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInterval.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSelection)).BeginInit();
            this.ribbonGroupSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySelection.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupLFF)).BeginInit();
            this.ribbonGroupLFF.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.panelScript.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxScript)).BeginInit();
            this.panelTable2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonCalibration
            // 
            this.ribbonCalibration.AllowMinimizing = false;
            this.ribbonCalibration.ApplicationButtonEnabled = false;
            this.ribbonCalibration.ApplicationButtonVisible = false;
            this.ribbonCalibration.AutoHide = false;
            this.ribbonCalibration.CurrentTabPage = this.ribbonTabPageMain;
            this.ribbonCalibration.CustomTitleBarEnabled = false;
            this.ribbonCalibration.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribbonCalibration.Id = "1a0ce393-6e7d-4a5a-81c4-3484f4bdb9f5";
            this.ribbonCalibration.Location = new System.Drawing.Point(0, 0);
            this.ribbonCalibration.Name = "ribbonCalibration";
            this.ribbonCalibration.QuickAccessToolbarCustomizationDialogEnabled = false;
            this.ribbonCalibration.QuickAccessToolbarCustomizationEnabled = false;
            this.ribbonCalibration.QuickAccessToolbarDropDownVisible = false;
            this.ribbonCalibration.QuickAccessToolbarPlacementMode = (Elegant.Ui.QuickAccessToolbarPlacementMode)0;
            this.ribbonCalibration.Size = new System.Drawing.Size(974, 125);
            this.ribbonCalibration.TabIndex = 2;
            this.ribbonCalibration.TabPages.AddRange(new Elegant.Ui.RibbonTabPage[] {
            this.ribbonTabPageMain,
            this.ribbonTabPageCal});
            this.ribbonCalibration.Text = "ribbonCal";
            this.ribbonCalibration.CurrentTabPageChanged += new System.EventHandler(this.ribbonCalibration_CurrentTabPageChanged);
            // 
            // ribbonTabPageMain
            // 
            this.ribbonTabPageMain.Controls.Add(this.ribbonGroupScript);
            this.ribbonTabPageMain.Controls.Add(this.ribbonGroupFile);
            this.ribbonTabPageMain.Controls.Add(this.ribbonGroupMemory);
            this.ribbonTabPageMain.Controls.Add(this.ribbonGroupMisc);
            this.ribbonTabPageMain.Controls.Add(this.ribbonGroupState);
            this.ribbonTabPageMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonTabPageMain.KeyTip = null;
            this.ribbonTabPageMain.Location = new System.Drawing.Point(0, 0);
            this.ribbonTabPageMain.Name = "ribbonTabPageMain";
            this.ribbonTabPageMain.Size = new System.Drawing.Size(974, 99);
            this.ribbonTabPageMain.TabIndex = 0;
            this.ribbonTabPageMain.Text = "_Main";
            // 
            // ribbonGroupScript
            // 
            this.ribbonGroupScript.Controls.Add(this.splitButtonRunScript);
            this.ribbonGroupScript.Controls.Add(this.separatorScript);
            this.ribbonGroupScript.Controls.Add(this.toggleButtonScriptPanel);
            this.ribbonGroupScript.Controls.Add(this.buttonMasterCalibrateScript);
            this.ribbonGroupScript.Controls.Add(this.galleryScript);
            this.ribbonGroupScript.DialogLauncherButtonVisible = false;
            this.ribbonGroupScript.Location = new System.Drawing.Point(1, 1);
            this.ribbonGroupScript.Name = "ribbonGroupScript";
            this.ribbonGroupScript.Size = new System.Drawing.Size(398, 94);
            this.ribbonGroupScript.TabIndex = 4;
            this.ribbonGroupScript.Text = "_Script";
            // 
            // splitButtonRunScript
            // 
            this.splitButtonRunScript.DescriptionText = null;
            this.splitButtonRunScript.Id = "598c069f-4463-4c0c-a2f3-d55d68aceff9";
            this.splitButtonRunScript.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.IcaRecalculate_32)});
            this.splitButtonRunScript.Location = new System.Drawing.Point(4, 2);
            this.splitButtonRunScript.Name = "splitButtonRunScript";
            this.splitButtonRunScript.Popup = this.popupMenuScript;
            this.splitButtonRunScript.Size = new System.Drawing.Size(44, 72);
            this.splitButtonRunScript.TabIndex = 0;
            this.splitButtonRunScript.Text = "_Run Script";
            this.splitButtonRunScript.ButtonClick += new System.EventHandler(this.splitButtonAuto_ButtonClick);
            // 
            // popupMenuScript
            // 
            this.popupMenuScript.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.popupMenuScript.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.popupMenuScript.Size = new System.Drawing.Size(100, 100);
            // 
            // separatorScript
            // 
            this.separatorScript.Id = "663cee2b-bc4c-4704-b176-442228eb3ddf";
            this.separatorScript.Location = new System.Drawing.Point(51, 6);
            this.separatorScript.Name = "separatorScript";
            this.separatorScript.Size = new System.Drawing.Size(3, 61);
            this.separatorScript.TabIndex = 7;
            this.separatorScript.Text = "separator2";
            // 
            // toggleButtonScriptPanel
            // 
            this.toggleButtonScriptPanel.Id = "c84d561f-6cb5-481d-80d4-796c04c4fee8";
            this.toggleButtonScriptPanel.Location = new System.Drawing.Point(57, 2);
            this.toggleButtonScriptPanel.Name = "toggleButtonScriptPanel";
            this.toggleButtonScriptPanel.Size = new System.Drawing.Size(71, 72);
            this.toggleButtonScriptPanel.TabIndex = 6;
            this.toggleButtonScriptPanel.Text = "_Show Script Commands";
            this.toggleButtonScriptPanel.PressedChanged += new System.EventHandler(this.toggleButtonScriptPanel_PressedChanged);
            // 
            // buttonMasterCalibrateScript
            // 
            this.buttonMasterCalibrateScript.Id = "0a8a8bdd-8c68-485f-a5c3-7427f9cc29e0";
            this.buttonMasterCalibrateScript.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText";
            this.buttonMasterCalibrateScript.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Options_32)});
            this.buttonMasterCalibrateScript.Location = new System.Drawing.Point(130, 2);
            this.buttonMasterCalibrateScript.Name = "buttonMasterCalibrateScript";
            this.buttonMasterCalibrateScript.Size = new System.Drawing.Size(42, 72);
            this.buttonMasterCalibrateScript.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Options_32)});
            this.buttonMasterCalibrateScript.TabIndex = 9;
            this.buttonMasterCalibrateScript.Text = "_Start";
            this.buttonMasterCalibrateScript.Click += new System.EventHandler(this.buttonMasterCalibrateScript_Click);
            // 
            // galleryScript
            // 
            this.galleryScript.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryScript.DefaultPreferedSizeMode = true;
            this.galleryScript.DisableInactiveTextStyle = false;
            this.galleryScript.DrawHeaderFromSelected = true;
            this.galleryScript.DrawItemInfoInHeader = false;
            this.galleryScript.ExpandedLayout = false;
            this.ribbonCalibration.SetGalleryItemHeightMeasurementMode(this.galleryScript, (Elegant.Ui.GalleryItemHeightMeasurementMode)3);
            this.galleryScript.HeaderImage = null;
            this.galleryScript.HeaderText = null;
            this.galleryScript.Id = "abfe7094-8e8d-47b3-b367-e4e0f25ea497";
            this.galleryScript.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.galleryScript.InteractionMode = (Elegant.Ui.GalleryInteractionMode)1;
            this.galleryScript.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryScript.ItemHeight = 20;
            this.galleryScript.ItemWidth = 200;
            this.galleryScript.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.ERPCalibration_32)});
            this.galleryScript.Location = new System.Drawing.Point(174, 5);
            this.galleryScript.MaximumItemsInRowCount = 1;
            this.galleryScript.MaxInRibbonTextLength = 100;
            this.galleryScript.MinimumItemsInRowCount = 1;
            this.galleryScript.Name = "galleryScript";
            this.galleryScript.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryScript.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryScript.Popup.RedirectKeyboardInputToChild = false;
            this.galleryScript.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryScript.PopupMaximumItemsInRowCount = 1;
            this.galleryScript.PopupMinimumItemsInRowCount = 1;
            this.galleryScript.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryScript.ScaleBounds = false;
            this.galleryScript.ScaleItemsBounds = true;
            this.galleryScript.SelectedIsNullImage = null;
            this.galleryScript.SelectedIsNullText = null;
            this.galleryScript.Size = new System.Drawing.Size(219, 66);
            this.galleryScript.TabIndex = 8;
            this.galleryScript.Text = "gallery1";
            this.galleryScript.UseMnemonic = false;
            this.galleryScript.ItemClick += new System.EventHandler<Elegant.Ui.GalleryItemClickEventArgs>(this.galleryScript_ItemClick);
            this.galleryScript.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryScript_SelectedItemChanged);
            // 
            // ribbonGroupFile
            // 
            this.ribbonGroupFile.Controls.Add(this.buttonOpen);
            this.ribbonGroupFile.Controls.Add(this.buttonSave);
            this.ribbonGroupFile.DialogLauncherButtonVisible = false;
            this.ribbonGroupFile.Location = new System.Drawing.Point(399, 1);
            this.ribbonGroupFile.Name = "ribbonGroupFile";
            this.ribbonGroupFile.Size = new System.Drawing.Size(95, 94);
            this.ribbonGroupFile.TabIndex = 1;
            this.ribbonGroupFile.Text = "_File";
            // 
            // buttonOpen
            // 
            this.buttonOpen.Id = "d1cd2aa1-11f8-48d9-9ef2-c5f8533bf8f7";
            this.buttonOpen.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonOpen.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.OpenFile_32)});
            this.buttonOpen.Location = new System.Drawing.Point(4, 2);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(42, 72);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "_Open";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Id = "bef8b27d-bd53-4f30-b980-cf4f88cfcdca";
            this.buttonSave.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonSave.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_filewrite)});
            this.buttonSave.Location = new System.Drawing.Point(48, 2);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(42, 72);
            this.buttonSave.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_filewrite)});
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "_Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // ribbonGroupMemory
            // 
            this.ribbonGroupMemory.Controls.Add(this.buttonReadMemory);
            this.ribbonGroupMemory.Controls.Add(this.buttonWriteMemory);
            this.ribbonGroupMemory.DialogLauncherButtonVisible = false;
            this.ribbonGroupMemory.Location = new System.Drawing.Point(494, 1);
            this.ribbonGroupMemory.Name = "ribbonGroupMemory";
            this.ribbonGroupMemory.Size = new System.Drawing.Size(95, 94);
            this.ribbonGroupMemory.TabIndex = 2;
            this.ribbonGroupMemory.Text = "_Memory";
            // 
            // buttonReadMemory
            // 
            this.buttonReadMemory.Id = "ea2aab26-dc3b-4e44-aaca-a99283aa8983";
            this.buttonReadMemory.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonReadMemory.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_memread)});
            this.buttonReadMemory.Location = new System.Drawing.Point(4, 2);
            this.buttonReadMemory.Name = "buttonReadMemory";
            this.buttonReadMemory.Size = new System.Drawing.Size(42, 72);
            this.buttonReadMemory.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_memread)});
            this.buttonReadMemory.TabIndex = 1;
            this.buttonReadMemory.Text = "_Read";
            this.buttonReadMemory.Click += new System.EventHandler(this.buttonReadMemory_Click);
            // 
            // buttonWriteMemory
            // 
            this.buttonWriteMemory.Id = "0a694b44-05f4-44e1-8596-415327d86b94";
            this.buttonWriteMemory.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonWriteMemory.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_memwrite)});
            this.buttonWriteMemory.Location = new System.Drawing.Point(48, 2);
            this.buttonWriteMemory.Name = "buttonWriteMemory";
            this.buttonWriteMemory.Size = new System.Drawing.Size(42, 72);
            this.buttonWriteMemory.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Cal_memwrite)});
            this.buttonWriteMemory.TabIndex = 0;
            this.buttonWriteMemory.Text = "_Write";
            this.buttonWriteMemory.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // ribbonGroupMisc
            // 
            this.ribbonGroupMisc.Controls.Add(this.splitButtonReset);
            this.ribbonGroupMisc.DialogLauncherButtonEnabled = false;
            this.ribbonGroupMisc.DialogLauncherButtonVisible = false;
            this.ribbonGroupMisc.Location = new System.Drawing.Point(589, 1);
            this.ribbonGroupMisc.Name = "ribbonGroupMisc";
            this.ribbonGroupMisc.Size = new System.Drawing.Size(51, 94);
            this.ribbonGroupMisc.TabIndex = 3;
            this.ribbonGroupMisc.Text = "_Misc";
            // 
            // splitButtonReset
            // 
            this.splitButtonReset.DescriptionText = null;
            this.splitButtonReset.Id = "f6143e36-46b0-4258-b434-6be82b014800";
            this.splitButtonReset.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.splitButtonReset.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Recalculate_32)});
            this.splitButtonReset.Location = new System.Drawing.Point(4, 2);
            this.splitButtonReset.Name = "splitButtonReset";
            this.splitButtonReset.Popup = this.popupMenu3;
            this.splitButtonReset.Size = new System.Drawing.Size(42, 72);
            this.splitButtonReset.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Recalculate_16)});
            this.splitButtonReset.TabIndex = 0;
            this.splitButtonReset.Text = "_Reset";
            this.splitButtonReset.ButtonClick += new System.EventHandler(this.splitButtonReset_ButtonClick);
            // 
            // popupMenu3
            // 
            this.popupMenu3.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonResetOffset,
            this.buttonResetGain,
            this.buttonResetITGain,
            this.separatorResetMenu,
            this.buttonResetToZero});
            this.popupMenu3.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.popupMenu3.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.popupMenu3.Size = new System.Drawing.Size(100, 100);
            // 
            // buttonResetOffset
            // 
            this.buttonResetOffset.Id = "d2519774-1f9f-4984-a357-91ce9487eb47";
            this.buttonResetOffset.Location = new System.Drawing.Point(2, 2);
            this.buttonResetOffset.Name = "buttonResetOffset";
            this.buttonResetOffset.Size = new System.Drawing.Size(137, 23);
            this.buttonResetOffset.TabIndex = 3;
            this.buttonResetOffset.Text = "_Reset Offsets";
            this.buttonResetOffset.Click += new System.EventHandler(this.buttonResetOffset_Click);
            // 
            // buttonResetGain
            // 
            this.buttonResetGain.Id = "855c2d97-c04f-4de9-ba26-2e343646b78b";
            this.buttonResetGain.Location = new System.Drawing.Point(2, 25);
            this.buttonResetGain.Name = "buttonResetGain";
            this.buttonResetGain.Size = new System.Drawing.Size(137, 23);
            this.buttonResetGain.TabIndex = 4;
            this.buttonResetGain.Text = "_Reset Gains";
            this.buttonResetGain.Click += new System.EventHandler(this.buttonResetGain_Click);
            // 
            // buttonResetITGain
            // 
            this.buttonResetITGain.Id = "da75f77a-5e7a-4303-bac2-582f7ce8d607";
            this.buttonResetITGain.Location = new System.Drawing.Point(2, 48);
            this.buttonResetITGain.Name = "buttonResetITGain";
            this.buttonResetITGain.Size = new System.Drawing.Size(137, 23);
            this.buttonResetITGain.TabIndex = 5;
            this.buttonResetITGain.Text = "_Reset IT Gains";
            this.buttonResetITGain.Click += new System.EventHandler(this.buttonResetITGain_Click);
            // 
            // separatorResetMenu
            // 
            this.separatorResetMenu.Id = "e589926b-508b-4469-9aba-e6f1ef2bf1a2";
            this.separatorResetMenu.Location = new System.Drawing.Point(2, 71);
            this.separatorResetMenu.Name = "separatorResetMenu";
            this.separatorResetMenu.Orientation = (Elegant.Ui.SeparatorOrientation)1;
            this.separatorResetMenu.Size = new System.Drawing.Size(137, 5);
            this.separatorResetMenu.TabIndex = 7;
            this.separatorResetMenu.Text = "separator2";
            // 
            // buttonResetToZero
            // 
            this.buttonResetToZero.Id = "667816ec-9804-457f-ae55-1e0e85952153";
            this.buttonResetToZero.Location = new System.Drawing.Point(2, 76);
            this.buttonResetToZero.Name = "buttonResetToZero";
            this.buttonResetToZero.Size = new System.Drawing.Size(137, 23);
            this.buttonResetToZero.TabIndex = 8;
            this.buttonResetToZero.Text = "_Zero Reset";
            this.buttonResetToZero.Click += new System.EventHandler(this.buttonResetToZero_Click);
            // 
            // ribbonGroupState
            // 
            this.ribbonGroupState.Controls.Add(this.toggleButtonLock);
            this.ribbonGroupState.DialogLauncherButtonVisible = false;
            this.ribbonGroupState.Location = new System.Drawing.Point(640, 1);
            this.ribbonGroupState.Name = "ribbonGroupState";
            this.ribbonGroupState.Size = new System.Drawing.Size(51, 94);
            this.ribbonGroupState.TabIndex = 5;
            this.ribbonGroupState.Visible = false;
            // 
            // toggleButtonLock
            // 
            this.toggleButtonLock.Id = "cce02c1b-273a-4681-9c64-9e8423e8565e";
            this.toggleButtonLock.Location = new System.Drawing.Point(4, 2);
            this.toggleButtonLock.Name = "toggleButtonLock";
            this.toggleButtonLock.Size = new System.Drawing.Size(42, 72);
            this.toggleButtonLock.TabIndex = 0;
            this.toggleButtonLock.Text = "_Lock";
            this.toggleButtonLock.PressedChanged += new System.EventHandler(this.toggleButtonLock_PressedChanged);
            // 
            // ribbonTabPageCal
            // 
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupView);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupEEGInput);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupTSInput);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupITInput);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupInputControl);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupInterval);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupSelection);
            this.ribbonTabPageCal.Controls.Add(this.ribbonGroupLFF);
            this.ribbonTabPageCal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonTabPageCal.KeyTip = null;
            this.ribbonTabPageCal.Location = new System.Drawing.Point(0, 0);
            this.ribbonTabPageCal.Name = "ribbonTabPageCal";
            this.ribbonTabPageCal.Size = new System.Drawing.Size(997, 93);
            this.ribbonTabPageCal.TabIndex = 0;
            this.ribbonTabPageCal.Text = "_Accurate";
            // 
            // ribbonGroupView
            // 
            this.ribbonGroupView.CollapseIndex = 999;
            this.ribbonGroupView.Controls.Add(this.galleryDerPanelMode);
            this.ribbonGroupView.DialogLauncherButtonEnabled = false;
            this.ribbonGroupView.DialogLauncherButtonVisible = false;
            this.ribbonGroupView.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupInformativenessLevel:Expanded";
            this.ribbonGroupView.Location = new System.Drawing.Point(1, 1);
            this.ribbonGroupView.Name = "ribbonGroupView";
            this.ribbonGroupView.Size = new System.Drawing.Size(58, 88);
            this.ribbonGroupView.TabIndex = 8;
            this.ribbonGroupView.Text = "_View";
            // 
            // galleryDerPanelMode
            // 
            this.galleryDerPanelMode.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryDerPanelMode.DefaultPreferedSizeMode = true;
            this.galleryDerPanelMode.DisableInactiveTextStyle = false;
            this.galleryDerPanelMode.DrawHeaderFromSelected = true;
            this.galleryDerPanelMode.DrawItemInfoInHeader = true;
            this.galleryDerPanelMode.ExpandedLayout = false;
            this.ribbonCalibration.SetGalleryItemHeightMeasurementMode(this.galleryDerPanelMode, (Elegant.Ui.GalleryItemHeightMeasurementMode)0);
            this.galleryDerPanelMode.HeaderImage = null;
            this.galleryDerPanelMode.HeaderText = null;
            this.galleryDerPanelMode.Id = "e84efbe9-9f01-4216-970e-37785987ac48";
            this.galleryDerPanelMode.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.galleryDerPanelMode.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.galleryDerPanelMode.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.galleryDerPanelMode.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryDerPanelMode.ItemHeight = 24;
            this.galleryDerPanelMode.ItemWidth = 200;
            this.galleryDerPanelMode.Location = new System.Drawing.Point(4, 2);
            this.galleryDerPanelMode.MaxInRibbonTextLength = 300;
            this.galleryDerPanelMode.MinimumItemsInRowCount = 1;
            this.galleryDerPanelMode.Name = "galleryDerPanelMode";
            this.galleryDerPanelMode.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryDerPanelMode.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryDerPanelMode.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryDerPanelMode.PopupMaximumItemsInRowCount = 1;
            this.galleryDerPanelMode.PopupMinimumItemsInRowCount = 1;
            this.galleryDerPanelMode.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            this.galleryDerPanelMode.ScaleBounds = false;
            this.galleryDerPanelMode.ScaleItemsBounds = true;
            this.galleryDerPanelMode.SelectedIsNullImage = null;
            this.galleryDerPanelMode.SelectedIsNullText = null;
            this.galleryDerPanelMode.Size = new System.Drawing.Size(50, 0);
            this.galleryDerPanelMode.TabIndex = 10;
            this.galleryDerPanelMode.Text = "DerPanel Mode";
            this.galleryDerPanelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryDerPanelMode.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryDerPanelMode.UseMnemonic = false;
            this.ribbonGroupView.SetVerticallyDistributed(this.galleryDerPanelMode, true);
            this.galleryDerPanelMode.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryDerPanelMode_SelectedItemChanged);
            // 
            // ribbonGroupEEGInput
            // 
            this.ribbonGroupEEGInput.Controls.Add(this.buttonEEGInputStart);
            this.ribbonGroupEEGInput.Controls.Add(this.buttonFitOffset);
            this.ribbonGroupEEGInput.Controls.Add(this.splitButtonFitGain);
            this.ribbonGroupEEGInput.DialogLauncherButtonVisible = false;
            this.ribbonGroupEEGInput.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupInformativenessLevel:Expanded";
            this.ribbonGroupEEGInput.Location = new System.Drawing.Point(59, 1);
            this.ribbonGroupEEGInput.Name = "ribbonGroupEEGInput";
            this.ribbonGroupEEGInput.Size = new System.Drawing.Size(139, 88);
            this.ribbonGroupEEGInput.TabIndex = 0;
            this.ribbonGroupEEGInput.Text = "_EEG Input Mode";
            // 
            // buttonEEGInputStart
            // 
            this.buttonEEGInputStart.Id = "0636e36a-a374-4eb6-a84b-02691ec04cd3";
            this.buttonEEGInputStart.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonEEGInputStart.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_32)});
            this.buttonEEGInputStart.Location = new System.Drawing.Point(45, 2);
            this.buttonEEGInputStart.Name = "buttonEEGInputStart";
            this.buttonEEGInputStart.Size = new System.Drawing.Size(37, 0);
            this.buttonEEGInputStart.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_16)});
            this.buttonEEGInputStart.TabIndex = 4;
            this.buttonEEGInputStart.Text = "_Start";
            this.buttonEEGInputStart.Click += new System.EventHandler(this.buttonInput_Click);
            // 
            // buttonFitOffset
            // 
            this.buttonFitOffset.Id = "a7df07ec-ec00-40b9-8b87-a85cea607cf1";
            this.buttonFitOffset.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonFitOffset.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("buttonFitOffset.LargeImages.Images"))))});
            this.buttonFitOffset.Location = new System.Drawing.Point(45, 2);
            this.buttonFitOffset.Name = "buttonFitOffset";
            this.buttonFitOffset.Size = new System.Drawing.Size(43, 0);
            this.buttonFitOffset.TabIndex = 0;
            this.buttonFitOffset.Text = "_Offset";
            this.buttonFitOffset.Click += new System.EventHandler(this.buttonFitOffset_Click);
            // 
            // splitButtonFitGain
            // 
            this.splitButtonFitGain.DescriptionText = null;
            this.splitButtonFitGain.Id = "5a137567-6b6e-42ea-99cd-b75541d09d27";
            this.splitButtonFitGain.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("splitButtonFitGain.LargeImages.Images"))))});
            this.splitButtonFitGain.Location = new System.Drawing.Point(45, 2);
            this.splitButtonFitGain.Name = "splitButtonFitGain";
            this.splitButtonFitGain.Popup = this.popupMenu2;
            this.splitButtonFitGain.Size = new System.Drawing.Size(48, 0);
            this.splitButtonFitGain.TabIndex = 1;
            this.splitButtonFitGain.Text = "_Gain";
            this.splitButtonFitGain.ButtonClick += new System.EventHandler(this.splitButtonFitGain_ButtonClick);
            // 
            // popupMenu2
            // 
            this.popupMenu2.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonFitGainAA,
            this.buttonFitGainCz});
            this.popupMenu2.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.popupMenu2.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.popupMenu2.Size = new System.Drawing.Size(100, 100);
            // 
            // buttonFitGainAA
            // 
            this.buttonFitGainAA.Id = "76cd05cc-b18d-4d0d-971d-09cd0295499c";
            this.buttonFitGainAA.Location = new System.Drawing.Point(2, 2);
            this.buttonFitGainAA.Name = "buttonFitGainAA";
            this.buttonFitGainAA.Size = new System.Drawing.Size(126, 23);
            this.buttonFitGainAA.TabIndex = 3;
            this.buttonFitGainAA.Text = "_Fit Gain AA";
            this.buttonFitGainAA.Click += new System.EventHandler(this.buttonFitGainAA_Click);
            // 
            // buttonFitGainCz
            // 
            this.buttonFitGainCz.Id = "938f2c48-c5b7-4cb1-9979-86665a2e03e8";
            this.buttonFitGainCz.Location = new System.Drawing.Point(2, 25);
            this.buttonFitGainCz.Name = "buttonFitGainCz";
            this.buttonFitGainCz.Size = new System.Drawing.Size(126, 23);
            this.buttonFitGainCz.TabIndex = 5;
            this.buttonFitGainCz.Text = "_Fit Gain Cz";
            this.buttonFitGainCz.Visible = false;
            this.buttonFitGainCz.Click += new System.EventHandler(this.buttonFitGainCz_Click);
            // 
            // ribbonGroupTSInput
            // 
            this.ribbonGroupTSInput.Controls.Add(this.buttonTSInputStart);
            this.ribbonGroupTSInput.Controls.Add(this.buttonFitTestSignal);
            this.ribbonGroupTSInput.DialogLauncherButtonVisible = false;
            this.ribbonGroupTSInput.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupInformativenessLevel:Expanded";
            this.ribbonGroupTSInput.Location = new System.Drawing.Point(198, 1);
            this.ribbonGroupTSInput.Name = "ribbonGroupTSInput";
            this.ribbonGroupTSInput.Size = new System.Drawing.Size(110, 88);
            this.ribbonGroupTSInput.TabIndex = 3;
            this.ribbonGroupTSInput.Text = "_Test Signal Mode ";
            // 
            // buttonTSInputStart
            // 
            this.buttonTSInputStart.Id = "219e0307-9bc1-4288-8044-e5c7518daaf2";
            this.buttonTSInputStart.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonTSInputStart.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_32)});
            this.buttonTSInputStart.Location = new System.Drawing.Point(20, 2);
            this.buttonTSInputStart.Name = "buttonTSInputStart";
            this.buttonTSInputStart.Size = new System.Drawing.Size(37, 0);
            this.buttonTSInputStart.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_16)});
            this.buttonTSInputStart.TabIndex = 4;
            this.buttonTSInputStart.Text = "_Start";
            this.buttonTSInputStart.Click += new System.EventHandler(this.buttonTSInput_Click);
            // 
            // buttonFitTestSignal
            // 
            this.buttonFitTestSignal.Id = "66974580-14c7-43b1-b42c-e3fac29c8faf";
            this.buttonFitTestSignal.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonFitTestSignal.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("buttonFitTestSignal.LargeImages.Images"))))});
            this.buttonFitTestSignal.Location = new System.Drawing.Point(20, 2);
            this.buttonFitTestSignal.Name = "buttonFitTestSignal";
            this.buttonFitTestSignal.Size = new System.Drawing.Size(68, 0);
            this.buttonFitTestSignal.TabIndex = 3;
            this.buttonFitTestSignal.Text = "_Test Signal";
            this.buttonFitTestSignal.Click += new System.EventHandler(this.buttonFitTestSignal_Click);
            // 
            // ribbonGroupITInput
            // 
            this.ribbonGroupITInput.Controls.Add(this.buttonITInputStart);
            this.ribbonGroupITInput.Controls.Add(this.splitButtonFitITGain);
            this.ribbonGroupITInput.Controls.Add(this.separator1);
            this.ribbonGroupITInput.Controls.Add(this.toggleButtonRFitToZero);
            this.ribbonGroupITInput.Controls.Add(this.toggleButtonRFitTo10);
            this.ribbonGroupITInput.Controls.Add(this.toggleButtonRFitTo30);
            this.ribbonGroupITInput.DialogLauncherButtonVisible = false;
            this.ribbonGroupITInput.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupInformativenessLevel:Expanded";
            this.ribbonGroupITInput.Location = new System.Drawing.Point(308, 1);
            this.ribbonGroupITInput.Name = "ribbonGroupITInput";
            this.ribbonGroupITInput.Size = new System.Drawing.Size(185, 88);
            this.ribbonGroupITInput.TabIndex = 2;
            this.ribbonGroupITInput.Text = "_Impedance Mode";
            // 
            // buttonITInputStart
            // 
            this.buttonITInputStart.Id = "315ce8c3-78dc-49ef-ae5b-8c25f22ace64";
            this.buttonITInputStart.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonITInputStart.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_32)});
            this.buttonITInputStart.Location = new System.Drawing.Point(60, 2);
            this.buttonITInputStart.Name = "buttonITInputStart";
            this.buttonITInputStart.Size = new System.Drawing.Size(37, 0);
            this.buttonITInputStart.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Monitor_16)});
            this.buttonITInputStart.TabIndex = 3;
            this.buttonITInputStart.Text = "_Start";
            this.buttonITInputStart.Click += new System.EventHandler(this.buttonITInput_Click);
            // 
            // splitButtonFitITGain
            // 
            this.splitButtonFitITGain.DescriptionText = null;
            this.splitButtonFitITGain.Id = "150586e2-3cdd-489e-83da-f24363147587";
            this.splitButtonFitITGain.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.splitButtonFitITGain.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("splitButtonFitITGain.LargeImages.Images"))))});
            this.splitButtonFitITGain.Location = new System.Drawing.Point(60, 2);
            this.splitButtonFitITGain.Name = "splitButtonFitITGain";
            this.splitButtonFitITGain.Popup = this.popupMenu4;
            this.splitButtonFitITGain.Size = new System.Drawing.Size(61, 0);
            this.splitButtonFitITGain.TabIndex = 2;
            this.splitButtonFitITGain.Text = "_IT Gain";
            this.splitButtonFitITGain.ButtonClick += new System.EventHandler(this.splitButtonFitITGain_ButtonClick);
            // 
            // popupMenu4
            // 
            this.popupMenu4.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonFitITGainN});
            this.popupMenu4.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.popupMenu4.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.popupMenu4.Size = new System.Drawing.Size(100, 100);
            // 
            // buttonFitITGainN
            // 
            this.buttonFitITGainN.Id = "bf6ea010-3aab-4ac4-ab74-3e68183e80a1";
            this.buttonFitITGainN.Location = new System.Drawing.Point(2, 2);
            this.buttonFitITGainN.Name = "buttonFitITGainN";
            this.buttonFitITGainN.Size = new System.Drawing.Size(129, 23);
            this.buttonFitITGainN.TabIndex = 3;
            this.buttonFitITGainN.Text = "_Fit IT Gain N";
            this.buttonFitITGainN.Click += new System.EventHandler(this.buttonFitITGainN_Click);
            // 
            // separator1
            // 
            this.separator1.Id = "6e60fae8-3850-44e3-8e93-9681b6788d2a";
            this.separator1.Location = new System.Drawing.Point(61, 6);
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(3, 55);
            this.separator1.TabIndex = 4;
            this.separator1.Text = "separator1";
            // 
            // toggleButtonRFitToZero
            // 
            this.toggleButtonRFitToZero.Id = "43a0b791-c00d-4f8f-a9a6-7b9c20604ade";
            this.toggleButtonRFitToZero.ImageToTextSpace = 0;
            this.toggleButtonRFitToZero.InformativenessExcludedLevels.Add("Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImage");
            this.toggleButtonRFitToZero.InformativenessExcludedLevels.Add("Elegant.Ui.RibbonGroupButtonInformativenessLevel:LargeImageWithText");
            this.toggleButtonRFitToZero.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitToZero.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitToZero.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitToZero.Location = new System.Drawing.Point(60, 68);
            this.toggleButtonRFitToZero.Name = "toggleButtonRFitToZero";
            this.toggleButtonRFitToZero.Size = new System.Drawing.Size(63, 0);
            this.toggleButtonRFitToZero.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonRFitToZero.SmallImages.Images"))))});
            this.toggleButtonRFitToZero.TabIndex = 5;
            this.toggleButtonRFitToZero.Text = "_Fit to Zero";
            this.toggleButtonRFitToZero.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toggleButtonRFitToZero.PressedChanged += new System.EventHandler(this.toggleButtonRFitToZero_PressedChanged);
            // 
            // toggleButtonRFitTo10
            // 
            this.toggleButtonRFitTo10.Id = "d4270898-0966-4cdd-bae6-6b0736741598";
            this.toggleButtonRFitTo10.ImageToTextSpace = 0;
            this.toggleButtonRFitTo10.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo10.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo10.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo10.Location = new System.Drawing.Point(60, 68);
            this.toggleButtonRFitTo10.Name = "toggleButtonRFitTo10";
            this.toggleButtonRFitTo10.Padding = new System.Windows.Forms.Padding(3);
            this.toggleButtonRFitTo10.Size = new System.Drawing.Size(57, 0);
            this.toggleButtonRFitTo10.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonRFitTo10.SmallImages.Images"))))});
            this.toggleButtonRFitTo10.TabIndex = 6;
            this.toggleButtonRFitTo10.Text = "_Fit To 10";
            this.toggleButtonRFitTo10.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toggleButtonRFitTo10.PressedChanged += new System.EventHandler(this.toggleButtonRFitTo10_PressedChanged);
            // 
            // toggleButtonRFitTo30
            // 
            this.toggleButtonRFitTo30.Id = "9b0dade0-0fe5-4b4b-b529-52bb1b33634a";
            this.toggleButtonRFitTo30.ImageToTextSpace = 0;
            this.toggleButtonRFitTo30.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo30.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo30.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRFitTo30.Location = new System.Drawing.Point(60, 68);
            this.toggleButtonRFitTo30.Name = "toggleButtonRFitTo30";
            this.toggleButtonRFitTo30.Size = new System.Drawing.Size(57, 0);
            this.toggleButtonRFitTo30.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonRFitTo30.SmallImages.Images"))))});
            this.toggleButtonRFitTo30.TabIndex = 7;
            this.toggleButtonRFitTo30.Text = "_Fit To 30";
            this.toggleButtonRFitTo30.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.toggleButtonRFitTo30.PressedChanged += new System.EventHandler(this.toggleButtonRFitTo30_PressedChanged);
            // 
            // ribbonGroupInputControl
            // 
            this.ribbonGroupInputControl.Controls.Add(this.toggleButtonRec);
            this.ribbonGroupInputControl.Controls.Add(this.buttonStop);
            this.ribbonGroupInputControl.DialogLauncherButtonVisible = false;
            this.ribbonGroupInputControl.Location = new System.Drawing.Point(493, 1);
            this.ribbonGroupInputControl.Name = "ribbonGroupInputControl";
            this.ribbonGroupInputControl.Size = new System.Drawing.Size(97, 88);
            this.ribbonGroupInputControl.TabIndex = 4;
            this.ribbonGroupInputControl.Text = "_Input Control";
            // 
            // toggleButtonRec
            // 
            this.toggleButtonRec.Id = "7c70f18d-ab41-4038-a460-4d22ae84e4ec";
            this.toggleButtonRec.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.toggleButtonRec.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Record_32)});
            this.toggleButtonRec.Location = new System.Drawing.Point(23, 2);
            this.toggleButtonRec.Name = "toggleButtonRec";
            this.toggleButtonRec.Size = new System.Drawing.Size(50, 0);
            this.toggleButtonRec.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Record_16)});
            this.toggleButtonRec.TabIndex = 5;
            this.toggleButtonRec.Text = "_Record";
            this.toggleButtonRec.Click += new System.EventHandler(this.toggleButtonRec_PressedChanged);
            // 
            // buttonStop
            // 
            this.buttonStop.Id = "59622fef-38ac-41ef-8ff1-76b9a7e19a41";
            this.buttonStop.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            this.buttonStop.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Stop_32)});
            this.buttonStop.Location = new System.Drawing.Point(23, 2);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(37, 0);
            this.buttonStop.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Stop_16)});
            this.buttonStop.TabIndex = 6;
            this.buttonStop.Text = "_Stop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // ribbonGroupInterval
            // 
            this.ribbonGroupInterval.Controls.Add(this.galleryInterval);
            this.ribbonGroupInterval.DialogLauncherButtonVisible = false;
            this.ribbonGroupInterval.Location = new System.Drawing.Point(590, 1);
            this.ribbonGroupInterval.Name = "ribbonGroupInterval";
            this.ribbonGroupInterval.Size = new System.Drawing.Size(64, 88);
            this.ribbonGroupInterval.TabIndex = 6;
            this.ribbonGroupInterval.Text = "_Interval";
            // 
            // galleryInterval
            // 
            this.galleryInterval.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryInterval.DefaultPreferedSizeMode = true;
            this.galleryInterval.DisableInactiveTextStyle = false;
            this.galleryInterval.DrawHeaderFromSelected = true;
            this.galleryInterval.DrawItemInfoInHeader = true;
            this.galleryInterval.ExpandedLayout = false;
            this.ribbonCalibration.SetGalleryItemHeightMeasurementMode(this.galleryInterval, (Elegant.Ui.GalleryItemHeightMeasurementMode)0);
            this.galleryInterval.HeaderImage = null;
            this.galleryInterval.HeaderText = null;
            this.galleryInterval.Id = "64eee806-edc5-44b5-b6c3-3da7c8a5b989";
            this.galleryInterval.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.galleryInterval.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownSmallImageWithText";
            this.galleryInterval.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryInterval.ItemHeight = 24;
            this.galleryInterval.ItemWidth = 200;
            this.galleryInterval.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.AppIconInput_32)});
            this.galleryInterval.Location = new System.Drawing.Point(10, 2);
            this.galleryInterval.MaxInRibbonTextLength = 300;
            this.galleryInterval.Name = "galleryInterval";
            this.galleryInterval.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryInterval.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryInterval.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryInterval.PopupMaximumItemsInRowCount = 1;
            this.galleryInterval.PopupMinimumItemsInRowCount = 1;
            this.galleryInterval.ScaleBounds = false;
            this.galleryInterval.ScaleItemsBounds = false;
            this.galleryInterval.SelectedIsNullImage = null;
            this.galleryInterval.SelectedIsNullText = null;
            this.galleryInterval.Size = new System.Drawing.Size(42, 0);
            this.galleryInterval.TabIndex = 9;
            this.galleryInterval.UseMnemonic = false;
            this.galleryInterval.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryInterval_SelectedItemChanged);
            // 
            // ribbonGroupSelection
            // 
            this.ribbonGroupSelection.Controls.Add(this.gallerySelection);
            this.ribbonGroupSelection.DialogLauncherButtonEnabled = false;
            this.ribbonGroupSelection.DialogLauncherButtonVisible = false;
            this.ribbonGroupSelection.Location = new System.Drawing.Point(654, 1);
            this.ribbonGroupSelection.Name = "ribbonGroupSelection";
            this.ribbonGroupSelection.Size = new System.Drawing.Size(69, 88);
            this.ribbonGroupSelection.TabIndex = 5;
            this.ribbonGroupSelection.Text = "_Selection";
            // 
            // gallerySelection
            // 
            this.gallerySelection.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.gallerySelection.DefaultPreferedSizeMode = true;
            this.gallerySelection.DisableInactiveTextStyle = false;
            this.gallerySelection.DrawHeaderFromSelected = true;
            this.gallerySelection.DrawItemInfoInHeader = true;
            this.gallerySelection.ExpandedLayout = false;
            this.ribbonCalibration.SetGalleryItemHeightMeasurementMode(this.gallerySelection, (Elegant.Ui.GalleryItemHeightMeasurementMode)2);
            this.gallerySelection.HeaderImage = null;
            this.gallerySelection.HeaderText = null;
            this.gallerySelection.Id = "4896f3d8-c24f-4237-bfd6-28eef460b56c";
            this.gallerySelection.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownLargeImageWithText";
            this.gallerySelection.InformativenessMinimumLevel = "Elegant.Ui.RibbonGroupGalleryInformativenessLevel:DropDownSmallImageWithText";
            this.gallerySelection.ItemHeight = 72;
            this.gallerySelection.ItemWidth = 25;
            this.gallerySelection.Location = new System.Drawing.Point(13, 2);
            this.gallerySelection.MaxInRibbonTextLength = 300;
            this.gallerySelection.Name = "gallerySelection";
            this.gallerySelection.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.gallerySelection.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.gallerySelection.Popup.Size = new System.Drawing.Size(100, 100);
            this.gallerySelection.ScaleBounds = false;
            this.gallerySelection.ScaleItemsBounds = false;
            this.gallerySelection.SelectedIsNullImage = null;
            this.gallerySelection.SelectedIsNullText = null;
            this.gallerySelection.Size = new System.Drawing.Size(42, 0);
            this.gallerySelection.TabIndex = 10;
            this.gallerySelection.Text = "gallery1";
            this.gallerySelection.UseMnemonic = false;
            // 
            // ribbonGroupLFF
            // 
            this.ribbonGroupLFF.Controls.Add(this.textBoxLFF);
            this.ribbonGroupLFF.Controls.Add(this.labelHz);
            this.ribbonGroupLFF.DialogLauncherButtonEnabled = false;
            this.ribbonGroupLFF.DialogLauncherButtonVisible = false;
            this.ribbonGroupLFF.Location = new System.Drawing.Point(723, 1);
            this.ribbonGroupLFF.Name = "ribbonGroupLFF";
            this.ribbonGroupLFF.Size = new System.Drawing.Size(79, 88);
            this.ribbonGroupLFF.TabIndex = 7;
            this.ribbonGroupLFF.Text = "_LFF";
            // 
            // textBoxLFF
            // 
            this.ribbonGroupLFF.SetFlowBreak(this.textBoxLFF, true);
            this.textBoxLFF.Id = "6f41e9b0-4fe2-4ae5-8652-795ff4b6c255";
            this.textBoxLFF.Location = new System.Drawing.Point(4, 2);
            this.textBoxLFF.Name = "textBoxLFF";
            this.textBoxLFF.Size = new System.Drawing.Size(58, 19);
            this.textBoxLFF.TabIndex = 0;
            this.textBoxLFF.TextEditorWidth = 52;
            this.textBoxLFF.TextChanged += new System.EventHandler(this.textBoxLFF_TextChanged);
            // 
            // labelHz
            // 
            this.ribbonGroupLFF.SetFlowBreak(this.labelHz, true);
            this.labelHz.Location = new System.Drawing.Point(63, 2);
            this.labelHz.Name = "labelHz";
            this.labelHz.Size = new System.Drawing.Size(13, 13);
            this.labelHz.TabIndex = 1;
            this.labelHz.Text = "Hz";
            this.labelHz.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.flowLayoutPanelButtons);
            this.panelButtons.Controls.Add(this.labelInfo);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 734);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(9, 9, 0, 9);
            this.panelButtons.Size = new System.Drawing.Size(974, 41);
            this.panelButtons.TabIndex = 3;
            this.panelButtons.Text = "panel2";
            // 
            // flowLayoutPanelButtons
            // 
            this.flowLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonApply);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);
            this.flowLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Location = new System.Drawing.Point(701, 9);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            this.flowLayoutPanelButtons.Size = new System.Drawing.Size(273, 23);
            this.flowLayoutPanelButtons.TabIndex = 2;
            // 
            // buttonApply
            // 
            this.buttonApply.Id = "089903e5-df12-4ee0-a3dd-5e9ad2008ca1";
            this.buttonApply.Location = new System.Drawing.Point(188, 0);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "_Apply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Id = "38e7ead9-4c62-4d25-b269-9cc049db2702";
            this.buttonCancel.Location = new System.Drawing.Point(103, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "_Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Id = "aba0cf71-353a-4576-ab72-7d1a91fec0ae";
            this.buttonOK.Location = new System.Drawing.Point(18, 0);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "_OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelInfo.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Margin = new System.Windows.Forms.Padding(11, 0, 3, 0);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(683, 23);
            this.labelInfo.TabIndex = 3;
            this.labelInfo.Text = "Info";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dlgOpenFile
            // 
            this.dlgOpenFile.RestoreDirectory = true;
            // 
            // dlgSaveFile
            // 
            this.dlgSaveFile.AutoUpgradeEnabled = false;
            this.dlgSaveFile.RestoreDirectory = true;
            this.dlgSaveFile.SupportMultiDottedExtensions = true;
            // 
            // panelScript
            // 
            this.panelScript.BorderStyle = (Elegant.Ui.PanelBorderStyle)1;
            this.panelScript.Controls.Add(this.listBoxScript);
            this.panelScript.Controls.Add(this.labelScriptTitle);
            this.panelScript.Controls.Add(this.buttonScriptPanelClose);
            this.panelScript.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelScript.Location = new System.Drawing.Point(0, 125);
            this.panelScript.Name = "panelScript";
            this.panelScript.Padding = new System.Windows.Forms.Padding(20, 2, 2, 2);
            this.panelScript.Size = new System.Drawing.Size(177, 609);
            this.panelScript.TabIndex = 5;
            this.panelScript.Text = "panelScript";
            // 
            // listBoxScript
            // 
            this.listBoxScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxScript.AutoScroll = true;
            this.listBoxScript.Id = "ff020b50-7b8d-4085-92eb-e429961371f3";
            this.listBoxScript.Items.AddRange(new object[] {
            "First",
            "Second",
            "Third"});
            this.listBoxScript.Location = new System.Drawing.Point(8, 23);
            this.listBoxScript.Name = "listBoxScript";
            this.listBoxScript.Size = new System.Drawing.Size(160, 570);
            this.listBoxScript.TabIndex = 7;
            this.listBoxScript.Text = "listBox1";
            // 
            // labelScriptTitle
            // 
            this.labelScriptTitle.Location = new System.Drawing.Point(3, 5);
            this.labelScriptTitle.Name = "labelScriptTitle";
            this.labelScriptTitle.Size = new System.Drawing.Size(140, 13);
            this.labelScriptTitle.TabIndex = 6;
            this.labelScriptTitle.Text = "_Calibration Script Commands";
            // 
            // buttonScriptPanelClose
            // 
            this.buttonScriptPanelClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonScriptPanelClose.FlatStyle = (Elegant.Ui.FlatStyle)1;
            this.buttonScriptPanelClose.Id = "364c86e3-f6ba-450a-b032-38d2389336d2";
            this.buttonScriptPanelClose.Location = new System.Drawing.Point(156, 1);
            this.buttonScriptPanelClose.Name = "buttonScriptPanelClose";
            this.buttonScriptPanelClose.Size = new System.Drawing.Size(17, 17);
            this.buttonScriptPanelClose.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.ButtonClose_7)});
            this.buttonScriptPanelClose.TabIndex = 4;
            this.buttonScriptPanelClose.Click += new System.EventHandler(this.buttonScriptPanelClose_Click);
            // 
            // panelTable2
            // 
            this.panelTable2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelTable2.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.panelTable2.Controls.Add(this.labelNoTable);
            this.panelTable2.Location = new System.Drawing.Point(218, 174);
            this.panelTable2.Name = "panelTable2";
            this.panelTable2.Size = new System.Drawing.Size(322, 324);
            this.panelTable2.TabIndex = 6;
            // 
            // labelNoTable
            // 
            this.labelNoTable.BackColor = System.Drawing.Color.Red;
            this.labelNoTable.Location = new System.Drawing.Point(66, 134);
            this.labelNoTable.Name = "labelNoTable";
            this.labelNoTable.Size = new System.Drawing.Size(110, 117);
            this.labelNoTable.TabIndex = 0;
            this.labelNoTable.Text = "_No Data";
            this.labelNoTable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CalibrationDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(974, 775);
            this.Controls.Add(this.panelTable2);
            this.Controls.Add(this.panelScript);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.ribbonCalibration);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "_Calibration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CalibrationDlg_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CalibrationDlg_FormClosed);
            this.Shown += new System.EventHandler(this.CalibrationDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonCalibration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageMain)).EndInit();
            this.ribbonTabPageMain.ResumeLayout(false);
            this.ribbonTabPageMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupScript)).EndInit();
            this.ribbonGroupScript.ResumeLayout(false);
            this.ribbonGroupScript.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScript.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupFile)).EndInit();
            this.ribbonGroupFile.ResumeLayout(false);
            this.ribbonGroupFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMemory)).EndInit();
            this.ribbonGroupMemory.ResumeLayout(false);
            this.ribbonGroupMemory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupMisc)).EndInit();
            this.ribbonGroupMisc.ResumeLayout(false);
            this.ribbonGroupMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupState)).EndInit();
            this.ribbonGroupState.ResumeLayout(false);
            this.ribbonGroupState.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonTabPageCal)).EndInit();
            this.ribbonTabPageCal.ResumeLayout(false);
            this.ribbonTabPageCal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupView)).EndInit();
            this.ribbonGroupView.ResumeLayout(false);
            this.ribbonGroupView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDerPanelMode.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDerPanelMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupEEGInput)).EndInit();
            this.ribbonGroupEEGInput.ResumeLayout(false);
            this.ribbonGroupEEGInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupTSInput)).EndInit();
            this.ribbonGroupTSInput.ResumeLayout(false);
            this.ribbonGroupTSInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupITInput)).EndInit();
            this.ribbonGroupITInput.ResumeLayout(false);
            this.ribbonGroupITInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupInputControl)).EndInit();
            this.ribbonGroupInputControl.ResumeLayout(false);
            this.ribbonGroupInputControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupInterval)).EndInit();
            this.ribbonGroupInterval.ResumeLayout(false);
            this.ribbonGroupInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInterval.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupSelection)).EndInit();
            this.ribbonGroupSelection.ResumeLayout(false);
            this.ribbonGroupSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySelection.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gallerySelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonGroupLFF)).EndInit();
            this.ribbonGroupLFF.ResumeLayout(false);
            this.ribbonGroupLFF.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.panelScript.ResumeLayout(false);
            this.panelScript.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxScript)).EndInit();
            this.panelTable2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Elegant.Ui.Ribbon ribbonCalibration;
        private Elegant.Ui.RibbonTabPage ribbonTabPageMain;
        private Elegant.Ui.RibbonGroup ribbonGroupFile;
        private Elegant.Ui.Button buttonOpen;
        private Elegant.Ui.Button buttonSave;
        private Elegant.Ui.RibbonGroup ribbonGroupMemory;
        private Elegant.Ui.Button buttonReadMemory;
        private Elegant.Ui.Button buttonWriteMemory;
        private Elegant.Ui.RibbonGroup ribbonGroupMisc;
        private Elegant.Ui.Panel panelButtons;
        private Elegant.Ui.RibbonGroup ribbonGroupScript;
        private Elegant.Ui.SplitButton splitButtonRunScript;
        private Elegant.Ui.PopupMenu popupMenuScript;
        private Elegant.Ui.SplitButton splitButtonReset;
        private Elegant.Ui.PopupMenu popupMenu3;
        private Elegant.Ui.Button buttonResetOffset;
        private Elegant.Ui.Button buttonResetGain;
        private Elegant.Ui.Button buttonResetITGain;
        private Elegant.Ui.RibbonTabPage ribbonTabPageCal;
        private Elegant.Ui.RibbonGroup ribbonGroupEEGInput;
        private Elegant.Ui.Button buttonFitOffset;
        private Elegant.Ui.SplitButton splitButtonFitGain;
        private Elegant.Ui.SplitButton splitButtonFitITGain;
        private Elegant.Ui.Button buttonFitTestSignal;
        private System.Windows.Forms.OpenFileDialog dlgOpenFile;
        private System.Windows.Forms.SaveFileDialog dlgSaveFile;
        private Elegant.Ui.RibbonGroup ribbonGroupITInput;
        private Elegant.Ui.RibbonGroup ribbonGroupTSInput;
        private Elegant.Ui.Button buttonEEGInputStart;
        private Elegant.Ui.Button buttonITInputStart;
        private Elegant.Ui.Button buttonTSInputStart;
        private Elegant.Ui.RibbonGroup ribbonGroupInputControl;
        private Elegant.Ui.ToggleButton toggleButtonRec;
        private Elegant.Ui.Button buttonStop;
        private Elegant.Ui.ToggleButton toggleButtonScriptPanel;
        private Elegant.Ui.Panel panelScript;
        private Elegant.Ui.Button buttonScriptPanelClose;
        private Elegant.Ui.Label labelScriptTitle;
        private Elegant.Ui.PopupMenu popupMenu2;
        private Elegant.Ui.Button buttonFitGainAA;
        private Elegant.Ui.PopupMenu popupMenu4;
        private Elegant.Ui.Button buttonFitITGainN;
        private Elegant.Ui.Separator separator1;
        private Elegant.Ui.ToggleButton toggleButtonRFitTo10;
        private Elegant.Ui.ToggleButton toggleButtonRFitToZero;
        private Elegant.Ui.ToggleButton toggleButtonRFitTo30;
        private Elegant.Ui.Button buttonFitGainCz;
        private Elegant.Ui.ListBox listBoxScript;
        private Elegant.Ui.Separator separatorScript;
        private Elegant.Ui.RibbonGroup ribbonGroupState;
        private Elegant.Ui.ToggleButton toggleButtonLock;
        private Elegant.Ui.Separator separatorResetMenu;
        private Elegant.Ui.Button buttonResetToZero;
        private System.Windows.Forms.Panel panelTable2;
        private System.Windows.Forms.Label labelNoTable;
        private System.Windows.Forms.Label labelInfo;
        private Elegant.Ui.RibbonGroup ribbonGroupSelection;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryScript;
        private Elegant.Ui.RibbonGroup ribbonGroupInterval;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryInterval;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery gallerySelection;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
        private Elegant.Ui.Button buttonApply;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Button buttonOK;
        private Elegant.Ui.Button buttonMasterCalibrateScript;
        private Elegant.Ui.RibbonGroup ribbonGroupLFF;
        private Elegant.Ui.TextBox textBoxLFF;
        private Elegant.Ui.Label labelHz;
        private Elegant.Ui.RibbonGroup ribbonGroupView;
        private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryDerPanelMode;
    }
}
