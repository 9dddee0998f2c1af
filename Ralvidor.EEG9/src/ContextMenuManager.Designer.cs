namespace Ralvidor.EEG9 {
    using System;
    
    internal partial class ContextMenuManager : System.Windows.Forms.UserControl {
        
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextMenuManager));
            this.separatorOccurrenceTitle = new Elegant.Ui.Separator();
            this.toggleButtonOccurrenceActivate = new Elegant.Ui.ToggleButton();
            this.buttonOccurrenceRemove = new Elegant.Ui.Button();
            this.buttonOccurrenceRename = new Elegant.Ui.Button();
            this.buttonOccurrenceSplit = new Elegant.Ui.Button();
            this.buttonMarkAsArtifact = new Elegant.Ui.Button();
            this.buttonMarkAsEpoch = new Elegant.Ui.Button();
            this.separatorSelected = new Elegant.Ui.Separator();
            this.buttonSelected = new Elegant.Ui.Button();
            this.separatorOccurrence = new Elegant.Ui.Separator();
            this.buttonMarkersOff = new Elegant.Ui.Button();
            this.separatorCopy = new Elegant.Ui.Separator();
            this.buttonArtifactSwitch = new Elegant.Ui.Button();
            this.separatorEEGTitle = new Elegant.Ui.Separator();
            this.separatorInput = new Elegant.Ui.Separator();
            this.separatorMouseActions = new Elegant.Ui.Separator();
            this.buttonCreateCommentLabel = new Elegant.Ui.Button();
            this.buttonCreateDefaultLabel = new Elegant.Ui.Button();
            this.buttonFindMarkers = new Elegant.Ui.Button();
            this.buttonAllArtifactSwitch = new Elegant.Ui.Button();
            this.separatorCopyScreen = new Elegant.Ui.Separator();
            this.separator5 = new Elegant.Ui.Separator();
            this.buttonCaseInformation = new Elegant.Ui.Button();
            this.buttonEEGAppearanceOptions = new Elegant.Ui.Button();
            this.menuEEGView = new Elegant.Ui.ContextMenu(this.components);
            this.dropDownConvertToLabel = new Elegant.Ui.DropDown();
            this.buttonCreateRPeakCluster = new Elegant.Ui.Button();
            this.buttonCopyMarkers = new Elegant.Ui.Button();
            this.buttonCopyConclusion = new Elegant.Ui.Button();
            this.toggleButtonMonitor = new Elegant.Ui.ToggleButton();
            this.toggleButtonRecord = new Elegant.Ui.ToggleButton();
            this.buttonStop = new Elegant.Ui.Button();
            this.toggleButtonMeasureScan = new Elegant.Ui.ToggleButton();
            this.toggleButtonMeasureChannel = new Elegant.Ui.ToggleButton();
            this.toggleButtonMeasureComb = new Elegant.Ui.ToggleButton();
            this.toggleButtonTelescope = new Elegant.Ui.ToggleButton();
            this.separatorTelescope = new Elegant.Ui.Separator();
            this.buttonCreateSpikeCluster = new Elegant.Ui.Button();
            this.buttonCopyScreen = new Elegant.Ui.Button();
            this.buttonPrintScreen = new Elegant.Ui.Button();
            this.separatorMenuScrollMoveBy = new Elegant.Ui.Separator();
            this.separatorScrollMenuEx = new Elegant.Ui.Separator();
            this.toggleButtonMenuScrollOccurrences = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollErrors = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollMedia = new Elegant.Ui.ToggleButton();
            this.separatorScrollMenuEx2 = new Elegant.Ui.Separator();
            this.separatorMenuScrollScrollMode = new Elegant.Ui.Separator();
            this.menuScrollModes = new Elegant.Ui.ContextMenu(this.components);
            this.toggleButtonMenuScrollProbes = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollUserLabels = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollEpoches = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollArtifacts = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollSpikes = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollStimLabels = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollUserEvents = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollSleepStages = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollNoSleepStages = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollSeconds = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollScreens = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollDelta = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollFast = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuScrollMax = new Elegant.Ui.ToggleButton();
            this.separatorTrendTitle = new Elegant.Ui.Separator();
            this.menuButtonTrendClone = new Elegant.Ui.Button();
            this.menuButtonTrendRemove = new Elegant.Ui.Button();
            this.separatorTrendsCopyToClipboardAll = new Elegant.Ui.Separator();
            this.separatorTrendRecalc = new Elegant.Ui.Separator();
            this.menuButtonTrendCopyToClipboardAll = new Elegant.Ui.Button();
            this.separatorDashboardRecalculateAll = new Elegant.Ui.Separator();
            this.buttonTrendsG_TimeSwitch = new Elegant.Ui.ToggleButton();
            this.buttonTrendsG_BoardSwitch = new Elegant.Ui.ToggleButton();
            this.menuDashboardTrends = new Elegant.Ui.ContextMenu(this.components);
            this.menuButtonTrendRecalculateSingle = new Elegant.Ui.Button();
            this.separatorScaleReset = new Elegant.Ui.Separator();
            this.menuButtonTrendsScaleReset = new Elegant.Ui.Button();
            this.menuButtonTrendMoveUp = new Elegant.Ui.Button();
            this.menuButtonTrendMoveDown = new Elegant.Ui.Button();
            this.separatorTrendMove = new Elegant.Ui.Separator();
            this.menuButtonTrendRemoveOthers = new Elegant.Ui.Button();
            this.menuButtonRemoveOccurrence = new Elegant.Ui.Button();
            this.separatorTrendRemove = new Elegant.Ui.Separator();
            this.menuButtonTrendCopyToClipboardSingle = new Elegant.Ui.Button();
            this.menuButtonTrendCopyToConclusionSingle = new Elegant.Ui.Button();
            this.menuButtonTrendExport = new Elegant.Ui.Button();
            this.separatorTrendExport = new Elegant.Ui.Separator();
            this.menuButtonTrendCalcProperties = new Elegant.Ui.Button();
            this.separatorDashboardTitle = new Elegant.Ui.Separator();
            this.menuButtonTrendRecalculateAll = new Elegant.Ui.Button();
            this.menuButtonTrendCopyToConclusionAll = new Elegant.Ui.Button();
            this.separatorTrendsG_PanelsTitle = new Elegant.Ui.Separator();
            this.separatorG_Bottom = new Elegant.Ui.Separator();
            this.separatorProcViewModes = new Elegant.Ui.Separator();
            this.separatorPAModes = new Elegant.Ui.Separator();
            this.separatorNormalize = new Elegant.Ui.Separator();
            this.separatorRelation = new Elegant.Ui.Separator();
            this.toggleButtonMenuProcCopyToClipboard = new Elegant.Ui.Button();
            this.toggleButtonMenuProcCopyToConclusion = new Elegant.Ui.Button();
            this.separatorCopyTo = new Elegant.Ui.Separator();
            this.separatorRecalc = new Elegant.Ui.Separator();
            this.toggleButtonMenuProcFitToPage = new Elegant.Ui.Button();
            this.menuProcessing = new Elegant.Ui.ContextMenu(this.components);
            this.toggleButtonMenuProcViewCharts = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcViewTables = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcViewMaps = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcViewLigaMaps = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcPower = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcAmp = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcSqrtAmp = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcIndZero = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcIndExtr = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcNormalize = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcAsymmetry = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcRelation = new Elegant.Ui.ToggleButton();
            this.toggleButtonMenuProcRecalculate = new Elegant.Ui.Button();
            this.separatorMediaRecord = new Elegant.Ui.Separator();
            this.separatorMediaPlay = new Elegant.Ui.Separator();
            this.menuButtonLocateTrackStart = new Elegant.Ui.Button();
            this.menuButtonRefresh = new Elegant.Ui.Button();
            this.separatorRefresh = new Elegant.Ui.Separator();
            this.menuButtonMediaProperties = new Elegant.Ui.Button();
            this.menubuttonMediaOptions = new Elegant.Ui.Button();
            this.menuVideo = new Elegant.Ui.ContextMenu(this.components);
            this.toggleButtonMediaRecord = new Elegant.Ui.ToggleButton();
            this.toggleButtonPlay = new Elegant.Ui.ToggleButton();
            this.toggleButtonAutoHidePanel = new Elegant.Ui.ToggleButton();
            this.separatorLock = new Elegant.Ui.Separator();
            this.menuBFBPresenter = new Elegant.Ui.ContextMenu(this.components);
            this.buttonBFBRestart = new Elegant.Ui.Button();
            this.buttonBFBFullScreen = new Elegant.Ui.ToggleButton();
            this.separator7 = new Elegant.Ui.Separator();
            this.buttonPresenterSettings = new Elegant.Ui.Button();
            this.separator8 = new Elegant.Ui.Separator();
            this.buttonScenarioSettings = new Elegant.Ui.Button();
            this.separator1 = new Elegant.Ui.Separator();
            this.menuDerMode = new Elegant.Ui.ContextMenu(this.components);
            this.toggleButtonDerModeDC = new Elegant.Ui.ToggleButton();
            this.toggleButtonDerModeImpedance = new Elegant.Ui.ToggleButton();
            this.separatorDerMenuMain = new Elegant.Ui.Separator();
            this.toggleButtonDerModeAmpMax = new Elegant.Ui.ToggleButton();
            this.toggleButtonDerModeAmpFactor = new Elegant.Ui.ToggleButton();
            this.toggleButtonDerModeDCFactor = new Elegant.Ui.ToggleButton();
            this.separatorDerMenuAmp = new Elegant.Ui.Separator();
            this.toggleButtonDerModeNoise50Amp = new Elegant.Ui.ToggleButton();
            this.toggleButtonDerModeNoise50Factor = new Elegant.Ui.ToggleButton();
            this.separatorDerMenuNoise50 = new Elegant.Ui.Separator();
            this.toggleButtonDerModeNoise60Amp = new Elegant.Ui.ToggleButton();
            this.toggleButtonDerModeNoise60Factor = new Elegant.Ui.ToggleButton();
            this.separatorDerMenuNoise60 = new Elegant.Ui.Separator();
            this.toggleButtonDerModePulse = new Elegant.Ui.ToggleButton();
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
            this.separator3 = new Elegant.Ui.Separator();
            this.separator4 = new Elegant.Ui.Separator();
            this.menuButtonTrendRebuildSingle = new Elegant.Ui.Button();
            this.menuDashboardTimeLine = new Elegant.Ui.ContextMenu(this.components);
            this.separatorTimeLineTitle = new Elegant.Ui.Separator();
            this.separatorTrendTimeLineParameters = new Elegant.Ui.Separator();
            this.buttonTrendT_AbsoluteTime = new Elegant.Ui.ToggleButton();
            this.buttonTrendT_TimeInfo = new Elegant.Ui.ToggleButton();
            this.separatorTrendsT_PanelsTitle = new Elegant.Ui.Separator();
            this.buttonTrendsT_TimeSwitch = new Elegant.Ui.ToggleButton();
            this.separatorT_Bottom = new Elegant.Ui.Separator();
            this.buttonTrendsT_BoardSwitch = new Elegant.Ui.ToggleButton();
            this.menuDashboardMaster = new Elegant.Ui.ContextMenu(this.components);
            this.separatorTrendMasterTitle = new Elegant.Ui.Separator();
            this.buttonMoveHere = new Elegant.Ui.Button();
            this.separatorTrendsM_PanelsTitle = new Elegant.Ui.Separator();
            this.buttonTrendsM_TimeSwitch = new Elegant.Ui.ToggleButton();
            this.separatorM_Bottom = new Elegant.Ui.Separator();
            this.buttonTrendsM_BoardSwitch = new Elegant.Ui.ToggleButton();
            this.button1 = new Elegant.Ui.Button();
            this.menuEEGComponents = new Elegant.Ui.ContextMenu(this.components);
            this.separatorComponentsTitle = new Elegant.Ui.Separator();
            this.buttonCopyScreen_Components = new Elegant.Ui.Button();
            this.buttonPrintScreen_Components = new Elegant.Ui.Button();
            ((System.ComponentModel.ISupportInitialize)(this.menuEEGView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuScrollModes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardTrends)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuProcessing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuVideo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuBFBPresenter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDerMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardTimeLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardMaster)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuEEGComponents)).BeginInit();
            this.SuspendLayout();
            // 
            // separatorOccurrenceTitle
            // 
            this.separatorOccurrenceTitle.Id = "73fbd86d-edd8-45ac-9cc0-5ab0fdf6f654";
            this.separatorOccurrenceTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorOccurrenceTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorOccurrenceTitle.Name = "separatorOccurrenceTitle";
            this.separatorOccurrenceTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorOccurrenceTitle.Size = new System.Drawing.Size(253, 26);
            this.separatorOccurrenceTitle.TabIndex = 73;
            this.separatorOccurrenceTitle.Text = "Occurrence";
            // 
            // toggleButtonOccurrenceActivate
            // 
            this.toggleButtonOccurrenceActivate.Id = "02eea4fd-c19e-454c-beff-a3dd518d4e04";
            this.toggleButtonOccurrenceActivate.Location = new System.Drawing.Point(2, 28);
            this.toggleButtonOccurrenceActivate.Name = "toggleButtonOccurrenceActivate";
            this.toggleButtonOccurrenceActivate.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonOccurrenceActivate.TabIndex = 71;
            this.toggleButtonOccurrenceActivate.Text = "_Activate";
            this.toggleButtonOccurrenceActivate.Click += new System.EventHandler(this.menuButtonOccurrenceActivate_Click);
            // 
            // buttonOccurrenceRemove
            // 
            this.buttonOccurrenceRemove.Id = "b93974b1-2305-47b8-a6c3-c38b361db69e";
            this.buttonOccurrenceRemove.Location = new System.Drawing.Point(2, 57);
            this.buttonOccurrenceRemove.Name = "buttonOccurrenceRemove";
            this.buttonOccurrenceRemove.Size = new System.Drawing.Size(253, 29);
            this.buttonOccurrenceRemove.TabIndex = 69;
            this.buttonOccurrenceRemove.Text = "_Remove";
            this.buttonOccurrenceRemove.Click += new System.EventHandler(this.menuButtonOccurrenceRemove_Click);
            // 
            // buttonOccurrenceRename
            // 
            this.buttonOccurrenceRename.Id = "0ad25c29-3c25-4c2e-8cc4-53d1335f13a9";
            this.buttonOccurrenceRename.Location = new System.Drawing.Point(2, 115);
            this.buttonOccurrenceRename.Name = "buttonOccurrenceRename";
            this.buttonOccurrenceRename.Size = new System.Drawing.Size(253, 29);
            this.buttonOccurrenceRename.TabIndex = 70;
            this.buttonOccurrenceRename.Text = "_Rename";
            this.buttonOccurrenceRename.Click += new System.EventHandler(this.menuButtonOccurrenceRename_Click);
            // 
            // buttonOccurrenceSplit
            // 
            this.buttonOccurrenceSplit.Id = "0ad25c29-3c25-5c2e-8cc4-53d1335f63a9";
            this.buttonOccurrenceSplit.Location = new System.Drawing.Point(2, 86);
            this.buttonOccurrenceSplit.Name = "buttonOccurrenceSplit";
            this.buttonOccurrenceSplit.Size = new System.Drawing.Size(253, 29);
            this.buttonOccurrenceSplit.TabIndex = 70;
            this.buttonOccurrenceSplit.Text = "_Split";
            this.buttonOccurrenceSplit.Click += new System.EventHandler(this.menuButtonOccurrenceSplit_Click);
            // 
            // buttonMarkAsArtifact
            // 
            this.buttonMarkAsArtifact.Id = "235486d4-a602-4b61-bcac-82f35ca1b076";
            this.buttonMarkAsArtifact.Location = new System.Drawing.Point(2, 144);
            this.buttonMarkAsArtifact.Name = "buttonMarkAsArtifact";
            this.buttonMarkAsArtifact.Size = new System.Drawing.Size(253, 29);
            this.buttonMarkAsArtifact.TabIndex = 77;
            this.buttonMarkAsArtifact.Text = "_Mark As Artifact";
            // 
            // buttonMarkAsEpoch
            // 
            this.buttonMarkAsEpoch.Id = "0a8b6444-69e2-42cf-9c4e-b15d0135f0c4";
            this.buttonMarkAsEpoch.Location = new System.Drawing.Point(2, 173);
            this.buttonMarkAsEpoch.Name = "buttonMarkAsEpoch";
            this.buttonMarkAsEpoch.Size = new System.Drawing.Size(253, 29);
            this.buttonMarkAsEpoch.TabIndex = 78;
            this.buttonMarkAsEpoch.Text = "_Mark As Epoch";
            // 
            // separatorSelected
            // 
            this.separatorSelected.Id = "01a558de-d575-4e8a-a525-3f649954bc35";
            this.separatorSelected.Location = new System.Drawing.Point(2, 260);
            this.separatorSelected.Name = "separatorSelected";
            this.separatorSelected.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorSelected.Size = new System.Drawing.Size(253, 7);
            this.separatorSelected.TabIndex = 87;
            this.separatorSelected.Text = "separator1";
            // 
            // buttonSelected
            // 
            this.buttonSelected.Id = "10cd891d-026b-4943-b4d9-556103330d18";
            this.buttonSelected.Location = new System.Drawing.Point(2, 267);
            this.buttonSelected.Name = "buttonSelected";
            this.buttonSelected.Size = new System.Drawing.Size(253, 29);
            this.buttonSelected.TabIndex = 86;
            this.buttonSelected.Text = "_Selected";
            this.buttonSelected.Click += new System.EventHandler(this.menuButtonSelected_Click);
            // 
            // separatorOccurrence
            // 
            this.separatorOccurrence.Id = "53a03af1-fe1f-4cd4-be63-2d99c25a996b";
            this.separatorOccurrence.Location = new System.Drawing.Point(2, 296);
            this.separatorOccurrence.Name = "separatorOccurrence";
            this.separatorOccurrence.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorOccurrence.Size = new System.Drawing.Size(253, 7);
            this.separatorOccurrence.TabIndex = 72;
            this.separatorOccurrence.Text = "separator1";
            // 
            // buttonMarkersOff
            // 
            this.buttonMarkersOff.Id = "42542833-e3fa-4319-b2b5-a8ef37d0b652";
            this.buttonMarkersOff.Location = new System.Drawing.Point(2, 303);
            this.buttonMarkersOff.Name = "buttonMarkersOff";
            this.buttonMarkersOff.Size = new System.Drawing.Size(253, 29);
            this.buttonMarkersOff.TabIndex = 76;
            this.buttonMarkersOff.Text = "_Markers Off";
            this.buttonMarkersOff.Click += new System.EventHandler(this.menuButtonMarkersOff_Click);
            // 
            // separatorCopy
            // 
            this.separatorCopy.Id = "c48da4bf-461b-4a84-9d49-3577c19d4003";
            this.separatorCopy.Location = new System.Drawing.Point(2, 390);
            this.separatorCopy.Name = "separatorCopy";
            this.separatorCopy.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorCopy.Size = new System.Drawing.Size(253, 7);
            this.separatorCopy.TabIndex = 83;
            this.separatorCopy.Text = "separator1";
            // 
            // buttonArtifactSwitch
            // 
            this.buttonArtifactSwitch.Id = "a9e9f881-f518-4093-aa06-b91b2d5cdeeb";
            this.buttonArtifactSwitch.Location = new System.Drawing.Point(2, 397);
            this.buttonArtifactSwitch.Name = "buttonArtifactSwitch";
            this.buttonArtifactSwitch.Size = new System.Drawing.Size(253, 29);
            this.buttonArtifactSwitch.TabIndex = 75;
            this.buttonArtifactSwitch.Text = "_Switch";
            this.buttonArtifactSwitch.Click += new System.EventHandler(this.menuButtonArtifactSwitch_Click);
            // 
            // separatorEEGTitle
            // 
            this.separatorEEGTitle.Id = "d96e5f0d-8d87-46f8-815c-3013f4ece997";
            this.separatorEEGTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorEEGTitle.Location = new System.Drawing.Point(2, 426);
            this.separatorEEGTitle.Name = "separatorEEGTitle";
            this.separatorEEGTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorEEGTitle.Size = new System.Drawing.Size(253, 26);
            this.separatorEEGTitle.TabIndex = 74;
            this.separatorEEGTitle.Text = "EEG";
            // 
            // separatorInput
            // 
            this.separatorInput.Id = "f881cb18-142f-48d1-8fb1-ac4f8e4b8d12";
            this.separatorInput.Location = new System.Drawing.Point(2, 539);
            this.separatorInput.Name = "separatorInput";
            this.separatorInput.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorInput.Size = new System.Drawing.Size(253, 7);
            this.separatorInput.TabIndex = 68;
            this.separatorInput.Text = "separator8";
            // 
            // separatorMouseActions
            // 
            this.separatorMouseActions.Id = "38412b05-e844-432a-850c-9128a2b231af";
            this.separatorMouseActions.Location = new System.Drawing.Point(2, 633);
            this.separatorMouseActions.Name = "separatorMouseActions";
            this.separatorMouseActions.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorMouseActions.Size = new System.Drawing.Size(253, 7);
            this.separatorMouseActions.TabIndex = 63;
            this.separatorMouseActions.Text = "separator4";
            // 
            // buttonCreateCommentLabel
            // 
            this.buttonCreateCommentLabel.Id = "10cd8ad6-2769-48b7-bab9-6d4166dc4046";
            this.buttonCreateCommentLabel.Location = new System.Drawing.Point(2, 676);
            this.buttonCreateCommentLabel.Name = "buttonCreateCommentLabel";
            this.buttonCreateCommentLabel.Size = new System.Drawing.Size(253, 29);
            this.buttonCreateCommentLabel.TabIndex = 82;
            this.buttonCreateCommentLabel.Text = "_Create Comment Label";
            this.buttonCreateCommentLabel.Click += new System.EventHandler(this.menuButtonCreateLabel_Click);
            // 
            // buttonCreateDefaultLabel
            // 
            this.buttonCreateDefaultLabel.Id = "89b38e37-150d-444a-8ed1-af5982ad556b";
            this.buttonCreateDefaultLabel.Location = new System.Drawing.Point(2, 705);
            this.buttonCreateDefaultLabel.Name = "buttonCreateDefaultLabel";
            this.buttonCreateDefaultLabel.Size = new System.Drawing.Size(253, 29);
            this.buttonCreateDefaultLabel.TabIndex = 88;
            this.buttonCreateDefaultLabel.Text = "_Create Default Label";
            // 
            // buttonFindMarkers
            // 
            this.buttonFindMarkers.Id = "fe250805-4e8b-4f2f-a4ef-71f537667234";
            this.buttonFindMarkers.Location = new System.Drawing.Point(2, 763);
            this.buttonFindMarkers.Name = "buttonFindMarkers";
            this.buttonFindMarkers.Size = new System.Drawing.Size(253, 29);
            this.buttonFindMarkers.TabIndex = 67;
            this.buttonFindMarkers.Text = "_Find markers";
            // 
            // buttonAllArtifactSwitch
            // 
            this.buttonAllArtifactSwitch.Id = "5b6033ff-6535-4457-afe7-240f2beed8d0";
            this.buttonAllArtifactSwitch.Location = new System.Drawing.Point(2, 792);
            this.buttonAllArtifactSwitch.Name = "buttonAllArtifactSwitch";
            this.buttonAllArtifactSwitch.Size = new System.Drawing.Size(253, 29);
            this.buttonAllArtifactSwitch.TabIndex = 84;
            this.buttonAllArtifactSwitch.Text = "_Show|Hide Artifacts";
            this.buttonAllArtifactSwitch.Click += new System.EventHandler(this.menuButtonAllArtifactSwitch_Click);
            // 
            // separatorCopyScreen
            // 
            this.separatorCopyScreen.Id = "cb08b90f-4d70-4dff-b59f-6784ba6abacf";
            this.separatorCopyScreen.Location = new System.Drawing.Point(2, 821);
            this.separatorCopyScreen.Name = "separatorCopyScreen";
            this.separatorCopyScreen.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorCopyScreen.Size = new System.Drawing.Size(253, 7);
            this.separatorCopyScreen.TabIndex = 85;
            this.separatorCopyScreen.Text = "separator1";
            // 
            // separator5
            // 
            this.separator5.Id = "849c4842-bb33-47e8-add7-8b2821662874";
            this.separator5.Location = new System.Drawing.Point(2, 886);
            this.separator5.Name = "separator5";
            this.separator5.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator5.Size = new System.Drawing.Size(253, 7);
            this.separator5.TabIndex = 64;
            this.separator5.Text = "separator5";
            // 
            // buttonCaseInformation
            // 
            this.buttonCaseInformation.Id = "3295f4e7-33c9-415f-8cb4-7e729861a574";
            this.buttonCaseInformation.Location = new System.Drawing.Point(2, 893);
            this.buttonCaseInformation.Name = "buttonCaseInformation";
            this.buttonCaseInformation.Size = new System.Drawing.Size(253, 29);
            this.buttonCaseInformation.TabIndex = 65;
            this.buttonCaseInformation.Text = "_Case Info";
            // 
            // buttonEEGAppearanceOptions
            // 
            this.buttonEEGAppearanceOptions.Id = "5a3eed7a-3d63-41fd-a396-127a12040aa2";
            this.buttonEEGAppearanceOptions.Location = new System.Drawing.Point(2, 922);
            this.buttonEEGAppearanceOptions.Name = "buttonEEGAppearanceOptions";
            this.buttonEEGAppearanceOptions.Size = new System.Drawing.Size(253, 29);
            this.buttonEEGAppearanceOptions.TabIndex = 66;
            this.buttonEEGAppearanceOptions.Text = "_Properties";
            this.buttonEEGAppearanceOptions.Click += new System.EventHandler(this.menuButtonApplicationOptions_Click);
            // 
            // menuEEGView
            // 
            this.menuEEGView.AllowShadow = false;
            this.menuEEGView.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorOccurrenceTitle,
            this.toggleButtonOccurrenceActivate,
            this.buttonOccurrenceRemove,
            this.buttonOccurrenceSplit,
            this.buttonOccurrenceRename,
            this.buttonMarkAsArtifact,
            this.buttonMarkAsEpoch,
            this.dropDownConvertToLabel,
            this.buttonCreateRPeakCluster,
            this.separatorSelected,
            this.buttonSelected,
            this.separatorOccurrence,
            this.buttonMarkersOff,
            this.buttonCopyMarkers,
            this.buttonCopyConclusion,
            this.separatorCopy,
            this.buttonArtifactSwitch,
            this.separatorEEGTitle,
            this.toggleButtonMonitor,
            this.toggleButtonRecord,
            this.buttonStop,
            this.separatorInput,
            this.toggleButtonMeasureScan,
            this.toggleButtonMeasureChannel,
            this.toggleButtonMeasureComb,
            this.separatorMouseActions,
            this.toggleButtonTelescope,
            this.separatorTelescope,
            this.buttonCreateCommentLabel,
            this.buttonCreateDefaultLabel,
            this.buttonCreateSpikeCluster,
            this.buttonFindMarkers,
            this.buttonAllArtifactSwitch,
            this.separatorCopyScreen,
            this.buttonCopyScreen,
            this.buttonPrintScreen,
            this.separator5,
            this.buttonCaseInformation,
            this.buttonEEGAppearanceOptions});
            this.menuEEGView.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuEEGView.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuEEGView.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuEEGView.Size = new System.Drawing.Size(100, 100);
            // 
            // dropDownConvertToLabel
            // 
            this.dropDownConvertToLabel.Id = "97b8a474-5afd-4823-9363-db393eec8994";
            this.dropDownConvertToLabel.Location = new System.Drawing.Point(2, 202);
            this.dropDownConvertToLabel.Name = "dropDownConvertToLabel";
            this.dropDownConvertToLabel.Size = new System.Drawing.Size(253, 29);
            this.dropDownConvertToLabel.TabIndex = 98;
            this.dropDownConvertToLabel.Text = "_Convert To Label";
            this.dropDownConvertToLabel.TogglePopupByClickWhenOpen = false;
            this.dropDownConvertToLabel.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownConvertToLabel_IsPopupOpenChanging);
            // 
            // buttonCreateRPeakCluster
            // 
            this.buttonCreateRPeakCluster.Id = "d3ff206d-2221-4db6-b2b9-f2279b4f703c";
            this.buttonCreateRPeakCluster.Location = new System.Drawing.Point(2, 231);
            this.buttonCreateRPeakCluster.Name = "buttonCreateRPeakCluster";
            this.buttonCreateRPeakCluster.Size = new System.Drawing.Size(253, 29);
            this.buttonCreateRPeakCluster.TabIndex = 92;
            this.buttonCreateRPeakCluster.Text = "_Create R-Peak cluster";
            this.buttonCreateRPeakCluster.Click += new System.EventHandler(this.buttonCreateRPeakCluster_Click);
            // 
            // buttonCopyMarkers
            // 
            this.buttonCopyMarkers.Id = "6bc6f7ec-d30a-4f43-ab65-68a1b491b88c";
            this.buttonCopyMarkers.Location = new System.Drawing.Point(2, 332);
            this.buttonCopyMarkers.Name = "buttonCopyMarkers";
            this.buttonCopyMarkers.Size = new System.Drawing.Size(253, 29);
            this.buttonCopyMarkers.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyToClipboard_16)});
            this.buttonCopyMarkers.TabIndex = 80;
            this.buttonCopyMarkers.Text = "_Copy To Clipboard";
            // 
            // buttonCopyConclusion
            // 
            this.buttonCopyConclusion.Id = "1d9b2509-4f65-4440-86fe-21ffe003a554";
            this.buttonCopyConclusion.Location = new System.Drawing.Point(2, 361);
            this.buttonCopyConclusion.Name = "buttonCopyConclusion";
            this.buttonCopyConclusion.Size = new System.Drawing.Size(253, 29);
            this.buttonCopyConclusion.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyToConclusion_16)});
            this.buttonCopyConclusion.TabIndex = 81;
            this.buttonCopyConclusion.Text = "_Copy To Conclusion";
            // 
            // toggleButtonMonitor
            // 
            this.toggleButtonMonitor.Id = "5492b899-4682-4f06-94a3-4add628bb271";
            this.toggleButtonMonitor.Location = new System.Drawing.Point(2, 452);
            this.toggleButtonMonitor.Name = "toggleButtonMonitor";
            this.toggleButtonMonitor.RadioGroupName = "gr1";
            this.toggleButtonMonitor.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonMonitor.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Monitor_16)});
            this.toggleButtonMonitor.TabIndex = 60;
            this.toggleButtonMonitor.Text = "_Input";
            // 
            // toggleButtonRecord
            // 
            this.toggleButtonRecord.Id = "ba280556-847f-4b7c-9a6c-a53496fc1801";
            this.toggleButtonRecord.Location = new System.Drawing.Point(2, 481);
            this.toggleButtonRecord.Name = "toggleButtonRecord";
            this.toggleButtonRecord.RadioGroupName = "gr1";
            this.toggleButtonRecord.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonRecord.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Record_16)});
            this.toggleButtonRecord.TabIndex = 61;
            this.toggleButtonRecord.Text = "_Record";
            // 
            // buttonStop
            // 
            this.buttonStop.Id = "c7275400-5fea-4810-a10b-50e356f0cbbd";
            this.buttonStop.Location = new System.Drawing.Point(2, 510);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(253, 29);
            this.buttonStop.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Stop_16)});
            this.buttonStop.TabIndex = 62;
            this.buttonStop.Text = "_Stop";
            // 
            // toggleButtonMeasureScan
            // 
            this.toggleButtonMeasureScan.Id = "4f6f8f80-60a0-41d5-a812-e54043353d6c";
            this.toggleButtonMeasureScan.Location = new System.Drawing.Point(2, 546);
            this.toggleButtonMeasureScan.Name = "toggleButtonMeasureScan";
            this.toggleButtonMeasureScan.RadioGroupName = "gr2";
            this.toggleButtonMeasureScan.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonMeasureScan.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ToolMouse_16)});
            this.toggleButtonMeasureScan.TabIndex = 57;
            this.toggleButtonMeasureScan.Text = "_Hilight";
            // 
            // toggleButtonMeasureChannel
            // 
            this.toggleButtonMeasureChannel.Id = "60fb8424-3082-4174-81dd-9bb6e0c844e5";
            this.toggleButtonMeasureChannel.Location = new System.Drawing.Point(2, 575);
            this.toggleButtonMeasureChannel.Name = "toggleButtonMeasureChannel";
            this.toggleButtonMeasureChannel.RadioGroupName = "gr2";
            this.toggleButtonMeasureChannel.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonMeasureChannel.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ToolZoom_16)});
            this.toggleButtonMeasureChannel.TabIndex = 58;
            this.toggleButtonMeasureChannel.Text = "_Zoom";
            // 
            // toggleButtonMeasureComb
            // 
            this.toggleButtonMeasureComb.Id = "a2791644-5db1-4bca-8559-4ee9ca1e1f0d";
            this.toggleButtonMeasureComb.Location = new System.Drawing.Point(2, 604);
            this.toggleButtonMeasureComb.Name = "toggleButtonMeasureComb";
            this.toggleButtonMeasureComb.RadioGroupName = "gr2";
            this.toggleButtonMeasureComb.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonMeasureComb.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ToolManual_16)});
            this.toggleButtonMeasureComb.TabIndex = 59;
            this.toggleButtonMeasureComb.Text = "__Manual";
            this.toggleButtonMeasureComb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toggleButtonTelescope
            // 
            this.toggleButtonTelescope.Id = "c064599e-2e3e-41bc-98af-614e0fd1431c";
            this.toggleButtonTelescope.Location = new System.Drawing.Point(2, 640);
            this.toggleButtonTelescope.Name = "toggleButtonTelescope";
            this.toggleButtonTelescope.Size = new System.Drawing.Size(253, 29);
            this.toggleButtonTelescope.TabIndex = 94;
            this.toggleButtonTelescope.Text = "_Telescope Mode";
            this.toggleButtonTelescope.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // separatorTelescope
            // 
            this.separatorTelescope.Id = "4a5625d0-b5bb-4af9-a72c-f01515a12488";
            this.separatorTelescope.Location = new System.Drawing.Point(2, 669);
            this.separatorTelescope.Name = "separatorTelescope";
            this.separatorTelescope.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTelescope.Size = new System.Drawing.Size(253, 7);
            this.separatorTelescope.TabIndex = 96;
            this.separatorTelescope.Text = "separator6";
            // 
            // buttonCreateSpikeCluster
            // 
            this.buttonCreateSpikeCluster.Id = "1b365ae0-997c-400e-ac73-4768b9ac611e";
            this.buttonCreateSpikeCluster.Location = new System.Drawing.Point(2, 734);
            this.buttonCreateSpikeCluster.Name = "buttonCreateSpikeCluster";
            this.buttonCreateSpikeCluster.Size = new System.Drawing.Size(253, 29);
            this.buttonCreateSpikeCluster.TabIndex = 91;
            this.buttonCreateSpikeCluster.Text = "_Create Spike cluster";
            this.buttonCreateSpikeCluster.Click += new System.EventHandler(this.buttonCreateSpikeCluster_Click);
            // 
            // buttonCopyScreen
            // 
            this.buttonCopyScreen.Id = "17a3456d-bff1-4d70-9d82-be59e6ca6093";
            this.buttonCopyScreen.Location = new System.Drawing.Point(2, 828);
            this.buttonCopyScreen.Name = "buttonCopyScreen";
            this.buttonCopyScreen.Size = new System.Drawing.Size(253, 29);
            this.buttonCopyScreen.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyScreenToClipboard_16)});
            this.buttonCopyScreen.TabIndex = 79;
            this.buttonCopyScreen.Text = "_Copy Screen To Clipboard";
            // 
            // buttonPrintScreen
            // 
            this.buttonPrintScreen.Id = "f662d55b-bf9f-4db0-8d4d-fe74cd50c06f";
            this.buttonPrintScreen.Location = new System.Drawing.Point(2, 857);
            this.buttonPrintScreen.Name = "buttonPrintScreen";
            this.buttonPrintScreen.Size = new System.Drawing.Size(253, 29);
            this.buttonPrintScreen.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.PrintScreen_16)});
            this.buttonPrintScreen.TabIndex = 89;
            this.buttonPrintScreen.Text = "_Print Screen";
            // 
            // separatorMenuScrollMoveBy
            // 
            this.separatorMenuScrollMoveBy.Id = "58914ed1-0145-4e37-bdc0-e63448199999";
            this.separatorMenuScrollMoveBy.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorMenuScrollMoveBy.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorMenuScrollMoveBy.Location = new System.Drawing.Point(2, 2);
            this.separatorMenuScrollMoveBy.Name = "separatorMenuScrollMoveBy";
            this.separatorMenuScrollMoveBy.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorMenuScrollMoveBy.Size = new System.Drawing.Size(288, 26);
            this.separatorMenuScrollMoveBy.TabIndex = 39;
            this.separatorMenuScrollMoveBy.Text = "_MoveBy";
            // 
            // separatorScrollMenuEx
            // 
            this.separatorScrollMenuEx.Id = "4040c4fa-0fb0-4d57-85ce-c64e9f078a16";
            this.separatorScrollMenuEx.Location = new System.Drawing.Point(2, 289);
            this.separatorScrollMenuEx.Name = "separatorScrollMenuEx";
            this.separatorScrollMenuEx.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorScrollMenuEx.Size = new System.Drawing.Size(288, 7);
            this.separatorScrollMenuEx.TabIndex = 41;
            this.separatorScrollMenuEx.Text = "separator1";
            // 
            // toggleButtonMenuScrollOccurrences
            // 
            this.toggleButtonMenuScrollOccurrences.Id = "fcebfa9a-568f-43b4-824c-14699d7e3281";
            this.toggleButtonMenuScrollOccurrences.Location = new System.Drawing.Point(2, 296);
            this.toggleButtonMenuScrollOccurrences.Name = "toggleButtonMenuScrollOccurrences";
            this.toggleButtonMenuScrollOccurrences.RadioGroupName = "radioGroup";
            this.toggleButtonMenuScrollOccurrences.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollOccurrences.TabIndex = 27;
            this.toggleButtonMenuScrollOccurrences.Text = "_Occurrences";
            this.toggleButtonMenuScrollOccurrences.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollErrors
            // 
            this.toggleButtonMenuScrollErrors.Id = "ebf08956-9cbe-4e53-a061-87f70e0c1a80";
            this.toggleButtonMenuScrollErrors.Location = new System.Drawing.Point(2, 325);
            this.toggleButtonMenuScrollErrors.Name = "toggleButtonMenuScrollErrors";
            this.toggleButtonMenuScrollErrors.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollErrors.TabIndex = 42;
            this.toggleButtonMenuScrollErrors.Text = "_Errors";
            this.toggleButtonMenuScrollErrors.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollMedia
            // 
            this.toggleButtonMenuScrollMedia.Id = "b0f26014-cbb3-467d-8c42-7ec78faab21f";
            this.toggleButtonMenuScrollMedia.Location = new System.Drawing.Point(2, 354);
            this.toggleButtonMenuScrollMedia.Name = "toggleButtonMenuScrollMedia";
            this.toggleButtonMenuScrollMedia.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollMedia.TabIndex = 43;
            this.toggleButtonMenuScrollMedia.Text = "_Media Edges";
            this.toggleButtonMenuScrollMedia.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // separatorScrollMenuEx2
            // 
            this.separatorScrollMenuEx2.Id = "d68beeba-211b-4660-992b-c2b2ef9b6399";
            this.separatorScrollMenuEx2.Location = new System.Drawing.Point(2, 383);
            this.separatorScrollMenuEx2.Name = "separatorScrollMenuEx2";
            this.separatorScrollMenuEx2.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorScrollMenuEx2.Size = new System.Drawing.Size(288, 7);
            this.separatorScrollMenuEx2.TabIndex = 32;
            this.separatorScrollMenuEx2.Text = "separator3";
            // 
            // separatorMenuScrollScrollMode
            // 
            this.separatorMenuScrollScrollMode.Id = "4a0f68b8-661a-4942-b8d7-5d48e708c625";
            this.separatorMenuScrollScrollMode.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorMenuScrollScrollMode.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorMenuScrollScrollMode.Location = new System.Drawing.Point(2, 477);
            this.separatorMenuScrollScrollMode.Name = "separatorMenuScrollScrollMode";
            this.separatorMenuScrollScrollMode.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorMenuScrollScrollMode.Size = new System.Drawing.Size(288, 26);
            this.separatorMenuScrollScrollMode.TabIndex = 40;
            this.separatorMenuScrollScrollMode.Text = "_ScrollMode";
            // 
            // menuScrollModes
            // 
            this.menuScrollModes.AllowShadow = false;
            this.menuScrollModes.HideByClickingOnParentControl = true;
            this.menuScrollModes.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorMenuScrollMoveBy,
            this.toggleButtonMenuScrollProbes,
            this.toggleButtonMenuScrollUserLabels,
            this.toggleButtonMenuScrollEpoches,
            this.toggleButtonMenuScrollArtifacts,
            this.toggleButtonMenuScrollSpikes,
            this.toggleButtonMenuScrollStimLabels,
            this.toggleButtonMenuScrollUserEvents,
            this.toggleButtonMenuScrollSleepStages,
            this.toggleButtonMenuScrollNoSleepStages,
            this.separatorScrollMenuEx,
            this.toggleButtonMenuScrollOccurrences,
            this.toggleButtonMenuScrollErrors,
            this.toggleButtonMenuScrollMedia,
            this.separatorScrollMenuEx2,
            this.toggleButtonMenuScrollSeconds,
            this.toggleButtonMenuScrollScreens,
            this.toggleButtonMenuScrollDelta,
            this.separatorMenuScrollScrollMode,
            this.toggleButtonMenuScrollFast,
            this.toggleButtonMenuScrollMax});
            this.menuScrollModes.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuScrollModes.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuScrollModes.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuScrollModes.Size = new System.Drawing.Size(0, 0);
            this.menuScrollModes.Showing += new System.EventHandler(this.menuForScrollBar_Showing);
            // 
            // toggleButtonMenuScrollProbes
            // 
            this.toggleButtonMenuScrollProbes.Id = "696efb6f-0941-40e6-ae2d-23861c3908f8";
            this.toggleButtonMenuScrollProbes.Location = new System.Drawing.Point(2, 28);
            this.toggleButtonMenuScrollProbes.Name = "toggleButtonMenuScrollProbes";
            this.toggleButtonMenuScrollProbes.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollProbes.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Probe)});
            this.toggleButtonMenuScrollProbes.TabIndex = 35;
            this.toggleButtonMenuScrollProbes.Text = "_Toggle Probes";
            this.toggleButtonMenuScrollProbes.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollUserLabels
            // 
            this.toggleButtonMenuScrollUserLabels.Id = "7f12664d-3d69-47dd-b851-07205186e4f4";
            this.toggleButtonMenuScrollUserLabels.Location = new System.Drawing.Point(2, 57);
            this.toggleButtonMenuScrollUserLabels.Name = "toggleButtonMenuScrollUserLabels";
            this.toggleButtonMenuScrollUserLabels.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollUserLabels.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Label)});
            this.toggleButtonMenuScrollUserLabels.TabIndex = 37;
            this.toggleButtonMenuScrollUserLabels.Text = "_Toggle User Labels";
            this.toggleButtonMenuScrollUserLabels.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollEpoches
            // 
            this.toggleButtonMenuScrollEpoches.Id = "323ec22f-2339-4f6d-a7a0-de1b399caa0b";
            this.toggleButtonMenuScrollEpoches.Location = new System.Drawing.Point(2, 86);
            this.toggleButtonMenuScrollEpoches.Name = "toggleButtonMenuScrollEpoches";
            this.toggleButtonMenuScrollEpoches.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollEpoches.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Epoch)});
            this.toggleButtonMenuScrollEpoches.TabIndex = 33;
            this.toggleButtonMenuScrollEpoches.Text = "_Toggle Epochs";
            this.toggleButtonMenuScrollEpoches.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollArtifacts
            // 
            this.toggleButtonMenuScrollArtifacts.Id = "8b38490a-0546-4c3f-83a0-c452351f0eaf";
            this.toggleButtonMenuScrollArtifacts.Location = new System.Drawing.Point(2, 115);
            this.toggleButtonMenuScrollArtifacts.Name = "toggleButtonMenuScrollArtifacts";
            this.toggleButtonMenuScrollArtifacts.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollArtifacts.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Artefact)});
            this.toggleButtonMenuScrollArtifacts.TabIndex = 34;
            this.toggleButtonMenuScrollArtifacts.Text = "_Toggle Artifacts";
            this.toggleButtonMenuScrollArtifacts.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollSpikes
            // 
            this.toggleButtonMenuScrollSpikes.Id = "6c081b1e-c7ef-4765-b9aa-ca6b99b2ad61";
            this.toggleButtonMenuScrollSpikes.Location = new System.Drawing.Point(2, 144);
            this.toggleButtonMenuScrollSpikes.Name = "toggleButtonMenuScrollSpikes";
            this.toggleButtonMenuScrollSpikes.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollSpikes.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_Spikes)});
            this.toggleButtonMenuScrollSpikes.TabIndex = 46;
            this.toggleButtonMenuScrollSpikes.Text = "_Toggle Spikes";
            this.toggleButtonMenuScrollSpikes.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollStimLabels
            // 
            this.toggleButtonMenuScrollStimLabels.Id = "37c1ee06-6549-46d2-9c49-cb25c1f6df92";
            this.toggleButtonMenuScrollStimLabels.Location = new System.Drawing.Point(2, 173);
            this.toggleButtonMenuScrollStimLabels.Name = "toggleButtonMenuScrollStimLabels";
            this.toggleButtonMenuScrollStimLabels.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollStimLabels.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_PhotoStim)});
            this.toggleButtonMenuScrollStimLabels.TabIndex = 38;
            this.toggleButtonMenuScrollStimLabels.Text = "_Toggle Stim Labels";
            this.toggleButtonMenuScrollStimLabels.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollUserEvents
            // 
            this.toggleButtonMenuScrollUserEvents.Id = "74d276be-f525-4714-b732-fbb895c8f717";
            this.toggleButtonMenuScrollUserEvents.Location = new System.Drawing.Point(2, 202);
            this.toggleButtonMenuScrollUserEvents.Name = "toggleButtonMenuScrollUserEvents";
            this.toggleButtonMenuScrollUserEvents.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollUserEvents.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_ExtEvent)});
            this.toggleButtonMenuScrollUserEvents.TabIndex = 44;
            this.toggleButtonMenuScrollUserEvents.Text = "_Toggle External Events";
            this.toggleButtonMenuScrollUserEvents.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollSleepStages
            // 
            this.toggleButtonMenuScrollSleepStages.Id = "83bd9ffc-c7c7-4e54-818c-b015bc60f53a";
            this.toggleButtonMenuScrollSleepStages.Location = new System.Drawing.Point(2, 231);
            this.toggleButtonMenuScrollSleepStages.Name = "toggleButtonMenuScrollSleepStages";
            this.toggleButtonMenuScrollSleepStages.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollSleepStages.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_SleepStage)});
            this.toggleButtonMenuScrollSleepStages.TabIndex = 48;
            this.toggleButtonMenuScrollSleepStages.Text = "_Toggle Sleep Stages";
            this.toggleButtonMenuScrollSleepStages.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollNoSleepStages
            // 
            this.toggleButtonMenuScrollNoSleepStages.Id = "38af2ba1-12df-447c-88ce-ddcc26c94557";
            this.toggleButtonMenuScrollNoSleepStages.Location = new System.Drawing.Point(2, 260);
            this.toggleButtonMenuScrollNoSleepStages.Name = "toggleButtonMenuScrollNoSleepStages";
            this.toggleButtonMenuScrollNoSleepStages.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollNoSleepStages.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.EventType_SleepStage)});
            this.toggleButtonMenuScrollNoSleepStages.TabIndex = 50;
            this.toggleButtonMenuScrollNoSleepStages.Text = "_Toggle Unmarked Sleep Stages";
            // 
            // toggleButtonMenuScrollSeconds
            // 
            this.toggleButtonMenuScrollSeconds.Id = "b6633349-28f9-46ee-8e3b-6143e37339d2";
            this.toggleButtonMenuScrollSeconds.Location = new System.Drawing.Point(2, 390);
            this.toggleButtonMenuScrollSeconds.Name = "toggleButtonMenuScrollSeconds";
            this.toggleButtonMenuScrollSeconds.RadioGroupName = "radioGroup";
            this.toggleButtonMenuScrollSeconds.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollSeconds.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.MoveBySecond_1s_16)});
            this.toggleButtonMenuScrollSeconds.TabIndex = 28;
            this.toggleButtonMenuScrollSeconds.Text = "_Toggle Seconds";
            this.toggleButtonMenuScrollSeconds.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollScreens
            // 
            this.toggleButtonMenuScrollScreens.Id = "e1f97f41-05d4-4d8f-a3ee-e9aa0763d705";
            this.toggleButtonMenuScrollScreens.Location = new System.Drawing.Point(2, 419);
            this.toggleButtonMenuScrollScreens.Name = "toggleButtonMenuScrollScreens";
            this.toggleButtonMenuScrollScreens.RadioGroupName = "radioGroup";
            this.toggleButtonMenuScrollScreens.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollScreens.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.MoveByPage_16)});
            this.toggleButtonMenuScrollScreens.TabIndex = 29;
            this.toggleButtonMenuScrollScreens.Text = "_Toggle Screens";
            this.toggleButtonMenuScrollScreens.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollDelta
            // 
            this.toggleButtonMenuScrollDelta.Id = "0a2eda67-41c7-4061-b2a5-202a21760ff3";
            this.toggleButtonMenuScrollDelta.Location = new System.Drawing.Point(2, 448);
            this.toggleButtonMenuScrollDelta.Name = "toggleButtonMenuScrollDelta";
            this.toggleButtonMenuScrollDelta.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollDelta.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.MoveByDelta_16)});
            this.toggleButtonMenuScrollDelta.TabIndex = 36;
            this.toggleButtonMenuScrollDelta.Text = "_Toggle Delta";
            this.toggleButtonMenuScrollDelta.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollFast
            // 
            this.toggleButtonMenuScrollFast.Id = "ef3c4944-4b5f-448c-bf63-c6488536225c";
            this.toggleButtonMenuScrollFast.Location = new System.Drawing.Point(2, 503);
            this.toggleButtonMenuScrollFast.Name = "toggleButtonMenuScrollFast";
            this.toggleButtonMenuScrollFast.RadioGroupName = "radioGroup";
            this.toggleButtonMenuScrollFast.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollFast.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMenuScrollFast.SmallImages.Images"))))});
            this.toggleButtonMenuScrollFast.TabIndex = 30;
            this.toggleButtonMenuScrollFast.Text = "_Toggle Scroll Fast";
            this.toggleButtonMenuScrollFast.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // toggleButtonMenuScrollMax
            // 
            this.toggleButtonMenuScrollMax.Id = "91580562-b11b-4ed5-89b1-1901a89b8e96";
            this.toggleButtonMenuScrollMax.Location = new System.Drawing.Point(2, 532);
            this.toggleButtonMenuScrollMax.Name = "toggleButtonMenuScrollMax";
            this.toggleButtonMenuScrollMax.Pressed = true;
            this.toggleButtonMenuScrollMax.RadioGroupName = "radioGroup";
            this.toggleButtonMenuScrollMax.Size = new System.Drawing.Size(288, 29);
            this.toggleButtonMenuScrollMax.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("toggleButtonMenuScrollMax.SmallImages.Images"))))});
            this.toggleButtonMenuScrollMax.TabIndex = 31;
            this.toggleButtonMenuScrollMax.Text = "_Toggle Scroll Max";
            this.toggleButtonMenuScrollMax.Click += new System.EventHandler(this.toggleButtonScrollMenu_ItemClick);
            // 
            // separatorTrendTitle
            // 
            this.separatorTrendTitle.Id = "3d70c196-7305-49db-a088-b8cba6dfd533";
            this.separatorTrendTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorTrendTitle.Name = "separatorTrendTitle";
            this.separatorTrendTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendTitle.Size = new System.Drawing.Size(222, 24);
            this.separatorTrendTitle.TabIndex = 52;
            this.separatorTrendTitle.Text = "_Trend 000000";
            // 
            // menuButtonTrendClone
            // 
            this.menuButtonTrendClone.Id = "583c671b-9564-47bd-bf5b-89c043345464";
            this.menuButtonTrendClone.Location = new System.Drawing.Point(2, 146);
            this.menuButtonTrendClone.Name = "menuButtonTrendClone";
            this.menuButtonTrendClone.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendClone.TabIndex = 40;
            this.menuButtonTrendClone.Text = "_Clone";
            this.menuButtonTrendClone.Click += new System.EventHandler(this.menuButtonTrendClone_Click);
            // 
            // menuButtonTrendRemove
            // 
            this.menuButtonTrendRemove.Id = "4131b002-b325-46bb-849f-1b29921abd89";
            this.menuButtonTrendRemove.Location = new System.Drawing.Point(2, 179);
            this.menuButtonTrendRemove.Name = "menuButtonTrendRemove";
            this.menuButtonTrendRemove.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendRemove.TabIndex = 42;
            this.menuButtonTrendRemove.Text = "_Remove";
            this.menuButtonTrendRemove.Click += new System.EventHandler(this.menuButtonTrendRemove_Click);
            // 
            // separatorTrendsCopyToClipboardAll
            // 
            this.separatorTrendsCopyToClipboardAll.Id = "b8a9904f-ffb1-4046-934c-e0a6bdf75e45";
            this.separatorTrendsCopyToClipboardAll.Location = new System.Drawing.Point(2, 431);
            this.separatorTrendsCopyToClipboardAll.Name = "separatorTrendsCopyToClipboardAll";
            this.separatorTrendsCopyToClipboardAll.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendsCopyToClipboardAll.Size = new System.Drawing.Size(222, 6);
            this.separatorTrendsCopyToClipboardAll.TabIndex = 50;
            this.separatorTrendsCopyToClipboardAll.Text = "separator8";
            // 
            // separatorTrendRecalc
            // 
            this.separatorTrendRecalc.Id = "dcd5e6a2-099b-42bd-96b3-f92fd2ee0216";
            this.separatorTrendRecalc.Location = new System.Drawing.Point(2, 86);
            this.separatorTrendRecalc.Name = "separatorTrendRecalc";
            this.separatorTrendRecalc.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendRecalc.Size = new System.Drawing.Size(222, 6);
            this.separatorTrendRecalc.TabIndex = 36;
            this.separatorTrendRecalc.Text = "separator8";
            // 
            // menuButtonTrendCopyToClipboardAll
            // 
            this.menuButtonTrendCopyToClipboardAll.Id = "e18519a0-2f79-44d9-8f5c-0483db675e29";
            this.menuButtonTrendCopyToClipboardAll.Location = new System.Drawing.Point(2, 437);
            this.menuButtonTrendCopyToClipboardAll.Name = "menuButtonTrendCopyToClipboardAll";
            this.menuButtonTrendCopyToClipboardAll.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendCopyToClipboardAll.TabIndex = 38;
            this.menuButtonTrendCopyToClipboardAll.Text = "_CopyToClipboard All";
            // 
            // separatorDashboardRecalculateAll
            // 
            this.separatorDashboardRecalculateAll.Id = "8bb19bba-5e21-41a9-8232-d3efc7277617";
            this.separatorDashboardRecalculateAll.Location = new System.Drawing.Point(2, 491);
            this.separatorDashboardRecalculateAll.Name = "separatorDashboardRecalculateAll";
            this.separatorDashboardRecalculateAll.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDashboardRecalculateAll.Size = new System.Drawing.Size(222, 6);
            this.separatorDashboardRecalculateAll.TabIndex = 41;
            // 
            // buttonTrendsG_TimeSwitch
            // 
            this.buttonTrendsG_TimeSwitch.Id = "daf2ff5f-4b89-4d0a-adb9-b1af33eb7d33";
            this.buttonTrendsG_TimeSwitch.Location = new System.Drawing.Point(2, 521);
            this.buttonTrendsG_TimeSwitch.Name = "buttonTrendsG_TimeSwitch";
            this.buttonTrendsG_TimeSwitch.Size = new System.Drawing.Size(222, 27);
            this.buttonTrendsG_TimeSwitch.TabIndex = 35;
            this.buttonTrendsG_TimeSwitch.Text = "_Time Line Panel";
            // 
            // buttonTrendsG_BoardSwitch
            // 
            this.buttonTrendsG_BoardSwitch.Id = "3c34141f-e751-4e8b-aa13-e2333ab0600e";
            this.buttonTrendsG_BoardSwitch.Location = new System.Drawing.Point(2, 554);
            this.buttonTrendsG_BoardSwitch.Name = "buttonTrendsG_BoardSwitch";
            this.buttonTrendsG_BoardSwitch.Size = new System.Drawing.Size(222, 27);
            this.buttonTrendsG_BoardSwitch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ProcTrends_16)});
            this.buttonTrendsG_BoardSwitch.TabIndex = 34;
            this.buttonTrendsG_BoardSwitch.Text = "_Trends Panel";
            // 
            // menuDashboardTrends
            // 
            this.menuDashboardTrends.AllowShadow = false;
            this.menuDashboardTrends.HideByClickingOnParentControl = true;
            this.menuDashboardTrends.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorTrendTitle,
            this.menuButtonTrendRecalculateSingle,
            this.separatorScaleReset,
            this.menuButtonTrendsScaleReset,
            this.separatorTrendRecalc,
            this.menuButtonTrendMoveUp,
            this.menuButtonTrendMoveDown,
            this.menuButtonTrendClone,
            this.separatorTrendMove,
            this.menuButtonTrendRemove,
            this.menuButtonTrendRemoveOthers,
            this.menuButtonRemoveOccurrence,
            this.separatorTrendRemove,
            this.menuButtonTrendCopyToClipboardSingle,
            this.menuButtonTrendCopyToConclusionSingle,
            this.menuButtonTrendExport,
            this.separatorTrendExport,
            this.menuButtonTrendCalcProperties,
            this.separatorDashboardTitle,
            this.menuButtonTrendRecalculateAll,
            this.separatorTrendsCopyToClipboardAll,
            this.menuButtonTrendCopyToClipboardAll,
            this.menuButtonTrendCopyToConclusionAll,
            this.separatorDashboardRecalculateAll,
            this.separatorTrendsG_PanelsTitle,
            this.buttonTrendsG_TimeSwitch,
            this.separatorG_Bottom,
            this.buttonTrendsG_BoardSwitch});
            this.menuDashboardTrends.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuDashboardTrends.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuDashboardTrends.PlacementOffset = new System.Drawing.Size(8, 170);
            this.menuDashboardTrends.Size = new System.Drawing.Size(0, 0);
            // 
            // menuButtonTrendRecalculateSingle
            // 
            this.menuButtonTrendRecalculateSingle.Id = "56bcaa3b-4fe7-4e58-84f1-6adf4b248d95";
            this.menuButtonTrendRecalculateSingle.Location = new System.Drawing.Point(2, 26);
            this.menuButtonTrendRecalculateSingle.Name = "menuButtonTrendRecalculateSingle";
            this.menuButtonTrendRecalculateSingle.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendRecalculateSingle.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Trend_Recalc_16_png)});
            this.menuButtonTrendRecalculateSingle.TabIndex = 57;
            this.menuButtonTrendRecalculateSingle.Text = "_Recalculate Single";
            this.menuButtonTrendRecalculateSingle.Click += new System.EventHandler(this.menuButtonTrendRecalculateSingle_Click);
            // 
            // separatorScaleReset
            // 
            this.separatorScaleReset.Id = "7ce76297-6e60-4109-847a-b6a8bb32fbee";
            this.separatorScaleReset.Location = new System.Drawing.Point(2, 53);
            this.separatorScaleReset.Name = "separatorScaleReset";
            this.separatorScaleReset.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorScaleReset.Size = new System.Drawing.Size(222, 6);
            this.separatorScaleReset.TabIndex = 81;
            this.separatorScaleReset.Text = "separator6";
            // 
            // menuButtonTrendsScaleReset
            // 
            this.menuButtonTrendsScaleReset.Id = "f48057a7-14e7-4331-8f48-6d6241bf723a";
            this.menuButtonTrendsScaleReset.Location = new System.Drawing.Point(2, 59);
            this.menuButtonTrendsScaleReset.Name = "menuButtonTrendsScaleReset";
            this.menuButtonTrendsScaleReset.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendsScaleReset.TabIndex = 79;
            this.menuButtonTrendsScaleReset.Text = "_Scale Reset";
            this.menuButtonTrendsScaleReset.Click += new System.EventHandler(this.menuButtonTrendsScaleReset_Click);
            // 
            // menuButtonTrendMoveUp
            // 
            this.menuButtonTrendMoveUp.Id = "075f36d5-e509-47f7-9c27-959a4a90b583";
            this.menuButtonTrendMoveUp.Location = new System.Drawing.Point(2, 92);
            this.menuButtonTrendMoveUp.Name = "menuButtonTrendMoveUp";
            this.menuButtonTrendMoveUp.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendMoveUp.TabIndex = 59;
            this.menuButtonTrendMoveUp.Text = "_Move Up";
            this.menuButtonTrendMoveUp.Click += new System.EventHandler(this.menuButtonTrendMoveUp_Click);
            // 
            // menuButtonTrendMoveDown
            // 
            this.menuButtonTrendMoveDown.Id = "bbb7373f-73dd-4c1e-9036-617d955f7545";
            this.menuButtonTrendMoveDown.Location = new System.Drawing.Point(2, 119);
            this.menuButtonTrendMoveDown.Name = "menuButtonTrendMoveDown";
            this.menuButtonTrendMoveDown.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendMoveDown.TabIndex = 60;
            this.menuButtonTrendMoveDown.Text = "_Move Down";
            this.menuButtonTrendMoveDown.Click += new System.EventHandler(this.menuButtonTrendMoveDown_Click);
            // 
            // separatorTrendMove
            // 
            this.separatorTrendMove.Id = "3270668a-65bd-44f3-8c0e-652b9eb8c0a2";
            this.separatorTrendMove.Location = new System.Drawing.Point(2, 173);
            this.separatorTrendMove.Name = "separatorTrendMove";
            this.separatorTrendMove.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendMove.Size = new System.Drawing.Size(222, 6);
            this.separatorTrendMove.TabIndex = 68;
            this.separatorTrendMove.Text = "separator6";
            // 
            // menuButtonTrendRemoveOthers
            // 
            this.menuButtonTrendRemoveOthers.Id = "34127964-be35-46a4-b072-860a1797a674";
            this.menuButtonTrendRemoveOthers.Location = new System.Drawing.Point(2, 206);
            this.menuButtonTrendRemoveOthers.Name = "menuButtonTrendRemoveOthers";
            this.menuButtonTrendRemoveOthers.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendRemoveOthers.TabIndex = 64;
            this.menuButtonTrendRemoveOthers.Text = "_Remove Others";
            this.menuButtonTrendRemoveOthers.Click += new System.EventHandler(this.menuButtonTrendRemoveOthers_Click);
            // 
            // menuButtonRemoveOccurrence
            // 
            this.menuButtonRemoveOccurrence.Id = "4086b034-c60e-4a91-80b3-e949e05ae702";
            this.menuButtonRemoveOccurrence.Location = new System.Drawing.Point(2, 233);
            this.menuButtonRemoveOccurrence.Name = "menuButtonRemoveOccurrence";
            this.menuButtonRemoveOccurrence.Size = new System.Drawing.Size(222, 27);
            this.menuButtonRemoveOccurrence.TabIndex = 77;
            this.menuButtonRemoveOccurrence.Text = "_Remove Occurrence";
            this.menuButtonRemoveOccurrence.Click += new System.EventHandler(this.menuButtonRemoveOccurrence_Click);
            // 
            // separatorTrendRemove
            // 
            this.separatorTrendRemove.Id = "b44ee8ac-22a1-46bb-aa20-76467f23274c";
            this.separatorTrendRemove.Location = new System.Drawing.Point(2, 260);
            this.separatorTrendRemove.Name = "separatorTrendRemove";
            this.separatorTrendRemove.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendRemove.Size = new System.Drawing.Size(222, 6);
            this.separatorTrendRemove.TabIndex = 65;
            this.separatorTrendRemove.Text = "separator3";
            // 
            // menuButtonTrendCopyToClipboardSingle
            // 
            this.menuButtonTrendCopyToClipboardSingle.Id = "b246ce68-3a3a-4d53-b7b8-240e937ec34a";
            this.menuButtonTrendCopyToClipboardSingle.Location = new System.Drawing.Point(2, 266);
            this.menuButtonTrendCopyToClipboardSingle.Name = "menuButtonTrendCopyToClipboardSingle";
            this.menuButtonTrendCopyToClipboardSingle.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendCopyToClipboardSingle.TabIndex = 67;
            this.menuButtonTrendCopyToClipboardSingle.Text = "_CopyToClipboard Single";
            this.menuButtonTrendCopyToClipboardSingle.Click += new System.EventHandler(this.menuButtonTrendCopyToClipboardSingle_Click);
            // 
            // menuButtonTrendCopyToConclusionSingle
            // 
            this.menuButtonTrendCopyToConclusionSingle.Id = "6339123e-fa8b-40e6-a5ed-7c9bb7a1fb1a";
            this.menuButtonTrendCopyToConclusionSingle.Location = new System.Drawing.Point(2, 293);
            this.menuButtonTrendCopyToConclusionSingle.Name = "menuButtonTrendCopyToConclusionSingle";
            this.menuButtonTrendCopyToConclusionSingle.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendCopyToConclusionSingle.TabIndex = 74;
            this.menuButtonTrendCopyToConclusionSingle.Text = "_CopyToConclusion Signle";
            this.menuButtonTrendCopyToConclusionSingle.Click += new System.EventHandler(this.menuButtonTrendCopyToConclusionSingle_Click);
            // 
            // menuButtonTrendExport
            // 
            this.menuButtonTrendExport.Id = "367a2f0b-e6de-4069-b3b3-94187324f068";
            this.menuButtonTrendExport.Location = new System.Drawing.Point(2, 320);
            this.menuButtonTrendExport.Name = "menuButtonTrendExport";
            this.menuButtonTrendExport.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendExport.TabIndex = 86;
            this.menuButtonTrendExport.Text = "_Export Data to File...";
            this.menuButtonTrendExport.Click += new System.EventHandler(this.menuButtonTrendExport_Click);
            // 
            // separatorTrendExport
            // 
            this.separatorTrendExport.Id = "1928ed1b-242c-4f69-9f48-18260ee0cc50";
            this.separatorTrendExport.Location = new System.Drawing.Point(2, 347);
            this.separatorTrendExport.Name = "separator2";
            this.separatorTrendExport.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendExport.Size = new System.Drawing.Size(222, 6);
            this.separatorTrendExport.TabIndex = 83;
            this.separatorTrendExport.Text = "separator2";
            // 
            // menuButtonTrendCalcProperties
            // 
            this.menuButtonTrendCalcProperties.Id = "5da5f8d0-96a7-4e66-9f6f-741e936427c4";
            this.menuButtonTrendCalcProperties.Location = new System.Drawing.Point(2, 353);
            this.menuButtonTrendCalcProperties.Name = "menuButtonTrendCalcProperties";
            this.menuButtonTrendCalcProperties.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendCalcProperties.TabIndex = 84;
            this.menuButtonTrendCalcProperties.Text = "_Properties";
            this.menuButtonTrendCalcProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // separatorDashboardTitle
            // 
            this.separatorDashboardTitle.Id = "25eaf49a-0d99-4b54-a567-386b7f5de1f9";
            this.separatorDashboardTitle.InformativenessMinimumLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorDashboardTitle.Location = new System.Drawing.Point(2, 380);
            this.separatorDashboardTitle.Name = "separatorDashboardTitle";
            this.separatorDashboardTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDashboardTitle.Size = new System.Drawing.Size(222, 24);
            this.separatorDashboardTitle.TabIndex = 54;
            this.separatorDashboardTitle.Text = "_Dashboard";
            // 
            // menuButtonTrendRecalculateAll
            // 
            this.menuButtonTrendRecalculateAll.Id = "47b07197-4968-4392-9fe6-207f0b5faa2d";
            this.menuButtonTrendRecalculateAll.Location = new System.Drawing.Point(2, 404);
            this.menuButtonTrendRecalculateAll.Name = "menuButtonTrendRecalculateAll";
            this.menuButtonTrendRecalculateAll.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendRecalculateAll.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Trend_Recalc_16_png)});
            this.menuButtonTrendRecalculateAll.TabIndex = 51;
            this.menuButtonTrendRecalculateAll.Text = "_Recalculate";
            // 
            // menuButtonTrendCopyToConclusionAll
            // 
            this.menuButtonTrendCopyToConclusionAll.Id = "75d74418-53b7-4245-bfcd-6a90e4351f25";
            this.menuButtonTrendCopyToConclusionAll.Location = new System.Drawing.Point(2, 464);
            this.menuButtonTrendCopyToConclusionAll.Name = "menuButtonTrendCopyToConclusionAll";
            this.menuButtonTrendCopyToConclusionAll.Size = new System.Drawing.Size(222, 27);
            this.menuButtonTrendCopyToConclusionAll.TabIndex = 75;
            this.menuButtonTrendCopyToConclusionAll.Text = "_CopyToConclusion All";
            this.menuButtonTrendCopyToConclusionAll.Click += new System.EventHandler(this.menuButtonTrendCopyToConclusionAll_Click);
            // 
            // separatorTrendsG_PanelsTitle
            // 
            this.separatorTrendsG_PanelsTitle.Id = "96f10436-1f89-46d4-a0c9-b54f4d119310";
            this.separatorTrendsG_PanelsTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendsG_PanelsTitle.Location = new System.Drawing.Point(2, 497);
            this.separatorTrendsG_PanelsTitle.Name = "separatorTrendsG_PanelsTitle";
            this.separatorTrendsG_PanelsTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendsG_PanelsTitle.Size = new System.Drawing.Size(222, 24);
            this.separatorTrendsG_PanelsTitle.TabIndex = 70;
            this.separatorTrendsG_PanelsTitle.Text = "_Navigation";
            // 
            // separatorG_Bottom
            // 
            this.separatorG_Bottom.Id = "0040a38f-1167-46f0-b9b7-bb5258dd70b4";
            this.separatorG_Bottom.Location = new System.Drawing.Point(2, 548);
            this.separatorG_Bottom.Name = "separatorG_Bottom";
            this.separatorG_Bottom.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorG_Bottom.Size = new System.Drawing.Size(222, 6);
            this.separatorG_Bottom.TabIndex = 72;
            this.separatorG_Bottom.Text = "separator6";
            this.separatorG_Bottom.Visible = false;
            // 
            // separatorProcViewModes
            // 
            this.separatorProcViewModes.Id = "b97bbf8d-b2ff-4ce0-8089-ff088afb84b1";
            this.separatorProcViewModes.Location = new System.Drawing.Point(2, 118);
            this.separatorProcViewModes.Name = "separatorProcViewModes";
            this.separatorProcViewModes.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorProcViewModes.Size = new System.Drawing.Size(256, 7);
            this.separatorProcViewModes.TabIndex = 31;
            this.separatorProcViewModes.Text = "separator10";
            // 
            // separatorPAModes
            // 
            this.separatorPAModes.Id = "d0b3a9f8-dfcd-4cb5-9268-54acd6d7a1a1";
            this.separatorPAModes.Location = new System.Drawing.Point(2, 270);
            this.separatorPAModes.Name = "separatorPAModes";
            this.separatorPAModes.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorPAModes.Size = new System.Drawing.Size(256, 7);
            this.separatorPAModes.TabIndex = 36;
            this.separatorPAModes.Text = "separator13";
            // 
            // separatorNormalize
            // 
            this.separatorNormalize.Id = "e9242d19-0ca7-458e-bc1d-7172c4cb7347";
            this.separatorNormalize.Location = new System.Drawing.Point(2, 306);
            this.separatorNormalize.Name = "separatorNormalize";
            this.separatorNormalize.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorNormalize.Size = new System.Drawing.Size(256, 7);
            this.separatorNormalize.TabIndex = 32;
            this.separatorNormalize.Text = "separator12";
            // 
            // separatorRelation
            // 
            this.separatorRelation.Id = "2f473f0e-e95a-43ca-af19-3b59df07e8aa";
            this.separatorRelation.Location = new System.Drawing.Point(2, 371);
            this.separatorRelation.Name = "separatorRelation";
            this.separatorRelation.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorRelation.Size = new System.Drawing.Size(256, 7);
            this.separatorRelation.TabIndex = 41;
            this.separatorRelation.Text = "separator2";
            // 
            // toggleButtonMenuProcCopyToClipboard
            // 
            this.toggleButtonMenuProcCopyToClipboard.Id = "64cc0ed7-01f6-4ad5-97e4-049a1415e719";
            this.toggleButtonMenuProcCopyToClipboard.Location = new System.Drawing.Point(2, 378);
            this.toggleButtonMenuProcCopyToClipboard.Name = "toggleButtonMenuProcCopyToClipboard";
            this.toggleButtonMenuProcCopyToClipboard.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcCopyToClipboard.TabIndex = 42;
            this.toggleButtonMenuProcCopyToClipboard.Text = "_ProcessCopyToClipboard";
            // 
            // toggleButtonMenuProcCopyToConclusion
            // 
            this.toggleButtonMenuProcCopyToConclusion.Id = "29430f50-23bf-4aaa-a011-531a81f9e096";
            this.toggleButtonMenuProcCopyToConclusion.Location = new System.Drawing.Point(2, 407);
            this.toggleButtonMenuProcCopyToConclusion.Name = "toggleButtonMenuProcCopyToConclusion";
            this.toggleButtonMenuProcCopyToConclusion.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcCopyToConclusion.TabIndex = 43;
            this.toggleButtonMenuProcCopyToConclusion.Text = "_ProcessCopyToConclusion";
            // 
            // separatorCopyTo
            // 
            this.separatorCopyTo.Id = "21ac8709-d4bd-47df-8d24-9f903178d2b0";
            this.separatorCopyTo.Location = new System.Drawing.Point(2, 436);
            this.separatorCopyTo.Name = "separatorCopyTo";
            this.separatorCopyTo.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorCopyTo.Size = new System.Drawing.Size(256, 7);
            this.separatorCopyTo.TabIndex = 44;
            this.separatorCopyTo.Text = "separator6";
            // 
            // separatorRecalc
            // 
            this.separatorRecalc.Id = "0576eef5-928f-4b16-b09d-6d568ca5f899";
            this.separatorRecalc.Location = new System.Drawing.Point(2, 472);
            this.separatorRecalc.Name = "separatorRecalc";
            this.separatorRecalc.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorRecalc.Size = new System.Drawing.Size(256, 7);
            this.separatorRecalc.TabIndex = 37;
            this.separatorRecalc.Text = "separator17";
            // 
            // toggleButtonMenuProcFitToPage
            // 
            this.toggleButtonMenuProcFitToPage.Id = "bec52269-3c99-41a3-95f3-2f5386ed7cac";
            this.toggleButtonMenuProcFitToPage.Location = new System.Drawing.Point(2, 479);
            this.toggleButtonMenuProcFitToPage.Name = "toggleButtonMenuProcFitToPage";
            this.toggleButtonMenuProcFitToPage.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcFitToPage.TabIndex = 40;
            this.toggleButtonMenuProcFitToPage.Text = "_FitToPage";
            // 
            // menuProcessing
            // 
            this.menuProcessing.AllowShadow = false;
            this.menuProcessing.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonMenuProcViewCharts,
            this.toggleButtonMenuProcViewTables,
            this.toggleButtonMenuProcViewMaps,
            this.toggleButtonMenuProcViewLigaMaps,
            this.separatorProcViewModes,
            this.toggleButtonMenuProcPower,
            this.toggleButtonMenuProcAmp,
            this.toggleButtonMenuProcSqrtAmp,
            this.toggleButtonMenuProcIndZero,
            this.toggleButtonMenuProcIndExtr,
            this.separatorPAModes,
            this.toggleButtonMenuProcNormalize,
            this.separatorNormalize,
            this.toggleButtonMenuProcAsymmetry,
            this.toggleButtonMenuProcRelation,
            this.separatorRelation,
            this.toggleButtonMenuProcCopyToClipboard,
            this.toggleButtonMenuProcCopyToConclusion,
            this.separatorCopyTo,
            this.toggleButtonMenuProcRecalculate,
            this.separatorRecalc,
            this.toggleButtonMenuProcFitToPage});
            this.menuProcessing.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.menuProcessing.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuProcessing.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuProcessing.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonMenuProcViewCharts
            // 
            this.toggleButtonMenuProcViewCharts.Id = "9c0da797-2893-4fa3-984d-f2241c9a1b8f";
            this.toggleButtonMenuProcViewCharts.Location = new System.Drawing.Point(2, 2);
            this.toggleButtonMenuProcViewCharts.Name = "toggleButtonMenuProcViewCharts";
            this.toggleButtonMenuProcViewCharts.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcViewCharts.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ModeGraph_16)});
            this.toggleButtonMenuProcViewCharts.TabIndex = 27;
            this.toggleButtonMenuProcViewCharts.Text = "_Charts";
            // 
            // toggleButtonMenuProcViewTables
            // 
            this.toggleButtonMenuProcViewTables.Id = "ab81eaac-daa0-4542-b549-6b732ab18950";
            this.toggleButtonMenuProcViewTables.Location = new System.Drawing.Point(2, 31);
            this.toggleButtonMenuProcViewTables.Name = "toggleButtonMenuProcViewTables";
            this.toggleButtonMenuProcViewTables.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcViewTables.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ModeTable_16)});
            this.toggleButtonMenuProcViewTables.TabIndex = 30;
            this.toggleButtonMenuProcViewTables.Text = "_Tables";
            // 
            // toggleButtonMenuProcViewMaps
            // 
            this.toggleButtonMenuProcViewMaps.Id = "33df16a2-f4da-4f1d-bcd1-6841adbf031c";
            this.toggleButtonMenuProcViewMaps.Location = new System.Drawing.Point(2, 60);
            this.toggleButtonMenuProcViewMaps.Name = "toggleButtonMenuProcViewMaps";
            this.toggleButtonMenuProcViewMaps.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcViewMaps.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ModeMap_16)});
            this.toggleButtonMenuProcViewMaps.TabIndex = 29;
            this.toggleButtonMenuProcViewMaps.Text = "_Maps";
            // 
            // toggleButtonMenuProcViewLigaMaps
            // 
            this.toggleButtonMenuProcViewLigaMaps.Id = "21705793-ac53-4225-92c5-45469a74ebde";
            this.toggleButtonMenuProcViewLigaMaps.Location = new System.Drawing.Point(2, 89);
            this.toggleButtonMenuProcViewLigaMaps.Name = "toggleButtonMenuProcViewLigaMaps";
            this.toggleButtonMenuProcViewLigaMaps.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcViewLigaMaps.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ModeLinks_16)});
            this.toggleButtonMenuProcViewLigaMaps.TabIndex = 28;
            this.toggleButtonMenuProcViewLigaMaps.Text = "_LigaMaps";
            // 
            // toggleButtonMenuProcPower
            // 
            this.toggleButtonMenuProcPower.Id = "1304da8c-d833-4cba-92f5-15c76a048587";
            this.toggleButtonMenuProcPower.Location = new System.Drawing.Point(2, 125);
            this.toggleButtonMenuProcPower.Name = "toggleButtonMenuProcPower";
            this.toggleButtonMenuProcPower.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcPower.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Spectrum_Power_16)});
            this.toggleButtonMenuProcPower.TabIndex = 33;
            this.toggleButtonMenuProcPower.Text = "_Power";
            // 
            // toggleButtonMenuProcAmp
            // 
            this.toggleButtonMenuProcAmp.Id = "ac619810-5591-4780-84b1-e4f79621a3cc";
            this.toggleButtonMenuProcAmp.Location = new System.Drawing.Point(2, 154);
            this.toggleButtonMenuProcAmp.Name = "toggleButtonMenuProcAmp";
            this.toggleButtonMenuProcAmp.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcAmp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Spectrum_Amplitude_16)});
            this.toggleButtonMenuProcAmp.TabIndex = 34;
            this.toggleButtonMenuProcAmp.Text = "_Amplitude";
            // 
            // toggleButtonMenuProcSqrtAmp
            // 
            this.toggleButtonMenuProcSqrtAmp.Id = "ac619810-5591-4780-84b1-e4879622a3cc";
            this.toggleButtonMenuProcSqrtAmp.Location = new System.Drawing.Point(2, 183);
            this.toggleButtonMenuProcSqrtAmp.Name = "toggleButtonMenuProcSqrtAmp";
            this.toggleButtonMenuProcSqrtAmp.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcSqrtAmp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Spectrum_SQRAmplitude_16)});
            this.toggleButtonMenuProcSqrtAmp.TabIndex = 34;
            this.toggleButtonMenuProcSqrtAmp.Text = "_SqrtAmp";
            // 
            // toggleButtonMenuProcIndZero
            // 
            this.toggleButtonMenuProcIndZero.Id = "427b0d75-4340-4a9a-9d33-185ffbfc3982";
            this.toggleButtonMenuProcIndZero.Location = new System.Drawing.Point(2, 212);
            this.toggleButtonMenuProcIndZero.Name = "toggleButtonMenuProcIndZero";
            this.toggleButtonMenuProcIndZero.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcIndZero.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.IndexZeroCross_16_Bold)});
            this.toggleButtonMenuProcIndZero.TabIndex = 46;
            this.toggleButtonMenuProcIndZero.Text = "_IndZero";
            // 
            // toggleButtonMenuProcIndExtr
            // 
            this.toggleButtonMenuProcIndExtr.Id = "b190b176-4a9e-4e41-a747-8cc98cbfd4dd";
            this.toggleButtonMenuProcIndExtr.Location = new System.Drawing.Point(2, 241);
            this.toggleButtonMenuProcIndExtr.Name = "toggleButtonMenuProcIndExtr";
            this.toggleButtonMenuProcIndExtr.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcIndExtr.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.IndexLocalExtremum_16)});
            this.toggleButtonMenuProcIndExtr.TabIndex = 47;
            this.toggleButtonMenuProcIndExtr.Text = "_IndExtr";
            // 
            // toggleButtonMenuProcNormalize
            // 
            this.toggleButtonMenuProcNormalize.Id = "2842d0b8-b327-491a-a526-888c12e94296";
            this.toggleButtonMenuProcNormalize.Location = new System.Drawing.Point(2, 277);
            this.toggleButtonMenuProcNormalize.Name = "toggleButtonMenuProcNormalize";
            this.toggleButtonMenuProcNormalize.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcNormalize.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Percent_16)});
            this.toggleButtonMenuProcNormalize.TabIndex = 35;
            this.toggleButtonMenuProcNormalize.Text = "_Normalize";
            // 
            // toggleButtonMenuProcAsymmetry
            // 
            this.toggleButtonMenuProcAsymmetry.Id = "339d4262-4348-4d32-a2cf-8c781ac71f16";
            this.toggleButtonMenuProcAsymmetry.Location = new System.Drawing.Point(2, 313);
            this.toggleButtonMenuProcAsymmetry.Name = "toggleButtonMenuProcAsymmetry";
            this.toggleButtonMenuProcAsymmetry.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcAsymmetry.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Asymmetry_16)});
            this.toggleButtonMenuProcAsymmetry.TabIndex = 38;
            this.toggleButtonMenuProcAsymmetry.Text = "_Asymmetry";
            // 
            // toggleButtonMenuProcRelation
            // 
            this.toggleButtonMenuProcRelation.Id = "5227bc32-862c-4ed6-89a0-a6ad9c082408";
            this.toggleButtonMenuProcRelation.Location = new System.Drawing.Point(2, 342);
            this.toggleButtonMenuProcRelation.Name = "toggleButtonMenuProcRelation";
            this.toggleButtonMenuProcRelation.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcRelation.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.RatioMap_16)});
            this.toggleButtonMenuProcRelation.TabIndex = 39;
            this.toggleButtonMenuProcRelation.Text = "_Relation";
            // 
            // toggleButtonMenuProcRecalculate
            // 
            this.toggleButtonMenuProcRecalculate.Id = "db6ae088-a847-4ece-9de7-aba53f054850";
            this.toggleButtonMenuProcRecalculate.Location = new System.Drawing.Point(2, 443);
            this.toggleButtonMenuProcRecalculate.Name = "toggleButtonMenuProcRecalculate";
            this.toggleButtonMenuProcRecalculate.Size = new System.Drawing.Size(256, 29);
            this.toggleButtonMenuProcRecalculate.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Recalculate_16)});
            this.toggleButtonMenuProcRecalculate.TabIndex = 45;
            this.toggleButtonMenuProcRecalculate.Text = "_Recalculate";
            // 
            // separatorMediaRecord
            // 
            this.separatorMediaRecord.Id = "824f56c6-1256-4e89-b55a-86d0c55b06b0";
            this.separatorMediaRecord.Location = new System.Drawing.Point(2, 31);
            this.separatorMediaRecord.Name = "separatorMediaRecord";
            this.separatorMediaRecord.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorMediaRecord.Size = new System.Drawing.Size(204, 7);
            this.separatorMediaRecord.TabIndex = 26;
            this.separatorMediaRecord.Text = "separator1";
            // 
            // separatorMediaPlay
            // 
            this.separatorMediaPlay.Id = "5ff58c38-8df0-4178-a226-a2b8f4a047c1";
            this.separatorMediaPlay.Location = new System.Drawing.Point(2, 67);
            this.separatorMediaPlay.Name = "separatorMediaPlay";
            this.separatorMediaPlay.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorMediaPlay.Size = new System.Drawing.Size(204, 7);
            this.separatorMediaPlay.TabIndex = 28;
            this.separatorMediaPlay.Text = "separator2";
            // 
            // menuButtonLocateTrackStart
            // 
            this.menuButtonLocateTrackStart.Id = "1bdea8ca-ba33-4d6f-bf78-cfc0d16223db";
            this.menuButtonLocateTrackStart.Location = new System.Drawing.Point(2, 74);
            this.menuButtonLocateTrackStart.Name = "menuButtonLocateTrackStart";
            this.menuButtonLocateTrackStart.Size = new System.Drawing.Size(204, 29);
            this.menuButtonLocateTrackStart.TabIndex = 33;
            this.menuButtonLocateTrackStart.Text = "_Locate Track Start";
            this.menuButtonLocateTrackStart.Visible = false;
            // 
            // menuButtonRefresh
            // 
            this.menuButtonRefresh.Id = "a10e0162-bd70-4875-900a-755bb90bc58f";
            this.menuButtonRefresh.Location = new System.Drawing.Point(2, 103);
            this.menuButtonRefresh.Name = "menuButtonRefresh";
            this.menuButtonRefresh.Size = new System.Drawing.Size(204, 29);
            this.menuButtonRefresh.TabIndex = 32;
            this.menuButtonRefresh.Text = "_Refresh";
            this.menuButtonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // separatorRefresh
            // 
            this.separatorRefresh.Id = "4c7a5c31-af82-489c-b775-a3c30615a51c";
            this.separatorRefresh.Location = new System.Drawing.Point(2, 132);
            this.separatorRefresh.Name = "separatorRefresh";
            this.separatorRefresh.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorRefresh.Size = new System.Drawing.Size(204, 7);
            this.separatorRefresh.TabIndex = 31;
            this.separatorRefresh.Text = "separator2";
            // 
            // menuButtonMediaProperties
            // 
            this.menuButtonMediaProperties.Id = "0389cbdd-7071-4b3e-a125-2d5e84749e6a";
            this.menuButtonMediaProperties.Location = new System.Drawing.Point(2, 175);
            this.menuButtonMediaProperties.Name = "menuButtonMediaProperties";
            this.menuButtonMediaProperties.Size = new System.Drawing.Size(204, 29);
            this.menuButtonMediaProperties.TabIndex = 27;
            this.menuButtonMediaProperties.Text = "_Properties...";
            this.menuButtonMediaProperties.Click += new System.EventHandler(this.menubuttonMediaProperties_Click);
            // 
            // menubuttonMediaOptions
            // 
            this.menubuttonMediaOptions.Id = "f90252e1-faaf-4ead-b2a4-da41601c7786";
            this.menubuttonMediaOptions.Location = new System.Drawing.Point(2, 204);
            this.menubuttonMediaOptions.Name = "menubuttonMediaOptions";
            this.menubuttonMediaOptions.Size = new System.Drawing.Size(204, 29);
            this.menubuttonMediaOptions.TabIndex = 30;
            this.menubuttonMediaOptions.Text = "_Media Options";
            this.menubuttonMediaOptions.Click += new System.EventHandler(this.buttonMediaOptions_Click);
            // 
            // menuVideo
            // 
            this.menuVideo.AllowShadow = false;
            this.menuVideo.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonMediaRecord,
            this.separatorMediaRecord,
            this.toggleButtonPlay,
            this.separatorMediaPlay,
            this.menuButtonLocateTrackStart,
            this.menuButtonRefresh,
            this.separatorRefresh,
            this.toggleButtonAutoHidePanel,
            this.separatorLock,
            this.menuButtonMediaProperties,
            this.menubuttonMediaOptions});
            this.menuVideo.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuVideo.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuVideo.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuVideo.Size = new System.Drawing.Size(100, 100);
            // 
            // toggleButtonMediaRecord
            // 
            this.toggleButtonMediaRecord.Id = "8727844d-0d47-4c27-8d31-7c36bef60d0d";
            this.toggleButtonMediaRecord.Location = new System.Drawing.Point(2, 2);
            this.toggleButtonMediaRecord.Name = "toggleButtonMediaRecord";
            this.toggleButtonMediaRecord.Size = new System.Drawing.Size(204, 29);
            this.toggleButtonMediaRecord.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Record_16)});
            this.toggleButtonMediaRecord.TabIndex = 25;
            this.toggleButtonMediaRecord.Text = "_Record";
            this.toggleButtonMediaRecord.PressedChanged += new System.EventHandler(this.menutoggleButtonMediaRecord_PressedChanged);
            // 
            // toggleButtonPlay
            // 
            this.toggleButtonPlay.Id = "22e00b52-2a21-47d7-b571-4b9b940a3af1";
            this.toggleButtonPlay.Location = new System.Drawing.Point(2, 38);
            this.toggleButtonPlay.Name = "toggleButtonPlay";
            this.toggleButtonPlay.Size = new System.Drawing.Size(204, 29);
            this.toggleButtonPlay.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.VideoPlayback16)});
            this.toggleButtonPlay.TabIndex = 29;
            this.toggleButtonPlay.Text = "_Play";
            this.toggleButtonPlay.PressedChanged += new System.EventHandler(this.menutoggleButtonPlay_PressedChanged);
            // 
            // toggleButtonAutoHidePanel
            // 
            this.toggleButtonAutoHidePanel.AutoEllipsis = true;
            this.toggleButtonAutoHidePanel.Id = "f8fc4aaf-897a-4bee-9470-830ea18797e3";
            this.toggleButtonAutoHidePanel.Location = new System.Drawing.Point(2, 139);
            this.toggleButtonAutoHidePanel.Name = "toggleButtonAutoHidePanel";
            this.toggleButtonAutoHidePanel.Size = new System.Drawing.Size(204, 29);
            this.toggleButtonAutoHidePanel.TabIndex = 35;
            this.toggleButtonAutoHidePanel.Text = "_Lock Control Panel";
            this.toggleButtonAutoHidePanel.PressedChanged += new System.EventHandler(this.autoHidePanelToggleButton_PressedChanged);
            // 
            // separatorLock
            // 
            this.separatorLock.Id = "342fa15d-b6fd-4e99-ab02-f8aa8a86aaac";
            this.separatorLock.Location = new System.Drawing.Point(2, 168);
            this.separatorLock.Name = "separatorLock";
            this.separatorLock.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorLock.Size = new System.Drawing.Size(204, 7);
            this.separatorLock.TabIndex = 37;
            this.separatorLock.Text = "separator1";
            // 
            // menuBFBPresenter
            // 
            this.menuBFBPresenter.AllowShadow = false;
            this.menuBFBPresenter.Items.AddRange(new System.Windows.Forms.Control[] {
            this.buttonBFBRestart,
            this.buttonBFBFullScreen,
            this.separator7,
            this.buttonPresenterSettings,
            this.separator8,
            this.buttonScenarioSettings});
            this.menuBFBPresenter.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuBFBPresenter.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuBFBPresenter.PlacementOffset = new System.Drawing.Size(9, 194);
            this.menuBFBPresenter.Size = new System.Drawing.Size(100, 100);
            // 
            // buttonBFBRestart
            // 
            this.buttonBFBRestart.Id = "d9efd2d2-f87d-4caf-9dd5-c6ca0d3c65f1";
            this.buttonBFBRestart.Location = new System.Drawing.Point(2, 2);
            this.buttonBFBRestart.Name = "buttonBFBRestart";
            this.buttonBFBRestart.Size = new System.Drawing.Size(210, 29);
            this.buttonBFBRestart.TabIndex = 10;
            this.buttonBFBRestart.Text = "_Restart";
            this.buttonBFBRestart.Click += new System.EventHandler(this.buttonBFBRestart_Click);
            // 
            // buttonBFBFullScreen
            // 
            this.buttonBFBFullScreen.Id = "e20240a8-817b-4515-aa43-0b4cc335f61e";
            this.buttonBFBFullScreen.Location = new System.Drawing.Point(2, 31);
            this.buttonBFBFullScreen.Name = "buttonBFBFullScreen";
            this.buttonBFBFullScreen.Size = new System.Drawing.Size(210, 29);
            this.buttonBFBFullScreen.TabIndex = 4;
            this.buttonBFBFullScreen.Text = "_Full Screen";
            this.buttonBFBFullScreen.PressedChanged += new System.EventHandler(this.buttonBFBFullScreen_PressedChanged);
            // 
            // separator7
            // 
            this.separator7.Id = "a8c1686d-b4a5-433a-be9d-a50f8b6aa7d3";
            this.separator7.Location = new System.Drawing.Point(2, 60);
            this.separator7.Name = "separator7";
            this.separator7.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator7.Size = new System.Drawing.Size(210, 7);
            this.separator7.TabIndex = 3;
            this.separator7.Text = "separator7";
            // 
            // buttonPresenterSettings
            // 
            this.buttonPresenterSettings.Id = "eab170ce-6f83-4d3d-adec-58e3587528a8";
            this.buttonPresenterSettings.Location = new System.Drawing.Point(2, 67);
            this.buttonPresenterSettings.Name = "buttonPresenterSettings";
            this.buttonPresenterSettings.Size = new System.Drawing.Size(210, 29);
            this.buttonPresenterSettings.TabIndex = 5;
            this.buttonPresenterSettings.Text = "_Presenter Settings...";
            this.buttonPresenterSettings.Click += new System.EventHandler(this.buttonPresenterSettings_Click);
            // 
            // separator8
            // 
            this.separator8.Id = "70f5a1af-dea9-4f38-8258-568693d8dd91";
            this.separator8.Location = new System.Drawing.Point(2, 96);
            this.separator8.Name = "separator8";
            this.separator8.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator8.Size = new System.Drawing.Size(210, 7);
            this.separator8.TabIndex = 8;
            this.separator8.Text = "separator8";
            // 
            // buttonScenarioSettings
            // 
            this.buttonScenarioSettings.Id = "1a0cf72c-dd63-4da3-bb01-0817157bb6b6";
            this.buttonScenarioSettings.Location = new System.Drawing.Point(2, 103);
            this.buttonScenarioSettings.Name = "buttonScenarioSettings";
            this.buttonScenarioSettings.Size = new System.Drawing.Size(210, 29);
            this.buttonScenarioSettings.TabIndex = 7;
            this.buttonScenarioSettings.Text = "_Scenario Settings...";
            this.buttonScenarioSettings.Click += new System.EventHandler(this.buttonScenarioSettings_Click);
            // 
            // separator1
            // 
            this.separator1.Id = "6a9aa316-3012-47fd-a721-25908391a81a";
            this.separator1.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separator1.Location = new System.Drawing.Point(2, 2);
            this.separator1.Name = "separator1";
            this.separator1.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator1.Size = new System.Drawing.Size(163, LabelNameLengthMax);
            this.separator1.TabIndex = 52;
            this.separator1.Text = "_Trend 000000";
            // 
            // menuDerMode
            // 
            this.menuDerMode.AllowShadow = false;
            this.menuDerMode.HideByClickingOnParentControl = true;
            this.menuDerMode.Items.AddRange(new System.Windows.Forms.Control[] {
            this.toggleButtonDerModeDC,
            this.toggleButtonDerModeImpedance,
            this.separatorDerMenuMain,
            this.toggleButtonDerModeAmpMax,
            this.toggleButtonDerModeAmpFactor,
            this.toggleButtonDerModeDCFactor,
            this.separatorDerMenuAmp,
            this.toggleButtonDerModeNoise50Amp,
            this.toggleButtonDerModeNoise50Factor,
            this.separatorDerMenuNoise50,
            this.toggleButtonDerModeNoise60Amp,
            this.toggleButtonDerModeNoise60Factor,
            this.separatorDerMenuNoise60,
            this.toggleButtonDerModePulse});
            this.menuDerMode.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuDerMode.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuDerMode.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuDerMode.Size = new System.Drawing.Size(100, 100);
            this.menuDerMode.Showing += new System.EventHandler(this.menuDerMode_Showing);
            // 
            // toggleButtonDerModeDC
            // 
            this.toggleButtonDerModeDC.Id = "66a50244-9ee4-45d0-aea2-75a87896407b";
            this.toggleButtonDerModeDC.Location = new System.Drawing.Point(2, 2);
            this.toggleButtonDerModeDC.Name = "toggleButtonDerModeDC";
            this.toggleButtonDerModeDC.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeDC.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.DerModeDc)});
            this.toggleButtonDerModeDC.TabIndex = 4;
            this.toggleButtonDerModeDC.Text = "_DC";
            this.toggleButtonDerModeDC.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // toggleButtonDerModeImpedance
            // 
            this.toggleButtonDerModeImpedance.Id = "82c36dc9-62b6-4cc2-a992-42d697e2c796";
            this.toggleButtonDerModeImpedance.Location = new System.Drawing.Point(2, 31);
            this.toggleButtonDerModeImpedance.Name = "toggleButtonDerModeImpedance";
            this.toggleButtonDerModeImpedance.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeImpedance.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.DerModeImp)});
            this.toggleButtonDerModeImpedance.TabIndex = 3;
            this.toggleButtonDerModeImpedance.Text = "_Impedance";
            this.toggleButtonDerModeImpedance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toggleButtonDerModeImpedance.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // separatorDerMenuMain
            // 
            this.separatorDerMenuMain.Id = "5289cea9-4ba6-4fd6-ad32-0745294cadc0";
            this.separatorDerMenuMain.Location = new System.Drawing.Point(2, 60);
            this.separatorDerMenuMain.Name = "separatorDerMenuMain";
            this.separatorDerMenuMain.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDerMenuMain.Size = new System.Drawing.Size(183, 7);
            this.separatorDerMenuMain.TabIndex = 15;
            this.separatorDerMenuMain.Text = "separator6";
            // 
            // toggleButtonDerModeAmpMax
            // 
            this.toggleButtonDerModeAmpMax.Id = "d81dfc77-8b01-49cb-8856-76a88cfa0930";
            this.toggleButtonDerModeAmpMax.Location = new System.Drawing.Point(2, 67);
            this.toggleButtonDerModeAmpMax.Name = "toggleButtonDerModeAmpMax";
            this.toggleButtonDerModeAmpMax.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeAmpMax.TabIndex = 9;
            this.toggleButtonDerModeAmpMax.Text = "_Amp PP";
            this.toggleButtonDerModeAmpMax.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // toggleButtonDerModeAmpFactor
            // 
            this.toggleButtonDerModeAmpFactor.Id = "4651d0bd-128f-4c7d-8c66-610c260cc886";
            this.toggleButtonDerModeAmpFactor.Location = new System.Drawing.Point(2, 96);
            this.toggleButtonDerModeAmpFactor.Name = "toggleButtonDerModeAmpFactor";
            this.toggleButtonDerModeAmpFactor.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeAmpFactor.TabIndex = 12;
            this.toggleButtonDerModeAmpFactor.Text = "_Amp Factor";
            this.toggleButtonDerModeAmpFactor.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // toggleButtonDerModeDCFactor
            // 
            this.toggleButtonDerModeDCFactor.Id = "9fc5d28c-bbe9-4043-a262-50fb6efbc491";
            this.toggleButtonDerModeDCFactor.Location = new System.Drawing.Point(2, 125);
            this.toggleButtonDerModeDCFactor.Name = "toggleButtonDerModeDCFactor";
            this.toggleButtonDerModeDCFactor.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeDCFactor.TabIndex = 11;
            this.toggleButtonDerModeDCFactor.Text = "_DC Factor";
            this.toggleButtonDerModeDCFactor.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // separatorDerMenuAmp
            // 
            this.separatorDerMenuAmp.Id = "e27d7a3a-32cd-430a-a90c-2f590ae46c4e";
            this.separatorDerMenuAmp.Location = new System.Drawing.Point(2, 154);
            this.separatorDerMenuAmp.Name = "separatorDerMenuAmp";
            this.separatorDerMenuAmp.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDerMenuAmp.Size = new System.Drawing.Size(183, 7);
            this.separatorDerMenuAmp.TabIndex = LabelNameLengthMax;
            this.separatorDerMenuAmp.Text = "separator9";
            // 
            // toggleButtonDerModeNoise50Amp
            // 
            this.toggleButtonDerModeNoise50Amp.Id = "034434be-83fc-4de6-9385-621b5c864208";
            this.toggleButtonDerModeNoise50Amp.Location = new System.Drawing.Point(2, 161);
            this.toggleButtonDerModeNoise50Amp.Name = "toggleButtonDerModeNoise50Amp";
            this.toggleButtonDerModeNoise50Amp.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeNoise50Amp.TabIndex = 8;
            this.toggleButtonDerModeNoise50Amp.Text = "_Noise 50 PP";
            this.toggleButtonDerModeNoise50Amp.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // toggleButtonDerModeNoise50Factor
            // 
            this.toggleButtonDerModeNoise50Factor.Id = "8b83b2de-9439-4552-8e78-077c2db9d2e0";
            this.toggleButtonDerModeNoise50Factor.Location = new System.Drawing.Point(2, 190);
            this.toggleButtonDerModeNoise50Factor.Name = "toggleButtonDerModeNoise50Factor";
            this.toggleButtonDerModeNoise50Factor.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeNoise50Factor.TabIndex = 13;
            this.toggleButtonDerModeNoise50Factor.Text = "_Noise 50 Factor";
            this.toggleButtonDerModeNoise50Factor.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // separatorDerMenuNoise50
            // 
            this.separatorDerMenuNoise50.Id = "5e37fb5f-8767-4698-998f-4df0122bdacc";
            this.separatorDerMenuNoise50.Location = new System.Drawing.Point(2, 219);
            this.separatorDerMenuNoise50.Name = "separatorDerMenuNoise50";
            this.separatorDerMenuNoise50.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDerMenuNoise50.Size = new System.Drawing.Size(183, 7);
            this.separatorDerMenuNoise50.TabIndex = 21;
            this.separatorDerMenuNoise50.Text = "separator10";
            // 
            // toggleButtonDerModeNoise60Amp
            // 
            this.toggleButtonDerModeNoise60Amp.Id = "ea168e19-cd59-40bf-8b73-2d70349d9acf";
            this.toggleButtonDerModeNoise60Amp.Location = new System.Drawing.Point(2, 226);
            this.toggleButtonDerModeNoise60Amp.Name = "toggleButtonDerModeNoise60Amp";
            this.toggleButtonDerModeNoise60Amp.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeNoise60Amp.TabIndex = 17;
            this.toggleButtonDerModeNoise60Amp.Text = "_Noise 60 PP";
            this.toggleButtonDerModeNoise60Amp.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // toggleButtonDerModeNoise60Factor
            // 
            this.toggleButtonDerModeNoise60Factor.Id = "e00b3ae3-cde3-4c68-854f-086569167706";
            this.toggleButtonDerModeNoise60Factor.Location = new System.Drawing.Point(2, 255);
            this.toggleButtonDerModeNoise60Factor.Name = "toggleButtonDerModeNoise60Factor";
            this.toggleButtonDerModeNoise60Factor.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModeNoise60Factor.TabIndex = 18;
            this.toggleButtonDerModeNoise60Factor.Text = "_Noise 60 Factor";
            this.toggleButtonDerModeNoise60Factor.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // separatorDerMenuNoise60
            // 
            this.separatorDerMenuNoise60.Id = "f3e1566a-5ac1-4483-86cd-d75b0c2709e3";
            this.separatorDerMenuNoise60.Location = new System.Drawing.Point(2, 284);
            this.separatorDerMenuNoise60.Name = "separatorDerMenuNoise60";
            this.separatorDerMenuNoise60.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorDerMenuNoise60.Size = new System.Drawing.Size(183, 7);
            this.separatorDerMenuNoise60.TabIndex = 5;
            this.separatorDerMenuNoise60.Text = "separator2";
            // 
            // toggleButtonDerModePulse
            // 
            this.toggleButtonDerModePulse.Id = "5228492f-82bc-499c-9509-7058378e5c0b";
            this.toggleButtonDerModePulse.Location = new System.Drawing.Point(2, 291);
            this.toggleButtonDerModePulse.Name = "toggleButtonDerModePulse";
            this.toggleButtonDerModePulse.Size = new System.Drawing.Size(183, 29);
            this.toggleButtonDerModePulse.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.DerModePulse)});
            this.toggleButtonDerModePulse.TabIndex = 6;
            this.toggleButtonDerModePulse.Text = "_Pulse|SpO2";
            this.toggleButtonDerModePulse.PressedChanged += new System.EventHandler(this.toggleButtonDerMode_PressedChanged);
            // 
            // separator3
            // 
            this.separator3.Id = "34066f44-d86b-4f5d-a9ef-fa7c2deb552e";
            this.separator3.Location = new System.Drawing.Point(2, 165);
            this.separator3.Name = "separator3";
            this.separator3.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator3.Size = new System.Drawing.Size(159, 5);
            this.separator3.TabIndex = 65;
            this.separator3.Text = "separator3";
            // 
            // separator4
            // 
            this.separator4.Id = "ed7fb5bc-36cf-4803-bee7-fb8c697021a6";
            this.separator4.Location = new System.Drawing.Point(2, 91);
            this.separator4.Name = "separator4";
            this.separator4.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separator4.Size = new System.Drawing.Size(175, 5);
            this.separator4.TabIndex = 36;
            this.separator4.Text = "separator8";
            // 
            // menuButtonTrendRebuildSingle
            // 
            this.menuButtonTrendRebuildSingle.Id = "6b6eba0a-9ba8-46fb-8a3e-60881c5c6461";
            this.menuButtonTrendRebuildSingle.Location = new System.Drawing.Point(2, 45);
            this.menuButtonTrendRebuildSingle.Name = "menuButtonTrendRebuildSingle";
            this.menuButtonTrendRebuildSingle.Size = new System.Drawing.Size(193, 23);
            this.menuButtonTrendRebuildSingle.TabIndex = 56;
            this.menuButtonTrendRebuildSingle.Text = "_Rebuild Single";
            this.menuButtonTrendRebuildSingle.Click += new System.EventHandler(this.menuButtonTrendRebuildSingle_Click);
            // 
            // menuDashboardTimeLine
            // 
            this.menuDashboardTimeLine.AllowShadow = false;
            this.menuDashboardTimeLine.HideByClickingOnParentControl = true;
            this.menuDashboardTimeLine.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorTimeLineTitle,
            this.separatorTrendTimeLineParameters,
            this.buttonTrendT_AbsoluteTime,
            this.buttonTrendT_TimeInfo,
            this.separatorTrendsT_PanelsTitle,
            this.buttonTrendsT_TimeSwitch,
            this.separatorT_Bottom,
            this.buttonTrendsT_BoardSwitch});
            this.menuDashboardTimeLine.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuDashboardTimeLine.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuDashboardTimeLine.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuDashboardTimeLine.Size = new System.Drawing.Size(100, 100);
            // 
            // separatorTimeLineTitle
            // 
            this.separatorTimeLineTitle.Id = "3cfd9d21-0e02-4e6b-97bd-fc76f2be389a";
            this.separatorTimeLineTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTimeLineTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorTimeLineTitle.Name = "separatorTimeLineTitle";
            this.separatorTimeLineTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTimeLineTitle.Size = new System.Drawing.Size(195, 26);
            this.separatorTimeLineTitle.TabIndex = 5;
            this.separatorTimeLineTitle.Text = "_TimeLine";
            // 
            // separatorTrendTimeLineParameters
            // 
            this.separatorTrendTimeLineParameters.Id = "ecf96bec-ec37-4306-b7ac-fcdd51fa6be7";
            this.separatorTrendTimeLineParameters.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendTimeLineParameters.Location = new System.Drawing.Point(2, 28);
            this.separatorTrendTimeLineParameters.Name = "separatorTrendTimeLineParameters";
            this.separatorTrendTimeLineParameters.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendTimeLineParameters.Size = new System.Drawing.Size(195, 26);
            this.separatorTrendTimeLineParameters.TabIndex = 14;
            this.separatorTrendTimeLineParameters.Text = "_Time line Parameters";
            // 
            // buttonTrendT_AbsoluteTime
            // 
            this.buttonTrendT_AbsoluteTime.Id = "3378b587-483c-42cd-8ac1-0b389c4e48c7";
            this.buttonTrendT_AbsoluteTime.Location = new System.Drawing.Point(2, 54);
            this.buttonTrendT_AbsoluteTime.Name = "buttonTrendT_AbsoluteTime";
            this.buttonTrendT_AbsoluteTime.Size = new System.Drawing.Size(195, 29);
            this.buttonTrendT_AbsoluteTime.TabIndex = 13;
            this.buttonTrendT_AbsoluteTime.Text = "_Absolute Time";
            // 
            // buttonTrendT_TimeInfo
            // 
            this.buttonTrendT_TimeInfo.Id = "cabd9e7a-7dbe-4e39-8873-eda2e2d13fa7";
            this.buttonTrendT_TimeInfo.Location = new System.Drawing.Point(2, 83);
            this.buttonTrendT_TimeInfo.Name = "buttonTrendT_TimeInfo";
            this.buttonTrendT_TimeInfo.Size = new System.Drawing.Size(195, 29);
            this.buttonTrendT_TimeInfo.TabIndex = 16;
            this.buttonTrendT_TimeInfo.Text = "_TimeInfo";
            // 
            // separatorTrendsT_PanelsTitle
            // 
            this.separatorTrendsT_PanelsTitle.Id = "decc05fe-8fe8-4452-b76e-0f57a1f92ab0";
            this.separatorTrendsT_PanelsTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendsT_PanelsTitle.Location = new System.Drawing.Point(2, 112);
            this.separatorTrendsT_PanelsTitle.Name = "separatorTrendsT_PanelsTitle";
            this.separatorTrendsT_PanelsTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendsT_PanelsTitle.Size = new System.Drawing.Size(195, 26);
            this.separatorTrendsT_PanelsTitle.TabIndex = 8;
            this.separatorTrendsT_PanelsTitle.Text = "_Navigation";
            // 
            // buttonTrendsT_TimeSwitch
            // 
            this.buttonTrendsT_TimeSwitch.Id = "b081e6c3-8e97-42b2-9db2-bae2712451bb";
            this.buttonTrendsT_TimeSwitch.Location = new System.Drawing.Point(2, 138);
            this.buttonTrendsT_TimeSwitch.Name = "buttonTrendsT_TimeSwitch";
            this.buttonTrendsT_TimeSwitch.Size = new System.Drawing.Size(195, 29);
            this.buttonTrendsT_TimeSwitch.TabIndex = 3;
            this.buttonTrendsT_TimeSwitch.Text = "_Timeline Panel";
            // 
            // separatorT_Bottom
            // 
            this.separatorT_Bottom.Id = "f3656497-e77b-4cb4-99cd-e2565a4fb56e";
            this.separatorT_Bottom.Location = new System.Drawing.Point(2, 167);
            this.separatorT_Bottom.Name = "separatorT_Bottom";
            this.separatorT_Bottom.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorT_Bottom.Size = new System.Drawing.Size(195, 7);
            this.separatorT_Bottom.TabIndex = 11;
            this.separatorT_Bottom.Text = "separator6";
            this.separatorT_Bottom.Visible = false;
            // 
            // buttonTrendsT_BoardSwitch
            // 
            this.buttonTrendsT_BoardSwitch.Id = "f4e7a3fc-fe5a-49c2-ad0a-ee35ffeee1e9";
            this.buttonTrendsT_BoardSwitch.Location = new System.Drawing.Point(2, 174);
            this.buttonTrendsT_BoardSwitch.Name = "buttonTrendsT_BoardSwitch";
            this.buttonTrendsT_BoardSwitch.Size = new System.Drawing.Size(195, 29);
            this.buttonTrendsT_BoardSwitch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ProcTrends_16)});
            this.buttonTrendsT_BoardSwitch.TabIndex = 9;
            this.buttonTrendsT_BoardSwitch.Text = "_Trends Panel";
            // 
            // menuDashboardMaster
            // 
            this.menuDashboardMaster.AllowShadow = false;
            this.menuDashboardMaster.HideByClickingOnParentControl = true;
            this.menuDashboardMaster.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorTrendMasterTitle,
            this.buttonMoveHere,
            this.separatorTrendsM_PanelsTitle,
            this.buttonTrendsM_TimeSwitch,
            this.separatorM_Bottom,
            this.buttonTrendsM_BoardSwitch});
            this.menuDashboardMaster.KeepPopupsWithOffsetPlacementWithinPlacementArea = true;
            this.menuDashboardMaster.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuDashboardMaster.PlacementOffset = new System.Drawing.Size(8, 170);
            this.menuDashboardMaster.Size = new System.Drawing.Size(100, 100);
            // 
            // separatorTrendMasterTitle
            // 
            this.separatorTrendMasterTitle.Id = "cb3f428a-477a-4c64-bab9-a05207486a1c";
            this.separatorTrendMasterTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendMasterTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorTrendMasterTitle.Name = "separatorTrendMasterTitle";
            this.separatorTrendMasterTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendMasterTitle.Size = new System.Drawing.Size(164, 24);
            this.separatorTrendMasterTitle.TabIndex = 5;
            this.separatorTrendMasterTitle.Text = "_Master scroll";
            // 
            // buttonMoveHere
            // 
            this.buttonMoveHere.Id = "ff2074d1-4896-4e52-95a1-0bd2d2a54a32";
            this.buttonMoveHere.Location = new System.Drawing.Point(2, 26);
            this.buttonMoveHere.Name = "buttonMoveHere";
            this.buttonMoveHere.Size = new System.Drawing.Size(164, 27);
            this.buttonMoveHere.TabIndex = 3;
            this.buttonMoveHere.Text = "_Move here";
            // 
            // separatorTrendsM_PanelsTitle
            // 
            this.separatorTrendsM_PanelsTitle.Id = "b93b8b3c-f9ef-416c-ae14-eb0d15cb8ac3";
            this.separatorTrendsM_PanelsTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorTrendsM_PanelsTitle.Location = new System.Drawing.Point(2, 53);
            this.separatorTrendsM_PanelsTitle.Name = "separatorTrendsM_PanelsTitle";
            this.separatorTrendsM_PanelsTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorTrendsM_PanelsTitle.Size = new System.Drawing.Size(164, 24);
            this.separatorTrendsM_PanelsTitle.TabIndex = 7;
            this.separatorTrendsM_PanelsTitle.Text = "_Navigation panels";
            // 
            // buttonTrendsM_TimeSwitch
            // 
            this.buttonTrendsM_TimeSwitch.Id = "fadba9d7-d089-4b43-9aad-4f35546387f2";
            this.buttonTrendsM_TimeSwitch.Location = new System.Drawing.Point(2, 77);
            this.buttonTrendsM_TimeSwitch.Name = "buttonTrendsM_TimeSwitch";
            this.buttonTrendsM_TimeSwitch.Size = new System.Drawing.Size(164, 27);
            this.buttonTrendsM_TimeSwitch.TabIndex = 9;
            this.buttonTrendsM_TimeSwitch.Text = "_Time Line Panel";
            // 
            // separatorM_Bottom
            // 
            this.separatorM_Bottom.Id = "67f474c8-fcf9-45a0-930a-5d69960b53d3";
            this.separatorM_Bottom.Location = new System.Drawing.Point(2, 104);
            this.separatorM_Bottom.Name = "separatorM_Bottom";
            this.separatorM_Bottom.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorM_Bottom.Size = new System.Drawing.Size(164, 6);
            this.separatorM_Bottom.TabIndex = 11;
            this.separatorM_Bottom.Text = "separator6";
            this.separatorM_Bottom.Visible = false;
            // 
            // buttonTrendsM_BoardSwitch
            // 
            this.buttonTrendsM_BoardSwitch.Id = "e1f4e1e5-cffa-4058-9e35-6b2227221b2d";
            this.buttonTrendsM_BoardSwitch.Location = new System.Drawing.Point(2, 110);
            this.buttonTrendsM_BoardSwitch.Name = "buttonTrendsM_BoardSwitch";
            this.buttonTrendsM_BoardSwitch.Size = new System.Drawing.Size(164, 27);
            this.buttonTrendsM_BoardSwitch.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ProcTrends_16)});
            this.buttonTrendsM_BoardSwitch.TabIndex = 8;
            this.buttonTrendsM_BoardSwitch.Text = "_Trends Panel";
            // 
            // button1
            // 
            this.button1.Id = "83455db6-322f-4179-b726-aa5d58783738";
            this.button1.Location = new System.Drawing.Point(2, 175);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(193, 23);
            this.button1.TabIndex = 67;
            this.button1.Text = "_CopyToClipboard Single";
            // 
            // menuEEGComponents
            // 
            this.menuEEGComponents.Items.AddRange(new System.Windows.Forms.Control[] {
            this.separatorComponentsTitle,
            this.buttonCopyScreen_Components,
            this.buttonPrintScreen_Components});
            this.menuEEGComponents.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.menuEEGComponents.PlacementMode = Elegant.Ui.PopupPlacementMode.RightBottom;
            this.menuEEGComponents.PlacementOffset = new System.Drawing.Size(9, 124);
            this.menuEEGComponents.Size = new System.Drawing.Size(100, 100);
            // 
            // separatorComponentsTitle
            // 
            this.separatorComponentsTitle.Id = "438527e7-5308-4785-91bb-c92bec44bd8f";
            this.separatorComponentsTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
            this.separatorComponentsTitle.Location = new System.Drawing.Point(2, 2);
            this.separatorComponentsTitle.Name = "separatorComponentsTitle";
            this.separatorComponentsTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorComponentsTitle.Size = new System.Drawing.Size(201, 26);
            this.separatorComponentsTitle.TabIndex = 3;
            this.separatorComponentsTitle.Text = "_Components";
            // 
            // buttonCopyScreen_Components
            // 
            this.buttonCopyScreen_Components.Id = "2a0d7db1-0dc0-4131-9057-b308ec3e5c23";
            this.buttonCopyScreen_Components.Location = new System.Drawing.Point(2, 28);
            this.buttonCopyScreen_Components.Name = "buttonCopyScreen_Components";
            this.buttonCopyScreen_Components.Size = new System.Drawing.Size(201, 29);
            this.buttonCopyScreen_Components.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CopyToClipboard_16)});
            this.buttonCopyScreen_Components.TabIndex = 4;
            this.buttonCopyScreen_Components.Text = "_Copy Screen";
            // 
            // buttonPrintScreen_Components
            // 
            this.buttonPrintScreen_Components.Id = "18148344-6dd7-4edb-a83d-a7128984705f";
            this.buttonPrintScreen_Components.Location = new System.Drawing.Point(2, 57);
            this.buttonPrintScreen_Components.Name = "buttonPrintScreen_Components";
            this.buttonPrintScreen_Components.Size = new System.Drawing.Size(201, 29);
            this.buttonPrintScreen_Components.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.PrintScreen_16)});
            this.buttonPrintScreen_Components.TabIndex = 5;
            this.buttonPrintScreen_Components.Text = "_buttonPrintScreen";
            // 
            // ContextMenuManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(110F, 110F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ContextMenuManager";
            this.Size = new System.Drawing.Size(766, 569);
            ((System.ComponentModel.ISupportInitialize)(this.menuEEGView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuScrollModes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardTrends)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuProcessing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuVideo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuBFBPresenter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDerMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardTimeLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuDashboardMaster)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.menuEEGComponents)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
