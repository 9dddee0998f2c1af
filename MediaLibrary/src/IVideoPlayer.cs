/*
 * Declares playback controls for a video player (seek, play, pause, stop, faster and slower) and
 * an audio stream interface that takes a pointer and a size and exposes its audio context.
 */
using System;

namespace MediaLibrary
{
    public interface IVideoPlayer
    {
        void SetPosition(double Position);
        void Close();
        void Play();
        void Pause();
        void StopVideo();
        void VideoFast();
        void VideoSlow();
    }
    public interface IAudioStream
    {
        Int32 GetAudioSample(IntPtr Ptr, int Size);
        MediaLibraryContracts.AudioContext AudioInfo { get; }
    }
}
