/*
 * Shared enums and packet-source interfaces for the media library. Most enums carry alias members
 * that reuse another member's value, so one number can have several names. Enum.ToString may
 * return any of those names, so compare by value. MediaEventCode splits its codes into error and
 * event ranges by a high bit.
 */
using System;
using System.Xml.Serialization;

namespace MediaLibraryContracts
{
  /// <summary>
  /// Covariant in TContext, so a source with a derived context type can stand where a base one is
  /// expected.
  /// </summary>
  public interface IMediaPacketSource<out TContext> : IDataSource<MediaPacket>
  {
    TContext Context {get;}
  }

  /// <summary>
  /// Non-generic form whose Context is itself a MediaPacket.
  /// </summary>
  public interface IMediaPacketSource : IDataSource<MediaPacket>
  {
    MediaPacket Context { get; }
  }

  public enum RenderMode
  {
    SlimDX,
    GDIPlus
  }

  public enum ViewMode
  {
    Original,
    Smooth,
    Threshold,
    Contour,
    /// <summary>
    /// None is 4, not 0, so an uninitialized ViewMode reads as Original.
    /// </summary>
    None
  }

  /// <summary>
  /// Values are single bits that can be OR-ed, e.g. Video | Audio = 3, which has no named member;
  /// Data equals Application (4).
  /// </summary>
  public enum MediaSourceType
  {
    None        = 0x00,
    Video       = 0x01,
    Audio       = 0x02,
    Application = 0x04,
    Data        = Application,
  }

  public enum PixelFmt
  {
    None,
    Yuv420P,
    Bgr24,
    Rgb24,
    Bgra32,
    Rgba32,
    YUV422P,
    YUVA420P,
    /// <summary>
    /// Aliases add no new values: YUV420P is 1, ARGB32 and RGB32 are both 4 like Bgra32, and BGR32
    /// is 5 like Rgba32.
    /// </summary>
    YUV420P = Yuv420P,
    BGR24 = Bgr24,
    RGB24 = Rgb24,
    BGRA = Bgra32,
    RGBA = Rgba32,
    ARGB32 = BGRA,
    RGB32 = BGRA,
    BGR32 = RGBA
  }

  public enum SampleFmt
  {
    /// <summary>
    /// Each [XmlIgnore] alias shares its value with an unmarked member, which is the name
    /// XmlSerializer writes.
    /// </summary>
    [XmlIgnore] NONE = None,
    None = 0,
    [XmlIgnore] U8 = Unsigned8Bit,
    Unsigned8Bit = 1,
    [XmlIgnore] S16 = Signed16Bit,
    [XmlIgnore] AV_SAMPLE_FMT_S16 = Signed16Bit,
    Signed16Bit = 2,
    [XmlIgnore] S32 = Signed32Bit,
    Signed32Bit = 3,
    /// <summary>
    /// Implicit values count on from the previous member: Float = 4 after Signed32Bit = 3, and
    /// Double = 5 after FLT = 4.
    /// </summary>
    Float,
    FLT = Float,
    Double,
    DBL = Double,
    AV_SAMPLE_FMT_U8 = U8,
    AV_SAMPLE_FMT_S32 = S32,
    AV_SAMPLE_FMT_FLT = FLT
  }

  public enum MediaErrorCode : int
  {
    None = 0,
    /// <summary>
    /// Every error sets 0x1000_0000, and the next hex digit groups the source: 2 is the file
    /// writer, 3 the RTSP session, 4 the media source.
    /// </summary>
    FileWriter_CommonError           = 0x1000_2000,
    FileWriter_ErrorWhileWritePacket = 0x1000_2001,
    FileWriter_FileOpeningError      = 0x1000_2002,
    FileWriter_NoSpaceLeftOnDevice   = 0x1000_2003,

    RtspSession_CommonError      = 0x1000_3000,
    RtspSession_RtpError         = 0x1000_3001,
    [XmlIgnore] RtpcastReceiveTimeout        = RtspSession_SocketTimeout,
    RtspSession_SocketTimeout    = 0x1000_3002,
    [XmlIgnore] RtpcastSocketError           = RtspSession_SocketError,
    RtspSession_SocketError      = 0x1000_3003,
    /// <summary>
    /// Same value as RtspSession_SocketError (0x1000_3003), so the two cannot be told apart by
    /// value.
    /// </summary>
    RtspSession_UnstableNetwork  = 0x1000_3003, // UDP

    MediaSource_CommonError      = 0x1000_4000,
    MediaSource_DecoderError     = 0x1000_4001,

    RtpcastFatal                 = RtspSession_CommonError,
    DecoderFatal                 = MediaSource_DecoderError,
  }

  /// <summary>
  /// Errors set ErrorMask (0x1000_0000) and events set EventMask (0x2000_0000), so (code &amp;
  /// ErrorMask) != 0 separates them. For example, 0x1000_3002 gives 0x1000_0000, while 0x2000_3002
  /// gives 0.
  /// </summary>
  public enum MediaEventCode : uint
  {
    None = 0,

    [XmlIgnore] ErrorOccured          = ErrorMask,

    // must дублировать коды ошибок
    ErrorMask = 0x1000_0000,
    [XmlIgnore] RecordError           = Err_FileWriter_Common,

    /// <summary>
    /// These values match MediaErrorCode, so (MediaEventCode)MediaErrorCode.FileWriter_CommonError
    /// equals Err_FileWriter_Common.
    /// </summary>
    Err_FileWriter_Common                = 0x1000_2000,
    Err_FileWriter_ErrorWhileWritePacket = 0x1000_2001,

    Err_RtspSession_Common = 0x1000_3000,
    DeviceError           = Err_RtspSession_Common,
    Err_RtspSession_RtpError = 0x1000_3001,
    Err_RtspSession_SocketTimeout = 0x1000_3002,
    Err_RtspSession_SocketError = 0x1000_3003,
    [XmlIgnore] EventMediaSourceError = Err_MediaSource_Common,

    Err_MediaSource_Common = 0x1000_4000,
    [XmlIgnore] DecoderFatal          = Err_MediaSource_DecoderError,
    Err_MediaSource_DecoderError = 0x1000_4001,

    /// <summary>
    /// Has no MediaErrorCode counterpart; Error, ErrorTool and EventMediaViewerError share this
    /// value.
    /// </summary>
    Err_MediaViewer_Common = 0x1000_5000,
    Error                 = Err_MediaViewer_Common,
    ErrorTool             = Err_MediaViewer_Common,
    EventMediaViewerError = Err_MediaViewer_Common,

    // general info
    EventMask = 0x2000_0000,

    CaptureDevice_Common      = 0x2000_1000,

    [XmlIgnore] DeviceConnected    = CaptureDevice_Connect,
    CaptureDevice_Connect     = 0x2000_1001,
    [XmlIgnore] DeviceDisconected  = CaptureDevice_Disconnect,
    CaptureDevice_Disconnect  = 0x2000_1002,
    [XmlIgnore] DeviceReadyToPlay  = CaptureDevice_Setup,
    CaptureDevice_Setup       = 0x2000_1003,
    [XmlIgnore] DevicePlaying      = CaptureDevice_Play,
    CaptureDevice_Play        = 0x2000_1004,
    CaptureDevice_Pause       = 0x2000_1005,
    CaptureDevice_Stop        = 0x2000_1006,
    DeviceStoped       = CaptureDevice_Stop,
    CaptureDevice_RecordOn    = 0x2000_1007,
    RecordStarted      = CaptureDevice_RecordOn,
    CaptureDevice_RecordOff   = 0x2000_1008,
    RecordStoped       = CaptureDevice_RecordOff,
    CaptureDevice_Fail        = 0x2000_1009,
    DeviceFatal        = CaptureDevice_Fail,

    FileWriter_Common         = 0x2000_2000, 
    FileWriter_FileOpen       = 0x2000_2001,
    FileWriter_WriteHeader    = 0x2000_2002,

    [XmlIgnore] RecordFirstSample            = FileWriter_FirstTs,
    FileWriter_FirstTs        = 0x2000_2003,
    FileWriter_LastTs         = 0x2000_2004,
    FileWriter_WriteTrailer   = 0x2000_2005,
    [XmlIgnore] RecordingSegmentClosingReady = FileWriter_FileClose,
    FileWriter_FileClose      = 0x2000_2006,
    [XmlIgnore] RecordingSegmentOpening      = FileWriter_NewFile,
    FileWriter_NewFile        = 0x2000_2007,
    FileWriter_UpdateSegments = 0x2000_2008,
    /// <summary>
    /// An informational 0x2000 code, distinct from Err_FileWriter_Common and the other 0x1000 error
    /// entries.
    /// </summary>
    FileWriter_ErrorOccured   = 0x2000_2009,

    RtspSession_Common   = 0x2000_3000,
    RtspSession_Ready    = 0x2000_3001,
    RtspSession_Playing  = 0x2000_3002,
    RtspSession_Paused   = 0x2000_3003,
    RtspSession_Closed   = 0x2000_3004,
    RtspSession_Faulted  = 0x2000_3005,
    RtspSession_TimeCorrecting = 0x2000_3006,

    MediaSource_Common        = 0x2000_4000,
    MediaSource_DecoderOpen   = 0x2000_4001,
    MediaSource_DecoderClose  = 0x2000_4002,
    /// <summary>
    /// Differs from Err_MediaSource_DecoderError and its DecoderFatal alias (0x1000_4001).
    /// </summary>
    MediaSource_DecoderError  = 0x2000_4003,

  }

  public enum MediaProcessorCommand
  {
    /// <summary>
    /// Both names are 0, so a default MediaProcessorCommand selects MkValidate.
    /// </summary>
    [XmlIgnore] Validate = MkValidate,
    MkValidate = 0, // mkv integrity check
    MkvMerge   = 1, 
  }
}
