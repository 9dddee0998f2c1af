using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FFmpegWrapper
{
	public partial class VideoFrameSource
	{
		private unsafe partial class FrameReader
		{
			private AVCodecContext* codec_ctx;
			private AVPacket* packet;
			private bool eof;

			/// <summary>
			/// Opens the segment's file and the decoder of its video stream.
			/// </summary>
			public void Open()
			{
				logger.Trace("Open " + fileName);
				fixed (AVFormatContext** pfmt = &fmt_ctx)
				{
					if (NativeMethods.avformat_open_input(pfmt, fileName, null, null) < 0)
						throw new Exception("Could not open source file " + fileName);
				}
				if (NativeMethods.avformat_find_stream_info(fmt_ctx, null) < 0)
					throw new Exception("Could not find stream information");

				AVCodec* decoder = null;
				int index = NativeMethods.av_find_best_stream(fmt_ctx, NativeMethods.AVMEDIA_TYPE_VIDEO, -1, -1, &decoder, 0);
				if (index < 0 || decoder == null)
					throw new Exception("Could not find video stream in the input");
				dec_st = fmt_ctx->streams[index];

				codec_ctx = NativeMethods.avcodec_alloc_context3(decoder);
				if (NativeMethods.avcodec_parameters_to_context(codec_ctx, dec_st->codecpar) < 0
					|| NativeMethods.avcodec_open2(codec_ctx, decoder, null) < 0)
					throw new Exception("Failed to open the video decoder");
				AVStream.Attach(dec_st, codec_ctx);

				packet = NativeMethods.av_packet_alloc();
				// Half a frame period decides which of two frames a time belongs to; past two
				// seconds ahead a seek is faster than decoding up to the time.
				double frameRate = NativeMethods.av_q2d(dec_st->avg_frame_rate);
				sync_threshold = frameRate > 0 ? 1.0 / frameRate : 0.04;
				no_sync_threshold = 2.0;
				if (fmt_ctx->duration > 0)
					owner.totalTime += fmt_ctx->duration / 1000000.0;
				State = VideoFrameSource.State.Ready;
			}

			/// <summary>
			/// Returns the frame shown at the global time, in seconds, or null once the file holds
			/// no frame for it.
			/// </summary>
			public InternalFrame ReadFrame(double globalTimestamp)
			{
				if (State != VideoFrameSource.State.Ready || closing)
					return null;

				stream_time = globalTimestamp - globalStart;
				if (stream_time < 0)
					stream_time = 0;

				// A target far ahead of the decoded frames is reached by a seek.
				if (curr_frame != null && stream_time - get_frame_time(curr_frame) > no_sync_threshold)
				{
					seek_mode = set_position(stream_time);
				}

				// Decode until the next frame lies past the target; the previous one is shown.
				while (curr_frame == null || get_frame_time(curr_frame) <= stream_time)
				{
					AVFrame* decoded = decode_next();
					if (decoded == null)
						break;
					if (seek_mode && get_frame_time(decoded) < stream_time - sync_threshold)
					{
						// Frames decoded from the key frame up to the target are passed over.
						set_next(decoded);
						continue;
					}
					seek_mode = false;
					set_prev(curr_frame);
					curr_frame = decoded;
				}

				AVFrame* shown = curr_frame;
				if (curr_frame != null && get_frame_time(curr_frame) > stream_time && prev_frame != null)
					shown = prev_frame;
				if (shown == null)
					return null;
				if (eof && stream_time - get_frame_time(shown) > sync_threshold)
				{
					State = VideoFrameSource.State.Complete;
					return null;
				}

				AVFrame* converted = null;
				process_frame(shown, &converted);
				try
				{
					var result = new InternalFrame();
					result.bmp = ToBitmap(converted);
					result.time = get_frame_time(shown);
					result.code = ErrorCode;
					return result;
				}
				finally
				{
					NativeMethods.av_frame_free(&converted);
				}
			}

			public void Close()
			{
				logger.Trace("Close " + fileName);
				closing = true;
				set_prev(null);
				set_next(null);
				if (sws_ctx != null)
				{
					NativeMethods.sws_freeContext(sws_ctx);
					sws_ctx = null;
				}
				if (packet != null)
					fixed (AVPacket** ppkt = &packet)
						NativeMethods.av_packet_free(ppkt);
				if (dec_st != null)
					AVStream.Attach(dec_st, null);
				if (codec_ctx != null)
					fixed (AVCodecContext** pctx = &codec_ctx)
						NativeMethods.avcodec_free_context(pctx);
				if (fmt_ctx != null)
					fixed (AVFormatContext** pfmt = &fmt_ctx)
						NativeMethods.avformat_close_input(pfmt);
				dec_st = null;
				State = VideoFrameSource.State.Close;
			}

			private void set_prev(AVFrame* frame)
			{
				if (prev_frame != null && prev_frame != frame)
					fixed (AVFrame** p = &prev_frame)
						NativeMethods.av_frame_free(p);
				prev_frame = frame;
			}

			private void set_next(AVFrame* frame)
			{
				if (curr_frame != null && curr_frame != frame)
					fixed (AVFrame** p = &curr_frame)
						NativeMethods.av_frame_free(p);
				curr_frame = frame;
			}

			// Decodes the next frame of the video stream; null at the end of the file.
			private AVFrame* decode_next()
			{
				AVFrame* frame = NativeMethods.av_frame_alloc();
				while (true)
				{
					int ret = NativeMethods.avcodec_receive_frame(codec_ctx, frame);
					if (ret >= 0)
						return frame;
					if (ret != NativeMethods.AVERROR_EAGAIN || eof)
						break;
					if (NativeMethods.av_read_frame(fmt_ctx, packet) < 0)
					{
						eof = true;
						NativeMethods.avcodec_send_packet(codec_ctx, null);
						continue;
					}
					if (packet->stream_index == dec_st->index)
						NativeMethods.avcodec_send_packet(codec_ctx, packet);
					NativeMethods.av_packet_unref(packet);
				}
				NativeMethods.av_frame_free(&frame);
				return null;
			}

			private static Bitmap ToBitmap(AVFrame* frame)
			{
				PixelFormat pf = frame->format == (int)AVPixelFormat.AV_PIX_FMT_BGR24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
				var bmp = new Bitmap(frame->width, frame->height, pf);
				BitmapData data = bmp.LockBits(new Rectangle(0, 0, frame->width, frame->height), ImageLockMode.WriteOnly, pf);
				try
				{
					int rowBytes = frame->width * (pf == PixelFormat.Format24bppRgb ? 3 : 4);
					for (int y = 0; y < frame->height; y++)
						Buffer.MemoryCopy(frame->data[0] + y * frame->linesize[0], (byte*)data.Scan0 + y * data.Stride, data.Stride, rowBytes);
				}
				finally
				{
					bmp.UnlockBits(data);
				}
				return bmp;
			}
		}
	}
}
