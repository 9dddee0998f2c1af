namespace Lidgren.Network
{
	/// <summary>
	/// The result of sending a message
	///
	/// </summary>
	/// <seealso cref="NetPeer.SendMessage(NetOutgoingMessage, NetConnection, NetDeliveryMethod)"/>
	public enum NetSendResult
	{
		/// <summary>
		/// Failed to send as no connection was established
		/// </summary>
		FailedNotConnected,
		/// <summary>
		/// Message was sent
		/// </summary>
		Sent,
		/// <summary>
		/// Message enqueued ok to be sent when possible; connection exists
		/// </summary>
		Queued,
		/// <summary>
		/// Message dropped; could not write message
		/// </summary>
		Dropped,
	}
}
