using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Converters.Import;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>A recording opened as EEG Studio opens a foreign file, drawn as its EEG window draws it.</summary>
  [Collection("EEGStudio")]
  public class OpenedDocumentTests
  {
    // The job: an EDF recording goes through the import manager into a new document, as the
    // document form takes a file of the command line, and opens; its leads (each channel on its
    // own, no referent, the channels' mode the EDF's raw input) are valid, so the plot view, with
    // the program's parameters and its non-accelerated renderer, draws them. The channels are
    // saw teeth of opposite sign (C3 climbs, C4 falls, by 100 uV each 200 samples); where a tooth
    // ends, each trace leaps away from its line, C3 upwards (minus up), C4 downwards.
    [Fact]
    public void AnImportedEdfDrawsItsTraces()
    {
      string dir = Path.Combine(Path.GetTempPath(), "eegopen-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
      GARLARADocument doc = null;
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        string edf = Path.Combine(dir, "rec.edf");
        var session = Converters.EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
        Converters.EdfRoundTripTests.Export(new ExportDataProcessorEDFPlus(edf, session, new ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
        doc.CloseDocument();

        string title = null;
        ImportBase converter = ImportManager.CreateConverter(ImportBase.GetFileType(edf, true), edf, Path.Combine(dir, "opened.garlara"), ExternalApplicationMode.None, ref title);
        ImportManager.LaunchConverter(converter, title, ProgressOptions.ModeModal | ProgressOptions.IndeterminateStyle | ProgressOptions.CancellationButton);
        Assert.Equal(EEG9ErrorCode.SUCCESS, ImportManager.ResultErrorCode);
        doc = new GARLARADocument();
        Assert.True(doc.OpenDocument(converter.DestinationFileName, false));
        session = doc.GetSession(0);
        doc.ReconcileBinaries(session, 0);
        session.ReallocateDataShell();

        using (var form = new Form { ClientSize = new Size(400, 300) })
        {
          var view = new PlotView(session) { Parent = form, Dock = DockStyle.Fill };
          view.PlotPar = Config.Data.PlotPar.Clone() as DataPlotParameters;
          view.SysPar = Config.Data.SysPar.Clone() as SystemParameters;
          view.InputDefPar = Config.Data.InputDefPar.Clone() as InputDefaultParameters;
          view.TunePar = Config.Data.TunePar.Clone() as TuningParameters;
          form.Show();
          Assert.True(view.CreateRenderer(Config.Data.PlotPar.PrefferedNonAcceleratedRendererType));
          view.AssembleCompound();
          view.Render(0, 0, true);
          using (Bitmap bmp = view.Renderer.GetBitmap(new Rectangle(0, 0, view.Renderer.ViewArea.Width, view.Renderer.ViewArea.Height)))
            for (int tick = 200; tick < Converters.EdfRoundTripTests.Ticks; tick += 200)
            {
              int x = (int)view.TicToViewX(tick);
              Assert.True(Leap(bmp, x, 0, bmp.Height / 2) <= -10, "C3 at tick " + tick);
              Assert.True(Leap(bmp, x, bmp.Height / 2, bmp.Height) >= 10, "C4 at tick " + tick);
            }
          view.DestroyRenderer();
        }
      }
      finally
      {
        if (doc != null) doc.CloseDocument();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        Directory.Delete(dir, true);
      }
    }

    // The job: an MDFF recording chosen in the open dialog goes through the import manager into a
    // new document, whose view (its montage Fp1-A1, Fp2-A1; the file has no A1 lead) shows both
    // of its leads: the active view looks Fp1 and Fp2 up as its active electrodes.
    [Fact]
    public void AnImportedMdffShowsItsLeads()
    {
      string dir = Path.Combine(Path.GetTempPath(), "eegmdff-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
      GARLARADocument doc = null;
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        string mdf = Converters.MdffImportTests.MakeMdff(dir), title = null;
        ImportBase converter = ImportManager.CreateConverter(ImportBase.GetFileType(mdf, true), mdf, Path.Combine(dir, "opened.garlara"), ExternalApplicationMode.None, ref title);
        ImportManager.LaunchConverter(converter, title, ProgressOptions.ModeModal | ProgressOptions.IndeterminateStyle | ProgressOptions.CancellationButton);
        Assert.Equal(EEG9ErrorCode.SUCCESS, ImportManager.ResultErrorCode);
        doc = new GARLARADocument();
        Assert.True(doc.OpenDocument(converter.DestinationFileName, false));
        var session = doc.GetSession(0);
        doc.ReconcileBinaries(session, 0);
        session.ReallocateDataShell();
        Assert.True(session.CreateActiveViews());
        Assert.Equal(new[] { UID.Fp1, UID.Fp2 }, session.ActiveView.Channels.Cast<ViewCompositeChannel>().Select(c => c.UID).ToArray());
      }
      finally
      {
        if (doc != null) doc.CloseDocument();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        Directory.Delete(dir, true);
      }
    }

    // The farthest the trace between rows top and bottom goes from its line (where it starts, at
    // x=2) in the columns about x: negative upwards. The trace is dark, the grid light.
    static int Leap(Bitmap bmp, int x, int top, int bottom)
    {
      Func<int, int, bool> dark = (cx, y) => bmp.GetPixel(cx, y).GetBrightness() < 0.3f;
      int line = -1;
      for (int y = top; y < bottom && line < 0; y++)
        if (dark(2, y)) line = y;
      Assert.True(line >= 0, "no trace between rows " + top + " and " + bottom);
      int leap = 0;
      for (int cx = x - 2; cx <= x + 2; cx++)
        for (int y = top; y < bottom; y++)
          if (dark(cx, y) && Math.Abs(y - line) > Math.Abs(leap)) leap = y - line;
      return leap;
    }
  }
}
