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

        // names other parts use
        Default = None,
        AcceptedAsInvalid = 32,
        AckMissed = 64,
        AckReady = 256,
        AckSet = 512,
        AfterRaceSpike = 1024,
        AnyAudioStimEvent = 2048,
        AnyUserEvent = 4096,
        AnyVideoAudioEvent = 8192,
        AudioStimLeft = 0x10000,
        AudioStimMask = 0x20000,
        AudioStimRight = 0x40000,
        BeforeRaceSpike = 0x80000,
        CPTsignal = 0x1000000,
        Cardiographic = 0x2000000,
        DriverSync1 = 0x4000000,
        EventSignal1 = 0x8000000,
        EventSignal2 = 0x80000001,
        EventSyncGroup = 0x80000002,
        Everything = 0x80000003,
        Foto1 = 0x80000004,
        Foto2 = 0x80000005,
        Foto3 = 0x80000006,
        Foto4 = 0x80000007,
        IMPEDANS = 0x80000008,
        In_motion = 0x80000009,
        InputEnd = 0x8000000A,
        InputMaintenanceModulePowerBad = 0x8000000B,
        KeyBoardButton = 0x8000000C,
        KeyBoardKnock = 0x8000000D,
        Marking = 0x8000000E,
        Mars = 0x8000000F,
        Motionless = 0x80000010,
        Myographic = 0x80000011,
        Ocular = 0x80000012,
        Pause = 0x80000013,
        Presentation_this = 0x80000014,
        Presentation_total = 0x80000015,
        Pulse_heart = 0x80000016,
        Pulse_noise = 0x80000017,
        REMARK = 0x80000018,
        RecordingSession = 0x80000019,
        Request_BG_EEG = 0x8000001A,
        Request_print = 0x8000001B,
        Respiratory = 0x8000001C,
        Sound1 = 0x8000001D,
        Sound2 = 0x8000001E,
        Sound3 = 0x8000001F,
        Sound4 = 0x80000020,
        StimOfGate = 0x80000021,
        StimOnGate = 0x80000022,
        StimSingle = 0x80000023,
        StimVocal = 0x80000024,
        Stimulation = 0x80000025,
        Stimulus = 0x80000026,
        Trigger = 0x80000027,
        UserEvent0 = 0x80000028,
        UserEvent1 = 0x80000029,
        UserEvent2 = 0x8000002A,
        UserEvent3 = 0x8000002B,
        UserEvent4 = 0x8000002C,
        UserEvent5 = 0x8000002D,
        User_file_1 = 0x8000002E,
        User_file_2 = 0x8000002F,
        WaterMark = 0x80000030,
    }
}
