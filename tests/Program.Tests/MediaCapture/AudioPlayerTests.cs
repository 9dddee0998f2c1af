using System;
using System.Diagnostics;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Program.Tests.Media;
using Ralvidor.Media.Player;
using Xunit;

namespace Program.Tests.MediaCapture
{
  // The sound player biofeedback creates (MediaAudioSwitcher), up to its output device.
  [Collection("MediaCapture")]
  public class AudioPlayerTests
  {
    [Fact]
    public void SelectsAndValidatesSoundFilesAndReportsAFailedOpen()
    {
      string dir = MediaFiles.NewFolder();
      string sound = Path.Combine(dir, "tone.wav");
      MediaFiles.Run("ffmpeg", "-v error -y -f lavfi -i sine=frequency=440:duration=1 \"" + sound + "\"");
      string broken = Path.Combine(dir, "broken.wav");
      File.WriteAllText(broken, "not a sound");

      Assert.Equal(MediaFileErrorCode.OK, WasapiAudioPlayer.ValidateFile(sound));
      Assert.Equal(MediaFileErrorCode.FileLoadError, WasapiAudioPlayer.ValidateFile(broken));
      Assert.Equal(MediaFileErrorCode.FileDoesNotExist, WasapiAudioPlayer.ValidateFile(Path.Combine(dir, "none.wav")));

      var player = new WasapiAudioPlayerSFX();
      Assert.False(player.SelectFile(Path.Combine(dir, "none.wav"), -1, false, true, 1f));
      Assert.Equal(MediaFileErrorCode.FileDoesNotExist, player.ErrorCode);
      Assert.True(player.SelectFile(sound, -1, false, true, 1f));
      Assert.Equal(PlayerState.Selected, player.State);

      // Under Mono WasapiOut can't reach the audio endpoint (COM: Mono's CoCreateInstance needs an ole32 in the system's library path, and it casts COM objects to ComImport interfaces only, which NAudio 1.10's CoreAudio ones are not). The open fails, is reported and undone.
      player.OpenSelected();
      Assert.Equal(MediaFileErrorCode.FileLoadError, player.ErrorCode);
      Assert.Equal(PlayerState.Closed, player.State);
      Assert.False(player.Valid);

      // The volume the file was selected with is the one it opens at.
      Assert.True(player.SelectFile(sound, -1, false, true, 0.5f));
      player.OpenSelected();
      Assert.Equal(0.5f, player.Volume);
    }

    [Fact]
    public void BeepPlaysItsToneToTheEndOnTheWaveOutput()
    {
      // Beep's own path (scenario and biofeedback beeps): a tone through NAudio's WaveOutEvent, played out in real time.
      var watch = Stopwatch.StartNew();
      Assert.True(WasapiAudioPlayer.PlayAndForget(new SignalGenerator { Frequency = 800 }.Take(TimeSpan.FromMilliseconds(400))).Wait(10000));
      Assert.InRange(watch.ElapsedMilliseconds, 400, 5000);
    }
  }
}
