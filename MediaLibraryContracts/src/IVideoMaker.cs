/*
 * Builds an output video file from a primary IVideoFrameSource plus added sources. Process
 * produces it and reports ProgressChanged.
 */
using System;

namespace MediaLibraryContracts
{
  public interface IVideoMaker : IMediaFactoryItem
  {
    void Init(IVideoFrameSource primarySource, string outputFileName, VideoContext outFmt);
    void AddSource(IVideoFrameSource frameSource);
    string OutputFileName { get; }
    VideoContext OutputFormat { get; }
    void Process();
    void Close();
    event Action<int> ProgressChanged;
    void Cancel();
  }
}
