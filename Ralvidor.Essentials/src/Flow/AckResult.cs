namespace Ralvidor.Essentials.Flow {
	/// <summary>
	/// Результат выполнения
	/// </summary>
	public enum AckResult { OK = 0, FAIL = 1 }

}
