using System.Linq;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the channel menu's lead commands change the leads the opened document's view
    // shows: all hidden, all shown, and the lead the menu was opened for (on the derivation
    // panel) hidden by its box.
    [Fact]
    public void LeadCommandsHideAndShowTheLeadsOfTheOpenedDocumentsView()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      controller["LEADS_HIDEALL"].Execute();
      Assert.Equal(0, session.Parameters.PositionedChannelCount);
      controller["LEADS_SHOWALL"].Execute();
      Assert.Equal(2, session.Parameters.PositionedChannelCount);

      // A right click on the derivation panel's first lead opens its channel menu.
      var view = (PlotView)Call(Window, "mview");
      Call(form, "OnExternalContextMenu", view, new ExternalContextEventArgs(ExternalContextMode.General, 0, ((ViewCompositeChannel)session.View.Channels[0]).EnumerationID, 0, 0, 0));
      Call(Call(Call(form, "ContextMan"), "MenuChannel"), "checkBoxHide_Click", null, System.EventArgs.Empty);
      Assert.Equal(UID.C4, session.ActiveView.Channels.Cast<ViewCompositeChannel>().Single(c => c.PositionIndex >= 0).UID);
    }

    // The job: the marker commands (ribbon, keys) show the left and the right marker in the view,
    // select the whole record, and bring the view back to the markers.
    [Fact]
    public void MarkerCommandsSetTheMarkersAndFindThemInTheView()
    {
      var controller = (CommandManager)Call(form, "controller");
      ObjectDepository depository = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0).Depository;
      var view = (PlotView)Call(Window, "mview");
      controller["MARKERL"].Execute();
      Assert.True(depository.LeftMarkerPresent);
      Assert.False(depository.RightMarkerPresent);
      controller["MARKERR"].Execute();
      Assert.True(depository.MarkersIntervalPresent);

      controller["SELECTALL"].Execute();
      Assert.Equal(0, depository.MarkersOccurrence.Tail.CollapsedOffsetStart);
      Assert.Equal(Converters.EdfRoundTripTests.Ticks, depository.MarkersOccurrence.Tail.CollapsedOffsetStop);

      // A short screen, the view at the record's end: the markers found bring it to their start.
      for (int i = 0; i < 3; i++)
        controller["SPEEDINC"].Execute();
      Call(Window, "FirePerformViewOperation", ViewOperationEx.Extended | ViewOperationEx.PostEmulationOperation | ViewOperationEx.Forward, 0L, 0L, true);
      Assert.True(view.GetViewX() > 0);
      controller["MARKERFIND"].Execute();
      Assert.Equal(0, view.GetViewX());
    }

    // The job: the interval between the markers is marked as an artifact (refused without
    // markers); all the artifacts are then hidden and shown again.
    [Fact]
    public void TheMarkedIntervalBecomesAnArtifactThatHidesAndShows()
    {
      var controller = (CommandManager)Call(form, "controller");
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Call(form, "UpdateCommands");
      Assert.False(controller["ARTMARK"].Enabled);
      controller["SELECTALL"].Execute();
      Assert.True(controller["ARTMARK"].Enabled);
      controller["ARTMARK"].Execute();

      Occurrence artifact = session.Depository.Occurrences.Single(o => o.GlobalType == GlobalOccurrenceType.Artifact);
      Assert.Equal(0, artifact.Tail.ExpandedOffsetStart);
      Assert.Equal(Converters.EdfRoundTripTests.Ticks, artifact.Tail.ExpandedOffsetStop);
      controller["ARTHIDEALL"].Execute();
      Assert.Equal(OccurrenceStatus.Hidden, artifact.Status);
      controller["ARTSHOWALL"].Execute();
      Assert.Equal(OccurrenceStatus.Normal, artifact.Status);
    }
  }
}
