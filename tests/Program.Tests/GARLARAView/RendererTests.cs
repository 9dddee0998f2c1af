using System;
using System.Drawing;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Render;
using Ralvidor.Win32API;
using Xunit;

namespace Program.Tests.GARLARAView
{
  public class PlotViewRendererTests
  {
    // A plot view on a session made in memory takes the GDI+ renderer and draws a channel as a
    // polyline through it, one point a sample at ZeroLine - value * YStretch, YStretch being the
    // pixels a microvolt at the channel's gain. The trace lands in the back buffer where the
    // samples put it: at 96 dpi and 100 µV/mm a 400 µV sample stands 15 pixels above the zero line.
    [Fact]
    public void GdiPlusTraceStandsWhereTheSamplesPutIt()
    {
      string file = Path.Combine(Path.GetTempPath(), "plot-" + Guid.NewGuid().ToString("N") + ".garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var view = new PlotView(doc.GetSession(doc.AddDefaultSession()));
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Size = new Size(100, 60);
      Assert.True(view.CreateRenderer(RendererType.GDIPlus));
      RendererBase renderer = view.Renderer;
      Assert.Equal(RendererType.GDIPlus, renderer.PlatformType);
      double yStretch = GraphicUtility.GetYStretch(96, GainCode.G100.GainCodeToGainFactor());
      int zeroLine = 40;
      float[] samples = { 0, 0, 400, 400, 0, -200 };
      var points = new Win32.POINT[samples.Length];
      for (int i = 0; i < samples.Length; i++)
        points[i] = new Win32.POINT { x = 10 + i * 10, y = zeroLine - (int)(samples[i] * yStretch) };

      renderer.CaptureGraphicContext(0);
      renderer.SetBrush(0xFFFFFFFF, ColorCombinationMode.Uniform);
      renderer.Fill(0, 0, 100, 60);
      renderer.SetPen(0xFF000000, ColorCombinationMode.Uniform, PenLineStyle.Solid);
      renderer.PolyLine(points, points.Length);
      renderer.ReleaseGraphicContext(0);

      using (Bitmap bmp = renderer.GetBitmap(new Rectangle(0, 0, 100, 60)))
      {
        Assert.True(Dark(bmp, 15, 40));   // flat start on the zero line
        Assert.True(Dark(bmp, 35, 25));   // the 400 µV plateau, 15 px up
        Assert.False(Dark(bmp, 35, 40));
        Assert.True(Dark(bmp, 60, 48));   // -200 µV, 7 px down
      }
      view.DestroyRenderer();
      doc.CloseDocument();
      File.Delete(file);
    }

    // A font added with no glyph strip (texture creation off) has no resource: text pasted in it,
    // whole or cut, is skipped, and the draw goes on.
    [Fact]
    public void TextInAFontWithoutItsGlyphStripIsSkipped()
    {
      string file = Path.Combine(Path.GetTempPath(), "plot-" + Guid.NewGuid().ToString("N") + ".garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var view = new PlotView(doc.GetSession(doc.AddDefaultSession()));
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Size = new Size(100, 60);
      Assert.True(view.CreateRenderer(RendererType.GDIPlus));
      RendererBase renderer = view.Renderer;
      var font = new StampFontDescription();
      Assert.Equal(-1, renderer.AddFontGraphicResource(font, false));

      renderer.CaptureGraphicContext(0);
      renderer.SetBrush(0xFFFFFFFF, ColorCombinationMode.Uniform);
      renderer.Fill(0, 0, 100, 60);
      renderer.PasteText(font, "12:30", 10, 10, 0xFF000000);
      renderer.PasteTextEx(font, "12:30", 10, 30, new Rectangle(0, 0, 40, 20), 0xFF000000);
      renderer.ReleaseGraphicContext(0);

      using (Bitmap bmp = renderer.GetBitmap(new Rectangle(0, 0, 100, 60)))
        Assert.False(Dark(bmp, 20, 20));
      view.DestroyRenderer();
      doc.CloseDocument();
      File.Delete(file);
    }

    // A 24-bit picture deployed on the Direct3D 9 renderer becomes a texture of its pixels, row by
    // row (its rows, padded to 4 bytes, are read as 32-bit ARGB).
    [Fact]
    public void SlimDxTextureHoldsTheRowsOfA24BitBitmap()
    {
      string file = Path.Combine(Path.GetTempPath(), "plot-" + Guid.NewGuid().ToString("N") + ".garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      var view = new PlotView(doc.GetSession(doc.AddDefaultSession()));
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Size = new Size(100, 60);
      Assert.True(view.CreateRenderer(RendererType.SlimDX9));
      using (var bmp = new Bitmap(5, 3, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
      {
        bmp.SetPixel(4, 2, Color.Red);
        var res = (GraphicResourceSlimDX9)view.Renderer.CreateGraphicResource(bmp);
        var texture = (SlimDX.Direct3D9.Texture)typeof(GraphicResourceSlimDX9).GetField("texture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(res);
        SlimDX.DataRectangle rect = texture.GetSurfaceLevel(0).LockRectangle(SlimDX.Direct3D9.LockFlags.None);
        var pixels = new int[rect.Pitch / 4 * 3];
        System.Runtime.InteropServices.Marshal.Copy(rect.Data.DataPointer, pixels, 0, pixels.Length);
        Assert.Equal(Color.Red.ToArgb(), pixels[2 * rect.Pitch / 4 + 4]);
        Assert.Equal(Color.Black.ToArgb(), pixels[rect.Pitch / 4 + 4]);
      }
      view.DestroyRenderer();
      doc.CloseDocument();
      File.Delete(file);
    }

    static bool Dark(Bitmap bmp, int x, int y)
    {
      for (int dy = -1; dy <= 1; dy++)
        if (bmp.GetPixel(x, y + dy).GetBrightness() < 0.5f) return true;
      return false;
    }
  }
}
