using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Decodes a channel that carries several slow values in turn: a marker sample starts the
    /// bunch, then entries 1 .. Count-1 follow, each held for Interval samples. Entry 0 is the
    /// marker's own slot.
    /// </summary>
    public class BunchValue<T, TOperations> : BunchValueBase, IBunchDecodeCaller<T>
        where TOperations : IBunchOperations<T>, new()
    {
        static readonly TOperations operations = new TOperations();

        readonly T[] values;
        readonly int Interval;
        readonly int Delay;
        int samplesAfterMarker = -1;

        /// <param name="Count">Entries in one bunch, the marker slot included.</param>
        /// <param name="Interval">Samples each entry is held for.</param>
        /// <param name="Delay">Samples after the marker before the first entry.</param>
        public BunchValue(int Count, int Interval, int Delay)
        {
            values = new T[Math.Max(Count, 1)];
            this.Interval = Math.Max(Interval, 1);
            this.Delay = Math.Max(Delay, 0);
        }

        public int Count { get { return values.Length; } }

        /// <summary>
        /// Sets entries 1, 2, ... from Values.
        /// </summary>
        public void SetEntireValues(T[] Values)
        {
            for (int i = 0; i < Values.Length && i + 1 < values.Length; i++) values[i + 1] = Values[i];
        }

        public T GetValue(int Index)
        {
            return (Index >= 0 && Index < values.Length) ? values[Index] : default(T);
        }

        public override void Clear()
        {
            for (int i = 0; i < values.Length; i++) values[i] = default(T);
            samplesAfterMarker = -1;
        }

        /// <summary>
        /// Takes the next sample of the channel and returns the current value of entry Index.
        /// </summary>
        public T DecodeValue(T d, int Index)
        {
            if (operations.IsMarker(d))
            {
                samplesAfterMarker = 0;
            }
            else if (samplesAfterMarker >= 0)
            {
                samplesAfterMarker++;
                int n = samplesAfterMarker - 1 - Delay;
                if (n >= 0)
                {
                    int entry = 1 + n / Interval;
                    if (entry < values.Length) values[entry] = d;
                }
            }
            return GetValue(Index);
        }
    }
}
