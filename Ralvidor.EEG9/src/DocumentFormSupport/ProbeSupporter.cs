/*
 * Changes occurrence presentation for probes. The interval comes from the occurrence's own offset
 * and length instead of its tail, and the user string drops the time prefix. The filter adds a
 * PROBE type check on top of the base rules.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9.DocumentFormSupport
{
	internal class ProbeSupporter : OccurrenceSupporter
	{
		public ProbeSupporter(Session active_session) : base(active_session)
		{
		}

		public override string GetIntervalDescription(Occurrence occ)
		{
			GraphicOccurrence		g_occ = occ as GraphicOccurrence;
			
			if(g_occ == null)		
				return null;
			
			long? start = g_occ.ExpandedOffset;
			// Stop is offset plus length, e.g. offset 1000 and length 250 give ticks 1000 to 1250
			// before conversion to seconds.
			long? stop = g_occ.ExpandedOffset + g_occ.ExpandedLength;
			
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

		public override string GetUserString(Occurrence occ)
		{
			return occ.ToString();
		}

		public override bool Include(Occurrence occ)
		{
			return (base.Include(occ) && occ.GlobalType == GlobalOccurrenceType.PROBE);
		}
	}
}
