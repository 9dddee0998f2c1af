using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.GARLARAView;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    DashboardTrendsCompound Board { get { return (DashboardTrendsCompound)Call(Window, "dashboard"); } }

    // The form shows, in place of the fixture's record, one of known sines (20 s unless given):
    // C3 at 6 Hz for its first half, at 16 Hz after; its trend board shown from the ribbon, empty.
    void OpenChangingSines(int Seconds = SinesSeconds)
    {
      Call(form, "CloseGARLARADocument");
      string sines = Path.Combine(dir, "changing.garlara");
      GARLARADocument doc;
      Converters.EdfRoundTripTests.MakeDocument(sines, out doc, null, Seconds * SinesRate,
        (t, line) => (short)(line == 0 ? 500 * Math.Sin(2 * Math.PI * (t < Seconds * SinesRate / 2 ? 6 : 16) * t / SinesRate) : 0));
      doc.CloseDocument();
      Assert.True((bool)Call(form, "OpenDocument", sines, null, false));
      Controller["TR_SW"].Execute();
      // The board's layout outlives a document: an earlier test's trends go.
      Controller["TR_REMOVEALL"].Execute();
    }

    // An entry of a ribbon gallery clicked, as its command executor hands the click on.
    void ClickGallery(string ID, Func<object, bool> Entry)
    {
      var gallery = Controller[ID].CommandInstances.OfType<Elegant.Ui.Gallery>().Single();
      gallery.SelectedItem = gallery.Items.Cast<GalleryValue>().First(v => Entry(v.GetValue()));
      Controller[ID].Execute(gallery);
    }

    void AddLibraryTrend(TrendBaseDataType Kind)
    {
      ClickGallery("TR_ADD", d => ((TrendDescription)d).Kind.BaseType == Kind);
    }

    void CalculateAll()
    {
      Type program = Studio.GetType("Ralvidor.EEG9.Program");
      program.GetField("TestModeEnabled").SetValue(null, true);
      try { Controller["TR_CALCALL"].Execute(); }
      finally { program.GetField("TestModeEnabled").SetValue(null, false); }
    }

    static float[] Values(DashScrollerTrend Trend, double Part)
    {
      var bank = (DataBankTracedElements)((IDataBankAccesible)Trend.MainFiller).Bank;
      return ((DataElementArray)bank.GetDataElement((int)(bank.DataElementCount * Part))).ActiveValues;
    }

    // The job: the board shown from the ribbon, a spectrum and a band trend (with the standard
    // bands) added from the library's gallery and calculated over the record show its values as
    // they change: the spectrum's peak at 6 Hz, then at 16 Hz; the theta band's power, then the
    // beta band's. The board draws them, no banner left.
    [Fact]
    public void RibbonTrendsOfASpectrumAndItsBandsFollowTheRecord()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      AddLibraryTrend(TrendBaseDataType.BAND);
      ClickGallery("TR_BAND", b => ((BandSet)b).Parameters.ServiceID == BandSetLibrary.BandSet_Std);
      CalculateAll();

      DashScrollerTrend spectrum = Board.TrendSlotList.Single(t => t.Layout.Kind.BaseType == TrendBaseDataType.SPECTRA);
      DashScrollerTrend bands = Board.TrendSlotList.Single(t => t.Layout.Kind.BaseType == TrendBaseDataType.BAND);
      double density = ((IDataBankAccesible)spectrum.MainFiller).Bank.Density;
      foreach (var at in new[] { Tuple.Create(0.2, 6), Tuple.Create(0.8, 16) })
      {
        float[] bins = Values(spectrum, at.Item1);
        Assert.InRange(Array.IndexOf(bins, bins.Max()) / density, at.Item2 - 1, at.Item2 + 1);
      }
      // Delta, theta, alpha, beta
      float[] early = Values(bands, 0.2), late = Values(bands, 0.8);
      Assert.True(early[1] > 10 * late[1] && late[3] > 10 * early[3], string.Join(" ", early) + " / " + string.Join(" ", late));

      Board.Render(DashboardUpdateMode.All);
      Bitmap picture = null;
      Board.GetPicturePresentation(null, TrendRequestMode.All, ref picture, false);
      foreach (DashScrollerTrend trend in Board.TrendSlotList)
      {
        Rectangle area = Rectangle.Intersect(trend.GetInternalArea().Rect, new Rectangle(Point.Empty, picture.Size));
        var colours = Enumerable.Range(area.Left, area.Width).SelectMany(x => Enumerable.Range(area.Top, area.Height).Select(y => picture.GetPixel(x, y).ToArgb())).Distinct().ToList();
        Assert.DoesNotContain(DashScrollerTrend.ErrorBannerColor.ToArgb(), colours);
        Assert.True(colours.Count > 1, trend.Layout.Kind.ToString());
      }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A right click on the trend opens the board's menu; its button of that name.
    Elegant.Ui.Button RightClick(DashScrollerTrend Trend, string Button)
    {
      Rectangle area = Trend.GetInternalArea().Rect;
      var click = new MouseEventArgs(MouseButtons.Right, 1, area.Left + area.Width / 2, area.Top + area.Height / 2, 0);
      Call(Board, "OnMouseDown", click);
      Call(Board, "OnMouseUp", click);
      return (Elegant.Ui.Button)Call(Call(form, "ContextMan"), Button);
    }

    // The job: a right click on a trend of the board opens the board's menu; its clone adds
    // another trend of the same kind, selected, right after it.
    [Fact]
    public void TheBoardsMenuClonesTheTrendRightClicked()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      var clone = RightClick(Board.TrendSlotList.Single(), "menuButtonTrendClone");
      Assert.True(clone.Visible && clone.Enabled);
      clone.PerformClick();

      Assert.Equal(2, Board.TrendSlotList.Count(t => t.Layout.Kind.BaseType == TrendBaseDataType.SPECTRA));
      Assert.Equal(Board.TrendSlotList[1].Layout.InstanceID, Board.GetSelectedTrendSlotLayout().InstanceID);
      Controller["TR_REMOVEALL"].Execute();
    }

    // The span of that mode and seconds chosen in the time line's menu, opened from the ribbon.
    void ChooseSpan(TrendTimeApertureMode Mode, double Seconds)
    {
      Controller["TR_TIMELINE"].Execute();
      var menu = (Elegant.Ui.ContextMenu)Call(Call(form, "ContextMan"), "menuDashboardTimeLine");
      menu.Items.OfType<Elegant.Ui.ToggleButton>().Single(b => (string)b.Tag == new TrendTimeAperture(Mode, Seconds).Encode()).PerformClick();
    }

    // The left and width of the virtual area of the board's trend and of its time line: the
    // line's labels stand over the trend's values where the two are the same.
    Rectangle TrendArea() { Rectangle r = Board.TrendSlotList.Single().GetVirtualArea().Rect; return new Rectangle(r.X, 0, r.Width, 0); }
    Rectangle LineArea() { Rectangle r = ((DashScroller)Board.GetSlot(DashboardBuilder.TimeLineSlotName)).GetVirtualArea().Rect; return new Rectangle(r.X, 0, r.Width, 0); }

    // The job: the time line's menu, opened from the ribbon, sets the span the page shows: ten
    // of the record's twenty seconds spread its trend over twice the board's width, and the time
    // line's labels with it, as they stand over the trend at every span, the time of day too.
    [Fact]
    public void TheTimeLinesSpanStretchesTheTrends()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      Assert.Equal(TrendArea(), LineArea());
      int whole = TrendArea().Width;
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);

      Assert.InRange(TrendArea().Width, 2 * whole - 4, 2 * whole + 4);
      Assert.Equal(TrendArea(), LineArea());
      Controller["TR_ABSTIME"].Execute();
      try
      {
        Assert.InRange(TrendArea().Width, 2 * whole - 4, 2 * whole + 4);
        Assert.Equal(TrendArea(), LineArea());
      }
      finally { Controller["TR_ABSTIME"].Execute(); ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: at a span shorter than the record the time line draws its slider, the page
    // of the record it shows (DashboardUpdateMode.SliderOnly had a bit past the int the slot tests).
    [Fact]
    public void TheTimeLineDrawsItsSliderAtASpanShorterThanTheRecord()
    {
      OpenChangingSines();
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);
      try
      {
        var slider = (Rectangle)Call(Board.GetSlot(DashboardBuilder.TimeLineSlotName), "SliderExternalRect");
        Assert.NotEqual(Color.White.ToArgb(), ((Bitmap)Call(Board, "bitmapAreaShadow")).GetPixel(slider.Left + slider.Width / 2, slider.Top + slider.Height / 2).ToArgb());
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
    }

    // A press beside the slider of the board's scroller (VCON), at its end: the page on.
    void PageTheBoardOn()
    {
      Rectangle bar = ((DashScroller)Board.GetSlot(DashboardBuilder.ContainerVirtualControllerName)).GetInternalArea().Rect;
      var press = new MouseEventArgs(MouseButtons.Left, 1, bar.Right - 2, bar.Top + bar.Height / 2, 0);
      foreach (string step in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
        Call(Board, step, press);
    }

    // A fault mended: at a span shorter than the record the board's scroller (VCON) brings the
    // trends and the time line over them to the rest of it: a press beside its slider pages on,
    // the wheel over the board back (no scroller was built; the time line takes no drag; the form
    // handed no key manager the wheel).
    [Fact]
    public void TheBoardsScrollerBringsTheTrendsToTheRestOfTheRecord()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);
      try
      {
        DashSlot trend = Board.TrendSlotList.Single(), line = Board.GetSlot(DashboardBuilder.TimeLineSlotName);
        int page = TrendArea().Width / 2;
        PageTheBoardOn();
        Assert.InRange(trend.ContentsVirtualOffset, page - 2, page + 2);
        Assert.Equal(trend.ContentsVirtualOffset, line.ContentsVirtualOffset);
        // the wheel over the board, no trend selected (a selected one takes it), given as Mono gives
        // it to the focused control: a ribbon button clicked (it went up the ribbon to the form)
        Board.ProcessSelection(Board.GetSelectedTrendSlotLayout(), true, true);
        Board.AreaHovered = true;
        Cursor.Position = Board.PointToScreen(new Point(Board.Width / 2, Board.Height - 5));
        KeyboardTests.Post(MeasureButton(), 0x20A, (IntPtr)(120 << 16), IntPtr.Zero);
        KeyboardTests.Pump();
        Assert.InRange(trend.ContentsVirtualOffset, 1, page - 2);
        Assert.Equal(trend.ContentsVirtualOffset, line.ContentsVirtualOffset);
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: the board keeps its place across a rebuild: at a minute on the page of a
    // 10-minute record, paged on, the time line hidden and shown again and the trend made taller
    // leave the trends and the line where they were (each rebuild put them at the record's start).
    [Fact]
    public void TheBoardKeepsItsPlaceAcrossARebuild()
    {
      OpenChangingSines(600);
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 60);
      try
      {
        PageTheBoardOn();
        int place = Board.TrendSlotList.Single().ContentsVirtualOffset;
        Assert.True(place > 0);
        foreach (string command in new[] { "TR_TIME", "TR_TIME", "TR_WIDEUP" })
        {
          Controller[command].Execute();
          Assert.Equal(place, Board.TrendSlotList.Single().ContentsVirtualOffset);
        }
        Assert.Equal(place, Board.GetSlot(DashboardBuilder.TimeLineSlotName).ContentsVirtualOffset);
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: with the time line hidden (TR_TIME) a span picked in its menu applies to the
    // trends (they kept the whole record until the time line was shown again).
    [Fact]
    public void ASpanPickedWithTheTimeLineHiddenStretchesTheTrends()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      Controller["TR_TIME"].Execute();
      int whole = TrendArea().Width;
      try
      {
        ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);
        Assert.InRange(TrendArea().Width, 2 * whole - 4, 2 * whole + 4);
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); Controller["TR_TIME"].Execute(); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: after a start that read the config the last one kept, the time line's menu
    // lists each span once (the config's spans were read in after the built-in ones).
    [Fact]
    public void TheTimeLinesMenuListsEachSpanOnceAfterARestart()
    {
      Ralvidor.EEG9.Config.Data.Save();
      Assert.True(Ralvidor.EEG9.Config.Initialize(false, false), Ralvidor.EEG9.Config.InitException?.ToString());
      object again = Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "FormManager"), "CreateInitialForm");
      try
      {
        var menu = (Elegant.Ui.ContextMenu)Call(Call(again, "ContextMan"), "menuDashboardTimeLine");
        var spans = menu.Items.OfType<Elegant.Ui.ToggleButton>().Select(b => b.Tag).Where(t => t != null).ToList();
        Assert.NotEmpty(spans);
        Assert.Equal(spans.Distinct(), spans);
      }
      finally { Call(again, "DestroyManagers"); ((Form)again).Dispose(); }
    }

    // A fault mended: at a span a centimetre (10 s/cm, 6 cm/h) a record shorter than the page fills
    // it, as the time line keeps its range to the record: its labels spread over the page while
    // the trend took the record's centimetres (75 px of 20 s at 10 s/cm).
    [Fact]
    public void ARecordShorterThanThePageFillsItAtASpanACentimetre()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      int page = TrendArea().Width;
      try
      {
        foreach (var span in new[] { Tuple.Create(TrendTimeApertureMode.Sweep, 10.0), Tuple.Create(TrendTimeApertureMode.CmPerHour, 600.0) })
        {
          ChooseSpan(span.Item1, span.Item2);
          Assert.Equal(page, TrendArea().Width);
          Assert.Equal(TrendArea(), LineArea());
        }
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: a span a centimetre chosen first on a record longer than the page (600 s at
    // 10 s/cm, 60 cm) stretches the time line's labels as the trend (they read the whole record
    // over the page, the former span's, until the board was laid out again).
    [Fact]
    public void TheFirstChoiceOfASpanACentimetreStretchesTheTimeLine()
    {
      OpenChangingSines(600);
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      int page = TrendArea().Width;
      try
      {
        ChooseSpan(TrendTimeApertureMode.Sweep, 10);
        Assert.True(TrendArea().Width > 2 * page, TrendArea() + " over " + page);
        Assert.Equal(TrendArea(), LineArea());
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: a record opened after a longer one spans its own length on the board (the
    // time line's total only grew: ten seconds on the page of 20 s after a 600-s record spread
    // the trend over sixty pages).
    [Fact]
    public void ARecordOpenedAfterALongerOneSpansItsOwnLength()
    {
      OpenChangingSines(600);
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      int page = TrendArea().Width;
      try
      {
        ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);
        Assert.InRange(TrendArea().Width, 2 * page - 4, 2 * page + 4);
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: each of the library's layouts with trends taken and calculated: every trend shows
    // the record's values (the amplitude trends the view's first lead, C3's 50 uV sine), fitted to them.
    [Fact]
    public void TheLibrarysLayoutsAreTakenAndCalculated()
    {
      OpenChangingSines();
      foreach (string id in new[] { DashboardEnvironmentLibrary.DashboardLayoutStandard, DashboardEnvironmentLibrary.DashboardLayoutExtended })
      {
        ClickGallery("TR_LAYOUT", l => ((DashboardConfigParametersBase)l).Parameters.Name == id);
        CalculateAll();
        Assert.NotEmpty(Board.TrendSlotList);
        foreach (DashScrollerTrend trend in Board.TrendSlotList)
        {
          var bank = (DataBankTracedElements)((IDataBankAccesible)trend.MainFiller).Bank;
          double largest = Enumerable.Range(0, bank.DataElementCount).Max(i => Math.Abs(((DataElementSingle)bank.GetDataElement(i)).Value));
          Assert.InRange(largest, 45, 55);
          double low = 0, high = 0;
          trend.Layout.GetDoubleScales(ref low, ref high);
          Assert.Equal(largest, high, 3);
        }
      }
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the board's close button hides the board: the window gives it the height of the view's scroll bar alone.
    [Fact]
    public void TheBoardClosedIsHidden()
    {
      OpenChangingSines();
      Assert.True(Board.Height > Board.Pars.MasterWideness);
      Controller["TR_CLOSE"].Execute();
      Assert.Equal(Board.Pars.MasterWideness, Board.Height);
      Controller["TR_SW"].Execute();
    }

    // The job: the board's menu exports the data of the trend right-clicked to the text file named
    // in the save dialog: its title and a line a value.
    [Fact]
    public void TheBoardsMenuExportsTheTrendsData()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      DashScrollerTrend spectrum = Board.TrendSlotList.Single();
      string text = Path.Combine(dir, "spectrum.txt");
      Assert.Null(Answering(() => RightClick(spectrum, "menuButtonTrendExport").PerformClick(), text));

      string[] lines = File.ReadAllLines(text);
      Assert.Equal(spectrum.Layout.GetSlotTitle(), lines[0]);
      Assert.True(lines.Length > ((DataBankTracedElements)((IDataBankAccesible)spectrum.MainFiller).Bank).DataElementCount, string.Join("\n", lines.Take(5)));
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the board's menu resets a zoomed spectrum's scale, as the ribbon's fit does.
    [Fact]
    public void TheBoardsMenuResetsAZoomedSpectrumsScale()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      Func<double> span = () => { double low = 0, high = 0; Board.GetSelectedTrendSlotLayout().GetDoubleScales(ref low, ref high); return high - low; };
      double whole = span();
      Controller["TR_SCALE1UP"].Execute();
      var reset = RightClick(Board.TrendSlotList.Single(), "menuButtonTrendsScaleReset");
      Assert.True(reset.Enabled);
      reset.PerformClick();
      Assert.Equal(whole, span(), 6);
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the board's time line shows the record's time (minutes and seconds), and after
    // TR_ABSTIME the time of day.
    [Fact]
    public void TheTimeLineShowsTheRecordsTimeThenTheTimeOfDay()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      Func<string[]> texts = () =>
      {
        var line = (DashScrollerWithFillers)Board.GetSlot(DashboardBuilder.TimeLineSlotName);
        return Board.GetTimeData(line, 0, line.GetLeftFillerDrawLimit(true), line.GetRightFillerDrawLimit(true), 0,
          TimeLineLayoutMode.TimeLine | TimeLineLayoutMode.ValuesMandatory, t => 6 * t.Length).Select(p => p.Text).Where(t => t != null).ToArray();
      };
      Assert.Contains("00:05", texts());
      Controller["TR_ABSTIME"].Execute();
      try { Assert.Contains(new DateTime(1, 1, 1, 0, 0, 5).ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern.Replace(" tt", "")), texts()); }
      finally { Controller["TR_ABSTIME"].Execute(); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the ribbon's scale buttons zoom the selected trend's values (its span halved) and
    // fit it back to them; the normalization steps a spectrum's gradient range.
    [Fact]
    public void TheScaleButtonsZoomAndFitTheSelectedTrend()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      TrendSlotLayout layout = Board.GetSelectedTrendSlotLayout();
      double low = 0, high = 0;
      layout.GetDoubleScales(ref low, ref high);
      Controller["TR_SCALE1UP"].Execute();
      double low2 = 0, high2 = 0;
      Board.GetSelectedTrendSlotLayout().GetDoubleScales(ref low2, ref high2);
      Assert.Equal((high - low) / 2, high2 - low2, 6);
      Controller["TR_SCALERESET"].Execute();
      Board.GetSelectedTrendSlotLayout().GetDoubleScales(ref low2, ref high2);
      Assert.Equal(high - low, high2 - low2, 6);

      float to = layout.Adj_GradientScale.Norm_To;
      Controller["TR_NORM"].Execute();
      Assert.True(Board.GetSelectedTrendSlotLayout().Adj_GradientScale.Norm_To < to);
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the ribbon removes the selected trend alone, then all of them.
    [Fact]
    public void TheRibbonRemovesTheSelectedTrendThenAll()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      AddLibraryTrend(TrendBaseDataType.BAND);
      Controller["TR_REMOVE"].Execute();
      Assert.Equal(TrendBaseDataType.SPECTRA, Board.TrendSlotList.Single().Layout.Kind.BaseType);
      Controller["TR_REMOVEALL"].Execute();
      Assert.Empty(Board.TrendSlotList);
      Assert.False(Controller["TR_REMOVE"].Enabled);
    }

    // The job: the ribbon removes the other trends, keeping the selected one; where the others
    // were, the board is blank.
    [Fact]
    public void TheRibbonRemovesTheOtherTrends()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      AddLibraryTrend(TrendBaseDataType.BAND);
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      int kept = Board.GetSelectedTrendSlotLayout().InstanceID;
      Controller["TR_REMOVEOTHERS"].Execute();
      Assert.Equal(kept, Board.TrendSlotList.Single().Layout.InstanceID);

      Bitmap picture = null;
      Board.GetPicturePresentation(null, TrendRequestMode.All, ref picture, false);
      Rectangle rest = Board.TrendSlotList.Single().GetInternalArea().Rect;
      var area = new Rectangle(rest.Left, rest.Bottom + 2, rest.Width, Board.Height - rest.Bottom - 2);
      Assert.True(area.Height > 10);
      Assert.Single(Enumerable.Range(area.Left, area.Width).SelectMany(x => Enumerable.Range(area.Top, area.Height).Select(y => picture.GetPixel(x, y).ToArgb())).Distinct());
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the ribbon's channel selector offers the record's leads; the lead chosen (C4, flat)
    // is the one the trend is calculated on anew, where it showed the view's first (C3's sine).
    [Fact]
    public void TheChannelSelectorSetsTheTrendsLead()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      Assert.True(Values(Board.TrendSlotList.Single(), 0.2).Max() > 10);
      Controller["TR_CHANNEL"].Execute();
      var leads = (Elegant.Ui.Gallery)Call(Call(Call(form, "TrendMan"), "UIDSelectorMenu"), "galleryView");
      leads.SelectedItem = leads.Items.Cast<GalleryValue>().Single(v => v.UserValue == "C4");
      CalculateAll();

      DashScrollerTrend trend = Board.TrendSlotList.Single();
      Assert.Equal(Ralvidor.Essentials.UID.C4, trend.Layout.ActivePrimaryUID);
      Assert.Equal(0, Values(trend, 0.2).Max());
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: a lead picked on the channel selector's electrode grid (its electrode with the main
    // referent, the record's leads' NOREF) is the trend's, calculated on it (C3's sine, after C4);
    // a filler cell of the grid is not chosen.
    [Fact]
    public void TheChannelSelectorsElectrodeGridSetsTheTrendsLead()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      Controller["TR_CHANNEL"].Execute();
      var grid = (Elegant.Ui.Gallery)Call(Call(Call(form, "TrendMan"), "UIDSelectorMenu"), "galleryEEG");
      Action<Ralvidor.Essentials.UID> pick = uid => grid.SelectedItem = grid.Items.Cast<GalleryValue>().First(v => (Ralvidor.Essentials.UID)Call(v.GetValue(), "uid") == uid);
      pick(Ralvidor.Essentials.UID.NOP);
      Assert.Equal(Ralvidor.Essentials.UID.C3, Board.TrendSlotList.Single().Layout.ActivePrimaryUID);
      pick(Ralvidor.Essentials.UID.C4);
      Assert.Equal(Ralvidor.Essentials.UID.C4, Board.TrendSlotList.Single().Layout.ActivePrimaryUID);
      pick(Ralvidor.Essentials.UID.C3);
      CalculateAll();
      Assert.True(Values(Board.TrendSlotList.Single(), 0.2).Max() > 10);
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: the channel selector's popup shows every lead of a 19-lead record, in a list
    // as tall as the electrode grid beside it (the stand-in gallery's preferred size was a row).
    [Fact]
    public void TheChannelSelectorShowsEveryLead()
    {
      OpenSines();
      Controller["TR_SW"].Execute();
      Controller["TR_REMOVEALL"].Execute();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      Controller["TR_CHANNEL"].Execute();
      object selector = Call(Call(form, "TrendMan"), "UIDSelectorMenu");
      var leads = (Elegant.Ui.Gallery)Call(selector, "galleryView");
      Assert.Equal(Leads.Length, leads.Items.Count);
      Assert.Equal(((Control)Call(selector, "galleryEEG")).Height, leads.Height);
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: the board's layout kept in the library comes back after the board was reset, and
    // the library's entry removed goes.
    [Fact]
    public void ABoardLayoutKeptInTheLibraryComesBack()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      var library = (DashboardEnvironmentLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "DashboardsList");
      Controller["TR_DASHSAVE"].Execute();
      var saved = (DashboardConfigParametersBase)library.ActiveItem;
      Controller["TR_RESET"].Execute();
      Assert.Empty(Board.TrendSlotList);

      ClickGallery("TR_LAYOUT", l => l == saved);
      Assert.Equal(TrendBaseDataType.SPECTRA, Board.TrendSlotList.Single().Layout.Kind.BaseType);
      Controller["TR_DASHREMOVE"].Execute();
      Assert.DoesNotContain(saved, library);
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: a layout kept in the library and taken back shows its span of the record shown:
    // ten seconds on the page of a 600-s record, kept on a 20-s one (the span took the layout's own
    // record, half of the one shown; read from its file, of no record, it showed the whole of it).
    [Fact]
    public void ABoardLayoutTakenBackShowsItsSpanOfTheRecordShown()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 10);
      Controller["TR_DASHSAVE"].Execute();
      var saved = ((DashboardEnvironmentLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "DashboardsList")).ActiveItem;
      OpenChangingSines(600);
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0);
      int page = TrendArea().Width;
      try
      {
        ClickGallery("TR_LAYOUT", l => l == saved);
        Assert.InRange(TrendArea().Width, 60 * page - 60, 60 * page + 60);
      }
      finally { ChooseSpan(TrendTimeApertureMode.DiscreteToPage, 0); Controller["TR_DASHREMOVE"].Execute(); }
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: a layout kept in the library, and one removed, are so in its folder at once, as
    // a restart reads it (they stayed in memory, written by the options' OK only).
    [Fact]
    public void ABoardLayoutKeptOrRemovedIsSoInTheLibrarysFolder()
    {
      OpenChangingSines();
      // The libraries as the program's start has them: enabled, then given their folders.
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      Ralvidor.EEG9.Config.Data.InitializeAlways();
      var library = (DashboardEnvironmentLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "DashboardsList");
      Controller["TR_DASHSAVE"].Execute();
      string name = library.ActiveItem.Parameters.Name;
      Func<bool> kept = () => Directory.GetFiles(library.BaseLibraryPath).Any(f => File.ReadAllText(f).Contains(name));
      Assert.True(kept());
      Controller["TR_DASHREMOVE"].Execute();
      Assert.False(kept());
    }

    // The TRENDS licence gate: while a record is being made in the input module with no key, a
    // trend is restricted and its slot shows the banner saying so; reviewed, it is not.
    [Fact]
    public void WhileRecordingWithNoKeyTheTrendsAreRestricted()
    {
      OpenChangingSines();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      var session = (Session)Call(Window, "GetBoundSession");
      Type manager = Studio.GetType("Ralvidor.EEG9.Managers.TrendProcessingManager");
      var kind = new TrendKind(TrendBaseDataType.SPECTRA);
      Assert.False((bool)Call(manager, "TrendKindRestricted", kind, session));
      session.Parameters.Inputing = true;
      try
      {
        Assert.True((bool)Call(manager, "TrendKindRestricted", kind, session));
        Board.LinkDataToTrends(false);
        Assert.Equal("Trends_Banner_Restricted", Board.GetErrorString(Board.TrendSlotList.Single().Layout));
      }
      finally { session.Parameters.Inputing = false; }
      Controller["TR_REMOVEALL"].Execute();
    }

    // The time line's picture as the board shows it.
    int[] TimeLinePicture()
    {
      Bitmap picture = null;
      Board.GetPicturePresentation(null, TrendRequestMode.All, ref picture, false);
      Rectangle r = ((DashScroller)Board.GetSlot(DashboardBuilder.TimeLineSlotName)).GetInternalArea().Rect;
      return Enumerable.Range(r.Left, r.Width).SelectMany(x => Enumerable.Range(r.Top, r.Height).Select(y => picture.GetPixel(x, y).ToArgb())).ToArray();
    }

    // The job: calculate-all on the board during the input keeps the program up, as the first
    // commit's live calculation has it behind the licence's banner (the board shown during REC, and
    // before the next REC); after REC, STOP, REC, STOP the time line spans the whole record, as the
    // board built anew shows it (it kept the picture of its first showing).
    [Fact]
    public void CalculateAllDuringTheInputKeepsUpAndTheTimeLineSpansTheRecord()
    {
      Session session = RecordNewDocument();
      Controller["TR_SW"].Execute();
      Controller["TR_REMOVEALL"].Execute();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      try { CalculateAll(); }
      finally { StopInput(); }
      long recorded = session.Parameters.TotalRecordedTranslatedSampleCount;
      Controller["REC"].Execute();
      try
      {
        CalculateAll();
        WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= 4 * recorded);
      }
      finally { StopInput(); }
      int[] shown = TimeLinePicture();
      Controller["TR_SW"].Execute();
      Controller["TR_SW"].Execute();
      Assert.Equal(TimeLinePicture(), shown);
      Controller["TR_REMOVEALL"].Execute();
    }

    // The job: after MON, REC, STOP, REC, STOP with the board shown, the time line spans the record
    // (not the monitored part) and the export's stamps are the samples' own times of day: from the
    // first REC's start, none past the last STOP.
    [Fact]
    public void AfterMonAndTwoRecsTheTimeLineAndTheExportCarryTheRecordsTimes()
    {
      Session session = RecordNewDocument(monitorFirst: true);
      Controller["TR_SW"].Execute();
      ClickGallery("TR_LAYOUT", l => ((DashboardConfigParametersBase)l).Parameters.Name == DashboardEnvironmentLibrary.DashboardLayoutStandard);
      DateTime recStart = session.Info.LocalRecStartDateTime;
      try { CalculateAll(); }
      finally { StopInput(); }
      long recorded = session.Parameters.TotalRecordedTranslatedSampleCount;
      Controller["REC"].Execute();
      try { WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= recorded + 500); }
      finally { StopInput(); }
      DateTime stopped = DateTime.Now;
      CalculateAll();
      Assert.Equal(session.Parameters.TicksToSeconds(session.Parameters.TotalRecordedTranslatedSampleCount),
        Board.Pars.Layout.TimeLinePar.TotalSeconds, 2);
      string text = Path.Combine(dir, "record.txt");
      Assert.Null(Answering(() => RightClick(Board.TrendSlotList.First(), "menuButtonTrendExport").PerformClick(), text));
      string[] stamps = File.ReadAllLines(text).Skip(1).Where(l => l.Length > 0).Select(l => l.Split('\t')[0]).ToArray();
      // the first sample's time of day, which the input's first time node gives a few ms after the REC's start
      Assert.InRange((DateTime.Parse(stamps.First()) - recStart).TotalMilliseconds, -50, 50);
      Assert.True(DateTime.Parse(stamps.Last()) < stopped, stamps.Last());
      Controller["TR_REMOVEALL"].Execute();
    }

    // A fault mended: the board's live trends first started in a REC after a STOP (the board hidden
    // in the first REC, shown and calculated before the next) leave the view drawing the new samples
    // (they marked the shared input live and resized its windows under the view's transcoder, which
    // read the former window: a flat line, and past its end an IndexOutOfRangeException).
    [Fact]
    public void LiveTrendsFirstStartedInARecAfterAStopLeaveTheViewDrawing()
    {
      Session session = RecordNewDocument();
      StopInput();
      Controller["TR_SW"].Execute();
      Controller["TR_REMOVEALL"].Execute();
      AddLibraryTrend(TrendBaseDataType.SPECTRA);
      CalculateAll();
      long recorded = session.Parameters.TotalRecordedTranslatedSampleCount;
      Controller["REC"].Execute();
      try
      {
        WaitFor(() => session.Parameters.TotalRecordedTranslatedSampleCount >= recorded + 750);
        var view = (CyclicDataMatrix<float>)session.ActiveView.DataSources[0].AccessMatrix();
        long stop = session.Input.DataSources[0].TotalExpandedSampleCount;
        float[] last = Enumerable.Range(1, 500).Select(i => view.data[(stop - i) % view.Cols * view.Rows]).ToArray();
        Assert.True(last.Max() - last.Min() > 50, string.Join(" ", last.Take(10)));
      }
      finally { StopInput(); }
      Controller["TR_REMOVEALL"].Execute();
    }
  }
}
