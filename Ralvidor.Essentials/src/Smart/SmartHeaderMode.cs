using System;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Standard sits in the low nibble and the customized modes sit in the high nibble.
    /// Customized_64_Hi (0x30) shares its bits with Customized and Customized500 together, so
    /// HasFlag cannot tell these modes apart.
    /// </summary>
    [Flags]
    public enum SmartHeaderMode : byte
    {
        DoesNotMatter = 0,

        /// <summary>Standard mode</summary>
        Standard = 0x01,


        /// <summary>Smart header with 4 bits of mode</summary>
        Customized = 0x10,

        /// <summary>500 Hz</summary>
        Customized500 = 0x20,

        /// <summary>64x8 (extended)</summary>
        Customized_64_Hi = 0x30,

        /// <summary>
        /// AND with this mask first, then compare the result with a customized mode for equality.
        /// </summary>
        CustomizedMask = 0xF0,

        // names other parts use
        ExtendedAmendBits = 2,
        ExtendedAmendHint = 4,
        NoPool = 8,
    }
}
