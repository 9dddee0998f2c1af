namespace Ralvidor.EEG9 {
    using System;
    
    
    public partial class Strings {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ready.
        /// </summary>
        public static string VideoOptionsPage_Ready {
            get {
                return ResourceManager.GetString("VideoOptionsPage_Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scan.
        /// </summary>
        public static string VideoOptionsPage_ScanButton_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_ScanButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Look for connected external devices.
        /// </summary>
        public static string VideoOptionsPage_ScanButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_ScanButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scanning....
        /// </summary>
        public static string VideoOptionsPage_Scanning {
            get {
                return ResourceManager.GetString("VideoOptionsPage_Scanning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scanning for external devices.
        /// </summary>
        public static string VideoOptionsPage_ScanningForDevices {
            get {
                return ResourceManager.GetString("VideoOptionsPage_ScanningForDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Additional output of EEG and markers...
        /// </summary>
        public static string VideoOptionsPage_SecondaryDeviceButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_SecondaryDeviceButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Configure and tune selected output device....
        /// </summary>
        public static string VideoOptionsPage_SettingsButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_SettingsButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Status:.
        /// </summary>
        public static string VideoOptionsPage_StatusLabel {
            get {
                return ResourceManager.GetString("VideoOptionsPage_StatusLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Status.
        /// </summary>
        public static string VideoOptionsPage_StatusPropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_StatusPropLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type.
        /// </summary>
        public static string VideoOptionsPage_TypePropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_TypePropLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Lower amplitude scale by ALT.
        /// </summary>
        public static string ViewOptionsPage_AdjustScale_Left_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_AdjustScale_Left_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Higher amplitude scale by ALT.
        /// </summary>
        public static string ViewOptionsPage_AdjustScale_Right_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_AdjustScale_Right_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Adjust amplitude scales.
        /// </summary>
        public static string ViewOptionsPage_AdjustScale_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_AdjustScale_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Antialiasing (It slows down the program).
        /// </summary>
        public static string ViewOptionsPage_CheckBoxAA_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxAA_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Antialiasing (can slow programm down).
        /// </summary>
        public static string ViewOptionsPage_CheckBoxAA_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxAA_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Double monitor resolution width.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxDoubleWidth {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxDoubleWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Double monitor resolution width using horizontal scale factor. Quality of rendering is better, especially on small monitors and in case several recordings are displayed simultaneously. Sometimes can be useful with external monitor with large resolution width..
        /// </summary>
        public static string ViewOptionsPage_CheckBoxDoubleWidth_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxDoubleWidth_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Draw seconds.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxDrawSeconds {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxDrawSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Draw seconds grid.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxDrawSeconds_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxDrawSeconds_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Fixed time scale.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxFixedTimeScale_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxFixedTimeScale_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Should EEG length change while you scale horizontally?.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxFixedTimeScale_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxFixedTimeScale_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable Hardware Acceleration.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxHardwareAcceleration_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxHardwareAcceleration_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable hardware acceleration of screen rendering. Can be useful to improve performance and quality..
        /// </summary>
        public static string ViewOptionsPage_CheckBoxHardwareAcceleration_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxHardwareAcceleration_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Manual adjustment of scales (hold SHIFT to adjust manually).
        /// </summary>
        public static string ViewOptionsPage_CheckBoxManualScaleAdjustment_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxManualScaleAdjustment_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scroll paper.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxScrollPaper_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxScrollPaper_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scroll recording window on paper width.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxScrollPaper_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxScrollPaper_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Synchronize by vertical.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxVerticalSynch_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxVerticalSynch_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Synchronize drawing with vertical display frequency to eliminate screen dithering.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxVerticalSynch_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxVerticalSynch_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Draw zero lines.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxZeroLines {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxZeroLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Draw zero lines for each channel.
        /// </summary>
        public static string ViewOptionsPage_CheckBoxZeroLines_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_CheckBoxZeroLines_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Choose color of element of display.
        /// </summary>
        public static string ViewOptionsPage_Grid_ElementColor_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_Grid_ElementColor_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Element.
        /// </summary>
        public static string ViewOptionsPage_Grid_ElementName_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_Grid_ElementName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Display element.
        /// </summary>
        public static string ViewOptionsPage_Grid_ElementName_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_Grid_ElementName_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Display modes.
        /// </summary>
        public static string ViewOptionsPage_Grid_Mode_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_Grid_Mode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Artifacts.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Artifacts {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Artifacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Audio stimulus.
        /// </summary>
        public static string ViewOptionsPage_GridElement_AudioStimuli {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_AudioStimuli", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Background.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Background {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Bottom area.
        /// </summary>
        public static string ViewOptionsPage_GridElement_BottomArea {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_BottomArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Element color.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Color_GridElement_ColumnName {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Color_GridElement_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Epochs.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Epochs {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Epochs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Vertical synchronization.
        /// </summary>
        public static string ViewOptionsPage_GridElement_EvenSync {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_EvenSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Common.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Event_Common {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Event_Common", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Video stimulus.
        /// </summary>
        public static string ViewOptionsPage_GridElement_FlashStimuli {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_FlashStimuli", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Gain scales.
        /// </summary>
        public static string ViewOptionsPage_GridElement_GainScale {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_GainScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Grid lines.
        /// </summary>
        public static string ViewOptionsPage_GridElement_GridLines {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_GridLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Markers.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Markers {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Markers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Additional waveforms.
        /// </summary>
        public static string ViewOptionsPage_GridElement_OtherWaveforms {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_OtherWaveforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Pattern audio stimuli.
        /// </summary>
        public static string ViewOptionsPage_GridElement_PatternEventAudio {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_PatternEventAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Pattern video stimuli.
        /// </summary>
        public static string ViewOptionsPage_GridElement_PatternEventVideo {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_PatternEventVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Poly waveforms.
        /// </summary>
        public static string ViewOptionsPage_GridElement_PolyWaveforms {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_PolyWaveforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Primary media track.
        /// </summary>
        public static string ViewOptionsPage_GridElement_PrimaryMediaTrack {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_PrimaryMediaTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Record line.
        /// </summary>
        public static string ViewOptionsPage_GridElement_RecordLine {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_RecordLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Secondary media track.
        /// </summary>
        public static string ViewOptionsPage_GridElement_SecondaryMediaTrack {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_SecondaryMediaTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Seconds.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Seconds {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Seconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Spike waveforms.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Spikes {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Spikes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Superimposed data.
        /// </summary>
        public static string ViewOptionsPage_GridElement_SuperimposedData {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_SuperimposedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Top area.
        /// </summary>
        public static string ViewOptionsPage_GridElement_TopArea {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_TopArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на User event.
        /// </summary>
        public static string ViewOptionsPage_GridElement_UserEvent {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_UserEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Watermarks.
        /// </summary>
        public static string ViewOptionsPage_GridElement_WaterMark {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_WaterMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Waveforms.
        /// </summary>
        public static string ViewOptionsPage_GridElement_Waveforms {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_Waveforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wave highlights.
        /// </summary>
        public static string ViewOptionsPage_GridElement_WaveHighlight {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_WaveHighlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Zero (isoelectric) lines.
        /// </summary>
        public static string ViewOptionsPage_GridElement_ZeroLines {
            get {
                return ResourceManager.GetString("ViewOptionsPage_GridElement_ZeroLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1000µV is about 30 mm..
        /// </summary>
        public static string ViewOptionsPage_LabelAbout30mm_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_LabelAbout30mm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Settings and options of EEG display window viewing..
        /// </summary>
        public static string ViewOptionsPage_LabelHeader_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_LabelHeader_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Use theme:.
        /// </summary>
        public static string ViewOptionsPage_LabelVisualTheme_Text {
            get {
                return ResourceManager.GetString("ViewOptionsPage_LabelVisualTheme_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Visual theme to be used when the program loading for window, which displays EEG, as well as for windows of ground, amplitude and time scales..
        /// </summary>
        public static string ViewOptionsPage_LabelVisualTheme_Tip {
            get {
                return ResourceManager.GetString("ViewOptionsPage_LabelVisualTheme_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Elements and colors.
        /// </summary>
        public static string ViewOptionsPage_SeparatorElementsColors {
            get {
                return ResourceManager.GetString("ViewOptionsPage_SeparatorElementsColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на View options.
        /// </summary>
        public static string ViewOptionsPage_SeparatorElementsOptions {
            get {
                return ResourceManager.GetString("ViewOptionsPage_SeparatorElementsOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на General options.
        /// </summary>
        public static string ViewOptionsPage_SeparatorGeneralOptions {
            get {
                return ResourceManager.GetString("ViewOptionsPage_SeparatorGeneralOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Scale options.
        /// </summary>
        public static string ViewOptionsPage_SeparatorScaleOptions {
            get {
                return ResourceManager.GetString("ViewOptionsPage_SeparatorScaleOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1s Grid.
        /// </summary>
        public static string ViewOptionsPage_TimeGrid_1s {
            get {
                return ResourceManager.GetString("ViewOptionsPage_TimeGrid_1s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 200ms Grid.
        /// </summary>
        public static string ViewOptionsPage_TimeGrid_200msec {
            get {
                return ResourceManager.GetString("ViewOptionsPage_TimeGrid_200msec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Time Grid Mode.
        /// </summary>
        public static string ViewOptionsPage_TimeGrid_Mode {
            get {
                return ResourceManager.GetString("ViewOptionsPage_TimeGrid_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No Grid.
        /// </summary>
        public static string ViewOptionsPage_TimeGrid_None {
            get {
                return ResourceManager.GetString("ViewOptionsPage_TimeGrid_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на OK.
        /// </summary>
        public static string WizardDlg_ButtonOK_Text {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonOK_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Accept values and continue.
        /// </summary>
        public static string WizardDlg_ButtonOK_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonOK_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Enable impedance.
        /// </summary>
        public static string WizardDlg_ButtonRestartImpedance_Text {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonRestartImpedance_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Restart impedance checking.
        /// </summary>
        public static string WizardDlg_ButtonRestartImpedance_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonRestartImpedance_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Close window without record.
        /// </summary>
        public static string WizardDlg_ButtonSimpleQuit_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonSimpleQuit_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (Recording in progress) Cancel recording and quit to registration selection. 
        ///(Not in playback mode) Close new document window..
        /// </summary>
        public static string WizardDlg_ButtonWizardQuit_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_ButtonWizardQuit_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SETUP COMPLETE, PRESS OK TO START READING..
        /// </summary>
        public static string WizardDlg_Final_Text {
            get {
                return ResourceManager.GetString("WizardDlg_Final_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GoTo page Impedance?.
        /// </summary>
        public static string WizardDlg_GotoNextPage_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_GotoNextPage_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GoTo page Inputs Settings?.
        /// </summary>
        public static string WizardDlg_GotoPrevPage_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_GotoPrevPage_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Connected.
        /// </summary>
        public static string WizardDlg_ImpedanceState_Connect {
            get {
                return ResourceManager.GetString("WizardDlg_ImpedanceState_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Disconnect.
        /// </summary>
        public static string WizardDlg_ImpedanceState_Disconnect {
            get {
                return ResourceManager.GetString("WizardDlg_ImpedanceState_Disconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No connection.
        /// </summary>
        public static string WizardDlg_ImpedanceState_NoConnection {
            get {
                return ResourceManager.GetString("WizardDlg_ImpedanceState_NoConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Re-Connect.
        /// </summary>
        public static string WizardDlg_ImpedanceState_Reconnect {
            get {
                return ResourceManager.GetString("WizardDlg_ImpedanceState_Reconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Please select at least one device！.
        /// </summary>
        public static string WizardDlg_Msg_DevSelect_Nothing {
            get {
                return ResourceManager.GetString("WizardDlg_Msg_DevSelect_Nothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Please check the connected devices：
        ///.
        /// </summary>
        public static string WizardDlg_Msg_DevSelect_StatusFail {
            get {
                return ResourceManager.GetString("WizardDlg_Msg_DevSelect_StatusFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Devices.
        /// </summary>
        public static string WizardDlg_Page_Devices {
            get {
                return ResourceManager.GetString("WizardDlg_Page_Devices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Final.
        /// </summary>
        public static string WizardDlg_Page_Final {
            get {
                return ResourceManager.GetString("WizardDlg_Page_Final", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Impedance.
        /// </summary>
        public static string WizardDlg_Page_Impedance {
            get {
                return ResourceManager.GetString("WizardDlg_Page_Impedance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inputs Settings.
        /// </summary>
        public static string WizardDlg_Page_InputSettings {
            get {
                return ResourceManager.GetString("WizardDlg_Page_InputSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GoTo page Final?.
        /// </summary>
        public static string WizardDlg_PageButtonFinal_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_PageButtonFinal_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GoTo page Impedance?.
        /// </summary>
        public static string WizardDlg_PageButtonImpedance_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_PageButtonImpedance_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на DEVICES.
        /// </summary>
        public static string WizardDlg_separatorDevices {
            get {
                return ResourceManager.GetString("WizardDlg_separatorDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SET UP EXAMINATION INFO.
        /// </summary>
        public static string WizardDlg_separatorExaminationInfo {
            get {
                return ResourceManager.GetString("WizardDlg_separatorExaminationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на IMPEDANCE VALUES.
        /// </summary>
        public static string WizardDlg_separatorImpedanceValues {
            get {
                return ResourceManager.GetString("WizardDlg_separatorImpedanceValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на INPUT SETTINGS.
        /// </summary>
        public static string WizardDlg_separatorInputSettings {
            get {
                return ResourceManager.GetString("WizardDlg_separatorInputSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на OTHER SETTINGS.
        /// </summary>
        public static string WizardDlg_separatorOtherSettings {
            get {
                return ResourceManager.GetString("WizardDlg_separatorOtherSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PATIENT INFO.
        /// </summary>
        public static string WizardDlg_separatorPatientInfo {
            get {
                return ResourceManager.GetString("WizardDlg_separatorPatientInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Settings.
        /// </summary>
        public static string WizardDlg_SettingsBtn_Text {
            get {
                return ResourceManager.GetString("WizardDlg_SettingsBtn_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Configure and tune selected device..
        /// </summary>
        public static string WizardDlg_SettingsBtn_Tip {
            get {
                return ResourceManager.GetString("WizardDlg_SettingsBtn_Tip", resourceCulture);
            }
        }
    }
}
