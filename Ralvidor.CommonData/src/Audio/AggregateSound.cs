/*
 * Keeps a two-channel sample buffer in the range -1 to 1, plus a flag that records whether the
 * samples were generated. Read fills the buffer from a file and clears the flag; Generate builds
 * it from the impulses and sets the flag. Envelope must run afterwards: it fades generated samples
 * by the slope nodes, then turns the buffer into a WAV image in wave. Read and Generate replace
 * the buffer, so each call to Envelope uses only the sound from the most recent one.
 */
using System;
using System.IO;
using System.Text;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.CommonData.Audio
{
    /// <summary>
    /// Compiles the sound of a sound stimulation step: read from a WAV file, or generated from
    /// the impulses of the left and right channels (Imp[0], Imp[1]) and shaped by their slopes,
    /// as 16-bit stereo PCM at 44100 Hz.
    /// </summary>
    public class AggregateSound
    {
        public const int SampleRate = 44100;

        public ImpulseParameters[] Imp = new ImpulseParameters[2];

        public WaveSound wave = new WaveSound();

        /// <summary>
        /// Starts as two empty arrays, so calling Envelope before Read or Generate writes a header
        /// with zero data bytes.
        /// </summary>
        private double[][] channels = { new double[0], new double[0] };
        private bool generated;
        private static readonly Random random = new Random();

        /// <summary>Takes the samples of a PCM WAV file (8 or 16 bit, mono or stereo).</summary>
        public void Read(string FileName)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(FileName)))
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF") throw new InvalidDataException("Not a RIFF file.");
                // The RIFF size is skipped; the loop below walks the chunks up to the stream's
                // end.
                r.ReadInt32();
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "WAVE") throw new InvalidDataException("Not a WAVE file.");
                int channelCount = 0, bits = 0;
                // Each pass reads an 8-byte chunk header (id, size); chunks other than fmt and
                // data are skipped by their size.
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                    int size = r.ReadInt32();
                    if (id == "fmt ")
                    {
                        if (r.ReadInt16() != 1) throw new InvalidDataException("Not PCM.");
                        channelCount = r.ReadInt16();
                        // The sample rate, byte rate and block align are skipped; size - 16 then
                        // consumes any extra bytes in the fmt chunk.
                        r.ReadInt32();
                        r.ReadInt32();
                        r.ReadInt16();
                        bits = r.ReadInt16();
                        r.ReadBytes(size - 16);
                    }
                    else if (id == "data")
                    {
                        // A data chunk that comes before fmt leaves channelCount at 0 and throws
                        // here.
                        if (channelCount < 1 || (bits != 8 && bits != 16)) throw new InvalidDataException("Unsupported format.");
                        // For example, 16-bit stereo with size 1000 gives 1000 / (2 * 16 / 8) =
                        // 250 frames.
                        int frames = size / (channelCount * bits / 8);
                        channels = new[] { new double[frames], new double[frames] };
                        for (int i = 0; i < frames; i++)
                        {
                            for (int c = 0; c < channelCount; c++)
                            {
                                // 16-bit samples are signed; 8-bit samples are unsigned and
                                // centred on 128, so byte 0 becomes -1.0 and byte 255 becomes
                                // about 0.992.
                                double v = bits == 16 ? r.ReadInt16() / 32767.0 : (r.ReadByte() - 128) / 128.0;
                                // Channels beyond the second are still read to keep the stream
                                // position, but they are dropped.
                                if (c < 2) channels[c][i] = v;
                            }
                            if (channelCount == 1) channels[1][i] = channels[0][i];
                        }
                        generated = false;
                        return;
                    }
                    else
                    {
                        r.ReadBytes(size);
                    }
                }
                // Reached when the chunks run out before any data chunk.
                throw new InvalidDataException("No sound data.");
            }
        }

        /// <summary>Generates each channel from its impulse; Reversed swaps the left and right channels.</summary>
        public void Generate(bool Reversed)
        {
            // Both buffers get the length of the longest impulse; a Length of 500 ms gives 500 *
            // 44100 / 1000 = 22050 frames.
            int frames = 0;
            foreach (ImpulseParameters p in Imp)
            {
                if (p != null) frames = Math.Max(frames, (int)((long)p.Length * SampleRate / 1000));
            }
            channels = new[] { new double[frames], new double[frames] };
            for (int c = 0; c < 2; c++)
            {
                // With Reversed, the left output (c = 0) takes Imp[1].
                ImpulseParameters p = Imp[Reversed ? 1 - c : c];
                // A null or inactive impulse leaves its channel as zeros.
                if (p == null || !p.Active) continue;
                // AmplitudeLevel 128 gives about 0.502; otherwise the decibel value is made linear
                // (-6 dB is about 0.501) and capped at 1.
                double gain = p.AmplitudeLevel > 0 ? p.AmplitudeLevel / 255.0 : Math.Min(1, Math.Pow(10, p.AmpDB / 20));
                int n = (int)((long)p.Length * SampleRate / 1000);
                for (int i = 0; i < n; i++)
                {
                    // Phase is counted in cycles: at 1000 Hz, frame 441 is at phase 10.0.
                    double phase = p.Frequency * i / SampleRate;
                    double v = Shape(p.Shape, phase, i);
                    // The noise is uniform in ±NoiseLevel and is added before the gain is applied.
                    if (p.NoiseLevel > 0) v += p.NoiseLevel * (2 * random.NextDouble() - 1);
                    channels[c][i] = gain * v;
                }
            }
            generated = true;
        }

        private static double Shape(ImpulseType Shape, double Phase, int Index)
        {
            double f = Phase - Math.Floor(Phase);
            switch (Shape)
            {
                case ImpulseType.Sin:
                case ImpulseType.Sinus:
                    return Math.Sin(2 * Math.PI * Phase);
                case ImpulseType.Square:
                    return f < 0.5 ? 1 : -1;
                case ImpulseType.Triangle:
                    // Gives -1 at f = 0, 0 at 0.25, 1 at 0.5 and 0 again at 0.75.
                    return f < 0.5 ? 4 * f - 1 : 3 - 4 * f;
                case ImpulseType.Saw:
                    return 2 * f - 1;
                case ImpulseType.Delta:
                    // A single full-scale sample on the first frame.
                    return Index == 0 ? 1 : 0;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Shapes generated channels by their impulses' slopes (a rise from the start to the first
        /// node, a fall from the second node to the end, positions per mille) and writes the WAV
        /// image.
        /// </summary>
        public void Envelope(bool Reversed)
        {
            int frames = channels[0].Length;
            // Only generated sound is faded; samples taken by Read are written unchanged.
            if (generated)
            {
                for (int c = 0; c < 2; c++)
                {
                    ImpulseParameters p = Imp[Reversed ? 1 - c : c];
                    if (p == null || p.SlopeNodes == null || p.SlopeNodes.Count < 2) continue;
                    int n = Math.Min(frames, (int)((long)p.Length * SampleRate / 1000));
                    double rise = p.SlopeNodes[0].Pos / 1000 * n, fall = p.SlopeNodes[1].Pos / 1000 * n;
                    for (int i = 0; i < n; i++)
                    {
                        // k rises linearly from 0 to 1 over the first part, stays at 1 in the
                        // middle, and after the fall node drops linearly, reaching 1 / (n - fall)
                        // on the last frame.
                        double k = 1;
                        if (i < rise) k = i / rise;
                        else if (i > fall && n > fall) k = (n - i) / (n - fall);
                        channels[c][i] *= k;
                    }
                }
            }
            // Each frame holds two 16-bit samples, so it takes 4 bytes.
            int dataSize = frames * 4;
            byte[] image = new byte[WaveSound.HeaderSize + dataSize];
            using (BinaryWriter w = new BinaryWriter(new MemoryStream(image)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // 36 counts "WAVE" (4 bytes), the fmt chunk (24) and the data chunk header (8).
                w.Write(36 + dataSize);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write(SampleRate);
                // The byte rate is 44100 * 4 = 176400; the block align that follows is 4.
                w.Write(SampleRate * 4);
                w.Write((short)4);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(dataSize);
                for (int i = 0; i < frames; i++)
                {
                    for (int c = 0; c < 2; c++)
                    {
                        // Samples are interleaved left then right and clamped to [-1, 1] first, so
                        // that added noise cannot overflow a short.
                        w.Write((short)Math.Round(Math.Max(-1, Math.Min(1, channels[c][i])) * 32767));
                    }
                }
            }
            wave.byWaveDataEnveloped = image;
            wave.SoundDataSize = dataSize;
        }
    }
}
