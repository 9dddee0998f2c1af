using System;

namespace Ralvidor.CommonData
{
    /// <summary>Orders grid rows by a property's value: real numbers.</summary>
    public class DoubleOrderer<T> : UniversalOrdererBase<T>
    {
        protected override int CompareValues(object X, object Y)
        {
            return Convert.ToDouble(X).CompareTo(Convert.ToDouble(Y));
        }
    }
}
