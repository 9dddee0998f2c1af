using System;

namespace Ralvidor.CommonData
{
    /// <summary>Orders grid rows by a property's value: decimal numbers.</summary>
    public class DecimalOrderer<T> : UniversalOrdererBase<T>
    {
        protected override int CompareValues(object X, object Y)
        {
            return Convert.ToDecimal(X).CompareTo(Convert.ToDecimal(Y));
        }
    }
}
