/*
 * Exports one biosignal channel of a session to a WinHRV binary file. The constructor may take a
 * channel UID from the export parameters, and PrepareEnvironment resolves the channel and its data
 * source. CreateProcessData records the exported tick range, and PreProcessData builds and writes
 * the header, examination, view, channel, fragment, mark and stimulus sections. Each segment then
 * passes through ProcessSegment and WriteData, which run view processing for the interval and
 * append its samples as 16- or 24-bit values. The fields filled by earlier steps are read by later
 * ones, so the calls depend on that order.
 */
using System;
using System.IO;

using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Converters.WinHRV;
using System.Collections.Generic;
using System.Linq;

namespace Ralvidor.Converters
{
    /// <summary>
    /// Writes the header sections once and then streams raw samples segment by segment into the
    /// data area that the header offsets reserve.
    /// </summary>
    public class ExportDataProcessorWinHRV : ExportDataProcessorBase
    {
        /// <summary>
        /// Channel resolved by DetectChannel; a null value makes PrepareEnvironment fail and
        /// CreateHeader report that there is no data to export.
        /// </summary>
        InputCompositeChannel InputBioChannel;
        /// <summary>
        /// Channel requested by the export parameters; CHANNEL_INVALID means no channel was given,
        /// so DetectChannel searches the session and stores what it finds here.
        /// </summary>
        UID TargetUID = UID.CHANNEL_INVALID ;

        /// <summary>
        /// First tick and end tick (exclusive) of the exported range, taken from the interval list
        /// in CreateProcessData; CreateHeader turns them into the sample count and the millisecond
        /// time base.
        /// </summary>
        long StartTick = 0 ;
        long EndTick = 0 ;
        /// <summary>
        /// File model that CreateHeader fills; WriteData later reads its BytesPerSample to choose
        /// the sample encoding.
        /// </summary>
        WinHRVFileDef HRVFile ;
        /// <summary>
        /// Data source of the resolved channel, set by DetectChannel; it supplies the sampling
        /// frequency, the sample width and the cyclic matrix that the samples are read from.
        /// </summary>
        DataSource BioChannelDataSource ;

        public ExportDataProcessorWinHRV ( string FileName
                                         , ObsaNor.Session session
                                         , ExportTypeParametersBase ExportParameters
                                         , GARLARADocument Document
                                         ) : base ( FileName
                                                  , session
                                                  , ExportParameters
                                                  , Document
                                                  )
        {
            // Only WinHRV-specific parameters carry a channel UID; any other parameter type leaves
            // TargetUID invalid, which starts the automatic search.
            ExportTypeParametersWinHRV exportTypeParams = ExportParameters as ExportTypeParametersWinHRV;
            if (exportTypeParams != null)
            {
                TargetUID = exportTypeParams.GetUID();
            }
        }
        public override bool PrepareEnvironment ()
        {
            // The channel is resolved before base preparation runs, so an export with no usable
            // channel stops here and never reaches the base class.
            InputBioChannel = DetectChannel();
            if (InputBioChannel == null)
            {
                return false;
            }
            return base.PrepareEnvironment();
        }
        /// <summary>
        /// Picks the channel in a fixed order of preference: the explicit TargetUID, then the only
        /// registered biography channel among the inputs, then the only biography channel in the
        /// active view, then the view channel at the active lead position if it is a biography
        /// channel. Whatever is chosen must still be an input channel with Registered == 1. The
        /// method sets BioChannelDataSource as a side effect and returns null when nothing
        /// qualifies.
        /// </summary>
        InputCompositeChannel DetectChannel ()
        {
            int MatchingCount_Events = 0;
            int MatchingCount_BioChannels = 0;

            // The search runs only when no UID came from the parameters, so an explicit UID is
            // never replaced, even when it later fails validation.
            if (TargetUID == UID.CHANNEL_INVALID)
            {
                UID search_events = UID.CHANNEL_INVALID;
                foreach (InputCompositeChannel channel in session.Input.Channels)
                {
                    if (channel.Registered == 1 && UIDDefaultsEx.GetType(channel.UID) == UTID.BIOGRAPHY)
                    {
                        search_events = channel.UID;
                        MatchingCount_BioChannels += 1;
                    }
                }
                // With two or more candidates the choice is ambiguous and TargetUID stays invalid;
                // with zero, search_events is still CHANNEL_INVALID, so assigning it changes
                // nothing.
                if (MatchingCount_BioChannels > 1)
                {
                    search_events = UID.CHANNEL_INVALID;
                }
                else
                {
                    TargetUID = search_events;
                }
                // The active view is searched only when the input search produced no single match,
                // and it counts view channels without checking registration.
                if (TargetUID == UID.CHANNEL_INVALID)
                {
                    UID search_viewChannels = UID.CHANNEL_INVALID;
                    foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
                    {
                        if (UIDDefaultsEx.GetType(channel.UID) == UTID.BIOGRAPHY)
                        {
                            search_viewChannels = channel.UID;
                            MatchingCount_Events += 1;
                        }                    
                    }
                    if (MatchingCount_Events > 1)
                    {
                        search_viewChannels = UID.CHANNEL_INVALID;
                    }
                    else
                    {
                        TargetUID = search_viewChannels;
                    }
                    if (TargetUID == UID.CHANNEL_INVALID)
                    {
                        // Last fallback uses the lead position index; -1 means there is no active
                        // lead, so this step is skipped.
                        int LeadIndex = session.Parameters.ActiveLeadPositionIndex;
                        if (LeadIndex != -1)
                        {
                            ViewCompositeChannel channelByPosition = session.ActiveView.GetChannelByPosition(LeadIndex);
                            if ((channelByPosition != null) && (UIDDefaultsEx.GetType(channelByPosition.UID) == UTID.BIOGRAPHY))
                            {
                                TargetUID = channelByPosition.UID;                           
                            }
                        }
                    }
                }
            }
            // Complex UIDs are accepted even when their type is not BIOGRAPHY; this matters only
            // for UIDs supplied explicitly, because the searches accept biography types alone.
            if (TargetUID != UID.CHANNEL_INVALID && (UIDDefaultsEx.GetType(TargetUID) == UTID.BIOGRAPHY || TargetUID.IsComplex()))
            {
                InputCompositeChannel BioChannel = session.Input.GetChannel(TargetUID);
                if (BioChannel != null && BioChannel.Registered == 1)
                {
                    BioChannelDataSource = session.Input.GetDataSource(BioChannel.DataSourceID);
                    return BioChannel;
                }
            }
            // An error code is set only when both searches found several candidates; a UID that
            // fails validation, or zero matches, returns null without a code here.
            if (TargetUID == UID.CHANNEL_INVALID && MatchingCount_BioChannels > 1 && MatchingCount_Events > 1)
            {
                ErrorCode = EEG9ErrorCode.PROC_NO_SUCH_CHANNELS;
            }
            return null;
        }
        /// <summary>
        /// The header is built during preprocessing, so it relies on StartTick and EndTick having
        /// been set by CreateProcessData.
        /// </summary>
        public override bool PreProcessData (bool StandardMode)
        {
            return CreateHeader();
        }
        public override bool CreateProcessData(List<TickInterval> _intervalList)
        {
            // Uses the first interval's Start and the last interval's Stop as the whole range,
            // which assumes the list is ordered; an empty list makes First() throw
            // InvalidOperationException.
            StartTick = _intervalList.First().Start;
            EndTick = _intervalList.Last().Stop;
            bool result = base.CreateProcessData(_intervalList);
            // These are assigned after the base call, so they are the values in effect: one
            // sub-processing per segment, and progress advances when each one completes.
            SubProcessingsCount = SegmentCount;
            AdvanceMode = ProgressAdvanceMode.ADVANCE_IF_SUBPROCESSING_COMPLETED;
            SubProcessingsIterationsCount = 1;

            return result;
        }
        public override void DestroyProcessData ()
        {
            // The session's data shell is reallocated before base teardown.
            session.ReallocateDataShell();
            base.DestroyProcessData ();
        }

        /// <summary>
        /// Builds the whole file model from the channel, the session occurrences and the patient
        /// data, and writes every section except the samples. It then moves the stream position
        /// back to the end of the four leading structs, where WriteData appends the samples. It
        /// returns false with an ErrorCode when there is no channel or too many samples.
        /// </summary>
        protected unsafe bool CreateHeader()
        {
            long SamplesNumber = EndTick - StartTick;

            if (InputBioChannel == null)
            {
                ErrorCode = EEG9ErrorCode.PROC_NO_DATA_TO_EXPORT;
                return false;
            }
            // TicksNumber in the header is an int, so ranges longer than Int32.MaxValue ticks are
            // rejected instead of being truncated by the cast.
            if (SamplesNumber > Int32.MaxValue)
            {
                ErrorCode = EEG9ErrorCode.WINHRV_MANY_SAMPLES_TO_EXPORT;
                return false;
            }
            // Stays 0 when no hardware information exists; the value feeds the resource version,
            // the DC flag and the high-pass filter index.
            int hardwareInformationVersion = 0;
            HardwareInformation hardinfo = session.GetMainRecentHardwareInformation();
            if (hardinfo != null)
            {
                hardwareInformationVersion = hardinfo.Resource_Version;
            }
            PatientInformation patientInformation = Document.GetPatientInformation(false, HidePrivateDataEnabled);

            string ChannelName = InputBioChannel.Name;
            // A view channel that matches the input channel overrides the name and provides the
            // lead group whose gain and filters fill the view section; without one, the defaults
            // below apply.
            ViewCompositeChannel viewChannel = session.ActiveView.GetChannel(InputBioChannel.UID, InputBioChannel.DataSourceID);
            LeadGroup lg = null;
            if (viewChannel != null)
            {
                lg = session.ActiveView.GroupManager.GetGroup(viewChannel.GroupID, true);
                ChannelName = viewChannel.Name;
            }
            // The sampling frequency is cast to short for the file format.
            HRVFile = new WinHRVFileDef((short)BioChannelDataSource.SamplingFrequency, ChannelName);

            // Converts an occurrence position into milliseconds from StartTick; for example, an
            // event 2.5 s after the range start gets 2500.
            Func<GraphicOccurrence , int> ReferenceFunc = occ => 
            {
                // CollapsedOffset - полные тики от начала данных файла, для совпадения с началом HRV, надо вычесть 
                return (int)(1000* session.Parameters.TicksToSeconds(occ.CollapsedOffset - StartTick ));
            };
            // Vertical position of a mark: 0 for path-linked labels, 578 for smooth-curve labels,
            // otherwise Altitude scaled by 578/10000 and rounded; for example, Altitude 5000 gives
            // 578 / 2 = 289.
            Func<GraphicOccurrence , short> AltitudeFunc = occ => {
                if (occ.LinkMode == LabelLinkMode.LINKED_TO_PATH)
                    return 0;
                if (occ.LinkMode == LabelLinkMode.LINKED_TO_SMOOTH_CURVE)
                    return 578;
                return (short)((occ.Altitude == 0) ? 0 : Math.Round(578.0 / (10000.0 / occ.Altitude)));
            };

            // Only available graphic occurrences whose CollapsedOffset falls in [StartTick,
            // EndTick) are exported, so times from ReferenceFunc are never negative.
            IEnumerable<GraphicOccurrence> events =
                session.Depository.Occurrences
                .OfType<GraphicOccurrence>()
                .Where(occ => occ.Status == OccurrenceStatus.AVAILABLE
                && occ.CollapsedOffset >= StartTick && occ.CollapsedOffset < EndTick);
            int nFragmentsCount = 0;
            foreach (GraphicOccurrence occ in events)
            {

                // Only markers and instant linked events become marks, and only instant hand
                // events become fragments; every other type is skipped.
                switch (occ.GlobalType)
                {
                    case GlobalOccurrenceType.NONE: 
                    case GlobalOccurrenceType.PATIENT_EVENT: 
                    case GlobalOccurrenceType.AMPLIFIER_CONTROL_SIGNAL:  
                        continue;
                    case GlobalOccurrenceType.INSTANT_AUTO_EVENT:  
                        continue ;
                    case GlobalOccurrenceType.TREND_EVENTS_AUTOCORRECTION: 
                        continue ;
                    case GlobalOccurrenceType.INSTANT_CHILDSYNC_EVENT: 
                        continue ;
                    case GlobalOccurrenceType.INTERVAL_AUTO_EVENT:  
                        continue ;
                    case GlobalOccurrenceType.SYSTEM_ERROR:  
                        continue ;
                    case GlobalOccurrenceType.SYSTEM_WARNING:  
                        continue ;
                    case GlobalOccurrenceType.USER_EVENT_INFO: 
                        continue ;
                    case GlobalOccurrenceType.USER_EVENT_WARNING:  
                        continue ;
                    case GlobalOccurrenceType.USER_ERROR_CONTROL:  
                        continue ;
                    case GlobalOccurrenceType.MARKER:
                    case GlobalOccurrenceType.INSTANT_LINKED_EVENT:
                        // A mark defaults to a user-defined vertical of height 16 and duration 72.
                        // A single-series marker style turns it into a point, and an interval
                        // style with a tail turns it into an interval with its own duration and
                        // fixed geometry.
                        HRVMark mark = new HRVMark();
                        mark.StartTime = ReferenceFunc(occ);
                        mark.Type = (short)HRVMarkType.UserDefinedVertical ;
                        mark.Top = AltitudeFunc(occ);
                        mark.Height = 16;
                        mark.Duration = 72; // по умолчанию
                        if (occ.DispStyle == LabelDisplayStyle.DISPLAY_SINGLE_SERIES_MARKER)
                            mark.Type = (short)HRVMarkType.UserDefinedPoint;
                        if (occ.DispStyle == LabelDisplayStyle.DISPLAY_SINGLE_SERIES_INTERVAL_MARKER && occ.Tail != null )
                        {
                            // Interval length is measured on expanded offsets, whereas the start
                            // time uses the collapsed offset.
                            mark.Duration = (int)(1000 * session.Parameters.TicksToSeconds(occ.Tail.ExpandedOffsetStop - occ.Tail.ExpandedOffsetStart)); // длительность маркера в мсек
                            mark.Type = (short)HRVMarkType.Interval;
                            mark.Top = 8;
                            mark.Height = 32;
                        }
                        // Label text goes into the fixed Info buffer with a size of 18.
                        FixedBuffers.WriteCPPString(mark.Info, occ.Text, 18);

                        HRVFile.HRVMarks.Add(mark);
                        continue ;
                    case GlobalOccurrenceType.INSTANT_HAND_EVENT:
                        // Fragments are taken while the counter is at most 300, so up to 301
                        // fragments are written.
                        if (nFragmentsCount <= 300)
                        {
                            HRVFrag frag = new HRVFrag();
                            frag.StartTime = ReferenceFunc(occ);
                            frag.NameLength = 26;
                            // The fragment name is the occurrence name followed by its absolute
                            // time of day, written into a 26-byte buffer.
                            FixedBuffers.WriteCPPString(frag.Name,
                                occ.Name + " " + occ.AbsoluteDateTime.ToString("HH:mm:ss")
                                , 26);
                            HRVFile.HRVFrags.Add(frag);
                            nFragmentsCount++;
                        }
                        continue;
                    default:
                        continue;
                }
            }
            // Sources stored with 4 bytes per sample are exported as 24-bit samples (3 bytes, 24
            // bits); every other source is exported as 16-bit (2 bytes, 16 bits). WriteData
            // switches on this value.
            HRVFile.Header.BytesPerSample = (short)((BioChannelDataSource.BytesPerSample == 4) ? 3 : 2);
            HRVFile.Header.BitsPerSample = (short)(HRVFile.Header.BytesPerSample * 8);
            HRVFile.Header.TicksNumber = (int)SamplesNumber;
            HRVFile.Header.ResourceVersion = (short)WinHRVFileDef.GetHRVResourceVersion(hardwareInformationVersion);
            // Sets the DC flag to 1 for three specific hardware resource versions and to 0 for all
            // others.
            HRVFile.Header.IsDCDevice = (short)(((hardwareInformationVersion == 38) || (hardwareInformationVersion == 40) || 
                (hardwareInformationVersion == 12)) ? 1 : 0) ;
            HRVFile.Header.FragmentsCount = (short)HRVFile.HRVFrags.Count;
            // Section layout: samples, then fragments at 32 bytes each, then stimuli at 8 bytes
            // each, then marks. For example, with 3-byte samples, 1000 ticks, 5 fragments and 2
            // stimuli, fragments start at DataOffset+3000, stimuli at +3160 and marks at +3176.
            HRVFile.Header.FragmentsOffset = HRVFile.Header.DataOffset + HRVFile.Header.BytesPerSample*HRVFile.Header.TicksNumber;
            HRVFile.Header.StimOffset = HRVFile.Header.FragmentsOffset + HRVFile.Header.FragmentsCount*32;
            HRVFile.Header.StimNmb = (short)HRVFile.HRVStims.Count;
            HRVFile.Header.MarksNumber = (short)HRVFile.HRVMarks.Count;
            HRVFile.Header.MarkOffset = HRVFile.Header.StimOffset+HRVFile.Header.StimNmb*8; 
            // Each Examination field is a fixed byte buffer, pinned so that WriteCPPString can
            // write into it; the last argument is the buffer size.
            fixed (byte* writeOffset = HRVFile.Examination.Name)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoIDEx.SURNAME_NAME_FATHERSNAME), 52);
            fixed (byte* writeOffset = HRVFile.Examination.Date)
                FixedBuffers.WriteCPPString(writeOffset, session.Info.GetStartDateTime().ToString("dd.MM.yyyy"), 12);
            fixed (byte* writeOffset = HRVFile.Examination.Time)
                FixedBuffers.WriteCPPString(writeOffset, session.Info.GetStartDateTime().ToString("HH:mm:ss"), 10);
            fixed (byte* writeOffset = HRVFile.Examination.PatientName)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.NAME), 50);
            fixed (byte* writeOffset = HRVFile.Examination.PatientBirthDate)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.BIRTH_DATE), 10);
            fixed (byte* writeOffset = HRVFile.Examination.PatientGender)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.GENDER), 2);
            fixed (byte* writeOffset = HRVFile.Examination.PatientAddress)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.ADDRESS), 52);
            fixed (byte* writeOffset = HRVFile.Examination.PatientCode)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.AN_NUMBER), 32);
            fixed (byte* writeOffset = HRVFile.Examination.PatientDiagnose)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.FINAL_DIAGNOSIS), 52);
            fixed (byte* writeOffset = HRVFile.Examination.PatientPreliminaryDiagnose)
                FixedBuffers.WriteCPPString(writeOffset, patientInformation.GetValue(PatInfoID.PRELIM_DIAGNOSIS), 22);

            // Defaults used when no lead group exists: gain index 12, filter and rejector indexes
            // 0.
            int HRVGain = 12, HRVHighPass = 0, HRVLowPass = 0;
            short HRVRejector = 0;
            if (lg != null)
            {
                // Gain index is 23 minus the lead gain, clamped to 0..12; for example, gain 15
                // gives 8, gain 5 gives 18 and is clamped to 12, and gain 30 gives -7 and is
                // clamped to 0.
                HRVGain = Math.Min(Math.Max(23 - (int)lg.Gain, 0), 12);
                HRVHighPass = WinHRVFileDef.GetHighPassFilterHRVIndex(hardwareInformationVersion, lg.LowCut.Freq);
                HRVLowPass = WinHRVFileDef.GetLowPassFilterHRVIndex(lg.HighCut.Freq);
                HRVRejector = WinHRVFileDef.GetRejectorFilterHRVIndex(lg.Notch);
            }
            // Speed code is 6 minus the session speed index, clamped to 0..6; for example, index 2
            // gives 4.
            HRVFile.ViewComposite.SpeedCode = (short)Math.Min(Math.Max(6 - session.Parameters.SpeedIndex, 0), 6);
            // The same index is written into each fixed view buffer through WriteCPPChar with size
            // 32.
            fixed (byte* WriteOffset = HRVFile.ViewComposite.Gain)
                FixedBuffers.WriteCPPChar(WriteOffset, HRVGain, 32);
            fixed (byte* WriteOffset = HRVFile.ViewComposite.HighPassFilter)
                FixedBuffers.WriteCPPChar(WriteOffset, HRVHighPass, 32);
            fixed (byte* WriteOffset = HRVFile.ViewComposite.LowPassFilter)
                FixedBuffers.WriteCPPChar(WriteOffset, HRVLowPass, 32);
            fixed (byte* WriteOffset = HRVFile.ViewComposite.Rejector)
                FixedBuffers.WriteCPPChar(WriteOffset, HRVRejector, 32);

            float calibration;
            // A CalGain of 0 is treated as 1; for example, UnitsPerSample 0.5 with CalGain 2 gives
            // 0.5 * 2 / 1000 = 0.001.
            if (InputBioChannel.CalGain != 0)
            {
                calibration = InputBioChannel.UnitsPerSample * InputBioChannel.CalGain / 1000f;
            }
            else
            {
                calibration = InputBioChannel.UnitsPerSample / 1000f;
            }

            HRVFile.BioChannel.Gain = 0;
            HRVFile.BioChannel.HighPass = (short)InputBioChannel.HighPass;
            HRVFile.BioChannel.LowPass = (short)InputBioChannel.LowPass;
            HRVFile.BioChannel.Rejector = (short)InputBioChannel.Notch;
            HRVFile.BioChannel.Calibration = calibration;
            HRVFile.BioChannel.BaselineOffset = InputBioChannel.CalOffset;
            // The four leading structs are written one after another from the current stream
            // position, in the order the file expects.
            BinarySerializer.WriteStruct(stream, HRVFile.Header);
            BinarySerializer.WriteStruct(stream, HRVFile.Examination);
            BinarySerializer.WriteStruct(stream, HRVFile.ViewComposite);
            BinarySerializer.WriteStruct(stream, HRVFile.BioChannel);
            // The current position is saved so that the table writes below can jump ahead to their
            // offsets and the samples still start right after the header structs.
            long nCurrentPosition = stream.Position;
            stream.Position = HRVFile.Header.FragmentsOffset;
            foreach (HRVFrag frag in HRVFile.HRVFrags)
            {
                BinarySerializer.WriteStruct(stream, frag);
            }
            // Marks are written before stimuli here, but each table is placed by its own offset,
            // so the write order does not affect the layout.
            stream.Position = HRVFile.Header.MarkOffset;
            foreach (HRVMark mark in HRVFile.HRVMarks)
            {
                BinarySerializer.WriteStruct(stream, mark);
            }
            stream.Position = HRVFile.Header.StimOffset;
            foreach (HRVStim stim in HRVFile.HRVStims)
            {
                BinarySerializer.WriteStruct(stream, stim);
            }
            // Restoring the position makes the WriteData calls that follow fill the data area,
            // which ends at FragmentsOffset.
            stream.Position = nCurrentPosition;
            return true;
        }
        protected override bool ProcessSegment(TickInterval interval)
        {
            return WriteData(interval);
        }
        /// <summary>
        /// Each interval is processed first and then appended at the current stream position, so
        /// segments must arrive in tick order to match the header's time base.
        /// </summary>
        protected override bool WriteData ( TickInterval _interval)
        {
            int BytesPerSample = HRVFile.Header.BytesPerSample;

            ExpandCollapsedData(_interval.Start, (int)_interval.Length );

            // BytesPerSample is only ever 2 or 3 (set in CreateHeader), so one of the two branches
            // always runs.
            switch (BytesPerSample)
            {
            case 2:
                ProcessBlock16(stream, (int)_interval.Length, _interval.Start);
                break;
            case 3:
                ProcessBlock24(stream, (int)_interval.Length, _interval.Start);
                break;
            }
            // Progress is stepped here only in per-segment mode; CreateProcessData selects
            // sub-processing mode, which skips this step.
            if ((AdvanceMode & ProgressAdvanceMode.ADVANCE_IF_SEGMENT_COMPLETED) > 0)
            {
                FireProgressMeterCommand(ProgressMeterCommand.STEP_IT);
            }
            return true;
        }
        bool AddPhotoStims(InputCompositeChannel eventch, long StartTick, long EndTick, long ExamStartTick)
        {
            ExpandCollapsedData(StartTick, (int)(EndTick - StartTick));
            if (eventch == null)
            {
                return true;
            }
            DataSource inputEventDataSource = session.Input.GetDataRelatedDataSource();
            int EventDataIndex = eventch.DataIndex;
            MatrixDataType dataType = (MatrixDataType)inputEventDataSource.DataType;
            switch (dataType)
            {
            case MatrixDataType._16_BIT:
                CyclicDataMatrix<Int16> InputEventsData16 = (CyclicDataMatrix<Int16>)inputEventDataSource.AccessMatrix();
                for ( long t = StartTick; t < EndTick; t++)
                {
                    if ((InputEventsData16.data[t % InputEventsData16.Cols * InputEventsData16.Rows + EventDataIndex] & 1 + 256) > 0)
                    {
                        HRVStim stim = new HRVStim();
                        stim.StartTime = (int)(1000*session.Parameters.TicksToSeconds(t - ExamStartTick));
                        stim.Code = 1;
                        HRVFile.HRVStims.Add(stim);
                        if (!ExportImportService.Check(() => { return HRVFile.HRVStims.Count > 16384; }, EEG9ErrorCode.IMPORT_FORMAT_OVERFLOW, ref ErrorCode))
                        {
                            ErrorMessage = "Too Many Stimuli";
                            return false;
                        }
                    }
                }
                break;
            case MatrixDataType._32_BIT:
                CyclicDataMatrix<Int32> InputEventsData32 = (CyclicDataMatrix<Int32>)inputEventDataSource.AccessMatrix();
                for (long t = StartTick; t < EndTick; t++)
                {
                    if ((InputEventsData32.data[t % InputEventsData32.Cols * InputEventsData32.Rows + EventDataIndex] & 1 + 256) > 0)
                    {
                        HRVStim stim = new HRVStim();
                        stim.StartTime = (int)(1000 * session.Parameters.TicksToSeconds(t - ExamStartTick));
                        stim.Code = 1;
                        HRVFile.HRVStims.Add(stim);
                        if (!ExportImportService.Check(() => { return HRVFile.HRVStims.Count > 16384; }, EEG9ErrorCode.IMPORT_FORMAT_OVERFLOW, ref ErrorCode))
                        {
                            ErrorMessage = "Too Many Stimuli";
                            return false;
                        }
                    }
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Copies one channel's samples for a tick range out of the cyclic 16-bit matrix into one
        /// buffer, 2 bytes per tick in the machine's byte order, and writes it with a single stream
        /// write.
        /// </summary>
        void ProcessBlock16 ( Stream _stream, int _ticksNumber, long _startTick)
        {            
            byte[] ParameterBlock = new byte[_ticksNumber * 2];                // 16 bits
            int Block16Offset = 0 ;
            CyclicDataMatrix<Int16> CyclicData16 = (CyclicDataMatrix<Int16>)BioChannelDataSource.AccessMatrix();
            long id ;
            for (long RawTick = _startTick; RawTick < _startTick + _ticksNumber; RawTick++)
            {
                id = RawTick % CyclicData16.Cols * BioChannelDataSource.Lines + InputBioChannel.DataIndex;
                Buffer.BlockCopy(BitConverter.GetBytes(CyclicData16.data[id]), 0, ParameterBlock, Block16Offset, 2);
                Block16Offset += 2;  
            }
            _stream.Write(ParameterBlock, 0, ParameterBlock.Length);
        }
        /// <summary>
        /// Writes 3-byte little-endian samples from a 32-bit integer or float matrix; for any other
        /// data type the buffer stays zero-filled and is still written.
        /// </summary>
        void ProcessBlock24 ( Stream _stream, int _ticksNumber, long _startTick)
        {            
            byte[] ParameterBlock = new byte[_ticksNumber * 3];                // 24 bits
            int Block24Offset = 0 ;
            if (BioChannelDataSource.DataType == MatrixDataType._32_BIT)
            {             
                CyclicDataMatrix<Int32> CyclicData32 = (CyclicDataMatrix<Int32>)BioChannelDataSource.AccessMatrix();
                long id ;
                for (long RawTick = _startTick; RawTick < _startTick + _ticksNumber; RawTick++)
                {
                    id = RawTick % CyclicData32.Cols * BioChannelDataSource.Lines + InputBioChannel.DataIndex;
                    Int32 val24 =  CyclicData32.data[id] ;
                    // Values are clamped to the signed 24-bit range before the top byte is
                    // dropped; for example, 10,000,000 becomes 8388607, written as FF FF 7F, and
                    // -1 is written as FF FF FF.
                    if (val24 > 8388607)
                        val24 = 8388607;
                    if (val24 < -8388608)
                        val24 = -8388608 ;
                    Buffer.BlockCopy(new byte[] {(byte)( val24 & 255 ),
                                                  (byte)((val24 & 65280) >> 8),
                                                  (byte)((val24 & 16711680) >> 16) }, 0, ParameterBlock, Block24Offset, 3);
                    Block24Offset += 3;
                }
            }
            else if (BioChannelDataSource.DataType == MatrixDataType.FLOAT)
            {             
                CyclicDataMatrix<Single> CyclicDataFlt = (CyclicDataMatrix<Single>)BioChannelDataSource.AccessMatrix();
                long id ;
                for (long RawTick = _startTick; RawTick < _startTick + _ticksNumber; RawTick++)
                {
                    id = RawTick % CyclicDataFlt.Cols * BioChannelDataSource.Lines + InputBioChannel.DataIndex;
                    Single val24 =  CyclicDataFlt.data[id] ;
                    if (val24 > 8388607)
                        val24 = 8388607;
                    if (val24 < -8388608)
                        val24 = -8388608 ;
                    byte[] tmp = new byte[3] ;
                    // Casting the float truncates toward zero, so 1.7 becomes 1 and -1.7 becomes
                    // -1, before the same three-byte split.
                    int tmpint = (int)val24;
                    tmp[0] = (byte)(tmpint & 255);
                    tmp[1] = (byte)((tmpint & 65280) >> 8);
                    tmp[2] = (byte)((tmpint & 16711680) >> 16);
                    Buffer.BlockCopy(tmp, 0, ParameterBlock, Block24Offset, 3);
                    Block24Offset += 3;
                }
            }
            _stream.Write(ParameterBlock, 0, ParameterBlock.Length);
        }
        /// <summary>
        /// Runs session view processing over [StartTick, StartTick + TicksNumber), so WriteData
        /// processes the interval before reading its samples from the cyclic matrices.
        /// </summary>
        protected void ExpandCollapsedData ( long StartTick, int TicksNumber )
        {
            session.ProcessAllViewData(StartTick, StartTick + TicksNumber);
        }
    }
}
