/*
 * Connects the FFmpegWrapper library to the application. Init starts the wrapper, Logger forwards
 * its log messages to NLog, and Converters maps its audio sample formats onto the contract type.
 * Logger.Init registers a handler on FFLogger once, with a level, and each message raised is
 * routed by its numeric level to the matching NLog method.
 */
using System;

using NLog;

using FFmpegWrapper;

namespace MediaLibrary.Common
{
    public class FFMpegLibrary
    {
        /// <summary>
        /// Single NLog logger for this class; every forwarded FFmpeg message is written through it.
        /// </summary>
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public static void Init()
        {
            FFUtils.Init();
        }
        
        public class Logger
        {
            /// <summary>
            /// The handler below casts the raw int level to this enum, so each member must equal
            /// the wrapper's value for the same level. A mismatch sends messages to the wrong NLog
            /// method or drops them.
            /// </summary>
            public enum LogLevel // MUST BE CONFORMED TO FFmpegWrapper.LogLevel !!!
            {
                Quiet = -8,
                Panic = 0,
                Fatal = 8,
                Error = 16,
                Warning = 24,
                Info = 32,
                Verbose = 40,
                Debug = 48,
                Trace = 56,
            }

            /// <summary>
            /// Guards against registering the handler twice, which would write every message twice.
            /// A second Init call also keeps the first level.
            /// </summary>
            private static bool _intialized = false;
            public static void Init(FFMpegLibrary.Logger.LogLevel Level = FFMpegLibrary.Logger.LogLevel.Info)
            {
                if (_intialized)
                    return;
                // Level reaches the wrapper as its plain int value, e.g. Info as 32.
                FFLogger.Setup((int)Level);
                FFLogger.LogDataReceived += FFLogger_LogDataReceived;

                _intialized = true;
            }

            /// <summary>
            /// Panic falls through to Fatal, and Verbose is folded into Info. Quiet, or any level
            /// with no case, is dropped. The catch sends any logging failure to
            /// System.Diagnostics.Trace, so it does not escape into the code raising the event.
            /// </summary>
            static void FFLogger_LogDataReceived(string message, int level)
            {
                try
                {
                    switch ((FFMpegLibrary.Logger.LogLevel)level)
                    {
                        // syslogger
                        case FFMpegLibrary.Logger.LogLevel.Panic:
                        case FFMpegLibrary.Logger.LogLevel.Fatal:
                            logger.Fatal(message);
                            break;
                        case FFMpegLibrary.Logger.LogLevel.Error:
                            logger.Error(message);
                            break;
                        case FFMpegLibrary.Logger.LogLevel.Warning:
                            logger.Warn(message);
                            break;
                        case FFMpegLibrary.Logger.LogLevel.Info:
                        case FFMpegLibrary.Logger.LogLevel.Verbose:
                            logger.Info(message);
                            break;
                        case FFMpegLibrary.Logger.LogLevel.Debug:
                            logger.Debug(message);
                            break;
                        case FFMpegLibrary.Logger.LogLevel.Trace:
                            logger.Trace(message);
                            break;
                    }
                }
                catch (Exception e) { System.Diagnostics.Trace.TraceError(e.ToString()); }
            }

            
        }

        public class Converters
        {
            /// <summary>
            /// Convert internal FF sample fmt to WCF surrogate type
            /// </summary>
            /// <param name="Format"></param>
            /// <returns></returns>
            public static MediaLibraryContracts.SampleFmt GetSampleFormat(AudioSampleFormat Format)
            {
                // NONE is the result for any format without a case below.
                MediaLibraryContracts.SampleFmt sf = MediaLibraryContracts.SampleFmt.NONE;
                // Packed and planar variants of the same sample type map to one value, e.g.
                // AV_SAMPLE_FMT_S16P gives S16, so the planar distinction is lost.
                switch (Format)
                {
                    case AudioSampleFormat.AV_SAMPLE_FMT_U8:
                    case AudioSampleFormat.AV_SAMPLE_FMT_U8P:
                        sf = MediaLibraryContracts.SampleFmt.U8;
                        break;
                    case AudioSampleFormat.AV_SAMPLE_FMT_S16:
                    case AudioSampleFormat.AV_SAMPLE_FMT_S16P:
                        sf = MediaLibraryContracts.SampleFmt.S16;
                        break;
                    case AudioSampleFormat.AV_SAMPLE_FMT_S32:
                    case AudioSampleFormat.AV_SAMPLE_FMT_S32P:
                        sf = MediaLibraryContracts.SampleFmt.S32;
                        break;
                    case AudioSampleFormat.AV_SAMPLE_FMT_FLT:
                    case AudioSampleFormat.AV_SAMPLE_FMT_FLTP:
                        sf = MediaLibraryContracts.SampleFmt.FLT;
                        break;
                }

                return sf;
            }
        }

        
    }
}
