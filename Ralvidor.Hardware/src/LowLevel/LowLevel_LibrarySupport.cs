using Ralvidor.Essentials;

namespace Ralvidor.Hardware.LowLevel
{
    /// <summary>
    /// Settings and version of the low-level device library the drivers talk through; the
    /// program sets its modes from the system settings at start.
    /// </summary>
    public static class LowLevel_LibrarySupport
    {
        /// <summary>Override of the Smart AIR M-bit mode (0: the device's own).</summary>
        public static int SmartAIRMbitMode;

        /// <summary>The drivers log their packet counters.</summary>
        public static bool CounterDebugMode;

        /// <summary>
        /// The last error the low-level library holds for device instance LL_ID of that protocol
        /// class. No native low-level library is loaded here, so no instance holds one.
        /// </summary>
        public static LowLevelErrorCode GetErrorCode(ProtocolClassID ProtocolClass, int LL_ID)
        {
            return LowLevelErrorCode.None;
        }

        public static string GetVersion()
        {
            return typeof(LowLevel_LibrarySupport).Assembly.GetName().Version.ToString();
        }
    }
}
