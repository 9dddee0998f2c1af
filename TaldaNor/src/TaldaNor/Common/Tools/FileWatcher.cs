using System.IO;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Tells whether a file is there and whether another program holds it.
    /// </summary>
    public static class FileWatcher {
        /// <summary>
        /// NotFound when missing, Locked when it cannot be opened for exclusive use, else Close.
        /// </summary>
        public static FileState GetFileState(string fileName) {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) {
                return FileState.NotFound;
            }
            try {
                using (File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) {
                    return FileState.Close;
                }
            }
            catch (IOException) {
                return FileState.Locked;
            }
            catch (System.UnauthorizedAccessException) {
                return FileState.Locked;
            }
        }
    }
}
