/*
 * Defines the codec, sample-format and status enums, and the callback signatures the wrappers
 * expose for decoded video and audio frames.
 */
using System;
using System.Xml.Serialization;

namespace FFmpegWrapper
{

/// <summary>
/// Several names are aliases that share a value, so AUDIO_MP3 is 5 like G711_ULAW, and a value
/// alone can't tell them apart.
/// </summary>
public enum AudioCodecType
{
  None = 0,
  NONE = None,
  G711 = 1,
  G721 = 2,
  [XmlIgnore] AUDIO_AAC = AAC,
  AAC = 3,
  G711_ALAW = 4,
  G711_ULAW = 5,
  AUDIO_MP3 = G711_ULAW,
  A_PCM_ALAW = G711_ALAW,
  A_PCM_MULAW = G711_ULAW,
}

/// <summary>
/// The numbering follows FFmpeg's sample formats; a trailing P marks a planar layout, and
/// AV_SAMPLE_FMT_NB counts the real formats.
/// </summary>
public enum AudioSampleFormat
{
  AV_SAMPLE_FMT_NONE = -1,
  AV_SAMPLE_FMT_U8 = 0,
  AV_SAMPLE_FMT_S16 = 1,
  AV_SAMPLE_FMT_S32 = 2,
  AV_SAMPLE_FMT_FLT = 3,
  AV_SAMPLE_FMT_DBL = 4,
  AV_SAMPLE_FMT_U8P = 5,
  AV_SAMPLE_FMT_S16P = 6,
  AV_SAMPLE_FMT_S32P = 7,
  AV_SAMPLE_FMT_FLTP = 8,
  AV_SAMPLE_FMT_DBLP = 9,
  AV_SAMPLE_FMT_NB = 10,
}

public enum VideoCodecType
{
  [XmlIgnore] NONE = None,
  None = 0,
  [XmlIgnore] MJPEG = JPEG,
  JPEG = 1,
  [XmlIgnore] MP4V_ES = MPEG4,
  MPEG4 = 2,
  H264 = 3,
  RAW = 4,
}

public enum ProcStatus
{
  Error = -2,
  Cancel = -1,
  Ok = 0,
}

/// <summary>
/// These signatures match the arguments that OnFrameDecoded and OnAudioFrameDecoded pass to their
/// events.
/// </summary>
public delegate void VideoFrameDecodedHandler(IntPtr frame, int size, int width, int height, long dts, long pts, int flag);

public delegate void AudioFrameDecodedHandler(IntPtr frame, int size, long pts);

public delegate void AvFrameDecodedHandler(IntPtr frame, long pts);

public delegate void StatusChangedEventHandler(int status, ValueType value, long position);

public unsafe interface IAudioStream
{
  void audio_callback(byte* stream, int len);
}

public interface IVideoStream
{
  int GetVideoPicture(ref VideoPicture VideoPict);
}
}
