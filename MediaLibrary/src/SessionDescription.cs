/*
 * Parses SDP text (RFC 4566) into a session object with per-media sections. The SessionDescription
 * constructor splits the text into lines and walks them once, dispatching on each two-character
 * type prefix. Session-level fields are stored on the session itself until an accepted m= line
 * appears; after that, i=, c=, b=, k= and a= lines are forwarded to that media section through
 * MediaDescription.AddValue. MediaDescription.Create picks a video, audio or application subclass
 * from the first word of the m= line. The rtpmap, framerate and control attributes collected per
 * media are read back through the Get helpers, which return -1 or an empty string when a value is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace MediaLibrary
{

    /// <summary>
    /// One m= section of an SDP text: the four words of the media line plus the i=, c=, b=, k= and
    /// a= lines that follow it up to the next m= line.
    /// </summary>
    public class MediaDescription
    {
        /// <summary>
        /// Matched exactly and case-sensitively against the first word of an m= line in Create; any
        /// other word gives no media section.
        /// </summary>
        public const string Video = "video";
        public const string Audio = "audio";
        public const string Application = "application";

        /// <summary>
        /// Port, Protocol and Format have protected setters so the subclass constructors can fill
        /// them; MediaTitle and the other i/c/b/k values are set only through AddValue.
        /// </summary>
        public int Port { get; protected set; }

        public string Protocol { get; protected set; }

        public int Format { get; protected set; }
        
        public string MediaTitle { get; private set; }

        public string ConnectionInformation { get; private set; }

        public string BandwidthInformation { get; private set; }

        public string EncryptionKey { get; private set; }        

        /// <summary>
        /// Media-level a= attributes keyed by the text before the first colon. When a key repeats,
        /// the first value is kept, so of several rtpmap lines only the first is stored.
        /// </summary>
        public Dictionary<string, string> Attributes { get; protected set; }


        /// <summary>
        /// Virtual so each subclass reports a fixed type; the private setter is used only by the
        /// base constructors, and the subclasses' getters ignore it.
        /// </summary>
        public virtual string MediaType { get; private set; }

        /// <summary>
        /// Rebuilds the media line from the parsed fields, e.g. "video 5000 RTP/AVP 96". When
        /// MediaType is empty the result starts with a space, and a missing protocol is skipped
        /// without leaving a gap.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrEmpty(MediaType))
            {
                builder.Append(MediaType);
            }

            builder.Append(" " + Port.ToString());
            // Protocol
            if (!string.IsNullOrEmpty(Protocol))
            {
                builder.Append(" " + Protocol);
            }

            builder.Append(" " + Format.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// Every constructor runs this, including the subclasses through their implicit base call,
        /// so Attributes is never null.
        /// </summary>
        public MediaDescription()
        {
            Attributes = new Dictionary<string, string>();
        }

        public MediaDescription(string type, int port, string proto, int fmt)
            : this()
        {
            this.MediaType = type;
            this.Port = port;
            this.Protocol = proto;
            this.Format = fmt;
        }

        /// <summary>
        /// Parses a media line of the form "type port proto format". With fewer than four words the
        /// object keeps its defaults (null type and protocol, port and format 0). Only the fourth
        /// word is used as the format, so "video 5000 RTP/AVP 96 97" stores 96.
        /// </summary>
        public MediaDescription(string MediaNameAndTransport)
            : this()
        {
            // Empty input is rejected the same way as null.
            if (string.IsNullOrEmpty(MediaNameAndTransport))
            {
                throw new ArgumentNullException(MediaNameAndTransport);
            }
            
            var words = MediaNameAndTransport.Split(' ');

            // Проверка на количество
            if (words.Length >= 4)
            {
                var mediaType = words[0];
                var port = 0;                
                // TryParse writes 0 on failure, so a port with a count such as "5000/2" becomes 0.
                int.TryParse(words[1], out port);
                var proto = words[2];

                var format = -1;
                // The -1 start value does not survive a failed parse, because TryParse sets format
                // to 0; a non-numeric format word therefore gives 0.
                int.TryParse(words[3], out format);

                MediaType = mediaType;
                Port = port;
                Protocol = proto;
                Format = format;
            }
        }

        /// <summary>
        /// Factory used by the SDP parser. It returns null when the line has fewer than four words
        /// or the type is not one of the three constants, and a null string throws on Split. "audio
        /// 0 RTP/AVP 8" yields an AudioDescription with port 0 and format 8.
        /// </summary>
        public static MediaDescription Create(string mediaDescrStr)
        {
            MediaDescription description = null;
            var words = mediaDescrStr.Split(' ');

            // Проверка на количество
            if (words.Length >= 4)
            {
                var mediaType = words[0];
                var port = 0;
                int.TryParse(words[1], out port);
                var proto = words[2];

                var format = -1;
                int.TryParse(words[3], out format);

                if (mediaType == Video)
                {
                    description = new VideoDescription(port, proto, format);
                    return description;
                }
                if (mediaType == Audio)
                {
                    description = new AudioDescription(port, proto, format);
                    return description;
                }
                if (mediaType == Application)
                {
                    description = new ApplicationDescription(port, proto, format);
                    return description;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores one media-level line given its two-character prefix and the text after it.
        /// Prefixes other than i=, c=, b=, k= and a= are ignored, and i/c/b/k overwrite earlier
        /// values.
        /// </summary>
        public void AddValue(string field, string value)
        {
            switch (field)
            {
                case "i=":                                 
                    this.MediaTitle = value;
                    break;
                case "c=":
                    this.ConnectionInformation = value;
                    break;
                case "b=":
                    this.BandwidthInformation = value;
                    break;
                case "k=":
                    this.EncryptionKey = value;
                    break;
                case "a=":
                    // Splits at the first colon: "rtpmap:96 H264/90000" gives key "rtpmap" and
                    // value "96 H264/90000", while "recvonly" gives key "recvonly" with an empty
                    // value. A colon at index 0 is not treated as a separator, so the whole text
                    // becomes the key.
                    int index = value.IndexOf(":");
                    var key = value;
                    var val = string.Empty;
                    if (index > 0)
                    {
                        key = value.Substring(0, index);
                        index += 1;
                        val = value.Substring(index, value.Length - index);
                    }
                    // Duplicate keys are skipped rather than overwritten, so the first occurrence
                    // wins.
                    if (!Attributes.ContainsKey(key))
                    {
                        Attributes.Add(key, val);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the payload number from the stored rtpmap value: "96 H264/90000" gives 96. Returns
        /// -1 when there is no rtpmap, when it is empty or when it has no space; a non-numeric
        /// first word gives 0 because of TryParse.
        /// </summary>
        public int GetMediaFormatFromRtpmap()
        {
            int format = -1;
            if (Attributes.ContainsKey(MediaAttribute.Rtpmap))
            {
                string rtpmap = Attributes[MediaAttribute.Rtpmap];
                if (!string.IsNullOrEmpty(rtpmap))
                {
                    var rtpmapParts = rtpmap.Split(' ');
                    if (rtpmapParts.Length > 1)
                    {
                        int.TryParse(rtpmapParts[0], out format);
                    }
                }
            }
            return format;
        }

        /// <summary>
        /// Reads the clock rate after the first slash of the rtpmap encoding part: "96 H264/90000"
        /// gives 90000 and "0 PCMU/8000/1" gives 8000. The value must split into exactly two
        /// space-separated words, so a value with an extra space returns -1, as does one with no
        /// slash.
        /// </summary>
        public int GetSampleRate()
        {
            int clockRate = -1;
            if (Attributes.ContainsKey(MediaAttribute.Rtpmap))
            {
                string rtpmap = Attributes[MediaAttribute.Rtpmap];
                if (!string.IsNullOrEmpty(rtpmap))
                {
                    var rtpmapParts = rtpmap.Split(' ');
                    if (rtpmapParts.Length == 2)
                    {
                        var rateAndChannelsNum = rtpmapParts[1].Split('/');
                        if (rateAndChannelsNum.Length > 1)
                        {
                            int.TryParse(rateAndChannelsNum[1], out clockRate);
                        }
                    }
                }
            }
            return clockRate;
        }

        /// <summary>
        /// Returns the encoding name before the first slash, e.g. "H264" for "96 H264/90000".
        /// Returns an empty string when rtpmap is missing or does not have exactly two words.
        /// </summary>
        public string GetMimeType()
        {
            string type = string.Empty;
            if (Attributes.ContainsKey(MediaAttribute.Rtpmap))
            {
                string rtpmap = Attributes[MediaAttribute.Rtpmap];
                if (!string.IsNullOrEmpty(rtpmap))
                {
                    var rtpmapParts = rtpmap.Split(' ');
                    if (rtpmapParts.Length == 2)
                    {
                        type = rtpmapParts[1].Split('/')[0];
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Parses the framerate attribute as an integer: "25" gives 25, while a fractional value
        /// such as "29.97" fails to parse and gives 0. Returns -1 when the attribute is absent.
        /// </summary>
        public int GetFramrate()
        {
            int framerate = -1;
            if (Attributes.ContainsKey(MediaAttribute.Framerate))
            {
                int.TryParse(Attributes[MediaAttribute.Framerate], out framerate);               
            }
            return framerate;
        }

        /// <summary>
        /// Returns the control attribute as stored, or an empty string when it is absent.
        /// </summary>
        public string GetControlAttr()
        {
            if (Attributes.ContainsKey(MediaAttribute.Control))
            {          
                return Attributes[MediaAttribute.Control];                
            }
            return string.Empty;
        }
    }



    /// <summary>
    /// The constructor implicitly calls the base parameterless constructor, which creates
    /// Attributes; MediaType always reports "video".
    /// </summary>
    public class VideoDescription : MediaDescription
    {
        public VideoDescription(int port, string proto, int fmt)
        {
            this.Port = port;
            this.Protocol = proto;
            this.Format = fmt;
        }

        public override string MediaType
        {
            get
            {
                return Video;
            }
        }
    }

    /// <summary>
    /// Same shape as VideoDescription; MediaType always reports "audio".
    /// </summary>
    class AudioDescription:MediaDescription
    {
        public AudioDescription(int port, string proto, int fmt)
        {
            this.Port = port;
            this.Protocol = proto;
            this.Format = fmt;
        }

        public override string MediaType
        {
            get
            {
                return Audio;
            }
        }
    }

    /// <summary>
    /// Same shape as VideoDescription; MediaType always reports "application".
    /// </summary>
    class ApplicationDescription : MediaDescription
    {
        public ApplicationDescription(int port, string proto, int fmt)
        {
            this.Port = port;
            this.Protocol = proto;
            this.Format = fmt;
        }

        public override string MediaType
        {
            get
            {
                return Application;
            }
        }
    }

    /// <summary>
    /// The constants are attribute names used as keys into the Attributes dictionaries of sessions
    /// and media sections.
    /// </summary>
    public class MediaAttribute
    {
        public const string Framerate = "framerate";
        public const string Control = "control";
        public const string Rtpmap = "rtpmap";
        public const string Fmtp = "fmtp";

        public string Name { get; set; }

        public static MediaAttribute Create(string Name, string Value)
        {
            if (Name == Rtpmap)
            {
                var attr = new RtpmapAttribute(Value);
            }
            return null;
        }
    }

    /// <summary>
    /// Parses an rtpmap value such as "96 H264/90000" into PayloadType 96, EncodingName "H264" and
    /// ClockRate 90000, and keeps the raw text in OriginalString.
    /// </summary>
    class RtpmapAttribute : MediaAttribute
    {
        public int PayloadType { get; set; }
        public string EncodingName { get; set; }
        public readonly string OriginalString;

        public int ClockRate { get; set; }

        public RtpmapAttribute(string OriginalString)
        {
            this.OriginalString = OriginalString;
            if (!string.IsNullOrEmpty(OriginalString))
            {
                var words = OriginalString.Split(' ');
                // Needs at least two space-separated words; otherwise every parsed property stays
                // at its default.
                if (words.Length > 1)
                {
                    var type = words[0];
                    var payloadType = -1;
                    int.TryParse(type, out payloadType);
                    this.PayloadType = payloadType;

                    var codecAndClockRate = words[1].Split('/');
                    // Encoding name and clock rate are set only when a slash is present, so "96
                    // H264" gives PayloadType 96 with EncodingName null and ClockRate 0.
                    if (codecAndClockRate.Length > 1)
                    {
                        this.EncodingName = codecAndClockRate[0];
                        var clockRate = -1;
                        // TryParse overwrites the -1 with 0 when the rate is not numeric.
                        int.TryParse(codecAndClockRate[1], out clockRate);
                        this.ClockRate = clockRate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// RFC4566 
    /// https://tools.ietf.org/html/rfc4566
    /// </summary>
    public class SessionDescription
    {
        /// <summary>
        /// ContentBase and OriginalSdpText are set only by the parsing constructor and stay null
        /// when the parameterless constructor is used.
        /// </summary>
        public readonly string ContentBase;
        public readonly string OriginalSdpText;

        public string ProtocolVersion { get; private set; }
        public string Owner { get; private set; }
        public string SessionName { get; private set; }
        public string SessionInformation { get; private set; }
        public string URI { get; private set; }
        public string EmailAddress { get; private set; }
        public string PhoneNumber { get; private set; }
        public string ConnectionInformation { get; private set; }
        public string BandwidthInformation { get; private set; }
        public string TimeZoneAdjustments { get; private set; }
        public string EncryptionKey { get; private set; }
        
        /// <summary>
        /// Session-level a= attributes. They are filled from a= lines that come before the first
        /// accepted m= line, or after an m= line whose type Create rejects, and the first value per
        /// key wins.
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }
        /// <summary>
        /// One entry per t= line, in text order; r= lines attach to the entry created by the latest
        /// t= line.
        /// </summary>
        public List<TimeDescription> TimeDescriptions { get; private set; }
        /// <summary>
        /// Only media sections whose type Create recognizes are added.
        /// </summary>
        public List<MediaDescription> MediaDescriptions { get; private set; }

        /// <summary>
        /// Builds an empty description with no text, so ToString then returns null.
        /// </summary>
        public SessionDescription()
        {
            Attributes = new Dictionary<string, string>();
            TimeDescriptions = new List<TimeDescription>();
            MediaDescriptions = new List<MediaDescription>();
        }

        /// <summary>
        /// Both arguments are required, and empty strings are rejected as if null. The text is
        /// parsed immediately, so every property is filled once construction returns.
        /// </summary>
        public SessionDescription(string ContentBase, string SdpText)
        {
            if (string.IsNullOrEmpty(ContentBase))
            {
                throw new ArgumentNullException("ContentBase");
            }
            this.ContentBase = ContentBase;

            if (string.IsNullOrEmpty(SdpText))
            {
                throw new ArgumentNullException("SdpText");
            }
            this.OriginalSdpText = SdpText;
            Attributes = new Dictionary<string, string>();
            TimeDescriptions = new List<TimeDescription>();
            MediaDescriptions = new List<MediaDescription>();            
                
            ParseSdpText();
        }

        /// <summary>
        /// Single pass over the lines that tracks the current media section and the current time
        /// description. Whether i=, c=, b=, k= and a= lines go to the session or to a media section
        /// depends only on whether an accepted m= line has been seen.
        /// </summary>
        private void ParseSdpText()
        {
            // Lines must end with "\r\n", as RFC 4566 writes them. With other line endings
            // the whole text is read as one field.
            var mySdpDescFields = OriginalSdpText.Split(new string[] { "\r\n" },StringSplitOptions.None);
            if (mySdpDescFields == null || mySdpDescFields.Length == 0)
            {
                throw new InvalidOperationException("SdpString");
            }

            MediaDescription currentMedia = null;
            TimeDescription currentTimeDesc = null;

            for (int i = 0; i < mySdpDescFields.Length; ++i)
            {
                var field = mySdpDescFields[i];

                // Skips blank lines, including the empty element left after a trailing CRLF, and
                // any line too short to hold a type prefix.
                if (string.IsNullOrEmpty(field) || field.Length<2)
                {
                    continue;
                }

                // The first two characters select the field: "a=rtpmap:96 H264/90000" gives type
                // "a=" and value "rtpmap:96 H264/90000". A line with a space before the equals
                // sign matches no case and is ignored.
                var type = field.Substring(0, 2);
                var value = field.Substring(2);

                switch (type)
                {
                    // The v=, o=, s=, u=, e=, p= and z= fields are stored only at session level,
                    // and a later line of the same type overwrites the earlier value.
                    case "v=":
                        ProtocolVersion = value;
                        break;
                    case "o=":
                        Owner = value;
                        break;
                    case "s=":
                        SessionName = value;
                        break;
                    case "i=":
                        // Inside a media section the title goes to that section, so it never
                        // overwrites SessionInformation.
                        if (currentMedia != null)
                        {
                            currentMedia.AddValue(type, value);
                        }
                        else
                        {
                            SessionInformation = value;
                        }
                        break;
                    case "u=":
                        URI = value;                        
                        break;
                    case "e=":
                        EmailAddress = value;                        
                        break;
                    case "p=":
                        PhoneNumber = value;
                        break;
                    case "c=":
                        if (currentMedia != null)
                        {                            
                            currentMedia.AddValue(type, value);
                        }
                        else
                        {                            
                            ConnectionInformation = value;
                        }
                        break;
                    case "b=":
                        if (currentMedia != null)
                        {
                            currentMedia.AddValue(type, value);
                        }
                        else
                        {
                            BandwidthInformation = value;
                        }
                    break;
                    case "t=":
                    {
                        // Each t= line starts a new time description, even when it appears after
                        // m= lines.
                        currentTimeDesc = new TimeDescription(value);
                        TimeDescriptions.Add(currentTimeDesc);
                    }
                    break;
                    case "r=":
                    {
                        // An r= line that comes before any t= line is dropped.
                        if (currentTimeDesc != null)
                        {
                            currentTimeDesc.Repetitions.Add(value);
                        }
                    }
                    break;
                    // The "z=" line adjusts the Network Time Protocol (NTP) timestamps of the session for times 
                    //  before or after the session transmission. This field is used when a session such as a
                    //  pre-recorded TV program that is rerun at a later point in time requires that the time of day
                    //  should be consistent with the original session rather than actual transmit time. 
                    case "z=":
                    {
                        TimeZoneAdjustments = value;                        
                    }
                    break;
                    case "k=":
                    {
                        if (currentMedia != null)
                        {
                            currentMedia.AddValue(type, value);
                        }
                        else
                        {
                            EncryptionKey = value;
                        }
                    }
                    break;
                    case "a=":
                    {
                        if (currentMedia != null)
                        {
                            currentMedia.AddValue(type, value);
                        }
                        else
                        {
                            // Same colon split and first-wins rule as MediaDescription.AddValue,
                            // applied to the session's own Attributes.
                            int index = value.IndexOf(":");
                            var key = value;
                            var val = string.Empty;
                            if (index>0)
                            {
                                key = value.Substring(0, index);
                                index += 1;
                                val = value.Substring(index, value.Length - index);
                            }
                            if (!Attributes.ContainsKey(key))
                            {
                                Attributes.Add(key, val);
                            }
                        }
                    }
                    break;
                    case "m=":
                    {
                        /*audio port proto format */
                        var media = MediaDescription.Create(value);

                        // Assigned even when Create returns null, so the lines after an m= line
                        // with an unrecognized type such as "text" fall back to session level
                        // until the next accepted m= line.
                        currentMedia = media;
                        if (media != null)
                        {
                            MediaDescriptions.Add(currentMedia);
                        }
                    }
                    break;
                    default:
                    break;
                }
            }
        }

        public override string ToString()
        {
            // Returns the raw text given to the constructor, not a rebuild from the parsed fields.
            return OriginalSdpText;
        }

    }

    /// <summary>
    /// The raw t= value and the r= lines that followed it, kept as unparsed strings.
    /// </summary>
    public class TimeDescription
    {        
        public string Time { get; private set; }
        /// <summary>
        /// Public field created by both constructors; callers may replace it.
        /// </summary>
        public List<string> Repetitions;

        /// <summary>
        /// Leaves Time null.
        /// </summary>
        public TimeDescription()
        {
            Repetitions = new List<string>();
        }

        public TimeDescription(string time)
        {
            this.Time = time;
            Repetitions = new List<string>();
        }
    }
}
