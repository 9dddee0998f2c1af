/*
 * Runs a set of trend calculations over a recording. CreateTrendCalculationStructure turns the
 * trend slot list into shards, bank wrappers and a new view holding the channels those wrappers
 * need. CreateProcessWrappersList then binds each wrapper to a channel of the session's active
 * view. CreateProcessData sets up segmentation, PreProcessData attaches tracers to the banks and
 * primes the shards, ProcessSegment feeds each segment to every shard, and PostProcessData
 * finishes them. ShardList and Banks are shared by all these steps, so the structure must be built
 * before processing; ProcessSegmentPartial feeds a single interval outside that sequence.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using System.Windows.Forms;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public partial class TrendShardArrayCalculator : CalculatorBase
    {
        private bool DebugMode = false;
        public GlobalTrendCalculatorMode GlobalMode { get; private set; }
        public bool TestMode { get; private set; }

        /// <summary>
        /// Minimum record length in seconds that CheckSegmentList accepts before trends are
        /// calculated.
        /// </summary>
        public int CalculateSecondsMin = 60;

        public TrendShardArrayCalculator(Session session, CalcParametersBase Params, GlobalTrendCalculatorMode GlobalMode, bool TestMode)
            : base(session, Params)
        {
            this.GlobalMode = GlobalMode;
            this.TestMode = TestMode;
        }


        /// <summary>
        /// The limit is converted to samples at the master rate: at 256 Hz, 60 seconds gives 15360
        /// samples. A shorter expanded interval fails with a record-too-short error, and the base
        /// checks never run.
        /// </summary>
        protected override bool CheckSegmentList()
        {
            long minimalsize = CalculateSecondsMin  * session.Parameters.MasterSamplingFrequency;
            if (EntireIntervalExpandedOffsetLength < minimalsize)
            {
                this.ErrorCode = EEG9ErrorCode.E_ARG_RECORD_TOO_SHORT_FOR_TRENDS;
                return false;
            }
            return base.CheckSegmentList();
        }
        /// <summary>
        /// Built anew by CreateTrendCalculationStructure; it stays null until then, and the lookups
        /// below return null while it is.
        /// </summary>
        List<TrendShardBase> ShardList;
        /// <summary>
        /// Linear search by InstanceID; GetTrendShard(TrendKind, bool) uses it to reject random IDs
        /// that are already taken.
        /// </summary>
        TrendShardBase GetTrendShard(int InstanceID)
        {
            if (this.ShardList == null) return null;
            foreach (TrendShardBase shard in ShardList)
                if (shard.InstanceID == InstanceID)
                    return shard;
            return null;
        }

        /// <summary>
        /// Maps a trend kind's base data type to its shard class. A base type without a case yields
        /// null, and GetTrendShard then returns null without registering anything.
        /// </summary>
        TrendShardBase CreateTrendShard(TrendKind shardBaseKind)
        {
            switch (shardBaseKind.ShardBaseDataType)
            {
                case TrendBaseDataType.AmpChaser: return new TrendShardAmpChaser(this, shardBaseKind);
                case TrendBaseDataType.BodyPosEx: return new TrendShardBodyPosEx(this, shardBaseKind);
                case TrendBaseDataType.DataEvent: return new TrendShardDataEvent(this, shardBaseKind);
                case TrendBaseDataType.Chaser: return new TrendShardChaser(this, shardBaseKind);
                case TrendBaseDataType.BioFeedback: return new TrendShardBioFeedBack(this, shardBaseKind);
                case TrendBaseDataType.Impedance: return new TrendShardImpedance(this, shardBaseKind);
                case TrendBaseDataType.DC_Test: return new TrendShardDC(this, shardBaseKind);
                case TrendBaseDataType.Battery: return new TrendShardBattery(this, shardBaseKind);
                case TrendBaseDataType.Random: return new TrendShardRandom(this, shardBaseKind);
                case TrendBaseDataType.Shredder:
                    // A Shredder kind with a positive Modification gets the extended shard; zero
                    // or a negative value gets the plain one.
                    if (shardBaseKind.Modification > 0)
                        return new TrendShardShredderEx(this, shardBaseKind);
                    else
                        return new TrendShardShredder(this, shardBaseKind);
                case TrendBaseDataType.HRV: return new TrendShardHRV(this, shardBaseKind);
                case TrendBaseDataType.SliceValue: return new TrendShardSlicer(this, shardBaseKind);
                case TrendBaseDataType.FFT: return new TrendShardFFT(this, shardBaseKind);
                case TrendBaseDataType.AEEG: return new TrendShardAEEG(this, shardBaseKind);
            }
            return null;
        }
        /// <summary>
        /// Finds the shard for a trend kind, optionally creating and registering one. Returns null
        /// when the shard list has not been built, when nothing matches and creation is not
        /// requested, or when no shard class exists for the kind.
        /// </summary>
        public TrendShardBase GetTrendShard(TrendKind trendKind, bool CreateIfAbsent)
        {
            if (this.ShardList == null) return null;

            TrendBaseDataType baseType = trendKind.ShardBaseDataType;
            TrendKind newTrendKind = TrendKind.None;
            if (DebugMode) { }

            // FFT shards match only on base type and Modification, so every FFT trend with the
            // same Modification shares one shard. Other kinds must match fully through TheSameAs.
            if (baseType == TrendBaseDataType.FFT)
            {
                foreach (TrendShardBase shard in ShardList)
                {
                    if (shard.trendKind.ShardBaseDataType == baseType &&
                        shard.trendKind.Modification == trendKind.Modification)
                    {
                        if (DebugMode) { }
                        return shard;
                    }
                }
                // A new FFT shard is built from the base type and Modification alone, and not from
                // the caller's full kind.
                newTrendKind = new TrendKind(baseType, trendKind.Modification);
            }
            else
            {
                foreach (TrendShardBase shard in ShardList)
                {
                    if (shard.trendKind.TheSameAs(trendKind))
                    {
                        if (DebugMode) { }
                        return shard;
                    }
                }
                newTrendKind = trendKind;
            }

            if (!CreateIfAbsent) return null;

            TrendShardBase newShard = CreateTrendShard(newTrendKind);
            if (newShard != null)
            {
                if (DebugMode) { }

                int newInstanceID;
                // Draws random IDs until one is unused by any shard in the list, so InstanceID
                // stays unique within the list.
                do
                {
                    newInstanceID = CommonProc.GetRandom(0x7FFFFFF);
                } while (GetTrendShard(newInstanceID) != null);
                newShard.InstanceID = newInstanceID;
                ShardList.Add(newShard);
            }

            return newShard;
        }

        /// <summary>
        /// Bank array rebuilt by each CreateTrendCalculationStructure call; the shards' wrappers
        /// and the tracers set up in PreProcessData live here.
        /// </summary>
        public DataBankArray Banks { get; private set; }
        /// <summary>
        /// Bank array supplied by the caller; PreProcessData may take tracers from it unless the
        /// data structure changed.
        /// </summary>
        public DataBankArray Old_Banks { get; private set; }

        /// <summary>
        /// When true, tracers from Old_Banks are not reused for extended filtering, and reused
        /// tracers are not marked as recalculated by default.
        /// </summary>
        private bool DataStructureChanged;

        /// <summary>
        /// Returns the first bank that carries tracer elements with the given group ID. Banks of
        /// other types are skipped, and null comes back when nothing matches or the array is null.
        /// </summary>
        public DataBankGeneric GetDataBank(DataBankArray banks, int TraceGroupID)
        {
            if (banks == null) return null;

            DataBankGeneric bank = null;
            foreach (DataBankGeneric bk in banks)
            {
                DataBankTracedElements bet = bk as DataBankTracedElements;
                if (bet != null && bet.TracerGroupID == TraceGroupID)
                {
                    bank = bk;
                    break;
                }
            }

            return bank;
        }


        public void ShowBanks(string BanksTitle, DataBankArray banks)
        {
            if (DebugMode) { }
        }


        /// <summary>
        /// Builds the shards, banks and wrapper list for every slot that needs recalculation, and
        /// returns a new view made of the channels those wrappers need. SourceViewComposite must
        /// not be null, because its group manager is read and cloned.
        /// </summary>
        public ViewComposite CreateTrendCalculationStructure(ViewComposite SourceViewComposite, DataBankArray Old_Banks, bool DataStructureChanged)
        {
            if (DebugMode) { }

            TrendArrayCalcParameters arrayPars = (TrendArrayCalcParameters)base.ActiveParams;
            // No slots means nothing to calculate; the method returns before any state is
            // replaced, so an earlier structure stays in place.
            if (arrayPars.TrendSlotList == null || arrayPars.TrendSlotList.Count == 0) return null;

            this.Old_Banks = Old_Banks;
            this.DataStructureChanged = DataStructureChanged;

            // Shards, banks and the process wrapper list are all replaced here, so shards or
            // wrappers from an earlier call are dropped.
            ShardList = new List<TrendShardBase>();

            Banks = new DataBankArray();
            Banks.UpdateSessionData(session, true);

            this.ProcessWrappersList = new List<Wrapper>();

            List<ViewCompositeChannel> activeChannelList = new List<ViewCompositeChannel>();
            LeadGroupManager  sourceGroupManager = SourceViewComposite.GroupManager;
            if (DebugMode) { }

            if (arrayPars.TrendSlotList != null)
            {
                foreach (TrendSlotLayout trendSlot in arrayPars.TrendSlotList)
                {
                    if (DebugMode) { }

                    if (trendSlot.KindPars != null && trendSlot.RequiresRecalculation)
                    {
                        // PrimaryRecalculation is set to true only when the slot's ErrorState is
                        // not Undefined.
                        trendSlot.PrimaryRecalculation = trendSlot.ErrorState != TrendErrorState.Undefined;

                        // Slots of a kind that shares a shard, such as FFT kinds with equal
                        // Modification, reach the same shard instance here.
                        TrendShardBase shard = GetTrendShard(trendSlot.Kind, true /*CreateIfAbsent*/);
                        if (shard != null)
                        {
                            shard.Name = trendSlot.GetSlotTitle(false);

                            TrendCalculationParameters calcPars = arrayPars.ConfigPars.GetCalculationParameters(trendSlot.Kind);
                            shard.SetCalculationParameters(calcPars);
                            // The retention time in milliseconds is converted to ticks at the
                            // calculator's sampling frequency before it is passed to the shard.
                            shard.SetRetention_(calcPars.GetTicks(calcPars.RetentionMilliseconds, SamplingFrequency));

                            List<Wrapper> wrapperList = Banks.GetWrapperList(trendSlot);
                            List<Wrapper> wrapperListOrdered = new List<Wrapper>();

                            if (wrapperList != null && wrapperList.Count > 0)
                            {
                                for (int g = 0; g < wrapperList.Count; g++)
                                {
                                    Wrapper wrapper = (Wrapper)wrapperList[g];

                                    // Doppelgänger (dublicated) Wrapper's Channel is required for FFT Channel
                                    if (wrapper.RequiresRealViewChannel || wrapper.RequiresRealInputChannel)
                                    {
                                        // Channels are deduplicated by UID, reference UID and
                                        // device index, so wrappers that need the same channel
                                        // share one entry in the new view.
                                        ViewCompositeChannel newChannel = null;
                                        foreach (ViewCompositeChannel channel in activeChannelList)
                                        {
                                            if (channel.UID == wrapper.PrimaryUID && channel.REF_UID == wrapper.SecondaryUID && channel.DeviceIndex == wrapper.DeviceIndex)
                                            {
                                                newChannel = channel;
                                                break;
                                            }
                                        }
                                        if (newChannel == null)
                                        {
                                            newChannel = new ViewCompositeChannel(wrapper.PrimaryUID, wrapper.SecondaryUID, null);
                                            newChannel.DeviceIndex = wrapper.DeviceIndex;
                                            ViewCompositeChannel viewChannel = SourceViewComposite.GetChannel(wrapper.PrimaryUID, wrapper.SecondaryUID, newChannel.DeviceIndex);
                                            // The new channel takes the group of the matching
                                            // channel in the source view; without a match it falls
                                            // into group 0.
                                            if (viewChannel != null)
                                                newChannel.GroupID = viewChannel.GroupID;
                                            else
                                                newChannel.GroupID = 0;

                                            activeChannelList.Add(newChannel);
                                        }
                                    }

                                    // Every wrapper is passed to the shard in the bank's order,
                                    // whether or not it needed a real channel.
                                    wrapperListOrdered.Add(wrapper);

                                    Wrapper activeWrapper = null;
                                    // ProcessWrappersList keeps one wrapper per primary UID,
                                    // secondary UID and device index; the first one seen is kept.
                                    foreach (Wrapper activeWrap in ProcessWrappersList)
                                    {
                                        if (activeWrap.PrimaryUID == wrapper.PrimaryUID)
                                        {
                                            if (activeWrap.SecondaryUID == wrapper.SecondaryUID)
                                            {
                                                if (activeWrap.DeviceIndex == wrapper.DeviceIndex)
                                                {
                                                    activeWrapper = activeWrap;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (activeWrapper == null)
                                    {
                                        ProcessWrappersList.Add(wrapper);
                                    }
                                }
                            }

                            // The shard receives its slot and the wrappers in bank order.
                            shard.UpdateBanks(trendSlot, wrapperListOrdered);
                        }
                        else if (DebugMode)
                        {
                            MessageBox.Show("CreateTrendCalculationStructure: No Shards for " + trendSlot.ToString());
                        }
                    }
                }
            }

            ViewComposite viewComposite = new ViewComposite();
            foreach (ViewCompositeChannel channel in activeChannelList)
            {
                viewComposite.IncorporateChannel(channel);
            }
            // The new view gets a clone of the source grouping, so group IDs copied onto the new
            // channels resolve the same way as in the source.
            viewComposite.GroupManager = sourceGroupManager.Clone() as LeadGroupManager;

            if (DebugMode)
            {
                foreach (ViewCompositeChannel channel in viewComposite.Channels)
                { }
            }

            if (ShardList != null)
            {
                if (DebugMode) { }

                // Shards that belong to no bank are collected first and removed afterwards,
                // because removing them inside the foreach would break the enumeration.
                List<TrendShardBase> cutList = new List<TrendShardBase>();
                foreach (TrendShardBase shard in ShardList)
                {
                    if (DebugMode) { }

                    bool BelongsBank = false;
                    foreach (DataBankGeneric bank in Banks)
                    {
                        if (shard.Belongs(bank))
                        {
                            if (DebugMode) { }
                            BelongsBank = true;

                            if (bank.ProcessWrappersList != null)
                            {
                                foreach (Wrapper wrapper in bank.ProcessWrappersList)
                                {
                                    if (DebugMode) { }
                                }
                            }
                            else
                            {
                                if (DebugMode) { }
                            }
                            if (DebugMode) { }
                        }
                    }
                    if (!BelongsBank)
                    {
                        cutList.Add(shard);
                        if (DebugMode) { }
                    }
                }

                foreach (TrendShardBase shard in cutList)
                {
                    ShardList.Remove(shard);
                }

                // When no shard is left, the user is told, and the message depends on whether a
                // single trend was being recalculated; the view is still returned.
                if (ShardList.Count == 0)
                {
                    if (arrayPars.MonoRecalculateMode)
                    {
                        MessageBox.Show("NO SHARD FOR MONO TREND> _This trend type is not CALCULATABLE");
                    }
                    else
                    {
                        MessageBox.Show("_No any CALCULATABLE trends present");
                    }
                }
            }

            ShowBanks("NEW create ", Banks);
            // The returned view is tagged with the service ID "TRENDS".
            viewComposite.Parameters.ServiceID = "TRENDS";
            return viewComposite;
        }
        
        /// <summary>
        /// Binds each bank wrapper to a channel of the session's active view and records whether
        /// that channel is usable. Wrappers with no match keep RequiredChannelValid false and keep
        /// whatever channel_ they held before.
        /// </summary>
        public override void CreateProcessWrappersList()
        {
            if (DebugMode)
            {
                foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
                { }
            }

            if (Banks != null)
            {
                foreach (DataBankGeneric bank in Banks)
                {
                    if (bank.ProcessWrappersList != null)
                    {
                        foreach (Wrapper wrapper in bank.ProcessWrappersList)
                        {
                            // Validity is cleared first, so a wrapper only counts as bound if a
                            // match is found in this pass.
                            wrapper.RequiredChannelValid = false;

                            // View channels match on UID and reference, with no check of device
                            // index, and need an existing data source.
                            if (wrapper.RequiresRealViewChannel && session.ActiveView != null)
                            {
                                foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
                                {
                                    if (channel.UID == wrapper.PrimaryUID)
                                    {
                                        // When SecondaryUID is 990 the reference is not compared,
                                        // so the first channel with the primary UID and a data
                                        // source is taken.
                                        if ((int)wrapper.SecondaryUID == 990 || channel.REF_UID == wrapper.SecondaryUID)
                                        {
                                            if (session.ActiveView.GetDataSource(channel.DataSourceID) != null)
                                            {
                                                wrapper.channel_ = channel;
                                                // A match here is valid only if the channel's
                                                // JointType is valid, which differs from the input
                                                // branch below.
                                                wrapper.RequiredChannelValid = channel.JointType.IsValid();
                                                break;
                                            }
                                            else
                                            {
                                                if (DebugMode) { }
                                            }
                                        }
                                    }
                                }
                            }

                            // If a wrapper needs both kinds of channel, this branch runs after the
                            // view branch and can replace the channel and validity that the view
                            // branch set.
                            if (wrapper.RequiresRealInputChannel && session.ActiveView != null)
                            {
                                // Input channels match on primary UID and device index and ignore
                                // the reference. Like the view branch, this loop runs only when
                                // session.ActiveView is present.
                                foreach (ViewCompositeChannel channel in session.ActiveView.Channels)
                                {
                                    if (channel.UID == wrapper.PrimaryUID && channel.DeviceIndex == wrapper.DeviceIndex && session.ActiveView.GetDataSource(channel.DataSourceID) != null)
                                    {
                                        wrapper.channel_ = channel;
                                        wrapper.RequiredChannelValid = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            base.SetMeasureUnits();

            DataSource drds = session.Input.GetEventRelatedDataSource();
            // Segments default to 100000 samples; an event-related data source sets the length to
            // its window size instead.
            SegmentLength = 100000;
            if (drds != null)
                SegmentLength = drds.WindowSamples;

            // No shift and no extra segments, and variable-length, shorter-last and broken
            // segments are all allowed, so any interval length can be covered.
            SegmentShift = 0;
            AdditionalSegmentCount = 0;
            AdditionalSegmentLength = SegmentLength;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;

            // Only Standard mode builds segments with the artifact list and applies the minimum
            // length check; other modes take the given intervals through AssignSegmentList and
            // skip that check.
            if (GlobalMode == GlobalTrendCalculatorMode.Standard)
            {
                CreateSegmentList(IntervalList, session.Depository.ArtifactList);
                if (!CheckSegmentList()) return false;
            }
            else
            {
                AssignSegmentList(IntervalList);
            }

            if (!InitializeSegmentedDataProcessing(session.ActiveView, SegmentLength))
                return false;

            // One sub-processing per segment plus one for post-processing, each with one iteration
            // per shard. For example, 10 segments and 3 shards give 11 sub-processings of 3
            // iterations, which matches one progress step per shard in ProcessSegment and in
            // PostProcessData.
            SubProcessingsCount = SegmentCount;
            SubProcessingsIterationsCount = 1;
            if (ShardList != null)
                SubProcessingsIterationsCount = ShardList.Count;

            SubProcessingsCount += 1 /* PostProcess */;

            return true;
        }


        /// <summary>
        /// Shards are destroyed before the base releases its own processing data.
        /// </summary>
        public override void DestroyProcessData()
        {
            if (ShardList != null)
            {
                foreach (TrendShardBase shard in ShardList)
                    shard.Destroy();
            }

            base.DestroyProcessData();
        }

        /// <summary>
        /// Attaches a tracer to every traced bank, decides whether each tracer must be
        /// recalculated, and then runs each shard's preprocessing. ShardList and Banks must already
        /// have been built by CreateTrendCalculationStructure.
        /// </summary>
        public override bool PreProcessData(bool StandardMode)
        {
            if (DebugMode) { }

            TrendArrayCalcParameters arrayPars = (TrendArrayCalcParameters)base.ActiveParams;

            // Tracers in both arrays are released before new assignments, so each bank is linked
            // again below.
            if (Old_Banks != null)
                Old_Banks.ReleaseTracers();

            if (Banks != null)
                Banks.ReleaseTracers();

            // Old banks are a source of tracers only while the data structure is unchanged.
            DataBankArray banksToFillter = Old_Banks;
            if (DataStructureChanged)
                banksToFillter = null;

            if (DebugMode) { }

            // Tracers are borrowed from old banks only when a single trend is recalculated or the
            // calculator runs in Input mode.
            bool FilterExtended = (arrayPars.MonoRecalculateMode || GlobalMode == GlobalTrendCalculatorMode.Input);

            foreach (DataBankGeneric banky in Banks)
            {
                DataBankTracedElements bank = banky as DataBankTracedElements;
                if (bank != null)
                {
                    DataBankTracer OldTracer = null;
                    if (Banks != null)
                    {
                        // Banks with the same group ID share a tracer: the first creates or adopts
                        // it, and later ones find it here.
                        OldTracer = Banks.GetTracer(bank.TracerGroupID, false);
                    }

                    // A borrowed tracer is added to Banks, so later banks with the same group find
                    // it in the lookup above.
                    if (FilterExtended && OldTracer == null && banksToFillter != null)
                    {
                        OldTracer = banksToFillter.GetTracer(bank.TracerGroupID, false);
                        if (OldTracer != null)
                            Banks.AddTracer(OldTracer);
                    }

                    // A new tracer always needs recalculation; a reused one needs it only when the
                    // data structure changed.
                    if (OldTracer == null)
                    {
                        DataBankTracer tracer = Banks.CreateTracer(bank.TracerGroupID);
                        bank.Tracer = tracer;
                        // Each bank takes the tracer's use index after incrementing it, so two
                        // banks on one tracer get consecutive values.
                        bank.TraceUseIndex = ++tracer.TraceUseIndex;

                        bank.Tracer.Recalculated = true;
                    }
                    else
                    {
                        bank.Tracer = OldTracer;
                        bank.Tracer.Recalculated = DataStructureChanged;

                        bank.TraceUseIndex = ++OldTracer.TraceUseIndex;
                    }

                    if (bank.Tracer != null)
                    {
                        // In Standard mode, a reused tracer with no data elements is forced to
                        // recalculate; in every other mode, every tracer recalculates.
                        if (GlobalMode == GlobalTrendCalculatorMode.Standard)
                        {
                            if (bank.Tracer.DataElementCount == 0)
                                bank.Tracer.Recalculated = true;
                        }
                        else
                            bank.Tracer.Recalculated = true;
                    }
                }
            }

            string sNames = "";

            // Progress text and the names list are built only in Standard mode; in other modes the
            // final processing message gets an empty list.
            foreach (TrendShardBase shard in this.ShardList)
            {
                if (GlobalMode == GlobalTrendCalculatorMode.Standard)
                {
                    if (GetResourceString != null)
                    {
                        string sMessage = string.Format(GetResourceString("Processing_Progress_Trends_Preprocessing"), shard.Name);
                        FireProgressMeterCommand(ProgressMeterCommand.SetText, 0, sMessage);
                    }

                    // Names are joined with ", ", and FFT shards are listed as "FFT" rather than
                    // by their slot title.
                    if (sNames != "")
                        sNames += ", ";
                    if (shard.trendKind.BaseType == TrendBaseDataType.FFT)
                        sNames += "FFT";
                    else
                        sNames += shard.Name;
                }

                // Preprocessing runs for every shard in all modes.
                shard.PreProcessDataMain();
            }

            if (GetResourceString != null)
            {
                string sMessage = string.Format(GetResourceString("Processing_Progress_Trends_Processing"), sNames);
                FireProgressMeterCommand(ProgressMeterCommand.SetText, 0, sMessage);
            }

            return true;
        }

        /// <summary>
        /// Feeds one segment to every valid shard. A progress step is fired for each shard, valid
        /// or not, so the step count equals segments times shards.
        /// </summary>
        protected override bool ProcessSegment(TickInterval interval)
        {
            foreach (TrendShardBase shard in this.ShardList)
            {
                if (shard.Valid())
                    shard.ProcessSegment(interval);

                FireProgressMeterCommand(ProgressMeterCommand.StepItProgress, 0, null);

                // Cancellation is checked after each shard, so a cancel stops the remaining shards
                // of this segment and returns false.
                if (this.Cancelled) return false;
            }

            return true;
        }

        public bool AnyBanksChangedPartial { get; private set; }
        /// <summary>
        /// Processes one interval outside the segmented run and reports through
        /// AnyBanksChangedPartial whether any shard produced a change. The return value is true in
        /// every case, including when the read fails.
        /// </summary>
        public bool ProcessSegmentPartial(TickInterval partialInterval)
        {
            AnyBanksChangedPartial = false;

            // View data for the interval is processed before it is read, because the read is
            // forced to come from memory.
            session.ProcessAllViewData(partialInterval.Start, partialInterval.Stop);
            DataReloadMode reload = DataReloadMode.ForceFromMemory;

            if (sreader.ReadSegment(partialInterval, reload))
            {
                foreach (TrendShardBase shard in this.ShardList)
                {
                    // Each shard's result passes through its retention check together with the
                    // interval length, and that checked value decides the flag.
                    bool resp = shard.ProcessSegment(partialInterval);
                    resp = shard.CheckRetention(resp, (int)partialInterval.Length);

                    // All shards run even after one has reported a change; the flag only records
                    // that at least one did.
                    if(resp)
                        AnyBanksChangedPartial = true;
                }
            }

            return true;
        }


        /// <summary>
        /// Finishes every shard in order; a shard that fails stops the loop and returns false, so
        /// later shards are not finished and the banks are not synced.
        /// </summary>
        public override bool PostProcessData()
        {
            TrendArrayCalcParameters arrayPars = (TrendArrayCalcParameters)base.ActiveParams;
            if (DebugMode) { }

            if (ShardList != null)
            {
                foreach (TrendShardBase shard in this.ShardList)
                {
                    if (GlobalMode == GlobalTrendCalculatorMode.Standard)
                    {
                        if (GetResourceString != null)
                        {
                            string sMessage = string.Format(GetResourceString("Processing_Progress_Trends_Postprocessing"), shard.Name);
                            FireProgressMeterCommand(ProgressMeterCommand.SetText, 0, sMessage);
                        }
                    }

                    if(!shard.PostProcessDataMain())
                        return false;

                    // Progress steps and the cancellation check happen only in Standard mode,
                    // which matches the extra sub-processing counted in CreateProcessData.
                    if (GlobalMode == GlobalTrendCalculatorMode.Standard)
                    {
                        FireProgressMeterCommand(ProgressMeterCommand.StepItProgress, 0, null);
                        if (Cancelled) return false;
                    }
                }
            }

            // Banks are synced only after a Standard run has finished all shards.
            if (GlobalMode == GlobalTrendCalculatorMode.Standard)
            {
                SyncBanks(arrayPars);
            }

            return true;
        }



        /// <summary>
        /// Links a bank to the tracer for its group from the old banks and returns whether one was
        /// found. If Banks already holds a tracer for that group, the bank uses it; otherwise the
        /// old tracer is added to Banks and used.
        /// </summary>
        private bool SyncTracer(DataBankTracedElements _bank, DataBankArray _oldBanks)
        {
            if (_oldBanks == null)
                return false;

            bool ok = false;

            // With no old tracer for the group, the bank's tracer is left unchanged and the method
            // returns false.
            DataBankTracer OldTracer = _oldBanks.GetTracer(_bank.TracerGroupID, false);
            if (OldTracer != null)
            {
                DataBankTracer newTracer = Banks.GetTracer(OldTracer.TracerGroupID, false);
                if (newTracer == null)
                {
                    Banks.AddTracer(OldTracer);
                    _bank.Tracer = OldTracer;
                }
                else
                    _bank.Tracer = newTracer;

                ok = true;
            }

            return ok;
        }
    }
}
