using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    /// <summary>A new document recording from the amplifier simulator (after a second of monitoring).</summary>
    Session RecordNewDocument(bool monitorFirst = false)
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      if (monitorFirst)
      {
        Controller["MON"].Execute();
        WaitFor(() => session.Parameters.FreeConserveSampleStop >= 250);
      }
      Controller["REC"].Execute();
      WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 250);
      return session;
    }

    /// <summary>STOP, and the view's input thread ended (its last request answered as the form pumps).</summary>
    void StopInput()
    {
      var scroll = (System.Threading.Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      Controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);
    }

    // The job: REC again on the same document after STOP records on into its session at once:
    // its record grows while the new input is still shorter than the former one (which the view
    // waited out, still, before it took the new input's samples).
    [Fact]
    public void RecAfterStopRecordsOnAtOnce()
    {
      Session session = RecordNewDocument();
      WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 2500);
      StopInput();
      long recorded = session.Parameters.TotalRecordedTranslatedSampleCount;
      Controller["REC"].Execute();
      try
      {
        WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= recorded + 250);
        Assert.True(session.Parameters.FreeConserveSampleStop < recorded);
      }
      finally { StopInput(); }
    }

    // The job: MON, REC, STOP, then MON and REC again keep every recorded sample of both inputs in
    // the document's file (the second record lost its first samples, as many as the first MON ran).
    [Fact]
    public void RecAfterStopKeepsEverySampleWhenTheFormerInputMonitoredFirst()
    {
      Session session = RecordNewDocument(monitorFirst: true);
      StopInput();
      DataSource source = session.Input.DataSources[0];
      long recorded = source.TotalExpandedSampleCount;
      Assert.Equal(session.Parameters.TotalRecordedConservedSampleCount, recorded);
      Controller["MON"].Execute();
      Controller["REC"].Execute();
      try { WaitFor(() => session.Parameters.TotalRecordedConservedSampleCount >= 1000); }
      finally { StopInput(); }
      Assert.Equal(recorded + session.Parameters.TotalRecordedConservedSampleCount, source.TotalExpandedSampleCount);
    }

    // The job: MON on a recorded document opened again draws the input's samples after the record
    // (the leads were flat: the file keeps no physical electrode, by which the assembly line reads the device);
    // so on a record longer than the input's window (one and a half times the view's span: 3,000 samples
    // at the speed x1), where each read of the view, for each sample it drew, took the record's start
    // (flat leads, the window not answering).
    [Fact]
    public void MonOnAReopenedRecordDrawsTheInput()
    {
      Session session = RecordNewDocument();
      WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 4000);
      StopInput();
      string saved = ((GARLARADocument)Call(form, "DocumentFile")).DocumentFileName;
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "OpenDocument", saved, null, false));
      session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      while (session.Parameters.SpeedCode != SpeedCode.x1)
        Controller["SPEEDINC"].Execute();
      DataSource source = session.Input.DataSources[0];
      long recorded = source.TotalExpandedSampleCount;
      Controller["MON"].Execute();
      try
      {
        // each read of the view takes a window that holds the tick it draws
        DataSource shown = session.ActiveView.DataSources[0];
        ReadViewDataMethod read = shown.ReadViewData;
        var missed = new List<long>();
        shown.ReadViewData = (ds, tick, mode) =>
        {
          bool done = read(ds, tick, mode);
          if (done && tick - session.Parameters.ProcessViewTick >= ds.WindowSamples)
            missed.Add(tick);
          return done;
        };
        WaitFor(() => source.TotalExpandedSampleCount >= recorded + 750);
        Assert.Empty(missed);
        var view = (CyclicDataMatrix<float>)shown.AccessMatrix();
        long stop = source.TotalExpandedSampleCount;
        float[] last = Enumerable.Range(1, 500).Select(i => view.data[(stop - i) % view.Cols * view.Rows]).ToArray();
        Assert.True(last.Max() - last.Min() > 50, string.Join(" ", last.Take(10)));
      }
      finally { StopInput(); }
    }

    // The job: the spectrum panel shown while the input runs follows it: the active lead's spectrum
    // (the simulator's 10 Hz sine) peaks at 10 Hz.
    [Fact]
    public void TheSpectrumPanelFollowsTheInput()
    {
      Session session = RecordNewDocument();
      try
      {
        session.Parameters.ActiveLeadPositionIndex = 0;
        Call(form, "SwitchContentState", System.Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "SpectrumInfoPanel"));
        object panel = ((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().Single(c => c.GetType().Name == "SpectrumForm");
        System.Func<double, double> band = f => (double)Call(Call(panel, "BoundProcLink"), "GetRangeValue", 0, f - 1, f + 1, Ralvidor.Parameters.RangeProcessingMode.Max);
        WaitFor(() => Call(panel, "BoundProcLink") != null && band(10) > 0);
        Assert.All(new double[] { 3, 6, 14, 20, 30 }, f => Assert.True(band(f) < band(10) / 4, f + " Hz: " + band(f) + " against " + band(10)));
      }
      finally { StopInput(); }
    }

    // A fault mended: the spectrum panel shown while the input runs, before a lead was chosen, draws
    // the lead then chosen on a fitting scale (its one fit ran as its state turned OK, before the
    // lead's spectrum existed, and left the plot 0..60 under the simulator's 10 Hz peak).
    [Fact]
    public void TheSpectrumPanelFitsTheFirstSpectrumOfALeadChosenAfterItWasShown()
    {
      Session session = RecordNewDocument();
      try
      {
        WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 1500);
        session.Parameters.ActiveLeadPositionIndex = -1;
        Call(form, "SwitchContentState", System.Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "SpectrumInfoPanel"));
        Application.DoEvents();
        Call(Call(Call(Window, "mview"), "OperationMan"), "PerformViewOperation", ViewOperationEx.SelectSoloTemporaryDrag, 5, 0, null, true);
        object panel = ((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().Single(c => c.GetType().Name == "SpectrumForm");
        WaitFor(() => Call(panel, "BoundProcLink") != null);
        for (int i = 0; i < 50; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        var pars = (Ralvidor.Parameters.SubViewModeBaseParameters)Call(panel, "GetActiveSubViewModePars");
        double drawn = pars.ActiveIndPars.GainFactor;
        Call(Call(panel, "PlotCon"), "FitVerticalScale", new object[] { null });
        Assert.InRange(drawn / pars.ActiveIndPars.GainFactor, 0.9, 1.1);
      }
      finally { StopInput(); }
    }

    // The job: TEST switches the amplifier's test signal on while it records (the simulator's
    // square on each lead) and off again.
    [Fact]
    public void TheTestCommandSwitchesTheTestSignal()
    {
      Session session = RecordNewDocument();
      try
      {
        Assert.True(Controller["TEST"].Enabled);
        Controller["TEST"].Execute();
        Assert.True(session.SharedParameters.TestSignalActive);
        Assert.True(Controller["TEST"].Checked);
        Controller["TEST"].Execute();
        Assert.False(session.SharedParameters.TestSignalActive);
      }
      finally { StopInput(); }
    }

    // The job: REVIEW during a recording opens the recorded part in a window of its own over the
    // session's review session while the input goes on; REVIEW again closes it and its session.
    [Fact]
    public void ReviewDuringARecordingShowsTheRecordedPartInItsOwnWindow()
    {
      Session session = RecordNewDocument();
      var document = (GARLARADocument)Call(form, "DocumentFile");
      try
      {
        Controller["REVIEW"].Execute();
        object review = Call(form, "ReviewWindow");
        var reviewed = (Session)Call(review, "GetBoundSession");
        Assert.Equal(session.ReviewID, reviewed.ID);
        // The review reads the record through matrices of its own, not the window the input fills.
        Assert.NotSame(session.Input.DataSources[0].AccessMatrix(), reviewed.Input.DataSources[0].AccessMatrix());
        Assert.True(Controller["REVIEW"].Checked);
        Assert.True(session.Parameters.Inputing);
        Controller["REVIEW"].Execute();
        Assert.Null(Call(form, "ReviewWindow"));
        Assert.Null(document.GetSession(session.ReviewID));
      }
      finally { StopInput(); }
    }

    // The job: CAL during a recording opens the calibration dialog on the running amplifier's
    // calibration, organized with an entry a lead.
    [Fact]
    public void TheCalibrationOpensOnTheRunningAmplifier()
    {
      RecordNewDocument();
      try
      {
        Assert.True(Controller["CAL"].Enabled);
        List<float> offsets = null;
        MainWindowJobsTests.WhileShown("CalibrationDlg", dlg =>
        {
          var profile = (CalibrationProfile)Call(dlg, "profile");
          offsets = profile.slices.SelectMany(s => s.entries).Select(e => e.Offset).ToList();
        }, () => Controller["CAL"].Execute());
        Assert.NotEmpty(offsets);
      }
      finally { StopInput(); }
    }

    // The job: CAL's gain fit during a recording (EEG input, no test signal) gathers the leads'
    // data and fits each lead's gain in the dialog's profile: the simulator's 50 uV sine (100 uV
    // peak to peak) is a tenth of the gain script's 1 mV, so each gain is 10 (shown as 0.100), but
    // a lead unticked in the fine-tuning page's table keeps its gain (Fp2 was fitted too). OK
    // applies the profile to the amplifier, which keeps it after STOP for its next input.
    [Fact]
    public void TheCalibrationsGainFitAdjustsTheLeadsGains()
    {
      RecordNewDocument();
      List<float> gains = null;
      try
      {
        MainWindowJobsTests.WhileShown("CalibrationDlg", dlg =>
        {
          Assert.True(((Control)Call(dlg, "splitButtonFitGain")).Enabled);
          ((Elegant.Ui.Ribbon)Call(dlg, "ribbonCalibration")).CurrentTabPage = (Elegant.Ui.RibbonTabPage)Call(dlg, "ribbonTabPageCal");
          var table = (DataGridView)Call(Call(dlg, "table"), "datagrid");
          Call(Call(dlg, "table"), "OnDataGridCellContentClick", table, new DataGridViewCellEventArgs(table.Columns["check"].Index, 1));
          Call(dlg, "splitButtonFitGain_ButtonClick", null, System.EventArgs.Empty);
          WaitFor(() => Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "AssemblyLine") is object line
            && Call(line, "StatAccumulatorState").ToString() == "Idle");
          gains = ((CalibrationProfile)Call(dlg, "profile")).slices.SelectMany(s => s.entries).Where(e => e.UID != UID.EVENT).Select(e => e.Gain).ToList();
          Call(dlg, "buttonOK_Click", null, System.EventArgs.Empty);
        }, () => Controller["CAL"].Execute());
      }
      finally { StopInput(); }
      Assert.Equal(1f, gains[1]);
      Assert.All(gains.Where((g, i) => i != 1), g => Assert.InRange(g, 9.9f, 10.1f));

      Controller["MON"].Execute();
      List<float> kept = null;
      try
      {
        MainWindowJobsTests.WhileShown("CalibrationDlg", dlg =>
          kept = ((CalibrationProfile)Call(dlg, "profile")).slices.SelectMany(s => s.entries).Where(e => e.UID != UID.EVENT).Select(e => e.Gain).ToList(),
          () => Controller["CAL"].Execute());
      }
      finally { StopInput(); }
      Assert.Equal(gains, kept);
    }

    // The job: the calibration's master script (Start on its main page) on an idle amplifier starts
    // the input, lets it run and stops it, with no script error.
    [Fact]
    public void TheCalibrationsMasterScriptRunsTheInputAndStopsIt()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      bool error = false;
      MainWindowJobsTests.WhileShown("MBox", box => error = true, () =>
        MainWindowJobsTests.WhileShown("CalibrationDlg", dlg => Call(dlg, "buttonMasterCalibrateScript_Click", null, System.EventArgs.Empty),
          () => Controller["CAL"].Execute()));
      Assert.False(error);
      Assert.True(session.Parameters.FreeConserveSampleStop > 0);
      Assert.False(Controller["STOP"].Enabled);
    }
  }
}
