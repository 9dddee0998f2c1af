/*
 * Runs one data export: it picks the output file, builds the writer for the requested data type,
 * runs it over the selected occurrences and shows any errors to the user. For an online target the
 * output goes to a temporary file, which is handed to the document's external application manager
 * with Upload_Data after a successful run. Video and DICOM writers launch themselves and then
 * post-process. GARLARA gets every interval through a DataProcessManager, while every other format
 * gets only the first interval. UserRequest is attached to the parameters as a callback the
 * writers can call.
 */
using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using System.Collections.Generic;

namespace Ralvidor.EEG9
{
    public class ExportManager
    {
        /// <summary>
        /// Only GARLARA export asks the user; every other format returns 0 without a prompt.
        /// </summary>
        private static int UserRequest(ForeignDataFileType exportType, int ParamType)
        {
            // A Cancel result returns 0 at once. Otherwise the action chosen in the box,
            // MBox.ResultAction, is passed through ErrorManager.PostProcessError and its value is
            // returned.
            if (exportType == ForeignDataFileType.GARLARA)
            {
                var result = MBox.ShowSplitted(Strings.ErrorMsg_AskExportMedia, System.Drawing.SystemIcons.Question, System.Windows.Forms.MessageBoxButtons.OK, MBoxFlags.Topmost);
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return 0;
                }

                return ErrorManager.PostProcessError(MBox.ResultAction);
            }
            return 0;
        }

        /// <summary>
        /// Returns false when no temporary file can be generated, when the destination directory
        /// fails CheckPath, or when the data type has no writer. In every other case the launch
        /// result is returned, as changed by the error handling at the end.
        /// </summary>
        public static bool StartExport(
            ObsaNor.GARLARADocument document,
            Session session,
            ExportTypeParametersBase Params,
            List<Occurrence> OccList,
            ExternalApplicationMode ExtAppMode)
        {
            bool Result = false;
            var currentFileName = Params.FullFileName;
            var exportTarget = Params.GetTarget(ExtAppMode);
            // ExportTarget is tested as bit flags: any target with the Online bit set ignores
            // Params.FullFileName and writes to a newly generated temporary name.
            if ((exportTarget & ExportTarget.Online) > 0)
            {
                currentFileName = CommonProc.GenerateTemporaryFileName(PathParameters.DefaultDataPath, Params.DefaultExtention, true);
                if (currentFileName == null)
                {
                    return false;
                }
            }

            // Проверка производительности и создание каталога назначения
            string path = CommonProc.ExtractPath(currentFileName, true);
            // A false result stops the export before any writer exists, so nothing is written and
            // no message is shown.
            bool Allow = CommonProc.CheckPath(path, true);

            if (!Allow)
            {
                return false;
            }

            bool RawData = Params.RawDataModeEnabled;
            // ArtifactsExcludeEnabled picks the interval mode passed to every launch below:
            // CleanData when it is set, RawData otherwise.
            IntervalMode mode = Params.ArtifactsExcludeEnabled ? IntervalMode.CleanData : IntervalMode.RawData;
            var formatType = Params.DataType;

            // The callback is attached before any writer is built, so each writer constructed
            // below receives Params with it already set.
            Params.UserRequest = new UserInteractionRequest(UserRequest);

            string caption = null;
            DataProcessor writer = null;
            // A data type with no case here leaves writer null, and the method then returns false.
            // InTest reuses the text writer under its own caption.
            switch (formatType)
            {
                case ForeignDataFileType.Text:
                    caption = Strings.Export_ExportToText_Caption;
                    writer = new ExportDataProcessorText(currentFileName, session, Params, document); break;
                case ForeignDataFileType.CSV:
                    caption = Strings.Export_ExportToCSV_Caption;
                    writer = new ExportDataProcessorCSV(currentFileName, session, Params, document); break;
                case ForeignDataFileType.Binary:
                    caption = Strings.Export_ExportToBinary_Caption;
                    writer = new ExportDataProcessorBinary(currentFileName, session, Params, document); break;
                case ForeignDataFileType.WinEEG:
                    caption = Strings.Export_ExportToWinEEG_Caption;
                    writer = new ExportDataProcessorWinEEG(currentFileName, session, Params, document); break;
                case ForeignDataFileType.WinHRV:
                    caption = Strings.Export_ExportToWinHRV_Caption;
                    writer = new ExportDataProcessorWinHRV(currentFileName, session, Params, document); break;
                case ForeignDataFileType.Loreta:
                    caption = Strings.Export_ExportToLoreta_Caption;
                    writer = new ExportDataProcessorLoreta(currentFileName, session, Params, document); break;
                case ForeignDataFileType.SLoreta:
                    caption = Strings.Export_ExportToSLoreta_Caption;
                    writer = new ExportDataProcessorSLoreta(currentFileName, session, Params, document); break;
                case ForeignDataFileType.BrainLoc:
                    caption = Strings.Export_ExportToBrainLoc_Caption;
                    writer = new ExportDataProcessorBrainLoc(currentFileName, session, Params, document); break;
                case ForeignDataFileType.EDF:
                    caption = Strings.Export_ExportToEDF_Caption;
                    writer = new ExportDataProcessorEDFPlus(currentFileName, session, Params, document); break;
                case ForeignDataFileType.InTest:
                    caption = "TEST Export";
                    writer = new ExportDataProcessorText(currentFileName, session, Params, document); break;
                case ForeignDataFileType.GARLARA:
                    caption = Strings.Export_ExportToGARLARA_Caption;
                    writer = new ExportDataProcessorGARLARA(currentFileName, session, Params, document); break;

                case ForeignDataFileType.Video:
                    caption = Strings.Export_ExportToVideo_Caption;
                    writer = new ExportDataProcessorVideo(currentFileName, session, Params, document); break;
                case ForeignDataFileType.DICOM:
                    caption = "_Export_ExportToDicom_Caption";
                    writer = new ExportDataProcessorDicom(currentFileName, session, Params, document); break;
            }

            if (writer != null)
            {
                // Only writers derived from ExportDataProcessorBase receive the localized
                // copy-progress strings; other DataProcessor types skip this step.
                var dprocesor = writer as ExportDataProcessorBase;
                if (dprocesor != null)
                {
                    dprocesor.String_Export_CopyFile = Strings.Export_CopyFile;
                    dprocesor.String_Export_CopyData = Strings.Export_CopyData;
                }

                if (Params != null)
                {
                    // The minimum free disk space for creating the export file is read from
                    // configuration on every call.
                    Params.FileCreate_FreeDiskSpace_Bytes = Config.Data.TunePar.FileCreate_Export_FreeDiskSpace_Bytes;
                }

                // The occurrences are turned into tick intervals once; the branches below differ
                // in how many of those intervals they pass on.
                List<ProcessTickInterval> list = session.OccurrenceListToProcessTickIntervalList(OccList);
                // Video and DICOM run their own launch and post-processing; GARLARA hands the whole
                // interval list to the manager.
                if (formatType == ForeignDataFileType.Video)
                {
                    var exportVideo = writer as ExportDataProcessorVideo;
                    if (exportVideo != null)
                    {
                        Result = exportVideo.Launch(list, mode, caption);
                        exportVideo.PostProcessData();
                    }
                }
                else if (formatType == ForeignDataFileType.GARLARA)
                {
                    DataProcessManager mgr = new DataProcessManager();
                    mgr.Title = caption ?? "";
                    ProgressOptions options = ProgressOptions.Alert | ProgressOptions.UserCancel | ProgressOptions.ShowProgressForm;
                    Result = mgr.Launch(writer, session, list, mode, options);
                }
                else if (formatType == ForeignDataFileType.DICOM)
                {
                    var export = writer as ExportDataProcessorDicom;
                    Result = export.Launch(list, mode, caption);
                    export.PostProcessData();
                }
                else
                {
                    // A null or empty interval list launches nothing and leaves Result false. With
                    // three intervals, for example, only list[0] is exported.
                    if ((list != null) && (list.Count > 0))
                    {
                        ProcessTickInterval interval = list[0];
                        DataProcessManager mgr = new DataProcessManager();
                        mgr.Title = caption ?? "";
                        ProgressOptions options = ProgressOptions.Alert | ProgressOptions.UserCancel | ProgressOptions.ShowProgressForm;
                        Result = mgr.Launch(writer, session, interval, mode, options);
                    }
                }

                // Обрабатываем ошибки
                if (writer.InfoErrorCode != EEG9ErrorCode.ERR_Unknown)
                {
                    // Any informational code other than ERR_Unknown is shown whether or not the
                    // export succeeded, before the success and failure handling below.
                    ErrorManager.ProcessError(writer.InfoErrorCode, writer.ErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
                }

                if (Result)
                {
                    if ((exportTarget & ExportTarget.Online) > 0)
                    {
                        // The document form is looked up again by file name. If it is found and
                        // has a manager, the file is passed to that manager as a FileInfo. For
                        // targets without the Online bit nothing is uploaded.
                        var doc = Program.FormManager.GetDocumentForm(DocumentFormReturnType.Document, DocumentFormReturnType.Null, document.DocumentFileName, null, true);
                        if (doc != null && doc.ExternalAppManager != null)
                        {
                            doc.ExternalAppManager.Execute(ExternalAppManagerCommand.Upload_Data, new System.IO.FileInfo(currentFileName));
                        }
                    }
                }
                else
                {
                    // A failure whose code is neither ERR_Cancel nor ERR_Unknown is shown to the
                    // user and Result is then set to true, so the caller gets true after that
                    // message. A cancel or unknown code is reset to ERR_Unknown and false is
                    // returned.
                    if ((writer.ErrorCode != EEG9ErrorCode.ERR_Cancel) &&
                        ((writer.ErrorCode != EEG9ErrorCode.ERR_Unknown)))
                    {
                        ErrorManager.ProcessError(writer.ErrorCode, writer.ErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);

                        Result = true;
                    }
                    else
                    {
                        writer.ErrorCode = EEG9ErrorCode.ERR_Unknown;
                    }
                }
            }

            return Result;
        }
    }
}
