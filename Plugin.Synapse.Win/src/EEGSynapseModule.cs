/*
 * Runs an external EEG recording application as a dynamic module. On Plug it reads the application
 * folder from a per-user registry key, derives the executable and patient-data file paths, and
 * builds the module information from the executable's version resource. Execute turns host
 * commands into a command line: either a "-new" flag after writing patient data, or a quoted exam
 * file, plus optional app-settings parameters. BeginProcess launches the application and tracks
 * one process to watch, attaching to an already running instance when one is found through a named
 * semaphore and a main window class. When the watched process exits, EndProcess clears the state
 * and reports every open examination context as closed to the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Configuration;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Threading;
using Nostrum.XDynamicModule;

namespace Plugin.Synapse.Win
{
    public class EEGSynapseModule : IDynamicModule
    {
        private const bool AllowEmptyFile = false;

        /// <summary>
        /// Window class name passed to FindWindow to locate the running application's main form.
        /// </summary>
        public const string SYNAPSE_CLASS_NAME = "TXSEegMainForm";
        /// <summary>
        /// Named semaphore whose existence is taken as a sign that an instance is already running.
        /// </summary>
        public const string SYNAPSE_SEMAPHORE = "EEGXS.SEMAPHORE";

        private IModuleExchange moduleExchange;

        /// <summary>
        /// Set by InitEEGSynapsePath and left empty when the registry value is absent, which makes
        /// File.Exists false and marks the module as not creatable.
        /// </summary>
        private string eegSynapseExecPath = string.Empty;
        private string patDataFile = string.Empty;
        private string eegSynapseConfigPath = string.Empty;
        /// <summary>
        /// The process whose exit closes all open contexts: either the launched one or an attached
        /// existing instance, and null when none is tracked. It is shared with the Exited callback
        /// thread, which resets it.
        /// </summary>
        private Process eegSysnapseProcess = null;
        /// <summary>
        /// Examination contexts opened since the watched process was chosen. The list is guarded by
        /// locking the list itself and is emptied in EndProcess.
        /// </summary>
        private List<Guid> eegSynapseContexts = new List<Guid>();
        private bool CanCreate = true;

        private ModuleInformation moduleInformation;

        #region IModule 成员

        /// <summary>
        /// Stores the exchange, resolves the paths, then chooses the module information. When the
        /// executable exists, its product name becomes the caption and selects an image name, with
        /// OpenFile as the command. Otherwise the caption reports the missing application and
        /// NewFile is used. The method returns true in every case. If the version info cannot be
        /// read, moduleInformation keeps its previous value.
        /// </summary>
        public bool Plug(IModuleExchange exchange)
        {
            // save exchange
            this.moduleExchange = exchange;

            InitEEGSynapsePath();

            // set module information
            if (File.Exists(eegSynapseExecPath))
            {
                FileVersionInfo fileVersion = GetFileVersionInfo(eegSynapseExecPath);
                if (fileVersion != null)
                {
                    string productName = fileVersion.ProductName;
                    string imageName = string.Empty;
                    // Two recognised product names map to fixed image names; any other name leaves
                    // the image name empty.
                    if (productName == "ЭЭГ-2000")
                    {
                        imageName = "EEG2000";
                    }
                    else if (productName == "EEG Synapse")
                    {
                        imageName = "Synapse";
                    }
                    this.moduleInformation = new ModuleInformation()
                    {
                        Id = "",
                        Caption = productName,
                        ImageName = imageName,
                        Data = ExecuteCommand.OpenFile,
                    };
                }
            }
            else
            {
                CanCreate = false;
                this.moduleInformation = new ModuleInformation()
                {
                    Caption = Strings.EEGStudioPlugin_ApplicationNotFound_CaptionText,
                    ImageName = "",
                    Data = ExecuteCommand.NewFile,
                };
            }

            return true;
        }

        /// <summary>
        /// Turns any exception from reading the version resource into a null result, which Plug
        /// checks.
        /// </summary>
        private FileVersionInfo GetFileVersionInfo(string file)
        {
            FileVersionInfo versionInfo = null;
            try
            {
                versionInfo = FileVersionInfo.GetVersionInfo(file);
            }
            catch (Exception)
            {
                versionInfo = null;
            }
            return versionInfo;
        }

        public void Unplug()
        {
            this.moduleExchange = null;
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// Reads the registry once per Plug. For a folder value D, the results are D\eeg.exe and
        /// D\PatData.dat.
        /// </summary>
        private void InitEEGSynapsePath()
        {
            eegSynapseExecPath = GetEEGSynapseFullFilename();
            eegSynapseConfigPath = GetConfigPath();
            patDataFile = Path.Combine(eegSynapseConfigPath, "PatData.dat");
        }

        #region ISymphonyModule 成员

        public object DoVerb(VerboseCommand command, params object[] arguments)
        {
            switch (command)
            {
                case VerboseCommand.ApplicationIsExist:
                    // Reports absence by throwing rather than returning false, so callers must
                    // handle an exception.
                    if (!File.Exists(eegSynapseExecPath))
                    {
                        throw new Exception(Strings.SynapsePlugin_ApplicationNotFound);
                    }
                    return true;
                case VerboseCommand.GetPatientInfo:
                    // Requires at least one argument; an empty array throws
                    // IndexOutOfRangeException.
                    return PatientDataHelper.GetPatientInfo(Convert.ToString(arguments[0]));
                case VerboseCommand.ProcessIsRunning:
                    // True only while a process is tracked; EndProcess resets it when that process
                    // exits.
                    if (eegSysnapseProcess != null)
                    {
                        return true;
                    }
                    return false;
                case VerboseCommand.GetModuleInformation:
                    // Returns the first argument unchanged when it is a Dictionary<Guid, string>,
                    // and null otherwise.
                    Dictionary<Guid, string> dictionary = arguments[0] as Dictionary<Guid, string>;
                    return dictionary;
                case VerboseCommand.ValidModuleFileFormat:
                    return false;
                case VerboseCommand.IsCreatable:
                    return CanCreate;
                case VerboseCommand.ModuleIsValid:
                    return this.moduleInformation;
                case VerboseCommand.ModuleSignature:
                    // A single string made of the assembly name, assembly version and executable
                    // path joined by commas, so it changes when the application folder changes.
                    return new string[] {string.Format("{0},{1},{2}",
                        GetType().Assembly.GetName().Name, 
                        GetType().Assembly.GetName().Version,
                        eegSynapseExecPath)};
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only CreateFromFile, LoadFile and OpenCopy start the application; other commands do
        /// nothing. CreateFromFile does nothing without arguments and passes null patient data when
        /// the first argument is not a PatData.
        /// </summary>
        public void Execute(ExecuteCommand command, Guid examinationContext, string fileName, params object[] arguments)
        {
            switch (command)
            {
                case ExecuteCommand.CreateFromFile:
                    {
                        if (arguments.Length > 0)
                        {
                            PatData patData = arguments[0] as PatData;
                            ExcuteCommand(eegSynapseExecPath, examinationContext, fileName, true, TryToGetAdditionalParam(command), patData);
                        }
                    }
                    return;
                case ExecuteCommand.LoadFile:
                case ExecuteCommand.OpenCopy:
                    {
                        ExcuteCommand(eegSynapseExecPath, examinationContext, fileName, false, TryToGetAdditionalParam(command));
                    }
                    return;
            }
        }

        /// <summary>
        /// Checks the exchange and the executable, then takes one of two branches. A new
        /// examination writes the patient data file and starts with "-new". Otherwise the exam file
        /// name is wrapped in quotes so a path with spaces stays one argument.
        /// </summary>
        private void ExcuteCommand(string executeFile, Guid examinationContext, string fileName, bool isNewExamination, string additionalParams = "", PatData patData = null)
        {
            if (moduleExchange == null)
            {
                throw new Exception("Exchange module null reference error !!!");
            }

            if (!File.Exists(executeFile))
            {
                throw new Exception("EEG Synapse executable file not found !!!");
            }

            if (isNewExamination)
            {
                // Written before the process starts, so the file is in place by the time the
                // application runs.
                PatientDataHelper.WriteEEGStudioPatDataFile(patData, patDataFile, fileName);
                BeginProcess(examinationContext, executeFile, "-new", additionalParams);
                return;
            }
            string examFile = string.Format("\"{0}\"", fileName);
            BeginProcess(examinationContext, executeFile, examFile, additionalParams);
        }

        /// <summary>
        /// Starts a new process on every call, but only a launch made while nothing is tracked
        /// decides which process is watched for exit.
        /// </summary>
        private void BeginProcess(Guid examContext, string executeFile, string examFile, string additionalParam)
        {
            Process m_process = null;
            bool started = false;
            try
            {
                // setup process
                m_process = new Process();
                ProcessStartInfo info = new ProcessStartInfo(executeFile);

                // The exam argument and the extra parameters are joined by a space. An empty extra
                // value leaves a trailing space, giving "-new " for a new examination.
                string arguments = string.Format("{0} {1}", examFile, additionalParam);
                info.Arguments = arguments;
                m_process.StartInfo = info;

                // A process to watch is chosen only when none is tracked and no contexts remain
                // open.
                if (eegSysnapseProcess == null && eegSynapseContexts.Count == 0)
                {
                    Process synapseProcess = null;
                    // When an instance is already running, its exit, not the new process's, is
                    // what closes the contexts.
                    if (TryToFindEegSynapseProcess(out synapseProcess))
                    {
                        synapseProcess.EnableRaisingEvents = true;
                        synapseProcess.Exited += (o, a) =>
                        {
                            this.EndProcess();
                        };
                        eegSysnapseProcess = synapseProcess;
                    }
                    else
                    {
                        // Otherwise the process about to start is watched; EnableRaisingEvents
                        // must be set for Exited to fire.
                        m_process.EnableRaisingEvents = true;
                        m_process.Exited += (o, a) =>
                        {
                            this.EndProcess();
                        };
                        eegSysnapseProcess = m_process;
                    }
                }
                m_process.Start();
                started = true;

                // ProcessStarted is sent on every launch, but FileOpened is sent only the first
                // time a context is added, so reopening the same examination does not announce it
                // twice.
                moduleExchange.ProcessMessage(examContext, "ProcessStarted", null);

                bool isNewContext;
                lock (eegSynapseContexts)
                {
                    isNewContext = !eegSynapseContexts.Contains(examContext);
                    if (isNewContext)
                    {
                        // 记录未关闭的检查
                        eegSynapseContexts.Add(examContext);
                    }
                }
                if (isNewContext)
                {
                    moduleExchange.ProcessMessage(examContext, "FileOpened", null);
                }
            }
            catch (Exception)
            {
                // Clears the tracked process only if it is the one that failed to start, so an
                // attached running instance stays tracked. Any failure surfaces as a generic
                // running error.
                if (!started && eegSysnapseProcess == m_process)
                {
                    eegSysnapseProcess = null;
                }
                throw new Exception(Path.GetFileNameWithoutExtension(executeFile) + " running error!");
            }
            finally
            {
                // The launched process object is disposed unless it is the watched one, which must
                // stay alive to raise Exited.
                if (m_process != null && m_process != eegSysnapseProcess)
                {
                    m_process.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs on the Exited event thread. It snapshots and clears the contexts and the tracked
        /// process under the lock, then notifies outside the lock. The exchange is read once into a
        /// local, so an Unplug in between cannot cause a null reference.
        /// </summary>
        private void EndProcess()
        {
            // process closed
            List<Guid> closedContexts;
            lock (eegSynapseContexts)
            {
                closedContexts = new List<Guid>(eegSynapseContexts);
                eegSynapseContexts.Clear();
                eegSysnapseProcess = null;
            }
            IModuleExchange exchange = moduleExchange;
            if (exchange != null)
            {
                foreach (var context in closedContexts)
                {
                    exchange.ProcessMessage(context, "FileClosed", null);
                }
            }
        }

        private bool CheckEEGSynapseConfigPath()
        {
            bool status = false;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Ralvidor\\Path"))
            {
                if (registryKey != null && registryKey.GetValueNames().Contains("MainEegPath"))
                {
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Returns the executable path under the folder stored in the named value, or empty when
        /// the key, the value or the folder text is missing.
        /// </summary>
        private string GetEEGSynapseFullFilename(string value = "MainEegPath")
        {
            string fullfname = string.Empty;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Ralvidor\\Path"))
            {
                if (registryKey != null && registryKey.GetValueNames().Contains(value))
                {
                    string path = registryKey.GetValue(value).ToString();
                    if (!String.IsNullOrEmpty(path))
                    {
                        fullfname = Path.Combine(path, "eeg.exe");
                    }
                }
            }
            return fullfname;
        }

        /// <summary>
        /// Returns the raw folder value, used as the location of the patient data file, or empty
        /// when it is absent.
        /// </summary>
        private string GetConfigPath()
        {
            string fullfname = string.Empty;
            using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\Ralvidor\\Path"))
            {
                if (registryKey != null && registryKey.GetValueNames().Contains("MainEegPath"))
                {
                    fullfname = registryKey.GetValue("MainEegPath").ToString();
                }
            }
            return fullfname;
        }

        /// <summary>
        /// Creating a new examination reads NewExamParams, while loading or opening a copy reads
        /// ExistExamParams; any other command gets no extra parameters.
        /// </summary>
        private string TryToGetAdditionalParam(ExecuteCommand command)
        {
            string addtionalParams = string.Empty;
            switch (command)
            {
                case ExecuteCommand.CreateFromFile:
                    addtionalParams = TryToGetParamFromAppSettingsByName("NewExamParams");
                    break;
                case ExecuteCommand.LoadFile:
                case ExecuteCommand.OpenCopy:
                    addtionalParams = TryToGetParamFromAppSettingsByName("ExistExamParams");
                    break;
                default:
                    addtionalParams = string.Empty;
                    break;
            }
            return addtionalParams;
        }

        /// <summary>
        /// Reads from this assembly's own config file. A missing file or key, where a null entry
        /// throws on .Value, yields an empty string.
        /// </summary>
        private string TryToGetParamFromAppSettingsByName(string name)
        {
            string param = string.Empty;
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
                param = config.AppSettings.Settings[name].Value;
            }
            catch (Exception)
            {
                param = string.Empty;
            }
            return param;
        }

        /// <summary>
        /// Finds a running instance in steps: the semaphore must exist, then the window with the
        /// main form class gives the owning process id. Any exception, such as GetProcessById
        /// failing because the process has already exited, returns false with a null process.
        /// </summary>
        private bool TryToFindEegSynapseProcess(out Process process)
        {
            process = null;
            bool result = false;
            try
            {
                if (TryToFindSemaphore(SYNAPSE_SEMAPHORE))
                {
                    IntPtr mainFormHandle = NativeMethods.FindWindow(SYNAPSE_CLASS_NAME, null);
                    if (mainFormHandle != IntPtr.Zero)
                    {
                        uint processId;
                        NativeMethods.GetWindowThreadProcessId(mainFormHandle, out processId);
                        process = Process.GetProcessById((int)processId);
                        result = process != null ? true : false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                process = null;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Opens the semaphore only to test that it exists and closes it at once. A missing
        /// semaphore or any other error, such as denied access, counts as not found.
        /// </summary>
        private bool TryToFindSemaphore(string sName)
        {
            bool result = false;
            try
            {
                Semaphore.OpenExisting(sName, SemaphoreRights.ReadPermissions).Close();
                result = true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (Exception)
            {
            }
            return result;
        }

        #endregion

        #endregion
    }
}
