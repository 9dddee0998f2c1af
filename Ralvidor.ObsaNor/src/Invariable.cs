using System.Xml.Serialization;

using Ralvidor.CommonData;


namespace Ralvidor.ObsaNor
{
    public enum ApplicationDescriptionCompareResult : uint
    {
        Coincide = 0x0000,
        /// <summary>
        /// Values are distinct bit patterns, not an order; compare for equality.
        /// </summary>
        Newer = 0x1111,
        Older = 0x2222,
        Alien = 0x10000,
        Unknown = 0xFFFFFFFF
    }

    public enum DataReloadMode
    {
        Checked,
        Disabled,
        Forced,
        /// <summary>Reload even when the data is held already.</summary>
        NoMatterWhat = 4,
        /// <summary>Read what the memory holds (just processed), loading only what it lacks.</summary>
        ForceFromMemory = 8
    }

    public enum AutoSaveTimerMode
    {
        Off,
        Browse, 
        Input 
    }


    public enum DataSourceProcessMode : uint
    {
        Unknown = 0,
        Transcode = 1,
        Transfer = 2,
        Idle = 3
    }


    public enum AuthorizationFlags
    {
        PasswordRequired        = 0x0001,

        LockWrite               = 0x0010,
        LockInput               = 0x0020,
        UnlockWrite             = 0x0100,
        UnlockInput             = 0x0200,
        SystemLockWrite         = 0x10000,
        SystemLockInput         = 0x20000,

        /// <summary>
        /// Mask covers the low 16 bits, so it leaves out the two SystemLock flags.
        /// </summary>
        Mask                    = 0xFFFF,
    }

    public enum DataEventSupportFlags : ushort
    {
        None = 0x00,
        UserButtons12 = 0x01, UserButtons34 = 0x02, UserButtonsHigh = 0x08,
        EventVideoAudio = 0x10, EventExternalSync = 0x20,
        Stimulation = 0x80,
        /// <summary>The tracker's user events 5-8, which come as the high user buttons.</summary>
        TrackerEvents = UserButtonsHigh,
        /// <summary>
        /// All = 0xBB, the union of every flag above; bits 0x04 and 0x40 are not used.
        /// </summary>
        All = 0xBB,
        // Event kinds the data-event trend follows, above the low byte.
        Pulse = 0x100, Movement = 0x200, Presentation = 0x400,
        Photostimulation = 0x800, Remarks = 0x1000, Requests = 0x2000,
    }
}
