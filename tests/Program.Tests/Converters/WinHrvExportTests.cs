using System;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class WinHrvExportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "hrv-" + Guid.NewGuid().ToString("N"));

    public WinHrvExportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // The job: the one bio channel of a recording (beside an EEG channel) exported to WinHRV: the
    // header's rate, sample size and count, and the channel's samples as stored from DataOffset.
    [Fact]
    public void ExportsTheBioChannel()
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc, new[] { UID.C3, UID.BIO0 });
      string file = Path.Combine(dir, "rec.hrv");
      EdfRoundTripTests.Export(new ExportDataProcessorWinHRV(file, session, new ExportTypeParametersWinHRV { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();

      byte[] b = File.ReadAllBytes(file);
      Assert.Equal(EdfRoundTripTests.Rate, BitConverter.ToInt16(b, 4));
      Assert.Equal(2, BitConverter.ToInt16(b, 10));
      Assert.Equal(EdfRoundTripTests.Ticks, BitConverter.ToInt32(b, 16));
      int data = BitConverter.ToInt32(b, 28);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
        Assert.Equal(EdfRoundTripTests.Sample(t, 1), BitConverter.ToInt16(b, data + t * 2));
    }
  }
}
