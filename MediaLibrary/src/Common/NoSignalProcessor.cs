using System.Diagnostics;

namespace MediaLibrary.Common
{
    /// <summary>
    /// Marks the source as lost once the gap exceeds the timeout, and holds that state after the
    /// signal returns until the delay has accumulated.
    /// </summary>
    class NoSignalProcessor
    {
        bool NoSignal = false;
        long NoSignalClock = 0;
        int NoSignalTimeout = 1000; // время таймаута получения сигнала от источника, по истечению которого источник считается отключенным
        int NoSignalDelay = 500;    // период задержки появления сигнала

        public bool Enabled { get; set; }

        private Stopwatch DelayTimer = new Stopwatch();
        private Stopwatch UpdateTimer = new Stopwatch();

        public NoSignalProcessor(int Timeout = 1000, int Delay = 500)
        {
            NoSignalTimeout = Timeout;
            NoSignalDelay = Delay;
            Enabled = true;
        }

        /// <summary>
        /// Call on every received signal; UpdateTimer starts only here, so before the first call
        /// IsNoSignal sees 0 ms and never reports loss.
        /// </summary>
        public void SetSignal()
        {
            UpdateTimer.Restart(); // проверим сигнал
        }

        /// <summary>
        /// Handling 'no signal' state
        /// Emulate 'no signal' state when there is no PTS update during 1 second
        /// SetSignal method must be called first to update internal clock
        /// </summary>
        /// <returns></returns>
        public bool IsNoSignal()
        {
            return Update(UpdateTimer.ElapsedMilliseconds);
        }

        /// <summary>
        /// Handling 'no signal' state
        /// Emulate 'no signal' state when there is no PTS update during 1 second
        /// </summary>
        /// <param name="MillisecondsSinceLastSignal"> now - Pts </param>
        /// <returns></returns>
        public bool Update(long MillisecondsSinceLastSignal)
        {
            if (Enabled)
            {
                // While the gap stays above the timeout, each call restarts DelayTimer, so the
                // lost state cannot clear.
                if (MillisecondsSinceLastSignal > NoSignalTimeout)
                {
                    if (NoSignal == true)
                    {
                        // reset accumulative counter while signal is still lost
                        NoSignalClock = 0;
                    }
                    NoSignal = true; // Signal lost, no signal !!!
                    DelayTimer.Restart();
                }
                
                if (NoSignal == true)
                {
                    // After the signal returns, the DelayTimer reading is added on each call until
                    // the sum passes NoSignalDelay.
                    NoSignalClock += DelayTimer.ElapsedMilliseconds;
                    if (NoSignalClock > NoSignalDelay)
                    {
                        NoSignal = false;   // Signal returned in delayInterval ms - fooling filters :)
                        NoSignalClock = 0;
                    }
                }
            }
            else
            {
                // When disabled, the state always reads as not lost.
                NoSignal = false;                
            }

            return NoSignal;
        }
    }
}
