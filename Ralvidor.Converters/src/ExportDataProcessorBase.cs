/*
 * Writes segmented recording data to one export file and leaves the file format to subclasses
 * through WriteData. CreateProcessData validates the parameters, picks the Input or active View
 * composite, builds and checks the segment list, sets the progress counts and opens the output
 * stream last through CreateFile. ProcessSegment gets one segment interval at a time, fills each
 * wrapper's data box from the segment reader and then calls WriteData. DestroyProcessData flushes
 * and closes the stream, then deletes the file if the run was cancelled or failed. Errors go into
 * ErrorCode and ErrorMessage instead of being thrown, and most steps use ActiveParams with no null
 * check.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Ralvidor.Converters
{
    /// <summary>
    /// Базовый класс обработчиков данных для экспорта (записи файлов экспорта).
    /// </summary>
    public class ExportDataProcessorBase : SegmentedDataProcessor
    {
        /// <summary>
        /// Языковой стандарт в системе.
        /// </summary>
        protected CultureInfo cultureInfo;

        /// <summary>
        /// Параметры экспорта.
        /// </summary>
        public ExportTypeParametersBase ActiveParams = null;

        /// <summary>
        /// Документ GARLARA (внутренний формат).
        /// </summary>
        protected GARLARADocument Document = null;

        /// <summary>
        /// Строковый ресурс "Выполняется копирование файла данных {0}. . .".
        /// </summary>
        public string String_Export_CopyFile = null;

        /// <summary>
        /// Строковый ресурс "Выполняется запись файла данных {0}. . .".
        /// </summary>
        public string String_Export_CopyData = null;

        /// <summary>
        /// False when no parameters are set, so a processor built with the session-only constructor
        /// never hides private data.
        /// </summary>
        protected bool HidePrivateDataEnabled
        {
            get
            {
                return ActiveParams != null &&
                       ActiveParams.HidePrivateDataEnabled == true;
            }
        }

        /// <summary>
        /// Разделитель колонок в текстовых файлах данных.
        /// </summary>
        protected char Divider = '\t';

        /// <summary>
        /// Имя создаваемого файла.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Объект для работы с файлом.
        /// </summary>
        protected Stream stream = null;

        /// <summary>
        /// Набор DC-киллеров для каждого канала (нумерация по индексу в списке созданных обработчиков ProcessWrappersList).
        /// </summary>
        protected List<IFilter> DCKillFilterList = null;

        /// <summary>
        /// Occurrences chosen for export by CreateExportOccurrenceList, sorted by CollapsedOffset;
        /// null until that method runs.
        /// </summary>
        protected List<Occurrence> exportOccurencesList = null;

        /// <summary>
        /// The last BeatsSinus occurrence with a non-null cluster list found by
        /// CreateExportOccurrenceList, or null if there is none.
        /// </summary>
        protected Occurrence HROccurrence = null;

        /// <summary>
        /// Set to zero by CreateExportOccurrenceList whenever it finds an HR occurrence, together
        /// with the cluster PartialStartIndex.
        /// </summary>
        protected long LastHROffset = 0;

        /// <summary>
        /// Независимый обработчик буферизированных данных (не следует забывать об освобождении ресурсов вызовом метода Dispose)
        /// </summary>
        /// <param name="FileName">Имя файла</param>
        /// <param name="session">Сеанс обработки данных</param>
        /// <param name="Params">Параметры экспорта</param>
        /// <param name="Document">Документ данных</param>
        public ExportDataProcessorBase(String FileName, Session session, ExportTypeParametersBase Params, GARLARADocument Document)
            : base(session)
        {
            this.FileName = FileName;
            ActiveParams = Params;
            this.Document = Document;
        }

        /// <summary>
        /// Leaves FileName, Document and ActiveParams null. ActiveParams must be assigned before
        /// PrepareEnvironment, CreateProcessWrappersList, CreateProcessData or ProcessSegment,
        /// because they use it without checking for null.
        /// </summary>
        public ExportDataProcessorBase(Session session)
            : base(session)
        {
            ActiveParams = null;
        }

        /// <summary>
        /// Returns true when there are no parameters or the threshold is zero or negative, so the
        /// check is then skipped.
        /// </summary>
        protected bool IsEnoughDiskSpace()
        {
            if (ActiveParams != null && ActiveParams.FileCreate_FreeDiskSpace_Bytes > 0)
            {
                DiskSpaceDescription desc = CommonProc.GetFreeDiskSpace(FileName);
                // An unreadable disk description counts as enough space. Otherwise free space must
                // be strictly greater than the threshold: with a threshold of 1000 bytes, exactly
                // 1000 free bytes fails.
                return (!desc.Valid ||
                         desc.FreeBytes > ActiveParams.FileCreate_FreeDiskSpace_Bytes);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order: empty name, then a name from which no file name can be
        /// extracted, then free space. The first failure sets ErrorCode and stops.
        /// </summary>
        protected virtual Boolean CheckBeforeCreate()
        {
            if (String.IsNullOrEmpty(FileName))
            {
                ErrorCode = EEG9ErrorCode.ExportFileNameInvalid;
                ErrorMessage = "";
                return false;
            }

            // The message carries the rejected path so the error can show it.
            if (CommonProc.ExtractFileName(FileName, false) == null)
            {
                ErrorCode = EEG9ErrorCode.ExportFileNameInvalid;
                ErrorMessage = FileName;
                return false;
            }

            // ErrorMessage is left as it was here, unlike the two name checks above.
            if (!IsEnoughDiskSpace())
            {
                ErrorCode = EEG9ErrorCode.DiskSpaceLack;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Создать файл
        /// </summary>
        /// <returns>true - файл создан</returns>
        public virtual Boolean CreateFile()
        {
            ///Стадия 1: проверка перед созданием
            if (!CheckBeforeCreate())
            {
                return false;
            }

            ///Стадия 2: создание файла
            ErrorMessage = "";
            // ErrorMessage was cleared just above, so the out-of-memory branch reports an empty
            // message.
            try
            {
                // FileMode.Create overwrites an existing file or makes a new one. The stream stays
                // open until CloseOpenedFiles.
                stream = File.Open(FileName, FileMode.Create);
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                ErrorCode = EEG9ErrorCode.FileNoAccess;
                ErrorMessage = FileName;
            }
            catch (System.IO.PathTooLongException)
            {
                // PathTooLongException derives from IOException, so this handler has to stay above
                // the general IOException handler or it would never be reached.
                ErrorCode = EEG9ErrorCode.FileNameTooLong;
                ErrorMessage = FileName;
            }
            catch (System.OutOfMemoryException)
            {
                ErrorCode = EEG9ErrorCode.MemoryOverflow;
            }
            catch (System.IO.IOException ioEx)
            {
                // A full disk is reported with the system message, not the file name, so the user
                // sees the real cause.
                if (CommonProc.IsDiskFullException(ioEx))
                {
                    ErrorCode = EEG9ErrorCode.DiskSpaceLack;
                    ErrorMessage = ioEx.Message;
                }
                else
                {
                    ErrorCode = EEG9ErrorCode.FileIOError;
                    ErrorMessage = FileName;
                }
            }
            catch (System.Exception)
            {
                ErrorCode = EEG9ErrorCode.FileOther;
                ErrorMessage = FileName;
            }

            return false;
        }

        /// <summary>
        /// Does nothing if CreateFile never succeeded. Exceptions from Flush or Close are not
        /// caught here; they reach DestroyProcessData, which turns them into error codes.
        /// </summary>
        protected virtual void CloseOpenedFiles()
        {
            if (stream != null)
            {
                try
                {
                    // Flush can fail when the disk fills, because buffered data is written only at
                    // this point.
                    stream.Flush();
                }
                finally
                {
                    // Close runs in finally so the file handle is released even when Flush throws,
                    // which lets DestroyUselessFiles delete the file afterwards.
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Any ErrorCode other than DoNothing counts as failure, including errors set while closing
        /// the file, so a partly written file is removed.
        /// </summary>
        protected virtual void DestroyUselessFiles()
        {
            ///Если обработка не была выполнена до конца
            if (Cancelled ||
                ErrorCode != EEG9ErrorCode.DoNothing)
            {
                CommonProc.RemoveFile(FileName, 1000, true);
            }
        }

        /// <summary>
        /// Подготовить среду обработки.
        /// </summary>
        /// <returns>true - успех</returns>
        public override Boolean PrepareEnvironment()
        {
            // Applies only when the Input flag is set. It clears the FIR specification and its
            // compact file name, then rebuilds the view data before export.
            if ((ActiveParams.GetSimpleExportMode() & SimpleExportMode.ExportFromInput) > 0)
            {
                session.Parameters.FirSpec = null;
                session.Parameters.FirSpecCompactFileName = null;
                session.ProcessViewDataShell(true, false);
            }

            return true;
        }

        /// <summary>
        /// Создать список каналов для обработки
        /// </summary>
        public override void CreateProcessWrappersList()
        {
            // Rebuilds the list from scratch on each call. A wrapper is added only for a channel
            // whose data source exists and whose DataIndex is not -1.
            ProcessWrappersList = new List<Wrapper>();

            ExportTypeParametersBase prms = ActiveParams;
            SimpleExportMode mode = prms.GetSimpleExportMode();

            // If both the View and Input flags are set, View wins because the Input branch is an
            // else-if. If neither is set, the list stays empty.
            if ((mode & SimpleExportMode.ExportFromView) > 0)
            {
                foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
                {
                    if (session.ActiveView.GetDataSource(channel.DataSourceID) != null &&
                            channel.DataIndex != -1)
                    {
                        // Channels with UID 80, 20 or 21 are dropped when EventsEnabled,
                        // ImpedancesEnabled or AccelerometerEnabled is off.
                        if (((channel.UID == (UID)80) && !prms.EventsEnabled) ||
                            ((channel.UID == (UID)20) && !prms.ImpedancesEnabled) ||
                            ((channel.UID == (UID)21) && !prms.AccelerometerEnabled))
                            continue;

                        // From the view, only channels that are displayed (nonzero Display) or
                        // have no display type defined are exported.
                        if (channel.DisplayType == LeadDisplayType.Undefined ||
                            channel.Display != 0)
                        {
                            AddProcessWrapper(channel);
                        }
                    }
                }
            }
            ///Этот флаг означает экспорт по тегу Input (а не по тегу View).
            else if ((mode & SimpleExportMode.ExportFromInput) > 0)
            {
                // Counts only wrappers that were actually created, so ProcessorIndex stays dense,
                // 0..n-1, even when channels are skipped. GetDCKillerFilter relies on these
                // indices. View mode does not assign them here.
                int index = 0;
                foreach (InputCompositeChannel channel in session.Input.Channels)
                {
                    if (session.Input.GetDataSource(channel.DataSourceID) != null &&
                            channel.DataIndex != -1)
                    {
                        if (((channel.UID == (UID)80) && !prms.EventsEnabled) ||
                            ((channel.UID == (UID)20) && !prms.ImpedancesEnabled) ||
                            ((channel.UID == (UID)21) && !prms.AccelerometerEnabled))
                            continue;

                        Wrapper wrapper = AddProcessWrapper(channel);
                        if (wrapper != null)
                        {
                            wrapper.ProcessorIndex = index++;
                        }
                    }
                }
            }

            // An empty list sets NoChannelInList, but the method still returns normally, so
            // callers must check ErrorCode.
            if (ProcessWrappersList.Count == 0)
            {
                ErrorCode = EEG9ErrorCode.NoChannelInList;
                ErrorMessage = "";
            }
        }

        /// <summary>
        /// Создать DC-киллеры в соответсвии с числом каналов и частотой дискретизации.
        /// </summary>
        /// <param name="Count">Число каналов</param>
        /// <param name="SamplingFrequency">Частота дискретизации</param>
        protected void CreateDCKiller(int Count, Double SamplingFrequency)
        {
            // Cleared first so filters from an earlier run are never reused. Every early return
            // below leaves the list null, and GetDCKillerFilter then returns null.
            DCKillFilterList = null;

            if (Count <= 0)
                return;

            // Filters are built only in raw-data mode when raw data is allowed and the parameters
            // are of the extended type with the extra high-pass filter switched on.
            if (ActiveParams.RawDataModeEnabled &&
                ActiveParams.RawDataAllowed)
            {
                ExportTypeParametersBaseEx prmsEx = ActiveParams as ExportTypeParametersBaseEx;
                if (prmsEx != null)
                {
                    /// Не важна величина 0, 3, 30 - фильтр должен отсутствовать
                    if (!prmsEx.ExtraHighFilterEnabled)
                        return;

                    // The stored value is divided by 1000 before being treated as seconds. For
                    // example, 300 becomes 0.3 s before SecToHz converts it.
                    Double Fhz = FilterCoefficientManager.SecToHz(prmsEx.ExtraHighFilterValue / 1000.0);

                    DCKillFilterList = new List<IFilter>();
                    // Calls ComputeHigh once per channel, so the filter at position i belongs to
                    // the wrapper whose ProcessorIndex is i.
                    for (int i = 0; i < Count; i++)
                    {
                        //Относительно тонкие настройки в DC-киллере
                        IFilter filter = FilterManager.ComputeHigh(SamplingFrequency, Fhz, true);
                        DCKillFilterList.Add(filter);
                    }
                }
            }
        }

        /// <summary>
        /// Получить DC-киллер по индексу.
        /// </summary>
        /// <param name="Index">Индекс обработчика данных (обработчики нумеруются при запуске CreateProcessWrappersList())</param>
        public IFilter GetDCKillerFilter(int Index)
        {
            // Returns null for a negative index, an index past the end, or when no filters were
            // created, so null means "no DC filtering".
            if (DCKillFilterList != null &&
                Index >= 0 &&
                Index < DCKillFilterList.Count)
            {
                return DCKillFilterList[Index];
            }
            return null;
        }

        /// <summary>
        /// Adds nothing to the base check; it exists as a point subclasses can override.
        /// </summary>
        protected override bool CheckSegmentList()
        {
            return base.CheckSegmentList();
        }

        /// <summary>
        /// Установить необходимые параметры для выполнения сегментации
        /// </summary>
        protected virtual void SetSegmentationParameters(Composite composite)
        {
            ///Желательный размер сегмента - 10000 отсчетов
            Int64 segmentSamplesCountWishful = 10000;

            // The 10000-sample target goes through GetDataSourceWindowSamplesMax for the chosen
            // composite. Variable-length, variable-last and broken segments are allowed, so
            // segments may come out shorter than this.
            SegmentLength = GetDataSourceWindowSamplesMax(composite, segmentSamplesCountWishful);
            SegmentShift = 0;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;
        }

        /// <summary>
        /// The order matters: the segmentation fields are set before the segment list is built and
        /// checked, and the file is created last so that nothing is left on disk when an earlier
        /// step fails.
        /// </summary>
        public override Boolean CreateProcessData(List<TickInterval> IntervalList)
        {
            // Validate runs before the mode is read, so the checks below see the validated
            // settings.
            ActiveParams.Validate();

            SimpleExportMode mode = ActiveParams.GetSimpleExportMode();
            Composite composite;

            // Here the Input flag takes priority and anything else uses the active view.
            if ((mode & SimpleExportMode.ExportFromInput) > 0)
            {
                composite = session.Input;
            }
            else
            {
                composite = session.ActiveView;
            }

            SetSegmentationParameters(composite);

            CreateSegmentList(IntervalList, session.Depository.ArtifactList);

            // Returns false without creating a file if the segment list is rejected.
            if (!CheckSegmentList())
                return false;

            if (!InitializeSegmentedDataProcessing(
                            composite,
                            SegmentLength))
            {
                return false;
            }

            // One progress step per segment, with subprocessing used as the advance mode.
            SubProcessingsCount = SegmentCount;

            AdvanceMode = ProgressAdvanceMode.Subprocessing;

            // In all-channels mode each segment makes ProcessSegment send one increment per filled
            // wrapper, which matches this iteration count.
            if ((mode & SimpleExportMode.IterationAllChannels) > 0)
            {
                SubProcessingsIterationsCount = ProcessWrappersList.Count;
            }
            else
            {
                SubProcessingsIterationsCount = 1;
            }

            // The method's result is whether the output file could be opened.
            return CreateFile();
        }

        /// <summary>
        /// Closes the file first so that close errors are recorded before DestroyUselessFiles
        /// decides whether to delete it.
        /// </summary>
        public override void DestroyProcessData()
        {
            ///Данные обработки записаны на диск, а файл должен быть закрыт
            try
            {
                // An IOException here is reported as a full disk after writing when the system
                // flags it so, and as a close error otherwise.
                CloseOpenedFiles();
            }
            catch (IOException ioEx)
            {
                if (CommonProc.IsDiskFullException(ioEx))
                {
                    ErrorCode = EEG9ErrorCode.DiskSpaceLackAfterWritingData;
                    ErrorMessage = ioEx.Message;
                }
                else
                {
                    ErrorCode = EEG9ErrorCode.CloseFileError;
                    ErrorMessage = ioEx.Message;
                }
            }
            catch (Exception ex)
            {
                ErrorCode = EEG9ErrorCode.CloseFileOtherError;
                ErrorMessage = ex.Message;
            }

            // Runs even after a close failure, and because that failure changed ErrorCode, the
            // file is removed.
            DestroyUselessFiles();
        }

        /// <summary>
        /// Производит финальную запись данных обработки в формат файла экспорта.
        /// </summary>
        public override void ProcessDataInterval()
        {
            // Exceptions from the base processing are turned into ErrorCode and ErrorMessage
            // instead of being passed up, so the caller sees failure only through ErrorCode.
            try
            {
                base.ProcessDataInterval();
            }
            catch (IOException ioEx)
            {
                if (CommonProc.IsDiskFullException(ioEx))
                {
                    ErrorCode = EEG9ErrorCode.DiskSpaceLackAfterWritingData;
                    ErrorMessage = ioEx.Message;
                }
                else
                {
                    ErrorCode = EEG9ErrorCode.CloseFileError;
                    ErrorMessage = ioEx.Message;
                }
            }
            catch (Exception ex)
            {
                ErrorCode = EEG9ErrorCode.CloseFileOtherError;
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Without the all-channels flag, no data boxes are filled here and the segment goes
        /// straight to WriteData. Count is the interval length, and every copy below is capped at
        /// it.
        /// </summary>
        protected override Boolean ProcessSegment(
            TickInterval interval)

        {
            Int64 Count = interval.Length;

            // Defaults to raw ADC values when the parameters are not of the extended type.
            Boolean ADCDataMode = true;

            ExportTypeParametersBaseEx exportParamsEx = ActiveParams as ExportTypeParametersBaseEx;
            if (exportParamsEx != null)
            {
                ADCDataMode = exportParamsEx.ADCDataMode;
            }

            SimpleExportMode mode = ActiveParams.GetSimpleExportMode();

            // Cancelled is checked only after a wrapper whose data box is non-null, so a run of
            // wrappers without boxes is not interrupted.
            if ((mode & SimpleExportMode.IterationAllChannels) > 0)
            {
                if ((mode & SimpleExportMode.ExportFromView) > 0)
                {
                    foreach (Wrapper wrapper in ProcessWrappersList)
                    {
                        // Each wrapper's data comes from the builder of its channel's data source,
                        // indexed by the channel's DataIndex.
                        SegmentedDataBuilderBase sdata = (SegmentedDataBuilderBase)sreader.GetSegmentedDataBuilder(
                                            wrapper.channel_.DataSourceID);
                        UTID type = UIDDefaultsEx.GetType(wrapper.channel_.UID);

                        UnionDataBox dataBox = wrapper.GetDataBox();
                        if (dataBox != null)
                        {
                            // For double sources the box gets the builder's float array itself,
                            // not a copy. If the builder is not a float builder, the wrapper is
                            // skipped.
                            if (sdata.ds.DataType == MatrixDataType.Double)
                            {
                                SegmentedDataBuilder<float> fsdata = sdata as SegmentedDataBuilder<float>;
                                if (fsdata == null)
                                    continue;
                                Single[] workData = fsdata.segment_data[wrapper.channel_.DataIndex];
                                dataBox.union.data_float = workData;
                            }
                            else if (sdata.ds.DataType == MatrixDataType.Short)
                            {
                                SegmentedDataBuilder<Int16> workSData = sdata as SegmentedDataBuilder<Int16>;
                                if (workSData == null)
                                    continue;
                                Int16[] srcWorkData = workSData.segment_data[wrapper.channel_.DataIndex];
                                // For short view sources only UID 80 channels get new data. Other
                                // short channels keep whatever their box held before.
                                if (wrapper.channel_.UID == (UID)80)
                                {
                                    Int64 len = Math.Min(Count, srcWorkData.Length);
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        // Only the bits set in 0xCFFF survive. For example, 0x3005
                                        // becomes 0x0005. A negative Int16 is sign-extended first,
                                        // so -1 gives 53247.
                                        workData[i] = srcWorkData[i] & 0xCFFF;
                                    }
                                    dataBox.union.data_int = workData;
                                }
                            }
                            else if (sdata.ds.DataType == MatrixDataType.Long)
                            {
                                SegmentedDataBuilder<Int32> workSData = sdata as SegmentedDataBuilder<Int32>;
                                if (workSData == null)
                                    continue;
                                Int32[] srcWorkData = workSData.segment_data[wrapper.channel_.DataIndex];
                                if (wrapper.channel_.UID == (UID)80)
                                {
                                    Int64 len = Math.Min(Count, srcWorkData.Length);
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = srcWorkData[i] & 0xCFFF;
                                    }
                                    dataBox.union.data_int = workData;
                                }
                                else if (type == (UTID)TypeProcEnum.PROC_TRIGGER)
                                {
                                    // Trigger channels get a copy limited to Count samples, so a
                                    // source array longer than the interval is cut to fit.
                                    Int64 len = Math.Min(Count, srcWorkData.Length);
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = srcWorkData[i];
                                    }
                                    dataBox.union.data_int = workData;
                                }
                            }

                            // One increment per filled wrapper in subprocessing mode.
                            if ((AdvanceMode & ProgressAdvanceMode.Subprocessing) > 0)
                            {
                                FireProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Inc, 0, null);
                            }

                            // Returning false skips WriteData for this segment.
                            if (Cancelled)
                            {
                                return false;
                            }
                        }
                    }
                }
                else ///Экспорт по тегу Input
                {
                    // Input export converts every channel type: UID 80 and triggers to Int32,
                    // impedance and signal channels to float.
                    foreach (Wrapper wrapper in ProcessWrappersList)
                    {
                        SegmentedDataBuilderBase sdata = (SegmentedDataBuilderBase)sreader.GetSegmentedDataBuilder(
                                            wrapper.channel_.DataSourceID);
                        UTID type = UIDDefaultsEx.GetType(wrapper.channel_.UID);

                        UnionDataBox dataBox = wrapper.GetDataBox();
                        if (dataBox != null)
                        {
                            if (sdata.ds.DataType == MatrixDataType.Long)
                            {
                                SegmentedDataBuilder<Int32> workSData = sdata as SegmentedDataBuilder<Int32>;
                                if (workSData == null)
                                    continue;

                                // The length is the shorter of the interval and the source array.
                                // With Count 10000 and 8000 samples, 8000 samples are written.
                                Int64 len = Math.Min(Count, workSData.segment_data[wrapper.channel_.DataIndex].Length);
                                if (wrapper.channel_.UID == (UID)80)
                                {
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = workSData.segment_data[wrapper.channel_.DataIndex][i] & 0xCFFF;
                                    }
                                    dataBox.union.data_int = workData;
                                }
                                else if (type == (UTID)TypeProcEnum.PROC_TRIGGER)
                                {
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = workSData.segment_data[wrapper.channel_.DataIndex][i];
                                    }
                                    dataBox.union.data_int = workData;
                                }
                                else if (type == (UTID)TypeProcEnum.PROC_IMPEDANCE)
                                {
                                    // Impedance values are copied as floats without calibration.
                                    Single[] workData = new Single[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = workSData.segment_data[wrapper.channel_.DataIndex][i];
                                    }
                                    dataBox.union.data_float = workData;
                                }
                                else
                                {
                                    Single[] workData = new Single[len];
                                    // In ADC mode the raw counts are only converted to float.
                                    // Otherwise offset, gain and UPS scaling are applied.
                                    if (ADCDataMode)
                                    {
                                        for (Int32 i = 0; i < len; i++)
                                        {
                                            Single sample = workSData.segment_data[wrapper.channel_.DataIndex][i];

                                            workData[i] = sample;
                                        }
                                    }
                                    else
                                    {
                                        for (Int32 i = 0; i < len; i++)
                                        {
                                            Single sample = workSData.segment_data[wrapper.channel_.DataIndex][i];

                                            // UID 82 adds the offset and every other channel
                                            // subtracts it; a CalGain of zero is skipped, not
                                            // applied. For example, raw 1000 with CalOffset 24,
                                            // CalGain 0 and UPS 0.5 gives (1000 - 24) × 0.5 = 488,
                                            // or 512 for UID 82.
                                            if (wrapper.channel_.UID == (UID)82)
                                            {
                                                sample += wrapper.CalOffset;
                                            }
                                            else
                                            {
                                                sample -= wrapper.CalOffset;
                                            }

                                            if (wrapper.CalGain != 0)
                                            {
                                                sample *= wrapper.CalGain;
                                            }

                                            sample *= wrapper.UPS;

                                            workData[i] = sample;
                                        }
                                    }
                                    dataBox.union.data_float = workData;
                                }
                            }
                            else if (sdata.ds.DataType == MatrixDataType.Short)
                            {
                                SegmentedDataBuilder<Int16> workSData = sdata as SegmentedDataBuilder<Int16>;
                                if (workSData == null)
                                    continue;

                                Int64 len = Math.Min(Count, workSData.segment_data[wrapper.channel_.DataIndex].Length);
                                if (wrapper.channel_.UID == (UID)80)
                                {
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        // The masked value is cast back to Int16 before widening,
                                        // so -1 becomes 0xCFFF as Int16, which is -12289.
                                        workData[i] = (Int16)(workSData.segment_data[wrapper.channel_.DataIndex][i] & 0xCFFF);
                                    }
                                    dataBox.union.data_int = workData;
                                }
                                else if (type == (UTID)TypeProcEnum.PROC_TRIGGER)
                                {
                                    Int32[] workData = new Int32[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = workSData.segment_data[wrapper.channel_.DataIndex][i];
                                    }
                                    dataBox.union.data_int = workData;
                                }
                                else if (type == (UTID)TypeProcEnum.PROC_IMPEDANCE)
                                {
                                    Single[] workData = new Single[len];
                                    for (Int32 i = 0; i < len; i++)
                                    {
                                        workData[i] = workSData.segment_data[wrapper.channel_.DataIndex][i];
                                    }
                                    dataBox.union.data_float = workData;
                                }
                                else
                                {
                                    Single[] workData = new Single[len];
                                    if (ADCDataMode)
                                    {
                                        for (Int32 i = 0; i < len; i++)
                                        {
                                            Single sample = workSData.segment_data[wrapper.channel_.DataIndex][i];

                                            workData[i] = sample;
                                        }
                                    }
                                    else
                                    {
                                        for (Int32 i = 0; i < len; i++)
                                        {
                                            Single sample = workSData.segment_data[wrapper.channel_.DataIndex][i];

                                            if (wrapper.channel_.UID == (UID)82)
                                            {
                                                sample += wrapper.CalOffset;
                                            }
                                            else
                                            {
                                                sample -= wrapper.CalOffset;
                                            }

                                            if (wrapper.CalGain != 0)
                                            {
                                                sample *= wrapper.CalGain;
                                            }

                                            sample *= wrapper.UPS;

                                            workData[i] = sample;
                                        }
                                    }
                                    dataBox.union.data_float = workData;
                                }
                            }

                            if ((AdvanceMode & ProgressAdvanceMode.Subprocessing) > 0)
                            {
                                FireProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Inc, 0, null);
                            }

                            if (Cancelled)
                            {
                                return false;
                            }
                        }
                    }
                }

                // In volume-block mode progress moves once per segment instead of once per
                // wrapper.
                if ((AdvanceMode & ProgressAdvanceMode.VolumeBlock) > 0)
                {
                    FireProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Inc, 0, null);
                }
            }

            // WriteData runs for every segment that was not cancelled, whether or not the data
            // boxes were filled above.
            return WriteData(interval);
        }

        /// <summary>
        /// The base version writes nothing and returns false, so a subclass must override it for
        /// any segment to succeed.
        /// </summary>
        protected virtual Boolean WriteData(
                                TickInterval interval)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the occurrence list and the HR occurrence from the depository on each call.
        /// </summary>
        protected void CreateExportOccurrenceList(Boolean SplitIntervalOccurrenceEnabled)
        {
            exportOccurencesList = new List<Occurrence>();
            HROccurrence = null;

            foreach (Occurrence occurrence in session.Depository.Occurrences)
            {
                // Skips abnormal occurrences, raw ones, all comment kinds, quality-control marks
                // and bookmarks, and any whose link the session rejects.
                if (occurrence.Status != OccurrenceStatus.Normal ||
                    occurrence.GlobalType == GlobalOccurrenceType.Raw ||
                    occurrence.GlobalType == GlobalOccurrenceType.GroupComment ||
                    occurrence.GlobalType == GlobalOccurrenceType.ProtocolComment ||
                    occurrence.GlobalType == GlobalOccurrenceType.FileComment ||
                    occurrence.GlobalType == GlobalOccurrenceType.ChannelComment ||
                    occurrence.GlobalType == GlobalOccurrenceType.QualityControl ||
                    occurrence.GlobalType == GlobalOccurrenceType.WindowComment ||
                    occurrence.GlobalType == GlobalOccurrenceType.Bookmark ||
                    !session.IsLinkValid(occurrence as GraphicOccurrence))
                    continue;

                // When several sinus-beat occurrences qualify, the last one in depository order is
                // kept.
                if (occurrence.GlobalType == GlobalOccurrenceType.BeatsSinus &&
                    occurrence.Tail != null &&
                    occurrence.Tail.Clusters != null &&
                    occurrence.Tail.Clusters.Items != null)
                {
                    HROccurrence = occurrence;
                }

                // An interval with zero collapsed length is left out, and so is any occurrence
                // whose tail is collapsed.
                if ((occurrence.GlobalType != GlobalOccurrenceType.Interval ||
                        occurrence.CollapsedLength != 0) &&
                    (occurrence.Tail == null ||
                     occurrence.Tail.IsCollapsed() == false))
                {
                    // With splitting on, each occurrence that has a tail becomes two clones, one
                    // at its start and one at its stop. The hard cast means such occurrences must
                    // be GraphicOccurrence.
                    if (SplitIntervalOccurrenceEnabled &&
                        occurrence.Tail != null)
                    {
                        GraphicOccurrence go_cloned0 = (GraphicOccurrence)occurrence.Clone();

                        go_cloned0.CollapsedOffset = go_cloned0.Tail.CollapsedOffsetStart;
                        go_cloned0.ExpandedOffset = go_cloned0.Tail.ExpandedOffsetStart;
                        // The marker is appended after the divider, so "Alpha" becomes "Alpha\t"
                        // followed by the interval-start string.
                        go_cloned0.Text = (go_cloned0.Text + Divider).ToString() + CommonStrings.Interval_Start;
                        exportOccurencesList.Add(go_cloned0);

                        GraphicOccurrence go_cloned1 = (GraphicOccurrence)occurrence.Clone();

                        go_cloned1.CollapsedOffset = go_cloned1.Tail.CollapsedOffsetStop;
                        go_cloned1.ExpandedOffset = go_cloned1.Tail.ExpandedOffsetStop;
                        go_cloned1.Text = (go_cloned1.Text + Divider).ToString() + CommonStrings.Interval_Stop;
                        exportOccurencesList.Add(go_cloned1);
                    }
                    else
                    {
                        exportOccurencesList.Add(occurrence);
                    }
                }
            }
            // OrderBy is stable, so occurrences with equal offsets keep depository order and the
            // start clone stays before the stop clone.
            if (exportOccurencesList.Count > 0)
            {
                exportOccurencesList = exportOccurencesList.OrderBy
                                                            (occurence => occurence.CollapsedOffset).
                                                            ToList();
            }

            // Rewinds the HR cluster position and LastHROffset to zero so a new export starts from
            // the beginning.
            if (HROccurrence != null)
            {
                HROccurrence.Tail.Clusters.PartialStartIndex = 0;
                LastHROffset = 0;
            }
        }

        /// <summary>
        /// Rejects a session whose input stopped because memory ran out, or whose whole processing
        /// interval intersects artifacts.
        /// </summary>
        public virtual Boolean GetIsSessionValid(Boolean ExportWithArtifacts)
        {
            if (session.Input.State == ProcessingSecureState.StoppedWithOutOfMemory)
            {
                ErrorCode = EEG9ErrorCode.ProcessingRejectedDueInMemoryOverflow;
                ErrorMessage = "";
                return false;
            }

            ProcessTickInterval piEntire = session.GetProcessIntervalForEntire(true);
            // Exporting with artifacts checks the interval in Report mode; otherwise Primary mode
            // is used.
            IntervalMode artifactsMode = ExportWithArtifacts ? IntervalMode.Report : IntervalMode.Primary;
            if (ProcessIntervalState.IntersectedWithArtifacts ==
                    piEntire.GetIntervalState(artifactsMode))
            {
                ErrorCode = EEG9ErrorCode.ProcessingRejectedDueEventSelfIntersection;
                ErrorMessage = "";
                return false;
            }

            return true;
        }
    }
}
