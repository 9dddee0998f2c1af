/*
 * Supplies a DirectSoundOut device to the buffered playback in the base class, which does
 * everything else.
 */
using MediaLibraryContracts;
using NAudio.Wave;

namespace MediaLibrary.Renderers.Audio
{
    /// <summary>
    /// Plays through DirectSound.
    /// </summary>
    public class AudioRenderer : AudioRendererBase
    {
        public AudioRenderer(AudioContext context) : base(context)
        {
        }

        protected override IWavePlayer CreateOutput()
        {
            return new DirectSoundOut();
        }
    }
}
