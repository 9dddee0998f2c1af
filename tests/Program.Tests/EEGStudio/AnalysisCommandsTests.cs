using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {

    // The opened record gets one more second, with a sharp wave on C3 at tick 810: up 200 uV in
    // 40 ms, down to -50 uV in 40 ms, back in 100 ms; C4 stays at zero.
    void AppendSharpWave()
    {
      Call(form, "CloseGARLARADocument");
      GARLARADocument doc = Reopen(file);
      Session session = doc.GetSession(0);
      doc.ReconcileBinaries(session, 0);
      DataSource source = session.Input.GetDataSource(session.Input.GetChannel(UID.C3).DataSourceID);
      var bytes = new byte[250 * 2 * 2];
      for (int t = 50; t < 95; t++)
        BitConverter.GetBytes((short)(t <= 60 ? (t - 50) * 200 : t <= 70 ? 2000 - (t - 60) * 250 : -500 + (t - 70) * 20)).CopyTo(bytes, t * 4);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      source.TotalExpandedSampleCount = source.TotalCollapsedSampleCount = 1000;
      doc.SaveDocument();
      doc.CloseDocument();
      Assert.True((bool)Call(form, "OpenDocument", file, null, false));
    }

    // The job: the spike detection runs over the whole record of the opened document and leaves
    // its spikes in the session as its spike occurrence, labelled Spikes: the sharp wave's peak, and nothing on the
    // record's slow ramps. The view marks it: the spikes are among the tails it draws, laid out at
    // the peak, in the state its highlights are drawn in.
    [Fact]
    public void SpikeDetectionMarksTheSharpWaveOfTheOpenedRecord()
    {
      AppendSharpWave();
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Controller.ProcessUpdates();
      Assert.True(Controller["SPIKESDET"].Enabled);
      Controller["SPIKESDET"].Execute();
      GraphicOccurrence spikes = session.Depository.Occurrences.OfType<GraphicOccurrence>().Single(o => o.GlobalType == GlobalOccurrenceType.Spikes);
      Assert.Equal("Spikes", spikes.Text);
      TailCluster spike = spikes.Tail.Clusters.Items.Single();
      Assert.Equal(810, spike.ExpandedOffsetStart);
      Assert.Contains(((System.Collections.IEnumerable)Call(Call(Window, "mview"), "TailDrawList")).Cast<object>(), sprite => Call(sprite, "Occurrence_Link") == spikes);
      Assert.Equal(810, spike.CollapsedOffsetStart);
      Assert.Equal(OccurrenceStatus.Active, spikes.Status);
    }

    // The job: a spike detection that finds no spike (the opened record's slow ramps) leaves no spikes
    // label: the EDF+ export of the record holds its stimulus alone (it held "Spikes" at 0 s for 4 s, the
    // interval the empty spike occurrence was made with).
    [Fact]
    public void ASpikeDetectionThatFindsNoSpikeLeavesNoSpikesLabelToExport()
    {
      Controller.ProcessUpdates();
      Controller["SPIKESDET"].Execute();
      var doc = (GARLARADocument)Call(form, "DocumentFile");
      Session session = doc.GetSession(0);
      var par = Ralvidor.EEG9.Config.Data.ExportPar.GetParameters(ForeignDataFileType.EDF, true);
      par.FullFileName = System.IO.Path.Combine(dir, "out", "rec.edf");
      var wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax, IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
      Assert.True(Ralvidor.EEG9.ExportManager.StartExport(doc, session, par, new List<Occurrence> { wholeRecord }, ExternalApplicationMode.None), "export");
      string annotations = System.Text.Encoding.ASCII.GetString(System.IO.File.ReadAllBytes(par.FullFileName));
      Assert.Contains("+1.2\u0014flash\u0014", annotations);
      Assert.DoesNotContain("Spikes", annotations);
    }

    // The job: the measure modes of the EEG window. In the interval and comb measures a click on
    // the trace places the mode's measure there; the scan mode takes the plain cursor back.
    [Fact]
    public void MeasureModesPlaceTheirMeasureWhereTheTraceIsClicked()
    {
      var view = (PlotView)Call(Window, "mview");
      foreach (var mode in new[] { Tuple.Create("MSRINTERVAL", ServiceOccurrenceMode.Interval, 50), Tuple.Create("MSRCOMB", ServiceOccurrenceMode.Measure, 150) })
      {
        Controller[mode.Item1].Execute();
        Assert.True(Controller[mode.Item1].Checked);
        Assert.False(Controller["MSTSCAN"].Checked);
        foreach (string step in new[] { "OnMouseDown", "OnMouseUp" })
          typeof(PlotView).GetMethod(step, Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, mode.Item3, view.Height / 3, 0) });
        GraphicOccurrence measure = view.BoundSession.Depository.GetServiceOccurrence(mode.Item2);
        Assert.InRange(measure.Tail.CollapsedOffsetStart, view.ViewXToTic(mode.Item3 - 1), view.ViewXToTic(mode.Item3 + 2));
      }
      Controller["MSTSCAN"].Execute();
      Assert.Equal(ServiceOccurrenceMode.Cursor, view.BoundSession.Parameters.ServiceOccMode);
      Assert.False(Controller["MSRCOMB"].Checked);
    }

    // The job: the table mode of the active processing window shows its table in place of its
    // maps. The window is the measurement window of the opened record, set to measure each lead's
    // minimum and maximum.
    [Fact]
    public void TablesShowTheActiveProcessingWindowsTable()
    {
      DockContent window = ShowMeasurementWindow();
      var set = new MeasureSet();
      set.items.Add(new MeasureItem(MeasureID.F_MIN, true));
      set.items.Add(new MeasureItem(MeasureID.F_MAX, true));
      Ralvidor.EEG9.Config.Data.ProcCalcPar.MeasureCalc.Set = set;
      Call(window, "SetMeasureIDList", new List<MeasureID> { MeasureID.F_MIN, MeasureID.F_MAX });
      Assert.True((bool)Call(window, "Recalculate", Enum.Parse(Studio.GetType("Ralvidor.EEG9.RecalculateMode"), "Standard"), 0));
      Call(window, "Complex_Update", ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION, false);
      var layout = (WindowLayoutParameters)Call(window, "WindowPar");
      var table = (Control)Call(window, "TableCon");
      layout.ViewMode = GlobalProcessingViewMode.Scalp;
      Call(window, "Complex_Update", ProcUpdateMode.REDRAW_CONTENTS, false);
      Controller.ProcessUpdates();
      Assert.False(table.Visible);
      Assert.False(Controller["TABLES"].Checked);

      Controller["TABLES"].Execute();
      Assert.Equal(GlobalProcessingViewMode.TableOperational, layout.ViewMode);
      Assert.True(table.Visible);
      Assert.False(((Control)Call(window, "TopoCon")).Visible);
      Assert.True(Controller["TABLES"].Checked);
      // Each lead's row: its name, its minimum and maximum (uV).
      var rows = ((DataGridView)Call(table, "table")).Rows.Cast<DataGridViewRow>().Take(2);
      Assert.Equal(new[] { "C3 0 99.5", "C4 -99.5 0" }, rows.Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.FormattedValue))));
      window.Close();
    }
  }
}
