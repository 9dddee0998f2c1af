using System.Runtime.InteropServices;

namespace Ralvidor.Converters.BrainLoc
{
    /// <summary>
    /// A record of a BrainLoc file, written as it stands by BrainLocFileDef.Serialize: a channel, by the index of its electrode in the electrode records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BrainLocChannel
    {
        public int ElectrodeIndex;
    }
}
