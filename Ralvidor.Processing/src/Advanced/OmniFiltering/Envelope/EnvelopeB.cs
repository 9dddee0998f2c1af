/*
 * Builds a Hann-windowed sinc low-pass FIR in Create and applies it in FilterData as a direct
 * convolution over a ring buffer of past samples that carries over between calls. Create must run
 * before filtering because it sizes H from Order. Filtering weights the newest sample by H[N-1]
 * and the oldest sample in the window by H[0].
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeB : EnvelopeAdvanced
    {
        private Double[] H;      // Transform function of FIR filter
        private Double[] H_id;      // Transform function of FIR filter
        private Double[] W;
        private Int32 N = 256;   // FIR len and REAL length need to CONVERLUTION
        private Double Fs = 0.0041;
        private Double Fx = 0.004563100170344114;

        private Double[] DelData = new Double[30000]; //Max FIR 8192
        private Int32 DelDataIndex = 0;

        public EnvelopeB(EnvelopeSpecification Env_Spec, Double SamplingFrequency) : base(Env_Spec, SamplingFrequency)
        {

        }

        public override Boolean Create()
        {
            N = Spec.Order;
            Fs = Spec.GetFreqBase();
            Fx = Spec.GetFreqCut();
            DelDataIndex = 0;

            Double Fd = SamplingFrequency;

            H = new Double[N];
            H_id = new Double[N];
            W = new Double[N];

            // Cutoff as a fraction of the sampling rate: a base of 10 and a cut of 30 at 1000
            // samples per second give a = 40 / 2000 = 0.02.
            Double a = (Fs + Fx) / (2.0 * Fd);
            
            for (Int32 i = 0; i < N; i++)
            {
                // Index 0 is set on its own because the sine expression divides by i.
                if (i == 0)
                {
                    H_id[i] = 2.0 * Math.PI * a;
                }
                else
                {
                    H_id[i] = Math.Sin(2.0 * Math.PI * a * i) / (Math.PI * i);
                }

                // Periodic Hann window, zero at i = 0; for N = 4 it is 0, 0.5, 1, 0.5.
                W[i] = 0.5 - 0.5 * Math.Cos(2.0 * Math.PI * i / N);
                H[i] = H_id[i] * W[i];
            }


            Double s;

            // нормировка АЧХ
            s = 0;
            for (Int32 i = 0; i < N; i++)
            {
                s += H[i];
            }

            // Dividing by the tap sum makes the taps add to 1, so a steady input comes out
            // unchanged once N samples are stored.
            for (Int32 i = 0; i < N; i++)
            {
                H[i] /= s;
            }

            return true;
        }

        public override void Destroy()
        {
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
                    Int32 ind2 = (DelDataIndex - N + i) % DelData.Length;
                    if (ind2 >= 0)
                    {
                        Double Del = DelData[ind2];
                        sum += H[i] * Del;
                    }
                }

                Data[k] = sum;
            }
        }
    }
}
