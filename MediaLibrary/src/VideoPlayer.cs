/*
 * Adapts a FileSource to IVideoPlayer, forwarding playback calls to it and relaying its progress
 * events with the supplied sync object as sender. Close unhooks that relay, closes the file
 * source, and then disposes each extra object passed to the constructor, in order.
 */
using System;

namespace MediaLibrary
{
    public class VideoPlayer : IVideoPlayer
    {
        private FileSource fileSource;
        private IDisposable[] disposable;

        public VideoPlayer(FileSource _fileSource, EventHandler<MediaLibraryContracts.MediaPlayerProgressEventArgs> _onMove, object sync, params IDisposable[] _disposable)
        {
            fileSource = _fileSource;
            disposable = _disposable;

            if (_onMove != null)
            {
                // The lambda replaces the FileSource sender with sync; it is kept in onMove so
                // that Close can unsubscribe the same delegate.
                onMove = (x, y) => { _onMove(sync, y); };
                fileSource.ProgressChanged += onMove;
            }
        }

        #region IVideoPlayer Members

        public void SetPosition(double Position)
        {
            fileSource.SetPosition(Position);
        }

        public void Play()
        {
            fileSource.Start();
        }

        public void Pause()
        {
            fileSource.Pause();
        }

        public void StopVideo()
        {
            fileSource.Stop();
        }

        public void VideoFast()
        {
            fileSource.SetSpeed(-1);
        }

        public void VideoSlow()
        {
            fileSource.SetSpeed(1);
        }

        public void Close()
        {
            if (onMove != null)
            {
                fileSource.ProgressChanged -= onMove;
            }

            fileSource.Close();

            foreach (var d in disposable)
                d.Dispose();
        }

        #endregion

        private EventHandler<MediaLibraryContracts.MediaPlayerProgressEventArgs> onMove;
    }
}
