/*
 * Publishes data packets through one event, covariant in the packet type.
 */
namespace MediaLibraryContracts
{
    public interface IDataSource<out TData>
        where TData : IDataPacket
    {
        event DataRecieveHandler<TData> DataReceived;
    }
}
