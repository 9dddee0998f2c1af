namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string Ribbon_ToggleButtonRightMarker_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonRightMarker_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonSlowWaves_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonSlowWaves_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonSlowWaves_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonSlowWaves_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonSpikesHigh_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonSpikesHigh_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonSpikesLow_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonSpikesLow_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonSpikesMed_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonSpikesMed_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonSqrtAmplitude_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonSqrtAmplitude_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonSqrtAmplitude_Tip {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonSqrtAmplitude_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonTest_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonTest_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonViewModeAsymmetry_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonViewModeAsymmetry_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonViewModeLigaMap_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonViewModeLigaMap_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonViewModeMap_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonViewModeMap_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_toggleButtonViewModeTable_Text {
            get {
                return ResourceManager.GetString("Ribbon_toggleButtonViewModeTable_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonVoltageThreshold_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonVoltageThreshold_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonVoltageThreshold_Tip {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonVoltageThreshold_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_ToggleButtonZoom_Text {
            get {
                return ResourceManager.GetString("Ribbon_ToggleButtonZoom_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Absolute_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Absolute_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Absolute_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Absolute_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Clone_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Clone_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Clone_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Clone_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Close_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Close_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Close_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Close_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_DashRemove_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_DashRemove_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_DashRemove_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_DashRemove_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_DashSave_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_DashSave_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_DashSave_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_DashSave_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_InfoArea_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_InfoArea_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_InfoArea_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_InfoArea_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_MoveDown_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_MoveDown_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_MoveUp_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_MoveUp_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Norm_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Norm_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_NormReset_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_NormReset_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Recalculate_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Recalculate_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Recalculate_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Recalculate_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_RecalculateAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_RecalculateAll_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_RecalculateAll_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_RecalculateAll_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_RemoveAll_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_RemoveAll_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_RemoveOther_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_RemoveOther_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_RemoveSelected_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_RemoveSelected_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Reset_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Reset_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Reset_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Reset_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Scale1Down_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Scale1Down_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Scale1Up_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Scale1Up_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Scale2Down_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Scale2Down_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_Scale2Up_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_Scale2Up_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_ScaleReset_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_ScaleReset_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_TimeInfo_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_TimeInfo_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_TimeInfo_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_TimeInfo_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_TimeLine_DropDown_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_TimeLine_DropDown_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_TimeLine_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_TimeLine_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_WideDown_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_WideDown_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Button_WideUp_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Button_WideUp_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_ButtonImpEdgeMask_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_ButtonImpEdgeMask_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Context_Title {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Context_Title", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryBack_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryBack_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryBack_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryBack_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryBand_NoBandSets {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryBand_NoBandSets", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryBand_NotAssigned {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryBand_NotAssigned", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryBand_NotAvailable {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryBand_NotAvailable", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryBand_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryBand_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryChannel_NotAssigned {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryChannel_NotAssigned", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryChannel_NotAvailable {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryChannel_NotAvailable", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryChannel_NotFound {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryChannel_NotFound", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryChannel_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryChannel_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryColorEdge_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryColorEdge_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryColorEdge_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryColorEdge_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryDashLayouts_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryDashLayouts_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_GalleryDashLayoutsSelected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_GalleryDashLayoutsSelected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryEdgeMode_None {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryEdgeMode_None", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryEdgeMode_Selected_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryEdgeMode_Selected_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryFore_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryFore_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryFore_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryFore_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryGrid_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryGrid_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_galleryGrid_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_galleryGrid_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Bands {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Bands", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Channel {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Channel", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Close {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Close", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Colors {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Colors", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Contents {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Contents", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_DashLayouts {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_DashLayouts", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Edge {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Edge", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_GraphicScale {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_GraphicScale", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_ImpCriticalEdge {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_ImpCriticalEdge", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Parameters {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Parameters", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Processing {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Processing", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Group_Wideness {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Group_Wideness", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_LayoutCustom {
            get {
                return ResourceManager.GetString("Ribbon_Trends_LayoutCustom", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Split_Remove_DropDown_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Split_Remove_DropDown_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Split_Remove_Text {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Split_Remove_Text", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_Split_Remove_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Trends_Split_Remove_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_TabPageAppearance_Title {
            get {
                return ResourceManager.GetString("Ribbon_Trends_TabPageAppearance_Title", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_TabPageMain_Title {
            get {
                return ResourceManager.GetString("Ribbon_Trends_TabPageMain_Title", resourceCulture);
            }
        }
        
        public static string Ribbon_Trends_TabPageSettings_Title {
            get {
                return ResourceManager.GetString("Ribbon_Trends_TabPageSettings_Title", resourceCulture);
            }
        }
        
        public static string Ribbon_TrialNumber1_Label_Tip {
            get {
                return ResourceManager.GetString("Ribbon_TrialNumber1_Label_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_TrialNumber2_Label_Tip {
            get {
                return ResourceManager.GetString("Ribbon_TrialNumber2_Label_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Edit_CutToEpochs {
            get {
                return ResourceManager.GetString("Ribbon_Video_Edit_CutToEpochs", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Edit_CutToEpochs_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Edit_CutToEpochs_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Edit_CutToMarkers {
            get {
                return ResourceManager.GetString("Ribbon_Video_Edit_CutToMarkers", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Edit_CutToMarkers_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Edit_CutToMarkers_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Export {
            get {
                return ResourceManager.GetString("Ribbon_Video_Export", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Export_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Export_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Group_Capture {
            get {
                return ResourceManager.GetString("Ribbon_Video_Group_Capture", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Group_Edit {
            get {
                return ResourceManager.GetString("Ribbon_Video_Group_Edit", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Group_Playback {
            get {
                return ResourceManager.GetString("Ribbon_Video_Group_Playback", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Group_View {
            get {
                return ResourceManager.GetString("Ribbon_Video_Group_View", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Marker {
            get {
                return ResourceManager.GetString("Ribbon_Video_Marker", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Marker_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Marker_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Media_Button {
            get {
                return ResourceManager.GetString("Ribbon_Video_Media_Button", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Play_Media_Button_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Play_Media_Button_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Playback {
            get {
                return ResourceManager.GetString("Ribbon_Video_Playback", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Playback_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Playback_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Rec {
            get {
                return ResourceManager.GetString("Ribbon_Video_Rec", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Rec_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Rec_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_Record_Media_Button_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_Record_Media_Button_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_SpeedCurrent_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_SpeedCurrent_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_SpeedDown_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_SpeedDown_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_SpeedUp_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_SpeedUp_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_StepBackward_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_StepBackward_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_StepForward_Tip {
            get {
                return ResourceManager.GetString("Ribbon_Video_StepForward_Tip", resourceCulture);
            }
        }
        
        public static string Ribbon_Video_WindowTitle {
            get {
                return ResourceManager.GetString("Ribbon_Video_WindowTitle", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_buttonPlay_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_buttonPlay_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_buttonPlay_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_buttonPlay_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_buttonSaveToFile_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_buttonSaveToFile_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_buttonSaveToFile_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_buttonSaveToFile_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_buttonSelectFile_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_buttonSelectFile_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Caption {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_checkBoxDiffForm_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_checkBoxDiffForm_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Error_FileInvalid {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Error_FileInvalid", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Error_FileNotFound {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Error_FileNotFound", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Error_FileNotSupported {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Error_FileNotSupported", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_FileLengthFormat {
            get {
                return ResourceManager.GetString("SoundOptionsPage_FileLengthFormat", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelDecreaseTime_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelDecreaseTime_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelDecreaseTime_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelDecreaseTime_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelFreq_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelFreq_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelFreq_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelFreq_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelGain_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelGain_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelGain_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelGain_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelIncreaseTime_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelIncreaseTime_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelIncreaseTime_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelIncreaseTime_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelNoiseLevel_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelNoiseLevel_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelNoiseLevel_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelNoiseLevel_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelPlato_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelPlato_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelPlato_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelPlato_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelShape_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelShape_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelShape_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelShape_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelTime_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelTime_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_labelTime_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_labelTime_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_radioButtonFromFile_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_radioButtonFromFile_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_radioButtonFromFile_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_radioButtonFromFile_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_radioButtonGen_Text {
            get {
                return ResourceManager.GetString("SoundOptionsPage_radioButtonGen_Text", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_radioButtonGen_Tip {
            get {
                return ResourceManager.GetString("SoundOptionsPage_radioButtonGen_Tip", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_separator_soundFormLeft {
            get {
                return ResourceManager.GetString("SoundOptionsPage_separator_soundFormLeft", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_separator_soundFormLeftRight {
            get {
                return ResourceManager.GetString("SoundOptionsPage_separator_soundFormLeftRight", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_separator_soundFormRight {
            get {
                return ResourceManager.GetString("SoundOptionsPage_separator_soundFormRight", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_separator_WaveFile {
            get {
                return ResourceManager.GetString("SoundOptionsPage_separator_WaveFile", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Impulse {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Impulse", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Rectangle {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Rectangle", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Saw {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Saw", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Silence {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Silence", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Sine {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Sine", resourceCulture);
            }
        }
        
        public static string SoundOptionsPage_Shapes_Value_Triangle {
            get {
                return ResourceManager.GetString("SoundOptionsPage_Shapes_Value_Triangle", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_buttonAddThreshold_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_buttonAddThreshold_Text", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_buttonAddThreshold_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_buttonAddThreshold_Tip", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_buttonDeleteThreshold_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_buttonDeleteThreshold_Tip", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_Caption {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_checkBoxUseSpectraSettings_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_checkBoxUseSpectraSettings_Text", resourceCulture);
            }
        }
        
        public static string SpectrumOptionsPage_checkBoxUseSpectraSettings_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_checkBoxUseSpectraSettings_Tip", resourceCulture);
            }
        }
    }
}
