using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public partial class TrendShardArrayCalculator
    {
        /// <summary>
        /// A slot that this run did not recalculate keeps its results: its bank from the old
        /// set (matched by kind and slot instance) is taken into the new set with its tracer,
        /// so that the new set replaces the old one whole.
        /// </summary>
        private void SyncBanks(TrendArrayCalcParameters arrayPars)
        {
            if (Old_Banks == null || Old_Banks.Count == 0 || arrayPars.TrendSlotList == null)
                return;

            foreach (TrendSlotLayout trendSlot in arrayPars.TrendSlotList)
            {
                if (trendSlot.Kind == null || trendSlot.RequiresRecalculation)
                    continue;

                foreach (DataBankGeneric oldBank in Old_Banks)
                {
                    if (!oldBank.CompliesInstanceID(trendSlot.Kind, trendSlot.InstanceID) || HoldsBank(oldBank))
                        continue;

                    Banks.AddValueBank(oldBank);
                    DataBankTracedElements tracedBank = oldBank as DataBankTracedElements;
                    if (tracedBank != null)
                        SyncTracer(tracedBank, Old_Banks);
                }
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
