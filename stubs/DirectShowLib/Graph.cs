// Stand-in for DirectShowLib's filter graph interfaces and objects: a graph with no filters that does nothing when run.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public enum PinDirection
    {
        Input,
        Output
    }

    public struct PinInfo
    {
        public IBaseFilter filter;
        public PinDirection dir;
        public string name;
    }

    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public bool fixedSizeSamples;
        public bool temporalCompression;
        public int sampleSize;
        public Guid formatType;
        public IntPtr unkPtr;
        public int formatSize;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public int ClrUsed;
        public int ClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public Rectangle SrcRect;
        public Rectangle TargetRect;
        public int BitRate;
        public int BitErrorRate;
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader = new BitmapInfoHeader();

        [StructLayout(LayoutKind.Sequential)]
        public struct Rectangle
        {
            public int Left, Top, Right, Bottom;
        }
    }

    public interface IPin
    {
        int QueryPinInfo(out PinInfo info);
        int QueryId(out string id);
        int EnumMediaTypes(out IEnumMediaTypes types);
    }

    public interface IEnumPins
    {
        int Next(int count, IPin[] pins, IntPtr fetched);
    }

    public interface IEnumMediaTypes
    {
        int Next(int count, AMMediaType[] types, IntPtr fetched);
    }

    public interface IBaseFilter
    {
        int EnumPins(out IEnumPins pins);
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter filter, string name);
        int Connect(IPin output, IPin input);
    }

    public interface IFilterGraph2 : IGraphBuilder
    {
        int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx context, string name, out IBaseFilter filter);
    }

    public interface IMediaControl
    {
        int Run();
        int Stop();
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder graph);
        int FindInterface(Guid category, Guid type, IBaseFilter filter, Guid riid, out object found);
    }

    public interface IAMStreamConfig
    {
        int GetNumberOfCapabilities(out int count, out int size);
        int GetStreamCaps(int index, out AMMediaType type, IntPtr caps);
        int SetFormat(AMMediaType type);
    }

    public interface IMediaSample
    {
        int GetPointer(out IntPtr buffer);
        int GetActualDataLength();
        int GetMediaTime(out long start, out long end);
        int GetMediaType(out AMMediaType type);
        int IsSyncPoint();
    }

    public interface ISampleGrabberCB
    {
        int SampleCB(double sampleTime, IMediaSample sample);
        int BufferCB(double sampleTime, IntPtr buffer, int bufferLength);
    }

    public interface ISampleGrabber
    {
        int SetMediaType(AMMediaType type);
        int SetBufferSamples(bool bufferThem);
        int SetCallback(ISampleGrabberCB callback, int whichMethod);
    }

    /// <summary>
    /// This is a plain class, not a COM object. AddFilter, Connect, Run and Stop report success but
    /// do nothing. AddSourceFilterForMoniker always fails with -1 and a null filter, where
    /// DirectShow binds the moniker and adds its source filter to the graph.
    /// </summary>
    public class FilterGraph : IFilterGraph2, IMediaControl
    {
        public int AddFilter(IBaseFilter filter, string name) { return 0; }
        public int Connect(IPin output, IPin input) { return 0; }
        public int AddSourceFilterForMoniker(IMoniker moniker, IBindCtx context, string name, out IBaseFilter filter) { filter = null; return -1; }
        public int Run() { return 0; }
        public int Stop() { return 0; }
    }

    /// <summary>
    /// FindInterface always fails with -1 and a null result, so no stream configuration interface
    /// is ever found. DirectShow's builder searches the filter and its pins for the requested
    /// interface.
    /// </summary>
    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        public int SetFiltergraph(IGraphBuilder graph) { return 0; }
        public int FindInterface(Guid category, Guid type, IBaseFilter filter, Guid riid, out object found) { found = null; return -1; }
    }

    /// <summary>
    /// The grabber's setters report success and keep nothing. EnumPins fails with a null
    /// enumerator, so the filter has no pins to connect, unlike DirectShow's sample grabber, which
    /// has one input pin and one output pin.
    /// </summary>
    public class SampleGrabber : ISampleGrabber, IBaseFilter
    {
        public int SetMediaType(AMMediaType type) { return 0; }
        public int SetBufferSamples(bool bufferThem) { return 0; }
        public int SetCallback(ISampleGrabberCB callback, int whichMethod) { return 0; }
        public int EnumPins(out IEnumPins pins) { pins = null; return -1; }
    }
}
