/*
 * Keeps two independent sets of boolean link flags, each with its own checksum, and exposes
 * whichever set LinkSetIndex selects. Changing the index switches Count, GetState, SetState and
 * LinksCheckSum together.
 */
using System;

namespace Ralvidor.EEG9
{
    public class LinkEnabledManager
    {
        private const int SetCount = 2;
        private int linkSetIndex;
        private bool[][] state;

        public int LinkSetIndex
        {
            get { return this.linkSetIndex; }
            // Any value outside 0..1 falls back to set 0 instead of failing.
            set 
            {
                if (value >= 0 && value < SetCount)
                    linkSetIndex = value;
                else
                    linkSetIndex = 0;
            }
        }

        private long[] linksCheckSum = new long[SetCount];
        public LinkEnabledManager()
        {
            this.state = new bool[SetCount][];
        }

        public long LinksCheckSum
        {
            get { return linksCheckSum[this.LinkSetIndex]; }
            set { linksCheckSum[this.LinkSetIndex] = value; }
        }

        public int Count
        {
            get { return state[this.linkSetIndex]==null ? 0 : state[this.linkSetIndex].Length; }
            // Setting a nonzero count replaces the current set with a new all-false array,
            // discarding the earlier flags; zero is ignored.
            set { if(value!=0) state[this.linkSetIndex] = new bool[value]; }
        }

        public bool GetState(int Index)
        {
            // Out-of-range indices read as false.
            return (Index >= 0 && Index < state[this.LinkSetIndex].Length) && state[this.LinkSetIndex][Index];
        }

        public void SetState(int Index, bool Value)
        {
            if (Index >= 0 && Index < state[this.LinkSetIndex].Length)
                state[this.LinkSetIndex][Index] = Value;
        }
    }
}
