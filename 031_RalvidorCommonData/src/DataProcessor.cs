using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    public delegate void ProgressMeterCommandEventHandler(object sender, ProgressMeterCommand Command, long Value, object Argument);

    /// <summary>
    /// Base of a data processing run: the caller creates the process data, processes the interval
    /// and destroys the data again. Subclasses fill in the steps, report progress through
    /// <see cref="FireProgressMeterCommand"/> and errors through ErrorCode/ErrorMessage.
    /// </summary>
    public class DataProcessor
    {
        public EEG9ErrorCode ErrorCode;
        public string ErrorMessage = "";
        public bool ShowMessages;
        /// <summary>Which time line the run works on.</summary>
        public IntervalMode IntervalOperationMode = IntervalMode.Recorded;
        public ProgressAdvanceMode AdvanceMode = ProgressAdvanceMode.Processing;
        public long SubProcessingsCount = 1;
        public long SubProcessingsIterationsCount = 1;

        public event ProgressMeterCommandEventHandler ProgressMeterCommandEvent;

        /// <summary>Set by <see cref="Cancel"/>; the run stops at its next check.</summary>
        public bool Cancelled { get; private set; }

        public void Cancel()
        {
            Cancelled = true;
            ErrorCode = EEG9ErrorCode.UserCancelled;
        }

        public void FireProgressMeterCommand(ProgressMeterCommand Command, long Value, object Argument)
        {
            ProgressMeterCommandEvent?.Invoke(this, Command, Value, Argument);
        }

        public virtual bool CreateProcessData()
        {
            return true;
        }

        public virtual void DestroyProcessData()
        {
        }

        public virtual bool PreProcessData(bool iterated = false)
        {
            return true;
        }

        public virtual void ProcessDataInterval()
        {
        }

        public virtual bool PostProcessData()
        {
            return true;
        }
    }
}
