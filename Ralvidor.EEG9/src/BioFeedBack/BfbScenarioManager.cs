/*
 * Runs a biofeedback scenario program one entry at a time, with each entry lasting its Duration in
 * seconds. StartScenario or StartNext hands an entry to StartEntry. StartEntry shows any prompt,
 * switches the presentation for BFB commands, marks the entry Pending and starts a one-shot timer.
 * On a worker thread, timer_Elapsed moves the entry from Pending to InProgress to Complete, and
 * uses the captured UI context for gallery updates. On completion it calls StartNext.
 * PauseScenario toggles between pause and resume, and StopScenario or the end of the program
 * resets every entry. SetControlForm must run before anything is started, paused or stopped,
 * because it creates the timer and captures the UI context.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Timers;
using Ralvidor.CommonData;
using Ralvidor.Media.Player;
using Ralvidor.EEG9.BioFeedback;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Dialogs.PlayList;

namespace Ralvidor.EEG9.BioFeedBack
{
    class BfbScenarioManager
    {
        BioFeedbackManager bfbMan;
        BioFeedbackControlForm feedbackControlForm;
        internal ScenarioProgram CurrentProgram;
        /// <summary>
        /// Measures the real time between two ticks, so that progress follows the clock rather than
        /// the nominal 30 ms interval.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();
        const int timerInterval = 30;
        /// <summary>
        /// The entry the timer is driving. It is read on the timer thread and replaced by
        /// StartEntry and ResetScenario.
        /// </summary>
        ScenarioProgramEntry executedEntry;
        ScenarioManager.NotificationController notifyController;
        /// <summary>
        /// A one-shot timer: timer_Elapsed restarts it at the end of each tick unless timerStopped
        /// is set.
        /// </summary>
        System.Timers.Timer timer;
        /// <summary>
        /// Set on the UI thread and read on the timer thread, so a tick that is already running
        /// sees a stop and does not restart the timer.
        /// </summary>
        volatile bool timerStopped;
        /// <summary>
        /// The context that timer_Elapsed uses to run gallery updates and StartNext synchronously
        /// on the thread that called SetControlForm.
        /// </summary>
        System.Threading.SynchronizationContext uiContext;

        /// <summary>
        /// Reads the player from the form given to SetControlForm, so it needs that call first.
        /// </summary>
        public PlayerControl GetPlayerControl() 
        { 
            return feedbackControlForm.Player; 
        }

        public ScenarioState _state;
        public PauseSource pauseSourceState;

        /// <summary>
        /// The control form stays null until SetControlForm is called; until then StartEntry,
        /// timer_Elapsed and StartNext return without doing anything.
        /// </summary>
        public BfbScenarioManager(BioFeedbackManager bfbMan)
        {
            feedbackControlForm = null;
            this.bfbMan = bfbMan;
            notifyController = new ScenarioManager.NotificationController();
        }

        public void SetControlForm(BioFeedbackControlForm form)
        {
            feedbackControlForm = form;

            // Must be called on the UI thread so that later Send calls marshal back to it.
            uiContext = System.Threading.SynchronizationContext.Current;

            timer = new System.Timers.Timer(timerInterval);
            // With AutoReset off, a tick never overlaps the next one, because the next tick is
            // only scheduled after this one finishes.
            timer.AutoReset = false;
            timer.Elapsed += timer_Elapsed;
        }

        /// <summary>
        /// True when no program is loaded, or when the program's ServiceID is exactly "manual".
        /// </summary>
        public bool IsEmptyOrManualProgram { get { bool IsManual = true; if (CurrentProgram != null) { IsManual = (CurrentProgram.Parameters.ServiceID == "manual"); } return IsManual; } }
        /// <summary>
        /// True only while the entry the timer drives is still the program's current entry.
        /// </summary>
        public bool CurrentIsExecutingEntry { get { return executedEntry != null && CurrentProgram != null && CurrentProgram.CurrentEntry == executedEntry; } }

        /// <summary>
        /// False with no program loaded, and false for service programs.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool Enabled = false;
                if (CurrentProgram != null)
                {
                    Enabled = !CurrentProgram.IsService;
                }

                return Enabled;
            }
        }

        /// <summary>
        /// Состояние сценарного режима
        /// </summary>
        public ScenarioState State 
        {
            get 
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// The same storage as the public pauseSourceState field, which PauseScenario and
        /// ResetScenario write directly.
        /// </summary>
        public PauseSource PauseSourceState
        {
            get
            {
                return pauseSourceState;
            }
            set
            {
                pauseSourceState = value;
            }
        }

        /// <summary>
        /// Passing a program replaces CurrentProgram and clears every entry's success value to -1.
        /// Calling it with no argument restarts the already loaded program at its current entry and
        /// keeps earlier results.
        /// </summary>
        public void StartScenario(ScenarioProgram prog = null)
        {
            if (prog != null)
            {
                CurrentProgram = prog;

                foreach (ScenarioProgramEntry entry in CurrentProgram.Entries)
                {
                    entry.SuccessSuccessPercent = -1;
                }
            }
            ScenarioProgramEntry entryToStart = CurrentProgram.CurrentEntry;
            // A program with no current entry starts nothing and leaves the state as it was.
            if (entryToStart == null) return;
            timerStopped = false;
            StartEntry(entryToStart);
        }

        /// <summary>
        /// Acts as a toggle. While InProgress it pauses and records the source. While paused it
        /// resumes only when called with the source that paused it, so a pause from one source
        /// cannot be lifted by another.
        /// </summary>
        public void PauseScenario(PauseSource pauseSource, bool SwitchStateEnabled)
        {
            if (CurrentProgram == null) return;
            ScenarioProgramEntry entry = CurrentProgram.CurrentEntry;
            if (entry == null) return;

            if (State == ScenarioState.InProgress || State == ScenarioState.Pause)
            {
                if (State == ScenarioState.InProgress)
                {
                    // Any active pause source blocks a second pause.
                    if (pauseSourceState != PauseSource.None) return;

                    State = ScenarioState.Pause;
                    entry.State = ScenarionEntryState.Pause;
                    pauseSourceState = pauseSource;

                    ProcessOccurrence(entry.Template, Strings.Bio_Scenario_Occurrence_PauseText, OccurrenceDisplayStyle.TopMost | OccurrenceDisplayStyle.Volatile | OccurrenceDisplayStyle.LeftBottom, GlobalOccurrenceType.EngineOneshot);
                    if (SwitchStateEnabled)
                    {
                        if (bfbMan != null) { bfbMan.SwitchPresentationState(FeedbackСontrolMode.Scenario, StateSwitchMode.Unchanged, StateSwitchMode.Unchanged, false, false); }
                    }
                    // Reset stops the stopwatch at zero, so the first tick after resuming adds 0
                    // ms and the paused time is never counted toward the entry.
                    stopwatch.Reset();
                    timerStopped = true;
                    timer.Stop();
                }
                else
                {
                    if (pauseSourceState != pauseSource) return;

                    State = ScenarioState.InProgress;
                    entry.State = ScenarionEntryState.InProgress;
                    pauseSourceState = PauseSource.None;

                    ProcessOccurrence(entry.Template, Strings.Bio_Scenario_Occurrence_ResumeText, OccurrenceDisplayStyle.TopMost | OccurrenceDisplayStyle.Volatile | OccurrenceDisplayStyle.LeftBottom, GlobalOccurrenceType.EngineOneshot);
                    if (SwitchStateEnabled)
                    {
                        if (bfbMan != null) { bfbMan.SwitchPresentationState(FeedbackСontrolMode.Scenario, StateSwitchMode.Unchanged, StateSwitchMode.Unchanged, false, false); }
                    }
                    stopwatch.Reset();
                    timerStopped = false;
                    timer.Start();
                }
            }
            // NextEntry means the user declined an AwaitAction prompt; any later call here retries
            // the current entry through StartScenario.
            if (State == ScenarioState.NextEntry)
            {
                StartScenario();
            }
        }

        /// <summary>
        /// Остановить сценарий
        /// </summary>
        /// <param name="Force">Скрыть диалоговые окна</param>
        public void StopScenario(bool Force)
        {
            // Resets all entries first, then turns off both presentation channels and shows
            // dialogs.
            ResetScenario(Force);
            if (bfbMan != null) { bfbMan.SwitchPresentationState(FeedbackСontrolMode.Stop, StateSwitchMode.Off, StateSwitchMode.Off, true, true); }
        }

        /// <summary>
        /// Перевести сценарий в режим Остановки
        /// </summary>
        void ResetScenario(bool Force)
        {
            timerStopped = true;
            timer.Stop();
            // Clearing the driven entry means a tick that is still running finds nothing to
            // advance.
            executedEntry = null;
            if (Force)
            {
                notifyController.Conceal();
            }
            // Only a pause from the pause button is cleared here; a pause from any other source
            // survives the stop and still blocks the next PauseScenario pause.
            if (pauseSourceState == PauseSource.PauseButton) { pauseSourceState = PauseSource.None; }

            if (CurrentProgram != null)
            {
                foreach (ScenarioProgramEntry entry in CurrentProgram.Entries)
                {
                    entry.Progress = -1;
                    entry.State = ScenarionEntryState.Off;
                }
                if (feedbackControlForm != null)
                {
                    // Rewinds the form's selection to the first entry so that a later
                    // StartScenario begins from the start.
                    feedbackControlForm.SetFirstEntry(CurrentProgram);
                    feedbackControlForm.UpdateScenarioProgramEntriesGallery();
                }
            }
            State = ScenarioState.Stop;
        }

        public bool CalibrationMode { get; private set; } = false;

        public int CalibrationMilliseconds { get;  private set; } = 0;

        /// <summary>
        /// An AwaitAction entry waits for the user to acknowledge a dialog, and a NotifyUser entry
        /// shows its description for 5000 ms without waiting. A BFB entry with a parameter switches
        /// the presentation. Every entry that can start is then marked Pending and the timer is
        /// started.
        /// </summary>
        void StartEntry(ScenarioProgramEntry entry)
        {
            if (feedbackControlForm == null) { return; }

            bool CanBeStarted = true;

            if (entry.ScAction == ScenarionAction.AwaitAction)
            {
                string waitMessage = entry.Description;
                if (string.IsNullOrEmpty(waitMessage))
                {
                    // An empty description falls back to a text built from the entry name.
                    waitMessage = string.Format(Strings.Bio_Scenario_Message_UserRequestMessageMask, entry.Name);
                }

                string textMessage = string.Format(Strings.Bio_Scenario_Message_UserRequestTextMask, waitMessage);
                entry.Progress = 0;
                feedbackControlForm.UpdateScenarioEntryGalleryItem(entry);
                // If the dialog is not confirmed, the entry goes back to Progress -1 and the
                // scenario waits in NextEntry for PauseScenario.
                if (!notifyController.ShowDialog(textMessage, SystemIcons.Information, MessageBoxButtons.OK))
                {
                    CanBeStarted = false;
                    State = ScenarioState.NextEntry;
                    entry.Progress = -1;
                    feedbackControlForm.UpdateScenarioEntryGalleryItem(entry);
                }
            }
            else if (entry.ScAction == ScenarionAction.NotifyUser)
            {
                string noticeMessage = entry.Description;
                if (!string.IsNullOrEmpty(noticeMessage))
                {
                    notifyController.Show(noticeMessage, 5000);
                }
            }

            if (CanBeStarted)
            {
                // Blocks here for the calibration delay the manager reports before the entry
                // begins, which can be up to a few seconds.
                this.WaitProgress(bfbMan.CalibrationDelayReadyRemainsMilliseconds);
                if (entry.Command == "BFB")
                {
                    if (bfbMan != null)
                    {
                        string param = entry.CommandParam;
                        if (!string.IsNullOrEmpty(param))
                        {
                            // CALIBRATION leaves both channels unchanged, and BEGIN starts only
                            // the second channel. Any other non-empty parameter starts both. For
                            // example, "BEGIN" gives masterMode Unchanged and slaveMode Start.
                            bool calibrationSwitch = param == "CALIBRATION";
                            bool haveMasterChange = false;
                            if (calibrationSwitch)
                            {
                                haveMasterChange = true;
                            }
                            else
                            {
                                if (param == "BEGIN")
                                {
                                    haveMasterChange = true;
                                }
                            }

                            StateSwitchMode masterMode = haveMasterChange ? StateSwitchMode.Unchanged : StateSwitchMode.Start;
                            StateSwitchMode slaveMode = calibrationSwitch ? StateSwitchMode.Unchanged : StateSwitchMode.Start;

                            bfbMan.SwitchPresentationState(FeedbackСontrolMode.Scenario, masterMode, slaveMode, true, false);
                            entry.SuccessSuccessPercent = -1;
                            CalibrationMode = calibrationSwitch;
                            // Example: a 60 s calibration entry gives CalibrationMilliseconds =
                            // 60000. An empty parameter skips this block and leaves
                            // CalibrationMode as it was.
                            CalibrationMilliseconds = entry.Duration * 1000;
                        }
                    }
                }
                
                State = ScenarioState.InProgress;
                entry.ellapsedMilliseconds = 0;
                // Pending tells the next tick to run the entry's probe and gallery update before
                // it counts any time.
                entry.State = ScenarionEntryState.Pending;
                executedEntry = entry;
                // The stopwatch is stopped at zero, so the first tick adds no elapsed time while
                // the entry is still Pending.
                stopwatch.Reset();
                timer.Start();
                bfbMan.ComplexUpdate_(0);
                feedbackControlForm.UpdateControlButtons();
            }
        }

        /// <summary>
        /// Runs on a timer thread about every 30 ms. Each tick advances the driven entry by one
        /// step. A finished entry is marked Complete on one tick and handed to StartNext on the
        /// next tick.
        /// </summary>
        private void timer_Elapsed(object o, ElapsedEventArgs e)
        {
            if (feedbackControlForm == null) { return; }

            // A tick that was already queued when the scenario paused or stopped ends here without
            // restarting the timer.
            if (timerStopped)
            {
                timer.Stop();
                return;
            }

            // Time since the previous tick ended, or 0 right after a start or resume.
            Int64 Elapsed = stopwatch.ElapsedMilliseconds;

            ScenarioProgramEntry scenarioEntry = executedEntry;
            if (scenarioEntry != null)
            {
                if (scenarioEntry.State == ScenarionEntryState.Pending)
                {
                    uiContext.Send(_ =>
                    {
                        // Entries with the command "Probe", or with no command, show their
                        // template as a label named after the entry.
                        if (scenarioEntry.Command == "Probe" || string.IsNullOrEmpty(scenarioEntry.Command))
                        {
                            ProcessProbeCommand(scenarioEntry);
                        }
                        feedbackControlForm.UpdateScenarioEntryGalleryItem(scenarioEntry);
                        scenarioEntry.State = ScenarionEntryState.InProgress;
                    }, null);
                }
                else if (scenarioEntry.State == ScenarionEntryState.InProgress)
                {
                    int EntryDurationInMs = scenarioEntry.Duration * 1000;
                    scenarioEntry.ellapsedMilliseconds += Elapsed;
                    // Half an interval of tolerance: a 10 s entry completes once 9985 ms have been
                    // counted, so a tick landing just short of the end does not need an extra 30
                    // ms round.
                    if (scenarioEntry.ellapsedMilliseconds >= EntryDurationInMs - (timerInterval / 2))
                    {
                        scenarioEntry.Progress = 100;
                        scenarioEntry.State = ScenarionEntryState.Complete;
                    }
                    else
                    {
                        // Example: 2500 ms of a 10 s entry gives Progress 25. The UI is only
                        // contacted when the whole percentage changes.
                        int NewProgress = (int)((scenarioEntry.ellapsedMilliseconds * 100d) / EntryDurationInMs);
                        if (scenarioEntry.Progress != NewProgress)
                        {
                            scenarioEntry.Progress = NewProgress;

                            uiContext.Send(_ =>
                            {
                                feedbackControlForm.UpdateScenarioEntryGalleryItem(scenarioEntry);
                            }, null);
                        }
                    }
                }
                else if (scenarioEntry.State == ScenarionEntryState.Complete)
                {
                    // Records the session's current success threshold as this entry's result.
                    scenarioEntry.SuccessSuccessPercent = bfbMan.BoundSession.BFBParameters.EdgeSuccessPercent;

                    uiContext.Send(_ =>
                    {
                        feedbackControlForm.UpdateScenarioEntryGalleryItem(scenarioEntry);

                        scenarioEntry.Progress = 100;
                        scenarioEntry.State = ScenarionEntryState.Off;
                        if (scenarioEntry.BeepOnEnd)
                        {
                            WasapiAudioPlayer.Beep(800, 400);
                        }

                        // Runs on the UI thread inside Send. It may start the next entry, which
                        // restarts the stopwatch and timer, or it may stop the scenario, which
                        // sets timerStopped so the code below does not reschedule.
                        StartNext();
                    }, null);
                }
            }

            // Restart begins the measurement for the next tick. Calling Start on a timer that
            // StartEntry has already started is harmless.
            if (!timerStopped)
            {
                stopwatch.Restart();
                timer.Start();
            }
        }

        /// <summary>
        /// Runs on the UI thread. It starts the entry after the one just executed, or, if that was
        /// the last entry, stops the presentation, resets the program and asks whether to end
        /// scenario mode.
        /// </summary>
        void StartNext()
        {
            if (feedbackControlForm == null) { return; }
            ScenarioProgramEntry lastEntryExecuted = executedEntry;

            if (lastEntryExecuted != CurrentProgram.Entries.LastOrDefault())
            {
                ScenarioProgramEntry nextEntryToExecute = CurrentProgram.NextEntry();
                // If the program yields no next entry, nothing new is started.
                if (nextEntryToExecute != null)
                {
                    feedbackControlForm.SelectScenarioEntry(nextEntryToExecute);
                    // An AwaitAction entry first shows the no-probe label on its own template,
                    // before the prompt dialog appears.
                    if (nextEntryToExecute.ScAction == ScenarionAction.AwaitAction)
                    {
                        ProcessOccurrence(nextEntryToExecute.Template, Strings.Bio_Scenario_Occurrence_NoProbe, OccurrenceDisplayStyle.TopMost | OccurrenceDisplayStyle.Volatile | OccurrenceDisplayStyle.LeftBottom, GlobalOccurrenceType.EngineOneshot);
                    }
                    executedEntry = null;
                    StartEntry(nextEntryToExecute);
                    return;
                }
            }
            else
            {
                if (bfbMan != null) { bfbMan.SwitchPresentationState(FeedbackСontrolMode.Stop, StateSwitchMode.Off, StateSwitchMode.Off, true, true); }

                ResetScenario(false);
                bfbMan.UpdateBiofeedbackControlFormButtons();

                // Only a Yes answer ends scenario mode and changes the state from Stop to
                // Complete; No leaves the program reset and stopped.
                if (notifyController.ShowDialog(Strings.Bio_Scenario_Message_Final, SystemIcons.Question, MessageBoxButtons.YesNo))
                {
                    feedbackControlForm.ParentDocForm.ScenarioStopCommand();
                    State = ScenarioState.Complete;
                }
            }
        }

        private void ProcessProbeCommand(ScenarioProgramEntry entry)
        {
            OccurrenceTemplate probeTemplate = entry.Template;
            if (probeTemplate != null)
            {
                ProcessOccurrence(probeTemplate, entry.Name, OccurrenceDisplayStyle.LeftTop | OccurrenceDisplayStyle.Volatile | OccurrenceDisplayStyle.TopMost,
                    GlobalOccurrenceType.EngineRuntime);
            }
        }

        /// <summary>
        /// Looks up a template in the global library by file name; a name that is not found does
        /// nothing.
        /// </summary>
        private void ProcessProbeCommand(string ProbeFileName)
        {
            OccurrenceTemplate template = Program.OccurrenceTemplateList.GetLibraryItem_ByFileName(ProbeFileName);
            if (template != null && bfbMan != null)
            {
                bfbMan.docForm.ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.Global, LabelInstallMode.Auto);
            }
        }

        /// <summary>
        /// Overwrites the template's name, text, style and type in place before submitting it.
        /// Later uses of the same template object therefore see the last text written. A null
        /// template is ignored.
        /// </summary>
        void ProcessOccurrence(OccurrenceTemplate template, string Text = "", OccurrenceDisplayStyle OccurrenceStyle = OccurrenceDisplayStyle.LeftTop | OccurrenceDisplayStyle.Volatile | OccurrenceDisplayStyle.TopMost, 
            GlobalOccurrenceType OccurrenceType = GlobalOccurrenceType.EngineRuntime)
        {
            if (template == null) return;

            template.Parameters.Name = Text;
            template.Text = Text;
            template.DispStyle = OccurrenceStyle;
            template.GlobalType = OccurrenceType;

            if (bfbMan != null)
            {
                bfbMan.docForm.ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.Global, LabelInstallMode.Auto);
            }
        }

        /// <summary>
        /// Waits synchronously on the calling thread when the delay is short. Longer delays run the
        /// sleep as a background task behind a marquee progress display that cannot be cancelled.
        /// </summary>
        public void WaitProgress(int Milliseconds)
        {
            // Example: 1500 ms sleeps directly, while 2000 ms or more goes through the progress
            // display.
            if (Milliseconds < 2000)
            {
                System.Threading.Thread.Sleep(Milliseconds);
                return;
            }

            ProgressOptions options = ProgressOptions.Marquee | ProgressOptions.NoCancel;
            BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
            launcher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.SetTotalProgress, 100);
            launcher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.SetCurrentProgress, 0);
            bool taskSetted = launcher.SetTask(() =>
            {
                // Runs on the task's thread, so the culture is applied there before the localized
                // message is set.
                launcher.UpdateCulture();
                launcher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.SetMessage, Strings.Bio_Scenario_Init_Wait_Title);

                System.Threading.Thread.Sleep(Milliseconds);
            });
            // The task only begins if SetTask accepted it; otherwise no wait takes place for long
            // delays.
            if (taskSetted)
            {
                launcher.BeginTask(options, Strings.NavigationBar_GroupScenarioMode_Title);
                launcher.EndTask();
            }
        }
    }
}
