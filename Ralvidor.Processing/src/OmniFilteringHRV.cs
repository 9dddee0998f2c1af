/*
 * Prepares ECG data for R-peak detection: a two-width boxcar FIR filter built from the sampling
 * rate, replacement of high-amplitude artifact samples with a robust average, and sample counts
 * derived from millisecond constants. CreateAllFilters builds the RPeakDetectParameters and the
 * coefficients and hands them to the inherited CreateFIR, so it runs before any filtering. The
 * coefficient array is static and shared by all instances.
 */
using System;

using Ralvidor.CommonData;
using Ralvidor.Ipp;
using Ralvidor.Win32API;

namespace Ralvidor.Processing
{
    internal class OmniFilteringHRV : OmniFilteringFIR
    {
        public const int outsCount = 200;
        public const double AscendFactor = 2.0;
        public const double DeviationFactor = 1.0;

        public RPeakDetectParameters RDetect { get; private set; }

        /// <summary>
        /// Absolute amplitude above which TransferData treats a sample as an artifact; it also caps
        /// the rejection threshold.
        /// </summary>
        public double ArtifactEdge = 3000;

        public OmniFilteringHRV() : base() { }

        /// <summary>
        /// Builds RPeakDetectParameters and the kernel from ConstructFIRFilter for the same rate,
        /// then creates the native filter from that kernel.
        /// </summary>
        public override bool CreateAllFilters(
            int SamplingFrequency, Ralvidor.CommonData.FirSpecification Fir_Spec = null)
        {
            ErrorCode = OmniFilteringError.OK;

            RDetect = new RPeakDetectParameters(SamplingFrequency);

            this.Fir_Spec = ConstructFIRFilter(SamplingFrequency);

            return CreateFIR(this.Fir_Spec);
        }

        const int MAXFILTERWIDTH = 512;
        const int NEGATIVEWIDTH_ECG = 32;
        const int POSITIVEWIDTH_ECG = 8;

        /// <summary>
        /// Static, so every instance shares one coefficient array; the FirSpecification from
        /// ConstructFIRFilter refers to this same array, and each call rewrites its first
        /// 2*negWidth+1 entries.
        /// </summary>
        static int ecgFilterWidth;
        static float[] ecgFilterCoef = new float[MAXFILTERWIDTH];

        /// <summary>
        /// Copies the samples to doubles, then overwrites a 20-sample window around each sample
        /// whose magnitude exceeds ArtifactEdge with the average of the non-artifact samples.
        /// </summary>
        public double[] TransferData(float[] sourceData, double Deviation)
        {
            double[] ddd = new double[sourceData.Length];

            for (int i = 0; i < sourceData.Length; i++)
            {
                ddd[i] = sourceData[i];
            }

            double avgDev = CalcAverage(ddd, 0, sourceData.Length, Deviation);

            int rejectPreAreaWidth = 10;

            for (int i = 0; i < ddd.Length; i++)
            {
                if (Math.Abs(ddd[i]) > ArtifactEdge)
                {
                    for (int j = i - rejectPreAreaWidth; j < i + rejectPreAreaWidth; j++)
                    {
                        if (j >= 0 && j < ddd.Length)
                        {
                            ddd[j] = avgDev;
                        }
                    }
                    // Together with the loop's own i++, the scan resumes just past the replaced
                    // window. Example: a spike at 50 sets samples 40..59, and scanning continues
                    // at 60.
                    i += rejectPreAreaWidth - 1;
                }
            }

            return ddd;
        }

        /// <summary>
        /// Eight times the given deviation, capped at ArtifactEdge; a non-positive deviation also
        /// falls back to ArtifactEdge. Example: 100 gives 800, while 500 gives 3000 rather than
        /// 4000.
        /// </summary>
        private double GetRejectDeviation(double dev)
        {
            double objdev = dev * 8;

            if (objdev <= 0 || objdev > ArtifactEdge)
            {
                objdev = ArtifactEdge;
            }

            return objdev;
        }

        /// <summary>
        /// Mean of the samples in [start, final) whose magnitude is below the rejection threshold;
        /// returns 0 when none qualify.
        /// </summary>
        public double CalcAverage(double[] data, int start, int final, double lastdev)
        {
            double avg = 0;
            double dev = GetRejectDeviation(lastdev);
            int count = 0;

            for (int i = start; i < final; i++)
            {
                double data_i = data[i];

                if (Math.Abs(data_i) < dev)
                {
                    avg += data_i;
                    count++;
                }
            }

            if (count > 0)
            {
                avg /= count;

                return avg;
            }

            return 0;
        }

        /// <summary>
        /// The literals equal AscendFactor and DeviationFactor, so the slope must exceed half the
        /// deviation.
        /// </summary>
        public bool SufficientAscend(double Deviation, double Ascend)
        {
            return Ascend * 2.0 > Deviation * 1.0;
        }

            private static int GetSampleFromTime(long _time, int _samplingRate)
            {
                // Converts milliseconds to samples with Win32 MulDiv, which uses a 64-bit
                // intermediate and rounds. Example: 32 ms at 250 Hz gives 8.
                return Win32.MulDiv((Int32)_time, _samplingRate, 1000);
            }

            /// <summary>
            /// Builds a zero-sum kernel. All 2*negWidth+1 taps get −1/(2*negWidth+1), and the
            /// central 2*posWidth+1 taps also get +1/(2*posWidth+1): a short moving average minus a
            /// long one. Example at 1000 Hz: posWidth 8 and negWidth 32 give 65 taps of −1/65, with
            /// the middle 17 raised by 1/17.
            /// </summary>
            private static FirSpecification ConstructFIRFilter(int SamplingFrequency)
            {
                int posWidth = GetSampleFromTime(POSITIVEWIDTH_ECG, SamplingFrequency);
                int negWidth = GetSampleFromTime(NEGATIVEWIDTH_ECG, SamplingFrequency);

                float sum1 = (2 * posWidth + 1);
                float sum2 = (2 * negWidth + 1);
                float sum = sum1 * sum2;
                sum1 = sum1 / sum;
                sum2 = sum2 / sum;

                int i, j, k;

                j = negWidth; k = negWidth;
                // Writes outward from the centre in both directions; the centre is written twice
                // with the same value.
                for (i = 0; i <= negWidth; i++)
                {
                    ecgFilterCoef[j] = -sum1;
                    ecgFilterCoef[k] = -sum1;
                    j++; k--;
                }
                // The centre takes its positive share here; the next loop adds it to offsets
                // ±1..posWidth.
                ecgFilterCoef[negWidth] += sum2;

                j = negWidth; k = negWidth;
                for (i = 1; i <= posWidth; i++)
                {
                    j++; k--;
                    ecgFilterCoef[j] += sum2;
                    ecgFilterCoef[k] += sum2;
                }

                // Fits the 512-entry array only while 2*negWidth+1 ≤ 512, which holds for rates
                // just under 8 kHz.
                ecgFilterWidth = 2 * negWidth + 1;
                

                return new FirSpecification
                {
                    LowPass = 0,
                    HighPass = 0,
                    Order = ecgFilterWidth,
                    Coef = ecgFilterCoef,
                };
            }
    }

    /// <summary>
    /// Class of parameters of R-peak detector
    /// </summary>
    public class RPeakDetectParameters
    {
        /// <summary>
        /// Threshold, in normalized R-R interval changes, for detection of vibrations and ectopic intervals
        /// </summary>
        public const double DeviationDetectLevel = 1.9;
        
        /// <summary>
        /// Threshold, in normalized R-R interval changes, for rejection of artifact R peaks
        /// </summary>
        public const double DeviationRejectLevel = 8;

        /// <summary>
        /// Percent of R-R interval changes used for estimation vibrations and ectopic intervals
        /// </summary>
        public const double DeviationPercent = 98;

        /// <summary>
        /// Length of buffer for storing of normalized differences between R-R intervals, in ms
        /// </summary>
        private const double DeviationBufferLength_ms = 150;
        /// <summary>
        /// Averaging length of R-R interval changes, in ms
        /// </summary>
        private const double DeviationAveragingLength_ms = 120;
        
        /// <summary>
        /// Buffer length for storing state of ECG slope in R-peak detection
        /// </summary>
        public const double AscendBufferLength_ms = 120;
        
        /// <summary>
        /// Averaging ECG slope length in R-peak detection
        /// </summary>
        public const double AscendAveragingLength_ms = 60;
        
        /// <summary>
        /// Threshold for R peak detection
        /// </summary>
        public const double AscendDetectFactor = 2;

        /// <summary>
        /// Start of buffer fill with ECG for R-peak detection
        /// </summary>
        public const double FilteredDataDelay_ms = 200;

        /// <summary>
        /// Each length converts its millisecond constant to samples, truncating. Example at 250 Hz:
        /// DeviationBufferLength is (int)37.5 = 37 and FilteredDataDelay is 50.
        /// </summary>
        public int DeviationBufferLength
        {
            get { return (int)(DeviationBufferLength_ms * SamplingFrequency / 1000); }
        }

        public int DeviationAveragingLength
        {
            get { return (int)(DeviationAveragingLength_ms * SamplingFrequency / 1000); }
        }

        public int AscendBufferLength
        {
            get { return (int)(AscendBufferLength_ms * SamplingFrequency / 1000); }
        }

        public int AscendAveragingLength
        {
            get { return (int)(AscendAveragingLength_ms * SamplingFrequency / 1000); }
        }
        
        public int FilteredDataDelay
        {
            get { return (int)(FilteredDataDelay_ms * SamplingFrequency / 1000); }
        }

        private double SamplingFrequency = 0;

        public RPeakDetectParameters(int SamplingFrequency)
        {
            this.SamplingFrequency = SamplingFrequency;
        }
    }
}
