/*
 * Exports a recorded session's EEG, ECG and stimulus channels as an EDF or EDF+ file, with an
 * optional EDF+ annotation signal that carries record timestamps and event texts. The base export
 * pipeline drives it: GetIsSessionValid and CreateProcessWrappersList choose the channels, and
 * SetSegmentationParameters sizes the data records. PreProcessData then writes the whole header to
 * the stream, and WriteData is called once per tick interval to append one data record. The header
 * and every record list channels in ProcessWrappersList order, with the annotation signal last,
 * and both use SegmentLength samples per signal. Header text is reduced to ASCII by
 * ValidateAndTranslit, which transliterates Cyrillic letters.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.Converters.EDF;

namespace Ralvidor.Converters
{
    public class ExportDataProcessorEDFPlus : ExportDataProcessorBase
    {
        /// <summary>
        /// Set from the export parameters in the constructor. In plain EDF mode, channel labels
        /// lose the "EEG "/"ECG " prefix, the reserved header field is blank and annotations are
        /// off.
        /// </summary>
        private EDFFormatMode formatMode = EDFFormatMode.EDFPlus;
        /// <summary>
        /// True only in EDF+ mode when the parameters enable it. It adds one extra signal to the
        /// header and one annotation block to each record.
        /// </summary>
        private bool AnnotationsEnabled = true;
        private const int AnnotationChannel_Count = 1;

        /// <summary>
        /// Gives 1 when annotations are on and 0 otherwise; every signal count in the header and
        /// the segment sizing adds it.
        /// </summary>
        private int GetAnnotationChannelCount()
        {
            if (AnnotationsEnabled) return AnnotationChannel_Count;
            return 0;
        }

        /// <summary>
        /// Length of one data record in seconds, which is 1 divided by BlockDivider once
        /// segmentation is set. It is also the step that advances CurrentSecondProcessed.
        /// </summary>
        private double BlockLengthSeconds = 1.0;
        /// <summary>
        /// Power of two by which one second is split into records, so that a record stays within
        /// the byte limit checked in SetSegmentationParameters.
        /// </summary>
        private int BlockDivider = 1;
        /// <summary>
        /// Mask applied to stimulus samples in WriteData; it is set in PreProcessData.
        /// </summary>
        private int eventMask = 0;
        /// <summary>
        /// Number format for the record timestamp. Three decimals are needed once records are
        /// shorter than half a second, for example for 0.25 s steps.
        /// </summary>
        private string SecondAnnoFormat = "+#0.#";

        /// <summary>
        /// Reads the format mode and the annotation flag from the parameters, and expects
        /// ActiveParams to be an ExportTypeParametersEDF.
        /// </summary>
        public ExportDataProcessorEDFPlus(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument Document)
            : base(FileName, session, ExportParameters, Document)
        {
            var ep = ActiveParams as ExportTypeParametersEDF;
            formatMode = ep.FormatMode;
            if (formatMode != EDFFormatMode.EDFPlus) AnnotationsEnabled = false;
            else AnnotationsEnabled = ep.AnnotationsEnabled;
        }

        /// <summary>
        /// The session is rejected with EEG9Error_NoChannels unless both the input and the active
        /// view hold at least one heart or EEG channel; only then do the base class checks run.
        /// </summary>
        public override bool GetIsSessionValid(bool ExportWithArtifacts)
        {

            var hasInputChannels = base.session.Input.Channels.Any((CompositeChannel channel) => (UIDDefaultsEx.GetType(channel.UID) == UTID.UTID_Channel_Heart || UIDDefaultsEx.GetType(channel.UID) == UTID.UTID_Channel_EEG));
            var hasViewChannels = base.session.ActiveView.Channels.Any((CompositeChannel channel1) => (UIDDefaultsEx.GetType(channel1.UID) == UTID.UTID_Channel_Heart || UIDDefaultsEx.GetType(channel1.UID) == UTID.UTID_Channel_EEG));
            if (!hasInputChannels || !hasViewChannels)
            {
                base.ErrorCode = EEG9ErrorCode.EEG9Error_NoChannels;
                base.ErrorMessage = "";
                return false;
            }
            return base.GetIsSessionValid(ExportWithArtifacts);
        }


        /// <summary>
        /// Builds the wrappers whose order fixes the order of signals in the header and in every
        /// record. DisplayedChannels takes precedence when both mode flags are set. In that mode,
        /// only visible view channels with a display type and an existing data source qualify, and
        /// the stimulus lead is accepted by its UID as well as by its type.
        /// </summary>
        public override void CreateProcessWrappersList()
        {
            base.ProcessWrappersList = new List<Wrapper>();
            SimpleExportMode sem = base.ActiveParams.GetSimpleExportMode();
            if ((sem & SimpleExportMode.DisplayedChannels) > 0)
            {
                foreach (ViewCompositeChannel channel in base.session.ActiveView.Channels.Select((CompositeChannel channel) => channel as ViewCompositeChannel).Where((ViewCompositeChannel channel) => ((channel != null) && (channel.Display != DisplayMode.DISPLAY_NOT) && (channel.DisplayType != LeadDisplayType.DT_NONE) && (base.session.ActiveView.GetDataSource(channel.DataSourceID) != null) && (((UIDDefaultsEx.GetType(channel.UID) == UTID.UTID_Channel_Heart) || (UIDDefaultsEx.GetType(channel.UID) == UTID.UTID_Channel_Stim) || (UIDDefaultsEx.GetType(channel.UID) == UTID.UTID_Channel_EEG)) || (channel.UID == UID.UID_Lead_Stim)))))
                {
                    base.AddProcessWrapper(channel);
                }
            }
            else if ((sem & SimpleExportMode.AllChannels) > 0)
            {
                // Counts only the wrappers actually added, so ProcessorIndex values stay dense (0,
                // 1, 2) even when a channel in between is skipped. WriteData uses this index to
                // pick a DC removal filter.
                int processor_index = 0;
                foreach (CompositeChannel channel in base.session.Input.Channels)
                {
                    if ((channel.DataIndex != -1) && (base.session.ActiveView.GetDataSource(channel.DataSourceID) != null))
                    {
                        UTID t = UIDDefaultsEx.GetType(channel.UID);
                        // Unlike the displayed mode, plain UTID_Lead channels are accepted here,
                        // but only input channels with a data index and an existing data source.
                        if ((t == UTID.UTID_Channel_EEG) || (t == UTID.UTID_Channel_Heart) || (t == UTID.UTID_Channel_Stim) || (t == UTID.UTID_Lead))
                        {
                            Wrapper added = base.AddProcessWrapper(channel);
                            if (added != null)
                            {
                                added.ProcessorIndex = processor_index++;
                            }
                        }
                    }
                }
            }
            // The empty case is reported neither by an exception nor by a return value; the caller
            // has to read ErrorCode.
            if (base.ProcessWrappersList.Count == 0)
            {
                base.ErrorCode = EEG9ErrorCode.EEG9Error_NoLeads;
                base.ErrorMessage = "";
            }
        }

        protected override bool CheckSegmentList()
        {
            return base.CheckSegmentList();
        }

        /// <summary>
        /// Halves the record length until one record fits in 61440 bytes, counting 2 bytes per
        /// sample for every signal, the annotation signal included. For example, 20 channels plus
        /// annotations at 2000 Hz give 21 * 2 * 2000 = 84000 bytes, which is too many. BlockDivider
        /// therefore becomes 2, and the record holds 42000 bytes, lasts 0.5 s and has a
        /// SegmentLength of 1000 samples.
        /// </summary>
        protected override void SetSegmentationParameters(Composite composite)
        {
            BlockLengthSeconds = 1;
            BlockDivider = 1;

            int chs_cnt = ProcessWrappersList.Count + GetAnnotationChannelCount();
            int Sample_Size = 2;
            int NumberOfBytes_InAllBlocks = 0;
            do
            {
                // This is integer division, so with a frequency not divisible by BlockDivider the
                // count is rounded down; SegmentLength below is rounded the same way.
                NumberOfBytes_InAllBlocks = chs_cnt * Sample_Size * SamplingFrequency / BlockDivider;
                if (NumberOfBytes_InAllBlocks <= 61440) break;
                else BlockDivider *= 2;
            }
            while (NumberOfBytes_InAllBlocks >= 1);

            if (BlockDivider > 2) SecondAnnoFormat = "+#0.###";
            else SecondAnnoFormat = "+#0.#";

            BlockLengthSeconds /= BlockDivider;

            // Samples per signal per record. The header's samples-per-record fields and the
            // 2-byte-per-sample block size in WriteData both derive from it.
            SegmentLength = SamplingFrequency / BlockDivider;
            SegmentShift = 0;
            // Variable and broken segments are allowed, so an interval may hold fewer than
            // SegmentLength samples; WriteData zero-pads such records to full size.
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;
        }

        /// <summary>
        /// After a successful base setup, progress is reported by completion with a single
        /// sub-pass.
        /// </summary>
        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            bool bReturn = base.CreateProcessData(IntervalList);
            if (bReturn)
            {
                AdvanceMode = CommonData.DataProcessor.ProgressAdvanceMode.ByCompletion;
                SubProcessingsIterationsCount = 1;
            }
            return bReturn;
        }

        /// <summary>
        /// Uses the input channel's name when it is not blank and otherwise the default name of the
        /// UID, so a reference UID without its own channel still gets a label.
        /// </summary>
        private string GetUIDName(UID uid)
        {
            var channel_ = session.Input.GetChannel(uid);
            string name = null;
            if (channel_ != null) name = channel_.Name;
            if (String.IsNullOrWhiteSpace(name)) name = uid.GetDefaultUIDName();
            return name;
        }

        /// <summary>
        /// Fills the fixed-width EDF header and the per-signal descriptions and serializes them to
        /// the stream, so it must run before any WriteData call. It also resets the record
        /// timestamp, builds the occurrence list that WriteData reads, and creates the DC removal
        /// filters.
        /// </summary>
        public override unsafe bool PreProcessData(bool StandardMode)
        {
            int annotationChannelCount = GetAnnotationChannelCount();
            EDFileDef EDF = new EDFileDef();
            EDFplusHeader Header = new EDFplusHeader(ProcessWrappersList.Count + annotationChannelCount);
            EDFplusChannels Channels = new EDFplusChannels(ProcessWrappersList.Count + annotationChannelCount);

            string strManufacturer = null;
            // These defaults stay in the header when no usable examination date is found.
            string strPatientID = "01-JAN-1970";
            string strStartTime = "00.00.00";
            string strStartDate = "01.01.70";

            DateTime minExamDate = new DateTime(1970, 1, 1);
            DateTime maxExamDate = new DateTime(2299, 1, 1);
            // en-US month names and a "." decimal separator keep dates and physical limits
            // independent of the machine's locale.
            CultureInfo culture = new CultureInfo("en-US", false);
            culture.NumberFormat.NumberDecimalSeparator = ".";

            CurrentSecondProcessed = 0;

            #region GET INFORMATION TO PUT IN FILE
            // 256 bytes of general header plus 256 per signal; for 20 channels and one annotation
            // signal this is 256 + 256 * 21 = 5632.
            int BlockHeaderSize = 256 + 256 * ProcessWrappersList.Count + 256 * annotationChannelCount;
            // Ceiling division: 2500 ticks in segments of 1000 give 2 full records plus one
            // partial record, so 3.
            long dwTotalLength = SegmentTickTotalLength / SegmentLength;
            if (SegmentTickTotalLength % SegmentLength != 0)
                dwTotalLength = SegmentTickTotalLength / SegmentLength + 1;

            double BlockQuantity = dwTotalLength;

            // The patient fields below come from this object, requested with the current
            // HidePrivateDataEnabled setting.
            PatientInformation info = Document.GetPatientInformation(false, HidePrivateDataEnabled);
            string lastname = info.GetValue(PatInfoIDEx.PatInfoEx_LastName);
            // Empty fields become "X", the placeholder used for every unknown subfield of the
            // patient and recording lines.
            if (string.IsNullOrEmpty(lastname)) lastname = "X";
            else lastname = ValidateAndTranslit(lastname);

            string gender = info.GetValue(PatInfoID.PatInfo_Gender);
            if (string.IsNullOrEmpty(gender)) gender = "X";
            else
            {
                // Only the first letter is kept and uppercased. Cyrillic and Latin letters for
                // male and female map to M and F, and anything else maps to X.
                gender = gender.Substring(0, 1).ToUpper();
                if ((gender == "м") || (gender == "M") || (gender == "М")) gender = "M";
                else if ((gender == "ж") || (gender == "Ж") || (gender == "F")) gender = "F";
                else gender = "X";
            }
            gender = ValidateAndTranslit(gender);


            // DateTime.MinValue marks a missing birth date. Otherwise the date is written as day,
            // English month abbreviation and four-digit year, all in upper case.
            DateTime birthDate = info.GetBirthDate_DateTime();
            string strBirthDate;
            if (birthDate != DateTime.MinValue)
            {
                strBirthDate = birthDate.ToString("dd-MMM-yyyy", culture).ToUpper();
            }
            else strBirthDate = "X";

            strBirthDate = ValidateAndTranslit(strBirthDate);

            string name = info.GetValue(PatInfoID.PatInfo_Name);
            if (string.IsNullOrEmpty(name)) name = "X";
            name = ValidateAndTranslit(name);

            // The patient line holds last name, sex, birth date and then name, separated by
            // spaces. Trim removes whitespace carried in at the start of the first value or the
            // end of the last.
            var sPatientInformation = lastname + " " + gender + " " + strBirthDate + " " + name;
            sPatientInformation = sPatientInformation.Trim();

            bool examDateSuccess = false;

            // The session start time is preferred. The patient record's examination date is used
            // only when the start time is missing, and only if it lies strictly between the two
            // bounds above.
            DateTime examDate = session.Info.GetStartDateTime();
            if (examDate != DateTime.MinValue) examDateSuccess = true;

            if (!examDateSuccess)
            {
                examDate = info.GetExamDateTime(true);
                if ((examDate > minExamDate) && (examDate < maxExamDate))
                    examDateSuccess = true;
            }

            // The header start time is shifted by the offset of the first exported tick, so a
            // partial export starts at the time of its own first sample. The Startdate subfield
            // keeps the unshifted examination date.
            double start_offset_ms = session.Parameters.TicksToSeconds(SegmentTickTotalStart) * 1000.0;
            var start_time = examDate.AddMilliseconds(start_offset_ms);

            if (examDateSuccess)
            {
                strPatientID = examDate.ToString("dd-MMM-yyyy", culture).ToUpper();
                strStartTime = start_time.ToString("HH.mm.ss", culture);
                strStartDate = start_time.ToString("dd.MM.yy", culture);
            }

            // A failed lookup, an empty value and a blank value all end as "X".
            if (!ExportImportService.GetManufacturerInfo(session, ref strManufacturer))
                strManufacturer = "X";

            if (!string.IsNullOrEmpty(strManufacturer)) strManufacturer = strManufacturer.Trim();
            else strManufacturer = "X";

            strManufacturer = ValidateAndTranslit(strManufacturer);



            //custom localization
            string customlocalization = info.GetValue(PatInfoIDEx.PatInfoEx_CustomLocalization);
            if (string.IsNullOrEmpty(customlocalization)) customlocalization = "X";
            else customlocalization = ValidateAndTranslit(customlocalization);

            string idcode = info.GetValue(PatInfoID.PatInfo_ID);
            if (string.IsNullOrEmpty(idcode)) idcode = "X";
            else idcode = ValidateAndTranslit(idcode);

            // The recording line holds the "Startdate" keyword and the examination date, then the
            // custom localization, ID code and manufacturer subfields, each "X" when empty.
            var sDateInformation = "Startdate " + strPatientID + " " + customlocalization + " " + idcode + " " + strManufacturer;
            sDateInformation = ValidateAndTranslit(sDateInformation);

            string strBlockLength;

            // Three decimals in invariant culture, for example 0.500 for a divider of 2. The
            // result is at most five characters, since the length never exceeds one second.
            strBlockLength = BlockLengthSeconds.ToString("F3", CultureInfo.InvariantCulture);

            FixedBuffers.WriteEDFString(Header.HeaderSize, BlockHeaderSize.ToString(), 8);
            FixedBuffers.WriteEDFString(Header.BlocksCount, BlockQuantity.ToString(), 8);
            FixedBuffers.WriteEDFString(Header.PatientInformation, sPatientInformation, 80);
            FixedBuffers.WriteEDFString(Header.BlockLength, strBlockLength, 8);
            FixedBuffers.WriteEDFString(Header.ExaminationDate, strStartDate, 8);
            FixedBuffers.WriteEDFString(Header.ExaminationTime, strStartTime, 8);
            FixedBuffers.WriteEDFString(Header.ExaminationInformation, sDateInformation, 80);

            // EDF+ marks the file as continuous with "EDF+C"; plain EDF leaves the reserved field
            // blank.
            if (formatMode == EDFFormatMode.EDFPlus)
                FixedBuffers.WriteEDFString(Header.EDFType, "EDF+C", 44);
            else
                FixedBuffers.WriteEDFString(Header.EDFType, "     ", 44);

            EDF.Header = Header;

            // Builds one description per wrapper and stores it at the wrapper's own index, so that
            // signal i in the header matches block i in each record.
            for (int channel_index = 0; channel_index < ProcessWrappersList.Count; channel_index++)
            {
                EDFplusChannelName ChannelName = new EDFplusChannelName();
                EDFplusElectrodeType ElectrodeType = new EDFplusElectrodeType();
                EDFplusPhysicalDimension PhysicalDimension = new EDFplusPhysicalDimension();
                EDFplusDigitalMaximum DigitalMaximum = new EDFplusDigitalMaximum();
                EDFplusDigitalMimimum DigitalMinimum = new EDFplusDigitalMimimum();
                EDFplusPhysicalMaximum PhysicalMaximum = new EDFplusPhysicalMaximum();
                EDFplusPhysicalMinimum PhysicalMinimum = new EDFplusPhysicalMinimum();
                EDFplusFilterParameters Filter = new EDFplusFilterParameters();
                EDFplusTicksPerBlock TicksPerBlock = new EDFplusTicksPerBlock();

                string strChannelName = "";
                string strFilterParameters = "";

                double dLowCutValue, dHighCutValue, dNotchValue;

                string strElectrodeType = "";
                string strPhysicalDimension = "";

                short digitMax = 0, digitMin = 0;
                float physMax = 0, physMin = 0;

                // This branch repeats the one in CreateProcessWrappersList, because that choice
                // decides whether the wrappers hold view or input channels.
                SimpleExportMode sem = base.ActiveParams.GetSimpleExportMode();
                if ((sem & SimpleExportMode.DisplayedChannels) > 0)
                {
                    ViewCompositeChannel Lead = ProcessWrappersList[channel_index].channel_ as ViewCompositeChannel;
                    // The matching input channel supplies UnitsPerSample for the physical range.
                    InputCompositeChannel lead = session.Input.Channels.Find((CompositeChannel channel) => channel.UID == Lead.UID) as InputCompositeChannel;

                    UID uid = Lead.UID;
                    UTID UID_TYPE = UIDDefaultsEx.GetType(uid);
                    UID ref_uid = Lead.REF_UID;

                    #region CHANNEL NAME
                    // For example, an EEG channel named "FP1" and referenced to UID_Reference is
                    // labelled "EEG Fp1-Ref". A1 and A2 are both written as "A1-A2", and
                    // UID_Lead_First as a reference adds no suffix.
                    if (formatMode == EDFFormatMode.EDFPlus)
                    {
                        if (UID_TYPE == UTID.UTID_Channel_EEG) strChannelName = "EEG ";
                        else if (UID_TYPE == UTID.UTID_Channel_Heart) strChannelName = "ECG ";
                        else strChannelName = "";
                    }
                    if ((uid == UID.UID_Lead_A1) || (uid == UID.UID_Lead_A2)) strChannelName += "A1-A2";
                    else if (uid == UID.UID_Lead_Stim) strChannelName += "mtsrevent";
                    else strChannelName += ToCorrectCase(GetUIDName(uid));
                    //reference
                    if ((ref_uid == UID.UID_Lead_A1A2) || (ref_uid == UID.UID_Reference_Average)) strChannelName += "-N";
                    else if (ref_uid == UID.UID_Reference) strChannelName += "-Ref";
                    else if (ref_uid == UID.UID_Lead_First) { } //nothing
                    else strChannelName += "-" + GetUIDName(ref_uid);

                    #endregion

                    // The full Int16 range is declared because WriteData clamps every sample to
                    // it.
                    digitMax = Int16.MaxValue;
                    digitMin = Int16.MinValue;

                    if (Lead.UID != UID.UID_Lead_Stim)
                    {
                        strElectrodeType = "AgAgCl electrode";
                        strPhysicalDimension = "uV"; //uV

                        // The physical limits are the digital limits times UnitsPerSample,
                        // matching the division by wrapper.UPS in WriteData. With 0.1 units per
                        // sample, the range is 3276.7 to -3276.8 uV.
                        physMax = digitMax * lead.UnitsPerSample;
                        physMin = digitMin * lead.UnitsPerSample;

                        // Filter frequencies come from the channel's lead group and are written as
                        // an "HP:..Hz LP:..Hz NF:..Hz" prefiltering string.
                        LeadGroup lg = session.ActiveView.GroupManager.GetGroup(Lead.GroupID, true);
                        dLowCutValue = lg.LowCut.Freq;
                        dHighCutValue = lg.HighCut.Freq;
                        dNotchValue = lg.Notch.Freq;

                        strFilterParameters = "HP:" + dLowCutValue.ToString(CultureInfo.InvariantCulture) + "Hz LP:" + dHighCutValue.ToString(CultureInfo.InvariantCulture) + "Hz NF:" + dNotchValue.ToString(CultureInfo.InvariantCulture) + "Hz";
                    }
                    else
                    {
                        // The stimulus lead carries raw event codes, so its physical range equals
                        // the digital range and it has no unit, electrode or filter text.
                        strElectrodeType = "";
                        strPhysicalDimension = "";
                        physMax = digitMax;
                        physMin = digitMin;
                        strFilterParameters = "";
                    }
                }
                else if ((sem & SimpleExportMode.AllChannels) > 0)
                {

                    // In this mode every signal is described as an AgAgCl electrode in uV with no
                    // filter text. The stimulus lead differs only in keeping its physical limits
                    // equal to its digital limits.
                    InputCompositeChannel lead = ProcessWrappersList[channel_index].channel_ as InputCompositeChannel;

                    UID uid = lead.UID;
                    UTID t = UIDDefaultsEx.GetType(uid);

                    #region CHANNEL_NAME
                    if (formatMode == EDFFormatMode.EDFPlus)
                    {
                        if (t == UTID.UTID_Channel_EEG) strChannelName = "EEG ";
                        else if (t == UTID.UTID_Channel_Heart) strChannelName = "ECG ";
                        else strChannelName = "";
                    }

                    if ((uid == UID.UID_Lead_A1) || (uid == UID.UID_Lead_A2))
                        strChannelName += "A1-A2";
                    else strChannelName += ToCorrectCase(lead.Name);
                    #endregion

                    strElectrodeType = "AgAgCl electrode";
                    strPhysicalDimension = "uV"; //uV

                    digitMax = Int16.MaxValue;
                    digitMin = Int16.MinValue;

                    if (lead.UID != UID.UID_Lead_Stim)
                    {
                        physMax = digitMax * lead.UnitsPerSample;
                        physMin = digitMin * lead.UnitsPerSample;
                    }
                    else
                    {
                        physMax = digitMax;
                        physMin = digitMin;
                    }
                }

                // Each value goes into a field of its fixed EDF width: 16 for labels, 80 for
                // electrode and filter text, and 8 for the rest.
                FixedBuffers.WriteEDFString(ChannelName.Value, strChannelName, 16);
                FixedBuffers.WriteEDFString(ElectrodeType.Value, strElectrodeType, 80);
                FixedBuffers.WriteEDFString(PhysicalDimension.Value, strPhysicalDimension, 8);
                FixedBuffers.WriteEDFString(DigitalMaximum.Value, digitMax.ToString(), 8);
                FixedBuffers.WriteEDFString(DigitalMinimum.Value, digitMin.ToString(), 8);
                // Formatted with the "." decimal separator set above, so the header reads the same
                // on any locale.
                FixedBuffers.WriteEDFString(PhysicalMaximum.Value, physMax.ToString(culture.NumberFormat), 8);
                FixedBuffers.WriteEDFString(PhysicalMinimum.Value, physMin.ToString(culture.NumberFormat), 8);
                FixedBuffers.WriteEDFString(Filter.Value, strFilterParameters, 80);
                FixedBuffers.WriteEDFString(TicksPerBlock.Value, SegmentLength.ToString(), 8);
                Channels.ChannelNames[channel_index] = ChannelName;
                Channels.DigitalMaximums[channel_index] = DigitalMaximum;
                Channels.DigitalMinimums[channel_index] = DigitalMinimum;
                Channels.ElectrodeTypes[channel_index] = ElectrodeType;
                Channels.Filters[channel_index] = Filter;
                Channels.PhysicalDimensions[channel_index] = PhysicalDimension;
                Channels.PhysicalMaximums[channel_index] = PhysicalMaximum;
                Channels.PhysicalMinimums[channel_index] = PhysicalMinimum;
                Channels.TicksPerBlock[channel_index] = TicksPerBlock;
            }

            // The annotation signal follows all data signals, which is also the position where
            // WriteData writes its block.
            if (AnnotationsEnabled)
            {
                for (int ann_index = 0; ann_index < annotationChannelCount; ann_index++)
                {
                    EDFplusChannelName ChannelName = new EDFplusChannelName();
                    EDFplusElectrodeType ElectrodeType = new EDFplusElectrodeType();
                    EDFplusPhysicalDimension PhysicalDimension = new EDFplusPhysicalDimension();
                    EDFplusDigitalMaximum DigitalMaximum = new EDFplusDigitalMaximum();
                    EDFplusDigitalMimimum DigitalMinimum = new EDFplusDigitalMimimum();
                    EDFplusPhysicalMaximum PhysicalMaximum = new EDFplusPhysicalMaximum();
                    EDFplusPhysicalMinimum PhysicalMinimum = new EDFplusPhysicalMinimum();
                    EDFplusFilterParameters Filter = new EDFplusFilterParameters();
                    EDFplusTicksPerBlock TicksPerBlock = new EDFplusTicksPerBlock();

                    // "EDF Annotations" is the label by which EDF+ readers find the annotation
                    // signal. Its unused text fields are cleared and its ranges are fixed values.
                    FixedBuffers.WriteEDFString(ChannelName.Value, "EDF Annotations", 16);
                    FixedBuffers.NullifyEDFRange(ElectrodeType.Value, 80);
                    FixedBuffers.NullifyEDFRange(PhysicalDimension.Value, 8);
                    FixedBuffers.WriteEDFString(DigitalMaximum.Value, "32767", 8);
                    FixedBuffers.WriteEDFString(DigitalMinimum.Value, "-32768", 8);
                    FixedBuffers.WriteEDFString(PhysicalMaximum.Value, "1", 8);
                    FixedBuffers.WriteEDFString(PhysicalMinimum.Value, "-1", 8);
                    FixedBuffers.NullifyEDFRange(Filter.Value, 80);
                    // Uses the same sample count as the data signals, which gives SegmentLength *
                    // 2 bytes per record for the annotation text.
                    FixedBuffers.WriteEDFString(TicksPerBlock.Value, SegmentLength.ToString(), 8);

                    Channels.ChannelNames[ProcessWrappersList.Count + ann_index] = ChannelName;
                    Channels.DigitalMaximums[ProcessWrappersList.Count + ann_index] = DigitalMaximum;
                    Channels.DigitalMinimums[ProcessWrappersList.Count + ann_index] = DigitalMinimum;
                    Channels.ElectrodeTypes[ProcessWrappersList.Count + ann_index] = ElectrodeType;
                    Channels.Filters[ProcessWrappersList.Count + ann_index] = Filter;
                    Channels.PhysicalDimensions[ProcessWrappersList.Count + ann_index] = PhysicalDimension;
                    Channels.PhysicalMaximums[ProcessWrappersList.Count + ann_index] = PhysicalMaximum;
                    Channels.PhysicalMinimums[ProcessWrappersList.Count + ann_index] = PhysicalMinimum;
                    Channels.TicksPerBlock[ProcessWrappersList.Count + ann_index] = TicksPerBlock;
                }
            }
            #endregion

            // Only the low 16 bits of the mask are kept, matching the Int16 samples that the
            // stimulus values are written as.
            eventMask = 15778207;
            eventMask &= UInt16.MaxValue;

            EDF.ChannelsInfo = Channels;
            // Must run before WriteData, which reads exportOccurencesList to place events into
            // records.
            CreateExportOccurrenceList(false);
            // Writes the header; the data records that WriteData produces follow it in the same
            // stream.
            EDF.Serialize(stream);

            // Creates one DC removal filter per wrapper at the sampling frequency; WriteData looks
            // them up by ProcessorIndex.
            CreateDCKiller(ProcessWrappersList.Count, base.SamplingFrequency);

            return true;
        }

        /// <summary>
        /// Orders occurrences by ascending ExpandedOffset, returning -1, 0 or 1 in the form a
        /// Comparison delegate expects.
        /// </summary>
        private int CompareOccurrences(GraphicOccurrence occ1, GraphicOccurrence occ2)
        {
            if (occ1.ExpandedOffset < occ2.ExpandedOffset)
            { return -1; }
            else if (occ1.ExpandedOffset > occ2.ExpandedOffset)
            { return 1; }
            else { return 0; }
        }

        /// <summary>
        /// Seconds elapsed at the start of the current record. It is reset in PreProcessData and
        /// advanced by BlockLengthSeconds after every WriteData call.
        /// </summary>
        private double CurrentSecondProcessed = 0.0;
        /// <summary>
        /// Scratch buffer of SegmentLength * 2 bytes, viewed as bytes or as shorts. One instance
        /// per record is reused by all channels.
        /// </summary>
        Essentials.UnionArray target_data;

        /// <summary>
        /// Appends one data record for the interval: one block of SegmentLength 16-bit samples per
        /// wrapper in list order, then the annotation block when it is enabled. Each call advances
        /// the record timestamp, so calls must come in time order.
        /// </summary>
        protected override bool WriteData(TickInterval interval)
        {
            int block_size = (int)SegmentLength * 2;
            target_data = new Essentials.UnionArray();
            target_data.SetLength(block_size);

            SimpleExportMode sem = base.ActiveParams.GetSimpleExportMode();

            foreach (Wrapper wrapper in ProcessWrappersList)
            {
                UTID uidType = UIDDefaultsEx.GetType(wrapper.channel_.UID);
                // Cleared for each channel, so the previous channel's samples do not remain past
                // interval.Length in a shorter final interval.
                Array.Clear(target_data.data_byte, 0, block_size);
                var bd = wrapper.GetDataBox();
                if (bd != null)
                {
                    IFilter filter = null;
                    // Only filterable channel types get DC removal, and the aux and stimulus
                    // branches below never apply the filter.
                    if ((DCKillFilterList != null) && (uidType.IsFilterable()))
                    {
                        filter = GetDCKillerFilter(wrapper.ProcessorIndex);
                        // A filter that reports IsFrustrated is primed with the mean of this
                        // interval's samples and marked as prepared, so it starts from the
                        // signal's level. For samples 10, 12 and 14, the history is set to 12 and
                        // 0.
                        if ((filter != null) && filter.IsFrustrated())
                        {
                            double sum = 0;
                            var row_size = interval.Length;
                            for (int index = 0; index < row_size; index++)
                            {
                                var val = bd.union.data_float[index];
                                sum += val;
                            }
                            double avg = sum / interval.Length;
                            filter.SetHistoryData(new double[] { avg, 0 });
                            filter.SetState(FilterState.FS_Prepared);
                        }
                    }

                    UID UID = wrapper.PrimaryUID;
                    if ((UID == UID.UID_Lead_Aux1) || (UID == UID.UID_Lead_Aux2) || (UID == UID.UID_Lead_Aux3))
                    {
                        for (int index = 0; index < interval.Length; index++)
                        {
                            // Aux channels, as the others, are divided by units per sample back
                            // into digital counts, the scale of the header's physical range.
                            // Values are clamped to the Int16 range before the cast, so
                            // out-of-range samples saturate instead of wrapping around.
                            float val = bd.union.data_float[index] / wrapper.UPS;
                            if (val < short.MinValue) val = short.MinValue;
                            if (val > short.MaxValue) val = short.MaxValue;
                            target_data.data_short[index] = (short)val;
                        }
                    }
                    else if (UID == UID.UID_Lead_Stim)
                    {
                        // Stimulus values are integer event codes; the mask keeps only the
                        // selected bits before the cast to 16 bits.
                        for (int index = 0; index < interval.Length; index++)
                        {
                            int val = bd.union.data_int[index];
                            target_data.data_short[index] = (short)(val & eventMask);
                        }
                    }
                    else
                    {
                        for (int index = 0; index < interval.Length; index++)
                        {
                            float val = bd.union.data_float[index];
                            // Filtering happens in physical units, before the division by units
                            // per sample and the clamping to the Int16 range.
                            if (filter != null) val = filter.Apply(val);
                            float val1 = val / wrapper.UPS;
                            if (val1 < short.MinValue) val1 = short.MinValue;
                            if (val1 > short.MaxValue) val1 = short.MaxValue;
                            target_data.data_short[index] = (short)val1;
                        }
                    }
                    // Channels are written in ProcessWrappersList order, so the order must match
                    // the header's channel descriptions. A wrapper with no data box writes a
                    // block of zeros, so the record keeps the size the header
                    // declares.
                    stream.Write(target_data.data_byte, 0, block_size);
                }
                else stream.Write(target_data.data_byte, 0, block_size);
            }

            if (AnnotationsEnabled)
            {
                for (int tt = GetAnnotationChannelCount(), ann_index = 0; ann_index < tt; ann_index++)
                {
                    var sb = new StringBuilder();

                    // The record starts with a time-keeping entry: its onset, two 0x14 bytes and a
                    // 0x00. With 0.5 s records this gives "+0" for the first record and "+0.5" for
                    // the second.
                    string tal_row = CurrentSecondProcessed.ToString(SecondAnnoFormat, CultureInfo.InvariantCulture);

                    sb.Append(tal_row);
                    sb.Append((char)0x14);
                    sb.Append((char)0x14);
                    sb.Append((char)0x00);

                    if (exportOccurencesList != null)
                        foreach (GraphicOccurrence graphicOccurrence in exportOccurencesList)
                        {
                            // The test is half-open, so an event exactly on an interval boundary
                            // is written in only one record, the later one.
                            if ((graphicOccurrence.CollapsedOffset >= interval.Start) && ((graphicOccurrence.CollapsedOffset < interval.Stop)))
                            {

                                // The onset is measured from EntireIntervalExpandedOffsetStart and
                                // written with a sign and up to three decimals.
                                long eventOffset = graphicOccurrence.CollapsedOffset - EntireIntervalExpandedOffsetStart;
                                string onset = session.Parameters.TicksToSeconds(eventOffset).ToString("+#0.###", CultureInfo.InvariantCulture.NumberFormat);
                                sb.Append(onset);

                                // Duration of interval if it's annotation
                                if (graphicOccurrence.Tail != null)    //annotation
                                {
                                    // Occurrences with a Tail also get 0x15 followed by the tail's
                                    // length in seconds, written without a sign.
                                    long eventDuration = graphicOccurrence.Tail.CollapsedOffsetStop - graphicOccurrence.Tail.CollapsedOffsetStart;
                                    sb.Append((char)0x15);
                                    string duration = session.Parameters.TicksToSeconds(eventDuration).ToString("#0.###", CultureInfo.InvariantCulture.NumberFormat);
                                    sb.Append(duration);
                                }

                                // 0x14 closes the onset and duration part, and after the text
                                // another 0x14 plus 0x00 ends the entry.
                                sb.Append((char)0x14);

                                sb.Append(graphicOccurrence.DisplayedText);

                                sb.Append((char)0x14);
                                sb.Append((char)0x00);
                            }
                        }

                    //write to block
                    byte[] block_annotation = new byte[block_size];

                    unsafe
                    {
                        fixed (byte* bptr = block_annotation)
                        {
                            // The UTF-8 text is written into a buffer limited to exactly
                            // block_size bytes, the size the header declares for the annotation
                            // signal.
                            FixedBuffers.WriteCPPString(bptr, sb.ToString(), block_size, Encoding.UTF8);
                        }
                    }

                    // A nonzero last byte means the text reached the end of the buffer. The final
                    // two bytes are then replaced with 0x14 and 0x00, so the last entry is still
                    // terminated.
                    if (block_annotation[block_annotation.Length - 1] != 0)
                    {
                        block_annotation[block_annotation.Length - 2] = (byte)0x14; //\024
                        block_annotation[block_annotation.Length - 1] = (byte)0x00;  //\000
                    }

                    // Written after all data signals, matching the annotation signal's place at
                    // the end of the header.
                    stream.Write(block_annotation, 0, block_size);
                }
            }

            // For example, with BlockDivider 4 the timestamps run 0, 0.25 and 0.5, and the
            // "+#0.###" format keeps the 0.25.
            CurrentSecondProcessed += BlockLengthSeconds;

            return true;
        }

        /// <summary>
        /// Keeps the first character and lowercases the rest, so "FP1" becomes "Fp1"; a blank input
        /// gives "".
        /// </summary>
        private string ToCorrectCase(string ename)
        {
            if (!string.IsNullOrWhiteSpace(ename)) return $"{ename[0]}{ename.Substring(1).ToLower()}";
            else return "";
        }

        /// <summary>
        /// Latin spelling for each lowercase Cyrillic letter at the same index in cyr; the two
        /// arrays must stay equal in length and order.
        /// </summary>
        static string[] latin = new string[] { "a", "b", "v", "g", "d", "e", "yo", "zh", "z", "i", "j", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "x", "cz", "ch", "sh", "shch", "''", "y'", "'", "e'", "yu", "ya" };
        static string[] cyr = new string[] { "а", "б", "в", "г", "д", "е", "ё", "ж", "з", "и", "й", "к", "л", "м", "н", "о", "п", "р", "с", "т", "у", "ф", "х", "ц", "ч", "ш", "щ", "ъ", "ы", "ь", "э", "ю", "я" };

        /// <summary>
        /// Returns the Latin spelling of a single Cyrillic letter, capitalising its first letter
        /// when the input is uppercase, so "Ж" gives "Zh" and "щ" gives "shch". Any other character
        /// gives ".".
        /// </summary>
        static string GetSubst(string s)
        {
            for (int i = 0; i < cyr.Length; i++)
                if (s.ToLower() == cyr[i])
                    if (char.IsUpper(s[0]))
                        if (latin[i].Length == 1)
                            return latin[i].ToUpper();
                        else return latin[i].Substring(0, 1).ToUpper() + latin[i].Substring(1);
                    else return latin[i];
            return ".";
        }


        /// <summary>
        /// Uppercases the first character and keeps the rest; it throws ArgumentException on null
        /// or empty input.
        /// </summary>
        public static string FirstCharToUpper(string input)
        {
            if (string.IsNullOrEmpty(input))
                throw new ArgumentException("Input string is null or empty!");
            return input.First().ToString().ToUpper() + String.Join("", input.Skip(1));
        }

        /// <summary>
        /// Keeps characters up to code 128 and replaces each higher one through GetSubst. Cyrillic
        /// text thus becomes Latin and other non-ASCII characters become ".", so "Ёж" becomes
        /// "Yozh". A null string throws when s.Length is read.
        /// </summary>
        public static string ValidateAndTranslit(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] > 128)
                {
                    string subst = GetSubst(s[i].ToString());
                    sb.Append(subst);
                }
                else sb.Append(s[i].ToString());
            return sb.ToString();
        }

        public static void Test()
        {
        }
    }
}
