namespace Ralvidor.CommonData.Audio
{
    /// <summary>
    /// A sound as a WAV file image: the 44-byte header followed by SoundDataSize bytes of
    /// samples.
    /// </summary>
    public class WaveSound
    {
        public const int HeaderSize = 44;

        public int SoundDataSize;

        public byte[] byWaveDataEnveloped = new byte[HeaderSize];
    }
}
