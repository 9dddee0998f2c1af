/*
 * Sends application debug messages to the System.Diagnostics.Trace listeners through one shared
 * instance.
 */
using System.Diagnostics;

namespace Ralvidor.CommonData
{
    /// <summary>The application's debug trace.</summary>
    public class AppTrace
    {
        public static readonly AppTrace Instance = new AppTrace();

        public void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
