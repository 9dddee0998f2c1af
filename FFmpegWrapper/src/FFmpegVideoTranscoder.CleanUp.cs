namespace FFmpegWrapper
{
  public unsafe partial class FFmpegVideoTranscoder
  {
    /// <summary>
    /// Releases the converter, the streams' codec contexts and both files; safe to call twice.
    /// </summary>
    private void CleanUp()
    {
      if (convert_ctx != null)
      {
        NativeMethods.sws_freeContext(convert_ctx);
        convert_ctx = null;
      }
      FFUtils.CloseStreamCodec(ref dec_stream);
      FFUtils.CloseStreamCodec(ref enc_stream);
      if (input_fmt_ctx != null)
        fixed (AVFormatContext** p = &input_fmt_ctx)
          NativeMethods.avformat_close_input(p);
      FFUtils.FreeOutput(ref output_fmt_ctx);
    }
  }
}
