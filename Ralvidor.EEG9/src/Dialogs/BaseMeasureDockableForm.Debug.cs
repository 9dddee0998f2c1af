namespace Ralvidor.EEG9.Dialogs
{
    using NLog;

    internal partial class BaseMeasureDockableForm
    {
        private static readonly Logger debugLogger = LogManager.GetCurrentClassLogger();

        /// <summary>Writes a formatted trace line of the window's steps to the debug log.</summary>
        private void DebugFormat(string Format, params object[] Args)
        {
            debugLogger.Debug(Format, Args);
        }
    }
}
