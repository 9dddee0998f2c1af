using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ralvidor.EEG9;
using Ralvidor.EEG9.Controls.HeadControl_;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// The jobs of EEGStudio's main window that need no document, driven in-process: the config and
  /// the libraries as the start makes them, a document form as DocumentFormManager makes it, its
  /// commands executed as the ribbon's buttons execute them, and each dialog they open handled
  /// while it is shown.
  /// </summary>
  [Collection("EEGStudio")]
  public class MainWindowJobsTests : IDisposable
  {
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static readonly Assembly Studio = typeof(Config).Assembly;
    static Type T(string name) { return Studio.GetType("Ralvidor.EEG9." + name, true); }

    readonly string home = Path.Combine(Path.GetTempPath(), "eegstudio-" + Guid.NewGuid().ToString("N"));
    readonly Form form, main = new Form();

    public MainWindowJobsTests()
    {
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      Type program = T("Program");
      program.GetMethod("InitLibraries", All).Invoke(null, null);
      Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
      FieldInfo logger = program.GetField("logger", All);
      logger.SetValue(null, logger.FieldType.Assembly.GetType("NLog.LogManager").GetMethod("GetLogger", new[] { typeof(string) }).Invoke(null, new object[] { program.FullName }));
      program.GetMethod("RescanAllLibraries").Invoke(null, null);
      program.GetProperty("FormManager", All).SetValue(null, Activator.CreateInstance(T("DocumentFormManager"), new object[] { main }));
      form = (Form)T("DocumentForm").GetConstructor(All, null, new[] { typeof(bool) }, null).Invoke(new object[] { true });
      form.Show();
    }

    public void Dispose()
    {
      // Nothing of these is left on the display (the start's tests find windows by caption).
      form.Close();
      form.Dispose();
      main.Dispose();
      FieldInfo options = T("DocumentForm").GetField("applicationOptionsDlg", All);
      ((Form)options.GetValue(null))?.Dispose();
      options.SetValue(null, null);
      Application.DoEvents();
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
      try { Directory.Delete(home, true); } catch (IOException) { }
    }

    void Execute(string command)
    {
      object controller = form.GetType().GetField("controller").GetValue(form);
      object cmd = controller.GetType().GetProperty("Item", new[] { typeof(string) }).GetValue(controller, new object[] { command });
      cmd.GetType().GetMethod("Execute", Type.EmptyTypes).Invoke(cmd, null);
    }

    /// <summary>
    /// Runs the job; each showing of a dialog of the given type (its result not set yet) is handed
    /// to the handler, then the dialog is closed.
    /// </summary>
    internal static void WhileShown(string formType, Action<Form> handler, Action job)
    {
      // A dialog is handled once its own loop waits for input, not in a DoEvents of its showing (a
      // wizard's page may still be entering there): a tick asks for the loop's next idle.
      bool busy = false;
      EventHandler idle = null;
      idle = delegate
      {
        Application.Idle -= idle;
        if (busy)
          return;
        busy = true;
        try
        {
          foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            if (open.Visible && open.GetType().Name == formType && open.DialogResult == DialogResult.None)
            {
              try { handler(open); }
              finally { open.Close(); }
            }
        }
        finally { busy = false; }
      };
      var timer = new Timer { Interval = 200 };
      timer.Tick += delegate { Application.Idle -= idle; Application.Idle += idle; };
      timer.Start();
      try { job(); }
      finally { timer.Dispose(); Application.Idle -= idle; }
    }

    // The options command opens the options dialog; every page of its navigation shows there.
    [Fact]
    public void TheOptionsCommandOpensTheDialogAndEachPageShows()
    {
      var failed = new List<string>();
      int shown = 0;
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        MethodInfo switchPage = dlg.GetType().GetMethod("SwitchPage");
        FieldInfo current = dlg.GetType().GetField("CurrentPageID", All);
        foreach (object id in Enum.GetValues(T("PageID")))
        {
          if (id.ToString() == "Unknown")
            continue;
          try
          {
            if (!(bool)switchPage.Invoke(dlg, new[] { id, (object)false, true }) || !Equals(current.GetValue(dlg), id))
              failed.Add(id + ": not shown");
            else
              shown++;
          }
          catch (TargetInvocationException e) { failed.Add(id + ": " + e.InnerException); }
        }
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS"));
      Assert.Empty(failed);
      Assert.True(shown > 20, shown.ToString());
    }

    // A fault mended: the options' Cancel after an edit asks, listing the pages changed: Close keeps
    // the dialog, the alert's link drops the changes and closes it (it showed an unknown error whose
    // one button, Close, kept the dialog, so OK was the only way out).
    [Fact]
    public void CancelAfterAnEditAsksCloseKeepsTheDialogAndTheLinkDropsTheChanges()
    {
      bool beep = Config.Data.SysPar.InputErrorBeepEnabled, kept = false;
      int asked = 0;
      Func<Control, IEnumerable<Control>> all = null;
      all = c => c.Controls.Cast<Control>().SelectMany(x => all(x).Concat(new[] { x }));
      WhileShown("MBox", box =>
      {
        if (++asked == 1)
          box.DialogResult = DialogResult.Cancel;
        else
        {
          Control link = all(box).Single(c => c.GetType().Name == "WideButton");
          link.GetType().GetMethod("PerformClick").Invoke(link, null);
        }
      }, () => WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = ((System.Collections.IEnumerable)dlg.GetType().GetField("Pages", All).GetValue(dlg)).Cast<object>().Single(p => p.GetType().Name == "GeneralOptionsPage");
        ((CheckBox)page.GetType().GetField("checkBoxBeepOnError", All).GetValue(page)).Checked = !beep;
        dlg.DialogResult = DialogResult.Cancel;
        kept = dlg.Visible;
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS")));
      Assert.True(kept);
      Assert.Equal(2, asked);
      Assert.Equal(beep, Config.Data.SysPar.InputErrorBeepEnabled);
    }

    // The job: the options' Cancel (the alert's link) drops the edits of pages left before it, a
    // General tick and a montage added (the session worked on the program's own config and
    // libraries, so a page's edits, kept in them as it was left, stayed).
    [Fact]
    public void CancelDropsTheEditsOfPagesLeftBeforeIt()
    {
      bool beep = Config.Data.SysPar.InputErrorBeepEnabled;
      Func<MontageLibrary> montages = () => (MontageLibrary)T("Program").GetField("MontageList", All).GetValue(null);
      int count = montages().Count;
      Func<Control, IEnumerable<Control>> all = null;
      all = c => c.Controls.Cast<Control>().SelectMany(x => all(x).Concat(new[] { x }));
      WhileShown("MBox", box =>
      {
        Control link = all(box).Single(c => c.GetType().Name == "WideButton");
        link.GetType().GetMethod("PerformClick").Invoke(link, null);
      }, () => WhileShown("ApplicationOptionsDlg", dlg =>
      {
        ((CheckBox)OnPage(ShowPage(dlg, "GeneralOptionsPage"), "checkBoxBeepOnError")).Checked = !beep;
        object page = ShowPage(dlg, "MontagesOptionsPage");
        object li = page.GetType().GetField("li", All).GetValue(page);
        ((Elegant.Ui.Button)li.GetType().GetProperty("ButtonAdd").GetValue(li)).PerformClick();
        ShowPage(dlg, "ViewOptionsPage");
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS")));
      Assert.Equal(beep, Config.Data.SysPar.InputErrorBeepEnabled);
      Assert.Equal(count, montages().Count);
    }

    // The job: in the Process module (the program's module type, which the code fixes at Input: set
    // here as that module's build would have it) its libraries are on, and the options dialog shows
    // its own pages, the conclusion templates and the pairs, in its navigation.
    [Fact]
    public void TheProcessModulesOptionPagesShow()
    {
      FieldInfo module = T("Program").GetField("Module_Type", All);
      object input = module.GetValue(null);
      var shown = new List<string>();
      try
      {
        module.SetValue(null, Enum.Parse(module.FieldType, "Process"));
        T("Program").GetMethod("InitLibraries", All).Invoke(null, null);
        T("Program").GetMethod("RescanAllLibraries").Invoke(null, null);
        WhileShown("ApplicationOptionsDlg", dlg =>
        {
          foreach (string button in new[] { "toggleButtonConclusionTemplate", "toggleButtonCalcPairs" })
          {
            var toggle = (Control)dlg.GetType().GetField(button, All).GetValue(dlg);
            if (toggle.Visible)
            {
              dlg.GetType().GetMethod("navigationToggleButton_Click", All).Invoke(dlg, new object[] { toggle, EventArgs.Empty });
              shown.Add(dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg).ToString());
            }
          }
          dlg.DialogResult = DialogResult.Cancel;
        }, () => Execute("OPTIONS"));
      }
      finally
      {
        module.SetValue(null, input);
        T("Program").GetMethod("InitLibraries", All).Invoke(null, null);
      }
      Assert.Equal(new[] { "Conclustions", "Pairs" }, shown);
    }

    /// <summary>
    /// A page of the Process module that the options dialog's CreatePage never makes (spectrum,
    /// correlation, pairs), made in the dialog and entered as its GetPage and SwitchPage enter a page; its grid.
    /// </summary>
    static DataGridView GridOfAPageMadeIn(Form dlg, string type, string grid)
    {
      ConstructorInfo made = T(type).GetConstructors(All).Single();
      object page = made.Invoke(new object[] { dlg }.Concat(made.GetParameters().Skip(1).Select(p => p.DefaultValue)).ToArray());
      page.GetType().GetMethod("SessionStarted", All).Invoke(page, new[] { dlg.GetType().GetField("AppSharedData", All).GetValue(dlg) });
      foreach (string step in new[] { "TuneView", "InitializePage" })
        page.GetType().GetMethod(step).Invoke(page, null);
      return (DataGridView)OnPage(page, grid);
    }

    // The job (the spectrum and correlation pages, which nothing makes): the threshold grid has its line
    // width column, headed by its text, its widths listed (its kind, LineWidness, had no name code and
    // AddColumn no case: no column was made, and the pages' lists, linked as LineWideness and Ramp, had none).
    [Fact]
    public void TheThresholdGridsListTheirLineWidths()
    {
      var columns = new List<string>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        foreach (string type in new[] { "SpectrumOptionsPage", "CorrelationOptionsPage" })
        {
          var width = (DataGridViewComboBoxColumn)GridOfAPageMadeIn(dlg, type, "dgvThresholds").Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "LineWidenessFactor");
          columns.Add(width.HeaderText + " " + ((System.Collections.IList)width.DataSource).Count);
        }
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS"));
      Assert.Equal(new[] { "CorrelationOptionsPage_Grid_LineStyle_Text 3", "CorrelationOptionsPage_Grid_LineStyle_Text 3" }, columns);
    }

    // The job (the pairs page, which nothing makes): the pair grid has its electrodes' columns, headed by
    // their texts (their kinds, SrcUid and DstUid, had no name code and AddColumn no case: the grid held
    // its check boxes alone).
    [Fact]
    public void ThePairGridHeadsItsElectrodes()
    {
      var headers = new List<string>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        headers.AddRange(GridOfAPageMadeIn(dlg, "PairsOptionsPage", "dgvPairs").Columns.Cast<DataGridViewColumn>().Where(c => c.DataPropertyName.EndsWith("UIDName")).Select(c => c.HeaderText));
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS"));
      Assert.Equal(new[] { "PairsOptionsPage_Grid_Chanel1_Text", "PairsOptionsPage_Grid_Chanel2_Text" }, headers);
    }

    // The job: the licence command's page shows the key file's activation steps; its Register opens
    // the registration dialog, which the licence server (never reached here) refuses: it closes
    // with Cancel and the step stays not configured.
    [Fact]
    public void TheLicencePagesRegistrationIsRefused()
    {
      string status = null, registration = null;
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        var steps = (Control)page.GetType().GetField("registerAndSelectActivationCodeControl", All).GetValue(page);
        WhileShown("RegistrationDlg", reg => registration = reg.Text,
          () => steps.GetType().GetMethod("buttonRegister_Click", All).Invoke(steps, new object[] { null, EventArgs.Empty }));
        status = ((Control)steps.GetType().GetField("labelStatus1", All).GetValue(steps)).Text;
        Assert.True(steps.Visible && steps.Parent != null);
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("LICENSE"));
      Assert.NotNull(registration);
      Assert.Equal("_Not configured", status);
    }

    // The job: a code typed short ("ABCD") in the licence page's activation dialog leaves Activate
    // disabled and takes no code to send (the code box gave its prompts too, 20 characters).
    [Fact]
    public void AShortActivationCodeLeavesActivateDisabledAndSendsNothing()
    {
      bool enabled = true;
      object pars = null;
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        WhileShown("ActivationDialog", activation =>
        {
          // Typed as the keys come, into the code box's editor.
          Control editor = ((Control)activation.GetType().GetField("textBoxLicenseCode", All).GetValue(activation)).Controls[0];
          foreach (char key in "ABCD")
            editor.GetType().GetMethod("OnKeyPress", All).Invoke(editor, new object[] { new KeyPressEventArgs(key) });
          enabled = ((Control)activation.GetType().GetField("buttonActivate", All).GetValue(activation)).Enabled;
        }, () => page.GetType().GetMethod("buttonActivateByCode_Click", All).Invoke(page, new object[] { null, EventArgs.Empty }));
        pars = page.GetType().GetField("activationParams", All).GetValue(page);
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("LICENSE"));
      Assert.False(enabled);
      Assert.Equal("", pars.GetType().GetField("Code").GetValue(pars));
    }

    // The first-run wizard's steps open the options dialog on their page; a step whose page is
    // applied (OK) counts as configured.
    [Fact]
    public void TheFirstRunWizardsStepsOpenTheirPagesAndApplyingOneConfiguresIt()
    {
      var pages = new List<string>();
      Config.Data.SysPar.FirstRunWizardViewConfigured = false;
      // As the start makes it: its form is the active one, the form just shown.
      Form wizard = (Form)Activator.CreateInstance(T("FirstRunWizard"), true);
      object manager = T("Program").GetProperty("FormManager", All).GetValue(null);
      wizard.GetType().GetProperty("DocForm").SetValue(wizard, manager.GetType().GetProperty("ActiveDocumentForm").GetValue(manager));
      wizard.Show();
      var steps = wizard.Controls[0].Controls.OfType<Button>().Where(b => b.DialogResult == DialogResult.None).ToList();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        pages.Add(dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg).ToString());
        dlg.DialogResult = pages.Count == 3 ? DialogResult.OK : DialogResult.Cancel;
      }, () => steps.ForEach(b => b.PerformClick()));
      wizard.Close();
      // The ERP step opens nothing: the dialog keeps its ERP page hidden.
      Assert.Equal(new[] { "Hardware", "Input", "View", "License" }, pages);
      Assert.True(Config.Data.SysPar.FirstRunWizardViewConfigured);
    }

    // The update check asks the update host of its settings (here a listener on this machine) for
    // its files and offers the newer EEGStudio it lists; the version running it does not offer, but
    // says there is no update.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheUpdateCheckAsksTheHostOfItsSettingsAndOffersANewerVersion(bool newer)
    {
      string listed = newer ? "99.0.0.0" : T("AppUpdateManager").GetField("EEGStudioCurrentVersion").GetValue(null).ToString();
      int port = new Random().Next(20000, 60000);
      var listener = new HttpListener();
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      listener.Start();
      var asked = new List<string>();
      listener.BeginGetContext(delegate (IAsyncResult r)
      {
        HttpListenerContext c = listener.EndGetContext(r);
        asked.Add(c.Request.Url.AbsolutePath);
        byte[] body = Encoding.UTF8.GetBytes("<ArrayOfFileInfo><FileInfo><Id>7</Id><Name>EEGStudioSetup.exe</Name><FileType>EEGStudio</FileType><Version>" + listed + "</Version></FileInfo></ArrayOfFileInfo>");
        c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
      }, null);
      try
      {
        File.WriteAllText(Path.Combine(Ralvidor.Parameters.PathParameters.ActiveConfigurationParametersPath, "Update.xml"),
          "<UpdateConfig><UpdateEnabled>true</UpdateEnabled><UpdateServiceHost>http://127.0.0.1:" + port + "</UpdateServiceHost></UpdateConfig>");
        T("AppUpdateManager").GetMethod("ScheduleApplicationUpdate").Invoke(null, null);
        // The check ends its progress window on the UI thread's context, as in Application.Run.
        System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        string offered = null;
        bool toldNone = false;
        WhileShown("AppUpdateDlgEx", dlg => { offered = ((Control)dlg.GetType().GetField("labelMainText", All).GetValue(dlg)).Text; dlg.DialogResult = DialogResult.Cancel; },
          () => WhileShown("MBox", box => toldNone = true, () => Execute("UPDATE")));
        Assert.Equal(new[] { "/getfileinfos" }, asked);
        Assert.Equal(newer ? string.Format(Strings.Update_NewVersion, "99.0.0.0") : null, offered);
        Assert.Equal(!newer, toldNone);
      }
      finally { listener.Close(); }
    }

    // The feedback command's dialog sends the user's message as an issue to the feedback host of
    // its settings (here a listener on this machine) and keeps the issue's number.
    [Fact]
    public void TheFeedbackCommandSendsTheMessageToTheFeedbackHostOfItsSettings()
    {
      int port = new Random().Next(20000, 60000);
      var listener = new HttpListener();
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      listener.Start();
      string asked = null, posted = null;
      listener.BeginGetContext(delegate (IAsyncResult r)
      {
        HttpListenerContext c = listener.EndGetContext(r);
        asked = c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery;
        using (var reader = new StreamReader(c.Request.InputStream)) posted = reader.ReadToEnd();
        byte[] body = Encoding.UTF8.GetBytes("<issue><id>5</id><subject>s</subject></issue>");
        c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
      }, null);
      try
      {
        Ralvidor.Parameters.UserFeedbackParameters pars = Config.Data.SysPar.UserFeedbackPars;
        pars.Host = "http://127.0.0.1:" + port;
        WhileShown("UserFeedbackDlg", dlg =>
        {
          ((TextBox)dlg.GetType().GetField("textBoxDetails", All).GetValue(dlg)).Text = "The ribbon is grey.";
          Control table = dlg.Controls[0];
          table.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == Strings.FeedbackDlg_ButtonFeedbackSend_Text).PerformClick();
          Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }, () => Execute("FEEDBACK"));
        Assert.Equal("POST /issues.xml?key=" + pars.Key, asked);
        Assert.Contains("The ribbon is grey.", posted);
        Assert.Equal(5, pars.IssueId);
      }
      finally { listener.Close(); }
    }

    // The job: a montage added in the montage library, named and taken with OK, is written to the
    // library's folder and kept there by the next OK, so that the next start finds it (the next
    // save took its file, named in the folder's '\' form, for an orphan and deleted it).
    [Fact]
    public void AMontageAddedInTheLibraryIsWrittenForTheNextStart()
    {
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = ((System.Collections.IEnumerable)dlg.GetType().GetField("Pages", All).GetValue(dlg)).Cast<object>().Single(p => p.GetType().Name == "MontagesOptionsPage");
        object li = page.GetType().GetField("li", All).GetValue(page);
        ((Elegant.Ui.Button)li.GetType().GetProperty("ButtonAdd").GetValue(li)).PerformClick();
        ((Control)page.GetType().GetField("textBoxMontageName", All).GetValue(page)).Text = "Mine";
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      WhileShown("ApplicationOptionsDlg", dlg => dlg.DialogResult = DialogResult.OK, () => Execute("LIBRARIES"));

      var library = (Ralvidor.Parameters.LibraryBase)T("Program").GetField("MontageList", All).GetValue(null);
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Contains("Mine", reopened.Select(m => m.Parameters.Name));
    }

    // The rule: a new montage given the name of another in the library keeps its own name (the
    // duplicate was written into it as typed, and two montages of that name were written).
    [Fact]
    public void ANewMontageNamedAsAnotherKeepsItsOwnName()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object li = page.GetType().GetField("li", All).GetValue(page);
        ((Elegant.Ui.Button)li.GetType().GetProperty("ButtonAdd").GetValue(li)).PerformClick();
        OnPage(page, "textBoxMontageName").Text = "C4-C3";
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Single(reopened.Where(m => m.Parameters.Name == "C4-C3"));
    }

    // The job: each library page's icon list offers icons, and the one chosen for a new montage is
    // written as its icon (the resources held no image under the pages' icon patterns: empty lists).
    [Fact]
    public void EachLibraryPagesIconListOffersIconsAndTheChosenOneIsWritten()
    {
      var counts = new List<string>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        foreach (string type in new[] { "BandRangesOptionsPage", "CommutationOptionsPage", "FlashProgramOptionsPage", "LabelsOptionsPage", "PluginOptionsPage", "MontagesOptionsPage" })
        {
          object page = ShowPage(dlg, type);
          foreach (object li in page.GetType().GetFields(All).Where(f => f.FieldType.Name.StartsWith("LibraryInterface")).Select(f => f.GetValue(page)))
          {
            var icons = (Elegant.Ui.Gallery)li.GetType().GetProperty("GalleryIcon").GetValue(li);
            counts.Add(type + " " + ((System.Collections.IList)icons.DataSource).Count);
            if (type == "MontagesOptionsPage")
            {
              ((Elegant.Ui.Button)li.GetType().GetProperty("ButtonAdd").GetValue(li)).PerformClick();
              OnPage(page, "textBoxMontageName").Text = "Mine";
              icons.SelectedItem = ((System.Collections.IList)icons.DataSource)[0];
            }
          }
        }
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));

      Assert.True(counts.Count == 7 && !counts.Any(c => c.EndsWith(" 0")), string.Join(", ", counts));
      var library = (Ralvidor.Parameters.LibraryBase)T("Program").GetField("MontageList", All).GetValue(null);
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Equal("Montage00_32", reopened.Single(m => m.Parameters.Name == "Mine").Parameters.Thumbnail);
    }

    /// <summary>A montage of one lead, C4 against C3, in the montage library (written to its folder), asked for as the page's montage.</summary>
    static MontageLibrary LibraryWithAMontageOfLeads()
    {
      var montage = new Ralvidor.ObsaNor.ViewComposite();
      montage.Channels.Add(new Ralvidor.ObsaNor.ViewCompositeChannel(Ralvidor.Essentials.UID.C4, Ralvidor.Essentials.UID.C3, null));
      montage.Parameters.Name = "C4-C3";
      var library = (MontageLibrary)T("Program").GetField("MontageList", All).GetValue(null);
      library.Add(montage);
      library.Sync(false, true);
      library.ActiveItem = montage;
      return library;
    }

    static Control OnPage(object page, string field)
    {
      return (Control)page.GetType().GetField(field, All).GetValue(page);
    }

    /// <summary>The options dialog's page of the given type, shown as its button shows it.</summary>
    static object ShowPage(Form dlg, string type)
    {
      object id = dlg.GetType().GetMethod("PageTypeToPageID", All).Invoke(null, new object[] { T(type) });
      dlg.GetType().GetMethod("SwitchPage").Invoke(dlg, new object[] { id, true, false });
      Application.DoEvents();
      return dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { id });
    }

    // The fault: the options opened again after the Montages page had shown a montage's leads ended the
    // program (Mono made the kept dialog's handles anew, and the grid took its leads again for a head
    // that its former session had ended); each opening shows the leads, as often as asked.
    [Fact]
    public void TheMontageLibraryOpensAgainOnAMontageOfLeads()
    {
      LibraryWithAMontageOfLeads();
      var rows = new List<int>();
      for (int i = 0; i < 3; i++)
        WhileShown("ApplicationOptionsDlg", dlg =>
        {
          object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
          rows.Add(((DataGridView)OnPage(page, "dgvLeads")).Rows.Count);
          dlg.DialogResult = DialogResult.OK;
        }, () => Execute("LIBRARIES"));
      Assert.Equal(new[] { 1, 1, 1 }, rows);
    }

    // The job: the Montages page shows the library's list, a montage's leads and its head in their
    // columns, within the page (Mono's table left them a few pixels wide, the head past the page's
    // edge; the options' page list, as wide as its key names, left the list and the grid 160 px),
    // and a lead added there is in the montage OK writes (an edited montage was not written).
    [Fact]
    public void TheMontagesPageShowsItsColumnsAndALeadAddedThereIsWritten()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      var widths = new List<int>();
      int right = 0, pageWidth = 0;
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        foreach (string field in new[] { "galleryMontages", "dgvLeads", "panelHeadControl" })
          widths.Add(OnPage(page, field).Width);
        right = OnPage(page, "panelHeadControl").Right;
        pageWidth = ((Control)page).ClientSize.Width;
        ((Elegant.Ui.Button)OnPage(page, "buttonAddLead")).PerformClick();
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));

      Assert.All(widths, width => Assert.InRange(width, 200, 1000));
      Assert.InRange(right, 0, pageWidth);
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Equal(2, reopened.Single(m => m.Parameters.Name == "C4-C3").Channels.Count);
    }

    // The job: the Montages page's lead grid shows a lead's electrodes in its Active and Passive
    // columns, named from the page's electrode space (its Active column was a check box, it had no
    // Passive column, and the space held no 10-20 electrode: the lead's name read "?").
    [Fact]
    public void TheLeadGridShowsALeadsElectrodesInItsColumns()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      var cells = new List<string>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
        DataGridViewRow row = ((DataGridView)OnPage(page, "dgvLeads")).Rows.Cast<DataGridViewRow>().Single();
        foreach (string kind in new[] { "Active", "Passive", "Name" })
        {
          var column = (DataGridViewColumn)leads.GetType().GetMethod("GetColumn").Invoke(leads, new[] { Enum.Parse(T("GridEditorColumnType"), kind) });
          cells.Add(column == null ? null : row.Cells[column.Index].FormattedValue.ToString());
        }
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      Assert.Equal(new[] { "C4", "C3", "C4-C3" }, cells);
    }

    // The job: a lead's colour is chosen in its cell on the Montages page's grid and written (the grid's
    // colour kind, Color, had no name code: no colour column, its cell "…" opened no colours).
    [Fact]
    public void ALeadsColourIsChosenInTheLeadGridAndWritten()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
        var column = (DataGridViewColumn)leads.GetType().GetMethod("GetColumn").Invoke(leads, new[] { Enum.Parse(T("GridEditorColumnType"), "Color") });
        leads.GetType().GetMethod("OnGridCellDoubleClick", All).Invoke(leads, new object[] { null, new DataGridViewCellEventArgs(column.Index, 0) });
        object selector = leads.GetType().BaseType.BaseType.GetField("colorSel", All).GetValue(null);
        selector.GetType().GetMethod("Select", All, null, new[] { typeof(Color) }, null).Invoke(selector, new object[] { Color.Red });
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Equal(Color.Red.ToArgb(), Ralvidor.CommonData.GraphicUtility.IntToColor(((Ralvidor.ObsaNor.ViewCompositeChannel)reopened.Single(m => m.Parameters.Name == "C4-C3").Channels[0]).Color).ToArgb());
    }

    // The job: the lead grid's menu sets a selected lead's group as individual, and the montage is
    // written so (the button sent its command code as an existing group's ID: 0x200009 was written).
    [Fact]
    public void ALeadSetAsIndividualFromTheLeadGridsMenuIsWrittenInAnIndividualGroup()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
        ((DataGridView)OnPage(page, "dgvLeads")).Rows[0].Selected = true;
        object menu = leads.GetType().GetField("cmenu", All).GetValue(leads);
        ((Elegant.Ui.Button)menu.GetType().GetField("buttonSetGroupAsInd", All).GetValue(menu)).PerformClick();
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      var reopened = new MontageLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      int group = ((Ralvidor.ObsaNor.ViewCompositeChannel)reopened.Single(m => m.Parameters.Name == "C4-C3").Channels[0]).GroupID;
      Assert.Equal(Ralvidor.CommonData.GroupCommonType.Individual, Ralvidor.CommonData.Composite.GroupCommon.GetGroupCommonType(group));
    }

    // The rule: a lead grid sorted by a column keeps no sort once that column is edited, so the edited
    // row stays under the user (CheckResetSort compares the sorted property with the kind's printed
    // name; the name and passive kinds printed FileName and ColumnSecondaryUID).
    [Fact]
    public void ALeadGridSortedByAColumnEditedThereKeepsNoSort()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      var sorts = new List<string>();
      foreach (string kind in new[] { "Name", "Passive" })
        WhileShown("ApplicationOptionsDlg", dlg =>
        {
          object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
          object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
          var grid = (DataGridView)OnPage(page, "dgvLeads");
          string property = kind == "Name" ? "Name" : "SecondaryUIDName";
          leads.GetType().GetMethod("SetSortColumn").Invoke(leads, new object[] { grid.DataSource, property, false });
          sorts.Add((string)leads.GetType().GetMethod("GetSortColumn").Invoke(leads, null));
          leads.GetType().GetMethod("ApplyValue", All).Invoke(leads, new object[] { Enum.Parse(T("GridEditorColumnType"), kind), 0, kind == "Name" ? (object)"C4-C3 edited" : Ralvidor.Essentials.UID.CZ });
          sorts.Add((string)leads.GetType().GetMethod("GetSortColumn").Invoke(leads, null));
          dlg.DialogResult = DialogResult.Cancel;
        }, () => Execute("LIBRARIES"));
      Assert.Equal(new[] { "Name", null, "SecondaryUIDName", null }, sorts);
    }

    // The fault: Return ending an edit of a lead's name in the lead grid sorted by names ended the
    // program (the edit's commit reset the sorted list under Mono's move to the next row); the
    // sort is dropped.
    [Fact]
    public void ReturnEndingAnEditInALeadGridSortedByThatColumnDropsTheSort()
    {
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      string sort = "";
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
        var grid = (DataGridView)OnPage(page, "dgvLeads");
        ((Elegant.Ui.Button)OnPage(page, "buttonAddLead")).PerformClick();
        leads.GetType().GetMethod("SetSortColumn").Invoke(leads, new object[] { grid.DataSource, "Name", false });
        grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").Index, 0];
        grid.BeginEdit(true);
        grid.EditingControl.Text = "Z";
        typeof(DataGridView).GetMethod("ProcessEnterKey", All).Invoke(grid, new object[] { Keys.Enter });
        Application.DoEvents();
        sort = (string)leads.GetType().GetMethod("GetSortColumn").Invoke(leads, null);
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
      Assert.Null(sort);
    }

    /// <summary>The device simulator chosen on the Devices page (Ralvidor, InterfaceName_Virtual, its row ticked).</summary>
    static void ChooseTheDeviceSimulator()
    {
      Config.Data.InputDefPar.MainDevDesc = new List<Ralvidor.Hardware.DeviceDescription> { DeviceDetector.EnumerateHardwareLaunch(Ralvidor.Essentials.VendorID.Ralvidor,
        Ralvidor.Essentials.ProtocolClassID.Proto_Simulator, Ralvidor.Essentials.EnumOptions.RefreshUserAttach, HardwareType.Primary, Config.Data.SysPar)
        .First(d => d.HardwareClass == Ralvidor.Essentials.HardwareClassID.EEG) };
    }

    /// <summary>
    /// The device simulator chosen, the Montages page's new lead's Active cell double-clicked (its
    /// electrode selector opened): the lead grid's editor, the lead's row and the grid's column of a
    /// kind handed to the handler; then OK.
    /// </summary>
    void OnANewLeadsElectrodeSelector(Action<object, DataGridViewRow, Func<string, DataGridViewColumn>> handler)
    {
      ChooseTheDeviceSimulator();
      MontageLibrary library = LibraryWithAMontageOfLeads();
      library.ActiveItem = library.First(m => m.Parameters.Name == "C4-C3");
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = dlg.GetType().GetMethod("GetPage", All).Invoke(dlg, new[] { dlg.GetType().GetField("CurrentPageID", All).GetValue(dlg) });
        object leads = page.GetType().GetField("LeadsEditor", All).GetValue(page);
        Func<string, DataGridViewColumn> column = kind => (DataGridViewColumn)leads.GetType().GetMethod("GetColumn").Invoke(leads, new[] { Enum.Parse(T("GridEditorColumnType"), kind) });
        ((Elegant.Ui.Button)OnPage(page, "buttonAddLead")).PerformClick();
        DataGridViewRow row = ((DataGridView)OnPage(page, "dgvLeads")).Rows.Cast<DataGridViewRow>().Single(r => r.Cells[column("Active").Index].FormattedValue.ToString() == "?");
        leads.GetType().GetMethod("OnGridCellDoubleClick", All).Invoke(leads, new object[] { null, new DataGridViewCellEventArgs(column("Active").Index, row.Index) });
        handler(leads, row, column);
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("LIBRARIES"));
    }

    // The job: a new lead's electrode is chosen on the Montages page's grid, the device simulator chosen:
    // its Active cell's selector lists the device's electrodes, and the one chosen there takes the
    // referent of the device's referent mode (the selector listed none: a new lead started as A1-A1,
    // the page judged electrodes against A1, and the scalp's stood in a section lead mode hides).
    [Fact]
    public void ANewLeadsElectrodeIsChosenOnTheLeadGrid()
    {
      var listed = new List<string>();
      var cells = new List<string>();
      OnANewLeadsElectrodeSelector((leads, row, column) =>
      {
        object selector = leads.GetType().BaseType.GetField("UIDSelectorMenu", All).GetValue(null);
        var aux = (Elegant.Ui.Gallery)selector.GetType().GetField("galleryAux", All).GetValue(selector);
        listed.AddRange(aux.Items.Cast<object>().Select(i => i.GetType().GetProperty("UserValue").GetValue(i).ToString()));
        aux.SelectedItem = aux.Items.Cast<object>().First(i => i.GetType().GetProperty("UserValue").GetValue(i).ToString() == "C3");
        cells.AddRange(new[] { "Active", "Passive" }.Select(kind => row.Cells[column(kind).Index].FormattedValue.ToString()));
      });
      Assert.Contains("Fp1", listed);
      Assert.Equal(new[] { "C3", "REF" }, cells);
    }

    // The job: a lead's electrode selector opens under its Active cell at the size it lays its
    // electrodes out at (the popup kept the selector's designer size, which Mono's layout keeps as the
    // least size of a control that only grows: it opened as wide as the screen, at its left edge).
    [Fact]
    public void ALeadsElectrodeSelectorOpensUnderItsCellAtTheSizeItLaysOut()
    {
      Rectangle cell = Rectangle.Empty, shown = Rectangle.Empty;
      Size laidOut = Size.Empty;
      OnANewLeadsElectrodeSelector((leads, row, column) =>
      {
        var selector = (Control)leads.GetType().BaseType.GetField("UIDSelectorMenu", All).GetValue(null);
        cell = row.DataGridView.RectangleToScreen(row.DataGridView.GetCellDisplayRectangle(column("Active").Index, row.Index, false));
        shown = selector.FindForm().Bounds;
        laidOut = selector.PreferredSize;
      });
      Assert.Equal(new Rectangle(cell.Left, cell.Bottom, laidOut.Width, laidOut.Height), shown);
    }

    // The job: a lead's electrode selector takes its clicks when the options are opened again (its popup is made
    // as it first opens, and Mono's modal loop disables the window of each form made before a dialog opens: from
    // the options' second opening on, a click chose no electrode).
    [Fact]
    public void ALeadsElectrodeSelectorTakesItsClicksWhenTheOptionsAreOpenedAgain()
    {
      MethodInfo isEnabled = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("IsEnabled", All);
      var enabled = new List<bool>();
      for (int i = 0; i < 2; i++)
        OnANewLeadsElectrodeSelector((leads, row, column) =>
        {
          object selector = leads.GetType().BaseType.GetField("UIDSelectorMenu", All).GetValue(null);
          enabled.Add((bool)isEnabled.Invoke(null, new object[] { ((Control)selector).FindForm().Handle }));
          var aux = (Elegant.Ui.Gallery)selector.GetType().GetField("galleryAux", All).GetValue(selector);
          aux.SelectedItem = aux.Items.Cast<object>().First(item => item.GetType().GetProperty("UserValue").GetValue(item).ToString() == "C3");
        });
      Assert.Equal(new[] { true, true }, enabled);
    }

    // The job: a scalp lead's Passive cell shows its selector's no-channel entry in its popup after the lead's
    // electrode list has opened (the entry's width was measured on a window of its own, made outside the
    // popup while the list hid it: the popup stood blank, the entry at the screen's corner).
    [Fact]
    public void APassiveSelectorShowsItsNoChannelEntryAfterALeadsListOpened()
    {
      Rectangle popup = Rectangle.Empty, entry = Rectangle.Empty;
      OnANewLeadsElectrodeSelector((leads, row, column) =>
      {
        var selector = (Control)leads.GetType().BaseType.GetField("UIDSelectorMenu", All).GetValue(null);
        var aux = (Elegant.Ui.Gallery)selector.GetType().GetField("galleryAux", All).GetValue(selector);
        aux.SelectedItem = aux.Items.Cast<object>().First(item => item.GetType().GetProperty("UserValue").GetValue(item).ToString() == "C3");
        ((Elegant.Ui.Popup)selector.GetType().GetField("HostPopup", All).GetValue(selector)).Hide();
        leads.GetType().GetMethod("OnGridCellDoubleClick", All).Invoke(leads, new object[] { null, new DataGridViewCellEventArgs(column("Passive").Index, row.Index) });
        Control none = selector.Controls.Find("buttonNone", true).Single();
        popup = selector.FindForm().Bounds;
        entry = none.RectangleToScreen(none.ClientRectangle);
      });
      Assert.True(popup.Contains(entry), popup + " holds no " + entry);
    }

    /// <summary>
    /// The Plugins page (the data transfer command's) handed to the handler with a plug-in in the
    /// library, "Viewer" of /usr/bin/true; then OK.
    /// </summary>
    Ralvidor.Parameters.LibraryBase OnThePluginsPageWithAViewer(Action<object> handler)
    {
      var library = (Ralvidor.Parameters.LibraryBase)T("Program").GetField("PlugInDescriptionList", All).GetValue(null);
      File.WriteAllText(Path.Combine(library.BaseLibraryPath, "viewer.xml"), "<PlugInDescription Version=\"100\" Active=\"true\" ExecutableStr=\"/usr/bin/true\" CommandLineStr=\"%EDF\"><Parameters Name=\"Viewer\" Rating=\"1\" /></PlugInDescription>");
      T("Program").GetMethod("RescanAllLibraries").Invoke(null, null);
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        handler(((System.Collections.IEnumerable)dlg.GetType().GetField("Pages", All).GetValue(dlg)).Cast<object>().Single(p => p.GetType().Name == "PluginOptionsPage"));
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("DATATRANSFER"));
      return library;
    }

    // The job: a plug-in kept in the library, its program path emptied and Active unticked on the
    // Plugins page, is written so by OK for the next start (the page leaves it InInitialization,
    // which the library's save did not write).
    [Fact]
    public void APluginsPathAndActiveEditedOnThePluginsPageAreWrittenForTheNextStart()
    {
      var library = OnThePluginsPageWithAViewer(page =>
      {
        Assert.Equal("Viewer", OnPage(page, "textBoxPluginName").Text);
        OnPage(page, "textBoxPath").Text = "";
        ((Elegant.Ui.CheckBox)OnPage(page, "checkBoxIsActive")).Checked = false;
      });

      var reopened = new Ralvidor.Parameters.PlugInDescriptionLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Ralvidor.CommonData.PlugInDescription viewer = reopened.Single(d => d.Parameters.Name == "Viewer");
      Assert.Equal("", viewer.ExecutableStr);
      Assert.False(viewer.Active);
    }

    // The job: the plug-in's program path and its browse button stand within the Plugins page (the
    // key name of the path's label and Mono's table pushed them past the page's edge).
    [Fact]
    public void ThePluginsPathBoxAndItsBrowseButtonStandWithinThePage()
    {
      var shown = new List<bool>();
      OnThePluginsPageWithAViewer(page =>
      {
        var inPage = ((Control)page).RectangleToScreen(((Control)page).ClientRectangle);
        var inFlow = OnPage(page, "flowLayoutPanel1").RectangleToScreen(OnPage(page, "flowLayoutPanel1").ClientRectangle);
        foreach (string field in new[] { "textBoxPath", "buttonEditPath" })
        {
          var at = OnPage(page, field).RectangleToScreen(OnPage(page, field).ClientRectangle);
          shown.Add(at.Width > 20 && inPage.Contains(at) && inFlow.Contains(at));
        }
      });
      Assert.Equal(new[] { true, true }, shown);
    }

    // The job: the Commutations, band ranges and Labels pages show their grids, lists and fields in
    // their columns, within the page (Mono's table gave an auto-size column the width of the
    // controls spanning it: the electrode and band grids were 80-115 px, the right-hand fields and
    // the head's caption past the page's edge; the page list, as wide as its key names, left the
    // electrode grid 179 px, its columns cut).
    [Fact]
    public void TheCommutationsBandsAndLabelsPagesShowTheirColumnsWithinThePage()
    {
      var widths = new List<int>();
      var within = new List<bool>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        foreach (string fields in new[] { "CommutationOptionsPage galleryCommutations dgvElectrodes HeadCaption", "BandRangesOptionsPage galleryBandranges dgvBandranges", "LabelsOptionsPage galleryProbes galleryLabels flowPanelLabelControls" })
        {
          object page = ShowPage(dlg, fields.Split(' ')[0]);
          foreach (string field in fields.Split(' ').Skip(1))
          {
            widths.Add(OnPage(page, field).Width);
            within.Add(((Control)page).RectangleToScreen(((Control)page).ClientRectangle).Contains(OnPage(page, field).RectangleToScreen(OnPage(page, field).ClientRectangle)));
          }
        }
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS"));
      Assert.All(widths, width => Assert.InRange(width, 180, 1000));
      Assert.DoesNotContain(false, within);
    }

    /// <summary>
    /// The device simulator chosen, the Commutations page with a new commutation: its electrode grid handed to
    /// the handler; then OK.
    /// </summary>
    void OnANewCommutation(Action<DataGridView> handler)
    {
      ChooseTheDeviceSimulator();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = ShowPage(dlg, "CommutationOptionsPage");
        ((Elegant.Ui.Button)OnPage(page, "buttonAddCommutation")).PerformClick();
        handler((DataGridView)OnPage(page, "dgvElectrodes"));
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("OPTIONS"));
    }

    // The job: the Commutations page lists a commutation's electrodes, the device's inputs, and one renamed there
    // is written (a commutation keeps only the electrodes that differ from their defaults, and the grid listed
    // those alone: none for the default commutation or a new one).
    [Fact]
    public void TheCommutationsPageListsTheDevicesElectrodesAndOneRenamedThereIsWritten()
    {
      var names = new List<string>();
      OnANewCommutation(grid =>
      {
        int name = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").Index;
        names.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[name].FormattedValue.ToString()));
        grid.CurrentCell = grid[name, names.IndexOf("C3")];
        grid.BeginEdit(true);
        grid.EditingControl.Text = "Xa";
        grid.EndEdit();
      });
      Assert.Contains("Fp1", names);
      var library = (CommutationProfileLibrary)T("Program").GetField("CommProfileList", All).GetValue(null);
      var reopened = new CommutationProfileLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Contains(reopened, profile => profile.Electrodes?.Any(e => e.LogicalUID == Ralvidor.Essentials.UID.C3 && e.Name == "Xa") == true);
    }

    // The job: the Commutations page's grid shows its electrodes' three-digit angles whole (Theta and Phi, of
    // the least weights, stood 27 px wide in the page's 253 px grid: "1…").
    [Fact]
    public void TheCommutationsGridShowsItsAnglesWhole()
    {
      var cut = new List<string>();
      OnANewCommutation(grid =>
      {
        foreach (DataGridViewColumn angle in grid.Columns.Cast<DataGridViewColumn>().Where(c => c.DataPropertyName == "Theta" || c.DataPropertyName == "Phi"))
          cut.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[angle.Index].FormattedValue.ToString()).Where(text => TextRenderer.MeasureText(text, grid.Font).Width > angle.Width));
      });
      Assert.Empty(cut);
    }

    // The job: the Commutations page's grid heads its names' column with its text (the page's Localize
    // asked the electrode grid for its texts, which it had none of: "!ColumnNAME_").
    [Fact]
    public void TheCommutationsGridHeadsItsNamesWithTheirText()
    {
      string header = null;
      OnANewCommutation(grid => header = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").HeaderText);
      Assert.Equal("CommutationsOptionsPage_GridName_Text", header);
    }

    /// <summary>
    /// The band ranges page with a new set of a new band: the page and its bands' grid handed to the
    /// handler; then OK.
    /// </summary>
    void OnANewBand(Action<object, DataGridView> handler)
    {
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = ShowPage(dlg, "BandRangesOptionsPage");
        ((Elegant.Ui.Button)OnPage(page, "buttonAddBandSet")).PerformClick();
        ((Elegant.Ui.Button)OnPage(page, "buttonAddRange")).PerformClick();
        handler(page, (DataGridView)OnPage(page, "dgvBandranges"));
        dlg.DialogResult = DialogResult.OK;
      }, () => Execute("OPTIONS"));
    }

    // The job: a band's frequency is typed into its cell and kept (Options, band ranges: a new set,
    // a new band, a click on its first cell ended the program: Mono's text-box cell put its own
    // editor in the grid, so the numeric cell's was null), and the options opened again list the set
    // with its band (the page lists the Report sets, a flag no set carried), written with its tick
    // for the next start (the grid's state was kept in no attribute of the file).
    [Fact]
    public void ABandsFrequencyIsTypedIntoItsCellAndKept()
    {
      OnANewBand((page, grid) =>
      {
        int from = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "RangeFrom").Index;
        grid.CurrentCell = grid[from, 0];
        object editor = page.GetType().GetField("BandEditor", All).GetValue(page);
        editor.GetType().GetMethod("OnGridCellClick", All).Invoke(editor, new object[] { grid, new DataGridViewCellEventArgs(from, 0) });
        ((NumericUpDown)grid.EditingControl).Value = 8;
        grid.EndEdit();
      });
      var sets = (IEnumerable<Ralvidor.CommonData.BandSet>)T("Program").GetField("BandSetList", All).GetValue(null);
      Assert.Contains(sets, set => set.Entries.Any(band => band.From == 8));
      var listed = new List<Ralvidor.CommonData.BandSet>();
      WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object list = ((Elegant.Ui.Gallery)OnPage(ShowPage(dlg, "BandRangesOptionsPage"), "galleryBandranges")).DataSource;
        listed.AddRange(((IEnumerable<Ralvidor.CommonData.GallerySupport.GalleryValue<Ralvidor.CommonData.BandSet>>)list).Select(item => item.Value));
        dlg.DialogResult = DialogResult.Cancel;
      }, () => Execute("OPTIONS"));
      Assert.Contains(listed, set => set.Entries.Any(band => band.From == 8));
      var library = (Ralvidor.Parameters.BandSetLibrary)sets;
      var reopened = new Ralvidor.Parameters.BandSetLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Contains(reopened, set => !set.IsService && set.Entries.Any(band => band.From == 8 && (band.EnabledState & Ralvidor.CommonData.ColumnEnabledState.Enable) != 0));
    }

    // The job: the band ranges page shows its set's name, shortcut and icon fields with its band's
    // errors listed and with none (the fields' panel, spanning the hidden list's rows, kept no height).
    [Fact]
    public void TheBandRangesPageShowsItsSetsFieldsWithAndWithoutErrors()
    {
      var shown = new List<bool>();
      OnANewBand((page, grid) =>
      {
        foreach (string kind in new[] { "RangeTo", "Name" })
        {
          grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == kind).Index, 0];
          grid.BeginEdit(true);
          grid.EditingControl.Text = kind == "Name" ? "Alpha" : "13";
          grid.EndEdit();
          Application.DoEvents();
          shown.Add(OnPage(page, "listBoxErrors").Visible);
          Rectangle fields = OnPage(page, "flowLayoutPaneltemProperties").RectangleToScreen(OnPage(page, "flowLayoutPaneltemProperties").ClientRectangle);
          foreach (string field in new[] { "textBoxBandName", "textBoxBandShortcut", "galleryBandIcon" })
            shown.Add(Rectangle.Intersect(fields, OnPage(page, field).RectangleToScreen(OnPage(page, field).ClientRectangle)).Height >= 20);
        }
      });
      Assert.Equal(new[] { true, true, true, true, false, true, true, true }, shown);
    }

    // The job: a band's colour is chosen in its cell on the band ranges page and written (the grid had no
    // colour column, its kind unknown to AddColumn: every band was written blue).
    [Fact]
    public void ABandsColourIsChosenInItsGridAndWritten()
    {
      OnANewBand((page, grid) =>
      {
        int colour = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "ElementColor").Index;
        object editor = page.GetType().GetField("BandEditor", All).GetValue(page);
        editor.GetType().GetMethod("OnGridCellDoubleClick", All).Invoke(editor, new object[] { grid, new DataGridViewCellEventArgs(colour, 0) });
        object selector = editor.GetType().BaseType.GetField("colorSel", All).GetValue(null);
        selector.GetType().GetMethod("Select", All, null, new[] { typeof(Color) }, null).Invoke(selector, new object[] { Color.Red });
      });
      var library = (Ralvidor.Parameters.BandSetLibrary)T("Program").GetField("BandSetList", All).GetValue(null);
      var reopened = new Ralvidor.Parameters.BandSetLibrary { Enabled = true, BaseLibraryPath = library.BaseLibraryPath, GetFilesMethod = library.GetFilesMethod };
      reopened.Rescan();
      Assert.Equal(Color.Red.ToArgb(), reopened.Single(set => !set.IsService).Entries.Single().Color.ToColor().ToArgb());
    }

    // The job: a band unticked by a click on its check box on the band ranges page is kept unticked by
    // OK (Mono's check box cell toggled its own value too, and wrote it back as OK ended the edit,
    // after the band grid had toggled the band: the band was ticked again and written so).
    [Fact]
    public void ABandUntickedOnTheBandRangesPageIsKeptUnticked()
    {
      OnANewBand((page, grid) =>
      {
        grid.CurrentCell = grid[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Using").Index, 0];
        Rectangle cell = grid.GetCellDisplayRectangle(grid.CurrentCell.ColumnIndex, 0, false);
        typeof(DataGridView).GetMethod("OnMouseClick", All).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0) });
      });
      var sets = (IEnumerable<Ralvidor.CommonData.BandSet>)T("Program").GetField("BandSetList", All).GetValue(null);
      Assert.Equal(Ralvidor.CommonData.ColumnEnabledState.Unused, sets.Single(set => !set.IsService).Entries.Single().EnabledState);
    }

    // A fault mended: a message box link's auto click, set again, clicks once (the first timer went
    // on ticking, and clicked the link every 250 ms).
    [Fact]
    public void AnAutoClickSetAgainClicksOnce()
    {
      int clicks = 0;
      using (var link = new Ralvidor.EEG9.Controls.WideButton { MainText = "Restart ({0})" })
      {
        link.Click += delegate { clicks++; };
        link.SetAutoClickInterval(250);
        link.SetAutoClickInterval(250);
        for (DateTime end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; System.Threading.Thread.Sleep(10))
          Application.DoEvents();
      }
      Assert.Equal(1, clicks);
    }

    // A fault mended: a built-in (service) montage or pair on the head is at the service level, not
    // editable (the page's edit mode overwrote the level, so the head took edits of a built-in item).
    [Fact]
    public void AServiceItemOnTheHeadIsAtTheServiceLevel()
    {
      var item = new Ralvidor.CommonData.LibraryItem();
      item.Parameters.ServiceID = "standard";
      using (var head = new HeadControl(HeadActiveMode.Connections, null, false))
      {
        head.UdpateInteractionLevel(item, Ralvidor.EEG9.GridEditor.GridEditMode.All);
        Assert.Equal(HeadInteractionLevel.Service, head.InteractionLevel);
      }
    }

    // A fault mended: the media switcher keeps a presenter's sound off where its flags let it be off
    // (the off entry was offered only where forbidden, so the stored off mode became the default list).
    [Fact]
    public void TheMediaSwitcherKeepsAPresentersSoundOff()
    {
      var pars = new Ralvidor.CommonData.PresenterParametersCommon();
      pars.AudioPlayList.Mode = Ralvidor.CommonData.PresenterPlayListCustomizationMode.NoData;
      using (var switcher = new Ralvidor.EEG9.Controls.PresenterMediaSwitcherControl())
        switcher.Setup(Ralvidor.CommonData.BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER, pars, true, true);
      Assert.Equal(Ralvidor.CommonData.PresenterPlayListCustomizationMode.NoData, pars.AudioPlayList.Mode);
    }

    // The job: an address typed out of range into the device address dialog (the hardware page's
    // manual device) is refused by OK, its warning shown (the dialog closed with OK on the address).
    [Fact]
    public void AnAddressOutOfRangeKeepsTheAddressDialogWithItsWarning()
    {
      using (var dlg = new AddressDlg())
      {
        dlg.Setup(new Ralvidor.Parameters.NetworkParameters { LastManualLANDeviceAddress = "192.168.1.1" }, AddressDialogOptions.IPSettingsEnabled, null);
        dlg.Show();
        OnPage(dlg, "textBoxAddress").Text = "192.168.001.300";
        dlg.GetType().GetMethod("OKButton_Click", All).Invoke(dlg, new object[] { null, EventArgs.Empty });
        Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
        Assert.True(OnPage(dlg, "labelIPWarning").Visible);
      }
    }

    // The job behind the background tasks (the configuration's copy at the start, the update check): a
    // task that fails hands its failure to EndTask's caller (it was lost, the caller went on as if done).
    [Fact]
    public void ABackgroundTasksFailureReachesItsCaller()
    {
      var launcher = new BackgroundTaskLauncherEx();
      launcher.SetTask(() => { throw new IOException("disk full"); });
      launcher.BeginTask();
      Assert.Equal("disk full", Assert.Throws<IOException>(() => launcher.EndTask()).Message);
    }

    // A fault mended: the progress window of a task that can't be cancelled, closed by the user
    // (refused), still closes when its task ends (it was reported closed, took no more commands and
    // stayed open for ever).
    [Fact]
    public void AProgressWindowClosesAtItsTasksEndAfterARefusedClose()
    {
      var release = new System.Threading.ManualResetEvent(false);
      var launcher = new BackgroundTaskLauncherEx();
      launcher.SetTask(() => release.WaitOne());
      int ticks = 0;
      ProgressFormEx shown = null;
      var timer = new Timer { Interval = 200 };
      timer.Tick += delegate
      {
        shown = shown ?? Application.OpenForms.OfType<ProgressFormEx>().FirstOrDefault(f => f.Visible);
        if (shown != null && ++ticks == 1)
        {
          shown.Close();
          release.Set();
        }
        else if (ticks == 50)
          ((IProgressAffordable)shown).HideProgress();
      };
      timer.Start();
      try { launcher.BeginTask(ProgressOptions.VisualProgressEnabled); }
      finally { timer.Dispose(); }
      launcher.EndTask();
      Assert.InRange(ticks, 1, 49);
    }
  }
}
