/*
 * Drives one publish run for any IPublishable. It builds a shared dump for the target, asks the
 * user for parameters or an output file when the target needs them, prepares the target, lets the
 * publisher write into the dump, then finishes the target by closing the RTF file, copying to the
 * clipboard or writing a text file. The dump and file name are instance state that every helper
 * reads; the static Launch creates a new instance for each run. The order is fixed: PreProcess,
 * target preparation, optional RTF header, PublishTo, finalization, RTF error conversion,
 * disposal, PostProcess. Any error code left in the dump becomes a message and a false result.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using System.Drawing.Imaging;
using System.Threading;
using Ralvidor.CommonData;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9
{
    class PublishManagerEx
    {
        /// <summary>
        /// Created on first use and kept for the instance's lifetime.
        /// </summary>
        PublishParamdDlgEx dlg;
        /// <summary>
        /// Output path for file and external targets; the save dialog may replace the value passed
        /// in.
        /// </summary>
        string FileName;

        /// <summary>
        /// Runs Launch_ on a fresh instance, so no dump, dialog or file name carries over from an
        /// earlier run.
        /// </summary>
        public static bool Launch(IPublishable Pub,
            PublishTarget Target, PublishDataFormat DataFormat, PublishFlags Flags, string FileName = null)
        {
            PublishManagerEx man = new PublishManagerEx();

            return man.Launch_(Pub, Target, DataFormat, Flags, FileName);
        }

        /// <summary>
        /// Shared by all helpers below; created at the start of Launch_.
        /// </summary>
        PublishDump Dump;

        public bool Launch_(IPublishable Pub,
            PublishTarget Target, PublishDataFormat DataFormat, PublishFlags Flags, string FileName = null)
        {
            // A null publisher maps to None, which skips both dialogs; EnvironmentValid then
            // records NullPointer and the main block is skipped.
            PublishParametersType PubParamsType = Pub != null ? Pub.GetPublishParametersType() : PublishParametersType.None;

            #region PREENVIRONMENT VALIDATION

            this.FileName = FileName;

            Dump = new PublishDump(Target, DataFormat, Flags, SizingAndSpacing.systemScaleFactor);

            // Captures the calling thread's synchronization context; Current is null on threads
            // that have none.
            Dump.Sync = SynchronizationContext.Current;

            // File targets with a known parameter type show the parameter dialog; a false Setup or
            // any result other than OK ends the run with false and no error message.
            if (
                Dump.Target == PublishTarget.File &&
                PubParamsType != PublishParametersType.None)
            {
                if (dlg == null) dlg = new PublishParamdDlgEx();
                if (dlg.Setup(PubParamsType, Target))
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // External single-file targets ask for a .txt path. On OK the chosen folder is stored
            // in the configuration as the next start folder and the chosen file replaces FileName;
            // on cancel the run returns false. The local dlg hides the field of the same name.
            if (
                Dump.Target == PublishTarget.ExternalSingle
                && PubParamsType != PublishParametersType.None)
            {
                SaveFileDialog dlg = new SaveFileDialog();

                dlg.Title = Strings.Menu_Trends_Dlg_ExportDataToFile_Title;
                dlg.InitialDirectory = Config.Data.PathPar.ExportFilePath;

                string strFilter = Strings.Export_Common_FileExtension_TXTFiles;
                strFilter += "(*.txt)|*.txt";

                dlg.Filter = strFilter;
                dlg.FilterIndex = 0;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Config.Data.PathPar.ExportFilePath = Path.GetDirectoryName(Path.GetFullPath(dlg.FileName));
                    this.FileName = dlg.FileName;
                }
                else
                {
                    return false;
                }
            }

            #endregion

            // Parameters are attached before any publisher call, since BuildRTFHeader and the
            // publishers read Dump.Params, e.g. HidePrivateDataEnabled in PSGManager.
            PublishParametersItem ParameGetG = Config.Data.PublishPar.GetParametersSet(PubParamsType, true);
            Dump.SetPublishParameters(ParameGetG);

            // Starts as the requested format, so FinalizeTarget still gets a value if PublishTo
            // throws.
            PublishDataFormat publishedResult = Dump.DataFormat;

            #region MAIN CODE

            if (EnvironmentValid(Pub))
            {
                // PreProcess runs even when the target cannot be prepared; disposal and
                // PostProcess below still follow in that case.
                Pub.PreProcess(Dump);

                if (PrepareTarget(Pub))
                {
                    try
                    {
                        Win32.GlobalWaitCursor = true;
                        // The header is written before PublishTo so it opens the document; it is
                        // built only for file targets, the only ones for which PrepareTarget opens
                        // an RTF writer.
                        if (Target == PublishTarget.File)
                        {
                            StringBuilder header = BuildRTFHeader(Pub);

                            if (header != null)
                            {
                                string str = header.ToString();

                                if (!string.IsNullOrEmpty(str))
                                {
                                    if (Dump.rtf != null)
                                    {
                                        Dump.rtf.WriteString(str, true, 1);
                                    }
                                }
                            }
                        }

                        PublishDataFormat res = Pub.PublishTo(Dump);

                        publishedResult = res;
                    }
                    finally
                    {
                        // Runs even when PublishTo throws, so the target is finished with what was
                        // produced and the wait cursor is always reset.
                        FinalizeTarget(publishedResult);

                        Win32.GlobalWaitCursor = false;
                    }
                }
                // A writer error replaces any code the publisher set; when the writer reports OK,
                // or there is none, the dump's code stays as it is.
                PublishErrorCode rtfErrorCode = ConvertRTFErrorCode(Dump.rtf);
                if (rtfErrorCode != PublishErrorCode.NoErrors)
                {
                    Dump.ErrorCode = rtfErrorCode;
                }

                // Dump data is released by DisposeAll before PostProcess is called.
                DisposePublishData();

                Pub.PostProcess();
            }

            // True only when no error code is left; Aborted gives false without a message.
            return ProcessError(Dump.ErrorCode);

            #endregion
        }

        #region AUXILIARY ROUTINES

        /// <summary>
        /// A null publisher records NullPointer, and Launch_ then skips preparation, disposal and
        /// PostProcess.
        /// </summary>
        private bool EnvironmentValid(IPublishable Pub)
        {
            if (Pub == null)
            {
                Dump.ErrorCode = PublishErrorCode.NullPointer;

                return false;
            }

            if (Dump == null)
            {
                Dump.ErrorCode = PublishErrorCode.MemoryAllocation;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only file targets need setup: a new RTF writer opens FileName with the current culture's
        /// ANSI code page and writes standard headers with the dump's custom colors. Clipboard and
        /// external-file targets need nothing here; any other target records IllegalTarget and
        /// returns false.
        /// </summary>
        protected bool PrepareTarget(IPublishable Pub)
        {
            switch (Dump.Target)
            {
                case PublishTarget.File:
                    bool embeddedObjEnabled = true;

                    Dump.rtf = new RTFFile(embeddedObjEnabled);

                    bool res = Dump.rtf.Open(FileName, CultureInfo.CurrentCulture.TextInfo.ANSICodePage);

                    if (!res)
                    {
                        Dump.ErrorCode = PublishErrorCode.OpenFile;

                        return false;
                    }

                    Dump.rtf.WriteStandardHeaders(Dump.CustomColorList);

                    break;

                default:
                    Dump.ErrorCode = PublishErrorCode.IllegalTarget;

                    return false;

                case PublishTarget.Clipboard:
                case PublishTarget.ExternalSingle:
                    break;
            }

            return true;
        }
        /// <summary>
        /// An aborted run returns before any target work, and a None format records
        /// IllegalDataFormat. Otherwise the RTF file is closed, the clipboard receives the bitmap
        /// or the text, or the external file receives the whole text, depending on the target.
        /// </summary>
        protected void FinalizeTarget(PublishDataFormat dataFormat)
        {
            if (Dump == null)
            {
                return;
            }

            if (Dump.ErrorCode == PublishErrorCode.Aborted)
            {
                return;
            }

            if (dataFormat == PublishDataFormat.None)
            {
                Dump.ErrorCode = PublishErrorCode.IllegalDataFormat;

                return;
            }

            switch (Dump.Target)
            {
                case PublishTarget.File:
                    Dump.rtf.Close();

                    break;

                case PublishTarget.Clipboard:
                    try
                    {
                        // A bitmap is copied only if the publisher produced one; without it the
                        // clipboard is left as it was.
                        if (dataFormat == PublishDataFormat.CF_BITMAP)
                        {
                            if (Dump.Bmp != null)
                            {
                                Clipboard.SetImage(Dump.Bmp);
                            }
                        }
                        else if (dataFormat == PublishDataFormat.CF_TEXT)
                        {
                            if (Dump.HasText)
                            {
                                string str = Dump.WholeText.ToString();

                                if (!string.IsNullOrEmpty(str))
                                {
                                    Clipboard.SetText(str);
                                }
                            }
                            else
                            {
                                // With no text, the clipboard is cleared, so stale content is not
                                // left behind.
                                Clipboard.Clear();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        Dump.ErrorCode = PublishErrorCode.CopyToClipboard;
                    }

                    break;

                case PublishTarget.ExternalSingle:
                    // Only text output is written here; other formats, or no text, leave the file
                    // unwritten with no error code.
                    if (Dump.Target == PublishTarget.ExternalSingle && dataFormat == PublishDataFormat.CF_TEXT)
                    {
                        if (Dump.HasText)
                        {
                            try
                            {
                                // WriteAllText replaces any existing file; any exception, such as
                                // a denied path, is recorded as OpenFile.
                                File.WriteAllText(FileName, Dump.WholeText.ToString());
                            }
                            catch (Exception)
                            {
                                Dump.ErrorCode = PublishErrorCode.OpenFile;
                            }
                        }
                    }

                    break;
            }
        }
        private void DisposePublishData()
        {
            if (Dump != null)
            {
                Dump.DisposeAll();
            }
        }

        /// <summary>
        /// Returns null when titles are disabled, so Launch_ writes no header. Otherwise the
        /// publisher's titles are filtered by the interval and description switches, and each
        /// non-empty part is appended as its own RTF group: a bold 16 pt caption, 12 pt probes and
        /// interval, a separator paragraph with a single bottom border 15 twips wide, then
        /// right-aligned italic 8 pt descriptions.
        /// </summary>
        internal StringBuilder BuildRTFHeader(IPublishable Pub)
        {
            if (!Dump.Params.TitleEnabled)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();

            RTFTitles Titles = Pub.GetRTFTitles();

            // Titles is changed in place; clearing these fields makes the emptiness checks below
            // skip them.
            if (!Dump.Params.IntervalEnabled)
            {
                Titles.Probes = null;
                Titles.Interval = null;
            }

            if (!Dump.Params.DescriptionEnabled)
            {
                Titles.MethodDescription = null;
                Titles.SessionDetails = null;
            }

            // caption
            if (!string.IsNullOrEmpty(Titles.Caption))
            {
                // Caption, probes and interval groups are appended with no paragraph break between
                // them, so they share one line, the later parts starting with a dash.
                sb.Append(@"{\plain\f250\fs32\b\ql ");
                sb.Append(Titles.Caption);
                sb.Append(@" }");
            }

            // probes
            if (!string.IsNullOrEmpty(Titles.Probes))
            {
                sb.Append(@"{\plain\f250\fs24\ql - ");
                sb.Append(Titles.Probes.ToString());
                sb.Append(@"}");
            }

            // session
            if (!string.IsNullOrEmpty(Titles.Interval))
            {
                sb.Append(@"{\plain\f250\fs24\ql - ");
                sb.AppendFormat("{0} {1}", Strings.Processing_ProcessedInterval, Titles.Interval.ToString());
                sb.Append(@"}");
            }

            // heavy
            sb.Append(@"{\pard \widctlpar\brdrb\brdrs\brdrw15\brsp20 {\par}}");

            // method description
            bool AddPar = true;
            // AddPar stays true only when neither description is written; a blank paragraph is
            // then added so the body does not start right under the separator line.
            if (!string.IsNullOrEmpty(Titles.MethodDescription))
            {
                sb.Append(@"{\pard\plain\f250\fs16\qr\i ");
                sb.Append(Titles.MethodDescription.ToString());
                sb.Append(@"\par}");

                AddPar = false;
            }

            if (!string.IsNullOrEmpty(Titles.SessionDetails))
            {
                sb.Append(@"{\pard\plain\f250\fs16\qr\i ");
                sb.Append(Titles.SessionDetails.ToString());
                sb.Append(@"\par}");

                AddPar = false;
            }

            if (AddPar)
            {
                sb.Append(@"{\par}");
            }

            return sb;
        }
        /// <summary>
        /// Does nothing unless a publish has created the dump. With the default manager the file is
        /// always sent as a conclusion for the session ID; with any other manager it is sent only
        /// when uploads are enabled, and the file is then removed.
        /// </summary>
        public void PostToExternalApplication(Session session, ExternalApplicationManager ExternalAppManager, bool UploadToDataBaseEnabled)
        {
            if (Dump == null)
            {
                return;
            }

            string SID = session.ID;

            if (ExternalAppManager != null)
            {
                if (ExternalAppManager is DefaultManager)
                {
                    ExternalAppManager.Execute("Insert_Into_Conclusion", FileName, false, SID);
                }
                else
                {
                    if (UploadToDataBaseEnabled && ExternalAppManager != null)
                    {
                        ExternalAppManager.Execute("Insert_Into_Conclusion", FileName, false, SID);

                        CommonProc.RemoveFile(FileName, 1000, true);
                    }
                }
            }
        }

        /// <summary>
        /// A null writer, as for clipboard and external targets, counts as no error. Write, close
        /// and open failures map to their own codes; image conversion failures and any unlisted
        /// writer error map to ConvertionToSmallRTF.
        /// </summary>
        public static PublishErrorCode ConvertRTFErrorCode(RTFFile rtf)
        {
            if (rtf == null)
            {
                return PublishErrorCode.NoErrors;
            }

            if (rtf.Error != RTFFileError.OK)
            {
                switch (rtf.Error)
                {
                    default:
                        return PublishErrorCode.ConvertionToSmallRTF;

                    case RTFFileError.WriteFile:
                        return PublishErrorCode.WriteRTF;

                    case RTFFileError.CloseFile:
                        return PublishErrorCode.CloseRTF;

                    case RTFFileError.ImageConvertionFailure:
                        return PublishErrorCode.ConvertionToSmallRTF;

                    case RTFFileError.OpenFile:
                        return PublishErrorCode.OpenRTF;
                }
            }

            return PublishErrorCode.NoErrors;
        }
        /// <summary>
        /// Aborted returns false with no message, since publishers that abort, such as PSGManager,
        /// report their own error first. Any other code is mapped to a message code,
        /// StandardPublishingError unless listed below, and its name is passed as the parameter,
        /// e.g. "PublishErrorCode NoData".
        /// </summary>
        public static bool ProcessError(PublishErrorCode ErrorCode)
        {
            if (ErrorCode == PublishErrorCode.Aborted)
            {
                return false;
            }

            if (ErrorCode != PublishErrorCode.NoErrors)
            {
                EEG9ErrorCode ecode = EEG9ErrorCode.StandardPublishingError;

                string param = ErrorCode.ToString();

                switch (ErrorCode)
                {
                    case PublishErrorCode.OpenRTF:
                        ecode = EEG9ErrorCode.StandardPublishingError_OpenRTF;

                        break;

                    case PublishErrorCode.GetTempFileName:
                        ecode = EEG9ErrorCode.StandardPublishingError_CloseRTF;

                        break;

                    case PublishErrorCode.CopyToClipboard:
                        ecode = EEG9ErrorCode.StandardPublishingError_ClipboardCopy;

                        break;

                    case PublishErrorCode.ConvertionToSmallRTF:
                        ecode = EEG9ErrorCode.StandardPublishingError_RTFInternalConvertionError;

                        break;

                    case PublishErrorCode.WriteRTF:
                    case PublishErrorCode.CloseRTF:
                    case PublishErrorCode.OpenFile:
                        ecode = EEG9ErrorCode.StandardPublishingError_InternalFileError;

                        break;

                    case PublishErrorCode.NullPointer:
                    case PublishErrorCode.MemoryAllocation:
                    case PublishErrorCode.IllegalTarget:
                    case PublishErrorCode.IllegalDataFormat:
                    case PublishErrorCode.NoData:
                        // Leave the default value for those cases

                        break;
                }

                ErrorManager.ProcessError(ecode, string.Format("PublishErrorCode {0}", param));

                return false;
            }

            return true;
        }
        #endregion
    }
}
