// Stand-in for Lidgren.Network's enums: the values the callers use.
namespace Lidgren.Network
{
    public enum NetIncomingMessageType
    {
        StatusChanged,
        Data,
        VerboseDebugMessage,
        DebugMessage,
        WarningMessage,
        ErrorMessage,
    }

    public enum NetConnectionStatus : byte
    {
        None,
        Connected,
        Disconnected,
    }

    /// <summary>
    /// Kept for the callers; on this stand-in every message goes out as one datagram.
    /// </summary>
    public enum NetDeliveryMethod
    {
        UnreliableSequenced,
        ReliableOrdered,
    }
}
