// Stand-in for an ONVIF IP camera (a device): device, media, PTZ and imaging services over SOAP 1.2 on 127.0.0.1, with its own clock and PTZ state; WS-Discovery finds it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace OnvifCamera
{
    public class StandInCamera : IDisposable
    {
        static readonly XNamespace S = "http://www.w3.org/2003/05/soap-envelope";
        static readonly XNamespace Tds = "http://www.onvif.org/ver10/device/wsdl";
        static readonly XNamespace Trt = "http://www.onvif.org/ver10/media/wsdl";
        static readonly XNamespace Tptz = "http://www.onvif.org/ver20/ptz/wsdl";
        static readonly XNamespace Timg = "http://www.onvif.org/ver20/imaging/wsdl";
        static readonly XNamespace Tt = "http://www.onvif.org/ver10/schema";
        static readonly XNamespace Ter = "http://www.onvif.org/ver10/error";
        static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        static readonly XNamespace Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly string userName, password;
        private readonly object sync = new object();

        /// <param name="videoFile">H.264 Annex B stream the RTSP server sends</param>
        public StandInCamera(string videoFile, string userName, string password, int width, int height, int frameRate)
        {
            this.userName = userName;
            this.password = password;
            Width = width;
            Height = height;
            FrameRate = frameRate;
            Rtsp = new RtspServer(videoFile, frameRate, userName, password);

            int port = FreePort();
            BaseUri = "http://127.0.0.1:" + port + "/onvif/";
            listener.Prefixes.Add(BaseUri);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "StandInCamera" };
            thread.Start();
            Discovery = new DiscoveryResponder(DeviceUri);
        }

        public string BaseUri { get; private set; }
        public Uri DeviceUri { get { return new Uri(BaseUri + "device_service"); } }
        public RtspServer Rtsp { get; private set; }
        public DiscoveryResponder Discovery { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int FrameRate { get; private set; }

        /// <summary>Camera clock minus this machine's clock.</summary>
        public TimeSpan ClockOffset { get; set; }
        public DateTime Clock { get { return DateTime.UtcNow + ClockOffset; } }

        public float PanVelocity { get; private set; }
        public float TiltVelocity { get; private set; }
        public float ZoomVelocity { get; private set; }
        public int Reboots { get; private set; }
        public float Contrast { get; private set; } = 50;

        public void Dispose()
        {
            listener.Close();
            Rtsp.Dispose();
            Discovery.Dispose();
        }

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            var request = XDocument.Load(ctx.Request.InputStream);
            var body = request.Root.Element(S + "Body");
            var op = body.Elements().First();
            XElement reply;
            int status = 200;
            lock (sync)
            {
                if (op.Name.LocalName != "GetSystemDateAndTime" && !Authorized(request.Root.Element(S + "Header")))
                {
                    status = 500;
                    reply = Fault("NotAuthorized", "Sender not Authorized");
                }
                else
                {
                    reply = Reply(op);
                    if (reply == null)
                    {
                        status = 500;
                        reply = Fault("ActionNotSupported", "Optional Action Not Implemented");
                    }
                }
            }
            var envelope = new XElement(S + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", S.NamespaceName),
                new XElement(S + "Body", reply));
            var bytes = new UTF8Encoding(false).GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/soap+xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// WS-Security UsernameToken with a password digest, created within five minutes of the
        /// camera's clock.
        /// </summary>
        private bool Authorized(XElement header)
        {
            var token = header?.Element(Wsse + "Security")?.Element(Wsse + "UsernameToken");
            if (token == null)
                return false;
            string user = (string)token.Element(Wsse + "Username");
            string digest = (string)token.Element(Wsse + "Password");
            string nonce = (string)token.Element(Wsse + "Nonce");
            string created = (string)token.Element(Wsu + "Created");
            if (user != userName || digest == null || nonce == null || created == null)
                return false;
            DateTime time;
            if (!DateTime.TryParse(created, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time))
                return false;
            if (Math.Abs((time - Clock).TotalMinutes) > 5)
                return false;
            byte[] n = Convert.FromBase64String(nonce);
            byte[] text = Encoding.UTF8.GetBytes(created + password);
            using (var sha = SHA1.Create())
                return Convert.ToBase64String(sha.ComputeHash(n.Concat(text).ToArray())) == digest;
        }

        private XElement Fault(string subcode, string reason)
        {
            return new XElement(S + "Fault",
                new XElement(S + "Code", new XElement(S + "Value", "s:Sender"),
                    new XElement(S + "Subcode", new XElement(S + "Value", new XAttribute(XNamespace.Xmlns + "ter", Ter.NamespaceName), "ter:" + subcode))),
                new XElement(S + "Reason", new XElement(S + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), reason)));
        }

        private XElement Reply(XElement op)
        {
            XNamespace ns = op.Name.Namespace;
            switch (op.Name.LocalName)
            {
                case "GetSystemDateAndTime":
                    var now = Clock;
                    return new XElement(Tds + "GetSystemDateAndTimeResponse",
                        new XElement(Tds + "SystemDateAndTime",
                            new XElement(Tt + "DateTimeType", "Manual"),
                            new XElement(Tt + "DaylightSavings", "false"),
                            new XElement(Tt + "TimeZone", new XElement(Tt + "TZ", "UTC0")),
                            new XElement(Tt + "UTCDateTime",
                                new XElement(Tt + "Time", new XElement(Tt + "Hour", now.Hour), new XElement(Tt + "Minute", now.Minute), new XElement(Tt + "Second", now.Second)),
                                new XElement(Tt + "Date", new XElement(Tt + "Year", now.Year), new XElement(Tt + "Month", now.Month), new XElement(Tt + "Day", now.Day)))));
                case "SetSystemDateAndTime":
                    var utc = op.Element(Tds + "UTCDateTime");
                    if (utc != null)
                    {
                        var t = utc.Element(Tt + "Time");
                        var d = utc.Element(Tt + "Date");
                        var set = new DateTime((int)d.Element(Tt + "Year"), (int)d.Element(Tt + "Month"), (int)d.Element(Tt + "Day"),
                            (int)t.Element(Tt + "Hour"), (int)t.Element(Tt + "Minute"), (int)t.Element(Tt + "Second"), DateTimeKind.Utc);
                        // Only the UTC date and time is kept here, as an offset from this
                        // machine's clock; the request's DateTimeType, DaylightSavings and
                        // TimeZone are ignored, so GetSystemDateAndTime still reports Manual and
                        // UTC0 afterwards, where a real ONVIF camera stores the settings it is
                        // sent.
                        ClockOffset = set - DateTime.UtcNow;
                    }
                    return new XElement(Tds + "SetSystemDateAndTimeResponse");
                case "GetCapabilities":
                    return new XElement(Tds + "GetCapabilitiesResponse",
                        new XElement(Tds + "Capabilities",
                            new XElement(Tt + "Device", new XElement(Tt + "XAddr", BaseUri + "device_service")),
                            new XElement(Tt + "Imaging", new XElement(Tt + "XAddr", BaseUri + "imaging_service")),
                            new XElement(Tt + "Media", new XElement(Tt + "XAddr", BaseUri + "media_service")),
                            new XElement(Tt + "PTZ", new XElement(Tt + "XAddr", BaseUri + "ptz_service"))));
                case "GetDeviceInformation":
                    return new XElement(Tds + "GetDeviceInformationResponse",
                        new XElement(Tds + "Manufacturer", "StandIn"),
                        new XElement(Tds + "Model", "Camera"),
                        new XElement(Tds + "FirmwareVersion", "1.0"),
                        new XElement(Tds + "SerialNumber", "0001"),
                        new XElement(Tds + "HardwareId", "1"));
                case "SystemReboot":
                    Reboots++;
                    return new XElement(Tds + "SystemRebootResponse", new XElement(Tds + "Message", "Rebooting"));
                case "GetProfiles":
                    return new XElement(Trt + "GetProfilesResponse",
                        new XElement(Trt + "Profiles", new XAttribute("token", "profile_1"), new XAttribute("fixed", "true"),
                            new XElement(Tt + "Name", "MainStream"),
                            new XElement(Tt + "VideoSourceConfiguration", new XAttribute("token", "vsc_1"),
                                new XElement(Tt + "Name", "VideoSource"), new XElement(Tt + "UseCount", 1), new XElement(Tt + "SourceToken", "video_source_1")),
                            new XElement(Tt + "VideoEncoderConfiguration", new XAttribute("token", "vec_1"),
                                new XElement(Tt + "Name", "VideoEncoder"), new XElement(Tt + "UseCount", 1),
                                new XElement(Tt + "Encoding", "H264"),
                                new XElement(Tt + "Resolution", new XElement(Tt + "Width", Width), new XElement(Tt + "Height", Height)),
                                new XElement(Tt + "Quality", 5),
                                new XElement(Tt + "RateControl", new XElement(Tt + "FrameRateLimit", FrameRate), new XElement(Tt + "EncodingInterval", 1), new XElement(Tt + "BitrateLimit", 512)),
                                new XElement(Tt + "H264", new XElement(Tt + "GovLength", FrameRate), new XElement(Tt + "H264Profile", "Main")))));
                case "GetStreamUri":
                    return new XElement(Trt + "GetStreamUriResponse",
                        new XElement(Trt + "MediaUri",
                            new XElement(Tt + "Uri", Rtsp.Uri),
                            new XElement(Tt + "InvalidAfterConnect", "false"),
                            new XElement(Tt + "InvalidAfterReboot", "false"),
                            new XElement(Tt + "Timeout", "PT60S")));
                case "GetServiceCapabilities":
                    if (ns == Tptz)
                        return new XElement(Tptz + "GetServiceCapabilitiesResponse",
                            new XElement(Tptz + "Capabilities", new XAttribute("EFlip", "false"), new XAttribute("Reverse", "false")));
                    return null;
                case "ContinuousMove":
                    var velocity = op.Element(Tptz + "Velocity");
                    var panTilt = velocity?.Element(Tt + "PanTilt");
                    var zoom = velocity?.Element(Tt + "Zoom");
                    // Only the last requested velocities are stored; no position is tracked, and
                    // the ProfileToken and any Timeout are ignored, so the move never ends by
                    // itself here, unlike a camera that stops once the timeout runs out.
                    PanVelocity = panTilt == null ? 0 : (float)panTilt.Attribute("x");
                    TiltVelocity = panTilt == null ? 0 : (float)panTilt.Attribute("y");
                    ZoomVelocity = zoom == null ? 0 : (float)zoom.Attribute("x");
                    return new XElement(Tptz + "ContinuousMoveResponse");
                case "Stop":
                    if ((bool?)op.Element(Tptz + "PanTilt") ?? true)
                        PanVelocity = TiltVelocity = 0;
                    if ((bool?)op.Element(Tptz + "Zoom") ?? true)
                        ZoomVelocity = 0;
                    return new XElement(Tptz + "StopResponse");
                case "GetImagingSettings":
                    return new XElement(Timg + "GetImagingSettingsResponse",
                        new XElement(Timg + "ImagingSettings",
                            new XElement(Tt + "Brightness", 50), new XElement(Tt + "ColorSaturation", 50),
                            new XElement(Tt + "Contrast", Contrast), new XElement(Tt + "Sharpness", 50)));
                case "GetOptions":
                    var range = new Func<string, XElement>(n => new XElement(Tt + n, new XElement(Tt + "Min", 0), new XElement(Tt + "Max", 100)));
                    return new XElement(Timg + "GetOptionsResponse",
                        new XElement(Timg + "ImagingOptions", range("Brightness"), range("ColorSaturation"), range("Contrast"), range("Sharpness")));
                case "SetImagingSettings":
                    var contrast = op.Element(Timg + "ImagingSettings")?.Element(Tt + "Contrast");
                    // Only Contrast is kept, and with no check against the 0 to 100 range that
                    // GetOptions reports; the other settings in the request are dropped, so
                    // GetImagingSettings still returns 50 for brightness, saturation and
                    // sharpness.
                    if (contrast != null)
                        Contrast = (float)contrast;
                    return new XElement(Timg + "SetImagingSettingsResponse");
            }
            return null;
        }
    }
}
