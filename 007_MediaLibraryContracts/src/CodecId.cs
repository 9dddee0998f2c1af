namespace MediaLibraryContracts
{
    public enum CodecId
    {
        None = 0,
        /// <summary>
        /// Values after Mjpeg count upward from 1, so inserting a member renumbers all later
        /// codecs.
        /// </summary>
        Mjpeg = 1,
        Mpeg4,
        H264,
        MuLaw,
        ALaw,
        Aac,
        G711,
        G726,
        VndOnvifMetadata,
        Raw,
        Hevc,
    }
}
