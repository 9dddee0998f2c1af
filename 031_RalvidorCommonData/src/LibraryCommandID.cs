namespace Ralvidor.CommonData
{
    /// <summary>
    /// First command identifier of a library's items: each library's items take the commands
    /// from its base upwards, so the values are spaced apart.
    /// </summary>
    public enum LibraryCommandID : uint
    {
        None = 0,
        Library_BandSets = 0x1000,
        KIHFilters = 0x2000,
        Conclusions = 0x3000,
        Audio = 0x4000,
        Stimulator = 0x5000,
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
        Montages = 53256,
        Presenter = 53257,
        Band = 53258,
        Filter = 53259,
        Event = 53260,
        Montage = 53261,
        FP = 53262,
        CP = 53263,
        ScriptGeneric = 53264,
    }
}
