namespace Ralvidor.EEG9
{
	/// <summary>One row of a session's information table: its field, title and value.</summary>
	public class SessionInfoField
	{
		public SessionInfoField(SessionInfoFieldID ID)
		{
			this.ID = ID;
		}

		public SessionInfoFieldID ID { get; private set; }

		public string Name { get; set; }

		public string Value { get; set; }
	}
}
