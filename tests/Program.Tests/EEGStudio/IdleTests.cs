using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: with a document open, the start's splash hides once the start is quiet and closes
    // 5 s later, in the message loop the program runs on its invisible main form; the loop rests
    // in between (it polled without pause while a timer was due and could not fire).
    [Fact]
    public void TheSplashClosesItselfInTheProgramsLoopWhichRestsMeanwhile()
    {
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      FieldInfo splashField = program.GetField("SplashScreenDlg", Any);
      Call(program, "ShowSplashScreen");
      var splash = (Form)splashField.GetValue(null);
      Call(program, "UpdateSplashScreenMessage", null, "start", 50);
      var main = (Form)Activator.CreateInstance(Studio.GetType("Ralvidor.EEG9.InstanceCoordinator.MainInvisibleForm"));
      int idle = 0;
      bool closed = false;
      EventHandler count = delegate { idle++; };
      splash.FormClosed += delegate { closed = true; main.Close(); };
      using (new System.Threading.Timer(_ => main.BeginInvoke((Action)main.Close), null, 30000, -1))
      {
        Application.Idle += count;
        try { Application.Run(main); }
        finally
        {
          Application.Idle -= count;
          splashField.SetValue(null, null);
          splash.Dispose();
          main.Dispose();
        }
      }
      Assert.True(closed);
      Assert.InRange(idle, 0, 2000);
    }
  }
}
