using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    CommandManager Controller { get { return (CommandManager)Call(form, "controller"); } }

    // The job: a document opened into the form already shown (its own closed) is drawn at once: the
    // settings' accelerated renderer fails as its window docks (the message told), and the view,
    // fallen back to GDI+, draws the record's traces and its marks (the epoch kept with it) with no resize,
    // and the board under it its scroll bar.
    [Fact]
    public void ADocumentOpenedIntoTheShownFormIsDrawnAtOnce()
    {
      Controller["MARKERL"].Execute();
      Controller["MARKERR"].Execute();
      Controller["EPOCHMARK"].Execute();
      Call(form, "CloseGARLARADocument");
      Ralvidor.EEG9.Config.Data.PlotPar.AcceleratedRendererEnabled = true;
      try { MainWindowJobsTests.WhileShown("MBox", box => { }, () => Assert.True((bool)Call(form, "OpenDocument", file, null, false))); }
      finally { Ralvidor.EEG9.Config.Data.PlotPar.AcceleratedRendererEnabled = false; }
      var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
      System.Drawing.Bitmap shot = view.Renderer.GetBitmap(new System.Drawing.Rectangle(0, 0, view.Renderer.ViewArea.Width, view.Renderer.ViewArea.Height));
      Assert.Contains(Enumerable.Range(0, shot.Width), x => Enumerable.Range(0, shot.Height).Select(y => shot.GetPixel(x, y)).Any(p => p.R + p.G + p.B < 60));
      Assert.Contains(Enumerable.Range(0, shot.Width), x => Enumerable.Range(0, shot.Height).Select(y => shot.GetPixel(x, y)).Any(p => p.G > p.R + 20 && p.G > p.B + 60));
      var board = (Control)Call(Window, "dashboard");
      var bar = (System.Drawing.Bitmap)Call(board, "bitmapAreaShadow");
      Assert.NotEqual(((System.Drawing.Color)Call(board, "GlobalBackColor")).ToArgb(), bar.GetPixel(board.Width / 2, board.Height / 2).ToArgb());
    }

    /// <summary>
    /// New forms beside this one up to the forms' limit, each opened with a document of its own, added
    /// to forms as they are made.
    /// </summary>
    void FillTheForms(System.Collections.Generic.List<object> forms)
    {
      object manager = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager");
      for (int i = 1; i < Ralvidor.EEG9.Config.Data.SysPar.FormsMaxCount; i++)
      {
        object other = Call(manager, "GetDocumentForm", Enum.Parse(Studio.GetType("Ralvidor.EEG9.DocumentFormReturnType"), "New"), Enum.Parse(Studio.GetType("Ralvidor.EEG9.DocumentFormReturnType"), "Any"), null, null, true);
        forms.Add(other);
        Assert.True((bool)Call(other, "OpenDocument", NewDocument("rec" + i + ".garlara"), null, false));
      }
    }

    /// <summary>A new document file of the test's record, in the test's folder.</summary>
    string NewDocument(string name)
    {
      string path = System.IO.Path.Combine(dir, name);
      GARLARADocument doc;
      Converters.EdfRoundTripTests.MakeDocument(path, out doc);
      doc.CloseDocument();
      return path;
    }

    /// <summary>The open command of this form, its dialog given the file; what the message boxes told.</summary>
    string OpenThroughTheDialog(string path)
    {
      string told = "";
      Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
      all = c => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(all(k)));
      MainWindowJobsTests.WhileShown("MBox", box => told += string.Join("|", all(box).Select(c => c.Text)), () =>
        MainWindowJobsTests.WhileShown("DialogForm", dialog =>
        {
          all(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Text == "").Text = path;
          all(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
        }, () => Controller["OPENDOC"].Execute()));
      return told;
    }

    // The job: past the forms' limit (four shown, each with its document) the open command's file
    // opens no fifth form: the open-limit message tells it.
    [Fact]
    public void AFifthDocumentBringsTheOpenLimitMessage()
    {
      object manager = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager");
      var forms = new System.Collections.Generic.List<object>();
      try
      {
        FillTheForms(forms);
        Assert.Contains(Strings.ErrorMsg_Common_OpenFormLimit, OpenThroughTheDialog(NewDocument("fifth.garlara")));
        Assert.Equal(Ralvidor.EEG9.Config.Data.SysPar.FormsMaxCount, (int)Call(manager, "VisibleForUserFormsCount"));
      }
      finally
      {
        foreach (object other in forms)
          Call(other, "CloseGARLARADocument");
      }
    }

    // The job: a document file that does not open (here not a package) is told in the error box, its
    // code under the details, and the form stays empty: the program goes on.
    [Fact]
    public void ADocumentThatDoesNotOpenIsToldAndTheFormStaysEmpty()
    {
      Call(form, "CloseGARLARADocument");
      string broken = System.IO.Path.Combine(dir, "Broken doc.garlara");
      System.IO.File.WriteAllText(broken, "not a package");
      string told = null;
      bool opened = true;
      MainWindowJobsTests.WhileShown("MBox", box => told = ((Control)Call(box, "labelDetailsText")).Text,
        () => opened = (bool)Call(form, "OpenDocument", broken, null, false));
      Assert.False(opened);
      Assert.Contains("2000:0023", told);
      Assert.Null(Call(form, "DocumentFile"));
    }

    // The job: with four forms shown, one of them emptied by its Close Document, the open command of a
    // form holding a document opens the file in the empty form (no open-limit message).
    [Fact]
    public void OpenBesideAnEmptyFormFillsIt()
    {
      object manager = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager");
      // As the program's start does: the modules the opened file's recents are told to.
      QuadInstanceApplication.InitApplicationModuleDescriptions((Ralvidor.EEG9.InstanceCoordinator.ApplicationModuleType)Call(Studio.GetType("Ralvidor.EEG9.Program"), "Module_Type"));
      var forms = new System.Collections.Generic.List<object>();
      try
      {
        FillTheForms(forms);
        Call(forms[0], "CloseGARLARADocument");
        string fifth = NewDocument("fifth.garlara");
        Assert.DoesNotContain(Strings.ErrorMsg_Common_OpenFormLimit, OpenThroughTheDialog(fifth));
        Assert.Equal(fifth, ((GARLARADocument)Call(forms[0], "DocumentFile")).DocumentFileName);
        Assert.Equal(Ralvidor.EEG9.Config.Data.SysPar.FormsMaxCount, (int)Call(manager, "VisibleForUserFormsCount"));
      }
      finally
      {
        foreach (object other in forms)
          Call(other, "CloseGARLARADocument");
      }
    }

    // The job: an EDF chosen in the open command's dialog by Return is imported into the emptied form:
    // the dialog closes as the key is pressed, and its release, which reaches the focused control of
    // the import's progress window shown by then, cancels nothing.
    [Fact]
    public void ReturnInTheOpenDialogImportsTheEdf()
    {
      QuadInstanceApplication.InitApplicationModuleDescriptions((Ralvidor.EEG9.InstanceCoordinator.ApplicationModuleType)Call(Studio.GetType("Ralvidor.EEG9.Program"), "Module_Type"));
      Call(form, "CloseGARLARADocument");
      string edf = System.IO.Path.Combine(dir, "return.edf");
      WriteEdf(edf, 300);
      Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
      all = c => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(all(k)));
      bool released = false;
      EventHandler release = delegate
      {
        Form progress = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "ProgressFormEx");
        if (progress == null || released)
          return;
        released = true;
        Control focused = progress.ActiveControl ?? progress;
        Call(focused, "WndProc", Message.Create(focused.Handle, 0x101, (IntPtr)(int)Keys.Return, (IntPtr)1));
      };
      Application.Idle += release;
      try
      {
        MainWindowJobsTests.WhileShown("DialogForm", dialog =>
        {
          var name = all(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Text == "");
          name.Text = edf;
          Control box = all(name).FirstOrDefault(c => c is TextBoxBase) ?? name;
          var press = Message.Create(box.Handle, 0x100, (IntPtr)(int)Keys.Return, (IntPtr)1);
          Assert.True(box.PreProcessMessage(ref press));
        }, () => Controller["OPENDOC"].Execute());
      }
      finally { Application.Idle -= release; }
      Assert.True(released);
      Assert.NotNull(Call(form, "DocumentFile"));
    }

    // The job: the case information shows the wizard's information pages, the session's page
    // filled from the opened document (its sampling rate among the rows).
    [Fact]
    public void CaseInformationShowsTheSessionOfTheOpenedDocument()
    {
      string rate = null;
      MainWindowJobsTests.WhileShown("WizardDlg", dlg =>
      {
        object page = ((IEnumerable)Call(dlg, "PageList")).Cast<object>().Single(p => p.GetType().Name == "WizardSessionDataPage");
        object field = ((IEnumerable)Call(page, "sessionDataList")).Cast<object>()
          .Single(f => Call(f, "ID").Equals(Enum.Parse(Call(f, "ID").GetType(), "SamplingFrequency")));
        rate = (string)Call(field, "Value");
      }, () => Controller["INFO"].Execute());
      Assert.Contains(Converters.EdfRoundTripTests.Rate.ToString(), rate);
    }

    // The job: a conclusion template chosen (as its shortcut does) opens over the document; the
    // writer starts with the first entry's text.
    [Fact]
    public void TheChosenConclusionTemplateOpensItsWriter()
    {
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      var templates = (ConclusionTemplateLibrary)Call(program, "ConclusionTemplateList");
      try
      {
        Call(form, "SelectConclusionTemplate", templates.GenerateServiceItem(ConclusionTemplateLibrary.SampleTemplate));
        Controller.ProcessUpdates();
        Assert.True(Controller["CONC_TPL"].Enabled);
        Controller["CONC_TPL"].Execute();
        object writer = ((IEnumerable)Call(form, "GetDocumentWindows")).Cast<object>().Single(w => w.GetType().Name == "ConclusionTemplateWindow");
        Assert.StartsWith("CAPTION CAPTION CAPTION", (string)Call(writer, "Conclusion"));
      }
      finally { templates.ActiveItem = null; }
    }

    // The job: the ribbon's conclusion group lists the library's templates; the one chosen there is
    // the active template and the group's template button opens its writer. The conclusion
    // document's own buttons wait for the web workstation's manager (a stand-alone start has none).
    [Fact]
    public void TheConclusionGroupsTemplateOpensItsWriter()
    {
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      var templates = (ConclusionTemplateLibrary)Call(program, "ConclusionTemplateList");
      ConclusionTemplate sample = templates.GenerateServiceItem(ConclusionTemplateLibrary.SampleTemplate);
      templates.Add(sample);
      try
      {
        Call(form, "CloseGARLARADocument");
        Assert.True((bool)Call(form, "OpenDocument", file, null, false));
        Choose<ConclusionTemplate>(Controller, "GALLERY_CONCL_TPL", t => t == sample);
        Assert.Same(sample, templates.ActiveItem);
        Controller.ProcessUpdates();
        Assert.False(Controller["CONCL_SHOW"].Enabled);
        Assert.False(Controller["CONCL_PDF"].Enabled);
        ((Control)Controller["CONC_TPL"].CommandInstances.Cast<object>().Single()).GetType().GetMethod("PerformClick").Invoke(Controller["CONC_TPL"].CommandInstances.Cast<object>().Single(), null);
        object writer = ((IEnumerable)Call(form, "GetDocumentWindows")).Cast<object>().Single(w => w.GetType().Name == "ConclusionTemplateWindow");
        Assert.StartsWith("CAPTION CAPTION CAPTION", (string)Call(writer, "Conclusion"));
      }
      finally
      {
        templates.ActiveItem = null;
        templates.Remove(sample);
      }
    }

    // The job: a document opened for the records program (DataStudio mode, its process in the
    // patient data as its plug-in writes it) offers the database command, which brings its window up.
    [Fact]
    public void TheDatabaseCommandFollowsTheLinkedDatabaseProgram()
    {
      Controller.ProcessUpdates();
      Assert.False(Controller["DATABASE"].Enabled);
      using (Process database = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
      {
        try
        {
          Call(form, "CloseGARLARADocument");
          GARLARADocument doc = Reopen(file);
          PatientInformation patient = doc.GetPatientInformation();
          patient.SetValue(PatInfoIDEx.ProcessId, database.Id.ToString());
          doc.SetPatientInformation(patient);
          doc.SaveDocument();
          doc.CloseDocument();
          Assert.True((bool)Call(form, "OpenDocument", file, new OpenDocumentOptions { ExternalAppMode = ExternalApplicationMode.DataStudio }, false));
          Controller.ProcessUpdates();
          Assert.True(Controller["DATABASE"].Enabled);
          Controller["DATABASE"].Execute();
        }
        finally
        {
          Call(Studio.GetType("Ralvidor.EEG9.DataStudioManager"), "UnlinkFromProcess");
          database.Kill();
        }
      }
    }

    // The job: the video marker command switches the marker over the opened document's EEG.
    [Fact]
    public void TheVideoMarkerCommandSwitchesTheMarkerOfTheSession()
    {
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      Controller.ProcessUpdates();
      Assert.True(Controller["VID_MARKER"].Enabled);
      int before = session.Parameters.OverlayMarkerMode;
      Controller["VID_MARKER"].Execute();
      Assert.NotEqual(before, session.Parameters.OverlayMarkerMode);
      Controller["VID_MARKER"].Execute();
      Assert.Equal(before, session.Parameters.OverlayMarkerMode);
    }
  }
}
