/*
 * Byte restriction bits; FatalMask 0x03 covers ElectrodeType and SamplingFrequency only.
 */
namespace Ralvidor.Essentials {
	public enum ImpedanceRestrictionCode : byte { None = 0x00, ElectrodeType = 0x01, SamplingFrequency = 0x02, TestSignal = 0x04, Master = 0x08, FatalMask = 0x03,

		// names other parts use
		CF = 16,
		CommutationForbidden = 32,
		First1KInfo = 64,
		ImpedanceAllowed = 128,
		/// <summary>
		/// Kohm (9) and Ohm (10) are Master combined with ElectrodeType or SamplingFrequency bits.
		/// </summary>
		Kohm = 9,
		Ohm = 10,
	};

}
