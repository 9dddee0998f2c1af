namespace MediaLibraryContracts
{
    /// <summary>
    /// Marks the items that IMediaFactory.Create hands out.
    /// </summary>
    public interface IMediaFactoryItem
    {
    }
}
