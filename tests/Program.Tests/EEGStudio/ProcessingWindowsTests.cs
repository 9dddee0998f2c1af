using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  /// <summary>
  /// The processing windows and panels on a 19-lead EDF opened (imported) in the form in place of the
  /// fixture's record: frontal leads a 6 Hz 40 uV sine, central leads 20 Hz 20 uV, parietal,
  /// temporal-posterior and occipital leads 10 Hz 50 uV, O2 at 1.5 times O1.
  /// </summary>
  public partial class DocumentJobsTests
  {
    const int SinesRate = 250, SinesSeconds = 20;
    static readonly string[] Leads = { "Fp1", "Fp2", "F7", "F3", "Fz", "F4", "F8", "T3", "C3", "Cz", "C4", "T4", "T5", "P3", "Pz", "P4", "T6", "O1", "O2" };

    /// <summary>The lead's sine: its frequency (Hz) and amplitude (uV).</summary>
    internal static Tuple<double, double> Sine(string lead)
    {
      if (lead.StartsWith("F"))
        return Tuple.Create(6.0, 40.0);
      if (lead.StartsWith("C") || lead == "T3" || lead == "T4")
        return Tuple.Create(20.0, 20.0);
      return Tuple.Create(10.0, lead == "O2" ? 75.0 : 50.0);
    }

    /// <summary>An EDF file of the leads' sines, 0.1 uV a unit, one record a second.</summary>
    internal static void WriteEdf(string file, int seconds = SinesSeconds)
    {
      var header = new StringBuilder();
      Func<string, int, string> pad = (s, w) => s.PadRight(w);
      int n = Leads.Length;
      header.Append(pad("0", 8)).Append(pad("X X X X", 80)).Append(pad("Startdate 01-JAN-2020 X X X", 80)).Append("01.01.2000.00.00")
        .Append(pad((256 * (n + 1)).ToString(), 8)).Append(pad("", 44)).Append(pad(seconds.ToString(), 8)).Append(pad("1", 8)).Append(pad(n.ToString(), 4));
      foreach (var field in new[] { Tuple.Create("", 16), Tuple.Create("AgAgCl", 80), Tuple.Create("uV", 8), Tuple.Create("-3276.8", 8), Tuple.Create("3276.7", 8),
        Tuple.Create("-32768", 8), Tuple.Create("32767", 8), Tuple.Create("", 80), Tuple.Create(SinesRate.ToString(), 8), Tuple.Create("", 32) })
        foreach (string lead in Leads)
          header.Append(pad(field.Item2 == 16 ? "EEG " + lead : field.Item1, field.Item2));
      using (var writer = new BinaryWriter(File.Create(file)))
      {
        writer.Write(Encoding.ASCII.GetBytes(header.ToString()));
        for (int second = 0; second < seconds; second++)
          foreach (string lead in Leads)
            for (int i = 0; i < SinesRate; i++)
              writer.Write((short)Math.Round(10 * Sine(lead).Item2 * Math.Sin(2 * Math.PI * Sine(lead).Item1 * (second + (double)i / SinesRate))));
      }
    }

    /// <summary>The fixture's record closed, the sines' EDF written and opened (imported) in the form.</summary>
    void OpenSines()
    {
      // Each processing window as a fresh configuration lays it out (the settings keep the layout a
      // window closed with, and the settings stay for the test process).
      Ralvidor.EEG9.Config.Data.ProcAppearPar.WindowLayoutList.Clear();
      Call(form, "CloseGARLARADocument");
      string edf = Path.Combine(dir, "sines.edf");
      WriteEdf(edf);
      Assert.True((bool)Call(form, "OpenDocument", edf, null, false));
      Application.DoEvents();
    }

    object Open(string id)
    {
      OpenSines();
      Controller.ProcessUpdates();
      Assert.True(Controller[id].Enabled, id);
      Controller[id].Execute();
      Application.DoEvents();
      return Call(form, "ActiveProcessingContent");
    }

    /// <summary>Each link of the window by its name, with its data's value over f-0.5..f+0.5 (the bins' maximum or sum).</summary>
    static System.Collections.Generic.Dictionary<string, Func<double, Ralvidor.Parameters.RangeProcessingMode, double>> Links(object window)
    {
      return ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().ToDictionary(l => (string)Call(l, "Name"),
        l => new Func<double, Ralvidor.Parameters.RangeProcessingMode, double>((f, mode) => (double)Call(l, "GetRangeValue", 0, f - 0.5, f + 0.5, mode)));
    }

    // The job: the ribbon's spectrum button opens the spectrum window over the whole record; each
    // lead's spectrum peaks at its sine's frequency, its band table puts each lead's power in the
    // band of its sine, and in amplitudes O2 stands at 1.5 times O1.
    [Fact]
    public void TheSpectrumWindowPeaksAtEachLeadsSineFrequency()
    {
      object window = Open("SPECTRUM");
      var links = Links(window);
      Assert.Equal(Leads.Length, links.Count);
      foreach (var link in links)
      {
        double own = Sine(link.Key).Item1;
        foreach (double f in new[] { 6.0, 10, 20 }.Where(f => f != own))
          Assert.True(link.Value(own, Ralvidor.Parameters.RangeProcessingMode.Max) > 100 * link.Value(f, Ralvidor.Parameters.RangeProcessingMode.Max), link.Key + " at " + f + " Hz");
      }
      var columns = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>().ToList();
      Assert.Equal(new[] { "Delta", "Theta", "Alpha", "Beta" }, columns.Select(c => (string)Call(c, "Title")));
      Func<string, int> strongest = lead => columns.Select((c, i) => Tuple.Create(i, (double)Call(((Array)Call(c, "Data")).GetValue(((System.Collections.IList)Call(Call(window, "LinkMan"), "List")).Cast<object>().ToList().FindIndex(l => (string)Call(l, "Name") == lead)), "Value"))).OrderBy(t => -t.Item2).First().Item1;
      Assert.Equal(1, strongest("F3"));
      Assert.Equal(2, strongest("O1"));

      Controller.ProcessUpdates();
      Controller["VAMP"].Execute();
      links = Links(window);
      Assert.InRange(links["O2"](10, Ralvidor.Parameters.RangeProcessingMode.Max) / links["O1"](10, Ralvidor.Parameters.RangeProcessingMode.Max), 1.45, 1.55);
    }

    // The job: a press in a spectrum plot reads the plot's value at that point (the keyboard's
    // state at that moment tells whether Ctrl asks for the extremum); the release ends the reading.
    [Fact]
    public void APressInASpectrumPlotReadsItsValueThere()
    {
      object window = Open("SPECTRUM");
      var plots = (Control)Call(window, "PlotCon");
      plots.Refresh();
      object slice = Call(plots, "ActiveSlice");
      var body = (System.Drawing.Rectangle)Call(((System.Collections.IList)Call(slice, "ElementList"))[0], "BodyRect");
      var at = new MouseEventArgs(MouseButtons.Left, 1, body.Left + body.Width / 2, body.Top + body.Height / 2, 0);
      Call(plots, "OnMouseDown", at);
      Assert.Equal(0, (int)Call(slice, "CaptureIndex"));
      Assert.Equal(at.X, (int)Call(slice, "CaptureX"));
      Call(plots, "OnMouseUp", at);
      Assert.Equal(-1, (int)Call(slice, "CaptureIndex"));
    }

    // The job: a press on a lead's peak in the amplitude spectrum reads the peak's value, at a frequency the
    // horizontal ruler's shift low (3 px, 0.75 Hz here: the view measures it from the ruler's shift).
    [Fact]
    public void APressOnASpectrumPeakReadsThePeaksValue()
    {
      object window = Open("SPECTRUM");
      Controller["VAMP"].Execute();
      var plots = (Control)Call(window, "PlotCon");
      plots.Refresh();
      object plot = ((System.Collections.IList)Call(Call(plots, "ActiveSlice"), "ElementList"))[0];
      var up = (double[])Call(((System.Collections.IList)Call(plot, "Layers"))[0], "UpValue");
      int peak = Array.IndexOf(up, up.Max());
      var at = new MouseEventArgs(MouseButtons.Left, 1, ((System.Drawing.Rectangle)Call(plot, "PrivateRect")).Left + peak, ((System.Drawing.Rectangle)Call(plot, "PrivateRect")).Top + 10, 0);
      Call(plots, "OnMouseDown", at);
      Assert.Equal(up.Max(), (double)Call(plot, "ChasedVerticalValue"));
      Assert.InRange((double)Call(plot, "ChasedHorizontalValue"), Sine((string)Call(plot, "Title")).Item1 - 1, Sine((string)Call(plot, "Title")).Item1);
      Call(plots, "OnMouseUp", at);
    }

    // The job: the ribbon's mapping button opens the amplitude maps of the record's first chunk, one a
    // step; where O2's sine peaks the map's highest electrode is O2's, the occipital ones above the
    // frontal ones.
    [Fact]
    public void TheMappingWindowsMapsPeakOverTheOccipitalLeads()
    {
      object window = Open("MAPPING");
      var names = ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().Select(l => (string)Call(l, "Name")).ToList();
      var maps = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>()
        .Select(c => ((Array)Call(c, "Data")).Cast<object>().Select(v => (double)Call(v, "Value")).ToList()).ToList();
      Assert.Equal(200, maps.Count);
      var peak = maps.OrderBy(m => -m[names.IndexOf("O2")]).First();
      Assert.Equal("O2", names[peak.IndexOf(peak.Max())]);
      Assert.InRange(peak[names.IndexOf("O2")], 74, 77); // the view's filters settling at the record's start
      Assert.True(peak[names.IndexOf("O1")] > peak[names.IndexOf("F7")]);
    }

    // A fault mended: the mapping window over 8 s maps the whole interval, a segment of 200 samples
    // a chunk, the next chunk's maps after the first's (it kept the last segment's maps alone, no chunk).
    [Fact]
    public void TheMappingWindowMapsItsWholeIntervalChunkByChunk()
    {
      OpenSines();
      var session = (Session)Call(Window, "GetBoundSession");
      var selection = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(0, 8 * SinesRate) };
      selection.Tail.CollapsedOffsetStop = 8 * SinesRate;
      selection.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
      session.AddOccurrenceToDepository(selection);
      session.RecalculateOffsets();
      Controller.ProcessUpdates();
      Controller["MAPPING"].Execute();
      object window = Call(form, "ActiveProcessingContent");
      Assert.Equal(10, ((IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking")).TotalChunkCount);
      Func<double[]> first = () => ((Array)Call(((System.Collections.IList)Call(Call(window, "ColumnMan"), "List"))[0], "Data")).Cast<object>().Select(v => (double)Call(v, "Value")).ToArray();
      double[] start = first();
      Controller.ProcessUpdates();
      Assert.True(Controller["CHUNK_NEXT"].Enabled);
      Controller["CHUNK_NEXT"].Execute();
      Assert.Equal(1, ((IntervalChunking)Call(Call(window, "ProcessMan"), "Chunking")).ChunkIndex);
      Assert.NotEqual(start, first());
    }

    // A fault mended: the mapping window's chunks are a segment each, so the chunk gallery (whose Off
    // mapped the segments at once, the last one's maps kept) is off for it.
    [Fact]
    public void TheMappingWindowOffersNoChunkLength()
    {
      Open("MAPPING");
      Controller.ProcessUpdates();
      Assert.False(Controller["GALLERY_CHUNKS"].Enabled);
    }

    // The job: the indices window counts, for each lead, how much of the record its zero crossings
    // (ZERO) or its extrema (LOC_EXTR) put at each frequency: all of each lead's at its sine's.
    [Fact]
    public void TheIndicesWindowPutsEachLeadsZeroCrossingsAndExtremaAtItsSine()
    {
      object window = Open("INDICES");
      foreach (string mode in new[] { "ZERO", "LOC_EXTR" })
      {
        Controller.ProcessUpdates();
        Assert.True(Controller[mode].Enabled, mode);
        Controller[mode].Execute();
        Assert.True(Controller[mode].Checked, mode);
        // Each lead's crossings (or extrema) a period apart: a 20 Hz sine's (12.5 samples) fall in the
        // bins about 20 Hz, the others' in the bin at their frequency.
        foreach (var link in Links(window))
        {
          double own = Sine(link.Key).Item1;
          Assert.True(link.Value(own, Ralvidor.Parameters.RangeProcessingMode.Max) > (own == 20 ? 15 : 60), mode + " " + link.Key);
          foreach (double f in new[] { 6.0, 10, 20 }.Where(f => f != own))
            Assert.Equal(0, link.Value(f, Ralvidor.Parameters.RangeProcessingMode.Max));
        }
      }
    }

    /// <summary>The gallery of the command: the item named so chosen, as a click on it chooses it.</summary>
    void Choose(string id, string name)
    {
      Controller.ProcessUpdates();
      var gallery = Controller[id].CommandInstances.Cast<object>().OfType<Elegant.Ui.Gallery>().Single();
      Assert.True(gallery.Enabled, id);
      gallery.SelectedItem = ((System.Collections.IEnumerable)gallery.DataSource).Cast<object>().Single(i => i.ToString() == name);
      Controller[id].Execute(gallery);
    }

    // The job: the pairs gallery puts the coherence window on a pair set of the library: the
    // coherence of F3 and F4 (one 6 Hz sine) at 6 Hz is near 1, that of F3 and O1 (other sines) low.
    [Fact]
    public void TheCoherenceWindowOnAPairSetShowsTheSineLeadsCoherent()
    {
      var pairs = new PairSet();
      pairs.Parameters.Name = "front-back";
      pairs.Entries.Add(new Pair { Name = "F3-F4", FirstUID = Ralvidor.Essentials.UID.F3, SecondUID = Ralvidor.Essentials.UID.F4 });
      pairs.Entries.Add(new Pair { Name = "F3-O1", FirstUID = Ralvidor.Essentials.UID.F3, SecondUID = Ralvidor.Essentials.UID.O1 });
      ((Ralvidor.Parameters.PairSetLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "PairSetList")).AddItem(pairs);
      object window = Open("COHERENCE");
      Choose("PAIRS", "front-back");
      var links = Links(window);
      Assert.Equal(new[] { "F3-F4", "F3-O1" }, links.Keys);
      Assert.InRange(links["F3-F4"](6, Ralvidor.Parameters.RangeProcessingMode.Max), 0.95, 1.01);
      Assert.InRange(links["F3-O1"](6, Ralvidor.Parameters.RangeProcessingMode.Max), 0, 0.5);
    }

    /// <summary>The command run as a click on its control runs it; it shows checked then.</summary>
    void SwitchOn(string id)
    {
      Controller.ProcessUpdates();
      Controller[id].Execute();
      Controller.ProcessUpdates();
      Assert.True(Controller[id].Checked, id);
    }

    /// <summary>A pair set of the library, named so, of the pairs given as first and second leads.</summary>
    static void AddPairSet(string name, params Ralvidor.Essentials.UID[] leads)
    {
      var pairs = new PairSet();
      pairs.Parameters.Name = name;
      for (int i = 0; i < leads.Length; i += 2)
        pairs.Entries.Add(new Pair { Name = leads[i] + "-" + leads[i + 1], FirstUID = leads[i], SecondUID = leads[i + 1] });
      ((Ralvidor.Parameters.PairSetLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "PairSetList")).AddItem(pairs);
    }

    /// <summary>Each link of the window by its name, with its data (the calculator's fibre it reads).</summary>
    static System.Collections.Generic.Dictionary<string, double[]> LinkData(object window)
    {
      return ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().ToDictionary(l => (string)Call(l, "Name"),
        l => (double[])Call(((System.Collections.IList)Call(l, "ActiveDataCutList"))[0], "Values"));
    }

    /// <summary>The band table of the window: each link's values, a column each, by the link's name.</summary>
    static System.Collections.Generic.Dictionary<string, double[]> BandTable(object window)
    {
      var columns = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>().ToList();
      return ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().Select((l, i) => Tuple.Create((string)Call(l, "Name"), i))
        .ToDictionary(l => l.Item1, l => columns.Select(c => (double)Call(((Array)Call(c, "Data")).GetValue(l.Item2), "Value")).ToArray());
    }

    // The job: the correlation window on a pair set of the library: each pair's cross-correlation,
    // its zero lag in the middle of its lags, is 1 there for F3 and F4 (one 6 Hz sine) and near 0
    // for F3 and O1 (6 and 10 Hz).
    [Fact]
    public void TheCorrelationWindowOnAPairSetCorrelatesTheLeadsOfOneSine()
    {
      AddPairSet("front-back", Ralvidor.Essentials.UID.F3, Ralvidor.Essentials.UID.F4, Ralvidor.Essentials.UID.F3, Ralvidor.Essentials.UID.O1);
      object window = Open("CORRELATION");
      Choose("PAIRS", "front-back");
      var data = LinkData(window);
      Assert.Equal(new[] { "F3-F4", "F3-O1" }, data.Keys);
      Assert.InRange(data["F3-F4"][data["F3-F4"].Length / 2], 0.99, 1.01);
      Assert.InRange(data["F3-O1"].Max(v => Math.Abs(v)), 0, 0.1);
    }

    // A fault mended: the correlation's table holds what its calculator measures of each lead's
    // correlation, its strongest extremum's lag and absolute value: F3's at the zero lag, 1 (it held
    // each band's Hz read as lags some 4 s before the zero lag).
    [Fact]
    public void TheCorrelationTableHoldsEachLeadsStrongestExtremum()
    {
      object window = Open("CORRELATION");
      var columns = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>().ToList();
      Assert.Equal(new[] { "StrongExtremumPosition", "StrongExtremumAbsoluteValue" }, columns.Select(c => (string)Call(c, "Title")));
      int f3 = ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().ToList().FindIndex(l => (string)Call(l, "Name") == "F3");
      Func<int, double> at = c => (double)Call(((Array)Call(columns[c], "Data")).GetValue(f3), "Value");
      Assert.Equal(0, at(0), 3);
      Assert.InRange(at(1), 0.99, 1.01);
    }

    // A fault mended: the correlation's plots have their axis at the zero lag, in the middle of the
    // lags, and show the positive lags right of it (they showed the lowest to the zero lag only).
    [Fact]
    public void TheCorrelationPlotsShowTheLagsOnBothSidesOfZero()
    {
      object window = Open("CORRELATION");
      var slice = Call(Call(window, "PlotCon"), "ActiveSlice");
      var pars = (Ralvidor.Parameters.SliceLayoutBaseParameters)Call(slice, "Pars");
      Assert.Equal(LinkData(window)["F3"].Length / 2, pars.ZeroDataIndex);
    }

    // The job: the single band group puts the correlation window on one band of its set: in the
    // alpha band O1's correlation still swings at its 10 Hz, F3's no longer at its 6 Hz but at the
    // band's edge (its zero crossings over the 8.2 s of lags: 2 a period).
    [Fact]
    public void TheSingleBandPutsTheCorrelationOnItsBand()
    {
      object window = Open("CORRELATION");
      Func<double[], double> hz = v => v.Skip(1).Where((x, i) => Math.Sign(x) != Math.Sign(v[i])).Count() / 2.0 / (v.Length / (double)SinesRate);
      Assert.InRange(hz(LinkData(window)["F3"]), 5.8, 6.2);
      Choose("SINGLEBAND", "Alpha");
      var data = LinkData(window);
      Assert.InRange(hz(data["O1"]), 9.8, 10.2);
      Assert.InRange(hz(data["F3"]), 7.3, 13);
    }

    // The job: the spectrum window in percent (VNORM): each lead's band values are its share of its
    // power, all but nothing in its sine's band (F3's theta, O1's and O2's alpha).
    [Fact]
    public void ThePercentModeGivesEachLeadsShareInItsSinesBand()
    {
      object window = Open("SPECTRUM");
      SwitchOn("VNORM");
      var table = BandTable(window);
      Assert.InRange(table["F3"][1], 99.5, 100.01);
      Assert.InRange(table["O1"][2], 99.5, 100.01);
      Assert.InRange(table["O2"][2], 99.5, 100.01);
    }

    // The job: the relation bands (RELAT) of a band set with theta, alpha and their ratio (alpha
    // over theta): the ratio's column comes with them and divides the two bands' values.
    [Fact]
    public void TheRelationBandsShowTheRatioOfTheBands()
    {
      var set = new BandSet();
      set.Parameters.Name = "ratio";
      set.Entries.Add(new Band { Name = "Theta", From = 4, To = 8, EnabledAttribute = "11111111" });
      set.Entries.Add(new Band { Name = "Alpha", From = 8, To = 13, EnabledAttribute = "11111111" });
      set.Entries.Add(new Band { Name = "Alpha/Theta", FullExpressionStr = "X01/X00", EnabledAttribute = "11111111" });
      set.ValidateParameters();
      ((Ralvidor.Parameters.BandSetLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "BandSetList")).AddItem(set);
      object window = Open("SPECTRUM");
      Choose("BANDS", "ratio");
      Assert.Equal(2, BandTable(window)["O1"].Length);
      SwitchOn("RELAT");
      var table = BandTable(window);
      foreach (string lead in new[] { "F3", "O1" })
        Assert.InRange(table[lead][2] / (table[lead][1] / table[lead][0]), 0.999, 1.001);
      Assert.True(table["O1"][2] > 10 && table["F3"][2] < 0.1);
    }

    // The job: the asymmetry (ASYMM) shows each lead's value less its opposite's: O2's alpha above
    // O1's by as much as O1's is below, F3 and F4 equal.
    [Fact]
    public void TheAsymmetryShowsO2AboveO1()
    {
      object window = Open("SPECTRUM");
      var before = BandTable(window);
      Controller.ProcessUpdates();
      Controller["ASYMM"].Execute();
      var table = BandTable(window);
      Assert.InRange(table["O2"][2] / (before["O2"][2] - before["O1"][2]), 0.999, 1.001);
      Assert.Equal(-table["O2"][2], table["O1"][2], 6);
      Assert.Equal(0, table["F3"][1]);
    }

    // The job: the ligature maps (LIGAS) of the coherence and correlation windows: with each lead by
    // itself they tell that they have no ligatures (they drew interpolated maps with no mask and ended
    // the program); on a pair set they draw a ligature map of each band.
    [Fact]
    public void TheLigatureModeTellsLeadsAloneAndMapsThePairs()
    {
      AddPairSet("front-back", Ralvidor.Essentials.UID.F3, Ralvidor.Essentials.UID.F4);
      object window = Open("CORRELATION");
      SwitchOn("LIGAS");
      var maps = (Control)Call(window, "TopoCon");
      Assert.True(maps.Visible);
      Call(maps, "Render", Call(maps, "ActiveSlice"), 0);
      Assert.Equal(Ralvidor.Essentials.EEG9ErrorCode.Err_Proc_Absent_Ligas, Call(Call(maps, "ActiveSlice"), "ErrorCode"));
      Choose("PAIRS", "front-back");
      Call(maps, "Render", Call(maps, "ActiveSlice"), 0);
      Assert.Equal(Ralvidor.Essentials.EEG9ErrorCode.None, Call(Call(maps, "ActiveSlice"), "ErrorCode"));
      Assert.All(((System.Collections.IEnumerable)Call(Call(maps, "ActiveSlice"), "ElementList")).Cast<object>(), m => Assert.Equal("TopoLigature", m.GetType().Name));
    }

    // A fault mended: a click on a processing window's tab sets the ribbon for that window (it kept the
    // former one's states): CHARTS on the spectrum window's tab, none on the measure window's.
    [Fact]
    public void TheRibbonFollowsTheProcessingTabClicked()
    {
      var spectrum = (WeifenLuo.WinFormsUI.Docking.DockContent)Open("SPECTRUM");
      Controller["MEASURE"].Execute();
      var measure = (WeifenLuo.WinFormsUI.Docking.DockContent)Call(form, "ActiveProcessingContent");
      foreach (var tab in new[] { Tuple.Create(spectrum, true), Tuple.Create(measure, false) })
      {
        // The tab strip's press makes its window the pane's active content.
        tab.Item1.DockHandler.Pane.ActiveContent = tab.Item1;
        Assert.Equal(tab.Item2, Controller["CHARTS"].Enabled);
      }
    }

    // The job: Recalculate calculates the window anew with the settings as they are now: a spectrum
    // window whose settings' epoch is doubled has twice the bins.
    [Fact]
    public void RecalculateTakesTheSettingsAnew()
    {
      object window = Open("SPECTRUM");
      int bins = LinkData(window)["O1"].Length;
      Ralvidor.EEG9.Config.Data.ProcCalcPar.SpectrumCalc.WindowWidthIndex++;
      Controller.ProcessUpdates();
      Controller["RECALC"].Execute();
      Assert.Equal(2 * bins, LinkData(window)["O1"].Length);
      Ralvidor.EEG9.Config.Data.ProcCalcPar.SpectrumCalc.WindowWidthIndex--;
      Assert.True(Links(window)["O1"](10, Ralvidor.Parameters.RangeProcessingMode.Max) > 100 * Links(window)["O1"](6, Ralvidor.Parameters.RangeProcessingMode.Max));
    }

    // A fault mended: a processing window whose first calculation fails (the coherence over a 5 s
    // selection, too short for its intervals) tells the error and closes (it stayed, unpainted).
    [Fact]
    public void AProcessingWindowWhoseCalculationFailsCloses()
    {
      ShowPanelsAtASelectionOnO1();
      Controller.ProcessUpdates();
      string messages = Answering(delegate { Controller["COHERENCE"].Execute(); });
      Assert.Contains("COH_CAPACITY_OF_INTERVALS_IS_NOT_ENOUGH", messages);
      Application.DoEvents();
      Assert.DoesNotContain(((System.Collections.IEnumerable)Call(form, "GetDocumentWindows")).Cast<object>(), w => w.GetType().Name == "CoherenceWindow");
    }

    // A fault mended: a processing window's info line reads whole, its type and view mode and the
    // interval processed (its labels kept their designer's 9 and 18 px: "P" and "S").
    [Fact]
    public void TheInfoLineOfAProcessingWindowReadsWhole()
    {
      object window = Open("SPECTRUM");
      Application.DoEvents();
      foreach (string name in new[] { "labelProcInfo", "labelTime" })
      {
        var label = (Control)Call(window, name);
        Assert.Contains(name == "labelTime" ? Strings.Processing_ProcessedInterval : ": ", label.Text);
        Assert.True(label.Width >= TextRenderer.MeasureText(label.Text, label.Font).Width, name + ": " + label.Width + " px for " + label.Text);
      }
    }

    // The job: COPYTO publishes the active processing window into the RTF file named in the save
    // dialog, with its publishing options: the spectrum window's title and its picture.
    [Fact]
    public void CopyToWritesTheProcessingWindowIntoAFile()
    {
      Open("SPECTRUM");
      string copy = Path.Combine(dir, "spectrum.rtf");
      string messages = Answering(delegate { Controller["COPYTO"].Execute(); }, copy);
      Assert.True(messages == null, messages);
      string rtf = File.ReadAllText(copy);
      Assert.StartsWith(@"{\rtf", rtf);
      Assert.Contains(@"\pict", rtf);
    }

    // The job: the compute wizard opens the window of the processing chosen in it over the interval
    // ticked in it: the spectrum over the whole record.
    [Fact]
    public void TheComputeWizardOpensTheChosenWindowOverTheTickedInterval()
    {
      OpenSines();
      Controller.ProcessUpdates();
      MainWindowJobsTests.WhileShown("ComputerWizardDlgEx", dlg =>
      {
        var gallery = (Elegant.Ui.Gallery)Call(dlg, "galleryProcessings");
        gallery.SelectedItem = ((System.Collections.IEnumerable)gallery.DataSource).Cast<object>().Single(i => i.ToString() == Strings.Ribbon_ButtonEEGSpectrum_Text);
        object tree = Call(dlg, "Tree");
        MethodInfo check = tree.GetType().GetMethod("UpdateState");
        check.Invoke(tree, new object[] { Enum.Parse(check.GetParameters()[0].ParameterType, "Entire"), true });
        dlg.DialogResult = DialogResult.OK;
      }, () => Controller["COMPUTE"].Execute());
      object window = Call(form, "ActiveProcessingContent");
      Assert.Equal("SpectrumWindow", window.GetType().Name);
      Assert.True(Links(window)["F3"](6, Ralvidor.Parameters.RangeProcessingMode.Max) > 100 * Links(window)["F3"](10, Ralvidor.Parameters.RangeProcessingMode.Max));
    }

    // The job: the active processing window's view modes and appearance controls change it: charts
    // (and a chart layout), maps, table, the bands gallery's set (the 1 Hz bands as columns), the
    // plots' fill and the maps' normalisation.
    [Fact]
    public void ViewModesBandsAndAppearanceChangeTheSpectrumWindow()
    {
      object window = Open("SPECTRUM");
      var layout = (Ralvidor.Parameters.WindowLayoutParameters)Call(window, "WindowPar");
      foreach (var mode in new[] { Tuple.Create("MAPS", "TopoCon"), Tuple.Create("TABLES", "TableCon"), Tuple.Create("CHART_UNIF", "PlotCon") })
      {
        Controller.ProcessUpdates();
        Controller[mode.Item1].Execute();
        Controller.ProcessUpdates();
        Assert.True(Controller[mode.Item1].Checked, mode.Item1);
        Assert.True(((Control)Call(window, mode.Item2)).Visible, mode.Item2);
      }
      Assert.Equal(GlobalSubViewMode.Unified, layout.PlotSubViewMode);

      Controller["APP_FILL_Vertical"].Execute();
      Controller.ProcessUpdates();
      Assert.True(Controller["APP_FILL_Vertical"].Checked);
      Assert.False(Controller["APP_FILL_Bands"].Checked);

      ((Ralvidor.Parameters.BandSetLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "BandSetList")).GetServiceItem(Ralvidor.Parameters.BandSetLibrary.BandSet_1Hz, true);
      Choose("BANDS", Ralvidor.Parameters.BandSetLibrary.BandSet_1Hz);
      var columns = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>().ToList();
      Assert.Equal(40, columns.Count);

      Controller["MAPS"].Execute();
      Controller.ProcessUpdates();
      Controller["APP_NORMLOCAL"].Execute();
      Controller.ProcessUpdates();
      Assert.True(Controller["APP_NORMLOCAL"].Checked);
      Assert.False(Controller["APP_NORMGLOBAL"].Checked);
      Assert.True(Controller["APP_HEAD"].Checked);
      Controller["APP_HEAD"].Execute();
      Controller.ProcessUpdates();
      Assert.False(Controller["APP_HEAD"].Checked);
      Assert.Equal(Ralvidor.Parameters.MapStyle.Full, ((Ralvidor.Parameters.SubViewModeTopoParameters)Call(window, "ActiveSubViewModePars")).Style);
    }

    /// <summary>The plots of the window's chart layout.</summary>
    static System.Collections.Generic.List<object> Plots(object window)
    {
      return ((System.Collections.IEnumerable)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "ElementList")).Cast<object>().ToList();
    }

    // The job: each chart layout lays the spectrum window's plots out its way, and the others come
    // back after it: the unified layout one plot of every lead's layer, the distribution a plot of
    // each lead laid out as the leads are (in columns), the vertical layout a plot of each lead in
    // one column.
    [Fact]
    public void TheChartLayoutsLayThePlotsOutAndComeBack()
    {
      object window = Open("SPECTRUM");
      foreach (var mode in new[] { Tuple.Create("CHART_UNIF", 1, Leads.Length), Tuple.Create("CHART_DIST", Leads.Length, 1), Tuple.Create("CHART_VERT", Leads.Length, 1) })
      {
        Controller.ProcessUpdates();
        Controller[mode.Item1].Execute();
        Controller.ProcessUpdates();
        Assert.True(Controller[mode.Item1].Checked, mode.Item1);
        Assert.Equal(mode.Item2, Plots(window).Count);
        Assert.All(Plots(window), p => Assert.Equal(mode.Item3, ((System.Collections.ICollection)Call(p, "Layers")).Count));
        Assert.Equal(mode.Item1 == "CHART_DIST", Plots(window).Any(p => (int)Call(p, "GridXIndex") > 0));
      }
    }

    // A fault mended: CHARTS brings back the window's opening layout, a plot of each lead laid out as
    // the leads are, after another chart layout (it kept the last one).
    [Fact]
    public void ChartsBringsBackTheOpeningLayout()
    {
      object window = Open("SPECTRUM");
      var layout = (Ralvidor.Parameters.WindowLayoutParameters)Call(window, "WindowPar");
      GlobalSubViewMode opening = layout.PlotSubViewMode;
      foreach (string id in new[] { "CHART_UNIF", "CHARTS" })
      {
        Controller.ProcessUpdates();
        Controller[id].Execute();
      }
      Controller.ProcessUpdates();
      Assert.True(Controller["CHARTS"].Checked);
      Assert.Equal(opening, layout.PlotSubViewMode);
      Assert.Equal(Leads.Length, Plots(window).Count);
    }

    // A fault mended: the distribution's plots, larger than the window, are each reached with the
    // window's scroll bar: it spans the distribution, draws its slider, the slider dragged to its end
    // brings the last row of plots into the window, and a press above it goes back a page (the bar
    // drew nothing and took no press); a calculation anew takes the bar back with the plots.
    [Fact]
    public void TheDistributionsPlotsAreReachedWithTheScrollBar()
    {
      object window = Open("SPECTRUM");
      Controller.ProcessUpdates();
      Controller["CHART_DIST"].Execute();
      var plots = (Control)Call(window, "PlotCon");
      var bar = (Control)Call(window, "DashboardScrollBarV");
      Assert.Equal((int)Call(Call(plots, "ActiveSlice"), "ScrollAreaHeight"), (int)((Ralvidor.CommonData.ScrollPositionBoundsDual)Call(bar, "GetMasterPositionBoundsDual")).Overall);
      object scroller = bar.GetType().GetMethod("GetSlot", new[] { typeof(string) }).Invoke(bar, new object[] { "VSCR" });
      var slider = (System.Drawing.Rectangle)Call(scroller, "SliderExternalRect");
      var at = new System.Drawing.Point(slider.Left + slider.Width / 2, slider.Top + slider.Height / 2);
      var picture = (System.Drawing.Bitmap)Call(bar, "bitmapAreaShadow");
      Assert.NotEqual(picture.GetPixel(at.X, (slider.Bottom + bar.Height) / 2), picture.GetPixel(at.X, at.Y));
      foreach (var step in new[] { Tuple.Create("OnMouseMove", at.Y), Tuple.Create("OnMouseDown", at.Y), Tuple.Create("OnMouseMove", bar.Height), Tuple.Create("OnMouseUp", bar.Height) })
        Call(bar, step.Item1, new MouseEventArgs(MouseButtons.Left, 1, at.X, step.Item2, 0));
      Assert.InRange(Plots(window).Max(p => ((System.Drawing.Rectangle)Call(p, "BodyRect")).Bottom), plots.Height / 2, plots.Height);
      object slice = Call(plots, "ActiveSlice");
      int last = (int)Call(slice, "ScrollAreaTop");
      Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
      Call(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
      Assert.InRange((int)Call(slice, "ScrollAreaTop"), 0, last - 1);
      // Calculated anew, the plots stand from their area's start again, and the bar with them.
      Controller["RECALC"].Execute();
      Assert.Equal((int)Call(Call(plots, "ActiveSlice"), "ScrollAreaTop"), (int)((Ralvidor.CommonData.ScrollPositionBoundsDual)Call(bar, "GetMasterPositionBoundsDual")).Begin);
    }

    // A fault mended: after a map view and a table view the distribution's horizontal bar still
    // scrolls: a press right of its slider brings the plots a page to the left (the bar, built anew as
    // the table hid it, was laid out before it had bounds, then over those read before the plots were
    // measured, after a map view of no width: no slider, no press taken until a resize).
    [Fact]
    public void TheHorizontalBarScrollsAfterATableView()
    {
      object window = Open("SPECTRUM");
      foreach (string id in new[] { "MAPS", "TABLES", "CHART_DIST" })
        SwitchOn(id);
      var bar = (Control)Call(window, "DashboardScrollBarH");
      object scroller = bar.GetType().GetMethod("GetSlot", new[] { typeof(string) }).Invoke(bar, new object[] { "HSCR" });
      var slider = (System.Drawing.Rectangle)Call(scroller, "SliderExternalRect");
      var press = new MouseEventArgs(MouseButtons.Left, 1, slider.Right + 5, slider.Top + slider.Height / 2, 0);
      Call(bar, "OnMouseDown", press);
      Call(bar, "OnMouseUp", press);
      Assert.True((int)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "ScrollAreaLeft") > 0);
    }

    // A fault mended: CHARTS after amplitudes chosen in the table view, or in another chart layout,
    // draws the plots on the amplitudes' scale, the one the units' button gives in the charts (they
    // kept the power's, the curves flat along their axis: one fit a window, used up by the layout
    // where the units were chosen).
    [Theory]
    [InlineData("TABLES")]
    [InlineData("CHART_DIST")]
    public void ChartsAfterATableViewTakeTheirUnitsScale(string view)
    {
      object window = Open("SPECTRUM");
      foreach (string id in new[] { view, "VAMP", "CHARTS" })
        SwitchOn(id);
      var sub = ((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "Pars")).ActiveSubViewModePars;
      double gain = sub.ActiveIndPars.GainFactor;
      Controller["VAMP"].Execute();
      Assert.Equal(sub.ActiveIndPars.GainFactor, gain, 6);
    }

    // A fault mended: the gain step (VSUP) in the spectrum's table view steps its plots' gain (it
    // threw: the step went to the container of the view shown, and a table has none).
    [Fact]
    public void TheGainStepInTheTableViewStepsThePlotsGain()
    {
      object window = Open("SPECTRUM");
      var sub = ((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "Pars")).ActiveSubViewModePars;
      double gain = sub.ActiveIndPars.GainFactor;
      SwitchOn("TABLES");
      Controller["VSUP"].Execute();
      Assert.True(sub.ActiveIndPars.GainFactor > gain);
    }

    // A fault mended: after a restart, percent chosen in the histogram leaves CHARTS, shown before
    // it, on the percents' scale (the config keeps no gain: read back 0, clamped to 1E-06, no curve).
    [Fact]
    public void AfterARestartPercentLeavesTheChartsOnTheirScale()
    {
      Open("SPECTRUM");
      Ralvidor.EEG9.Config.Data.Save();
      Assert.True(Ralvidor.EEG9.Config.Initialize(false, false), Ralvidor.EEG9.Config.InitException?.ToString());
      Controller["SPECTRUM"].Execute();
      object window = Call(form, "ActiveProcessingContent");
      foreach (string id in new[] { "CHARTS", "CHART_HYST", "VNORM", "CHARTS" })
        SwitchOn(id);
      var sub = ((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "Pars")).ActiveSubViewModePars;
      double gain = sub.ActiveIndPars.GainFactor;
      Controller["RECALC"].Execute();
      Assert.Equal(sub.ActiveIndPars.GainFactor, gain, 6);
    }

    // A fault mended: the correlation's distribution layout, first chosen in a window, is drawn on
    // the scale a middle click fits once the plots are measured: its ±1 within the plots (its
    // first fit, made before the plots knew their data round zero, took twice the gain).
    [Fact]
    public void TheCorrelationsFirstDistributionTakesItsFittedScale()
    {
      object window = Open("CORRELATION");
      SwitchOn("CHART_DIST");
      var plots = (Control)Call(window, "PlotCon");
      var sub = ((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(plots, "ActiveSlice"), "Pars")).ActiveSubViewModePars;
      double gain = sub.ActiveIndPars.GainFactor;
      Call(plots, "OnMouseDown", new MouseEventArgs(MouseButtons.Middle, 1, 0, 0, 0));
      Assert.Equal(sub.ActiveIndPars.GainFactor, gain, 6);
    }

    // A fault mended: the vertical ruler's zero stands where the plots draw their data's zero (it
    // stood a title's band higher): a value read off the ruler is the value drawn there.
    [Fact]
    public void TheRulersZeroStandsAtTheDatasZero()
    {
      object window = Open("CORRELATION");
      object plot = Plots(window)[0];
      var sub = (Ralvidor.Parameters.SubViewModePlotParameters)((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "Pars")).ActiveSubViewModePars;
      double axis = sub.ActiveIndPars.AxisHorizontalY;
      double zero = (double)Call(((System.Collections.IList)Call(plot, "Layers"))[0], "fZeroYLevel");
      Assert.Equal(((System.Drawing.Rectangle)Call(plot, "PrivateRect")).Top + (int)Math.Floor(zero), ((System.Drawing.Rectangle)Call(plot, "BodyRect")).Top + sub.VRulerRect.Top + (int)Math.Floor(axis));
    }

    // A fault mended: the bands gallery holds more sets than its rows show: its scroll bar brings the
    // last, the standard set, into the gallery, and a click picks it (only the first three were shown).
    [Fact]
    public void TheBandsGalleryReachesItsLastSet()
    {
      object window = Open("SPECTRUM");
      ((Ralvidor.Parameters.BandSetLibrary)Call(Studio.GetType("Ralvidor.EEG9.Program"), "BandSetList")).GetServiceItem(Ralvidor.Parameters.BandSetLibrary.BandSet_1Hz, true);
      Choose("BANDS", Ralvidor.Parameters.BandSetLibrary.BandSet_1Hz);
      Controller.ProcessUpdates();
      var gallery = Controller["BANDS"].CommandInstances.Cast<object>().OfType<Elegant.Ui.Gallery>().Single();
      var scroll = gallery.Controls.OfType<VScrollBar>().Single();
      typeof(ScrollBar).GetMethod("OnScroll", Any).Invoke(scroll, new object[] { new ScrollEventArgs(ScrollEventType.Last, scroll.Maximum - scroll.LargeChange + 1) });
      var standard = gallery.Controls.OfType<Elegant.Ui.GalleryItemControl>().Single(c => c.GalleryItem.ToString() == Ralvidor.Parameters.BandSetLibrary.BandSet_Std);
      Assert.InRange(standard.Top, 0, gallery.Height - standard.Height);
      Call(standard, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
      Assert.Equal(4, ((System.Collections.ICollection)Call(Call(window, "ColumnMan"), "List")).Count);
    }

    // The job: the correlation's plots read the lags in milliseconds at the record's rate: O1's
    // 10 Hz sine correlates with itself again a period, 100 ms, after the zero lag (its 250 Hz
    // lags read as at 500 Hz put it at 50).
    [Fact]
    public void TheCorrelationAxisReadsTheLagsAtTheRecordsRate()
    {
      object window = Open("CORRELATION");
      object cut = ((System.Collections.IList)Call(((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().Single(l => (string)Call(l, "Name") == "O1"), "ActiveDataCutList"))[0];
      double[] values = (double[])Call(cut, "Values");
      int zero = ((Ralvidor.Parameters.SliceLayoutBaseParameters)Call(Call(Call(window, "PlotCon"), "ActiveSlice"), "Pars")).ZeroDataIndex;
      int peak = Enumerable.Range(zero + 5, 50).OrderBy(i => -values[i]).First();
      Assert.InRange((peak - zero) / (double)Call(cut, "DataDensityFactor"), 96, 104);
    }

    // The job: the relations (RELAT) on the window's band set, the standard one, which has no ratio
    // band: it takes its default ratio, its first band over its second (each lead's delta over its
    // theta); the bands gallery lists the library's service sets by their names (none made unnamed).
    [Fact]
    public void TheRelationsGiveTheStandardSetItsRatio()
    {
      object window = Open("SPECTRUM");
      int bands = BandTable(window)["F3"].Length;
      SwitchOn("RELAT");
      var table = BandTable(window);
      Assert.Equal(bands + 1, table["F3"].Length);
      Assert.InRange(table["F3"][bands] / (table["F3"][0] / table["F3"][1]), 0.999, 1.001);
      var gallery = Controller["BANDS"].CommandInstances.Cast<object>().OfType<Elegant.Ui.Gallery>().Single();
      var names = ((System.Collections.IEnumerable)gallery.DataSource).Cast<object>().Select(i => i.ToString()).ToList();
      Assert.Contains(Ralvidor.Parameters.BandSetLibrary.BandSet_Std, names);
      Assert.DoesNotContain(names, n => n != null && n.StartsWith("_"));
    }

    // The job: the tables' appearance: the spectrum window's table takes an average row below its
    // leads' rows when the average is switched on, and drops it again.
    [Fact]
    public void TheTablesAverageAddsARowOfTheMeans()
    {
      object window = Open("SPECTRUM");
      Controller["TABLES"].Execute();
      Controller.ProcessUpdates();
      var table = (DataGridView)Call(Call(window, "TableCon"), "table");
      int rows = table.Rows.Count;
      for (int i = 0; i < 2; i++)
      {
        bool shown = Controller["APP_AVERAGE"].Checked;
        Controller["APP_AVERAGE"].Execute();
        Controller.ProcessUpdates();
        Assert.NotEqual(shown, Controller["APP_AVERAGE"].Checked);
        Assert.Equal(rows + (shown ? -1 : 1), table.Rows.Count);
        rows = table.Rows.Count;
      }
    }

    // The job: the measure window's sets: the extremes set measures each lead's minimum and
    // maximum over the record, its sine's amplitude (O2 75 uV).
    [Fact]
    public void TheMeasureSetsMeasureEachLeadsExtremes()
    {
      object window = Open("MEASURE");
      Controller.ProcessUpdates();
      Controller["MSET_MINMAX"].Execute();
      Controller.ProcessUpdates();
      Assert.True(Controller["MSET_MINMAX"].Checked);
      var names = ((System.Collections.IEnumerable)Call(Call(window, "LinkMan"), "List")).Cast<object>().Select(l => (string)Call(l, "Name")).ToList();
      var max = ((System.Collections.IEnumerable)Call(Call(window, "ColumnMan"), "List")).Cast<object>()
        .Single(c => (string)Call(c, "Title") == Strings.Processing_GridMeasure_Maximum_ColumnName);
      Func<string, double> at = lead => (double)Call(((Array)Call(max, "Data")).GetValue(names.IndexOf(lead)), "Value");
      Assert.InRange(at("O2"), 70, 77);
      Assert.InRange(at("O2") / at("O1"), 1.45, 1.55);
      Assert.InRange(at("C3"), 18, 21);
    }

    // A fault mended: the measure window with no measure shown (a fresh configuration's) paints its
    // table's empty face (it painted nothing: the window shown before it, the spectrum's plots, stayed).
    [Fact]
    public void TheMeasureWindowWithNoMeasureShowsItsEmptyTable()
    {
      var table = (Control)Call(Open("MEASURE"), "TableCon");
      Assert.False(((Control)Call(table, "table")).Visible);
      var picture = new System.Drawing.Bitmap(table.Width, table.Height);
      table.DrawToBitmap(picture, new System.Drawing.Rectangle(System.Drawing.Point.Empty, picture.Size));
      Assert.Equal(table.BackColor.ToArgb(), picture.GetPixel(picture.Width / 2, picture.Height / 2).ToArgb());
    }

    /// <summary>
    /// The sines opened, the panels shown by their commands, O1 the active lead and a 5 s selection
    /// (1.04 s to 6.04 s) laid over the trace as a drag lays it; the panels of that kind.
    /// </summary>
    System.Collections.Generic.List<object> ShowPanelsAtASelectionOnO1(params string[] commands)
    {
      OpenSines();
      var view = (PlotView)Call(Window, "mview");
      var session = (Session)Call(Window, "GetBoundSession");
      session.Parameters.ActiveLeadPositionIndex = Array.IndexOf(Leads, "O1");
      foreach (string id in commands)
        Controller[id].Execute();
      Application.DoEvents();
      var selection = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(260, 1510) };
      selection.Tail.CollapsedOffsetStart = 260;
      selection.Tail.CollapsedOffsetStop = 1510;
      selection.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
      session.AddOccurrenceToDepository(selection);
      session.RecalculateOffsets();
      view.FireUpdateInfoPanels(InfoPanelType.MarkersObsolete);
      Application.DoEvents();
      return ((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().ToList();
    }

    // The job: with the spectrum panel shown, a 5 s selection on O1 of the 20 s record (more than
    // the view's first buffer held before the screen set its size) is measured: O1's spectrum
    // peaks at 10 Hz.
    [Fact]
    public void TheSpectrumPanelMeasuresASelectionOnO1()
    {
      object panel = ShowPanelsAtASelectionOnO1("P_SPECTRUM").Single(c => c.GetType().Name == "SpectrumForm");
      object spectrum = Call(panel, "BoundProcLink");
      Assert.Equal("O1", Call(spectrum, "Name"));
      Func<double, double> at = f => (double)Call(spectrum, "GetRangeValue", 0, f - 1, f + 1, Ralvidor.Parameters.RangeProcessingMode.Max);
      Assert.All(new double[] { 6, 20 }, f => Assert.True(at(f) < at(10) / 100, f + " Hz"));
    }

    // The job: the measure panel gives O1's values at the markers and between them: its 50 uV
    // sine's extremes and range; the map panel maps the values at the left marker, highest at O2
    // (1.5 times O1).
    [Fact]
    public void TheMeasureAndMapPanelsMeasureTheSelection()
    {
      var panels = ShowPanelsAtASelectionOnO1("P_MSR", "P_MAPS");
      string text = (string)Call(Call(Call(panels.Single(c => c.GetType().Name == "QuickMeasureForm"), "msrControl"), "ListControl"), "GetTextPresentation");
      Func<string, double> row = title => double.Parse(text.Split('\n').Single(l => l.StartsWith(title + " ")).Split(' ')[1], System.Globalization.CultureInfo.CurrentCulture);
      // (The view's filters shift the sine's phase a little: the left marker's value is near 29 uV.)
      Assert.InRange(row(Strings.MeasureDlg_AmpL_Text), 20, 35);
      Assert.InRange(row(Strings.MeasureDlg_AmpMax_Text), 47, 52);
      Assert.InRange(row(Strings.MeasureDlg_AmpMin_Text), -52, -47);
      Assert.InRange(row(Strings.MeasureDlg_Amp_Text), 95, 103);
      Assert.InRange(row(Strings.MeasureDlg_Freq_Text), 9.5, 10.5);
      AssertTheLeftMapPeaksAtO2(panels);
    }

    // A fault mended: the measure panel shown at a selection before a lead was chosen measures the
    // lead a click on its name then chooses (it kept the set it had measured with no lead: 0 at the
    // markers, no extremes, until a new selection).
    [Fact]
    public void TheMeasurePanelMeasuresTheLeadChosenAfterItWasShown()
    {
      ShowPanelsAtASelectionOnO1();
      ((Session)Call(Window, "GetBoundSession")).Parameters.ActiveLeadPositionIndex = -1;
      Controller["P_MSR"].Execute();
      Application.DoEvents();
      Call(((PlotView)Call(Window, "mview")).OperationMan, "PerformViewOperation", ViewOperationEx.SelectSoloTemporaryDrag, Array.IndexOf(Leads, "O2"), 0, null, true);
      Application.DoEvents();
      object panel = ((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().Single(c => c.GetType().Name == "QuickMeasureForm");
      string text = (string)Call(Call(Call(panel, "msrControl"), "ListControl"), "GetTextPresentation");
      string max = text.Split('\n').Single(l => l.StartsWith(Strings.MeasureDlg_AmpMax_Text + " ")).Split(' ')[1];
      Assert.InRange(double.Parse(max, System.Globalization.CultureInfo.CurrentCulture), 72, 78);
    }

    // The job: the map panel shown after the selection was made maps the values at its left marker
    // at once (its showing asks the form to update the map panel, InfoPanelType.Mip).
    [Fact]
    public void TheMapPanelShownAfterASelectionMapsIt()
    {
      ShowPanelsAtASelectionOnO1();
      Controller["P_MAPS"].Execute();
      Application.DoEvents();
      AssertTheLeftMapPeaksAtO2(((System.Collections.IEnumerable)Call(Call(form, "DockManager"), "Contents")).Cast<object>().ToList());
    }

    /// <summary>The map panel's left map: O2's electrode the highest, 1.5 times O1's, over all the leads.</summary>
    static void AssertTheLeftMapPeaksAtO2(System.Collections.Generic.List<object> panels)
    {
      object maps = Call(panels.Single(c => c.GetType().Name == "TopoForm"), "TopoCon");
      var left = (Array)Call(((System.Collections.IEnumerable)Call(Call(maps, "ActiveSlice"), "ElementList")).Cast<object>().First(), "Electrode");
      Func<object, double> value = link => (double)Call(left.GetValue((int)Call(link, "ElectrodeIndex")), "Value");
      var links = ((System.Collections.IEnumerable)Call(Call(maps, "LinkMan"), "List")).Cast<object>().Where(l => (bool)Call(l, "Monopolar")).ToList();
      Assert.Equal(Leads.Length, links.Count);
      object highest = links.OrderBy(l => -value(l)).First();
      Assert.Equal("O2", Call(highest, "Name"));
      Assert.InRange(value(highest) / value(links.Single(l => (string)Call(l, "Name") == "O1")), 1.45, 1.55);
    }
  }
}
