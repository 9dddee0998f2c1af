/*
 * Raises FrameReceived for frames and exposes its covariant media context.
 */
using System;

namespace MediaLibraryContracts
{
  public interface IMediaSourceEx <out TContext>
    where TContext : MediaContext
  {
    event EventHandler<MediaFrameEventArgs> FrameReceived;
    TContext Context {get;}
  }
}
