using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the create-document command asks CreateExamManager for the new examination's
    // patient; answered, a new document opens for that patient; cancelled, none opens.
    [Fact]
    public void TheCreateDocumentCommandAsksForThePatientOfTheNewExamination()
    {
      Call(form, "CloseGARLARADocument");
      MainWindowJobsTests.WhileShown("NewCaseInformationDlg", dlg => { }, () => Controller["CREATEDOC"].Execute());
      Assert.Null(Call(form, "DocumentFile"));

      MainWindowJobsTests.WhileShown("NewCaseInformationDlg", dlg =>
      {
        ((TextBox)Call(dlg, "textBoxName")).Text = "Ann Smith";
        dlg.DialogResult = DialogResult.OK;
      }, () => Controller["CREATEDOC"].Execute());
      var document = (GARLARADocument)Call(form, "DocumentFile");
      Assert.Equal("Ann Smith", document.GetPatientInformation().GetValue(PatInfoID.Name));
      Assert.Single(document.root.Sessions);
    }
  }
}
