/*
 * Opens a media file with FFmpeg, decodes its best video stream into BGRA frames and its best
 * audio stream into raw frames, and hands each frame on through event raisers at its presentation
 * time. Open builds the native contexts and the reusable frames, DemuxThread loops reading packets
 * and routes them to ReceiveVideo or ReceiveAudio, and Close frees everything after calling Stop.
 * The thread and its callers share the flags ShouldPlay, Paused, SeekRequired, SeekPosition and
 * EOS, and WaitEvent is what wakes the thread from a pause, an end of file or a frame delay. Open
 * must have succeeded before the thread reads packets.
 */
using System;
using System.Diagnostics;
using System.Threading;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public unsafe partial class AvDemuxerDecoder
    {
        /// <summary>
        /// Null until OpenStream finds and opens a matching decoder, and reset to null by
        /// CloseStream; the demux loop checks these before flushing or draining.
        /// </summary>
        private AVCodecContext* video_ctx;
        private AVCodecContext* audio_ctx;
        private AVFrame* audio_frame;
        /// <summary>
        /// Stream time, in milliseconds, of the first frame paced by the stopwatch; -1 means the
        /// next frame restarts the pacing.
        /// </summary>
        private long StopwatchStartTimestamp = -1;

        public AvDemuxerDecoder()
        {
            WaitEvent = new AutoResetEvent(false);
            sw = new Stopwatch();
            sessionCounter = new SessionValueCounter();
            master_stream_index = -1;
            audio_stream_index = -1;
            VideoStreamStartTimestamp = -1;
        }

        /// <summary>
        /// Opens the file and the decoders of its video and audio streams; frames are paced by the
        /// clock when it gives a time, else by the stream's own timestamps.
        /// </summary>
        public void Open(string fileName, IReferenceClock clock)
        {
            const int SWS_BICUBIC = 4;
            logger.Trace("Open(" + fileName + ")");
            FileName = fileName;
            timer = clock;
            // fmt_ctx is a field of a movable object, so its address must be pinned before FFmpeg
            // writes the opened context through it.
            fixed (AVFormatContext** pfmt = &fmt_ctx)
            {
                if (NativeMethods.avformat_open_input(pfmt, fileName, null, null) < 0)
                    throw new Exception("Could not open source file " + fileName);
            }
            if (NativeMethods.avformat_find_stream_info(fmt_ctx, null) < 0)
                throw new Exception("Could not find stream information");

            // A file without video leaves master_stream_index at -1, so no frames, scaler or
            // VideoParams are set up and video packets never match.
            master_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_VIDEO, out video_ctx);
            if (master_stream_index >= 0)
            {
                VideoParams = new VideoCodecParams(GetVideoCodecType(video_ctx->codec_id), video_ctx->width, video_ctx->height,
                    (int)Math.Round(NativeMethods.av_q2d(fmt_ctx->streams[master_stream_index]->avg_frame_rate)), (int)video_ctx->bit_rate, 0, video_ctx->gop_size, 0);
                frame = NativeMethods.av_frame_alloc();
                rgb_frame = NativeMethods.av_frame_alloc();
                rgb_frame->width = video_ctx->width;
                rgb_frame->height = video_ctx->height;
                rgb_frame->format = (int)AVPixelFormat.AV_PIX_FMT_BGRA;
                // An alignment of 1 gives rows with no padding, so linesize[0] times height is the
                // exact byte size later passed with each frame.
                if (NativeMethods.av_frame_get_buffer(rgb_frame, 1) < 0)
                    throw new Exception("Could not allocate frame data.");
                convert_ctx = NativeMethods.sws_getCachedContext(null, video_ctx->width, video_ctx->height, video_ctx->pix_fmt,
                    video_ctx->width, video_ctx->height, AVPixelFormat.AV_PIX_FMT_BGRA, SWS_BICUBIC, null, null, null);
                if (convert_ctx == null)
                    throw new Exception("Could not allocate convert context.");
            }

            audio_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_AUDIO, out audio_ctx);
            if (audio_stream_index >= 0)
            {
                AudioParams = new AudioCodecParams(AudioCodecType.NONE, audio_ctx->channels, audio_ctx->sample_rate, (int)audio_ctx->bit_rate, 0);
                AudioParams.Format = (AudioSampleFormat)audio_ctx->sample_fmt;
                audio_frame = NativeMethods.av_frame_alloc();
            }
        }

        public void Close()
        {
            logger.Trace("Close()");
            Stop();
            if (convert_ctx != null)
            {
                NativeMethods.sws_freeContext(convert_ctx);
                convert_ctx = null;
            }
            // Freed even when never allocated; FFmpeg's free functions accept a null frame and set
            // the field back to null.
            fixed (AVFrame** p = &frame)
                NativeMethods.av_frame_free(p);
            fixed (AVFrame** p = &rgb_frame)
                NativeMethods.av_frame_free(p);
            fixed (AVFrame** p = &audio_frame)
                NativeMethods.av_frame_free(p);
            CloseStream(master_stream_index, ref video_ctx);
            CloseStream(audio_stream_index, ref audio_ctx);
            if (fmt_ctx != null)
                fixed (AVFormatContext** pfmt = &fmt_ctx)
                    NativeMethods.avformat_close_input(pfmt);
        }

        private int OpenStream(int type, out AVCodecContext* ctx)
        {
            ctx = null;
            AVCodec* decoder = null;
            // Lets FFmpeg pick the stream it rates best for the type and returns its decoder at
            // the same time.
            int index = NativeMethods.av_find_best_stream(fmt_ctx, type, -1, -1, &decoder, 0);
            if (index < 0 || decoder == null)
                return -1;
            AVStream* st = fmt_ctx->streams[index];
            ctx = NativeMethods.avcodec_alloc_context3(decoder);
            // On failure the half-set-up context is freed here, so the caller gets -1 and a null
            // context rather than a context that needs cleanup.
            if (NativeMethods.avcodec_parameters_to_context(ctx, st->codecpar) < 0 || NativeMethods.avcodec_open2(ctx, decoder, null) < 0)
            {
                fixed (AVCodecContext** p = &ctx)
                    NativeMethods.avcodec_free_context(p);
                return -1;
            }
            AVStream.Attach(st, ctx);
            return index;
        }

        private void CloseStream(int index, ref AVCodecContext* ctx)
        {
            if (ctx == null)
                return;
            // Undoes the Attach made in OpenStream before the context it points to is freed.
            AVStream.Attach(fmt_ctx->streams[index], null);
            fixed (AVCodecContext** p = &ctx)
                NativeMethods.avcodec_free_context(p);
        }

        private static VideoCodecType GetVideoCodecType(AVCodecID id)
        {
            switch (id)
            {
                case AVCodecID.AV_CODEC_ID_MJPEG: return VideoCodecType.MJPEG;
                case AVCodecID.AV_CODEC_ID_MPEG4: return VideoCodecType.MPEG4;
                case AVCodecID.AV_CODEC_ID_H264: return VideoCodecType.H264;
                case AVCodecID.AV_CODEC_ID_RAWVIDEO: return VideoCodecType.RAW;
                default: return VideoCodecType.NONE;
            }
        }

        // Milliseconds from the stream's start.
        private long ToMilliseconds(long ts, int streamIndex)
        {
            AVStream* st = fmt_ctx->streams[streamIndex];
            // Example: time_base 1/90000 and start_time 9000 turn ts 189000 into (189000 - 9000) /
            // 90000 * 1000 = 2000 ms.
            if (st->start_time != NativeMethods.AV_NOPTS_VALUE)
                ts -= st->start_time;
            return (long)(ts * NativeMethods.av_q2d(st->time_base) * 1000);
        }

        /// <summary>
        /// Reads, decodes and hands on frames at their times until Stop; waits while paused or at
        /// the end of the file, and serves seeks between frames.
        /// </summary>
        private void DemuxThread()
        {
            const int AVSEEK_FLAG_BACKWARD = 1;
            AVPacket* pkt = NativeMethods.av_packet_alloc();
            bool showNext = false;
            try
            {
                while (ShouldPlay)
                {
                    if (SeekRequired)
                    {
                        // With stream index -1 FFmpeg reads the target in microseconds, so the
                        // millisecond SeekPosition is multiplied by 1000; the backward flag lands
                        // on a key frame at or before it.
                        NativeMethods.av_seek_frame(fmt_ctx, -1, SeekPosition * 1000, AVSEEK_FLAG_BACKWARD);
                        // Flushing drops frames the decoders still hold from before the seek,
                        // which would otherwise come out ahead of the new position.
                        if (video_ctx != null)
                            NativeMethods.avcodec_flush_buffers(video_ctx);
                        if (audio_ctx != null)
                            NativeMethods.avcodec_flush_buffers(audio_ctx);
                        EOS = false;
                        ResetClock();
                        // Makes the first frame at or after the target appear at once, even while
                        // paused, so a seek always updates the picture.
                        showNext = true;
                        SeekRequired = false;
                    }
                    // The thread blocks until something signals WaitEvent; the clock is reset
                    // after waking so pacing starts fresh instead of rushing to catch up on the
                    // time spent waiting.
                    if ((Paused && !showNext) || EOS)
                    {
                        WaitEvent.WaitOne();
                        ResetClock();
                        continue;
                    }

                    int ret = NativeMethods.av_read_frame(fmt_ctx, pkt);
                    // Any read failure, end of file or error, is treated as end of stream; audio
                    // is not drained.
                    if (ret < 0)
                    {
                        // Draining the decoder gives the frames it still holds.
                        if (video_ctx != null)
                        {
                            NativeMethods.avcodec_send_packet(video_ctx, null);
                            ReceiveVideo(ref showNext);
                        }
                        EOS = true;
                        OnStatusChanged("EOS");
                        // Looping back with EOS set parks the thread on WaitEvent until a seek
                        // clears it.
                        continue;
                    }
                    if (pkt->stream_index == master_stream_index)
                    {
                        if (NativeMethods.avcodec_send_packet(video_ctx, pkt) >= 0)
                            ReceiveVideo(ref showNext);
                    }
                    else if (pkt->stream_index == audio_stream_index)
                    {
                        if (NativeMethods.avcodec_send_packet(audio_ctx, pkt) >= 0)
                            ReceiveAudio();
                    }
                    // Packets of streams other than the two opened are dropped here unread.
                    NativeMethods.av_packet_unref(pkt);
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                OnStatusChanged("Error");
            }
            finally
            {
                NativeMethods.av_packet_free(&pkt);
            }
        }

        private void ReceiveVideo(ref bool showNext)
        {
            // Several frames can come out of one packet, so this keeps receiving until the decoder
            // has none or playback is stopped or a seek is requested.
            while (ShouldPlay && !SeekRequired && NativeMethods.avcodec_receive_frame(video_ctx, frame) >= 0)
            {
                long ts = frame->best_effort_timestamp != NativeMethods.AV_NOPTS_VALUE ? frame->best_effort_timestamp : frame->pkt_dts;
                long ms = ToMilliseconds(ts, master_stream_index);
                int key = frame->key_frame;
                // After a seek the frames before the target are decoded but not shown.
                if (showNext && ms < SeekPosition)
                {
                    NativeMethods.av_frame_unref(frame);
                    continue;
                }

                // Only normally played frames are paced; the one shown after a seek skips the
                // wait.
                if (!showNext)
                {
                    long delay = GetDelay(ms);
                    if (delay > 0)
                        WaitEvent.WaitOne((int)delay);
                    if (!ShouldPlay || SeekRequired)
                    {
                        NativeMethods.av_frame_unref(frame);
                        return;
                    }
                }
                showNext = false;

                // rgb_frame is reused for every frame, so the buffer handed to handlers is
                // overwritten by the next decoded frame.
                NativeMethods.sws_scale(convert_ctx, frame->data, frame->linesize, 0, frame->height, rgb_frame->data, rgb_frame->linesize);
                rgb_frame->pts = ms;
                rgb_frame->key_frame = key;
                NativeMethods.av_frame_unref(frame);

                CurrentPosition = ms;
                sessionCounter.ReceivedFrameCount++;
                raise_FrameDecoded((IntPtr)rgb_frame, rgb_frame->linesize[0] * rgb_frame->height, rgb_frame->width, rgb_frame->height,
                    sessionCounter.ReceivedFrameCount, ms, key);
                // Progress is raised only when the position moves, so frames with repeated
                // timestamps send no extra events.
                if (CurrentPosition != PrevPosition)
                {
                    PrevPosition = CurrentPosition;
                    OnProgressChanged(ms);
                }
            }
        }

        private void ReceiveAudio()
        {
            // Audio frames are handed on as soon as they are decoded; only video is paced.
            while (ShouldPlay && NativeMethods.avcodec_receive_frame(audio_ctx, audio_frame) >= 0)
            {
                long ms = ToMilliseconds(audio_frame->best_effort_timestamp, audio_stream_index);
                audio_frame->pts = ms;
                raise_AudioFrameDecoded((IntPtr)audio_frame, audio_frame->linesize[0], ms);
                NativeMethods.av_frame_unref(audio_frame);
            }
        }

        // The clock's delay while it gives a time, else the stream's own pace from the first frame
        // shown.
        private long GetDelay(long ms)
        {
            // A negative time from the clock means it has none to give, and pacing falls back to
            // the stopwatch.
            if (timer != null && timer.GetTime() >= 0)
                return GetVideoDelay_(ms);
            if (StopwatchStartTimestamp < 0)
            {
                StopwatchStartTimestamp = ms;
                sw.Restart();
                return 0;
            }
            // Example: the first frame at 5000 ms starts the stopwatch; a frame at 5040 ms with 30
            // ms elapsed waits 5040 - 5000 - 30 = 10 ms, and a late frame gives a negative delay
            // and is shown at once.
            return ms - StopwatchStartTimestamp - sw.ElapsedMilliseconds;
        }

        private void ResetClock()
        {
            VideoStreamStartTimestamp = -1;
            StopwatchStartTimestamp = -1;
        }
    }
}
