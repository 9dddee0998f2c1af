/*
 * Runs a tenth-order recursive filter, with 11 feedforward coefficients in B and 11 feedback
 * coefficients in A, which Create derives from a fifth-order prototype and the two cutoff values
 * in the Spec. FilterData keeps input and output history in two large arrays indexed by
 * XDataIndex, so state carries over from call to call until Create resets the index. This
 * ProcessData differs from the base version: it chooses squaring by the SQR field rather than
 * Spec.Square, and it applies no gain.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeBW5 : EnvelopeAdvanced
    {
        /// <summary>
        /// Each history array holds 2,000,000 doubles, about 16 MB, before it is folded back to its
        /// start.
        /// </summary>
        private const Int32 NNN = 2000000;

        private Double[] XData = new Double[NNN];
        private Double[] YData = new Double[NNN];
        
        private Int32 XDataIndex = 0;
        private Int32 YDataIndex = 0;

        private Double[] Kernel; // kernel of symmetrical FIR filter
        private Double[] H;      // Transform function of FIR filter
        private Int32 N = 256;   // FIR len and REAL length need to CONVERLUTION
        private Double[] m_fir;  // FIR

        Double[] A = null;
        Double[] B = null;

        private Boolean SQR = false;

        public EnvelopeBW5(EnvelopeSpecification Env_Spec, Double SamplingFrequency) : base(Env_Spec, SamplingFrequency)
        {
        }

        public override Boolean Create()
        {
            N = Spec.Order;
            double pi;

            Double f_beg = Spec.GetFreqBase(); // Low Cutoff
            Double f_end = Spec.GetFreqCut();  // Hi Cutoff

            XDataIndex = 0;
            YDataIndex = 0;

            // Sized 11 because the filter is tenth order; index k is the coefficient for a delay
            // of k samples.
            A = new Double[11];
            B = new Double[11];

	        pi = 3.1415926535897932385064338328;

            Double T, Tg, alfa;
           

            // Prewarps the upper cutoff: f_end = 1 would make the tangent infinite, so f_end must
            // stay below 1; f_end = 0.5 gives T = 1.
            T = System.Math.Tan(f_end * 0.5 * pi);
            var T2 = T * T;
            var T3 = T2 * T;
            var T4 = T3 * T;
            var T5 = T4 * T;

           
            // The prototype numerator b0..b4 and denominator a1..a5 are fixed numbers times powers
            // of T, so they follow the upper cutoff.
            var b0 = 0.02974 * T;
            var b1 = 0.0;
            var b2 = 0.16652 * T3;
            var b3 = 0;
            var b4 = 0.2042 * T5;
            var a1 = 0.92546 * T;
            var a2 = 1.81487 * T2;
            var a3 = 1.09691 * T3;
            var a4 = 0.74668 * T4;
            var a5 = 0.2042 * T5;
           

            Tg = 1 / System.Math.Cos(f_end * 0.5 * pi);
            // Corrector brings in the lower cutoff: C1 is its square and C2 its fourth power, and
            // these are the only places where f_beg enters the coefficients.
            var Corrector = -2 * System.Math.Cos(f_beg * pi) * Tg;
            var C1 = Corrector * Corrector;
            var C2 = C1 * Corrector * Corrector;

            // alfa scales every coefficient so that A[0] is 1; with T = 1 the denominator sum is
            // 5.78812 and alfa is about 0.1728.
            alfa = 1 / (1 + a1 + a2 + a3 + a4 + a5);
            var alfaC = alfa * Corrector;

            A[0] = 1;
            A[10] = alfa * (1 - a1 + a2 - a3 + a4 - a5);

            // In each coefficient pair k and 10 - k, tmp1 is shared by both and tmp2 enters with
            // opposite signs.
            var tmp1 = alfaC * (5 + 3 * a2 + a4);
            var tmp2 = -2 * alfaC * (2 * a1 + a3);
            A[1] = tmp1 - tmp2;
            A[9] = tmp1 + tmp2;

            tmp1 = alfa * (5 + C1 * (10 + 3 * a2) + a2 - 3 * a4);
            tmp2 = alfa * (-(3 + 6 * C1) * a1 - (C1 - 1) * a3 + 5 * a5);
            A[2] = tmp1 - tmp2;
            A[8] = tmp1 + tmp2;

            tmp1 = alfaC * (20 + C1 * (10 + a2) - 4 * a4);
            tmp2 = alfaC * (-(8 + 4 * C1) * a1 + 4 * a3);
            A[3] = tmp1 - tmp2;
            A[7] = tmp1 + tmp2;

            tmp1 = alfa * (10 + 30 * C1 + 5 * C2 - (2 + 3 * C1) * a2 + 2 * a4);
            tmp2 = alfa * (-(2 + 6 * C1 + C2) * a1 + (2 + 3 * C1) * a3 - 10 * a5);
            A[4] = tmp1 - tmp2;
            A[6] = tmp1 + tmp2;

            A[5] = alfaC * (30 + 20 * C1 + C2 - (6 + 2 * C1) * a2 + 6 * a4);

            B[0] = alfa * (b0 + b1 + b2 + b3 + b4);
            B[10] = alfa * (-b0 + b1 - b2 + b3 - b4);

            tmp1 = alfaC * (3 * b1 + b3);
            tmp2 = alfaC * (-4 * b0 - 2 * b2);
            B[1] = tmp1 - tmp2;
            B[9] = tmp1 + tmp2;

            tmp1 = alfa * ((1 + 3 * C1) * b1 - 3 * b3);
            tmp2 = alfa * (-(3 + 6 * C1) * b0 - (C1 - 1) * b2 + 5 * b4);
            B[2] = tmp1 - tmp2;
            B[8] = tmp1 + tmp2;

            tmp1 = alfaC * (C1 * b1 - 4 * b3);
            tmp2 = alfaC * (-(8 + 4 * C1) * b0 + 4 * b2);
            B[3] = tmp1 - tmp2;
            B[7] = tmp1 + tmp2;

            tmp1 = alfa * (2 * b3);
            tmp2 = alfa * (-(2 + 6 * C1 + C2) * b0 + (2 + 3 * C1) * b2 - 10 * b4);
            B[4] = tmp1 - tmp2;
            B[6] = tmp1 + tmp2;

            B[5] = alfaC * (-(6 + 2 * C1) * b1 + 6 * b3);

            return true;
        }

        public override void Destroy()
        {
          
        }

        public override void ProcessData(Double[] Data, Double[] historyData, Int64 StartTic, Int64 StopTic)
        {
            Int64 count = StopTic-StartTic;
            dData = new Double[count];

            for (Int32 i = 0; i < count; i++)
            {
                if (SQR)
                {
                    dData[i] = (Double)(Data[i]*Data[i]*2.0);
                }
                else
                {
                    dData[i] = (Double)(System.Math.Abs(Data[i]));
                }
                dData[i] = Data[i];
            }

            FilterData(dData, historyData);

            for (Int32 i = 0; i < count; i++)
            {
                if (SQR)
                {
                    Double tmp = 0;
                    if (dData[i] > 0)
                    {
                        tmp = System.Math.Sqrt(dData[i]);
                    }
                    else if(dData[i] < 0)
                    {
                        tmp = -System.Math.Sqrt(-dData[i]);
                    }
                    else
                    {
                        tmp = 0;
                    }
                    Data[i] = (Single)(tmp*2.0);
                }
                else
                {
                    Data[i] = dData[i];
                }
            }
        }

        protected override void FilterData(Double[] Data, Double[] historyData)
        {
            Int32 ind = 0;
            
            // Only Data[0] is filtered per call, one sample per call. The index is not wrapped
            // when used below; at the end of the buffers the latest history moves to the start.
            Int32 X_id = XDataIndex % XData.Length;
            XData[X_id] = Data[0];

            ind = XDataIndex;

            double[] Yarr = YData;
            double[] Xarr = XData;

            // The recurrence reaches ten samples back, so an output is computed only from index 11
            // on; before that, Data[0] gets whatever the Y slot already holds, which is zero in a
            // fresh instance.
            if (ind > 10) //if full
            {
                // Difference equation: the sum of B[k] times the input k samples ago, minus A[k]
                // times the output k samples ago for k from 1 to 10.
                Yarr[ind] = B[0] * Xarr[ind] + B[1] * Xarr[ind - 1] + B[2] * Xarr[ind - 2] + 
                    B[3] * Xarr[ind - 3] + B[4] * Xarr[ind - 4] + B[5] * Xarr[ind - 5] +
                    B[6] * Xarr[ind - 6] + B[7] * Xarr[ind - 7] + B[8] * Xarr[ind - 8] + 
                    B[9] * Xarr[ind - 9] + B[10] * Xarr[ind - 10] -
                    A[1] * Yarr[ind - 1] - A[2] * Yarr[ind - 2] - A[3] * Yarr[ind - 3] -
                    A[4] * Yarr[ind - 4] - A[5] * Yarr[ind - 5] - A[6] * Yarr[ind - 6] -
                    A[7] * Yarr[ind - 7] - A[8] * Yarr[ind - 8] - A[9] * Yarr[ind - 9] -
                    A[10] * Yarr[ind - 10];
            }

            XDataIndex++;
            if (XDataIndex >= XData.Length)
            {
                // Copies the last 11 inputs and outputs to slots 0..10, so the next sample,
                // written at 11, still sees its ten predecessors.
                Array.Copy(XData, XData.Length - 11, XData, 0, 11);
                Array.Copy(YData, YData.Length - 11, YData, 0, 11);
                XDataIndex = 11;
            }

            Data[0] = Yarr[ind];
        }

        protected void FilterDat__a(Double[] Data, Double[] historyData)
        {
            Double[] DelBuffer = new Double[Data.Length];
            for (Int32 k = 0; k < Data.Length; k++)
            {
                Double sum = 0.0;

                for (Int32 i = 0; i < N; i++)
                {
                    Double Del = 0;
                    sum += H[i] * Del;
                }

                Data[k] = sum;
            }
        }

    }
}
