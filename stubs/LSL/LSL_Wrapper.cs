// Stand-in for the Lab Streaming Layer binding (liblsl): no LSL network here; no stream is ever found, outlets reach nobody.
using System;
using System.Diagnostics;
using System.Threading;
using System.Xml.Linq;

/// <summary>
/// The Lab Streaming Layer calls the program makes: stream descriptions, outlets that send
/// samples, inlets that receive them, stream lookup and the LSL clock.
/// </summary>
public static class LSL_Wrapper
{
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public enum channel_format_t
    {
        cf_float32 = 1,
        cf_double64 = 2,
        cf_string = 3,
        cf_int32 = 4,
        cf_int16 = 5,
        cf_int8 = 6,
        cf_int64 = 7,
        cf_undefined = 0,
    }

    /// <summary>Seconds on the LSL clock (a monotonic clock of this machine).</summary>
    public static double local_clock()
    {
        return clock.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// The streams whose property prop has the value value, waiting up to timeout seconds for
    /// minimum of them. No stream is ever found here: the wait runs out and none is returned.
    /// </summary>
    public static StreamInfo[] resolve_stream(string prop, string value, int minimum = 1, double timeout = 1.0e5)
    {
        Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, Math.Min(timeout, int.MaxValue / 1000.0))));
        return new StreamInfo[0];
    }

    /// <summary>A stream that stopped sending.</summary>
    public class LostException : Exception
    {
        public LostException()
            : base("The stream has been lost.")
        {
        }
    }

    /// <summary>A node of a stream's description (an XML element).</summary>
    public class XMLElement
    {
        private readonly XElement element;

        internal XMLElement(XElement element)
        {
            this.element = element;
        }

        public XMLElement append_child(string name)
        {
            XElement child = new XElement(name);
            element.Add(child);
            return new XMLElement(child);
        }

        public XMLElement append_child_value(string name, string value)
        {
            element.Add(new XElement(name, value));
            return this;
        }
    }

    /// <summary>What a stream is: name, type, channels, rate, sample format, source and description.</summary>
    public class StreamInfo
    {
        private readonly string streamName;
        private readonly string streamType;
        private readonly int channelCount;
        private readonly double nominalSrate;
        private readonly channel_format_t channelFormat;
        private readonly string sourceId;
        private readonly string streamUid = Guid.NewGuid().ToString();
        private readonly double createdAt = local_clock();
        private readonly XElement description = new XElement("desc");

        public StreamInfo(string name, string type, int channel_count = 1, double nominal_srate = 0, channel_format_t channel_format = channel_format_t.cf_float32, string source_id = "")
        {
            streamName = name;
            streamType = type;
            channelCount = channel_count;
            nominalSrate = nominal_srate;
            channelFormat = channel_format;
            sourceId = source_id ?? "";
        }

        public string name() { return streamName; }
        public string type() { return streamType; }
        public int channel_count() { return channelCount; }
        public double nominal_srate() { return nominalSrate; }
        public channel_format_t channel_format() { return channelFormat; }
        public string source_id() { return sourceId; }
        public string uid() { return streamUid; }
        public double created_at() { return createdAt; }

        public XMLElement desc()
        {
            return new XMLElement(description);
        }

        /// <summary>The description as the XML header LSL sends with a stream.</summary>
        public string as_xml()
        {
            return new XElement("info",
                new XElement("name", streamName),
                new XElement("type", streamType),
                new XElement("channel_count", channelCount),
                new XElement("nominal_srate", nominalSrate),
                new XElement("channel_format", channelFormat.ToString().Substring(3)),
                new XElement("source_id", sourceId),
                new XElement("uid", streamUid),
                new XElement("created_at", createdAt),
                description).ToString();
        }
    }

    /// <summary>Sends a stream's samples; with no LSL network they reach nobody.</summary>
    public class StreamOutlet
    {
        private readonly StreamInfo streamInfo;

        public StreamOutlet(StreamInfo info, int chunk_size = 0, int max_buffered = 360)
        {
            streamInfo = info;
        }

        public void push_sample(float[] data)
        {
        }

        public StreamInfo info()
        {
            return streamInfo;
        }
    }

    /// <summary>Receives a stream's samples; with no LSL network none arrives, and each pull waits out its timeout.</summary>
    public class StreamInlet : IDisposable
    {
        private readonly StreamInfo streamInfo;
        private readonly ManualResetEvent closed = new ManualResetEvent(false);

        public StreamInlet(StreamInfo info, int max_buflen = 360, int max_chunklen = 0, bool recover = true)
        {
            streamInfo = info;
        }

        public StreamInfo info(double timeout = 1.0e5)
        {
            return streamInfo;
        }

        public void open_stream(double timeout = 1.0e5)
        {
            closed.Reset();
        }

        public void close_stream()
        {
            closed.Set();
        }

        /// <summary>The offset of the sender's clock: none is known, so the wait runs out.</summary>
        public double time_correction(double timeout = 1.0e5)
        {
            Wait(timeout);
            throw new TimeoutException("The time correction timed out.");
        }

        /// <summary>The time stamp of the sample received, or 0 when none came within timeout.</summary>
        public double pull_sample(string[] sample, double timeout = 1.0e5)
        {
            Wait(timeout);
            return 0;
        }

        /// <summary>The number of samples received within timeout.</summary>
        public int pull_chunk(float[,] data_buffer, double[] timestamp_buffer, double timeout = 0.0)
        {
            Wait(timeout);
            return 0;
        }

        private void Wait(double timeout)
        {
            closed.WaitOne(TimeSpan.FromSeconds(Math.Max(0, Math.Min(timeout, int.MaxValue / 1000.0))));
        }

        public void Dispose()
        {
            closed.Set();
        }
    }
}
