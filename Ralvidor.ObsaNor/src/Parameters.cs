/*
 * Holds the state of one recording session in three cloneable classes. SessionInformation keeps
 * the session's timestamps and its doctor, diagnosis and comment text. SessionPersonalParameters
 * keeps per-session view, speed, device and body-position state, and SessionSharedParameters keeps
 * recording, linked-content and filter state. Only members marked as XML elements or attributes,
 * plus public members left unmarked, go through XmlSerializer; DateTime values and the flag enums
 * travel as string or int proxy properties. Each Clone uses MemberwiseClone, so a clone shares
 * every referenced object (filters, FIR specification, occurrences, sleep stages) with its source.
 */
using System;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Ralvidor.Essentials.Filtering;
using Ralvidor.ObsaNor;
using System.Xml;
using System.Runtime.InteropServices;

namespace Ralvidor.ObsaNor
{
    [Serializable]
    public class SessionInformation : ICloneable
    {
        /// <summary>
        /// The four start fields begin at DateTime.MinValue, while Stop and Open take the current
        /// local clock; LastRecStartDateTime keeps its default, which is also DateTime.MinValue.
        /// </summary>
        public SessionInformation()
        {
            RegisterDateTime = DateTime.MinValue;
            GlobalRecStartDateTime = DateTime.MinValue;
            GlobalInputStartDateTime = DateTime.MinValue;
            LocalRecStartDateTime = DateTime.MinValue;
            LocalInputStartDateTime = DateTime.MinValue;
            StopDateTime = DateTime.Now;
            OpenDateTime = DateTime.Now;
        }
        /// <summary>
        /// Дата/время регистрации сеанса ("Era" в "PhaseFile.HDR")
        /// </summary>
        [XmlIgnore] public DateTime RegisterDateTime;

        /// <summary>
        /// Дата/время начала записи сеанса ("BegTime" в "PhaseFile.HDR") 
        /// </summary>
        [XmlIgnore] public DateTime GlobalRecStartDateTime;

        /// <summary>
        /// Дата/время начала ввода сеанса ("BegTime" в "PhaseFile.HDR") 
        /// </summary>
        [XmlIgnore] public DateTime GlobalInputStartDateTime;

        /// <summary>
        /// Дата/время последнего начала записи сеанса (пачмак "Sta" в "PhaseFile.TV3")
        /// </summary>
        [XmlIgnore] public DateTime LocalRecStartDateTime;

        /// <summary>
        /// Дата/время последнего начала ввода сеанса (пачмак "Sta" в "PhaseFile.TV3")
        /// </summary>
        [XmlIgnore] public DateTime LocalInputStartDateTime;

        /// <summary>
        /// Дата/время последнего начала записи сеанса (пачмак "Sta" в "PhaseFile.TV3")
        /// </summary>
        [XmlIgnore] public DateTime LastRecStartDateTime;

        /// <summary>
        /// Дата/время окончания записи сеанса 
        /// </summary>
        [XmlIgnore] public DateTime StopDateTime;

        /// <summary>
        /// Дата/время открытия сеанса в редакторе (текущее)
        /// </summary>
        [XmlIgnore] public DateTime OpenDateTime;

        /// <summary>
        /// Дата/время предыдущего открытия сеанса в редакторе (для случаев без модификаций)
        /// </summary>
        [XmlIgnore] public DateTime PreviousOpenDateTime { get; set; }

        /// <summary>
        /// Marked volatile so that a write made by one thread is seen by other threads that read
        /// the flag, without a lock.
        /// </summary>
        [XmlIgnore] public volatile bool TimeUpdated;

        /// <summary>
        /// The getter writes with RoundtripKind, so a UTC value gets a trailing "Z", a local value
        /// gets its offset, and an unspecified value gets neither. The setter parses with
        /// DateTimeOffset.TryParse and keeps only res.DateTime, so any offset in the text is
        /// dropped and the stored value has Kind Unspecified. Text that fails to parse leaves the
        /// field as it was.
        /// </summary>
        [XmlElement(ElementName = "Register")]           public string __RegisterDateTime { get { return XmlConvert.ToString(RegisterDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) RegisterDateTime = res.DateTime; } }

        /// <summary>
        /// Each of these element proxies repeats the Register pattern for one field: round-trip
        /// text is written out, and on read a failed parse keeps the current value.
        /// </summary>
        [XmlElement(ElementName = "GlobalRecStart")]     public string __GlobalRecStartDateTime { get { return XmlConvert.ToString(GlobalRecStartDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) GlobalRecStartDateTime = res.DateTime; } }
        [XmlElement(ElementName = "GlobalInputStart")]   public string __GlobalInputStartDateTime { get { return XmlConvert.ToString(GlobalInputStartDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) GlobalInputStartDateTime = res.DateTime; } }
        [XmlElement(ElementName = "LocalRecStart")]      public string __LocalRecStartDateTime { get { return XmlConvert.ToString(LocalRecStartDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) LocalRecStartDateTime = res.DateTime; } }
        [XmlElement(ElementName = "LocalInputStart")]    public string __LocalInputStartDateTime { get { return XmlConvert.ToString(LocalInputStartDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) LocalInputStartDateTime = res.DateTime; } }
        [XmlElement(ElementName = "LastRecStart")]       public string __LastRecStartDateTime { get { return XmlConvert.ToString(LastRecStartDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) LastRecStartDateTime = res.DateTime; } }
        [XmlElement(ElementName = "Stop")]               public string __StopDateTime { get { return XmlConvert.ToString(StopDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) StopDateTime = res.DateTime; } }
        [XmlElement(ElementName = "Open")]               public string __OpenDateTime { get { return XmlConvert.ToString(OpenDateTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) OpenDateTime = res.DateTime; } }

        /// <summary>
        /// Its getter returns null, so the serializer can read "Start" but never writes it. One
        /// stored value fills all four start fields through SetStartDateTime, and unparsable text
        /// sets them all to DateTime.MinValue.
        /// </summary>
        [XmlElement(ElementName = "Start")]              public string __StartDateTime { get { return null; } set { DateTime start = DateTime.MinValue; DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) start = res.DateTime; SetStartDateTime(start); } }
        /// <summary>
        /// One value fills the global and local record and input starts together;
        /// LastRecStartDateTime is not touched, and GetStartDateTime reads back only
        /// GlobalRecStartDateTime.
        /// </summary>
        public void SetStartDateTime(DateTime datetime) { GlobalRecStartDateTime = GlobalInputStartDateTime = LocalRecStartDateTime = LocalInputStartDateTime = datetime; }        
        public DateTime GetStartDateTime() { return GlobalRecStartDateTime; }

        /// <summary>
        /// Not serialized, so after loading from XML it stays 0 until code sets it.
        /// </summary>
        [XmlIgnore] public long FirstGatherOffset { get; set; }

        /// <summary>
        /// Starts at -1 and is written even when it has not been set.
        /// </summary>
        [XmlElement(ElementName = "RecordStopCause")] public int RecordStopCause = -1;

        /// <summary>
        /// Doctor name as string.
        /// </summary>
        [XmlElement(ElementName = "Doctor")] public string DoctorName = "";
        /// <summary>
        /// Diagnosis as string.
        /// </summary>
        [XmlElement(ElementName = "Diagnosis")] public string Diagnosis = "";
        /// <summary>
        /// Comment as string.
        /// </summary>
        [XmlElement(ElementName = "Comment")] public string Comment = "";

        /// <summary>
        /// A shallow copy: the DateTime and bool fields are copied as values, and the strings are
        /// shared, but strings cannot be changed in place.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    [Serializable]
    public class SessionPersonalParameters : ICloneable
    {
        /// <summary>
        /// Sets x10, which is the same value the field initializer already gives _SpeedCode.
        /// </summary>
        public SessionPersonalParameters()
        {
            SpeedCode = Ralvidor.CommonData.SpeedCode.x10;
        }

        /// УРОВЕНЬ ЗАПИСИ ДАННЫХ В СЕАНСЕ

        [XmlAttribute(AttributeName = "DataState")] public int DataState;

        /// <summary>
        /// Plain backing field; the property applies no checks, so any enum value, defined or not,
        /// can be stored.
        /// </summary>
        private Ralvidor.CommonData.ServiceOccurrenceMode _ServiceOccMode = CommonData.ServiceOccurrenceMode.None;
        [XmlAttribute(AttributeName = "ServiceOccMode")] public Ralvidor.CommonData.ServiceOccurrenceMode ServiceOccMode
        {
            get { return _ServiceOccMode; }
            set { _ServiceOccMode = value; }
        }

        /// РЕЖИМ ИЗМЕРЕНИЯ ИМПЕДАНСА

        [XmlAttribute(AttributeName = "ICAMode")] public ICAMode IcaMode;

        /// ПАРАМЕТРЫ ПРОСМОТРА СИГНАЛА (СДВИГИ, МАСШТАБИРОВАНИЕ И Т.П.)

        [XmlAttribute(AttributeName = "View")]
        public long ViewTick
        {
            get { return active_viewtick; }
            set { active_viewtick = value; }
        }
        /// <summary>
        /// Backing store for ViewTick, which is saved under the "View" attribute. ViewTickGridSnap
        /// and ProcessViewTick are not saved.
        /// </summary>
        [XmlIgnore] long active_viewtick;
        
        [XmlIgnore] public long ViewTickGridSnap;
        
        [XmlIgnore] public long ProcessViewTick;

        [XmlAttribute(AttributeName = "Zoom")] public int ActiveLeadZoomed;

        /// ПАРАМЕТРЫ РЕЖИМА ТЕЛЕСКОПА

        [XmlAttribute(AttributeName = "Telescope")] public int TelescopeMode;
        [XmlAttribute(AttributeName = "TeleBegin")] public int TelescopeBegin;
        [XmlAttribute(AttributeName = "TeleEnd")] public int TelescopeEnd;

        /// ФЛАГИ РАБОТЫ С УСТРОЙСТВОМ
        
        [XmlIgnore] public bool DCCompensationPossible;

        [XmlIgnore] public bool ImpedanceOnlinePossible;

        [XmlIgnore] public ImpedanceRestrictionCode ImpedanceRestrictions = ImpedanceRestrictionCode.None;

        /// <summary>
        /// On read the int is cut to a byte before the cast, so only its low 8 bits survive; for
        /// example 0x1FF loads as 0xFF.
        /// </summary>
        [XmlAttribute(AttributeName = "ElectrodeType")] public int _StaticElectrodesFlags { get { return (int)StaticElectrodesFlags; } set { StaticElectrodesFlags = (ElectrodeHardwareFlags)(byte)value; } }
        
        [XmlIgnore] public bool ElectrodesTypeChanged;
        
        [XmlIgnore] public bool RecordMirroringPossible;
        
        [XmlIgnore] public bool ImpedanceMeasurementSuccess;

        /// <summary>
        /// Clears all five input-channel availability flags below; nothing else is reset.
        /// </summary>
        public void ResetInputChannelAvailableAttributes_()
        {
            Input_InfoValueChannelAvailable = false;
            Input_AccelerometerChannelAvailable = false;
            Input_SaturationChannelAvailable = false;
            Input_PulseChannelAvailable = false;
            Input_BioFeedbackChannelAvailable = false;
        }

        [XmlIgnore] public bool Input_InfoValueChannelAvailable;
        [XmlIgnore] public bool Input_AccelerometerChannelAvailable;
        [XmlIgnore] public bool Input_SaturationChannelAvailable;
        [XmlIgnore] public bool Input_PulseChannelAvailable;
        [XmlIgnore] public bool Input_BioFeedbackChannelAvailable;

        [XmlIgnore] public InfoValuesScope InfoValuesAssemblyLineChange;

        [XmlIgnore] public GeneralizedBodyPosition ActiveBodyPosition;
        
        [XmlIgnore] public uint AccelerometerValue;

        /// <summary>
        /// Always stores the accelerometer value and returns true only when ActiveBodyPosition
        /// actually changes. Any position with a bit set in the upper 16 bits is collapsed to the
        /// single value 0xffff0000. That collapsed value replaces a known position only when the
        /// current one is None. For example, if the active value is a non-None position P and the
        /// input is 0x00010002, it collapses, no change is made and the method returns false.
        /// </summary>
        public bool SetActiveBodyPosition(GeneralizedBodyPosition NewBodyPosition, uint AccelerometerValue)
        {
            this.AccelerometerValue = AccelerometerValue;
            if (ActiveBodyPosition != NewBodyPosition)
            {
                if (((uint)NewBodyPosition & 0xffff0000) > 0)
                {
                    NewBodyPosition = unchecked((GeneralizedBodyPosition)(int)0xffff0000);
                }
                bool bodyPositionChangedOrLost = true;

                if (ActiveBodyPosition != GeneralizedBodyPosition.None)
                {

                    if (NewBodyPosition == unchecked((GeneralizedBodyPosition)(int)0xffff0000))
                    {
                        bodyPositionChangedOrLost = false;
                    }
                }

                if (bodyPositionChangedOrLost)
                {
                    if (ActiveBodyPosition != NewBodyPosition)
                    {
                        ActiveBodyPosition = NewBodyPosition;
                        return true;
                    }
                }
            }
            return false;
        }

        [XmlIgnore] public DerivationPanelInfoValueMode Common_DerPanelInfoMode;

        /// <summary>
        /// ViewScrolling is true when GetSpeedModePermissions includes AllowViewScroll. Most of the
        /// listed operations are allowed only while scrolling is not permitted, two are allowed
        /// only in PSG exam mode, and 262400 and every unlisted operation are always allowed.
        /// </summary>
        public bool IsBoardScrollOperationSupported(ViewOperationEx ViewOp)
        {
            bool ViewScrolling = ((int)GetSpeedModePermissions() & (int)SpeedModePermissions.AllowViewScroll)>0;
            switch(ViewOp)
            {
                case (ViewOperationEx)1688849877045248L: return !ViewScrolling;
                case (ViewOperationEx)3659174714019840L: return !ViewScrolling;
                case (ViewOperationEx)1970324853755904L: return !ViewScrolling;
                case (ViewOperationEx)1125899923623936L: return !ViewScrolling;
                case (ViewOperationEx)3096224760598528L: return !ViewScrolling;
                case (ViewOperationEx)3377699737309184L: return !ViewScrolling;
                case (ViewOperationEx)1407374900334592L: return !ViewScrolling;
                case (ViewOperationEx)16781312L: return !ViewScrolling;
                case (ViewOperationEx)2533274807177216L: return !ViewScrolling;
                case (ViewOperationEx)17592202825728L: return !ViewScrolling;

                case (ViewOperationEx)25169920L: return ExamMode.IsPSG();
                case (ViewOperationEx)26218496L: return ExamMode.IsPSG();

                case (ViewOperationEx)524544L: return !ViewScrolling;
                case (ViewOperationEx)262400L: return true;
                case (ViewOperationEx)4194560L: return !ViewScrolling;
                case (ViewOperationEx)524800L: return !ViewScrolling;
                case (ViewOperationEx)1049088L: return !ViewScrolling;
            }
            return true;
        }

        /// <summary>
        /// An unsupported operation is replaced by 262400, which IsBoardScrollOperationSupported
        /// always accepts, so the result of this method always passes that check.
        /// </summary>
        public ViewOperationEx ValidateBoardScrollOperation(ViewOperationEx ViewOp)
        {
            if (!IsBoardScrollOperationSupported(ViewOp)) return (ViewOperationEx)262400L;
            return ViewOp;
        }

        /// <summary>
        /// Like ElectrodeType, the loaded int is cut to its low byte before it becomes a
        /// RelativeCardRecordState.
        /// </summary>
        [XmlAttribute(AttributeName = "RecMirroring")] public int __RecMirroringState { get { return (int)RecMirroringState; } set { RecMirroringState = (RelativeCardRecordState)(byte)value; } }
        [XmlIgnore] public RelativeCardRecordState RecMirroringState;

        /// <summary>
        /// True only when mirroring is possible on the device and the state is one of the two
        /// states named here; every other state gives false.
        /// </summary>
        [XmlIgnore] public bool RecordMirroringSwitchAvailable { get { return RecordMirroringPossible && (RecMirroringState == RelativeCardRecordState.RecordedMirroringReadyUnMirrored || RecMirroringState == RelativeCardRecordState.UnMirroredCase); } }

        [XmlIgnore] public bool SimulatorActive;

        /// ПРОЧЕЕ

        [XmlIgnore] int masterSamplingFrequency;
        /// <summary>
        /// A frequency of 0 returns 0.0 instead of dividing by zero. For example, at 500 Hz an
        /// offset of 1250 ticks gives 2.5 s. SecondsToTicks truncates toward zero, so 2.999 s at
        /// 500 Hz gives 1499.5, which becomes 1499, and a frequency of 0 gives 0 ticks.
        /// </summary>
        [XmlIgnore] public int MasterSamplingFrequency { get { return this.masterSamplingFrequency; } set { this.masterSamplingFrequency = value; } }
        public double TicksToSeconds(long Offset)
        {
            if (masterSamplingFrequency == 0) return 0.0;
            return (double)Offset / (double)masterSamplingFrequency;
        }
        public long SecondsToTicks(double Seconds)
        {
            return (long)(Seconds * masterSamplingFrequency);
        }

        [XmlIgnore]
        public int ViewAreaWidth;

        [XmlIgnore]
        public long TotalCollapsedSampleCountMax,
                    TotalExpandedSampleCountMax;

        [XmlIgnore]
        public long LockedTotalCollapsedSampleCountMax,
                    LockedTotalExpandedSampleCountMax;

        [XmlIgnore]
        public long TotalRecordedTranslatedSampleCount;

        [XmlIgnore]
        public long TotalRecordedConservedSampleCount;

        [XmlIgnore]
        public long FreeConserveSampleStart;

        [XmlIgnore]
        public long FreeConserveSampleStop;

        [XmlIgnore]
        public int EmitterChannelCount;

        [XmlIgnore]
        public int PositionedChannelCount;

        [XmlIgnore]
        public int ValidChannelCount;

        /// <summary>
        /// No clamping is applied, so the result is negative whenever FreeConserveSampleStop is
        /// below FreeConserveSampleStart.
        /// </summary>
        [XmlIgnore]
        public long FreeConserveSamples
        {
            get
            {
                return FreeConserveSampleStop - FreeConserveSampleStart;
            }
        }

        /// <summary>
        /// Visible data is judged only by the expanded sample maximum; the collapsed maximum and
        /// the recorded counts play no part.
        /// </summary>
        [XmlIgnore] public bool IsVisibleDataPresent { get { return TotalExpandedSampleCountMax > 0; } }
        [XmlIgnore] public bool IsEmitterChannelsPresent { get { return EmitterChannelCount > 0; } }

        [XmlIgnore] Depository.GraphicOccurrence _defaultOccurrence = null;
        [XmlIgnore] public Depository.GraphicOccurrence DefaultOccurrence { get { return _defaultOccurrence; } set { _defaultOccurrence = value; } }

        /// <summary>
        /// Follows the exam mode each time it is read, so it is true exactly when
        /// ExamMode.IsBiofeedback() is true.
        /// </summary>
        [XmlIgnore] public bool TrendAutoRecalculateEnable { get { return ExamMode.IsBiofeedback(); } }

        /// <summary>
        /// A value that is not defined in SpeedCode falls back to x10, so loading XML never stores
        /// an undefined speed code.
        /// </summary>
        [XmlAttribute(AttributeName = "Speed")] public Int32 __SpeedCode { get { return (int)SpeedCode; } set { if (Enum.IsDefined(typeof(SpeedCode), value)) SpeedCode = (SpeedCode)value; else SpeedCode = SpeedCode.x10; } }

        [XmlIgnore] SpeedCode _SpeedCode = SpeedCode.x10;
        [XmlIgnore] public SpeedCode SpeedCode { get { return _SpeedCode; } set { _SpeedCode = value; } }

        /// <summary>
        /// The getter and the setter both map any value outside 0..7 to x10; for example, setting 9
        /// stores x10, and a stored code outside that range reads back as the x10 index.
        /// </summary>
        [XmlIgnore]
        public int SpeedIndex
        {
            get
            {
                int u = (int)SpeedCode;
                if (u < 0 || u > 7) u = (int)CommonData.SpeedCode.x10;
                return u;
            }
            set
            {
                if (value < 0 || value > 7) value = (int)CommonData.SpeedCode.x10;
                SpeedCode = (CommonData.SpeedCode)value;
            }
        }

        [XmlIgnore] public double CustomSpeedFactor = 1;

        /// <summary>
        /// In PSG mode both speed change and view scroll are allowed; in every other mode the fixed
        /// mask 35 is returned. IsBoardScrollOperationSupported uses this result to decide the
        /// scroll rule.
        /// </summary>
        public SpeedModePermissions GetSpeedModePermissions()
        {
            if (ExamMode.IsPSG()) return SpeedModePermissions.AllowSpeedChange | SpeedModePermissions.AllowViewScroll;
            return (SpeedModePermissions)35;
        }

        /// <summary>
        /// Both hash codes start at -1 and are not serialized, so after a clone or a load they keep
        /// whatever value they held or -1.
        /// </summary>
        [XmlIgnore] public int FilterHashCode = -1;
        [XmlIgnore] public int MeasureOccurrenceFilteHashCode = -1;

        [XmlIgnore] public bool MultiThreadingEnabled = true;

        [XmlAttribute(AttributeName = "InputAllowed")] public bool InputAllowed = false;

        [XmlIgnore] public bool Inputing = false;
        
        [XmlIgnore] public SessionExaminationMode ExamMode = SessionExaminationMode.None;
        
        [XmlElement(ElementName = "Fir")] public FirSpecification FirSpec = null;
        [XmlElement(ElementName = "FirName")] public string FirSpecCompactFileName = null;
        [XmlElement(ElementName = "NotchMode")] public int NotchInterfaceMode;
        [XmlIgnore] public bool ElectrodesAreShorted = false;

        [XmlIgnore] public WaterMarkDrawMode WaterMarkMode = WaterMarkDrawMode.None;
        /// <summary>
        /// Sets or clears only the bits given in Mode and leaves the rest alone; for example,
        /// clearing B from A|B leaves A.
        /// </summary>
        public void SetWaterWarkMode(WaterMarkDrawMode Mode, bool State)
        {
            if (State) WaterMarkMode |= Mode;
            else WaterMarkMode &= ~Mode;
        }

        [XmlIgnore]
        public bool FilterHistoryOverrideEnabled;

        [XmlIgnore] public int OverlayMarkerMode;
        [XmlIgnore] public int OverlayMarkerPos = 100;

        [XmlIgnore] public string LocalTimer;
        [XmlIgnore] public string ManualTimer;

        [XmlIgnore] public MediaPlaybackStatus PlaybackStatus;

        /// <summary>
        /// Starts as Guid.Empty and is saved under the "GUID" attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "GUID")] public System.Guid ExamGuid = Guid.Empty; // Associated examination unique identifier

        [XmlAttribute(AttributeName = "State")] public SessionDisplayState DisplayState = SessionDisplayState.Shown; // session selected state
        [XmlIgnore] public int LeadPanelState = 1; // session selected state

        [XmlAttribute(AttributeName = "ActiveLead")] public int ActiveLeadPositionIndex = -1; // active derivation index
        [XmlIgnore] public int LastActiveLeadPositionIndex = -1; // active derivation index

        [XmlIgnore] public bool InvalidReferentsAllowed;

        [XmlIgnore] public bool ImpedanceCommutationAllowed = true; // to prevent double order sending

        [XmlIgnore] public CommonData.ViewOperationEx ActiveOperationMode;

        /// <summary>
        /// Both flag sets start with all eight low bits set. Only StaticElectrodesFlags is saved,
        /// through the ElectrodeType proxy.
        /// </summary>
        [XmlIgnore] public Ralvidor.Essentials.Smart.ElectrodeHardwareFlags ActiveElectrodesFlags = (Ralvidor.Essentials.Smart.ElectrodeHardwareFlags)255;
        [XmlIgnore] public Ralvidor.Essentials.Smart.ElectrodeHardwareFlags StaticElectrodesFlags = (Ralvidor.Essentials.Smart.ElectrodeHardwareFlags)255;

        /// <summary>
        /// Left without any XML attribute, so XmlSerializer writes this public field as an element
        /// named after the field.
        /// </summary>
        public SleepStageSet SleepStages;

        /// <summary>
        /// Starts at the same operation value that ValidateBoardScrollOperation falls back to.
        /// </summary>
        [XmlIgnore] public CommonData.ViewOperationEx Common_BoardScrollOperation = (CommonData.ViewOperationEx)262400L;

        /// <summary>
        /// A shallow copy, so FirSpec, SleepStages and DefaultOccurrence are shared with the clone,
        /// not duplicated.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The only member marked for XML here is TestSignalActive; the other members carry XmlIgnore.
    /// </summary>
    public class SessionSharedParameters : ICloneable
    {
        public SessionSharedParameters()
        {
        }

        [XmlIgnore]
        public LinkedContentType LinkedContent;

        /// <summary>
        /// Can be changed only through SetRecording; Recording exposes it read-only.
        /// </summary>
        [XmlIgnore]
        private bool _recording;

        [XmlIgnore]
        public bool Recording { get { return _recording;} }

        public void SetRecording(bool recording)
        {
            _recording = recording;
        }
        
        /// <summary>
        /// True when any bit of type is also set in LinkedContent; for example, with bits 1 and 4
        /// set, asking for 4 gives true and asking for 2 gives false.
        /// </summary>
        public bool LinkedContentActivated(LinkedContentType type)
        {
            return ((short)LinkedContent & (short)type) > 0;
        }

        /// <summary>
        /// Volatile, so changes made by one thread are seen by other threads that read it without a
        /// lock.
        /// </summary>
        [XmlIgnore]
        public volatile bool ProcessLock;

        [XmlIgnore] private Depository.GraphicOccurrence _activeProbeOccurrence;
        [XmlIgnore] public Depository.GraphicOccurrence ActiveProbeOccurrence { get { return _activeProbeOccurrence; } set { _activeProbeOccurrence = value; } }

        [XmlIgnore]
        public bool ReviewMode;

        [XmlAttribute(AttributeName = "Test")]
        public bool TestSignalActive;

        [XmlIgnore] int _Input_InfoValueChannelFlags = 0;
        [XmlIgnore] public int Input_InfoValueChannelFlags { get{ return _Input_InfoValueChannelFlags; } set{ _Input_InfoValueChannelFlags = value; } }

        /// <summary>
        /// Each instance creates its own container, but Clone copies only the reference, so a clone
        /// and its source share one FilterContainer.
        /// </summary>
        [XmlIgnore]
        public FilterContainer Filters = new FilterContainer();

        /// <summary>
        /// MemberwiseClone already returns this type, so the as-cast never yields null here.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone() as SessionSharedParameters;
        }
    }
}
