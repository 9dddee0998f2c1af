/*
 * Builds a fixed-width EDF+ header in memory and drives the internal EDFileDef class through
 * reflection. A valid header must parse into its channel fields and serialize back to identical
 * bytes. A header whose count or channel number is not numeric must throw EncodedException with
 * the general error code.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.Converters.EDF;
using Xunit;

namespace Program.Tests.Converters
{
  // EDFileDef is the EDF importer's and exporter's view of the header and channel table (an
  // internal class, reached here by reflection).
  public class EdfFileDefTests
  {
    static object Read(byte[] bytes)
    {
      return Internals.New("Ralvidor.Converters.EDF.EDFileDef", new MemoryStream(bytes));
    }

    /// <summary>
    /// Pads with blanks or cuts the value to the exact width; for example "Fp1" at width 16 becomes
    /// Fp1 followed by 13 blanks.
    /// </summary>
    static string Field(string value, int width)
    {
      return value.PadRight(width).Substring(0, width);
    }

    // A two-channel EDF+ header: one EEG signal and the annotations channel.
    internal static byte[] EdfHeader()
    {
      var s = new StringBuilder();
      s.Append(Field("0", 8)).Append(Field("X X X X", 80)).Append(Field("Startdate 13-DEC-2026 X X X", 80));
      // The header is 768 bytes: the 256-byte main header plus 256 bytes for each of the two
      // channels.
      s.Append(Field("13.12.26", 8)).Append(Field("23.50.00", 8)).Append(Field("768", 8));
      s.Append(Field("EDF+C", 44)).Append(Field("1", 8)).Append(Field("1", 8)).Append(Field("2", 4));
      string[][] channels =
      {
        new[] { "Fp1", "AgAgCl electrode", "uV", "-500", "500", "-32768", "32767", "HP:0.5Hz LP:70Hz", "256" },
        new[] { "EDF Annotations", "", "", "-1", "1", "-32768", "32767", "", "60" },
      };
      // The per-channel widths add up to 224, and with the 32 reserved bytes below that makes 256.
      // Each field is written for all channels before the next field starts, which is the EDF
      // order.
      int[] widths = { 16, 80, 8, 8, 8, 8, 8, 80, 8 };
      for (int f = 0; f < widths.Length; f++)
        foreach (var ch in channels)
          s.Append(Field(ch[f], widths[f]));
      foreach (var ch in channels)
        s.Append(Field("", 32));
      return Encoding.ASCII.GetBytes(s.ToString());
    }

    [Fact]
    public void ChannelTableIsReadAndWrittenBackByteForByte()
    {
      byte[] bytes = EdfHeader();
      object def = Read(bytes);

      var channels = ((Array)Internals.Get(def, "Channels")).Cast<object>().ToArray();
      Assert.Equal(2, channels.Length);
      Assert.Equal("Fp1", Internals.Get(channels[0], "ChannelName"));
      Assert.Equal("AgAgCl electrode", Internals.Get(channels[0], "ElectrodeType"));
      Assert.Equal("uV", Internals.Get(channels[0], "PhysicalDimension"));
      // Numeric text fields parse into typed values: the physical bounds as float, the digital
      // bounds and samples per block as int.
      Assert.Equal(-500f, Internals.Get(channels[0], "PhysicalMinimum"));
      Assert.Equal(500f, Internals.Get(channels[0], "PhysicalMaximum"));
      Assert.Equal(-32768, Internals.Get(channels[0], "DigitalMinimum"));
      Assert.Equal(32767, Internals.Get(channels[0], "DigitalMaximum"));
      Assert.Equal(256, Internals.Get(channels[0], "TicksPerBlock"));
      Assert.Equal(EDFConst.AnnotationsChannelName, Internals.Get(channels[1], "ChannelName"));
      Assert.Equal(60, Internals.Get(channels[1], "TicksPerBlock"));

      var written = new MemoryStream();
      Internals.Call(def, "Serialize", written);
      // The exact byte match shows that Serialize keeps every width and padding the reader saw.
      Assert.Equal(bytes, written.ToArray());
    }

    // A header whose channel count or a channel's number does not parse is refused with the
    // general error.
    [Theory]
    [InlineData(252, "x   ")]
    [InlineData(256 + 2 * (16 + 80 + 8), "abc     ")]
    [InlineData(256 + 2 * (16 + 80 + 8 + 8 + 8 + 8) + 8, "3276x   ")]
    public void BrokenHeaderIsRefused(int offset, string text)
    {
      // Offset 252 is the 4-byte channel count. 256 + 2*(16+80+8) = 464 is the first channel's
      // physical minimum. 256 + 2*(16+80+8+8+8+8) + 8 = 520 is the second channel's digital
      // maximum.
      byte[] bytes = EdfHeader();
      Encoding.ASCII.GetBytes(text).CopyTo(bytes, offset);

      var e = Assert.Throws<EncodedException>(() => Read(bytes));
      Assert.Equal(CommonResult.RESULT_CODE_GENERAL_ERROR, e.Code);
    }
  }
}
