namespace Ralvidor.Essentials
{
	public static class VendorIDExtentions
	{
		/// <summary>
		/// Both Ralvidor vendor IDs count as the same family.
		/// </summary>
		public static bool IsRalvidor(this VendorID vendor)
		{
			return (vendor == VendorID.Ralvidor || vendor == VendorID.RalvidorRD);
		}
	}
}
