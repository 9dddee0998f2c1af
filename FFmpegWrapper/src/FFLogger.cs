/*
 * Republishes log lines to subscribers of one static event as text plus an int level. The event
 * and the GCHandle are static, so all instances share them, and disposing any instance frees the
 * handle for all of them.
 */
using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public partial class FFLogger : IDisposable
    {
public static event Action<string, int> LogDataReceived;
        private static System.Runtime.InteropServices.GCHandle handle = new System.Runtime.InteropServices.GCHandle();

        public FFLogger()
        {
        }

        private void Finalize()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }
        /// <summary>
        /// Cdecl delegate shape for a native log callback: a context pointer, an int level, a C
        /// string and a pointer argument.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        unsafe private delegate void AvLogDelegate(void* p0, int p1, sbyte* p2, void* p3);
        protected static void raise_LogDataReceived(string value0, int value1)
        {
            Action<string, int> LocalLogDataReceived = FFLogger.LogDataReceived;
            if (LocalLogDataReceived != null)
            {
                LocalLogDataReceived(value0, value1);
            }
        }
        /// <summary>
        /// Same as raise_LogDataReceived but private; the local copy stops a concurrent unsubscribe
        /// from turning the call into a null dereference.
        /// </summary>
        private static void OnLogDataReceived(string Message, int Level)
        {
            Action<string, int> e = FFLogger.LogDataReceived;
            if (e != null)
            {
                e(Message, Level);
            }
        }
        protected virtual  void Dispose( bool disposing)
        {
            if (disposing)
            {
                if (handle.IsAllocated)
                    handle.Free();
            }
            else
            {
                this.Finalize();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
