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
    public class DataProcessorBase
    {
        /// <summary>Gives the text of a resource name; null until the host links it.</summary>
        public GetString GetResourceString;

        /// <summary>When the run's progress meter moves on.</summary>
        [Flags]
        public enum ProgressAdvanceMode
        {
            None = 0,
            Processing = 1 << 0,
            Subprocessing = 1 << 1,
            VolumeBlock = 1 << 2,
            ByCompletion = 1 << 3,
            OnIlterationEnd = 1 << 4,
            ByProcessData = Processing,
            ADVANCE_IF_SUBPROCESSING_COMPLETED = Subprocessing,
            /// <summary>A step when a segment is written (the exports' Subprocessing step).</summary>
            ADVANCE_IF_SEGMENT_COMPLETED = Subprocessing,
        }

        public EEG9ErrorCode ErrorCode;
        public string ErrorMessage = "";
        /// <summary>A warning the run met without failing; ERR_Unknown when there is none.</summary>
        public EEG9ErrorCode InfoErrorCode = EEG9ErrorCode.ERR_Unknown;
        /// <summary>True when the run covers more than one interval.</summary>
        public bool MultipleIntervalMode;
        /// <summary>Start and stop (expanded ticks) of all the intervals of the run together.</summary>
        public long EntireIntervalExpandedOffsetStart { get; private set; }
        public long EntireIntervalExpandedOffsetStop { get; private set; }
        public long EntireIntervalExpandedOffsetLength { get { return EntireIntervalExpandedOffsetStop - EntireIntervalExpandedOffsetStart; } }
        public static bool ShowMessages;
        /// <summary>Which time line the run works on.</summary>
        public IntervalMode IntervalOperationMode = IntervalMode.Recorded;
        public ProgressAdvanceMode AdvanceMode = ProgressAdvanceMode.Processing;
        public long SubProcessingsCount = 1;
        public long SubProcessingsIterationsCount = 1;

        public event ProgressMeterCommandEventHandler ProgressMeterCommandEvent;

        /// <summary>Set by <see cref="Cancel"/>; the run stops at its next check.</summary>
        public bool Cancelled { get; protected set; }

        public void Cancel()
        {
            Cancelled = true;
            ErrorCode = EEG9ErrorCode.UserCancelled;
        }

        /// <summary>The user broke the run off (the progress window's cancel).</summary>
        public virtual void OnCancelled(object sender, EventArgs e)
        {
            Cancel();
        }

        public void FireProgressMeterCommand(ProgressMeterCommand Command, long Value = 0, object Argument = null)
        {
            ProgressMeterCommandEvent?.Invoke(this, Command, Value, Argument);
        }

        public void SetEntireIntervalOffsets(long Start, long Stop)
        {
            EntireIntervalExpandedOffsetStart = Start;
            EntireIntervalExpandedOffsetStop = Stop;
        }

        /// <summary>Readies what the run needs before its channels are chosen.</summary>
        public virtual bool PrepareEnvironment()
        {
            return true;
        }

        public virtual bool CreateProcessData()
        {
            return true;
        }

        /// <summary>Creates the run's data for the intervals it is to process.</summary>
        public virtual bool CreateProcessData(List<TickInterval> IntervalList)
        {
            return CreateProcessData();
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
