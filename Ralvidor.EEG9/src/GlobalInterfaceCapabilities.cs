namespace Ralvidor.EEG9
{
	/// <summary>What a document form is busy with: biofeedback, a running training, a calibration.</summary>
	[System.Flags]
	public enum GlobalInterfaceCapabilities
	{
		None = 0,
		BiofeedbackMode = 0x1,
		PlayNow = 0x2,
		RestoreCurrentTest = 0x4,
	}
}
