using System.Runtime.InteropServices;

namespace Ralvidor.Converters.BrainLoc
{
    /// <summary>
    /// A record of a BrainLoc file, written as it stands by BrainLocFileDef.Serialize: the counts of the records that follow it, the samples a channel and the sampling rate (Hz).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BrainLocHeader
    {
        public int ElectrodeCount;
        public int AvReferentCount;
        public int ChannelCount;
        public int SampleCount;
        public float SamplingFrequency;
    }
}
