namespace Ralvidor.EEG9
{
	/// <summary>
	/// The text a side block of a printed EEG page holds.
	/// </summary>
	public enum SideTextType
	{
		None = 0,
		PatientData,
		InstitutionInsulated,
		SessionData,
		SessionParameters
	}
}
