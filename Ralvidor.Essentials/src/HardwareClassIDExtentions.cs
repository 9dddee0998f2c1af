/*
 * Classifies HardwareClassID flag values by bit masks: the low byte marks emitters, bits 4–7 mark
 * semi-masters, bit 28 marks stimulators, and the XENIUM_RM | POLY mask marks masters.
 */
namespace Ralvidor.Essentials
{
	public static class HardwareClassIDExtentions
	{
		public static HardwareClassID GetMasterDeviceMask()
		{
			HardwareClassID MASTER_DEVICE_MASK = HardwareClassID.XENIUM_RM | HardwareClassID.POLY;

			MASTER_DEVICE_MASK |= HardwareClassID.POLY;
			return MASTER_DEVICE_MASK;
		}

		public static bool IsEmitter(this HardwareClassID ClassID)
		{
			return ((int)ClassID & 0xFF) > 0;
		}

		public static bool IsMaster(this HardwareClassID ClassID)
		{
			return (int)(ClassID & GetMasterDeviceMask()) > 0;
		}

		public static bool IsSemiMaster(this HardwareClassID ClassID)
		{
			// The semi-master bits 0xF0 lie inside the emitter mask 0xFF, so every semi-master
			// also reports IsEmitter.
			return ((int)ClassID & 0xF0) > 0;
		}

		public static bool IsStimulator(this HardwareClassID ClassID)
		{
			return ((int)ClassID & 0x10000000) > 0;
		}
	}
}
