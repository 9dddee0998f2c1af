namespace MediaLibraryContracts
{
    /// <summary>
    /// One recorded file and the global times, in milliseconds, of its first and last frames.
    /// </summary>
    public class FileSegment
    {
        public string FileName { get; set; }
        public long FirstTimestamp { get; set; }
        public long LastTimestamp { get; set; }
        /// <summary>
        /// A MediaErrorCode value when writing the file failed, else 0.
        /// </summary>
        public int ErrorCode { get; set; }

        public FileSegment Clone()
        {
            return (FileSegment)MemberwiseClone();
        }
    }
}
