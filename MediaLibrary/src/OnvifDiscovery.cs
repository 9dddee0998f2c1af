/*
 * Finds ONVIF network video transmitters with WS-Discovery (April 2005) over UDP and can also
 * query a known device address directly over SOAP 1.2. Open creates the shared DiscoveryClient and
 * must come before FindVideoTransmitters. That method starts an asynchronous find and blocks on
 * syncEvent until FindCompleted stores its result, or until Close releases it. It then filters and
 * de-duplicates the responses and yields one entry per IPv4 listen URI. An endpoint behavior
 * rewrites every outgoing probe to drop the MaxResults and Duration elements.
 */
using MediaLibraryContracts.deviceio;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Discovery;
using System.ServiceModel.Dispatcher;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace MediaLibrary
{
	public class OnvifDiscoveryProvider : IDiscoveryProvider
    {
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ONVIF zone
        /// </summary>
        readonly System.Xml.XmlQualifiedName deviceXmlName = new XmlQualifiedName("Device", "http://www.onvif.org/ver10/device/wsdl");
        /// <summary>
        /// Used both as the contract type the probe asks for and as the filter applied to the
        /// responses.
        /// </summary>
        readonly System.Xml.XmlQualifiedName nvtXmlName = new XmlQualifiedName("NetworkVideoTransmitter", "http://www.onvif.org/ver10/network/wsdl");
        /// <summary>
        /// Created by Open and nulled by Close; FindVideoTransmitters uses it without a null check.
        /// </summary>
        DiscoveryClient discoveryClient = null;
        /// <summary>
        /// FindProgressChanged appends every announced endpoint; only Open recreates the list, so
        /// it grows across searches until the next Open.
        /// </summary>
        List<EndpointDiscoveryMetadata> discoveredPoints = null;
        /// <summary>
        /// Passes the completion from the event thread to the blocked FindVideoTransmitters, which
        /// clears it after reading.
        /// </summary>
        FindCompletedEventArgs findResult = null;
        /// <summary>
        /// Starts unsignalled. FindCompleted sets it once per search, so each blocking search waits
        /// for exactly one completion. Close also sets it so a waiting search is released.
        /// </summary>
        AutoResetEvent syncEvent = new AutoResetEvent(false);
        private object locker = new Object();


        /// <summary>
        /// Reset discards a signal left by an earlier completion or Close, so the next search does
        /// not return before its own completion.
        /// </summary>
        public void Open()
        {
            logger.Trace("Open()");
            syncEvent.Reset();

            // The behavior is added before the client is built so that every probe this client
            // sends goes through the message inspector.
            var discoveryEndpoint = new UdpDiscoveryEndpoint(DiscoveryVersion.WSDiscoveryApril2005);
            discoveryEndpoint.Behaviors.Add(new RemoveWSTCExtensionBehavior());

            discoveryClient = new DiscoveryClient(discoveryEndpoint);

            discoveryClient.FindProgressChanged += discoveryClient_FindProgressChanged;
            discoveryClient.FindCompleted += discoveryClient_FindCompleted;

            discoveredPoints = new List<EndpointDiscoveryMetadata>();
        }

        /// <summary>
        /// Setting the event after closing wakes a search blocked in WaitOne; with no stored
        /// completion, that search returns an empty list.
        /// </summary>
        public void Close()
        {
            logger.Trace("Close()");
            if (discoveryClient != null)
            {
                discoveryClient.FindProgressChanged -= discoveryClient_FindProgressChanged;
                discoveryClient.FindCompleted -= discoveryClient_FindCompleted;
                discoveryClient.Close();

                discoveryClient = null;
                syncEvent.Set();
            }
        }


        /// <summary>
        /// Passes the same user state that FindAsync used. A cancelled completion is treated by
        /// FindVideoTransmitters as no result.
        /// </summary>
        public void Abort()
        {
            logger.Trace("Abort()");
            if (discoveryClient != null)
            {
                discoveryClient.CancelAsync(this);
            }
        }

        /// <summary>
        /// waitSeconds and maxResults become the probe's Duration and MaxResults, and the calling
        /// thread blocks until the search ends.
        /// </summary>
        public IEnumerable<MediaLibraryContracts.DiscoveryInfo> FindVideoTransmitters(int waitSeconds, int maxResults)
        {
            logger.Trace("FindVideoTransmitters()");
            List<MediaLibraryContracts.OnvifDiscoveryInfo> result = new List<MediaLibraryContracts.OnvifDiscoveryInfo>();

            // NetworkVideoTransmitter
            {
                FindCriteria criteria = new FindCriteria()
                { Duration = TimeSpan.FromSeconds(waitSeconds), MaxResults = maxResults };
                criteria.ContractTypeNames.Add(nvtXmlName);


                discoveryClient.FindAsync(criteria, this);

                // No timeout: only FindCompleted or Close sets the event, and the auto-reset
                // consumes the signal for this one search.
                syncEvent.WaitOne();

            }

            IEnumerable<EndpointDiscoveryMetadata> findResponse = null;
            if (findResult != null)
            {
                FindResponse onvifResponse = null;
                // A cancelled or failed search leaves findResponse null, so an empty list is
                // returned.
                if (!findResult.Cancelled && findResult.Error == null)
                {
                    onvifResponse = findResult.Result;
                }
                else
                {
                    onvifResponse = null;
                }
                if (onvifResponse != null && onvifResponse.Endpoints != null)
                {
                    findResponse = onvifResponse.Endpoints;
                }

                if (findResponse != null)
                {
                    logger.Debug("(findResponse != null && findResponse.Endpoints != null)");

                    // Keeps responses that advertise the transmitter type, then groups them by
                    // endpoint address and takes the first of each group. Example: three
                    // responses, two sharing one address, become two devices.
                    var uniqueDevices = findResponse.Where(p => p.ContractTypeNames.Contains(nvtXmlName)).
                        GroupBy(p => p.Address). //Reference for unique entries
                        Select(group => group.First());

                    foreach (EndpointDiscoveryMetadata discoveredDevice in uniqueDevices)
                    {
                        // Each scope lookup yields the last path segment of the matching scope, or
                        // an empty string if the device sent none.
                        string AName = discoveredDevice.FindScopeById("Name");
                        string AHardware = discoveredDevice.FindScopeById("Hardware");//"onvif://www.onvif.org/hardware/IPCam"
                        string ALocation = discoveredDevice.FindScopeById("Location"); // onvif://www.onvif.org/Location / country / _Russia
                        string AReference = discoveredDevice.Address.Uri.AbsolutePath;
                        // One entry per IPv4 listen URI: a device listening on two IPv4 addresses
                        // gives two entries, and one with only IPv6 addresses gives none.
                        foreach (Uri uri in discoveredDevice.ListenUris.Where(u => u.HostNameType == UriHostNameType.IPv4))
                        {
                            MediaLibraryContracts.OnvifDiscoveryInfo discoveryInfo = new MediaLibraryContracts.OnvifDiscoveryInfo(AName, uri, AReference, AHardware, ALocation);
                            logger.Debug("discoveryInfo " + discoveryInfo.ToString());
                            result.Add(discoveryInfo);
                        }
                    }
                }

                // Cleared so a later search cannot reuse this outcome.
                findResult = null;
            }
            return result;
        }

        /// <summary>
        /// Runs on each endpoint found during the search, before completion.
        /// </summary>
        void discoveryClient_FindProgressChanged(object sender, FindProgressChangedEventArgs e)
        {
            logger.Debug("FindProgressChanged " + e.ProgressPercentage.ToString() + " " + e.MessageSequence?.ToString() + " " + e.EndpointDiscoveryMetadata.Address?.ToString());
            discoveredPoints.Add(e.EndpointDiscoveryMetadata);
        }


        /// <summary>
        /// Stores the completion and then signals in finally, so the waiting search is released.
        /// </summary>
        void discoveryClient_FindCompleted(object sender, FindCompletedEventArgs e)
        {
            logger.Trace("FindCompleted...");
            try
            {
                findResult = e;
            }
            finally
            {
                syncEvent.Set();
            }
        }

        /// <summary>
        /// Synchronous variant with a fixed 3-second window and at most 15 results. It uses its own
        /// client without the probe-rewriting behavior and closes that client even if Find throws.
        /// Unlike FindVideoTransmitters, it probes each IPv4 URI with ValidateUri, so it lists only
        /// devices that answer, and each unanswered probe costs up to the binding timeouts.
        /// </summary>
        public IEnumerable<MediaLibraryContracts.DiscoveryInfo> ___FindVideoTransmitters()
        {
            List<MediaLibraryContracts.OnvifDiscoveryInfo> result = new List<MediaLibraryContracts.OnvifDiscoveryInfo>();

            FindCriteria criteria = new FindCriteria() { Duration = TimeSpan.FromSeconds(3), MaxResults = 15 };
            criteria.ContractTypeNames.Add(nvtXmlName);


            DiscoveryClient client = new DiscoveryClient(new UdpDiscoveryEndpoint(DiscoveryVersion.WSDiscoveryApril2005));
            FindResponse findResponse = null;
            try
            {
                findResponse = client.Find(criteria);

            }
            finally
            {
                client.Close();
            }

            if (findResponse != null && findResponse.Endpoints != null)
            {
                var uniqueDevices = findResponse.Endpoints.Where(p => p.ContractTypeNames.Contains(nvtXmlName)).
                    GroupBy(p => p.Address). //Reference for unique entries
                    Select(group => group.First());

                foreach (EndpointDiscoveryMetadata discoveredDevice in uniqueDevices)
                {
                    string AName = discoveredDevice.FindScopeById("Name");
                    string AHardware = discoveredDevice.FindScopeById("Hardware");//"onvif://www.onvif.org/hardware/IPCam"
                    string ALocation = discoveredDevice.FindScopeById("Location"); // onvif://www.onvif.org/Location / country / _Russia
                    string AReference = discoveredDevice.Address.Uri.AbsolutePath;
                    foreach (Uri uri in discoveredDevice.ListenUris.Where(u => u.HostNameType == UriHostNameType.IPv4))
                    {
						if (ValidateUri(uri))
							result.Add(new MediaLibraryContracts.OnvifDiscoveryInfo(AName, uri, AReference, AHardware, ALocation));
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// True only when the device returns its system date and time; any exception is logged and
		/// counts as false.
		/// </summary>
		public bool ValidateUri(Uri uri)
		{
			return GetDeviceDateTime(uri) != null;
		}
        /// <summary>
        /// Close runs in finally; if Close itself throws, for example on a faulted channel, Abort
        /// releases the proxy instead.
        /// </summary>
        private MediaLibraryContracts.deviceio.SystemDateTime GetDeviceDateTime(Uri uri)
        {
            MediaLibraryContracts.deviceio.SystemDateTime result = null;

            MediaLibraryContracts.deviceio.DeviceClient device = null;

            try
            {
                device = new MediaLibraryContracts.deviceio.DeviceClient(CreateOnvifBinding(), new EndpointAddress(uri));
                result = device.GetSystemDateAndTime();
            }
            catch (Exception e)
            {
				logger.Debug(e);
            }
            finally
            {
                if (device != null)
                {
                    try { device.Close(); }
                    catch (Exception) { device.Abort(); }
                }
            }
            return result;
        }

        /// <summary>
        /// Confirms the device answers GetSystemDateAndTime and then builds the entry from its
        /// hostname and endpoint reference, with empty hardware and location. Returns null on any
        /// failure, which is logged at debug level.
        /// </summary>
        public static MediaLibraryContracts.DiscoveryInfo GetDiscoveryInfo(Uri DeviceUri)
        {
            MediaLibraryContracts.DiscoveryInfo result = null;
            MediaLibraryContracts.deviceio.DeviceClient device = null;
            try
            {
                device = new MediaLibraryContracts.deviceio.DeviceClient(CreateOnvifBinding(), new EndpointAddress(DeviceUri));
                if (device.GetSystemDateAndTime() != null)
                {
                    string AName = device.GetHostname().Name;
                    XmlElement[] AReferencePropertiesAndParameters;
                    string AReference = device.GetEndpointReference(out AReferencePropertiesAndParameters);
                    string AHardware = "";
                    string ALocation = "";

                    result = new MediaLibraryContracts.OnvifDiscoveryInfo(AName, DeviceUri, AReference, AHardware, ALocation);
                }
            }
            catch (Exception e)
            {
                logger.Debug(e);
            }
            finally
            {
                if (device != null)
                {
                    try { device.Close(); }
                    catch (Exception) { device.Abort(); }
                }
            }

            return result;
        }

        /// <summary>
        /// Each call is bounded by a 1-second open timeout and 2-second send and receive timeouts.
        /// </summary>
        static CustomBinding CreateOnvifBinding()
        {

            // Messages are in SOAP1.2 over anonymous HTTP without a proxy; calls should not take
            // longer than a few seconds.
            var encoding = new System.ServiceModel.Channels.TextMessageEncodingBindingElement(MessageVersion.Soap12,
                                                                                                System.Text.Encoding.UTF8);
            var transport = new System.ServiceModel.Channels.HttpTransportBindingElement
            {
                AuthenticationScheme = System.Net.AuthenticationSchemes.Anonymous,
                UseDefaultWebProxy = false
            };


            CustomBinding result = new CustomBinding(encoding, transport);
            result.OpenTimeout = TimeSpan.FromSeconds(1);
            result.SendTimeout = TimeSpan.FromSeconds(2);
            result.ReceiveTimeout = TimeSpan.FromSeconds(2);
            return result;
        }


        /// <summary>
        /// ONVIF client feature to remove WS-Discovery extension elements from the probe.
        /// </summary>
        private class RemoveWSTCExtensionBehavior : IEndpointBehavior
        {
            public void AddBindingParameters(ServiceEndpoint serviceEndpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters) { }

            /// <summary>
            /// Only the client side is used, so the other members are empty and this one just
            /// registers the inspector.
            /// </summary>
            public void ApplyClientBehavior(ServiceEndpoint serviceEndpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.MessageInspectors.Add(new MessageInspector());
            }

            public void ApplyDispatchBehavior(ServiceEndpoint serviceEndpoint, EndpointDispatcher endpointDispatcher) { }

            public void Validate(ServiceEndpoint serviceEndpoint) { }

            /// <summary>
            /// Remove MaxResults and Duration extension elements from the SOAP body. Needed for ONVIF WS-Discovery.
            /// </summary>
            class MessageInspector : IClientMessageInspector
            {
                public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState) { }
                /// <summary>
                /// A Message body can be read only once, so the request is buffered and a copy is
                /// read into an XElement. The two extension elements are removed, and a new message
                /// is built with the original version, headers and properties. It returns null
                /// because AfterReceiveReply uses no correlation state.
                /// </summary>
                public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
                {
                    logger.Debug("Initial wsdiscovery request:" + "\r\n" + request.ToString());

                    // Int32.MaxValue sets the buffer's size limit, so no request is too large to
                    // copy.
                    System.ServiceModel.Channels.MessageBuffer buffer = request.CreateBufferedCopy(Int32.MaxValue);
                    System.ServiceModel.Channels.Message message = buffer.CreateMessage();

                    XElement element = null;
                    XmlDictionaryReader reader = message.GetReaderAtBodyContents();
                    element = (XElement)XNode.ReadFrom(reader);

                    reader.Close();
                    message.Close();

                    if (element != null)
                    {
                        var toRemove = new[]
                        {
                            XName.Get("MaxResults", "http://schemas.microsoft.com/ws/2008/06/discovery"),

                            XName.Get("Duration", "http://schemas.microsoft.com/ws/2008/06/discovery"),
                        };

                        // Elements() looks only at direct children of the body element, so nested
                        // elements with these names stay.
                        element.Elements().
                            Where(el => toRemove.Contains(el.Name)).Remove();

						var docStream = new System.IO.MemoryStream();
                        using (XmlWriter writer = XmlWriter.Create(docStream))
                        {
                            element.Save(writer);
                        }

                        // Rewinds the stream that was just written so the reader starts at the
                        // saved element.
                        docStream.Position = 0;
                        XmlReader reandeReader = XmlReader.Create(docStream);

                        System.ServiceModel.Channels.Message result = System.ServiceModel.Channels.Message.CreateMessage(request.Version, null, reandeReader);
                        result.Headers.CopyHeadersFrom(request);
                        result.Properties.CopyProperties(request.Properties);
                        request = result;
                    }

                    buffer.Close();
                    logger.Debug("Processed request:" + "\r\n" + request.ToString());

                    return null;
                }
            }
        }

    }

    public static class ExtractInfoFromDiscoveryMetadataExtension
    {
        public static string FindScopeById(this EndpointDiscoveryMetadata DiscoveryPoint, string Id, string ScopePath = @"onvif://www.onvif.org")
        {
            string result = string.Empty;
            string FullScopePath = string.Format("{0}/{1}", ScopePath, Id);

            var v = DiscoveryPoint.Scopes.FirstOrDefault(u => u.AbsoluteUri.IndexOf(FullScopePath, StringComparison.CurrentCultureIgnoreCase) >= 0);
            if (v != null)
            {
                result = System.IO.Path.GetFileName(v.LocalPath); ;
            }

            return result;
        }
    }

}
