/*
 * Keeps the occurrences the base filter accepts whose expanded offset falls inside no probe of the
 * active session's depository; their interval texts come from a ProbeSupporter made for the same
 * session.
 */
using System.Linq;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9.DocumentFormSupport
{
	/// <summary>
	/// Lists the epochs that start inside no probe of the session.
	/// </summary>
	internal class EpochOutOfProbeSupporter : OccurrenceSupporter
	{
		readonly ProbeSupporter Intervals;

		public EpochOutOfProbeSupporter(Session active_session) : base(active_session)
		{
			this.Intervals = new ProbeSupporter(active_session);
		}

		public override string GetIntervalDescription(Occurrence occ)
		{
			return Intervals.GetIntervalDescription(occ);
		}

		public override bool Include(Occurrence occ)
		{
			// A probe's span is half-open: one at offset 100 with length 50 covers 100 to 149, so
			// an epoch starting at 150 is kept. With no probes, every occurrence the base accepts
			// is kept.
			return base.Include(occ) && !ActiveSession.Depository.ProbeList.Any(p =>
				occ.ExpandedOffset >= p.ExpandedOffset && occ.ExpandedOffset < p.ExpandedOffset + p.ExpandedLength);
		}
	}
}
