using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Ralvidor.EEG9;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// EEGStudio.exe started as a user starts it: under Mono on the tests' X display, its settings in
  /// a folder of its own (no update check: its Update.xml turns it off), its windows found by their
  /// captions and closed as a window manager closes them.
  /// </summary>
  [Collection("EEGStudio")]
  public class StartTests
  {
    static readonly string Exe = typeof(Config).Assembly.Location;

    /// <summary>The main window's caption: the product name, which without an AssemblyProduct is the innermost namespace of Main.</summary>
    internal static readonly string MainCaption = typeof(Config).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false).Cast<AssemblyProductAttribute>().Select(a => a.Product).FirstOrDefault()
      ?? typeof(Config).Namespace.Split('.').Last();

    internal sealed class Studio : IDisposable
    {
      public readonly string Home = Path.Combine(Path.GetTempPath(), "eegstudio-" + Guid.NewGuid().ToString("N"));
      public readonly Process Process;
      public readonly List<string> Output = new List<string>();

      public Studio(params string[] args)
      {
        Directory.CreateDirectory(Parameters);
        File.WriteAllText(Path.Combine(Parameters, "Update.xml"), "<UpdateConfig><UpdateEnabled>false</UpdateEnabled></UpdateConfig>");
        var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args))
          { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(Exe) };
        psi.EnvironmentVariables["HOME"] = Home;
        psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Home, "data");
        psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, "config");
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process = new Process { StartInfo = psi };
        Process.OutputDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
        Process.ErrorDataReceived += (s, e) => { lock (Output) Output.Add(e.Data); };
        Process.Start();
        Process.BeginOutputReadLine();
        Process.BeginErrorReadLine();
      }

      /// <summary>The program's per-user parameters folder (PathParameters' active configuration).</summary>
      public string Parameters { get { return Path.Combine(Home, "data", "Ralvidor", "EEG Studio", "Parameters"); } }

      public string Said { get { lock (Output) return string.Join("\n", Output); } }

      public void Dispose()
      {
        if (!Process.HasExited) Process.Kill();
        try { Directory.Delete(Home, true); } catch (IOException) { }
      }
    }

    /// <summary>The top-level windows of the tests' X display by caption, and their closing.</summary>
    internal static class Windows
    {
      const string X11 = "libX11.so.6";
      [DllImport(X11)] static extern IntPtr XOpenDisplay(string name);
      [DllImport(X11)] static extern int XCloseDisplay(IntPtr display);
      [DllImport(X11)] static extern IntPtr XDefaultRootWindow(IntPtr display);
      [DllImport(X11)] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out uint count);
      [DllImport(X11)] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
      [DllImport(X11)] static extern int XFree(IntPtr data);
      [DllImport(X11)] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
      [DllImport(X11)] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref ClientMessage e);
      [DllImport(X11)] static extern int XFlush(IntPtr display);

      [StructLayout(LayoutKind.Sequential, Size = 192)]
      struct ClientMessage
      {
        public int type;
        public IntPtr serial;
        public int send_event;
        public IntPtr display;
        public IntPtr window;
        public IntPtr message_type;
        public int format;
        public IntPtr l0, l1, l2, l3, l4;
      }

      [DllImport(X11)] static extern int XGetGeometry(IntPtr display, IntPtr window, out IntPtr root, out int x, out int y, out uint width, out uint height, out uint border, out uint depth);

      /// <summary>Where the window stands on the screen once it shows (empty when it does not).</summary>
      public static System.Drawing.Rectangle Bounds(string caption, Process process, int seconds = 60)
      {
        IntPtr display = XOpenDisplay(null);
        try
        {
          for (int i = 0; i < seconds * 10 && !process.HasExited; i++, System.Threading.Thread.Sleep(100))
          {
            IntPtr found = Find(display, caption), root;
            int x, y;
            uint width, height, border, depth;
            if (found != IntPtr.Zero && XGetGeometry(display, found, out root, out x, out y, out width, out height, out border, out depth) != 0)
              return new System.Drawing.Rectangle(x, y, (int)width, (int)height);
          }
          return System.Drawing.Rectangle.Empty;
        }
        finally { XCloseDisplay(display); }
      }

      static IntPtr Find(IntPtr display, string caption)
      {
        IntPtr root, parent, children;
        uint count;
        XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
        try
        {
          for (int i = 0; i < count; i++)
          {
            IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size), name;
            if (XFetchName(display, window, out name) == 0 || name == IntPtr.Zero) continue;
            string text = Marshal.PtrToStringAnsi(name);
            XFree(name);
            // A caption ending in '*' names the start of the caption.
            if (text == caption || (caption.EndsWith("*") && text.StartsWith(caption.TrimEnd('*')))) return window;
          }
          return IntPtr.Zero;
        }
        finally { if (children != IntPtr.Zero) XFree(children); }
      }

      /// <summary>
      /// Waits for the window and asks it to close (WM_DELETE_WINDOW) until it is gone, as a user
      /// clicks again on a window that a closing dialog still holds disabled; false when it does not
      /// show or stays.
      /// </summary>
      public static bool Close(string caption, Process process, int seconds = 60)
      {
        IntPtr display = XOpenDisplay(null);
        try
        {
          bool asked = false;
          for (int i = 0, seen = 0; i < seconds * 10 && !process.HasExited; i++)
          {
            IntPtr found = Find(display, caption);
            if (found == IntPtr.Zero && asked) return true;
            // Asked half a second after it shows, and again every two seconds while it stays.
            if (found != IntPtr.Zero && seen++ % 20 == 5)
            {
              var e = new ClientMessage { type = 33, window = found, format = 32, message_type = XInternAtom(display, "WM_PROTOCOLS", false), l0 = XInternAtom(display, "WM_DELETE_WINDOW", false) };
              XSendEvent(display, found, false, IntPtr.Zero, ref e);
              XFlush(display);
              asked = true;
            }
            System.Threading.Thread.Sleep(100);
          }
          return asked && process.HasExited;
        }
        finally { XCloseDisplay(display); }
      }
    }

    // The job: the start goes from Main through the config, the system check and the licence check
    // to the main window (the first-run wizard before it); closing that window ends the program
    // and saves the config.
    [Fact]
    public void ShowsTheMainWindowAndClosingItSavesTheConfigAndEnds()
    {
      using (var studio = new Studio())
      {
        Assert.True(Windows.Close("FirstRunWizard_Title", studio.Process), studio.Said);
        Assert.True(Windows.Close(MainCaption, studio.Process), studio.Said);
        Assert.True(studio.Process.WaitForExit(60000), studio.Said);
        Assert.Equal(0, studio.Process.ExitCode);
        Assert.Contains("<Config", File.ReadAllText(Path.Combine(studio.Parameters, "Config.xml")));
      }
    }

    // A document window as the command line asks for it: the failure of the settings' accelerated
    // renderer, GDI's device contexts, which Mono's host lacks, is told first (the plot falls back
    // to GDI+), then the first-run wizard; closing the window ends the program.
    internal static void ShowsTheDocumentWindowAndEnds(string argument, string caption)
    {
      using (var studio = new Studio(argument))
      {
        Assert.True(Windows.Close("DocumentForm_Caption", studio.Process), studio.Said);
        Assert.True(Windows.Close("FirstRunWizard_Title", studio.Process), studio.Said);
        Assert.True(Windows.Close(MainCaption + " - " + caption, studio.Process), studio.Said);
        Assert.True(studio.Process.WaitForExit(60000), studio.Said);
        Assert.Equal(0, studio.Process.ExitCode);
      }
    }

    // The job: a document file named on the command line opens in its own window (the caption
    // names it); a foreign recording (EDF+) is first imported through the import manager into a
    // new document, which opens the same way.
    [Fact]
    public void OpensTheDocumentOfTheCommandLineInItsWindow()
    {
      string dir = Path.Combine(Path.GetTempPath(), "eegdoc-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      Ralvidor.ObsaNor.GARLARADocument doc;
      var session = Converters.EdfRoundTripTests.MakeDocument(Path.Combine(dir, "rec.garlara"), out doc);
      Converters.EdfRoundTripTests.Export(new Ralvidor.Converters.ExportDataProcessorEDFPlus(Path.Combine(dir, "rec.edf"), session, new Ralvidor.CommonData.ExportTypeParametersEDF { RawDataModeEnabled = true }, doc), session);
      doc.CloseDocument();
      try
      {
        ShowsTheDocumentWindowAndEnds("\"" + Path.Combine(dir, "rec.garlara") + "\"", "rec.garlara");
        ShowsTheDocumentWindowAndEnds("\"" + Path.Combine(dir, "rec.edf") + "\"", "*");
      }
      finally { Directory.Delete(dir, true); }
    }

    // The job: a missing file named on the command line is told in its box (the import's error),
    // which stands on the screen though no document form is shown yet; closed, the main window
    // shows without a document.
    [Fact]
    public void AMissingFileOfTheCommandLineIsToldOnTheScreen()
    {
      using (var studio = new Studio("\"" + Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid().ToString("N") + ".edf") + "\""))
      {
        System.Drawing.Rectangle box = Windows.Bounds("DocumentForm_Caption", studio.Process);
        Assert.True(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Contains(box), box + " " + studio.Said);
        Assert.True(Windows.Close("DocumentForm_Caption", studio.Process), studio.Said);
        Assert.True(Windows.Close("FirstRunWizard_Title", studio.Process), studio.Said);
        Assert.True(Windows.Close(MainCaption, studio.Process), studio.Said);
        Assert.True(studio.Process.WaitForExit(60000), studio.Said);
      }
    }

    // -newe starts a new examination through the document form's own creation path, which first
    // asks for the patient: closed, that leaves the main window without a document.
    [Fact]
    public void NewExaminationAsksForThePatient()
    {
      using (var studio = new Studio("-newe"))
      {
        Assert.True(Windows.Close("NewCaseInformationDlg_Caption", studio.Process), studio.Said);
        Assert.True(Windows.Close("FirstRunWizard_Title", studio.Process), studio.Said);
        Assert.True(Windows.Close(MainCaption, studio.Process), studio.Said);
        Assert.True(studio.Process.WaitForExit(60000), studio.Said);
        Assert.Equal(0, studio.Process.ExitCode);
      }
    }

    // -init writes the config (its backup copies, the start's first step) and ends, with no window.
    [Fact]
    public void InitWritesTheConfigAndEnds()
    {
      using (var studio = new Studio("-init"))
      {
        Assert.True(studio.Process.WaitForExit(60000), studio.Said);
        Assert.Equal(0, studio.Process.ExitCode);
        int module = Convert.ToInt32(typeof(Config).Assembly.GetType("Ralvidor.EEG9.Program").GetField("Module_Type").GetValue(null));
        Assert.True(File.Exists(Path.Combine(studio.Parameters, "Config.bak", "Config.bak" + module)), studio.Said);
      }
    }

    // The command line as Main's handler parses it: the first pass, before the config loads, takes
    // -init and leaves -pat= and -exam= for the later pass, which takes them (the path in its case).
    [Fact]
    public void TheCommandLineTakesEachSwitchInItsPass()
    {
      Type program = typeof(Config).Assembly.GetType("Ralvidor.EEG9.Program");
      const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
      MethodInfo process = program.GetMethod("ProcessCommandLineParameters", Static);
      Type mode = program.GetNestedType("CommandLineProcessMode", BindingFlags.NonPublic);
      Func<object> options = () => program.GetProperty("DefaultOptions", Static).GetValue(null);
      // Main's first step: the program's logger.
      FieldInfo logger = program.GetField("logger", Static);
      logger.SetValue(null, logger.FieldType.Assembly.GetType("NLog.LogManager").GetMethod("GetLogger", new[] { typeof(string) }).Invoke(null, new object[] { program.FullName }));
      var exam = Guid.NewGuid();
      string line = "-init -pat=/tmp/Patient.xml -exam=" + exam;

      process.Invoke(null, new[] { line, Enum.Parse(mode, "Init"), (object)false });
      Assert.True((bool)program.GetField("InitConfigOnly", Static).GetValue(null));
      Assert.Null(options().GetType().GetProperty("PatientDataFileName").GetValue(options()));
      Assert.Equal(Guid.Empty, options().GetType().GetProperty("ExternalGUID").GetValue(options()));

      process.Invoke(null, new[] { line, Enum.Parse(mode, "Secondary"), (object)false });
      Assert.Equal("/tmp/Patient.xml", options().GetType().GetProperty("PatientDataFileName").GetValue(options()));
      Assert.Equal(exam, options().GetType().GetProperty("ExternalGUID").GetValue(options()));
    }

    // The start's check of the input's impedance scale, in a new settings folder and again at the
    // next start (a restart, its Input.xml as the first left it): the impedance takes the library's
    // threshold scale, the one its control offers, not the general-use scale made at the first start.
    [Fact]
    public void TheImpedanceKeepsTheThresholdScaleAfterARestart()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegscale-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      try
      {
        // The libraries, the config, then the libraries rescanned and checked, as each start takes them.
        Type program = typeof(Config).Assembly.GetType("Ralvidor.EEG9.Program");
        for (int start = 0; start < 2; start++)
        {
          program.GetMethod("InitLibraries", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
          Assert.True(Config.Initialize(false, true), Config.InitException?.ToString());
          program.GetMethod("RescanAllLibraries").Invoke(null, null);
        }
        object scales = program.GetField("GradientScaleList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        var scale = (Ralvidor.CommonData.GradientScale)scales.GetType().GetMethod("GetLibraryItem_ByFileName").Invoke(scales, new object[] { Config.Data.InputDefPar.ImpedanceScaleCompactFileName, false });
        Assert.Equal("thresholdex", scale?.Parameters.ServiceID);
      }
      finally
      {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }

    // The start's licence check with no key (no activation code, no dongle), as Main's handler runs
    // it after Config.Initialize: the key scan finds none, the protector settles without a scan,
    // and every restricted feature stays locked.
    [Fact]
    public void TheLicenceCheckFindsNoKeyAndKeepsTheRestrictedFeaturesLocked()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegstudio-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      try
      {
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        Assembly studio = typeof(Config).Assembly;
        Type protector = studio.GetType("Ralvidor.EEG9.Protection.Protector");
        Assert.False((bool)protector.GetMethod("CheckPresentedKeys").Invoke(null, null));
        object instance = protector.GetProperty("Instance").GetValue(null);
        protector.GetMethod("UpdateProtectedFeaturesSkip").Invoke(instance, null);
        Assert.Equal("Success", protector.GetProperty("State").GetValue(instance).ToString());
        PropertyInfo feature = protector.GetProperty("Item");
        foreach (object f in Enum.GetValues(studio.GetType("Ralvidor.EEG9.Protection.RestrictedFeatures")))
        {
          object restricted = feature.GetValue(instance, new[] { f });
          Assert.False((bool)restricted.GetType().GetProperty("IsEnabled").GetValue(restricted), f.ToString());
        }
      }
      finally
      {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }
  }
}
