namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string Ribbon_buttonHorReset_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonHorReset_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonHorReset_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonHorReset_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonHorScaleMinus_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonHorScaleMinus_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonHorScaleMinus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonHorScaleMinus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonHorScalePlus_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonHorScalePlus_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonHorScalePlus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonHorScalePlus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonImpedance_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonImpedance_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonImpedance_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonImpedance_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonIndExt_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonIndExt_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonIndZero_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonIndZero_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonInputSettings_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonInputSettings_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonLeftMarker_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonLeftMarker_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonLibraryCustomize_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonLibraryCustomize_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonManual_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonManual_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonManualArtifactMark_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonManualArtifactMark_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonMarkAsArtifact_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonMarkAsArtifact_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonMarkAsEpoch_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonMarkAsEpoch_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonMinimize_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonMinimize_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonMonitor_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonMonitor_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonMouse_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonMouse_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonNextChunk_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonNextChunk_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonNextLongChunk_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonNextLongChunk_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonOptions_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonOptions_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPhoticMinus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPhoticMinus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPhoticPause_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPhoticPause_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPhoticPlus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPhoticPlus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPhoticStart_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPhoticStart_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonPhoticStop_Tip {
            get {
                return ResourceManager.GetString("Ribbon_buttonPhoticStop_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonPlugInProcess_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonPlugInProcess_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPrevChunk_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPrevChunk_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonPrintEEG_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonPrintEEG_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonPrintEEG_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonPrintEEG_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonRecalculate_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonRecalculate_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonRecalculate_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonRecalculate_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonRecord_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonRecord_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonRelation_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonRelation_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonReturnToInputMontage_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonReturnToInputMontage_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonReturnToInputMontage_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonReturnToInputMontage_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonReview_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonReview_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonRightMarker_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonRightMarker_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSetDefaultMontage_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSetDefaultMontage_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSetDefaultMontage_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSetDefaultMontage_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonShowAllArtifact_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonShowAllArtifact_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonShowAllArtifact_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonShowAllArtifact_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonShowConclusion_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonShowConclusion_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonShowConclusion_Tip {
            get {
                return ResourceManager.GetString("Ribbon_buttonShowConclusion_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSpikeSensList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSpikeSensList_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSpikesRemoveAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSpikesRemoveAll_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSpikesRemoveAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSpikesRemoveAll_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSplitDocForms_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSplitDocForms_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonStop_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonStop_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonStop_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonStop_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSynchronousScrolling_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSynchronousScrolling_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonSynchronousScrolling_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonSynchronousScrolling_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonTest_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonTest_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonUngroupAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonUngroupAll_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonVerReset_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonVerReset_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonVerReset_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonVerReset_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonVerScaleMinus_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonVerScaleMinus_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonVerScaleMinus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonVerScaleMinus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_buttonVerScalePlus_Text {
            get {
                return ResourceManager.GetString("Ribbon_buttonVerScalePlus_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonVerScalePlus_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonVerScalePlus_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewApplicationOptions_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewApplicationOptions_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeAsymmetry_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeAsymmetry_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeCharts_Dist_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeCharts_Dist_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeCharts_Hysto_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeCharts_Hysto_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeCharts_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeCharts_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeCharts_Unified_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeCharts_Unified_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeCharts_Vert_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeCharts_Vert_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeLigaMap_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeLigaMap_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeMap_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeMap_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewModeTable_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewModeTable_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewSideBySide_Text {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewSideBySide_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonViewSideBySide_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonViewSideBySide_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ButtonZoom_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ButtonZoom_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBFBControlPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBFBControlPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBFBControlPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBFBControlPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBFBPresentationlPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBFBPresentationlPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBFBPresentationPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBFBPresentationPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBodyPosPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBodyPosPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxBodyPosPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxBodyPosPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxEventWindow_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxEventWindow_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxEventWindow_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxEventWindow_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxMeasurePanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxMeasurePanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxMeasurePanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxMeasurePanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxNavigator_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxNavigator_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxNavigator_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxNavigator_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxOccurrences_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxOccurrences_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxOccurrences_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxOccurrences_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxPulseOxyPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxPulseOxyPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxPulseOxyPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxPulseOxyPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxSpectrumPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxSpectrumPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxSpectrumPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxSpectrumPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxTopoPanel_Text {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxTopoPanel_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_CheckBoxTopoPanel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_CheckBoxTopoPanel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_checkBoxElectrodes {
            get {
                return ResourceManager.GetString("Ribbon_Components_checkBoxElectrodes", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_checkBoxElectrodes_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Components_checkBoxElectrodes_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_checkBoxEnergies {
            get {
                return ResourceManager.GetString("Ribbon_Components_checkBoxEnergies", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_checkBoxTitles {
            get {
                return ResourceManager.GetString("Ribbon_Components_checkBoxTitles", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_checkBoxTitles_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Components_checkBoxTitles_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupGradients {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupGradients", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupGradients_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupGradients_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupLayout {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupLayout", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupNumber {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupNumber", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupNumber_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupNumber_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Components_GroupNumberMAX {
            get {
                return ResourceManager.GetString("Ribbon_Components_GroupNumberMAX", resourceCulture);
            }
        }
        
        public static string Ribbon_ContextAmbulatory_Caption {
            get {
                return ResourceManager.GetString("Ribbon_ContextAmbulatory_Caption", resourceCulture);
            }
        }
        
        public static string Ribbon_ContextComponents_Caption {
            get {
                return ResourceManager.GetString("Ribbon_ContextComponents_Caption", resourceCulture);
            }
        }
        
        public static string Ribbon_ContextProcessing_Caption {
            get {
                return ResourceManager.GetString("Ribbon_ContextProcessing_Caption", resourceCulture);
            }
        }
        
        public static string Ribbon_DecSens_Tip {
            get {
                return ResourceManager.GetString("Ribbon_DecSens_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_DecSpeed_Tip {
            get {
                return ResourceManager.GetString("Ribbon_DecSpeed_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_dropDownConclusion_Text {
            get {
                return ResourceManager.GetString("Ribbon_dropDownConclusion_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_DropDownConclusion_Tip {
            get {
                return ResourceManager.GetString("Ribbon_DropDownConclusion_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_dropDownConclusionTemplate_Text {
            get {
                return ResourceManager.GetString("Ribbon_dropDownConclusionTemplate_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_DropDownConclusionTemplates_Tip {
            get {
                return ResourceManager.GetString("Ribbon_DropDownConclusionTemplates_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_dropDownMeasureSet {
            get {
                return ResourceManager.GetString("Ribbon_dropDownMeasureSet", resourceCulture);
            }
        }
        
        public static string Ribbon_dropDownMeasureSet_Tip {
            get {
                return ResourceManager.GetString("Ribbon_dropDownMeasureSet_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_DropDownSwitchDocForms_Text {
            get {
                return ResourceManager.GetString("Ribbon_DropDownSwitchDocForms_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_DropDownSwitchDocForms_Tip {
            get {
                return ResourceManager.GetString("Ribbon_DropDownSwitchDocForms_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_FIR_Off {
            get {
                return ResourceManager.GetString("Ribbon_FIR_Off", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryAcousticTestList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryAcousticTestList_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryAcousticTestListSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryAcousticTestListSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryAudioPeriod_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryAudioPeriod_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryAudioPeriodSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryAudioPeriodSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryBands_NotSelected {
            get {
                return ResourceManager.GetString("Ribbon_galleryBands_NotSelected", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryBands_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryBands_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryBandsSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryBandsSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryChunks_Off {
            get {
                return ResourceManager.GetString("Ribbon_galleryChunks_Off", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryChunks_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryChunks_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryChunksSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryChunksSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestList_CommonERPGroup_ItemCategory {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestList_CommonERPGroup_ItemCategory", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestList_PatternsERPGroup_ItemCategory {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestList_PatternsERPGroup_ItemCategory", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestList_ServiceERPGroup_ItemCategory {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestList_ServiceERPGroup_ItemCategory", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestList_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestList_UserERPGroup_ItemCategory {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestList_UserERPGroup_ItemCategory", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryERPTestListSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryERPTestListSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryFIRs_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryFIRs_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryGradients_None {
            get {
                return ResourceManager.GetString("Ribbon_galleryGradients_None", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryGradients_None_Tip {
            get {
                return ResourceManager.GetString("Ribbon_galleryGradients_None_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryGradients_NotSelected {
            get {
                return ResourceManager.GetString("Ribbon_galleryGradients_NotSelected", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryGradientScales_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryGradientScales_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryGradientScalesSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryGradientScalesSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryHighPassFilter_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryHighPassFilter_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryHighPassFilterSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryHighPassFilterSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryLabels_Text {
            get {
                return ResourceManager.GetString("Ribbon_GalleryLabels_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryLabels_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryLabels_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryLowPassFilter_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryLowPassFilter_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryLowPassFilterSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryLowPassFilterSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryMontage_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryMontage_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryMontageSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryMontageSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryNotchFilter_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryNotchFilter_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryNotchFilterSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryNotchFilterSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPairs_AverageMode_Text {
            get {
                return ResourceManager.GetString("Ribbon_galleryPairs_AverageMode_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPairs_AverageMode_Tip {
            get {
                return ResourceManager.GetString("Ribbon_galleryPairs_AverageMode_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPairs_NotSelected {
            get {
                return ResourceManager.GetString("Ribbon_galleryPairs_NotSelected", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPairs_Off {
            get {
                return ResourceManager.GetString("Ribbon_galleryPairs_Off", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPairs_Text {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPairs_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPairs_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPairs_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPairsSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPairsSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPhoticFreq_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPhoticFreq_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPhoticFreqSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPhoticFreqSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPhoticTestList_CategoryManual_Text {
            get {
                return ResourceManager.GetString("Ribbon_galleryPhoticTestList_CategoryManual_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPhoticTestList_CategoryProgram_Text {
            get {
                return ResourceManager.GetString("Ribbon_galleryPhoticTestList_CategoryProgram_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPhoticTestList_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPhoticTestList_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_GalleryPhoticTestListSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_GalleryPhoticTestListSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPlugIns_CategoryCustom {
            get {
                return ResourceManager.GetString("Ribbon_galleryPlugIns_CategoryCustom", resourceCulture);
            }
        }
        
        public static string Ribbon_galleryPlugIns_CategoryStandard {
            get {
                return ResourceManager.GetString("Ribbon_galleryPlugIns_CategoryStandard", resourceCulture);
            }
        }
    }
}
