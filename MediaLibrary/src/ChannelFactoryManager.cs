/*
 * Caches one opened WCF ChannelFactory per contract type and hands out channels from it, under a
 * lock shared by all instances. Dispose closes every cached factory, aborts any whose Close
 * throws, and then empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.ServiceModel;
using MediaLibraryContracts;
using System.Security.Cryptography;

namespace MediaLibrary
{
    public class ChannelFactoryManager : IDisposable
    {

        /// <summary>
        /// Static, so every instance shares this cache, and Dispose on any instance closes the
        /// factories the others use.
        /// </summary>
        static Dictionary<Type, ChannelFactory> factories = new Dictionary<Type, ChannelFactory>();
        static readonly object lockSync = new object();

        public T CreateChannel<T>(System.ServiceModel.Channels.Binding binding, Uri uri) where T : class
        {
            lock (lockSync)
            {
                ChannelFactory maybeFactory = null;
                // Keyed by contract type only: a later call for the same T reuses the first
                // factory's binding and address and ignores the arguments passed.
                if (!factories.TryGetValue(typeof(T), out maybeFactory))
                {

                    maybeFactory = new ChannelFactory<T>(binding, new EndpointAddress(uri));
                    maybeFactory.Open();
                    factories.Add(typeof(T), maybeFactory);
                }

                return (maybeFactory as ChannelFactory<T>).CreateChannel();
            }
        }


        public void Dispose()
        {
            lock (lockSync)
            {
                foreach (Type t in factories.Keys)
                {
                    ChannelFactory factory = factories[t];
                    try
                    {
                        factory.Close();
                    }
                    catch (Exception)
                    {
                        factory.Abort();
                    }
                }

                factories.Clear();
            }
        }
    }
}
