using System;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class TextCsvExportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "txt-" + Guid.NewGuid().ToString("N"));

    public TextCsvExportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // Exports the two-channel recording of the EDF tests and returns the file's lines.
    string[] ExportLines(Func<string, Session, GARLARADocument, ExportDataProcessorBase> exporter, string name)
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string file = Path.Combine(dir, name);
      EdfRoundTripTests.Export(exporter(file, session, doc), session);
      doc.CloseDocument();
      return File.ReadAllLines(file);
    }

    // The job: a text export is a line of channel names, then a line a sample with each
    // channel's value in microvolts, tab-divided; the stimulus stands on its sample's line.
    [Fact]
    public void ExportsTextTable()
    {
      var lines = ExportLines((f, s, d) => new ExportDataProcessorText(f, s, new ExportTypeParametersText { RawDataModeEnabled = true, HeaderEnabled = false }, d), "rec.txt");
      Assert.Equal(1 + EdfRoundTripTests.Ticks, lines.Length);
      Assert.Equal("C3\tC4\t", lines[0]);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
      {
        var cells = lines[1 + t].Split('\t');
        Assert.Equal(EdfRoundTripTests.Sample(t, 0) * 0.1f, float.Parse(cells[0]), 3);
        Assert.Equal(EdfRoundTripTests.Sample(t, 1) * 0.1f, float.Parse(cells[1]), 3);
        Assert.Equal(t == 300, lines[1 + t].Contains("flash"));
      }
    }

    // The job: a text export of the view writes a montage against the weighted average (AVW) as each
    // lead less the leads' average (the view's transcoding admitted no average referent, deployed no
    // matrix for one and weighed each lead 1 where it divides by 1000: the leads as recorded).
    [Fact]
    public void ExportsAMontageAgainstTheAverageAsEachLeadLessTheAverage()
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc, null, EdfRoundTripTests.Ticks, (t, line) => (short)(line == 0 ? t % 200 * 5 : 0));
      var montage = new ViewComposite();
      montage.Channels.Add(new ViewCompositeChannel(UID.C3, UID.AVW, null));
      montage.Channels.Add(new ViewCompositeChannel(UID.C4, UID.AVW, null));
      session.View = montage;
      session.ReallocateDataShell();
      string file = Path.Combine(dir, "avw.txt");
      EdfRoundTripTests.Export(new ExportDataProcessorText(file, session, new ExportTypeParametersText { RawDataModeEnabled = false, HeaderEnabled = false }, doc), session);
      doc.CloseDocument();
      var lines = File.ReadAllLines(file);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
      {
        var cells = lines[1 + t].Split('\t');
        Assert.Equal(t % 200 * 0.25f, float.Parse(cells[0]), 3);
        Assert.Equal(-(t % 200) * 0.25f, float.Parse(cells[1]), 3);
      }
    }

    // CSV: the divider and the decimal mark the settings give; a decimal mark equal to the
    // divider falls back to ';' and '.'.
    [Theory]
    [InlineData(";", ",", ';', ",")]
    [InlineData(",", ",", ';', ".")]
    public void ExportsCsvWithItsSeparators(string divider, string mark, char expectedDivider, string expectedMark)
    {
      var lines = ExportLines((f, s, d) => new ExportDataProcessorCSV(f, s, new ExportTypeParametersCSV { RawDataModeEnabled = true, HeaderEnabled = false, Divider = divider, DecimalSepatorOverride = mark }, d), "rec.csv");
      Assert.Equal("C3" + expectedDivider + "C4" + expectedDivider, lines[0]);
      var cells = lines[2].Split(expectedDivider);
      Assert.Equal((EdfRoundTripTests.Sample(1, 0) * 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(".", expectedMark), cells[0]);
    }
  }
}
