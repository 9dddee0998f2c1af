/*
 * Base frame type carrying a recording time and a timestamp, with the Dispose pattern that
 * subclasses override to release what they hold, plus event args that wrap such a frame.
 */
using System;


namespace MediaLibrary
{
    /// <summary>
    /// Абстрактный кадр.
    /// </summary>
    public abstract class __AVFrame : IDisposable
    {
        /// <summary>
        /// Время записи кадра.
        /// </summary>
        public DateTime Time { get; set; }

        public long Timestamp { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  
        }

        /// <summary>
        /// Empty here; subclasses such as __VideoFrame override it to release their resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        { 

        }
    }

    public class __AVFrameEventArgs : EventArgs
    {
        public __AVFrameEventArgs(__AVFrame frame)
        {
            Frame = frame;
        }
        public __AVFrame Frame { get; private set; }
    }
}
