using System;

namespace MediaLibrary
{
    /// <summary>
    /// Base media sink 
    /// </summary>
    public abstract class MediaSink : IDisposable
    {
        protected IMediaSource MediaSource;

        public MediaSink() { }

        public MediaSink(IMediaSource source)
        {
            MediaSource = source;
        }

        private bool disposed = false;

        /// <summary>
        /// Dispose pattern implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override this method if you need free resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposed)
                return;

            disposed = true;
        }
    }
}
