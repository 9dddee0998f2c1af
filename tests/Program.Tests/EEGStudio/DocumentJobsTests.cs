using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// The jobs of a document opened in 021's own form, driven in this process as the program's
  /// start joins them: the config, the form manager, a form with the document in its EEG window.
  /// The studio's classes are internal: they are reached by name.
  /// </summary>
  [Collection("EEGStudio")]
  public partial class DocumentJobsTests : IDisposable
  {
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly Studio = typeof(Config).Assembly;
    readonly string dir = Path.Combine(Path.GetTempPath(), "eegjobs-" + Guid.NewGuid().ToString("N"));
    readonly string file;
    readonly object form;

    /// <summary>A member of an object (or, for a type, a static one), called or read by name.</summary>
    static object Call(object target, string name, params object[] args)
    {
      Type type = target as Type ?? target.GetType();
      object self = target is Type ? null : target;
      for (; type != null; type = type.BaseType)
      {
        MethodInfo method = type.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length >= args.Length);
        if (method != null)
          return method.Invoke(self, args.Concat(method.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray());
        PropertyInfo property = type.GetProperty(name, Any);
        if (property != null)
          return property.GetValue(self);
        FieldInfo field = type.GetField(name, Any);
        if (field != null)
          return field.GetValue(self);
      }
      throw new MissingMemberException(target.ToString(), name);
    }

    public DocumentJobsTests()
    {
      // Mono's WindowsFormsSynchronizationContext sends through one control, made on the thread that
      // first installed it; xunit may run this test on another thread, whose loop must take those sends
      // (the program's threads waited there for ever).
      FieldInfo sender = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", Any);
      if (sender != null && ((Control)sender.GetValue(null))?.InvokeRequired != false)
      {
        var control = new Control();
        control.CreateControl();
        sender.SetValue(null, control);
      }
      Directory.CreateDirectory(dir);
      file = Path.Combine(dir, "rec.garlara");
      GARLARADocument doc;
      Converters.EdfRoundTripTests.MakeDocument(file, out doc);
      doc.CloseDocument();
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
      Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
      // Without accelerated renderers here the settings take GDI+ at once (no failure to tell).
      Config.Data.PlotPar.AcceleratedRendererEnabled = false;
      // A new examination's file goes to the settings' data folder, by default the machine's (the
      // source configuration's, under /usr/share here): the test's own, so that no test makes the
      // machine's folder, whose presence the next tests' configs then copy from.
      Config.Data.PathPar.CustomDataPath = dir;
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      object manager = Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.DocumentFormManager"), Any, null,
        new object[] { new Ralvidor.EEG9.InstanceCoordinator.MainInvisibleForm() }, null);
      program.GetProperty("FormManager", Any).SetValue(null, manager);
      form = Call(manager, "CreateInitialForm");
      Assert.True((bool)Call(form, "OpenDocument", file, null, false));
      Application.DoEvents();
    }

    public void Dispose()
    {
      Call(form, "CloseGARLARADocument");
      // The form and the popups (menus, editors) it left open go, as the program's end takes them
      // (its docked panels go with its managers).
      foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && !(f is WeifenLuo.WinFormsUI.Docking.DockContent)).ToList())
        open.Dispose();
      // What its closing runs at the program's end (a Dispose alone raises no FormClosed): the
      // managers' threads (the media manager's frame queue and time controller) end.
      Call(form, "DestroyManagers");
      ((Form)form).Dispose();
      // What the closing windows posted runs now, not in the message loop of a later test; and Mono
      // takes the disposed windows off the display there (left, they'd hold the focus against a later studio).
      Application.DoEvents();
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
      try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    object Window { get { return Call(form, "GetActiveDocumentWindow", true); } }

    static GARLARADocument Reopen(string file)
    {
      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(file, false));
      return doc;
    }

    /// <summary>A comment label placed from the view's menu (a right click on its trace), its text typed in its editor with Return.</summary>
    void PlaceLabel(PlotView view, string text)
    {
      var at = new Point(20, view.Height / 3);
      Cursor.Position = view.PointToScreen(at);
      Call(form, "OnExternalContextMenu", view, new ExternalContextEventArgs(ExternalContextMode.General, -1, 0, 0, at.X, at.Y));
      ((Elegant.Ui.Button)Call(Call(form, "ContextMan"), "buttonCreateCommentLabel")).PerformClick();
      Control editor = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>()).SelectMany(c => c.Controls.Cast<Control>())
        .Single(c => c.GetType().Name == "LabelTextEditor");
      var box = (TextBox)Call(editor, "textBox");
      box.Text = text;
      Call(editor, "TextBox_KeyDown", box, new KeyEventArgs(Keys.Enter));
    }

    // The job: a right click on the trace opens the view's menu; its comment label is placed at
    // that point, its text typed in the editor that opens; closing the document keeps it in the file.
    [Fact]
    public void ALabelPlacedOnTheTraceIsSavedWithTheDocument()
    {
      PlaceLabel((PlotView)Call(Window, "mview"), "note");
      Call(form, "CloseGARLARADocument");

      GARLARADocument doc = Reopen(file);
      GraphicOccurrence label = doc.GetSession(0).Depository.Occurrences.OfType<GraphicOccurrence>().Single(o => o.Text == "note");
      Assert.InRange(label.ExpandedOffset, 0, Converters.EdfRoundTripTests.Ticks / 3);
      doc.CloseDocument();
    }


    // The job: a montage made on the options' Montages page is in the Home page's montage gallery after OK
    // (the form filled the gallery as a document opened, and refreshed the marks' galleries only).
    [Fact]
    public void AMontageMadeInTheOptionsIsInTheMontageGalleryAfterOk()
    {
      MainWindowJobsTests.WhileShown("ApplicationOptionsDlg", dlg =>
      {
        object page = ((System.Collections.IEnumerable)Call(dlg, "Pages")).Cast<object>().Single(p => p.GetType().Name == "MontagesOptionsPage");
        ((Elegant.Ui.Button)Call(Call(page, "li"), "ButtonAdd")).PerformClick();
        ((Control)Call(page, "textBoxMontageName")).Text = "Mine";
        dlg.DialogResult = DialogResult.OK;
      }, () => Controller["LIBRARIES"].Execute());
      Assert.Contains("Mine", ((System.Collections.IEnumerable)Call(form, "MontageGallerySource")).Cast<Ralvidor.CommonData.GallerySupport.GalleryValue<ViewComposite>>().Select(m => m.Value.Parameters.Name));
    }

    // The job: a montage of the library, called by its key, shows the document's view in its
    // derivations (here C4 against C3); the document keeps it as it closes.
    [Fact]
    public void AMontageCalledByItsKeyShowsTheViewInItsDerivationsAndIsSaved()
    {
      var montage = new ViewComposite();
      montage.Channels.Add(new ViewCompositeChannel(UID.C4, UID.C3, null));
      montage.Parameters.Name = "C4-C3";
      montage.Parameters.ShortCut = new ShortCutStruct((int)Keys.F7, false, true, false);
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      Call(Call(program, "MontageList"), "Add", montage);
      object command = Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.ShortCutCommand"), Any, null,
        new object[] { Enum.Parse(Studio.GetType("Ralvidor.EEG9.CommandID"), "SelectMontage"), montage.Parameters.ShortCut }, null);
      Call(Call(program, "KeyManager"), "DispatchShortCutCommand", command, form);

      var session = (Session)Call(Window, "GetBoundSession");
      ViewCompositeChannel shown = session.View.Channels.Cast<ViewCompositeChannel>().Single();
      Assert.Equal(UID.C4, shown.UID);
      Assert.Equal(UID.C3, shown.REF_UID);
      Call(form, "CloseGARLARADocument");

      GARLARADocument doc = Reopen(file);
      Assert.Equal(UID.C3, doc.GetSession(0).View.Channels.Cast<ViewCompositeChannel>().Single().REF_UID);
      doc.CloseDocument();
    }
  }
}
