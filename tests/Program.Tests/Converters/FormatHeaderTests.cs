using System;
using System.IO;
using System.Text;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Converters.EDF;
using Ralvidor.Converters.WinEEG;
using Xunit;

namespace Program.Tests.Converters
{
  public class FormatHeaderTests
  {
    static byte[] Write<T>(T value)
    {
      using (var stream = new MemoryStream())
      {
        BinarySerializer.WriteStruct(stream, value);
        return stream.ToArray();
      }
    }

    // The EDF+ export starts its file with this header: 256 bytes, version "0" and the channel
    // count as space-padded text in the last four bytes.
    [Fact]
    public unsafe void EdfHeaderIsTheFixed256BytesWithVersionAndChannelCount()
    {
      byte[] bytes = Write(new EDFplusHeader(3));

      Assert.Equal(256, bytes.Length);
      Assert.Equal("0       ", Encoding.ASCII.GetString(bytes, 0, 8));
      Assert.Equal("3   ", Encoding.ASCII.GetString(bytes, 252, 4));

      EDFplusHeader back = BinarySerializer.ReadStruct<EDFplusHeader>(new MemoryStream(bytes));
      int count;
      Assert.True(FixedBuffers.ReadEDFInt(back.ChannelsCount, out count, 4));
      Assert.Equal(3, count);
    }

    // The WinEEG montage extension as a file holds it: a 32 KB block with the channel count at 14
    // and the montage name at 3602.
    [Fact]
    public unsafe void WinEegMontageExtensionIsReadAtItsOffsets()
    {
      byte[] bytes = new byte[0x8000];
      bytes[14] = 19;
      Encoding.ASCII.GetBytes("Bipolar").CopyTo(bytes, 3602);

      EEGHeaderExtentions back = BinarySerializer.ReadStruct<EEGHeaderExtentions>(new MemoryStream(bytes));

      Assert.True(back.Valid);
      Assert.Equal(19, back.ChannelsCount);
      Assert.Equal("Bipolar", FixedBuffers.ReadCPPString(back.MontageName, Encoding.ASCII));
    }

    // The WinEEG header as a file holds it: the extension's 2-byte length at 44 and its offset at
    // 46, each read whole and apart from the other.
    [Fact]
    public void WinEegHeaderReadsExtensionLengthAndOffsetApart()
    {
      byte[] bytes = new byte[128];
      BitConverter.GetBytes((short)300).CopyTo(bytes, 44);
      BitConverter.GetBytes(70000).CopyTo(bytes, 46);

      EEGHeader back = BinarySerializer.ReadStruct<EEGHeader>(new MemoryStream(bytes));

      Assert.Equal(300, back.ExtensionLength);
      Assert.Equal(70000, back.ExtensionOffset);
    }
  }
}
