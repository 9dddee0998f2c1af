using System;

namespace Ralvidor.CommonData
{
    /// <summary>Settings of a trend that cuts the signal into portions of fixed length.</summary>
    [Serializable]
    public class TrendShredderCalculationParameters : TrendCalculationParameters
    {
        public int ShredderPortionMilliseconds = 1000;

        public TrendShredderCalculationParameters()
        {
        }

        public TrendShredderCalculationParameters(TrendKind Kind) : base(Kind)
        {
        }

        public override void Validate()
        {
            base.Validate();
            if (ShredderPortionMilliseconds <= 0) ShredderPortionMilliseconds = 1000;
        }
    }
}
