using System;
using System.Threading;

namespace FFmpegWrapper
{
	public unsafe partial class FFmpegVideoPlayer
	{
		private readonly object sync = new object();
		private AVCodecContext* video_ctx;
		private AVCodecContext* audio_ctx;
		private AVFrame* audio_frame;
		private AVPacket* packet;
		private Thread loop;

		/// <summary>
		/// Opens the file and the decoders of its video and audio streams; video frames are handed
		/// on as BGR24 pictures, with their time in milliseconds.
		/// </summary>
		public void Open(string fileName)
		{
			const int SWS_BICUBIC = 4;
			FileName = fileName;
			sessionCounter = new SessionValueCounter();
			fixed (AVFormatContext** pfmt = &format_context)
			{
				if (NativeMethods.avformat_open_input(pfmt, fileName, null, null) < 0)
					throw new Exception("Could not open source file " + fileName);
			}
			if (NativeMethods.avformat_find_stream_info(format_context, null) < 0)
				throw new Exception("Could not find stream information");

			video_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_VIDEO, out video_ctx);
			if (video_stream_index >= 0)
			{
				VideoParams = new VideoCodecParams(VideoCodecType.NONE, video_ctx->width, video_ctx->height,
					(int)Math.Round(NativeMethods.av_q2d(format_context->streams[video_stream_index]->avg_frame_rate)), (int)video_ctx->bit_rate, 0, video_ctx->gop_size, 0);
				rgb_frame = NativeMethods.av_frame_alloc();
				rgb_frame->width = video_ctx->width;
				rgb_frame->height = video_ctx->height;
				rgb_frame->format = (int)AVPixelFormat.AV_PIX_FMT_BGR24;
				if (NativeMethods.av_frame_get_buffer(rgb_frame, 4) < 0)
					throw new Exception("Could not allocate frame data.");
				rgb_convert_context = NativeMethods.sws_getCachedContext(null, video_ctx->width, video_ctx->height, video_ctx->pix_fmt,
					video_ctx->width, video_ctx->height, AVPixelFormat.AV_PIX_FMT_BGR24, SWS_BICUBIC, null, null, null);
			}
			audio_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_AUDIO, out audio_ctx);
			if (audio_stream_index >= 0)
			{
				AudioParams = new AudioCodecParams(AudioCodecType.NONE, audio_ctx->channels, audio_ctx->sample_rate, (int)audio_ctx->bit_rate, 0);
				AudioParams.Format = (AudioSampleFormat)audio_ctx->sample_fmt;
				audio_frame = NativeMethods.av_frame_alloc();
			}
			frame = NativeMethods.av_frame_alloc();
			packet = NativeMethods.av_packet_alloc();
		}

		private int OpenStream(int type, out AVCodecContext* ctx)
		{
			ctx = null;
			AVCodec* decoder = null;
			int index = NativeMethods.av_find_best_stream(format_context, type, -1, -1, &decoder, 0);
			if (index < 0 || decoder == null)
				return -1;
			ctx = NativeMethods.avcodec_alloc_context3(decoder);
			if (NativeMethods.avcodec_parameters_to_context(ctx, format_context->streams[index]->codecpar) < 0
				|| NativeMethods.avcodec_open2(ctx, decoder, null) < 0)
			{
				fixed (AVCodecContext** p = &ctx)
					NativeMethods.avcodec_free_context(p);
				return -1;
			}
			AVStream.Attach(format_context->streams[index], ctx);
			return index;
		}

		public void Close()
		{
			ShouldPlay = false;
			Thread running = loop;
			// A frame handler that never returns holds the loop; its native state is then left
			// to it rather than freed under it.
			if (running != null && running != Thread.CurrentThread && !running.Join(1000))
				return;
			lock (sync)
			{
				if (rgb_convert_context != null)
				{
					NativeMethods.sws_freeContext(rgb_convert_context);
					rgb_convert_context = null;
				}
				fixed (AVFrame** p = &frame)
					NativeMethods.av_frame_free(p);
				fixed (AVFrame** p = &rgb_frame)
					NativeMethods.av_frame_free(p);
				fixed (AVFrame** p = &audio_frame)
					NativeMethods.av_frame_free(p);
				fixed (AVPacket** p = &packet)
					NativeMethods.av_packet_free(p);
				if (format_context != null)
				{
					for (int i = 0; i < format_context->nb_streams; i++)
					{
						AVStream* st = format_context->streams[i];
						FFUtils.CloseStreamCodec(ref st);
					}
					fixed (AVFormatContext** pfmt = &format_context)
						NativeMethods.avformat_close_input(pfmt);
				}
				video_ctx = null;
				audio_ctx = null;
			}
		}

		/// <summary>
		/// Hands on every frame from the current position until Pause, Close or the end of the
		/// file; the handlers set the pace.
		/// </summary>
		private void StartPlayerLoop()
		{
			loop = Thread.CurrentThread;
			InPlaying = true;
			try
			{
				while (ShouldPlay)
				{
					lock (sync)
					{
						if (format_context == null || !ReadNext(-1, false))
							ShouldPlay = false;
					}
				}
			}
			finally
			{
				InPlaying = false;
				loop = null;
			}
		}

		/// <summary>
		/// Decodes up to the first frame of the stream at or past position, in milliseconds (any
		/// frame for -1), and hands it on.
		/// </summary>
		private void ShowTargetFrame(int streamIndex, long position, bool toKeyFrame)
		{
			lock (sync)
			{
				if (format_context != null && streamIndex >= 0)
					while (ReadNext(position, toKeyFrame) && !shown)
					{
					}
			}
		}

		public void SetPosition(long Timstamp, bool toKeyFrame)
		{
			const int AVSEEK_FLAG_BACKWARD = 1;
			lock (sync)
			{
				if (format_context == null)
					return;
				NativeMethods.av_seek_frame(format_context, -1, Timstamp * 1000, AVSEEK_FLAG_BACKWARD);
				if (video_ctx != null)
					NativeMethods.avcodec_flush_buffers(video_ctx);
				if (audio_ctx != null)
					NativeMethods.avcodec_flush_buffers(audio_ctx);
			}
			if (!ShouldPlay)
				ShowTargetFrame(video_stream_index, toKeyFrame ? -1 : Timstamp, toKeyFrame);
		}

		private bool shown;

		// Reads one packet and hands on what it decodes to; false at the end of the file. With a
		// target, only a video frame at or past it (or a key frame) is handed on.
		private bool ReadNext(long target, bool toKeyFrame)
		{
			shown = false;
			if (NativeMethods.av_read_frame(format_context, packet) < 0)
				return false;
			try
			{
				if (packet->stream_index == video_stream_index && video_ctx != null)
				{
					if (NativeMethods.avcodec_send_packet(video_ctx, packet) < 0)
						return true;
					while (NativeMethods.avcodec_receive_frame(video_ctx, frame) >= 0)
					{
						long ms = ToMilliseconds(frame->best_effort_timestamp, video_stream_index);
						if ((target < 0 || ms >= target) && (!toKeyFrame || frame->key_frame != 0))
						{
							NativeMethods.sws_scale(rgb_convert_context, frame->data, frame->linesize, 0, frame->height, rgb_frame->data, rgb_frame->linesize);
							PrevPosition = CurrentPosition;
							CurrentPosition = ms;
							sessionCounter.ReceivedFrameCount++;
							shown = true;
							OnFrameDecoded((IntPtr)rgb_frame->data[0], rgb_frame->linesize[0], rgb_frame->width, rgb_frame->height,
								sessionCounter.ReceivedFrameCount, ms, frame->key_frame);
						}
						NativeMethods.av_frame_unref(frame);
					}
				}
				else if (packet->stream_index == audio_stream_index && audio_ctx != null && target < 0)
				{
					if (NativeMethods.avcodec_send_packet(audio_ctx, packet) < 0)
						return true;
					while (NativeMethods.avcodec_receive_frame(audio_ctx, audio_frame) >= 0)
					{
						OnAudioFrameDecoded((IntPtr)audio_frame->data[0], audio_frame->linesize[0], ToMilliseconds(audio_frame->best_effort_timestamp, audio_stream_index));
						NativeMethods.av_frame_unref(audio_frame);
					}
				}
			}
			finally
			{
				NativeMethods.av_packet_unref(packet);
			}
			return true;
		}

		private long ToMilliseconds(long ts, int streamIndex)
		{
			AVStream* st = format_context->streams[streamIndex];
			if (st->start_time != NativeMethods.AV_NOPTS_VALUE)
				ts -= st->start_time;
			return (long)(ts * NativeMethods.av_q2d(st->time_base) * 1000);
		}
	}
}
