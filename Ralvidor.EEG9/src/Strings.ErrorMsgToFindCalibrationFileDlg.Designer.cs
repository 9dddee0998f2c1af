namespace Ralvidor.EEG9
{
    public partial class Strings
    {
        public static string ErrorMsg_Publish_FileCreate
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_FileCreate", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_Infinity
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_Infinity", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_LabelNotDefined
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_LabelNotDefined", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_LabelNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_LabelNotFound", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_LabelReserved
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_LabelReserved", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_NotLoaded
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_NotLoaded", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_OperatorInvalid
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_OperatorInvalid", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_OutOfMemory
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_OutOfMemory", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_OutOfSpace
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_OutOfSpace", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_Restart
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_Restart", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_StackEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_StackEmpty", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_StackNotEmpty
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_StackNotEmpty", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_StartNew
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_StartNew", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_Title
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_Title", resourceCulture);
            }
        }

        public static string ErrorMsg_Publish_Title_Label
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Publish_Title_Label", resourceCulture);
            }
        }

        public static string ErrorMsg_RealTime_DataTransfer_Down
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_RealTime_DataTransfer_Down", resourceCulture);
            }
        }

        public static string ErrorMsg_Trend_NothingValidToRecalc
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Trend_NothingValidToRecalc", resourceCulture);
            }
        }

        public static string ErrorMsg_Trend_RecalcNotReasonable
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Trend_RecalcNotReasonable", resourceCulture);
            }
        }

        public static string ErrorMsg_Trend_RecalcNotRequried
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Trend_RecalcNotRequried", resourceCulture);
            }
        }

        public static string ErrorMsg_Trend_TooFewData
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_Trend_TooFewData", resourceCulture);
            }
        }

        public static string ERRORS
        {
            get
            {
                return ResourceManager.GetString("ERRORS", resourceCulture);
            }
        }

        public static string EventWindow_Column_Duration
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Column_Duration", resourceCulture);
            }
        }

        public static string EventWindow_Column_Event
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Column_Event", resourceCulture);
            }
        }

        public static string EventWindow_Column_Time
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Column_Time", resourceCulture);
            }
        }

        public static string EventWindow_ContextMenu_ButtonDelete
        {
            get
            {
                return ResourceManager.GetString("EventWindow_ContextMenu_ButtonDelete", resourceCulture);
            }
        }

        public static string EventWindow_ContextMenu_ButtonEdit
        {
            get
            {
                return ResourceManager.GetString("EventWindow_ContextMenu_ButtonEdit", resourceCulture);
            }
        }

        public static string EventWindow_Filter_All
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_All", resourceCulture);
            }
        }

        public static string EventWindow_Filter_Artifacts
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_Artifacts", resourceCulture);
            }
        }

        public static string EventWindow_Filter_CommonStims
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_CommonStims", resourceCulture);
            }
        }

        public static string EventWindow_Filter_Epochs
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_Epochs", resourceCulture);
            }
        }

        public static string EventWindow_Filter_Errors
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_Errors", resourceCulture);
            }
        }

        public static string EventWindow_Filter_Labels
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_Labels", resourceCulture);
            }
        }

        public static string EventWindow_Filter_PhonoStims
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_PhonoStims", resourceCulture);
            }
        }

        public static string EventWindow_Filter_PhotoStims
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_PhotoStims", resourceCulture);
            }
        }

        public static string EventWindow_Filter_Probes
		{
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_Probes", resourceCulture);
            }
        }

        public static string EventWindow_Filter_UserEvents
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Filter_UserEvents", resourceCulture);
            }
        }

        public static string EventWindow_separator_Filters_Text
        {
            get
            {
                return ResourceManager.GetString("EventWindow_separator_Filters_Text", resourceCulture);
            }
        }

        public static string EventWindow_Tail_Begin
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Tail_Begin", resourceCulture);
            }
        }

        public static string EventWindow_Tail_End
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Tail_End", resourceCulture);
            }
        }

        public static string EventWindow_Title
        {
            get
            {
                return ResourceManager.GetString("EventWindow_Title", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_AllEEGFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_AllEEGFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_BINFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_BINFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_BrainLocFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_BrainLocFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_EDFFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_EDFFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_LORETAFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_LORETAFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_MDFFFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_MDFFFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_GARLARAFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_GARLARAFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_RECFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_RECFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_SLORETAFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_SLORETAFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_SmartFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_SmartFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_TXTFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_TXTFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_WinEEGFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_WinEEGFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_WinHRVFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_WinHRVFiles", resourceCulture);
            }
        }

        public static string Export_Common_FileExtension_XMLFiles
        {
            get
            {
                return ResourceManager.GetString("Export_Common_FileExtension_XMLFiles", resourceCulture);
            }
        }

        public static string Export_CopyData
        {
            get
            {
                return ResourceManager.GetString("Export_CopyData", resourceCulture);
            }
        }

        public static string Export_CopyFile
        {
            get
            {
                return ResourceManager.GetString("Export_CopyFile", resourceCulture);
            }
        }

        public static string Export_ExportToBinary_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToBinary_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToBrainLoc_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToBrainLoc_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToCSV_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToCSV_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToDICOM_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToDICOM_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToEDF_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToEDF_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToLoreta_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToLoreta_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToGARLARA_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToGARLARA_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToSLoreta_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToSLoreta_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToSmartEEG_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToSmartEEG_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToText_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToText_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToVideo_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToVideo_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToWinEEG_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToWinEEG_Caption", resourceCulture);
            }
        }

        public static string Export_ExportToWinHRV_Caption
        {
            get
            {
                return ResourceManager.GetString("Export_ExportToWinHRV_Caption", resourceCulture);
            }
        }

        public static string ExportWizard_Advanced_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Advanced_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Browse_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Browse_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_BrowseDialog_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_BrowseDialog_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Cancel_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Cancel_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Cancel_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Cancel_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Caption
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Caption", resourceCulture);
            }
        }

        public static string ExportWizard_Channel_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Channel_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxAddHeader_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxAddHeader_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxAddHeader_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxAddHeader_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxDCKillerFilter_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxDCKillerFilter_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxDCKillerFilter_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxDCKillerFilter_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxExcludeArtifacts_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxExcludeArtifacts_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxExcludeArtifacts_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxExcludeArtifacts_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxHidePrivateData_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxHidePrivateData_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxHidePrivateData_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxHidePrivateData_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxOpenOnCompetion_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxOpenOnCompetion_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxOpenOnCompetion_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxOpenOnCompetion_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxRawDataMode_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxRawDataMode_Text", resourceCulture);
            }
        }

        public static string ExportWizard_CheckBoxRawDataMode_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_CheckBoxRawDataMode_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_Caption
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_Caption", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_labelFrameHeight_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_labelFrameHeight_Text", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_labelFrameHeight_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_labelFrameHeight_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_labelFrameWidth_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_labelFrameWidth_Text", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_labelFrameWidth_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_labelFrameWidth_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_SeparatorDescription_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_SeparatorDescription_Text", resourceCulture);
            }
        }

        public static string ExportWizard_DICOMParametersDlg_SeparatorFrame_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_DICOMParametersDlg_SeparatorFrame_Text", resourceCulture);
            }
        }

        public static string ExportWizard_editor_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_editor_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_galleryChannel_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_galleryChannel_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Header_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Header_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_CreatePathError
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_CreatePathError", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_InvalidFileName
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_InvalidFileName", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_InvalidPathChars
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_InvalidPathChars", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_NoChannel
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_NoChannel", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_NoInterval
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_NoInterval", resourceCulture);
            }
        }

        public static string ExportWizard_Msg_ReplaceFile_Ask
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Msg_ReplaceFile_Ask", resourceCulture);
            }
        }

        public static string ExportWizard_NoChannels_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_NoChannels_Text", resourceCulture);
            }
        }

        public static string ExportWizard_OK_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_OK_Text", resourceCulture);
            }
        }

        public static string ExportWizard_OK_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_OK_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Path_DataBase_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Path_DataBase_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Path_DataBase_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Path_DataBase_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Path_File_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Path_File_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Path_File_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Path_File_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Separator_Interval
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Separator_Interval", resourceCulture);
            }
        }

        public static string ExportWizard_Separator_Parameters
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Separator_Parameters", resourceCulture);
            }
        }

        public static string ExportWizard_Separator_Path
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Separator_Path", resourceCulture);
            }
        }

        public static string ExportWizard_Separator_Type
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Separator_Type", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Bin
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Bin", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Bin_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Bin_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_BrainLoc
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_BrainLoc", resourceCulture);
            }
        }

        public static string ExportWizard_Type_BrainLoc_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_BrainLoc_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_CSV
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_CSV", resourceCulture);
            }
        }

        public static string ExportWizard_Type_CSV_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_CSV_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_DICOM
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_DICOM", resourceCulture);
            }
        }

        public static string ExportWizard_Type_DICOM_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_DICOM_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_EDF_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_EDF_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_EDFPlus
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_EDFPlus", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Loreta
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Loreta", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Loreta_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Loreta_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_GARLARA
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_GARLARA", resourceCulture);
            }
        }

        public static string ExportWizard_Type_GARLARA_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_GARLARA_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_sLoreta
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_sLoreta", resourceCulture);
            }
        }

        public static string ExportWizard_Type_sLoreta_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_sLoreta_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Text", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Text_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Text_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Video
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Video", resourceCulture);
            }
        }

        public static string ExportWizard_Type_Video_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_Video_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_WinEEG
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_WinEEG", resourceCulture);
            }
        }

        public static string ExportWizard_Type_WinEEG_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_WinEEG_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_Type_WinHRV
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_WinHRV", resourceCulture);
            }
        }

        public static string ExportWizard_Type_WinHRV_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_Type_WinHRV_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_AdditionalsSeparator_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_AdditionalsSeparator_Text", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_AddPatInfoButton_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_AddPatInfoButton_Text", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_buttonAddPatData_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_buttonAddPatData_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_Caption
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_Caption", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_editCaption_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_editCaption_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_EncodingSeparator_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_EncodingSeparator_Text", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_ExcludePatVideo_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_ExcludePatVideo_Text", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_ExcludePatVideo_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_ExcludePatVideo_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_groupProfile_Tip
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_groupProfile_Tip", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_MuxingProfileGroupBox_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_MuxingProfileGroupBox_Text", resourceCulture);
            }
        }

        public static string ExportWizard_VideoParametersDlg_VideoHeaderLabel_Text
        {
            get
            {
                return ResourceManager.GetString("ExportWizard_VideoParametersDlg_VideoHeaderLabel_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_ButtonFeedbackDontSend_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_ButtonFeedbackDontSend_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_ButtonFeedbackSend_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_ButtonFeedbackSend_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_Caption
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_Caption", resourceCulture);
            }
        }

        public static string FeedbackDlg_ConnectionError
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_ConnectionError", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelDetails_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelDetails_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelEmail_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelEmail_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelFirstProblem_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelFirstProblem_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelFirstText_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelFirstText_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelHeaderProblem_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelHeaderProblem_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelName_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelName_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelQuestionProblem_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelQuestionProblem_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelQuestionText_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelQuestionText_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelSecondProblem_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelSecondProblem_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_LabelSecondText_Text
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_LabelSecondText_Text", resourceCulture);
            }
        }

        public static string FeedbackDlg_Message_PostIssueError
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_Message_PostIssueError", resourceCulture);
            }
        }

        public static string FeedbackDlg_Progress_Sending
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_Progress_Sending", resourceCulture);
            }
        }

        public static string FeedbackDlg_Progress_Title
        {
            get
            {
                return ResourceManager.GetString("FeedbackDlg_Progress_Title", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_Caption
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_Caption", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelError_Text
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelError_Text", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelHeader_Text_CalibrationMissing
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelHeader_Text_CalibrationMissing", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelHeader_Text_InputImpossible
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelHeader_Text_InputImpossible", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelNotes_Text
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelNotes_Text", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelNotes_Text_Adding
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelNotes_Text_Adding", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_LabelPath_Text
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_LabelPath_Text", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_OpenFileDialog_Filter_Cal
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_OpenFileDialog_Filter_Cal", resourceCulture);
            }
        }

        public static string FindCalibrationFileDlg_SeparatorPath_Text
        {
            get
            {
                return ResourceManager.GetString("FindCalibrationFileDlg_SeparatorPath_Text", resourceCulture);
            }
        }
    }
}
