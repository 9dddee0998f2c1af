/*
 * Cuts each channel into consecutive portions and stores, for each portion, the element-wise
 * average of the raw samples of the active channels as one array element. SetCalculationParameters
 * fixes the portion and element length, and UpdateBanks creates an array bank of that length.
 * ProcessShredderPortions first copies each lane's block into the lane buffer, then averages those
 * buffers into each recalculated owned bank.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardSlicer : TrendShardShredder
    {
        public TrendShardSlicer(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }


        /// <summary>
        /// With shredder parameters a portion spans the session's master sampling frequency in
        /// samples, that is one second; otherwise it spans 500 samples. The shift equals the
        /// length, so portions neither overlap nor leave gaps.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            var trendShredderCalculationParameters = CalcParams as TrendShredderCalculationParameters;
            if (trendShredderCalculationParameters != null)
            {
                PortionLength = TrendCalc.session.Parameters.MasterSamplingFrequency;
            }
            else
            {
                PortionLength = 500;
            }
            PortionCount = 1;
            PortionShift = PortionLength;

            // Elements hold one value per sample of a portion.
            ResultDataPortionLength = PortionLength;
        }

        /// <summary>
        /// Only the current banks are searched; with none found and recalculation required, a new
        /// bank with PortionLength values per element is created, registered and set up.
        /// </summary>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            DataBankTracedElements dataBank = GetExistingDataBank(SlotLayout, WrappersList) as DataBankTracedElements;
           
            if (dataBank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    int portionLength = (int)PortionLength;
                    dataBank = new DataBankElements<DataElementArray>(SlotLayout.Kind);
                    dataBank.SetArrayLength(portionLength);

                    TrendCalc.Banks.AddValueBank(dataBank);
                }

                if (dataBank != null)
                {
                    SetupDataBank(SlotLayout, dataBank, WrappersList, true);
                }
            }
        }

        /// <summary>
        /// Returns true when any bank accepted an element; offsets are the block offsets,
        /// unchanged.
        /// </summary>
        protected override bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
        {
            bool added = false;

            for (int di = 0; di < slist.Count; di += PortionCount)
            {
                long diOffset = slist[di].Offset;
                int blockCount = PortionCount;

                // ShredderLane - Порция данных для обработки
                foreach (ShredderLane lane in shredder.Lanes)
                {
                    // Each block writes from index 0, so with several blocks per group the lane
                    // keeps the last one; PortionCount is 1 here.
                    for (int i = di; i < (di + PortionCount); ++i)
                    {
                        ShredderDataBlockBounds dataBlockBounds = slist[i];
                        ShredderDataBlock db = shredder.GetDataBlock(lane, dataBlockBounds, PortionLength);

                        // Copies as many samples as the block returned; with a shorter block the
                        // tail of rdata keeps earlier values.
                        for (int j = 0; j < db.ResultData.Length; j++)
                        {
                            lane.rdata[j] = (float)(db.ResultData[j]);
                        }
                    }


                }




                // 3 ------------ Обработка задействованных слоев банков данных треда
                foreach (DataBankGeneric _bank in TrendCalc.Banks)
                {
                    if (_bank.Recalculated && Belongs(_bank))
                    {
                        var bank = _bank as DataBankTracedElements;
                        if (bank != null)
                        {
                            DataElementArray de = bank.CreateDataElement() as DataElementArray;
                           if(de != null)
                           {
                               // 3.3 ------------ Сохранить результат в слое банка данных
                               if (_bank.ProcessWrappersList != null)
                               {
                                   // Сложение всех каналов
                                   var floatResults = new float[ResultDataPortionLength];
                                   // Sums each sample position across the active channels that
                                   // have a lane; for example two channels with 3 and 5 at one
                                   // position average to 4.
                                   int activeWrappersCount = 0;
                                   foreach (Wrapper crWrapper in _bank.ProcessWrappersList)
                                   {
                                       // Суммирование по активным каналам
                                       if (crWrapper.RequiredChannelValid)
                                       {
                                           ShredderLane lane = this.shredder.GetLane(crWrapper.ProcessorIndex);
                                           if (lane != null)
                                           {
                                               for (int j = 0; j < ResultDataPortionLength; ++j)
                                               {
                                                   floatResults[j] += lane.rdata[j];
                                               }

                                               activeWrappersCount++;
                                           }
                                       }
                                   } // foreach

                                   // With no active channel the element keeps its defaults and is
                                   // still added below.
                                   if (activeWrappersCount > 0)
                                   {
                                       float cof = (float)activeWrappersCount;

                                       for (int i = 0; i < ResultDataPortionLength; ++i)
                                       {
                                           de.Values[i] = floatResults[i] / cof;
                                       }
                                   }

                               }

                                // Added at the block's own offset, without delay correction.
                                if (AddDataElement(bank, de, diOffset))
                                {
                                    added = true;
                                }
                           }
                        } // if bank
                    }
                }

            }
            return added;
        }
    }
}
