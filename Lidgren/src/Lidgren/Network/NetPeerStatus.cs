#pragma warning disable 1591


namespace Lidgren.Network
{
	/// <summary>
	/// Connection status
	/// </summary>
	public enum NetPeerStatus
	{
		NotRunning = 0,
		Starting,
		Running,
		ShutdownRequested,
	}
}
