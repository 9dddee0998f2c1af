/*
 * Imports EEG examination files into the object space through a modal wizard, creating patient,
 * examination and attachment records and copying the files into storage. StartImport wraps the
 * chosen paths as queued file objects, resolves the smart BCI module and a garlara converter, and
 * opens the wizard. ImportAll then works through every pending file on a background task, while
 * PrepareImportFile and Import handle one file at a time from the list built by PrepareFiles. Both
 * paths read patient data, optionally convert to garlara, create records, copy files, and roll
 * back on failure. Each path links the wizard's cancel button to a token and reports results
 * through ImportCompleted from a continuation on the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Xml.Linq;

using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using TaldaNor.Module.DC;
using TaldaNor.Module.BusinessObjects;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using Nostrum.XDynamicModule;

using DevExpress.ExpressApp.Utils;
using TaldaNor.Module.Win.Editors;
using DevExpress.Persistent.Base;
using static DevExpress.Persistent.Base.Tracing;
using DevExpress.ExpressApp.Win.Templates;
using System.Windows.Forms;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Common.Tools;

namespace TaldaNor.Module.Win.Controllers.Import
{
	/// <summary>
	/// Raises PropertyChanged for the four option properties so the wizard can bind to them. The
	/// batch list, the cursor fields and the wizard reference are shared between the batch path and
	/// the single-file path.
	/// </summary>
	public class ImportExaminationController : INotifyPropertyChanged
	{
		/// <summary>
		/// Group key passed with every message key to CaptionHelper.GetLocalizedText.
		/// </summary>
		public  const string LocalizationGroupId = "ImportExaminationController";
		/// <summary>
		/// The whole batch in the order given to StartImport. Pending files are picked out by
		/// status, so a status change decides whether a file is tried again. It is null until
		/// StartImport runs, so the LINQ calls over it need StartImport first.
		/// </summary>
		private List<ImportFileObj> initialFiles = null;

        /// <summary>
        /// Raised on the UI context after a run with (patient, null), (null, examination) or (null,
        /// null), depending on the mode.
        /// </summary>
        public event Action<IPatient, IExamination> ImportCompleted;

		private DevExpress.ExpressApp.IObjectSpace objectSpace = null;
		/// <summary>
		/// Created by Start or StartImport. ImportAll and Import cast it to IWizardProgress, so the
		/// form must implement that interface.
		/// </summary>
		private ImportWizardForm wizardForm = null;
		private IWizardProgress wizardProgress = null;
        /// <summary>
        /// Replaced on every StartImport by CreateConverter, so it is never null after the first
        /// StartImport.
        /// </summary>
        private IConverterModule garlaraConverter = null;
        /// <summary>
        /// Looked up once on the first StartImport and reused for later batches.
        /// </summary>
        private ISmartBciModule smartBciModule = null;
        




		private void OnImportCompleted(IPatient patient, IExamination examination)
		{
			if(ImportCompleted != null)
				ImportCompleted(patient, examination);
		}
        
		
		
		/// <summary>
		/// Runs the whole pending batch on one background task. Per file it gets the type, reads
		/// the header or garlara info, fills patient data, optionally converts, creates the patient
		/// and examination, and copies the files. A failure rolls back that file's records and the
		/// loop goes on, except after a cancellation, which ends the loop.
		/// </summary>
		public void ImportAll(bool UseDefaultPatData = false)
		{
			// A new token source per run. The cancel handler cancels it, and the token is checked
			// between stages, inside the copy loops and by the garlara conversion.
			var tokenSource = new CancellationTokenSource();
			var cancellationToken = tokenSource.Token;

			wizardProgress = (IWizardProgress)wizardForm;
			wizardProgress.CancelButtonClick +=
				(o, a) => 
				{ 
					if (tokenSource != null) 
						tokenSource.Cancel(true);
				};
			// These locals are captured by the task body and by the continuation. The continuation
			// reads them only after the task has ended.
			IPatient defaultPatient = null;
			IPatient currentPatient = null;
			IExamination currentExamination = null;
			bool IsCanceled = false;
			bool IsFaulted = false;
			// This overload takes Action<object>, so the token arrives as the unused state
			// argument. The body works with the captured cancellationToken variable instead.
			var t = new Task(
				(token) => 
				{
					// In Default mode one shared patient is resolved before the loop. The code
					// first looks for an exact match on name, gender and birthday, then creates a
					// new patient from defaultPatInfo. Every file in the run is attached to that
					// patient.
					if (ProcessingMode == FilesProcessingMode.Default)
					{
						if (defaultPatient == null)
							defaultPatient = FindPatientObject(defaultPatInfo);
						if (defaultPatient == null)
							defaultPatient = CreatePatientObject(defaultPatInfo);
					}

					// A deferred query. Count() evaluates it once for the counter, and the foreach
					// evaluates it again lazily. Files left NotValidPatData by an earlier pass are
					// included again.
					var InProgressFiles = initialFiles.Where(file => 
						file.Status == FileObjStatus.InProgress ||
						file.Status == FileObjStatus.Register ||
						file.Status == FileObjStatus.InQueue ||
						file.Status == FileObjStatus.NotValidPatData);
                    var inProgressFilesCount = InProgressFiles.Count();
					var CurrentFileIndex = 0;
					var lastPercent = 0;
					
					foreach (var file in InProgressFiles)
					{
						// IsCanceled is set by the catch of the previous file. The check runs
						// before the reset below, so a cancellation ends the loop right after the
						// cancelled file.
						if (IsCanceled) break;
                        file.FileType = smartBciModule.GetFileType(file.InitialFile);
						var FileProcessingMessage = CaptionHelper.GetLocalizedText(LocalizationGroupId, "FileProcessing_Text") + " " + Path.GetFileName(file.InitialFile);
						wizardProgress.SetTotalProgressLabel(FileProcessingMessage);
                        var counterLabel = string.Format("({0}/{1})", CurrentFileIndex + 1, inProgressFilesCount);
						wizardProgress.SetTotalCounterLabel(counterLabel);
						// Overall percent before this file starts. With 3 files, index 0 gives 0,
						// which equals lastPercent, so nothing is sent. Index 1 gives 33 and index
						// 2 gives 66. The continuation sends the final 100.
						var currentPercent = (int)(CurrentFileIndex * 100.0 / inProgressFilesCount);
						if (lastPercent != currentPercent)
						{
							lastPercent = currentPercent;
							wizardProgress.TotalProgressChanged(lastPercent);
						}
						wizardProgress.CurrentProgressChanged(0);

						// Reset per file, so the continuation only sees a fault raised by the last
						// processed file.
						IsCanceled = false;
						IsFaulted = false;

						// Cleared so that the rollback in the catch only targets objects created
						// for this file.
						currentPatient = null;
						currentExamination = null;
						try
						{
                            // Non-garlara files need a dynamic module that can read their header;
                            // garlara files are read through smartBciModule instead.
                            if (file.FileType != EEGFileType.garlara)
                            {
                                // Computed before the module lookup, but only used when
                                // ConvertToGarlaraFlag is set.
                                var isSupportedFormat = garlaraConverter.IsSupportedFormat(file.InitialFile);

							    var DynamicModule = GetModuleByFileName(file.InitialFile);

							    // No module claims the extension. The file is marked, an error is
							    // shown, and continue moves to the next file. The finally block
							    // still advances the index.
							    if (DynamicModule == null)
							    {
								    file.Status = FileObjStatus.NotSupportedFormat;
								    wizardForm.ShowError(CaptionHelper.GetLocalizedText(LocalizationGroupId, "ErrorText_NotSupportedFormat") + file.InitialFile, "");
								    continue;
							    }
							    // Null when the module's GetPatData verb throws or returns
							    // something that is not an XElement.
							    var FileHeader = GetFileHeader(DynamicModule, file.InitialFile);
							    if (FileHeader == null)
							    {
								    file.Status = FileObjStatus.HeaderCorrupted;
								    wizardForm.ShowError(
									    CaptionHelper.GetLocalizedText(
										    LocalizationGroupId,
										    "ErrorText_NotSupportedOrCorrupted") + file.InitialFile, "");
								    continue;
							    }
							    if (!file.Setup(FileHeader))
							    {
								    file.Status = FileObjStatus.HeaderCorrupted;
								    wizardForm.ShowError(
										CaptionHelper.GetLocalizedText(
											LocalizationGroupId,
											"ErrorText_NotSupportedOrCorrupted") + file.InitialFile, "");
								    continue;
							    }

							    // The shared default patient's identity overwrites the header
							    // values, so the validity check below tests the default patient's
							    // data.
							    if (ProcessingMode == FilesProcessingMode.Default)
							    {
								    currentPatient = defaultPatient;
								    file.PatInfo.FirstName = currentPatient.FirstName;
								    file.PatInfo.LastName = currentPatient.LastName;
								    file.PatInfo.Gender = currentPatient.Gender;
								    file.PatInfo.BirthDate = currentPatient.Birthday;
							    }
							    // Invalid patient data is not shown as an error. The file keeps a
							    // pending status, so a later pass built by PrepareFiles picks it
							    // up again.
							    if (!file.PatInfo.IsValid())
							    {
								    file.Status = FileObjStatus.NotValidPatData;

								    continue;
							    }
							    // Conversion only runs when the user flag is set and the converter
							    // accepts the file. A null or empty result sets ConversionFailed
							    // but the import goes on with the original file, because
							    // UseProcessedFile stays false.
							    if (ConvertToGarlaraFlag)
							    {
								    if (isSupportedFormat)
								    {
									    wizardProgress.CurrentProgressChanged(0);
									    wizardProgress.SetCurrentProgressDescriptionLabel(
										    CaptionHelper.GetLocalizedText(LocalizationGroupId, "WizardProgress_DescriptionLabel_Convertation"));
									    var outputFileName = garlaraConverter.Convert(file.InitialFile);
									    wizardProgress.CurrentProgressChanged(100);
									    if (!String.IsNullOrEmpty(outputFileName))
									    {
										    file.ProcessedFile = outputFileName;
										    file.UseProcessedFile = true;
									    }
									    else
									    {
										    file.ConversionFailed = true;
									    }
								    }
							    }
                            }
                            else
                            {
                                // The returned module is not used. Garlara data is read through
                                // smartBciModule on the next line.
                                GetModuleByAssociationAttributeFileExtension("garlara");
								var pathData = smartBciModule.GetFileInfo(file.InitialFile);
								var rawPatientData = pathData.PatientData;
								var rawExaminationData = pathData.ExaminationData;
								var rawFullName = rawPatientData.FullName;
								var patientInfo = new PatientInfo();
								if(String.IsNullOrEmpty(rawFullName) == false)
								{
									// Only spaces are trimmed, and empty entries from repeated
									// spaces are dropped, so "Ivanov  Ivan" with two spaces
									// yields two parts.
									var _FullName = rawFullName.TrimStart(' ').TrimEnd(' ');
									var names = _FullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
									if(names != null)
									{
										// Three parts map to last, first and middle name, and two
										// parts to last and first name. Any other count puts the
										// whole trimmed string into LastName, so "A B C D" becomes
										// LastName "A B C D".
										if(names.Length == 3)
										{
											patientInfo.LastName = names[0];
											patientInfo.FirstName = names[1];
											patientInfo.MiddleName = names[2];
										}
										else if(names.Length == 2)
										{
											patientInfo.LastName = names[0];
											patientInfo.FirstName = names[1];
										}
										else
											patientInfo.LastName = _FullName;
									}
								}
								DomainComponents.Common.Gender gender = DomainComponents.Common.Gender.Unknown;
								var rawGender = rawPatientData.Gender;
								if(string.IsNullOrEmpty(rawGender) == false)
								{
									// Only the lowercased first character counts. "Male" gives 'm'
									// and so Male, "2" gives Female, and anything else stays
									// Unknown.
									var genderCh = rawGender.ToLower()[0];
									if(new char[]{'1', 'm', 'м'}.Any(ch => genderCh == ch))
										gender = DomainComponents.Common.Gender.Male;
									else 
									if(new char[]{'2', 'f', 'ж'}.Any(ch => genderCh == ch))
										gender = DomainComponents.Common.Gender.Female;
								}
								patientInfo.Gender = gender;
								patientInfo.BirthDate = rawPatientData.DOB;
								file.StartTime = rawExaminationData.TimeStart;
								file.PatInfo = patientInfo;
								// The garlara branch fills the file object directly instead of
								// calling Setup, so method code, empty media and session lists and
								// the InProgress status are assigned here.
								file.MethodCode = 65538;
								file.MediaSegments = new List<string>();
								file.Sessions = new List<SessionObj>();
								file.Status = FileObjStatus.InProgress;
								if (ProcessingMode == FilesProcessingMode.Default)
									currentPatient = defaultPatient;

								// A new GUID file name in a temp subfolder gives each conversion
								// its own output file.
								var ConvertOutputFileName = string.Format("{0}.{1}", Guid.NewGuid(), "garlara");
								var ConvertOutputFilePath = Path.Combine(Path.GetTempPath(), "Plugin.EEGStudio.Win.Converters");
								var ConvertOutputFileFullName = Path.Combine(ConvertOutputFilePath, ConvertOutputFileName);

								Action<int> proc = _p => wizardProgress.CurrentProgressChanged(_p);

								wizardProgress.SetCurrentProgressDescriptionLabel("Convertation to garlara...");
                                // The returned task is started here and then waited on, so this
                                // worker thread blocks until the conversion ends. Progress
                                // percentages go straight to the current bar.
                                var _task = smartBciModule.ConvertToGarlara(file.InitialFile, ConvertOutputFileFullName, cancellationToken, proc);
								_task.Start();
								try
								{
									_task.Wait();
								}
								catch (AggregateException)
								{
									// If cancellation was requested, the wait failure is rethrown
									// as OperationCanceledException, so the catch below marks the
									// file Cancelled. Otherwise the AggregateException is rethrown
									// and the file counts as Faulted.
									cancellationToken.ThrowIfCancellationRequested();
									throw;
								}

								// A result of 0 counts as success. Any other value sets
								// ConversionFailed and the original file is imported.
								var result = (uint)0;
								if(!_task.IsCanceled && !_task.IsFaulted)
									result = _task.Result;
								// If a cancellation arrives after the conversion has finished,
								// only a message is shown here. The checkpoint that follows then
								// throws.
								if(!cancellationToken.IsCancellationRequested)
								{
									if(result == 0)
									{
										file.ProcessedFile = ConvertOutputFileFullName;
										file.UseProcessedFile = true;
									}
									else
									{
										file.ConversionFailed = true;
										wizardForm.ShowError(CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportWizard_ErrorText_ConvertationError"), "");
									}
								}
								else
								{
									wizardForm.ShowError(@"Convertation cancelled...", "");
								}
                            }
                            
							// Last cancellation checkpoint before any database records are created
							// for this file.
							if (cancellationToken.IsCancellationRequested)
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                            }

							wizardProgress.CurrentProgressChanged(0);
							wizardProgress.SetCurrentProgressDescriptionLabel(
								CaptionHelper.GetLocalizedText(LocalizationGroupId, "WizardProgress_DescriptionLabel_Import"));

							// Outside Default mode the patient is always created from the file's
							// data, and the file is flagged IsNewPatient.
							if (currentPatient == null)
							{
								currentPatient = CreatePatientObject(file.PatInfo);
								file.PatInfo.IsNewPatient = true;
							}
							
							// CreateExaminationObject commits and assigns the stored file name and
							// path. The copy that follows needs them, so this order must stay.
							currentExamination = CreateExaminationObject(file, currentPatient);

							CopyExaminationFiles(currentExamination, file, cancellationToken, wizardProgress);

							// Success is set only after the main file and all attachments have
							// been copied.
							file.Status = FileObjStatus.Success;
						}
						catch (Exception ex)
						{
                            Tracer.LogError(ex.Message);
							if (ex is OperationCanceledException)
							{
								IsCanceled = true;
								file.Status = FileObjStatus.Cancelled;
							}
							else
							{
								IsFaulted = true;
								file.Status = FileObjStatus.Faulted;
							}
							// Rolls back this file's records. The shared default patient is kept
							// in Default mode. Any errors from the rollback are swallowed so the
							// loop can go on.
							try
							{
								if (ProcessingMode != FilesProcessingMode.Default)
									objectSpace.Delete(currentPatient);
								objectSpace.Delete(currentExamination);
								objectSpace.CommitChanges();
							}
							catch (Exception) { }
						}
						finally
						{
							// Runs for continue and exceptions too, so the counter and percent
							// always advance.
							CurrentFileIndex++;
						}
					}
				},
				cancellationToken);
			// The continuation runs on the synchronization context captured when ImportAll was
			// called, so ImportAll must be called from a thread that has one, such as the WinForms
			// UI thread. Without options it runs whether the task succeeded or not.
			t.ContinueWith(task =>
			{
				wizardProgress.TotalProgressChanged(100);
				if (IsCanceled || IsFaulted)
				{
					if (IsCanceled)
					{
						// After a cancellation, files still queued, registered or waiting for
						// patient data are marked Cancelled. Files already given a final status
						// keep it.
						initialFiles
							.Where(
								file =>
								file.Status == FileObjStatus.Register ||
								file.Status == FileObjStatus.InQueue ||
								file.Status == FileObjStatus.NotValidPatData)
							.ToList()
							.ForEach(file => file.Status = FileObjStatus.Cancelled);
					}
				}
				// Default mode reports the shared patient and Auto reports nulls. Any other mode
				// raises no event.
				if (ProcessingMode == FilesProcessingMode.Default)
					OnImportCompleted(defaultPatient, null);
				else
					if (ProcessingMode == FilesProcessingMode.Auto)
					{
						OnImportCompleted(null, null);
					}
				if (wizardProgress != null)
				{
					wizardProgress.End();
				}
			},
				TaskScheduler.FromCurrentSynchronizationContext()
			);
			// Begin runs before Start, so the wizard is in progress state before the first
			// progress call from the task.
			wizardProgress.Begin();
			t.Start();

		}
		
		/// <summary>
		/// Patient data for Default mode. ImportAll uses it both to look up and to create the
		/// shared patient. The constructor starts it from PatientInfo.Create(null).
		/// </summary>
		public PatientInfo defaultPatInfo { get; private set; }

		public ImportExaminationController(IObjectSpace objSpace)
		{
			objectSpace = objSpace;
			defaultPatInfo = PatientInfo.Create(null);
		}

		/// <summary>
		/// Opens the wizard modally without preparing files or modules, and blocks until it closes.
		/// </summary>
		public void Start()
		{
			wizardForm = new ImportWizardForm(this);
			wizardForm.ShowDialog();
		}

		/// <summary>
		/// Sets up a fresh batch: files are wrapped and filtered, defaults are set to new patient,
		/// Auto mode and convert-to-garlara, and the modal wizard is opened.
		/// </summary>
		public void StartImport(IEnumerable<string> ImportFiles)
		{
			// The chosen files wait in the queue that ImportAll and PrepareFiles take their files from.
			initialFiles = ImportFiles.Select(FileName => new ImportFileObj(FileName) { Status = FileObjStatus.InQueue }).ToList();
			// Builds InProgressFiles and resets the cursor before the modes are set. Every file is
			// still InQueue at this point, so all of them are included.
			PrepareFiles();
			ConvertToGarlaraFlag = true;
			AddingMode = FileAddingMode.ToNewPatient;
			ProcessingMode = FilesProcessingMode.Auto;
			// Resolved once, as the first enumerated module that implements ISmartBciModule.
			if (smartBciModule == null)
			{
				smartBciModule = WindowsFormsModule.dynamicModuleManager.EnumModules().OfType<ISmartBciModule>().FirstOrDefault();
				smartBciModule.Setup(null);
			}
            // CreateConverter never returns null; it falls back to EmptyConverter when no module
            // claims ".garlara".
            garlaraConverter = CreateConverter(".garlara");
			// Setup is called on each new converter before the wizard opens.
			garlaraConverter.Setup();

			// ShowDialog blocks the caller until the wizard closes.
			wizardForm = new ImportWizardForm(this);
			wizardForm.ShowDialog();
		}

		
		/// <summary>
		/// Asks the module's GetPatData verb for the header. Any exception is logged and turned
		/// into null, so callers only need to check for null.
		/// </summary>
		private XElement GetFileHeader(IDynamicModule DynamicModule, string FileFullName)
		{
			XElement result = null;
			try
			{
				result = DynamicModule.DoVerb(VerboseCommand.GetPatData, FileFullName) as XElement;
			}
			catch (Exception ex)
			{
				
                Tracer.LogError(ex);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// The cast needs an XPO object space whose collection is an XPCollection.
		/// </summary>
		public XPCollection GetPatientCollection()
		{
            return (XPCollection)objectSpace.CreateCollection(typeof(IPatient));
			
		}
		/// <summary>
		/// Needs objectSpace to be an XPObjectSpace, whose Session backs the server-mode source.
		/// </summary>
		public XPServerCollectionSource GetPatientServerCollection()
		{
			var result = new XPServerCollectionSource((objectSpace as XPObjectSpace).Session, typeof(IPatient));
			return result;
		}
		

		/// <summary>
		/// Exact match on first name, last name, gender and birthday. Middle name is not compared.
		/// Returns null when nothing matches.
		/// </summary>
		private IPatient FindPatientObject(PatientInfo PatInfo)
		{

			CriteriaOperator c = CriteriaOperator.And(
				new BinaryOperator("FirstName", PatInfo.FirstName),
				new BinaryOperator("LastName", PatInfo.LastName),
				new BinaryOperator("Gender", PatInfo.Gender),
				new BinaryOperator("Birthday", PatInfo.BirthDate));
			var patient = objectSpace.FindObject<IPatient>(c);
			return patient;
		}
		/// <summary>
		/// Creates an uncommitted patient from every mapped PatientInfo field. It is saved by the
		/// first commit in CreateExaminationObject.
		/// </summary>
		private IPatient CreatePatientObject(PatientInfo PatInfo)
		{
			var patient = objectSpace.CreateObject<IPatient>();
			patient.FirstName = PatInfo.FirstName;
			patient.LastName = PatInfo.LastName;
			patient.MiddleName = PatInfo.MiddleName;
			patient.Birthday = PatInfo.BirthDate;
			patient.Gender = PatInfo.Gender;
			patient.Address = PatInfo.Address;
			patient.SentBy = PatInfo.Direction;
			patient.JobTitle = PatInfo.Profession;
			patient.IdentifyCardInfo = PatInfo.Passport;
			patient.DiseaseHistory = PatInfo.DeceaseHistory;
			patient.Comment = PatInfo.Comment;
			patient.Diagnosis = PatInfo.Diagnose;
			patient.MainPhone = PatInfo.Phone;
			patient.ID = PatInfo.Code;
			patient.Notes = PatInfo.Notes;

			return patient;
		}

		/// <summary>
		/// Builds and commits the examination record. It copies sessions for one method code, links
		/// the patient and times, and chooses the soft type and methodic from the file that will be
		/// stored. It then loads the conclusion template, names the stored file and writes the
		/// description. It commits three times, so a failure after the first commit leaves saved
		/// records for the caller's rollback to delete.
		/// </summary>
		private IExamination CreateExaminationObject(ImportFileObj FileObj, IPatient patient)
		{
			var examination = objectSpace.CreateObject<IExamination>();
			
			var methodCode = FileObj.MethodCode;
			switch (methodCode)
			{
				// Only this method code carries sessions; the garlara path sets 65538 and empty
				// sessions, so it never enters this branch.
				case 262145:
					{
						var Sessions = FileObj.Sessions;
						if (Sessions.Count > 0)
						{
							foreach (var fileObjSession in Sessions)
							{
								var examinationSession = objectSpace.CreateObject<ExaminationSession>();
								// Each session refers to the examination's file object before that
								// object's name and path are assigned further down.
								examinationSession.ExaminationFile = examination.ExaminationFile;
								examinationSession.Id = fileObjSession.Id;
								examinationSession.SessionIndex = fileObjSession.Index;
								examinationSession.StartDate = fileObjSession.SessionStart;
								examination.Sessions.Add(examinationSession);
							}
						}
					}
					break;
			}
			examination.Patient = patient;
			
			examination.TimeStart = FileObj.StartTime;
			examination.TimeStop = FileObj.EndTime;
			
			// The soft type comes from the file that will actually be stored. After a conversion
			// this is the converted file, so its extension decides the type.
			var outputFileName = FileObj.UseProcessedFile ? FileObj.ProcessedFile : FileObj.InitialFile;

			// Guid.Empty is returned when no module claims the extension. If no soft type matches,
			// the next lookup returns null and the Methodics access throws, which the callers
			// treat as a fault and roll back.
			var softTypeId = GetSoftTypeId(outputFileName);
			var softType = objectSpace.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("[ExaminationSoftTypeId] = ?", softTypeId));
			examination.ExaminationSoftType = softType;
			
			// The methodic with the file's method code. It is null when the soft type has none
			// with that code.
			var examinationMethod = softType.Methodics.FirstOrDefault(m => m.Code == methodCode);
			examination.ExaminationMethodic = examinationMethod;

			// The record is committed before FileMoniker and CodePath are read.
			objectSpace.CommitChanges();
			
			var fileName = examination.FileMoniker;
			
			var filePath = examination.CodePath;

			#region Внесение файла заключения

			var conclusion = examination.ConclusionFile;
			var script = TaldaNor.Module.DC.OrganizationLogic.GetInstance(objectSpace);
			// The first Word template record found. Its file is opened read-only with ReadWrite
			// sharing, so it can be read while another process holds it open. It is stored under
			// the examination's moniker with the template's own extension.
			var conclusionFileName = objectSpace.FindObject<TemplateFile>(CriteriaOperator.Parse("TemplateType = ?", TemplateType.WordTemplate));
			if(conclusionFileName != null)
			{
				var path = conclusionFileName.RealFileName;
				if(File.Exists(path))
				{
					using(var fs = System.IO.File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						var ext = Path.GetExtension(path);
						var name = CommonProc.GetFileNameWithoutInvalidChars(fileName, ext);
						conclusion.LoadFromStream(filePath, name, fs);
					}
				}
			}
			#endregion

			#region Формирование имени внесенного файла

			// Stored file name = moniker + soft type extension, after CommonProc removes invalid
			// characters.
			var examFileExt = examination.ExaminationSoftType.ExaminationFileExtension;
            var cn = CommonProc.GetFileNameWithoutInvalidChars(fileName, examFileExt);
			
			examination.ExaminationFile.FileName = cn;
			examination.ExaminationFile.FilePath = filePath;
			objectSpace.CommitChanges();

			#endregion

			#region Добавление сведений о файле

			// The description holds the import time, the original path, the converted path if
			// there is one, a separator line, and the full header text.
			var dt = DateTime.Now.ToString() + Environment.NewLine;
			dt += FileObj.InitialFile + Environment.NewLine;
			if (!string.IsNullOrEmpty(FileObj.ProcessedFile))
				dt += FileObj.ProcessedFile + Environment.NewLine;
			dt += @"==================================" + Environment.NewLine;
			dt += FileObj.GetHeaderFullString();
			examination.Description = dt; 
			objectSpace.CommitChanges();
			#endregion
			return examination;

		}
		
		/// <summary>
		/// The main file is copied first; for non-garlara imports, the original is also attached when
		/// a converted copy was imported, followed by any conclusion file.
		/// </summary>
		private void CopyExaminationFiles(IExamination examination, ImportFileObj fileObj, CancellationToken token, IWizardProgress progress = null)
		{
			// Failures in the main copy propagate to the caller's rollback. CopyAttachment handles
			// its own failures.
			CopyExamination(examination, fileObj, token, progress);
            if (fileObj.FileType != EEGFileType.garlara)
            {
                if (fileObj.UseProcessedFile)
                {
                    CopyAttachment(examination, fileObj.InitialFile, token, progress);
                }
                string convFile = fileObj.ConclusionFile;
                if (!String.IsNullOrEmpty(convFile))
                {
                    CopyAttachment(examination, convFile, token, progress);
                }
            }
		}

		/// <summary>
		/// Copies the stored file, then any media segments. Segments are looked up in a folder next
		/// to the source that is named after it without its extension; for example, C:\in\rec.edf
		/// uses C:\in\rec. Segment files that do not exist are skipped. A missing folder copies
		/// nothing, and an AlternateMediaPath throws, which counts as a fault.
		/// </summary>
		private void CopyExamination(IExamination examination, ImportFileObj fileObj, CancellationToken cancellationToken, IWizardProgress progress)
		{
			var SourceFile = fileObj.UseProcessedFile ? fileObj.ProcessedFile : fileObj.InitialFile;
			var DestFile = examination.ExaminationFile.RealFileName;
			CopyFile(SourceFile, DestFile, cancellationToken, progress);
			if (fileObj.MediaSegments.Count > 0)
			{
				if (String.IsNullOrEmpty(fileObj.AlternateMediaPath))
				{
					var path = Path.GetDirectoryName(SourceFile);
					var fName = Path.GetFileNameWithoutExtension(SourceFile);
					var mediaDir = Path.Combine(path, fName);
					var mediaDirInfo = new DirectoryInfo(mediaDir);

					if(mediaDirInfo.Exists)
					{
						var mediaFiles = new List<FileInfo>();
						foreach(string _segmentFile in fileObj.MediaSegments)
						{
							var mediaSegment = Path.Combine(mediaDirInfo.FullName, _segmentFile);
							var segmentFile = new FileInfo(mediaSegment);
							if(segmentFile.Exists)
								mediaFiles.Add(segmentFile);
						}
						// The segments go to a folder next to the destination file; CopyFiles
						// builds that folder.
						CopyFiles(mediaFiles, DestFile, cancellationToken, progress);
					}

				}
				else
				{
					throw new Exception("Not supported mode!");
				}
			}
		}
		/// <summary>
		/// An attachment failure is reported and its record removed; only cancellation is rethrown,
		/// so otherwise the examination itself still counts as imported.
		/// </summary>
		private void CopyAttachment(IExamination examination, string conclusionFileName, CancellationToken cancelToken, IWizardProgress progress)
		{
			// Adds one file as an attachment under a name made unique among the examination's
			// existing attachment names. The record is committed before copying so that
			// RealFileName can be used as the target.
			progress.CurrentProgressChanged(0);
			progress.SetCurrentProgressDescriptionLabel(CaptionHelper.GetLocalizedText(LocalizationGroupId, "WizardProgress_DescriptionLabel_ImportAdditional"));
			FileSystemStoreObject attach = null;
			try
			{
				var attachNames = examination.Files.Select(x => x.FileName);
				var shortFileName = Path.GetFileName(conclusionFileName);
				var fileName = CommonProc.GetIncrName(shortFileName, attachNames);
				attach = objectSpace.CreateObject<FileSystemStoreObject>();
					attach.OwnerId = (Guid)objectSpace.GetKeyValue(examination);
					attach.FileName = fileName;
					attach.FilePath = examination.AttacmentsPath;
				objectSpace.CommitChanges();
				CopyFile(conclusionFileName, attach.RealFileName, cancelToken, progress);
			}
			catch (Exception ex)
			{
				// On failure the record is deleted and an error shown. Only cancellation is
				// rethrown.
				wizardForm.ShowError(CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportWizard_ErrorText_FileProcessingError"), "");
				objectSpace.Delete(attach);
				objectSpace.CommitChanges();
				if (ex is OperationCanceledException)
					throw;
				return;
			}
		}
		/// <summary>
		/// Copies in 1 MiB chunks, checks cancellation before each write and creates the target
		/// folder if needed. FileMode.Create replaces an existing target. The finally block closes
		/// both streams and sets the bar to 100 even after a failure.
		/// </summary>
		private void CopyFile(string sourceFile, string destinationFile, CancellationToken cancelToken, IWizardProgress progress)
		{
			Stream sourceStream = null;
			Stream destinationStream = null;

			if(progress != null)
				progress.CurrentProgressChanged(0);
			try
			{
				sourceStream = File.Open(sourceFile, FileMode.Open, FileAccess.Read);

				var dirName = Path.GetDirectoryName(destinationFile);
				if (!Directory.Exists(dirName))
				{
					Directory.CreateDirectory(dirName);
				}
				destinationStream = File.Open(destinationFile, FileMode.Create);
				var buffer = new byte[1048576]; //1 MiB buffer
				int bytesRead = 0;
				long sourceLength = sourceStream.Length;
				long total = 0;
				int percent_old = 0;
				
				progress.SetCurrentProgressDescriptionLabel(sourceFile);
				while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					if (cancelToken.IsCancellationRequested)
                    {
						cancelToken.ThrowIfCancellationRequested();
					}
					destinationStream.Write(buffer, 0, bytesRead);
					total += bytesRead;
					if (progress != null && sourceLength > 0)
					{
						// Progress is sent only when the whole percent rises. With a 250 MiB file,
						// three chunks give 300/250 = 1.2, sent as 1. An empty source sends
						// nothing until the final 100.
						int percent = (int)(total * 100.0 / sourceLength);
						if (percent > percent_old)
						{
							percent_old = percent;
							progress.CurrentProgressChanged(percent_old);
						}
					}
				}
			}
			finally
			{
				if(progress != null)
					progress.CurrentProgressChanged(100);
				if (sourceStream != null)
				{
					sourceStream.Close();
					sourceStream = null;
				}
				if (destinationStream != null)
				{
					destinationStream.Close();
					destinationStream = null;
				}
			}
		}
		/// <summary>
		/// Copies media files into a staging folder named "~" + the destination name, then moves it
		/// to the final folder. For D:\store\abc.garlara the staging folder is D:\store\~abc and
		/// the final folder D:\store\abc. The finally block deletes a leftover staging folder, so a
		/// failure or cancellation leaves no partial final folder. Directory.Move throws if the
		/// final folder already exists.
		/// </summary>
		private void CopyFiles(List<FileInfo> sourceFileInfos, string destinationFile, CancellationToken cancellationToken, IWizardProgress progress)
		{
			var path = Path.GetDirectoryName(destinationFile);
			var fName = Path.GetFileNameWithoutExtension(destinationFile);
			var OutputDirectory = Path.Combine(path, fName);
            
			var inBuildDir = Path.Combine(path, "~" + fName);
			try
			{
				if(Directory.Exists(inBuildDir) == false)
					Directory.CreateDirectory(inBuildDir);
				
				
				var percent_old = 0;
				progress.CurrentProgressChanged(percent_old);
				progress.SetCurrentProgressDescriptionLabel("Копирую дополнительные файлы...");
                
                long csize = 0;
				long fullSize = sourceFileInfos.Select(f => f.Length).Sum();
				foreach (var file in sourceFileInfos)
				{
					if (cancellationToken.IsCancellationRequested) 
					{ 
						cancellationToken.ThrowIfCancellationRequested(); 
					}
					var fileName = Path.Combine(inBuildDir, file.Name);
					FileStream sourceStream = null;
					FileStream destinationStream = null;
					try
					{
						sourceStream = File.Open(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
						// CreateNew throws if a file with the same name is already in the staging
						// folder.
						destinationStream = File.Open(fileName, FileMode.CreateNew);
						var buffer = new byte[1024];
						var bytesRead = 0;

						var totalINeed = sourceStream.Length;
						var totalCopied = 0;
                        progress.SetCurrentProgressDescriptionLabel(file.FullName);
                        while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
						{
							if (cancellationToken.IsCancellationRequested) 
							{ 
								cancellationToken.ThrowIfCancellationRequested(); 
							}
							destinationStream.Write(buffer, 0, bytesRead);
							
							csize += bytesRead;
							// The percent is cumulative over all files. With files of 600 and 400
							// bytes, the bar reads 60 when the first one ends. Division only
							// happens after bytes have been read, so fullSize is then greater than
							// zero.
							totalCopied = (int)(csize * 100.0 / fullSize);
							if (percent_old != totalCopied)
							{
								percent_old = totalCopied;
								
								progress.CurrentProgressChanged(percent_old);
							}
						}
					}
					finally
					{
						if (sourceStream != null)
						{
							sourceStream.Close();
						}
						if (destinationStream != null)
						{
							destinationStream.Close();
						}
					}
				}
				Directory.Move(inBuildDir, OutputDirectory);
				percent_old = 100;
				progress.CurrentProgressChanged(percent_old);
			}
			finally
			{
				try
				{
					if(Directory.Exists(inBuildDir))
						Directory.Delete(inBuildDir, true);
				}
				catch(Exception) {}
			}
		}
		
		/// <summary>
		/// True while any file is waiting for corrected patient data. StartSecondaryProcessing
		/// would pick these up.
		/// </summary>
		public bool NotValidPathDataFilesExist()
		{
			return initialFiles.Any(f => f.Status == FileObjStatus.NotValidPatData);
		}
		public int GetPathDataNotValidFilesCount()
		{
			return initialFiles.Count(f => f.Status == FileObjStatus.NotValidPatData);
		}
		public bool SingleFileMode()
		{
			return false;
		}

		/// <summary>
		/// Lets the converter clean up its own output.
		/// </summary>
		public void Dispose()
		{
			CleanUp();
		}
		private void CleanUp()
		{
			if (garlaraConverter != null)
				garlaraConverter.CleanUp();
		}
		/// <summary>
		/// Deletes one file if it exists. Failures are logged, not thrown.
		/// </summary>
		private void CleanUp(string FileName)
		{
			try
			{
				if (File.Exists(FileName))
					File.Delete(FileName);
			}
			catch(Exception ex)
            {
                Tracer.LogError(ex);
			}
		}
        /// <summary>
        /// Only the first module that claims the extension is tested. If that module is not an
        /// IConverterModule, EmptyConverter is used even if a later module could convert.
        /// </summary>
        private IConverterModule CreateConverter(string Extension)
        {
            var converter = GetModuleByAssociationAttributeFileExtension(Extension) as IConverterModule;
            var theConverter = (converter ?? new EmptyConverter());
            return theConverter;
        }
        
        
		/// <summary>
		/// The module lookup ignores case, but the extension is lowercased for an exact attribute
		/// compare. For "REC.EDF", a module found by ".edf" must declare ".edf" in lowercase, or
		/// Guid.Empty is returned.
		/// </summary>
		private Guid GetSoftTypeId(string FileName)
		{
			Guid result = Guid.Empty;

			var DynamicModule = GetModuleByFileName(FileName);
			var ext = Path.GetExtension(FileName).ToLower();
			if (DynamicModule != null)
			{
				result = GetAssociationAttributeIdFromModuleByFileExtension(DynamicModule, ext);
			}
			return result;
		}
		private Guid GetAssociationAttributeIdFromModuleByFileExtension(IDynamicModule module, string extension)
		{
			// Returns the OID of the first assembly-level association with exactly this extension,
			// or Guid.Empty if there is none.
			return module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).Cast<ModuleAssociationAttribute>().Where(attribute => attribute.FileExtension == extension).Select(attribute => attribute.OID).FirstOrDefault();
		}
		private IDynamicModule GetModuleByFileName(string FileName)
		{
			// Path.GetExtension keeps the dot, so ".edf" is the value searched for.
			var ext = Path.GetExtension(FileName);
            return GetModuleByAssociationAttributeFileExtension(ext);
		}
        private IDynamicModule GetModuleByAssociationAttributeFileExtension(string extension)
        {
            // The typed range variable casts every enumerated module to IDynamicModule. The first
            // module, in enumeration order, whose assembly declares the extension (ignoring case)
            // is returned.
            var modules = from IDynamicModule module in WindowsFormsModule.dynamicModuleManager.EnumModules()
						  where module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).Cast<ModuleAssociationAttribute>().Where(attribute => attribute.FileExtension.Equals(extension, StringComparison.CurrentCultureIgnoreCase)).Any()
						  select module;
            return modules.FirstOrDefault();
        }

		/// <summary>
		/// Uses the cursor fields, which GetNextFileObj has already advanced. While the first of
		/// three files is being handled, the report reads "rec.edf (1/3)".
		/// </summary>
		public string GetProgressReport()
		{
			var FileName = Path.GetFileName(currentFileObj.InitialFile);
			return string.Format("{0} ({1}/{2})", FileName, CurrentFileIndex, InProgressFiles.Count);
		}
		/// <summary>
		/// One report line per file, in batch order, whatever its status.
		/// </summary>
		public string GetFinalReport()
		{
			var report = String.Empty;
			foreach(var file in initialFiles)
			{
				report += file.GetReport() + Environment.NewLine;
			}
			return report;
		}
		public string GetCurrentReport()
		{
			return currentFileObj.GetReport();
		}
		
		private bool convertToGarlaraFlag = false;
		/// <summary>
		/// Each of these option setters raises PropertyChanged only when the value changes.
		/// </summary>
		public bool ConvertToGarlaraFlag 
		{
			get { return convertToGarlaraFlag; }
			set
			{
				if (value != convertToGarlaraFlag)
				{
					convertToGarlaraFlag = value;
					OnPropertyChanged("ConvertToGarlaraFlag");
				}
			}
		}

		private bool convertToGarlaraSupported = false;
		/// <summary>
		/// Set by PrepareImportFile from the converter's answer. Import converts a non-garlara file
		/// only when this and ConvertToGarlaraFlag are both true.
		/// </summary>
		public bool ConvertToGarlaraSupported 
		{
			get { return convertToGarlaraSupported; }
			set
			{
				if (value != convertToGarlaraSupported)
				{
					convertToGarlaraSupported = value;
					OnPropertyChanged("ConvertToGarlaraSupported");
				}
			}
		}

		private FileAddingMode addingMode = FileAddingMode.ToNewPatient;
		/// <summary>
		/// Import uses this to decide whether its rollback deletes the patient and whether the
		/// completion event reports the patient or the examination.
		/// </summary>
		public FileAddingMode AddingMode
		{
			get { return addingMode; }
			set
			{
				if (value != addingMode)
				{
					addingMode = value;
					OnPropertyChanged("AddingMode");
				}
			}
		}

		private FilesProcessingMode processingMode = FilesProcessingMode.Auto;
		/// <summary>
		/// ImportAll branches on Default versus any other value. StartImport sets Auto and
		/// StartSecondaryProcessing sets Manual.
		/// </summary>
		public FilesProcessingMode ProcessingMode 
		{
			get { return processingMode; }
			set
			{
				if (value != processingMode)
				{
					processingMode = value;
					OnPropertyChanged("ProcessingMode");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string PropertyName)
		{
			// The handler is copied first, so an unsubscribe between the null check and the call
			// cannot leave a null delegate.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(PropertyName));
		}

		/// <summary>
		/// A fixed snapshot taken by PrepareFiles. ImportAll's deferred query does not use it; only
		/// the single-file path walks it.
		/// </summary>
		private List<ImportFileObj> InProgressFiles = null;

		public ImportFileObj currentFileObj { get; private set; }

		/// <summary>
		/// Points at the next file to take. It is -1 until PrepareFiles runs.
		/// </summary>
		private int CurrentFileIndex = -1;
		/// <summary>
		/// Resets the cursor and snapshots every pending file, including files left waiting for
		/// patient data.
		/// </summary>
		public void PrepareFiles()
		{
			CurrentFileIndex = 0;
			InProgressFiles = initialFiles.Where(f => f.Status == FileObjStatus.InProgress ||
													  f.Status == FileObjStatus.Register ||
													  f.Status == FileObjStatus.InQueue ||
													  f.Status == FileObjStatus.NotValidPatData).ToList();
		}
		public bool IsLastFile()
		{
			// True once every prepared file has been taken. With 3 files, the index is 3 after the
			// third one is taken.
			return CurrentFileIndex == InProgressFiles.Count;
		}

		/// <summary>
		/// Returns the file at the cursor and advances the cursor. It returns null when the cursor
		/// is out of range, either before PrepareFiles or after the last file.
		/// </summary>
		private ImportFileObj GetNextFileObj()
		{
			ImportFileObj result = null;
			if (CurrentFileIndex >= 0 && CurrentFileIndex < InProgressFiles.Count)
			{
				result = InProgressFiles[CurrentFileIndex];
				CurrentFileIndex++;
			}
			return result;
		}

		/// <summary>
		/// Takes the next file and prepares it for Import. It returns false when no file is left,
		/// when a check fails, or when the file type is none of the handled cases, since the switch
		/// has no default.
		/// </summary>
		public bool PrepareImportFile()
		{
			bool result = false;
			
			currentFileObj = GetNextFileObj();
            
            
			if (currentFileObj == null)
				return false;
			var fileType = smartBciModule.GetFileType(currentFileObj.InitialFile);
			currentFileObj.FileType = fileType;
			switch (fileType)
			{
                case EEGFileType.edf:
                case EEGFileType.edf_2:
                case EEGFileType.brain:
                    {
				        // A failed Validate returns false and leaves the file's status as it is.
				        if (!currentFileObj.Validate())
				        {
							return false;
				        }
				        // Both flags are set from what the converter supports, so any earlier user
				        // choice is replaced for each file.
				        ConvertToGarlaraSupported = ConvertToGarlaraFlag = garlaraConverter.IsSupportedFormat(currentFileObj.InitialFile);
				        var DynamicModule = GetModuleByFileName(currentFileObj.InitialFile);
				        if (DynamicModule == null)
				        {
					        currentFileObj.Status = FileObjStatus.NotSupportedFormat;
					        return false;
				        }
				        var FileHeader = GetFileHeader(DynamicModule, currentFileObj.InitialFile);
				        if (FileHeader == null)
				        {
					        // A missing header is marked HeaderCorrupted, as ImportAll marks the
					        // same case.
					        currentFileObj.Status = FileObjStatus.HeaderCorrupted;
					        return false;
				        }
				        result = currentFileObj.Setup(FileHeader);
                        break;
                    }
                case EEGFileType.garlara:
                    GetModuleByAssociationAttributeFileExtension("garlara");
					var pathData = smartBciModule.GetFileInfo(currentFileObj.InitialFile);
					var rawPatientData = pathData.PatientData;
					var rawExaminationData = pathData.ExaminationData;
					var rawFullName = rawPatientData.FullName;
					var patientInfo = new PatientInfo();
					if(String.IsNullOrEmpty(rawFullName) == false)
					{
						var _FullName = rawFullName.TrimStart(' ').TrimEnd(' ');
						var names = _FullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						if(names != null)
						{
							if(names.Length == 3)
							{
								patientInfo.LastName = names[0];
								patientInfo.FirstName = names[1];
								patientInfo.MiddleName = names[2];
							}
							else if(names.Length == 2)
							{
								patientInfo.LastName = names[0];
								patientInfo.FirstName = names[1];
							}
							else
								patientInfo.LastName = _FullName;
						}
					}

					DomainComponents.Common.Gender gender = DomainComponents.Common.Gender.Unknown;
					var rawGender = rawPatientData.Gender;
					if(string.IsNullOrEmpty(rawGender) == false)
					{
						var genderCh = rawGender.ToLower()[0];
						if(new char[]{'1', 'm', 'м'}.Any(ch => genderCh == ch))
							gender = DomainComponents.Common.Gender.Male;
						else 
						if(new char[]{'2', 'f', 'ж'}.Any(ch => genderCh == ch))
							gender = DomainComponents.Common.Gender.Female;
					}
					patientInfo.Gender = gender;
					patientInfo.BirthDate = rawPatientData.DOB;
					currentFileObj.StartTime = rawExaminationData.TimeStart;
					currentFileObj.PatInfo = patientInfo;
					currentFileObj.MethodCode = 65538;
					currentFileObj.MediaSegments = new List<string>();
					currentFileObj.Sessions = new List<SessionObj>();
					currentFileObj.Status = FileObjStatus.InProgress;
					// For garlara files Import ignores both flags and always converts through
					// smartBciModule.
					ConvertToGarlaraSupported = ConvertToGarlaraFlag = true;
					result = true;
                    break;
            }
			return result;
		}

		/// <summary>
		/// Imports only currentFileObj, so PrepareImportFile must run first. A PatientObj that is
		/// an IPatient receives the examination; otherwise a new patient is created. StartNew
		/// queues the work right away, and Begin is called after that.
		/// </summary>
		public void Import(object PatientObj = null)
		{
			var tokenSource = new CancellationTokenSource();
			var cancellationToken = tokenSource.Token;

			wizardProgress = (IWizardProgress)wizardForm;
			wizardProgress.CancelButtonClick +=
				(o, a) => 
				{ 
					if (tokenSource != null) 
						tokenSource.Cancel(true);
				};
			var IsCanceled = false;
			var IsFaulted = false;
			
			IPatient currentPatient = null;
			IExamination currentExamination = null;
			var openMode = currentFileObj.FileType;
			var t = Task.Factory.StartNew(() => 
				{
					try
					{
						var FileProcessingMessage = CaptionHelper.GetLocalizedText(LocalizationGroupId, "FileProcessing_Text") + 
													" " + 
													Path.GetFileName(currentFileObj.InitialFile);
						wizardProgress.SetTotalProgressLabel(FileProcessingMessage);
						wizardProgress.SetTotalCounterLabel("");
                        if (currentFileObj.FileType != EEGFileType.garlara)
                        {
                            // A null or empty converter result shows an error and sets
                            // ConversionFailed. The import then goes on with the original file.
                            if (ConvertToGarlaraFlag && ConvertToGarlaraSupported)
                            {
                                wizardProgress.CurrentProgressChanged(0);
                                wizardProgress.SetCurrentProgressDescriptionLabel(
                                    CaptionHelper.GetLocalizedText(LocalizationGroupId, "WizardProgress_DescriptionLabel_Convertation"));
                                var OutputFile = garlaraConverter.Convert(currentFileObj.InitialFile);
                                if (!String.IsNullOrEmpty(OutputFile))
                                {
                                    currentFileObj.ProcessedFile = OutputFile;
                                    currentFileObj.UseProcessedFile = true;
                                }
                                else
                                {
                                    currentFileObj.ConversionFailed = true;
                                    wizardForm.ShowError(CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportWizard_ErrorText_ConvertationError"), "");
                                }

                            }
                        }
                        else
                        {
							var ConvertOutputFileName = string.Format("{0}.{1}", Guid.NewGuid(), "garlara");
							var ConvertOutputFilePath = Path.Combine(Path.GetTempPath(), "Plugin.EEGStudio.Win.Converters");
							var ConvertOutputFileFullName = Path.Combine(ConvertOutputFilePath, ConvertOutputFileName);

							Action<int> proc = _p => wizardProgress.CurrentProgressChanged(_p);

							wizardProgress.SetCurrentProgressDescriptionLabel("Convertation to garlara...");
                            var task = smartBciModule.ConvertToGarlara(currentFileObj.InitialFile, ConvertOutputFileFullName, cancellationToken, proc);
							task.Start();
							// Nothing here turns a failed wait into a cancellation. The
							// AggregateException reaches the outer catch as an ordinary exception
							// and sets IsFaulted.
							task.Wait();

							var result = (uint)0;
							if(!task.IsCanceled && !task.IsFaulted)
								result = task.Result;
							if(!cancellationToken.IsCancellationRequested)
							{
								if(result == 0)
								{
									currentFileObj.ProcessedFile = ConvertOutputFileFullName;
									currentFileObj.UseProcessedFile = true;
								}
								else
								{
									currentFileObj.ConversionFailed = true;
									wizardForm.ShowError(CaptionHelper.GetLocalizedText(LocalizationGroupId, "ImportWizard_ErrorText_ConvertationError"), "");
								}
							}
							else
							{
								wizardForm.ShowError(@"Convertation cancelled...", "");
							}
                        }
						wizardProgress.CurrentProgressChanged(0);
						wizardProgress.SetCurrentProgressDescriptionLabel(
							CaptionHelper.GetLocalizedText(LocalizationGroupId, "WizardProgress_DescriptionLabel_Import"));


						// An IPatient passed in is used as it is. Anything else, including null,
						// leads to a new patient built from the file's data.
						currentPatient = PatientObj as IPatient;
						if (currentPatient == null)
						{
							currentPatient = CreatePatientObject(currentFileObj.PatInfo);
							currentFileObj.PatInfo.IsNewPatient = true;

						}
						
						currentExamination = CreateExaminationObject(currentFileObj, currentPatient);

						CopyExaminationFiles(currentExamination, currentFileObj, cancellationToken, wizardProgress);

					}
					catch (Exception ex)
                    {
						if (ex is OperationCanceledException)
                        {
							IsCanceled = true;
						}
						else
						{
							IsFaulted = true;
						}
						// The rollback deletes the examination, and also the patient in
						// ToNewPatient mode, then commits. Unlike ImportAll, it has no guard
						// around it.
						objectSpace.Delete(currentExamination);
						if (AddingMode == FileAddingMode.ToNewPatient)
							objectSpace.Delete(currentPatient);
						objectSpace.CommitChanges();
						Tracer.LogError(ex.Message);
					}
				}, 
				cancellationToken);
			// Runs on the UI context whether the task succeeded or not. On success it reports the
			// new patient in ToNewPatient mode and the examination otherwise, then sets the file's
			// final status.
			t.ContinueWith(_ =>
			{
				if (!IsCanceled && !IsFaulted)
				{
					if (AddingMode == FileAddingMode.ToNewPatient)
					{
						OnImportCompleted(currentExamination.Patient, null);
					}
					else
					{
						OnImportCompleted(null, currentExamination);
					}
					
					currentFileObj.Status = FileObjStatus.Success;
				}
				else
				{
					currentFileObj.Status = IsCanceled ? FileObjStatus.Cancelled : FileObjStatus.Faulted;
				}
				if (wizardProgress != null)
				{
					wizardProgress.End();
				}
			},
				TaskScheduler.FromCurrentSynchronizationContext()
			);

			wizardProgress.Begin();
		}
		/// <summary>
		/// Starts a second pass in Manual mode. The rebuilt list again contains every file still
		/// pending, including files left waiting for patient data.
		/// </summary>
		public void StartSecondaryProcessing()
		{
			ProcessingMode = FilesProcessingMode.Manual;
			PrepareFiles();
		}
	}
}
