/*
 * Handler signature for scroll status changes, carrying the sender, bounds and status.
 */
namespace Ralvidor.GARLARAView
{
  public delegate void ScrollStatusChangeEventHandler(object sender, ScrollStatusChangeEventArgs e);
}
