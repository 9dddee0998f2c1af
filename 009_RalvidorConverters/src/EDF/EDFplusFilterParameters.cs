using System.Runtime.InteropServices;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One prefiltering field of the EDF channel table (80 bytes), reached through a pointer to FixedElementField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    public struct EDFplusFilterParameters
    {
        public ValueBuffer Value;

        [StructLayout(LayoutKind.Sequential, Size = 80)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }
}
