/*
 * Video sink that is bound to an IMediaSourceEx and a window handle with a chosen RenderMode. It
 * adds brightness, contrast and a string-keyed Execute command entry.
 */
using System;

namespace MediaLibraryContracts
{
  public interface IVideoSink : IMediaSink<VideoContext>, IMediaEventHandler, IMediaFactoryItem
  {
    /// <summary>
    /// set VideoSource + Render Window Handle
    /// </summary>
    void Setup(IMediaSourceEx<VideoContext> Source, IntPtr Handle, RenderMode Mode = RenderMode.SlimDX);
    Object Execute(string Command, params Object[] Params);
    
    float Brightness { get; set; }
    float Contrast { get; set; }
  }
}
