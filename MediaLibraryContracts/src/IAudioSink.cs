/*
 * Audio sink that is set up from an audio media source and exposes a volume level.
 */
namespace MediaLibraryContracts
{
    public interface IAudioSink : IMediaSink<AudioContext>, IMediaEventHandler, IMediaFactoryItem
    {
        void Setup(IMediaSourceEx<AudioContext> Source);
        float Volume { get; set; }
    }
}
