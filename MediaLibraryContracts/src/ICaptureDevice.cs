/*
 * Describes a capture device that connects, is set up, plays, records, pauses and stops, and
 * reports status changes, errors and device events through callbacks. Connection state and
 * readiness are exposed as flags, alongside the device's media sources, capability values and an
 * error code.
 */
using System;

namespace MediaLibraryContracts
{
    public interface ICaptureDevice : IMediaFactoryItem
    {
        event Action<ICaptureDevice, object[]> StatusChanged;
        event Action<ICaptureDevice, object[]> ErrorOccurred;

        string DisplayName { get; }
        bool IsConnected { get; }
        bool IsReadyToPlay { get; }
        bool IsStreaming { get; }
        bool IsCapture { get; }
        IMediaSourceEx<MediaContext>[] MediaSources { get; }

        /// <summary>
        /// Connect, Setup and Play take untyped parameter arrays, so what they accept depends on
        /// the implementation.
        /// </summary>
        bool Connect(params object[] parameters);
        bool Setup(params object[] parameters);
        bool Disconnect();
        /// <summary>
        /// Free-form command entry; parameters default to null when omitted.
        /// </summary>
        object ExecuteCommand(string command, object[] parameters = null);
        object[] GetMediaProfiles();
        bool Play(params object[] Parameters);
        bool Record(string FileName, int DelayMilliseconds);
        bool Pause();
        bool Stop();
        DeviceCapabilities Capabilities { get; }
        int ErrorCode { get; }

        event Action<object, CaptureDeviceEvent> EventOccurred;
    }
}
