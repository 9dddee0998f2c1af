/*
 * Smooths the envelope with a moving average of the last Order samples, kept in a ring buffer that
 * carries over between ProcessData calls until Create resets its write count.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeAverage : EnvelopeAdvanced
    {
        private Int32 N = 100; // FIR len and REAL length need to CONVERLUTION

        /// <summary>
        /// Holds 30000 samples, so an Order above that would reread slots that have already been
        /// overwritten.
        /// </summary>
        private Double[] DelData = new Double[30000]; //Max FIR 8192
        private Int32 DelDataIndex = 0;


        public EnvelopeAverage(EnvelopeSpecification Env_Spec, Double SamplingFrequency) : base(Env_Spec, SamplingFrequency)
        {

        }

        public override Boolean Create()
        {
            N = Spec.Order;
            DelDataIndex = 0;
            return true;
        }

        protected override void FilterData(Double[] Data, Double[] historyData)
        {
            Double[] DelBuffer = new Double[Data.Length];
            for (Int32 k = 0; k < Data.Length; k++)
            {
                Int32 ind = DelDataIndex % DelData.Length;
                DelData[ind] = Data[k];
                DelDataIndex++;

                Double sum = 0.0;

                for (Int32 i = 0; i < N; i++)
                {
                    // Early on the index is negative and the slot is skipped, so missing history
                    // counts as zero: with N = 4 the first sample x yields x / 4.
                    Int32 ind2 = (DelDataIndex - N + i) % DelData.Length;
                    if (ind2 >= 0)
                    {
                        Double Del = DelData[ind2];
                        sum += Del;
                    }
                }

                Data[k] = sum / N;
            }
        }
    }
}
