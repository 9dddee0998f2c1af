using System;

namespace TaldaNor.Common.Errors {
    /// <summary>
    /// Raises the program's errors and reads their codes back.
    /// </summary>
    public static class ErrorManager {
        public static void RaiseException(ErrorCode errorCode) {
            throw new AppException(errorCode);
        }

        public static void RaiseException(ErrorCode errorCode, string message) {
            throw new AppException(errorCode, message);
        }

        /// <summary>
        /// The code of an AppException; Null for any other exception.
        /// </summary>
        public static uint GetExceptionCode(Exception exception) {
            AppException appException = exception as AppException;
            return (uint)(appException != null ? appException.Code : ErrorCode.Null);
        }
    }
}
