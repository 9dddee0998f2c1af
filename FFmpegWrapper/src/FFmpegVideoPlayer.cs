/*
 * Runs playback on a background task that keeps going while the volatile ShouldPlay flag stays
 * set. Play sets the flag and starts StartPlayerLoop, and Pause and Stop clear it. CurrentPosition
 * and PrevPosition hold the playhead; Stop, Prev and ReturnToKeyFrame move it through the
 * SetPosition overload that takes a key-frame flag. Decoded video and audio frames reach
 * subscribers through the FrameDecoded and AudioFrameDecoded events.
 */
#define DEBUG

using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace FFmpegWrapper
{
	public unsafe partial class FFmpegVideoPlayer
	{
		public event VideoFrameDecodedHandler FrameDecoded;
		public event AudioFrameDecodedHandler AudioFrameDecoded;
		public bool InPlaying;

		public string FileName
		{
			get
			{
				return fileName;
			}
			private set
			{
				fileName = value;
			}
		}

		private VideoCodecParams VideoParams;
		private AudioCodecParams AudioParams;
		private SessionValueCounter sessionCounter;

		private string fileName;
		private int video_stream_index;
		private int audio_stream_index;
		private AVFrame* frame;
		private AVFrame* rgb_frame;
		private AVFormatContext* format_context;
		private SwsContext* rgb_convert_context;

		/// <summary>
		/// Volatile so the loop thread sees a change made by Pause or Stop on the calling thread.
		/// </summary>
		private volatile bool ShouldPlay;

		private Task playerTask;

		private long CurrentPosition, PrevPosition;

		public void Play()
		{
			// Guards against starting a second player loop while one is running.
			if (!this.ShouldPlay)
			{
				Debug.WriteLine("Play Begin");
				ShouldPlay = true;

				Task previous = playerTask;
				// Chaining onto the previous task means a new loop starts only after the earlier
				// one has ended, so a quick Pause then Play never runs two loops at once.
				playerTask = previous == null
					? Task.Factory.StartNew(new Action(StartPlayerLoop))
					: previous.ContinueWith(t => StartPlayerLoop());
			}
		}

		public void Pause()
		{
			// Only clears the flag; the loop started by Play stops on its own thread afterwards.
			this.ShouldPlay = false;
		}

		public void Stop()
		{
			this.StopPlayerLoop();
			// Stop clears the flag just like Pause, then rewinds the stored positions and the
			// stream to zero.
			this.CurrentPosition = 0;
			this.PrevPosition = 0;
			this.SetPosition(0, false);
		}

		public VideoCodecParams GetVideoParams()
		{
			return VideoParams;
		}

		public AudioCodecParams GetAudioParams()
		{
			return AudioParams;
		}

		public void SetPosition(long Timstamp)
		{
			SetPosition(Timstamp, false);
		}

		public long GetPosition()
		{
			return CurrentPosition;
		}

		public long ReturnToKeyFrame()
		{
			long pos = CurrentPosition;

			if (pos > 0)
			{
				// Passing true seeks to the key frame at or before the current position.
				SetPosition(pos, true);
			}

			return CurrentPosition;
		}

		public double GetDuration()
		{
			long seconds = -1;
			if (this.format_context != null)
				seconds = this.format_context->duration / 1000000L;

			return seconds;
		}

		public void Next()
		{
			ShowTargetFrame(video_stream_index, -1, false);
		}

		public void Prev()
		{
			if (CurrentPosition > 0)
			{
				long prevPosition = PrevPosition;
				// This steps back to PrevPosition without the key-frame flag, and only once
				// playback has moved past zero.
				if (prevPosition >= 0)
				{
					SetPosition(prevPosition, false);
				}
			}
		}

		private void StopPlayerLoop()
		{
			ShouldPlay = false;
		}

		private void OnFrameDecoded(IntPtr frame, int size, int width, int height, long dts, long pts, int flag)
		{
			// Copying the delegate first avoids a race with a handler unsubscribing between the
			// check and the call.
			VideoFrameDecodedHandler handler = FrameDecoded;
			if (handler != null)
				handler(frame, size, width, height, dts, pts, flag);
		}

		private void OnAudioFrameDecoded(IntPtr frame, int size, long pts)
		{
			AudioFrameDecodedHandler handler = AudioFrameDecoded;
			if (handler != null)
				handler(frame, size, pts);
		}
	}
}
