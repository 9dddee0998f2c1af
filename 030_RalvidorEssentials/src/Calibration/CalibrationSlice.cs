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

        public object Clone()
        {
            CalibrationSlice ret = (CalibrationSlice)MemberwiseClone();
            ret.entries = new List<CalEntry>();
            foreach (CalEntry e in entries) ret.entries.Add((CalEntry)e.Clone());
            return ret;
        }
    }
}
