/*
 * Buffers raw audio bytes and plays them on an output device that a subclass creates. The wave
 * format is fixed from the audio context at construction. AddSample copies native bytes into the
 * buffer, and Init creates the device and binds it to that buffer on first use, so Play works even
 * when Init was never called. Volume is kept in a field, so a value set before the device exists
 * is applied when it is created.
 */
using System;
using System.Runtime.InteropServices;
using MediaLibraryContracts;
using NAudio.Wave;

namespace MediaLibrary.Renderers.Audio
{
    /// <summary>
    /// Plays the samples handed in through AddSample on an output device: the samples queue in a
    /// buffer that the device reads from.
    /// </summary>
    public abstract class AudioRendererBase : IDisposable
    {
        protected readonly AudioContext Context;
        protected BufferedWaveProvider Buffer;
        protected IWavePlayer Output;
        private float volume = 1f;

        protected AudioRendererBase(AudioContext context)
        {
            Context = context;
            // DiscardOnBufferOverflow makes AddSamples drop incoming bytes instead of throwing
            // when the buffer is full.
            Buffer = new BufferedWaveProvider(GetWaveFormat(context)) { DiscardOnBufferOverflow = true };
        }

        /// <summary>
        /// The output device the buffer plays on.
        /// </summary>
        protected abstract IWavePlayer CreateOutput();

        public static WaveFormat GetWaveFormat(AudioContext context)
        {
            // A zero or negative rate or channel count falls back to 8000 Hz mono; e.g. an
            // unlisted format with no rate gives 8000 Hz, 16-bit, one channel.
            int rate = context.SampleRate > 0 ? context.SampleRate : 8000;
            int channels = context.Channels > 0 ? context.Channels : 1;
            switch (context.Format)
            {
                case SampleFmt.U8: return new WaveFormat(rate, 8, channels);
                case SampleFmt.S32: return new WaveFormat(rate, 32, channels);
                case SampleFmt.FLT: return WaveFormat.CreateIeeeFloatWaveFormat(rate, channels);
                default: return new WaveFormat(rate, 16, channels);
            }
        }

        public void Init()
        {
            if (Output == null)
            {
                Output = CreateOutput();
                // Binding the device to the buffer means playback reads whatever AddSample has
                // queued.
                Output.Init(Buffer);
                Output.Volume = volume;
            }
        }

        public void AddSample(IntPtr data, int size)
        {
            if (data == IntPtr.Zero || size <= 0)
                return;
            // The native block is copied into a managed array because
            // BufferedWaveProvider.AddSamples takes a byte array.
            byte[] bytes = new byte[size];
            Marshal.Copy(data, bytes, 0, size);
            Buffer.AddSamples(bytes, 0, size);
        }

        public void Play()
        {
            Init();
            Output.Play();
        }

        public void Pause()
        {
            if (Output != null)
                Output.Pause();
        }

        public void Stop()
        {
            if (Output != null)
                Output.Stop();
            // Clearing after Stop drops the queued samples, so a later Play does not resume with
            // old audio.
            Flush();
        }

        public void Flush()
        {
            Buffer.ClearBuffer();
        }

        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                if (Output != null)
                    Output.Volume = value;
            }
        }

        public virtual void Dispose()
        {
            if (Output != null)
            {
                Output.Dispose();
                Output = null;
            }
        }
    }
}
