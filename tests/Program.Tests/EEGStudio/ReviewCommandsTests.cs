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
    // the chosen stage.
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
      Assert.Contains(session.Depository.Occurrences.OfType<GraphicOccurrence>(), o => o.GlobalType == GlobalOccurrenceType.Label && o.Text == "eyes closed");
      Choose<SleepStageEntry>(controller, "GALLERY_SLEEP", e => true);
      Assert.Contains(session.Depository.Occurrences, o => o.GlobalType == GlobalOccurrenceType.SleepStage);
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

    // The job: with a second document open in a form of its own, the Windows group sets the two
    // forms side by side (compared), has them scroll together, and sets them apart again.
    [Fact]
    public void TheWindowsGroupComparesTwoDocumentsSideBySide()
    {
      var controller = (CommandManager)Call(form, "controller");
      string second = System.IO.Path.Combine(dir, "second.garlara");
      GARLARADocument made;
      Converters.EdfRoundTripTests.MakeDocument(second, out made);
      made.CloseDocument();
      Type kind = Studio.GetType("Ralvidor.EEG9.DocumentFormReturnType");
      object manager = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager");
      var other = (System.Windows.Forms.Form)Call(manager, "GetDocumentForm", Enum.Parse(kind, "New"), Enum.Parse(kind, "Any"), second, null, true);
      try
      {
        Assert.True((bool)Call(other, "OpenDocument", second, null, false));
        Call(form, "UpdateCommands");
        controller["WND_SIDEBYSIDE"].Execute();
        Assert.True((bool)Call(form, "FormCompared") && (bool)Call(other, "FormCompared"));
        Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2, ((System.Windows.Forms.Form)form).Width);
        Call(form, "UpdateCommands");
        controller["WND_SYNC"].Execute();
        Assert.True((bool)Call(form, "FormComparedSynchronous") && (bool)Call(other, "FormComparedSynchronous"));
        controller["WND_SPLIT"].Execute();
        Assert.False((bool)Call(form, "FormCompared") || (bool)Call(other, "FormCompared"));
      }
      finally
      {
        Call(other, "CloseGARLARADocument");
        Call(other, "DestroyManagers");
        other.Dispose();
      }
    }

    // The job: a lead's channel menu (a right click on the derivation panel) sets its group's
    // low-pass filter; the view's data is filtered anew and the ribbon's filter gallery follows.
    [Fact]
    public void TheChannelMenuSetsTheLeadsFilter()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
      Call(form, "OnExternalContextMenu", view, new Ralvidor.GARLARAView.ExternalContextEventArgs(ExternalContextMode.General, 0, ((ViewCompositeChannel)session.View.Channels[0]).EnumerationID, 0, 0, 0));
      var combo = (System.Windows.Forms.ComboBox)Call(Call(Call(Call(form, "ContextMan"), "MenuChannel"), "paramEditor"), "comboLowPass");
      combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("35"));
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
  }
}
