namespace Ralvidor.Essentials.Audio {
	/// <summary>
	/// None is -1; Delta is 6 and Wave is 9.
	/// </summary>
	public enum ImpulseType { None = -1, Silence = 0, Sin, Square, Triangle, Saw, Delta = 6, Wave = 9 };

}
