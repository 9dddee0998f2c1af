namespace MediaLibraryContracts
{
    /// <summary>
    /// Marks a packet that an IDataSource raises.
    /// </summary>
    public interface IDataPacket
    {
    }
}
