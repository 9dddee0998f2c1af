/*
 * Handler for incoming data packets, contravariant in the packet type it accepts.
 */
namespace MediaLibraryContracts
{
    public delegate void DataRecieveHandler<in T>(object sender, T args)
        where T : IDataPacket;
}
