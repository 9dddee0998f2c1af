/*
 * Builds an MDFF 7 file in memory with one input chunk for one channel and reads it through the
 * internal MDFFFile. The first test checks the channel's name, rate, sample size and filters as
 * read back; the second checks that an unknown channel kind is refused with an encoded error.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.Converters.EDF;
using Xunit;

namespace Program.Tests.Converters
{
  // MDFFFile is what the MDFF importer reads a file through: header, chunk headers, then each
  // chunk's data (an internal class, reached here by reflection).
  public class MdffFileTests
  {
    // A double as the 10-byte extended real of the file.
    static void Extended(BinaryWriter w, double value)
    {
      // This rewrites the double as an 80-bit extended real, with the 64-bit mantissa first and
      // then the sign and exponent.
      long bits = BitConverter.DoubleToInt64Bits(value);
      // The exponent is rebiased from 1023 to 16383; for 70 = 1.09375 × 2^6 the field 1029 becomes
      // 16389.
      int exponent = (int)((bits >> 52) & 0x7FF) - 1023 + 16383;
      // The extended format stores the leading 1 explicitly at bit 63, and the 52-bit fraction is
      // shifted up by 11 to sit beneath it.
      ulong mantissa = (1UL << 63) | ((ulong)(bits & 0xFFFFFFFFFFFFFL) << 11);
      w.Write(mantissa);
      w.Write((short)(exponent | (value < 0 ? 0x8000 : 0)));
    }

    // An MDFF 7 file with one input chunk that describes one EEG channel.
    static byte[] MdffWithOneEegChannel(byte channelType)
    {
      var m = new MemoryStream();
      var w = new BinaryWriter(m);
      w.Write(Encoding.ASCII.GetBytes("MDFFEEG ")); w.Write((short)1); w.Write((short)107); w.Write((short)1);
      // The chunk length adds up the parts written after it, and 98 is the channel record's own
      // length, which is written again at its start.
      w.Write(Encoding.ASCII.GetBytes("INPT")); w.Write(12 + 4 + 8 + 98); w.Write((short)0); w.Write((short)0);
      w.Write(0);
      w.Write(8 + 98); w.Write(1);
      w.Write((short)98); w.Write(channelType); w.Write((short)5); w.Write((short)0);
      w.Write(Encoding.ASCII.GetBytes("Fp1\0")); w.Write(0);
      w.Write(500); w.Write((byte)2); w.Write((byte)1);
      // These are read back, in this order, as High, Low, Notch and UnitsPerSample.
      Extended(w, 70); Extended(w, 0.5); Extended(w, 50); Extended(w, 0.25);
      w.Write((byte)0); w.Write(new byte[30]);
      // The first of these values is the one read back as Phi.
      w.Write((short)90); w.Write((short)45); w.Write((short)1);
      return m.ToArray();
    }

    static object Load(byte[] bytes)
    {
      // The three calls follow the order the file is read in: header, then chunk headers, then the
      // chunks' data.
      object file = Internals.New("Ralvidor.Converters.MDFF.MDFFFile", new MemoryStream(bytes));
      Internals.Call(file, "LoadHeader");
      Internals.Call(file, "LoadChunks");
      Assert.True((bool)Internals.Call(file, "ReadHeaderChunks"));
      return file;
    }

    [Fact]
    public void InputChunkGivesTheChannelWithItsFilters()
    {
      // Channel kind 3 is accepted here as the EEG channel.
      object file = Load(MdffWithOneEegChannel(3));

      var channels = (IList)Internals.Get(file, "InputChannels");
      Assert.Equal(1, channels.Count);
      object ch = channels[0];
      Assert.Equal("Fp1", Internals.Get(ch, "Name"));
      Assert.Equal(500, Internals.Get(ch, "SamplingFrequency"));
      Assert.Equal(2, Internals.Get(ch, "BytesPerSample"));
      Assert.Equal(1, Internals.Get(ch, "Align"));
      Assert.Equal(70.0, Internals.Get(ch, "High"));
      Assert.Equal(0.5, Internals.Get(ch, "Low"));
      Assert.Equal(50.0, Internals.Get(ch, "Notch"));
      Assert.Equal(0.25f, Internals.Get(ch, "UnitsPerSample"));
      Assert.Equal(90.0, Internals.Get(ch, "Phi"));
    }

    [Fact]
    public void UnknownChannelKindIsRefused()
    {
      // Kind 9 is refused while the chunks are read, so no channel list is ever produced.
      var e = Assert.Throws<EncodedException>(() => Load(MdffWithOneEegChannel(9)));
      Assert.Equal(838874114u, e.Code);
    }
  }
}
