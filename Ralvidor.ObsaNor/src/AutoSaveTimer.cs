/*
 * Wraps a System.Timers.Timer that invokes the PerformAutoSave delegate on each tick while the
 * mode is not Off. Setting Mode rewires the Elapsed handler and picks the interval: Browse uses
 * LongInterval, and any other non-Off mode uses ShortInterval. Both default to 10000 ms.
 */
namespace Ralvidor.ObsaNor
{
    using System.Timers;

    public class AutoSaveTimer
    {
        private Timer timer = new Timer();
        internal int ShortInterval = 10000;
        internal int LongInterval = 10000;
        private AutoSaveTimerMode mode = AutoSaveTimerMode.Off;
        public delegate void AutoSaveIntervalElapsed();

        public AutoSaveTimerMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                if (value == AutoSaveTimerMode.Off)
                {
                    this.timer.Elapsed -= this.AutoTimerEvent;
                    this.timer.Enabled = false;
                }
                else
                {
                    // Switching between two non-Off modes first recurses through Off, which
                    // detaches the handler, so the += below never attaches it twice.
                    if (this.mode != AutoSaveTimerMode.Off)
                    {
                        this.Mode = AutoSaveTimerMode.Off;
                    }

                    this.timer.Interval = (value == AutoSaveTimerMode.Browse) ? LongInterval : ShortInterval;
                    this.timer.Elapsed += this.AutoTimerEvent;
                    this.timer.Enabled = true;
                }
                this.mode = value;
            }
        }

        public AutoSaveIntervalElapsed PerformAutoSave;

        /// <summary>
        /// Runs on a thread-pool thread rather than the caller's thread, since no synchronizing
        /// object is set; does nothing when no delegate is assigned.
        /// </summary>
        private void AutoTimerEvent(object Obj, System.EventArgs Args)
        {
            if (this.PerformAutoSave != null)
                this.PerformAutoSave();
        }
    }

}
