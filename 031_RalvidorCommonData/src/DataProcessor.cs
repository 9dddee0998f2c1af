using System;
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    public delegate void ProgressMeterCommandEventHandler(object sender, ProgressMeterCommand Command, long Value, object Argument);

    /// <summary>
    /// Base of a data processing run: the caller creates the process data, processes the interval
    /// and destroys the data again. Subclasses fill in the steps, report progress through
    /// <see cref="FireProgressMeterCommand"/> and errors through ErrorCode/ErrorMessage.
    /// </summary>
    public class DataProcessor : DataProcessorBase
    {
        public EEG9ErrorCode ErrorCode;
        public string ErrorMessage = "";
        public static bool ShowMessages;
        /// <summary>Which time line the run works on.</summary>
        public IntervalMode IntervalOperationMode = IntervalMode.Recorded;
        public ProgressAdvanceMode AdvanceMode = ProgressAdvanceMode.Processing;
        public long SubProcessingsCount = 1;
        public long SubProcessingsIterationsCount = 1;

        public event ProgressMeterCommandEventHandler ProgressMeterCommandEvent;

        /// <summary>Set by <see cref="Cancel"/>; the run stops at its next check.</summary>
        public bool Cancelled { get; protected set; }

        /// <summary>Whether the run covers several selected intervals rather than one.</summary>
        public bool MultipleIntervalMode;

        /// <summary>Bounds of the whole processed range, first start to last stop, set by the launcher.</summary>
        public long EntireIntervalExpandedOffsetStart { get; private set; }
        public long EntireIntervalExpandedOffsetStop { get; private set; }
        public long EntireIntervalExpandedOffsetLength { get; private set; }

        public void SetEntireIntervalOffsets(long Start, long Stop)
        {
            EntireIntervalExpandedOffsetStart = Start;
            EntireIntervalExpandedOffsetStop = Stop;
            EntireIntervalExpandedOffsetLength = Stop - Start;
        }

        public void Cancel()
        {
            Cancelled = true;
            ErrorCode = EEG9ErrorCode.UserCancelled;
        }

        public void FireProgressMeterCommand(ProgressMeterCommand Command, long Value = 0, object Argument = null)
        {
            ProgressMeterCommandEvent?.Invoke(this, Command, Value, Argument);
        }

        /// <summary>Readies the session before the wrappers are made; true when the run may go on.</summary>
        public virtual bool PrepareEnvironment()
        {
            return true;
        }

        public virtual bool CreateProcessData()
        {
            return true;
        }

        /// <summary>Sets up the run over the given intervals.</summary>
        public virtual bool CreateProcessData(List<TickInterval> IntervalList)
        {
            return CreateProcessData();
        }

        public virtual void DestroyProcessData()
        {
        }

        public virtual void ProcessDataInterval()
        {
        }
    }
}
