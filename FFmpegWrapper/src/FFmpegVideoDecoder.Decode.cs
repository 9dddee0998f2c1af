using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public unsafe partial class FFmpegVideoDecoder
    {
        private AVPacket* packet;

        /// <summary>
        /// Opens the decoder for the stream described by InContext (codec, size and the codec's
        /// extra data).
        /// </summary>
        public void Open(VideoContext InContext)
        {
            if (CleanedUp)
                throw new Exception("Invalid state cleanedup");
            inputContext = InContext;
            codec = NativeMethods.avcodec_find_decoder(FFUtils.GetAVCodecID(InContext.CodecId));
            if (codec == null)
                throw new Exception("Codec not found " + InContext.CodecId);
            codec_ctx = NativeMethods.avcodec_alloc_context3(codec);
            codec_ctx->width = InContext.Width;
            codec_ctx->height = InContext.Height;
            byte[] priv = InContext.PrivData;
            if (priv != null && priv.Length > 0)
            {
                // FFmpeg reads up to 64 bytes past the extra data, so the copy is padded with zeros.
                extradata = (byte*)NativeMethods.av_malloc((ulong)(priv.Length + 64));
                for (int i = 0; i < priv.Length + 64; i++)
                    extradata[i] = i < priv.Length ? priv[i] : (byte)0;
                codec_ctx->extradata = extradata;
                codec_ctx->extradata_size = priv.Length;
            }
            if (NativeMethods.avcodec_open2(codec_ctx, codec, null) < 0)
                throw new Exception("Could not open codec");
            frame = NativeMethods.av_frame_alloc();
            packet = NativeMethods.av_packet_alloc();
        }

        public void Close()
        {
            Closing = true;
            CleanUp();
        }

        /// <summary>
        /// Decodes one packet; when a picture comes out, Frame points at it converted to the output
        /// format, with its time in microseconds. The picture stays valid until the next call.
        /// </summary>
        public bool ProcessData(MediaPacket Packet, ref IntPtr Frame)
        {
            const int SWS_BICUBIC = 4;
            if (Closing || CleanedUp || codec_ctx == null)
                return false;

            if (NativeMethods.av_new_packet(packet, Packet.size) < 0)
                return false;
            Buffer.MemoryCopy((void*)Packet.data, packet->data, Packet.size, Packet.size);
            packet->pts = Packet.timestamp;
            packet->flags = Packet.flags & NativeMethods.AV_PKT_FLAG_KEY;
            int ret = NativeMethods.avcodec_send_packet(codec_ctx, packet);
            NativeMethods.av_packet_unref(packet);
            if (ret < 0 || NativeMethods.avcodec_receive_frame(codec_ctx, frame) < 0)
                return false;

            int width = outputContext.Width > 0 ? outputContext.Width : frame->width;
            int height = outputContext.Height > 0 ? outputContext.Height : frame->height;
            AVPixelFormat pix_fmt = FFUtils.GetAVPixelFormat(outputContext.Format);
            if (pix_fmt == AVPixelFormat.AV_PIX_FMT_NONE)
                pix_fmt = AVPixelFormat.AV_PIX_FMT_BGRA;
            if (out_frame == null || out_frame->width != width || out_frame->height != height)
            {
                fixed (AVFrame** p = &out_frame)
                    NativeMethods.av_frame_free(p);
                out_frame = NativeMethods.av_frame_alloc();
                out_frame->width = width;
                out_frame->height = height;
                out_frame->format = (int)pix_fmt;
                if (NativeMethods.av_frame_get_buffer(out_frame, 1) < 0)
                    throw new Exception("Could not allocate frame data.");
            }
            convert_ctx = NativeMethods.sws_getCachedContext(convert_ctx, frame->width, frame->height, (AVPixelFormat)frame->format,
                width, height, pix_fmt, SWS_BICUBIC, null, null, null);
            NativeMethods.sws_scale(convert_ctx, frame->data, frame->linesize, 0, frame->height, out_frame->data, out_frame->linesize);

            int clock = inputContext.ClockRate > 0 ? inputContext.ClockRate : 90000;
            out_frame->pts = frame->pts == NativeMethods.AV_NOPTS_VALUE ? NativeMethods.AV_NOPTS_VALUE : frame->pts * 1000000 / clock;
            out_frame->pkt_dts = out_frame->pts;
            out_frame->key_frame = frame->key_frame;
            NativeMethods.av_frame_unref(frame);
            Frame = (IntPtr)out_frame;
            return true;
        }

        private void CleanUp()
        {
            if (CleanedUp)
                return;
            CleanedUp = true;
            if (convert_ctx != null)
            {
                NativeMethods.sws_freeContext(convert_ctx);
                convert_ctx = null;
            }
            fixed (AVFrame** p = &frame)
                NativeMethods.av_frame_free(p);
            fixed (AVFrame** p = &out_frame)
                NativeMethods.av_frame_free(p);
            fixed (AVPacket** p = &packet)
                NativeMethods.av_packet_free(p);
            if (codec_ctx != null)
            {
                // The context frees the extra data it was given.
                fixed (AVCodecContext** p = &codec_ctx)
                    NativeMethods.avcodec_free_context(p);
                extradata = null;
            }
            else if (extradata != null)
            {
                NativeMethods.av_free(extradata);
                extradata = null;
            }
        }
    }
}
