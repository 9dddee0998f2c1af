using System;
using System.Xml.Serialization;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Режим работы с опорным контактом
	/// </summary>
	public enum ReferentOperationMode : UInt32 {
		[XmlIgnore] Not_used = NotUsed,
		/// <summary>
		/// A fresh configuration's referent: no referent crossed over the leads, so the device's own (ORIGINAL).
		/// </summary>
		[XmlIgnore] CrossUnused = ORIGINAL,
		/// <summary>
		/// No referent used over the leads: they stay against the device's Ref contact (Joined, as
		/// the WinEEG export names this mode's check and the referent selector shows it on RF).
		/// </summary>
		[XmlIgnore] NotUsed = Joined,
		/// <summary>
		/// The device's own referent: the leads come as the device recorded them, no referent is
		/// used over them (NotUsed, as the WinEEG export writes them).
		/// </summary>
		[XmlIgnore] ORIGINAL = NotUsed,
		/// <summary>
		/// Общий провод подключается к Ref контакту
		/// </summary>
		Joined = 0x00000000,
		/// <summary>
		/// An MDFF recording's leads as they were recorded, their referent already in them: the
		/// referent is not used (NotUsed, as the WinEEG export writes such leads with an empty AA).
		/// </summary>
		REF_MODE_NEW_RECORDING = NotUsed,
		/// <summary>
		/// An extended MDFF recording's leads (the file holds the extended mode's channel, its montage
		/// may take the AA referents) as they were recorded: the referent is not used (NotUsed, as
		/// REF_MODE_NEW_RECORDING).
		/// </summary>
		REF_MODE_NEW_EXTENDED_RECORDING = NotUsed,
		/// <summary>
		/// An imported recording's leads as they were recorded, their referent already in them: the
		/// referent is not used (NotUsed, as the WinEEG export writes such leads with an empty AA).
		/// </summary>
		RawInput = NotUsed,
		/// <summary>
		/// Отсоединен совсем
		/// </summary>
		Separated = 0x10000000,
		/// <summary>
		/// Подключен к общему проводу прибора
		/// </summary>
		Grounded = 0x20000000,
		/// <summary>
		/// Подключен к опорному контакту (+)
		/// </summary>
		RefElectrode = 0x00100000,
		/// <summary>
		/// Подключен к одному из ухомочковых контактов 
		/// </summary>
		A1Electrode = 0x00110000,
		/// <summary>
		/// Подключен к одному из ухомочковых контактов 
		/// </summary>
		A2Electrode = 0x00120000,
		/// <summary>
		/// Контакты соединены между собой, а на широковолновый выход подан сигнал с сопротивлением равном сопротивлению соединения на остальных каналах
		/// </summary>
		LinkedElectrodes = 0x00150000,
		/// <summary>
		/// Extends the linked electrode group after LinkedElectrodes 0x150000.
		/// </summary>
		LinkedElectrodesEx = 0x00160000,
		LinkedCH2CH4 = 0x00170000,		
		/// <summary>
		/// Опорный воздействующий контакт. Полное название CUSTOM_REF_ELECTRODE
		/// </summary>
		RefAuxElectrode = 0x00200000,
		/// <summary>
		/// Нестандартный контакт 
		/// </summary>
		CustomElectrode = 0x01000000,
		/// <summary>
		/// Each custom value is CustomElectrode 0x01000000 plus a UID in the low bits, for example
		/// 0x01000000 + CZ 0x89 = 0x01000089.
		/// </summary>
		CustomElectrode_Cz = 0x01000089,
		CustomElectrode_BIO1 = 0x010001f5,
		CustomElectrode_BIO2 = 0x010001f6,
		CustomElectrode_BIO3 = 0x010001f7,
		CustomElectrode_BIO4 = 0x010001f8,
		CustomElectrode_BIO5 = 0x010001f9,
		/// <summary>
		/// BIO1N 0x28b plus the CustomElectrode bit gives 0x0100028b.
		/// </summary>
		CustomElectrode_BIO1N = 0x0100028b,
		CustomElectrode_BIO2N = 0x0100028c,
		/// <summary>
		/// Automatic uses the top bit alone; the values from 0xfffa0000 up are reserved states that
		/// all match ProcessingModeMask.
		/// </summary>
		Automatic = 0x80000000,

		// names other parts use
		[XmlIgnore] None = Invalid,
		Invalid = 0xfffa0000,
		Unregular = 0xfffb0000,
		Unused = 0xfffc0000,
		Undetermined = 0xfffd0000,
		Unassigned = 0xfffe0000,
		ProcessingModeMask = 0xffff0000,
		NotSet = Invalid,
		UNDEFINED = Invalid,
		Undefined = Invalid,
		Unknown = Invalid,
		/// <summary>
		/// Not chosen yet: a transcoder takes the mode of its input.
		/// </summary>
		Participant = Invalid,
		Monopolar = MonoPolar,
		Ref = REF,
		A1 = 0x300000,
		A1A2_AA = 0x310000,
		A1_Averaged = 0x320000,
		A2 = 0x330000,
		A2_Averaged = 0x340000,
		AA = 0x350000,
		AA1 = 0x360000,
		AAWeighted = 0x370000,
		AR = 0x380000,
		AllUnknown = 0x390000,
		Auto = 0x3A0000,
		Average = 0x3B0000,
		AverageRef = 0x3C0000,
		AveragedRef = 0x3D0000,
		Averaged_A1A2_AA = 0x3E0000,
		BIM12 = 0x3F0000,
		BIM20 = 0x400000,
		BIM21 = 0x410000,
		BIM22 = 0x420000,
		BION_REF = 0x430000,
		Bipolar = 0x440000,
		CMD = 0x450000,
		COMPLEX_OD1 = 0x460000,
		COMPLEX_OD2 = 0x470000,
		CR = 0x480000,
		CR_Cz = 0x490000,
		CSA = 0x4A0000,
		CZReferent = 0x4B0000,
		CalcErrorArrayIndex = 0x4C0000,
		Commutation = 0x4D0000,
		ConventionalRef = 0x4E0000,
		Cz = 0x500000,
		DRL = 0x510000,
		DUET_BIEG = 0x520000,
		DUET_NOBIEG = 0x530000,
		DeviceControlled = 0x540000,
		Differential = 0x550000,
		DifferentialA1 = 0x560000,
		DifferentialA2 = 0x570000,
		Digital = 0x580000,
		DigitalDifferential = 0x590000,
		DisconnectedReferentFirstGroup = 0x5A0000,
		ECG_Diff = 0x5B0000,
		ECG_ID_R = 0x5C0000,
		EEGModeAvg1 = 0x5D0000,
		EEGModeAvg1ForEEGOnly = 0x5E0000,
		EEGModeAvg1Single = 0x5F0000,
		EEGModeAvg2ForEEGOnly = 0x600000,
		EEGModeNormal = 0x610000,
		EKG = 0x620000,
		ERROR = 0x630000,
		EXPLICIT = 0x640000,
		EqlRef = 0x650000,
		GlabelaReference = 0x660000,
		HDTV_OFF = 0x670000,
		HIGH_PASS_ON = 0x680000,
		Hardware = 0x690000,
		IROP_eegRefA1 = 0x6A0000,
		IROP_eegRefA2 = 0x6B0000,
		IROP_eegRefAAR = 0x6C0000,
		IROP_eegRefAARalt = 0x6D0000,
		IROP_eegRefCAR = 0x6E0000,
		IROP_eegRefCARalt = 0x6F0000,
		IROP_eegRefMonopolar = 0x700000,
		Instrumental = 0x710000,
		InvalidRef = 0x720000,
		LSD = 0x730000,
		LeRe = 0x740000,
		Linked = 0x750000,
		LongPrecPlusDoubleLineRef = 0x760000,
		MONO = 0x770000,
		MONO_C = 0x780000,
		MONO_N = 0x790000,
		MONO_UF = 0x7A0000,
		MONO_UM = 0x7B0000,
		Manual = 0x7C0000,
		Median = 0x7D0000,
		MonoPolar = 0x7E0000,
		Native = 0x7F0000,
		NativeMono = 0x800000,
		NoiseBipolar = 0x810000,
		NonApplicable = 0x820000,
		NotAppliedRef = 0x830000,
		OD16ch = 0x850000,
		ORIGINAL_CC = 0x870000,
		/// <summary>
		/// A bit of its own, tested alone ((mode & OVERRIDE_BION) != 0), with the referent's UID in the low bits
		/// as CustomElectrode carries one: OVERRIDE_BION | UID.M2.
		/// </summary>
		OVERRIDE_BION = 0x02000000,
		OVERRIDE_CC = 0x890000,
		OVERRIDE_ECG = 0x8A0000,
		OVERRIDE_ELE = 0x8B0000,
		OVERRIDE_ELE_CC = 0x8C0000,
		OVERRIDE_FREE = 0x8D0000,
		OVERRIDE_M1 = 0x8E0000,
		OVERRIDE_M1_M2 = 0x8F0000,
		OVERRIDE_M1_M2_CC = 0x900000,
		OVERRIDE_M2 = 0x910000,
		OtherChannelProcessed = 0x920000,
		PhysAuto = 0x930000,
		REF = 0x940000,
		RefSym_Ref1 = 0x980000,
		RefSym_Ref2 = 0x990000,
		RefSym_Ref3 = 0x9A0000,
		ReferentArrayIndexError = 0x9B0000,
		ReferentExcludeMode = 0x9C0000,
		ReferentGrounded = 0x9D0000,
		ReferentJoinerMode = 0x9E0000,
		SCAR1 = 0x9F0000,
		SCAR1Inv = 0xA00000,
		SCAR2A = 0xA10000,
		SCAR2E = 0xA20000,
		SingleElectrode = 0xA30000,
		TransferredBack = 0xA40000,
		TransferredBackFrom12 = 0xA50000,
		TransferredForward = 0xA60000,
		UndefinedRef = 0xA80000,
		Unregistered = 0xA90000,
		UnusedRef = 0xAA0000,
		__DoNotUse = 0xAB0000,
		empty = 0xAC0000,
		ms = 0xAD0000,
		/// <summary>The common referent with its polarity inverted (the montage page names the A2 channel's empty item after it).</summary>
		CommonInverted = 0xAE0000,
		/// <summary>
		/// The low bits in which a custom electrode's mode carries its UID (GetUID): the UID variable.
		/// </summary>
		[XmlIgnore] UID = CustomElectrodeUID_Mask,
		// Last, after its alias UID: so Mono prints this name for the value (it prints the name its
		// binary search over all names in value order lands on).
		/// <summary>
        /// Переменная UID
        /// </summary>
		CustomElectrodeUID_Mask = 0x000ffff,
	};

}
