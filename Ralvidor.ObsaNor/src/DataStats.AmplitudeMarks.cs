/*
 * Keeps running amplitude statistics for a bank together with flag arrays for amplitude marks and
 * the status of two units. Amp holds the current AD status and the mark flags raised so far; Unit1
 * and Unit2 hold each unit's device status. UpdateStats adds a value to the sums only when its
 * unit records signal and Amp carries no status. Min and Max take any such value, and mark bits
 * are collected independently.
 */
using System;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Collection for statistics about DFX data
    /// </summary>
    public partial class DataStats
    {
        /// <summary>
        /// Amp.Value is also a gate: a non-zero value keeps samples out of the sums but not out of
        /// Min and Max.
        /// </summary>
        public FlagArray<AD_Status> Amp = new FlagArray<AD_Status>();
        public FlagArray<DeviceStatus> Unit1 = new FlagArray<DeviceStatus>();
        public FlagArray<DeviceStatus> Unit2 = new FlagArray<DeviceStatus>();

        /// <summary>
        /// AnyValue to be used, if any mark is applicable
        /// </summary>
        private static AD_Status anyValue = AD_Status.ValidA | AD_Status.LockedA | AD_Status.ValidB | AD_Status.LockedB | AD_Status.ValidC | AD_Status.LockedC |
                                    AD_Status.LockOut | AD_Status.Artifact | AD_Status.Interference | AD_Status.BadDataType | AD_Status.Removed |
                                    AD_Status.ZeroStimulusLevel | AD_Status.AlignChecks;

        /// <summary>
        /// Registers the three mark flags under the combined status mask and the five device
        /// statuses for each unit; unit flags use positional ordering.
        /// </summary>
        public DataStats()
        {
            //This mark are used by default
            Amp.Add(anyValue, AD_Status.MarkLower);
            Amp.Add(anyValue, AD_Status.MarkUpper);
            Amp.Add(anyValue, AD_Status.MarkExcluded);

            Unit1.Add(DeviceStatus.Lost, DeviceStatus.Unspecified, DeviceStatus.EEG, DeviceStatus.ECG, DeviceStatus.EOG_EMG);
            Unit2.Add(DeviceStatus.Lost, DeviceStatus.Unspecified, DeviceStatus.EEG, DeviceStatus.ECG, DeviceStatus.EOG_EMG);

            Unit1.OrderingMode = FlagArrayOrderingMode.Positional;
            Unit2.OrderingMode = FlagArrayOrderingMode.Positional;
        }

        /// <summary>
        /// Min and Max start at opposite extremes, so the first counted value becomes both;
        /// NormRatio resets to 1 and Norm to 0.
        /// </summary>
        public void Reset()
        {
            Amp.Reset();
            Unit1.Reset();
            Unit2.Reset();

            SumAmp = 0;
            AbsSumAmp = 0;
            SqrSumAmp = 0;
            GoodSampleCount = 0;
            Min = float.MaxValue;
            Max = float.MinValue;
            Norm = 0.0f;
            NormRatio = 1.0f;
        }

        /// <summary>
        /// UnitNumber 1 selects Unit1 and any other number selects Unit2. Only EEG, ECG and
        /// Unspecified units count, and a skipped sample changes nothing.
        /// </summary>
        public void UpdateStats(float Value, int UnitNumber, bool GoodFlag, bool NotSkipped)
        {
            if (!NotSkipped) return;
            DeviceStatus unitval = (UnitNumber == 1) ? Unit1.Value : Unit2.Value;
            if (unitval == DeviceStatus.EEG || unitval == DeviceStatus.ECG || unitval == DeviceStatus.Unspecified)
            {
                if (Amp.Value == (AD_Status)0)
                {
                    SumAmp += Value;
                    AbsSumAmp += Math.Abs(Value);
                    SqrSumAmp += Value * Value;
                    GoodSampleCount += 1;
                }
                if (Min > Value) Min = Value;
                if (Max < Value) Max = Value;
            }
        }
        /// <summary>
        /// Same accumulation as the other overload, but it also requires ErrorCode None.
        /// </summary>
        public void UpdateStats(float Value, int UnitNumber, AD_Status MarkValue, DataBankErrorCode ErrorCode, bool NotSkippedFlag)
        {
	        if (NotSkippedFlag)
	        {
                DeviceStatus unitval = (UnitNumber == 1) ? Unit1.Value : Unit2.Value;

                if (unitval == DeviceStatus.EEG || unitval == DeviceStatus.ECG || unitval == DeviceStatus.Unspecified)
                {
                    if (ErrorCode == DataBankErrorCode.None)
                    {
                        if (Amp.Value == (AD_Status)0)
                        {
                            SumAmp += Value;
                            AbsSumAmp += Math.Abs(Value);
                            SqrSumAmp += Value * Value;
                            GoodSampleCount += 1;
                        }
                        if (Min > Value) Min = Value;
                        if (Max < Value) Max = Value;

                    }
                }

                // Marks are collected from every non-skipped sample, whatever its unit or error,
                // unless the error code carries the MarkFilter bit.
                if ((ErrorCode & DataBankErrorCode.MarkFilter) == 0)
                {
                    if ((MarkValue & AD_Status.MarkLower) != 0)
                    {
                        Amp.Set(AD_Status.MarkLower);

                    }
                    if ((MarkValue & AD_Status.MarkUpper) != 0)
                    {
                        Amp.Set(AD_Status.MarkUpper);
                    }
                    if ((MarkValue & AD_Status.MarkExcluded) != 0)
                    {
                        Amp.Set(AD_Status.MarkExcluded);
                    }
                }
	        }
        }
    }
}
