using System.Runtime.InteropServices;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One reserved field of the EDF channel table (32 bytes), reached through a pointer to FixedElementField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public struct EDFplusReserved
    {
        public ValueBuffer Value;

        [StructLayout(LayoutKind.Sequential, Size = 32)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }
}
