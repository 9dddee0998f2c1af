/*
 * Writes a short recording with a 10 Hz sine on C3 and a zero C4, opens it in the studio's
 * document form, lays a selection over it, and checks that the spectrum panel measures a 10 Hz
 * peak. The constructor writes the file into a per-test temporary folder, points the per-user data
 * there, initializes Config, installs a form manager and opens the document. Dispose closes it,
 * disposes the open forms, runs pending messages and deletes the folder. Get and Call reach
 * non-public members by reflection throughout.
 */
using System;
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
  /// The spectrum panel (P_SPECTRUM) of a document opened in 021's own form, driven in this process
  /// as DocumentJobsTests drives the form.
  /// </summary>
  [Collection("EEGStudio")]
  public class SpectrumPanelTests : IDisposable
  {
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Ticks is 4 × 250 = 1000 samples, 4 seconds, so the selection's 125 to 875 covers 0.5 s to
    /// 3.5 s.
    /// </summary>
    const int Rate = 250, Ticks = 4 * Rate;
    static readonly Assembly Studio = typeof(Config).Assembly;
    readonly string dir = Path.Combine(Path.GetTempPath(), "eegspectrum-" + Guid.NewGuid().ToString("N"));
    readonly object form;

    /// <summary>
    /// Walks from the runtime type up through each base type, trying a property before a field at
    /// each level, so a private member declared on a base class is still found.
    /// </summary>
    static object Get(object target, string name)
    {
      for (Type type = target.GetType(); type != null; type = type.BaseType)
      {
        PropertyInfo property = type.GetProperty(name, Any);
        if (property != null)
          return property.GetValue(target);
        FieldInfo field = type.GetField(name, Any);
        if (field != null)
          return field.GetValue(target);
      }
      throw new MissingMemberException(target.ToString(), name);
    }

    /// <summary>
    /// Matches by name and parameter count only, taking the first such method listed, so argument
    /// types decide nothing between overloads.
    /// </summary>
    static object Call(object target, string name, params object[] args)
    {
      return target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);
    }

    // A recording of C3, a 10 Hz sine of 50 uV, and a flat C4 (0.1 uV a sample), shown as C3-C4.
    static void MakeSineDocument(string file)
    {
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var session = doc.GetSession(doc.AddDefaultSession());
      var source = new DataSource(MatrixDataType.shorts, Rate) { Lines = 2 };
      session.Input.AddDataSource(source);
      var view = new ViewComposite();
      foreach (UID uid in new[] { UID.C3, UID.C4 })
      {
        session.Input.Channels.Add(new InputCompositeChannel(uid) { DataSourceID = source.ID, DataIndex = session.Input.Channels.Count, UnitsPerSample = 0.1f, Registered = 1, RefMode = ReferentOperationMode.Differential });
      }
      view.Channels.Add(new ViewCompositeChannel(UID.C3, UID.C4, null));
      session.View = view;
      doc.SaveDocument();
      doc.ReconcileBinaries(session, 0);
      // Two short lines per tick make 4 bytes a tick; C3 fills bytes t*4 and t*4+1, and C4's two
      // bytes stay zero.
      var bytes = new byte[Ticks * 2 * 2];
      for (int t = 0; t < Ticks; t++)
        BitConverter.GetBytes((short)(500 * Math.Sin(2 * Math.PI * 10 * t / Rate))).CopyTo(bytes, t * 4);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      // The counts are set after the binary is written so the saved source covers all 1000 ticks.
      source.TotalExpandedSampleCount = source.TotalCollapsedSampleCount = Ticks;
      session.Input.State = ProcessingSecureState.Fixed;
      doc.SaveDocument();
      doc.CloseDocument();
    }

    public SpectrumPanelTests()
    {
      Directory.CreateDirectory(dir);
      string file = Path.Combine(dir, "sine.garlara");
      MakeSineDocument(file);
      // Sends Config's per-user data into the test's folder, so each test starts from new
      // settings; Dispose clears the variable again.
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
      Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
      Config.Data.PlotPar.AcceleratedRendererEnabled = false;
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      // The manager is built around an invisible main form and stored as Program.FormManager
      // before the initial form is created through it.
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
      foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
        open.Dispose();
      Call(form, "DestroyManagers");
      ((Form)form).Dispose();
      // What the closing windows posted runs now, not in the message loop of a later test.
      Application.DoEvents();
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
      // An IOException while deleting is ignored, so a file still held open does not fail the
      // test.
      try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    static void Drag(PlotView view, int from, int to)
    {
      foreach (var step in new[] { Tuple.Create("OnMouseDown", from), Tuple.Create("OnMouseMove", (from + to) / 2), Tuple.Create("OnMouseMove", to), Tuple.Create("OnMouseUp", to) })
        typeof(PlotView).GetMethod(step.Item1, Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, step.Item2, 1, 0) });
    }

    // The job: with the P_SPECTRUM panel shown and C3-C4 the active lead, a selection laid over the
    // trace is measured: the spectrum the panel's plot is bound to peaks at 10 Hz.
    [Fact]
    public void TheSpectrumOfTheSelectionPeaksAtTheSineFrequency()
    {
      object window = Call(form, "GetActiveDocumentWindow", true);
      var view = (PlotView)Get(window, "mview");
      var session = (Session)Call(window, "GetBoundSession");
      // Index 0 makes C3-C4, the view's only channel, the active lead whose spectrum the panel
      // shows.
      session.Parameters.ActiveLeadPositionIndex = 0;
      Call(form, "SwitchContentState", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "SpectrumInfoPanel"));
      Application.DoEvents();
      // The selection, 0.5 s to 3.5 s, as a drag along the view's top lays it; the view then tells
      // the form that its markers moved.
      var selection = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(Rate / 2, 7 * Rate / 2) };
      selection.Tail.CollapsedOffsetStart = Rate / 2;
      selection.Tail.CollapsedOffsetStop = 7 * Rate / 2;
      selection.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
      session.AddOccurrenceToDepository(selection);
      session.RecalculateOffsets();
      // With MarkersObsolete, the view tells the info panels that the markers changed; the message
      // pump then lets the panel recompute.
      view.FireUpdateInfoPanels(InfoPanelType.MarkersObsolete);
      Application.DoEvents();

      // Single throws unless exactly one dock content has the type name SpectrumForm.
      object panel = ((System.Collections.IEnumerable)Get(Get(form, "DockManager"), "Contents")).Cast<object>().Single(c => c.GetType().Name == "SpectrumForm");
      object spectrum = Get(panel, "BoundProcLink");
      Assert.NotNull(spectrum);
      Func<double, double> band = f => (double)Call(spectrum, "GetRangeValue", 0, f - 1, f + 1, Ralvidor.Parameters.RangeProcessingMode.Max);
      double peak = band(10);
      // Each test frequency's ±1 Hz band, for example 2–4 Hz for 3, must stay below a quarter of
      // the 9–11 Hz maximum.
      Assert.All(new double[] { 3, 6, 14, 20, 30 }, f => Assert.True(band(f) < peak / 4, f + " Hz: " + band(f) + " against " + peak));
    }
  }
}
