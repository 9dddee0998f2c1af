namespace MediaLibraryContracts
{
    public enum CodecId
    {
        NONE = 0,
        CODEC_ID_H264 = H264,
        /// <summary>
        /// Values after MJPEG count upward from 1, so inserting a member renumbers all later
        /// codecs.
        /// </summary>
        MJPEG = 1,
        MPEG4,
        H264,
        MuLaw,
        PCM_ALAW,
        AAC,
        G711,
        G726,
        VndOnvifMetadata,
        Raw,
        H265,
        CODEC_ID_G729,
        UNKNOWN = -1,
        MP4 = MPEG4,
    }
}
