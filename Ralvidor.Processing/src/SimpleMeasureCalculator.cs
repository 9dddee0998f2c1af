/*
 * Runs simple per-channel measurements over a recording split into segments. CreateProcessData
 * chooses the segment length, builds or assigns the segment list, initializes segmented reading
 * and creates a MeasureCore. ProcessSegment passes each channel's segment data to that core, and
 * PostProcessData finalizes it. The measure-set properties forward to the core, so they take
 * effect only after CreateProcessData has created it.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public class SimpleMeasureCalculator : MeasureCalculatorBase
    {
        private MeasureCore mCore;

        /// <summary>
        /// Default segment length, used unless chunking sets a number of seconds; it is replaced by
        /// rate × seconds, so it counts samples.
        /// </summary>
        private const long BaseSegmentLength = 30000;

        public SimpleMeasureCalculator(Session session, CalcParametersBase Params) : base(session, Params) { }

        #region Externally assigned Measure Sets
        /// <summary>
        /// Externally assigned Master MeasureSet
        /// </summary>
        public override MeasureSet MasterMsrSet
        {
            // Null before CreateProcessData creates mCore, and an assignment made before then is
            // dropped.
            get { return mCore != null ? mCore.MasterMsrSet : null; }
            set { if (mCore != null) mCore.MasterMsrSet = value; }
        }

        /// <summary>
        /// Externally assigned Active MeasureSet[]
        /// </summary>
        public override MeasureSet[] ActiveMsrSet
        {
            get { return mCore != null ? mCore.ActiveMsrSet : null; }
            set { if (mCore != null) mCore.ActiveMsrSet = value; }
        }
        #endregion

        protected override void SetMeasureUnits()
        {
            DefaultDataValueProcMode = DataValueProcessingMode.Original;
            VerticalUnits = MeasureUnits.MicroVolt;
            HorizontalUnits = MeasureUnits.Second;
        }

        public override bool CreateProcessData(List<TickInterval> IntervalList)
        {
            var pars = (MeasureCalcParameters)ActiveParams;

            // set units
            SetMeasureUnits();

            // segment length
            SegmentLength = BaseSegmentLength;
            // Chunk seconds are converted to samples. Example: 500 Hz and 10 s give 5000.
            if (Chunking != null && Chunking.ModeList.Seconds != 0)
                SegmentLength = (long)CommonProc.FloorDown(
                    session.Parameters.MasterSamplingFrequency * Chunking.ModeList.Seconds);

            SegmentShift = 0;
            SegmentVariableLengthEnabled = false;
            SegmentVariableLengthLastEnabled = true;
            SegmentBrokenEnabled = true;

            // segment list
            bool actual_selected = false;
            // A single zero-length interval is assigned as the segment list as is, instead of
            // building a list from the intervals and the artifact list.
            if (IntervalList != null && IntervalList.Count == 1 && IntervalList[0].Length == 0)
            {
                AssignSegmentList(IntervalList);
                actual_selected = true;
            }
            if (!actual_selected)
            {
                CreateSegmentList(IntervalList, session.Depository.ArtifactList);
                if (!CheckSegmentList()) return false;
            }

            // init
            if (!InitializeSegmentedDataProcessing((Composite)session.ActiveView, SegmentLength))
                return false;

            float rate = session.Parameters.MasterSamplingFrequency;
            // core
            mCore = new MeasureCore();
            // The core receives the channel wrappers, the parameter set and the rate truncated to
            // an integer.
            mCore.Init(ProcessWrappersList, pars.Set, (int)rate);

            // One progress step per segment, matching the Step fired at the end of each
            // ProcessSegment.
            SubProcessingsCount = SegmentCount;
            SubProcessingsIterationsCount = 1;

            return true;
        }

        public override void DestroyProcessData()
        {
            base.DestroyProcessData();
            // Base cleanup runs first; the core is destroyed only if CreateProcessData got as far
            // as creating it.
            if (mCore != null) mCore.Destroy();
        }

        protected override bool ProcessSegment(TickInterval interval)
        {
            if (ShowMessages) Console.WriteLine("SimpleMeasureCalc. ProcessSegment " + interval.ToString());

            float[] data = null;
            // Only ViewCompositeChannel channels with a float segmented builder are measured; all
            // other channels are skipped without notice.
            for (int i = 0; i < ProcessWrappersList.Count; i++)
            {
                var composite_channel = ProcessWrappersList[i].channel_ as ViewCompositeChannel;
                if (composite_channel == null) continue;

                var activeDataBuilder = sreader.GetSegmentedDataBuilder(composite_channel.DataSourceID) as SegmentedDataBuilder<float>;
                if (activeDataBuilder == null) continue;

                data = activeDataBuilder.segment_data[composite_channel.DataIndex];

                mCore.Measure(composite_channel.DataIndex, data, interval);

                // Cancellation is checked after each channel so a segment stops early; returning
                // false ends the run.
                if (Cancelled) return false;
            }

            FireProgressMeterCommand(ProgressMeterCommand.Step);
            if (Cancelled) return false;

            if (ShowMessages) Console.WriteLine("SimpleMeasureCalc. ProcessSegment complete");

            return true;
        }

        public override bool PostProcessData()
        {
            // Depends on CreateProcessData having created mCore.
            mCore.Finalize();

            return true;
        }

        #region Process interval, explicit call
        /// <summary>
        /// Process data, for intervals assigned with IntervalArrayProcessor.AssignSegmentList()
        /// Call CreateProcessData before any processing and finally DestroyProcessData/ 
        /// Errors and status can be retrieved using PostProcessData, ErrorCode and Status
        /// </summary>
        public void ProcessDataIntervalExplicit()
        {
            // Nothing is read if pre-processing fails.
            if (!((DataProcessorBase)this).PreProcessData(true)) return;

            // measure
            foreach (var interval in sreader.SegmentList)
            {
                // A segment that cannot be read is skipped; a false from ProcessSegment ends the
                // loop and skips post-processing.
                if (!sreader.ReadSegment(interval, DataReloadMode.Forced)) continue;
                if (!ProcessSegment(interval)) return;
            }

            // complete
            if (ErrorCode == EEG9ErrorCode.OK) ((DataProcessorBase)this).PostProcessData();
        }
        #endregion
    }
}
