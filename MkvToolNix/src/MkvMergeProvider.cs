/*
 * Remuxes a Matroska file with mkvmerge.exe into a temporary file and then moves the result onto a
 * target path. GetProcessInfo chooses the source, the target and a GUID-named temp file in the
 * target's folder and stores the latter two in fields. ProcessOutputData turns each progress line
 * into a percentage, and GetProcessResult, which depends on those fields, swaps the temp file into
 * place after a zero exit code and cleans up. GetProcessInfo must therefore run before
 * GetProcessResult on the same instance.
 */
using MediaLibraryContracts;
using NLog;
using System;
using System.Diagnostics;
using System.IO;

namespace MkvToolNix
{
    public class MkvMergeProvider : IMediaProcessProvider<MkvMergeResult>
    {
        public const string MkvMergeExe = "mkvmerge.exe";
        public MkvMergeResult ProcessResult
        {
            private set;
            get;
        }
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public MkvMergeProvider()
        {
            execFullName = System.IO.Path.Combine(Directory.GetCurrentDirectory(), MkvMergeExe);
        }

        public MkvMergeProvider(string path)
        {
            if (string.IsNullOrEmpty(path))
                path = Directory.GetCurrentDirectory();
            execFullName = Path.Combine(path, MkvMergeExe);
        }

        /// <summary>
        /// Set by GetProcessInfo and read by GetProcessResult; both are empty until GetProcessInfo
        /// has run.
        /// </summary>
        string targetFileFullName = string.Empty;
        string tmpFileFullName = string.Empty;
        string execFullName = string.Empty;

        public System.Diagnostics.ProcessStartInfo GetProcessInfo(string[] args)
        {
            if (args == null)
                throw new ArgumentNullException("args");
            
            string sourceFilename = string.Empty;
            string targetFielname = string.Empty;
            string destinationFile = string.Empty;
            string tmpFilename = string.Empty;
            
            // args[0] is the source and the optional args[1] the target; any further entries are
            // ignored.
            if (args.Length > 1)
            {
                sourceFilename = args[0];
                targetFielname = args[1];
            }
            else if (args.Length >= 1)
            {
                sourceFilename = args[0];
            }
            else
            {
                throw new ArgumentException("args.Length == 0");
            }

            // With no target, the output replaces the source file itself.
            if (string.IsNullOrEmpty(targetFielname))
            {
                destinationFile = Path.GetDirectoryName(sourceFilename);
                this.targetFileFullName = sourceFilename;
            }
            else
            {
                destinationFile = Path.GetDirectoryName(targetFielname);
                this.targetFileFullName = targetFielname;
                var targetFilename = Path.GetFileName(targetFielname);
            }

            // A fresh GUID keeps the temp name from colliding with other files in the destination
            // folder.
            tmpFilename = string.Format("{0}.tmp", Guid.NewGuid());
           
            tmpFileFullName = Path.Combine(destinationFile, tmpFilename);
            var mkvmergeArgs = string.Format("\"{0}\" -o \"{1}\"", sourceFilename, tmpFileFullName);
            return new ProcessStartInfo
            {
                FileName = execFullName,
                Arguments = mkvmergeArgs,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
        }

        /// <summary>
        /// Logs every non-empty line and returns a percentage from 0 to 100, or -1 for lines that
        /// are not valid progress.
        /// </summary>
        public int ProcessOutputData(string Data)
        {
            var result = -1;
            if (string.IsNullOrEmpty(Data))
                return result;
            logger.Debug(Data);
            if (Data.StartsWith(Command.Progress, StringComparison.CurrentCultureIgnoreCase))
            {
                // Skips the prefix and one more character, so "Progress: 42%" leaves " 42%", which
                // the trim turns into "42".
                var progressData = Data.Substring(Command.Progress.Length + 1, Data.Length - Command.Progress.Length - 1);
                progressData = progressData.Trim(' ', '%');
                int value = int.MinValue;
                if (int.TryParse(progressData, out value) && (value >= 0 && value <= 100))
                {
                    result = value;
                }
            }
            return result;
        }

        /// <summary>
        /// The file name in the result is the target on success, empty if the move failed, and the
        /// unchanged target name when the exit code is nonzero.
        /// </summary>
        public MkvMergeResult GetProcessResult(int ExitCode = 0, string Output = null)
        {
            var tagetFilename = targetFileFullName;
            if (ExitCode == 0)
            {
                try
                {
                    // File.Replace is needed for an existing target because File.Move will not
                    // overwrite one.
                    if (File.Exists(targetFileFullName))
                        File.Replace(tmpFileFullName, targetFileFullName, null);
                    else
                        File.Move(tmpFileFullName, targetFileFullName);
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    tagetFilename = string.Empty;
                }
            }
            // Runs for every exit code, removing a partial temp file after a failure; after a
            // successful move the temp path no longer exists.
            try
            {
                File.Delete(tmpFileFullName);
            }
            catch (Exception ex)
            {
                logger.Warn(ex);
            }
            return new MkvMergeResult(ExitCode, tagetFilename, Output);
        }

        class Command
        {
            public const string Progress = "Progress";
        }
    }
}
