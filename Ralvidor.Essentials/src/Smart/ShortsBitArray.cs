/*
 * Mask of shorted inputs built on ElectrodeBitArray, plus a lookup of the UIDs its bytes stand
 * for.
 */
using System.Collections.Generic;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Mask of the shorted (closed) amplifier inputs.
    /// </summary>
    public class ShortsBitArray : ElectrodeBitArray
    {
        public ShortsBitArray(uint bitslow, uint bitshigh) : base(bitslow, bitshigh) { }

        public ShortsBitArray(uint bits, bool Mode24BitEnabled) : base(bits, Mode24BitEnabled) { }

        public List<UID> GetUIDS(int Version)
        {
            // Hands the base's rbytes and Version to ElectrodeBitArray.GetChannelsForBytes.
            return ElectrodeBitArray.GetChannelsForBytes(rbytes, Version);
        }
    }
}
