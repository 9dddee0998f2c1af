/*
 * Settings for spectral analysis, stored as XML attributes. They derive the FFT window width from
 * a sampling frequency and a power-of-two index, round it up to a power-of-two depth, and give the
 * step between windows from the overlap mode. Validate constrains the two index fields to their
 * Min/Max constants, and SignificallyEqual compares only the fields that change the computed
 * spectrum.
 */
using System;
using System.Xml.Serialization;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
  /// <summary>
  /// Параметры спектрального анализа.
  /// </summary>
  [Serializable]
  public class SpectrumCalcParameters : CalcParametersAdvanced
  {
    //WindowWidth:
    [XmlIgnore]             public const int WindowWidthIndexMin = 0;
    /// <summary>
    /// Both the window-width and the precision index are limited to 0 through 4 by Validate.
    /// </summary>
    [XmlIgnore]             public const int WindowWidthIndexMax = 4;
    [XmlAttribute("WindowWidth")]  public int WindowWidthIndex;

    //WindowType:
    [XmlAttribute("WindowType")]  public FFTWindowType WindowType = FFTWindowType.Hamminng;

    //Precision:
    [XmlIgnore]             public const int PrecisionIndexMin = 0;
    [XmlIgnore]             public const int PrecisionIndexMax = 4;
    [XmlAttribute("Precision")]    public int PrecisionIndex;

    //Overlap:
    [XmlAttribute("Overlap")]      public int OverlapMode;

    //Master:
    [XmlAttribute("Master")]  public int Master;

    /// <summary>
    /// Only the Hann window gives 50; every other type gives 0, whatever OverlapMode is.
    /// </summary>
    public int GetOverlapFactor(FFTWindowType WType)
    {
      if (WType == FFTWindowType.Hann)
        return 50;
      return 0;
    }

    /// <summary>
    /// Вычисляется автоматически в процессе выполнения вычислений. Его нельзя сериализовать.
    /// </summary>
    [XmlIgnore] public Int32 DepthExp { get; private set; }

    public int GetWindowWidth(int SamplingFrequency)
    {
      // The width is the frequency times 2^WindowWidthIndex. For example, 1000 with index 2 gives
      // 4000, and indexes 0 to 4 give factors 1 to 16.
      return SamplingFrequency * (1 << WindowWidthIndex);
    }

    /// <summary>
    /// Returns the smallest power of two of at least 2 that is not below WindowWidth, and stores
    /// its exponent in DepthExp. For example, 4000 gives 4096 with DepthExp 12, and any width of 2
    /// or less gives 2 with DepthExp 1.
    /// </summary>
    public int GetWindowDepth(int WindowWidth)
    {
      int Depth = 0;
      DepthExp = 0;
      int n = 0;
      do
      {
        n++;
        Depth = (1 << n);
      } while (Depth < WindowWidth);
      DepthExp = n;
      return Depth;
    }

    public int GetDepthShift(int Depth)
    {
      int Shift = Depth;
      // OverlapMode 1 moves by half a depth, so 4096 gives a shift of 2048. Any other mode moves
      // by the full depth.
      if (OverlapMode == 1)
        Shift = Depth >> 1;
      return Shift;
    }

    public SpectrumCalcParameters()
      : base()
    { }

    /// <summary>
    /// PrecisionIndex is not reset here.
    /// </summary>
    public override void SetDefaults()
    {
      WindowType = FFTWindowType.Hamminng;
      WindowWidthIndex = 2;
      OverlapMode = 1;
      Master = 0;
    }

    public override bool SignificallyEqual(CalcParametersBase Params)
    {
      SpectrumCalcParameters Spec = Params as SpectrumCalcParameters;
      if (Spec == null) return false;
      // PrecisionIndex and Master are not compared, so parameters that differ only in them count
      // as equal.
      if (WindowType != Spec.WindowType || WindowWidthIndex != Spec.WindowWidthIndex || OverlapMode != Spec.OverlapMode) return false;
      return true;
    }

    public override void Validate()
    {
      base.Validate();
      CommonProc.Ensure(ref WindowWidthIndex, WindowWidthIndexMin, WindowWidthIndexMax);
      CommonProc.Ensure(ref PrecisionIndex, PrecisionIndexMin, PrecisionIndexMax);
    }
  }
}
