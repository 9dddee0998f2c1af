/*
 * Event arguments that carry one decoded MediaFrame to a frame event's handlers.
 */
using System;

namespace MediaLibraryContracts
{
    public class MediaFrameEventArgs : EventArgs
    {
        public MediaFrameEventArgs(MediaFrame frame)
        {
            Frame = frame;
        }

        public MediaFrame Frame { get; private set; }
    }
}
