using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace MediaLibraryContracts
{
  public interface IVideoFrameSource : IMediaFactoryItem
  {
    void Init(bool isPrimary, Rectangle rect, PixelFormat fmt);
    void AddSegments(List<FileSegment> segments);
    Rectangle Rect { get; }
    double TotalTime { get; }
    /// <summary>
    /// When this returns false, videoFrame keeps the value it came in with.
    /// </summary>
    bool GetVideoFrame(double timestamp, ref VideoFrame videoFrame);
    object ExecuteCommand(string cmd, object obj);
    void Close();
  }
}
