using System;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Estimates the time a copy still needs from the time spent and the bytes done so far.
    /// </summary>
    public class RemainingTimeHelper {
        /// <summary>
        /// TimeSpan.MinValue while there is nothing to go on (no time spent or no bytes done).
        /// </summary>
        public TimeSpan GetRemainingTime(double elapsedSeconds, long bytesDone, long bytesTotal) {
            if (elapsedSeconds <= 0 || bytesDone <= 0) {
                return TimeSpan.MinValue;
            }
            double rate = bytesDone / elapsedSeconds;
            double seconds = Math.Max(0, bytesTotal - bytesDone) / rate;
            return seconds > TimeSpan.MaxValue.TotalSeconds ? TimeSpan.MaxValue : TimeSpan.FromSeconds(Math.Round(seconds));
        }
    }
}
