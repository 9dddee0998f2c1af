/*
 * Holds one setting's calibration entries and computes, on demand, the ranges of their gains and
 * offsets. Clone copies each entry into a new list.
 */
using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Calibration
{
    /// <summary>
    /// The calibration entries of a device for one setting (gain, sampling rate).
    /// </summary>
    [Serializable]
    public class CalibrationSlice : ICloneable
    {
        public List<CalEntry> entries = new List<CalEntry>();

        // ranges of the entries' values, as of the last UpdateMinMax
        public float GainMin, GainMax, ITGainMin, ITGainMax, OffsetMin, OffsetMax;

        public void UpdateMinMax()
        {
            // Starting at the opposite extremes lets the first entry set every bound. For example,
            // gains 0.9 and 1.2 give GainMin 0.9 and GainMax 1.2.
            GainMin = ITGainMin = OffsetMin = float.MaxValue;
            GainMax = ITGainMax = OffsetMax = float.MinValue;
            foreach (CalEntry e in entries)
            {
                GainMin = Math.Min(GainMin, e.Gain); GainMax = Math.Max(GainMax, e.Gain);
                ITGainMin = Math.Min(ITGainMin, e.ITGain); ITGainMax = Math.Max(ITGainMax, e.ITGain);
                OffsetMin = Math.Min(OffsetMin, e.Offset); OffsetMax = Math.Max(OffsetMax, e.Offset);
            }
            // With no entries the bounds would remain at float.MaxValue and float.MinValue, so all
            // of them become 0.
            if (entries.Count == 0) GainMin = GainMax = ITGainMin = ITGainMax = OffsetMin = OffsetMax = 0;
        }

        public object Clone()
        {
            CalibrationSlice ret = (CalibrationSlice)MemberwiseClone();
            // MemberwiseClone copies the range fields but shares the list, so the copy gets a list
            // of its own.
            ret.entries = new List<CalEntry>();
            foreach (CalEntry e in entries) ret.entries.Add((CalEntry)e.Clone());
            return ret;
        }
    }
}
