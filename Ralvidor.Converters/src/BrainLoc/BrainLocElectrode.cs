using System.Runtime.InteropServices;

namespace Ralvidor.Converters.BrainLoc
{
    /// <summary>
    /// A record of a BrainLoc file, written as it stands by BrainLocFileDef.Serialize: an electrode, by its name (ASCII, zero-ended).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe struct BrainLocElectrode
    {
        public fixed byte Name[8];
    }
}
