namespace Ralvidor.Essentials.Audio {
	/// <summary>
	/// AdjustLeft is zero and the default.
	/// </summary>
	public enum ValidateSlopeNodesMode { AdjustLeft, AdjustRight, AdjustBoth,

		// names other parts use
		Decrease = 3,
		Increase = 4,
	};

}
