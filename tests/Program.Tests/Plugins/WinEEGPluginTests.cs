/*
 * Tests the WinEEG plug-in in two ways: launching WINEEG.exe from a temporary PluginRun folder,
 * and reading patient data out of a hand-built WinEEG file header through GetPatData. The launch
 * tests point EegEvokedPath at the folder and set DataBase Fields to null. They then check
 * PatData.dat, the host messages and the error raised by a failed start. The header test builds
 * its file byte by byte in its own temporary folder and deletes it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using Nostrum.XDynamicModule;
using Plugin.WinEEG.Win;
using Xunit;

namespace Program.Tests.Plugins
{
  [Collection("Registry")]
  public class WinEEGPluginTests
  {
    // The job: a new examination writes PatData.dat beside WINEEG.exe (HKCU Software\Ralvidor\Path
    // EegEvokedPath) and starts it with -new; the host hears the start, the open and the close.
    [Fact]
    public void NewExaminationWritesPatDataAndStartsWinEegWithNew()
    {
      using (var run = new PluginRun("WINEEG.exe"))
      {
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "EegEvokedPath", run.Dir);
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\DataBase", "Fields", null);
        IDynamicModule module = new WinEEGModule();
        Assert.True(module.Plug(run));
        Assert.True((bool)module.DoVerb(VerboseCommand.CreateModuleInstance, ExecuteCommand.InitModuleInstance));
        Guid exam = Guid.NewGuid();

        module.Execute(ExecuteCommand.InitModuleInstance, exam, @"C:\Records\exam1.eeg", new object[] { PluginRun.Patient() });

        Assert.Equal(new[] { "-new" }, run.WaitForStart("WINEEG.exe"));
        string[] lines = File.ReadAllLines(Path.Combine(run.Dir, "PatData.dat"), Encoding.GetEncoding(1251));
        Assert.Equal(28, lines.Length);
        Assert.Equal(new[] { @"C:\Records\exam1.eeg", "Иванов Иван", "05.03.1990", "М", "P-17", "Тверь", "555", "Инженер", "Паспорт 12", "Поликлиника", "H-9" }, lines.Take(11));
        // Here the date comes before the time, and indices 18 and 19 are blank before the name at
        // 20. Height, weight and the 1 sit at 21 to 23.
        Assert.Equal(new[] { "02.01.2025", "13:14:15", "35", "Норма", "", "", "Петров", "180", "75", "1" }, lines.Skip(14).Take(10));
        var messages = run.WaitForMessage("FileClosed");
        Assert.Equal(new[] { "ProcessStarted", "FileOpened", "FileClosed" }, messages.Where(m => m.Item1 == exam).Select(m => m.Item2));
        // ThrowsAny accepts ArgumentException or any subclass of it when the object array holds
        // something other than the patient data.
        Assert.ThrowsAny<ArgumentException>(() => module.Execute(ExecuteCommand.InitModuleInstance, exam, "a.eeg", new object[] { "not PatData" }));
      }
    }

    // A WinEEG that does not start is told by its name, its cause kept, and leaves no instance running.
    [Fact]
    public void AFailedStartIsToldAndLeavesNoInstance()
    {
      using (var run = new PluginRun("WINEEG.exe"))
      {
        File.WriteAllText(Path.Combine(run.Dir, "WINEEG.exe"), "not a program");
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "EegEvokedPath", run.Dir);
        run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\DataBase", "Fields", null);
        IDynamicModule module = new WinEEGModule();
        Assert.True(module.Plug(run));

        // Opening an examination with an unrunnable WINEEG.exe must give this fixed message and
        // keep the underlying cause as InnerException.
        var error = Assert.Throws<Exception>(() => module.Execute(ExecuteCommand.OpenExamination, Guid.NewGuid(), "exam1.eeg"));
        Assert.Equal("WINEEG Error!", error.Message);
        Assert.NotNull(error.InnerException);
        Assert.False((bool)module.DoVerb(VerboseCommand.IsAnyAppInstanceValid));
      }
    }

    /// <summary>
    /// Returns the text in the given encoding, zero-padded to a fixed width as the header stores
    /// its fields. For example, "Фон" in 1251 is 3 bytes followed by 49 zeros. Text longer than
    /// length makes CopyTo throw.
    /// </summary>
    static byte[] Field(Encoding encoding, string text, int length)
    {
      var bytes = new byte[length];
      encoding.GetBytes(text).CopyTo(bytes, 0);
      return bytes;
    }

    // The job: the host reads a WinEEG file's header through the plug-in. The signature picks the
    // file type, bit 0x100 of the word at 62 the code page, and the offset at 20 the text block.
    [Fact]
    public void ReadsTheWinEegHeader()
    {
      string dir = Path.Combine(Path.GetTempPath(), "wineeg-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      try
      {
        Encoding cp1251 = Encoding.GetEncoding(1251);
        // The file is 132 bytes of fixed words, then 72 zero bytes, then eleven fixed-width text
        // fields totalling 310 bytes, which makes 514 bytes altogether.
        var header = new MemoryStream();
        var start = new byte[132];
        BitConverter.GetBytes((short)772).CopyTo(start, 0);
        BitConverter.GetBytes(200).CopyTo(start, 20);
        // With this bit set, the Cyrillic fields written below in code page 1251 are expected to
        // come back as the same text.
        BitConverter.GetBytes((short)0x100).CopyTo(start, 62);
        header.Write(start, 0, start.Length);
        header.Write(new byte[72], 0, 72);
        foreach (var f in new[] { Tuple.Create("x", 12), Tuple.Create("Фон", 52), Tuple.Create("02.01.25", 12), Tuple.Create("13:14", 10),
          Tuple.Create("Иванов Иван", 52), Tuple.Create("05.03.90", 12), Tuple.Create("М", 2), Tuple.Create("Тверь", 52),
          Tuple.Create("P-17", 32), Tuple.Create("Норма", 52), Tuple.Create("H-9", 22) })
          header.Write(Field(cp1251, f.Item1, f.Item2), 0, f.Item2);
        string file = Path.Combine(dir, "exam1.eeg");
        File.WriteAllBytes(file, header.ToArray());
        File.WriteAllText(Path.Combine(dir, "exam1.doc"), "");

        var info = (XElement)new WinEEGModule().DoVerb(VerboseCommand.GetPatData, file);

        // Finds the Field element by its ID. Single fails if the ID is missing or repeated.
        Func<string, XElement> field = id => info.Elements("Field").Single(e => (string)e.Attribute("ID") == id);
        Assert.Equal("Иванов Иван", (string)field("Name").Attribute("Value"));
        Assert.Equal("Ф.И.О", (string)field("Name").Attribute("Name"));
        Assert.Equal(new[] { "Фон", "02.01.25", "13:14", "05.03.90", "М", "Тверь", "P-17", "Норма", "H-9" },
          new[] { "ExamName", "ExamDate", "ExamTime", "DOB", "Gender", "Address", "Code", "Diagnose", "DeceaseHistory" }.Select(id => (string)field(id).Attribute("Value")));
        Assert.Equal(Path.Combine(dir, "exam1.doc"), (string)field("ConclusionFile").Attribute("Value"));

        // 300 zero bytes carry no signature, so the same call must refuse the file with this
        // message.
        File.WriteAllBytes(file, new byte[300]);
        Assert.Equal("ExaminationImportWrongFileType", Assert.Throws<Exception>(() => new WinEEGModule().DoVerb(VerboseCommand.GetPatData, file)).Message);
      }
      finally
      {
        // Runs even when an assertion fails, removing the folder and both files.
        Directory.Delete(dir, true);
      }
    }
  }
}
