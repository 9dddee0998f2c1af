/*
 * Receives a media event code plus an untyped parameter array.
 */
using MediaLibraryContracts;
using System;

namespace MediaLibraryContracts
{
  public interface IMediaEventHandler
  {
    void OnEvent(MediaEventCode Code, Object[] Params);
  }
}
