/*
 * Plays a list of file segments as one continuous timeline. AddSegments queues one FrameReader per
 * FileSegment, and GetVideoFrame takes them in order: it opens each reader once the requested
 * global time reaches that reader's start, reads a frame, then letterboxes it and can draw a debug
 * overlay on it. Init must run before AddSegments, because every reader scales frames to the
 * owner's shared InternalFormat. When a reader returns no frame, it is closed, its end is stored
 * in lastGlobalEnd, and the next reader is dequeued.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MediaLibraryContracts;
using NLog;

namespace FFmpegWrapper
{
	public partial class VideoFrameSource : IVideoFrameSource, IDisposable
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private enum State
		{
			None = 0,
			Init = 1,
			Ready = 2,
			Complete = 3,
			Close = 4
		}

		/// <summary>
		/// A decoded bitmap with its local time; code starts at 0 and is handed to the customize
		/// callback through the bitmap's Tag.
		/// </summary>
		private class InternalFrame
		{
			public InternalFrame()
			{
				code = 0;
			}

			public Bitmap bmp;
			public double time;
			public int code;
		}

		/// <summary>
		/// Target size and pixel format that every FrameReader reads through owner.internalFmt when
		/// it converts frames.
		/// </summary>
		private class InternalFormat
		{
			public int width;
			public int height;
			public AVPixelFormat pix_fmt;
			public bool use_aspect_ratio;
		}

		private unsafe partial class FrameReader : IDisposable
		{
			private static Logger logger = LogManager.GetCurrentClassLogger();

			public int ErrorCode;

			private VideoFrameSource.State state;
			private double globalStart;
			private double globalEnd;
			private string fileName;
			private VideoFrameSource owner;
			private double stream_time;

			private AVFrame* curr_frame;
			private AVFrame* prev_frame;
			private AVStream* dec_st;
			private AVFormatContext* fmt_ctx;
			private SwsContext* sws_ctx;

			private bool seek_mode;
			private double sync_threshold;
			private double no_sync_threshold;
			/// <summary>
			/// Volatile, so a write from another thread is seen by the early-exit checks in
			/// process_frame and set_position.
			/// </summary>
			private volatile bool closing;

			public FrameReader(FileSegment segment, VideoFrameSource owner)
			{
				this.owner = owner;
				fileName = segment.FileName;
				// Segment timestamps are divided by 1000, so they are taken as milliseconds and
				// kept as seconds; for example, 2500 becomes 2.5.
				globalStart = segment.FirstTimestamp / 1000.0;
				globalEnd = segment.LastTimestamp / 1000.0;
				closing = false;
				this.State = VideoFrameSource.State.Init;
				ErrorCode = 0;
			}

			public virtual VideoFrameSource.State State
			{
				get { return state; }
				set { state = value; }
			}

			public virtual double GlobalStart
			{
				get { return globalStart; }
				set { globalStart = value; }
			}

			public virtual double GlobalEnd
			{
				get { return globalEnd; }
				set { globalEnd = value; }
			}

			public virtual string FileName
			{
				get { return fileName; }
				set { fileName = value; }
			}

			/// <summary>
			/// Uses pkt_dts, falls back to pkt_pts, and uses 0 if both are absent, then scales by
			/// the stream time base; with a time base of 1/90000, a dts of 180000 gives 2.0
			/// seconds.
			/// </summary>
			private double get_frame_time(AVFrame* frame)
			{
				const long NoTimestamp = long.MinValue;

				double time = frame->pkt_dts;
				if (time == NoTimestamp)
				{
					time = frame->pkt_pts;
					if (time == NoTimestamp)
						time = 0;
				}

				return NativeMethods.av_q2d(dec_st->time_base) * time;
			}

			private void process_frame(AVFrame* frame, AVFrame** out_frame)
			{
				const int SWS_BICUBIC = 4;

				if (closing)
					return;

				InternalFormat fmt = owner.internalFmt;
				int width = fmt.width;
				int height = fmt.height;

				// Fits the source inside the target and shrinks one side: for a 640x480 target
				// (aspect 1.333) and a 1920x1080 source (1.778), dst_aspect is smaller, so height
				// becomes 640/1.778 = 360.
				if (fmt.use_aspect_ratio)
				{
					double dst_width = width;
					double dst_height = height;
					double dst_aspect = dst_width / dst_height;
					double src_aspect = (double)frame->width / (double)frame->height;

					if (dst_aspect > src_aspect)
						width = (int)(dst_height * src_aspect);
					else
						height = (int)(dst_width / src_aspect);
				}

				AVCodecContext* codec = dec_st->codec;
				AVPixelFormat pix_fmt = fmt.pix_fmt;

				// The scaler is built once, from the codec's size and the first computed output
				// size, and reused for all later frames of this reader.
				if (sws_ctx == null)
				{
					sws_ctx = NativeMethods.sws_getCachedContext(null,
						codec->width, codec->height, codec->pix_fmt,
						width, height, pix_fmt,
						SWS_BICUBIC, null, null, null);
				}

				if (sws_ctx == null)
					throw new Exception("Could not allocate convert context.");

				// The converted frame is returned through out_frame; if closing was set, out_frame
				// is left untouched.
				AVFrame* converted = NativeMethods.av_frame_alloc();
				NativeMethods.av_frame_copy_props(converted, frame);
				converted->width = width;
				converted->height = height;
				converted->format = (int)pix_fmt;

				if (NativeMethods.av_frame_get_buffer(converted, 1) < 0)
					throw new Exception("Could not allocate frame data.");

				converted->pts = NativeMethods.av_frame_get_best_effort_timestamp(frame);

				NativeMethods.sws_scale(sws_ctx, frame->data, frame->linesize, 0, frame->height,
					converted->data, converted->linesize);

				*out_frame = converted;
			}

			/// <summary>
			/// Seeks only while Ready and not closing; for example, 2.0 s with a time base of
			/// 1/1000 becomes timestamp 2000. The backward flag lands on a keyframe at or before
			/// that point. The decoder is then flushed and prev/next are cleared, so no frames from
			/// before the seek are used.
			/// </summary>
			private bool set_position(double time)
			{
				const int AVSEEK_FLAG_BACKWARD = 1;

				logger.Trace("set_position " + time);

				if (this.State == VideoFrameSource.State.Ready && !closing)
				{
					long timestamp = (long)(time / NativeMethods.av_q2d(dec_st->time_base));

					if (NativeMethods.av_seek_frame(fmt_ctx, dec_st->index, timestamp, AVSEEK_FLAG_BACKWARD) < 0)
						return false;

					NativeMethods.avcodec_flush_buffers(dec_st->codec);
					set_prev(null);
					set_next(null);
					return true;
				}

				return false;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					Close();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Adds up the gaps between segments: each newly started reader adds its GlobalStart minus
		/// the previous reader's end.
		/// </summary>
		private double globalOffset;
		private double lastGlobalEnd;
		private double totalTime;
		private InternalFormat internalFmt;
		private Rectangle rect;
		private FrameReader currentReader;
		private Queue<FrameReader> readersQueue;
		private bool drawDebugInfo;
		private Func<Bitmap, bool> onCustomizeBitmap;

		public VideoFrameSource()
		{
			drawDebugInfo = false;
			globalOffset = 0;
		}

		/// <summary>
		/// GDI+ 24bpp is mapped to BGR24, and the 32bpp formats to BGRA, which matches GDI+'s byte
		/// order in memory; any other format throws.
		/// </summary>
		public virtual void Init(bool isPrimary, Rectangle rect, PixelFormat pixFmt)
		{
			this.rect = rect;

			AVPixelFormat ffmpegFmt;

			switch (pixFmt)
			{
				case PixelFormat.Format24bppRgb:
					ffmpegFmt = AVPixelFormat.AV_PIX_FMT_BGR24;
					break;
				case PixelFormat.Format32bppArgb:
				case PixelFormat.Format32bppRgb:
					ffmpegFmt = AVPixelFormat.AV_PIX_FMT_BGRA;
					break;
				default:
					throw new Exception("Unsupported pixel format");
			}

			internalFmt = new InternalFormat();

			// Rect returns the rect field assigned above, so that assignment has to come first.
			internalFmt.width = Rect.Width;
			internalFmt.height = Rect.Height;
			internalFmt.pix_fmt = ffmpegFmt;
			internalFmt.use_aspect_ratio = true;

			globalOffset = 0;
		}

		/// <summary>
		/// Replaces any earlier queue. The readers are created in the Init state and are opened
		/// only later, by GetVideoFrame.
		/// </summary>
		public virtual void AddSegments(List<FileSegment> files)
		{
			if (this.internalFmt == null)
				throw new Exception("internalFmt == nullptr");

			readersQueue = new Queue<FrameReader>();

			for (int i = 0; i < files.Count; i++)
			{
				FrameReader reader = new FrameReader(files[i], this);
				readersQueue.Enqueue(reader);
			}
		}

		/// <summary>
		/// True before AddSegments has run, or once the queue is drained and no reader is current.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return (readersQueue == null || (readersQueue.Count == 0 && currentReader == null));
			}
		}

		/// <summary>
		/// Reads single frame by global time specified
		/// </summary>
		/// <param name="globalTimestamp">The timestamp in seconds</param>
		/// <param name="videoFrame">Out parameter with frame data</param>
		public virtual bool GetVideoFrame(double globalTimestamp, ref VideoFrame videoFrame)
		{
			InternalFrame frame = null;
			Exception err = null;
			bool ret = false;

			if (IsEmpty)
				return false;

			if (currentReader == null)
			{
				logger.Debug("Dequeue reader...");
				if (readersQueue.Count > 0)
				{
					currentReader = readersQueue.Dequeue();
				}
			}

			while (currentReader != null)
			{
				// A reader in the Init state opens only when the requested time is within 1 ms
				// before its start or later. With a start of 5.0, a request of 4.9995 is clamped
				// to 5.0. A request of 4.9 returns false and keeps the reader, so a later call can
				// try again.
				if (currentReader.State == State.Init)
				{
					globalOffset = currentReader.GlobalStart - lastGlobalEnd + globalOffset;

					double timeDiff = globalTimestamp - currentReader.GlobalStart;
					if (timeDiff > -0.001)
					{
						logger.Debug("!!!!! timeDiff " + timeDiff);
						if (timeDiff < 0)
						{
							logger.Debug("!!!!! timeDiff < 0 " + timeDiff + " globalTimestamp = " + currentReader.GlobalStart);
							globalTimestamp = currentReader.GlobalStart;
						}

						double glEnd = currentReader.GlobalEnd;
						// An end of 0 or less counts as unbounded. A reader that ends before the
						// requested time is skipped, and if another reader is queued, the loop
						// checks that one instead.
						if (glEnd > 0 && glEnd < globalTimestamp)
						{
							logger.Debug("Reader outbounded " + glEnd + " < " + globalTimestamp);

							lastGlobalEnd = glEnd;
							currentReader = null;
							if (readersQueue.Count > 0)
							{
								logger.Debug("Dequeue reader...");
								currentReader = readersQueue.Dequeue();
								continue;
							}
						}

						// A failed Open is logged and otherwise ignored; the read below is still
						// attempted.
						try
						{
							currentReader.Open();
						}
						catch (Exception e)
						{
							err = e;
							logger.Debug(err.ToString());
						}
					}
					else
					{
						return ret;
					}
				}

				if (currentReader == null)
					return false;

				// Read exceptions are logged and leave frame null, which then counts as this
				// reader being exhausted.
				frame = null;
				try
				{
					frame = currentReader.ReadFrame(globalTimestamp);
				}
				catch (Exception e)
				{
					err = e;
					logger.Error(err);
				}

				if (frame != null)
				{
					// The callback sees frame.code in the bitmap's Tag. If it returns true, the
					// frame is returned at once, with no letterboxing and no overlay.
					if (onCustomizeBitmap != null)
					{
						Bitmap cbmp = frame.bmp;
						cbmp.Tag = (int)frame.code;    // @hack
						if (onCustomizeBitmap(cbmp))
						{
							videoFrame = new VideoFrame(frame.bmp, frame.time);
							return true;
						}
					}

					// Centers a smaller bitmap on a new bitmap the size of Rect; a bitmap larger
					// than Rect throws. For a 640x480 Rect and a 640x360 bitmap, height_diff is
					// 120, so the image is drawn at (0,60) with size 640x360. x1 and y1 are used
					// as width and height.
					if (internalFmt.use_aspect_ratio)
					{
						int w, h;
						Bitmap cbmp = frame.bmp;
						PixelFormat pf = cbmp.PixelFormat;
						w = cbmp.Width;
						h = cbmp.Height;

						int width_diff = Rect.Width - w;
						int height_diff = Rect.Height - h;

						if (height_diff < 0 || width_diff < 0)
							throw new Exception("width_diff < 0 || height_diff < 0");

						if (height_diff != 0 || width_diff != 0)
						{
							int y0, x0, y1, x1;

							x0 = 0;
							y0 = 0;
							x1 = Rect.Width;
							y1 = Rect.Height;

							if (width_diff > 0)
							{
								x0 = width_diff / 2;
								x1 = w;
							}

							if (height_diff > 0)
							{
								y0 = height_diff / 2;
								y1 = h;
							}

							Bitmap scaled = new Bitmap(Rect.Width, Rect.Height, pf);

							using (Graphics g = Graphics.FromImage(scaled))
							{
								g.DrawImage(cbmp, x0, y0, x1, y1);
							}
							// The original bitmap is disposed once it has been copied into the new
							// one, which replaces it in frame.bmp.
							cbmp.Dispose();

							frame.bmp = scaled;
						}
					}

					// Draws a border and a text block in a half-transparent black box at (10,10).
					// The text gives the local time, the global time (GlobalStart plus local
					// time), that global time as a clock, the file name and the segment range. The
					// font size is Width/40, so 16 for a width of 640.
					if (drawDebugInfo)
					{
						Bitmap src = frame.bmp;
						double src_time = frame.time;

						using (Graphics dc = Graphics.FromImage(src))
						{
							Font font = new Font("Arial", src.Width / 40);
							Brush brush = new SolidBrush(Color.Yellow);

							Pen pen = new Pen(Color.Yellow);
							dc.DrawRectangle(pen, 0, 0, src.Width - 1, src.Height - 1);

							string filename = Path.GetFileName(currentReader.FileName);

							string str = "local: " + src_time.ToString("0.000") + "\r\n";
							str += "global: " + (currentReader.GlobalStart + src_time).ToString("0.000") + "\r\n";
							str += "time: " + TimeSpan.FromSeconds(
								currentReader.GlobalStart + src_time).ToString("hh\\:mm\\:ss\\.fff") + "\r\n";
							str += filename + "\r\n";
							str += currentReader.GlobalStart + "-" + currentReader.GlobalEnd + "\r\n";

							SizeF strSize = dc.MeasureString(str, font);
							Rectangle rct =
								new Rectangle(10, 10, (int)strSize.Width, (int)strSize.Height);
							Color col = Color.Black;
							Color col_semi = Color.FromArgb(128, col);

							using (SolidBrush semiBrush = new SolidBrush(col_semi))
								dc.FillRectangle(semiBrush, rct);
							dc.DrawString(str, font, brush, 10, 10);

							font.Dispose();
							brush.Dispose();
							pen.Dispose();
						}
					}

					videoFrame = new VideoFrame(frame.bmp, frame.time);
					ret = true;
					return ret;
				}

				// Moves on to the next segment; when no reader is left, the method returns false.
				currentReader.Close();
				logger.Debug("Current reader closed...");

				lastGlobalEnd = currentReader.GlobalEnd;
				currentReader = null;

				if (readersQueue.Count > 0)
				{
					logger.Debug("Dequeue reader...");
					currentReader = readersQueue.Dequeue();
				}
				else
				{
					return ret;
				}
			}

			logger.Debug("Readers queue is empty return...");
			return ret;
		}

		/// <summary>
		/// Executes the command by provided key with parameters
		/// </summary>
		/// <param name="cmd">The command key</param>
		/// <param name="obj">The parameter</param>
		public virtual object ExecuteCommand(string cmd, object obj)
		{
			logger.Trace("ExecuteCommand(...)");

			// ShowDebugInfo casts obj to bool, and the cast throws if obj is not a boxed bool.
			// OnCustomizeBitmap ignores a value that is not a matching delegate and keeps the
			// previous callback. Other commands are ignored, and the result is always null.
			if (cmd == "ShowDebugInfo")
			{
				bool val = (bool)obj;
				drawDebugInfo = val;
				logger.Debug("ShowDebugInfo " + val);
			}
			else if (cmd == "OnCustomizeBitmap")
			{
				Func<Bitmap, bool> callback = obj as Func<Bitmap, bool>;
				if (callback != null)
					onCustomizeBitmap = callback;
			}

			return null;
		}

		/// <summary>
		/// Closes this instance.
		/// </summary>
		public virtual void Close()
		{
			// Closes the current reader and then every queued reader. The queue ends up empty, but
			// currentReader is not cleared.
			logger.Trace("Close()");

			if (currentReader != null)
				currentReader.Close();

			if (readersQueue != null && readersQueue.Count > 0)
			{
				FrameReader reader;

				do
				{
					reader = readersQueue.Dequeue();
					if (reader != null)
						reader.Close();

				} while (readersQueue.Count > 0);
			}
		}

		/// <summary>
		/// Rectangle in which the image will be readed
		/// </summary>
		public virtual Rectangle Rect
		{
			get { return rect; }
		}

		/// <summary>
		/// Gets total time.
		/// </summary>
		public virtual double TotalTime
		{
			get { return totalTime; }
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
