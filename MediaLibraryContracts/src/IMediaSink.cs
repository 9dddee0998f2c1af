using System;
namespace MediaLibraryContracts
{
  /// <summary>
  /// Because TContext is covariant, a sink of a derived context can be used as
  /// IMediaSink&lt;MediaContext&gt;.
  /// </summary>
  public interface IMediaSink<out TContext> : IMediaEventHandler, IMediaFactoryItem
                                              where TContext : MediaContext
  {
    TContext Context { get; }

    /// <summary>
    /// SinkStopped -> SinkRunning OR SinkPaused -> SinkRunning
    /// </summary>
    void Start();
    /// <summary> SinkRunning -> SinkPaused </summary>
    void Pause();
    /// <summary> SinkPaused -> SinkRunning </summary>
    void Resume();
    /// <summary> SinkRunning OR SinkPaused -> SinkStopped </summary>
    void Stop(); // channel close event
    /// <summary> SinkPaused -> SinkPaused </summary>
    void Flush();
    /// <summary> * ALL -> SinkDetached </summary>
    void Close(); // stream close event

    /// <summary>
    /// This carries the same code and parameter array as IMediaEventHandler.OnEvent, so both paths
    /// report the same MediaEventCode values.
    /// </summary>
    event Action<MediaEventCode, Object[]> StatusChanged; // playback EOS etc.
  }
}
