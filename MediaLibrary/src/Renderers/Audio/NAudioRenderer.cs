using MediaLibraryContracts;
using NAudio.Wave;

namespace MediaLibrary.Renderers.Audio
{
    /// <summary>
    /// Plays through the wave out device on NAudio's own playback thread.
    /// </summary>
    public class NAudioRenderer : AudioRendererBase
    {
        public NAudioRenderer(AudioContext context) : base(context)
        {
        }

        protected override IWavePlayer CreateOutput()
        {
            return new WaveOutEvent();
        }
    }
}
