using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Ralvidor.EEG9.Managers
{
	using Ralvidor.Parameters;
	using Ralvidor.CommonData;



	/// <summary>
	/// Carries an instant-measures command together with its session, time and optional tick range.
	/// </summary>
	public class InstantMeasuresInputEventArgsEx : EventArgs
	{
		public InstantMeasuresCommand Command;
		public long TickStart;
		public long TickStop;
		public DateTime dateTime;
		public Ralvidor.ObsaNor.Session session;

		public InstantMeasuresInputEventArgsEx(InstantMeasuresCommand Command,
			Ralvidor.ObsaNor.Session session,
			DateTime dateTime, long TickStart, long TickStop)
		{
			this.Command = Command;
			this.session = session;
			this.dateTime = dateTime;
			this.TickStart = TickStart;
			this.TickStop = TickStop;
		}

		/// <summary>
		/// Without a tick range both ticks are zero.
		/// </summary>
		public InstantMeasuresInputEventArgsEx(InstantMeasuresCommand Command,
			Ralvidor.ObsaNor.Session session,
			DateTime dateTime)
		{
			this.Command = Command;
			this.session = session;
			this.dateTime = dateTime;
			this.TickStart = 0;
			this.TickStop = 0;
		}

		public InstantMeasuresInputEventArgsEx(InstantMeasuresCommand Command,
			Ralvidor.ObsaNor.Session session)
		{
			this.Command = Command;
			this.session = session;
			// Uses local time, not UTC.
			this.dateTime = DateTime.Now;
			this.TickStart = 0;
			this.TickStop = 0;
		}

		public override string ToString()
		{
			return this.TickStart.ToString() + "-" + this.TickStop.ToString() + " DT=" + this.dateTime.ToString();
		}
	}

    /// <summary>
    /// Defines flags, reflecting state of "InstantMeasuresManager"
    /// </summary>
    [Flags]
    public enum InstantMeasureState : uint
    {

        /// <summary>
        /// No Error
        /// </summary>
        [Description("No Error")]
        NoError = 0x00000000,

        /// <summary>
        /// No processing link
        /// </summary>
        [Description("No ProcessingLink")]
        NoProcessingLink = 0x00000001,

        /// <summary>
        /// Channel is invalid
        /// </summary>
        [Description("Invalid channel")]
        InvalidChannel = 0x0000000f,

        /// <summary>
        /// Mask, related to the channel state.
        /// </summary>
        [Description("Channel mask")]
        ChannelMask = NoProcessingLink | InvalidChannel,

        /// <summary>
        /// There isnt a left marker on waverial
        /// </summary>
        [Description("No left markers on visible part of fragment")]
        NoLeftMarker = 0x00000100,

        /// <summary>
        /// There isnt a right marker on waverial
        /// </summary>
        [Description("No right markers on visible part of fragment")]
        NoRightMarker = 0x00000200,

        /// <summary>
        /// Right marker available, left is not.
        /// </summary>
        [Description("Right marker available, left isnt")]
        LeftNoMarkRightOk = NoLeftMarker,

        /// <summary>
        /// Left marker available, right is not.
        /// </summary>
        [Description("Left marker available, right isnt")]
        RightNoMarkLeftOk = NoRightMarker,

        /// <summary>
        /// Interval Data is corrupt. RCRIT.
        /// </summary>
        [Description("Interval Data is corrupt")]
        BufferProcessingError = 0x00001000,


        /// <summary>
        /// Interval Data is corrupt. RCRIT.
        /// </summary>
        [Description("Interval Data is corrupt")]
        BufferCorrupted = 0x00002000,

        /// <summary>
        /// Mask, related to the general error state.
        /// </summary>
        [Description("Waiting state mask")]
        ErrorMask = BufferProcessingError | BufferCorrupted,

        /// <summary>
        /// mask to highlight availability for left/right epochs.
        /// </summary>
        LeftRightStateMask = NoLeftMarker | NoRightMarker,

        /// <summary>
        /// mask to highlight that nomarkers can be fixed with a server command.
        /// </summary>
        SetMarkerRequest = NoLeftMarker | NoRightMarker,


        #region Instant Waiting State

        /// <summary>
        /// Progress state flag.
        /// </summary>
        [Description("Progress state flag")]
        ProgressStateFlag = 0x00010000,

        /// <summary>
        /// Cancel instant operation.
        /// </summary>
        [Description("Cancel instant operation")]
        ProgressStateFlagCancel = 0x00020000,

        /// <summary>
        /// Instant Operation error.
        /// </summary>
        [Description("Instant Operation error.")]
        ProgressStateFlagError = 0x00040000,

        /// <summary>
        /// Instant operation done.
        /// </summary>
        [Description("Instant Operation error.")]
        ProgressStateFlagDone = 0x00080000,


        #endregion

        #region Recalculate state

        /// <summary>
        /// Recalculate state flag.
        /// </summary>
        [Description("Recalculate state flag")]
        RecalculateStateFlag = 0x00100000,

        /// <summary>
        /// Cancel recalculate operation.
        /// </summary>
        [Description("Cancel recalculate operation.")]
        RecalculateStateFlagCancel = 0x00200000,

        /// <summary>
        /// Recalculate operation error.
        /// </summary>
        [Description("Recalculate operation error.")]
        RecalculateStateFlagError = 0x00400000,

        /// <summary>
        /// Recalculate Done flag.
        /// </summary>
        [Description("Recalculate Done flag.")]
        RecalculateStateFlagDone = 0x00800000,

        /// <summary>
        /// A dummy flag, used to trigger a repaint event.
        /// </summary>
        [Description("A dummy flag, used to trigger a repaint event.")]
        RecalculateStateFlagRepainter = 0x01000000,

        #endregion

    }

    /// <summary>
    /// Provides tools to analyze InstantMeasures state.
    /// </summary>
    public static class InstantMeasureStateExtentions
    {

        /// <summary>
        /// Checks if channel mask is empty
        /// </summary>
        /// <param name="state">State to analyze</param>
        /// <returns></returns>
        public static bool ChannelValid(this InstantMeasureState state)
        {
            // InvalidChannel (0x0F) already contains the NoProcessingLink bit, so the mask equals
            // 0x0F and either flag makes the channel invalid.
            return ((state & InstantMeasureState.ChannelMask) == 0);
        }

        /// <summary>
        /// Checks condition of not having NoLeftMarker flag
        /// </summary>
        /// <param name="state">State to analyze</param>
        /// <returns></returns>
        public static bool LeftAvailable(this InstantMeasureState state)
        {
            return ((state & InstantMeasureState.NoLeftMarker) == 0);
        }

        /// <summary>
        /// Checks condition of not having NoRightMarker flag
        /// </summary>
        /// <param name="state">State to analyze</param>
        /// <returns></returns>
        public static bool RightAvailable(this InstantMeasureState state)
        {
            return ((state & InstantMeasureState.NoRightMarker) == 0);
        }

        /// <summary>
        /// Checks condition of having neither NoLeftMarker nor BufferProcessingError flag
        /// </summary>
        /// <param name="state">State to analyze</param>
        /// <returns></returns>
        public static bool LeftAccessible(this InstantMeasureState state)
        {
            // The left side checks BufferProcessingError, while the right side checks
            // BufferCorrupted.
            const InstantMeasureState mask = InstantMeasureState.NoLeftMarker | InstantMeasureState.BufferProcessingError;

            return ((state & mask) == 0);
        }

        /// <summary>
        /// Checks condition of having neither NoRightMarker nor BufferCorrupted flag
        /// </summary>
        /// <param name="state">State to analyze</param>
        /// <returns></returns>
        public static bool RightAccessible(this InstantMeasureState state)
        {

            const InstantMeasureState mask = InstantMeasureState.NoRightMarker | InstantMeasureState.BufferCorrupted;

            return ((state & mask) == 0);
        }




    }
}
