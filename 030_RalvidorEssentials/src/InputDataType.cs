namespace Ralvidor.Essentials {
	/// <summary>
	/// DataSignal is zero and the default.
	/// </summary>
	public enum InputDataType { DataSignal, ImpedanceSignal };

}
