namespace Ralvidor.CommonData
{
    public enum TrendChannelConfigurationMode
    {
        List = 0,
        Matrix = 1,
        WeighedChannels = 2,
        /// <summary>The slot's channel list, as the shards look up its bank by its leads.</summary>
        InputSelectionList = List,
        /// <summary>The slot's averaging matrix, as the shards look up its bank by the matrix's file.</summary>
        MontageMatrix_compact = Matrix,
        /// <summary>The user's channel (primary and secondary), which the selector sets and the banks list.</summary>
        Common = List,
        /// <summary>The channel list a slot falls back to where its matrix is missing.</summary>
        ChannelList = List,
        NoChannels = 7,
    }
}
