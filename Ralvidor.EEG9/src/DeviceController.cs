/*
 * Runs the acquisition hardware of a capture session and keeps its current error. StartUp opens
 * and identifies master and pulse devices, connects stimulators, configures and starts each device
 * and, when asked to launch, starts the input thread through SwitchConveyorState; GatherData is
 * then polled to scan, grab and sort HAL faults, feeding AssemblyLine, and ShutDown undoes it all.
 * SetStimulationState walks a cloned stimulation program timed by parasite timers that
 * AssemblyLine ticks through OnParasiteTimers. The EmbraceError overloads set ErrorCode,
 * ErrorMessage and ErrorDeviceDesc, which ProcessHALError shows and clears. State runs Idle,
 * Connecting, Starting, Inputing, ShuttingDown, then Idle again.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Audio;
using Ralvidor.Essentials.Smart;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Holds the device lists, stimulation state and error state for one acquisition run. Several
    /// instance methods read or write the same state through Program.DeviceController instead of
    /// this, so that static must refer to this very instance for their reads and writes to agree.
    /// The static card and impedance record switching methods reach the devices only through
    /// Program.DeviceController.
    /// </summary>
    internal class DeviceController
    {
        /// <summary>
        /// Sets PresentInMontage on each impedance element of Resource. With CheckPresentInMontage
        /// false, every element except BIOP, BION and REMI is simply marked present. With it true,
        /// each element outside those three and outside IsBION() is first cleared and then marked
        /// present if any rule holds: a logic-N UID, a resource with automatic referent support,
        /// REFN or REFN2 in a native referent mode, or the UID counting as affected. A null
        /// AffectedList counts every UID as affected, so then every checked element ends present.
        /// </summary>
        public static void UpdateImpedanceElementAttributes(Ralvidor.Hardware.Resource_MultiChannel Resource, System.Collections.Generic.List<UID> AffectedList, ReferentOperationMode RefMode, bool CheckPresentInMontage)
        {
            // Resources without an impedance array have nothing to update, in either mode.
            if (Resource.ImpedanceArray == null)
            {
                return;
            }
            DeviceController.IsElectrodeAffected isElectrodeAffected = delegate (UID uid)
            {
                return (AffectedList != null) ? AffectedList.Contains(uid) : true;
            };
            // Native referent modes keep REFN and REFN2 in the montage even when no channel
            // references them.
            bool referentLinked = RefMode == ReferentOperationMode.Native || RefMode == ReferentOperationMode.NativeMono;
            foreach (ImpedanceElement impedanceElement in Resource.ImpedanceArray)
            {
                UID logicalUid = impedanceElement.LogicalUID;
                // Bipolar pair roots and REMI never change their montage flag here.
                if (impedanceElement.LogicalUID != UID.BIOP && impedanceElement.LogicalUID != UID.BION && impedanceElement.LogicalUID != UID.REMI)
                {
                    if (CheckPresentInMontage)
                    {
                        // Elements for which IsBION() holds keep whatever flag they already had
                        // while montage checking is on; only the unchecked branch below touches
                        // them.
                        if (!logicalUid.IsBION())
                        {
                            // Cleared first so the flag ends true only if one of the rules below
                            // raises it; no later rule lowers it again.
                            impedanceElement.PresentInMontage = false;
                            UTID typeId = UIDDefaultsEx.GetType(logicalUid);
                            if (logicalUid.IsLogicN())
                            {
                                impedanceElement.PresentInMontage = true;
                            }
                            // Automatic referent support marks every checked element present,
                            // whatever AffectedList says.
                            if (Resource.IsAutomaticReferentSupported())
                            {
                                impedanceElement.PresentInMontage = true;
                            }
                            if (logicalUid == UID.REFN || logicalUid == UID.REFN2)
                            {
                                if (referentLinked || isElectrodeAffected(logicalUid))
                                {
                                    impedanceElement.PresentInMontage = true;
                                }
                            }
                            else if (logicalUid == UID.GND)
                            {
                                if (isElectrodeAffected(UID.GND))
                                {
                                    impedanceElement.PresentInMontage = true;
                                }
                            }
                            else
                            {
                                // An affected EEG electrode pulls its twin into the montage with
                                // the same flag, and the twin's name is reset.
                                if (isElectrodeAffected(logicalUid))
                                {
                                    impedanceElement.PresentInMontage = true;
                                }
                                // Only EEG electrode types pass their flag to a twin. The twin is
                                // itself an element of the array being iterated, so when the loop
                                // reaches it, its own pass clears and recomputes its flag from
                                // scratch; the value copied here can therefore be replaced later
                                // in the same call.
                                if (typeId == UTID.EEGE)
                                {
                                    UID twinUID = logicalUid.GetTwinUID();
                                    if (twinUID != UID.REMI)
                                    {
                                        ImpedanceElement element = Resource.ImpedanceArray.GetElement(twinUID);
                                        if (element != null)
                                        {
                                            element.PresentInMontage = impedanceElement.PresentInMontage;
                                            // The twin's name is replaced by a question mark
                                            // whenever the flag is copied to it, whether that flag
                                            // is true or false.
                                            element.Name = "?";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without montage checking every electrode is treated as present.
                        impedanceElement.PresentInMontage = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handed to each input process at launch; SwitchConveyorState explains when its handlers
        /// are captured.
        /// </summary>
        internal event TerminateInputEventHandler EventTerminateInput;

        /// <summary>
        /// Stops the input thread for State 0 and starts one for any other value. Starting does
        /// nothing if a process already exists. Stopping sets EventBreak, waits for EventStopped,
        /// kills the process and sets InputScrollProcess to null; StartUp and HotSwitch test for
        /// that null before starting a new thread. Any exception in the stop sequence is swallowed,
        /// and then InputScrollProcess keeps its old value.
        /// </summary>
        public void SwitchConveyorState(int State)
        {
            ThreadSupportProcess process = this.InputScrollProcess;
            if (State == 0)
            {
                if (process != null)
                {
                    try
                    {
                        System.Threading.Thread thread = process.thread;
                        // Signalling and waiting happen only while the thread is alive; a thread
                        // that has already ended goes straight to Kill.
                        if (thread != null && thread.IsAlive)
                        {
                            if (this.EventBreak != null)
                            {
                                this.EventBreak.Set();
                            }
                            // Signals the thread to break, then polls its stopped event every 100
                            // ms, pumping UI messages so a thread waiting on the UI cannot
                            // deadlock the wait.
                            while (thread.IsAlive)
                            {
                                System.Threading.WaitHandle[] events = new System.Threading.ManualResetEvent[]
                                {
                                    this.EventStopped
                                };
                                if (System.Threading.WaitHandle.WaitAll(events, 100, true))
                                {
                                    break;
                                }
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        // Kill runs whether the thread stopped on request or had already ended on
                        // its own.
                        if (process != null)
                        {
                            process.Kill();
                        }
                        this.InputScrollProcess = null;
                    }
                    catch (System.Exception)
                    {
                    }
                }
                return;
            }
            // A start request while a process exists is ignored, so a second start never replaces
            // a live thread.
            if (process == null)
            {
                // Fresh unsignalled events are created for each launch, so events left signalled
                // by the previous stop are never reused.
                this.EventBreak = new System.Threading.ManualResetEvent(false);
                this.EventStopped = new System.Threading.ManualResetEvent(false);
                this.InputScrollProcess = new ThreadSupportProcess(this, this.EventBreak, this.EventStopped);
                // Assigning the event's delegate hands over its current invocation list, so
                // handlers added to EventTerminateInput after launch are not seen by this process.
                if (this.EventTerminateInput != null)
                {
                    this.InputScrollProcess.EventTerminateInputRequest = this.EventTerminateInput;
                }
                this.InputScrollProcess.Launch();
            }
        }

        /// <summary>
        /// False whenever no input process exists, including after a completed stop.
        /// </summary>
        public bool IsTerminating
        {
            get
            {
                return this.InputScrollProcess != null && this.InputScrollProcess.IsTerminating;
            }
        }

        /// <summary>
        /// Connects an auxiliary stimulator and returns it through auxdevice. During input, the
        /// first connected audio device is returned at once and Desc is ignored; if none exists and
        /// the caller passed null, AuxStimulatorMissed is recorded, while a non-null instance
        /// passed in goes on to be opened with Desc. When not busy, a new instance replaces
        /// whatever was passed, and a null Desc fails without recording an error. On failure the
        /// opened instance is still handed back so the caller can pass it to Disconnect_Auxiliary.
        /// </summary>
        public bool Connect_Auxiliary(ref Ralvidor.Hardware.DeviceAux auxdevice, Ralvidor.Hardware.DeviceDescription Desc, Ralvidor.Hardware.DeviceDescription masterDesc)
        {
            // While input runs, an already connected audio device is reused instead of opening a
            // second handle.
            if (this.IsBusy)
            {
                foreach (Ralvidor.Hardware.DeviceAux connectedAux in this.AuxDeviceList)
                {
                    // Only the audio class is reused; a connected flash device is not returned by
                    // this path.
                    if (connectedAux.ActiveDeviceDescription.HardwareClass == HardwareClassID.Audio)
                    {
                        auxdevice = connectedAux;
                        return true;
                    }
                }
                if (auxdevice == null)
                {
                    this.EmbraceError(EEG9ErrorCode.AuxStimulatorMissed);
                    return false;
                }
            }
            else
            {
                if (Desc == null)
                {
                    return false;
                }
                auxdevice = new Ralvidor.Hardware.DeviceAux();
            }
            // Open, power-on and identification each record the HAL error and return false on
            // failure; nothing is closed here, that is left to the caller.
            if (!auxdevice.Open(Desc))
            {
                this.EmbraceError(auxdevice.HALError, EEG9ErrorCode.NoError);
                return false;
            }
            if (auxdevice.PowerOn())
            {
                if (auxdevice.Identify(true))
                {
                    // An audio device identifying with version 0 counts as failed identification.
                    if (auxdevice.ActiveDeviceDescription.HardwareClass == HardwareClassID.Audio && auxdevice.ActiveDeviceDescription.Resource.Version == 0)
                    {
                        this.EmbraceError(auxdevice.HALError, EEG9ErrorCode.AuxStimulatorIdentificationFailed);
                        return false;
                    }
                }
                else
                {
                    this.EmbraceError(auxdevice.HALError, EEG9ErrorCode.NoError);
                    return false;
                }
            }
            else
            {
                this.EmbraceError(auxdevice.HALError, EEG9ErrorCode.NoError);
                return false;
            }
            // Every successful connect rewrites AudioPeriodSupportedByHardware, including the ones
            // LoadAudioStimulationData makes without a master description, where the simulator
            // override below cannot apply. Only an audio device on the sound protocol sets it
            // true; a flash device leaves it false.
            this.AudioPeriodSupportedByHardware = false;
            if (auxdevice.ActiveDeviceDescription.HardwareClass == HardwareClassID.Audio && auxdevice.ActiveDeviceDescription.ProtocolClass == ProtocolClassID.Sound)
            {
                this.AudioPeriodSupportedByHardware = true;
            }
            // With a simulator as master, the audio period is always driven by the program's
            // timers.
            if (masterDesc != null && masterDesc.ProtocolClass == ProtocolClassID.Simulator)
            {
                this.AudioPeriodSupportedByHardware = false;
            }
            auxdevice.ActiveDeviceDescription.Resource.SerialNumber = "";
            return true;
        }

        /// <summary>
        /// Powers off and closes an auxiliary device. While input runs, a non-forced call returns
        /// true and leaves the device open; this is what keeps the shared audio device connected
        /// after LoadAudioStimulationData has used it. HAL errors from closing are recorded, but
        /// the result is still true; only a null device returns false.
        /// </summary>
        public bool Disconnect_Auxiliary(Ralvidor.Hardware.DeviceAux device, bool ForceDisconnect)
        {
            if (device == null)
            {
                return false;
            }
            if (!ForceDisconnect && this.IsBusy)
            {
                return true;
            }
            // Power-off comes before close, and each is skipped if the device never reached that
            // state, so a half-connected instance from a failed Connect_Auxiliary can be passed
            // here.
            if (device.IsPowered)
            {
                device.PowerOff();
            }
            if (device.IsOpened)
            {
                device.Close(false);
            }
            if (device.HALError.Code != HALErrorCode.NoError)
            {
                this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
            }
            return true;
        }

        /// <summary>
        /// Replaces the timer list with Count disabled timers that have zero interval, zero count
        /// and state Off. SetStimulationState addresses the timers by position, so Count must cover
        /// every position the configured stimulator type reaches.
        /// </summary>
        private void CreateParasiteTimers(int Count)
        {
            // Old timers are disabled before the list is rebuilt, so a call with Count 0 just
            // empties it.
            this.KillParasiteTimers();
            for (int index = 0; index < Count; index++)
            {
                ParasiteTimer timer = new ParasiteTimer();
                timer.Enabled = false;
                timer.TickInterval = 0;
                timer.Infititive = false;
                timer.State = StimulationState.Off;
                timer.Count = 0;
                this.ParasiteTimerList.Add(timer);
            }
        }

        /// <summary>
        /// Disables each timer, then empties the list; used on every rebuild and at shutdown.
        /// </summary>
        private void KillParasiteTimers()
        {
            foreach (ParasiteTimer timer in this.ParasiteTimerList)
            {
                timer.Enabled = false;
            }
            this.ParasiteTimerList.Clear();
        }

        /// <summary>
        /// Handles AssemblyLine.EventParasiteTimers, which StartUp subscribes on launch. Each call
        /// advances every enabled finite timer by one count and raises EventSetStimProgramState
        /// with the timer's state whenever its interval is reached. Timers with a negative interval
        /// or marked Infititive are neither counted nor fired, and a zero interval just disables
        /// the timer on the first call that sees it.
        /// </summary>
        public void OnParasiteTimers(object Sender, ParametricEventArgs e)
        {
            if (this.ParasiteTimerList != null && this.ParasiteTimerList.Count > 0)
            {
                for (int index = 0; index < this.ParasiteTimerList.Count; index++)
                {
                    ParasiteTimer timer = this.ParasiteTimerList[index];
                    if (timer != null)
                    {
                        int tickInterval = timer.TickInterval;
                        // Count increments once per event; the state fires each time Count reaches
                        // a nonzero multiple of TickInterval, e.g. 500 → ticks 500, 1000.
                        if (tickInterval >= 0 && timer.Enabled && !timer.Infititive)
                        {
                            if (tickInterval == 0)
                            {
                                timer.Enabled = false;
                            }
                            else
                            {
                                // Because the check runs before the increment, the call that sees
                                // Count 0 never fires; after a reset to 0, an interval of 3 fires
                                // on the 4th call and again on the 7th.
                                if (timer.Count > 0 && timer.Count % tickInterval == 0)
                                {
                                    // Off never raises the event, but it still disables the timer
                                    // below.
                                    if (timer.State != StimulationState.Off)
                                    {
                                        this.FireSetStimProgramState((int)timer.State);
                                    }
                                    // Mute and Off are one-shot; other states repeat every
                                    // interval.
                                    if (timer.State == StimulationState.Mute || timer.State == StimulationState.Off)
                                    {
                                        timer.Enabled = false;
                                    }
                                }
                                timer.Count++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles AssemblyLine.EventStimEvent: every auxiliary device on the StimEvkp protocol
        /// plays its slot 0; other auxiliary devices are left alone.
        /// </summary>
        public void OnStimEvent(object Sender, ParametricEventArgs e)
        {
            foreach (Ralvidor.Hardware.DeviceAux auxDevice in this.AuxDeviceList)
            {
                if (auxDevice.ActiveDeviceDescription.ProtocolClass == ProtocolClassID.StimEvkp)
                {
                    auxDevice.Play(0);
                }
            }
        }

        /// <summary>
        /// True from the moment SwitchStimulation_ starts from Off with calibration enabled until
        /// LaunchStimDetectEvent or ResetStimulation zeroes the start mark. A start taken while
        /// FreeConserveSampleStop is still 0 stores 0 and so never reads as pending.
        /// </summary>
        public bool StimCalibrationRequired
        {
            get
            {
                return this.StimEventDelayCalibrationStart > 0L;
            }
        }

        /// <summary>
        /// Returns stimulation to its initial state; StartUp calls it before connecting
        /// stimulators, and StimulationEnabled then stays false until a flash or audio device
        /// connects. The running program, the entry index and the timers are not touched here.
        /// </summary>
        public void ResetStimulation()
        {
            this.StimulationEnabled = false;
            this.StimOccOnRecord = null;
            this.StimOccPending = null;
            this.DelayedOccurrenceText = null;
            this.StimEventDelay = 0;
            this.StimEventDelayCalibrationStart = 0L;
            this.SentMode = StimMode.Off;
        }

        /// <summary>
        /// Tells whether the program now running is the one selected in the list for the configured
        /// stimulator type, comparing them by CompactFileName. A tendon stimulator always gives
        /// false. For any other type, or a list without an active item, the active program is null,
        /// so the result is true only when nothing is running either.
        /// </summary>
        public bool IsRunningActiveProgram()
        {
            StimProgram activeProgram = null;
            HardwareClassID auxClass = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.Undefined);
            if (auxClass == HardwareClassID.Flash)
            {
                activeProgram = (Program.FlashStimProgList.ActiveItem as StimProgram);
            }
            else if (auxClass == HardwareClassID.Audio)
            {
                activeProgram = (Program.AudioStimProgList.ActiveItem as StimProgram);
            }
            else if (auxClass == HardwareClassID.Tendon)
            {
                return false;
            }
            // Both missing counts as matching; otherwise the active and running programs must
            // share a file name.
            if (activeProgram == null && this.RunningStimProgram == null)
            {
                return true;
            }
            return activeProgram != null && this.RunningStimProgram != null && activeProgram.Parameters.CompactFileName == this.RunningStimProgram.Parameters.CompactFileName;
        }

        public bool IsRunningManualProgram
        {
            get
            {
                return this.manualRunning;
            }
        }

        /// <summary>
        /// Index into RunningStimProgram.Entries of the entry now running; -1 means before the
        /// first entry, so the next NextEntry step lands on entry 0.
        /// </summary>
        public int StimProgramEntryIndex
        {
            get
            {
                return this.entryIndex;
            }
            set
            {
                this.entryIndex = value;
            }
        }

        /// <summary>
        /// Central stimulation state machine, called from the interface, from
        /// OnExternalStimulationEvent, GatherData, SwitchStimulatorOff and ShutDown. The requested
        /// state is rewritten step by step: On becomes NextEntry or Off, Pause toggles between
        /// pausing and resuming, NextEntry and RepeatEntry choose an entry and switch the hardware,
        /// and whatever ends as Off or ShutDown tears everything down. Nothing happens unless
        /// stimulation is enabled and input is running. Mute, SwitchFactor, RepeatEntry and a
        /// successfully chosen entry all end with StimState On.
        /// </summary>
        public void SetStimulationState(StimulationState _stimState, int InitialEntryIndex = -1)
        {
            if (!this.StimulationEnabled)
            {
                return;
            }
            if (!this.IsBusy)
            {
                return;
            }
            // repeatOnly re-sends the current entry's hardware setting without a new occurrence
            // and without restarting the entry-duration timer; SwitchFactor and RepeatEntry set
            // it.
            bool repeatOnly = false;
            bool startPaused = false;
            // Pausing with nothing running starts the program and then pauses at its first entry.
            if (this.RunningStimProgram == null && _stimState == StimulationState.Pause)
            {
                _stimState = StimulationState.On;
                startPaused = true;
            }
            // On and SwitchFactor load a fresh program; a Pause with nothing running arrives here
            // too, already rewritten to On.
            if (_stimState == StimulationState.On || _stimState == StimulationState.SwitchFactor)
            {
                if (_stimState == StimulationState.SwitchFactor)
                {
                    repeatOnly = true;
                }
                if (Program.DeviceController.ReservedInputParameters == null)
                {
                    // ReservedInputParameters is created if absent and records the requested state
                    // before the program is chosen.
                    Program.DeviceController.ReservedInputParameters = new InputInitParameters();
                }
                Program.DeviceController.ReservedInputParameters.StimState = _stimState;
                // A clone of the list's active item becomes the running program. If the list has
                // no active item, RunningStimProgram keeps its previous value.
                switch (Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.Undefined))
                {
                    case HardwareClassID.Flash:
                        {
                            if (Program.FlashStimProgList.ActiveItem != null)
                            {
                                this.RunningStimProgram = (Program.FlashStimProgList.ActiveItem.Clone() as FlashStimProgram);
                            }
                            break;
                        }
                    case HardwareClassID.Audio:
                        {
                            if (Program.AudioStimProgList.ActiveItem != null)
                            {
                                this.RunningStimProgram = (Program.AudioStimProgList.ActiveItem.Clone() as AudioStimProgram);
                            }
                            // The audio program is loaded into the stimulator with a null
                            // description, so Connect_Auxiliary reuses the audio device already
                            // connected for input; an unchanged program at unchanged volumes is
                            // skipped inside LoadAudioStimulationProgram.
                            Program.DeviceController.LoadAudioStimulationProgram(null, this.RunningStimProgram as AudioStimProgram, Config.Data.SysPar.GetVolumeLeft(), Config.Data.SysPar.GetVolumeRight(), false);
                            // A load error is shown at once through ProcessHALError and the
                            // request ends as Off.
                            if (Program.DeviceController.ErrorCode != EEG9ErrorCode.NoError)
                            {
                                Program.DeviceController.ProcessHALError(false);
                                _stimState = StimulationState.Off;
                            }
                            break;
                        }
                    // A tendon stimulator gets no program; with RunningStimProgram null the method
                    // returns just below, at the null check.
                    case HardwareClassID.Tendon:
                        {
                            this.RunningStimProgram = null;
                            _stimState = StimulationState.Off;
                            break;
                        }
                    // Any other stimulator type, including Undefined, returns without changing any
                    // state.
                    default:
                        {
                            return;
                        }
                }
                // manualRunning follows the service ID of the program just chosen, and is false
                // when none was chosen.
                this.manualRunning = (this.RunningStimProgram != null && (this.RunningStimProgram.Parameters.ServiceID == "manual"));
                if (this.RunningStimProgram == null)
                {
                    return;
                }
                if (_stimState != StimulationState.Off)
                {
                    // The default InitialEntryIndex of -1 makes the first NextEntry step run entry
                    // 0; a caller passing 2 starts at entry 3, or later if entry 3 is disabled.
                    this.StimProgramEntryIndex = InitialEntryIndex;
                    // A program without entries ends as Off.
                    if (this.RunningStimProgram.Entries != null && this.RunningStimProgram.Entries.Count > 0)
                    {
                        _stimState = StimulationState.NextEntry;
                    }
                    if (_stimState != StimulationState.NextEntry)
                    {
                        _stimState = StimulationState.Off;
                    }
                }
                if (startPaused)
                {
                    _stimState = StimulationState.Pause;
                }
                // External programs always wait paused for the external trigger event.
                if (this.RunningStimProgram.Parameters.ServiceID == "external")
                {
                    _stimState = StimulationState.Pause;
                }
            }
            if (this.RunningStimProgram == null)
            {
                return;
            }
            // Pause toggles. With a program running and not paused, it switches the output off,
            // disables every timer, sets StimState Pause and returns; the entry index is kept, so
            // a later resume can replay the same entry. From StimState Pause it resumes through
            // NextEntry.
            if (_stimState == StimulationState.Pause)
            {
                if (Program.DeviceController.ReservedInputParameters == null)
                {
                    Program.DeviceController.ReservedInputParameters = new InputInitParameters();
                }
                Program.DeviceController.ReservedInputParameters.StimState = _stimState;
                if (this.StimState == StimulationState.Pause)
                {
                    // Resuming steps the index back one so NextEntry replays the entry that was
                    // paused.
                    this.StimProgramEntryIndex--;
                    // E.g. a program paused right after starting has index -1; stepping back gives
                    // -2, clamped to -1, and NextEntry then runs entry 0.
                    if (this.StimProgramEntryIndex < -1)
                    {
                        this.StimProgramEntryIndex = -1;
                    }
                    _stimState = StimulationState.NextEntry;
                }
                else
                {
                    this.SwitchStimulationOff();
                    for (int index = 0; index < this.ParasiteTimerList.Count; index++)
                    {
                        this.ParasiteTimerList[index].Enabled = false;
                    }
                    this.StimState = StimulationState.Pause;
                    Program.FormManager.ActiveDocumentForm.UpdateCommands();
                    return;
                }
            }
            // Mute silences the output but leaves the timers running and StimState On, so a later
            // RepeatEntry request switches the entry on again.
            if (_stimState == StimulationState.Mute)
            {
                this.SwitchStimulationOff();
            }
            int entryToRun = -1;
            if (_stimState == StimulationState.NextEntry)
            {
                if (this.RunningStimProgram == null)
                {
                    return;
                }
                // Advances to the next enabled entry, wrapping only for looped programs; a looped
                // program with no enabled entry stops after one full pass.
                int scannedEntries = 0;
                do
                {
                    this.StimProgramEntryIndex++;
                    if (this.StimProgramEntryIndex >= this.RunningStimProgram.Entries.Count)
                    {
                        // Without Loop, running past the last entry ends the program: with 3
                        // entries and index 2, the step to index 3 turns the request into Off.
                        if (!this.RunningStimProgram.Loop || scannedEntries >= this.RunningStimProgram.Entries.Count)
                        {
                            _stimState = StimulationState.Off;
                            break;
                        }
                        this.StimProgramEntryIndex = 0;
                    }
                    scannedEntries++;
                }
                while (!this.RunningStimProgram.Entries[this.StimProgramEntryIndex].Enabled);
                if (_stimState == StimulationState.NextEntry)
                {
                    // A chosen entry keeps the NextEntry state; an exhausted program has already
                    // turned it into Off, leaving entryToRun at -1.
                    entryToRun = this.StimProgramEntryIndex;
                }
            }
            // RepeatEntry re-runs the current entry as repeatOnly, so no occurrence is added and
            // the entry-duration timer is not restarted.
            if (_stimState == StimulationState.RepeatEntry)
            {
                repeatOnly = true;
                entryToRun = this.StimProgramEntryIndex;
            }
            // entryToRun stays -1 for Mute, Off and ShutDown, so none of them touches the hardware
            // in this block.
            if (entryToRun != -1)
            {
                this.ReservedInputParameters.StimProgramEntryIndex = this.entryIndex;
                int samplingFrequency = this.CaptureSession.Parameters.MasterSamplingFrequency;
                StimProgramEntry entry = this.RunningStimProgram.Entries[entryToRun];
                if (entry is FlashStimProgramEntry)
                {
                    FlashStimProgramEntry flashEntry = entry as FlashStimProgramEntry;
                    StimulationSettings flashSettings = new StimulationSettings(StimulationAuxType.Flash, flashEntry.Mode, flashEntry.Power, flashEntry.Pattern, flashEntry.Freq);
                    // Flash always asks for calibration, but SwitchStimulation_ only restarts it
                    // when the last mode sent was Off, so consecutive flash entries keep the delay
                    // already measured.
                    bool calibrationEnabled = true;
                    bool switched = this.SwitchStimulation_(flashSettings, calibrationEnabled);
                    if (switched)
                    {
                        if (!repeatOnly)
                        {
                            if (flashSettings.Frequency > 0)
                            {
                                // A frequency annotation is prepared for each new flash entry with
                                // a nonzero frequency; while no delay has been measured yet it
                                // stays pending until LaunchStimDetectEvent installs it at the
                                // detected position.
                                OccurrenceTemplate template = Program.OccurrenceTemplateList.GetServiceItem("flashstim", true, true, true, AddItemFlags.UpdateParameters | AddItemFlags.HighlightMarginIfUpdated | AddItemFlags.ErrorIfNameMissed | AddItemFlags.StoreIfModified);
                                this.StimOccPending = new Ralvidor.ObsaNor.Depository.GraphicOccurrence(template);
                                this.StimOccPending.Text = flashSettings.Frequency.ToString() + " " + CommonStrings.Herz;
                                this.StimOccPending.LinkMode = Ralvidor.CommonData.LabelLinkMode.Format;
                                if (this.StimEventDelay != 0)
                                {
                                    this.InstallStimOccurrence();
                                }
                            }
                            // Duration 0 makes the entry timer infinite, so the entry runs until
                            // some other request changes the state.
                            bool infinite = flashEntry.Duration == 0;
                            // Duration in seconds times the sampling rate gives ticks: 10 s at 250
                            // Hz is 2500; flashes of 10 Hz or less end 10 ticks early.
                            int durationTicks = flashEntry.Duration * samplingFrequency;
                            if (durationTicks != 0 && flashEntry.Freq <= 10)
                            {
                                durationTicks -= 10;
                            }
                            // Timer 0 asks for NextEntry when the entry's duration is used up.
                            this.ParasiteTimerList[0].Init(durationTicks, StimulationState.NextEntry, true, infinite);
                        }
                    }
                    else
                    {
                        _stimState = StimulationState.Off;
                    }
                    Program.FormManager.ActiveDocumentForm.UpdateSelectors(SelectorScope.DS_FLASH_STIM_PROGRAM_LIST);
                }
                else if (entry is AudioStimProgramEntry)
                {
                    AudioStimProgramEntry audioEntry = entry as AudioStimProgramEntry;
                    StimulationSettings audioSettings = new StimulationSettings(StimulationAuxType.Audio, StimMode.RiseTone, audioEntry.GetImpulseParametersList(), audioEntry.WaveFileName, audioEntry.Period);
                    // A repeat of an audio entry does not restart delay calibration; only a new
                    // entry does.
                    bool calibrationEnabled = !repeatOnly;
                    bool switched = this.SwitchStimulation_(audioSettings, calibrationEnabled);
                    if (switched)
                    {
                        if (!repeatOnly)
                        {
                            if (audioSettings.Frequency > 0)
                            {
                                OccurrenceTemplate template = Program.OccurrenceTemplateList.GetServiceItem("audiostim", true, true, true, AddItemFlags.UpdateParameters | AddItemFlags.HighlightMarginIfUpdated | AddItemFlags.ErrorIfNameMissed | AddItemFlags.StoreIfModified);
                                this.StimOccPending = new Ralvidor.ObsaNor.Depository.GraphicOccurrence(template);
                                // The label comes from GetLabelAnnotation; an empty result becomes
                                // a dash so the occurrence always carries visible text.
                                this.StimOccPending.Text = this.GetLabelAnnotation(audioSettings);
                                if (string.IsNullOrWhiteSpace(this.StimOccPending.Text))
                                {
                                    this.StimOccPending.Text = "-";
                                }
                                this.StimOccPending.LinkMode = Ralvidor.CommonData.LabelLinkMode.Format;
                                if (this.StimEventDelay != 0)
                                {
                                    this.InstallStimOccurrence();
                                }
                            }
                            // Timer 0 times the entry's duration at the sampling rate, as for
                            // flash, but never as infinite.
                            this.ParasiteTimerList[0].Init(audioEntry.Duration * samplingFrequency, StimulationState.NextEntry, false, false);
                        }
                        // Without hardware period support the program's timers take over: timer 1
                        // repeats the entry every Period, in the same units as Duration, and timer
                        // 2 mutes once the impulses have played. Example at 250 Hz: Period 2 gives
                        // 500 ticks, and a 200 ms left impulse with an unknown right one gives 50
                        // ticks per channel, so mute comes at 55 ticks.
                        if (!this.AudioPeriodSupportedByHardware)
                        {
                            this.ParasiteTimerList[1].Init(audioEntry.Period * samplingFrequency, StimulationState.RepeatEntry, true, false);
                            double leftLength = 0.0;
                            if (audioEntry.ImpLeft != null)
                            {
                                leftLength = (double)audioEntry.ImpLeft.Length;
                            }
                            // Impulse length is in milliseconds: 200 ms at 500 Hz gives 100 ticks.
                            int leftTicks = (int)(leftLength * (double)this.CaptureSession.Parameters.MasterSamplingFrequency / 1000.0);
                            this.AssemblyLine.DurationLeftTarget = leftTicks;
                            double rightLength = 0.0;
                            // An unknown right impulse shape copies the left length, so the mute
                            // waits for the left channel alone.
                            if (audioEntry.ImpRight != null && audioEntry.ImpRight.Shape != ImpulseType.Unknown)
                            {
                                rightLength = (double)audioEntry.ImpRight.Length;
                            }
                            else
                            {
                                rightLength = leftLength;
                            }
                            int rightTicks = (int)(rightLength * (double)this.CaptureSession.Parameters.MasterSamplingFrequency / 1000.0);
                            this.AssemblyLine.DurationRightTarget = rightTicks;
                            double muteTicks = (double)leftTicks;
                            if ((double)rightTicks > muteTicks)
                            {
                                muteTicks = (double)rightTicks;
                            }
                            // Mute fires 5 ticks after the longer of the two channel impulses
                            // ends.
                            muteTicks += 5.0;
                            this.ParasiteTimerList[2].Init((int)muteTicks, StimulationState.Mute, true, false);
                        }
                    }
                    else
                    {
                        _stimState = StimulationState.Off;
                    }
                    Program.FormManager.ActiveDocumentForm.UpdateSelectors(SelectorScope.DS_AUDIO_STIM_PROGRAM_LIST);
                }
            }
            // Off and ShutDown tear everything down: output off, all timers disabled, impulse
            // counters zeroed, pending occurrences dropped, entry index reset to 0 and StimState
            // Off. Only Off records the state in ReservedInputParameters; ShutDown leaves the last
            // recorded state there. RunningStimProgram is cleared only after the interface refresh
            // calls.
            if (_stimState == StimulationState.Off || _stimState == StimulationState.ShutDown)
            {
                if (_stimState != StimulationState.ShutDown)
                {
                    if (Program.DeviceController.ReservedInputParameters == null)
                    {
                        Program.DeviceController.ReservedInputParameters = new InputInitParameters();
                    }
                    Program.DeviceController.ReservedInputParameters.StimState = _stimState;
                }
                this.StimProgramEntryIndex = 0;
                this.SwitchStimulationOff();
                foreach (ParasiteTimer timer in this.ParasiteTimerList)
                {
                    timer.Enabled = false;
                }
                this.AssemblyLine.DurationLeftTarget = 0;
                this.AssemblyLine.DurationLeftCount = 0;
                this.AssemblyLine.DurationRightTarget = 0;
                this.AssemblyLine.DurationRightCount = 0;
                this.StimOccPending = null;
                this.StimOccOnRecord = null;
                this.StimState = StimulationState.Off;
                Program.FormManager.ActiveDocumentForm.UpdateSelectors(SelectorScope.ALL_STIM_PROGRAM_LISTS);
                Program.FormManager.ActiveDocumentForm.UpdateCommands();
                this.RunningStimProgram = null;
                return;
            }
            // Every surviving state, including Mute, SwitchFactor and RepeatEntry, leaves
            // StimState On.
            this.StimState = StimulationState.On;
        }

        /// <summary>
        /// Raised by OnParasiteTimers with the timer's StimulationState as the numeric parameter.
        /// </summary>
        public event ParametricEventHandler EventSetStimProgramState = null;

        internal void FireSetStimProgramState(int Mode)
        {
            if (this.EventSetStimProgramState != null)
            {
                this.EventSetStimProgramState(this, new ParametricEventArgs((long)Mode));
            }
        }

        /// <summary>
        /// Reacts to an external stimulus event; only a running program whose service ID is
        /// external responds. The InitialEntryIndex 0 passed here is never used, because with a
        /// program already running Pause is not rewritten to On.
        /// </summary>
        public void OnExternalStimulationEvent(object sender, EventArgs Args)
        {
            if (this.RunningStimProgram != null && this.RunningStimProgram.Parameters.ServiceID == "external")
            {
                if (this.StimState == StimulationState.Pause)
                {
                    // A paused external program is resumed and then paused again at the next
                    // entry; a running one is just paused.
                    this.SetStimulationState(StimulationState.Pause, 0);
                }
                this.SetStimulationState(StimulationState.Pause, 0);
            }
        }

        /// <summary>
        /// Places the pending occurrence at the current conserve position plus the measured delay:
        /// FreeConserveSampleStop 10000 with StimEventDelay 37 gives input offset 10037, and the
        /// record offset is built the same way from the recorded sample count.
        /// </summary>
        private void InstallStimOccurrence()
        {
            long inputOffset = this.CaptureSession.Parameters.FreeConserveSampleStop + (long)this.StimEventDelay;
            long recordOffset = this.CaptureSession.Parameters.TotalRecordedConservedSampleCount + (long)this.StimEventDelay;
            this.InstallStimOccurrence(inputOffset, recordOffset, this.CaptureSession.SharedParameters.Recording);
        }

        /// <summary>
        /// Publishes StimOccPending as the session's default occurrence, a null pending clearing
        /// it, and positions it. While recording, ExpandedOffset is the locked expanded sample
        /// maximum plus RecordOffset; outside recording the occurrence is parked and a copy kept in
        /// StimOccOnRecord. The view operation at the end applies it in the EEG window, which must
        /// exist.
        /// </summary>
        private void InstallStimOccurrence(long InputOffset, long RecordOffset, bool Recording)
        {
            this.CaptureSession.Parameters.DefaultOccurrence = this.StimOccPending;
            if (this.StimOccPending == null)
            {
                return;
            }
            if (Recording)
            {
                this.StimOccPending.ExpandedOffset = this.CaptureSession.Parameters.LockedTotalExpandedSampleCountMax + RecordOffset;
            }
            else
            {
                // Outside recording the occurrence is parked at a negative offset and a copy kept
                // to be placed once recording starts.
                this.StimOccPending.ExpandedOffset = -10000L;
                this.StimOccPending.CollapsedOffset = -10000L;
                this.StimOccOnRecord = (this.StimOccPending.Clone() as Ralvidor.ObsaNor.Depository.GraphicOccurrence);
            }
            this.StimOccPending.ExpandedInputOffset = InputOffset;
            this.CaptureEegWindow.FirePerformViewOperation(ViewOperationEx.EEGSensorRelatedOccurrenceApply, 0L, 0L, true);
        }

        /// <summary>
        /// Called when the stimulus is actually detected in the data. It fixes StimEventDelay from
        /// the gap between command and detection, ends the pending calibration and installs the
        /// pending occurrence at the detected offsets on the interface thread.
        /// InterfaceContext.Send blocks until that has run; without an interface context the delay
        /// is stored but nothing is installed. Example: stimulus commanded at conserve tick 10000
        /// and detected at 10037 gives a delay of 37.
        /// </summary>
        public void LaunchStimDetectEvent(long StimEventInputOffset, long StimEventRecordOffset, bool Recorded)
        {
            // Delay between the stimulus command and the detected stimulus, in samples; later
            // occurrences are shifted by it.
            this.StimEventDelay = (int)(StimEventInputOffset - this.StartedConserveTickCount);
            this.StimEventDelayCalibrationStart = 0L;
            if (this.InterfaceContext != null)
            {
                this.InterfaceContext.Send(delegate (object _)
                {
                    this.InstallStimOccurrence(StimEventInputOffset, StimEventRecordOffset, Recorded);
                }, null);
            }
        }

        /// <summary>
        /// Sends Off without calibration, so the measured delay survives; on success SentMode
        /// becomes Off, which lets the next start recalibrate.
        /// </summary>
        public bool SwitchStimulationOff()
        {
            StimulationSettings offSettings = new StimulationSettings(StimulationAuxType.Undefined, StimMode.Off);
            return this.SwitchStimulation_(offSettings, false);
        }

        /// <summary>
        /// Sends Settings to the first input device, passing the first auxiliary device if there is
        /// one. With calibration enabled, a start from SentMode Off zeroes the delay and marks the
        /// calibration start at the current conserve position, and any non-off setting stores that
        /// position in StartedConserveTickCount for LaunchStimDetectEvent to measure against.
        /// SentMode changes only when the device accepts the switch.
        /// </summary>
        public bool SwitchStimulation_(StimulationSettings Settings, bool CalibrationEnabled)
        {
            Ralvidor.Hardware.DeviceInput inputDevice = null;
            if (this.DeviceList != null && this.DeviceList.Count > 0)
            {
                inputDevice = this.DeviceList[0];
            }
            Ralvidor.Hardware.DeviceAux auxDevice = null;
            if (this.AuxDeviceList != null && this.AuxDeviceList.Count > 0)
            {
                auxDevice = this.AuxDeviceList[0];
            }
            bool switched = false;
            if (CalibrationEnabled)
            {
                long conserveStop = this.CaptureSession.Parameters.FreeConserveSampleStop;
                // The delay is recalibrated only when stimulation starts from Off.
                if (this.SentMode == StimMode.Off)
                {
                    this.StimEventDelay = 0;
                    this.StimEventDelayCalibrationStart = conserveStop;
                }
                if (Settings.Mode != StimMode.Off)
                {
                    this.StartedConserveTickCount = conserveStop;
                }
            }
            // Assumes at least one input device; inputDevice is dereferenced unchecked.
            switched = inputDevice.SwitchStimulation(Settings, auxDevice);
            if (switched)
            {
                this.SentMode = Settings.Mode;
            }
            return switched;
        }

        /// <summary>
        /// Returns the factor value of the relevant stimulation entry, or 0. While a non-manual
        /// program runs it is the running entry's factor, 0 when the index lies outside the
        /// entries, e.g. -1 before the first step. Otherwise it comes from the list's active
        /// program: the first entry for a manual program, the DefaultEntry for others; an undefined
        /// stimulator type reads the flash list.
        /// </summary>
        public int GetCurrentStimulationFactor()
        {
            StimProgram program = null;
            bool useActiveItem = true;
            if (this.StimState != StimulationState.Off && this.RunningStimProgram != null && this.RunningStimProgram.Parameters.ServiceID != "manual")
            {
                useActiveItem = false;
            }
            int factor = 0;
            if (useActiveItem)
            {
                HardwareClassID auxClass = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.Undefined);
                if (auxClass == HardwareClassID.Flash || auxClass == HardwareClassID.Undefined)
                {
                    program = (Program.FlashStimProgList.ActiveItem as StimProgram);
                }
                else if (auxClass == HardwareClassID.Audio)
                {
                    program = (Program.AudioStimProgList.ActiveItem as StimProgram);
                }
                else
                {
                    program = null;
                }
                if (program == null)
                {
                    return 0;
                }
                if (program.Parameters.ServiceID == "manual")
                {
                    if (program.Entries.Count > 0)
                    {
                        factor = program.Entries[0].FactorValue;
                    }
                }
                else if (program.DefaultEntry != null)
                {
                    factor = program.DefaultEntry.FactorValue;
                }
            }
            else
            {
                program = this.RunningStimProgram;
                if (program == null)
                {
                    return 0;
                }
                if (this.StimProgramEntryIndex >= 0 && this.StimProgramEntryIndex < program.Entries.Count)
                {
                    factor = program.Entries[this.StimProgramEntryIndex].FactorValue;
                }
            }
            return factor;
        }

        /// <summary>
        /// Compiles an audio program and loads it into the first auxiliary device, which must be an
        /// audio device. Unless ForcedLoad is set, nothing happens when the last loaded program
        /// compares equal and both volumes match. A compile error is recorded in the error state; a
        /// compile that succeeds but yields no data loads nothing and records nothing.
        /// </summary>
        public void LoadAudioStimulationProgram(Ralvidor.Hardware.DeviceDescription Description, AudioStimProgram program, int VolumeLeft, int VolumeRight, bool ForcedLoad = false)
        {
            if (this.AuxDeviceList.Count == 0)
            {
                return;
            }
            if (program == null)
            {
                return;
            }
            Ralvidor.Hardware.DeviceAux auxDevice = this.AuxDeviceList[0];
            if (auxDevice.ActiveDeviceDescription.HardwareClass != HardwareClassID.Audio)
            {
                return;
            }
            // An unchanged program at the same volumes is not reloaded unless forced.
            if (!ForcedLoad && this.LastLoadedAudioStimulationProgram != null)
            {
                bool changed = false;
                if (this.LastVolumeLeft != VolumeLeft || this.LastVolumeRight != VolumeRight)
                {
                    changed = true;
                }
                if (!changed)
                {
                    int comparison = AudioStimProgLibrary.Compare(this.LastLoadedAudioStimulationProgram, program);
                    if (comparison != 0)
                    {
                        changed = true;
                    }
                }
                if (!changed)
                {
                    return;
                }
            }
            bool evokedStimulator = auxDevice.ActiveDeviceDescription.ProtocolClass == ProtocolClassID.StimEvkp;
            byte[] compiledData = null;
            EEG9ErrorCode compileResult = StimProgramSupport.CompileAudioStimulationProgram(program, ref compiledData, evokedStimulator);
            if (compileResult == EEG9ErrorCode.NoError)
            {
                if (compiledData != null)
                {
                    // LoadAudioStimulationData clears LastLoadedAudioStimulationProgram before it
                    // returns, so the clone must be stored after that call.
                    bool loaded = this.LoadAudioStimulationData(Description, compiledData, VolumeLeft, VolumeRight, false, false);
                    if (loaded)
                    {
                        this.LastLoadedAudioStimulationProgram = (program.Clone() as AudioStimProgram);
                    }
                }
            }
            else
            {
                this.EmbraceError(compileResult);
            }
        }

        /// <summary>
        /// Loads a compiled stimulation image into the stimulator and optionally plays it. It
        /// refuses when another load is running or the buffer is null or empty. It connects through
        /// Connect_Auxiliary, sets and remembers the volumes, then launches StimProgramSupport and
        /// waits for it, so the caller blocks for the whole transfer. With Play set, Async false
        /// makes playback synchronous. Returns the loader's result.
        /// </summary>
        public bool LoadAudioStimulationData(Ralvidor.Hardware.DeviceDescription Description, byte[] buffer, int VolumeLeft, int VolumeRight, bool Play = false, bool Async = false)
        {
            // Reentrant loads are refused while one is in progress.
            if (this.LoadInProgress)
            {
                return false;
            }
            if (buffer == null)
            {
                return false;
            }
            if (buffer.Length == 0)
            {
                return false;
            }
            this.LoadInProgress = true;
            Ralvidor.Hardware.DeviceAux auxDevice = null;
            // A failed connect still disconnects the returned instance and releases the load flag
            // before returning false.
            if (!this.Connect_Auxiliary(ref auxDevice, Description, null))
            {
                this.Disconnect_Auxiliary(auxDevice, false);
                this.LoadInProgress = false;
                return false;
            }
            auxDevice.SetVolume(VolumeLeft, VolumeRight);
            this.LastVolumeLeft = VolumeLeft;
            this.LastVolumeRight = VolumeRight;
            StimProgramSupport loader = new StimProgramSupport(auxDevice, buffer);
            loader.Launch();
            loader.Wait();
            if (loader.Result)
            {
                if (Play)
                {
                    (auxDevice.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_Audio).PlaySync = !Async;
                    auxDevice.Play(0);
                }
            }
            // During input this non-forced disconnect leaves the shared audio device connected.
            this.Disconnect_Auxiliary(auxDevice, false);
            // Clearing the last program forces the next LoadAudioStimulationProgram to reload even
            // when nothing changed.
            this.LastLoadedAudioStimulationProgram = null;
            this.LoadInProgress = false;
            return loader.Result;
        }

        /// <summary>
        /// Writes the whole buffer into device memory at offset 0; a failed write records the
        /// device's HAL error and returns false.
        /// </summary>
        internal bool LoadSoundData(Ralvidor.Hardware.DeviceAux device, byte[] soundatabuffer)
        {
            bool written = device.WriteMemory(soundatabuffer, soundatabuffer.Length, 0);
            if (!written)
            {
                this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
            }
            return written;
        }

        /// <summary>
        /// Builds the text for an audio stimulation occurrence from its impulse list, where index 0
        /// is the left channel and 1 the right. A tone gives its frequency rounded to whole hertz,
        /// and an active right tone with a different frequency is appended after a comma, e.g. left
        /// 1000 and right 2000 give two parts while equal frequencies give one. A background-sound
        /// left impulse gives the wave file's name without extension, e.g. tone.wav gives tone.
        /// Null settings give a question mark; no left impulse gives an empty string.
        /// </summary>
        public string GetLabelAnnotation(StimulationSettings settings)
        {
            if (settings == null)
            {
                return "?";
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            Ralvidor.Essentials.Audio.ImpulseParameters leftImpulse = null;
            Ralvidor.Essentials.Audio.ImpulseParameters rightImpulse = null;
            if (settings.ImpParams != null)
            {
                if (settings.ImpParams.Count > 0)
                {
                    leftImpulse = settings.ImpParams[0];
                }
                if (settings.ImpParams.Count > 1)
                {
                    rightImpulse = settings.ImpParams[1];
                }
            }
            if (leftImpulse != null)
            {
                if (leftImpulse.Shape != ImpulseType.BGSound)
                {
                    builder.Append(leftImpulse.Frequency.ToString("F0"));
                    builder.Append(" ");
                    builder.Append(CommonStrings.Herz);
                    if (rightImpulse != null && rightImpulse.Shape != ImpulseType.Unknown && rightImpulse.Active && rightImpulse.Frequency != leftImpulse.Frequency)
                    {
                        builder.Append(", ");
                        builder.Append(rightImpulse.Frequency.ToString("F0"));
                        builder.Append(" ");
                        builder.Append(CommonStrings.Herz);
                    }
                }
                else if (!string.IsNullOrEmpty(settings.WaveSoundFile))
                {
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(settings.WaveSoundFile);
                    builder.Append(fileName);
                }
            }
            return builder.ToString();
        }

        private DeviceController_State state
        {
            get
            {
                return this.__state;
            }
            set
            {
                this.__state = value;
            }
        }

        /// <summary>
        /// Connecting, Starting and ShuttingDown are neither idle nor busy. A StartUp that returns
        /// false leaves the state at Connecting, Starting or Inputing, so ShutDown must run before
        /// StartUp will accept another call.
        /// </summary>
        public bool IsIdle
        {
            get
            {
                return this.state == DeviceController_State.Idle;
            }
        }

        /// <summary>
        /// Only Inputing counts as busy; stimulation, audio reuse in Connect_Auxiliary and the card
        /// switching helpers all depend on it.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.state == DeviceController_State.Inputing;
            }
        }

        /// <summary>
        /// Set true by StartUp once a flash or audio device connects; SetStimulationState does
        /// nothing while it is false.
        /// </summary>
        public bool StimulationEnabled { get; private set; }

        /// <summary>
        /// Read from the master resource in StartUp; None when no device was opened.
        /// </summary>
        public Ralvidor.Hardware.TestSignalSupportMode TestSignalSupportMode { get; private set; }

        /// <summary>
        /// Reset by SetDefaultInputParameters and set from the master resource in StartUp.
        /// </summary>
        public bool ImpedanceThresoldSupported { get; private set; }

        /// <summary>
        /// Captured by SetDefaultInputParameters; LaunchStimDetectEvent and ShowRecordErrorMessage
        /// marshal work through it with Send.
        /// </summary>
        public System.Threading.SynchronizationContext InterfaceContext { get; private set; }

        /// <summary>
        /// Resets the per-run options to their defaults. It must be called on the interface thread,
        /// because it captures SynchronizationContext.Current; from a thread without a context
        /// InterfaceContext becomes null, and then LaunchStimDetectEvent installs nothing and
        /// record messages are shown on the calling thread. DevListOpenMode is set to All,
        /// replacing the field's Master default.
        /// </summary>
        public void SetDefaultInputParameters(InputDataType InputType)
        {
            this.OverallDataType = InputType;
            this.CaptureEEGWindowMode = true;
            this.AutoDetectionGlobalEnabled = true;
            this.TestSignalOverrideEnabled = false;
            this.IgnoreCalibration = false;
            this.ImpedanceThresoldSupported = false;
            this.DevListOpenMode = DeviceListOpenMode.All;
            this.ReanimateInputEnabled = Config.Data.SysPar.ReanimateInputEnabled;
            this.InterfaceContext = System.Threading.SynchronizationContext.Current;
        }

        /// <summary>
        /// The private setter means only the CaptureEegWindow setter changes the session.
        /// </summary>
        public Ralvidor.ObsaNor.Session CaptureSession
        {
            get
            {
                return this._captureSession;
            }
            private set
            {
                this._captureSession = value;
            }
        }

        /// <summary>
        /// Setting the window also sets CaptureSession to the window's bound session. When
        /// CaptureEEGWindowEnabled is false, both stay null whatever is assigned, and assigning
        /// null clears both.
        /// </summary>
        public EEGWindow CaptureEegWindow
        {
            get
            {
                return this.captureEegWindow;
            }
            set
            {
                this.CaptureSession = null;
                this.captureEegWindow = null;
                if (this.CaptureEEGWindowEnabled)
                {
                    this.captureEegWindow = value;
                    if (this.captureEegWindow != null)
                    {
                        this.CaptureSession = this.captureEegWindow.GetBoundSession();
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether an opened input device already carries a version. A nonzero version gives
        /// OK without touching the device, and a missing resource gives IdentifyFailed. Version 0
        /// triggers power-on and identification: success gives Changed, which StartUp answers by
        /// re-adopting the montage, and failure gives IdentifyFailed. Either way the device is
        /// powered off again afterwards.
        /// </summary>
        private DeviceController.VersionCheckResult CheckVersionAssigned(Ralvidor.Hardware.DeviceInput device_)
        {
            DeviceController.VersionCheckResult result = DeviceController.VersionCheckResult.IdentifyFailed;
            if (device_.ActiveDeviceDescription.Resource != null)
            {
                result = DeviceController.VersionCheckResult.OK;
                // Version 0 means not yet identified: the device is powered, identified, its
                // identity copied into the configured main descriptions, then powered off again.
                if (device_.ActiveDeviceDescription.Resource.Version == 0)
                {
                    result = DeviceController.VersionCheckResult.IdentifyFailed;
                    bool identified = this.SwitchPowerAndIdentify(device_, true);
                    if (identified)
                    {
                        result = DeviceController.VersionCheckResult.Changed;
                        // The identity goes into the first configured main description that is
                        // equivalent; with no configured list, the device's own active description
                        // becomes the list's only entry, the same object rather than a copy.
                        if (Config.Data.InputDefPar.MainDevDesc != null && Config.Data.InputDefPar.MainDevDesc.Count > 0)
                        {
                            foreach (Ralvidor.Hardware.DeviceDescription mainDesc in Config.Data.InputDefPar.MainDevDesc)
                            {
                                if (mainDesc.IsEquivalent(device_.ActiveDeviceDescription, false))
                                {
                                    mainDesc.Resource.SetIdentification(device_.ActiveDeviceDescription.Resource);
                                    mainDesc.DriverName = device_.ActiveDeviceDescription.DriverName;
                                    mainDesc.DriverSerialNumber = device_.ActiveDeviceDescription.DriverSerialNumber;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Config.Data.InputDefPar.MainDevDesc = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
                            Config.Data.InputDefPar.MainDevDesc.Add(device_.ActiveDeviceDescription);
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                    this.SwitchPowerAndIdentify(device_, false);
                    System.Threading.Thread.Sleep(100);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the rate to program into a resource. For an EEG resource with a session it
        /// starts from the sampling frequency of the session's data source for that device index;
        /// otherwise from 250 Hz. The resource then snaps the value to the nearest rate it supports
        /// for the protocol. A null resource returns 250 unchanged.
        /// </summary>
        private int GetSamplingFrequency(Ralvidor.Hardware.Resource_MultiChannel Resource, ProtocolClassID protocolClass)
        {
            // 250 Hz is the fallback before the resource validates it to the nearest supported
            // rate.
            int samplingFrequency = 250;
            if (Resource != null)
            {
                if (Resource.DataType == InputDataType.EEGSignal && this.CaptureSession != null)
                {
                    string dataSourceId = Ralvidor.ObsaNor.DataSource.ConstructID(Resource.DeviceIndex);
                    Ralvidor.ObsaNor.DataSource dataSource = this.CaptureSession.Input.GetDataSource(dataSourceId);
                    if (dataSource != null)
                    {
                        samplingFrequency = dataSource.SamplingFrequency;
                    }
                }
                samplingFrequency = (int)Resource.ValidateSamplingFrequency((double)samplingFrequency, protocolClass, Ralvidor.Hardware.SamplingFrequencyMode.Nearest, Program.TestModeEnabled);
            }
            return samplingFrequency;
        }

        /// <summary>
        /// Enumerates attached master devices when the configuration names none. Only vendors
        /// passing the vendor test, or an undefined vendor, are enumerated; any other vendor finds
        /// nothing. Zero masters records MasterDeviceNotFound and two or more
        /// MasterDeviceAmbiguous, both returning null; otherwise the list holds exactly one
        /// description.
        /// </summary>
        private System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> DetectMasterDevices(DeviceDetectBundle DetectMode)
        {
            System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> masterList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            Ralvidor.Hardware.DeviceInput enumerator = new Ralvidor.Hardware.DeviceInput();
            int masterCount = 0;
            System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> foundList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            if (DetectMode.Vendor.IsRalvidor() || DetectMode.Vendor == VendorID.Undefined)
            {
                HardwareClassID masterMask = HardwareClassIDExtentions.GetMasterDeviceMask();
                enumerator.Enumerate(DetectMode.Vendor, masterMask, ProtocolClassID.Standard, ref foundList);
                foreach (Ralvidor.Hardware.DeviceDescription found in foundList)
                {
                    if (found.HardwareClass.IsMaster())
                    {
                        masterCount++;
                    }
                }
            }
            if (masterCount == 0)
            {
                this.EmbraceError(enumerator.HALError, EEG9ErrorCode.MasterDeviceNotFound);
                return null;
            }
            foreach (Ralvidor.Hardware.DeviceDescription found in foundList)
            {
                if (found.HardwareClass.IsMaster())
                {
                    masterList.Add(found);
                }
            }
            // More than one master found is refused rather than choosing one.
            if (masterList.Count > 1)
            {
                this.EmbraceError(enumerator.HALError, EEG9ErrorCode.MasterDeviceAmbiguous);
                return null;
            }
            return masterList;
        }

        /// <summary>
        /// Opens every emitter description whose class overlaps TargetHardwareClass, adds each
        /// device to DeviceList and numbers it through deviceCount. The result is the version check
        /// of the last device opened, or Nothing when none matched; the first open failure returns
        /// OpenFail at once, leaving earlier devices in DeviceList. Example: two masters get
        /// indices 0 and 1, deviceCount ends at 2, and a pulse device opened next gets index 2.
        /// </summary>
        private DeviceController.VersionCheckResult OpenDeviceDescriptionList(System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> DevDescList, HardwareClassID TargetHardwareClass, ref int deviceCount)
        {
            DeviceController.VersionCheckResult result = DeviceController.VersionCheckResult.IdentifyFailed;
            bool anyOpened = false;
            foreach (Ralvidor.Hardware.DeviceDescription desc in DevDescList)
            {
                // Opens emitter descriptions whose class overlaps the target mask; opened devices
                // are numbered in order through deviceCount.
                if (desc.HardwareClass.IsEmitter() && (desc.HardwareClass & TargetHardwareClass) != HardwareClassID.Undefined)
                {
                    anyOpened = true;
                    // One protocol class takes its pass key and serial number from the system
                    // parameters instead of from the description.
                    if (desc.ProtocolClass == ProtocolClassID.BrainMaster)
                    {
                        desc.Resource.DevicePassKey = Config.Data.SysPar.BrainMasterDevicePassKey;
                        desc.Resource.SerialNumber = Config.Data.SysPar.BrainMasterSerialNumber;
                    }
                    if (desc.ProtocolClass == ProtocolClassID.Standard && desc.ProtocolMode == ProtocolMode.SmartWired)
                    {
                        // SmartWired devices on the standard protocol are forced to a fixed baud
                        // rate before opening; any configured value is overwritten.
                        desc.BaudRate = 2000000u;
                    }
                    Ralvidor.Hardware.Resource_MultiChannel resource = desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    resource.EmitterFactory.ResetExtraChannelConfigState();
                    resource.ResetImpedanceRestrictions();
                    // Dongle resources need their sampling frequency set before the device is
                    // opened.
                    if (desc.ProtocolClass.IsDongle())
                    {
                        Ralvidor.Hardware.Resource_MultiChannel dongleResource = desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                        int samplingFrequency = this.GetSamplingFrequency(dongleResource, desc.ProtocolClass);
                        dongleResource.EmitterFactory.SamplingFrequency = (double)samplingFrequency;
                    }
                    Ralvidor.Hardware.DeviceInput device = new Ralvidor.Hardware.DeviceInput();
                    // The description is marked active and high-rate in place before Open, so the
                    // caller's list sees the change.
                    desc.State = DeviceState.Active;
                    desc.DataRate = LowLevelConnectionDataRate.High;
                    if (device.Open(desc))
                    {
                        // An identification failure does not stop the loop; the device is still
                        // numbered and added to DeviceList.
                        result = this.CheckVersionAssigned(device);
                    }
                    else
                    {
                        result = DeviceController.VersionCheckResult.OpenFail;
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                        return result;
                    }
                    device.ActiveDeviceDescription.Resource.DeviceIndex = deviceCount++;
                    this.DeviceList.Add(device);
                }
            }
            if (!anyOpened)
            {
                return DeviceController.VersionCheckResult.Nothing;
            }
            return result;
        }

        /// <summary>
        /// Brings input up in stages. Connecting: choose and open the devices. Then check the
        /// montage and conformance, connect stimulators and create parasite timers. Starting: power
        /// on and identify every device. With Launch: configure, calibrate and start every master,
        /// then every subordinate, record the hardware information and start the input thread.
        /// Returns false on the first failure with the error recorded and the devices left as they
        /// are, for ShutDown to release.
        /// </summary>
        public bool StartUp(System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> ConfigDevDescList, bool ConnectAuxDevices, bool Launch, bool Reanimating)
        {
            if (!this.IsIdle)
            {
                return false;
            }
            this.state = DeviceController_State.Connecting;
            this.ErrorStack.Clear();
            if (!Config.Data.SysPar.ScreenSaverEnabled)
            {
                // Screen saver and sleep are suppressed only when the configuration disables the
                // screen saver; ShutDown restores both unconditionally, so the two calls must stay
                // paired with the ones there.
                Ralvidor.Win32API.Win32.SystemParametersInfo(17u, 0u, IntPtr.Zero, 0u);
                Ralvidor.Win32API.Win32.SetThreadExecutionState(0x80000003u);
            }
            System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> devDescList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            // Null entries in the configured list are skipped.
            foreach (Ralvidor.Hardware.DeviceDescription configDesc in ConfigDevDescList)
            {
                if (configDesc != null)
                {
                    Ralvidor.Hardware.DeviceDescription descCopy = configDesc.Clone() as Ralvidor.Hardware.DeviceDescription;
                    devDescList.Add(descCopy);
                }
            }
            // With nothing configured, detection supplies the single master; a detection failure
            // returns while the state is still Connecting.
            if (devDescList.Count == 0)
            {
                System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> detectedList = this.DetectMasterDevices(Config.Data.InputDefPar.MainDeviceDetectMode);
                if (detectedList == null)
                {
                    return false;
                }
                devDescList = detectedList;
            }
            this.EmbraceError(null, HALErrorCode.NoError, HALCoreErrorCode.NoError);
            // Battery level 0 is announced before any device reports its own.
            this.FireBatteryLevelChanged(0);
            DeviceController.VersionCheckResult versionResult = DeviceController.VersionCheckResult.IdentifyFailed;
            int attempt = 0;
            int attemptsMax = 3;
            bool extensionCompatible = false;
            bool dualMaster = false;
            do
            {
                this.EmbraceError(null, HALErrorCode.NoError, HALCoreErrorCode.NoError);
                this.DeviceList.Clear();
                System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> openList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
                // extensionCompatible later becomes the main device's extension channel setting.
                System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> compatibleList = DeviceDetector.GetCompatibleDeviceDescriptionList(devDescList, out extensionCompatible);
                if (compatibleList != null && compatibleList.Count > 0)
                {
                    // Main opens only the first compatible description, Master only those with an
                    // EEG resource, All every compatible one; All is also the only mode that opens
                    // pulse devices below.
                    switch (this.DevListOpenMode)
                    {
                        case DeviceListOpenMode.Main:
                            openList.Add(compatibleList[0]);
                            break;
                        case DeviceListOpenMode.Master:
                            foreach (Ralvidor.Hardware.DeviceDescription compatibleDesc in compatibleList)
                            {
                                if (compatibleDesc.Resource is Ralvidor.Hardware.Resource_EEG)
                                {
                                    openList.Add(compatibleDesc);
                                }
                            }
                            break;
                        default:
                            openList = compatibleList;
                            break;
                    }
                }
                bool opened = false;
                int deviceCount = 0;
                // Masters are opened first, so they take the lowest device indices and the main
                // device gets index 0.
                versionResult = this.OpenDeviceDescriptionList(openList, HardwareClassIDExtentions.GetMasterDeviceMask(), ref deviceCount);
                // Exactly two master devices opened means a dual-master link; the count feeds the
                // Active/Passive hierarchy assignment in the input loop below.
                dualMaster = deviceCount == 2;
                if (versionResult != DeviceController.VersionCheckResult.OpenFail)
                {
                    opened = true;
                    if (this.DevListOpenMode == DeviceListOpenMode.All)
                    {
                        DeviceController.VersionCheckResult pulseResult = this.OpenDeviceDescriptionList(openList, HardwareClassID.Pulse, ref deviceCount);
                        Ralvidor.Hardware.DeviceDescription fakeDesc = null;
                        // A failed or unidentified pulse device is replaced by a dummy clone of
                        // the last error description so input can still start without it.
                        if (pulseResult == DeviceController.VersionCheckResult.OpenFail || pulseResult == DeviceController.VersionCheckResult.IdentifyFailed)
                        {
                            // ErrorDeviceDesc is the description stored by the last EmbraceError
                            // that carried one; its copy is reopened as a dummy on the Dummy
                            // protocol.
                            fakeDesc = this.ErrorDeviceDesc.Clone() as Ralvidor.Hardware.DeviceDescription;
                            fakeDesc.ProtocolClass = ProtocolClassID.Dummy;
                        }
                        else if (pulseResult == DeviceController.VersionCheckResult.Nothing && this.CaptureSession != null && this.CaptureSession.Input.IsSecured())
                        {
                            System.Collections.Generic.List<Ralvidor.ObsaNor.HardwareInformation> infoList = this.CaptureSession.GetAllRecentHardwareInformation();
                            for (int infoIndex = 0; infoIndex < infoList.Count; infoIndex++)
                            {
                                Ralvidor.ObsaNor.HardwareInformation info = infoList[infoIndex];
                                if (info.HardwareClass == HardwareClassID.Pulse)
                                {
                                    fakeDesc = new Ralvidor.Hardware.DeviceDescription(HardwareClassID.Pulse, ProtocolClassID.Dummy, ProtocolMode.Usb);
                                    fakeDesc.DriverName = "FakePulse";
                                    fakeDesc.DriverSerialNumber = "None";
                                    fakeDesc.Resource.Vendor = info.Resource_Vendor;
                                    fakeDesc.Resource.Version = info.Resource_Version;
                                    fakeDesc.Resource.SerialNumber = info.Resource_SerialNumber;
                                    fakeDesc.AdapterSerialNumber = info.Adapter_SerialNumber;
                                }
                            }
                        }
                        if (fakeDesc != null)
                        {
                            // Every dummy gets the same driver serial number, replacing the None
                            // set for the rebuilt one.
                            fakeDesc.DriverSerialNumber = "00FAKE00";
                            // An unidentified dummy gets a reserved version so
                            // SwitchPowerAndIdentify reports it as an identification failure
                            // rather than an undefined version.
                            if (fakeDesc.Resource.Version == 0)
                            {
                                fakeDesc.Resource.ReservedVersion = 2;
                            }
                            openList.Clear();
                            openList.Add(fakeDesc);
                            pulseResult = this.OpenDeviceDescriptionList(openList, HardwareClassID.Pulse, ref deviceCount);
                        }
                    }
                }
                else
                {
                    // Only an open failure aborts; identify failures still count as opened and end
                    // the retry loop after one pass.
                    return false;
                }
                if (opened)
                {
                    break;
                }
                attempt++;
            }
            while (attempt <= attemptsMax && !Reanimating);
            // A version learned during opening triggers montage re-adoption in the capture window.
            if (this.CaptureSession != null && versionResult == DeviceController.VersionCheckResult.Changed && this.CaptureEegWindow != null)
            {
                this.CaptureEegWindow.form.AdoptMontage(this.CaptureSession, false, false, true);
            }
            if (this.CaptureSession != null)
            {
                System.Collections.Generic.List<UID> emitterUids = this.CaptureSession.GetEmitterUIDList(false);
                if (emitterUids == null || emitterUids.Count == 0)
                {
                    Ralvidor.Hardware.DeviceDescription noDesc = null;
                    this.EmbraceError(noDesc, EEG9ErrorCode.InputEEG_ChannelsAbsent);
                    return false;
                }
            }
            Ralvidor.Hardware.AuxiliarySupportHardware auxSupport = Ralvidor.Hardware.AuxiliarySupportHardware.None;
            this.TestSignalSupportMode = Ralvidor.Hardware.TestSignalSupportMode.None;
            if (this.DeviceList.Count > 0)
            {
                // The first device in DeviceList, with index 0, supplies the test-signal mode, LED
                // threshold, impedance-threshold support and stimulator support codes; a master
                // without stimulator support turns stimulator connection off.
                Ralvidor.Hardware.Resource_MultiChannel masterResource = (Ralvidor.Hardware.Resource_MultiChannel)this.DeviceList[0].ActiveDeviceDescription.Resource;
                this.TestSignalSupportMode = masterResource.GetTestSignalSupportMode();
                masterResource.FrontLedThesholdValue = Config.Data.InputDefPar.ImpedanceThresholdValue;
                masterResource.EdgeLedState = 170;
                this.ImpedanceThresoldSupported = masterResource.IsImpedanceThresholdSupported;
                auxSupport = masterResource.GetAuxiliarySupportHardwareCodes();
                if (auxSupport == Ralvidor.Hardware.AuxiliarySupportHardware.None)
                {
                    ConnectAuxDevices = false;
                }
            }
            // Impedance input checks conformance against the first device only.
            bool firstDeviceOnly = this.OverallDataType == InputDataType.Impedance;
            // Both stricter checks are off, so conformance compares vendor, version and protocol
            // compatibility only.
            bool serialNumberCheckEnabled = false;
            bool protocolCheckEnabled = false;
            if (!this.CheckDeviceConformance(this.CaptureSession, this.OverallDataType, firstDeviceOnly, serialNumberCheckEnabled, protocolCheckEnabled))
            {
                return false;
            }
            // Stimulators are connected only for a session that is neither biofeedback nor
            // ambulant.
            bool auxAllowed = true;
            if (this.CaptureSession != null)
            {
                if (this.CaptureSession.Parameters.ExamMode.IsBiofeedback() || this.CaptureSession.Parameters.ExamMode.IsAmbulant())
                {
                    auxAllowed = false;
                }
            }
            else
            {
                auxAllowed = false;
            }
            // Leftover subdevice lists are cleared, and the first device becomes the master for
            // stimulator compatibility checks.
            Ralvidor.Hardware.DeviceInput masterDevice = null;
            foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
            {
                if (device.ActiveDeviceDescription.subdevices != null)
                {
                    device.ActiveDeviceDescription.subdevices.Clear();
                }
                if (masterDevice == null)
                {
                    masterDevice = device;
                }
            }
            System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> auxDescList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            if (Config.Data.InputDefPar.AuxDevDesc == null)
            {
                Config.Data.InputDefPar.AuxDevDesc = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            }
            // All stimulator work, including clearing AuxDeviceList and ResetStimulation, happens
            // only for EEG input; other data types keep the previous lists.
            if (this.OverallDataType == InputDataType.EEGSignal)
            {
                if (auxAllowed)
                {
                    foreach (Ralvidor.Hardware.DeviceDescription auxDesc in Config.Data.InputDefPar.AuxDevDesc)
                    {
                        CompabilityRole role = DeviceDetector.GetCompabilityRole(masterDevice.ActiveDeviceDescription, auxDesc);
                        if (role == CompabilityRole.Connectable)
                        {
                            auxDescList.Add((Ralvidor.Hardware.DeviceDescription)auxDesc.Clone());
                        }
                    }
                }
                this.AuxDeviceList.Clear();
                // ResetStimulation runs before any stimulator connects, so a stimulator from a
                // previous run cannot leave stimulation enabled.
                this.ResetStimulation();
                if (ConnectAuxDevices && this.OverallDataType == InputDataType.EEGSignal)
                {
                    Ralvidor.Hardware.DeviceDescription masterDesc = null;
                    if (masterDevice != null)
                    {
                        masterDesc = masterDevice.ActiveDeviceDescription;
                    }
                    foreach (Ralvidor.Hardware.DeviceDescription auxDesc in auxDescList)
                    {
                        Ralvidor.Hardware.DeviceAux auxDevice = new Ralvidor.Hardware.DeviceAux();
                        // A stimulator that fails to connect is disconnected with force and left
                        // out of AuxDeviceList.
                        if (!this.Connect_Auxiliary(ref auxDevice, auxDesc, masterDesc))
                        {
                            this.Disconnect_Auxiliary(auxDevice, true);
                        }
                        else
                        {
                            if (masterDevice != null)
                            {
                                if (masterDevice.ActiveDeviceDescription.subdevices == null)
                                {
                                    masterDevice.ActiveDeviceDescription.subdevices = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
                                }
                                masterDevice.ActiveDeviceDescription.subdevices.Add(auxDesc);
                            }
                            this.AuxDeviceList.Add(auxDevice);
                            // Only flash and audio stimulators enable stimulation; other classes
                            // connect without it.
                            if (auxDesc.HardwareClass == HardwareClassID.Flash || auxDesc.HardwareClass == HardwareClassID.Audio)
                            {
                                this.StimulationEnabled = true;
                            }
                        }
                    }
                    // Timers follow the configured stimulator type, not the devices that actually
                    // connected; any other type leaves the timer list as it was.
                    HardwareClassID selectedAuxClass = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.Undefined);
                    if (selectedAuxClass == HardwareClassID.Flash)
                    {
                        // Flash programs use one timer (entry duration); audio uses three: entry
                        // duration, repeat period and mute after the impulse.
                        this.CreateParasiteTimers(1);
                    }
                    else if (selectedAuxClass == HardwareClassID.Audio)
                    {
                        this.CreateParasiteTimers(3);
                    }
                }
            }
            // Auxiliary devices are connected before power-up of the input devices; stimulation
            // flags and parasite timers are set up here and must exist before the assembly line
            // fires timer events.
            this.state = DeviceController_State.Starting;
            foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
            {
                // A failed power-on or identification returns at once; ShutDown later powers off
                // and closes what was opened.
                if (!this.SwitchPowerAndIdentify(device, true))
                {
                    return false;
                }
                // Impedance input needs every device to support the impedance test.
                if (this.OverallDataType == InputDataType.Impedance)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = (Ralvidor.Hardware.Resource_MultiChannel)device.ActiveDeviceDescription.Resource;
                    if (!resource.IsImpedanceTestSupported())
                    {
                        this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.ImpedanceTestNotSupported);
                        return false;
                    }
                }
            }
            if (Launch)
            {
                Ralvidor.ObsaNor.GARLARADocument document = null;
                if (this.CaptureEegWindow != null)
                {
                    document = this.CaptureEegWindow.form.DocumentFile;
                }
                // AssemblyLine receives the session, document, devices and mode, then its timer
                // and stimulus events are hooked; ShutDown unhooks both.
                this.AssemblyLine.SetParameters(this.CaptureSession, document, this.DeviceList, this.OverallDataType, this.CaptureEEGWindowMode);
                this.AssemblyLine.EventParasiteTimers += new ParametricEventHandler(this.OnParasiteTimers);
                this.AssemblyLine.EventStimEvent += new ParametricEventHandler(this.OnStimEvent);
            }
            if (Launch)
            {
                // The state becomes Inputing before any device starts, so IsBusy is already true
                // during configuration, and a failure from here on leaves it Inputing until
                // ShutDown.
                this.state = DeviceController_State.Inputing;
                System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> inputDescList = Managers.ResourceCommon.GetDeviceDescriptionsFromInputDevices(this.DeviceList);
                Ralvidor.ObsaNor.ReferentKitEx referentKit = new Ralvidor.ObsaNor.ReferentKitEx();
                byte gainCodeEEG = 0;
                byte gainCodeRef = 0;
                byte gainCodePoly = 0;
                byte dataCompression = 0;
                // A session supplies the referent kit, gains and compression; without one they
                // come from the input defaults.
                if (this.CaptureSession != null)
                {
                    referentKit = this.CaptureSession.GetReferentKit();
                    gainCodeEEG = this.CaptureSession.Input.GainCodeEEG;
                    gainCodePoly = this.CaptureSession.Input.GainCodePoly;
                    gainCodeRef = this.CaptureSession.Input.GainCodeREF;
                    dataCompression = this.CaptureSession.Input.DataCompression;
                }
                else
                {
                    referentKit = new Ralvidor.ObsaNor.ReferentKitEx(Config.Data.InputDefPar.GetReferentKit());
                    gainCodeEEG = (byte)Config.Data.InputDefPar.HardGainEEG;
                    gainCodePoly = (byte)Config.Data.InputDefPar.HardGainPoly;
                    gainCodeRef = (byte)Config.Data.InputDefPar.HardGainRef;
                    dataCompression = (byte)(Config.Data.InputDefPar.DataCompressionActive ? 1 : 0);
                }
                Ralvidor.ObsaNor.CommutationProfile commutation = null;
                if (this.CaptureSession != null)
                {
                    commutation = this.CaptureSession.Input.Commutation;
                }
                else
                {
                    System.Collections.Generic.List<Ralvidor.Hardware.Resource_MultiChannel> masterResources = Managers.ResourceCommon.GetMasterResourcesFromDeviceDescriptions(inputDescList);
                    if (Config.Data.InputDefPar.ActiveSetType != InputParametersSetType.None)
                    {
                        commutation = Program.CommProfileList.GetValidProfile(masterResources, Config.Data.InputDefPar, true);
                    }
                }
                // Impedance info is allowed only when the commutation profile exists and enables
                // it.
                bool impedanceEnabled = commutation != null && commutation.GetImpedanceEnabled();
                // 125 is a placeholder: the main device, first in DeviceList, replaces it before
                // any other device uses it.
                int samplingFrequency = 125;
                bool accelerometerEnabled = true;
                bool extraSensorEnabled = false;
                bool photoEnabled = false;
                bool extensionEnabled = false;
                bool polyToEEGEnabled = false;
                bool statusEnabled = false;
                int infoValueFlags = 1;
                bool testSignal = false;
                System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> storeDescList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
                foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource == null)
                    {
                        this.EmbraceError(device.HALError, EEG9ErrorCode.IncompatibleResource);
                        return false;
                    }
                    bool isMain = false;
                    // Only masters are configured in this loop; pulse and other subordinate
                    // devices follow in the next one.
                    if (device.ActiveDeviceDescription.HardwareClass.IsMaster())
                    {
                        if (resource.DeviceIndex == 0)
                        {
                            isMain = true;
                        }
                        storeDescList.Add(device.ActiveDeviceDescription);
                        // With two masters, device index 0 drives the link (Active) and the other
                        // follows (Passive); a single master is marked Single.
                        if (dualMaster)
                        {
                            if (isMain)
                            {
                                resource.Hierarchy = Ralvidor.Hardware.DeviceLinkHierarchy.Active;
                            }
                            else
                            {
                                resource.Hierarchy = Ralvidor.Hardware.DeviceLinkHierarchy.Passive;
                            }
                        }
                        else
                        {
                            resource.Hierarchy = Ralvidor.Hardware.DeviceLinkHierarchy.Single;
                        }
                        // Calibration is read for each master; a failure is recorded, and unless
                        // the calibration mode makes it fatal it is posted to the form and startup
                        // goes on.
                        EEG9ErrorCode calibrationResult = this.AcquireCalibration(device, device.ActiveDeviceDescription);
                        if (calibrationResult != EEG9ErrorCode.NoError)
                        {
                            this.EmbraceError(device.HALError, calibrationResult);
                            // Calibration mode 1 makes a missing calibration fatal; any other mode
                            // reports it and continues.
                            if (Config.Data.SysPar.CalibrationMode == 1)
                            {
                                return false;
                            }
                            this.ProcessHALError(true);
                        }
                        if (this.OverallDataType == InputDataType.Impedance)
                        {
                            // Impedance results are reset to -1 for all 1024 UID slots so
                            // unmeasured electrodes are distinguishable from measured ones at
                            // shutdown.
                            for (int index = 0; index < 1024; index++)
                            {
                                device.ActiveDeviceDescription.RValue[index] = -1f;
                            }
                        }
                        resource.DataType = this.OverallDataType;
                        resource.ClearPowerModes();
                        // The stable internal status read here decides what happens to the
                        // device's own card recording before input starts.
                        Ralvidor.Hardware.InternalParametersStatus status = device.WaitForStableInternalStatus(false, Ralvidor.Hardware.InternalStorageState.Off | Ralvidor.Hardware.InternalStorageState.On);
                        if (this.CaptureSession != null)
                        {
                            this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                            bool recordLengthEnabled = status.RecordLengthEnabled;
                            bool ambulatoryTestOverride = Program.TestModeEnabled;
                            bool parallelTestOverride = Program.TestModeEnabled;
                            ResultStorageRecordMode storageMode = ResultStorageRecordMode.None;
                            // Card already recording: an ambulant exam becomes AmbulantRecord and
                            // keeps recording only with a record length set, else the card is
                            // stopped; another exam with a record length set is refused, and
                            // otherwise the card is stopped and mirrored, or when reanimating kept
                            // or stopped by the mirroring setting. Card idle: an ambulant exam
                            // becomes biofeedback, or fails for AmbulantRecord; other exams
                            // mirror. Unknown state or no storage: NoMirror. Test mode turns the
                            // refusals into monitoring with a message.
                            if (status.StorageAvailable)
                            {
                                if (status.StorageState != Ralvidor.Hardware.InternalStorageState.Unknown)
                                {
                                    Ralvidor.Hardware.InternalStorageState storageState = status.StorageState;
                                    if (storageState != Ralvidor.Hardware.InternalStorageState.Off)
                                    {
                                        if (storageState == Ralvidor.Hardware.InternalStorageState.On)
                                        {
                                            if (this.CaptureSession.Parameters.ExamMode.IsAmbulant())
                                            {
                                                this.CaptureSession.Parameters.ExamMode = SessionExaminationMode.AmbulantRecord;
                                                if (recordLengthEnabled)
                                                {
                                                    this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                                                    storageMode = ResultStorageRecordMode.None;
                                                }
                                                else
                                                {
                                                    if (Program.TestModeEnabled)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show("AMBEXAM: Parallel REC ON. will be disabled!!!");
                                                    }
                                                    storageMode = ResultStorageRecordMode.SwitchOff | ResultStorageRecordMode.NoMirror;
                                                }
                                            }
                                            else
                                            {
                                                // For device version 92 a session that already holds
                                                // recorded samples is treated as if the card record
                                                // length were not enabled.
                                                if (resource.Version == 92 && this.CaptureSession.Parameters.LockedTotalExpandedSampleCountMax > 0L)
                                                {
                                                    recordLengthEnabled = false;
                                                }
                                                if (recordLengthEnabled)
                                                {
                                                    this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                                                    bool monitoringAccepted = false;
                                                    if (ambulatoryTestOverride)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show("STANDARD EXAMINATAION MODE.\n!!!! AMBULATORY RECORD ON !!!!\nInput will be started in monitoring mode.");
                                                        monitoringAccepted = true;
                                                    }
                                                    if (!monitoringAccepted)
                                                    {
                                                        this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.AmbulatoryRecordActive);
                                                        return false;
                                                    }
                                                }
                                                else if (!Reanimating)
                                                {
                                                    bool parallelAccepted = false;
                                                    if (parallelTestOverride)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show("STANDARD EXAMINATAION MODE.\n!!!! PARALLEL RECORD ON !!!!\nInput will be started in monitoring mode.");
                                                        parallelAccepted = true;
                                                    }
                                                    if (!parallelAccepted)
                                                    {
                                                        storageMode = ResultStorageRecordMode.SwitchOff | ResultStorageRecordMode.Mirror;
                                                    }
                                                    else
                                                    {
                                                        storageMode = ResultStorageRecordMode.None;
                                                        this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Stop;
                                                        // Test mode keeps the card recording and switches
                                                        // mirroring on in the system parameters.
                                                        Config.Data.SysPar.RecordMirroringEnabled = true;
                                                    }
                                                }
                                                else if (this.CaptureSession.Parameters.RecordMirroringPossible)
                                                {
                                                    if (Config.Data.SysPar.RecordMirroringEnabled)
                                                    {
                                                        this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Stop;
                                                        storageMode = ResultStorageRecordMode.None;
                                                    }
                                                    else
                                                    {
                                                        storageMode = ResultStorageRecordMode.SwitchOff | ResultStorageRecordMode.Mirror;
                                                    }
                                                }
                                                else
                                                {
                                                    storageMode = ResultStorageRecordMode.SwitchOff | ResultStorageRecordMode.NoMirror;
                                                }
                                            }
                                        }
                                    }
                                    else if (this.CaptureSession.Parameters.ExamMode.IsAmbulant())
                                    {
                                        if (this.CaptureSession.Parameters.ExamMode == SessionExaminationMode.AmbulantRecord)
                                        {
                                            this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.AmbulatoryRecordNotStarted);
                                            return false;
                                        }
                                        // An idle card turns any other ambulant exam into
                                        // biofeedback; only AmbulantRecord requires the card to be
                                        // recording.
                                        this.CaptureSession.Parameters.ExamMode = SessionExaminationMode.AmbulantBiofeedback;
                                    }
                                    else
                                    {
                                        storageMode = ResultStorageRecordMode.Mirror;
                                    }
                                }
                                else
                                {
                                    storageMode = ResultStorageRecordMode.NoMirror;
                                }
                            }
                            else
                            {
                                storageMode = ResultStorageRecordMode.NoMirror;
                            }
                            if (storageMode != ResultStorageRecordMode.None)
                            {
                                if ((storageMode & ResultStorageRecordMode.SwitchOff) != ResultStorageRecordMode.None)
                                {
                                    double freeSeconds = 0.0;
                                    // SwitchOff stops the card's own recording before input
                                    // starts; the free-seconds result is discarded.
                                    DeviceController.ChangeDeviceRecordMode(device, null, null, null, 0, 0, false, false, ref freeSeconds);
                                }
                                // status is the snapshot taken before any switch-off above, so a
                                // card that was recording ends Unknown here even with Mirror set;
                                // BusyParall is reached only for a card that was already idle.
                                if (status.StorageState == Ralvidor.Hardware.InternalStorageState.Off)
                                {
                                    if ((storageMode & ResultStorageRecordMode.Mirror) != ResultStorageRecordMode.None)
                                    {
                                        if (this.CaptureSession.Parameters.RecordMirroringPossible)
                                        {
                                            this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.BusyParall;
                                        }
                                        else
                                        {
                                            this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                                        }
                                    }
                                    else
                                    {
                                        this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                                    }
                                }
                                else
                                {
                                    this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                                }
                            }
                        }
                        if (this.CaptureSession != null)
                        {
                            if (isMain)
                            {
                                // Only the main device reads the session flag or the override; the
                                // local value then carries over to later masters, and without a
                                // session it stays false.
                                testSignal = this.CaptureSession.SharedParameters.TestSignalActive || this.TestSignalOverrideEnabled;
                            }
                        }
                        resource.TestSignal = testSignal;
                        // Stand-by timeout is -1 by default; a wireless collecting block on EEG
                        // input with a session gets the configured minutes, or 0 in an
                        // AmbulantRecord exam.
                        resource.StandByTimeOutMinutes = -1;
                        if (this.CaptureSession != null && device.ActiveDeviceDescription.HardwareClass == HardwareClassID.CollectingBlock && device.ActiveDeviceDescription.ProtocolMode == ProtocolMode.SmartWireless && this.OverallDataType == InputDataType.EEGSignal)
                        {
                            int standByMinutes = 0;
                            if (this.CaptureSession.Parameters.ExamMode != SessionExaminationMode.AmbulantRecord)
                            {
                                standByMinutes = Config.Data.SysPar.SmartDeviceStandByTimeOutMinutes;
                            }
                            resource.StandByTimeOutMinutes = standByMinutes;
                        }
                        resource.EmitterFactory.ClearAll();
                        if (isMain)
                        {
                            // samplingFrequency is computed once, from the main device, and reused
                            // for every later device.
                            samplingFrequency = this.GetSamplingFrequency(resource, device.ActiveDeviceDescription.ProtocolClass);
                        }
                        if (this.CaptureSession != null)
                        {
                            // Main device with a session: info flags come from the session for EEG
                            // input or are 3 otherwise, and the extra channels follow the
                            // session's channels. Later masters switch the extra sensors off but
                            // keep the info flags and PolyToEEG value computed for the main
                            // device.
                            if (isMain)
                            {
                                infoValueFlags = 1;
                                if (resource.DataType == InputDataType.EEGSignal)
                                {
                                    infoValueFlags = this.CaptureSession.SharedParameters.Input_InfoValueChannelFlags;
                                }
                                else
                                {
                                    infoValueFlags = 3;
                                }
                                if (!impedanceEnabled)
                                {
                                    // Clears bit 1 (impedance info) while keeping the others; e.g.
                                    // flags 7 become 5.
                                    infoValueFlags &= 0x7FFFFFFD;
                                }
                                accelerometerEnabled = this.CaptureSession.Input.GetChannel(UID.ACCX) != null;
                                extraSensorEnabled = this.CaptureSession.Input.GetChannel(UID.RESP) != null;
                                extensionEnabled = extensionCompatible;
                                photoEnabled = this.CaptureSession.Input.GetChannel(UID.PHOT) != null;
                                polyToEEGEnabled = commutation.GetPolyToEEGModeEnabled();
                                statusEnabled = true;
                            }
                            else
                            {
                                accelerometerEnabled = false;
                                extraSensorEnabled = false;
                                extensionEnabled = false;
                                photoEnabled = false;
                                statusEnabled = false;
                            }
                        }
                        else
                        {
                            // Without a session: flag 1 always, plus 2 when impedance is enabled,
                            // while accelerometer and PolyToEEG follow the commutation profile.
                            infoValueFlags = 1 | (impedanceEnabled ? 2 : 0);
                            accelerometerEnabled = commutation != null && commutation.GetAccelerometerEnabled();
                            extraSensorEnabled = false;
                            extensionEnabled = false;
                            photoEnabled = false;
                            polyToEEGEnabled = commutation != null && commutation.GetPolyToEEGModeEnabled();
                            statusEnabled = true;
                        }
                        resource.EmitterFactory.SetElectrodeList((commutation != null) ? commutation.Electrodes : null);
                        ReferentOperationMode refMode = ReferentOperationMode.Undefined;
                        bool refModeFromDevice = false;
                        // A wireless device already recording on its card reports its referent
                        // mode; except for a simulator, that decoded mode overrides the kit's mode
                        // for this device index.
                        if (status != null && status.StorageState == Ralvidor.Hardware.InternalStorageState.On && device.ActiveDeviceDescription.ProtocolMode == ProtocolMode.SmartWireless)
                        {
                            refMode = Ralvidor.Converters.ElectrodeUtilities.DecodeReferentOperationMode(status.refBitArray, resource, resource.DeviceIndex, commutation);
                            if (device.ActiveDeviceDescription.ProtocolClass != ProtocolClassID.Simulator)
                            {
                                referentKit.SetMode(resource.DeviceIndex, refMode);
                                refModeFromDevice = true;
                            }
                        }
                        // The referent mode is always read back from the kit, so a mode decoded
                        // from the card only takes effect when the device is not a simulator.
                        refMode = referentKit.GetMode(resource.DeviceIndex);
                        resource.EmitterFactory.RefMode = refMode;
                        // Collecting blocks and amplifiers must end with a defined referent mode,
                        // and a mode not taken from the device must also come back unchanged from
                        // validation against the input defaults.
                        if (device.ActiveDeviceDescription.HardwareClass == HardwareClassID.CollectingBlock || device.ActiveDeviceDescription.HardwareClass == HardwareClassID.Amplifier)
                        {
                            if (resource.EmitterFactory.RefMode == ReferentOperationMode.Invalid || resource.EmitterFactory.RefMode == ReferentOperationMode.Undefined)
                            {
                                Program.DeviceController.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.ReferentModeUndefined);
                                return false;
                            }
                            if (!refModeFromDevice && commutation != null)
                            {
                                ReferentOperationMode validMode = Managers.ResourceCommon.ValidateReferentOperationMode(Config.Data.InputDefPar, resource.EmitterFactory.RefMode, resource, resource.DeviceIndex, commutation, ReferentOverrideFlags.None);
                                if (validMode != resource.EmitterFactory.RefMode)
                                {
                                    Program.DeviceController.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.ReferentModeMismatch);
                                    return false;
                                }
                            }
                        }
                        // Carrier and output rates are both the main device's rate.
                        resource.EmitterFactory.CarrierSamplingFrequency = (double)samplingFrequency;
                        resource.EmitterFactory.SamplingFrequency = (double)samplingFrequency;
                        resource.EmitterFactory.ImpedanceProbingMode = (byte)(Config.Data.InputDefPar.ImpedanceProbingAlternateActive ? 1 : 0);
                        resource.EmitterFactory.ResetExtraChannelConfigState();
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.Accelerometer, accelerometerEnabled);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.ExtraSensor, extraSensorEnabled);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.Photo, photoEnabled);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.Extension, extensionEnabled);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.PolyToEEG, polyToEEGEnabled);
                        // Bit 1 (value 2) enables impedance info and bit 2 (value 4) quality info;
                        // e.g. flags 5 enable quality but not impedance.
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.ImpedanceInfo, (infoValueFlags & 2) > 0);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.QualityInfo, (infoValueFlags & 4) > 0);
                        resource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.Status, statusEnabled);
                        resource.EmitterFactory.GainCodeEEG = gainCodeEEG;
                        resource.EmitterFactory.GainCodePoly = gainCodePoly;
                        resource.EmitterFactory.GainCodeREF = gainCodeRef;
                        resource.EmitterFactory.DataCompressionMode = dataCompression;
                        resource.EmitterFactory.DataCompensationMode = (byte)(Config.Data.SysPar.InvolveTickMissAmends ? 1 : 0);
                        // Buffer limits are in ticks: at most 200 held, at least 2 before
                        // delivery, 10 skipped.
                        resource.DataBuffer.TicksMax = 200;
                        resource.DataBuffer.TicksMin = 2;
                        resource.DataBuffer.TicksSkip = 10;
                        // The tick-miss history restarts with each device start.
                        this.ClearErrorTicks();
                        if (device.Start())
                        {
                            int sourceMode = 1;
                            if (this.CaptureEEGWindowMode)
                            {
                                sourceMode = 6;
                                if (this.CaptureSession != null)
                                {
                                    if (isMain)
                                    {
                                        // Session settings that depend on the started device are
                                        // taken from the main device only.
                                        this.CaptureSession.Parameters.ImpedanceRestrictions = resource.ImpedanceRestrictions;
                                        this.CaptureSession.SetImpedanceRestrictionsInfoValueCode_(resource.ImpedanceRestrictions, true);
                                        if (device.ActiveDeviceDescription.ParamStatus != null)
                                        {
                                            this.CaptureSession.SetElectrodeFlags(device.ActiveDeviceDescription.ParamStatus.ElectrodeFlags, ElectrodeHardwareFlagsSource.DeviceStart);
                                        }
                                        this.CaptureSession.Parameters.NotchInterfaceMode = (int)Config.Data.SysPar.NotchInterfaceMode;
                                    }
                                }
                            }
                            // A data source that cannot be deployed ends startup; the device stays
                            // started for ShutDown to stop.
                            if (!this.AssemblyLine.DeployConserveDataSource(device, sourceMode))
                            {
                                return false;
                            }
                            if (isMain)
                            {
                                // Time correction is initialized once, from the main device.
                                this.AssemblyLine.InitTimeCorrection();
                            }
                        }
                        else
                        {
                            this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                            return false;
                        }
                    }
                }
                // Second pass: every non-master device becomes Subordinate and runs at the master
                // rate with its extra channels reset; subordinates get no calibration, referent or
                // gain setup here.
                foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (!device.ActiveDeviceDescription.HardwareClass.IsMaster())
                    {
                        if (resource == null)
                        {
                            this.EmbraceError(device.HALError, EEG9ErrorCode.IncompatibleResource);
                            return false;
                        }
                        resource.Hierarchy = Ralvidor.Hardware.DeviceLinkHierarchy.Subordinate;
                        storeDescList.Add(device.ActiveDeviceDescription);
                        if (this.OverallDataType == InputDataType.Impedance)
                        {
                            for (int index = 0; index < 1024; index++)
                            {
                                device.ActiveDeviceDescription.RValue[index] = -1f;
                            }
                        }
                        resource.DataType = this.OverallDataType;
                        resource.ClearPowerModes();
                        resource.EmitterFactory.ClearAll();
                        if (this.CaptureSession != null)
                        {
                            // The unified and carrier frequencies set in this block are
                            // overwritten a few lines below by the master sampling frequency.
                            double carrierFrequency = (int)resource.ValidateSamplingFrequency((double)samplingFrequency, device.ActiveDeviceDescription.ProtocolClass, Ralvidor.Hardware.SamplingFrequencyMode.Nearest, Program.TestModeEnabled);
                            double unifiedFrequency = samplingFrequency;
                            if (this.UnifiedSamplingFrequency)
                            {
                                resource.EmitterFactory.CarrierSamplingFrequency = carrierFrequency;
                                resource.EmitterFactory.SamplingFrequency = unifiedFrequency;
                            }
                            else
                            {
                                resource.EmitterFactory.CarrierSamplingFrequency = carrierFrequency;
                                resource.EmitterFactory.SamplingFrequency = carrierFrequency;
                            }
                            resource.EmitterFactory.SetElectrodeList((commutation != null) ? commutation.Electrodes : null);
                            resource.EmitterFactory.CarrierSamplingFrequency = (double)samplingFrequency;
                            resource.EmitterFactory.SamplingFrequency = (double)samplingFrequency;
                            resource.EmitterFactory.ResetExtraChannelConfigState();
                        }
                        resource.DataBuffer.TicksMax = 200;
                        resource.DataBuffer.TicksMin = 2;
                        resource.DataBuffer.TicksSkip = 10;
                        this.ClearErrorTicks();
                        if (device.Start())
                        {
                            int sourceMode = 1;
                            if (this.CaptureEEGWindowMode)
                            {
                                sourceMode = 6;
                            }
                            if (!this.AssemblyLine.DeployConserveDataSource(device, sourceMode))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                            return false;
                        }
                    }
                }
                // Records which hardware ran in the session and flags new hardware before input
                // starts.
                this.CheckHardwareInformation(storeDescList);
                // The input thread is only started when none exists; an existing one means a
                // second start and is reported as an error.
                if (this.InputScrollProcess == null)
                {
                    this.SwitchConveyorState(1);
                }
                else
                {
                    if (this.DeviceList.Count > 0)
                    {
                        this.EmbraceError(this.DeviceList[0].HALError, EEG9ErrorCode.InputProcessAlreadyRunning);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Powers a device on and identifies it, or powers it off when State is false. Three
        /// vendors need their restricted feature enabled; an unlicensed device is still powered on,
        /// but identification is skipped and counts as failed. A device identifying with version 0
        /// fails as DeviceVersionUndefined, or as AuxStimulatorIdentificationFailed when it carries
        /// a reserved version, as StartUp's unidentified dummy devices do. Failures return false
        /// with the device still powered; powering off always returns true.
        /// </summary>
        public bool SwitchPowerAndIdentify(Ralvidor.Hardware.DeviceInput device, bool State)
        {
            if (State)
            {
                bool licensed = true;
                if (device.ActiveDeviceDescription.Resource.Vendor == VendorID.BrainMaster && !Protection.Protector.Instance[Protection.RestrictedFeatures.BRAIN_MASTER_USING].IsEnabled)
                {
                    licensed = false;
                }
                if (device.ActiveDeviceDescription.Resource.Vendor == VendorID.MKS && !Protection.Protector.Instance[Protection.RestrictedFeatures.MKS_USING].IsEnabled)
                {
                    licensed = false;
                }
                if (device.ActiveDeviceDescription.Resource.Vendor == VendorID.Farmed && !Protection.Protector.Instance[Protection.RestrictedFeatures.FARMED].IsEnabled)
                {
                    licensed = false;
                }
                if (device.PowerOn())
                {
                    bool fullIdentify = false;
                    if (licensed && device.Identify(fullIdentify))
                    {
                        if (device.ActiveDeviceDescription.Resource.Version == 0)
                        {
                            if (device.ActiveDeviceDescription.Resource.ReservedVersion != 0)
                            {
                                this.EmbraceError(device.HALError, EEG9ErrorCode.AuxStimulatorIdentificationFailed);
                                return false;
                            }
                            this.EmbraceError(device.HALError, EEG9ErrorCode.DeviceVersionUndefined);
                            return false;
                        }
                    }
                    else
                    {
                        // The HAL error is recorded first, then replaced by a licence or
                        // identification code for the vendors that have one.
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                        if (device.ActiveDeviceDescription.Resource.Vendor == VendorID.BrainMaster)
                        {
                            if (!licensed)
                            {
                                this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.DeviceNotLicensed);
                            }
                            else
                            {
                                this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.DeviceIdentificationFailed);
                            }
                        }
                        if (device.ActiveDeviceDescription.Resource.Vendor == VendorID.MKS || device.ActiveDeviceDescription.Resource.Vendor == VendorID.Farmed)
                        {
                            if (!licensed)
                            {
                                this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.DeviceNotLicensed);
                            }
                        }
                        return false;
                    }
                }
                else
                {
                    this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                    return false;
                }
            }
            else if (device.IsPowered)
            {
                device.PowerOff();
            }
            return true;
        }

        /// <summary>
        /// Stops input and returns the controller to Idle; it does nothing when idle or already
        /// shutting down. For each input device it reports a low battery, sets the stand-by
        /// timeout, stores impedance and calibration results into the session's hardware
        /// information, stops the input thread and the device, detaches AssemblyLine, powers off
        /// and closes. DeviceList and AuxDeviceList are not emptied here; StartUp clears them on
        /// its next run.
        /// </summary>
        public void ShutDown()
        {
            if (this.IsIdle)
            {
                return;
            }
            if (this.state == DeviceController_State.ShuttingDown)
            {
                return;
            }
            this.state = DeviceController_State.ShuttingDown;
            // The error present before shutdown is saved, because the per-device steps below can
            // overwrite it.
            EEG9ErrorCode savedErrorCode = this.ErrorCode;
            string savedErrorMessage = this.ErrorMessage;
            Ralvidor.Hardware.DeviceDescription savedErrorDesc = this.ErrorDeviceDesc;
            try
            {
                Ralvidor.Win32API.Win32.SystemParametersInfo(17u, 1u, IntPtr.Zero, 0u);
                Ralvidor.Win32API.Win32.SetThreadExecutionState(0x80000000u);
                this.FireBatteryLevelChanged(0);
                // Stimulation is shut down and timers killed before the aux devices are
                // disconnected, so no timer tick sends a state change to a closed device.
                this.SetStimulationState(StimulationState.ShutDown, -1);
                this.KillParasiteTimers();
                foreach (Ralvidor.Hardware.DeviceAux auxDevice in this.AuxDeviceList)
                {
                    this.Disconnect_Auxiliary(auxDevice, true);
                }
                foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
                {
                    // A low battery is reported only when the device has no other error, so it
                    // does not mask the real fault.
                    if (device.HALError.Code == HALErrorCode.NoError && device.ActiveDeviceDescription.Resource.PowerMode.Condition() == PowerSupplyMode.Low)
                    {
                        this.EmbraceError(device.ActiveDeviceDescription, EEG9ErrorCode.BatteryLow);
                    }
                    if (this.CaptureSession != null)
                    {
                        Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                        resource.StandByTimeOutMinutes = -1;
                        if (this.OverallDataType == InputDataType.EEGSignal)
                        {
                            // EEG input leaves the device with stand-by timeout 0 on shutdown;
                            // other data types keep -1.
                            resource.StandByTimeOutMinutes = 0;
                        }
                        // Impedance results are written into RValue by emitter UID, over the slots
                        // StartUp set to -1; a slot still at -1 was not measured.
                        if (this.OverallDataType == InputDataType.Impedance)
                        {
                            foreach (Ralvidor.Essentials.EmitterDescription emitter in resource.EmitterFactory)
                            {
                                device.ActiveDeviceDescription.RValue[(int)emitter.UID] = (float)emitter.ImpedanceResultValue;
                            }
                        }
                        // The session hardware entry with this device's serial number receives the
                        // active calibration slice, each entry's RValue taken from the impedance
                        // values; the search stops at the first serial match.
                        foreach (Ralvidor.ObsaNor.HardwareInformation info in this.CaptureSession.HardwareInfo)
                        {
                            if (info.Resource_SerialNumber == resource.SerialNumber)
                            {
                                if (device.ActiveDeviceDescription.Calibration != null)
                                {
                                    if (resource.IsROMSupported() || resource.IsCalibrationFileSupported())
                                    {
                                        // Devices that keep calibration neither in ROM nor in a
                                        // file store no slice.
                                        info.CalSlice = device.ActiveDeviceDescription.Calibration.slices[device.ActiveDeviceDescription.Calibration.ActiveSliceIndex];
                                    }
                                    else
                                    {
                                        info.CalSlice = null;
                                    }
                                    if (info.CalSlice == null)
                                    {
                                        break;
                                    }
                                    foreach (Ralvidor.Essentials.Calibration.CalEntry calEntry in info.CalSlice.entries)
                                    {
                                        int valueIndex = (int)calEntry.UID;
                                        // REFA calibration entries take their impedance from the
                                        // A1 slot, since RValue is indexed by UID.
                                        if (calEntry.UID == UID.REFA)
                                        {
                                            valueIndex = (int)UID.A1;
                                        }
                                        calEntry.RValue = device.ActiveDeviceDescription.RValue[valueIndex];
                                    }
                                    break;
                                }
                                info.CalSlice = null;
                                break;
                            }
                        }
                    }
                    // The input thread is stopped before the device so the thread never reads from
                    // a stopped device.
                    if (this.InputScrollProcess != null)
                    {
                        // The first device's pass stops the thread and nulls InputScrollProcess,
                        // so later passes skip this step.
                        this.SwitchConveyorState(0);
                    }
                    if (device.IsStarted)
                    {
                        device.Stop();
                    }
                    if (this.AssemblyLine != null)
                    {
                        this.AssemblyLine.EventStimEvent -= new ParametricEventHandler(this.OnStimEvent);
                        this.AssemblyLine.EventParasiteTimers -= new ParametricEventHandler(this.OnParasiteTimers);
                        this.AssemblyLine.Close();
                    }
                    // Powered off before close; SwitchPowerAndIdentify with false only acts if the
                    // device is powered.
                    this.SwitchPowerAndIdentify(device, false);
                    if (device.IsOpened)
                    {
                        bool forcedClose = false;
                        // Devices closed after intensive error ticks or a failed test signal are
                        // closed with the forced flag.
                        if (device.HALError.Code == HALErrorCode.ErrorTicksIntensive || device.HALError.Code == HALErrorCode.TestSignalFail)
                        {
                            forcedClose = true;
                        }
                        device.Close(forcedClose);
                    }
                    if (device.HALError.Code != HALErrorCode.NoError)
                    {
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                    }
                }
            }
            finally
            {
                // The finally guarantees the controller returns to Idle even if a device throws,
                // otherwise StartUp would refuse to run again.
                this.state = DeviceController_State.Idle;
            }
            // The error that existed before shutdown is restored after the per-device errors, so
            // the original cause is the one left for the caller.
            if (savedErrorCode != EEG9ErrorCode.NoError)
            {
                this.EmbraceError(savedErrorDesc, savedErrorCode, savedErrorMessage);
            }
        }

        /// <summary>
        /// Applies the session's test-signal flag to every input device while input runs. A device
        /// that cannot switch in place gets a full restart: the input thread and device stop, a USB
        /// device is power-cycled, AssemblyLine drains, and the device and thread start again.
        /// Otherwise the device switches in place, pre-stopped except at 250 and 500 Hz. For EEG
        /// resources a time break marks the switch. The first failure returns false with the error
        /// recorded.
        /// </summary>
        public bool HotSwitch()
        {
            if (this.CaptureSession == null)
            {
                return false;
            }
            foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
            {
                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                // The stand-by timeout is disabled on every device while switching.
                resource.StandByTimeOutMinutes = -1;
                DeviceController.HotSwitchMode switchMode = DeviceController.HotSwitchMode.None;
                if (device.SwitchTestSignalSupported())
                {
                    int frequency = (int)resource.EmitterFactory.SamplingFrequency;
                    // Only 250 Hz and 500 Hz allow switching the test signal without stopping the
                    // device; other rates need a pre-stop.
                    if (frequency == 250 || frequency == 500)
                    {
                        switchMode = DeviceController.HotSwitchMode.Fast;
                    }
                    else
                    {
                        switchMode = DeviceController.HotSwitchMode.Prestopped;
                    }
                }
                else
                {
                    switchMode = DeviceController.HotSwitchMode.Full;
                }
                if (switchMode == DeviceController.HotSwitchMode.Full)
                {
                    if (this.InputScrollProcess != null)
                    {
                        this.SwitchConveyorState(0);
                    }
                    if (device.IsStarted)
                    {
                        device.Stop();
                    }
                    // Only USB devices are power-cycled in a full switch.
                    if (device.ActiveDeviceDescription.ProtocolMode == ProtocolMode.Usb && device.IsPowered)
                    {
                        device.PowerOff();
                    }
                    Program.DeviceController.AssemblyLine.CompleteDataProcessing();
                    // Short pause after draining the assembly line before the device is powered
                    // again.
                    System.Threading.Thread.Sleep(30);
                }
                resource.TestSignal = this.CaptureSession.SharedParameters.TestSignalActive;
                if (this.ReservedInputParameters == null)
                {
                    this.ReservedInputParameters = new InputInitParameters();
                }
                // The new test-signal mode is also kept in ReservedInputParameters.
                this.ReservedInputParameters.TestSignalMode = resource.TestSignal;
                if (switchMode == DeviceController.HotSwitchMode.Full)
                {
                    bool powered = true;
                    if (device.ActiveDeviceDescription.ProtocolMode == ProtocolMode.Usb && !device.PowerOn())
                    {
                        powered = false;
                    }
                    if (resource.DataType == InputDataType.EEGSignal)
                    {
                        // The time break is raised before the power-on result is checked, so it is
                        // marked even when the restart fails.
                        this.FireTimeBreak(resource.TestSignal ? DeviceController.TimeBreakMode.TestSignalIn : DeviceController.TimeBreakMode.TestSignalOut, resource.DeviceIndex);
                    }
                    if (!powered)
                    {
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                        return false;
                    }
                    if (!device.Start())
                    {
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                        return false;
                    }
                    // SwitchConveyorState(0) nulls the process when it stops without an exception;
                    // a process still present fails the switch.
                    if (this.InputScrollProcess != null)
                    {
                        this.EmbraceError(device.HALError, EEG9ErrorCode.InputProcessAlreadyRunning);
                        return false;
                    }
                    this.UpdateInputAffectedAttibutes();
                    this.CaptureSession.ResetInfoValuesDetect();
                    this.SwitchConveyorState(1);
                    // Conserving is re-enabled only on the full path.
                    this.AssemblyLine.ConserveEnabled = true;
                    // Full switch restarts the device and input thread itself, so the in-place
                    // SwitchTestSignal path below is skipped.
                    continue;
                }
                if (resource.DataType == InputDataType.EEGSignal)
                {
                    this.FireTimeBreak(resource.TestSignal ? DeviceController.TimeBreakMode.TestSignalIn : DeviceController.TimeBreakMode.TestSignalOut, resource.DeviceIndex);
                }
                bool prestopped = switchMode == DeviceController.HotSwitchMode.Prestopped;
                if (device.SwitchTestSignal(resource.TestSignal, prestopped))
                {
                    this.UpdateInputAffectedAttibutes();
                    this.CaptureSession.ResetInfoValuesDetect();
                }
                else
                {
                    this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// While true, GatherData still scans, grabs and sorts errors but returns true without
        /// passing ticks to AssemblyLine.
        /// </summary>
        public bool Paused
        {
            get
            {
                return this.paused;
            }
            set
            {
                this.paused = value;
            }
        }

        /// <summary>
        /// Clears the tick-miss history; StartUp calls it before each device starts.
        /// </summary>
        private void ClearErrorTicks()
        {
            this.SensorErrorTickCount = 0L;
            this.SyncCurrentErrorTick = 0L;
            this.CurrentErrorTick_ = 0L;
            this.ErrorTickPrevious = 0L;
            this.ErrorTickLevel = 0f;
        }

        /// <summary>
        /// Updates a decaying score of tick misses and reports whether it crossed the critical
        /// level. The first call after ClearErrorTicks only remembers the miss position. Example at
        /// 250 Hz: misses at samples 10000 and 10500 are 2000 ms apart, so a level of 4 loses 0.02
        /// and gains 10/(20+1), about 0.48, ending near 4.46. A gap of 0 or less adds the full 10.
        /// Each step is written to the console and the log.
        /// </summary>
        private bool AreErrorTickIntensive(int SamplingFrequency)
        {
            bool intensive = false;
            if (this.ErrorTickPrevious > 0L)
            {
                float previousLevel = this.ErrorTickLevel;
                float level = this.ErrorTickLevel;
                // Interval between two tick misses in milliseconds: 500 samples at 250 Hz give
                // 2000 ms.
                float interval = (float)(this.CurrentErrorTick_ - this.ErrorTickPrevious) * 1000f / (float)SamplingFrequency;
                float increment = 10f;
                float addition = increment;
                if (interval > 0f)
                {
                    float intervalValue = interval;
                    // Each miss adds up to 10 and less for wider gaps: a 100 ms gap adds 5, a 900
                    // ms gap adds 1.
                    addition = 1f / (intervalValue / 100f + 1f) * increment;
                }
                // The level decays linearly with elapsed time; 2000 ms removes 0.02 before the new
                // addition.
                float decay = interval * 1E-05f;
                level -= decay;
                if (level < 0f)
                {
                    level = 0f;
                }
                level += addition;
                // Crossing the configured critical level marks the misses as intensive, which the
                // caller turns into a terminating error.
                if (level > Config.Data.TunePar.ErrorTickLevelCritical)
                {
                    intensive = true;
                }
                this.ErrorTickLevel = level;
                string text = string.Concat(new string[]
                {
                    "(",
                    this.CurrentErrorTick_.ToString(),
                    "-",
                    this.ErrorTickPrevious.ToString(),
                    ")\t= \t ",
                    interval.ToString(),
                    " \t (",
                    previousLevel.ToString(),
                    " - ",
                    decay.ToString(),
                    ") + ",
                    addition.ToString(),
                    " = ",
                    level.ToString()
                });
                System.Console.WriteLine(text);
                DeviceController.logger.Info(text);
            }
            // The current miss becomes the reference for the next call, whether or not this one
            // was scored.
            this.ErrorTickPrevious = this.CurrentErrorTick_;
            return intensive;
        }

        /// <summary>
        /// One polling cycle of input. It scans every device, takes the smallest ready tick count
        /// over the masters, grabs from every device, sorts each device's HAL error into recovery,
        /// warning or termination, handles device keys and finally hands the ticks to AssemblyLine.
        /// Returns true when ticks were conserved, and also when conserving is off or input is
        /// paused; false when nothing was ready, after a recoverable sync loss, or when input must
        /// end.
        /// </summary>
        public bool GatherData()
        {
            // With the capture window in use, nothing is done while the session is not inputting.
            if (this.CaptureSession != null && this.CaptureEEGWindowMode && !this.CaptureSession.Parameters.Inputing)
            {
                return false;
            }
            if (this.AssemblyLine == null || this.DeviceList == null)
            {
                return false;
            }
            int ticksReady = 0;
            foreach (Ralvidor.Hardware.DeviceInput device in Program.DeviceController.DeviceList)
            {
                // Every device is scanned each cycle, but only master scan results decide
                // readiness.
                bool scanned = device.Scan();
                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                if (device.ActiveDeviceDescription.HardwareClass.IsMaster())
                {
                    if (!scanned)
                    {
                        // If any master fails to scan, no data is grabbed this cycle.
                        ticksReady = 0;
                        break;
                    }
                    // The smallest ready count across masters is used, so every device delivers
                    // the same number of ticks.
                    if (resource.DataBuffer.TicksReady < ticksReady || ticksReady == 0)
                    {
                        ticksReady = resource.DataBuffer.TicksReady;
                    }
                }
            }
            // Conserving may be disabled while a device is being switched; scanning still runs so
            // buffers keep draining.
            if (!this.AssemblyLine.ConserveEnabled)
            {
                return true;
            }
            bool dataReady = false;
            int ticksReceived = 0;
            if (ticksReady > 0)
            {
                dataReady = true;
                foreach (Ralvidor.Hardware.DeviceInput device in Program.DeviceController.DeviceList)
                {
                    int ticksToGrab = 0;
                    // With unified frequency all devices grab the common count; otherwise 0 is
                    // passed and each device decides itself.
                    if (this.UnifiedSamplingFrequency)
                    {
                        ticksToGrab = ticksReady;
                    }
                    // ticksReceived comes from the first device whose grab succeeds; any failed
                    // grab, or a first count of 0, marks the cycle as not ready.
                    bool grabbed = device.Grab(ticksToGrab);
                    if (grabbed)
                    {
                        Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                        if (ticksReceived == 0)
                        {
                            ticksReceived = resource.DataBuffer.TicksReceived;
                        }
                        if (ticksReceived == 0)
                        {
                            dataReady = false;
                        }
                        else
                        {
                            // Received data ends any sync-loss window that an earlier tick miss
                            // opened.
                            this.SyncCurrentErrorTick = 0L;
                        }
                    }
                    else
                    {
                        dataReady = false;
                    }
                }
            }
            if (!this.AssemblyLine.ConserveEnabled)
            {
                return true;
            }
            foreach (Ralvidor.Hardware.DeviceInput device in Program.DeviceController.DeviceList)
            {
                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                // A changed power mode fires the battery event only from the Active device of a
                // dual-master link, so a Single master fires none; a failing supply becomes
                // BatteryFailure. A Low condition is handled by the repeat branch below on later
                // cycles.
                if (resource.PowerMode != resource.OldPowerMode)
                {
                    if (device.ActiveDeviceDescription.Resource.Hierarchy == Ralvidor.Hardware.DeviceLinkHierarchy.Active)
                    {
                        this.FireBatteryLevelChanged((int)resource.PowerMode);
                    }
                    PowerSupplyMode powerCondition = resource.PowerMode.Condition();
                    if (powerCondition != PowerSupplyMode.Low)
                    {
                        if (powerCondition == PowerSupplyMode.Fail)
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.BatteryFailure);
                        }
                    }
                    resource.OldPowerMode = resource.PowerMode;
                }
                else if (resource.PowerMode.Condition() == PowerSupplyMode.Low)
                {
                    // A steady low battery is reported again every BatteryLow_Interval
                    // milliseconds of Environment.TickCount; an interval of 0 or less never
                    // reports it.
                    if (Config.Data.TunePar.BatteryLow_Interval > 0)
                    {
                        if (System.Environment.TickCount >= resource.BatteryStatusLowChangeTickCount + Config.Data.TunePar.BatteryLow_Interval)
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.BatteryLow);
                            resource.BatteryStatusLowChangeTickCount = System.Environment.TickCount;
                        }
                    }
                }
                if (device.HALError.Code != HALErrorCode.NoError)
                {
                    // With restore enabled, the first miss opens a window, fires a time break and
                    // may be judged intensive; misses inside the window are cleared and the cycle
                    // returns false; a miss after SynchonizationRestoreIntervalSeconds escalates.
                    // Example: an interval of 5 and misses still arriving 6000 ms after the first
                    // end input. With restore disabled every miss becomes InputParameterError2.
                    if (device.HALError.CoreCode == HALCoreErrorCode.DataOutOfSync)
                    {
                        if (Config.Data.SysPar.InvolveDataErrorLevel)
                        {
                            DeviceController.logger.Error("TICKMISS. ErrorLevel " + Config.Data.TunePar.ErrorTickLevelCritical.ToString());
                        }
                        if (Config.Data.SysPar.RestoreSynchronizationEnabled == 1)
                        {
                            bool restoreSync = true;
                            if (this.SyncCurrentErrorTick != 0L)
                            {
                                // After a sync loss, if misses persist longer than the configured
                                // restore interval the error escalates to an input parameter
                                // error.
                                if (System.Environment.TickCount > this.SyncCurrentErrorTick + Config.Data.TunePar.SynchonizationRestoreIntervalSeconds * 1000)
                                {
                                    device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.InputParameterError);
                                    restoreSync = false;
                                }
                            }
                            else
                            {
                                this.SyncCurrentErrorTick = System.Environment.TickCount;
                                if (resource.DataType == InputDataType.EEGSignal)
                                {
                                    this.FireTimeBreak(DeviceController.TimeBreakMode.TickMiss, resource.DeviceIndex);
                                    if (this.CaptureSession != null)
                                    {
                                        this.CurrentErrorTick_ = this.CaptureSession.Parameters.FreeConserveSampleStop;
                                    }
                                }
                                // Intensity is judged only on the first miss of each window.
                                if (Config.Data.SysPar.InvolveDataErrorLevel && Config.Data.TunePar.ErrorTickLevelCritical > 0 && this.CaptureSession != null && this.AreErrorTickIntensive(this.CaptureSession.Parameters.MasterSamplingFrequency))
                                {
                                    device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.ErrorTicksIntensive);
                                    restoreSync = false;
                                }
                            }
                            if (restoreSync)
                            {
                                // A recoverable sync loss is cleared and the cycle returns no
                                // data, so the time break just fired is not followed by stale
                                // ticks.
                                device.HALError.Assign((Ralvidor.Hardware.DeviceDescription)null, HALErrorCode.NoError);
                                return false;
                            }
                        }
                        else
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.InputParameterError2);
                        }
                    }
                    // Example: a lost secondary device reported at 0 ms and again at 3000 ms is
                    // shown once; a further report at 6000 ms is shown again.
                    if (device.HALError.CoreCode == HALCoreErrorCode.SecondDeviceError || device.HALError.CoreCode == HALCoreErrorCode.SecondDeviceLost || device.HALError.CoreCode == HALCoreErrorCode.DataError || device.HALError.CoreCode == HALCoreErrorCode.DataStorageError)
                    {
                        // Secondary-device and storage errors are reported at most once every 5000
                        // ms; repeats in between are cleared.
                        if (this.SensorErrorTickCount == 0L || System.Environment.TickCount - this.SensorErrorTickCount > 5000L)
                        {
                            if (device.HALError.CoreCode == HALCoreErrorCode.SecondDeviceError || device.HALError.CoreCode == HALCoreErrorCode.SecondDeviceLost)
                            {
                                device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.SlaveDeviceNotFound);
                            }
                            else
                            {
                                device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.InternalStorageError);
                            }
                            this.SensorErrorTickCount = System.Environment.TickCount;
                        }
                        else
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                        }
                        // Only non-main devices are marked disconnected; device index 0 stays
                        // connected.
                        if (resource.DeviceIndex != 0)
                        {
                            device.Connected = false;
                        }
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.DataConnection)
                    {
                        // A restored connection closes any open message box on the form's thread
                        // and marks a secondary device connected again; the error is then cleared.
                        if (this.CaptureEegWindow != null && Ralvidor.MBox.IsShown)
                        {
                            this.CaptureEegWindow.form.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                            {
                                Ralvidor.MBox.Conсeal();
                            }));
                        }
                        if (resource.DeviceIndex != 0)
                        {
                            device.Connected = true;
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.WrongCalibration)
                    {
                        // A wrong calibration pauses the scenario and becomes
                        // ReferentIsShortCircuitedWrongMode, which the report step below turns
                        // into a stimulation shutdown and a shown warning.
                        if (this.CaptureEegWindow != null)
                        {
                            this.CaptureEegWindow.form.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                            {
                                this.CaptureEegWindow.form.ScenarioPauseCommand(null);
                            }));
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.ReferentIsShortCircuitedWrongMode);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.SensorStateChange)
                    {
                        if (this.CaptureEEGWindowMode && this.CaptureSession != null && device.ActiveDeviceDescription.ParamStatus != null)
                        {
                            ElectrodeHardwareFlags electrodeFlags = ElectrodeHardwareFlags.None;
                            // Only Active and Dry electrode flags are passed on; anything else is
                            // set as None.
                            if (device.ActiveDeviceDescription.ParamStatus.ElectrodeFlags == ElectrodeHardwareFlags.Active || device.ActiveDeviceDescription.ParamStatus.ElectrodeFlags == ElectrodeHardwareFlags.Dry)
                            {
                                electrodeFlags = device.ActiveDeviceDescription.ParamStatus.ElectrodeFlags;
                            }
                            this.CaptureSession.SetElectrodeFlags(electrodeFlags, ElectrodeHardwareFlagsSource.DeviceChange);
                            this.CaptureSession.Parameters.ElectrodesTypeChanged = true;
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.FileStorageStateChanged)
                    {
                        bool clearError = true;
                        // Card state changes caused by this program's own record switching are
                        // ignored.
                        if (!DeviceController.switchingRecordStateInProgress && this.CaptureSession != null && device.ActiveDeviceDescription.ParamStatus != null)
                        {
                            // In an AmbulantRecord exam a card that stops recording breaks the
                            // archive mode and ends input; in other exams a stopped card only
                            // switches mirroring to BusyParall.
                            if (this.CaptureSession.Parameters.ExamMode == SessionExaminationMode.AmbulantRecord)
                            {
                                if (device.ActiveDeviceDescription.ParamStatus.StorageState == Ralvidor.Hardware.InternalStorageState.Off)
                                {
                                    device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.AmbulatoryArchiveModeBroken);
                                    clearError = false;
                                }
                            }
                            else
                            {
                                Ralvidor.Hardware.InternalStorageState storageState = device.ActiveDeviceDescription.ParamStatus.StorageState;
                                if (storageState == Ralvidor.Hardware.InternalStorageState.Off)
                                {
                                    this.CaptureSession.Parameters.RecMirroringState = Ralvidor.CommonData.RelativeCardRecordState.BusyParall;
                                }
                            }
                        }
                        if (clearError)
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                        }
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.DataNoDataTimeOut)
                    {
                        // Outside an AmbulantRecord exam this error is left on the device
                        // unchanged.
                        if (this.CaptureSession != null && this.CaptureSession.Parameters.ExamMode == SessionExaminationMode.AmbulantRecord)
                        {
                            device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.AmbulatoryArchiveModeBroken);
                        }
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.CreamTestFail)
                    {
                        // A failed test-signal check switches the test signal off and tells the
                        // form through a posted message; input continues.
                        resource.TestSignal = false;
                        if (this.CaptureEegWindow != null)
                        {
                            this.CaptureEegWindow.form.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                            {
                                uint messageCode = 768u;
                                Ralvidor.Win32API.Win32.PostMessage(this.CaptureEegWindow.form.Handle, 1065u, 0u, messageCode);
                            }));
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.CreamTestReverse)
                    {
                        // A reversed or weak test signal becomes an error that ends input in the
                        // switch below.
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.WrongTestSignalMode);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.CreamTestWarning)
                    {
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.TestSignalFail);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.CreamTestLost)
                    {
                        // Loss and return of the test signal are only marked as occurrences in the
                        // window.
                        if (this.captureEegWindow != null)
                        {
                            this.captureEegWindow.form.SetErrorOccurrence(EEG9ErrorCode.TestSignalLost, resource.DeviceIndex);
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    else if (device.HALError.CoreCode == HALCoreErrorCode.CreamTestBack)
                    {
                        if (this.captureEegWindow != null)
                        {
                            this.captureEegWindow.form.SetErrorOccurrence(EEG9ErrorCode.TestSignalBacked, resource.DeviceIndex);
                        }
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    // These codes are shown to the user but do not stop input; the error is
                    // cleared after reporting.
                    if (device.HALError.Code == HALErrorCode.BatteryLow || device.HALError.Code == HALErrorCode.BatteryNoDefine || device.HALError.Code == HALErrorCode.SlaveDeviceNotFound || device.HALError.Code == HALErrorCode.InternalStorageError || device.HALError.Code == HALErrorCode.ReferentIsShortCircuitedWrongMode || device.HALError.Code == HALErrorCode.AmbulatoryFlashBroken)
                    {
                        if (device.HALError.Code == HALErrorCode.ReferentIsShortCircuitedWrongMode)
                        {
                            this.SetStimulationState(StimulationState.ShutDown, -1);
                        }
                        this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                        // ProcessHALError(true) only posts a message to the form; the error itself
                        // is cleared on the device right after.
                        this.ProcessHALError(true);
                        device.HALError.Assign(device.ActiveDeviceDescription, HALErrorCode.NoError);
                    }
                    // Relies on EEG9ErrorCode sharing numeric values with HALErrorCode for these
                    // cases.
                    EEG9ErrorCode errCode = (EEG9ErrorCode)device.HALError.Code;
                    switch (errCode)
                    {
                        case EEG9ErrorCode.IOError:
                        case EEG9ErrorCode.LinkdogError:
                        case EEG9ErrorCode.AmbulatoryArchiveModeBroken:
                        case EEG9ErrorCode.StorageOverload:
                        case EEG9ErrorCode.DataFileOperationError:
                        case EEG9ErrorCode.BatteryFailure:
                        case EEG9ErrorCode.TestSignalFail:
                        case EEG9ErrorCode.InputParameterError:
                        case EEG9ErrorCode.InputParameterError2:
                        case EEG9ErrorCode.WrongTestSignalMode:
                        case EEG9ErrorCode.ErrorTicksIntensive:
                            this.EmbraceError(device.HALError, EEG9ErrorCode.NoError);
                            // Every listed code terminates input; the method then returns false so
                            // the caller stops grabbing.
                            this.InputScrollProcess.CriticalTerminate();
                            this.AssemblyLine.FireImpedanceCommand(ImpedanceCommand.EnableAuto);
                            if (Config.Data.SysPar.InputErrorBeepEnabled)
                            {
                                Ralvidor.Media.Player.WasapiAudioPlayer.Beep(400, 400);
                            }
                            // An archive-mode break drops an ambulant exam back to biofeedback
                            // instead of adding an error occurrence.
                            if (errCode != EEG9ErrorCode.AmbulatoryArchiveModeBroken)
                            {
                                if (this.captureEegWindow != null)
                                {
                                    this.captureEegWindow.form.SetErrorOccurrence(errCode, resource.DeviceIndex);
                                }
                            }
                            else if (this.CaptureSession != null)
                            {
                                if (this.CaptureSession.Parameters.ExamMode == SessionExaminationMode.AmbulantRecord || this.CaptureSession.Parameters.ExamMode == SessionExaminationMode.AmbulantMonitoring)
                                {
                                    this.CaptureSession.Parameters.ExamMode = SessionExaminationMode.AmbulantBiofeedback;
                                }
                            }
                            System.Windows.Forms.Application.DoEvents();
                            // Returning here skips the remaining devices for this cycle.
                            return false;
                        default:
                            break;
                    }
                }
                if (resource.Keyboard != null && !resource.Keyboard.Idle)
                {
                    // Keys act on release: Impedance is forwarded to the form as a posted message
                    // carrying the key code, and while threshold indication is enabled the
                    // threshold keys step the LED threshold down or up, or apply
                    // FrontLedRequestThesholdValue when it is nonzero.
                    Ralvidor.Hardware.KeyState keyState = resource.Keyboard.ExtractKey();
                    switch (keyState.Code)
                    {
                        case Ralvidor.Hardware.KeyCode.Impedance:
                            if (!keyState.Pressed && this.CaptureEegWindow != null)
                            {
                                this.CaptureEegWindow.form.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                                {
                                    uint messageCode = (uint)(int)keyState.Code;
                                    Ralvidor.Win32API.Win32.PostMessage(this.CaptureEegWindow.form.Handle, 1065u, 0u, messageCode);
                                }));
                            }
                            break;
                        case Ralvidor.Hardware.KeyCode.ThresholdDown:
                            if (this.ImpedanceThresholdIndicationEnabled && !keyState.Pressed)
                            {
                                if (resource.FrontLedRequestThesholdValue == 0)
                                {
                                    resource.FrontLedThesholdValue = ImpedanceCommon.GetNextThresholdImpedance(resource.FrontLedThesholdValue, -1);
                                }
                                else
                                {
                                    resource.FrontLedThesholdValue = resource.FrontLedRequestThesholdValue;
                                }
                            }
                            break;
                        case Ralvidor.Hardware.KeyCode.ThresholdUp:
                            if (this.ImpedanceThresholdIndicationEnabled && !keyState.Pressed)
                            {
                                if (resource.FrontLedRequestThesholdValue == 0)
                                {
                                    resource.FrontLedThesholdValue = ImpedanceCommon.GetNextThresholdImpedance(resource.FrontLedThesholdValue, 1);
                                }
                                else
                                {
                                    resource.FrontLedThesholdValue = resource.FrontLedRequestThesholdValue;
                                }
                            }
                            break;
                    }
                }
                // The threshold changed by the device keys is written back to the configuration
                // every cycle.
                Config.Data.InputDefPar.ImpedanceThresholdValue = resource.FrontLedThesholdValue;
            }
            if (this.Paused)
            {
                return true;
            }
            if (dataReady && this.AssemblyLine != null)
            {
                this.AssemblyLine.ConserveDataAll(ticksReceived);
            }
            return dataReady;
        }

        /// <summary>
        /// Checks that every input channel has a device to feed it and copies calibration onto the
        /// channels. It sets each channel's impedance info mode, resets DC correction when asked,
        /// and with GenerateErrors fails on the first unsupported channel, then checks that the
        /// active view has a displayed non-referent channel with a valid joint. It ends by
        /// refreshing montage flags through UpdateInputAffectedAttibutes.
        /// </summary>
        public bool ValidateInputMontage(bool ClearDCEnabled, bool GenerateErrors)
        {
            bool valid = true;
            string errorText = null;
            if (this.CaptureEEGWindowMode)
            {
                // Busy-waits on the shared flag before taking it; the finally always releases it,
                // including the early error return.
                while (this.CaptureSession.SharedParameters.ProcessLock)
                {
                    System.Threading.Thread.Sleep(1);
                }
                try
                {
                    this.CaptureSession.SharedParameters.ProcessLock = true;
                    Ralvidor.Hardware.DeviceDescription errorDesc = null;
                    bool allSupported = true;
                    // The loop stops at the first unsupported channel, so later channels keep
                    // their earlier calibration and DC values; without GenerateErrors transcoding
                    // is prepared anyway.
                    for (int channelIndex = 0; channelIndex < this.CaptureSession.Input.Channels.Count; channelIndex++)
                    {
                        Ralvidor.ObsaNor.InputCompositeChannel channel = this.CaptureSession.Input.Channels[channelIndex] as Ralvidor.ObsaNor.InputCompositeChannel;
                        if (ClearDCEnabled)
                        {
                            channel.DCOffsetCorrection = 0f;
                            channel.DCOffsetCorrectionEstimated = 0f;
                        }
                        UTID typeId = UIDDefaultsEx.GetType(channel.PhysicalUID);
                        if (typeId == UTID.Undefined || typeId == UTID.Reserved)
                        {
                            continue;
                        }
                        bool supported = false;
                        channel.ImpedanceInfoMode = ChannelImpedanceInfoMode.Absent;
                        foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
                        {
                            Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                            string dataSourceId = Ralvidor.ObsaNor.DataSource.ConstructID(resource.DeviceIndex);
                            // A channel belongs to the device whose data source ID equals the base
                            // of the channel's data source ID.
                            if (Ralvidor.ObsaNor.DataSource.ExtractBaseID(channel.DataSourceID) == dataSourceId)
                            {
                                errorDesc = device.ActiveDeviceDescription;
                                Ralvidor.Essentials.EmitterDescription emitter = resource.EmitterFactory.GetEmitterDescription(channel.PhysicalUID);
                                bool impedanceSupported = resource.IsUIDSupported(new UID?(emitter.UID), InputDataType.Impedance);
                                if (impedanceSupported)
                                {
                                    channel.ImpedanceInfoMode = ChannelImpedanceInfoMode.ActiveOnly;
                                    if (emitter.UID.IsBIO())
                                    {
                                        UID twinUID = emitter.UID.GetTwinUID();
                                        if (resource.IsSupported(twinUID, InputDataType.Impedance))
                                        {
                                            channel.ImpedanceInfoMode = ChannelImpedanceInfoMode.ActiveAndAux;
                                        }
                                    }
                                }
                                if (this.OverallDataType == InputDataType.EEGSignal)
                                {
                                    // In EEG mode a channel is skipped for this device when it is
                                    // neither emitter nor referent, is not a referent and
                                    // unsupported, or is REMI; another device may still accept it.
                                    if (!typeId.IsEmitter() && typeId != UTID.Referent || typeId != UTID.Referent && !resource.IsUIDSupported(new UID?(emitter.UID), this.OverallDataType) || emitter.UID == UID.REMI)
                                    {
                                        continue;
                                    }
                                    if (typeId.IsEmitter() && emitter.CalEntryLink != null)
                                    {
                                        channel.CalGain = emitter.CalEntryLink.Gain;
                                        // A zero calibration gain is replaced by 1 so the channel
                                        // is not multiplied to zero.
                                        if (channel.CalGain == 0f)
                                        {
                                            channel.CalGain = 1f;
                                        }
                                        channel.CalOffset = emitter.CalEntryLink.Offset;
                                    }
                                    supported = true;
                                    break;
                                }
                                else
                                {
                                    if (!resource.IsUIDSupported(new UID?(emitter.UID), this.OverallDataType) || emitter.UID == UID.REMI)
                                    {
                                        continue;
                                    }
                                    // Impedance input uses the IT gain and offset instead of the
                                    // EEG pair, without the zero-gain guard.
                                    if (emitter.CalEntryLink != null)
                                    {
                                        channel.CalGain = emitter.CalEntryLink.ITGain;
                                        channel.CalOffset = emitter.CalEntryLink.ITOffset;
                                    }
                                    supported = true;
                                    break;
                                }
                            }
                        }
                        if (!supported)
                        {
                            errorText = "Input Channel " + channel.PhysicalUID.ToString() + " is not supported by device";
                            allSupported = false;
                            break;
                        }
                    }
                    // errorDesc is the last device whose data source matched, or null when none
                    // did.
                    if (!allSupported && GenerateErrors)
                    {
                        this.EmbraceError(errorDesc, EEG9ErrorCode.InputEEG_ChannelNotSupported, errorText);
                        return false;
                    }
                    this.CaptureSession.PrepareTranscodingData();
                }
                finally
                {
                    this.CaptureSession.SharedParameters.ProcessLock = false;
                }
            }
            if (GenerateErrors && this.CaptureSession != null)
            {
                Ralvidor.Hardware.DeviceDescription errorDesc = null;
                int channelCount = 0;
                int displayedCount = 0;
                if (this.CaptureSession.ActiveView != null)
                {
                    foreach (Ralvidor.ObsaNor.ViewCompositeChannel viewChannel in this.CaptureSession.ActiveView.Channels)
                    {
                        UTID typeId = UIDDefaultsEx.GetType(viewChannel.UID);
                        if (viewChannel.UID != UID.REF && typeId != UTID.Referent)
                        {
                            // A displayed EEG view channel without a valid joint type fails at
                            // once, before counting.
                            if (this.OverallDataType == InputDataType.EEGSignal && !viewChannel.JointType.IsValid() && viewChannel.Display == 1)
                            {
                                this.EmbraceError(errorDesc, EEG9ErrorCode.InputVisualizer_ChannelJointUnspecified);
                                return false;
                            }
                            channelCount++;
                            if (viewChannel.Display == 1)
                            {
                                displayedCount++;
                            }
                        }
                    }
                }
                // Input is refused when the view has no non-referent channels or none of them is
                // displayed.
                if (channelCount == 0 || displayedCount == 0)
                {
                    this.EmbraceError(errorDesc, EEG9ErrorCode.InputVisualizer_OperationIdle);
                    return false;
                }
            }
            this.UpdateInputAffectedAttibutes();
            return valid;
        }

        /// <summary>
        /// Recomputes impedance-element montage flags for every device from the channels the
        /// session input and active view affect, then the test-signal correction. Without a session
        /// the affected list is null and montage checking is off, so every element is marked
        /// present.
        /// </summary>
        public void UpdateInputAffectedAttibutes()
        {
            System.Collections.Generic.List<UID> affectedList = null;
            if (this.CaptureSession != null)
            {
                affectedList = Ralvidor.ObsaNor.Session.GetAffectedUIDList(this.CaptureSession.Input, this.CaptureSession.ActiveView, false, true, true);
            }
            foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
            {
                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                ReferentOperationMode refMode = resource.EmitterFactory.RefMode;
                DeviceController.UpdateImpedanceElementAttributes(resource, affectedList, refMode, this.CaptureSession != null);
                // Each call zeroes the shared AssemblyLine value first, so with several devices
                // the last one processed decides it.
                this.UpdateTestSignalCorrectionFactor(resource);
            }
        }

        /// <summary>
        /// Sets the units-per-sample value used to correct the reversed test signal: 0 when the
        /// test signal is off or the resource has no hard-gain list, otherwise the REMI units per
        /// sample.
        /// </summary>
        private void UpdateTestSignalCorrectionFactor(Ralvidor.Hardware.Resource_MultiChannel Resource)
        {
            this.AssemblyLine.TestReverseCalibrationUnitsPerSample = 0f;
            if (Resource.TestSignal)
            {
                System.Collections.Generic.List<double> unitsList = Resource.GetHardGainUnitsPerSampleList();
                if (unitsList != null && unitsList.Count > 0)
                {
                    float unitsPerSample = Resource.Interface_GetUnitsPerSample(new UID?(UID.REMI));
                    this.AssemblyLine.TestReverseCalibrationUnitsPerSample = unitsPerSample;
                }
            }
        }

        /// <summary>
        /// Fetches a calibration for a collecting block that supports ROM or file calibration;
        /// other devices, and CalibrationMode 0, succeed at once. Sources are tried until one
        /// succeeds, each failure pushed onto ErrorStack, which is cleared on entry. A failure is a
        /// code with a source flag OR-ed in, e.g. a corrupt device ROM gives
        /// CalibrationResource_Corrupt with CalibrationSource_DeviceMemory.
        /// </summary>
        public EEG9ErrorCode AcquireCalibration(Ralvidor.Hardware.DeviceInput device, Ralvidor.Hardware.DeviceDescription Desc)
        {
            this.ErrorStack.Clear();
            if (Config.Data.SysPar.CalibrationMode == 0)
            {
                return EEG9ErrorCode.NoError;
            }
            if (Desc.HardwareClass != HardwareClassID.CollectingBlock)
            {
                return EEG9ErrorCode.NoError;
            }
            Ralvidor.Hardware.Resource_MultiChannel resource = Desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
            if (!resource.IsROMSupported() && !resource.IsCalibrationFileSupported())
            {
                return EEG9ErrorCode.NoError;
            }
            EEG9ErrorCode result = EEG9ErrorCode.CalibrationNotFound;
            if (device != null)
            {
                // result starts as CalibrationNotFound, so device memory is always tried first.
                if (result != EEG9ErrorCode.NoError)
                {
                    result = this.TryToGetCalibration_FromMemory(device);
                }
                if (result != EEG9ErrorCode.NoError)
                {
                    this.ErrorStack.Add(result);
                }
            }
            // Fallback order: device memory, then the personal calibration file, then the extended
            // calibration file; every failure is pushed onto ErrorStack.
            if (result != EEG9ErrorCode.NoError && !string.IsNullOrEmpty(PathParameters.CalFileName))
            {
                result = this.TryToGetCalibration_FromCalFile(PathParameters.CalFileName, Desc);
            }
            if (result != EEG9ErrorCode.NoError)
            {
                this.ErrorStack.Add(result);
            }
            if (result != EEG9ErrorCode.NoError && !string.IsNullOrEmpty(PathParameters.CalXFileName))
            {
                result = this.TryToGetCalibration_FromCalFile(PathParameters.CalXFileName, Desc);
            }
            if (result != EEG9ErrorCode.NoError)
            {
                this.ErrorStack.Add(result);
            }
            if (result != EEG9ErrorCode.NoError)
            {
                // On total failure the calibration is cleared so no partial data from a failed
                // read remains.
                Desc.Calibration.Clear();
            }
            return result;
        }

        /// <summary>
        /// Installs a calibration profile on a device, then revalidates the montage with DC
        /// correction cleared and errors suppressed, so channel gains and offsets follow the new
        /// profile.
        /// </summary>
        public void AdoptСalibrationProfile(Ralvidor.Hardware.DeviceInput device, Ralvidor.Hardware.CalibrationProfile profile)
        {
            device.ActiveDeviceDescription.AdoptCalibration(profile);
            this.ValidateInputMontage(true, false);
        }

        /// <summary>
        /// Reads the calibration profile from device ROM. A failed memory read gives
        /// CalibrationResource_ReadError, a format failure in the data CalibrationResource_Corrupt,
        /// any other read failure ReadError, and a device without ROM
        /// CalibrationSupport_MemoryNotSupported. On success the profile is stamped with the
        /// resource's version and serial number.
        /// </summary>
        private EEG9ErrorCode TryToGetCalibration_FromMemory(Ralvidor.Hardware.DeviceInput device)
        {
            Ralvidor.Hardware.DeviceDescription desc = device.ActiveDeviceDescription;
            Ralvidor.Hardware.Resource_MultiChannel resource = desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
            EEG9ErrorCode result = EEG9ErrorCode.NoError;
            // An absent profile is created empty, so the read always has a target.
            if (desc.Calibration == null)
            {
                desc.Calibration = new Ralvidor.Hardware.CalibrationProfile();
                desc.Calibration.Clear();
            }
            if (resource.IsROMSupported())
            {
                byte[] memoryData = null;
                if (device.ReadMemory(ref memoryData))
                {
                    Ralvidor.Hardware.CalibrationProfileIOResult readResult = Ralvidor.Hardware.CalibrationProfile.ReadFromBuffer(ref desc.Calibration, resource, memoryData);
                    if (readResult == Ralvidor.Hardware.CalibrationProfileIOResult.Success)
                    {
                        desc.Calibration.Parameters.Version = resource.Version;
                        desc.Calibration.Parameters.FullSerialNumber = resource.SerialNumber;
                        result = EEG9ErrorCode.NoError;
                    }
                    else
                    {
                        if (readResult != Ralvidor.Hardware.CalibrationProfileIOResult.FileFormatFail && readResult != Ralvidor.Hardware.CalibrationProfileIOResult.FormatFail)
                        {
                            result = EEG9ErrorCode.CalibrationResource_ReadError;
                        }
                        else
                        {
                            result = EEG9ErrorCode.CalibrationResource_Corrupt;
                        }
                    }
                }
                else
                {
                    result = EEG9ErrorCode.CalibrationResource_ReadError;
                }
            }
            else
            {
                result = EEG9ErrorCode.CalibrationSupport_MemoryNotSupported;
            }
            if (result != EEG9ErrorCode.NoError)
            {
                // The source flag is OR-ed into the failure code so the report tells which source
                // failed.
                result |= EEG9ErrorCode.CalibrationSource_DeviceMemory;
            }
            return result;
        }

        /// <summary>
        /// Reads a calibration profile file and checks it belongs to this device. A file with the
        /// .calx extension is tagged as the extended source; the comparison is case-sensitive, so
        /// .CALX counts as an ordinary file. The stored serial number is normalized by the resource
        /// before matching. A resource without file support returns CalibrationNotFound without a
        /// source flag.
        /// </summary>
        private EEG9ErrorCode TryToGetCalibration_FromCalFile(string CalFileName, Ralvidor.Hardware.DeviceDescription Desc)
        {
            Ralvidor.Hardware.Resource_MultiChannel resource = Desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
            EEG9ErrorCode result = EEG9ErrorCode.CalibrationNotFound;
            if (Desc.Calibration == null)
            {
                Desc.Calibration = new Ralvidor.Hardware.CalibrationProfile();
                Desc.Calibration.Clear();
            }
            if (resource.IsCalibrationFileSupported())
            {
                EEG9ErrorCode sourceFlag = EEG9ErrorCode.CalibrationSource_CalFile;
                if (System.IO.Path.GetExtension(CalFileName) == ".calx")
                {
                    sourceFlag = EEG9ErrorCode.CalibrationSource_CalXFile;
                }
                if (System.IO.File.Exists(CalFileName))
                {
                    Ralvidor.Hardware.CalibrationProfileIOResult readResult = Ralvidor.Hardware.CalibrationProfile.ReadFromFile(ref Desc.Calibration, CalFileName);
                    if (readResult == Ralvidor.Hardware.CalibrationProfileIOResult.Success)
                    {
                        Desc.Calibration.Parameters.FullSerialNumber = resource.ValidateSerialNumber(Desc.Calibration.Parameters.FullSerialNumber);
                        if (Desc.CalibrationMatch(Desc.Calibration))
                        {
                            result = EEG9ErrorCode.NoError;
                        }
                        else
                        {
                            result = EEG9ErrorCode.CalibrationTargetMitsmatch;
                        }
                    }
                    else
                    {
                        result = EEG9ErrorCode.CalibrationPersonal_SourceFileCorrupt;
                    }
                }
                else
                {
                    result = EEG9ErrorCode.CalibrationSupport_PersonalFileNotExist;
                }
                if (result != EEG9ErrorCode.NoError)
                {
                    result |= sourceFlag;
                }
            }
            return result;
        }

        /// <summary>
        /// Clears emitter statistics on every multichannel device and returns the first one's
        /// sampling frequency rounded down by FloorDown; 0 when none exists.
        /// </summary>
        private int InitStatsAccumulation()
        {
            int samplingFrequency = 0;
            foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
            {
                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                if (resource != null)
                {
                    resource.EmitterFactory.ClearStats();
                    if (samplingFrequency == 0)
                    {
                        samplingFrequency = Ralvidor.CommonData.CommonProc.FloorDown(resource.EmitterFactory.SamplingFrequency);
                    }
                }
            }
            return samplingFrequency;
        }

        /// <summary>
        /// Starts a timed statistics run. The target is in ticks, Interval in milliseconds times
        /// the rate over 1000: 2000 ms at 250 Hz gives 500. The callback is handed to AssemblyLine.
        /// </summary>
        public void StartAccumulateEmitterData(int Interval, EmitterStatsAccumulatedCallBack CallBack)
        {
            int samplingFrequency = this.InitStatsAccumulation();
            this.AssemblyLine.EmitterStatisticsAccumulationTarget = Interval * samplingFrequency / 1000;
            this.AssemblyLine.EmitterStatsCallBack = CallBack;
            this.AssemblyLine.StatAccumulatorState = DeviceAssemblyLine.StatisticAccumulatorState.InProgress;
        }

        /// <summary>
        /// Starts an open-ended statistics run with target 0 and no callback;
        /// StopAccumulateEmitterData returns it to Idle.
        /// </summary>
        public void StartAccumulateEmitterData()
        {
            this.InitStatsAccumulation();
            this.AssemblyLine.EmitterStatisticsAccumulationTarget = 0L;
            this.AssemblyLine.EmitterStatsCallBack = null;
            this.AssemblyLine.StatAccumulatorState = DeviceAssemblyLine.StatisticAccumulatorState.InProgress;
        }

        public void StopAccumulateEmitterData()
        {
            this.AssemblyLine.StatAccumulatorState = DeviceAssemblyLine.StatisticAccumulatorState.Idle;
        }

        internal event ParametricEventHandler EventBatteryLevelChanged = null;

        internal void FireBatteryLevelChanged(int Level)
        {
            if (this.EventBatteryLevelChanged != null)
            {
                this.EventBatteryLevelChanged(this, new ParametricEventArgs((long)Level));
            }
        }

        /// <summary>
        /// Forwards the event parameter, cast to int, to AssemblyLine.TranslateDataAll.
        /// </summary>
        public void OnTranslateData(object Sender, ParametricEventArgs e)
        {
            if (this.AssemblyLine != null)
            {
                this.AssemblyLine.TranslateDataAll((int)e.Param);
            }
        }

        /// <summary>
        /// Description of the device tied to the current error; StartUp also reopens a copy of it
        /// as a dummy pulse device.
        /// </summary>
        public Ralvidor.Hardware.DeviceDescription ErrorDeviceDesc { get; private set; }

        public EEG9ErrorCode ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
            }
        }

        /// <summary>
        /// Records an error from a HAL container: a copy of its description, its code, message and
        /// core code. A null container clears all four. A nonzero override replaces the code and
        /// drops the message but keeps the description and core code, so an identification failure
        /// reported as AuxStimulatorIdentificationFailed still names the device.
        /// </summary>
        internal void EmbraceError(Ralvidor.Hardware.HALErrorContainer ErrorCon, EEG9ErrorCode ErrorCodeOverride = EEG9ErrorCode.NoError)
        {
            if (ErrorCon != null)
            {
                if (ErrorCon.Description != null)
                {
                    this.ErrorDeviceDesc = (ErrorCon.Description.Clone() as Ralvidor.Hardware.DeviceDescription);
                }
                else
                {
                    this.ErrorDeviceDesc = null;
                }
                // The HAL code is cast straight to EEG9ErrorCode, so the two enums share values
                // for these codes.
                this.ErrorCode = (EEG9ErrorCode)ErrorCon.Code;
                this.ErrorMessage = ErrorCon.Message;
                this.CoreErrorCode = ErrorCon.CoreCode;
            }
            else
            {
                this.ErrorDeviceDesc = null;
                this.ErrorCode = EEG9ErrorCode.NoError;
                this.ErrorMessage = null;
                this.CoreErrorCode = Ralvidor.Hardware.HALCoreErrorCode.NoError;
            }
            if (ErrorCodeOverride != EEG9ErrorCode.NoError)
            {
                this.ErrorCode = ErrorCodeOverride;
                this.ErrorMessage = null;
            }
        }

        /// <summary>
        /// Sets description, code and core code but leaves ErrorMessage untouched; called with null
        /// and NoError it clears the error before a new attempt.
        /// </summary>
        internal void EmbraceError(Ralvidor.Hardware.DeviceDescription Desc, Ralvidor.Hardware.HALErrorCode ErrorCode, Ralvidor.Hardware.HALCoreErrorCode CoreErrorCode)
        {
            this.ErrorDeviceDesc = Desc;
            this.ErrorCode = (EEG9ErrorCode)ErrorCode;
            this.CoreErrorCode = CoreErrorCode;
        }

        /// <summary>
        /// Leaves CoreErrorCode as it was.
        /// </summary>
        internal void EmbraceError(Ralvidor.Hardware.DeviceDescription Desc, EEG9ErrorCode ErrorCode)
        {
            this.ErrorDeviceDesc = Desc;
            this.ErrorCode = ErrorCode;
            this.ErrorMessage = null;
        }

        internal void EmbraceError(Ralvidor.Hardware.DeviceDescription Desc, EEG9ErrorCode ErrorCode, string ErrorMessage)
        {
            this.ErrorDeviceDesc = Desc;
            this.ErrorCode = ErrorCode;
            this.ErrorMessage = ErrorMessage;
        }

        /// <summary>
        /// Keeps the current ErrorMessage and CoreErrorCode.
        /// </summary>
        internal void EmbraceError(EEG9ErrorCode ErrorCode)
        {
            this.ErrorDeviceDesc = null;
            this.ErrorCode = ErrorCode;
        }

        /// <summary>
        /// Shows the current error and clears it. With ProcessInShell it only posts a message to
        /// the capture form, skipped while a message box is open, and returns with the error still
        /// set. Calibration errors go to the calibration handler, honouring the silent flag; others
        /// go to the general handler.
        /// </summary>
        public void ProcessHALError(bool ProcessInShell = false)
        {
            if (this.ErrorCode == EEG9ErrorCode.NoError)
            {
                return;
            }
            if (ProcessInShell)
            {
                if (this.CaptureEegWindow != null && !Ralvidor.MBox.IsShown)
                {
                    this.CaptureEegWindow.form.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                    {
                        Ralvidor.Win32API.Win32.PostMessage(this.CaptureEegWindow.form.Handle, 1068u, 0u, 0u);
                    }));
                }
                return;
            }
            // The test needs every bit of CalibrationError present in ErrorCode.
            if ((this.ErrorCode & EEG9ErrorCode.CalibrationError) == EEG9ErrorCode.CalibrationError)
            {
                // The silent flag is read and stripped before processing so it does not persist in
                // ErrorCode.
                int silentMode = ((this.ErrorCode & EEG9ErrorCode.CalibrationFlag_Silent) != EEG9ErrorCode.NoError) ? 1 : 0;
                this.ErrorCode &= ~EEG9ErrorCode.CalibrationFlag_Silent;
                ErrorManager.ProcessCalibrationError(silentMode);
            }
            else
            {
                // The core error code is OR-ed into the reported code.
                ErrorManager.ProcessError(this.ErrorDeviceDesc, this.ErrorCode | (EEG9ErrorCode)this.CoreErrorCode, this.ErrorMessage, MBoxButtons.OK, ExtentionButtons.StandardMask);
            }
            // The error is cleared after processing so it is shown once.
            this.EmbraceError(null, HALErrorCode.NoError, Ralvidor.Hardware.HALCoreErrorCode.NoError);
        }

        /// <summary>
        /// Chooses the card header format. Without extended headers for the version the mode is
        /// NoPool. With them, version 98 gives amend hint, plus amend bits at 2000 Hz; other
        /// versions give amend bits at 500 Hz and amend hint at any other rate.
        /// </summary>
        private static DeviceController.SmartHeaderSettings GetSmartHeaderMode(int _Version, int SamplingFrequency)
        {
            int headerLengthMax = 2030;
            // Version 98 headers may be up to 8000 bytes; all other versions are limited to 2030.
            if (_Version == 98)
            {
                headerLengthMax = 8000;
            }
            SmartHeaderMode headerMode = SmartHeaderMode.NoPool;
            if (Config.Data.SysPar.IsSmartExtendedHeaderEnabled(_Version))
            {
                headerMode = SmartHeaderMode.ExtendedAmendHint;
                // Version 98 keeps amend hints at 500 Hz and adds amend bits at 2000 Hz; other
                // versions use amend bits alone at 500 Hz.
                if (_Version == 98)
                {
                    if (SamplingFrequency == 500)
                    {
                        headerMode = SmartHeaderMode.ExtendedAmendHint;
                    }
                    else if (SamplingFrequency == 2000)
                    {
                        headerMode = (SmartHeaderMode.ExtendedAmendHint | SmartHeaderMode.ExtendedAmendBits);
                    }
                }
                else if (SamplingFrequency == 500)
                {
                    headerMode = SmartHeaderMode.ExtendedAmendBits;
                }
            }
            return new DeviceController.SmartHeaderSettings(headerMode, headerLengthMax);
        }

        /// <summary>
        /// Switches a device's own card recording on for State 1 or off for State 0; other State
        /// values only wait for a stable state. It first waits for a stable On or Off state,
        /// failing with CardWriteRecordState when none arrives and CardNotAppeared when no storage
        /// is present. Switching on builds the card header, optionally shows progress while it is
        /// written, and reports the free recording time through FreeSeconds.
        /// </summary>
        private static Ralvidor.Hardware.SwitchRecordResult ChangeDeviceRecordMode(Ralvidor.Hardware.DeviceInput device, Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, int State, int TimeLengthSeconds, bool ForcedOn, bool ProgressWindowEnabled, ref double FreeSeconds)
        {
            // A device not yet started is queried actively; a running device reports status
            // through its data stream.
            bool isActive = !device.IsStarted;
            Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
            Ralvidor.Hardware.SwitchRecordResult result = Ralvidor.Hardware.SwitchRecordResult.Success;
            Ralvidor.Hardware.InternalParametersStatus status = device.WaitForStableInternalStatus(isActive, Ralvidor.Hardware.InternalStorageState.Off | Ralvidor.Hardware.InternalStorageState.On);
            if (status == null)
            {
                DeviceController.logger.Error("SDCard. ERROR: StableStateWaitFail");
                return Ralvidor.Hardware.SwitchRecordResult.CardWriteRecordState;
            }
            if (!status.StorageAvailable)
            {
                DeviceController.logger.Error("SDCard. ERROR: StorageNotAvailable");
                return Ralvidor.Hardware.SwitchRecordResult.CardNotAppeared;
            }
            if (status.StorageState != Ralvidor.Hardware.InternalStorageState.Off && status.StorageState != Ralvidor.Hardware.InternalStorageState.On)
            {
                DeviceController.logger.Error("SDCard. ERROR: StableStateWaitFail");
                return Ralvidor.Hardware.SwitchRecordResult.CardWriteRecordState;
            }
            if (State == 1)
            {
                if (status.StorageState == Ralvidor.Hardware.InternalStorageState.On)
                {
                    // Forced start turns an already-running card recording off first, then falls
                    // through to a fresh start.
                    if (ForcedOn)
                    {
                        device.SwitchInternalRecordStateOff();
                        System.Threading.Thread.Sleep(100);
                    }
                    else
                    {
                        DeviceController.logger.Error("SDCard. ERROR: WrongStateAlreadyOn");
                        result = Ralvidor.Hardware.SwitchRecordResult.CardAlreadyOn;
                    }
                }
                // A non-forced start on a recording card goes no further and returns
                // CardAlreadyOn.
                if (status.StorageState == Ralvidor.Hardware.InternalStorageState.Off || ForcedOn)
                {
                    int samplingFrequency = (int)resource.ValidateSamplingFrequency(Config.Data.InputDefPar.SamplingFrequency, device.ActiveDeviceDescription.ProtocolClass, Ralvidor.Hardware.SamplingFrequencyMode.Supported, Program.TestModeEnabled);
                    DeviceController.SmartHeaderSettings settings = DeviceController.GetSmartHeaderMode(device.ActiveDeviceDescription.Resource.Version, samplingFrequency);
                    SmartEEGFile sfile = Ralvidor.Converters.Import.ImportDataProcessorSmartEEG.CreateSmartEEGFile(device.ActiveDeviceDescription.Resource, patInfo, true, settings.Mode);
                    // Extended headers carry the commutation profile, an empty one when none is
                    // given, and the view when given, with impedance verification off; plain
                    // headers verify impedance only for one specific commutation service ID.
                    if (settings.Mode.IsExtended())
                    {
                        if (commProfile == null)
                        {
                            commProfile = new Ralvidor.ObsaNor.CommutationProfile();
                        }
                        ExtendedDataBlock commutationBlock = new ExtendedDataBlock(ExtendedBlockType.CommutationProfile);
                        commutationBlock.contents = commProfile.ToBinary(resource.EmitterFactory, resource.DeviceIndex);
                        sfile.AddExtendedDataBlock(commutationBlock);
                        if (view != null)
                        {
                            ExtendedDataBlock viewBlock = new ExtendedDataBlock(ExtendedBlockType.DefaultView);
                            viewBlock.contents = view.ToBinary();
                            sfile.AddExtendedDataBlock(viewBlock);
                        }
                        sfile.SetFlag(SmartHeaderFlags.VerifyImpedance, false);
                    }
                    else
                    {
                        bool verifyImpedance = false;
                        if (commProfile != null)
                        {
                            verifyImpedance = (commProfile.Parameters.ServiceID == "smartbci_electrocap");
                        }
                        sfile.SetFlag(SmartHeaderFlags.VerifyImpedance, verifyImpedance);
                    }
                    // Free time is computed at the validated sampling rate from the device's
                    // current status.
                    FreeSeconds = device.ActiveDeviceDescription.ParamStatus.GetFreeSeconds(samplingFrequency);
                    if (ProgressWindowEnabled)
                    {
                        ProgressOptions options = ProgressOptions.Visualize | ProgressOptions.Cancelable | ProgressOptions.Minimizable;
                        BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
                        int blockCount = 0;
                        // The callback turns write stages into progress-meter commands; BlockWrite
                        // shows a one-based block number out of the count given at Setup, e.g.
                        // block index 0 of 12 shows 1 of 12.
                        DeviceLongOperationCallBack callBack = delegate (DeviceLongOperationStage stage, int Parameter)
                        {
                            string msg = null;
                            switch (stage)
                            {
                                case DeviceLongOperationStage.Init:
                                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Reset, 0);
                                    msg = Strings.AmbulatoryWizardDlg_SDCard_Initializing_Text;
                                    break;
                                case DeviceLongOperationStage.Setup:
                                    {
                                        blockCount = Parameter;
                                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetMaximum, blockCount);
                                        break;
                                    }
                                case DeviceLongOperationStage.BlockWrite:
                                    {
                                        int blockIndex = Parameter;
                                        msg = string.Format(Strings.AmbulatoryWizardDlg_SDCard_WrittingBlock_Text, blockIndex + 1, blockCount);
                                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, blockIndex);
                                        break;
                                    }
                                case DeviceLongOperationStage.Complete:
                                    msg = Strings.AmbulatoryWizardDlg_SDCard_Complete_Text;
                                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.StepEnded, 0);
                                    break;
                            }
                            if (!string.IsNullOrEmpty(msg))
                            {
                                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetMessage, msg);
                            }
                        };
                        // The switch itself runs inside the launcher's task and stores its outcome
                        // in the captured result variable.
                        bool taskCreated = launcher.SetTask(delegate
                        {
                            launcher.UpdateCulture();
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetMaximum, 100);
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Reset, 0);
                            result = DeviceController.SwitchRecordProcess(device, sfile, settings, TimeLengthSeconds, callBack);
                        });
                        if (taskCreated)
                        {
                            launcher.BeginTask(options, Strings.AmbulatoryWizardDlg_SDCard_Progress_Header, null);
                            launcher.EndTask();
                        }
                    }
                    else
                    {
                        result = DeviceController.SwitchRecordProcess(device, sfile, settings, TimeLengthSeconds, null);
                    }
                    string text = "SDCard. SwitchOn. RESULT: " + result.ToString();
                    // Results are logged at error level whatever they are.
                    DeviceController.logger.Error(text);
                }
            }
            else if (State == 0)
            {
                if (status.StorageState == Ralvidor.Hardware.InternalStorageState.On)
                {
                    result = device.SwitchInternalRecordStateOff();
                    DeviceController.logger.Error("SDCard. SwitchOff. RESULT: " + result.ToString());
                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    if (status.StorageState == Ralvidor.Hardware.InternalStorageState.Off)
                    {
                        result = Ralvidor.Hardware.SwitchRecordResult.CardAlreadyOff;
                    }
                }
            }
            Ralvidor.Hardware.InternalStorageState waitState = Ralvidor.Hardware.InternalStorageState.Unknown;
            // After switching, it waits until the card leaves its previous state; any other result
            // waits on Unknown.
            if (result == Ralvidor.Hardware.SwitchRecordResult.CardTurnedOn)
            {
                waitState = Ralvidor.Hardware.InternalStorageState.Off;
            }
            else if (result == Ralvidor.Hardware.SwitchRecordResult.CardTurnedOff)
            {
                waitState = Ralvidor.Hardware.InternalStorageState.On;
            }
            device.WaitForStableInternalStatus(isActive, waitState);
            return result;
        }

        /// <summary>
        /// Writes the header, capped at the settings' length, and starts card recording stamped
        /// with the local time now; TimeLengthSeconds is passed through unchanged.
        /// </summary>
        private static Ralvidor.Hardware.SwitchRecordResult SwitchRecordProcess(Ralvidor.Hardware.DeviceInput device, Ralvidor.Essentials.Smart.SmartEEGFile sfile, DeviceController.SmartHeaderSettings settings, int TimeLengthSeconds, Ralvidor.Hardware.DeviceLongOperationCallBack CallBackAction)
        {
            byte[] headerData = sfile.GetHeaderData(settings.HeaderLengthMax);
            DateTime now = DateTime.Now;
            Ralvidor.Hardware.SwitchRecordResult result = device.SwitchInternalRecordStateOn(sfile.Mode, now, headerData, TimeLengthSeconds, CallBackAction);
            return result;
        }

        public static bool IsRecordSwitchingoinProgress
        {
            get
            {
                return DeviceController.switchingRecordStateInProgress;
            }
        }

        /// <summary>
        /// Switches card recording with user retry. When idle, the device in DevDesc is opened,
        /// powered, identified, switched and closed; during input every storage-capable device in
        /// DeviceList is switched. A failed switch-on shows the error and loops according to the
        /// answer; switch-off failures return at once. After success a low-space warning may be
        /// shown on a separate task. Any remaining error returns CardInternalError.
        /// </summary>
        public static Ralvidor.Hardware.SwitchRecordResult SwitchCardRecordMode(Ralvidor.Hardware.DeviceDescription DevDesc, Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, int State, int TimeLengthSeconds, bool IgnoreWrongState, bool ForcedOn, bool ProgressWindowsEnabled)
        {
            EEG9ErrorCode errorCode = EEG9ErrorCode.NoError;
            Ralvidor.Hardware.SwitchRecordResult result = Ralvidor.Hardware.SwitchRecordResult.Success;
            bool lowSpaceWarning = false;
            double FreeSeconds = 0.0;
            try
            {
                // The flag stays set through user retries so GatherData ignores the card state
                // changes this switching causes.
                DeviceController.switchingRecordStateInProgress = true;
                while (true)
                {
                    errorCode = EEG9ErrorCode.NoError;
                    result = Ralvidor.Hardware.SwitchRecordResult.Success;
                    bool wasIdle = false;
                    // wasIdle remembers the state at the start of this pass, to tell later whether
                    // input stopped meanwhile.
                    if (Program.DeviceController.IsIdle)
                    {
                        wasIdle = true;
                        if (DevDesc != null)
                        {
                            Ralvidor.Hardware.DeviceInput device = new Ralvidor.Hardware.DeviceInput();
                            if (device.Open(DevDesc))
                            {
                                if (device.PowerOn())
                                {
                                    if (device.Identify(false))
                                    {
                                        result = DeviceController.ChangeDeviceRecordMode(device, patInfo, commProfile, view, State, TimeLengthSeconds, ForcedOn, ProgressWindowsEnabled, ref FreeSeconds);
                                    }
                                    device.PowerOff();
                                }
                                device.Close(false);
                            }
                        }
                        else
                        {
                            // Idle with no description to open fails as UndefinedResource.
                            errorCode = EEG9ErrorCode.UndefinedResource;
                        }
                    }
                    else
                    {
                        // During input, a start counts as done only when some storage device
                        // reports turned on or off, no memory, user cancel or command processing;
                        // otherwise it becomes NoRecordableInputs.
                        bool storageFound = false;
                        bool switched = false;
                        if (Program.DeviceController.DeviceList != null)
                        {
                            for (int deviceIndex = 0; deviceIndex < Program.DeviceController.DeviceList.Count; deviceIndex++)
                            {
                                Ralvidor.Hardware.DeviceInput device = Program.DeviceController.DeviceList[deviceIndex];
                                Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                                if (resource.IsStorageSupported())
                                {
                                    storageFound = true;
                                    result = DeviceController.ChangeDeviceRecordMode(device, patInfo, commProfile, view, State, TimeLengthSeconds, ForcedOn, ProgressWindowsEnabled, ref FreeSeconds);
                                    if (result == Ralvidor.Hardware.SwitchRecordResult.CardTurnedOn || result == Ralvidor.Hardware.SwitchRecordResult.CardTurnedOff || result == Ralvidor.Hardware.SwitchRecordResult.CardNoMemoryAvailable || result == Ralvidor.Hardware.SwitchRecordResult.UserCancel || result == Ralvidor.Hardware.SwitchRecordResult.CardCommandProcessing)
                                    {
                                        switched = true;
                                    }
                                }
                            }
                        }
                        if (storageFound && State == 1 && !switched)
                        {
                            errorCode = EEG9ErrorCode.NoRecordableInputs;
                        }
                    }
                    string message = null;
                    if (errorCode == EEG9ErrorCode.NoError)
                    {
                        bool wrongState = false;
                        // Plain Success is grouped with the failures; only results not listed
                        // here, such as CardTurnedOn or CardTurnedOff, pass. Already-on and
                        // wrong-state count as failures only when not ignored.
                        switch (result)
                        {
                            case Ralvidor.Hardware.SwitchRecordResult.Success:
                            case Ralvidor.Hardware.SwitchRecordResult.CardInternalError:
                            case Ralvidor.Hardware.SwitchRecordResult.CardWriteRecordState:
                            case Ralvidor.Hardware.SwitchRecordResult.CardWriteError:
                            case Ralvidor.Hardware.SwitchRecordResult.CardNotAppeared:
                            case Ralvidor.Hardware.SwitchRecordResult.CardInsufficientMemory:
                            case Ralvidor.Hardware.SwitchRecordResult.SensorNotAppeared:
                                wrongState = true;
                                break;
                            case Ralvidor.Hardware.SwitchRecordResult.CardAlreadyOn:
                            case Ralvidor.Hardware.SwitchRecordResult.CardWrongState:
                                wrongState = !IgnoreWrongState;
                                break;
                            case Ralvidor.Hardware.SwitchRecordResult.CardNoMemoryAvailable:
                                // No free memory is reported with its own code rather than as a
                                // wrong state.
                                errorCode = EEG9ErrorCode.CardSwitchWrongState2;
                                break;
                        }
                        if (wrongState)
                        {
                            bool reportError = true;
                            // A failed start is not reported when input stopped while switching.
                            if (State == 1 && !wasIdle && Program.DeviceController.IsIdle)
                            {
                                reportError = false;
                            }
                            if (reportError)
                            {
                                message = string.Format("{0} State: {1}", result, State);
                                errorCode = EEG9ErrorCode.CardSwitchWrongState;
                            }
                        }
                        if (errorCode == EEG9ErrorCode.NoError && State == 1)
                        {
                            bool unlimited = TimeLengthSeconds == -1;
                            // Low-space warning only for unlimited recording, when the configured
                            // limit exceeds 60 s and free time is below it.
                            if (unlimited && FreeSeconds > 0.0 && Config.Data.TunePar.ParallelRecordCardLoadWarning > 60 && FreeSeconds < (double)Config.Data.TunePar.ParallelRecordCardLoadWarning)
                            {
                                lowSpaceWarning = true;
                            }
                        }
                    }
                    // Only a failed switch-on loops back for user retry; switch-off failures
                    // return at once.
                    if (errorCode == EEG9ErrorCode.NoError || State != 1)
                    {
                        break;
                    }
                    // Timeout and FormatFail stop retrying with the error kept, Success returns
                    // UserCancel at once, and any other answer retries the switch.
                    DeviceInterchangeIOResult answer = DeviceController.ShowRecordErrorMessage(DevDesc, errorCode, message);
                    if (answer == DeviceInterchangeIOResult.Timeout)
                    {
                        break;
                    }
                    if (answer == DeviceInterchangeIOResult.Success)
                    {
                        return Ralvidor.Hardware.SwitchRecordResult.UserCancel;
                    }
                    if (answer == DeviceInterchangeIOResult.FormatFail)
                    {
                        break;
                    }
                }
            }
            finally
            {
                DeviceController.switchingRecordStateInProgress = false;
            }
            if (lowSpaceWarning)
            {
                // The warning is shown on a separate task so the caller is not blocked; it
                // marshals to the interface context if one exists.
                System.Threading.Tasks.Task warningTask = new System.Threading.Tasks.Task(delegate ()
                {
                    string timeText = CommonProc.ShowTimeOffset(FreeSeconds, ShowTimeOptions.None, ShowTimeMode.Default, true, true);
                    EEG9ErrorCode warningCode = EEG9ErrorCode.CardSwitchInfo4;
                    DeviceController.ShowRecordErrorMessage(DevDesc, warningCode, timeText);
                });
                warningTask.Start();
            }
            if (errorCode != EEG9ErrorCode.NoError)
            {
                result = Ralvidor.Hardware.SwitchRecordResult.CardInternalError;
            }
            return result;
        }

        /// <summary>
        /// Shows a record error and returns the answer cast to DeviceInterchangeIOResult. Through
        /// InterfaceContext.Send it blocks until the interface thread has shown it; without a
        /// context it is shown on the calling thread.
        /// </summary>
        private static DeviceInterchangeIOResult ShowRecordErrorMessage(Ralvidor.Hardware.DeviceDescription DevDesc, EEG9ErrorCode ErrorCode, string message)
        {
            DeviceInterchangeIOResult result = DeviceInterchangeIOResult.FormatFail;
            ExtentionButtons extentions = ExtentionButtons.None;
            if (Program.DeviceController.InterfaceContext != null)
            {
                Program.DeviceController.InterfaceContext.Send(delegate (object _)
                {
                    result = (DeviceInterchangeIOResult)ErrorManager.ProcessError(DevDesc, ErrorCode, message, MBoxButtons.OK, extentions);
                }, null);
            }
            else
            {
                result = (DeviceInterchangeIOResult)ErrorManager.ProcessError(DevDesc, ErrorCode, message, MBoxButtons.OK, extentions);
            }
            return result;
        }

        /// <summary>
        /// Aborts card-record initialization on the first input device if it supports storage;
        /// returns CardInternalError only when input is not running, Success otherwise.
        /// </summary>
        public static Ralvidor.Hardware.SwitchRecordResult AbortRecordOnActiveDevices()
        {
            if (!Program.DeviceController.IsBusy)
            {
                return Ralvidor.Hardware.SwitchRecordResult.CardInternalError;
            }
            if (Program.DeviceController.DeviceList.Count > 0)
            {
                Ralvidor.Hardware.DeviceInput device = Program.DeviceController.DeviceList[0];
                if (device != null)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource != null && resource.IsStorageSupported())
                    {
                        device.AbortRecordInit();
                    }
                }
            }
            return Ralvidor.Hardware.SwitchRecordResult.Success;
        }

        /// <summary>
        /// During input, switches card recording using the first input device's description, forced
        /// and without a progress window; when that device supports storage, SwitchCardRecordMode
        /// then switches every storage device in DeviceList. Returns CardInternalError when input
        /// is not running or the first device has no storage.
        /// </summary>
        public static Ralvidor.Hardware.SwitchRecordResult SwitchCardRecordOnActiveDevices(Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, int State, int TimeLengthSeconds, bool IgnoreWrongState)
        {
            if (!Program.DeviceController.IsBusy)
            {
                return Ralvidor.Hardware.SwitchRecordResult.CardInternalError;
            }
            if (Program.DeviceController.DeviceList.Count > 0)
            {
                Ralvidor.Hardware.DeviceInput device = Program.DeviceController.DeviceList[0];
                if (device != null)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource != null && resource.IsStorageSupported())
                    {
                        return DeviceController.SwitchCardRecordMode(device.ActiveDeviceDescription, patInfo, commProfile, view, State, TimeLengthSeconds, IgnoreWrongState, true, false);
                    }
                }
            }
            return Ralvidor.Hardware.SwitchRecordResult.CardInternalError;
        }

        /// <summary>
        /// Only a true State sends an impedance command; false returns NotChanged without touching
        /// the device.
        /// </summary>
        private static Ralvidor.Hardware.SwitchImpedanceResult ChangeImpRecordMode(Ralvidor.Hardware.DeviceInput device, Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, bool State, int TimeLengthSeconds, bool ForcedOn)
        {
            Ralvidor.Hardware.SwitchImpedanceResult result = Ralvidor.Hardware.SwitchImpedanceResult.NotChanged;
            if (State)
            {
                result = device.SwitchImpedanceState(State);
            }
            return result;
        }

        /// <summary>
        /// Sends the impedance state to the first input device, with the impedance switching flag
        /// set meanwhile; the result is always Success, whatever the device answered.
        /// </summary>
        public static Ralvidor.Hardware.SwitchImpedanceResult SwitchImpRecordMode(Ralvidor.Hardware.DeviceDescription DevDesc, Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, int State, int TimeLengthSeconds, bool IgnoreWrongState, bool ForcedOn)
        {
            try
            {
                DeviceController.switchingImpRecordStateInProgress = true;
                if (Program.DeviceController.DeviceList != null && Program.DeviceController.DeviceList.Count > 0)
                {
                    Ralvidor.Hardware.DeviceInput device = Program.DeviceController.DeviceList[0];
                    DeviceController.ChangeImpRecordMode(device, patInfo, commProfile, view, State == 1, TimeLengthSeconds, ForcedOn);
                }
            }
            finally
            {
                DeviceController.switchingImpRecordStateInProgress = false;
            }
            return Ralvidor.Hardware.SwitchImpedanceResult.Success;
        }

        /// <summary>
        /// During input, forwards State to SwitchImpRecordMode with ForcedOn; returns false only
        /// when input is not running.
        /// </summary>
        public static bool SwitchImpRecord(Ralvidor.ObsaNor.PatientInformation patInfo, Ralvidor.ObsaNor.CommutationProfile commProfile, Ralvidor.ObsaNor.ViewComposite view, int State, int TimeLengthSeconds, bool IgnoreWrongState)
        {
            if (!Program.DeviceController.IsBusy)
            {
                return false;
            }
            if (Program.DeviceController.DeviceList.Count > 0)
            {
                Ralvidor.Hardware.DeviceInput device = Program.DeviceController.DeviceList[0];
                if (device != null)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource != null)
                    {
                        DeviceController.SwitchImpRecordMode(device.ActiveDeviceDescription, patInfo, commProfile, view, State, TimeLengthSeconds, IgnoreWrongState, true);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the cached status for a battery or card slot: Battery1 and MemoryCard1 map to
        /// slot 0, Battery2 and MemoryCard2 to slot 1, Battery3 to slot 2, and any other type to
        /// slot 0. Without a cached entry it returns defaults.
        /// </summary>
        public DeviceInternalStatus GetDeviceInternalStatus(DeviceStatusStateType DevStateType)
        {
            if (this._currentInternalStatusList != null)
            {
                int statusIndex = 0;
                switch (DevStateType)
                {
                    case DeviceStatusStateType.Battery1:
                    case DeviceStatusStateType.MemoryCard1:
                        statusIndex = 0;
                        break;
                    case DeviceStatusStateType.Battery2:
                    case DeviceStatusStateType.MemoryCard2:
                        statusIndex = 1;
                        break;
                    case DeviceStatusStateType.Battery3:
                        statusIndex = 2;
                        break;
                }
                if (statusIndex >= 0 && statusIndex < this._currentInternalStatusList.Count)
                {
                    return this._currentInternalStatusList[statusIndex];
                }
            }
            // Slot 0 is always reported as present, so its default is Unknown power and a
            // stoppable card rather than Off.
            if (DevStateType == DeviceStatusStateType.Battery1 || DevStateType == DeviceStatusStateType.MemoryCard1)
            {
                return new DeviceInternalStatus(null, PowerSupplyMode.Unknown, Ralvidor.CommonData.RelativeCardRecordState.AbilityStop);
            }
            return new DeviceInternalStatus(null, PowerSupplyMode.Off, Ralvidor.CommonData.RelativeCardRecordState.Unknown);
        }

        /// <summary>
        /// Dropping the cache makes the next UpdateDeviceStatusStates rebuild it with sentinels, so
        /// every slot then reports as changed.
        /// </summary>
        public void ResetDeviceInternalStatusStates()
        {
            this._currentInternalStatusList = null;
        }

        /// <summary>
        /// Refreshes the three cached slots and returns the status types that changed. Slots follow
        /// the input devices and then the auxiliary devices, in list order; when input is not
        /// running there are no devices and every slot reads Off. A card change in slot 2 is
        /// returned as DeviceStatusStateType.Unknown, since only slots 0 and 1 have card types.
        /// </summary>
        public System.Collections.Generic.List<DeviceStatusStateType> UpdateDeviceStatusStates(Ralvidor.ObsaNor.Session session)
        {
            System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> descList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription>();
            if (this.IsBusy)
            {
                if (this.DeviceList != null && this.DeviceList.Count > 0)
                {
                    foreach (Ralvidor.Hardware.DeviceInput device in this.DeviceList)
                    {
                        descList.Add(device.ActiveDeviceDescription);
                    }
                    foreach (Ralvidor.Hardware.DeviceAux auxDevice in this.AuxDeviceList)
                    {
                        descList.Add(auxDevice.ActiveDeviceDescription);
                    }
                }
            }
            else
            {
                descList = null;
            }
            if (this._currentInternalStatusList == null)
            {
                this._currentInternalStatusList = new System.Collections.Generic.List<DeviceInternalStatus>();
            }
            // The list is rebuilt only when its size differs from three, filled with sentinel
            // states so the first update reports every slot as changed.
            if (this._currentInternalStatusList.Count != DeviceController.DeviceInternalStatusCountMax)
            {
                this._currentInternalStatusList.Clear();
                for (int statusIndex = 0; statusIndex < DeviceController.DeviceInternalStatusCountMax; statusIndex++)
                {
                    Ralvidor.Hardware.DeviceDescription desc = null;
                    if (descList != null && statusIndex < descList.Count)
                    {
                        desc = descList[statusIndex];
                    }
                    this._currentInternalStatusList.Add(new DeviceInternalStatus(desc, unchecked((PowerSupplyMode)(-1431638290)), (Ralvidor.CommonData.RelativeCardRecordState)238));
                }
            }
            System.Collections.Generic.List<DeviceStatusStateType> result = new System.Collections.Generic.List<DeviceStatusStateType>();
            for (int statusIndex = 0; statusIndex < DeviceController.DeviceInternalStatusCountMax; statusIndex++)
            {
                Ralvidor.Hardware.Resource_Base resource = null;
                if (descList != null && statusIndex < descList.Count)
                {
                    Ralvidor.Hardware.DeviceDescription desc = descList[statusIndex];
                    resource = desc.Resource;
                }
                PowerSupplyMode powerMode = PowerSupplyMode.Off;
                if (resource != null)
                {
                    powerMode = resource.PowerMode;
                    if (!Config.Data.SysPar.ShowBatteryPercents)
                    {
                        // Keeps only the upper 16 bits, dropping the percent part when battery
                        // percents are hidden.
                        powerMode &= (PowerSupplyMode)4294901760u;
                    }
                }
                // Slot 0 never reports Off: an absent or unpowered first device reads Unknown.
                if (powerMode == PowerSupplyMode.Off && statusIndex == 0)
                {
                    powerMode = PowerSupplyMode.Unknown;
                }
                if (powerMode != this._currentInternalStatusList[statusIndex].PowerMode)
                {
                    DeviceStatusStateType batteryState = DeviceStatusStateType.Unknown;
                    switch (statusIndex)
                    {
                        case 0:
                            batteryState = DeviceStatusStateType.Battery1;
                            break;
                        case 1:
                            batteryState = DeviceStatusStateType.Battery2;
                            break;
                        case 2:
                            batteryState = DeviceStatusStateType.Battery3;
                            break;
                    }
                    result.Add(batteryState);
                    this._currentInternalStatusList[statusIndex].PowerMode = powerMode;
                }
                Ralvidor.CommonData.RelativeCardRecordState cardState = Ralvidor.CommonData.RelativeCardRecordState.Unknown;
                // Card state is shown only for storage-capable devices while the session allows
                // input: in ambulant exams record maps to Stop, biofeedback to AbilityPlay and any
                // other mode to SomethingBroken; other exams show the session's mirroring state.
                if (resource != null && resource.IsStorageSupported() && session != null && session.Parameters.InputAllowed)
                {
                    if (session.Parameters.ExamMode.IsAmbulant())
                    {
                        switch (session.Parameters.ExamMode)
                        {
                            case SessionExaminationMode.AmbulantRecord:
                                cardState = Ralvidor.CommonData.RelativeCardRecordState.Stop;
                                break;
                            case SessionExaminationMode.AmbulantBiofeedback:
                                cardState = Ralvidor.CommonData.RelativeCardRecordState.AbilityPlay;
                                break;
                            default:
                                cardState = Ralvidor.CommonData.RelativeCardRecordState.SomethingBroken;
                                break;
                        }
                    }
                    else
                    {
                        cardState = session.Parameters.RecMirroringState;
                    }
                }
                // Slot 0 shows AbilityStop instead of an Unknown card, matching
                // GetDeviceInternalStatus's default for that slot.
                if (cardState == Ralvidor.CommonData.RelativeCardRecordState.Unknown && statusIndex == 0)
                {
                    cardState = Ralvidor.CommonData.RelativeCardRecordState.AbilityStop;
                }
                if (cardState != this._currentInternalStatusList[statusIndex].CardState)
                {
                    DeviceStatusStateType cardStateType = DeviceStatusStateType.Unknown;
                    switch (statusIndex)
                    {
                        case 0:
                            cardStateType = DeviceStatusStateType.MemoryCard1;
                            break;
                        case 1:
                            cardStateType = DeviceStatusStateType.MemoryCard2;
                            break;
                    }
                    result.Add(cardStateType);
                    this._currentInternalStatusList[statusIndex].CardState = cardState;
                }
            }
            return result;
        }

        /// <summary>
        /// Tells whether a recorded protocol class accepts the current one. Recorded Dummy accepts
        /// anything, recorded Simulator accepts only Dummy or Simulator, and anything else accepts
        /// everything except Simulator. E.g. a session recorded on a simulator rejects a real
        /// device, and a real-device session rejects a simulator.
        /// </summary>
        private bool ProtocolCompatible(ProtocolClassID protocolClass, ProtocolClassID protocolClass2)
        {
            switch (protocolClass)
            {
                case ProtocolClassID.Dummy:
                    return true;
                case ProtocolClassID.Simulator:
                    if (protocolClass2 == ProtocolClassID.Dummy)
                    {
                        return true;
                    }
                    return protocolClass2 == ProtocolClassID.Simulator;
                default:
                    return protocolClass2 != ProtocolClassID.Simulator;
            }
        }

        /// <summary>
        /// Compares the hardware recorded in a secured session with the devices just opened,
        /// pairing them by position. Unset fields in the record, such as an undefined vendor,
        /// version 0 or an empty serial number, match anything, and dummy devices skip the protocol
        /// check. A mismatch records an error that depends on the data type; more recorded devices
        /// than open ones fail with ScheduledDeviceNotFound unless only the first is checked.
        /// Unsecured sessions and a disabled check pass.
        /// </summary>
        private bool CheckDeviceConformance(Ralvidor.ObsaNor.Session session, InputDataType DataType, bool FirstDeviceOnly, bool SerialNumberCheckEnabled, bool ProtocolCheckEnabled)
        {
            if (!this.CheckDeviceConformanceEnabled)
            {
                return true;
            }
            if (session != null && session.Input.IsSecured())
            {
                System.Collections.Generic.List<Ralvidor.ObsaNor.HardwareInformation> infoList = session.GetAllRecentHardwareInformation();
                // The single '|' evaluates both sides; the check passes when the session lists no
                // more devices than are open, or when only the first device is checked.
                if ((infoList.Count <= Program.DeviceController.DeviceList.Count) | FirstDeviceOnly)
                {
                    for (int infoIndex = 0; infoIndex < infoList.Count; infoIndex++)
                    {
                        // Device i is paired with recorded entry i, so both lists must keep the
                        // same order.
                        Ralvidor.Hardware.DeviceDescription deviceDesc = Program.DeviceController.DeviceList[infoIndex].ActiveDeviceDescription;
                        Ralvidor.ObsaNor.HardwareInformation info = infoList[infoIndex];
                        bool matches = true;
                        if (info.Resource_Vendor != VendorID.Undefined && info.Resource_Vendor != deviceDesc.Resource.Vendor)
                        {
                            matches = false;
                        }
                        if (info.Resource_Version != 0 && !Ralvidor.Hardware.DeviceDescription.AreVersionsSubstitutable(info.Resource_Version, deviceDesc.Resource.Version))
                        {
                            matches = false;
                        }
                        if (SerialNumberCheckEnabled && !string.IsNullOrEmpty(info.Resource_SerialNumber) && info.Resource_SerialNumber != deviceDesc.Resource.SerialNumber)
                        {
                            matches = false;
                        }
                        if (deviceDesc.ProtocolClass != ProtocolClassID.Dummy)
                        {
                            if (ProtocolCheckEnabled)
                            {
                                if (info.ProtocolClass != ProtocolClassID.Undefined && deviceDesc.ProtocolClass != ProtocolClassID.Dummy && info.ProtocolClass != deviceDesc.ProtocolClass)
                                {
                                    matches = false;
                                }
                            }
                            else if (!this.ProtocolCompatible(info.ProtocolClass, deviceDesc.ProtocolClass))
                            {
                                matches = false;
                            }
                        }
                        if (!matches)
                        {
                            EEG9ErrorCode mismatchCode = (DataType == InputDataType.EEGSignal) ? EEG9ErrorCode.MontageReadySession_ScheduledHardwareNotMatch : EEG9ErrorCode.ImpRecord_ScheduledHardwareNotMatch;
                            Program.DeviceController.EmbraceError(deviceDesc, mismatchCode);
                            return false;
                        }
                        if (FirstDeviceOnly)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    EEG9ErrorCode notFoundCode = EEG9ErrorCode.MontageReadySession_ScheduledDeviceNotFound;
                    Program.DeviceController.EmbraceError(notFoundCode);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// During input, applies an impedance threshold to the front LED of device index 0. Without
        /// custom thresholds an invalid requested value falls back to the device's current
        /// threshold if that is valid, otherwise to the default. With custom thresholds allowed, -1
        /// leaves the LED unchanged.
        /// </summary>
        public void UpdateHardwareImpedanceThresholdValue(int ThresholdValue, bool PreventThresholdChangeEvent, bool CustomThresholdsAllowed)
        {
            if (!Program.DeviceController.IsBusy)
            {
                return;
            }
            if (Program.DeviceController.DeviceList != null && Program.DeviceController.AssemblyLine != null)
            {
                foreach (Ralvidor.Hardware.DeviceInput device in Program.DeviceController.DeviceList)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = device.ActiveDeviceDescription.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource.DeviceIndex == 0)
                    {
                        if (!CustomThresholdsAllowed)
                        {
                            if (!ImpedanceCommon.ValidThreshold(resource.FrontLedThesholdValue))
                            {
                                // Without custom thresholds an invalid request falls back to the
                                // device's current threshold, or to the default when that is
                                // invalid too.
                                if (!ImpedanceCommon.ValidThreshold(ThresholdValue))
                                {
                                    ThresholdValue = (int)ImpedanceCommon.ThresholdImpedanceDefault;
                                }
                            }
                            else if (!ImpedanceCommon.ValidThreshold(ThresholdValue))
                            {
                                ThresholdValue = resource.FrontLedThesholdValue;
                            }
                        }
                        // With PreventThresholdChangeEvent, the impedance array's active threshold
                        // is set to the same value before the LED value is written.
                        if (PreventThresholdChangeEvent && resource.ImpedanceArray != null)
                        {
                            resource.ImpedanceArray.ActiveImpedanceThresholdValue = ThresholdValue;
                        }
                        if (resource != null && ThresholdValue != -1 && resource.FrontLedThesholdValue != ThresholdValue)
                        {
                            resource.FrontLedThesholdValue = ThresholdValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// During stimulation, turns it off when a connected stimulator has the given class.
        /// </summary>
        public void SwitchStimulatorOff(HardwareClassID _hardwareClass)
        {
            if (this.IsBusy && this.StimState != StimulationState.Off && this.AuxDeviceList != null)
            {
                foreach (Ralvidor.Hardware.DeviceBase auxDevice in this.AuxDeviceList)
                {
                    if (auxDevice.ActiveDeviceDescription.HardwareClass == _hardwareClass)
                    {
                        this.SetStimulationState(StimulationState.Off, -1);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the first input device for its clock once and returns it; DateTime.MinValue when no
        /// device exists.
        /// </summary>
        public DateTime GettDeviceCurrentTime()
        {
            if (this.DeviceList != null && this.DeviceList.Count > 0)
            {
                Ralvidor.Hardware.DeviceBase device = this.DeviceList[0];
                device.UpdateTime(Ralvidor.Hardware.DeviceBase.UpdateTimeMode.Once);
                return device.ActiveDeviceDescription.Resource.deviceCurrentTime;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Same as GettDeviceCurrentTime but returns the device's start time.
        /// </summary>
        public DateTime GetDeviceStartTime()
        {
            if (this.DeviceList != null && this.DeviceList.Count > 0)
            {
                Ralvidor.Hardware.DeviceBase device = this.DeviceList[0];
                device.UpdateTime(Ralvidor.Hardware.DeviceBase.UpdateTimeMode.Once);
                return device.ActiveDeviceDescription.Resource.deviceStartTime;
            }
            return DateTime.MinValue;
        }

        internal event ParametricEventHandler EventTimeBreak = null;

        /// <summary>
        /// Calls AssemblyLine.Break and raises EventTimeBreak with the mode number (TickMiss 1,
        /// TestSignalIn 2, TestSignalOut 3); a tick miss also adds a DataOutOfSync occurrence in
        /// the window.
        /// </summary>
        private void FireTimeBreak(DeviceController.TimeBreakMode Mode, int DeviceIndex)
        {
            if (Mode == DeviceController.TimeBreakMode.TickMiss && this.captureEegWindow != null)
            {
                this.captureEegWindow.form.SetErrorOccurrence(EEG9ErrorCode.DataOutOfSync, DeviceIndex);
            }
            this.AssemblyLine.Break();
            if (this.EventTimeBreak != null)
            {
                this.EventTimeBreak(this, new ParametricEventArgs((long)((int)Mode)));
            }
        }

        /// <summary>
        /// Set by CheckHardwareInformation at launch and consumed by
        /// RetrieveFreshHardwareInformationText.
        /// </summary>
        public bool FreshHardwarePresent { get; private set; }

        /// <summary>
        /// Returns the IDs of the session's recent hardware joined with a bar, e.g. IDs A and B
        /// give A|B, and clears the fresh marks; null when nothing is fresh or there is no session.
        /// The flag is cleared in both cases, so a second call returns null.
        /// </summary>
        public string RetrieveFreshHardwareInformationText()
        {
            string text = null;
            if (this.FreshHardwarePresent)
            {
                if (this.CaptureSession != null)
                {
                    this.CaptureSession.UnmarkFreshHardwareInformation();
                    System.Collections.Generic.List<Ralvidor.ObsaNor.HardwareInformation> infoList = this.CaptureSession.GetAllRecentHardwareInformation();
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    for (int infoIndex = 0; infoIndex < infoList.Count; infoIndex++)
                    {
                        builder.Append(infoList[infoIndex].ID);
                        if (infoIndex < infoList.Count - 1)
                        {
                            builder.Append("|");
                        }
                    }
                    text = builder.ToString();
                }
                this.FreshHardwarePresent = false;
            }
            return text;
        }

        /// <summary>
        /// Matches each opened non-sound multichannel device against the session's recent hardware
        /// by device index. A device with no entry at its index, or one that differs from that
        /// entry, is added as a new entry marked fresh. Also sets the simulator flag on the
        /// controller and session when any stored device uses the simulator protocol.
        /// </summary>
        private void CheckHardwareInformation(System.Collections.Generic.List<Ralvidor.Hardware.DeviceDescription> StoreDevDescList)
        {
            // Hardware not matching any recorded entry by device index is added and marked fresh
            // so its identity can be reported once.
            this.FreshHardwarePresent = false;
            if (this.CaptureSession == null)
            {
                return;
            }
            bool freshFound = false;
            bool simulatorFound = false;
            if (this.CaptureSession.HardwareInfo == null)
            {
                this.CaptureSession.HardwareInfo = new System.Collections.Generic.List<Ralvidor.ObsaNor.HardwareInformation>();
            }
            System.Collections.Generic.List<Ralvidor.ObsaNor.HardwareInformation> recentList = this.CaptureSession.GetAllRecentHardwareInformation();
            foreach (Ralvidor.Hardware.DeviceDescription desc in StoreDevDescList)
            {
                if (desc.ProtocolClass == ProtocolClassID.Simulator)
                {
                    simulatorFound = true;
                }
                if (desc.ProtocolClass != ProtocolClassID.Sound)
                {
                    Ralvidor.Hardware.Resource_MultiChannel resource = desc.Resource as Ralvidor.Hardware.Resource_MultiChannel;
                    if (resource != null)
                    {
                        Ralvidor.ObsaNor.HardwareInformation info = Managers.ResourceCommon.ToHardwareInformation(desc);
                        Ralvidor.ObsaNor.HardwareInformation knownInfo = null;
                        if (recentList != null && recentList.Count > 0)
                        {
                            for (int infoIndex = 0; infoIndex < recentList.Count; infoIndex++)
                            {
                                if (recentList[infoIndex].DeviceIndex == info.DeviceIndex)
                                {
                                    if (!recentList[infoIndex].TheSame(info))
                                    {
                                        break;
                                    }
                                    knownInfo = recentList[infoIndex];
                                    break;
                                }
                            }
                        }
                        if (knownInfo == null)
                        {
                            this.CaptureSession.AddHardwareInfo(info);
                            info.Fresh = true;
                            freshFound = true;
                        }
                    }
                }
            }
            this.SimulatorActive = simulatorFound;
            this.CaptureSession.Parameters.SimulatorActive = simulatorFound;
            this.FreshHardwarePresent = freshFound;
        }

        /// <summary>
        /// Set by SwitchConveyorState to ask the input thread to stop; recreated on each launch.
        /// </summary>
        private System.Threading.ManualResetEvent EventBreak;

        /// <summary>
        /// SwitchConveyorState waits on it after setting EventBreak; recreated on each launch.
        /// </summary>
        private System.Threading.ManualResetEvent EventStopped;

        /// <summary>
        /// Non-null while an input process has been launched and not yet stopped.
        /// </summary>
        private ThreadSupportProcess InputScrollProcess;

        /// <summary>
        /// True only for an audio stimulator on the sound protocol without a simulator master; when
        /// false, SetStimulationState times the period and mute with timers 1 and 2.
        /// </summary>
        protected bool AudioPeriodSupportedByHardware;

        /// <summary>
        /// Copy of the pending occurrence made while not recording; cleared on every Off and reset.
        /// </summary>
        public Ralvidor.ObsaNor.Depository.GraphicOccurrence StimOccOnRecord;

        /// <summary>
        /// Occurrence waiting to be placed for the current flash or audio entry.
        /// </summary>
        public Ralvidor.ObsaNor.Depository.GraphicOccurrence StimOccPending;

        private string DelayedOccurrenceText;

        /// <summary>
        /// Clone of the program being run; null when stimulation is off.
        /// </summary>
        public StimProgram RunningStimProgram;

        /// <summary>
        /// Measured delay in samples from stimulus command to detection; 0 means not measured yet,
        /// so occurrences wait for LaunchStimDetectEvent.
        /// </summary>
        private int StimEventDelay;

        /// <summary>
        /// Conserve position at which delay calibration started; positive while calibration is
        /// pending.
        /// </summary>
        private long StimEventDelayCalibrationStart;

        /// <summary>
        /// Last mode the device accepted; Off re-arms delay calibration.
        /// </summary>
        private StimMode SentMode;

        private bool manualRunning;

        /// <summary>
        /// Backing value of StimProgramEntryIndex.
        /// </summary>
        private int entryIndex;

        /// <summary>
        /// Conserve position when the last non-off stimulation was sent; LaunchStimDetectEvent
        /// subtracts it from the detected offset.
        /// </summary>
        private long StartedConserveTickCount;

        /// <summary>
        /// Clone of the last audio program loaded by LoadAudioStimulationProgram; null forces the
        /// next load.
        /// </summary>
        private AudioStimProgram LastLoadedAudioStimulationProgram;

        /// <summary>
        /// Guards LoadAudioStimulationData against a nested load.
        /// </summary>
        private bool LoadInProgress;

        public const bool CardRecordDebug = false;

        /// <summary>
        /// Created by StartUp from the configured stimulator type: one timer for flash, three for
        /// audio.
        /// </summary>
        private System.Collections.Generic.List<ParasiteTimer> ParasiteTimerList = new System.Collections.Generic.List<ParasiteTimer>();

        /// <summary>
        /// Public stimulation state; Pause here makes the next Pause request a resume.
        /// </summary>
        public StimulationState StimState = StimulationState.Off;

        /// <summary>
        /// -1 means no volume has been sent yet.
        /// </summary>
        private int LastVolumeLeft = -1;

        private int LastVolumeRight = -1;

        /// <summary>
        /// Opened input devices in open order; the first is the main device with DeviceIndex 0.
        /// </summary>
        public System.Collections.Generic.List<Ralvidor.Hardware.DeviceInput> DeviceList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceInput>();

        /// <summary>
        /// Connected stimulators; stimulation uses the first.
        /// </summary>
        public System.Collections.Generic.List<Ralvidor.Hardware.DeviceAux> AuxDeviceList = new System.Collections.Generic.List<Ralvidor.Hardware.DeviceAux>();

        internal DeviceAssemblyLine AssemblyLine = new DeviceAssemblyLine();

        /// <summary>
        /// Keeps the last stimulation state, entry index and test-signal mode across calls.
        /// </summary>
        internal InputInitParameters ReservedInputParameters = new InputInitParameters();

        /// <summary>
        /// When true, GatherData makes every device grab the common tick count.
        /// </summary>
        private bool UnifiedSamplingFrequency = true;

        public int SimulatorMode = 1;

        /// <summary>
        /// Enables the device threshold keys in GatherData.
        /// </summary>
        public volatile bool ImpedanceThresholdIndicationEnabled = true;

        /// <summary>
        /// Which compatible descriptions StartUp opens; SetDefaultInputParameters changes this to
        /// All.
        /// </summary>
        public DeviceListOpenMode DevListOpenMode = DeviceListOpenMode.Master;

        public bool AutoDetectionGlobalEnabled = true;

        public bool CaptureEEGWindowEnabled = true;

        /// <summary>
        /// Calibration failures gathered by AcquireCalibration, cleared on each StartUp and each
        /// acquisition.
        /// </summary>
        public System.Collections.Generic.List<EEG9ErrorCode> ErrorStack = new System.Collections.Generic.List<EEG9ErrorCode>();

        private bool CheckDeviceConformanceEnabled = true;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static long DiskCheckInterval = 500L;

        public static long DiskCheckTick;

        /// <summary>
        /// Set by SwitchCardRecordMode for the whole switch, retries included; GatherData then
        /// ignores card state changes.
        /// </summary>
        private static volatile bool switchingRecordStateInProgress = false;

        private static volatile bool switchingImpRecordStateInProgress = false;

        /// <summary>
        /// Controller state; StartUp and ShutDown are its only writers.
        /// </summary>
        private volatile DeviceController_State __state;

        public bool SimulatorActive;

        public volatile bool MessagesSupressed;

        public InputDataType OverallDataType;

        public bool ReanimateInputEnabled;

        public bool TestSignalOverrideEnabled;

        public bool IgnoreCalibration;

        public bool CaptureEEGWindowMode;

        private Ralvidor.ObsaNor.Session _captureSession;

        private EEGWindow captureEegWindow;

        private bool paused;

        private long SensorErrorTickCount;

        private long SyncCurrentErrorTick;

        private long CurrentErrorTick_;

        private long ErrorTickPrevious;

        private float ErrorTickLevel;

        private EEG9ErrorCode errorCode;

        private string errorMessage;

        /// <summary>
        /// Core code of the current error; ProcessHALError ORs it into the reported code.
        /// </summary>
        public Ralvidor.Hardware.HALCoreErrorCode CoreErrorCode;

        /// <summary>
        /// Number of battery and card status slots kept by UpdateDeviceStatusStates.
        /// </summary>
        private const int DeviceInternalStatusCountMax = 3;

        private System.Collections.Generic.List<DeviceInternalStatus> _currentInternalStatusList = null;

        /// <summary>
        /// Header mode and maximum header length chosen together by GetSmartHeaderMode.
        /// </summary>
        private struct SmartHeaderSettings
        {
            public SmartHeaderSettings(Ralvidor.Essentials.Smart.SmartHeaderMode Mode, int HeaderLengthMax)
            {
                this.Mode = Mode;
                this.HeaderLengthMax = HeaderLengthMax;
            }

            public Ralvidor.Essentials.Smart.SmartHeaderMode Mode;

            public int HeaderLengthMax;
        }

        /// <summary>
        /// How HotSwitch changes the test signal: Full restarts device and thread, Prestopped and
        /// Fast switch in place with or without a pre-stop, and None is only the starting value.
        /// </summary>
        private enum HotSwitchMode
        {
            None,
            Full,
            Prestopped,
            Fast
        }

        /// <summary>
        /// Tells whether a UID belongs to the affected set in UpdateImpedanceElementAttributes.
        /// </summary>
        private delegate bool IsElectrodeAffected(UID uid);

        /// <summary>
        /// Sent as the EventTimeBreak parameter, numbered from 0 for None in declaration order.
        /// </summary>
        private enum TimeBreakMode
        {
            None,
            TickMiss,
            TestSignalIn,
            TestSignalOut
        }

        /// <summary>
        /// OK: version already known; OpenFail: Open failed; IdentifyFailed: no resource or
        /// identification failed; Changed: version learned now; Nothing: no description matched the
        /// class mask.
        /// </summary>
        private enum VersionCheckResult
        {
            OK,
            OpenFail,
            IdentifyFailed,
            Changed,
            Nothing
        }
    }
}
