using System;
using System.Collections.Generic;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public unsafe partial class FFMuxer
    {
        private const int AVIO_FLAG_WRITE = 2;
        private const int AVERROR_ENOSPC = -28;

        private class StreamInfo
        {
            public MediaContext Context;
            public int Clock;
            public long FirstRaw = long.MinValue;
            public long LastRaw;
            public long Unwrapped;
            public long SegmentStart;
        }

        private readonly List<StreamInfo> streams = new List<StreamInfo>();

        public void Init(string fileName)
        {
            initialFileName = fileName;
            currentFileName = fileName;
            first_ts = long.MinValue;
            last_ts = long.MinValue;
            segment_offset = 0;
            main_stream_index = -1;
            first_frame_received = false;
        }

        /// <summary>
        /// Adds a stream for packets of the given context and returns its index, which packets
        /// carry in MediaPacket.index.
        /// </summary>
        public int AddStream(MediaContext context)
        {
            var info = new StreamInfo { Context = context, Clock = context.ClockRate > 0 ? context.ClockRate : 90000 };
            streams.Add(info);
            if (main_stream_index < 0 && context.MediaType == MediaSourceType.Video)
                main_stream_index = streams.Count - 1;
            return streams.Count - 1;
        }

        /// <summary>
        /// Opens the first file; with a segment duration above zero, in milliseconds, a new file
        /// starts at the first key frame past each duration.
        /// </summary>
        public void Open(long segmentDuration)
        {
            if (cleanedUp)
                throw new Exception("Invalid state cleanedUp");
            segment_duration = segmentDuration;
            if (main_stream_index < 0 && streams.Count > 0)
                main_stream_index = 0;
            OpenFile();
        }

        private void OpenFile()
        {
            currentFileName = segment_duration > 0 ? CreateFileName(initialFileName) : initialFileName;
            fixed (AVFormatContext** pfmt = &fmt_ctx)
            {
                if (NativeMethods.avformat_alloc_output_context2(pfmt, null, "matroska", currentFileName) < 0)
                    throw new Exception("Could not create the output context");
            }
            for (int i = 0; i < streams.Count; i++)
            {
                MediaContext ctx = streams[i].Context;
                AVStream* st = NativeMethods.avformat_new_stream(fmt_ctx, null);
                AVCodecParameters* par = st->codecpar;
                par->codec_id = FFUtils.GetAVCodecID(ctx.CodecId);
                var video = ctx as VideoContext;
                var audio = ctx as AudioContext;
                if (video != null)
                {
                    par->codec_type = NativeMethods.AVMEDIA_TYPE_VIDEO;
                    par->width = video.Width;
                    par->height = video.Height;
                    byte[] priv = video.PrivData;
                    if (priv != null && priv.Length > 0)
                    {
                        extradata = (byte*)NativeMethods.av_malloc((ulong)(priv.Length + 64));
                        for (int k = 0; k < priv.Length + 64; k++)
                            extradata[k] = k < priv.Length ? priv[k] : (byte)0;
                        par->extradata = extradata;
                        par->extradata_size = priv.Length;
                        extradata = null;
                    }
                }
                else if (audio != null)
                {
                    par->codec_type = NativeMethods.AVMEDIA_TYPE_AUDIO;
                    par->sample_rate = audio.SampleRate > 0 ? audio.SampleRate : streams[i].Clock;
                    par->channels = audio.Channels > 0 ? audio.Channels : 1;
                }
                st->time_base = new AvRational { num = 1, den = streams[i].Clock };
            }
            if (NativeMethods.avio_open(&fmt_ctx->pb, fmt_ctx->filename, AVIO_FLAG_WRITE) < 0)
                throw new Exception("Could not open output file " + currentFileName);
            if (NativeMethods.avformat_write_header(fmt_ctx, null) < 0)
                throw new Exception("Could not write the file header");
            foreach (var s in streams)
                s.SegmentStart = long.MinValue;
            first_ts = long.MinValue;
        }

        private void CloseFile()
        {
            if (fmt_ctx == null)
                return;
            NativeMethods.av_write_trailer(fmt_ctx);
            fixed (AVFormatContext** pfmt = &fmt_ctx)
                FFUtils.FreeOutput(ref *pfmt);
        }

        /// <summary>
        /// Writes one packet; the code tells of a dropped packet, a segment closed or opened, the
        /// first timestamp of a segment, or an error.
        /// </summary>
        public EventCode WritePacket(MediaPacket packet)
        {
            if (cleanedUp || fmt_ctx == null || packet.index < 0 || packet.index >= streams.Count)
                return EventCode.ERROR;

            EventCode code = EventCode.OK;
            StreamInfo info = streams[packet.index];
            bool main = packet.index == main_stream_index;
            bool key = (packet.flags & NativeMethods.AV_PKT_FLAG_KEY) != 0;

            // RTP timestamps are 32 bits and wrap; the running sum of their steps does not.
            long raw = packet.timestamp & 0xFFFFFFFFL;
            if (info.FirstRaw == long.MinValue)
                info.FirstRaw = raw;
            else
                info.Unwrapped += (int)(uint)(raw - info.LastRaw);
            info.LastRaw = raw;
            long ms = info.Unwrapped * 1000 / info.Clock;

            // Nothing is written before the main stream's first key frame.
            if (!first_frame_received)
            {
                if (!main || !key)
                    return EventCode.DROP_PKT;
                first_frame_received = true;
            }

            if (main)
            {
                if (segment_duration > 0 && key && first_ts != long.MinValue && ms - first_ts >= segment_duration)
                {
                    last_ts = ms;
                    CloseFile();
                    code |= EventCode.EV_SEG_CLOSING;
                    segment_offset += ms - first_ts;
                    try
                    {
                        OpenFile();
                    }
                    catch (Exception)
                    {
                        return code | EventCode.ERR_FATAL;
                    }
                    code |= EventCode.EV_SEG_OPENING;
                }
                if (first_ts == long.MinValue)
                {
                    first_ts = ms;
                    code |= EventCode.EV_SEG_FIRSTTS;
                }
                last_ts = ms;
            }
            if (info.SegmentStart == long.MinValue)
                info.SegmentStart = info.Unwrapped;

            AVPacket* pkt = NativeMethods.av_packet_alloc();
            try
            {
                if (NativeMethods.av_new_packet(pkt, packet.size) < 0)
                    return code | EventCode.ERR_FATAL;
                Buffer.MemoryCopy((void*)packet.data, pkt->data, packet.size, packet.size);
                pkt->stream_index = packet.index;
                pkt->pts = pkt->dts = info.Unwrapped - info.SegmentStart;
                pkt->flags = key ? NativeMethods.AV_PKT_FLAG_KEY : 0;
                AVStream* st = fmt_ctx->streams[packet.index];
                NativeMethods.av_packet_rescale_ts(pkt, new AvRational { num = 1, den = info.Clock }, st->time_base);
                int ret = NativeMethods.av_interleaved_write_frame(fmt_ctx, pkt);
                if (ret == AVERROR_ENOSPC)
                    code |= EventCode.ERR_NOSPC;
                else if (ret < 0)
                    code |= EventCode.WARN;
            }
            finally
            {
                NativeMethods.av_packet_free(&pkt);
            }
            return code;
        }

        public void Close()
        {
            CloseFile();
        }

        private void CleanUp()
        {
            if (cleanedUp)
                return;
            cleanedUp = true;
            if (fmt_ctx != null)
                fixed (AVFormatContext** pfmt = &fmt_ctx)
                    FFUtils.FreeOutput(ref *pfmt);
            if (extradata != null)
            {
                NativeMethods.av_free(extradata);
                extradata = null;
            }
        }
    }
}
