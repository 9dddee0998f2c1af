using System;
using System.Linq;
using System.Threading;
using MediaLibraryContracts.media;
using Ralvidor.Media.Onvif;
using Xunit;

namespace Program.Tests.MediaCapture
{
  // The camera session EEGStudio's video options open (VideoOptionsPage.TryToSetup), against the stand-in camera.
  [Collection("MediaCapture")]
  public class OnvifSessionTests : IClassFixture<CameraFixture>
  {
    readonly CameraFixture fixture;

    public OnvifSessionTests(CameraFixture fixture)
    {
      this.fixture = fixture;
      // Reset for each test, since the first test moves the shared camera's clock an hour ahead.
      fixture.Camera.ClockOffset = TimeSpan.Zero;
    }

    OnvifSession Connect(string password, out OnvifSessionError error)
    {
      var session = new OnvifSession();
      var credential = new OnvifCredential { username = CameraFixture.User, password = password };
      error = session.Connect(fixture.Camera.DeviceUri, credential, CancellationToken.None);
      return session;
    }

    [Fact]
    public void ConnectReadsProfilesStreamUriAndMovesPtz()
    {
      // A camera an hour fast: the session signs its calls on the camera's clock.
      fixture.Camera.ClockOffset = TimeSpan.FromHours(1);
      // With the camera's clock an hour ahead, NoError here shows the signed calls were accepted.
      var session = Connect(CameraFixture.Password, out var error);
      Assert.Equal(OnvifSessionError.NoError, error);
      Assert.True(session.IsConnected);
      Assert.Equal("StandIn", session.DeviceIoInfo.Manufacturer);
      var profile = session.MediaProfiles.Single();
      Assert.Equal("profile_1", profile.token);
      Assert.Equal(320, profile.VideoEncoderConfiguration.Resolution.Width);

      var setup = new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = TransportProtocol.RTSP } };
      session.StartMediaSession(profile, setup, CancellationToken.None);
      Assert.Equal(fixture.Camera.Rtsp.Uri, session.MediaStreamUri.Uri);
      Assert.Equal(50f, session.ImagingSettings.Contrast);

      session.ContinuousMove(0.5f, -0.25f, 0.1f);
      Assert.Equal(0.5f, fixture.Camera.PanVelocity);
      Assert.Equal(-0.25f, fixture.Camera.TiltVelocity);
      Assert.Equal(0.1f, fixture.Camera.ZoomVelocity);
      // Stops pan and tilt only: pan falls to 0 while zoom keeps its 0.1.
      session.StopMove(true, false);
      Assert.Equal(0f, fixture.Camera.PanVelocity);
      Assert.Equal(0.1f, fixture.Camera.ZoomVelocity);

      // Close drops the profiles as well as the connection.
      session.Close();
      Assert.False(session.IsConnected);
      Assert.Null(session.MediaProfiles);
    }

    [Fact]
    public void WrongPasswordIsNotAuthorized()
    {
      var session = Connect("wrong", out var error);
      Assert.Equal(OnvifSessionError.NotAuthorized, error);
      Assert.False(session.IsConnected);
    }

    [Fact]
    public void NoCameraIsEndpointNotFound()
    {
      var session = new OnvifSession();
      // Port 1 on loopback has nothing listening, so the refused connection comes back as the
      // EndpointNotFound error and is not thrown.
      var error = session.Connect(new Uri("http://127.0.0.1:1/onvif/device_service"), new OnvifCredential { username = "u", password = "p" }, CancellationToken.None);
      Assert.Equal(OnvifSessionError.EndpointNotFound, error);
    }
  }
}
