namespace MediaLibraryContracts
{
    /// <summary>
    /// CriticalError is the last critical warning code the validator reported, 0 for none.
    /// </summary>
    public class MkValidationResult : MediaProcessResult
    {
        public MkValidationResult(int exitCode, int criticalError, string output) : base(exitCode, output)
        {
            CriticalError = criticalError;
        }

        public int CriticalError { get; private set; }
    }
}
