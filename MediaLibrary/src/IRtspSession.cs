/*
 * Defines the RTSP session contract with its id, host, URL and an event-raising hook, along with
 * the flag set of RTSP methods, the session states and the event codes.
 */
using System;
using System.Net.Sockets;

namespace MediaLibrary {
    interface ISocketOwner {
        void HandleEvent(object Event);
    }

    /// <summary>
    /// Each method takes one bit, so methods combine with bitwise OR: Describe | Setup gives 0x6,
    /// and All (0xFF) sets all eight bits.
    /// </summary>
    [Flags]
    enum RtspOptions {
        None = 0x0,
        Options = 0x1,
        Describe = 0x2,
        Setup = 0x4,
        Play = 0x8,
        Pause = 0x10,
        GetParameter = 0x20,
        SetParameter = 0x40,
        Teardown = 0x80,
        All = 0xFF
    }

    enum RtspState {
        /// <summary>
        /// Init is an alias of None, so both equal 0 and compare equal.
        /// </summary>
        Init = None,
        None = 0,
        Ready = 1,
        Playing = 2,
        Paused = 3,
        Closed = 4,
        Faulted = 5
    };

    enum RtspEventCode : int {
        None = 0,
        SRReceived = 0x1,
        StateChanged = 0x2
    }

    interface IRtspSession {
        string Id { get; }
        string Hostname { get; }
        string Url { get; }

        void RaiseEvent(RtpEvent Event, bool Force);
    }
}
