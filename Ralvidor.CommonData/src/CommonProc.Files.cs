using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Threading;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        public enum FileSystemCode
        {
            Unknown = 0,
            FAT = 1,
            FAT32 = 2,
            NTFS = 3,
            Other = 4,
        }

        private static readonly Random random = new Random();

        /// <summary>Throws an <see cref="EncodedException"/> with the code.</summary>
        public static void RaiseEncodedException(uint Code, string Message = null, Exception Inner = null)
        {
            throw new EncodedException(Code, Message, Inner);
        }

        /// <summary>A random number from 0 to Max - 1.</summary>
        public static int GetRandom(int Max)
        {
            lock (random) return random.Next(Max);
        }

        /// <summary>Rounds up to the next whole number.</summary>
        public static int CeilUp(double value)
        {
            return (int)Math.Ceiling(value);
        }

        public static string LongToStr(long value, int Base)
        {
            return Convert.ToString(value, Base).ToUpperInvariant();
        }

        /// <summary>0 for a null, empty or malformed string.</summary>
        public static long StrToLong(string value, int Base)
        {
            try { return string.IsNullOrEmpty(value) ? 0 : Convert.ToInt64(value, Base); }
            catch (FormatException) { return 0; }
            catch (OverflowException) { return 0; }
        }

        /// <summary>The text without the characters XML cannot hold.</summary>
        public static string ValidateString(string value)
        {
            if (value == null) return null;
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
                if (c == '\t' || c == '\n' || c == '\r' || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD))
                    sb.Append(c);
            return sb.ToString();
        }

        /// <summary>The text with every letter and digit replaced by '*'.</summary>
        public static string GetMaskedString(string value)
        {
            if (value == null) return null;
            var sb = new StringBuilder(value);
            for (int i = 0; i < sb.Length; i++)
                if (char.IsLetterOrDigit(sb[i])) sb[i] = '*';
            return sb.ToString();
        }

        /// <summary>The text cut to Length characters, with "..." when it was longer.</summary>
        public static string GetSpletString(string value, int Length)
        {
            if (value == null || value.Length <= Length) return value;
            return Length > 3 ? value.Substring(0, Length - 3) + "..." : value.Substring(0, Length);
        }

        public static CompareListDimentionsResult CompareListDimentions(IList a, IList b)
        {
            if (a == null && b == null) return CompareListDimentionsResult.BothNull;
            if (a == null) return b.Count == 0 ? CompareListDimentionsResult.BothEmpty : CompareListDimentionsResult.FirstNullSecondNotEmpty;
            if (b == null) return a.Count == 0 ? CompareListDimentionsResult.BothEmpty : CompareListDimentionsResult.FirstNotEmptySecondNull;
            return a.Count == b.Count ? CompareListDimentionsResult.SameSize : CompareListDimentionsResult.BothNotNullButSizeDifferent;
        }

        public static string ExtractFileName(string path, bool WithExtention)
        {
            return WithExtention ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>The path without a trailing separator.</summary>
        public static string ExcludeSeparator(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            return path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, '\\');
        }

        /// <summary>
        /// Copies a part of the source package (or, with no source package, the file of that name)
        /// to the destination package under the destination name (replacing a part there), or,
        /// with no destination package, to the file of that name. False when the source is
        /// missing or cannot be copied.
        /// </summary>
        public static bool CopyFile(Package SourcePackage, string SourceName, Package DestinationPackage, string DestinationName)
        {
            return CopyFile(SourcePackage, SourceName, DestinationPackage, DestinationName, null, 0, false);
        }

        /// <summary>
        /// As the four-argument form, copying BlockSize bytes at a time (80 KB when 0) and
        /// calling CallBack after each block: a false answer stops the copy and returns false.
        /// </summary>
        public static bool CopyFile(Package SourcePackage, string SourceName, Package DestinationPackage, string DestinationName,
            Func<bool> CallBack, long BlockSize, bool Async)
        {
            try
            {
                PackagePart sourcePart = null;
                if (SourcePackage != null)
                {
                    var uri = PackUriHelper.CreatePartUri(new Uri(SourceName.Replace('\\', '/'), UriKind.Relative));
                    if (!SourcePackage.PartExists(uri)) return false;
                    sourcePart = SourcePackage.GetPart(uri);
                }
                else if (!File.Exists(SourceName)) return false;
                using (var source = sourcePart != null ? sourcePart.GetStream(FileMode.Open, FileAccess.Read) : File.OpenRead(SourceName))
                {
                    Stream target;
                    if (DestinationPackage == null)
                    {
                        target = File.Create(DestinationName);
                    }
                    else
                    {
                        var targetUri = PackUriHelper.CreatePartUri(new Uri(DestinationName.Replace('\\', '/'), UriKind.Relative));
                        if (DestinationPackage.PartExists(targetUri)) DestinationPackage.DeletePart(targetUri);
                        var targetPart = DestinationPackage.CreatePart(targetUri,
                            sourcePart != null ? sourcePart.ContentType : System.Net.Mime.MediaTypeNames.Application.Octet,
                            sourcePart != null ? sourcePart.CompressionOption : CompressionOption.Normal);
                        target = targetPart.GetStream(FileMode.Create, FileAccess.Write);
                    }
                    using (target)
                    {
                        byte[] buffer = new byte[BlockSize > 0 ? BlockSize : 81920];
                        int read;
                        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            target.Write(buffer, 0, read);
                            if (CallBack != null && !CallBack()) return false;
                        }
                    }
                    return true;
                }
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        /// <summary>Moves a file, retrying until TimeoutMs has passed; false when it could not be moved.</summary>
        public static bool MoveFile(string SourceFileName, string DestinationFileName, int TimeoutMs, bool Async)
        {
            DateTime stop = DateTime.Now.AddMilliseconds(TimeoutMs);
            while (true)
            {
                try
                {
                    if (File.Exists(DestinationFileName)) File.Delete(DestinationFileName);
                    File.Move(SourceFileName, DestinationFileName);
                    return true;
                }
                catch (IOException)
                {
                    if (DateTime.Now >= stop) return false;
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>Moves a file, retrying for a second; unless ignoreerrors, a failure throws.</summary>
        public static bool MoveFile(string SourceFileName, string DestinationFileName, bool ignoreerrors)
        {
            bool moved = MoveFile(SourceFileName, DestinationFileName, 1000, false);
            if (!moved && !ignoreerrors)
            {
                throw new IOException("Cannot move " + SourceFileName + " to " + DestinationFileName);
            }
            return moved;
        }

        /// <summary>True when the error is "disk full" (ERROR_DISK_FULL or ERROR_HANDLE_DISK_FULL).</summary>
        public static bool IsDiskFullException(Exception ex)
        {
            int code = ex == null ? 0 : ex.HResult & 0xffff;
            return ex is IOException && (code == 0x70 || code == 0x27);
        }

        public static FileSystemCode GetFileSystem(string Root)
        {
            try
            {
                string format = new DriveInfo(Root).DriveFormat.ToUpperInvariant();
                switch (format)
                {
                    case "NTFS": return FileSystemCode.NTFS;
                    case "FAT": return FileSystemCode.FAT;
                    case "FAT32": return FileSystemCode.FAT32;
                    default: return FileSystemCode.Other;
                }
            }
            catch (Exception)
            {
                return FileSystemCode.Unknown;
            }
        }

        /// <summary>
        /// Parses a date in the format, invariantly; a '?' in the format stands for any one
        /// separator ("dd?MM?yyyy" reads 01.02.1980 and 01/02/1980 alike). MinValue when the text
        /// does not fit.
        /// </summary>
        public static DateTime ParseDateTimeInvariant(string value, string Format)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(Format)) return DateTime.MinValue;
            var format = new StringBuilder();
            for (int i = 0; i < Format.Length; i++)
            {
                if (Format[i] != '?') format.Append(Format[i]);
                else if (i < value.Length && !char.IsLetterOrDigit(value[i])) format.Append('\\').Append(value[i]);
                else return DateTime.MinValue;
            }
            DateTime result;
            return DateTime.TryParseExact(value, format.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
                ? result : DateTime.MinValue;
        }

        /// <summary>The date of one value with the time of day of the other, seconds kept only if asked.</summary>
        public static DateTime MergeDateTime(DateTime Date, DateTime Time, bool SecondsEnabled)
        {
            return Date.Date.Add(new TimeSpan(Time.Hour, Time.Minute, SecondsEnabled ? Time.Second : 0));
        }

        /// <summary>Stopwatch ticks in milliseconds, scaled by the speed factor.</summary>
        public static long StopWatchTicksToMilliseconds(long StopWatchTicks, double SpeedFactor)
        {
            return (long)(StopWatchTicks * 1000.0 * SpeedFactor / System.Diagnostics.Stopwatch.Frequency);
        }
    }
}
