// Stands in for the outside EEG programs the plug-ins start (eeg.exe, WINEEG.exe, EEGStudio.exe): records its command line.
using System;
using System.IO;

namespace ProgramStandIn
{
    /// <summary>
    /// Copied under the program's name, it appends the arguments of each start, one a line and a
    /// blank line after them, to a ".commandline" file beside itself, then exits.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string exe = typeof(Program).Assembly.Location;
            File.AppendAllText(Path.ChangeExtension(exe, ".commandline"), string.Join(Environment.NewLine, args) + Environment.NewLine + Environment.NewLine);
        }
    }
}
