/*
 * Plays decoded audio frames from a media source through an NAudio renderer. Setup binds a source,
 * takes its AudioContext, and builds and initializes a renderer for that context. Start begins
 * playback and subscribes to the source's FrameReceived, so each frame's first data plane is
 * pushed into the renderer. Pause, Resume, Flush and Volume pass through to the renderer. Stop and
 * Dispose unsubscribe from the source, and Dispose also releases the renderer. Setup must run,
 * either directly or through the one-argument constructor, before Start.
 */
using System;
using FFmpegWrapper;
using MediaLibraryContracts;
using MediaLibrary.Renderers.Audio;
using NLog;

namespace MediaLibrary
{
	public class AudioSink : IAudioSink
	{

		private static Logger logger = LogManager.GetCurrentClassLogger();

		#region Ctor

        public AudioSink()
		{
		}

		public AudioSink(IMediaSourceEx<AudioContext> MediaSource)
		{
			// Binds the source at construction; the parameterless constructor leaves that to a
			// later Setup call.
			Setup(MediaSource);
		}

		#endregion

		#region IMediaEventable


		public event Action<MediaEventCode, object[]> StatusChanged;

		void OnStatusChanged(MediaEventCode Code, object[] Obj)
		{
			if (StatusChanged != null)
			{
				StatusChanged(Code, Obj);
			}
		}

		#endregion

		#region[IAudioSink]

		private IMediaSourceEx<AudioContext> MediaSource;
		protected AudioRendererBase Renderer;

		/// <summary>
		/// Rebinding unhooks the frame handler from the previous source and disposes the previous
		/// renderer before replacing both. It does not subscribe to the new source, so Start must
		/// be called again before frames flow.
		/// </summary>
		public void Setup(IMediaSourceEx<AudioContext> Source)
		{
			if (MediaSource != null)
				MediaSource.FrameReceived -= MediaSource_FrameReceived;
			if (Renderer != null)
				Renderer.Dispose();
			MediaSource = Source;
			Context = MediaSource.Context;
			// The renderer is built from the source's context, so its wave format follows the
			// source.
			Renderer = new NAudioRenderer(Context);
			Renderer.Init();
		}

		public AudioContext Context { get; protected set; }

		void IMediaEventHandler.OnEvent(MediaEventCode Code, object[] Params)
		{
		}

		public void Start()
		{
			Renderer.Play();
			// Removing before adding keeps at most one subscription, so calling Start twice does
			// not deliver each frame twice.
			MediaSource.FrameReceived -= MediaSource_FrameReceived;
			MediaSource.FrameReceived += MediaSource_FrameReceived;
		}

		void MediaSource_FrameReceived(object sender, MediaFrameEventArgs e)
		{
			// Once Dispose has cleared the renderer, any frame that still arrives is dropped.
			if (Renderer == null)
				return;

            // Example: 1024 samples with a block align of 4 bytes (stereo 16-bit) pass 4096 bytes
            // to the renderer.
            if (e.Frame != null)
            {
                // Only plane 0 is passed, with the length of its samples in the renderer's format
                // (linesize[0] may add alignment padding). The frame must be an AvFrame.
                Renderer.AddSample(((AvFrame)e.Frame).data[0], ((AvFrame)e.Frame).nb_samples * AudioRendererBase.GetWaveFormat(Context).BlockAlign);
            }
		}

		public void Pause()
		{
			if (Renderer != null)
				Renderer.Pause();
		}

		public void Resume()
		{
			// Resume reuses Play, as Start does, and leaves the frame subscription as it is.
			if (Renderer != null)
				Renderer.Play();
		}

		public void Stop()
		{
			if (Renderer != null)
				Renderer.Stop();

			MediaSource.FrameReceived -= MediaSource_FrameReceived;
		}

		public void Execute(string Command, params object[] Params)
		{

		}

		public void Flush()
		{
			if (Renderer != null)
				Renderer.Flush();
		}

		public float Volume
		{
			get
			{
				return Renderer.Volume;
			}

			set
			{
				// Unchanged values and values outside 0..1 are ignored silently, so setting 1.5 or
				// -0.1 leaves the volume where it was.
				if (Renderer.Volume == value)
					return;
				if (value < 0 || value > 1)
					return;
				logger.Debug("Volume " + value.ToString());
				Renderer.Volume = value;
			}
		}

		public void Close()
		{
			Dispose();
		}

		#endregion

		#region [IDisposable]


		/// <summary>
		/// Lets Dispose(bool) run its body only once.
		/// </summary>
		private bool disposed = false;

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        public virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // Only the disposing path unhooks the source and releases the renderer.
            if (disposing)
            {
                if (MediaSource != null)
                    MediaSource.FrameReceived -= MediaSource_FrameReceived;

				// An exception from the renderer's Dispose is logged and swallowed, and the sink
				// is still marked disposed below.
				try
				{
					if (Renderer != null)
					{
						Renderer.Dispose();
						Renderer = null;
					}
				}
				catch (Exception ex)
				{
					logger.Error(ex);
				}
            }

            disposed = true;
        }
        #endregion
	}

}
