/*
 * Carries one received frame's sample time, buffer pointer and size.
 */
using System;

namespace DxRender
{
    internal class FrameReceivedEventArgs : EventArgs
    {
        public double SampleTime { get; set; }
        public IntPtr Ptr { get; set; }
        public int Size { get; set; }
    }
}
