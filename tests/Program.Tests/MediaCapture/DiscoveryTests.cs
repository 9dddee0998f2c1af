using System.Linq;
using System.Xml.Linq;
using MediaLibrary;
using MediaLibraryContracts;
using Xunit;

namespace Program.Tests.MediaCapture
{
  // The camera scan of EEGStudio's video options (VideoOptionsPage): the discovery service the factory makes for Factory.
  [Collection("MediaCapture")]
  public class DiscoveryTests : IClassFixture<CameraFixture>
  {
    readonly CameraFixture fixture;

    public DiscoveryTests(CameraFixture fixture)
    {
      this.fixture = fixture;
    }

    [Fact]
    public void ScanProbesTheCameraForVideoTransmitters()
    {
      var service = new MediaFactory().Create<IDiscoveryService>(new object[] { DiscoveryInfo.Type.Factory });
      int answered = fixture.Camera.Discovery.ProbesAnswered;
      service.Open();
      try
      {
        // Mono's DiscoveryClient reads no ProbeMatches (README, limits of Mono): the scan ends after its time, finding nothing.
        service.GetVideoTransmitters(1, int.MaxValue).ToList();
        // Mono's client may still be sending its probe's three copies on a pool thread; a close before
        // they are out throws there and ends the process.
        for (int i = 0; i < 100 && fixture.Camera.Discovery.ProbesAnswered < answered + 3; i++)
          System.Threading.Thread.Sleep(100);
      }
      finally
      {
        service.Close();
      }

      Assert.True(fixture.Camera.Discovery.ProbesAnswered > answered);
      XElement probe = fixture.Camera.Discovery.LastProbe;
      Assert.Equal("http://schemas.xmlsoap.org/ws/2005/04/discovery", probe.Name.NamespaceName);
      Assert.Contains("NetworkVideoTransmitter", (string)probe.Elements().Single(e => e.Name.LocalName == "Types"));
    }
  }
}
