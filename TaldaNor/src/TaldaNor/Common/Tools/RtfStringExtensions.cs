using System.Text;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Text written into an RTF document.
    /// </summary>
    public static class RtfStringExtensions {
        /// <summary>
        /// Escapes the RTF control characters, writes letters outside ASCII as \uN? and line breaks
        /// as \par; null gives an empty string.
        /// </summary>
        public static string GetRTFString(this string text) {
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }
            StringBuilder rtf = new StringBuilder();
            foreach (char c in text.Replace("\r\n", "\n")) {
                if (c == '\\' || c == '{' || c == '}') {
                    rtf.Append('\\').Append(c);
                }
                else if (c == '\n') {
                    rtf.Append("\\par ");
                }
                else if (c > 127) {
                    rtf.Append("\\u").Append((int)(short)c).Append('?');
                }
                else {
                    rtf.Append(c);
                }
            }
            return rtf.ToString();
        }
    }
}
