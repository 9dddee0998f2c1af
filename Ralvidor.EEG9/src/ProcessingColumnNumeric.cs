/*
 * Data holders for a numeric column: an array of value-and-state pairs, plus units, colour,
 * measure identity, stored extremes, averages with paired bool flags, and an optional expression.
 */
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Drawing;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Pairs one value with an integer state code kept alongside it.
    /// </summary>
    public struct NumericValue
    {
        public double Value;
        public int State;

        public NumericValue(double Value, int State)
        {
            this.Value = Value;
            this.State = State;
        }
    }

    public class ProcessingColumnNumeric : ProcessingColumnBase
    {
        public NumericValue[] Data;
        public MeasureUnits Units;
        public ColorStorage Color;

        public MeasureID MsrID;

        public double LocalColumnMax;
        public double LocalMasterColumnMax;
        public double LocalColumnEnabled_Max;

        public double LocalColumnMin;
        public double LocalMasterColumnMin;
        public double LocalColumnEnabled_Min;

        public double LocalColumnEnabledAverage;
        public bool LocalColumnEnabledAverage_Valid;

        public double LocalColumnAverage;
        public bool LocalColumnAverage_Valid;

        public Expression Expr;
        public bool ExpressionMode;
    }
}
