/*
 * Formats an active session's occurrences for display and decides which of them to show. Sample
 * offsets are turned into time text through the session's parameters. Subclasses override the
 * virtual members to change the user string, the interval text and the filter rule.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9.DocumentFormSupport
{
	internal class OccurrenceSupporter
	{
		protected Session ActiveSession
		{
			get; private set;
		}

		public OccurrenceSupporter(Session active_session)
		{
			this.ActiveSession = active_session;
		}

		public virtual string GetUserString(Occurrence occ)
		{
			return string.Format("{0} {1}", this.GetUserTime(occ), occ); 
		}

		public string GetUserTime(Occurrence occ)
		{
			return this.GetUserTime(occ.ExpandedOffset);
		}

		public string GetUserTime(long counts)
		{
			// With a positive master sampling frequency, counts become seconds, e.g. 5000 counts
			// at a frequency of 500 give 10 seconds, shown as hours, minutes and seconds;
			// otherwise the raw count is returned.
			if(this.ActiveSession.Parameters.MasterSamplingFrequency > 0)
			{
				return CommonProc.ShowTimeOffset((double)counts / (double)this.ActiveSession.Parameters.MasterSamplingFrequency, ShowTimeOptions.SHOW_HOURS | ShowTimeOptions.SHOW_MINUTES | ShowTimeOptions.SHOW_SECONDS, ShowTimeMode.DEFAULT, false, false);
			}
			else
			{
				return counts.ToString();
			}
		}

		public virtual string GetIntervalDescription(Occurrence occ)
		{
			GraphicOccurrence		g_occ = occ as GraphicOccurrence;
			
			if(g_occ == null)		
				return null;
			
			// Only graphic occurrences with a Tail have an interval; either end of the tail may be
			// absent, and its seconds value then stays null.
			if(g_occ.Tail == null)		
				return null;
			
			long? start = g_occ.Tail.ExpandedOffsetStart;
			long? stop = g_occ.Tail.ExpandedOffsetStop;
			
			double? start_sec = null;
			double? stop_sec = null;
			
			if(start.HasValue)
			{
				start_sec = this.ActiveSession.Parameters.TicksToSeconds(start.Value);
			}

			if(stop.HasValue)
			{
				stop_sec = this.ActiveSession.Parameters.TicksToSeconds(stop.Value);
			}
			
			ShowTimeOptions show_opts = ShowTimeOptions.SHOW_CONDENSE | ShowTimeOptions.ABBREV_SEC | ShowTimeOptions.SHOW_TOTALBRIEF;
			
			return CommonProc.ShowTimeInterval(start_sec, stop_sec, true, true, ref show_opts, false, true);
		}

		public virtual bool Include(Occurrence occ)
		{
			if(occ == null) 
				return false;
			
			// Passes only VISIBLE or NORMAL graphic occurrences whose expanded offset lies in [0,
			// TotalExpandedSampleCountMax); any other occurrence type returns false.
			if(occ != null && 
			   (occ.Status == OccurrenceStatus.VISIBLE || occ.Status == OccurrenceStatus.NORMAL))
			{
				if(occ is GraphicOccurrence)
					return (occ.ExpandedOffset >= 0 && occ.ExpandedOffset < this.ActiveSession.Parameters.TotalExpandedSampleCountMax);
			}
			
			return false;
		}

	}
}
