using System;
using System.Diagnostics;
using System.IO;

namespace Ralvidor.Converters.Export.Services
{
    /// <summary>
    /// Starts an outside tool (the LORETA converters) with its arguments.
    /// </summary>
    static class ProccessService
    {
        /// <summary>
        /// False when the program is missing, does not start or, waited for, ends with a non-zero code.
        /// </summary>
        public static bool Start(string FileName, bool ShowWindow, bool WaitForExit, string[] Arguments)
        {
            if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName))
                return false;
            ProcessStartInfo info = new ProcessStartInfo(FileName, string.Join(" ", Arguments ?? new string[0]));
            info.UseShellExecute = false;
            info.CreateNoWindow = !ShowWindow;
            info.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(FileName));
            try
            {
                using (Process process = Process.Start(info))
                {
                    if (process == null)
                        return false;
                    if (!WaitForExit)
                        return true;
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
