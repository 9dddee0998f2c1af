/*
 * Moves samples from each device's raw hardware buffer into a per-device cyclic conserve matrix,
 * then translates that matrix into the bound session's data sources and writes recorded spans to
 * the bound document. ConserveDataAll runs the first stage and advances each conserve matrix's
 * TickStop. TranslateDataAll runs the second and advances TickStart, so the gap between the two is
 * data conserved but not yet translated. Both stages share the ConserveDataSource array under the
 * ConserveKeeper lock. SetParameters must run first, then DeployConserveDataSource for each
 * device. CompleteDataProcessing drains what is left, and Close releases the array.
 */
namespace Ralvidor.EEG9
{
    using System;
    using System.Collections.Generic;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;
    using Ralvidor.EEG9.ERP;
    using Ralvidor.EEG9.Managers;
    using Ralvidor.Hardware;
    using Ralvidor.ObsaNor;
    using Depository = Ralvidor.ObsaNor.Depository;

    using NLog;

    /// <summary>
    ///  Данные с устройств поступают на группу буферов (Буфер Сырых Данных) в определенном формате.
    /// Дублирующая группа буферов - "Окончательные Данные", предназначена для работы со специализированными классами типа Session.
    /// Требуется провести процедуру трансляции сырых данных через перемещение данных между этими двумя буферами.
    /// Одновременно со сменой формата производится работа с некоторыми амплитудными данными.
    /// </summary>
    internal class DeviceAssemblyLine : IERPSessionDataFiller
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set to true by AllocateConserveDataSources and back to false by
        /// DestroyConserveDataSources. ConserveDataAll, TranslateConservedData,
        /// RecordTranslatedData and TranslateDataAll return at once while it is false, so no data
        /// moves before SetParameters has run or after Close.
        /// </summary>
        private bool Deployed;
        private InputDataType inputDataType;

        /// <summary>
        /// Together with inputDataType, this decides whether ConserveDataAll copies raw data at
        /// all. With Montage input and this flag false, only the impedance command is fired and the
        /// conserve matrices stay untouched.
        /// </summary>
        private bool CaptureEEGWindowMode;
        /// <summary>
        /// Indexed directly with DeviceList[0] by RecordTranslatedData, FlushDataPortion and
        /// CheckDiskSpace, so the list must hold at least one device once data flows. Its Count
        /// also sizes the conserve array in SetParameters.
        /// </summary>
        private List<DeviceInput> DeviceList;
        private Session BoundSession;

        /// <summary>
        /// While the state is InProgress, TranslateConservedData feeds every translated sample into
        /// the emitter's StatMsrValues. The state is held at Processing only for the duration of
        /// EmitterStatsCallBack and is then returned to Idle.
        /// </summary>
        public enum StatisticAccumulatorState
        {
            Idle,
            InProgress,
            Processing
        }

        public StatisticAccumulatorState StatAccumulatorState = StatisticAccumulatorState.Idle;

        /// <summary>
        /// Sample count that StatMsrValues must reach before an emitter's statistics are marked
        /// complete. A value of zero keeps every emitter from ever completing, because of the
        /// explicit zero check in TranslateConservedData.
        /// </summary>
        public long EmitterStatisticsAccumulationTarget = 0;

        /// <summary>
        /// Invoked once per TranslateConservedData call in which at least one emitter completed its
        /// statistics. While it is null, no statistics are ever marked complete, because completion
        /// is set only when the callback exists.
        /// </summary>
        public EmitterStatsAccumulatedCallBack EmitterStatsCallBack = null;

        public GARLARADocument BoundDocument { get; private set; }

        public float _TestReverseCalibrationUnitsPerSample = 0;
        /// <summary>
        /// When it is greater than zero, every ordinary data sample is rescaled by this value
        /// divided by the emitter's UnitsPerSample. For example, 0.5 over 0.25 doubles a raw value
        /// of 100 to 200. Zero, which ResetDataTranslateParameters restores, disables the
        /// rescaling.
        /// </summary>
        public float TestReverseCalibrationUnitsPerSample
        {
            get { return this._TestReverseCalibrationUnitsPerSample; }
            set
            {
                // uV per sample
                _TestReverseCalibrationUnitsPerSample = value;
            }
        }

        /// <summary>
        /// Gates the EventTranslatedData notification at the end of TranslateDataAll. Both
        /// ResetDataTranslateParameters and CompleteDataProcessing clear it, so the final drain
        /// does not fire that event.
        /// </summary>
        public bool ConserveEnabled = false;

        // ------ DataRecord Issues
        private bool LocalRecordModeLast = false;

        /// <summary>
        /// The targets are copied into the counters each time a qualifying stimulus bit is seen on
        /// the synchro channel. Each counter then sets its own flag bit on that many following
        /// samples, decrementing once per sample until it reaches zero.
        /// </summary>
        internal int DurationLeftTarget = 0;       //ความนานของการส่งสัญญาณซ้าย
        internal int DurationLeftCount = 0;        //การนับขณะส่งสัญญาณซ้าย 
        internal int DurationRightTarget = 0;       //ความนานของการส่งสัญญาณขวา
        internal int DurationRightCount = 0;        //การนับขณะส่งสัญญาณขวา 

        // UserButton Issues

        private bool LeftHardwareButtonPressed = false;
        /// <summary>
        /// These hold the level seen on the previous trigger sample, so Button1 and Button2 are
        /// reported only on a released-to-pressed transition, not on every sample while the bit
        /// stays set.
        /// </summary>
        private bool RightHardwareButtonPressed = false;
        private long LeftHardwareButtonPressedTick = 0;
        private long RightHardwareButtonPressedTick = 0;

        // ExternalEvent Issues
        private bool ExternalEventProcessing = false;
        /// <summary>
        /// Passed negated to StartExternalEventCluster. It is cleared when a cluster ends because
        /// the trigger bits dropped, and set again when trigger bits arrive outside recording or on
        /// reset.
        /// </summary>
        private bool ExternalEventProcessingBreach = true;
        // ---
        private bool TimeCorrectionDebug = false;
        /// <summary>
        /// Created fresh by InitTimeCorrection only when time-correction parameters and at least
        /// one device exist. It stays null otherwise, and every user checks for null before use.
        /// </summary>
        private TimeCorrectionController TimeCorrection;
        /// <summary>
        /// One-shot flag raised by Break and consumed by the next AnalyseTimePortion call. That
        /// call upgrades a JustAdd time analysis to Addition and then clears the flag.
        /// </summary>
        private bool TimeBreak = false;
        /// <summary>
        /// Guards the ConserveDataSource array reference and the matrices inside it. Allocation,
        /// release, deployment, both passes of ProcessConserveData and the translation pass of
        /// TranslateDataAll all hold it.
        /// </summary>
        private object ConserveKeeper = new object();
        /// <summary>
        /// One slot per device, indexed by the resource's DeviceIndex rather than by list position.
        /// Slots start null and are filled by DeployConserveDataSource. AnalyseTimePortion and
        /// TranslateDataAll skip a null slot, but TransferRawData and TranslateConservedData do not
        /// check for one.
        /// </summary>
        private DataSource[] ConserveDataSource = null;
        // ---
        private int OffsetCalibrationIntervalSec = 1;

        /// <summary>
        /// The instance does nothing useful until SetParameters supplies the session, document and
        /// device list and allocates the conserve array.
        /// </summary>
        public DeviceAssemblyLine()
        {
        }

        /// <summary>
        /// Restores the per-run counters, button and external-event state, and the calibration
        /// rescale. ExternalEventManager is reset against the current BoundSession, so this must
        /// run after BoundSession is assigned, as SetParameters does.
        /// </summary>
        private void ResetDataTranslateParameters()
        {
            this.ConserveEnabled = false;

            LocalRecordModeLast = false;

            DurationLeftTarget = 0;       //ความนานของการส่งสัญญาณซ้าย
            DurationLeftCount = 0;        //การนับขณะส่งสัญญาณซ้าย 
            DurationRightTarget = 0;       //ความนานของการส่งสัญญาณขวา
            DurationRightCount = 0;        //การนับขณะส่งสัญญาณขวา 

            OffsetCalibrationIntervalSec = 1;


            // ------
            LeftHardwareButtonPressed = false;
            RightHardwareButtonPressed = false;
            LeftHardwareButtonPressedTick = 0;
            RightHardwareButtonPressedTick = 0;

            ExternalEventProcessing = false;
            ExternalEventProcessingBreach = true;

            this.TestReverseCalibrationUnitsPerSample = 0;
            ExternalEventManager.Reset(this.BoundSession);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="BoundSession"></param>
        /// <param name="BoundDocument"></param>
        /// <param name="DeviceList"></param>
        /// <param name="inputDataType"></param>
        /// <param name="CaptureEEGWindowMode"></param>
        public void SetParameters(
            Session BoundSession,
            GARLARADocument BoundDocument,
            List<DeviceInput> DeviceList,
            InputDataType inputDataType,
            bool CaptureEEGWindowMode)
        {
            // Binds the session, document and devices for a new run. The order matters:
            // ResetDataTranslateParameters reads BoundSession, and the conserve array is sized
            // from DeviceList.Count, so a null device list throws here.
            this.BoundSession = BoundSession;
            this.BoundDocument = BoundDocument;
            this.DeviceList = DeviceList;

            this.inputDataType = inputDataType;
            this.CaptureEEGWindowMode = CaptureEEGWindowMode;

            ResetDataTranslateParameters();

            // Replaces the whole array, so any slots filled by an earlier DeployConserveDataSource
            // are lost. Each device must be deployed again after every SetParameters call.
            AllocateConserveDataSources(DeviceList.Count);
        }

        /// <summary>
        /// Stops time correction if it was started, then drops the conserve array. Once Deployed is
        /// false, later conserve and translate calls return without work.
        /// </summary>
        public void Close()
        {
            if (this.TimeCorrection != null)
            {
                this.TimeCorrection.Stop();
            }

            DestroyConserveDataSources();
        }

        /// <summary>
        /// Clears the start times so that UpdateInputSessionTime can fill them from the first
        /// scanned timestamps. The time controller is rebuilt from the first device's resource.
        /// </summary>
        public void InitTimeCorrection()
        {
            this.TimeCorrection = null;

            if (this.BoundSession != null)
            {
                // In the RecordingProvided state the global input and record start times are kept,
                // so only the local times are restarted.
                if (this.BoundSession.Input.State != ProcessingSecureState.RecordingProvided)
                {
                    this.BoundSession.Info.GlobalInputStartDateTime = DateTime.MinValue;
                    this.BoundSession.Info.GlobalRecStartDateTime = DateTime.MinValue;
                }
                this.BoundSession.Info.LocalInputStartDateTime = DateTime.MinValue;
                this.BoundSession.Info.LocalRecStartDateTime = DateTime.MinValue;
                this.BoundSession.Info.TimeUpdated = false;
                
                if (Config.Data.SysPar.TimeCorrPar != null && this.DeviceList != null && this.DeviceList.Count > 0)
                {
                    // The cast yields null when the first device's resource is not multichannel;
                    // that null is passed on to Start unchanged.
                    Resource_MultiChannel resource = this.DeviceList[0].ActiveDeviceDescription.Resource as Resource_MultiChannel;

                        this.TimeCorrection = new TimeCorrectionController(Config.Data.SysPar.TimeCorrPar);
                        this.TimeCorrection.Start(this.BoundSession, resource);
                }
            }
        }

        /// <summary>
        /// Requests that the next time analysis be treated as a break in continuity. It only sets
        /// TimeBreak; AnalyseTimePortion acts on it.
        /// </summary>
        public void Break()
        {
            this.TimeBreak = true;
        }

        /// <summary>
        /// Fills each start time only while it still holds DateTime.MinValue, so the first call
        /// after InitTimeCorrection wins. Input start times are taken only while no recorded sample
        /// has been conserved yet.
        /// </summary>
        private void UpdateInputSessionTime(DateTime ScanDateTime, bool LocalRecording)
        {
            if (BoundSession.Parameters.TotalRecordedConservedSampleCount == 0)
            {
                // The global input start is set only in the Provided state. In the other states it
                // is left at whatever InitTimeCorrection kept.
                if (this.BoundSession.Input.State == ProcessingSecureState.Provided)
                {
                    if (this.BoundSession.Info.GlobalInputStartDateTime == DateTime.MinValue)
                    {
                        this.BoundSession.Info.GlobalInputStartDateTime = ScanDateTime;
                    }
                }
                if (this.BoundSession.Info.LocalInputStartDateTime == DateTime.MinValue)
                {
                    this.BoundSession.Info.LocalInputStartDateTime = ScanDateTime;
                }
            }

            // TimeUpdated makes this block run once per recording start; InitTimeCorrection clears
            // it again. The log line is written only the first time LocalRecStartDateTime is set.
            if (LocalRecording && !this.BoundSession.Info.TimeUpdated)
            {
                if (this.BoundSession.Info.GlobalRecStartDateTime == DateTime.MinValue)
                {
                    this.BoundSession.Info.GlobalRecStartDateTime = ScanDateTime;
                }
                if (this.BoundSession.Info.LocalRecStartDateTime == DateTime.MinValue)
                {
                    this.BoundSession.Info.LocalRecStartDateTime = ScanDateTime;
                    logger.Info("Record start time: " + ScanDateTime.ToDetailedTimeString(true));
                }

                this.BoundSession.Info.TimeUpdated = true;
            }
        }

        /// <summary>
        /// Called for the first device after its data has been copied but before its TickStop
        /// advances. It derives the record on/off transition and feeds the time-correction
        /// controller. A missing conserve array, slot or matrix makes it return silently.
        /// </summary>
        private void AnalyseTimePortion(DateTime ScanDateTime, DeviceInput device, long ConserveTicks, bool LocalRecording, TimeAnalyseMode mode)
        {
            if (ConserveDataSource == null)
            {
                return;
            }
            Resource_Base resource = device.ActiveDeviceDescription.Resource;
            DataSource dataSource = ConserveDataSource[resource.DeviceIndex];

            if (dataSource == null)
            {
                return;
            }

            CyclicDataMatrix<int> matrix = (CyclicDataMatrix<int>)dataSource.AccessMatrix();

            if (matrix == null)
            {
                return;
            }

            // TickStop has not yet been advanced for this portion, so offset is the absolute
            // conserve position of the portion's first sample.
            long offset = matrix.TickStop;

            long totalTicks = dataSource.RecordedTickCount;
            
            // Управление включением/выключением записи
            RecordSwitchState recordSwitch = RecordSwitchState.None;
            bool localRecordTurn = false;

            // A two-state edge detector over LocalRecordModeLast. Off then on gives Start, on then
            // on gives Middle, on then off gives Stop, and off then off gives Off. Only the Start
            // edge sets localRecordTurn.
            if (LocalRecording)
            {
                if (!this.LocalRecordModeLast)
                {
                    recordSwitch = RecordSwitchState.Start;
                    this.LocalRecordModeLast = true;
                    localRecordTurn = true;
                }
                else
                {
                    recordSwitch = RecordSwitchState.Middle;
                }
            }
            else if (!LocalRecording)
            {
                if (this.LocalRecordModeLast)
                {
                    recordSwitch = RecordSwitchState.Stop;
                    this.LocalRecordModeLast = false;
                }
                else
                {
                    recordSwitch = RecordSwitchState.Off;
                }
            }

            // A pending Break upgrades JustAdd to Addition once. Any other mode is left as is, and
            // the flag is cleared in both cases.
            if (this.TimeBreak)
            {
                if (mode == TimeAnalyseMode.JustAdd)
                {
                    mode = TimeAnalyseMode.Addition;
                }
                this.TimeBreak = false;
            }

            // RecordedTickCount has already been increased by TransferRawData for this portion.
            // Subtracting the portion length gives the recorded count at its start; for example,
            // 1200 recorded minus 200 ticks gives 1000.
            long departureOffset = totalTicks - ConserveTicks;

            Depository.Occurrence singleCoincidence = null;
            // On the recording Start edge, a recent probe lying within one second of master
            // sampling frequency of this portion is re-anchored. For example, at 500 Hz a probe
            // 300 ticks away qualifies but one 600 away does not. It is then moved to the recorded
            // position plus the initial offset and stamped with the scan time.
            if (localRecordTurn)
            {
                Depository.GraphicOccurrence recentProbe = this.BoundSession.Depository.GetRecentProbe();
                if (recentProbe != null)
                {
                    if (Math.Abs(offset - recentProbe.ExpandedInputOffset) < this.BoundSession.Parameters.MasterSamplingFrequency)
                    {
                        singleCoincidence = recentProbe;
                        long initial = 0;
                        if (TimeCorrection != null)
                        {
                            initial = this.TimeCorrection.InitialStartRecordedTicks;
                        }
                        else
                        {
                            initial = BoundSession.Parameters.LockedTotalExpandedSampleCountMax;
                        }
                        recentProbe.ExpandedOffset = departureOffset + initial;
                        recentProbe.AbsoluteDateTime = ScanDateTime;
                    }
                }
            }

            // BoundSession was already dereferenced above when a recording Start edge occurs, so
            // this guard only protects the time updates that follow.
            if (BoundSession == null)
            {
                return;
            }

            this.UpdateInputSessionTime(ScanDateTime, LocalRecording);

            if (this.TimeCorrection != null)
            {
                // The matched probe, if any, and the record transition are passed along, so the
                // controller sees each Start or Stop edge exactly once.
                this.TimeCorrection.AddTick(ScanDateTime, device, offset, totalTicks, ConserveTicks, singleCoincidence, recordSwitch, mode);
            }
        }
        
        /// <summary>
        /// Runs under the lock so that no conserve or translate pass sees a half-built array.
        /// Deployed is raised only together with the new array.
        /// </summary>
        private void AllocateConserveDataSources(int Count)
        {
            lock (this.ConserveKeeper)
            {
                this.ConserveDataSource = new DataSource[Count];
                this.Deployed = true;
            }
        }
        
        /// <summary>
        /// Deployed is lowered before the array is released, both under the lock, so a pass that
        /// checks Deployed and then the array sees a consistent pair.
        /// </summary>
        private void DestroyConserveDataSources()
        {
            lock (this.ConserveKeeper)
            {
                this.Deployed = false;
                this.ConserveDataSource = null;
            }
        }
         
        /// <summary>
        /// 
        /// </summary>
        /// <param name="device"></param>
        /// <param name="ConserveSeconds"></param>
        /// <returns></returns>
        internal bool DeployConserveDataSource(DeviceInput device, int ConserveSeconds)
        {
            // Builds the conserve slot for one device with a cyclic window of ConserveSeconds
            // worth of samples. It returns false when the resource is not multichannel or the
            // window cannot be deployed. It relies on SetParameters having allocated the array.
            lock (this.ConserveKeeper)
            {
                DeviceDescription deviceDescription = device.ActiveDeviceDescription;
                Resource_MultiChannel resource = deviceDescription.Resource as Resource_MultiChannel;

                if (resource == null)
                {
                    return false;
                }

                int deviceIndex = resource.DeviceIndex;
                int SamplingFrequency = (int)resource.EmitterFactory.SamplingFrequency;

                this.ConserveDataSource[deviceIndex] = new DataSource(MatrixDataType.Integer32, SamplingFrequency);
                this.ConserveDataSource[deviceIndex].Lines = resource.InputHardwareChannelCountExternal;

                // For example, 10 seconds at 500 Hz gives 5000 samples. Zero seconds, or a zero
                // sampling frequency, falls back to a 1000-sample window.
                long samples = ConserveSeconds * SamplingFrequency;
                if (samples == 0)
                {
                    samples = 1000;
                }

                // Starting both counters at zero makes the first RecordTranslatedData scan begin
                // at sample zero and makes recorded offsets count from this deployment.
                this.ConserveDataSource[deviceIndex].RecordEventScanStart = 0;
                this.ConserveDataSource[deviceIndex].RecordedTickCount = 0;
                if (!this.ConserveDataSource[deviceIndex].DeployMatrixWindow(samples, true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies ConserveTicks interleaved samples from the device's DataOut buffer into the
        /// cyclic conserve matrix, starting at TickStop. TickStop itself is not advanced here;
        /// ProcessConserveData does that later. Only the synchro channel is inspected, for buttons
        /// and external events, and tagged with the recording state.
        /// </summary>
        private void TransferRawData(DeviceInput device, long ConserveTicks, bool LocalRecording)
        {
            Resource_MultiChannel resourse = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;

            // The synchro channel index is looked up from the emitter descriptions. If no such
            // emitter exists, the index will not match any channel and no tagging or event
            // detection happens.
            int Trigger_Channel = resourse.EmitterFactory.GetEmitterDescriptionIndexBackward(UID.SynchroroEvents);
            int ChannelCount = resourse.InputHardwareChannelCountExternal;

            DataSource dataSource = ConserveDataSource[resourse.DeviceIndex];
            CyclicDataMatrix<int> matrix = (CyclicDataMatrix<int>)dataSource.AccessMatrix();

            long initialOffset = matrix.TickStop;

            long end = matrix.TickStop + ConserveTicks;
            for (long j = 0; j < ConserveTicks; j++)
            {
                for (int i = 0; i < ChannelCount; i++)
                {
                    int value = resourse.DataBuffer.DataOut[j * ChannelCount + i];

                    // The write position wraps around the window. For example, with TickStop 4998,
                    // j 3, a 5000-sample window, 8 lines and channel 2, the index is (5001 % 5000)
                    // * 8 + 2 = 10.
                    long index = ((matrix.TickStop + j) % dataSource.WindowSamples) * dataSource.Lines + i;

                    if (i == Trigger_Channel)
                    {
                        // Any bit of this mask counts as trigger activity. Button detection and
                        // external-event clustering run only on such samples; the else branch
                        // handles samples with none of those bits.
                        if ((value & 0xF0C09E) > 0)
                        {
                            if (this.EventUserButtonPressed != null)
                            {
                                UserButtonFlags buttonFlag = UserButtonFlags.None;
                                long synchroOffset = initialOffset + j;
                                // Bit 0x02 drives the left button and 0x04 the right. Each reports
                                // a press only when the bit was clear on the previous trigger
                                // sample. While a bit is clear, the current offset is stored as
                                // that button's tick.
                                if ((value & 0x02) > 0)
                                {
                                    if (!this.LeftHardwareButtonPressed)
                                    {
                                        buttonFlag |= UserButtonFlags.Button1;
                                    }
                                    this.LeftHardwareButtonPressed = true;
                                }
                                else
                                {
                                    this.LeftHardwareButtonPressed = false;
                                    this.LeftHardwareButtonPressedTick = synchroOffset;
                                }
                                if ((value & 0x04) > 0)
                                {
                                    if (!this.RightHardwareButtonPressed)
                                    {
                                        buttonFlag |= UserButtonFlags.Button2;
                                    }
                                    this.RightHardwareButtonPressed = true;
                                }
                                else
                                {
                                    this.RightHardwareButtonPressed = false;
                                    this.RightHardwareButtonPressedTick = synchroOffset;
                                }
                                if (buttonFlag != UserButtonFlags.None)
                                {
                                    this.EventUserButtonPressed(this, new UserButtonPressedEventArgs(buttonFlag, synchroOffset, DateTime.Now));
                                }
                            }
                            // A trigger during recording opens one external-event cluster and
                            // keeps it open until the trigger bits vanish or recording stops. The
                            // sample offset is the locked expanded count plus the recorded count;
                            // the time offset is the conserve position.
                            if (LocalRecording)
                            {
                                if (!this.ExternalEventProcessing)
                                {
                                    long sampleOffset = BoundSession.Parameters.LockedTotalExpandedSampleCountMax + dataSource.RecordedTickCount;

                                    long timeOffset = initialOffset + j;
                                    ExternalEventManager.StartExternalEventCluster(sampleOffset, timeOffset, !this.ExternalEventProcessingBreach);
                                    this.ExternalEventProcessing = true;
                                }
                            }
                            else
                            {
                                if (this.ExternalEventProcessing)
                                {
                                    long sampleOffset = BoundSession.Parameters.LockedTotalExpandedSampleCountMax + dataSource.RecordedTickCount;
                                    long timeOffset = initialOffset + j;
                                    ExternalEventManager.StopExternalEventCluster(sampleOffset, timeOffset);
                                    this.ExternalEventProcessing = false;
                                }
                                // Trigger activity outside recording closes any open cluster and
                                // marks a breach, so the next cluster started during recording is
                                // flagged differently from one that follows a quiet gap.
                                this.ExternalEventProcessingBreach = true;
                            }
                        }
                        else
                        {
                            // A sample with no trigger bits releases both buttons without
                            // recording press ticks, and closes an open cluster with the breach
                            // cleared.
                            this.LeftHardwareButtonPressed = false;
                            this.RightHardwareButtonPressed = false;
                            if (this.ExternalEventProcessing)
                            {
                                long sampleOffset = BoundSession.Parameters.LockedTotalExpandedSampleCountMax + dataSource.RecordedTickCount;
                                long timeOffset = initialOffset + j;
                                ExternalEventManager.StopExternalEventCluster(sampleOffset, timeOffset);
                                this.ExternalEventProcessing = false;
                                this.ExternalEventProcessingBreach = false;
                            }
                        }

                        // Every synchro sample is tagged with exactly one of 0x1000 (recording) or
                        // 0x2000 (not recording). RecordTranslatedData later uses 0x1000 to decide
                        // which spans reach the disk. RecordedTickCount grows by one per recorded
                        // synchro sample.
                        if (LocalRecording)
                        {
                            dataSource.RecordedTickCount++;
                            value &= ~0x2000;
                            value |= 0x1000;
                        }
                        else
                        {
                            value &= ~0x1000;
                            value |= 0x2000;
                        }
                    }
                    matrix.data[index] = value;
                }
                // Fires once per tick of the first device. For example, a 250-tick portion raises
                // EventParasiteTimers 250 times.
                if (resourse.DeviceIndex == 0)
                {
                    FireParasiteTimers();
                }
            }
        }

        /// <summary>
        /// Looks for the first sample in this portion whose last channel has any bit of 0x101 set,
        /// and reports at most one stimulus detection per call. The recorded offset advances by j
        /// only while recording, so outside recording it stays at the recorded total.
        /// </summary>
        private void CheckEventChannel(DeviceInput device, long ConserveTicks, bool Recorded)
        {
            Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
            int ChannelCount = resource.InputHardwareChannelCountExternal;
            int TriggerChannel = ChannelCount - 1;

            for (int j = 0; j < ConserveTicks; j++)
            {
                int value = resource.DataBuffer.DataOut[j * ChannelCount + TriggerChannel];
                if ((value & 0x101) > 0)
                {
                    // FreeConserveSampleStop still holds the position before this portion, because
                    // ProcessConserveData updates it only after this call.
                    long offset = BoundSession.Parameters.FreeConserveSampleStop + j;
                    long recOffset = BoundSession.Parameters.TotalRecordedConservedSampleCount;
                    if (Recorded)
                    {
                        recOffset += j;
                    }

                    Program.DeviceController.LaunchStimDetectEvent(offset, recOffset, Recorded);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs three steps in a fixed order. First it copies every device's data, then it runs
        /// time analysis and stimulus detection for the first device, and only then advances each
        /// TickStop. The later steps read TickStop as the start of the new portion, so the order
        /// matters. The session counters updated last are passed to FireGatheredData.
        /// </summary>
        private void ProcessConserveData(long ConserveTicks)
        {
            // The timestamp is taken before any copying, so the gathered-data event reports when
            // collection of this portion began.
            DateTime collectTime = new DateTime(MyStopWatch.GetTimestamp());

            // Recording is read once, so every device and every sample in this portion is tagged
            // with the same recording state.
            bool Recording = this.BoundSession.SharedParameters.Recording;

            DateTime devTime = DateTime.MinValue;
            DateTime termTime = DateTime.MinValue;

            lock (this.ConserveKeeper)
            {
                if (this.ConserveDataSource == null)
                {
                    return;
                }
                foreach (DeviceInput device in Program.DeviceController.DeviceList)
                {
                    Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;

                    // The scan time is set back from the device clock by the duration of the ready
                    // ticks. For example, 250 ticks at 500 Hz gives 500 ms, so a device time of
                    // 10:00:01.000 yields 10:00:00.500.
                    if (resource.DeviceIndex == 0)
                    {
                        int nticks = resource.DataBuffer.TicksTotalReady;
                        devTime = resource.deviceCurrentTime;
                        double msPeriod = 1000.0 * (double)nticks / (double)resource.EmitterFactory.SamplingFrequency;
                        termTime = devTime.AddMilliseconds(-msPeriod);
                    }
                    this.TransferRawData(device, ConserveTicks, Recording);
                }
            }

            long Offset = 0;
            long ExpandedOffset = 0;
            
            // The lock is released and taken again between the copy pass and the advance pass.
            // Each pass rechecks for a null array, since Close may release it in between.
            lock (this.ConserveKeeper)
            {
                if (this.ConserveDataSource == null)
                {
                    return;
                }
                foreach (DeviceInput device in Program.DeviceController.DeviceList)
                {
                    Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
                    if (resource.DeviceIndex == 0)
                    {
                        this.AnalyseTimePortion(termTime, device, ConserveTicks, Recording, TimeAnalyseMode.JustAdd);
                        if (Program.DeviceController.StimCalibrationRequired)
                        {
                            this.CheckEventChannel(device, ConserveTicks, Recording);
                        }
                    }
                }

                long lastOffset = 0;

                foreach (DeviceInput device in Program.DeviceController.DeviceList)
                {
                    Resource_Base resource = device.ActiveDeviceDescription.Resource;

                    CyclicDataMatrix<int> matrix = (CyclicDataMatrix<int>)this.ConserveDataSource[resource.DeviceIndex].AccessMatrix();

                    // Each device's TickStop moves forward by the same amount. Only the first
                    // device's values are published to the session as the free conserve stop and
                    // the recorded conserved count.
                    matrix.TickStop += ConserveTicks;
                    if (resource.DeviceIndex == 0)
                    {
                        lastOffset = matrix.TickStop;
                        BoundSession.Parameters.FreeConserveSampleStop = matrix.TickStop;
                        // The recorded count is narrowed to int here, so the session's recorded
                        // conserved count follows RecordedTickCount only while it fits in that
                        // range.
                        BoundSession.Parameters.TotalRecordedConservedSampleCount = (int)this.ConserveDataSource[resource.DeviceIndex].RecordedTickCount;
                    }
                }

                ExpandedOffset = BoundSession.Parameters.FreeConserveSampleStop;
                Offset = BoundSession.Parameters.TotalRecordedConservedSampleCount;
            }

            if (this.BoundSession != null)
            {
                FireGatheredData(collectTime, ExpandedOffset, Offset);
            }
        }

        /// <summary>
        /// One args object is reused for every notification. Handlers must copy any values they
        /// keep, because the next call overwrites them.
        /// </summary>
        private GatheredDataEventArgs gdeaInstance = new GatheredDataEventArgs();

        /// <summary>
        /// Initialised with an empty handler, so the null check in FireGatheredData always passes
        /// and the args are always filled.
        /// </summary>
        public event EventHandler<GatheredDataEventArgs> EventGatheredData = (a, b) => { };

        private void FireGatheredData(DateTime datetime, long TotalTicksReceived, long TotalTicksProcessed)
        {
            if (EventGatheredData != null)
            {
                this.gdeaInstance.Time = datetime;
                this.gdeaInstance.Session = this.BoundSession;
                gdeaInstance.Ticks_Received = 0;
                gdeaInstance.TicksInputted = TotalTicksReceived;
                // TicksTotal adds the locked expanded sample count to the recorded conserved
                // count. For example, 1000 locked and 250 recorded gives 1250. Ticks_Received is
                // always reported as zero.
                gdeaInstance.TicksTotal = TotalTicksProcessed + this.BoundSession.Parameters.LockedTotalExpandedSampleCountMax;
                this.EventGatheredData(this, gdeaInstance);
            }
        }

        /// <summary>
        /// Entry point for the conserve stage; it does nothing until SetParameters has deployed the
        /// array. The impedance command is fired on every deployed call, even when no raw data was
        /// processed.
        /// </summary>
        public void ConserveDataAll(long ConserveTicks)
        {
            if (this.Deployed == false)
            {
                return;
            }
            // Чтение из буфера "сырых" данных от аппаратной части в буфер данных, отсортированных по каналам.
            if (this.CaptureEEGWindowMode || this.inputDataType != InputDataType.Montage)
            {
                ProcessConserveData(ConserveTicks);
            }
            FireImpedanceCommand(ImpedanceCommand.Controlling);
        }
        /// <summary>
        /// Calibration values in the order added. GetFromList relies on rising Offset values to
        /// find the latest entry at or before a requested offset.
        /// </summary>
        private List<BFBCalValue> list = new List<BFBCalValue>();
        /// <summary>
        /// 
        /// </summary>
        /// <param name="cvalue"></param>
        public void AddToList(BFBCalValue cvalue)
        {
            this.list.Add(cvalue);
        }

        /// <summary>
        /// Serves the Footswitch0 channel from the stored calibration values. It finds the last
        /// entry whose Offset does not exceed the requested offset and picks a field by the
        /// distance modulo 4. Offsets before every entry give 0, and an empty list gives
        /// int.MaxValue.
        /// </summary>
        private int GetFromList(long Offset)
        {
            if (list == null || list.Count == 0)
            {
                return int.MaxValue;
            }
            int RetValue = int.MaxValue;
            int nn = -1;
            // nn ends at the last entry whose Offset is at or below the request. The loop stops at
            // the first later entry once a match has been found.
            for (int j = 0; j < list.Count; j++)
            {
                if (Offset >= list[j].Offset)
                {
                    nn = j;
                    continue;
                }
                else
                {
                    if (nn != -1 && Offset < list[j].Offset)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            if (nn != -1)
            {
                BFBCalValue item = list[nn];
                switch ((int)(Offset - item.Offset) % 4)
                {
                    // For example, an offset 6 past the entry gives 6 % 4 = 2, the processed
                    // value. Distance 0 gives the edge value with the sign bit forced on, 1 the
                    // raw value, 2 the processed value (both clamped to zero when not positive),
                    // and 3 int.MaxValue.
                    case 0:
                        {
                            //EdgeValues
                            RetValue = (item.EdgeValue | int.MinValue);
                            break;
                        }

                    case 1:
                        {
                            if (item.RAWValue <= 0)
                            {
                                RetValue = 0;
                            }
                            else
                            {
                                RetValue = item.RAWValue;
                            }
                            break;
                        }

                    case 2:
                        {
                            //ProcessValue
                            if (item.ProcValue <= 0)
                            {
                                RetValue = 0;
                            }
                            else
                            {
                                RetValue = item.ProcValue;
                            }
                            break;
                        }

                    case 3:
                        {
                            RetValue = int.MaxValue;
                            break;
                        }
                }
                // Entries more than 8 below the matched entry are dropped after each lookup, which
                // keeps the list short but means older offsets can no longer be served.
                list.RemoveAll(x => x.Offset < item.Offset - 8);
            }
            else
            {
                RetValue = 0;
            }
            return RetValue;
        }
        /// <summary>
        /// Guards the preprocessor delegate, so the property setter and FirePreProcessInputData
        /// never race on the reference.
        /// </summary>
        private object gathered_data_preprocessor_locker = new object();
        /// <summary>
        /// Translates TicksToProcess samples from a device's conserve matrix, starting at
        /// TickStart, into every session data source whose ID starts with the device prefix. It
        /// converts each mapped channel, applies DC compensation and clamping, and extends attached
        /// views. TickStart is advanced afterwards by TranslateDataAll, not here.
        /// </summary>
        private void TranslateConservedData(DeviceInput device, long TicksToProcess)
        {
            if (TicksToProcess == 0)
            {
                return;
            }

            Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
            int ChannelCount = resource.InputHardwareChannelCountExternal;

            long initialOffset = 0;
            long end = 0;
            if (this.Deployed == false)
            {
                return;
            }
            CyclicDataMatrix<int> InputMatrix = (CyclicDataMatrix<int>)this.ConserveDataSource[resource.DeviceIndex].AccessMatrix();
            DataSource InputDataSource = this.ConserveDataSource[resource.DeviceIndex];

            initialOffset = InputMatrix.TickStart;
            end = InputMatrix.TickStart + TicksToProcess;

            long TicksToProcess_ = TicksToProcess;

            // A request that would run past the conserved data is dropped whole rather than
            // shortened, so nothing is translated that has not yet been copied in.
            if (end > InputMatrix.TickStop)
            {
                return;
            }

            String prefix = DataSource.ConstructID(resource.DeviceIndex);

            bool GraphicChange = false;
            bool InfoChange = false;

            foreach (DataSource ds in BoundSession.Input.DataSources)
            {
                if (ds.ID.StartsWith(prefix))
                {
                    CyclicDataMatrix<short> OutputMatrix = null;
                    CyclicDataMatrix<int> OutputMatrixInt = null;
                    if (ds.DataType == MatrixDataType.Integer16)
                    {
                        OutputMatrix = (CyclicDataMatrix<short>)ds.AccessMatrix();
                    }
                    else
                    {
                        OutputMatrixInt = (CyclicDataMatrix<int>)ds.AccessMatrix();
                    }
                    // The output window and sample counters advance before the copy. start_ is
                    // then the expanded position of this portion's first sample; for example, a
                    // count of 5000 after adding 200 gives 4800.
                    ds.OffsetMatrixWindow(TicksToProcess_);
                    ds.TotalExpandedSampleCount += TicksToProcess_;
                    ds.TotalCollapsedSampleCount += TicksToProcess_;

                    long end_ = ds.TotalExpandedSampleCount;

                    long start_ = end_ - TicksToProcess_;

                    foreach (InputCompositeChannel ch in BoundSession.Input.Channels)
                    {
                        if (ch.DataSourceID != ds.ID)
                        {
                            continue;
                        }
                        int dataindex = ch.DataIndex;

                        UID TypeEntryUID = ch.UID;
                        UID PhisUID = ch.PhysicalUID;
                        // Virtual emitters are looked up by their own channel UID, so they read
                        // whichever hardware column that UID maps to.
                        if (PhisUID == UID.VirtualEmitter)
                        {
                            PhisUID = TypeEntryUID;
                        }

                        EmitterDescription desc = resource.EmitterFactory.GetEmitterDescription(PhisUID);

                        int hardwareIndex = desc.HardwareIndex;
                        // Channels whose emitter has no hardware column are skipped, so their
                        // output cells keep their previous values.
                        if (hardwareIndex < 0)
                        {
                            continue;
                        }

                        UTID uidtype = UIDDefaultsEx.GetType(PhisUID);

                        int data = 0;

                        for (long j = 0; j < TicksToProcess_; j++)
                        {
                            long inpindex = ((InputMatrix.TickStart + j) % InputDataSource.WindowSamples) * InputDataSource.Lines + hardwareIndex;
                            bool dcComp = false;
                            if (uidtype == UTID.Aux)
                            {
                                // Footswitch0 takes its values from the calibration list at the
                                // conserve position instead of from the matrix. Other aux channels
                                // copy their hardware column unchanged.
                                if (ch.UID == UID.Footswitch0)
                                {
                                    data = GetFromList(initialOffset + j);
                                }
                                else
                                {
                                    data = InputMatrix.data[inpindex];
                                }
                            }
                            else if (uidtype == UTID.Event)
                            {
                                if (PhisUID == UID.BFBRaw || PhisUID == UID.BFBProc)
                                {
                                    data = InputMatrix.data[inpindex];
                                }
                            }
                            else if (PhisUID == UID.SynchroroEvents)
                            {
                                // The mask drops the recording tags set in TransferRawData along
                                // with other bits outside it. With a stimulator aux device, bit
                                // 0x01 is moved to 0x100 and restarts both duration counters.
                                data = InputMatrix.data[inpindex];
                                data &= 0xF0FD9F;

                                DeviceDescription auxDevice = Config.Data.InputDefPar.GetSelectedAuxDevice_Description();
                                if (auxDevice != null)
                                {
                                    if (auxDevice.HardwareClass == HardwareClassID.StimulatorAux)
                                    {
                                        if ((data & 0x01) > 0)
                                        {
                                            data &= ~0x01;
                                            data |= 0x100;
                                            DurationLeftCount = DurationLeftTarget;
                                            DurationRightCount = DurationRightTarget;
                                            if (auxDevice.ProtocolClass == ProtocolClassID.StimulatorPanel)
                                            {
                                                FireStimEvent();
                                            }
                                        }
                                        // Each counter marks its flag bit on the current sample
                                        // and the following ones. For example, a target of 3 sets
                                        // the bit on the stimulus sample and the next two.
                                        if (DurationLeftCount > 0)
                                        {
                                            data |= 0x400;
                                            DurationLeftCount--;
                                        }
                                        if (DurationRightCount > 0)
                                        {
                                            data |= 0x800;
                                            DurationRightCount--;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On 32-bit sources int.MinValue marks a DC overrun. The channel
                                // flag records it, and the sample is zeroed before any further
                                // use.
                                data = InputMatrix.data[inpindex];
                                if (ds.DataType == MatrixDataType.Integer32)
                                {
                                    ch.DCExceed = data == int.MinValue;
                                    if (ch.DCExceed)
                                    {
                                        data = 0;
                                    }
                                }

                                // DC compensation applies only when the session allows it and the
                                // test signal is off. The correction is subtracted after the
                                // statistics have seen the uncorrected value.
                                if (BoundSession.Parameters.DCCompensationPossible)
                                {
                                    if (!BoundSession.SharedParameters.TestSignalActive)
                                    {
                                        dcComp = true;
                                    }
                                }

                                if (TestReverseCalibrationUnitsPerSample > 0)
                                {
                                    int dataTemp = data;
                                    data = (int)((float)dataTemp * TestReverseCalibrationUnitsPerSample / desc.UnitsPerSample);
                                }

                                // Statistics are fed only while InProgress. An emitter is marked
                                // complete, and GraphicChange raised, only when its count reaches
                                // a non-zero target and a callback is set.
                                if (this.StatAccumulatorState == StatisticAccumulatorState.InProgress)
                                {
                                    if (desc.StatMsrValues != null)
                                    {
                                        if (desc.StatMsrValues.ScopeValid)
                                        {
                                            if (!desc.StatMsrValues.Complete)
                                            {
                                                if (desc.StatMsrValues.AddValue(data))
                                                {
                                                    if (desc.StatMsrValues.Count >= this.EmitterStatisticsAccumulationTarget)
                                                    {
                                                        if (this.EmitterStatisticsAccumulationTarget != 0)
                                                        {
                                                            if (this.EmitterStatsCallBack != null)
                                                            {
                                                                desc.StatMsrValues.Complete = true;
                                                                GraphicChange = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Display statistics complete once they hold more than
                            // OffsetCalibrationIntervalSec seconds of samples; for example, more
                            // than 500 samples at 500 Hz with the default of one second.
                            // Completion then refreshes the DC offset estimate, the channel info
                            // value, the normalized mean and the resource's DC array.
                            if (desc.DispMsrValues != null)
                            {
                                if (desc.DispMsrValues.ScopeValid)
                                {
                                    if (!desc.DispMsrValues.Complete)
                                    {
                                        if (desc.DispMsrValues.AddValue(data))
                                        {
                                            if (desc.DispMsrValues.Count > this.OffsetCalibrationIntervalSec * ds.SamplingFrequency)
                                            {
                                                if (dcComp)
                                                {
                                                    if (BoundSession.Parameters.DCCompensationPossible)
                                                    {
                                                        ch.DCOffsetCorrectionEstimated = desc.DispMsrValues.Mean - ch.CalOffset;
                                                    }
                                                }
                                                this.UpdateChannelInfoValues(resource, uidtype, ch, desc);
                                                ch.UpdateNormalizedMeanValue(desc.DispMsrValues.Mean);

                                                if (resource.DCArray != null)
                                                {
                                                    float UnitValue = ch.GetDCValue();

                                                    bool doEvent = true;

                                                    resource.DCArray.SetValue(UnitValue, ch.UID, doEvent);
                                                }
                                                desc.DispMsrValues.Complete = true;
                                                InfoChange = true;
                                            }
                                        }
                                    }
                                }
                            }


                            if (dcComp)
                            {
                                data -= (int)ch.DCOffsetCorrection;
                            }

                            // The output index wraps within the output window. For example, start_
                            // 4800, j 250, a 5000-sample window, 16 lines and data index 3 gives
                            // (5050 % 5000) * 16 + 3 = 803.
                            long outindex = (start_ + j) % ds.WindowSamples * ds.Lines + dataindex;

                            // 16-bit sources saturate instead of wrapping. For example, 40000 is
                            // stored as 32767 and -40000 as -32768.
                            if (ds.DataType == MatrixDataType.Integer16)
                            {
                                if (data > Int16.MaxValue)
                                {
                                    OutputMatrix.data[outindex] = Int16.MaxValue;
                                }
                                else if (data < Int16.MinValue)
                                {
                                    OutputMatrix.data[outindex] = Int16.MinValue;
                                }
                                else
                                {
                                    OutputMatrix.data[outindex] = (Int16)data;
                                }
                            }
                            else
                            {
                                OutputMatrixInt.data[outindex] = data;
                            }
                        }


                    }
                    // The preprocessor runs once per matching data source of the first device,
                    // after its channels are written and before the views are extended.
                    if (resource.DeviceIndex == 0)
                    {
                        this.FirePreProcessInputData();
                    }

                    long cnew = 0;
                    long enew = 0;

                    // Each view whose data source ID starts with this source's ID gets its window
                    // end aligned to the input. Its start is set one window width back, clamped at
                    // zero, before ProcessViewData runs over the same expanded span.
                    foreach (AdvancedViewComposite view in BoundSession._activeView)
                    {
                        foreach (DataSource oview in view.DataSources)
                        {
                            if (oview.ID.StartsWith(ds.ID))
                            {
                                DataMatrixBase omatrix = oview.AccessMatrix();
                                DataMatrixBase imatrix = ds.AccessMatrix();
                                omatrix.TickStop = imatrix.TickStop;
                                omatrix.TickStart = omatrix.TickStop - omatrix.Cols;
                                if (omatrix.TickStart < 0)
                                {
                                    omatrix.TickStart = 0;
                                }
                                oview.TotalExpandedSampleCount += TicksToProcess_;
                                oview.TotalCollapsedSampleCount += TicksToProcess_;
                                this.BoundSession.ProcessViewData(view, oview, start_, end_);

                                if (cnew < oview.TotalCollapsedSampleCount)
                                {
                                    cnew = oview.TotalCollapsedSampleCount;
                                }
                                if (enew < oview.TotalExpandedSampleCount)
                                {
                                    enew = oview.TotalExpandedSampleCount;
                                }
                            }
                        }
                    }
                    // The session maxima only ever grow, taking the largest collapsed and expanded
                    // counts of any view updated here.
                    if (cnew > this.BoundSession.Parameters.TotalCollapsedSampleCountMax)
                    {
                        this.BoundSession.Parameters.TotalCollapsedSampleCountMax = cnew;
                    }
                    if (enew > this.BoundSession.Parameters.TotalExpandedSampleCountMax)
                    {
                        this.BoundSession.Parameters.TotalExpandedSampleCountMax = enew;
                    }
                }
            }

            // The statistics callback runs once after all channels are processed, bracketed by the
            // Processing state, and leaves the accumulator Idle.
            if (GraphicChange)
            {
                this.StatAccumulatorState = StatisticAccumulatorState.Processing;
                if (this.EmitterStatsCallBack != null)
                {
                    this.EmitterStatsCallBack();
                }
                this.StatAccumulatorState = StatisticAccumulatorState.Idle;
            }
            // When a display statistic completed, extra info values are refreshed for a master
            // device only, and the display statistics are restarted for the next interval.
            if (InfoChange)
            {
                if (device.ActiveDeviceDescription.HardwareClass.IsMaster())
                {
                    this.UpdateExtraInfoValues(resource, this.BoundSession);
                }
                ReinitDispStats(resource);
            }
        }

        /// <summary>
        /// Refreshes extra info values and restarts display statistics for every bound device. A
        /// device whose resource is not multichannel passes null, which UpdateExtraInfoValues
        /// dereferences.
        /// </summary>
        public void ReinitDispStats()
        {
            foreach (DeviceInput device in this.DeviceList)
            {
                Resource_MultiChannel slave = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
                this.UpdateExtraInfoValues(slave, this.BoundSession);
                ReinitDispStats(slave);
            }
        }

        /// <summary>
        /// In noise mode the display statistics need a notch filter valid at the mains frequency.
        /// 60 Hz is chosen when any 60 Hz mode bit is set, otherwise 50 Hz. Other modes just
        /// restart the statistics.
        /// </summary>
        private void ReinitDispStats(Resource_MultiChannel resource)
        {
            if (resource != null)
            {
                DerivationPanelInfoValueMode mode = this.BoundSession.GetComplexDerPanelInfoValueMode();
                if ((mode & DerivationPanelInfoValueMode.Noise) > 0)
                {
                    int notch = 50;
                    if ((mode & DerivationPanelInfoValueMode.Power60) > 0 || (mode & DerivationPanelInfoValueMode.Power60and50) > 0)
                    {
                        notch = 60;
                    }
                    // A missing filter is built for a band 5 Hz either side of the notch, for
                    // example 45 to 55 Hz. The tap count starts at 64 and doubles (128, 256, …)
                    // until the coefficients can be computed; the loop has no other exit.
                    if (!resource.EmitterFactory.IsFirValidFor(notch))
                    {
                        int lowerNotch = notch - 5;
                        int higherNotch = notch + 5;
                        int count = 64;
                        for (; ; )
                        {
                            FirSpecification fir = new FirSpecification(lowerNotch, higherNotch, count);
                            if (fir.RecalculateCoefficients(resource.EmitterFactory.SamplingFrequency))
                            {
                                resource.EmitterFactory.SetFir(fir.Coef, notch);
                                resource.EmitterFactory.InitDispStats();
                                break;
                            }
                            else
                            {
                                count *= 2;
                            }
                        }
                    }
                    else
                    {
                        resource.EmitterFactory.InitDispStats();
                    }
                }
                else
                {
                    resource.EmitterFactory.InitDispStats();
                }
            }
        }

        /// <summary>
        /// Scans the first device's synchro channel from RecordEventScanStart to the current
        /// expanded count. Each run of samples tagged 0x1000 is written to disk once it ends. The
        /// return value counts written samples, or is -1 when the synchro channel is missing.
        /// </summary>
        private int RecordTranslatedData(long TicksToProcess, bool ForcedFlush)
        {
            if (TicksToProcess == 0)
            {
                return 0;
            }
            int nn = 0;
            DeviceInput device = DeviceList[0];
            if (this.Deployed == false)
            {
                return 0;
            }
            Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
            long TicksToProcess_ = TicksToProcess;

            String prefix = DataSource.ConstructID(resource.DeviceIndex);

            InputCompositeChannel outchannel = BoundSession.Input.GetChannel(UID.SynchroroEvents, prefix);

            if (outchannel == null)
            {
                return -1;
            }
            DataSource datasource = BoundSession.Input.GetDataSource(outchannel.DataSourceID);

            CyclicDataMatrix<short> OutputMatrix = null;
            CyclicDataMatrix<int> OutputMatrixInt = null;

            if (datasource.DataType == MatrixDataType.Integer16)
            {
                OutputMatrix = (CyclicDataMatrix<short>)datasource.AccessMatrix();
            }
            else
            {
                OutputMatrixInt = (CyclicDataMatrix<int>)datasource.AccessMatrix();
            }

            // A trailing run still open at the end of the scan is written only once it holds at
            // least one second of samples, or when the flush is forced.
            int cacheSize = datasource.SamplingFrequency;

            long expandedRecordIndex = datasource.TotalExpandedSampleCount;
            long start = datasource.RecordEventScanStart;

            long flushOffsetLast = -1;
            for (long j = start; j < expandedRecordIndex; j++)
            {
                long outindex = ((j % datasource.WindowSamples)) * datasource.Lines + outchannel.DataIndex;
                int data = 0;

                if (datasource.DataType == MatrixDataType.Integer16)
                {
                    data = OutputMatrix.data[outindex];
                }
                else
                {
                    data = OutputMatrixInt.data[outindex];
                }

                bool thisEventSignalled = (data & 0x1000) > 0;

                // While no run is open, the scan start moves past every untagged sample, so the
                // next call resumes after them. An open run keeps the scan start at its beginning
                // until it is written.
                if (flushOffsetLast == -1)
                {
                    if (thisEventSignalled)
                    {
                        flushOffsetLast = j;
                    }
                    else
                    {
                        datasource.RecordEventScanStart = j;
                    }
                }
                else
                {
                    // For example, tagged samples 100 to 149 followed by an untagged one at 150
                    // write the span [100, 150), add 50 to the count and move the scan start to
                    // 150.
                    if (!thisEventSignalled)
                    {
                        this.FlushDataPortion(flushOffsetLast, j);
                        for (long term = flushOffsetLast; term < j; term++)
                        {
                            ++nn;
                        }

                        flushOffsetLast = -1;
                        datasource.RecordEventScanStart = j;
                    }
                }
            }
            if (flushOffsetLast != -1)
            {
                int left = (int)(expandedRecordIndex - flushOffsetLast);
                if (left > 0)
                {
                    // For example, at 500 Hz a trailing run from 4800 to 5000 (200 samples) waits,
                    // unless forced. A run of 500 or more is written, and the scan start moves to
                    // the current end.
                    if (left >= cacheSize || ForcedFlush)
                    {
                        this.FlushDataPortion(flushOffsetLast, expandedRecordIndex);
                        for (long term = flushOffsetLast; term < expandedRecordIndex; term++)
                        {
                            ++nn;
                        }
                        datasource.RecordEventScanStart = expandedRecordIndex;
                    }
                }
            }
            return nn;
        }

        public event ParametricEventHandler EventStimEvent;
        internal void FireStimEvent()
        {
            if (EventStimEvent != null)
            {
                this.EventStimEvent(this,new ParametricEventArgs(0));
            }
        }

        public event ParametricEventHandler EventParasiteTimers;
        internal void FireParasiteTimers()
        {
            if (EventParasiteTimers != null)
            {
                this.EventParasiteTimers(this,new ParametricEventArgs(1));
            }
        }

        /// <summary>
        /// Entry point for the translate stage. The TicksToProcess_ argument is the portion length
        /// for every device; zero means drain all conserved but untranslated data and force a
        /// record flush. It takes the session process lock, translates, records, notifies, and then
        /// raises EventTranslatedData if ConserveEnabled is set.
        /// </summary>
        public void TranslateDataAll(long TicksToProcess_)
        {
            if (!Deployed)
            {
                return;
            }
            // Waits in 1 ms steps for another holder of ProcessLock, for at most about 5 seconds.
            // After that it proceeds and takes the lock anyway.
            if (this.BoundSession.SharedParameters.ProcessLock)
            {
                int locktick = Environment.TickCount;
                while (this.BoundSession.SharedParameters.ProcessLock)
                {
                    System.Threading.Thread.Sleep(1);
                    int joblock = Environment.TickCount - locktick;
                    if (joblock > 5000)
                    {
                        break;
                    }
                }
            }
            try
            {
                this.BoundSession.SharedParameters.ProcessLock = true;

                ProcessingSecureState isstate = this.BoundSession.Input.State;

                bool recResult = true;

                bool flushForcedRecord = false;
                long ticksToProcess = TicksToProcess_;

                lock (this.ConserveKeeper)
                {
                    foreach (DeviceInput device in this.DeviceList)
                    {
                        Resource_Base resource = device.ActiveDeviceDescription.Resource;
                        if (this.ConserveDataSource == null)
                        {
                            break;
                        }
                        if (this.ConserveDataSource[resource.DeviceIndex] == null)
                        {
                            break;
                        }
                        CyclicDataMatrix<int> matrix = (CyclicDataMatrix<int>)this.ConserveDataSource[resource.DeviceIndex].AccessMatrix();
                        if (matrix != null)
                        {
                            if (resource.DeviceIndex == 0)
                            {
                                // With zero requested, the first device's backlog sets the length
                                // for every device. For example, TickStop 5200 and TickStart 5000
                                // give 200 ticks, and a negative gap is treated as 0.
                                if (TicksToProcess_ == 0)
                                {
                                    ticksToProcess = matrix.TickStop - matrix.TickStart;
                                    if (ticksToProcess < 0)
                                    {
                                        ticksToProcess = 0;
                                    }
                                    flushForcedRecord = true;
                                }
                                // Disk space is checked only while recording and only for the
                                // first device. A failure does not stop this pass; recording is
                                // switched off after the lock is released.
                                if (this.BoundSession.SharedParameters.Recording)
                                {
                                    if (!this.CheckDiskSpace((int)ticksToProcess))
                                    {
                                        recResult = false;
                                    }
                                }
                            }
                            // TickStart is advanced right after translation, even when
                            // TranslateConservedData returned early without translating.
                            this.TranslateConservedData(device, ticksToProcess);
                            matrix.TickStart += ticksToProcess;
                            if (resource.DeviceIndex == 0)
                            {
                                BoundSession.Parameters.FreeConserveSampleStart = matrix.TickStart;
                            }
                        }
                    }
                    // A forced drain rewrites all headers before the final record pass writes the
                    // remaining samples.
                    if (flushForcedRecord)
                    {
                        BoundDocument.WriteAllHeaders(true);
                    }
                    // Only positive results are added, so the -1 returned for a missing synchro
                    // channel leaves the translated-sample total unchanged.
                    int term = this.RecordTranslatedData(ticksToProcess, flushForcedRecord);
                    if (term > 0)
                    {
                        this.BoundSession.Parameters.TotalRecordedTranslatedSampleCount += term;
                    }
                }
                if (DataTransfer.isServerStarted)
                {
                    DataTransfer.OnDataTranslated((int)ticksToProcess);
                }

                if (!recResult)
                {
                    this.BoundSession.SharedParameters.SetRecording(false);
                }


                // Writing data can change the input state, for example when FlushDataPortion
                // secures the session. The headers are rewritten when the state differs from the
                // one captured at the start.
                if (isstate != this.BoundSession.Input.State)
                {
                    BoundDocument.WriteAllHeaders(true);
                }
            }
            finally
            {
                // The process lock is always released, even when translation throws, so the next
                // pass does not wait out the 5 second limit.
                this.BoundSession.SharedParameters.ProcessLock = false;
            }

            if (this.ConserveEnabled)
            {
                this.FireTranslatedData();
            }
        }

        /// <summary>
        /// ConserveEnabled is cleared first, so the drain does not raise EventTranslatedData. A
        /// zero-length translate then forces out every pending span, and finally an open
        /// external-event cluster is closed at the session's recorded and expanded totals.
        /// </summary>
        public void CompleteDataProcessing()
        {
            this.ConserveEnabled = false;
            this.TranslateDataAll(0);
            if (this.ExternalEventProcessing)
            {
                ExternalEventManager.StopExternalEventCluster(BoundSession.Parameters.LockedTotalExpandedSampleCountMax + BoundSession.Parameters.TotalRecordedConservedSampleCount, BoundSession.Parameters.TotalExpandedSampleCountMax);
            }
        }

        /// <summary>
        /// Writes the sample range [start, stop) of every input data source to the document. The
        /// Provided check uses the state captured before writing for all sources. Only the first
        /// error is kept; success secures a Provided session and may short the electrodes, and
        /// failure raises an input-loss error on the first device.
        /// </summary>
        private void FlushDataPortion(long FlushStartOffset, long FlushStopOffset)
        {
            if (this.BoundSession == null)
            {
                return;
            }
            if (this.BoundDocument == null)
            {
                return;
            }
            ProcessingSecureState InitialSecureState = this.BoundSession.Input.State;
            GARLARADocument.WriteToBinaryError result = GARLARADocument.WriteToBinaryError.NoError;
            foreach (DataSource InputDataSource in this.BoundSession.Input.DataSources)
            {
                bool initialWrite = InitialSecureState == ProcessingSecureState.Provided;
                GARLARADocument.WriteToBinaryError error = FlushDataPortion(InputDataSource, FlushStartOffset, FlushStopOffset, initialWrite);
                if (error != GARLARADocument.WriteToBinaryError.NoError)
                {
                    if (result == GARLARADocument.WriteToBinaryError.NoError)
                    {
                        result = error;
                    }
                }
            }

            // The binaries are marked unreconciled after any write attempt, whether it succeeded
            // or not.
            this.BoundSession.Input.BinariesReconciled = false;

            if (result == GARLARADocument.WriteToBinaryError.NoError)
            {
                if (InitialSecureState == ProcessingSecureState.Provided)
                {
                    BoundSession.Secure();
                }
                if (Config.Data.InputDefPar.HardwareShortCircuitControlActive)
                {
                    TryToShortElectrodes(InitialSecureState);
                }

                this.FireDataFlashedToDisk(FlushStopOffset);
            }
            else
            {
                EEG9ErrorCode code = EEG9ErrorCode.InputLoss;
                // Only a disk-space error maps to the disk-full code; every other write error maps
                // to plain input loss.
                if (result == GARLARADocument.WriteToBinaryError.DiskSpaceUp)
                {
                    code = EEG9ErrorCode.InputLossDiskFull;
                }
                DeviceBase device = DeviceList[0];
                device.HALError.Assign(device.ActiveDeviceDescription, code);
            }
        }

        /// <summary>
        /// Converts the half-open range to a start and a length. For example, 100 to 150 writes 50
        /// samples starting at 100.
        /// </summary>
        private GARLARADocument.WriteToBinaryError FlushDataPortion(DataSource InputDataSource, long FlushStartOffset, long FlushStopOffset, bool InitialWrite)
        {
            long length = FlushStopOffset - FlushStartOffset;

            GARLARADocument.WriteToBinaryError flag = this.BoundDocument.WriteToBinaryEx(InputDataSource, FlushStartOffset, length, InitialWrite);

            return flag;
        }

        /// <summary>
        /// Checks free space only after DiskCheckInterval ticks have built up in the shared
        /// counter. The needed space is derived from the byte rate of all input data sources. Only
        /// the critical level returns false; the alarm level raises a warning and shortens the next
        /// interval.
        /// </summary>
        private bool CheckDiskSpace(int TickCount)
        {
            bool Result = true;

            DeviceController.DiskCheckTick += TickCount;
            if (DeviceController.DiskCheckTick > DeviceController.DiskCheckInterval)
            {
                DeviceController.DiskCheckTick = 0;
                int SamplingFrequency = 0;
                long BytesPerSecond = 0;
                if (this.BoundSession.Input != null)
                {
                    foreach (DataSource ds in this.BoundSession.Input.DataSources)
                    {
                        // For example, 32 lines of 2 bytes at 500 Hz gives 32000 bytes per second.
                        // The first source's frequency also converts the configured check
                        // intervals from seconds to ticks.
                        long bps = ds.Lines * ds.BytesPerSample * ds.SamplingFrequency;
                        BytesPerSecond += bps;
                        if (SamplingFrequency == 0)
                        {
                            SamplingFrequency = ds.SamplingFrequency;
                        }
                    }
                }
                // With no input data sources, or a zero byte rate, the counter has already been
                // reset and the check passes without reading the disk.
                if (BytesPerSecond <= 0)
                {
                    return true;
                }
                if (SamplingFrequency == 0)
                {
                    SamplingFrequency = 1000;
                }

                // A configured interval of zero or less falls back to 600 ticks. A non-positive
                // alarm interval falls back to the standard one.
                int standInter = Config.Data.TunePar.FileWrite_Standard_CheckInterval_Seconds * SamplingFrequency;
                if (standInter <= 0)
                {
                    standInter = 600;
                }

                int alarmInter = Config.Data.TunePar.FileWrite_Alarm_CheckInterval_Seconds * SamplingFrequency;
                if (alarmInter <= 0)
                {
                    alarmInter = standInter;
                }

                DiskSpaceDescription description = CommonProc.GetFreeDiskSpace(this.BoundDocument.DocumentFileName);
                DeviceController.DiskCheckInterval = standInter;

                if (description.Valid)
                {
                    DeviceBase device = DeviceList[0];

                    // For example, a critical size of 60 seconds at 32000 bytes per second
                    // requires 1920000 free bytes. Below that the interval is set to 0, so the
                    // next call checks again right away.
                    long CriticalNecessarySpace = Config.Data.TunePar.FileWrite_CriticalRequiredSize_Seconds * BytesPerSecond;
                    if (description.FreeBytes < CriticalNecessarySpace)
                    {
                        string description0 = string.Format(Strings.ErrorMsg_Common_DeviceID_DiskSpace_fmt, System.IO.Path.GetPathRoot(this.BoundDocument.DocumentFileName), description.FreeBytes, CriticalNecessarySpace);
                        DeviceController.DiskCheckInterval = 0;
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.DiskFull, description0);
                        Result = false;
                    }
                    else
                    {
                        // Between the critical and alarm levels only a warning is raised, and the
                        // next check comes after the alarm interval instead of the standard one.
                        long AlarmNecessarySpace = Config.Data.TunePar.FileWrite_AlarmRequiredSize_Seconds * BytesPerSecond;
                        if (description.FreeBytes < AlarmNecessarySpace)
                        {
                            string description0 = string.Format(Strings.ErrorMsg_Common_DeviceID_DiskSpace_fmt, System.IO.Path.GetPathRoot(this.BoundDocument.DocumentFileName), description.FreeBytes, AlarmNecessarySpace);
                            DeviceController.DiskCheckInterval = alarmInter;
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.DiskFullSoon, description0);
                        }
                    }
                }
            }
            return Result;
        }

        public event EventHandler<DataFlashedToDiskEventArgs> EventDataFlashedToDisk;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="last_writed_tick"></param>
        private void FireDataFlashedToDisk(long last_writed_tick)
        {
            // Reports the end of the span just written, with the document and session it belongs
            // to. It is raised only after a write without errors.
            if (EventDataFlashedToDisk != null)
            {
                DataFlashedToDiskEventArgs e = new DataFlashedToDiskEventArgs();
                e.LastWritedTick = last_writed_tick;
                e.DataReciever = this.BoundDocument;
                e.SourceSession = this.BoundSession;
                this.EventDataFlashedToDisk(this, e);
            }
        }

        /// <summary>
        /// Raised from TransferRawData with the button flags, the conserve offset and the
        /// wall-clock time. Button state is only tracked while a handler is attached.
        /// </summary>
        public event UserButtonPressedEventHandler EventUserButtonPressed;

        private Action<Session> input_data_preprocessor = null;

        /// <summary>
        /// The getter reads without the lock; the setter and FirePreProcessInputData hold it.
        /// </summary>
        public Action<Session> PreProcessInputData
        {
            get { return input_data_preprocessor; }
            set
            {
                lock (gathered_data_preprocessor_locker)
                {
                    input_data_preprocessor = value;
                }
            }
        }

        /// <summary>
        /// Copies the delegate under the lock and invokes it outside, so a handler that sets
        /// PreProcessInputData again does not block on the lock.
        /// </summary>
        private void FirePreProcessInputData()
        {
            Action<Session> temp = null;
            lock (gathered_data_preprocessor_locker)
            {
                temp = input_data_preprocessor;
            }
            if (temp != null)
                temp(BoundSession);
        }

        /// <summary>
        /// Outside the test signal, the electrodes are shorted once per session. A start state
        /// (Provided or RecordingProvided) sends the short command to every shortable device
        /// protocol. Any other state only marks the session as shorted without sending anything.
        /// </summary>
        public void TryToShortElectrodes(ProcessingSecureState InitialSecureState)
        {
            bool isStart = InitialSecureState == ProcessingSecureState.Provided || InitialSecureState == ProcessingSecureState.RecordingProvided;
            if (!this.BoundSession.SharedParameters.TestSignalActive)
            {
                if (!isStart)
                {
                    this.BoundSession.Parameters.ElectrodesAreShorted = true;
                    return;
                }
                if (!this.BoundSession.Parameters.ElectrodesAreShorted)
                {
                    List<UID> list = this.BoundSession.GetEmitterUIDList(true);
                    foreach (DeviceInput device in DeviceList)
                    {
                        if (device.Protocol is IShortable)
                        {
                            ((IShortable)device.Protocol).ShortElectrodes(list);
                        }
                    }
                    this.BoundSession.Parameters.ElectrodesAreShorted = true;
                }
            }
        }

        public event EventHandler EventTranslatedData;

        public void FireTranslatedData()
        {
            if (EventTranslatedData != null)
            {
                this.EventTranslatedData(this, new EventArgs());
            }
        }

        /// <summary>
        /// Updates one channel's info value from its emitter's display statistics or impedance
        /// data. The session's info mode chooses which value is set. Each value that actually
        /// changes adds its scope flag to InfoValuesAssemblyLineChange, which collects what needs
        /// refreshing.
        /// </summary>
        private void UpdateChannelInfoValues(Resource_MultiChannel Resource, UTID UIDType, InputCompositeChannel channel, EmitterDescription emitter)
        {
            DerivationPanelInfoValueMode Mode = this.BoundSession.GetComplexDerPanelInfoValueMode();
            ChannelInfoValueType infoValue = ChannelInfoValueType.Sensor;

            if ((UIDType == UTID.Amplifier) || (UIDType == UTID.Reference))
            {
                if (emitter.DispMsrValues == null)
                {
                    return;
                }
                // The modes are tried in order DC or resistance, impedance, noise, then window
                // spread, so only the first required mode is applied when several are set.
                if (this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.DC) || this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.ChannelResistance))
                {
                    float uvalue = channel.GetDCValue();
                    if (channel.InfoValues != null)
                    {
                        if (channel.InfoValues.SetValue(infoValue, uvalue) == ChannelInfoValueState.TrueChanged)
                        {
                            this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Base;
                        }
                    }
                }
                else if (this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.Impedance))
                {
                    if (channel.ImpedanceInfoMode != ChannelImpedanceInfoMode.None)
                    {
                        if (Resource != null)
                        {
                            if (Resource.ImpedanceArray != null)
                            {
                                float impedance = (float)emitter.ImpedanceResultValue;
                                if (channel.InfoValues != null)
                                {
                                    // An impedance of 9999 is shown as 999; every other value
                                    // passes unchanged.
                                    float impedance_ = impedance == 9999 ? 999 : impedance;
                                    if (channel.InfoValues.SetValue(infoValue, impedance_) == ChannelInfoValueState.TrueChanged)
                                    {
                                        this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Impedance;
                                    }
                                }
                                // For bio electrodes, the impedance of the twin of the logical
                                // electrode is stored as the hardware-impedance value. The channel
                                // is then marked Commutated. Without an electrode list, the
                                // physical UID stands in as the logical one.
                                if (UIDDefaultsEx.IsBIO(emitter.UID))
                                {
                                    UID LogicalUID = emitter.UID;
                                    if (Resource.ImpedanceArray.ElectrodeList != null)
                                    {
                                        Electrode electrode = Electrode.GetElectrodeInstanceForPhysical(Resource.ImpedanceArray.ElectrodeList, emitter.UID, Resource.DeviceIndex, true);
                                        if (electrode != null)
                                        {
                                            LogicalUID = electrode.LogicalUID;
                                        }
                                    }
                                    UID Twin = LogicalUID.GetTwinUID();
                                    ImpedanceElement refValue = Resource.ImpedanceArray.GetElement(Twin) as ImpedanceElement;
                                    if (refValue != null)
                                    {
                                        impedance = (float)refValue.ResultValue;
                                        float refImpedance_ = impedance == 9999 ? 999 : impedance;
                                        if (channel.InfoValues.SetValue(infoValue | ChannelInfoValueType.HardwareImpedance, refImpedance_) == ChannelInfoValueState.TrueChanged)
                                        {
                                            this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Impedance;
                                        }
                                        channel.ImpedanceInfoMode = ChannelImpedanceInfoMode.Commutated;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.Noise))
                {
                    // Noise is the delay-line spread scaled to units. For example, a spread of 4
                    // with gain 1 and 0.1 units per sample gives 0.4.
                    float raw_spread = emitter.DispMsrValues.DelayLineSpread;
                    float noise_spread = raw_spread * channel.CalGain * channel.UnitsPerSample;
                    if (channel.InfoValues != null)
                    {
                        if (channel.InfoValues.SetValue(infoValue, noise_spread) == ChannelInfoValueState.TrueChanged)
                        {
                            this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Noise;
                        }
                    }
                }
                else if (this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.UsWin) || this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.UuWin))
                {
                    float win = emitter.DispMsrValues.Spread;
                    float spread = win * channel.CalGain * channel.UnitsPerSample;
                    if (channel.InfoValues != null)
                    {
                        if (channel.InfoValues.SetValue(infoValue, spread) == ChannelInfoValueState.TrueChanged)
                        {
                            this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Noise;
                        }
                    }
                }
            }
            else
            {
                if (UIDType == UTID.Event)
                {
                    if (this.BoundSession.SaturationDataDisplayRequired)
                    {
                        if (channel.UID == UID.BFBRaw)
                        {
                            if (channel.InfoValues != null)
                            {
                                if (channel.InfoValues.SetValue(infoValue, emitter.InfoValue) == ChannelInfoValueState.TrueChanged)
                                {
                                    this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Saturation;
                                }
                            }
                        }
                    }
                    if (this.BoundSession.PulseDataDisplayRequired)
                    {
                        if (channel.UID == UID.BFBProc)
                        {
                            if (channel.InfoValues != null)
                            {
                                if (channel.InfoValues.SetValue(infoValue, emitter.InfoValue) == ChannelInfoValueState.TrueChanged)
                                {
                                    this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.Pulse;
                                }
                            }
                        }
                    }
                }
                else if (UIDType == UTID.Aux)
                {
                    if (this.BoundSession.BodyPositionDataDisplayRequired)
                    {
                        if (channel.UID == UID.BodyPosition)
                        {
                            if (channel.InfoValues != null)
                            {
                                if (channel.InfoValues.SetValue(infoValue, emitter.InfoValue) == ChannelInfoValueState.TrueChanged)
                                {
                                    // The body position is recomputed only when the info value
                                    // changes. In test mode the change flag is raised even when
                                    // the active position stays the same.
                                    uint event_code = (uint)(emitter.InfoValue);
                                    GeneralizedBodyPosition pos = BodyPositionCommon.CalculateteBodyPosition(event_code, null);
                                    if (this.BoundSession.Parameters.SetActiveBodyPosition(pos, event_code))
                                    {
                                        this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.BodyPosition;
                                    }
                                    if (Program.TestModeEnabled)
                                    {
                                        this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.BodyPosition;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Carries electrode-type and impedance-restriction changes into the session's change
        /// flags. In impedance mode it also sets the ground channel's values, showing 9999 as 999.
        /// A restriction change also fires the RestrictionChange impedance command.
        /// </summary>
        private void UpdateExtraInfoValues(Resource_MultiChannel Resource, Session session)
        {
            if (this.BoundSession.Parameters.ElectrodesTypeChanged)
            {
                this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.ElectrodesType;
                this.BoundSession.Parameters.ElectrodesTypeChanged = false;
            }

            if (session.Parameters.ImpedanceRestrictions != Resource.ImpedanceRestrictions)
            {
                this.BoundSession.Parameters.ImpedanceRestrictions = Resource.ImpedanceRestrictions;
                if (this.BoundSession.IsInfoValueDataAvailable(InfoValueChannelFlag.Noise))
                {
                    session.SetImpedanceRestrictionsInfoValueCode_(Resource.ImpedanceRestrictions, false);
                }
                
                this.BoundSession.Parameters.InfoValuesAssemblyLineChange |= InfoValuesScope.ImpedanceRestrictions;
                this.FireImpedanceCommand(ImpedanceCommand.RestrictionChange);
            }
            if (this.BoundSession.InfoValueModeRequired(DerivationPanelInfoValueMode.Impedance))
            {
                ImpedanceElementArray array = Resource.ImpedanceArray;
                if (array != null)
                {
                    InputCompositeChannel ch = session.Input.GetChannel(UID.GND, Resource.DeviceIndex);
                    if (ch != null)
                    {
                        float imp0 = (float)array.GNDValue;
                        float impedance = imp0 == 9999 ? 999 : imp0;
                        ChannelInfoValueType type = ChannelInfoValueType.Sensor;
                        ch.InfoValues.SetValue(type, impedance);

                        float imp1 = (float)array.HardwareReferentValue;
                        float impedance1 = imp1 == 9999 ? 999 : imp1;
                        type = ChannelInfoValueType.Sensor | ChannelInfoValueType.HardwareImpedance;
                        ch.InfoValues.SetValue(type, impedance1);
                    }
                }
            }
        }

        public event ImpedanceEventHandler EventImpedanceCommand;
        /// <summary>
        /// Guards against re-entry. A handler of EventImpedanceCommand that fires another command
        /// is ignored until the current one returns.
        /// </summary>
        private bool ImpedanceEventInProgress = false;

        /// <summary>
        /// FireImpedanceCommand(ImpedanceCommand command)
        /// </summary>
        /// <param name="command"></param>
        internal void FireImpedanceCommand(ImpedanceCommand command)
        {
            // Unless the command is OddOnChanged or OddOffChanged, each master resource's
            // impedance array is synchronised with the resource's threshold and restriction bits,
            // and elements are compared against the critical value. The results become color,
            // restriction and critical flags, and a Controlling command is widened with whichever
            // of them changed.
            if (this.ImpedanceEventInProgress)
            {
                return;
            }
            try
            {
                this.ImpedanceEventInProgress = true;

                int impedanceColor = -1;

                bool Routine = false;
                bool freqChanged = false;

                ImpedanceRestrictionCode restrictCode = ImpedanceRestrictionCode.None;

                ImpedanceCriticalStates critFlags = ImpedanceCriticalStates.None;

                if (command != ImpedanceCommand.OddOnChanged && command != ImpedanceCommand.OddOffChanged)
                {
                    List<Resource_MultiChannel> resources = ResourceCommon.GetMasterResourcesFromInputDevices();
                    bool allErrors = true;
                    foreach (Resource_MultiChannel resource in resources)
                    {
                        bool resourceError = true;
                        double critValue = ImpedanceCommon.CriticalValue;
                        // A critical value outside 0 to 1000 (exclusive) disables the comparison,
                        // and every element's over-critical state is cleared to null.
                        bool critValueValid = critValue > 0 && critValue < 1000;
                        if (resource.ImpedanceArray != null)
                        {
                            if (resource.ImpedanceArray.ActiveImpedanceThresholdValue != resource.FrontLedThesholdValue)
                            {
                                resource.ImpedanceArray.ActiveImpedanceThresholdValue = resource.FrontLedThesholdValue;
                                impedanceColor = resource.FrontLedThesholdValue;
                            }

                            // Bits 0x08, 0x01 and 0x02 are compared between the array and the
                            // resource. For each one that differs, a CF, Ohm or Kohm change is
                            // flagged, and the resource's restrictions are copied to the array.
                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000008) != ((int)resource.ImpedanceRestrictions & 0x000008))
                            {
                                restrictCode |= ImpedanceRestrictionCode.CF;
                            }

                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000001) != ((int)resource.ImpedanceRestrictions & 0x000001))
                            {
                                restrictCode |= ImpedanceRestrictionCode.Ohm;
                            }
                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000002) != ((int)resource.ImpedanceRestrictions & 0x000002))
                            {
                                restrictCode |= ImpedanceRestrictionCode.Kohm;
                            }

                            if (restrictCode > 0)
                            {
                                resource.ImpedanceArray.ImpedanceRestrictions = resource.ImpedanceRestrictions;
                            }


                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000008) > 0)
                            {
                                critFlags |= ImpedanceCriticalStates.CF;
                            }

                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000001) > 0)
                            {
                                critFlags |= ImpedanceCriticalStates.Ohm;
                            }
                            if (((int)resource.ImpedanceArray.ImpedanceRestrictions & 0x000002) > 0)
                            {
                                critFlags |= ImpedanceCriticalStates.KOhm;
                            }


                            // For device input, missing impedance data in the session adds the Ohm
                            // critical flag, even when the restriction bit is clear.
                            if (this.inputDataType == InputDataType.Device && this.BoundSession != null)
                            {
                                if (!this.BoundSession.IsInfoValueDataAvailable(InfoValueChannelFlag.Impedance))
                                {
                                    critFlags |= ImpedanceCriticalStates.Ohm;
                                }
                            }

                            bool channelResultError = false;
                            foreach (ImpedanceElement resultElement in resource.ImpedanceArray)
                            {
                                if ((!resultElement.HardwareReferent && !resultElement.LogicalUID.IsLogicN()) || !critValueValid)
                                {
                                    resultElement.Over_Critical = null;
                                }
                                else
                                {
                                    bool? Flag = resultElement.Over_Critical;
                                    // Only hardware referents and logic-N electrodes are compared.
                                    // A changed over-critical state sets freqChanged, which widens
                                    // a Controlling command with FrequencyChanged.
                                    resultElement.Over_Critical = resultElement.ResultValue > critValue;
                                    if (resultElement.Over_Critical != Flag)
                                    {
                                        freqChanged = true;
                                    }

                                    if (resultElement.Over_Critical == true)
                                    {
                                        channelResultError = true;
                                    }
                                }
                            }
                            if (!channelResultError)
                            {
                                resourceError = false;
                            }
                        }
                        // A resource counts as an error when it has no impedance array or any
                        // compared element is over the critical value. Any such resource makes
                        // ImpedanceMeasurementSuccess false and adds ImpedanceOver. With no master
                        // resources the measurement counts as successful.
                        if (resourceError)
                        {
                            allErrors = false;
                            Routine = true;
                        }
                    }
                    if (this.BoundSession != null)
                    {
                        this.BoundSession.Parameters.ImpedanceMeasurementSuccess = allErrors;
                    }
                    if (Routine)
                    {
                        critFlags |= ImpedanceCriticalStates.ImpedanceOver;
                    }
                }
                if (this.EventImpedanceCommand != null)
                {
                    // The change flags are added only to Controlling; other commands are passed on
                    // as given, with the same color and critical flags.
                    if (command == ImpedanceCommand.Controlling)
                    {
                        if (impedanceColor != -1)
                        {
                            command |= ImpedanceCommand.ImpedanceColorChanged;
                        }
                        if (freqChanged)
                        {
                            command |= ImpedanceCommand.FrequencyChanged;
                        }

                        if (restrictCode > 0)
                        {
                            command |= ImpedanceCommand.RestrictionChange;
                        }
                    }
                    this.EventImpedanceCommand(this, new ImpedanceEventArgs(command, impedanceColor, critFlags));
                }
            }
            finally
            {
                this.ImpedanceEventInProgress = false;
            }
        }

        /// <summary>
        /// Resets the impedance array of the device with index 0 only, taken from the controller's
        /// device list rather than the bound one.
        /// </summary>
        public void ResetImpedanceDefaults()
        {
            if (Program.DeviceController.DeviceList != null)
            {
                foreach (DeviceInput device in Program.DeviceController.DeviceList)
                {
                    Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Resource_MultiChannel;
                    if (resource.DeviceIndex == 0)
                    {
                        if (resource.ImpedanceArray != null)
                        {
                            resource.ImpedanceArray.Reset();
                        }
                    }
                }
            }
        }
    }
}
