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
