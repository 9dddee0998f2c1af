using System.Runtime.InteropServices;

namespace Ralvidor.Converters.BrainLoc
{
    /// <summary>
    /// A record of a BrainLoc file, written as it stands by BrainLocFileDef.Serialize: the code page of the names.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BrainLocCodepageChunk
    {
        public int CodePage;
    }
}
