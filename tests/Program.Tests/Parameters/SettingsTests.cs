using System.Collections.Generic;
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.Parameters
{
  public class SettingsTests
  {
    // The job: a settings object written to XML by the serializer service reads back equal.
    [Fact]
    public void SettingsReadBackEqualFromXml()
    {
      var spectrum = new SpectrumCalcParameters();
      spectrum.SetDefaults();
      spectrum.WindowType = FFTWindowType.Hann;
      spectrum.WindowWidthIndex = 3;

      string xml = XmlSerializerService.SerializeObject(spectrum);
      var read = (SpectrumCalcParameters)XmlSerializerService.GetXmlSerializer<SpectrumCalcParameters>().Deserialize(new StringReader(xml));

      Assert.True(spectrum.SignificallyEqual(read));
      Assert.Equal(FFTWindowType.Hann, read.WindowType);
      Assert.Equal(3, read.WindowWidthIndex);
    }

    // Validate pulls a value back into its range; SetDefaults restores the defaults.
    [Fact]
    public void ValidateRepairsAnOutOfRangeValue()
    {
      var spectrum = new SpectrumCalcParameters();
      spectrum.WindowWidthIndex = 9;
      spectrum.PrecisionIndex = -2;
      spectrum.Validate();
      Assert.Equal(SpectrumCalcParameters.WindowWidthIndexMax, spectrum.WindowWidthIndex);
      Assert.Equal(SpectrumCalcParameters.PrecisionIndexMin, spectrum.PrecisionIndex);

      spectrum.SetDefaults();
      Assert.Equal(2, spectrum.WindowWidthIndex);
      Assert.Equal(FFTWindowType.Hamminng, spectrum.WindowType);
    }

    // An input set's option of a nonzero restriction level is restricted, one of level zero is
    // not, as the input parameters read the level.
    [Fact]
    public void AnInputOptionOfNonzeroLevelIsRestricted()
    {
      var set = new InputDefaultParametersSet();
      set.OptionList = new List<InputDefaultParametersConfigurationItem>
      {
        new InputDefaultParametersConfigurationItem(InteractiveItemType.Speed, true, 1),
        new InputDefaultParametersConfigurationItem(InteractiveItemType.Montage, true, 0),
      };
      Assert.True(set.IsRestricted(InteractiveItemType.Speed));
      Assert.False(set.IsRestricted(InteractiveItemType.Montage));
    }

    // A processing window's "show more" switch, kept on, reads back on from XML.
    [Fact]
    public void AWindowsShowMoreReadsBackFromXml()
    {
      var window = new WindowLayoutParameters(ProcessingType.Spectrum);
      window.Validate();
      window.ShowMoreEnabled = true;

      string xml = XmlSerializerService.SerializeObject(window);
      var read = (WindowLayoutParameters)XmlSerializerService.GetXmlSerializer<WindowLayoutParameters>().Deserialize(new StringReader(xml));
      read.Validate();
      Assert.True(read.ShowMoreEnabled);
    }
  }
}
