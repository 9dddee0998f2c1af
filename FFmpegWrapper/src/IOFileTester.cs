/*
 * Holds only two native pointers: a C-string file name and an FFmpeg format context.
 */
namespace FFmpegWrapper
{
    public class IOFileTester
    {
        unsafe private sbyte* filename ;
        unsafe private AVFormatContext* file_format_context;
    }
}
