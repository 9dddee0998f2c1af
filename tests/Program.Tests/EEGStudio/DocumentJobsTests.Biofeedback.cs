using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  // The biofeedback examination: its wizard, its panels and the licence gate they stop at.
  public partial class DocumentJobsTests
  {
    // The job: the create-document command of a biofeedback examination, with no earlier
    // examination's file, opens the biofeedback wizard for a primary session (its pages set up).
    [Fact]
    public void ANewBiofeedbackExaminationOpensItsWizardForAPrimarySession()
    {
      Call(form, "CloseGARLARADocument");
      // The device page looks for the hardware options' choice: the simulator.
      Config.Data.InputDefPar.MainDeviceDetectMode = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator);
      object options = Call(Studio.GetType("Ralvidor.EEG9.Program"), "GetEmptyDefaultOptions", SessionExaminationMode.Interactive);
      options.GetType().GetProperty("MethodID").SetValue(options, ExaminationMethodId.Biofeedback);
      object mode = null;
      // Once its first page is entered (the device scan of its showing runs the messages), the
      // wizard is left unfinished; it asks whether to quit (yes).
      int ticks = 0;
      var timer = new Timer { Interval = 200 };
      timer.Tick += delegate
      {
        Form wizard = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "WizardDlg");
        if (wizard != null && !Showing(wizard) && ++ticks == 5)
        {
          mode = Call(wizard, "GlobalMode");
          wizard.Close();
        }
      };
      timer.Start();
      try { MainWindowJobsTests.WhileShown("MBox", box => box.DialogResult = DialogResult.Yes, () => Call(form, "CreateNewExamination", options)); }
      finally { timer.Dispose(); }
      Assert.Equal("BiofeedbackPrimary", mode?.ToString());
      Assert.Null(Call(form, "DocumentFile"));
    }

    // The job (-sim -newb, the simulator chosen): the wizard's input page takes the simulator's
    // own referent as its referent selector holds it, and Next goes on to the protocols page (the
    // page showed "?" and refused it: CommuationProfileIncompatibleWithReferent). The biofeedback
    // simulator (a smart device in bio mode) takes the page's montage branch, whose referents are
    // enabled, not visible (its hidden selector wrote no referent and the page refused it too).
    [Theory]
    [InlineData("SIM00001")]
    [InlineData("SIM00005")]
    public void TheBiofeedbackWizardsInputPageTakesTheSimulatorsOwnReferent(string simulator)
    {
      var pages = new List<string>();
      StepTheBiofeedbackWizard(simulator, pages, dlg => { });
      Assert.Equal(new[] { "WizardInputParametersPage", "WizardBioProtocolPage" }, pages);
    }

    // The job (-sim -newb, the simulator checked, then the wizard's settings button and the options'
    // OK): Next goes on from the devices page with its device (the page, entered again from the
    // settings without its device scan, listed the kept device as not reachable, ComError, while its
    // details still said OK, and Next refused it: WizardDlg_Msg_DevSelect_StatusFail).
    [Fact]
    public void TheWizardsDevicesPageGoesOnWithItsDeviceAfterTheSettings()
    {
      var pages = new List<string>();
      StepTheBiofeedbackWizard("SIM00001", pages, dlg => { }, null, dlg => MainWindowJobsTests.WhileShown("ApplicationOptionsDlg",
        options => options.DialogResult = DialogResult.OK, () => Call(dlg, "buttonOptions_Click", null, EventArgs.Empty)));
      Assert.Equal(new[] { "WizardInputParametersPage", "WizardBioProtocolPage" }, pages);
    }

    // The job (-sim -newb, the biofeedback simulator, the library's protocol "alpha", whose one
    // appointment appoints every channel): the wizard's OK opens the document on a montage of the
    // device's leads, and MON draws them (the montage held one REF lead against AMI, and the
    // monitor's first data ended the program: the view had no data source).
    [Fact]
    public void TheBiofeedbackWizardsServiceProtocolMonitorsTheDevicesLeads()
    {
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00005", dlg => Call(dlg, "buttonFinish_Click", null, EventArgs.Empty));
      Session session = MonitorTheWizardsDocument();
      Assert.NotEmpty(session.ActiveView.DataSources);
      // The montage's leads: the device's EEG channels (not its event channel).
      Assert.Equal(session.Input.Channels.Select(c => c.UID).Where(u => UIDDefaultsEx.GetType(u) == UTID.EEG), session.View.Channels.Select(c => c.UID));
    }

    // The job (-sim -newb, the EEG simulator, a copy of the service protocol): the derivation's
    // electrode popup lists the device's electrodes (it listed none: the page judged them against
    // UID.MANUAL, a UID of no kind, and its options named no section the selector shows).
    [Fact]
    public void TheProtocolsElectrodePopupListsTheDevicesElectrodes()
    {
      var listed = new List<string>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
        var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
        listed.AddRange(electrodes.Items.Cast<GalleryValue<Ralvidor.EEG9.Controls.ChannelConfigSelectionEx>>().Select(v => v.UserValue));
      });
      Assert.Contains("C3", listed);
    }

    // The job (-sim -newb, the EEG simulator): an electrode chosen for a copy of the service protocol
    // leaves the original as it was (a protocol's clone, the library's copy and the session's, shared
    // its tests, their derivations and formulas with the original).
    [Fact]
    public void AnElectrodeChosenForAProtocolsCopyLeavesTheOriginal()
    {
      var shown = new List<string>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        var protocols = (Elegant.Ui.Gallery)Call(page, "galleryProtocols");
        object original = protocols.SelectedItem;
        Action primary = () => shown.Add(((Control)Call(page, "dropDownPrimaryUID")).Text);
        primary();
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
        var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
        electrodes.SelectedItem = electrodes.Items.Cast<GalleryValue>().Single(v => v.UserValue == "F4");
        primary();
        protocols.SelectedItem = original;
        primary();
      });
      Assert.Equal(new[] { shown[0], "F4", shown[0] }, shown);
    }

    // The job (-sim -newb, the EEG simulator): a copy of the service protocol shows its primary
    // electrode in red while the page lists its errors (REF-REF), and not once F4 ends them (the page
    // gives it back the theme's colour, UseVisualThemeForForeground, which the stand-in ignored: it stayed red).
    [Fact]
    public void AProtocolsElectrodeShowsInRedOnlyWhileInError()
    {
      var red = new List<bool>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        var primary = (Control)Call(page, "dropDownPrimaryUID");
        Action shown = () =>
        {
          var picture = new System.Drawing.Bitmap(primary.Width, primary.Height);
          primary.DrawToBitmap(picture, new System.Drawing.Rectangle(System.Drawing.Point.Empty, picture.Size));
          red.Add(Enumerable.Range(0, picture.Width * picture.Height).Select(i => picture.GetPixel(i % picture.Width, i / picture.Width)).Any(c => c.R > 200 && c.G < 80 && c.B < 80));
        };
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        shown();
        Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
        var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
        electrodes.SelectedItem = electrodes.Items.Cast<GalleryValue>().Single(v => v.UserValue == "F4");
        shown();
      });
      Assert.Equal(new[] { true, false }, red);
    }

    // The job (-sim -newb, the EEG simulator): a copy of the service protocol given F4 is the one
    // the wizard's OK checks and MON draws, with the simulator's signal (the copy was added with no file
    // name, so the wizard took the original, whose REF-REF it refused; F4's referent, AMI, was a
    // UID of no kind, so the lead had no input and was drawn flat).
    [Fact]
    public void TheWizardTakesTheProtocolsCopy()
    {
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
        var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
        electrodes.SelectedItem = electrodes.Items.Cast<GalleryValue>().Single(v => v.UserValue == "F4");
        Call(dlg, "buttonFinish_Click", null, EventArgs.Empty);
      });
      Session session = MonitorTheWizardsDocument();
      Assert.Equal(new[] { "F4" }, session.View.Channels.Select(c => c.UID.ToString()));
      Assert.Contains(((CyclicDataMatrix<float>)session.ActiveView.DataSources[0].AccessMatrix()).data, v => v != 0);
    }

    // The job (-sim -newb, the EEG simulator): a saved copy of the service protocol given O1 on the
    // protocols page is written with OK and read so after a restart (the page marks it UserItem |
    // HistoryItem, two bits of their own that the library's Sync did not write: its file kept F4).
    [Fact]
    public void AProtocolEditedOnTheProtocolsPageIsWritten()
    {
      BioProtocol copy = null;
      Action<Form, string> finishWith = (dlg, lead) =>
      {
        object page = Call(dlg, "CurrentPage");
        Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
        var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
        electrodes.SelectedItem = electrodes.Items.Cast<GalleryValue>().Single(v => v.UserValue == lead);
        Call(dlg, "buttonFinish_Click", null, EventArgs.Empty);
      };
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        copy = (BioProtocol)Call(Call(page, "li"), "CurrentItem");
        finishWith(dlg, "F4");
      });
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        var protocols = (Elegant.Ui.Gallery)Call(Call(dlg, "CurrentPage"), "galleryProtocols");
        protocols.SelectedItem = protocols.Items.Cast<GalleryValue<BioProtocol>>().Single(v => v.Value.Parameters.CompactFileName == copy.Parameters.CompactFileName);
        finishWith(dlg, "O1");
      });
      // As the next start reads it: the library rescanned from its folder.
      var library = (Ralvidor.Parameters.LibraryBase)Call(Studio.GetType("Ralvidor.EEG9.Program"), "BioProtList");
      bool enabled = library.Enabled;
      library.Enabled = true;
      library.Rescan();
      library.Enabled = enabled;
      var read = (BioProtocol)Call(library, "GetLibraryItem_ByFileName", copy.Parameters.CompactFileName, false);
      Assert.Equal(UID.O1, read.GetChannelAppointment(0, -1, ChannelAppointmentMode.Bipolar, false).FirstUID);
    }

    // The job (-sim -newb, the EEG simulator): the protocols page shows its protocol list, the
    // formula's grid and view and the derivation's fields side by side within the page (Mono's table
    // gave its button columns the width of the separators and the name panel spanning them: the list
    // lay under its buttons, the grid under the formula's buttons, the view past the page's edge).
    [Fact]
    public void TheProtocolsPageShowsItsColumnsWithinThePage()
    {
      var bounds = new List<System.Drawing.Rectangle>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        foreach (string field in "tableLayoutMain galleryProtocols flowLayoutPanelGalleryButtons dgvFormulaItems flowLayoutPanelFormulaButtons formmulaView flowLayoutPanelChannels".Split(' '))
          bounds.Add(((Control)Call(page, field)).RectangleToScreen(((Control)Call(page, field)).ClientRectangle));
      });
      Assert.All(bounds.Skip(1), field => Assert.True(bounds[0].Contains(field), field + " within " + bounds[0]));
      for (int i = 2; i < 6; i++)
        Assert.True(bounds[i].Left >= bounds[i - 1].Right, bounds[i] + " right of " + bounds[i - 1]);
    }

    // The job (-sim -newb, the EEG simulator): the formula grid's band edges are headed by their
    // resource texts (their kinds, Left and Right, had no name code: "!Column_____").
    [Fact]
    public void TheFormulaGridsBandEdgesAreHeadedByTheirTexts()
    {
      var headers = new List<string>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        var grid = (DataGridView)Call(Call(dlg, "CurrentPage"), "dgvFormulaItems");
        headers.AddRange(grid.Columns.Cast<DataGridViewColumn>().Where(c => c.DataPropertyName.StartsWith("Range")).Select(c => c.HeaderText));
      });
      Assert.Equal(new[] { "BioProtocolDlg_Grid_ColMin", "BioProtocolDlg_Grid_ColMax" }, headers);
    }

    // The job (-sim -newb, the EEG simulator): a click on a formula item's role in a copy's formula grid
    // toggles it (the role's kind, Role, had no name code: read back as Unknown, its column showed the
    // role's number, "0", and took no click).
    [Fact]
    public void AClickOnAFormulaItemsRoleTogglesIt()
    {
      var formula = new BioTestFormula();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        var grid = (DataGridView)Call(page, "dgvFormulaItems");
        System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Role").Index, 0, false);
        var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
        foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
          typeof(DataGridView).GetMethod(step, Any).Invoke(grid, new object[] { click });
        Call(Call(page, "FormulaEditor"), "Extract", formula, 0);
      });
      Assert.Equal(FormulaItemRole.Positive, formula.Items.Single().Role);
    }

    // The job (-sim -newb, the EEG simulator): the only band of a copy's formula unticked, the page's error
    // list names the formula's lack of a band in use (the grid's code 8192; the click, on the grid's Active
    // column, refreshed nothing, and the refresh took the error list's flag for the picture's).
    [Fact]
    public void AFormulasOnlyBandUntickedListsItsError()
    {
      var codes = new List<uint>();
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00001", dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
        var grid = (DataGridView)Call(page, "dgvFormulaItems");
        grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Using").Index, 0];
        System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(grid.CurrentCell.ColumnIndex, 0, false);
        var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
        foreach (string step in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
          typeof(DataGridView).GetMethod(step, Any).Invoke(grid, new object[] { click });
        codes.AddRange(((System.Collections.IEnumerable)Call(Call(page, "listBoxErrors"), "Items")).Cast<object>().Select(e => (uint)Call(e, "ErrorCode")));
      });
      Assert.Contains(8192u, codes);
    }

    // The job: a presenter's playlist dialog heads its files' names with their text (the grid's file name
    // kind, FileName, had no name code and no column was made: the grid held its check boxes alone).
    [Fact]
    public void ThePlaylistGridHeadsItsFilesNames()
    {
      var headers = new List<string>();
      var dlg = (Form)Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.Dialogs.PlayList.PlayListDlgEx", true), Any, null, new object[] { false }, null);
      MainWindowJobsTests.WhileShown("PlayListDlgEx", shown => headers.AddRange(shown.Controls.Find("dgvPlaylist", true).Cast<DataGridView>().Single().Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)),
        () => { Call(dlg, "Setup", Ralvidor.CommonData.PlayList.PlayListType.Picture, false, true); dlg.ShowDialog(); });
      Assert.Contains("PlaylistDlg_Grid_ColFileName", headers);
    }

    // The job (-sim -newb, MON and REC, then -newb FILE with its record): the biofeedback wizard goes
    // on from the record's first session on its simulator, into a biofeedback session at the licence
    // gate (the biofeedback simulator was on no devices page: its template admits an uploading device,
    // the simulator took commands; the EEG simulator read back from the file had no referent, "?";
    // the file opened as no biofeedback session).
    [Theory]
    [InlineData("SIM00001")]
    [InlineData("SIM00005")]
    public void TheBiofeedbackWizardGoesOnFromARecordsFirstSession(string simulator)
    {
      QuadInstanceApplication.InitApplicationModuleDescriptions((Ralvidor.EEG9.InstanceCoordinator.ApplicationModuleType)Call(Studio.GetType("Ralvidor.EEG9.Program"), "Module_Type"));
      StepTheBiofeedbackWizardOnTheServiceProtocol(simulator, dlg =>
      {
        object page = Call(dlg, "CurrentPage");
        // On the EEG simulator the service protocol's REF-REF is refused: a copy of it given F4.
        if (simulator == "SIM00001")
        {
          ((Elegant.Ui.Button)Call(page, "buttonCopyProtocol")).PerformClick();
          Call(page, "dropDownPrimaryUID_IsPopupOpenChanging", null, new Elegant.Ui.IsPopupOpenChangingEventArgs(true));
          var electrodes = (Elegant.Ui.Gallery)Call(Call(page, "UIDSelectorMenu"), "galleryAux");
          electrodes.SelectedItem = electrodes.Items.Cast<GalleryValue>().Single(v => v.UserValue == "F4");
        }
        Call(dlg, "buttonFinish_Click", null, EventArgs.Empty);
      });
      var document = (GARLARADocument)Call(form, "DocumentFile");
      Controller["REC"].Execute();
      WaitFor(() => document.GetSession(0).Parameters.TotalRecordedTranslatedSampleCount >= 250);
      StopInput();
      string file = document.DocumentFileName;
      var pages = new List<string>();
      StepTheBiofeedbackWizard(simulator, pages, dlg => Call(dlg, "buttonFinish_Click", null, EventArgs.Empty), file);
      Assert.Equal(new[] { "WizardInputParametersPage", "WizardBioProtocolPage" }, pages);
      Assert.Equal(file, ((GARLARADocument)Call(form, "DocumentFile")).DocumentFileName);
      Assert.NotNull(Call(Call(form, "BFBMan"), "BoundSession"));
    }

    // The job (-sim -newb FILE with a document that holds no session): the wizard starts a primary
    // session and its OK opens a new biofeedback document (it opened the file as an existing one).
    [Fact]
    public void TheBiofeedbackWizardStartsAPrimarySessionForAFileWithoutSessions()
    {
      string empty = System.IO.Path.Combine(dir, "nosessions.garlara");
      AdvancedDocumentGenerator.GenerateEmptyGARLARADocument(empty, null, false);
      object mode = null;
      StepTheBiofeedbackWizardOnTheServiceProtocol("SIM00005", dlg =>
      {
        mode = Call(dlg, "GlobalMode");
        Call(dlg, "buttonFinish_Click", null, EventArgs.Empty);
      }, empty);
      Assert.Equal("BiofeedbackPrimary", mode?.ToString());
      var document = (GARLARADocument)Call(form, "DocumentFile");
      Assert.NotEqual(empty, document.DocumentFileName);
      Assert.Equal(SessionExaminationMode.Biofeedback, document.GetSession(0).Parameters.ExamMode);
    }

    /// <summary>MON on the document the wizard's OK opened, until it has data, then STOP; its session.</summary>
    Session MonitorTheWizardsDocument()
    {
      Session session = ((GARLARADocument)Call(form, "DocumentFile")).GetSession(0);
      var controller = (CommandManager)Call(form, "controller");
      controller["MON"].Execute();
      WaitFor(() => session.Parameters.FreeConserveSampleStop > 250);
      var scroll = (System.Threading.Thread)Call(Call(Call(Window, "mview"), "ScrollProcess"), "thread");
      controller["STOP"].Execute();
      WaitFor(() => !scroll.IsAlive);
      return session;
    }

    /// <summary>
    /// StepTheBiofeedbackWizard with the library's protocols as the start has them: rescanned and
    /// post-processed (an empty library gets the service protocol "alpha"), none chosen before.
    /// </summary>
    void StepTheBiofeedbackWizardOnTheServiceProtocol(string simulator, Action<Form> AtProtocols, string File = null)
    {
      var protocols = (Ralvidor.Parameters.LibraryBase)Call(Studio.GetType("Ralvidor.EEG9.Program"), "BioProtList");
      bool enabled = protocols.Enabled;
      protocols.Enabled = true;
      protocols.BaseLibraryPath = Ralvidor.Parameters.PathParameters.BioProtocolsPath;
      protocols.Rescan();
      protocols.PostRescan(Ralvidor.Parameters.LibrarySortMode.UserDefined);
      Config.Data.ProcCalcPar.BioFeedbackPar.BioProtocolFilename = null;
      try { StepTheBiofeedbackWizard(simulator, new List<string>(), AtProtocols, File); }
      finally { protocols.Enabled = enabled; }
    }

    /// <summary>
    /// Whether the wizard's showing still runs: its Shown handler enters the first page, whose
    /// AfterEnter runs the messages (a timer's ticks too) before it reads the wizard's settings; a
    /// step or a close there took the pages from under it (their wizard gone: NullReferenceException).
    /// </summary>
    static bool Showing(Form wizard)
    {
      return new System.Diagnostics.StackTrace().GetFrames().Any(f => f.GetMethod().Name == "OnShown" && f.GetMethod().DeclaringType == wizard.GetType());
    }

    /// <summary>
    /// A new biofeedback examination's wizard, as the user goes through it (going on from File's
    /// first session when given, as the program's start has the input set): on the devices page
    /// the simulator of that serial number checked, AtDevices on the wizard when given, Next twice
    /// (the pages reached go to Pages), then AtProtocols on the wizard; a wizard still shown is then
    /// left (quit: yes).
    /// </summary>
    void StepTheBiofeedbackWizard(string simulator, List<string> Pages, Action<Form> AtProtocols, string File = null, Action<Form> AtDevices = null)
    {
      Call(form, "CloseGARLARADocument");
      Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription>();
      Config.Data.InputDefPar.SetRefMode(0, ReferentOperationMode.ORIGINAL);
      // As the input module's start has it: the commutation profiles (the referent is checked against the profile).
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      var profiles = (Ralvidor.Parameters.LibraryBase)Call(program, "CommProfileList");
      bool enabled = profiles.Enabled;
      profiles.Enabled = true;
      profiles.BaseLibraryPath = Ralvidor.Parameters.PathParameters.CommutationProfilesPath;
      profiles.Rescan();
      object options = Call(program, "GetEmptyDefaultOptions", SessionExaminationMode.Interactive);
      options.GetType().GetProperty("MethodID").SetValue(options, ExaminationMethodId.Biofeedback);
      if (File != null)
      {
        options.GetType().GetField("RecentOpenFileName").SetValue(options, File);
        Config.Data.InputDefPar.ActivateParametersSet(Ralvidor.Parameters.InputParametersSetType.Default);
      }
      // Once the wizard has shown, the user's steps run; on the next tick AtProtocols, and on a later
      // one a wizard still shown is left (quit: yes).
      int step = 0;
      var timer = new Timer { Interval = 200 };
      timer.Tick += delegate
      {
        Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "WizardDlg");
        if (dlg == null || Showing(dlg))
          return;
        if (++step == 2)
          AtProtocols(dlg);
        if (step > 2)
          dlg.Close();
        if (step > 1)
          return;
        timer.Stop();
        try
        {
          // The user's choice of the simulators' protocol on the devices page (in the wizard's set).
          Config.Data.InputDefPar.MainDeviceDetectMode = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Proto_Simulator);
          object devices = Call(dlg, "CurrentPage");
          Call(devices, "BeforeEnter");
          Call(devices, "AfterEnter");
          object selector = Call(devices, "PrimaryDevSel");
          Func<object> item = () => ((Elegant.Ui.Gallery)Call(selector, "galleryDevices")).Items.Cast<GalleryValue<IDeviceDescriptionLink>>()
            .FirstOrDefault(v => ((DeviceDescription)v.Value).DriverSerialNumber == simulator && v.Value.GetState() == DeviceState.OK);
          WaitFor(() => item() != null);
          Type area = Studio.GetType("Ralvidor.EEG9.DeviceSelector").GetNestedType("DeviceItemAreaType", Any);
          var box = (System.Drawing.Rectangle)Call(selector, "GetDeviceItemArea", Enum.Parse(area, "LeadCheckBox"), item());
          Call(selector, "ClickItem", item(), new System.Drawing.Point(box.X + box.Width / 2, box.Y + box.Height / 2), false);
          AtDevices?.Invoke(dlg);
          for (int i = 0; i < 2; i++)
          {
            Call(dlg, "buttonNext_Click", null, EventArgs.Empty);
            Pages.Add(Call(dlg, "CurrentPage").GetType().Name);
          }
        }
        finally { timer.Start(); }
      };
      timer.Start();
      try { MainWindowJobsTests.WhileShown("MBox", box => box.DialogResult = DialogResult.Yes, () => Call(form, "CreateNewExamination", options)); }
      finally
      {
        timer.Dispose();
        profiles.Enabled = enabled;
      }
    }

    // The job: the new document the biofeedback wizard's OK opens (a session in the biofeedback
    // examination mode) shows its control and presentation panels; with no key the BFB feature
    // is locked and the presentation says so, offering the licence.
    [Fact]
    public void TheBiofeedbackPanelsOpenAndStopAtTheLicenceGate()
    {
      Call(form, "CloseGARLARADocument");
      // As the input module's start has them: the presenters and play lists enabled, in their folders of the configuration.
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      var presenters = (Ralvidor.Parameters.LibraryBase)Call(program, "PresDescriptionList");
      var playlists = (Ralvidor.Parameters.LibraryBase)Call(program, "PlayListList");
      bool[] enabled = { presenters.Enabled, playlists.Enabled };
      presenters.Enabled = playlists.Enabled = true;
      presenters.BaseLibraryPath = Ralvidor.Parameters.PathParameters.BFBPresentersPath;
      playlists.BaseLibraryPath = Ralvidor.Parameters.PathParameters.PlayListsPath;
      object options = Call(program, "GetEmptyDefaultOptions", SessionExaminationMode.Biofeedback);
      // No protocol is in the library here: the feedback's setup says so (BFBbadProtocol).
      try
      {
        MainWindowJobsTests.WhileShown("MBox", box => { },
          () => Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", options, null)));
      }
      finally
      {
        presenters.Enabled = enabled[0];
        playlists.Enabled = enabled[1];
      }
      var controller = (CommandManager)Call(form, "controller");
      controller["BFB_CONTROL"].Execute();
      Application.DoEvents();

      object bfb = Call(form, "BFBMan");
      Assert.NotNull(Call(bfb, "BoundSession"));
      Assert.True((bool)Call(bfb, "Restricted"));
      object dock = Call(form, "DockManager");
      Type content = Studio.GetType("Ralvidor.EEG9.ContentType");
      Assert.True((bool)Call(dock, "IsShowed", Call(dock, "GetContent", Enum.Parse(content, "BFBControlPanel"), false)));
      object presentation = Call(dock, "GetContent", Enum.Parse(content, "BFBPresentationPanel"), false);
      // The manager shows the presentation with its presenter; its button hides and shows it.
      Assert.True((bool)Call(dock, "IsShowed", presentation));
      controller["BFB_PRESENTATION"].Execute();
      Assert.False((bool)Call(dock, "IsShowed", presentation));
      controller["BFB_PRESENTATION"].Execute();
      Assert.True((bool)Call(dock, "IsShowed", presentation));
      object strip = Call(Call(presentation, "presenterCon"), "ErrorControl");
      Assert.Equal(Strings.MeasureDlg_State_Restricted, ((Control)Call(strip, "labelMessage")).Text);

      // The control panel's manual calibration, once calibrated: the upper bound's increase button
      // raises it a step (a twentieth of the range) and its decrease button lowers it.
      object panel = Call(dock, "GetContent", Enum.Parse(content, "BFBControlPanel"), false);
      var adjust = (Ralvidor.CommonData.Biofeedback.BiofeedbackAdjustParameters)Call(Call(Call(bfb, "BoundSession"), "BFBParameters"), "Adjust");
      adjust.SetCalibrationBounds(6f, 14f);
      Call(bfb, "set_AutoCal_State", Enum.Parse(Studio.GetType("Ralvidor.EEG9.Managers.BFBCalibrationState"), "OK"));
      Call(panel, "buttonCalManualAdjust_Click", Call(panel, "buttonCalHighInc"), EventArgs.Empty);
      Assert.Equal(14.4f, adjust.CalibrationValueHigh, 3);
      Call(panel, "buttonCalManualAdjust_Click", Call(panel, "buttonCalLowDec"), EventArgs.Empty);
      Assert.Equal(5.58f, adjust.CalibrationValueLow, 3);

      // A fault mended: its adjust button sets the bounds to the recent values' mean ± two standard
      // deviations, taken over n-1 (it took n-2, and n-1 in the mean's part): 6, 10 and 14 give 2 and 18.
      bfb.GetType().GetField("calibrationPointBuffer", Any).SetValue(bfb, new[] { 6f, 10f, 14f });
      bfb.GetType().GetField("calibrationPointBufferPointer", Any).SetValue(bfb, 3);
      Call(panel, "adjustButton_Click", null, EventArgs.Empty);
      Assert.Equal(2f, adjust.CalibrationValueLow, 3);
      Assert.Equal(18f, adjust.CalibrationValueHigh, 3);
    }

    // The job: a scenario added in the scenario settings under a name with a slash is written on
    // Apply, to a file of its own in the scenarios' folder (the slash made a file name of a missing
    // folder); renamed after that Apply it stays in that file, and deleted its file goes on the next.
    [Fact]
    public void ANewScenarioNamedWithASlashIsWrittenRenamedAndDeletedAgain()
    {
      Call(form, "CloseGARLARADocument");
      object options = Call(Studio.GetType("Ralvidor.EEG9.Program"), "GetEmptyDefaultOptions", SessionExaminationMode.Biofeedback);
      MainWindowJobsTests.WhileShown("MBox", box => { }, () => Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", options, null)));
      string folder = System.IO.Directory.CreateDirectory(Ralvidor.Parameters.PathParameters.ScenarioProgsPath).FullName;
      Func<string[]> files = () => System.IO.Directory.GetFiles(folder, "Alpha_Beta_*.xml").Concat(System.IO.Directory.GetFiles(folder, "Gamma_*.xml")).ToArray();
      string[] written = null, renamed = null, left = null;
      MainWindowJobsTests.WhileShown("BiofeedbackScenarioEditForm", dlg => MainWindowJobsTests.WhileShown("MessageBoxForm", box => { }, () =>
      {
        Call(dlg, "buttonAddScenario_Click", null, EventArgs.Empty);
        var name = (Control)Call(dlg, "textBoxName");
        name.Text = "Alpha/Beta";
        Call(dlg, "SavePrograms");
        written = files();
        name.Text = "Gamma";
        Call(dlg, "SavePrograms");
        renamed = files();
        Call(dlg, "buttonDeleteScenario_Click", null, EventArgs.Empty);
        Call(dlg, "SavePrograms");
        left = files();
      }), () => Call(Call(form, "BFBMan"), "ShowScenarioSettingsForm"));
      Assert.Single(written);
      Assert.Equal(written, renamed);
      Assert.Empty(left);
    }

    // The job: a document not of a biofeedback examination (an EDF record's) offers no presentation
    // panel, as the control panel offers its commands for a biofeedback session only
    // (the panel's scenario settings, on there, ended the program: their form reads the manager's session).
    [Fact]
    public void AnotherDocumentOffersNoPresentationPanel()
    {
      Call(form, "UpdateCommands");
      Assert.False(((CommandManager)Call(form, "controller"))["BFB_PRESENTATION"].Enabled);
    }

    // The job: a key pressed in the biofeedback control panel goes, as the message loop hands it
    // on, from the control that has the focus to the panel's navigation bar, which passes it to its
    // parent window and takes it as handled.
    [Fact]
    public void AKeyInTheBiofeedbackControlPanelIsHandledByItsBar()
    {
      ((CommandManager)Call(form, "controller"))["BFB_CONTROL"].Execute();
      Application.DoEvents();
      object dock = Call(form, "DockManager");
      object panel = Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "BFBControlPanel"), false);
      var bar = (Control)Call(panel, "navigationBar");
      Control focused = bar.Controls[0];
      var key = Message.Create(focused.Handle, 0x100, (IntPtr)(int)Keys.Escape, (IntPtr)1);
      Assert.True(focused.PreProcessMessage(ref key));
    }

    // The job: a presenter's picture list checked again in its valid stage (its settings taken again, its
    // container linked) keeps the picture shown; its timer moves on (each check loaded the next picture).
    [Fact]
    public void APictureListCheckedAgainKeepsItsPicture()
    {
      object switcher = Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.BioFeedback.MediaPictureSwitcher", true), Any, null, new object[] { null, false }, null);
      Call(switcher, "SetFileList", new FilePlayListParameters(Ralvidor.CommonData.PlayList.PlayListType.Picture) { Mode = PresenterPlayListCustomizationMode.AutomaticBackground });
      var list = new Ralvidor.CommonData.PlayList.FilePlayList();
      list.Entries.AddRange(new[] { "a.png", "b.png", "c.png" }.Select(f => new Ralvidor.CommonData.PlayList.FilePlayListElement(f)));
      ((FilePlayListParameters)Call(switcher, "playListPars")).CustomPlayList_ = list;
      object valid = Enum.Parse(Studio.GetType("Ralvidor.EEG9.BioFeedback.PresenterStageCondition", true), "Valid");
      Call(switcher, "CheckStageConditions", valid, true, false);
      Call(switcher, "CheckStageConditions", valid, true, false);
      Call(switcher, "Destroy");
      Assert.Equal(1, (int)Call(switcher, "CurrentMediaFileIndex"));
    }

    // The job: a passive session after another, set up while the settings hold no biofeedback
    // parameters, is left without them (its setup validated its missing parameters and threw).
    [Fact]
    public void APassiveSessionSetUpWithNoParametersInTheSettingsIsLeftWithout()
    {
      var doc = new GARLARADocument();
      doc.CreateDocument(System.IO.Path.Combine(dir, "passive.garlara"));
      doc.AddDefaultSession();
      Session passive = doc.GetSession(doc.AddDefaultSession());
      passive.Parameters.ExamMode = SessionExaminationMode.BioPassive;
      object bfb = Call(form, "BFBMan");
      object bound = Call(bfb, "BoundSession");
      Call(bfb, "Reset", passive);
      try { Call(bfb, "Setup", null, new Ralvidor.Parameters.BioFeedbackCalcParameters(), false); }
      finally { Call(bfb, "Reset", bound); doc.CloseDocument(); }
      Assert.Null(passive.BFBParameters);
    }

    // The job: the biofeedback report of the wizard's new document, not yet kept in a file (nothing
    // recorded), past its options dialog, says why it has nothing to report (it returned unsaid).
    [Fact]
    public void TheBiofeedbackReportOfANewDocumentSaysWhy()
    {
      Call(form, "CloseGARLARADocument");
      object options = Call(Studio.GetType("Ralvidor.EEG9.Program"), "GetEmptyDefaultOptions", SessionExaminationMode.Biofeedback);
      MainWindowJobsTests.WhileShown("MBox", box => { }, () => Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", options, null)));
      string details = "";
      MainWindowJobsTests.WhileShown("PublishParamdDlgEx", dlg => dlg.DialogResult = DialogResult.OK,
        () => MainWindowJobsTests.WhileShown("MBox", box => details += ((Control)Call(box, "labelDetailsText")).Text,
          () => ((CommandManager)Call(form, "controller"))["BFB_REPORT"].Execute()));
      Assert.Contains("BFBzeroLengthSession", details);
    }
  }
}
