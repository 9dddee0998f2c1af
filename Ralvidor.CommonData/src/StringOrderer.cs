using System;

namespace Ralvidor.CommonData
{
    /// <summary>Orders grid rows by a property's value: texts, case ignored, in the current culture.</summary>
    public class StringOrderer<T> : UniversalOrdererBase<T>
    {
        protected override int CompareValues(object X, object Y)
        {
            return string.Compare(X.ToString(), Y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
