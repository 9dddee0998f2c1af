/*
 * Holds one cut of sample values in a buffer of DepthResolution doubles, together with the
 * sampling settings it was made with and running minimum and maximum trackers. Callers fill Values
 * and pass indices to CheckAsLocalMin and CheckAsLocalMax to record extremes. DataLayer reads
 * Values and clamps its own length to this buffer.
 */
using System;
using Ralvidor.CommonData;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
        public class DataCut
        {
            public double LocalValueMin = 0, LocalValueMax = 0;
            public bool Local_NegativePresent = false;
            public double ZeroValue = 0;
            public DataValueProcessingMode DataValueProcMode;
            internal double[] Values;

            #region Fields

            // Индексы в буфере Values.
            public int LocalValueMinIndex = -1, LocalValueMaxIndex = -1;
            public int EndPointIndex = -1;
            public int FractionIndex = -1;
            public double DataDensityFactor = 1;

            internal double SamplingFrequency = 0;
            internal int DepthResolution = 0;
            /// <summary>
            /// Updates only on a strictly smaller value, so ties keep the earlier index. Because
            /// LocalValueMin starts at 0, it changes only for negative samples, and
            /// LocalValueMinIndex stays -1 if none occur.
            /// </summary>
            public void CheckAsLocalMin(int Index)
            {
                if (this.Values[Index] < LocalValueMin)
                {
                    LocalValueMin = this.Values[Index];
                    LocalValueMinIndex = Index;
                }
            }
            /// <summary>
            /// Mirrors CheckAsLocalMin: LocalValueMax starts at 0, so only positive samples
            /// register.
            /// </summary>
            public void CheckAsLocalMax(int Index)
            {
                if (this.Values[Index] > LocalValueMax)
                {
                    LocalValueMax = this.Values[Index];
                    LocalValueMaxIndex = Index;
                }
            }
            #endregion

            public override string ToString()
            {
                return " res="+DepthResolution.ToString() + " ep:" + this.EndPointIndex.ToString() + " frac" + FractionIndex.ToString();
            }

            public DataCut(int DepthResolution, double DataDensityFactor, double SamplingFrequency, DataValueProcessingMode DataValueProcMode)
            {
                this.DepthResolution = DepthResolution;
                this.DataDensityFactor = DataDensityFactor;
                this.SamplingFrequency = SamplingFrequency;
                this.DataValueProcMode = DataValueProcMode;
                Values = new double[this.DepthResolution];
            }
    }
}
