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

        // names other parts use: bit groups first, then the kinds of recorded events, numbered in
        // bits 16-19 and 24-27 so that they never carry a bit of the event channel
        Default = None,
        AnyAudioStimEvent = AudioStimMask,
        AnyUserEvent = UserButton1 | UserButton2 | UserButton3 | UserButton4 | UserButton5 | UserButton6 | UserButton7 | UserButton8,
        AnyVideoAudioEvent = EventVideo | AudioStimMask,
        AudioStimLeft = 1 << 5,
        AudioStimMask = AudioStimLeft | AudioStimRight | EventAudio,
        AudioStimRight = 1 << 6,
        DriverSync1 = 1 << 9,
        EventSignal1 = 1 << 10,
        EventSignal2 = 1 << 11,
        EventSyncGroup = EventEnternalSync | DriverSync1,
        Everything = 0xFFFFFFFF,
        Marking = 1 << 8,
        /// <summary>A recorded sample: the bit the assembly line stamps on the event channel while it records (0x2000 while it does not).</summary>
        RecordingSession = 1 << 12,
        AcceptedAsInvalid = 0x00010000,
        AckMissed = 0x00020000,
        AckReady = 0x00030000,
        AckSet = 0x00040000,
        AfterRaceSpike = 0x00050000,
        BeforeRaceSpike = 0x00060000,
        CPTsignal = 0x00070000,
        Cardiographic = 0x00080000,
        Foto1 = 0x00090000,
        Foto2 = 0x000A0000,
        Foto3 = 0x000B0000,
        Foto4 = 0x000C0000,
        IMPEDANS = 0x000D0000,
        In_motion = 0x000E0000,
        InputEnd = 0x000F0000,
        InputMaintenanceModulePowerBad = 0x01000000,
        KeyBoardButton = 0x01010000,
        KeyBoardKnock = 0x01020000,
        Mars = 0x01030000,
        Motionless = 0x01040000,
        Myographic = 0x01050000,
        Ocular = 0x01060000,
        Pause = 0x01070000,
        Presentation_this = 0x01080000,
        Presentation_total = 0x01090000,
        Pulse_heart = 0x010A0000,
        Pulse_noise = 0x010B0000,
        REMARK = 0x010C0000,
        Request_BG_EEG = 0x010E0000,
        Request_print = 0x010F0000,
        Respiratory = 0x02000000,
        Sound1 = 0x02010000,
        Sound2 = 0x02020000,
        Sound3 = 0x02030000,
        Sound4 = 0x02040000,
        StimOfGate = 0x02050000,
        StimOnGate = 0x02060000,
        StimSingle = 0x02070000,
        StimVocal = 0x02080000,
        Stimulation = 0x02090000,
        Stimulus = 0x020A0000,
        Trigger = 0x020B0000,
        UserEvent0 = 0x020C0000,
        UserEvent1 = 0x020D0000,
        UserEvent2 = 0x020E0000,
        UserEvent3 = 0x020F0000,
        UserEvent4 = 0x03000000,
        UserEvent5 = 0x03010000,
        User_file_1 = 0x03020000,
        User_file_2 = 0x03030000,
        WaterMark = 0x03040000,
    }
}
