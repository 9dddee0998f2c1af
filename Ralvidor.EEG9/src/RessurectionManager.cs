/*
 * Recovers documents from per-document backup folders under the configured backup path, and prunes
 * those folders. CheckBackUpFolders and CheckBackUpFolder pass each folder to ProcessBackup, which
 * runs DiscoverGARLARAFile on a new instance. That method checks whether the original document
 * still opens and asks the user; otherwise it copies the folder's headers, ERP file and .bin files
 * into a temporary package that then replaces the original. The copy runs as a
 * BackgroundTaskLauncherEx task, and the fields launcher and Cancelled are shared by that task,
 * the cancel handler and the copy callback. RemoveBackups ages folders out by state, and
 * BackupDescription is the snapshot of a folder's files that the other steps read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Packaging;
using System.Text;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData.ERP;
using Ralvidor.CommonData;
using System.IO;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    using System.Windows.Forms;
    /// <summary>
    /// Static members handle enumeration, state checks and removal; an instance exists only for one
    /// DiscoverGARLARAFile run, because the copy progress and cancel flag live in its fields.
    /// </summary>
    public class RessurectionManager
    {
        static bool DebugMessages = false;
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set only when a copy starts; CopyCallBackFunc sends progress through it and skips that
        /// while it is still null.
        /// </summary>
        BackgroundTaskLauncherEx launcher = null;
        /// <summary>
        /// Written by OnCancelled, by a failed CopyFile inside the task, and read by
        /// CopyCallBackFunc and after the task ends; reset to false just before a copy.
        /// </summary>
        bool Cancelled;
        /// <summary>
        /// Used twice: as the byte size per progress step when the step total is counted, and as an
        /// argument to CommonProc.CopyFile.
        /// </summary>
        private long FileTransferSplitFactor = 100000;

        /// <summary>
        /// Reads the headers of one backup folder, checks whether the original document still
        /// opens, asks the user unless ForceRestoreMode is set, and then copies headers, ERP data
        /// and binaries into a temporary package that replaces the original. ResultFileName gets
        /// TargetGARLARAFileName, or the document path from a header when that is empty.
        /// </summary>
        private BackupProcessResult DiscoverGARLARAFile(BackupDescription bdesc, string TargetGARLARAFileName, ref string ResultFileName, bool ForceRestoreMode)
        {
            logger.Info("BackUp: Try to recover: " + bdesc.ToString());

            List<FileTransferNames> FileTransferList = new List<FileTransferNames>();


            // Starts as the caller's target; headers can fill it only when the caller passed null
            // or an empty string.
            ResultFileName = TargetGARLARAFileName;
            string nameheader_source;
            string nameheader_source_reserved;


            PatientInformation basePi = null;
            var ResultInformationFlag = false;

            // The main header is read first, so its patient information and document path take
            // priority over the reserved header.
            nameheader_source = CommonProc.IncludeSeparator(bdesc.FullPath) + "_header.xml";
            if (File.Exists(nameheader_source))
            {
                GARLARARoot srcroot = (GARLARARoot)GARLARADocument.ReadHeaderObject(typeof(GARLARARoot), nameheader_source, null, true, false);

                if(srcroot != null)
                {
                    basePi = srcroot.PatientInfo;
                    // Queued under its own file name, so it lands in the package as _header.xml.
                    FileTransferList.Add(new FileTransferNames(nameheader_source));

                    if (string.IsNullOrEmpty(ResultFileName)) 
                    {
                        ResultFileName = srcroot.PatientInfo.GetValue(PatInfoID.DocumentPath);
                    }
                    ResultInformationFlag = true;
                }
            }

            // The reserved header is always queued under its own name when it parses. If the main
            // header was missing or unreadable, it is also queued a second time with the main
            // header's name as destination, so the package still gets a _header.xml.
            nameheader_source_reserved = CommonProc.IncludeSeparator(bdesc.FullPath) + "_header_reserved.xml";
            if (File.Exists(nameheader_source_reserved))
            {
                GARLARARoot srcroot = (GARLARARoot)GARLARADocument.ReadHeaderObject(typeof(GARLARARoot), nameheader_source_reserved, null, true, false);
                if (srcroot != null)
                {
                    // Patient information from the reserved header is used for the prompt only
                    // when the main header gave none.
                    if (basePi == null) basePi = srcroot.PatientInfo;
                    FileTransferList.Add(new FileTransferNames(nameheader_source_reserved));

                    if (!ResultInformationFlag)
                    {
                        FileTransferList.Add(new FileTransferNames(nameheader_source_reserved, Path.GetFileName(nameheader_source)));
                        if (string.IsNullOrEmpty(ResultFileName))
                        {
                            ResultFileName = srcroot.PatientInfo.GetValue(PatInfoID.DocumentPath);
                        }
                        ResultInformationFlag = true;
                    }
                }
            }

            // Becomes true only when the original file opens and closes without an exception;
            // forced restores never set it, so they always go on to replace the file.
            var ValidationFlag = false;

            if (!String.IsNullOrEmpty(ResultFileName))
            {
                logger.Info("Backup: Validating original file: " + ResultFileName);
                if (File.Exists(ResultFileName) && !ForceRestoreMode)
                {
                    try
                    {
                        // A true result for CheckFile ends recovery at once with
                        // DocumentAlreadyOpened, before any open attempt or prompt.
                        if (QuadInstanceApplication.ExecuteActionForOtherModule(ResultFileName, ModuleActionCode.CheckFile)) return BackupProcessResult.DocumentAlreadyOpened;

                        GARLARADocument doc = new GARLARADocument();
                        // The finally closes the document even when OpenDocument throws; the
                        // exception still reaches the outer catch.
                        try
                        {
                            doc.OpenDocument(ResultFileName, true);
                        }
                        finally
                        {
                            doc.CloseDocument();
                        }
                        ValidationFlag = true;
                    }
                    catch (Exception exc)
                    {
                        uint ecode;
                        string ebuf;
                        // The exception is turned into a numeric code, then cast to EEG9ErrorCode
                        // to pick the outcome.
                        CommonProc.RetrieveEncodedExceptionData(exc, out ecode, out ebuf);
                        EEG9ErrorCode errcode = (Essentials.EEG9ErrorCode)ecode;

                        logger.Info("Backup: Validating original file open exception: " + exc.ToString());
                        // Errors that ErrorManager counts as recoverable are neither reported nor
                        // returned, so recovery goes on with ValidationFlag false. The same holds
                        // for other errors, which are reported and then also go on to restore.
                        // Only LicenseExpired and a corrupt format stop recovery here.
                        if (!ErrorManager.IsResurrectPossibleError(errcode))
                        {
                            if (errcode == EEG9ErrorCode.LicenseExpired)
                            {
                                return BackupProcessResult.LicenseExpired;
                            }
                            else if (errcode == EEG9ErrorCode.DocumentInvalidOrCorruptedFileFormat)
                            {
                                ErrorManager.ProcessError(exc);
                                return BackupProcessResult.GARLARAInvalid;
                            }
                            else
                            {
                                ErrorManager.ProcessError(exc);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no name from the caller or the headers, the document is restored to a new
                // temporary name, and that path is returned through ResultFileName.
                ResultFileName = CommonProc.GenerateTemporaryFileName(PathParameters.TemporaryFilesPath, ".tmp", false);
            }


            // In forced mode no prompt is shown and the restore proceeds as if the user chose to
            // restore.
            if(!ForceRestoreMode)
            {
                StringBuilder sb_msg = new StringBuilder();

                // The prompt text is the target path, followed on a new line by the patient id and
                // exam date in parentheses when either is known, for example "\n(ID42 <date>)". A
                // date of DateTime.MinValue counts as unknown.
                if (!string.IsNullOrEmpty(ResultFileName))
                {
                    sb_msg.Append(ResultFileName);
                }

                if (basePi != null)
                {
                    StringBuilder sb_add = new StringBuilder();

                    string s = (string)basePi.GetValue(PatInfoID.PatientId);
                    if (s != null) sb_add.Append(s);

                    DateTime dt = basePi.GetExamDateTime(true);

                    if (dt != DateTime.MinValue)
                    {
                        if (sb_add.Length > 0) sb_add.Append(" ");
                        sb_add.Append(dt.ToString());
                    }
                    if (sb_add.Length > 0) sb_msg.AppendFormat("\n({0})", sb_add.ToString());

                }
                // The value returned by ProcessError is cast to BackupAckResult. Only Delete and
                // Postpone end recovery here; Restore or any other value falls through.
                BackupAckResult bar = (BackupAckResult)ErrorManager.ProcessError(EEG9ErrorCode.RessurectionGarlaraNotFoundPossibility, sb_msg.ToString(), null, null, ExtentionButtons.Standard, ExtentionButtons.StandardMask, true);

                if (bar == BackupAckResult.Delete)
                {
                    return BackupProcessResult.UserBackupDeleted;
                }
                else if (bar == BackupAckResult.Postpone)
                {
                    return BackupProcessResult.UserPostponed;
                }
            }

            // A valid original is kept as it is even if the user chose to restore; nothing is
            // copied and the caller gets OriginalFileValid.
            if (ValidationFlag)
            {
                logger.Info("Backup: Recovering: "+ bdesc.FullPath +"  Original file valid");
                return BackupProcessResult.OriginalFileValid;

            }
            logger.Info("Backup: Recovering: " + bdesc.FullPath + "  Relacing original file");


            string nameerp_source;

            // The ERP file is copied only when it parses as an ERPRoot; otherwise it is left out
            // of the package without error.
            nameerp_source = CommonProc.IncludeSeparator(bdesc.FullPath) + "_erp.xml";
            if (File.Exists(nameerp_source))
            {
                ERPRoot srcroot = (ERPRoot)GARLARADocument.ReadHeaderObject(typeof(ERPRoot), nameerp_source, null, true, false);
                if (srcroot != null)
                {
                    FileTransferList.Add(new FileTransferNames(nameerp_source));
                }
            }

            // discover binaries
            DirectoryInfo info = new DirectoryInfo(bdesc.FullPath);
            // The exact ".bin" comparison below keeps only files whose extension is exactly
            // ".bin", with the same case, even if the wildcard pattern matches more.
            string matchstring = "*.bin";
            FileInfo[] files = info.GetFiles(matchstring);

            bool BinariesCheckValid = false;

            foreach (FileInfo file in files)
            {
                string binary_file = file.FullName;

                string ext = Path.GetExtension(binary_file);

                if (ext == ".bin")
                {
                    // When neither header could be read, root parameters are taken from the first
                    // binary that yields them. They are written as _header.xml into the backup
                    // folder itself and then queued; later binaries skip this step because the
                    // flag is set.
                    if (!ResultInformationFlag)
                    {
                        GARLARARoot origroot = GARLARADocument.DetectRootParameters(binary_file);

                        if (origroot != null)
                        {
                            GARLARADocument.WriteHeaderObject((object)origroot, typeof(GARLARARoot), nameheader_source, null, false);
                            FileTransferList.Add(new FileTransferNames(nameheader_source));
                            ResultInformationFlag = true;
                        }
                    }
                    FileTransferList.Add(new FileTransferNames(binary_file));
                    BinariesCheckValid = true;
                }
            }

             
            //ALARM!!!.. valid binaries must present
            if (!BinariesCheckValid)
            {
                logger.Info("Backup: Invalid, no binaries");
                return BackupProcessResult.BackupInvalid;
            }



            Cancelled = false;

            Package dest_filepackage = null;

            // The temporary package is created in the same folder as the target, so the final move
            // stays within that folder.
            string folder_result = CommonProc.ExtractPath(ResultFileName, true);
            if (folder_result == null)
            {
                return BackupProcessResult.TransferFailed;
            }

            // Generate temp name
            string tempGARLARAFileName = CommonProc.GenerateTemporaryFileName(folder_result, ".tmp", false);




            try
            {
                string fname_errmsg1 = null;

                // A non-success code, or a null package with success, both end as TransferFailed;
                // the finally below closes any package that was opened.
                GARLARAExceptionCode excode = GARLARADocument.TryToCreatePackage(tempGARLARAFileName, ref fname_errmsg1, ref dest_filepackage);

                if (excode != GARLARAExceptionCode.Success)
                {
                    logger.Info("Backup: Filed to create temporary file");
                    return BackupProcessResult.TransferFailed;
                }

                if (dest_filepackage != null)
                {

                    try
                    {
                        launcher = new BackgroundTaskLauncherEx();
                        launcher.EventProgressMeterCancelled += OnCancelled;

                        //simulate file copying for more accurate progress bar displaying
                        int pbSteps = 0;
                        foreach (FileTransferNames n in FileTransferList)
                        {
                            if (n.Length > 0)
                            {
                                int steps = CommonProc.CeilUp((double)n.Length / (double)FileTransferSplitFactor);

                                pbSteps += steps;
                            }
                            else
                            {
                                pbSteps++;
                            }
                        }

                        // The meter is reset to zero and then given the total step count before
                        // the task starts, so the Continue calls from CopyCallBackFunc advance
                        // against that total.
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Step, 0);
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Advance, pbSteps);

                        // Files are copied in list order: headers, then ERP, then binaries. A
                        // failed copy is treated like a user cancel, stops the loop, and
                        // suppresses the Complete command.
                        launcher.SetTask(() =>
                        {
                            foreach (FileTransferNames n in FileTransferList)
                            {
                                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Message, string.Format(Strings.DocumentForm_ResurrectManager_CopyingFile, n.CompactFileName));

                                // CopyCallBackFunc is passed so that each call moves the meter on
                                // and returns false once Cancelled is set.
                                bool fl = CommonProc.CopyFile(null, n.SourceFileName, dest_filepackage, n.DestinationFileName, CopyCallBackFunc, FileTransferSplitFactor, false);
                                if (!fl)
                                {
                                    Cancelled = true;
                                }

                                if (Cancelled) break;
                            }

                            if (!Cancelled)
                            {
                                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Complete);
                            }
                        });
                        ProgressOptions opts = ProgressOptions.ProgressStepping | ProgressOptions.ProgressAdvancing | ProgressOptions.ProgressComplete | ProgressOptions.ProgressCancelling | ProgressOptions.ProgressMessaging;
                        // BeginTask runs the task with the progress options, and EndTask follows
                        // before the package is closed, so all writes happen while the package is
                        // still open.
                        launcher.BeginTask(opts, Strings.DocumentForm_ResurrectManager_ProgressBasrTitle, null);
                        launcher.EndTask();

                    }
                    finally
                    {
                        // The handler is removed in every case, so a later cancel event cannot
                        // reach this instance.
                        launcher.EventProgressMeterCancelled -= OnCancelled;
                    }
                }
                else
                {
                    logger.Info("Backup: Failed to create destination package");
                    return BackupProcessResult.TransferFailed;
                }

            }
            finally
            {
                // The package is closed on every path, including the early returns, and this close
                // happens before the temporary file is deleted or moved below.
                if (dest_filepackage != null)
                {
                    dest_filepackage.Close();
                    dest_filepackage = null;
                }
            }

            // On cancel or copy failure only the temporary package is deleted; the original file
            // stays as it was.
            if (Cancelled)
            {
                if (!string.IsNullOrEmpty(tempGARLARAFileName))
                {
                    CommonProc.RemoveFile(tempGARLARAFileName);
                }
                logger.Info("Backup: Reсovering cancelled");
                return BackupProcessResult.TransferCancelled;
            }

            // The original is deleted first and the temporary file then takes its name; with
            // ignoreerrors false, a failure in either step is not ignored.
            CommonProc.RemoveFile(ResultFileName, ignoreerrors: false);
            CommonProc.MoveFile(tempGARLARAFileName, ResultFileName, ignoreerrors: false);

            return BackupProcessResult.TransferCompleted;
        }

        /// <summary>
        /// Subscribed to the launcher's cancel event only while a copy runs.
        /// </summary>
        void OnCancelled(object sender, EventArgs e)
        {
            Cancelled = true;
        }

        /// <summary>
        /// Returns true to let the copy go on and false once a cancel has been recorded. It also
        /// advances the progress meter on every call, even the one that returns false.
        /// </summary>
        public bool CopyCallBackFunc()
        {
            if (launcher != null)
            {
                launcher.LaunchProgressMeterCommand(ProgressMeterCommand.Continue);
            }


            if (Cancelled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the configured backup path is not blank and the folder exists. Every
        /// public entry point checks this first and returns early when it fails.
        /// </summary>
        private static bool IsGlobalackupFolderValid()
        {
            if (string.IsNullOrWhiteSpace(Config.Data.PathPar.BackUpPath))
            {
                return false;
            }
            if (!Directory.Exists(Config.Data.PathPar.BackUpPath))
            {
                return false;
            }
            string backupPath = Config.Data.PathPar.BackUpPath;
            if (!Directory.Exists(backupPath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one BackupDescription per subfolder; a null blist is allowed, and then nothing is
        /// collected.
        /// </summary>
        private static BackupProcessResult EnumerateBackupDescriptions(string GlobalBackupPath, ref List<BackupDescription> blist)
        {
            DirectoryInfo[] folders = null;

            try
            {
                DirectoryInfo root = new DirectoryInfo(GlobalBackupPath);
                folders = root.GetDirectories();
            }
            catch (Exception exc)
            {
                // Failure to list the folder is logged and shown in a message box, then reported
                // as EnumerationFailed.
                logger.Error("Backup: Get directories " + exc.ToString());
                MBox.ShowSplitted("|_RESSURECTION MANAGER ERROR. INVALID PATH", SystemIcons.Error);
                return BackupProcessResult.EnumerationFailed;
            }

            if (folders == null || folders.Length == 0)
            {
                return BackupProcessResult.NoBackupFolders;
            }

            foreach (DirectoryInfo folder in folders)
            {
                string folderName = Path.GetFileName(folder.FullName);
                // Reserved temporary folders are skipped and never counted as backups.
                if (PathParameters.IsReservedTemporaryFolder(folderName))
                {
                    continue;
                }

                // Age is measured from the folder's creation time; a folder created 36 hours ago
                // gets 1.5 days.
                TimeSpan age = DateTime.Now - folder.CreationTime;
                double ageInDays = age.TotalDays;
                BackupDescription bdesc = new BackupDescription(folder.FullName, ageInDays);

                if (blist != null)
                {
                    blist.Add(bdesc);
                }
            }
            return BackupProcessResult.EnumerationSucceeded;
        }

        /// <summary>
        /// Called to recover at most one document. An empty backup path gives NothingRecovered
        /// rather than an error, and the first backup that is restored or found valid is opened,
        /// after which the loop stops.
        /// </summary>
        internal static BackupProcessResult CheckBackUpFolders()
        {
            if (!IsGlobalackupFolderValid())
            {
                return BackupProcessResult.BackupFolderInvalid;
            }

            List<BackupDescription> blist = new List<BackupDescription>();
            BackupProcessResult enumResult = EnumerateBackupDescriptions(Config.Data.PathPar.BackUpPath, ref blist);
            if (enumResult != BackupProcessResult.EnumerationSucceeded)
            {
                if (enumResult != BackupProcessResult.NoBackupFolders)
                {
                    return enumResult;
                }
                return BackupProcessResult.NothingRecovered;
            }

            bool ForceRestore = false;
            bool ForceDiscover = false;
            bool OpenEnabled = true;
            BackupProcessResult result = BackupProcessResult.NothingRecovered;

            // First pass: folders with neither headers nor binaries are deleted, and their path is
            // set to null so the second pass skips them.
            foreach (BackupDescription bdesc in blist)
            {
                if (!bdesc.HeadersPresent && !bdesc.BinariesPresent)
                {
                    RemoveEntireBackup(bdesc, BackupRemoveEntireReason.Invalid);
                    bdesc.RemovePath();
                }
            }

            // Only backups in the Opened state, meaning their state file is still present, are
            // offered; ForceRestore and ForceDiscover stay false here.
            foreach (BackupDescription bdesc in blist)
            {
                if (bdesc.FullPath != null && bdesc.State == BackUpState.Opened)
                {
                    string fileName = null;
                    BackupProcessResult processResult = ProcessBackup(bdesc, ref fileName, ForceRestore, ForceDiscover);
                    // Any other outcome, such as Postponed or OpenFailed, moves on to the next
                    // backup instead of stopping.
                    if (processResult == BackupProcessResult.TransferCompleted || processResult == BackupProcessResult.OriginalFileValid)
                    {
                        if (OpenEnabled)
                        {
                            // The recovered file is opened in a document form flagged as a
                            // resurrected document; if no form is returned, the result is still
                            // TransferCompleted.
                            DocumentForm form = Program.FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.Any, null, null, false);
                            if (form != null)
                            {
                                OpenDocumentOptions options = new OpenDocumentOptions();
                                options.ExternalAppMode = ExternalApplicationMode.None;
                                options.SetFlagState(DocumentOptionsFlags.ResurrectedDocument, true);
                                form.OpenDocument(fileName, options, true);
                            }
                        }
                        result = BackupProcessResult.TransferCompleted;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the backup folder named after the file without its extension; for example, a
        /// file named exam.dat maps to the subfolder exam under the backup path.
        /// </summary>
        public static BackUpState GetBackupState(string filename, bool CheckTimeEnabled)
        {
            if (!IsGlobalackupFolderValid())
            {
                return BackUpState.None;
            }

            string folderName = Path.GetFileNameWithoutExtension(filename);
            string folderPath = CommonProc.IncludeSeparator(Config.Data.PathPar.BackUpPath) + folderName;
            BackupDescription bdesc = new BackupDescription(folderPath, 0);
            if (!bdesc.FolderPresent)
            {
                return BackUpState.None;
            }

            // With the time check on, a file last written before the backup folder was created
            // counts as having no backup. Any exception during this check is ignored, and the
            // folder's own state is returned.
            if (CheckTimeEnabled && File.Exists(filename))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(filename);
                    FileInfo folderInfo = new FileInfo(folderPath);
                    if (fileInfo.LastWriteTime < folderInfo.CreationTime)
                    {
                        return BackUpState.None;
                    }
                }
                catch (Exception)
                {
                }
            }
            return bdesc.State;
        }

        /// <summary>
        /// Handles one named subfolder on request. Its age is set to 0 because only removal uses
        /// ages.
        /// </summary>
        internal static BackupProcessResult CheckBackUpFolder(string SubFolderName, ref string TargetGARLARAFileName, bool ForceRestore, bool ForceDiscover)
        {
            if (!IsGlobalackupFolderValid())
            {
                return BackupProcessResult.BackupFolderInvalid;
            }

            string folderPath = CommonProc.IncludeSeparator(Config.Data.PathPar.BackUpPath) + SubFolderName;
            BackupDescription bdesc = new BackupDescription(folderPath, 0);
            return ProcessBackup(bdesc, ref TargetGARLARAFileName, ForceRestore, ForceDiscover);
        }

        /// <summary>
        /// Runs discovery on one backup and maps its result for callers. TargetGARLARAFileName is
        /// always replaced by the path that was found or made.
        /// </summary>
        private static BackupProcessResult ProcessBackup(BackupDescription bdesc, ref string TargetGARLARAFileName, bool ForceRestore, bool ForceDiscover)
        {
            BackupProcessResult result = BackupProcessResult.None;
            string resultFileName = null;

            // A folder without a state file is skipped unless ForceDiscover is set; then
            // StateFileAbsent is returned and TargetGARLARAFileName is left as passed in.
            if (ForceDiscover || bdesc.StateFilePresent)
            {
                RessurectionManager manager = new RessurectionManager();
                result = manager.DiscoverGARLARAFile(bdesc, TargetGARLARAFileName, ref resultFileName, ForceRestore);
                logger.Info("BackUp. Recover result: " + result.ToString());
                TargetGARLARAFileName = resultFileName;

                // Results that mean the document cannot be opened now are folded into OpenFailed,
                // and a postpone or a cancelled copy into Postponed. In both cases the state file
                // is kept, so the backup is offered again later.
                if (result == BackupProcessResult.GARLARAInvalid || result == BackupProcessResult.DocumentAlreadyOpened || result == BackupProcessResult.LicenseExpired)
                {
                    return BackupProcessResult.OpenFailed;
                }
                if (result == BackupProcessResult.UserPostponed || result == BackupProcessResult.TransferCancelled)
                {
                    return BackupProcessResult.Postponed;
                }

                // A delete choice removes the whole folder. Every other remaining result removes
                // only the state file, so the backup is no longer in the Opened state and is not
                // offered again.
                bool removed = false;
                if (result == BackupProcessResult.UserBackupDeleted)
                {
                    RemoveEntireBackup(bdesc, BackupRemoveEntireReason.UserChoice);
                    removed = true;
                }
                if (!removed)
                {
                    GARLARADocument.RemoveBackupStateFile(bdesc.FullPath);
                }
            }
            else
            {
                result = BackupProcessResult.StateFileAbsent;
            }
            return result;
        }

        /// <summary>
        /// Not available in the view module. With FullWipeOutEnabled every listed folder is
        /// deleted; otherwise each folder is pruned by its state and age.
        /// </summary>
        internal static BackupProcessResult RemoveBackups(bool FullWipeOutEnabled)
        {
            if (Program.IsViewModule)
            {
                return BackupProcessResult.NotSupportedInViewModule;
            }
            if (!IsGlobalackupFolderValid())
            {
                return BackupProcessResult.BackupFolderInvalid;
            }

            logger.Info("RessurectManager. RemoveBackups");

            List<BackupDescription> blist = new List<BackupDescription>();
            BackupProcessResult enumResult = EnumerateBackupDescriptions(Config.Data.PathPar.BackUpPath, ref blist);
            if (enumResult != BackupProcessResult.EnumerationSucceeded)
            {
                if (enumResult != BackupProcessResult.NoBackupFolders)
                {
                    return enumResult;
                }
                return BackupProcessResult.NothingRecovered;
            }

            if (FullWipeOutEnabled)
            {
                foreach (BackupDescription bdesc in blist)
                {
                    RemoveEntireBackup(bdesc, BackupRemoveEntireReason.WipeOut);
                }
                return BackupProcessResult.RemovalCompleted;
            }

            // Closed and Opened backups older than their limits lose their binaries and state
            // file, which leaves a Retired folder. For example, with a closed limit of 7 days, a
            // 10-day-old closed backup loses its binaries now. Retired folders are deleted once
            // older than the retired limit, and folders in state None are kept.
            foreach (BackupDescription bdesc in blist)
            {
                BackUpState state = bdesc.State;
                BackupRemoveMode mode = BackupRemoveMode.Keep;

                if (state == BackUpState.Closed)
                {
                    if (bdesc.AgeInDays > Config.Data.TunePar.BackupClosedLiveTimeDays)
                    {
                        mode = BackupRemoveMode.RemoveBinaries;
                    }
                }
                else if (state == BackUpState.Opened)
                {
                    if (bdesc.AgeInDays > Config.Data.TunePar.BackupOpenedLiveTimeDays)
                    {
                        mode = BackupRemoveMode.RemoveBinaries;
                    }
                }
                else if (state == BackUpState.Retired && bdesc.AgeInDays > Config.Data.TunePar.BackupRetiredLiveTimeDays)
                {
                    mode = BackupRemoveMode.RemoveEntire;
                }

                if (mode == BackupRemoveMode.RemoveBinaries)
                {
                    RemoveBinariesAndState(bdesc);
                }
                else if (mode == BackupRemoveMode.RemoveEntire)
                {
                    RemoveEntireBackup(bdesc, BackupRemoveEntireReason.Expired);
                }
            }
            return BackupProcessResult.RemovalCompleted;
        }

        /// <summary>
        /// Keeps the headers, so the folder falls to the Retired state; a folder without any header
        /// is deleted outright instead, because nothing useful would remain.
        /// </summary>
        private static void RemoveBinariesAndState(BackupDescription bdesc)
        {
            if (bdesc.HeadersPresent)
            {
                if (bdesc.BinariesPresent)
                {
                    DirectoryInfo info = new DirectoryInfo(bdesc.FullPath);
                    string matchstring = "*.bin";
                    foreach (FileInfo file in info.GetFiles(matchstring))
                    {
                        CommonProc.RemoveFile(file.FullName);
                    }
                }
                if (bdesc.StateFilePresent)
                {
                    GARLARADocument.RemoveBackupStateFile(bdesc.FullPath);
                }
            }
            else
            {
                RemoveEntireBackup(bdesc, BackupRemoveEntireReason.OverrideToWipeOut);
            }
        }

        /// <summary>
        /// A null or empty path does nothing; this covers descriptions already cleared by
        /// RemovePath. The reason is used only in the log line.
        /// </summary>
        private static void RemoveEntireBackup(BackupDescription bdesc, BackupRemoveEntireReason Reason)
        {
            if (string.IsNullOrEmpty(bdesc.FullPath))
            {
                return;
            }

            CommonProc.RemoveFolderWithContents(CommonProc.ExcludeSeparator(bdesc.FullPath), 1000, true);
            string msg = string.Format("Ressurect. Remove entire backup. Folder removed {0} Reason {1} ", bdesc.FullPath, Reason);
            logger.Info(msg);
        }
        


        /// <summary>
        /// One entry in the copy list: a source on disk, its name inside the package, a short name
        /// for the progress message, and a length for the step count.
        /// </summary>
        private class FileTransferNames
        {
            /// <summary>
            /// Used when a file must be stored under a different name in the package, as when the
            /// reserved header stands in for _header.xml.
            /// </summary>
            public FileTransferNames(string SourceFileName, string DestinationFileName)
            {
                this.SourceFileName = SourceFileName;
                this.DestinationFileName = DestinationFileName;
                CompactFileName = Path.GetFileName(SourceFileName);
                UpdateFileLength(this.SourceFileName);
            }

            public FileTransferNames(string SourceFileName)
            {
                this.SourceFileName = SourceFileName;
                this.DestinationFileName = Path.GetFileName(SourceFileName);
                CompactFileName = Path.GetFileName(SourceFileName);
                Length = 0;
                UpdateFileLength(this.SourceFileName);
            }

            public string SourceFileName;
            public string DestinationFileName;
            public string CompactFileName;
            public long Length;

            /// <summary>
            /// A missing file gets length 0, which the step count treats as a single step.
            /// </summary>
            public void UpdateFileLength(string filename)
            {
                if (File.Exists(filename))
                {
                    FileInfo fi = new FileInfo(filename);
                    Length = fi.Length;
                }
                else
                {
                    Length = 0;
                }
            }
        }

        /// <summary>
        /// Compared against the value returned by ErrorManager.ProcessError after a cast; Postpone
        /// is 0.
        /// </summary>
        enum BackupAckResult
        {
            Restore = 1,
            Delete =  2,
            Postpone = 0, 
        }

        enum BackupRemoveMode
        {
            Keep = 0,
            RemoveBinaries = 1,
            RemoveEntire = 2
        }

        /// <summary>
        /// Used only in the log message written by RemoveEntireBackup.
        /// </summary>
        enum BackupRemoveEntireReason
        {
            WipeOut = 0,
            Invalid = 1,
            UserChoice = 2,
            OverrideToWipeOut = 3,
            Expired = 4
        }

        /// <summary>
        /// The file flags are read once in the constructor and never refreshed, so a description
        /// goes stale once files are removed, except for FullPath, which RemovePath clears.
        /// </summary>
        class BackupDescription
        {
            public string FullPath { get; private set; }

            public void RemovePath()
            {
                FullPath = null;
            }

            public bool FolderPresent { get; private set; }
            public bool HeaderFilePresent { get; private set; }
            public bool HeaderReservedFilePresent { get; private set; }
            public bool HeaderBakFilePresent { get; private set; }

            public bool HeadersPresent
            {
                get
                {
                    // The _header_bak.xml file counts as a header here, but DiscoverGARLARAFile reads
                    // only the main and reserved headers.
                    return (HeaderFilePresent || HeaderBakFilePresent || HeaderReservedFilePresent);
                }
            }
            public bool BinariesPresent { get; private set; }
            /// <summary>
            /// Defaults to true and stays true when the folder is missing, because the constructor
            /// returns before checking; the other flags then stay false, so State is None.
            /// </summary>
            public bool StateFilePresent { get; private set; } = true;
            public double AgeInDays { get; private set; }

            /// <summary>
            /// Binaries with a state file give Opened, and binaries without one give Closed.
            /// Headers alone give Opened with a state file and Retired without one. With no
            /// binaries and no headers the state is None.
            /// </summary>
            public BackUpState State
            {
                get
                {
                    BackUpState st = BackUpState.None;

                    if (BinariesPresent)
                    {
                        if (StateFilePresent)
                        {
                            st = BackUpState.Opened;
                        }
                        else
                        {
                            st = BackUpState.Closed;
                        }
                    }
                    else if (HeadersPresent)
                    {
                        if (StateFilePresent)
                        {
                            st = BackUpState.Opened;
                        }
                        else
                        {
                            st = BackUpState.Retired;
                        }
                    }

                    return st;
                }
            }

            public BackupDescription(string FullPath, double AgeInDays)
            {
                this.FullPath = FullPath;

                FolderPresent = Directory.Exists(FullPath);
                if (!FolderPresent) return;

                StateFilePresent = ContainsFile("_state.xml");
                HeaderFilePresent = ContainsFile("_header.xml");
                HeaderReservedFilePresent = ContainsFile("_header_reserved.xml");
                HeaderBakFilePresent = ContainsFile("_header_bak.xml");

                BinariesPresent = ContainsBinaries();
                this.AgeInDays = AgeInDays;
            }



            private bool ContainsFile(string filename)
            {
                string fullpath = CommonProc.IncludeSeparator(FullPath) + filename;
                return File.Exists(fullpath);
            }

            private bool ContainsBinaries()
            {
                DirectoryInfo info = new DirectoryInfo(FullPath);
                string matchstring = "*.bin";
                FileInfo[] files = info.GetFiles(matchstring);

                return files != null && files.Length != 0;
            }

            /// <summary>
            /// Used in the recovery log line; it lists each flag and the derived state.
            /// </summary>
            public override string ToString()
            {
                return FullPath + " State:" + StateFilePresent.ToString() + " Header:" + HeaderFilePresent.ToString() + " BakHeader:" + HeaderBakFilePresent.ToString() + " ResHeader:" + HeaderReservedFilePresent.ToString() + " Binaries: " + BinariesPresent.ToString() + " State: " + State.ToString();
            }
        }

    }


}
