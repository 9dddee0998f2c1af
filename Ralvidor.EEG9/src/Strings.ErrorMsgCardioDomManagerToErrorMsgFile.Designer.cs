namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        public static string ErrorMsg_CardioDomManager_OperationNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_OperationNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_RpcECallRejected {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_RpcECallRejected", resourceCulture);
            }
        }

        public static string ErrorMsg_CardioDomManager_SaveAsConvertedFileError {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_SaveAsConvertedFileError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CardioDomManager_Unsupported_MSWordVersion {
            get {
                return ResourceManager.GetString("ErrorMsg_CardioDomManager_Unsupported_MSWordVersion", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_BFBLicenseWarning {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_BFBLicenseWarning", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_CommandLine_FormatNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_CommandLine_FormatNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_CommandLine_InvalidFileName {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_CommandLine_InvalidFileName", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_CommandLine_ParameterUnknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_CommandLine_ParameterUnknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_CommandLine_PathAsParameter {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_CommandLine_PathAsParameter", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_DatabasePipeNotAvailable {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_DatabasePipeNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_DatabaseTransferInterrupted {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_DatabaseTransferInterrupted", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_DeviceID_DiskSpace_fmt {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_DeviceID_DiskSpace_fmt", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_DeviceID_SerialNumber_fmt {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_DeviceID_SerialNumber_fmt", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_DeviceID_Version_fmt {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_DeviceID_Version_fmt", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_ErrorCode {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_ErrorCode", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_FirFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_FirFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_IncorrectOSVersion {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_IncorrectOSVersion", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_IPPMissing {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_IPPMissing", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_MemoryLimitReached {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_MemoryLimitReached", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_OpenFormLimit {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_OpenFormLimit", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_PrintError {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_PrintError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_PrinterSettingsError {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_PrinterSettingsError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_ProcessInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_ProcessInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_RendererAcceleratedFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_RendererAcceleratedFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_RendererStandardFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_RendererStandardFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_Resurrection_Acknowledge {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_Resurrection_Acknowledge", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_ScreenResolutionFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_ScreenResolutionFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_StorageNotAvailable {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_StorageNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UnknownDatabaseTransferError {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UnknownDatabaseTransferError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_ConnectFailure {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_ConnectFailure", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_NameResolutionFailure {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_NameResolutionFailure", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_ReceiveFailure {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_ReceiveFailure", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_RequestCanceled {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_RequestCanceled", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_Timeout {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_Timeout", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Common_UpdateManager_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Common_UpdateManager_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_CriticalImedances {
            get {
                return ResourceManager.GetString("ErrorMsg_CriticalImedances", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_CommunicationTimeoutError {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_CommunicationTimeoutError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DatabaseProcessHasBeenClosed_Warning {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DatabaseProcessHasBeenClosed_Warning", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_ExecuteInDefaultApplicationError {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_ExecuteInDefaultApplicationError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_FileIsTooBig {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_FileIsTooBig", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_FileNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_FileNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_FileOpenError {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_FileOpenError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_OperationNotPermittedForCurrentUser {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_OperationNotPermittedForCurrentUser", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_OperationNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_OperationNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_DocumentServer_UnknownError {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_DocumentServer_UnknownError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_FoundDBModule {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_FoundDBModule", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_FoundDBProcessModule {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_FoundDBProcessModule", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Database_FoundLocalModule {
            get {
                return ResourceManager.GetString("ErrorMsg_Database_FoundLocalModule", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_AdapterFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_AdapterFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_Audio_ImpulseInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_Audio_ImpulseInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_Audio_WaveInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_Audio_WaveInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_Audio_WaveNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_Audio_WaveNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_AuthFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_AuthFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_Busy {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_Busy", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckBatteries_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckBatteries_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckConnection_Bluetooth_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckConnection_Bluetooth_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckConnection_Common_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckConnection_Common_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckConnection_SmartAIR_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckConnection_SmartAIR_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckDriver_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckDriver_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CheckTurnOn_Text {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CheckTurnOn_Text", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_CloseFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_CloseFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_DescriptionFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_DescriptionFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_EnumerateFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_EnumerateFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_EnumerateNoDevices {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_EnumerateNoDevices", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_IdentifyFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_IdentifyFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_IT_NotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_IT_NotSupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_KeepConnectionFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_KeepConnectionFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_LibraryFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_LibraryFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_MemoryReadFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_MemoryReadFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_MemoryWriteFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_MemoryWriteFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_NothingDetected {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_NothingDetected", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_OpenFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_OpenFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_PowerBatteryFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_PowerBatteryFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_PowerUSBFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_PowerUSBFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_PowerWiredFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_PowerWiredFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_ScanFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_ScanFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_StartFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_StartFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_StorageFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_StorageFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Device_VersionFail {
            get {
                return ResourceManager.GetString("ErrorMsg_Device_VersionFail", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_AlreadyHeveERPTestInExamination {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_AlreadyHeveERPTestInExamination", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_AttitudeSignalNoize {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_AttitudeSignalNoize", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_ConstComponentsDeleteWaitError {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_ConstComponentsDeleteWaitError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_Exclude_Trials_BAD {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_Exclude_Trials_BAD", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_Exclude_Trials_VERY_BAD {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_Exclude_Trials_VERY_BAD", resourceCulture);
            }
        }

        public static string ErrorMsg_ERP_FileNotExist {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_FileNotExist", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_InputCompositeChannelNotExistError {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_InputCompositeChannelNotExistError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_IpNotPopulate {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_IpNotPopulate", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_LowAmplitudeSignal {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_LowAmplitudeSignal", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_NotAllCalibrationStimulsPresented {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_NotAllCalibrationStimulsPresented", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_Polarity {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_Polarity", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_PostProcessError {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_PostProcessError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_PresentationModuleLoadFailed {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_PresentationModuleLoadFailed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_ProtectionRestricted {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_ProtectionRestricted", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_ResolutionsNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_ResolutionsNotSupported", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_SoundcardNotFound {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_SoundcardNotFound", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_StartStimulDetect {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_StartStimulDetect", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_TrialMissed {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_TrialMissed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_TrialPresentationBreakedOutsideTheProgram {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_TrialPresentationBreakedOutsideTheProgram", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongAudioStimulLength {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongAudioStimulLength", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongDisplay {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongDisplay", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongDurationBetweenLastAndEnd {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongDurationBetweenLastAndEnd", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongDuratonBetweenStimuls {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongDuratonBetweenStimuls", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongTest {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongTest", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongTestDurations {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongTestDurations", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ERP_WrongVisualStimulLength {
            get {
                return ResourceManager.GetString("ErrorMsg_ERP_WrongVisualStimulLength", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_BrainLoc_NotEnoughViewChans {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_BrainLoc_NotEnoughViewChans", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_BrainLoc_TooLargeBlock {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_BrainLoc_TooLargeBlock", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_EDF_Prohibited {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_EDF_Prohibited", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_FullInterval_Swallowed {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_FullInterval_Swallowed", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_IntervalNone {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_IntervalNone", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_IntervalTooLong {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_IntervalTooLong", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_IntervalTooShort {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_IntervalTooShort", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_Loreta_AccessToDirectory {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_Loreta_AccessToDirectory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_Loreta_MoreThanOneRefOfChannelsHasDublicates {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_Loreta_MoreThanOneRefOfChannelsHasDublicates", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_Loreta_ToLittleChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_Loreta_ToLittleChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_MarkersInArtifact {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_MarkersInArtifact", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_NoChannels {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_NoChannels", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_NoParameters {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_NoParameters", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_RewriteFileAsk {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_RewriteFileAsk", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_UnknownFormat {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_UnknownFormat", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_Video_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_Video_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_FormatLimitations {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_FormatLimitations", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_InvalidDerivationReferent {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_InvalidDerivationReferent", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_InvalidReferentStructure {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_InvalidReferentStructure", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_NoBioChannel {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_NoBioChannel", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_NonRegisteredReferents {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_NonRegisteredReferents", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_NoRawData {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_NoRawData", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_TooManyERP {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_TooManyERP", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_TooManyInputChans {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_TooManyInputChans", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_TooManyViewChans {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_TooManyViewChans", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinEEG_Unknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinEEG_Unknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WinHRV_SelectBIOChannel {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WinHRV_SelectBIOChannel", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WriteIOError {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WriteIOError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Export_WriteUnknown {
            get {
                return ResourceManager.GetString("ErrorMsg_Export_WriteUnknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_FilePathInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_FilePathInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_FilePathIsTooLong {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_FilePathIsTooLong", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_NoDiskSpaceError {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_NoDiskSpaceError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_NoPrivilegies {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_NoPrivilegies", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_OpenIOError {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_OpenIOError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_OpenUnknown {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_OpenUnknown", resourceCulture);
            }
        }
        
        public static string ErrorMsg_ExportImport_OutOfmemory {
            get {
                return ResourceManager.GetString("ErrorMsg_ExportImport_OutOfmemory", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_Amb_OpenFile {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_Amb_OpenFile", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_Amb_ReadAgain {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_Amb_ReadAgain", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_Amb_Reconnect {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_Amb_Reconnect", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_CreateNew {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_CreateNew", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_ExcludeDevice {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_ExcludeDevice", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_OpenHardware {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_OpenHardware", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_OpenInputOptions {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_OpenInputOptions", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_OpenLicenseOptions {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_OpenLicenseOptions", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_ReanimateCapture {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_ReanimateCapture", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_ReanimateInput {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_ReanimateInput", resourceCulture);
            }
        }
        
        public static string ErrorMsg_Extention_Ressurect {
            get {
                return ResourceManager.GetString("ErrorMsg_Extention_Ressurect", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_CreateAccessDenied {
            get {
                return ResourceManager.GetString("ErrorMsg_File_CreateAccessDenied", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_FATDetected {
            get {
                return ResourceManager.GetString("ErrorMsg_File_FATDetected", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_MemoryAllocationError {
            get {
                return ResourceManager.GetString("ErrorMsg_File_MemoryAllocationError", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_Missing {
            get {
                return ResourceManager.GetString("ErrorMsg_File_Missing", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_NameInvalid {
            get {
                return ResourceManager.GetString("ErrorMsg_File_NameInvalid", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_NoFreeSpaceToCreate {
            get {
                return ResourceManager.GetString("ErrorMsg_File_NoFreeSpaceToCreate", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_NoFreeSpaceToWrite {
            get {
                return ResourceManager.GetString("ErrorMsg_File_NoFreeSpaceToWrite", resourceCulture);
            }
        }
        
        public static string ErrorMsg_File_NoSession {
            get {
                return ResourceManager.GetString("ErrorMsg_File_NoSession", resourceCulture);
            }
        }
    }
}
