using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9.DocumentFormSupport
{
	/// <summary>
	/// Lists the epochs that start inside one probe; an epoch's interval runs from its offset over
	/// its length, as a probe's does.
	/// </summary>
	internal class EpochInProbeSupporter : OccurrenceSupporter
	{
		readonly GraphicOccurrence Probe;

		readonly ProbeSupporter Intervals;

		public EpochInProbeSupporter(Session active_session, GraphicOccurrence Probe) : base(active_session)
		{
			this.Probe = Probe;
			this.Intervals = new ProbeSupporter(active_session);
		}

		public override string GetIntervalDescription(Occurrence occ)
		{
			return Intervals.GetIntervalDescription(occ);
		}

		public override bool Include(Occurrence occ)
		{
			return base.Include(occ) && occ.ExpandedOffset >= Probe.ExpandedOffset && occ.ExpandedOffset < Probe.ExpandedOffset + Probe.ExpandedLength;
		}
	}
}
