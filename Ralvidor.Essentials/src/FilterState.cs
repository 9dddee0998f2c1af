namespace Ralvidor.Essentials {
	/// <summary>
	/// Frustrated is zero, so a default-initialized state reads as frustrated.
	/// </summary>
	public enum FilterState { Frustrated, Adapted,

		// names other parts use
		FS_Prepared = 2,
		Normal = 3,
		Ready = 4,
		Work = 5,
	};
}
