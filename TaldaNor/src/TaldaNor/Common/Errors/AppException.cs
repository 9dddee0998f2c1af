using System;

namespace TaldaNor.Common.Errors {
    /// <summary>
    /// An error of the program, with its code.
    /// </summary>
    public class AppException : Exception {
        public ErrorCode Code { get; private set; }

        public AppException(ErrorCode errorCode) : this(errorCode, errorCode.ToString()) {
        }

        public AppException(ErrorCode errorCode, string message) : base(message) {
            Code = errorCode;
        }
    }
}
