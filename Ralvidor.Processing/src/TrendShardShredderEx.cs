/*
 * Computes six diagnostic traces per channel from shredder portions and stores their average over
 * the active channels as one stats element per portion. PreProcessData must run first: it
 * initialises the shredders, reads the sampling frequency, builds the filter set and then one
 * detection state per wrapper, numbering wrappers so that ProcessorIndex selects their state. For
 * each portion, each lane's samples go through the filter transfer and the FIR stage, then through
 * a deviation and an ascend estimate. The end of each steep run may reset the channel's stable
 * deviation level, which feeds back into the next transfer and sets the ±1.9× thresholds. Elements
 * are placed earlier than their portion by the FIR half-order plus the detector delay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardShredderEx : TrendShardShredder
    {
        /// <summary>
        /// Per-channel detection state, kept across portions.
        /// </summary>
        private class ChannelDetectParams
        {
            /// <summary>
            /// True while the current sample belongs to a run that the filter set judges a
            /// sufficient ascent.
            /// </summary>
            public bool InInfllection;
            /// <summary>
            /// Largest ascend seen in the current run; reset to 0 when a run starts.
            /// </summary>
            public double AscendTempMax;
            public double AscendMax;

            public ShardDelayBuffer sourceDelayBuffer { get; private set; }
            public ShardDelayBuffer drawDelayFIR { get; private set; }
            public ShardDelayBuffer drawDelayFIR2 { get; private set; }
            public ShardDelayBuffer drawDelayEnv { get; private set; }
            public SmoothedShardDelayBuffer ascendBuffer { get; private set; }
            public SmoothedShardDelayBuffer devBuffer { get; private set; }
            public double[] envhistory;
            public double[] firdelayline;

            /// <summary>
            /// Starts at 1.0 and is passed to TransferData each portion; it is replaced by the
            /// deviation at the end of a run whose peak ascend is more than twice that deviation or
            /// not positive.
            /// </summary>
            public double StableDeviationLevel   = 1.0;
            public double TargetStableDeviationLevel = 1.0;

            public ChannelDetectParams()
            {
            }

            public void CreateDelayLine(int SamplingFrequency, int FirDrawDelay, int EnvDrawDelay, int FirHistoryLength, int EnvHistoryLength, RPeakDetectParameters RDetect)
            {
                // Two seconds of samples, for example 500 at 250 Hz.
                sourceDelayBuffer = new ShardDelayBuffer(SamplingFrequency * 2);
                // Draw-delay buffers exist only for positive delays and are null otherwise.
                if (FirDrawDelay > 0)
                {
                    drawDelayFIR = new ShardDelayBuffer(FirDrawDelay);
                }
                else
                {
                    drawDelayFIR = null;
                }
                if (EnvDrawDelay > 0)
                {
                    drawDelayEnv = new ShardDelayBuffer(EnvDrawDelay);
                }
                else
                {
                    drawDelayEnv = null;
                }

                drawDelayFIR2 = new ShardDelayBuffer(1000);
                devBuffer = new SmoothedShardDelayBuffer(RDetect.DeviationBufferLength, RDetect.DeviationAveragingLength, true);
                ascendBuffer = new SmoothedShardDelayBuffer(RDetect.AscendBufferLength, RDetect.AscendAveragingLength, true);

                // FIR history for ProcessDataFIR; the envelope history is empty when its length is
                // 0, which is what CreateChannelDetectArray passes.
                firdelayline = new double[FirHistoryLength];
                envhistory = new double[EnvHistoryLength];
            }

        }

        /// <summary>
        /// Number of values produced per portion and array length of the bank's elements.
        /// </summary>
        private int                             Lanes           = 6;
        /// <summary>
        /// Indexed by Wrapper.ProcessorIndex and built by CreateChannelDetectArray.
        /// </summary>
        private List<ChannelDetectParams>       ChDetectList;
        /// <summary>
        /// Restarted at each PreProcessData.
        /// </summary>
        private Stopwatch                       sw              = new Stopwatch();
        private int                             FIRDrawDelay;
        private int                             ENVDrawDelay;

        /// <summary>
        /// Default until PreProcessData copies the calculator's frequency, which happens before
        /// filters and delay lines are built.
        /// </summary>
        private int                             SamplingFrequency = 250;
        private double Last_A                   = -2.394873E+07;
        private double                          PrevDev         = 100;
        private OmniFilteringHRV                flt;

        public TrendShardShredderEx(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
          : base(TrendCalc, Kind)
        {
        }

       public override void Destroy()
        {
            base.Destroy();
        }

        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            var pars = CalcParams as TrendShredderCalculationParameters;
            if (pars != null)
            {
                this.PortionLength = CalcParams.GetTicks(pars.ShredderPortionMilliseconds, TrendCalc.SamplingFrequency);
            }
            else
            {
                this.PortionLength = 500;
            }
            // Whatever was computed above, one tick per portion and one portion per step are used,
            // so PortionShift also becomes 1.
            PortionLength = 1;
            PortionCount = 1;

            PortionShift = this.PortionLength;

            // Each element carries one value per lane trace.
            this.ResultDataPortionLength = Lanes;
        }

        /// <summary>
        /// Needs the filter set: returns false with no wrappers or before CreateFiltering has run.
        /// Each wrapper gets a new state whose delay lines follow the FIR order; for example order
        /// 101 gives FIRDrawDelay 50 and a 100-sample FIR draw buffer, and 250 Hz gives a
        /// 500-sample FIR history.
        /// </summary>
        private bool CreateChannelDetectArray()
        {
            int wrappersCount = ShredderWrapperList.Count;
            if (wrappersCount > 0)
            {
                ChDetectList = new List<ChannelDetectParams>(wrappersCount);              
            }
            else
            {
                ChDetectList = null;
                return false;
            }

   
            int firorder = 0;
            if (flt != null)
            {
                firorder = flt.GetFIROrder();
            }
            else
                return false;
                
            // Half the FIR order, rounded down; it is doubled again when passed to the delay
            // lines.
            FIRDrawDelay = firorder / 2;
            ENVDrawDelay = 0;

            int firlength = SamplingFrequency * 2;
            int envlength = 0;

            int i = 0;
                    
            foreach (Wrapper wrp in ShredderWrapperList)
            {
                ChannelDetectParams chd = new ChannelDetectParams();

                chd.CreateDelayLine(SamplingFrequency, FIRDrawDelay * 2, ENVDrawDelay * 2, firlength, envlength, flt.RDetect);
                ChDetectList.Add(chd);

                // The index equals the state's position in ChDetectList, which the portion loop
                // uses to find it.
                wrp.ProcessorIndex = i;
                ++i;
            } // foreach


            

            return true;
        }

        /// <summary>
        /// Reuses an existing or old bank; otherwise, when recalculation is required, it creates
        /// and registers a stats bank with six-value elements. Only a newly created bank is set up.
        /// </summary>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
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
                    bank = new DataBankElements<DataElementStats>(SlotLayout.Kind);
                    bank.SetArrayLength(Lanes);

                    TrendCalc.Banks.AddValueBank(bank);
                }

                if (bank != null)
                {
                    SetupDataBank(SlotLayout, bank, WrappersList, true);
                }
            }
        }

        /// <summary>
        /// Replaces the filter set on every call and returns whether all filters could be built for
        /// the current sampling frequency.
        /// </summary>
        public bool CreateFiltering()
        {
            flt = new OmniFilteringHRV();

            return flt.CreateAllFilters(SamplingFrequency, null);
        }
        
        /// <summary>
        /// Each failing step leaves its own bank error code and returns false; later steps depend
        /// on earlier ones, so the order matters.
        /// </summary>
        protected override bool PreProcessData()
        {
            sw.Restart();
            LastIntervalStop = 0;
            bool ret = InitShredders();
            if (!ret)
            {
                bankErrorCode = DataBankErrorCode.NoDataSource;
                return false;
            }

            SamplingFrequency   = TrendCalc.SamplingFrequency;
            if (!CreateFiltering())
            {
                // Tells the two failure codes apart by whether a FIR spec was produced.
                if (flt.Fir_Spec == null)
                {
                    bankErrorCode = DataBankErrorCode.MissingFrequency;
                }
                else
                {
                    bankErrorCode = DataBankErrorCode.MissingFrequencyChannel;
                }
                return false;
            }

            if (!CreateChannelDetectArray())
            {
                bankErrorCode   = DataBankErrorCode.NoDetectSource;
                return false;
            }

            // Ширина окна
            UpdataDefaultTracerOffsetInc((int)PortionLength);

            return ret;
        }


        /// <summary>
        /// Each group of PortionCount blocks first updates every lane's rdata, then writes one
        /// averaged element to each recalculated owned bank; returns true when any element was
        /// added.
        /// </summary>
        protected override bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
        {
            bool added = false;

            // Задержка данных
            long firendtoedge   = flt.GetFIROrder() / 2;		// Задержка данных
            long detdelay       = flt.RDetect.FilteredDataDelay;	// Задержка данных

            for (int di = 0; di < slist.Count; di += PortionCount)
            {
                // Moves the element back by the filter and detector delays; for example block
                // offset 10000, FIR order 100 and detector delay 30 give 9920.
                long diOffset = slist[di].Offset - firendtoedge - detdelay;
                int blockCount = PortionCount;

                // ShredderLane - Порция данных для обработки
                foreach (ShredderLane lane in shredder.Lanes)
                {
                    // 0 ------------ Расчет результатов обработки
                    Wrapper channelWrapper = lane.WrapperLink;
                    
                    // Lanes whose wrapper has no detection state are skipped and keep their
                    // previous rdata.
                    if (channelWrapper.ProcessorIndex < 0 || channelWrapper.ProcessorIndex >= ChDetectList.Count)
                    {
                        continue;
                    }

                    ChannelDetectParams ch = ChDetectList[channelWrapper.ProcessorIndex];
                    
                    // 1 ------------ Получить данные
                    ShredderDataBlock db    = shredder.GetDataBlock(lane, slist[di], PortionLength);
                    
                    int dlen                = (int)(slist[di].Length);
                    int plen                = (int)PortionLength;

                    // plen ends as the smallest of the portion length, the block's result length
                    // and the block length.
                    if (plen > db.ResultData.Length)
                    {
                        plen = db.ResultData.Length;
                    }
                    if (plen > dlen)
                    {
                        plen = dlen;
                    }

                    // длина пакета может превышать размер буфера на выходе
                    int pl = plen;

                    // The stable deviation level from earlier portions goes into the transfer,
                    // closing the feedback loop.
                    double[] data = flt.TransferData(db.ResultData, ch.StableDeviationLevel);     // в массиве уже была задержка

                    // 1.1 -- Получить фильтрованные данные
                    FIRDrawDelay = 0;

                    // Sample taken before FIR filtering, kept as trace 0.
                    double orig = data[0];

                    // Filters plen samples in place, carrying history in the channel's FIR delay
                    // line.
                    flt.ProcessDataFIR(data, ch.firdelayline, 0, plen);
                    // Trace 1: the filtered sample read back through the source delay buffer after
                    // detdelay samples.
                    double src = ch.sourceDelayBuffer.GetDelayedValue((int)detdelay, data[0]);
                    
                    // 2 ------------ Вычислить difbuffer
                    double dev = ch.devBuffer.GetDeviationValue(Math.Abs(data[0]), 98);

                    // Вычислить _ascendBuffer

                    double ascend = ch.ascendBuffer.GetAscendValue(0, dev);

                    // Runs of sufficient ascend are tracked up to their peak; at the end of a run
                    // the peak-to-deviation ratio decides whether the current deviation becomes
                    // the stable level. Example: peak 6 with deviation 2 gives a ratio of 3, above
                    // 2, so the level becomes 2; peak 3 gives 1.5 and the level stays.
                    if (flt.SufficientAscend(dev, ascend))
                    {
                        if (!ch.InInfllection)
                        {
                            // Начало участка со значительным изменением
                            ch.InInfllection = true;
                            ch.AscendTempMax = 0;
                        }

                        if (ascend > ch.AscendTempMax)
                        {
                            ch.AscendTempMax = ascend;
                        }
                    }
                    else
                    {
                        if (ch.InInfllection)
                        {
                            double ascendonDevRatio = ch.AscendTempMax / dev;

                            ch.InInfllection = false;

                            if (ascendonDevRatio > 2 || ascendonDevRatio <= 0)  // RobustDeviationRatio Отсечь выбросы
                            {
                                ch.StableDeviationLevel = dev;

                                
                                ch.AscendMax = ch.AscendTempMax;
                            }
                        }
                    }

                    // The thresholds are ±1.9 times the stable level, for example ±3.8 for a level
                    // of 2.
                    double treshhold_p = ch.StableDeviationLevel;

                    treshhold_p *= 1.9;

                    double treshhold_n = -treshhold_p;

                    // Trace order: raw sample, delayed filtered sample, deviation, doubled ascend,
                    // upper threshold, lower threshold.
                    lane.rdata[0] = (float)(orig);
                    lane.rdata[1] = (float)(src);
                    lane.rdata[2] = (float)(dev * 1.000);
                    lane.rdata[3] = (float)(ascend * 2.00);
                    lane.rdata[4] = (float)(treshhold_p);
                    lane.rdata[5] = (float)(treshhold_n);                   
                }

                

                // 3 ------------ Обработка задействованных слоев банков данных треда
                foreach (DataBankGeneric _bank in TrendCalc.Banks)
                {
                    if (_bank.Recalculated && Belongs(_bank))
                    {
                        var bank = _bank as DataBankTracedElements;
                        if (bank != null)
                        {
                            // A bank whose elements are not stats elements gets nothing.
                            DataElementStats de = bank.CreateDataElement() as DataElementStats;
                            if(de != null)
                            {
                                // 3.3 ------------ Сохранить результат в слое банка данных
                                if (_bank.ProcessWrappersList != null)
                                {
                                    float avgSumr = 0;
                                    float avgSumo = 0;
                                    float avgSumd = 0;
                                    float avgSuma = 0;
                                    float avgSumtp = 0;
                                    float avgSumtn = 0;



                                    int activeWrappersCount = 0;
                                    foreach (Wrapper crWrapper in _bank.ProcessWrappersList)
                                    {
                                        // Суммирование по активным каналам
                                        if(crWrapper.RequiredChannelValid)
                                        {
                                        
                                            ShredderLane lane = this.shredder.GetLane(crWrapper.ProcessorIndex);
                                            if (lane != null)
                                            {
                                                avgSumr += lane.rdata[0];
                                                avgSumo += lane.rdata[1];
                                                avgSumd += lane.rdata[2];
                                                avgSuma += lane.rdata[3];
                                                avgSumtp += lane.rdata[4];
                                                avgSumtn += lane.rdata[5];

                                                activeWrappersCount++;
                                            }
                                        }
                                    } // foreach


                                    // These are averages across active channels. With no active
                                    // channel the element keeps its
                                    // default values but is still added.
                                    if (activeWrappersCount > 0)
                                    {
                                        de.Values[0] = avgSumr / activeWrappersCount;
                                        de.Values[1] = avgSumo / activeWrappersCount;
                                        de.Values[2] = avgSumd / activeWrappersCount;
                                        de.Values[3] = avgSuma / activeWrappersCount;
                                        de.Values[4] = avgSumtp / activeWrappersCount;
                                        de.Values[5] = avgSumtn / activeWrappersCount;

                                    }

                                }

                                // Added once per block group and bank, at the delay-corrected
                                // offset.
                                if (AddDataElement(bank, de, diOffset, UpdateStatsMode.Stats))
                                {
                                    added = true;
                                }
                             } // if de
                        } // if bank
                    }
                }

            }
            return added;
        }

        /// <summary>
        /// Nothing to finish after the portions.
        /// </summary>
        protected override bool PostProcessData()
        {


            return true;
        }
    }
    // TrendShardShredderEx
}
