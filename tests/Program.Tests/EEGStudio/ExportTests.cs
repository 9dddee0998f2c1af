/*
 * Two tests drive the studio's export in this process and check what it writes by importing it
 * back. Each one points XDG_DATA_HOME at a fresh temp folder, initializes the config, builds the
 * test recording with EdfRoundTripTests.MakeDocument, and hands ExportManager.StartExport a
 * parameter set and a list of occurrences. It then closes the document, runs
 * ImportDataProcessorEDF over the EDF+ file into a new document and reads that document's first
 * session. The first test passes the whole record itself; the second takes the parameters and the
 * interval from the export wizard, which it reaches by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Converters.Import;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// The shared "EEGStudio" collection runs these tests one at a time with the other studio tests,
  /// which also set the process-wide XDG_DATA_HOME and Config.
  /// </summary>
  [Collection("EEGStudio")]
  public class ExportTests
  {
    // The job: an opened document exported as the application menu's Export command does it (the
    // config's EDF parameters, the whole record as the interval tree's Entire item makes it, through
    // ExportManager and its process manager) gives an EDF+ file that 009's import reads back, its
    // leads (an EDF import's, with no referent) under their names (they were "C3--", "C4--").
    [Fact]
    public void ExportsTheOpenedDocumentToEdfPlus()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegexport-" + Guid.NewGuid().ToString("N"));
      // This is set before Config.Initialize, so the configuration is built under this test's own
      // folder, which the finally block deletes.
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      Directory.CreateDirectory(home);
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        GARLARADocument doc;
        var session = Converters.EdfRoundTripTests.MakeDocument(Path.Combine(home, "rec.garlara"), out doc);
        var par = Config.Data.ExportPar.GetParameters(ForeignDataFileType.EDF, true);
        par.FullFileName = Path.Combine(home, "out", "rec.edf");
        // The interval runs from offset 0 to the session's largest expanded sample count, the
        // whole record as the Entire item passes it.
        var wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax,
          IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
        Assert.True(ExportManager.StartExport(doc, session, par, new List<Occurrence> { wholeRecord }, ExternalApplicationMode.None), "export");
        doc.CloseDocument();

        string back = Path.Combine(home, "back.garlara");
        // The import writes a new document at back from the exported file:
        // InitializeFileProcessing, ProcessDataInterval and FinalizeFileProcessing run in that
        // order, and ErrorCode tells which step failed.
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
        // The export wrote the leads as "C3--" and "C4--"; the import gives them back under their
        // plain names.
        Assert.Equal(new[] { "C3", "C4" }, new[] { read.Input.GetChannel(UID.C3).Name, read.Input.GetChannel(UID.C4).Name });
        // A count equal to Ticks shows that the whole record came back, with nothing cut off.
        Assert.Equal(Converters.EdfRoundTripTests.Ticks, read.Input.GetDataSource(read.Input.GetChannel(UID.C3).DataSourceID).TotalExpandedSampleCount);
        again.CloseDocument();
      }
      finally
      {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }

    // The export command's wizard: the session's whole record and its markers' selection are
    // offered; EDF+ and the selection (the first 2 s) chosen (its tick drawn: dark pixels left of its
    // label, which it lacks unchecked) and the file named, OK hands ExportManager the format's
    // parameters and that interval, and the EDF+ file holds it alone.
    [Fact]
    public void TheExportWizardExportsTheChosenFormatOverTheChosenInterval()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegwizard-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      Directory.CreateDirectory(home);
      // Only instance members are looked up: get reads a field by name and falls back to a
      // property when there is no field of that name.
      const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
      Func<object, string, object> get = (o, name) => o.GetType().GetField(name, Any)?.GetValue(o) ?? o.GetType().GetProperty(name, Any).GetValue(o);
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        GARLARADocument doc;
        var session = Converters.EdfRoundTripTests.MakeDocument(Path.Combine(home, "rec.garlara"), out doc);
        // The selection spans ticks 0 to 2 × Rate, the first 2 s, on both its expanded and
        // collapsed offsets.
        var selection = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(0, 2 * Converters.EdfRoundTripTests.Rate) };
        selection.Tail.CollapsedOffsetStop = 2 * Converters.EdfRoundTripTests.Rate;
        selection.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
        session.AddOccurrenceToDepository(selection);
        // The offsets are recalculated after the add, so the session's offsets account for the new
        // selection.
        session.RecalculateOffsets();
        string edf = Path.Combine(home, "out", "rec.edf");

        // This holds two counts of dark pixels, the first with the markers' node unchecked and the
        // second with it checked.
        var tick = new List<int>();
        using (var wizard = (Form)Activator.CreateInstance(typeof(Config).Assembly.GetType("Ralvidor.EEG9.ExportWizardDlg"), true))
        {
          wizard.GetType().GetMethod("Setup").Invoke(wizard, new object[] { session, Config.Data.ExportPar, doc.DocumentFileName });
          MainWindowJobsTests.WhileShown("ExportWizardDlg", dlg =>
          {
            var formats = (List<ExportTypeParametersBase>)get(dlg, "formats");
            ((ListBox)get(dlg, "listTypes")).SelectedIndex = formats.FindIndex(f => f.DataType == ForeignDataFileType.EDF);
            var tree = (TreeView)get(dlg, "Tree");
            // The markers' item is found among the tree's second-level nodes by its tag's
            // ItemType.
            var markers = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => get(n.Tag, "ItemType").ToString() == "Markers");
            tree.ExpandAll();
            foreach (bool chosen in new[] { false, true })
            {
              markers.Checked = chosen;
              using (var picture = new System.Drawing.Bitmap(tree.Width, tree.Height))
              {
                tree.DrawToBitmap(picture, new System.Drawing.Rectangle(System.Drawing.Point.Empty, picture.Size));
                // This counts the pixels darker than 0.2 from x = 0 up to the node's left edge,
                // across the node's rows, where the tick is drawn.
                tick.Add(Enumerable.Range(0, markers.Bounds.Left).Sum(x => Enumerable.Range(markers.Bounds.Top, markers.Bounds.Height).Count(y => picture.GetPixel(x, y).GetBrightness() < 0.2f)));
              }
            }
            ((TextBox)get(dlg, "textPath")).Text = edf;
            // Setting DialogResult closes the modal wizard, so ShowDialog returns.
            dlg.DialogResult = DialogResult.OK;
          }, () => wizard.ShowDialog());
          Assert.Equal(DialogResult.OK, wizard.DialogResult);
          Assert.Equal(0, tick[0]);
          Assert.True(tick[1] > 0, "no tick drawn");
          var par = (ExportTypeParametersBase)get(wizard, "Params");
          Assert.Equal(ForeignDataFileType.EDF, par.DataType);
          Assert.True(ExportManager.StartExport(doc, session, par, (List<Occurrence>)wizard.GetType().GetMethod("GetOccurrenceList").Invoke(wizard, null), ExternalApplicationMode.None), "export");
        }
        doc.CloseDocument();

        string back = Path.Combine(home, "back.garlara");
        var importer = new ImportDataProcessorEDF(edf, back, null, EDFImportMode.Raw, null);
        Assert.True(importer.InitializeFileProcessing(), "import " + importer.ErrorCode);
        importer.ProcessDataInterval();
        importer.FinalizeFileProcessing();
        var again = new GARLARADocument();
        Assert.True(again.OpenDocument(back, false));
        var read = again.GetSession(0);
        // 2 × Rate samples, not Ticks, shows that only the chosen selection was exported.
        Assert.Equal(2 * Converters.EdfRoundTripTests.Rate, read.Input.GetDataSource(read.Input.GetChannel(UID.C3).DataSourceID).TotalExpandedSampleCount);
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
