namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string LabelsOptionsPage_galleryLabelStyle_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_galleryLabelStyle_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_Label_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_Label_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelBkLbl_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelBkLbl_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelFrmColLbl_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelFrmColLbl_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelIcon_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelIcon_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelName_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelName_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelShortcut_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelShortcut_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelStyle_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelStyle_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_LabelTxtColLbl_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_LabelTxtColLbl_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_NewLabel {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_NewLabel", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_NewProbe {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_NewProbe", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ProbeIcon_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ProbeIcon_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ProbeName_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ProbeName_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ProbeShortcut_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ProbeShortcut_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_separatorLabels {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_separatorLabels", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_separatorProbes {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_separatorProbes", resourceCulture);
            }
        }
        
        public static string Licence_ActivatingCode_FailedNoConnection {
            get {
                return ResourceManager.GetString("Licence_ActivatingCode_FailedNoConnection", resourceCulture);
            }
        }
        
        public static string Licence_ActivatingCode_FailedNotServiceUnavailable {
            get {
                return ResourceManager.GetString("Licence_ActivatingCode_FailedNotServiceUnavailable", resourceCulture);
            }
        }
        
        public static string Licence_ActivatingCode_FailedNotValid {
            get {
                return ResourceManager.GetString("Licence_ActivatingCode_FailedNotValid", resourceCulture);
            }
        }
        
        public static string Licence_ActivatingCode_FailedTitle {
            get {
                return ResourceManager.GetString("Licence_ActivatingCode_FailedTitle", resourceCulture);
            }
        }
        
        public static string Licence_ActivatingCode_Title {
            get {
                return ResourceManager.GetString("Licence_ActivatingCode_Title", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_buttonActivate_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_buttonActivate_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_buttonActivate_Tip {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_buttonActivate_Tip", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_buttonReset_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_buttonReset_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_buttonReset_Tip {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_buttonReset_Tip", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_buttonSelectFile_Tip {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_buttonSelectFile_Tip", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_Caption {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_Caption", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_labelInternetRequired_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_labelInternetRequired_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_labelMainTitle_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_labelMainTitle_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_RadioButtonLicenseCode_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_RadioButtonLicenseCode_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_RadioButtonLicenseCode_Tip {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_RadioButtonLicenseCode_Tip", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_RadioButtonLicenseFile_Text {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_RadioButtonLicenseFile_Text", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_RadioButtonLicenseFile_Tip {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_RadioButtonLicenseFile_Tip", resourceCulture);
            }
        }
        
        public static string Licence_ActivationDialog_separatorParameters_Test {
            get {
                return ResourceManager.GetString("Licence_ActivationDialog_separatorParameters_Test", resourceCulture);
            }
        }
        
        public static string Licence_ElectronicKey_InvalidKey {
            get {
                return ResourceManager.GetString("Licence_ElectronicKey_InvalidKey", resourceCulture);
            }
        }
        
        public static string Licence_ElectronicKey_InvalidSize {
            get {
                return ResourceManager.GetString("Licence_ElectronicKey_InvalidSize", resourceCulture);
            }
        }
        
        public static string Licence_ElectronicKey_UnknownError {
            get {
                return ResourceManager.GetString("Licence_ElectronicKey_UnknownError", resourceCulture);
            }
        }
        
        public static string Licence_Error_ServiceAccessError {
            get {
                return ResourceManager.GetString("Licence_Error_ServiceAccessError", resourceCulture);
            }
        }
        
        public static string Licence_Error_TrialExpired {
            get {
                return ResourceManager.GetString("Licence_Error_TrialExpired", resourceCulture);
            }
        }
        
        public static string Licence_Error_TrialExpiredSoon {
            get {
                return ResourceManager.GetString("Licence_Error_TrialExpiredSoon", resourceCulture);
            }
        }
        
        public static string Licence_Error_Warning {
            get {
                return ResourceManager.GetString("Licence_Error_Warning", resourceCulture);
            }
        }
        
        public static string Licence_feature_AdvancedImport {
            get {
                return ResourceManager.GetString("Licence_feature_AdvancedImport", resourceCulture);
            }
        }
        
        public static string Licence_feature_Biofeedback {
            get {
                return ResourceManager.GetString("Licence_feature_Biofeedback", resourceCulture);
            }
        }
        
        public static string Licence_feature_CFM {
            get {
                return ResourceManager.GetString("Licence_feature_CFM", resourceCulture);
            }
        }
        
        public static string Licence_feature_ERP {
            get {
                return ResourceManager.GetString("Licence_feature_ERP", resourceCulture);
            }
        }
        
        public static string Licence_feature_LSL {
            get {
                return ResourceManager.GetString("Licence_feature_LSL", resourceCulture);
            }
        }
        
        public static string Licence_feature_MCS {
            get {
                return ResourceManager.GetString("Licence_feature_MCS", resourceCulture);
            }
        }
        
        public static string Licence_feature_Ralvidor {
            get {
                return ResourceManager.GetString("Licence_feature_Ralvidor", resourceCulture);
            }
        }
        
        public static string Licence_feature_Trends {
            get {
                return ResourceManager.GetString("Licence_feature_Trends", resourceCulture);
            }
        }
        
        public static string Licence_feature_TrendsOnline {
            get {
                return ResourceManager.GetString("Licence_feature_TrendsOnline", resourceCulture);
            }
        }
        
        public static string Licence_feature_Video {
            get {
                return ResourceManager.GetString("Licence_feature_Video", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_Closed {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_Closed", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_ConnectionError {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_ConnectionError", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_Error {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_Error", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_OpenedByCode_Expired {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_OpenedByCode_Expired", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_OpenedByCode_Forever {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_OpenedByCode_Forever", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_OpenedByCode_Until {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_OpenedByCode_Until", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_OpenedByUSB_Forever {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_OpenedByUSB_Forever", resourceCulture);
            }
        }
        
        public static string Licence_FeatureStatus_OpenedDefault_Forever {
            get {
                return ResourceManager.GetString("Licence_FeatureStatus_OpenedDefault_Forever", resourceCulture);
            }
        }
        
        public static string Licence_FileDlg_Filter_Key {
            get {
                return ResourceManager.GetString("Licence_FileDlg_Filter_Key", resourceCulture);
            }
        }
        
        public static string Licence_FileDlg_Title {
            get {
                return ResourceManager.GetString("Licence_FileDlg_Title", resourceCulture);
            }
        }
        
        public static string Licence_Progress_Activating {
            get {
                return ResourceManager.GetString("Licence_Progress_Activating", resourceCulture);
            }
        }
        
        public static string Licence_Progress_Caption {
            get {
                return ResourceManager.GetString("Licence_Progress_Caption", resourceCulture);
            }
        }
        
        public static string Licence_Progress_CHECK_BY_ACTIVATION_CODE {
            get {
                return ResourceManager.GetString("Licence_Progress_CHECK_BY_ACTIVATION_CODE", resourceCulture);
            }
        }
        
        public static string Licence_Progress_CHECK_BY_KEY {
            get {
                return ResourceManager.GetString("Licence_Progress_CHECK_BY_KEY", resourceCulture);
            }
        }
        
        public static string Licence_Progress_SEARCH_KEYS {
            get {
                return ResourceManager.GetString("Licence_Progress_SEARCH_KEYS", resourceCulture);
            }
        }
        
        public static string Licence_Progress_UPDATE_COMPLETED {
            get {
                return ResourceManager.GetString("Licence_Progress_UPDATE_COMPLETED", resourceCulture);
            }
        }
        
        public static string Licence_Progress_UPDATE_STARTED {
            get {
                return ResourceManager.GetString("Licence_Progress_UPDATE_STARTED", resourceCulture);
            }
        }
        
        public static string Licence_Progress_WAIT_FOR_ACCESS {
            get {
                return ResourceManager.GetString("Licence_Progress_WAIT_FOR_ACCESS", resourceCulture);
            }
        }
        
        public static string Licence_RestrictedFeaturesStateForm_Caption {
            get {
                return ResourceManager.GetString("Licence_RestrictedFeaturesStateForm_Caption", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_buttonCopy_Tip {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_buttonCopy_Tip", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_buttonEnterLicenceCode_Text {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_buttonEnterLicenceCode_Text", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_buttonEnterLicenceCode_Tip {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_buttonEnterLicenceCode_Tip", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_buttonRefresh_Text {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_buttonRefresh_Text", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_buttonRefresh_Tip {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_buttonRefresh_Tip", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_Caption {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_ClipboardPasteError {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_ClipboardPasteError", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_labelActivationNote_Text {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_labelActivationNote_Text", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_labelProblems {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_labelProblems", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_LicenceCode {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_LicenceCode", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_separatorActivationCode {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_separatorActivationCode", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_separatorAvailableLicences {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_separatorAvailableLicences", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_separatorFeatures {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_separatorFeatures", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_separatorKeys {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_separatorKeys", resourceCulture);
            }
        }
        
        public static string LicenceKeyOptionsPage_textBoxRequestCode_Tip {
            get {
                return ResourceManager.GetString("LicenceKeyOptionsPage_textBoxRequestCode_Tip", resourceCulture);
            }
        }
        
        public static string MeasureDlg_Amp_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_Amp_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_AmpL_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_AmpL_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_AmpMax_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_AmpMax_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_AmpMin_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_AmpMin_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_AmpR_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_AmpR_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_AmpRL_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_AmpRL_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_buttonRecalc {
            get {
                return ResourceManager.GetString("MeasureDlg_buttonRecalc", resourceCulture);
            }
        }
        
        public static string MeasureDlg_buttonRecalc_Tip {
            get {
                return ResourceManager.GetString("MeasureDlg_buttonRecalc_Tip", resourceCulture);
            }
        }
        
        public static string MeasureDlg_Freq_Text {
            get {
                return ResourceManager.GetString("MeasureDlg_Freq_Text", resourceCulture);
            }
        }
        
        public static string MeasureDlg_Plot_Caption {
            get {
                return ResourceManager.GetString("MeasureDlg_Plot_Caption", resourceCulture);
            }
        }
        
        public static string MeasureDlg_Quick_Caption {
            get {
                return ResourceManager.GetString("MeasureDlg_Quick_Caption", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_CalculateError {
            get {
                return ResourceManager.GetString("MeasureDlg_State_CalculateError", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_ChannelNotSelected {
            get {
                return ResourceManager.GetString("MeasureDlg_State_ChannelNotSelected", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_ChannelNotValid {
            get {
                return ResourceManager.GetString("MeasureDlg_State_ChannelNotValid", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_DataLeftNotAccessible {
            get {
                return ResourceManager.GetString("MeasureDlg_State_DataLeftNotAccessible", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_DataNotAccessible {
            get {
                return ResourceManager.GetString("MeasureDlg_State_DataNotAccessible", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_DataRightNotAccessible {
            get {
                return ResourceManager.GetString("MeasureDlg_State_DataRightNotAccessible", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_IntervalTooShort {
            get {
                return ResourceManager.GetString("MeasureDlg_State_IntervalTooShort", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_MarkersCoincide {
            get {
                return ResourceManager.GetString("MeasureDlg_State_MarkersCoincide", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_MarkersSwallowed {
            get {
                return ResourceManager.GetString("MeasureDlg_State_MarkersSwallowed", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoAnyMarker {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoAnyMarker", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoBothMarkers {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoBothMarkers", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoData {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoData", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoLeftMarker {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoLeftMarker", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoMandatoryChannel {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoMandatoryChannel", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoRightMarker {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoRightMarker", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoSession {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoSession", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NotValidMode {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NotValidMode", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_NoValidChannels {
            get {
                return ResourceManager.GetString("MeasureDlg_State_NoValidChannels", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_Restricted {
            get {
                return ResourceManager.GetString("MeasureDlg_State_Restricted", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_Topo_AdjasentElectrodes {
            get {
                return ResourceManager.GetString("MeasureDlg_State_Topo_AdjasentElectrodes", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_Topo_CoincideElectrodes {
            get {
                return ResourceManager.GetString("MeasureDlg_State_Topo_CoincideElectrodes", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_Topo_MappingError {
            get {
                return ResourceManager.GetString("MeasureDlg_State_Topo_MappingError", resourceCulture);
            }
        }
        
        public static string MeasureDlg_State_Topo_NotEnoughElectrodes {
            get {
                return ResourceManager.GetString("MeasureDlg_State_Topo_NotEnoughElectrodes", resourceCulture);
            }
        }
        
        public static string MeasureDlg_TitleDerivation {
            get {
                return ResourceManager.GetString("MeasureDlg_TitleDerivation", resourceCulture);
            }
        }
        
        public static string MeasureDlg_TitleInterval {
            get {
                return ResourceManager.GetString("MeasureDlg_TitleInterval", resourceCulture);
            }
        }
        
        public static string MeasureDlg_Topo_Caption {
            get {
                return ResourceManager.GetString("MeasureDlg_Topo_Caption", resourceCulture);
            }
        }
        
        public static string MediaDeviceDescriptionType_CameraOnvif {
            get {
                return ResourceManager.GetString("MediaDeviceDescriptionType_CameraOnvif", resourceCulture);
            }
        }
        
        public static string MediaDeviceDescriptionType_CameraUSB {
            get {
                return ResourceManager.GetString("MediaDeviceDescriptionType_CameraUSB", resourceCulture);
            }
        }
        
        public static string MediaDeviceDescriptionType_Mic {
            get {
                return ResourceManager.GetString("MediaDeviceDescriptionType_Mic", resourceCulture);
            }
        }
        
        public static string MediaDeviceDescriptionType_Unknown {
            get {
                return ResourceManager.GetString("MediaDeviceDescriptionType_Unknown", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_AddressLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_AddressLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_AudioSourceParametersLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_AudioSourceParametersLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_Caption {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_Caption", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_ChannelsLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_ChannelsLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_DelayLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_DelayLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_DeviceInformationSeparator_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_DeviceInformationSeparator_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_DeviceLocationLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_DeviceLocationLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_DeviceTitleLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_DeviceTitleLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_EnableAudioRecordCheckBox_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_EnableAudioRecordCheckBox_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_EncoderLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_EncoderLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_FirmwareLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_FirmwareLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_HardwareLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_HardwareLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_LocationTextBox_Tip {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_LocationTextBox_Tip", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_ManufacturerLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_ManufacturerLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_MediaProfileLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_MediaProfileLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_MediaProfileSeparator_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_MediaProfileSeparator_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_MediaProfilesGallery_Tip {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_MediaProfilesGallery_Tip", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_MediaProfilesLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_MediaProfilesLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_ModelLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_ModelLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_numericUpDownDelay_Tip {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_numericUpDownDelay_Tip", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_RecorgSettingsSeparator_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_RecorgSettingsSeparator_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_ResolutionLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_ResolutionLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_SampleRateLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_SampleRateLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_SerialLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_SerialLabel_Text", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_TitleTextBox_Tip {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_TitleTextBox_Tip", resourceCulture);
            }
        }
        
        public static string MediaDeviceSettingsForm_VideoSourceParametersLabel_Text {
            get {
                return ResourceManager.GetString("MediaDeviceSettingsForm_VideoSourceParametersLabel_Text", resourceCulture);
            }
        }
        
        public static string Menu_Button_CommonCopyScreenToClip {
            get {
                return ResourceManager.GetString("Menu_Button_CommonCopyScreenToClip", resourceCulture);
            }
        }
        
        public static string Menu_Button_CommonCopyToClip {
            get {
                return ResourceManager.GetString("Menu_Button_CommonCopyToClip", resourceCulture);
            }
        }
        
        public static string Menu_Button_CommonCopyToConclusion {
            get {
                return ResourceManager.GetString("Menu_Button_CommonCopyToConclusion", resourceCulture);
            }
        }
        
        public static string Menu_Button_CommonPrintScreen {
            get {
                return ResourceManager.GetString("Menu_Button_CommonPrintScreen", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonAmpFactor {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonAmpFactor", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonAmpPP {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonAmpPP", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonDC {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonDC", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonDCFactor {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonDCFactor", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonImp {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonImp", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonNoiseFactor {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonNoiseFactor", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonNoisePP {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonNoisePP", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonPulseOxy {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonPulseOxy", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonSelect_Tip {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonSelect_Tip", resourceCulture);
            }
        }
        
        public static string Menu_DerMode_ButtonSelectMode_Tip {
            get {
                return ResourceManager.GetString("Menu_DerMode_ButtonSelectMode_Tip", resourceCulture);
            }
        }
        
        public static string Menu_DryMode_Active_Tip {
            get {
                return ResourceManager.GetString("Menu_DryMode_Active_Tip", resourceCulture);
            }
        }
        
        public static string Menu_DryMode_Configured_Tip {
            get {
                return ResourceManager.GetString("Menu_DryMode_Configured_Tip", resourceCulture);
            }
        }
        
        public static string Menu_EegButton_Active {
            get {
                return ResourceManager.GetString("Menu_EegButton_Active", resourceCulture);
            }
        }
        
        public static string Menu_EegButton_AllArtsSwitch {
            get {
                return ResourceManager.GetString("Menu_EegButton_AllArtsSwitch", resourceCulture);
            }
        }
    }
}
