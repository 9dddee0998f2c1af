namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// While active, asks a trend slot to fit its scale again each time the data has run a whole
    /// interval past the last fit.
    /// </summary>
    public class LiveAutoScale
    {
        public bool Active;
        public long IntervalTicks;
        private long NextTick;

        public bool CheckInterval(long TickStop)
        {
            if (TickStop < NextTick)
                return false;
            NextTick = TickStop + IntervalTicks;
            return true;
        }
    }
}
