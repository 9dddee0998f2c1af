namespace Lidgren.Network
{
	/// <summary>
	/// Status of UPnP facility
	/// </summary>
	public enum UPnPStatus
	{
		/// <summary>
		/// UPnP facility is currently initializing
		/// </summary>
		Discovering,

		/// <summary>
		/// UPnP is not available on this network
		/// </summary>
		NotAvailable,

		/// <summary>
		/// UPnP is available and ready for use
		/// </summary>
		Available
	}
}
