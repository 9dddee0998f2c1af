/*
 * Connects to a networked camera's SOAP services over WCF and holds what it reads from them: the
 * device clock, the service capabilities, device information, media profiles, and per-profile
 * stream, PTZ and imaging data. Connect first reads the device clock anonymously and stores the
 * clock offset in the credential. It then opens authenticated channel factories for the device,
 * media, PTZ and imaging services and registers them in a ChannelFactoryManager shared by every
 * later call. StartMediaSession must run after a successful Connect, since it picks one of the
 * profiles read there; ContinuousMove and StopMove also need the profile it selects. Failures are
 * mapped to OnvifSessionError codes, and Close clears all of this state and notifies SessionClosed
 * listeners.
 */
using MediaLibraryContracts;
using MediaLibraryContracts.deviceio;
using MediaLibraryContracts.imaging;
using MediaLibraryContracts.media;
using MediaLibraryContracts.ptz;
using MediaLibrary.Tools.MessageInspectors;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Linq.Expressions;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using TextMessageEncoding = System.ServiceModel.Channels.TextMessageEncodingBindingElement;
using DateTime = System.DateTime;
using PTZConfiguration = MediaLibraryContracts.ptz.PTZConfiguration;
using PTZSpeed = MediaLibraryContracts.ptz.PTZSpeed;
using Vector1D = MediaLibraryContracts.ptz.Vector1D;
using Vector2D = MediaLibraryContracts.ptz.Vector2D;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using System.Diagnostics;

namespace Ralvidor.Media.Onvif
{
    /// <summary>
    /// Offset holds the device clock minus the local UTC clock and is filled in by Connect.
    /// </summary>
    public class OnvifCredential
    {
        /// <summary>
        /// Given both to the transport's Digest credentials and to the password digest behaviour
        /// when CreateFactory receives this credential.
        /// </summary>
        public string username;

        public string password;

        /// <summary>
        /// CreateFactory copies this TimeSpan into the behaviour it builds, so a factory created
        /// before Connect updates the offset keeps the old value.
        /// </summary>
        public TimeSpan offset;
    }

    public class OnvifSession
    {
        /// <summary>
        /// Keeps the open channel factories of one session by name, closes or aborts them together,
        /// and closes the owning session when any of them faults.
        /// </summary>
        public class ChannelFactoryManager
        {
            /// <summary>
            /// Null when the parameterless constructor was used.
            /// </summary>
            private readonly OnvifSession onvifSession;

            public ChannelFactoryManager()
            {
            }

            public ChannelFactoryManager(OnvifSession session)
            {
                this.onvifSession = session;
            }

            /// <summary>
            /// Only ever set to true, so a manager cannot be reused after Close or Abort; Connect
            /// builds a new one instead. It is written before the lock is taken, so an AddFactory
            /// already waiting on the lock sees it and aborts its factory.
            /// </summary>
            private volatile bool closed;

            /// <summary>
            /// Guards the factories dictionary; every read and write of it happens under this lock.
            /// </summary>
            private object syncObj = new object();
            /// <summary>
            /// Values are stored as the non-generic base type so that factories for different
            /// contracts share one map; GetFactory casts them back.
            /// </summary>
            private Dictionary<string, ChannelFactory> factories = new Dictionary<string, ChannelFactory>();

            /// <summary>
            /// True only when at least one factory is registered, all of them are Opened, and the
            /// manager has not been closed.
            /// </summary>
            public bool IsOpened
            {
                get
                {
                    lock (syncObj)
                    {
                        if (closed)
                            return false;

                        // An empty manager counts as not opened, so IsConnected is false until
                        // Connect has registered a factory.
                        if (factories.Count > 0)
                        {
                            return factories
                                .Values
                                .All(f => f.State == CommunicationState.Opened);
                        }

                        return false;
                    }
                }
            }

            /// <summary>
            /// With no name, returns the first registered factory whose contract is T; returns null
            /// when none matches or the named one is of another contract.
            /// </summary>
            public ChannelFactory<T> GetFactory<T>(string name = null) where T : class
            {
                ChannelFactory<T> cf = null;

                lock (syncObj)
                {
                    if (factories.Count > 0)
                    {
                        // Connect registers three factories for the Device contract, so an unnamed
                        // request for that contract returns whichever one the dictionary yields
                        // first; pass a name to pick one.
                        if (string.IsNullOrEmpty(name))
                        {
                            cf = factories.Values
                                .OfType<ChannelFactory<T>>()
                                .FirstOrDefault();
                        }
                        else if (factories.ContainsKey(name))
                        {
                            // The as-cast gives null rather than throwing when the named factory
                            // serves a different contract.
                            cf = factories[name] as ChannelFactory<T>;
                        }
                    }
                }

                return cf;
            }

            public void AddFactory(string name, ChannelFactory factory)
            {
                logger.Trace("AddFactory " + name);
                lock (syncObj)
                {
                    // After Close or Abort, a factory added late is aborted at once, so none stays
                    // open outside the manager.
                    if (closed)
                    {
                        factory.Abort();
                        return;
                    }

                    // For example, adding "MediaFactory" twice keeps the first under
                    // "MediaFactory" and the second under "MediaFactory_" followed by a new GUID.
                    if (!factories.ContainsKey(name))
                    {
                        factories.Add(name, factory);
                    }
                    else
                    {
                        // A name already in use gets a unique suffix so the second factory is
                        // still tracked and closed.
                        factories.Add(name + "_" + Guid.NewGuid().ToString(), factory);
                    }

                    // Subscribed only for factories that actually entered the dictionary; a
                    // factory aborted above is never subscribed.
                    factory.Faulted += factory_Faulted;
                }
            }

            void factory_Faulted(object sender, EventArgs e)
            {
                // Only ChannelFactory instances raise this event here, because AddFactory
                // subscribes nothing else.
                var channelFactory = (sender as ChannelFactory);
                logger.Error("factory_Faulted " + channelFactory.GetType().Name);
                if (onvifSession != null)
                {
                    // A fault on any factory closes the whole session; the parameterless
                    // constructor leaves no session, so faults are only logged.
                    onvifSession.Close();
                }
            }

            private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

            /// <summary>
            /// Closes each registered factory gracefully and aborts any that did not reach Closed,
            /// then empties the manager.
            /// </summary>
            public void Close()
            {
                logger.Trace("Begin Close()");
                // Set before locking, so IsOpened turns false at once, even while the loop below
                // is still closing factories.
                closed = true;

                lock (syncObj)
                {
                    // The loop only reads the dictionary; Clear runs after it, so enumeration is
                    // never disturbed.
                    foreach (string name in factories.Keys)
                    {
                        ChannelFactory cf = factories[name];
                        // A null entry stops the loop, so the dictionary is not cleared and the
                        // remaining factories are left untouched.
                        if (cf == null)
                            return;

                        // Captured before Close so the log lines can name the factory type even
                        // after it has been torn down.
                        string type = cf.GetType().Name;

                        try
                        {
                            // Faulted factories cannot be closed gracefully, so they are only
                            // aborted.
                            if (cf.State != CommunicationState.Faulted)
                            {
                                logger.Debug(name + "(" + type + ").Close()");
                                // This call blocks for up to the factory's default close timeout.
                                cf.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                        finally
                        {
                            // Anything not fully closed, whether faulted or failing in Close, is
                            // aborted so its resources are released.
                            if (cf.State != CommunicationState.Closed)
                            {
                                logger.Debug(name + "(" + type + ").Abort()");
                                cf.Abort();
                            }
                        }
                    }

                    // Dropping the entries means a later Close or Abort on this manager finds
                    // nothing left to shut down.
                    factories.Clear();
                }

                logger.Trace("End Close()");
            }

            /// <summary>
            /// Unlike Close, this makes no graceful attempt: each factory is aborted whatever its
            /// state. Cancellation in Connect and a forced session Close use it.
            /// </summary>
            public void Abort()
            {
                logger.Trace("Begin Abort()");
                closed = true;

                lock (syncObj)
                {
                    foreach (string name in factories.Keys)
                    {
                        ChannelFactory cf = factories[name];
                        if (cf == null)
                            return;

                        string type = cf.GetType().Name;
                        logger.Debug("Name " + name + " " + type + "::" + "Abort()");

                        // Abort does not wait for pending calls, so calls blocked on channels from
                        // this factory end with an exception.
                        cf.Abort();
                    }

                    factories.Clear();
                }

                logger.Trace("End Abort()");
            }
        }

        /// <summary>
        /// Set by Connect and cleared by Close. Connect writes the clock offset into this same
        /// object.
        /// </summary>
        internal OnvifCredential Credential;

        /// <summary>
        /// Created in the constructor so that IsConnected and Close work before any Connect; each
        /// Connect replaces it.
        /// </summary>
        private ChannelFactoryManager factoryManager;

        public OnvifSession()
        {
            this.factoryManager = new ChannelFactoryManager(this);
        }

        /// <summary>
        /// A public delegate field rather than an event; Close invokes it with a null argument.
        /// </summary>
        public Action<object> SessionClosed;

        public bool IsConnected
        {
            // Reflects only the local state of the channel factories; no request is sent to the
            // device.
            get { return factoryManager.IsOpened; }
        }

        public Uri ServiceUri { get; private set; }

        /// <summary>
        /// Filled by Connect from a single GetCapabilities reply. The XAddr values in it decide
        /// which address each service factory uses.
        /// </summary>
        public Capabilities1 Capabilities { get; private set; }

        /// <summary>
        /// Null until Connect's GetProfiles succeeds; StartMediaSession accepts only members of
        /// this array.
        /// </summary>
        public Profile[] MediaProfiles { get; private set; }

        /// <summary>
        /// Set by StartMediaSession and cleared by StopMediaSession; the PTZ calls do nothing while
        /// it is null.
        /// </summary>
        public Profile CurrentProfile { get; private set; }
        public MediaUri MediaStreamUri { get; private set; }

        public ImagingSettings20 ImagingSettings { get; private set; }
        public ImagingOptions20 ImagingOptions { get; private set; }

        public MediaLibraryContracts.ptz.Capabilities PtzCapabilities { get; private set; }
        public PTZConfiguration[] PtzConfiguration { get; private set; }

        public OnvifDeviceIOInfo DeviceIoInfo { get; private set; }

        public ChannelFactoryManager FactoryManager
        {
            get { return factoryManager; }
        }

        private void OnSessionClosed(object obj)
        {
            // The null check lets the session be closed with no listener attached.
            if (SessionClosed != null)
            {
                SessionClosed(obj);
            }
        }

        /// <summary>
        /// Returns Ok, or the mapped error once the session has been closed again. Each step
        /// appends to a text log written at Debug level, with elapsed milliseconds from the
        /// stopwatch after each call.
        /// </summary>
        public OnvifSessionError Connect(Uri deviceUri, OnvifCredential credential, CancellationToken cancellationToken)
        {
            // Cancelling aborts whatever factories the manager holds at that moment, which breaks
            // any blocking call made through them.
            cancellationToken.Register(() =>
            {
                if (FactoryManager != null)
                {
                    FactoryManager.Abort();
                }
            });

            // Each connect starts with a fresh manager; the previous one is closed first.
            if (factoryManager != null)
            {
                factoryManager.Close();
            }
            // Binding the new manager to this session means a fault on any factory registered
            // during this connect closes the session.
            factoryManager = new ChannelFactoryManager(this);

            OnvifSessionError result = OnvifSessionError.Ok;
            // The caller's object is stored and mutated here, not copied, so the caller also sees
            // the computed offset.
            Credential = credential;
            ServiceUri = deviceUri;

            Stopwatch sw = Stopwatch.StartNew();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Begin connect...");

            try
            {
                // The clock is read without credentials because the digest needs the clock offset
                // before any signed call can work.
                var anonymousDeviceFactory = CreateFactory<Device>(deviceUri);
                // Opening before registering means a factory whose Open throws is never tracked by
                // the manager.
                anonymousDeviceFactory.Open();

                // Registering the anonymous factory lets cancellation abort it while
                // GetSystemDateAndTime is blocked.
                factoryManager.AddFactory("AnonymousDeviceFactory", anonymousDeviceFactory);

                sb.AppendLine("Device created... (" + sw.ElapsedMilliseconds + ")");

                // Each call uses its own short-lived channel from the factory, closed in the
                // finally block below; only the factories stay open.
                Device anonymousDevice = anonymousDeviceFactory.CreateChannel();
                try
                {
                    sb.AppendLine(">>> GetSystemDateAndTime()");

                    // A null reply is treated as an unready device; the generic exception thrown
                    // below is rethrown to the caller after Close.
                    var systemDateTime = anonymousDevice.GetSystemDateAndTime();
                    if (systemDateTime == null)
                    {
                        logger.Error("systemDateTime == null");
                        throw new Exception("Device is not ready");
                    }

                    // The parsed value carries either a Utc or a Local kind, so the
                    // ToUniversalTime call below converts only a local reading.
                    DateTime dt = ParseSystemDateAndTime(systemDateTime);
                    // Offset is device UTC minus local UTC; a device 30 seconds fast gives
                    // +00:00:30, and the digest behaviour takes it from the credential.
                    credential.offset = dt.ToUniversalTime() - DateTime.UtcNow;

                    sb.AppendLine("device time: " + dt.ToLocalTime().ToString("dd/MM/yyyy hh-mm-ss"));
                    sb.AppendLine("local time: " + DateTime.Now.ToString("dd/MM/yyyy hh-mm-ss"));
                    sb.AppendLine("offset: " + credential.offset.ToString());

                    sb.AppendLine("--------------------------");
                    sb.AppendLine("Time ms elapsed " + sw.ElapsedMilliseconds);
                    sb.AppendLine();
                }
                finally
                {
                    ((IClientChannel)anonymousDevice).CloseEx();
                }

                // Authenticated calls go to the address given for the device, and from then on the
                // credential carries the offset.
                var deviceFactory = CreateFactory<Device>(deviceUri, credential);
                // This factory and every later one carry the credential with the offset that was
                // just computed.
                deviceFactory.Open();

                // The name differs from "DeviceFactory" below, because both factories serve the
                // Device contract and are kept separately.
                factoryManager.AddFactory("__DeviceFactory", deviceFactory);

                Device device = deviceFactory.CreateChannel();
                try
                {
                    // Asking for the All category returns every service section, including the
                    // device, media, PTZ and imaging addresses used below, in one reply.
                    GetCapabilitiesRequest capabilitiesRequest = new GetCapabilitiesRequest(
                        new CapabilityCategory[] { CapabilityCategory.All }
                    );
                    sb.AppendLine(">>> GetCapabilities(...)");
                    var capabilitiesResponse = device.GetCapabilities(capabilitiesRequest);
                    if (capabilitiesResponse == null || capabilitiesResponse.Capabilities == null)
                    {
                        logger.Error("capabilitiesResponse == null || capabilitiesResponse.Capabilities == null");
                        throw new Exception("Device is not ready");
                    }

                    sb.AppendLine("--------------------------");
                    sb.AppendLine("Time ms elapsed " + sw.ElapsedMilliseconds);
                    sb.AppendLine();

                    // Stored before the address checks, because the steps below read each service
                    // section from this property.
                    this.Capabilities = capabilitiesResponse.Capabilities;
                }
                finally
                {
                    ((IClientChannel)device).CloseEx();
                }

                // Device and media services are required: a missing one throws, and the catch
                // block closes the session and maps the error.
                var deviceCapabilities = Capabilities.Device;
                if (deviceCapabilities != null)
                {
                    // The device service address reported in the capabilities may differ from
                    // deviceUri. A missing or malformed XAddr makes the Uri constructor throw, an
                    // exception kind HandleException rethrows.
                    var deviceFactory2 = CreateFactory<Device>(new Uri(deviceCapabilities.XAddr), credential);
                    if (deviceFactory2 != null)
                    {
                        deviceFactory2.Open();
                        factoryManager.AddFactory("DeviceFactory", deviceFactory2);

                        Device deviceClient2 = deviceFactory2.CreateChannel();
                        try
                        {
                            sb.AppendLine(">>> GetDeviceInformation(...)");
                            var manufacturer = "";
                            var model = "";
                            var firmwareVersion = "";
                            var serialNumber = "";
                            // The manufacturer comes back as the return value, and the other
                            // fields come back as out parameters.
                            manufacturer = deviceClient2.GetDeviceInformation(out model, out firmwareVersion, out serialNumber, out var hardwareId);

                            // Rebuilt on each successful Connect and cleared by Close.
                            DeviceIoInfo = new OnvifDeviceIOInfo(hardwareId, manufacturer, model, firmwareVersion, serialNumber);
                            sb.AppendLine(DeviceIoInfo.ToString());
                        }
                        finally
                        {
                            ((IClientChannel)deviceClient2).CloseEx();
                        }

                        sb.AppendLine("--------------------------");
                        sb.AppendLine("Time ms elapsed " + sw.ElapsedMilliseconds);
                        sb.AppendLine();
                    }
                    else
                    {
                        throw new Exception("Device is not ready");
                    }
                }
                else
                {
                    throw new Exception("Device is not ready");
                }

                var mediaCapabilities = Capabilities.Media;
                if (mediaCapabilities != null)
                {
                    // The media service address comes from the capabilities; this is the only
                    // factory registered for the Media contract.
                    var mediaFactory = CreateFactory<MediaLibraryContracts.media.Media>(new Uri(mediaCapabilities.XAddr), credential);
                    if (mediaFactory != null)
                    {
                        mediaFactory.Open();
                        factoryManager.AddFactory("MediaFactory", mediaFactory);

                        MediaLibraryContracts.media.Media mediaClient = mediaFactory.CreateChannel();
                        try
                        {
                            sb.AppendLine(">>> GetProfiles(...)");
                            // A null response leaves MediaProfiles null, and StartMediaSession
                            // then does nothing.
                            var response = mediaClient.GetProfiles(new GetProfilesRequest());
                            if (response != null)
                            {
                                this.MediaProfiles = response.Profiles;
                                foreach (Profile profile in MediaProfiles)
                                {
                                    sb.AppendLine(profile.Name);
                                }
                            }
                        }
                        finally
                        {
                            ((IClientChannel)mediaClient).CloseEx();
                        }

                        sb.AppendLine("----------------------------");
                        sb.AppendLine("Time ms elapsed " + sw.ElapsedMilliseconds);
                        sb.AppendLine();
                    }
                    else
                    {
                        throw new Exception("No media service avalible");
                    }
                }
                else
                {
                    throw new Exception("No media service avalible");
                }

                // PTZ and imaging are optional; only their factories are opened here, and the
                // calls on them are made later.
                var ptzCapabilities = Capabilities.PTZ;
                if (ptzCapabilities != null)
                {
                    // This is the only PTZ factory, so unnamed GetFactory calls for the PTZ
                    // contract find it.
                    var ptzFactory = CreateFactory<PTZ>(new Uri(ptzCapabilities.XAddr), credential);
                    if (ptzFactory != null)
                    {
                        ptzFactory.Open();
                        factoryManager.AddFactory("PtzFactory", ptzFactory);
                    }
                }

                var imagingCapabilities = Capabilities.Imaging;
                if (imagingCapabilities != null)
                {
                    // This is the only imaging factory; without one, StartMediaSession and
                    // SetImagingSettings skip all imaging work.
                    var imagingFactory = CreateFactory<ImagingPort>(new Uri(imagingCapabilities.XAddr), credential);
                    if (imagingFactory != null)
                    {
                        imagingFactory.Open();
                        factoryManager.AddFactory("ImagingFactory", imagingFactory);
                    }
                }

                var extensionCapabilities = Capabilities.Extension;
            }
            catch (Exception ex)
            {
                // Partial connections are torn down before the exception is turned into an error
                // code; exceptions of other kinds are rethrown from HandleException.
                Close();
                // When HandleException rethrows, the finally block still writes the log before the
                // exception leaves Connect.
                result = HandleException(ex);
            }
            finally
            {
                // The step log is written on success and on failure, so a failed connect shows how
                // far it got and when.
                logger.Debug(sb.ToString());
            }

            return result;
        }

        /// <summary>
        /// Reads the stream URI for the chosen profile, then, where their factories exist, the PTZ
        /// service capabilities and the imaging settings and options. Contains compares with
        /// Profile's default equality, so pass an element taken from MediaProfiles.
        /// </summary>
        public void StartMediaSession(Profile profile, StreamSetup streamSetup, CancellationToken cancellationToken)
        {
            if (MediaProfiles == null)
            {
                return;
            }

            // Only a profile from the connected device's own list is accepted; any other profile
            // returns quietly, leaving the previous state.
            if (MediaProfiles.Contains(profile))
            {
                // Set before any call is made, because the requests below read the profile token
                // from this property.
                this.CurrentProfile = profile;
            }
            else
            {
                return;
            }

            // Shared with the cancellation callback below; it holds the channel of the call in
            // progress, or null between calls.
            IClientChannel client = null;

            // Cancelling aborts only the channel in use at that moment; between calls client is
            // null and ThrowIfCancellationRequested ends the work.
            var registration = cancellationToken.Register(() =>
            {
                if (client != null)
                {
                    client.Abort();
                }
            });

            try
            {
                // Media is required by Connect, so this factory normally exists; a null here skips
                // only the stream URI.
                var mediaFactory = factoryManager.GetFactory<MediaLibraryContracts.media.Media>();
                if (mediaFactory != null)
                {
                    var mediaClient = mediaFactory.CreateChannel();
                    client = (IClientChannel)mediaClient;
                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // The stream setup from the caller selects the transport options for the
                        // returned URI.
                        MediaStreamUri = mediaClient.GetStreamUri(streamSetup, CurrentProfile.token);
                    }
                    finally
                    {
                        client.CloseEx();
                        client = null;
                    }
                }

                // PTZ is optional; without its factory PtzCapabilities stays null.
                var ptzFactory = factoryManager.GetFactory<PTZ>();
                if (ptzFactory != null)
                {
                    var ptzClient = ptzFactory.CreateChannel();
                    client = (IClientChannel)ptzClient;

                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // Reads the capabilities of the PTZ service, not the PTZ configuration of
                        // the chosen profile.
                        PtzCapabilities = ptzClient.GetServiceCapabilities();
                    }
                    finally
                    {
                        client.CloseEx();
                        client = null;
                    }
                }

                var imagingFactory = factoryManager.GetFactory<ImagingPort>();
                if (imagingFactory != null)
                {
                    // Imaging settings are read only when the profile has a video source, since
                    // the source token identifies the imager.
                    var videoSourceConfiguration = CurrentProfile.VideoSourceConfiguration;
                    if (videoSourceConfiguration != null)
                    {
                        var imagingClient = imagingFactory.CreateChannel();
                        client = (IClientChannel)imagingClient;

                        // This source token identifies the video source to the imaging service in
                        // both calls below.
                        string videoSourceToken = videoSourceConfiguration.SourceToken;

                        try
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            // Settings are read before options; if the settings call fails,
                            // ImagingOptions is not read and the catch clears both.
                            this.ImagingSettings = imagingClient.GetImagingSettings(videoSourceToken);

                            cancellationToken.ThrowIfCancellationRequested();
                            this.ImagingOptions = imagingClient.GetOptions(videoSourceToken);
                        }
                        finally
                        {
                            client.CloseEx();
                            client = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                // On failure all per-profile state is cleared before the exception is rethrown, so
                // no half-filled session stays behind.
                StopMediaSession();
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                // Disposing the registration stops a later cancellation of the same token from
                // running the callback.
                registration.Dispose();
            }
        }

        /// <summary>
        /// Clears only per-profile state. The factories stay open, so StartMediaSession can be
        /// called again with another profile without reconnecting.
        /// </summary>
        public void StopMediaSession()
        {
            this.CurrentProfile = null;
            this.MediaStreamUri = null;

            this.ImagingSettings = null;
            this.ImagingOptions = null;

            this.PtzCapabilities = null;
        }

        /// <summary>
        /// Velocities are passed to the device unchanged; timeout is an ISO 8601 duration, so the
        /// default "PT1S" moves for one second unless stopped.
        /// </summary>
        public void ContinuousMove(float x, float y, float z, string timeout = "PT1S")
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Without a started media session no profile token exists, so the call does nothing.
            if (CurrentProfile != null)
            {
                // Only one PTZ factory is ever registered, so the unnamed lookup finds it; without
                // PTZ the call does nothing.
                var ptzFactory = this.FactoryManager.GetFactory<PTZ>();
                if (ptzFactory != null)
                {
                    // A new channel is created, opened and closed for every move, so calls from
                    // different threads use separate channels.
                    PTZ ptzDevice = ptzFactory.CreateChannel();

                    try
                    {
                        ((IClientChannel)ptzDevice).Open();

                        Vector2D panTilt = new Vector2D();
                        // The x and y values become the pan and tilt velocity, and z below becomes
                        // the zoom velocity.
                        panTilt.x = x;
                        panTilt.y = y;

                        Vector1D zoom = new Vector1D();
                        zoom.x = z;

                        PTZSpeed velocity = new PTZSpeed();
                        velocity.PanTilt = panTilt;
                        velocity.Zoom = zoom;

                        ContinuousMoveRequest request = new ContinuousMoveRequest();
                        // The profile token tells the device which profile's PTZ configuration to
                        // move.
                        request.ProfileToken = CurrentProfile.token;
                        request.Velocity = velocity;
                        request.Timeout = timeout;

                        ptzDevice.ContinuousMove(request);
                    }
                    finally
                    {
                        ((IClientChannel)ptzDevice).CloseEx();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the axes whose flag is true; StopMove(true, false) halts pan and tilt but leaves a
        /// running zoom moving. Like ContinuousMove, it does nothing without a current profile or a
        /// PTZ factory.
        /// </summary>
        public void StopMove(bool panTilt, bool zoom)
        {
            Stopwatch sw = Stopwatch.StartNew();

            if (CurrentProfile != null)
            {
                var ptzFactory = this.FactoryManager.GetFactory<PTZ>();
                if (ptzFactory != null)
                {
                    PTZ ptzDevice = ptzFactory.CreateChannel();

                    try
                    {
                        ((IClientChannel)ptzDevice).Open();
                        ptzDevice.Stop(CurrentProfile.token, panTilt, zoom);
                    }
                    finally
                    {
                        ((IClientChannel)ptzDevice).CloseEx();
                    }
                }
            }
        }

        /// <summary>
        /// Needs no current profile; the source token comes from config, so config must not be
        /// null. Does nothing when no imaging factory was opened.
        /// </summary>
        public void SetImagingSettings(ImagingSettings20 settings, VideoSourceConfiguration config)
        {
            var imagingFactory = FactoryManager.GetFactory<ImagingPort>();
            if (imagingFactory != null)
            {
                var imagingClient = imagingFactory.CreateChannel();
                try
                {
                    ((IClientChannel)imagingClient).Open();
                    // The final false asks the device not to keep the settings after a reboot.
                    imagingClient.SetImagingSettings(config.SourceToken, settings, false);
                }
                finally
                {
                    if (imagingClient != null)
                        ((IClientChannel)imagingClient).CloseEx();
                }
            }
        }

        /// <summary>
        /// With a credential, digest transport authentication and the password digest behaviour are
        /// both used; without one, calls are anonymous.
        /// </summary>
        public static ChannelFactory<T> CreateFactory<T>(Uri uri, OnvifCredential credential = null) where T : class
        {
            // The authentication scheme follows the presence of a credential, and the URI scheme
            // picks the http or https transport in CreateBinding.
            ChannelFactory<T> factory = new ChannelFactory<T>(
                CreateBinding(
                    credential != null ? AuthenticationSchemes.Digest : AuthenticationSchemes.Anonymous,
                    uri.Scheme), new EndpointAddress(uri)
            );

            if (credential != null)
            {
                // Mono's HTTP transport takes the user name for Digest from here.
                factory.Credentials.UserName.UserName = credential.username;
                // The same user name and password also feed the digest behaviour added on the next
                // line.
                factory.Credentials.UserName.Password = credential.password;
                factory.Endpoint.Behaviors.Add(new PasswordDigestBehavior(credential.username, credential.password, credential.offset));
            }

            return factory;
        }

        /// <summary>
        /// Builds a SOAP 1.2 binding without WS-Addressing, UTF-8 text encoding and an HTTP or
        /// HTTPS transport. Keep-alive is off by default, so requests carry Connection: close, and
        /// the system proxy is never used.
        /// </summary>
        static Binding CreateBinding(AuthenticationSchemes authenticationSchemes, string uriSchema, bool keepAlive = false)
        {
            List<BindingElement> elements = new List<BindingElement>();
            // MessageVersion.Soap12 carries no WS-Addressing headers.
            elements.Add(new TextMessageEncoding() { MessageVersion = MessageVersion.Soap12, WriteEncoding = Encoding.UTF8 });

            TransportBindingElement httpTransport = null;
            // Only the http and https schemes get a transport; any other scheme adds null, and the
            // binding cannot be built.
            if (uriSchema == Uri.UriSchemeHttp)
            {
                httpTransport = new HttpTransportBindingElement()
                {
                    AuthenticationScheme = authenticationSchemes,
                    KeepAliveEnabled = keepAlive,
                    UseDefaultWebProxy = false,
                };
            }
            else if (uriSchema == Uri.UriSchemeHttps)
            {
                httpTransport = new HttpsTransportBindingElement()
                {
                    AuthenticationScheme = authenticationSchemes,
                    KeepAliveEnabled = keepAlive,
                    UseDefaultWebProxy = false,
                    RequireClientCertificate = false,
                };
            }

            elements.Add(httpTransport);
            // The element order is encoding first and transport last, because a custom binding
            // needs its transport as the final element.
            return new CustomBinding(elements);
        }

        /// <summary>
        /// The order of checks matters: EndpointNotFoundException,
        /// CommunicationObjectAbortedException and FaultException all derive from
        /// CommunicationException, so they must be tested before the generic CommunicationException
        /// branch or they would map to CommunicationError.
        /// </summary>
        private OnvifSessionError HandleException(Exception ex)
        {
            OnvifSessionError error = OnvifSessionError.UnknownError;

            if (ex is OperationCanceledException)
            {
                error = OnvifSessionError.OperationCancelled;
            }
            else if (ex is TimeoutException)
            {
                error = OnvifSessionError.Timeout;
            }
            else if (ex is EndpointNotFoundException)
            {
                error = OnvifSessionError.EndpointNotFound;
            }
            else if (ex is CommunicationObjectAbortedException)
            {
                // An aborted channel or factory, for example one aborted by a cancelled token in
                // Connect, is reported as cancellation rather than as a communication failure.
                error = OnvifSessionError.OperationCancelled;
            }
            else if (ex is FaultException)
            {
                logger.Warn(ex);
                error = OnvifSessionError.CommunicationError;

                // A SOAP fault code takes precedence over the generic communication error set just
                // above.
                var faultException = (FaultException)ex;
                error = GetErrorFromFaultCode(faultException.Code);
            }
            else if (ex is CommunicationException)
            {
                error = OnvifSessionError.CommunicationError;

                // Under the HTTP transport, protocol-level failures arrive as a WebException
                // inside the CommunicationException.
                Exception exInner = ex.InnerException;
                if (exInner != null)
                {
                    WebException webException = exInner as WebException;
                    if (webException != null)//проблемы с протоколом:
                    {
                        logger.Error(webException);
                        // RequestCanceled is the status an aborted HTTP request reports, so it
                        // maps to cancellation as well.
                        if (webException.Status == WebExceptionStatus.RequestCanceled)
                        {
                            error = OnvifSessionError.OperationCancelled;
                        }
                        else
                        {
                            // A WebException may still carry a SOAP fault in its HTTP response
                            // body; if so, that fault's code decides the error.
                            var messageFault = GetMessageFault(webException);
                            if (messageFault != null)
                            {
                                error = OnvifSessionError.UnknownError;

                                string strMessageFault;
                                // The out parameter replaces whatever error was set before, and
                                // strMessageFault collects the code, subcode and reason for the
                                // log.
                                ParseMessageFault(messageFault, out error, out strMessageFault);

                                logger.Error(strMessageFault);
                            }
                        }
                    }
                    else
                    {
                        logger.Error(exInner);
                    }
                }
                else
                {
                    logger.Error(ex);
                }
            }
            else
            {
                // Exceptions outside these kinds reach the caller, after Connect has already
                // closed the session.
                throw ex;
            }

            return error;
        }

        /// <summary>
        /// A fault with any code and the subcode NotAuthorized or FailedAuthentication maps to
        /// NotAuthorized, and ActionNotSupported maps to its own value. A null code, a missing
        /// subcode or any other subcode gives UnknownError.
        /// </summary>
        private OnvifSessionError GetErrorFromFaultCode(FaultCode faultCode)
        {
            OnvifSessionError error = OnvifSessionError.UnknownError;

            if (faultCode != null)
            {
                string name = faultCode.Name;
                FaultCode subCode = faultCode.SubCode;

                if (subCode != null)
                {
                    // Only the subcode is matched; faults with other or no subcodes map to
                    // UnknownError.
                    switch (subCode.Name)
                    {
                        case "ActionNotSupported":
                            error = OnvifSessionError.ActionNotSupported;
                            break;

                        case "NotAuthorized":
                        case "FailedAuthentication":
                            error = OnvifSessionError.NotAuthorized;
                            break;
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Builds text such as "MessageFault: Sender;NotAuthorized;reason text;". The error code
        /// comes from GetErrorFromFaultCode, or is UnknownError when the fault has no code.
        /// </summary>
        private void ParseMessageFault(System.ServiceModel.Channels.MessageFault messageFault,
            out OnvifSessionError errorCode, out string faultText)
        {
            errorCode = OnvifSessionError.UnknownError;

            faultText = "MessageFault: ";
            var Code = messageFault.Code;
            if (Code != null)
            {
                errorCode = GetErrorFromFaultCode(Code);

                faultText += Code.Name + ";";

                string FCSubName = "";

                var subCode = Code.SubCode;
                if (subCode != null)
                {
                    FCSubName = Code.SubCode.Name;

                    faultText += FCSubName + ";";
                }
            }

            var Reason = messageFault.Reason;
            if (Reason != null)
            {
                // The reason text is the translation chosen for the current culture; the
                // null-conditional keeps a missing translation from throwing here.
                faultText += Reason.GetMatchingTranslation()?.ToString() + ";";
            }
        }

        /// <summary>
        /// Builds readable text for any exception, starting from its Message. Only a
        /// CommunicationException wrapping a WebException gains extra sections, separated by dashed
        /// lines: the web status, then any SOAP fault code, subcode and reason found in the HTTP
        /// response.
        /// </summary>
        public static string GetErrorMessage(Exception iex)
        {
            string text = iex.Message;

            if (iex is OperationCanceledException)
            {
            }
            else if (iex is EndpointNotFoundException)
            {
            }
            else if (iex is CommunicationException)
            {
                if (iex.InnerException != null)//проблемы с протоколом:
                {
                    WebException webException = iex.InnerException as WebException;
                    if (webException != null)
                    {
                        text += "------------------------------------\r\n";
                        text += webException.Status.ToString() + "\r\n";

                        var messageFault = GetMessageFault(webException);
                        if (messageFault != null)
                        {
                            if (messageFault.Code != null)
                            {
                                text += "------------------------------------\r\n";
                                text += "Code: " + messageFault.Code.Name + "\r\n";

                                if (messageFault.Code.SubCode != null)
                                {
                                    text += "SubCode: " + messageFault.Code.SubCode.Name + "\r\n";
                                }
                            }
                            text += "------------------------------------\r\n";
                            text += "Reason: " + (messageFault.Reason == null ? "" : messageFault.Reason.ToString());
                        }
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Returns the SOAP fault in the HTTP error response body, or null when there is no HTTP
        /// response, the body is not a fault, or reading fails.
        /// </summary>
        private static MessageFault GetMessageFault(WebException webException)
        {
            MessageFault messageFault = null;

            HttpWebResponse httpWebResponse = webException.Response as HttpWebResponse;
            if (httpWebResponse != null)
            {
                try
                {
                    // The response stream is read to build the message, so the body is consumed by
                    // this call.
                    using (Stream stream = httpWebResponse.GetResponseStream())
                    {
                        using (XmlReader xmlReader = XmlReader.Create(stream))
                        {
                            // Read errors and bodies that are not SOAP 1.2 faults are swallowed,
                            // so the caller falls back to the transport error.
                            Message message = Message.CreateMessage(xmlReader, int.MaxValue, MessageVersion.Soap12WSAddressing10);
                            if (message.IsFault)
                            {
                                // The second argument caps the buffer used to read the fault body.
                                messageFault = MessageFault.CreateFault(message, 0x7fff);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return messageFault;
        }

        /// <summary>
        /// Returns the device's UTC reading when present, otherwise its local reading. UTC 12:00:30
        /// gives 12:00:30 with kind Utc, which ToUniversalTime leaves as is. A local-only 14:00:30
        /// gets kind Local and is converted with this machine's time zone, so a device in another
        /// zone yields a skewed offset.
        /// </summary>
        private DateTime ParseSystemDateAndTime(SystemDateTime systemDateTime)
        {
            bool isUtc = false;

            MediaLibraryContracts.deviceio.DateTime time = null;
            if (systemDateTime.UTCDateTime != null)
            {
                isUtc = true;
                time = systemDateTime.UTCDateTime;
            }
            else
            {
                isUtc = false;
                // When both readings are absent, time stays null and reading its Date throws;
                // Connect rethrows that exception after closing the session.
                time = systemDateTime.LocalDateTime;
            }

            // Seconds are the finest unit the device reports; a device giving only local time is
            // read as local to this machine.
            return new DateTime(
                time.Date.Year, time.Date.Month, time.Date.Day,
                time.Time.Hour, time.Time.Minute, time.Time.Second,
                isUtc ? DateTimeKind.Utc : DateTimeKind.Local);
        }

        /// <summary>
        /// Shared by every session instance and used by Connect, the fault handling and
        /// StartMediaSession.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Aborts the factories without clearing any session state or notifying listeners, unlike
        /// Close(true).
        /// </summary>
        private void AbortFactories()
        {
            if (FactoryManager != null)
            {
                FactoryManager.Abort();
            }
        }

        /// <summary>
        /// Reached from the caller, from Connect's catch block and from the manager's fault
        /// handler. The manager is left closed rather than replaced, so IsConnected stays false
        /// until the next Connect builds a new one.
        /// </summary>
        public void Close(bool force = false)
        {
            // With force, factories are aborted without waiting for a graceful close.
            if (factoryManager != null)
            {
                if (force)
                    factoryManager.Abort();
                else
                    factoryManager.Close();
            }

            // Per-profile state is cleared first, then the device-level state read by Connect
            // below.
            StopMediaSession();

            this.DeviceIoInfo = null;
            this.Capabilities = null;
            this.MediaProfiles = null;
            // Dropping the credential means a later Connect must be given one again.
            this.Credential = null;
            // Listeners hear about every close, including one caused by a failed connect or a
            // factory fault.
            OnSessionClosed(null);
        }
    }
}
