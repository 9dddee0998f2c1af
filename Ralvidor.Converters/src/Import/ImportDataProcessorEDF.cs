/*
 * Imports an EDF recording into a session and its GARLARA destination document. PreProcessData
 * runs CreateHeader, which reads the header through EDFileDef, fills patient data and maps each
 * EDF signal to an input channel. Signals with the same samples per record share one EDFUniform
 * data source. CreateHeader also picks the reference and import mode, sizes output buffers and
 * builds a default montage. TransferData then reads record by record: TransferDataBlock scales
 * samples into each uniform's OutData and turns annotations into occurrences in Depository, and
 * WriteData flushes full buffers and the remainder at the end. CreateHeader must run first, since
 * the transfer relies on the state it sets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System.Globalization;
using Ralvidor.Converters.EDF;
using Ralvidor.CommonData.Composite;
using System.Drawing;

namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// Works in two phases that share instance state: the header phase fills edfFile, uniforms,
    /// BlockCount, TotalTicksPerBlock and Iterations, and the transfer phase reads them for every
    /// record.
    /// </summary>
    public class ImportDataProcessorEDF : ImportBase
    {
        /// <summary>
        /// Parsed file definition; its Channels array is indexed in header order, and that order
        /// also fixes each channel's sample offset inside a record.
        /// </summary>
        EDFileDef edfFile = null;
        /// <summary>
        /// Caller's view, kept as a clone and used as the session view only when the file turns out
        /// to allow unknown events.
        /// </summary>
        ViewComposite TargetView = null;

        CultureInfo culture;
        /// <summary>
        /// One entry per distinct samples-per-record count, created on demand by GetUniform; a
        /// uniform's place in this list decides its data source ID.
        /// </summary>
        List<EDFUniform> uniforms;
        /// <summary>
        /// May be given as Detect, in which case CreateHeader replaces it with Raw or Processed;
        /// the setter is private, so only this class changes it after construction.
        /// </summary>
        public EDFImportMode ImportMode { get; private set; }

        /// <summary>
        /// True when the Raw bit is set in ImportMode, whatever other bits accompany it.
        /// </summary>
        private bool RawMode
        {
            get { return ((ImportMode & EDFImportMode.Raw) > 0); }
        }

        public ImportDataProcessorEDF(string SourceFileName, string DestinationFileName,
            ImportTypeParametersBase Params, EDFImportMode ImportMode, ViewComposite TargetView)
            :
            base(SourceFileName, DestinationFileName, Params)
        {
            // The view is stored as its own Clone rather than the caller's reference; a null view
            // leaves TargetView null so the generated montage is used.
            this.ImportMode = ImportMode;
            if (TargetView != null)
                this.TargetView = TargetView.Clone() as ViewComposite;
            else
                this.TargetView = null;
        }
        /// <summary>
        /// Runs the base checks first and stops if they fail; any exception thrown while the header
        /// is built is turned into an error code and a false result instead of escaping.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            if (!base.PreProcessData(StandardMode))
                return false;

            bool b = false;
            try
            {
                b = CreateHeader();
            }
            catch (Exception)
            {
                this.ErrorCode = (EEG9ErrorCode)838874625;
                return false;
            }

            return b;
        }
        /// <summary>
        /// Taken from the session in CreateHeader; ParseAnnotations adds its occurrences here, so
        /// it must be set before any annotation record is transferred.
        /// </summary>
        protected ObjectDepository Depository = null;
        /// <summary>
        /// Time anchor for annotation timestamps: starts as the header's examination date and time
        /// and has its time of day replaced whenever an annotation text begins with a parsable
        /// time.
        /// </summary>
        DateTime CurrentDateTime = new DateTime();
        /// <summary>
        /// Onset, in seconds, of the annotation that last set CurrentDateTime; later untimed
        /// annotations are dated relative to it.
        /// </summary>
        double CurrentSecondsOffset = 0;


        /// <summary>
        /// Number of data records the header declares; the transfer reads at most this many.
        /// </summary>
        int BlockCount = 0;
        /// <summary>
        /// Sum of samples per record over all channels, so one record is this count times two bytes
        /// of 16-bit samples.
        /// </summary>
        int TotalTicksPerBlock = 0;
        /// <summary>
        /// Maps an EDF label to a channel kind, where the name part wins over the type prefix. For
        /// example, "EDF Annotations" is split by the caller into "EDF" and "Annotations" and gives
        /// Annotations, while "EEG Fp1" gives EEG_Signals through the prefix.
        /// </summary>
        private EDFChannelType GetChannelType (string ChannelType, string ChannelName)
        {
            string chanName = "";
            if (!string.IsNullOrEmpty(ChannelName))
                chanName = ChannelName.ToLower();
            EDFChannelType ct = EDFChannelType.Unknown;
            // Name matches are case-insensitive because chanName was lowered; a null or empty name
            // never matches and falls through to the prefix test.
            if ((chanName == "event") ||(chanName == "label"))
            {
                ct = EDFChannelType.Events_;
            }
            else
                if (chanName == "mtsrevent")
            {
                ct = EDFChannelType.RalvidorEvents;
            }
            else
                if (chanName == "annotations")
            {
                ct = EDFChannelType.Annotations;
            }
            // Without a name match the prefix decides; a null prefix or any prefix other than the
            // four listed gives Poly_Signals.
            if (ct == EDFChannelType.Unknown)
            {
                if (ChannelType != null)
                {
                    switch (ChannelType.ToLower())
                    {
                        case "eeg":
                            ct = EDFChannelType.EEG_Signals;
                            break;
                        case "emg":
                            ct = EDFChannelType.EMG_Signals;
                            break;
                        case "eog":
                            ct = EDFChannelType.EOG_Signals;
                            break;
                        case "resp":
                            ct = EDFChannelType.Resp_Signals;
                            break;
                        default:
                            ct = EDFChannelType.Poly_Signals;
                            break;
                    }
                }
                else
                    ct = EDFChannelType.Poly_Signals;
            }
            return ct;
        }
        /// <summary>
        /// Number of full output steps, set at the end of CreateHeader and reported through
        /// GetIterationCount.
        /// </summary>
        int Iterations = 0;
        protected bool AnnoDebugMode = false;
        

        /// <summary>
        /// Looks up the uniform for a samples-per-record count by linear search. When absent it
        /// creates one only if CreateIsAbsent is true, otherwise returns null. A new uniform's data
        /// source ID is built from the list count before insertion, so the first uniform gets
        /// ConstructID(0), the second ConstructID(1).
        /// </summary>
        EDFUniform GetUniform (int SourceTickPerChannel, bool CreateIsAbsent = true)
        {
            if (uniforms == null)
                uniforms = new List<EDFUniform>();
            foreach (EDFUniform u in uniforms)
            {
                if (u.SourceTickPerChannel == SourceTickPerChannel)
                {
                    return u;
                }
            }
            if (CreateIsAbsent)
            {
                EDFUniform u = new EDFUniform(SourceTickPerChannel);
                u.dataSource.ID = DataSource.ConstructID(uniforms.Count);
                uniforms.Add(u);
                return u;
            }
            return null;
        }
        /// <summary>
        /// Returns one above the highest UID of the given type found among the input's channels,
        /// counting only UIDs above N500HZ; with no such channel the result is N500HZ + 1.
        /// </summary>
        UID GetFreeUID (InputComposite Input, UTID uidType)
        {
            UID uid = (UID)0;
            uid = UID.N500HZ;
            foreach (InputCompositeChannel ch in Input.Channels)
            {
                if ((UIDDefaultsEx.GetType(ch.UID) == uidType) && (ch.UID > uid))
                {
                    uid = ch.UID;
                }
            }
            // Channels are incorporated before the next one is resolved, so two respiration
            // channels in a row get consecutive UIDs from this call.
            return uid + 1;
        }
        /// <summary>
        /// Reads the EDF header and builds the whole session layout: patient data, start times,
        /// input channels per data source, reference mode, import mode, output buffers and
        /// montages. It returns false with ErrorCode set for malformed numbers, zero-length signals
        /// or too many duplicate channel UIDs, and raises for a version other than "0".
        /// </summary>
        unsafe bool CreateHeader()
        {
            culture = new CultureInfo("en-US", false);
            edfFile = new EDFileDef(sourcestream);

            EDFplusHeader Header = edfFile.Header;

            // The EDF version field must read "0"; any other value raises a FileReadError through
            // the encoded exception helper.
            string Version = FixedBuffers.ReadEDFString(Header.EDFVersion, 8);
            if (Version != "0")    // version = "0"
            {
                Ralvidor.CommonData.CommonProc.RaiseEncodedException((uint)EEG9ErrorCode.FileReadError, null, null);
            }

            if (TargetGARLARADoc != null)
            {
                TargetGARLARADoc.root.ApplicationDescription = "EDF";
            }

            PatInfo = new PatientInformation();
            // The patient field is split on single spaces as "code sex birthdate name...". For
            // "P01 M X First Last" the name becomes "First Last", sex "M", the birth date is
            // skipped because it is "X", and "P01" goes to the first field.
            string PatientInformation = FixedBuffers.ReadEDFString(Header.PatientInformation, 80);
            string[] pi = PatientInformation.Split(' ');
            // Every part from the fourth onward is rejoined with single spaces, so a name
            // containing spaces survives the split.
            if (pi.Length > 3)
            {
                string name = "";
                for (int i = 3; i < pi.Length; i++)
                {
                    name = name + pi[i];
                    if (i < pi.Length - 1)
                        name = name + " ";
                }
                PatInfo.SetValue(PatInfoID.PatientName, name);
            }

            if (pi.Length > 2)
            {
                string id = pi[2];
                if (id != "X")
                    PatInfo.SetValue(PatInfoID.BirthDate, id);
            }
            // The birth date format is always recorded, even when no birth date was stored.
            PatInfo.SetValue(PatInfoIDEx.PatientBirthDateFormat, "dd.MM.yyyy");

            // With fewer than two parts the whole raw field is stored as the patient name instead.
            if (pi.Length > 1)
            {
                string id = pi[1];
                if (id != "X")
                    PatInfo.SetValue(PatInfoID.PatientSex, id);
                PatInfo.SetValue((PatInfoID)4, pi[0]);
            }
            else
            {
                PatInfo.SetValue(PatInfoID.PatientName, PatientInformation);
            }

            // дата / время исследования
            string date = FixedBuffers.ReadEDFString(Header.ExaminationDate, 8);
            string time = FixedBuffers.ReadEDFString(Header.ExaminationTime, 8);
            PatInfo.SetValue(PatInfoID.ReferenceDate, date);
            PatInfo.SetValue(PatInfoID.ReferenceTime, time);
            PatInfo.SetValue(PatInfoIDEx.StudyGUID, "65537");
            
            PatInfo.SetValue(PatInfoIDEx.StudyCode, FixedBuffers.ReadEDFString(Header.ExaminationInformation, 80));

            if (TargetGARLARADoc != null)
            {
                TargetGARLARADoc.SetPatientInformation(PatInfo);
            }

            // Record length, record count and signal count must all parse; any failure stops the
            // import as malformed before a session is created.
            BlockCount = 0;
            int ChannelsCount = 0;

            float BlockLength = 0;
            TotalTicksPerBlock = 0;
            if (!FixedBuffers.ReadEDFloat(Header.BlockLength, ref BlockLength, 8) ||
                !FixedBuffers.ReadEDFInt(Header.BlocksCount, out BlockCount, 8) ||
                !FixedBuffers.ReadEDFInt(Header.ChannelsCount, out ChannelsCount, 4))
            {
                this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                return false;
            }
            
            // The session must exist before the channel loop, as channels are incorporated into
            // its input and GetFreeUID reads them back.
            session = new Session();
            Depository = session.Depository;

            // All start times of the session share the one date and time parsed from the header.
            CurrentDateTime = EDFileDef.EDFParseDateTime(date, time);
            CurrentSecondsOffset = 0;
            session.Info.LastRecStartDateTime =
            session.Info.LocalInputStartDateTime = 
            session.Info.LocalRecStartDateTime =
            session.Info.GlobalInputStartDateTime =
            session.Info.GlobalRecStartDateTime = CurrentDateTime;
            session.Info.RegisterDateTime = CurrentDateTime;

            // Cleared whenever a stimulus channel has an unknown or conflicting referent, fails
            // UID lookup, or is a duplicate; its final value picks the import mode, secure state,
            // channel references and view.
            bool UnknownEventsArePermitted = true;
            session.Input = new InputComposite();
            ((Composite)session.Input).Commutation = null;

            ReferentOperationMode DefaultRefmode = ReferentOperationMode.RawInput;
            DataSource uniformDS = null;

            // Counter for renaming duplicate UIDs; it is shared across all channels, so each
            // candidate value is used once per file.
            int ui = 1;
            // Separator between a channel and its referent; it keeps the last detected character
            // across channels and is reused later to shorten stimulus channel names.
            char aChar = '-';
            // Common referent of the stimulus channels: starts at 999, takes the first referent
            // seen and becomes UD once two referents differ.
            UID firstGenericChannel = (UID)999;

            // Channels are visited in header order, and that order fixes each channel's sample
            // offset and its line in its data source.
            for (int i = 0; i < ChannelsCount; i++)
            {
                EDFplusChannel ch = edfFile.Channels[i];

                string chanName = ch.ChannelName;
                // слипшиеся
                string hardWare = null;
                string name = chanName;
                
                // The label is split at its first space into a type prefix and the rest, so "EEG
                // Fp1-A1" gives "EEG" and "Fp1-A1"; a label without a space is all name.
                if (!string.IsNullOrEmpty(chanName) && chanName.Contains(' '))
                {
                    int j = chanName.IndexOf(' ');
                    if (j != -1)
                    {
                        hardWare = chanName.Substring(0, j);
                        name = chanName.Substring(j, chanName.Length - j).Trim();
                    }
                }
                ch.ChannelType = GetChannelType(hardWare, name);
                
                int ticksPerBlock = ch.TicksPerBlock;

                // ch.data holds two bytes per sample, enough for the raw annotation bytes copied
                // into it during the transfer.
                int BytesPerBlock = ch.TicksPerBlock * 2;
                if (ticksPerBlock > 0)
                {
                    ch.data.SetLength(BytesPerBlock);
                }
                else
                {    // Zero length records
                    this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                    return false;
                }
                // Offset of this channel within a record's sample array. For signals of 256, 256
                // and 60 samples the offsets are 0, 256 and 512, and TotalTicksPerBlock ends at
                // 572.
                ch.SourceTickBlockOffset = TotalTicksPerBlock;
                TotalTicksPerBlock += ticksPerBlock;  // тактов с начала блока

                // Annotation channels get no data source or input channel; their bytes are only
                // parsed into occurrences during the transfer.
                if (ch.ChannelType != EDFChannelType.Annotations)
                {
                    DataSource ds = null;
                    // Only signal and event kinds get a data source, shared with every other such
                    // channel of the same samples per record.
                    if (ch.ChannelType.IsSignalOrEvents())
                    {
                        ds = GetUniform(ticksPerBlock).dataSource;
                    }
                    if (ds != null)
                    {
                        UID UIDName = (UID)999;
                        UID UIDRefName = (UID)999;

                        // если символ '-' присутствует - выделить UID имени и референта

                        // BIP: A1-P3  - биполярный де-факто стандарт записи

                        if (name.Contains('-'))
                            aChar = '-';
                        else
                            if (name.Contains('_'))
                            aChar = '_';
                        else
                            if (name.Contains('+'))
                            aChar = '+';
                        else
                            if (name.Contains('|'))
                            aChar = '|';
                        else
                            if (name.Contains('#'))
                            aChar = '#';
                        else
                            if (name.Contains('('))
                            aChar = '(';
                        else
                            if (name.Contains(')'))
                            aChar = ')';
                        else
                            if (name.Contains(':'))
                            aChar = ':';
                        // The separator chain above keeps the first character found in the listed
                        // order; if none is present, aChar stays as it was for the previous
                        // channel.
                        string displayName = "";
                        try
                        {
                            // Respiration channels get a fresh RESP UID and the mark uses the
                            // fixed MARK UID; other labels are looked up by name.
                            if (ch.ChannelType == EDFChannelType.Resp_Signals)
                            {
                                UIDName = this.GetFreeUID(session.Input, UTID.RESP);
                                UIDRefName = (UID)991;
                                displayName = name;
                            }
                            else
                                if (ch.ChannelType == EDFChannelType.RalvidorEvents)
                            {
                                UIDName = UID.MARK;
                                UIDRefName = (UID)991;
                                displayName = "EVENT";
                            }
                            else
                                if (!name.Contains(aChar))
                        {
                            UIDName = UIDDefaultsEx.GetUIDByName(name);
                            UIDRefName = (UID)991;
                            displayName = name;
                        }
                        else
                        {
                            // The part before the separator gives the channel UID and the part
                            // after gives the referent, so "Fp1-A1" resolves "Fp1" and "A1".
                            string []subNames =name.Split(aChar);
                            UIDName = UIDDefaultsEx.GetUIDByName(subNames[0]);
                            UIDRefName = UIDDefaultsEx.GetUIDByName(subNames[1]);
                            displayName = name;
                        }

                            // These label checks run after the lookup and override the channel UID
                            // it produced.
                            if (name.Contains("A1-A2"))
                            {
                                UIDName = UID.VEOG;
                            }
                            if ((name.Contains("ECG") || name.Contains("EKG")))
                            {
                                UIDName = GetFreeUID(session.Input, UTID.RESP);
                            }

                        }
                        catch (Exception)
                        {
                            // Any exception in the resolution above gives the fixed fallback UIDs
                            // and rules out unknown events for the whole file.
                            UIDName = (UID)700;
                            UIDRefName = (UID)991;
                            UnknownEventsArePermitted = false;
                        }
                        // A label that resolved to UD gets the fallback UID 701, unless its
                        // display name starts with "audio" or "video".
                        if (UIDName == UID.UD)
                        {
                            UIDName = (UID)701;
                            if (!string.IsNullOrEmpty(displayName))
                            {
                                string lowDisplayName = displayName.ToLower();
                                if (lowDisplayName.StartsWith("audio"))
                                    UIDName = UID.ASYS;
                                if (lowDisplayName.StartsWith("video"))
                                    UIDName = UID.VSYS;
                            }
                        }

                        // Channel UIDs X1A1 and X1A2 are remapped to A1REF and A2REF.
                        if (UIDName == UID.X1A1)
                            UIDName = UID.A1REF;
                        else
                            if (UIDName == UID.X1A2)
                            UIDName = UID.A2REF;

                        if (UIDRefName == UID.VEOG)
                            UIDRefName = UID.A1A2;

                        // Only stimulus-type channels vote on the common referent; the first of
                        // them also fixes uniformDS, the data source that receives the MARK
                        // channel.
                        if (UIDDefaultsEx.GetType(UIDName) == UTID.STIMULUS) //  первый приоритетнее
                        {
                            if (uniformDS == null)
                                uniformDS = ds;
                            if (UIDRefName == UID.UD)
                            {
                                UnknownEventsArePermitted = false;
                            }
                            else
                                if (firstGenericChannel != UID.UD)
                            {
                                if (firstGenericChannel == (UID)999)
                                    firstGenericChannel = UIDRefName;
                                else
                                    if (firstGenericChannel != UIDRefName)
                                    firstGenericChannel = UID.UD;

                            }
                        }
                        // If the UID already exists on this data source, candidates 701, 702 and
                        // onward are tried until one is free; once the counter passes 128 the
                        // import fails with ChannelNumberOverflow.
                        UID UIDNameRef = UIDName;
                        if (session.Input.GetChannel(UIDNameRef, ds.ID) != null)
                        {
                            do
                            {
                                UIDNameRef = (UID)(700 + (ui++));
                            }
                            while ((ui <= 128) && (session.Input.GetChannel(UIDNameRef, ds.ID) != null));
                            if (ui > 128)
                            {
                                this.ErrorCode = EEG9ErrorCode.ChannelNumberOverflow;
                                return false;
                            }
                            if (UIDDefaultsEx.GetType(UIDName) == UTID.STIMULUS)
                                UnknownEventsArePermitted = false;
                        }

                        // New channels are 16-bit with zero calibration gain and offset; their
                        // RefMode is still RawInput here and is overwritten in the montage loop
                        // below.
                        InputCompositeChannel ich = new InputCompositeChannel(UIDNameRef);
                        ich.DataSourceID = ds.ID;
                        // The next free line of the data source becomes both the input channel's
                        // index and the EDF channel's destination, so the transfer writes each
                        // sample to the line its channel owns.
                        ich.DataIndex = ds.Lines;
                        ich.Align = (GenericAlign)0;
                        ich.BitsPerSample = 16;
                        ich.CalGain = 0;
                        ich.CalOffset = 0;

                        ich.Registered = 1;

                        // The mark channel stays raw with its own unit code; every other channel
                        // is taken as microvolts.
                        if (ich.UID == UID.MARK)
                        {
                            ich.RefMode = ReferentOperationMode.RawInput;
                            ich.Units = (MeasureUnits)99;
                        }
                        else
                        {
                            ich.RefMode = DefaultRefmode;
                            ich.Units = MeasureUnits.micro; // uV
                        }
                        ich.UnitsPerSample = 1;
                        ich.Name = displayName;

                        ch.DestinationDataIndex = ds.Lines;  // берем следующий канал
                        ds.Lines += 1;
                        session.Input.IncorporateChannel(ich);
                    }
                }
            }

            // Makes sure the data source of the stimulus channels has a MARK channel, appending
            // one as its last line if none was created from the file.
            if (uniformDS != null)
            {
                InputCompositeChannel ich = (InputCompositeChannel)session.Input.GetChannel(UID.MARK, uniformDS.ID);
                if (ich == null)
                {
                    ich = new InputCompositeChannel(UID.MARK);
                    ich.DataSourceID = uniformDS.ID;
                    ich.DataIndex = uniformDS.Lines++;
                    ich.RefMode = ReferentOperationMode.NonApplicable;
                    session.Input.IncorporateChannel(ich);
                }
            }


            // Without a stimulus referent, or with conflicting ones, unknown events are ruled out;
            // otherwise the common referent selects the default reference mode.
            if (firstGenericChannel == (UID)999 || firstGenericChannel == UID.UD)
            {
                UnknownEventsArePermitted = false;
            }
            else
            {
                switch (firstGenericChannel)
                {
                    case 0:
                        DefaultRefmode = (ReferentOperationMode)((int)ReferentOperationMode.LeRe | (int)ReferentMode.N1REF);
                        break;
                    case UID.X1A1:
                    case UID.A1REF:
                        DefaultRefmode = (ReferentOperationMode)((int)ReferentOperationMode.LeRe | (int)ReferentMode.A1REF);
                        break;
                    case UID.X1A2:
                    case UID.A2REF:
                        DefaultRefmode = (ReferentOperationMode)((int)ReferentOperationMode.LeRe | (int)ReferentMode.A2REF);
                        break;
                    case UID.A1A2:
                        DefaultRefmode = (ReferentOperationMode)((int)ReferentOperationMode.LeRe | (int)ReferentMode.AAREF);
                        break;
                    case (UID)991:
                        DefaultRefmode = ReferentOperationMode.RawInput;
                        break;
                    default:
                        DefaultRefmode = ReferentOperationMode.RawInput;
                        // An EEG referent that is not itself a channel of uniformDS cannot be
                        // used, so it is replaced by 991 and the mode stays RawInput.
                        if ((uniformDS != null) && (firstGenericChannel.IsEEG()))
                        {
                            if (session.Input.GetChannel(firstGenericChannel, uniformDS.ID) == null)
                            {
                                firstGenericChannel = (UID)991;
                                DefaultRefmode = ReferentOperationMode.RawInput;
                            }
                        }
                        break;
                }
            }

            // Detect resolves to Raw when unknown events are permitted and to Processed otherwise;
            // an explicit mode from the caller is kept.
            if (ImportMode == EDFImportMode.Detect)
            {
                if (UnknownEventsArePermitted)
                    ImportMode = EDFImportMode.Raw;
                else
                    ImportMode = EDFImportMode.Processed;
            }

            // When unknown events are permitted, stimulus channel names lose their referent
            // suffix, so "Fp1-A1" becomes "Fp1", using the last separator detected.
            ProcessingSecureState rs = ProcessingSecureState.Raw;
            if (UnknownEventsArePermitted)
            {
                rs = ProcessingSecureState.Processed;

                foreach (InputCompositeChannel ich in session.Input.Channels)
                {
                    if (UIDDefaultsEx.GetType(ich.UID) == UTID.STIMULUS)
                    {
                        string[] parts = ich.Name.Split(aChar);
                        if (parts.Length > 1)
                            ich.Name = parts[0];
                    }
                }
            }
            session.Input.State = rs;

            // Records per output step aim at 120 seconds of data, clamped to 1 through 600. With 1
            // s records this is 120; with 3600 records Iterations is then 30.
            int iterations = (int)(120.0f / BlockLength);

            if (iterations <= 0)
                iterations = 1;
            if (iterations > 600)
                iterations = 600;
            Iterations = Ralvidor.CommonData.CommonProc.FloorDown(BlockCount / iterations);

            // Sizes each uniform's output buffer for one step. With 256 samples per record,
            // decimation factor 1, 120 records per step and 19 lines, OutDataTicksCount is 30720
            // and the buffer holds 583680 samples.
            foreach (EDFUniform u in uniforms)
            {
                MatrixDataType MDType = MatrixDataType.DoubleType;
                u.dataSource.DataType = MDType;

                // Output samples per record after decimation; a factor of 2 turns 256 source
                // samples into 128.
                u.DestinationTickPerChannel = u.SourceTickPerChannel / u.DecimationFactor;

                int validChannelCount = u.dataSource.Lines;

                u.OutDataTicksCount = u.DestinationTickPerChannel * iterations;
                int requiredOutLength = u.OutDataTicksCount * validChannelCount;
                int OutLength = 1;

                // The byte length is the sample count times the element size chosen by data type;
                // DataType was just set to DoubleType, so the DoubleType branch applies.
                if (u.dataSource.DataType == MatrixDataType.ShortType)
                    OutLength = requiredOutLength * 2;
                else
                    if (u.dataSource.DataType == MatrixDataType.DoubleType)
                    OutLength = requiredOutLength * 4;
                else
                        if (u.dataSource.DataType == MatrixDataType.FloatType)
                    OutLength = requiredOutLength * 4;                
                // Rate in hertz, truncated to an integer: 256 samples per 1 s record give 256, and
                // 250 per 2 s record give 125.
                int samplingFrequency = (int)(u.DestinationTickPerChannel / BlockLength);
                u.dataSource.SamplingFrequency = samplingFrequency;

                // A uniform with no lines is not added to the input, though its buffer is still
                // sized.
                if (validChannelCount > 0)
                {
                    u.dataSource.DeployMatrixWindow(samplingFrequency, true);
                    u.dataSource.TotalExpandedSampleCount = u.DestinationTickPerChannel * BlockCount;
                    session.Input.AddDataSource(u.dataSource);
                }
                // Transfer writes start at the front of the buffer.
                u.OutData.SetLength(OutLength);
                u.OutDataTicksOffset = 0;
            }

            // Default montage built from the input channels; it always becomes ViewOriginal and is
            // the session view unless the caller's view is used.
            ViewComposite TargetMontage = new ViewComposite();
            TargetMontage.Commutation = null;
            TargetMontage.Parameters.Name = "EDF montage";
            TargetMontage.Parameters.Thumbnail = "Montage01_32";

            // The master group supplies default gain, filters and sensitivity for the montage
            // channels.
            LeadGroup mastergroup = TargetMontage.GroupManager.GetMasterGroup();     // параметры по умолчанию
            if (mastergroup != null)
            {
                mastergroup.Gain = GainCode.x7;
                mastergroup.HighCut = new SoftFilter(70);
                mastergroup.LowCut = new SoftFilter(1.6);
                mastergroup.Notch = new SoftFilter(50, 5, FilterFlags.IIR);
                mastergroup.Inverted = false;
                mastergroup.SensitivityLocked = false;
            }

            // Every input channel gets the final default reference mode, replacing the RawInput
            // set during the channel loop.
            foreach (InputCompositeChannel ch in session.Input.Channels)
            {
                UTID UIDType = UIDDefaultsEx.GetType(ch.UID);
                ch.RefMode = DefaultRefmode;
                UID r = (UID)991;
                // Stimulus channels are shown against the common referent only when unknown events
                // are permitted; voltage, covariance and respiration channels use 991, and all
                // other types are left out of the montage.
                if (UIDType == UTID.STIMULUS)
                {
                    if (UnknownEventsArePermitted)
                        r = firstGenericChannel; // определился первый референт
                }
                else
                    switch (UIDType)
                {
                    case UTID.VOLTAGE:
                    case UTID.VOLCOV:
                    case UTID.RESP:
                        break;
                    default:
                        continue;
                }

                // The display name is derived from the channel and referent UIDs against the input
                // rather than copied from the EDF label.
                ViewCompositeChannel tch = new ViewCompositeChannel(ch.UID, r, null); 
                tch.Name = UIDNameExtentions.DiscoverName(tch.UID, tch.REF_UID, session.Input, null, 0); 
                TargetMontage.Channels.Add(tch);
            }

            // The caller's view is used only when unknown events are permitted and a view was
            // given; otherwise the generated montage is cloned.
            if (UnknownEventsArePermitted && TargetView != null)
            {
                session.View = TargetView.Clone() as ViewComposite;
            }
            else
                session.View = TargetMontage.Clone() as ViewComposite;

            session.ViewOriginal = TargetMontage.Clone() as ViewComposite;

            return this.ConcludeDestinationGARLARAHeader(session);
        }

        /// <summary>
        /// Reports the full steps counted in CreateHeader plus two.
        /// </summary>
        protected override int GetIterationCount()
        {
            return Iterations + 2;
        }

        /// <summary>
        /// Reads the records in sequence into one buffer sized for a whole record and hands its
        /// 16-bit view to TransferDataBlock. It writes after each record, stops early on a short
        /// read, cancellation or a false block result, and always ends with a forced write that
        /// flushes partial buffers.
        /// </summary>
        protected override bool TransferData()
        {
            UnionArray blockdata = new UnionArray();
            int BytesPerBlock = this.TotalTicksPerBlock * 2;

            blockdata.SetLength(BytesPerBlock);
            for (int b = BlockCount, i = 0; i < b; i++)
            {
                int got = 0, n;
                // Stream reads may return fewer bytes than asked, so reading repeats until the
                // record is complete or the stream ends.
                while (got < blockdata.data_byte.Length &&
                    (n = sourcestream.Read(blockdata.data_byte, got, blockdata.data_byte.Length - got)) > 0)
                    got += n;
                // A partial last record is dropped, and the loop falls through to the final forced
                // write.
                if (got < blockdata.data_byte.Length)
                    break;
                bool b1 = true;
                try
                {
                    b1 = TransferDataBlock(blockdata.data_short);
                }
                catch (Exception)
                {
                    this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                    return false;
                }
                // Cancellation or a false block result ends the loop but still flushes what was
                // gathered.
                if (!b1 || Cancelled)
                {
                    break;
                }
                if (!WriteData(false))
                    return false;
            }
            return WriteData(true);
        }

        /// <summary>
        /// After each record advances every uniform's buffer position by one record's output
        /// samples. A buffer is written and reset once its byte size matches the buffer length, or
        /// at any position when Forced. A progress step is reported when any buffer was flushed.
        /// </summary>
        bool WriteData(bool Forced)
        {
            bool rslt = true;
            try
            {
                bool forceResult = false;
                foreach (EDFUniform u in uniforms)
                {
                    // A forced call does not advance, since no new record was added since the last
                    // call.
                    if (!Forced)
                    {
                        u.OutDataTicksOffset = u.OutDataTicksOffset + u.DestinationTickPerChannel;
                    }
                    // Bytes filled so far. With 30720 samples per step, 19 lines and 4 bytes per
                    // sample, a full buffer is 2334720 bytes, reached after the 120th record.
                    int actualSize = u.OutDataTicksOffset * u.dataSource.Lines * u.dataSource.BytesPerSample;
                    if ((actualSize == u.OutData.data_byte.Length) || Forced)
                    {
                        u.OutDataTicksOffset = 0;
                        // An empty buffer (a forced flush right after a full step) has nothing to write.
                        if (u.dataSource != null && TargetGARLARADoc != null && actualSize > 0)
                        {
                            // A forced flush writes only the filled bytes, not the whole buffer.
                            int count = u.OutData.data_byte.Length;
                            if (actualSize < count)
                                count = actualSize;  // forsed
                            GARLARADocument.WriteToBinaryError err = TargetGARLARADoc.WriteToBinary(u.dataSource, u.OutData.data_byte, count);
                            if (err != GARLARADocument.WriteToBinaryError.AllOk)
                            {
                                this.ErrorCode = EEG9ErrorCode.WriteToFileError;
                                rslt = false;
                            }
                        }
                        // Any flushed uniform, or any forced call, advances the progress meter
                        // once for this call.
                        forceResult = true;
                    }
                    else
                        if (u.OutDataTicksOffset > u.OutData.data_byte.Length)
                    {
                        this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                        return false;
                    }
                }
                if (forceResult)
                {
                    FireProgressMeterCommand(ProgressMeterCommand.AdvanceAndUpdate, 0, null);
                }
            }
            catch (Exception)
            {
                this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                return false;
            }
            return rslt;
        }

        /// <summary>
        /// Copies one record into the output buffers. Each signal sample is scaled from the digital
        /// to the physical range and stored, interleaved by line, at its channel's line after the
        /// samples already in the current step. Mark samples are stored unscaled, and annotation
        /// channels are parsed as text. It returns true even when cancelled part way.
        /// </summary>
        protected bool TransferDataBlock(short[] blockdata)
        {
            float physicalValue = 0;
            for (int i = 0; i < edfFile.Channels.Length; i++)
            {
                EDFplusChannel ch = edfFile.Channels[i];
                int ticksPerBlock = ch.TicksPerBlock;
                int sourceTickOffset = ch.SourceTickBlockOffset;

                if (ch.ChannelType.IsSignalOrEvents())
                {

                    EDFUniform u = GetUniform(ticksPerBlock);
                    DataSource ds = u.dataSource;
                    if (ds.DataType == MatrixDataType.DoubleType)
                    {
                        // Output layout is interleaved by line, so sample j of a line lands at
                        // (OutDataTicksOffset + j) times Lines plus the line index.
                        for (int j = 0; j < ticksPerBlock; j++)
                        {
                            short sourceValue = blockdata[sourceTickOffset + j];
                            switch (ch.ChannelType)
                            {
                                // Mark samples are stored without scaling, masked to 0 through
                                // 65535, so a raw value of -1 is stored as 65535.
                                case EDFChannelType.RalvidorEvents:
                                    // 16-digital events
                                    int ix2 = ch.DestinationDataIndex;
                                    if (ix2 >= 0 && ix2 < ds.Lines)
                                    {
                                        int pos2 = j * ds.Lines + ix2;
                                        int wpos2 = u.OutDataTicksOffset * ds.Lines;

                                        // Both bounds checks compare the write position against
                                        // OutDataTicksCount times the line count, the number of
                                        // samples the buffer holds across all lines.
                                        if ((pos2 >= 0) && wpos2 + pos2 < u.OutDataTicksCount * ds.Lines)
                                        {
                                            u.OutData.data_float[wpos2 + pos2] = (sourceValue & 0xFFFF);
                                        }
                                    }
                                    break;

                                default:
                                    // Linear map from the digital range to the physical range:
                                    // with digital 0..1000 and physical 0..100, a raw 250 becomes
                                    // 25.
                                    physicalValue = ch.PhysicalMinimum + (ch.PhysicalMaximum - ch.PhysicalMinimum) *
                                        (sourceValue - ch.DigitalMinimum) / (ch.DigitalMaximum - ch.DigitalMinimum);
                                    int ix = ch.DestinationDataIndex;
                                    if (ix >= 0 && ix < ds.Lines)
                                    {
                                        // Same interleaved position as for marks; writes beyond
                                        // the buffer are skipped.
                                        int pos = j * ds.Lines + ix;
                                        int wpos = u.OutDataTicksOffset * ds.Lines;

                                        if ((pos >= 0) && wpos + pos < u.OutDataTicksCount * ds.Lines)
                                        {
                                            u.OutData.data_float[wpos + pos] = physicalValue;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                    if (ch.ChannelType == EDFChannelType.Annotations)
                {
                    // Samples are copied back into the channel's own buffer so its byte view holds
                    // the raw annotation bytes in file order.
                    for (int j = 0; j < ticksPerBlock; j++)
                    {
                        short sourceValue = blockdata[sourceTickOffset + j];
                        ch.data.data_short[j] = sourceValue;
                    }

                    // Annotation times are converted to ticks with the first uniform's sampling
                    // frequency, whatever the rate of the other sources.
                    ParseAnnotations(ch.data.data_byte, uniforms[0].dataSource.SamplingFrequency);
                }
                // Cancellation stops the channel loop, leaving the rest of this record
                // unprocessed.
                if(Cancelled)
                {
                    break;
                }
            }
            return true;
        }
        /// <summary>
        /// Parses a decimal number by splitting at '.', reading the integer part with int.TryParse
        /// and adding or subtracting the fraction by the sign of the integer text. "+12.25" gives
        /// 12.25 and "-0.5" gives -0.5 though the integer part is 0. It returns false only when the
        /// integer part fails, as for "" or "-"; an unparsable fraction leaves the integer value.
        /// </summary>
        bool ParseNumber (string s, out double result)
        {
            result = 0.0;
            string[] digits = s.Split('.');
            if (digits.Length > 0)
            {
                int iInt = 0;
                if (int.TryParse (digits[0], out iInt))
                {
                    result = iInt;
                    bool negative = digits[0].StartsWith("-");
                    if (digits.Length > 1)
                    {
                        int iIntAfterDot = 0;
                        string height = digits[1];
                        double coeff = Math.Pow(10, height.Length);
                        if (int.TryParse(digits[1], out iIntAfterDot))
                        {
                            if (negative)
                                result = result - (((double)iIntAfterDot) / coeff);
                            else
                                result = result + (((double)iIntAfterDot) / coeff);
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Scans one record's annotation bytes, which must start with '+' or '-'. Each
        /// zero-terminated run is split into onset, duration and text and becomes a
        /// GraphicOccurrence in Depository. Scanning stops at a zero byte right after a terminator
        /// or at the end of the array.
        /// </summary>
        void ParseAnnotations(byte[] anno, int SamplingFrequency)
        {
            if (anno != null)
            {
                if ((anno[0] == '+') || (anno[0] == '-'))
                {
                    int i = 0;
                    int annoBeginPos = 0;
                    int prevpos = 0;
                    while (i < anno.Length)
                    {
                        // A run ends at a zero byte or at the last byte of the array.
                        if ((anno[i] == 0) || (i == anno.Length - 1))
                        {
                            // prevpos is one past the byte last visited, so the slice passed
                            // covers the TAL up to and including its terminator.
                            List<string> LS = SplitAnnotation(anno, annoBeginPos, prevpos, SamplingFrequency);

                            // At least onset, duration and one text field are required;
                            // SplitAnnotation supplies a duration placeholder when the file gives
                            // none.
                            if (LS.Count > 2)
                            {
                                bool timedEventAcceptable = false;
                                double delay = 0;
                                double duration = 0;
                                string text = "";
                                string test = LS[0];
                                // An onset that fails ParseNumber drops the whole annotation.
                                if (test.StartsWith("+") || test.StartsWith("-"))
                                {
                                    if (ParseNumber(test, out delay))
                                        timedEventAcceptable = true;
                                    if (timedEventAcceptable)
                                    {
                                        test = LS[1];
                                        // A placeholder or missing duration fails to parse and
                                        // leaves the duration at 0, so no tail is attached.
                                        ParseNumber(test, out duration);
                                    }
                                    if (timedEventAcceptable)
                                    {
                                        // The text fields are joined with single spaces into one
                                        // label.
                                        for (int LSi = 2; LSi < LS.Count; LSi++)
                                        {
                                            if (!string.IsNullOrEmpty(text))
                                                text = text + " ";
                                            text = text + LS[LSi];
                                        }
 
                                        // отделяем время возможно дата / время
                                        bool bTime = false;
                                        // A label starting with a digit is tested for a leading
                                        // time, with a following "AM" or "PM" token appended
                                        // without a space, so "10:15:00 PM Lights off" tests
                                        // "10:15:00PM".
                                        if (text.Length > 1)
                                        {
                                            if (char.IsDigit(text[0]))
                                            {
                                                string[] LText = text.Trim().Split(' ');
                                                int timePos = 0;
                                                string Time = "";
                                                if (LText.Length > 0)
                                                {
                                                    Time = LText[0];
                                                    timePos = 0;
                                                    if (LText.Length > 1)
                                                    {
                                                        if ((LText[1] == "AM") || (LText[1] == "PM"))
                                                        {
                                                            Time = Time + LText[1];
                                                            timePos = 1;
                                                        }
                                                    }
                                                }
                                                DateTime tm;
                                                // A parsable time keeps the anchor's date but takes
                                                // its hour, minute and second, and the label keeps
                                                // only the words after the time.
                                                if (DateTime.TryParse(Time, out tm))
                                                {
                                                    CurrentDateTime = new DateTime(CurrentDateTime.Year,
                                                        CurrentDateTime.Month, CurrentDateTime.Day, tm.Hour, tm.Minute, tm.Second);
                                                    StringBuilder sb = new StringBuilder();
                                                    for (int s = timePos + 1; s < LText.Length; s++)
                                                    {
                                                        if (sb.Length > 0)
                                                            sb.Append(" ");
                                                        sb.Append(LText[s]);
                                                    }
                                                    text = sb.ToString();
                                                    bTime = true;
                                                }
                                            }
                                        }

                                        if (timedEventAcceptable)
                                        {
                                            // Timed labels become internal events and others
                                            // become user items.
                                            GlobalOccurrenceType OccType = GlobalOccurrenceType.UserCalcItemLong;
                                            if (bTime)
                                                OccType = GlobalOccurrenceType.Internalevent;

                                            GraphicOccurrence oc = new GraphicOccurrence(OccType);
                                            oc.Name = "";
                                            switch (OccType)
                                            {
                                                case GlobalOccurrenceType.UserHintLong:
                                                    oc.DispStyle = OccurrenceDisplayStyle.FlagDown | OccurrenceDisplayStyle.LongtailUp;
                                                    oc.LinkMode = LabelLinkMode.CapturingYline;
                                                    oc.BackColor = (uint)Color.LightGray.ToArgb();
                                                    break;
                                                case GlobalOccurrenceType.Internalevent:
                                                    oc.DispStyle = (OccurrenceDisplayStyle)4384;
                                                    oc.BackColor = (uint)Color.LightGray.ToArgb();
                                                    break;
                                                default:
                                                    oc.LinkMode = LabelLinkMode.OnBegining;
                                                    oc.DispStyle = OccurrenceDisplayStyle.FlagDown | OccurrenceDisplayStyle.LongtailUp;
                                                    break;
                                            }
                                            oc.SetDefaultAttributes();
                                            oc.Text = text;
                                            // The delay in seconds times the value passed as
                                            // SamplingFrequency gives the offset in ticks. For
                                            // example, a delay of 2.5 with 256 gives 640: the
                                            // caller passes the first signals' rate.
                                            oc.ExpandedOffset = (long)(delay * SamplingFrequency);
                                            if (bTime)
                                            {
                                                // A timed label resets the anchor to its onset; an
                                                // untimed one is dated from the anchor, so with the
                                                // anchor at onset 100 and 10:15:00, an onset of 130
                                                // gives 10:15:30.
                                                oc.AbsoluteDateTime = CurrentDateTime;
                                                CurrentSecondsOffset = delay;
                                            }
                                            else
                                                oc.AbsoluteDateTime = CurrentDateTime.AddSeconds(delay - CurrentSecondsOffset);
                                            // A positive duration adds a tail of duration times
                                            // the rate in ticks; 4 s at 256 Hz gives 1024 ticks
                                            // after the start.
                                            if (duration > 0)
                                            {
                                                oc.Tail = new OccurrenceTail();
                                                oc.Tail.ExpandedOffsetStart = oc.ExpandedOffset;
                                                oc.Tail.ExpandedOffsetStop = oc.ExpandedOffset + ((long)(duration * SamplingFrequency));
                                                oc.Tail.IntervalState = 3;
                                                oc.LinkMode = LabelLinkMode.CapturingYline;
                                            }
                                            Depository.Occurrences.Add(oc);
                                            timedEventAcceptable = false;
                                        }
                                    }
                                }
                            }
                            // Moves past the terminator; a second zero there marks the padding
                            // after the last annotation and ends the scan, otherwise the next
                            // annotation starts at this byte.
                            i++;
                            if ((i >= anno.Length - 1) || (anno[i] == 0))
                                break;
                            annoBeginPos = i;
                        }
                        i++;
                        prevpos = i;
                    }
                }
            }
        }
        /// <summary>
        /// Splits bytes from Start up to Stop into UTF-8 fields at byte 21, byte 20, a zero byte or
        /// the array's last byte, skipping empty fields. Without a byte 21 and with two or more
        /// fields, "-" is inserted as the second field so the duration slot always holds something.
        /// </summary>
        unsafe List<string> SplitAnnotation (byte []anno, int Start, int Stop, int SamplingFrequency)
        {
            List<string> result = new List<string>();
            int i = Start;
            int b = Start;
            bool bTimed = false;
            for (; i < Stop; i++)
            {
                byte c = anno[i];
                if (c == 21)
                    bTimed = true;
                if ((c == 21) || (c == 20) || (c == 0) ||  (i == anno.Length - 1))
                {
                    // The field from b up to the separator is decoded only when it has at least
                    // one byte.
                    if (i >= b + 1)
                    {
                        string s = null;
                        fixed(byte *pAnno = &anno[0])
                        {
                            s = FixedBuffers.ReadCPPString(pAnno, b, i, Encoding.UTF8);
                        }
                        result.Add(s);
                    }
                    // Together with the loop's own increment this moves two bytes on, so the byte
                    // just after a separator starts the next field and is not itself tested as a
                    // separator.
                    ++i;
                    b = i;
                }
            }
            // Byte 21 follows the onset only when a duration is given, so its absence means the
            // second field is already text.
            if (!bTimed)
            {
                if (result.Count > 1)
                {
                    result.Insert(1, "-");
                }
            }
            return result;
        }
    }
}
