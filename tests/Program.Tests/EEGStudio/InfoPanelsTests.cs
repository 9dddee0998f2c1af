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
  }
}
