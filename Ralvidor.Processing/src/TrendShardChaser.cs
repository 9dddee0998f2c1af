/*
 * Records a signal as change points: each time a float sample differs from the last recorded value
 * by more than the sensitivity, one element is added to the bank at that sample's tick.
 * SetCalculationParameters and UpdateBanks configure the shard and create its one-value bank.
 * PreProcessData then builds one chaser state per owned bank and stores its index in the bank's
 * BankFillerIndex, and ProcessSegment walks each segment and updates that state. The state carries
 * the last recorded value and tick across segments, so a flat stretch spanning several segments
 * produces no new element. Marker and instrument-movement trends use annotated elements that label
 * turning points; other kinds store plain values.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardChaser: TrendShardBase
    {
        /// <summary>
        /// One entry per owned bank, indexed by the bank's BankFillerIndex; rebuilt by each
        /// PreProcessData call and null until the first one.
        /// </summary>
        protected List<ChaserParametersBase> ChaserList;
        /// <summary>
        /// Under this default an exact zero is skipped while the last recorded value is also zero,
        /// so a leading run of zeros is not written.
        /// </summary>
        protected ZeroValueMode ZeroValueMode           = ZeroValueMode.FixOnlyLeadingSequence;
        /// <summary>
        /// Tolerance passed to CommonProc.AlmostEqual when deciding whether a sample differs from
        /// the last recorded value.
        /// </summary>
        protected double SignalChangeSensitivity        = 0.0001;
        /// <summary>
        /// With the partial repeater on, a gap longer than this many ticks since the last recorded
        /// or extended point extends the tracer; 0 turns that off.
        /// </summary>
        protected long ChaseBreakerTicks;
        /// <summary>
        /// Passed to each new ChaserParameters; SetCalculationParameters sets it to 0, so no delay
        /// line list is built.
        /// </summary>
        protected int DelayLineLength;
        protected bool PartialRepeaterEnabled;

        public TrendShardChaser(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }

        /// <summary>
        /// Releases each chaser state; there is nothing to release before PreProcessData has built
        /// the list.
        /// </summary>
        public override void Destroy()
        {
            if (ChaserList != null)
            {
                foreach (ChaserParametersBase p in ChaserList)
                {
                    p.Destroy();
                }
            }
        }

        /// <summary>
        /// True when the trend's base type is markers or instrument movements; it chooses annotated
        /// elements both when the bank is created and when samples are recorded.
        /// </summary>
        public bool Annotated { get; private set; }

        /// <summary>
        /// Only chaser parameters supply the zero mode, sensitivity and chase-breaker ticks; the
        /// partial-repeater flag and Annotated are set for any parameter type.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            var pars = CalcParams as TrendChaserCalculationParameters;
            if (pars != null)
            {
                this.ZeroValueMode = pars.ZeroValueMode;
                this.SignalChangeSensitivity = pars.Sensitivity;
                // The second argument is true for every global mode except View.
                this.ChaseBreakerTicks = pars.GetChaseBreakerTicks_(this.TrendCalc.SamplingFrequency, this.TrendCalc.GlobalMode != GlobalTrendCalculatorMode.View);
                this.DelayLineLength = 0;
            }
            this.PartialRepeaterEnabled = CalcParams.KindPars.PartialRepeaterEnabled;

            this.Annotated = (this.trendKind.BaseType == TrendBaseDataType.Markers) ||
                             (this.trendKind.BaseType == TrendBaseDataType.IntrumentsMovements);
        }

        /// <summary>
        /// Looks for an existing bank, then one among the old banks; only when both miss and the
        /// slot needs recalculation is a new one-value bank created, registered and set up.
        /// </summary>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List <Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            DataBankTracedElements bank = GetExistingDataBank(SlotLayout, WrappersList) as DataBankTracedElements;
            if (bank == null)
            {
                bank = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList) as DataBankTracedElements;
            }

            if (bank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    if (Annotated)
                    {
                        bank = new DataBankElements<DataElementAnnotated>(SlotLayout.Kind);
                    }
                    else
                    {
                        bank = new DataBankElements<DataElementSingle>(SlotLayout.Kind);
                    }
                    bank.SetArrayLength(1);

                    TrendCalc.Banks.AddValueBank(bank);
                }

                // Reached with a non-null bank only when it was created just above, so a found
                // bank is not set up again.
                if (bank != null)
                {
                    SetupDataBank(SlotLayout, bank, WrappersList, true);
                }
            }
        }

        protected virtual void AddChaserParameters()
        {
            var p = new ChaserParameters<float>(this.DelayLineLength);
            this.ChaserList.Add(p);
        }

        /// <summary>
        /// Must run before ProcessSegment, which returns false while ChaserList is null. Banks
        /// without a process wrapper list get no state and keep their old BankFillerIndex.
        /// </summary>
        protected override bool PreProcessData()
        {
            ChaserList = new List<ChaserParametersBase>();

            foreach (DataBankGeneric _bank in TrendCalc.Banks)
            {
                if (Belongs(_bank) && (_bank.ProcessWrappersList != null))
                {
                    // The index equals the position the next Add takes; for example the third
                    // owned bank gets index 2.
                    _bank.BankFillerIndex = ChaserList.Count;
                    AddChaserParameters();
                }
            }

            return true;
        }


        /// <summary>
        /// Returns true when at least one element was added or a tracer extended. All valid
        /// wrappers of a bank share that bank's one chaser state: it is loaded before each
        /// wrapper's loop and stored after it, and each wrapper's loop restarts at the interval's
        /// collapsed start.
        /// </summary>
        public override bool ProcessSegment(TickInterval interval)
        {
            if (ChaserList == null)
            {
                return false;
            }

            bool added = false;
            float[] data = null;

            foreach (DataBankGeneric _bank in TrendCalc.Banks)
            {
                if (_bank.Recalculated && Belongs(_bank))
                {
                    var bank = _bank as DataBankTracedElements;
                    if ((bank != null) && (_bank.ProcessWrappersList != null))
                    {
                        foreach(var wrp in _bank.ProcessWrappersList)
                        {
                            if (wrp.RequiredChannelValid)
                            {
                                var chn = wrp.channel_ as ViewCompositeChannel;
                                if (chn != null)
                                {
                                    SegmentedDataBuilder<float> builder = TrendCalc.sreader.GetSegmentedDataBuilder(chn.DataSourceID) as SegmentedDataBuilder<float>;
                                    if (builder != null)
                                    {
                                        data = builder.segment_data[chn.DataIndex];
                                        // Only as many samples as both the buffer and the interval
                                        // hold are read; for example 300 samples for a 250-tick
                                        // interval gives 250.
                                        long n = data.Length;
                                        if (interval.Length < n)
                                        {
                                            n = interval.Length;
                                        }

                                        // Sample i is stored at tick CollapsedStart + i.
                                        long offset = interval.CollapsedStart;
                                        var chaserPar = ChaserList[_bank.BankFillerIndex] as ChaserParameters<float>;

                                        long recentOffset = chaserPar.RecentStableOffset;
                                        var recent = (float)chaserPar.RecentValue;

                                        for (int i = 0; i < n; i++)
                                        {
                                            // The comparison is against the last recorded value,
                                            // not the previous sample, so a slow drift is recorded
                                            // once AlmostEqual reports it apart from that value.
                                            bool changed = !CommonProc.AlmostEqual(data[i], recent, this.SignalChangeSensitivity);
                                            // Despite its name, zero is true when the sample may
                                            // be recorded. Under FixOnlyLeadingSequence an exact
                                            // zero is not recorded before a non-zero value has been.
                                            bool zero = true;
                                            if ((data[i] == 0) && (recent == 0) && (this.ZeroValueMode == ZeroValueMode.FixOnlyLeadingSequence))
                                            {
                                                zero = false;
                                            }
                                            if(changed && zero)
                                            {
                                                var de = (DataElementSingle)null;
                                                if (Annotated)
                                                {
                                                    // Для банка данных "маркер"
                                                    var anno = new DataElementAnnotated();
                                                    anno.Value = data[i];
                                                    // Direction is 1 when the value falls and -1 when it
                                                    // rises or stays; for example recent 5 and sample 3
                                                    // give 1.
                                                    var direction = (recent > anno.Value) ? 1 : -1;
                                                    // On a reversal the previous element was a peak or
                                                    // trough and gets its own value as annotation; for
                                                    // example 5, 3, 4 labels the 3. The first recorded
                                                    // sample also counts as a reversal because Direction
                                                    // starts at 0.
                                                    if (chaserPar.Direction != direction)
                                                    {
                                                        var derecent = bank.GetLastDataElement() as DataElementAnnotated;
                                                        if (derecent != null)
                                                        {
                                                            derecent.Annotation = derecent.Value.ToString();
                                                        }
                                                    }
                                                    chaserPar.Direction = direction;
                                                    de = anno;
                                                }
                                                else
                                                {
                                                    // Для банка данных "injection, assessor, artifact"
                                                    de = new DataElementSingle();
                                                    de.Value = data[i];
                                                }

                                                // recent and recentOffset move on even if the bank
                                                // does not accept the element, so the next
                                                // comparison uses this sample.
                                                if (AddDataElement(bank, de, offset, UpdateStatsMode.Single))
                                                {
                                                    added = true;
                                                }
                                                recent = data[i];
                                                recentOffset = offset;
                                            }
                                            else if(this.PartialRepeaterEnabled)
                                            {
                                                // Extends the tracer once the last recorded or
                                                // extended tick is more than ChaseBreakerTicks back;
                                                // for example with 250 and a last tick of 1000 this
                                                // fires at 1251, then at 1502 while the signal stays
                                                // flat.
                                                if ((this.ChaseBreakerTicks != 0) &&
                                                     (recentOffset != -1) && (offset > recentOffset + this.ChaseBreakerTicks))
                                                {
                                                    ExtendTracer(bank);
                                                    recentOffset = offset;

                                                    added = true;
                                                }
                                            }

                                            offset++;
                                        }

                                        // Storing the state lets the next segment, or the next
                                        // wrapper of this bank, continue from here.
                                        chaserPar.RecentValue = recent;
                                        chaserPar.RecentStableOffset = recentOffset;
                                    } // builder != null
                                } // chn != null
                            } // wrp.RequiredChannelValid
                        } // foreach wrp
                  
                    } // bank and wrList != null
                  }
             } // foreach bank
            
            return added;
        }

        /// <summary>
        /// Common base so ChaserList can hold states of any sample type.
        /// </summary>
        protected class ChaserParametersBase
        {
            public ChaserParametersBase()
            {
            }

            public virtual void Destroy()
            {
            }
        }

        /// <summary>
        /// Per-bank state for one chased sample type.
        /// </summary>
        protected class ChaserParameters<T> : ChaserParametersBase where T : struct
        {
            /// <summary>
            /// Last recorded value; it starts at DefaultValue, which is still default(T) when the
            /// constructor reads it, so numeric samples are first compared against 0.
            /// </summary>
            public T? RecentValue;

            /// <summary>
            /// Holds DelayLineLength null slots when the length is positive, otherwise null.
            /// </summary>
            public List<T?> DelayLine;

            /// <summary>
            /// Tick of the last recorded element or tracer extension; starts at 0.
            /// </summary>
            public long RecentStableOffset;
            public int DelayLinePos;
            /// <summary>
            /// Direction of the last recorded change: 1 falling, -1 rising, 0 before any annotated
            /// sample.
            /// </summary>
            public int Direction;

            public T DefaultValue;

            public ChaserParameters(int DelayLineLength)
            {
                if (DelayLineLength > 0)
                {
                    DelayLine = new List<T?>();

                    for (int i = 0; i < DelayLineLength; i++)
                    {
                        DelayLine.Add(null);
                    }
                }
                else
                {
                    DelayLine = null;
                }

                RecentValue = DefaultValue;
                RecentStableOffset = 0;
                DelayLinePos = 0;
                Direction = 0;
            }
        }

    }
    // TrendShardChaser
}
