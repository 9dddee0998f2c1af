using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Electrode placement system of a commutation: the base system in the low byte, Outers adds
    /// the outer electrodes.
    /// </summary>
    [Flags]
    public enum CommutationElectrodeSystem
    {
        None = 0,
        Base_10_20 = 1,
        Base_10_10 = 2,
        Base_10_5 = 3,
        SystemMask = 0xFF,
        Outers = 0x100,

        // names other parts use
        Default = None,
        /// <summary>A commutation's default system (21 electrodes): its EEG subtypes are the 10-20
        /// base group and the others of the full system, as the Montages and Commutations pages'
        /// electrode spaces and the joint types read them.</summary>
        Comm_21 = Base_10_5,
        Monopolar = 8,
        UCS100_4_4 = 16,
        Unipolar = 32,
    }
}
