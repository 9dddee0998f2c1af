namespace Ralvidor.Parameters
{
  /// <summary>
  /// The values of SpectrumCalcParameters.OverlapMode: 1 advances the window by half its depth,
  /// this one by the full depth.
  /// </summary>
  public static class OverlapMode
  {
    public const int Unoverlapped = 0;
  }
}
