/*
 * Exports the recording the EDF tests build through the GARLARA exporter and then checks the new
 * file twice: once through the GARLARA import processor, which must count one session, and once by
 * opening it as a document and reading its samples back. The export and the read-back both reuse
 * helpers from the EDF round-trip tests, so the rate, length and sample formula come from there.
 */
using System;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class GarlaraExportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "gx-" + Guid.NewGuid().ToString("N"));

    public GarlaraExportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // The job: the recording of the EDF tests exported to a new GARLARA document, which the
    // GARLARA import opens (one session) and which holds the same channels, rate and samples.
    [Fact]
    public void ExportsGarlaraAndOpensIt()
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string target = Path.Combine(dir, "copy.garlara");
      // Media export is switched off, so only the document and its sample data are copied.
      var exporter = new ExportDataProcessorGARLARA(target, session, new ExportTypeParametersGARLARA { RawDataModeEnabled = true, MediaExportEnabled = false }, doc);
      // The progress texts the program's export manager hands every exporter.
      exporter.String_Export_CopyFile = "Copy {0}";
      // Both progress texts are set before the run, since the exporter takes them from its caller
      // and has no texts of its own.
      exporter.String_Export_CopyData = "Copy {0}";
      EdfRoundTripTests.Export(exporter, session);
      doc.CloseDocument();

      var import = new ImportDataProcessorGARLARA(target, null, null);
      Assert.True(import.InitializeFileProcessing());
      // The import processor is only used here to count sessions, and it must be finalized before
      // the file is opened again as a document.
      Assert.Equal(1, import.PerformOperation(GARLARAProcessOperationCode.SessionCount));
      import.FinalizeFileProcessing();

      var copy = new GARLARADocument();
      Assert.True(copy.OpenDocument(target, false));
      var read = copy.GetSession(0);
      var c3 = read.Input.GetChannel(UID.C3);
      var c4 = read.Input.GetChannel(UID.C4);
      var source = read.Input.GetDataSource(c3.DataSourceID);
      Assert.Equal(EdfRoundTripTests.Rate, source.SamplingFrequency);
      // The binaries are reconciled before BinaryLink is opened; the source has no readable link
      // until then.
      copy.ReconcileBinaries(read, 0);
      // Samples are interleaved by line, so one tick holds Lines samples of BytesPerSample bytes
      // each.
      var bytes = new byte[EdfRoundTripTests.Ticks * source.Lines * source.BytesPerSample];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
      {
        // Raw shorts are compared exactly, with no tolerance, at (t * Lines + DataIndex) * 2; for
        // example at t = 10 C3 must read 50 and C4 must read -50.
        Assert.Equal(EdfRoundTripTests.Sample(t, 0), BitConverter.ToInt16(bytes, (t * source.Lines + c3.DataIndex) * 2));
        Assert.Equal(EdfRoundTripTests.Sample(t, 1), BitConverter.ToInt16(bytes, (t * source.Lines + c4.DataIndex) * 2));
      }
      copy.CloseDocument();
    }
  }
}
