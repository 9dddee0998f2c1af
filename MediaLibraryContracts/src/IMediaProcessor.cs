/*
 * Two contracts for running a media job that raises start, integer progress and completion events.
 * The first is driven by a MediaProcessorCommand and reports the base result. The generic one
 * takes raw parameters and reports a typed result.
 */
using System;

namespace MediaLibraryContracts
{
  public interface IMediaProcessor
  {
    event Action<MediaProcessResult> Completed;
    event Action Started;
    event Action<int> ProgressChanged;

    void Init(string Path = null);
    void Start(MediaProcessorCommand Command, params string[] Params);
    void Cancel();
  }

  public interface IMediaProcessor<TResult> where TResult : MediaProcessResult
  {
    event Action<TResult> Completed;
    event Action Started;
    event Action<int> ProgressChanged;

    void Start(string[] Params);
    void Cancel();
  }
}
