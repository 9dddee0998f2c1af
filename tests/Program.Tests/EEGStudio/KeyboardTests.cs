using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>The keys of a document opened in EEG Studio's document form, in this process.</summary>
  [Collection("EEGStudio")]
  public class KeyboardTests
  {
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    // The job: with the document form active again after another window had the focus (a dialog
    // closed), keypad * and keypad + step the document's speed and gain, as the shortcut table says.
    [Fact]
    public void ShortcutKeysReachTheActiveDocumentAfterTheFormIsActivatedAgain()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegkeys-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
      Form owner = new Form();
      Form form = null;
      try
      {
        string file = Path.Combine(home, "rec.garlara");
        Directory.CreateDirectory(home);
        GARLARADocument doc;
        Converters.EdfRoundTripTests.MakeDocument(file, out doc);
        doc.CloseDocument();
        Assert.True(Config.Initialize(false, false), Config.InitException?.ToString());
        Config.Data.PlotPar.AcceleratedRendererEnabled = false;

        // The program's key manager with its shortcut table, its form manager, and its first form
        // opening the file as the command line does.
        Assembly studio = typeof(Config).Assembly;
        Type program = studio.GetType("Ralvidor.EEG9.Program");
        object keys = program.GetField("KeyManager", Any).GetValue(null);
        keys.GetType().GetMethod("Initialize").Invoke(keys, null);
        object manager = Activator.CreateInstance(studio.GetType("Ralvidor.EEG9.DocumentFormManager"), owner);
        program.GetProperty("FormManager", Any).SetValue(null, manager);
        form = (Form)manager.GetType().GetMethod("CreateInitialForm").Invoke(manager, null);
        Assert.True((bool)form.GetType().GetMethod("OpenDocument").Invoke(form, new object[] { file, null, false }));
        Session session = ((GARLARADocument)form.GetType().GetProperty("DocumentFile").GetValue(form)).GetSession(0);
        Pump();

        // A dialog of the form takes the focus and closes; the form is activated again.
        using (Form dialog = new Form { Owner = form, ShowInTaskbar = false })
        {
          Button close = new Button();
          dialog.Controls.Add(close);
          dialog.Show();
          Pump();
          close.Focus();
          Pump();
          dialog.Close();
        }
        Post(form, 0x0006, (IntPtr)1, IntPtr.Zero);
        Pump();

        // Each key goes, as the message loop hands it on, to the control that has the focus.
        Assert.Equal(SpeedCode.x10, session.Parameters.SpeedCode);
        PressKey(form, Keys.Multiply);
        Assert.Equal(SpeedCode.x8, session.Parameters.SpeedCode);
        double gain = session.View.GroupManager.GetMasterGroup().Gain.GainCodeToGainFactor();
        PressKey(form, Keys.Add);
        Assert.True(session.View.GroupManager.GetMasterGroup().Gain.GainCodeToGainFactor() < gain);
      }
      finally
      {
        if (form != null) form.Close();
        owner.Dispose();
        Application.DoEvents();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }

    static void PressKey(Form form, Keys key)
    {
      Control focused = FocusedIn(form);
      Assert.NotNull(focused);
      Post(focused, 0x0100, (IntPtr)(int)key, (IntPtr)1);
      Post(focused, 0x0101, (IntPtr)(int)key, unchecked((IntPtr)(int)0xC0000001));
      Pump();
    }

    static Control FocusedIn(Control c)
    {
      if (c.Focused)
        return c;
      foreach (Control child in c.Controls)
      {
        Control focused = FocusedIn(child);
        if (focused != null)
          return focused;
      }
      return null;
    }

    // Posts a window message through Mono's own driver, as the X server's events come in.
    internal static void Post(Control target, int msg, IntPtr wParam, IntPtr lParam)
    {
      Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
      Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
      xplat.GetMethod("PostMessage", Any, null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null)
        .Invoke(null, new object[] { target.Handle, Enum.ToObject(msgType, msg), wParam, lParam });
    }

    internal static void Pump()
    {
      for (int i = 0; i < 5; i++)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(20);
      }
    }
  }
}
