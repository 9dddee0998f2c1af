/*
 * Exports one EEG frame as a DICOM Secondary Capture image. Launch runs the document's ARTSHOWALL
 * command if one is registered, turns the requested intervals into processed intervals, and sets
 * up a frame source and the EEG window's frame extraction. It then shows a modal progress dialog
 * whose Shown event starts a background task. That task renders the frame at the start of the
 * first interval, collects patient, date and device data into a DicomInfo, and passes it to
 * CreateDicomFile. CreateDicomFile writes the pixels and tags through an EEGDicomFile. When the
 * task ends, a continuation closes the dialog, and the inherited ErrorCode becomes the result.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.CommonData.Composite;
using System.Linq;
using NLog;
using System.Windows.Forms;
using Dicom.Imaging;
using Dicom;
using Dicom.IO.Buffer;
using System.Threading.Tasks;
using System.Threading;
using Ralvidor.EEG9.Media;
using Ralvidor.SharedTypes;
using Ralvidor.EEG9.Managers;
using Ralvidor.GARLARAView;
using MediaLibraryContracts;

namespace Ralvidor.EEG9
{
	public class ExportDataProcessorDicom : DataProcessor
	{
		private string FileName;
		private Session session;
		private ExportTypeParametersDICOM exportParameters;
		private GARLARADocument garlaraDocument;

		/// <summary>
		/// The interval list and mode that the last call to Launch received.
		/// </summary>
		List<ProcessTickInterval> ProcIntervalList;
		private IntervalMode intervalmode;

		private static Logger logger = LogManager.GetCurrentClassLogger();

		public ExportDataProcessorDicom(string FileName, Session session, ExportTypeParametersBase ExportParameters, GARLARADocument document)
		{
			this.FileName = FileName;
			this.session = session;
			this.exportParameters = (ExportTypeParametersDICOM)ExportParameters;
			this.garlaraDocument = document;
		}

		/// <summary>
		/// Returns true only if ErrorCode is still NoError at the end. Cancelling, a faulted task,
		/// or any exception while setting up or showing the dialog leaves a different code.
		/// </summary>
		public bool Launch(List<ProcessTickInterval> ProcIntervalList, IntervalMode intervalmode, string Title)
		{
			logger.Trace("Launch(...)");
			DocumentForm df = Program.FormManager.ActiveDocumentForm;
			var command = df.controller["ARTSHOWALL"];
			if (command != null) command.Execute();
			this.ProcIntervalList = ProcIntervalList;
			this.intervalmode = intervalmode;
			// Fills ErrorCode by reference. The export runs only if this step reports NoError.
			var Intervals = DataProcessManager.ProcessTickIntervals(session, ProcIntervalList, intervalmode, false, ref ErrorCode);
			if (ErrorCode == EEG9ErrorCode.NoError)
			{
				var eegFrameWin = Program.FormManager.ActiveDocumentForm.GetOriginalEegWindow(session);

				var swtm = System.Diagnostics.Stopwatch.StartNew();
				try
				{
					EegFrameSource eegFrameSrc;
					{ // setup eeg draw source
						// The frame source renders into a 32-bit ARGB image sized to the export
						// width and height, and FrameRect is read from it after Setup.
						var eegParams = new EEGVideoSrcParams()
						{
							FrameWindow = eegFrameWin,
							Intervals = Intervals,
							IsPrimary = true,
							Rect = new Rectangle(0, 0, exportParameters.ImageWidth, exportParameters.ImageHeight),
							PixFmt = System.Drawing.Imaging.PixelFormat.Format32bppArgb,
						};
						eegFrameSrc = new EegFrameSource();
						eegFrameSrc.Setup(eegParams);
					}
					VideoContext videoContext = new VideoContext
					{
						Width = exportParameters.ImageWidth,
						Height = exportParameters.ImageHeight
					};
					Size frameSize = new Size(eegFrameSrc.FrameRect.Width, eegFrameSrc.FrameRect.Height);
					var frameExtParams = new FrameExtractParameters()
					{
						FrameSize = frameSize,
						DerivationPanelEnabled = true,
						ScaleMarkEnabled = false,
						HideMarkers = false,
						HideEpoches = true
					};
					try
					{
						// Frame extraction must be stopped again. The finally block below does
						// that whatever happens between.
						eegFrameWin.FrameExtractStart(frameExtParams);

						ProgressFormEx form = new ProgressFormEx()
						{
							CloseEnabled = true
						};
						IProgressAffordable formBase = form;
						ProgressOptions prOptions = ProgressOptions.StageSetNone |
													ProgressOptions.CancelButtonVisible |
													ProgressOptions.MessageVisible |
													ProgressOptions.ModalWindow |
													ProgressOptions.ShowDialog;

						formBase.InitializeEx(Strings.Export_ExportToDICOM_Caption, prOptions);
						formBase.UpdateProgressText(FileName);

						bool isCanceled = false;

						Func<Exception, Exception> getInnerException = null;
						// Walks InnerException to the deepest exception. For example, an
						// AggregateException wrapping an InvalidOperationException yields the
						// InvalidOperationException, and that exception is what gets logged.
						getInnerException = ex => ex.InnerException!= null ? getInnerException(ex.InnerException) : ex;

						CancellationTokenSource cts = new CancellationTokenSource();
						CancellationToken token = cts.Token;

						Task videoMakerTask = new Task(t =>
						{
							// Получить начало интервала
							double startSec = Double.NaN;
							// Only the first interval is used. Its Original-mode start tick is
							// converted to seconds, and that time selects the single frame to
							// export.
							var ProcInterval = ProcIntervalList.FirstOrDefault();
							if (ProcInterval != null)
							{
								var intr = ProcInterval.GetInterval(IntervalMode.Original);
								if(intr != null)
									startSec = session.Parameters.TicksToSeconds(intr.Start);
							}

							// throw exceptions here
							if (double.IsNaN(startSec))
								throw new InvalidOperationException("Invalid interval");
							
							// Зачем делать видео, если только одна картинка
							VideoFrame vframe;
							// If no frame is produced, no file is written and the task still ends
							// without a fault.
							bool result = eegFrameSrc.GetVideoFrame(startSec, out vframe);
							try
							{
								if (result)
								{
									Bitmap bmp = vframe.bitmap;
									var patInfo = garlaraDocument.GetPatientInformation();
									string patientName = patInfo.GetValue(PatInfoID.PatientName);
									if (string.IsNullOrWhiteSpace(patientName))
										patientName = CommonStrings.Pat_UnknownPatient;
									string dateOfBirth = patInfo.GetValue(PatInfoID.DateOfBirth);
									string patientGender = DicomInfo.GetGenderStr(garlaraDocument.GetPatInfoFieldValue(PatInfoID.Gender));

									// The exam date falls back in order: the patient record, then
									// the session start, then the document file's creation time.
									// DateTime.MinValue marks a missing value at each step.
									DateTime datevalue = patInfo.GetExamDate_DateTime();
									if (datevalue == DateTime.MinValue)
									{
										if (session != null)
											datevalue = session.Info.GetStartDateTime();

										if (datevalue == DateTime.MinValue)
										{
											// from file creation date 
											FileInfo fileInfo = new FileInfo(garlaraDocument.DocumentFileName);
											if (fileInfo != null)
											{
												datevalue = fileInfo.CreationTime;
											}
										}
									}

									string examDat = datevalue.ToString("dd.MM.yyyy");
									string ageString = CommonStrings.Pat_UnknownAge;
									// An age of 200 years or more, like a missing age, keeps the
									// unknown-age text.
									DateDiff ageDif = patInfo?.GetPatientAge(session);
									if (ageDif != null)
									{
										if (ageDif.Years < 200)
										{
											string yearsTypos = patInfo?.GetValue(PatInfoIDEx.AgeYearTypos);
											string monthsTypos = patInfo?.GetValue(PatInfoIDEx.AgeMonthTypos);
											ageString = ageDif.ToAgeString(
												yearsTypos,
												monthsTypos);
										}
									}

									// Stays empty when the session has no hardware information,
									// and CreateDicomFile then leaves out the device tag.
									string Device = "";
									var devInfo = session.GetMainRecentHardwareInformation();
									if (devInfo != null)
									{
										var descr = devInfo.ToDeviceDescription();
										Device = descr.GetLocalizedDeviceDescription();
									}

									DicomInfo info = new DicomInfo
									{
										Bitmap = bmp,
										ExamDate = datevalue,
										PatientName = patientName,
										PatientGender = patientGender,
										PatientAge = ageString,
										PatientDOB = dateOfBirth,
										Device = Device,
										Description = exportParameters.Descriptions
									};
									CreateDicomFile(FileName, info);
								}
							}
							finally
							{
								// The frame is disposed whether or not the file was written. The
								// bitmap taken from it is only used before this point.
								vframe?.Dispose();
							}
						}, token);

						// Runs on the synchronization context captured here, so Close is called on
						// the dialog's thread when Launch runs on the UI thread. It runs whether
						// the task succeeded or faulted.
						videoMakerTask.ContinueWith(t =>
						{
							form?.Close();
						},
						TaskScheduler.FromCurrentSynchronizationContext());

						// The task starts only after the dialog is shown, so the continuation
						// cannot close the dialog before ShowDialog has opened it.
						form.Shown += (o, a) => { videoMakerTask.Start(); };
						form.buttonCancel.Click += (o, a) =>
						{
							isCanceled = true;
							form.Close();
						};
						// A close is refused until the task ends. Cancel therefore only sets
						// isCanceled, and the dialog actually closes when the continuation runs.
						form.FormClosing += (o, a) =>
						{
							if (!videoMakerTask.IsCompleted)
								a.Cancel = true;
						};
						using (form) form.ShowDialog();

						logger.Debug("Time elapsed: " + swtm.Elapsed.ToString());

						// A cancel request only marks the result. The task itself runs to
						// completion before the dialog closes.
						if (isCanceled)
						{
							ErrorCode = EEG9ErrorCode.OperationCanceled;
						}
						if (videoMakerTask.IsFaulted)
						{
							var aggrEx = videoMakerTask.Exception;
							if (aggrEx != null)
							{
								var innerEx = getInnerException(aggrEx);
								logger.Error(innerEx);
							}
							ErrorCode = EEG9ErrorCode.FileOperationException;

						}
					}
					finally
					{
						// Extraction is stopped and the EEG window's text, montage, scale markers,
						// background, dashboard and derivations are redrawn, whether the export
						// succeeded or not.
						eegFrameWin.FrameExtractStop();
						eegFrameWin.ComplexUpdate(
							PlotViewUpdateMode.UpdateTextPositionRight |
							PlotViewUpdateMode.UpdateMontage |
							PlotViewUpdateMode.UpdateScaleMarkers |
							PlotViewUpdateMode.UpdateBackground,
							DashboardUpdateMode.UpdateAll,
							DerivationsUpdateMode.All);
					}
				}
				catch (Exception ex)
				{
					// Logged and reported as FileOperationException.
					logger.Error(ex);
					ErrorCode = EEG9ErrorCode.FileOperationException;
				}
			}
			return ErrorCode == EEG9ErrorCode.NoError;
		}

		public override bool PostProcessData()
		{
			return base.PostProcessData();
		}

		/// <summary>
		/// Converts the bitmap with BitmapToDicom into raw pixel bytes plus height and width, then
		/// builds a dataset with a newly generated SOP instance UID.
		/// </summary>
		void CreateDicomFile(string fileName, DicomInfo info)
		{
			var jpgBitmap = info.Bitmap;
			using (var bmp = BitmapToDicom.GetValidImage(jpgBitmap))
			{
				int height;
				int width;
				var bytes = BitmapToDicom.GetPixels(bmp, out height, out width);
				var pixelData = new MemoryByteBuffer(bytes);

				var dataset = new DicomDataset();

				dataset.Add(DicomTag.SOPClassUID, DicomUID.SecondaryCaptureImageStorage);

				var instanceUid = DicomUID.Generate();

				dataset.Add(DicomTag.SOPInstanceUID, instanceUid);

				// String tags are added only when non-empty and are encoded with Encoding.Default.
				// An empty field leaves its tag out of the file.
				if (!string.IsNullOrEmpty(info.PatientID))
					dataset.Add(DicomTag.PatientID, Encoding.Default, info.PatientID);

				if (!string.IsNullOrEmpty(info.PatientName))
					dataset.Add(DicomTag.PatientName, Encoding.Default, info.PatientName);

				if (!string.IsNullOrEmpty(info.Device))
					dataset.Add(DicomTag.DeviceDescription, Encoding.Default, info.Device);

				if (!string.IsNullOrEmpty(info.Description))
					dataset.Add(DicomTag.TextValue, Encoding.Default, info.Description);

				if (!string.IsNullOrEmpty(info.PatientGender))
					dataset.Add(DicomTag.PatientSex, info.PatientGender);

				// The birth date is parsed with the current culture. Text that does not parse,
				// including an empty string, leaves the tag out.
				if (DateTime.TryParse(info.PatientDOB, out var birthDate))
				{
					dataset.Add(DicomTag.PatientBirthDate, birthDate);
				}

				DateTime studyDate = info.ExamDate;
				if (studyDate != DateTime.MinValue)
				{
					// The study date and the study time both come from the same exam DateTime.
					dataset.Add(DicomTag.StudyDate, studyDate);
					dataset.Add(DicomTag.StudyTime, studyDate);
				}

				// These tags describe 8-bit unsigned RGB with three samples per pixel, interleaved
				// as RGBRGB (planar configuration 0). The bytes from GetPixels must have that
				// layout.
				dataset.Add(DicomTag.PhotometricInterpretation, PhotometricInterpretation.Rgb.Value);

				// The casts to ushort keep only the low 16 bits of each dimension.
				dataset.Add(DicomTag.Rows, (ushort)height);
				dataset.Add(DicomTag.Columns, (ushort)width);
				dataset.Add(DicomTag.BitsAllocated, (ushort)8);
				dataset.Add(DicomTag.BitsStored, (ushort)8);
				dataset.Add(DicomTag.SamplesPerPixel, (ushort)3);
				dataset.Add(DicomTag.PixelRepresentation, (ushort)0);

				dataset.Add(DicomTag.PlanarConfiguration, (ushort)0);

				// Creates the pixel data element for this dataset, and the single frame of bytes
				// is added to it.
				var dPixelData = DicomPixelData.Create(dataset, true);

				dPixelData.AddFrame(pixelData);

				var file = new EEGDicomFile(dataset);
				file.Save(fileName);
			}
		}
	}

	public class EEGDicomFile : DicomFile
	{
		public EEGDicomFile(DicomDataset dataset) 
			: base(dataset)
		{

		}

		/// <summary>
		/// After the base save logic runs, the file meta information always carries "EEGStudio" as
		/// the implementation version name, replacing any earlier value.
		/// </summary>
		protected override void OnSave()
		{
			base.OnSave();
			this.FileMetaInfo.AddOrUpdate(DicomTag.ImplementationVersionName, "EEGStudio");
		}
	}

	public class DicomInfo
	{
		public DicomInfo()
		{

		}

		// returns following validated pattern: {M,F,空}
		public static string GetGenderStr(string GenderString) 
		{
			string gender = string.Empty;
			// Null or empty input gives an empty string. Otherwise only letters are kept before
			// comparison, so "Male." becomes "Male", which matches "male" and returns "M".
			if (!string.IsNullOrEmpty(GenderString))
			{
				GenderString = new string(GenderString.Where(c => char.IsLetter(c)).ToArray());
				// The comparison ignores case under the current culture. Letters that match
				// neither list give an empty string.
				if (male.Any(m => m.Equals(GenderString, StringComparison.CurrentCultureIgnoreCase)))
				{
					gender = "M";
				}
				else if (female.Any(m => m.Equals(GenderString, StringComparison.CurrentCultureIgnoreCase)))
				{
					gender = "F";
				}
			}
			return gender;
		}

		public string ImageFile { get; set; }

		public Bitmap Bitmap { get; set; }

		public string PatientID { get; set; } = "";

		public string PatientName { get; set; } = "";

		public string PatientGender { get; set; } = "";

		public string PatientAge { get; set; } = "";
		
		public string PatientDOB { get; set; } = "";
		
		/// <summary>
		/// DateTime.MinValue marks an unknown exam date, and CreateDicomFile then omits the study
		/// date and time.
		/// </summary>
		public DateTime ExamDate { get; set; } = DateTime.MinValue;

		public string Device { get; set; } = "";
		
		public string Description { get; set; } = "";

		public static string[] male = { "м", "му", "муж", "мужской", "m", "ma" , "male" };
		
		public static string[] female = { "ж", "же", "жен", "женский", "f", "fe", "female" };
	}
}
