namespace Ralvidor.EEG9
{
	/// <summary>
	/// The codes a reaction to an error gives back: stop (as a cancelled dialog, zero), go on (as
	/// DialogResult.OK), leave the device out, or read the data again.
	/// </summary>
	public static class CTRL
	{
		public const int RESULT_CODE_TERMINATE_OPERATION = 0;
		public const int RESULT_CODE_OK = 1;
		public const int RESULT_CODE_HARDWARE_EXCLUDE = 3;
		public const int RESULT_CODE_TRANSFER_REQUIRED = 4;
	}
}
