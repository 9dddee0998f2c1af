using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public unsafe partial class FFmpegAudioDecoder
    {
        private AVPacket* packet;

        /// <summary>
        /// Opens the decoder for the stream described by Context (codec, sample rate, channels).
        /// </summary>
        public void Open(AudioContext Context)
        {
            if (CleanedUp)
                throw new Exception("Invalid state cleanedup");
            OutputContext = Context;
            codec = NativeMethods.avcodec_find_decoder(FFUtils.GetAVCodecID(Context.CodecId));
            if (codec == null)
                throw new Exception("Codec not found " + Context.CodecId);
            codec_context = NativeMethods.avcodec_alloc_context3(codec);
            codec_context->sample_rate = Context.SampleRate > 0 ? Context.SampleRate : 8000;
            codec_context->channels = Context.Channels > 0 ? Context.Channels : 1;
            if (NativeMethods.avcodec_open2(codec_context, codec, null) < 0)
                throw new Exception("Could not open codec");
            frame = NativeMethods.av_frame_alloc();
            packet = NativeMethods.av_packet_alloc();
            isInitilized = true;
        }

        public void Close()
        {
            Closing = true;
            CleanUp();
        }

        /// <summary>
        /// Decodes one packet; when samples come out, Frame points at the decoded frame (its first
        /// plane and that plane's size), valid until the next call.
        /// </summary>
        public bool ProcessData(MediaPacket Packet, ref IntPtr Frame)
        {
            if (!isInitilized || Closing || CleanedUp)
                return false;
            if (NativeMethods.av_new_packet(packet, Packet.size) < 0)
                return false;
            Buffer.MemoryCopy((void*)Packet.data, packet->data, Packet.size, Packet.size);
            packet->pts = Packet.timestamp;
            NativeMethods.av_frame_unref(frame);
            int ret = NativeMethods.avcodec_send_packet(codec_context, packet);
            NativeMethods.av_packet_unref(packet);
            if (ret < 0 || NativeMethods.avcodec_receive_frame(codec_context, frame) < 0)
                return false;
            int clock = OutputContext.SampleRate > 0 ? OutputContext.SampleRate : 8000;
            frame->pkt_dts = frame->pts == NativeMethods.AV_NOPTS_VALUE ? NativeMethods.AV_NOPTS_VALUE : frame->pts * 1000000 / clock;
            Frame = (IntPtr)frame;
            return true;
        }

        private void CleanUp()
        {
            if (CleanedUp)
                return;
            CleanedUp = true;
            isInitilized = false;
            fixed (AVFrame** p = &frame)
                NativeMethods.av_frame_free(p);
            fixed (AVPacket** p = &packet)
                NativeMethods.av_packet_free(p);
            fixed (AVCodecContext** p = &codec_context)
                NativeMethods.avcodec_free_context(p);
        }
    }
}
