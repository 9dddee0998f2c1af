/*
 * Holds the player's shared state: FFmpeg contexts and frames for decoding and RGB conversion,
 * packet queues for video and audio, and the clocks and timers that GetVideoPicture uses to pace
 * frames.
 */
using System;

namespace FFmpegWrapper
{
/// <summary>
/// A linked list of packets from first_pkt to last_pkt, with a packet count, a size total and an
/// object to lock on.
/// </summary>
public struct PacketQueue
{
  public unsafe AVPacketList* first_pkt, last_pkt;
  public int nb_packets;
  public int size;
  public object sync;
}

public partial class FFmpegVideoPlayerEx
{
  /// <summary>
  /// Values for av_sync_type; any value other than video master makes GetVideoPicture pace frames
  /// against the wall clock.
  /// </summary>
  private const int AV_SYNC_AUDIO_MASTER = 0;
  private const int AV_SYNC_VIDEO_MASTER = 1;

  public event VideoFrameDecodedHandler FrameDecoded;
  public event AudioFrameDecodedHandler AudioFrameDecoded;
  private VideoCodecParams VideoParams;
  private AudioCodecParams AudioParams;
  SessionValueCounter sessionCounter;
  private String FileName;
  private int video_stream_index, audio_stream_index;

  private unsafe AVStream* video_stream;
  private unsafe AVCodec* codec;
  private unsafe AVCodecContext* video_codec_context;
  private unsafe AVCodecContext* audio_codec_context;
  private unsafe AVFormatContext* format_context;

  private unsafe AVFrame* frame;
  private unsafe AVFrame* rgb_frame;
  private unsafe AVStream* audio_stream;
  private unsafe byte* rgb_buffer;
  private unsafe SwsContext* rgb_convert_context;

  /* Video queue */
  private object locker, VideoLocker, AudioLocker;
  private PacketQueue videoq, audioq;
  private double audio_clock;
  private unsafe byte* audio_buf;
  private uint audio_buf_size, audio_buf_index;

  /* Synchronizing */
  private object pictq_mutex;
  private VideoPicture pictq;
  /// <summary>
  /// A single slot: pictq holds one picture, not an array.
  /// </summary>
  private static int VIDEO_PICTURE_QUEUE_SIZE = 1;
  private int pictq_size, pictq_rindex, pictq_windex;
  private double frame_timer, frame_last_pts;
  private double frame_last_delay;
  private double video_clock;
  private unsafe AVPacket* flush_pkt;
  private int av_sync_type;

  public FFmpegVideoPlayerEx()
  {
  }
}
}
