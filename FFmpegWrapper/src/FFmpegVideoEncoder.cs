using System;
using NLog;

namespace FFmpegWrapper
{
	/// <summary>
	/// Encodes images as a video files.
	/// </summary>
	public unsafe partial class FFmpegVideoEncoder : IDisposable
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private bool cleanedup;
		private SwsContext* sws_ctx;
		private AVFrame* frame;
		private double last_sec;
		private AVFormatContext* fmt_ctx;
		private AVStream* encoder_st;

		/// <summary>
		/// Initializes a new instance of the <see cref="FFmpegVideoEncoder"/> class.
		/// </summary>
		public FFmpegVideoEncoder()
		{
		}

		public double CurrentTime
		{
			get { return last_sec; }
		}

		/// <summary>
		/// Opens this instance.
		/// </summary>
		public void Open()
		{
			// The value matches FFmpeg's AVIO_FLAG_WRITE, which opens the output for writing.
			const int AVIO_FLAG_WRITE = 2;

			logger.Trace("Open()");

			// Once CleanUp has run, the native contexts are gone, so reopening is refused instead
			// of touching freed memory.
			if (cleanedup)
				throw new Exception("Invalid state cleanedup");

			try
			{
				if (NativeMethods.avio_open(&fmt_ctx->pb, fmt_ctx->filename, AVIO_FLAG_WRITE) < 0)
					throw new Exception("Error occurred when opening output file");

				if (NativeMethods.avformat_write_header(fmt_ctx, null) < 0)
					throw new Exception("Error occurred when opening output file");
			}
			catch (Exception)
			{
				// A failed open releases the native state at once; the instance cannot be opened
				// again afterwards.
				CleanUp();
				throw;
			}
		}

		/// <summary>
		/// Closes this instance.
		/// </summary>
		public void Close()
		{
			logger.Trace("Close()");

			try
			{
				// 1. Remove the last frames from the encoder's queue.
				FlushEncoder();

				// 2. Write the file trailer.
				if (fmt_ctx != null)
					NativeMethods.av_write_trailer(fmt_ctx);
			}
			finally
			{
				// Cleanup runs even if flushing or the trailer fails, so native memory is always
				// released after Close.
				CleanUp();
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				CleanUp();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
