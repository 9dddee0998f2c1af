namespace MediaLibraryContracts
{
    /// <summary>
    /// Exit code and collected output of an external media tool's run.
    /// </summary>
    public class MediaProcessResult
    {
        public MediaProcessResult(int exitCode, string output)
        {
            ExitCode = exitCode;
            Output = output;
        }

        public int ExitCode { get; private set; }
        public string Output { get; private set; }
    }
}
