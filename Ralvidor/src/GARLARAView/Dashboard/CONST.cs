namespace Ralvidor.GARLARAView.Dashboard
{
  /// <summary>
  /// Shared constants of the dashboard.
  /// </summary>
  public static class CONST
  {
    /// <summary>
    /// An index or pixel position that is not set, as DashScaling's partial draw limits start.
    /// </summary>
    public const int INVALID = -1;
  }
}
