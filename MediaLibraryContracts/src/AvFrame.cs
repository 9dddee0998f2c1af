using System;
using System.Runtime.InteropServices;

namespace MediaLibraryContracts
{
    /// <summary>
    /// The leading fields of a native FFmpeg frame, in its order, so a frame pointer can be read
    /// with Marshal.PtrToStructure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AvFrame
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public IntPtr[] data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] linesize;
        public IntPtr extended_data;
        public int width;
        public int height;
        public int nb_samples;
        public int format;
        public int key_frame;
        public int pict_type;
        public AvRational sample_aspect_ratio;
        public long pts;
    }
}
