using System;
using System.Runtime.InteropServices;

namespace DxRender
{
    /// <summary>
    /// A block of native memory holding one video frame; Dispose frees it.
    /// </summary>
    internal class MemoryBuffer : IDisposable
    {
        public MemoryBuffer(int size)
        {
            Size = size;
            Data = Marshal.AllocHGlobal(size);
        }

        public IntPtr Data { get; private set; }
        public int Size { get; private set; }

        public void Dispose()
        {
            if (Data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(Data);
                Data = IntPtr.Zero;
            }
        }
    }
}
