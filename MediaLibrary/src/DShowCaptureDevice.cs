/*
 * Wraps one DirectShow video input device, chosen by its device path, behind the CaptureDevice
 * contract. Four flags (isConnected, isReadyToPlay, isStreaming, isCapture) gate each call, so the
 * calls must come in order: Connect finds the device and creates a DShowSampleSource, Setup
 * applies a MediaProfile, Play starts frames, and Stop or Disconnect ends them. GetMediaProfiles
 * reads the available resolutions from the same sample source once connected.
 */
using DirectShowLib;
using MediaLibraryContracts;
using System;
using System.Linq;
using System.Windows.Forms;

namespace MediaLibrary
{
    public class DShowCaptureDevice : CaptureDevice, IDisposable
    {
        /// <summary>
        /// Copies the index, name and path from discovery; only DevicePath is used later, when
        /// Connect looks the device up.
        /// </summary>
        public DShowCaptureDevice(DShowDiscoveryInfo Info)
        {
            this.DShowIndex = Info.Index;
            this.DisplayName = Info.Name;
            this.DevicePath = Info.DivicePath;
        }

        #region Field

        /// <summary>
        /// Null until Connect succeeds; Setup, Play and GetMediaProfiles reach it only behind the
        /// isConnected guard.
        /// </summary>
        private DShowSampleSource SampleSource;

        private bool IsRunning;

        private string CaptureInfo = "";
        #endregion

        #region Properties
        public int DShowIndex { get; private set; }
        public string DevicePath { get; private set; }

        private bool isConnected;
        public override bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }
        private bool isStreaming;
        public override bool IsStreaming
        {
            get
            {
                return isStreaming;
            }
        }
        private bool isReadyToPlay;
        public override bool IsReadyToPlay
        {
            get
            {
                return isReadyToPlay;
            }
        }
        private bool isCapture;
        public override bool IsCapture
        {
            get
            {
                return isCapture;
            }
        }
        private DeviceCapabilities capabilities;
        public override DeviceCapabilities Capabilities
        {
            get
            {
                return capabilities;
            }
        }

        private int error;
        public override int ErrorCode
        {
            get
            {
                return error;
            }
        }
        #endregion
        #region IMediaDevice Method
        /// <summary>
        /// Re-enumerates the devices and matches by path, so a device that was unplugged since
        /// discovery throws here; once connected, further calls return true without enumerating
        /// again.
        /// </summary>
        public override bool Connect(params object[] parameters)
        {
            if (!isConnected)
            {
                DsDevice dev = GetDeviceByDivicePath(DevicePath);
                if (dev != null)
                {
                    SampleSource = new DShowSampleSource(dev);
                }
                else
                    throw new Exception("No capture devices found!");
                isConnected = true;
            }
            return isConnected;
        }

        /// <summary>
        /// Keeps the first device whose path matches exactly and disposes every other enumerated
        /// device, so only the returned one stays undisposed; returns null when nothing matches or
        /// the enumeration yields null.
        /// </summary>
        private DsDevice GetDeviceByDivicePath(string DevicePath)
        {
            DsDevice result = null;

            DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
            if (devices != null)
            {
                result = devices.FirstOrDefault(device => device.DevicePath == DevicePath);
                foreach (DsDevice device in devices)
                {
                    if (device != result)
                        device.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Stops streaming before clearing the connection; always returns true, even when already
        /// disconnected.
        /// </summary>
        public override bool Disconnect()
        {
            if (isConnected)
            {
                if (isStreaming)
                {
                    this.Stop();
                    isConnected = false;
                }
                else
                {
                    isConnected = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires Parameters[0] to be a MediaProfile, or the cast throws. Returns isReadyToPlay,
        /// which an earlier Setup may have set: calling it while streaming skips the setup but
        /// still returns true.
        /// </summary>
        public override bool Setup(params object[] Parameters)
        {
            if (isConnected && !isStreaming)
            {
                var profile = (MediaProfile)Parameters[0];

                SampleSource.Setup(profile);
                isReadyToPlay = true;
            }

            return isReadyToPlay;
        }

        /// <summary>
        /// Returns the streaming state, so a second Play while already streaming returns true
        /// without restarting.
        /// </summary>
        public override bool Play(params object[] Parameters)
        {
            if (isConnected && isReadyToPlay && !isStreaming)
            {
                ((IFrameSource)SampleSource).Start();
                isStreaming = true;
            }
            return isStreaming;
        }

        /// <summary>
        /// Reports the streaming state and changes nothing.
        /// </summary>
        public override bool Pause()
        {
            return isStreaming; ;
        }

        public override bool Stop()
        {
            if (isConnected && isStreaming)
            {
                ((IFrameSource)SampleSource).Stop();
                isStreaming = false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when not connected, otherwise one entry per resolution the sample source
        /// reports.
        /// </summary>
        public override object[] GetMediaProfiles()
        {
            object[] vs = null;
            if (isConnected)
            {
                var mediaProfiles = SampleSource.GetAllAvailableResolution().ToArray();
                vs = mediaProfiles;
            }
            return vs;
        }
        #endregion

        public override IMediaSourceEx<MediaContext>[] MediaSources
        {
            get { return null; }
        }

        public override object ExecuteCommand(string command, object[] parameters = null)
        {
            return null;
        }

        /// <summary>
        /// Toggles capture: a running capture is turned off, and a new one starts only while
        /// streaming. Example: not streaming and not capturing leaves isCapture false and returns
        /// false.
        /// </summary>
        public override bool Record(string FileName = null, int DelayMilliseconds = 0)
        {
            FileName = @"D:\test_webcam.avi";
            if (isCapture)
            {
                isCapture = false;
            }
            else
            {
                if (isStreaming)
                {
                    isCapture = true;
                }
            }
            return isCapture;
        }



        #region IDisposable
        public void Dispose()
        {
        }
        #endregion
    }
}
