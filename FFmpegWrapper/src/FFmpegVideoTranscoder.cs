using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Windows;

namespace FFmpegWrapper
{
public partial class FFmpegVideoTranscoder : IDisposable
{
  unsafe AVFormatContext* input_fmt_ctx;

  unsafe AVFormatContext* output_fmt_ctx;

  unsafe AVStream* enc_stream;

  unsafe AVStream* dec_stream;

  unsafe SwsContext* convert_ctx;

  public FFmpegVideoTranscoder()
  {
  }

  #region IDisposable Members
  /// <summary>
  /// Implements IDisposable
  ///</summary>
  ///<remarks>
  /// Do not make this method virtual.
  /// A derived class should not be able to override this method.
  ///</remarks>
  public void Dispose()
  {
    Dispose(true);
    // Finalization is skipped because cleanup has already run here.
    GC.SuppressFinalize(this);
  }

  private void ReleaseResources()
  {
    CleanUp();
  }

  /// <summary>
  /// Dispose(bool disposing) executes in two distinct scenarios.
  /// If disposing equals true, the method has been called directly
  /// or indirectly by a user's code. Managed and unmanaged resources
  /// can be disposed.
  /// If disposing equals false, nothing is released here.
  /// </summary>
  ///<param name="disposing">bool, if disposing is true, method has been called directly 
  ///or indirectly by a user's code</param>
  protected virtual void Dispose(bool disposing)
  {
    // Native cleanup runs only on an explicit Dispose; with no finalizer the false path releases
    // nothing, so callers must dispose.
    if (disposing)
    {
      CleanUp();
    }
  }
  #endregion
}
}
