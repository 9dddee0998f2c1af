/*
 * Converts between absolute date-times and expanded tick offsets, finds the folder where this
 * session's media files live, and reprocesses the data of every active view. Ticks are turned into
 * time by linear counting from a start time or from an origin occurrence; the reverse conversion
 * uses the Depository time nodes when they exist and falls back to linear counting otherwise. The
 * media root is picked once by IntializeMediaRootPath, filled lazily by GetMediaRootPath if still
 * null, and turned into MediaPath values by GetMediaPath. ProcessViewDataShell allows one
 * reprocessing pass at a time through SharedParameters.ProcessLock, then ProcessAllViewData sends
 * each data source to ProcessViewData.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System.Linq.Expressions;

namespace Ralvidor.ObsaNor
{
    public partial class Session
    {
        #region Вспомогательные:Время

        /// <summary>
        /// Milliseconds per second; turns the seconds from Parameters.TicksToSeconds into the
        /// milliseconds that DateTime.AddMilliseconds takes.
        /// </summary>
        const double DOUBLE1E3 = 1.0E3D;

        /// <summary>
        /// Maps an expanded input offset to a date-time by adding the elapsed ticks, truncated to
        /// whole milliseconds, to a base time. With no origin the base is LocalInputStartDateTime
        /// and all of the offset counts; with an origin only the distance from the origin's
        /// ExpandedInputOffset counts, added to the origin's own date-time.
        /// </summary>
        DateTime GetLinearAbsoluteDateTime_ForInputOffset(Occurrence OriginProbe, long ExpandedInputOffset)
        {
            DateTime timeSource;
            long lngTestPosExp = 0;
            if (OriginProbe == null)
            {
                lngTestPosExp = ExpandedInputOffset; timeSource = Info.LocalInputStartDateTime;
            }
            else
            {
                lngTestPosExp = ExpandedInputOffset - OriginProbe.ExpandedInputOffset;
                // An origin whose AbsoluteDateTime is MinValue has no time of its own, so its time
                // is rebuilt as start time plus its own offset; the result is then roughly the
                // start time plus the full offset.
                if (OriginProbe.AbsoluteDateTime == DateTime.MinValue)
                {
                    long tlms = (long)(Parameters.TicksToSeconds(OriginProbe.ExpandedInputOffset) * DOUBLE1E3);
                    timeSource = Info.LocalInputStartDateTime.AddMilliseconds(tlms);
                }
                else
                {
                    timeSource = OriginProbe.AbsoluteDateTime;
                }
            }
            long lngTestTimeMs = (long)(Parameters.TicksToSeconds(lngTestPosExp) * DOUBLE1E3);
            // Offsets earlier than the origin give a negative delta; clamping to zero returns the
            // origin's time rather than a time before it.
            if (lngTestTimeMs < 0) lngTestTimeMs = 0;
            return timeSource.AddMilliseconds(lngTestTimeMs);
        }

        /// <summary>
        /// Same calculation as the input variant, but for recording offsets: it uses ExpandedOffset
        /// and counts from GlobalRecStartDateTime.
        /// </summary>
        DateTime GetLinearAbsoluteDateTime_ForOffset(Occurrence OriginProbe, long ExpandedOffset)
        {
            DateTime timeSource;
            long lngTestPosExp = 0;
            if (OriginProbe == null)
            {
                lngTestPosExp = ExpandedOffset; timeSource = Info.GlobalRecStartDateTime;
            }
            else
            {
                lngTestPosExp = ExpandedOffset - OriginProbe.ExpandedOffset;
                if (OriginProbe.AbsoluteDateTime == DateTime.MinValue)
                {
                    long tlms = (long)(Parameters.TicksToSeconds(OriginProbe.ExpandedOffset) * DOUBLE1E3);
                    timeSource = Info.GlobalRecStartDateTime.AddMilliseconds(tlms);
                }
                else
                {
                    timeSource = OriginProbe.AbsoluteDateTime;
                }
            }
            long lngTestTimeMs = (long)(Parameters.TicksToSeconds(lngTestPosExp) * DOUBLE1E3);
            if (lngTestTimeMs < 0) lngTestTimeMs = 0;
            return timeSource.AddMilliseconds(lngTestTimeMs);
        }
        /// <summary>
        /// Converts a date-time to an expanded offset. Node modes delegate to the node list's
        /// lookup when that list is present and non-empty; otherwise, and for None, the offset is
        /// counted linearly. Input ticks count from LocalInputStartDateTime; View ticks count from
        /// the probe that the Depository returns for the target, plus that probe's ExpandedOffset.
        /// Any other ticks mode returns 0.
        /// </summary>
        public long GetOffsetByAbsoluteDateTime(DateTime TargetDateTime, TimeRetrieveCalculationMode CalcMode, TimeRetrieveTicksMode TicksMode, bool LimitByProbeLength = false)
        {
            if (TicksMode == TimeRetrieveTicksMode.Default)
            {
                // Default is resolved here, so every later branch sees only Input or View.
                if (Parameters.Inputing) TicksMode = TimeRetrieveTicksMode.Input; else TicksMode = TimeRetrieveTicksMode.View;
            }
            if (Depository.TimeInfo == null)
            {
                // Without time info the node lists cannot be read, so node modes drop to None and
                // the linear calculation below is used.
                if ((CalcMode & TimeRetrieveCalculationMode.NodesMask) > TimeRetrieveCalculationMode.None) CalcMode = TimeRetrieveCalculationMode.None;
            }
            if ((CalcMode & TimeRetrieveCalculationMode.NodesMask) > TimeRetrieveCalculationMode.None)
            {
                if (TicksMode == TimeRetrieveTicksMode.Input)
                {
                    // Only the exact NodesEx value selects the extended list; any other value with
                    // a node bit uses Nodes.
                    if (CalcMode == TimeRetrieveCalculationMode.NodesEx)
                    {
                        if (Depository.TimeInfo.NodesEx != null && Depository.TimeInfo.NodesEx.Count > 0) return Depository.TimeInfo.NodesEx.GetOffset_ForInputTicks(TargetDateTime);
                    }
                    else
                    {
                        if (Depository.TimeInfo.Nodes != null && Depository.TimeInfo.Nodes.Count > 0) return Depository.TimeInfo.Nodes.GetOffset_ForInputTicks(TargetDateTime);
                    }
                }
                else
                {
                    if (CalcMode == TimeRetrieveCalculationMode.NodesEx)
                    {
                        if (Depository.TimeInfo.NodesEx != null && Depository.TimeInfo.NodesEx.Count > 0) return Depository.TimeInfo.NodesEx.GetOffset_ForRecTicks(TargetDateTime);
                    }
                    else
                    {
                        if (Depository.TimeInfo.Nodes != null && Depository.TimeInfo.Nodes.Count > 0) return Depository.TimeInfo.Nodes.GetOffset_ForRecTicks(TargetDateTime);
                    }
                }
            }
            // A node list that is null or empty also lands here, so node requests degrade to the
            // linear result instead of failing.
            long lngTicks = 0;
            if (TicksMode == TimeRetrieveTicksMode.Input)
            {
                DateTime origin = Info.LocalInputStartDateTime;
                // An unset start time returns 0 rather than an offset measured from
                // DateTime.MinValue.
                if (origin == DateTime.MinValue) return 0;
                TimeSpan span = TargetDateTime - origin;
                return Parameters.SecondsToTicks(span.TotalSeconds);
            }
            else if (TicksMode == TimeRetrieveTicksMode.View)
            {
                DateTime origin = Info.LocalRecStartDateTime;
                Occurrence originprb = null; long originticksoffset = 0;
                // Measuring from a probe's own date-time and offset anchors the result to that
                // probe instead of to the recording start.
                originprb = Depository.GetCurrentProbeForAbsoluteDateTime(TargetDateTime);
                if (originprb != null)
                {
                    origin = originprb.AbsoluteDateTime; originticksoffset = originprb.ExpandedOffset;
                }
                else
                    origin = Info.LocalRecStartDateTime;
                // A probe whose AbsoluteDateTime is MinValue also lands here and yields 0.
                if (origin == DateTime.MinValue) return 0;
                TimeSpan span = TargetDateTime - origin;
                lngTicks = Parameters.SecondsToTicks(span.TotalSeconds);

                // Example: probe at offset 1000 with length 500 and a target 800 ticks past its
                // start; with the limit on, the ticks clamp to 500 and 1500 is returned instead of
                // 1800.
                if (LimitByProbeLength && originprb != null && originprb.ExpandedLength > 0 && lngTicks > originprb.ExpandedLength)
                {
                    lngTicks = originprb.ExpandedLength;
                }
                return originticksoffset + lngTicks;
            }
            return 0;
        }

        /// <summary>
        /// Scales the stopwatch ticks by SpeedFactor into milliseconds and adds them to the
        /// playback start time. A result of zero or below leaves the start time unchanged. The time
        /// is then mapped with View ticks, the default calculation mode and no probe-length limit.
        /// </summary>
        public long GetPlaybackExpandedOffset(long StopWatchTicks, double SpeedFactor)
        {
            long ms = CommonProc.StopWatchTicksToMilliseconds(StopWatchTicks, SpeedFactor);
            DateTime timestamp = Parameters.PlaybackStatus.StartDateTime;
            if (ms > 0) timestamp = timestamp.AddMilliseconds(ms);
            return GetOffsetByAbsoluteDateTime(timestamp, TimeRetrieveCalculationMode.Default, TimeRetrieveTicksMode.View, false);
        }

        public long GetPlaybackCollapsedOffset(long ExpandedOffset)
        {
            return Parameters.PlaybackStatus.GetRelativeCollapsedOffset(ExpandedOffset);
        }
        #endregion

        #region Вспомогательные

        /// <summary>
        /// Runs when the filter hash differs from the hash stored for the measure occurrence, when
        /// either hash is -1, or when forced. It marks the OccA or OccB service occurrence as out
        /// of date and stores the current filter hash.
        /// </summary>
        public void CheckClearMeasureOccurrence(bool Forced)
        {
            if (Parameters.FilterHashCode != Parameters.MeasureOccurrenceFilteHashCode || Parameters.FilterHashCode == -1 || Parameters.MeasureOccurrenceFilteHashCode == -1 || Forced)
            {
                // Reset first, so every early return below leaves the hash at -1 and the next call
                // tries again.
                Parameters.MeasureOccurrenceFilteHashCode = -1;
                ServiceOccurrenceMode serviceOcc = Parameters.ServiceOccMode;
                if (serviceOcc != ServiceOccurrenceMode.OccA && serviceOcc != ServiceOccurrenceMode.OccB) return;
                GraphicOccurrence graphOcc = Depository.GetServiceOccurrence(serviceOcc);
                if (graphOcc == null) return;
                if (graphOcc.Tail == null) return;
                graphOcc.UpToDate = false;
                Parameters.MeasureOccurrenceFilteHashCode = Parameters.FilterHashCode;
            }
        }
        #endregion

        #region Вспомогательные:Медиа-файлы

        /// <summary>
        /// Null means not resolved yet; an empty string means media sits directly in the document's
        /// folder rather than in a per-document subfolder.
        /// </summary>
        [XmlIgnore] public string MediaRootPath { get; private set; }
        [XmlIgnore] public bool MediaRootPathChecked { get; private set; }
        /// <summary>
        /// True only when path is not blank, the subpath folder under it exists, and, when a file
        /// name is given, that file exists inside that folder. A null filename checks the folder
        /// alone.
        /// </summary>
        private bool PathValid(string path, string subpath, string filename)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                string testpath = path;
                if (!string.IsNullOrWhiteSpace(testpath))
                {
                    testpath = CommonProc.IncludeSeparator(path) + subpath;
                }
                if (Directory.Exists(testpath))
                {
                    if (filename != null)
                    {
                        if (File.Exists(CommonProc.IncludeSeparator(testpath) + filename))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Candidates are tried in order: the patient information TextPath, then
        /// ConfigMediaRootPath, then the document's folder. The subfolder name is the document file
        /// name without its extension. Root is cleared first, so each early return leaves it null,
        /// marked as checked.
        /// </summary>
        public void IntializeMediaRootPath(string ConfigMediaRootPath, bool WithExistingMediaFiles)
        {
            MediaRootPathChecked = true;
            MediaRootPath = null;
            string anymediafile = null;
            if (WithExistingMediaFiles)
            {
                // With WithExistingMediaFiles set, a candidate counts only if it holds an existing
                // segment file; with none known, no root can be proven and none is chosen.
                anymediafile = Depository.GetAnyMediaSegmentFile();
                if (string.IsNullOrEmpty(anymediafile)) return;
            }

            string mainFilePath = "";

            if (ParentDoc != null)
                mainFilePath = Path.GetFileNameWithoutExtension(this.ParentDoc.DocumentFileName);
            else
                return;

            string epathcandidate = null;
            var pinf = this.ParentDoc.GetPatientInformation(false, false);
            if (pinf != null)
            {
                epathcandidate = pinf.GetValue(PatInfoIDEx.TextPath);
            }
            if (!string.IsNullOrWhiteSpace(epathcandidate) && PathValid(epathcandidate, mainFilePath, anymediafile))
            {
                MediaRootPath = epathcandidate;
            }
            else if (!string.IsNullOrWhiteSpace(ConfigMediaRootPath) && PathValid(ConfigMediaRootPath, mainFilePath, anymediafile))
            {
                MediaRootPath = ConfigMediaRootPath;
            }
            else
            {
                string docToMediaPath = CommonProc.ExtractPath(ParentDoc.DocumentFileName, true);

                if (PathValid(docToMediaPath, mainFilePath, anymediafile))
                {
                    MediaRootPath = docToMediaPath;
                }
                else if (PathValid(docToMediaPath, null, anymediafile))
                {
                    MediaRootPath = "";
                }
            }
        }

        /// <summary>
        /// Returns "" unchanged, fills a null root from TextPath or the document folder without
        /// checking for media files, then returns the root only if the folder exists or could be
        /// created. Otherwise it returns null.
        /// </summary>
        string GetMediaRootPath(bool CreateFolder)
        {
            if (this.MediaRootPath == "") return "";
            if (MediaRootPath == null)
            {
                var pinf = this.ParentDoc.GetPatientInformation(false,false);
                string epath = null;
                if (pinf != null)
                {
                    epath = pinf.GetValue(PatInfoIDEx.TextPath);
                }
                if (!string.IsNullOrWhiteSpace(epath)) MediaRootPath = epath;
                if (string.IsNullOrWhiteSpace(MediaRootPath))
                {
                    string subpath = CommonProc.ExtractPath(ParentDoc.DocumentFileName, true);
                    if (!string.IsNullOrWhiteSpace(subpath)) MediaRootPath = subpath;
                }
            }

            bool retval = true;
            if (!Directory.Exists(MediaRootPath))
            {
                retval = false;
                if (CreateFolder)
                {
                    // A failed creation is swallowed, and the method returns null. A root that is
                    // still null also ends here, because Directory.Exists(null) is false.
                    try
                    {
                        Directory.CreateDirectory(MediaRootPath); retval = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (retval)
                return MediaRootPath;
            else
                return null;
        }

        /// <summary>
        /// A non-empty root gives root, document-name subfolder and file name. An empty root gives
        /// the document's own folder with no subfolder. A null root or no ParentDoc gives
        /// MediaPath.Empty.
        /// </summary>
        public MediaPath GetMediaPath(bool CreateFolder, string FileName)
        {
            string sDocName = "";
            if (ParentDoc != null)
            {
                string mainFilePath = GetMediaRootPath(CreateFolder);
                if (!string.IsNullOrEmpty(mainFilePath))
                {
                    sDocName = Path.GetFileNameWithoutExtension(ParentDoc.DocumentFileName);
                    return new MediaPath(mainFilePath, sDocName, FileName);
                }
                else
                {
                    // Only the empty string reaches the document folder; null, meaning the root is
                    // unavailable, falls through to Empty.
                    if (mainFilePath == "")
                    {
                        string sPath = CommonProc.ExtractPath(ParentDoc.DocumentFileName, true);
                        return new MediaPath(sPath, null, FileName);
                    }
                }
            }
            return MediaPath.Empty;
        }

        /// <summary>
        /// Resolves the folder first and generates a ".tmp" file name from prefix, track and time
        /// only when a folder was found.
        /// </summary>
        public MediaPath GetMediaPath(bool CreateFolder, string Prefix, int TrackID, string TimeValue)
        {
            MediaPath Result;
            Result = GetMediaPath(CreateFolder, null);
            if (!Result.IsEmpty) Result.GenerateFileName(Prefix, TrackID, TimeValue, ".tmp");
            return Result;
        }

        #endregion

        #region Вспомогательные:Сессия

        // Пересчитываем текущие фильтры и все подряд активные представления текущей сессии.
        public void ProcessViewDataShell(bool RecomputeFiltersEnabled, bool RescanInfoValuesEnabled)
        {
            // Busy-waits on the shared flag so only one reprocessing pass runs at a time; the flag
            // is cleared in finally, so an exception in filtering or view processing never leaves
            // it set. The check and the set are done together under a lock.
            while (true)
            {
                lock (SharedParameters)
                {
                    if (!SharedParameters.ProcessLock) { SharedParameters.ProcessLock = true; break; }
                }
                System.Threading.Thread.Sleep(1);
            }
            try
            {
                // The flag is set again inside try so that the finally block pairs with it.
                SharedParameters.ProcessLock = true;
                if (RecomputeFiltersEnabled) this.RecomputeAllFilters();
                this.ProcessAllViewData();
            }
            finally
            {
                SharedParameters.ProcessLock = false;
            }
            // The info-value rescan runs after the flag is released, outside the exclusive
            // section.
            if (RescanInfoValuesEnabled) this.RescanInfoValues(false);
        }
        // Пересчитываем все подряд активные представления текущей сессии с границами по размерам их массивов данных.
        public void ProcessAllViewData()
        {
            // Each data source is reprocessed over its own matrix's TickStart..TickStop. Sources
            // with no matrix are skipped.
            if (_activeView == null) return;
            foreach (AdvancedViewComposite targetActiveView in _activeView)
            {
                if (targetActiveView.DataSources != null)
                    foreach (DataSource view_ds in targetActiveView.DataSources)
                    {
                        DataMatrixBase New_Sample = view_ds.AccessMatrix();
                        if (New_Sample != null) this.ProcessViewData(targetActiveView, view_ds, New_Sample.TickStart, New_Sample.TickStop);
                    }
            }
        }
        // Пересчитываем все подряд активные представления текущей сессии с заданными границами.
        // Start, Stop - Граница тиков для перемонтажа
        public void ProcessAllViewData(long Start, long Stop)
        {
            if (_activeView == null) return;
            foreach (AdvancedViewComposite targetActiveView in _activeView)
            {
                if (targetActiveView.DataSources != null)
                    foreach (DataSource view_ds in targetActiveView.DataSources)
                    {
                        // Here every source uses the caller's bounds. The matrix is fetched only
                        // to skip sources that have none.
                        if (view_ds.AccessMatrix() != null) this.ProcessViewData(targetActiveView, view_ds, Start, Stop);                        
                    }
            }
        }

        // Выбираем способ перемонтажа с источником данных. Применяем фильтр.
        public void ProcessViewData(AdvancedViewComposite TargetActiveView, DataSource view_ds, long ticstart, long ticstop)
        {
            //Вычитываем актуальные на момент перенарезки данные синхронизации
            if (!this.Input.Autonomous)
                view_ds.UpdateSafeBoundTicks();
            else
                view_ds.ResetSafeBoundTicks();
            // Data is moved first and filtered second, so the filter works on the fresh range.
            // Modes other than these two are neither processed nor filtered.
            switch (view_ds.DataProcessMode)
            {
                case DataSourceProcessMode.Transcode: // Перемонтаж
                    TranscodeDataSourceData(TargetActiveView, view_ds, ticstart, ticstop);
                    this.Filter(TargetActiveView, view_ds, ticstart, ticstop);
                    break;
                case DataSourceProcessMode.Transfer: // Прямая передача значений
                    TransferDataSourceData(TargetActiveView, view_ds, ticstart, ticstop);
                    this.Filter(TargetActiveView, view_ds, ticstart, ticstop);
                    break;
            }
        }

        // Количество матриц усреднения.
        public int GetAverageMatrixCount() { return 4; }

        // Предварительный перемонтаж сигналов текущей сессии.
        public void PrepareTranscodingData()
        {
            // Only the master session refreshes the input channel availability flags, and it does
            // so before any per-source preparation runs.
            if (IsMasterSession)
            {
                UpdateInputChannelAvailableAttributes();
            }
            if (_activeView != null)
                foreach (AdvancedViewComposite targetActiveView in _activeView)
                {
                    if (targetActiveView.DataSources != null)
                    {
                        foreach (DataSource view_ds in targetActiveView.DataSources)
                        {
                            // Only Transcode sources need preparation; Transfer sources are
                            // skipped.
                            if (view_ds.DataProcessMode == DataSourceProcessMode.Transcode) this.PrepareTranscodingData(targetActiveView, view_ds);
                        }
                    }
                }
        }
        /// <summary>
        /// Clears all availability flags, then sets each flag for a recognized composite channel to
        /// whether its DataIndex is not -1. Channels that are not InputCompositeChannel are
        /// ignored. If two channels share a UID, the later one wins.
        /// </summary>
        void UpdateInputChannelAvailableAttributes()
        {
            Parameters.ResetInputChannelAvailableAttributes_();
            // Zeroed so that a session with no info channel leaves no stale coding flags.
            SharedParameters.Input_InfoValueChannelFlags = 0;
            for (int I = 0; I < Input.Channels.Count; I++)
            {
                var cha = Input.Channels[I] as InputCompositeChannel;
                if (cha != null)
                {
                    switch (cha.UID)
                    {
                        case UID.InputInfoChannel:
                            Parameters.Input_InfoValueChannelAvailable = cha.DataIndex != -1;
                            // The info channel also publishes its CodingMode through the shared
                            // flags.
                            SharedParameters.Input_InfoValueChannelFlags = cha.CodingMode;
                            break;
                        case UID.InputAccelerometerChannel:
                            Parameters.Input_AccelerometerChannelAvailable = cha.DataIndex != -1;
                            break;
                        case UID.InputBioFeedbackChannel:
                            Parameters.Input_BioFeedbackChannelAvailable = cha.DataIndex != -1;
                            break;
                        case UID.InputPulseChannel:
                            Parameters.Input_PulseChannelAvailable = cha.DataIndex != -1;
                            break;
                        case UID.InputSaturationChannel:
                            Parameters.Input_SaturationChannelAvailable = cha.DataIndex != -1;
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
