using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public partial class TrendShardArrayCalculator
    {
        /// <summary>
        /// A slot that this run did not recalculate keeps its results: its bank from the old
        /// set (the one the board shows it, of its kind and leads: slots of one kind and lead
        /// share a bank, which keeps the instance of the last slot set up) is taken into the new
        /// set with its tracer, so that the new set replaces the old one whole.
        /// </summary>
        private void SyncBanks(TrendArrayCalcParameters arrayPars)
        {
            if (Old_Banks == null || Old_Banks.Count == 0 || arrayPars.TrendSlotList == null)
                return;

            foreach (TrendSlotLayout trendSlot in arrayPars.TrendSlotList)
            {
                if (trendSlot.Kind == null || trendSlot.RequiresRecalculation)
                    continue;

                DataBankGeneric oldBank = Old_Banks.GetCompatibleDataBank(trendSlot, true) as DataBankGeneric;
                if (oldBank == null || HoldsBank(oldBank))
                    continue;

                Banks.AddValueBank(oldBank);
                DataBankTracedElements tracedBank = oldBank as DataBankTracedElements;
                if (tracedBank != null)
                    SyncTracer(tracedBank, Old_Banks);
            }
        }

        private bool HoldsBank(DataBankGeneric bank)
        {
            if (Banks.Count > 0)
            {
                foreach (DataBankGeneric b in Banks)
                {
                    if (b == bank) return true;
                }
            }
            return false;
        }
    }
}
