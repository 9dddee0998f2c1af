using System;

namespace MediaLibraryContracts
{
  public interface IMediaSegment
  {
    /// <summary>
    /// Duration defaults to 0. Offsets and positions are Int64 here, the same type as GetPosition
    /// and IReferenceClock.GetTime.
    /// </summary>
    void SetSegmentBounds(Int64 StartOffset, Int64 Duration = 0);
    Int64 StartPosition { get; set; }
    Int64 EndPosition { get; set; }
    void SetSession(IReferenceClock RefClock);
    void ResetSession();

    // playback session begins with this call:
    void Open(string FileName, Int64 Offset = 0);

    Int64 GetPosition();
    /// <summary>
    /// Position is a double, although GetPosition returns Int64. ToKeyFrame asks for the seek to
    /// land on a key frame.
    /// </summary>
    void SetPosition(double Position, bool ToKeyFrame);

    void SetSpeed(double speed);

    // segment playback control:
    // Stopped -> Playing OR Stopped -> Paused OR Playing -> Pause OR Pause -> Playing
    void Start(bool Paused = false);
    void Pause();
    void Stop();
    void Close();
    IMediaSourceEx<VideoContext> VideoSource { get; }
    IMediaSourceEx<AudioContext> AudioSource { get; }
    TimeSpan GetDuration();

    event EventHandler<MediaPlayerProgressEventArgs> ProgressChanged;
    event Action<object[]> StatusChanged;
  }
}
