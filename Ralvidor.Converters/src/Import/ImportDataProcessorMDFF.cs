/*
 * Converts an MDFF recording into a GARLARA document through the import pipeline of the base
 * class. PreProcessData first runs the base checks, then CreateHeader loads the source header and
 * chunks and calls ProcessHeaderChunks. ProcessHeaderChunks builds one Session with patient data,
 * input channels, hardware info, a single data source, a view montage with filter groups, and
 * label occurrences, then hands the session to the base to write the destination header.
 * TransferData then runs after that preprocessing. It walks the source fragments in tick order and
 * writes their samples into each secured data source, adding an event column when the source has
 * no event channel. The loaded MDFFFile and its ExtendChannelCount are the state these two phases
 * share.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.Converters.MDFF;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Ralvidor.Converters.Import
{
    /// <summary>
    /// Each instance handles one source/destination pair, and PreProcessData must succeed before
    /// TransferData or GetIterationCount is used, since both read the fragment table loaded there.
    /// </summary>
    public class ImportDataProcessorMDFF : ImportBase
    {
        #region Data creation context

        /// <summary>
        /// Parsed source file, created in CreateHeader and read again during transfer; its
        /// ExtendChannelCount is set to 1 during preprocessing when an event channel has to be
        /// synthesized.
        /// </summary>
        MDFFFile _MDFFFile;
        #endregion;

        #region Construction
        /// <summary>
        /// Main constructor.
        /// Creates object;
        /// </summary>
        public ImportDataProcessorMDFF(string SourceFileName, string DestinationFileName, ImportTypeParametersBase Params = null)
           : base(SourceFileName, DestinationFileName, Params)
        {
        }
        #endregion

        #region Process control
        /// <summary>
        /// Data preprocess method.
        /// Reads the source header and prepares the destination header.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            // A failed base preprocess stops here, before the source stream is parsed at all.
            if (!base.PreProcessData(StandardMode)) return false;

            bool returnvalue = false;

            try
            {
                // Any exception from header parsing is turned into an error code instead of
                // escaping to the caller.
                returnvalue = CreateHeader();
            }
            catch (OutOfMemoryException oMe)
            {
                // The out-of-memory case only sets the code and falls through; returnvalue is
                // still false because the assignment never completed, so the method still reports
                // failure.
                this.ErrorMessage = null;
                this.ErrorCode = EEG9ErrorCode.ImportMDFF_OutOfMemoryException;
            }
            catch (Exception e)
            {
                // This code is set first as a fallback; RetrieveEncodedExceptionData receives it
                // by reference together with the message, so it may replace either with details
                // carried by the exception.
                this.ErrorCode = EEG9ErrorCode.ImportMDFF_CreateHeaderException;
                CommonProc.RetrieveEncodedExceptionData(e, ref this.ErrorCode, ref this.ErrorMessage);
                return false;
            }
            
            return returnvalue;
        }
        #endregion

        #region Data source control

        /// <summary>
        /// Preliminary preparation of header.
        /// </summary>
        /// <returns></returns>
        private bool CreateHeader()
        {
            // The calls below must run in this order: header, then the chunk table, then the
            // header chunks, then conversion into the session; the first one that returns false
            // ends the chain with false.
            _MDFFFile = new MDFFFile(sourcestream);

            if (!_MDFFFile.LoadHeader())
                return false;

            if (!_MDFFFile.LoadChunks())
                return false;

            if (!_MDFFFile.ReadHeaderChunks()) 
                return false;

            if (!ProcessHeaderChunks())
                return false;

            return true;
        }


        /// <summary>
        /// Preparation of MDF header.
        /// </summary>
        /// <returns></returns>
        private bool ProcessHeaderChunks()
        {
            // A fresh session is built on every call; it is written to the destination only at the
            // end by ConcludeDestinationGARLARAHeader.
            this.session = new Session();

            if (this.TargetGARLARADoc != null)
            {
                // The application description depends only on the MDFF7Mode flag of the parsed
                // file.
                if (_MDFFFile.MDFF7Mode)
                    this.TargetGARLARADoc.root.ApplicationDescription = "EEG Synapse";
                else
                    this.TargetGARLARADoc.root.ApplicationDescription = "EEG-2000";
            }

            // PatInfo is created even without a patient chunk, so the exam date lookup below
            // always has an object to read.
            PatInfo = new PatientInformation();
            
            if (_MDFFFile.PatData != null)
            {
                PatInfo.SetValue(PatInfoID.Card, _MDFFFile.PatData.Code);
                int nameFlags = 65537;
                PatInfo.SetValue(PatInfoIDEx.Initials, nameFlags.ToString());
                PatInfo.SetValue(PatInfoIDEx.HistoryFileName, _MDFFFile.PatData.ExamName);
                PatInfo.SetValue(PatInfoID.ExamDate, _MDFFFile.PatData.ExamDate);
                PatInfo.SetValue(PatInfoID.ExamTime, _MDFFFile.PatData.ExamTime);
                PatInfo.SetValue(PatInfoID.FirstName, _MDFFFile.PatData.FullName);
                PatInfo.SetValue(PatInfoID.BirthDate, _MDFFFile.PatData.BirthDate);
                PatInfo.SetValue(PatInfoID.Age, _MDFFFile.PatData.Age);
                PatInfo.SetValue(PatInfoID.Gender, _MDFFFile.PatData.Gender);
                PatInfo.SetValue(PatInfoID.Address, _MDFFFile.PatData.Address );
                PatInfo.SetValue(PatInfoID.Phone, _MDFFFile.PatData.Phone );
                PatInfo.SetValue(PatInfoID.Passport, _MDFFFile.PatData.Passport );
                PatInfo.SetValue(PatInfoID.Job, _MDFFFile.PatData.Job);
                PatInfo.SetValue(PatInfoID.Occupation, _MDFFFile.PatData.Occupation );
                PatInfo.SetValue(PatInfoID.Direction, _MDFFFile.PatData.Direction );
                PatInfo.SetValue(PatInfoID.PreliminaryDiagnose, _MDFFFile.PatData.PreliminaryDiagnose);
                PatInfo.SetValue(PatInfoID.Diagnose, _MDFFFile.PatData.Diagnose );
                PatInfo.SetValue(PatInfoID.Document, _MDFFFile.PatData.Document);
                PatInfo.SetValue(PatInfoID.Comment, _MDFFFile.PatData.Comment);

                if (this.TargetGARLARADoc != null)
                    this.TargetGARLARADoc.SetPatientInformation(PatInfo);
 
            }
            
            // The register and start times both use the exam date and time, and the stop time is
            // left at DateTime.MinValue.
            SessionInformation si = new SessionInformation();

            // The session starts at the examination's date and time of the patient chunk.
            DateTime dt = PatInfo.GetExamDateTime(true);
            si.RegisterDateTime = dt;
            si.SetStartDateTime(dt);
            si.StopDateTime = DateTime.MinValue;

            this.session.Info = si;

            this.session.Input = new InputComposite();

            // Preserve original-like file format for BitsPerSample parameter;

            int MDFF_option_Bps = 2;

            // First pass over the input channels only gathers file-wide options; the last channel
            // with a non-zero BytesPerSample or SamplingFrequency sets them. Example: channels
            // reporting 2, 0 and 4 bytes leave MDFF_option_Bps at 4.
            bool MDFF_option_ExMode = false;

            int MDFF_option_SamplingFrequency = 500;
 
            bool isExactEventsPresent = false;
 
            foreach (MDFFInputChannelData idata in _MDFFFile.InputChannels)
            {
                if (idata.BytesPerSample != 0)
                    MDFF_option_Bps = idata.BytesPerSample;
                if (idata.SamplingFrequency != 0)
                    MDFF_option_SamplingFrequency = idata.SamplingFrequency;

                // Extended mode is switched on by the mere presence of a channel with the extended
                // mode code; it picks the reference mode and is passed on to ValidateREFUID.
                if (idata.ID == UID.EXTENDED_MODE_CODE)
                    MDFF_option_ExMode = true;
                if (idata.ID == UID.EVENT_CODE)
                    isExactEventsPresent = true;
                
                if ( idata.Low == 15.0F )
                    idata.Low = ( 35.0F );
            }

            // Preset of reference modes;
            ReferentOperationMode ori;
            // Every input channel, including a synthesized event channel, receives the same
            // reference mode chosen here.
            if (MDFF_option_ExMode)
                ori = ( ReferentOperationMode.REF_MODE_NEW_EXTENDED_RECORDING);
            else
                ori = (ReferentOperationMode.REF_MODE_NEW_RECORDING);

            // Form the input channels
            bool ozChannelsPresent = false;
            // These flags are set in the second pass and later choose the hardware type number.
            bool mabChannelsPresent = false;
            bool mapChannelsPresent = false;
            foreach (MDFFInputChannelData idata in _MDFFFile.InputChannels)
            {
                // IDs not defined in the UID enum become UID.UNKNOWN before the channel is built.
                UID uid = this.ValidateUID(idata.ID);
                InputCompositeChannel ic = new InputCompositeChannel(uid);
                if (uid == UID.TBSA_OZ || uid == UID.TBSA_OZC)
                    ozChannelsPresent = true;

                if (uid == UID.TBSA_ABx || uid == UID.TBSA_ABm || uid == UID.TBSA_ABxm)
                    mabChannelsPresent = true;

                // This is a range test, so it relies on the MAP1..MAP10 members having consecutive
                // enum values.
                if (uid >= UID.TBSA_MAP1 && uid <= UID.TBSA_MAP10)
                    mapChannelsPresent = true;

                ic.Name = uid.ToString();
                ic.DataIndex = idata.DataIndex;
                ic.HighPass = idata.High;
                ic.LowPass = idata.Low;
                ic.Notch = idata.Notch;
                ic.RefMode = ori;
                ic.Align = GenericAlign.gaNone;
                if (idata.Align == 1)
                   ic.Align = GenericAlign.gaHealthy;
                if (idata.Align == 2)
                   ic.Align = GenericAlign.gaPathologic;
                ic.Units = MeasureUnits.muMicroVolts;
                ic.FilterSetIndex = idata.FSI;
                ic.CalGain = 0.0F;
                ic.CalOffset = 0.0F;
                ic.UnitsPerSample = idata.UnitsPerSample;
                // Only 2 bytes per sample maps to 16 bits; any other size, 3 or 4, is recorded as
                // 24 bits.
                if (MDFF_option_Bps == 2)
                    ic.BitsPerSample = 16;
                else
                    ic.BitsPerSample = 24;
   
                double phi = idata.Phi; // Polar coordinates of selem
                double theta = idata.Theta;
                
                phi = UIDDefaultsEx.GetPhi(ic.UID);
                theta = UIDDefaultsEx.GetTheta(ic.UID);

                // The electrode takes the raw source ID, while its coordinates and default name
                // come from the validated UID, so the phi and theta read from the source are not
                // what gets stored.
                Electrode selem = new Electrode(idata.ID);
                selem.Coords = new Coordinate(phi , theta);
                this.session.Input.Commutation.IncorporateElectrode(selem, UIDDefaultsEx.GetDefaultUIDName(ic.UID));
                this.session.Input.IncorporateChannel(ic);
            }

            this.session.Input.State = ProcessingSecureState.psAffirmativeDropSensitivity;

            this.session.HardwareInfo = new List<HardwareInformation>();

            HardwareInformation hi = new HardwareInformation();
            hi.HardwareClass = HardwareClassID.EEGHardware;
            hi.Name = null;
            // The checks below give priority to OZ channels, then AB channels, then MAP channels;
            // 30 is kept when none of them is present.
            int eType = 30;

            if (ozChannelsPresent)
                eType = 28;
            else if (mabChannelsPresent)
                eType = 40;
            else if (mapChannelsPresent)
                eType = 38;

            hi.SetParameters(VendorID.Ralvidor, eType, null, null);
            this.session.AddHardwareInfo(hi);

            if (MDFFFile.ConvertDebugMode)
               Console.WriteLine("Preparing data sources");

            // Form the data sources
            MatrixDataType mdt = MatrixDataType.I2;
            // The matrix type is 4-byte only for 4 bytes per sample; any other size stays I2.
            if (MDFF_option_Bps == 4)
                mdt = MatrixDataType.I4c;
            
            uint totalTickcount = 0;
            int ChannelCount_ = 0;
            // Total ticks are summed over all fragments, and the channel count is taken from the
            // first fragment with a non-zero count. A mismatch in channel count, sample size or a
            // non-zero sampling frequency only shows a message box and does not stop the import.
            foreach (MDFFFragment frag in _MDFFFile.Fragments)
            {
              totalTickcount += frag.TickCount;
              if (ChannelCount_ == 0)
                 ChannelCount_ = frag.ChannelCount;
              if (ChannelCount_ != frag.ChannelCount)
                 MessageBox.Show("ERROR: fragment channel misalign");
              if (frag.BytesPerSample != MDFF_option_Bps)
                 MessageBox.Show("ERROR: fragment BPS misalign");
              if (frag.SamplingFrequency != 0 && frag.SamplingFrequency != MDFF_option_SamplingFrequency)
                 MessageBox.Show("ERROR: fragment sampling frequency misalign");
            }

            if (MDFF_option_SamplingFrequency == 0)
               MDFF_option_SamplingFrequency = 500;

            // Register the event channel if the source has none
            if (!isExactEventsPresent) 
            {
               // ExtendChannelCount = 1 is what makes TransferData widen every fragment by one
               // column for this channel.
               _MDFFFile.ExtendChannelCount = 1;
               InputCompositeChannel ic1 = new InputCompositeChannel(UID.EVENT_CODE);
               ic1.Name = "event";
               // The synthetic channel's index equals the source channel count, so it is the last
               // column; for example, 19 source channels put it at index 19, which matches
               // eventChannelNumber in TransferData.
               ic1.DataIndex = ChannelCount_;
               ic1.RefMode = ori;
               ic1.Align = GenericAlign.gaNone;
               ic1.Units = MeasureUnits.muDigital;
               ic1.FilterSetIndex = 0;
               ic1.CalGain = 0.0F;
               ic1.CalOffset = 0.0F;
               ic1.UnitsPerSample = (0.0F);
               if (MDFF_option_Bps == 2)
                  ic1.BitsPerSample = 16;
               else
                  ic1.BitsPerSample = 24;
               this.session.Input.IncorporateChannel(ic1);
            }

            // One data source holds every channel at a single sampling frequency.
            DataSource ds = new DataSource(mdt, (float)MDFF_option_SamplingFrequency);

            this.session.Input.AddDataSource(ds);
            // Lines counts the source channels plus the synthesized event channel, e.g. 19 + 1 =
            // 20; TransferData checks each written block against this value.
            ChannelCount_ += _MDFFFile.ExtendChannelCount;

            ds.Lines = ChannelCount_;
            ds.TotalExpandedSampleCount = totalTickcount;
            ds.DeployMatrixWindow(234, true);

            // Apply Source ID to input channels and extended channels
            foreach (InputCompositeChannel ic in this.session.Input.Channels)
                ic.DataSourceID = ds.ID;

            if (MDFFFile.ConvertDebugMode)
                Console.WriteLine("Preparing view channels");

            // Create montage of view channels
            this.session.View = new ViewComposite();
            // The montage name from the file is used when present, otherwise a fixed default name.
            if (!String.IsNullOrEmpty(_MDFFFile.MontageName))
                this.session.View.Parameters.Name = _MDFFFile.MontageName;
            else
                this.session.View.Parameters.Name = "MDFF Montage";
            this.session.View.Parameters.Thumbnail = "Montage04_32";
 
            // Speed code
            session.Parameters.SpeedIndex = _MDFFFile.SpeedCode_;

            // We are going to re-create all groups; consequently, old ones should be invalidated here
            this.session.View.GroupManager.Groups.Clear();

            if (_MDFFFile.ViewChannels != null)
            {
                // Each view channel gets its own lead group candidate; identical settings are
                // merged through the group manager below.
                foreach (MDFFViewChannelData vdata in _MDFFFile.ViewChannels)
                {
                    
                    UID uid = this.ValidateUID(vdata.ID);

                    // Fix UID REV bug for standard reference
                    if (vdata.REF_ID == UID.REF_AVERAGE || vdata.REF_ID == UID.REF_LINKED_EARS)
                        vdata.REF_ID = (UID.REF_COMMON);

                    // A reference that is not a defined UID first falls back to REF_LOGN, then
                    // ValidateREFUID adjusts it for channel type and extended mode.
                    UID refuid_ = this.ValidateUID(vdata.REF_ID);

                    if (refuid_ == UID.UNKNOWN)
                        refuid_ = UID.REF_LOGN;

                    // The extended mode flag is passed as the third argument, the one that
                    // controls the REF_AA rules.
                    refuid_ = ValidateREFUID(uid, refuid_, MDFF_option_ExMode);

                    ViewCompositeChannel vc = new ViewCompositeChannel(uid, refuid_);

                    vc.Display = vdata.Displayed;
                    vc.GShift = (vdata.GShift);
                    vc.Color = vdata.Color;

                    // Form the channel groups
                    LeadGroup gp = new LeadGroup();

                    // A gain index of -1 means no stored gain and selects GainCode.Default100; any
                    // other value is cast straight to GainCode.
                    if (vdata.GainIndex != -1)
                        gp.Gain = (GainCode)vdata.GainIndex;
                    else
                        gp.Gain = GainCode.Default100;
                    
                    int FSI = 0;
                    // The filter set index comes from the input channel with the same UID; without
                    // one, set 0 is used.
                    InputCompositeChannel ic = this.session.Input.GetChannel(vc.UID);
                    if (ic != null)
                        FSI = ic.FilterSetIndex;

                    // Checking if manual filter setup can lead to
                    // extreme conditions for enabling LOW_CUT
                    double lowpass_ = vdata.Low;
                    if (FilterCoefficientManager.SubstituteLowPass(lowpass_, 0.0, FSI) == 0.0)
                        lowpass_ = 0.0;

                    gp.HighCut = new SoftFilter(lowpass_);

                    // The source stores the high-pass setting in seconds, so it is converted to Hz
                    // first; a result that the filter set turns into 0.0 disables the filter.
                    double highpass_ = FilterCoefficientManager.SecToHz(vdata.High);
                    if (FilterCoefficientManager.SubstituteHighPass(highpass_, 0.0, FSI) == 0.0)
                        highpass_ = 0.0;

                    gp.LowCut = new SoftFilter(highpass_);
                    // Flags values other than 0, 1 or 2 leave the notch filter unset.
                    if (vdata.Flags == 0)
                       gp.Notch = new SoftFilter(vdata.Notch, 0.0, FilterFlags.NotchOff);
                    else if (vdata.Flags == 1)
                       gp.Notch = new SoftFilter(vdata.Notch, 5.0, FilterFlags.NotchOn50);
                    else if (vdata.Flags == 2)
                       gp.Notch = new SoftFilter(vdata.Notch, 10.0, FilterFlags.NotchOn50);
                    
                    gp.Inverted = false;
                    gp.SensitivityLocked = false;

                    // Use automatic groupid polling routine
                    // to consolidate manual IDs with autoassigned ones
                    gp.ID = this.session.View.GroupManager.GetGroupID(gp);
                    // GetGroupID returns -1 when no existing group matches these settings, so a
                    // new individual ID is generated instead.
                    if (gp.ID == -1)
                        gp.ID = this.session.View.GroupManager.GenerateIndividualID();

                    this.session.View.GroupManager.IncorporateGroup(gp);
                    vc.GroupID = (gp.ID);

                    this.session.View.AddChannel(vc);
                }
            }

            if (MDFFFile.ConvertDebugMode)
               Console.WriteLine("Preparing groups");

            // Adjust default group
            int maxCount = 0;
            // The group used by the most channels becomes the default group with ID 0; ties go to
            // the first group seen because the test is strictly greater. Example: group 3 with 5
            // channels and group 7 with 2 makes group 3 the default.
            int defaultGroupID = -1;
            foreach (LeadGroup lg in this.session.View.GroupManager.Groups)
            {
                if (lg.RefCount > maxCount)
                {
                    maxCount = lg.RefCount;
                    defaultGroupID = lg.ID;
                }
            }

            // Channels pointing at the chosen group are moved to ID 0 before the group itself is
            // renumbered, so the two stay consistent.
            LeadGroup lg2 = this.session.View.GroupManager.GetGroup(defaultGroupID, true);
            foreach (ViewCompositeChannel vc in this.session.View.Channels)
                if (vc.GroupID == lg2.ID)
                    vc.GroupID = 0;

            lg2.ID = 0;

            // The original view is cloned only after the groups are final, so both views start out
            // identical.
            this.session.ViewOriginal = (ViewComposite) this.session.View.Clone();

            if (_MDFFFile.Labels != null)
            {
                if (MDFFFile.ConvertDebugMode)
                   Console.WriteLine("Preparing occurrences");

                // Each source label becomes one graphic occurrence in the session depository.
                foreach (MDFFLabel lo in _MDFFFile.Labels)
                {
                    Ralvidor.ObsaNor.Depository.GraphicOccurrence go = new GraphicOccurrence();

                    // Persistent mark is the default type; only styles 3 and 4 change it.
                    go.GlobalType = GlobalOccurrenceType.GotPersistentMark;
                    
                    go.AbsoluteDateTime = lo.AbsoluteTime;
                    // Better no absolute time rather than false epoch time
                    if (go.AbsoluteDateTime.Year < 1900)
                       go.AbsoluteDateTime = DateTime.MinValue;

                    go.ExpandedOffset = lo.Offset;
                    go.Altitude = (lo.Alt1);
                    go.Name = (lo.Name);
                    go.Layer = (lo.Underground ? 1 : 0);
                
                    // Calculate proper style;

                    switch (lo.Style)
                    {
                        // Style values outside 0 to 4 keep the default display style and the
                        // persistent mark type.
                        case 0:
                            go.DispStyle = (OccurrenceDisplayStyle.Place | OccurrenceDisplayStyle.IntervallEdgeLineBorder);
                            break;
                        case 1:
                            go.DispStyle = (OccurrenceDisplayStyle.Place | OccurrenceDisplayStyle.IntervallFullBox | OccurrenceDisplayStyle.IntervallEdgeLineBorder);
                            break;
                        case 2:
                            go.DispStyle = (OccurrenceDisplayStyle.PlaceTop | OccurrenceDisplayStyle.IntervallFullBox | OccurrenceDisplayStyle.IntervallEdgeLineBorder);
                            break;
                        case 3:
                            go.DispStyle = (OccurrenceDisplayStyle.Place | OccurrenceDisplayStyle.IntervallEdgeLineBorder);
                            go.GlobalType = GlobalOccurrenceType.GotMark;
                            break;
                        case 4:
                            go.DispStyle = (OccurrenceDisplayStyle.PlaceTop | OccurrenceDisplayStyle.IntervallFullBox | OccurrenceDisplayStyle.IntervallEdgeLineBorder);
                            go.GlobalType = GlobalOccurrenceType.GotMarker;
                            break;
                    }


                   // Link mode values outside 0 to 3 leave the occurrence's default link mode.
                   switch (lo.LinkMode)
                   {
                       case 0:
                           go.LinkMode = LabelLinkMode.lmTime;
                           break;
                       case 1:
                           go.LinkMode = LabelLinkMode.lmTimeChannel;
                           break;
                       case 2:
                           go.LinkMode = LabelLinkMode.lmTimeMontage;
                           break;
                       case 3:
                           go.LinkMode = LabelLinkMode.lmTimeMap;
                           break;
                   }

                    // Form the Tail structure if the Label is flagged as Intervalled;
                    if (lo.Intervalled)
                    {
                        // The tail spans Length ticks from the label offset; offset 2000 with
                        // length 500 gives 2000..2500.
                        long startX = go.ExpandedOffset;
                        long endX = go.ExpandedOffset + lo.Length;

                        go.Tail = new OccurrenceTail(startX, endX);
                        go.Tail.AltitudeStart = (lo.Alt1);
                        go.Tail.AltitudeStop = (lo.Alt2);
                    }

                    // Form the channel linking
                    go.Link_UID = this.ValidateUID(lo.channellinkUID);
                    // REF_LOGN is kept when no view channel has the linked UID; otherwise the
                    // first matching view channel supplies its reference.
                    go.Link_RUID = UID.REF_LOGN;

                    foreach (ViewCompositeChannel vc in this.session.View.Channels)
                    {
                        if (vc.UID == go.Link_UID)
                        {
                            go.Link_RUID = vc.REF_UID;
                            break;
                        }
                    }

                    // Add alpha channel to the colors
                    go.BackColor = (uint)lo.BackColor | 0xFF000000;
                    // OR with 0xFF000000 sets the top byte to full opacity and leaves the source
                    // RGB bytes as they are.
                    go.TextColor = (uint)lo.TextColor | 0xFF000000;
                    go.FrameColor = (uint)lo.TextColor | 0xFF000000;

                    this.session.AddOccurrenceToDepository(go);
                }
            }
            // The outcome of the whole header phase is the result of writing the session into the
            // destination header.
            return this.ConcludeDestinationGARLARAHeader(session);
        }


        protected override int GetIterationCount()
        {
            // One iteration per fragment plus one for the final header write; 4 fragments give 5.
            // With no fragment table the count is 1 + 1 = 2.
            int returnvalue = 1;
            if (_MDFFFile.Fragments != null)
                returnvalue = _MDFFFile.Fragments.Count;
            
            // Last iteration is far header write up
            return returnvalue + 1;
        }

        /// <summary>
        /// Transfers the data fragments of the source file into the destination document.
        /// </summary>
        /// <returns></returns>
        protected override bool TransferData()
        {
            // Missing fragment table is a consequence of preprocess failure.
            if (_MDFFFile.Fragments == null)
                return false;
            
            // Data can only be written into an existing target document built during
            // preprocessing.
            if (this.TargetGARLARADoc == null)
                return false;

            bool wr = false;

            // Loop through the sessions.
            foreach (Session  targetSession in this.TargetGARLARADoc.root.Sessions)
            {
               // Only sessions whose input is secured receive data; if none is secured, wr stays
               // false and the method returns false.
               if (targetSession.Input.IsSecured())
               {
                  foreach (DataSource targetDataSource in targetSession.Input.DataSources)
                  {
                     // The window is deployed on a copy of each target data source, while writes
                     // go to targetDataSource itself.
                     DataSource rdi = new DataSource(targetDataSource);
                     rdi.DeployMatrixWindow();

                     // tickcount is the offset the next fragment must start at; it starts at 0, so
                     // a file with no fragment at offset 0 writes nothing and returns false.
                     UInt32 tickcount = 0;

                     // Fragments are looked up by their tick offset, one after another.

                     MDFFFragment frag = null;
                     byte[] buf = null;
                     
                     // Loops while each write succeeds, the import is not cancelled, and a
                     // fragment was found and read.
                     do
                     {
                        // Find proper fragment.
                        frag = null;
                        // A linear search by TickOffset, so fragments may appear in any order in
                        // the table as long as their offsets form a continuous chain.
                        foreach (MDFFFragment frag_ in _MDFFFile.Fragments)
                        {
                           if (frag_.TickOffset == tickcount)
                           {
                              frag = frag_;
                              break;
                           }
                        }

                        // If fragment was found, retrieve data from file.
                        if (frag != null)
                        {

                           // The size is computed in long to avoid overflow. Example: 1000 ticks,
                           // 2 bytes, 19 channels give 38000 bytes. Sizes above uint.MaxValue,
                           // zero sample sizes or zero channel counts leave buf null.
                           long expectedSize = (long)frag.TickCount * frag.BytesPerSample * frag.ChannelCount;
                           buf = null;
                           if (frag.BytesPerSample > 0 && frag.ChannelCount > 0 && expectedSize <= uint.MaxValue)
                           {
                              uint sz = (uint)expectedSize;
                              buf = _MDFFFile.GetDataBlock(frag.Position, sz);
                              if (buf != null && buf.Length < expectedSize)
                                 buf = null;
                           }
                           uint adjustedTickCount = frag.TickCount;
                           // Widening only happens when an event channel was synthesized in
                           // preprocessing and samples are at least 2 bytes.
                           if (buf != null && _MDFFFile.ExtendChannelCount > 0 && frag.BytesPerSample >= 2)
                           {
                              int ChannelCountAdj_ = frag.ChannelCount + _MDFFFile.ExtendChannelCount;
                              // The expanded block has one extra slot per tick for the event
                              // channel, so the layout is tick-major: tick t, channel c sits at
                              // (t * ChannelCountAdj_ + c) * BytesPerSample.
                              byte[] buf2 = new byte[frag.TickCount * frag.BytesPerSample * ChannelCountAdj_];
                              // Example with 3 channels, 2 bytes and 1 extra column: tick 1,
                              // channel 2 moves from byte (1*3+2)*2 = 10 to byte (1*4+2)*2 = 12.
                              // The new column is left zero except where stims mark it.
                              for (int channelCounter = 0; channelCounter < frag.ChannelCount; channelCounter++)
                                 for (int tickcounter = 0; tickcounter < frag.TickCount; tickcounter++)
                                 {
                                    // Every byte of the sample is copied, 2 or 4 of them.
                                    Buffer.BlockCopy(buf, (tickcounter * frag.ChannelCount + channelCounter) * frag.BytesPerSample, buf2, (tickcounter * ChannelCountAdj_ + channelCounter) * frag.BytesPerSample, frag.BytesPerSample);
                                 }
                              // Enter events into the event channel
                              int eventChannelNumber = ChannelCountAdj_ - 1;
                              // Only the first byte of the event sample is set to 1. With 4
                              // columns and 2 bytes, a stim at offset 5 writes byte (5*4+3)*2 =
                              // 46; offsets outside the fragment are ignored.
                              if (frag.Stims != null)
                              {
                                 foreach (MDFFStim stim in frag.Stims)
                                 {
                                    if (stim.Offset >= 0 && stim.Offset < frag.TickCount)
                                       buf2[(stim.Offset * ChannelCountAdj_ + eventChannelNumber) * frag.BytesPerSample] = 1;
                                 }
                              }
                              buf = buf2;
                           }

                           // The buffer must cover every tick for all lines of the target source;
                           // a smaller buffer is dropped, which ends the loop.
                           if (buf != null && buf.Length < (long)adjustedTickCount * targetDataSource.Lines * targetDataSource.BytesPerSample)
                              buf = null;

                           if (buf != null)
                           {
                              // Only a Success result keeps the loop going, and tickcount advances
                              // only after a write attempt. Example: fragments at 0 with 1000
                              // ticks and at 1000 with 500 ticks end with tickcount at 1500, and
                              // the loop stops when no fragment starts there.
                              wr = (this.TargetGARLARADoc.WriteToBinary(targetDataSource, buf, (int)(adjustedTickCount * targetDataSource.Lines * targetDataSource.BytesPerSample)) == GARLARADocument.WriteToBinaryError.Success);
                              // The next fragment is located by the tick offset that follows this
                              // one. A gap in the TickOffset chain ends the loop at that point.
                              tickcount += frag.TickCount;
                           }
                        }

                        FireProgressMeterCommand(ProgressMeterCommand.Postpone, 0, null);
                     }
                     while (wr && !this.Cancelled && frag != null && buf != null);

                     // A fragment left unread (one that failed to read, or any after a gap in the
                     // tick offsets) fails the transfer as a malformed file.
                     if (wr && !this.Cancelled && _MDFFFile.Fragments.Exists(f => f.TickOffset >= tickcount))
                     {
                        wr = false;
                        this.ErrorCode = EEG9ErrorCode.FileReadMalformed;
                     }

                     // A failed write or a fragment left unread stops all remaining data
                     // sources and sessions, and the method returns false.
                     if (!wr)
                        break;
                  }
   
                  if (!wr)
                     break;
               }
            }
            return wr;
        }

        #endregion

        #region SUPPORT

        /// <summary>
        /// Enum.IsDefined lets through only values that match a declared UID member; any other
        /// value maps to UID.UNKNOWN.
        /// </summary>
        public UID ValidateUID(UID uid)
        {
            // If the UID is out of range, UID.UNKNOWN value returned;
            if (Enum.IsDefined(typeof(UID), uid))
                return uid;

            return UID.UNKNOWN;
        }

        /// <summary>
        /// AAPresent receives the extended mode flag from ProcessHeaderChunks. Non-electrode
        /// channels always get REF_LOGN, whatever reference they carried.
        /// </summary>
        public UID ValidateREFUID(UID uid_, UID ref_uid, bool AAPresent)
        {
            // Reference modes are valid only for brainwaves
            if (UIDDefaultsEx.GetType(uid_) != UTID.ELECTRODE)
                return UID.REF_LOGN;
            // Inside electrodes REF validation workout;
            switch (ref_uid)
            {
                // AA1 and AA2 stay as they are in extended mode; otherwise they become
                // REF_UNKNOWN.
                case UID.REF_AA1:
                case UID.REF_AA2:
                    if (!AAPresent)
                        return UID.REF_UNKNOWN;
                    break;
                // An unknown reference is promoted to REF_AA in extended mode; otherwise it stays
                // REF_UNKNOWN.
                case UID.REF_UNKNOWN:
                    if (AAPresent)
                        return UID.REF_AA;
                    break;
                // Logic and quantitative references always collapse to REF_LOGN for electrodes.
                case UID.REF_LOGIC:
                case UID.REF_QUANT:
                    return UID.REF_LOGN;
                case UID.REF_AA:
                    if (!AAPresent)
                        return UID.REF_UNKNOWN;
                    break;
            }
            // After the switch, any reference for which IsLogicN is true is also reduced to
            // REF_LOGN; every other reference is returned unchanged.
            if (UIDExtentions.IsLogicN(ref_uid))
                return UID.REF_LOGN;
            return ref_uid;
        }
        #endregion

    }
}
