namespace Ralvidor.EEG9 {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        public static string ApplicationOptionsDlg_ToggleButtonPlugins_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonPlugins_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonPrint_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonPrint_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonPrint_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonPrint_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonSoundLibrary_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonSoundLibrary_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonSoundLibrary_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonSoundLibrary_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonSpectrum_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonSpectrum_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonSpectrum_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonSpectrum_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonStimulationPrograms_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonVideo_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonVideo_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonVideo_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonVideo_Tip", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonViewParams_Text {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonViewParams_Text", resourceCulture);
            }
        }
        
        public static string ApplicationOptionsDlg_ToggleButtonViewParams_Tip {
            get {
                return ResourceManager.GetString("ApplicationOptionsDlg_ToggleButtonViewParams_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_CheckBoxAmplitudeThreshold_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_CheckBoxAmplitudeThreshold_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_checkBoxAmplitudeThreshold_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_checkBoxAmplitudeThreshold_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_CheckBoxArtifactCollapse_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_CheckBoxArtifactCollapse_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_CheckBoxClearPrevious_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_CheckBoxClearPrevious_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_checkBoxClearPrevious_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_checkBoxClearPrevious_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_CheckBoxFastWaves_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_CheckBoxFastWaves_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_checkBoxFastWaves_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_checkBoxFastWaves_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_CheckBoxSlowWaves_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_CheckBoxSlowWaves_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_checkBoxSlowWaves_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_checkBoxSlowWaves_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_ComboBoxCheckChannels_All_Item {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_ComboBoxCheckChannels_All_Item", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_ComboBoxCheckChannels_LabelText {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_ComboBoxCheckChannels_LabelText", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_ComboBoxCheckChannels_OnlyEEG_Item {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_ComboBoxCheckChannels_OnlyEEG_Item", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_ComboBoxCheckChannels_OnlyPoly_Item {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_ComboBoxCheckChannels_OnlyPoly_Item", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_FastWaveFreqRangeErr_Msg {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_FastWaveFreqRangeErr_Msg", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_galleryCheckChannels_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_galleryCheckChannels_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_labelCaption_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_labelCaption_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownAmplitudeThreshold_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownAmplitudeThreshold_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownAmplitudeThreshold_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownAmplitudeThreshold_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownFastWavesFreqFrom_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownFastWavesFreqFrom_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownFastWavesFreqTo_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownFastWavesFreqTo_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownFastWavesThreshold_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownFastWavesThreshold_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownFastWavesThreshold_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownFastWavesThreshold_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_NumericUpDownFreqFrom_LabelText {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_NumericUpDownFreqFrom_LabelText", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_NumericUpDownFreqTo_LabelText {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_NumericUpDownFreqTo_LabelText", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_NumericUpDownIntervalAfter_LabelText {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_NumericUpDownIntervalAfter_LabelText", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownIntervalAfter_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownIntervalAfter_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_NumericUpDownIntervalBefore_LabelText {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_NumericUpDownIntervalBefore_LabelText", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownIntervalBefore_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownIntervalBefore_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownSlowWavesFreqFrom_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownSlowWavesFreqFrom_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownSlowWavesFreqTo_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownSlowWavesFreqTo_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownSlowWavesThreshold_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownSlowWavesThreshold_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_numericUpDownSlowWavesThreshold_Tip {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_numericUpDownSlowWavesThreshold_Tip", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_sepAmplitude_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_sepAmplitude_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_sepMisc_Text {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_sepMisc_Text", resourceCulture);
            }
        }
        
        public static string ArtifactOptionsPage_SlowWaveFreqRangeErr_Msg {
            get {
                return ResourceManager.GetString("ArtifactOptionsPage_SlowWaveFreqRangeErr_Msg", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonAddBandSet_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonAddBandSet_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonAddRange_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonAddRange_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonCloneRange_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonCloneRange_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonCopyBandSet_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonCopyBandSet_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonDeleteBandSet_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonDeleteBandSet_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonDeleteRange_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonDeleteRange_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonDownBandSet_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonDownBandSet_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonDownRange_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonDownRange_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonUpBandSet_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonUpBandSet_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_buttonUpRange_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_buttonUpRange_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Caption {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_ColorTransparent {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_ColorTransparent", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_ContainsExpression {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_ContainsExpression", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_DuplicateName {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_DuplicateName", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_DuplicateRange {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_DuplicateRange", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_InvalidRange {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_InvalidRange", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_NameNotSet {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_NameNotSet", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_NoFormula {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_NoFormula", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Error_NoFormulaEnabled {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Error_NoFormulaEnabled", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_galleryBandIcon_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_galleryBandIcon_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColColor_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColColor_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColMax {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColMax", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColMax_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColMax_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColMin {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColMin", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColMin_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColMin_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColName {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColName", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColName_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColName_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_Grid_ColUsing_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_Grid_ColUsing_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_NewBandSetName {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_NewBandSetName", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_SeparatorBandrangesList {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_SeparatorBandrangesList", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_SeparatorBands {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_SeparatorBands", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_textBoxBandName_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_textBoxBandName_Tip", resourceCulture);
            }
        }
        
        public static string BandrangesOptionsPage_textBoxBandShortcut_Tip {
            get {
                return ResourceManager.GetString("BandrangesOptionsPage_textBoxBandShortcut_Tip", resourceCulture);
            }
        }
        
        public static string Bio_Report_Bands {
            get {
                return ResourceManager.GetString("Bio_Report_Bands", resourceCulture);
            }
        }
        
        public static string Bio_Report_Bands_Error {
            get {
                return ResourceManager.GetString("Bio_Report_Bands_Error", resourceCulture);
            }
        }
        
        public static string Bio_Report_BFB_GameType {
            get {
                return ResourceManager.GetString("Bio_Report_BFB_GameType", resourceCulture);
            }
        }
        
        public static string Bio_Report_BFB_Type {
            get {
                return ResourceManager.GetString("Bio_Report_BFB_Type", resourceCulture);
            }
        }
        
        public static string Bio_Report_Channels {
            get {
                return ResourceManager.GetString("Bio_Report_Channels", resourceCulture);
            }
        }
        
        public static string Bio_Report_Comment {
            get {
                return ResourceManager.GetString("Bio_Report_Comment", resourceCulture);
            }
        }
        
        public static string Bio_Report_Criteria_Above {
            get {
                return ResourceManager.GetString("Bio_Report_Criteria_Above", resourceCulture);
            }
        }
        
        public static string Bio_Report_Criteria_Below {
            get {
                return ResourceManager.GetString("Bio_Report_Criteria_Below", resourceCulture);
            }
        }
        
        public static string Bio_Report_Description {
            get {
                return ResourceManager.GetString("Bio_Report_Description", resourceCulture);
            }
        }
        
        public static string Bio_Report_Edge {
            get {
                return ResourceManager.GetString("Bio_Report_Edge", resourceCulture);
            }
        }
        
        public static string Bio_Report_NoBands {
            get {
                return ResourceManager.GetString("Bio_Report_NoBands", resourceCulture);
            }
        }
        
        public static string Bio_Report_NoDataForTrends {
            get {
                return ResourceManager.GetString("Bio_Report_NoDataForTrends", resourceCulture);
            }
        }
        
        public static string Bio_Report_NoStages {
            get {
                return ResourceManager.GetString("Bio_Report_NoStages", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProbeAverageValue {
            get {
                return ResourceManager.GetString("Bio_Report_ProbeAverageValue", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProbeDuration {
            get {
                return ResourceManager.GetString("Bio_Report_ProbeDuration", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProbeEfficiency {
            get {
                return ResourceManager.GetString("Bio_Report_ProbeEfficiency", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProbeName {
            get {
                return ResourceManager.GetString("Bio_Report_ProbeName", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProbeTime {
            get {
                return ResourceManager.GetString("Bio_Report_ProbeTime", resourceCulture);
            }
        }
        
        public static string Bio_Report_Progress_GatheringDataForSession {
            get {
                return ResourceManager.GetString("Bio_Report_Progress_GatheringDataForSession", resourceCulture);
            }
        }
        
        public static string Bio_Report_Progress_GatheringDataForTotal {
            get {
                return ResourceManager.GetString("Bio_Report_Progress_GatheringDataForTotal", resourceCulture);
            }
        }
        
        public static string Bio_Report_Progress_sessionError {
            get {
                return ResourceManager.GetString("Bio_Report_Progress_sessionError", resourceCulture);
            }
        }
        
        public static string Bio_Report_Progress_Title {
            get {
                return ResourceManager.GetString("Bio_Report_Progress_Title", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProtocolFormula {
            get {
                return ResourceManager.GetString("Bio_Report_ProtocolFormula", resourceCulture);
            }
        }
        
        public static string Bio_Report_ProtocolName {
            get {
                return ResourceManager.GetString("Bio_Report_ProtocolName", resourceCulture);
            }
        }
        
        public static string Bio_Report_Session {
            get {
                return ResourceManager.GetString("Bio_Report_Session", resourceCulture);
            }
        }
        
        public static string Bio_Report_SessionNumbers {
            get {
                return ResourceManager.GetString("Bio_Report_SessionNumbers", resourceCulture);
            }
        }
        
        public static string Bio_Report_Title {
            get {
                return ResourceManager.GetString("Bio_Report_Title", resourceCulture);
            }
        }
        
        public static string Bio_Report_Trend_Bands {
            get {
                return ResourceManager.GetString("Bio_Report_Trend_Bands", resourceCulture);
            }
        }
        
        public static string Bio_Report_Trend_BFB {
            get {
                return ResourceManager.GetString("Bio_Report_Trend_BFB", resourceCulture);
            }
        }
        
        public static string Bio_Report_Trend_BFB_Total {
            get {
                return ResourceManager.GetString("Bio_Report_Trend_BFB_Total", resourceCulture);
            }
        }
        
        public static string Bio_Report_Trend_DSA {
            get {
                return ResourceManager.GetString("Bio_Report_Trend_DSA", resourceCulture);
            }
        }
        
        public static string Bio_Report_Trend_Index {
            get {
                return ResourceManager.GetString("Bio_Report_Trend_Index", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Init_Wait_Title {
            get {
                return ResourceManager.GetString("Bio_Scenario_Init_Wait_Title", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Message_Final {
            get {
                return ResourceManager.GetString("Bio_Scenario_Message_Final", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Message_UserRequestMessageMask {
            get {
                return ResourceManager.GetString("Bio_Scenario_Message_UserRequestMessageMask", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Message_UserRequestTextMask {
            get {
                return ResourceManager.GetString("Bio_Scenario_Message_UserRequestTextMask", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Occurrence_NoProbe {
            get {
                return ResourceManager.GetString("Bio_Scenario_Occurrence_NoProbe", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Occurrence_PauseText {
            get {
                return ResourceManager.GetString("Bio_Scenario_Occurrence_PauseText", resourceCulture);
            }
        }
        
        public static string Bio_Scenario_Occurrence_ResumeText {
            get {
                return ResourceManager.GetString("Bio_Scenario_Occurrence_ResumeText", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonCalibrate_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonCalibrate_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonCalibrateLowerBound {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonCalibrateLowerBound", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonCalibrateManualDec_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonCalibrateManualDec_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonCalibrateManualInc_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonCalibrateManualInc_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonCalibrateUpperBound {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonCalibrateUpperBound", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonEdge_Auto_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonEdge_Auto_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonEdge_Auto_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonEdge_Auto_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonEdge_Manual_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonEdge_Manual_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonEdge_Manual_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonEdge_Manual_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonManualStop_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonManualStop_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonPause_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonPause_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonResting_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonResting_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonScenario_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonScenario_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonStart_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonStart_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonStop_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonStop_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonTraining_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonTraining_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_buttonTypes_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_buttonTypes_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_Caption {
            get {
                return ResourceManager.GetString("BioControlDlg_Caption", resourceCulture);
            }
        }
        
        public static string BioControlDlg_Category_External_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_Category_External_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_Category_Games_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_Category_Games_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_Category_Standard_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_Category_Standard_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_galleryScenario_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_galleryScenario_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_galleryTypes_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_galleryTypes_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_labelAdaptivity_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_labelAdaptivity_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_labelAdaptivity_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_labelAdaptivity_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_labelBias_Text {
            get {
                return ResourceManager.GetString("BioControlDlg_labelBias_Text", resourceCulture);
            }
        }
        
        public static string BioControlDlg_labelBias_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_labelBias_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_labelFormula_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_labelFormula_Tip", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorControl {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorControl", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorFormula {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorFormula", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorGauge {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorGauge", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorPlayer {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorPlayer", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorScenario {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorScenario", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorScenarioEntries {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorScenarioEntries", resourceCulture);
            }
        }
        
        public static string BioControlDlg_separatorType {
            get {
                return ResourceManager.GetString("BioControlDlg_separatorType", resourceCulture);
            }
        }
        
        public static string BioControlDlg_sliderEdge_Tip {
            get {
                return ResourceManager.GetString("BioControlDlg_sliderEdge_Tip", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonEditList_Text {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonEditList_Text", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonEditList_Tip {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonEditList_Tip", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonIndividualRest_Text {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonIndividualRest_Text", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonIndividualRest_Tip {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonIndividualRest_Tip", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonRestart_Text {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonRestart_Text", resourceCulture);
            }
        }
        
        public static string Biofeedback_SettingsDlg_buttonRestart_Tip {
            get {
                return ResourceManager.GetString("Biofeedback_SettingsDlg_buttonRestart_Tip", resourceCulture);
            }
        }
    }
}
