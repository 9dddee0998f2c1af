using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace Ralvidor.Hardware.LowLevel
{
    /// <summary>
    /// What the system information tells of a library beside the program.
    /// </summary>
    public static class LibraryFileExtentions
    {
        /// <summary>
        /// The MD5 hash of the library file (Item1; empty when the file is missing) and its
        /// description (Item2; the file name when it has none).
        /// </summary>
        public static Tuple<string, string> GetLocalizedDeviceDescriptionWithHash(this string FileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (!File.Exists(path))
            {
                return Tuple.Create("", FileName);
            }
            string hash;
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(path))
            {
                hash = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLowerInvariant();
            }
            string description = FileVersionInfo.GetVersionInfo(path).FileDescription;
            return Tuple.Create(hash, string.IsNullOrEmpty(description) ? FileName : description);
        }
    }
}
