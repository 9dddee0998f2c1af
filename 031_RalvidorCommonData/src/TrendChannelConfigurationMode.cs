namespace Ralvidor.CommonData
{
    public enum TrendChannelConfigurationMode
    {
        List = 0,
        Matrix = 1,
        WeighedChannels = 2,
        InputSelectionList = 3,
        MontageMatrix_compact = 4,
        Common = 5,
        ChannelList = 6,
        NoChannels = 7,
    }
}
