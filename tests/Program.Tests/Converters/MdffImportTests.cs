using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Converters.EDF;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class MdffImportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "mdff-" + Guid.NewGuid().ToString("N"));

    public MdffImportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    const int Rate = 500, Ticks = 1000;

    internal static short Sample(int t, int channel) { return (short)((channel == 0 ? 3 : -7) * (t % 100)); }

    // A double as the 10-byte extended real of the file.
    static void Extended(BinaryWriter w, double value)
    {
      long bits = BitConverter.DoubleToInt64Bits(value);
      int exponent = (int)((bits >> 52) & 0x7FF) - 1023 + 16383;
      ulong mantissa = (1UL << 63) | ((ulong)(bits & 0xFFFFFFFFFFFFFL) << 11);
      w.Write(mantissa);
      w.Write((short)(exponent | (value < 0 ? 0x8000 : 0)));
    }

    // An MDFF 7 file: a patient chunk when an examination date and time are given, an input
    // chunk with Fp1 and Fp2 (or the leads given: their UIDs and names; 500 Hz, 2 bytes a sample
    // or the bytes given), a montage of each against A1, then a data chunk of one fragment holding
    // the channels tick by tick (or, with a second offset, two fragments of half the ticks each,
    // the second at that tick offset).
    internal static string MakeMdff(string dir, UID[] uids = null, string[] names = null, int bytes = 2, string[] exam = null, int second = 0)
    {
      uids = uids ?? new[] { UID.FP1, UID.FP2 };
      names = names ?? new[] { "Fp1", "Fp2" };
      int n = uids.Length;
      var m = new MemoryStream();
      var w = new BinaryWriter(m);
      w.Write(Encoding.ASCII.GetBytes("MDFFEEG ")); w.Write((short)1); w.Write((short)107); w.Write((short)(3 + (exam != null ? 1 : 0) + (second != 0 ? 1 : 0)));
      if (exam != null)
      {
        var patient = new byte[1066];
        Encoding.ASCII.GetBytes(exam[0]).CopyTo(patient, 74); Encoding.ASCII.GetBytes(exam[1]).CopyTo(patient, 87);
        w.Write(Encoding.ASCII.GetBytes("NAME")); w.Write(12 + patient.Length); w.Write((short)0); w.Write((short)0);
        w.Write(patient);
      }
      w.Write(Encoding.ASCII.GetBytes("INPT")); w.Write(12 + 4 + 8 + n * 98); w.Write((short)0); w.Write((short)0);
      w.Write(0);
      w.Write(8 + n * 98); w.Write(n);
      for (short ch = 0; ch < n; ch++)
      {
        w.Write((short)98); w.Write((byte)3); w.Write((short)uids[ch]); w.Write(ch);
        w.Write(Encoding.ASCII.GetBytes(names[ch].PadRight(4, '\0'))); w.Write(0);
        w.Write(Rate); w.Write((byte)bytes); w.Write((byte)0);
        Extended(w, 70); Extended(w, 0.5); Extended(w, 50); Extended(w, 0.25);
        w.Write((byte)0); w.Write(new byte[30]);
        w.Write((short)90); w.Write((short)45); w.Write((short)1);
      }
      // The montage: no input block of its own, then each lead against A1 as EEG view channels.
      int montage = 30 + 82 + n * 116;
      w.Write(Encoding.ASCII.GetBytes("MNTG")); w.Write(montage); w.Write((short)0); w.Write((short)0);
      w.Write(0); w.Write((short)(montage - 16)); w.Write(0);
      w.Write(8); w.Write(0);
      w.Write(82 + n * 116); w.Write(n); w.Write((short)8); w.Write(0); w.Write(30); w.Write(new byte[64]);
      for (short ch = 0; ch < n; ch++)
      {
        w.Write((short)116); w.Write((byte)3); w.Write((short)uids[ch]);
        var name = new byte[32]; Encoding.ASCII.GetBytes(names[ch] + "-A1").CopyTo(name, 0); w.Write(name);
        w.Write((byte)1); w.Write((short)5); w.Write(0); w.Write(0x08080808);
        Extended(w, 0.5); Extended(w, 70); Extended(w, 0.5); Extended(w, 50);
        w.Write((byte)0); w.Write((short)0x0a); w.Write((byte)0); w.Write(0L); w.Write(new byte[16]);
      }
      foreach (var fragment in second != 0 ? new[] { Tuple.Create(0, 0, Ticks / 2), Tuple.Create(second, Ticks / 2, Ticks / 2) } : new[] { Tuple.Create(0, 0, Ticks) })
      {
        int ticks = fragment.Item3;
        w.Write(Encoding.ASCII.GetBytes("DATA")); w.Write(12 + 4 + 76 + ticks * n * bytes); w.Write((short)1); w.Write((short)0);
        w.Write(0);
        w.Write(Encoding.ASCII.GetBytes("DATA")); w.Write(76 + ticks * n * bytes); w.Write(fragment.Item1); w.Write(ticks); w.Write((short)n);
        w.Write(new byte[26]);
        foreach (short part in new short[] { 2020, 1, 2, 3, 4, 5, 0 }) w.Write(part);
        w.Write((short)bytes); w.Write((short)Rate); w.Write(new byte[14]);
        for (int t = fragment.Item2; t < fragment.Item2 + ticks; t++)
          for (int ch = 0; ch < n; ch++)
            if (bytes == 4) w.Write((int)Sample(t, ch)); else w.Write(Sample(t, ch));
      }
      string file = Path.Combine(dir, "rec.mdf");
      File.WriteAllBytes(file, m.ToArray());
      return file;
    }

    // The job: an MDFF file read into a document: its channels, rate and samples as stored (2 or
    // 4 bytes a sample, in one fragment or two that follow each other), and an event line added
    // after them; its session starts at the examination's date and time its patient chunk gives (a
    // fault mended: it was a fixed date, 27 May 2008).
    [Theory]
    [InlineData(2, 0)]
    [InlineData(4, 0)]
    [InlineData(2, Ticks / 2)]
    public void ImportsMdffIntoDocument(int size, int second)
    {
      string target = Path.Combine(dir, "rec.garlara");
      var importer = new ImportDataProcessorMDFF(MakeMdff(dir, bytes: size, exam: new[] { "14.03.2019", "09:15:30" }, second: second), target, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(target, false));
      var session = doc.GetSession(0);
      Assert.Equal(new DateTime(2019, 3, 14, 9, 15, 30), session.Info.GetStartDateTime());
      Assert.Equal(new DateTime(2019, 3, 14, 9, 15, 30), session.Info.RegisterDateTime);
      var fp1 = session.Input.GetChannel(UID.FP1);
      var fp2 = session.Input.GetChannel(UID.FP2);
      var source = session.Input.GetDataSource(fp1.DataSourceID);
      Assert.Equal(Rate, source.SamplingFrequency);
      Assert.Equal(Ticks, source.TotalExpandedSampleCount);
      Assert.Equal(3, source.Lines);
      Assert.Equal(0.25f, fp1.UnitsPerSample);
      Assert.Equal(2, session.View.Channels.Count);
      doc.ReconcileBinaries(session, 0);
      Assert.Equal(size, source.BytesPerSample);
      var bytes = new byte[Ticks * source.Lines * size];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      for (int t = 0; t < Ticks; t++)
      {
        Assert.Equal(Sample(t, 0), size == 2 ? BitConverter.ToInt16(bytes, (t * 3 + fp1.DataIndex) * 2) : BitConverter.ToInt32(bytes, (t * 3 + fp1.DataIndex) * 4));
        Assert.Equal(Sample(t, 1), size == 2 ? BitConverter.ToInt16(bytes, (t * 3 + fp2.DataIndex) * 2) : BitConverter.ToInt32(bytes, (t * 3 + fp2.DataIndex) * 4));
      }
      doc.CloseDocument();
    }

    // A fault mended: an MDFF file whose fragments leave a gap (the second starts 100 ticks after
    // the first ends) is refused as malformed and leaves no document (its first fragment was
    // imported alone, as a whole record).
    [Fact]
    public void AGapBetweenFragmentsFailsTheImport()
    {
      string target = Path.Combine(dir, "rec.garlara");
      var importer = new ImportDataProcessorMDFF(MakeMdff(dir, second: Ticks / 2 + 100), target, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.FileReadMalformed, importer.ErrorCode);
      Assert.False(File.Exists(target));
    }

    // With no document to conclude its header in (no destination named), the MDFF importer's
    // preprocessing fails, as the other importers' does.
    [Fact]
    public void PreprocessingWithoutDocumentFails()
    {
      var importer = new ImportDataProcessorMDFF(MakeMdff(dir), null, null);
      Assert.True(importer.InitializeFileProcessing());
      Assert.False(importer.PreProcessData(true));
      importer.FinalizeFileProcessing();
    }

    // The job: an MDFF recording's leads take the names their UIDs give them (Cz,
    // Pz, Fpz, FCz as CZ, PZ, FPZ, FCZ; Fp1 as the code reads it), and its EDF+ export reads
    // back with every lead.
    [Fact]
    public void MdffLeadsKeepTheirNamesThroughEdfPlus()
    {
      var uids = new[] { UID.FP1, UID.CZ, UID.PZ, UID.FPZ, UID.FCZ };
      string target = Path.Combine(dir, "rec.garlara"), edf = Path.Combine(dir, "rec.edf"), back = Path.Combine(dir, "back.garlara");
      var importer = new ImportDataProcessorMDFF(MakeMdff(dir, uids, new[] { "Fp1", "Cz", "Pz", "Fpz", "FCz" }), target, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(target, false));
      var session = EdfRoundTripTests.SaveAndReopen(target, ref doc);
      Assert.Equal(new[] { "Fp1", "CZ", "PZ", "FPZ", "FCZ" }, uids.Select(u => session.Input.GetChannel(u).Name));
      EdfRoundTripTests.Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();

      var edfImporter = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
      Assert.True(edfImporter.InitializeFileProcessing());
      edfImporter.ProcessDataInterval();
      edfImporter.FinalizeFileProcessing();
      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(back, false));
      var read = again.GetSession(0);
      Assert.Equal(uids.Length, read.Input.Channels.Count);
      Assert.All(uids, u => Assert.NotNull(read.Input.GetChannel(u)));
      again.CloseDocument();
    }

    [Import("MDFF2GARLARAConverter")]
    Func<string, string, string> convert = null;

    // The MEF export the EEGStudio plug-in imports by name converts an MDFF file and gives back
    // the document's name.
    [Fact]
    public void PluginExportConvertsMdff()
    {
      new CompositionContainer(new AssemblyCatalog(typeof(ImportDataProcessorMDFF).Assembly)).ComposeParts(this);
      string target = Path.Combine(dir, "plugin.garlara");
      Assert.Equal(target, convert(MakeMdff(dir), target));
      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(target, false));
      Assert.NotNull(doc.GetSession(0).Input.GetChannel(UID.FP2));
      doc.CloseDocument();
    }
  }
}
