/*
 * Numbers error outcomes as unsigned codes whose top hex digit picks the group: 1 common, 2
 * document server, 3 application; zero means success and all bits set mean Null.
 */
using System.Xml.Serialization;

namespace TaldaNor.Common.Errors {
    /// <summary>
    /// Each group starts at its _Mask value and later members count up from it, so
    /// DocumentServer_FileOpenError is 0x20000002. Add new codes at a group's end to keep existing
    /// values.
    /// </summary>
    public enum ErrorCode : uint {

        /// <summary>
        /// XmlIgnore keeps this alias out of XML serialization, so the value 0 is written under the
        /// name OK.
        /// </summary>
        [XmlIgnore] Success = OK,

        OK = 0,

        /// <summary>
        /// No members follow, so this group holds only its mask.
        /// </summary>
        Common_Mask = 0x10000000,

        DocumentServer_Mask = 0x20000000,
        DocumentServer_OperationNotSupported,
        DocumentServer_FileOpenError,
        DocumentServer_FileNotFound,
        DocumentServer_UnknownError,
        DocumentServer_ExecuteInDefaultApplicationError,
        DocumentServer_FileIsTooBig,
        DocumentServer_CurrentUserCanNotWorkWithConclusion,
        DocumentServer_RpcECallRejected,

        Application_Mask = 0x30000000,
        Application_DatabaseUpdateCanceled,
        Application_DatabaseUpdateFailed,
        Application_DatabaseCreateFailed,
        Application_DatabaseUpdateFatal,
        Application_LogonAttemptsAmountedToLimit,
        Application_Exiting,
        Application_UnrecognizedDatabaseFormat,
        Application_DatabaseCompabilityError,
        Application_DatabaseUnknownError,
        Application_DatabaseStartUpError,
        /// <summary>
        /// Counting on from Application_Mask, this is 0x3000000B and ErrorGettingUpdater is
        /// 0x3000000C.
        /// </summary>
        TableCreaingException,
        ErrorGettingUpdater,

        Null = 0xFFFFFFFF,
        /// <summary>
        /// These aliases reuse earlier values, so converting such a value to text may give either
        /// name.
        /// </summary>
        TooMuchLogonAttempts = Application_LogonAttemptsAmountedToLimit,
        UserCancelledException = Application_DatabaseUpdateCanceled,
        DatabaseUpdatingException = Application_DatabaseUpdateFailed,
        BaseCreationException = Application_DatabaseCreateFailed,
        BaseExtractException = Application_UnrecognizedDatabaseFormat,
        OtherBaseExtractException = Application_DatabaseUnknownError,
        YouDontHavePermittionForConclusion = DocumentServer_CurrentUserCanNotWorkWithConclusion,
    }
}
