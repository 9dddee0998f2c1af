namespace Ralvidor.CommonData
{
    /// <summary>
    /// First command identifier of a library's items: each library's items take the commands
    /// from its base upwards, so the values are spaced apart. The bases are EEGStudio's Select*
    /// commands (montage 0x1000, occurrence 0x2000, FIR 0x3000, flash 0x4000, audio 0x5000, band
    /// set 0x6000, conclusion 0x8000, plug-in 0xA000, pair set 0xB000, scenario 0xC000), as the
    /// libraries that give the number themselves show.
    /// </summary>
    public enum LibraryCommandID : uint
    {
        None = 0,
        Library_BandSets = 0x6000,
        KIHFilters = 0x3000,
        Conclusions = 0x8000,
        Audio = 0x5000,
        Stimulator = 0x4000,
        Command_Playlist_Add = 0x6000,
        Command_UserData = 0x7000,
        DashboardConfigUpdateLayout = 0x8000,
        Trend = 0x9000,
        SleepStageW = 0xD000,
        SleepStageI = 0xD001,
        SleepStageQ = 0xD002,
        SleepStageA = 0xD003,
        SleepStageU = 0xD004,
        SleepStageN = 0xD005,
        SleepStageR = 0xD006,
        SleepStageX = 0xD007,
        Montages = 0x1000,
        Presenter = 53257,
        Band = Library_BandSets,
        Filter = KIHFilters,
        Event = 0x2000,
        Montage = Montages,
        FP = Stimulator,
        CP = 0xB000,
        ScriptGeneric = 0xC000,
    }
}
