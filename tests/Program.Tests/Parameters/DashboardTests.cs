/*
 * Checks that a dashboard builds each trend kind's calculation parameters on first request and
 * hands back the same object afterwards. The spectrum kinds share one object, and the created
 * objects survive an XML round trip.
 */
using System.IO;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.Parameters
{
  public class DashboardTests
  {
    // The job: a dashboard hands each trend kind its calculation settings, made with the kind's
    // defaults once, shared by the spectrum kinds, and kept through the dashboard's XML.
    [Fact]
    public void CalculationSettingsAreMadeOncePerKindAndReadBackFromXml()
    {
      var dash = new DashboardConfigParameters(DashboardMode.DataPlot);
      var shred = (TrendShredderCalculationParameters)dash.GetCalculationParameters(new TrendKind(TrendBaseDataType.Shredder2, 0));
      Assert.Equal(200, shred.ShredderPortionMilliseconds);
      // Assert.Same proves the second request returns the cached object, not a fresh one with
      // defaults.
      Assert.Same(shred, dash.GetCalculationParameters(new TrendKind(TrendBaseDataType.Shredder2, 0)));
      Assert.Equal(TrendBaseDataType.Shredder2, shred.KindPars.Kind.BaseType);

      var spectrum = dash.GetCalculationParameters(new TrendKind(TrendBaseDataType.Spectrum2, 0));
      Assert.IsType<TrendSpectrumCalculationParameters>(spectrum);
      Assert.Same(spectrum, dash.GetCalculationParameters(new TrendKind(TrendBaseDataType.AutoSpectrum, 0)));
      Assert.Null(dash.GetCalculationParameters(new TrendKind(TrendBaseDataType.BTBracket, 0)));

      // Changing the value from the default 200 lets the read-back show a stored value rather than
      // a rebuilt default.
      shred.ShredderPortionMilliseconds = 300;
      string xml = XmlSerializerService.SerializeObject(dash);
      var read = (DashboardConfigParameters)XmlSerializerService.GetXmlSerializer<DashboardConfigParameters>().Deserialize(new StringReader(xml));
      // Two entries: the shredder object and the one shared by both spectrum kinds. The BTBracket
      // request added none.
      Assert.Equal(2, read.TrendCalcParList.Count);
      var readShred = (TrendShredderCalculationParameters)read.GetCalculationParameters(new TrendKind(TrendBaseDataType.Shredder2, 0));
      Assert.Equal(300, readShred.ShredderPortionMilliseconds);
    }
  }
}
