using System.Collections;
using System.IO;
using System.Text;
using Ralvidor.Converters.WinEEG;
using Xunit;

namespace Program.Tests.Converters
{
  // EEGFileLoader reads a WinEEG file for the WinEEG importer: header, examination, montage,
  // then one 64-byte record a channel.
  public class WinEegFileTests
  {
    static byte[] WinEegFile(params string[] channels)
    {
      var m = new MemoryStream();
      var header = new byte[128];
      header[2] = (byte)channels.Length;
      m.Write(header, 0, header.Length);
      m.Write(new byte[512 + 512], 0, 1024);
      foreach (string name in channels)
      {
        var channel = new byte[64];
        Encoding.ASCII.GetBytes(name).CopyTo(channel, 0);
        m.Write(channel, 0, channel.Length);
      }
      return m.ToArray();
    }

    static object Loader(byte[] bytes)
    {
      return Internals.New("Ralvidor.Converters.WinEEG.EEGFileLoader", new MemoryStream(bytes));
    }

    [Fact]
    public void HeaderAndChannelsAreRead()
    {
      object file = Internals.New("Ralvidor.Converters.WinEEG.WinEEGFile");
      object loader = Loader(WinEegFile("Fp1", "Fp2", "O2"));

      Assert.True((bool)Internals.Call(loader, "ReadHeader", file));
      Assert.True((bool)Internals.Call(loader, "ReadChannels", file));

      var channels = (IList)Internals.Get(file, "EEGChannels");
      Assert.Equal(3, channels.Count);
      Assert.Equal("Fp1", ((EEGChannel)channels[0]).ChannelName);
      Assert.Equal("O2", ((EEGChannel)channels[2]).ChannelName);
    }

    [Fact]
    public void FileCutInsideTheChannelsIsNotRead()
    {
      byte[] bytes = WinEegFile("Fp1", "Fp2");
      object file = Internals.New("Ralvidor.Converters.WinEEG.WinEEGFile");
      object loader = Loader(new MemoryStream(bytes, 0, bytes.Length - 10).ToArray());

      Assert.True((bool)Internals.Call(loader, "ReadHeader", file));
      Assert.False((bool)Internals.Call(loader, "ReadChannels", file));
    }

    // A fault mended: the low cut table the WinEEG importer reads a channel's filter from has an
    // entry for every DC device version, 100 too: its index 5 reads 0.53 Hz, as on the others (it
    // read none, double.MinValue).
    [Fact]
    public void EveryDcDeviceVersionReadsItsLowCut()
    {
      foreach (int version in Transformer.RalvidorDcDevicesVersions)
        Assert.Equal(0.53, Transformer.GetLowCutValue(5, version));
    }
  }
}
