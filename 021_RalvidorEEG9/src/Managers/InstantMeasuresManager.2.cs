using System.Timers;

using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Managers {
    /// <summary>
    /// Bit flags; Unknown is zero, so it means no outcome bit is set.
    /// </summary>
    public enum InstantRecalculateResult : byte {
        Unknown = 0x00,
        OK = 0x01,
        Error = 0x02,
        Keep = 0x04,
        Discard = 0x08
    }
}
