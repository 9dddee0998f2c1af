using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.GARLARAView
{
  public class DerivationPanelTests
  {
    // The channel-label panel beside a plot view of a recording with two derivations draws each
    // derivation's name through GDI+ in the names column, on the row of its trace.
    [Fact]
    public void PanelDrawsTheNameOfEachDerivationOnItsRow()
    {
      string file = Path.Combine(Path.GetTempPath(), "derpanel-" + Guid.NewGuid().ToString("N") + ".garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      Session session = doc.GetSession(doc.AddDefaultSession());
      session.Parameters.MasterSamplingFrequency = 250;
      var source = new DataSource(MatrixDataType.shorts, 250) { Lines = 3 };
      session.Input.AddDataSource(source);
      UID[] uids = { UID.O1, UID.O2, UID.Oz };
      for (int l = 0; l < uids.Length; l++)
        session.Input.IncorporateChannel(new InputCompositeChannel(uids[l]) { DataSourceID = source.ID, DataIndex = l, UnitsPerSample = 1 });
      session.Parameters.InvalidReferentsAllowed = true;
      session.Input.State = ProcessingSecureState.Fixed;
      session.View = new ViewComposite();
      session.View.AddChannel(new ViewCompositeChannel(UID.O1, UID.Oz));
      session.View.AddChannel(new ViewCompositeChannel(UID.O2, UID.Oz));
      session.ReallocateDataShell();

      var view = new PlotView(session);
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Size = new Size(300, 200);
      Assert.True(view.CreateRenderer(RendererType.GDIPlus));
      view.AssembleCompound();

      var panel = new DerivationPanel();
      panel.AddElement(new DerivationPanelElement(DerivationPanelElementType.Label));
      panel.BoundPlot = view;
      panel.Size = new Size(120, 200);
      var layout = new DerivationPanelLayoutParameters { NamesAreaVisible = true };
      panel.RecalculateElementParameters(layout);
      using (var bmp = new Bitmap(120, 200))
      using (Graphics g = Graphics.FromImage(bmp))
      {
        g.Clear(Color.White);
        panel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, layout, g);
        // The rows holding ink: two runs, one a label, the upper for O1; the labels differ.
        var runs = new List<int[]>();
        for (int y = 0; y < bmp.Height; y++)
        {
          bool ink = false;
          for (int x = 0; x < bmp.Width && !ink; x++) ink = bmp.GetPixel(x, y).GetBrightness() < 0.5f;
          if (!ink) continue;
          if (runs.Count > 0 && runs[runs.Count - 1][1] == y - 1) runs[runs.Count - 1][1] = y;
          else runs.Add(new[] { y, y });
        }
        Assert.Equal(2, runs.Count);
        Assert.True(runs[0][1] < 100 && runs[1][0] > 100, runs[0][0] + "-" + runs[0][1] + " " + runs[1][0] + "-" + runs[1][1]);
        Assert.NotEqual(Ink(bmp, runs[0][0]), Ink(bmp, runs[1][0]));
      }
      panel.DestroyControlContents();
      view.DestroyRenderer();
      doc.CloseDocument();
      File.Delete(file);
    }

    static string Ink(Bitmap bmp, int top)
    {
      var sb = new StringBuilder();
      for (int y = top; y < top + 8; y++)
        for (int x = 0; x < 40; x++) sb.Append(bmp.GetPixel(x, y).GetBrightness() < 0.5f ? '#' : '.');
      return sb.ToString();
    }
  }
}
