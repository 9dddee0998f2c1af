/*
 * Runs an independent component analysis over selected electrode channels and turns the result
 * into a SpacialFilter exposed through Filter. CreateProcessWrappersList picks the channels
 * through GetAffectedChannelIndexList. CreateProcessData configures the ICAAdv solver, builds and
 * checks the segment list, and allocates one source row per wrapper across the total tick length.
 * PreProcessData rewinds the solver's write column, ProcessSegment appends each interval's
 * calibrated samples channel by channel, and PostProcessData normalizes, whitens and solves before
 * building the filter. The solver object exists only after CreateProcessData, so the later steps
 * and OnCancelled depend on that method having run first.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
namespace Ralvidor.Processing
{
    public class IcaCalculator : CalculatorBase
    {
        private ICAAdv ica;
        /// <summary>
        /// More wrappers than this value are required; three or fewer are flagged as too few
        /// channels in CreateProcessWrappersList.
        /// </summary>
        const int ComponentCountMin = 3;
        public IcaCalculator(Session session, IcaParameters Params)
            : base(session, Params)
        {

        }

        /// <summary>
        /// Rejects a selection whose total duration falls outside the configured bounds and puts
        /// the formatted limit into ErrorMessage. Duration is total ticks divided by the master
        /// sampling frequency: 30000 ticks at 500 Hz gives 60 seconds. Because it reads
        /// SegmentTickTotalLength, it must run after CreateSegmentList.
        /// </summary>
        protected override bool CheckSegmentList()
        {
            IcaParameters Params = (IcaParameters)ActiveParams;
            double FragmentDurationInSeconds = (double)SegmentTickTotalLength / session.Parameters.MasterSamplingFrequency;
            ShowTimeOptions ShowTimeOpt = ShowTimeOptions.Round | ShowTimeOptions.Units;

            if (FragmentDurationInSeconds < Params.IntervalSecondsMin)
            {
                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_TooShortInterval;
                double v1 = Params.IntervalSecondsMin;
                ErrorMessage = Ralvidor.CommonData.CommonProc.ShowTimeInterval(0, v1, false, true, ref ShowTimeOpt);
                return false;
            }
            if (FragmentDurationInSeconds > Params.IntervalSecondsMax)
            {
                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_TooLongInterval;
                double v2 = Params.IntervalSecondsMax;
                ErrorMessage = Ralvidor.CommonData.CommonProc.ShowTimeInterval(0, v2, false, true, ref ShowTimeOpt);
                return false;
            }

            return base.CheckSegmentList();
        }

        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            IcaParameters Params = (IcaParameters)ActiveParams;
            ((CalcParametersBase)Params).Validate();

            // GetAffectedChannelIndexList reads these two flags, so channel selection here
            // excludes A2 and keeps only channels that appear in the displayed montage.
            Params.AADIFFChannelEnabled = false;
            Params.MontageChannelsOnly = true;

            ica = new ICAAdv();
            int Iterations = Params.IterationsMax;
            ica.Method = Params.Method;
            // Four solver passes alternate between methods B and K, each capped at IterationsMax
            // iterations. The list's length also scales the progress total computed below.
            ica.MethodList = new List<ICAMethodDescription>();
            ica.MethodList.Add(new ICAMethodDescription(ICAMethod.B, Iterations));
            ica.MethodList.Add(new ICAMethodDescription(ICAMethod.K, Iterations));
            ica.MethodList.Add(new ICAMethodDescription(ICAMethod.B, Iterations));
            ica.MethodList.Add(new ICAMethodDescription(ICAMethod.K, Iterations));
            ica.RandomSeed = Params.Seed;
            ica.RandomSpread = Params.RandomSpread;
            ica.DivergenceFactor = Params.Divergence;
            ica.ProgressMeterFunction = new ICAAdv.ProgressMeterCommandFunction(ProgressMeterFunction);
            // With prefiltering on, low cut, high cut and notch each come independently from
            // either the master lead group or the calculator's own settings.
            if (Params.PrefilteringEnabled)
            {
                CommonData.Composite.LeadGroup MasterLeadGroup = ((ViewComposite)session.ActiveView).GroupManager.GetMasterGroup();
                if (Params.MasterLowCutEnabled)
                    ica.LowCut = MasterLeadGroup.LowCut;
                else
                    ica.LowCut = Params.PreLowCut;

                if (Params.MasterHighCutEnabled)
                    ica.HighCut = MasterLeadGroup.HighCut;
                else
                    ica.HighCut = Params.PreHighCut;

                if (Params.MasterNotchEnabled)
                    ica.Notch = MasterLeadGroup.Notch;
                else
                    ica.Notch = Params.PreNotch;
            }
            else
            {
                ica.LowCut = new SoftFilter(0);
                ica.HighCut = new SoftFilter(0);
                ica.Notch = new SoftFilter(0);
            }

            ica.SamplingFrequency = session.Parameters.MasterSamplingFrequency;
            if (GetResourceString != null) 
                ica.ExtractStr_ = GetResourceString("Processing_Progress_ICA_ComponentExtract_Text");

            ica.Cancelled = false;
            // Segments use no shift, may vary in length including the last one, and may be broken.
            // The list built from IntervalList feeds both the duration check and the size of the
            // solver's matrices.
            SegmentLength = GetDataSourceWindowSamplesMax(session.Input, 0);
            SegmentShift = 0;
            SegmentVariableLengthEnabled = true;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;
            CreateSegmentList(IntervalList);

            if (!CheckSegmentList())
                return false;

            Composite InputData = session.Input;
            if (!InitializeSegmentedDataProcessing(InputData, SegmentLength))
                return false;

            try
            {
                int SourceCount = ProcessWrappersList.Count;
                long SourceLength = SegmentTickTotalLength;
                // The source matrix has one row per wrapper and one column per tick across all
                // segments; the tick total is narrowed to int here.
                ica.CreateSourceMatrixes(SourceCount, (int)SourceLength);
            }
            catch (OutOfMemoryException)
            {
                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_NotEnoughMemory;
                ErrorMessage = "";
                return false;
            }
            catch (Exception exc)
            {
                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_NotEnoughMemory;
                ErrorMessage = exc.Message;
                return false;
            }

            // The progress total is one step per channel per solver pass plus one per channel per
            // segment: 19 channels, 4 passes and 3 segments give 76 + 57 = 133.
            SubProcessingsCount = ProcessWrappersList.Count * ica.MethodList.Count + sreader.SegmentList.Count * ProcessWrappersList.Count;//progress bar count
            SubProcessingsIterationsCount = Params.IterationsMax;
            // Each channel of each segment later advances the meter by IterationsMax, so segment
            // loading counts in the same units as SubProcessingsIterationsCount.
            PreSolveAdvanceStep = Params.IterationsMax;
            return true;
        }

        public override void CreateProcessWrappersList()
        {
            ProcessWrappersList = new List<Wrapper>();

            IcaParameters Params = (IcaParameters)ActiveParams;

            int[] AffectedChannelIndexList = GetAffectedChannelIndexList(session.Input, session.ActiveView, Params);

            // A non-negative entry marks a selected channel. Wrappers follow input channel order,
            // and that order later defines each channel's solver row.
            for (int i = 0; i < AffectedChannelIndexList.Length; i++)
            {
                if (AffectedChannelIndexList[i] != -1)
                {
                    InputCompositeChannel inichannel = session.Input.Channels[i] as InputCompositeChannel;

                    AddProcessWrapper(inichannel, null);
                }
            }

            // Only an error code is set; the list is kept and nothing is returned, so callers must
            // check ErrorCode. At least four channels are needed.
            if (ProcessWrappersList.Count == 0)
            {
                ErrorCode = EEG9ErrorCode.Processing_NoChannels;
                ErrorMessage = "";
            }
            else
                if (ProcessWrappersList.Count <= ComponentCountMin)
                {
                    ErrorCode = EEG9ErrorCode.Processing_Validation_CalcMontage_LessChannels;
                    ErrorMessage = "";
                }
        }

        /// <summary>
        /// Returns an array parallel to Input.Channels in which excluded channels hold -1 and
        /// selected ones get consecutive numbers from 0. For channels Time, Fp1, A2 and Fz, with A2
        /// disabled and Fp1 and Fz passing every test, the result is -1, 0, -1, 1.
        /// </summary>
        public static int[] GetAffectedChannelIndexList(InputComposite Input, ViewComposite View, IcaParameters Params)
        {
            int[] ret = new int[Input.Channels.Count];
            ReferentKitEx referentKit = Input.GetReferentKitWithRefStates();
            int k = 0;
            for (int i = 0; i < Input.Channels.Count; i++)
            {
                ret[i] = -1;
                InputCompositeChannel inchannel = Input.Channels[i] as InputCompositeChannel;
                // A channel must not be the time channel, and must have a data index and an
                // existing data source. It must also belong to the electrode type set and be
                // registered, and its joint with the null channel must not carry LEAGUE_MASTER.
                if (inchannel.UID != UIDDefaults.TimeChannel && inchannel.DataIndex != -1 && Input.GetDataSource(inchannel.DataSourceID) != null)
                {
                    if (UIDDefaultsEx.BelongsUIDTypeSet(UTID.utid_Electrode, inchannel.UID))
                    {
                        if (inchannel.Registered != 0)
                        {
                            if ((Session.GetJointType(Input, inchannel.UID, UIDDefaults.NullChannel, referentKit) & LeadJointType.LEAGUE_MASTER) == 0)
                            {
                                UTID utid = UIDDefaultsEx.GetType(inchannel.UID);
                                // The A2 and montage tests apply only to electrode and reference
                                // types; other types in the electrode set skip them.
                                if (utid == UTID.utid_Electrode || utid == UTID.utid_Reference)
                                {
                                    // Each continue leaves the entry at -1 and does not use up a
                                    // number.
                                    if (inchannel.UID == UIDDefaults.A2 && !Params.AADIFFChannelEnabled)
                                        continue;

                                    // A channel counts as a montage member if it is the active or
                                    // the reference electrode of any displayed channel whose joint
                                    // type is valid.
                                    if (Params.MontageChannelsOnly)
                                    {
                                        UID channeluid = inchannel.UID;
                                        bool ismember = false;
                                        foreach (ViewCompositeChannel chmontage in View.Channels)
                                        {
                                            if (chmontage.Display != 0 && chmontage.JointType.IsValid())
                                            {
                                                if (channeluid == chmontage.UID)
                                                {
                                                    ismember = true;
                                                    break;
                                                }
                                                if (channeluid == chmontage.REF_UID)
                                                {
                                                    ismember = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (!ismember)
                                            continue;
                                    }
                                }
                                ret[i] = k;
                                k++;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        public override bool PreProcessData(bool StandardMode)
        {
            // The write column starts at 0, so the first segment fills the source rows from their
            // beginning.
            ica.XDataStart = 0;

            return true;
        }

        /// <summary>
        /// Progress step for each channel in each segment; CreateProcessData replaces it with
        /// IterationsMax.
        /// </summary>
        private int PreSolveAdvanceStep = 1;

        /// <summary>
        /// Copies one interval of every selected channel into the solver, from column XDataStart to
        /// XDataStart plus the interval length. XDataStart then moves past that range, so segments
        /// lie end to end.
        /// </summary>
        protected override bool ProcessSegment(TickInterval interval)
        {
            if (ShowMessages)
                Console.WriteLine("IcaCalc: process segment");

            double[] ddata = null;
            long start = ica.XDataStart;
            long stop = ica.XDataStart + interval.Length;

            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                Wrapper wrp = ProcessWrappersList[i];

                UnionDataBox dbox = wrp.GetDataBox();

                if(dbox != null)
                {
                    SegmentedDataBuilderBase sdb = sreader.GetSegmentedDataBuilder(wrp.channel_.DataSourceID);

                    if (sdb.ds.DataType == MatrixDataType.Int)
                    {
                        SegmentedDataBuilder<int> dbs = sdb as SegmentedDataBuilder<int>;
                        if (dbs == null)
                            continue;
                        // The segment may hold fewer samples than the interval, so only the
                        // shorter count is converted, while the stop column still spans the full
                        // interval.
                        long length = Math.Min(interval.Length, dbs.segment_data[wrp.channel_.DataIndex].Length);

                        float[] buf = new float[length];

                        for (int j = 0; j < length; j++)
                        {
                            // Time channel values are masked instead of calibrated; wrappers built
                            // from GetAffectedChannelIndexList exclude the time channel.
                            if (wrp.channel_.UID == UIDDefaults.TimeChannel)
                            {
                                buf[j] = dbs.segment_data[wrp.channel_.DataIndex][j] & 0xCFFF;
                            }
                            else
                            {
                                buf[j] = (float)dbs.segment_data[wrp.channel_.DataIndex][j];
                                // Calibration adds the offset, then scales by the gain unless the
                                // gain is zero: raw 100, offset -2 and gain 0.5 give 49.
                                buf[j] += wrp.CalOffset;
                                if (wrp.CalGain != 0)
                                {
                                    buf[j] *= wrp.CalGain;
                                }
                            }
                        }

                        // The float buffer stays in the wrapper's data box, while the solver
                        // receives a double copy of it.
                        dbox.union.data_float = buf;

                        ddata = new double[length];
                        for (int k = 0; k < ddata.Length; k++)
                            ddata[k] = buf[k];
                        // Row i is the wrapper index, matching the row count given to
                        // CreateSourceMatrixes.
                        ica.SetXData(i, ddata, start, stop);
                    }
                    else
                    if (sdb.ds.DataType == MatrixDataType.Short)
                    {
                        SegmentedDataBuilder<short> dbs = sdb as SegmentedDataBuilder<short>;
                        if (dbs == null)
                            continue;
                        long length = Math.Min(interval.Length, dbs.segment_data[wrp.channel_.DataIndex].Length);

                        float[] buf = new float[length];

                        for (int j = 0; j < length; j++)
                        {
                            buf[j] = dbs.segment_data[wrp.channel_.DataIndex][j];
                            buf[j] += wrp.CalOffset;
                            if (wrp.CalGain != 0)
                            {
                                buf[j] *= wrp.CalGain;
                            }
                        }

                        dbox.union.data_float = buf;

                        ddata = new double[length];
                        for (int k = 0; k < ddata.Length; k++)
                            ddata[k] = buf[k];
                        ica.SetXData(i, ddata, start, stop);

                    }
                    else
                    if (sdb.ds.DataType == MatrixDataType.Float)
                    {
                        SegmentedDataBuilder<float> dbs = sdb as SegmentedDataBuilder<float>;
                        if (dbs == null)
                            continue;
                        long length = Math.Min(interval.Length, dbs.segment_data[wrp.channel_.DataIndex].Length);

                        float[] buf = new float[length];

                        for (int j = 0; j < length; j++)
                        {
                            buf[j] = dbs.segment_data[wrp.channel_.DataIndex][j];
                            buf[j] += wrp.CalOffset;
                            if (wrp.CalGain != 0)
                            {
                                buf[j] *= wrp.CalGain;
                            }
                        }

                        dbox.union.data_float = buf;

                        ddata = new double[length];
                        for (int k = 0; k < ddata.Length; k++)
                            ddata[k] = buf[k];

                        ica.SetXData(i, ddata, start, stop);

                    }

                    // Progress advances once for each channel with a data box, even when its data
                    // type matches none of the branches above. Cancellation is checked after every
                    // channel.
                    FireProgressMeterCommand(ProgressMeterCommand.Advance, PreSolveAdvanceStep);
                    if (Cancelled)
                        return false;
                }
            }

            // Advances by the full interval length even when fewer samples were copied.
            ica.XDataStart += interval.Length;
            return true;

        }

        /// <summary>
        /// Set whenever a solve succeeds, even if validation then fails; PostProcessData resets it
        /// to null first.
        /// </summary>
        private SpacialFilter filter;
        public SpacialFilter Filter
        {
            get
            {
                return filter;
            }
            private set
            {
                filter = value;
            }
        }

        private SpacialFilter CreateSpacialFilter()
        {
            // Maps each input channel index to its wrapper's solver row, or to -1 when the channel
            // is not in the analysis. With wrappers for channels 1 and 3 of four, the map is -1,
            // 0, -1, 1. The filter is then built from the solved W and A matrices.
            int[] chindex = new int[session.Input.Channels.Count];

            for (int i = 0; i < chindex.Length; i++)
                chindex[i] = -1;

            for (int i = 0; i < session.Input.Channels.Count; i++)
            {
                chindex[i] = -1;

                for (int j = 0; j < ProcessWrappersList.Count; j++)
                {
                    if (ProcessWrappersList[j].channel_ == session.Input.Channels[i]) 
                    {
                        chindex[i] = j;
                        break;
                    }                      
                }
            }

            SpacialFilter f = new SpacialFilter(chindex, ica.ResultW.data, ica.ResultA.data, true, true);
            f.Enabled = true;
            return f;

        }

        public override bool PostProcessData()
        {
            filter = null;

            // Normalization with filtering, whitening and solving run in this order. Any failure
            // sets an error code and the method returns false.
            if (ica.NormalizeAndFilter())
            {
                if (ica.CreateWhitenedData())
                {
                    ICA_SolveResult retval = ica.Solve();
                    if (retval == ICA_SolveResult.OK)
                    {
                        filter = CreateSpacialFilter();
                        if (filter != null)
                        {
                            // The created filter stays in Filter even when validation against the
                            // input channel count fails.
                            if (filter.Validate(session.Input.Channels.Count))
                                return true;
                            else
                                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_InvalidResult;
                        }
                        else
                            ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_InvalidResult;
                    }
                    else
                    {
                        switch (retval)
                        {
                            case ICA_SolveResult.OK: break;
                            // A cancelled solve sets Cancelled and leaves ErrorCode unchanged.
                            case ICA_SolveResult.Cancelled:
                                Cancelled = true;
                                break;
                            default:
                                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error;
                                break;
                            case ICA_SolveResult.InvalidData:
                                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_InvalidData;
                                break;
                            case ICA_SolveResult.NoConverge:
                                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error_NoConverge;
                                break;
                        }
                    }
                }
                else
                    ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error;
            }
            else
                ErrorCode = EEG9ErrorCode.Processing_ICA_Mixing_Error;


            return false;
        }

        /// <summary>
        /// Relays solver progress to the calculator's own progress event, so solver passes and
        /// segment loading share one meter.
        /// </summary>
        private void ProgressMeterFunction(ProgressMeterCommand Command, int Value, string Text = null)
        {
            FireProgressMeterCommand(Command, Value, Text);
        }

        /// <summary>
        /// Sets both flags: ProcessSegment checks the calculator's flag after each channel, and the
        /// solver gets its own. ica must already exist when this runs.
        /// </summary>
        public override void OnCancelled(object sender, EventArgs e)
        {
            Cancelled = true;
            ica.Cancelled = true;
        }
    }
}
