using System.Collections.Generic;
using System.Linq;
using Ralvidor.Essentials;
using Ralvidor.Processing;
using Xunit;

namespace Program.Tests.Processing
{
  public class MapTests
  {
    const int Size = 25;

    static List<Coordinate> Electrodes()
    {
      var coords = new List<Coordinate> { new Coordinate(0, 0) };
      foreach (double theta in new[] { 45.0, 90.0 })
        foreach (double phi in new[] { 0.0, 45.0, 90.0, 135.0, 180.0 })
          coords.Add(new Coordinate(phi, theta));
      return coords;
    }

    static double[] Map(List<Coordinate> coords, double[] values)
    {
      var map = new MapCalculator();
      Assert.True(map.AssignParameters(coords, 1.0, Size, 2));
      map.Recalculate();
      Assert.Equal(Ralvidor.Essentials.MapErrorCode.OK, map.ErrorCode);
      var grid = new double[Size * Size];
      Assert.True(map.Charge(grid, values));
      return grid;
    }

    // The job: a topographic map interpolates the electrodes' values over the head: equal values
    // give a flat map, values growing with the azimuth give a map growing across the head.
    [Fact]
    public void MapInterpolatesElectrodeValues()
    {
      var coords = Electrodes();
      double[] flat = Map(coords, coords.Select(c => 7.0).ToArray());
      Assert.All(flat, v => Assert.True(v == 0 || System.Math.Abs(v - 7) < 0.01, v.ToString()));
      Assert.True(flat.Count(v => v != 0) > Size * Size / 2);

      double[] slope = Map(coords, coords.Select(c => c.Phi).ToArray());
      double[] row = Enumerable.Range(0, Size).Select(c => slope[(Size / 2) * Size + c]).Where(v => v != 0).ToArray();
      Assert.True(row.Length > Size / 2);
      for (int i = 1; i < row.Length; i++) Assert.True(row[i] > row[i - 1]);
      Assert.InRange(slope[(Size / 2) * Size + Size / 2], 80, 100);
    }

    // A map of a single electrode is made too: flat at its value.
    [Fact]
    public void MapOfOneElectrodeIsFlat()
    {
      double[] flat = Map(new List<Coordinate> { new Coordinate(0, 0) }, new[] { 7.0 });
      Assert.All(flat, v => Assert.True(v == 0 || System.Math.Abs(v - 7) < 0.01, v.ToString()));
      Assert.Contains(flat, v => v != 0);
    }

    // Electrodes closer than 2 degrees on both angles are refused before any map is made.
    [Fact]
    public void TightOrCoincidingElectrodesAreRefused()
    {
      var map = new MapCalculator();
      Assert.False(map.AssignParameters(new List<Coordinate> { new Coordinate(10, 10), new Coordinate(11, 10) }, 1.0, Size, 2));
      Assert.Equal(Ralvidor.Essentials.MapErrorCode.ElectrodesTight, map.ErrorCode);
      Assert.False(map.AssignParameters(new List<Coordinate> { new Coordinate(10, 10), new Coordinate(10, 10) }, 1.0, Size, 2));
      Assert.Equal(Ralvidor.Essentials.MapErrorCode.ElectrodesCoincide, map.ErrorCode);
    }
  }
}
