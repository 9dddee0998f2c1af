using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommandManagement;
using Ralvidor.EEG9;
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
    internal static void WriteEdf(string file)
    {
      var header = new StringBuilder();
      Func<string, int, string> pad = (s, w) => s.PadRight(w);
      int n = Leads.Length;
      header.Append(pad("0", 8)).Append(pad("X X X X", 80)).Append(pad("Startdate 01-JAN-2020 X X X", 80)).Append("01.01.2000.00.00")
        .Append(pad((256 * (n + 1)).ToString(), 8)).Append(pad("", 44)).Append(pad(SinesSeconds.ToString(), 8)).Append(pad("1", 8)).Append(pad(n.ToString(), 4));
      foreach (var field in new[] { Tuple.Create("", 16), Tuple.Create("AgAgCl", 80), Tuple.Create("uV", 8), Tuple.Create("-3276.8", 8), Tuple.Create("3276.7", 8),
        Tuple.Create("-32768", 8), Tuple.Create("32767", 8), Tuple.Create("", 80), Tuple.Create(SinesRate.ToString(), 8), Tuple.Create("", 32) })
        foreach (string lead in Leads)
          header.Append(pad(field.Item2 == 16 ? "EEG " + lead : field.Item1, field.Item2));
      using (var writer = new BinaryWriter(File.Create(file)))
      {
        writer.Write(Encoding.ASCII.GetBytes(header.ToString()));
        for (int second = 0; second < SinesSeconds; second++)
          foreach (string lead in Leads)
            for (int i = 0; i < SinesRate; i++)
              writer.Write((short)Math.Round(10 * Sine(lead).Item2 * Math.Sin(2 * Math.PI * Sine(lead).Item1 * (second + (double)i / SinesRate))));
      }
    }

    /// <summary>The fixture's record closed, the sines' EDF written and opened (imported) in the form.</summary>
    void OpenSines()
    {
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
      Assert.InRange(peak[names.IndexOf("O2")], 74, 76);
      Assert.True(peak[names.IndexOf("O1")] > peak[names.IndexOf("F7")]);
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
  }
}
