namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string Menu_Trends_TrendPanel {
            get {
                return ResourceManager.GetString("Menu_Trends_TrendPanel", resourceCulture);
            }
        }
        
        public static string Menu_TrendSelect_Tip {
            get {
                return ResourceManager.GetString("Menu_TrendSelect_Tip", resourceCulture);
            }
        }
        
        public static string Menu_Video_LockPanel {
            get {
                return ResourceManager.GetString("Menu_Video_LockPanel", resourceCulture);
            }
        }
        
        public static string Menu_Video_Playback {
            get {
                return ResourceManager.GetString("Menu_Video_Playback", resourceCulture);
            }
        }
        
        public static string Menu_Video_Properties {
            get {
                return ResourceManager.GetString("Menu_Video_Properties", resourceCulture);
            }
        }
        
        public static string Menu_Video_Record {
            get {
                return ResourceManager.GetString("Menu_Video_Record", resourceCulture);
            }
        }
        
        public static string Menu_Video_Refresh {
            get {
                return ResourceManager.GetString("Menu_Video_Refresh", resourceCulture);
            }
        }
        
        public static string Menu_Video_RewindToStart {
            get {
                return ResourceManager.GetString("Menu_Video_RewindToStart", resourceCulture);
            }
        }
        
        public static string Menu_Video_VideoOptions {
            get {
                return ResourceManager.GetString("Menu_Video_VideoOptions", resourceCulture);
            }
        }
        
        public static string MessageBox_HideDetails {
            get {
                return ResourceManager.GetString("MessageBox_HideDetails", resourceCulture);
            }
        }
        
        public static string MessageBox_LabelFeedback_Text {
            get {
                return ResourceManager.GetString("MessageBox_LabelFeedback_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_ShowDetails {
            get {
                return ResourceManager.GetString("MessageBox_ShowDetails", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_buttonDeleteMontage_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_buttonDeleteMontage_Tip", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_buttonDownMontage_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_buttonDownMontage_Tip", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_ButtonExport_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_ButtonExport_Tip", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_ButtonImport_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_ButtonImport_Tip", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_ButtonSetDefault_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_ButtonSetDefault_Tip", resourceCulture);
            }
        }
        
        public static string MontageOptionsPage_buttonUpMontage_Tip {
            get {
                return ResourceManager.GetString("MontageOptionsPage_buttonUpMontage_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_AvWEmpty {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_AvWEmpty", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ButtonAddLead_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ButtonAddLead_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ButtonAddMontage_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ButtonAddMontage_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ButtonAddSeparator_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ButtonAddSeparator_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_buttonDeleteLead_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_buttonDeleteLead_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_buttonDownLead_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_buttonDownLead_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ButtonDublicateMontage_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ButtonDublicateMontage_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_buttonUpLead_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_buttonUpLead_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Caption {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ChannelSelector_Main_AUX {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ChannelSelector_Main_AUX", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ChannelSelector_Ref_REF {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ChannelSelector_Ref_REF", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Text {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Text", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_CheckBoxOnlyAvailableChannels_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_CommutationTitle_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_CommutationTitle_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonCoincide {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonCoincide", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonDeviceMismatch {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonDeviceMismatch", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonReferentNotSelected {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonReferentNotSelected", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonReferentNotSelectedEx {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonReferentNotSelectedEx", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonTypeCombinationInvalid {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonTypeCombinationInvalid", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_CommonUnknown {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_CommonUnknown", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_NoDerivation {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_NoDerivation", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryAbsentInDevice {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryAbsentInDevice", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryAbsentInFile {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryAbsentInFile", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryInvalid {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryInvalid", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryIsReferent {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryIsReferent", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryNotAssigned {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryNotAssigned", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_PrimaryNotRegistered {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_PrimaryNotRegistered", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_ReferentChannelAbsent {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_ReferentChannelAbsent", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_ReferentChannelNotRegistered {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_ReferentChannelNotRegistered", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_RerefentInvalid {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_RerefentInvalid", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_SecondaryAbsentInDevice {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_SecondaryAbsentInDevice", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_SecondaryAbsentInFile {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_SecondaryAbsentInFile", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_SecondaryInvalid {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_SecondaryInvalid", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_SecondaryNotAssigned {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_SecondaryNotAssigned", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_Error_SecondaryNotRegistered {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_Error_SecondaryNotRegistered", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ErrorList_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ErrorList_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_galleryAvW_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_galleryAvW_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridActive_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridActive_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridColor_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridColor_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridGroup_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridGroup_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridName_Text {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridName_Text", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridName_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridName_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridRef_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridRef_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_GridUsing_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_GridUsing_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_labelAvW_Text {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_labelAvW_Text", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_MontageIcon_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_MontageIcon_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_MontageName_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_MontageName_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_MontageShortcut_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_MontageShortcut_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_NewMontage {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_NewMontage", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_RefIcon_Tip {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_RefIcon_Tip", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_SeparatorDerivations {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_SeparatorDerivations", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_SeparatorLibrary {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_SeparatorLibrary", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_SeparatorScheme {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_SeparatorScheme", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ServiceBFBMontage {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ServiceBFBMontage", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ServiceDummyMontage {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ServiceDummyMontage", resourceCulture);
            }
        }
        
        public static string MontagesOptionsPage_ServiceDefaultMontage {
            get {
                return ResourceManager.GetString("MontagesOptionsPage_ServiceDefaultMontage", resourceCulture);
            }
        }
        
        public static string NavigationBar_buttonScenarioPause_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_buttonScenarioPause_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_buttonScenarioStart_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_buttonScenarioStart_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_buttonScenarioStop_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_buttonScenarioStop_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_ButtonTimeModeManual_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_ButtonTimeModeManual_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_ButtonTimeModeProbe_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_ButtonTimeModeProbe_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_ButtonTimerReset_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_ButtonTimerReset_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_ButtonTimerStart_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_ButtonTimerStart_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_ButtonTimerStop_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_ButtonTimerStop_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_Caption_FullMode_Text {
            get {
                return ResourceManager.GetString("NavigationBar_Caption_FullMode_Text", resourceCulture);
            }
        }
        
        public static string NavigationBar_Caption_OccMode_Text {
            get {
                return ResourceManager.GetString("NavigationBar_Caption_OccMode_Text", resourceCulture);
            }
        }
        
        public static string NavigationBar_galleryPhoticTestList_WindowSignal {
            get {
                return ResourceManager.GetString("NavigationBar_galleryPhoticTestList_WindowSignal", resourceCulture);
            }
        }
        
        public static string NavigationBar_galleryScenarioMode_Manual {
            get {
                return ResourceManager.GetString("NavigationBar_galleryScenarioMode_Manual", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupLabels_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupLabels_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupOperations_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupOperations_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupOptions_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupOptions_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupPhoticStimulation_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupPhoticStimulation_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupProbes_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupProbes_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupScenarioMode_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupScenarioMode_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupScenarioOperations_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupScenarioOperations_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupScenarioProgram_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupScenarioProgram_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupTimer_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupTimer_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_GroupVideo_Title {
            get {
                return ResourceManager.GetString("NavigationBar_GroupVideo_Title", resourceCulture);
            }
        }
        
        public static string NavigationBar_LabelManualTimer_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_LabelManualTimer_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_LabelProbeName_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_LabelProbeName_Tip", resourceCulture);
            }
        }
        
        public static string NavigationBar_LabelProbeTimer_Tip {
            get {
                return ResourceManager.GetString("NavigationBar_LabelProbeTimer_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_Caption {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_Caption", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_CheckBoxVideo_Text {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_CheckBoxVideo_Text", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_CheckBoxVideo_Tip {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_CheckBoxVideo_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_Comment_Tip {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_Comment_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_CommentBanner {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_CommentBanner", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_DOB_Tip {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_DOB_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_Gender_Tip {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_Gender_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_LabelWarning_Text {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_LabelWarning_Text", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_Name {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_Name", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_Name_Tip {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_Name_Tip", resourceCulture);
            }
        }
        
        public static string NewCaseInformationDlg_separatorParameters {
            get {
                return ResourceManager.GetString("NewCaseInformationDlg_separatorParameters", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_ActionNotSupported {
            get {
                return ResourceManager.GetString("OnvifDeviceError_ActionNotSupported", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_CommonError {
            get {
                return ResourceManager.GetString("OnvifDeviceError_CommonError", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_EndpointNotFound {
            get {
                return ResourceManager.GetString("OnvifDeviceError_EndpointNotFound", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_NotAuthorized {
            get {
                return ResourceManager.GetString("OnvifDeviceError_NotAuthorized", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_OperationCancelled {
            get {
                return ResourceManager.GetString("OnvifDeviceError_OperationCancelled", resourceCulture);
            }
        }
        
        public static string OnvifDeviceError_Timeout {
            get {
                return ResourceManager.GetString("OnvifDeviceError_Timeout", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_ButtonAddAllPairs_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_ButtonAddAllPairs_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_ButtonAddPair_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_ButtonAddPair_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonAddPairSet_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonAddPairSet_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonCopyPairSet_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonCopyPairSet_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonDeletePair_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonDeletePair_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonDeletePairSet_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonDeletePairSet_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonDownPair_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonDownPair_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonDownPairSet_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonDownPairSet_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonUpPair_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonUpPair_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_buttonUpPairSet_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_buttonUpPairSet_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_Caption {
            get {
                return ResourceManager.GetString("PairsOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_ChannelSelector_Main_AUX {
            get {
                return ResourceManager.GetString("PairsOptionsPage_ChannelSelector_Main_AUX", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_ChannelSelector_Main_EEG {
            get {
                return ResourceManager.GetString("PairsOptionsPage_ChannelSelector_Main_EEG", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_CheckBoxOnlyAvailableChannels_Text {
            get {
                return ResourceManager.GetString("PairsOptionsPage_CheckBoxOnlyAvailableChannels_Text", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_checkBoxShowAllChannels_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_checkBoxShowAllChannels_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_galleryMontageIcon_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_galleryMontageIcon_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_Grid_Chanel1_Text {
            get {
                return ResourceManager.GetString("PairsOptionsPage_Grid_Chanel1_Text", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_Grid_Chanel1_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_Grid_Chanel1_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_Grid_Chanel2_Text {
            get {
                return ResourceManager.GetString("PairsOptionsPage_Grid_Chanel2_Text", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_Grid_Chanel2_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_Grid_Chanel2_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_GridUsing_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_GridUsing_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_NewPairset {
            get {
                return ResourceManager.GetString("PairsOptionsPage_NewPairset", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_SeparatorDerivations {
            get {
                return ResourceManager.GetString("PairsOptionsPage_SeparatorDerivations", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_SeparatorLibrary {
            get {
                return ResourceManager.GetString("PairsOptionsPage_SeparatorLibrary", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_SeparatorScheme {
            get {
                return ResourceManager.GetString("PairsOptionsPage_SeparatorScheme", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_textBoxMontageName_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_textBoxMontageName_Tip", resourceCulture);
            }
        }
        
        public static string PairsOptionsPage_textBoxMontageShortcut_Tip {
            get {
                return ResourceManager.GetString("PairsOptionsPage_textBoxMontageShortcut_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_FullScreenButton_Checked_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_FullScreenButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_FullScreenButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_FullScreenButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_MuteButton_Checked_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_MuteButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_MuteButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_MuteButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_NextFrameButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_NextFrameButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_PlayButton_Checked_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_PlayButton_Checked_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_PlayButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_PlayButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_PrevFrameButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_PrevFrameButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_SettingsButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_SettingsButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_SpeedDownButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_SpeedDownButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_SpeedUpButton_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_SpeedUpButton_Tip", resourceCulture);
            }
        }
        
        public static string PlaybackPanel_VolumeSlider_Tip {
            get {
                return ResourceManager.GetString("PlaybackPanel_VolumeSlider_Tip", resourceCulture);
            }
        }
        
        public static string Player_buttonNext_Tip {
            get {
                return ResourceManager.GetString("Player_buttonNext_Tip", resourceCulture);
            }
        }
        
        public static string Player_buttonPlay_Tip {
            get {
                return ResourceManager.GetString("Player_buttonPlay_Tip", resourceCulture);
            }
        }
        
        public static string Player_buttonPrev_Tip {
            get {
                return ResourceManager.GetString("Player_buttonPrev_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonAddFile_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonAddFile_Tip", resourceCulture);
            }
        }
        
        public static string PlaylistDlg_buttonAddList_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_buttonAddList_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonCopyFile_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonCopyFile_Tip", resourceCulture);
            }
        }
        
        public static string PlaylistDlg_buttonCopyList_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_buttonCopyList_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonDeleteAll_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonDeleteAll_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonDeleteFile_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonDeleteFile_Tip", resourceCulture);
            }
        }
        
        public static string PlaylistDlg_buttonDeleteList_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_buttonDeleteList_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonDown_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonDown_Tip", resourceCulture);
            }
        }
        
        public static string PlaylistDlg_buttonDownList_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_buttonDownList_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonShuffle_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonShuffle_Tip", resourceCulture);
            }
        }
        
        public static string PlayListDlg_buttonUp_Tip {
            get {
                return ResourceManager.GetString("PlayListDlg_buttonUp_Tip", resourceCulture);
            }
        }
    }
}
