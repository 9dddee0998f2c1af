using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	/// <summary>
	/// EMI 0x0ffff covers all the low bits, EEG through AD.
	/// </summary>
	public enum UTID : uint {
		// The names stand in the order of their values: of a value's names the runtime prints the one
		// where its binary search over them lands, so a new name goes beside its value where the
		// original name still prints; the names standing before it are [XmlIgnore], as the
		// XmlSerializer writes the first it knows of a value's names, so that it writes the original one.
		[XmlIgnore] Undefined = NOP,
		NOP = 0,
		AD_EVENTBLOCK = 1,
		Accelerometer = 2,
		Amplifier = 4,
		Aux = 8,
		[XmlIgnore] EEG_UID = EEG,
		[XmlIgnore] eeg = EEG,
		[XmlIgnore] Eeg = EEG,
		/// <summary>The EEG channels, whose electrodes lie on the scalp (the processing links' monopolar leads).</summary>
		[XmlIgnore] Channel = EEG,
		[XmlIgnore] Electrode = ELECTRODE,
		/// <summary>The electrodes the head picture places by their sphere position: the scalp's (EEG).</summary>
		[XmlIgnore] DEVICE_EXTERNAL = EEG,
		[XmlIgnore] ELECTRODE = EEG,
		// The calculators select EEG channels by FP1 and the pulse-gated event channels by Sem.
		[XmlIgnore] FP1 = EEG,
		/// <summary>The electrodes on the scalp: the EEG kind.</summary>
		[XmlIgnore] Scalp = EEG,
		[XmlIgnore] ID_ED_EEG_REFERENTIAL_CHANNEL = EEG,
		EEG=0x10,
		// The scalp kind as the pages' filters and kinds name it: the Montages page's math (complex)
		// electrodes, the trend selector's electrodes on ground, the protocol page's eye electrodes
		// and the UID selector's linked (EEG) leads.
		MathElectrode = EEG,
		ElectrodeGround = EEG,
		EYE = EEG,
		_16_LINKED = EEG,
		/// <summary>The referential (monopolar EEG) leads, which a processing window shows and fits its gain to by default.</summary>
		R = EEG,
		IV_RP_CHANNEL = EEG,
		UTID_Channel_EEG = EEG,
		VOLTAGE = EEG,
		[XmlIgnore] Bio = BIO,
		/// <summary>The bio (polygraphic) kind, as WinHRV's export selects its channel by.</summary>
		[XmlIgnore] BIOGRAPHY = BIO,
		[XmlIgnore] IV_IR_CHANNEL = BIO,
		[XmlIgnore] VOLCOV = BIO,
		// The polygraphic kind as the pages' filters and kinds name it: the Montages page's
		// biofeedback electrodes, the trend selector's logical electrodes, the protocol page's
		// bipolar ones and the UID selector's POLY category.
		[XmlIgnore] BfbElectrode = BIO,
		[XmlIgnore] MathBfbElectrode = BIO,
		[XmlIgnore] ElectrodeLogical = BIO,
		[XmlIgnore] ENG_BIP = BIO,
		[XmlIgnore] _32_ICA_POLY = BIO,
		BIO=0x20,
		/// <summary>The polygraphic leads' kind (Poly1..Poly8 are the BIO UIDs), as the exports select their leads by.</summary>
		Poly = BIO,
		/// <summary>The polygraphic (BIO) leads' kind, whose joint GetJointType marks as it does a bipolar lead's.</summary>
		Bipolar = BIO,
		/// <summary>The polygraphic leads' kind, as the WinEEG export selects its leads by.</summary>
		PolySet = BIO,
		/// <summary>The polygraphic (BIO) leads' kind, whose samples the view's transcoder calibrates as it does the EEG's.</summary>
		emg = BIO,
		[XmlIgnore] Extra = EXTRA,
		EXTRA=0x40,
		Auxiliary = 128,
		PULSE=0x100,
		_256_PULSE = PULSE,
		/// <summary>The heart kind (CHR, SAT: an EDF import's heart and respiration leads), whose lead on its own GetJointType marks as valid.</summary>
		Digital = PULSE,
		/// <summary>The heart kind, whose samples the view's transcoder calibrates as it does the EEG's.</summary>
		emg_hi = PULSE,
		RESP = PULSE,
		UTID_Channel_Heart = PULSE,
		AD=0x200,
		/// <summary>The kind that carries the device's event lines: a mask, as the composites test it.</summary>
		T_EVENT = AD,
		Average = 1024,
		CHANNEL = 32768,
		EMI=0x0ffff,
		/// <summary>The service kind (NOREF, events, ground) that GetJointType lets stand beside a lead's emitter.</summary>
		[XmlIgnore] PatientData = SRV,
		[XmlIgnore] Service = SRV,
		SRV=0x10000,
		[XmlIgnore] _131072_REF = REF,
		[XmlIgnore] Ref = REF,
		/// <summary>The referents (average, ears) as the Montages page's filter and its items name them.</summary>
		[XmlIgnore] AverageElectrode = REF,
		[XmlIgnore] REFChannel = REF,
		REF=0x20000,
		Referent = REF,
		/// <summary>The referents' kind, as the active view checks an average referent's lead by.</summary>
		INDIVIDUALREF = REF,
		DEVICE_TOP = 0x20001,
		DUMMY = 0x20002,
		DUMMY_SPARE = 0x20003,
		ECG = 0x20005,
		ECG_UID = 0x20006,
		EEGE = 0x20007,
		EEG_EMG = 0x20008,
		EEG_R = 0x20009,
		EEG_SBN = 0x2000A,
		EMG_UID = 0x2000D,
		[XmlIgnore] Event = EVENT,
		EVENT = 0x2000F,
		Sem = EVENT,
		Electroencephalogram = 0x20013,
		Freereference = 0x20015,
		GND = 0x20016,
		IND = 0x20018,
		INFO_VALUE = 0x2001A,
		IT_ELECTRODE = 0x2001B,
		IV_NP_CHANNEL = 0x2001D,
		IV_SR_STIMULATION_NOTCH = 0x2001F,
		IV_SR_XPANNEL = 0x20020,
		JOINTREF = 0x20021,
		KNOWN = 0x20022,
		LCD = 0x20023,
		Light = 0x20024,
		Logic = 0x20025,
		LogicN = 0x20026,
		MarkAddonType = 0x20027,
		Numeral = 0x2002A,
		Object = 0x2002B,
		PDS_UID = 0x2002C,
		POLY = 0x2002D,
		PSG = 0x2002E,
		/// <summary>The electrodes a commutation connects, which the Commutations page's head, the trend
		/// selector and the wizard's input page show: scalp, polygraphic and referents.</summary>
		ConnectedElectrodes = EEG | BIO | REF,
		_MasterMontageSourceSignal = ConnectedElectrodes,
		/// <summary>The device's electrodes, which the wizard's input page shows (its referent's name).</summary>
		DEVICE = ConnectedElectrodes,
		RefConstant = 0x20034,
		RefOperational = 0x20035,
		Reference = 0x20036,
		ReferentunAverage = 0x20038,
		Reserved = 0x20039,
		SINGLEREF = 0x2003A,
		STB = 0x2003B,
		STIM = 0x2003C,
		[XmlIgnore] STIMULUS = 0x2003D,
		Stimulus = STIMULUS,
		UTID_Channel_Stim = STIMULUS,
		SourceLayer = 0x20041,
		Switch = 0x20042,
		T_AG = 0x20043,
		T_EOGh = 0x20045,
		T_TEMP = 0x20047,
		TransformedLayer = 0x20048,
		UHF = 0x20049,
		USER = 0x2004A,
		UTID_Lead = 0x2004E,
		Unknown1 = 0x2004F,
		Virtual = 0x20052,
		ied_dr = 0x20058,
		ncBLACK = 0x20059,
		utid_Electrode = 0x2005A,
		utid_Reference = 0x2005B,
		Telemetry = 0x2005C,
		/// <summary>The kinds that carry signal samples: a mask, as the composites test it.</summary>
		T_DATA = EEG | BIO | EXTRA | PULSE | REF,
		CNT_UID = 0x40000,
		Caption = 0x80000,
		Comment = 0x100000,
		ComplexBranch = 0x200000,
		ComplexElement = 0x400000,
		CustomElectrode = 0x1000000,
		DATA_BIPOLARNONEEG = 0x2000000,
		DATA_NEG = 0x4000000,
		DC = 0x8000000,
		DEVICE_INTERNAL = 0x40000000,
		DEVICE_MANUAL = 0x80000000,
		ANY=0xffffffff,
	};

}
