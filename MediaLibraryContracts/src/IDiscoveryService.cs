/*
 * Discovery service that is opened and closed, and can be aborted. A search for video transmitters
 * is bounded by a wait time in seconds and a maximum result count.
 */
using System.Collections.Generic;

namespace MediaLibraryContracts
{
    public interface IDiscoveryService : IMediaFactoryItem
    {
        void Open();
        void Close();
        IEnumerable<DiscoveryInfo> GetVideoTransmitters(int waitSeconds, int maxResults);
        void Abort();
    }
}
