using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Event bits of the event channel. The device's raw event word carries the user buttons in
    /// 0x0F0F0000 and the marker, flash, video and sync inputs (MK1 .. EvEnternalSync); the
    /// event channel carries the decoded bits (UserButton1 .. EventEnternalSync).
    /// </summary>
    [Flags]
    public enum DataEvent : uint
    {
        None = 0,

        // decoded bits of the event channel
        PhotoStim = 1 << 0,
        UserButton1 = 1 << 1,
        UserButton2 = 1 << 2,
        UserButton3 = 1 << 3,
        UserButton4 = 1 << 4,
        EventVideo = 1 << 7,
        EventAudio = 1 << 14,
        EventEnternalSync = 1 << 15,
        UserButton5 = 1 << 20,
        UserButton6 = 1 << 21,
        UserButton7 = 1 << 22,
        UserButton8 = 1 << 23,

        // raw inputs of the device's event word
        EvEnternalSync = 0x00100000,
        MK1 = 0x10000000,
        MK2 = 0x20000000,
        EvFlash = 0x40000000,
        EvVideo = 0x80000000,
    }
}
