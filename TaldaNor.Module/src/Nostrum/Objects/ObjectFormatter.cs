using System;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Xpo;

namespace Nostrum.Objects {
    /// <summary>
    /// Fills a pattern such as "{Number:000000}" or "{ClassFullName}.{RegDate:yyyy}" with the
    /// values of an object's members, a format after the colon.
    /// </summary>
    public static class ObjectFormatter {
        static readonly Regex entry = new Regex(@"\{(?<path>[^{}:]+)(:(?<format>[^{}]*))?\}");

        /// <summary>
        /// With RemoveDelimeterWhenEntryIsEmpty, an empty entry takes the delimiter text before it
        /// (or, for the first entry, after it) with it.
        /// </summary>
        public static string Format(string pattern, object obj, EmptyEntriesMode mode) {
            if (string.IsNullOrEmpty(pattern)) {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            int last = 0;
            bool dropNextDelimiter = false;
            foreach (Match m in entry.Matches(pattern)) {
                string delimiter = pattern.Substring(last, m.Index - last);
                object value = ObjectValue.Get(obj, m.Groups["path"].Value);
                string text = value == null ? string.Empty
                    : m.Groups["format"].Success ? string.Format("{0:" + m.Groups["format"].Value + "}", value) : value.ToString();
                bool empty = string.IsNullOrEmpty(text) && mode == EmptyEntriesMode.RemoveDelimeterWhenEntryIsEmpty;
                if (!empty && !dropNextDelimiter) {
                    sb.Append(delimiter);
                }
                else if (!empty && sb.Length > 0) {
                    sb.Append(delimiter);
                }
                dropNextDelimiter = empty && sb.Length == 0;
                sb.Append(text);
                last = m.Index + m.Length;
            }
            if (!dropNextDelimiter) {
                sb.Append(pattern.Substring(last));
            }
            return sb.ToString();
        }
    }
}
