/*
 * Drives the document class through whole lifecycles in a temporary folder: creating, filling,
 * saving, closing and reopening a .garlara file, then comparing what comes back. Other tests
 * damage the saved header part and expect recovery from its backup, check the error codes for a
 * missing file and for an unnamed save, and check how birth dates are parsed. Each test instance
 * owns its folder from the constructor to Dispose.
 */
using System;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.ObsaNor
{
  public class DocumentTests : IDisposable
  {
    /// <summary>
    /// xUnit builds one instance per test, so the GUID suffix gives every test its own folder, and
    /// Dispose removes it with everything inside.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "garlara-" + Guid.NewGuid().ToString("N"));

    public DocumentTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    static byte[] Samples(int ticks, int lines)
    {
      var bytes = new byte[ticks * lines * 2];
      for (int t = 0; t < ticks; t++)
        for (int l = 0; l < lines; l++)
          BitConverter.GetBytes((short)(t * 10 + l)).CopyTo(bytes, (t * lines + l) * 2);
      return bytes;
    }

    // The job: a new document gets a patient and a session; the session's samples are written to
    // the .garlara package and events are added; after saving, the document opens again with the
    // same patient fields, events and samples.
    [Fact]
    public void SavesAndOpensRecording()
    {
      string file = Path.Combine(dir, "rec.garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var patient = new PatientInformation();
      patient.SetValue(PatInfoID.Name, "Ivanov Ivan");
      patient.SetValue(PatInfoID.BirthDate, "01.02.1980");
      doc.SetPatientInformation(patient);
      var session = doc.GetSession(doc.AddDefaultSession());
      var source = new DataSource(MatrixDataType.shorts, 250) { Lines = 2 };
      session.Input.AddDataSource(source);
      doc.SaveDocument();

      doc.ReconcileBinaries(session, 0);
      byte[] written = Samples(500, 2);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, written, written.Length));
      // The sample count is set by hand after the write. The reopened source must report the same
      // 500, so the SaveDocument below persists it.
      source.TotalExpandedSampleCount = 500;
      session.AddOccurrenceToDepository(new Occurrence(GlobalOccurrenceType.Stimulus, 100, 100));
      session.AddOccurrenceToDepository(new Occurrence(GlobalOccurrenceType.Artifact, 200, 300));
      doc.SaveDocument();
      Assert.True(doc.CloseDocument());

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(file, false));
      Assert.Equal("Ivanov Ivan", again.GetPatInfoFieldValue(PatInfoID.Name));
      // "01.02.1980" has no declared format, so day comes first and it reads as 1 February.
      Assert.Equal(new DateTime(1980, 2, 1), again.GetPatientInformation(false, false).GetBirthDate_DateTime());
      var read = again.GetSession(0);
      Assert.Equal(2, read.Depository.Occurrences.Count);
      Assert.Equal(GlobalOccurrenceType.Artifact, read.Depository.Occurrences[1].GlobalType);
      // The second occurrence keeps its constructor's last value, 300, as its tail's stop.
      Assert.Equal(300, read.Depository.Occurrences[1].Tail.ExpandedOffsetStop);

      var readSource = read.Input.DataSources[0];
      Assert.Equal(500, readSource.TotalExpandedSampleCount);
      // The reopened document also needs ReconcileBinaries before the source's BinaryLink is
      // opened and read.
      again.ReconcileBinaries(read, 0);
      var back = new byte[written.Length];
      long done = 0;
      readSource.BinaryLink.Open();
      readSource.BinaryLink.Read(back, back.Length, 0, back.Length, ref done);
      readSource.BinaryLink.Close();
      // All 2000 bytes (500 ticks × 2 lines × 2 bytes) must match the written buffer.
      Assert.Equal(written, back);
      again.CloseDocument();
    }

    // The job: a document whose main header was left damaged opens from its header's backup copy.
    [Fact]
    public void OpensFromTheHeadersBackupWhenTheMainHeaderIsDamaged()
    {
      string file = Path.Combine(dir, "damaged.garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var patient = new PatientInformation();
      patient.SetValue(PatInfoID.Name, "Ivanov Ivan");
      doc.SetPatientInformation(patient);
      doc.AddDefaultSession();
      doc.SaveDocument();
      // Two saves come before the damage, and the test relies on the file then holding a backup
      // copy of the header.
      doc.SaveDocument();
      Assert.True(doc.CloseDocument());

      // FileMode.Create truncates the /_header.xml part, and the two bytes written leave it as
      // unfinished XML.
      using (var package = System.IO.Packaging.Package.Open(file, FileMode.Open))
      using (var header = package.GetPart(new Uri("/_header.xml", UriKind.Relative)).GetStream(FileMode.Create))
        header.Write(new byte[] { (byte)'<', (byte)'G' }, 0, 2);

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(file, false));
      Assert.Equal("Ivanov Ivan", again.GetPatInfoFieldValue(PatInfoID.Name));
      again.CloseDocument();
    }

    // Opening a missing file and saving a document that has no file name fail with their codes.
    [Fact]
    public void ReportsMissingFileAndName()
    {
      var missing = Assert.Throws<EncodedException>(() => new GARLARADocument().OpenDocument(Path.Combine(dir, "none.garlara"), false));
      Assert.Equal((uint)GARLARAExceptionCode.File_ReadFileNotFound, missing.Code);

      var doc = new GARLARADocument();
      // Created without a path, the document has no file name, which SaveDocument reports through
      // its exception code.
      doc.CreateDocument();
      var unnamed = Assert.Throws<EncodedException>(() => doc.SaveDocument());
      Assert.Equal((uint)GARLARAExceptionCode.User_DataFileNameNotSet, unnamed.Code);
    }

    // Birth dates follow the declared format; without one, day comes before month whatever the
    // separator.
    [Fact]
    public void ReadsBirthDateInDeclaredOrder()
    {
      var patient = new PatientInformation();
      patient.SetValue(PatInfoID.BirthDate, "01/02/1980");
      Assert.Equal(new DateTime(1980, 2, 1), patient.GetBirthDate_DateTime());
      patient.SetValue(PatInfoIDEx.BirthDateFormat, "MM/dd/yyyy");
      Assert.Equal(new DateTime(1980, 1, 2), patient.GetBirthDate_DateTime());
    }
  }
}
