using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the create-document command asks CreateExamManager for the new examination's
    // patient, each field under its caption; answered, a new document opens for that patient, each
    // field stored as its own; cancelled, none opens.
    [Fact]
    public void TheCreateDocumentCommandAsksForThePatientOfTheNewExamination()
    {
      Call(form, "CloseGARLARADocument");
      MainWindowJobsTests.WhileShown("NewCaseInformationDlg", dlg => { }, () => Controller["CREATEDOC"].Execute());
      Assert.Null(Call(form, "DocumentFile"));

      var captions = new List<string>();
      MainWindowJobsTests.WhileShown("NewCaseInformationDlg", dlg =>
      {
        foreach (string field in new[] { "textBoxName", "pickerBirthDate", "textBoxGender", "textBoxComment" })
        {
          var box = (Control)Call(dlg, field);
          // Its caption is the cell before it, in the row's first column.
          captions.Add(box.Parent.Controls[box.Parent.Controls.GetChildIndex(box) - 1].Text);
        }
        ((TextBox)Call(dlg, "textBoxName")).Text = "Ann Smith";
        ((DateTimePicker)Call(dlg, "pickerBirthDate")).Value = new DateTime(1980, 5, 17);
        ((TextBox)Call(dlg, "textBoxGender")).Text = "F";
        ((TextBox)Call(dlg, "textBoxComment")).Text = "P-0001";
        dlg.DialogResult = DialogResult.OK;
      }, () => Controller["CREATEDOC"].Execute());
      Assert.Equal(new[] { "NewCaseInformationDlg_Name", "NewCaseInformationDlg_DOB_Tip", "NewCaseInformationDlg_Gender_Tip", "NewCaseInformationDlg_CommentBanner" }, captions);
      var document = (GARLARADocument)Call(form, "DocumentFile");
      PatientInformation patient = document.GetPatientInformation();
      Assert.Equal("Ann Smith", patient.GetValue(PatInfoID.Name));
      Assert.Equal(new DateTime(1980, 5, 17), patient.GetBirthDate_DateTime());
      Assert.Equal("F", patient.GetValue(PatInfoID.Sex));
      Assert.Equal("P-0001", patient.GetValue(PatInfoID.Comment));
      Assert.Single(document.root.Sessions);
    }

    // The job (-test -sim -newa): the ambulatory wizard takes the recorder simulator on its devices
    // page; its finish starts the record on the recorder's card, and the document opens for the
    // ambulatory examination, whose input, started, finds the card recording.
    [Fact]
    public void TheAmbulatoryWizardStartsTheRecordOnTheRecordersCard()
    {
      Session session = StartAmbulatoryExamination();
      Assert.Equal(SessionExaminationMode.AmbulantRecord, session.Parameters.ExamMode);
      StopInput();
    }

    // The job: the Ambulator page's Complete (AMB_END) switches the record on the recorder's card
    // off and reads the card for the patient's file; the search finds the recorder on no drive, so
    // the read ends at its message, whose details (its code) Show details brings into the box.
    [Fact]
    public void CompleteSwitchesTheCardRecordOffAndReadsTheCard()
    {
      StartAmbulatoryExamination();
      string messages = "";
      MainWindowJobsTests.WhileShown("MBox", box =>
      {
        Call(box, "labelShowDetails_MouseClick", null, EventArgs.Empty);
        var details = (Control)Call(box, "labelDetailsText");
        if (details.Visible && box.ClientRectangle.Contains(box.RectangleToClient(details.RectangleToScreen(details.ClientRectangle))))
          messages += details.Text;
      }, () => Controller["AMB_END"].Execute());
      var device = (DeviceInput)Call(Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "DeviceList"), "get_Item", 0);
      InternalStorageState card = device.WaitForStableInternalStatus(false, InternalStorageState.Off | InternalStorageState.On).StorageState;
      StopInput();
      Assert.Contains("Import_CannotFindSmartDrive", messages);
      Assert.Equal(InternalStorageState.Off, card);
    }

    // The job (-sim -newa -pat=P, closed, then -newa -pat=P again): the record's start on the
    // recorder gives the patient's file its recorder (dx32Epoch), and the ambulatory method for that
    // patient opens that examination again (Launch's AmbulatoryOpen, OpenExistingAmbulatory) on that
    // recorder, with no wizard; its Monitor runs (the recorder read back offers its referent).
    [Fact]
    public void TheAmbulatoryExaminationOfARecordStartedOnTheRecorderOpensAgain()
    {
      string patient = System.IO.Path.GetTempFileName();
      PatientDataDictionary.Write(patient, new PatientInformation());
      StartAmbulatoryExamination(patient);
      StopInput();
      Call(form, "CloseGARLARADocument");
      object options = Call(Studio.GetType("Ralvidor.EEG9.Program"), "GetEmptyDefaultOptions", SessionExaminationMode.Interactive);
      options.GetType().GetProperty("MethodID").SetValue(options, ExaminationMethodId.Ambulatory);
      options.GetType().GetProperty("PatientDataFileName").SetValue(options, patient);
      bool wizard = false;
      MainWindowJobsTests.WhileShown("WizardDlg", dlg => wizard = true, () =>
        MainWindowJobsTests.WhileShown("MBox", box => box.DialogResult = DialogResult.Yes, () => Call(form, "CreateNewExamination", options)));
      var document = (GARLARADocument)Call(form, "DocumentFile");
      Assert.False(wizard);
      Assert.True(document.GetSession(0).Parameters.ExamMode.IsAmbulant());
      Assert.Equal("SIM00004", new DeviceDescription(document.GetPatientInformation().GetValue(PatInfoIDEx.dx32Epoch)).DriverSerialNumber);
      // The input's device is that recorder, an amplifier whose channels the input engages.
      Assert.IsAssignableFrom<Resource_MultiChannel>(Config.Data.InputDefPar.MainDevDesc.Single().Resource);
      MainWindowJobsTests.WhileShown("MBox", box => { }, () => Controller["MON"].Execute());
      WaitFor(() => document.GetSession(0).Parameters.FreeConserveSampleStop > 250);
      StopInput();
    }

    /// <summary>Runs the ambulatory wizard to its finish on the recorder simulator; the input of the document it opens runs.</summary>
    Session StartAmbulatoryExamination(string patient = null)
    {
      // A fresh recorder: its card (kept by the simulator for the process) records nothing yet.
      ((System.Collections.IDictionary)typeof(DeviceBase).GetField("simulatedCards", Any).GetValue(null)).Clear();
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription>();
      Config.Data.InputDefPar.MainDeviceDetectMode = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator);
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      object options = Call(program, "GetEmptyDefaultOptions", SessionExaminationMode.Interactive);
      options.GetType().GetProperty("MethodID").SetValue(options, ExaminationMethodId.Ambulatory);
      options.GetType().GetProperty("PatientDataFileName").SetValue(options, patient);
      Call(form, "CloseGARLARADocument");
      program.GetField("TestModeEnabled").SetValue(null, true);
      bool opened;
      try
      {
        object opening = null;
        MainWindowJobsTests.WhileShown("WizardDlg", dlg =>
        {
          // The devices page lists the recorder once it has been entered and identified it: its check box is taken.
          object selector = Call(Call(dlg, "CurrentPage"), "PrimaryDevSel");
          Func<object> item = () => ((Elegant.Ui.Gallery)Call(selector, "galleryDevices")).Items.Cast<GalleryValue<IDeviceDescriptionLink>>()
            .FirstOrDefault(v => ((DeviceDescription)v.Value).DriverSerialNumber == "SIM00004" && v.Value.GetState() == DeviceState.OK);
          WaitFor(() => item() != null);
          Type area = Studio.GetType("Ralvidor.EEG9.DeviceSelector").GetNestedType("DeviceItemAreaType", Any);
          var box = (System.Drawing.Rectangle)Call(selector, "GetDeviceItemArea", Enum.Parse(area, "LeadCheckBox"), item());
          Call(selector, "ClickItem", item(), new System.Drawing.Point(box.X + box.Width / 2, box.Y + box.Height / 2), false);
          Call(dlg, "buttonFinish_Click", null, EventArgs.Empty);
        }, () => opening = Call(form, "CreateNewExamination", options));
        opened = (bool)opening;
      }
      finally { program.GetField("TestModeEnabled").SetValue(null, false); }

      Assert.True(opened);
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);
      return session;
    }
  }
}
