/*
 * Exports a two-channel document, made by the EDF round-trip helpers, to a binary file and checks
 * every Int16 sample by its position. Each test object has its own temporary folder, created in
 * the constructor and deleted recursively on disposal.
 */
using System;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class BinaryExportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "bin-" + Guid.NewGuid().ToString("N"));

    public BinaryExportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // The job: a binary export holds each channel's samples as the document stores them (here
    // Int16), channel after channel.
    [Fact]
    public void ExportsTheStoredSamplesByChannel()
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string file = Path.Combine(dir, "rec.bin");
      // With RawDataModeEnabled the file is expected to hold the stored Int16 values.
      EdfRoundTripTests.Export(new ExportDataProcessorBinary(file, session, new ExportTypeParametersBinary { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();

      byte[] bytes = File.ReadAllBytes(file);
      // The file has no header, only two channels of Ticks samples at two bytes each.
      Assert.Equal(2 * EdfRoundTripTests.Ticks * sizeof(short), bytes.Length);
      for (int line = 0; line < 2; line++)
        for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
          Assert.Equal(EdfRoundTripTests.Sample(t, line), BitConverter.ToInt16(bytes, (line * EdfRoundTripTests.Ticks + t) * sizeof(short)));
    }
  }
}
