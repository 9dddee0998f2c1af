/*
 * Declares the flags that choose which instant measures to recalculate and how, and the result
 * codes of a recalculation.
 */
using System.Timers;

using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Managers {
    public enum InstantRecalculateOptions : ushort {
        None = 0x0000,
        Forced = 0x0002,
        Online = 0x0004,
        ForcedMultiChannelInvolved = 0x0008,
        FFTInvolved = 0x0010,
        CommonMeasuresInvolved = 0x0020,
        FeedbackInvolved = 0x0040,
        Mapping_Involved = 0x0100,
        DiscardArtifactMeasures = 0x0200,
        /// <summary>
        /// 0x00F0 takes the FFT, common-measure and feedback bits; mapping and artifact discarding
        /// lie outside it.
        /// </summary>
        StandardMeasuresMask = 0x00F0,
        /// <summary>The spectrum and the common measures: the combined calculator serves both.</summary>
        ByInterval = FFTInvolved | CommonMeasuresInvolved
    }

    public enum InstantRecalculateResult : byte {
        Unknown = 0x00,
        OK = 0x01,
        Error = 0x02,
        Keep = 0x04,
        Discard = 0x08
    }
}
