using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.EEG9;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>The information panels of the document form, with the document of DocumentJobsTests opened in it.</summary>
  public partial class DocumentJobsTests
  {
    static IEnumerable<Control> Descendants(Control control)
    {
      return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    // The job: P_MSR shows the measure panel, and it settles: its list keeps the height of its
    // rows and is not laid out again and again (under Mono it was, endlessly).
    [Fact]
    public void TheMeasurePanelOpensAndSettles()
    {
      object type = Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "MeasureInfoPanel");
      Call(form, "SwitchContentState", type);
      object dock = Call(form, "DockManager");
      var panel = (Control)Call(dock, "GetContent", type, false);
      Assert.True((bool)Call(dock, "IsShowed", panel));

      FeatureListControl list = Descendants(panel).OfType<FeatureListControl>().Single();
      int resizes = 0;
      // Past the bound the list is undocked, which ends a loop, so that a failing run ends too.
      list.SizeChanged += delegate { if (++resizes == 50) list.Dock = DockStyle.None; };
      for (var time = Stopwatch.StartNew(); time.ElapsedMilliseconds < 2000; )
        Application.DoEvents();
      Assert.InRange(resizes, 0, 10);
      Assert.Equal(list.LastHeight, list.Height);
    }

    // A fault mended: a panel shown before a selection tells its state in a strip of its text's
    // height below its contents (the strip took the whole panel, and the contents, laid out to no
    // height, stayed blank under Mono after the first selection until the panel was resized).
    [Fact]
    public void APanelsStateStripLeavesItsContentsTheirPlace()
    {
      Controller["P_SPECTRUM"].Execute();
      var panel = ((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().OfType<Control>().Single(c => c.GetType().Name == "SpectrumForm");
      var strip = (Control)Call(panel, "ErrorControl");
      Assert.True(strip.Visible);
      Assert.True(((Control)Call(panel, "PlotCon")).Height > strip.Height, strip.Height + " px of " + panel.Height);
    }
  }
}
