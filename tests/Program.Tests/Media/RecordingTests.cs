/*
 * Exercises the recording side with synthetic input. A muxer is fed 64-byte packets with 90 kHz
 * timestamps across the 32-bit wrap, and the test reads the event code that each write returns. It
 * also covers the internal file writer reached by reflection, the parsing of an RTSP reply, the
 * clock rate chosen for a wideband G.711 payload, and the names that enums print and serialize
 * under. The muxer must be called in order: Init, AddStream, Open, WritePacket and Close.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using FFmpegWrapper;
using MediaLibrary;
using MediaLibraryContracts;
using Xunit;

namespace Program.Tests.Media
{
  // Recording: camera packets (90 kHz RTP times) go into Matroska files cut into segments.
  public class RecordingTests
  {
    static MediaPacket Packet(long rtpTime, bool key)
    {
      // A key frame is flagged by 1 in the third argument; index 0 is the single stream that
      // AddStream returned.
      var packet = new MediaPacket(64, rtpTime, key ? 1 : 0, 0) { index = 0 };
      // Fills the unmanaged buffer with bytes 0 to 63, so every packet carries the same non-empty
      // payload.
      for (int i = 0; i < 64; i++)
        Marshal.WriteByte(packet.data, i, (byte)i);
      return packet;
    }

    [Fact]
    public void MuxerCutsSegmentsAtTheFirstKeyFrameAfterTheDuration()
    {
      string dir = MediaFiles.NewFolder();
      var muxer = new FFMuxer();
      muxer.Init(Path.Combine(dir, "rec.mkv"));
      Assert.Equal(0, muxer.AddStream(new VideoContext { CodecId = CodecId.MPEG4, Width = 160, Height = 120, ClockRate = 90000 }));
      // 1000 is the segment length: frames are 9000 ticks apart at 90 kHz (0.1 s), so the cut
      // lands on frame 10, and the next file is named for 1000 ms, which is 0.017 minutes.
      muxer.Open(1000);
      string first = muxer.CurrentFileName;

      // A packet before any key frame is dropped; RTP time wraps past 2^32 on the way.
      long start = uint.MaxValue - 9000L * 5;
      // This packet is 9000 ticks before start and is not a key frame, so no segment has begun and
      // the packet is only dropped.
      Assert.Equal(FFMuxer.EventCode.DROP_PKT, muxer.WritePacket(Packet(start - 9000, false)));
      var codes = new FFMuxer.EventCode[15];
      for (int i = 0; i < codes.Length; i++)
        codes[i] = muxer.WritePacket(Packet((start + 9000L * i) & 0xFFFFFFFF, i % 5 == 0));
      muxer.Close();
      muxer.Dispose();

      // HasFlag, because the first kept write may carry other flags alongside EV_SEG_FIRSTTS.
      Assert.True(codes[0].HasFlag(FFMuxer.EventCode.EV_SEG_FIRSTTS));
      // 1 s later (frame 10 at 10 frames a second) the key frame closes the segment and opens the next.
      for (int i = 1; i < 10; i++)
        Assert.Equal(FFMuxer.EventCode.OK, codes[i]);
      // Frame 5 is a key frame, but at 0.5 s it is too early to cut, so it stays OK; frame 10, at
      // exactly 1 s, both closes and opens a segment.
      Assert.True(codes[10].HasFlag(FFMuxer.EventCode.EV_SEG_CLOSING) && codes[10].HasFlag(FFMuxer.EventCode.EV_SEG_OPENING));
      Assert.Equal(1000, muxer.SegmentOffset);
      // The file name carries the segment start in minutes with three decimals: offset 0 gives
      // rec_0.000min.mkv.
      Assert.Equal(Path.Combine(dir, string.Format("rec_{0:0.000}min.mkv", 0.0)), first);
      Assert.Equal(Path.Combine(dir, string.Format("rec_{0:0.000}min.mkv", 1000 / 60000.0)), muxer.CurrentFileName);
      Assert.True(File.Exists(first) && File.Exists(muxer.CurrentFileName));
    }

    /// <summary>
    /// Supplies a fixed MPEG-4 stream description, while DataReceived ignores subscribers, so the
    /// writer never gets a packet.
    /// </summary>
    class PacketSource : IMediaPacketSource<VideoContext>
    {
      public VideoContext Context { get; } = new VideoContext { CodecId = CodecId.MPEG4, Width = 160, Height = 120, ClockRate = 90000 };
      public event DataRecieveHandler<MediaPacket> DataReceived { add { } remove { } }
    }

    [Fact]
    public void WriterClosedRightAfterItStartsEnds()
    {
      // The recording writer (internal to MediaLibrary), closed before its thread has run.
      var type = typeof(RtspResponse).Assembly.GetType("MediaLibrary.FileWriter");
      // true lets Activator use a non-public constructor.
      object writer = Activator.CreateInstance(type, true);
      var sources = new IMediaPacketSource<MediaContext>[] { new PacketSource() };
      // Methods are looked up by name only, so an overload of Run or Close would make GetMethod
      // throw AmbiguousMatchException.
      type.GetMethod("Run").Invoke(writer, new object[] { sources, Path.Combine(MediaFiles.NewFolder(), "rec.mkv"), TimeSpan.Zero });
      type.GetMethod("Close").Invoke(writer, null);
      var state = type.GetProperty("State");
      var watch = System.Diagnostics.Stopwatch.StartNew();
      // Polls every 10 ms for up to 5 s and compares the state by its name, since its enum type is
      // not referenced here.
      while (state.GetValue(writer).ToString() != "Closed" && watch.ElapsedMilliseconds < 5000)
        System.Threading.Thread.Sleep(10);
      Assert.Equal("Closed", state.GetValue(writer).ToString());
    }

    [Fact]
    public void RtspReplyGivesStatusSessionAndMethods()
    {
      // Content-Length 4 matches the body v=0\n exactly, after the blank CRLF line that ends the
      // headers.
      var reply = RtspResponse.Parse("RTSP/1.0 200 OK\r\nCSeq: 3\r\nSession: 12345678;timeout=60\r\n" +
        "Public: OPTIONS, DESCRIBE, SETUP, PLAY\r\nContent-Length: 4\r\n\r\nv=0\n");
      Assert.Equal(RtspStatusCode.Ok, reply.StatusCode);
      Assert.Equal(3, reply.CSeq);
      // The session ID is kept without its ;timeout=60 parameter.
      Assert.Equal("12345678", reply.Session);
      Assert.Equal(new[] { "OPTIONS", "DESCRIBE", "SETUP", "PLAY" }, reply.Public);
      Assert.Equal("v=0\n", reply.Body);
      // A status line of another protocol is refused with FormatException.
      Assert.Throws<FormatException>(() => RtspResponse.Parse("HTTP/1.1 200 OK\r\n\r\n"));
    }

    [Fact]
    public void WidebandG711TrackRunsOnItsSixteenKilohertzClock()
    {
      // RFC 5391 (G.711.1): PCMU-WB and PCMA-WB carry a 16 kHz RTP clock.
      var description = MediaDescription.Create("audio 0 RTP/AVP 97");
      // The rtpmap gives dynamic payload 97 the name PCMU-WB at 16000; the context reports that
      // rate, and its codec as plain G711.
      description.AddValue("a=", "rtpmap:97 PCMU-WB/16000");
      var context = new RFC5391PayloadHandler().CreateContext(description);
      Assert.Equal(16000, context.ClockRate);
      Assert.Equal(CodecId.G711, context.CodecId);
    }

    // The media codes' own names (and those of the module, splash and built-in object kinds) print
    // and are written under that name; the names the other files use stand beside them as aliases.
    [Fact]
    public void EnumsOwnNamesPrintAndAreWritten()
    {
      // For each listed name, both ToString and the element text written by XmlSerializer must
      // equal the name; joining the two strings checks both at once, so Mjpeg must yield "Mjpeg
      // Mjpeg".
      var ownNames = new System.Collections.Generic.Dictionary<Type, string>
      {
        { typeof(CodecId), "None Mjpeg Mpeg4 H264 ALaw Aac Hevc" },
        { typeof(PixelFmt), "Yuv420P Bgr24 Rgb24 Bgra32 Rgba32" },
        { typeof(SampleFmt), "None Unsigned8Bit Signed16Bit Signed32Bit Float Double" },
        { typeof(MediaProcessorCommand), "MkValidate" },
        { typeof(AudioCodecType), "None AAC" },
        { typeof(VideoCodecType), "None JPEG MPEG4" },
        { typeof(FFMuxer.EventCode), "FATAL NEW_SEG CLOSE_SEG FIRST_TS" },
        { typeof(Ralvidor.EEG9.InstanceCoordinator.ApplicationModuleType), "View" },
        { typeof(Ralvidor.EEG9.Dialogs.SplashMode), "Creating" },
        { typeof(TaldaNor.Configuration.BuilInType), "IdentifyCard" },
      };
      foreach (var pair in ownNames)
        foreach (string name in pair.Value.Split(' '))
        {
          // Enum.Parse throws for an unknown name, so every listed name must exist on its type.
          object value = Enum.Parse(pair.Key, name);
          var xml = new StringWriter();
          new System.Xml.Serialization.XmlSerializer(pair.Key).Serialize(xml, value);
          Assert.Equal(name + " " + name, value + " " + System.Xml.Linq.XElement.Parse(xml.ToString()).Value);
        }
    }
  }
}
