/*
 * Renders an EEG export into a video file. Launch turns the requested intervals into ticks and
 * builds an EEG frame source sized to the first video encoder of the export profile. It may also
 * add overlay sources for media tracks 1 and 2 and a logo. It then runs the video maker on a task
 * that starts only after a modal progress dialog is shown, and it reports the outcome through
 * ErrorCode. GetVideoSource builds an overlay from the session's media segments, and
 * OnCustomizeBitmap stamps an error label on frames whose Tag carries a nonzero code.
 * PostProcessData clears the header and footer texts after an export.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using NLog;

using Addin = Nostrum;
using Microsoft.Win32;

using Ralvidor.Converters;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommandManagement;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView;

using CommonData = Ralvidor.CommonData;
using Strings = Ralvidor.EEG9.Properties.Resources;

using MediaLibraryContracts;
using Ralvidor.EEG9.Media;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Процессор выгрузки в файлы различных форматов
	/// </summary>
	public class ExportDataProcessorVideo : DataProcessor
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		// Имя выходного файла
		private string FileName;
		// Сессия
		private Session session;
		// Параметры выгрузки
		private ExportTypeParametersVideo exportParameters;
		// Формат Файла выгрузки
		private GARLARADocument garlaraDocument;
		// Список интервалов обработки
		private List<ProcessTickInterval> ProcIntervalList;
		// Режим интервалов обработки
		private IntervalMode intervalmode;

		private IVideoMaker videoMaker;

		/// <summary>
		/// Parameters of any type other than ExportTypeParametersVideo make this cast throw
		/// InvalidCastException.
		/// </summary>
		public ExportDataProcessorVideo(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument document)
		{
			this.FileName = FileName;
			this.session = session;
			this.exportParameters = (ExportTypeParametersVideo)ExportParameters;
			this.garlaraDocument = document;
		}

		/// <summary>
		/// Запуск процесса выгрузки данных
		/// </summary>
		public bool Launch(List<ProcessTickInterval> ProcIntervalList, IntervalMode intervalmode, string Title)
		{
			// Returns true only when ErrorCode is NoError; exceptions from the rendering setup are
			// logged and reported as a data processing error.
			logger.Trace("Launch(...)");

			// An active document form is assumed to exist here. If its controller has no
			// ARTSHOWALL command, this step is skipped.
			var lForm = Program.FormManager.ActiveDocumentForm;
			var cmd = lForm.controller["ARTSHOWALL"];
			if (cmd != null)
			{
				cmd.Execute();
			}

			this.ProcIntervalList = ProcIntervalList;
			this.intervalmode = intervalmode;

			// ProcessTickIntervals writes its result into ErrorCode through the ref argument, and
			// rendering happens only if that result is NoError.
			var intervals = DataProcessManager.ProcessTickIntervals(session, ProcIntervalList, intervalmode, false, ref this.ErrorCode);
			if (this.ErrorCode == EEG9ErrorCode.NoError)
			{
				var eegWindow = Program.FormManager.ActiveDocumentForm.GetOriginalEegWindow(session);

				var stopWatch = System.Diagnostics.Stopwatch.StartNew();

				try
				{
					// The maker is created on the first call and reused by later Launch calls. If
					// the factory yields null, the error branch below sets DataProcessingError.
					if (videoMaker == null)
					{
						videoMaker = MediaCore.Factory.Create<IVideoMaker>();
					}

					if (videoMaker != null)
					{
						var profile = exportParameters.GetCurrentOrFirstProfile();
						// The first VideoEncoderDescription in the profile sets the output size
						// and frame rate. If there is none, encoder is null, and the resulting
						// exception is caught by the outer catch and reported as
						// DataProcessingError.
						var encoder = profile.EncoderList.OfType<VideoEncoderDescription>().FirstOrDefault();
						var rect = new Rectangle(0, 0, encoder.ResolutionWidth, encoder.ResolutionHeight);

						string header = exportParameters.HeaderText;
						// A header or footer band is created only for non-empty text, and null
						// means no band is drawn.
						VideoHeaderFooter exportHeader = null;
						if (!string.IsNullOrEmpty(header))
						{
							exportHeader = new VideoHeaderFooter()
							{
								Text = header
							};
						}

						string footer = exportParameters.FooterText;
						VideoHeaderFooter exportFooter = null;
						if (!string.IsNullOrEmpty(footer))
						{
							exportFooter = new VideoHeaderFooter()
							{
								Text = footer
							};
						}

						bool drawDebug = exportParameters.DrawTimeInfo;

						var parameters = new EEGVideoSrcParams()
						{
							FrameWindow = eegWindow,
							Intervals = intervals,
							IsPrimary = true,
							Rect = rect,
							PixFmt = PixelFormat.Format32bppArgb,
							DrawTimeInfo = drawDebug,
							Header = exportHeader,
							Footer = exportFooter
						};

						var eegSrc = new EegVideoSource();
						eegSrc.Setup(parameters);

						var fileFormat = new VideoContext()
						{
							Width = encoder.ResolutionWidth,
							Height = encoder.ResolutionHeight,
							FrameRate = encoder.FrameRate
						};

						var fwSize = new Size(eegSrc.FrameRect.Width, eegSrc.FrameRect.Height);
						var params2 = new FrameExtractParameters()
						{
							FrameSize = fwSize,
							DerivationPanelEnabled = true,
							ScaleMarkEnabled = false,
							HideMarkers = false,
							HideEpoches = true
						};

						// With all margins at zero, the overlays sit flush against the top and
						// right edges.
						int sideMargin = 0;
						int margin = 0;
						int bottomMargin = 0;

						double koef = exportParameters.OverlayScaleCoef;

						// For a 1920x1080 encoder and a coefficient of 0.25, each overlay is
						// 480x270, so rect1 starts at X = 1920 - 480 = 1440, Y = 0.
						int videoWidth = (int)(encoder.ResolutionWidth * koef);
						int videoHeight = (int)(encoder.ResolutionHeight * koef);

						Rectangle rect1 = new Rectangle()
						{
							X = rect.Width - videoWidth - sideMargin,
							Y = margin,
							Width = videoWidth,
							Height = videoHeight,
						};

						// If video 1 is hidden, video 2 takes the top slot. Otherwise it is
						// stacked directly below, at Y = 0 + 270 + 0 = 270 in the example above.
						Rectangle rect2 = rect1;

						IVideoFrameSource videoSrc1 = null;
						if (exportParameters.ShowVideo1)
						{
							videoSrc1 = this.GetVideoSource(1, rect1, drawDebug);
							rect2 = new Rectangle()
							{
								X = rect1.X,
								Y = rect1.Y + rect1.Height + margin,
								Width = rect1.Width,
								Height = rect1.Height,
							};
						}

						IVideoFrameSource videoSrc2 = null;
						if (exportParameters.ShowVideo2)
						{
							videoSrc2 = this.GetVideoSource(2, rect2, drawDebug);
						}

						IVideoFrameSource logoSrc = null;

						// A logo failure is logged and the export goes on without a logo.
						try
						{
							if (exportParameters.ShowLogo)
							{
								logoSrc = new LogoSource(Properties.Resources.RalvidorLogo);

								// The logo takes an eighth of each dimension in the bottom-right
								// corner, so 1920x1080 gives a 240x135 logo at (1680, 945).
								int width = encoder.ResolutionWidth / 8;
								int height = encoder.ResolutionHeight / 8;

								int x = rect.Width - width - sideMargin;
								int y = rect.Height - height - bottomMargin;

								Rectangle logoRect = new Rectangle(x, y, width, height);
								logoSrc.Init(false, logoRect, PixelFormat.Format32bppArgb);
							}
						}
						catch(Exception ex)
						{
							logger.Error(ex);
							if (logoSrc != null)
							{
								logoSrc.Close();
								logoSrc = null;
							}
						}

						try
						{
							// Frame extraction is started here and always stopped in the finally
							// below, whatever the outcome.
							eegWindow.FrameExtractStart(params2);

							var progressForm = new ProgressFormEx();
							progressForm.CloseEnabled = true;

							var form = progressForm;

							IProgressAffordable progress = (IProgressAffordable)form;
							ProgressOptions progressOptions = ProgressOptions.AutoClosingOn |
								ProgressOptions.ShowAnimation | ProgressOptions.ShowButtonCancel |
								ProgressOptions.ShowCaption | ProgressOptions.ShowCloseButton |
								ProgressOptions.ShowMessageArea;

							progress.InitializeEx(Strings.Export_ExportToVideo_Caption, progressOptions);
							progress.UpdateProgressText(FileName);

							bool isCanceled = false;

							// The progress value can arrive off the UI thread, so it is marshalled
							// through Invoke when needed. It is treated as a percentage from 0 to
							// 100.
							videoMaker.ProgressChanged += (p) =>
							{
								if (form != null)
								{
									if (form.InvokeRequired)
									{
										form.Invoke(new Action(() => {
											progress.UpdateProgressValues(p, 0, 100);
										}));
									}
									else
									{
										progress.UpdateProgressValues(p, 0, 100);
									}
								}
							};

							// The lambda is declared as null first so that its body can call
							// itself, and it walks the chain down to the innermost exception.
							Func<Exception, Exception> getInnerException = null;

							getInnerException = (ex) =>
							{
								return ex.InnerException != null
								? getInnerException.Invoke(ex.InnerException)
								: ex;
							};

							var ctSource = new CancellationTokenSource();
							var ct = ctSource.Token;

							// The task is created without being started and begins only in Shown,
							// so the dialog is already visible and modal while the video is
							// produced.
							var videoMakerTask = new System.Threading.Tasks.Task((t) =>
							{
								try
								{
									videoMaker.Init(eegSrc, this.FileName, fileFormat);

									if (videoSrc1 != null)
									{
										videoMaker.AddSource(videoSrc1);
									}

									if (videoSrc2 != null)
									{
										videoMaker.AddSource(videoSrc2);
									}

									if (logoSrc != null)
									{
										videoMaker.AddSource(logoSrc);
									}

									videoMaker.Process();
								}
								finally
								{
									// The maker is closed even when Init or Process throws or is
									// cancelled.
									videoMaker.Close();
								}
							}, ct);

							// The continuation runs on the UI context captured here, so the form
							// is closed on its own thread whether the task succeeded, failed or
							// was cancelled.
							videoMakerTask.ContinueWith((t) =>
							{
								if (form != null)
								{
									form.Close();
								}
							}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

							form.Shown += (object o, System.EventArgs a) => {
								videoMakerTask.Start();
							};

							// Cancel only marks the flag and requests closing, and the FormClosing
							// handler below turns that request into videoMaker.Cancel.
							progressForm.buttonCancel.Click += (object o1, System.EventArgs a) => {
								isCanceled = true;
								form.Close();
							};

							// Until the task ends (also while it is still queued), closing is
							// refused and cancellation is requested instead; the continuation
							// closes the form once the task ends.
							form.FormClosing += (object o2, System.Windows.Forms.FormClosingEventArgs a) => {
								if (!videoMakerTask.IsCompleted)
								{
									a.Cancel = true;
									videoMaker.Cancel();
								}
							};

							// ShowDialog returns only after the continuation closes the form, that
							// is, after the task has ended.
							form.ShowDialog();
							form.Dispose();

							logger.Debug("Time elapsed: " + stopWatch.Elapsed.ToString());

							if (isCanceled)
							{
								// Генерация ошибки - "Операция прервана пользователем"
								this.ErrorCode = EEG9ErrorCode.UserApplicationBreak;
							}

							// A fault is checked after cancellation, so a task that both was
							// cancelled and failed is reported as DataProcessingError.
							if (videoMakerTask.IsFaulted)
							{
								var ae = videoMakerTask.Exception;
								if (ae != null)
								{
									var ex = getInnerException(ae);
									logger.Error(ex);
								}

								// Генерация ошибки - "Сбой при обработке данных"
								this.ErrorCode = EEG9ErrorCode.DataProcessingError;
							}

						}
						finally
						{
							// Stopping extraction and refreshing every view part returns the EEG
							// window to normal display after frames were rendered from it.
							eegWindow.FrameExtractStop();
							eegWindow.ComplexUpdate(
								  PlotViewUpdateMode.PvupChannelDataV1
								| PlotViewUpdateMode.PvupChannelDataV2
								| PlotViewUpdateMode.PvupMarkers
								| PlotViewUpdateMode.PvupResults
								| PlotViewUpdateMode.PvupEpoches
								| PlotViewUpdateMode.PvupChannelScalesLeft
								| PlotViewUpdateMode.PvupActsSpectr
								| PlotViewUpdateMode.PvupArchivesSpectr
								| PlotViewUpdateMode.PvupEpochesSpectr
								| PlotViewUpdateMode.PvupRhythmsSpectr,

								DashboardUpdateMode.FilterByMontageChannels
								| DashboardUpdateMode.FilterByMontageDerivations
								| DashboardUpdateMode.FilterByMontageSpectralabilities
								| DashboardUpdateMode.FilterByHypnodensityAbilities
								| DashboardUpdateMode.FilterByOtherAbilities
								| DashboardUpdateMode.FilterByiEEGAbilities
								| DashboardUpdateMode.FilterByHDAbilities
								| DashboardUpdateMode.FilterByVideo
								| DashboardUpdateMode.FilterByMarkers
								| DashboardUpdateMode.FilterByEpochs,

								DerivationsUpdateMode.InterpretationMethods
								| DerivationsUpdateMode.DerivationsShowScalePanel);

						}
					}
					else
					{
						// Генерация ошибки - "Сбой при обработке данных"
						this.ErrorCode = EEG9ErrorCode.DataProcessingError;
					}
				}
				catch(Exception ex)
				{
					// Any exception from the setup above is logged and mapped to
					// DataProcessingError instead of propagating.
					logger.Error(ex);
					// Генерация ошибки - "Сбой при обработке данных"
					this.ErrorCode = EEG9ErrorCode.DataProcessingError;
				}
			}

			return this.ErrorCode == EEG9ErrorCode.NoError;
		}
		
		// Подготовка видеоисточника для тремов
		private IVideoFrameSource GetVideoSource(int trackId, Rectangle drawArea, bool drawDebug = false)
		{
			logger.Trace("GetVideoSource(...)");

			IVideoFrameSource videoSrc = null;

			// The result is null when the session has no media info or the factory returns
			// nothing.
			var mediaInfo = this.session.Depository.MediaInfo;
			if (mediaInfo != null)
			{
				videoSrc = MediaCore.Factory.Create<IVideoFrameSource>();
				if (videoSrc != null)
				{
					List<FileSegment> files = new List<FileSegment>();

					var offsetSegments = mediaInfo.Segments;
					if (offsetSegments != null)
					{
						logger.Debug("Begin process media track " + trackId);
						// Only segments whose TrackID matches trackId go into this overlay.
						var _offsetSegments = offsetSegments.Where(s => { return s.TrackID == trackId; });
						if (_offsetSegments != null)
						{
							foreach (var seg in _offsetSegments)
							{
								// Segment bounds are converted from ticks to whole milliseconds,
								// so 2.5 s becomes 2500.
								long firstTimestamp = (long)(this.session.Parameters.TicksToSeconds(seg.ExpandedOffsetStart) * 1000);
								long lastTimestamp = (long)(this.session.Parameters.TicksToSeconds(seg.ExpandedOffsetStop) * 1000);

								var mediaPath = this.session.GetMediaPath(false, seg.CompactFileName);

								var file = new FileSegment()
								{
									FileName = mediaPath.FullFileName,
									FirstTimestamp = firstTimestamp,
									LastTimestamp = lastTimestamp,
								};

								files.Add(file);

								logger.Debug(file);
							}

							// The files are sorted by start time, so segments are passed in time
							// order whatever their order in the media info.
							files.Sort(
								(FileSegment f1, FileSegment f2) => {
									return f1.FirstTimestamp.CompareTo(f2.FirstTimestamp);
								});

							// Init comes before the commands and AddSegments calls that follow it.
							videoSrc.Init(false, drawArea, PixelFormat.Format32bppArgb);

							if (drawDebug)
							{
								videoSrc.ExecuteCommand("ShowDebugInfo", drawDebug);
							}

							// This callback lets the source pass each frame to OnCustomizeBitmap
							// before use.
							videoSrc.ExecuteCommand("OnCustomizeBitmap", new Func<Bitmap, bool>(this.OnCustomizeBitmap));

							videoSrc.AddSegments(files);
						}
					}
				}
			}

			return videoSrc;
		}

		private bool OnCustomizeBitmap(Bitmap bmp)
		{
			if (bmp != null && bmp.Tag != null)
			{
				// Tag must hold a boxed int, and any other type makes this cast throw. A code of 0
				// leaves the frame untouched.
				var code = (int)bmp.Tag;
				if (code != 0)
				{
					using (Graphics g = Graphics.FromImage(bmp))
					using (SolidBrush brush1 = new SolidBrush(Color.Red))
					{
						Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);

						string text = "Processing Error! (Code: " + code + ")";
						if (!string.IsNullOrEmpty(text))
						{
							using (Font font = new Font("Segoe UI", 12))
							using (SolidBrush brush2 = new SolidBrush(Color.Yellow))
							{
								// Measure the string
								SizeF stringRect = g.MeasureString(text, font);
								// Determine the position where to draw the string on the image
								int textX = (int)((rect.Width - stringRect.Width) / 2);
								// The label is centred, so a 640-pixel-wide frame with 200-pixel
								// text gives textX = (640 - 200) / 2 = 220.
								int textY = (int)((rect.Height - stringRect.Height) / 2);
								g.FillRectangle(brush1, textX, textY, stringRect.Width, stringRect.Height);
								g.DrawString(text, font, brush2, textX, textY);
							}
						}
					}

					// True signals that the bitmap was changed.
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The header and footer texts are cleared so that they do not carry over into the next
		/// export.
		/// </summary>
		public override bool PostProcessData()
		{
			if (exportParameters != null)
			{
				exportParameters.HeaderText = "";
				exportParameters.FooterText = "";
			}

			return base.PostProcessData();
		}

		private void ExtractFrames(EEGWindow eegwindow)
		{
			var session = eegwindow.GetBoundSession();
			if (session != null)
			{
				// Выделяем память на разделяемую битмапу
				Bitmap GlobalBmp = new Bitmap(500, 500);
				Bitmap bmp = null;

				try
				{
					var additionalHeight = 0;

					var fwSize = new Size(GlobalBmp.Width, GlobalBmp.Height - additionalHeight);

					FrameExtractParameters frameExtractParams = new FrameExtractParameters()
					{
						FrameSize = fwSize,
						DerivationPanelEnabled = true,
						ScaleMarkEnabled = false,
						HideMarkers = false,
						HideEpoches = true
					};

					eegwindow.FrameExtractStart(frameExtractParams);

					// The frame is fetched on a pool thread, while the wait and the clipboard
					// write stay on the calling thread.
					System.Threading.Tasks.Task getFrameTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
					{
						bmp = eegwindow.GetFrame(0x9c4, false);
						using (Graphics g = Graphics.FromImage(GlobalBmp))
						{
							g.DrawImageUnscaled(bmp, 0, 0);
						}

					}, System.Threading.CancellationToken.None);

					getFrameTask.Wait();

					Clipboard.SetImage(GlobalBmp);

					bmp.Dispose();
					GlobalBmp.Dispose();


				}
				finally
				{
					// As in Launch, extraction is stopped and the window refreshed even if
					// fetching the frame fails.
					eegwindow.FrameExtractStop();
					eegwindow.ComplexUpdate(
						  PlotViewUpdateMode.PvupChannelDataV1
						| PlotViewUpdateMode.PvupChannelDataV2
						| PlotViewUpdateMode.PvupMarkers
						| PlotViewUpdateMode.PvupResults
						| PlotViewUpdateMode.PvupEpoches
						| PlotViewUpdateMode.PvupChannelScalesLeft
						| PlotViewUpdateMode.PvupActsSpectr
						| PlotViewUpdateMode.PvupArchivesSpectr
						| PlotViewUpdateMode.PvupEpochesSpectr
						| PlotViewUpdateMode.PvupRhythmsSpectr,

						DashboardUpdateMode.FilterByMontageChannels
						| DashboardUpdateMode.FilterByMontageDerivations
						| DashboardUpdateMode.FilterByMontageSpectralabilities
						| DashboardUpdateMode.FilterByHypnodensityAbilities
						| DashboardUpdateMode.FilterByOtherAbilities
						| DashboardUpdateMode.FilterByiEEGAbilities
						| DashboardUpdateMode.FilterByHDAbilities
						| DashboardUpdateMode.FilterByVideo
						| DashboardUpdateMode.FilterByMarkers
						| DashboardUpdateMode.FilterByEpochs,

						DerivationsUpdateMode.InterpretationMethods | DerivationsUpdateMode.DerivationsShowScalePanel);
				}
			}
		}
	}
}
