/*
 * Checks an update service for a newer build of the application, shows its release notes and
 * downloads the installer the user picks. It also keeps the check schedule and the last findings
 * in an XML settings file between runs. ScheduleApplicationUpdate loads the one static
 * UpdateConfig that all static members share. The background check (CheckNewVersionAsync) or the
 * interactive one (CheckForUpdates, then FindUpdates) fills it in, and it is saved after a check
 * gets a server answer and after ProcessNewVersion shows its dialog. Both checks fetch the XML
 * file list through GetFiles, keep "EEGStudio" entries sorted newest first, and preload
 * language-matched release notes before any dialog shows them. Separate instance methods fetch
 * firmware info and firmware bytes from a SOAP service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using System.IO;

using EEG.Expert;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

using NLog;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Most members are static and work on the shared config; only the firmware methods are
    /// instance members, and they depend on the service address field alone.
    /// </summary>
    public class AppUpdateManager
    {
        /// <summary>
        /// Starts with defaults (enabled, 7-day interval, default host) and is replaced when
        /// ScheduleApplicationUpdate finds Update.xml; code that runs before that uses these
        /// defaults.
        /// </summary>
        private static UpdateConfig config = new UpdateConfig();
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static readonly Version EEGStudioCurrentVersion = new Version("0.0.0.0");

        public static Version LastVersion { get; private set; } = new Version("0.0.0.0");

        /// <summary>
        /// Set by ScheduleApplicationUpdate from the server entry cached in config, so it reflects
        /// the last saved check and not a live query.
        /// </summary>
        public static bool NewVersionOnServer { get; internal set; } = false;

        static AppUpdateManager()
        {
            if (Version.TryParse(UpdateInfo.VERSION, out Version appVersion))
            {
                EEGStudioCurrentVersion = appVersion;
            }
        }

        /// <summary>
        /// Reads the persisted flag that CheckNewVersionAsync raises when it finds a newer build
        /// and ProcessNewVersion clears once the dialog has been shown; false if config is null.
        /// </summary>
        public static bool UpdateAvailable
        {
            get
            {
                bool needUpdate = false;
                if (config != null)
                    needUpdate = config.ShowUpdateAvailable;

                return needUpdate;
            }
        }

        /// <summary>
        /// Reloads settings from disk and returns whether a new server check is due. Example:
        /// interval 7, last check 10 days ago gives 10 &gt; 7, so true; 3 days ago gives false
        /// unless ForceUpdate is set. When updates are disabled it returns false and leaves
        /// NewVersionOnServer unchanged.
        /// </summary>
        public static bool ScheduleApplicationUpdate()
        {
            logger.Trace("ScheduleApplicationUpdate()");
            string path = UpdateConfig.ConfigFile;
            // A missing file keeps the current config; LoadFrom itself returns defaults on a read
            // or parse error, and the null check below keeps later reads of config from meeting
            // null.
            if (File.Exists(path))
                config = UpdateConfig.LoadFrom(path);

            if (config == null)
                config = new UpdateConfig();

            bool bUpdateApplicationOnProgramRestart = false;

            if (config.UpdateEnabled)
            {
                DateTime lastUpdateDate = config.LastUpdateDate;

                // MinValue means no check was ever stamped, or the stored LastUpdate text did not
                // parse, so a check is due at once.
                if (lastUpdateDate == DateTime.MinValue)
                {
                    bUpdateApplicationOnProgramRestart = true;
                }
                else
                {
                    DateTime dtNow = DateTime.Now;

                    double totalDays = (dtNow - lastUpdateDate).TotalDays;
                    int updateInterval = config.UpdateInterval;

                    // A negative span (last check stamped in the future, e.g. after a clock
                    // change) also counts as due, so a wrong stamp cannot block checks.
                    if (totalDays < 0 || totalDays > updateInterval)
                    {
                        bUpdateApplicationOnProgramRestart = true;
                    }
                }

                // ForceUpdate overrides the interval result but not UpdateEnabled.
                if (config.ForceUpdate)
                    bUpdateApplicationOnProgramRestart = true;

                // With no server entry cached yet the method returns true straight away, whatever
                // the interval gave, so the first check gets scheduled.
                if (config.LatestEEGStudioOnServerFileInfo != null)
                {
                    Version fileVersion = config.LatestEEGStudioOnServerFileInfo.Version;
                    NewVersionOnServer = fileVersion > EEGStudioCurrentVersion;
                }
                else
                    return true;

            }

            return bUpdateApplicationOnProgramRestart;
        }

        /// <summary>
        /// Background check with no UI, run on a thread-pool thread. It records the newest
        /// "EEGStudio" entry in config when that entry is newer than the running build, raises
        /// ShowUpdateAvailable and stamps and saves config only when the server answered. A failed
        /// request therefore leaves LastUpdateDate unchanged, and the next
        /// ScheduleApplicationUpdate still reports a check as due. Unlike ProcessUpdateInfos, it
        /// does not filter entries by Parameters.
        /// </summary>
        public static Task CheckNewVersionAsync()
        {
            logger.Trace("CheckNewVersionAsync()");
            return Task.Run(() =>
            {
                List<UpdateFileInfo> eegStudioFiles = new List<UpdateFileInfo>();

                IEnumerable<UpdateFileInfo> files = GetFiles();
                if (files != null) //server responsed
                {
                    // Version is null for unparsable text, and the default comparer treats null as
                    // smallest, so such entries sort last when descending.
                    eegStudioFiles = files.Where(f => f.FileType == "EEGStudio").OrderByDescending(f => f.Version).ToList();

                    if (eegStudioFiles.Count() > 0)
                    {
                        UpdateFileInfo file = eegStudioFiles.FirstOrDefault();
                        if (file != null)
                        {
                            if (file.Version > EEGStudioCurrentVersion)
                            {
                                string langName = GetCurrentLang();
                                FileDescription description = GetFileDescription(file, langName);
                                if (description != null)
                                {
                                    // The notes attachment is fetched by its id, read into memory,
                                    // decoded as UTF-8 and cut to 1,048,576 characters. Because
                                    // description is an element of file.Descriptions and file is
                                    // stored in config below, the text is saved into Update.xml
                                    // and ProcessUpdateAvailable can show it later.
                                    string updateServiceHost = config.UpdateServiceHost;
                                    string url = updateServiceHost + "/GetAttachmentById/" + description.Id;

                                    Uri uri = new Uri(url);
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        try
                                        {
                                            Task task = DownloadFileAsync(uri, ms, CancellationToken.None);
                                            // Blocks this worker thread until the download ends;
                                            // GetAwaiter().GetResult() rethrows the inner
                                            // exception rather than an AggregateException.
                                            task.GetAwaiter().GetResult();
                                            string content = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                                            int maxLimit = 1048576;
                                            if (content.Length > maxLimit)
                                                content = content.Substring(0, maxLimit);
                                            description.Content = content;
                                        }
                                        catch (Exception ex)
                                        {
                                            // A notes download failure is only logged; the newer
                                            // version is still recorded, just without preloaded
                                            // notes.
                                            logger.Debug(ex);
                                        }
                                    }
                                }

                                config.LatestEEGStudioOnServerFileInfo = file;
                                config.ShowUpdateAvailable = true;
                            }
                        }
                    }

                    // Stamped whenever the server answered, even if nothing newer was found, so
                    // the next check waits a full interval.
                    config.LastUpdateDate = DateTime.Now;
                    config.Save();
                }
            });
        }

        /// <summary>
        /// Interactive check. It runs the modal search, then refreshes the active document form's
        /// update controls so the notice matches the flag that ProcessNewVersion may have cleared.
        /// </summary>
        public static void CheckForUpdates()
        {
            logger.Trace("CheckForUpdates()");
            FindUpdates();

            // следует ли обновить текст в элементах UI формы
            // проще всего обновить уведомление
            DocumentForm activeDocumentForm = Program.FormManager.ActiveDocumentForm;
            if (activeDocumentForm != null)
            {
                activeDocumentForm.SetupUpdateControls();
            }
        }

        /// <summary>
        /// Shows a marquee progress dialog and runs the search in a task that starts only from the
        /// Shown event, once the modal loop is running. The continuation is scheduled on the
        /// synchronization context captured here, closes the dialog and so ends ShowDialog. It must
        /// be called from the UI thread, because FromCurrentSynchronizationContext needs a current
        /// context.
        /// </summary>
        private static void FindUpdates()
        {
            string caption = Strings.Update_progress_Title;
            string message = Strings.Update_progress_Searching;
            ProgressOptions options = ProgressOptions.MarqueeProgressBarStyle | ProgressOptions.TaskBarProgressIconVisible;
            ProgressFormEx form = new ProgressFormEx() { CloseEnabled = true, StartPosition = FormStartPosition.CenterParent };
            form.progressBar.MarqueeAnimationSpeed = 7;
            IProgressAffordable progressFormInterface = (IProgressAffordable)form;
            progressFormInterface.UpdateProgressText(message, false);
            progressFormInterface.InitializeEx(caption, options, null);
            // InitializeEx ties closing to the cancel option, which is not set: closable again, so
            // the end of the search and the user can close the window.
            form.CloseEnabled = true;
            // Cancel only sets this flag; the running task is not interrupted, and its result is
            // discarded after the dialog closes.
            bool isCanceled = false;
            Action<bool> cancelTask = (userClosing) =>
            {
                isCanceled = true;
            };
            // Version text and language are worked out here on the UI thread and captured, so the
            // worker uses these values.
            string currentVersion = EEGStudioCurrentVersion.ToString();
            string currentLangName = GetCurrentLang();
            Task<UpdateFileInfo> checkUpdateTask = new Task<UpdateFileInfo>(() =>
            {
                List<UpdateFileInfo> eegStudioFiles = new List<UpdateFileInfo>();

                IEnumerable<UpdateFileInfo> files = GetFiles();
                if (files != null) //server responsed
                {
                    eegStudioFiles = files.Where(f => f.FileType == "EEGStudio").OrderByDescending(f => f.Version).ToList();
                }

                // With no server answer the list is empty, ProcessUpdateInfos does nothing and the
                // result is null, which later shows the "no updates" message.
                UpdateFileInfo updateFileInfo = ProcessUpdateInfos(currentVersion, eegStudioFiles);
                if (updateFileInfo != null)
                {
                    FileDescription description = GetFileDescription(updateFileInfo, currentLangName);
                    if (description != null)
                    {
                        string updateServiceHost = config.UpdateServiceHost;
                        string url = updateServiceHost + "/GetAttachmentById/" + description.Id;

                        Uri uri = new Uri(url);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            try
                            {
                                Task task = DownloadFileAsync(uri, ms, CancellationToken.None);
                                task.GetAwaiter().GetResult();
                                string content = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                                int maxLimit = 1048576;
                                if (content.Length > maxLimit)
                                    content = content.Substring(0, maxLimit);
                                description.Content = content;
                            }
                            catch(Exception ex)
                            {
                                logger.Debug(ex);
                            }
                        }
                    }
                }

                return updateFileInfo;
            });

            // ContinueWith with default options runs whether the task succeeded or faulted, so the
            // dialog closes in every case.
            checkUpdateTask.ContinueWith(t =>
            {
                if (form != null)
                {
                    form.Close();
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

            form.Shown += (o, a) =>
            {
                checkUpdateTask.Start();
            };
            form.buttonCancel.Click += (o, a) =>
            {
                cancelTask(true);
            };
            // While the search runs, a close request is refused and only marks cancellation; by
            // the time the continuation calls Close the task has finished, so that close goes
            // through.
            form.FormClosing += (o, a) =>
            {
                if (checkUpdateTask.Status == TaskStatus.Running)
                {
                    a.Cancel = true;
                    cancelTask(a.CloseReason == CloseReason.UserClosing);
                }
            };
            form.ShowDialog();

            // On success either the new-version dialog or the "no updates" message is shown. Then
            // config is stamped and saved, and ScheduleApplicationUpdate re-reads the saved file
            // so NewVersionOnServer reflects this check.
            if (!checkUpdateTask.IsFaulted && !isCanceled)
            {
                UpdateFileInfo newerVersion = checkUpdateTask.Result;
                if (newerVersion != null)
                {
                    ProcessNewVersion(newerVersion);
                }
                else
                {
                    string content = Strings.Update_Error_NoUpdates_Text;
                    MBox.ShowSplitted(content, System.Drawing.SystemIcons.Information);
                }

                config.LastUpdateDate = DateTime.Now;
                config.Save();

                ScheduleApplicationUpdate();
            }
            else
            {
                // A cancelled search that did not fault shows nothing and leaves LastUpdateDate
                // unchanged.
                if (checkUpdateTask.IsFaulted)
                {
                    AggregateException error = checkUpdateTask.Exception;
                    logger.Error(error.Message);
                    string content = Strings.Update_Error_UpdatesError_Text;
                    MBox.ShowSplitted(content, System.Drawing.SystemIcons.Error);
                }
            }
        }

        /// <summary>
        /// Picks the first description whose Name ends with the two-letter language code, ignoring
        /// case, in list order. If none matches, it tries the fallback language, e.g. "uk" falls
        /// back to "ru" and "de" to "en". It returns null when there are no descriptions or neither
        /// code matches.
        /// </summary>
        private static FileDescription GetFileDescription(UpdateFileInfo info, string langName)
        {
            FileDescription fileDescription = null;

            List<FileDescription> descriptions = info.Descriptions;
            if (descriptions != null && descriptions.Count > 0)
            {
                fileDescription = descriptions.FirstOrDefault(d => d.Name.EndsWith(langName, StringComparison.OrdinalIgnoreCase));
                if (fileDescription == null)
                {
                    string defaultLang = GetDefaultLang(langName);
                    fileDescription = descriptions.FirstOrDefault(d => d.Name.EndsWith(defaultLang, StringComparison.OrdinalIgnoreCase));
                }
            }
            return fileDescription;
        }

        /// <summary>
        /// Ukrainian falls back to Russian notes; every other language, English included, falls
        /// back to "en".
        /// </summary>
        private static string GetDefaultLang(string lang)
        {
            string defaultLang = "en";

            if (lang.Equals("uk", StringComparison.OrdinalIgnoreCase))
                defaultLang = "ru";

            return defaultLang;
        }

        /// <summary>
        /// Maps the application's language setting to a culture name and returns its two-letter ISO
        /// code, e.g. a culture "ru-RU" gives "ru", which GetFileDescription matches against name
        /// suffixes.
        /// </summary>
        private static string GetCurrentLang()
        {
            LanguageID lang = Config.Data.Language;
            string cultureName = LanguageData.GetCultureID(lang);

            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(cultureName);
            string langName = culture.TwoLetterISOLanguageName;

            return langName;
        }

        /// <summary>
        /// Expects the list sorted newest first. Outside test mode only entries with empty
        /// Parameters qualify; e.g. with 9.3 (Parameters set) and 9.2 (empty), normal mode picks
        /// 9.2 and test mode picks 9.3. It returns the pick only when it is newer than the running
        /// build, but caches it in config either way.
        /// </summary>
        private static UpdateFileInfo ProcessUpdateInfos(string currentVersion, IEnumerable<UpdateFileInfo> eegStudioFiles)
        {
            UpdateFileInfo result = null;

            if (eegStudioFiles.Count() > 0)
            {
                // The text comes from EEGStudioCurrentVersion.ToString(), so this parse gives back
                // that same version.
                _ = Version.TryParse(currentVersion, out Version currentFileVersion);

                UpdateFileInfo newerVersion = null;
                if (! Program.TestModeEnabled)
                {
                    IEnumerable<UpdateFileInfo> serverFiles = eegStudioFiles.Where(f => String.IsNullOrEmpty(f.Parameters));
                    newerVersion = serverFiles.FirstOrDefault();
                }
                else
                {
                    newerVersion = eegStudioFiles.FirstOrDefault();
                }

                if (newerVersion != null && newerVersion.Version > currentFileVersion)
                {
                    logger.Trace($"{newerVersion.Version} > {currentFileVersion} update required!");
                    result = newerVersion;
                }
                // Cached even when not newer, so ScheduleApplicationUpdate can compare versions on
                // the next run without asking the server.
                config.LatestEEGStudioOnServerFileInfo = newerVersion;
            }
            return result;
        }

        /// <summary>
        /// Shows the new-version dialog for the server entry cached in config, using the notes
        /// preloaded by an earlier background check; processUpdate is returned as initialised.
        /// </summary>
        public static bool ProcessUpdateAvailable()
        {
            logger.Trace("ProcessUpdateAvailable()");
            bool processUpdate = false;

            if (config != null)
            {
                UpdateFileInfo latestEEGStudioOnServerFileInfo = config.LatestEEGStudioOnServerFileInfo;
                ProcessNewVersion(latestEEGStudioOnServerFileInfo);
            }
            return processUpdate;
        }

        /// <summary>
        /// Builds the dialog header from the version, and the body from the entry's
        /// semicolon-separated Description, e.g. "Fix A;;Fix B" becomes "Fix A\r\nFix B\r\n"
        /// because empty parts are dropped. Preloaded notes with content replace that body
        /// entirely. Whatever the user chooses, ShowUpdateAvailable is cleared and saved so the
        /// same notice is not raised again.
        /// </summary>
        private static void ProcessNewVersion(UpdateFileInfo newerVersion)
        {
            string content = string.Format(Strings.Update_NewVersion, newerVersion.Version);
            string description = newerVersion.Description;
            string fullDescription = "";
            if (!String.IsNullOrEmpty(description))
            {
                string[] lines = description.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (lines != null && lines.Length > 0)
                {
                    foreach (string line in lines)
                    {
                        fullDescription = fullDescription + line + "\r\n";
                    }
                }
            }

            string langName = GetCurrentLang();
            FileDescription fileDescription = GetFileDescription(newerVersion, langName);
            if (fileDescription != null)
            {
                string content_ = fileDescription.Content;
                if (!String.IsNullOrEmpty(content_))
                    fullDescription = content_;
            }

            var updateDlg = new AppUpdateDlgEx();
            updateDlg.Setup(content, fullDescription);
            var result = updateDlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                string updateServiceHost = config.UpdateServiceHost;
                // The installer is fetched from {host}/GetFileById/{Id}/{Name}, and the entry's
                // Name is also offered as the default file name.
                string url = updateServiceHost + "/GetFileById/" + newerVersion.Id + "/" + newerVersion.Name;
                
                SaveFileDialog dlg = new SaveFileDialog()
                {
                    FileName = newerVersion.Name,
                    Filter = "Application (*.exe)|*.exe"
                };
                DialogResult dialogResult = dlg.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    string fileName = dlg.FileName;
                    try
                    {
                        Uri uri = new Uri(url);
                        // Ok leads to showing the saved file through
                        // Win32.OpenFolderAndSelectItem. A user cancel reports nothing, and other
                        // codes go to ErrorManager; exceptions from the Uri or the call are only
                        // logged.
                        EEG9ErrorCode err_code = DownloadFile(uri, fileName);
                        if (err_code == EEG9ErrorCode.Ok)
                        {
                            try
                            {
                                Win32.OpenFolderAndSelectItem(fileName);
                            }
                            catch (Exception ex)
                            {
                                logger.Error(ex.Message);
                            }
                        }
                        else
                        {
                            if (err_code != EEG9ErrorCode.General_FILE_CANCELLED)
                            {
                                ErrorManager.ProcessError(err_code);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        logger.Error(err.Message);
                    }
                }
            }

            config.ShowUpdateAvailable = false;
            config.Save();
        }

        /// <summary>
        /// Downloads through BackgroundTaskLauncherEx with a percent meter. It writes to a
        /// GUID-named .tmp beside the target and replaces the target only when the transfer was not
        /// cancelled, so a cancel or failure leaves any existing file as it was. It returns Ok,
        /// General_FILE_CAN_NOT_CREATE_FILE or General_FILE_CANCELLED, and cancellation wins over
        /// the other two.
        /// </summary>
        private static EEG9ErrorCode DownloadFile(Uri uri, string fileName, string description = "")
        {
            EEG9ErrorCode result = EEG9ErrorCode.Ok;

            ProgressOptions options = ProgressOptions.AllowClosing | ProgressOptions.ShowProgressMeter 
                | ProgressOptions.UseBreakButton | ProgressOptions.TaskBarProgressIconVisible | ProgressOptions.TopMostWindow;

            BackgroundTaskLauncherEx launcher = new BackgroundTaskLauncherEx();
            bool cancelled = false;

            // The meter's cancel event only sets the flag; the read loop checks it before writing
            // each chunk, so the download stops at the next chunk.
            Action<object,EventArgs> cancellationHandler = (o,e) =>
            {
                cancelled = true;
            };
            try
            {
                launcher.EventProgressMeterCancelled += cancellationHandler.Invoke;
                // A maximum of 100 matches the rounded percentages sent from the loop.
                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetMaximumValue, 100);
                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.ResetMeter, 0);
                bool start = launcher.SetTask(() =>
                {
                    launcher.UpdateCulture();
                    string shortFileName = Win32.CompactPath(fileName, 96);
                    string lbl = String.Format(Strings.Update_progress_Downloading, shortFileName);
                    if (!String.IsNullOrEmpty(description))
                        lbl = description;
                    launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SetUserDefinedLabel, lbl);

                    try
                    {
                        string dir = Path.GetDirectoryName(fileName);
                        // Placing the temp file in the target directory keeps the final File.Move
                        // on the same volume.
                        string name = Guid.NewGuid().ToString("N") + ".tmp";
                        string tmpFile = Path.Combine(dir, name);

                        try
                        {
                            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.ToString());
                            request.Method = "GET";
                            // HttpWebRequest.Timeout covers getting the response (3 s here), not
                            // the later stream reads.
                            request.Timeout = 3000;
                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            {
                                long totalLength = response.ContentLength;

                                int bufferSize = 1048576; //1MBytes
                                byte[] buffer = new byte[bufferSize];
                                using (FileStream fs = File.OpenWrite(tmpFile))
                                {
                                    using (Stream dest = response.GetResponseStream())
                                    {
                                        int progressValue = 0;
                                        long currentLength = 0;
                                        int count = dest.Read(buffer, 0, buffer.Length);
                                        while (count > 0)
                                        {
                                            if (cancelled) 
                                                break;
                                            fs.Write(buffer, 0, count);
                                            currentLength += count;

                                            // The percentage is sent only when its rounded value
                                            // changes; e.g. 3 MB read of 10 MB gives
                                            // Math.Round(30.0) = 30.
                                            int progress = (int)Math.Round((double)currentLength * 100 / totalLength);
                                            if (progress != progressValue)
                                            {
                                                progressValue = progress;
                                                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.IncreaseMeterValue, progressValue);
                                            }

                                            count = dest.Read(buffer, 0, buffer.Length);
                                        }
                                    }
                                    fs.Flush();
                                }
                            }
                            if (! cancelled)
                            {
                                try
                                {
                                    // File.Move fails when the destination exists, so an older
                                    // file at the chosen path is deleted first.
                                    if (File.Exists(fileName))
                                        File.Delete(fileName);

                                    File.Move(tmpFile, fileName);
                                }
                                catch(Exception ex)
                                {
                                    logger.Error(ex.Message);
                                    result = EEG9ErrorCode.General_FILE_CAN_NOT_CREATE_FILE;
                                }
                            }
                        }
                        finally
                        {
                            // After a successful move the temp file is gone; after a cancel,
                            // failure or exception this removes the partial file, and a failed
                            // delete is only logged.
                            try
                            {
                                if (File.Exists(tmpFile))
                                    File.Delete(tmpFile);
                            }
                            catch (Exception ex)
                            {
                                logger.Error(ex.Message);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error(e.Message);
                        result = EEG9ErrorCode.General_FILE_CAN_NOT_CREATE_FILE;
                    }
                });
                if (start)
                {
                    string caption = Strings.Update_progress_Title;
                    launcher.BeginTask(options, caption);
                    launcher.EndTask();
                }

                // Checked after the task, so a cancel overrides an error code set inside it.
                if (cancelled)
                    result = EEG9ErrorCode.General_FILE_CANCELLED;
            }
            finally
            {
                launcher.EventProgressMeterCancelled -= cancellationHandler.Invoke;
            }
            return result;
        }

        /// <summary>
        /// GETs {host}/getfileinfos with a 5 s timeout and deserializes the XML list. Namespaces
        /// are off, so the elements match the serializer's unqualified names, and a null
        /// XmlResolver leaves external resources unresolved. Any error is logged and gives null,
        /// which both callers treat as "server did not respond".
        /// </summary>
        private static IEnumerable<UpdateFileInfo> GetFiles()
        {
            string updateServiceHost = config.UpdateServiceHost;

            IEnumerable<UpdateFileInfo> fileInfos = null;
            string actionGetInfoList = "getfileinfos";
            try
            {
                HttpWebRequest request = WebRequest.CreateHttp(updateServiceHost + "/" + actionGetInfoList);
                request.Timeout = 5000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            using (var xmlReader = new XmlTextReader(reader))
                            {
                                xmlReader.Namespaces = false;
                                xmlReader.XmlResolver = null;
                                XmlSerializer serializer = new XmlSerializer(typeof(ArrayOfFileInfo));
                                ArrayOfFileInfo fileInfo = (ArrayOfFileInfo)serializer.Deserialize(xmlReader);
                                fileInfos = fileInfo.FileInfos;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                 logger.Error(ex.Message);
            }
            return fileInfos;
        }

        /// <summary>
        /// Copies a response body into the caller's stream on a thread-pool thread in 1 MB reads,
        /// without rewinding dest; callers read the bytes with ToArray. Cancellation is checked
        /// between chunks and throws OperationCanceledException. The optional callback gets the
        /// rounded percent only when it changes, and network errors fault the returned task.
        /// </summary>
        private static Task DownloadFileAsync(Uri uri, Stream dest, CancellationToken cancellationToken, Action<int> progress = null)
        {
            return Task.Run(() =>
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.ToString());
                request.Method = "GET";
                request.Timeout = 3000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    long totalLength = response.ContentLength;

                    Console.WriteLine(response.ToString() + " " + totalLength.ToString());
                    int bufferSize = 1048576; //1MBytes
                    byte[] buffer = new byte[bufferSize];
                    using (Stream stream = response.GetResponseStream())
                    {
                        int progressValue = 0;
                        long currentLength = 0;
                        int count = stream.Read(buffer, 0, buffer.Length);
                        while (count > 0)
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }

                            dest.Write(buffer, 0, count);
                            currentLength += count;

                            int p = (int)Math.Round((double)currentLength * 100 / totalLength);
                            if (p != progressValue)
                            {
                                progressValue = p;
                                progress?.Invoke(progressValue);
                            }
                            count = stream.Read(buffer, 0, buffer.Length);
                        }
                    }
                    dest.Flush();
                }

            });
        }

        /// <summary>
        /// Same loop as the stream overload, but with 1 KB reads and writing straight into fileName
        /// through File.OpenWrite, with no temp file.
        /// </summary>
        private static Task DownloadFileAsync(Uri uri, string fileName, CancellationToken cancellationToken, Action<int> progress = null)
        {
            return Task.Run(() =>
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.ToString());
                request.Method = "GET";
                request.Timeout = 3000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    long totalLength = response.ContentLength;

                    Console.WriteLine(response.ToString() + " " + totalLength.ToString());
                    byte[] buffer = new byte[1024];
                    using (FileStream fs = File.OpenWrite(fileName))
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            int progressValue = 0;
                            long currentLength = 0;
                            int count = stream.Read(buffer, 0, buffer.Length);
                            while (count > 0)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cancellationToken.ThrowIfCancellationRequested();
                                }

                                fs.Write(buffer, 0, count);
                                currentLength += count;

                                int p = (int)Math.Round((double)currentLength * 100 / totalLength);
                                if (p != progressValue)
                                {
                                    progressValue = p;
                                    progress?.Invoke(progressValue);
                                }
                                count = stream.Read(buffer, 0, buffer.Length);
                            }
                        }
                        fs.Flush();
                    }
                }

            });
        }

        /// <summary>
        /// Endpoint used by both firmware methods; each call builds a new client for it.
        /// </summary>
        public readonly string UserSupportServiceAddress = "http://localhost:56752/UserSupportService.svc";

        /// <summary>
        /// Builds an unsecured basic HTTP binding with 10 s timeouts and calls the synchronous
        /// proxy on a thread-pool thread. Any failure is rethrown as InvalidOperationException: for
        /// an OperationFault it carries the detail message, or "Unknown error!" when that is null,
        /// and otherwise the exception's message. With ConfigureAwait(false) the code after the
        /// await does not return to the caller's context.
        /// </summary>
        public async Task<FirmawareInfo> GetActualFirmwareInfoAsync(string firmwareType)
        {
            logger.Debug("GetActualFirmwareAsync(...) " + firmwareType);

            FirmawareInfo info = null;
            string error = "";
            try
            {
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
                binding.CloseTimeout = TimeSpan.FromSeconds(10);
                binding.OpenTimeout = TimeSpan.FromSeconds(10);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
                binding.SendTimeout = TimeSpan.FromSeconds(10);

                info = await Task.Run<FirmawareInfo>(() =>
                {
                    var клиент = new UpdateServiceClient(binding, new EndpointAddress(UserSupportServiceAddress));
                    return клиент.GetActualFirmwareInfo(firmwareType);
                }).ConfigureAwait(false);
            }
            catch (System.ServiceModel.FaultException<OperationFault> operationException)
            {
                error = operationException.Detail?.Message ?? "Unknown error!";
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            // An exception whose message is empty is not rethrown; the method then returns null.
            if (!String.IsNullOrEmpty(error))
            {
                logger.Debug(error);
                throw new InvalidOperationException(error);
            }

            return info;
        }

        /// <summary>
        /// Like GetActualFirmwareInfoAsync, but with 20 s timeouts and a 10,485,760-byte limit on
        /// the reply, so larger files fail as InvalidOperationException. The returned stream is
        /// copied into a byte array, and a null stream gives null.
        /// </summary>
        public async Task<byte[]> GetFirmwareStreamAsync(FirmawareInfo info)
        {
            logger.Debug("GetFirmwareStreamAsync(...) " + info?.ToString());

            byte[] fileData = null;
            string error = "";
            try
            {
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
                binding.CloseTimeout = TimeSpan.FromSeconds(20);
                binding.OpenTimeout = TimeSpan.FromSeconds(20);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(20);
                binding.SendTimeout = TimeSpan.FromSeconds(20);
                binding.MaxReceivedMessageSize = 10485760; //10 MB

                fileData = await Task.Run<byte[]>(() =>
                {
                    var клиент = new UpdateServiceClient(binding, new EndpointAddress(UserSupportServiceAddress));
                    System.IO.Stream stream = клиент.GetFirmwareFile(info);
                    byte[] _fileData = null;
                    if (stream != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        stream.CopyTo(ms);
                        _fileData = ms.ToArray();
                    }
                    return _fileData;
                }).ConfigureAwait(false);
            }
            catch (System.ServiceModel.FaultException<OperationFault> operationException)
            {
                error = operationException.Detail?.Message ?? "Unknown error!";
            }
            catch (Exception e)
            {
                error = e.Message;
            }

            if (!String.IsNullOrEmpty(error))
            {
                logger.Debug(error);
                throw new InvalidOperationException(error);
            }

            return fileData;
        }
    }

    /// <summary>
    /// XmlElement on the array maps repeated FileInfo elements directly under the root, with no
    /// wrapper element.
    /// </summary>
    [XmlRoot("ArrayOfFileInfo")]
    public class ArrayOfFileInfo
    {
        [XmlElement("FileInfo")]
        public UpdateFileInfo[] FileInfos { get; set; }
    }

    /// <summary>
    /// One entry in the server list, also stored as LatestFileOnServer in Update.xml.
    /// </summary>
    [XmlRoot("FileInfo")]
    public class UpdateFileInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string FileType { get; set; }

        /// <summary>
        /// Holds the raw "Version" text, so it is written back unchanged when config is saved.
        /// </summary>
        [XmlElement("Version")]
        public string _Version { get; set; }

        /// <summary>
        /// Parsed on every read; null when the text is missing or unparsable.
        /// </summary>
        [XmlIgnore]
        public Version Version
        {
             get
            {
                _ = Version.TryParse(_Version, out Version version);
                return version;
            }
        }
        public string Hash { get; set; }
        /// <summary>
        /// Semicolon-separated change list that ProcessNewVersion splits into lines.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Empty or missing marks a general release; outside test mode ProcessUpdateInfos skips
        /// entries that have a value.
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// Release-note attachments, one per language, told apart by the suffix of their Name.
        /// </summary>
        public List<FileDescription> Descriptions { get; set; }
    }

    /// <summary>
    /// Id fetches the attachment from {host}/GetAttachmentById/{Id}; Content is filled on the
    /// client after download and is serialized with the rest when config is saved.
    /// </summary>
    public class FileDescription
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// Persisted update settings. Public fields and properties are serialized, so the host and
    /// last-check stamp round-trip too.
    /// </summary>
    [Serializable]
    [XmlRoot("UpdateConfig")]
    public class UpdateConfig
    {
        [XmlElement(ElementName = "UpdateEnabled")]
        public bool UpdateEnabled { get; set; } = true;

        [XmlElement(ElementName = "Interval")]
        public int UpdateInterval { get; set; } = 7; //7 days

        /// <summary>
        /// Ignored here and stored through __LastUpdateDate as text in round-trip format.
        /// </summary>
        [XmlIgnore]
        public DateTime LastUpdateDate = DateTime.MinValue;

        [XmlElement(ElementName = "ForceUpdate")]
        public bool ForceUpdate { get; set; }

        [XmlElement(ElementName = "ShowUpdateAvailable")]
        public bool ShowUpdateAvailable { get; set; }

        /// <summary>
        /// A public field with no attribute, serialized under its own name, so a value in
        /// Update.xml replaces this default on load.
        /// </summary>
        public string UpdateServiceHost = "http://updates.example/fileservice.svc";

        [XmlElement(ElementName = "LatestFileOnServer")]
        public UpdateFileInfo LatestEEGStudioOnServerFileInfo { get; set; }

        /// <summary>
        /// The getter writes LastUpdateDate in round-trip form, keeping its Kind. The setter parses
        /// through DateTimeOffset and keeps the wall-clock part without the offset. Unparsable text
        /// leaves MinValue, which ScheduleApplicationUpdate treats as never checked.
        /// </summary>
        [XmlElement(ElementName = "LastUpdate")]

        public string __LastUpdateDate
        {
            get
            {
                return XmlConvert.ToString(LastUpdateDate, XmlDateTimeSerializationMode.RoundtripKind);
            }
            set
            {
                DateTimeOffset result = new DateTimeOffset();
                if (DateTimeOffset.TryParse(value, out result))
                {
                    LastUpdateDate = result.DateTime;
                }
            }
        }

        /// <summary>
        /// Update.xml in the active configuration parameters folder; both Save and
        /// ScheduleApplicationUpdate use this path.
        /// </summary>
        public static string ConfigFile
        {
            get
            {
                string appConfigPath = PathParameters.ActiveConfigurationParametersPath;
                return Path.Combine(appConfigPath, "Update.xml");
            }
        }

        /// <summary>
        /// Overwrites Update.xml (FileMode.Create); errors are swallowed, so a failed save leaves
        /// the old file while memory holds the new values.
        /// </summary>
        public void Save()
        {
            try
            {
                using (SafeFileStream stream = new SafeFileStream(ConfigFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, true))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(UpdateConfig));
                    serializer.Serialize(stream.Stream, this);
                }
            }
            catch (Exception ex){}
        }

        /// <summary>
        /// Returns defaults when the file cannot be opened or parsed, so callers get an instance
        /// unless the deserializer itself returns null.
        /// </summary>
        public static UpdateConfig LoadFrom(string fileName)
        { 
            var instance = new UpdateConfig();
            try
            {
                using(FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer xmlSerializer = CommonData.XmlSerialization.XmlSerializerService.GetXmlSerializer<UpdateConfig>();
                    instance = (UpdateConfig)xmlSerializer.Deserialize(fileStream);
                }
            }
            catch (Exception ex){}
            return instance;
        }
    }
}
