/*
 * Declares a frame producer with start, pause and stop control, a video buffer, a descriptive Info
 * string and a frame-received event.
 */
using System;
using MediaLibrary.Common;
using MediaLibraryContracts;

namespace DxRender
{
    interface IFrameSource
    {
        void Start();
        void Pause();
        void Stop();
        MemoryBuffer VideoBuffer { get; }
        event EventHandler<FrameReceivedEventArgs> FrameReceived;
        string Info { get; }
    }
}
