/*
 * An audio stream's description: media type fixed to Audio, plus channel count, sample rate and
 * sample format.
 */
namespace MediaLibraryContracts
{
    public class AudioContext : MediaContext
    {
        public AudioContext() : base(MediaSourceType.Audio)
        {
        }

        public int Channels { get; set; }
        public int SampleRate { get; set; }
        public SampleFmt Format { get; set; }
    }
}
