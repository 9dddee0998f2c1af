using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ralvidor;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: PRINT shows the print dialog over the opened document's intervals, and its Print
    // button prints the one picked (here the whole record) on the printer the dialog picks (the
    // default); PRINTSCR then prints the screen there. Each is a PostScript job of its pages.
    [Fact]
    public void PrintCommandsPrintThePickedIntervalAndTheScreen()
    {
      using (var printer = new HeldPrinter())
      {
        var controller = (CommandManager)Call(form, "controller");
        Config.Data.PrintPar.IntervalPrefs = new IntervalPreferences { PrefferedIntervalSelection = IntervalSelectionMode.WholeRecord };
        string messages = Answering(delegate
        {
          controller["PRINT"].Execute();
          // A screen shorter than the 3 s record.
          for (int i = 0; i < 4; i++)
            controller["SPEEDINC"].Execute();
          controller["PRINTSCR"].Execute();
        });
        Assert.True(messages == null, messages);
        Assert.Equal("EEG", Config.Data.PrintPar.PrinterName);
        List<string> jobs = printer.Jobs();
        Assert.Equal(2, jobs.Count);
        Assert.All(jobs, job => Assert.StartsWith("%!PS", job));
        Assert.All(jobs, job => Assert.Contains("%%Pages: 1\n", job));
      }
    }

    // The job: COPYSCR puts the picture of the EEG window's screen on the clipboard (which Mono's
    // clipboard keeps, but hands to no one); COPYTOCONT writes it into the document's conclusion.
    [Fact]
    public void CopyCommandsPublishTheScreensPicture()
    {
      var controller = (CommandManager)Call(form, "controller");
      string messages = Answering(delegate
      {
        controller["COPYSCR"].Execute();
        // The conclusion then opens in the application the shell gives it, which Mono does not
        // find for a document: that step fails here.
        Record.Exception(() => controller["COPYTOCONT"].Execute());
      });
      Assert.True(messages == null, messages);
      // The clipboard still answers, the picture it holds left whole.
      Assert.NotNull(Clipboard.GetDataObject());
      Assert.Contains(@"\pict", File.ReadAllText((string)Call(form, "GenerateConclusionFileName")));
    }

    // The job: COPYDOC writes the opened document's record into a new document the user names in
    // the save dialog; the copy opens with the record.
    [Fact]
    public void CopyDocumentWritesTheRecordIntoANewDocument()
    {
      string copy = Path.Combine(dir, "copy.garlara");
      string messages = Answering(delegate { ((CommandManager)Call(form, "controller"))["COPYDOC"].Execute(); }, copy);
      Assert.True(messages == null, messages);

      GARLARADocument doc = Reopen(copy);
      Session session = doc.GetSession(0);
      Assert.Equal(Converters.EdfRoundTripTests.Ticks, session.Input.GetDataSource(session.Input.GetChannel(UID.C3).DataSourceID).TotalExpandedSampleCount);
      doc.CloseDocument();
    }

    /// <summary>
    /// Runs the commands as a user answers: the print dialog with its Print button, the publishing
    /// options with OK, a save dialog with SaveAs; a message box is closed, its text returned (null
    /// without one).
    /// </summary>
    static string Answering(Action run, string SaveAs = null)
    {
      var answered = new List<Form>();
      string messages = null;
      EventHandler answer = delegate
      {
        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !answered.Contains(f)).ToList())
        {
          answered.Add(open);
          if (open is PrintDlgEx)
            ((Elegant.Ui.Button)Call(open, "buttonPrint")).PerformClick();
          else if (open.GetType().Name == "PublishParamdDlgEx")
            ((Elegant.Ui.Button)Call(open, "buttonOK")).PerformClick();
          else if (open.GetType().Name == "DialogForm" && Call(open, "owner") is SaveFileDialog)
          {
            ((ComboBox)Call(Call(open, "owner"), "fileNameComboBox")).Text = SaveAs;
            ((Button)Call(Call(open, "owner"), "openSaveButton")).PerformClick();
          }
          else if (open is MBox)
          {
            messages += ((Control)Call(open, "labelMainText")).Text + " " + ((Control)Call(open, "labelDetailsText")).Text + "\n";
            open.Close();
          }
        }
      };
      Application.Idle += answer;
      try
      {
        run();
      }
      finally
      {
        Application.Idle -= answer;
      }
      return messages;
    }

    /// <summary>
    /// A CUPS scheduler of the test's own, on its own socket, whose one printer (the default)
    /// is stopped, so the jobs it takes stay in its spool.
    /// </summary>
    sealed class HeldPrinter : IDisposable
    {
      // One folder a process: the CUPS library keeps the server a thread asked first.
      readonly string root = Path.Combine(Path.GetTempPath(), "eegprint-" + Process.GetCurrentProcess().Id);
      readonly Process cupsd;

      public HeldPrinter()
      {
        Directory.CreateDirectory(Path.Combine(root, "spool"));
        string socket = Path.Combine(root, "cups.sock");
        File.WriteAllText(Path.Combine(root, "cupsd.conf"), "Listen " + socket + "\n<Policy default>\n<Limit All>\nOrder allow,deny\nAllow all\n</Limit>\n</Policy>\n");
        File.WriteAllText(Path.Combine(root, "cups-files.conf"), string.Format("ServerRoot {0}\nRequestRoot {0}/spool\nCacheDir {0}\nStateDir {0}\nTempDir {0}\nErrorLog {0}/error_log\nAccessLog {0}/access_log\nPageLog {0}/page_log\n", root));
        File.WriteAllText(Path.Combine(root, "printers.conf"), "<DefaultPrinter EEG>\nDeviceURI file:///dev/null\nState Stopped\nAccepting Yes\n</DefaultPrinter>\n");
        cupsd = Process.Start(new ProcessStartInfo("/usr/sbin/cupsd", "-f -c " + root + "/cupsd.conf -s " + root + "/cups-files.conf") { UseShellExecute = false });
        for (int i = 0; i < 200 && !File.Exists(socket); i++)
          Thread.Sleep(100);
        Environment.SetEnvironmentVariable("CUPS_SERVER", socket);
      }

      /// <summary>The documents of the jobs taken, in order.</summary>
      public List<string> Jobs()
      {
        return Directory.GetFiles(Path.Combine(root, "spool"), "d*").OrderBy(f => f).Select(File.ReadAllText).ToList();
      }

      public void Dispose()
      {
        cupsd.Kill();
        cupsd.WaitForExit();
        cupsd.Dispose();
        try { Directory.Delete(root, true); } catch (IOException) { }
      }
    }
  }
}
