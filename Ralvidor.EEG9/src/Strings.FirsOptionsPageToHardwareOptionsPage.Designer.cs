namespace Ralvidor.EEG9
{
    
    
    public partial class Strings {
        
        public static string FirsOptionsPage_buttonCopyFilter_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_buttonCopyFilter_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_buttonDeleteFilter_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_buttonDeleteFilter_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_ButtonFilertingOn_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_ButtonFilertingOn_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_ButtonFilertingOn_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_ButtonFilertingOn_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_buttonMoveDownFilter_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_buttonMoveDownFilter_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_buttonMoveUpFilter_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_buttonMoveUpFilter_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_ButtonRecalculate_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_ButtonRecalculate_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_buttonRecalculate_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_buttonRecalculate_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_CalcError_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_CalcError_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_Caption {
            get {
                return ResourceManager.GetString("FirsOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_FrequencyResponseLegend_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_FrequencyResponseLegend_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_galleryIcon_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_galleryIcon_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_galleryOrders_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_galleryOrders_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_galleryWindow_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_galleryWindow_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_ImpulseCharacteristic {
            get {
                return ResourceManager.GetString("FirsOptionsPage_ImpulseCharacteristic", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_ImpulseResponseLegend_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_ImpulseResponseLegend_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_LabelCheck_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_LabelCheck_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_LabelHighPass_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_LabelHighPass_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_LabelLowPass_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_LabelLowPass_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_LabelOrder_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_LabelOrder_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_labelWindow_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_labelWindow_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_labelWindow_Type_Unknown {
            get {
                return ResourceManager.GetString("FirsOptionsPage_labelWindow_Type_Unknown", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_NewFilter {
            get {
                return ResourceManager.GetString("FirsOptionsPage_NewFilter", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_numericUpDownHighPass_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_numericUpDownHighPass_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_numericUpDownLowPass_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_numericUpDownLowPass_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_PeakFrequencyCharacteristic {
            get {
                return ResourceManager.GetString("FirsOptionsPage_PeakFrequencyCharacteristic", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_radioButtonAll_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_radioButtonAll_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_radioButtonAll_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_radioButtonAll_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_radioButtonEEGOnly_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_radioButtonEEGOnly_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_radioButtonEEGOnly_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_radioButtonEEGOnly_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_separatorChars_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_separatorChars_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_separatorFIRLibrary_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_separatorFIRLibrary_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_separatorOtherOptions_Text {
            get {
                return ResourceManager.GetString("FirsOptionsPage_separatorOtherOptions_Text", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_textBoxFilterName_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_textBoxFilterName_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPage_textBoxFilterShortcut_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPage_textBoxFilterShortcut_Tip", resourceCulture);
            }
        }
        
        public static string FirsOptionsPager_buttonAddFilter_Tip {
            get {
                return ResourceManager.GetString("FirsOptionsPager_buttonAddFilter_Tip", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_buttonClose_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_buttonClose_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_buttonShowDeviceOptions_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_buttonShowDeviceOptions_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_buttonShowOptions_Tune_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_buttonShowOptions_Tune_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_checkBoxDontShowAgain_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_checkBoxDontShowAgain_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_ConfiguredMessage_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_ConfiguredMessage_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelCaptionDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelCaptionDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelDeviceCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelDeviceCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelDeviceDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelDeviceDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelERPCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelERPCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelERPDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelERPDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelInputCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelInputCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelInputDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelInputDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelLicenseCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelLicenseCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelLicenseDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelLicenseDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelViewCaption_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelViewCaption_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_labelViewDescription_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_labelViewDescription_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_NotConfiguredMessage_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_NotConfiguredMessage_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_NotSelectedMessage_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_NotSelectedMessage_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_SelectedMessage_Text {
            get {
                return ResourceManager.GetString("FirstRunWizard_SelectedMessage_Text", resourceCulture);
            }
        }
        
        public static string FirstRunWizard_Title {
            get {
                return ResourceManager.GetString("FirstRunWizard_Title", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_BatteryPercents_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_BatteryPercents_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_BatteryPercents_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_BatteryPercents_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_BeepOnError_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_BeepOnError_Text", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_BeepOnError_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_BeepOnError_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ButtonPath_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ButtonPath_Tip", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_Caption {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_CheckBoxStoreWindowsLayout_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_CheckBoxStoreWindowsLayout_Text", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_CheckBoxStoreWindowsLayout_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_CheckBoxStoreWindowsLayout_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxImageScaling_Original_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxImageScaling_Original_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Bulgarian_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Bulgarian_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Chineese_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Chineese_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Default_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Default_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_English_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_English_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_French_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_French_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_German_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_German_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Japanese_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Japanese_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Polish_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Polish_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Portugal_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Portugal_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Russian_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Russian_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Spanish_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Spanish_Item", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ComboBoxLanguage_Ukrainian_Item {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ComboBoxLanguage_Ukrainian_Item", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_ImpedanceRestriction_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ImpedanceRestriction_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_ImpedanceRestriction_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_ImpedanceRestriction_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_InstantLabels_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_InstantLabels_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_InstantLabels_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_InstantLabels_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_LabelDataPath_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_LabelDataPath_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_LabelDefaultDataPath_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_LabelDefaultDataPath_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_labelEEGPolarity_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_labelEEGPolarity_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_LabelLanguage_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_LabelLanguage_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_labelNotchMode_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_labelNotchMode_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_labelSpeedMode_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_labelSpeedMode_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_labelVScaleMode_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_labelVScaleMode_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_labelWheelMode_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_labelWheelMode_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_OpenWindowsInSecondaryPanel_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_OpenWindowsInSecondaryPanel_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_OpenWindowsInSecondaryPanel_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_OpenWindowsInSecondaryPanel_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioButtonMinusUp_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioButtonMinusUp_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioButtonMinusUp_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioButtonMinusUp_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioButtonPlusUp_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioButtonPlusUp_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioButtonPlusUp_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioButtonPlusUp_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioNotch50_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioNotch50_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioNotch60_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioNotch60_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioSpeedPerPage_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioSpeedPerPage_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioSpeedPerPage_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioSpeedPerPage_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioSpeedPerSecond_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioSpeedPerSecond_Text", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_radioSpeedPerSecond_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioSpeedPerSecond_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioVScalePerCM_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioVScalePerCM_Text", resourceCulture);
            }
        }

        public static string GeneralOptionsPage_radioVScalePerCM_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioVScalePerCM_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioVScalePerMM_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioVScalePerMM_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioVScalePerMM_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioVScalePerMM_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelGain_SecondaryTip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelGain_SecondaryTip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelGain_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelGain_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelGain_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelGain_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelScroll_SecondaryTip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelScroll_SecondaryTip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelScroll_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelScroll_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelScroll_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelScroll_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelSeconds_SecondaryTip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelSeconds_SecondaryTip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelSeconds_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelSeconds_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_radioWheelSeconds_Tip {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_radioWheelSeconds_Tip", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_SepAdvanced_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_SepAdvanced_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_SepInteraction_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_SepInteraction_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_SepInterface_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_SepInterface_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_SepScaling_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_SepScaling_Text", resourceCulture);
            }
        }
        
        public static string GeneralOptionsPage_SepWindows_Text {
            get {
                return ResourceManager.GetString("GeneralOptionsPage_SepWindows_Text", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_All {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_All", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_Checker {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_Checker", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_ColorRed {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_ColorRed", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_ColorRedAndWhite {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_ColorRedAndWhite", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_ColorWhite {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_ColorWhite", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_Even {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_Even", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_Left {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_Left", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_LeftAndRight {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_LeftAndRight", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_Odd {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_Odd", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_OddAndEven {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_OddAndEven", resourceCulture);
            }
        }
        
        public static string Hardware_StimPattern_Right {
            get {
                return ResourceManager.GetString("Hardware_StimPattern_Right", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_BLE_Windows_Warning {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_BLE_Windows_Warning", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonAdd_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonAdd_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonAdd_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonAdd_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonDetect_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonDetect_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonEdit_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonEdit_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonEdit_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonEdit_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmware_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmware_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmware_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmware_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareCheckUpdates_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareCheckUpdates_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareCheckUpdates_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareCheckUpdates_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareReset_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareReset_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareReset_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareReset_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareUpdate_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareUpdate_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonFirmwareUpdate_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonFirmwareUpdate_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonIdentify_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonIdentify_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonIdentify_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonIdentify_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonRemove_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonRemove_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonRemove_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonRemove_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_buttonRemoveAll_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_buttonRemoveAll_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_Caption {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_BFB {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_BFB", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_EEG {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_EEG", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_Poly {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_Poly", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_Pulse {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_Pulse", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_Sensors {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_Sensors", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_StimAudio {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_StimAudio", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_CategoryName_StimPhoto {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_CategoryName_StimPhoto", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_checkBoxShowOnlyCompatible_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_checkBoxShowOnlyCompatible_Text", resourceCulture);
            }
        }
    }
}
