/*
 * Abstract decoder contract: Open, Close, and ProcessData for one native buffer with its size,
 * key-frame flag and timestamp.
 */
using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public abstract class FFmpegDecoder
    {
        public abstract void Open();
        public abstract void Close();
        public abstract void ProcessData(IntPtr data, int size, bool key, long pts);
    }
}
