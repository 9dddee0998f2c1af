/*
 * Turns error codes into dialogs and log entries, and maps the button the user picks back to a
 * result code. A ProcessError call strips the argument bits from the code and logs a line with
 * device and performance data. It then asks GetErrorText for the '|'-separated message and
 * GetButtonExtentionText for button triples, splits the text and shows it with MBox, and passes
 * the chosen reaction token to PostProcessError. A message whose header fields are all empty skips
 * the dialog and runs its first token at once. GetErrorText first switches the calling thread to
 * the shared cultureInfo, so SetCulture must run before localized text is needed.
 */
#region Using directives

using Microsoft.VisualBasic;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.ERP;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Hardware.LowLevel;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using NLog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Maps error codes to localized dialog text, logs technical detail and turns the button the
    /// user picks into a result code for the caller. The dialog text is one string of '|'-separated
    /// fields; CommonProc.SplitMBoxString splits it into the main text, details and command
    /// triples.
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>
        /// Reaction tokens end the caption|description|token triples that build the extension
        /// buttons. MBox.ResultAction returns the token of the chosen button, and PostProcessError
        /// maps it to an action and a result code. A new token needs a case there, or it falls
        /// through to RESULT_CODE_OK.
        /// </summary>
        public const string REACTION_HARDWARE_OPTIONS  =  "#HARDWAREOPTIONS";
        /// <summary>
        /// NO_INPUT_MATCH builds its input-options triple inline and ends it with this token.
        /// PostProcessError opens the input options page only when an active document form exists;
        /// otherwise it breaks out and returns RESULT_CODE_OK.
        /// </summary>
        public const string REACTION_INPUT_OPTIONS     =  "#INPUTOPTIONS";
        public const string REACTION_MONTAGE_OPTIONS   = "#MONTAGEOPTIONS";
        public const string REACTION_ABOUT_OPTIONS     =  "#ABOUTOPTIONS" ;
        public const string REACTION_FIRS_OPTIONS      = "#FIRSOPTIONS";
        /// <summary>
        /// Like the other options tokens whose case ends in break, this returns RESULT_CODE_OK
        /// after the page is shown. The caller therefore carries on rather than stopping, unlike
        /// the video, license, plugin and storage-modify tokens.
        /// </summary>
        public const string REACTION_ARTIFACT_OPTIONS  = "#ARTOPTIONS";
        public const string REACTION_VIDEO_OPTIONS     = "#VIDEOOPTIONS";
        public const string REACTION_LICENSE_OPTIONS   = "#LICENSEOPTIONS";
        public const string REACTION_PLUGIN_OPTIONS   = "#PLUGINOPTIONS";
        /// <summary>
        /// PostProcessError has no case for this token, so choosing it ends in the method's final
        /// return of RESULT_CODE_OK and nothing else happens.
        /// </summary>
        public const string REACTION_REFUSE_CHANGES    = "#REFUSECHANGES";
        public const string REACTION_RESTART_INPUT     = "#RESTARTINPUT";
        /// <summary>
        /// PostProcessError does nothing for this token and returns RESULT_CODE_OK, the same result
        /// as REACTION_OK, REACTION_STORAGE_DEFAULT and REACTION_AMB_RECONNECT.
        /// </summary>
        public const string REACTION_RESTART_CAPTURE   = "#RESTARTCAPTURE";
        public const string REACTION_CREATE_NEW_EXAM   = "#CREATENEW";
        public const string REACTION_DEFAULT_MONTAGE   = "#DEFMONTAGE";
        /// <summary>
        /// GetButtonExtentionText builds the default-referent triple inline with this token, in
        /// Russian or English according to Config.Data.IsCyrillicLanguage rather than a resource
        /// string.
        /// </summary>
        public const string REACTION_DEFAULT_REFERENT  = "#DEFREFERENT";
        /// <summary>
        /// Maps to RESULT_CODE_OK in PostProcessError without any action on the form.
        /// </summary>
        public const string REACTION_AMB_RECONNECT     = "#AMBRECONNECT";
        /// <summary>
        /// Maps to the plain result 2, the same number as REACTION_DELETE, REACTION_NONE and
        /// REACTION_COMM_FIXELECTRODES.
        /// </summary>
        public const string REACTION_AMB_OPEN_FILE     = "#AMBOPENFILE";
        /// <summary>
        /// This token and REACTION_AMB_SWITCHRECAGAIN both map to RESULT_CODE_TRANSFER_REQUIRED, so
        /// the caller cannot tell them apart by the result code.
        /// </summary>
        public const string REACTION_AMB_READAGAIN     = "#AMBREADAGAIN";
        public const string REACTION_AMB_SWITCHRECAGAIN = "#AMBSWITCHRECAGAIN";
        /// <summary>
        /// AMB_READ_COMPLETE puts this token directly in the first command slot, so it runs with no
        /// dialog. PostProcessError then executes the form's AMB_END command when one exists and
        /// returns RESULT_CODE_TERMINATE_OPERATION.
        /// </summary>
        public const string REACTION_AMB_COMPLETE      = "#AMBCOMPLETE";
        /// <summary>
        /// PostProcessError returns RESULT_CODE_HARDWARE_EXCLUDE for this token and touches no
        /// form.
        /// </summary>
        public const string REACTION_EXCLUDE_DEVICE    =  "#EXCLUDEDEVICE";
        /// <summary>
        /// Returns RESULT_CODE_OK with no action, while REACTION_STORAGE_MODIFY below opens the
        /// general options page and always ends the operation.
        /// </summary>
        public const string REACTION_STORAGE_DEFAULT   = "#STORAGEDEFAULT";
        public const string REACTION_STORAGE_MODIFY    = "#STORAGEMODIFY";
        /// <summary>
        /// PostProcessError returns the plain number 1 for this token and 2 for the electrode
        /// variant below, instead of CTRL constants.
        /// </summary>
        public const string REACTION_COMM_FIXSYSTEM	   = "#COMMFIXSYSTEM";
        public const string REACTION_COMM_FIXELECTRODES = "#COMMFIXELECTRODES";
        /// <summary>
        /// PostProcessError has no case for this token or the scenario token below, so both end in
        /// RESULT_CODE_OK.
        /// </summary>
        public const string REACTION_BFB_PRESENTER     =  "#BFBPRESENTEROPTIONS";
        public const string REACTION_BFB_SCENARIO      = "#BFBSCENARIOOPTIONS";
        /// <summary>
        /// Makes PostProcessError return RESULT_CODE_TERMINATE_OPERATION. The dialog's own Cancel
        /// button gives the same code, though it never reaches PostProcessError.
        /// </summary>
        public const string REACTION_CANCEL            = "#REACTIONCANCEL";

        /// <summary>
        /// Returns RESULT_CODE_OK. A null or empty reaction returns the same code, so a caller
        /// cannot tell an explicit OK token from no token.
        /// </summary>
        public const string REACTION_OK                =  "#REACTIONOK";
        /// <summary>
        /// Shares the result 2 with REACTION_AMB_OPEN_FILE and REACTION_NONE in PostProcessError.
        /// </summary>
        public const string REACTION_DELETE            =  "#REACTIONDELETE";
        /// <summary>
        /// A distinct token from an empty reaction: this one returns 2, while a null or empty
        /// reaction returns RESULT_CODE_OK.
        /// </summary>
        public const string REACTION_NONE              =  "#REACTIONNONE";

        /// <summary>
        /// Null until SetCulture is called. While it is null, SetCurrentCultureForThread leaves
        /// each thread's culture as it is.
        /// </summary>
        public static CultureInfo cultureInfo { get; private set; }

        /// <summary>
        /// PostProcessError maps this token to the literal 100 instead of a CTRL constant, so that
        /// value must not collide with other result codes the caller checks.
        /// </summary>
        public const string REACTION_EXTAPPMAN_FORCECLOSE = "#EXTAPPFORCECLOSE";

        /// <summary>
        /// Splits the 32-bit code into its high and low 16-bit halves as hex and ends with a
        /// newline. For example, 0x00120034 gives " [0012:0034]".
        /// </summary>
        public static string FormatErrorCode(EEG9ErrorCode ComplexCode)
        {
            // The result always has the form " [HHHH:LLLL]", twelve characters, followed by
            // Environment.NewLine from AppendLine.
            StringBuilder sb = new StringBuilder();
            sb.Append(" [");
            // The cast to uint makes the right shift logical, so a code with the top bit set does
            // not sign-extend into the high half.
            sb.Append(((uint)ComplexCode >> 16).ToString("X4"));
            sb.Append(":");
            // Masking with 0xFFFF keeps the low half. X4 pads with zeros to four digits, so 0x34
            // prints as 0034, and neither half can need more than four digits because each is at
            // most 0xFFFF.
            sb.Append(((uint)ComplexCode & 0xFFFFu).ToString("X4"));
            // Because the string ends with a line break, the main ProcessError appends it as the
            // last item of the details text.
            sb.AppendLine("]");

            return sb.ToString();
        }

        /// <summary>
        /// One logger is shared by every method here. It takes Error entries for the technical line
        /// in ProcessError and for copy failures in ProcessCalibrationError, and Trace entries for
        /// the result code returned after a dialog.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

         /// <summary>
         /// Shortcut overloads start from the Error icon and drop the icon the switch picks.
         /// Callers that need the warning or information icon must use the ref overload.
         /// </summary>
         public static string GetErrorText(Ralvidor.Essentials.EEG9ErrorCode Code)
        {
            // Empty strings fill both placeholders, so a template that uses {0} or {1} shows
            // nothing in those places.
            Icon icon = SystemIcons.Error;
            return ErrorManager.GetErrorText(Code, "", "", ref icon);
        }

        /// <summary>
        /// Message2 is passed as empty, so any {1} in the chosen template renders as nothing.
        /// </summary>
        public static string GetErrorText(Ralvidor.Essentials.EEG9ErrorCode Code, string Message1)
        {
            Icon icon = SystemIcons.Error;
            return ErrorManager.GetErrorText(Code, Message1, "", ref icon);
        }

        /// <summary>
        /// Builds the '|'-separated text for Code. Message1 and Message2 fill {0} and {1} of the
        /// resource format, and Icons is changed only for codes that are warnings or information. A
        /// code with no case returns an empty string, and ProcessError then falls back to
        /// COMMON_UNKNOWN.
        /// </summary>
        public static string GetErrorText(Ralvidor.Essentials.EEG9ErrorCode Code, string Message1, string Message2, ref Icon Icons)
        {
            // Resource strings resolve against the thread's UI culture, so the culture has to be
            // set before the first Strings lookup. ProcessError can run on device or worker
            // threads.
            SetCurrentCultureForThread();

            // Each case writes one message into sb. A code with no case leaves sb empty, and the
            // method then returns an empty string.
            StringBuilder sb = new StringBuilder();

            // Cases that call AppendFormat or string.Format with only a resource and no arguments
            // still parse it as a format string. Such a resource must contain no placeholders and
            // no single braces; one that holds {0} would throw FormatException here.
            switch (Code)
            {
                //Common
                case EEG9ErrorCode.COMMON_UNKNOWN:
                    // Only Message1 is passed. When ProcessError falls back to this code for an
                    // unmatched one, any Message2 text therefore does not reach the dialog.
                    sb.AppendFormat(Strings.ErrorMsg_Common_Unknown, Message1);
                    break;
                
                case EEG9ErrorCode.COMMON_NOT_SUPPORTEDBYOS:
                    sb.Append("|Reset prohibited.|Здесь могла быть ваша реклама");
                    break;

                case EEG9ErrorCode.COMMON_RESOLUTIONFAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Common_ScreenResolutionFail, Message1);
                    break;

                case EEG9ErrorCode.COMMON_OPENLIMITREACHED:
                    sb.AppendFormat(Strings.ErrorMsg_Common_OpenFormLimit);
                    break;

                case EEG9ErrorCode.COMMON_MEMORYLIMITREACHED:
                    sb.AppendFormat(Strings.ErrorMsg_Common_MemoryLimitReached);
                    break;
                
                case EEG9ErrorCode.COMMON_ACCELERATEDRENDERERFAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Common_RendererAcceleratedFailed, Message1);
                    break;

                case EEG9ErrorCode.COMMON_STANDARDRENDERERFAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Common_RendererStandardFailed, Message1);
                    break;

                case EEG9ErrorCode.COMMON_IPPMISSING:
                    sb.AppendFormat(Strings.ErrorMsg_Common_IPPMissing, Message1);
                    break;

                case EEG9ErrorCode.COMMON_PROCESSINVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Common_ProcessInvalid, Message1);
                    break;

                case EEG9ErrorCode.COMMON_PRINTERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Common_PrintError, Message1);
                    break;

                case EEG9ErrorCode.COMMON_PRINTERSETTINGS:
                    sb.Append(Strings.ErrorMsg_Common_PrinterSettingsError);
                    break;

                case EEG9ErrorCode.COMMON_OSINVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Common_IncorrectOSVersion, Message1);
                    break;

                case EEG9ErrorCode.COMMON_STORAGE_NOTAVAILABLE:
                    // Two placeholders are filled: Message1 becomes {0} and Message2 becomes {1}.
                    // Overloads that pass Message2 as empty leave {1} blank.
                    sb.AppendFormat(Strings.ErrorMsg_Common_StorageNotAvailable, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_REALTIMEOPTIONS:
                    // Only cases like this one change the ref parameter. Every other case leaves
                    // the caller's starting icon, which is Error in every overload in this class.
                    sb.AppendFormat(Strings.ErrorMsg_Ask_AppOptionsChangesAlert, Message1);
                    Icons = SystemIcons.Warning;
                    break;

                case EEG9ErrorCode.COMMON_BFBLICENSEWARNING:
                    sb.Append(Strings.ErrorMsg_Common_BFBLicenseWarning);
                    Icons = SystemIcons.Warning;
                    break;

                case EEG9ErrorCode.COMMON_CMDLINE_PARAMETERUNKNOWN:
                    // The command-line cases, like the update-manager cases below, pass Message1
                    // and Message2 in that order, so each template in these groups uses {0} for
                    // the first and {1} for the second.
                    sb.AppendFormat(Strings.ErrorMsg_Common_CommandLine_ParameterUnknown, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_CMDLINE_NOTSUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_Common_CommandLine_FormatNotSupported, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_CMDLINE_PATH_AS_PARAM:
                    sb.AppendFormat(Strings.ErrorMsg_Common_CommandLine_PathAsParameter, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_CMDLINE_INVALIDPATH:
                    sb.AppendFormat(Strings.ErrorMsg_Common_CommandLine_InvalidFileName, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_UNKNOWN:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_Unknown, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_CONNECTFAILURE:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_ConnectFailure, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_NAMERESOLUTIONFAILURE:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_NameResolutionFailure, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_REQUESTCANCELED:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_RequestCanceled, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_TIMEOUT:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_Timeout, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_RECEIVEFAILURE:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UpdateManager_ReceiveFailure, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_UPDATEMANAGER_NOUPDATES:
                    // The only update-manager outcome shown with the information icon; the failure
                    // cases above keep the Error icon.
                    sb.AppendFormat(Strings.Update_NoUpdateIsAvailableMsg, Message1, Message2);
                    Icons = SystemIcons.Information;
                    break;

                case EEG9ErrorCode.COMMON_SCENARIO_FAIL:
                    // Inline literal in the same positional layout as the resources: an empty
                    // first field, then two text fields. Message1 fills {0} and Message2 fills
                    // {1}, both in the last field.
                    sb.AppendFormat("|Scenario error|Can not execute command <{0}> because {1}", Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMON_RESURRECTACK_EEG9:
                    sb.AppendFormat(Strings.ErrorMsg_Common_Resurrection_Acknowledge, Message1);
                    break;

                //File
                case EEG9ErrorCode.FILE_NAME_INVALID:
                    // string.Format followed by Append gives the same text as the AppendFormat
                    // used elsewhere; in both forms the resource is parsed as a format string.
                    sb.Append(string.Format(Strings.ErrorMsg_File_NameInvalid, Message1));
                    break;

                case EEG9ErrorCode.FILE_SIGN_INVALID:
                    sb.Append(Strings.ErrorMsg_File_SignatureFail);
                    break;

                case EEG9ErrorCode.FILE_VERSION_INVALIDOLD:
                    sb.AppendFormat(Strings.ErrorMsg_File_VersionTooOldFail, Message1);
                    break;

                case EEG9ErrorCode.FILE_VERSION_INVALIDNEW:
                    sb.AppendFormat(Strings.ErrorMsg_File_VersionTooNewFail, Message1);
                    break;

                case EEG9ErrorCode.FILE_MISSING:
                    sb.AppendFormat(Strings.ErrorMsg_File_Missing, Message1);
                    break;

                case EEG9ErrorCode.FILE_BLOCK_INVALID_ZERO:
                    sb.Append(Strings.ErrorMsg_File_ZeroSize);
                    break;

                case EEG9ErrorCode.FILE_ACCESSDENIED_READ:
                    sb.AppendFormat(Strings.ErrorMsg_File_ReadAccessDenied, Message1);
                    break;

                case EEG9ErrorCode.FILE_ACCESSDENIED_CREATE:
                    sb.AppendFormat(Strings.ErrorMsg_File_CreateAccessDenied, Message1);
                    break;

                case EEG9ErrorCode.FILE_IOERROR_READ:
                    sb.Append(string.Format(Strings.ErrorMsg_File_ReadIOError, Message1));
                    break;

                case EEG9ErrorCode.FILE_IOERROR_WRITE:
                    sb.Append(string.Format(Strings.ErrorMsg_File_WriteIOError, Message1));
                    break;

                case EEG9ErrorCode.FILE_SHAREVIOLATION_READ:
                    sb.Append(string.Format(Strings.ErrorMsg_File_ReadSharingViolation, Message1));
                    break;

                case EEG9ErrorCode.FILE_SHAREVIOLATION_WRITE:
                    sb.Append(string.Format(Strings.ErrorMsg_File_WriteSharingViolation, Message1));
                    break;

                case EEG9ErrorCode.FILE_OUTOFMEMORY_READ:
                    // string.Format with no arguments, so the resource is scanned for placeholders
                    // the same way as the argument-less AppendFormat calls.
                    sb.Append(string.Format(Strings.ErrorMsg_File_ReadOutOfMemory));
                    break;

                case EEG9ErrorCode.FILE_OUTOFMEMORY_WRITE:
                    sb.Append(string.Format(Strings.ErrorMsg_File_WriteOutOfMemory));
                    break;

                case EEG9ErrorCode.FILE_OUTOFMEMORY_ALLOCATION:
                    sb.AppendFormat(Strings.ErrorMsg_File_MemoryAllocationError, Message1);
                    break;

                case EEG9ErrorCode.FILE_PKG_CORRUPTED:
                    sb.AppendFormat(Strings.ErrorMsg_File_PackageCorrupted, Message1);
                    break;

                case EEG9ErrorCode.FILE_PKG_READROOT:
                    sb.AppendFormat(Strings.ErrorMsg_File_PackageRootReadFail, Message1);
                    break;

                case EEG9ErrorCode.FILE_PKG_WRITEROOT:
                    sb.AppendFormat(Strings.ErrorMsg_File_PackageRootWriteFail, Message1);
                    break;

                case EEG9ErrorCode.FILE_NO_SESSION:
                    sb.Append(Strings.ErrorMsg_File_NoSession);
                    break;

                case EEG9ErrorCode.FILECOPYING_INCONSISTENTBLOCKSIZE:
                    // The embedded \n starts a new line inside a text field, not a new field; only
                    // '|' separates fields. Message1 and Message2 fill the estimated and obtained
                    // byte counts in the last field.
                    sb.AppendFormat("|Block size is not aligned|Binary data file size does not meet the required number of bytes.\nFile corrupted most likey due incorrect convertion. Data will be truncated.|Estimated {0} bytes. Obtained {1} bytes", Message1, Message2);
                    break;

                case EEG9ErrorCode.FILE_WRITE_SPACEOCCUPIED:
                    sb.Append(string.Format(Strings.ErrorMsg_File_WriteOccupiedHere, Message1));
                    break;

                case EEG9ErrorCode.FILE_CREATE_NO_SPACE:
                    sb.Append(Strings.ErrorMsg_File_NoFreeSpaceToCreate);
                    break;

                case EEG9ErrorCode.FILE_WRITE_NO_SPACE:
                    sb.Append(Strings.ErrorMsg_File_NoFreeSpaceToWrite);
                    break;

                case EEG9ErrorCode.FILE_CREATE_TOO_BIG:
                    sb.Append(Strings.ErrorMsg_File_TooBig);
                    break;

                case EEG9ErrorCode.FILE_EVADE_DETECTED:
                    sb.Append(Strings.ErrorMsg_File_FATDetected);
                    break;

                //Processing
                case EEG9ErrorCode.PROCESSING_RESORCES_MISSING:
                    // This text holds no '|', so after splitting it all sits in the first field
                    // and the message has no further fields.
                    sb.Append("-");
                    break;

                case EEG9ErrorCode.PROCESSING_NO_CHANNELS:
                    sb.Append(Strings.ErrorMsg_Proc_NoChannels);
                    break;

                case EEG9ErrorCode.PROCESSING_NO_CHANNELTYPES:
                    sb.Append(Strings.ErrorMsg_Proc_NoTypedChannels);
                    break;

                case EEG9ErrorCode.PROCESSING_NO_DATA:
                    sb.Append(Strings.ErrorMsg_Proc_NoData);
                    break;

                case EEG9ErrorCode.PROCESSING_INVALID_DATASOURCES:
                    sb.Append(Strings.ErrorMsg_Proc_DataSourceInvalid);
                    break;

                case EEG9ErrorCode.PROCESSING_ARTIFACTS_NOMETHODS:
                    sb.Append(Strings.ErrorMsg_Proc_Arts_NoMethods);
                    break;

                case EEG9ErrorCode.PROCESSING_FIR_ABSENT:
                    // Inline literal: an empty first field, then one field that ends with Message1
                    // as {0}.
                    sb.AppendFormat("|_(Processing_FIR_Absent) Mandatory FIR absent {0}", Message1);
                    break;

                case EEG9ErrorCode.PROCESSING_FIR_CALC_CUSTOM_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Proc_FIR_Calc_Custom_Fail, Message1);
                    break;

                case EEG9ErrorCode.PROCESSING_FIR_CALC_AUTO_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Proc_FIR_Calc_Auto_Fail);
                    break;

                case EEG9ErrorCode.COMMON_AUTODESC_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Proc_FIR_Calc_Auto_Fail);
                    break;

                case EEG9ErrorCode.PROCESSING_OPERATIONCANCELED:
                    // Written inline here; USER_CANCELLED further down appends the same text from
                    // a local constant.
                    sb.Append("|cancelled");
                    break;

                case EEG9ErrorCode.PROCESSING_OUTOFMEMORY:
                    sb.Append(Strings.ErrorMsg_Proc_OutOfMemory);
                    break;

                case EEG9ErrorCode.PROCESSING_UNKNOWN:
                    sb.Append(string.Format(Strings.ErrorMsg_Proc_Unknown, Message1));
                    break;

                case EEG9ErrorCode.INTERVALS_UNKNOWN:
                    // Reuses the processing-unknown template with Message1, so this code and
                    // PROCESSING_UNKNOWN read alike to the user and differ only in the code name
                    // shown in the details.
                    sb.Append(string.Format(Strings.ErrorMsg_Proc_Unknown, Message1));
                    break;

                case EEG9ErrorCode.INTERVALS_EMPTY:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_None);
                    break;

                case EEG9ErrorCode.INTERVALS_IDENTICAL:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_Coincide);
                    break;

                case EEG9ErrorCode.INTERVALS_SWALLOWED:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_Swallowed);
                    break;

                case EEG9ErrorCode.INTERVALS_UNREACHED:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_NoComplete);
                    break;

                case EEG9ErrorCode.INTERVALS_TOO_SHORT:
                    sb.AppendFormat(Strings.ErrorMsg_Proc_Interval_TooShort, Message1);
                    break;

                case EEG9ErrorCode.INTERVALS_MULTI_SWALLOWED:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_MultiSwallowed);
                    break;

                case EEG9ErrorCode.INTERVALS_MULTI_UNREACHED:
                    sb.Append(Strings.ErrorMsg_Proc_Interval_MultiNoComplete);
                    break;

                case EEG9ErrorCode.INTERVALS_WARNING_TOO_SHORT: 
                    // Same template and argument as INTERVALS_TOO_SHORT above; only the
                    // information icon sets the warning form apart. INTERVALS_WARNING_TOO_LONG
                    // below follows the same pattern.
                    sb.AppendFormat(Strings.ErrorMsg_Proc_Interval_TooShort, Message1);
                    Icons = SystemIcons.Information;
                    break;

                case EEG9ErrorCode.INTERVALS_WARNING_TOO_LONG: 
                    sb.AppendFormat(Strings.ErrorMsg_Proc_Interval_TooLong, Message1);
                    Icons = SystemIcons.Information;
                    break;

                case EEG9ErrorCode.MAPPING_ELECTRODESMISSING:
                    sb.Append(Strings.ErrorMsg_Proc_Map_NotEnoughElectrodes);
                    break;

                case EEG9ErrorCode.MAPPING_NOSINGLEREFS:
                    sb.Append(Strings.ErrorMsg_Proc_Map_NotEnoughSingleRefs);
                    break;

                case EEG9ErrorCode.MAPPING_ELECTRODESCLOSE:
                    sb.Append(Strings.ErrorMsg_Proc_Map_ElectrodesTooClose);
                    break;

                case EEG9ErrorCode.MAPPING_ELECTRODESIDENTICAL:
                    sb.Append(Strings.ErrorMsg_Proc_Map_ElectrodesCoincide);
                    break;

                case EEG9ErrorCode.MAPPING_INVALIDPARAMETERS:
                    sb.Append(Strings.ErrorMsg_Proc_Map_ParametersInvalid);
                    break;

                case EEG9ErrorCode.MAPPING_CALCULATIONERROR:
                    sb.Append(Strings.ErrorMsg_Proc_Map_CalculationError);
                    break;

                case EEG9ErrorCode.SELECTION_NOBANDS:
                    sb.Append(Strings.ErrorMsg_Proc_Bands_None);
                    break;

                case EEG9ErrorCode.SELECTION_NOCOLUMNS:
                    sb.Append(Strings.ErrorMsg_Proc_Columns_None);
                    break;

                case EEG9ErrorCode.SELECTION_NOMEASURES:
                    sb.Append(Strings.ErrorMsg_Proc_Measures_None);
                    break;

                case EEG9ErrorCode.SELECTION_PAIROFF:
                    sb.Append(Strings.ErrorMsg_Proc_Pairs_Off);
                    break;

                case EEG9ErrorCode.SELECTION_NOPAIRS:
                    sb.Append(Strings.ErrorMsg_Proc_Pairs_None);
                    break;

                case EEG9ErrorCode.SELECTION_NOVALIDPAIRS:
                    sb.Append(Strings.ErrorMsg_Proc_Pairs_NoValid);
                    break;
                   
                case EEG9ErrorCode.ICA_INVALID_DATA:
                    sb.Append(Strings.ErrorMsg_ICA_InvalidData);
                    break;

                case EEG9ErrorCode.ICA_CONVERGEFAILED:
                    sb.Append(Strings.ErrorMsg_ICA_ConvergeFailed);
                    break;

                case EEG9ErrorCode.ICA_FILTER_FAILED:
                    sb.Append(Strings.ErrorMsg_ICA_FilterError);
                    break;

                case EEG9ErrorCode.ICA_FEW_COMPONENTS:
                    sb.Append(Strings.ErrorMsg_ICA_FewComponents);
                    break;

                case EEG9ErrorCode.ICA_INITIAL_FAILED:
                    sb.Append(Strings.ErrorMsg_ICA_InitialFailed);
                    break;
                case EEG9ErrorCode.ICA_AFFECTION_RESET:
                    sb.Append(Strings.ErrorMsg_ICA_AffectionReset);
                    break;

                // Imagers
                case EEG9ErrorCode.PICTURE_OUT_OF_MEMORY:
                    sb.Append(Strings.ErrorMsg_Proc_Picture_OutOfMemory);
                    break;

                case EEG9ErrorCode.BANDSET_CURRENT_REMOVED:
                    sb.Append(Strings.ErrorMsg_Proc_Bands_CurrentRemoved);
                    break;

                case EEG9ErrorCode.AUTODESC_RESULT_CANCEL:
                    sb.AppendFormat(Strings.Processing_AutoDesc_Canceled);
                    break;

                case EEG9ErrorCode.AUTODESC_RESULT_NOPROBES:
                    sb.AppendFormat(Strings.Processing_AutoDesc_NoProbes);
                    break;

                case EEG9ErrorCode.AUTODESC_RESULT_VERIFY:
                    sb.AppendFormat(Strings.Processing_AutoDesc_VerfyResultFail);
                    break;

                case EEG9ErrorCode.AUTODESC_RESULT_FILE:
                    sb.AppendFormat(Strings.Processing_AutoDesc_CreateReportFileError);
                    break;

                case EEG9ErrorCode.AUTODESC_UNKNOWN_ERROR:
                    sb.AppendFormat(Strings.Processing_AutoDesc_UnknownError);
                    break;

                case EEG9ErrorCode.REPORT_NO_BFB_DATA:
                    sb.Append(Strings.ErrorMsg_BFB_Report_NoBFBData);
                    break;

                case EEG9ErrorCode.PROTOCOL_INVALID:
                    // The message has four fields: an empty first field, the title, the text, and
                    // Message1 as {0} in the fourth field.
                    sb.AppendFormat("|_Protocol error.|Invalid BFB examination parameters. Some functions will be disabled|{0}", Message1);
                    break;

                case EEG9ErrorCode.REPORT_STAGES_ERROR:
                    sb.Append(Strings.ErrorMsg_BFB_Report_StagesError);
                    break;

                case EEG9ErrorCode.REPORT_DATA_ERROR:
                    sb.Append(Strings.ErrorMsg_BFB_Report_DataError);
                    break;

                case EEG9ErrorCode.REPORT_ZERODATA_ERROR:
                    // These two report messages pick their language from the configuration flag
                    // rather than from the resources, so only these two languages are covered.
                    string s2 = "|No data for report";
                    // The configuration flag is read at the moment the error is handled, so these
                    // two texts follow that flag and not the culture set through SetCulture.
                    if (Config.Data.IsCyrillicLanguage)
                    {
                        s2 = "|Нет данных для отчета";
                    }
                    sb.Append(s2);
                    break;

                case EEG9ErrorCode.REPORT_MIN60_ERROR:
                    string s3 = "|Not enough data for report|At leadst one minute record required";
                    if (Config.Data.IsCyrillicLanguage)
                    {
                        s3 = "|Недостаточно данных для отчета|Необходима как минимум минута записи";
                    }
                    sb.Append(s3);
                    break;

                case EEG9ErrorCode.TRENDS_INTERVAL_VALID_EMPTY:
                    sb.Append(Strings.ErrorMsg_Trend_NothingValidToRecalc);
                    break;
                case EEG9ErrorCode.TRENDS_RECALC_NOTREASONABLE:
                    sb.AppendFormat(Strings.ErrorMsg_Trend_RecalcNotReasonable, Message1);
                    break;
                case EEG9ErrorCode.TRENDS_ALREADY_UP_TO_DATE:
                    sb.Append(Strings.ErrorMsg_Trend_RecalcNotRequried);
                    break;

                case EEG9ErrorCode.TRENDS_ALGO_TOO_FEW_DATA:
                    sb.Append(Strings.ErrorMsg_Trend_TooFewData);
                    break;

                // ERP імідж

                case EEG9ErrorCode.ERP_ALREADY_HAVER_ERP_TEST_IN_EXAMINATION:
                    sb.Append(Strings.ErrorMsg_ERP_AlreadyHeveERPTestInExamination);
                    break;

                case EEG9ErrorCode.ERP_WRONG_DISPLAY:
                    sb.Append(Strings.ErrorMsg_ERP_WrongDisplay);
                    break;

                case EEG9ErrorCode.ERP_WRONG_TEST:
                    sb.Append(Strings.ErrorMsg_ERP_WrongTest);
                    break;
                    
                case EEG9ErrorCode.ERP_WRONG_TEST_DURATIONS:
                    sb.Append(string.Format(Strings.ErrorMsg_ERP_WrongTestDurations, Message1));
                    break;

                case EEG9ErrorCode.ERP_TRIAL_PRESENTATION_BREAKED_OUTSIDE_THE_PROGRAM:
                    sb.Append(Strings.ErrorMsg_ERP_TrialPresentationBreakedOutsideTheProgram);
                    break;

                case EEG9ErrorCode.ERP_TRIAL_MISSED:
                    sb.Append(Strings.ErrorMsg_ERP_TrialMissed);
                    break;
                    
                case EEG9ErrorCode.ERP_POST_PROCESS_ERROR:
                    sb.Append(Strings.ErrorMsg_ERP_PostProcessError);
                    break;

                case EEG9ErrorCode.ERP_PRESENTATION_MODULE_LOAD_FAILED:
                    sb.Append(Strings.ErrorMsg_ERP_PresentationModuleLoadFailed);
                    break;

                case EEG9ErrorCode.ERP_PROTECTION_RESTRICTED:
                    sb.Append(Strings.ErrorMsg_ERP_ProtectionRestricted);
                    break;
                    
                case EEG9ErrorCode.ERP_CONST_COMPONENTS_DELETE_WAIT_ERROR:
                    sb.Append(Strings.ErrorMsg_ERP_ConstComponentsDeleteWaitError);
                    break;

                case EEG9ErrorCode.ERP_START_STIMUL_DETECT:
                    sb.Append(Strings.ErrorMsg_ERP_StartStimulDetect);
                    break;

                case EEG9ErrorCode.ERP_CALIBRATE_NOT_ALL_STIMULS_PRESENTED:
                    sb.AppendFormat(Strings.ErrorMsg_ERP_NotAllCalibrationStimulsPresented, Message1);
                    break;

                case EEG9ErrorCode.ERP_ANALYZE_LOW_AMPLITUDE_SIGNAL:
                    sb.Append(Strings.ErrorMsg_ERP_LowAmplitudeSignal);
                    break;

                case EEG9ErrorCode.ERP_ANALYZE_POLARITY:
                    sb.Append(Strings.ErrorMsg_ERP_Polarity);
                    break;

                case EEG9ErrorCode.ERP_ANALYZE_INPUT_COMPOSITE_CHANNEL_NOT_EXIST_ERROR:
                    sb.Append(string.Format(Strings.ErrorMsg_ERP_InputCompositeChannelNotExistError, Message1));
                    break;

                case EEG9ErrorCode.ERP_SOUNDCARD_NOT_FOUND:
                    sb.Append(string.Format(Strings.ErrorMsg_ERP_SoundcardNotFound));
                    break;

                case EEG9ErrorCode.ERP_UNKNOWN:
                    sb.Append(string.Format(Strings.ErrorMsg_ERP_Unknown, Message1));
                    break;

                case EEG9ErrorCode.ERP_INFORMATION:
                    // The caller's text is the whole message. Coming from the main overload it has
                    // had '|' replaced, so it forms a single field. A null Message1 appends
                    // nothing, sb stays empty, and the main overload then falls back to
                    // COMMON_UNKNOWN.
                    sb.Append(Message1);
                    Icons = SystemIcons.Information;
                    break;

                //ERP ATTITUTDE
                case EEG9ErrorCode.ERP_ATTENTION_SIGNAL_NOISE:
                    sb.Append(Strings.ErrorMsg_ERP_AttitudeSignalNoize);
                    break;

                case EEG9ErrorCode.ERP_UNSUPPORTED_CLIENT_AREA_RESOLUTION:
                    sb.Append(Strings.ErrorMsg_ERP_ResolutionsNotSupported);
                    break;
                    
                case EEG9ErrorCode.ERP_IP_NOT_POPULATE:
                    sb.Append(Strings.ErrorMsg_ERP_IpNotPopulate);
                    break;

                case EEG9ErrorCode.ERP_FILE_NOT_EXIST:
                    sb.Append(string.Format(Strings.ErrorMsg_ERP_FileNotExist, Message1));
                    break;

                case EEG9ErrorCode.ERP_AUDIO_NOT_SUPPORT:
                    // The doubled '|' leaves an empty third field, so Message1 lands in the fourth
                    // field. The exclusive-mode case below uses the same layout.
                    sb.Append(string.Format("|Audio Format is not supported||{0}",Message1));
                    break;

                case EEG9ErrorCode.ERP_AUDIO_NOT_SUPPORT_EXCLUSIVE:
                    sb.Append(string.Format("|Audio Format is not supported in exclusive mode||{0}",Message1));
                    break;

                // COMM Errors
                case EEG9ErrorCode.COMM_DATASTREAM_CONNECTION:
                    // The database-transfer cases from here down to the communication timeout all
                    // pass both messages in order, so their templates use {0} and {1} the same
                    // way.
                    sb.AppendFormat(Strings.ErrorMsg_Common_DatabasePipeNotAvailable, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_DATASTREAM_CONNECTION_LOST:
                    sb.AppendFormat(Strings.ErrorMsg_Common_DatabaseTransferInterrupted, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_DATASTREAM_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Common_UnknownDatabaseTransferError, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_WINEEG8_UNSUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_Database_FoundDBModule, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_DB_UNSUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_Database_FoundLocalModule, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_AACSERVICE_UNSUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_Database_FoundDBProcessModule, Message1, Message2);
                    break;
                case EEG9ErrorCode.COMM_COMMUNICATION_REQUEST_TIMEOUT:
                    sb.AppendFormat(Strings.ErrorMsg_Database_CommunicationTimeoutError, Message1, Message2);
                    break;

                case EEG9ErrorCode.CARDIODOM_CONCLUSION_OPEN_WARNING:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_ConclusionOpenWarning);
                    Icons = SystemIcons.Warning;
                    break;
                case EEG9ErrorCode.CARDIODOM_MSWORD_NOT_FOUND:
                    // A fixed literal fills {0}, so in this template and the next one Message1
                    // becomes {1} and Message2 becomes {2}.
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_MSWord_NotFound, "2007-2013", Message1, Message2);
                    break;
                case EEG9ErrorCode.CARDIODOM_MSWORD_UNSUPPORTED_VERSION:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_Unsupported_MSWordVersion, "2007-2013", Message1, Message2);
                    break;
                case EEG9ErrorCode.CARDIODOM_FILE_OPEN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_FileOpenError, Message1, Message2);
                    break;                
                case EEG9ErrorCode.CARDIODOM_EXECUTEINDEFAULTAPPLICATION_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_ExecuteInDefaultApplicationError, Message1, Message2);
                    break;    
                case EEG9ErrorCode.CARDIODOM_AZURESERVICE_FILEISTOOBIG:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_FileIsTooBig, Message1, Message2);
                    break;
                case EEG9ErrorCode.CARDIODOM_AZURESERVICE_OPERATIONNOTSUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_OperationNotSupported, Message1, Message2);
                    break;
                case EEG9ErrorCode.CARDIODOM_AZURESERVICE_SAVEASCONVERTEDFILE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_SaveAsConvertedFileError, Message1, Message2);
                    break;
                case EEG9ErrorCode.CARDIODOM_RPC_E_CALL_REJECTED:
                    sb.AppendFormat(Strings.ErrorMsg_CardioDomManager_RpcECallRejected, Message1, Message2);
                    break;

                case EEG9ErrorCode.DOCUMENTSERVER_UNKNOWN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_UnknownError, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_OPERATION_NOT_SUPPORTED:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_OperationNotSupported, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_FILE_OPEN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_FileOpenError, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_FILE_NOT_FOUND:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_FileNotFound, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_FILE_IS_TOO_BIG:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_FileIsTooBig, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_EXECUTE_IN_DEFAULT_APPLICATION_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_ExecuteInDefaultApplicationError, Message1, Message2);
                    break;
                case EEG9ErrorCode.DOCUMENTSERVER_OPERATION_NOT_PERMITTED:
                    sb.AppendFormat(Strings.ErrorMsg_Database_DocumentServer_OperationNotPermittedForCurrentUser, Message1, Message2);
                    break;
                case EEG9ErrorCode.LICENCE_TRIAL_EXPIRED:
                    sb.Append(Strings.Licence_Error_TrialExpired);
                    Icons = SystemIcons.Warning;
                    break;
                case EEG9ErrorCode.LICENCE_TRIAL_EXPIRED_SOON:
                    sb.Append(Strings.Licence_Error_TrialExpiredSoon);
                    Icons = SystemIcons.Warning;
                    break;
                case EEG9ErrorCode.LICENCE_ACCESS_SERVICE_ERROR:
                    sb.AppendFormat(Strings.Licence_Error_ServiceAccessError);
                    Icons = SystemIcons.Error;
                    break;

                case EEG9ErrorCode.PUBLISH_START_NEW:
                    sb.Append(Strings.ErrorMsg_Publish_StartNew);
                    break;

                case EEG9ErrorCode.PUBLISH_RESTART:
                    sb.Append(Strings.ErrorMsg_Publish_Restart);
                    break;

                case EEG9ErrorCode.PUBLISH_TEMPLATE:
                    // No leading '|', so this text starts in the first field. Message1 is joined
                    // by concatenation rather than formatting, so braces in it are shown exactly
                    // as typed.
                    sb.Append("Template read error.\n" + Message1);
                    break;

                case EEG9ErrorCode.PUBLISH_NOT_LOADED:
                    sb.Append(Strings.ErrorMsg_Publish_NotLoaded);
                    break;

                case EEG9ErrorCode.PUBLISH_NO_DOCS:
                    sb.Append(Strings.ErrorMsg_Publish_Empty);
                    break;

                case EEG9ErrorCode.PUBLISH_NO_LABEL:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_LabelNotFound, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_NO_ACTIVE_LABEL:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_LabelNotDefined));
                    break;

                case EEG9ErrorCode.PUBLISH_DOUBLE_LABEL:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_DuplicateLabel, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_RESERVED_LABEL:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_LabelReserved, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_ACTION_OPERATOR:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_ActionOperatorIllegal, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_DOUBLE_OPERATOR:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_DuplicateOperator, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_ACTION_DOUBLE_OPERATOR:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_DuplicateActionOperator, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_COMMON_OPERATOR:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_OperatorInvalid, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_ACTION_OPERATOR_ILLEGAL:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_ActionOperatorInvalid, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_STACK_INFINITY:
                    sb.Append(Strings.ErrorMsg_Publish_Infinity);
                    break;

                case EEG9ErrorCode.PUBLISH_STACK_SURPLUS:
                    sb.Append(Strings.ErrorMsg_Publish_StackEmpty);
                    break;

                case EEG9ErrorCode.PUBLISH_STACK_TRUNCATED:
                    sb.Append(Strings.ErrorMsg_Publish_StackNotEmpty);
                    break;

                case EEG9ErrorCode.PUBLISH_STACK_ALREADY_FILLED:
                    sb.Append(Strings.ErrorMsg_Publish_Complete);
                    break;

                case EEG9ErrorCode.PUBLISH_COMMON:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_Common, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_CLIPBOARD:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_Clipboard, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_FILE_CREATE:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_FileCreate, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_FILE_WRITE:
                    sb.Append(string.Format("|_Strings.ErrorMsg_Concl_Publish_FileCreate|_RTF File Write error", Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_FILE_OUT_OF_MEMORY:
                    sb.Append(string.Format(Strings.ErrorMsg_Publish_OutOfMemory, Message1));
                    break;

                case EEG9ErrorCode.PUBLISH_FILE_NO_SPACE_LEFT:
                    sb.Append(Strings.ErrorMsg_Publish_OutOfSpace);
                    break;

                // ----- Device -----
                case EEG9ErrorCode.DEVICE_DESC_FAIL:
                    // Coming from the device overload, Message1 is the device-type word from
                    // GetDeviceTypeName. Message2 is the caller's text after the main overload has
                    // added or substituted the connection hints for this code.
                    sb.AppendFormat(Strings.ErrorMsg_Device_DescriptionFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_ADAPTER_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_AdapterFail);
                    break;
                case EEG9ErrorCode.DEVICE_ENUM_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_EnumerateFail, Message1);
                    break;
                case EEG9ErrorCode.DEVICE_ENUM_NONE:
                    sb.AppendFormat(Strings.ErrorMsg_Device_EnumerateNoDevices);
                    break;

                case EEG9ErrorCode.DEVICE_OPEN_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_OpenFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_AUTH_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_AuthFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_AUTH_STORAGE_FAIL:
                    sb.Append(Strings.ErrorMsg_Device_StorageFail);
                    break;

                case EEG9ErrorCode.DEVICE_CLOSE_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_CloseFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_BUSY:
                    sb.AppendFormat(Strings.ErrorMsg_Device_Busy, Message1, Message2);
                    break;

                case EEG9ErrorCode.DEVICE_POWER_WIRELESS_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_PowerBatteryFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_POWER_WIRED_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_PowerWiredFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_POWER_USB_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_PowerUSBFail, Message1, Message2);
                    break;

                case EEG9ErrorCode.DEVICE_IDENTIFY_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_IdentifyFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_VERSION_FAIL:
                    sb.Append(string.Format(Strings.ErrorMsg_Device_VersionFail, Message1, Message2));
                    break;
                case EEG9ErrorCode.DEVICE_RECORD_START_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_StartFail, Message1, Message2);
                    break;

                case EEG9ErrorCode.DEVICE_SCAN_FAIL:
                    // Only Message2 is passed, so it fills {0} and the device-type word in
                    // Message1 is not shown. DEVICE_SCAN_NOT_PERFORMED below does the same.
                    sb.AppendFormat(Strings.ErrorMsg_Device_ScanFail, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_SCAN_NOT_PERFORMED:
                    sb.AppendFormat(Strings.ErrorMsg_Device_KeepConnectionFail, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_MEMORY_READ_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_MemoryReadFail, Message1, Message2);
                    break;
                case EEG9ErrorCode.DEVICE_MEMORY_WRITE_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Device_MemoryWriteFail, Message1, Message2);
                    break;

                // ----- Firmware -----
                case EEG9ErrorCode.FIRMWARE_FILE_NOT_FOUND:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileNotFound);
                    break;
                case EEG9ErrorCode.FIRMWARE_FILE_ABSENT_IN_ARCHIVE:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileAbsentInArchive);
                    break;
                case EEG9ErrorCode.FIRMWARE_FILE_ERROR:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileError);
                    break;
                case EEG9ErrorCode.FIRMWARE_FILE_READ_ERROR:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileReadError);
                    break;
                case EEG9ErrorCode.FIRMWARE_MEMORY_WRITE_ERROR:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileMemoryWriteError);
                    break;
                case EEG9ErrorCode.FIRMWARE_MEMORY_WRITE_INIT_ERROR:
                    sb.Append(Strings.ErrorMsg_FirmwareError_FileMemoryWriteInitError);
                    break;
                case EEG9ErrorCode.FIRMWARE_MODE_ERROR:
                    sb.Append(Strings.ErrorMsg_FirmwareError_Mode_Error);
                    break;
                case EEG9ErrorCode.FIRMWARE_MODE_INIT_ERROR:
                    sb.Append("|_Ошибка инициализации режима прошивки");
                    break;
                case EEG9ErrorCode.FIRMWARE_UNKNOWN:
                    sb.Append(Strings.ErrorMsg_FirmwareError_Unknown);
                    break;

                case EEG9ErrorCode.FTD2XX_NOT_FOUND:
                case EEG9ErrorCode.SMARTAIR_ACCESS_NOT_FOUND:
                case EEG9ErrorCode.SOLVINIO_NOT_FOUND:
                case EEG9ErrorCode.BGX_NOT_FOUND:
                    // Several missing-library codes share one message. Only the library name in
                    // brackets differs, and it fills {0}.
                    string libraryname = "";
                    // The inner switch repeats the four outer labels, so every path through it
                    // sets libraryname before the format call below.
                    switch (Code)
                    {
                        case EEG9ErrorCode.FTD2XX_NOT_FOUND:
                            libraryname = "(FTD2XX.DLL)";
                            break;
                        case EEG9ErrorCode.SMARTAIR_ACCESS_NOT_FOUND:
                            libraryname = "(SmartLowLevel2.DLL)";
                            break;
                        case EEG9ErrorCode.SOLVINIO_NOT_FOUND:
                            libraryname = "(NVXMCS.DLL)";
                            break;

                        case EEG9ErrorCode.BGX_NOT_FOUND:
                            libraryname = "(BTHLEFW.DLL)";
                            break;
                    }
                    
                    // The bracketed library name fills {0}; for example, FTD2XX_NOT_FOUND formats
                    // the shared template with "(FTD2XX.DLL)".
                    sb.AppendFormat(Strings.ErrorMsg_Device_LibraryFail, libraryname);
                    break;
                case EEG9ErrorCode.DEVICE_AUDIO_IMPULSE_INVALID:
                    sb.Append(Strings.ErrorMsg_Device_Audio_ImpulseInvalid);
                    break;
                case EEG9ErrorCode.DEVICE_AUDIO_WAVE_INVALID:
                    sb.Append(Strings.ErrorMsg_Device_Audio_WaveInvalid);
                    break;
                case EEG9ErrorCode.DEVICE_AUDIO_WAVE_NOT_FOUND:
                    sb.Append(Strings.ErrorMsg_Device_Audio_WaveNotFound);
                    break;
                // -----

                case EEG9ErrorCode.MEDIA_TRIMMER_ERROR:
                    sb.Append(Strings.ErrorMsg_Media_Trimmer_Error);
                    break;

                case EEG9ErrorCode.MEDIA_TRIMMER_INTERVALS_ERROR:
                    sb.Append(Strings.ErrorMsg_Media_Trimmer_IntervalsError);
                    break;

                case EEG9ErrorCode.MEDIA_CONNECT_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Media_ConnectError, Message1, Message2);
                    break;

                case EEG9ErrorCode.MEDIA_RECORD_START_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Media_RecordStartError, Message1);
                    break;

                case EEG9ErrorCode.MEDIA_NOT_SELECTED:
                    sb.AppendFormat(Strings.ErrorMsg_Media_NotSelected, Message1);
                    break;

                case EEG9ErrorCode.MEDIA_FEATURE_DISABLED:
                    sb.AppendFormat(Strings.ErrorMsg_Media_FeatureDisabled);
                    break;

                // ----- Input -----
                case EEG9ErrorCode.DEVICE_NOTHING_DETECTED:
                    // Message2 fills {0}. When a device is given, the main overload has already
                    // replaced Message2 with the connection hints for this code, so those hints
                    // appear in the text.
                    sb.AppendFormat(Strings.ErrorMsg_Device_NothingDetected, Message2);
                    break;
                case EEG9ErrorCode.NO_VALID_INPUTDEVICES:
                    // An empty main field with the reaction in the first command slot makes
                    // ProcessError skip the dialog. It runs the reaction straight away, here
                    // opening the hardware options.
                    sb.Append("||||||" + REACTION_HARDWARE_OPTIONS);
                    break;
                case EEG9ErrorCode.STIMULATOR_NOT_DETECTED:
                    sb.Append(Strings.ErrorMsg_Input_StimulatorNotFound);
                    break;

                case EEG9ErrorCode.AMB_READY_WHEN_RECORDING:
                    // The only ambulatory case shown with the information icon; the three failure
                    // cases below keep the Error icon.
                    sb.AppendFormat(Strings.ErrorMsg_Input_Ambulatory_Ready, Message1, Message2);                
                    Icons = SystemIcons.Information;
                    break;
                case EEG9ErrorCode.AMB_TOUCHES_VOLUME_BOUNDARIES:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Ambulatory_NoDisk, Message1, Message2);
                    break;
                case EEG9ErrorCode.AMB_NO_RECORDS_ON_DEVICE:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Ambulatory_NoFiles, Message1, Message2);
                    break;
                case EEG9ErrorCode.AMB_NO_RECORD_TO_READ:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Ambulatory_NoFile, Message1, Message2);
                    break;
                case EEG9ErrorCode.AMB_READ_COMPLETE:
                    // Like NO_VALID_INPUTDEVICES, this shows no dialog and goes straight to the
                    // completion reaction, which runs the AMB_END command.
                    sb.Append("||||||" + REACTION_AMB_COMPLETE);
                    break;

                case EEG9ErrorCode.SWITCH_TO_RECORD_INSUFF_CARD_SPACE:
                    // The configured recording-time threshold is formatted as a duration and shown
                    // as {1}. Message1 takes index {0}, which neither template uses, and Message2
                    // is the remaining time {2}.
                    double recordingtime = Config.Data.TunePar.ParallelRecordCardLoadWarning;
                    string msg = CommonProc.ShowTimeOffset(recordingtime, 0, 0, true, true);

                    // Like the report messages above, the language comes from the configuration
                    // flag, and the two literals use the same argument indices.
                    if (Config.Data.IsCyrillicLanguage)
                    {
                        sb.AppendFormat("|Недостаточно свободного места на карте памяти прибора|В режиме параллельной записи карта памяти прибора позволит записать не более {1} данных ЭЭГ.|Оставшееся время: {2}", Message1, msg, Message2);                
                    }
                    else
                    {
                        sb.AppendFormat("|Unsufficient free space on device memory card|Device's memory card will allows recording no more than {1} of EEG data in concurrent recording mode.|Remaining time: {2}", Message1, msg, Message2);
                    }
                    break;

                case EEG9ErrorCode.SWITCH_TO_RECORD_STATE_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Input_SwitchRecordStateFail, Message1, Message2);
                    break;

                case EEG9ErrorCode.DEVICE_IT_NOT_PERFORMED:
                    sb.AppendFormat(Strings.ErrorMsg_Device_IT_NotSupported, Message1, Message2);
                    break;

                case EEG9ErrorCode.NO_REFERENT_ANY:
                    sb.AppendFormat(Strings.ErrorMsg_Input_ReferentUndetermined, Message1, Message2);
                    break;

                case EEG9ErrorCode.NO_REFERENT_MATCH:
                    sb.Append(Strings.ErrorMsg_Input_ReferentNotComply);
                    break;

                case EEG9ErrorCode.INPUT_NO_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Non_Conformance, Message1, Message2);
                    break;

                case EEG9ErrorCode.INPUT_COUNT_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Count_Non_Conformance, Message1, Message2);
                    break;

                case EEG9ErrorCode.SENSOR_COUNT_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Input_Non_Conformance_Impedance, Message1, Message2);
                    break;

                case EEG9ErrorCode.INPUT_MASTER_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Input_DeviceMasterInvalid, Message1, Message2);
                    break;

                case EEG9ErrorCode.INPUT_MASTER_RECORDING:
                    sb.AppendFormat(Strings.ErrorMsg_Input_DeviceRecording, Message1, Message2);
                    break;

                case EEG9ErrorCode.INPUT_MASTER_NOT_RECORDING:
                    sb.AppendFormat(Strings.ErrorMsg_Input_DeviceNotRecording, Message1, Message2);
                    break;

                // The literal below has six separators. The header fields end at the doubled '||',
                // and the triple "Input parameters", description, REACTION_INPUT_OPTIONS becomes
                // Commands[0]. With at least three separators already present, ProcessError
                // appends any further triples without padding.
                case EEG9ErrorCode.NO_INPUT_MATCH:
                    // Ends with an extension-button triple, caption|description|token, so the
                    // dialog offers to open the input options.
                    sb.Append("|_Channel confguration error|There is no valid input channels. Check commutation." +
                              "||Input parameters|Opens input parameters dialog|" + REACTION_INPUT_OPTIONS);
                    break;

                case EEG9ErrorCode.INPUT_NO_CHANNELS_BIPOLAR:
                    sb.Append(Strings.ErrorMsg_Input_MontageNoChannels);
                    break;

                case EEG9ErrorCode.INPUT_NO_CHANNELS_COMPOSITE:
                    sb.Append(Strings.ErrorMsg_Input_MontageInvalidChannels);
                    break;

                case EEG9ErrorCode.WRONG_RECORD_DATA:
                    sb.AppendFormat(Strings.ErrorMsg_Input_FatalDataCorrupt, Message1, Message2);
                    break;

                case EEG9ErrorCode.WRONG_RECORD_DURATION:
                    sb.AppendFormat(Strings.ErrorMsg_Input_FatalIdle, Message1, Message2);
                    break;

                case EEG9ErrorCode.LOW_BATTERY_POWERED:
                    sb.AppendFormat(Strings.ErrorMsg_Input_BatteryLow, Message1, Message2);
                    break;

                case EEG9ErrorCode.LOW_BATTERY_UNPOWERED:
                    sb.AppendFormat(Strings.ErrorMsg_Input_BatteryCritical, Message1, Message2);
                    break;

                case EEG9ErrorCode.RECORD_SPACE_LOW:
                    // Only Message2 is passed, so it fills {0} of this template.
                    sb.AppendFormat(Strings.ErrorMsg_Input_RecordSpaceLow, Message2);
                    break;
                case EEG9ErrorCode.WRITE_NO_SPACE:
                    // Shares its resource with FILE_WRITE_NO_SPACE, which appends it unformatted.
                    // Here it is formatted with Message2 as {0}.
                    sb.AppendFormat(Strings.ErrorMsg_File_NoFreeSpaceToWrite, Message2);
                    break;
                case EEG9ErrorCode.WRITE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Input_WriteError);
                    break;

                case EEG9ErrorCode.COMMUTATION_PASSIVE_ERROR:
                    // This code, the active and light-stimulator variants below,
                    // SWITCH_RECORD_DISK_FULL, the low-battery codes and WRITE_NO_SPACE get the
                    // Notification flag in the main overload, but only when a device description
                    // is given.
                    sb.AppendFormat(Strings.ErrorMsg_Input_ConnectionSensorError, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMUTATION_ACTIVE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Input_ConnectionPatientError, Message1, Message2);
                    break;

                case EEG9ErrorCode.COMMUTATION_LIGHTSTIMULATOR_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Input_ConnectionStimulatorError, Message1, Message2);
                    break;
                case EEG9ErrorCode.IMPEDANCE_DENIED:
                    sb.Append(Strings.ErrorMsg_Input_ImpedanceHotSwitchInRecModeProhibited);
                    break;
                case EEG9ErrorCode.SWITCH_RECORD_DISK_FULL:
                    sb.Append(Strings.ErrorMsg_Input_SwitchRecordDiskFull);
                    break;
                // ------ device calibrations ------
                case EEG9ErrorCode.CALIB_NOT_FOUND:
                    sb.Append(Strings.ErrorMsg_Input_Cal_Absent);
                    break;
                case EEG9ErrorCode.CALIB_XML_NOT_FOUND:
                    sb.Append(Strings.ErrorMsg_Input_Cal_XML_Absent);
                    break;
                case EEG9ErrorCode.CALIB_ROM_UNINTERESTED:
                    sb.Append(Strings.ErrorMsg_Input_Cal_ROM_Unsupported);
                    break;
                case EEG9ErrorCode.CALIB_READ_FAIL:
                    sb.Append(Strings.ErrorMsg_Input_Cal_ReadError);
                    break;
                case EEG9ErrorCode.CALIB_REXML_READ_FAIL:
                    sb.Append(Strings.ErrorMsg_Input_Cal_XML_ReadError);
                    break;
                case EEG9ErrorCode.CALIB_ROM_READ_FAIL:
                    sb.Append(Strings.ErrorMsg_Input_Cal_ROM_ReadError);
                    break;
                case EEG9ErrorCode.CALIB_XML_MISMATCH:
                    sb.Append(Strings.ErrorMsg_Input_Cal_XML_Mismatch);
                    break;
                case EEG9ErrorCode.CALIB_INVALID:
                    sb.Append(Strings.ErrorMsg_Input_Cal_Mismatch);
                    break;
                case EEG9ErrorCode.CALIB_CHECKSUM_FAIL:
                    sb.Append(Strings.ErrorMsg_Input_Cal_ROM_CheckSumFail);
                    break;
                // ---------------------------------

                // ----- Export/Import(Plugin) -----
                case EEG9ErrorCode.FILEPATH_TOO_LONG:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_FilePathIsTooLong, Message1);
                    break;
                case EEG9ErrorCode.INVALID_FILEPATH:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_FilePathInvalid, Message1);
                    break;
                case EEG9ErrorCode.ACCESS_DENIED:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_NoPrivilegies, Message1);
                    break;
                case EEG9ErrorCode.OUT_OF_MEMORY:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_OutOfmemory);
                    break;
                case EEG9ErrorCode.OPEN_IO_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_OpenIOError, Message1);
                    break;
                case EEG9ErrorCode.UNKNOWN_OPEN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_ExportImport_OpenUnknown, Message1);
                    break;
                case EEG9ErrorCode.OUT_OF_INPUTBUFFERSPACE:
                    sb.Append(Strings.ErrorMsg_ExportImport_NoDiskSpaceError);
                    break;
                case EEG9ErrorCode.OUT_OF_TEMPFILE:
                    // Both disk-space codes share one message, so only the code in the details
                    // tells them apart.
                    sb.Append(Strings.ErrorMsg_ExportImport_NoDiskSpaceError);
                    break;
                case EEG9ErrorCode.EXPORT_NO_PARAMS:
                    sb.Append(Strings.ErrorMsg_Export_NoParameters);
                    break;
                case EEG9ErrorCode.WRITE_IO_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WriteIOError, Message1);
                    break;
                case EEG9ErrorCode.WRITE_UNKNOWN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WriteUnknown, Message1);
                    break;
                case EEG9ErrorCode.FORMAT_NOT_SUPPORTED:
                    sb.Append(Strings.ErrorMsg_Export_UnknownFormat);
                    break;
                case EEG9ErrorCode.EXPORT_NO_RAW_CHANNELS:
                    sb.Append(Strings.ErrorMsg_Export_NoChannels);
                    break;
                case EEG9ErrorCode.USER_CONFIRM_REWRITE:
                    sb.Append(Strings.ErrorMsg_Export_RewriteFileAsk);
                    break;
                case EEG9ErrorCode.USER_CANCELLED:
                    // A message with a main field and no details.
                    const string _S_USER_CANCELLED_ = "|cancelled";
                    // The local constant has the same text as the inline
                    // PROCESSING_OPERATIONCANCELED case.
                    sb.Append(_S_USER_CANCELLED_);
                    break;
                case EEG9ErrorCode.INTERVAL_NONE:
                    sb.Append(Strings.ErrorMsg_Export_IntervalNone);
                    break;
                case EEG9ErrorCode.INTERVAL_WITH_MARKER:
                    sb.Append(Strings.ErrorMsg_Export_MarkersInArtifact);
                    break;
                case EEG9ErrorCode.INTERVAL_TOO_SHORT:
                    sb.AppendFormat(Strings.ErrorMsg_Export_IntervalTooShort, Message1);
                    break;
                case EEG9ErrorCode.INTERVAL_TOO_LONG:
                    sb.AppendFormat(Strings.ErrorMsg_Export_IntervalTooLong, Message1);
                    break;
                case EEG9ErrorCode.FULL_INTERVALS_SWALLOWED:
                    sb.Append(Strings.ErrorMsg_Export_FullInterval_Swallowed);
                    break;
                case EEG9ErrorCode.TOO_MANY_VIEW_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_TooManyViewChans, Message1);
                    // This code and TOO_MANY_INPUT_CHANNELS below use the information icon; the
                    // other export cases keep the Error icon.
                    Icons = SystemIcons.Information;
                    break;
                case EEG9ErrorCode.TOO_MANY_INPUT_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_TooManyInputChans, Message1);
                    Icons = SystemIcons.Information;
                    break;
                case EEG9ErrorCode.WINEEG_NO_BIO_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_NoBioChannel);
                    break;
                case EEG9ErrorCode.WINEEG_TOO_MANY_ERP_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_TooManyERP);
                    break;
                case EEG9ErrorCode.WINEEG8_INCONSISTENT:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_FormatLimitations, Message1);
                    break;
                case EEG9ErrorCode.WINEEG8_RAW_DATA_ABSENT:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_NoRawData);
                    break;
                case EEG9ErrorCode.WINEEG_UNKNOWN_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_Unknown);
                    break;
                case EEG9ErrorCode.WINEEG8_REFERENT_STRUCTURE_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_InvalidReferentStructure, Message1);
                    break;
                case EEG9ErrorCode.WINEEG8_OTHERREF_DERIVATION_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_InvalidDerivationReferent, Message1);
                    break;
                case EEG9ErrorCode.WINEEG8_REFERENT_UNDETERMINED:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinEEG_NonRegisteredReferents);
                    break;
                case EEG9ErrorCode.GATE_CHANNELS_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_Export_WinHRV_SelectBIOChannel);
                    // Sets the same Error icon the caller starts with, so this case's icon matches
                    // the default.
                    Icons = SystemIcons.Error;
                    break;
                case EEG9ErrorCode.EDF_REMOVED_LOCATIONS_EXPORT:
                    sb.Append(Strings.ErrorMsg_Export_EDF_Prohibited);
                    break;
                case EEG9ErrorCode.BRAINLOC_SELECT4_CHANNELS_FOR_EXPORT:
                    sb.AppendFormat(Strings.ErrorMsg_Export_BrainLoc_NotEnoughViewChans);
                    break;
                case EEG9ErrorCode.BRAINLOC_DATABLOCK_TOO_LARGE:
                    sb.Append(Strings.ErrorMsg_Export_BrainLoc_TooLargeBlock);
                    break;
                case EEG9ErrorCode.LORETA_EXE_NOT_FOUND:
                    // Inline literal without braces, so the argument-less AppendFormat passes it
                    // through unchanged.
                    sb.AppendFormat("|_Export error.|LORETA Application is not found.");
                    break;
                case EEG9ErrorCode.LORETA_CHANNELS_TOO_LITTLE:
                    sb.AppendFormat(Strings.ErrorMsg_Export_Loreta_ToLittleChannels);
                    break;
                case EEG9ErrorCode.LORETA_CHANNELS_CONTAIN_DUPLICATES:
                    sb.AppendFormat(Strings.ErrorMsg_Export_Loreta_MoreThanOneRefOfChannelsHasDublicates);
                    break;
                case EEG9ErrorCode.LORETA_DENY_ACCESS_TO_DIRECTORY:
                    sb.AppendFormat(Strings.ErrorMsg_Export_Loreta_AccessToDirectory, Message1);
                    break;
                case EEG9ErrorCode.EXPORT_VIDEO_UNKNOWN:
                    sb.AppendFormat(Strings.ErrorMsg_Export_Video_Unknown);
                    break;

                // ----- Import -----
                case EEG9ErrorCode.IMPORT_RESTRICTED:
                    sb.Append(Strings.ErrorMsg_Import_Restricted);
                    break;
                case EEG9ErrorCode.IMPORT_NOT_AVAILABLE:
                    sb.Append(Strings.ErrorMsg_Import_NotAvailable);
                    break;
                case EEG9ErrorCode.WRITE_ERROR_IMPORT:
                    sb.AppendFormat(Strings.ErrorMsg_Import_WriteIOError, Message1);
                    break;
                case EEG9ErrorCode.UNKNOWN_FORMAT:
                    sb.AppendFormat(Strings.ErrorMsg_Import_UnknownFormat);
                    break;
                case EEG9ErrorCode.IMPORT_EMPTY:
                    sb.AppendFormat(Strings.ErrorMsg_Import_Empty);
                    break;
                case EEG9ErrorCode.IMPORT_FAIL_TO_COPY_SOURCE:
                    sb.AppendFormat(Strings.ErrorMsg_Import_SourceStreamFail, Message1);
                    break;
                case EEG9ErrorCode.WINEEG8_HEADER_FAIL:
                    sb.AppendFormat(Strings.ErrorMsg_Import_HeaderReadError, Message1);
                    break;
                case EEG9ErrorCode.WINEEG8_CONTINUE:
                    sb.AppendFormat(Strings.ErrorMsg_Import_WinEEEG_NotSupportedVersion);
                    break;
                case EEG9ErrorCode.WINEEG_UNKNOWN_INCOMPLETE:
                    sb.AppendFormat(Strings.ErrorMsg_Import_WinEEG_Unknown);
                    break;
                case EEG9ErrorCode.EDF_INVALID_OLDVERSION:
                    sb.AppendFormat(Strings.ErrorMsg_Import_MDFF_StructureError, Message1, Message2);
                    break;
                case EEG9ErrorCode.EDPLUS_FORMAT_INCORRECT:
                    sb.AppendFormat(Strings.ErrorMsg_Import_EDF_SignatureError);
                    break;
                case EEG9ErrorCode.EDPLUS_UNSUPPORTED_MIXED_SAMLING_SPEEDS:
                    sb.AppendFormat(Strings.ErrorMsg_Import_EDF_DifferentSamplingFreqs);
                    break;
                case EEG9ErrorCode.EDPLUS_TOO_MANY_CHANNELS:
                    sb.AppendFormat(Strings.ErrorMsg_Import_EDF_TooManyComplexChannels);
                    break;
                case EEG9ErrorCode.EDPLUS_PARSE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_EDF_ParseError);
                    break;
                case EEG9ErrorCode.SMARTEEG_HEADER_PROCESSING_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_Smart_HeaderProcessError, Message1);
                    break;
                case EEG9ErrorCode.SMARTEEG_INCOMPLETE_HEADER_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_Smart_SignatureError, Message1);
                    break;
                case EEG9ErrorCode.SMARTEEG_PACKET_READ_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_Smart_SignalPacketReadError, Message1);
                    break;
                case EEG9ErrorCode.SMARTEEG_PARTIAL_VALID_DATA:
                    sb.Append(Strings.ErrorMsg_Import_Smart_Info_ReferentUndetermined);
                    // This code and SMARTEEG_MISSED_STAMPS below are the only import outcomes
                    // shown with the warning icon.
                    Icons = SystemIcons.Warning;
                    break;
                case EEG9ErrorCode.SMARTEEG_MISSED_STAMPS:
                    sb.AppendFormat(Strings.ErrorMsg_Import_Smart_Info_TickSkipped, Message1);
                    Icons = SystemIcons.Warning;
                    break;
                case EEG9ErrorCode.REC_PARSE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_REC_ParseError, Message1);
                    break;
                case EEG9ErrorCode.GARLARA_OPEN_SOURCE_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_Import_GARLARA_OpenSourceError, Message1);
                    break;

                // ------- Plugin -------
                // Plugins - Плагин не подключен, пользователь получит необходимую инструкцию
                //           по установке плагина на методическом совете.
                case EEG9ErrorCode.PLUGIN_NOT_SELECTED:
                    // In the plugin cases from here down to WAVEFORMAT_CONVERT_ERROR, four pass
                    // Message1 alone, EXECUTABLE_START_ERROR passes both messages, and the rest
                    // pass no argument.
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_NotSelected);
                    break;
                // PlugIns - Не определен текст исполняемой команды запуска
                case EEG9ErrorCode.PLUGIN_EXECUTABLE_NOT_DEFINED:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ExecutableNotDefined);
                    break;
                // PlugIns - Не найден файл, указываемый в команде запуска
                case EEG9ErrorCode.PLUGIN_EXECUTABLE_NOT_FOUND:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ExecutableNotFound, Message1);
                    break;
                // PlugIns - В команде запуска не указан ExecuteLinkName (подключаемый
                //           процесс не найден, полученная команда на исполнение не будет запущена)
                case EEG9ErrorCode.PLUGIN_PROCESS_EXECUTABLE_NOT_FOUND:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ProcessExecutableNotFound);
                    break;
                // PlugIns - запрет на вызов подключаемого процесса в зависимости от режима работы
                //           модуля СмартЭЭГ (ввод/ревизия - InputMode/BrowseMode)
                case EEG9ErrorCode.PLUGIN_INPUT_MODE_FORBIDDEN:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_InputModeForbidden);
                    break;
                case EEG9ErrorCode.PLUGIN_BROWSE_MODE_FORBIDDEN:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_BrowseModeForbidden);
                    break;
                case EEG9ErrorCode.PLUGIN_REVIEW_MODE_FORBIDDEN:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ReviewModeForbidden);
                    break;
                // PlugIns - Выполнение команды не будет инициировано, т.к. в параметры не
                //           указаны входные данные для обработки
                case EEG9ErrorCode.PLUGIN_NO_DATA:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_NoData);
                    break;
                // PlugIns - Ошибка интерпретации текста исполняемой команды (обычно, вызвано
                //           использованием обратных или непарных кавычек и апострофов)
                case EEG9ErrorCode.EXECUTABLE_PATH_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ExecutablePathError, Message1);
                    break;
                // PlugIns - Ошибка запуска команды (описание причин в дополнительной строке текста)
                case EEG9ErrorCode.EXECUTABLE_START_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_ExecutableStartError, Message1, Message2);
                    break;
                // PlugIns - В описании команды в параметрах используется неизвестный аргумент
                case EEG9ErrorCode.EXECUTABLE_PARAMETER_INVALID:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_CommandLineParameterUnknown, Message1);
                    break;
                // PlugIns - Обработать данные невозможно, отсутствуют или недоступны
                case EEG9ErrorCode.PLUGIN_SOURCE_NOT_AVAILABLE:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_SourceNotAvailable);
                    break;
                // PlugIns - Выходные данные сформированы, но недоступны для перезаписи
                case EEG9ErrorCode.PLUGIN_TARGET_NOT_AVAILABLE:
                    sb.AppendFormat("|Strings.ErrorMsg_PlugIn_TargetFileNotAvailable");
                    break;
                // PlugIns - Внутренние ошибки конвертора формата информации
                case EEG9ErrorCode.WAVEFORMAT_CONVERT_ERROR:
                    sb.AppendFormat(Strings.ErrorMsg_PlugIn_InternalConvertError, Message1);
                    break;

                case EEG9ErrorCode.DEVICE_RTO_DATA_TRANSFER_DOWN:
                    sb.AppendFormat(Strings.ErrorMsg_RealTime_DataTransfer_Down);
                    break;
            }
            // A code with no matching case gets here with sb empty and returns "". The main
            // overload treats that as the signal to use COMMON_UNKNOWN.
            return sb.ToString();
        }

        /// <summary>
        /// Assigns only when the reference differs, so repeated calls on the same thread skip the
        /// setter.
        /// </summary>
        static void SetCurrentCultureForThread()
        {
            if (cultureInfo == null)
                return;

            // The assignment changes the calling thread for good, not just for this lookup. Any
            // later formatting on the same thread also follows cultureInfo.
            if (!object.ReferenceEquals(System.Threading.Thread.CurrentThread.CurrentCulture,cultureInfo))
                System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;

            // The UI culture drives resource lookup for the Strings properties, and the culture
            // set above drives number and date formatting.
            if (!object.ReferenceEquals(System.Threading.Thread.CurrentThread.CurrentUICulture, cultureInfo))
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// Affects only threads that later call GetErrorText; threads already running keep their
        /// culture until then.
        /// </summary>
        internal static void SetCulture(CultureInfo _cultureInfo)
        {
            // Stores one value shared by all threads. Passing null stops further changes but
            // leaves any thread already switched on the culture it was given.
            cultureInfo = _cultureInfo;
        }
        
        /// <summary>
        /// Recovers the packed code and text from an exception. Codes of NONE, or -1 when no code
        /// could be decoded, go to the general exception handler instead of the error dialog.
        /// </summary>
        public static int ProcessError(Exception ex)
        {
            uint complexCode = 0;
            string errorMessage = null;
            // Both values come back through out parameters. The code may still carry argument
            // bits, which the main overload strips before matching.
            CommonProc.RetrieveEncodedExceptionData(ex, out complexCode, out errorMessage);

            // The uint is reinterpreted as the enum, so 0xFFFFFFFF reads as -1 in the int test
            // below.
            EEG9ErrorCode eegError = (EEG9ErrorCode)complexCode;

            // Returns 1 on the fallback path, whatever the generic handler did.
            if (((int)eegError != -1) && (eegError != EEG9ErrorCode.NONE))
            {
                // errorMessage becomes Message1, and Message2 and the device stay null. The dialog
                // gets the OK button and the standard permission mask.
                return ErrorManager.ProcessError(eegError, errorMessage);
            }
            else {
                Program.ProcessException(ex);
                return 1;
            }
        }

        /// <summary>
        /// Gives the localized device-type word used as Message1 for device errors. Basic and
        /// advanced hardware both count as amplifiers, and unlisted classes get the default name.
        /// </summary>
        private static string GetDeviceTypeName(HardwareClassID hardwareClassID)
        {            
            switch (hardwareClassID)
            {
                case HardwareClassID.HCID_BASIC:
                case HardwareClassID.HCID_ADVANCED:
                    return Strings.Devices_TypeName_Amplifier;
                case HardwareClassID.HCID_PULSE_SENSOR:
                    return Strings.Devices_TypeName_Pulse;
                case HardwareClassID.HCID_POLY:
                    return Strings.Devices_TypeName_Poly;
                case HardwareClassID.HCID_STIMULATOR_AUDIO:
                    return Strings.Devices_TypeName_Audio;
                case HardwareClassID.HCID_STIMULATOR_LIGHT:
                    return Strings.Devices_TypeName_Flash;
            }
            return Strings.Devices_TypeName_Default;
        }

        /// <summary>
        /// Gives " [type]" or " [type : adapter serial]" for interfaces that support adapter
        /// numbering. It returns "" when DevDesc is null and for any other protocol class.
        /// AdapterSerialEnabled adds the serial only when a serial is present.
        /// </summary>
        private static string GetDeviceInterfaceString(DeviceDescription DevDesc, bool AdapterSerialEnabled)
        {
            // Stays empty when DevDesc is null, and that empty text is what the final return
            // gives.
            StringBuilder sb = new StringBuilder();
            if (DevDesc != null)
            {
                string AdapterSerialNumber = DevDesc.AdapterSerialNumber;
                // Only a non-empty serial counts; an empty string is treated the same as a missing
                // one.
                bool AdapterSerialNumberIsValid = !string.IsNullOrEmpty(AdapterSerialNumber);
                string DeviceInterfaceType = "";

                // BLE is tested before classic Bluetooth, so a protocol class for which both tests
                // hold is labelled BLE.
                if(DevDesc.ProtocolClass.IsBLE())
                {
                    DeviceInterfaceType = "BLE";
                }
                else if (DevDesc.ProtocolClass.IsBluetooth())
                {
                    DeviceInterfaceType = "BT";
                }
                else if (DevDesc.ProtocolClass == ProtocolClassID.SMART_LOWLEVEL_SILABS)
                {
                    // Test mode adds the adapter variant to the label; otherwise both forms show
                    // as the same product name.
                    if (Program.TestModeEnabled)
                    {
                        DeviceInterfaceType = "SmartAIR (BGX)";
                    }
                    else
                    {
                        DeviceInterfaceType = "SmartAIR";
                    }
                }
                else if (DevDesc.ProtocolClass == ProtocolClassID.SMART_LOWLEVEL_BT122)
                {
                    DeviceInterfaceType = "SmartAIR (BT122)";
                }
                else if (DevDesc.ProtocolClass == ProtocolClassID.COM_VIRTUAL)
                {
                    DeviceInterfaceType = "Virtual";
                }
                else
                {
                    return ""; // this interface does not support adapter numbering
                }                

                if (AdapterSerialNumberIsValid && AdapterSerialEnabled)
                {                    
                    // Example: a BT class with adapter serial 42 gives " [BT : 42]" when serials
                    // are enabled and " [BT]" when they are not.
                    sb.AppendFormat(" [{0} : {1}]", DeviceInterfaceType, AdapterSerialNumber);
                }
                else
                {
                    sb.AppendFormat(" [{0}]", DeviceInterfaceType);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds a format mask, device name + "{0}" + optional " (version, serial)". The caller
        /// puts the interface string into {0}, so one mask serves both the logged form with the
        /// adapter serial and the dialog form without it. Returns "" when DevDesc is null.
        /// </summary>
        private static string GetDeviceDescriptionMask(DeviceDescription DevDesc, string VersionStr)
        {
            StringBuilder sb = new StringBuilder();
            string DevDescMask = null;

            if (DevDesc != null)
            {
                string DeviceName = DevDesc.Resource.GetDeviceName();

                // Falls back to the driver name when the resource carries no name, and to the
                // driver serial the same way below.
                if (string.IsNullOrEmpty(DeviceName))
                {
                    DeviceName = DevDesc.GetDeviceDriverName(false);
                }

                // localize device name
                DeviceName = ConfigExtentions.DecodeLocalizedString(DeviceName);

                string SerialNumber = DevDesc.Resource.SerialNumber;
                if (string.IsNullOrEmpty(SerialNumber))
                {
                    SerialNumber = DevDesc.DriverSerialNumber;
                }

                string AdapterSerialNumber = DevDesc.AdapterSerialNumber;

                // The name comes first and "{0}" right after it, so the interface tag sits between
                // the name and the bracketed version and serial. For example, "Amp{0} (v.2, S/N
                // 123)" becomes "Amp [BT] (v.2, S/N 123)".
                sb.Append(DeviceName.Trim());                
                sb.Append("{0}");

                // Empty strings count as absent, so a null VersionStr from the caller leaves the
                // version out of the brackets.
                bool VersionIsAvailable = !string.IsNullOrEmpty(VersionStr);
                bool SerialIsAvailable = !string.IsNullOrEmpty(SerialNumber);

                if (VersionIsAvailable || SerialIsAvailable)
                {
                    sb.Append(" (");
                    if (VersionIsAvailable)
                    {
                        // Only the resource format is parsed here. The "{0}" appended above is
                        // literal text in sb and survives for the caller's later string.Format.
                        sb.AppendFormat(Strings.ErrorMsg_Common_DeviceID_Version_fmt, VersionStr);
                    }
                    if (SerialIsAvailable)
                    {
                        if (VersionIsAvailable)
                        {
                            // The comma is added only when both parts are present, so a single
                            // part never gets a stray separator.
                            sb.Append(", ");
                        }
                        sb.AppendFormat(Strings.ErrorMsg_Common_DeviceID_SerialNumber_fmt, SerialNumber);
                    }
                    // Example: version only gives "Name{0} (<version text>)" with no comma. With
                    // neither version nor serial the mask is just "Name{0}", with no parentheses.
                    sb.Append(")");
                }

                DevDescMask = sb.ToString();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Device overload. The device-type name becomes Message1 and the caller's text becomes
        /// Message2, so the device hint cases in the main overload work on Message2.
        /// </summary>
        public static int ProcessError(DeviceDescription DevDesc, EEG9ErrorCode ComplexCode, string ErrorMessage = "", MBoxButtons MainButtons = MBoxButtons.OK, ExtentionButtons ExtentionsPermissions = ExtentionButtons.StandardMask)
        {
            // Empty when no device is given. ValidateCharacters later turns it into null, and the
            // main overload skips all device handling because DevDesc is null.
            string DoctorCalled = "";

            if (DevDesc != null)
            {
                DoctorCalled = ErrorManager.GetDeviceTypeName(DevDesc.HardwareClass);
            }

            // MainButtons and the permission mask pass through unchanged, and ShowDetails keeps
            // its default of true.
            return ErrorManager.ProcessError(ComplexCode, DoctorCalled, ErrorMessage, DevDesc, MainButtons, ExtentionsPermissions);
        }

        public static int ProcessError(EEG9ErrorCode ComplexCode)
        {
            // Passes empty messages, no device, the OK button and the standard permission mask.
            return ErrorManager.ProcessError(ComplexCode, "", "", null);
        }

        public static int ProcessError(EEG9ErrorCode ComplexCode, ExtentionButtons extentionButtons)
        {
            return ErrorManager.ProcessError(ComplexCode, "", "", null, MBoxButtons.OK, extentionButtons);
        }

        public static int ProcessError(EEG9ErrorCode ComplexCode, string Message, ExtentionButtons extentionButtons)
        {
            return ErrorManager.ProcessError(ComplexCode, Message, "", null, MBoxButtons.OK, extentionButtons);
        }

        /// <summary>A device layer's code, reported as the complex code of the same value.</summary>
        public static int ProcessError(HALErrorCode Code, string Message = "", ExtentionButtons extentionButtons = ExtentionButtons.StandardMask)
        {
            // The cast keeps the numeric value. A device-layer code reaches a specific message
            // only if an EEG9ErrorCode case has the same value; otherwise GetErrorText returns
            // empty and COMMON_UNKNOWN is shown.
            return ErrorManager.ProcessError((EEG9ErrorCode)Code, Message, extentionButtons);
        }

        public static int ProcessError(DeviceDescription DevDesc, HALErrorCode Code, string ErrorMessage = "")
        {
            // Same value-preserving cast as above, routed through the device overload so the type
            // word and connection hints are added.
            return ErrorManager.ProcessError(DevDesc, (EEG9ErrorCode)Code, ErrorMessage);
        }

        /// <summary>
        /// Shows the raw text in a plain MessageBox with no field splitting, no extension buttons,
        /// no logging and no reaction, and always uses the warning icon. It always returns 1.
        /// </summary>
        public static int ProcessErrorSimple(EEG9ErrorCode ComplexCode)
        {
            Icon Icons = SystemIcons.Error;
            string messageText = GetErrorText(ComplexCode, "", "", ref Icons);

            // Application.ProductName supplies the caption, and the warning icon is hard-coded
            // regardless of what GetErrorText chose.
            MessageBox.Show(null, messageText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            return 1;
        }

        /// <summary>
        /// Same flow as the main overload for text that is already built: dialog, then the
        /// reaction, with Cancel ending the operation. It does no logging of the code and adds no
        /// device details or extension buttons.
        /// </summary>
        [Obsolete]
        public static int ProcessError(string messageText, Icon Icons, MBoxButtons MainButtons = MBoxButtons.OK)
        {
            // Stays null unless the user confirms with OK, and PostProcessError maps null to
            // RESULT_CODE_OK.
            string Reaction = null;
            CommonProc.MBoxStrings ErrorStrings = CommonProc.SplitMBoxString(messageText);
            // FocusOnCancel is the only flag; this overload never adds Notification.
            MBoxFlags mBoxFlags = MBoxFlags.FocusOnCancel;

            DialogResult dialogResult = DialogResult.OK;

            if (!string.IsNullOrEmpty(ErrorStrings.MainStr))
            {
                // With YesNoCancel buttons, Yes and No are neither OK nor Cancel. They leave
                // Reaction null and end in RESULT_CODE_OK.
                dialogResult = MBox.ShowSplitted(ErrorStrings, Icons, MainButtons, mBoxFlags);
                if (dialogResult == DialogResult.OK)
                {
                    Reaction = MBox.ResultAction;
                }
            }
            else
            {
                // An empty main field means no dialog. The first command's token, index 2 of the
                // triple, runs directly, so such a message must carry at least one command.
                Reaction = ErrorStrings.Commands[0][2];
                // Set to OK so the Cancel test below is passed and the directly chosen token
                // reaches PostProcessError.
                dialogResult = DialogResult.OK;
            }

            if (dialogResult == DialogResult.Cancel)
            {
                return CTRL.RESULT_CODE_TERMINATE_OPERATION;
            }

            int err = PostProcessError(Reaction);
            logger.Trace("ProcessError(...) " + err.ToString());
            return err;
        }

        /// <summary>The error with a choice of the extention buttons given (within the permitted ones) beside Yes/No/Cancel.</summary>
        public static int ProcessError(Ralvidor.Essentials.EEG9ErrorCode ComplexCode_, string Message1, string Message2, DeviceDescription DevDesc, ExtentionButtons Buttons, ExtentionButtons ExtentionButtonPermissions, bool ShowDetails)
        {
            // Buttons only narrows the permission mask, because a button still appears only if
            // GetButtonExtentionText suggests it for the code. Example: Buttons = OpenHardware
            // shows the hardware button for DEVICE_AUTH_FAIL when the permissions include it, but
            // nothing for a code that suggests no buttons.
            return ProcessError(ComplexCode_, Message1, Message2, DevDesc, MBoxButtons.YesNoCancel, Buttons & ExtentionButtonPermissions, ShowDetails);
        }

        /// <summary>
        /// Main entry point. It logs the error, builds the text with extension buttons, shows the
        /// dialog unless the main field is empty, and returns a result code from PostProcessError.
        /// Cancel always returns RESULT_CODE_TERMINATE_OPERATION, and no reaction runs.
        /// </summary>
        public static int ProcessError(Ralvidor.Essentials.EEG9ErrorCode ComplexCode_, string Message1 = null, string Message2 = null, DeviceDescription DevDesc = null, MBoxButtons MainButtons = MBoxButtons.OK, ExtentionButtons ExtentionButtonPermissions = ExtentionButtons.StandardMask, bool ShowDetails = true)
        {
            // The argument bits are a subsystem-specific detail packed into the code. They are
            // stripped so the switches match on the bare code, and they are kept for the log and
            // the details line.
            EEG9ErrorCode ErrorCode = ComplexCode_ & ~EEG9ErrorCode.EEG9ErrorCode_ArgumentMask;
            // Kept separately for the log line. The details block below uses the full ComplexCode_
            // to decide whether to decode a subsystem argument name.
            uint ErrorArg = (uint)ComplexCode_ & (uint)EEG9ErrorCode.EEG9ErrorCode_ArgumentMask;
            // Every dialog starts with FocusOnCancel. Notification is added only for the device
            // codes listed further down.
            MBoxFlags mBoxFlags = MBoxFlags.FocusOnCancel;
            
            // DevDescMask stays null without a device, and that later decides whether the dialog
            // gets a device description at all.
            string DevDescMask = null, DevName = "", DevMask2 = "";
            StringBuilder desc_ = new StringBuilder();
            // Every log line starts with this prefix. Device text or the bare code follows, and
            // performance data always ends the line.
            desc_.Append("ERROR: ");

            if (DevDesc != null)
            {
                string VersionStr = null;
                // A version failure shows the reserved version number instead of the running
                // version description. Either one is shown only when it is positive.
                if (ErrorCode == EEG9ErrorCode.DEVICE_VERSION_FAIL)
                {
                    // A zero or negative value leaves VersionStr null, so the mask omits the
                    // version; the else branch below applies the same rule to the running version.
                    if (DevDesc.Resource.ReservedVersion > 0)
                    {
                        VersionStr = DevDesc.Resource.ReservedVersion.ToString();
                    }
                }
                else
                {
                    if (DevDesc.Resource.Version > 0)
                    {
                        VersionStr = DevDesc.Resource.GetVersionDescription();
                    }
                }

                // The mask is built once and formatted twice, for the log and for the dialog, with
                // a different interface string in {0} each time.
                DevDescMask = ErrorManager.GetDeviceDescriptionMask(DevDesc, VersionStr);

                // DevName, without the adapter serial, goes into the dialog; DevMask2, with the
                // serial, goes into the log.
                DevName = ErrorManager.GetDeviceInterfaceString(DevDesc, false);
                DevMask2 = ErrorManager.GetDeviceInterfaceString(DevDesc, true);

                // Restarting input is offered only when the controller allows it and the failing
                // device is the master. The pulse sensor instead always gets permission for the
                // exclude button.
                if (!EEG9.Program.DeviceController.ReanimateInputEnabled || !DevDesc.HardwareClass.IsMaster())
                {
                    // Only the permission is cleared. A code that suggests ReanimateInput then
                    // gets no restart button for this device.
                    ExtentionButtonPermissions &= ~ExtentionButtons.ReanimateInput;
                }
                if (DevDesc.HardwareClass == HardwareClassID.HCID_PULSE_SENSOR)
                {
                    // Permission alone does not show the button. It appears only for codes that
                    // suggest ExcludePulse, such as DEVICE_OPEN_FAIL and the large device-failure
                    // group.
                    ExtentionButtonPermissions |= ExtentionButtons.ExcludePulse;
                }

                // These cases replace or extend Message2 with connection hints. For open, describe
                // and nothing-detected the caller's Message2 is overwritten, and other cases
                // append to it. In some appending branches no space is added before the first
                // hint, so it joins directly onto the caller's text.
                switch (ErrorCode)
                {
                    case EEG9ErrorCode.DEVICE_DESC_FAIL:
                    case EEG9ErrorCode.DEVICE_OPEN_FAIL:
                    case EEG9ErrorCode.DEVICE_NOTHING_DETECTED:
                        // Example: an open failure on a Bluetooth interface yields the common
                        // hint, the Bluetooth hint and the turn-on hint joined by single spaces,
                        // whatever Message2 held before.
                        Message2 = Strings.ErrorMsg_Device_CheckConnection_Common_Text.Trim();
                        if (DevDesc.ProtocolClass.IsAnyBluetooth())
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckConnection_Bluetooth_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckTurnOn_Text.Trim();
                        }
                        else if (DevDesc.ProtocolClass.IsSilabs())
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckConnection_SmartAIR_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckTurnOn_Text.Trim();
                        }
                        else
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckDriver_Text.Trim();
                        }
                        break;

                    case EEG9ErrorCode.DEVICE_CLOSE_FAIL:
                        // Bluetooth and Silabs classes append their hint to the caller's Message2,
                        // while other classes replace Message2 with the common and driver hints.
                        if (DevDesc.ProtocolClass.IsAnyBluetooth())
                        {
                            Message2 += Strings.ErrorMsg_Device_CheckConnection_Bluetooth_Text.Trim();
                        }
                        else if (DevDesc.ProtocolClass.IsSilabs())
                        {
                            Message2 += Strings.ErrorMsg_Device_CheckConnection_SmartAIR_Text.Trim();
                        }
                        else
                        {
                            Message2 = Strings.ErrorMsg_Device_CheckConnection_Common_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckDriver_Text.Trim();
                        }
                        break;

                    // Every branch here appends to the caller's text with a leading space, and
                    // none replaces it.
                    case EEG9ErrorCode.DEVICE_IDENTIFY_FAIL:
                        if (DevDesc.ProtocolClass.IsAnyBluetooth())
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckConnection_Bluetooth_Text.Trim();
                        }
                        else if (DevDesc.ProtocolClass.IsSilabs())
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckConnection_SmartAIR_Text.Trim();
                        }
                        else
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckDriver_Text.Trim();
                        }
                        break;

                    case EEG9ErrorCode.DEVICE_RECORD_START_FAIL:
                        // The caller's Message2 is always replaced here. Only classes matched by
                        // IsBluetooth or IsSilabs skip the driver hint.
                        Message2 = Strings.ErrorMsg_Device_CheckConnection_Common_Text.Trim();
                        // The driver hint is added only for interfaces that are neither Bluetooth
                        // nor Silabs.
                        if (!(DevDesc.ProtocolClass.IsBluetooth() || DevDesc.ProtocolClass.IsSilabs()))
                        {
                            Message2 += " " + Strings.ErrorMsg_Device_CheckDriver_Text.Trim();
                        }
                        break;

                    case EEG9ErrorCode.CONNECTION_MASTER_DISCONNECTED:
                    case EEG9ErrorCode.DEVICE_SCAN_FAIL:
                    case EEG9ErrorCode.DEVICE_SCAN_NOT_PERFORMED:
                        // Here only classic Bluetooth is checked, not IsAnyBluetooth, so BLE falls
                        // through to the common wired hint.
                        if (DevDesc.ProtocolClass.IsBluetooth())
                        {
                            Message2 += Strings.ErrorMsg_Device_CheckConnection_Bluetooth_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckTurnOn_Text.Trim();
                        }
                        else if (DevDesc.ProtocolClass.IsSilabs())
                        {
                            Message2 += Strings.ErrorMsg_Device_CheckConnection_SmartAIR_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckTurnOn_Text.Trim();
                        }
                        else
                        {
                            Message2 = Strings.ErrorMsg_Device_CheckConnection_Common_Text.Trim();
                            Message2 += " " + Strings.ErrorMsg_Device_CheckDriver_Text.Trim();
                        }
                        break;
						
					// The battery hint is appended straight after the caller's text. For a null
					// Message2 the result is just the hint, because string concatenation treats
					// null as empty.
					case EEG9ErrorCode.DEVICE_POWER_WIRELESS_FAIL:	
                    case EEG9ErrorCode.LOW_BATTERY_POWERED:
                    case EEG9ErrorCode.LOW_BATTERY_UNPOWERED:
                        Message2 += Strings.ErrorMsg_Device_CheckBatteries_Text.Trim();
                        break;
                }

                // Inside this branch DevDesc is not null, so the description always holds at least
                // the code name and hex value.
                string errorCodeDescription = ErrorManager.GetErrorCodeDescription(DevDesc, ComplexCode_);
                if (!string.IsNullOrEmpty(errorCodeDescription))
                {
                    desc_.AppendFormat("{0} |  ", errorCodeDescription);
                }

                if (DevDescMask != null)
                {
                    // DevMask2 includes the adapter serial, so the log can tell apart adapters
                    // that the dialog shows under the same label.
                    string DevDescription = string.Format(DevDescMask, DevMask2);
                    desc_.AppendFormat("{0} |  ", DevDescription);
                }
                // For these codes the dialog shows with the Notification flag. The flag is set
                // only when a device description is given.
                switch (ErrorCode)
                {
                    case EEG9ErrorCode.COMMUTATION_PASSIVE_ERROR:
                    case EEG9ErrorCode.COMMUTATION_ACTIVE_ERROR:
                    case EEG9ErrorCode.COMMUTATION_LIGHTSTIMULATOR_ERROR:
                    case EEG9ErrorCode.SWITCH_RECORD_DISK_FULL:
                    case EEG9ErrorCode.LOW_BATTERY_POWERED:
                    case EEG9ErrorCode.LOW_BATTERY_UNPOWERED:
                    case EEG9ErrorCode.WRITE_NO_SPACE:
                        // Set only inside the device branch, so the same codes raised without a
                        // device show as ordinary dialogs.
                        mBoxFlags |= MBoxFlags.Notification;
                        break;
                }
            }
            else
            {
                // Without a device the log carries the code name, its hex value and any argument.
                // With a device, GetErrorCodeDescription adds the same data plus the low-level
                // code.
                desc_.AppendFormat("{0} ({1}) ", ErrorCode.ToString(), ((uint)ErrorCode).ToString("X8"));
                if (ErrorArg != 0)
                    desc_.AppendFormat("[{0}] ", ErrorArg.ToString("X8"));
            }

            // Performance information is appended to every logged error, so memory and CPU state
            // at failure time stay in the log.
            desc_.Append(Ralvidor.CommonData.ERP.ComputerInformation.GetPerformanceInfo());
            // Logged before any dialog, so the entry exists even if the user cancels or the
            // reaction does nothing.
            ErrorManager.logger.Error(desc_);

            // Passed by reference to both GetErrorText calls. When the first call matches no case,
            // the icon is still Error when the fallback runs.
            Icon Icons = SystemIcons.Error;
            string messageText;
            string ExtText;
            string Reaction = null;

            // '|' in caller text is replaced first so it cannot add dialog fields or fake a
            // button.
            messageText = ErrorManager.GetErrorText(ErrorCode, ErrorManager.ValidateCharacters(Message1), ErrorManager.ValidateCharacters(Message2), ref Icons);
            // Built from the stripped code and from the permission mask after the device rules
            // above have edited it.
            ExtText = ErrorManager.GetButtonExtentionText(ErrorCode, ExtentionButtonPermissions);

            if (string.IsNullOrEmpty(messageText))
            {
                // Only Message1 reaches the COMMON_UNKNOWN template, so the fallback text can show
                // Message1 but never Message2.
                messageText = ErrorManager.GetErrorText(EEG9ErrorCode.COMMON_UNKNOWN, Message1, Message2, ref Icons);
            }

            if (!string.IsNullOrEmpty(ExtText))
            {
                // The extension buttons must start in the command section. The text is padded to
                // at least three separators so the main, title and details fields exist first. For
                // example, "|Title" becomes "|Title||" before the buttons are appended.
                while (messageText.Count(x => x == '|') < 3)
                {
                    // Example: "|Title" has one separator and gets two more. "||||||token" already
                    // has six and is left alone, so the extension triples follow its token.
                    messageText += "|";
                }

                messageText += ExtText;
            }
            
            // After the split, the header fields, details and command triples are separate members
            // of ErrorStrings.
            CommonProc.MBoxStrings ErrorStrings = CommonProc.SplitMBoxString(messageText);

            if (DevDescMask != null)
            {
                // DevName has no adapter serial, so the dialog shows only the interface label, for
                // example " [BT]", where the log shows the serial too.
                ErrorStrings.DeviceDescriptionStr = string.Format(DevDescMask, DevName);
            }
            else
            {
                ErrorStrings.DeviceDescriptionStr = null;
            }

            DialogResult result = DialogResult.OK;

            if (!string.IsNullOrEmpty(ErrorStrings.MainStr))
            {
                // Details are extended only for dialogs that are shown. The no-dialog path below
                // never reads them.
                if (ShowDetails)
                {
                    // The existing details come first. A new line then holds the localized
                    // error-code label, the code name, any decoded argument and the hex pair.
                    StringBuilder newDetails = new StringBuilder(ErrorStrings.DetailsStr);
                    newDetails.AppendLine();

                    newDetails.Append(Strings.ErrorMsg_Common_ErrorCode);
                    newDetails.Append(" ");
                    newDetails.Append(ErrorCode.ToString());

                    // When argument bits are present, the top byte of the full code picks the
                    // subsystem. Its enum decodes the argument into a readable name in angle
                    // brackets; other subsystems add nothing here.
                    if (((uint)ComplexCode_ & (uint)Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_ArgumentMask) > 0)
                    {
                        // Masking with 0xFF000000 keeps only the top byte. For example, 0x12345678
                        // becomes 0x12000000, which is then compared with the subsystem values.
                        switch ((Ralvidor.Essentials.EEG9ErrorCode)((uint)ComplexCode_ & 0xFF000000u))
                        {
                            case Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_HALCORE:
                                newDetails.Append(" <");
                                // The argument bits are cast to the subsystem's enum. A value with
                                // no named member prints as its number, which is how Enum.ToString
                                // works.
                                newDetails.Append(((Ralvidor.Hardware.HALCoreErrorCode)((uint)ComplexCode_ & (uint)Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_ArgumentMask)).ToString());
                                newDetails.Append("> ");
                                break;

                            case Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_WaveCore:
                                newDetails.Append(" <");
                                newDetails.Append(((Ralvidor.Essentials.WaveCoreError)((uint)ComplexCode_ & (uint)Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_ArgumentMask)).ToString());
                                newDetails.Append("> ");
                                break;
                        }
                    }

                    // The hex pair ends the details so a user can quote the exact packed value.
                    newDetails.Append(FormatErrorCode(ComplexCode_));
                    ErrorStrings.DetailsStr = newDetails.ToString();
                }

                result = MBox.ShowSplitted(ErrorStrings, Icons, MainButtons, mBoxFlags);

                // ResultAction is read only after OK, so Yes and No leave Reaction null and reach
                // PostProcessError as RESULT_CODE_OK.
                if (result == DialogResult.OK)
                {
                    Reaction = MBox.ResultAction;
                }
            }
            else
            {
                // Text whose header fields are all empty must carry at least one triple, or
                // Commands[0] fails. The two codes in GetErrorText that start with "||||||" put
                // their token there.
                Reaction = ErrorStrings.Commands[0][2];
                result = DialogResult.OK;
            }

            if (result == DialogResult.Cancel)
            {
                // Cancel skips PostProcessError, so no reaction runs and no Trace entry is
                // written.
                return CTRL.RESULT_CODE_TERMINATE_OPERATION;
            }

            // The result is traced before it is returned, so the log pairs each error entry with
            // the code the caller received.
            int err = PostProcessError(Reaction);
            ErrorManager.logger.Trace("ProcessError(...) " + err.ToString());
            return err;
        }

        /// <summary>
        /// Text for the log line: bare code name, hex value and argument, plus the device's last
        /// low-level error. It returns null without a device.
        /// </summary>
        public static string GetErrorCodeDescription(Ralvidor.Hardware.DeviceDescription DevDesc, Ralvidor.Essentials.EEG9ErrorCode ComplexCode_)
        {
            if (DevDesc == null)
            {
                return null;
            }

            // Stripped the same way as in the main overload, so the logged name matches the switch
            // cases there.
            Ralvidor.Essentials.EEG9ErrorCode ErrorCode = ComplexCode_ & ~Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_ArgumentMask;
            uint ErrorArg = (uint)ComplexCode_ & (uint)Ralvidor.Essentials.EEG9ErrorCode.EEG9ErrorCode_ArgumentMask;
            StringBuilder desc_ = new StringBuilder();

            desc_.AppendFormat("{0} ({1}) ", ErrorCode.ToString(), ((uint)ErrorCode).ToString("X8"));
            if (ErrorArg != 0)
                desc_.AppendFormat("[{0}] ", ErrorArg.ToString("X8"));

            // An LL_ID of -1 skips the low-level query, leaving just the code name, hex value and
            // argument.
            int LL_ID = DevDesc.LL_ID;
            if (LL_ID != -1)
            {
                // The low-level code is looked up per protocol class and LL_ID.
                LowLevelErrorCode llCode = LowLevel_LibrarySupport.GetErrorCode(DevDesc.ProtocolClass, LL_ID);
                // 0 and -1 count as "no low-level error", so only a real low-level code is
                // written.
                if (llCode != 0 && llCode != (LowLevelErrorCode)(-1))
                    desc_.AppendFormat("LL: {0}", llCode.ToString());
            }

            return desc_.ToString();
        }
        
        public static bool ReactionValid(string Reaction) 
        {
            return true;
        }

        /// <summary>
        /// Turns a reaction token into an action and a result code. Null or empty returns
        /// RESULT_CODE_OK. Options pages open only when an active document form exists. The video,
        /// license, plugin and storage pages still return RESULT_CODE_TERMINATE_OPERATION when no
        /// form is open, so the caller stops either way.
        /// </summary>
        public static int PostProcessError(string Reaction)
        {
            if (string.IsNullOrEmpty(Reaction))
            {
                return CTRL.RESULT_CODE_OK;
            }

            // Read once before the switch. Every page and command reaction below works on this
            // form, or does nothing when it is null.
            DocumentForm doc = Program.FormManager.ActiveDocumentForm;

            switch (Reaction)
            {
                case REACTION_HARDWARE_OPTIONS:
                    // With no form the case breaks and the method ends in RESULT_CODE_OK, unlike
                    // the video, license, plugin and storage-modify cases, which stop the
                    // operation either way.
                    if (doc == null) break;
                    doc.ShowHardwareOptions();
                    break;

                case REACTION_INPUT_OPTIONS:
                    if (doc == null) break;
                    // The Single flag is passed for every options page opened in this method.
                    doc.ShowApplicationOptions(typeof(InputOptionsPageEx), ApplicationOptionsFlags.Single);
                    break;

                case REACTION_MONTAGE_OPTIONS:
                    if (doc == null) break;
                    doc.ShowApplicationOptions(typeof(MontagesOptionsPage), ApplicationOptionsFlags.Single);
                    break;

                case REACTION_ABOUT_OPTIONS:
                    if (doc == null) break;
                    doc.ShowApplicationOptions(typeof(AboutProgramPage), ApplicationOptionsFlags.Single);
                    break;

                case REACTION_FIRS_OPTIONS:
                    if (doc == null) break;
                    // Opens the editor for the form's current filter instead of an options page.
                    doc.EditCurrentFilter();
                    break;

                case REACTION_ARTIFACT_OPTIONS:
                    if (doc == null) break;
                    doc.ShowApplicationOptions(typeof(ArtifactsOptionsPage), ApplicationOptionsFlags.Single);
                    break;

                case REACTION_VIDEO_OPTIONS:
                    if (doc != null)
                        doc.ShowApplicationOptions(typeof (VideoOptionsPage), ApplicationOptionsFlags.Single);
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                case REACTION_LICENSE_OPTIONS:
                    if (doc != null)
                        doc.ShowApplicationOptions(typeof(LicenseKeyOptionsPageEx), ApplicationOptionsFlags.Single);
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                case REACTION_PLUGIN_OPTIONS:
                    if (doc != null)
                        doc.ShowApplicationOptions(typeof(PluginOptionsPage), ApplicationOptionsFlags.Single);
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                case REACTION_CREATE_NEW_EXAM:
                    if (doc == null) break;
                    // The command is looked up by name on the form's controller. A missing command
                    // is skipped and the result is still RESULT_CODE_OK.
                    Command command = doc.controller["CREATEDOC"];
                    if (command != null)
                        command.Execute();
                    break;

                case REACTION_DEFAULT_MONTAGE:
                    if (doc == null) break;
                    // The default-referent case below passes the same arguments to the combined
                    // montage-and-referent method.
                    doc.SelectDefaultMontage(true, null);
                    break;

                case REACTION_DEFAULT_REFERENT:
                    if (doc == null) break;
                    doc.SelectDefaultMontageAndreferent(true, null);
                    break;

                case REACTION_STORAGE_MODIFY:
                    if (doc != null)
                        doc.ShowApplicationOptions(typeof(GeneralOptionsPage), ApplicationOptionsFlags.Single);
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                // The caller removes the device on this code; nothing is done here.
                case REACTION_EXCLUDE_DEVICE:
                    return CTRL.RESULT_CODE_HARDWARE_EXCLUDE;

                case REACTION_CANCEL:
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;


                // Closes the options dialog first so the input restart does not run under an open
                // modal page. Nothing is restarted when no document form is active.
                case REACTION_RESTART_INPUT:
                    if (doc != null)
                    {
                        doc.HideApplicationOptionsDlg();
                        doc.ReanimateInput();
                    }
                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                case REACTION_STORAGE_DEFAULT:
                case REACTION_RESTART_CAPTURE:
                case REACTION_AMB_RECONNECT:
                case REACTION_OK:
                    // These reactions need no action here; they return RESULT_CODE_OK, the same
                    // result as an empty reaction.
                    return CTRL.RESULT_CODE_OK;

                // 100 is a distinct result the external-application handling checks for.
                case REACTION_EXTAPPMAN_FORCECLOSE:
                    return 100;

                case REACTION_AMB_COMPLETE:
                    if (doc != null)
                    {
                        // AMB_END is looked up on the controller the same way as CREATEDOC.
                        // Without a form or command nothing runs, yet the operation is still
                        // ended.
                        Command cmd = doc.controller["AMB_END"];
                        if (cmd != null)
                            cmd.Execute();
                    }

                    return CTRL.RESULT_CODE_TERMINATE_OPERATION;

                // => COMM
                case REACTION_COMM_FIXSYSTEM:
                    // The numeric results 1 and 2 are read by the caller that offered these
                    // buttons. Delete, open-file and none share 2 with the electrode fix.
                    return 1;

                case REACTION_COMM_FIXELECTRODES:
                    return 2;

                // Both ask the caller to transfer data again rather than stop.
                case REACTION_AMB_READAGAIN:
                case REACTION_AMB_SWITCHRECAGAIN:
                    return CTRL.RESULT_CODE_TRANSFER_REQUIRED;

                case REACTION_DELETE:
                case REACTION_AMB_OPEN_FILE:
                case REACTION_NONE:
                    return 2;
            }

            // Reached after the break cases above and for any token with no case.
            return CTRL.RESULT_CODE_OK;
        }

        /// <summary>
        /// Returns the extension triples for ErrorCode, or null when none apply. A button is added
        /// only if the code suggests it, the caller permits it and the current UI state allows it.
        /// The set is named inapplicableExtentions, but it holds the buttons that get shown.
        /// </summary>
        private static string GetButtonExtentionText(EEG9ErrorCode ErrorCode, ExtentionButtons ExtentionButtonPermissions)
        {
            // Формирование расширений сообщения в панели приборов
            ExtentionButtons ExtentionButtons = ExtentionButtons.None;
            
            // File errors that can be recovered offer only the resurrect button and skip the
            // per-code switch.
            if (IsResurrectPossibleError(ErrorCode))
            {
                // Example: FILE_IOERROR_READ gets Ressurect alone, and it is shown only if the
                // permission mask includes Ressurect.
                ExtentionButtons |= ExtentionButtons.Ressurect;
            }
            else
            {
                switch (ErrorCode)
                {
                    // These three codes suggest only restarting input. For a device that is not
                    // the master, the main overload has already removed that permission, so no
                    // button results.
                    case EEG9ErrorCode.DEVICE_SCAN_NOT_PERFORMED:
                    case EEG9ErrorCode.CALIB_ROM_READ_FAIL:
                    case EEG9ErrorCode.CALIB_CHECKSUM_FAIL:
                        ExtentionButtons |= ExtentionButtons.ReanimateInput;
                        break;

                    case EEG9ErrorCode.DEVICE_ENUM_FAIL:
                    case EEG9ErrorCode.SWITCH_TO_RECORD_STATE_FAIL:
                        // Suggests only the ambulatory reconnect and open-file buttons, without
                        // the hardware page.
                        ExtentionButtons |= ExtentionButtons.AmbReconnect | ExtentionButtons.AmbOpenFile;
                        break;

                    case EEG9ErrorCode.DEVICE_DESC_FAIL:
                    case EEG9ErrorCode.DEVICE_AUTH_STORAGE_FAIL:
                    case EEG9ErrorCode.DEVICE_NOTHING_DETECTED:
                    case EEG9ErrorCode.NO_VALID_INPUTDEVICES:
                    case EEG9ErrorCode.AMB_READY_WHEN_RECORDING:
                        // NO_VALID_INPUTDEVICES is in this group, so these triples follow its
                        // direct hardware token in the text. When no dialog is shown, only the
                        // first triple's token runs.
                        ExtentionButtons |= ExtentionButtons.OpenHardware;
                        ExtentionButtons |= ExtentionButtons.AmbReconnect | ExtentionButtons.AmbOpenFile;
                        break;

                    case EEG9ErrorCode.DEVICE_AUTH_FAIL:
                        ExtentionButtons |= ExtentionButtons.OpenHardware;
                        ExtentionButtons |= ExtentionButtons.OpenLicense;
                        break;

                    case EEG9ErrorCode.DEVICE_OPEN_FAIL:
                        ExtentionButtons |= ExtentionButtons.ReanimateInput | ExtentionButtons.OpenHardware;
                        ExtentionButtons |= ExtentionButtons.AmbReconnect | ExtentionButtons.AmbOpenFile;
                        ExtentionButtons |= ExtentionButtons.ExcludePulse;
                        break;

                    case EEG9ErrorCode.DEVICE_VERSION_FAIL:
                    case EEG9ErrorCode.DEVICE_BUSY:
                    case EEG9ErrorCode.DEVICE_ADAPTER_FAIL:
                    case EEG9ErrorCode.DEVICE_POWER_WIRELESS_FAIL:
                    case EEG9ErrorCode.DEVICE_POWER_WIRED_FAIL:
                    case EEG9ErrorCode.DEVICE_POWER_USB_FAIL:
                    case EEG9ErrorCode.DEVICE_IDENTIFY_FAIL:
                    case EEG9ErrorCode.DEVICE_RECORD_START_FAIL:
                    case EEG9ErrorCode.DEVICE_SCAN_FAIL:
                    case EEG9ErrorCode.DEVICE_MEMORY_READ_FAIL:
                        // The same set as DEVICE_OPEN_FAIL. ExcludePulse here is only a suggestion
                        // and needs the permission that the device overload grants for pulse
                        // sensors.
                        ExtentionButtons |= ExtentionButtons.ReanimateInput | ExtentionButtons.OpenHardware;
                        ExtentionButtons |= ExtentionButtons.AmbReconnect | ExtentionButtons.AmbOpenFile;
                        ExtentionButtons |= ExtentionButtons.ExcludePulse;
                        break;

                    case EEG9ErrorCode.COMMON_BFBLICENSEWARNING:
                    case EEG9ErrorCode.IMPORT_RESTRICTED:
                    case EEG9ErrorCode.MEDIA_FEATURE_DISABLED:
                        // Only the license button is suggested, and it still depends on the wizard
                        // and focus checks below.
                        ExtentionButtons |= ExtentionButtons.OpenLicense;
                        break;

                    case EEG9ErrorCode.AMB_TOUCHES_VOLUME_BOUNDARIES:
                    case EEG9ErrorCode.AMB_NO_RECORDS_ON_DEVICE:
                    case EEG9ErrorCode.AMB_NO_RECORD_TO_READ:
                        ExtentionButtons |= ExtentionButtons.AmbReadAgain;
                        break;

                    case EEG9ErrorCode.WRONG_RECORD_DATA:
                    case EEG9ErrorCode.WRONG_RECORD_DURATION:
                        // Data and duration failures suggest restarting input and the hardware
                        // page, but no ambulatory buttons.
                        ExtentionButtons |= ExtentionButtons.ReanimateInput | ExtentionButtons.OpenHardware;
                        break;

                    case EEG9ErrorCode.NO_REFERENT_ANY:
                    case EEG9ErrorCode.NO_REFERENT_MATCH:
                        ExtentionButtons |= ExtentionButtons.OpenInputSettings;               
                        // The default-referent button is suggested only in test mode.
                        if(Program.TestModeEnabled)
                            ExtentionButtons |= ExtentionButtons.SetDefaultReferent;
                        break;

                    case EEG9ErrorCode.INPUT_COUNT_INVALID:
                    case EEG9ErrorCode.INPUT_MASTER_INVALID:
                        // CreateNew is suggested only here and is then filtered by the stand-alone
                        // check below.
                        ExtentionButtons |= ExtentionButtons.OpenHardware | ExtentionButtons.CreateNew;
                        break;

                    case EEG9ErrorCode.MEDIA_CONNECT_ERROR:
                        // The only code that suggests restarting capture.
                        ExtentionButtons |= ExtentionButtons.ReanimateCapture;
                        break;
                }
            }

            // With no suggestion there is no extension text, and ProcessError leaves the message
            // unpadded.
            if (ExtentionButtons == ExtentionButtons.None)
            {
                return null;
            }

            ExtentionButtons inapplicableExtentions = ExtentionButtons.None;
            StringBuilder sb;

            // Create-new is offered only when an active document form exists and runs stand-alone.
            // A form without an external-app manager counts as stand-alone.
            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.CreateNew) > 0)
            {
                // Without an active form, CreateNew stays out of the set even when it is
                // permitted.
                var appForm = Program.FormManager.ActiveDocumentForm;
                if (appForm != null)
                {
                    var extMode = ExternalApplicationMode.Stand_Alone;

                    if (appForm.ExternalAppManager != null)
                        extMode = appForm.ExternalAppManager.Mode;

                    // Any mode other than Stand_Alone drops the button.
                    if (extMode == ExternalApplicationMode.Stand_Alone)
                        inapplicableExtentions |= ExtentionButtons.CreateNew;
                }
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.OpenHardware) > 0
                 || (ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.OpenLicense) > 0
                 || (ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.OpenInputSettings) > 0)
            {
                // Права на открытие вкладки "Опции" есть
                bool BrowsingPermitted = !Program.IsWizardActive();
                if (BrowsingPermitted)
                {
                    var appForm = Program.FormManager.ActiveDocumentForm;
                    if (appForm != null)
                    {
                        BrowsingPermitted = appForm.CanFocus; // если визард активен то CanFocus == false
                        bool HardwareOptionsPermitted = true;
                        // Only an EEGWindow with a bound Session can block the hardware-related
                        // buttons. Any other window leaves HardwareOptionsPermitted true.
                        var documentWindow = appForm.GetActiveDocumentWindow(false) as EEGWindow;
                        if (documentWindow != null)
                        {
                            var Session = documentWindow.GetBoundSession() as Ralvidor.ObsaNor.Session;
                            if (Session != null)
                            {
                                // Hardware, input and default-referent buttons are hidden during
                                // biofeedback or ambulatory sessions. The license button is still
                                // offered because it does not depend on this flag.
                                if (Session.Parameters.ExamMode.IsBiofeedback() ||
                                    Session.Parameters.ExamMode.IsAmbulant())
                                {
                                    HardwareOptionsPermitted = false;
                                }
                            }
                        }

                        // Example: in an ambulatory session with browsing permitted, a code that
                        // suggests OpenHardware and OpenLicense shows only the license button.
                        if (BrowsingPermitted)
                        {
                            if (HardwareOptionsPermitted)
                            {
                                if ((ExtentionButtons & ExtentionButtonPermissions &
                                     ExtentionButtons.OpenHardware) > 0)
                                {
                                    inapplicableExtentions |= ExtentionButtons.OpenHardware;
                                }
                                if ((ExtentionButtons & ExtentionButtonPermissions &
                                     ExtentionButtons.OpenInputSettings) > 0)
                                {
                                    inapplicableExtentions |= ExtentionButtons.OpenInputSettings;
                                }

                                // задание референта по умолчанию
                                if ((ExtentionButtons & ExtentionButtonPermissions &
                                     ExtentionButtons.SetDefaultReferent) > 0)
                                {
                                    inapplicableExtentions |= ExtentionButtons.SetDefaultReferent;
                                }
                            }

                            // редактировать текущую лицензию
                            if ((ExtentionButtons & ExtentionButtonPermissions &
                                 ExtentionButtons.OpenLicense) > 0)
                            {
                                inapplicableExtentions |= ExtentionButtons.OpenLicense;
                            }
                        }
                    }
                }
            }

            // These buttons need no UI-state check; being suggested and permitted is enough.
            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.ExcludePulse) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.ExcludePulse;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.Ressurect) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.Ressurect;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.ReanimateCapture) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.ReanimateCapture;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.ReanimateInput) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.ReanimateInput;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.AmbReconnect) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.AmbReconnect;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.AmbOpenFile) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.AmbOpenFile;
            }

            if ((ExtentionButtons & ExtentionButtonPermissions & ExtentionButtons.AmbReadAgain) > 0)
            {
                inapplicableExtentions |= ExtentionButtons.AmbReadAgain;
            }


            // Suggested buttons that are not permitted, or that UI state blocks, also end here
            // with null.
            if (inapplicableExtentions == ExtentionButtons.None)
            {
                return null;
            }

            // The order of appending sets the order of the buttons in the dialog.
            sb = new StringBuilder();
            // The order is create-new, hardware, license, input, default referent, resurrect,
            // exclude, capture, input restart, reconnect, open file and read again. The first
            // triple therefore depends on which buttons survive.
            if ((inapplicableExtentions & ExtentionButtons.CreateNew) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_CreateNew);
            }
            if ((inapplicableExtentions & ExtentionButtons.OpenHardware) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_OpenHardware);
            }
            if ((inapplicableExtentions & ExtentionButtons.OpenLicense) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_OpenLicenseOptions);
            }
            if ((inapplicableExtentions & ExtentionButtons.OpenInputSettings) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_OpenInputOptions);
            }
            
            if ((inapplicableExtentions & ExtentionButtons.SetDefaultReferent) > 0)
            {
                // The inline triple starts with '|', the form that the padding in ProcessError
                // expects for every appended triple.
                if (Config.Data.IsCyrillicLanguage)
                    sb.Append("|По умолчанию|Автоматически выбирает референт по умолчанию|" + ErrorManager.REACTION_DEFAULT_REFERENT);
                else sb.Append("|Set default|Automatically selects default referent|" + ErrorManager.REACTION_DEFAULT_REFERENT);
            }
            if ((inapplicableExtentions & ExtentionButtons.Ressurect) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_Ressurect);
            }
            if ((inapplicableExtentions & ExtentionButtons.ExcludePulse) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_ExcludeDevice);
            }

            if ((inapplicableExtentions & ExtentionButtons.ReanimateCapture) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_ReanimateCapture);
            }

            if ((inapplicableExtentions & ExtentionButtons.ReanimateInput) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_ReanimateInput);
            }

            if ((inapplicableExtentions & ExtentionButtons.AmbReconnect) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_Amb_Reconnect);
            }

            if ((inapplicableExtentions & ExtentionButtons.AmbOpenFile) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_Amb_OpenFile);
            }

            if ((inapplicableExtentions & ExtentionButtons.AmbReadAgain) > 0)
            {
                sb.Append(Strings.ErrorMsg_Extention_Amb_ReadAgain);
            }

            return sb.ToString();
        }

        /// <summary>
        /// File errors for which the resurrect button is offered. Returning true skips every other
        /// extension for that code.
        /// </summary>
        public static bool IsResurrectPossibleError(EEG9ErrorCode Code)
        {
            switch (Code)
            {
                case EEG9ErrorCode.FILE_SIGN_INVALID:
                case EEG9ErrorCode.FILE_VERSION_INVALIDOLD:
                case EEG9ErrorCode.FILE_VERSION_INVALIDNEW:
                case EEG9ErrorCode.FILE_BLOCK_INVALID_ZERO:
                case EEG9ErrorCode.FILE_NO_SESSION:
                case EEG9ErrorCode.FILE_PKG_CORRUPTED:
                case EEG9ErrorCode.FILE_PKG_READROOT:
                case EEG9ErrorCode.FILE_PKG_WRITEROOT:
                case EEG9ErrorCode.FILE_NAME_INVALID:
                case EEG9ErrorCode.FILE_IOERROR_READ:
                case EEG9ErrorCode.FILE_IOERROR_WRITE:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the user pick a calibration file and copies it into the active configuration folder
        /// under its own name, overwriting any existing file. A copy failure is logged. Cancel or a
        /// copy failure sets ResultAction to "CalCancel", which the caller reads; no
        /// PostProcessError case matches it.
        /// </summary>
        public static void ProcessCalibrationError(int Mode)
        {
            // The using block disposes the dialog after its path text has been read.
            using (FindCalibrationFileDlg dlg = new FindCalibrationFileDlg(Mode))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Создание и запись требуемоего файла калибровок
                    try
                    {
                        // название выбранного файла
                        var SourcePath = dlg.textBoxPath.Text;
                        // A path that no longer exists copies nothing and leaves ResultAction
                        // unchanged, the same as a successful copy.
                        if (File.Exists(SourcePath))
                        {
                            string DPath = CommonProc.IncludeSeparator(PathParameters.ActiveConfigurationParametersPath)
                                                    + Path.GetFileName(SourcePath);
                            File.Copy(SourcePath, DPath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The full exception text, stack trace included, goes to the log. The user
                        // sees no message from this method.
                        logger.Error(ex.ToString());
                        MBox.ResultAction = "CalCancel";
                    }
                }
                else
                {
                    MBox.ResultAction = "CalCancel";
                }
            }
        }

        /// <summary>
        /// Replaces '|' so caller text stays inside its own field. Null or empty input returns
        /// null, which String.Format shows as empty.
        /// </summary>
        private static string ValidateCharacters(string message)
        {
            // Empty input also maps to null, so "" and null behave the same in the templates.
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }

            // Example: "a|b" becomes "a b"; the length stays the same, and no other character is
            // touched.
            return message.Replace('|', ' ');
        }
    }
}
