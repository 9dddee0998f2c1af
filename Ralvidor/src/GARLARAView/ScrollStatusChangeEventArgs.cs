using System;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView
{
  /// <summary>
  /// A master scroll's state and its bounds at that moment.
  /// </summary>
  public class ScrollStatusChangeEventArgs : EventArgs
  {
    public double Begin;
    public double End;
    public double Overall;
    public ScrollStatus Status;

    public ScrollStatusChangeEventArgs(ScrollPositionBoundsDual Bounds, ScrollStatus Status)
    {
      if (Bounds != null)
      {
        Begin = Bounds.Begin;
        End = Bounds.End;
        Overall = Bounds.Overall;
      }
      this.Status = Status;
    }

    public double Page { get { return End - Begin; } }
  }
}
