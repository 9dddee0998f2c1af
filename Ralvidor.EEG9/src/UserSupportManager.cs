/*
 * Creates and caches a WCF ChannelFactory for IUserSupportService over BasicHttpBinding. The
 * address comes from configuration or from the constructor argument. The Factory getter replaces
 * the cached factory when it is missing, faulted, closing or closed, and Dispose aborts it and
 * clears the cache.
 */
using System;
using System.ServiceModel;

namespace Ralvidor.EEG9
{
    // References
    // http://blogs.msdn.com/b/steveo/archive/2008/06/25/how-to-consume-a-wcf-service-again-without-using-svcutil.aspx
    // http://stackoverflow.com/questions/1645409/calling-wcf-with-channelfactory-throws-an-exception-for-net-4-0

    class UserSupportManager
    {
        /// <summary>
        /// Both constructors overwrite this initializer, so the value written here never reaches a
        /// factory.
        /// </summary>
        public readonly string address = "http://localhost:56753/UserSupportService.svc";

        ChannelFactory<IUserSupportService> factory;

        public UserSupportManager()
        {
            address = Config.Data.SysPar.SupportServiceHost;
        }
        public UserSupportManager(string addr)
        {
            address = addr;

        }

        /// <summary>
        /// After a call leaves the factory Faulted, for example, the next get aborts it, ignoring
        /// any exception from Abort, and builds a new one from address. A factory in the Created or
        /// Opened state is returned as it is.
        /// </summary>
        internal ChannelFactory<IUserSupportService> Factory
        {
            get
            {

                // this is actually because the non-SOAP-faulted exceptions might trash the
                // factory's channel. So we test whether the factory is capable of producing a channel. 
                // if it is not return a new instance before returning the factory.
                var tmpFactory = factory;
                if (tmpFactory != null)
                {
                    if (tmpFactory.State == CommunicationState.Faulted ||
                        tmpFactory.State == CommunicationState.Closing ||
                        tmpFactory.State == CommunicationState.Closed)
                    {
                        try { tmpFactory.Abort(); }
                        catch (Exception) { }
                        finally { tmpFactory = null; }
                    }
                }

                if (tmpFactory == null)
                {
                    factory = CreateDefaultFactory(address);
                }
                return factory;
            }
        }

        /// <summary>
        /// Abort ends the factory immediately without waiting for open channels. The Factory getter
        /// then builds a new factory on its next use.
        /// </summary>
        internal void Dispose()
        {
            if (factory != null)
            {
                factory.Abort();
                factory = null;
            }
        }

        public static ChannelFactory<IUserSupportService> CreateDefaultFactory(string address)
        {
            // Security mode None sends messages over plain HTTP without transport or message
            // security. The close timeout is 3 s, and the open, send and receive timeouts are 10 s
            // each.
            BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.None)
            {
                CloseTimeout = TimeSpan.FromSeconds(3.0),
                OpenTimeout = TimeSpan.FromSeconds(10.0),
                ReceiveTimeout = TimeSpan.FromSeconds(10.0),
                SendTimeout = TimeSpan.FromSeconds(10.0),
            };


            // The factory is returned unopened; WCF opens it when the first channel is created.
            var ifactory = new ChannelFactory<IUserSupportService>(httpBinding,
                                                                           new EndpointAddress(address));

            return ifactory;
        }

    }



}
