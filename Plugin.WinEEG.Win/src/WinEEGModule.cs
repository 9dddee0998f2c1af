/*
 * A host plugin that launches an external executable for examinations and reports its lifecycle
 * back through IModuleExchange. Plug stores the exchange object and reads the program folder from
 * the current user's registry, which decides whether the module presents itself as usable. Plug
 * must run before Execute, since launching needs both the exchange and the resolved paths. Execute
 * sends new and open commands to ExcuteCommand, which for a new examination first writes
 * PatData.dat through PatientDataExtractor and then calls BeginProcess. Each started process stays
 * in processUnits until its Exited event calls EndProcess, and DoVerb answers host queries,
 * including whether any process is still tracked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Nostrum.XDynamicModule;

namespace Plugin.WinEEG.Win
{
    public class WinEEGModule:IDynamicModule
    {
        const bool AllowEmptyFile = false;
        /// <summary>
        /// Filled by InitWinEEGPath. If the registry value is missing or empty, these reduce to the
        /// bare names WINEEG.exe and PatData.dat, which are resolved against the current directory.
        /// </summary>
        string winEegFile = string.Empty;
        string patDataFile = string.Empty;
        string eegEvokedPath = string.Empty;

        List<Guid> winEEGContexts = new List<Guid>();
        /// <summary>
        /// Holds started processes that have not yet exited. It is used from host calls and from
        /// Exited handlers on thread-pool threads, so every access locks the list itself.
        /// </summary>
        List<ProcessUnit> processUnits = new List<ProcessUnit>();

        IModuleExchange moduleExchange;
        ModuleInformation moduleInformation;
        /// <summary>
        /// Cleared in Plug when the executable is missing, and reported by the CanCreateNewStudy
        /// verb.
        /// </summary>
        bool CanCreate = true;

        #region [-IDynamicModule Members-]

        /// <summary>
        /// Always returns true, even when the executable is missing. That case is signalled through
        /// CanCreate and a moduleInformation whose Data is ExecuteCommand.None and whose caption is
        /// the not-found text.
        /// </summary>
        public bool Plug(IModuleExchange exchange)
        {
            this.moduleExchange = exchange;
            InitWinEEGPath();

            if (File.Exists(winEegFile))
                moduleInformation = new ModuleInformation()
                {
                    Id = string.Empty,
                    Caption = "WinEEG",
                    ImageName = "WinEEG",
                    Data = ExecuteCommand.NewExaminationFromTemplate
                };
            else
            {
                CanCreate = false;
                moduleInformation = new ModuleInformation()
                {
                    Caption = Strings.EEGStudioPlugin_ApplicationNotFound_CaptionText,
                    ImageName = string.Empty,
                    Data = ExecuteCommand.None
                };
            }

            return true;
        }

        public void Unplug()
        {
            // After this call, ExcuteCommand throws ArgumentNullException until Plug is called
            // again.
            this.moduleExchange = null;
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// инициализация базовых путей и имен файлов
        /// </summary>
        private void InitWinEEGPath()
        {
            // OpenSubKey returns null when the key is absent, and eegEvokedPath then keeps its
            // empty default.
            using (RegistryKey key1 = Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor\Path"))
            {
                if (key1 != null)
                {
                    if (key1.GetValueNames().Contains(@"EegEvokedPath"))
                    {
                        this.eegEvokedPath = key1.GetValue(@"EegEvokedPath").ToString();
                    }
                }
            }
            if (!string.IsNullOrEmpty(this.eegEvokedPath))
            {
               Directory.Exists(this.eegEvokedPath);
            }
            this.winEegFile = System.IO.Path.Combine(this.eegEvokedPath, "WINEEG.exe");
            this.patDataFile = System.IO.Path.Combine(this.eegEvokedPath, "PatData.dat");

            // CreateSubKey opens the key or creates it. An empty binary Fields value is added only
            // if none exists, so an existing value is left as it is.
            using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey(@"Software\Ralvidor\DataBase"))
            {
                if (!rkey.GetValueNames().Contains("Fields"))
                    rkey.SetValue("Fields", new byte[0], RegistryValueKind.Binary);
            }
        }

        public object DoVerb(VerboseCommand command, params object[] arguments)
        {
            switch (command)
            {
                case VerboseCommand.IsInstalled:
                    // This verb throws with the localized not-found text rather than returning
                    // false.
                    if (!File.Exists(this.winEegFile))
                        throw new Exception(Strings.WinEEGPlugin_ApplicationNotFound);
                    return true;
                case VerboseCommand.GetPatientInfo:
                    // arguments[0] is taken as the examination file path and read by
                    // PatientDataExtractor.
                    return PatientDataExtractor.GetPatientInfo(Convert.ToString(arguments[0]));
                case VerboseCommand.IsAnyAppInstanceValid:
                    // True while any started instance has not yet raised Exited. Entries are
                    // removed in EndProcess, or at once when Start fails.
                    lock (this.processUnits)
                    {
                        if (this.processUnits.Count != 0)
                            return true;
                    }
                    return false;
                case VerboseCommand.Execute:
                    // Returns the argument itself when it is a Guid-to-string dictionary. For any
                    // other type, as yields null, so null is returned.
                    Dictionary<Guid, string> dictionary = arguments[0] as Dictionary<Guid, string>;// Guid context - examDirectory
                    return dictionary;
                case VerboseCommand.IsExecuteCommandSupported:
                    //Если функция сохранения обследований в другом формате вообще не реализована - возвращайте всегда false 
                    return false;
                case VerboseCommand.CanCreateNewStudy:
                    return this.CanCreate;
                case VerboseCommand.GetInfo:
                    return this.moduleInformation;
                case VerboseCommand.GetShellIntegration:
                    // Returns a single comma-separated string: the assembly name, the assembly
                    // version and the executable path resolved by Plug.
                    return new string[1]
                    {
                        string.Format("{0},{1},{2}", (object) this.GetType().Assembly.GetName().Name, (object) this.GetType().Assembly.GetName().Version, (object) this.winEegFile)
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// этот метод вызывается при создании нового обследования «по шаблону» от имени вашего плагина
        /// Записывает данные пациента созданного обследования
        /// </summary>
        public void Execute(ExecuteCommand command, Guid examinationContext, string fileName, params object[] arguments)
        {
            // Only NewExamination, OpenExamination and OpenBackupExamination do anything; any
            // other command returns without effect.
            switch (command)
            {
                //кнопка New: "Создать новое обследование из шаблона (Новое обследование по шаблону)", чтобы затем можно было экспортировать
                case ExecuteCommand.NewExamination:
                    // A new examination needs a PatData as the first argument. No arguments throws
                    // ArgumentException, and a null or differently typed first argument throws
                    // ArgumentNullException.
                    if (arguments.Length > 0)
                    {
                        var patientData = arguments[0] as PatData;
                        if (patientData == null)
                            throw new ArgumentNullException(@"patientData");
                        this.ExcuteCommand(winEegFile, examinationContext, fileName, true, TryToGetAdditionalParam(command), patientData);
                    }
                    else
                        throw new ArgumentException(@"arguments.Length == 0");
                    break;

                case ExecuteCommand.OpenExamination:
                case ExecuteCommand.OpenBackupExamination:
                    // Opening passes no PatData, so the default null reaches ExcuteCommand, which
                    // uses it only on the new-examination path.
                    this.ExcuteCommand(winEegFile, examinationContext, fileName, false, TryToGetAdditionalParam(command));
                    break;
            }
        }

        /// <summary>
        /// Checks the exchange from Plug and then the executable on disk before writing any file or
        /// starting anything.
        /// </summary>
        private void ExcuteCommand(string executeFile, Guid examinationContext, string fileName,
            bool isNewExamination, string additionalParams = "", PatData patientData = null)
        {
            if (this.moduleExchange == null)
                throw new ArgumentNullException(@"moduleExchange");

            if (!File.Exists(executeFile))
                throw new Exception(@"ExecuteModule is not found!");

            if (isNewExamination)
            {
                // PatData.dat is written before the launch so it is in place when the program
                // starts with -new. If writing fails, no process is started.
                PatientDataExtractor.WriteEEGStudioPatDataFile(patientData, this.patDataFile, fileName);
                this.BeginProcess(examinationContext, executeFile, @"-new", additionalParams);
            }
            else
            {
                // Quoting keeps a path with spaces as one command-line argument: dir with
                // space\a.eeg becomes "dir with space\a.eeg".
                string examFile = string.Format("\"{0}\"", (object)fileName);
                this.BeginProcess(examinationContext, executeFile, examFile, additionalParams);
            }
        }

        private void BeginProcess(Guid examContext, string executeFile, string examFile, string additionalParam)
        {
            Process process = null;
            try
            {
                process = new Process();
                var processStartInfo = new ProcessStartInfo(executeFile);
                // The arguments are the file or -new, a space, then the optional settings text.
                // With no settings this gives "-new " with a trailing space.
                string args = string.Format("{0} {1}", (object)examFile, (object)additionalParam);
                processStartInfo.Arguments = args;
                process.StartInfo = processStartInfo;
                // Needed for the Exited event to fire. Without it the unit would stay in
                // processUnits and IsAnyAppInstanceValid would keep returning true.
                process.EnableRaisingEvents = true;

                ProcessUnit unit = new ProcessUnit();
                // The handler captures unit, which is filled in just below; it runs only after the
                // process has started and exited.
                process.Exited += (o, a) => EndProcess(unit);
                unit.Process = process;
                unit.Contexts = examContext;

                // The unit is added before Start and taken out again if Start throws, since it
                // would never get an exit event.
                lock (this.processUnits)
                    this.processUnits.Add(unit);
                try
                {
                    process.Start();
                }
                catch
                {
                    lock (this.processUnits)
                        this.processUnits.Remove(unit);
                    throw;
                }

                // Both messages go to the same context, since unit.Contexts was set from
                // examContext.
                this.moduleExchange.ProcessMessage(examContext, @"ProcessStarted", (object[])null);
                this.moduleExchange.ProcessMessage(unit.Contexts, @"FileOpened", (object[])null);
            }
            catch (Exception ex1)
            {
                // Every failure, including those rethrown above, is wrapped with the executable's
                // base name, such as "WINEEG Error!", and the original is kept as the inner
                // exception.
                throw new Exception(Path.GetFileNameWithoutExtension(executeFile) + @" Error!", ex1);
            }
        }

        /// <summary>
        /// Runs on the Exited event. It tells the host the file is closed, then drops the unit so
        /// IsAnyAppInstanceValid can return false once every process has exited.
        /// </summary>
        private void EndProcess(ProcessUnit unit)
        {
            if (unit != null)
            {
                this.moduleExchange.ProcessMessage(unit.Contexts, @"FileClosed", (object[])null);
                lock (this.processUnits)
                    this.processUnits.Remove(unit);
                unit.Process = null;
            }
        }

        /// <summary>
        /// Returns true only when the Path key exists and lists a MainEegPath value; the value's
        /// content is not checked.
        /// </summary>
        private bool CheckWinEEGConfigPath()
        {
            bool isPathOk = false;

            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor\Path");
            if (rkey != null)
            {
                if (rkey.GetValueNames().Contains(@"MainEegPath"))
                    isPathOk = true;
            }
            return isPathOk;
        }

        /// <summary>
        /// Returns the named registry folder joined with WINEEG.exe. It returns an empty string
        /// when the key or value is missing or the value is empty, whereas InitWinEEGPath falls
        /// back to the bare file name.
        /// </summary>
        private string GetWinEEGFullFilename(string value = "EegEvokedPath")
        {
            string winEEGFileFullName = string.Empty;
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor\Path");
            if (rkey != null)
            {
                if (rkey.GetValueNames().Contains(value))
                {
                    string path = rkey.GetValue(value).ToString();
                    if (!string.IsNullOrEmpty(path))
                    {
                        winEEGFileFullName = System.IO.Path.Combine(path, "WINEEG.exe");
                    }
                }
            }
            return winEEGFileFullName;
        }

        /// <summary>
        /// Returns the raw EegEvokedPath registry value, or an empty string if the key or value is
        /// absent.
        /// </summary>
        private string GetConfigPath()
        {
            string winEEGFileFullName = string.Empty;
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor\Path");
            if (rkey != null)
            {
                if (rkey.GetValueNames().Contains(@"EegEvokedPath"))
                {
                    winEEGFileFullName = rkey.GetValue(@"EegEvokedPath").ToString();
                }
            }
            return winEEGFileFullName;
        }

        /// <summary>
        /// Chooses the appSettings key by command: NewExamParams for new examinations,
        /// ExistExamParams for both open commands, and nothing otherwise.
        /// </summary>
        private string TryToGetAdditionalParam(ExecuteCommand command)
        {
            string additionalParams = string.Empty;
            switch (command)
            {
                case ExecuteCommand.NewExamination:
                    additionalParams = TryToGetParamFromAppSettingsByName(@"NewExamParams");
                    break;
                case ExecuteCommand.OpenExamination:
                case ExecuteCommand.OpenBackupExamination:
                    additionalParams = TryToGetParamFromAppSettingsByName(@"ExistExamParams");
                    break;
                default: additionalParams = string.Empty;
                    break;
            }

            return additionalParams;
        }
        private string TryToGetParamFromAppSettingsByName(string name)
        {
            string param = string.Empty;
            try
            {
                // OpenExeConfiguration with a path loads the .config file next to that path, here
                // the plugin assembly's own config rather than the host's.
                System.Configuration.Configuration configuration = 
                    System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);
                param = configuration.AppSettings.Settings[name].Value;
            }
            catch (Exception exc)
            {
                // A missing config file or key (Settings[name] is then null) ends up here and
                // yields an empty string, so launches go ahead without extra arguments.
                param = string.Empty;
            }
            return param;
        }

        /// <summary>
        /// Reports whether a named semaphore exists and can be opened for reading its permissions.
        /// Any failure counts as not found.
        /// </summary>
        private bool TryToFindSemaphore(string sName)
        {
            bool result = false;
            try
            {
                var s = Semaphore.OpenExisting(sName, System.Security.AccessControl.SemaphoreRights.ReadPermissions);
                result = true;
            }
            catch (WaitHandleCannotBeOpenedException exc)
            {
            }
            catch (Exception exc)
            {
            }
            return result;
        }

        #endregion
    }
}
