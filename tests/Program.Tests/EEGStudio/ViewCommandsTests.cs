using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>The view commands of a document opened in EEG Studio's document form, in this process.</summary>
  [Collection("EEGStudio")]
  public class ViewCommandsTests
  {
    // The job: the gain and speed commands (ribbon, navigator, keys and wheel all execute them)
    // step the opened document's view: the gain a step finer or coarser, the screen a step shorter
    // or longer.
    [Fact]
    public void GainAndSpeedCommandsStepTheOpenedDocumentsView()
    {
      string home = Path.Combine(Path.GetTempPath(), "eegview-" + Guid.NewGuid().ToString("N"));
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

        // The program's form manager, and its first form opening the file as the command line does.
        Assembly studio = typeof(Config).Assembly;
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        object manager = Activator.CreateInstance(studio.GetType("Ralvidor.EEG9.DocumentFormManager"), owner);
        studio.GetType("Ralvidor.EEG9.Program").GetProperty("FormManager", Any).SetValue(null, manager);
        form = (Form)manager.GetType().GetMethod("CreateInitialForm").Invoke(manager, null);
        Assert.True((bool)form.GetType().GetMethod("OpenDocument").Invoke(form, new object[] { file, null, false }));
        Application.DoEvents();
        var controller = (CommandManager)form.GetType().GetField("controller").GetValue(form);
        Session session = ((GARLARADocument)form.GetType().GetProperty("DocumentFile").GetValue(form)).GetSession(0);
        Func<double> gain = () => session.View.GroupManager.GetMasterGroup().Gain.GainCodeToGainFactor();

        double before = gain();
        controller["GAININC"].Execute();
        Assert.True(gain() < before);
        controller["GAINDEC"].Execute();
        controller["GAINDEC"].Execute();
        Assert.True(gain() > before);

        Assert.Equal(SpeedCode.x10, session.Parameters.SpeedCode);
        controller["SPEEDINC"].Execute();
        Assert.Equal(SpeedCode.x8, session.Parameters.SpeedCode);
        controller["SPEEDDEC"].Execute();
        controller["SPEEDDEC"].Execute();
        Assert.Equal(SpeedCode.x16, session.Parameters.SpeedCode);
      }
      finally
      {
        if (form != null) form.Close();
        owner.Dispose();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
      }
    }
  }
}
