/*
 * Holds a `UnionArray` buffer that is resized when a caller needs a different length. `ToString`
 * prints identity hashes and the lengths of the buffer's typed views.
 */
using System.Text;
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor {
    public class UnionDataBox {
        public UnionArray union;
        public UnionDataBox() {
            union = new UnionArray();
        }
        /// <summary>
        /// Returns true when the buffer was (re)sized because it was missing or had a different
        /// length. It returns false when the existing buffer already fits, for example a request
        /// for 256 on a 256-long buffer.
        /// </summary>
        public bool CheckLength(int TargetLength) {
            if (union.data_byte == null || (union.data_byte.Length != TargetLength)) {
                union.SetLength(TargetLength);
                return true;
            }
            return false;
        }
        public override string ToString() {
            StringBuilder stb = new StringBuilder();
            stb.Append(" DATABOX HASH " + this.GetHashCode().ToString("X8"));
            // Printing each view's hash lets two dumps show whether the same arrays are still in
            // use or were replaced.
            if (union.data_byte != null) {
                stb.Append("\n union HASH " + union.GetHashCode().ToString("X8"));
                stb.Append("\n B=" + union.data_byte.GetHashCode().ToString("X8") + " LEN: " + union.data_byte.Length.ToString());
                stb.Append("\n S=" + union.data_short.GetHashCode().ToString("X8") + " LEN: " + union.data_short.Length.ToString());
                stb.Append("\n I=" + union.data_int.GetHashCode().ToString("X8") + " LEN: " + union.data_int.Length.ToString());
                stb.Append("\n F=" + union.data_float.GetHashCode().ToString("X8") + " LEN: " + union.data_float.Length.ToString());
            } else {
                stb.Append(" union HASH " + union.GetHashCode().ToString("X8") + " DATA BYTE IS NULL");
            }
            return stb.ToString();
        }
    }
}
