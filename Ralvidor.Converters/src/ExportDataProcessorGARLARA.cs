/*
 * Exports a session into a new document of the same package type, either by copying the source's
 * binary parts unchanged or by re-reading the data in segments and writing it again.
 * CreateProcessWrappersList and CreateProcessData choose the technique as a set of flags: dropped
 * channels, a cut in the exported time ranges or an integer upsampling factor each force the
 * segmented path, and media files can be carried only when the time ranges are not cut.
 * PreProcessData builds the target session, moving markers onto the collapsed and rescaled
 * timeline when needed. ProcessDataInterval then either copies the binaries and runs
 * PostProcessData, or hands the segments to the base class, with ProcessSegment and WriteData
 * overridden here to resample and write each data source. On cancel or error, DestroyUselessFiles
 * removes the target file and any copied media, and CloseOpenedFiles saves the target only when
 * neither happened.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.DataTypes;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Runtime;
using Depository = Ralvidor.ObsaNor.Depository;

namespace Ralvidor.Converters
{
    /// <summary>
    /// Holds the shared state of one export: the chosen technique flags, the sampling factor, the
    /// lists of package parts and media files to copy, and the running byte count used for
    /// progress.
    /// </summary>
    public class ExportDataProcessorGARLARA : ExportDataProcessorBase
    {
        /// <summary>
        /// Bit flags combined with |=. Transfer (0) means no flag is set, and only then are the
        /// source binaries copied byte for byte. DesintegrationMask (15) covers every flag bit, so
        /// any nonzero result of Technique &amp; DesintegrationMask selects the segmented path.
        /// </summary>
        private enum ExportTechnique
        {
            Transfer = 0,
            ChannelsDesintegration = 1,
            DataTotalDesintegration = 2,
            FrequencyDesintegration = 4,

            DesintegrationMask = 15
        }

        /// <summary>
        /// Starts as Transfer and only gains flags: channels in CreateProcessWrappersList, data cut
        /// and frequency change in CreateProcessData. Later steps test single flags with &amp; and
        /// a "&gt; Transfer" comparison.
        /// </summary>
        private ExportTechnique Technique = ExportTechnique.Transfer;

        /// <summary>The length of the target's binary fragments, in seconds, as the importers make them.</summary>
        private const int binary_buffer_size_mb = 600;
        /// <summary>
        /// Created by CreateFile at the end of CreateProcessData. PreProcessData, ProcessSegment,
        /// WriteData and PostProcessData all write into it, so they must run after that call.
        /// </summary>
        private GARLARADocument TargetDocument = null;
        /// <summary>
        /// Copy of the requested intervals in expanded offsets, taken before segmentation.
        /// PreProcessData inverts it to find the removed ranges when markers have to be remapped.
        /// </summary>
        private List<TickInterval> OriginalExpandedIntervalList;
        /// <summary>
        /// Used for every part this class creates in the target package, whether binaries from
        /// ProcessDataFiles or other parts from CopyOtherFiles.
        /// </summary>
        CompressionOption CompressionMode = CompressionOption.NotCompressed;

        /// <summary>
        /// When true, markers are cloned unchanged. CreateProcessData sets it false whenever the
        /// data is cut or resampled, and PreProcessData then remaps each marker's offsets.
        /// </summary>
        bool KeepOccurrencesAsIs = true;
        /// <summary>
        /// These flags are passed to CloneSourceDepository. The time-node and media flags are
        /// overwritten in CreateProcessData with the final media decision. KeepSpacialFilter is not
        /// changed here, so the spatial filter is kept.
        /// </summary>
        bool KeepTimeNodes = true;
        bool KeepMediaInfo = true;
        bool KeepMediaFiles = true;
        bool KeepSpacialFilter = true;

        /// <summary>
        /// Non-binary, non-header parts of the source package, collected in CreateProcessData and
        /// copied by CopyOtherFiles after the headers are reserved.
        /// </summary>
        List<PackagePart> filelist = null;
        /// <summary>
        /// Media files to copy. It stays null unless media export survives every check in
        /// CreateProcessData; both CopyMediaFiles and DestroyUselessFiles do nothing with media
        /// when it is null.
        /// </summary>
        List<FileInfo> mediafilelist = null;
        /// <summary>
        /// Target media folder, derived from the export file's path and name. Its CompactFileName
        /// is reassigned for each file before FullFileName is read.
        /// </summary>
        MediaPath destinationMediaPath = MediaPath.Empty;

        /// <summary>
        /// Running total of bytes reported to the progress meter across binary copying, segment
        /// writing, part copying and media copying. It is reset at the start of
        /// ProcessDataInterval.
        /// </summary>
        long ByteLength = 0;
        int SourceSamplingFrequency = 100;
        int DestinationSamplingFrequency = 100;
        /// <summary>
        /// Integer ratio of destination to source sampling rate. Every tick offset and sample count
        /// of the target is multiplied by it.
        /// </summary>
        int FreqFactor = 1;

        /// <summary>
        /// The byte values follow declaration order: Cancel is 0, IncludeMedia 1 and ExcludeMedia
        /// 2. The callback's return value is cast to this type in CreateProcessData.
        /// </summary>
        private enum UserRequestResult : byte
        {
            Cancel, IncludeMedia, ExcludeMedia
        }

        /// <summary>
        /// Every export starts as a plain transfer. SharedWrappersDataBox is set here, before any
        /// wrapper exists. ProcessSegment writes each channel into its own column of a data
        /// source's box, and WriteData writes one box per data source.
        /// </summary>
        public ExportDataProcessorGARLARA(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
            : base(FileName, session, ExportParameters, Document)
        {
            Technique = ExportTechnique.Transfer;
            SharedWrappersDataBox = true;
        }

        /// <summary>
        /// Creates the target document at FileName only after the base checks pass. A false result
        /// here is also what CreateProcessData returns.
        /// </summary>
        public override bool CreateFile()
        {
            if (!CheckBeforeCreate())
                return false;

            TargetDocument = new GARLARADocument();
            TargetDocument.CreateDocument(FileName);

            return true;
        }

        /// <summary>
        /// Runs cleanup only when the export was cancelled or ended with an error. It removes the
        /// target file and each media file already named for the destination folder, then removes
        /// that folder if it is left empty.
        /// </summary>
        protected override void DestroyUselessFiles()
        {
            if (
                Cancelled
                ||
                (ErrorCode != EEG9ErrorCode.eNoError)
                )
            {
                CommonProc.RemoveFile(FileName, 1000, true);

                if (mediafilelist != null)
                {
                    foreach (FileInfo _fi in mediafilelist)
                    {
                        // Each source file was copied under its own name into the destination
                        // folder, so the same name is used here to find the copy.
                        destinationMediaPath.CompactFileName = _fi.Name;
                        CommonProc.RemoveFile(destinationMediaPath.FullFileName, 1000, true);
                    }
                }

                // Removes the media folder only if it holds no files at all, so a folder that
                // existed with other content is left in place.
                if (destinationMediaPath.IsValid)
                {
                    DirectoryInfo _di = new DirectoryInfo(destinationMediaPath.BasePath);
                    FileInfo[] _files = _di.GetFiles();
                    if ((_files != null) && (_files.Length == 0))
                        CommonProc.RemoveFolderWithContents(destinationMediaPath.BasePath, 1000, true);
                }
            }
        }

        /// <summary>
        /// Makes one wrapper per input channel that has a data source and a real data index. If any
        /// channel is skipped, the channel set of the target has to be rebuilt, which forces the
        /// segmented path.
        /// </summary>
        public override void CreateProcessWrappersList()
        {
            ProcessWrappersList = new List<Wrapper>();

            ActiveParams.GetSimpleExportMode();

            foreach (InputCompositeChannel _InputCompositeChannel in session.Input.Channels)
            {
                DataSource _DataSource = session.Input.GetDataSource(_InputCompositeChannel.DataSourceID);
                if (_DataSource == null)
                {
                    // A channel without a data source has nothing to read, so it is left out of
                    // the export.
                    continue;
                }

                // A data index of -1 marks a channel with no data line in its source, so it is
                // left out as well.
                if (_InputCompositeChannel.DataIndex == -1)
                {
                    continue;
                }

                AddProcessWrapper(_InputCompositeChannel, null);
            }

            // For example, 20 input channels of which 18 get wrappers add ChannelsDesintegration.
            // PreProcessData then rebuilds the target channel list from the wrappers alone.
            if (ProcessWrappersList.Count != session.Input.Channels.Count)
                Technique |= ExportTechnique.ChannelsDesintegration;

            // With no wrappers nothing can be exported, so the error code is set. The later steps
            // check ErrorCode to decide whether to save or clean up.
            if (ProcessWrappersList.Count == 0)
            {
                ErrorCode = EEG9ErrorCode.EEP_FORMAT_NO_CHANNELS_EXPORTED;
                ErrorMessage = "";
            }
        }

        /// <summary>
        /// Returns the largest WindowSamples among the data sources used by the composite's
        /// channels, capped at SamplesLimit when that limit is positive. For example, windows of
        /// 2048 and 500000 with limit 1000000 give 500000; a window of 2000000 would be cut to
        /// 1000000. It returns 0 when no channel has a data source.
        /// </summary>
        public override long GetDataSourceWindowSamplesMax(Composite composite, long SamplesLimit)
        {
            long MaxDSWindowSamples = 0;

            foreach (CompositeChannel compositeChannel in composite.Channels)
            {
                DataSource dataSource = composite.GetDataSource(compositeChannel.DataSourceID);
                if (dataSource == null)
                    continue;

                if (dataSource.WindowSamples > MaxDSWindowSamples)
                    MaxDSWindowSamples = dataSource.WindowSamples;
            }

            if ((SamplesLimit > 0) && (MaxDSWindowSamples > SamplesLimit))
                MaxDSWindowSamples = SamplesLimit;

            return MaxDSWindowSamples;
        }

        /// <summary>
        /// Parameters for the second, real segmentation pass. Segments are as long as the largest
        /// data source window, up to one million samples, and may have variable length and be
        /// broken.
        /// </summary>
        protected override void SetSegmentationParameters(Composite composite)
        {
            long WindowSamplesLimit = 1000000;

            SegmentLength = GetDataSourceWindowSamplesMax(composite, WindowSamplesLimit);
            SegmentShift = 0;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;
        }

        /// <summary>
        /// Decides the technique, the media handling and the progress total, then creates the
        /// target file. A first segmentation pass uses one segment as long as the whole recording,
        /// with breaking disabled. If that pass yields exactly one full-length segment, the
        /// requested ranges cover everything, so the data is not cut. A false result means the user
        /// cancelled, segmentation failed or the target could not be created.
        /// </summary>
        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            ExportTypeParametersGARLARA parms = ActiveParams as ExportTypeParametersGARLARA;

            ActiveParams.Validate();

            // Stores expanded start and stop offsets rather than the intervals themselves, so
            // later segmentation cannot change what PreProcessData inverts.
            OriginalExpandedIntervalList = new List<TickInterval>();
            foreach (TickInterval tickInterval in IntervalList)
                OriginalExpandedIntervalList.Add(new TickInterval(tickInterval.ExpandedOffsetStart, tickInterval.ExpandedOffsetStop));

            Composite Composite = session.Input;
            DataSource DataSource = session.Input.GetDataRelatedDataSource();

            long SourceTotalSamples = 0;
            long DestinationTotalSamples = 0;
            long InputTotalExpandedSamples = DataSource.TotalExpandedSampleCount;
            long WindowSamplesLimit = 0;

            SegmentLength = GetDataSourceWindowSamplesMax(session.Input, WindowSamplesLimit);    //windowing
            // The whole expanded length replaces the windowed value just computed. This makes the
            // first pass a coverage test, not a processing plan.
            SegmentLength = InputTotalExpandedSamples;
            SegmentShift = 0;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = false;

            CreateSegmentList(IntervalList, session.Depository.ArtifactList);

            // One segment equal to the full expanded length means nothing is cut. Any other
            // length, or more than one segment, sets DataTotalDesintegration.
            if (sreader.SegmentList.Count == 1)
            {
                if (sreader.SegmentList[0].Length != InputTotalExpandedSamples)
                    Technique |= ExportTechnique.DataTotalDesintegration;
            }
            else
            {
                Technique |= ExportTechnique.DataTotalDesintegration;
            }

            SourceSamplingFrequency = session.Parameters.MasterSamplingFrequency;
            DestinationSamplingFrequency = session.Parameters.MasterSamplingFrequency;

            // The rate can only be raised from a 250 Hz master rate, and only to one of the listed
            // rates. Any other override value, or any other source rate, leaves the destination
            // rate equal to the source.
            if (SourceSamplingFrequency == 250)
            {
                if ((parms.OverideSamplingRate == 250)
                        || (parms.OverideSamplingRate == 500)
                        || (parms.OverideSamplingRate == 750)
                        || (parms.OverideSamplingRate == 1000)
                        || (parms.OverideSamplingRate == 2000)
                        )
                    DestinationSamplingFrequency = parms.OverideSamplingRate;
            }

            // Controlling Frequency change

            FreqFactor = DestinationSamplingFrequency / SourceSamplingFrequency;
            // FreqFactor is an integer division. For example, 250 to 750 gives 3 and 250 to 2000
            // gives 8, while 250 to 250 gives 1 and adds no flag.
            if (FreqFactor != 1)
                Technique |= ExportTechnique.FrequencyDesintegration;

            bool MediaRequired = parms.MediaExportEnabled;


            KeepOccurrencesAsIs = true;


            // Media files are only carried when the timeline is uncut, so any data cut turns media
            // off before the user is asked.
            if ((Technique & (ExportTechnique.DataTotalDesintegration)) > ExportTechnique.Transfer)
                MediaRequired = false;


            // Markers can be cloned unchanged only if the timeline is neither cut nor rescaled.
            // Either flag makes PreProcessData remap their offsets.
            if ((Technique & (ExportTechnique.DataTotalDesintegration)) > ExportTechnique.Transfer)
                KeepOccurrencesAsIs = false;
            if ((Technique & (ExportTechnique.FrequencyDesintegration)) > ExportTechnique.Transfer)
                KeepOccurrencesAsIs = false;

            MediaPath mediaPath = MediaPath.Empty;

            // Media stays required only if the depository has media info, media segments are
            // present and the session resolves a non-empty media path. Failing any one of these
            // turns it off silently.
            if (MediaRequired)
            {
                if (session.Depository.MediaInfo == null)
                {
                    MediaRequired = false;
                }
                else
                {
                    if (session.Depository.MediaSegmentsPresent)
                    {
                        mediaPath = session.GetMediaPath(false, null);
                        if (!mediaPath.IsEmpty)
                            MediaRequired = true;
                        else
                            MediaRequired = false;
                    }
                    else
                    {
                        MediaRequired = false;
                    }
                }
            }

            // The user is asked only when media could actually be exported. Without a callback,
            // media is turned off rather than copied unasked.
            if (MediaRequired)
            {
                if (parms.UserRequest != null)
                {

                    // The callback's int result is cast to UserRequestResult. Cancel aborts the
                    // whole export; IncludeMedia and any value not listed fall to the default and
                    // keep media.
                    switch ((UserRequestResult)parms.UserRequest(parms.DataType, 0))
                    {
                        case UserRequestResult.Cancel:
                            return false;
                        case UserRequestResult.ExcludeMedia:
                            MediaRequired = false;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    MediaRequired = false;
                }
            }

            // Time nodes follow the same decision as media, so they are dropped from the target
            // whenever media is not exported.
            KeepMediaInfo = MediaRequired;
            KeepMediaFiles = MediaRequired;
            KeepTimeNodes = MediaRequired;

            // Sorts the source parts. Binaries the session claims count toward the plain-copy
            // total. Every other part except the header parts is kept for CopyOtherFiles and
            // counts toward both totals. The sums are stream lengths in bytes, which the progress
            // meter uses as its unit.
            filelist = new List<PackagePart>();
            PackagePartCollection partCollection = Document.Filepackage.GetParts();
            foreach (PackagePart packagePart in partCollection)
            {
                Uri uri = packagePart.Uri;

                // A .bin part the session does not claim is neither copied nor counted.
                if (Path.GetExtension(uri.OriginalString) == ".bin")
                {
                    if (session.BelongsAsBinary(uri.OriginalString))
                    {
                        using (Stream fs = packagePart.GetStream())
                        {
                            SourceTotalSamples += fs.Length;
                        }
                    }
                }
                else
                {
                    // Parts whose URI starts with /_header are left out because PostProcessData
                    // creates the reserved header and writes all headers itself.
                    if (!uri.OriginalString.StartsWith("/_header"))
                    {
                        using (Stream fs = packagePart.GetStream())
                        {
                            filelist.Add(packagePart);
                            DestinationTotalSamples += fs.Length;
                        }
                    }
                }
            }

            // Scans the source media folder recursively and adds each file's length to the
            // progress total. Media is dropped again if no files are found, the destination media
            // path is empty, or its folder cannot be made ready.
            if (MediaRequired)
            {
                mediafilelist = new List<FileInfo>();

                PopulateMediaFilesList(mediaPath.BasePath, mediafilelist);

                if ((mediafilelist != null) && (mediafilelist.Count > 0))
                {
                    foreach (FileInfo _fi in mediafilelist)
                        DestinationTotalSamples += _fi.Length;

                    // The destination media folder is derived from the export file's own folder
                    // and name without extension.
                    string _DestPath = CommonProc.ExtractPath(FileName, true);
                    string _DestFileName = CommonProc.ExtractFileName(FileName, false);

                    destinationMediaPath = new MediaPath(_DestPath, _DestFileName, null);
                    if (!destinationMediaPath.IsEmpty)
                    {
                        if (!CommonProc.CheckPath(destinationMediaPath.BasePath, true))
                            MediaRequired = false;
                    }
                    else
                        MediaRequired = false;
                }
                else
                    MediaRequired = false;
            }

            // Clearing the list is what turns media copying and media cleanup off later, since
            // both check it for null.
            if (!MediaRequired)
            {
                mediafilelist = null;
            }

            // The segmented path segments a second time with windowed lengths. Its progress total
            // is the expanded output size plus the other files. For example, 10000 ticks, 8
            // wrappers, 4 bytes per sample and factor 4 give 1280000 bytes before
            // DestinationTotalSamples is added.
            if ((Technique & (ExportTechnique.DesintegrationMask)) != ExportTechnique.Transfer)
            {
                SetSegmentationParameters(Composite);
                CreateSegmentList(IntervalList, session.Depository.ArtifactList);

                if (!CheckSegmentList())
                    return false;

                if (!InitializeSegmentedDataProcessing(Composite, SegmentLength))
                    return false;

                long divided = SegmentTickTotalLength * ProcessWrappersList.Count * DataSource.BytesPerSample * FreqFactor;
                SubProcessingsCount = divided + DestinationTotalSamples;
            }
            else
            {
                // The plain copy path reports progress in bytes of the claimed source binaries
                // plus the other parts.
                SubProcessingsCount = SourceTotalSamples + DestinationTotalSamples;
            }

            SubProcessingsIterationsCount = 1;
            return CreateFile();
        }

        /// <summary>
        /// Reallocates the session's data shell before the base class releases its own processing
        /// data.
        /// </summary>
        public override void DestroyProcessData()
        {
            session.ReallocateDataShell();
            base.DestroyProcessData();
        }

        /// <summary>
        /// The target is saved only on a finished export with no error, but it is always closed so
        /// the package file is released for DestroyUselessFiles.
        /// </summary>
        protected override void CloseOpenedFiles()
        {
            if (TargetDocument != null)
            {
                if ((!Cancelled)
                        && (ErrorCode == EEG9ErrorCode.eNoError)
                        )
                {
                    TargetDocument.SaveDocument();
                }

                TargetDocument.CloseDocument();
            }
        }

        public override bool PrepareEnvironment()
        {
            return true;
        }

        /// <summary>
        /// Builds the target session from clones of the source session. It applies the channel and
        /// frequency changes, remaps markers when the timeline changed, then adds the session to
        /// the target document, saves it and reconciles its binaries. The StandardMode argument is
        /// not read here. This must run after CreateFile and before any data is written, because
        /// WriteData reads session 0 of the target.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            // Patient data is taken with private fields hidden when HidePrivateDataEnabled is set.
            PatientInformation patient = Document.GetPatientInformation(true, HidePrivateDataEnabled);
            TargetDocument.SetPatientInformation(patient);

            if (Document.root.AuthorizationInfo != null)
                TargetDocument.root.AuthorizationInfo = Document.root.AuthorizationInfo.Clone() as AuthorizationInformation;
            else
                TargetDocument.root.AuthorizationInfo = null;

            Session tgtsession = new Session();

            tgtsession.Name = session.Name;
            if (session.Parameters != null)
                tgtsession.Parameters = session.Parameters.Clone() as SessionPersonalParameters;
            else
                tgtsession.Parameters = new SessionPersonalParameters();

            // Only the session's master rate changes here. The data sources get the new rate in
            // the loop further down.
            if ((Technique & (ExportTechnique.FrequencyDesintegration)) > ExportTechnique.Transfer)
            {
                tgtsession.Parameters.MasterSamplingFrequency = DestinationSamplingFrequency;
            }

            if (session.SharedParameters != null)
                tgtsession.SharedParameters = session.SharedParameters.Clone() as SessionSharedParameters;
            else
                tgtsession.SharedParameters = new SessionSharedParameters();

            if (session.BFBParameters != null)
                tgtsession.BFBParameters = session.BFBParameters.Clone() as CommonData.Biofeedback.BiofeedbackParameters;
            else
                tgtsession.BFBParameters = null;

            if (session.Info != null)
                tgtsession.Info = session.Info.Clone() as SessionInformation;
            else
                tgtsession.Info = null;

            if (session.HardwareInfo != null)
            {
                tgtsession.HardwareInfo = new List<HardwareInformation>();

                foreach (HardwareInformation hwinfo in session.HardwareInfo)
                    tgtsession.HardwareInfo.Add(hwinfo.Clone() as HardwareInformation);
            }
            else
                tgtsession.HardwareInfo = null;

            // The input composite is cloned, and then each data source is destroyed without being
            // disposed, so the target starts with the source's layout but no sample data.
            tgtsession.Input = session.Input.Clone() as InputComposite;

            foreach (DataSource dataSource in tgtsession.Input.DataSources)
                dataSource.Destroy(false);

            // Rebuilds the channel list from the wrappers only. Each kept channel gets the next
            // free line in its data source. For example, three kept channels of one data source
            // get data indexes 0, 1 and 2, and that source's Lines ends at 3.
            if ((Technique & (ExportTechnique.ChannelsDesintegration)) > ExportTechnique.Transfer)
            {
                tgtsession.Input.Channels.Clear();

                foreach (DataSource dataSource in tgtsession.Input.DataSources)
                    dataSource.Lines = 0;

                foreach (Wrapper wrapper in ProcessWrappersList)
                {
                    InputCompositeChannel sourceCompositeChannel = wrapper.channel_.Clone() as InputCompositeChannel;

                    string dataSourceID = sourceCompositeChannel.DataSourceID;
                    DataSource dataSource = tgtsession.Input.GetDataSource(dataSourceID);

                    // A wrapper whose data source is missing from the cloned composite is not
                    // added to the target.
                    if (dataSource != null)
                    {
                        sourceCompositeChannel.Registered = 1;
                        sourceCompositeChannel.DataIndex = dataSource.Lines++;
                        tgtsession.Input.Channels.Add(sourceCompositeChannel);
                    }
                }
            }

            // Every target data source gets the destination rate and a freshly deployed matrix
            // window. Secure then runs on the finished input.
            foreach (DataSource dataSource in tgtsession.Input.DataSources)
            {
                dataSource.SamplingFrequency = DestinationSamplingFrequency;
                dataSource.DeployMatrixWindow();
            }

            tgtsession.Secure();

            if (session.View != null)
                tgtsession.View = session.View.Clone() as ViewComposite;
            else
                tgtsession.View = null;

            // When the source has no original view, the target's original view becomes a copy of
            // the current view, or null if there is none.
            if (session.ViewOriginal != null)
                tgtsession.ViewOriginal = session.ViewOriginal.Clone() as ViewComposite;
            else
                tgtsession.ViewOriginal = (session.View != null) ? session.View.Clone() as ViewComposite : null;

            // Occurrences are cloned here only when kept as is. Otherwise the depository starts
            // with a null list that the branch below replaces.
            tgtsession.Depository = CloneSourceDepository(KeepOccurrencesAsIs, KeepSpacialFilter, KeepMediaInfo, KeepTimeNodes);

            // Builds the set of ranges that vanish from the target: the source's excluded
            // intervals plus the complement of the exported intervals over the whole expanded
            // length. Both are compacted into one list that maps source offsets to collapsed
            // target offsets.
            if (!KeepOccurrencesAsIs)
            {
                List<TickInterval> newPlaceholdedIntervalList = new List<TickInterval>();

                foreach (TickInterval i_ in session.Depository.ExcludeIntervalList)
                {
                    newPlaceholdedIntervalList.Add(i_);
                }

                TickIntervalList targetExpandedList = new TickIntervalList();
                targetExpandedList.Compact(OriginalExpandedIntervalList);
                // For example, an export of 1000–5000 over a total of 10000 inverts to 0–1000 and
                // 5000–10000, both of which are then treated as removed.
                targetExpandedList.Invert(session.Parameters.TotalExpandedSampleCountMax);

                foreach (TickInterval i_ in targetExpandedList)
                {
                    newPlaceholdedIntervalList.Add(i_);
                }

                TickIntervalList newPlaceholdedList = new TickIntervalList();
                newPlaceholdedList.Compact(newPlaceholdedIntervalList);

                tgtsession.Depository.Occurrences = new List<Depository.Occurrence>();

                foreach (Depository.GraphicOccurrence sourceGraphicOccurrence in session.Depository.Occurrences)
                {
                    // Media markers pass this first test only when media is kept, and preferred
                    // markers are never copied on this path.
                    if (
                        ((sourceGraphicOccurrence.GlobalType != GraphicMarkerType.eMP) || (KeepMediaInfo))
                        )
                    {
                        if (sourceGraphicOccurrence.GlobalType != GraphicMarkerType.ePreferred)
                        {
                            bool filtered = false;

                            // Artifact markers are dropped when artifact exclusion is both allowed
                            // and enabled.
                            if
                            (
                                (sourceGraphicOccurrence.GlobalType == GraphicMarkerType.eED)
                                &&
                                (ActiveParams.ArtifactsExcludeAllowed)
                                &&
                                (ActiveParams.ArtifactsExcludeEnabled)
                            )
                            {
                                filtered = true;
                            }

                            if (sourceGraphicOccurrence.GlobalType == GraphicMarkerType.eMP)
                            {
                                filtered = true;
                            }

                            long offset = 0;
                            long rangeStart = 0;
                            long rangeEnd = 0;

                            // Markers with a tail are mapped at both edges. A filtered marker
                            // skips the mapping and stays dropped.
                            if (sourceGraphicOccurrence.Tail != null)
                            {
                                if (!filtered)
                                {
                                    bool EraseTail = false;

                                    long SrcExpandedStart = sourceGraphicOccurrence.Tail.ExpandedOffsetStart;
                                    bool EncloseLeft = false;
                                    rangeStart = newPlaceholdedList.GetLeftEdgeCollapsedOffset(SrcExpandedStart, ref EncloseLeft);

                                    long SrcExpandedStop = sourceGraphicOccurrence.Tail.ExpandedOffsetStop;
                                    bool EncloseRight = false;
                                    rangeEnd = newPlaceholdedList.GetRightEdgeCollapsedOffset(SrcExpandedStop, ref EncloseRight);

                                    // A tail is erased if a zero-length source range maps to zero
                                    // length, or if both edges fall inside removed ranges and
                                    // collapse to the same point.
                                    if ((SrcExpandedStart == SrcExpandedStop) && (rangeStart == rangeEnd))
                                        EraseTail = true;

                                    if ((EncloseRight) && (EncloseLeft) && (rangeStart == rangeEnd))
                                        EraseTail = true;

                                    filtered = EraseTail;
                                }
                            }
                            else
                            {
                                long SrcExpandedOffset = sourceGraphicOccurrence.ExpandedOffset;
                                // A point marker is mapped to one collapsed offset. The call may
                                // also set filtered through the ref argument.
                                offset = newPlaceholdedList.GetCollapsedOffset(SrcExpandedOffset, ref filtered, false);
                            }

                            if (!filtered)
                            {
                                Depository.Occurrence targetOccurrence = sourceGraphicOccurrence.Clone() as Depository.Occurrence;

                                if (targetOccurrence.Tail != null)
                                {
                                    // Collapsed positions are in source ticks, so they are scaled
                                    // to the target rate. For example, rangeStart 500 with factor
                                    // 4 becomes 2000. Both the marker offset and the tail start
                                    // take that value.
                                    targetOccurrence.ExpandedOffset = rangeStart * FreqFactor;
                                    targetOccurrence.Tail.ExpandedOffsetStart = rangeStart * FreqFactor;
                                    targetOccurrence.Tail.ExpandedOffsetStop = rangeEnd * FreqFactor;

                                    // Each tail copied on this path gets its interval state reset
                                    // from the source state through AssignIntervalState.
                                    targetOccurrence.Tail.IntervalState = AssignIntervalState(sourceGraphicOccurrence.Tail.IntervalState);

                                    if (targetOccurrence.Tail.Clustered)
                                    {
                                        if (targetOccurrence.Tail.Clusters != null)
                                        {
                                            // Cluster offsets are only scaled by FreqFactor, not
                                            // passed through the collapse mapping.
                                            foreach (Depository.TailCluster cluster in targetOccurrence.Tail.Clusters.Items)
                                            {
                                                cluster.ExpandedOffsetStart = cluster.ExpandedOffsetStart * FreqFactor;
                                                cluster.ExpandedOffsetStop = cluster.ExpandedOffsetStop * FreqFactor;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    targetOccurrence.ExpandedOffset = offset * FreqFactor;
                                }

                                tgtsession.Depository.Occurrences.Add(targetOccurrence);
                            }
                        }
                    }
                }
            }
            else
            {
                // With the timeline unchanged, markers keep their offsets. Only artifact markers
                // with a tail get their interval state reassigned.
                foreach (Depository.Occurrence occurrence in tgtsession.Depository.Occurrences)
                {
                    if (occurrence.GlobalType == GraphicMarkerType.eED)
                    {
                        if (occurrence.Tail != null)
                        {
                            occurrence.Tail.IntervalState = AssignIntervalState(occurrence.Tail.IntervalState);
                        }
                    }
                }
            }

            // Media segments are scaled by the same factor as markers so they line up with the
            // resampled data. This is needed because media can be kept when only the frequency
            // changes.
            if ((Technique & (ExportTechnique.FrequencyDesintegration)) > ExportTechnique.Transfer)
            {
                if (tgtsession.Depository.MediaInfo != null)
                {
                    if (tgtsession.Depository.MediaInfo.Segments != null)
                    {
                        foreach (MediaSegment segment in tgtsession.Depository.MediaInfo.Segments)
                        {
                            segment.ExpandedOffsetStart = segment.ExpandedOffsetStart * FreqFactor;
                            segment.ExpandedOffsetLength = segment.ExpandedOffsetLength * FreqFactor;
                        }
                    }
                }
            }

            TargetDocument.AddSession(tgtsession);

            // The document is saved before ReconcileBinaries, and the binary fragment size from
            // the constant is passed to it.
            TargetDocument.SaveDocumentAs(null, false, false, false);

            TargetDocument.ReconcileBinaries(tgtsession, binary_buffer_size_mb, true);

            return true;
        }

        /// <summary>
        /// Returns one of two fixed states, chosen only by whether bit 256 of the source state is
        /// set.
        /// </summary>
        private int AssignIntervalState(int IntervalState)
        {
            if ((IntervalState & 256) > 0)
                return 196864;
            else
                return 196611;
        }

        /// <summary>
        /// A pure transfer starts the progress meter, builds the target session, copies the
        /// binaries and finishes the document here. Any technique flag hands the whole job to the
        /// base class instead. I/O failures become disk-full or logic errors and others a general
        /// error, so the caller always sees an ErrorCode rather than an exception.
        /// </summary>
        public override void ProcessDataInterval()
        {
            ByteLength = 0;

            if ((Technique & (ExportTechnique.DesintegrationMask)) == ExportTechnique.Transfer)
            {
                bool SessionReallocated = false;

                try
                {
                    long TotalSubprocessingsTicks = SubProcessingsCount * SubProcessingsIterationsCount;

                    FireProgressMeterCommand(ProgressMeterCommand.pmcStart_1, TotalSubprocessingsTicks, null);
                    FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, 0, null);

                    // A false result from PreProcessData leaves without copying anything.
                    if (!PreProcessData(true))
                        return;

                    ProcessDataFiles();

                    if (!Cancelled)
                    {
                        // A user exit still completes the document, but a cancel does not.
                        if ((ErrorCode == EEG9ErrorCode.eNoError) || (ErrorCode == EEG9ErrorCode.eUserExitOperation))
                        {
                            PostProcessData();
                            SessionReallocated = true;
                        }
                    }

                }
                catch (IOException e)
                {
                    if (CommonProc.IsDiskFullException(e))
                    {
                        ErrorCode = EEG9ErrorCode.eFileFormatNotEnoughSpace;
                        ErrorMessage = e.Message;
                    }
                    else
                    {
                        ErrorCode = EEG9ErrorCode.eFileFormatLogic;
                        ErrorMessage = e.Message;
                    }
                }

                catch (Exception e)
                {
                    ErrorCode = EEG9ErrorCode.eFileFormatGeneralCode;
                    ErrorMessage = e.Message;
                }
                finally
                {
                    // The progress meter is stopped only when PostProcessData has run.
                    if (SessionReallocated)
                        FireProgressMeterCommand(ProgressMeterCommand.pmcStop_8, 0, null);
                }
            }
            else
            {
                base.ProcessDataInterval();
                return;
            }

            if (ShowMessages)
                Console.WriteLine("SegmentedDataProcessor. Process range complete");
        }

        /// <summary>
        /// The order matters: binary write mode is reset and the reserved header created before
        /// other parts are copied, headers are written after them, and media files are copied last
        /// because they live outside the package.
        /// </summary>
        public override bool PostProcessData()
        {
            TargetDocument.ResetBinaryWriteMode();

            TargetDocument.CreateReservedHeader();

            CopyOtherFiles();

            TargetDocument.WriteAllHeaders(false);

            CopyMediaFiles();

            return true;
        }

        /// <summary>
        /// Fills each wrapper's box with one segment in interleaved layout: frame index times the
        /// source's line count plus the channel index. When the frequency is raised, each source
        /// sample becomes FreqFactor target frames. Raw 20-bit channels are copied in 250-sample
        /// blocks, tick channels repeat each value, and other channels are interpolated linearly.
        /// The segment is then written by WriteData.
        /// </summary>
        protected override bool ProcessSegment(TickInterval interval_)
        {
            if (FreqFactor != 1)
            {
                long SegmentExpandedLength = interval_.Length;
                long BigSegmentExpandedLength = interval_.Length * FreqFactor;

                Session _BigSession = TargetDocument.GetSession(0);

                for (int _chIndex = 0; _chIndex < ProcessWrappersList.Count; _chIndex++)
                {
                    Wrapper wrapper = ProcessWrappersList[_chIndex];

                    SegmentedDataBuilderBase builder = sreader.GetSegmentedDataBuilder(wrapper.channel_.DataSourceID);
                    DataSource ds = builder.ds;

                    int lines = ds.Lines;	    // all needed channels in current datasource
                    // The box is sized for the expanded frames. For example, 1000 source ticks
                    // with factor 4, 8 lines and 4 bytes per sample need 128000 bytes.
                    int bytelength = ((int)BigSegmentExpandedLength * lines) * ds.BytesPerSample;

                    UnionDataBox dataBox = wrapper.GetDataBox();
                    if (dataBox != null)
                    {
                        dataBox.CheckLength(bytelength);

                        if (builder.ds.DataType == Ralvidor.ObsaNor.MatrixDataType.MXtypeInt)
                        {
                            SegmentedDataBuilder<int> iBuilder = builder as SegmentedDataBuilder<int>;
                            if (iBuilder != null)
                            {
                                int channel = wrapper.channel_.DataIndex;
                                // Raw 20-bit samples are placed block by block. Each block of 250
                                // source samples is written at the start of a target block of 250
                                // × FreqFactor frames, so with factor 4 the second block starts at
                                // target frame 1000.
                                if (wrapper.PrimaryUID == UID.RawSample20)
                                {
                                    #region Condition PrimaryUID == UID.RawSample20
                                    int srcOffset = 0;
                                    int tgtOffset = 0;

                                    int srcQuant = 250;
                                    int tgtQuant = 250 * FreqFactor;

                                    for (int k = 0; k < SegmentExpandedLength; k += 250)
                                    {
                                        for (int q = 0; (q < 250) && (k + q < SegmentExpandedLength); q++)
                                        {
                                            int iData = iBuilder.segment_data[channel][k + q];
                                            dataBox.union.data_int[(tgtOffset + q) * lines + channel] = iData;
                                        }

                                        srcOffset += srcQuant;
                                        tgtOffset += tgtQuant;
                                    }
                                    #endregion
                                }
                                else if ((wrapper.PrimaryUID == UID.UndefinedTicksPLPL) || (wrapper.PrimaryUID == UID.UndefinedTicksPLPLsep) || (wrapper.PrimaryUID == UID.UndefinedTicksPLMicro) || (wrapper.PrimaryUID == UID.UndefinedTicks20Hz))
                                {
                                    // Tick-type channels repeat each value across the FreqFactor
                                    // new frames rather than being interpolated. For example,
                                    // value 7 with factor 3 fills three frames with 7.
                                    for (int k = 0; k < SegmentExpandedLength; k++)
                                    {
                                        int iData = iBuilder.segment_data[channel][k];
                                        for (int j = 0; j < FreqFactor; j++)
                                        {
                                            dataBox.union.data_int[(k * FreqFactor + j) * lines + channel] = iData;
                                        }
                                    }
                                }
                                else
                                {
                                    // Linear interpolation from the previous sample to the current
                                    // one. The previous sample is carried across segments in the
                                    // wrapper, so a segment joins the last one without a jump. For
                                    // example, last 10, this 18 and factor 4 give a step of 2 and
                                    // the frames 10, 12, 14 and 16.
                                    int iLastValue = wrapper.LastResamplingValue;
                                    int iThisValue = 0;
                                    for (int k = 0; k < SegmentExpandedLength; k++)
                                    {
                                        iThisValue = iBuilder.segment_data[channel][k];
                                        float step = ((float)(iThisValue - iLastValue)) / FreqFactor;
                                        for (int j = 0; j < FreqFactor; j++)
                                        {
                                            int iData = (int)(j * step + iLastValue);
                                            dataBox.union.data_int[(k * FreqFactor + j) * lines + channel] = iData;
                                        }
                                        iLastValue = iThisValue;
                                    }
                                    wrapper.LastResamplingValue = iLastValue;
                                }
                            }
                        }
                        else if (builder.ds.DataType == Ralvidor.ObsaNor.MatrixDataType.MXtypeShort)
                        {
                            SegmentedDataBuilder<short> i16Builder = builder as SegmentedDataBuilder<short>;
                            if (i16Builder != null)
                            {
                                int channel = wrapper.channel_.DataIndex;
                                // The 16-bit path treats the same tick channels as the int path,
                                // apart from the 20 Hz tick type, which falls to interpolation
                                // here. It has no raw block branch, and results are cast back to
                                // short.
                                if ((wrapper.PrimaryUID == UID.UndefinedTicksPLPL) || (wrapper.PrimaryUID == UID.UndefinedTicksPLPLsep) || (wrapper.PrimaryUID == UID.UndefinedTicksPLMicro))
                                {
                                    for (int k = 0; k < SegmentExpandedLength; k++)
                                    {
                                        int iData16 = i16Builder.segment_data[channel][k];
                                        for (int j = 0; j < FreqFactor; j++)
                                        {
                                            dataBox.union.data_short[(k * FreqFactor + j) * lines + channel] = (short)iData16;
                                        }
                                    }
                                }
                                else
                                {
                                    int iLastValue = wrapper.LastResamplingValue;
                                    int iThisValue = 0;
                                    for (int k = 0; k < SegmentExpandedLength; k++)
                                    {
                                        iThisValue = i16Builder.segment_data[channel][k];
                                        float step = ((float)(iThisValue - iLastValue)) / FreqFactor;
                                        for (int j = 0; j < FreqFactor; j++)
                                        {
                                            int iData16 = (int)(j * step + iLastValue);
                                            dataBox.union.data_short[(k * FreqFactor + j) * lines + channel] = (short)iData16;
                                        }
                                        iLastValue = iThisValue;
                                    }
                                    wrapper.LastResamplingValue = iLastValue;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a frequency change the samples are copied one for one into the
                // interleaved layout, with float data supported as well. A builder of the wrong
                // generic type skips only that channel.
                long SegmentTicksLength = interval_.Length;

                Session _Session = TargetDocument.GetSession(0);

                for (int _chIndex = 0; _chIndex < ProcessWrappersList.Count; _chIndex++)
                {
                    Wrapper wrapper = ProcessWrappersList[_chIndex];

                    SegmentedDataBuilderBase builder = sreader.GetSegmentedDataBuilder(wrapper.channel_.DataSourceID);
                    DataSource ds = builder.ds;

                    int lines = ds.Lines;
                    int bytelength = ((int)SegmentTicksLength * lines) * ds.BytesPerSample;

                    UnionDataBox dataBox = wrapper.GetDataBox();
                    if (dataBox != null)
                    {
                        dataBox.CheckLength(bytelength);

                        if (builder.ds.DataType == Ralvidor.ObsaNor.MatrixDataType.MXtypeInt)
                        {
                            SegmentedDataBuilder<int> iBuilder = builder as SegmentedDataBuilder<int>;
                            if (iBuilder == null)
                                continue;
                            else
                            {
                                int channel = wrapper.channel_.DataIndex;
                                for (int i = 0; i < SegmentTicksLength; i++)
                                {
                                    dataBox.union.data_int[i * lines + channel] = iBuilder.segment_data[channel][i];
                                }
                            }
                        }
                        else if (builder.ds.DataType == Ralvidor.ObsaNor.MatrixDataType.MXtypeShort)
                        {
                            SegmentedDataBuilder<short> i16Builder = builder as SegmentedDataBuilder<short>;
                            if (i16Builder == null)
                                continue;
                            else
                            {
                                int channel = wrapper.channel_.DataIndex;
                                for (int i = 0; i < SegmentTicksLength; i++)
                                {
                                    dataBox.union.data_short[i * lines + channel] = i16Builder.segment_data[channel][i];
                                }
                            }
                        }
                        else if (builder.ds.DataType == Ralvidor.ObsaNor.MatrixDataType.MXtypeFloat)
                        {
                            SegmentedDataBuilder<float> fBuilder = builder as SegmentedDataBuilder<float>;
                            if (fBuilder == null)
                                continue;
                            else
                            {
                                int channel = wrapper.channel_.DataIndex;
                                for (int i = 0; i < SegmentTicksLength; i++)
                                {
                                    dataBox.union.data_float[i * lines + channel] = fBuilder.segment_data[channel][i];
                                }
                            }
                        }

                        // Cancellation is checked after each channel, and a cancel returns before
                        // the segment is written.
                        if (Cancelled)
                            return false;
                    }
                }
            }

            return WriteData(interval_);
        }

        /// <summary>
        /// Writes one box per target data source, sized for the expanded frame count. It also
        /// reports the segment's time range and the running byte total to the progress meter. The
        /// first failed binary write stops the loop and makes the result false.
        /// </summary>
        protected override bool WriteData(TickInterval interval)
        {
            Session tgtsession = TargetDocument.GetSession(0);

            // The frame count is in target frames, so 1000 ticks at factor 2 write 2000 frames per
            // line.
            int frame = (int)interval.Length * FreqFactor;


            // The displayed time range uses the source's tick-to-seconds conversion on the source
            // interval.
            double SegmentStartTime = session.Parameters.TicksToSeconds(interval.Start);
            double SegmentStopTime = session.Parameters.TicksToSeconds(interval.Stop);
            ShowTimeOptions options = ShowTimeOptions.Hours |
            ShowTimeOptions.Minutes | ShowTimeOptions.Seconds | ShowTimeOptions.NumericAsClock;
            string Interval = CommonProc.ShowTimeInterval(SegmentStartTime, SegmentStopTime, true, false, ref options);

            string description = string.Format(String_Export_CopyData, Interval);

            FireProgressMeterCommand(ProgressMeterCommand.pmcSetDescription_6, 0, description);

            bool result = true;

            foreach (DataSource ds in tgtsession.Input.DataSources)
            {
                // Data sources without a wrapper, or whose wrapper has no box, are skipped because
                // no channel of theirs was processed.
                Wrapper wrapper = GetChannelWrapper(ds.ID);

                if (wrapper == null)
                    continue;

                UnionDataBox dataBox = wrapper.GetDataBox();
                if (dataBox == null)
                    continue;

                int BytesToWrite = frame * ds.Lines * ds.BytesPerSample;
                ByteLength += BytesToWrite;
                FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, ByteLength, null);

                GARLARADocument.WriteToBinaryError er = TargetDocument.WriteToBinary(ds, dataBox.union.data_byte, BytesToWrite);

                if (er != GARLARADocument.WriteToBinaryError.eNoError)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies each binary part the session claims into the target package under its bare file
        /// name. Any part already there is replaced, and the copy uses a buffer of up to 512 KiB,
        /// counting bytes for progress. A cancel stops both the current copy and the loop over
        /// parts; the package is flushed in either case.
        /// </summary>
        private void ProcessDataFiles()
        {
            bool handlefilesizes = true;

            Package _SourcePackage = Document.Filepackage;
            Package _TargetPackage = TargetDocument.Filepackage;

            PackagePartCollection _SourceParts = _SourcePackage.GetParts();

            long _windowSamples = 512 * 1024;
            byte[] data = new byte[_windowSamples];
            foreach (PackagePart _sourcePart in _SourceParts)
            {
                Uri _partUri = _sourcePart.Uri;

                if (session.BelongsAsBinary(_partUri.OriginalString))
                {
                    string _fileName = Path.GetFileName(_partUri.OriginalString);
                    // The bare name: Mono keeps a leading ".\" in the part's name, where .NET resolves
                    // it to "/name" as it does the bare name.
                    Uri _targetUri = PackUriHelper.CreatePartUri(new Uri(_fileName, UriKind.Relative));

                    // The target part is deleted and created again, so a binary made earlier, for
                    // example by ReconcileBinaries, is replaced by the source copy.
                    if (_TargetPackage.PartExists(_targetUri))
                        _TargetPackage.DeletePart(_targetUri);

                    PackagePart _targetPart = _TargetPackage.CreatePart(_targetUri, "", CompressionMode);

                    string _description = string.Format(String_Export_CopyFile, _fileName);
                    FireProgressMeterCommand(ProgressMeterCommand.pmcSetDescriptionAddendum_7, 0, _description);
                    if (handlefilesizes)
                    {
                        using (Stream targetStream = _targetPart.GetStream())
                        using (Stream sourceStream = _sourcePart.GetStream())
                        {
                            // The buffer is shrunk to the source length when that is smaller. For
                            // example, a 100000-byte part is read with a 100000-byte buffer, not a
                            // 524288-byte one.
                            long _buFRsize = (sourceStream.Length < _windowSamples) ? sourceStream.Length : _windowSamples;

                            if (data.Length != _buFRsize)
                                data = new byte[_buFRsize];

                            int bytesRead = 0;

                            // Writing starts at the end of the target stream, which is empty for a
                            // newly created part.
                            targetStream.Position = targetStream.Length;

                            while ((bytesRead = sourceStream.Read(data, 0, data.Length)) != 0)
                            {
                                targetStream.Write(data, 0, bytesRead);
                                targetStream.Flush();
                                ByteLength += bytesRead;
                                FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, ByteLength, null);

                                if (Cancelled)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        using (Stream targetStream = _targetPart.GetStream())
                        using (Stream sourceStream = _sourcePart.GetStream())
                        {
                            sourceStream.CopyTo(targetStream, (int)_windowSamples);
                            ByteLength += targetStream.Length;
                            FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, ByteLength, null);
                        }
                    }
                }

                if (Cancelled)
                    break;
            }

            _TargetPackage.Flush();
        }

        /// <summary>
        /// Clones the whole source depository and clears its sorted lists. It then replaces
        /// occurrences, spatial filter, media info and time info with fresh clones or null
        /// according to the flags. Media markers are copied only when media is included, and a null
        /// occurrence list means the caller fills occurrences itself.
        /// </summary>
        public Depository.ObjectDepository CloneSourceDepository(bool IncludeOccurrences, bool IncludeSpacialFilter, bool IncludeMedia, bool IncludeTimeNodes)
        {
            Depository.ObjectDepository targetObjectDepository = session.Depository.Clone() as Depository.ObjectDepository;

            targetObjectDepository.ClearSortedLists();

            if (IncludeOccurrences)
            {
                targetObjectDepository.Occurrences = new List<Depository.Occurrence>();

                foreach (Depository.Occurrence occurrence in session.Depository.Occurrences)
                {
                    if ((occurrence.GlobalType != GraphicMarkerType.eMP) || IncludeMedia)
                    {
                        targetObjectDepository.Occurrences.Add(occurrence.Clone() as Depository.Occurrence);
                    }
                }
            }
            else
            {
                targetObjectDepository.Occurrences = null;
            }

            if (IncludeSpacialFilter)
            {
                if (session.Depository.Spacial != null)
                    targetObjectDepository.Spacial = session.Depository.Spacial.Clone() as SpacialFilter;
                else
                    targetObjectDepository.Spacial = null;
            }
            else
            {
                targetObjectDepository.Spacial = null;
            }

            if (IncludeMedia)
            {
                if (session.Depository.MediaInfo != null)
                    targetObjectDepository.MediaInfo = session.Depository.MediaInfo.Clone() as MediaInformation;
                else
                    targetObjectDepository.MediaInfo = null;
            }
            else
            {
                targetObjectDepository.MediaInfo = null;
            }

            if (IncludeTimeNodes)
            {
                if (session.Depository.TimeInfo != null)
                    targetObjectDepository.TimeInfo = session.Depository.TimeInfo.Clone() as TimeCorrectionInfo;
                else
                    targetObjectDepository.TimeInfo = null;
            }
            else
            {
                targetObjectDepository.TimeInfo = null;
            }

            return targetObjectDepository;
        }

        /// <summary>
        /// Copies each collected non-binary part still present in the source, replacing any part
        /// with the same URI in the target. Its length is added to the progress total before the
        /// copy, with a 64 KiB buffer, and a cancel stops after the current part.
        /// </summary>
        private void CopyOtherFiles()
        {
            if (filelist == null)
                return;

            int windowSamples = 65536;

            foreach (PackagePart sourcePart in filelist)
            {
                Uri partUri = sourcePart.Uri;

                if (Document.Filepackage.PartExists(partUri))
                {
                    if (TargetDocument.Filepackage.PartExists(sourcePart.Uri))
                        TargetDocument.Filepackage.DeletePart(sourcePart.Uri);

                    using (Stream targetStream = TargetDocument.Filepackage.CreatePart(partUri, "", CompressionMode).GetStream())
                    using (Stream sourceStream = sourcePart.GetStream())
                    {
                        string _description = string.Format(String_Export_CopyFile, partUri.OriginalString);
                        FireProgressMeterCommand(ProgressMeterCommand.pmcSetDescriptionAddendum_7, 0, _description);

                        ByteLength += sourceStream.Length;
                        FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, ByteLength, null);

                        sourceStream.CopyTo(targetStream, windowSamples);
                    }
                }

                if (Cancelled)
                    break;
            }
        }

        /// <summary>
        /// Copies each media file into the destination media folder under its own name, so the
        /// source subfolder structure is not kept. Progress is advanced by the file's length before
        /// the copy, and nothing is copied if the folder cannot be made ready.
        /// </summary>
        private void CopyMediaFiles()
        {
            if (mediafilelist == null)
                return;

            if (CommonProc.CheckPath(destinationMediaPath.BasePath, true))
            {
                foreach (FileInfo _fi in mediafilelist)
                {
                    destinationMediaPath.CompactFileName = _fi.Name;
                    string _description = string.Format(String_Export_CopyFile, CommonProc.ExtractFileName(_fi.FullName, true));
                    FireProgressMeterCommand(ProgressMeterCommand.pmcSetDescription_6, 0, _description);

                    ByteLength += _fi.Length;
                    FireProgressMeterCommand(ProgressMeterCommand.pmcSetQuantum_3, ByteLength, null);

                    CommonProc.CopyFile(null, _fi.FullName, null, destinationMediaPath.FullFileName, null, 0, false);

                    if (Cancelled)
                        break;
                }
            }
        }

        /// <summary>
        /// Recursively collects non-hidden, non-system files whose extension is exactly .mkv or
        /// .tmp, skipping hidden and system folders. A missing folder adds nothing. The extension
        /// test is a case-sensitive string comparison.
        /// </summary>
        private static void PopulateMediaFilesList(string path, List<FileInfo> filelist)
        {
            DirectoryInfo _di = new DirectoryInfo(path);

            if (Directory.Exists(_di.FullName))
            {
                FileInfo[] files = _di.GetFiles();
                foreach (FileInfo _fileInfo in files)
                {
                    if (((_fileInfo.Attributes & FileAttributes.Hidden) == 0)
                            && ((_fileInfo.Attributes & FileAttributes.System) == 0)
                            )
                    {
                        if ((_fileInfo.Extension == @".mkv")
                                || (_fileInfo.Extension == @".tmp")
                                )
                        {
                            filelist.Add(_fileInfo);
                        }
                    }
                }

                DirectoryInfo[] directories = _di.GetDirectories();

                foreach (DirectoryInfo _directoryInfo in directories)
                {
                    if (((_directoryInfo.Attributes & FileAttributes.Hidden) == 0)
                            && ((_directoryInfo.Attributes & FileAttributes.System) == 0)
                            )
                    {
                        PopulateMediaFilesList(_directoryInfo.FullName, filelist);
                    }
                }
            }
        }
    }
}
