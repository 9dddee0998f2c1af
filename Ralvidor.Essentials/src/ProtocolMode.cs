/*
 * Protocol modes: 0x10 to 0x40 step by 0x10, Fast is 0x100, and the Smart variants 0x201 to 0x203
 * share the 0x200 bit.
 */
namespace Ralvidor.Essentials {
	public enum ProtocolMode {
		Undefined = 0,
		Standard = 0x0010,
		Extended = 0x0020,
		Modified = 0x0030,
		Flow = 0x0040,
		Fast = 0x0100,
		SmartOriginal = 0x0201,
		Smart201 = 0x0202,
		SmartBFB = 0x0203,

		// names other parts use
		BasicEEG = 768,
		/// <summary>
		/// The names from BasicEEG number 768 (0x300) to 784 in sequence; each carries bits 0x100
		/// and 0x200, so a mask test for Fast or the 0x200 bit also matches them.
		/// </summary>
		BasicOperativeMemento = 769,
		Command = 770,
		INIT_WITHOUT_ENUMERATING = 771,
		PROTOCOL_MODE_ADC_512_DEVICE = 772,
		PROTOCOL_MODE_ADC_DEVICE = 773,
		PROTOCOL_MODE_ADC_EX_DEVICE = 774,
		PROTOCOL_MODE_UNKNOWN = 775,
		SmartColors = 776,
		SmartWired = 777,
		SmartWireless = 778,
		USER_BAUD_ATTACH = 779,
		USER_BAUD_ENUMERABLE = 780,
		USER_BAUD_MANUAL = 781,
		Upload = 782,
		Usb = 783,
		Working = 784,
	};

}
