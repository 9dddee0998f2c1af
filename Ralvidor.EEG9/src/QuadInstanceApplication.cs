/*
 * Coordinates the EegStudio module roles (entire, process, input, viewer), which run as separate
 * processes. It describes each role, decides which role receives each command-line argument, and
 * either hands the arguments to an instance that is already running or starts one.
 * InitApplicationModuleDescriptions must run first, because it fills ModuleDesc and ModuleArgs and
 * resolves module paths from the registry. AllocateCommandLineParameters then sets LaunchRequired
 * and CommandLine for each module, and Launch calls LaunchSingleModule for the other modules
 * before its own. Running instances are detected through named semaphores, and requests between
 * instances arrive in ReceiveMessageFromOtherModule.
 */
using Elegant.Ui;
using Microsoft.Win32;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.EEG9.InstanceCoordinator;
using Ralvidor.Win32API;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;


namespace Ralvidor.EEG9
{

  public static partial class QuadInstanceApplication
  {
    #region PRIVATE
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// When true, Launch builds its per-module summary even if the logger's debug level is off. The
    /// summary is still written only when LoggerDebugEnabled is set.
    /// </summary>
    public static bool ShowDebugMessages = false;


    /// <summary>
    /// The setter clamps the value into 0..ModuleDesc.Count-1: with four modules, 7 becomes 3 and
    /// -1 becomes 0. ModuleDesc must therefore be filled before this is assigned.
    /// </summary>
    private static int OwnModuleIndex
    {
      get 
      {
        return OwnIndex;
      }
      set
      {
        if (value < 0) value = 0;
        if (value > ModuleDesc.Count - 1) value = ModuleDesc.Count - 1;
        OwnIndex = value;
      }
    }
    /// <summary>
    /// Each entry pairs an argument prefix with the module types that may receive it, in list
    /// order. The "file" entry is used for every argument that does not start with "-".
    /// </summary>
    private static void InitCommandLineArguments() 
    {
      ModuleArgs = new List<ApplicationModuleArgument>();
      // argument is a struct reused for every entry. Each Add stores a copy of its current fields,
      // and every entry gets its own new Priorities array.
      ApplicationModuleArgument argument;

      argument.ArgumentName = "file";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-new";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Input };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-mdbs";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Process };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-exam";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Process };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-mid";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Process };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-gen";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-sim";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Input };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-man";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-pat";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-browse";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-init";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-test";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-start";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Input };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-startrec";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Input };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-plugin";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Input };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-session";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);

      argument.ArgumentName = "-snew";
      argument.Priorities = new int[] { (int)ApplicationModuleType.Entire, (int)ApplicationModuleType.Process, (int)ApplicationModuleType.Input, (int)ApplicationModuleType.Viewer };
      ModuleArgs.Add(argument);


    }


    /// <summary>
    /// Builds the four descriptions in ApplicationModuleType order, because later code casts list
    /// positions to that enum. It then resolves Path for each enabled module: the running module
    /// uses Application.StartupPath, and the others use the value stored under
    /// SOFTWARE\Ralvidor\Path in HKLM.
    /// </summary>
    public static void InitApplicationModuleDescriptions(ApplicationModuleType HardcodedModuleType)
    {
      InitCommandLineArguments();
      ModuleDesc = new List<ApplicationModuleDescription>();
      ApplicationModuleDescription descr;


      // The entire-application module is enabled only when the program itself runs as Entire.
      descr = new ApplicationModuleDescription("EEG_STUDIO_ENTIRE");
      // Если запушен один процес (отдельный) - то аплот и раб лучше не запускать...
        descr.Enabled = Program.Module_Type == ApplicationModuleType.Entire;
      
      descr.ExecutableName = "EegStudio";
      descr.RegistryKey = "EegStudioEntirePath";
      ModuleDesc.Add(descr);

      descr = new ApplicationModuleDescription("EEG_STUDIO_PROC");
      descr.Enabled = Program.Module_Type == ApplicationModuleType.Input || Program.Module_Type == ApplicationModuleType.Process;
      descr.Enabled = true;
      descr.ExecutableName = "EegStudio";
      descr.RegistryKey = "EegStudioProcPath";
      ModuleDesc.Add(descr);
      

      descr = new ApplicationModuleDescription("EEG_STUDIO_INPUT");
      descr.Enabled = Program.Module_Type == ApplicationModuleType.Input || Program.Module_Type == ApplicationModuleType.Process;
      descr.Enabled = true;
      descr.ExecutableName = "EegStudio";
      descr.RegistryKey = "EegStudioInputPath";
      ModuleDesc.Add(descr);

      descr = new ApplicationModuleDescription("EEG_STUDIO_VIEW");
      descr.Enabled = true; 
      descr.ExecutableName = "EegStudio";
      descr.RegistryKey = "EegStudioViewPath";
      ModuleDesc.Add(descr);




      // The caller passes its own role, and the OwnModuleIndex setter clamps it into the list
      // range.
      OwnModuleIndex = (int)HardcodedModuleType;

      // Открываем в HKLM - HKEY_LOCAL_MACHINE
      RegistryKey key = Registry.LocalMachine;

      bool WriteNewData = false;

      if (WriteNewData)
      {
        RegistryKey softwareKey = key.OpenSubKey("Software", true);


        RegistryKey ralvidor = key.OpenSubKey(@"Software\Ralvidor", true);
        if (ralvidor == null)
        {
          ralvidor = softwareKey.CreateSubKey("Ralvidor");
          if (ralvidor != null) ralvidor.Close();
        }


        RegistryKey kpath = key.OpenSubKey(@"Software\Ralvidor\Path", true);
        if (kpath == null)
        {
          ralvidor = key.OpenSubKey(@"Software\Ralvidor", true);
          if (ralvidor != null)
          {
            kpath = ralvidor.CreateSubKey("Path");
            if (kpath != null) kpath.Close();
            ralvidor.Close();
          }
        }

        if (kpath != null) kpath.Close();
      }




            // Every module is reset first. A disabled module keeps Path null and is therefore
            // never Available. HostedExecutableName becomes, for example, "EegStudio.vshost".
            for (int i = 0; i < ModuleDesc.Count; i++)
      {
        ModuleDesc[i].LaunchRequired = false;
        ModuleDesc[i].CommandLine = "";
        ModuleDesc[i].HostedExecutableName = ModuleDesc[i].ExecutableName + ".vshost";
        ModuleDesc[i].Path = null;

        if (ModuleDesc[i].Enabled)
        {
          // The key is opened writable only when WriteNewData is set; otherwise it is read-only.
          using (RegistryKey paths = key.OpenSubKey(@"SOFTWARE\Ralvidor\Path", WriteNewData))
          {
            if (paths != null)
            {
              object path = paths.GetValue(ModuleDesc[i].RegistryKey);
              string newPath = null;
              if (path != null) newPath = path.ToString();
              // The own module always takes its startup directory, whatever the registry holds for
              // it.
              if (i == OwnModuleIndex)
              {
                ModuleDesc[i].Path = Application.StartupPath;
                if (ModuleDesc[i].Path != newPath && WriteNewData)
                {
                  paths.SetValue(ModuleDesc[i].RegistryKey, ModuleDesc[i].Path);
                }
              }
              else
              {
                // Another module keeps the registry path only if its .exe is found there. A
                // missing value or a missing file leaves Path null, which makes the module
                // unavailable.
                ModuleDesc[i].Path = newPath;
                if (!ModuleDesc[i].ExecutableExists && !ModuleDesc[i].ExecutableExists)
                  ModuleDesc[i].Path = null;
                if (!string.IsNullOrEmpty(ModuleDesc[i].Path))
                {
                  if (ModuleDesc[i].Path != newPath && WriteNewData)
                  {
                    paths.SetValue(ModuleDesc[i].RegistryKey, ModuleDesc[i].Path);
                  }
                }
              }
            }
            else // paths == null
            {
              // Without the Path key only the own module gets a path, and every other module stays
              // unavailable.
              if (i == OwnModuleIndex) ModuleDesc[i].Path = Application.StartupPath;
            }
          }
        }
      }
    }




    /// <summary>
    /// Для заданной команды ищет модуль, в который она должна попасть.
    /// Если такого модуля не существует (не установлен или выключен), возвращается другой доступный модуль.
    /// Если и такого нет - возвращается переданный модуль по умолчанию - обычно, текущий
    /// </summary>
    /// <param name="Arg"></param>
    /// <param name="PrefferedModuleIndex"></param>
    /// <returns></returns>
    private static int GetModuleIndex(string Arg, int PrefferedModuleIndex)
    {
      // The first ModuleArgs entry whose name is a prefix of Arg wins. Because "-start" is listed
      // before "-startrec", "-startrec" resolves through the "-start" entry; both carry the same
      // priorities.
      for (int argIndex = 0; argIndex < ModuleArgs.Count; argIndex++)
      {
        if (Arg.StartsWith(ModuleArgs[argIndex].ArgumentName))
        {
          int l_Result = -1;
          if (ModuleArgs[argIndex].Priorities.Length > 0)
          {
            // If no listed module is available, the first priority is returned even though that
            // module cannot be launched.
            l_Result = ModuleArgs[argIndex].Priorities[0];
            
            // Each available listed module overwrites the result, so the preferred module wins as
            // soon as it is met; otherwise the last available one wins. For "-mdbs" (Input,
            // Process) with both available, preferring Entire gives Process, and preferring Input
            // returns Input at once.
            for (int instIndex = 0; instIndex < ModuleArgs[argIndex].Priorities.Length; instIndex ++ )
            { 
              int modIndex = ModuleArgs[argIndex].Priorities[instIndex];
              if (modIndex >= 0 && modIndex < ModuleArgs.Count &&
                ModuleDesc[modIndex].Available)
            { 
              l_Result = modIndex;
              if (l_Result == PrefferedModuleIndex)
                return PrefferedModuleIndex;
              }
            }
          }
          return l_Result;
        }
      }

      // An argument that matches no known prefix stays with the preferred module.
      return PrefferedModuleIndex;
    }


    /// <summary>
    /// Routes this process's own arguments, using its own module as the preference.
    /// </summary>
    public static bool AllocateCommandLineParameters()
    {
      logger.Trace("AllocateCommandLineParameters()");
      string[] Args = null;
      if (!string.IsNullOrEmpty(Environment.CommandLine))
        Args = Environment.GetCommandLineArgs();

      return AllocateCommandLineParameters(Args, OwnIndex);

    }

    /// <summary>
    /// Only a "-multi" argument sets this. When true, TryToOpen reports no running instance and
    /// LaunchSingleModule skips creating the semaphore.
    /// </summary>
    public static bool MultiInstanceAllowed
    {
      get
      {
        return multiInstanceAllowed;
      }
      private set
      {
        multiInstanceAllowed = value;
      }
    }
    /// <summary>
    /// Распределяет пришедший набор аргументов по модулям
    /// </summary>
    /// <param name="args">Аргументы которые пришли в примари инстанс</param>
    /// <returns></returns>
    public static bool AllocateCommandLineParameters(string[] args, int PrefferedModuleIndex)
    {
      // args[0] is always skipped as the executable path. "-force" and "-multi" are consumed as
      // flags, compared case-insensitively, and every other non-empty argument is routed. The
      // method always returns true.
      logger.Trace("AllocateCommandLineParameters(...)");
      StringBuilder str = new StringBuilder(@"Распределяем коммандную строку: ");
      foreach (string arg in args)
        str.AppendLine(arg);

      if (LoggerDebugEnabled)
        logger.Debug(str);

      // Force is collected over the whole list before any routing happens, so a "-force" anywhere
      // sends every argument to the own module.
      bool Force = false;

      List<string> bareCommandLine = new List<string>();

      if (args != null)
      {
        for (int i = 0; i < args.Length; i++)
        {
          if (!string.IsNullOrEmpty(args[i]))
          {
            string par = args[i];

            if (i != 0) // исполняемый файл всегда первый!! всегда первый, даже для секонд инстанс!!
            {
              string lowercase = par.ToLower();
              if (lowercase == "-force")
                Force = true;
              else if (lowercase == "-multi")
                MultiInstanceAllowed = true;
              else
                bareCommandLine.Add(args[i]);
            }
          }
        }
      }

      // All modules are cleared so that a previous allocation does not carry over. The CommandLine
      // set to null here is treated as empty by AddToCommandLine.
      foreach (ApplicationModuleDescription desc in ModuleDesc)
      {
        desc.LaunchRequired = false;
        desc.CommandLine = null;
      }

      if (bareCommandLine.Count > 0)
      {
        foreach (string arg in bareCommandLine)
        {
          // The lowercase copy is used only to choose the module; the argument is stored in its
          // original case.
          string cmd = arg.ToLower();
          string ModuleArgument = "";
          // Arguments without a dash, such as file paths, are routed as "file".
          if (cmd.StartsWith("-"))
            ModuleArgument = cmd; // полное имя 
          else
            ModuleArgument = "file";// ничего не заказывали, попадает в тот же вариант, что и явный заказ его получить

          int ModuleIndex = GetModuleIndex(ModuleArgument, PrefferedModuleIndex);
          if (ModuleIndex != -1) // модуль нашёлся, а то вдруг вернул -1
          {
            if (Force) // читаем параметры -force
              ModuleIndex = OwnModuleIndex;

            ModuleDesc[ModuleIndex].AddToCommandLine(arg);
            ModuleDesc[ModuleIndex].LaunchRequired = true;
          }
        }

      }
      else
      {
        // With no routable arguments, such as { exe, "" } from SwitchToProcessModule, only the
        // preferred module is marked for launch, and its command line ends up as just the quoted
        // "-force".
        int ModuleIndex = PrefferedModuleIndex;
        ModuleDesc[ModuleIndex].LaunchRequired = true;
      }

      // если задан ключ -force, значит не сработает проверка "уже открыт", поэтому придётся передать это жесткой коммандной строкой...
      foreach (ApplicationModuleDescription desc in ModuleDesc)
      {
        if (desc.LaunchRequired)
          desc.AddToCommandLine("-force");
      }
      return true;
    }




    /// <summary>
    /// Other modules are started first and the own module last. Each call passes false for
    /// SubstituteEnabled, so LaunchSingleModule always looks for a running instance first.
    /// </summary>
    public static void Launch(bool ModuleSubstituteEnabled)
    {
      logger.Trace("Launch(...)");
      if (ShowDebugMessages || logger.IsDebugEnabled)
      {
        StringBuilder str = new StringBuilder();
        str.AppendLine("Распределили командную строку по модулям.");
        str.AppendLine("");
        str.AppendLine("Исходная командная строка: " + Environment.CommandLine);
        str.AppendLine("");
        for (int i = 0; i < ModuleDesc.Count; i++)
        {
          string s = ModuleDesc[i].SemaphoreName + ": \"" + ModuleDesc[i].FullModuleFileName + "\"";
          // Status suffixes: LAUNCH for an available module marked for launch, none for an
          // available module that is not, NOT AVAILABLE for an enabled module without a usable
          // path, and DISABLED otherwise.
          if (ModuleDesc[i].Available)
          {
            if (ModuleDesc[i].LaunchRequired)
              s = s + " - LAUNCH";
          }
          else
          {
            if (ModuleDesc[i].Enabled)
              s = s + " - NOT AVAILABLE";
            else
              s = s + " - DISABLED";
          }
          s += Environment.NewLine;
          s = s + "Commanline: " + ModuleDesc[i].CommandLine;
          s += Environment.NewLine;
          str.AppendLine(s);
        }
        if (LoggerDebugEnabled)
          logger.Debug(str);
      }

      // стартуем нужные модули, кроме того модуля в котором мы находимся
      for (int i = 0; i < ModuleDesc.Count; i++)
      {
        if (i != OwnModuleIndex)
        {
          if (ModuleDesc[i].LaunchRequired)
          {
            // A module marked for launch but unavailable is skipped. Only disabled ones are
            // traced, so an enabled module that is missing on disk is skipped silently.
            if (ModuleDesc[i].Available)
              LaunchSingleModule((ApplicationModuleType)i, ModuleDesc[i].CommandLine, false);
            else
            {
              if (!ModuleDesc[i].Enabled)
                logger.Trace("Этот модуль - " + ((ApplicationModuleType)i).ToString() + " - запрешен");
            }
          }
        }
      }

      // стартуем себя, если это нужно..
      if (ModuleDesc[OwnModuleIndex].LaunchRequired)
      {
        if (ModuleDesc[OwnModuleIndex].Available)
          LaunchSingleModule((ApplicationModuleType)OwnModuleIndex, ModuleDesc[OwnModuleIndex].CommandLine, false);
        else
        {
          if (!ModuleDesc[OwnModuleIndex].Enabled)
            logger.Trace("Я, как модуль - " + Program.Module_Type.ToString() + " - запрешен");
        }
      }


    }



    /// <summary>
    /// Запускает одиночный модуль в том смысле, что если такой модуль уже запущен - мы передаём ему аргументы коммандной строки, если нет - запускаем модуль
    /// </summary>
    /// <param name="ModuleType"></param>
    public static void LaunchSingleModule(ApplicationModuleType ModuleType, string CommandLine, bool SubstituteEnabled)
    {
      logger.Trace("LaunchSingleModule(...)");

      // -1 means that no running instance was found.
      int OtherModuleIndex = -1;
      int ModuleIndex = (int)ModuleType;
      if (!SubstituteEnabled)
      { 
        
        // если можно помнажироваться - не надо запускать ничего кроме себя.
      if (ModuleDesc[ModuleIndex].Available)
      {
        // ищем запущенный
        string SemaphoreName = ModuleDesc[ModuleIndex].SemaphoreName;
        // In multi-instance mode TryToOpen returns false, so a running copy is never reused.
        bool SemaphoreOpened = TryToOpen(SemaphoreName);
        if (SemaphoreOpened)
        {
          logger.Debug("Обнаружен существующий экземпляр по семафору " + SemaphoreName);
          OtherModuleIndex = ModuleIndex;
        }
      }
      
      }
      if (OtherModuleIndex != -1)
      {
        int Res = 0;
        // First asks the running instance for its ExternalApplicationMode; Res receives the reply.
        bool MessageResult = SendMessageToOtherModule(ModuleActionCode.ExternalApplicationMode, OtherModuleIndex,
          string.Empty, ref Res);

        if (MessageResult)
        {

          ExternalApplicationMode OtherMode = (ExternalApplicationMode)Res;
          ExternalApplicationMode MyMode = ExternalApplicationMode.None;
          string[] Args = Win32.SplitCommandLineArgs(CommandLine);
          if ((Args != null) && (Args.Length > 0))
          {
            for (int i = 0; i < Args.Length; i++)
            {
              // Arguments are lowercased and trimmed before matching. A later "-man" or "-mdbs"
              // replaces the mode set by an earlier one.
              string s = Args[i].ToLower().Trim();
              if (s == "-mdbs")
                MyMode = ExternalApplicationMode.MDBsMode;
              if (s.StartsWith("-man"))
              {
                uint man = 0;
                // The text after "-man" is parsed as a number: "-man2" gives 2. Text that does not
                // parse gives 0. The value is applied only when Enum.IsDefined accepts it.
                string parValue = s.Substring(4, s.Length - 4);
                if (!string.IsNullOrEmpty(parValue))
                {
                  try
                  {
                    man = uint.Parse(parValue);
                  }
                  catch
                  {
                    man = 0;
                  }
                }
                if (Enum.IsDefined(typeof(ExternalApplicationMode), man))
                  MyMode = (ExternalApplicationMode)man;
              }


            }
          }

          // Sends the whole command line next. On the receiving side,
          // ReceiveMessageFromOtherModule takes the message text as the name of a file and reads
          // the parameters from it.
          MessageResult = SendMessageToOtherModule(ModuleActionCode.ProcessCommandLine, OtherModuleIndex,
           CommandLine, ref Res);

          if (MessageResult)
          {
            logger.Debug("Вернулись из посылки другому модулю, он вернул нам " + Res.ToString());
          }
          else
            logger.Debug("Проблемы с посылкой сообщения другому модулю");

          // Once the arguments are handed over, nothing is started here, whether or not the second
          // send succeeded.
          logger.Debug("Параметры запуска были переданы другому приложению EEGStudio, данный процесс закрывается...");
        }
      }
      else
      {
        if (ModuleIndex == OwnModuleIndex)
        {


          // прежде чем запускать имитанс, надо проверить, не содержит ли CommandLineParameter 
          // какой-нибудь грамотной команды для шаблонов Acquisition или Process...
          bool AnyCommandForOtherModule = false;
          bool CommandsFound = false;
          // Example: with ["a.garlara", "-force"] and the sibling opening a.garlara, nothing is
          // launched here. With ["a.garlara", "-exam"], the "-exam" stops the scan and this
          // instance starts.
          string[] CLArgs = Win32.SplitCommandLineArgs(CommandLine);

          // Only ".garlara" files that the sibling module confirms and activates count as handled
          // there. Any other argument, "-force" excepted, means this instance must start itself.
          for (int i = 0; i < CLArgs.Length; i++)
          {
            string item = CLArgs[i];
            if (item == "-force")
            {
              continue;
            }

            bool IsSecondaryInstanceArgument = false;

            string ext = Path.GetExtension(item);
            if (!string.IsNullOrEmpty(ext))
            {
              ext = ext.ToLower();
              if (ext == ".garlara")
              {
                CommandsFound = true;
                // The sibling is asked to find the file among its open documents and activate it;
                // only a ResultOK reply counts.
                bool CanActivateFile = ExecuteActionForOtherModule(item, ModuleActionCode.CheckAndActivateFile);
                if (CanActivateFile)
                  IsSecondaryInstanceArgument = true;
              }
            }

            if (!IsSecondaryInstanceArgument)
            {
              AnyCommandForOtherModule = true;
              break;
            }
          }



          // If every argument was an ".garlara" file opened by the sibling, nothing more is launched
          // here.
          if (!AnyCommandForOtherModule)
          {
            // Arguments containing no .garlara file at all, such as just "-force", fall through
            // and start this instance.
            if (CommandsFound)
              return;
          }

          

          bool createdNew = false;
          ApplicationModuleDescription ModuleDescription = ModuleDesc[OwnModuleIndex];
          Semaphore s = null;

          if (!MultiInstanceAllowed)
          {
            string SemaphoreName = ModuleDescription.SemaphoreName;
            // Creates the named semaphore with initial count 0 and maximum 1. While it exists,
            // TryToOpen in other processes sees a running instance, so they forward their
            // arguments here instead of starting anew.
            s = new Semaphore(0, 1, SemaphoreName, out createdNew);
            // If the name already exists, another process holds this role, and the
            // primary-instance event is not fired.
            if (!createdNew)
            {
              logger.Warn("Не удалось создать семафор, хотя если мы сюда попали - должны его создать !!!");
              return;
            }
            else
            {
              logger.Debug("Создан именованый семафор : " + SemaphoreName);
            }
          }
          else
            logger.Debug("Cемафор не создается так как запущено в режиме MultiInstance");

          logger.Debug("Создаем первичный экземпляр с параметрами: " + CommandLine);

          // The handler receives the command line and the semaphore name while the semaphore still
          // exists.
          if (EventPrimaryInstance != null)
            EventPrimaryInstance(null, new InitInstanceEventArgs(CommandLine, ModuleDescription.SemaphoreName));

          if (s != null)
          {
            logger.Trace("Освобождаем семафор...");
            s.Release();
          }
        }
        else
        {
          // For another module, its executable is started with that module's Path as working
          // directory and CommandLine as the arguments.
          string FullModuleFileName = ModuleDesc[ModuleIndex].FullModuleFileName;
          if (!string.IsNullOrEmpty(FullModuleFileName))
          {
            // If the file is missing, the name is cleared, and nothing is started beyond a debug
            // log entry.
            if (!File.Exists(FullModuleFileName))
              FullModuleFileName = null;
          }

          if (!string.IsNullOrEmpty(FullModuleFileName))
          {


            ProcessStartInfo info = new ProcessStartInfo(FullModuleFileName);
            info.WorkingDirectory = ModuleDesc[ModuleIndex].Path;
            info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            info.Arguments = CommandLine;

            logger.Debug("Существующий экземпляр " + ((ApplicationModuleType)ModuleIndex).ToString() + " найти не удалось" + Environment.NewLine
              + "Запускаем дополнительный процесс " + FullModuleFileName + Environment.NewLine
              + "CommandLine: " + info.Arguments);

            Process.Start(info);
          }
          else
          {
            logger.Debug("Module " + ModuleIndex.ToString() + " is not avaialble");
          }
        }

      }
    }


    /// <summary>
    /// Only Input and Process have a sibling: Input sends to Process and Process to Input. From
    /// Entire or Viewer nothing is sent, Res keeps its initial 0, and the result is whether 0
    /// equals ResultOK.
    /// </summary>
    public static bool ExecuteActionForOtherModule(string FileName, ModuleActionCode ActionCode)
    {
      logger.Trace("ExecuteActionForOtherModule(...)");

      ApplicationModuleType ModuleType = ApplicationModuleType.Entire;
      if (Program.Module_Type == ApplicationModuleType.Input)
        ModuleType = ApplicationModuleType.Process;
      else if (Program.Module_Type == ApplicationModuleType.Process)
        ModuleType = ApplicationModuleType.Input;


      int Res = 0;

      if (ModuleType == ApplicationModuleType.Input || ModuleType == ApplicationModuleType.Process)
      {
        bool MessageResult = SendMessageToOtherModule(ActionCode, (int)ModuleType,
      FileName, ref Res);

        logger.Debug("Послали другому модулю " + ActionCode.ToString() + ". Он ответил: " + Res.ToString());
      }
      return (Res == (int)ApplicationModuleResult.ResultOK);
    }



    /// <summary>
    /// вызывается от другового приложения, которое нас о чем-то спросило..
    /// </summary>
    /// <param name="TextMessage"></param>
    /// <param name="Code"></param>
    /// <param name="Result"></param>
    /// <returns></returns>
    static internal bool ReceiveMessageFromOtherModule(string TextMessage, ModuleActionCode Code, ref int Result)
    {
      logger.Trace("ReceiveMessageFromOtherModule");
      int SenderCode = (int)Code & (int)ModuleActionCode.SenderMask;

      logger.Debug("ReceiveMessageFromOtherModule: Sender [" + SenderCode.ToString() + "]   Message: " + TextMessage + " Code: " + Code.ToString());
      ModuleActionCode OperationCode = (Code & ModuleActionCode.CodeMask);
      switch (OperationCode)
      {
        case ModuleActionCode.ProcessCommandLine:
          logger.Trace("ReceiveMessageFromOtherModule: ProcessCommandLine");
          string s = string.Empty;
          // TextMessage is taken as the name of a file holding the parameters. The
          // secondary-instance event fires only if that file could be read.
          if (TryToGetCommandLineParams(TextMessage, out s))
          {
            FireSecondaryInstanceEvent(s);
            Result = (int)ApplicationModuleResult.ResultOK;
          }
          else
          {
            logger.Debug("Ошибка получения параметров коммандной строки...");
            Result = (int)ApplicationModuleResult.ResultError;
          }
          break;
        case ModuleActionCode.CheckAndActivateFile:
        case ModuleActionCode.CheckFile:
          logger.Trace("ReceiveMessageFromOtherModule: CheckAndActivateFile");
          // Looks up an open document form for the file named by TextMessage. CheckFile only
          // reports the result, while CheckAndActivateFile also calls RevealDocumentForm.
          DocumentForm DocForm = Program.FormManager.GetDocumentForm(DocumentFormReturnType.Document, DocumentFormReturnType.Null, TextMessage, null, true);
          if (DocForm != null)
          {
            Result = (int)ApplicationModuleResult.ResultOK;
            if ((Code & ModuleActionCode.CodeMask) == ModuleActionCode.CheckAndActivateFile)
              Program.FormManager.RevealDocumentForm(DocForm);
          }
          else
          {
            logger.Trace("Не удалось получить DocumentForm...");
            Result = (int)ApplicationModuleResult.ResultError;
          }
          break;
        case ModuleActionCode.UpdateRecents:
          logger.Trace("ReceiveMessageFromOtherModule: UpdateRecents");
          Program.RecentList.Rescan();
          Program.FormManager.UpdateRecents(false);
          break;
      }

      return true;
    }


    /// <summary>
    /// The file is deleted right after it is read, so its parameters can be taken only once. A
    /// missing file returns false with an empty command, and any exception is logged and treated
    /// the same way.
    /// </summary>
    private static bool TryToGetCommandLineParams(string file, out string command)
    {
      bool res = false;
      command = string.Empty;
      
      
      
      try
      {
          if (File.Exists(file))
          {
              command = File.ReadAllText(file);
              File.Delete(file);
              res = true;
              logger.Debug("Получили параметры командной строки из временного файла " + command);
          }
      }
      catch (Exception ex)
      {
          logger.Error(ex);
          res = false;
          command = string.Empty;
      }

      return res;
    }


    /// <summary>
    /// Opening with ReadPermissions only is enough to test whether the semaphore exists, and the
    /// handle is closed at once. Every exception, not only the not-found one, counts as no running
    /// instance.
    /// </summary>
    internal static bool TryToOpen(string sName)
    {
      if (MultiInstanceAllowed)
        return false;

      bool result = false;

      #region RECOVER
      try
      {
        Semaphore s = Semaphore.OpenExisting(sName, System.Security.AccessControl.SemaphoreRights.ReadPermissions);
        s.Close();
        result = true;
      }
      catch (WaitHandleCannotBeOpenedException )
      {
      }
      catch (Exception)
      {
      }
      #endregion RECOVER

      logger.Debug(string.Format("QuadInstanceApplication. TryToOpen Semaphore {0} Result {1}", sName, result));
      return result;
    }

    #endregion PRIVATE
    #region PUBLIC

    /// <summary>
    /// Backing value for OwnModuleIndex, an index into ModuleDesc.
    /// </summary>
    private static int OwnIndex = 0;
    /// <summary>
    /// List positions equal ApplicationModuleType values. The list stays null until
    /// InitApplicationModuleDescriptions runs.
    /// </summary>
    public static List<ApplicationModuleDescription> ModuleDesc = null;
    
    public static List<ApplicationModuleArgument> ModuleArgs = null;

    private static bool multiInstanceAllowed = false;

    #region 00 - EVENTS
    public static event InitInstanceEventHandler EventPrimaryInstance;
    public static event InitInstanceEventHandler EventSecondaryInstance;

    /// <summary>
    /// Secondary-instance notifications carry an empty semaphore name.
    /// </summary>
    public static void FireSecondaryInstanceEvent(string args)
    {
      if (EventSecondaryInstance != null)
        EventSecondaryInstance(null, new InitInstanceEventArgs(args, ""));
    }
    #endregion 00 - EVENTS

    #region 09 - OTHERS
    /// <summary>
    /// Gates the debug summaries in AllocateCommandLineParameters and Launch, independently of the
    /// logger's own level.
    /// </summary>
    private static bool LoggerDebugEnabled = false;

    /// <summary>
    /// Аплот хочет переключиться на рабочую станцию.
    /// 1. Посмотреть, есть ли текущий документ. Если есть - с этим документом не надо работать - сделать Close
    /// 2. Заменить ИОС-станцию на рабочую
    /// </summary>
    internal static void SwitchToProcessModule(DocumentForm form)
    {
      logger.Trace("SwitchToProcessModule(...)");

      if (form.ExternalAppManager != null)
      {
        if ((form.ExternalAppManager.DoVerb("Ask_Other_Instance", new object[] { "EEG_STUDIO_PROC", 1084u }) as bool?) == true)
        {
          ErrorManager.ProcessError( EEG9ErrorCode.ANALYZER_STARTUP_LOCK_BY_OTHER_INSTANCE_BY_DOC_FORM_REQUEST); // "Произошла блокировка запуска рабочей станции другим экземпляром программы, имеющим на данный момент открытый документ старого типа.");
          return;
        }
      }
        // Args[0] holds the executable path only because AllocateCommandLineParameters always
        // skips the first entry.
        string[] Args = new string[] { Application.ExecutablePath, "" };

        if (form.DocumentFile != null)
        {
          string file_name = form.DocumentFile.DocumentFileName;
          Args[1] = file_name;

          form.CloseDocument();// чтобы иметь возможность его загрузить в другом приложении...

          if (form.DocumentFile != null)
            return;
        }
        else
          Args[1] = "";

        try
        {
          int Index = (int)ApplicationModuleType.Process;

          if (QuadInstanceApplication.AllocateCommandLineParameters(Args, Index))
          {
            QuadInstanceApplication.Launch(true); // разрешили замену
          }
        }
        finally
        {
          form.Close();
        }
  }

    #endregion 09 - OTHERS


    #endregion PUBLIC
  }


}
