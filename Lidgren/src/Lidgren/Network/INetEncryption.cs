using NetBuffer = Lidgren.Network.NetBuffer;
namespace Lidgren.Network
{
	/// <summary>
	/// Interface for encryption routines
	/// </summary>
	public interface INetEncryption
	{
		/// <summary>
		/// Encrypt a message
		/// </summary>
		bool Encrypt(NetOutgoingMessage msg);

		/// <summary>
		/// Decrypt a message
		/// </summary>
		bool Decrypt(NetIncomingMessage msg);
	}
}
