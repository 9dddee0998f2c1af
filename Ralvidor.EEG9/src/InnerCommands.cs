/*
 * Names of the commands the workstation sends to the external program. Because they are const
 * strings, their values are compiled into every caller that uses them.
 */
namespace Ralvidor.EEG9
{
	/// <summary>The commands the workstation sends to the external program that started it.</summary>
	public static class InnerCommands
	{
		public const string ShowExternalAppWindow = "ShowExternalAppWindow";
		public const string SendFileOpened = "SendFileOpened";
		public const string SendFileClosed = "SendFileClosed";
		public const string OpenConclusion = "OpenConclusion";
		public const string InsertIntoConclusion = "InsertIntoConclusion";
		public const string SendMessage = "SendMessage";
		public const string UploadData = "UploadData";
		public const string SendData = "SendData";
		public const string UploadContent = "UploadContent";
	}
}
