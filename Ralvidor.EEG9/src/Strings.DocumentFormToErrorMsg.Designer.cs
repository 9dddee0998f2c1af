namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string DocumentForm_CreateCopyDialog_Title {
            get {
                return ResourceManager.GetString("DocumentForm_CreateCopyDialog_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_ExamID_Caption_AmbEEG {
            get {
                return ResourceManager.GetString("DocumentForm_ExamID_Caption_AmbEEG", resourceCulture);
            }
        }
        
        public static string DocumentForm_ExamID_Caption_BFB {
            get {
                return ResourceManager.GetString("DocumentForm_ExamID_Caption_BFB", resourceCulture);
            }
        }
        
        public static string DocumentForm_ExamID_Caption_EEG {
            get {
                return ResourceManager.GetString("DocumentForm_ExamID_Caption_EEG", resourceCulture);
            }
        }
        
        public static string DocumentForm_ExamID_Caption_ErpEEG {
            get {
                return ResourceManager.GetString("DocumentForm_ExamID_Caption_ErpEEG", resourceCulture);
            }
        }
        
        public static string DocumentForm_ExamID_Caption_VideoEEG {
            get {
                return ResourceManager.GetString("DocumentForm_ExamID_Caption_VideoEEG", resourceCulture);
            }
        }
        
        public static string DocumentForm_OpenDialog_Title {
            get {
                return ResourceManager.GetString("DocumentForm_OpenDialog_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_ReadOnly_Text {
            get {
                return ResourceManager.GetString("DocumentForm_ReadOnly_Text", resourceCulture);
            }
        }
        
        public static string DocumentForm_ResurrectManager_CopyingFile {
            get {
                return ResourceManager.GetString("DocumentForm_ResurrectManager_CopyingFile", resourceCulture);
            }
        }
        
        public static string DocumentForm_ResurrectManager_ProgressBasrTitle {
            get {
                return ResourceManager.GetString("DocumentForm_ResurrectManager_ProgressBasrTitle", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Amb_Off {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Amb_Off", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Amb_On {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Amb_On", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Amb_Unknown {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Amb_Unknown", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Closed {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Closed", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_InProgress {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_InProgress", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Ready {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Ready", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Unavailable {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Unavailable", resourceCulture);
            }
        }
        
        public static string DocumentForm_SDCard_Unknown {
            get {
                return ResourceManager.GetString("DocumentForm_SDCard_Unknown", resourceCulture);
            }
        }
        
        public static string DocumentForm_SendDataToDataBase_Title {
            get {
                return ResourceManager.GetString("DocumentForm_SendDataToDataBase_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Status_GlobalDateTime_Tip {
            get {
                return ResourceManager.GetString("DocumentForm_Status_GlobalDateTime_Tip", resourceCulture);
            }
        }
        
        public static string DocumentForm_Status_LocalTime_Tip {
            get {
                return ResourceManager.GetString("DocumentForm_Status_LocalTime_Tip", resourceCulture);
            }
        }
        
        public static string DocumentForm_Status_ProbeTime_Tip {
            get {
                return ResourceManager.GetString("DocumentForm_Status_ProbeTime_Tip", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_Close_Tip {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_Close_Tip", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_CoherenceWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_CoherenceWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_ConclusionTemplate_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_ConclusionTemplate_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_ConclusionWindow_Titile {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_ConclusionWindow_Titile", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_CorrelationWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_CorrelationWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_EEGWindow_Components_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_EEGWindow_Components_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_EEGWindow_Empty_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_EEGWindow_Empty_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_EEGWindow_Input_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_EEGWindow_Input_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_EEGWindow_ReView_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_EEGWindow_ReView_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_EEGWindow_View_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_EEGWindow_View_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_IndiceWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_IndiceWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_MappingWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_MappingWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_MeasureWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_MeasureWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_SpectrumWindow_Title {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_SpectrumWindow_Title", resourceCulture);
            }
        }
        
        public static string DocumentForm_Windows_WindowList_Tip {
            get {
                return ResourceManager.GetString("DocumentForm_Windows_WindowList_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_ButtonAddGroup_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_ButtonAddGroup_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_buttonDeleteGroup_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_buttonDeleteGroup_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_buttonDownGroup_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_buttonDownGroup_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_ButtonDublicateGroup_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_ButtonDublicateGroup_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_buttonUpGroup_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_buttonUpGroup_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_DefautlGroupName {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_DefautlGroupName", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridColor_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridColor_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridCommonName_Text {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridCommonName_Text", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridCommonName_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridCommonName_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridSymbol_Text {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridSymbol_Text", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridSymbol_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridSymbol_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_GridUsing_Tip {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_GridUsing_Tip", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_separatorGroups {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_separatorGroups", resourceCulture);
            }
        }
        
        public static string ElectrodeGroupDlg_Title {
            get {
                return ResourceManager.GetString("ElectrodeGroupDlg_Title", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_AddSuccessfull {
            get {
                return ResourceManager.GetString("ERPOptionsPage_AddSuccessfull", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_AddUnsuccessfull {
            get {
                return ResourceManager.GetString("ERPOptionsPage_AddUnsuccessfull", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddCopyToScenario_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddCopyToScenario_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddImage_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddImage_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddPauselToScenario_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddPauselToScenario_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddResponse_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddResponse_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddSound_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddSound_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddStimulToTrial_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddStimulToTrial_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddTasklToScenario_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddTasklToScenario_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddTrial_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddTrial_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAddTrialToScenario_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAddTrialToScenario_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAutomaticSearch_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAutomaticSearch_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonAutomaticSearch_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonAutomaticSearch_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonCheckPC_by_IP_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonCheckPC_by_IP_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonCheckPC_by_IP_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonCheckPC_by_IP_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonEdit_IP_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonEdit_IP_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ButtonPlayStimul_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ButtonPlayStimul_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Calibration_Process {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Calibration_Process", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_CheckBoxSeparateComputer_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_CheckBoxSeparateComputer_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ComboBoxComputer_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ComboBoxComputer_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ConboBoxDisplay_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ConboBoxDisplay_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ContentCommandColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ContentCommandColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Display_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Display_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_DisplayMode_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_DisplayMode_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_EditorCaption_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_EditorCaption_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_FileNameColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_FileNameColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_KeyColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_KeyColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label1_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label1_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label10_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label10_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label12_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label12_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label14_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label14_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label16_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label16_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label17_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label17_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label3_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label3_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label4_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label4_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label5_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label5_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label6_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label6_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label7_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label7_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label8_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label8_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_Label9_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_Label9_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_labelCaption_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_labelCaption_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelCount_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelCount_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_labelErpStateConfigured_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_labelErpStateConfigured_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_labelErpStateError_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_labelErpStateError_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelProbeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelProbeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelStimulColorText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelStimulColorText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelStimulFontText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelStimulFontText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelStimulSizeText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelStimulSizeText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelStimulTextText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelStimulTextText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelTestList_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelTestList_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_labelTestTime_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_labelTestTime_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_labelTestTrialAmount_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_labelTestTrialAmount_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LabelTrialName_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LabelTrialName_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_LoadingDlg_Caption {
            get {
                return ResourceManager.GetString("ERPOptionsPage_LoadingDlg_Caption", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_MaxDurationColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_MaxDurationColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPoptionsPage_Message_PostProcess_Progress_Title {
            get {
                return ResourceManager.GetString("ERPoptionsPage_Message_PostProcess_Progress_Title", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_MinDurationColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_MinDurationColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_NameCommandColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_NameCommandColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_NameResponseColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_NameResponseColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_NameStimulColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_NameStimulColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_NameTrialColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_NameTrialColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_progressBarChecking_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_progressBarChecking_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_progressBarLoadIP_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_progressBarLoadIP_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_RadioButtonFullScreen_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_RadioButtonFullScreen_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_RadioButtonFullScreen_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_RadioButtonFullScreen_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_RadioButtonScale_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_RadioButtonScale_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_RadioButtonWindow_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_RadioButtonWindow_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_RadioButtonWindow_Tip {
            get {
                return ResourceManager.GetString("ERPOptionsPage_RadioButtonWindow_Tip", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_reduceResolution_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_reduceResolution_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ResponseTypeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ResponseTypeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ScaleImages_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ScaleImages_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_scenarioAfterTrialTimeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_scenarioAfterTrialTimeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ScenarioLabelColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ScenarioLabelColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_ScenarioTrialTimeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_ScenarioTrialTimeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_separateComputer_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_separateComputer_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_StimulTypeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_StimulTypeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TabPageResponsesText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TabPageResponsesText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TabPageScenarioText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TabPageScenarioText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TabPageStimulusText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TabPageStimulusText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TabPageTrialsText_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TabPageTrialsText_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TitleCommunication_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TitleCommunication_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TitleOutput_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TitleOutput_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TrialContentNameColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TrialContentNameColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TrialContentStartColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TrialContentStartColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TrialContentTimeColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TrialContentTimeColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TrialExpositionColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TrialExpositionColumn_Text", resourceCulture);
            }
        }
        
        public static string ERPOptionsPage_TrialLAbelColumn_Text {
            get {
                return ResourceManager.GetString("ERPOptionsPage_TrialLAbelColumn_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_AppOptionsChangesAlert {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_AppOptionsChangesAlert", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_Arts_RemoveAll {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_Arts_RemoveAll", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_CancelConfirm {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_CancelConfirm", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_Epochs_RemoveAll {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_Epochs_RemoveAll", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_Firmware_Reset {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_Firmware_Reset", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_Firmware_Reset_Complete {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_Firmware_Reset_Complete", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Ask_Spikes_RemoveAll {
            get {
                return ResourceManager.GetString("ErrorMsg_Ask_Spikes_RemoveAll", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskAmb_Finish_Confirm {
            get {
                return ResourceManager.GetString("ErrorMsg_AskAmb_Finish_Confirm", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskAmb_Load_Confirm {
            get {
                return ResourceManager.GetString("ErrorMsg_AskAmb_Load_Confirm", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskCloseAndOpenDataBase {
            get {
                return ResourceManager.GetString("ErrorMsg_AskCloseAndOpenDataBase", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskExportMedia {
            get {
                return ResourceManager.GetString("ErrorMsg_AskExportMedia", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskQuit {
            get {
                return ResourceManager.GetString("ErrorMsg_AskQuit", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskQuitWhileRecOn {
            get {
                return ResourceManager.GetString("ErrorMsg_AskQuitWhileRecOn", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskQuitWithParallel {
            get {
                return ResourceManager.GetString("ErrorMsg_AskQuitWithParallel", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskRefuseChanges {
            get {
                return ResourceManager.GetString("ErrorMsg_AskRefuseChanges", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskRestoreDefaults {
            get {
                return ResourceManager.GetString("ErrorMsg_AskRestoreDefaults", resourceCulture);
            }
        }
        
        public static string ErrorMsg_AskSelectTrendToDelete {
            get {
                return ResourceManager.GetString("ErrorMsg_AskSelectTrendToDelete", resourceCulture);
            }
        }
        
        public static string ErrorMsg_BFB_Report_DataError {
            get {
                return ResourceManager.GetString("ErrorMsg_BFB_Report_DataError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_BFB_Report_NoBFBData {
            get {
                return ResourceManager.GetString("ErrorMsg_BFB_Report_NoBFBData", resourceCulture);
            }
        }
        
        public static string ErrorMsg_BFB_Report_StagesError {
            get {
                return ResourceManager.GetString("ErrorMsg_BFB_Report_StagesError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_ConclusionOpenWarning {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_ConclusionOpenWarning", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_ExecuteInDefaultApplicationError {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_ExecuteInDefaultApplicationError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_FileIsTooBig {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_FileIsTooBig", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_FileOpenError {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_FileOpenError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_MSWord_NotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_MSWord_NotFound", resourceCulture);
            }
        }
    }
}
