using System;
using System.IO;
using System.Text;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class RecImportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "rec-" + Guid.NewGuid().ToString("N"));

    public RecImportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    static void Field(byte[] b, int offset, string text) { Encoding.ASCII.GetBytes(text).CopyTo(b, offset); }

    // The raw 12-bit value of a channel at a tick, before the reader's 4-bit shift.
    static short Raw(int t, int channel) { return (short)(channel == 0 ? t % 100 - 50 : 40 - t % 80); }

    // One second at 256 Hz of C3 and C4 (physical -100..100 from digital -2048..2047): a 480-byte
    // header, the two channel records, 10 bytes, then a datagram a tick, its values last channel
    // first, ended by 0x13.
    string MakeRec()
    {
      var header = new byte[480];
      Field(header, 80, "Test Patient");
      Field(header, 160, "00:00:01");
      Field(header, 172, "2");
      var m = new MemoryStream();
      m.Write(header, 0, header.Length);
      foreach (string name in new[] { "C3", "C4" })
      {
        var ch = new byte[36];
        Field(ch, 0, name); Field(ch, 4, "-100"); Field(ch, 12, "100"); Field(ch, 20, "-2048"); Field(ch, 28, "2047");
        m.Write(ch, 0, ch.Length);
      }
      m.Write(new byte[10], 0, 10);
      for (int t = 0; t < 256; t++)
      {
        var datagram = new byte[18];
        BitConverter.GetBytes(Raw(t, 1)).CopyTo(datagram, 0);
        BitConverter.GetBytes(Raw(t, 0)).CopyTo(datagram, 2);
        datagram[17] = 0x13;
        m.Write(datagram, 0, datagram.Length);
      }
      string file = Path.Combine(dir, "rec.rec");
      File.WriteAllBytes(file, m.ToArray());
      return file;
    }

    // The job: a REC file read into a document: its channels by name, 256 Hz, each value mapped
    // from the digital to the physical range (scaled by 0.04).
    [Fact]
    public void ImportsRecIntoDocument()
    {
      string target = Path.Combine(dir, "rec.garlara");
      var importer = new ImportDataProcessorREC(MakeRec(), target, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(target, false));
      var session = doc.GetSession(0);
      var c3 = session.Input.GetChannel(UID.C3);
      var c4 = session.Input.GetChannel(UID.C4);
      var source = session.Input.GetDataSource(c3.DataSourceID);
      Assert.Equal(256, source.SamplingFrequency);
      Assert.Equal(256, source.TotalExpandedSampleCount);
      doc.ReconcileBinaries(session, 0);
      var bytes = new byte[256 * source.Lines * source.BytesPerSample];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      for (int t = 0; t < 256; t++)
        foreach (var ch in new[] { c3, c4 })
        {
          float expected = -4 + 8f * ((Raw(t, ch == c3 ? 0 : 1) << 4) + 2048) / 4095;
          Assert.InRange(BitConverter.ToSingle(bytes, (t * source.Lines + ch.DataIndex) * 4), expected - 1e-4f, expected + 1e-4f);
        }
      doc.CloseDocument();
    }
  }
}
