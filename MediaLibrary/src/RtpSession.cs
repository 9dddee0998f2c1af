/*
 * Defines the RTP session contract: setup with arguments, then start, pause, stop and close. It
 * also defines the error, event and state values that a session reports through ErrorCode and
 * State.
 */
using System.Net.Sockets;

namespace MediaLibrary
{
    enum RtpError : uint
    {
        None = 0,
        ReceiveTimeout = 0x1,
        SocketError = 0x2,
        SessionAborted = 0x4,
        ConnectionRefused = 0x8,
        UnstableNetwork = 0xA
    }

    enum RtpEventCode : uint
    {
        None = 0,
        StateChanged = 0x1,
        ErrorOccurred = 0x2,
        SenderReport = 0x3,
        SenderGoodbye = 0x4,
        InvalidPacket = 0x5,
        OutOfSequencePacket = 0x6
    }

    enum RtpState
    {
        /// <summary>
        /// The later members take the implicit values 1 to 6 in declaration order, so reordering
        /// them changes their numbers.
        /// </summary>
        None = 0,
        Ready,
        Running,
        Paused,
        Closing,
        Closed,
        Faulted
    }

    /// <summary>
    /// The out modifier makes the interface covariant, so a session typed with a derived context
    /// can be used where one typed with MediaContext is expected.
    /// </summary>
    interface IRtpSession<out TContext> : MediaLibraryContracts.IMediaPacketSource<TContext>
        where TContext : MediaLibraryContracts.MediaContext
    {
        IRtspSession RtspSession { get; }

        void Setup(RtpSessionArgs args);
        void Start(string StartInfo);
        void Pause();
        void Stop();
        void Close();

        RtpError ErrorCode { get; }
        RtpState State { get; }
    }
}
