/*
 * Traces battery status from an info signal channel. PreProcessData sizes each recalculated bank's
 * active-value arrays to its wrapper count. ProcessSegment then reads each wrapper's int segment
 * buffer and decodes every non-zero mask sample through MasterElem. Each decoded element is held
 * as the bank's pending previous value and is committed to the bank when a later device 0 element
 * arrives. The result tells the caller whether flag availability changed or new battery data was
 * committed.
 */
using System.Collections.Generic;

using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Ipp;


namespace Ralvidor.Processing
{
    /// <summary>
    /// Class for calculating and tracing battery status with the help of information signal
    /// </summary>
    public class TrendShardBattery : TrendShardInfoValue<DataBankBattery>
    {

        public TrendShardBattery(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }




        /// <summary>
        /// Any other parameter type leaves ZeroValueMode, SignalChangeSensitivity and
        /// DelayLineLength as they were.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            if (CalcParams is TrendBatteryCalculationParameters)
            {
                // Battery tracing uses fixed settings: no zero handling, a sensitivity of 0.5 and
                // no delay line.
                ZeroValueMode = ZeroValueMode.None;
                SignalChangeSensitivity = 0.5;
                DelayLineLength = 0;
            }
        }


        protected override DataBankTracedElements CreateNewBank(TrendKind kind)
        {
            return new DataBankBattery(kind);
        }


        protected override bool PreProcessData()
        {

            int frequency = TrendCalc.SamplingFrequency;

            // The default tracer offset increment is refreshed from the current sampling frequency
            // before any bank is prepared.
            UpdataDefaultTracerOffsetInc(frequency);

            foreach (DataBankGeneric DataBank in TrendCalc.Banks)
            {
                // This is the same filter ProcessSegment uses, so the banks sized here are the
                // ones written there.
                if (DataBank.Recalculated && Belongs(DataBank))
                {

                    DataBankInfoValueArray BankX = DataBank as DataBankInfoValueArray;
                    // A bank that is not a DataBankInfoValueArray is skipped and gets no active
                    // values.
                    if (BankX != null)
                    {
                        int WrCnt = 0;
                        if (DataBank.ProcessWrappersList != null)
                            WrCnt = DataBank.ProcessWrappersList.Count;

                        // battery has at least one wrapper
                        if (WrCnt == 0)
                            WrCnt = 1;

                        // start from zero-time
                        BankX.CreateActiveValues(WrCnt, -1);
                        // For example, a bank with 3 wrappers gets active values and an array
                        // length of 3, while a null or empty wrapper list gives 1.
                        BankX.SetArrayLength(WrCnt);
                    }
                }
            }

            // Always true, so this step never stops the calculation.
            return true;
        }




        public override bool ProcessSegment(TickInterval interval)
        {
            bool DebugMode0 = this.DebugMode;

            bool FlagsChanged = false;

            bool FlagInfoValueEnabled1 = TrendCalc.session.IsInfoValueDataAvailable(IV_Flag);
            // A change in availability counts as a change by itself, so the caller still refreshes
            // when the data disappears.
            if (FlagInfoValueEnabled1 != FlagInfoValueEnabled)
            {
                FlagInfoValueEnabled = FlagInfoValueEnabled1;
                FlagsChanged = true;
            }

            // Without the flag info value, no samples are read and the result only reports whether
            // availability has just changed.
            if (!FlagInfoValueEnabled1)
                return FlagsChanged;

            // data is reused for each wrapper, but each WrapperSegmentData keeps its own buffer
            // reference.
            int[] data = null;


            foreach (DataBankGeneric DataBank in TrendCalc.Banks)
            {
                if (DataBank.Recalculated && Belongs(DataBank))
                {

                    DataBankInfoValueArray DataBankX = DataBank as DataBankInfoValueArray;
                    if (DataBankX != null)
                    {
                        if (DebugMode0)
                            System.Diagnostics.Trace.WriteLine("batt tick (" + interval.Start.ToString() + ")", "debugmode");


                        // The list is rebuilt for every bank, so wrappers from different banks are
                        // never interleaved.
                        List<WrapperSegmentData> WSDataList = new List<WrapperSegmentData>();


                        // If no wrapper yields a usable source, length stays 0 and the sample loop
                        // below does not run for this bank.
                        long length = 0;

                        if (DataBank.ProcessWrappersList != null)
                        {


                            foreach (Wrapper wrapper in DataBank.ProcessWrappersList)
                            {
                                if (wrapper.RequiredChannelValid)
                                {
                                    ViewCompositeChannel ViewChannel = (wrapper.channel_ as ViewCompositeChannel);

                                    if (ViewChannel != null) //when in zero mode
                                    {
                                        //
                                        // battery info signal
                                        //
                                        if (DebugMode0)
                                            System.Diagnostics.Trace.WriteLine("batt sr", "debugmode");

                                        // A source that is not an int builder is skipped, so that
                                        // wrapper adds no entry and does not affect length.
                                        SegmentedDataBuilder<int> SegmentedSource_BatteryInfoSignal = TrendCalc.sreader.GetSegmentedDataBuilder((ViewChannel).DataSourceID) as SegmentedDataBuilder<int>;
                                        
                                        if (SegmentedSource_BatteryInfoSignal != null)
                                        {

                                            if (DebugMode0)
                                                System.Diagnostics.Trace.WriteLine("batt trx", "debugmode");

                                            // segment_data holds one buffer per channel, selected
                                            // by the view channel's DataIndex.
                                            data = SegmentedSource_BatteryInfoSignal.segment_data[ViewChannel.DataIndex];


                                            // The scan length comes from the first wrapper buffer,
                                            // capped by the interval. Later wrappers are assumed
                                            // to be at least that long.
                                            if (length == 0)
                                                length = data.Length;

                                            // For example, a 512-sample buffer with a 300-tick
                                            // interval scans 300 samples.
                                            if (interval.Length < length)
                                                length = interval.Length;


                                            WrapperSegmentData WSData = new WrapperSegmentData(wrapper, data);
                                            WSDataList.Add(WSData);
                                        }

                                    }
                                }

                            }
                        }


                        // The collapsed index starts at the interval's collapsed start and rises
                        // once per offset, so every wrapper sees the same index at a given offset.
                        long collapsed_sample_index = interval.CollapsedStart;

                        // All wrappers are read at the same offset, so elements from different
                        // devices interleave in sample order.
                        for (int offset = 0; offset < length; offset++)
                        {


                            foreach (WrapperSegmentData WSData in WSDataList)
                            {
                                if (WSData.SegmentData != null)
                                {
                                    // A zero mask means the sample carries no battery information
                                    // and is skipped.
                                    int MaskNo = WSData.SegmentData[offset];


                                    if (MaskNo != 0)
                                    {

                                        // The wrapper's DeviceIndex is passed to Decode. A null
                                        // result leaves the pending previous value unchanged.
                                        InfoChannelElement DataEl = MasterElem.Decode(MaskNo, WSData.wrapper.DeviceIndex);

                                        if (DataEl != null)
                                        {

                                            long collapsed_sample_index0 = collapsed_sample_index;


                                            // Only device 0 commits. The element stored earlier by
                                            // SetPreValuesDirect is written at the current sample,
                                            // and only once a positive previous value exists.
                                            if (DataEl.DeviceIndex == 0)
                                                if (DataBankX.PreValues[0] > 0)
                                                    if (AddInfoValueDataElement(DataBankX, collapsed_sample_index0))
                                                    {
                                                        if (DebugMode0)
                                                            System.Diagnostics.Trace.WriteLine("new battery data (" + DataEl.ResultValue.ToString() + ")", "debugmode");
                                                        // A commit sets the change flag even when
                                                        // availability did not change.
                                                        FlagsChanged = true;
                                                    }

                                            // This must follow the commit so that the commit uses
                                            // the earlier element and this one waits for the next
                                            // change.
                                            DataBankX.SetPreValuesDirect(DataEl);

                                        }

                                    }
                                }
                            }


                            // The index moves on even when every wrapper skipped this sample, so
                            // it keeps matching the offset.
                            collapsed_sample_index++;

                        }// samples

                    }
                }

            }//DataBanks loop

            
            // True if availability changed or at least one element was committed in this segment.
            return FlagsChanged;
        }


        

    }
}
