namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string CommutationAdvSettings_RadioSystem_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_RadioSystem_Text", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_RadioSystem_Tip {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_RadioSystem_Tip", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_SeparatorElectrodeSystem_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_SeparatorElectrodeSystem_Text", resourceCulture);
            }
        }
        
        public static string CommutationAdvSettings_SeparatorParameters_Text {
            get {
                return ResourceManager.GetString("CommutationAdvSettings_SeparatorParameters_Text", resourceCulture);
            }
        }
        
        public static string CommutationsAdvSettings_InvalidElectrodes_Ask {
            get {
                return ResourceManager.GetString("CommutationsAdvSettings_InvalidElectrodes_Ask", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonAddComm_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonAddComm_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonAdvanced_Text {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonAdvanced_Text", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonAdvanced_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonAdvanced_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_buttonDeleteComm_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_buttonDeleteComm_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_buttonDownComm_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_buttonDownComm_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonDublicateComm_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonDublicateComm_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonExport_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonExport_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_buttonExportToRTF_Text {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_buttonExportToRTF_Text", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_buttonExportToRTF_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_buttonExportToRTF_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonImport_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonImport_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_ButtonSetDefault_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_ButtonSetDefault_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_buttonUpComm_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_buttonUpComm_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Caption {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CheckBoxShowCoordinates_Text {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CheckBoxShowCoordinates_Text", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CheckBoxShowCoordinates_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CheckBoxShowCoordinates_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CheckBoxUseNumbers_Text {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CheckBoxUseNumbers_Text", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CheckBoxUseNumbers_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CheckBoxUseNumbers_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CommConfigTitle_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CommConfigTitle_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CommDefault {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CommDefault", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CommIcon_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CommIcon_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_CommName_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_CommName_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_CoordCollapse {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_CoordCollapse", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_Error_CoordTooClose {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_CoordTooClose", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_Error_DeviceNotSelected {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_DeviceNotSelected", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_Error_DuplicateNames {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_DuplicateNames", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_Error_DuplicateRole {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_DuplicateRole", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_Error_EmptyName {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_EmptyName", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_InvalidCrossType {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_InvalidCrossType", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_InvalidRefType {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_InvalidRefType", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_InvalidSameType {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_InvalidSameType", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_ReferentNotCompatible {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_ReferentNotCompatible", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_ReferentNotSelected {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_ReferentNotSelected", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_Error_RoleNotSet {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_Error_RoleNotSet", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridCoordPhi_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridCoordPhi_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridCoordTheta_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridCoordTheta_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridGroup_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridGroup_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridLogicalElectrode_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridLogicalElectrode_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridName_Text {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridName_Text", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridName_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridName_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridPhysicalElectrode_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridPhysicalElectrode_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_GridUsing_Tip {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_GridUsing_Tip", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_NewCommutation {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_NewCommutation", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_RestoreRedefinedBIO_Ask {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_RestoreRedefinedBIO_Ask", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_RTF_Electrode1 {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_RTF_Electrode1", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_RTF_SaveDialog_Filter_RTF {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_RTF_SaveDialog_Filter_RTF", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_RTF_SaveDialog_Title {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_RTF_SaveDialog_Title", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_RTF_Title {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_RTF_Title", resourceCulture);
            }
        }

        public static string CommutationsOptionsPage_SeparatorElectrodes {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_SeparatorElectrodes", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_SeparatorLibrary {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_SeparatorLibrary", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_SeparatorParameters {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_SeparatorParameters", resourceCulture);
            }
        }
        
        public static string CommutationsOptionsPage_SeparatorScheme {
            get {
                return ResourceManager.GetString("CommutationsOptionsPage_SeparatorScheme", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_Caption {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_Caption", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_EntireRangeItem {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_EntireRangeItem", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_EpochsCategory {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_EpochsCategory", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_Header {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_Header", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_NoEpochsItem {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_NoEpochsItem", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_NoProbesItem {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_NoProbesItem", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_OtherCategory {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_OtherCategory", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_Page_Item {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_Page_Item", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_ProbesCategory {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_ProbesCategory", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_Screen_Item {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_Screen_Item", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_SelectedRangeItem {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_SelectedRangeItem", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_separatorAnalysysSelection {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_separatorAnalysysSelection", resourceCulture);
            }
        }
        
        public static string ComputerWizardDlg_separatorInternvalSelection {
            get {
                return ResourceManager.GetString("ComputerWizardDlg_separatorInternvalSelection", resourceCulture);
            }
        }
        
        public static string Conclusion_Report_Title {
            get {
                return ResourceManager.GetString("Conclusion_Report_Title", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateOptionsPage_labelCaption_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateOptionsPage_labelCaption_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateOptionsPage_NewConclusionTemplate {
            get {
                return ResourceManager.GetString("ConclusionTemplateOptionsPage_NewConclusionTemplate", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateOptionsPage_SeparatorTemplates_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateOptionsPage_SeparatorTemplates_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonAddTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonAddTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonCopyTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonCopyTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonDeleteTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonDeleteTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonDownTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonDownTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonEditTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonEditTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_buttonUpTemplate_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_buttonUpTemplate_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_TemplateIcon_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_TemplateIcon_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_textBoxTemplateName_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_textBoxTemplateName_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplatesOptionsPage_textBoxTemplateShortcut_Tip {
            get {
                return ResourceManager.GetString("ConclusionTemplatesOptionsPage_textBoxTemplateShortcut_Tip", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonBack_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonBack_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonCopy_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonCopy_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonInsert_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonInsert_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonNext_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonNext_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonRestart_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonRestart_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonSkip_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonSkip_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_buttonStop_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_buttonStop_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_labelPhraseBegin_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_labelPhraseBegin_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_labelPhraseContinue_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_labelPhraseContinue_Text", resourceCulture);
            }
        }
        
        public static string ConclusionTemplateWindow_labelPhraseEnd_Text {
            get {
                return ResourceManager.GetString("ConclusionTemplateWindow_labelPhraseEnd_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_HeaderLabel_Text {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_HeaderLabel_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_HostNameTextBox_Tip {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_HostNameTextBox_Tip", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_InvalidUriFormat_Error {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_InvalidUriFormat_Error", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_InvalidUriSchema_Error {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_InvalidUriSchema_Error", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_PasswordLabel_Text {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_PasswordLabel_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_PasswordTextBox_Tip {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_PasswordTextBox_Tip", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_separatorCredentials_Text {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_separatorCredentials_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_separatorDeviceAddress_Text {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_separatorDeviceAddress_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_UserLabel_Text {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_UserLabel_Text", resourceCulture);
            }
        }
        
        public static string ConnectionInfoDlg_UserNameTextBox_Tip {
            get {
                return ResourceManager.GetString("ConnectionInfoDlg_UserNameTextBox_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_buttonAddThreshold_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_buttonAddThreshold_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_buttonDeleteThreshold_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_buttonDeleteThreshold_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_buttonDownThreshold_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_buttonDownThreshold_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_buttonUpThreshold_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_buttonUpThreshold_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Caption {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_checkBoxCopyAll_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_checkBoxCopyAll_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_checkBoxCopyAll_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_checkBoxCopyAll_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_checkBoxShowArrows_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_checkBoxShowArrows_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_checkBoxShowArrows_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_checkBoxShowArrows_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_galleryEpoch_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_galleryEpoch_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_Color_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_Color_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_From_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_From_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_From_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_From_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_LineStyle_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_LineStyle_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_LineStyle_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_LineStyle_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_To_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_To_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_To_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_To_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_Grid_Using_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_Grid_Using_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_labelCalcMethod_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_labelCalcMethod_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_labelCalcMethod_Tip {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_labelCalcMethod_Tip", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_labelGridHeader_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_labelGridHeader_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_labelWindowSize_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_labelWindowSize_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_LineStyle_0 {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_LineStyle_0", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_LineStyle_1 {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_LineStyle_1", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_LineStyle_2 {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_LineStyle_2", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_radioButtonConv_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_radioButtonConv_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_radioButtonFFT_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_radioButtonFFT_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_separatorAppearance_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_separatorAppearance_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_separatorCalcMode_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_separatorCalcMode_Text", resourceCulture);
            }
        }
        
        public static string CorrelationOptionsPage_separatorCopyMode_Text {
            get {
                return ResourceManager.GetString("CorrelationOptionsPage_separatorCopyMode_Text", resourceCulture);
            }
        }
        
        public static string DashLayout_AskCannotOverwrite {
            get {
                return ResourceManager.GetString("DashLayout_AskCannotOverwrite", resourceCulture);
            }
        }
        
        public static string DashLayout_AskDelete {
            get {
                return ResourceManager.GetString("DashLayout_AskDelete", resourceCulture);
            }
        }
        
        public static string DashLayout_AskOverwrite {
            get {
                return ResourceManager.GetString("DashLayout_AskOverwrite", resourceCulture);
            }
        }
        
        public static string DashLayout_AskSetName {
            get {
                return ResourceManager.GetString("DashLayout_AskSetName", resourceCulture);
            }
        }
        
        public static string DashLayoutDlg_Caption {
            get {
                return ResourceManager.GetString("DashLayoutDlg_Caption", resourceCulture);
            }
        }
        
        public static string DashLayoutDlg_labelName_Text {
            get {
                return ResourceManager.GetString("DashLayoutDlg_labelName_Text", resourceCulture);
            }
        }
        
        public static string DashLayoutDlg_labelName_Tip {
            get {
                return ResourceManager.GetString("DashLayoutDlg_labelName_Tip", resourceCulture);
            }
        }
        
        public static string DashLayoutDlg_NewLayout {
            get {
                return ResourceManager.GetString("DashLayoutDlg_NewLayout", resourceCulture);
            }
        }
        
        public static string DashLayoutDlg_separatorParameters_Text {
            get {
                return ResourceManager.GetString("DashLayoutDlg_separatorParameters_Text", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Amplifier {
            get {
                return ResourceManager.GetString("Devices_TypeName_Amplifier", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Audio {
            get {
                return ResourceManager.GetString("Devices_TypeName_Audio", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Default {
            get {
                return ResourceManager.GetString("Devices_TypeName_Default", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_EEG {
            get {
                return ResourceManager.GetString("Devices_TypeName_EEG", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Flash {
            get {
                return ResourceManager.GetString("Devices_TypeName_Flash", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Flash_Portable {
            get {
                return ResourceManager.GetString("Devices_TypeName_Flash_Portable", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Poly {
            get {
                return ResourceManager.GetString("Devices_TypeName_Poly", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Pulse {
            get {
                return ResourceManager.GetString("Devices_TypeName_Pulse", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Sensor {
            get {
                return ResourceManager.GetString("Devices_TypeName_Sensor", resourceCulture);
            }
        }
        
        public static string Devices_TypeName_Stationary {
            get {
                return ResourceManager.GetString("Devices_TypeName_Stationary", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryCharging {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryCharging", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryCritical {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryCritical", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryHigh {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryHigh", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryLow {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryLow", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryMed {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryMed", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryUsed {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryUsed", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryWiredAC {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryWiredAC", resourceCulture);
            }
        }
        
        public static string DocumentForm_BatteryWiredUSB {
            get {
                return ResourceManager.GetString("DocumentForm_BatteryWiredUSB", resourceCulture);
            }
        }
        
        public static string DocumentForm_Caption {
            get {
                return ResourceManager.GetString("DocumentForm_Caption", resourceCulture);
            }
        }
        
        public static string DocumentForm_CompareWithDlg_Caption {
            get {
                return ResourceManager.GetString("DocumentForm_CompareWithDlg_Caption", resourceCulture);
            }
        }
        
        public static string DocumentForm_CompareWithDlg_LabelCompare_Text {
            get {
                return ResourceManager.GetString("DocumentForm_CompareWithDlg_LabelCompare_Text", resourceCulture);
            }
        }
        
        public static string DocumentForm_CopyConfig_ProgressBasrTitle {
            get {
                return ResourceManager.GetString("DocumentForm_CopyConfig_ProgressBasrTitle", resourceCulture);
            }
        }
    }
}
