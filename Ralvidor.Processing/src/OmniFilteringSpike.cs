/*
 * Rebuilds a spike filter for a new sampling rate from the specification the instance already
 * holds, raising the order until the coefficients can be computed.
 */
using System.Linq;

using Ralvidor.CommonData;


using ipp = Ralvidor.Ipp;

namespace Ralvidor.Processing
{
    internal class OmniFilteringSpike : OmniFilteringFIR
    {
        int FIR_ORDER_MAX = 2048;

        public OmniFilteringSpike() : base() { }

        public override bool CreateAllFilters(int SamplingFrequency,
            FirSpecification Fir_Spec = null)
        {
            ErrorCode = OmniFilteringError.OK;

            // Only a specification kept from an earlier setup is recalculated; with none, no
            // filter is created and true is returned.
            if (this.Fir_Spec != null)
            {
                bool created = false;
                do
                {
                    if (this.Fir_Spec.RecalculateCoefficients(SamplingFrequency))
                    {
                        created = true;
                        break;
                    }

                    // Each failed recalculation raises the order by 2, up to 2048; if no order
                    // works, the specification is dropped and CreateFIR(null) returns false.
                    this.Fir_Spec.Order += 2;
                } while (this.Fir_Spec.Order <= FIR_ORDER_MAX);
                if (!created)
                {
                    this.Fir_Spec = null;
                }
            }
            else
            {
                return true;
            }

            return CreateFIR(this.Fir_Spec);
        }
    }
}
