/*
 * Declares the source kind enum and a video stream interface whose sample method takes a bitmap
 * and a delay by reference and which exposes the video context.
 */
using System.Timers;
using MediaLibrary.Common;
using MediaLibraryContracts;
using System.Windows;

using DxRender;
using NLog;
using System.Drawing;

namespace MediaLibrary {
    public enum SourceType {
        None,
        Video,
        Audio,
    }

    public interface IVideoStream {
        int GetVideoSample(ref Bitmap bmp, ref int delay);
        VideoContext VideoInfo { get; }
    }
}
