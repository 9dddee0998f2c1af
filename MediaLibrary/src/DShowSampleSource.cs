/*
 * Exposes a DirectShow video capture device as an IFrameSource. GetAllAvailableResolution builds a
 * temporary graph around the device and turns each usable media type of each output pin into a
 * MediaProfile, storing a DsVideoInfo in Tags. Setup(MediaProfile) reads that DsVideoInfo back and
 * derives VideoCodecParams from it. It then builds a graph in which the device pin named by the
 * profile token, set to the profile's format, feeds a sample grabber whose callback is this
 * object. Start and Stop run and stop that graph, so Setup(MediaProfile) must come first, and each
 * delivered sample is passed on through RawFrameReceived.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DirectShowLib;
using NLog;
using FFmpegWrapper;
using System.Runtime.InteropServices;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MediaLibraryContracts;

namespace MediaLibrary
{
    public class DShowSampleSource : IFrameSource, ISampleGrabberCB
    {
        /// <summary>
        /// Format details of one media type, kept in MediaProfile.Tags so that Setup(MediaProfile)
        /// can later request the same format from the device.
        /// </summary>
        private class DsVideoInfo
        {
            public int Width { get; set; }
            public int Height { get; set; }
            public int Compression { get; set; }
            public int Fps { get; set; }
            public int BitCount { get; set; }
            public string GetDisplayName()
            {
                // For example, Width 640, Height 480, BitCount 16 and Fps 30 give "640x480 16bit
                // <code>, 30 Fps", where <code> is the four-character text from
                // DsCompressionTypes.GetName.
                return string.Format("{0}x{1} {2}bit {3}, {4} Fps", Width, Height, BitCount, DsCompressionTypes.GetName(Compression), Fps);
            }
        }

        private class DsCompressionTypes
        {
            public const int NONE = 0;
            public const int I420 = 808596553;
            public const int MJPG = 1196444237;
            public const int H264 = 875967048;
            public static string GetName(int TypeCode)
            {
                // BitConverter writes the int's four bytes in machine byte order, which is
                // little-endian on Windows, and each byte becomes one ASCII character, so a
                // four-character code packed into an int reads back as text; NONE gives four NUL
                // characters.
                return System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(TypeCode));
            }
        }

        /// <summary>
        /// Only stores the device; no graph exists until GetAllAvailableResolution or
        /// Setup(MediaProfile) builds one.
        /// </summary>
        public DShowSampleSource(DsDevice device)
        {
            DsDevice = device;
        }
        
        #region IFrameSource
        public event RawFrameReceivedHandler RawFrameReceived;
        void IFrameSource.Setup()
        {
        }
        void IFrameSource.Start()
        {
            // MediaControll is null until Setup(MediaProfile) has built a graph, so Start and Stop
            // called before it throw NullReferenceException.
            MediaControll.Run();
        }

        void IFrameSource.Stop()
        {
            MediaControll.Stop();
        }
        private void OnRawFrameReceived(IntPtr Ptr, int Size, bool KeyFlag, long Timestamp, DateTime time)
        {
            // The delegate is copied to a local so that a handler removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            var handler = RawFrameReceived;
            if (handler != null)
            {
                handler(Ptr, Size, KeyFlag, Timestamp, time);
            }
        }
        #endregion IFrameSource

        public MediaSourceParameters Parameters { get; private set; }
        /// <summary>
        /// Does nothing; only the MediaProfile overload builds a graph.
        /// </summary>
        public void Setup(VideoCodecParams VideoParams)
        {
           
        }

        public VideoCodecParams Setup(MediaProfile Profile)
        {
            string ProfileToken = Profile.Token;
            // Tags must hold a DsVideoInfo, as the profiles from GetAllAvailableResolution do; any
            // other object throws InvalidCastException. Token must be the id of one of the
            // device's output pins.
            DsVideoInfo ProfileInfo = (DsVideoInfo)Profile.Tags;

            VideoCodecParams VideoParams = new VideoCodecParams();
            VideoParams.Width = ProfileInfo.Width;
            VideoParams.Height = ProfileInfo.Height;
            VideoParams.FrameRate = ProfileInfo.Fps;
            // Only H264 and NONE choose a codec; for any other compression, Codec keeps whatever
            // value the new VideoCodecParams starts with.
            if (ProfileInfo.Compression == DsCompressionTypes.H264)
                VideoParams.Codec = VideoCodecType.H264;
            else if (ProfileInfo.Compression == DsCompressionTypes.NONE)
                VideoParams.Codec = VideoCodecType.RAW;

            // Parameters is assigned before the graph is built, so it still describes the
            // requested profile if SetupGraph throws.
            Parameters = new VideoSourceParameters(VideoParams);
            // The graph is built with the profile's compression, size and frame rate.
            SetupGraph(DsDevice, VideoParams.FrameRate, VideoParams.Width, VideoParams.Height, ProfileToken, ProfileInfo.Compression);

            return VideoParams;
        }

        /// <summary>
        /// Walks every pin of the filter, and for each output pin walks all of its media types.
        /// Each type whose bitmap header has a non-zero size and bit count becomes a profile: its
        /// Token is the pin id and its Index is the type's position in the pin's enumeration. A
        /// null filter gives an empty list.
        /// </summary>
        public List<MediaProfile> GetAllAvailableResolution(IBaseFilter Filter)
        {
            var Profiles = new List<MediaProfile>();
            
            if (Filter != null)
            {
                IPin[] pins = new IPin[1];
                IEnumPins eNum;
                DsError.ThrowExceptionForHR(Filter.EnumPins(out eNum));

                try
                {
                    while (eNum.Next(1, pins, IntPtr.Zero) == 0)
                    {
                        IPin pin = pins[0];

                        PinInfo Info;
                        DsError.ThrowExceptionForHR(pin.QueryPinInfo(out Info));

                        if (Info.dir == PinDirection.Output)
                        {
                            string PinId = "";
                            DsError.ThrowExceptionForHR(pin.QueryId(out PinId));

                            IEnumMediaTypes MediaTypes;
                            DsError.ThrowExceptionForHR(pin.EnumMediaTypes(out MediaTypes));

                            VideoInfoHeader VideoInfo = new VideoInfoHeader();
                            AMMediaType[] MediaTypeArray = new AMMediaType[1];
                            int profileIndex = 0;
                            while (MediaTypes.Next(1, MediaTypeArray, IntPtr.Zero) == 0)
                            {
                                Marshal.PtrToStructure(MediaTypeArray[0].formatPtr, VideoInfo);
                                BitmapInfoHeader BitmapInfo = VideoInfo.BmiHeader;

                                if (BitmapInfo.Size != 0 && BitmapInfo.BitCount!=0)
                                {
                                    DsVideoInfo DsInfo = new DsVideoInfo()
                                    {
                                        Width = BitmapInfo.Width,
                                        Height = BitmapInfo.Height,
                                        BitCount = BitmapInfo.BitCount,
                                        Compression = BitmapInfo.Compression,
                                        Fps = VideoInfo.AvgTimePerFrame > 0 ? (int)(10000000 / VideoInfo.AvgTimePerFrame) : 0,
                                    };
                                    Profiles.Add(new MediaProfile() { Token = PinId, Name = DsInfo.GetDisplayName(), 
                                        Tags = DsInfo, Index = profileIndex });
                                }

                                // Incremented for skipped types too, so Index stays equal to the
                                // type's position in the enumerator.
                                profileIndex++;
                                // Each media type returned by Next is freed here, once its values
                                // have been copied into DsInfo.
                                DsUtils.FreeAMMediaType(MediaTypeArray[0]);
                            }
                            Marshal.ReleaseComObject(MediaTypes);
                        }

                        DsUtils.FreePinInfo(Info);

                        Marshal.ReleaseComObject(pins[0]);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(eNum);
                }
            }

            return Profiles;
        }

        /// <summary>
        /// Builds a temporary graph only to create the device's filter, then releases both in the
        /// finally block after the profiles have been read. With no device it returns null, while
        /// the filter overload returns an empty list for a null filter.
        /// </summary>
        public List<MediaProfile> GetAllAvailableResolution()
        {
            if (DsDevice == null)
                return null;

            var Profiles = new List<MediaProfile>();

            IBaseFilter Filter = null;
            IFilterGraph2 Graph = null;
            try
            {
                Graph = (IFilterGraph2)new FilterGraph();
                DsError.ThrowExceptionForHR(Graph.AddSourceFilterForMoniker(DsDevice.Mon, null, DsDevice.Name, out Filter));

                return GetAllAvailableResolution(Filter);
            }
            finally
            {
                if (Filter != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Filter);
                    Filter = null;
                }
                if (Graph != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Graph);
                    Graph = null;
                }
            }
        }

        #region private properties
        private bool IsRunning;
        private DsDevice DsDevice;
        /// <summary>
        /// Holds the graph from the last SetupGraph call; CloseInterfaces releases it before a new
        /// one is built.
        /// </summary>
        private IFilterGraph2 FilterGraph;
        private IMediaControl MediaControll;
        private string CaptureInfo="";
        #endregion

        /// <summary>
        /// Steps run in order: the builder is bound to the graph, the device filter is added, and
        /// the grabber is configured and added. The device pin is then found by token and set to
        /// the requested format before Connect, since the pin's format has to be chosen before it
        /// connects. Locally held COM references are released in the finally block, while the graph
        /// keeps its own references to the filters it contains.
        /// </summary>
        private void SetupGraph(DsDevice Device, int FrameRate, int Width, int Height, string Token, int Compression)
        {
            ISampleGrabber SampleGrabber = null;
            IBaseFilter CaptureFilter = null;
            ICaptureGraphBuilder2 CaptureGraphBuilder = null;

            // FilterGraph and MediaControll are the same COM object; they are replaced on every
            // call, after releasing an earlier graph.
            CloseInterfaces();
            FilterGraph = (IFilterGraph2)new FilterGraph();
            MediaControll = (IMediaControl)FilterGraph;
            try
            {

                CaptureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
                SampleGrabber = (ISampleGrabber)new SampleGrabber();

                DsError.ThrowExceptionForHR(CaptureGraphBuilder.SetFiltergraph(FilterGraph));

                DsError.ThrowExceptionForHR(FilterGraph.AddSourceFilterForMoniker(Device.Mon, null, "Video input", out CaptureFilter));

                IBaseFilter grabberF = (IBaseFilter)SampleGrabber;
                ConfigureSampleGrabber(SampleGrabber);

                DsError.ThrowExceptionForHR(FilterGraph.AddFilter(grabberF, "SampleGrabber"));

                // If no pin has the token's id, pinOut0 is null and SetVideoConfigParams fails
                // with NullReferenceException.
                IPin pinOut0 = GetPinById(CaptureFilter, Token);
                IPin pinIn0 = DsFindPin.ByDirection(grabberF, PinDirection.Input, 0);

                SetVideoConfigParams((IAMStreamConfig)pinOut0, Compression, Width, Height, FrameRate);

                // Connect may place intermediate filters between the pins so that the grabber
                // receives the ARGB32 type set in ConfigureSampleGrabber.
                DsError.ThrowExceptionForHR(FilterGraph.Connect(pinOut0, pinIn0));
                Marshal.ReleaseComObject(pinOut0);
                Marshal.ReleaseComObject(pinIn0);

                // Reached only after the connection succeeded.
                CaptureInfo = string.Format("{0} ", Device.Name);


            }
            finally
            {
                if (CaptureFilter != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(CaptureFilter);
                    CaptureFilter = null;
                }
                if (SampleGrabber != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(SampleGrabber);
                    SampleGrabber = null;
                }
                if (CaptureGraphBuilder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(CaptureGraphBuilder);
                    CaptureGraphBuilder = null;
                }
            }
        }

        /// <summary>
        /// The grabber accepts only video in ARGB32 with a VideoInfo format.
        /// SetBufferSamples(false) stops it from keeping a copy of each sample, and SetCallback
        /// with 0 selects SampleCB instead of BufferCB.
        /// </summary>
        private void ConfigureSampleGrabber(ISampleGrabber SampleGrabber)
        {
            AMMediaType media;

            // Set the media type to Video/ARBG32
            media = new AMMediaType();
            media.majorType = MediaType.Video;
            media.subType = MediaSubType.ARGB32;
            media.formatType = FormatType.VideoInfo;
            DsError.ThrowExceptionForHR(SampleGrabber.SetMediaType(media));

            DsUtils.FreeAMMediaType(media);
            media = null;

            // Configure the samplegrabber
            DsError.ThrowExceptionForHR(SampleGrabber.SetBufferSamples(false));
            DsError.ThrowExceptionForHR(SampleGrabber.SetCallback(this, 0));
        }

        /// <summary>
        /// Matches pins by their name rather than their id, and returns the first match or null.
        /// </summary>
        private IPin GetPin(IBaseFilter filter, string pinname)
        {
            IEnumPins pEnum;
            DsError.ThrowExceptionForHR(filter.EnumPins(out pEnum));
            IntPtr fetched = Marshal.AllocCoTaskMem(4);
            IPin[] pins = new IPin[1];
            while (pEnum.Next(1, pins, fetched) == 0)
            {
                string id = "";
                pins[0].QueryId(out id);
                PinInfo pinfo;
                pins[0].QueryPinInfo(out pinfo);
                bool found = (pinfo.name == pinname);
                DsUtils.FreePinInfo(pinfo);
                if (found)
                    return pins[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the first pin whose id equals PinId, still referenced for the caller to release;
        /// pins that do not match are released during the walk. Returns null for a null filter or
        /// when no pin matches.
        /// </summary>
        private IPin GetPinById(IBaseFilter Filter, string PinId)
        {
            IPin Pin=null;
            if (Filter != null)
            {
                IPin[] pins = new IPin[1];
                IEnumPins eNum;
                DsError.ThrowExceptionForHR(Filter.EnumPins(out eNum));

                try
                {
                    while (eNum.Next(1, pins, IntPtr.Zero) == 0)
                    {
                        string id = "";
                        pins[0].QueryId(out id);

                        if (id == PinId)
                        {
                            Pin = pins[0];
                            break;
                        }
                        else
                            Marshal.ReleaseComObject(pins[0]);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(eNum);
                }
            }
            return Pin;
        }

        /// <summary>
        /// Applies the first capability whose width, height and compression all match, overriding
        /// its frame time when FrameRate is above zero. If none match, the pin's format is left
        /// unchanged and no error is raised. For example, FrameRate 30 gives 10000000 / 30 = 333333
        /// in 100 ns units.
        /// </summary>
        private void SetVideoConfigParams(IAMStreamConfig VideoStreamConfig, int CompressionType, int Width, int Height, int FrameRate=30)
        {
            int count = 0, size = 0;

            // Get the number of stream configurations.  Allocate space for the return info.
            VideoStreamConfig.GetNumberOfCapabilities(out count, out size);
            // size is the byte size of one capability structure; this one buffer is reused for
            // every GetStreamCaps call.
            IntPtr TaskMemPointer = Marshal.AllocCoTaskMem(size);

            VideoInfoHeader v = new VideoInfoHeader();
            AMMediaType mediaType = null;

            for (int i = 0; i < count; i++)
            {
                VideoStreamConfig.GetStreamCaps(i, out mediaType, TaskMemPointer);
                v = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                BitmapInfoHeader bitmapInfo = v.BmiHeader;
                if (bitmapInfo.Width == Width && bitmapInfo.Height == Height && bitmapInfo.Compression == CompressionType)
                {
                    if(FrameRate>0)
                        v.AvgTimePerFrame = 10000000 / FrameRate;

                    // Writes the modified header back into the media type's format block, so that
                    // SetFormat sees the new frame time.
                    Marshal.StructureToPtr(v, mediaType.formatPtr, true);

                    VideoStreamConfig.SetFormat(mediaType);
                    break;
                }
                DsUtils.FreeAMMediaType(mediaType);
                mediaType = null;
            }

            // Frees the matched media type, if any; unmatched ones were freed in the loop.
            DsUtils.FreeAMMediaType(mediaType);
            mediaType = null;
            Marshal.FreeCoTaskMem(TaskMemPointer);
        }

        /// <summary>
        /// Like SetVideoConfigParams, but it reaches IAMStreamConfig through the builder's capture
        /// pin and matches only MJPG compression. It throws if that interface is not found.
        /// </summary>
        private void ___SetConfigParms(ICaptureGraphBuilder2 CaptureGraphBuilder, IBaseFilter CaptureFilter, int FrameRate, int Width, int Height)
        {
            object SteamConfig;

            // Find the stream config interface.
            DsError.ThrowExceptionForHR(CaptureGraphBuilder.FindInterface(PinCategory.Capture, MediaType.Video, CaptureFilter, typeof(IAMStreamConfig).GUID, out SteamConfig));
            IAMStreamConfig videoStreamConfig = SteamConfig as IAMStreamConfig;

            if (videoStreamConfig == null)
            {
                throw new Exception("Failed to get IAMStreamConfig");
            }

            int count = 0, size = 0;

            // Get the number of stream configurations.  Allocate space for the return info.
            videoStreamConfig.GetNumberOfCapabilities(out count, out size);
            IntPtr TaskMemPointer = Marshal.AllocCoTaskMem(size);

            VideoInfoHeader v = new VideoInfoHeader();
            AMMediaType mediaType = null;

            for (int i = 0; i < count; i++)
            {
                videoStreamConfig.GetStreamCaps(i, out mediaType, TaskMemPointer);
                v = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                if (v.BmiHeader.Width == Width && v.BmiHeader.Height == Height && v.BmiHeader.Compression == DsCompressionTypes.MJPG)
                {
                    if (FrameRate > 0)
                        v.AvgTimePerFrame = 10000000 / FrameRate;

                    Marshal.StructureToPtr(v, mediaType.formatPtr, true);

                    videoStreamConfig.SetFormat(mediaType);
                    break;
                }
            }

            DsUtils.FreeAMMediaType(mediaType);
            mediaType = null;
        }

        /// <summary>
        /// Only FilterGraph is released and cleared; SetupGraph reassigns MediaControll right after
        /// calling this.
        /// </summary>
        private void CloseInterfaces()
        {
            if (FilterGraph != null)
            {
                Marshal.ReleaseComObject(FilterGraph);
                FilterGraph = null;
            }
        }

        #region ISampleGrabberCB
        /// <summary>
        /// Called by the grabber for each sample in callback mode 0. A null sample returns -1. The
        /// sample's buffer is forwarded only when GetPointer succeeds and its length is above zero,
        /// with KeyFlag always true. The timestamp is SampleTime in milliseconds, so 1.5 s becomes
        /// 1500.
        /// </summary>
        int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
        {
            if (pSample == null)
                return -1;

            int RealSize = pSample.GetActualDataLength();
            IntPtr Ptr;
            if (pSample.GetPointer(out Ptr) == 0 && RealSize > 0)
            {
                TimeSpan Time = TimeSpan.FromSeconds(SampleTime);
                OnRawFrameReceived(Ptr, RealSize, true, (long)Time.TotalMilliseconds, DateTime.Now);

                long Start, Stop;
                pSample.GetMediaTime(out Start, out Stop);

                AMMediaType pType;
                pSample.GetMediaType(out pType);
                // The media type is present only on samples whose type has changed, and it is
                // freed once read.
                if (pType != null)
                    DsUtils.FreeAMMediaType(pType);

                TimeSpan Start1 = TimeSpan.FromSeconds(SampleTime);

                // IsSyncPoint returns 0 for a sync point and 1 otherwise, so this line is written
                // for samples that are not sync points.
                if (pSample.IsSyncPoint() == 1)
                {
                    System.Diagnostics.Debug.WriteLine("AHTUNG!!");
                }

            }
            Marshal.ReleaseComObject(pSample);
            return 0;
        }

        /// <summary>
        /// Called instead of SampleCB in callback mode 1. It forwards the given buffer and length
        /// with the same key flag and millisecond timestamp.
        /// </summary>
        int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr Buffer, int BufferLen)
        {
            TimeSpan Time = TimeSpan.FromSeconds(SampleTime);
            OnRawFrameReceived(Buffer, BufferLen, true, (long)Time.TotalMilliseconds, DateTime.Now);

            return 0;
        }
        #endregion ISampleGrabberCB
    }
}
