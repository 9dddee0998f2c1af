// FFmpeg 5.1 (Debian 12 libav*) layout: only the fields this library reads, at their offsets in the native struct.
using System.Runtime.InteropServices;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct AVFrame
    {
        [FieldOffset(0)] public byte_ptrArray8 data;
        [FieldOffset(64)] public int_array8 linesize;
        [FieldOffset(104)] public int width;
        [FieldOffset(108)] public int height;
        [FieldOffset(112)] public int nb_samples;
        [FieldOffset(116)] public int format;
        [FieldOffset(120)] public int key_frame;
        [FieldOffset(136)] public long pts;
        [FieldOffset(144)] public long pkt_dts;
        [FieldOffset(344)] public long best_effort_timestamp;

        /// <summary>
        /// FFmpeg 5 dropped pkt_pts; pts holds the packet's presentation time.
        /// </summary>
        public long pkt_pts
        {
            get { return pts; }
        }
    }
}
