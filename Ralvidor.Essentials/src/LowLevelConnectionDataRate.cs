/*
 * Data-rate codes: Mbit_1 16, Mbit_2 32, Detect 64, Invalid 0xff; the names from DATARATE_1024 run
 * 65 to 71.
 */
namespace Ralvidor.Essentials {
	public enum LowLevelConnectionDataRate { DoesNotMatter = 0, Mbit_1 = 16, Mbit_2 = 32, Detect = 64, Invalid = 0xff,

		// names other parts use
		DATARATE_1024 = 65,
		DATARATE_2048 = 66,
		High = 67,
		LLCDR_1M = 68,
		LLCDR_2M = 69,
		LLCDR_Auto = 70,
		LLCDR_DoesNotMatter = 71,
	};

}
