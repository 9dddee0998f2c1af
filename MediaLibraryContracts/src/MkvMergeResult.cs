namespace MediaLibraryContracts
{
    /// <summary>
    /// FileName is the merged file, or empty when it could not be put in place.
    /// </summary>
    public class MkvMergeResult : MediaProcessResult
    {
        public MkvMergeResult(int exitCode, string fileName, string output) : base(exitCode, output)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
