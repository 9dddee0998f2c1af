/*
 * Runs mkvalidator.exe in quiet mode on one file and scans its output lines for a few warning
 * codes. GetProcessInfo builds the start info, the caller feeds each output line to
 * ProcessOutputData, and GetProcessResult packs the exit code, any recorded critical warning and
 * the output into an MkValidationResult. The warning code is kept in instance state between these
 * calls, so one instance should serve one validation run.
 */
using MediaLibraryContracts;
using NLog;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MkvToolNix
{
    public class MkValidatorProvider : IMediaProcessProvider<MkValidationResult>
    {
        public const string MkValidatorExe = "mkvalidator.exe";
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public MkValidationResult ProcessResult
        {
            private set;
            get;
        }

        /// <summary>
        /// Holds the last warning code that matched the switch below; stays 0 if none was seen and
        /// is not cleared between runs.
        /// </summary>
        private int CriticalError;
        public MkValidatorProvider()
        {
            ExecFullName = Path.Combine(Directory.GetCurrentDirectory(), MkValidatorExe);
        }

        /// <summary>
        /// A null or empty path falls back to the current working directory, as the parameterless
        /// constructor does.
        /// </summary>
        public MkValidatorProvider(string path)
        {
            if (string.IsNullOrEmpty(path))
                path = Directory.GetCurrentDirectory();
            this.ExecFullName = Path.Combine(path, MkValidatorExe);
        }

        string ExecFullName = string.Empty;
        /// <summary>
        /// Only args[0] is used, passed quoted after --quiet; an empty array fails on the index
        /// rather than with an ArgumentException.
        /// </summary>
        public ProcessStartInfo GetProcessInfo(string[] args)
        {
            if (args == null)
                throw new ArgumentNullException("args");
            var fileName = args[0];
            var commandArgument = string.Format("--quiet \"{0}\"", fileName);
            return new ProcessStartInfo
            {
                FileName = ExecFullName,
                Arguments = commandArgument,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
        }

        /// <summary>
        /// Always returns -1, so callers get no progress from this tool; the only effect is the
        /// update of CriticalError.
        /// </summary>
        public int ProcessOutputData(string Data)
        {
            var result = -1;
            if (string.IsNullOrEmpty(Data))
                return result;
            if (Data.StartsWith(Command.Error, StringComparison.CurrentCultureIgnoreCase))
            {
                int value = int.MinValue;
                var subStr = Data.Substring("ERR".Length, 3);
                int.TryParse(subStr, System.Globalization.NumberStyles.HexNumber, null, out value);
            }
            else if (Data.StartsWith(Command.Warning, StringComparison.CurrentCultureIgnoreCase))
            {
                int value = int.MinValue;
                // The three characters after the prefix are read as hexadecimal, so "WRN801" gives
                // 0x801 = 2049; a line needs at least three characters after "WRN".
                var subStr = Data.Substring("WRN".Length, 3);
                if (int.TryParse(subStr, System.Globalization.NumberStyles.HexNumber, null, out value))
                {
                    // Only these three decimal values are recorded; every other warning is
                    // ignored.
                    switch (value)
                    {
                        case 194:
                        case 2049:
                        case 2048:
                            CriticalError = value;
                            break;
                        default: break;
                    }
                }
            }
            return result;
        }

        public MkValidationResult GetProcessResult(int ExitCode, string Output)
        {
            return new MkValidationResult(ExitCode, CriticalError, Output);
        }

        class Command
        {
            public const string Error = "ERR";
            public const string Warning = "WRN";
        }
    }
}
