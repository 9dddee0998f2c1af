namespace Ralvidor.MSOInterop
{
	/// <summary>
	/// Codes carried by MSWordInteropException.ErrorCode; MSWordInteropService.MSWORD_* name the
	/// same values for the callers.
	/// </summary>
	public enum MSWordErrorCode : uint
	{
		UnknownError = 0,
		FileOpenError = 1,
		FileSaveError = 2,
		SaveAsConvertedFileError = 3,
		FileReadOnly = 4,
		FileIsTooBig = 5,
		MergeDocumentNotFound = 6,
		MergeDocumentEmpty = 7,
		ApplicationNotFound = 8,
		OperationNotSupported = 9,
		ExecuteInDefaultApplicationError = 10,
		RpcECallRejected = 11,
	}
}
