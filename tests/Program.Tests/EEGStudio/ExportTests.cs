using System;
using System.Collections.Generic;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.Converters.Import;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  [Collection("EEGStudio")]
  public class ExportTests
  {
    // The job: an opened document exported as the application menu's Export command does it (the
    // config's EDF parameters, the whole record as the interval tree's Entire item makes it, through
    // ExportManager and its process manager) gives an EDF+ file that 009's import reads back.
    [Fact]
    public void ExportsTheOpenedDocumentToEdfPlus()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegexport-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      Directory.CreateDirectory(home);
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        GARLARADocument doc;
        var session = Converters.EdfRoundTripTests.MakeDocument(Path.Combine(home, "rec.garlara"), out doc);
        var par = Config.Data.ExportPar.GetParameters(ForeignDataFileType.EDF, true);
        par.FullFileName = Path.Combine(home, "out", "rec.edf");
        var wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax,
          IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
        Assert.True(ExportManager.StartExport(doc, session, par, new List<Occurrence> { wholeRecord }, ExternalApplicationMode.None), "export");
        doc.CloseDocument();

        string back = Path.Combine(home, "back.garlara");
        var importer = new ImportDataProcessorEDF(par.FullFileName, back, null, EDFImportMode.Raw, null);
        Assert.True(importer.InitializeFileProcessing(), "import " + importer.ErrorCode);
        importer.ProcessDataInterval();
        importer.FinalizeFileProcessing();
        Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);
        var again = new GARLARADocument();
        Assert.True(again.OpenDocument(back, false));
        var read = again.GetSession(0);
        Assert.NotNull(read.Input.GetChannel(UID.C3));
        Assert.NotNull(read.Input.GetChannel(UID.C4));
        Assert.Equal(Converters.EdfRoundTripTests.Ticks, read.Input.GetDataSource(read.Input.GetChannel(UID.C3).DataSourceID).TotalExpandedSampleCount);
        again.CloseDocument();
      }
      finally
      {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }
  }
}
