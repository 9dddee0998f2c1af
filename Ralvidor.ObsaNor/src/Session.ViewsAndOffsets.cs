/*
 * Builds the display views of a recording session from a source view and an input, and maps
 * occurrences onto sample offsets and wall-clock times. CreateSingleActiveView_ copies each source
 * channel, resolves its referent and joint type, and passes it to AddLead. AddLead binds the
 * channel to a destination data source that is shared per ID, and assigns it the next line index
 * in that source. DeployActiveViewDataSources then sizes each data source's matrix window, using
 * UpdateObservableSampleCount and the screen and speed settings. On non-autonomous input it
 * installs ReadView as the callback that moves and refills that window under the shared
 * ProcessLock flag. The offset and time methods read Parameters.Inputing to choose between
 * live-input offsets and recorded offsets.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

#nullable disable

namespace Ralvidor.ObsaNor
{
    public partial class Session
    {
        /// <summary>
        /// Rebuilds DestinationView from scratch and returns true or false from nothing; any
        /// failure of one channel only drops that lead. The primary view also receives an EMF1 lead
        /// and publishes its channel counters to Parameters. InvalidReferentsAllowed masks each
        /// lead's joint type with VALID_MASK so that referent problems do not mark it invalid.
        /// </summary>
        private void CreateSingleActiveView_(InputComposite SourceInput, ViewComposite _SourceView,
                AdvancedViewComposite DestinationView, bool IsPrimaryActiveView, bool InvalidReferentsAllowed)
        {
            // Returns before anything is cleared, so with a missing source the destination keeps
            // its previous channels and data sources.
            if (_SourceView == null || SourceInput == null)
            {
                return;
            }

            // Data sources are cleared before the rebuild because AddLead reuses any destination
            // source with the same ID and appends lines to it.
            DestinationView.ClearDataSources(true);

            // Only the three listed service IDs change the montage type; any other non-empty ID
            // stays Standard, which still allows the EMF1 lead below.
            ServiceMontageType MontageType = ServiceMontageType.Standard;
            if (!String.IsNullOrEmpty(_SourceView.Parameters.ServiceID))
            {
                switch (_SourceView.Parameters.ServiceID)
                {
                    case "TESTSIGNAL":
                        MontageType = ServiceMontageType.TestSignal;
                        break;
                    case "COMPONENTS":
                        MontageType = ServiceMontageType.Components;
                        break;
                    case "TRENDS":
                        MontageType = ServiceMontageType.Trends;
                        break;
                    default:
                        break;
                }
            }

            // Leads of the non-EEG kinds get a visible display type only when this flag is set, so
            // secondary views and the LocalXYZ spatial mode show them as UND.
            bool DisplayNonEEGEnabled = IsPrimaryActiveView && DestinationView.SpacialMode != SpacialFilterMode.LocalXYZ;

            DestinationView.Commutation = (CommutationProfile) null;
            ReferentKitEx r = Input.GetReferentKitWithRefStates();
            // MatrixAffected is indexed 0 to 3 for A1, A2, GND and AVG, so this count must be at
            // least four whenever one of those referents is met.
            int i = GetAverageMatrixCount();
            int[] MatrixAffected = new int[i];
            bool MatricesAffected = false;
            int EmitterChannelCount = 0;
            int PositionedChannelCount = 0;
            int ValidChannelCount = 0;
            int EnumerationID = 0;
            float ComplexSeparatorShift = 0f;
            // A source channel whose UID equals this value is not shown; it only widens the gap
            // before the next positioned lead.
            const int InvisibleChannelValue = 998;

            DestinationView.ComplexWeight = 0f;

            // The lambda captures the counters and the separator shift declared above, so each
            // call updates state shared across all channels and the biofeedback channel.
            ProcessViewChannel ProcViewChan = (ViewCompositeChannel sourceviewchannel, AdvancedViewComposite destview) =>
            {
                ViewCompositeChannel q = sourceviewchannel;
                int id;
                // The enumeration ID is written to the source channel itself, before the separator
                // check, so separator channels also use up an ID.
                id = ++EnumerationID; 
                q.EnumerationID = id;

                
                if ((int)sourceviewchannel.UID == InvisibleChannelValue)
                {
                    // Each visible separator adds 25 to the pending shift. For example, two
                    // visible separators in a row leave a shift of 50 for the next positioned lead
                    // that is added.
                    if (sourceviewchannel.Display != (short)ViewCompositeDisplayType.HDN)
                        ComplexSeparatorShift += 25f;
                    return;
                }
                // The lead is built on a clone, so the UID changes below never alter the source
                // view.
                ViewCompositeChannel w = sourceviewchannel.Clone() as ViewCompositeChannel;
                
                // Fp1 and Fp2 as active electrodes are moved to their Avg2 forms, and the Avg2
                // forms as referents are moved back. So Fp1-Fp2 becomes Fp1_Avg2-Fp2.
                if (w.UID == UID.Fp1)
                    w.UID = UID.Fp1_Avg2;
                else if (w.UID == UID.Fp2) 
                    w.UID = UID.Fp2_Avg2;
                if (w.REF_UID == UID.Fp1_Avg2)
                    w.REF_UID = UID.Fp1;
                else if (w.REF_UID == UID.Fp2_Avg2)
                    w.REF_UID = UID.Fp2;

                // With the simple joined-separated kit, the Fp1_Avg2-Fp2 and Fp2_Avg2-Fp1 pairs
                // become one joint channel. That channel is later added once for each input data
                // source.
                if (r.SimpleJoinedSeparatedPresent)
                {
                    if ((w.UID == UID.Fp1_Avg2) && (w.REF_UID == UID.Fp2))
                    {
                        w.UID = UID.AvgFpNovComJointSepOneChan; w.REF_UID = UID.AvgFpFakeRef;
                    }
                    else if ((w.UID == UID.Fp2_Avg2) && (w.REF_UID == UID.Fp1))
                    {
                        w.UID = UID.AvgFpNovComJointSepOneChan; w.REF_UID = UID.AvgFpFakeRef;
                    }
                }
                w.PositionIndex = -1;
                // A zero or negative weight is replaced by 100 before it adds to the view's
                // ComplexWeight.
                if (w.Weight <= 0)
                    w.Weight = 100;

                w.JointType = GetJointType(Input, w.UID, w.REF_UID, r, false, false);
                if (InvalidReferentsAllowed)
                {
                    w.JointType &= LeadJointType.VALID_MASK;
                }
                // Only individual referents that are also average referents mark their averaging
                // matrix for redeployment. An average referent other than the four listed sets
                // MatricesAffected but flags no matrix.
                if(UIDDefaultsEx.GetType(w.REF_UID) == UTID.INDIVIDUALREF && UIDDefaultsEx.IsAverageReferent(w.REF_UID))
                {
                    MatricesAffected = true;
                    switch(w.REF_UID)
                    {
                        case UID.A1:
                            MatrixAffected[0] = 1;
                            break;
                        case UID.A2:
                            MatrixAffected[1] = 1;
                            break;
                        case UID.GND:
                            MatrixAffected[2] = 1;
                            break;
                        case UID.AVG:
                            MatrixAffected[3] = 1;
                            break;
                    }
                }

                bool valid = true;
                
                bool pos = false;
                bool cou = false;
                // Only emitter channels are counted and positioned; a hidden emitter is counted
                // but gets no PositionIndex, so it stays -1.
                if(UIDDefaultsEx.IsEmitter(w.UID))
                {
                    // valid becomes false when the joint type reports valid. ValidChannelCount
                    // below therefore counts the emitter channels whose joint type is valid.
                    if (w.JointType.IsValid() == true)
                        valid = false;

                    pos = true;
                    cou = true;

                    if (w.Display == (short)ViewCompositeDisplayType.HDN)
                    {
                        pos = false;
                    }
                }
                if (pos == true)
                {
                    // Position indices are consecutive from 0 in channel order, whether or not
                    // AddLead later accepts the lead.
                    w.PositionIndex = PositionedChannelCount ++;
                }
                    
                if (cou == true)
                    EmitterChannelCount ++;
                if (valid == false)
                    ValidChannelCount ++;

                bool allow = false;
                if (w.UID == UID.AvgFpNovComJointSepOneChan)
                {
                    // Each data source gets its own clone of the joint channel. allow keeps only
                    // the result of the last AddLead, and w ends as the last clone, which receives
                    // the weight shift below.
                    foreach (DataSource source in SourceInput.DataSources)
                    {
                        w = w.Clone() as ViewCompositeChannel;
                        allow = AddLead(destview, w, SourceInput, source.ID, DisplayNonEEGEnabled);
                    }
                }
                else
                {
                    String DataSourceID = "";

                    // Only AD channels with a device index name a data source; every other lead
                    // passes an empty ID to the channel lookup.
                    if (w.UID.IsAD() && w.DeviceIndex != -1)
                    {
                        DataSourceID = DataSource.ConstructID(w.DeviceIndex);
                    }
                    allow = AddLead(destview, w, SourceInput, DataSourceID, DisplayNonEEGEnabled);
                }
                if(allow == true)
                {
                    if(pos == true)
                    {
                        if(ComplexSeparatorShift == 0f)
                        {
                            // Without a pending separator, every positioned lead after the first
                            // gets a shift of 1 and the first gets 0. For example, three plain
                            // leads of weight 100 give a ComplexWeight of 302.
                            if(w.PositionIndex > 0)
                            {
                                w.WeightShift = 1f;
                            }
                            else
                            {
                                    w.WeightShift = 0f;
                            }
                        }
                        else
                        {
                            w.WeightShift = ComplexSeparatorShift;
                        }
                        destview.ComplexWeight += w.Weight;
                        destview.ComplexWeight += w.WeightShift;
                        // The pending shift is used up by the first accepted positioned lead. If
                        // that lead is rejected, the shift carries on to the next one.
                        ComplexSeparatorShift = 0f;
                    }
                }
            };
            for (int x = 0; x < _SourceView.Channels.Count; x++)
            {
                ViewCompositeChannel sourceviewchannel = _SourceView.Channels[x] as ViewCompositeChannel;
                ProcViewChan(sourceviewchannel, DestinationView);
            }

            // In biofeedback mode the feedback pair must exist in the view. If the current
            // ActiveView lacks it, a hidden channel is added through the same path, so it gets
            // data but no position.
            if (Parameters.ExamMode.IsBiofeedback() && BFBParameters != null)
            {
                ViewCompositeChannel BiofeedbackVC = ActiveView.GetChannel(BFBParameters.PrimaryUID, BFBParameters.SecondaryUID, "");
                if (BiofeedbackVC == null)
                {
                    BiofeedbackVC = new ViewCompositeChannel(BFBParameters.PrimaryUID, BFBParameters.SecondaryUID, null);
                    BiofeedbackVC.Display = (short)ViewCompositeDisplayType.HDN;
                    ProcViewChan(BiofeedbackVC, DestinationView);
                }
            }

            if(MatricesAffected == true)
            {
                // The affected-UID list is built once from the completed destination view and
                // given to each flagged matrix that exists.
                List<UID> L1 = GetAffectedUIDList(Input, DestinationView, true, true, false);
                for(int x = 0; x < i; x ++)
                {
                    if (matrix[x] is not null)
                    {
                        if (MatrixAffected[x] == 1)
                        {
                            matrix[x].DeployMatrixArray(L1);
                        }
                    }
                }
            }
            if(IsPrimaryActiveView == true)
            {
                if(MontageType == ServiceMontageType.Standard || MontageType == ServiceMontageType.TestSignal)
                {
                    // The EMF1 lead is marked VALID_EMPTY and bypasses the counters, so it never
                    // changes the counts written below.
                    ViewCompositeChannel c = new ViewCompositeChannel(UID.EMF1, UID.AvgFpFakeRef, null);
                    c.JointType = LeadJointType.VALID_EMPTY;
                    AddLead(DestinationView, c, SourceInput, "", DisplayNonEEGEnabled);
                }
            }
            if(IsPrimaryActiveView == true)
            {
                Parameters.EmitterChannelCount = EmitterChannelCount;
                Parameters.PositionedChannelCount = PositionedChannelCount;
                Parameters.ValidChannelCount = ValidChannelCount;
            }

            // A separator after the last positioned lead is still added to the total weight, so
            // trailing gaps keep their height.
            if (ComplexSeparatorShift != 0f)
            {
                DestinationView.ComplexWeight += ComplexSeparatorShift;
                ComplexSeparatorShift = 0f;
            }
        }
        /// <summary>
        /// Returns false only when the input has no channel for the UID and source ID, or when an
        /// existing destination source has a different data type or sampling frequency. When the
        /// input source is unusable, the lead is still added with no data source binding and true
        /// is returned.
        /// </summary>
        bool AddLead(AdvancedViewComposite DestinationView, ViewCompositeChannel Lead, InputComposite SourceInput, String TargetDataSourceID, bool DisplayNonEEGEnabled)
        {
            ViewCompositeChannel v = Lead;
            DataSource g1 = null;

            bool valid = false;
            InputCompositeChannel g2 = SourceInput.GetChannel(v.UID, TargetDataSourceID);
            if (g2 == null)
            {
                return false;
            }

            // v2 starts as a template with type none. It keeps that type unless the input channel
            // points to a source with lines, an in-range DataIndex and a sampling frequency above
            // 1, and it then gets no destination source.
            DataSource v2 = new DataSource(MatrixDataType.none, 0); ;
            v2.ID = g2.DataSourceID;
            if (v2.ID != "")
            {
                g1 = Input.GetDataSource(v2.ID);
                if (g1 != null && g1.Lines != 0)
                {
                    v2.TotalExpandedSampleCount = g1.TotalExpandedSampleCount;
                    v2.TotalCollapsedSampleCount = g1.TotalCollapsedSampleCount;

                    if (g2.DataIndex >= 0 && g2.DataIndex < g1.Lines && g1.SamplingFrequency > 1)
                    {
                        v2.SamplingFrequency = g1.SamplingFrequency;
                        valid = true;
                    }
                }
            }
            if (valid == true)
            {
                UTID type = UIDDefaultsEx.GetType(g2.UID);

                v.Units = g2.Units;

                LeadDisplayType dis = LeadDisplayType.UND;

                // The display type depends on the UID type. Single and joint referent leads and
                // non-EEG bipolar leads are visible only when non-EEG display is enabled, AD event
                // blocks are never visible, and all other types are shown as single leads.
                switch (type)
                {
                    case UTID.SINGLEREF:
                    case UTID.JOINTREF:
                        {
                            if (DisplayNonEEGEnabled == true)
                                dis = LeadDisplayType.SNGL;
                            break;
                        }
                    case UTID.DATA_BIPOLARNONEEG:
                        {
                            if (DisplayNonEEGEnabled == true)
                                dis = LeadDisplayType.NEG;
                            break;
                        }
                    case UTID.AD_EVENTBLOCK:
                        {
                            break;
                        }
                    default:
                        {
                            dis = LeadDisplayType.SNGL;
                            break;
                        }
                }

                if (v.UID == UID.EMF1)
                {
                    if (DisplayNonEEGEnabled == true)
                        dis = LeadDisplayType.EMF;
                }

                // An invalid joint type overrides every choice above, including EMF.
                if (v.JointType.IsValid() == false)
                    dis = LeadDisplayType.UND;

                v.DisplayType = dis;

                if (v.Name == null)
                {
                    v.Name = v.DiscoverName(Input);
                }

                // Event channels and AD event blocks use a separate event ID built from the base
                // source ID, hold ints and are transferred unchanged; other data is held as floats
                // and transcoded.
                if (UIDDefaultsEx.IsEvent(v.UID) || type == UTID.AD_EVENTBLOCK)
                {
                    v2.ID = DataSource.ConstructEventID(v2.ID);
                    v2.DataType = MatrixDataType.ints;
                    v2.DataProcessMode = DataSourceProcessMode.Transfer;
                }
                else if (type == UTID.DATA_BIPOLARNONEEG)
                {
                    v2.DataType = MatrixDataType.floats;
                    v2.DataProcessMode = DataSourceProcessMode.Transcode;
                }
                else
                {
                    v2.DataType = MatrixDataType.floats;
                    v2.DataProcessMode = DataSourceProcessMode.Transcode;
                }
                // Transparent input state forces Transfer for every kind of data, so no
                // transcoding is set up for these sources.
                if(Input.State == ProcessingSecureState.Transparent)
                {
                    v2.DataProcessMode = DataSourceProcessMode.Transfer;
                }
            }

            if (v2.DataType != MatrixDataType.none)
            {
                // Destination sources are shared by ID, so all leads from one input source fill
                // consecutive lines of one matrix.
                DataSource d2 = DestinationView.GetDataSource(v2.ID);
                if (d2 == null)
                {
                    d2 = new DataSource(v2);
                    DestinationView.AddDataSource(d2);
                }
                else
                {
                    if (v2.DataType != d2.DataType)
                        return false;
                    if (v2.SamplingFrequency != d2.SamplingFrequency)
                        return false;
                }
                if (d2 != null)
                {
                    v.DataSourceID = d2.ID;
                    v.DataIndex = d2.Lines++;
                }
            }
            DestinationView.AddChannel(v);

            return true;
        }
        /// <summary>
        /// A width of zero or less falls back to 1000, because the width is later used as the
        /// default view area and as a divisor input.
        /// </summary>
        public void SetScreenParameters(double DpiX, int ScreenWidth)
        {
            this.DpiX = DpiX;
            if (ScreenWidth > 0)
            {
                this.ScreenWidth = ScreenWidth;
            }
            else
            {
                this.ScreenWidth = 1000;
            }
        }
        /// <summary>
        /// Returns how many samples fit across the screen. Factor codes divide the screen width by
        /// the time stretch, sweep codes multiply the frequency by the sweep factor, and other
        /// codes give 100000. For example, a sweep factor of 2 at 500 Hz gives 1000. The branch is
        /// chosen by Code, but the values are computed from Parameters.SpeedCode.
        /// </summary>
        long GetScreenObservableTickCount(int SamplingFrequency, SpeedCode Code)
        {
            long SampleCountInScreenWidth = 100000;

            // As a side effect, an unset view area width takes the screen width.
            if (Parameters.ViewAreaWidth == 0)
                Parameters.ViewAreaWidth = ScreenWidth;

            if (Code.IsFactor())
            {
                double TimeStretch = SpeedCodeExtentions.GetTimeStretch(DpiX, Parameters.SpeedCode, Convert.ToDouble(SamplingFrequency), Convert.ToDouble(Parameters.ViewAreaWidth));
                SampleCountInScreenWidth = CommonProc.FloorDown((double)ScreenWidth / (double)TimeStretch);
            }
            else if (Code.IsSweep())
            {
                double SweepSpeed = Parameters.SpeedCode.SpeedCodeToSpeedFactor();
                SampleCountInScreenWidth = CommonProc.FloorDown((double)SamplingFrequency * SweepSpeed);
            }
            return SampleCountInScreenWidth;
        }
        /// <summary>
        /// Sets ObservableSampleCount to the window size plus two seconds of margin, with a floor
        /// of four seconds. Autonomous input keeps ViewRetentionBufferSize_Seconds of data. For
        /// example, 250 Hz with a 10-second retention gives 2500 + 500 = 3000.
        /// </summary>
        void UpdateObservableSampleCount(int SamplingFrequency)
        {
            long MinSize = SamplingFrequency * 4;
            long RawSize = 0;

            if (Input.Autonomous == false)
            {
                //Screen oriented
                double SourceExtent = Parameters.SpeedCode.GetDataSourceWindowSizeExtentCoefficient();
                // The screen sample count is stretched by a coefficient that depends on the speed
                // code, so the data window can be wider than the visible screen.
                RawSize = CommonProc.FloorDown((Convert.ToDouble(GetScreenObservableTickCount(SamplingFrequency, Parameters.SpeedCode)) * SourceExtent));
            }
            else
            {
                RawSize = (long)SamplingFrequency * ViewRetentionBufferSize_Seconds;
            }
            RawSize += SamplingFrequency * 2;
            if (RawSize < MinSize)
            {
                RawSize = MinSize;
            }
            ObservableSampleCount = RawSize;
        }
        /// <summary>
        /// Returns the stretch for factor codes, the sweep factor for sweep codes, and 0 for any
        /// other code.
        /// </summary>
        public double GetMasterTimeStretch(int SamplingFrequency)
        {
            if (Parameters.SpeedCode.IsFactor())
            {
                double TimeExtent = SpeedCodeExtentions.GetTimeStretch(DpiX, Parameters.SpeedCode, Convert.ToDouble(SamplingFrequency), Convert.ToDouble(Parameters.ViewAreaWidth));

                return TimeExtent;
            }
            if (Parameters.SpeedCode.IsSweep())
            {
                double SweepManualSpeed = Parameters.SpeedCode.SpeedCodeToSpeedFactor();
                return SweepManualSpeed;
            }
            return 0;
        }
        /// <summary>
        /// Returns true if at least one matrix window was deployed. TotalCollapsedSampleCount is
        /// reset to 0 and raised to the largest collapsed count among the deployed sources.
        /// </summary>
        bool DeployActiveViewDataSources(AdvancedViewComposite TargetActiveView, ref long TotalCollapsedSampleCount)
        {
            bool Allowed = false;
            TotalCollapsedSampleCount = 0;
            if (TargetActiveView.DataSources == null)
                return false;
            foreach (DataSource vdatasource in TargetActiveView.DataSources)
            {
                // The base ID is extracted so that event sources find their input source under its
                // plain ID.
                string InputSourceID = DataSource.ExtractBaseID(vdatasource.ID);
                DataSource InputSource = Input.GetDataSource(InputSourceID);

                long WindowSamples = 0;
                if (Input.Autonomous == false)
                {
                    // The observable count is computed once, from the first data source's
                    // frequency, and then reused for the others. On non-autonomous input the input
                    // source must exist, because its WindowSamples caps the window.
                    if (ObservableSampleCount == 0)
                        UpdateObservableSampleCount(vdatasource.SamplingFrequency);
                    WindowSamples = ObservableSampleCount;
                    if (WindowSamples > InputSource.WindowSamples)
                        WindowSamples = InputSource.WindowSamples;
                }
                else
                {
                    WindowSamples = (long)vdatasource.SamplingFrequency * ViewRetentionBufferSize_Seconds;
                }
                if (vdatasource.DeployMatrixWindow(WindowSamples, true) == true)
                {
                    Allowed = true;
                    if (Input.Autonomous == true)
                    {
                        // Autonomous views have no read callback. Their window is aligned to end
                        // at the input's last tick and clamped so that it starts no earlier than
                        // tick 0.
                        vdatasource.ReadViewData = null;
                        if (InputSource != null)
                        {
                            DataMatrixBase v = vdatasource.AccessMatrix();
                            DataMatrixBase x = InputSource.AccessMatrix();
                            v.TickStop = x.TickStop;
                            v.TickStart = v.TickStop - v.Cols;
                            if (v.TickStart < 0)
                                v.TickStart = 0;
                        }
                    }
                    else
                    {
                        // Non-autonomous views refill on demand through ReadView.
                        vdatasource.ReadViewData = new ReadViewDataMethod(ReadView);
                        DataMatrixBase v = vdatasource.AccessMatrix();
                        if (v != null)
                        {
                            // A window that was never positioned starts at the last processed view
                            // tick. A window with equal start and stop is reset to span 0 to Cols.
                            if (v.TickStart == 0 && v.TickStop == 0)
                            {
                                v.TickStart = Parameters.ProcessViewTick;
                                v.TickStop = Parameters.ProcessViewTick + v.Cols;
                            }
                            if (v.TickStart == v.TickStop)
                            {
                                v.TickStart = 0;
                                v.TickStop = v.Cols;
                            }
                        }
                        vdatasource.EnsureMatrixWindowEdges();
                    }
                    // ReadView uses the parent composite to process data, so it must be set before
                    // any read.
                    vdatasource.ParentComposite = TargetActiveView;
                    if (TotalCollapsedSampleCount < vdatasource.TotalCollapsedSampleCount)
                    {
                        TotalCollapsedSampleCount = vdatasource.TotalCollapsedSampleCount;
                    }

                    if (vdatasource.DataProcessMode == DataSourceProcessMode.Transcode)
                        PrepareTranscodingData(TargetActiveView, vdatasource);
                }
            }
            return Allowed;
        }
        public uint ConstructMonopolarViewChannelList(AdvancedViewComposite TargetActiveView, ref List<ViewCompositeChannel> List, bool ProcessIndexEnabled = true, bool GetArrangeFlags = false)
        {
            uint ArrangeFlags = 0;
            List.Clear();
            int RefCount = 500;
            const int NoseREFValue = 80;
            const int ScalpSubTypeMask = 0x10000000;
            int[] RefList = new int[RefCount];

            foreach (ViewCompositeChannel q in TargetActiveView.Channels)
            {
                q.OnScalp = false;
                if ((UIDDefaultsEx.GetType(q.UID) == UTID.DATA_NEG) == true && q.UID != UID.AvgFpNovComJointSepOneChan)
                {
                    if (q.Display != (short)ViewCompositeDisplayType.HDN && q.DisplayType != LeadDisplayType.UND)
                    {
                        if (ProcessIndexEnabled == false || q.ProcessIndex != -1)
                        {
                            if (((int)UIDDefaultsEx.GetSubType(q.UID) & ScalpSubTypeMask) != 0)
                            {
                                Electrode e = Input.Commutation.GetElectrodeInstance(q.UID, true);
                                if (e.Coords.Theta >= 0)
                                {
                                    q.OnScalp = true;
                                }
                            }
                        }
                    }
                }
            }
            int nd1 = 0;
            foreach (ViewCompositeChannel q in TargetActiveView.Channels)
            {
                if (q.OnScalp == true)
                {
                    UID R_ = q.REF_UID;
                    if (R_ == UID.Te2)
                        R_ = UID.Te1;
                    if (R_ == UID.A2)
                        R_ = UID.A1;
                    if (UIDDefaultsEx.IsCenterUID(R_) == true)
                        nd1++;
                    int ri = (int)R_;
                    if (ri >= 0 && ri < RefCount)
                        RefList[ri]++;
                }
            }
            int ndmax = 0;
            UID maxref_UID = UID.Empty;
            for (int x = 0; x < RefCount; x++)
            {
                if (RefList[x] > ndmax)
                {
                    ndmax = RefList[x];
                    maxref_UID = (UID)x;
                }
            }
            if (ndmax == 0)
                return ArrangeFlags;
            if (maxref_UID == UID.Empty)
                return ArrangeFlags;
            if (ndmax < MonoValidMin)
            {
                if (nd1 >= MonoValidMin)
                {
                    ndmax = nd1;
                    maxref_UID = (UID)NoseREFValue;
                }
                else
                {
                    return ArrangeFlags;
                }
            }
            foreach (ViewCompositeChannel q in TargetActiveView.Channels)
            {
                if (q.OnScalp == true)
                {
                    UID R_ = q.REF_UID;
                    if (R_ == UID.Te2)
                        R_ = UID.Te1;
                    if (R_ == UID.A2)
                        R_ = UID.A1;
                    bool ok = false;
                    if (maxref_UID == (UID)NoseREFValue)
                        ok = UIDDefaultsEx.IsCenterUID(R_);
                    else
                        ok = R_ == maxref_UID;
                    if (ok == true)
                    {
                        bool f = false;
                        foreach (ViewCompositeChannel u in List)
                        {
                            if (u.UID == q.UID)
                            {
                                f = true;
                                break;
                            }
                        }
                        if (f == false)
                        {
                            List.Add(q);
                        }
                    }
                }
            }
            if (List.Count < MonoValidMin)
            {
                List.Clear();
            }
            return ArrangeFlags;
        }
        /// <summary>
        /// Moves a view data source's matrix window around OriginalTic and refills it through
        /// ProcessViewData. It returns false without reading when the tick is outside 0 to
        /// TotalCollapsedSampleCount - 1.
        /// </summary>
        public bool ReadView(DataSource viewdatasource, long OriginalTic, DataReadMode Mode)
        {
            if (OriginalTic < 0 || OriginalTic >= viewdatasource.TotalCollapsedSampleCount)
            {
                return false;
            }

            long TargetTic = OriginalTic;
            // The monitor is held while spinning on ProcessLock, so competing readers queue on the
            // lock until the current processing clears the flag.
            lock (SharedParameters)
            {
                while (SharedParameters.ProcessLock == true)
                {
                    Thread.Sleep(1);
                }
                SharedParameters.ProcessLock = true;
            }
            try
            {

                DataMatrixBase matrix = viewdatasource.AccessMatrix();
                int Direction = 0;
                // Forward drawing restarts from the observe origin. Backward drawing shifts the
                // window so the target ends up near its right side. Idle mode moves backward only
                // when the target is before the safe start, and jumps to the origin only when the
                // target is at or past the safe stop. Every other case, including
                // ProcessForwardDirection, uses the forward placement.
                if (Mode == DataReadMode.DrawForwardDirection)
                {
                    if (matrix.ObserveTickOrigin != -1)
                    {
                        Direction = 1;
                        TargetTic = matrix.ObserveTickOrigin;
                    }
                }
                else if (Mode == DataReadMode.DrawBackwardDirection)
                {
                    if (matrix.ObserveTickCount != -1)
                    {
                        Direction = -1;
                    }
                }
                else if (Mode == DataReadMode.Idle)
                {
                    if (matrix.ObserveTickCount != -1)
                    {
                        if (TargetTic < matrix.SafeBoundTickStart)
                            Direction = -1;
                        if (TargetTic >= matrix.SafeBoundTickStop)
                        {
                            TargetTic = matrix.ObserveTickOrigin;
                            Direction = 1;
                        }
                    }
                }
                else if (Mode == DataReadMode.ProcessForwardDirection)
                {
                    Direction = 1;
                }

                // Half a second of extra samples is read on the side the view is moving toward.
                // For example, at 200 Hz with target 1000 and LeftGap 50, the forward start is
                // 1000 - 50 - 100 = 850 and the stop is 850 plus WindowSamples.
                long PartSampleCount = viewdatasource.SamplingFrequency / 2;
                long TicStart = 0, TicStop = 0;

                if (Direction == -1)
                {
                    TicStart = TargetTic + matrix.ObserveTickCount + viewdatasource.RightGap - viewdatasource.WindowSamples + PartSampleCount;
                }
                else if (Direction == 1)
                {
                    TicStart = TargetTic - viewdatasource.LeftGap - PartSampleCount;
                }
                else
                {
                    TicStart = TargetTic - viewdatasource.LeftGap - PartSampleCount;
                }
                TicStop = TicStart + viewdatasource.WindowSamples;

                matrix.TickStart = TicStart;
                matrix.TickStop = TicStop;


                // The edges are adjusted after the raw start and stop are set, and before
                // processing reads the matrix's tick range.
                viewdatasource.EnsureMatrixWindowEdges();

                ProcessViewData(viewdatasource.ParentComposite as AdvancedViewComposite, viewdatasource, matrix.TickStart, matrix.TickStop);

                Parameters.ProcessViewTick = matrix.TickStart;
            }
            finally
            {
                // The flag is cleared in finally, so an exception in processing does not leave
                // later readers spinning.
                SharedParameters.ProcessLock = false;
            }

            return true;
        }
        public void RecalculateOffsets()
        {
            // Without a depository this call does nothing; otherwise the process indices are
            // always updated as well.
            if(Depository is not null)
            {
                bool UpdateProcessIndex = true;
                Depository.RecalculateOffsets_(Parameters.Inputing, UpdateProcessIndex);
            }
        }
        public void AddOccurrenceToDepository(Occurrence Occ)
        {
            // The absolute time is set before the occurrence is stored, because it is only filled
            // in while still unset.
            RecalculateOccurrenceAbsoluteTime(Occ, TimeRetrieveCalculationMode.Default);
            Depository.Occurrences.Add(Occ);
            // TotalIndex counts every added occurrence, while EpochIndex and ArtifactIndex count
            // only their own types.
            Depository.TotalIndex++;
            if (Occ.GlobalType == CommonData.GlobalOccurrenceType.EPOCH)
            {
                Depository.EpochIndex++;
            }
            else if (Occ.GlobalType == CommonData.GlobalOccurrenceType.ARTIFACT)
            {
                Depository.ArtifactIndex++;
            }
        }
        /// <summary>
        /// Matches only positioned channels, where PositionIndex is not -1. While a lead is zoomed,
        /// the first matching channel must be the zoomed one, or null is returned without checking
        /// later matches.
        /// </summary>
        public ViewCompositeChannel GetValidChannelLink(UID Link_UID, UID Link_RUID)
        {
            foreach (ViewCompositeChannel q in ActiveView.Channels)
            {
                if (q.UID == Link_UID && q.REF_UID == Link_RUID && q.PositionIndex != -1)
                {
                    if (Parameters.ActiveLeadZoomed == 1)
                    {
                        if (Parameters.ActiveLeadPositionIndex != q.PositionIndex)
                            return null;
                    }
                    return q;
                }
            }
            return null;
        }
        public bool IsLinkValid(GraphicOccurrence Occ)
        {
            if (Occ == null)
                return false;
            // Occurrences that are not linked to a channel count as valid without a lookup.
            if (Occ.LinkMode != LabelLinkMode.MODE_CHANNEL_SPECIFIC)
                return true;
            ViewCompositeChannel q = GetValidChannelLink(Occ.Link_UID, Occ.Link_RUID);
            if (q == null)
                return false;
            return true;
        }
        /// <summary>
        /// While input runs, offsets are counted back from the live end, which is the recorded
        /// count plus the locked expanded maximum. For example, with 1000 recorded, a locked
        /// maximum of 200 and a probe at 900, ProbeOffset is 300 and ProbeLength is also 300.
        /// Otherwise the reference offset is expanded past the excluded intervals, the probe's
        /// distance from it is clamped at 0, and ProbeLength is the probe's collapsed length.
        /// </summary>
        public void RetrieveCurrentOffsets(Occurrence probe, long referenceoffset, ref long GlobalZeroOffset, ref long ZeroOffset, ref long ProbeOffset, ref long ProbeLength)
        {
            // An occurrence with this ExpandedOffset has no position. During input its ProbeOffset
            // is 0.
            const long NotAOccurenceOffsetValue = -10000L;
            if (Parameters.Inputing)
            {
                ZeroOffset = Parameters.TotalRecordedConservedSampleCount;
                GlobalZeroOffset = ZeroOffset + Parameters.LockedTotalExpandedSampleCountMax;
                if (probe is not null)
                {
                    if (probe.ExpandedOffset != NotAOccurenceOffsetValue)
                    {
                        ProbeOffset = Parameters.LockedTotalExpandedSampleCountMax + Parameters.TotalRecordedConservedSampleCount - probe.ExpandedOffset;
                    }
                    else
                    {
                        ProbeOffset = 0;
                    }
                }
                else
                {
                    ProbeOffset = Parameters.TotalRecordedConservedSampleCount;
                }
                ProbeLength = ProbeOffset;
            }
            else
            {
                ZeroOffset = 0;
                if (Depository.ExcludeIntervalList is not null)
                {
                    ZeroOffset = Depository.ExcludeIntervalList.GetExpandedOffset(referenceoffset, false);
                }
                GlobalZeroOffset = ZeroOffset;
                if (probe is not null)
                {
                    ProbeOffset = ZeroOffset - probe.ExpandedOffset;
                    if (ProbeOffset < 0)
                        ProbeOffset = 0;
                    ProbeLength = probe.CollapsedLength;
                }
                else
                {
                    ProbeOffset = ZeroOffset;
                    ProbeLength = 0;
                }
            }
        }
        /// <summary>The global (expanded) position of the reference offset, and its distance from the probe.</summary>
        public void RetrieveCurrentOffsets(Occurrence probe, long referenceoffset, out long GlobalZeroOffset, out long ProbeOffset)
        {
            GlobalZeroOffset = 0;
            ProbeOffset = 0;
            long ZeroOffset = 0, ProbeLength = 0;
            // ZeroOffset and ProbeLength are computed but not returned by this overload.
            RetrieveCurrentOffsets(probe, referenceoffset, ref GlobalZeroOffset, ref ZeroOffset, ref ProbeOffset, ref ProbeLength);
        }
        /// <summary>
        /// Fills in AbsoluteDateTime only while it is still DateTime.MinValue. Without a known
        /// input start time, the current local time is used instead of an offset-based time.
        /// </summary>
        public void RecalculateOccurrenceAbsoluteTime(Occurrence Occ, TimeRetrieveCalculationMode CalcMode)
        {
            if (Occ.AbsoluteDateTime == DateTime.MinValue)
            {
                if (Info.LocalInputStartDateTime == DateTime.MinValue)
                {
                    Occ.AbsoluteDateTime = DateTime.Now;
                }
                else
                {
                    Occ.AbsoluteDateTime = GetAbsoluteDateTime(null, Occ, CalcMode, TimeRetrieveTicksMode.Default, EndOfInterval: false);
                }
            }
        }
        /// <summary>
        /// Makes occurrences and media segments ready for viewing after input. Their input offsets
        /// are reset to -1, FUTURE becomes VALID, and occurrences are marked INVALID when they have
        /// no offset, are event cells outside the locked expanded range, or have clustered tails
        /// with no clusters.
        /// </summary>
        public void PostProcessInputTimeOccurrences()
        {
            const long NotAOccurenceOffsetValue = -10000L;
            foreach (Occurrence Occ in Depository.Occurrences)
            {
                // The sentinel check comes before the FUTURE check, so an unpositioned FUTURE
                // occurrence ends as VALID.
                if (Occ.ExpandedOffset == NotAOccurenceOffsetValue)
                {
                    Occ.Status = OccurrenceStatus.INVALID;
                }
                if (Occ.Status == OccurrenceStatus.FUTURE)
                {
                    Occ.Status = OccurrenceStatus.VALID;
                }
                if (Occ.ExpandedInputOffset != -1)
                    Occ.ExpandedInputOffset = -1;

                if (Occ.GlobalType == GlobalOccurrenceType.EVENTCELL)
                {
                    if (Occ.ExpandedOffset < 0 || Occ.ExpandedOffset >= Parameters.LockedTotalExpandedSampleCountMax)
                    {
                        Occ.ExpandedInputOffset = -1;
                        Occ.Status = OccurrenceStatus.INVALID;
                    }
                }
                if (Occ.Tail != null && Occ.Tail.Clustered)
                {
                    if (Occ.Tail.Clusters.Items.Count > 0)
                    {
                        foreach (TailCluster TC in Occ.Tail.Clusters.Items)
                        {
                            TC.ExpandedInputOffsetStart = -1;
                            TC.ExpandedInputOffsetStop = -1;
                        }
                    }
                    else
                    {
                        Occ.Status = OccurrenceStatus.INVALID;
                    }
                }
            }
            if (Depository.MediaInfo != null)
            {
                if (Depository.MediaInfo.Segments != null)
                {
                    foreach (MediaSegment MS in Depository.MediaInfo.Segments)
                    {
                        MS.Inputing = false;
                        MS.ExpandedInputOffsetStart = -1;
                        MS.ExpandedInputOffsetStop = -1;
                    }
                }
            }
        }
        public DateTime GetAbsoluteDateTime(Occurrence OriginProbe, Occurrence Occ, TimeRetrieveCalculationMode CalcMode, TimeRetrieveTicksMode TicksMode, bool EndOfInterval)
        {
            if (Occ == null)
                return DateTime.MinValue;

            if (TicksMode == TimeRetrieveTicksMode.Default)
            {
                TicksMode = Parameters.Inputing ? TimeRetrieveTicksMode.Input : TimeRetrieveTicksMode.View;
            }
            // The offset is chosen by the Inputing state, not by the resolved ticks mode, so an
            // explicit ticks mode can be paired with the other kind of offset.
            long Offset = Parameters.Inputing ? Occ.ExpandedInputOffset : Occ.ExpandedOffset;

            return GetAbsoluteDateTime(OriginProbe, Offset, CalcMode, TicksMode, EndOfInterval);
        }
        public DateTime GetAbsoluteDateTime(Occurrence OriginProbe, long Offset, TimeRetrieveCalculationMode CalcMode, TimeRetrieveTicksMode TicksMode, bool EndOfInterval = false)
        {
            if (TicksMode == TimeRetrieveTicksMode.Default)
            {
                TicksMode = Parameters.Inputing ? TimeRetrieveTicksMode.Input : TimeRetrieveTicksMode.View;
            }
            // Without time info the node-based methods are turned off, so only the linear
            // calculation is used.
            if (Depository.TimeInfo == null && (CalcMode & TimeRetrieveCalculationMode.CalculationMethodMask) > 0)
            {
                CalcMode = TimeRetrieveCalculationMode.None;
            }
            if ((CalcMode & TimeRetrieveCalculationMode.CalculationMethodMask) > 0)
            {
                DateTime ReturnValue = DateTime.MinValue;

                if (TicksMode == TimeRetrieveTicksMode.Input)
                {
                    if (Depository.TimeInfo.NodesEx != null && Depository.TimeInfo.NodesEx.Count > 0)
                    {
                        ReturnValue = Depository.TimeInfo.NodesEx.GetAbsoluteTime_ForInputOffset(Offset);
                    }
                }
                else
                {
                    if (Depository.TimeInfo.Nodes != null && Depository.TimeInfo.Nodes.Count > 0)
                    {
                        ReturnValue = Depository.TimeInfo.Nodes.GetAbsoluteTime_ForRecOffset(Offset);
                    }
                }
                // A MinValue result from the node tables, or empty tables, falls through to the
                // linear calculation instead of being returned.
                if (ReturnValue != DateTime.MinValue)
                {
                    return ReturnValue;
                }
            }
            if (TicksMode == TimeRetrieveTicksMode.Input)
            {
                return GetLinearAbsoluteDateTime_ForInputOffset(OriginProbe, Offset);
            }
            else
            {
                // In view mode, a missing origin probe is looked up from the expanded offset,
                // using EndOfInterval to choose at boundaries.
                if (OriginProbe == null)
                    OriginProbe = Depository.GetCurrentProbeForExpanded(Offset, EndOfInterval);
                return GetLinearAbsoluteDateTime_ForOffset(OriginProbe, Offset);
            }
        }
        /// <summary>
        /// The export default asks for the device-time method and the current ticks mode, and still
        /// falls back to the linear calculation when no nodes give a time.
        /// </summary>
        public DateTime GetAbsoluteDateTime_ExportDefault(long Offset)
        {
            return GetAbsoluteDateTime(null, Offset, TimeRetrieveCalculationMode.UseDeviceTimeDefault, TimeRetrieveTicksMode.Default, false);
        }
    }
}
