/*
 * Plain data holders: RtpSessionArgs collects the setup parameters for one media stream, and
 * RtpEvent carries a channel's event code, state, error and extra parameters.
 */
using System.Net;

namespace MediaLibrary
{
    class RtpSessionArgs
    {
        public string Hostname;
        public string RtspId;
        public string Url;
        public string ControlAttr;
        public MediaDescription MediaDescr;
        public IPAddress ServerIp;
        public string TransportResp;
    }

    class RtpEvent
    {
        public uint ChannelId;
        public RtpEventCode EventCode;
        public RtpState State;
        public RtpError Error;
        public object[] Params;
    }
}
