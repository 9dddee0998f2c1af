using System;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using NLog;

namespace Ralvidor.EEG9
{
    public partial class DataProcessManager
    {
        /// <summary>
        /// Runs Work on a worker thread while the progress the options ask for shows the
        /// processor's progress commands; the progress window's cancel cancels the processor. An
        /// exception of the work becomes the processor's error.
        /// </summary>
        internal static void RunInBackground(DataProcessorBase Processor, BackgroundTaskLauncherEx.BackgroundTask Work,
            ProgressOptions Options, string Title, IProgressAffordable ProgressControl)
        {
            BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
            ProgressMeterCommandEventHandler progress = (sender, Command, Value, Argument) =>
                launcher.LaunchProgressMeterCommand(Command, Value, Argument as string);
            Processor.ProgressMeterCommandEvent += progress;
            launcher.EventProgressMeterCancelled += Processor.OnCancelled;
            try
            {
                launcher.SetTask(() =>
                {
                    try
                    {
                        Work();
                    }
                    catch (Exception ex)
                    {
                        LogManager.GetCurrentClassLogger().Error(ex);
                        Processor.ErrorCode = EEG9ErrorCode.ERROR;
                        Processor.ErrorMessage = ex.Message;
                    }
                });
                launcher.BeginTask(Options, Title, ProgressControl);
                launcher.EndTask();
            }
            finally
            {
                Processor.ProgressMeterCommandEvent -= progress;
                launcher.EventProgressMeterCancelled -= Processor.OnCancelled;
            }
        }

        /// <summary>
        /// Checks the conditions, builds the tick intervals and the processor's data for them, then
        /// runs the processor in the background and destroys that data. ResultErrorCode and ResultErrorMessage tell how it
        /// ended (Cancelled when the user broke it off); true only on success.
        /// </summary>
        bool ProcessInShell()
        {
            ActiveProcessor.ErrorCode = EEG9ErrorCode.Success;
            ActiveProcessor.ErrorMessage = "";
            bool ready = CheckConditions();
            if (ready)
            {
                PrepareTickIntervals();
                ready = activeIntervalList != null && activeIntervalList.Count > 0
                    && ActiveProcessor.ErrorCode == EEG9ErrorCode.Success
                    && ActiveProcessor.CreateProcessData(activeIntervalList);
            }
            if (ready)
            {
                RunInBackground(ActiveProcessor, ActiveProcessor.ProcessDataInterval, Options, Title, ProgressControl);
                // Its run's data go (an export's file is closed); an error in that is the run's error.
                ActiveProcessor.DestroyProcessData();
            }
            else if (ActiveProcessor.ErrorCode == EEG9ErrorCode.Success)
                ActiveProcessor.ErrorCode = EEG9ErrorCode.ERROR;

            ResultErrorCode = ActiveProcessor.Cancelled ? EEG9ErrorCode.Cancelled : ActiveProcessor.ErrorCode;
            ResultErrorMessage = ActiveProcessor.ErrorMessage;
            return ResultErrorCode == EEG9ErrorCode.Success;
        }
    }
}
