using System.Windows;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Win32API;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
	/// <summary>Перечень состояний индикации ручной детекции событий. Against suppressed state. Repeal suppressed state.</summary>
	public enum ProcessingSecureState
	{
		/// <summary>The input still changes, so there is nothing to process yet.</summary>
		[XmlIgnore] IsNotReadyToProcess = Free,
		/// <summary>
		/// Free is 1, not 0, so a zero value matches none of these states.
		/// </summary>
		Free = 1,
		InputChange = Free,
		[XmlIgnore] Immitator = Supressed,
		Supressed = 1 << 4,
		/// <summary>Imported data as recorded, or already processed: either way a finished recording.</summary>
		[XmlIgnore] Raw = Fixed,
		[XmlIgnore] Processed = Fixed,
		/// <summary>Data made from a file that was not recorded here (the SmartEEG import): finished as well.</summary>
		[XmlIgnore] GoodVirtual = Fixed,
		// Names the program's input and montage pages use.
		[XmlIgnore] Checksum = Fixed,
		[XmlIgnore] RawInput = Fixed,
		[XmlIgnore] InputSuccessfullyFinished = Fixed,
		Fixed = 1 << 5,
		Direct = Fixed,
		/// <summary>An imported recording whose length the file only states: finished as well.</summary>
		Border = Fixed,
		/// <summary>An imported recording whose sensitivity the view may drop: finished as well.</summary>
		psAffirmativeDropSensitivity = Fixed,
		/// <summary>An imported recording with its settings: finished as well.</summary>
		HasSetupValues = Fixed,
		/// <summary>The input is secured from further change (the trend manager relinks on it).</summary>
		Protected = Fixed,
		Transparent = 1 << 6,
		/// <summary>Recording stopped: memory ran out.</summary>
		StoppedWithOutOfMemory = 1 << 7,
		Provided = 1 << 8,
		MakeCommutation = Transparent,
		RecordingProvided = 1 << 9,
	}
	/// <summary>Перечень режимов учета мариков времени. </summary>
	public enum TimeAnalyseMode : byte
	{
		/// <summary>
		/// Bit 1 is skipped, so Forced is 4, not 2.
		/// </summary>
		None = 0,
		Break = 1 << 0,
		Forced = 1 << 2,
		Input = 1 << 3,
		External = 1 << 4,
		NoDeviceSync = 1 << 5,
		JustAdd = 1 << 6,
		Addition = 1 << 7,
	}
	/// <summary>Перечень режимов обращения к ячейке памяти листа регистрации результата.</summary>
	public enum ResultStorageRecordMode
	{
		[XmlIgnore] None = DoNothing,
		DoNothing = 0,
		SwitchOff = 1 << 0,
		MakeMirroringReady = 1 << 4,
		MakeMirroringNotAvailable = 1 << 5,
		Mirror = MakeMirroringReady,
		NoMirror = MakeMirroringNotAvailable,
	}
	/// <summary>Перечень состояний отображения сессий исследования в визуальном представлении исследуемых данных.</summary>
	public enum SessionDisplayState
	{
		/// <summary>Сессия недоступна для отображения.</summary>
		Unavailable = 0,
		/// <summary>Сессия доступна для отображения, но в настоящее время  не отображается.</summary>
		Hidden = 1,
		/// <summary>Сессия отображается на экране монитора.</summary>
		Shown = 1 << 1,
		/// <summary>Сессия отображается на экране монитора в режиме активного управления.</summary>
		Active = 3,
	}
	/// <summary>Кодификатор состояний записи значения в матрицу переменной длины.</summary>
	public enum TimeNodeFlags : uint
	{
		/// <summary>
		/// None and Unknown are both 0, so they compare equal and print under either name.
		/// </summary>
		None = 0,
		Unknown = 0,
		Key = 1 << 0,
		MandatoryKey = 1 << 3,
		RecStart = 1 << 4,
		RecStop = 1 << 5,
		/// <summary>
		/// NotRecorded (bit 29) and Recorded (bit 28) are separate bits, so a value can hold both
		/// or neither.
		/// </summary>
		NotRecorded = 1 << 29,
		Recorded = 1 <<28,
		Redundant = 1 << 8,
		TestBreak = 1 << 10,
		Interruption = 1 << 11,
		RecEvents = 1 << 6,
		NeedSearchForEstablishTime = 1 << 12,
		Discontinuity = 1 << 13,
		Receive = 1 << 1,
		Exact = 1 << 2,
		RecSwitched = 1 << 7,
		External = 1 << 9,
		Stop = 1 << 14,
		Recording = Recorded,
		Filtered = 1 << 15,
		ECG_PECG = 1 << 16,
		ECGQRS = 1 << 17,
		ECG_PAT_ANN = 1 << 18,
		TIMEMARK = 1 << 19,
		BLOCKINS = 1 << 20,
		SPECHEVENT = 1 << 21,
		NotRecording = NotRecorded,
		/// <summary>
		/// Any sets all 32 bits, so masking with it keeps every flag, including unnamed ones.
		/// </summary>
		Any = 0xffffffff,
	}
	/// <summary>Коды завершения доступа к файлу.</summary>
	public enum GARLARAExceptionCode : uint
	{
		[XmlIgnore] Success = OK,
		OK = 0x0,
		/// <summary>
		/// Every code shares the 0x20000000 prefix, and only OK is zero, so any nonzero value is a
		/// failure.
		/// </summary>
		File_SignatureFail = 0x20000011,
		File_VersionTooOldFail = 0x20000012,
		File_VersionTooNewFail = 0x20000013,
		File_ZeroSize = 0x20000014,
	// Exceptions
		File_ReadIOError = 0x20000045,
		File_WriteIOError = 0x20000046,
		File_ReadSharingViolation  = 0x20000048,
		File_WriteSharingViolation  = 0x20000049,
		File_NoFreeSpaceToCreateFile = 0x20000041,
		File_FileNameInvalid = 0x20000025,
		File_FileMissing = 0x20000010,
		File_PackageCorrupted = 0x20000022,
		File_PackageRootReadFail = 0x20000023,
		File_PackageRootWriteFail = 0x20000024,
		/// <summary>
		/// 0x2000001a lies among the signature and size codes, not the I/O range.
		/// </summary>
		File_NoSessions = 0x2000001a,
		File_ReadRootRestorationFailed = File_PackageRootReadFail,
		File_ReadUnauthorizedAccess = 0x20000026,
		File_ReadAccessDenied = 0x20000027,
		File_CreateUnauthorizedAccess = 0x20000028,
		File_CreateAccessDenied = 0x20000029,
		File_MemoryAllocationError = 0x20000030,
		File_ReadOutOfMemory = 0x2000003b,
		File_WriteOutOfMemory = 0x2000003c,
		File_ReadFileNotFound = File_FileMissing,
		File_ReadVersionObsolete = File_VersionTooOldFail,
		File_ReadVersionIncompatible = File_VersionTooNewFail,
		User_DataFileNameNotSet = 0x20000050,
		File_ReadCannotRestoreAutoSave = 0x20000051,
		File_ReadFormatSignatureWrong = File_SignatureFail,
	}
	/// <summary>Перечень возможных интерпретаций функциональной использования исследуемой сессии в процессе обработки данных, записанных при проведении обследования АД пациента.</summary>
	public enum SessionExaminationMode : uint
	{
		[XmlIgnore] None = Standard,
		[XmlIgnore] New = Standard,
		[XmlIgnore] UserDefined = Standard,
		/// <summary>
		/// Standard is 0, so it is written as "no mode bits set", not tested with a bitwise AND.
		/// </summary>
		Standard = 0, // It is a starting point of test procedure of a recorded data, when there are not neither ambulant nor BFB recording mode
		// Unify detect flag
		Unknown = 1 << 24, // Данные не модифицируются, т.е. все детектированные маркеры времени не меняются
		[XmlIgnore] Ambulant = AmbulantRecordOn,

		// Ambulant initial recorded mode
		AmbulantRecordOn=1<<8,
		AmbulantRecordOff=1<<9,
		Dialog = 1 << 20,
		AmbulantDetect = 1 << 11,
		/// <summary>
		/// AmbulantMask 0xf00 covers bits 8-11, so masking picks out the ambulant field alone.
		/// </summary>
		AmbulantMask=0xf00,
		// BFB initial recorded mode
		BFBPrimary = 1 << 12,
		[XmlIgnore] PSGClinical = PSGStandard,
		BFBSecondary = 1 << 13,
		BFBDetect = 1 << 15,
		/// <summary>
		/// BFBMask 0xf000 covers bits 12-15.
		/// </summary>
		BFBMask=0xf000,
		// PSG initial recorded mode
		PSGStandard = 1 << 16,
		PSGDetect = 1 << 19,
		Interactive = 1 << 21,
		/// <summary>
		/// PSGMask 0xf0000 covers bits 16-19, and Unknown at bit 24 lies outside all three masks.
		/// </summary>
		PSGMask=0xf0000,
		// Names the plot view's watermark uses.
		AmbulantRec = AmbulantRecordOn,
		// Names the program's exam modes use.
		Ambulatory = AmbulantRecordOn,
		AmbulantRecord = AmbulantRecordOn,
		AmbulantMonitoring = AmbulantRecordOff,
		AMB_ON = AmbulantRecordOn,
		AMB_OFF = AmbulantRecordOff,
		Biofeedback = BFBPrimary,
		BiofeedbackOneChannel = BFBPrimary,
		BioPassive = BFBSecondary,
		AmbulantEmg = AmbulantRecordOff,
		AMB_UNDEFINED = AmbulantDetect,
		AmbulantBiofeedback = AmbulantRecordOn | BFBPrimary,
		BiofeedbackExisting = BFBSecondary,
		BioActive = BFBPrimary,
		// The apnoe test: a recording during which no event clusters are kept.
		ApnoeTest = 1 << 22,
		ModFullSet = BFBDetect,
	}
	public enum NumericShowMode
	{
		[XmlIgnore] NumericNamingOnly = Enabled,
		Enabled = 1,
		Disabled = 2,
		/// <summary>
		/// ForcedEnabled is 0x11 (17) and ForcedDisabled is 0x12 (18), so masking with ForcedMask
		/// tells forced values from plain ones.
		/// </summary>
		ForcedEnabled = ForcedMask | Enabled,
		ForcedDisabled = ForcedMask | Disabled,
		ForcedMask = 1 << 4,
		// Names the commutation settings use.
		NoNumericNaming = Disabled,
		OnTheHeadANDNumericNaming = 1 << 5 | Enabled,
		NumericNamingANDOnTheHead = 1 << 6 | Enabled,
		SingleApp_FileProfile = 1 << 7,
	}
	public enum SegmentRecordState
	{
		Unknown = 0,
		Recording = 1,
		NotRecording = 2,
		Stopped = 3,
		Canceled = 4,
		Temporary = 5,
		Absent = 6,
	}
	public enum ViewDataProcessMode
	{
		None = 0,
		Transcode = 1,
		Decode = 2,
	}
	public enum WaterMarkDrawMode : byte
	{
		None = 0,
		/// <summary>
		/// Bit 2 is skipped, so Simulation is 8 and BandFilter is 16.
		/// </summary>
		Monitoring = 1 << 0,
		[XmlIgnore] OddFrame = CardRecordError,
		CardRecordError = 1 << 1,
		[XmlIgnore] Odd = Simulation,
		Simulation = 1 << 3,
		BandFilter = 1 << 4,
		/// <summary>No watermark is drawn.</summary>
		Suppressed = 1 << 5,
		// Names the plot view uses when it draws the watermark over the record's cells.
		ForEachRecord = Monitoring,
	}
}
