/*
 * Plays decoded audio frames from a media source through a DirectSound output device. Setup maps
 * the source's sample format to an NAudio WaveFormat and builds a chain: DirectSoundOut reads a
 * 300 ms BufferedWaveProvider through a VolumeSampleProvider. Start then plays and subscribes to
 * FrameReceived, whose handler copies each frame's samples into that buffer. Setup must run before
 * Start, Stop or Close, since they all use MediaSource. Player errors and forwarded media events
 * surface through StatusChanged, except a buffer-lost error, which only sets a flag that keeps
 * Start and Pause from driving the player.
 */
using MediaLibraryContracts;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NLog;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Ralvidor.Media
{
    public class DirectSoundSink : IAudioSink
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The buffer-lost HRESULT, written with unchecked so the value fits the signed
        /// COMException.ErrorCode it is compared against.
        /// </summary>
        private const int DSERR_BUFFERLOST = unchecked((int)0x88780096);

        private IWavePlayer wavePlayer;
        private BufferedWaveProvider waveBuffer;
        private VolumeSampleProvider volumeProvider;
        private WaveFormat waveFormat;

        /// <summary>
        /// Set from the player's stop callback and read by Start and Pause. Only Setup clears it.
        /// </summary>
        private volatile bool bufferLost = false;

        private IMediaSourceEx<AudioContext> MediaSource;

        public DirectSoundSink() { }

        public DirectSoundSink(IMediaSourceEx<AudioContext> MediaSource)
        {
            Setup(MediaSource);
        }

        public event Action<MediaEventCode, object[]> StatusChanged;
        private void OnStatusChanged(MediaEventCode code, object[] obj)
        {
            if (StatusChanged != null)
                StatusChanged(code, obj);
        }

        public void Setup(IMediaSourceEx<AudioContext> Source)
        {
            // A second Setup first closes the previous player and unsubscribes from the old
            // source.
            if (MediaSource != null)
                Close();
            MediaSource = Source;
            Context = MediaSource.Context;
            // Sample formats map to 8-, 16- or 32-bit PCM or to 32-bit IEEE float. The frame
            // handler later sizes its copies from this format's BlockAlign.
            if (Context.Format == SampleFmt.AV_SAMPLE_FMT_U8)
                waveFormat = new WaveFormat(Context.SampleRate, 8, Context.Channels);
            else if (Context.Format == SampleFmt.AV_SAMPLE_FMT_S16)
                waveFormat = new WaveFormat(Context.SampleRate, 16, Context.Channels);
            else if (Context.Format == SampleFmt.AV_SAMPLE_FMT_S32)
                waveFormat = new WaveFormat(Context.SampleRate, 32, Context.Channels);
            else if (Context.Format == SampleFmt.AV_SAMPLE_FMT_FLT)
                waveFormat = WaveFormat.CreateIeeeFloatWaveFormat(Context.SampleRate, Context.Channels);

            try
            {
                DirectSoundDeviceInfo device = null;
                var devices = DirectSoundOut.Devices;
                // Prefers the first device with a non-empty GUID and falls back to the first
                // device listed.
                if (devices != null && devices.Count() > 0)
                    device = devices.FirstOrDefault(d => d.Guid != Guid.Empty) ?? devices.FirstOrDefault();

                if (device != null)
                {
                    wavePlayer = new DirectSoundOut(device.Guid);
                    wavePlayer.PlaybackStopped += waveOut_PlaybackStopped;
                    // The buffer holds 300 ms, e.g. 57,600 bytes for 48 kHz 16-bit stereo
                    // (BlockAlign 4). Once it is full, added samples are dropped instead of
                    // raising an exception.
                    waveBuffer = new BufferedWaveProvider(waveFormat) { BufferDuration = TimeSpan.FromMilliseconds(300), DiscardOnBufferOverflow = true };
                    volumeProvider = new VolumeSampleProvider(waveBuffer.ToSampleProvider());
                    wavePlayer.Init(volumeProvider);
                    bufferLost = false;
                }
                else
                {
                    logger.Warn("DirectSound devices is not available...");
                }
            }
            catch(Exception e)
            {
                // Any failure while building the chain disposes a partly created player and
                // reports the exception as an Error status.
                logger.Error(e);
                if (wavePlayer != null)
                {
                    wavePlayer.Dispose();
                    wavePlayer = null;
                }
                OnStatusChanged(MediaEventCode.Error, new object[] { e });
            }
        }

        private void waveOut_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            var lastErr = e.Exception;
            if (lastErr != null)
            {
                // A lost buffer is recorded without logging or raising a status. Other playback
                // errors are both logged and raised.
                if (lastErr is COMException && ((COMException)lastErr).ErrorCode == DSERR_BUFFERLOST)
                {
                    bufferLost = true;
                    return;
                }

                logger.Error(lastErr);
                OnStatusChanged(MediaEventCode.Error, new object[] { lastErr });
            }
        }

        public AudioContext Context { get; protected set; }

        /// <summary>
        /// Media events from the source pipeline are passed straight to StatusChanged subscribers.
        /// </summary>
        void IMediaEventHandler.OnEvent(MediaEventCode Code, Object[] Params)
        {
            OnStatusChanged(Code, Params);
        }

        public void Start()
        {
            logger.Trace("Start");
            // Play is only called from Paused or Stopped and not after a buffer loss. The
            // subscription below happens regardless.
            if (wavePlayer != null && (wavePlayer.PlaybackState == PlaybackState.Paused || wavePlayer.PlaybackState == PlaybackState.Stopped))
            {
                if (!bufferLost)
                    wavePlayer.Play();
            }

            // Removing the handler before adding it keeps a single handler attached when Start is
            // called more than once.
            MediaSource.FrameReceived -= MediaSource_FrameReceived;
            MediaSource.FrameReceived += MediaSource_FrameReceived;
        }

        void MediaSource_FrameReceived(object sender, MediaFrameEventArgs e)
        {
            if (wavePlayer != null && e.Frame != null)
            {
                // Only plane 0 is copied: its samples, nb_samples frames of BlockAlign bytes each,
                // without the alignment padding that linesize[0] may add.
                IntPtr ptr = ((AvFrame)e.Frame).data[0];
                if (ptr != IntPtr.Zero)
                {
                    // e.g. 1,024 samples of stereo float (BlockAlign 8) copy 8,192 bytes from
                    // native memory into a managed array for AddSamples.
                    int length = ((AvFrame)e.Frame).nb_samples * waveFormat.BlockAlign;
                    byte[] cpyData = new byte[length];

                    Marshal.Copy(ptr, cpyData, 0, length);
                    waveBuffer.AddSamples(cpyData, 0, cpyData.Length);
                }
            }
        }

        public void Pause()
        {
            logger.Trace("Pause");
            // Pauses only a playing player that has not lost its buffer.
            if (wavePlayer != null && wavePlayer.PlaybackState == PlaybackState.Playing && !bufferLost)
                wavePlayer.Pause();
        }

        public void Resume()
        {
        }

        public void Flush()
        {
        }

        public void Stop()
        {
            logger.Trace("Stop");
            // Unsubscribing first stops new frames from being queued while the player stops.
            MediaSource.FrameReceived -= MediaSource_FrameReceived;
            if (wavePlayer != null)
                wavePlayer.Stop();
        }

        public float Volume
        {
            get { var value = 0f; if (volumeProvider != null) value = volumeProvider.Volume; return value; }
            // Values outside 0 to 1 are ignored, as are sets equal to the current volume. Without
            // a volume provider, the getter returns 0 and sets do nothing.
            set { if (value < 0f || value > 1f) return; if (volumeProvider != null) { if (volumeProvider.Volume == value) return; volumeProvider.Volume = value; } }
        }

        public void Close()
        {
            MediaSource.FrameReceived -= MediaSource_FrameReceived;
            try
            {
                if (wavePlayer != null)
                {
                    // The stop handler is detached before disposal, so any stop event from the
                    // disposed player no longer reaches StatusChanged.
                    wavePlayer.PlaybackStopped -= waveOut_PlaybackStopped;
                    wavePlayer.Dispose();
                    wavePlayer = null;
                }
            }
            catch (Exception e)
            {
                // Disposal errors are only logged, so Close does not throw from here, and the
                // unsubscribe above has already run.
                logger.Error(e);
            }
        }
    }
}
