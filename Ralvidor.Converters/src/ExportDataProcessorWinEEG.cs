/*
 * Exports a recorded session's main input data source as a binary WinEEG-style file. The file
 * starts with a header block of examination, montage, channel and event tables, and interleaved
 * sample frames follow it. CreateProcessData fixes the exported tick range and the progress
 * counts. PreProcessData then clones and filters the input channels and resolves the referent
 * scheme from the hardware vendor and version, which can rewrite the version and the A1/A2/AA
 * channel set; it limits channels and leads and calls CreateHeader, which gathers probes, labels,
 * ranges, artifacts, ERP trials and stimuli, computes every section offset and writes the header.
 * ProcessSegment then appends one frame per tick for each interval, rebuilding referent channels
 * on the 24-bit path from the calibration factors, channel references and modes kept in fields, so
 * these steps must run in this order.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.ERP;
using Ralvidor.Converters.WinEEG;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Occurrence = Ralvidor.ObsaNor.Depository.Occurrence;
using JointType = Ralvidor.CommonData.LeadJointType;
using OccurrenceType = Ralvidor.CommonData.GlobalOccurrenceType;

namespace Ralvidor.Converters
{
    // Создание заголовка EEG-файла
    public class ExportDataProcessorWinEEG : ExportDataProcessorBase
    {
        /// <summary>
        /// Character capacity of a probe (fragment) name. AddProbe and the start probe in
        /// MakeOccurencesList use it both as the buffer length when writing the name and as the
        /// stored NameLength.
        /// </summary>
        public const int ProbeLengthMax = 25;
        /// <summary>
        /// Buffer length passed when a label's caption is written in AddLabel; longer displayed
        /// text gets only this many characters of room.
        /// </summary>
        public const int LabelLengthMax = 17;
        /// <summary>
        /// In compatibility mode CheckReferentMode remaps some device versions, LimitChannels gets
        /// a 32-channel cap, PreProcessData warns about too many leads or raw channels, the view
        /// montage is not extended, and the header extension block is neither reserved nor written.
        /// </summary>
        public bool CompabilityModeEnabled = false;

        /// <summary>
        /// Filled from the session's most recent hardware information, with Unknown and 50 when
        /// there is none. CheckReferentMode can rewrite the version, and every later header,
        /// montage, label and range call receives the rewritten value.
        /// </summary>
        private VendorID HardwareInfoDeviceVendor = VendorID.Unknown;
        private int HardwareInfoDeviceVersion = 50;

        /// <summary>
        /// Cloned input channels that become the raw channel records and, in the same order, the
        /// sample slots of each frame. PreProcessData refills the list, and CheckReferentMode can
        /// add a built or empty AA and remove A1, A2 or AA. MakeEEGInputMontage stores
        /// CalibrationFactor1/2 on these clones, and ProcessBlock24 reads them back.
        /// </summary>
        private List<InputCompositeChannel> EmitterChannels = new List<InputCompositeChannel>();
        /// <summary>
        /// Set by HasEventChannel in PreProcessData. Its samples fill the slot after the emitters
        /// in every frame, and its name and flag make the last channel record.
        /// </summary>
        private InputCompositeChannel InputEventChannel;
        private bool HasEventChannel = false;

        /// <summary>
        /// View leads written into the montage, with complex leads removed and the count capped by
        /// LimitChannels; EEGLeadsCount mirrors its size.
        /// </summary>
        private List<ViewCompositeChannel> Leads = new List<ViewCompositeChannel>();

        /// <summary>
        /// Taken from the first interval's start and the last interval's stop in CreateProcessData.
        /// PreProcessData derives TicksCount and the ERP and occurrence windows from them, so
        /// CreateProcessData must run first.
        /// </summary>
        private long StartTick = 0;
        private long EndTick = 0;
        private long TicksCount = 0;

        private DateTime EEGFileStartDateTime;
        private DataSource MainInputDataSource;

        /// <summary>
        /// Emitter count plus one event slot. It sizes the channel-record table at 64 bytes per
        /// record and every sample frame.
        /// </summary>
        private int RawChannelCount = 0;
        private int EEGLeadsCount = 0;
        /// <summary>
        /// More than one ERP occurrence in range stops the export. With exactly one, CreateHeader
        /// skips photo stimuli taken from the event channel.
        /// </summary>
        private int ERPOccurencesCount = 0;

        private WinEEGFile WinEEGFile;
        private Resource_MultiChannel DataResource;

        /// <summary>
        /// Set by AddERPTest for the first ERP test occurrence in range. While ERPTrials stays
        /// null, MakeEEGHeader lays out no trial tables, and the stimulator table follows the
        /// labels directly.
        /// </summary>
        private Test ERPTest;
        private ERPTrialOccurrence[] ERPTrials;
        private ERPTestOccurrence ERPTestOCC;

        /// <summary>
        /// Built in MakeEEGViewMontage from the lead groups and read in MakeEEGInputMontage. It is
        /// keyed by active electrode, and CreateHeader calls the view montage first so the map
        /// exists.
        /// </summary>
        private Dictionary<UID, bool> InvertedEmitters;

        public ExportDataProcessorWinEEG(string DestinationFileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
            : base(DestinationFileName, session, ExportParameters, Document)
        {
            HardwareInfoDeviceVendor = VendorID.Unknown;
            HardwareInfoDeviceVersion = 50;
            HardwareInformation hi = session.GetMainRecentHardwareInformation();
            // Without hardware information the defaults Unknown and 50 remain, which sends
            // CheckReferentMode into its default vendor branch.
            if (hi != null)
            {
                HardwareInfoDeviceVendor = (VendorID)hi.Resource_Vendor;
                HardwareInfoDeviceVersion = hi.Resource_Version;
            }
        }

        // Список каналов для обработки
        public override void CreateProcessWrappersList()
        {
            // Rebuilt from scratch on every call; AddProcessWrapper from the base class appends to
            // it.
            ProcessWrappersList = new List<Wrapper>();

            ExportTypeParametersBase activeParams = ActiveParams;
            // deviceIndex is never advanced, so only channels of device 0 are wrapped.
            int deviceIndex = 0;
            foreach (InputCompositeChannel channel in session.Input.Channels)
            {
                // Channels with no data source or no data row (DataIndex -1) have nothing to read,
                // so they are skipped.
                if (session.Input.GetDataSource(channel.DataSourceID) == null ||
                    channel.DataIndex == -1 ||
                    channel.DeviceIndex != deviceIndex)
                    continue;

                // Event, impedance and accelerometer channels are optional and are included only
                // when the active export parameters enable them.
                if (channel.UID == UID.Event && activeParams.EventsEnabled == false)
                    continue;
                if (channel.UID == UID.Impedance && activeParams.ImpedancesEnabled == false)
                    continue;
                if (channel.UID == UID.Accelerometer && activeParams.AccelerometerEnabled == false)
                    continue;

                AddProcessWrapper(channel);
            }
            // The method returns nothing, so callers learn about an empty selection only from
            // ErrorCode; the message is cleared.
            if (ProcessWrappersList.Count == 0)
            {
                ErrorCode = EEG9ErrorCode.M4_6_NoRequiredChannels;
                ErrorMessage = "";
            }
        }

        /// <summary>
        /// True once CheckReferentMode has found or created an AA channel, including the empty AA
        /// whose DataIndex is -1. PreProcessData passes it to LimitChannels.
        /// </summary>
        bool AADIFF_Available { get { return AAChannel != null; } }

        /// <summary>
        /// Set by CheckReferentMode from EmitterChannels before it removes any channel. A1Channel
        /// and A2Channel keep pointing at their channels after those records are dropped, because
        /// ProcessBlock24 still reads their data rows and calibration when rebuilding other
        /// channels.
        /// </summary>
        private InputCompositeChannel AAChannel = null;
        private InputCompositeChannel A1Channel = null;
        private InputCompositeChannel A2Channel = null;

        bool DebugMode = false;
        /// <summary>
        /// Upper bound on the ticks scanned per stimulus window. CreateProcessData copies it into
        /// StimSegmentLength and may lower it.
        /// </summary>
        private long StimProcessTickLengthMax = 60000;
        private long StimSegmentLength = 1000;

        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            // The exported range runs from the first interval's start to the last interval's stop,
            // gaps included. Enumerable.First and Last throw on an empty list.
            StartTick = IntervalList.First().Start;
            EndTick = IntervalList.Last().Stop;

            // The base call runs first because SegmentCount, read next, comes from it.
            bool result = base.CreateProcessData(IntervalList);

            SubProcessingsCount = SegmentCount;

            // Capping the window at the data source's WindowSamples keeps one stimulus window, and
            // its ExpandCollapsedData call, within one source window. For example, a window of
            // 20000 samples lowers 60000 to 20000.
            StimSegmentLength = StimProcessTickLengthMax;
            DataSource datasource = session.Input.GetDataRelatedDataSource();
            if (datasource != null && StimSegmentLength > datasource.WindowSamples)
                StimSegmentLength = datasource.WindowSamples;

            // The stimulus loop in CreateHeader runs one window per started segment, so the count
            // is rounded up. For example 150000 ticks with 60000 per segment gives 3 extra
            // sub-processings, matching the 3 windows the loop runs.
            int s_count = (int)Math.Ceiling((double)(EndTick - StartTick) / StimSegmentLength);

            SubProcessingsCount += s_count;
            // Progress then advances on iteration ends: CreateHeader fires one per stimulus window
            // and WriteData one per segment when its mode flag allows.
            AdvanceMode = ProgressAdvanceMode.OnIlterationEnd;
            SubProcessingsIterationsCount = 1;

            return result;
        }

        public override void DestroyProcessData()
        {
            // The session's data shell is reallocated before the base teardown runs.
            session.ReallocateDataShell();
            base.DestroyProcessData();
        }

        private ReferentOperationMode TargetReferentMode = ReferentOperationMode.Unknown;
        private ReferentChannelProcessingMode RefChannelsProcessingMode;

        private bool CheckLimitsEnabled = true;
        
        /// <summary>
        /// Chooses how referent channels (A1, A2, AA) are exported from the vendor, the device
        /// version, compatibility mode and the referent kit. It then validates the emitter set
        /// against that choice, creates a built or empty AA where needed, and removes the referent
        /// channels the chosen mode does not keep. DataResource and EmitterChannels must already be
        /// set. It returns false with ErrorCode and, for kit errors, ErrorMessage filled.
        /// </summary>
        private bool CheckReferentMode(ref EEG9ErrorCode ErrorCode, ref string ErrorMessage)
        {
            ReferentValidationResult result = ReferentValidationResult.Unknown;
            int NoA1A2_deviceversion = 38;  //Версия устройства E34 без A1A2
            // With this value None, the registration test below runs, and an unregistered A1/A2
            // pair in a build mode ends as NonRegisteredA1orA2.
            var NoA1A2_for_grounded = NonRegisteredA1A2ProcessingMode.None;

            // режим референтов для экспорта в 4.2, которые не поддерживают AA
            bool NoEmptyAA_4_2 = true;
            
            // ignore A1-A2 if not registered (for 4.2)
            bool NoRegA1A2_4_2 = true;

            // Reset on every call so an earlier run that turned limit checking off does not carry
            // over.
            CheckLimitsEnabled = true;

            // The kit's main mode is the starting target; each vendor branch below may replace it.
            ReferentKitEx rkitEx = session.GetReferentKitWithRefStates();
            TargetReferentMode = rkitEx.GetMainMode();
            RefChannelsProcessingMode = ReferentChannelProcessingMode.Unknown;
            switch (HardwareInfoDeviceVendor)
            {
                // In compatibility mode the EEG34 device is reported as version 38, with AA built
                // from A1 and A2 and a mono-polar target; the REF/GNG view check then rejects
                // displayed leads referenced to GNG. Otherwise it is reported as version 72 with
                // referents as is, a grounded target and no channel-limit check.
                case VendorID.Ralvidor_EEG34_102_0438:
                    if (CompabilityModeEnabled == true)
                    {
                        HardwareInfoDeviceVersion = NoA1A2_deviceversion;
                        DataResource.SetIdentification(VendorID.Ralvidor_Any, HardwareInfoDeviceVersion);
                        RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_For_Grounded;
                        TargetReferentMode = ReferentOperationMode.MonoPolar;
                        NoRegA1A2_4_2 = false;
                    }
                    else
                    {
                        HardwareInfoDeviceVersion = 72;
                        DataResource.SetIdentification(VendorID.Ralvidor_Any, HardwareInfoDeviceVersion);
                        RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                        TargetReferentMode = ReferentOperationMode.Grounded;
                        NoRegA1A2_4_2 = true;
                        CheckLimitsEnabled = false;
                    }
                    break;

                // This device is reported as version 40. Its Ref-aligned channels are rebuilt in
                // ProcessBlock24 as AA minus the sample (ReferentsAsIsInverted).
                case VendorID.Ralvidor_EEG36_132_0409:
                    HardwareInfoDeviceVersion = 40;
                    DataResource.SetIdentification(VendorID.Ralvidor_Any, HardwareInfoDeviceVersion);
                    RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIsInverted;
                    TargetReferentMode = ReferentOperationMode.MonoPolar;
                    break;
                case VendorID.Ralvidor_Any:
                default:
                    // Only compatibility mode with versions 70 to 74 is remapped. For example 70
                    // and 72 become 38, and 71, 73 and 74 become 40; the REF check below is then
                    // enabled.
                    if (CompabilityModeEnabled == true &&
                        HardwareInfoDeviceVersion >= 70 &&
                        HardwareInfoDeviceVersion < 75)
                    {
                        if (HardwareInfoDeviceVersion == 70)
                            HardwareInfoDeviceVersion = NoA1A2_deviceversion;
                        else if (HardwareInfoDeviceVersion == 72)
                            HardwareInfoDeviceVersion = 38;                   // Only A1-A2 9+SCAR+18 
                        else
                            HardwareInfoDeviceVersion = 40;                   // Only A1-A2 9+SCAR

                        DataResource.SetIdentification(VendorID.Ralvidor_Any, HardwareInfoDeviceVersion);

                        // Each kit mode is mapped to a processing mode for the remapped device.
                        // Most modes end as MonoPolar with AA built from A1 and A2 by the formula
                        // that matches the source mode.
                        switch (TargetReferentMode.ProcessingMode())
                        {
                            case ReferentOperationMode.NotUsed:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                                break;

                            case ReferentOperationMode.MonoPolar:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                                break;

                            case ReferentOperationMode.SCAR1Inv:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_Simple;
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                break;

                            case ReferentOperationMode.Grounded:
                            case ReferentOperationMode.Separated:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_Simple;
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                break;

                            case ReferentOperationMode.SCAR2E:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_For_A1;
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                break;
                            case ReferentOperationMode.SCAR2A:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_For_A2;
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                break;

                            case ReferentOperationMode.Median:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_Simple;
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                break;

                            case ReferentOperationMode.Linked:
                                TargetReferentMode = ReferentOperationMode.MonoPolar;
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAAFromA1A2_For_Linked;
                                break;

                            case ReferentOperationMode.SCAR1:
                                TargetReferentMode = ReferentOperationMode.NotUsed;
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAA_Empty;
                                break;

                            default:
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                                break;
                        }
                        NoEmptyAA_4_2 = false;

                    }
                    else
                    {
                        // Outside the remap, the kit's mode is used unchanged, referents are
                        // exported as is, and the version keeps its hardware value.
                        TargetReferentMode = rkitEx.GetMainMode();
                        RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                        DataResource.SetIdentification(VendorID.Ralvidor_Any, HardwareInfoDeviceVersion);
                    }
                    if (HardwareInfoDeviceVersion == 98) //EEG-36
                        CheckLimitsEnabled = false;

                    // The Smart override runs last in this branch, so it replaces whatever
                    // processing and target mode the compatibility remap chose. A version already
                    // remapped above stays remapped.
                    if (SmartConst.IsSmartVersion(HardwareInfoDeviceVersion))
                    {
                        RefChannelsProcessingMode = ReferentChannelProcessingMode.ReferentsAsIs;
                        TargetReferentMode = rkitEx.GetMainMode();
                        if (TargetReferentMode == ReferentOperationMode.SCAR1)
                            TargetReferentMode = ReferentOperationMode.Linked;   // regular unmodifyed SCAR not supported by Smart
                        if (TargetReferentMode == ReferentOperationMode.Separated)
                            TargetReferentMode = ReferentOperationMode.Grounded;    // regular unmodifyed "Separated" behaves like grounded
                    }
                    break;
            }



            // The references are cleared and rescanned, so a rerun never keeps channels from a
            // previous list. If two emitters share a UID, the later one wins.
            A1Channel = null;
            A2Channel = null;
            AAChannel = null;

            foreach (InputCompositeChannel channel in EmitterChannels)
            {
                if (channel.UID == UID.A1)
                    A1Channel = channel;

                if (channel.UID == UID.A2)
                    A2Channel = channel;

                if (channel.UID == UID.AA)
                    AAChannel = channel;
            }

            // Each case below may overwrite result several times, so the last failing test decides
            // the reported error.
            result = ReferentValidationResult.OK;

            // All referent channels are removed by default; each case clears the flag of every
            // channel its mode keeps.
            bool _removeA1 = true;
            bool _removeA2 = true;
            bool _removeAA = true;

            switch (RefChannelsProcessingMode)
            {
                case ReferentChannelProcessingMode.ReferentsAsIs:
                case ReferentChannelProcessingMode.ReferentsAsIsInverted:
                    switch (TargetReferentMode.ProcessingMode())
                    {
                        // With no referent, any AA is exported as zeros (AA_Clear), or an empty AA
                        // is added (BuildAA_Empty). A1 or A2 present makes the kit invalid.
                        case ReferentOperationMode.NotUsed:
                            if (AAChannel != null)
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.AA_Clear;
                            else
                                RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAA_Empty;

                            if (A1Channel != null || A2Channel != null)
                                result = ReferentValidationResult.Joined_A1orA2Present;
                            _removeAA = false;
                            break;
                        // Mono-polar needs AA and forbids A1/A2. For example, AA absent and A1
                        // present reports Separated_A1orA2Present, because that test runs last.
                        case ReferentOperationMode.MonoPolar:
                            if (AAChannel == null)
                                result = ReferentValidationResult.Separated_AAAbsent;
                            if (A1Channel != null || A2Channel != null)
                                result = ReferentValidationResult.Separated_A1orA2Present;
                            _removeAA = false;
                            break;
                        case ReferentOperationMode.Grounded:
                        case ReferentOperationMode.Linked:                 // A1 && A2
                        case ReferentOperationMode.Separated:
                        case ReferentOperationMode.SCAR1:
                        case ReferentOperationMode.SCAR1Inv:
                        case ReferentOperationMode.SCAR2A:
                        case ReferentOperationMode.SCAR2E:
                            // Advanced modes need both A1 and A2 and forbid AA. For example, A1
                            // and A2 both absent and AA present reports Advanced_AAPresent.
                            if (A1Channel == null || A2Channel == null)
                                result = ReferentValidationResult.Advanced_A1OrA2Absent;
                            if (A1Channel == null && A2Channel == null)
                                result = ReferentValidationResult.Advanced_A1AndA2Absent;
                            if (AAChannel != null)
                                result = ReferentValidationResult.Advanced_AAPresent;
                            _removeA1 = false;
                            _removeA2 = false;
                            break;
                        // Median keeps A1 and A2 without checking them.
                        case ReferentOperationMode.Median:                 // median
                            _removeA1 = false;
                            _removeA2 = false;
                            break;
                        default:
                            result = ReferentValidationResult.UnknownReferentOperationMode;
                            break;
                    }
                    break;

                case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Grounded:
                case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Linked:
                case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Ref:
                case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A1:
                case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A2:
                case ReferentChannelProcessingMode.BuildAAFromA1A2_Simple:
                    // Building AA needs both A1 and A2 and no existing AA. The AA is kept, while
                    // A1 and A2 keep their removal flags set and leave the channel list at the
                    // end.
                    if (A1Channel == null || A2Channel == null)
                        result = ReferentValidationResult.Build_A1OrA2Absent;
                    if (A1Channel == null && A2Channel == null)
                        result = ReferentValidationResult.Build_A1AndA2Absent;
                    if (AAChannel != null)
                        result = ReferentValidationResult.Build_AAPresent;

                    // Only a valid build reaches the registration test. Unless both A1 and A2 have
                    // Registered equal to 1, the None setting yields NonRegisteredA1orA2.
                    if (result == ReferentValidationResult.OK && NoA1A2_for_grounded != NonRegisteredA1A2ProcessingMode.Ignore)
                    {
                        bool registered = false;
                        if (A1Channel != null          && A2Channel != null && 
                            A1Channel.Registered == 1 && A2Channel.Registered == 1)
                        {
                            registered = true;
                        }
                        if (!registered)
                        {
                            if (NoA1A2_for_grounded == NonRegisteredA1A2ProcessingMode.Join)
                            {
                                if (AAChannel != null)
                                    RefChannelsProcessingMode = ReferentChannelProcessingMode.AA_Clear;
                                else
                                    RefChannelsProcessingMode = ReferentChannelProcessingMode.BuildAA_Empty;
                            }
                            else
                                result = ReferentValidationResult.NonRegisteredA1orA2;
                        }
                    }

                    _removeAA = false;
                    break;

                // AA_Clear and BuildAA_Empty are meant only as results of the NotUsed case. Either
                // one coming from the vendor switch, such as BuildAA_Empty set for SCAR1 above
                // when the Smart override does not replace it, ends as an invalid kit.
                case ReferentChannelProcessingMode.AA_Clear:
                case ReferentChannelProcessingMode.BuildAA_Empty:
                    result = ReferentValidationResult.InvalidReferentChannelProcessingMode;
                    break;

                default:
                    result = ReferentValidationResult.UnknownReferentChannelProcessingMode;
                    break;
            }

            // An unregistered pair gets its own error code with the message left as it was. Any
            // other failure reports the result's name followed by its byte value as two hex digits
            // in brackets.
            if (result != ReferentValidationResult.OK)
            {
                if (result == ReferentValidationResult.NonRegisteredA1orA2)
                    ErrorCode = EEG9ErrorCode.M7_6_NonRigisteredA1A2;
                else
                {
                    ErrorCode = EEG9ErrorCode.M7_6_InvalidReferentKit;
                    ErrorMessage = result + " [" + ((byte)result).ToString("X2") + "]";
                }
                return false;
            }

            // The synthetic AA takes A2's gain and A1's format and filters, and stands for A2 −
            // k·A1, where k converts A1's gain to A2's.
            if (RefChannelsProcessingMode.BuildAAFromA1A2Mode())
            {
                if (A1Channel != null && A2Channel != null && AAChannel == null)
                {
                    var AA_channel = new InputCompositeChannel(UID.AA);
                    AA_channel.Align = GenericAlign.Grounded;
                    AA_channel.BitsPerSample = A1Channel.BitsPerSample;
                    AA_channel.UnitsPerSample = A1Channel.UnitsPerSample;


                    // Worked example: A1 CalGain 2 and A2 CalGain 4 give calfactor 0.5 and AA
                    // CalGain 4. Offsets A2 10 and A1 6 then give CalOffset 10 − 6·0.5 = 7. A zero
                    // gain on either side leaves calfactor at 1.
                    double calfactor = 1.0;
                    if (A1Channel.CalGain != 0 && A2Channel.CalGain != 0)
                        calfactor = A1Channel.CalGain / A2Channel.CalGain;

                    if (A2Channel.CalGain != 0)
                        AA_channel.CalGain = A2Channel.CalGain;
                    else
                        AA_channel.CalGain = 1.0F;

                    AA_channel.CalOffset = (float)(A2Channel.CalOffset - A1Channel.CalOffset * calfactor);
                    AA_channel.CalibrationFactor1 = calfactor;
                    AA_channel.CalibrationFactor2 = calfactor;

                    AA_channel.FilterSetIndex = A1Channel.FilterSetIndex;
                    AA_channel.LowPass = A1Channel.LowPass;
                    AA_channel.HighPass = A1Channel.HighPass;
                    AA_channel.Notch = A1Channel.Notch;
                    AA_channel.RefMode = ReferentOperationMode.MonoPolar;
                    AA_channel.Registered = 1;
                    AA_channel.Units = A1Channel.Units;
                    AA_channel.DataSourceID = A1Channel.DataSourceID;
                    // The data row is borrowed from A1 so ProcessBlock24 does not treat the AA
                    // slot as empty; the value written there is recomputed from A2 and A1 each
                    // tick.
                    AA_channel.DataIndex = A1Channel.DataIndex;

                    // The AA is appended after the sort in PreProcessData, so it follows the
                    // sorted emitters.
                    EmitterChannels.Add(AA_channel);
                    AAChannel = AA_channel;
                }
            }
            else if (RefChannelsProcessingMode == ReferentChannelProcessingMode.BuildAA_Empty)
            {
                // The empty AA has DataIndex -1, so each frame gets a zero slot for it. It is
                // created only when the session has a data-related source; without one, AAChannel
                // stays null.
                if (AAChannel == null)
                {
                    DataSource datasource = session.Input.GetDataRelatedDataSource();
                    InputCompositeChannel aa_channel = null;
                    if (datasource != null)
                    {
                        aa_channel = new InputCompositeChannel(UID.AA);
                        aa_channel.Align = GenericAlign.None;
                        aa_channel.BitsPerSample = 0;
                        aa_channel.CalGain = 0;
                        aa_channel.CalOffset = 0;
                        aa_channel.FilterSetIndex = 0;
                        aa_channel.LowPass = 0;
                        aa_channel.HighPass = 0;
                        aa_channel.Notch = 0;
                        aa_channel.RefMode = ReferentOperationMode.NotUsed;
                        aa_channel.Registered = 0;
                        aa_channel.Units = MeasureUnits.Unknown;
                        aa_channel.UnitsPerSample = 0;
                        aa_channel.DataSourceID = datasource.ID;
                        aa_channel.DataIndex = -1;

                        EmitterChannels.Add(aa_channel);
                    }
                    AAChannel = aa_channel;
                }
            }

            // Ref Check
            UID invalid_ref = UID.Unknown; 
            // The view check runs only when a branch above cleared one of the two flags. The first
            // displayed lead with a known joint type referenced to REF, when empty AA is
            // disallowed, or to GNG, when unregistered A1/A2 is disallowed, fails the export with
            // that referent's name.
            if (!NoEmptyAA_4_2 || !NoRegA1A2_4_2)
            {
                foreach (ViewCompositeChannel channel in session.View.Channels)
                {
                    if (channel.Display == 1 && channel.JointType != JointType.Unknown)
                    {
                        if (channel.REF_UID == UID.REF && !NoEmptyAA_4_2)
                        {
                            invalid_ref = channel.REF_UID;
                            break;
                        }
                        if (channel.REF_UID == UID.GNG && !NoRegA1A2_4_2)
                        {
                            invalid_ref = channel.REF_UID;
                            break;
                        }
                    }
                }
            }

            if (invalid_ref != UID.Unknown)
            {
                ErrorCode = EEG9ErrorCode.M4_0_ChnCantView;
                ErrorMessage = invalid_ref.GetDefaultUIDName();
                return false;
            }
            // Removal happens only after every check has passed, so a failed check leaves
            // EmitterChannels untouched.
            if (_removeA1 && A1Channel != null) EmitterChannels.Remove(A1Channel);
            if (_removeA2 && A2Channel != null) EmitterChannels.Remove(A2Channel);
            if (_removeAA && AAChannel != null) EmitterChannels.Remove(AAChannel);
            return true;
        }
        

        /// <summary>
        /// Prepares the header: it clones and filters input channels, resolves referents, limits
        /// channels and leads, checks counts and limits, and calls CreateHeader, which writes
        /// everything before the sample data. It reads StartTick and EndTick, so CreateProcessData
        /// must run first.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            // Only EEG, polygraphic and accelerometer channels count toward having something to
            // export.
            const UTID useable_channels = UTID.Eeg | UTID.PolySet | UTID.Accelerometer;

            if (ExportImportService.GetExportableChannelCount(session, useable_channels) == 0)
            {
                ErrorCode = EEG9ErrorCode.M4_6_NoRequiredChannels;
                return false;
            }
            if (ExportImportService.Check(() => session.Input.State == ProcessingSecureState.IsNotReadyToProcess, EEG9ErrorCode.M4_0_ChnAbsent, ref ErrorCode) == false)
                return false;

            // A fresh resource on each call; CheckReferentMode sets its vendor and version
            // identification.
            DataResource = new Resource_EEG();

            EmitterChannels = new List<InputCompositeChannel>();

            // сбор каналов ЭЭГ
            foreach (InputCompositeChannel channel in session.Input.Channels)
            {
                UTID utid = UIDDefaultsEx.GetType(channel.UID);
                // A complex (X) lead, an EDF import's lead of a name no UID has, is left out as
                // the heart kind is: its code (256 plus its offset) reads back as another lead.
                if (((utid == UTID.Eeg) || (utid == UTID.PolySet)) && !channel.UID.IsComplex())
                    EmitterChannels.Add(channel.Clone() as InputCompositeChannel);

                // Service channels are kept whatever their UID, including complex ones.
                if (utid == UTID.Service)
                {
                    EmitterChannels.Add(channel.Clone() as InputCompositeChannel);
                }

            }
            // The sort fixes the order of channel records and of the slots in each sample frame.
            EmitterChannels.Sort();


            // The referent check must come before anything that uses HardwareInfoDeviceVersion,
            // because it may rewrite that version.
            if(CheckReferentMode(ref ErrorCode, ref ErrorMessage) == false)
                return false;

            // Fetched after CheckReferentMode has set the resource identification.
            List<UID> listofUIDs = DataResource.GetSupportedUIDList(InputDataType.All);

            int eegChannelsCount;
            // Compatibility mode passes a 32-channel cap to both LimitChannels calls; otherwise 0
            // is passed.
            int rCHN = CompabilityModeEnabled ? 32 : 0;
            EmitterChannels = EmitterChannels.LimitChannels(listofUIDs, CheckLimitsEnabled, AADIFF_Available, rCHN, out eegChannelsCount);

            HasEventChannel = ExportImportService.HasEventChannel(session, out InputEventChannel);

            Leads = ExportImportService.GetPolyAndEegChannel(session);
            // A lead is dropped when either its active or its referent electrode is complex.
            Leads.RemoveAll(lead => lead.UID.IsComplex() || lead.REF_UID.IsComplex());
            int leadsChannelsCount;
            Leads = ExportImportService.LimitChannels(Leads, listofUIDs, CheckLimitsEnabled, false, rCHN, out leadsChannelsCount);

            // EEG channel count plus one event slot; the zero term adds nothing.
            int CheckRawChannelsCount = eegChannelsCount + 0 + 1;
            if (CompabilityModeEnabled == true)
            {
                // These two checks set InfoErrorCode and a message naming the limit (32 for leads,
                // rCHN + 2 for raw channels). They never return, so the export goes on.
                if (ExportImportService.Check(() => leadsChannelsCount > 32, EEG9ErrorCode.WinEEG_TooManyActiveChannels, ref InfoErrorCode) == false)
                    ErrorMessage = rCHN.ToString();

                if (ExportImportService.Check(() => CheckRawChannelsCount > 34, EEG9ErrorCode.WinEEG_TooManyRawChannels, ref InfoErrorCode) == false)
                    ErrorMessage = (rCHN + 2).ToString();
            }

            TicksCount = EndTick - StartTick;
            // The header stores the tick count as an int, so a longer range stops the export.
            if (ExportImportService.Check(() => TicksCount > int.MaxValue, EEG9ErrorCode.WinEEG_TicksCountOverflow, ref ErrorCode) == false)
                return false;

            EEGFileStartDateTime = ExportImportService.GetStartDate(session, StartTick);
            MainInputDataSource = session.Input.GetDataRelatedDataSource();

            // Emitters that get no channel record are dropped, so the record count and the
            // sample frames agree with RawChannelCount.
            EmitterChannels.RemoveAll(emitter => emitter.DataSourceID != MainInputDataSource.ID || ExportImportService.GetInputChannelFlag(emitter.UID) == -1);

            RawChannelCount = EmitterChannels.Count + 1;
            EEGLeadsCount = Leads.Count;


            // A missing view or name is filled in because CreateHeader passes the view name to the
            // WinEEGFile constructor as the montage name.
            if (session.View == null)
                session.View = new ViewComposite();
            if (session.View.Parameters == null)
                session.View.Parameters = new LibraryItemParameters();
            if (session.View.Parameters.Name == null)
                session.View.Parameters.Name = "EEG Studio montage";


            ERPOccurencesCount = ExportImportService.GetERPOccurencesCount(session, StartTick, EndTick);
            if (ExportImportService.Check(() => ERPOccurencesCount > 1, EEG9ErrorCode.M4_6_MultipleOccurrencesToExport, ref ErrorCode) == false)
                return false;

            // The header is built and written here, during pre-processing, so the stream already
            // holds it when ProcessSegment appends samples.
            if (CreateHeader() == false)
                return false;

            return true;
        }

        /// <summary>
        /// Builds the occurrence tables, scans photo stimuli window by window, computes the
        /// offsets, fills the montages and writes all header structures in the order the offsets
        /// assume. MakeEEGViewMontage must run before MakeEEGInputMontage, because the latter reads
        /// InvertedEmitters.
        /// </summary>
        private bool CreateHeader()
        {
            // The channel count is narrowed to short here.
            WinEEGFile = new WinEEGFile((short)RawChannelCount, session.View.Parameters.Name);
            if (MakeOccurencesList(StartTick, EndTick, HardwareInfoDeviceVersion) == false)
                return false;

            // A null event channel still lets AddPhotoStims expand the view data for each window,
            // which then returns without adding stimuli.
            InputCompositeChannel eventch = session.Input.GetChannel(UID.Event);

            for (long StimProcessTick = StartTick; StimProcessTick < EndTick; StimProcessTick += StimSegmentLength)
            {
                // The last window is cut at EndTick. For example, 150000 ticks in windows of 60000
                // ends with a 30000-tick window.
                long segEndTick = Math.Min(StimProcessTick + StimSegmentLength, EndTick);

                // Photo stimuli come from the event channel only when no ERP test is exported. A
                // false return means the stimulus limit was passed.
                if (HasEventChannel && ERPOccurencesCount < 1 && AddPhotoStims(eventch, StimProcessTick, segEndTick, StartTick) == false)
                    return false;

                if (Cancelled == true)
                    return false;

                // One progress iteration per window, matching the windows CreateProcessData added
                // to SubProcessingsCount.
                FireProgressMeterCommand(ProgressMeterCommand.OnIterationCompleted, 0, null);
            }

            // The header is computed only after all probes, labels, ranges, artifacts, trials and
            // stimuli are collected, because its counts and offsets come from those lists.
            if (MakeEEGHeader(HardwareInfoDeviceVersion) == false)
                return false;

            // write EEG header file
            MakeEEGExamination();
            MakeEEGViewMontage(DataResource, HardwareInfoDeviceVersion);
            MakeEEGInputMontage(DataResource, HardwareInfoDeviceVersion);

            // The write order (header, examination, view, channel records, probes, labels, ranges,
            // artifacts, trial types, trials, trial stimuli, stimuli) matches the offsets
            // MakeEEGHeader computed; reordering would break them.
            BinarySerializer.WriteStruct(stream, WinEEGFile.Header);
            BinarySerializer.WriteStruct(stream, WinEEGFile.Examination);
            BinarySerializer.WriteStruct(stream, WinEEGFile.ViewComposite);

            foreach (EEGChannel channel in WinEEGFile.EEGChannels)
                BinarySerializer.WriteStruct(stream, channel);

            if (WinEEGFile.EEGProbes != null)
                foreach (EEGProbe probe in WinEEGFile.EEGProbes)
                    BinarySerializer.WriteStruct(stream, probe);
            if (WinEEGFile.EEGLabels != null)
                foreach (EEGLabel label in WinEEGFile.EEGLabels)
                    BinarySerializer.WriteStruct(stream, label);
            if (WinEEGFile.EEGRanges != null)
                foreach (EEGRange range in WinEEGFile.EEGRanges) BinarySerializer.WriteStruct(stream, range);
            if (WinEEGFile.EEGArtifacts != null)
                foreach (EEGArtifact artifact in WinEEGFile.EEGArtifacts) BinarySerializer.WriteStruct(stream, artifact);
            if (WinEEGFile.EEGTrialTypes != null)
                foreach (var trialtype in WinEEGFile.EEGTrialTypes) BinarySerializer.WriteStruct(stream, trialtype);
            if (WinEEGFile.EEGTrials != null)
                foreach (var trial in WinEEGFile.EEGTrials) BinarySerializer.WriteStruct(stream, trial);
            if (WinEEGFile.EEGTrialStims != null)
                foreach (var trialstim in WinEEGFile.EEGTrialStims) BinarySerializer.WriteStruct(stream, trialstim);

            if (WinEEGFile.EEGStims != null)
                foreach (EEGStim stim in WinEEGFile.EEGStims) BinarySerializer.WriteStruct(stream, stim);
            // The extension block is written only outside compatibility mode, since there
            // DataOffset does not leave room for it.
            if (CompabilityModeEnabled == false)
                BinarySerializer.WriteStruct(stream, WinEEGFile.HeaderExtentions);

            return true;
        }

        /// <summary>
        /// Builds one channel record per emitter, with its code, sphere angles, calibration and
        /// baseline offset, then appends the event record. In build modes it stores
        /// CalibrationFactor1/2 on the emitters for ProcessBlock24, so it must run before any
        /// sample is written.
        /// </summary>
        unsafe private void MakeEEGInputMontage(Resource_MultiChannel DataResource, int EEG9ResourceVersion)
        {
            for (int i = 0; i < EmitterChannels.Count; i++)
            {
                InputCompositeChannel emitter = EmitterChannels[i];

                // After the RemoveAll in PreProcessData, these skips drop nothing, so the record
                // count stays at EmitterChannels.Count plus the event record.
                if (emitter.DataSourceID != MainInputDataSource.ID)
                    continue;

                short channel_flag = ExportImportService.GetInputChannelFlag(emitter.UID);

                if (channel_flag == -1)
                    continue;


                double phi = 0;
                double theta = 0;
                
                // TOPPOLE
                Electrode electrode = session.Input.Commutation.GetElectrodeInstance(emitter.UID);
                // Radius passed to the top-pole sphere transform.
                const int sphereradius = 72;
                UID logicalUID = electrode.LogicalUID;

                // Angles come from the electrode's logical UID. Channels whose logical UID is not
                // EEG, and complex EEG ones, keep 0/0.
                if (UIDDefaultsEx.GetType(logicalUID) == UTID.Eeg)
                {
                    switch (logicalUID)
                    {
                        // These three electrodes get fixed angles instead of transformed
                        // coordinates.
                        case UID.Fpz_d: phi = 120; theta = 90; break;
                        case UID.Oz_d: phi = 60; theta = 90; break;
                        case UID.Cz_d: phi = 90; theta = 90; break;
                        default:
                            if (logicalUID.IsComplex())
                            {
                                phi = 0;
                                theta = 0;
                            }
                            else
                                CoordinateTransformation.SphereToTopPoleSphere(electrode.Coords.Phi, electrode.Coords.Theta, ref phi, ref theta, sphereradius);
                            break;
                    }
                }
                
                EEGChannel eegchannel = new EEGChannel();


                FixedBuffers.WriteCPPString(eegchannel.Name, emitter.Name, EEGChannel.NameArrayLength, null);

                // The file code depends on both the device version and the target referent mode,
                // so the same UID can get different codes.
                eegchannel.Code = ExportImportService.GetEEGRUID(emitter.UID, EEG9ResourceVersion, TargetReferentMode);

                // Event-flagged channels keep zero angles, calibration and offset.
                if (channel_flag != 4)// Event
                {
                    eegchannel.Phi = (short)phi;
                    eegchannel.Theta = (short)theta;
                    // Calibration is UnitsPerSample times CalGain when CalGain is set, the same
                    // step GetIntegerMatrix divides float samples by. For example, 0.1 and 2 give
                    // 0.2, and a stored count of 62 reads back as 12.4.
                    eegchannel.Calibration = emitter.UnitsPerSample;
                    eegchannel.BaselineOffset = emitter.CalOffset;

                    if (emitter.CalGain != 0)
                        eegchannel.Calibration *= emitter.CalGain;
                    // A channel shown inverted in its lead group gets a negated calibration; the
                    // samples themselves are unchanged.
                    if ((InvertedEmitters.ContainsKey(emitter.UID)) && (InvertedEmitters[emitter.UID]))
                        eegchannel.Calibration *= -1;

                    if (UIDDefaultsEx.GetType(emitter.UID) == UTID.Eeg)
                    {
                        if (emitter.UID == UID.AA)
                        {
                            // An AA that is not grounded-aligned has both offset and calibration
                            // negated. The synthetic AA is created grounded and keeps its signs.
                            if (emitter.Align != GenericAlign.Grounded)
                            {
                                eegchannel.BaselineOffset *= -1;
                                eegchannel.Calibration *= -1;
                            }
                        }
                        else
                        {
                            GenericAlign ga = (GenericAlign)DataResource.GetGenericAlign(emitter.UID);

                            // When AA is built, each EEG channel's offset is shifted by the A1/A2
                            // offsets in the same way ProcessBlock24 shifts its samples. The
                            // factors computed here are stored on the emitter for that loop.
                            if (RefChannelsProcessingMode.BuildAAMode())
                            {
                                // k1 and k2 convert A1 and A2 counts into this channel's counts by
                                // the gain ratio. For example, A1 gain 2 and channel gain 1 give
                                // k1 = 2. A zero gain anywhere leaves the factor at 1.
                                double calfactor1 = 1;
                                if (A1Channel != null && emitter.CalGain != 0 && A1Channel.CalGain != 0) calfactor1 = A1Channel.CalGain / emitter.CalGain;
                                double calfactor2 = 1;
                                if (A2Channel != null && emitter.CalGain != 0 && A2Channel.CalGain != 0) calfactor2 = A2Channel.CalGain / emitter.CalGain;

                                switch (RefChannelsProcessingMode)
                                {
                                    case ReferentChannelProcessingMode.BuildAA_Empty:
                                        break;

                                    // Linked or Ref build: half the A2 − A1 difference is added
                                    // for grounded channels and subtracted for Ref ones, matching
                                    // the sample formula.
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Ref:
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Linked:
                                        if (ga == GenericAlign.Grounded)
                                        {
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset + A2Channel.CalOffset * calfactor2 / 2 - A1Channel.CalOffset * calfactor1 / 2);
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                        }
                                        else if (ga == GenericAlign.Ref)
                                        {
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset - A2Channel.CalOffset * calfactor2 / 2 + A1Channel.CalOffset * calfactor1 / 2);
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                        }
                                        break;

                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A1:
                                        if (ga == GenericAlign.Ref)
                                        {
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset - A2Channel.CalOffset * calfactor2 + A1Channel.CalOffset * calfactor1);
                                        }
                                        break;
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A2:
                                        if (ga == GenericAlign.Grounded)
                                        {
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset + A2Channel.CalOffset * calfactor2 - A1Channel.CalOffset * calfactor1);
                                        }
                                        break;

                                    // Simple build: grounded channels lose k1·A1's offset and Ref
                                    // channels k2·A2's. For example, CalOffset 5, A1 offset 2 and
                                    // k1 1.5 give 5 − 3 = 2.
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Grounded:
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_Simple:
                                        if (ga == GenericAlign.Grounded)
                                        {
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset - A1Channel.CalOffset * calfactor1);
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                        }
                                        else if (ga == GenericAlign.Ref)
                                        {
                                            eegchannel.BaselineOffset = (float)(emitter.CalOffset - A2Channel.CalOffset * calfactor2);
                                            emitter.CalibrationFactor1 = calfactor1;
                                            emitter.CalibrationFactor2 = calfactor2;
                                        }   
                                        break;

                                }
                            }
                        }
                    }
                }

                eegchannel.Flag = channel_flag;
                WinEEGFile.EEGChannels.Add(eegchannel);
            }
            // append event channel

            EEGChannel evchannel = new EEGChannel();
            // The event record comes last, matching the event slot at the end of each frame; its
            // calibration is 1.
            FixedBuffers.WriteCPPString(evchannel.Name, InputEventChannel.Name, EEGChannel.NameArrayLength, null);
            evchannel.Code = 0x51; // 'Q'
            evchannel.Calibration = 1.0f;
            evchannel.Flag = ExportImportService.GetInputChannelFlag(InputEventChannel.UID);
            WinEEGFile.EEGChannels.Add(evchannel);
        }

        /// <summary>
        /// Fills the header's format fields and chains every section offset from ChannelsInfoOffset
        /// onward. It checks the ERP and stimulus limits and returns false with a message when one
        /// is passed. The sizes it assumes are 64 bytes per channel record, 32 per probe and label,
        /// 8 per trial type, trial and stimulus, and 16 per trial stimulus.
        /// </summary>
        private bool MakeEEGHeader(int EEG9ResourceVersion)
        {
            // A 4-byte source is written as 3-byte samples through ProcessBlock24; any other size
            // as 2-byte samples through ProcessBlock16.
            int BytesPerSample = (MainInputDataSource.BytesPerSample == 4 ? 3 : 2);

            WinEEGFile.Header.SamplingFrequency = (short)session.Input.GetDataRelatedDataSource().SamplingFrequency;
            WinEEGFile.Header.TicksCount = (int)TicksCount;
            WinEEGFile.Header.BytesPerSample = (short)BytesPerSample;
            WinEEGFile.Header.BitsPerSample = (short)(BytesPerSample * 8);
            // Bit 8 (value 256) is set on top of the mapped resource version.
            WinEEGFile.Header.ResourceVersion = (short)((int)ExportImportService.GetEEGResourceVersion(EEG9ResourceVersion) | 256);
            WinEEGFile.Header.IsDCDevice = (short)(Transformer.IsDCDevice(EEG9ResourceVersion) ? 1 : 0);

            WinEEGFile.Header.FragmentsCount = (short)WinEEGFile.EEGProbes.Count;
            WinEEGFile.Header.FragmentsDataOffset = WinEEGFile.Header.ChannelsInfoOffset + RawChannelCount * 64;
            // Labels, ranges and artifacts share one 32-byte table, written in that order. For
            // example, 3 labels, 2 ranges and 1 artifact give LabelsCount 6 and 192 bytes.
            WinEEGFile.Header.LabelsCount = (short)(WinEEGFile.EEGLabels.Count + WinEEGFile.EEGRanges.Count + WinEEGFile.EEGArtifacts.Count);
            // Worked example: ChannelsInfoOffset X with 20 raw channels puts fragments at X +
            // 1280; 3 probes put labels at X + 1376.
            WinEEGFile.Header.LabelsInfoOffset = WinEEGFile.Header.FragmentsDataOffset + WinEEGFile.EEGProbes.Count * 32;

            if (ERPTrials != null)
            {
                if (ExportImportService.Check(() => ERPTrials.Length > 16384, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                {
                    ErrorMessage = "Too Many Trials";
                    return false;
                }
                if (ExportImportService.Check(() => ERPTest.Trials.Count > 128, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                {
                    ErrorMessage = "Too Many Trial Types";
                    return false;
                }
                WinEEGFile.Header.TrialsCount = (short)ERPTrials.Length;
                WinEEGFile.Header.TrialTypesCount = (short)ERPTest.Trials.Count;
                // Trial types follow the label table, and trials follow the trial types.
                WinEEGFile.Header.TrialTypesOffset = WinEEGFile.Header.LabelsInfoOffset + WinEEGFile.Header.LabelsCount * 32;
                WinEEGFile.Header.TrialsOffset = WinEEGFile.Header.TrialTypesOffset + WinEEGFile.Header.TrialTypesCount * 8;
                // AddERPTest stored each StimulusOffset relative to the start of the
                // trial-stimulus table. Adding the table's absolute position, right after the
                // trials, makes it a file offset.
                for (int i = 0; i < WinEEGFile.EEGTrialTypes.Count; i++)
                {
                    var tt = WinEEGFile.EEGTrialTypes[i];
                    tt.StimulusOffset += WinEEGFile.Header.TrialsOffset + WinEEGFile.Header.TrialsCount * 8;
                    WinEEGFile.EEGTrialTypes[i] = tt;
                }

                if (ExportImportService.Check(() => WinEEGFile.EEGStims.Count > 16384, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                {
                    ErrorMessage = "Too Many Stimuli";
                    return false;
                }
                WinEEGFile.Header.StimulatorsCount = (short)WinEEGFile.EEGStims.Count;
                // Stimulators follow the trial-stimulus table, 16 bytes per entry.
                WinEEGFile.Header.StimulatorsOffset = WinEEGFile.Header.TrialsOffset + WinEEGFile.Header.TrialsCount * 8 + WinEEGFile.EEGTrialStims.Count * 16;

            }
            else
            {
                if (ExportImportService.Check(() => WinEEGFile.EEGStims.Count > 16384, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                {
                    ErrorMessage = "Too Many Stimuli";
                    return false;
                }
                WinEEGFile.Header.StimulatorsCount = (short)WinEEGFile.EEGStims.Count;
                // Without ERP data, stimulators follow the label table directly.
                WinEEGFile.Header.StimulatorsOffset = WinEEGFile.Header.LabelsInfoOffset + WinEEGFile.Header.LabelsCount * 32;
            }

            int nextOffset = WinEEGFile.Header.StimulatorsOffset + WinEEGFile.Header.StimulatorsCount * 8;

            // Outside compatibility mode the extension block sits between the stimulators and the
            // data, and DataOffset moves past it.
            if (CompabilityModeEnabled == false)
            {
                WinEEGFile.Header.HeaderExtensionOffset = WinEEGFile.Header.StimulatorsOffset + WinEEGFile.Header.StimulatorsCount * 8;
                WinEEGFile.Header.HeaderExtensionLength = (ushort)Marshal.SizeOf(typeof(EEGHeaderExtentions));
                nextOffset = WinEEGFile.Header.HeaderExtensionOffset + WinEEGFile.Header.HeaderExtensionLength;
            }

            WinEEGFile.Header.DataOffset = nextOffset;

            return true;
        }

        /// <summary>
        /// Fills the examination block's fixed byte buffers from the patient information and the
        /// export start time. Each field is bounded by its own array length constant.
        /// </summary>
        unsafe private void MakeEEGExamination()
        {
            // The flag HidePrivateDataEnabled is passed to the patient information query.
            PatientInformation patinfo = Document.GetPatientInformation(false, HidePrivateDataEnabled);
            fixed (byte* ptr = WinEEGFile.Examination.Name)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoIDEx.PatientExaminationCardCode), EEGExamination.NameArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.Date)
            {
                // Date and time come from the export's first tick, not from the recording start.
                FixedBuffers.WriteCPPString(ptr, EEGFileStartDateTime.ToString("dd.MM.yyyy"), EEGExamination.DateArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.Time)
            {
                FixedBuffers.WriteCPPString(ptr, EEGFileStartDateTime.ToString("HH:mm:ss"), EEGExamination.TimeArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientName)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.PatientName), EEGExamination.PatientNameArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientBirthDate)
            {
                // Birth date and gender use literal lengths of 10 and 2.
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.PatientBirthDate), 10, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientGender)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.PatientGender), 2, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientAddress)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.PatientAddress), EEGExamination.PatientAddressArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientCode)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.PatientCode), EEGExamination.PatientCodeArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientDiagnose)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.Diagnosis), EEGExamination.PatientDiagnoseArrayLength, null);
            }
            fixed (byte* ptr = WinEEGFile.Examination.PatientPreliminaryDiagnose)
            {
                FixedBuffers.WriteCPPString(ptr, patinfo.GetValue(PatInfoID.Code2), EEGExamination.PatientPreliminaryDiagnoseArrayLength, null);
            }
        }

        /// <summary>
        /// Writes the view montage (speed, lead electrodes, gains, filters, colors, referent,
        /// average masks) into the view and extension structures. Along the way it records each
        /// active electrode's inversion for MakeEEGInputMontage.
        /// </summary>
        private void MakeEEGViewMontage(Resource_MultiChannel DataResource, int EEG9ResourceVersion)
        {
            ViewSelector view = new ViewSelector(WinEEGFile.ViewComposite, WinEEGFile.HeaderExtentions);

            view.ExtendedMode = !CompabilityModeEnabled;
            // The speed code is 7 minus the session speed index, clamped to 0..7. For example,
            // index 2 gives 5 and index 9 gives 0.
            view.SetSpeedCode((short)Math.Min(Math.Max(7 - session.Parameters.SpeedIndex, 0), 7));
            view.SetChannelCount((short)Leads.Count);
            view.SetRefMode(0);

            // Ref mode 1 marks a montage without referent; every other target writes 0.
            if (TargetReferentMode == ReferentOperationMode.NotUsed)
                view.SetRefMode(1);

            InvertedEmitters = new Dictionary<UID, bool>();
            for (int LeadIndex = 0; LeadIndex < EEGLeadsCount; LeadIndex++)
            {
                ViewCompositeChannel lead = Leads[LeadIndex];
                UID ActiveUID = lead.UID;
                UID ReferentUID = lead.REF_UID;
                LeadGroup lg = session.ActiveView.GroupManager.GetGroup(lead.GroupID, true);

                // An AA lead is written as A2 against A1, and its inversion is recorded under A2.
                if (ActiveUID == UID.AA)
                {
                    ActiveUID = UID.A2;
                    ReferentUID = UID.A1;
                }

                view.SetActiveElectrode(LeadIndex, ExportImportService.GetEEGRUID(ActiveUID, EEG9ResourceVersion, TargetReferentMode));
                view.SetReferentElectrode(LeadIndex, ExportImportService.GetEEGRUID(ReferentUID, EEG9ResourceVersion, TargetReferentMode));
                // The gain code is 35 minus the group gain, clamped to 0..35. For example, gain 10
                // gives 25, and gain −5 gives 35.
                view.SetGain(LeadIndex, (byte)Math.Max(Math.Min(35 - ((int)lg.Gain), 35), 0));
                // The low-pass slot takes the group's high cut and the high-pass slot its low cut.
                view.SetLowPass(LeadIndex, (byte)ExportImportService.GetEEGLowPassFilterViewIndex(lg.HighCut.Freq));
                view.SetHighPass(LeadIndex, (byte)ExportImportService.GetEEGHighPassFilterViewIndex(lg.LowCut.Freq));
                view.SetNotch(LeadIndex, (byte)ExportImportService.GetRejectorFilterEEGIndex(lg.Notch));
                view.SetDisplayed(LeadIndex, (byte)lead.Display);
                view.SetColorIndex(LeadIndex, ExportImportService.ColorToIndex(lead.Color));

                // When several leads share an active electrode, only the first lead's inversion is
                // recorded.
                if (!InvertedEmitters.ContainsKey(ActiveUID))
                    InvertedEmitters.Add(ActiveUID, lg.Inverted);
            }
            // Target modes with no input referent equivalent write 0.
            InputReferent? inputRef = ExportImportService.ConvertReferent(TargetReferentMode);
            if (inputRef.HasValue)
                view.SetInputReferent((short)inputRef);
            else
                view.SetInputReferent(0);

            // A null affected list means every UID in the range is considered.
            var inputAffectedUIDList = Session.GetAffectedUIDList(session.Input, (ViewComposite)session.ActiveView, false, true, false);
            const int MatrixCount = 3;
            if (session.matrix != null)
            {
                List<UID> listofChannelUIDs = new List<UID>();
                // UIDs from Fp1 through EEG_36 are deployed into all three matrices, which the
                // session must provide.
                for (UID u = UID.Fp1; u <= UID.EEG_36; u++)
                    listofChannelUIDs.Add(u);

                for (int i = 0; i < MatrixCount; i++)
                    session.matrix[i].DeployMatrixArray(listofChannelUIDs);

                foreach (var uid in listofChannelUIDs)
                {
                    if (inputAffectedUIDList == null ||
                        inputAffectedUIDList.Contains(uid))
                    {
                        int midx = session.matrix[0].GetIndex(uid);
                        int lidx = session.matrix[1].GetIndex(uid);
                        int ridx = session.matrix[2].GetIndex(uid);

                        // Only UIDs with an average index below 32 have a bit in the masks. A
                        // non-zero weight in row 0 of the main, left or right matrix sets the
                        // matching bit.
                        int avgidx = ExportImportService.GetAverageIndex(uid);
                        if (avgidx != -1 && avgidx < 32)
                        {
                            if (midx >= 0)
                            {
                                int weight = session.matrix[0].GetWeight(0, midx);
                                view.SetAverage(avgidx, (weight != 0));
                            }
                            if (lidx >= 0)
                            {
                                int weight = session.matrix[1].GetWeight(0, lidx);
                                view.SetLeftAverage(avgidx, (weight != 0));
                            }
                            if (ridx >= 0)
                            {
                                int weight = session.matrix[2].GetWeight(0, ridx);
                                view.SetRightAverage(avgidx, (weight != 0));
                            }
                        }
                    }
                }
            }
            // The selector's results replace both structures, so CreateHeader writes what was set
            // here.
            WinEEGFile.ViewComposite = view.GetViewComposite();
            WinEEGFile.HeaderExtentions = view.GetViewCompositeEx();
        }

        /// <summary>
        /// Scans one window of the event channel. Each tick whose sample has bit 0 or bit 8 set
        /// adds a code-1 stimulus timed in milliseconds from ExamStartTick. It returns false once
        /// more than 16384 stimuli exist.
        /// </summary>
        private bool AddPhotoStims(InputCompositeChannel eventch, long StartTick, long EndTick, long ExamStartTick)
        {
            // View data is expanded for the window before anything else, even when there is no
            // event channel.
            ExpandCollapsedData(StartTick, (int)(EndTick - StartTick));
            if (eventch == null)
                return true;

            int eventch_dataindex = eventch.DataIndex;

            // Only Int16 and Int32 sources are scanned; other data types add no stimuli.
            switch (MainInputDataSource.DataType)
            {
                case MatrixDataType.Int16:
                    {
                        CyclicDataMatrix<Int16> matrix = (CyclicDataMatrix<Int16>)MainInputDataSource.AccessMatrix();
                        for (long Nn = StartTick; Nn < EndTick; Nn++)
                        {
                            // The cyclic matrix holds one column of Rows values per tick, so a
                            // tick's sample sits at (tick mod Cols)·Rows plus the channel's row.
                            if ((matrix.data[Nn % matrix.Cols * matrix.Rows + eventch_dataindex] & 0x101) > 0)
                            {
                                EEGStim stim = new EEGStim();
                                stim.StartTime = (int)(session.Parameters.TicksToSeconds(Nn - ExamStartTick) * 1000);
                                stim.Code = 1;
                                WinEEGFile.EEGStims.Add(stim);
                                if (ExportImportService.Check(() => WinEEGFile.EEGStims.Count > 16384, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                                {
                                    ErrorMessage = "Too Many Stimuli";
                                    return false;
                                }
                            }
                        }
                    }
                    break;

                case MatrixDataType.Int32:
                    {
                        CyclicDataMatrix<Int32> matrix = (CyclicDataMatrix<Int32>)MainInputDataSource.AccessMatrix();
                        for (long Nn = StartTick; Nn < EndTick; Nn++)
                        {
                            if ((matrix.data[Nn % matrix.Cols * matrix.Rows + eventch_dataindex] & 0x101) > 0)
                            {
                                EEGStim stim = new EEGStim();
                                stim.StartTime = (int)(session.Parameters.TicksToSeconds(Nn - ExamStartTick) * 1000);
                                stim.Code = 1;
                                WinEEGFile.EEGStims.Add(stim);
                                if (ExportImportService.Check(() => WinEEGFile.EEGStims.Count > 16384, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
                                {
                                    ErrorMessage = "Too Many Stimuli";
                                    return false;
                                }
                            }
                        }
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sorts the depository's occurrences into probes, labels, ranges, artifacts and at most
        /// one ERP test within the export range. It makes sure a probe starts at time 0, orders
        /// every list by start time and checks the label limit.
        /// </summary>
        unsafe private bool MakeOccurencesList(long StartTick, long EndTick, int EEG9ResourceVersion)
        {
            foreach (Occurrence occurence in session.Depository.Occurrences)
            {
                // Inactive occurrences, session and record-stop markers, occurrences with invalid
                // links and non-graphic occurrences are skipped.
                if (occurence.Status != OccurrenceStatus.Normal ||
                    occurence.GlobalType == OccurrenceType.NewSession ||
                    occurence.GlobalType == OccurrenceType.NewPatientSession ||
                    occurence.GlobalType == OccurrenceType.RecordStopped ||
                    !session.IsLinkValid(occurence as GraphicOccurrence) ||
                    !(occurence is GraphicOccurrence))
                    continue;


                GraphicOccurrence gOcc = occurence as GraphicOccurrence;

                // A sound probe counts when its offset lies in [StartTick, EndTick).
                if (gOcc.GlobalType == OccurrenceType.SoundProbe &&
                    gOcc.CollapsedOffset >= StartTick &&
                    gOcc.CollapsedOffset < EndTick)
                {
                    AddProbe(gOcc, StartTick);
                }

                // Plain labels go through AddMark, which picks label, range or artifact form; ERP
                // trial occurrences are left to AddERPTest.
                if (gOcc.ServiceMode == ServiceOccurrenceMode.Normal && gOcc.GlobalType.IsSimpleLabel() == true && !(gOcc is ERPTrialOccurrence))
                {
                    AddMark(gOcc, StartTick, EEG9ResourceVersion, EndTick);
                }

                // An artifact counts when its tail overlaps the range; both ends are inclusive.
                if (gOcc.GlobalType == OccurrenceType.EventArtifact &&
                    gOcc.Tail.CollapsedOffsetStart <= EndTick &&
                    gOcc.Tail.CollapsedOffsetStop >= StartTick)
                {
                    AddArtifact(0, gOcc, StartTick, EndTick);
                }

                // Only the first ERP test occurrence in range is used; later ones are skipped
                // because ERPTest is already set.
                if (gOcc is ERPTestOccurrence && gOcc.CollapsedOffset >= StartTick && gOcc.CollapsedOffset < EndTick && ERPTest == null)
                {
                    AddERPTest(gOcc, StartTick, EndTick);
                }
            }

            // Without a probe at time 0, one named after the export start time is inserted, so the
            // first fragment always begins the file.
            if (WinEEGFile.EEGProbes.Any(probe => probe.StartTime == 0) == false)
            {
                EEGProbe probe = new EEGProbe();
                FixedBuffers.WriteCPPString(probe.Name, EEGFileStartDateTime.ToString("HH:mm:ss"), ProbeLengthMax, null);
                probe.NameLength = ProbeLengthMax;
                WinEEGFile.EEGProbes.Insert(0, probe);
            }

            // OrderBy is stable, so entries with equal start times keep their insertion order.
            WinEEGFile.EEGProbes = WinEEGFile.EEGProbes.OrderBy(probe => probe.StartTime).ToList();
            WinEEGFile.EEGArtifacts = WinEEGFile.EEGArtifacts.OrderBy(artifact => artifact.StartTime).ToList();
            WinEEGFile.EEGLabels = WinEEGFile.EEGLabels.OrderBy(label => label.StartTime).ToList();
            WinEEGFile.EEGRanges = WinEEGFile.EEGRanges.OrderBy(range => range.StartTime).ToList();
            WinEEGFile.EEGStims = WinEEGFile.EEGStims.OrderBy(stim => stim.StartTime).ToList();

            // Only plain labels count toward the 8192 limit; ranges and artifacts do not.
            if (ExportImportService.Check(() => WinEEGFile.EEGLabels.Count > 8192, EEG9ErrorCode.M4_6_ERPLimit, ref ErrorCode) == false)
            {
                ErrorMessage = "Too Many Labels";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one fragment for a sound probe, timed in milliseconds from StartTick. Zero-length
        /// probes are skipped.
        /// </summary>
        unsafe private void AddProbe(GraphicOccurrence ProbeOccurence, long StartTick)
        {
            if (ProbeOccurence.CollapsedLength == 0)
                return;

            EEGProbe probe = new EEGProbe();

            probe.StartTime = (int)(session.Parameters.TicksToSeconds(ProbeOccurence.CollapsedOffset - StartTick) * 1000);

            // The name is the text, else the occurrence name. A name starting with '%' becomes a
            // single space, and an empty one becomes "-".
            string probe_name = ProbeOccurence.Text;
            if (string.IsNullOrEmpty(probe_name))
                probe_name = ProbeOccurence.Name;
            if (probe_name.StartsWith("%"))
                probe_name = " ";
            if (string.IsNullOrEmpty(probe_name))
                probe_name = "-";
            // The name buffer holds 25 characters, and the stored length is always exactly 25.
            probe.NameLength = ProbeLengthMax;

            // The occurrence's absolute time is appended after a space, and the whole string
            // shares the 25-character buffer.
            FixedBuffers.WriteCPPString(probe.Name, probe_name + " " + ProbeOccurence.AbsoluteDateTime.ToString("HH:mm:ss"), ProbeLengthMax, null);

            WinEEGFile.EEGProbes.Add(probe);
        }

        /// <summary>
        /// Picks a label form from the display style and writes the mark as a label, a range or an
        /// artifact, if it falls inside the export range.
        /// </summary>
        private void AddMark(GraphicOccurrence MarkOccurence, long StartTick, int EEG9ResourceVersion, long EndTick)
        {
            short labelType;
            switch (MarkOccurence.DispStyle)
            {
                case OccurrenceDisplayStyle.BlackPoint: //asbn 0x1010
                case OccurrenceDisplayStyle.PointNL: //asbX 0x1110
                    labelType = 3; // OnlyPoint
                    break;
                case OccurrenceDisplayStyle.Letters: //l2bn 0x1120
                    labelType = 2; // OnlyLine
                    break;
                default:
                    labelType = 0; // Full Label
                    break;
            }

            // A channel-linked mark whose tail spans more than 10 ticks becomes a line with a
            // range. For example, a tail from 100 to 105 (5 ticks) keeps its display-style type.
            if (MarkOccurence.LinkMode == LabelLinkMode.ChnTail &&
                MarkOccurence.Tail != null &&
                MarkOccurence.Tail.CollapsedOffsetStop - MarkOccurence.Tail.CollapsedOffsetStart > 10)
            {
                labelType = 5; // LineAndRange
            }

            switch (labelType)
            {
                case 2: // OnlyLine
                case 3: // OnlyPoint
                    // Point and line labels need their offset inside [StartTick, EndTick], both
                    // ends inclusive.
                    if (MarkOccurence.CollapsedOffset < StartTick || MarkOccurence.CollapsedOffset > EndTick)
                        return;
                    AddLabel(labelType, MarkOccurence, StartTick);
                    break;
                case 4: // OnlyRange
                case 5: // LineAndRange
                    // Ranges need their tail to overlap the export range at all; AddRange clips
                    // them.
                    if (MarkOccurence.Tail.CollapsedOffsetStart > EndTick || MarkOccurence.Tail.CollapsedOffsetStop < StartTick)
                        return;
                    AddRange(labelType, MarkOccurence, StartTick, EEG9ResourceVersion, EndTick);
                    break;

                // A full label is exported only when it is an artifact overlapping the range; any
                // other full label is dropped.
                case 0:               
                    // Artifact
                    if (MarkOccurence.GlobalType == OccurrenceType.EventArtifact &&
                        MarkOccurence.Tail.CollapsedOffsetStart <= EndTick &&
                        MarkOccurence.Tail.CollapsedOffsetStop >= StartTick)
                    {
                        AddArtifact(labelType, MarkOccurence, StartTick, EndTick);
                    }
                    break;
                case 1: // Invisible
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds a point or line label timed in milliseconds from StartTick, with a vertical
        /// position chosen by link mode and its displayed text as caption.
        /// </summary>
        unsafe private void AddLabel(short type, GraphicOccurrence LabelOccurence, long StartTick)
        {
            EEGLabel label = new EEGLabel();

            label.Type = type;
            label.StartTime = (int)(session.Parameters.TicksToSeconds(LabelOccurence.CollapsedOffset - StartTick) * 1000);

            switch (LabelOccurence.LinkMode)
            {
                case LabelLinkMode.ChnTail: //fall
                case LabelLinkMode.ChnPoint:
                    // Channel-linked labels sit at Altitude / 50 · 3, capped at 572. For example,
                    // altitude 1000 gives 60, and 20000 gives 572.
                    label.TopPosition = (short)Math.Min(572, ((LabelOccurence.Altitude / 50) * 3));
                    break;
                case LabelLinkMode.FullScreen:
                    label.TopPosition = 0;
                    break;
                case LabelLinkMode.BottomScreen:
                    label.TopPosition = 572;
                    break;
                default:
                    label.TopPosition = 300;
                    break;
            }

            FixedBuffers.WriteCPPString(label.Caption, LabelOccurence.DisplayedText, LabelLengthMax, null);
            WinEEGFile.EEGLabels.Add(label);
        }

        /// <summary>
        /// Clips the range's tail to the export range and stores its start and duration in
        /// milliseconds, plus its active and referent electrode codes. For example, a tail of
        /// 500..3000 with range 1000..2500 becomes start 0 and length 1500 ticks, which is 3000 ms
        /// at 500 ticks per second.
        /// </summary>
        private void AddRange(short type, GraphicOccurrence RangeOccurence, long StartTick, int EEG9ResourceVersion, long EndTick)
        {
            EEGRange range = new EEGRange();

            range.Type = type;
            long Start = Math.Max(RangeOccurence.Tail.CollapsedOffsetStart, StartTick);
            long Stop = Math.Min(RangeOccurence.Tail.CollapsedOffsetStop, EndTick);

            range.StartTime = (int)(session.Parameters.TicksToSeconds(Start - StartTick) * 1000);
            range.Duration = (int)(session.Parameters.TicksToSeconds(Stop - Start) * 1000);
            range.ActiveElectrode = ExportImportService.GetEEGRUID(RangeOccurence.Link_UID, EEG9ResourceVersion, TargetReferentMode);
            range.Referent = ExportImportService.GetEEGRUID(RangeOccurence.Link_RUID, EEG9ResourceVersion, TargetReferentMode);
            WinEEGFile.EEGRanges.Add(range);
        }

        /// <summary>
        /// Clips the artifact's tail to the export range like AddRange and stores start and
        /// duration in milliseconds with the given type.
        /// </summary>
        private void AddArtifact(short type, GraphicOccurrence _artifactOccurence, long _startTick, long EndTick)
        {
            long Start = Math.Max(_artifactOccurence.Tail.CollapsedOffsetStart, _startTick);
            long Stop = Math.Min(_artifactOccurence.Tail.CollapsedOffsetStop, EndTick);
            var artifact = new EEGArtifact((int)(session.Parameters.TicksToSeconds(Start - _startTick) * 1000));
            artifact.Type = type;
            artifact.Duration = (int)(session.Parameters.TicksToSeconds(Stop - Start) * 1000);
            WinEEGFile.EEGArtifacts.Add(artifact);
        }

        /// <summary>
        /// Builds the ERP tables for the test named by the occurrence. Stimulus codes are numbered
        /// across images, sounds and texts, each trial type lists its stimuli, and one code-4
        /// stimulus plus one trial record is added per trial occurrence in range.
        /// </summary>
        unsafe private void AddERPTest(GraphicOccurrence _eRPOccurence, long _startTick, long _endTick)
        {
            if (Document.ERProot.Tests.Count == 0)
                return;
            // An occurrence whose test is no longer in the document is skipped.
            ERPTest = Document.ERProot.Tests.FirstOrDefault(test => test.Name == _eRPOccurence.Name);
            if (ERPTest == null)
                return;
            // Trial occurrences must lie strictly after _startTick and before _endTick, belong to
            // this test by name and be in normal status.
            ERPTrials = session.Depository.Occurrences.OfType<ERPTrialOccurrence>()
                .Where(trial => trial.TestName == ERPTest.Name &&
                            trial.CollapsedOffset < _endTick &&
                            trial.CollapsedOffset > _startTick &&
                            trial.Status == OccurrenceStatus.Normal)
                .ToArray();
            ERPTestOCC = _eRPOccurence as ERPTestOccurrence;

            Dictionary<Trial, int> triallookup = new Dictionary<Trial, int>();
            Dictionary<Trial, short> trialstimcount = new Dictionary<Trial, short>();

            Dictionary<string, short> imagestimindex = new Dictionary<string, short>();
            Dictionary<string, short> soundstimindex = new Dictionary<string, short>();
            Dictionary<string, short> textstimindex = new Dictionary<string, short>();

            // Codes are assigned by first appearance: images 1..n, then sounds, then texts. For
            // example, 2 distinct images and 3 sounds give sounds 3..5 and the first text 6. A
            // stimulus reused across trials keeps one code.
            foreach (var trial in ERPTest.Trials)
                foreach (var stim in trial.Images)
                    if (!imagestimindex.ContainsKey(stim.ID))
                        imagestimindex[stim.ID] = (short)(imagestimindex.Count + 1);

            foreach (var trial in ERPTest.Trials)
                foreach (var stim in trial.Sounds)
                    if (!soundstimindex.ContainsKey(stim.ID))
                        soundstimindex[stim.ID] = (short)(imagestimindex.Count + soundstimindex.Count + 1);

            foreach (var trial in ERPTest.Trials)
                foreach (var stim in trial.Texts)
                    if (!textstimindex.ContainsKey(stim.ID))
                        textstimindex[stim.ID] = (short)(imagestimindex.Count + soundstimindex.Count + textstimindex.Count + 1);


            // offset counts bytes from the start of the trial-stimulus table, 16 per stimulus. For
            // example, a first trial with 2 images and 1 sound puts the second trial at 48.
            // MakeEEGHeader later makes these offsets absolute.
            int offset = 0;
            for (int j = 0; j < ERPTest.Trials.Count; j++)
            {
                var trial = ERPTest.Trials[j];

                triallookup[trial] = offset;
                // The stored stimulus count is twice the trial's number of stimuli; for example, 3
                // stimuli give 6.
                trialstimcount[trial] = (short)((trial.Images.Count + trial.Sounds.Count + trial.Texts.Count) * 2);

                foreach (var stim in trial.Images)
                {
                    var trialStim = new EEGTrialStim();
                    trialStim.StartTime = (short)stim.StartTime;
                    trialStim.Code = imagestimindex[stim.ID];
                    // ExpositionTime holds the end time, start plus exposition, narrowed to short.
                    trialStim.ExpositionTime = (short)(stim.StartTime + stim.Exposition);
                    WinEEGFile.EEGTrialStims.Add(trialStim);
                    offset += 16;
                }
                foreach (var stim in trial.Sounds)
                {
                    var trialStim = new EEGTrialStim();
                    trialStim.StartTime = (short)stim.StartTime;
                    trialStim.Code = soundstimindex[stim.ID];
                    trialStim.ExpositionTime = (short)(stim.StartTime + stim.Exposition);
                    WinEEGFile.EEGTrialStims.Add(trialStim);
                    offset += 16;
                }
                foreach (var stim in trial.Texts)
                {
                    var trialStim = new EEGTrialStim();
                    trialStim.StartTime = (short)stim.StartTime;
                    trialStim.Code = textstimindex[stim.ID];
                    trialStim.ExpositionTime = (short)(stim.StartTime + stim.Exposition);
                    WinEEGFile.EEGTrialStims.Add(trialStim);
                    offset += 16;
                }
            }

            Dictionary<string, short> trialtypeids = new Dictionary<string, short>();
            foreach (var trial in ERPTest.Trials)
            {
                // Trial type ids follow the test's trial order from 0, matching the order of the
                // trial-type records.
                trialtypeids[trial.ID] = (short)trialtypeids.Count;

                EEGTrialType trialType = new EEGTrialType();
                trialType.StimulusCount = trialstimcount[trial];
                trialType.StimulusOffset = triallookup[trial];
                trialType.Length = (short)trial.Exposition;

                WinEEGFile.EEGTrialTypes.Add(trialType);
            }

            // These stimuli are not checked here; MakeEEGHeader checks the combined stimulus
            // count.
            for (int j = 0; j < ERPTrials.Length; j++)
            {
                EEGStim trial = new EEGStim();
                trial.StartTime = (int)(session.Parameters.TicksToSeconds((ERPTrials[j].CollapsedOffset - _startTick) * 1000));
                trial.Code = 4;
                WinEEGFile.EEGStims.Add(trial);
            }

            foreach (var trialocc in ERPTrials)
            {
                // Each trial occurrence must name a trial of the test, since First throws when
                // none matches.
                var occtrial = ERPTest.Trials.First(SearchedTrial => SearchedTrial.ID == trialocc.TrialID);

                var trial = new EEGTrial();

                trial.TrialType = trialtypeids[occtrial.ID];
                trial.TrialLabel = (short)occtrial.Label;

                // Bit 15 marks an inactive trial. For example, label 3 becomes 0x8003.
                if (trialocc.Active == false)
                    trial.TrialLabel = (short)((ushort)trial.TrialLabel | 0x8000);

                WinEEGFile.EEGTrials.Add(trial);
            }
        }

        /// <summary>
        /// Each segment the base class hands over is written straight to the stream, after the
        /// header CreateHeader wrote.
        /// </summary>
        protected override bool ProcessSegment(TickInterval interval)
        {
            return WriteData(interval);
        }
        
        /// <summary>
        /// Expands the view data for the interval, then appends its frames at the sample width
        /// chosen by the same rule as the header.
        /// </summary>
        protected override bool WriteData(TickInterval interval)
        {
            int BytesPerSample = (MainInputDataSource.BytesPerSample == 4 ? 3 : 2);

            ExpandCollapsedData(interval.Start, (int)interval.Length);
            switch (BytesPerSample)
            {
                case 2:
                    ProcessBlock16(stream, (int)interval.Length, interval.Start);
                    break;
                case 3:
                    ProcessBlock24(stream, (int)interval.Length, interval.Start);
                    break;
            }
            if (Cancelled == true)
                return false;

            // Progress fires here only when AdvanceMode includes ByProcessData.
            if ((AdvanceMode & ProgressAdvanceMode.ByProcessData) > 0)
                FireProgressMeterCommand(ProgressMeterCommand.OnIterationCompleted, 0, null);

            return true;
        }

        /// <summary>
        /// The main source's samples as 4-byte integers: an integer source's own matrix, a float
        /// source's (an EDF import's microvolts) in the steps the header's calibration gives each
        /// channel (its UnitsPerSample, times its CalGain where set).
        /// </summary>
        private CyclicDataMatrix<int> GetIntegerMatrix()
        {
            object source = MainInputDataSource.AccessMatrix();
            CyclicDataMatrix<float> floats = source as CyclicDataMatrix<float>;
            if (floats == null)
                return (CyclicDataMatrix<int>)source;
            // Rows with no matching emitter keep step 1. For example, UnitsPerSample 0.1 with
            // CalGain 0 gives 0.1, so 12.34 µV becomes 123.
            float[] steps = Enumerable.Repeat(1f, floats.Rows).ToArray();
            foreach (InputCompositeChannel channel in EmitterChannels)
                if (channel.DataIndex >= 0 && channel.DataIndex < floats.Rows && channel.UnitsPerSample != 0)
                    steps[channel.DataIndex] = channel.UnitsPerSample * (channel.CalGain != 0 ? channel.CalGain : 1);
            CyclicDataMatrix<int> matrix = new CyclicDataMatrix<int>(floats.Rows, floats.Cols);
            for (long i = 0; i < floats.data.Length; i++)
                matrix.data[i] = (int)Math.Round(floats.data[i] / steps[i % floats.Rows]);
            return matrix;
        }

        /// <summary>
        /// Writes _length frames of 3-byte little-endian samples: one slot per emitter in list
        /// order, then the event slot. EEG values are rebuilt for the referent mode first, then
        /// clamped to the 24-bit range.
        /// </summary>
        private void ProcessBlock24(Stream _eEGFileStream, int _length, long _startTick)
        {
            long Index;

            // For example, 1000 ticks with 20 raw channels need 60000 bytes; unset slots stay
            // zero.
            byte[] block = new byte[(_length * RawChannelCount * 3)];
            int bi = 0;
            CyclicDataMatrix<int> matrix = GetIntegerMatrix();

            for (long ticks = _startTick; ticks < _startTick + _length; ticks++)
            {
                // The frame start uses the source's Lines count as the stride between ticks in the
                // cyclic matrix.
                long frame = (ticks % matrix.Cols) * MainInputDataSource.Lines;
                for (int c = 0; c < EmitterChannels.Count; c++)
                {
                    int dataindex = EmitterChannels[c].DataIndex;

                    // An emitter without a data row (the empty AA) leaves its 3 bytes zero.
                    if (dataindex == -1)
                    {
                        bi += 3;
                        continue;
                    }

                    Index = frame + dataindex;                    
                    int data = matrix.data[Index];

                    UID uid = EmitterChannels[c].UID;

                    if (UIDDefaultsEx.GetType(uid) == UTID.Eeg)
                    {
                        GenericAlign ga = (GenericAlign)DataResource.GetGenericAlign(uid);

                        // Inverted mode rebuilds Ref-aligned channels as AA minus the sample. It
                        // relies on the AA channel having a data row.
                        if (RefChannelsProcessingMode == ReferentChannelProcessingMode.ReferentsAsIsInverted)
                        {
                            int AA_dataIndex = AAChannel.DataIndex;
                            Index = frame + AA_dataIndex;
                            if (ga == GenericAlign.Ref)
                            {
                                data = -data + matrix.data[Index];
                            }
                        }
                        else if(RefChannelsProcessingMode.BuildAAFromA1A2Mode())
                        {
                            int A1_dataIndex = A1Channel.DataIndex;
                            int A2_dataIndex = A2Channel.DataIndex;

                            var ch = EmitterChannels[c];
                            double calfactor1 = ch.CalibrationFactor1;
                            double calfactor2 = ch.CalibrationFactor2;

                            // The synthetic AA's slot becomes A2 − k1·A1, with k1 stored on the AA
                            // when it was created.
                            if (EmitterChannels[c].UID == UID.AA)
                            {
                                data = (int)(matrix.data[frame + A2_dataIndex] - matrix.data[frame + A1_dataIndex] * calfactor1);
                            }
                            else
                            {
                                switch (RefChannelsProcessingMode)
                                {
                                    // Simple and grounded builds subtract k1·A1 from grounded
                                    // channels and k2·A2 from Ref channels; other alignments pass
                                    // unchanged.
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Grounded:
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_Simple:
                                        if (ga == GenericAlign.Grounded)
                                            data -= (int)(matrix.data[frame + A1_dataIndex] * calfactor1);
                                        else if (ga == GenericAlign.Ref)
                                            data -= (int)(matrix.data[frame + A2_dataIndex] * calfactor2);
                                        break;

                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Ref:
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_Linked:
                                        //A = Ar * k2 - Al * k1;
                                        if (ga == GenericAlign.Grounded)
                                            data += (int)((matrix.data[frame + A2_dataIndex] * calfactor2 - matrix.data[frame + A1_dataIndex] * calfactor1) / 2);
                                        else if (ga == GenericAlign.Ref)
                                            data -= (int)((matrix.data[frame + A2_dataIndex] * calfactor2 - matrix.data[frame + A1_dataIndex] * calfactor1) / 2);
                                        break;
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A1:
                                        //A = Al - Ar * k2;
                                        if (ga == GenericAlign.Ref)
                                            data -= (int)(matrix.data[frame + A2_dataIndex] * calfactor2 - matrix.data[frame + A1_dataIndex] * calfactor1);
                                        break;
                                    case ReferentChannelProcessingMode.BuildAAFromA1A2_For_A2:
                                        //A = Ar + (Ar * k2 - Al * k1);
                                        if (ga == GenericAlign.Grounded)
                                            data += (int)(matrix.data[frame + A2_dataIndex] * calfactor2 - matrix.data[frame + A1_dataIndex] * calfactor1);
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                        else if (RefChannelsProcessingMode == ReferentChannelProcessingMode.BuildAA_Empty ||RefChannelsProcessingMode == ReferentChannelProcessingMode.AA_Clear)
                        {
                            if (EmitterChannels[c].UID == UID.AA)
                            {
                                    data = 0;
                            }

                        }
                    }
                    // For example, 0x900000 clamps to 0x7FFFFF (bytes FF FF 7F), and −1 writes FF
                    // FF FF.
                    if (data > 0x7fffff) data = 0x7fffff;
                    if (data < -0x800000) data = -0x800000;
                    block[bi] = (byte)data;
                    block[bi + 1] = (byte)(data >> 8);
                    block[bi + 2] = (byte)(data >> 16);
                    bi += 3;

                }

                // Bits 1 and 2 of the event sample are taken and swapped. For example, 2 gives 2,
                // 4 gives 1, 6 gives 3, and 1 gives 0, which leaves the slot zero.
                int Event = 0;
                if (HasEventChannel)
                {
                    Index = frame + InputEventChannel.DataIndex;
                    Event = matrix.data[Index];
                }

                if (Event != 0)
                {
                    Event = (Event & 0x07) >> 1;
                    Event = ((Event & 0x2) >> 1) + ((Event & 0x01) << 1);
                    block[bi] = (byte)Event;
                    block[bi + 1] = (byte)(Event >> 8);
                    block[bi + 2] = (byte)(Event >> 16);
                }
                // The event slot is always stepped over, so the frame size holds even without an
                // event.
                bi += 3;
            }
            _eEGFileStream.Write(block, 0, block.Length);
        }

        /// <summary>
        /// Writes _length frames of 2-byte samples copied as stored, one slot per emitter, then the
        /// event slot with the same bit swap as ProcessBlock24.
        /// </summary>
        private void ProcessBlock16(Stream _sEGFileStream, int _length, long _startTick)
        {
            long Index;

            byte[] block = new byte[_length * RawChannelCount * 2];
            int bi = 0;
            // The source matrix is read as 16-bit directly; this path is taken only when the
            // source's BytesPerSample is not 4.
            CyclicDataMatrix<short> matrix = (CyclicDataMatrix<short>)MainInputDataSource.AccessMatrix();            

            for (long ticks = _startTick; ticks < _startTick + _length; ticks++)
            {
              

                for (int c = 0; c < EmitterChannels.Count; c++)
                {
                    int dataindex = EmitterChannels[c].DataIndex;
                    if (dataindex == -1)
                    {
                        bi += 2;
                        continue;
                    }
                    Index = (ticks % matrix.Cols) * MainInputDataSource.Lines + dataindex;
                    // BitConverter gives bytes in machine order, which is little-endian on the
                    // usual platforms.
                    Buffer.BlockCopy(BitConverter.GetBytes(matrix.data[Index]), 0, block, bi, 2);

                    bi += 2;
                }

                Int16 Event = 0;
                if (HasEventChannel)
                {
                    Index = (ticks % matrix.Cols) * MainInputDataSource.Lines + InputEventChannel.DataIndex;
                    Event = matrix.data[Index];
                    Event = (short)((Event & 0x07) >> 1);
                    Event = (short)(((Event & 0x2) >> 1) + ((Event & 0x01) << 1));
                }

                if (Event != 0)
                    Buffer.BlockCopy(BitConverter.GetBytes(Event), 0, block, bi, 2);

                bi += 2;
            }
            _sEGFileStream.Write(block, 0, block.Length);
        }

        /// <summary>
        /// Runs the session's view processing over [StartTick, StartTick + TicksNumber), so the
        /// samples read next are current.
        /// </summary>
        protected void ExpandCollapsedData(long StartTick, int TicksNumber)
        {
            session.ProcessAllViewData(StartTick, StartTick + TicksNumber);
        }
    }
}
