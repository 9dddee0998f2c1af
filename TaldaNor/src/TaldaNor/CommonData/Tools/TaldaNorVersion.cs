using System.Reflection;

namespace TaldaNor.CommonData.Tools {
    /// <summary>
    /// The version of the running program, as shown in the about box.
    /// </summary>
    public static class TaldaNorVersion {
        public static string GetVersionString() {
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(TaldaNorVersion).Assembly;
            return "TaldaNor " + program.GetName().Version;
        }
    }
}
