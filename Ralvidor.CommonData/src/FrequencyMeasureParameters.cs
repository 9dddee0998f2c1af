using System;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Finds the half-waves of a signal measured in segments: a crossing is counted when the
    /// signal passes from below -threshold to above +threshold or back, and the distance from
    /// the previous crossing (in ticks, across segments) is kept.
    /// </summary>
    public class FrequencyMeasureParameters
    {
        int sign;
        long lastCrossing = -1;
        long recentDistance;

        /// <summary>Ticks between the last two crossings; 0 after the first.</summary>
        public long GetRecentDistance()
        {
            return recentDistance;
        }

        /// <summary>Scans the segment's data (sample i at tick interval.Start + i) and calls Found at each crossing.</summary>
        public void LocateInflection(TickInterval interval, float[] data, double threshold, Action Found)
        {
            long length = Math.Min(interval.Length, data.Length);
            for (long i = 0; i < length; i++)
            {
                int s = data[i] > threshold ? 1 : (data[i] < -threshold ? -1 : 0);
                if (s == 0 || s == sign) continue;
                bool crossed = sign != 0;
                sign = s;
                if (!crossed) continue;
                long tick = interval.Start + i;
                recentDistance = lastCrossing < 0 ? 0 : tick - lastCrossing;
                lastCrossing = tick;
                if (Found != null) Found();
            }
        }
    }
}
