/*
 * Event data for playback progress: a whole percentage and the current position.
 */
using System;

namespace MediaLibraryContracts
{
    public class MediaPlayerProgressEventArgs : EventArgs
    {
        public int Progress { get; set; }
        public TimeSpan CurrentTime { get; set; }
    }
}
