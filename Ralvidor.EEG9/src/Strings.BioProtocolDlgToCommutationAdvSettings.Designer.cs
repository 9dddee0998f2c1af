namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string BioProtocolDlg_labelDeviceID_Text {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelDeviceID_Text", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Max_Text {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Max_Text", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Min_Text {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Min_Text", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Next_Tip {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Next_Tip", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Prev_Tip {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Prev_Tip", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Text {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Text", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_labelSmoothFactor_Tip {
            get {
                return ResourceManager.GetString("BioProtocolDlg_labelSmoothFactor_Tip", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_NewProtocol {
            get {
                return ResourceManager.GetString("BioProtocolDlg_NewProtocol", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_ProtocolIcon_Tip {
            get {
                return ResourceManager.GetString("BioProtocolDlg_ProtocolIcon_Tip", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_ProtocolName_Tip {
            get {
                return ResourceManager.GetString("BioProtocolDlg_ProtocolName_Tip", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorCalcParameters {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorCalcParameters", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorChannelConfig {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorChannelConfig", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorFormulaItems {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorFormulaItems", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorFormulaView {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorFormulaView", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorLibrary {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorLibrary", resourceCulture);
            }
        }
        
        public static string BioProtocolDlg_separatorTrainingParameters {
            get {
                return ResourceManager.GetString("BioProtocolDlg_separatorTrainingParameters", resourceCulture);
            }
        }
        
        public static string BioWizardDlg_AskQuit {
            get {
                return ResourceManager.GetString("BioWizardDlg_AskQuit", resourceCulture);
            }
        }
        
        public static string BioWizardDlg_ButtonOK_Text {
            get {
                return ResourceManager.GetString("BioWizardDlg_ButtonOK_Text", resourceCulture);
            }
        }
        
        public static string BioWizardDlg_ButtonOK_Tip {
            get {
                return ResourceManager.GetString("BioWizardDlg_ButtonOK_Tip", resourceCulture);
            }
        }
        
        public static string BioWizardDlg_Caption {
            get {
                return ResourceManager.GetString("BioWizardDlg_Caption", resourceCulture);
            }
        }
        
        public static string BioWizardDlg_ProtocolErrors {
            get {
                return ResourceManager.GetString("BioWizardDlg_ProtocolErrors", resourceCulture);
            }
        }
        
        public static string BioWizardlDlg_Page_Protocols {
            get {
                return ResourceManager.GetString("BioWizardlDlg_Page_Protocols", resourceCulture);
            }
        }
        
        public static string BioWizardlDlg_PageButtonProtocols_Tip {
            get {
                return ResourceManager.GetString("BioWizardlDlg_PageButtonProtocols_Tip", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_Error {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_Error", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_Frame_Error {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_Frame_Error", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_NoChannel {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_NoChannel", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_NoSensor {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_NoSensor", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_NoSession {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_NoSession", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Banner_Undetermined {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Banner_Undetermined", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Caption {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Caption", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Down {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Down", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Left {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Left", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Prone {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Prone", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Right {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Right", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Suppine {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Suppine", resourceCulture);
            }
        }
        
        public static string BodyPositionDlg_Desc_Up {
            get {
                return ResourceManager.GetString("BodyPositionDlg_Desc_Up", resourceCulture);
            }
        }
        
        public static string CapturePanel_FullScreenButton_Checked_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_FullScreenButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_FullScreenButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_FullScreenButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_IrButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_IrButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_MuteButton_Checked_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_MuteButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_MuteButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_MuteButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_PtzButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_PtzButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_RecordButton_Checked_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_RecordButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_RecordButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_RecordButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_SettingsButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_SettingsButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_VolumeSlider_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_VolumeSlider_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_ZoomInButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_ZoomInButton_Tip", resourceCulture);
            }
        }
        
        public static string CapturePanel_ZoomOutButton_Tip {
            get {
                return ResourceManager.GetString("CapturePanel_ZoomOutButton_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_AccelerometerChannel {
            get {
                return ResourceManager.GetString("CaseInformation_Session_AccelerometerChannel", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ActualFileLocation {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ActualFileLocation", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ApplicationVersion {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ApplicationVersion", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_BatteryData {
            get {
                return ResourceManager.GetString("CaseInformation_Session_BatteryData", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_BitsPerSample {
            get {
                return ResourceManager.GetString("CaseInformation_Session_BitsPerSample", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_BytesPerSample {
            get {
                return ResourceManager.GetString("CaseInformation_Session_BytesPerSample", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_AppCommand {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_AppCommand", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_BatteryLow {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_BatteryLow", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_DiskFull {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_DiskFull", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_ExtPowerOff {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_ExtPowerOff", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_TimeLimit {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_TimeLimit", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CardRecordStopCause_UserPowerOff {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CardRecordStopCause_UserPowerOff", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ChannelCount {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ChannelCount", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ChannelUIDS {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ChannelUIDS", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_CommutationName {
            get {
                return ResourceManager.GetString("CaseInformation_Session_CommutationName", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_DataCompression {
            get {
                return ResourceManager.GetString("CaseInformation_Session_DataCompression", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_DataCount {
            get {
                return ResourceManager.GetString("CaseInformation_Session_DataCount", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_DCData {
            get {
                return ResourceManager.GetString("CaseInformation_Session_DCData", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ElectrodesType {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ElectrodesType", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ElectrodesType_Dry {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ElectrodesType_Dry", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ElectrodesType_Std {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ElectrodesType_Std", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_Errors {
            get {
                return ResourceManager.GetString("CaseInformation_Session_Errors", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_ImpedanceData {
            get {
                return ResourceManager.GetString("CaseInformation_Session_ImpedanceData", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_InputRange {
            get {
                return ResourceManager.GetString("CaseInformation_Session_InputRange", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_InputRange_Main {
            get {
                return ResourceManager.GetString("CaseInformation_Session_InputRange_Main", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_InputRange_Poly {
            get {
                return ResourceManager.GetString("CaseInformation_Session_InputRange_Poly", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_InputRange_Reference {
            get {
                return ResourceManager.GetString("CaseInformation_Session_InputRange_Reference", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_LastOpenTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_LastOpenTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_MediaTracks {
            get {
                return ResourceManager.GetString("CaseInformation_Session_MediaTracks", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_Name {
            get {
                return ResourceManager.GetString("CaseInformation_Session_Name", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_OriginalMontageName {
            get {
                return ResourceManager.GetString("CaseInformation_Session_OriginalMontageName", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_RecordStartTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_RecordStartTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_RecordStopTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_RecordStopTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_Reference {
            get {
                return ResourceManager.GetString("CaseInformation_Session_Reference", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_RegisterTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_RegisterTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_SamplingFrequency {
            get {
                return ResourceManager.GetString("CaseInformation_Session_SamplingFrequency", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_TargetTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_TargetTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_TargetTimeUnlimited {
            get {
                return ResourceManager.GetString("CaseInformation_Session_TargetTimeUnlimited", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_TotalTime {
            get {
                return ResourceManager.GetString("CaseInformation_Session_TotalTime", resourceCulture);
            }
        }
        
        public static string CaseInformation_Session_UnitsPerSample {
            get {
                return ResourceManager.GetString("CaseInformation_Session_UnitsPerSample", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonImpedance_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonImpedance_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonImpedance_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonImpedance_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonPatient_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonPatient_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonPatient_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonPatient_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonSession_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonSession_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_buttonSession_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_buttonSession_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_Caption {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_Caption", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_checkBoxShowServiceItems_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_checkBoxShowServiceItems_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_checkBoxShowServiceItems_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_checkBoxShowServiceItems_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_galleryImpedances_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_galleryImpedances_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Code_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Code_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Code_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Code_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Name_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Name_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Name_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Name_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Value_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Value_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_grid_Value_Tip {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_grid_Value_Tip", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_NoData_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_NoData_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_NoImpedanceData_Text {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_NoImpedanceData_Text", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_PageImpedanceCaption {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_PageImpedanceCaption", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_PagePatientCaption {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_PagePatientCaption", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_PageSessionCaption {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_PageSessionCaption", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_separatorImpedanceDataSwitch {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_separatorImpedanceDataSwitch", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_separatorImpedanceValues {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_separatorImpedanceValues", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_separatorPatientDetailed {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_separatorPatientDetailed", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_separatorSessionHardware {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_separatorSessionHardware", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_separatorSessionStructure {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_separatorSessionStructure", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_SessionChannel_False {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_SessionChannel_False", resourceCulture);
            }
        }
        
        public static string CaseInformationDlgEx_SessionChannel_True {
            get {
                return ResourceManager.GetString("CaseInformationDlgEx_SessionChannel_True", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonClose_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonClose_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonGroupAll_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonGroupAll_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonHideAll_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonHideAll_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonHideAllExcept_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonHideAllExcept_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonShowAll_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonShowAll_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_ButtonShowEEG_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_ButtonShowEEG_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_CheckBoxHide_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_CheckBoxHide_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_CheckBoxHide_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_CheckBoxHide_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Filters_Common_Separator_Title {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Filters_Common_Separator_Title", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Filters_Group_Separator_Title {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Filters_Group_Separator_Title", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Filters_Individual_Separator_Title {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Filters_Individual_Separator_Title", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Group_Label_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Group_Label_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Group_Separator_Title {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Group_Separator_Title", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_GroupIndividual_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_GroupIndividual_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_GroupN_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_GroupN_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_InvertPolarity_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_InvertPolarity_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_InvertPolarity_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_InvertPolarity_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_LabelHighPass_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_LabelHighPass_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_LabelLowerPass_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_LabelLowerPass_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_LabelNotch_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_LabelNotch_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_LabelSens_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_LabelSens_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_LockSens_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_LockSens_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Offset_Label_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Offset_Label_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Offset_Separator_Title {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Offset_Separator_Title", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Offset_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Offset_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_OffsetReset_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_OffsetReset_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Auto {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Auto", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_ButtonDefault_Tip {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_ButtonDefault_Tip", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_LabelDefault_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_LabelDefault_Text", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_NoREF {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_NoREF", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_NoValidChannels {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_NoValidChannels", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_AUX {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_AUX", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_EEG {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_EEG", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_POLY {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_POLY", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_PULSE {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_PULSE", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_REF {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_REF", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_Scheme {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_Scheme", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_View {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_View", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_Selector_Type_X {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_Selector_Type_X", resourceCulture);
            }
        }
        
        public static string ChannelMenuDlg_TabAll_Text {
            get {
                return ResourceManager.GetString("ChannelMenuDlg_TabAll_Text", resourceCulture);
            }
        }
        
        public static string ColorDlg_Cat_RecentColors {
            get {
                return ResourceManager.GetString("ColorDlg_Cat_RecentColors", resourceCulture);
            }
        }
        
        public static string ColorDlg_Cat_StandardColors {
            get {
                return ResourceManager.GetString("ColorDlg_Cat_StandardColors", resourceCulture);
            }
        }
        
        public static string ColorDlg_MoreColors {
            get {
                return ResourceManager.GetString("ColorDlg_MoreColors", resourceCulture);
            }
        }
        
        public static string ColorDlg_UseDefault {
            get {
                return ResourceManager.GetString("ColorDlg_UseDefault", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_Caption {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_Caption", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxImpedance_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxImpedance_Text", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxImpedance_Tip {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxImpedance_Tip", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxInferiorAllowed_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxInferiorAllowed_Text", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxInferiorAllowed_Tip {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxInferiorAllowed_Tip", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxPolyToEEG_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxPolyToEEG_Text", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_CheckBoxPolyToEEG_Tip {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_CheckBoxPolyToEEG_Tip", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_RadioSystem_None {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_RadioSystem_None", resourceCulture);
            }
        }
    }
}
