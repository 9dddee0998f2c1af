using Ralvidor.CommonData;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: an artifact and an epoch, laid in the opened document as the imports lay them, are
    // shown by the EEG window's plot: the feature sets the window gives its session let them pass.
    [Fact]
    public void ArtifactsAndEpochsOfTheOpenedDocumentAreVisibleInTheEEGWindow()
    {
      var view = (PlotView)Call(Call(form, "GetActiveDocumentWindow", true), "mview");
      foreach (GlobalOccurrenceType kind in new[] { GlobalOccurrenceType.Artifact, GlobalOccurrenceType.Epoch })
      {
        var occurrence = new GraphicOccurrence(kind, 10, 20, IntervalVisibilityState.ShowIndend | IntervalVisibilityState.ShowPoints);
        view.BoundSession.AddOccurrenceToDepository(occurrence);
        Assert.True(view.BoundSession.Possibilities.IsOccurenceTypeVisible(occurrence.GlobalType), kind.ToString());
      }
    }

    // The job: a stimulation's label, made of the flash or sound template as the stimulation places
    // it during a recording, is one the EEG window's plot shows.
    [Fact]
    public void StimulationLabelsAreVisibleInTheEEGWindow()
    {
      var view = (PlotView)Call(Call(form, "GetActiveDocumentWindow", true), "mview");
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      object templates = Call(Studio.GetType("Ralvidor.EEG9.Program"), "OccurrenceTemplateList");
      foreach (string id in new[] { "flashstim", "audiostim" })
      {
        var label = new GraphicOccurrence((OccurrenceTemplate)Call(templates, "GetServiceItem", id, true, true, true, Ralvidor.Parameters.AddItemFlags.None));
        Assert.True(view.BoundSession.Possibilities.IsOccurenceTypeVisible(label.GlobalType), id);
      }
    }

    // The job: a plain label laid in the opened document is found under the mouse and can be
    // edited, so a right click on it offers Rename.
    [Fact]
    public void APlainLabelOfTheOpenedDocumentIsFoundUnderTheMouseAndEditable()
    {
      var view = (PlotView)Call(Call(form, "GetActiveDocumentWindow", true), "mview");
      var label = new GraphicOccurrence(GlobalOccurrenceType.Label, 10, 10, IntervalVisibilityState.ShowIndend);
      view.BoundSession.AddOccurrenceToDepository(label);
      Assert.True(view.BoundSession.Possibilities.IsOccurenceDetectable(label));
      Assert.True(view.BoundSession.Possibilities.IsOccurenceEditable(label));
    }
  }
}
