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
    // imports with its annotation as a label at its time in the signal's ticks, and with its
    // patient field's ("code sex birthdate name") code, sex, date of birth and name (a fault
    // mended: the date of birth was taken for the code, then overwritten by it).
    [Fact]
    public void AnnotationsOfTheirOwnRateImportAtTheirTime()
    {
      var m = new MemoryStream();
      byte[] header = EdfFileDefTests.EdfHeader();
      System.Text.Encoding.ASCII.GetBytes("MCH-0234567 F 02-MAY-1951 Haagse_Harry".PadRight(80)).CopyTo(header, 8);
      m.Write(header, 0, 768);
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
      var patient = again.GetPatientInformation(false, false);
      Assert.Equal(new[] { "MCH-0234567", "F", "Haagse_Harry" }, new[] { PatInfoID.Code, PatInfoID.Sex, PatInfoID.Name }.Select(patient.GetValue));
      Assert.Equal(new DateTime(1951, 5, 2), patient.GetBirthDate_DateTime());
      again.CloseDocument();
    }

    // Imports an EDF file into a document and opens it with its views, as the EEG window does.
    internal static Session ImportWithViews(string edf, string target, out GARLARADocument doc)
    {
      var importer = new ImportDataProcessorEDF(edf, target, null, EDFImportMode.Raw, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(target, false));
      var session = doc.GetSession(0);
      doc.ReconcileBinaries(session, 0);
      session.ReallocateDataShell();
      session.CreateActiveViews(false);
      return session;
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
      GARLARADocument again;
      var read = ImportWithViews(edf, Path.Combine(dir, "back.garlara"), out again);
      Assert.Equal(new[] { (int)UID.Fp1, (int)UID.Fp2 }, read.ActiveView.Channels.Cast<ViewCompositeChannel>().Where(c => c.PositionIndex >= 0).Select(c => (int)c.UID));
      again.CloseDocument();
    }

    // Writes an EDF of the given leads, each a 10 Hz sine of 100 uV times its place (1, 2, ...), in
    // records of the given seconds.
    internal static void WriteEdf(string file, string[] labels, int seconds = 1)
    {
      int records = Ticks / Rate, length = Rate * seconds;
      Func<int, int, short> sample = (t, lead) => (short)Math.Round(1000 * (lead + 1) * Math.Sin(2 * Math.PI * 10 * t / Rate));
      var edf = new System.Text.StringBuilder();
      Func<object, int, string> field = (v, w) => v.ToString().PadRight(w);
      edf.Append(field(0, 8)).Append(field("X", 160)).Append(field("01.01.20", 8)).Append(field("10.00.00", 8))
        .Append(field(256 * (labels.Length + 1), 8)).Append(field("", 44)).Append(field(records, 8)).Append(field(seconds, 8)).Append(field(labels.Length, 4));
      foreach (var column in new[] { Tuple.Create("", 16), Tuple.Create("", 80), Tuple.Create("uV", 8), Tuple.Create("-3276.8", 8), Tuple.Create("3276.7", 8),
        Tuple.Create("-32768", 8), Tuple.Create("32767", 8), Tuple.Create("", 80), Tuple.Create(length.ToString(), 8), Tuple.Create("", 32) })
        foreach (string label in labels)
          edf.Append(field(column.Item2 == 16 ? label : column.Item1, column.Item2));
      var bytes = new List<byte>(System.Text.Encoding.ASCII.GetBytes(edf.ToString()));
      for (int record = 0; record < records; record++)
        for (int lead = 0; lead < labels.Length; lead++)
          for (int t = record * length; t < (record + 1) * length; t++)
            bytes.AddRange(BitConverter.GetBytes(sample(t, lead)));
      File.WriteAllBytes(file, bytes.ToArray());
    }

    // A fault mended: an EDF of long records (30 s, of which the importer's buffer holds four) and
    // more leads than that imports every sample of each record (past its first two thirds they were
    // dropped, read as 0).
    [Fact]
    public void AnEdfOfLongRecordsImportsEverySample()
    {
      UID[] uids = { UID.C3, UID.C4, UID.P3, UID.P4, UID.O1, UID.O2 };
      string file = Path.Combine(dir, "long.edf"), back = Path.Combine(dir, "long.garlara");
      WriteEdf(file, uids.Select(u => "EEG " + u).ToArray(), 30);
      GARLARADocument doc;
      var read = ImportWithViews(file, back, out doc);
      var source = read.Input.GetDataSource(read.Input.GetChannel(UID.C3).DataSourceID);
      int ticks = 3 * 30 * Rate;
      Assert.Equal(ticks, source.TotalExpandedSampleCount);
      var bytes = new byte[ticks * source.Lines * 4];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      doc.CloseDocument();
      Func<int, int, double> uv = (t, lead) => Math.Round(1000 * (lead + 1) * Math.Sin(2 * Math.PI * 10 * t / Rate)) * 0.1;
      for (int lead = 0; lead < uids.Length; lead++)
      {
        int index = read.Input.GetChannel(uids[lead]).DataIndex;
        for (int t = 0; t < ticks; t++)
          Assert.InRange(BitConverter.ToSingle(bytes, (t * source.Lines + index) * 4), uv(t, lead) - 0.05, uv(t, lead) + 0.05);
      }
    }

    // The job: an EDF's polygraphic leads (Poly1, Poly5 beside scalp leads) are leads the view draws
    // and exports: the BrainLoc export, which takes the view's EEG and polygraphic leads, writes each
    // with its samples (10 Hz sines of 100, 200, 300 and 400 uV) after the view's filters.
    [Fact]
    public void AnEdfsPolyLeadsAreDrawnAndExported()
    {
      string[] labels = { "EEG C3", "EEG C4", "Poly1", "Poly5" };
      string file = Path.Combine(dir, "poly.edf"), back = Path.Combine(dir, "poly.garlara"), brl = Path.Combine(dir, "poly.brl");
      WriteEdf(file, labels);
      GARLARADocument doc;
      var read = ImportWithViews(file, back, out doc);
      Export(new ExportDataProcessorBrainLoc(brl, read, new ExportTypeParametersBrainLoc(), doc), read);
      doc.CloseDocument();

      byte[] written = File.ReadAllBytes(brl);
      int frames = Ticks, start = written.Length - frames * labels.Length * 4;
      Assert.Contains("Poly5", System.Text.Encoding.ASCII.GetString(written, 0, start));
      for (int lead = 0; lead < labels.Length; lead++)
      {
        float peak = Enumerable.Range(Rate, frames - Rate).Max(t => Math.Abs(BitConverter.ToSingle(written, start + (t * labels.Length + lead) * 4)));
        Assert.InRange(peak, 90 * (lead + 1), 110 * (lead + 1));
      }
    }

    // The job: an EDF's heart and respiration leads (labelled ECG, EKG, Resp) and its leads of names
    // no UID has (EOG LOC, EMG Chin) are leads the view draws and exports: the EDF+ export, which
    // takes the view's EEG and heart leads, writes the first two heart leads as ECG (the third stays
    // in the input) and the others as EEG, each with its sine (10 Hz, 100 uV times its place).
    [Fact]
    public void AnEdfsHeartAndOtherLeadsAreDrawnAndExported()
    {
      string[] labels = { "EEG C3", "ECG", "Resp Chest", "EKG", "EOG LOC", "EMG Chin" };
      string file = Path.Combine(dir, "kinds.edf"), back = Path.Combine(dir, "kinds.garlara"), edfPlus = Path.Combine(dir, "kinds+.edf");
      WriteEdf(file, labels);
      GARLARADocument doc;
      var read = ImportWithViews(file, back, out doc);
      Export(new ExportDataProcessorEDFPlus(edfPlus, read, new ExportTypeParametersEDF(), doc), read);
      doc.CloseDocument();

      byte[] written = File.ReadAllBytes(edfPlus);
      Func<int, int, string> text = (offset, width) => System.Text.Encoding.ASCII.GetString(written, offset, width).Trim();
      int signals = int.Parse(text(252, 4)), header = 256 * (signals + 1);
      string[] names = { "EEG C3", "ECG Ecg", "ECG Chest", "EEG Loc", "EEG Chin", "EDF Annotations" };
      int[] places = { 1, 2, 3, 5, 6 };
      Assert.Equal(names, Enumerable.Range(0, signals).Select(i => text(256 + 16 * i, 16)));
      int[] counts = Enumerable.Range(0, signals).Select(i => int.Parse(text(256 + 216 * signals + 8 * i, 8))).ToArray();
      for (int lead = 0; lead < places.Length; lead++)
      {
        double scale = double.Parse(text(256 + 112 * signals + 8 * lead, 8), System.Globalization.CultureInfo.InvariantCulture) / 32767;
        double peak = 0;
        for (int record = header + counts.Sum() * 2; record < written.Length; record += counts.Sum() * 2)
          for (int t = 0; t < counts[lead]; t++)
            peak = Math.Max(peak, Math.Abs(BitConverter.ToInt16(written, record + (counts.Take(lead).Sum() + t) * 2) * scale));
        Assert.InRange(peak, 90 * places[lead], 110 * places[lead]);
      }
    }

    // The job: a document's header carries its leads' UIDs under their own names, not their aliases (the
    // XmlSerializer writes the first name it knows of a value, so an alias standing before a name is
    // [XmlIgnore]); each value prints and is written under that name, the lead kinds too (a value given
    // to an alias that meets one of them shows here).
    [Fact]
    public void ADocumentsHeaderCarriesTheUidsOwnNames()
    {
      string file = Path.Combine(dir, "names.edf"), back = Path.Combine(dir, "names.garlara");
      WriteEdf(file, new[] { "EEG Fp1", "EEG T3", "EEG Cz", "EEG A1", "ECG" });
      GARLARADocument doc;
      ImportWithViews(file, back, out doc);
      doc.SaveDocument();
      doc.CloseDocument();
      string header;
      using (var package = new System.IO.Compression.ZipArchive(File.OpenRead(back)))
      using (var reader = new StreamReader(package.GetEntry(GARLARADocument.RootFileName).Open()))
        header = reader.ReadToEnd();
      foreach (string written in new[] { "UID=\"FP1\"", "UID=\"T3\"", "UID=\"CZ\"", "UID=\"A1\"", "UID=\"CHR\"", "RUID=\"NOREF\"" })
        Assert.Contains(" " + written + " ", header);
      Func<Type, string, string> printedAndWritten = (type, name) =>
      {
        object value = Enum.Parse(type, name);
        var xml = new StringWriter();
        new System.Xml.Serialization.XmlSerializer(type).Serialize(xml, value);
        return value + " " + System.Xml.Linq.XElement.Parse(xml.ToString()).Value;
      };
      foreach (string name in new[] { "A1", "NOREF", "NOP", "T3", "T5", "CZ", "X4", "RF" })
        Assert.Equal(name + " " + name, printedAndWritten(typeof(UID), name));
      foreach (string name in new[] { "NOP", "EEG", "BIO", "EXTRA", "PULSE", "AD", "SRV", "REF", "EMI", "ANY" })
        Assert.Equal(name + " " + name, printedAndWritten(typeof(UTID), name));
    }
  }
}
