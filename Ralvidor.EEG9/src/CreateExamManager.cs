/*
 * Turns requests to open or create an examination into dialog-driven flows and reports to the
 * caller, through a CreateExamManagerResult, what to open next. Launch dispatches on the interface
 * mode to four flows: a simple new-case dialog, an ambulatory wizard, a biofeedback wizard, and
 * reopening an ambulatory record. Reopening restores backed-up montage and profile names, or
 * searches Smart USB drives for a matching .eeg file and imports it. The flows write their results
 * into the OpenDocumentOptions passed in and into the shared Config.Data.InputDefPar.
 * StartAmbulatoryRecord configures a multichannel device and writes montage, profile and patient
 * backups to a per-device folder, which the reopen path later reads back. The static
 * AmbExamCompleteExecute callback is set by Launch and fired after a successful import.
 */
using Elegant.Ui;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.CommonData.Composite;
using Ralvidor.Converters.Import;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.SharedTypes;
using Ralvidor.Win32API;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using MessageBox = System.Windows.Forms.MessageBox;

namespace Ralvidor.EEG9
{
	static class CreateExamManager
	{
			private const bool DebugFileSearch = true;

	#region Public Static Fields

		/// <summary>
		/// Signature of the callback that receives the patient after an ambulatory file has been
		/// imported.
		/// </summary>
		public delegate void AmbulatoryExaminationComplete( PatientInformation patinfo );
		/// <summary>
		/// Static and shared: Launch rebinds it for each AmbulatoryOpen request, and
		/// LocateAndConvertFile calls whatever is bound at that moment, so the most recent
		/// AmbulatoryOpen caller gets notified.
		/// </summary>
		public static AmbulatoryExaminationComplete AmbExamCompleteExecute = null;

	#endregion

	#region Private Static Fields

		/// <summary>
		/// While false, the read-now branch of OpenExistingAmbulatory returns
		/// OpenAmbulatoryTemporary as soon as the backups are restored, so it never reaches the
		/// file check in that branch.
		/// </summary>
		private static bool PreliminaryConnectEnabled = false;
		private static bool ReadyMessageEnabled = false;
		/// <summary>
		/// Selects the naming scheme in ConstructFileName: date plus counter when true, a random
		/// name when false.
		/// </summary>
		private static bool DetailedFileName = true;

	#endregion

	#region Public Static Methods

	/// <summary>
	/// Инструмент открытия документа или создания нового, вызываясь из DocumentForm.
	/// Конкретная реализация диктуется текущей ситуацией, переданными параметрами и настройками.
	/// В общем случае, метод может модифицировать PatInfo, желательно согласовать так, чтобы не возвращался null.
	/// </summary>
	/// <param name="interfaceMode">Обязательный параметр, который сообщает, какой функционал будет задействован при взаимодействии с пользователем, диктуя выбор алгоритмом, а также позволяет регулировать состав элементов интерфейса.</param>
	/// <param name="PatInfo">Можно передать null, если нужна только метаинформация об открываемом документе, или не заполнена практически.</param>
	/// <param name="Options">Содержит какие-либо аспекты, которые можно учесть в алгоритме. Если передан null, значит ничего учитывать не надо, сохранять дополнительно тоже не надо, значит операция "задние мысли" не подразумевает</param>
	public static CreateExamManagerResult Launch( NewExamInterfaceMode interfaceMode,
	PatientInformation PatInfo, OpenDocumentOptions Options, DocumentForm ParentDocForm )
	{
		// Each mode maps to one flow, and the flow's result goes back unchanged to the caller,
		// which decides what to open from it.
		switch( interfaceMode )
		{
			// No dialog is shown here, and neither PatInfo nor Options is touched; the caller just
			// opens a new document.
			case NewExamInterfaceMode.Absent:
			default:
			return CreateExamManagerResult.OpenNew; // Случай может быть, если мы открываем просто МДФХ документ

			case NewExamInterfaceMode.Simple:
			return CreateNewSimple( ParentDocForm, PatInfo, Options ); // Случай, возникающий когда нажали Создать файл обычного ЭЭГ в любой кнопке выбора обычного ЭЭГ

			case NewExamInterfaceMode.AmbulatoryNew: // Когда создаёт новое амбулаторное обследование
			return CreateNewAmbulatoryWizard( ParentDocForm, PatInfo, Options );

			case NewExamInterfaceMode.BiofeedbackPrimary: // Когда открывается файл ЭЭГ/КП
			case NewExamInterfaceMode.BiofeedbackSecondary: // Когда нажали Открыть файл ЭЭГ/КП
			return CreateNewBioFeedbackWizard( ParentDocForm, PatInfo, Options );

			case NewExamInterfaceMode.AmbulatoryOpen: // При нажатии на Открыть амбулаторное обследование из окна Пуск
			
			// The callback is bound before the import runs, so a successful import in
			// LocateAndConvertFile can notify this form; without a form, the previous binding is
			// cleared.
			if( ParentDocForm != null)
			{
				AmbExamCompleteExecute = new AmbulatoryExaminationComplete( ParentDocForm.AmbExaminationCompleteExecute );
			}
			else
			{
				AmbExamCompleteExecute = null;
			}

			// Uses the file name stored in the patient record, or else builds a fresh one in the
			// custom data folder, which can be null when that folder is invalid.
			string TargetFileName = GetPatientFileName( PatInfo );

			var Result = OpenExistingAmbulatory( PatInfo, TargetFileName, Options );

			return Result;
		}
	}

	#endregion

	#region Private Static Methods

		#region CreateNewSimple

		/// <summary>
		/// Shows the new-case dialog and turns its chosen examination method into a result. It
		/// returns Cancel when the dialog fails to set up or is not confirmed with OK.
		/// </summary>
		private static CreateExamManagerResult CreateNewSimple(DocumentForm docForm, PatientInformation PatInfo, OpenDocumentOptions Options)
		{
			// The constructor gets the local PatInfo by ref, so a replacement made there is seen
			// by the SetValue calls below but not by Launch's caller.
			NewCaseInformationDlg dlg = new NewCaseInformationDlg( ref PatInfo );

			bool ExaminationData_IsActive_IgnoringValidity = false;
			
			// The dialog is told whether a document window is already active; with no form this
			// stays false.
			if ( docForm != null ) ExaminationData_IsActive_IgnoringValidity = docForm.GetActiveDocumentWindow( true ) != null;

			if( dlg.SetUp( ExaminationData_IsActive_IgnoringValidity ) )
			{
				Form ActiveForm = Program.GetApplicationActiveForm( true );

				if( dlg.ShowDialog( ActiveForm ) == DialogResult.OK )
				{
					// The method id is stored in PatInfo as its integer value in text form, e.g. a
					// method whose enum value is 3 is stored as "3".
					switch( dlg.ResultMethodID )
					{
						case ExaminationMethodId.EEG:
						case ExaminationMethodId.EEG_Competition:
						default:
						{
							// The chosen method is given to Options only when options were passed.
							if ( Options != null ) Options.MethodID = dlg.ResultMethodID;
							// Net effect of this branch: PatInfo records the chosen method, while
							// Options ends up holding EEG whatever was chosen.
							PatInfo.SetValue(PatInfoIDEx.ExaminationMethodId, (( int )dlg.ResultMethodID ).ToString());
							if ( Options != null ) Options.MethodID = ExaminationMethodId.EEG; // этот хардкод нужен, если мы делаем импорт данных из дополнительных файлов - форматов. Форматом будет определяться метод исследвания, переопределяя нашествие нажатия кнопки FA
						}
						return CreateExamManagerResult.OpenNew;

						// Unlike the branch above, here both Options and PatInfo keep the method
						// that was chosen.
						case ExaminationMethodId.EEG_Biography:
						case ExaminationMethodId.EEG_BirthDataMapping:
						if ( Options != null ) Options.MethodID = dlg.ResultMethodID;
						PatInfo.SetValue(PatInfoIDEx.ExaminationMethodId, (( int )dlg.ResultMethodID).ToString());
						return CreateExamManagerResult.OpenNew;

						case ExaminationMethodId.Polysomnography:
						{
							if ( Options != null ) Options.MethodID = dlg.ResultMethodID;
							PatInfo.SetValue( PatInfoIDEx.ExaminationMethodId, (( int )dlg.ResultMethodID).ToString() );
							return CreateExamManagerResult.OpenNew;
						}

						// These methods build and open the document right here through
						// CreateNewDocumentOverride, so OK tells the caller that nothing is left
						// to open. That call uses docForm, so this path needs a form.
						case ExaminationMethodId.EEG_Active:
						case ExaminationMethodId.FunctionalTest:
						{
							CreateNewDocumentOverride( docForm, PatInfo, dlg.ResultMethodID, Options );
							return CreateExamManagerResult.OK;
						}
					}
				}
			}
				// Reached when SetUp fails or the dialog ends with anything other than OK.
				return CreateExamManagerResult.Cancel;
			}

		#endregion

		#region CreateNewAmbulatoryWizard

		/// <summary>
		/// Runs the ambulatory wizard. On OK it fills Options with the device, the exam mode and
		/// the auto-start flag, and copies the ambulatory parameter set into the current one.
		/// Options is required, because the result is written into it.
		/// </summary>
		private static CreateExamManagerResult CreateNewAmbulatoryWizard(DocumentForm ParentDocForm, PatientInformation PatInfo, OpenDocumentOptions Options)
		{
			// Обратите внимание, что данный контекст ResMan является удаляющимся
			// открывая амбулаторную съемку, мы будем загружать параметры снова

			if ( Options == null )
			{
				MessageBox.Show("CreateNewAmbulatoryWizard. FATAL: No options" );
				return CreateExamManagerResult.Cancel;
			}

			// The resource manager is built over the shared InputDefPar and profile library, so
			// changes the wizard makes to the parameters persist after this context is gone.
			var ResMan = new ResourceManager( null, Config.Data.InputDefPar, Program.CommProfileList );
			var Dialog = new WizardDlg( ParentDocForm );

			// When SetUp fails, the dialog is not shown and control falls through to the cancel
			// result below.
			if( Dialog.SetUp( WizardGlobalMode.Ambulatory, ResMan, WizardPageType.Default, PatInfo ) )
			{
				Form ActiveForm = Program.GetApplicationActiveForm( true ); // От этой формы порождается главная форма Studio, ассоциированная с ресурсами

				if( Dialog.ShowDialog( ActiveForm ) == DialogResult.OK )
				{
					// Желательно чтобы диалог сам всё прописал в Options

					var devDescr = GetActiveDeviceDescription();

					// The device found at this moment is stored in packed string form; with no
					// device the id is cleared, so no stale value from an earlier call remains.
					if( devDescr != null )
					{
						Options.DeviceIDStr = devDescr.GetPackedString();
					}
					else
						Options.DeviceIDStr = null;

					Options.ExamMode = Ralvidor.ObsaNor.SessionExaminationMode.Ambulatory;

					// Auto-start follows the configured input default, not any choice made in the
					// wizard.
					Options.SetFlagState( DocumentOptionsFlags.AutoStart, Config.Data.InputDefPar.AutoStartInput );

					// Copies the ambulatory set over the current set, so later readers of the
					// current set see what was chosen for this recording.
					Config.Data.InputDefPar.TransferSet( InputParametersSetType.Ambulatory, InputParametersSetType.Current );

					return CreateExamManagerResult.OpenAmbulatoryTemporary;
				}
			}


			// With no external application the user just returns; in any other
			// external-application mode the caller is told to quit as well.
			if ( Options.ExternalAppMode == ExternalApplicationMode.NAN )
				return CreateExamManagerResult.Cancel;
			else
				return CreateExamManagerResult.CancelAndQuit;
		}

		#endregion

		#region OpenExistingAmbulatory

		/// <summary>
		/// Reopens an ambulatory examination for the device named in the patient record. The
		/// read-now path restores backed-up montage and profile names into the current parameter
		/// set. The read-none path looks for the recorded file and imports it. A failed or refused
		/// import ends in Quit.
		/// </summary>
		private static CreateExamManagerResult OpenExistingAmbulatory(PatientInformation PatInfo, string TargetFileName, OpenDocumentOptions Options)
		{
			var DevName = PatInfo.GetValue( PatInfoIDEx.dx32Epoch );

			// Outside test mode this stays at read-now, so only the backup-restore path is taken.
			var IOResult = DeviceInterchangeIOResult.ReadNowCaptionReadNow;

			if( Program.TestModeEnabled )
			{
				var Dlg_Result = MessageBox.Show( "DEBUG. Открываем пациента\n" + PatInfo.ToString() + "\n\n\nОн записывается на приборе " + DevName + "\n\nЧто мы будем делать дальше?\n\n(Yes) Подсоединяться к прибору и мониторить данные, а дальше уже завершать или не завершать сеанс записи (После чего можно будет открыть файл). \n\n(No) Сразу пытаться открыть файл. Необходимо предварительнол подключить Smart к компьютеру, чтобы появился диск. К прибору подсоединяться уже не будем.\n\n(Cancel) Ничего не надо я ошибся, возвращаемся в базу", "ЭЭГСТУДИВА", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if ( Dlg_Result == DialogResult.Yes )
					IOResult = DeviceInterchangeIOResult.ReadNowCaptionReadNow;

				else if ( Dlg_Result == DialogResult.No)
					IOResult = DeviceInterchangeIOResult.ReadNoneCaptionReadNone;

				else
					IOResult = DeviceInterchangeIOResult.Cancel; // Отказ от чтения, но взаимодействовать нет смысла. Переходим на главный экран
			}


			// The description is rebuilt from the string stored in the patient record under
			// dx32Epoch.
			var TargetDevDesc = new DeviceDescription(DevName);

			for( ; ; )
			{
				// Each pass works on a new clone, so TargetDevDesc itself is never handed to the
				// parameter set or the importer.
				var workDescr = TargetDevDesc.Clone() as DeviceDescription;
				var NeedCheckFile = false;

				if( IOResult == DeviceInterchangeIOResult.ReadNowCaptionReadNow )
				{
					// The current parameter set, if there is one, is reset to this single device
					// with no profile or montage, so only values found in the backups can fill
					// those names.
					var ParamSet = Config.Data.InputDefPar.GetInputParametersSet( InputParametersSetType.Current, true );

					if( ParamSet != null )
					{
						ParamSet._MainDevDesc = new List<DeviceDescription>(); // могли передать прежние 
						ParamSet._MainDevDesc.Add( workDescr );
						ParamSet._CommutationProfileFileName = null;
						ParamSet._MontageFileName = null;
						
						// Fills the montage and profile names from the per-device backup folder
						// written by StartAmbulatoryRecord; without backups they stay null.
						ExtractBackUpData( ParamSet, workDescr );
					}

					if( !PreliminaryConnectEnabled )
					{
						Options.ExamMode = Ralvidor.ObsaNor.SessionExaminationMode.Ambulatory;
						return CreateExamManagerResult.OpenAmbulatoryTemporary;
					}
				}

				else if ( IOResult == DeviceInterchangeIOResult.ReadNoneCaptionReadNone )
					NeedCheckFile = true;

				else // IOResult == DeviceInterchangeIOResult.Cancel
					return CreateExamManagerResult.Quit; // Возвращаемся на главный экран
				

				// Reached with NeedCheckFile false only when the read-now branch did not return,
				// i.e. when PreliminaryConnectEnabled is true.
				if( !NeedCheckFile )
					return CreateExamManagerResult.OK;

				// Outcomes: read-none means the file was imported, so the imported document is
				// opened. A read-now answer from the error dialog restarts the loop on the backup
				// path. Anything else, such as cancel or a read error, leaves the loop and quits.
				var ConvRes = LocateAndConvertFile( PatInfo, TargetFileName, workDescr, true );
				
				if( ConvRes == DeviceInterchangeIOResult.ReadNoneCaptionReadNone )
					return CreateExamManagerResult.OpenAmbulatoryExisting;

				if( ConvRes != DeviceInterchangeIOResult.ReadNowCaptionReadNow )
					break;

				IOResult = DeviceInterchangeIOResult.ReadNowCaptionReadNow;
			}

			return CreateExamManagerResult.Quit;
		}

		#endregion

		#region LocateAndConvertFile

		/// <summary>
		/// Searches the Smart drives for the newest .eeg file whose examination UID matches the
		/// patient and imports it into the given destination. Returns ReadNoneCaptionReadNone on
		/// success, Cancel when the user cancels the import, and ReadErrorCaptionReadError
		/// otherwise. Search failures go through the error dialog, whose answer is either retried
		/// or returned as is.
		/// </summary>
		public static DeviceInterchangeIOResult LocateAndConvertFile( PatientInformation PatInfo, string PatInfoDestinationFileName, DeviceDescription TargetDevDesc_, bool WizardMode)
		{
			// Only the GUID bit is set, so matching uses the examination UID and the date check in
			// the search is skipped.
			var Criteria = SearchCriteria.GUID;
			string SourceFileName = null;
			GetSourceFileNameResult SourceFileName_Result;
			List<string> PathList;

			Ralvidor.Essentials.EEG9ErrorCode ErrorCode;

			ExtentionButtons ExtentionButtons_;

			DeviceInterchangeIOResult ErrorManager_Code;

			for( ; ; )
			{
				// Cleared on every pass, so a retry can never reuse a name found earlier.
				SourceFileName = null; // Мало ли, функция не сбрасывает

				// The drive list is rebuilt on each pass, so a drive plugged in before "read
				// again" is picked up.
				PathList = GetPathList();

				SourceFileName_Result = SearchSourceFileName( PathList, PatInfo, Criteria, out SourceFileName );
				
				ErrorCode = Ralvidor.Essentials.EEG9ErrorCode.SUCCESS;

				// An OK search leaves the code at SUCCESS and ends the loop; every failure kind is
				// mapped to an import error code for the dialog.
				switch ( SourceFileName_Result )
				{
					case GetSourceFileNameResult.NoDisks:
					case GetSourceFileNameResult.DiskNotFound:
					ErrorCode = EEG9ErrorCode.Import_CannotFindSmartDrive;
					break;

					case GetSourceFileNameResult.NoFiles:
					ErrorCode = EEG9ErrorCode.Import_CannotFindSuitableFileOnSmartDrive;
					break;

					case GetSourceFileNameResult.NotFound:
					ErrorCode = EEG9ErrorCode.Import_CannotFindOrTooMuchSuitableFileOnSmartDrive;
					break;
				}

				if ( ErrorCode == EEG9ErrorCode.SUCCESS )
					break;

				ExtentionButtons_ = ExtentionButtons.AmbReadAgain;

				// The dialog offers a "read again" button; only that answer repeats the search,
				// and any other answer goes straight back to OpenExistingAmbulatory.
				ErrorManager_Code = ( DeviceInterchangeIOResult ) ErrorManager.ProcessError( TargetDevDesc_, ErrorCode, "", Ralvidor.MBoxButtons.OK, ExtentionButtons_ );

				if ( ErrorManager_Code != DeviceInterchangeIOResult.ReadAgainCaptionRepeat )
					return ErrorManager_Code;
			}
	
			// A name is present only when the search returned OK; otherwise control falls through
			// to the read-error result.
			if ( !string.IsNullOrWhiteSpace(SourceFileName))
			{ 
				if ( Program.TestModeEnabled)
					MessageBox.Show("DEBUG. Файл найден. НАЧИНАЕТСЯ ИМПОРТ из " + SourceFileName + " в " + PatInfoDestinationFileName + ". ПОТОМ БУДЕТ ОТКРЫТ ИМПОРТИРОВАННЫЙ ФАЙЛ.  ");

				var Importer = new ImportDataProcessorSmartEEG( SourceFileName, PatInfoDestinationFileName, null, Program.CommProfileList.ToList() );
				Importer.SetDeviceDescription( TargetDevDesc_ );

				CommutationProfile altprofile = null; // avoiding compiler warning
				ViewComposite altview = null;

				// Replacement profile and montage are taken only while the current set is active
				// and names its files. Otherwise, or when the library has no item with that name,
				// null is passed.
				if( Config.Data.InputDefPar.ActiveSetType == InputParametersSetType.Current )
				{
					if( !string.IsNullOrEmpty( Config.Data.InputDefPar.CommutationProfileFileName ) )
						altprofile = Program.CommProfileList.GetLibraryItem_ByFileName( Config.Data.InputDefPar.CommutationProfileFileName, false );

					if( !string.IsNullOrEmpty( Config.Data.InputDefPar.MontageFileName ) )
						altview = Program.MontageList.GetLibraryItem_ByFileName( Config.Data.InputDefPar.MontageFileName, false );
				}
				
				Importer.SetAlternateCommutationProfile( altprofile ); // нужно, чтобы заменить профиль, который прописан файле, профилем, который уже записан в очередь перед получением данных
					
				Importer.SetAlternateView( altview ); // нужно, чтобы заменить монтаж, который прописан в файле, монтажом, который уже записан в очередь перед получением данных


				var title = Strings.Import_ImportFromSmartEEG_Caption;

				ProgressOptions ProgressOptions = ProgressOptions.ModeModal | ProgressOptions.IndeterminateStyle | ProgressOptions.CancellationButton |
					ProgressOptions.LocalResourcesDisabled | ProgressOptions.AccompanyingResourcesDisabled;
				
					ProgressOptions = ProgressOptions | ProgressOptions.WizardModeEnabled;


				// The import runs modally with an indeterminate progress bar and a cancel button,
				// and its outcome is read afterwards from ImportManager's result fields.
				ImportManager.LaunchConverter( Importer, title, ProgressOptions ); 

				if ( ImportManager.ResultErrorCode == EEG9ErrorCode.SUCCESS )
				{
					// A warning from the importer is shown, but the import still counts as
					// successful.
					if ( Importer.InfoErrorCode != EEG9ErrorCode.SUCCESS )
						ErrorManager.ProcessError( Importer.InfoErrorCode, Importer.ErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true );

					// The callback bound in Launch is told the patient once the import has
					// succeeded.
					if ( AmbExamCompleteExecute != null)
					{
						AmbExamCompleteExecute( PatInfo );
					}

					PatInfoDestinationFileName = Importer.DestinationFileName;

					return DeviceInterchangeIOResult.ReadNoneCaptionReadNone;
				}
				else if ( ImportManager.ResultErrorCode != EEG9ErrorCode.Cancelled)
				{
					ErrorManager.ProcessError( ImportManager.ResultErrorCode, ImportManager.ResultErrorMessage, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true );
				}
				else if ( ImportManager.ResultErrorCode == EEG9ErrorCode.Cancelled )
				{ 
					return DeviceInterchangeIOResult.Cancel;
				}
			}

			return DeviceInterchangeIOResult.ReadErrorCaptionReadError;
		}

		/// <summary>
		/// Joins the paths with a trailing space after each, e.g. a list holding two roots gives
		/// "E:\ F:\ "; a null list gives "none".
		/// </summary>
		private static string GetPathListDesc(List<string> plist)
		{
			if (plist == null)
				return "none";

			StringBuilder sb = new StringBuilder();

			foreach( var p in plist)
			{
				sb.Append(p);
				sb.Append(" ");
			}

			return sb.ToString();
		}
		/// <summary>
		/// Builds the list of drive roots to search. In test mode a fixed root comes first,
		/// followed by the root of every volume that WMI finds for each Smart USB drive id.
		/// </summary>
		private static List<string> GetPathList()
		{
			List<string> plist = new List<string>();

			if ( Program.TestModeEnabled )
			{
				plist.Add( @"S:\");
			}

			var driveIdList = SmartBciDeviceDescription.GetSmartUSBDriveIDList();
			foreach ( var driveId in driveIdList )
			{
				// The drive id is matched against disk drive models through WMI; a null answer
				// adds nothing for that id.
				var driveInfos = WmiHelper.GetDriveInfosByDiskDriveModel(driveId, System.Threading.CancellationToken.None, 10.0);
				if (driveInfos != null)
				{
					foreach ( var info in driveInfos )
					{
						plist.Add(info.RootDirectory.FullName);
					}
				}
			}

			return plist;
		}

		/// <summary>
		/// Recursively collects the files under path whose lowercased extension equals
		/// TargetExtention, so the target must be lowercase with its dot: "REC.EEG" matches ".eeg".
		/// </summary>
		private static void PopulateFileList(string path, string TargetExtention, List<FileInfo> filelist)
		{
			var tempdi = new DirectoryInfo( path );
			FileInfo[] fi = null;
			DirectoryInfo[] di;

			try
			{
				// An unreadable folder is skipped silently, so its files are simply not listed and
				// the search goes on with its siblings.
				fi = tempdi.GetFiles();
			}
			catch ( Exception ) { }

			if( fi != null )
			{
				foreach( var tfi in fi )
				{
					// Items carrying the Hidden or System flag are excluded, whatever other
					// attributes they have.
					if( ( tfi.Attributes & ( FileAttributes.Hidden | FileAttributes.System ) ) == 0 &&
							tfi.Extension.ToLower() == TargetExtention)
					{
						filelist.Add( tfi );
					}
				}
			}

			di = null;
			try
			{
				di = tempdi.GetDirectories();
			}
			catch ( Exception ) { }

			if( di != null )
			{
				foreach( var tdi in di )
				{
					// Hidden or system folders are not entered, so nothing beneath them is
					// searched.
					if( ( tdi.Attributes & ( FileAttributes.Hidden | FileAttributes.System ) ) == 0 )
					{
						PopulateFileList( tdi.FullName, TargetExtention, filelist );
					}
				}
			}
		}
		
		/// <summary>
		/// Thin wrapper that passes everything straight to SearchSourceFileName_.
		/// </summary>
		private static GetSourceFileNameResult SearchSourceFileName(List<string> PathList, PatientInformation PatInfo, SearchCriteria Criteria, out string SourceFileName)
		{
			var result = SearchSourceFileName_(PathList, PatInfo, Criteria, out SourceFileName);
			return result;
		}

		/// <summary>
		/// Returns NoDisks for a null list and DiskNotFound when no listed root exists, so an empty
		/// list also gives DiskNotFound. NoFiles means no .eeg file was found. Otherwise the files
		/// are tried newest first, and the first one whose header matches the criteria is returned.
		/// </summary>
		private static GetSourceFileNameResult SearchSourceFileName_(List<string> PathList, PatientInformation PatInfo, SearchCriteria Criteria, out string SourceFileName )
		{
			SourceFileName = null;

			if ( PathList == null) 
				return GetSourceFileNameResult.NoDisks;

			var extention = ".eeg";
			var filelist = new List<FileInfo>();
			var found_drive = false;

			foreach ( var path in PathList )
			{
				if (Directory.Exists(path))
				{
					found_drive = true;
					PopulateFileList(path, extention, filelist);
				}
			}

			if ( !found_drive )
				return GetSourceFileNameResult.DiskNotFound;

			// ассоциация с диском R:  должна быть с учётом более чем одного диска в системе

			if ( filelist.Count == 0 )
				return GetSourceFileNameResult.NoFiles;

			// Newest first, so when several files match, the most recently written one is chosen.
			filelist.Sort( CompareFileInfoByModifytime );

			var GUID = PatInfo.GetValue( PatInfoIDEx.ExaminationUID );
			var ExamDate = PatInfo.GetExamDateTime();

			foreach ( var fi in filelist )
			{
				string NameToShow = null;

				var Importer = new ImportDataProcessorSmartEEG( fi.FullName, NameToShow, null, null );
				// The code is preset to the first-block warning before the fast read. Files left
				// at that warning or at SUCCESS are examined; any other code skips the file.
				Importer.ErrorCode = EEG9ErrorCode.Import_WarningOnlyOneFirstBlockRead;

				// Only a quick header read is done here, enough to get the patient information for
				// matching.
				Importer.FastProcess();

				if ( Importer.ErrorCode != EEG9ErrorCode.SUCCESS && Importer.ErrorCode != EEG9ErrorCode.Import_WarningOnlyOneFirstBlockRead )
					continue;

				var CurPatInfo = Importer.GetPatientInformation();

				if ( CurPatInfo != null )
				{
					if ( (Criteria & SearchCriteria.GUID) == SearchCriteria.GUID )
					{
						var fi_GUID = CurPatInfo.GetValue( PatInfoIDEx.ExaminationUID );

						// Only the first 21 characters are compared, ignoring case, so two UIDs
						// that differ only after that point count as a match.
						if ( string.Compare(GUID, 0, fi_GUID, 0, 21, true) != 0)
							continue;
					}

					if ( (Criteria & SearchCriteria.Date) == SearchCriteria.Date )
					{
						// The date test is skipped when the patient has no exam date, i.e. when it
						// equals MinValue.
						if ( ExamDate != DateTime.MinValue)
						{
							var fi_ExamDate = CurPatInfo.GetExamDateTime();

							if ( ExamDate != fi_ExamDate)
								continue;
						}
					}

					if ( Importer.ErrorCode == EEG9ErrorCode.Import_WarningOnlyOneFirstBlockRead )
						Importer.ErrorCode = EEG9ErrorCode.SUCCESS;

					SourceFileName = fi.FullName;

					return GetSourceFileNameResult.OK;
				}
			}

			return GetSourceFileNameResult.NotFound;
		}

		/// <summary>
		/// Orders by last write time in descending order: an older fi1 returns 1 and so sorts after
		/// fi2, and equal times return 0.
		/// </summary>
		private static int CompareFileInfoByModifytime(FileInfo fi1, FileInfo fi2)
		{
			var r1 = fi1.LastWriteTime < fi2.LastWriteTime;
			if ( r1 )
				return 1;

			var r2 = fi1.LastWriteTime > fi2.LastWriteTime;
			if ( r2 )
				return -1;

			return 0;
		}
		#endregion

		#region StartAmbulatoryRecord

		/// <summary>
		/// Prepares the active device for an ambulatory card recording and starts it. It returns
		/// false when there is no device, when the device is not multichannel, or when the record
		/// switch does not answer OK.
		/// </summary>
		public static bool StartAmbulatoryRecord(ResourceManager ResMan, PatientInformation patInfo)
		{
			var devDescr = GetActiveDeviceDescription();

			if (devDescr == null)
			{
				MessageBox.Show("StartAmbulatory. FATAL: No options");

				return false;
			}

			var devMan = devDescr.Resource as Resource_MultiChannel;
			
			if ( devMan != null ) // Работа только с многоканальными ресурсами
			{
				// Settings are made for device index 0 only.
				devMan.DeviceIndex = 0;

				var actRefMode = ReferentOperationMode.AllUnknown;

				// While the controller is busy, the emitter factory is left as it is and only the
				// montage, backup and record steps below run.
				if ( Program.DeviceController.IsIdle && devMan != null ) // Здесь ResMan.ProxyConnected будет false
				{
					var inputProfile = Program.CommProfileList.GetLibraryItem_ByFileName( ResMan.InputDefPar.CommutationProfileFileName, false );

					// A missing commutation profile leaves the profile-driven options off.
					var impedanceEnabled = inputProfile != null && inputProfile.GetImpedanceEnabled();
					
					var accelerometerEnabled = inputProfile != null && inputProfile.GetAccelerometerEnabled() && devMan.IsAccelerometerPossible;

					// These extra channels are always off in ambulatory recording; the microphone
					// is always on, further below.
					var eventsEnabled = false;
					var reogrammEnabled = false;
					var widerEnabled = false;
					var impulseEnbled = false;
					var polysomnographyEnabled = inputProfile != null && inputProfile.GetPolyToEEGModeEnabled();
					
					List<Electrode> electrodeList = null;

					if ( inputProfile != null ) 
						electrodeList = inputProfile.Electrodes;

					devMan.EmitterFactory.SetElectrodeList( electrodeList );

					// The stored referent mode is checked against the profile and the device; the
					// override flags let the amplifier, binary and mirror modes fall back to their
					// defaults.
					ReferentOperationMode refMode = ResMan.InputDefPar.GetRefMode( devMan.DeviceIndex );

					actRefMode = ResourceCommon.ValidateReferentOperationMode(ResMan.InputDefPar, refMode, devMan, devMan.DeviceIndex, inputProfile,
						ReferentOverrideFlags.RefAmplifierToDefault | ReferentOverrideFlags.BinaryToDefault | ReferentOverrideFlags.InternalMirrorToDefault | 
						ReferentOverrideFlags.ExternalMirrorToDefault );

					devMan.EmitterFactory.RefMode = actRefMode;


					// The configured sampling rate is checked against what the device protocol
					// supports, and the checked value is what the factory gets.
					int actFreq = ( int )devMan.ValidateSamplingFrequency( Config.Data.InputDefPar.SamplingFrequency, devDescr.ProtocolClass, SamplingFrequencyMode.CompactOrExtended, Program.TestModeEnabled );

					devMan.EmitterFactory.SamplingFrequency = actFreq;

					// Everything is reset first, so no extra-channel flag survives from an earlier
					// configuration.
					devMan.EmitterFactory.ResetExtraChannelConfigState();

					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.Accelerometer, accelerometerEnabled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.Wider, widerEnabled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.RectoCrocDetector, impulseEnbled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.Events, eventsEnabled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.PolyToEEGMode, polysomnographyEnabled );

					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.ImpedanceMeter, impedanceEnabled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.REG, reogrammEnabled );
					devMan.EmitterFactory.SetExtraChannelConfigState( ExtraChannelConfig.Mic, true ); // mic

					// Hardware gain codes come from the configuration only when hardware gain
					// control is on; otherwise all three get the fixed code 6.
					if ( Config.Data.InputDefPar.HardwareGainControlActive ) // инициализация локального ПЛАТЫ
					{
						devMan.EmitterFactory.GainCodeEEG = (byte) Config.Data.InputDefPar.HardGainEEG;
						devMan.EmitterFactory.GainCodePoly = (byte) Config.Data.InputDefPar.HardGainPoly;
						devMan.EmitterFactory.GainCodeREF = ( byte )Config.Data.InputDefPar.HardGainRef;
					}
					else
						devMan.EmitterFactory.GainCodeEEG = devMan.EmitterFactory.GainCodePoly = devMan.EmitterFactory.GainCodeREF = 6;

					devMan.EmitterFactory.DataCompressionMode = 0;
					// Compensation is 1 when tick-miss amends are enabled and 0 otherwise;
					// compression is always 0.
					devMan.EmitterFactory.DataCompensationMode = Config.Data.SysPar.InvolveTickMissAmends ? ( byte )1 : ( byte )0;

					devMan.PopulateEmitterFactory( true, InputDataType.Measure );
				}

				// A null patient becomes an empty record, and a record without a GUID gets a
				// random one, so both the backup and the recording carry an identifier.
				var PatInfo = patInfo;
				if ( PatInfo == null)
					PatInfo = new PatientInformation();

				var patGUID = PatInfo.GetGUID();
				if ( patGUID == Guid.Empty )
					PatInfo.CreateRandomGUID();

				var actProfile = Program.CommProfileList.GetLibraryItem_ByFileName( ResMan.InputDefPar.CommutationProfileFileName, false );
				var actView = Program.MontageList.GetAppropriateMontage( ResMan.EngagedInput, actProfile, devMan, ResMan.InputDefPar );

				// подстраховка, если отправитель режима референтов совершенно не учитывает режим электродов, который хочет получить Автомонтаж

				var testLeadCount = 0;
				var switchToDefaultMontage = false;
				var ReferentKitEx = ResMan.GetCurrentReferentKitWithRefStates();

				// Each real, non-referent channel gets its joint type. The first visible channel
				// with an invalid joint type stops the loop and forces the default montage. For
				// example, three valid leads followed by a visible invalid one give a switch.
				if ( actView.Channels !=  null ) 
					foreach ( ViewCompositeChannel vChannel in actView.Channels )
					{
						UTID ControllerChannel = Ralvidor.Essentials.UIDDefaultsEx.GetType( vChannel.UID );
						if ( vChannel.UID != Ralvidor.Essentials.UID.NO_CHANNEL && ControllerChannel != UTID.REF )
						{
							vChannel.JointType = Session.GetJointType( ResMan.EngagedInput, vChannel.UID, vChannel.REF_UID, ReferentKitEx, true, false );

							if ( !vChannel.JointType.IsValid() && vChannel.Display == 1 ) // видимый нескоммутированный электрод отменяет подстановку
							{
								switchToDefaultMontage = true;
								break;
							}

							testLeadCount++;
						}
					}

				// A montage with no checked leads also falls back, e.g. when all channels are
				// referents or NO_CHANNEL, or when Channels is null.
				if ( testLeadCount == 0 )
					switchToDefaultMontage = true;

				if ( switchToDefaultMontage ) 
				{
					// The default montage is fetched with both extra flags false, and
					// MontageReplacedByDefault records that the substitution happened.
					actView = Program.MontageList.GetAppropriateMontage( ResMan.EngagedInput, actProfile, devMan, ResMan.InputDefPar, false, false );
					ResMan.InputDefPar.MontageReplacedByDefault = true;
				}

				var actGroupManager = actView.GroupManager;


				LeadGroup actMasterGroup;

				// A low-pass filter sets the upper corner, so LowPass goes to HighCut and HighPass
				// goes to LowCut.
				if( actGroupManager != null && ( actMasterGroup = actGroupManager.GetMasterGroup() ) != null )
				{
					actMasterGroup.Gain = ResMan.InputDefPar.Sens; 
					actMasterGroup.HighCut = ResMan.InputDefPar.LowPass;
					actMasterGroup.LowCut = ResMan.InputDefPar.HighPass;
					actMasterGroup.Notch = ResMan.InputDefPar.Notch;
				}
			
			
				var actTargetRecordSeconds = ResMan.InputDefPar.TargetRecordSeconds;

				// The backup is written before recording starts, so reopening the examination can
				// restore this montage and profile from the per-device folder.
				WriteToBackup(devDescr, actView, actProfile, PatInfo);
				
				var trRes = SwitchRecordResult.OK;

				trRes = DeviceController.SwitchCardRecordMode(devDescr, PatInfo, actProfile, actView, 1, 
				actTargetRecordSeconds, false, true, true);

				return trRes == SwitchRecordResult.OK;
			}

			return false;
		}

		#endregion
	
		#region CreateNewBioFeedbackWizard

		/// <summary>
		/// Picks primary or secondary biofeedback mode, runs the wizard, and returns a new or
		/// existing biofeedback result. Options is required. A file that cannot be read gives Quit,
		/// and a wizard that is cancelled or fails to set up gives Cancel or CancelAndQuit.
		/// </summary>
		private static CreateExamManagerResult CreateNewBioFeedbackWizard(DocumentForm ParentDocForm, PatientInformation PatInfo, OpenDocumentOptions Options)
		{
			if ( Options == null )
			{
				MessageBox.Show("CreateNewBiofeedbackWizard. FATAL: No options" );

				return CreateExamManagerResult.Cancel;
			}

			// Primary mode follows the active parameter set; otherwise the first file to be opened
			// decides.
			var PrimaryMode = Config.Data.InputDefPar.ActiveSetType == InputParametersSetType.Biofeedback_Primary;
			var Result = WizardGlobalMode.Empty;

			if( PrimaryMode )
			{
				Result = WizardGlobalMode.BiofeedbackPrimary;
			}
			else
			{
				var FullFileName = Options.GetFirstOpenFileName();
				var SessionDatainfo = ExtractSessionDataResult.OK;
				// Loads that file's first session into the shared configuration before the wizard
				// runs, so the wizard starts from the existing recording's settings.
				SessionDatainfo = ExtractOriginalSessionData( FullFileName );

				if( SessionDatainfo != ExtractSessionDataResult.OK )
				{
					if( SessionDatainfo == ExtractSessionDataResult.NoSessions )
					{
						// A file without sessions is treated as a new primary course, and the
						// primary parameter set is made active.
						Config.Data.InputDefPar.ActivateParametersSet( InputParametersSetType.Biofeedback_Primary );

						PrimaryMode = true;
						Result = WizardGlobalMode.BiofeedbackPrimary;
					}
					else
					{
						return CreateExamManagerResult.Quit;
					}
				}
				else
				{
					Result = WizardGlobalMode.BiofeedbackSecondary;
				}
			}



			var ResMan = new ResourceManager( null, Config.Data.InputDefPar, Program.CommProfileList );
			var Dialog = new WizardDlg( ParentDocForm );

			if( Dialog.SetUp(Result, ResMan, WizardPageType.Default, PatInfo) )
			{
				Form ActiveForm = Program.GetApplicationActiveForm( true );

				if( Dialog.ShowDialog( ActiveForm ) == DialogResult.OK )
				{
					// Biofeedback documents never auto-start input, whatever the configuration
					// says.
					Options.SetFlagState( DocumentOptionsFlags.AutoStart, false );

					if( PrimaryMode )
					{
						Options.ExamMode = SessionExaminationMode.Biofeedback;

						return CreateExamManagerResult.OpenBiofeedbackNew;
					}
					else
					{
						Options.ExamMode = SessionExaminationMode.BiofeedbackExisting;

						return CreateExamManagerResult.OpenBiofeedbackExisting;
					}
				}
			}

			if ( Options.ExternalAppMode == ExternalApplicationMode.NAN )
				return CreateExamManagerResult.Cancel;
			else
				return CreateExamManagerResult.CancelAndQuit;
		}

		/// <summary>
		/// OK: first-session data was loaded. NoSessions: the document opened but has no sessions.
		/// OpenFail: the document could not be opened.
		/// </summary>
		enum ExtractSessionDataResult
		{
			OK,
			NoSessions,
			OpenFail
		}
		
		// Считывает данные, как последняя рабочая версия прграммы
		private static ExtractSessionDataResult ExtractOriginalSessionData(string FullPathFileName)
		{
			// Opens the document and takes four things from its first session: the referent kit, a
			// device description built from hardware info, the commutation profile and the
			// biofeedback parameters. These are copied into the shared configuration only after
			// the document is closed.
			DeviceDescription device_description = null;
			CommutationProfile commutationProfile = null;
			BiofeedbackParameters bfbParameters = null;
			// This default kit is what gets stored when no session data is read.
			ReferentKitEx referentKitEx = new ReferentKitEx(0);
			var result = false;

			GARLARADocument doc = null;

			try
			{
				// Открытие не обрабатывается менеджером открытия, он же глобально обрабатывает исключения
				doc = new GARLARADocument();

				// В случае ошибки здесь, обработку должен обеспечить внутренний менеджер открытия

				result = doc.OpenDocument( FullPathFileName, false);

				if( result)
				{
					// A document whose session list is null or empty returns NoSessions; the
					// finally block still closes it.
					if ( doc.root.Sessions != null && doc.root.Sessions.Count > 0) 
					{
						var originalSession = doc.root.Sessions[0];

						if ( originalSession != null)
						{
							referentKitEx = originalSession.GetReferentKit();
							
							HardwareInformation hi = originalSession.GetMainRecentHardwareInformation();
							
							if( hi != null)
							{ 
								device_description = ResourceCommon.ToDeviceDescription(hi);
							}
							
							if ( originalSession.Input != null && originalSession.Input.Commutation != null ) 
								commutationProfile = originalSession.Input.Commutation;
					
							bfbParameters = originalSession.BFBParameters;
						}
					}
					else  
						return ExtractSessionDataResult.NoSessions;
				}
			}
			catch ( Exception ex )
			{
				// An exception carrying an encoded error code is shown through ErrorManager; any
				// other exception goes to the general handler.
				UInt32 errorUInt32Code = 0;
				string _message = null;

				CommonProc.RetrieveEncodedExceptionData( ex, out errorUInt32Code, out _message );

				var _errorCode = ( EEG9ErrorCode )errorUInt32Code;

				var ipErrorBoxButtons_ = ExtentionButtons.None;
				if ( _errorCode != Ralvidor.Essentials.EEG9ErrorCode.SUCCESS )
				{
					var result_ = ErrorManager.ProcessError(_errorCode, _message, null, null, MBoxButtons.OK, ipErrorBoxButtons_ , true );
				}
				else
				{
					Program.ProcessException( ex );
				}
			}
			finally
			{
				doc.CloseDocumentDirect();
				doc = null; // Избавиться нужно, чтобы не вызвать ложное сохранение в деструкторе потомка.
			}

			// If the document never reported a successful open, nothing is copied into the
			// configuration.
			if ( !result) return ExtractSessionDataResult.OpenFail;

			// Нигде нельзя забирать параметры неинициализированного EEGActionScene, а поэтому приходится искусственно организовывать их отдельную инициализацию.

			Config.Data.InputDefPar.MainDevDesc.Clear();

			// The device list was cleared just above, so it ends up holding only this device, or
			// nothing when the file has no hardware info.
			if( device_description != null )
				Config.Data.InputDefPar.MainDevDesc.Add( device_description );

			// Поиск профиля в библиотеке или занесение в неё этого профиля

			if( commutationProfile != null) // в состоянии Default там пусто, но выполнить надо
			{
				// The profile is matched in the library, first by the default rules and then by
				// the reduced rules. A match replaces the file's copy, so the stored file name
				// points at the existing library item.
				var _descriptor = ItemCompareRules.Default;
				var item = Program.CommProfileList.GetItem( commutationProfile, _descriptor, true ) as CommutationProfile;

				if ( item == null)
				{
					_descriptor = ItemCompareRules.Reduced;

					item = Program.CommProfileList.GetItem( commutationProfile, _descriptor, true ) as CommutationProfile;
				}

				if ( item == null)
				{
					// An unmatched profile is added to the library as the current item and saved
					// to disk, and the library is then synced.
					var flags = AddItemFlags.SaveToFile | AddItemFlags.MakeCurrent;
					Program.CommProfileList.AddItem( commutationProfile, flags);

					Program.CommProfileList.Sync( false);
				}
				else
				{
					commutationProfile = item;
				}

				Config.Data.InputDefPar.CommutationProfileFileName = commutationProfile.Parameters.CompactFileName;
			}

			Config.Data.InputDefPar.SetReferentKit( referentKitEx );

			if ( bfbParameters != null)
			{
				var protocol = bfbParameters.Protocol;

				if ( protocol!= null)
				{
					// The protocol is matched in the same way, but an unmatched one is not added;
					// the file's own protocol is used instead.
					var _descriptor = ItemCompareRules.Default;
					var item = Program.BioProtList.GetItem( protocol, _descriptor, true ) as BioProtocol;

					if ( item == null)
					{
						_descriptor = ItemCompareRules.Reduced;

						item = Program.BioProtList.GetItem( protocol, _descriptor, true ) as BioProtocol;
					}

					if ( item!= null)
					{
						protocol = item;
					}

					// A clone is stored, so edits to the biofeedback parameters do not change the
					// library item.
					bfbParameters.Protocol = protocol.Clone() as BioProtocol;
				}

				Config.Data.ProcCalcPar.BioFeedbackPar.BFB_Parameters = bfbParameters;

			}
			return ExtractSessionDataResult.OK;
		}

		#endregion


		/// <summary>
		/// Writes a temporary patient-data XML file for the chosen method, then makes the form
		/// create and open a document from default options that point at that file.
		/// </summary>
		private static void CreateNewDocumentOverride(DocumentForm docForm, PatientInformation PatInfo, ExaminationMethodId methodID, OpenDocumentOptions _Options)
		{
			string patDataFileName = null;
			var id = Guid.NewGuid();

			// Both temporary names are placed in the temporary files path, which is checked first.
			var fullPath = Config.ValidateFileStoragePath(PathParameters.TemporaryFilesPath, true, true);
			patDataFileName = CommonProc.GenerateTemporaryFileName(fullPath, ".xml", true);

			string epoch = "";

			var GARLARAFileName = GetTemporaryPathGARLARAFileName(".garlara");

			PatientDataDictionary.GenerateTestPatDataDictionaryFile(methodID, PatInfo, patDataFileName, GARLARAFileName, epoch);

			var _userParams = Program.GetEmptyDefaultOptions(SessionExaminationMode.None);
			_userParams.PatientDataFileName = patDataFileName;
			// An empty external GUID leaves the new document unlinked from any external record.
			_userParams.ExternalGUID = Guid.Empty;

			docForm.CreateAndOpenGARLARADocument(_userParams);
		}

		/// <summary>
		/// Creates a document file at the given path. Nothing happens when Options is null. Too
		/// little free disk space raises an encoded error. Otherwise the first character of the
		/// generator parameters selects the generator.
		/// </summary>
		public static void GenerateGARLARADocument(string FullPathFileName, PatientInformation PatInfo, OpenDocumentOptions Options, bool GenerateSessionEnabled)
		{
			if ( Options == null)
				return;

			var spaceDescription = CommonProc.GetFreeDiskSpace( FullPathFileName );
			// The free-space check applies only when the measurement is valid; an invalid
			// measurement lets generation go on.
			if( spaceDescription.Valid && spaceDescription.FreeBytes < Config.Data.TunePar.FileCreate_New_FreeDiskSpace_Bytes )
			{
				CommonProc.RaiseEncodedException( (uint)EEG9ErrorCode.Access_LackOfDiskSpace, FullPathFileName, null );
			}

			if (String.IsNullOrEmpty(Options.GeneratorParameters))
			{
				AdvancedDocumentGenerator.GenerateEmptyGARLARADocument(FullPathFileName, PatInfo, GenerateSessionEnabled);
				return;
			}

			// The choice ignores case, but each generator gets the full string in its original
			// case, e.g. "F..." selects the 'f' generator.
			var param =  Options.GeneratorParameters.ToLower();
			switch (param[0])
			{
				case '0': // пустой документ
				// '0', and any character not listed below, gives an empty document with PatInfo.
				default:
					AdvancedDocumentGenerator.GenerateEmptyGARLARADocument(FullPathFileName, PatInfo, GenerateSessionEnabled);
					break;
				case '9':
					AdvancedDocumentGenerator.GenerateTestGARLARADocument(FullPathFileName, Options.GeneratorParameters);
					break;
				case 'f':
					// Generation time is written to the console in milliseconds.
					var sw = new System.Diagnostics.Stopwatch();
					sw.Reset();
					sw.Start();
					AdvancedDocumentGenerator.GenerateFreeGARLARADocument(FullPathFileName, Options.GeneratorParameters);
					Console.WriteLine("Generate time " + sw.ElapsedMilliseconds.ToString() );
					break;
				case 'm':
					AdvancedDocumentGenerator.GenerateMontageTestGARLARADocument(FullPathFileName, Options.GeneratorParameters);
					break;
				case 's':
					AdvancedDocumentGenerator.GenerateMultiFreqGARLARADocument(FullPathFileName, Options.GeneratorParameters);
					break;
				// These characters are accepted but generate nothing, so no file is created for
				// them.
				case '1':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case 'l':
				case 'p':
					break;
			}
		}


		/// <summary>
		/// Builds a .garlara path in the folder given by path. Count is passed by ref, so the
		/// counter kept in the configuration advances with each attempt.
		/// </summary>
		private static string ConstructFileName(ref string path, PatientInformation PatInfo_, ref int Count )
		{
			if( DetailedFileName ) // Ориентированный на системное время алгоритм имени файла
			{
				// The exam date is used when the patient has one; a missing patient, a MinValue
				// date or an exception while reading it all leave the current time.
				var TimeSource = DateTime.Now;

				try
				{
					if( PatInfo_ != null ) 
					{
						TimeSource = PatInfo_.GetExamDate_DateTime();

						if( TimeSource == DateTime.MinValue ) // Присваивание не рисует панику
						{
							TimeSource = DateTime.Now;
						}
					}
					else
					{
						TimeSource = DateTime.Now;
					}
				}
				catch
				{
				}

				var _FileName = "";

				for( ; ; )
				{
					// Name format: two-digit year, month and day, an underscore, the counter
					// padded to four digits, then _EEG; e.g. counter 12 gives "..._0012_EEG".
					_FileName = ( TimeSource.Year % 100 ).ToString( "D2" ) + TimeSource.Month.ToString( "D2" ) + TimeSource.Day.ToString( "D2" ) + "_" + Count.ToString( "D4" ) + "_EEG";
					// The counter is advanced even for the name that is finally used, so the
					// stored count is one past the returned name.
					Count++;

					try
					{
						// Any file that begins with the candidate name counts as taken, whatever
						// its extension, and the next counter value is then tried.
						var _filearray = Directory.GetFiles( path, _FileName + "*.*" );

						if( _filearray.Length == 0 ) break; // Файлы с таким окончанием в каталоге отсутствуют

						continue;
					}
					catch( Exception )
					{
						// When the folder cannot be listed, the current candidate is accepted
						// without checking it.
						break; // Возможно, крах, но предполагаем наихудший вариант
					}
				}

				return CommonProc.IncludeSeparator( path ) + _FileName + ".garlara";
			}
			else
			{
				// Random mode: the random name is stripped of its own extension, and .garlara is
				// added.
				return CommonProc.IncludeSeparator( path ) + System.IO.Path.GetFileNameWithoutExtension( Path.GetRandomFileName() ) + ".garlara";
			}
		}

		public static string GetCustomPathGARLARAFileName(PatientInformation PatInfo)
		{
			// Returns null when the custom data path fails validation; otherwise each call
			// advances the examination counter in the configuration.
			var fullPath = Config.ValidateFileStoragePath(Config.Data.PathPar.CustomDataPath, false, true );

			if(fullPath == null)
				return null;

			return ConstructFileName( ref fullPath, PatInfo, ref Config.Data.SysPar.ExaminationsCount );
		}
		
		public static string GetTemporaryPathGARLARAFileName(string extention)
		{
			var fullPath = Config.ValidateFileStoragePath(PathParameters.TemporaryFilesPath, true, true);
			if (fullPath == null) 
				return null;

			// Only a name is produced; its extension is the one given by the caller.
			return CommonProc.GenerateTemporaryFileName(fullPath, extention, false);
		}

		/// <summary>
		/// Prefers the file name stored in the patient record. When it is missing or empty, or the
		/// record is null, a new name is built in the custom data path.
		/// </summary>
		public static string GetPatientFileName( PatientInformation PatInfo_ )
		{
			string FileName = null;

			if( PatInfo_ != null )
				FileName = PatInfo_.GetValue( PatInfoID.ExaminationFileName );

			if( string.IsNullOrEmpty( FileName ) )
				FileName = GetCustomPathGARLARAFileName( PatInfo_ );

			return FileName;
		}

		public static string GenerateGARLARAFileNameForImport( string baseName, string extension )
		{
			var portals = "";
			var postfix = "";
			
			
			// The auto-import folder is validated before names are probed in it.
			Config.Data.PathPar.ValidateAutoImportPath();

			var path = Config.Data.PathPar.AutoImportFilePath;

			int count = 0;

			// First tries the plain base name, then appends 1, 2, 3 and so on until no file with
			// that name exists in the auto-import folder, e.g. "rec.garlara", "rec1.garlara",
			// "rec2.garlara".
			while( File.Exists( portals = ( ( CommonProc.IncludeSeparator( path ) ) + ( Path.GetFileNameWithoutExtension( baseName ) ) + postfix + extension ) ) )
			{
				postfix = ( ++count ).ToString();
			}

			// Returns the first free path; the file itself is not created here.
			return portals;
		}

		public static DeviceDescription GetActiveDeviceDescription()
		{
			DeviceDescription devDescr = null;

			// When idle, the compatible device is looked up from the current input defaults.
			if ( Program.DeviceController.IsIdle )
				devDescr = DeviceDetector.GetMainCompatibleDeviceDescription( Config.Data.InputDefPar );
			else // Мешать не будем работающему устройству, предоставим те данные, что записаны в настройках
				devDescr = ResourceCommon.GetMainDeviceDescriptionsFromInputDevices();

			return devDescr;
		}

		/// <summary>
		/// Returns the per-device backup folder under the ambulatory temporary path, or null when
		/// either level fails CheckPath. With RecreateEnabled, the folder's creation time is reset,
		/// which restarts its age in CleanAmbulatoryBackUps.
		/// </summary>
		private static string GetDeviceFolder(DeviceDescription devdesc, bool RecreateEnabled)
		{
			var fullPath = PathParameters.AmbulatoryTemporaryFilesPath;
			
			if ( !CommonProc.CheckPath(fullPath, RecreateEnabled) )
				return null;

			// The folder name comes from the device's packed form, so each device keeps its own
			// backup set.
			var packedDevFolder = devdesc.GetPackedFolder();

			var fullPath1 = CommonProc.IncludeSeparator(fullPath) + packedDevFolder;

			if( !CommonProc.CheckPath(fullPath1, RecreateEnabled))
				return null;

			if ( RecreateEnabled)
			try
			{
				var di = new DirectoryInfo(fullPath1);
				di.CreationTime = DateTime.Now;
			}
			catch ( Exception ) { }

			return fullPath1;
		}

		/// <summary>
		/// Writes each non-null item to a fixed file name in the device folder; a later
		/// ReadFromBackup for the same device finds them there.
		/// </summary>
		public static void WriteToBackup(DeviceDescription devdesc, ViewComposite view, CommutationProfile profile, PatientInformation patinfo)
		{
			var DevFolder = GetDeviceFolder(devdesc, true );

			if( DevFolder == null )
				return;

			if (view != null)
			{
				var fileNameView = CommonProc.IncludeSeparator(DevFolder) + MontageBackUpFileName;

				Program.MontageList.WriteSingleLibraryItem( fileNameView, view );
			}

			if (profile != null)
			{
				var fileNameProfile = CommonProc.IncludeSeparator(DevFolder) + CommutationBackUpFileName;

				Program.CommProfileList.WriteSingleLibraryItem( fileNameProfile, profile );
			}

			if ( patinfo != null )
			{
				var fileNamePatient = CommonProc.IncludeSeparator(DevFolder) + PatDataBackUpFileName;
				PatientDataDictionary.Write(fileNamePatient, patinfo);
			}
		}
		
		/// <summary>
		/// Every output starts as null and stays null when the folder or that item's file is
		/// missing. The folder is not created here.
		/// </summary>
		public static void ReadFromBackup(DeviceDescription devdesc, out ViewComposite view, out CommutationProfile profile, out PatientInformation patinfo)
		{
			view = null;
			profile = null;
			patinfo = null;

			var devfolder = GetDeviceFolder(devdesc, false);
		
			if ( devfolder == null)
				return ;

			var fileNameView = CommonProc.IncludeSeparator(devfolder) + MontageBackUpFileName;

			if ( File.Exists(fileNameView))
				view = Program.MontageList.ReadSingleLibraryItem( fileNameView );

			var fileNameProfile = CommonProc.IncludeSeparator(devfolder) + CommutationBackUpFileName;
			
			if ( File.Exists(fileNameProfile))
				profile = Program.CommProfileList.ReadSingleLibraryItem( fileNameProfile );

			var fileNamePatient = CommonProc.IncludeSeparator(devfolder) + PatDataBackUpFileName;

			if ( File.Exists(fileNamePatient))
				patinfo = PatientDataDictionary.Read(fileNamePatient) as PatientInformation;
		}

		/// <summary>
		/// Makes the backed-up montage and profile current in their libraries and writes the
		/// current items' file names into ParamSet. The names come from each library's InItem, even
		/// when EmphasizeCurrentItem returns false.
		/// </summary>
		private static void ExtractBackUpData(InputDefaultParametersSet ParamSet, DeviceDescription devdesc)
		{
			ViewComposite montageBackUpData;
			CommutationProfile profileBackUpData;
			PatientInformation patinfoBackUpData;

			ReadFromBackup( devdesc, out montageBackUpData, out profileBackUpData, out patinfoBackUpData );

			if( montageBackUpData != null)
			{ 
				// When the item became current, its file name is checked against the library base
				// path.
				if ( Program.MontageList.EmphasizeCurrentItem( montageBackUpData, false))
				{ 
					Program.MontageList.CheckFileName( montageBackUpData, Program.MontageList.BaseLibraryPath );
				}

				if( Program.MontageList.InItem !=  null )
					ParamSet._MontageFileName = Program.MontageList.InItem.Parameters.CompactFileName;
			}

			if( profileBackUpData != null)
			{ 
				if ( Program.CommProfileList.EmphasizeCurrentItem( profileBackUpData, false))
				{ 
					Program.CommProfileList.CheckFileName( profileBackUpData, Program.CommProfileList.BaseLibraryPath );
				}

				if ( Program.CommProfileList.InItem != null)
					ParamSet._CommutationProfileFileName = Program.CommProfileList.InItem.Parameters.CompactFileName;
			}
		}

		/// <summary>
		/// Deletes the XML temporary files, then tries to remove the folder. The delete is not
		/// recursive, so a folder that still holds other files remains, and the error is ignored.
		/// </summary>
		private static void RemoveSingleAmbulatoryBackUp(string DirName)
		{
			PathParameters.DeleteTemporaryFiles(DirName, ".xml", false);

			try { System.IO.Directory.Delete(DirName); } catch ( Exception ) { }
		}

		public static void RemoveSingleAmbulatoryBackUp(PatientInformation patinfo)
		{
			if (patinfo == null)
				return;

			// The device is rebuilt from the same patient value that OpenExistingAmbulatory uses,
			// so this targets the same folder that StartAmbulatoryRecord filled.
			var dx32Epoch_str = patinfo.GetValue(PatInfoIDEx.dx32Epoch);

			var tdd = new DeviceDescription(dx32Epoch_str);

			var tdevfolder = tdd.GetPackedFolder();
			// An empty packed folder name means no device folder can be derived, so nothing is
			// removed.
			if (string.IsNullOrEmpty(tdevfolder))
				return ;

			var tfolder = CommonProc.IncludeSeparator(PathParameters.AmbulatoryTemporaryFilesPath) + tdevfolder;

			if ( Directory.Exists(tfolder))
				RemoveSingleAmbulatoryBackUp(tfolder);
		}

		/// <summary>
		/// Removes backup folders that are not hidden or system and are more than two whole days
		/// old, judged by creation time.
		/// </summary>
		public static void CleanAmbulatoryBackUps()
		{
			var fullPath = PathParameters.AmbulatoryTemporaryFilesPath;
			if (!CommonProc.CheckPath(fullPath, false))
				return;

			var curr = DateTime.Now;

			var directory = new DirectoryInfo(fullPath);
			DirectoryInfo[] directories = directory.GetDirectories();
			foreach (DirectoryInfo di in directories)
			{
				if ((di.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0)
				{
					var diff = (curr - di.CreationTime);
					// Days counts whole days only: 2 days 23 hours gives 2 and is kept, while 3
					// days gives 3 and is removed.
					if (diff.Days > 2 )
					{
						RemoveSingleAmbulatoryBackUp(di.FullName);
					}
				}
			}
		}
		
		#endregion

	#region Constants

		/// <summary>
		/// Fixed names shared by WriteToBackup, ReadFromBackup and the .xml cleanup; all three must
		/// end in .xml for RemoveSingleAmbulatoryBackUp to delete them.
		/// </summary>
		private const string MontageBackUpFileName = "view.xml";
		private const string CommutationBackUpFileName = "comm.xml";
		private const string PatDataBackUpFileName = "patient.xml";

		/// <summary>
		/// Outcome of the file search; LocateAndConvertFile turns each failure into an import error
		/// code.
		/// </summary>
		enum GetSourceFileNameResult
		{
			OK,	NoDisks, NotFound, DiskNotFound, NoFiles, Cancelled
		}

		/// <summary>
		/// Bit flags that can be combined, e.g. GUID | Date = 3 checks both the UID and the exam
		/// date.
		/// </summary>
		enum SearchCriteria : byte
		{
			None = 0, GUID = 1, Date = 2
		}
	#endregion
	}
}
