using System;

namespace Ralvidor.CommonData
{
    /// <summary>Orders grid rows by a property's value: whole numbers, enums (a UID by its number) and colours (by their ARGB value).</summary>
    public class IntOrderer<T> : UniversalOrdererBase<T>
    {
        protected override int CompareValues(object X, object Y)
        {
            return Convert.ToInt64(X is System.Drawing.Color cx ? cx.ToArgb() : X).CompareTo(Convert.ToInt64(Y is System.Drawing.Color cy ? cy.ToArgb() : Y));
        }
    }
}
