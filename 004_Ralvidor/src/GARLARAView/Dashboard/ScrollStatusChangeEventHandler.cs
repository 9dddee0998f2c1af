namespace Ralvidor.GARLARAView.Dashboard
{
  public delegate void ScrollStatusChangeEventHandler(object sender, ScrollStatusChangeEventArgs e);
}
