namespace Ralvidor.Essentials {
	/// <summary>
	/// Free is 9, so it sits outside the 0 to 3 range of the other values.
	/// </summary>
	public enum GenericAlign { None = 0, Left = 1, Right = 2, Special = 3, Free = 9 };

}
