namespace Ralvidor.Essentials {
	/// <summary>
	/// EEGSup and the other 536870912-based values carry the outer sphere bit; 268435456-based
	/// values carry the inner one, and the extra 256 is the central bit.
	/// </summary>
	public enum USTID : uint {
		None = 0x00000000
		,EEGCentral = 0x00000100
		,EEGSup = 536870912 + 1
		,EEGBase = 268435456 + 2
		,EEGBaseZ_C = 268435456 + 256 + 4
		,EEG_Out = 536870912 + 8
		,EEG_Pg = 536870912 + 16
		,EEG_Ext = 268435456 + 32
		,EEG_Hi = 268435456 + 64
		,EEG_f = 268435456 + 128 
		,EEGBaseC = 268435456 + 256 + 2
		,EEG_PgC = 536870912 + 16 + 256
		,EEG_ExtC = 268435456 + 32 + 256
		,EEG_HiC = 268435456 + 64 + 256

		,EEGSub_BaseGroup = EEGBase | EEGBaseC | EEGBaseZ_C

		,EEGSphereInner = 0x10000000
		,EEGSphereOuter = 0x20000000
		,EEGMask = 0xF0000FFF
		,BIOBase = 0x00001000
		,BIOSup = 0x00002000
		,PulseBase = 0x00010000
		,Average = 0x01000000
		,Ears = 0x02000000
		,GND = 0x04000000
		,EarsEx = 0x08000000
		,DigitalBase = 0x00100000

		,Any = 0xffffffff,

		// names other parts use
		A = 4,
		AB = 512,
		ATDUMMY = 1024,
		ATDUMMY_LOGIC_N = 2048,
		Auxiliary = 32768,
		BlockFrom = 0x40000,
		DEVICE_COMMUT = 0x80000,
		DEVICE_COMMUT_CH = 0x200000,
		/// <summary>The EEG subtypes, which the head picture projects from their sphere position.</summary>
		DEVICE_EXTERNAL_EEG = EEGMask,
		DEVICE_NAME = 0x800000,
		DEVICE_PARAM_CDAC = 0x40000000,
		DEVICE_PARAM_DAD = 0x80000000,
		DEVICE_PARAM_IDENTIFY = 0x20000011,
		DEVICE_PARAM_STATE = 0x20000012,
		DraggableElectrode = 0x20000013,
		ECG = 0x20000014,
		ENG_BIP_C = 0x20000017,
		ENG_BIP_Mnt = 0x20000018,
		/// <summary>The subtypes of electrodes on the scalp's inner or outer sphere.</summary>
		Electrode = EEGSphereInner | EEGSphereOuter,
		Electroencephalogram = 0x2000001B,
		IT_ELECTRODE = 0x2000001C,
		Impedance = 0x2000001D,
		Light32 = 0x2000001E,
		Light32ChannelsExt = 0x2000001F,
		Logic = 0x20000020,
		Pulse = 0x20000021,
		RefL = 0x20000024,
		RefR = 0x20000025,
		Reference = 0x20000026,
		custom = 0x2000002A,
		exIsLogicN = DigitalBase,
		// The impedance head's extra states: each is the subtype bits of the UIDs it names, as
		// the electrode space's subtype filter keeps a UID whose subtype bits all lie in it.
		exIsBION = BIOBase | BIOSup,
		exIsElectrode = EEGMask,
		exIsExActive = GND,
		exIsOldTwoChannelRefNotation = Ears,
		exIsRefNotation = Average,
		user = 0x20000033,
		// The pages' electrode-space filters: each takes the subtypes of the UIDs it names, placed last
		// in this order so that Mono's sort of the names still prints each original value's name.
		/// <summary>The polygraphic electrodes beside the commutation's EEG.</summary>
		_ElectrodeSpace_ = BIOBase | BIOSup,
		/// <summary>The referents: average and ears.</summary>
		REF_ALL = Average | Ears | EarsEx,
		/// <summary>The polygraphic electrodes of a biofeedback bipolar lead.</summary>
		ENG_BIP_BFB = BIOBase | BIOSup,
		/// <summary>The referents a commutation takes: average and ears.</summary>
		ValidForCommute = Average | Ears | EarsEx,
		/// <summary>The Montages page's polygraphic electrodes.</summary>
		eBio = BIOBase | BIOSup,
		/// <summary>The auxiliary electrodes a commutation may hold: the referents.</summary>
		AuxiliaryAllowed = Average | Ears | EarsEx,
		/// <summary>The scalp electrodes a trend's lead is chosen from.</summary>
		Selective = EEGMask,
		/// <summary>Every subtype the UIDs carry, as the protocol page narrows it.</summary>
		All = EEGMask | BIOBase | BIOSup | PulseBase | DigitalBase | Average | Ears | GND | EarsEx,
		/// <summary>The polygraphic inputs raw data carries.</summary>
		RawMode = BIOBase | BIOSup,
		/// <summary>The polygraphic subtypes, which the protocol page takes out before it puts back its bipolar ones.</summary>
		ENG_ALL_BIO = BIOBase | BIOSup,
		/// <summary>The Montages page's auxiliary electrodes: the ears.</summary>
		eAux = Ears | EarsEx,
		/// <summary>The eye (scalp) electrodes.</summary>
		EYE_ALL = EEGMask,
	};



}
