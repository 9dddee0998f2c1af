/*
 * Declares a source that raises an event for each received frame and exposes its media context,
 * plus byte-backed enums for RTCP packet types and source description item types.
 */
using System;
using MediaLibraryContracts;

namespace MediaLibrary
{
    public interface IMediaSource
    {
        event EventHandler<__AVFrameEventArgs> FrameReceived;

        MediaContext Info { get; }
    }
    public enum RtcpPacketType : byte
    {
        /// <summary>
        /// Backed by byte, so a one-byte packet type value can be cast straight to this enum.
        /// </summary>
        SenderReport = 200,
        ReceiverReport = 201,
        SourceDescription = 202,
        Goodbye = 203,
        ApplicationDefined = 204
    };
    public enum RtcpSourceDescriptionType : byte
    {
        CName = 1,
        Name = 2,
        Email = 3,
        Phone = 4,
        LOC = 5,
        TOOL = 6,
        Note = 7,
        PRIV = 8
    };
}
