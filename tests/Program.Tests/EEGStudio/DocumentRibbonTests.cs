using System;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.EEG9;
using Ralvidor.EEG9.Interface;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>The document form's ribbon, with the document of DocumentJobsTests opened in the form.</summary>
  public partial class DocumentJobsTests
  {
    Elegant.Ui.Ribbon Ribbon { get { return ((Form)form).Controls.OfType<Elegant.Ui.Ribbon>().Single(); } }

    // The job: on its page, the ribbon's button of the document's MEASURE command is enabled, and
    // a click on it shows the measure panel.
    [Fact]
    public void TheMeasureButtonOfTheRibbonShowsTheMeasurePanel()
    {
      Elegant.Ui.RibbonTabPage page = Ribbon.TabPages.Cast<Elegant.Ui.RibbonTabPage>().Single(p => p.Text == Strings.Ribbon_TabPageWork_Text);
      Ribbon.CurrentTabPage = page;
      Elegant.Ui.Button button = page.Controls.Cast<Control>().SelectMany(g => g.Controls.OfType<Elegant.Ui.Button>())
        .Single(b => b.Text == Strings.Ribbon_ButtonEEGMeasure_Text);
      Assert.True(button.Enabled);

      button.PerformClick();

      object dock = Call(form, "DockManager");
      object panel = Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "MeasureInfoPanel"), false);
      Assert.True((bool)Call(dock, "IsShowed", panel));
    }

    // The trends' manager brings the trends' page forward by its mode.
    [Fact]
    public void TheTrendsPageComesForwardByItsMode()
    {
      Call(form, "CheckRibbonCurrentTabPage", RibbonTabPageMode.Trends);
      Assert.Equal(Strings.Ribbon_Trends_TabPageMain_Title, Ribbon.CurrentTabPage.Text);
    }
  }
}
