namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string Processing_Progress_ExternalEvents_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_ExternalEvents_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_ICA_ComponentExtract_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_ICA_ComponentExtract_Text", resourceCulture);
            }
        }

        public static string Processing_Progress_ICA_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_ICA_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_Indices_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Indices_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_Measurements_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Measurements_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_MediaCleanUp_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_MediaCleanUp_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_MediaSplit_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_MediaSplit_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_MediaSplitFile_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_MediaSplitFile_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_Spectrum_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Spectrum_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_Spikes_Detecting_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_Spikes_Detecting_Text", resourceCulture);
            }
        }

        public static string Processing_Progress_Spikes_PostProcessing_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_Spikes_PostProcessing_Text", resourceCulture);
            }
        }

        public static string Processing_Progress_Spikes_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Spikes_Title", resourceCulture);
            }
        }

        public static string Processing_Progress_Trends_Postprocessing {
            get {
                return ResourceManager.GetString("Processing_Progress_Trends_Postprocessing", resourceCulture);
            }
        }

        public static string Processing_Progress_Trends_Preprocessing {
            get {
                return ResourceManager.GetString("Processing_Progress_Trends_Preprocessing", resourceCulture);
            }
        }

        public static string Processing_Progress_Trends_Processing {
            get {
                return ResourceManager.GetString("Processing_Progress_Trends_Processing", resourceCulture);
            }
        }

        public static string Processing_Progress_Trends_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Trends_Title", resourceCulture);
            }
        }

        public static string Processing_PublishingProcess {
            get {
                return ResourceManager.GetString("Processing_PublishingProcess", resourceCulture);
            }
        }

        public static string Processing_RangeMode_Average {
            get {
                return ResourceManager.GetString("Processing_RangeMode_Average", resourceCulture);
            }
        }

        public static string Processing_RangeMode_Max {
            get {
                return ResourceManager.GetString("Processing_RangeMode_Max", resourceCulture);
            }
        }

        public static string Processing_RangeMode_Sum {
            get {
                return ResourceManager.GetString("Processing_RangeMode_Sum", resourceCulture);
            }
        }

        public static string Processing_Segments {
            get {
                return ResourceManager.GetString("Processing_Segments", resourceCulture);
            }
        }

        public static string Processing_SeveralProbes {
            get {
                return ResourceManager.GetString("Processing_SeveralProbes", resourceCulture);
            }
        }

        public static string Processing_SingleProbe {
            get {
                return ResourceManager.GetString("Processing_SingleProbe", resourceCulture);
            }
        }

        public static string Processing_Stat_Artifacts {
            get {
                return ResourceManager.GetString("Processing_Stat_Artifacts", resourceCulture);
            }
        }

        public static string Processing_Stat_Excluded {
            get {
                return ResourceManager.GetString("Processing_Stat_Excluded", resourceCulture);
            }
        }

        public static string Processing_Stat_Intervals {
            get {
                return ResourceManager.GetString("Processing_Stat_Intervals", resourceCulture);
            }
        }

        public static string Processing_Stat_Probes {
            get {
                return ResourceManager.GetString("Processing_Stat_Probes", resourceCulture);
            }
        }

        public static string Processing_Stat_Processed {
            get {
                return ResourceManager.GetString("Processing_Stat_Processed", resourceCulture);
            }
        }

        public static string Processing_Stat_Total {
            get {
                return ResourceManager.GetString("Processing_Stat_Total", resourceCulture);
            }
        }

        public static string Processing_Statistics {
            get {
                return ResourceManager.GetString("Processing_Statistics", resourceCulture);
            }
        }

        public static string Processing_Trends_OverwriteHR_Ask {
            get {
                return ResourceManager.GetString("Processing_Trends_OverwriteHR_Ask", resourceCulture);
            }
        }

        public static string Processing_Trends_OverwriteSpikes_Ask {
            get {
                return ResourceManager.GetString("Processing_Trends_OverwriteSpikes_Ask", resourceCulture);
            }
        }
        
        public static string Processing_Type_Coherence {
            get {
                return ResourceManager.GetString("Processing_Type_Coherence", resourceCulture);
            }
        }

        public static string Processing_Type_Correlation {
            get {
                return ResourceManager.GetString("Processing_Type_Correlation", resourceCulture);
            }
        }

        public static string Processing_Type_Indices {
            get {
                return ResourceManager.GetString("Processing_Type_Indices", resourceCulture);
            }
        }

        public static string Processing_Type_Mapping {
            get {
                return ResourceManager.GetString("Processing_Type_Mapping", resourceCulture);
            }
        }

        public static string Processing_Type_Measurement {
            get {
                return ResourceManager.GetString("Processing_Type_Measurement", resourceCulture);
            }
        }

        public static string Processing_Type_Spectrum {
            get {
                return ResourceManager.GetString("Processing_Type_Spectrum", resourceCulture);
            }
        }

        public static string Processing_Type_Trends {
            get {
                return ResourceManager.GetString("Processing_Type_Trends", resourceCulture);
            }
        }

        public static string Processing_ValueMode_Amplitude {
            get {
                return ResourceManager.GetString("Processing_ValueMode_Amplitude", resourceCulture);
            }
        }

        public static string Processing_ValueMode_Asymmetry {
            get {
                return ResourceManager.GetString("Processing_ValueMode_Asymmetry", resourceCulture);
            }
        }

        public static string Processing_ValueMode_Normalization {
            get {
                return ResourceManager.GetString("Processing_ValueMode_Normalization", resourceCulture);
            }
        }

        public static string Processing_ValueMode_Power {
            get {
                return ResourceManager.GetString("Processing_ValueMode_Power", resourceCulture);
            }
        }

        public static string Processing_ValueMode_SqrtAmplitude {
            get {
                return ResourceManager.GetString("Processing_ValueMode_SqrtAmplitude", resourceCulture);
            }
        }

        public static string Processing_ViewMode_Bands {
            get {
                return ResourceManager.GetString("Processing_ViewMode_Bands", resourceCulture);
            }
        }

        public static string Processing_ViewMode_GraphFreq {
            get {
                return ResourceManager.GetString("Processing_ViewMode_GraphFreq", resourceCulture);
            }
        }

        public static string Processing_ViewMode_GraphTime {
            get {
                return ResourceManager.GetString("Processing_ViewMode_GraphTime", resourceCulture);
            }
        }

        public static string Processing_ViewMode_LigaMaps {
            get {
                return ResourceManager.GetString("Processing_ViewMode_LigaMaps", resourceCulture);
            }
        }

        public static string Processing_ViewMode_Maps {
            get {
                return ResourceManager.GetString("Processing_ViewMode_Maps", resourceCulture);
            }
        }

        public static string Processing_ViewMode_Tables {
            get {
                return ResourceManager.GetString("Processing_ViewMode_Tables", resourceCulture);
            }
        }

        public static string Processing_ViewMode_TimeCharts {
            get {
                return ResourceManager.GetString("Processing_ViewMode_TimeCharts", resourceCulture);
            }
        }

        public static string ProcessingWindow_CloseMagnifyMode {
            get {
                return ResourceManager.GetString("ProcessingWindow_CloseMagnifyMode", resourceCulture);
            }
        }

        public static string ProcessingWindow_Epoch_Text {
            get {
                return ResourceManager.GetString("ProcessingWindow_Epoch_Text", resourceCulture);
            }
        }

        public static string ProcessingWindow_labelDetailsCaption_Text {
            get {
                return ResourceManager.GetString("ProcessingWindow_labelDetailsCaption_Text", resourceCulture);
            }
        }

        public static string ProcessingWindow_Table_Average {
            get {
                return ResourceManager.GetString("ProcessingWindow_Table_Average", resourceCulture);
            }
        }

        public static string ProcessingWindow_Table_Lead {
            get {
                return ResourceManager.GetString("ProcessingWindow_Table_Lead", resourceCulture);
            }
        }

        public static string ProcessingWindow_Table_Pair {
            get {
                return ResourceManager.GetString("ProcessingWindow_Table_Pair", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Coherence {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Coherence", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Correlation {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Correlation", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Indices {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Indices", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Mapping {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Mapping", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Measures {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Measures", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Spectrum {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Spectrum", resourceCulture);
            }
        }

        public static string ProcessingWindow_Title_Trends {
            get {
                return ResourceManager.GetString("ProcessingWindow_Title_Trends", resourceCulture);
            }
        }

        public static string PublishDlg_Caption {
            get {
                return ResourceManager.GetString("PublishDlg_Caption", resourceCulture);
            }
        }

        public static string PublishDlg_CheckAddTitle_Text {
            get {
                return ResourceManager.GetString("PublishDlg_CheckAddTitle_Text", resourceCulture);
            }
        }

        public static string PublishDlg_CheckAddTitle_Tip {
            get {
                return ResourceManager.GetString("PublishDlg_CheckAddTitle_Tip", resourceCulture);
            }
        }

        public static string PublishDlg_CheckShowUnitsInColumns_Text {
            get {
                return ResourceManager.GetString("PublishDlg_CheckShowUnitsInColumns_Text", resourceCulture);
            }
        }

        public static string PublishDlg_CheckShowUnitsInColumns_Tip {
            get {
                return ResourceManager.GetString("PublishDlg_CheckShowUnitsInColumns_Tip", resourceCulture);
            }
        }

        public static string PublishDlg_CheckVertically_Text {
            get {
                return ResourceManager.GetString("PublishDlg_CheckVertically_Text", resourceCulture);
            }
        }

        public static string PublishDlg_CheckVertically_Tip {
            get {
                return ResourceManager.GetString("PublishDlg_CheckVertically_Tip", resourceCulture);
            }
        }

        public static string PublishDlg_labelUnits_Text {
            get {
                return ResourceManager.GetString("PublishDlg_labelUnits_Text", resourceCulture);
            }
        }

        public static string PublishDlg_labelUnits_Tip {
            get {
                return ResourceManager.GetString("PublishDlg_labelUnits_Tip", resourceCulture);
            }
        }

        public static string PublishDlg_separatorBands {
            get {
                return ResourceManager.GetString("PublishDlg_separatorBands", resourceCulture);
            }
        }

        public static string PublishDlg_separatorPicture {
            get {
                return ResourceManager.GetString("PublishDlg_separatorPicture", resourceCulture);
            }
        }

        public static string PublishDlg_separatorSettings {
            get {
                return ResourceManager.GetString("PublishDlg_separatorSettings", resourceCulture);
            }
        }

        public static string PublishDlg_UnitsCell {
            get {
                return ResourceManager.GetString("PublishDlg_UnitsCell", resourceCulture);
            }
        }

        public static string PublishDlg_UnitsHeader {
            get {
                return ResourceManager.GetString("PublishDlg_UnitsHeader", resourceCulture);
            }
        }

        public static string PublishDlg_Zoom_Tip {
            get {
                return ResourceManager.GetString("PublishDlg_Zoom_Tip", resourceCulture);
            }
        }

        public static string PublishDlg_ZoomLabel_Text {
            get {
                return ResourceManager.GetString("PublishDlg_ZoomLabel_Text", resourceCulture);
            }
        }

        public static string PulseOxyDialog_Caption {
            get {
                return ResourceManager.GetString("PulseOxyDialog_Caption", resourceCulture);
            }
        }

        public static string PulseOxyDialog_PulseValue_Tip {
            get {
                return ResourceManager.GetString("PulseOxyDialog_PulseValue_Tip", resourceCulture);
            }
        }

        public static string PulseOxyDialog_SaturationValue_Tip {
            get {
                return ResourceManager.GetString("PulseOxyDialog_SaturationValue_Tip", resourceCulture);
            }
        }

        public static string PulseOxyDialog_separatorPulse {
            get {
                return ResourceManager.GetString("PulseOxyDialog_separatorPulse", resourceCulture);
            }
        }

        public static string PulseOxyDialog_separatorSaturation {
            get {
                return ResourceManager.GetString("PulseOxyDialog_separatorSaturation", resourceCulture);
            }
        }

        public static string PulseOxyDialog_Warning_NoChannel {
            get {
                return ResourceManager.GetString("PulseOxyDialog_Warning_NoChannel", resourceCulture);
            }
        }

        public static string PulseOxyDialog_Warning_NoSensor {
            get {
                return ResourceManager.GetString("PulseOxyDialog_Warning_NoSensor", resourceCulture);
            }
        }

        public static string PulseOxyDialog_Warning_NoSession {
            get {
                return ResourceManager.GetString("PulseOxyDialog_Warning_NoSession", resourceCulture);
            }
        }

        public static string RegistrationDlg_Caption {
            get {
                return ResourceManager.GetString("RegistrationDlg_Caption", resourceCulture);
            }
        }

        public static string RegistrationDlg_CommentSeparator {
            get {
                return ResourceManager.GetString("RegistrationDlg_CommentSeparator", resourceCulture);
            }
        }

        public static string RegistrationDlg_CompanyLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_CompanyLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_ContactInfoSeparator {
            get {
                return ResourceManager.GetString("RegistrationDlg_ContactInfoSeparator", resourceCulture);
            }
        }

        public static string RegistrationDlg_CountryInfo_None {
            get {
                return ResourceManager.GetString("RegistrationDlg_CountryInfo_None", resourceCulture);
            }
        }

        public static string RegistrationDlg_CountryInfo_Other {
            get {
                return ResourceManager.GetString("RegistrationDlg_CountryInfo_Other", resourceCulture);
            }
        }

        public static string RegistrationDlg_CountryLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_CountryLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_EmailLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_EmailLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_InstallationIdLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_InstallationIdLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_LabelHeader {
            get {
                return ResourceManager.GetString("RegistrationDlg_LabelHeader", resourceCulture);
            }
        }

        public static string RegistrationDlg_MarkedFieldsAreRequiredLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_MarkedFieldsAreRequiredLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_NameLabel {
            get {
                return ResourceManager.GetString("RegistrationDlg_NameLabel", resourceCulture);
            }
        }

        public static string RegistrationDlg_Registration {
            get {
                return ResourceManager.GetString("RegistrationDlg_Registration", resourceCulture);
            }
        }

        public static string RegistrationDlg_RegistrationFailed {
            get {
                return ResourceManager.GetString("RegistrationDlg_RegistrationFailed", resourceCulture);
            }
        }

        public static string RegistrationDlg_RegistrationFailed_ContactUs {
            get {
                return ResourceManager.GetString("RegistrationDlg_RegistrationFailed_ContactUs", resourceCulture);
            }
        }

        public static string RegistrationDlg_SendButton {
            get {
                return ResourceManager.GetString("RegistrationDlg_SendButton", resourceCulture);
            }
        }

        public static string Ribbon_Button_ICARecalculate {
            get {
                return ResourceManager.GetString("Ribbon_Button_ICARecalculate", resourceCulture);
            }
        }

        public static string Ribbon_Button_ICARecalculate_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Button_ICARecalculate_Tip", resourceCulture);
            }
        }

        public static string Ribbon_Button_ICAWindow {
            get {
                return ResourceManager.GetString("Ribbon_Button_ICAWindow", resourceCulture);
            }
        }

        public static string Ribbon_Button_ICAWindow_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Button_ICAWindow_Tip", resourceCulture);
            }
        }

        public static string Ribbon_Button_LSL_Receive_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Button_LSL_Receive_Tip", resourceCulture);
            }
        }

        public static string Ribbon_Button_LSL_Send_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Button_LSL_Send_Tip", resourceCulture);
            }
        }

        public static string Ribbon_Button_Test_Text {
            get {
                return ResourceManager.GetString("Ribbon_Button_Test_Text", resourceCulture);
            }
        }

        public static string Ribbon_Button_Test_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Button_Test_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAcousticPause_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAcousticPause_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAcousticStart_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAcousticStart_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAcousticStop_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAcousticStop_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArrangeAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArrangeAll_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArrangeAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArrangeAll_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactRemove_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactRemove_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactRemoveAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactRemoveAll_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactRemoveSelect_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactRemoveSelect_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactRemoveSingle_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactRemoveSingle_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactsRemoveAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactsRemoveAll_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonArtifactsRemoveSingle_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonArtifactsRemoveSingle_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAudioMinus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAudioMinus_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAudioPlus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAudioPlus_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAutoBaseline_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAutoBaseline_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAutoBaseline_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAutoBaseline_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonAutoDescription_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonAutoDescription_Text", resourceCulture);
            }
        }

        public static string Ribbon_buttonAutoDescription_Tip {
            get {
                return ResourceManager.GetString("Ribbon_buttonAutoDescription_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAutomaticMarkButton_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAutomaticMarkButton_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonAutomaticMarkList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonAutomaticMarkList_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonBFBReport_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonBFBReport_Text", resourceCulture);
            }
        }

        public static string Ribbon_buttonBFBReport_Tip {
            get {
                return ResourceManager.GetString("Ribbon_buttonBFBReport_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonComputeWizard_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonComputeWizard_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonComputeWizard_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonComputeWizard_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonConvertToPdf_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonConvertToPdf_Text", resourceCulture);
            }
        }

        public static string Ribbon_buttonConvertToPdf_Tip {
            get {
                return ResourceManager.GetString("Ribbon_buttonConvertToPdf_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonCopyToClipboard_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonCopyToClipboard_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonCopyToClipboard_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonCopyToClipboard_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonCopyToConclusion_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonCopyToConclusion_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonCopyToConclusion_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonCopyToConclusion_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonCopyToWizard_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonCopyToWizard_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonDataBase_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonDataBase_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonDetectSpikes_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonDetectSpikes_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonDetectSpikes_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonDetectSpikes_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGCoherence_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGCoherence_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGCoherence_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGCoherence_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGCorrelation_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGCorrelation_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGCorrelation_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGCorrelation_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGIndice_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGIndice_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGIndice_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGIndice_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGMapping_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGMapping_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGMapping_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGMapping_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGMeasure_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGMeasure_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGMeasure_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGMeasure_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGSpectrum_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGSpectrum_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGSpectrum_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGSpectrum_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGTrends_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGTrends_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEEGTrends_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEEGTrends_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochManualMark_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochManualMark_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochManualMark_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochManualMark_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemove_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemove_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemove_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemove_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemoveAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemoveAll_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemoveAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemoveAll_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemoveSelect_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemoveSelect_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemoveSingle_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemoveSingle_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochRemoveSingle_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochRemoveSingle_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochSwitchAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochSwitchAll_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonEpochSwitchAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonEpochSwitchAll_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonERPPause_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonERPPause_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonERPStart_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonERPStart_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonERPStop_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonERPStop_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonFindMarkers_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonFindMarkers_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonFindMarkers_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonFindMarkers_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonFirstChunk_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonFirstChunk_Tip", resourceCulture);
            }
        }

        public static string Ribbon_buttonFitToPage_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonFitToPage_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonFitToPage_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonFitToPage_Tip", resourceCulture);
            }
        }

        public static string Ribbon_ButtonHideAllArtifact_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonHideAllArtifact_Text", resourceCulture);
            }
        }

        public static string Ribbon_ButtonHideAllArtifact_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonHideAllArtifact_Tip", resourceCulture);
            }
        }
    }
}
