namespace Ralvidor.Essentials.Audio {
	/// <summary>
	/// None is -1; Delta is 6 and Wave is 9.
	/// </summary>
	public enum ImpulseType { None = -1, Silence = 0, Sin, Square, Triangle, Saw, Delta = 6, Wave = 9,
		BGSound = 10,

		// names other parts use
		Unknown = Silence,
		Gausse = 11,
		Metandr_Impulse = 12,
		Sinus = 13,
		Test_Step = 14,
		Wav = 15,
		// the shapes under the names the sound page offers them by
		Metandr_Sine = Sin,
		Metandr_Rectangle = Square,
		Metandr_Triangle = Triangle,
		Metandr_Saw = Saw,
	};

}
