namespace Ralvidor.Essentials {
	/// <summary>
	/// Backed by a byte; Windows is 99.
	/// </summary>
	public enum VendorID : byte { Unknown = 0, Ralvidor = 1, BrainMaster = 2, MKS = 3, Goodwin = 4, Elratro = 5, Farmed = 6, Shimmer = 7, Calibri = 8, RalvidorRD = 9, Windows = 99 };

}
