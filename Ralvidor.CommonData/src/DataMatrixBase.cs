namespace Ralvidor.CommonData
{
    /// <summary>
    /// A matrix of samples kept column by column: Rows values for each tick, Cols ticks in the
    /// window. Tick bounds tell which ticks the window holds now.
    /// </summary>
    public abstract class DataMatrixBase
    {
        public int Rows { get; protected set; }
        public long Cols { get; protected set; }
        /// <summary>First tick held in the window.</summary>
        public long TickStart;
        /// <summary>Tick past the last one held in the window.</summary>
        public long TickStop;
        /// <summary>Ticks that may be read without reloading, from here...</summary>
        public long SafeBoundTickStart;
        /// <summary>...to here (exclusive).</summary>
        public long SafeBoundTickStop;
        /// <summary>Ticks the view draws, from here, and how many; -1 while it observes none.</summary>
        public long ObserveTickOrigin = -1;
        public long ObserveTickCount = -1;

        /// <summary>Sets the size and drops what the matrix held.</summary>
        public virtual void SetDimensions(int rows, long cols)
        {
            Rows = rows;
            Cols = cols;
            TickStart = TickStop = SafeBoundTickStart = SafeBoundTickStop = 0;
        }

        public virtual void Destroy()
        {
            Rows = 0;
            Cols = 0;
        }
    }
}
