using System;

namespace Ralvidor.Media
{
    /// <summary>
    /// Memory copies between native buffers.
    /// </summary>
    internal static class NativeMethods
    {
        public static unsafe void CopyMemory(IntPtr dest, IntPtr src, int count)
        {
            if (count > 0)
                Buffer.MemoryCopy((void*)src, (void*)dest, count, count);
        }
    }
}
