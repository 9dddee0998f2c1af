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
    /// When this returns false, videoFrame has still been assigned, because out parameters must
    /// always be set.
    /// </summary>
    bool GetVideoFrame(double timestamp, out VideoFrame videoFrame);
    object ExecuteCommand(string cmd, object obj);
    void Close();
  }
}
