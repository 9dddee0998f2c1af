/*
 * Copies length bytes from one native address to another with Buffer.MemoryCopy; a zero or
 * negative length copies nothing.
 */
using System;

namespace MediaLibrary.Common
{
    /// <summary>
    /// Memory copies between native buffers.
    /// </summary>
    static class NativeMethods
    {
        public static unsafe void CopyMemory(IntPtr destination, IntPtr source, int length)
        {
            if (length > 0)
                Buffer.MemoryCopy((void*)source, (void*)destination, length, length);
        }
    }
}
