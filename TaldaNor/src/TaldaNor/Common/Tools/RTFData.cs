using System.IO;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Writes RTF documents received from other programs.
    /// </summary>
    public static class RTFData {
        /// <summary>
        /// Replaces the file with the data; false when the file cannot be written.
        /// </summary>
        public static bool TryToWriteRtfFile(string fileName, Stream data) {
            try {
                using (Stream file = File.Create(fileName)) {
                    data.CopyTo(file);
                }
                return true;
            }
            catch (IOException) {
                return false;
            }
            catch (System.UnauthorizedAccessException) {
                return false;
            }
        }
    }
}
