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
		All = 16384,
		Auxiliary = 32768,
		AuxiliaryAllowed = 0x20000,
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
		ENG_ALL_BIO = 0x20000015,
		ENG_BIP_BFB = 0x20000016,
		ENG_BIP_C = 0x20000017,
		ENG_BIP_Mnt = 0x20000018,
		EYE_ALL = 0x20000019,
		/// <summary>The subtypes of electrodes on the scalp's inner or outer sphere.</summary>
		Electrode = EEGSphereInner | EEGSphereOuter,
		Electroencephalogram = 0x2000001B,
		IT_ELECTRODE = 0x2000001C,
		Impedance = 0x2000001D,
		Light32 = 0x2000001E,
		Light32ChannelsExt = 0x2000001F,
		Logic = 0x20000020,
		Pulse = 0x20000021,
		REF_ALL = 0x20000022,
		RawMode = 0x20000023,
		RefL = 0x20000024,
		RefR = 0x20000025,
		Reference = 0x20000026,
		Selective = 0x20000027,
		ValidForCommute = 0x20000028,
		_ElectrodeSpace_ = 0x20000029,
		custom = 0x2000002A,
		eAux = 0x2000002B,
		eBio = 0x2000002C,
		exIsLogicN = DigitalBase,
		// The impedance head's extra states: each is the subtype bits of the UIDs it names, as
		// the electrode space's subtype filter keeps a UID whose subtype bits all lie in it.
		exIsBION = BIOBase | BIOSup,
		exIsElectrode = EEGMask,
		exIsExActive = GND,
		exIsOldTwoChannelRefNotation = Ears,
		exIsRefNotation = Average,
		user = 0x20000033,
	};



}
