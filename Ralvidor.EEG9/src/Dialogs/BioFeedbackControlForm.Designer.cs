using System.Drawing ;
using System.Windows.Forms ;
using Elegant.Ui ;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs.PlayList;
using System;
using Strings = Ralvidor.EEG9.Properties.Strings ;

namespace Ralvidor.EEG9.Dialogs
{
    partial class BioFeedbackControlForm{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose() ;
            }

            base.Dispose( disposing ) ;
        }

        #region Designer generated code

        private void InitializeComponent ()
        {
            this.components = new System.ComponentModel.Container() ;
            this.navigationBar = new Ralvidor.EEG9.Controls.MyNavigationBar() ;
            this.navigationBarGroupScenarioMode = new Elegant.Ui.NavigationBarGroup() ;
            this.tableLayoutPanelScenarioMode = new System.Windows.Forms.TableLayoutPanel() ;
            this.buttonProgramSettings = new Elegant.Ui.Button() ;
            this.galleryScenarioProgram = new Ralvidor.EEG9.Controls.ImageDropDownGallery() ;
            this.navigationBarGroupBFBType = new Elegant.Ui.NavigationBarGroup() ;
            this.tableLayoutPanelType = new System.Windows.Forms.TableLayoutPanel() ;
            this.buttonPresenterSettings = new Elegant.Ui.Button() ;
            this.galleryPresenters = new Ralvidor.EEG9.Controls.ImageDropDownGallery() ;
            this.navigationBarGroupPlayer = new Elegant.Ui.NavigationBarGroup() ;
            this.panelPlayer = new Elegant.Ui.Panel() ;
            this.navigationBarGroupScenarioOperations = new Elegant.Ui.NavigationBarGroup() ;
            this.panelBioFeedBackControls = new Elegant.Ui.Panel() ;
            this.flowLayoutPanelControls = new System.Windows.Forms.FlowLayoutPanel() ;
            this.toggleButtonScenarioStart = new Elegant.Ui.ToggleButton() ;
            this.toggleButtonScenarioPause = new Elegant.Ui.ToggleButton() ;
            this.buttonScenarioStop = new Elegant.Ui.Button() ;
            this.toggleButtonTraining = new Elegant.Ui.ToggleButton() ;
            this.toggleButtonResting = new Elegant.Ui.ToggleButton() ;
            this.buttonStop = new Elegant.Ui.Button() ;
            this.panelCalibrationControls = new System.Windows.Forms.Panel() ;
            this.buttonAdjust = new Elegant.Ui.Button() ;
            this.panelTimer = new Elegant.Ui.Panel() ;
            this.labelLocalTimer = new Elegant.Ui.Label() ;
            this.navigationBarGroupFormula = new Elegant.Ui.NavigationBarGroup() ;
            this.panelFormula = new Elegant.Ui.Panel() ;
            this.navigationBarGroupScenarioEntries = new Elegant.Ui.NavigationBarGroup() ;
            this.panelScenarioProgramEntries = new Elegant.Ui.Panel() ;
            this.galleryScenarioProgramEntries = new Ralvidor.EEG9.Controls.ImageDropDownGallery() ;
            this.navigationBarGroupGauge = new Elegant.Ui.NavigationBarGroup() ;
            this.panelMainGauge = new Elegant.Ui.Panel() ;
            this.tableLayoutPanelGaugeControls = new System.Windows.Forms.TableLayoutPanel() ;
            this.panelGauge = new Elegant.Ui.Panel() ;
            this.sliderEdge = new Elegant.Ui.Slider() ;
            this.flowLayoutPanelCalHigh = new System.Windows.Forms.FlowLayoutPanel() ;
            this.buttonCalHighInc = new Elegant.Ui.Button() ;
            this.buttonCalHighDec = new Elegant.Ui.Button() ;
            this.textBoxBias = new Elegant.Ui.TextBox() ;
            this.flowLayoutPanelCalLow = new System.Windows.Forms.FlowLayoutPanel() ;
            this.buttonCalLowInc = new Elegant.Ui.Button() ;
            this.buttonCalLowDec = new Elegant.Ui.Button() ;
            this.dropDownBias = new Elegant.Ui.DropDown() ;
            this.textBoxResponse = new Elegant.Ui.TextBox() ;
            this.flowLayoutPanelMode = new System.Windows.Forms.FlowLayoutPanel() ;
            this.toggleButtonEdgeManual = new Elegant.Ui.ToggleButton() ;
            this.toggleButtonEdgeAuto = new Elegant.Ui.ToggleButton() ;
            this.labelBiasValue = new Elegant.Ui.Label() ;
            this.labelResponseValue = new Elegant.Ui.Label() ;
            this.dropDownResponse = new Elegant.Ui.DropDown() ;
            this.labelBias = new Elegant.Ui.Label() ;
            this.labelResponse = new Elegant.Ui.Label() ;
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).BeginInit() ;
            this.tableLayoutPanelScenarioMode.SuspendLayout() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram)).BeginInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram.Popup)).BeginInit() ;
            this.tableLayoutPanelType.SuspendLayout() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryPresenters)).BeginInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryPresenters.Popup)).BeginInit() ;
            this.panelBioFeedBackControls.SuspendLayout() ;
            this.flowLayoutPanelControls.SuspendLayout() ;
            this.panelCalibrationControls.SuspendLayout() ;
            this.panelTimer.SuspendLayout() ;
            this.panelScenarioProgramEntries.SuspendLayout() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries)).BeginInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries.Popup)).BeginInit() ;
            this.panelMainGauge.SuspendLayout() ;
            this.tableLayoutPanelGaugeControls.SuspendLayout() ;
            this.flowLayoutPanelCalHigh.SuspendLayout() ;
            this.flowLayoutPanelCalLow.SuspendLayout() ;
            this.flowLayoutPanelMode.SuspendLayout() ;
            this.SuspendLayout() ;
            // 
            // navigationBar
            // 
            this.navigationBar.AddOrRemoveButtonsItemVisible = false ;
            this.navigationBar.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ), ( (int)( ( (byte)( 224 ) ) ) ) ) ;
            this.navigationBar.CaptionFont = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Bold ) ;
            this.navigationBar.CaptionVisible = false ;
            this.navigationBar.CloseButtonVisible = true ;
            this.navigationBar.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.navigationBar.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.navigationBar.GroupHeaderFont = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.navigationBar.Groups.AddRange( new Elegant.Ui.NavigationBarGroup[] {
            this.navigationBarGroupScenarioMode,
            this.navigationBarGroupBFBType,
            this.navigationBarGroupPlayer,
            this.navigationBarGroupScenarioOperations,
            this.navigationBarGroupFormula,
            this.navigationBarGroupScenarioEntries,
            this.navigationBarGroupGauge} ) ;
            this.navigationBar.HideOnCloseButtonClick = false ;
            this.navigationBar.Id = "d55de6f4-366c-40f2-9b74-8b08db468c1d" ;
            this.navigationBar.ItemPadding = new System.Windows.Forms.Padding( 0 ) ;
            this.navigationBar.Location = new System.Drawing.Point( 0, 0 ) ;
            this.navigationBar.MinimizeButtonDirection = Elegant.Ui.NavigationBarCaptionMinimizeButtonDirection.Up;
            this.navigationBar.MinimizeButtonVisible = true ;
            this.navigationBar.Name = "navigationBar" ;
            this.navigationBar.Size = new System.Drawing.Size( 563, 792 ) ;
            this.navigationBar.TabIndex = 91 ;
            this.navigationBar.Text = "_ControlPanel" ;
            this.navigationBar.UseVisualThemeForBackground = false ;
            this.navigationBar.VisibleOutlookGroupHeadersCount = 0 ;
            // 
            // navigationBarGroupScenarioMode
            // 
            this.navigationBarGroupScenarioMode.ContentControl = this.tableLayoutPanelScenarioMode ;
            this.navigationBarGroupScenarioMode.Title = "_Scenario Mode" ;
            // 
            // tableLayoutPanelScenarioMode
            // 
            this.tableLayoutPanelScenarioMode.ColumnCount = 2 ;
            this.tableLayoutPanelScenarioMode.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) ) ;
            this.tableLayoutPanelScenarioMode.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelScenarioMode.Controls.Add( this.buttonProgramSettings, 1, 0 ) ;
            this.tableLayoutPanelScenarioMode.Controls.Add( this.galleryScenarioProgram, 0, 0 ) ;
            this.tableLayoutPanelScenarioMode.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize ;
            this.tableLayoutPanelScenarioMode.Location = new System.Drawing.Point( 0, 26 ) ;
            this.tableLayoutPanelScenarioMode.Margin = new System.Windows.Forms.Padding( 0 ) ;
            this.tableLayoutPanelScenarioMode.Name = "tableLayoutPanelScenarioMode" ;
            this.tableLayoutPanelScenarioMode.Padding = new System.Windows.Forms.Padding( 12, 2, 4, 12 ) ;
            this.tableLayoutPanelScenarioMode.RowCount = 1 ;
            this.tableLayoutPanelScenarioMode.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelScenarioMode.Size = new System.Drawing.Size( 544, 107 ) ;
            this.tableLayoutPanelScenarioMode.TabIndex = 102 ;
            // 
            // buttonProgramSettings
            // 
            this.buttonProgramSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonProgramSettings.Dock = System.Windows.Forms.DockStyle.Right ;
            this.buttonProgramSettings.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonProgramSettings.Id = "581bd66d-1c85-4b7e-a7cc-0cd25da0a560" ;
            this.buttonProgramSettings.Location = new System.Drawing.Point( 506, 4 ) ;
            this.buttonProgramSettings.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 7 ) ;
            this.buttonProgramSettings.Name = "buttonProgramSettings" ;
            this.buttonProgramSettings.Size = new System.Drawing.Size( 32, 99 ) ;
            this.buttonProgramSettings.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Options_24 )} );
            this.buttonProgramSettings.TabIndex = 70 ;
            this.buttonProgramSettings.Click += new System.EventHandler( this.buttonProgramSettings_Click ) ;
            // 
            // galleryScenarioProgram
            // 
            this.galleryScenarioProgram.AutoEllipsis = true ;
            this.galleryScenarioProgram.AutoScrollMinSize = new System.Drawing.Size( 0, 0 ) ;
            this.galleryScenarioProgram.DefaultPreferedSizeMode = false ;
            this.galleryScenarioProgram.DisableInactiveTextStyle = false ;
            this.galleryScenarioProgram.Dock = System.Windows.Forms.DockStyle.Top ;
            this.galleryScenarioProgram.DrawHeaderFromSelected = true ;
            this.galleryScenarioProgram.DrawItemInfoInHeader = true ;
            this.galleryScenarioProgram.ExpandButtonVisible = false ;
            this.galleryScenarioProgram.ExpandedLayout = false ;
            this.galleryScenarioProgram.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.galleryScenarioProgram.HeaderImage = null ;
            this.galleryScenarioProgram.HeaderText = null ;
            this.galleryScenarioProgram.Id = "9337b60b-4e4a-4dfb-b82b-d42d7feef05f" ;
            this.galleryScenarioProgram.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft ;
            this.galleryScenarioProgram.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage" ;
            this.galleryScenarioProgram.ItemCategoryFilterDropDownVisible = false ;
            this.galleryScenarioProgram.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemText;
            this.galleryScenarioProgram.ItemHeight = 36 ;
            this.galleryScenarioProgram.ItemWidth = 200 ;
            this.galleryScenarioProgram.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Transparent_32 )} );
            this.galleryScenarioProgram.Location = new System.Drawing.Point( 12, 4 ) ;
            this.galleryScenarioProgram.Margin = new System.Windows.Forms.Padding( 0, 2, 2, 0 ) ;
            this.galleryScenarioProgram.MaximumItemsInRowCount = 1 ;
            this.galleryScenarioProgram.MaxInRibbonTextLength = 300 ;
            this.galleryScenarioProgram.MinimumItemsInRowCount = 1 ;
            this.galleryScenarioProgram.Name = "galleryScenarioProgram" ;
            this.galleryScenarioProgram.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false ;
            this.galleryScenarioProgram.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Custom;
            this.galleryScenarioProgram.Popup.Size = new System.Drawing.Size( 100, 100 ) ;
            this.galleryScenarioProgram.PopupMaximumItemsInRowCount = 1 ;
            this.galleryScenarioProgram.PopupMinimumItemsInRowCount = 1 ;
            this.galleryScenarioProgram.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryScenarioProgram.ScaleBounds = false ;
            this.galleryScenarioProgram.ScaleItemsBounds = true ;
            this.galleryScenarioProgram.SelectedIsNullImage = null ;
            this.galleryScenarioProgram.SelectedIsNullText = null ;
            this.galleryScenarioProgram.Size = new System.Drawing.Size( 490, 46 ) ;
            this.galleryScenarioProgram.TabIndex = 3 ;
            this.galleryScenarioProgram.TextAlign = System.Drawing.ContentAlignment.MiddleLeft ;
            this.galleryScenarioProgram.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryScenarioProgram.UseMnemonic = false ;
            // 
            // navigationBarGroupBFBType
            // 
            this.navigationBarGroupBFBType.ContentControl = this.tableLayoutPanelType ;
            this.navigationBarGroupBFBType.Title = "_BFB Type" ;
            // 
            // tableLayoutPanelType
            // 
            this.tableLayoutPanelType.ColumnCount = 2 ;
            this.tableLayoutPanelType.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) ) ;
            this.tableLayoutPanelType.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelType.Controls.Add( this.buttonPresenterSettings, 1, 0 ) ;
            this.tableLayoutPanelType.Controls.Add( this.galleryPresenters, 0, 0 ) ;
            this.tableLayoutPanelType.Location = new System.Drawing.Point( 0, 159 ) ;
            this.tableLayoutPanelType.Margin = new System.Windows.Forms.Padding( 0 ) ;
            this.tableLayoutPanelType.Name = "tableLayoutPanelType" ;
            this.tableLayoutPanelType.Padding = new System.Windows.Forms.Padding( 12, 2, 4, 7 ) ;
            this.tableLayoutPanelType.RowCount = 1 ;
            this.tableLayoutPanelType.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelType.Size = new System.Drawing.Size( 544, 116 ) ;
            this.tableLayoutPanelType.TabIndex = 70 ;
            // 
            // buttonPresenterSettings
            // 
            this.buttonPresenterSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonPresenterSettings.Dock = System.Windows.Forms.DockStyle.Right ;
            this.buttonPresenterSettings.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonPresenterSettings.Id = "5e0f1f84-e769-4662-81f7-eb8cbbe8228b" ;
            this.buttonPresenterSettings.Location = new System.Drawing.Point( 506, 4 ) ;
            this.buttonPresenterSettings.Margin = new System.Windows.Forms.Padding( 2, 2, 2, 7 ) ;
            this.buttonPresenterSettings.Name = "buttonPresenterSettings" ;
            this.buttonPresenterSettings.Size = new System.Drawing.Size( 32, 108 ) ;
            this.buttonPresenterSettings.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Options_24 )} );
            this.buttonPresenterSettings.TabIndex = 69 ;
            this.buttonPresenterSettings.Click += new System.EventHandler( this.settingsButton_Click ) ;
            // 
            // galleryPresenters
            // 
            this.galleryPresenters.AutoEllipsis = true ;
            this.galleryPresenters.AutoScrollMinSize = new System.Drawing.Size( 0, 0 ) ;
            this.galleryPresenters.DefaultPreferedSizeMode = true ;
            this.galleryPresenters.DisableInactiveTextStyle = false ;
            this.galleryPresenters.Dock = System.Windows.Forms.DockStyle.Top ;
            this.galleryPresenters.DrawHeaderFromSelected = true ;
            this.galleryPresenters.DrawItemInfoInHeader = true ;
            this.galleryPresenters.ExpandButtonVisible = false ;
            this.galleryPresenters.ExpandedLayout = false ;
            this.galleryPresenters.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.galleryPresenters.HeaderImage = null ;
            this.galleryPresenters.HeaderText = null ;
            this.galleryPresenters.Id = "942c751e-6ad9-4d31-8cf1-2944926a3051" ;
            this.galleryPresenters.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft ;
            this.galleryPresenters.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage" ;
            this.galleryPresenters.ItemCategoryFilterDropDownVisible = false ;
            this.galleryPresenters.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemText;
            this.galleryPresenters.ItemHeight = 36 ;
            this.galleryPresenters.ItemWidth = 200 ;
            this.galleryPresenters.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Transparent_32 )} );
            this.galleryPresenters.Location = new System.Drawing.Point( 12, 4 ) ;
            this.galleryPresenters.Margin = new System.Windows.Forms.Padding( 0, 2, 2, 0 ) ;
            this.galleryPresenters.MaximumItemsInRowCount = 1 ;
            this.galleryPresenters.MaxInRibbonTextLength = 300 ;
            this.galleryPresenters.MinimumItemsInRowCount = 1 ;
            this.galleryPresenters.Name = "galleryPresenters" ;
            this.galleryPresenters.Popup.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.galleryPresenters.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false ;
            this.galleryPresenters.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Custom;
            this.galleryPresenters.Popup.Size = new System.Drawing.Size( 100, 100 ) ;
            this.galleryPresenters.PopupMaximumItemsInRowCount = 1 ;
            this.galleryPresenters.PopupMinimumItemsInRowCount = 1 ;
            this.galleryPresenters.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryPresenters.ScaleBounds = false ;
            this.galleryPresenters.ScaleItemsBounds = true ;
            this.galleryPresenters.SelectedIsNullImage = null ;
            this.galleryPresenters.SelectedIsNullText = null ;
            this.galleryPresenters.Size = new System.Drawing.Size( 490, 46 ) ;
            this.galleryPresenters.TabIndex = 3 ;
            this.galleryPresenters.TextAlign = System.Drawing.ContentAlignment.MiddleLeft ;
            this.galleryPresenters.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryPresenters.UseMnemonic = false ;
            // 
            // navigationBarGroupPlayer
            // 
            this.navigationBarGroupPlayer.ContentControl = this.panelPlayer ;
            this.navigationBarGroupPlayer.Title = "_Player" ;
            // 
            // panelPlayer
            // 
            this.panelPlayer.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.panelPlayer.Location = new System.Drawing.Point( 0, 301 ) ;
            this.panelPlayer.Margin = new System.Windows.Forms.Padding( 4 ) ;
            this.panelPlayer.MinimumSize = new System.Drawing.Size( 250, 0 ) ;
            this.panelPlayer.Name = "panelPlayer" ;
            this.panelPlayer.Padding = new System.Windows.Forms.Padding( 12, 4, 2, 2 ) ;
            this.panelPlayer.Size = new System.Drawing.Size( 544, 49 ) ;
            this.panelPlayer.TabIndex = 5 ;
            this.panelPlayer.Text = "panelPlayer" ;
            // 
            // navigationBarGroupScenarioOperations
            // 
            this.navigationBarGroupScenarioOperations.ContentControl = this.panelBioFeedBackControls ;
            this.navigationBarGroupScenarioOperations.Title = "_Scenario Operations" ;
            // 
            // panelBioFeedBackControls
            // 
            this.panelBioFeedBackControls.Controls.Add( this.flowLayoutPanelControls ) ;
            this.panelBioFeedBackControls.Location = new System.Drawing.Point( 0, 376 ) ;
            this.panelBioFeedBackControls.Name = "panelBioFeedBackControls" ;
            this.panelBioFeedBackControls.Padding = new System.Windows.Forms.Padding( 12, 7, 4, 7 ) ;
            this.panelBioFeedBackControls.Size = new System.Drawing.Size( 544, 102 ) ;
            this.panelBioFeedBackControls.TabIndex = 93 ;
            this.panelBioFeedBackControls.Text = "panel2" ;
            // 
            // flowLayoutPanelControls
            // 
            this.flowLayoutPanelControls.AutoSize = true ;
            this.flowLayoutPanelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelControls.Controls.Add( this.toggleButtonScenarioStart ) ;
            this.flowLayoutPanelControls.Controls.Add( this.toggleButtonScenarioPause ) ;
            this.flowLayoutPanelControls.Controls.Add( this.buttonScenarioStop ) ;
            this.flowLayoutPanelControls.Controls.Add( this.toggleButtonTraining ) ;
            this.flowLayoutPanelControls.Controls.Add( this.toggleButtonResting ) ;
            this.flowLayoutPanelControls.Controls.Add( this.buttonStop ) ;
            this.flowLayoutPanelControls.Controls.Add( this.panelCalibrationControls ) ;
            this.flowLayoutPanelControls.Controls.Add( this.panelTimer ) ;
            this.flowLayoutPanelControls.Location = new System.Drawing.Point( 12, 7 ) ;
            this.flowLayoutPanelControls.Margin = new System.Windows.Forms.Padding( 0 ) ;
            this.flowLayoutPanelControls.Name = "flowLayoutPanelControls" ;
            this.flowLayoutPanelControls.Size = new System.Drawing.Size( 489, 46 ) ;
            this.flowLayoutPanelControls.TabIndex = 71 ;
            this.flowLayoutPanelControls.WrapContents = false ;
            // 
            // toggleButtonScenarioStart
            // 
            this.toggleButtonScenarioStart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toggleButtonScenarioStart.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.toggleButtonScenarioStart.Id = "aa6f5b20-9404-4d89-b0a7-4a7539c5e11a" ;
            this.toggleButtonScenarioStart.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonScenarioStart.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.ScenarioStart_32 )} );
            this.toggleButtonScenarioStart.Location = new System.Drawing.Point( 0, 0 ) ;
            this.toggleButtonScenarioStart.Name = "toggleButtonScenarioStart" ;
            this.toggleButtonScenarioStart.RadioGroupName = "ScenarioControlGroup" ;
            this.toggleButtonScenarioStart.Size = new System.Drawing.Size( 46, 46 ) ;
            this.toggleButtonScenarioStart.TabIndex = 67 ;
            this.toggleButtonScenarioStart.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toggleButtonScenarioStart.Click += new System.EventHandler( this.startToggleButton_Click ) ;
            // 
            // toggleButtonScenarioPause
            // 
            this.toggleButtonScenarioPause.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toggleButtonScenarioPause.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.toggleButtonScenarioPause.Id = "8fb7afc9-4800-4908-aca1-eb5fd3853919" ;
            this.toggleButtonScenarioPause.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonScenarioPause.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.ScenarioPause_32 )} );
            this.toggleButtonScenarioPause.Location = new System.Drawing.Point( 46, 0 ) ;
            this.toggleButtonScenarioPause.Name = "toggleButtonScenarioPause" ;
            this.toggleButtonScenarioPause.RadioGroupName = "ScenarioControlGroup" ;
            this.toggleButtonScenarioPause.Size = new System.Drawing.Size( 46, 46 ) ;
            this.toggleButtonScenarioPause.TabIndex = 70 ;
            this.toggleButtonScenarioPause.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toggleButtonScenarioPause.Click += new System.EventHandler( this.pauseToggleButton_Click ) ;
            // 
            // buttonScenarioStop
            // 
            this.buttonScenarioStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonScenarioStop.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonScenarioStop.Id = "908b4966-e3bb-48ce-b6e3-4cf4f74eae8c" ;
            this.buttonScenarioStop.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonScenarioStop.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.ScenarioStop_32 )} );
            this.buttonScenarioStop.Location = new System.Drawing.Point( 92, 0 ) ;
            this.buttonScenarioStop.Name = "buttonScenarioStop" ;
            this.buttonScenarioStop.Size = new System.Drawing.Size( 46, 46 ) ;
            this.buttonScenarioStop.TabIndex = 69 ;
            this.buttonScenarioStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonScenarioStop.Click += new System.EventHandler( this.stopToggleButton_Click ) ;
            // 
            // toggleButtonTraining
            // 
            this.toggleButtonTraining.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toggleButtonTraining.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.toggleButtonTraining.Id = "49144e56-0a36-4ee4-8eec-73854325485d" ;
            this.toggleButtonTraining.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonTraining.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.BFB_Training_32 )} );
            this.toggleButtonTraining.Location = new System.Drawing.Point( 138, 0 ) ;
            this.toggleButtonTraining.Name = "toggleButtonTraining" ;
            this.toggleButtonTraining.RadioGroupName = "ScenarioControlGroup" ;
            this.toggleButtonTraining.Size = new System.Drawing.Size( 46, 46 ) ;
            this.toggleButtonTraining.TabIndex = 70 ;
            this.toggleButtonTraining.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toggleButtonTraining.Click += new System.EventHandler( this.toggleButtonTraining_Click ) ;
            // 
            // toggleButtonResting
            // 
            this.toggleButtonResting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.toggleButtonResting.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.toggleButtonResting.Id = "30627e8f-5273-44c0-a2d3-24c28aa1c0ec" ;
            this.toggleButtonResting.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.toggleButtonResting.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.BFB_Rest_32 )} );
            this.toggleButtonResting.Location = new System.Drawing.Point( 184, 0 ) ;
            this.toggleButtonResting.Name = "toggleButtonResting" ;
            this.toggleButtonResting.RadioGroupName = "ScenarioControlGroup" ;
            this.toggleButtonResting.Size = new System.Drawing.Size( 46, 46 ) ;
            this.toggleButtonResting.TabIndex = 70 ;
            this.toggleButtonResting.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toggleButtonResting.Click += new System.EventHandler( this.toggleButtonResting_Click ) ;
            // 
            // buttonStop
            // 
            this.buttonStop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonStop.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonStop.Id = "df5cdb85-760f-4bd4-943b-8234435753d0" ;
            this.buttonStop.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonStop.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.BFB_Stop_32 )} );
            this.buttonStop.Location = new System.Drawing.Point( 230, 0 ) ;
            this.buttonStop.Name = "buttonStop" ;
            this.buttonStop.Size = new System.Drawing.Size( 46, 46 ) ;
            this.buttonStop.TabIndex = 69 ;
            this.buttonStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonStop.Click += new System.EventHandler( this.stopToggleButton_Click ) ;
            // 
            // panelCalibrationControls
            // 
            this.panelCalibrationControls.AutoSize = true ;
            this.panelCalibrationControls.Controls.Add( this.buttonAdjust ) ;
            this.panelCalibrationControls.Location = new System.Drawing.Point( 276, 0 ) ;
            this.panelCalibrationControls.Margin = new System.Windows.Forms.Padding( 0 ) ;
            this.panelCalibrationControls.Name = "panelCalibrationControls" ;
            this.panelCalibrationControls.Size = new System.Drawing.Size( 54, 46 ) ;
            this.panelCalibrationControls.TabIndex = 72 ;
            // 
            // buttonAdjust
            // 
            this.buttonAdjust.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonAdjust.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonAdjust.Id = "f5118170-f908-4ed6-94b1-9a69cc6e264f" ;
            this.buttonAdjust.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonAdjust.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.BFB_Calibrate_32_ )} );
            this.buttonAdjust.Location = new System.Drawing.Point( 8, 0 ) ;
            this.buttonAdjust.Name = "buttonAdjust" ;
            this.buttonAdjust.Size = new System.Drawing.Size( 46, 46 ) ;
            this.buttonAdjust.TabIndex = 68 ;
            this.buttonAdjust.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonAdjust.Click += new System.EventHandler( this.adjustButton_Click ) ;
            // 
            // panelTimer
            // 
            this.panelTimer.BorderStyle = Elegant.Ui.PanelBorderStyle.Flat;
            this.panelTimer.Controls.Add( this.labelLocalTimer ) ;
            this.panelTimer.Location = new System.Drawing.Point( 358, 7 ) ;
            this.panelTimer.Margin = new System.Windows.Forms.Padding( 28, 7, 7, 7 ) ;
            this.panelTimer.Name = "panelTimer" ;
            this.panelTimer.Padding = new System.Windows.Forms.Padding( 0, 0, 8, 0 ) ;
            this.panelTimer.Size = new System.Drawing.Size( 124, 32 ) ;
            this.panelTimer.TabIndex = 73 ;
            this.panelTimer.Text = "panel2" ;
            // 
            // labelLocalTimer
            // 
            this.labelLocalTimer.AutoSize = false ;
            this.labelLocalTimer.BackColor = System.Drawing.SystemColors.Window;
            this.labelLocalTimer.Font = new System.Drawing.Font( "Segoe UI", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.labelLocalTimer.Location = new System.Drawing.Point( -1, -6 ) ;
            this.labelLocalTimer.Margin = new System.Windows.Forms.Padding( 8, 0, 14, 0 ) ;
            this.labelLocalTimer.Name = "labelLocalTimer" ;
            this.labelLocalTimer.Padding = new System.Windows.Forms.Padding( 0 ) ;
            this.labelLocalTimer.Size = new System.Drawing.Size( 124, 47 ) ;
            this.labelLocalTimer.TabIndex = 7 ;
            this.labelLocalTimer.Text = "00:00:00" ;
            this.labelLocalTimer.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
            this.labelLocalTimer.UseVisualThemeForBackground = false ;
            this.labelLocalTimer.UseVisualThemeForForeground = false ;
            // 
            // navigationBarGroupFormula
            // 
            this.navigationBarGroupFormula.ContentControl = this.panelFormula ;
            this.navigationBarGroupFormula.Title = "_Formula" ;
            // 
            // panelFormula
            // 
            this.panelFormula.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.panelFormula.Location = new System.Drawing.Point( 0, 504 ) ;
            this.panelFormula.Margin = new System.Windows.Forms.Padding( 4 ) ;
            this.panelFormula.MinimumSize = new System.Drawing.Size( 250, 0 ) ;
            this.panelFormula.Name = "panelFormula" ;
            this.panelFormula.Padding = new System.Windows.Forms.Padding( 12, 2, 2, 2 ) ;
            this.panelFormula.Size = new System.Drawing.Size( 544, 8 ) ;
            this.panelFormula.TabIndex = 5 ;
            this.panelFormula.Text = "panel2" ;
            // 
            // navigationBarGroupScenarioEntries
            // 
            this.navigationBarGroupScenarioEntries.ContentControl = this.panelScenarioProgramEntries ;
            this.navigationBarGroupScenarioEntries.Title = "_Scenario Etnries" ;
            // 
            // panelScenarioProgramEntries
            // 
            this.panelScenarioProgramEntries.Controls.Add( this.galleryScenarioProgramEntries ) ;
            this.panelScenarioProgramEntries.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.panelScenarioProgramEntries.Location = new System.Drawing.Point( 0, 538 ) ;
            this.panelScenarioProgramEntries.Name = "panelScenarioProgramEntries" ;
            this.panelScenarioProgramEntries.Size = new System.Drawing.Size( 544, 200 ) ;
            this.panelScenarioProgramEntries.TabIndex = 100 ;
            this.panelScenarioProgramEntries.Text = "panel2" ;
            // 
            // galleryScenarioProgramEntries
            // 
            this.galleryScenarioProgramEntries.AutoEllipsis = true ;
            this.galleryScenarioProgramEntries.AutoScrollMinSize = new System.Drawing.Size( 0, 0 ) ;
            this.galleryScenarioProgramEntries.DefaultPreferedSizeMode = true ;
            this.galleryScenarioProgramEntries.DisableInactiveTextStyle = false ;
            this.galleryScenarioProgramEntries.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.galleryScenarioProgramEntries.DrawHeaderFromSelected = true ;
            this.galleryScenarioProgramEntries.DrawItemInfoInHeader = false ;
            this.galleryScenarioProgramEntries.ExpandButtonVisible = false ;
            this.galleryScenarioProgramEntries.ExpandedLayout = false ;
            this.galleryScenarioProgramEntries.HeaderImage = null ;
            this.galleryScenarioProgramEntries.HeaderText = null ;
            this.galleryScenarioProgramEntries.Id = "0695e72d-58d8-444b-8213-96e4d3883749" ;
            this.galleryScenarioProgramEntries.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ItemText;
            this.galleryScenarioProgramEntries.ItemHeight = 24 ;
            this.galleryScenarioProgramEntries.ItemWidth = 190 ;
            this.galleryScenarioProgramEntries.Location = new System.Drawing.Point( 0, 0 ) ;
            this.galleryScenarioProgramEntries.MaximumItemsInRowCount = 1 ;
            this.galleryScenarioProgramEntries.MaxInRibbonTextLength = 300 ;
            this.galleryScenarioProgramEntries.MinimumItemsInRowCount = 1 ;
            this.galleryScenarioProgramEntries.Name = "galleryScenarioProgramEntries" ;
            this.galleryScenarioProgramEntries.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false ;
            this.galleryScenarioProgramEntries.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Custom;
            this.galleryScenarioProgramEntries.Popup.Size = new System.Drawing.Size( 100, 100 ) ;
            this.galleryScenarioProgramEntries.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryScenarioProgramEntries.ScaleBounds = false ;
            this.galleryScenarioProgramEntries.ScaleItemsBounds = true ;
            this.galleryScenarioProgramEntries.SelectedIsNullImage = null ;
            this.galleryScenarioProgramEntries.SelectedIsNullText = null ;
            this.galleryScenarioProgramEntries.Size = new System.Drawing.Size( 544, 200 ) ;
            this.galleryScenarioProgramEntries.TabIndex = 93 ;
            this.galleryScenarioProgramEntries.Text = "ScenarioItem" ;
            this.galleryScenarioProgramEntries.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryScenarioProgramEntries.UseMnemonic = false ;
            // 
            // navigationBarGroupGauge
            // 
            this.navigationBarGroupGauge.ContentControl = this.panelMainGauge ;
            this.navigationBarGroupGauge.Title = "_Main Gauge" ;
            // 
            // panelMainGauge
            // 
            this.panelMainGauge.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 128 ) ) ) ), ( (int)( ( (byte)( 0 ) ) ) ) ) ;
            this.panelMainGauge.Controls.Add( this.tableLayoutPanelGaugeControls ) ;
            this.panelMainGauge.Location = new System.Drawing.Point( 0, 764 ) ;
            this.panelMainGauge.MinimumSize = new System.Drawing.Size( 250, 150 ) ;
            this.panelMainGauge.Name = "panelMainGauge" ;
            this.panelMainGauge.Size = new System.Drawing.Size( 544, 294 ) ;
            this.panelMainGauge.TabIndex = 94 ;
            this.panelMainGauge.Text = "panel2" ;
            // 
            // tableLayoutPanelGaugeControls
            // 
            this.tableLayoutPanelGaugeControls.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelGaugeControls.ColumnCount = 7 ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() ) ;
            this.tableLayoutPanelGaugeControls.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.panelGauge, 1, 0 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.sliderEdge, 2, 0 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.flowLayoutPanelCalHigh, 0, 0 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.flowLayoutPanelCalLow, 0, 3 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.flowLayoutPanelMode, 3, 0 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.labelBias, 3, 1 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.textBoxBias, 4, 1 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.dropDownBias, 5, 1 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.labelBiasValue, 6, 1 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.labelResponse, 3, 2 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.textBoxResponse, 4, 2 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.dropDownResponse, 5, 2 ) ;
            this.tableLayoutPanelGaugeControls.Controls.Add( this.labelResponseValue, 6, 2 ) ;
            this.tableLayoutPanelGaugeControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGaugeControls.Location = new System.Drawing.Point( 0, 0 ) ;
            this.tableLayoutPanelGaugeControls.Name = "tableLayoutPanelGaugeControls" ;
            this.tableLayoutPanelGaugeControls.RowCount = 7 ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle() ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 13F ) ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 22F ) ) ;
            this.tableLayoutPanelGaugeControls.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) ) ;
            this.tableLayoutPanelGaugeControls.Size = new System.Drawing.Size( 544, 294 ) ;
            this.tableLayoutPanelGaugeControls.TabIndex = 10 ;
            // 
            // panelGauge
            // 
            this.panelGauge.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.panelGauge.Location = new System.Drawing.Point( 48, 7 ) ;
            this.panelGauge.Margin = new System.Windows.Forms.Padding( 7, 7, 0, 7 ) ;
            this.panelGauge.Name = "panelGauge" ;
            this.tableLayoutPanelGaugeControls.SetRowSpan( this.panelGauge, 4 );
            this.panelGauge.Size = new System.Drawing.Size( 58, 199 ) ;
            this.panelGauge.TabIndex = 9 ;
            this.panelGauge.Text = "panel2" ;
            // 
            // sliderEdge
            // 
            this.sliderEdge.Dock = System.Windows.Forms.DockStyle.Fill ;
            this.sliderEdge.Id = "5a60ae62-11fa-410e-8efd-93b758d7f64b" ;
            this.sliderEdge.Location = new System.Drawing.Point( 113, 7 ) ;
            this.sliderEdge.Margin = new System.Windows.Forms.Padding( 7, 7, 0, 7 ) ;
            this.sliderEdge.Maximum = 100 ;
            this.sliderEdge.Name = "sliderEdge" ;
            this.sliderEdge.Orientation = System.Windows.Forms.Orientation.Vertical ;
            this.tableLayoutPanelGaugeControls.SetRowSpan( this.sliderEdge, 4 );
            this.sliderEdge.Size = new System.Drawing.Size( 24, 199 ) ;
            this.sliderEdge.Style = Elegant.Ui.SliderStyle.Float;
            this.sliderEdge.TabIndex = 4 ;
            this.sliderEdge.Text = "sliderEdge" ;
            this.sliderEdge.TickStyle = Elegant.Ui.TickStyle.BottomRight;
            this.sliderEdge.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler( this.sliderEdge_ValueChanged ) ;
            // 
            // flowLayoutPanelCalHigh
            // 
            this.flowLayoutPanelCalHigh.AutoSize = true ;
            this.flowLayoutPanelCalHigh.Controls.Add( this.buttonCalHighInc ) ;
            this.flowLayoutPanelCalHigh.Controls.Add( this.buttonCalHighDec ) ;
            this.flowLayoutPanelCalHigh.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelCalHigh.Location = new System.Drawing.Point( 14, 7 ) ;
            this.flowLayoutPanelCalHigh.Margin = new System.Windows.Forms.Padding( 14, 7, 4, 0 ) ;
            this.flowLayoutPanelCalHigh.Name = "flowLayoutPanelCalHigh" ;
            this.flowLayoutPanelCalHigh.Size = new System.Drawing.Size( 23, 49 ) ;
            this.flowLayoutPanelCalHigh.TabIndex = 72 ;
            // 
            // buttonCalHighInc
            // 
            this.buttonCalHighInc.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.buttonCalHighInc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCalHighInc.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonCalHighInc.Id = "156f30ab-2db0-429f-9839-59a499b82d85" ;
            this.buttonCalHighInc.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonCalHighInc.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Increase_16 )} );
            this.buttonCalHighInc.Location = new System.Drawing.Point( 0, 0 ) ;
            this.buttonCalHighInc.Name = "buttonCalHighInc" ;
            this.buttonCalHighInc.Padding = new System.Windows.Forms.Padding( 1 ) ;
            this.buttonCalHighInc.Size = new System.Drawing.Size( 23, 23 ) ;
            this.buttonCalHighInc.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Increase_16 )} );
            this.buttonCalHighInc.TabIndex = 71 ;
            this.buttonCalHighInc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCalHighInc.Click += new System.EventHandler( this.buttonCalManualAdjust_Click ) ;
            // 
            // buttonCalHighDec
            // 
            this.buttonCalHighDec.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.buttonCalHighDec.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCalHighDec.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonCalHighDec.Id = "2ea1b6ab-4ee0-44ae-91a8-54d086f328e0" ;
            this.buttonCalHighDec.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonCalHighDec.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Decrease_16 )} );
            this.buttonCalHighDec.Location = new System.Drawing.Point( 0, 27 ) ;
            this.buttonCalHighDec.Margin = new System.Windows.Forms.Padding( 0, 4, 0, 0 ) ;
            this.buttonCalHighDec.Name = "buttonCalHighDec" ;
            this.buttonCalHighDec.Padding = new System.Windows.Forms.Padding( 1 ) ;
            this.buttonCalHighDec.Size = new System.Drawing.Size( 23, 22 ) ;
            this.buttonCalHighDec.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Decrease_16 )} );
            this.buttonCalHighDec.TabIndex = 70 ;
            this.buttonCalHighDec.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCalHighDec.Click += new System.EventHandler( this.buttonCalManualAdjust_Click ) ;
            // 
            // textBoxBias
            // 
            this.textBoxBias.BackColor = System.Drawing.Color.Transparent;
            this.textBoxBias.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.textBoxBias.Id = "3efd6952-edd2-4a8c-a604-e31d77220fad" ;
            this.textBoxBias.Location = new System.Drawing.Point( 230, 80 ) ;
            this.textBoxBias.Margin = new System.Windows.Forms.Padding( 14, 0, 0, 0 ) ;
            this.textBoxBias.Name = "textBoxBias" ;
            this.textBoxBias.Size = new System.Drawing.Size( 6, 23 ) ;
            this.textBoxBias.TabIndex = 73 ;
            this.textBoxBias.TextEditorWidth = 0 ;
            // 
            // flowLayoutPanelCalLow
            // 
            this.flowLayoutPanelCalLow.AutoSize = true ;
            this.flowLayoutPanelCalLow.Controls.Add( this.buttonCalLowInc ) ;
            this.flowLayoutPanelCalLow.Controls.Add( this.buttonCalLowDec ) ;
            this.flowLayoutPanelCalLow.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanelCalLow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelCalLow.Location = new System.Drawing.Point( 14, 157 ) ;
            this.flowLayoutPanelCalLow.Margin = new System.Windows.Forms.Padding( 14, 0, 4, 7 ) ;
            this.flowLayoutPanelCalLow.Name = "flowLayoutPanelCalLow" ;
            this.flowLayoutPanelCalLow.Size = new System.Drawing.Size( 23, 49 ) ;
            this.flowLayoutPanelCalLow.TabIndex = 72 ;
            // 
            // buttonCalLowInc
            // 
            this.buttonCalLowInc.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.buttonCalLowInc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCalLowInc.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonCalLowInc.Id = "a93ff9e2-c64c-4fc8-85ce-5e514a023b22" ;
            this.buttonCalLowInc.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            this.buttonCalLowInc.LargeImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Increase_16 )} );
            this.buttonCalLowInc.Location = new System.Drawing.Point( 0, 0 ) ;
            this.buttonCalLowInc.Name = "buttonCalLowInc" ;
            this.buttonCalLowInc.Padding = new System.Windows.Forms.Padding( 1 ) ;
            this.buttonCalLowInc.Size = new System.Drawing.Size( 23, 23 ) ;
            this.buttonCalLowInc.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Increase_16 )} );
            this.buttonCalLowInc.TabIndex = 71 ;
            this.buttonCalLowInc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCalLowInc.Click += new System.EventHandler( this.buttonCalManualAdjust_Click ) ;
            // 
            // buttonCalLowDec
            // 
            this.buttonCalLowDec.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.buttonCalLowDec.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCalLowDec.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonCalLowDec.Id = "668a9f3a-ea4c-45ff-970c-a83885612feb" ;
            this.buttonCalLowDec.Location = new System.Drawing.Point( 0, 27 ) ;
            this.buttonCalLowDec.Margin = new System.Windows.Forms.Padding( 0, 4, 0, 0 ) ;
            this.buttonCalLowDec.Name = "buttonCalLowDec" ;
            this.buttonCalLowDec.Padding = new System.Windows.Forms.Padding( 1 ) ;
            this.buttonCalLowDec.Size = new System.Drawing.Size( 23, 22 ) ;
            this.buttonCalLowDec.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.Decrease_16 )} );
            this.buttonCalLowDec.TabIndex = 70 ;
            this.buttonCalLowDec.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCalLowDec.Click += new System.EventHandler( this.buttonCalManualAdjust_Click ) ;
            // 
            // dropDownBias
            // 
            this.dropDownBias.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.dropDownBias.Id = "60535696-c613-45f8-9032-82cf746c8f3a" ;
            this.dropDownBias.Location = new System.Drawing.Point( 236, 80 ) ;
            this.dropDownBias.Margin = new System.Windows.Forms.Padding( 0, 0, 7, 7 ) ;
            this.dropDownBias.Name = "dropDownBias" ;
            this.dropDownBias.Size = new System.Drawing.Size( 34, 25 ) ;
            this.dropDownBias.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.OffsetSlider_16 )} );
            this.dropDownBias.TabIndex = 2 ;
            // 
            // textBoxResponse
            // 
            this.textBoxResponse.BackColor = System.Drawing.Color.Transparent;
            this.textBoxResponse.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.textBoxResponse.Id = "403a6a38-aed2-4752-8c35-56ec81ca6a37" ;
            this.textBoxResponse.Location = new System.Drawing.Point( 230, 112 ) ;
            this.textBoxResponse.Margin = new System.Windows.Forms.Padding( 14, 0, 0, 0 ) ;
            this.textBoxResponse.Name = "textBoxResponse" ;
            this.textBoxResponse.Size = new System.Drawing.Size( 6, 23 ) ;
            this.textBoxResponse.TabIndex = 73 ;
            this.textBoxResponse.TextEditorWidth = 0 ;
            // 
            // flowLayoutPanelMode
            // 
            this.flowLayoutPanelMode.AutoSize = true ;
            this.tableLayoutPanelGaugeControls.SetColumnSpan( this.flowLayoutPanelMode, 3 );
            this.flowLayoutPanelMode.Controls.Add( this.toggleButtonEdgeManual ) ;
            this.flowLayoutPanelMode.Controls.Add( this.toggleButtonEdgeAuto ) ;
            this.flowLayoutPanelMode.Location = new System.Drawing.Point( 137, 14 ) ;
            this.flowLayoutPanelMode.Margin = new System.Windows.Forms.Padding( 0, 14, 0, 0 ) ;
            this.flowLayoutPanelMode.Name = "flowLayoutPanelMode" ;
            this.flowLayoutPanelMode.Size = new System.Drawing.Size( 122, 66 ) ;
            this.flowLayoutPanelMode.TabIndex = 79 ;
            // 
            // toggleButtonEdgeManual
            // 
            this.toggleButtonEdgeManual.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) ) ;
            this.toggleButtonEdgeManual.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.flowLayoutPanelMode.SetFlowBreak( this.toggleButtonEdgeManual, true);
            this.toggleButtonEdgeManual.Id = "feb0c77d-2e61-47e1-9aa7-a1cd5c1a217f" ;
            this.toggleButtonEdgeManual.Location = new System.Drawing.Point( 14, 0 ) ;
            this.toggleButtonEdgeManual.Margin = new System.Windows.Forms.Padding( 14, 0, 7, 2 ) ;
            this.toggleButtonEdgeManual.Name = "toggleButtonEdgeManual" ;
            this.toggleButtonEdgeManual.Size = new System.Drawing.Size( 101, 25 ) ;
            this.toggleButtonEdgeManual.TabIndex = 70 ;
            this.toggleButtonEdgeManual.Text = "_Manual" ;
            this.toggleButtonEdgeManual.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonEdgeManual.Click += new System.EventHandler( this.toggleButtonEdgeManualClick ) ;
            // 
            // toggleButtonEdgeAuto
            // 
            this.toggleButtonEdgeAuto.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) ) ;
            this.toggleButtonEdgeAuto.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.flowLayoutPanelMode.SetFlowBreak( this.toggleButtonEdgeAuto, true);
            this.toggleButtonEdgeAuto.Id = "2ea1b6ab-41e0-44ae-91a8-54d186f328e0" ;
            this.toggleButtonEdgeAuto.Location = new System.Drawing.Point( 14, 27 ) ;
            this.toggleButtonEdgeAuto.Margin = new System.Windows.Forms.Padding( 14, 0, 7, 14 ) ;
            this.toggleButtonEdgeAuto.Name = "toggleButtonEdgeAuto" ;
            this.toggleButtonEdgeAuto.Size = new System.Drawing.Size( 101, 25 ) ;
            this.toggleButtonEdgeAuto.TabIndex = 70 ;
            this.toggleButtonEdgeAuto.Text = "Auto" ;
            this.toggleButtonEdgeAuto.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toggleButtonEdgeAuto.Click += new System.EventHandler( this.toggleButtonEdgeAutoClick ) ;
            // 
            // labelBiasValue
            // 
            this.labelBiasValue.Font = new System.Drawing.Font( "Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.labelBiasValue.Location = new System.Drawing.Point( 277, 82 ) ;
            this.labelBiasValue.Margin = new System.Windows.Forms.Padding( 0, 2, 0, 0 ) ;
            this.labelBiasValue.Name = "labelBiasValue" ;
            this.labelBiasValue.Size = new System.Drawing.Size( 21, 17 ) ;
            this.labelBiasValue.TabIndex = 78 ;
            this.labelBiasValue.Text = "000" ;
            // 
            // labelResponseValue
            // 
            this.labelResponseValue.Font = new System.Drawing.Font( "Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.labelResponseValue.Location = new System.Drawing.Point( 277, 114 ) ;
            this.labelResponseValue.Margin = new System.Windows.Forms.Padding( 0, 2, 0, 0 ) ;
            this.labelResponseValue.Name = "labelResponseValue" ;
            this.labelResponseValue.Size = new System.Drawing.Size( 21, 17 ) ;
            this.labelResponseValue.TabIndex = 79 ;
            this.labelResponseValue.Text = "000" ;
            // 
            // dropDownResponse
            // 
            this.dropDownResponse.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) ) ;
            this.dropDownResponse.Id = "cd114b83-5416-42cb-ad7a-68cf1b081869" ;
            this.dropDownResponse.Location = new System.Drawing.Point( 236, 112 ) ;
            this.dropDownResponse.Margin = new System.Windows.Forms.Padding( 0, 0, 7, 7 ) ;
            this.dropDownResponse.Name = "dropDownResponse" ;
            this.dropDownResponse.Size = new System.Drawing.Size( 34, 25 ) ;
            this.dropDownResponse.SmallImages.Images.AddRange( new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage( "Normal", Ralvidor.EEG9.Properties.Resources.OffsetSlider_16 )} );
            this.dropDownResponse.TabIndex = 2 ;
            // 
            // labelBias
            // 
            this.labelBias.Location = new System.Drawing.Point( 151, 84 ) ;
            this.labelBias.Margin = new System.Windows.Forms.Padding( 14, 4, 7, 0 ) ;
            this.labelBias.Name = "labelBias" ;
            this.labelBias.Size = new System.Drawing.Size( 29, 15 ) ;
            this.labelBias.TabIndex = 81 ;
            this.labelBias.Text = "_Bias:" ;
            // 
            // labelResponse
            // 
            this.labelResponse.Location = new System.Drawing.Point( 151, 116 ) ;
            this.labelResponse.Margin = new System.Windows.Forms.Padding( 14, 4, 7, 0 ) ;
            this.labelResponse.Name = "labelResponse" ;
            this.labelResponse.Size = new System.Drawing.Size( 58, 15 ) ;
            this.labelResponse.TabIndex = 80 ;
            this.labelResponse.Text = "_Response:" ;
            // 
            // BioFeedbackControlForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size( 563, 792 ) ;
            this.Controls.Add( this.navigationBar ) ;
            this.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) ) ;
            this.KeyPreview = true ;
            this.MaximizeBox = false ;
            this.MinimizeBox = false ;
            this.Name = "BioFeedbackControlForm" ;
            this.ShowIcon = false ;
            this.ShowInTaskbar = false ;
            this.Text = "_BioFeedbackForm" ;
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).EndInit() ;
            this.tableLayoutPanelScenarioMode.ResumeLayout( false ) ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram.Popup)).EndInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgram)).EndInit() ;
            this.tableLayoutPanelType.ResumeLayout( false ) ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryPresenters.Popup)).EndInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryPresenters)).EndInit() ;
            this.panelBioFeedBackControls.ResumeLayout( false ) ;
            this.panelBioFeedBackControls.PerformLayout() ;
            this.flowLayoutPanelControls.ResumeLayout( false ) ;
            this.flowLayoutPanelControls.PerformLayout() ;
            this.panelCalibrationControls.ResumeLayout( false ) ;
            this.panelTimer.ResumeLayout( false ) ;
            this.panelScenarioProgramEntries.ResumeLayout( false ) ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries.Popup)).EndInit() ;
            ((System.ComponentModel.ISupportInitialize)(this.galleryScenarioProgramEntries)).EndInit() ;
            this.panelMainGauge.ResumeLayout( false ) ;
            this.tableLayoutPanelGaugeControls.ResumeLayout( false ) ;
            this.tableLayoutPanelGaugeControls.PerformLayout() ;
            this.flowLayoutPanelCalHigh.ResumeLayout( false ) ;
            this.flowLayoutPanelCalLow.ResumeLayout( false ) ;
            this.flowLayoutPanelMode.ResumeLayout( false ) ;
            this.ResumeLayout( false ) ;

        }

        #endregion // Designer generated code

        internal Ralvidor.EEG9.Controls.MyNavigationBar navigationBar;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupScenarioMode;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupBFBType;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupPlayer;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupScenarioOperations;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupScenarioEntries;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupFormula;
        private Elegant.Ui.NavigationBarGroup navigationBarGroupGauge;
        private Elegant.Ui.Panel panelBioFeedBackControls;
        private Elegant.Ui.Button buttonAdjust;
        private Elegant.Ui.ToggleButton toggleButtonScenarioStart;
        private Elegant.Ui.Button buttonStop;
        private Elegant.Ui.Panel panelMainGauge;
        private Elegant.Ui.Slider sliderEdge;
        private Elegant.Ui.Panel panelGauge;
        private Elegant.Ui.Panel panelFormula;
        private Elegant.Ui.Panel panelPlayer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelType;
        private Elegant.Ui.Button buttonPresenterSettings;
        private Elegant.Ui.Panel panelScenarioProgramEntries;
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryScenarioProgramEntries;
        private Elegant.Ui.ToggleButton toggleButtonScenarioPause;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelScenarioMode;
        private Elegant.Ui.Button buttonProgramSettings;
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryScenarioProgram;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelControls;
        private System.Windows.Forms.Panel panelCalibrationControls;
        internal Ralvidor.EEG9.Controls.ImageDropDownGallery galleryPresenters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGaugeControls;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCalHigh;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCalLow;
        private Elegant.Ui.Label labelLocalTimer;
        private Elegant.Ui.ToggleButton toggleButtonResting;
        private Elegant.Ui.ToggleButton toggleButtonTraining;
        private Elegant.Ui.Button buttonCalHighDec;
        private Elegant.Ui.Button buttonCalHighInc;
        private Elegant.Ui.Button buttonCalLowDec;
        private Elegant.Ui.Button buttonCalLowInc;
        private Elegant.Ui.Button buttonScenarioStop;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMode;
        private Elegant.Ui.ToggleButton toggleButtonEdgeAuto;
        private Elegant.Ui.ToggleButton toggleButtonEdgeManual;
        private Elegant.Ui.DropDown dropDownBias;
        private Elegant.Ui.TextBox textBoxBias;
        private Elegant.Ui.DropDown dropDownResponse;
        private Elegant.Ui.TextBox textBoxResponse;
        private Elegant.Ui.Label labelBiasValue;
        private Elegant.Ui.Label labelResponseValue;
        private Elegant.Ui.Label labelBias;
        private Elegant.Ui.Label labelResponse;
        private Elegant.Ui.Panel panelTimer;
    } ;// public partial class
} ;// namespace
