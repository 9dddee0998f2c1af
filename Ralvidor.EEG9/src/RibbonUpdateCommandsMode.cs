namespace Ralvidor.EEG9
{
	/// <summary>Which command set a document window takes: the EEG window's, the processing window's, or both.</summary>
	[System.Flags]
	public enum RibbonUpdateCommandsMode
	{
		None = 0,
		EEGWindow = 0x1,
		ProcessingWindow = 0x2,
	}
}
