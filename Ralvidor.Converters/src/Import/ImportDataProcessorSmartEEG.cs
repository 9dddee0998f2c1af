using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// Import processor for Smart files. Most per-file state lives in private fields:
    /// PreProcessData and ProcessHeader set them, TransferData and the packet decoders change them,
    /// and PostProcessHeader reads them. The stages must therefore run in that order on one
    /// instance.
    /// </summary>
    public class ImportDataProcessorSmartEEG : ImportBase
    {
        /// <summary>
        /// One entry per packet read that reported an error. TransferData adds the entries and
        /// PostProcessHeader turns each into a marker placed at Offset.
        /// </summary>
        private class PacketProcessError
        {
            /// <summary>
            /// The only constructor call in this file passes 0 for Code and Count, so only Offset
            /// carries information. Offset is a sample position, computed as PacketCount *
            /// Resolution when the entry is created.
            /// </summary>
            public int Code;
            public long Offset;
            public long Count;

            public PacketProcessError(int Code, long Offset, long Count)
            {
                this.Code = Code;
                this.Offset = Offset;
                this.Count = Count;
            }
        }

        /// <summary>
        /// Written as its decimal string into the ExaminationType field of the extracted patient
        /// information.
        /// </summary>
        private const int EXAMINATION_TYPE_EEG = 65537;

        /// <summary>
        /// Candidate profiles that are searched only when the file has no embedded commutation
        /// block and the device version is one of the two INT4 versions.
        /// </summary>
        private List<CommutationProfile> CommProfileList = null;
        /// <summary>
        /// If this is still null when ProcessHeader runs, ProcessHeader builds a default Smart EEG
        /// description from the file's device version. Later code reads its Resource as a
        /// Resource_MultiChannel.
        /// </summary>
        private DeviceDescription DevDesc = null;



        /// <summary>
        /// A view supplied by the caller; when set, it replaces both the view embedded in the file
        /// and the generated default view.
        /// </summary>
        private ViewComposite AlternateView = null;
        /// <summary>
        /// A profile supplied by the caller; when set, it is applied last and wins over the
        /// embedded, generated and list-matched profiles.
        /// </summary>
        private CommutationProfile AlternateCommutationProfile = null;


        /// <summary>
        /// Created and filled by PreProcessData. ProcessHeader, TransferData and PostProcessHeader
        /// all read from it, so those calls need PreProcessData to have succeeded first.
        /// </summary>
        public SmartEEGFile SmartFile { get; private set; }

        /// <summary>
        /// Only stores the profile list; the source is not opened here. The file is read from
        /// PreProcessData onward.
        /// </summary>
        public ImportDataProcessorSmartEEG(string SourceFileName, string DestinationFileName,
        ImportTypeParametersBase Params = null,
        List<CommutationProfile> CommProfileList = null) : base(SourceFileName, DestinationFileName, Params)
        {
            this.CommProfileList = CommProfileList;
            DevDesc = null;
        }


        /// <summary>
        /// The three setters take effect only if called before PreProcessData, because
        /// ProcessHeader reads these fields while it builds the session.
        /// </summary>
        public void SetDeviceDescription(DeviceDescription DevDesc)
        {
            this.DevDesc = DevDesc;
        }
        public void SetAlternateView(ViewComposite view)
        {
            AlternateView = view;
        }
        public void SetAlternateCommutationProfile(CommutationProfile profile)
        {
            AlternateCommutationProfile = profile;
        }

        /// <summary>
        /// Reads the Smart header, derives the recording length, the chunk length and the progress
        /// divider, and then builds the session. It returns false if the base step, the header read
        /// or ProcessHeader fails.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            if (!base.PreProcessData(StandardMode))
                return false;

            bool debug = DebugMode;
            int WriteSecondsTotal;
            try
            {
                // A new SmartEEGFile is created on every call. If ReadHeader returns false, the
                // method returns false without setting ErrorCode here.
                SmartFile = new SmartEEGFile();
                if (!SmartFile.ReadHeader(sourcestream))
                    return false;
            }
            catch (Exception ex)
            {
                // The exception text is mapped through ConvertErrorCode. Any text that maps to
                // UnknownError is reported as NorSuchFileOrCorrupted instead.
                ErrorCode = ConvertErrorCode(ex.Message);
                ErrorMessage = SourceFileName + "\n" + ex.Message;
                if (ErrorCode == Essentials.EEG9ErrorCode.UnknownError)
                    ErrorCode = Essentials.EEG9ErrorCode.NorSuchFileOrCorrupted;
                return false;
            }

            // Recording length in whole seconds, truncated by integer division. Example: 150000
            // packets × Resolution 2 / 500 Hz = 600 s.
            WriteSecondsTotal = (SmartFile.GetPackageCount() * SmartFile.Resolution) / SmartFile.SamplingFrequency;


            // The event spreader is tied to the file's sampling frequency. ProcessDataPackage
            // feeds it the raw event word of every packet that has an event channel.
            EventSP = new Essentials.Format.Smart.DataEventSpreader(SmartFile.SamplingFrequency, 5);

            // A file reporting 8 data chips uses the 64-channel gain decoder; every other chip
            // count uses the base decoder.
            if (SmartFile.DataChipCount == 8)
                gainDecoder = new Converters.Smart.GainDecoder64();
            else
                gainDecoder = new Converters.Smart.GainDecoder();

            // The decoder's arrays are created here, before any packet can reach CheckGains or
            // ApplyCorrection.
            gainDecoder.CreateArrays();


            // Chunk length in seconds grows with the recording: above 3600 s it is 120, above 600
            // s it is 30, otherwise 10. For example, 7200 s gives 120 and exactly 600 s stays at
            // 10.
            WriteSecondsCount = 10;
            if (WriteSecondsTotal > 3600)
            {
                WriteSecondsCount = 120;
            }
            else if (WriteSecondsTotal > 600)
            {
                WriteSecondsCount = 30;
            }

            // Multiplies the divider by 5 until fewer than 300 progress steps remain. Example:
            // 40000 s with 120 s chunks gives 333 at divider 1, then 66 at divider 5. Each pass
            // divides by a larger number, so the loop ends, and a length of 0 breaks on the first
            // pass.
            int IterDiv = 1;
            while (true)
            {
                IterationsCount = WriteSecondsTotal / (WriteSecondsCount * IterDiv);
                if (IterationsCount < 300)
                    break;
                IterDiv *= 5;
            }

            // Very short files get a divider ten times larger. Example: 50 s with 10 s chunks
            // gives 5 steps, so the divider becomes 10 and only the first chunk fires a progress
            // update.
            if (IterationsCount < 10)
                IterDiv *= 10;

            // TransferData fires a progress update on chunk 0 and on every chunk whose number is a
            // multiple of this value.
            IterationsDivider = IterDiv;


            // Header parsing and session construction run only after the chunk and progress values
            // are in place.
            return ProcessHeader();
        }

        /// <summary>
        /// The footer is read before PostProcessHeader because the stop cause taken from it is used
        /// there. The method returns true no matter what PostProcessHeader finds.
        /// </summary>
        public override bool PostProcessData()
        {
            bool debug = DebugMode;

            // Stored in a field; PostProcessHeader reads its StopCause.
            footer = SmartFile.ReadFooterSection();

            PostProcessHeader();

            return true;
        }

        /// <summary>
        /// TransferData fires progress at chunk 0 and then once for each IterationsDivider chunks,
        /// which gives about IterationsCount + 1 updates.
        /// </summary>
        protected override int GetIterationCount()
        {
            return (IterationsCount + 1);
        }


        // Smart_ID to PatientInfoID
        private PatientInformation ExtractPatientInformation()
        {
            return ExtractPatientInformation(SmartFile);
        }

        /// <summary>
        /// Copies the header's text fields into a PatientInformation and returns null when no file
        /// is given. Exam date and birth date both use the day.month.year pattern that is stored
        /// alongside the birth date.
        /// </summary>
        private static PatientInformation ExtractPatientInformation(SmartEEGFile sfile)
        {
            if (sfile == null)
                return null;

            DateTime dt = sfile.HeaderDateTime;
            PatientInformation pinfo = new PatientInformation();

            // The examination type comes from the class constant, not from the file.
            pinfo.SetValue(PatInfoIDEx.ExaminationGUID, sfile.ExaminationGUIDStr);
            pinfo.SetValue(PatInfoIDEx.ExaminationType, EXAMINATION_TYPE_EEG.ToString());
            pinfo.SetValue(PatInfoIDEx.ExaminationDescription, sfile.ExamDescription);

            pinfo.SetValue(PatInfoID.Name, sfile.Name);
            pinfo.SetValue(PatInfoID.BirthDate, sfile.GetBornString());
            pinfo.SetValue(PatInfoIDEx.BirthDateFormat, "dd.MM.yyyy");
            pinfo.SetValue(PatInfoID.Sex, sfile.Gender);
            pinfo.SetValue(PatInfoID.Address, sfile.Address);
            pinfo.SetValue(PatInfoID.Phone, sfile.Phone);
            pinfo.SetValue(PatInfoID.Passport, sfile.Passport);
            pinfo.SetValue(PatInfoID.Diagnosis, sfile.Diagnosis);
            pinfo.SetValue(PatInfoID.Job, sfile.Job);
            pinfo.SetValue(PatInfoID.Direction, sfile.Direction);
            pinfo.SetValue(PatInfoID.Comments, sfile.Comment);
            pinfo.SetValue(PatInfoID.Doctor, sfile.Doctor);
            pinfo.SetValue(PatInfoID.History, sfile.History);
            float val;

            // Height and weight use -1 to mean absent, and such fields are left unset. Other
            // values are written with three significant digits, so 68.27 becomes "68.3".
            val = sfile.Height;
            if (val != -1)
                pinfo.SetValue(PatInfoID.Height, val.ToString("G3"));

            val = sfile.Weight;
            if (val != -1)
                pinfo.SetValue(PatInfoID.Weight, val.ToString("G3"));

            // The exam date and time come from the header timestamp, split into a date string and
            // a 24-hour time string.
            pinfo.SetValue(PatInfoID.ExamDate, dt.ToString("dd.MM.yyyy"));
            pinfo.SetValue(PatInfoID.ExamTime, dt.ToString("HH:mm:ss"));

            return pinfo;
        }


        /// <summary>
        /// Impedance counts only if neither the sampling frequency nor a dry-flag packet has ruled
        /// it out. PostProcessHeader combines this with ImpedanceOnEncountered when it builds the
        /// info channel's coding bits.
        /// </summary>
        private bool ImpedanceAllowed
        {
            get
            {
                return ImpedanceAllowed_ForSamplingFrequency & ImpedanceAllowed_ForElectrodeType;
            }
        }

        /// <summary>
        /// Positions of the info, accelerometer and event channels within a sample row, found by
        /// ProcessHeader. A value of -1 means the input structure has no such channel, and the code
        /// that writes that channel is skipped.
        /// </summary>
        private int InfoValueChannelDataIndex = -1;
        private int AccelerometerChannelDataIndex = -1;
        private int EventChannelDataIndex = -1;
        /// <summary>
        /// Set to -1 by ProcessHeader to mean no dry-flag packet has been seen. Each such packet
        /// overwrites it until a value of 2 arrives, and after that it stays 2.
        /// </summary>
        private int DryFlags = -1;
        /// <summary>
        /// ProcessHeader resets this to false. It becomes true as soon as any packet has the
        /// impedance bit (128) set in its DataType.
        /// </summary>
        private bool ImpedanceOnEncountered = true;
        /// <summary>
        /// Both start true. The sampling frequency check in ProcessHeader and the dry-flag value 2
        /// in ProcessDataPackage can each turn one of them off.
        /// </summary>
        private bool ImpedanceAllowed_ForSamplingFrequency = true;
        private bool ImpedanceAllowed_ForElectrodeType = true;

        /// <summary>
        /// Builds the whole session from the header: device description, patient data, commutation,
        /// extra channel settings, input structure, special channel positions, view and start
        /// marker. Any exception inside is reported as a corrupt header, and on success the result
        /// of ConcludeDestinationGARLARAHeader is returned.
        /// </summary>
        private bool ProcessHeader()
        {
            // Per-file flags are reset here so that a second import on the same instance starts
            // clean.
            DryFlags = -1;
            ImpedanceOnEncountered = false;
            ImpedanceAllowed_ForSamplingFrequency = true;
            ImpedanceAllowed_ForElectrodeType = true;


            // In this file DC data is never marked as available, while battery data is assumed
            // available from the start.
            DCDataAvailable = false;
            BatteryDataAvailable = true;
            GndImpedanceResultValue = 0;
            BatteryResultValue = 0;

            session = new Session();

            // Stamped only when a destination document exists; without one, the conversion still
            // runs but nothing is stored there.
            if (TargetGARLARADoc != null)
            {
                TargetGARLARADoc.root.ApplicationDescription = "Smart-BCI";
            }

            int SmartDeviceVersion = SmartFile.DeviceVersion;

            // Used only when SetDeviceDescription was not called. The resource version is the
            // device version read from the file.
            if (DevDesc == null)
            {
                DevDesc = new DeviceDescription(Essentials.HardwareClassID.EEG, Essentials.ProtocolClassID.SMART);
                DevDesc.DriverName = "Smart BCI";
                DevDesc.Resource = new Resource_EEG(Essentials.VendorID.Ralvidor, SmartDeviceVersion, "-");
            }

            // A single space used as the text of the start marker.
            string CommentString = " ";

            DateTime FileStartDateTime = DateTime.MinValue;
            // Replaced by the header time before its only use. A failure before that point goes to
            // the catch and returns false, so the fallback value of now is never used.
            DateTime FileStartDateTime_c = DateTime.Now;

            PatInfo = null;

            try
            {
                // Reading the header time and the patient data sits inside the try, so a failure
                // in either one lands in the corrupt-header catch.
                FileStartDateTime = SmartFile.HeaderDateTime;
                PatInfo = ExtractPatientInformation();

                if (TargetGARLARADoc != null && PatInfo != null)
                {
                    TargetGARLARADoc.SetPatientInformation(PatInfo);
                }
                FileStartDateTime_c = FileStartDateTime;


                // Register and stop times start at MinValue. PostProcessHeader later sets the stop
                // time only if packets were read and the recording start time is known.
                SessionInformation info = new SessionInformation();
                info.SetStartDateTime(FileStartDateTime);
                info.RegisterDateTime = DateTime.MinValue;
                info.StopDateTime = DateTime.MinValue;

                session.Info = info;
                session.Parameters.DataState = 1;

                // smart file commutation + view
                FileCommutationProfile_ = null;
                FileView_ = null;


                // Embedded blocks are looked at only in extended header mode. Null blocks are
                // skipped, a later block of the same type replaces an earlier one, and block types
                // other than commutation and view are ignored.
                if (SmartFile.Mode.IsExtended() && SmartFile.ExtendedDataBlockCount > 0)
                {
                    for (int i = 0; i < SmartFile.ExtendedDataBlockCount; i++)
                    {
                        ExtendedDataBlock dataBlock = SmartFile.GetExtendedDataBlock(i);
                        if (dataBlock == null)
                            continue;

                        switch (dataBlock.BlockType)
                        {
                            case ExtendedBlockType.CommutationProfile:
                                FileCommutationProfile_ = CommutationProfile.FromBinary(dataBlock.contents);
                                break;
                            case ExtendedBlockType.ViewProfile:
                                FileView_ = ViewComposite.FromBinary(dataBlock.contents);
                                break;

                        }
                    }
                }


                // create commutation artificially for intlib4 files
                if (FileCommutationProfile_ == null)
                {
                    // The header flag chooses between the two service IDs searched below: set
                    // means "smartbci_electrocap", clear means "smarttouch24".
                    var isIon98 = SmartFile.GetFlag(SmartHeaderFlags.OneHundredTwoElectrodeMode);

                    // Device version 98 gets a generated 64-channel profile, which is null when
                    // the header has neither the DC flag nor the Waveguard flag.
                    if (SmartDeviceVersion == 98)
                        FileCommutationProfile_ = GenerateSmart64Commutation();

                    // For the two INT4 device versions, the first list profile whose ServiceID
                    // matches the header flag is used, and the search stops there.
                    if (CommProfileList != null)
                    {
                        if (SmartDeviceVersion == SmartEEGFile.DEVICETYPEVERSION_WINEEG_92_INT4 ||
                        SmartDeviceVersion == SmartEEGFile.DEVICETYPEVERSION_WINEEG_93_INT4)
                        {
                            foreach (CommutationProfile profile in CommProfileList)
                            {
                                if ((profile.Parameters.ServiceID == "smartbci_electrocap" && isIon98 != false) ||
                                    (profile.Parameters.ServiceID == "smarttouch24" && isIon98 == false))
                                {
                                    FileCommutationProfile_ = profile;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The caller's profile is applied last, so it replaces whatever the file, the
                // generator or the list produced.
                if (AlternateCommutationProfile != null)
                    FileCommutationProfile_ = AlternateCommutationProfile;


                // global commutation logic
                Resource_MultiChannel mresource = DevDesc.Resource as Resource_MultiChannel;


                // Example: a 500 Hz file turns impedance off; 250 Hz or below keeps it allowed
                // unless a dry-flag packet later disables it.
                if (SmartFile.SamplingFrequency > 250)
                    ImpedanceAllowed_ForSamplingFrequency = false;

                // Defaults when no profile exists: impedance calculation on, DC channel off,
                // accelerometer on. With a profile, impedance follows the profile, and the
                // accelerometer needs both the profile setting and the resource's capability.
                bool impenable = true;
                bool dchenable = false;
                bool accenable = true;

                if (FileCommutationProfile_ != null)
                {
                    impenable = FileCommutationProfile_.GetImpedanceEnabled();
                    accenable = FileCommutationProfile_.Settings.AccelerometerEnabled && mresource.IsAccelerometerPossible;
                }

                // Stored states are reset first, so settings from an earlier run or an earlier
                // description cannot carry over before the five states below are set.
                mresource.EmitterFactory.ResetExtraChannelConfigState();

                mresource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.LEAD_BIAS_IMPEDANCECALCULATION, impenable);
                mresource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.LEAD_BIAS_DC_CHANNEL_ENABLED, dchenable);
                mresource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.ACC_CHANNEL_ENABLED, accenable);
                mresource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.FORCE_GND_IMPEDANCE, true);
                mresource.EmitterFactory.SetExtraChannelConfigState(ExtraChannelConfig.LOCAL_BIAS_CHANNEL_ENABLED, false);


                // The file's frequency and a reference mode of None are set, and then the emitter
                // factory is populated for EEG input.
                mresource.EmitterFactory.SamplingFrequency = SmartFile.SamplingFrequency;
                mresource.EmitterFactory.RefMode = ReferentOperationMode.None;
                mresource.PopulateEmitterFactory(true, InputDataType.Eeg);

                // input 
                List<IHardwareResource> resourceList = new List<IHardwareResource>();
                resourceList.Add(mresource);


                // The single float data source is added before CreateStructure is called, and its
                // Lines are set afterwards from the resulting channel count.
                session.Input = new InputComposite();
                CreateInputFlags flags = CreateInputFlags.COMMUTATION_OK | CreateInputFlags.REFERENT_OK;


                DataSource ds = new DataSource(MatrixDataType.Float, SmartFile.SamplingFrequency);
                session.Input.AddDataSource(ds);

                // Channels come from the one resource and the chosen profile, which may be null
                // when no source provided one.
                session.Input.CreateStructure(resourceList, FileCommutationProfile_, InputDataType.Eeg, flags);

                // channel indexing for in-file processing
                InfoValueChannelDataIndex = -1;
                AccelerometerChannelDataIndex = -1;
                EventChannelDataIndex = -1;

                // DataIndex is the channel's column in a sample row. TransferData and
                // ProcessDataPackage turn it into a byte offset by multiplying by 4.
                foreach (InputCompositeChannel ch in session.Input.Channels)
                {
                    if (ch.UID == UIDDefaults.CONTINIOUS_INFO_CANALEEG)
                        InfoValueChannelDataIndex = ch.DataIndex;
                    if (ch.UID == UIDDefaults.CONTINIOUS_INFO_ACCELEROMETER)
                        AccelerometerChannelDataIndex = ch.DataIndex;
                    if (ch.UID == UIDDefaults.MAGNETO_EVENT)
                        EventChannelDataIndex = ch.DataIndex;
                }

                session.Input.State = ProcessingSecureState.GoodVirtual;


                // datamatrix
                int ChannelCount = session.Input.Channels.Count;
                // One line per input channel, matching the column count that TransferData uses for
                // each block row.
                ds.Lines = ChannelCount;

                ds.TotalExpandedSampleCount = 10000;
                ds.DeployMatrixWindow(10000, true);

                // create or copy (alternate) view composite

                UpdateViewChannelsEnabled = false;
                // Priority: caller's alternate view, then the view embedded in the file, then a
                // generated default when both are null.
                ViewComposite vcomp = FileView_;
                if (AlternateView != null)
                    vcomp = AlternateView;

                // The default view lists every input channel except stimulus channels and the
                // three event channels. Each one refers to CURRENTREF, is shown, and is named
                // after its UID.
                if (vcomp == null)
                {
                    // create default 
                    session.View = new ViewComposite();
                    // Groups are cleared so that group 0, requested below, is the only group set
                    // up here.
                    session.View.GroupManager.Groups.Clear();
                    foreach (CompositeChannel ccomp in session.Input.Channels)
                    {
                        InputCompositeChannel inch = ccomp as InputCompositeChannel;
                        UID uid = inch.UID;

                        if (UIDDefaultsEx.GetType(uid) == UTID.STIM)
                            continue;

                        if (uid == UIDDefaults.MAGNETO_EVENT || uid == UIDDefaults.EVENTSPLIT0 || uid == UIDDefaults.EVENTSPLIT1)
                            continue;

                        ViewCompositeChannel vchannel = new ViewCompositeChannel();
                        vchannel.UID = uid;
                        vchannel.REF_UID = UIDDefaults.CURRENTREF;
                        vchannel.Display = 1;
                        vchannel.Name = uid.ToString();
                        session.View.AddChannel(vchannel);
                    }

                    // group 0
                    LeadGroup group = session.View.GroupManager.GetGroup(0, true);
                    // The default group gets the 300 µV gain code, a high-cut soft filter of 70
                    // and a low-cut of 0.16.
                    group.Gain = GainCode.GAIN300uV;
                    group.HighCut = new SoftFilter(70);
                    group.LowCut = new SoftFilter(0.16);

                    session.View.Parameters.Thumbnail = "Montage01_32";
                    session.View.Parameters.Name = "SmartBCI Default";

                    // Channels are sorted after all of them have been added, so the view order
                    // doesn't depend on the input order.
                    session.View.Channels.Sort();

                    // Set only for the generated view. PostProcessHeader then rewrites its
                    // references and names, while supplied views are left as they are.
                    UpdateViewChannelsEnabled = true;
                }
                else
                {
                    // A supplied view goes through Clone before it is attached to the session.
                    session.View = vcomp.Clone() as ViewComposite;
                }


                // -- depository
                GraphicOccurrence occur = new GraphicOccurrence(GlobalOccurrenceType.DefaultStart);
                // The start marker sits at sample 0 and carries the header's start time.
                occur.ExpandedOffset = 0;
                occur.DispStyle = OccurrenceDisplayStyle.ClippedTriangle | OccurrenceDisplayStyle.ClippedLine |
                OccurrenceDisplayStyle.FullText | OccurrenceDisplayStyle.GradientGray;
                occur.Text = CommentString;
                occur.AbsoluteDateTime = FileStartDateTime_c;

                // The depository starts with only the start marker. PostProcessHeader adds packet
                // error markers to it later.
                session.Depository = new ObjectDepository();
                session.Depository.Occurrences.Add(occur);

                // resource create has changed, correction
                if (DevDesc != null && DevDesc.Resource != null)
                {
                    // The firmware version from the file header is copied onto the resource;
                    // PostProcessHeader later reads it into the hardware info.
                    DevDesc.Resource.FirmwareVersionMajor = SmartFile.FirmwareMajor;
                    DevDesc.Resource.FirmwareVersionMinor = SmartFile.FirmwareMinor;
                }

                // -- end depository
            }
            catch (Exception ex)
            {
                // Any exception while building the session is reported with this code and the
                // source file name.
                ErrorCode = Essentials.EEG9ErrorCode.HeaderCorruptOrMissingMandatoryField;
                ErrorMessage = SourceFileName + "\n" + ex.Message;
                return false;
            }

            // The base class finishes the destination header from the completed session.
            return ConcludeDestinationGARLARAHeader(session);
        }

        /// <summary>
        /// Applies what TransferData collected to the session: the referent mode, shorts, info
        /// channel coding, view references and names, packet error markers, warnings, stop time,
        /// stop cause and hardware data. It does nothing when no session exists.
        /// </summary>
        private void PostProcessHeader()
        {
            if (session == null)
                return;

            // global commutation corrections

            foreach (InputCompositeChannel ch in session.Input.Channels)
            {
                // Every input channel gets the referent mode decoded from the data, or None if no
                // valid referent packet was decoded.
                ch.RefMode = GlobalRefMode;

                // Once shorts have been decoded into a non-empty list, a channel is marked
                // registered only if its UID is in that list; otherwise Registered is left
                // unchanged.
                if (ShortsDetected && ShortsUIDs != null && ShortsUIDs.Count > 0)
                {
                    ch.Registered = ShortsUIDs.Contains(ch.UID) ? 1 : 0;
                }

                // combine impedance and battery flags together
                if (ch.UID == UIDDefaults.CONTINIOUS_INFO_CANALEEG)
                {
                    // Coding bits for the info channel: 1 always, 2 when impedance is allowed and
                    // was seen, 4 for DC, 8 for battery. Example: impedance seen at 250 Hz with
                    // battery and without DC gives 1|2|8 = 11.
                    bool IOK = ImpedanceAllowed && ImpedanceOnEncountered;
                    bool DOK = DCDataAvailable;
                    bool BOK = BatteryDataAvailable;
                    ch.CodingMode = (1 | (IOK ? 2 : 0) | (DOK ? 4 : 0) | (BOK ? 8 : 0));
                }
            }


            // processed data for plain view
            UID proc = UIDDefaults.CURRENTREF;
            // proc is the reference assigned to EEG view channels and procEvent1 is the view
            // channel to hide. Both start as CURRENTREF and are changed only by the modes in the
            // switch below.
            UID procEvent1 = UIDDefaults.CURRENTREF;
            // TransferredForward changes only proc, so procEvent1 stays at CURRENTREF in that
            // mode. Modes not listed keep both defaults.
            switch (GlobalRefMode.ProcessingMode())
            {
                case Essentials.ReferentOperationMode.Linked:
                    proc = UIDDefaults.LINKREF;
                    procEvent1 = UIDDefaults.EVENTSPLIT0REF_;
                    break;
                case Essentials.ReferentOperationMode.TransferredBack:
                    proc = UIDDefaults.BACKREF;
                    procEvent1 = UIDDefaults.EVENTSPLIT0;
                    break;
                case Essentials.ReferentOperationMode.TransferredBackFrom12:
                    proc = UIDDefaults.BACKREF12;
                    procEvent1 = UIDDefaults.EVENTSPLIT1;
                    break;
                case Essentials.ReferentOperationMode.TransferredForward:
                    proc = UIDDefaults.FRONTREF;
                    break;
                case Essentials.ReferentOperationMode.OtherChannelProcessed:
                    // In this mode the reference and the hidden channel are both the UID carried
                    // by the global referent mode.
                    proc = procEvent1 = GlobalRefMode.GetUID();
                    break;
                default:
                    break;
            }


            // apply global referent
            if (UpdateViewChannelsEnabled)
            {
                // This runs only for the default view that ProcessHeader generated. EEG channels
                // are pointed at proc, every channel is renamed from the input structure, and the
                // channel equal to procEvent1 is hidden.
                foreach (ViewCompositeChannel ch in session.View.Channels)
                {
                    if (UIDDefaultsEx.GetType(ch.UID) == UTID.EEG)
                    {
                        ch.REF_UID = proc;
                    }

                    ch.Name = UIDNameExtentions.DiscoverName(ch, session.Input, null, UIDNameType.NameOnly);
                    if (ch.UID == procEvent1)
                    {
                        ch.Display = 0;
                    }
                }
            }


            // available view 
            ViewComposite finalview = FileView_;

            // The stored original view is the view embedded in the file if there was one;
            // otherwise it is the session view after the edits above.
            if (finalview == null)
                finalview = session.View;

            if (finalview != null)
            {
                session.ViewOriginal = finalview.Clone() as ViewComposite;
            }


            // add packet error occurrences
            if (ErrorList != null && ErrorList.Count > 0)
            {
                // The depository is recreated if it is missing, so error markers always have a
                // place to go.
                if (session.Depository == null)
                    session.Depository = new ObjectDepository();

                DateTime dt;
                dt = session.Info.GetStartDateTime();
                foreach (PacketProcessError error in ErrorList)
                {
                    // Each recorded packet error becomes one undefined-type marker with its own
                    // colours, style and text.
                    GraphicOccurrence occur = new GraphicOccurrence(GlobalOccurrenceType.Undefined);
                    occur.ExpandedOffset = error.Offset;
                    occur.BackColor = 0xFF2222FF;
                    occur.FrameColor = 0xFF2222FF;
                    occur.TextColor = 0xFF000000;
                    occur.DispStyle = OccurrenceDisplayStyle.ClippedTriangle | OccurrenceDisplayStyle.ClippedLine |
                    OccurrenceDisplayStyle.FullText | OccurrenceDisplayStyle.GradientGray;
                    occur.Text = "_Packet error";

                    // The sample offset is converted to milliseconds from the start time. Example:
                    // offset 1000 at 500 Hz gives 2000 ms. The float result is truncated to int.
                    int msoffset = (int)(1000f * error.Offset / SmartFile.SamplingFrequency);
                    DateTime newdt = dt.AddMilliseconds(msoffset);
                    occur.AbsoluteDateTime = newdt;

                    session.Depository.Occurrences.Add(occur);
                }
            }

            // file warnings
            if (Warning_ReferentUnknownCount > 3)
                InfoErrorCode = Essentials.EEG9ErrorCode.ReferentUknowModeDetected;

            // These assignments run in order, so the last one that applies wins: packet or counter
            // errors override an abrupt referent change, which overrides an unknown referent. An
            // unknown referent counts only after more than 3 occurrences.
            if (Warning_ReferentModeVaries)
                InfoErrorCode = Essentials.EEG9ErrorCode.ReferentAbruptlyChanged;

            // Packet errors take precedence over counter errors; whichever is used puts its count,
            // as text, into ErrorMessage.
            if (Warning_PacketErrorCount > 0)
            {
                InfoErrorCode = Essentials.EEG9ErrorCode.PacketErrorRestored;
                ErrorMessage = Warning_PacketErrorCount.ToString();
            }
            else if (Warning_CounterErrorCount > 0)
            {
                InfoErrorCode = Essentials.EEG9ErrorCode.PacketErrorRestored;
                ErrorMessage = Warning_CounterErrorCount.ToString();
            }
            // session end 
            if (session.Info == null)
                session.Info = new SessionInformation();

            // Stop time is start time plus the duration of the packets read, computed in long
            // before the cast. Example: 150000 packets × Resolution 2 × 1000 / 500 Hz = 600000 ms,
            // passed through FloorDown before use.
            if (PacketCount > 0 && session.Info.GlobalRecStartDateTime != DateTime.MinValue)
            {
                // calculate stop date-time precisely to the end of last packet
                int packmssec = CommonProc.FloorDown((int)((long)PacketCount * SmartFile.Resolution * 1000 / SmartFile.SamplingFrequency));
                session.Info.StopDateTime = session.Info.GlobalRecStartDateTime.AddMilliseconds(packmssec);
            }

            // stop cause
            if (footer.StopCause != UnitStopCause.NotSet)
            {
                // The footer's stop cause is stored as an int only when it isn't NotSet.
                session.Info.RecordStopCause = (int)footer.StopCause;
            }

            // hardware info block
            session.HardwareInfo = new List<HardwareInformation>();

            HardwareInformation hinfo = new HardwareInformation();
            hinfo.Name = DevDesc.Resource.GetDeviceName();
            hinfo.HardwareClass = DevDesc.HardwareClass;
            hinfo.ProtocolClass = DevDesc.ProtocolClass;
            // Above 250 Hz, the protocol class from the device description is replaced by the
            // fixed value in the cast.
            if (SmartFile.SamplingFrequency > 250)
                hinfo.ProtocolClass = unchecked((ProtocolClassID)(int)0x80000223); // special

            hinfo.Resource_Vendor = DevDesc.Resource.Vendor;
            hinfo.Resource_Version = DevDesc.Resource.Version;

            // For the INT4 93 version, any dry-flag value other than 0 or the unset -1 makes the
            // reported version 100.
            if (hinfo.Resource_Version == SmartEEGFile.DEVICETYPEVERSION_WINEEG_93_INT4)
            {
                // check if it was 100E mode
                if (DryFlags != 0 && DryFlags != -1)
                {
                    hinfo.Resource_Version = 100;
                }

            }
            // Version 98 gets the same fixed protocol class as the high-rate case above.
            if (hinfo.Resource_Version == 98)
            {
                // SMART64
                hinfo.ProtocolClass = unchecked((ProtocolClassID)(int)0x80000223);

            }

            hinfo.ProtocolMode = ProtocolMode.SmartColors;

            hinfo.Resource_SerialNumber = DevDesc.Resource.SerialNumber;
            hinfo.Adapter_SerialNumber = null;
            hinfo.Resource_FWMajor = DevDesc.Resource.FirmwareVersionMajor;
            hinfo.Resource_FWMinor = DevDesc.Resource.FirmwareVersionMinor;
            // Electrode flags are taken from the low byte of DryFlags, so in the default unchecked
            // context the unset value -1 becomes 255.
            session.AddHardwareInfo(hinfo);

            // add dry mode information
            session.SetElectrodeFlags((ElectrodeHardwareFlags)((byte)DryFlags),
                ElectrodeHardwareFlagsSource.DerivedFromResource);
        }


        /// <summary>
        /// The profile finally chosen by ProcessHeader. CheckReferent and CheckShorts pass it on
        /// when they decode referent and short bit arrays.
        /// </summary>
        private CommutationProfile FileCommutationProfile_;
        /// <summary>
        /// Set only from an embedded view block. PostProcessHeader prefers it for the original
        /// view.
        /// </summary>
        private ViewComposite FileView_;
        /// <summary>
        /// True only when ProcessHeader generated the default view, which allows PostProcessHeader
        /// to rewrite view references and names.
        /// </summary>
        private bool UpdateViewChannelsEnabled = false;

        private bool DCDataAvailable = false;
        /// <summary>
        /// ProcessHeader sets this to true. It decides whether TransferData writes a battery
        /// element and whether PostProcessHeader sets coding bit 8.
        /// </summary>
        private bool BatteryDataAvailable = false;
        /// <summary>
        /// Filled from packets. A value in 0..254 counts as valid and is turned into a relative
        /// value against the referent impedance; anything else, including -1 from packets without
        /// impedance, is written as 255.
        /// </summary>
        private int GndImpedanceResultValue = 0;
        private int BatteryResultValue = 0;
        /// <summary>
        /// Created new in each TransferData run and read by PostProcessHeader to place error
        /// markers.
        /// </summary>
        private List<PacketProcessError> ErrorList = null;


        /// <summary>
        /// Always 0 here. It is passed to every commutation and referent lookup as the index of the
        /// single device.
        /// </summary>
        private int DeviceIndex = 0;

        private bool Warning_ReferentModeVaries = false;
        private int Warning_ReferentUnknownCount = 0;
        private int Warning_PacketErrorCount = 0;
        private int Warning_CounterErrorCount = 0;

        /// <summary>
        /// Reset by TransferData and incremented after each read attempt that didn't throw. Error
        /// offsets use its value before the increment, and PostProcessHeader derives the stop time
        /// from it.
        /// </summary>
        private int PacketCount = 0;
        /// <summary>
        /// Chunk length in seconds, set by PreProcessData; together with the sampling frequency it
        /// sets how many rows the transfer block holds.
        /// </summary>
        private int WriteSecondsCount = 1;

        /// <summary>
        /// Set by PreProcessData: the estimated number of progress steps and the chunk interval
        /// between progress updates.
        /// </summary>
        private int IterationsCount = 0;
        private int IterationsDivider = 0;
        /// <summary>
        /// Created in PreProcessData with the sampling frequency. It encodes the event words read
        /// from packets.
        /// </summary>
        private Essentials.Format.Smart.DataEventSpreader EventSP = null;
        private Converters.Smart.GainDecoder gainDecoder = null;
        private SmartFileFooterEx footer = null;


        /// <summary>
        /// In 64-channel packets, stamp 1 and stamp 3 store the low words here. The next stamp 2 or
        /// 4 packet combines the stored word with its own high word.
        /// </summary>
        private uint _refLow = 0, _shortsLow = 0;
        /// <summary>
        /// The first referent array that decoded to a known mode. Later arrays are compared against
        /// it to detect a change.
        /// </summary>
        private ReferentBitArray GlobalRefBitArray = null;
        private ReferentOperationMode GlobalRefMode = ReferentOperationMode.None;
        /// <summary>
        /// The counter value the next packet should carry; -1 means no counter packet has been seen
        /// yet.
        /// </summary>
        private int NextCounter = -1;
        /// <summary>
        /// The last impedance read from a referent electrode. It is subtracted from the GND
        /// impedance when the GND value is written to the info channel.
        /// </summary>
        private double RefImpedanceResultvalue = 0;
        /// <summary>
        /// Physical UIDs of the referent electrodes, refreshed on each decode attempt that runs
        /// while no global mode has been set.
        /// </summary>
        private List<UID> RefUIDs = null;
        /// <summary>
        /// Filled once, from the first valid shorts array, and then ShortsDetected is set so later
        /// arrays are ignored.
        /// </summary>
        private List<UID> ShortsUIDs = null;
        private bool ShortsDetected = false;

        /// <summary>
        /// Reads packets until the reader returns null. Each packet is decoded into rows of a byte
        /// block covering WriteSecondsCount seconds, and the block is written to the destination
        /// whenever it fills and once at the end. It returns false on a read failure, a write
        /// failure or cancellation.
        /// </summary>
        protected override bool TransferData()
        {
            if (session == null)
                return false;

            // Warnings, error entries and the referent state are reset so that each run counts
            // only its own packets.
            Warning_ReferentModeVaries = false;
            Warning_ReferentUnknownCount = 0;
            Warning_PacketErrorCount = 0;
            Warning_CounterErrorCount = 0;
            ErrorList = new List<PacketProcessError>();

            RefImpedanceResultvalue = 0;
            int iteration = 0;

            // The global referent is cleared so that the first valid referent packet of this run
            // sets it again.
            GlobalRefBitArray = null;
            GlobalRefMode = ReferentOperationMode.None;

            Resource_MultiChannel mresource = DevDesc.Resource as Resource_MultiChannel;
            DataSource datasource;

            // The data source created in ProcessHeader; it is passed to every binary write.
            datasource = this.session.Input.GetDataRelatedDataSource() as DataSource;


            DeviceIndex = 0;

            this.session.GetBinaryFileName(datasource);

            // Rows per chunk and the block size. Example: 500 Hz × 30 s = 15000 rows; with 40
            // channels the block is 15000 × 40 × 4 = 2,400,000 bytes.
            int ptsPerWriteSeconds = this.SmartFile.SamplingFrequency * this.WriteSecondsCount;
            int packetResolution = SmartFile.Resolution;
            int ChannelCount = this.session.Input.Channels.Count;
            int BytesPerSample = 4;
            // Row number inside the current block. It is reset to 0 after each write, while the
            // block itself is reused and overwritten.
            int index = 0;
            byte[] block = new byte[ChannelCount * BytesPerSample * ptsPerWriteSeconds];

            Stopwatch since_ = new Stopwatch();
            since_.Restart();
            PacketCount = 0;
            // Sum of the error values returned by the reader; it becomes Warning_PacketErrorCount
            // only when the loop ends normally.
            int PktsWithErrors = 0;
            while (true)
            {
                PacketSignals psig = null;
                // Byte offset of the row where this packet starts. Example: row 3 with 40 channels
                // gives 3 × 40 × 4 = 480.
                int baseIndex = index * ChannelCount * BytesPerSample;
                int error = 0;
                try
                {
                    // The reader reports minor packet faults through the error argument and
                    // signals the end of data by returning null.
                    psig = SmartFile.ReadPacketSignal(ref error);
                }
                catch (Exception ex)
                {
                    // The end-of-file message leaves the loop. Another message mapped to Success
                    // returns true at once, and every other message returns false, with
                    // UnknownError reported as DataInvalidFormat.
                    ErrorCode = ConvertErrorCode(ex.Message);
                    ErrorMessage = ex.Message;
                    if (ErrorCode == Essentials.EEG9ErrorCode.Success)
                    {
                        if (ex.Message == "Smart_SignalPacket_EndOfFile")
                            break;
                    }

                    if (ErrorCode == Essentials.EEG9ErrorCode.UnknownError)
                        ErrorCode = Essentials.EEG9ErrorCode.DataInvalidFormat;
                    return (ErrorCode == Essentials.EEG9ErrorCode.Success);
                }

                // check errorCode
                if (error > 0)
                {
                    // The error is placed at the packet's first sample. Example: packet 1200 with
                    // Resolution 2 gives offset 2400.
                    PacketProcessError perror = new PacketProcessError(0, (PacketCount * packetResolution), 0);
                    ErrorList.Add(perror);
                }

                PktsWithErrors += error;

                // Exceptions thrown while decoding a packet are swallowed, so the affected rows
                // keep whatever bytes the block already held.
                if (psig != null)
                {
                    try
                    {
                        ProcessDataPackage(psig, baseIndex, BytesPerSample, block, mresource);
                    }
                    catch (Exception) { }
                }

                // The row counter advances by the packet's resolution. The 48, _24 and _12 packet
                // types write 2 or 8 rows starting at baseIndex.
                index += packetResolution;
                PacketCount++;

                // Runs when the row count reaches a whole second of samples and an info channel
                // exists. With 500 Hz and Resolution 2, that happens at rows 500, 1000 and so on.
                if (((index % this.SmartFile.SamplingFrequency) == 0) && InfoValueChannelDataIndex != -1)
                {
                    int blocklimit = block.Length + 4;
                    // Каждую секунду обновляем значения для InfoEEG
                    int ind_sec_ago = (index - this.SmartFile.SamplingFrequency);
                    // Points at the info channel cell in the row one second back. Example: index
                    // 1000 at 500 Hz gives row 500; with 40 channels and info column 38 that is
                    // (500 × 40 + 38) × 4 = 80152.
                    int base_index = (ind_sec_ago * ChannelCount + InfoValueChannelDataIndex) * BytesPerSample;

                    if (ind_sec_ago >= 0)
                    {
                        // Each emitter writes one element, and base_index then moves down one row.
                        // Successive emitters therefore fill consecutive info channel samples
                        // starting one second back.
                        foreach (EmitterDescription ed in mresource.EmitterFactory)
                        {
                            double emimpedance = ed.ImpedanceResultValue;

                            UID emuid = ed.UID;
                            // The physical emitter is mapped to its logical UID through the
                            // commutation, and emitters whose logical UID reports IsAD are
                            // skipped.
                            UID lemuid = this.session.Input.Commutation.GetElectrodeInstanceForPhysical(emuid, DeviceIndex, true).LogicalUID;
                            if (lemuid.IsAD())
                                continue;

                            bool IsRefValue = false;

                            // The emitter mapped to MAGNETO_EVENT carries the GND impedance
                            // instead of its own value.
                            if (lemuid == UIDDefaults.MAGNETO_EVENT)
                            {
                                lemuid = UIDDefaults.CONTINIOUS_INFO_EVENT_IMPEDANCE;
                                // GND value logic: default = 255, valid = [0..254]
                                // when  GndImpedanceResultValue is valid - calculate relative value
                                if (GndImpedanceResultValue >= 0 && GndImpedanceResultValue < 255)
                                {
                                    // Example: GND 40 and referent 15 give 25; GND 10 and referent
                                    // 15 give -5, which is clamped to 0.
                                    emimpedance = GndImpedanceResultValue - RefImpedanceResultvalue;
                                    if (emimpedance < 0) emimpedance = 0;
                                }
                                else
                                {
                                    emimpedance = 255;
                                }
                            }
                            else
                            {
                                // Referent electrodes are flagged in their element, and their
                                // impedance is stored for use in later GND calculations.
                                if (RefUIDs != null && RefUIDs.Contains(emuid))
                                {
                                    IsRefValue = true;
                                    RefImpedanceResultvalue = ed.ImpedanceResultValue;
                                }
                            }

                            InfoChannelElement iel = new ImpedanceElement(lemuid, emimpedance, IsRefValue);

                            // A negative value, such as the -1 set when a packet had no impedance
                            // bytes, marks the element inactive.
                            if (iel.ResultValue < 0)
                                iel.Active = false;

                            // The 32-bit element is stored low byte first into the 4 bytes of its
                            // cell; the battery element below uses the same layout.
                            uint element = iel.GetData();
                            if (base_index < blocklimit)
                            {
                                block[base_index] = (byte)(element & 0xFF);
                                block[base_index + 1] = (byte)((element & 0xFF00) >> 8);
                                block[base_index + 2] = (byte)((element & 0xFF0000) >> 16);
                                block[base_index + 3] = (byte)((element & 0xFF000000) >> 24);
                            }
                            base_index += ChannelCount * BytesPerSample;
                        }

                        // battery element
                        if (BatteryDataAvailable)
                        {
                            // The battery element goes into the row after the last emitter's
                            // element.
                            if (base_index < blocklimit)
                            {
                                InfoBatteryElement iel = new InfoBatteryElement(UIDDefaults.BATTERY_PERCENT, 0);
                                iel.ResultValue = BatteryResultValue;

                                uint element = iel.GetData();
                                block[base_index] = (byte)(element & 0xFF);
                                block[base_index + 1] = (byte)((element & 0xFF00) >> 8);
                                block[base_index + 2] = (byte)((element & 0xFF0000) >> 16);
                                block[base_index + 3] = (byte)((element & 0xFF000000) >> 24);
                            }
                        }

                    }
                }

                // A block is written when it is full or when the reader has returned null. The
                // byte count is rows × channels × 4, capped at the block length.
                if (index >= ptsPerWriteSeconds || psig == null)
                {
                    int addCount = index * ChannelCount * BytesPerSample;
                    if (addCount > block.Length)
                        addCount = block.Length;

                    bool Ok = false;

                    // Without a destination document the write counts as successful, so the loop
                    // still runs through the whole file.
                    if (TargetGARLARADoc != null)
                    {
                        Ok = TargetGARLARADoc.WriteToBinary(datasource,
                        block, addCount) == GARLARADocument.WriteToBinaryError.None;
                    }
                    else
                    {
                        Ok = true;
                    }

                    if (!Ok)
                    {
                        ErrorCode = Essentials.EEG9ErrorCode.WriteToFileError;
                        return false;
                    }


                    // Only the row counter is reset; the next chunk overwrites the block from row
                    // 0.
                    index = 0;

                    // Progress fires on chunk 0 and then on every IterationsDivider-th chunk.
                    if ((iteration % IterationsDivider) == 0)
                        FireProgressMeterCommand(ProgressMeterCommand.SetValue);

                    iteration++;
                }


                // Reached only after the final write above, so the data already decoded is flushed
                // before the loop ends.
                if (psig == null)
                    break;

                // Cancellation is checked once per packet and ends the transfer with false.
                if (this.Cancelled)
                    return false;

            }

            Warning_PacketErrorCount = PktsWithErrors;
            return true;
        }



        /// <summary>
        /// Maps slots 0..26 of a high-gain packet to EEG columns, skipping slots 0, 9 and 18, which
        /// carry control data. Slots 1..8 map to 0..7, 10..17 to 8..15 and 19..26 to 16..23; for
        /// example, slot 19 becomes 19 - 1 - 1 - 1 = 16.
        /// </summary>
        private int ConvertIndex(int Index)
        {
            if (Index == 0)
                return -1;

            int index = Index;
            index--;
            if (Index > 9)
            {
                index--;
            }
            else if (Index == 9)
                return -1;

            if (Index > 18)
            {
                index--;
            }
            else if (Index == 18)
                return -1;

            return index;
        }

        /// <summary>
        /// Decodes one packet into the row at BaseIndex according to its type, writing samples,
        /// event and accelerometer values. It also updates the impedance, battery, counter,
        /// referent, shorts and gain state held in fields. It returns false only for the rejected
        /// packet types.
        /// </summary>
        private bool ProcessDataPackage(PacketSignals p, int BaseIndex, int BytesPerSample, byte[] block, Resource_MultiChannel mresource)
        {
            int NEW_BaseIndex = 0;
            // High-gain packets hold 27 slots of 3 bytes. The battery value comes from the low 3
            // bits of DataType, converted by HealthToPercent.
            if (p.packetType == SmartConst.PacketType.SignalHiGain16UV)
            {
                // check battery level
                int otagByte = p.DataType;

                // battery value
                BatteryResultValue = InfoBox.HealthToPercent(otagByte & 7);


                // count is read in slot 0 and is still in effect when slots 9 and 18 are read in
                // the same pass. shorts comes from slot 9 only when count selects accelerometer
                // data.
                uint count = 0, shorts = 0;
                for (int index = 0; index < 27; index++)
                {
                    int isNeedNextImpRef = -1;
                    int isNeedNextImpShorts = -1;
                    int num3 = index * 3;
                    switch (index)
                    {
                        case 0:
                            // The top byte of the 4-byte word at offset 0 is masked to 3 bits,
                            // giving a counter of 0..7 that is checked for continuity.
                            count = ((ByteProcess.GetUInt4(p.Data, num3) & 4278190080U) >> 24) & 7;
                            CheckOldDataCounter_(count);
                            break;
                        case 9:
                            // In slot 9, the counter picks which group of three emitters the
                            // slot's bytes belong to. Example: a value of 7 for isNeedNextImpRef
                            // fills emitters 6, 7 and 8.
                            switch (count)
                            {
                                case (int)SmartGainCode.Impedance_E_REF_E_G:
                                    isNeedNextImpRef = 1;
                                    break;
                                case (int)SmartGainCode.Impedance_E_REF_T_B:
                                    isNeedNextImpRef = 7;
                                    break;
                                case (int)SmartGainCode.Impedance_E_REF_T_F:
                                    isNeedNextImpRef = 13;
                                    break;
                                case (int)SmartGainCode.Impedance_E_REF_CEL5:
                                    isNeedNextImpRef = 19;
                                    break;
                                case (int)SmartGainCode.Impedance_E_REF_E_GND:
                                    // The GND impedance is taken from the first byte of slot 9.
                                    GndImpedanceResultValue = p.Data[num3];
                                    break;
                                case (int)SmartGainCode.AccelerometerData:
                                    shorts = ByteProcess.GetUInt4(p.Data, num3);
                                    break;
                            }
                            break;
                        case 18:
                            switch (count)
                            {
                                // A referent selection is decoded from the low 24 bits of slot 18,
                                // but only when this packet is not at row 0 of a block.
                                case (int)SmartGainCode.ReferenSelection:
                                    if (BaseIndex > 0)
                                    {
                                        ReferentBitArray refmodebitarray = new ReferentBitArray(ByteProcess.GetUInt4Backward(p.Data, num3) & 0xFFFFFF, true);

                                        CheckReferent(refmodebitarray, mresource);
                                    }
                                    break;
                                case (int)SmartGainCode.Impedance_D_REF_E_G:
                                    // In slot 18, the counter picks emitters 3..5, 9..11, 15..17
                                    // or 21..23 for the slot's three bytes.
                                    isNeedNextImpShorts = 4;
                                    break;
                                case (int)SmartGainCode.Impedance_D_REF_T_B:
                                    isNeedNextImpShorts = 10;
                                    break;
                                case (int)SmartGainCode.Impedance_D_REF_T_F:
                                    isNeedNextImpShorts = 16;
                                    break;
                                case (int)SmartGainCode.Impedance_D_REF_CEL5:
                                    isNeedNextImpShorts = 22;
                                    break;
                            }
                            break;
                        default:
                            // Ordinary slots hold a 3-byte sample that is shifted right by 8
                            // before being stored as 4 bytes in its EEG column.
                            int EEGIndex = ConvertIndex(index);
                            if (EEGIndex != -1)
                            {
                                int val = ByteProcess.GetInt3(p.Data, num3);
                                NEW_BaseIndex = BaseIndex + EEGIndex * BytesPerSample;
                                ByteProcess.SetInt4(block, NEW_BaseIndex, val >> 8);
                            }
                            break;
                    }
                    // The slot's three bytes become the impedances of three consecutive emitters
                    // centred on the chosen index.
                    if (isNeedNextImpRef != -1)
                    {
                        // Impedance value:
                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpRef - 1).ImpedanceResultValue = p.Data[num3];

                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpRef).ImpedanceResultValue = p.Data[num3 + 1];

                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpRef + 1).ImpedanceResultValue = p.Data[num3 + 2];
                    }

                    if (isNeedNextImpShorts != -1)
                    {
                        // Impedance value:
                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpShorts - 1).ImpedanceResultValue = p.Data[num3];

                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpShorts).ImpedanceResultValue = p.Data[num3 + 1];

                        mresource.EmitterFactory.GetEmitterDescription(isNeedNextImpShorts + 1).ImpedanceResultValue = p.Data[num3 + 2];
                    }
                    // The accelerometer cell is rewritten on each of the 27 passes. After slot 9
                    // it holds shorts >> 8, which is 0 unless the counter selected accelerometer
                    // data.
                    if (AccelerometerChannelDataIndex != -1)
                    {
                        NEW_BaseIndex = BaseIndex + AccelerometerChannelDataIndex * BytesPerSample;
                        ByteProcess.SetUInt4(block, NEW_BaseIndex, shorts >> 8);
                    }
                }
            }

            else if (p.packetType == SmartConst.PacketType.SignalGain300UV
            || p.packetType == SmartConst.PacketType.SignalGain150UV ||
            p.packetType == SmartConst.PacketType.SignalGain300UV_48 ||
            p.packetType == SmartConst.PacketType.SignalGain150UV_48)
            {
                // The 300 µV types carry 24 channels with samples starting at byte 9; the 150 µV
                // types carry 32 channels starting at byte 10.
                bool is24 = p.packetType == SmartConst.PacketType.SignalGain300UV
                || p.packetType == SmartConst.PacketType.SignalGain300UV_48;

                int otagByte = p.DataType;

                // Bit 7 of DataType says whether bytes 6..9 hold impedance values; when it is
                // clear, the emitters below get -1.
                bool haveImp = (otagByte & 128) > 0;

                if (haveImp)
                    ImpedanceOnEncountered = true;


                uint shorts = 0;
                // The low 4 bits of DataType choose what the first 4 bytes of the packet mean.
                int tagid = otagByte & 15;

                switch (tagid)
                {
                    case 0:
                        {
                            // In this packet family the counter is expected to grow by 8 between
                            // counter packets.
                            uint counter = ByteProcess.GetUInt4Backward(p.Data, 0);
                            CheckDataCounter_(counter, 8);
                        }
                        break;

                    case 1:
                        {
                            // "forward" or "transferred forward"
                            if (BaseIndex > 0)
                            {
                                // The referent word is decoded with the channel count of this
                                // packet type, and packets at row 0 of a block are skipped.
                                ReferentBitArray refmodebitarray = new ReferentBitArray(ByteProcess.GetUInt4Backward(p.Data, 0), is24);
                                CheckReferent(refmodebitarray, mresource);
                            }
                        }
                        break;

                    case 2: // dry flag packet
                        {

                            uint uvalue = ByteProcess.GetUInt4Backward(p.Data, 0);
                            int dryflags = (int)(uvalue >> 24);

                            // Once a value of 2 is stored it stays; other values are overwritten
                            // by each later dry-flag packet.
                            if (DryFlags != 2)
                                DryFlags = dryflags;

                            // A dry-flag value of 2 turns impedance reporting off for the rest of
                            // the file.
                            if (dryflags == 2)
                                ImpedanceAllowed_ForElectrodeType = false;


                            // The same 32-bit word is also decoded as a shorts bit array, which is
                            // used only if no shorts have been detected yet.
                            ShortsBitArray sbitarray = new ShortsBitArray(uvalue, is24);
                            CheckShorts(sbitarray, mresource);
                        }
                        break;

                    case 3:
                        {
                            // The GND impedance comes from byte 3 only when the impedance bit is
                            // set, otherwise it is -1. The same word also supplies the
                            // accelerometer value.
                            GndImpedanceResultValue = (haveImp) ? p.Data[3] : -1;
                            shorts = ByteProcess.GetUInt4(p.Data, 0);
                        }
                        break;


                    case 4:
                        {
                            // The battery value is the low byte of the word, stored without
                            // conversion.
                            int counter = (0xFF & (int)ByteProcess.GetUInt4Backward(p.Data, 0));
                            BatteryResultValue = counter;
                        }
                        break;

                    case 5:
                    case 6:
                    case 7:
                        {
                            // gain structure
                            uint data = ByteProcess.GetUInt4Backward(p.Data, 0);
                            // When the decoder reports true for this tag, the decoder's master
                            // gains are applied to the input channels.
                            bool retvalue = gainDecoder.CheckGains(tagid, data);
                            if (retvalue)
                            {
                                ApplyGains(gainDecoder);
                            }
                        }
                        break;

                    default:
                        break;
                }

                // Tags 0..7 each fill a fixed group of emitter impedances. Example: tag 5 fills
                // emitters 15..17 in 24-channel packets and 20..23 in 32-channel packets.
                if (tagid >= 0 && tagid <= 7)
                {
                    int em_index = 0;

                    if (is24)
                    {
                        em_index = tagid * 3;
                        mresource.EmitterFactory.GetEmitterDescription(em_index).ImpedanceResultValue = (haveImp) ? p.Data[6] : -1;
                        mresource.EmitterFactory.GetEmitterDescription(em_index + 1).ImpedanceResultValue = (haveImp) ? p.Data[7] : -1;
                        mresource.EmitterFactory.GetEmitterDescription(em_index + 2).ImpedanceResultValue = (haveImp) ? p.Data[8] : -1;
                    }
                    else
                    {
                        em_index = tagid * 4;
                        mresource.EmitterFactory.GetEmitterDescription(em_index).ImpedanceResultValue = (haveImp) ? p.Data[6] : -1;
                        mresource.EmitterFactory.GetEmitterDescription(em_index + 1).ImpedanceResultValue = (haveImp) ? p.Data[7] : -1;
                        mresource.EmitterFactory.GetEmitterDescription(em_index + 2).ImpedanceResultValue = (haveImp) ? p.Data[8] : -1;
                        mresource.EmitterFactory.GetEmitterDescription(em_index + 3).ImpedanceResultValue = (haveImp) ? p.Data[9] : -1;
                    }
                }
                int index = 0;

                // Bytes 4 and 5 form the upper 16 bits of the event word. Only the low 16 bits of
                // the encoded result are stored, and the upper two bytes of the cell are zeroed.
                if (EventChannelDataIndex != -1)
                {
                    int eventword = (p.Data[4] << 24) | (p.Data[5] << 16);
                    int evencoded = this.EventSP.GetData(eventword);
                    NEW_BaseIndex = BaseIndex + EventChannelDataIndex * BytesPerSample;
                    block[NEW_BaseIndex] = (byte)(evencoded & 0xFF);
                    block[NEW_BaseIndex + 1] = (byte)((evencoded & 0xFF00) >> 8);
                    block[NEW_BaseIndex + 2] = 0;
                    block[NEW_BaseIndex + 3] = 0;
                }

                // Each 3-byte sample is corrected by the gain decoder for its channel and then
                // stored as 4 bytes in columns 0..23 or 0..31.
                if (p.packetType == SmartConst.PacketType.SignalGain300UV)
                {
                    index = 9;
                    for (int index2 = 0; index2 < 24; index2++)
                    {
                        NEW_BaseIndex = BaseIndex + index2 * BytesPerSample;
                        int val = ByteProcess.GetInt3(p.Data, index);
                        val = gainDecoder.ApplyCorrection(val, index2);
                        ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                        index += 3;
                    }
                }
                else if (p.packetType == SmartConst.PacketType.SignalGain150UV)
                {
                    index = 10;
                    for (int index2 = 0; index2 < 32; index2++)
                    {
                        NEW_BaseIndex = BaseIndex + index2 * BytesPerSample;
                        int val = ByteProcess.GetInt3(p.Data, index);
                        val = gainDecoder.ApplyCorrection(val, index2);
                        ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                        index += 3;
                    }
                }
                else if (p.packetType == SmartConst.PacketType.SignalGain300UV_48)
                {
                    // The 48 variants carry two rows. The second row starts one full row later, at
                    // ChannelCount × 4 bytes past BaseIndex.
                    int baseI = BaseIndex;
                    index = 9;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int index2 = 0; index2 < 24; index2++)
                        {
                            NEW_BaseIndex = baseI + index2 * BytesPerSample;
                            int val = ByteProcess.GetInt3(p.Data, index);
                            val = gainDecoder.ApplyCorrection(val, index2);
                            ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                            index += 3;
                        }
                        baseI += session.Input.Channels.Count * 4;
                    }
                }
                else if (p.packetType == SmartConst.PacketType.SignalGain150UV_48)
                {
                    int baseI = BaseIndex;
                    index = 10;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int index2 = 0; index2 < 32; index2++)
                        {
                            NEW_BaseIndex = baseI + index2 * BytesPerSample;
                            int val = ByteProcess.GetInt3(p.Data, index);
                            val = gainDecoder.ApplyCorrection(val, index2);
                            ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                            index += 3;
                        }
                        baseI += session.Input.Channels.Count * 4;
                    }
                }

                // shorts is non-zero only in tag 3 packets, so any other tag writes 0 to the
                // accelerometer cell.
                if (AccelerometerChannelDataIndex != -1)
                {
                    NEW_BaseIndex = BaseIndex + AccelerometerChannelDataIndex * BytesPerSample;
                    ByteProcess.SetUInt4(block, NEW_BaseIndex, shorts >> 8);
                }
            }


            else if (p.packetType == SmartConst.PacketType.SignalOptimized64
            || p.packetType == SmartConst.PacketType.SignalOptimized64_24
            || p.packetType == SmartConst.PacketType.SignalOptimized64_12)
            {
                // 64-channel packets use a 4-bit stamp in DataType. The counter is expected to
                // grow by 16, and bit 7 again flags impedance bytes.
                int counter = p.DataType;
                uint shorts = 0;

                bool haveImp = (counter & 128) > 0;
                if (haveImp)
                    ImpedanceOnEncountered = true;

                int stamp = counter & 15;

                switch (stamp)
                {
                    case 0:
                        {
                            uint ucounter = ByteProcess.GetUInt4Backward(p.Data, 0);
                            CheckDataCounter_(ucounter, 16);
                        }
                        break;

                    case 1:
                        {
                            if (BaseIndex > 0)
                            {
                                // The low half of a 64-bit referent array; it is used when the
                                // stamp 2 packet arrives.
                                this._refLow = ByteProcess.GetUInt4Backward(p.Data, 0);
                            }
                        }
                        break;
                    case 2:
                        {
                            if (BaseIndex > 0)
                            {
                                uint highBits = ByteProcess.GetUInt4Backward(p.Data, 0);
                                // The stored low word and this packet's high word form the full
                                // referent array before it is checked.
                                ReferentBitArray refmodebitarray = new ReferentBitArray(_refLow, highBits);

                                CheckReferent(refmodebitarray, mresource);

                            }
                        }
                        break;
                    case 3:
                        {
                            if (BaseIndex > 0)
                            {
                                // The low half of the shorts array, kept until a stamp 4 packet
                                // supplies the high half.
                                this._shortsLow = ByteProcess.GetUInt4Backward(p.Data, 0);
                            }
                        }
                        break;
                    case 4:
                        {
                            if (BaseIndex > 0)
                            {
                                uint highBits = ByteProcess.GetUInt4Backward(p.Data, 0);
                                ShortsBitArray refmodebitarray = new ShortsBitArray(_shortsLow, highBits);

                                CheckShorts(refmodebitarray, mresource);
                            }
                        }
                        break;
                    case 5:
                        {
                            // As with tag 3 in the 24/32 channel family, this supplies the GND
                            // impedance and the accelerometer word.
                            GndImpedanceResultValue = (haveImp) ? p.Data[3] : -1;
                            shorts = ByteProcess.GetUInt4(p.Data, 0);
                        }
                        break;
                    case 6:
                        {
                            // The battery value is the low byte, stored without conversion.
                            int icount = 0xFF & (int)ByteProcess.GetUInt4Backward(p.Data, 0);
                            BatteryResultValue = icount;
                        }
                        break;

                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                        {
                            // gain structure
                            uint data = ByteProcess.GetUInt4Backward(p.Data, 0);
                            // Stamps 7..14 carry gain data; the gains are applied when the decoder
                            // returns true.
                            bool retvalue = gainDecoder.CheckGains(stamp, data);
                            if (retvalue)
                            {
                                ApplyGains(gainDecoder);
                            }
                        }
                        break;

                    default:
                        break;
                }

                // Every stamp, 0..15, fills four emitters. Example: stamp 15 fills emitters
                // 60..63, so sixteen stamps together cover all 64.
                int em_index = stamp * 4;
                mresource.EmitterFactory.GetEmitterDescription(em_index).ImpedanceResultValue = (haveImp) ? p.Data[6] : -1;
                mresource.EmitterFactory.GetEmitterDescription(em_index + 1).ImpedanceResultValue = (haveImp) ? p.Data[7] : -1;
                mresource.EmitterFactory.GetEmitterDescription(em_index + 2).ImpedanceResultValue = (haveImp) ? p.Data[8] : -1;
                mresource.EmitterFactory.GetEmitterDescription(em_index + 3).ImpedanceResultValue = (haveImp) ? p.Data[9] : -1;



                if (EventChannelDataIndex != -1)
                {
                    int eventword = (p.Data[4] << 24) | (p.Data[5] << 16);
                    int evencoded = this.EventSP.GetData(eventword);
                    NEW_BaseIndex = BaseIndex + EventChannelDataIndex * BytesPerSample;
                    block[NEW_BaseIndex] = (byte)(evencoded & 0xFF);
                    block[NEW_BaseIndex + 1] = (byte)((evencoded & 0xFF00) >> 8);
                    block[NEW_BaseIndex + 2] = 0;
                    block[NEW_BaseIndex + 3] = 0;
                }

                // read data up to 10 + 64 * 3 = 202 bytes
                int index = 10;

                // The _12 type carries 8 rows of 64 samples, reading up to byte 10 + 8 × 64 × 3 =
                // 1546, with each row ChannelCount × 4 bytes after the previous one.
                if (p.packetType == SmartConst.PacketType.SignalOptimized64_12)
                {
                    index = 10;
                    int baseIndex = BaseIndex;
                    for (int j = 0; j < 8; j++)
                    {
                        for (int index2 = 0; index2 < 64; index2++)
                        {
                            NEW_BaseIndex = baseIndex + index2 * BytesPerSample;
                            int val = ByteProcess.GetInt3(p.Data, index);
                            val = gainDecoder.ApplyCorrection(val, index2);
                            ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                            index += 3;
                        }
                        baseIndex += session.Input.Channels.Count * 4;
                    }
                }

                else if (p.packetType == SmartConst.PacketType.SignalOptimized64_24)
                {
                    // The _24 type carries 2 rows of 64 samples laid out the same way.
                    index = 10;
                    int baseIndex = BaseIndex;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int index2 = 0; index2 < 64; index2++)
                        {
                            NEW_BaseIndex = baseIndex + index2 * BytesPerSample;
                            int val = ByteProcess.GetInt3(p.Data, index);
                            val = gainDecoder.ApplyCorrection(val, index2);
                            ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                            index += 3;
                        }
                        baseIndex += session.Input.Channels.Count * 4;
                    }
                }
                else
                {
                    // The plain type carries a single row of 64 samples.
                    for (int index2 = 0; index2 < 64; index2++)
                    {
                        NEW_BaseIndex = BaseIndex + index2 * BytesPerSample;
                        int val = ByteProcess.GetInt3(p.Data, index);
                        val = gainDecoder.ApplyCorrection(val, index2);
                        ByteProcess.SetInt4(block, NEW_BaseIndex, val);
                        index += 3;
                    }
                }

                // As in the other families, shorts is non-zero only for the stamp that carries the
                // accelerometer word.
                if (AccelerometerChannelDataIndex != -1)
                {
                    NEW_BaseIndex = BaseIndex + AccelerometerChannelDataIndex * BytesPerSample;
                    ByteProcess.SetUInt4(block, NEW_BaseIndex, shorts >> 8);
                }
            }

            else if (p.packetType == SmartConst.PacketType.SignalHiGain16UV_48
            || p.packetType == SmartConst.PacketType.SignalChannels8
            || p.packetType == SmartConst.PacketType.SignalChannels16)
            {
                {
                    // These packet types are rejected. The error code and message are set, and
                    // nothing is written to the row.
                    ErrorCode = Essentials.EEG9ErrorCode.DataInvalidFormat;
                    ErrorMessage = "8 and 16 channel packets are not supported";
                    return false;
                }
            }


            // Packet types not matched above write nothing and still count as handled.
            return true;
        }
        /// <summary>
        /// Checks the 3-bit counter of high-gain packets. A mismatch with the expected value adds a
        /// warning, and the expected value becomes counter + 1 with 8 wrapping to 0; for example,
        /// after counter 7 the next expected value is 0.
        /// </summary>
        private void CheckOldDataCounter_(uint counter)
        {
            if (NextCounter != -1 && NextCounter != counter)
            {
                this.Warning_CounterErrorCount++;
                NextCounter = (int)counter;
            }
            NextCounter = (int)(counter + 1);

            if (NextCounter >= 8)
                NextCounter = 0;
        }
        /// <summary>
        /// Checks the counters of the other packet families, which don't wrap. Example: counter 40
        /// with an increment of 8 expects 48 next; any other value adds a warning and the
        /// expectation is recomputed from the value actually received.
        /// </summary>
        private void CheckDataCounter_(uint counter, uint counterInc)
        {
            if (NextCounter != -1 && NextCounter != counter)
            {
                Warning_CounterErrorCount++;
            }
            NextCounter = (int)(counter + counterInc);
        }
        /// <summary>
        /// Walks the emitters in factory order, taking one master gain byte for each emitter that
        /// has an input channel. That gain goes to the referent, EEG or polygraphic gain code and
        /// sets the channel's units per sample. It stops when the gain bytes run out.
        /// </summary>
        private bool ApplyGains(Converters.Smart.GainDecoder decoder)
        {
            byte[] gains = decoder.MasterGains;
            Resource_MultiChannel mresource = DevDesc.Resource as Resource_MultiChannel;

            List<Electrode> elist = new List<Electrode>();
            // Without a commutation, an empty electrode list is passed to the referent lookup.
            if (session.Input != null && session.Input.Commutation != null)
                elist = session.Input.Commutation.Electrodes;

            // Referent electrodes are resolved from the current global mode, so gains that arrive
            // before any referent packet use mode None.
            List<UID> refuids = ReferentForge.GetPhysicalUIDListForReferentOperationMode(GlobalRefMode, elist, DeviceIndex);

            int gindex = 0;
            foreach (EmitterDescription ed in mresource.EmitterFactory)
            {
                UID emuid = ed.UID;
                UID lemuid = this.session.Input.Commutation.GetElectrodeInstanceForPhysical(emuid, DeviceIndex, true).LogicalUID;
                var inCh = session.Input.GetChannel(lemuid);
                // Emitters with no input channel are skipped without using a gain byte, so the
                // gain index counts only emitters that have a channel.
                if (inCh == null)
                    continue;

                UTID utype = UIDDefaultsEx.GetType(lemuid);
                // The gain byte at the same position as the emitter among those with channels.
                byte gain = gains[gindex];
                bool set = false;
                bool refset = false;
                // Referent electrodes set only the referent gain, and the EEG and polygraphic
                // codes are then left untouched for them.
                if (refuids != null && refuids.Contains(emuid))
                {
                    session.Input.GainCodeREF = gain;
                    refset = true;
                    set = true;
                }

                if (!refset)
                {
                    if (utype == UTID.EEG)
                    {
                        session.Input.GainCodeEEG = gain;
                        set = true;
                    }
                    else if (utype == UTID.POLY)
                    {
                        session.Input.GainCodePoly = gain;
                        set = true;
                    }
                }

                // Only channels that received a gain code get new units per sample; channels of
                // other types keep their previous value.
                if (set)
                {
                    inCh.UnitsPerSample = SmartConst.GetStandardUnitsPerSample(gain);
                }

                // Each emitter that has a channel uses up one gain byte, and the loop ends early
                // once all bytes have been used.
                gindex++;
                if (gindex >= gains.Length)
                    break;
            }

            return true;
        }
        /// <summary>
        /// Null or invalid arrays are ignored. The first array that decodes to a known mode fixes
        /// the global referent, valid arrays that decode to None raise the unknown count, and after
        /// that any array that differs sets the change flag.
        /// </summary>
        private void CheckReferent(ReferentBitArray refbitArray, Resource_MultiChannel resource)
        {
            if (refbitArray == null)
                return;

            if (!refbitArray.Valid)
                return;


            if (GlobalRefMode == ReferentOperationMode.None)
            {
                // Decoding also refreshes RefUIDs through the out parameter, even when the mode
                // comes back as None.
                ReferentOperationMode mode = ElectrodeUtilities.DecodeReferentOperationMode(refbitArray, resource, DeviceIndex,
                FileCommutationProfile_, out RefUIDs);

                // report mode
                if (mode != ReferentOperationMode.None)
                {
                    GlobalRefMode = mode;
                    GlobalRefBitArray = refbitArray;
                }

                if (refbitArray.Valid && GlobalRefMode == ReferentOperationMode.None)
                {
                    Warning_ReferentUnknownCount++; // to calculate even unstable varitions
                    return;
                }
            }
            else // check if global referent mode still the same
            {
                // After the mode is fixed, arrays are only compared; RefUIDs and the mode are not
                // changed again.
                if (!refbitArray.TheSameAs(GlobalRefBitArray))
                {
                    Warning_ReferentModeVaries = true;
                }
            }
        }
        /// <summary>
        /// Only the first valid shorts array is decoded; later arrays are ignored once
        /// ShortsDetected is set.
        /// </summary>
        private void CheckShorts(ShortsBitArray sbitArray, Resource_MultiChannel resource)
        {
            if (sbitArray == null)
                return;

            if (!ShortsDetected && sbitArray.Valid)
            {
                ShortsUIDs = ElectrodeUtilities.DecodeElectrodeShorts(sbitArray, resource, DeviceIndex, FileCommutationProfile_);
                ShortsDetected = true;
            }
        }

        /// <summary>
        /// Builds a new header object from patient data, the reverse of ExtractPatientInformation.
        /// PatInfo is read on every path, and the header time is either now or the exam date taken
        /// from PatInfo.
        /// </summary>
        public static SmartEEGFile CreateSmartEEGFile(
        Resource_Base Resource,
        PatientInformation PatInfo,
        bool UseCurrentTime,
        SmartHeaderMode Mode)
        {
            // The header mode passed in is given to the constructor.
            SmartEEGFile smartFile = new SmartEEGFile(Mode); // modern mode, etc
            DateTime dt;
            // With UseCurrentTime the header gets the time of this call; otherwise it gets the
            // patient's exam date and time.
            if (UseCurrentTime)
                dt = DateTime.Now;
            else
                dt = PatInfo.GetExamDateTime(true);

            smartFile.UpdateSignature();
            smartFile.HeaderDateTime = dt;
            smartFile.ExaminationGUIDStr = PatInfo.GetValue(PatInfoIDEx.ExaminationGUID);
            smartFile.ExamDescription = PatInfo.GetValue(PatInfoIDEx.ExaminationDescription);


            smartFile.Name = PatInfo.GetValue(PatInfoID.Name);
            DateTime bd = PatInfo.GetBirthDate_DateTime();
            smartFile.Born = bd;
            smartFile.Gender = PatInfo.GetValue(PatInfoID.Sex);
            smartFile.Address = PatInfo.GetValue(PatInfoID.Address);
            smartFile.Phone = PatInfo.GetValue(PatInfoID.Phone);
            smartFile.Passport = PatInfo.GetValue(PatInfoID.Passport);
            smartFile.Diagnosis = PatInfo.GetValue(PatInfoID.Diagnosis);
            smartFile.Job = PatInfo.GetValue(PatInfoID.Job);
            smartFile.Direction = PatInfo.GetValue(PatInfoID.Direction);
            smartFile.Comment = PatInfo.GetValue(PatInfoID.Comments);
            smartFile.Doctor = PatInfo.GetValue(PatInfoID.Doctor);
            smartFile.History = PatInfo.GetValue(PatInfoID.History);

            float val;
            val = -1;
            // Height and weight that are missing or fail to parse are stored as -1, the same value
            // that ExtractPatientInformation treats as absent. Parsing follows the current
            // culture's number format.
            if (!float.TryParse(PatInfo.GetValue(PatInfoID.Height), out val))
                val = -1;
            smartFile.Height = val;
            val = -1;
            if (!float.TryParse(PatInfo.GetValue(PatInfoID.Weight), out val))
                val = -1;
            smartFile.Weight = val;

            // firmware if present
            if (Resource != null)
            {
                // Firmware numbers are copied only when at least one part is positive; otherwise
                // the header keeps whatever the constructor set.
                if (Resource.FirmwareVersionMajor > 0 || Resource.FirmwareVersionMinor > 0)
                {
                    smartFile.FirmwareMajor = Resource.FirmwareVersionMajor;
                    smartFile.FirmwareMinor = Resource.FirmwareVersionMinor;
                }
            }
            return smartFile;
        }


        /// <summary>
        /// Maps the reader's exception messages to error codes, with any unlisted message becoming
        /// UnknownError.
        /// </summary>
        public Essentials.EEG9ErrorCode ConvertErrorCode(string message)
        {
            switch (message)
            {
                default:
                    return Essentials.EEG9ErrorCode.UnknownError;
                // Both messages map to Success. In TransferData the end-of-file message ends the
                // loop, and the other one returns true.
                case "Smart_SignalPacket_EndOfFile":
                case "Smart_SignalPacket_FullFFBLock":
                    return Essentials.EEG9ErrorCode.Success;
                case "SmartHeader_SignatureLow":
                case "SmartHeader_SignatureUnknown":
                    return Essentials.EEG9ErrorCode.IncompatibleFileFormat;
                case "SmartHeader_SignalDataLow":
                case "SmartHeader_SignalDelimiterSearchError":
                case "SmartHeader_SignalInvalidDataSize":
                case "Smart_SignalPacket_DepthLimit":
                    return Essentials.EEG9ErrorCode.DataInvalidFormat;
            }
        }



        /// <summary>
        /// Builds a 64-electrode profile for files that carry no commutation. The header's DC flag
        /// and Waveguard flag each select an electrode order, Waveguard wins when both are set, and
        /// null is returned when neither is set.
        /// </summary>
        private CommutationProfile GenerateSmart64Commutation()
        {
            // define electrodes 
            List<UID> electrodes = null;
            string profileName = null;

            // Electrode list for the DC flag, with one physical UID per logical slot in the listed
            // order.
            if (SmartFile.GetFlag(SmartHeaderFlags.DC))
            {
                profileName = "WinEEG MSC x64";
                electrodes = new List<UID>()
                {
                    UIDDefaults.FP1,
                    UIDDefaults.FPZ,
                    UIDDefaults.FP2,
                    UIDDefaults.F7,
                    UIDDefaults.F3,
                    UIDDefaults.FZ,
                    UIDDefaults.F4,
                    UIDDefaults.F8,
                    UIDDefaults.FT7,
                    UIDDefaults.FC3,
                    UIDDefaults.FCZ,
                    UIDDefaults.T5R,
                    UIDDefaults.T6R,
                    UIDDefaults.T3,
                    UIDDefaults.C3,
                    UIDDefaults.CZ,
                    UIDDefaults.C4,
                    UIDDefaults.T4,
                    UIDDefaults.TP7,
                    UIDDefaults.CP3,
                    UIDDefaults.CPZ,
                    UIDDefaults.CP4,
                    UIDDefaults.TP8,
                    UIDDefaults.T5,
                    UIDDefaults.P3,
                    UIDDefaults.PZ,
                    UIDDefaults.P4,
                    UIDDefaults.T6,
                    UIDDefaults.PO7,
                    UIDDefaults.O1,
                    UIDDefaults.OZ,
                    UIDDefaults.O2,
                    UIDDefaults.AF7,
                    UIDDefaults.AF3,
                    UIDDefaults.AF4,
                    UIDDefaults.AF8,
                    UIDDefaults.F5,
                    UIDDefaults.F1,
                    UIDDefaults.F2,
                    UIDDefaults.F6,
                    UIDDefaults.FC5,
                    UIDDefaults.FC1,
                    UIDDefaults.FC2,
                    UIDDefaults.FC6,
                    UIDDefaults.C5,
                    UIDDefaults.C1,
                    UIDDefaults.C2,
                    UIDDefaults.C6,
                    UIDDefaults.CP5,
                    UIDDefaults.CP1,
                    UIDDefaults.CP2,
                    UIDDefaults.CP6,
                    UIDDefaults.P5,
                    UIDDefaults.P1,
                    UIDDefaults.P2,
                    UIDDefaults.P6,
                    UIDDefaults.PO3,
                    UIDDefaults.POZ,
                    UIDDefaults.PO4,
                    UIDDefaults.PO8,
                    UIDDefaults.AFZ,
                    UIDDefaults.IZ,
                    UIDDefaults.O9,
                    UIDDefaults.O10,
                };
            }

            // Checked after the DC flag, so when both flags are set this list and name replace the
            // DC ones.
            if (SmartFile.GetFlag(SmartHeaderFlags.Waveguard))
            {
                profileName = "WinEEG Waveguard x64";
                electrodes = new List<UID>()
                {
                    UIDDefaults.FP1,
                    UIDDefaults.FPZ,
                    UIDDefaults.FP2,
                    UIDDefaults.F7,
                    UIDDefaults.F3,
                    UIDDefaults.FZ,
                    UIDDefaults.F4,
                    UIDDefaults.F8,
                    UIDDefaults.FC1,
                    UIDDefaults.FC6,
                    UIDDefaults.C5,
                    UIDDefaults.C2,
                    UIDDefaults.T5R,
                    UIDDefaults.T3,
                    UIDDefaults.C3,
                    UIDDefaults.CZ,
                    UIDDefaults.C4,
                    UIDDefaults.T4,
                    UIDDefaults.T6R,
                    UIDDefaults.TP7,
                    UIDDefaults.CP3,
                    UIDDefaults.CP4,
                    UIDDefaults.TP8,
                    UIDDefaults.T5,
                    UIDDefaults.P3,
                    UIDDefaults.PZ,
                    UIDDefaults.P4,
                    UIDDefaults.T6,
                    UIDDefaults.PO7,
                    UIDDefaults.O1,
                    UIDDefaults.OZ,
                    UIDDefaults.O2,
                    UIDDefaults.AF7,
                    UIDDefaults.AF3,
                    UIDDefaults.AF4,
                    UIDDefaults.AF8,
                    UIDDefaults.F5,
                    UIDDefaults.F1,
                    UIDDefaults.F2,
                    UIDDefaults.F6,
                    UIDDefaults.FC2,
                    UIDDefaults.FC3,
                    UIDDefaults.C1,
                    UIDDefaults.CP5,
                    UIDDefaults.CP1,
                    UIDDefaults.CP2,
                    UIDDefaults.CP6,
                    UIDDefaults.P1,
                    UIDDefaults.CPZ,
                    UIDDefaults.P2,
                    UIDDefaults.PO3,
                    UIDDefaults.POZ,
                    UIDDefaults.PO4,
                    UIDDefaults.PO8,
                    UIDDefaults.PO5,
                    UIDDefaults.IZ,
                    UIDDefaults.O9,
                    UIDDefaults.PO6,
                    UIDDefaults.FC5,
                    UIDDefaults.C6,
                    UIDDefaults.P5,
                    UIDDefaults.P6,
                    UIDDefaults.AFZ,
                    UIDDefaults.O10,
                };
            }

            // Neither flag was set, so there is no profile and ProcessHeader goes on to its other
            // sources.
            if (profileName == null)
                return null;

            CommutationProfile c = new CommutationProfile();
            c.Parameters.Name = profileName;
            c.Electrodes = new List<Electrode>();
            // Exactly 64 electrodes are created whatever the list length.
            for (int i = 0; i < 64; i++)
            {
                // Logical UIDs are consecutive, starting at EEG1.
                UID leaduid = (UID)(UIDDefaults.EEG1 + i);
                UID physicalID = leaduid;
                // Slots beyond the end of the list use their logical UID as the physical UID.
                if (i < electrodes.Count)
                    physicalID = electrodes[i];

                string name = null;
                // Four temporal and parietal UIDs get the alternative names shown, and PO5 and PO6
                // get explicit names. All other electrodes get no name here.
                switch (physicalID)
                {
                    case UIDDefaults.T3: name = "T7"; break;
                    case UIDDefaults.T4: name = "T8"; break;
                    case UIDDefaults.T5: name = "P7"; break;
                    case UIDDefaults.T6: name = "P8"; break;
                    case UIDDefaults.PO5: name = "PO5"; break;
                    case UIDDefaults.PO6: name = "PO6"; break;
                    default:
                        break;
                }

                // Each electrode is created with the Present state and the value 0 for its third
                // argument.
                Electrode el = new Electrode(physicalID, leaduid, 0, name, ElectrodeState.Present);

                // coords if needed
                if (physicalID == UIDDefaults.PO5)
                {
                    // PO5 and PO6 get explicit coordinates; all other electrodes get none here.
                    el.Coords = new Coordinate(22.5, 144);
                }
                else if (physicalID == UIDDefaults.PO6)
                {
                    el.Coords = new Coordinate(157.5, 144);
                }
                c.Electrodes.Add(el);
            }

            return c;
        }


    }
}
