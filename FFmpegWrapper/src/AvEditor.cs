/*
 * Copies a time range of a media file into a new container without re-encoding, reporting progress
 * as a percentage of the main stream and stopping early when the cancel field is set. Trim opens
 * the input, mirrors each input stream into the output, seeks back to a key frame, then reads
 * packets, shifting each stream's timestamps to start at zero, until the main stream passes the
 * right bound. The finally block frees the packet, output and input on every path, including early
 * returns.
 */
using System;
using System.Collections.Generic;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public unsafe partial class AvEditor
    {
        /// <summary>
        /// Trims on a worker thread's call and reports the outcome instead of a code.
        /// </summary>
        public TrimResult Trim(string inputFile, string outFile, double leftBound, double rightBound)
        {
            double left = leftBound, right = rightBound;
            // Copies go through locals so the adjusted bounds can be read back into the result.
            int ret = Trim(inputFile, outFile, "matroska", ref left, ref right);
            return new TrimResult
            {
                Status = (ProcStatus)ret,
                SourceFileName = inputFile,
                DestinationFileName = outFile,
                Left = left,
                Right = right
            };
        }

        /// <summary>
        /// Copies every stream of the input between the bounds, in seconds, into outFile in the
        /// container outFormat, without re-encoding. The copy starts at the key frame at or before
        /// leftBound, so leftBound comes back as that frame's time and rightBound as the last
        /// packet's time. Returns 0, -1 when cancelled or -2 on an error.
        /// </summary>
        public virtual int Trim(string inputFile, string outFile, string outFormat, ref double leftBound, ref double rightBound)
        {
            const int AVIO_FLAG_WRITE = 2;
            const int AVSEEK_FLAG_BACKWARD = 1;

            cancel = false;
            AVFormatContext* in_ctx = null;
            AVFormatContext* out_ctx = null;
            AVPacket* pkt = null;
            int result = (int)ProcStatus.Error;
            try
            {
                if (NativeMethods.avformat_open_input(&in_ctx, inputFile, null, null) < 0)
                    return result;
                if (NativeMethods.avformat_find_stream_info(in_ctx, null) < 0)
                    return result;
                if (NativeMethods.avformat_alloc_output_context2(&out_ctx, null, outFormat, outFile) < 0)
                    return result;

                // Without a video stream, stream 0 drives seeking, the end bound and progress.
                int main = NativeMethods.av_find_best_stream(in_ctx, NativeMethods.AVMEDIA_TYPE_VIDEO, -1, -1, null, 0);
                if (main < 0)
                    main = 0;
                for (int i = 0; i < in_ctx->nb_streams; i++)
                {
                    AVStream* out_st = NativeMethods.avformat_new_stream(out_ctx, null);
                    if (out_st == null || NativeMethods.avcodec_parameters_copy(out_st->codecpar, in_ctx->streams[i]->codecpar) < 0)
                        return result;
                    // Clearing the tag lets the output muxer choose one valid for its own
                    // container instead of keeping the input's.
                    out_st->codecpar->codec_tag = 0;
                }
                if (NativeMethods.avio_open(&out_ctx->pb, out_ctx->filename, AVIO_FLAG_WRITE) < 0)
                    return result;
                if (NativeMethods.avformat_write_header(out_ctx, null) < 0)
                    return result;

                AVStream* main_st = in_ctx->streams[main];
                // Seconds become units of the main stream's time base; with 1/1000, a left bound
                // of 2.5 gives 2500.
                long seekTs = (long)Math.Round(leftBound / NativeMethods.av_q2d(main_st->time_base));
                long rightTs = (long)Math.Round(rightBound / NativeMethods.av_q2d(main_st->time_base));
                // Seeking backward lands on a key frame at or before the left bound, so the copy
                // can start with a decodable frame.
                NativeMethods.av_seek_frame(in_ctx, main, seekTs, AVSEEK_FLAG_BACKWARD);

                // Each stream's first written timestamp becomes its zero, so the output starts at 0.
                var firstTs = new Dictionary<int, long>();
                double start = double.NaN, last = leftBound;
                int prevProgress = -1;
                pkt = NativeMethods.av_packet_alloc();
                while (NativeMethods.av_read_frame(in_ctx, pkt) >= 0)
                {
                    if (cancel)
                    {
                        NativeMethods.av_packet_unref(pkt);
                        result = (int)ProcStatus.Cancel;
                        break;
                    }
                    AVStream* in_st = in_ctx->streams[pkt->stream_index];
                    long ts = pkt->pts != NativeMethods.AV_NOPTS_VALUE ? pkt->pts : pkt->dts;
                    double time = ts * NativeMethods.av_q2d(in_st->time_base);
                    if (pkt->stream_index == main)
                    {
                        // The first main-stream packet read sets start, which is returned as the
                        // actual left bound.
                        if (double.IsNaN(start))
                            start = time;
                        if (ts > rightTs)
                        {
                            NativeMethods.av_packet_unref(pkt);
                            break;
                        }
                        last = time;
                        // Example: start 2.0, right bound 12.0 and time 7.0 give 50; when the
                        // right bound is not after start, progress is 100.
                        int progress = rightBound > start ? (int)((time - start) * 100 / (rightBound - start)) : 100;
                        if (progress != prevProgress)
                        {
                            prevProgress = progress;
                            OnProgressChanged(progress);
                        }
                    }
                    // Packets read before the first main-stream packet, and packets with no
                    // timestamp at all, are dropped.
                    if (double.IsNaN(start) || ts == NativeMethods.AV_NOPTS_VALUE)
                    {
                        NativeMethods.av_packet_unref(pkt);
                        continue;
                    }
                    long zero;
                    // Example: a stream whose first copied packet has pts 4500 is written from pts
                    // 0, and its later packets keep their spacing.
                    if (!firstTs.TryGetValue(pkt->stream_index, out zero))
                        firstTs[pkt->stream_index] = zero = ts;
                    if (pkt->pts != NativeMethods.AV_NOPTS_VALUE)
                        pkt->pts -= zero;
                    if (pkt->dts != NativeMethods.AV_NOPTS_VALUE)
                        pkt->dts -= zero;
                    AVStream* out_st = out_ctx->streams[pkt->stream_index];
                    NativeMethods.av_packet_rescale_ts(pkt, in_st->time_base, out_st->time_base);
                    // The input byte position means nothing in the output, so -1 lets the muxer
                    // treat it as unknown.
                    pkt->pos = -1;
                    if (NativeMethods.av_interleaved_write_frame(out_ctx, pkt) < 0)
                        return result;
                }
                // The trailer is written on a cancel too, so the part already copied ends in a
                // finished file.
                NativeMethods.av_write_trailer(out_ctx);
                if (!double.IsNaN(start))
                    leftBound = start;
                rightBound = last;
                if (result != (int)ProcStatus.Cancel)
                    result = (int)ProcStatus.Ok;
                return result;
            }
            finally
            {
                if (pkt != null)
                    NativeMethods.av_packet_free(&pkt);
                if (out_ctx != null)
                {
                    if (out_ctx->pb != null)
                        NativeMethods.avio_closep(&out_ctx->pb);
                    NativeMethods.avformat_free_context(out_ctx);
                }
                if (in_ctx != null)
                    NativeMethods.avformat_close_input(&in_ctx);
            }
        }
    }
}
