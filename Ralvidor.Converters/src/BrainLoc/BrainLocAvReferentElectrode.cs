using System.Runtime.InteropServices;

namespace Ralvidor.Converters.BrainLoc
{
    /// <summary>
    /// A record of a BrainLoc file, written as it stands by BrainLocFileDef.Serialize.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BrainLocAvReferentElectrode
    {
    }
}
