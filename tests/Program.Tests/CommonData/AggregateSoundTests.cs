using System;
using System.Collections.Generic;
using System.IO;
using Ralvidor.CommonData.Audio;
using Ralvidor.Essentials.Audio;
using Xunit;

namespace Program.Tests.CommonData
{
  public class AggregateSoundTests
  {
    static short Sample(byte[] image, int frame, int channel)
    {
      return BitConverter.ToInt16(image, WaveSound.HeaderSize + frame * 4 + channel * 2);
    }

    // The job: a sound stimulation step is compiled into a WAV image for the stimulator: the
    // left impulse generated, its rise applied, the right channel silent, the phones' channels
    // swapped when the settings say so; a WAV file read the same way.
    [Fact]
    public void ImpulsesAreGeneratedShapedAndWritten()
    {
      AggregateSound sound = new AggregateSound();
      sound.Imp[0] = new ImpulseParameters
      {
        Shape = ImpulseType.Square, Length = 100, Frequency = 10, AmplitudeLevel = 255,
        SlopeNodes = new List<SlopeNode> { new SlopeNode(500, 0), new SlopeNode(1000, 0) },
      };
      sound.Generate(false);
      sound.Envelope(false);
      byte[] image = sound.wave.byWaveDataEnveloped;
      Assert.Equal(4410 * 4, sound.wave.SoundDataSize);
      Assert.Equal(WaveSound.HeaderSize + sound.wave.SoundDataSize, image.Length);
      Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(image, 0, 4));
      Assert.Equal(0, Sample(image, 0, 0));
      Assert.InRange(Sample(image, 1100, 0), 16000, 16800);
      Assert.Equal(-32767, Sample(image, 2300, 0));
      Assert.Equal(0, Sample(image, 2300, 1));

      sound.Generate(true);
      sound.Envelope(true);
      Assert.Equal(0, Sample(sound.wave.byWaveDataEnveloped, 2300, 0));
      Assert.Equal(-32767, Sample(sound.wave.byWaveDataEnveloped, 2300, 1));

      string file = Path.GetTempFileName();
      try
      {
        File.WriteAllBytes(file, image);
        AggregateSound read = new AggregateSound();
        read.Read(file);
        read.Envelope(false);
        Assert.Equal(image, read.wave.byWaveDataEnveloped);
        File.WriteAllText(file, "no wave");
        Assert.Throws<InvalidDataException>(() => new AggregateSound().Read(file));
      }
      finally
      {
        File.Delete(file);
      }
    }
  }
}
