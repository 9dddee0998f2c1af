using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Converters.EDF;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.Converters
{
  public class EdfRoundTripTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "edf-" + Guid.NewGuid().ToString("N"));

    public EdfRoundTripTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    internal const int Rate = 250, Ticks = 750;

    internal static short Sample(int t, int line) { return (short)((line == 0 ? 1 : -1) * (t % 200) * 5); }

    // A recording of two EEG channels (C3, C4, or the two given) in microvolts, 0.1 uV a sample,
    // with one stimulus; of the given length and samples where given.
    internal static Session MakeDocument(string file, out GARLARADocument doc, UID[] uids = null, int ticks = Ticks, Func<int, int, short> sample = null)
    {
      doc = new GARLARADocument();
      doc.CreateDocument(file);
      var session = doc.GetSession(doc.AddDefaultSession());
      var source = new DataSource(MatrixDataType.shorts, Rate) { Lines = 2 };
      session.Input.AddDataSource(source);
      var view = new ViewComposite();
      uids = uids ?? new[] { UID.C3, UID.C4 };
      for (int line = 0; line < 2; line++)
      {
        session.Input.Channels.Add(new InputCompositeChannel(uids[line]) { DataSourceID = source.ID, DataIndex = line, UnitsPerSample = 0.1f, Registered = 1 });
        view.Channels.Add(new ViewCompositeChannel(uids[line], (UID)991, null));
      }
      session.View = view;
      doc.SaveDocument();
      doc.ReconcileBinaries(session, 0);
      var bytes = new byte[ticks * 2 * 2];
      for (int t = 0; t < ticks; t++)
        for (int line = 0; line < 2; line++)
          BitConverter.GetBytes((sample ?? Sample)(t, line)).CopyTo(bytes, (t * 2 + line) * 2);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      source.TotalExpandedSampleCount = source.TotalCollapsedSampleCount = ticks;
      session.Input.State = ProcessingSecureState.Fixed;
      var stimulus = new GraphicOccurrence(GlobalOccurrenceType.Stimulus) { Text = "flash", LinkMode = LabelLinkMode.Start };
      stimulus.CollapsedOffset = stimulus.ExpandedOffset = 300;
      session.AddOccurrenceToDepository(stimulus);
      return SaveAndReopen(file, ref doc);
    }

    // Saves the recording and opens it again as a reviewer does.
    internal static Session SaveAndReopen(string file, ref GARLARADocument doc)
    {
      doc.SaveDocument();
      doc.CloseDocument();
      doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(file, false));
      var session = doc.GetSession(0);
      doc.ReconcileBinaries(session, 0);
      session.ReallocateDataShell();
      // The plot view sets the texts shown (and exported) for the events.
      foreach (GraphicOccurrence o in session.Depository.Occurrences) o.UpdateDisplayedTitle(false, false);
      return session;
    }

    // Runs an exporter over the whole recording as the program's process manager does.
    internal static void Export(ExportDataProcessorBase exporter, Session session)
    {
      exporter.PrepareEnvironment();
      exporter.CreateProcessWrappersList();
      Assert.Equal(EEG9ErrorCode.OK, exporter.ErrorCode);
      exporter.SetEntireIntervalOffsets(0, Ticks);
      Assert.True(exporter.CreateProcessData(new List<TickInterval> { new TickInterval(0, Ticks) }), exporter.ErrorCode.ToString());
      exporter.ProcessDataInterval();
      exporter.DestroyProcessData();
      Assert.Equal(EEG9ErrorCode.OK, exporter.ErrorCode);
    }

    // The job: a document exported to EDF+ carries its stimulus as an annotation at its time and
    // imports back with it and with the same channels at the same rate and the samples within the EDF's
    // 16-bit step (0.1 uV here).
    [Fact]
    public void ExportsAndImportsEdfPlus()
    {
      GARLARADocument doc;
      var session = MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string edf = Path.Combine(dir, "rec.edf");
      Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();

      // Each 1 s record: 250 samples of C3, of C4, then the annotations; the stimulus is in the second.
      byte[] file = File.ReadAllBytes(edf);
      Assert.Equal(1024 + 3 * 1500, file.Length);
      Assert.StartsWith("+1\u0014\u0014\0+1.2\u0014flash\u0014\0", System.Text.Encoding.ASCII.GetString(file, 1024 + 1500 + 1000, 500));
      string back = Path.Combine(dir, "back.garlara");
      var importer = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      var read = again.GetSession(0);
      Assert.Contains(read.Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.Text == "flash" && o.ExpandedOffset == 300);
      var c3 = read.Input.GetChannel(UID.C3);
      var c4 = read.Input.GetChannel(UID.C4);
      Assert.NotNull(c3);
      Assert.NotNull(c4);
      var source = read.Input.GetDataSource(c3.DataSourceID);
      Assert.Equal(Rate, source.SamplingFrequency);
      Assert.Equal(Ticks, source.TotalExpandedSampleCount);
      again.ReconcileBinaries(read, 0);
      var bytes = new byte[Ticks * source.Lines * source.BytesPerSample];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      for (int t = 0; t < Ticks; t++)
      {
        Assert.InRange(BitConverter.ToSingle(bytes, (t * source.Lines + c3.DataIndex) * 4), Sample(t, 0) * 0.1f - 0.05f, Sample(t, 0) * 0.1f + 0.05f);
        Assert.InRange(BitConverter.ToSingle(bytes, (t * source.Lines + c4.DataIndex) * 4), Sample(t, 1) * 0.1f - 0.05f, Sample(t, 1) * 0.1f + 0.05f);
      }
      again.CloseDocument();
    }

    // A fault mended: a label read back from a document with no link kept in the file is no lead's
    // own label: an EDF import's annotation, saved and reopened, is in its EDF+ export again (it was
    // taken for a lead's label with no lead, and dropped).
    [Fact]
    public void AReopenedImportsAnnotationIsExportedAgain()
    {
      GARLARADocument doc;
      var session = MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string edf = Path.Combine(dir, "rec.edf"), imported = Path.Combine(dir, "imported.garlara"), again = Path.Combine(dir, "again.edf");
      Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      var importer = new ImportDataProcessorEDF(edf, imported, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      session = SaveAndReopen(imported, ref doc);
      Export(new ExportDataProcessorEDFPlus(again, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      Assert.Contains("\u0014flash\u0014", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(again)));
    }

    // The job: a label on a record's boundary (1 s, the first record's end) is written in the record
    // it opens alone, and imports back once (the record it ends took it too).
    [Fact]
    public void ALabelOnARecordBoundaryImportsOnce()
    {
      GARLARADocument doc;
      var session = MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      var label = new GraphicOccurrence(GlobalOccurrenceType.Stimulus) { Text = "edge", LinkMode = LabelLinkMode.Start };
      label.CollapsedOffset = label.ExpandedOffset = Rate;
      session.AddOccurrenceToDepository(label);
      label.UpdateDisplayedTitle(false, false);
      string edf = Path.Combine(dir, "rec.edf"), back = Path.Combine(dir, "back.garlara");
      Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      var importer = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      Assert.Single(again.GetSession(0).Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.Text == "edge" && o.ExpandedOffset == Rate);
      again.CloseDocument();
    }

    // An EDF+ whose annotation channel has its own rate (60 bytes a record, beside Fp1's 256 Hz)
    // imports with its annotation as a label at its time in the signal's ticks.
    [Fact]
    public void AnnotationsOfTheirOwnRateImportAtTheirTime()
    {
      var m = new MemoryStream();
      m.Write(EdfFileDefTests.EdfHeader(), 0, 768);
      m.Write(new byte[256 * 2], 0, 256 * 2);
      var tal = new byte[120];
      System.Text.Encoding.ASCII.GetBytes("+0\u0014\u0014\0+0.5\u0014blink\u0014\0").CopyTo(tal, 0);
      m.Write(tal, 0, tal.Length);
      string edf = Path.Combine(dir, "anno.edf"), back = Path.Combine(dir, "anno.garlara");
      File.WriteAllBytes(edf, m.ToArray());
      var importer = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);
      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      Assert.Contains(again.GetSession(0).Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.Text == "blink" && o.ExpandedOffset == 128);
      again.CloseDocument();
    }

    // The job: an EDF+ of the frontal leads (Fp1, Fp2) imports with both leads shown in the
    // document's view, as the EEG window builds it.
    [Fact]
    public void FrontalLeadsOfAnEdfAreShownAfterImport()
    {
      GARLARADocument doc;
      var session = MakeDocument(Path.Combine(dir, "rec.garlara"), out doc, new[] { UID.Fp1, UID.Fp2 });
      string edf = Path.Combine(dir, "rec.edf");
      Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      string back = Path.Combine(dir, "back.garlara");
      var importer = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      var read = again.GetSession(0);
      again.ReconcileBinaries(read, 0);
      read.ReallocateDataShell();
      read.CreateActiveViews(false);
      Assert.Equal(new[] { (int)UID.Fp1, (int)UID.Fp2 }, read.ActiveView.Channels.Cast<ViewCompositeChannel>().Where(c => c.PositionIndex >= 0).Select(c => (int)c.UID));
      again.CloseDocument();
    }
  }
}
