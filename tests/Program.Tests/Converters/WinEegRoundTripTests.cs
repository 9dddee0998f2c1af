using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.Converters
{
  public class WinEegRoundTripTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "eeg-" + Guid.NewGuid().ToString("N"));

    public WinEegRoundTripTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    const int Rate = 250, Ticks = 750;
    static readonly UID[] Contacts = { UID.C3, UID.C4 };

    static short Sample(int t, int line) { return (short)((line + 1) * 100 - t % 200); }

    // A recording as the program makes it on an amplifier the device depository keeps: the input
    // built from the device's contacts in the referent mode a fresh configuration engages (the
    // device's own), the device in the session's hardware information, one label.
    static Session MakeDocument(string file, out GARLARADocument doc)
    {
      var depository = new DeviceDescriptionDepository();
      var amplifier = new Resource_EEG(VendorID.Ralvidor, 70, "0001") { BytesPerSample = 2, BitsPerSample = 16, UnitsPerSample = 0.1f };
      amplifier.SupportedUIDs.AddRange(Contacts);
      DeviceDescription device;
      depository.AddNewDeviceDescription(new DeviceDescription(HardwareClassID.EEG, ProtocolClassID.USBN) { Resource = amplifier }, out device);
      var resource = (Resource_EEG)device.Resource;
      resource.EmitterFactory.SamplingFrequency = Rate;
      resource.EmitterFactory.RefMode = ReferentOperationMode.ORIGINAL;
      resource.PopulateEmitterFactory(true, InputDataType.Eeg);

      doc = new GARLARADocument();
      doc.CreateDocument(file);
      var session = doc.GetSession(doc.AddDefaultSession());
      session.Input = new InputComposite();
      session.Input.CreateStructure(new List<IHardwareResource> { resource }, new CommutationProfile(), InputDataType.Eeg, CreateInputFlags.BasicVersion);
      // the program's own copy of the device into the session (EEGStudio's ResourceCommon)
      var common = typeof(Ralvidor.EEG9.ImportManager).Assembly.GetType("Ralvidor.EEG9.Managers.ResourceCommon", true);
      session.AddHardwareInfo((HardwareInformation)common.GetMethod("ToHardwareInformation", new[] { typeof(DeviceDescription) }).Invoke(null, new object[] { device }));
      var view = new ViewComposite();
      view.Channels.Add(new ViewCompositeChannel(UID.C3, UID.AV, null));
      view.Channels.Add(new ViewCompositeChannel(UID.C4, UID.AV, null));
      session.View = view;
      var source = session.Input.DataSources[0];
      doc.SaveDocument();
      doc.ReconcileBinaries(session, 0);
      var bytes = new byte[Ticks * source.Lines * 2];
      for (int t = 0; t < Ticks; t++)
        foreach (InputCompositeChannel ch in session.Input.Channels)
          BitConverter.GetBytes(Sample(t, Array.IndexOf(Contacts, ch.UID))).CopyTo(bytes, (t * source.Lines + ch.DataIndex) * 2);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      source.TotalExpandedSampleCount = source.TotalCollapsedSampleCount = Ticks;
      session.Input.State = ProcessingSecureState.Fixed;
      var label = new GraphicOccurrence(GlobalOccurrenceType.LABEL) { Text = "eyes open", LinkMode = LabelLinkMode.Start, DispStyle = OccurrenceDisplayStyle.Letters };
      label.CollapsedOffset = label.ExpandedOffset = 300;
      session.AddOccurrenceToDepository(label);
      return EdfRoundTripTests.SaveAndReopen(file, ref doc);
    }

    // A WinEEG file's leads (their referent mode None) read back as leads, none of them grey.
    static void AssertLeadsValid(GARLARADocument doc, Session read)
    {
      doc.ReconcileBinaries(read, 0);
      read.ReallocateDataShell();
      Assert.True(read.CreateActiveViews());
      Assert.NotEmpty(read.ActiveView.Channels);
      foreach (ViewCompositeChannel lead in read.ActiveView.Channels)
        Assert.True(lead.JointType.IsValid(), lead.UID + ": " + lead.JointType);
    }

    // The job: the recording exported to WinEEG as EEGStudio's export manager runs it (the export
    // wizard's settings, raw data off: WinEEG takes the input all the same) imports back with the
    // same channels, rate and samples (16-bit, the same steps of 0.1 uV), the label at its time and
    // the view's low cut (0.53 Hz, read from the file's filter table under any culture: it was 0).
    [Fact]
    public void ExportsAndImportsWinEeg()
    {
      GARLARADocument doc;
      var session = MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      session.ActiveView.GroupManager.GetMasterGroup().LowCut = new SoftFilter(0.53);
      string eeg = Path.Combine(dir, "rec.eeg");
      EdfRoundTripTests.Export(new ExportDataProcessorWinEEG(eeg, session, new ExportTypeParametersWinEEG(), doc), session);
      doc.CloseDocument();

      string back = Path.Combine(dir, "back.garlara");
      var importer = new ImportDataProcessorEEG(eeg, back, new ImportTypeParametersBase(ForeignDataFileType.CloudRawEEG));
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      var read = again.GetSession(0);
      AssertLeadsValid(again, read);
      var label = Assert.Single(read.Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.Text == "eyes open");
      Assert.Equal(300, label.ExpandedOffset);
      foreach (ViewCompositeChannel lead in read.View.Channels)
        Assert.Equal(0.53, read.View.GroupManager.GetGroup(lead.GroupID, true).LowCut.Freq);
      var c3 = read.Input.GetChannel(UID.C3);
      var c4 = read.Input.GetChannel(UID.C4);
      var source = read.Input.GetDataSource(c3.DataSourceID);
      Assert.Equal(Rate, source.SamplingFrequency);
      Assert.Equal(Ticks, source.TotalExpandedSampleCount);
      Assert.Equal(0.1f, c3.UnitsPerSample * c3.CalGain, 5);
      Assert.Equal(0.1f, c4.UnitsPerSample * c4.CalGain, 5);
      again.ReconcileBinaries(read, 0);
      var bytes = new byte[Ticks * source.Lines * 2];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      again.CloseDocument();
      for (int t = 0; t < Ticks; t++)
      {
        Assert.Equal(Sample(t, 0), BitConverter.ToInt16(bytes, (t * source.Lines + c3.DataIndex) * 2));
        Assert.Equal(Sample(t, 1), BitConverter.ToInt16(bytes, (t * source.Lines + c4.DataIndex) * 2));
      }
    }
  
    // The job: a document imported from EDF (its leads raw input, their samples the EDF's
    // microvolts as floats) exported to WinEEG from the view, as the export wizard does by
    // default, imports back with its leads and samples to the microvolt the file's steps hold.
    [Fact]
    public void ExportsAnEdfImportToWinEeg()
    {
      GARLARADocument doc;
      var session = EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      string edf = Path.Combine(dir, "rec.edf"), imported = Path.Combine(dir, "imported.garlara");
      EdfRoundTripTests.Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      var edfImporter = new ImportDataProcessorEDF(edf, imported, new ImportTypeParametersBase(ForeignDataFileType.EDF), EDFImportMode.ApplyMappingTable, null);
      Assert.True(edfImporter.InitializeFileProcessing());
      edfImporter.ProcessDataInterval();
      edfImporter.FinalizeFileProcessing();
      session = EdfRoundTripTests.SaveAndReopen(imported, ref doc);
      Assert.True(session.CreateActiveViews());

      float[] values = ExportedAndReadBack(doc, session, UID.C3);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
        Assert.InRange(values[t], EdfRoundTripTests.Sample(t, 0) * 0.1f - 0.6f, EdfRoundTripTests.Sample(t, 0) * 0.1f + 0.6f);
    }

    // The job: an EDF's leads of names no UID has (EOG LOC, EMG Chin, a lead labelled plain Resp:
    // X-kind leads) are left out of its WinEEG export, as the heart kind is: the code the writer
    // gives their UIDs (256 plus their offset) reads back as other leads (the referent, Fp1). The
    // file reads back with its scalp leads alone, all drawn, each with its own sine.
    [Fact]
    public void AnEdfsLeadsOfUnknownNamesAreLeftOutOfWinEeg()
    {
      string edf = Path.Combine(dir, "kinds.edf");
      EdfRoundTripTests.WriteEdf(edf, new[] { "EEG Fp1", "EEG Fp2", "EOG LOC", "EMG Chin", "Resp" });
      GARLARADocument doc;
      var session = EdfRoundTripTests.ImportWithViews(edf, Path.Combine(dir, "kinds.garlara"), out doc);
      float[] values = ExportedAndReadBack(doc, session, UID.Fp2);
      Assert.InRange(values.Max(), 199, 201);
    }

    // The document's view exported to WinEEG and imported back: its leads valid, and the lead's
    // values (microvolts) over the exported ticks.
    float[] ExportedAndReadBack(GARLARADocument doc, Session session, UID uid, Action<Session> check = null)
    {
      string eeg = Path.Combine(dir, "rec.eeg"), back = Path.Combine(dir, "back.garlara");
      EdfRoundTripTests.Export(new ExportDataProcessorWinEEG(eeg, session, new ExportTypeParametersWinEEG(), doc), session);
      doc.CloseDocument();
      var importer = new ImportDataProcessorEEG(eeg, back, new ImportTypeParametersBase(ForeignDataFileType.CloudRawEEG));
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      var read = again.GetSession(0);
      AssertLeadsValid(again, read);
      if (check != null)
        check(read);
      var lead = read.Input.GetChannel(uid);
      var source = read.Input.GetDataSource(lead.DataSourceID);
      Assert.Equal(EdfRoundTripTests.Ticks, source.TotalExpandedSampleCount);
      again.ReconcileBinaries(read, 0);
      var bytes = new byte[EdfRoundTripTests.Ticks * source.Lines * source.BytesPerSample];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      again.CloseDocument();
      var values = new float[EdfRoundTripTests.Ticks];
      for (int t = 0; t < values.Length; t++)
      {
        int step = source.BytesPerSample == 2 ? BitConverter.ToInt16(bytes, (t * source.Lines + lead.DataIndex) * 2) : BitConverter.ToInt32(bytes, (t * source.Lines + lead.DataIndex) * 4);
        values[t] = step * lead.UnitsPerSample * (lead.CalGain != 0 ? lead.CalGain : 1);
      }
      return values;
    }

    // Imports an MDFF file into a document and opens it with its views.
    Session ImportMdff(string file, out GARLARADocument doc)
    {
      string imported = Path.Combine(dir, "imported.garlara");
      var mdff = new ImportDataProcessorMDFF(file, imported, null);
      Assert.True(mdff.InitializeFileProcessing());
      mdff.ProcessDataInterval();
      mdff.FinalizeFileProcessing();
      doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(imported, false));
      var session = EdfRoundTripTests.SaveAndReopen(imported, ref doc);
      Assert.True(session.CreateActiveViews());
      return session;
    }

    // The job: a WinEEG file's leads read back under their names and the UIDs the README gives:
    // the export codes and import tables disagree by themselves, so an MDFF's FPZ
    // reads back as OZ and its FCZ as TP7, an EDF's Poly1 (BIO1) as BIO2, its T9 (code 21) as NZ, drawn
    // with T9's samples; a 10-20 lead keeps its own.
    [Fact]
    public void AWinEegFilesLeadsReadBackUnderTheUidsTheReadmeGives()
    {
      Func<Session, string[], UID[]> uids = (read, names) => names.Select(name => read.Input.Channels.Cast<InputCompositeChannel>().Single(c => c.Name == name).UID).ToArray();
      string edf = Path.Combine(dir, "poly.edf");
      GARLARADocument doc;
      var session = ImportMdff(MdffImportTests.MakeMdff(dir, new[] { UID.CZ, UID.FPZ, UID.FCZ }, new[] { "CZ", "FPZ", "FCZ" }), out doc);
      ExportedAndReadBack(doc, session, UID.CZ, read => Assert.Equal(new[] { UID.CZ, UID.OZ, UID.TP7 }, uids(read, new[] { "CZ", "FPZ", "FCZ" })));

      EdfRoundTripTests.WriteEdf(edf, new[] { "EEG C3", "Poly1", "EEG T9" });
      session = EdfRoundTripTests.ImportWithViews(edf, Path.Combine(dir, "poly.garlara"), out doc);
      float[] t9 = ExportedAndReadBack(doc, session, UID.NZ, read => Assert.Equal(new[] { UID.C3, UID.BIO2, UID.NZ }, uids(read, new[] { "C3", "Poly1", "T9" })));
      Assert.InRange(t9.Max(), 299, 301);
    }

    // The job: an MDFF's BIO leads (the import gives a lead that is not an electrode the referent
    // REF_LOGN, the lead on its own) are drawn with their samples: the view's text export writes them.
    [Fact]
    public void AnMdffsBioLeadsAreDrawnWithTheirSamples()
    {
      GARLARADocument doc;
      var session = ImportMdff(MdffImportTests.MakeMdff(dir, new[] { UID.FP1, UID.BIO1 }, new[] { "Fp1", "BIO1" }), out doc);
      string txt = Path.Combine(dir, "rec.txt");
      EdfRoundTripTests.Export(new ExportDataProcessorText(txt, session, new ExportTypeParametersText { RawDataModeEnabled = false, HeaderEnabled = false }, doc), session);
      doc.CloseDocument();
      var lines = File.ReadAllLines(txt);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
        Assert.Equal(MdffImportTests.Sample(t, 1) * 0.25f, float.Parse(lines[1 + t].Split('\t')[1]), 3);
    }

    // The job: a document imported from MDFF (its leads in the MDFF import's recording mode, or in
    // its extended recording mode for a file of the extended format, which holds the extended mode's
    // channel) exported to WinEEG from the view imports back with its leads and samples.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExportsAnMdffImportToWinEeg(bool extended)
    {
      GARLARADocument doc;
      var session = ImportMdff(extended ? MdffImportTests.MakeMdff(dir, new[] { UID.FP1, UID.FP2, UID.EXTENDED_MODE_CODE }, new[] { "Fp1", "Fp2", "Ext" }) : MdffImportTests.MakeMdff(dir), out doc);
      float[] values = ExportedAndReadBack(doc, session, UID.FP2);
      for (int t = 0; t < EdfRoundTripTests.Ticks; t++)
        Assert.InRange(values[t], MdffImportTests.Sample(t, 1) * 0.25f - 0.3f, MdffImportTests.Sample(t, 1) * 0.25f + 0.3f);
    }
  }
}
