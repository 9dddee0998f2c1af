namespace Ralvidor.EEG9
{
	/// <summary>
	/// The answer a module gives to another module's message. Zero is neither, so a message that
	/// was never delivered reads as no answer.
	/// </summary>
	public enum ApplicationModuleResult
	{
		ResultError = -1,
		ResultOK = 1
	}
}
