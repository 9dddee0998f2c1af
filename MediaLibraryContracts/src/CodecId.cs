/*
 * Lists codec identifiers; several names are aliases that share the numeric value of another
 * member.
 */
using System.Xml.Serialization;

namespace MediaLibraryContracts
{
    public enum CodecId
    {
        [XmlIgnore] NONE = None,
        None = 0,
        Mjpeg = 1,
        MJPEG = Mjpeg,
        /// <summary>
        /// An implicit value continues from the previous member, so Mpeg4 follows MJPEG (1) and
        /// becomes 2, which MPEG4 and MP4 reuse.
        /// </summary>
        Mpeg4,
        MPEG4 = Mpeg4,
        MP4 = Mpeg4,
        H264,
        CODEC_ID_H264 = H264,
        MuLaw,
        ALaw,
        PCM_ALAW = ALaw,
        [XmlIgnore] AAC = Aac,
        /// <summary>
        /// Aac is pinned to 6, so G711 through Raw take 7 to 10.
        /// </summary>
        Aac = 6,
        G711,
        G726,
        VndOnvifMetadata,
        Raw,
        [XmlIgnore] H265 = Hevc,
        Hevc = 11,
        /// <summary>
        /// Follows Hevc (11), so this is 12.
        /// </summary>
        CODEC_ID_G729,
        UNKNOWN = -1,
    }
}
