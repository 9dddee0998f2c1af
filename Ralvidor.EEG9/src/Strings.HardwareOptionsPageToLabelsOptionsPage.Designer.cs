namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string HardwareOptionsPage_checkBoxShowOnlyCompatible_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_checkBoxShowOnlyCompatible_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_DeviceSerialNumber_Short {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_DeviceSerialNumber_Short", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_DeviceVersion_Short {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_DeviceVersion_Short", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_FirmwareProgress_Init {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_FirmwareProgress_Init", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_FirmwareProgress_Title {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_FirmwareProgress_Title", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_FirmwareProgress_WriteBlock {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_FirmwareProgress_WriteBlock", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_FirmwareProgress_WriteComplete {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_FirmwareProgress_WriteComplete", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_galleryManufacturer_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_galleryManufacturer_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_InterfaceName_Virtual {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_InterfaceName_Virtual", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelBand_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelBand_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelDevice_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelDevice_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelDeviceFrequency_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelDeviceFrequency_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelFirmwareVersion_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelFirmwareVersion_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelHardwareAddress_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelHardwareAddress_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelInterface_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelInterface_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelInterface_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelInterface_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelManufacturer_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelManufacturer_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelManufacturer_Tip {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelManufacturer_Tip", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelNoDevice_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelNoDevice_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelSerialNumber_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelSerialNumber_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_labelVersion_Text {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_labelVersion_Text", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_Error {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_Error", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_RecBounds {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_RecBounds", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_RecOff {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_RecOff", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_RecOn {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_RecOn", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_RecOnTitle {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_RecOnTitle", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_MemoryCardState_Unknown {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_MemoryCardState_Unknown", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_menuTitle_NoDevice {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_menuTitle_NoDevice", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_separatorAuxChars {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_separatorAuxChars", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_separatorAuxDevices {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_separatorAuxDevices", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_separatorMainChars {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_separatorMainChars", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_separatorMainDevices {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_separatorMainDevices", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_Busy {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_Busy", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_IdentifyFail {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_IdentifyFail", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_IdentifyPending {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_IdentifyPending", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_NotChecked {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_NotChecked", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_NotDetected_ {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_NotDetected_", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_OK {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_OK", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_OpenFail {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_OpenFail", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_PowerFail {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_PowerFail", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_StartFail {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_StartFail", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_UnknownFail {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_UnknownFail", resourceCulture);
            }
        }
        
        public static string HardwareOptionsPage_State_Unsupported {
            get {
                return ResourceManager.GetString("HardwareOptionsPage_State_Unsupported", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Caption {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Caption", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_GalleryScale_Tip {
            get {
                return ResourceManager.GetString("ImpedanceDlg_GalleryScale_Tip", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_galleryTitles_Tip {
            get {
                return ResourceManager.GetString("ImpedanceDlg_galleryTitles_Tip", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_ScaleThreshold_Tip {
            get {
                return ResourceManager.GetString("ImpedanceDlg_ScaleThreshold_Tip", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_separatorElectrodeImpedance {
            get {
                return ResourceManager.GetString("ImpedanceDlg_separatorElectrodeImpedance", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_separatorMessages {
            get {
                return ResourceManager.GetString("ImpedanceDlg_separatorMessages", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_separatorScale {
            get {
                return ResourceManager.GetString("ImpedanceDlg_separatorScale", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_separatorThreshold {
            get {
                return ResourceManager.GetString("ImpedanceDlg_separatorThreshold", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_separatorTitles {
            get {
                return ResourceManager.GetString("ImpedanceDlg_separatorTitles", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_ThresholdButtons_Tip {
            get {
                return ResourceManager.GetString("ImpedanceDlg_ThresholdButtons_Tip", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Titles_CheckBoxImpedance_Values_Text {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Titles_CheckBoxImpedance_Values_Text", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Titles_Logical {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Titles_Logical", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Titles_Physical {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Titles_Physical", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Titles_PhysicalNumeric {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Titles_PhysicalNumeric", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Warning_HighRef {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Warning_HighRef", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Warning_UnsupportedElectrodeType {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Warning_UnsupportedElectrodeType", resourceCulture);
            }
        }
        
        public static string ImpedanceDlg_Warning_UnsupportedSamplingRate {
            get {
                return ResourceManager.GetString("ImpedanceDlg_Warning_UnsupportedSamplingRate", resourceCulture);
            }
        }
        
        public static string Import_FileTitle {
            get {
                return ResourceManager.GetString("Import_FileTitle", resourceCulture);
            }
        }
        
        public static string Import_ImportFromEDF_Caption {
            get {
                return ResourceManager.GetString("Import_ImportFromEDF_Caption", resourceCulture);
            }
        }
        
        public static string Import_ImportFromMDFF_Caption {
            get {
                return ResourceManager.GetString("Import_ImportFromMDFF_Caption", resourceCulture);
            }
        }
        
        public static string Import_ImportFromREC_Caption {
            get {
                return ResourceManager.GetString("Import_ImportFromREC_Caption", resourceCulture);
            }
        }
        
        public static string Import_ImportFromSmartEEG_Caption {
            get {
                return ResourceManager.GetString("Import_ImportFromSmartEEG_Caption", resourceCulture);
            }
        }
        
        public static string Import_ImportFromWinEEG_Caption {
            get {
                return ResourceManager.GetString("Import_ImportFromWinEEG_Caption", resourceCulture);
            }
        }
        
        public static string Import_Progress_Header {
            get {
                return ResourceManager.GetString("Import_Progress_Header", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_Caption {
            get {
                return ResourceManager.GetString("IndexOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_radioButtonExtremes_Text {
            get {
                return ResourceManager.GetString("IndexOptionsPage_radioButtonExtremes_Text", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_radioButtonZeroCross_Text {
            get {
                return ResourceManager.GetString("IndexOptionsPage_radioButtonZeroCross_Text", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_Sens_Text {
            get {
                return ResourceManager.GetString("IndexOptionsPage_Sens_Text", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_separatorCalcMode_Text {
            get {
                return ResourceManager.GetString("IndexOptionsPage_separatorCalcMode_Text", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_spinExtremes_Tip {
            get {
                return ResourceManager.GetString("IndexOptionsPage_spinExtremes_Tip", resourceCulture);
            }
        }
        
        public static string IndexOptionsPage_spinZeroCross_Tip {
            get {
                return ResourceManager.GetString("IndexOptionsPage_spinZeroCross_Tip", resourceCulture);
            }
        }
        
        public static string InfoDialog_buttonClose_Tip {
            get {
                return ResourceManager.GetString("InfoDialog_buttonClose_Tip", resourceCulture);
            }
        }
        
        public static string InfoDialog_buttonCopy_Tip {
            get {
                return ResourceManager.GetString("InfoDialog_buttonCopy_Tip", resourceCulture);
            }
        }
        
        public static string InfoDialog_Caption {
            get {
                return ResourceManager.GetString("InfoDialog_Caption", resourceCulture);
            }
        }
        
        public static string InfoDialog_separator_Exception_Caption {
            get {
                return ResourceManager.GetString("InfoDialog_separator_Exception_Caption", resourceCulture);
            }
        }
        
        public static string InfoDialog_separator_System_Caption {
            get {
                return ResourceManager.GetString("InfoDialog_separator_System_Caption", resourceCulture);
            }
        }
        
        public static string InfoDialog_Updating {
            get {
                return ResourceManager.GetString("InfoDialog_Updating", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_Caption {
            get {
                return ResourceManager.GetString("InputAdvancedPage_Caption", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxAlternateImpProbing_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxAlternateImpProbing_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxAlternateImpProbing_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxAlternateImpProbing_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxDataCompression_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxDataCompression_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxDataCompression_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxDataCompression_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxGainControl_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxGainControl_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxGainControl_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxGainControl_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxShortControl_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxShortControl_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_checkBoxShortControl_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_checkBoxShortControl_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_galleryGainNotAvailable {
            get {
                return ResourceManager.GetString("InputAdvancedPage_galleryGainNotAvailable", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_LabelGainEEG_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_LabelGainEEG_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_LabelGainEEG_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_LabelGainEEG_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_LabelGainPoly_Text {
            get {
                return ResourceManager.GetString("InputAdvancedPage_LabelGainPoly_Text", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_LabelGainPoly_Tip {
            get {
                return ResourceManager.GetString("InputAdvancedPage_LabelGainPoly_Tip", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_SeparatorGains {
            get {
                return ResourceManager.GetString("InputAdvancedPage_SeparatorGains", resourceCulture);
            }
        }
        
        public static string InputAdvancedPage_SepatarorSettings {
            get {
                return ResourceManager.GetString("InputAdvancedPage_SepatarorSettings", resourceCulture);
            }
        }
        
        public static string InputParametersPage_buttonAdvSettings_Text {
            get {
                return ResourceManager.GetString("InputParametersPage_buttonAdvSettings_Text", resourceCulture);
            }
        }
        
        public static string InputParametersPage_buttonAdvSettings_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_buttonAdvSettings_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_buttonEditCommutations_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_buttonEditCommutations_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_buttonEditLibrary_Text {
            get {
                return ResourceManager.GetString("InputParametersPage_buttonEditLibrary_Text", resourceCulture);
            }
        }
        
        public static string InputParametersPage_buttonEditMontages_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_buttonEditMontages_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Caption {
            get {
                return ResourceManager.GetString("InputParametersPage_Caption", resourceCulture);
            }
        }
        
        public static string InputParametersPage_GalleryCommutation {
            get {
                return ResourceManager.GetString("InputParametersPage_GalleryCommutation", resourceCulture);
            }
        }
        
        public static string InputParametersPage_galleryCommutation_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_galleryCommutation_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_GalleryRefModes_NullText_ {
            get {
                return ResourceManager.GetString("InputParametersPage_GalleryRefModes_NullText_", resourceCulture);
            }
        }
        
        public static string InputParametersPage_glMontage_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_glMontage_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_glRefMode_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_glRefMode_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_glSamplingFrequency_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_glSamplingFrequency_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_glSpeed_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_glSpeed_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_LabelRefMode_Text {
            get {
                return ResourceManager.GetString("InputParametersPage_LabelRefMode_Text", resourceCulture);
            }
        }
        
        public static string InputParametersPage_LabelSamplingFrequency_Text {
            get {
                return ResourceManager.GetString("InputParametersPage_LabelSamplingFrequency_Text", resourceCulture);
            }
        }
        
        public static string InputParametersPage_LabelSpeed_Text {
            get {
                return ResourceManager.GetString("InputParametersPage_LabelSpeed_Text", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Montage {
            get {
                return ResourceManager.GetString("InputParametersPage_Montage", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_DenotedByAA {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_DenotedByAA", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_DenotedByRef {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_DenotedByRef", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Electrode {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Electrode", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Grounded {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Grounded", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Grounded_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Grounded_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Grounded_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Grounded_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Invalid {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Invalid", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Invalid_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Invalid_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Joined {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Joined", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Joined_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Joined_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Joined_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Joined_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_LinkedElectrodes {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_LinkedElectrodes", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_LinkedElectrodes_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_LinkedElectrodes_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_LinkedElectrodes_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_LinkedElectrodes_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_NotAvailable {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_NotAvailable", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Ref_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Ref_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Ref_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Ref_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_RefElectrode {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_RefElectrode", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Separated {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Separated", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Separated_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Separated_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Separated_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Separated_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Unassigned {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Unassigned", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Unassigned_Desc {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Unassigned_Desc", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Unassigned_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Unassigned_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Undetermined {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Undetermined", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Undetermined_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Undetermined_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Unused {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Unused", resourceCulture);
            }
        }
        
        public static string InputParametersPage_Ref_Unused_Tip {
            get {
                return ResourceManager.GetString("InputParametersPage_Ref_Unused_Tip", resourceCulture);
            }
        }
        
        public static string InputParametersPage_RefEx_Menu_Main {
            get {
                return ResourceManager.GetString("InputParametersPage_RefEx_Menu_Main", resourceCulture);
            }
        }
        
        public static string InputParametersPage_RefEx_Menu_X {
            get {
                return ResourceManager.GetString("InputParametersPage_RefEx_Menu_X", resourceCulture);
            }
        }
        
        public static string InputParametersPage_SeparatorCommon {
            get {
                return ResourceManager.GetString("InputParametersPage_SeparatorCommon", resourceCulture);
            }
        }
        
        public static string InputParametersPage_SepEegChannels {
            get {
                return ResourceManager.GetString("InputParametersPage_SepEegChannels", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonAddLabel_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonAddLabel_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonAddProbe_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonAddProbe_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonDeleteLabel_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonDeleteLabel_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonDeleteProbe_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonDeleteProbe_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonMoveDownLabel_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonMoveDownLabel_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonMoveDownProbe_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonMoveDownProbe_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonMoveUpLabel_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonMoveUpLabel_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_buttonMoveUpProbe_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_buttonMoveUpProbe_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_Caption {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_Caption", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_CheckBoxRangeLabel_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_CheckBoxRangeLabel_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_checkBoxRangeLabel_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_checkBoxRangeLabel_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_CheckBoxTextEditing_Text {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_CheckBoxTextEditing_Text", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_checkBoxTextEditing_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_checkBoxTextEditing_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ComboLabelStyle_Horizontal_Item {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ComboLabelStyle_Horizontal_Item", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ComboLabelStyle_Stripe_Item {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ComboLabelStyle_Stripe_Item", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_ComboLabelStyle_Vertical_Item {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_ComboLabelStyle_Vertical_Item", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownBackLabels_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownBackLabels_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownBackProbes_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownBackProbes_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownFrameLabels_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownFrameLabels_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownFrameProbes_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownFrameProbes_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownLabelsTextColor_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownLabelsTextColor_Tip", resourceCulture);
            }
        }
        
        public static string LabelsOptionsPage_dropDownProbesTextColor_Tip {
            get {
                return ResourceManager.GetString("LabelsOptionsPage_dropDownProbesTextColor_Tip", resourceCulture);
            }
        }
    }
}
