// Stands in for the outside EEG programs the plug-ins start (eeg.exe, WINEEG.exe, EEGStudio.exe): records its command line and the patient file it gets.
using System;
using System.IO;
using System.Linq;

namespace ProgramStandIn
{
    /// <summary>
    /// Copied under the program's name, it appends the arguments of each start, one a line and a
    /// blank line after them, to a ".commandline" file beside itself, keeps a copy of the patient
    /// file it is handed (PatData.dat beside it, or the file of -pat=) as ".received.&lt;name&gt;",
    /// then exits.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string exe = typeof(Program).Assembly.Location;
            string dir = Path.GetDirectoryName(exe);
            File.AppendAllText(Path.ChangeExtension(exe, ".commandline"), string.Join(Environment.NewLine, args) + Environment.NewLine + Environment.NewLine);
            var files = args.Where(a => a.StartsWith("-pat=")).Select(a => a.Substring(5)).Concat(new[] { Path.Combine(dir, "PatData.dat") });
            foreach (string file in files.Where(File.Exists))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileNameWithoutExtension(exe) + ".received." + Path.GetFileName(file)), true);
            }
        }
    }
}
