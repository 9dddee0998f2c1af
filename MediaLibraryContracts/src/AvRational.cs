/*
 * Holds a rational number as an integer numerator and denominator; single-byte packing with
 * sequential layout keeps the two fields back to back in eight bytes.
 */
using System.Runtime.InteropServices;

namespace MediaLibraryContracts
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AvRational
    {
        public int num;
        public int den;
    }
}
