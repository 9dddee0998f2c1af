using System;

namespace Ralvidor.Converters
{
    /// <summary>
    /// How the WinEEG export writes the referent channels: as recorded (or inverted), cleared, or
    /// with an average referent built empty or from A1/A2.
    /// </summary>
    [Flags]
    public enum ReferentChannelProcessingMode
    {
        Unknown = 0,
        ReferentsAsIs = 0x0001,
        ReferentsAsIsInverted = 0x0002,
        AA_Clear = 0x0004,
        BuildAA_Empty = 0x0010,
        BuildAAFromA1A2_Simple = 0x0100,
        BuildAAFromA1A2_For_A1 = 0x0200,
        BuildAAFromA1A2_For_A2 = 0x0400,
        BuildAAFromA1A2_For_Linked = 0x0800,
        BuildAAFromA1A2_For_Grounded = 0x1000,
        BuildAAFromA1A2_For_Ref = 0x2000,
        BuildAAFromA1A2_Mask = BuildAAFromA1A2_Simple | BuildAAFromA1A2_For_A1 | BuildAAFromA1A2_For_A2 | BuildAAFromA1A2_For_Linked | BuildAAFromA1A2_For_Grounded | BuildAAFromA1A2_For_Ref,
        BuildAA_Mask = BuildAA_Empty | BuildAAFromA1A2_Mask,
    }
}
