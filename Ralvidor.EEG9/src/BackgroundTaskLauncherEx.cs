using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommonData;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// type class can execute procedure in other thread and show progress if required
    /// </summary>
    public class BackgroundTaskLauncherEx
    {
        /// <summary>
        /// task to be executed in background
        /// </summary>
        public delegate void BackgroundTask();

        /// <summary>
        /// numeric progress representation
        /// </summary>
        private enum NumericProgressMode
        {
            None = 0,
            Percents = 1,
            Stages = 2,
        }

        // optional debug messages
        private bool DebugMessages = false;  // выводить отладочную информацию в окно Output.

        // automatically allocated handle
        public volatile BackgroundTask InternalTask;
        // return handle
        private IAsyncResult iftAr;
        // task progress options
        private ProgressOptions Options;
        private bool VisualTaskProgressEnabled;
        private bool SlowModeEnabled;
        private NumericProgressMode NumericProgress;
        private bool PassedTimeEnabled;
        private bool EstimatedTimeEnabled;
        private bool CancelEnabled;
        private bool UndeterminedModeEnabled;
        // task progress specific
        private string Title;
        private bool HourGlassEnabled;
        private IProgressAffordable progressControl;
        private bool AlternateProgressControlEnabled;
        private DocumentForm CursorControlForm = null;
        // task state
        private bool taskCompleted = false;
        private bool TaskCancelled = false;
        private Exception TaskException = null;
        // switching variables

        private volatile object CommandStackLocker = new object();
        private ProgressMeterCommandStack CommandStack = new ProgressMeterCommandStack();
        /// <summary>
        /// Sets the task.
        /// </summary>
        /// <param name="Task">The task.</param>
        /// <returns></returns>
        public bool SetTask(BackgroundTask Task)
        {
            if (InternalTask == null)
            {
                InternalTask = Task;
                return true;
            }
            else
                return false;
        }  // public bool SetTask
        /// <summary>
        /// обновление культуры текущего потока
        /// </summary>
        public void UpdateCulture()
        {
            CultureInfo Culture = Config.Data.CurrentCultureInfo;
            if (Thread.CurrentThread.CurrentCulture != Culture)
                Thread.CurrentThread.CurrentCulture = Culture;
            if (Thread.CurrentThread.CurrentUICulture != Culture)
                Thread.CurrentThread.CurrentUICulture = Culture;
        }
        /// <summary>
        /// Resets the task.
        /// </summary>
        public void ResetTask()
        {
            InternalTask = null;
        }
        /// <summary>
        /// Gets a value indicating whether [task completed].
        /// </summary>
        /// <value><c>true</c> if [task completed]; otherwise, <c>false</c>.</value>
        public bool TaskCompleted
        {
            get { return taskCompleted; }
        } // public bool TaskCompleted
        /// <summary>
        /// Gets the progress value maximum.
        /// </summary>
        /// <value>The progress value maximum.</value>
        public static long ProgressValueMax
        {
            get { return progressValueMax; }
        }
        /// <summary>
        /// Gets the progress value minimum.
        /// </summary>
        /// <value>The progress value minimum.</value>
        public static long ProgressValueMin
        {
            get { return progressValueMin; }
        }
        /// <summary>
        /// Gets the progress value current.
        /// </summary>
        /// <value>The progress value current.</value>
        public static long ProgressValueCurrent
        {
            get { return progressValueCurrent; }
        }
        /// <summary>
        /// Begins the task.
        /// </summary>
        /// <param name="Options">The options.</param>
        /// <param name="Title">The title.</param>
        /// <param name="AlternateProgressControl">The alternate progress control.</param>
        public void BeginTask(ProgressOptions Options = ProgressOptions.None, string Title = null,
            IProgressAffordable AlternateProgressControl = null)
        {
            // store all parameters locally
            this.Options = Options;
            this.Title = Title;
            progressControl = AlternateProgressControl;
            // set all switches
            VisualTaskProgressEnabled = ((Options & ProgressOptions.ProgressKinds) > 0);
            HourGlassEnabled = ((Options & ProgressOptions.HourGlassEnabled) > 0);
            PassedTimeEnabled = ((Options & ProgressOptions.PassedTimeEnabled) > 0);
            EstimatedTimeEnabled = ((Options & ProgressOptions.EstimatedTimeEnabled) > 0);
            SlowModeEnabled = ((Options & ProgressOptions.SlowModeEnabled) > 0);
            CancelEnabled = ((Options & ProgressOptions.CancelEnabled) > 0);
            UndeterminedModeEnabled = ((Options & ProgressOptions.VisualProgressUndetermined) > 0);
            //processing data
            NumericProgress = NumericProgressMode.None;
            // Percents is tested after Stages, so when both flags are set the numeric mode ends up
            // as Percents.
            if ((Options & ProgressOptions.StagesEnabled) > 0) NumericProgress = NumericProgressMode.Stages;
            if ((Options & ProgressOptions.PercentsEnabled) > 0) NumericProgress = NumericProgressMode.Percents;
            // reset state
            ProgressActive = false;
            TaskCancelled = false;
            taskCompleted = false;
            TaskException = null;


            // prepare time variables        
            PrepareTime();

            CommandStack.Clear();

            // run task
            if (InternalTask != null)
            {
                // setup callback when done
                AsyncCallback CallbackTask = new AsyncCallback(TaskCompleteCallbackMethod);
                // The task runs on a thread-pool thread through the delegate's BeginInvoke;
                // TaskCompleteCallbackMethod is called on that thread once it returns.
                iftAr = InternalTask.BeginInvoke(CallbackTask, null);
                
                RestartTime();
            }

            // lock until complete
            if (!taskCompleted && !TaskCancelled)
            {
                if (VisualTaskProgressEnabled)
                {
                    // ShowProgressForm shows a modal dialog, so this call does not return until
                    // the dialog is closed by the Close command queued from the completion
                    // callback.
                    ShowProgressForm(Options, Title, progressControl);
                }
                else
                {
                    // Without a visual progress display, only the active document form gets a wait
                    // cursor; EndTask puts the default cursor back.
                    CursorControlForm = Program.FormManager.GetDocumentForm( DocumentFormReturnType.Active , true );
                    if( CursorControlForm != null )
                        CursorControlForm.Cursor = Cursors.WaitCursor;

                    if( HourGlassEnabled ) Application.UseWaitCursor = true; // process will move to waiting state
                } // Options 
            }
        } // public void BeginTask
        /// <summary>
        /// Runs on the worker thread, not the UI thread, so it only sets the flag and queues Close;
        /// the dialog itself is hidden by the posted command.
        /// </summary>
        private void TaskCompleteCallbackMethod( IAsyncResult iar ) // new AsyncCallback delegate
        {
            try
            {
                ((BackgroundTask)((AsyncResult)iar).AsyncDelegate).EndInvoke(iar);
            }
            catch (Exception ex)
            {
                TaskException = ex;
            }
            taskCompleted = true;
 
            // storing procedure in queue
            LaunchProgressMeterCommand(ProgressMeterCommand.Close, 0, "");
        }
        /// <summary>
        /// Ends the task.
        /// </summary>
        public void EndTask()
        {
            // wait until the InternalTask have returned (we can not cross this boundary!)
            if (InternalTask != null)
            {
                if (iftAr != null)
                {
                    // Both conditions are needed: IsCompleted can become true before the callback
                    // has set taskCompleted, and leaving early would clear state that the callback
                    // still uses.
                    while (!iftAr.IsCompleted
                        || taskCompleted == false)
                    {
                        // The UI thread must keep pumping messages while it waits, otherwise the
                        // Close command posted through the sync context would never run.
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
                InternalTask = null;
                iftAr = null;

                // The sync context is dropped so that a later task captures the current one again
                // when it shows its form.
                context = null;
            }

            if (CursorControlForm != null)
                CursorControlForm.Cursor = Cursors.Default;

            // Only resets the wait cursor that BeginTask switched on, because the same flag
            // controls both.
            if( HourGlassEnabled ) Application.UseWaitCursor = false; // process will come back fro waiting state

            if (TaskException != null)
            {
                Exception ex = TaskException;
                TaskException = null;
                throw ex;
            }
        } // public void EndTask
        
        /// <summary>
        /// Shows the progress form.
        /// </summary>
        /// <param name="Options">The options.</param>
        /// <param name="Title">The title.</param>
        /// <param name="AlternateProgressControl">The alternate progress control.</param>
        public void ShowProgressForm(ProgressOptions Options, string Title, 
            IProgressAffordable AlternateProgressControl)
        {            
            AlternateProgressControlEnabled = (AlternateProgressControl != null);
            if (Title == null) Title = "";
            Form ParentForm = null;
            if (!AlternateProgressControlEnabled)
            {
                //Выбор формы с доп. расширениями
                {
                    ProgressFormEx ContextProgressFormEx = new ProgressFormEx();
                    {
                        ContextProgressFormEx.ShowInTaskbar = false;
                        // The active application form becomes the owner, so the modal dialog stays
                        // above it.
                        ParentForm = Program.GetApplicationActiveForm(true, false);
                        ContextProgressFormEx.Owner = ParentForm;
                        ContextProgressFormEx.TopLevel = true;

                        // записываем текущий sync-context для формы
                        context = SynchronizationContext.Current;

                        progressControl = ContextProgressFormEx;
                        progressControl.InitializeEx(Title, Options, ProgressReportCallBack);
                        // Show dialog sunchronously
                        progressControl.ShowProgress();
                    }
                }
            }
            else
            {
                // Другой контрол может и не быть формой

                progressControl = AlternateProgressControl;
                Form ap = progressControl as Form;
                // An alternate control that is not a Form is neither initialized nor shown; it
                // only receives the commands.
                if (ap != null)
                {
                    context = SynchronizationContext.Current;
                    progressControl.InitializeEx(Title, Options, ProgressReportCallBack);
                    // Show dialog sunchronously
                    progressControl.ShowProgress();
                }
            }                       
        }
        /// <summary>
        /// симафор для защиты от вызова интерфейсных графических функций из фоновой задачи (информация о событии приходит из рабочей задачи)
        /// </summary>
        private volatile bool _Locked;


        /// <summary>
        /// состояние связи с окном
        /// </summary>
        private bool ProgressActive;

        /// <summary>
        /// raised when the user has cancelled the task
        /// </summary>
        public EventHandler EventProgressMeterCancelled;

        private SynchronizationContext context = null;

        private void ProgressReportCallBack(ProgressReport report)
        {
            switch (report)
            {
                case ProgressReport.Opened:
                    // Commands that arrived before the form was shown stay queued; the Null
                    // command flushes them now that the UI is active.
                    ProgressActive = true;
                    LaunchProgressMeterCommand(ProgressMeterCommand.Null, 0);
                    break;
                case ProgressReport.Closed:
                    ProgressActive = false;
                    break;
                case ProgressReport.Cancelled:
                    DialogResult result;
                    bool isConfirmed = true;
                    // With CancelConfirmationEnabled the user must answer Yes; any other answer
                    // leaves the task running.
                    if ((Options & ProgressOptions.CancelConfirmationEnabled) != 0)
                    {
                        result= MBox.ShowSplitted( Strings.ErrorMsg_Ask_CancelConfirm, System.Drawing.SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.NoAutoWarrantySupport);
                        if( result!= DialogResult.Yes )
                            isConfirmed = false;
                    }
                    if( isConfirmed )
                    {
                        // This only marks the task as cancelled and raises the event; the worker
                        // task itself is not stopped here, so it has to watch for cancellation.
                        TaskCancelled = true;

                        if( EventProgressMeterCancelled != null )
                            EventProgressMeterCancelled( this, new EventArgs() );
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the progress form.
        /// </summary>
        private void HideProgressForm()
        {
            // The built-in form is owned and disposed here, while an alternate control belongs to
            // the caller and is only hidden.
            if (!AlternateProgressControlEnabled)
            {
                if (progressControl != null)
                {
                    progressControl.HideProgress();
                    IDisposable d = progressControl as IDisposable;
                    if (d != null)
                        d.Dispose();
                    progressControl = null;
                }
            }
            else
            {
                if (progressControl != null)
                {
                    progressControl.HideProgress();
                }
            }
        }
        /// <summary>
        /// Выполняет комманду
        /// </summary>
        /// <param name="Command">The command.</param>
        /// <param name="Value">The value.</param>
        /// <param name="Text">The text.</param>
        private void ExplicitExecuteCommand(ProgressMeterCommand Command, long Value, string Text)
        {
            Boolean DoOwn = false;

            // show text only if appropriate
            Boolean UpdateText = false;
            string ProgressText = null;
            Boolean ProgressIsFileName = false;
            switch (Command)
            {
                // установить максимальное значение;
                case ProgressMeterCommand.SetMax:
                    progressValueMax = Value;
                    DoOwn = true;
                    break;

                // установить минимальное значение;
                case ProgressMeterCommand.SetMin:
                    progressValueMin = Value;
                    DoOwn = true;
                    break;

                // перейти к заданному значению;
                case ProgressMeterCommand.Goto:
                    progressValueCurrent = Value;
                    DoOwn = true;
                    break;

                // прибавить к текущему значению;
                case ProgressMeterCommand.Advance:
                    // An Advance value of 0 counts as a single step, so callers can advance by one
                    // without passing a value.
                    if (Value == 0)
                        progressValueCurrent++;
                    else
                        progressValueCurrent += Value;
                    DoOwn = true;
                    break;

                // начать;
                case ProgressMeterCommand.Start:
                    RestartTime();
                    progressValueCurrent = progressValueMin;
                    DoOwn = true;
                    UpdateText = true;
                    break;

                // завершить
                case ProgressMeterCommand.Complete:
                    // After a cancel the bar keeps its last position instead of jumping to the
                    // maximum.
                    if (!TaskCancelled)
                        progressValueCurrent = progressValueMax;
                    DoOwn = true;
                    UpdateText = true;
                    break;

                // show text
                case ProgressMeterCommand.Show:
                    ProgressText = Text;
                    break;

                // show filename and it's compressed copy
                case ProgressMeterCommand.ShowFile:
                    ProgressText = Text;
                    ProgressIsFileName = true;
                    break;

                // close meter
                case ProgressMeterCommand.Close:
                    HideProgressForm();
                    break;
            }//switch

            if ( progressControl != null )
            {
                string TimeStr = GetTaskTimes();
                {
                    if (DoOwn)
                        progressControl.UpdateProgressValues(progressValueCurrent, progressValueMin, progressValueMax, TimeStr);
                    if (ProgressText != null)
                        progressControl.UpdateProgressText(ProgressText, ProgressIsFileName);
                    if (UpdateText)
                    {
                        progressControl.Refresh();
                        // A short pause after Start and Complete lets the user see the first and
                        // last state before further commands overwrite it.
                        Thread.Sleep(100);
                    }
                }
            }
        }
        /// <summary>
        /// These values are static and shared by every launcher instance; the public static getters
        /// read them from any thread.
        /// </summary>
        static long progressValueMax = 100;  // max - значение как общее для всех.
        static long progressValueMin = 0;
        static long progressValueCurrent = 0;
        /// <summary>
        /// The estimate is averaged over the 3 most recent samples.
        /// </summary>
        private int ESCount = 3; // amount of elements to average estimated time
        /// <summary>
        /// Launches the progress meter command.
        /// </summary>
        /// <param name="Code">The code.</param>
        /// <param name="Value">The value.</param>
        /// <param name="Text">The text.</param>
        public void LaunchProgressMeterCommand( ProgressMeterCommand Code, long Value, string Text)
        {
            // если задачи UI уже заблокированы, то запоминаем для вывода позже
            if (_Locked)
            {
                lock (CommandStackLocker)
                {
                    // пустую команду не сохраняем
                    if (Code != ProgressMeterCommand.Null)
                    {
                        ProgressMeterCommandStackItem CommandItem = new ProgressMeterCommandStackItem(Code, Value, Text);
                        CommandStack.StoreCommand(CommandItem);
                    }
                }
            }

            // смысл в том, чтобы сначала ждать потока формы, а потом работать без ожидания UI
            if (_Locked)
            {
                return;
            }

            try
            {
                // _Locked is a volatile flag and not a real lock, so two threads can both pass the
                // check above; the queue stays consistent only because of CommandStackLocker.
                _Locked = true;

                ProgressMeterCommandStackItem CurCommandItem;

                lock (CommandStackLocker)
                {
                    // пустую команду не сохраняем
                    CurCommandItem = new ProgressMeterCommandStackItem(Code, Value, Text);
                    if (Code != ProgressMeterCommand.Null)
                        CommandStack.StoreCommand(CurCommandItem);
                }

                if (VisualTaskProgressEnabled)
                {
                    bool UI_Active = false;

                    // проверка, нужен ли нам способ связи через Handle, он годится для форм, там параллельный поток
                    // может обратиться к Handle
                    Control aptask = null;
                    // aptask is always null at this point, so this branch always runs.
                    if (aptask == null)
                    {
                        aptask = progressControl as Control;
                        if (aptask != null)
                            if (!aptask.IsHandleCreated)
                                return;
                    }

                    if (aptask != null)
                    {
                        if (aptask.Disposing)
                            return;

                        if (ProgressActive)
                            UI_Active = true;
                    }

                    // SlowModeEnabled deliberately throttles the worker by 20 ms on each command.
                    if (SlowModeEnabled)
                        Thread.Sleep(20);

                    // if UI is active now then pass all commands to it's thread
                    if (UI_Active)
                    {                        
                        // access to UI from this thread is not allowed, only from other thread (UI) it is allowed
                        if (context != null) 
                            context.Post(delegate
                            {
                                // Runs later on the UI thread and drains everything queued up to
                                // that point, so one post may execute many commands in FIFO order.
                                lock (CommandStackLocker)
                                {
                                    if (CommandStack != null)
                                    {
                                        while (!CommandStack.Empty)
                                        {
                                            ProgressMeterCommandStackItem StackItem = CommandStack.RetrieveCommand();
                                            if (StackItem != null)
                                            {
                                                CurrentCommand = StackItem.Command;
                                                ExplicitExecuteCommand(StackItem.Command, StackItem.Value, StackItem.Text);
                                            }
                                        }
                                    }
                                }
                            }, null);
                    }
                } // if(VisualTaskProgressEnabled){}
                else // не отображается прогресс
                {
                    // Without a visual display the commands run directly on the calling thread and
                    // only update the shared static values.
                    lock (CommandStackLocker)
                    {
                        while (CommandStack.Empty == false)
                        {
                            ProgressMeterCommandStackItem CommandItem = CommandStack.RetrieveCommand();
                            CurrentCommand = CommandItem.Command;   
                            ExplicitExecuteCommand(CommandItem.Command, CommandItem.Value, CommandItem.Text);
                        }
                    }
                } // else
            }
            finally
            {
                _Locked = false;
            }
        } // public void LaunchProgressMeterCommand
        /// <summary>
        /// The current command.
        /// </summary>
        private ProgressMeterCommand CurrentCommand;

        #region other launch progress variants
        /// <summary>
        /// Launches the progress meter command.
        /// </summary>
        /// <param name="Command">The command.</param>
        /// <param name="Value">The value.</param>
        public void LaunchProgressMeterCommand( ProgressMeterCommand Command, int Value = 0)
        {
            LaunchProgressMeterCommand(Command, (long)Value, "");
        }

        public void LaunchProgressMeterCommand(ProgressMeterCommand Command, string Text)
        {
            LaunchProgressMeterCommand(Command, 0L, Text);
        }

        /// <summary>
        /// Prepares all time related variables
        /// </summary>
        private void PrepareTime()
        {
            TimeStopWatch = new Stopwatch();

            ESBuffer = new double[ESCount];
            ESIndex = 0;
        }
        /// <summary>
        /// Starts a new Time calculation session
        /// </summary>
        private void RestartTime()
        {                            
            if (TimeStopWatch != null)
            {
                TimeStopWatch.Restart();
                LastElapsedMilliseconds = 0;
            }           
        }
        /// <summary>
        /// Stores estimated execution time in time discretisation buffer for averaging
        /// </summary>
        /// <param name="_time">The time.</param>
        private void SetESTime(double _time) // estimated time
        {
            // ESBuffer is a ring buffer: with ESCount 3, samples go into slots 0,1,2,0,1,...
            int index = ESIndex % ESCount;
            ESBuffer[index] = _time;
            ESIndex++;
        }
        /// <summary>
        /// Calculates averaged estimated execution time
        /// </summary>
        /// <returns></returns>
        private double GetESTime()
        {
            double sum = 0;
            double n = 0;
            for (int i = 0; i < ESBuffer.Length; i++)
            {
                // Empty slots are zero and are skipped, so the first samples are averaged only
                // over the slots already filled.
                if (ESBuffer[i] > 0)
                {
                    sum += ESBuffer[i];
                    n = n + 1;
                }
            }
            double _ESTime_Averaged = 0;
            if( n > 0 )
                _ESTime_Averaged = sum / n;
            return _ESTime_Averaged;
        }

        /// <summary>
        /// Retrieves execution times as text expression. Call it only if times was enabled.
        /// </summary>
        /// <returns></returns>
        public string GetTaskTimes()
        {
            if( !PassedTimeEnabled && !EstimatedTimeEnabled )
                return null;

            if( TimeStopWatch == null )
                return null;

            long totalMilliSeconds = TimeStopWatch.ElapsedMilliseconds;

            // Times are recalculated at most every 100 ms; between updates the cached string is
            // returned.
            bool NeedRefresh = (totalMilliSeconds - LastElapsedMilliseconds > 100);
            
            if (!NeedRefresh)
                return LastTaskTimes;

            double Pass = (double)totalMilliSeconds / 1000;
            double Est = 0;
            double Left = 0;
            // No estimate is made during the first second, because it would be too noisy.
            if (EstimatedTimeEnabled && Pass > 1)
            {
                // average for reliable
                double All = progressValueMax - progressValueMin;
                double Handled = progressValueCurrent - progressValueMin;
                
                if (Handled > 0)
                {
                    // Projected total time for the whole range. Example: 4 s passed with 20 of 100
                    // handled gives 4*100/20 = 20 s total.
                    double RealPerItem = Pass * All / Handled;
                    
                    SetESTime(RealPerItem); // AVERAGE VALUE EXIST ONLY HERE, IN ESTIMATED!

                    Est = GetESTime();
                    
                    // The remaining time is the averaged total minus the elapsed time, plus one
                    // second. Example: 20 - 4 + 1 = 17 s, clamped to 0.
                    Left = Est - Pass + 1; // estimated time must not be negative
                    if (Left < 0) Left = 0;
                }          
            } // If  EstimatedTimeEnabled

            LastElapsedMilliseconds = totalMilliSeconds;

            StringBuilder Sb = new StringBuilder();

            // passed
            Sb.AppendFormat(CommonStrings.Progress_Passed, Ralvidor.CommonData.CommonProc.ShowTimeOffset((int)Pass, ShowTimeOptions.Hours | ShowTimeOptions.Minutes | ShowTimeOptions.Seconds, ShowTimeMode.Normal, true, false));

            // common space separated from passed interval
            if (Est > 0)
            {
                Sb.AppendFormat("  ");

                // left
                Sb.AppendFormat(CommonStrings.Progress_Left, Ralvidor.CommonData.CommonProc.ShowTimeOffset((int )Left, ShowTimeOptions.Hours | ShowTimeOptions.Minutes | ShowTimeOptions.Seconds, ShowTimeMode.Normal, true, false));
            }

            LastTaskTimes = Sb.ToString();
            return LastTaskTimes;
        } // public string GetTaskTimes
        /// <summary>
        /// Called the Progress Meter's commands.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ProgressMeterCommandEventArgs"/> instance containing the event data.</param>
        public void OnProgressMeterCommand(object sender, ProgressMeterCommandEventArgs e)
        {
            LaunchProgressMeterCommand(e.Command, e.Value, e.Text);
        }
        #endregion

        /// <summary>
        /// the stopwatch.
        /// </summary>
        private Stopwatch TimeStopWatch = null;

        /// <summary>
        /// last tick time.
        /// </summary>
        private long LastElapsedMilliseconds = 0;

        /// <summary>
        /// last progress time string.
        /// </summary>
        private String LastTaskTimes = "0";

        /// <summary>
        /// array to store progress times to performe estimated time
        /// </summary>
        /// <value>The es buffer.</value>
        private double[] ESBuffer;
        /// <summary>
        /// index of next time to store in buffer
        /// </summary>
        /// <value>The es index.</value>
        private int ESIndex;
    }   // public class BackgroundTaskLauncherEx
}   // namespace Ralvidor.EEG9
