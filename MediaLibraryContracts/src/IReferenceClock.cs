/*
 * Supplies a 64-bit current time; segments receive one through SetSession.
 */
using MediaLibraryContracts;
using System;

namespace MediaLibraryContracts
{
  public interface IReferenceClock
  {
    Int64 GetTime();
  }
}
