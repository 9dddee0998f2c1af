/*
 * Fans discovery calls out to a set of providers fixed at construction: chosen by flags, a single
 * ONVIF provider by default, or an injected collection. Open, Close and Abort forward to each
 * provider in order. GetVideoTransmitters passes the same wait and result limit to every provider
 * rather than splitting them, and concatenates what they return.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Discovery;

namespace MediaLibrary
{
    using System.ComponentModel.Composition;
    using NLog;
    using MediaLibraryContracts;
    using System;


    public class DiscoveryService : IDiscoveryService, IMediaFactoryItem
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private readonly IEnumerable<IDiscoveryProvider> Providers;

        /// <summary>
        /// The flags are tested independently, so a value carrying both ONVIF and DirectShow builds
        /// both providers, with ONVIF first.
        /// </summary>
        public DiscoveryService(DiscoveryInfo.Type DiscoveryType)
        {
            List<IDiscoveryProvider> types = new List<IDiscoveryProvider>();
            if (DiscoveryType.HasFlag(DiscoveryInfo.Type.ONVIF))
            {
                types.Add(new OnvifDiscoveryProvider());
            }
            if (DiscoveryType.HasFlag(DiscoveryInfo.Type.DirectShow))
            {
                types.Add(new DShowDiscoveryProvider());
            }
            Providers = types;
        }

        public DiscoveryService()
        {
            Providers = new IDiscoveryProvider[]
            {
                new OnvifDiscoveryProvider(),
            };
        }

        /// <summary>
        /// The collection reference is stored as given. A null here makes Open, Close and Abort
        /// skip their loops.
        /// </summary>
        public DiscoveryService(IEnumerable<IDiscoveryProvider> Providers)
        {
            this.Providers = Providers;
        }
        #region Interfaces
        #region IDiscoveryService

        public void Open()
        {
            logger.Trace("Open()");
            if (Providers != null)
            {
                foreach (var provider in Providers)
                    provider.Open();
            }
        }

        public void Close()
        {
            logger.Trace("Close()");
            if (Providers != null)
            {
                foreach (var provider in Providers)
                    provider.Close();
            }
        }

        public IEnumerable<DiscoveryInfo> GetVideoTransmitters(int waitSeconds, int maxResults)
        {
            logger.Trace("GetVideoTransmitters()");

            List<DiscoveryInfo> result = new List<DiscoveryInfo>();
            
            // Results are appended in provider order, and a provider returning null contributes
            // nothing.
            foreach (var provider in Providers)
            {
                var found = provider.FindVideoTransmitters(waitSeconds, maxResults);
                if (found != null)
                    result.AddRange(found);
            }

            return result;
        }

        public void Abort()
        {
            logger.Trace("Abort()");
            if (Providers != null)
            {
                foreach (var provider in Providers)
                    provider.Abort();
            }
        }
        #endregion
        #endregion
    }
}
