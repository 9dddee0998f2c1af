/*
 * Designs a windowed-sinc low-pass FIR in Create and applies it in FilterData by direct
 * convolution over a ring buffer of past samples that carries state from call to call. getWindow
 * supplies the taper for each tap. Create uses the TEST window with the Spec's base frequency as
 * the cutoff, normalizes the taps to sum to 1 and copies them into H, which FilterData reads.
 * GetCount reports how many samples have entered the buffer since Create.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Processing.Advanced.OmniFiltering.Envelope
{
    class EnvelopeF : EnvelopeAdvanced
    {
        public static Byte RECTANGULAR = 0;
        public static Byte BARTLETT = 1;
        public static Byte HANNING = 2;
        public static Byte HAMMING = 3;
        public static Byte BLACKMAN = 4;
        public static Byte BLACKMAN_HARRIS = 5;
        public static Byte BLACKMAN_NUTTAL = 6;
        public static Byte NUTTAL = 7;
        public static Byte TEST = 8;

        public static Byte OFF = 0;
        public static Byte LOWPASS = 1;
        public static Byte HIGHPASS = 2;
        public static Byte BANDSTOP = 3;
        public static Byte BANDPASS = 4;

        private static Int32 GRIDDENSITY = 16;
        private static Int32 MAXITERATIONS = 40;


        private Double[] Kernel; // kernel of symmetrical FIR filter
        private Double[] H;      // Transform function of FIR filter
        private Int32 N = 256;   // FIR len and REAL length need to CONVERLUTION
        private Double nF = 0.02f; // Normal Frequency
        private Double[] m_fir;  // FIR

        private Double[] DelData = new Double[30000]; //Max FIR 8192
        private Int32 DelDataIndex = 0;


        private Double fmod(Double A, Double B)
        {
            return A % B;
        }

        /// <summary>
        /// Returns the weight of tap i in an n-tap window; an unknown code falls through to 1.0,
        /// the rectangular weight.
        /// </summary>
        private static Double getWindow(Int32 i, Int32 n, Byte window)
        {
            if (window == BARTLETT)
            { // Bartlett window - http://en.wikipedia.org/wiki/Bartlett_window
                
                // Distance from the window centre: n = 5 and i = 0 give 2, so the weight is
                // (2/5)(2.5 - 2) = 0.2.
                Double i1 = (i - (n - 1) / 2.0);
                if (i1 < 0) i1 = -i1;

                return (2.0 / n) * ((n / 2.0) - i1);
            }
            else if (window == HANNING)
            {   // Hanning - http://en.wikipedia.org/wiki/Hann_function
                // Hanning, Blackman and TEST sample at the midpoints (1 + 2i) / 2n, so no tap
                // lands exactly on zero; n = 4, i = 0 gives 0.5 - 0.5 cos(π/4) ≈ 0.146.
                return 0.5 - 0.5 * System.Math.Cos((System.Math.PI / n) * (1 + 2 * i));
            }
            else if (window == BLACKMAN)
            {   // Blackman - http://en.wikipedia.org/wiki/Window_function
                Double c = (System.Math.PI / n) * (1 + 2 * i);
                return 0.5 * (0.84 - System.Math.Cos(c) + 0.16 * System.Math.Cos(2 * c));
            }

            /*   "Some Window function coefficients
                and equations are defined in terms of 2*i/(N-1) rather than 2*i/N...are 
                equivalent, just defined differently (either the window is 
                symmetric or periodic)."     - http://www.ieeeghn.org/wiki/index.php/FFT_Window */

            Double a = 2.0 * System.Math.PI * (Double)i / (Double)(n - 1);

            // These windows use 2πi/(n - 1), so taps 0 and n - 1 sit at the window ends; Hamming
            // at i = 0 gives 0.54 - 0.46 = 0.08.
            if (window == HAMMING)
            {   // Hamming - http://en.wikipedia.org/wiki/Window_function
                return 0.54 - 0.46 * System.Math.Cos(a);
            }
            else if (window == BLACKMAN_HARRIS)
            {   // Blackman-Harris - http://en.wikipedia.org/wiki/Window_function
                return 0.35875 - 0.48829 * System.Math.Cos(a) + 0.14128 * System.Math.Cos(2 * a) - 0.01168 * System.Math.Cos(3 * a);
            }
            else if (window == BLACKMAN_NUTTAL)
            {   // Blackman-Nuttal - http://en.wikipedia.org/wiki/Window_function
                return 0.35819 - 0.4891775 * System.Math.Cos(a) + 0.1365995 * System.Math.Cos(2 * a) - 0.0106411 * System.Math.Cos(3 * a);
            }
            else if (window == NUTTAL)
            {   // Nuttal - http://en.wikipedia.org/wiki/Window_function
                return 0.355768 - 0.487396 * System.Math.Cos(a) + 0.144232 * System.Math.Cos(2 * a) - 0.012604 * System.Math.Cos(3 * a);
            }
            else if (window == TEST)
            {   // Test
                return 0.5 - 0.5 * System.Math.Cos(System.Math.PI / n * (1 + 2 * i));
            }

            return 1.0; // RECTANGULAR
        }
     
      
       

        public EnvelopeF(EnvelopeSpecification Env_Spec, Double SamplingFrequency) : base(Env_Spec, SamplingFrequency)
        {
        }

        public override Boolean Create()
        {
            N = Spec.Order;
            nF = Spec.GetFreqBase();
            DelDataIndex = 0;

            Double samplingRate = 250.0;
            
            Double f = nF;
            Int32 flen = N;

            Double w;
            Double sum;

            /*********** LOW-PASS FILTER **************/

            Int32 M;

            // M is the centre tap, so for odd N the sinc is symmetric: N = 5 gives offsets -2..2,
            // while N = 4 gives -2..1.
            M = flen / 2;

            m_fir = new Double[N];
            H = new Double[N];

            // Converts the cutoff to radians per sample at a fixed rate of 250: f = 10 gives w =
            // 2π·10/250 ≈ 0.251.
            w = (2.0 * Math.PI) * f / samplingRate;  // Cutoff frequency translated in radianes
            sum = 0;
            byte win = TEST;

            for (Int32 cc = 0; cc < flen; cc++)
            {
                int t;
                t = cc - M;

                // At t = 0 the tap is w, the limit of sin(wt)/t, which avoids dividing by zero.
                m_fir[cc] = (t == 0 ? w : System.Math.Sin(w * t) / t) * getWindow(cc, flen, win);
                sum += m_fir[cc];
            }

            // Normalize amplitude
            for (Int32 ii = 0; ii < flen; ii++)
            {
                // Makes the taps sum to 1, so a constant input passes at unit gain once N samples
                // are buffered.
                m_fir[ii] /= sum;
                H[ii] = m_fir [ii];
            }

            /*********************************************/

            return true;
        }

        public override void Destroy()
        {
          
        }

        public override Int32 GetCount()
        {
            return DelDataIndex;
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
                    // The sample at ring position DelDataIndex - N + i gets weight H[i]; negative
                    // positions, which occur before N samples exist, are left out and act as zero.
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
