using System;
using System.Globalization;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Small shared helpers: paths, files, clamping and hex conversions.
    /// </summary>
    public static partial class CommonProc
    {
        /// <summary>
        /// The folder with its separator at the end, its '\' separators the system's own, as the
        /// system's file lists name the folder's files.
        /// </summary>
        public static string IncludeSeparator(this string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            char last = path[path.Length - 1];
            if (last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar) return path;
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>Folder part of a path; with ExcludeSeparator the trailing separator is dropped.</summary>
        public static string ExtractPath(this string path, bool ExcludeSeparator = false)
        {
            if (string.IsNullOrEmpty(path)) return path;
            string dir = Path.GetDirectoryName(path.Replace('\\', Path.DirectorySeparatorChar));
            if (dir == null) return path;
            return ExcludeSeparator ? dir : IncludeSeparator(dir);
        }

        /// <summary>A command-line parameter in double quotes (kept as it is when already quoted).</summary>
        public static string IncludeQuotes(this string value)
        {
            if (value == null) value = "";
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') return value;
            return "\"" + value + "\"";
        }

        /// <summary>True when the signal processing library (Ralvidor.Ipp) can be loaded.</summary>
        public static bool CheckIPP()
        {
            try
            {
                return Assembly.Load("Ralvidor.Ipp") != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when every managed library in the program's folder loads into the process; files that
        /// are not assemblies (native libraries) are passed over.
        /// </summary>
        public static bool CheckProcessDLL(string path)
        {
            if (!Directory.Exists(path)) return false;
            foreach (string file in Directory.GetFiles(path, "*.dll"))
            {
                AssemblyName name;
                try
                {
                    name = AssemblyName.GetAssemblyName(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return false;
                }
                try
                {
                    Assembly.Load(name);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>True when the folder exists (after creating it if Create is set).</summary>
        public static bool CheckPath(this string path, bool Create)
        {
            if (string.IsNullOrEmpty(path)) return false;
            try
            {
                if (!Directory.Exists(path) && Create) Directory.CreateDirectory(path);
                return Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Deletes a file, retrying until TimeoutMs has passed; Silent swallows the last failure.</summary>
        public static bool RemoveFile(this string FileName, int TimeoutMs, bool Silent)
        {
            DateTime end = DateTime.Now.AddMilliseconds(TimeoutMs);
            while (true)
            {
                try
                {
                    if (File.Exists(FileName)) File.Delete(FileName);
                    return true;
                }
                catch (Exception)
                {
                    if (DateTime.Now >= end)
                    {
                        if (Silent) return false;
                        throw;
                    }
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>Deletes a file, retrying for a second; unless ignoreerrors, the last failure is thrown.</summary>
        public static bool RemoveFile(string FileName, bool ignoreerrors = true)
        {
            return RemoveFile(FileName, 1000, ignoreerrors);
        }

        /// <summary>Deletes a folder with all it holds, retrying until TimeoutMs has passed; Silent swallows the last failure.</summary>
        public static bool RemoveFolderWithContents(string FolderName, int TimeoutMs, bool Silent)
        {
            DateTime end = DateTime.Now.AddMilliseconds(TimeoutMs);
            while (true)
            {
                try
                {
                    if (Directory.Exists(FolderName)) Directory.Delete(FolderName, true);
                    return true;
                }
                catch (Exception)
                {
                    if (DateTime.Now >= end)
                    {
                        if (Silent) return false;
                        throw;
                    }
                    Thread.Sleep(50);
                }
            }
        }

        public static byte[] GetMd5AsBinary(string FileName)
        {
            try
            {
                using (var md5 = MD5.Create())
                using (var stream = File.OpenRead(FileName))
                    return md5.ComputeHash(stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The full name (folder included) of a file not yet present in the folder: Prefix, a
        /// unique part, Extention. Nothing is created. Callers pass a flag that changes nothing.
        /// </summary>
        public static string GenerateTemporaryFileName(string path, string Prefix, string Extention, bool Flag)
        {
            string dir = IncludeSeparator(path ?? "");
            string name;
            do
            {
                name = dir + Prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + Extention;
            }
            while (File.Exists(name));
            return name;
        }

        public static string GenerateTemporaryFileName(string path, string Extention, bool Flag)
        {
            return GenerateTemporaryFileName(path, "", Extention, Flag);
        }

        public static void Ensure<T>(ref T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0) value = min;
            if (value.CompareTo(max) > 0) value = max;
        }

        public static int FloorDown(this double value)
        {
            return (int)Math.Floor(value);
        }

        public static bool AlmostEqual(double a, double b, double epsilon)
        {
            return Math.Abs(a - b) <= epsilon;
        }

        public static string DWORDToStr(uint value, uint Base)
        {
            return Base == 16 ? value.ToString("X8") : value.ToString(CultureInfo.InvariantCulture);
        }

        public static uint StrToDWORD(string value, uint Base)
        {
            uint result;
            if (string.IsNullOrEmpty(value)) return 0;
            if (Base == 16)
                return uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result) ? result : 0;
            return uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
