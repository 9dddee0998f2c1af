/*
 * Base for info-value trend shards that record arrays of per-channel values. The constructor picks
 * a master element type and flag from the trend's base type. UpdateBanks obtains or creates the
 * bank through the overridable CreateNewBank. AddInfoValueDataElement turns the bank's PreValues
 * into a new element only when a value changed enough or switched sign, and otherwise extends the
 * tracer. PreProcessData replaces the chaser's version, so no chaser state is built here.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
    public class TrendShardInfoValue<T> : TrendShardChaser where T: DataBankTracedElements
    {
        protected bool DebugMode                 = false;

        protected bool FlagInfoValueEnabled      = true;
        protected InfoValueChannelFlag IV_Flag; 
	    protected InfoChannelElement MasterElem;

        public TrendShardInfoValue(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
            // Only the info-channel, info-index and impedance base types set MasterElem and
            // IV_Flag; for any other type they stay null and at the enum default.
            switch (Kind.BaseType)
            {
                    case TrendBaseDataType.InfoChannel:
                    MasterElem = new InfoChannelElement(InfoChannelElementType.Flag);
                    IV_Flag    = InfoValueChannelFlag.ButtonPressed;
                    break;
                    case TrendBaseDataType.InfoIndex:
                    MasterElem = new InfoChannelElement(InfoChannelElementType.Binary_Data);
                    IV_Flag    = InfoValueChannelFlag.MarksOn;
                    break;
                    case TrendBaseDataType.Impedance:
                    MasterElem = new InfoChannelElement(InfoChannelElementType.InfoIndex);
                    IV_Flag    = InfoValueChannelFlag.IndexesOn;
                    break;
            }
            FlagInfoValueEnabled = true;
        }

        /// <summary>
        /// Returns null here; subclasses return their own bank type, as the impedance shard does.
        /// </summary>
        protected virtual DataBankTracedElements CreateNewBank(TrendKind kind)
        {
            return null;
        }

        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            DataBankTracedElements bank = GetExistingDataBank(SlotLayout, WrappersList) as DataBankTracedElements;
            if (bank == null)
            {
                // A bank from the old banks is accepted only if it is an info-value array bank.
                bank = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList) as DataBankInfoValueArray;
            }

            if (bank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    bank = CreateNewBank(SlotLayout.Kind);
                    TrendCalc.Banks.AddValueBank(bank);
                }

                if (bank != null)
                {
                    SetupDataBank(SlotLayout, bank, WrappersList, true);
                }
            }
        }

        /// <summary>
        /// Only sets the tracer offset increment from the sampling frequency.
        /// </summary>
        protected override bool PreProcessData()
        {
            int samplingFrequency       = TrendCalc.SamplingFrequency;
            UpdataDefaultTracerOffsetInc(samplingFrequency);
            return true;
        }

        /// <summary>
        /// Returns false for a null or non-array bank, missing PreValues or a negative offset.
        /// Otherwise it copies PreValues into a new element and returns whether the element was
        /// added, or true when the tracer was extended instead.
        /// </summary>
        protected virtual bool AddInfoValueDataElement(DataBankTracedElements bank, long offset_)
        {
            if (bank == null)
            {
                return false;
            }

            var bankArray = bank as DataBankInfoValueArray;
            if (bankArray == null)
            {
                return false;
            }
            bool frsttime = false;

            if (bankArray.PreValues == null)
            {
                return false;
            }

            if (offset_ < 0)
            {
                return false;
            }

            int n = bankArray.PreValues.Length;
            bool added = false;
            var de = bank.CreateDataElement() as DataElementArray;
            // With a positive sensitivity an element is written only when there is no last element
            // or some channel changed; otherwise the last element is extended. Example with
            // sensitivity 0.5: last 0.2 and new 0.6 differ by 0.4 and keep their sign, so nothing
            // is written; last 0.2 and new -0.1 switch sign and force a write.
            if (SignalChangeSensitivity > 0)
            {
                DataElementArray lde = bank.GetLastDataElement() as DataElementArray;
                if (lde == null)
                {   // Первый элемент массива не заполненный, необходимо выполнять запись 
                    frsttime = true;        
                }
                for (int j = 0; j < n; j++)
                {
                    if (lde != null)
                    {   // Проверка необходимости записи нового элемента массива
                        // При превышении указанной величины в канале impedance 
                        // или переключении знаков в канал infoIndex
                        if (Math.Abs(lde.Values[j] - bankArray.PreValues[j]) >= SignalChangeSensitivity)
                        {
                            frsttime = true;
                        }
                        else if (lde.Values[j] >= 0)
                        {
                           // Zero counts as non-negative here: 0 to -0.1 counts as a sign switch,
                           // while -0.1 to 0 does not.
                           if(bankArray.PreValues[j] < 0) frsttime = true;
                        }
                        else
                        {
                            if(bankArray.PreValues[j] > 0) frsttime = true;
                        }
                    }
                    // Copied for every channel, even after a change has been found, so the element
                    // is complete.
                    de.Values[j] = bankArray.PreValues[j];
                }

                if (frsttime)
                {
                    if (AddDataElement(bank, de, offset_))
                    {
                        added = true;
                    }
                }
                else
                {
                    ExtendTracer(bank);
                    added = true;
                }
                
            }
            else
            {
                // With sensitivity zero or less, each call writes an element.
                for (int j = 0; j < n; j++)
                {
                    de.Values[j] = bankArray.PreValues[j];
                }
                if (AddDataElement(bank, de, offset_))
                {
                    // Запись первого элемента и всех остальных
                    added = true;
                }
            }
            return added;
        }

	    /// <summary>
	    /// Pairs a wrapper with its segment samples; Value starts at -1.
	    /// </summary>
	    protected class WrapperSegmentData
	    {
		    public Wrapper wrapper;
		    public int[] SegmentData;
		    public double Value;
		    public UID TargetUID;

		    public WrapperSegmentData(Wrapper wrapper, int[] SegmentData)
		    {
			    this.wrapper = wrapper;
			    this.SegmentData = SegmentData;
			    Value = -1;
			    TargetUID = (UID)990;
		    }
	    }
    }
}
