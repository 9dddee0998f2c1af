using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.GARLARAView
{
  public class PlotViewJobTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "pvjob-" + Guid.NewGuid().ToString("N"));
    GARLARADocument doc;
    Form form;
    PlotView view;

    public PlotViewJobTests() { Directory.CreateDirectory(dir); }

    public void Dispose()
    {
      if (view != null) view.DestroyRenderer();
      if (form != null) form.Dispose();
      if (doc != null) doc.CloseDocument();
      Directory.Delete(dir, true);
    }

    const int Rate = 250, Ticks = 5000;

    // C3 steps between 0 and 1000 uV every 100 samples (low first), C4 is flat, A1 the reference.
    static short Sample(int t, int line) { return (short)(line == 0 && t / 100 % 2 == 1 ? 1000 : 0); }

    // A plot view on a form, as the EEG window sets it up, over a recording of C3-A1 and C4-A1.
    PlotView Show()
    {
      string file = Path.Combine(dir, "rec.garlara");
      doc = new GARLARADocument();
      doc.CreateDocument(file);
      Session session = doc.GetSession(doc.AddDefaultSession());
      var source = new DataSource(MatrixDataType.shorts, Rate) { Lines = 3 };
      session.Input.AddDataSource(source);
      UID[] uids = { UID.C3, UID.C4, UID.A1 };
      for (int l = 0; l < uids.Length; l++)
        session.Input.IncorporateChannel(new InputCompositeChannel(uids[l]) { DataSourceID = source.ID, DataIndex = l, UnitsPerSample = 1, Registered = 1 });
      session.View = new ViewComposite();
      session.View.AddChannel(new ViewCompositeChannel(UID.C3, UID.A1));
      session.View.AddChannel(new ViewCompositeChannel(UID.C4, UID.A1));
      doc.SaveDocument();
      doc.ReconcileBinaries(session, 0);
      var bytes = new byte[Ticks * 3 * 2];
      for (int t = 0; t < Ticks; t++)
        for (int l = 0; l < 3; l++)
          BitConverter.GetBytes(Sample(t, l)).CopyTo(bytes, (t * 3 + l) * 2);
      Assert.Equal(GARLARADocument.WriteToBinaryError.OK, doc.WriteToBinary(source, bytes, bytes.Length));
      source.TotalExpandedSampleCount = source.TotalCollapsedSampleCount = Ticks;
      session.Input.State = ProcessingSecureState.Fixed;
      doc.SaveDocument();
      doc.CloseDocument();
      doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(file, false));
      session = doc.GetSession(0);
      doc.ReconcileBinaries(session, 0);
      session.Parameters.InvalidReferentsAllowed = true;
      session.ReallocateDataShell();

      form = new Form { ClientSize = new Size(400, 300) };
      view = new PlotView(session) { Parent = form };
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Dock = DockStyle.Fill;
      form.Show();
      Assert.True(view.CreateRenderer(RendererType.GDIPlus));
      view.AssembleCompound();
      view.Render(0, 0, true);
      return view;
    }

    // The deflection of C3's trace (C3-A1, the upper row) in pixels below its zero line at view
    // column x; the trace is black, the grid grey.
    static int Deflection(Bitmap bmp, int x)
    {
      int first = -1, last = -1;
      for (int y = 0; y < 140; y++)
        if (bmp.GetPixel(x, y).GetBrightness() < 0.3f) { if (first < 0) first = y; last = y; }
      Assert.True(first >= 0, "no trace at x=" + x);
      Assert.Equal(first, last);
      return first - ZeroLine(bmp);
    }

    static int ZeroLine(Bitmap bmp)
    {
      for (int y = 0; y < 140; y++)
        if (bmp.GetPixel(2, y).GetBrightness() < 0.3f) return y;
      throw new Exception("no zero line");
    }

    Bitmap Shot()
    {
      return view.Renderer.GetBitmap(new Rectangle(0, 0, view.Renderer.ViewArea.Width, view.Renderer.ViewArea.Height));
    }

    // Columns whose tick lies ten samples or more off C3's steps show the deflection of theirs;
    // the bitmap's first column stands at the view's left edge, or at the pixel given.
    void AssertTraceFollowsSamples(Bitmap bmp, int deflection, int? origin = null)
    {
      int checkedColumns = 0;
      for (int x = 3; x < 230; x++)
      {
        long tick = view.ViewXToTic((origin ?? view.GetViewX().Value) + x);
        if (tick % 100 < 10 || tick % 100 > 90 || x % 40 == 0) continue;
        Assert.Equal(Sample((int)tick, 0) != 0 ? deflection : 0, Deflection(bmp, x));
        checkedColumns++;
      }
      Assert.True(checkedColumns > 150);
    }

    static void Mouse(PlotView v, string handler, MouseButtons button, int x, int y)
    {
      typeof(PlotView).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
        .Invoke(v, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
    }

    // The traces on the form stand where the samples put them: C3 drops by its 1000 uV steps
    // (minus up), at the pixel of each sample's tick. Dragging the view with the middle button
    // from x=300 to x=140 scrolls it by 160 pixels, and the trace then shows the samples from
    // 160 pixels' worth of ticks further on.
    [Fact]
    public void TraceShowsTheSamplesAndFollowsAPan()
    {
      Show();
      int step;
      using (Bitmap bmp = Shot())
      {
        step = Deflection(bmp, (int)view.TicToViewX(150));
        Assert.True(step > 10);
        AssertTraceFollowsSamples(bmp, step);
      }

      Mouse(view, "OnMouseDown", MouseButtons.Middle, 300, 150);
      Mouse(view, "OnMouseMove", MouseButtons.Middle, 140, 150);
      Mouse(view, "OnMouseUp", MouseButtons.Middle, 140, 150);
      Assert.Equal(160, view.GetViewX());
      using (Bitmap bmp = Shot())
        AssertTraceFollowsSamples(bmp, step);
    }

    // Doubling the sensitivity of the leads' group (200 to 100 uV/mm), as the channel menu
    // does before it has the EEG window repaint the view, doubles the trace's deflection.
    [Fact]
    public void DoubledGainDoublesTheDeflection()
    {
      Show();
      var group = view.BoundSession.ActiveView.GroupManager.GetGroup(((ViewCompositeChannel)view.BoundSession.ActiveView.Channels[0]).GroupID, true);
      group.Gain = GainCode.G200;
      view.Render(0, 0, true);
      int x = (int)view.TicToViewX(150), step;
      using (Bitmap bmp = Shot())
        step = Deflection(bmp, x);
      group.Gain = GainCode.G100;
      view.Render(0, 0, true);
      using (Bitmap bmp = Shot())
        Assert.InRange(Deflection(bmp, x), 2 * step - 1, 2 * step + 1);
    }

    // Changing the speed code changes the pixels a tick: from x2 to x1 the screen spans half the
    // time, a tick takes twice the pixels, and the trace follows the samples there.
    [Fact]
    public void SpeedSetsThePixelsATick()
    {
      Show();
      view.BoundSession.Parameters.SpeedCode = SpeedCode.x2;
      view.Render(0, 0, true);
      double slow = view.TicToViewXFloating(1000) / 1000;
      view.BoundSession.Parameters.SpeedCode = SpeedCode.x1;
      view.Render(0, 0, true);
      Assert.Equal(2 * slow, view.TicToViewXFloating(1000) / 1000, 6);
      using (Bitmap bmp = Shot())
      {
        Assert.Equal(0, Deflection(bmp, (int)(slow * 2 * 50)));
        Assert.NotEqual(0, Deflection(bmp, (int)(slow * 2 * 150)));
      }
    }

    // The operations the EEG window hands the view (PlotView.OnPerformViewOperation): the
    // processing window's jump to a tick puts that tick at the view's left edge, a scroll by
    // ticks moves it on by those ticks, and the speed operation sets the speed code, so a tick
    // then takes twice the pixels at x1 as at x2; it keeps the tick at the view's right edge in
    // its place (align mode 1), or the centre's, snapped to 0.2 s (50 ticks; mode 2, the default).
    [Fact]
    public void ViewOperationsScrollByTicksAndChangeTheSpeed()
    {
      Show();
      view.BoundSession.Parameters.SpeedCode = SpeedCode.x2;
      view.Render(0, 0, true);
      double perTick = view.TicToViewXFloating(1000) / 1000;
      Action<ViewOperationEx, long, long> perform = (op, p1, p2) => view.OnPerformViewOperation(this, new ViewOperationEventArgs(op, p1, p2, true));

      perform(ViewOperationEx.Navigation_WholeIntervalValid, 0, 1000);
      Assert.Equal(1000, view.BoundSession.Parameters.ViewTick);
      Assert.Equal((int)Math.Ceiling(1000 * perTick), view.GetViewX());
      perform(ViewOperationEx.PANE_SCROLL | ViewOperationEx.TICK_USER, 0, -400);
      Assert.Equal(600, view.BoundSession.Parameters.ViewTick);
      Assert.Equal((int)Math.Ceiling(600 * perTick), view.GetViewX());
      using (Bitmap bmp = Shot())
        AssertTraceFollowsSamples(bmp, Deflection(bmp, (int)view.TicToViewX(750) - view.GetViewX().Value));

      perform(ViewOperationEx.DISPLAYS | ViewOperationEx.SCHOTS_SPEEDROUND, (long)SpeedCode.x1, 0);
      Assert.Equal(SpeedCode.x1, view.BoundSession.Parameters.SpeedCode);
      view.Render(0, 0, true);
      Assert.Equal(2 * perTick, view.TicToViewXFloating(1000) / 1000, 6);

      int width = view.Renderer.ViewArea.Width;
      view.PlotPar.SpeedAlignMode = 1;
      long right = (long)((view.GetViewX().Value + width) / (2 * perTick));
      perform(ViewOperationEx.DISPLAYS | ViewOperationEx.SCHOTS_SPEEDROUND, (long)SpeedCode.x2, 0);
      Assert.InRange(view.GetViewX().Value, right * perTick - width - 1, right * perTick - width + 1);
      view.PlotPar.SpeedAlignMode = 2;
      long centre = (long)((view.GetViewX().Value + width / 2) / perTick) / 50 * 50;
      perform(ViewOperationEx.DISPLAYS | ViewOperationEx.SCHOTS_SPEEDROUND, (long)SpeedCode.x1, 0);
      Assert.InRange(view.GetViewX().Value, centre * 2 * perTick - width / 2 - 1, centre * 2 * perTick - width / 2 + 1);
    }

    // Scrolling backward, as a press held at the view's left edge does, draws each strip it
    // uncovers from its ticks' samples: after 20 steps of 16 pixels from tick 2400 the strips,
    // at the back buffer's right end (the page turned back by its width), show the trace the
    // samples put there.
    [Fact]
    public void ABackwardScrollDrawsTheSamplesOfTheStripsItUncovers()
    {
      Show();
      view.OnPerformViewOperation(this, new ViewOperationEventArgs(ViewOperationEx.Navigation_WholeIntervalValid, 0, 2400, true));
      int step;
      using (Bitmap bmp = Shot())
        step = Deflection(bmp, (int)view.TicToViewX(2550) - view.GetViewX().Value);
      Assert.True(step > 10);
      view.PixelScroll_Step = 16;
      for (int i = 0; i < 20; i++)
        view.Render(-1, 0, true);
      int width = view.Renderer.BackArea.Width, height = view.Renderer.ViewArea.Height;
      // the strips' first column whose trace stands on the zero line, which the check reads there
      int left = width - 20 * 16 + 8;
      for (long t; (t = view.ViewXToTic(view.PageX.Value + left + 2) % 200) < 20 || t > 80; ) left++;
      using (Bitmap page = view.Renderer.GetBitmap(new Rectangle(0, 0, width, height)))
      using (Bitmap bmp = page.Clone(new Rectangle(left, 0, width - left, height), page.PixelFormat))
        AssertTraceFollowsSamples(bmp, step, view.PageX.Value + left);
    }

    // A left-button drag along the view's top strip from x=50 to x=150 lays the markers, the
    // selection, over the ticks under those columns.
    [Fact]
    public void MouseDragAlongTheTopSelectsItsTicks()
    {
      Show();
      view.OccurrenceTemplateList = new OccurrenceTemplateLibrary();
      Mouse(view, "OnMouseDown", MouseButtons.Left, 50, 1);
      Mouse(view, "OnMouseMove", MouseButtons.Left, 100, 1);
      Mouse(view, "OnMouseMove", MouseButtons.Left, 150, 1);
      Mouse(view, "OnMouseUp", MouseButtons.Left, 150, 1);
      OccurrenceTail selection = view.BoundSession.Depository.MarkersOccurrence.Tail;
      double perTick = view.TicToViewXFloating(1000) / 1000;
      Assert.InRange(selection.CollapsedOffsetStart, (long)(50 / perTick), (long)(51 / perTick));
      Assert.InRange(selection.CollapsedOffsetStop, (long)(150 / perTick), (long)(151 / perTick));
    }
  }
}
