using System.Runtime.InteropServices;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One digital maximum field of the EDF channel table (8 bytes), reached through a pointer to FixedElementField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct EDFplusDigitalMaximum
    {
        public ValueBuffer Value;

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }
}
