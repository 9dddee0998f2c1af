/*
 * Plays a media file through FFmpeg with two background loops: one reads packets and sorts them
 * into a video queue and an audio queue, and the other decodes video into a single BGR picture
 * slot. Open must run first, because it creates the locks and queues, opens the decoders and
 * converters, and decodes a first picture so the slot is filled before Play starts the loops.
 * Audio is pulled: audio_callback asks audio_decode_frame to decode queued packets and resample
 * them to 16-bit samples. Seeks are requested through seek_req and served by the demux loop, which
 * empties both queues and queues an empty marker that makes each decoder flush. Runing stops the
 * loops, and running_threads counts the loops that are still alive.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace FFmpegWrapper
{
public unsafe partial class FFmpegVideoPlayerEx : IAudioStream
{
  /// <summary>
  /// Backpressure limit: the demux loop stops reading while either queue holds more than this many
  /// packets.
  /// </summary>
  private const int MaxQueuedPackets = 64;
  /// <summary>
  /// Size of audio_buf in bytes, which also caps how many samples one swr_convert call may write.
  /// </summary>
  private const int AudioBufferSize = 192000;
  /// <summary>
  /// Output sample format given to the resampler, so audio_buf always holds interleaved 16-bit
  /// samples.
  /// </summary>
  private const int AV_SAMPLE_FMT_S16 = 1;

  /// <summary>
  /// Read by both loops on every pass, so clearing it ends them at their next check.
  /// </summary>
  private volatile bool Runing;
  private volatile bool Pause0;
  private volatile bool step;
  private volatile bool seek_req;
  /// <summary>
  /// Seek target in seconds, while seek_pos1 holds the same target in microseconds for
  /// av_seek_frame.
  /// </summary>
  private double seek_pos;
  private long seek_pos1;
  /// <summary>
  /// Position of the last queued picture in microseconds.
  /// </summary>
  private long position;
  private SwrContext* resampler;
  private AVFrame* audio_frame;
  /// <summary>
  /// Raised at the start of each loop and lowered in its finally block, so it stays correct even
  /// when a loop throws.
  /// </summary>
  private int running_threads;

  private void WaitForThreads()
  {
    // Polls for at most 200 × 10 ms, about two seconds, and then returns even if a loop is still
    // running.
    for (int i = 0; i < 200 && Volatile.Read(ref running_threads) > 0; i++)
      Thread.Sleep(10);
  }

  /// <summary>
  /// Opens the file, its video and audio decoders and the queues between the demux thread, the
  /// decode thread and the callers that pull pictures and samples.
  /// </summary>
  public void Open(string fileName)
  {
    FileName = fileName;
    // The locks and queues are created before any stream is opened, because show_first_picture
    // already puts audio packets into audioq.
    locker = new object();
    VideoLocker = new object();
    AudioLocker = new object();
    pictq_mutex = new object();
    pictq = new VideoPicture();
    videoq = new PacketQueue { sync = VideoLocker };
    audioq = new PacketQueue { sync = AudioLocker };
    sessionCounter = new SessionValueCounter();
    // With the video as master, GetVideoPicture paces frames by timestamps alone and skips the
    // external-clock correction.
    av_sync_type = AV_SYNC_VIDEO_MASTER;
    frame_last_delay = 0.04;

    fixed (AVFormatContext** pfmt = &format_context)
    {
      if (NativeMethods.avformat_open_input(pfmt, fileName, null, null) < 0)
        throw new Exception("Could not open source file " + fileName);
    }
    if (NativeMethods.avformat_find_stream_info(format_context, null) < 0)
      throw new Exception("Could not find stream information");

    video_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_VIDEO, out video_codec_context, out video_stream);
    audio_stream_index = OpenStream(NativeMethods.AVMEDIA_TYPE_AUDIO, out audio_codec_context, out audio_stream);
    frame = NativeMethods.av_frame_alloc();
    flush_pkt = NativeMethods.av_packet_alloc();

    if (video_stream_index >= 0)
    {
      const int SWS_BICUBIC = 4;
      int width = video_codec_context->width, height = video_codec_context->height;
      VideoParams = new VideoCodecParams(VideoCodecType.NONE, width, height,
        (int)Math.Round(NativeMethods.av_q2d(video_stream->avg_frame_rate)), (int)video_codec_context->bit_rate, 0, video_codec_context->gop_size, 0);
      // Each BGR row is 3 bytes per pixel, rounded up to a multiple of 4; for example, width 641
      // gives 1923, which rounds to 1924.
      int stride = (width * 3 + 3) & ~3;
      rgb_buffer = (byte*)NativeMethods.av_malloc((ulong)(stride * height));
      rgb_frame = NativeMethods.av_frame_alloc();
      rgb_frame->data[0] = rgb_buffer;
      rgb_frame->linesize[0] = stride;
      rgb_convert_context = NativeMethods.sws_getCachedContext(null, width, height, video_codec_context->pix_fmt,
        width, height, AVPixelFormat.AV_PIX_FMT_BGR24, SWS_BICUBIC, null, null, null);
    }
    if (audio_stream_index >= 0)
    {
      int channels = audio_codec_context->channels, rate = audio_codec_context->sample_rate;
      AudioParams = new AudioCodecParams(AudioCodecType.NONE, channels, rate, (int)audio_codec_context->bit_rate, 0);
      AudioParams.Format = AudioSampleFormat.AV_SAMPLE_FMT_S16;
      long layout = NativeMethods.av_get_default_channel_layout(channels);
      // Channel count and rate stay the same; only the sample format is converted, to S16.
      resampler = NativeMethods.swr_alloc_set_opts(null, layout, AV_SAMPLE_FMT_S16, rate, layout, audio_codec_context->sample_fmt, rate, 0, null);
      NativeMethods.swr_init(resampler);
      audio_buf = (byte*)NativeMethods.av_malloc(AudioBufferSize);
      audio_frame = NativeMethods.av_frame_alloc();
    }
    // Runs last because it needs the decoder, the converter and the queues above.
    if (video_stream_index >= 0)
      show_first_picture();
  }

  private int OpenStream(int type, out AVCodecContext* ctx, out AVStream* stream)
  {
    ctx = null;
    stream = null;
    AVCodec* decoder = null;
    // Returns -1 with both outputs null when the file has no stream of this type, so the caller
    // skips that media kind.
    int index = NativeMethods.av_find_best_stream(format_context, type, -1, -1, &decoder, 0);
    if (index < 0 || decoder == null)
      return -1;
    stream = format_context->streams[index];
    ctx = NativeMethods.avcodec_alloc_context3(decoder);
    // A stream that exists but whose decoder cannot be set up throws instead of returning -1.
    if (NativeMethods.avcodec_parameters_to_context(ctx, stream->codecpar) < 0 || NativeMethods.avcodec_open2(ctx, decoder, null) < 0)
      throw new Exception("Failed to open the decoder");
    AVStream.Attach(stream, ctx);
    return index;
  }

  /// <summary>
  /// Stops both threads, empties the queues and rewinds to the start.
  /// </summary>
  public void Stop()
  {
    StopPlayerLoop();
    // The loops are not awaited here; after the short sleep they may still be running when the
    // queues are emptied.
    Thread.Sleep(20);
    packet_queue_flush(ref videoq);
    packet_queue_flush(ref audioq);
    seek_pos = 0;
    seek_pos1 = 0;
    // A pending seek to 0 makes the demux loop rewind and flush the decoders the next time it
    // runs.
    seek_req = true;
    position = 0;
  }

  /// <summary>
  /// Fills len bytes of 16-bit samples from the audio queue; silence when nothing is queued.
  /// </summary>
  public void audio_callback(byte* stream, int len)
  {
    while (len > 0)
    {
      if (audio_buf_index >= audio_buf_size)
      {
        // Runs only after every byte of the previous decode has been copied out.
        int decoded = audio_decode_frame();
        if (decoded <= 0)
        {
          // A paused player, an empty queue or a failed decode fills the rest with zeros, which is
          // silence for S16.
          for (int i = 0; i < len; i++)
            stream[i] = 0;
          return;
        }
        audio_buf_size = (uint)decoded;
        audio_buf_index = 0;
      }
      int n = (int)Math.Min(audio_buf_size - audio_buf_index, (uint)len);
      // The destination size is the bytes still wanted, and n never exceeds it.
      Buffer.MemoryCopy(audio_buf + audio_buf_index, stream, len, n);
      len -= n;
      stream += n;
      audio_buf_index += (uint)n;
    }
  }

  // Decodes queued audio packets into audio_buf until samples come out; returns their byte count.
  private int audio_decode_frame()
  {
    if (audio_codec_context == null || Pause0)
      return 0;
    AVPacket* pkt = NativeMethods.av_packet_alloc();
    try
    {
      while (packet_queue_get(ref audioq, pkt))
      {
        // A queued seek marker has no data and zero size, because packet_queue_put leaves the node
        // empty when move is false.
        if (pkt->data == flush_pkt->data && pkt->size == flush_pkt->size && pkt->size == 0)
        {
          NativeMethods.avcodec_flush_buffers(audio_codec_context);
          continue;
        }
        int sent = NativeMethods.avcodec_send_packet(audio_codec_context, pkt);
        NativeMethods.av_packet_unref(pkt);
        // A packet that yields no frame, such as one the decoder buffers, is skipped and the next
        // packet is read.
        if (sent < 0 || NativeMethods.avcodec_receive_frame(audio_codec_context, audio_frame) < 0)
          continue;
        int channels = audio_codec_context->channels;
        byte* output = audio_buf;
        byte** input = (byte**)&audio_frame->data;
        // Caps output at the samples that fit the buffer; for stereo, 192000 / (2 × 2) gives 48000
        // samples.
        int samples = NativeMethods.swr_convert(resampler, &output, AudioBufferSize / (2 * channels), input, audio_frame->nb_samples);
        if (audio_frame->best_effort_timestamp != NativeMethods.AV_NOPTS_VALUE)
          audio_clock = audio_frame->best_effort_timestamp * NativeMethods.av_q2d(audio_stream->time_base);
        // Moves the clock on by the decoded duration; for example, 1024 samples at 48000 Hz add
        // about 0.0213 s.
        audio_clock += (double)samples / audio_codec_context->sample_rate;
        NativeMethods.av_frame_unref(audio_frame);
        if (samples > 0)
          return samples * 2 * channels;
      }
      return 0;
    }
    finally
    {
      NativeMethods.av_packet_free(&pkt);
    }
  }

  /// <summary>
  /// Reads packets into the video and audio queues, serving seeks and waiting while paused or
  /// while the queues are full.
  /// </summary>
  private void DemuxThread()
  {
    const int AVSEEK_FLAG_BACKWARD = 1;
    Interlocked.Increment(ref running_threads);
    AVPacket* pkt = NativeMethods.av_packet_alloc();
    try
    {
      while (Runing)
      {
        if (seek_req)
        {
          lock (locker)
          {
            // With stream -1, the target is in microseconds. A negative target, which repeated
            // calls to Prev can produce, is clamped to the start.
            NativeMethods.av_seek_frame(format_context, -1, seek_pos1 < 0 ? 0 : seek_pos1, AVSEEK_FLAG_BACKWARD);
            packet_queue_flush(ref videoq);
            packet_queue_flush(ref audioq);
            // Each queue gets a marker after it is emptied, so each decoder flushes before it
            // receives packets from the new position.
            packet_queue_put(ref videoq, flush_pkt, false);
            packet_queue_put(ref audioq, flush_pkt, false);
            // Restarts frame pacing from the present time, so GetVideoPicture does not try to
            // catch up over the gap left by the seek.
            frame_timer = av_gettime() / 1000000.0;
            seek_req = false;
          }
        }
        // While a step is armed, the loop keeps reading even though Pause0 is set.
        if ((Pause0 && !step) || videoq.nb_packets > MaxQueuedPackets || audioq.nb_packets > MaxQueuedPackets)
        {
          Thread.Sleep(10);
          continue;
        }
        int ret;
        // Reading shares locker with the seek above, so a seek never runs in the middle of a read.
        lock (locker)
          ret = NativeMethods.av_read_frame(format_context, pkt);
        // End of file or a read error is retried every 10 ms instead of ending the loop.
        if (ret < 0)
        {
          Thread.Sleep(10);
          continue;
        }
        if (pkt->stream_index == video_stream_index)
          packet_queue_put(ref videoq, pkt, true);
        else if (pkt->stream_index == audio_stream_index)
          packet_queue_put(ref audioq, pkt, true);
        else
          NativeMethods.av_packet_unref(pkt);
      }
    }
    finally
    {
      NativeMethods.av_packet_free(&pkt);
      Interlocked.Decrement(ref running_threads);
    }
  }

  /// <summary>
  /// Decodes the video queue into the one picture slot; each picture waits there until
  /// GetVideoPicture has taken the previous one.
  /// </summary>
  private void VideoDecodeThread()
  {
    Interlocked.Increment(ref running_threads);
    AVPacket* pkt = NativeMethods.av_packet_alloc();
    frame_timer = av_gettime() / 1000000.0;
    try
    {
      while (Runing)
      {
        if (!packet_queue_get(ref videoq, pkt))
        {
          Thread.Sleep(5);
          continue;
        }
        // This is the seek marker.
        if (pkt->size == 0 && pkt->data == null)
        {
          NativeMethods.avcodec_flush_buffers(video_codec_context);
          continue;
        }
        int sent = NativeMethods.avcodec_send_packet(video_codec_context, pkt);
        NativeMethods.av_packet_unref(pkt);
        while (sent >= 0 && Runing && NativeMethods.avcodec_receive_frame(video_codec_context, frame) >= 0)
        {
          long ts = frame->best_effort_timestamp;
          // A frame without a timestamp takes the previous video clock.
          double pts = ts == NativeMethods.AV_NOPTS_VALUE ? video_clock : ts * NativeMethods.av_q2d(video_stream->time_base);
          video_clock = pts;
          lock (pictq_mutex)
          {
            // Waits while the slot is full. A Pulse from GetVideoPicture ends the wait, while a
            // 100 ms timeout rechecks the slot and Runing.
            while (pictq_size >= VIDEO_PICTURE_QUEUE_SIZE && Runing && !Monitor.Wait(pictq_mutex, 100))
            {
            }
            queue_picture(pts);
          }
          sessionCounter.ReceivedFrameCount++;
          // The size is stride × height, and the timestamp is given in milliseconds.
          OnFrameDecoded((IntPtr)rgb_buffer, rgb_frame->linesize[0] * frame->height, frame->width, frame->height, sessionCounter.ReceivedFrameCount, (long)(pts * 1000), frame->key_frame);
          NativeMethods.av_frame_unref(frame);
          // A single step shows one picture, then pauses again.
          if (step)
          {
            step = false;
            Pause0 = true;
          }
        }
      }
    }
    finally
    {
      NativeMethods.av_packet_free(&pkt);
      Interlocked.Decrement(ref running_threads);
    }
  }

  // Converts the decoded frame into the picture slot.
  private void queue_picture(double pts)
  {
    // Overwrites the one shared rgb_buffer, so the caller must hold pictq_mutex.
    NativeMethods.sws_scale(rgb_convert_context, frame->data, frame->linesize, 0, frame->height, rgb_frame->data, rgb_frame->linesize);
    pictq.bmp = (IntPtr)rgb_buffer;
    pictq.linesize = rgb_frame->linesize[0];
    pictq.width = frame->width;
    pictq.height = frame->height;
    pictq.pts = pts;
    pictq.allocated = 1;
    pictq_size = 1;
    // For example, a pts of 2.5 s sets position to 2500000 µs.
    position = (long)(pts * 1000000);
  }

  // Decodes up to the first picture, so the slot holds one from Open on; audio read on the way
  // is queued.
  private void show_first_picture()
  {
    AVPacket* pkt = NativeMethods.av_packet_alloc();
    try
    {
      // Runs before the loops start, so it reads from format_context without taking locker.
      while (NativeMethods.av_read_frame(format_context, pkt) >= 0)
      {
        if (pkt->stream_index == audio_stream_index)
        {
          packet_queue_put(ref audioq, pkt, true);
          continue;
        }
        bool video = pkt->stream_index == video_stream_index && NativeMethods.avcodec_send_packet(video_codec_context, pkt) >= 0;
        NativeMethods.av_packet_unref(pkt);
        if (video && NativeMethods.avcodec_receive_frame(video_codec_context, frame) >= 0)
        {
          long ts = frame->best_effort_timestamp;
          video_clock = ts == NativeMethods.AV_NOPTS_VALUE ? 0 : ts * NativeMethods.av_q2d(video_stream->time_base);
          lock (pictq_mutex)
            queue_picture(video_clock);
          NativeMethods.av_frame_unref(frame);
          return;
        }
      }
    }
    finally
    {
      NativeMethods.av_packet_free(&pkt);
    }
  }

  private void packet_queue_put(ref PacketQueue q, AVPacket* pkt, bool move)
  {
    AVPacketList* node = (AVPacketList*)NativeMethods.av_malloc((ulong)sizeof(AVPacketList));
    node->pkt = default(AVPacket);
    node->next = null;
    if (move)
      NativeMethods.av_packet_move_ref(&node->pkt, pkt);
    lock (q.sync)
    {
      if (q.last_pkt == null)
        q.first_pkt = node;
      else
        q.last_pkt->next = node;
      q.last_pkt = node;
      q.nb_packets++;
      // Counts include markers, which add one packet and zero bytes.
      q.size += node->pkt.size;
    }
  }

  // Takes the first packet off the queue into pkt; false when the queue is empty.
  private bool packet_queue_get(ref PacketQueue q, AVPacket* pkt)
  {
    AVPacketList* node;
    lock (q.sync)
    {
      node = q.first_pkt;
      if (node == null)
        return false;
      q.first_pkt = node->next;
      if (q.first_pkt == null)
        q.last_pkt = null;
      q.nb_packets--;
      q.size -= node->pkt.size;
    }
    // The packet is moved out and the node is freed outside the lock; on an empty queue pkt is
    // left untouched.
    NativeMethods.av_packet_move_ref(pkt, &node->pkt);
    NativeMethods.av_free(node);
    return true;
  }

  private void packet_queue_flush(ref PacketQueue q)
  {
    // Returns without doing anything before Open has created the queue locks.
    if (q.sync == null)
      return;
    lock (q.sync)
    {
      for (AVPacketList* node = q.first_pkt; node != null;)
      {
        AVPacketList* next = node->next;
        // Every queued packet is released together with its node.
        NativeMethods.av_packet_unref(&node->pkt);
        NativeMethods.av_free(node);
        node = next;
      }
      q.first_pkt = q.last_pkt = null;
      q.nb_packets = 0;
      q.size = 0;
    }
  }

  private static long av_gettime()
  {
    // Wall-clock time in microseconds, which callers divide by 1000000 to get seconds.
    return NativeMethods.av_gettime();
  }

  private static void avio_close(void* pb)
  {
    NativeMethods.avio_close(pb);
  }

  private static void av_free(void* ptr)
  {
    NativeMethods.av_free(ptr);
  }

  private static void avcodec_close(AVCodecContext* ctx)
  {
    // Does nothing for a stream that was never opened.
    if (ctx != null)
      NativeMethods.avcodec_close(ctx);
  }

  private static void sws_freeContext(SwsContext* ctx)
  {
    NativeMethods.sws_freeContext(ctx);
  }

  private static void avformat_free_context(AVFormatContext* ctx)
  {
    NativeMethods.avformat_free_context(ctx);
  }
}
}
