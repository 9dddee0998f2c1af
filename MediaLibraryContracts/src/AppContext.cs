namespace MediaLibraryContracts
{
    /// <summary>
    /// An application (metadata) stream.
    /// </summary>
    public class AppContext : MediaContext
    {
        public AppContext() : base(MediaSourceType.Application)
        {
        }
    }
}
