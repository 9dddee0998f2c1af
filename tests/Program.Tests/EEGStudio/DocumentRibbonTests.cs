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

    /// <summary>The ribbon's button of the document's P_MSR command, its page brought forward.</summary>
    Elegant.Ui.Button MeasureButton()
    {
      Elegant.Ui.RibbonTabPage page = Ribbon.TabPages.Cast<Elegant.Ui.RibbonTabPage>().Single(p => p.Text == Strings.Ribbon_TabPageWork_Text);
      Ribbon.CurrentTabPage = page;
      return page.Controls.Cast<Control>().SelectMany(g => g.Controls.OfType<Elegant.Ui.Button>())
        .Single(b => b.Text == Strings.Ribbon_CheckBoxMeasurePanel_Text);
    }

    bool MeasurePanelShown()
    {
      object dock = Call(form, "DockManager");
      return (bool)Call(dock, "IsShowed", Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "MeasureInfoPanel"), false));
    }

    // The job: on its page, the ribbon's button of the document's P_MSR command is enabled, and
    // a click on it shows the measure panel.
    [Fact]
    public void TheMeasureButtonOfTheRibbonShowsTheMeasurePanel()
    {
      Elegant.Ui.Button button = MeasureButton();
      Assert.True(button.Enabled);

      button.PerformClick();

      Assert.True(MeasurePanelShown());
    }

    // The job: a ribbon button runs its command on a left click alone: a middle click on the
    // measure panel's button leaves the panel hidden, a left click shows it.
    [Fact]
    public void ARibbonButtonRunsItsCommandOnALeftClickOnly()
    {
      Elegant.Ui.Button button = MeasureButton();
      var at = (IntPtr)(5 << 16 | 5);

      // The presses and releases as the X server's events come in.
      KeyboardTests.Post(button, 0x207, (IntPtr)0x10, at);
      KeyboardTests.Post(button, 0x208, IntPtr.Zero, at);
      KeyboardTests.Pump();
      Assert.False(MeasurePanelShown());
      KeyboardTests.Post(button, 0x201, (IntPtr)1, at);
      KeyboardTests.Post(button, 0x202, IntPtr.Zero, at);
      KeyboardTests.Pump();
      Assert.True(MeasurePanelShown());
    }

    // The video, ambulator and map settings pages carry the buttons of their commands: a click on
    // the map settings page's button shows the map panel; the ambulator's completion, not carried
    // out yet, stays disabled.
    [Fact]
    public void TheVideoAmbulatorAndMapPagesCarryTheirCommands()
    {
      var controller = (Ralvidor.CommandManagement.CommandManager)Call(form, "controller");
      Func<string, string, Elegant.Ui.Button> button = (pageText, id) => Ribbon.TabPages.Cast<Elegant.Ui.RibbonTabPage>().Single(p => p.Text == pageText)
        .Controls.Cast<Control>().SelectMany(g => g.Controls.OfType<Elegant.Ui.Button>()).Single(b => controller[id].CommandInstances.Cast<object>().Contains(b));
      button(Strings.Ribbon_TabPageVideo_Text, "VID_WND1");
      button(Strings.Ribbon_TabPageVideo_Text, "VID_WND2");
      button(Strings.Ribbon_TabPageVideo_Text, "VID_MARKER");
      button(Strings.Ribbon_TabPageAmbulatoryControl_Text, "MON");
      Assert.False(button(Strings.Ribbon_TabPageAmbulatoryControl_Text, "AMB_END").Enabled);

      Elegant.Ui.Button maps = button(Strings.Ribbon_TabPageProcessingAppearance_Text, "P_MAPS");
      Ribbon.CurrentTabPage = (Elegant.Ui.RibbonTabPage)maps.Parent.Parent;
      maps.PerformClick();

      object dock = Call(form, "DockManager");
      object panel = Call(dock, "GetContent", Enum.Parse(Studio.GetType("Ralvidor.EEG9.ContentType"), "TopoInfoPanel"), false);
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
