/*
 * Checks an FTP host for a newer application package, downloads it into a temporary folder and
 * starts an updater process on it. CheckForUpdates runs the whole sequence on one fresh instance.
 * The constructor picks a local folder for the module type, and Init clears it, reads the running
 * version and builds the FTP directory URI. GetUpdateInformations lists that directory and picks
 * the highest newer version, DownloadUpdate fetches the file with a progress meter, and
 * ExecuteUpdate launches Updater.exe beside it. Steps do not throw on network or file errors; they
 * record them in ErrorCode, which the caller reads at the end.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Cache;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using RSAExtensions;

using Ralvidor.Essentials;
using Ralvidor.EEG9.InstanceCoordinator;
using Ralvidor.Parameters;
using Ralvidor.CommonData;

#endregion

namespace Ralvidor.EEG9
{
    #region UpdateManager - класс описывающий возможности автообновления

    /// <summary>
    /// One instance serves one check cycle. ErrorCode is only ever written with failure codes, so
    /// once a step fails, the code stays set for the rest of the instance's life.
    /// </summary>
    internal class UpdateManager
    {
        #region Properties

        /// <summary>
        /// Read once from configuration. When false, Init returns false, GetUpdateInformations and
        /// DownloadUpdate return null, and ExecuteUpdate returns at once.
        /// </summary>
        public bool IsEnabled { get; private set; }
        public EEG9ErrorCode ErrorCode { get; private set; }
        #endregion

        /// <summary>
        /// Stays empty until Init runs; an empty string fails Version.TryParse in
        /// FindVersionGreaterThan, so no package would be found.
        /// </summary>
        private String CurrentVersion = string.Empty;
        private String UpdatesPath = string.Empty;
        /// <summary>
        /// Ends in a slash, so new Uri(FtpUri, name) appends the name: ".../Update/Process/" plus
        /// "pkg.zip" gives ".../Update/Process/pkg.zip".
        /// </summary>
        private Uri FtpUri;
        /// <summary>
        /// Holds the request currently in flight; each new request overwrites it, so
        /// CancelOperation aborts whichever one is active.
        /// </summary>
        private FtpWebRequest FtpRequest;
        private BackgroundTaskLauncherEx TaskLauncher;

        #region _ProgressMeterCommand

        /// <summary>
        /// Has a subscriber only while GetUpdateInformations or DownloadUpdate is running; at any
        /// other time, _ProgressMeterCommand does nothing.
        /// </summary>
        private event ProgressMeterEventHandler EventProgressMeterCommand;
        #endregion

        #region Constructor

        /// <summary>
        /// Separate subfolders keep each module's downloads apart, so CleanUp for one module leaves
        /// the other's folder alone. Other module types use the parent folder, and cleaning it
        /// removes both subfolders.
        /// </summary>
        public UpdateManager()
        {
            TaskLauncher = new BackgroundTaskLauncherEx();

            IsEnabled = Config.Data.TunePar.UseUpdateManager;

            if (Program.Module_Type == ApplicationModuleType.Input)
            {
                UpdatesPath = Path.Combine(PathParameters.TemporaryFilesPath, "Updates\\Acquisition");
            }
            else if (Program.Module_Type == ApplicationModuleType.Process)
            {
                UpdatesPath = Path.Combine(PathParameters.TemporaryFilesPath, @"Updates\Process");
            }
            else
            {
                UpdatesPath = Path.Combine(PathParameters.TemporaryFilesPath, @"Updates");
            }
        }
        #endregion

        /// <summary>
        /// Runs synchronously and asks the user twice: once to download, once to install. The
        /// result of Init is not checked; when the manager is disabled, info comes back null and
        /// only the error report and Unlock run.
        /// </summary>
        public static void CheckForUpdates(IUpdateManagerUIController controller)
        {
            UpdateManager um = new UpdateManager();
            um.Init();

            bool use_update_manager = true;
            if (use_update_manager == true)
            {
                if (controller != null)
                    controller.Lock();

                // A null result means the manager is disabled or the listing failed. A non-null
                // result with a null Package means the listing worked but nothing newer was found,
                // which leads to the "no update" message.
                UpdatesInfo info = um.GetUpdateInformations();

                if (info != null)
                {
                    PackageInfo from = info.Package;

                    if (from != null)
                    {
                        String FileName = from.FileName;
                        String Version = from.Version;

                        // Format arguments are {0} the running version, {1} a line break and {2}
                        // the newer version.
                        string msg = string.Format(Strings.Update_NewVersionIsAvailableMsg, info.CurrentVersion, Environment.NewLine, Version);

                        DialogResult dr = MBox.ShowSplitted(msg, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.BreakLines);

                        if (dr == DialogResult.Yes)
                        {
                            // Returns an empty string if the download failed, or null if the
                            // manager is disabled. File.Exists is false for both, so the install
                            // prompt is skipped.
                            string FileFullName = um.DownloadUpdate(FileName);

                            if (File.Exists(FileFullName) == true)
                            {
                                dr = MBox.ShowSplitted(Strings.Update_UpdateNowMsg, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.BreakLines);

                                if (dr == DialogResult.Yes)
                                {
                                    um.ExecuteUpdate(FileFullName);
                                }
                            }
                        }
                    }
                    else
                    {
                        MBox.ShowSplitted(Strings.Update_NoUpdateIsAvailableMsg, SystemIcons.Information);
                    }
                }

                // An error from any earlier step is reported once here, after the dialogs have
                // closed.
                EEG9ErrorCode ec = um.ErrorCode;
                if (ec != EEG9ErrorCode.NoError)
                {
                    ErrorManager.ProcessError(ec);
                }

                if (controller != null)
                    controller.Unlock();
            }
            else
            {
                String link = "https://downloads.example/support/download/";
                // The alternative page is chosen when Russian is configured, or when the language
                // is Auto and the installed UI culture is ru-RU.
                if ((Config.Data.Language == LanguageID.RU)
                   || ((Config.Data.Language == LanguageID.Auto) && (System.Globalization.CultureInfo.InstalledUICulture.Name == "ru-RU")))
                {
                    link = "http://downloads-ru.example/page1.php?id=update";
                }
                try
                {
                    Process.Start(link);
                }
                catch (Win32Exception)
                {
                    // do nothing
                }
                catch (Exception)
                {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// CleanUp runs first, so files from earlier downloads are removed on every check. Returns
        /// false when the manager is disabled or the host does not parse as an absolute URI. For
        /// module types other than Input and Process, FtpUri is left unset.
        /// </summary>
        public Boolean Init()
        {
            Boolean res = true;
            if (IsEnabled == true)
            {
                CleanUp();

                // Получить текущую версию приложения
                CurrentVersion = AppUpdateManager.EEGStudioCurrentVersion.ToString();

                // Сформировать пути для работы с обновлениями
                try
                {
                    Uri base_uri = new Uri(Config.Data.SysPar.UpdateHost);
                    if (Program.Module_Type == ApplicationModuleType.Input)
                        FtpUri = new Uri(base_uri, @"Update/Acquisition/");
                    else if (Program.Module_Type == ApplicationModuleType.Process)
                        FtpUri = new Uri(base_uri, @"Update/Process/");
                }
                catch (Exception)
                {
                    res = false; // Ошибка в формировании пути
                }
            }
            else
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Runs the directory listing through the shared task launcher with no progress options.
        /// The delegate fills the captured info, which is returned after EndTask.
        /// </summary>
        public UpdatesInfo GetUpdateInformations()
        {
            if (IsEnabled == false)
            {
                return null;
            }

            UpdatesInfo info = null;

            #region Получить информацию об обновлениях с ftp - сервера

            // Subscribing routes progress commands to the launcher while the task runs. Removing
            // the subscription afterwards stops handlers from piling up over repeated calls, which
            // would deliver each command several times.
            EventProgressMeterCommand += TaskLauncher.OnProgressMeterCommand;

            TaskLauncher.SetTask(() =>
            {
                TaskLauncher.UpdateCulture();
                IEnumerable<string> name_list = GetListDirectory(FtpUri);

                if (name_list != null)
                {
                    PackageInfo pi = FindVersionGreaterThan(name_list, CurrentVersion);
                    info = new UpdatesInfo
                    {
                        CurrentVersion = CurrentVersion,
                        ListDirectory = name_list,
                        Package = pi
                    };
                }
            });

            TaskLauncher.BeginTask(
                ProgressOptions.None,
                null,
                null);

            TaskLauncher.EndTask();

            EventProgressMeterCommand -= TaskLauncher.OnProgressMeterCommand;
            #endregion

            return info;
        }

        /// <summary>
        /// Runs DownloadFile under a visible progress meter whose title shows the FTP host. Returns
        /// the local path of the downloaded file, or an empty string on failure.
        /// </summary>
        public String DownloadUpdate(String UpdatePackageFileName)
        {
            if (IsEnabled == false)
            {
                return null;
            }

            String FileFullName = string.Empty;

            #region Загрузить обновление по протоколу ftp

            EventProgressMeterCommand += TaskLauncher.OnProgressMeterCommand;
            // Lets cancelling from the progress meter abort the current FTP request through
            // OnCancelled.
            TaskLauncher.EventProgressMeterCancelled += OnCancelled;

            // Cancel is sent before the task starts; DownloadFile switches the meter to Normal as
            // its first step.
            _ProgressMeterCommand(ProgressMeterCommand.Cancel);

            TaskLauncher.SetTask(() =>
            {
                TaskLauncher.UpdateCulture();
                FileFullName = DownloadFile(UpdatePackageFileName);
            });
            // FtpUri must already be set by Init; it is dereferenced here, outside any try block.
            string strUpdateTitle = String.Format(Strings.Update_ProgressBarTitle, FtpUri.Host);

            TaskLauncher.BeginTask(
                ProgressOptions.ProgressMeter | ProgressOptions.ColorAuto | ProgressOptions.ShowTaskBar | ProgressOptions.AlwaysOnTop,
                strUpdateTitle,
                null);

            TaskLauncher.EndTask();

            EventProgressMeterCommand -= TaskLauncher.OnProgressMeterCommand;
            TaskLauncher.EventProgressMeterCancelled -= OnCancelled;
            #endregion

            return FileFullName;
        }

        /// <summary>
        /// Builds the updater arguments and starts Updater.exe from the folder that holds the
        /// package. For example, the Process module with "...\Updates\Process\&lt;guid&gt;\pkg.zip"
        /// gives -file="...\pkg.zip" -type=EEG_STUDIO_PROC. For other module types, -type is empty.
        /// The started process is not waited on.
        /// </summary>
        public void ExecuteUpdate(String UpdateFileFullName)
        {
            if (IsEnabled == false)
            {
                return;
            }

            #region Запуск процесса обновления

            string UpdateType = "";
            if (Program.Module_Type == ApplicationModuleType.Input)
            {
                UpdateType = "EEG_STUDIO_INPUT";
            }
            else if (Program.Module_Type == ApplicationModuleType.Process)
            {
                UpdateType = "EEG_STUDIO_PROC";
            }

            string dir_path = Path.GetDirectoryName(UpdateFileFullName);
            String UpdateExecFile = Path.Combine(dir_path, "Updater.exe");

            if (CreateUpdateTool(UpdateExecFile) == true)
            {
                String ToolParameters = String.Format("-file=\"{0}\" -type={1}", UpdateFileFullName, UpdateType);
                Boolean res = TryToExecuteUpdateTool(UpdateExecFile, ToolParameters);
                if (res == false)
                {
                    ErrorCode = EEG9ErrorCode.ApplicationStartError;
                }
            }
            else
            {
                ErrorCode = EEG9ErrorCode.ApplicationStartError;
            }
            #endregion
        }

        /// <summary>
        /// UseShellExecute is false, so FileName is started directly as an executable. A missing
        /// file makes Start throw, which turns into false here and then into ApplicationStartError
        /// in the caller.
        /// </summary>
        private Boolean TryToExecuteUpdateTool(String FileName, String Arguments)
        {
            Boolean IsSuccess = true;
            try
            {
                ProcessStartInfo StartInfo = new ProcessStartInfo
                {
                    FileName = FileName,
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    Arguments = Arguments
                };
                Process proc = new Process { StartInfo = StartInfo };
                proc.Start();
            }
            catch (Exception)
            {
                IsSuccess = false;
            }
            return IsSuccess;
        }

        /// <summary>
        /// Sends an FTP name listing and splits the reply on Environment.NewLine.
        /// StringSplitOptions.None keeps empty entries, so a trailing line break adds a final ""
        /// that FindVersionGreaterThan simply fails to match. An empty reply returns null with
        /// NoUpdatePackagesAvailable; network errors are mapped by ProcessWebException.
        /// </summary>
        private IEnumerable<String> GetListDirectory(Uri FtpDirectory)
        {
            IEnumerable<String> list = null;
            try
            {
                FtpRequest = CreateFtpWebRequest(FtpDirectory, WebRequestMethods.Ftp.ListDirectory);

                using (WebResponse response = FtpRequest.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        String resp = reader.ReadToEnd();

                        if (string.IsNullOrEmpty(resp) == false)
                        {
                            list = resp.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                        }
                        else
                        {
                            ErrorCode = EEG9ErrorCode.NoUpdatePackagesAvailable;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                ProcessWebException(ex);
            }
            catch (Exception)
            {
                ErrorCode = EEG9ErrorCode.ApplicationRuntimeError;
            }

            return list;
        }

        private PackageInfo FindVersionGreaterThan(IEnumerable<String> Files, String CurrentVersion = "0.0.0.0")
        {
            String VersionString = String.Empty;

            Version x = null;
            PackageInfo update_package = null;
            Boolean HasUpdate = false;

            if (Version.TryParse(CurrentVersion, out x))
            {
                foreach (String FileName in Files)
                {
                    String VersionPattern = @"\d+\.\d+\.\d+";
                    Regex VersionRex = new Regex(VersionPattern);
                    foreach (Match m in VersionRex.Matches(FileName))
                    {
                        String s = m.Value;
                        if (string.IsNullOrWhiteSpace(s) == false)
                        {
                            Version vt = new Version(m.Value);
                            if (vt > x)
                            {
                                HasUpdate = true;
                                x = vt;
                                VersionString = FileName;
                            }
                        }
                    }
                }
            }

            if (HasUpdate == true)
            {
                update_package = new PackageInfo
                {
                    FileName = VersionString,
                    Version = x.ToString()
                };
            }

            return update_package;
        }

        /// <summary>
        /// Issues two requests, first GetFileSize and then DownloadFile, and each one replaces
        /// FtpRequest so a cancel aborts the live one. Returns the local path, or an empty string
        /// after any failure.
        /// </summary>
        private String DownloadFile(String UpdatePackageFileName)
        {
            _ProgressMeterCommand(ProgressMeterCommand.Normal);

            // Creates a fresh GUID subfolder before the try block.
            String localFileName = GetLocalUpdateFileName(UpdatePackageFileName);

            try
            {
                Uri uri = new Uri(FtpUri, UpdatePackageFileName);
                long fileSize = 0;

                FtpRequest = CreateFtpWebRequest(uri, WebRequestMethods.Ftp.GetFileSize);
                using (WebResponse response = FtpRequest.GetResponse())
                {
                    fileSize = response.ContentLength;
                }

                _ProgressMeterCommand(ProgressMeterCommand.Initialize, 0, Strings.Update_ProgressBarText);

                FtpRequest = CreateFtpWebRequest(uri, WebRequestMethods.Ftp.DownloadFile);
                using (FtpWebResponse response = (FtpWebResponse)FtpRequest.GetResponse())
                using (FileStream fs = File.Create(localFileName))
                using (Stream ftpStream = response.GetResponseStream())
                {
                    // Data is copied in 1 MiB chunks, and the meter is updated after every chunk.
                    byte[] data = new byte[1024 * 1024];
                    int offset = 0;
                    int readAmount;
                    int prevProgressValue = 0;
                    while ((readAmount = ftpStream.Read(data, 0, data.Length)) > 0)
                    {
                        fs.Write(data, 0, readAmount);
                        offset += readAmount;
                        // The reported size is the denominator: with 5,000,000 bytes, the first
                        // 1,048,576-byte chunk gives 104,857,600 / 5,000,000 = 20 after
                        // truncation.
                        int progressValue = (int)(offset * 100.0 / fileSize);
                        if (prevProgressValue != progressValue)
                        {
                            prevProgressValue = progressValue;
                        }
                        _ProgressMeterCommand(ProgressMeterCommand.Normal, prevProgressValue);
                    }
                }
            }
            catch (WebException ex)
            {
                ProcessWebException(ex);
                localFileName = string.Empty;
            }
            catch (Exception)
            {
                ErrorCode = EEG9ErrorCode.ApplicationRuntimeError;
                localFileName = string.Empty;
            }

            return localFileName;
        }

        #region _ProgressMeterCommand

        /// <summary>
        /// Sends the command with the task launcher as the sender.
        /// </summary>
        private void _ProgressMeterCommand(ProgressMeterCommand Command, long Value = 0, String Text = null)
        {
            if (EventProgressMeterCommand != null)
                EventProgressMeterCommand(TaskLauncher, new ProgressMeterCommandEventArgs(Command, Value, Text));
        }

        /// <summary>
        /// Subscribed only during DownloadUpdate. Aborting makes a pending FTP call throw a
        /// WebException with RequestCanceled, which ends up as UpdateRequestCanceled.
        /// </summary>
        public void OnCancelled(Object sender, EventArgs e)
        {
            CancelOperation();
        }
        #endregion

        #region ProcessWebException

        /// <summary>
        /// Turns the WebException status into an update error code. ProtocolError covers error
        /// replies from the FTP server, such as a missing file; any status not listed becomes
        /// UpdateFtpUnknownError.
        /// </summary>
        private void ProcessWebException(WebException ex)
        {
            #region Switch-case

            if (ex.Status == WebExceptionStatus.RequestCanceled)
            {
                ErrorCode = EEG9ErrorCode.UpdateRequestCanceled;
            }
            else if (ex.Status == WebExceptionStatus.ConnectFailure)
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpConnectFailure;
            }
            else if (ex.Status == WebExceptionStatus.NameResolutionFailure)
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpNameResolutionFailure;
            }
            else if (ex.Status == WebExceptionStatus.Timeout)
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpTimeout;
            }
            else if (ex.Status == WebExceptionStatus.ReceiveFailure)
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpReceiveFailure;
            }
            else if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpProtocolError;
            }
            else
            {
                ErrorCode = EEG9ErrorCode.UpdateFtpUnknownError;
            }
            #endregion
        }
        #endregion

        #region CreateFtpWebRequest

        /// <summary>
        /// RequestUri must use the ftp scheme, or the cast throws, and callers record that as
        /// ApplicationRuntimeError. A null Proxy means no proxy is used. Timeout (7000 ms) limits
        /// waiting for a response, and RWTimeout (5000 ms) limits each stream read.
        /// </summary>
        private FtpWebRequest CreateFtpWebRequest(Uri RequestUri, String Method, Int32 Timeout = 7000, Int32 RWTimeout = 5000, IWebProxy Proxy = null)
        {
            FtpWebRequest request = null;

            request = (FtpWebRequest)WebRequest.Create(RequestUri);
            request.Proxy = Proxy;
            request.Timeout = Timeout;
            request.ReadWriteTimeout = RWTimeout;
            request.Method = Method;

            return request;
        }
        #endregion

        #region AbortDownload

        private void CancelOperation()
        {
            if (FtpRequest != null)
            {
                FtpRequest.Abort();
            }
        }
        #endregion

        #region GetLocalUpdateFileName

        /// <summary>
        /// Each call makes a new GUID subfolder, so repeated downloads of the same name never
        /// collide. For example, "pkg.zip" becomes UpdatesPath\&lt;guid&gt;\pkg.zip, and an empty
        /// name becomes "&lt;guid&gt;.exe". CreateDirectory also creates any missing parent
        /// folders.
        /// </summary>
        public String GetLocalUpdateFileName(String FileName = "")
        {
            if (string.IsNullOrEmpty(FileName) == true)
            {
                FileName = string.Format("{0}.exe", Guid.NewGuid());
            }
            String subdir_name = Path.Combine(UpdatesPath, Guid.NewGuid().ToString());

            if (Directory.Exists(subdir_name) == false)
            {
                Directory.CreateDirectory(subdir_name);
            }
            return Path.Combine(subdir_name, FileName);
        }
        #endregion

        #region CleanUp

        /// <summary>
        /// Deletes recursively. A failure, such as a file still in use, is ignored so that Init can
        /// carry on.
        /// </summary>
        private void CleanUp()
        {
            // Удаляем весь каталог, с обновлениями.
            if (Directory.Exists(UpdatesPath) == true)
            {
                try
                {
                    Directory.Delete(UpdatesPath, true);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region ExtractResource

        /// <summary>
        /// Copies a manifest resource, given by its full manifest name, to path through a buffer
        /// sized to the stream length.
        /// </summary>
        private void ExtractResource(String resource, String path)
        {
            Stream stream = this.GetType().Assembly.GetManifestResourceStream(resource);
            Byte[] data = new Byte[stream.Length];
            stream.Read(data, 0, data.Length);
            File.WriteAllBytes(path, data);
        }

        #endregion

        #region CreateUpdateTool

        /// <summary>
        /// Reports true without checking or writing ExecFile, so ExecuteUpdate always goes on to
        /// the start attempt.
        /// </summary>
        private bool CreateUpdateTool(String ExecFile)
        {
            bool ExecFileExists = true;

            return ExecFileExists;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// FileName is the listing entry exactly as the server returned it; Version is the three-part
    /// number matched in it, such as "9.2.0".
    /// </summary>
    internal class PackageInfo
    {
        public String Version { get; set; }
        public String FileName { get; set; }
        /// <summary>
        /// Empty fields are left out, so a package with neither field set gives an empty string.
        /// </summary>
        public override string ToString()
        {
            String s = string.Empty;

            if (string.IsNullOrEmpty(FileName) == false)
            {
                s += String.Format("Package file name = {0}{1}", FileName, Environment.NewLine);
            }

            if (string.IsNullOrEmpty(Version) == false)
            {
                s += String.Format("Package version = {0}{1}", Version, Environment.NewLine);
            }

            return s;
        }
    }

    /// <summary>
    /// Package is null when the listing succeeded but contained nothing newer than CurrentVersion.
    /// </summary>
    internal class UpdatesInfo
    {
        public String CurrentVersion { get; set; }
        public PackageInfo Package { get; set; }
        public IEnumerable<string> ListDirectory { get; set; }
        /// <summary>
        /// Prints every listing entry on its own line, including empty ones produced by the split,
        /// followed by either the package details or a "no update" line.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            if (string.IsNullOrEmpty(CurrentVersion) == false)
            {
                s += String.Format("Current version = {0}{1}", CurrentVersion, Environment.NewLine);
            }

            if (ListDirectory != null)
            {
                foreach (String line in ListDirectory)
                {
                    s += String.Format("{0}{1}", line, Environment.NewLine);
                }
            }

            if (Package != null)
            {
                s += Package.ToString();
            }
            else
            {
                s += "No update package is available!";
            }

            return s;
        }
    }
}
