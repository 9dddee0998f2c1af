/*
 * Battery data bank whose TransformValues returns OK on every path, whether or not elements or a
 * tracer are present, and performs no transformation.
 */
namespace Ralvidor.ObsaNor
{
    using CommonData;
    using Essentials;

    public class DataBankBattery : DataBankInfoValueArray
    {
        public DataBankBattery(TrendKind Kind)
            : base(Kind)
        {
        }

        public override TrendErrorState TransformValues(TrendSlotLayout slotLayout, long TotalSamples, Session session)
        {
            if (this.DataElementCount == 0)
                return TrendErrorState.OK;

            DataBankTracer Tracer = this.Tracer;
            if (Tracer == null)
                return TrendErrorState.OK;

            return TrendErrorState.OK;
        }

    }
}
