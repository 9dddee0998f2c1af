/*
 * Builds a throwaway recording document with three input channels (O1, O2, Oz) and two derivations
 * referenced to Oz, and turns on the impedance info mode. It binds a GDI+ plot view to that
 * session, then binds a derivation panel with a label element and an info element to the view. The
 * panel is rendered into a white bitmap, which is then scanned for dark pixels. Only O1 gets an
 * info value, so the info column must be inked on O1's row and blank on O2's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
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
    // The channel-label panel beside a plot view of a recording with two derivations draws, through
    // GDI+, each derivation's name on the row of its trace, and with the impedance mode switched on
    // (on a device that measures it) the impedance cell of the derivation that holds a value.
    [Fact]
    public void PanelDrawsEachDerivationsNameAndItsImpedanceOnItsRow()
    {
      // A fresh GUID in the name keeps each run on its own file, which the end of the test
      // deletes.
      string file = Path.Combine(Path.GetTempPath(), "derpanel-" + Guid.NewGuid().ToString("N") + ".garlara");
      var doc = new GARLARADocument();
      doc.CreateDocument(file);
      Session session = doc.GetSession(doc.AddDefaultSession());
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
      session.Parameters.Input_InfoValueChannelAvailable = true;
      session.Parameters.ImpedanceOnlinePossible = true;
      Assert.True(session.SwitchDerPanelInfoMode(DerivationPanelInfoValueMode.Impedance));

      var view = new PlotView(session);
      view.PlotPar = new DataPlotParameters();
      ((IParametersBase)view.PlotPar).Validate(true);
      view.SysPar = new SystemParameters();
      view.TunePar = new TuningParameters();
      view.Size = new Size(300, 200);
      Assert.True(view.CreateRenderer(RendererType.GDIPlus));
      view.AssembleCompound();
      var o1 = session.ActiveView.Channels[0];
      // Only O1 receives a value (17); O2 is left empty, which the final assertion depends on.
      o1.ValidateInfoValue();
      o1.InfoValues.SetValue(session.GetChannelInfoValueType(), 17);

      var panel = new DerivationPanel();
      var label = new DerivationPanelElement(DerivationPanelElementType.Label);
      var info = new DerivationPanelElement(DerivationPanelElementType.InfoArea);
      panel.AddElement(label);
      panel.AddElement(info);
      panel.BoundPlot = view;
      panel.Size = new Size(120, 200);
      var layout = new DerivationPanelLayoutParameters { NamesAreaVisible = true, InfoAreaVisible = true };
      // This must run before Render: the label and info rectangles read below come from this
      // layout.
      panel.RecalculateElementParameters(layout);
      using (var bmp = new Bitmap(120, 200))
      using (Graphics g = Graphics.FromImage(bmp))
      {
        g.Clear(Color.White);
        panel.Render(DerivationsUpdateMode.All | DerivationsUpdateMode.Populate, layout, g);

        // The label column holds two runs of inked rows, O1's above O2's, and they differ.
        var runs = new List<int[]>();
        for (int y = label.Rect.Top; y < label.Rect.Bottom; y++)
        {
          if (Ink(bmp, label.Rect.Left, label.Rect.Right, y, 1).IndexOf('#') < 0) continue;
          // A row directly below the last run's end extends that run; any gap starts a new one.
          // For example, inked rows 10, 11, 12, 30 and 31 give the runs [10,12] and [30,31].
          if (runs.Count > 0 && runs[runs.Count - 1][1] == y - 1) runs[runs.Count - 1][1] = y;
          else runs.Add(new[] { y, y });
        }
        Assert.Equal(2, runs.Count);
        Assert.True(runs[0][1] < runs[1][0]);
        // Compares the first 8 rows of each run, so different names give different patterns; a run
        // shorter than 8 rows lets the window reach into the rows below it.
        Assert.NotEqual(Ink(bmp, label.Rect.Left, label.Rect.Right, runs[0][0], 8), Ink(bmp, label.Rect.Left, label.Rect.Right, runs[1][0], 8));
        // The impedance cell stands on O1's row only: O2 holds no value.
        int height = runs[0][1] - runs[0][0] + 1;
        Assert.Contains("#", Ink(bmp, info.Rect.Left, info.Rect.Right, runs[0][0], height));
        Assert.DoesNotContain("#", Ink(bmp, info.Rect.Left, info.Rect.Right, runs[1][0], runs[1][1] - runs[1][0] + 1));
      }
      panel.DestroyControlContents();
      view.DestroyRenderer();
      doc.CloseDocument();
      File.Delete(file);
    }

    /// <summary>
    /// Returns one character per pixel, row by row: '#' where brightness is below 0.5 (the white
    /// background is 1.0), '.' elsewhere. Columns are clamped to the bitmap, but rows are not, so
    /// top plus rows must stay within its height or GetPixel throws.
    /// </summary>
    static string Ink(Bitmap bmp, int left, int right, int top, int rows)
    {
      var sb = new StringBuilder();
      for (int y = top; y < top + rows; y++)
        for (int x = Math.Max(left, 0); x < Math.Min(right, bmp.Width); x++) sb.Append(bmp.GetPixel(x, y).GetBrightness() < 0.5f ? '#' : '.');
      return sb.ToString();
    }
  }
}
