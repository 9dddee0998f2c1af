using System;

namespace Ralvidor.CommonData
{
    /// <summary>Orders grid rows by a property's value: electrodes by their UID's number.</summary>
    public class UIDOrderer<T> : UniversalOrdererBase<T>
    {
        protected override int CompareValues(object X, object Y)
        {
            return Convert.ToInt64(X).CompareTo(Convert.ToInt64(Y));
        }
    }
}
