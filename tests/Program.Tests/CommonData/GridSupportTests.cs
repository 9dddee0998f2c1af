using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Filtering;
using Xunit;

namespace Program.Tests.CommonData
{
  public class GridSupportTests
  {
    // The head picture: Cz in the middle, T3 on the left ear line, Fpz at the top, and a point
    // drawn and read back keeps its angles (what the montage page's electrode editing rests on).
    [Fact]
    public void HeadProjectionPlacesElectrodesAndReadsThemBack()
    {
      double x = 0, y = 0;
      CoordinateTransformation.SphereToLambertProjection(100, 90, 90, ref x, ref y);
      Assert.Equal(0, x, 6); Assert.Equal(0, y, 6);
      CoordinateTransformation.SphereToLambertProjection(100, 0, 90, ref x, ref y);
      Assert.Equal(-100, x, 6); Assert.Equal(0, y, 6);
      CoordinateTransformation.SphereToLambertProjection(100, 45, 0, ref x, ref y);
      Assert.Equal(0, x, 6); Assert.Equal(-100, y, 6);

      CoordinateTransformation.SphereToLambertProjection(100, 30, 60, ref x, ref y);
      double theta = 0, phi = 0;
      CoordinateTransformation.LambertProjectionToSphere(100, x, y, ref theta, ref phi);
      Assert.Equal(60, theta, 6);
      Assert.Equal(30, phi, 6);
    }

    // The FIR page's filter: a normalised 8-12 Hz band passes its middle at gain 1 and stops DC
    // and 40 Hz; the window chosen changes the taps and the check sum that tells a new filter.
    [Fact]
    public void FirFilterIsDesignedWithItsWindowAndNormalised()
    {
      var fs = new FirSpecification(8, 12, 256) { NormalizeAmplitude = true, WindowType = FFTWindowType.Blackman };
      var calc = new FirFilterCalculator();
      Assert.True(calc.CalculateFilterParamIpp(fs, 250));
      calc.GetMagnitudeResponse(out double[] m);
      int n = 1 << FirFilterCalculator.magnitudeCalcFFTPower;
      Func<double, double> at = hz => m[(int)Math.Round(hz * n / 250)];
      Assert.Equal(1, at(10), 1);
      Assert.True(at(0) < 0.01 && at(40) < 0.01);

      uint sum = fs.GetCoeffCheckSum();
      double[] blackman = calc.GetFilterCoeff();
      fs.WindowType = FFTWindowType.Rect;
      Assert.NotEqual(sum, fs.GetCoeffCheckSum());
      Assert.True(calc.CalculateFilterParamIpp(fs, 250));
      Assert.NotEqual(blackman[10], calc.GetFilterCoeff()[10]);

      Assert.False(new FirFilterCalculator().CalculateFilterParamIpp(new FirSpecification(8, 200, 256), 250));
    }

    public class Row { public int Value { get; set; } public string Tag { get; set; } }

    // Grid sorting: rows come back ordered by the value, descending when asked, rows with equal
    // values in the order they had.
    [Fact]
    public void OrdererSortsRowsByValueAndKeepsTies()
    {
      var rows = new List<Row> { new Row { Value = 2, Tag = "a" }, new Row { Value = 5, Tag = "b" }, new Row { Value = 2, Tag = "c" }, new Row { Value = 9, Tag = "d" } };
      PropertyDescriptor value = TypeDescriptor.GetProperties(typeof(Row))["Value"];
      var up = new IntOrderer<Row>().Sort(rows, value, null, ListSortDirection.Ascending);
      Assert.Equal("acbd", string.Concat(up.Select(r => r.Tag)));
      var down = new IntOrderer<Row>().Sort(rows, value, value, ListSortDirection.Descending);
      Assert.Equal("dbac", string.Concat(down.Select(r => r.Tag)));
    }
  }
}
