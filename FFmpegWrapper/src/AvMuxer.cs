/*
 * Raises a status event carrying an int code, a boxed time value and a timestamp, and owns one
 * GCHandle that disposal frees. Dispose(true) frees the handle directly, and Dispose(false) frees
 * it through Finalize. Each path checks IsAllocated first, so a handle that was never allocated or
 * is already freed is skipped.
 */
using System;
using System.Runtime.InteropServices;
using FFmpegWrapper.AvEventArgs;

namespace FFmpegWrapper
{
    namespace AvEventArgs
    {
        /// <summary>
        /// Time is typed as ValueType, so any struct passed in is boxed and handlers must cast it
        /// back.
        /// </summary>
        public delegate void StatusChangedEventHandler(int Status, ValueType Time, long Timestamp);
    }
    public class AvMuxer : IDisposable
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe private delegate int AvioInterruptCbDelegate(void* p0);

        public event StatusChangedEventHandler StatusChanged;

        private SessionValueCounter Counter;
        private int main_stream_index;
        bool main_packet_recieved;
        /// <summary>
        /// Volatile so that a write from one thread is seen by another thread without a lock.
        /// </summary>
        private volatile bool in_progress;
        unsafe private sbyte* filename;
        unsafe private AVFormatContext* file_format_context;
        unsafe private byte* extradata;

        private bool is_interrupt;
        private System.Runtime.InteropServices.GCHandle handle;

        private void Finalize()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }

        protected void raise_StatusChanged(int value0, ValueType value1, long value2)
        {
            StatusChangedEventHandler statusChanged = StatusChanged;
            if (statusChanged != null)
            {
                statusChanged(value0, value1, value2);
            }
        }

        private void OnStatusChanged(int Status, ValueType Time, long Timestamp)
        {
            StatusChangedEventHandler statusChanged = StatusChanged;
            if (statusChanged != null)
            {
                statusChanged(Status, Time, Timestamp);
            }
        }

        /// <summary>
        /// Returns 0, which lets any FFmpeg I/O waiting on this callback continue instead of
        /// aborting.
        /// </summary>
        unsafe private int AvInterruptCb(void* ctx)
        {
            return 0;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (handle.IsAllocated)
                {
                    handle.Free(); 
                }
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
