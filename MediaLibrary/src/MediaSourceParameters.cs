/*
 * Holds a stream's settings with the codec kept as a text name and converts them to and from the
 * codec parameter objects. The video and audio subclasses each turn a codec enum into a name in
 * their constructor and turn the name back in ToCodecParams. A codec the constructor does not list
 * leaves Codec null, and a name ToCodecParams does not list gives NONE. Type tells a caller which
 * subclass it holds, so it knows whether ToVideoCodecParams or ToAudioCodecParams applies.
 */
using System;
using FFmpegWrapper;
using MediaLibraryContracts;

namespace MediaLibrary
{
    /// <summary>
    /// Stream settings as text codec names. ToCodecParams maps these names back to codec enums.
    /// </summary>
    public abstract class MediaSourceParameters
    {
        /// <summary>
        /// ToCodecParams compares this with exact, case-sensitive string equality, so "h264" maps
        /// to NONE, not H264.
        /// </summary>
        public string Codec { get; set; }
        public int ClockRate { get; set; }
        public int BitRate { get; set; }
        /// <summary>
        /// The base version returns a plain object, so casting its result to a codec parameter type
        /// only works on a subclass that overrides it.
        /// </summary>
        public virtual object ToCodecParams()
        {
            return new object();
        }
        public abstract SourceType Type{get;}
    }

    public class VideoSourceParameters:MediaSourceParameters
    {
        public VideoSourceParameters()
        {
        }

        /// <summary>
        /// Codec stays null for codec types not listed here; ToCodecParams then gives NONE.
        /// </summary>
        public VideoSourceParameters(VideoCodecParams VideoParameters)
        {
            if (VideoParameters.Codec == VideoCodecType.H264)
                Codec = "H264";
            else if (VideoParameters.Codec == VideoCodecType.MP4V_ES)
                Codec = "MP4V-ES";
            else if (VideoParameters.Codec == VideoCodecType.MJPEG)
                Codec = "JPEG";
            else if (VideoParameters.Codec == VideoCodecType.RAW)
                Codec = "RAW";

            // Each setting is copied one to one; only Codec goes through a name.
            FrameRate = VideoParameters.FrameRate;
            Width = VideoParameters.Width;
            Height = VideoParameters.Height;
            GovLength = VideoParameters.GovLength;
            ClockRate = VideoParameters.ClockRate;
            ExtraData = VideoParameters.ExtraData;

            // Bitrate on the codec side is BitRate here, held in the base class.
            BitRate = VideoParameters.Bitrate;
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public int FrameRate { get; set; }
        /// <summary>
        /// Not filled from codec parameters and not copied back by ToCodecParams.
        /// </summary>
        public int EncodingInterval { get; set; }
        public int GovLength { get; set; }
        public string ExtraData { get; set; }

        public VideoCodecParams ToVideoCodecParams()
        {
            // The cast holds because the override below always returns VideoCodecParams.
            return (VideoCodecParams)ToCodecParams();
        }

        public override object ToCodecParams()
        {
            VideoCodecType Type = VideoCodecType.NONE;

            // Round trip example: MJPEG becomes "JPEG" in the constructor, and "JPEG" maps back to
            // MJPEG here, so the two lists must stay in step.
            if (Codec == "H264")
                Type = VideoCodecType.H264;
            else if (Codec == "MP4V-ES")
                Type = VideoCodecType.MP4V_ES;
            else if (Codec == "JPEG")
                Type = VideoCodecType.MJPEG;
            else if (Codec == "RAW")
                Type = VideoCodecType.RAW;

            // Only these fields are carried back, so anything else on VideoCodecParams keeps its
            // default. Example: Width 640 and MP4V_ES pass through as 640 and "MP4V-ES" and return
            // as 640 and MP4V_ES.
            return new VideoCodecParams()
            {
                Codec = Type,
                Width = Width,
                Height = Height,
                ClockRate = ClockRate,
                Bitrate = BitRate,
                FrameRate = FrameRate,
                GovLength = GovLength,
                ExtraData = ExtraData,
            };
        }

        /// <summary>
        /// Fixed per subclass, so a caller can switch on it without type checks.
        /// </summary>
        public override SourceType Type
        {
            get { return SourceType.Video; }
        }
    }

    public class AudioSourceParameters:MediaSourceParameters
    {
        public AudioSourceParameters()
        {
        }

        public AudioSourceParameters(AudioCodecParams AudioParameters)
        {
            // G.711 A-law becomes "G721" and mu-law becomes "PCMU", matching ToCodecParams.
            if (AudioParameters.Codec == AudioCodecType.G711_ALAW)
                Codec = "G721";
            else if (AudioParameters.Codec == AudioCodecType.G711_ULAW)
                Codec = "PCMU";
            else if (AudioParameters.Codec == AudioCodecType.AAC)
                Codec = "AAC";

            SampleRate = AudioParameters.SampleRate;
            Channels = AudioParameters.Channels;
            BitRate = AudioParameters.Bitrate;
            ClockRate = AudioParameters.ClockRate;
        }

        public int SampleRate { get; set; }

        public int Channels { get; set; }

        public AudioCodecParams ToAudioCodecParams()
        {
            // The cast holds because the override below always returns AudioCodecParams.
            return (AudioCodecParams)ToCodecParams();
        }

        public override object ToCodecParams()
        {
            AudioCodecType Type = AudioCodecType.NONE;

            // "PCMU" maps to G711_ULAW; only the name "G721" gives G711_ALAW, which the constructor
            // sets for A-law.
            if (Codec == "G721")
                Type = AudioCodecType.G711_ALAW;
            else if (Codec == "PCMU")
                Type = AudioCodecType.G711_ULAW;
            else if (Codec == "AAC")
                Type = AudioCodecType.AAC;

            // SampleRate and Channels are audio fields; ClockRate and Bitrate come from the shared
            // base properties.
            return new AudioCodecParams()
            {
                Codec = Type,
                SampleRate = SampleRate,
                Channels = Channels,
                ClockRate = ClockRate,
                Bitrate = BitRate,
            };
        }

        public override SourceType Type
        {
            get { return SourceType.Audio; }
        }
    }
}
