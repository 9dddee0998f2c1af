using System.IO;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Xunit;

namespace Program.Tests.CommonData
{
  public class ViewHelpersTests
  {
    [BinaryLayout(Size = 16)]
    class Record
    {
      [BinaryField(Offset = 0)]
      int minusSize { get { return -Size; } set { Size = -value; } }
      public int Size { get; set; }

      [BinaryField(Offset = 4)]
      [BinaryString(MaxLength = 4, Nullable = false)]
      [BinaryArray(Length = 3)]
      public string[] Lines { get; set; }
    }

    // The job: label files (PTL) are read as fixed records whose members sit at given offsets,
    // private ones too; strings end at their first zero, empty ones read as "".
    [Fact]
    public void ReadsFixedRecordsByTheirLayout()
    {
      var bytes = new byte[32];
      System.BitConverter.GetBytes(-12).CopyTo(bytes, 0);
      Encoding.ASCII.GetBytes("Fp1").CopyTo(bytes, 4);
      Encoding.ASCII.GetBytes("O2ab").CopyTo(bytes, 12);
      System.BitConverter.GetBytes(-7).CopyTo(bytes, 16);
      Record[] records = BinarySerializer.ReadClasses<Record>(new MemoryStream(bytes), 2);
      Assert.Equal(12, records[0].Size);
      Assert.Equal(new[] { "Fp1", "", "O2ab" }, records[0].Lines);
      Assert.Equal(7, records[1].Size);
    }

    // The job: rulers and maps show a value with the prefix that brings it into 1..1000, within
    // the prefixes the view allows, and the label prefix follows the units the value came in.
    [Fact]
    public void ChoosesTheUnitPrefix()
    {
      int n = UnitFactorConvert.GetUnitFactor(5000, UnitFactor.μ, UnitFactor.n, UnitFactor.none, UnitFactor.Auto, false);
      Assert.Equal(1000.0, UnitFactorConvert.UnitFactorList[n].Div);
      Assert.Equal("m", UnitFactorConvert.UnitFactorList[n + (int)UnitFactor.μ - 5].Str);
      // Above the allowed range the prefix stops at the units themselves.
      n = UnitFactorConvert.GetUnitFactor(5e9, UnitFactor.μ, UnitFactor.n, UnitFactor.none, UnitFactor.Auto, false);
      Assert.Equal("", UnitFactorConvert.UnitFactorList[n + (int)UnitFactor.μ - 5].Str);
      Assert.Equal("2.5 kHz", UnitFactorConvert.ShowValue(2500, MeasureUnits.Freq, -1, true, UnitFormatMode.UseEng3for1));
      Assert.Equal("2500", UnitFactorConvert.ShowValue(2500, MeasureUnits.Freq, -1));
    }

    // The job: error texts carry caption, main text, additional text, details and up to three
    // command links (text, description, action token) separated by '|', as the program writes them
    // (beginning with '|': no caption); missing fields are empty; a text not beginning with '|'
    // (a resource stood in by its name) starts with its main text.
    [Fact]
    public void SplitsMessageBoxTexts()
    {
      var s = CommonProc.SplitMBoxString("|Main|Additional|Details|Open|Opens the options|#HARDWAREOPTIONS");
      Assert.Equal("Main", s.MainStr);
      Assert.Null(s.Caption);
      Assert.Equal("Additional", s.AdditionalStr);
      Assert.Equal("Details", s.DetailsStr);
      Assert.Equal(new[] { "Open", "Opens the options", "#HARDWAREOPTIONS" }, s.Commands[0]);
      Assert.Equal(new[] { "", "", "" }, s.Commands[2]);
      Assert.Equal("Only", CommonProc.SplitMBoxString("Only").MainStr);
    }

    // The job: the filter choices of a recording stop below half its sampling rate and at the
    // hardware's own low-pass; a stored cut is matched to the nearest offered one.
    [Fact]
    public void OffersFiltersTheRecordingCanHave()
    {
      var filters = new FilterContainer();
      filters.Populate(250, 1, 100, true, FilterListOptions.None);
      Assert.Equal(100, filters.LowPassList[filters.LowPassList.Count - 1].Freq);
      filters.Populate(100, 1, 0, true, FilterListOptions.None);
      Assert.Equal(40, filters.LowPassList[filters.LowPassList.Count - 1].Freq);
      Assert.DoesNotContain(filters.NotchList, f => f.Freq == 60);
      Assert.Equal(0.53, filters.HighPassList[filters.GetValidatedHighPassFilterIndex(0.5)].Freq);
      Assert.False(filters.LowPassList[filters.GetValidatedLowPassFilterIndex(0)].Defined);
    }
  }
}
