namespace Ralvidor.CommonData
{
    /// <summary>
    /// The role the program is started in by an external application; None is a stand-alone start.
    /// </summary>
    public enum ExternalApplicationMode
    {
        Default = 0,
        INDIFFERENT = Default,
        NAN = Default,
        None = Default,
        Off = Default,
        Caller = 1,
        CaseInformationDlg = 2,
        ChannelMapping = 3,
        // The database program: -mdbs starts the DataStudio mode, its manager says DATABASE, the instance MDBsMode.
        DATABASE = DataStudio,
        DataStudio = 5,
        EVOX_Operator = 6,
        ExportSession = 7,
        Full = 8,
        Import = 9,
        Local = 10,
        MDBsMode = DataStudio,
        ModelsCatalogue = 12,
        NeuroloadResearch = 13,
        SessionManager = 14,
        SessionReview = 15,
        Stand_Alone = 16,
        WEBEEG = 17,
        WebEEG = 18,
        iStudio = 19,
    }
}
