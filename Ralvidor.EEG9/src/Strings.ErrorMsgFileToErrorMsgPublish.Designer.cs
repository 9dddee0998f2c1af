namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string ErrorMsg_File_OldEegFileConverting {
            get {
                return ResourceManager.GetString("ErrorMsg_File_OldEegFileConverting", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_PackageCorrupted {
            get {
                return ResourceManager.GetString("ErrorMsg_File_PackageCorrupted", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_PackageRootReadFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_PackageRootReadFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_PackageRootWriteFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_PackageRootWriteFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ReadAccessDenied {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ReadAccessDenied", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ReadIOError {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ReadIOError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ReadonlySaveAsk {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ReadonlySaveAsk", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ReadOutOfMemory {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ReadOutOfMemory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ReadSharingViolation {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ReadSharingViolation", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_RecentFileFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_RecentFileFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_SignatureFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_SignatureFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_TooBig {
            get {
                return ResourceManager.GetString("ErrorMsg_File_TooBig", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_VersionTooNewFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_VersionTooNewFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_VersionTooOldFail {
            get {
                return ResourceManager.GetString("ErrorMsg_File_VersionTooOldFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_WriteIOError {
            get {
                return ResourceManager.GetString("ErrorMsg_File_WriteIOError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_WriteOccupiedHere {
            get {
                return ResourceManager.GetString("ErrorMsg_File_WriteOccupiedHere", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_WriteOutOfMemory {
            get {
                return ResourceManager.GetString("ErrorMsg_File_WriteOutOfMemory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_WriteSharingViolation {
            get {
                return ResourceManager.GetString("ErrorMsg_File_WriteSharingViolation", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_ZeroSize {
            get {
                return ResourceManager.GetString("ErrorMsg_File_ZeroSize", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileAbsentInArchive {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileAbsentInArchive", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileError {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileMemoryWriteError {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileMemoryWriteError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileMemoryWriteInitError {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileMemoryWriteInitError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_FileReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_FileReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_Mode_Error {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_Mode_Error", resourceCulture);
            }
        }
        
        public static string ErrorMsg_FirmwareError_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_FirmwareError_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_AffectionReset {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_AffectionReset", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_ConvergeFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_ConvergeFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_FewComponents {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_FewComponents", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_FilterError {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_FilterError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_InitialFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_InitialFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ICA_InvalidData {
            get {
                return ResourceManager.GetString("ErrorMsg_ICA_InvalidData", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_EDF_DifferentSamplingFreqs {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_EDF_DifferentSamplingFreqs", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_EDF_ParseError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_EDF_ParseError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_EDF_SignatureError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_EDF_SignatureError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_EDF_TooManyComplexChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_EDF_TooManyComplexChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Empty {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Empty", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_HeaderReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_HeaderReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_MDFF_StructureError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_MDFF_StructureError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_GARLARA_OpenSourceError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_GARLARA_OpenSourceError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_NotAvailable {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_NotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_REC_ParseError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_REC_ParseError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Restricted {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Restricted", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Smart_HeaderProcessError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Smart_HeaderProcessError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Smart_Info_ReferentUndetermined {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Smart_Info_ReferentUndetermined", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Smart_Info_TickSkipped {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Smart_Info_TickSkipped", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Smart_SignalPacketReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Smart_SignalPacketReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_Smart_SignatureError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_Smart_SignatureError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_SourceStreamFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_SourceStreamFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_UnknownFormat {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_UnknownFormat", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_WinEEEG_NotSupportedVersion {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_WinEEEG_NotSupportedVersion", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_WinEEG_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_WinEEG_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Import_WriteIOError {
            get {
                return ResourceManager.GetString("ErrorMsg_Import_WriteIOError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Ambulatory_NoDisk {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Ambulatory_NoDisk", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Ambulatory_NoFile {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Ambulatory_NoFile", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Ambulatory_NoFiles {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Ambulatory_NoFiles", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Ambulatory_Ready {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Ambulatory_Ready", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_BatteryCritical {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_BatteryCritical", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_BatteryLow {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_BatteryLow", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_Absent {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_Absent", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_Mismatch {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_Mismatch", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_ReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_ReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_ROM_CheckSumFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_ROM_CheckSumFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_ROM_ReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_ROM_ReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_ROM_Unsupported {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_ROM_Unsupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_XML_Absent {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_XML_Absent", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_XML_Mismatch {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_XML_Mismatch", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Cal_XML_ReadError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Cal_XML_ReadError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ConnectionPatientError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ConnectionPatientError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ConnectionSensorError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ConnectionSensorError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ConnectionStimulatorError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ConnectionStimulatorError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Count_Non_Conformance {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Count_Non_Conformance", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_DeviceMasterInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_DeviceMasterInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_DeviceNotRecording {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_DeviceNotRecording", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_DeviceRecording {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_DeviceRecording", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_FatalDataCorrupt {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_FatalDataCorrupt", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_FatalIdle {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_FatalIdle", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ImpedanceHotSwitchInRecModeProhibited {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ImpedanceHotSwitchInRecModeProhibited", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_MontageInvalidChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_MontageInvalidChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_MontageNoChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_MontageNoChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Non_Conformance {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Non_Conformance", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_Non_Conformance_Impedance {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_Non_Conformance_Impedance", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_RecordSpaceLow {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_RecordSpaceLow", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ReferentNotComply {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ReferentNotComply", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ReferentUndetermined {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ReferentUndetermined", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_ReferentUndetermined_Default {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_ReferentUndetermined_Default", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_StimulatorNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_StimulatorNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_SwitchRecordDiskFull {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_SwitchRecordDiskFull", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_SwitchRecordStateFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_SwitchRecordStateFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Input_WriteError {
            get {
                return ResourceManager.GetString("ErrorMsg_Input_WriteError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_LSLCommunicationFail {
            get {
                return ResourceManager.GetString("ErrorMsg_LSLCommunicationFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_ConnectError {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_ConnectError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_FeatureDisabled {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_FeatureDisabled", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_NotSelected {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_NotSelected", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_RecordStartError {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_RecordStartError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Epochs_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Epochs_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Epochs_KillAll_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Epochs_KillAll_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Epochs_KillNone_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Epochs_KillNone_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Error {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Error", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_IntervalsError {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_IntervalsError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Markers_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Markers_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Markers_KillAll_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Markers_KillAll_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Media_Trimmer_Markers_KillNone_Ask {
            get {
                return ResourceManager.GetString("ErrorMsg_Media_Trimmer_Markers_KillNone_Ask", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_BrowseModeForbidden {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_BrowseModeForbidden", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_CommandLineParameterUnknown {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_CommandLineParameterUnknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ExecutableNotDefined {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ExecutableNotDefined", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ExecutableNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ExecutableNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ExecutablePathError {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ExecutablePathError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ExecutableStartError {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ExecutableStartError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_InputModeForbidden {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_InputModeForbidden", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_InternalConvertError {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_InternalConvertError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_NoData {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_NoData", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_NotSelected {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_NotSelected", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ProcessExecutableNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ProcessExecutableNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_ReviewModeForbidden {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_ReviewModeForbidden", resourceCulture);
            }
        }
        
        public static string ErrorMsg_PlugIn_SourceNotAvailable {
            get {
                return ResourceManager.GetString("ErrorMsg_PlugIn_SourceNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Absent_Charts_Title {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Absent_Charts_Title", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Absent_Hysto_Title {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Absent_Hysto_Title", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Absent_LigaMaps_Title {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Absent_LigaMaps_Title", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Absent_Maps_Title {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Absent_Maps_Title", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Absent_Table_Title {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Absent_Table_Title", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Arts_FIR_Calc_Fail {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Arts_FIR_Calc_Fail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Arts_NoMethods {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Arts_NoMethods", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Bands_CurrentRemoved {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Bands_CurrentRemoved", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Bands_None {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Bands_None", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Columns_None {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Columns_None", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_DataSourceInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_DataSourceInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_FIR_Calc_Auto_Fail {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_FIR_Calc_Auto_Fail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_FIR_Calc_Custom_Fail {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_FIR_Calc_Custom_Fail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_FIR_Calc_Preloaded_Fail {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_FIR_Calc_Preloaded_Fail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_Coincide {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_Coincide", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_MultiNoComplete {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_MultiNoComplete", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_MultiSwallowed {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_MultiSwallowed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_NoComplete {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_NoComplete", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_None {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_None", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_Swallowed {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_Swallowed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_TooLong {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_TooLong", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Interval_TooShort {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Interval_TooShort", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_IPP_NotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_IPP_NotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_CalculationError {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_CalculationError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_ElectrodesCoincide {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_ElectrodesCoincide", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_ElectrodesTooClose {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_ElectrodesTooClose", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_NotEnoughElectrodes {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_NotEnoughElectrodes", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_NotEnoughSingleRefs {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_NotEnoughSingleRefs", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Map_ParametersInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Map_ParametersInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Measures_None {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Measures_None", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_NoChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_NoChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_NoData {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_NoData", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_NoTypedChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_NoTypedChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_OutOfMemory {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_OutOfMemory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Pairs_None {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Pairs_None", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Pairs_NoValid {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Pairs_NoValid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Pairs_Off {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Pairs_Off", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Picture_OutOfMemory {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Picture_OutOfMemory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Proc_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Proc_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_ActionOperatorIllegal {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_ActionOperatorIllegal", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_ActionOperatorInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_ActionOperatorInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_Clipboard {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_Clipboard", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_Common {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_Common", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_Complete {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_Complete", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_DuplicateActionOperator {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_DuplicateActionOperator", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_DuplicateLabel {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_DuplicateLabel", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_DuplicateOperator {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_DuplicateOperator", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Publish_Empty {
            get {
                return ResourceManager.GetString("ErrorMsg_Publish_Empty", resourceCulture);
            }
        }
    }
}
