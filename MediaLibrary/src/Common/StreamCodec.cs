using System;
using System.Linq;

namespace MediaLibrary.Common
{
    /// <summary>
    /// 
    /// Session parameters from SDP file
    /// 
    /// </summary>
    internal class StreamCodec
    {
        // some SDP constants
        public const String MPEG4 = "MP4V-ES";
        /// <summary>
        /// Each value is an SDP encoding name, so the string text, not the constant name, is what
        /// matters.
        /// </summary>
        public const String H264 = "H264";
        public const String JPEG = "JPEG";
        public const String PCMU = "PCMU";
        public const String PCMA = "PCMA";
        public const String AAC = "AAC";
        public const String RAW = "RAW";
    }
}
