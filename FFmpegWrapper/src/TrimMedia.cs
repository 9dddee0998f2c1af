/*
 * TrimResult bundles a status, source and destination file names, and left and right bounds.
 * AvEditor is a media trimmer whose shorter Trim overload passes "matroska" as the output format,
 * and whose progress is reported as an int through ProgressChanged. OnCancel sets a volatile flag
 * that another thread can read.
 */
using System;
using MediaLibraryContracts;

namespace FFmpegWrapper
{
    public class TrimResult
    {
        public ProcStatus Status;
        public string SourceFileName;
        public string DestinationFileName;
        public double Left;
        public double Right;
        
    }
    public partial class AvEditor : IMediaTrimer, IDisposable
    {
        public virtual event Action<int> ProgressChanged;

        private volatile bool cancel;

        public AvEditor()
        {
        }
        private void Finalize()
        {
        }
        protected virtual void raise_ProgressChanged(int value0)
        {
            Action<int> progressChanged = this.ProgressChanged;
            if (progressChanged != null)
            {
                progressChanged(value0);
            }
        }
        public virtual  void OnCancel()
        {
            this.cancel = true;
        }
        /// <summary>
        /// "matroska" is FFmpeg's short name for the Matroska (MKV) muxer; both bounds are passed
        /// on by reference.
        /// </summary>
        public virtual int Trim(string inputFile, string outFile, ref double leftBound, ref double rightBound)
        {
            return this.Trim(inputFile, outFile, "matroska", ref leftBound, ref rightBound);
        }
        private  void OnProgressChanged(int Progress)
        {
            this.raise_ProgressChanged(Progress);
        }
        protected virtual  void Dispose( bool disposing)
        {
            if (!disposing)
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
