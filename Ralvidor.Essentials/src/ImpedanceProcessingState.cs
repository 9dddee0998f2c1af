namespace Ralvidor.Essentials {
	/// <summary>
	/// Состояния отослеживания импеданса
	/// </summary>
	public enum ImpedanceProcessingState { Unknown = -1, On = 1, Off = 2, Ignored = 3 };

}
