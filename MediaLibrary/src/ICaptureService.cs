/*
 * Defines the capture service's operations: finding devices, opening one, attaching its media
 * sources to a window handle, and playing or analysing files that report back through callbacks.
 */
using System;
using MediaLibraryContracts;
using System.ServiceModel.Discovery;
using MediaLibrary.Common;
using NLog;
using System.Dynamic;
using System.Windows.Forms;
using DxRender;

using System.Runtime.InteropServices.ComTypes;
using DirectShowLib;

namespace MediaLibrary
{
    public interface ICaptureService
    {
        IVideoPlayer CreateVideoPlayer(string fileName, IntPtr handle,
            EventHandler<MediaPlayerProgressEventArgs> onMove, object sync);

        DiscoveryInfo[] FindDevicesInfo();

        ICaptureDevice GetCaptureDevice(DiscoveryInfo info, string user, string pass, CameraParameters param);

        /// <summary>
        /// Defaults come from the type the call is made through, so a caller using this interface
        /// gets ViewMode.Original, not the None that CaptureService declares.
        /// </summary>
        IDisposable[] JoinSink(ICaptureDevice device, IntPtr handle, bool detectBlink = false,
            ViewMode viewMode = ViewMode.Original, Action<DateTime> onBlink = null);

        void AnalizeFile(FileAnalizeTuple[] fileNames, long masterSamplingFrequency, Action<long, int> tolalMs, Action<long> onBlink, Action onEnd);
    }
}
