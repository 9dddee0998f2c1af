/*
 * Runs a scenario program one entry at a time. Start takes the program's current entry and
 * StartEntry may ask the user, start flash stimulation and arm a one-shot timer. Each tick moves
 * the executed entry through InProgress, WaitForCompletion, Completed and Inactive, adding
 * stopwatch time against the entry's Duration in seconds, and hands UI work to the captured
 * SynchronizationContext. StartNext then moves on to the next entry, or at the last entry asks
 * whether to stop. Pause toggles suspension, and Stop resets every entry. The instance must be
 * built on the UI thread, because that thread's context is captured in the constructor.
 */
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.Media.Player;
using Timer = System.Timers.Timer;

namespace Ralvidor.EEG9
{
    using Hardware;

    class ScenarioManager
    {
        #region Properties

        /// <summary>
        /// True only when a program is loaded and it is not a service program.
        /// </summary>
        public bool Enabled => CurrentProgram != null && !CurrentProgram.IsService;

        #endregion

        #region Constants

        private readonly DocumentForm documentForm;

        /// <summary>
        /// Tick period in milliseconds. Half of it (15 ms) is also the tolerance for treating an
        /// entry as finished.
        /// </summary>
        private int timerInterval = 30;

        /// <summary>
        /// The texts keep their '|' separators because they go to MBox.ShowSplitted. StartEntry
        /// fills the message mask with the entry name, then fills the text mask with that result or
        /// with the entry's description.
        /// </summary>
        private readonly string
            Strings_ScenarioManager_FinalMessage = @"|Сценарий обследования завершен.|Остановить ввод данных?",
            Strings_ScenarioManager_UserRequestMessageMask = @"Нажмите ""Продолжить"" для перехода к пункту ""{0}""",
            Strings_ScenarioManager_UserRequestTextMask = @"|{0}|||Продолжить|Продолжить выполнение сценария|||",
            Strings_ScenarioManager_PhotoStimErrorMessage = @"|Ошибка запуска программы фотостимуляции!|Проверьте подключение фотостимулятора к прибору.", 
            Strings_ScenarioManager_PhotoStimErrorMessage2 = @"|Ошибка запуска программы фотостимуляции!|Не найдена программа фотостимуляции заданная в сценарии.",
            Strings_ScenarioManager_PauseText = @"Приостановка хода сценария",
            Strings_ScenarioManager_ResumeText = @"Продолжение сценария",
            Strings_ScenarioManager_NoProbe = @"Нет пробы";

        #endregion

        #region Fields

        /// <summary>
        /// Start replaces this only when it is passed a program. Its CurrentEntry decides which
        /// entry Start runs.
        /// </summary>
        internal ScenarioProgram CurrentProgram;
        /// <summary>
        /// The entry the timer is advancing, or null between entries. SetSelectedEntry compares it
        /// with CurrentEntry, and StartNext compares it with the last entry by reference.
        /// </summary>
        private ScenarioProgramEntry executedEntry;
        private readonly NotificationController notifyController;
        /// <summary>
        /// Measures the time since the previous tick. Each tick adds its reading to the entry's
        /// elapsed total and then restarts it.
        /// </summary>
        private readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// The timer does not auto-reset, so each tick rearms it itself at the end, and ticks never
        /// overlap.
        /// </summary>
        private readonly Timer timer;
        /// <summary>
        /// Volatile because it is written on the UI thread and read on the timer's thread-pool
        /// thread. Once set, ticks stop rearming the timer.
        /// </summary>
        private volatile bool timerStopped;
        private readonly SynchronizationContext uiContext;

        public ScenarioState State;
        #endregion

        #region Helper classes

        /// <summary>
        /// Shows blocking dialogs through MBox and a timed, non-modal notification form.
        /// </summary>
        internal class NotificationController
        {
            /// <summary>
            /// Captured when the controller is built, so the notification form can later be closed
            /// on the thread that created it.
            /// </summary>
            private readonly SynchronizationContext SyncContext = SynchronizationContext.Current;
            private System.Threading.Timer timer;

            /// <summary>
            /// Static, so a single notification form is shared and reused until its timeout closes
            /// it.
            /// </summary>
            private static NotifyForm form;

            public NotificationController()
            {
            }

            public void Conceal()
            {
                if (MBox.IsShown) MBox.Conсeal();
            }

            /// <summary>
            /// Returns false only for Cancel or No, so an OK or Yes answer, or any other result,
            /// counts as consent.
            /// </summary>
            public bool ShowDialog(string text, Icon icon = null, MessageBoxButtons butts = MessageBoxButtons.OK)
            {
                bool res = true;
                var dialogResult = MBox.ShowSplitted(text, icon, butts);
                if (dialogResult == DialogResult.Cancel || dialogResult == DialogResult.No) res = false;

                return res;
            }

            /// <summary>
            /// Does nothing while an MBox or the options dialog is open. A positive timeout
            /// schedules a one-shot close, and zero leaves the form open.
            /// </summary>
            public void Show(string NotifyMessage, int VisibleTimeout = 0)
            {
                foreach (var form in Application.OpenForms)
                {
                    if (form is MBox || form is ApplicationOptionsDlg) return;
                }

                if (VisibleTimeout > 0)
                {
                    timer = new System.Threading.Timer(OnTimerElapsed, null, VisibleTimeout, Timeout.Infinite);
                }

                // The form is created only when none exists, with its location at the bottom-right
                // corner of the capture window's view in screen coordinates. For example, a view
                // whose origin is at screen point (100,50) and whose size is 800x600 gives
                // (900,650). Without the window or view, the location stays (0,0).
                if (form == null)
                {
                    var win = Program.DeviceController.CaptureEegWindow;
                    var location = Point.Empty;
                    if (win != null)
                    {
                        var pv = win.mview;
                        if (pv != null)
                        {
                            var point = pv.PointToScreen(Point.Empty);
                            location.X = point.X + pv.Width;
                            location.Y = point.Y + pv.Height;
                        }
                    }

                    form = new NotifyForm(location);
                }

                form.SetText(NotifyMessage);
                form.Show();
            }

            /// <summary>
            /// Runs on a thread-pool thread, so closing and disposing the form is posted to the
            /// captured context. The timer here is one-shot and is disposed after its single
            /// callback.
            /// </summary>
            private void OnTimerElapsed(object state)
            {
                SyncContext.Post(_ =>
                {
                    if (form != null)
                    {
                        form.Close();
                        form.Dispose();
                        form = null;
                    }
                }, null);

                timer.Dispose();
            }
        }


        #endregion

        public ScenarioManager(DocumentForm form)
        {
            documentForm = form;
            notifyController = new NotificationController();
            // Send in timer_Elapsed relies on this context, so construction must happen on the UI
            // thread.
            uiContext = SynchronizationContext.Current;

            timer           = new Timer(timerInterval);
            // With AutoReset off, each Start produces exactly one Elapsed event.
            timer.AutoReset = false;
            timer.Elapsed += timer_Elapsed;
        }

        /// <summary>
        /// A program must have been passed here now or earlier, since CurrentEntry is read without
        /// a null check. ReanimatingInput skips the user query of a QueryUser entry.
        /// </summary>
        public void Start(ObsaNor.Session sess = null, ScenarioProgram prog = null, bool ReanimatingInput = false)
        {
            if (prog != null) CurrentProgram = prog;
            var entry = CurrentProgram.CurrentEntry;
            if (entry == null) return;

            // Cleared before StartEntry so that the tick it arms will keep rearming.
            timerStopped = false;
            StartEntry(entry, ReanimatingInput);
            documentForm.UpdateCommands();
        }

        /// <summary>
        /// Toggles between InProgress and Pause. When State is NextEntry, it starts the selected
        /// entry instead.
        /// </summary>
        public void Pause()
        {
            if (CurrentProgram == null) return;
            var entry = CurrentProgram.CurrentEntry;
            if (entry == null) return;
            if (State == ScenarioState.InProgress || State == ScenarioState.Pause)
            {
                // Pausing stops the timer but keeps the entry's accumulated elapsed time, so a
                // later resume continues the countdown from where it stopped.
                if (State == ScenarioState.InProgress)
                {
                    State       = ScenarioState.Pause;
                    entry.State = ScenarionEntryState.Paused;
                    ProcessOccurrence(entry.Template, Strings_ScenarioManager_PauseText,
                        OccurrenceDisplayStyle.MarkedList | OccurrenceDisplayStyle.NoHighlighting | OccurrenceDisplayStyle.NoSound, GlobalOccurrenceType.Unread);

                    if (entry.Command == "FlashStim")
                    {
                        ProcessFlashCommand(StimulationState.Pause, entry);
                    }
                    stopwatch.Reset();
                    timer.Stop();
                }
                else
                {
                    // The stopwatch is reset and left stopped, so the first tick after resuming
                    // adds 0 ms and then restarts it. Counting therefore begins from that tick.
                    State       = ScenarioState.InProgress;
                    entry.State = ScenarionEntryState.WaitForCompletion;
                    ProcessOccurrence(entry.Template, Strings_ScenarioManager_ResumeText,
                        OccurrenceDisplayStyle.MarkedList | OccurrenceDisplayStyle.NoHighlighting | OccurrenceDisplayStyle.NoSound, GlobalOccurrenceType.Unread);

                    if (entry.Command == "FlashStim")
                    {
                        ProcessFlashCommand(StimulationState.Pause, entry);
                    }

                    stopwatch.Reset();
                    timer.Start();
                }

                documentForm.UpdateCommands();
            }

            // NextEntry is set after a declined query, by SetSelectedEntry or by declining to stop
            // at the end. The program's current entry is then started again with its query dialog.
            if (State == ScenarioState.NextEntry)
            {
                documentForm.UpdateCommands();
                Start(null, null, false);
            }
        }

        public void Stop(bool Force = false)
        {
            // The flag is set before the timer is stopped, so a tick already running will not
            // rearm the timer.
            timerStopped = true;
            timer.Stop();

            if (CurrentProgram == null) return;
            var entry = CurrentProgram.CurrentEntry;
            if (entry == null) return;

            // A forced stop also hides any MBox still on screen.
            if (Force) notifyController.Conceal();

            executedEntry = null;
            State         = ScenarioState.Stop;
            // Every entry goes back to Progress -1 and Inactive, which clears the gallery's
            // progress display.
            foreach (var scenarioProgramEntry in CurrentProgram.Entries)
            {
                scenarioProgramEntry.Progress = -1;
                scenarioProgramEntry.State    = ScenarionEntryState.Inactive;
            }

            documentForm.UpdateEntriesGallery();
            documentForm.UpdateCommands();
        }

        /// <summary>
        /// If the user declines a QueryUser entry, State becomes NextEntry and the timer is not
        /// armed. The scenario then waits until Pause or Start is called.
        /// </summary>
        private void StartEntry(ScenarioProgramEntry entry, bool ReanimatingInput = false)
        {
            bool show = true;
            if (entry.ScAction == ScenarionAction.QueryUser && !ReanimatingInput)
            {
                var message = entry.Description;
                if (string.IsNullOrEmpty(message))
                    message = string.Format(Strings_ScenarioManager_UserRequestMessageMask, entry.Name);
                var dialogText = string.Format(Strings_ScenarioManager_UserRequestTextMask, message);

                entry.Progress = 0;
                documentForm.UpdateScenarioEntryGalleryItem(entry);

                if (!notifyController.ShowDialog(dialogText, SystemIcons.Information))
                {
                    show       = false;
                    State      = ScenarioState.NextEntry;
                    entry.Progress = -1;
                    documentForm.UpdateScenarioEntryGalleryItem(entry);
                }
            }
            else if (entry.ScAction == ScenarionAction.NonQueryUser)
            {
                var message = entry.Description;
                if (!string.IsNullOrEmpty(message))
                    notifyController.Show(message, 5000);
            }

            if (show)
            {
                // The entry's duration is replaced by the total length of the flash program. If
                // the stimulator cannot start, ProcessFlashCommand has already stopped the
                // scenario, so the method returns without arming the timer.
                if (entry.Command == "FlashStim")
                {
                    entry.Duration = GetFlashProgramDuration(entry.CommandParam);
                    if (!ProcessFlashCommand( StimulationState.On, entry))
                        return; 
                }
                // InProgress makes the first tick fire the probe. The elapsed counter restarts at
                // zero for this entry.
                State                 = ScenarioState.InProgress;
                entry.ellapsedMilliseconds   = 0;
                entry.State           = ScenarionEntryState.InProgress;
                executedEntry         = entry;

                stopwatch.Reset();
                timer.Start();
            }
        }

        /// <summary>
        /// While the scenario is paused or waiting, re-selecting the executed entry makes Pause
        /// resume it. Selecting any other entry makes Pause start that entry instead.
        /// </summary>
        public void SetSelectedEntry()
        {
            if (CurrentProgram != null)
            {
                if (State == ScenarioState.Pause || State == ScenarioState.NextEntry)
                {
                    if (executedEntry == CurrentProgram.CurrentEntry)
                    {
                        State = ScenarioState.Pause;
                    }
                    else
                    {
                        State = ScenarioState.NextEntry;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and handles at most one state step per tick. UI work runs
        /// synchronously through uiContext.Send.
        /// </summary>
        private void timer_Elapsed(object o, ElapsedEventArgs e)
        {
            if (timerStopped)
            {
                timer.Stop();
                return;
            }

            var ElapsedMsecs = stopwatch.ElapsedMilliseconds;

            // A local copy is used because StartNext, run inside Send, replaces executedEntry
            // during this tick.
            var scenarioEntry = executedEntry;
            if (scenarioEntry != null)
            {
                if (scenarioEntry.State == ScenarionEntryState.InProgress)
                {
                    uiContext.Send(_ =>
                    {
                        // Probe occurrences fire here for "Probe" commands or entries without a
                        // command. For FlashStim entries, ProcessFlashCommand fires the probe when
                        // stimulation is turned on.
                        if (scenarioEntry.Command == "Probe" || string.IsNullOrEmpty(scenarioEntry.Command))
                        {
                            ProcessProbeCommand(scenarioEntry);
                        }

                        documentForm.UpdateScenarioEntryGalleryItem(scenarioEntry);
                        scenarioEntry.State = ScenarionEntryState.WaitForCompletion;
                    }, null);
                }
                else if (scenarioEntry.State == ScenarionEntryState.WaitForCompletion)
                {
                    // Duration is in seconds. For example, with Duration 10 the target is 10000 ms
                    // and the entry completes once elapsed reaches 9985. A Duration of 0 completes
                    // on the first waiting tick, so the division below is never reached with a
                    // zero target.
                    var value = scenarioEntry.Duration * 1000;
                    scenarioEntry.ellapsedMilliseconds += ElapsedMsecs;
                    if (scenarioEntry.ellapsedMilliseconds >= value - timerInterval / 2)
                    {
                        scenarioEntry.Progress = 100;
                        scenarioEntry.State    = ScenarionEntryState.Completed;
                    }
                    else
                    {
                        // For example, 2500 ms of 10000 gives 25. The gallery is redrawn only when
                        // this whole-number percentage changes.
                        int progress = (int)(scenarioEntry.ellapsedMilliseconds * 100.0 / value);
                        if (scenarioEntry.Progress != progress)
                        {
                            scenarioEntry.Progress = progress;
                            uiContext.Send(_ => { documentForm.UpdateScenarioEntryGalleryItem(scenarioEntry); }, null);
                        }
                    }
                }
                else if (scenarioEntry.State == ScenarionEntryState.Completed)
                {
                    // Completion is handled one tick after the entry reaches Completed. This step
                    // stops stimulation, optionally beeps at 800 Hz for 200 ms and starts the next
                    // entry.
                    uiContext.Send(_ =>
                    {
                        if (scenarioEntry.Command == "FlashStim")
                        {
                            ProcessFlashCommand(StimulationState.Off, scenarioEntry);
                        }

                        documentForm.UpdateScenarioEntryGalleryItem(scenarioEntry);
                        scenarioEntry.Progress = 100;
                        scenarioEntry.State    = ScenarionEntryState.Inactive;
                        if (scenarioEntry.BeepOnEnd)
                        {
                            WasapiAudioPlayer.Beep(800, 200);
                        }

                        StartNext();
                        documentForm.UpdateCommands();
                    }, null);
                }
            }

            // Rearmed unless Stop or StartNext's end-of-program branch set timerStopped during
            // this tick.
            if (!timerStopped)
            {
                stopwatch.Restart();
                timer.Start();
            }
        }

        /// <summary>
        /// At the last entry, answering Yes stops the scenario and marks it Complete. Answering No
        /// resets all entries, stops the timer and leaves State at NextEntry, so Pause restarts the
        /// scenario.
        /// </summary>
        private void StartNext()
        {
            if (executedEntry == CurrentProgram.Entries.LastOrDefault())
            {
                if (notifyController.ShowDialog(Strings_ScenarioManager_FinalMessage, SystemIcons.Question, MessageBoxButtons.YesNo))
                {
                    // Остановка работы сценария
                    documentForm.ScenarioStopCommand();
                    State = ScenarioState.Complete;
                }
                else
                {
                    State = ScenarioState.NextEntry;
                    foreach (var item in CurrentProgram.Entries)
                    {
                        item.Progress = -1;
                        item.State    = ScenarionEntryState.Inactive;
                    }

                    timerStopped = true;
                    stopwatch.Reset();
                    timer.Stop();
                }
            }
            else
            {
                // NextEntry advances the program's own current entry. For a QueryUser entry, a
                // marker occurrence is logged before its dialog appears.
                var nextEntry = CurrentProgram.NextEntry();
                if (nextEntry != null)
                {
                    documentForm.SelectScenarioEntry(nextEntry);

                    if (nextEntry.ScAction == ScenarionAction.QueryUser)
                    {
                        ProcessOccurrence(nextEntry.Template, Strings_ScenarioManager_NoProbe,
                            OccurrenceDisplayStyle.MarkedList | OccurrenceDisplayStyle.NoHighlighting | OccurrenceDisplayStyle.NoSound, GlobalOccurrenceType.Unread);
                    }

                    // Cleared before StartEntry, so a declined query leaves no executed entry.
                    executedEntry = null;
                    StartEntry(nextEntry);
                }
            }
        }

        /// <summary>
        /// Both conditions must hold: the selected auxiliary hardware is a photostimulator and the
        /// device controller has stimulation enabled.
        /// </summary>
        private bool ValidateFlashStimulation()
        {
            bool res = true;
            var HC = Config.Data.InputDefPar.GetSelectedAuxHardwareClassID();
            if (HC != HardwareClassID.PhotoStimulator) res = false;

            return Program.DeviceController.StimulationEnabled && res;

        }

        /// <summary>
        /// Sums the durations of the stimulation program's entries, for example 20, 30 and 10 give
        /// 60. The result is 0 when the file is not found. The tick treats the value as seconds.
        /// </summary>
        private int GetFlashProgramDuration(string ProgramFileName)
        {
            int res = 0;
            var prog = Program.FlashStimProgList.GetLibraryItem_ByFileName(ProgramFileName);
            if (prog != null)
            {
                res = prog.Entries.Sum(e => e.Duration);
            }
            return res;
        }

        /// <summary>
        /// When the program is found and the hardware checks pass, it loads the program, fires the
        /// probe on On, and switches the running state to the requested value. Otherwise it shows
        /// an error, runs the SCENSTOP command, calls Stop, turns stimulation off and returns
        /// false.
        /// </summary>
        private bool ProcessFlashCommand(StimulationState State, ScenarioProgramEntry ScenarioEntry)
        {
            var ProgramFileName = ScenarioEntry.CommandParam;

            var prog = Program.FlashStimProgList.GetLibraryItem_ByFileName(ProgramFileName);
            if (prog != null)
            {
                if (ValidateFlashStimulation())
                {
                    documentForm.AdoptFlashStimProgram(prog, StimulationState.TryKeepRunning);
                    if (State == StimulationState.On)
                    {
                        ProcessProbeCommand(ScenarioEntry);
                    }
                }
                else
                {
                    MBox.ShowSplitted($"{Strings_ScenarioManager_PhotoStimErrorMessage}", SystemIcons.Error);
                    documentForm.controller[ @"SCENSTOP" ].Execute();
                    Stop();
                    documentForm.SwitchProgramRunningState(StimulationState.Off);
                    return false;
                }
                documentForm.SwitchProgramRunningState(State);
            }
            else
            {
                MBox.ShowSplitted($"{Strings_ScenarioManager_PhotoStimErrorMessage2}", SystemIcons.Error);
                documentForm.controller[ @"SCENSTOP" ].Execute();
                Stop();
                documentForm.SwitchProgramRunningState(StimulationState.Off);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs a probe occurrence named after the entry, but only when the entry has a template.
        /// </summary>
        private void ProcessProbeCommand(ScenarioProgramEntry entry)
        {
            var template = entry.Template;
            if (template != null)
            {
                ProcessOccurrence(template, entry.Name, OccurrenceDisplayStyle.GridView | OccurrenceDisplayStyle.NoSound, GlobalOccurrenceType.Probe);
            }
        }

        /// <summary>
        /// Looks the template up by file name and passes it on unchanged, without setting the text
        /// or style fields that ProcessOccurrence sets.
        /// </summary>
        private void ProcessProbeCommand(string ProbeFileName)
        {
            var template = Program.OccurrenceTemplateList.GetLibraryItem_ByFileName(ProbeFileName);
            if (template != null)
            {
                documentForm.ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.ScenarioProgram);
            }
        }

        /// <summary>
        /// Writes the text, style and type onto the template object itself. Any later use of the
        /// same object therefore sees the values from the most recent call, such as a pause
        /// marker's text replacing a probe name.
        /// </summary>
        private void ProcessOccurrence(OccurrenceTemplate template, string Text = "", OccurrenceDisplayStyle OccurrenceStyle = OccurrenceDisplayStyle.GridView | OccurrenceDisplayStyle.NoSound, GlobalOccurrenceType OccurrenceType = GlobalOccurrenceType.Probe)
        {
            if (template != null)
            {
                template.Parameters.Name = Text;
                template.Text            = Text;
                template.DispStyle       = OccurrenceStyle;
                template.GlobalType      = OccurrenceType;
                documentForm.ProcessOccurrenceTemplate(template, OccurrenceTemplateSource.ScenarioProgram);
            }
        }
    }
}
