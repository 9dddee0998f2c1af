/*
 * Loads the exercise DLL and uses it only through IBFBExercise. The test checks its name list and
 * its version, then links it to a shown form. After linking, it sends scene, resize, parameter and
 * reset commands, pumping window messages in between. Each call returns 0 when accepted and -1
 * when refused: a Size given as a string, a Link naming Racing, and a command on an instance that
 * was never linked are all refused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GameContracts;
using Xunit;

namespace Program.Tests.BFBExercisePack
{
  public class ExerciseLoadingTests
  {
    // Loads the exercise DLL from its file and makes its IBFBExercise, as EEGStudio's
    // GameExercisePresenter.LoadExercise does through InstanceFactory.
    static IBFBExercise Load()
    {
      string file = Path.Combine(Path.GetDirectoryName(typeof(ExerciseLoadingTests).Assembly.Location), "BFBExercisePack.dll");
      // Single throws unless exactly one type in the DLL implements IBFBExercise.
      Type type = Assembly.LoadFrom(file).GetTypes().Single(t => typeof(IBFBExercise).IsAssignableFrom(t));
      return (IBFBExercise)Activator.CreateInstance(type);
    }

    static void Pump(int ms)
    {
      // Runs ms/10 rounds, so 300 gives 30. Each round handles pending window messages and then
      // sleeps 10 ms, so the form's messages are processed while the test waits.
      for (int i = 0; i < ms / 10; i++)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    [Fact]
    public void PresenterLoadsLinksAndDrivesTheBalloon()
    {
      IBFBExercise exercise = Load();
      Assert.Equal(new[] { "Balloon" }, exercise.Enumerate());
      Assert.Equal(2, exercise.ExecuteCommand("GETVERSION", null));
      var reports = new List<string>();
      using (var form = new Form { ClientSize = new Size(320, 240) })
      {
        form.Show();
        Assert.Equal(0, exercise.Link(form.Handle, (cmd, obj) => reports.Add(cmd + " " + obj), null, "game.xml", ExerciseFlags.TestModeEnabled));
        Assert.Equal(0, exercise.ExecuteCommand("SETSCENE", "CALIBRATE"));
        Assert.Equal(0, exercise.ExecuteCommand("RESIZE", form.ClientSize));
        exercise.SetParameters(12f, 10f);
        Assert.Equal(0, exercise.ExecuteCommand("SETSCENE", "START"));
        Pump(300);
        Assert.Equal(0, exercise.ExecuteCommand("RESET", null));
        Pump(100);
        // No report reached the callback during the scenes and the reset.
        Assert.Empty(reports);
        Assert.Equal(-1, exercise.ExecuteCommand("RESIZE", "not a size"));
        // Racing is not among the names Enumerate returned, and this Link gives -1.
        Assert.Equal(-1, exercise.Link(form.Handle, null, "Racing", null, 0));
        Assert.Equal(0, exercise.Link(IntPtr.Zero, null, null, null, 0));
      }
    }

    [Fact]
    public void CommandsBeforeLinkAreIgnored()
    {
      Assert.Equal(-1, Load().ExecuteCommand("SETSCENE", "START"));
    }
  }
}
