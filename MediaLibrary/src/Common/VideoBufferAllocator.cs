using System;

namespace MediaLibrary.Common
{
    /// <summary>
    /// This class is used only for beta testing Memory Mapped generator
    /// </summary>
    public class VideoBufferAllocator
    {
        /// <summary>
        /// Calculate required buffer size for given format
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        /// <param name="bitsPerPixel"></param>
        /// <returns></returns>
        public static long GetBufferSize(int Width, int Height, int bitsPerPixel)
        {
            // Rows are padded to a multiple of 4 bytes. Example: width 101 at 24 bits is 303 bytes
            // per row, giving a stride of 304.
            int iStride = (((Width * ((bitsPerPixel + 7) / 8)) + 3) & ~3);
            return (Height * iStride);
        }
    }

    public class MappedData
    {
        /// <summary>
        /// This class only holds the pointer and size and never frees the memory.
        /// </summary>
        public readonly IntPtr Scan0; // buffer pointer
        public readonly Int32 Size;

        public MappedData(IntPtr scan0, Int32 size)
        {
            Scan0 = scan0;
            Size = size;
        }
    }

    public class MappedDataEx
    {
        public readonly IntPtr signalPtr;   // buffer signal pointer (first byte or buffer)
        public readonly IntPtr scan0Ptr;    // buffer scan0 pointer (16 bytes after signal pointer)

        public MappedDataEx(IntPtr handle)
        {
            signalPtr = handle;
            // Pixel data starts 16 bytes past the signal byte, so the mapped block must be 16
            // bytes larger than the frame.
            scan0Ptr = handle + 16;
        }

        public byte signal
        {
            get { return System.Runtime.InteropServices.Marshal.ReadByte(signalPtr); }
            set { System.Runtime.InteropServices.Marshal.WriteByte(signalPtr, value); }
        }
    }
}
