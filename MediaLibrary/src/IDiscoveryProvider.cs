/*
 * Describes a discovery client that is opened, queried for video transmitters with a wait in
 * seconds and a result cap, and then closed or aborted.
 */
using MediaLibrary.Common;
using MediaLibraryContracts;
using System.Collections.Generic;
using System.ServiceModel.Discovery;

namespace MediaLibrary
{
    public interface IDiscoveryProvider
    {
        void Open();
        IEnumerable<DiscoveryInfo> FindVideoTransmitters(int waitSeconds, int maxResults);
        void Abort();
        void Close();
    }
}
