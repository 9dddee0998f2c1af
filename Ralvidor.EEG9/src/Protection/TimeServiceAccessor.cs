/*
 * Fetches encrypted current time from a remote service over plain HTTP through a WCF channel,
 * using one asynchronous call per attempt. AccessToService remembers the last address and whether
 * the last attempt succeeded. After a failure, further calls to that same address return null at
 * once until Reset, while a different address is still tried. SimpleAccessToService builds a fresh
 * binding, factory and channel per attempt and waits for either the reply or the network-lost
 * signal raised from NetworkAvailabilityChanged. It then tears everything down.
 */
using System;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace Ralvidor.EEG9.Protection
{
    internal sealed class TimeServiceAccessor
    {
        /// <summary>
        /// Only the failure flag is cleared. last_access_address is kept, but with access enabled
        /// it no longer blocks.
        /// </summary>
        public void Reset()
        {
            AccessEnable = true;
        }

        bool AccessEnable = true;
        String last_access_address = "";

        /// <summary>
        /// Запрашивает у службы зашифрованное текущее время.
        /// После неудачного обращения повторные запросы к тому же адресу не выполняются до вызова <see cref="Reset"/>
        /// </summary>
        /// <param name="address">адрес ресурса службы</param>
        /// <param name="value_to_service">значение, передаваемое службе</param>
        /// <returns>зашифрованное текущее время</returns>

        public Byte[] AccessToService(string address, uint value_to_service)
        {
            // Example: a failure on A sets AccessEnable false, so the next call with A returns
            // null without contacting the service. A call with B is still attempted, and if it
            // succeeds it re-enables A too.
            if (!AccessEnable && address == last_access_address)
            {
                return null;
            }
            Byte[] answer;
            AccessEnable = SimpleAccessToService(address, value_to_service, out answer);
            // The address is recorded whether or not the call succeeded, so the block applies to
            // the address that failed most recently.
            last_access_address = address;
            return AccessEnable ? answer : null;
        }

        /// <summary>
        /// The network handler signals this when connectivity is lost, and as an AutoResetEvent it
        /// releases one wait and then resets. A signal that no wait consumed stays set and ends the
        /// next attempt's wait at once.
        /// </summary>
        AutoResetEvent NetworNotAvailable = new AutoResetEvent(false);

        /// <summary>
        /// Выполняет одно обращение к службе за зашифрованным временем
        /// </summary>
        /// <param name="address">адрес ресурса службы</param>
        /// <param name="value_to_service">значение, передаваемое службе</param>
        /// <param name="service_answer">ответ службы</param>
        /// <returns>true, если ответ получен</returns>
        private bool SimpleAccessToService(string address, uint value_to_service, out Byte[] service_answer)
        {
            service_answer = null;
            ChannelFactory<ITrialSupportService> channelFactory= null;
            ITrialSupportService proxy = null;
            try
            {
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
                binding.CloseTimeout = TimeSpan.FromSeconds(15);
                binding.OpenTimeout = TimeSpan.FromSeconds(15);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(15);
                binding.SendTimeout = TimeSpan.FromSeconds(15);
                binding.UseDefaultWebProxy = true;
                binding.AllowCookies = false;
                binding.TransferMode = TransferMode.Buffered;
                BindingElementCollection bindingElements = binding.CreateBindingElements();
                HttpTransportBindingElement httpElement = bindingElements.Find<HttpTransportBindingElement>();
                httpElement.KeepAliveEnabled = false;

                // Subscribing before the call lets a network loss during the wait wake it. The
                // finally block removes this subscription with an equal delegate for the same
                // method.
                NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
                channelFactory = new ChannelFactory<ITrialSupportService>(binding, new EndpointAddress(address));

                proxy = channelFactory.CreateChannel();
                proxy.Open();
                IAsyncResult ar = proxy.BeginGetEncryptedTime(value_to_service, null, null);
                if (!ar.CompletedSynchronously)
                {
                    // WaitAny has no timeout of its own; the thread blocks until the reply
                    // completes or the network-lost event fires.
                    WaitHandle.WaitAny(new WaitHandle[2] { ar.AsyncWaitHandle, NetworNotAvailable });
                }
                // After a network-loss wake the call is usually still pending, so the channel and
                // factory are aborted rather than closed. If EndGetEncryptedTime throws, the outer
                // catch returns false.
                if (ar.IsCompleted)
                {
                    service_answer = proxy.EndGetEncryptedTime(ar);
                    return true;
                }
                try
                {
                    proxy.Abort();
                }
                catch (Exception) { }
                // Nulling these stops the finally block from attempting a graceful Close on
                // objects already aborted.
                proxy = null;
                try
                {
                    channelFactory.Abort();
                }
                catch (Exception) { }
                channelFactory = null;
                return false;
            }
            catch (Exception) { return false; }
            finally
            {
                NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
                try
                {
                    // On success or exception the channel and factory are closed with a 5-second
                    // limit each. Close errors are ignored, so they never change the result.
                    if (proxy != null)
                    {
                        proxy.Close(TimeSpan.FromSeconds(5));
                    }
                }
                catch (Exception) { }
                try
                {
                    if (channelFactory != null)
                    {
                        channelFactory.Close(TimeSpan.FromSeconds(5));
                    }
                }
                catch (Exception) { }
            }
        }


        void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // Only a change to unavailable signals; regaining connectivity does nothing.
            if (!e.IsAvailable)
            {
                NetworNotAvailable.Set();
            }
        }

        /// <summary>
        /// Удаленный интерфейс службы, возвращающей зашифрованное текущее время
        /// </summary>
        [ServiceContract]
        private interface ITrialSupportService : IRequestChannel, IChannel, ICommunicationObject
        {
            //Получает зашифрованное время с серверныой службы
            [OperationContract]
            byte[] GetEncryptedTime(uint value);

            //Получает зашифрованное время с серверныой службы
            [OperationContract(AsyncPattern = true)]
            IAsyncResult BeginGetEncryptedTime(uint value, AsyncCallback cb, object async_state);
            /// <summary>
            /// This pairs with BeginGetEncryptedTime under the asynchronous pattern and returns the
            /// service's encrypted bytes.
            /// </summary>
            byte[] EndGetEncryptedTime(IAsyncResult r);
        }
    }
}
