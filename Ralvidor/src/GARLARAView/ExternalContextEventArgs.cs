using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
    /// <summary>
    /// A plot view asks its host for a context menu at X, Y.
    /// </summary>
    public class ExternalContextEventArgs : EventArgs
    {
        public ExternalContextMode Mode;
        public int OccIndex;
        public int ChannelEnumID;
        public long CollapsedOffset;
        public int X;
        public int Y;

        public ExternalContextEventArgs(ExternalContextMode Mode, int OccIndex, int ChannelEnumID, long CollapsedOffset, int X, int Y)
        {
            this.Mode = Mode;
            this.OccIndex = OccIndex;
            this.ChannelEnumID = ChannelEnumID;
            this.CollapsedOffset = CollapsedOffset;
            this.X = X;
            this.Y = Y;
        }
    }
}
