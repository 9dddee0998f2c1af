using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Nostrum.XDynamicModule;
using Xunit;

namespace Program.Tests.Plugins
{
  // A folder holding the stand-in program under the name a plug-in starts, the registry values
  // pointing at it (restored on dispose), and the host side the plug-in reports to. Tests that
  // write Mono's registry under Software\Ralvidor share the collection "Registry", so they run one
  // at a time.
  public sealed class PluginRun : IModuleExchange, IDisposable
  {
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "plugin-" + Guid.NewGuid().ToString("N"));
    readonly List<Action> restore = new List<Action>();
    readonly List<Tuple<Guid, string, object[]>> messages = new List<Tuple<Guid, string, object[]>>();

    public PluginRun(string program)
    {
      Directory.CreateDirectory(Dir);
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramStandIn.exe"), Path.Combine(Dir, program));
    }

    // Sets a value (null: removes it) until the run is disposed; each key is closed so Mono writes it out.
    public void SetValue(RegistryKey root, string path, string name, object value)
    {
      using (RegistryKey key = root.CreateSubKey(path))
      {
        object old = key.GetValue(name);
        restore.Add(() =>
        {
          // Other test runs on this machine (Mono keeps one registry) may have deleted the key.
          try
          {
            using (RegistryKey k = root.CreateSubKey(path))
            {
              if (old == null) k.DeleteValue(name, false); else k.SetValue(name, old);
            }
          }
          catch (DirectoryNotFoundException) { }
        });
        if (value == null) key.DeleteValue(name, false); else key.SetValue(name, value);
      }
    }

    // The arguments of the program's first start, one an element.
    public string[] WaitForStart(string program)
    {
      string record = Path.Combine(Dir, Path.ChangeExtension(program, ".commandline"));
      for (int i = 0; i < 300 && !(File.Exists(record) && File.ReadAllText(record).Contains(Environment.NewLine + Environment.NewLine)); i++)
        Thread.Sleep(100);
      string text = File.ReadAllText(record);
      return text.Substring(0, text.IndexOf(Environment.NewLine + Environment.NewLine)).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
    }

    public Tuple<Guid, string, object[]>[] WaitForMessage(string command)
    {
      for (int i = 0; i < 300; i++)
      {
        lock (messages)
          if (messages.Any(m => m.Item2 == command))
            return messages.ToArray();
        Thread.Sleep(100);
      }
      throw new TimeoutException(command);
    }

    // Mono's named-pipe listener holds a Close that comes right after its Open for the minute of
    // its close timeout; the EEGStudio plug-in opens one in Plug and closes it in Shutdown.
    public static void Shutdown(IDynamicModule module)
    {
      Thread.Sleep(500);
      module.Shutdown();
    }

    public static PatData Patient()
    {
      return new PatData
      {
        PatientData = new PatientData { ID = "P-17", FullName = "Иванов Иван", DOB = new DateTime(1990, 3, 5), Gender = "М", Address = "Тверь", Phone = "555", JobTitle = "Инженер", Document = "Паспорт 12", Age = "35" },
        ExaminationData = new ExaminationData { ID = "E-1", TimeStart = new DateTime(2025, 1, 2, 13, 14, 15), Height = "180", Weight = "75", SessionId = "S0001" },
        AdditionalData = new AdditionalData { SentBy = "Поликлиника", DiseaseHistoryID = "H-9", Diagnosis = "Норма", Doctor = "Петров" },
      };
    }

    // Guid lists are read at once, as the host does, since the plug-in clears them afterwards.
    void IModuleExchange.ProcessMessage(Guid context, string command, object[] param)
    {
      if (param != null)
        param = param.Select(p => p is IEnumerable<Guid> ? ((IEnumerable<Guid>)p).ToList() : p).ToArray();
      lock (messages)
        messages.Add(Tuple.Create(context, command, param));
    }

    // Data and files are kept as messages named after them, with the bytes as the parameter.
    void IModuleExchange.TransferData(Guid context, string contentType, Stream dataStream)
    {
      ((IModuleExchange)this).ProcessMessage(context, contentType, new object[] { new BinaryReader(dataStream).ReadBytes(1 << 20) });
    }

    void IModuleExchange.TransferFile(Guid context, string fileName, Stream dataStream, long initialSize)
    {
      ((IModuleExchange)this).ProcessMessage(context, fileName, new object[] { new BinaryReader(dataStream).ReadBytes((int)initialSize) });
    }

    void IModuleExchange.WriteLog(string msg) { }

    public void Dispose()
    {
      restore.Reverse();
      restore.ForEach(a => a());
      try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
  }
}
