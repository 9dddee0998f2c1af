using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: a probe of the label library picked in the Work page's probes gallery during a
    // recording is placed in the record.
    [Fact]
    public void AProbePickedInTheRibbonDuringARecordingIsPlaced()
    {
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      var probe = new OccurrenceTemplate { GlobalType = GlobalOccurrenceType.Probe, Text = "Hyperventilation" };
      probe.Parameters.Name = "Hyperventilation";
      ((Ralvidor.Parameters.OccurrenceTemplateLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "OccurrenceTemplateList")).Add(probe);
      Session session = RecordNewDocument();
      try
      {
        ClickGalleryItem("ProbeGallerySource", item => ((GalleryValue<OccurrenceTemplate>)item).Value == probe);
        Assert.Single(session.Depository.Occurrences.OfType<GraphicOccurrence>().Where(o => o.Text == "Hyperventilation"));
      }
      finally { StopInput(); }
    }

    // The job: the Work page's input settings open the options at the input parameters page.
    [Fact]
    public void TheInputSettingsOpenTheInputParametersPage()
    {
      object page = null;
      MainWindowJobsTests.WhileShown("ApplicationOptionsDlg", dlg =>
      {
        page = dlg.GetType().GetField("CurrentPageID", Any).GetValue(dlg);
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Controller["INPUTSET"].Execute());
      Assert.Equal("Input", page.ToString());
    }
  }
}
