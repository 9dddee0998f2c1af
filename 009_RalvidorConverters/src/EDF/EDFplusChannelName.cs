using System.Runtime.InteropServices;

namespace Ralvidor.Converters.EDF
{
    /// <summary>
    /// One label field of the EDF channel table (16 bytes), reached through a pointer to FixedElementField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct EDFplusChannelName
    {
        public ValueBuffer Value;

        [StructLayout(LayoutKind.Sequential, Size = 16)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }
}
