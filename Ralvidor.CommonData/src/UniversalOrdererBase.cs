using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Sorts a grid's rows by the value of one of their properties; the derived orderers say how two
    /// values compare. Equal values keep their order.
    /// </summary>
    public abstract class UniversalOrdererBase<T>
    {
        public ListSortDirection Direction { get; set; }

        /// <summary>Less than 0, 0 or more than 0 as X comes before, with or after Y.</summary>
        protected abstract int CompareValues(object X, object Y);

        /// <summary>
        /// The rows of List ordered by SortProperty (the shown Property's value where no other is
        /// named), ascending or descending.
        /// </summary>
        public List<T> Sort(IList<T> List, PropertyDescriptor Property, PropertyDescriptor SortProperty, ListSortDirection Direction)
        {
            this.Direction = Direction;
            PropertyDescriptor key = SortProperty ?? Property;
            int sign = Direction == ListSortDirection.Descending ? -1 : 1;
            var rows = new List<KeyValuePair<int, object>>();
            for (int i = 0; i < List.Count; i++)
            {
                rows.Add(new KeyValuePair<int, object>(i, key.GetValue(List[i])));
            }
            rows.Sort((a, b) =>
            {
                int c = CompareNullable(a.Value, b.Value) * sign;
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            return rows.Select(r => List[r.Key]).ToList();
        }

        int CompareNullable(object X, object Y)
        {
            if (X == null || Y == null)
                return (X == null ? 0 : 1) - (Y == null ? 0 : 1);
            return CompareValues(X, Y);
        }
    }
}
