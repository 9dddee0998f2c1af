/*
 * Builds names for successive output segment files and tracks the timestamps needed for a running
 * time across segments. Each segment name is the initial name plus the segment's offset in
 * minutes. GlobalTimestamp adds the current segment's offset to the time covered inside that
 * segment. EventCode sorts status codes by mask bit into errors and events, and both disposal
 * paths run CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace FFmpegWrapper
{
    public partial class FFMuxer : IDisposable
    {
        /// <summary>
        /// ERROR_MSK (0x100) is set in every error and warning code, and EVENT_MSK (0x200) in every
        /// event code, so a mask test sorts a code; OK (0) carries neither bit. LAST_TS is 0x20A,
        /// whose low bits 0x0A contain those of NEW_SEG (0x02) and FIRST_TS (0x08), so only an
        /// equality test tells it apart from them.
        /// </summary>
        public enum EventCode : int
        {
            ERROR_MSK = 0x0100,
            EVENT_MSK = 0x0200,

            //Error code
            OK = 0,
            ERROR = 0x0102,
            WARN = 0x0101,
            ERR_NOSPC = 0x0104,
            FATAL = 0x0108,
            ERR_FATAL = FATAL,

            //Event code
            DROP_PKT = 0x01 | EVENT_MSK,
            NEW_SEG = 0x02 | EVENT_MSK,
            /// <summary>
            /// The EV_ and ERR_ names are aliases with identical values and compare equal to their
            /// partners.
            /// </summary>
            EV_SEG_OPENING = NEW_SEG,
            CLOSE_SEG = 0x04 | EVENT_MSK,
            EV_SEG_CLOSING = CLOSE_SEG,
            FIRST_TS = 0x08 | EVENT_MSK,
            EV_SEG_FIRSTTS = FIRST_TS,
            LAST_TS = 0x0A | EVENT_MSK
        };
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe private delegate int AvioInterruptCbDelegate(void* p0);

        private string initialFileName;
        private string currentFileName;
        private long segment_offset;
        private long segment_duration;
        private bool first_frame_received;
        private long last_ts;
        private long first_ts;
        private int main_stream_index;
        private volatile bool cleanedUp;

        unsafe private AVFormatContext* fmt_ctx;
        unsafe private byte* extradata;

        private bool is_interrupt;
        private System.Runtime.InteropServices.GCHandle interruptHandle;

        private void Finalize()
        {
            CleanUp();
        }

        public string InitialFileName
        {
            get { return this.initialFileName; }
        }

        public string CurrentFileName
        {
            get { return this.currentFileName; }
        }

        /// <summary>
        /// long.MinValue is the unset marker for both timestamps, and the result stays 0 until both
        /// are set. Example: offset 60000, first 1000 and last 6000 give 60000 + 5000 = 65000.
        /// </summary>
        public long GlobalTimestamp
        {
            get 
            {
                long result = 0L;
                long val1 = this.last_ts;
                if (val1 != long.MinValue)
                {
                    long val2 = this.first_ts;
                    if (val2 != long.MinValue)
                    {
                        result = this.segment_offset + (val1 - val2);
                    }
                }
                return result;
            }
        }

        public long FirstTimestamp
        {
            get { return this.first_ts; }
        }
        
        public long LastTimestamp
        {
            get { return last_ts; }
        }

        public long SegmentOffset
        {
            get { return this.segment_offset; }
        }

        public long SegmentDuration
        {
            get { return this.segment_duration; }
        }

        /// <summary>
        /// Treats segment_offset as milliseconds: an offset of 90000 gives 1.5 minutes, so cam.mkv
        /// becomes cam_1.500min.mkv in the same folder. string.Format uses the current culture, so
        /// the decimal separator may be a comma.
        /// </summary>
        private string CreateFileName(string initial)
        {
            string fileNameExt2 = Path.GetDirectoryName(initial);
            string fileNameExt = Path.GetFileNameWithoutExtension(initial);
            string extension = Path.GetExtension(initial);
            double minutes = (double)this.segment_offset / 1000.0 / 60.0;
            string segmentName = string.Format("{0}_{1:0.000}min{2}", fileNameExt, minutes, extension);
            return Path.Combine(fileNameExt2, segmentName);
        }
        unsafe private int av_interrupt_cb(void* ctx)
        {
            return 0;
        }
        protected virtual  void Dispose( bool disposing)
        {
            if (disposing)
            {
                CleanUp();
            }
            else
            {
                Finalize();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
