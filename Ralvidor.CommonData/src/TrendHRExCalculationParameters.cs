/*
 * Extends the shredder settings with three values, inheriting the 1000 ms default portion length
 * and the Validate step that resets a non-positive length to 1000.
 */
using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of the heart rate (variability) trend.</summary>
    [Serializable]
    public class TrendHRExCalculationParameters : TrendShredderCalculationParameters
    {
        public int PrecisionIndex;
        public double ArtifactEdgeValue;
        public double DetectFactor;

        public TrendHRExCalculationParameters()
        {
        }

        public TrendHRExCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }
    }
}
