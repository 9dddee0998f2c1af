using System;
using System.Linq;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the navigator's check box shows the navigator docked in the form, its buttons bound
    // to the form's commands (the scenario ones among them); the occurrences' check box switches it
    // to the marks' groups, and a second click hides it.
    [Fact]
    public void TheNavigatorCheckBoxShowsTheNavigatorWithItsCommands()
    {
      var controller = (CommandManager)Call(form, "controller");
      controller["NAVIGATOR"].Execute();
      object navigator = Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "NavigatorWindow"), false);
      Assert.True((bool)Call(form, "IsContentShowed", navigator));
      Assert.True(controller["NAVIGATOR"].Checked);
      Assert.Contains(Call(navigator, "toggleButtonScenarioStart"), controller["SCENSTART"].CommandInstances.Cast<object>());
      // The occurrences' check box shows it with the marks' groups only; a click on it again hides it.
      controller["OCCURRENCES"].Execute();
      Assert.True(controller["OCCURRENCES"].Checked && !controller["NAVIGATOR"].Checked);
      Assert.Equal(Strings.NavigationBar_Caption_OccMode_Text, ((System.Windows.Forms.Form)navigator).Text);
      controller["OCCURRENCES"].Execute();
      Assert.False((bool)Call(form, "IsContentShowed", navigator));
    }

    // The job: the navigator's close button hides it (its check box goes off), kept for the next
    // show; the form's closing closes it. Neither ends in an error on the window's thread (the
    // program's feedback dialog; with no handler, Mono ends the application).
    [Fact]
    public void TheNavigatorsCloseButtonHidesItAndTheFormsClosingClosesIt()
    {
      var controller = (CommandManager)Call(form, "controller");
      controller["NAVIGATOR"].Execute();
      var navigator = (WeifenLuo.WinFormsUI.Docking.DockContent)Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "NavigatorWindow"), false);
      Exception error = null;
      System.Threading.ThreadExceptionEventHandler caught = (s, e) => error = e.Exception;
      System.Windows.Forms.Application.ThreadException += caught;
      try
      {
        navigator.Pane.CloseActiveContent();
        Assert.True(!navigator.IsDisposed && navigator.IsHidden && !controller["NAVIGATOR"].Checked);
        controller["NAVIGATOR"].Execute();
        Call(Call(form, "DockManager"), "Destroy");
      }
      finally { System.Windows.Forms.Application.ThreadException -= caught; }
      Assert.Null(error);
      Assert.True(navigator.IsDisposed);
    }

    // The job: the navigator hidden by its check box and shown again shows its groups (it stood empty:
    // hiding dropped its controls, which a panel makes once).
    [Fact]
    public void TheNavigatorShownAgainShowsItsGroups()
    {
      var controller = (CommandManager)Call(form, "controller");
      controller["NAVIGATOR"].Execute();
      controller["NAVIGATOR"].Execute();
      controller["NAVIGATOR"].Execute();
      var navigator = (System.Windows.Forms.Form)Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "NavigatorWindow"), false);
      Assert.True((bool)Call(form, "IsContentShowed", navigator));
      Assert.Contains(Call(navigator, "navigationBar"), navigator.Controls.Cast<object>());
    }

    /// <summary>A gallery's entry of that value clicked: the gallery's command runs with it selected.</summary>
    static void Choose<T>(CommandManager controller, string id, System.Func<T, bool> which)
    {
      var gallery = (Elegant.Ui.Gallery)controller[id].CommandInstances.Cast<object>().Single();
      gallery.SelectedItem = gallery.Items.Cast<GalleryValue<T>>().First(v => which(v.Value));
      controller[id].Execute(gallery);
    }

    // The job: the format galleries set the gain (of every group, or of the main group) and the
    // speed the view is shown at; the montage group returns to the record's own montage.
    [Fact]
    public void TheFormatGalleriesSetTheViewsGainAndSpeed()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      LeadGroup main = session.View.GroupManager.GetMasterGroup();
      Choose<GainCode>(controller, "GALLERY_SENSALL", g => g.GainCodeToGainFactor() == 50);
      Assert.Equal(50, main.Gain.GainCodeToGainFactor());
      Choose<GainCode>(controller, "GALLERY_SENSMAIN", g => g.GainCodeToGainFactor() == 25);
      Assert.Equal(25, main.Gain.GainCodeToGainFactor());
      Choose<SpeedCode>(controller, "GALLERY_SPD", s => s == SpeedCode.x4);
      Assert.Equal(SpeedCode.x4, session.Parameters.SpeedCode);

      // The montage the record was made with, as a recording or an import keeps it.
      session.UpdateOriginalView(session.View, true);
      controller["LEADS_HIDEALL"].Execute();
      controller["MONT_INPUT"].Execute();
      Assert.Equal(2, session.Parameters.PositionedChannelCount);
    }

    // The job: the filter galleries set the view's high-pass, low-pass and notch filters (of its
    // main group) and its FIR filter; the document keeps them as it closes.
    [Fact]
    public void TheFilterGalleriesSetTheViewsFiltersAndTheyAreSaved()
    {
      var controller = (CommandManager)Call(form, "controller");
      Choose<SoftFilter>(controller, "GALLERY_HP", f => f.Freq == 0.53);
      Choose<SoftFilter>(controller, "GALLERY_LP", f => f.Freq == 35);
      Call(form, "CloseGARLARADocument");

      GARLARADocument doc = Reopen(file);
      LeadGroup main = doc.GetSession(0).View.GroupManager.GetMasterGroup();
      Assert.Equal(0.53, main.LowCut.Freq);
      Assert.Equal(35, main.HighCut.Freq);
      doc.CloseDocument();
    }

    // The job: the epochs group marks the markers' interval as an epoch (shown), hides and shows
    // all epochs; the artifacts group removes the artifact between the markers; the document keeps
    // the epoch, and not the artifact, as it closes.
    [Fact]
    public void EpochsAndArtifactsAreMarkedRemovedAndSwitched()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      controller["MARKERL"].Execute();
      controller["MARKERR"].Execute();
      controller["EPOCHMARK"].Execute();
      Occurrence epoch = session.Depository.Occurrences.Single(o => o.GlobalType == GlobalOccurrenceType.Epoch);
      Assert.Equal(OccurrenceStatus.Normal, epoch.Status);
      controller["EPOCH_SWITCHALL"].Execute();
      Assert.Equal(OccurrenceStatus.Hidden, epoch.Status);
      controller["EPOCH_SWITCHALL"].Execute();
      Assert.Equal(OccurrenceStatus.Normal, epoch.Status);

      controller["ARTMARK"].Execute();
      Assert.Single(session.Depository.ArtifactList);
      controller["ART_REMOVESEL"].Execute();
      Assert.Empty(session.Depository.ArtifactList);
      Call(form, "CloseGARLARADocument");

      GARLARADocument doc = Reopen(file);
      Assert.Single(doc.GetSession(0).Depository.Occurrences, o => o.GlobalType == GlobalOccurrenceType.Epoch);
      Assert.DoesNotContain(doc.GetSession(0).Depository.Occurrences, o => o.GlobalType == GlobalOccurrenceType.Artifact && o.Status != OccurrenceStatus.Deleted);
      doc.CloseDocument();
    }

    // The job: the labels gallery places the chosen label on the view, the sleep stages gallery
    // the chosen stage, where the view shows the record from.
    [Fact]
    public void TheLabelsAndSleepStagesGalleriesPlaceTheirMarks()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var template = new OccurrenceTemplate { GlobalType = GlobalOccurrenceType.Label, Text = "eyes closed" };
      template.Parameters.Name = "eyes closed";
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      Call(Call(program, "OccurrenceTemplateList"), "Add", template);
      Call(form, "PopulateSelectors", SelectorScope.Occurrences);
      Choose<OccurrenceTemplate>(controller, "GALLERY_LABELS", t => t == template);
      Assert.Contains(session.Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.GlobalType == GlobalOccurrenceType.Label && o.Text == "eyes closed" && o.ExpandedOffset == 0);
      Choose<SleepStageEntry>(controller, "GALLERY_SLEEP", e => true);
      // Both at the start of the shown part of the record.
      Assert.Contains(session.Depository.Occurrences, o => o.GlobalType == GlobalOccurrenceType.SleepStage && o.ExpandedOffset == 0);
    }

    // The job: the spike group's sensitivity buttons choose the detection's method (one pressed at
    // a time) and its remove button takes the detected spikes away.
    [Fact]
    public void TheSpikesGroupChoosesTheMethodAndRemovesTheSpikes()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      controller["SPIKES_LOW"].Execute();
      Assert.Equal(2, Config.Data.ProcCalcPar.SpikeDetect.MethodIndex);
      Assert.True(controller["SPIKES_LOW"].Checked);
      Assert.False(controller["SPIKES_HIGH"].Checked);
      session.AddOccurrenceToDepository(new Ralvidor.ObsaNor.Depository.GraphicOccurrence(GlobalOccurrenceType.Spikes, 10, 20, IntervalVisibilityState.ENABLED_VISIBLE));
      controller["SPIKES_REMOVEALL"].Execute();
      Assert.All(session.Depository.Occurrences.Where(o => o.GlobalType == GlobalOccurrenceType.Spikes), o => Assert.Equal(OccurrenceStatus.Deleted, o.Status));
    }

    // The job: the zoom group's slider sets the speed of its place in the speeds' list.
    [Fact]
    public void TheZoomSliderSetsTheViewsSpeed()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var slider = ((System.Windows.Forms.Form)form).Controls.OfType<Elegant.Ui.Ribbon>().Single().TabPages.Cast<System.Windows.Forms.Control>()
        .SelectMany(p => p.Controls.Cast<System.Windows.Forms.Control>()).SelectMany(g => g.Controls.OfType<Elegant.Ui.Slider>()).Single();
      var speeds = (System.ComponentModel.BindingList<GalleryValue<SpeedCode>>)Call(form, "SpeedGallerySource");
      slider.Value = speeds.ToList().FindIndex(v => v.Value == SpeedCode.x2);
      Assert.Equal(SpeedCode.x2, session.Parameters.SpeedCode);
    }

    // A fault mended: the EEG window's board holds the view's scroll bar; a press right of its slider
    // shows the record's next page, a drag of the slider to the bar's end its last (the board held no
    // bar, and the view rendered no status the board tells, so a record longer than a page showed its first alone).
    [Fact]
    public void TheViewsScrollBarPagesThroughTheRecord()
    {
      OpenSines();
      var board = (System.Windows.Forms.Control)Call(Window, "dashboard");
      object bar = board.GetType().GetMethod("GetSlot", new[] { typeof(string) }).Invoke(board, new object[] { "MASTERSCROLL" });
      var slider = (System.Drawing.Rectangle)Call(bar, "SliderExternalRect");
      Session session = (Session)Call(Window, "GetBoundSession");
      Action<string, int> mouse = (step, x) => Call(board, step, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, slider.Top + slider.Height / 2, 0));
      foreach (string step in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
        mouse(step, slider.Right + 5);
      Assert.InRange(session.Parameters.ViewTick, 9.5 * SinesRate, 10.5 * SinesRate);
      slider = (System.Drawing.Rectangle)Call(bar, "SliderExternalRect");
      foreach (var step in new[] { Tuple.Create("OnMouseMove", slider.Left + 5), Tuple.Create("OnMouseDown", slider.Left + 5), Tuple.Create("OnMouseMove", board.Width), Tuple.Create("OnMouseUp", board.Width) })
        mouse(step.Item1, step.Item2);
      Assert.InRange(session.Parameters.ViewTick, (SinesSeconds - 10.5) * SinesRate, (SinesSeconds - 9.5) * SinesRate);
    }

    // A fault mended: the view moved by a command (the markers found on the record's first page, the
    // view on its second) draws the bar's slider where the view stands (the board took the view's
    // Scroller update as drawing nothing: its slider stayed at the second page until the mouse passed over it).
    [Fact]
    public void TheScrollBarFollowsTheViewToTheMarkers()
    {
      OpenSines();
      var controller = (CommandManager)Call(form, "controller");
      controller["MARKERL"].Execute();
      controller["MARKERR"].Execute();
      var board = (System.Windows.Forms.Control)Call(Window, "dashboard");
      object bar = board.GetType().GetMethod("GetSlot", new[] { typeof(string) }).Invoke(board, new object[] { "MASTERSCROLL" });
      var slider = (System.Drawing.Rectangle)Call(bar, "SliderExternalRect");
      var press = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, slider.Right + 5, slider.Top + slider.Height / 2, 0);
      Func<System.Drawing.Color> drawn = () => ((System.Drawing.Bitmap)Call(board, "bitmapAreaShadow")).GetPixel(slider.Left + slider.Width / 2, press.Y);
      System.Drawing.Color drawnSlider = drawn();
      foreach (string step in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
        Call(board, step, press);
      Assert.NotEqual(drawnSlider, drawn());
      controller["MARKERFIND"].Execute();
      Assert.Equal(0, ((Session)Call(Window, "GetBoundSession")).Parameters.ViewTick);
      Assert.Equal(drawnSlider, drawn());
    }

    // A fault mended: a press held on the arrow at the bar's end scrolls the view on, and its
    // release stops it, also after a press whose release was lost (that press's repeat went on
    // ticking unreachable, the view running on to the record's end).
    [Fact]
    public void TheScrollBarsArrowStopsAtItsReleaseAfterALostOne()
    {
      OpenChangingSines(600);
      var bar = (Ralvidor.GARLARAView.Dashboard.DashScroller)Board.GetSlot(Ralvidor.GARLARAView.Dashboard.DashboardBuilder.MasterSlotName);
      var arrow = bar.Children.Single(s => s.GlobalType == Ralvidor.GARLARAView.Dashboard.SlotGlobalType.ButtonEnd);
      var area = (System.Drawing.Rectangle)Call(Call(arrow, "WholeArea"), "Rect");
      var press = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, area.Left + area.Width / 2, area.Top + area.Height / 2, 0);
      foreach (string step in new[] { "OnMouseMove", "OnMouseDown", "OnMouseDown" })
        Call(Board, step, press);
      KeyboardTests.Pump();
      Call(Board, "OnMouseUp", press);
      double released = bar.GetPositionBoundsDual().Begin;
      Assert.True(released > 0);
      KeyboardTests.Pump();
      Assert.Equal(released, bar.GetPositionBoundsDual().Begin);
    }

    // The job: the chunks group has the active processing window calculate its interval in chunks
    // of the chosen length, the first, next and last of them in turn, and tells their number.
    [Fact]
    public void TheChunksGroupStepsTheProcessingWindowThroughItsChunks()
    {
      var controller = (CommandManager)Call(form, "controller");
      var window = ShowMeasurementWindow();
      controller["RECALC"].Execute();
      Call(form, "UpdateCommands");
      Choose<float>(controller, "GALLERY_CHUNKS", seconds => seconds == 1);
      var chunking = (IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking");
      Assert.Equal(0, chunking.ChunkIndex);
      Assert.True(chunking.TotalChunkCount > 2, chunking.TotalChunkCount.ToString());
      controller["CHUNK_NEXT"].Execute();
      Assert.Equal(1, ((IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking")).ChunkIndex);
      controller["CHUNK_LAST"].Execute();
      chunking = (IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking");
      Assert.Equal(chunking.TotalChunkCount - 1, chunking.ChunkIndex);
      controller["CHUNK_FIRST"].Execute();
      Assert.Equal(0, ((IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking")).ChunkIndex);
      window.Close();
    }

    /// <summary>A document of its own (a minute long) opened in a new form, as the open command does.</summary>
    System.Windows.Forms.Form OpenInOtherForm(string name)
    {
      string other = System.IO.Path.Combine(dir, name + ".garlara");
      GARLARADocument made;
      Converters.EdfRoundTripTests.MakeDocument(other, out made, null, 250 * 60);
      made.CloseDocument();
      Type kind = Studio.GetType("Ralvidor.EEG9.DocumentFormReturnType");
      object manager = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager");
      var opened = (System.Windows.Forms.Form)Call(manager, "GetDocumentForm", Enum.Parse(kind, "New"), Enum.Parse(kind, "Any"), other, null, true);
      Assert.True((bool)Call(opened, "OpenDocument", other, null, false));
      return opened;
    }

    static void CloseOtherForm(System.Windows.Forms.Form other)
    {
      Call(other, "CloseGARLARADocument");
      Call(other, "DestroyManagers");
      other.Dispose();
    }

    // The job: with a second document open in a form of its own, the Windows group stacks the
    // two forms, sets them side by side (compared), has them scroll together, and sets them apart again.
    [Fact]
    public void TheWindowsGroupComparesTwoDocumentsSideBySide()
    {
      var controller = (CommandManager)Call(form, "controller");
      var other = OpenInOtherForm("second");
      try
      {
        Call(form, "UpdateCommands");
        controller["WND_ARRANGE"].Execute();
        Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2, other.Top);
        controller["WND_SIDEBYSIDE"].Execute();
        Assert.True((bool)Call(form, "FormCompared") && (bool)Call(other, "FormCompared"));
        Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2, ((System.Windows.Forms.Form)form).Width);
        Call(form, "UpdateCommands");
        controller["WND_SYNC"].Execute();
        Assert.True((bool)Call(form, "FormComparedSynchronous") && (bool)Call(other, "FormComparedSynchronous"));
        // The other view scrolled a second at a time (its first step only sets where it starts from): this one follows.
        object window = Call(other, "GetActiveDocumentWindow", true);
        for (int i = 0; i < 2; i++)
          Call(window, "FirePerformViewOperation", ViewOperationEx.ScreenSecondsScroll | ViewOperationEx.FORWARD, 0L, 0L, true);
        Assert.InRange((double)((Session)Call(Window, "GetBoundSession")).Parameters.ViewTick, 2 * Converters.EdfRoundTripTests.Rate - 2, 2 * Converters.EdfRoundTripTests.Rate);
        controller["WND_SPLIT"].Execute();
        Assert.False((bool)Call(form, "FormCompared") || (bool)Call(other, "FormCompared"));
      }
      finally
      {
        CloseOtherForm(other);
      }
    }

    // The job: with two other documents open, side by side asks which of them to compare with
    // (CompareWithDlg); its OK sets the form and the one chosen there side by side.
    [Fact]
    public void SideBySideAmongThreeDocumentsComparesWithTheOneChosen()
    {
      var controller = (CommandManager)Call(form, "controller");
      var others = new[] { OpenInOtherForm("second"), OpenInOtherForm("third") };
      try
      {
        Call(form, "UpdateCommands");
        MainWindowJobsTests.WhileShown("CompareWithDlg", dlg => ((Elegant.Ui.Button)Call(dlg, "buttonOK")).PerformClick(),
          () => controller["WND_SIDEBYSIDE"].Execute());
        Assert.True((bool)Call(form, "FormCompared"));
        Assert.Single(others, o => (bool)Call(o, "FormCompared"));
      }
      finally
      {
        foreach (var other in others)
          CloseOtherForm(other);
      }
    }

    // The job: a lead's channel menu (a right click on the derivation panel) sets its group's
    // low-pass filter, picked in its combo's list; the menu stays open, the view's data is
    // filtered anew and the ribbon's filter gallery follows.
    [Fact]
    public void TheChannelMenuSetsTheLeadsFilter()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
      Call(form, "OnExternalContextMenu", view, new Ralvidor.GARLARAView.ExternalContextEventArgs(ExternalContextMode.General, 0, ((ViewCompositeChannel)session.View.Channels[0]).EnumerationID, 0, 0, 0));
      object menu = Call(Call(form, "ContextMan"), "MenuChannel");
      var combo = (System.Windows.Forms.ComboBox)Call(Call(menu, "paramEditor"), "comboLowPass");
      int item = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("35"));
      // The item pressed and released in the combo's list (Mono's own window), as the X server's events come in.
      combo.DroppedDown = true;
      var list = (System.Windows.Forms.Control)Call(combo, "listbox_ctrl");
      var at = (IntPtr)((item * combo.ItemHeight + combo.ItemHeight / 2) << 16 | 5);
      Exception error = null;
      System.Threading.ThreadExceptionEventHandler caught = (s, e) => error = e.Exception;
      System.Windows.Forms.Application.ThreadException += caught;
      try
      {
        KeyboardTests.Post(list, 0x201, (IntPtr)1, at);
        KeyboardTests.Post(list, 0x202, IntPtr.Zero, at);
        KeyboardTests.Pump();
      }
      finally { System.Windows.Forms.Application.ThreadException -= caught; }
      Assert.Null(error);
      Assert.True(((Elegant.Ui.Popup)Call(menu, "popup")).Visible);
      Assert.Equal(35, session.View.GroupManager.GetMasterGroup().HighCut.Freq);
      var gallery = (Elegant.Ui.Gallery)controller["GALLERY_LP"].CommandInstances.Cast<object>().Single();
      Assert.Equal(35, ((GalleryValue<SoftFilter>)gallery.SelectedItem).Value.Freq);
    }

    // The job: the artifacts group's toggle buttons switch the automatic detection's methods; the
    // detection over the record marks what the enabled ones find: nothing while the voltage
    // threshold is off (the slow waves' edge stands above the record), its artifacts once it is on.
    [Fact]
    public void TheArtifactDetectionRunsTheMethodsItsToggleButtonsSwitchOn()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      ArtifactDetectionParameters pars = Config.Data.ProcCalcPar.ArtDetect;
      pars.GetMethod(MethodType.Amplitude).AmplitudeEdge = 50;
      pars.GetMethod(MethodType.SlowWaves).AmplitudeEdge = 100000;
      Assert.True(controller["ART_AMPLITUDE"].Checked && !controller["ART_SLOWWAVES"].Checked && !controller["ART_FASTWAVES"].Checked);
      controller["ART_AMPLITUDE"].Execute();
      controller["ART_SLOWWAVES"].Execute();
      Assert.False(pars.GetMethod(MethodType.Amplitude).Enabled);
      Assert.True(pars.GetMethod(MethodType.SlowWaves).Enabled);
      MainWindowJobsTests.WhileShown("MBox", box => { }, () => controller["ART_AUTO"].Execute());
      Assert.Empty(session.Depository.ArtifactList);

      controller["ART_AMPLITUDE"].Execute();
      Assert.True(controller["ART_AMPLITUDE"].Checked);
      MainWindowJobsTests.WhileShown("MBox", box => { }, () => controller["ART_AUTO"].Execute());
      Assert.NotEmpty(session.Depository.ArtifactList);
    }

    // The job: the montage group's gallery shows the view in the library's montage chosen there,
    // its default button in the device's default montage (the record's two leads).
    [Fact]
    public void TheMontageGroupChoosesTheLibrarysOrTheDefaultMontage()
    {
      var controller = (CommandManager)Call(form, "controller");
      var montage = new ViewComposite();
      montage.Channels.Add(new ViewCompositeChannel(UID.C4, UID.C3, null));
      montage.Parameters.Name = "C4-C3";
      Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "MontageList"), "Add", montage);
      Call(form, "PopulateReviewGalleries");
      Choose<ViewComposite>(controller, "GALLERY_MONTAGE", m => m == montage);
      Session session = (Session)Call(Window, "GetBoundSession");
      Assert.Equal(UID.C3, session.View.Channels.Cast<ViewCompositeChannel>().Single().REF_UID);
      controller["MONT_DEFAULT"].Execute();
      Assert.Equal(new[] { "C3", "C4" }, session.View.Channels.Cast<ViewCompositeChannel>().Select(c => c.UID.ToString()));
    }

    // The job: the FIR gallery filters the view through the library's FIR chosen there; the
    // gallery's off entry takes it away.
    [Fact]
    public void TheFirGallerySetsAndClearsTheViewsFir()
    {
      var controller = (CommandManager)Call(form, "controller");
      var fir = new FirSpecification(1, 30, 128);
      fir.Parameters.Name = "1-30";
      Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "FirSpecificationList"), "Add", fir);
      Call(form, "PopulateReviewGalleries");
      Session session = (Session)Call(Window, "GetBoundSession");
      Choose<FirSpecification>(controller, "GALLERY_FIR", f => f == fir);
      Assert.Equal("1-30", session.Parameters.FirSpec.Parameters.Name);
      Choose<FirSpecification>(controller, "GALLERY_FIR", f => f == null);
      Assert.Null(session.Parameters.FirSpec);
    }

    // The job: an artifact and an epoch marked between the markers and a label of the labels gallery
    // are listed in the event list; removed (the artifacts' and epochs' removal between the markers,
    // the label's Remove), they leave it, and the list shown again lists none of them.
    [Fact]
    public void RemovedMarksLeaveTheEventList()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      controller["EVENTWND"].Execute();
      object events = Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "EventsWindow"), false);
      Func<string> rows = () => string.Join(" ", ((System.Collections.IEnumerable)Call(Call(events, "eventSet"), "RawSet")).Cast<object>().Select(e => Call(e, "EventType")).OrderBy(t => t.ToString()));
      controller["MARKERL"].Execute();
      controller["MARKERR"].Execute();
      controller["ARTMARK"].Execute();
      controller["EPOCHMARK"].Execute();
      var template = new OccurrenceTemplate { GlobalType = GlobalOccurrenceType.Label, Text = "eyes closed" };
      template.Parameters.Name = "eyes closed";
      Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "OccurrenceTemplateList"), "Add", template);
      Call(form, "PopulateSelectors", SelectorScope.Occurrences);
      Choose<OccurrenceTemplate>(controller, "GALLERY_LABELS", t => t == template);
      Assert.Equal("Artifact BeginEpoch EndEpoch Label", rows());

      controller["ART_REMOVESEL"].Execute();
      controller["EPOCH_REMOVESEL"].Execute();
      Call(form, "RemoveClusterOrWholeOccurrence", Window, session.Depository.Occurrences.Single(o => o.GlobalType == GlobalOccurrenceType.Label));
      Assert.Equal("", rows());
      controller["EVENTWND"].Execute();
      controller["EVENTWND"].Execute();
      Assert.Equal("", rows());
    }

    // The job: a document opened into the form after Close Document fills the shown event list with its
    // own rows: none for a document with no marks after one with an epoch, the epoch's when it opens again.
    [Fact]
    public void TheEventListFollowsTheDocumentOpenedIntoTheForm()
    {
      var controller = (CommandManager)Call(form, "controller");
      controller["EVENTWND"].Execute();
      object events = Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "EventsWindow"), false);
      Func<string> rows = () => string.Join(" ", ((System.Collections.IEnumerable)Call(Call(events, "eventSet"), "RawSet")).Cast<object>()
        .Where(e => ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0).Depository.Occurrences.Contains((Occurrence)Call(e, "Occurrence")))
        .Select(e => Call(e, "EventType")).OrderBy(t => t.ToString()));
      Func<int> count = () => ((System.Collections.IEnumerable)Call(Call(events, "eventSet"), "RawSet")).Cast<object>().Count();
      controller["MARKERL"].Execute();
      controller["MARKERR"].Execute();
      controller["EPOCHMARK"].Execute();
      Assert.Equal("BeginEpoch EndEpoch", rows());

      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "OpenDocument", NewDocument("other.garlara"), null, false));
      Assert.Equal(0, count());
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "OpenDocument", file, null, false));
      Assert.Equal("BeginEpoch EndEpoch", rows());
      Assert.Equal(2, count());
    }

    // The job: the event list's check box shows the event list docked in the form, and hides it.
    [Fact]
    public void TheEventListCheckBoxShowsTheEventList()
    {
      var controller = (CommandManager)Call(form, "controller");
      controller["EVENTWND"].Execute();
      object events = Call(Call(form, "DockManager"), "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "EventsWindow"), false);
      Assert.True((bool)Call(form, "IsContentShowed", events) && controller["EVENTWND"].Checked);
      controller["EVENTWND"].Execute();
      Assert.False((bool)Call(form, "IsContentShowed", events));
    }
  }
}
