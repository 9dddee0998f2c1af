/*
 * Produces a report for the session currently bound to the manager, through the shared publishing
 * interface. A caller binds a session with Reset, may hand over a trend processor with
 * PublishSetup, and then the publishing driver calls PublishTo. PublishTo sets the dump's format,
 * hooks a cell-content callback onto the RTF writer, and runs the per-session and total steps
 * inside a background task with a progress meter. A failure in the per-session step is reported
 * through the error manager and marks the dump aborted. WriteProtocolTitleData turns patient and
 * protocol details into RTF text, one table for each protocol test that has a band set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Threading;

using Ralvidor.CommonData;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Hardware;

namespace Ralvidor.EEG9.Managers
{
    class PSGManager : IPublishable
    {
        /// <summary>
        /// Document window passed in at construction; PublishTo reads its DocumentFile each time it
        /// runs.
        /// </summary>
        public DocumentForm docForm { get; private set; }

        private DataBankBioFeedback TotalBFBBank;
        private List<Occurrence> TotalProbeList;
        private List<Occurrence> TotalStageProbeList;
        private int TableIDInProgress;
        public const int GaugeWidth = 120;
        public const int GaugeHeight = 20;

        private delegate void CheckStageStats(long offset, float[] values, bool Valid);

        /// <summary>
        /// Set by PublishSetup and null until that call.
        /// </summary>
        private TrendProcessingManager trendMan;

        public PSGManager(DocumentForm docForm)
        {
            this.docForm = docForm;
        }
        /// <summary>
        /// Session to report on; it is null before Reset or after UnlinkSession, and PublishTo then
        /// returns None with NoData.
        /// </summary>
        public Session BoundSession { get; private set; }

        /// <summary>
        /// Stores the given session, null included, without any check; Reset and UnlinkSession both
        /// go through it.
        /// </summary>
        private void CheckSession(Session session)
        {
            BoundSession = session;
        }
        public void Reset(Session session)
        {
            CheckSession(session);
        }
        public void UnlinkSession()
        {
            CheckSession(null);
        }
        bool AllSessionsMode;
        #region Publish Routine

        /// <summary>
        /// Only keeps the reference; nothing is processed until PublishTo runs.
        /// </summary>
        public void PublishSetup(TrendProcessingManager trendMan)
        {
            this.trendMan = trendMan;
        }
        /// <summary>
        /// Only the caption is filled in here; BuildRTFHeader adds probe, interval and description
        /// lines only when those parts are non-empty.
        /// </summary>
        RTFTitles IPublishable.GetRTFTitles()
        {
            RTFTitles Titles = new RTFTitles();

            Titles.Caption = "_PSG Report";

            return Titles;
        }
        void IPublishable.PreProcess(PublishDump Dump)
        {
        }
        private void CreateTotalBank()
        {

        }
        private void DestroyTotalBank()
        {
        }

        /// <summary>
        /// Kept as a field so the background delegate sends its progress commands through the same
        /// launcher that runs it; each PublishTo call replaces it.
        /// </summary>
        BackgroundTaskLauncherEx launcher;
        /// <summary>
        /// Returns the data format actually produced, or None when no session is bound or the
        /// per-session step fails; the publishing driver passes that value to FinalizeTarget to
        /// decide how to finish the target.
        /// </summary>
        PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
        {
            // The format is forced to plain text whatever format the caller asked for, so this
            // report always reports CF_TEXT to the driver.
            Dump.DataFormat = PublishDataFormat.CF_TEXT;

            PublishDataFormat dataFormat = Dump.DataFormat;

            if (dataFormat == PublishDataFormat.None)
            {
                switch (Dump.Target)
                {
                    case PublishTarget.File:
                        break;

                    case PublishTarget.Clipboard:
                        break;
                }

                dataFormat = PublishDataFormat.CF_BITMAP;
            }

            #region PROGRESS PARAMETERS

            // Checked before any progress setup or callback hookup, so a run with no session
            // leaves the RTF writer untouched and the driver reports NoData.
            if (BoundSession == null)
            {
                Dump.ErrorCode = PublishErrorCode.NoData;

                return PublishDataFormat.None;
            }

            GARLARADocument docFile = docForm.DocumentFile;

            ProgressOptions opts = ProgressOptions.TextInformationVisualProgressEnabled;
            opts |= ProgressOptions.VisualProgressEnabled;
            opts |= ProgressOptions.Foreground;

            // Only file targets get an RTF writer (PrepareTarget creates it), so for clipboard or
            // external-file output rtf is null and no cell callback is installed.
            if (Dump.rtf != null)
            {
                Dump.rtf.GetCellContent = new GetRTFFileCellContext(GetReportCellContent);
            }

            #endregion

            // Assigned inside the background delegate and read again after EndTask, so it carries
            // the task's result back to this thread.
            EEG9ErrorCode ErrorCode = EEG9ErrorCode.NoErrors;

            string Message = null;

            this.launcher = new BackgroundTaskLauncherEx();
            try
            {
                // Paired with DestroyTotalBank in the finally block, so the bank is released even
                // when the task setup or the task itself throws.
                CreateTotalBank();

                // One progress step, matching the single bound session processed by the task.
                int progressMaxValue = 1;

                this.launcher.LaunchProgressMeterCommand(ProgressMeterCommand.SETTOTAL, progressMaxValue);

                this.launcher.LaunchProgressMeterCommand(ProgressMeterCommand.CaptionSETTOTAL, 0);

                // The delegate updates culture, shows a caption, publishes the bound session and,
                // only when that succeeds, publishes totals before reinitialising the meter.
                bool res = this.launcher.SetTask(new BackgroundTaskLauncherEx.BackgroundTask(delegate
                    {
                        this.launcher.UpdateCulture();
                        bool ret = false;

                        string caption = "_get data";

                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.CLEARTEXT, caption);
                        launcher.LaunchProgressMeterCommand(ProgressMeterCommand.INCREMENT, 0);

                        Thread.Sleep(200);
                        {
                            // BoundSession is read once into a local, so the session step works on
                            // one reference even if Reset or UnlinkSession replaces the field
                            // while the task runs.
                            Session localSession = BoundSession;

                            bool IsActive = BoundSession == localSession;

                            ErrorCode = PublishSingleSession(Dump, docFile, localSession, IsActive);

                            // An early return here leaves ret false, so PublishTotal and the meter
                            // reinitialisation are skipped.
                            if (ErrorCode != EEG9ErrorCode.NoErrors)
                            {
                                MessageBox.Show("Error");
                                return;
                            }

                            ret = true;
                        }

                        // Reached with ret true only when PublishSingleSession returned NoErrors.
                        if (ret)
                        {
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.CLEARTEXT, Strings.Bio_Report_Progress_GatheringDataForTotal);
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.CaptionINCREMENT, 0);
                            PublishTotal(Dump);
                            launcher.LaunchProgressMeterCommand(ProgressMeterCommand.REINITIALIZE, 0);
                        }

                        return;
                    }));

                // Only started when SetTask accepted the delegate; otherwise nothing runs and
                // ErrorCode keeps NoErrors.
                if (res)
                {
                    this.launcher.BeginTask(opts, Strings.Bio_Report_Progress_Title, null);
                    this.launcher.EndTask();
                }

                // Setting Aborted makes FinalizeTarget return before doing any target work, and
                // ProcessError then returns false without a second message.
                if (ErrorCode != EEG9ErrorCode.NoErrors)
                {
                    string errMessageID = Message ?? " no message";

                    ErrorManager.ProcessError(ErrorCode, errMessageID, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);

                    Dump.ErrorCode = PublishErrorCode.Aborted;
                }
            }
            finally
            {
                DestroyTotalBank();
            }

            // Checked again after the finally block, so the total bank is destroyed before None is
            // returned.
            if (ErrorCode != EEG9ErrorCode.NoErrors)
            {
                return PublishDataFormat.None;
            }

            return dataFormat;
        }

        private EEG9ErrorCode PublishSingleSession(PublishDump Dump, GARLARADocument docFile, Session session, bool IsActive)
        {
            return EEG9ErrorCode.NoErrors;
        }

        private bool GatherStagesSpectrumData(Session session, DataBankBands Bank, DataBankTracer tracer)
        {
            return true;
        }

        /// <summary>
        /// For each protocol test whose formula yields a band set, builds an RTF block with patient
        /// name, age, recording date and start time, protocol name, formula description, channel
        /// list and session position, then writes it as a one-column table. Index and Total fill
        /// the session-number text, e.g. 2 and 5 for the second of five sessions. Dump.rtf must be
        /// set, which PrepareTarget does only for file targets. Tests with no formula or band set
        /// produce nothing, and the method returns true in every case.
        /// </summary>
        private bool WriteProtocolTitleData(PublishDump Dump, Session session, int Index, int Total)
        {
            // Private fields are hidden or shown according to the dump's HidePrivateDataEnabled
            // parameter.
            PatientInformation patInfo = session.ParentDoc.GetPatientInformation(true, Dump.Params.HidePrivateDataEnabled);

            BioProtocol procedure = session.BFBParameters.Protocol;

            string caption;

            foreach (BioProtocolTest item in session.BFBParameters.Protocol.TestList)
            {
                BioTestFormula testFormula = item.Formula;

                if (testFormula != null)
                {
                    BandSet bandSet = testFormula.GetBandSet();

                    if (bandSet != null)
                    {
                        bandSet.Parameters.Name = procedure.Parameters.Name;

                        ExpressionArray formula = ExpressionArray.Create(bandSet, ColumnEnabledState.PatientDataBlock, ExpressionArrayDescriptionMode.RawValues);

                        StringBuilder sb = new StringBuilder();

                        #region ROW

                        caption = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.PatientName, ExternalApplicationMode.Local);
                        // Each row opens a group with a bold left-aligned label in font 250 at 9
                        // pt (fs18 counts half-points), switches back to plain text for the value,
                        // and closes the group.
                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.AppendFormat(@"{0}: ", caption);
                        sb.Append(@"\plain\f250\fs18\ql ");
                        sb.Append(patInfo.GetValue((PatInfoID)PatInfoID.PatientName));
                        sb.Append("}"); // end of texts

                        // The paragraph break is its own group, so it ends the row without taking
                        // on the label formatting.
                        sb.Append(@"{\par}");

                        #endregion

                        #region ROW

                        caption = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.Age, ExternalApplicationMode.Local);
                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.AppendFormat(@"{0}: ", caption);
                        sb.Append(@"\plain\f250\fs18\ql ");
                        sb.Append(patInfo.GetPatientAgeString(session));
                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");

                        #endregion

                        // Recording date and start time both come from this one value, written in
                        // the current culture's short-date and long-time forms.
                        DateTime RecStartDateTime = session.Info.GlobalRecStartDateTime;

                        #region ROW

                        caption = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.RecordingDate, ExternalApplicationMode.Local);
                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.AppendFormat(@"{0}: ", caption);
                        sb.Append(@"\plain\f250\fs18\ql ");
                        sb.Append(RecStartDateTime.ToShortDateString());
                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");
                        caption = PatDataConst.GetStardardPatientInfoName((uint)PatInfoID.RecordingStartTime, ExternalApplicationMode.Local);
                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.AppendFormat(@"{0}: ", caption);
                        sb.Append(@"\plain\f250\fs18\ql ");
                        sb.Append(RecStartDateTime.ToLongTimeString());
                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");

                        #endregion

                        #region ROW

                        sb.Append("\t");

                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.Append(Strings.Bio_Report_ProtocolName);
                        sb.Append(@" \plain\f250\fs18\ql ");
                        sb.Append(session.BFBParameters.Protocol.Parameters.Name);
                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");

                        #endregion

                        #region ROW
                        // Null only when ExpressionArray.Create returns null; the formula row is
                        // then left out.
                        if (formula != null)
                        {
                            sb.Append(@"{\plain\f250\fs18\b\ql ");
                            sb.Append(Strings.Bio_Report_ProtocolFormula);
                            sb.Append(@" \plain\f250\fs18\ql ");
                            sb.Append(formula.Description.ToString());
                            sb.Append("}"); // end of texts

                            sb.Append(@"{\par}");
                        }

                        #endregion

                        #region ROW

                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.Append(Strings.Bio_Report_Channels);
                        sb.Append(@" \plain\f250\fs18\ql ");

                        // Channel names are appended in order, separated by commas.
                        bool firstChannel = true;
                        // Names from all channel configs of the test form one list, e.g. Fp1, Fp2,
                        // C3; firstChannel carries across configs, so no comma leads the list or
                        // doubles between configs.
                        foreach (BioTestChannelConfig cfg in item.ChannelConfigList)
                        {
                            foreach (ChannelAppointment channel in cfg.chapList)
                            {
                                if (!firstChannel)
                                {
                                    sb.Append(", ");
                                }
                                sb.Append(channel.Name);
                                firstChannel = false;
                            }
                        }

                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");

                        #endregion

                        #region ROW

                        sb.Append(@"{\plain\f250\fs18\b\ql ");
                        sb.Append(Strings.Bio_Report_Session);
                        sb.Append(@":");

                        sb.Append(@" \plain\f250\fs18\ql ");
                        // The localized format receives Index as {0} and Total as {1}, e.g. 2 and
                        // 5.
                        sb.AppendFormat(Strings.Bio_Report_SessionNumbers, Index, Total);
                        sb.Append("}"); // end of texts

                        sb.Append(@"{\par}");

                        #endregion

                        #region TABLE FOR TITLES
                        sb.Append("\t");

                        TableLayoutDescription tld = new TableLayoutDescription();

                        // only one column and one row are needed to fit test protocol data
                        tld.AddColLayout(new ColLayout()
                        {
                            LeftBorderWidth = -1,
                            RightBorderWidth = -1
                        });

                        tld.AddRowLayout(new RowLayout()
                        {
                            TopBorderWidth = -1,
                            BottomBorderWidth = -1,
                            TextAlign = TextAlign.Center
                        });

                        // Writes the block gathered for this test; the next test starts with a new
                        // StringBuilder.
                        Dump.rtf.WriteTable(sb.ToString(), 2, tld, RTFFile.TableFormat.Default);
                        #endregion
                    }
                }
            }

            return true;
        }
        private bool WriteStagesData(PublishDump Dump, Session session)
        {
            StringBuilder sb = new StringBuilder();

            TableLayoutDescription tld1 = new TableLayoutDescription();

            tld1.AddColLayout(new ColLayout()
            {
                LeftBorderWidth = 10,
                RightBorderWidth = 10,
            });

            tld1.AddRowLayout(new RowLayout()
            {
                TopBorderWidth = 10,
                BottomBorderWidth = 10,
            });
            // Adding col
            tld1.AddColLayout(new ColLayout()
            {
                Index = 0,
                LeftBorderWidth = 10,
                RightBorderWidth = 30,
                TextAlign = TextAlign.Center
            });

            int j = 0;

            return true;
        }
        /// <summary>
        /// \cf0 selects color index 0, which RTF treats as the automatic text color.
        /// </summary>
        private void ClearColor(StringBuilder sb)
        {
            sb.Append(@"\cf0 ");
        }
        /// <summary>
        /// Installed as the RTF writer's cell-content callback in PublishTo; it receives the cell
        /// text and its column and row.
        /// </summary>
        public StringBuilder GetReportCellContent(RTFFile rtf, string Text, int Col, int Row)
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("hello");

            return strBuilder;
        }
        private void PublishTotal(PublishDump Dump)
        {
        }

        void IPublishable.PostProcess()
        {
        }
        /// <summary>
        /// The driver uses this type both to set up the parameter dialog and to fetch the stored
        /// parameter set for the dump.
        /// </summary>
        PublishParametersType IPublishable.GetPublishParametersType()
        {
            return PublishParametersType.BioReport;
        }

        #endregion

        public GARLARAView.Dashboard.DashboardTrendsCompound dashboard { get; private set; }

        private void CreateDashboard(Session session, string BandsCompactFileName, bool TotalMode)
        {
        }

        /// <summary>
        /// Releases the dashboard's control contents and clears the reference, so a second call
        /// does nothing.
        /// </summary>
        private void DestroyDashboard()
        {
            if (dashboard != null)
            {
                dashboard.DestroyControlContents();
                dashboard = null;
            }
        }
    }
}
