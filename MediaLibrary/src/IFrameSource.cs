/*
 * Defines a frame source that is set up, started and stopped, and that reports each raw frame as a
 * pointer, size, key flag, timestamp and time.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using MediaLibraryContracts;
using FFmpegWrapper;

namespace MediaLibrary
{
    public interface IFrameSource
    {
        event RawFrameReceivedHandler RawFrameReceived;
        void Setup();
        void Setup(VideoCodecParams VideoParams);
        VideoCodecParams Setup(MediaProfile Profile);
        
        void Start();
        void Stop();

    }


    public delegate void RawFrameReceivedHandler(IntPtr Ptr, int Size, bool KeyFlag, long Timestamp, DateTime time);
}
