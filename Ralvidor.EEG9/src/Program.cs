/*
 * Starts the application, lets the instance coordinator decide whether this launch is the primary
 * one or a secondary one, and holds the application-wide state: the module role, the library
 * collections, the form manager, the splash screen and the default document options. Main attaches
 * the exception and instance handlers around the launch. The primary handler parses the raw
 * command line in Init mode, initializes configuration, runs the environment and protection
 * checks, rescans libraries, creates the first document form, parses the extended command line in
 * Primary mode and then runs the message loop. Secondary launches reuse the running forms and
 * parse their command line in Secondary mode. All command-line passes share DefaultOptions and a
 * re-entry queue, and ExitSequence saves state and ends the process, either normally or by
 * fail-fast.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using Elegant.Ui;
using Ralvidor.Win32API;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;
using Ralvidor.Hardware;
using Ralvidor.Hardware.LowLevel;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.EEG9.Protection;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.InstanceCoordinator;
using Ralvidor.EEG9.Managers;

using NLog;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Static holder for startup, command-line handling, library collections and shutdown; every
	/// member is static and is shared by all document forms in the process.
	/// </summary>
	static class Program
	{
		static Logger logger = null;

		/// <summary>
		/// Default role is Input. Entire counts as both input and processing in the properties
		/// below, while View counts as neither of them.
		/// </summary>
		public static ApplicationModuleType Module_Type = ApplicationModuleType.Input;

		public static bool IsInputModule
		{
			get { return Module_Type == ApplicationModuleType.Entire || Module_Type == ApplicationModuleType.Input; }
		}

		public static bool IsProcessingModule
		{
			get { return Module_Type == ApplicationModuleType.Entire || Module_Type == ApplicationModuleType.Process; }
		}

		public static bool IsViewModule
		{
			get { return Module_Type == ApplicationModuleType.View; }
		}

		/// <summary>
		/// Returns true whatever the module role is.
		/// </summary>
		public static bool IsProtected
		{
			get { return true; }
		}

		/// <summary>
		/// Filled from Environment.OSVersion by SystemCheck; until SystemCheck runs it holds an
		/// empty Version.
		/// </summary>
		public static Version OperatingSystemVersion = new Version();

        /// <summary>
        /// Set only by the -init switch during the Init pass; it makes PrimaryInstanceEventHandler
        /// initialize configuration without rescanning libraries and return before any form or
        /// message loop is created.
        /// </summary>
        private static bool InitConfigOnly = false;
        /// <summary>
        /// Set by the -test switch, or by GetExtendedCommandLine when the configured extra command
        /// line contains "-test".
        /// </summary>
        public static bool TestModeEnabled = false;
        /// <summary>
        /// Checked together with SysPar.FirstRunWizardShow before the first-run wizard is shown;
        /// DisableFirstRunWizard clears it.
        /// </summary>
        private static bool FirstRunWizardEnabled = true;

		/// <summary> Главная точка входа для приложения. </summary>
		[STAThread]
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
		static void Main(string[] args)
		{
            // The NLog variable is set before the first logger is obtained, so layouts that use
            // EEGModuleType see the module role; the step is skipped when NLog has no
            // configuration loaded.
            if ((LogManager.Configuration != null) && (LogManager.Configuration.Variables != null))
            {
                LogManager.Configuration.Variables["EEGModuleType"] = Program.Module_Type.ToString();
            }

            logger = LogManager.GetCurrentClassLogger();

            logger.Info("############### APPLICATION START ###############");

			// FeatureInvolved returns true for every feature, so the dashboard flag passed here is
			// true.
			Ralvidor.CommonData.ERP.ComputerInformation.InitPerformanceCounters(FeatureInvolved(ProgramGlobalFeature.DashBoard));

            logger.Info("PerformanceCounters initialized");
			
			// Visual styles and the text-rendering default are set before any window exists;
			// SetCompatibleTextRenderingDefault throws once the first window has been created.
			Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

			// CompactOnce makes the next blocking full collection compact the large object heap,
			// after which the setting goes back to its default.
			GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;

		    RibbonLicenser.LicenseKey = "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX";

			// Sends exceptions from the UI thread to Application.ThreadException, which Leash
			// hooks to ThreadUnhandledExceptionHandler, instead of the default WinForms error
			// dialog. This mode must be set before any window is created.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException, true);

			// Module descriptions are prepared from Module_Type before the coordinator parses
			// parameters or launches.
			QuadInstanceApplication.InitApplicationModuleDescriptions(Module_Type);

		    try
			{
				// Leash attaches the handlers before Launch runs and Unleash removes them
				// afterwards. Launch is called only when AllocateCommandLineParameters returns
				// true; otherwise the program just detaches and leaves Main.
				Leash();
				if (QuadInstanceApplication.AllocateCommandLineParameters())
					QuadInstanceApplication.Launch(true);
				Unleash();
			}
			catch (Exception e)
			{
                // Any exception escaping startup or the message loop goes to ProcessException,
                // which shows the feedback dialog and, for a non-null exception, ends the process
                // through ExitSequence with fail-fast.
                ProcessException(e);
				return;
			}
		}

		/// <summary>
		/// Subscribes the two global exception handlers and the coordinator's primary and secondary
		/// instance events; must be paired with Unleash.
		/// </summary>
		private static void Leash()
		{
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ThreadUnhandledExceptionHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(DomainUnhandledExceptionHandler);
			QuadInstanceApplication.EventPrimaryInstance += new InitInstanceEventHandler(PrimaryInstanceEventHandler);
			QuadInstanceApplication.EventSecondaryInstance += new InitInstanceEventHandler(SecondaryInstanceEventHandler);
		}

		/// <summary>
		/// Removal works with freshly created delegates because delegate equality compares target
		/// and method, so each -= matches the instance added in Leash.
		/// </summary>
		private static void Unleash()
		{
			Application.ThreadException -= new System.Threading.ThreadExceptionEventHandler(ThreadUnhandledExceptionHandler);
			AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(DomainUnhandledExceptionHandler);
			QuadInstanceApplication.EventPrimaryInstance -= new InitInstanceEventHandler(PrimaryInstanceEventHandler);
			QuadInstanceApplication.EventSecondaryInstance -= new InitInstanceEventHandler(SecondaryInstanceEventHandler);
		}

        /// <summary>
        /// Returns true when GetHALVersion completes without throwing; the version numbers it
        /// reports are discarded, and any exception is logged and turned into false.
        /// </summary>
        public static bool CheckHAL()
        {
            try
            {
                int halMajorVersion = 0, halMinorVersion = 0;
                DeviceBase.GetHALVersion(ref halMajorVersion, ref halMinorVersion);
                return true;
            }
            catch (Exception e)
            {
                logger.Error("Check HAL: " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Tries a reflection-only load of the given assembly display name; any exception, such as
        /// a missing assembly or a bad image, yields false. LogEnabled only controls whether the
        /// outcome is logged.
        /// </summary>
        public static bool CheckAssembly(string assemblyString, bool LogEnabled)
        {
            if (LogEnabled)
                logger.Trace("CheckAssembly(...)");

            bool Passed = false;

            try
            {
                System.Reflection.Assembly ass = System.Reflection.Assembly.ReflectionOnlyLoad(assemblyString);
                if (ass != null)
                {
                    Passed = true;
                    if (LogEnabled)
                        logger.Debug(assemblyString + " OK");
                }
            }
            catch (Exception ex)
            {
                if (LogEnabled)
                    logger.Error(ex);
            }

            return Passed;
        }

		/// <summary>
		/// Availability flags written only by SystemCheck; they read false until it has run.
		/// </summary>
		public static bool XNAAvailable { get; private set; }
		public static bool SlimDXAvailable { get; private set; }
		public static bool SharpDXAvailable { get; private set; }
		public static bool MediaLibraryContactsAvailable { get; private set; }
		public static bool IPPAvailable { get; private set; }

		/// <summary>
		/// Returns the first failing check in the order Windows version, IPP, process DLLs, or OK.
		/// It reads Config.Data, so it must run after Config.Initialize. It also changes the
		/// current directory, so relative paths used later resolve against the executable's folder.
		/// </summary>
		private static EEG9ErrorCode SystemCheck()
		{
			// Check Windows version
			OperatingSystemVersion = Environment.OSVersion.Version;
			// Windows NT major version below 5 is rejected before anything else is touched.
			if (OperatingSystemVersion.Major < 5)
				return EEG9ErrorCode.WinVersion;

     		// Setup current directory
			Environment.CurrentDirectory = Ralvidor.CommonData.CommonProc.ExtractPath(Application.ExecutablePath);

			if (FeatureInvolved(ProgramGlobalFeature.PositionComposition))
			{
				// Check assemblies
				XNAAvailable = CheckAssembly("Microsoft.Xna.Framework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1de50553", false);
				SlimDXAvailable = CheckAssembly("SlimDX, Version=4.0.13.43, Culture=neutral, PublicKeyToken=b1b0c32fd1ffe4f9", true);
				MediaLibraryContactsAvailable = CheckAssembly("MediaLibraryContracts", true);
                IPPAvailable = CommonProc.CheckIPP();

                // Missing IPP stops the check here, so the HAL, low-level flags and DLL check
                // below are skipped in that case.
                if (!IPPAvailable)
					return EEG9ErrorCode.InfoNoIPP;

                // A HAL failure is only logged inside CheckHAL and does not fail the system check.
                CheckHAL();
                // Low-level flags are copied from system parameters; CounterDebugMode becomes true
                // only when the configured value is exactly 1.
                LowLevel_LibrarySupport.SmartAIRMbitMode = Config.Data.SysPar.SmartAIRMBitOverride;
                LowLevel_LibrarySupport.CounterDebugMode = (Config.Data.SysPar.CounterDebugMode == 1);
				string path = CommonProc.ExtractPath(Application.ExecutablePath);
                bool DLLStatus = CommonProc.CheckProcessDLL(path);

				if (!DLLStatus)
					return EEG9ErrorCode.InfoDLLLoadFailure;
			}
			else
			{
				// In this branch the flags are set to available without checking anything;
				// XNAAvailable is not assigned and stays false.
				SlimDXAvailable = true;
				MediaLibraryContactsAvailable = true;
				IPPAvailable = true;
                LowLevel_LibrarySupport.CounterDebugMode = (Config.Data.SysPar.CounterDebugMode == 1);
			}

			return EEG9ErrorCode.OK;
		}

		public static void DisableFirstRunWizard()
		{
			FirstRunWizardEnabled = false;
		}

		public static EEG9CommunicationManager CommunicationManager { get; private set; }

		/// <summary>
		/// Appends the module-specific extra command line from configuration to the launch command
		/// line. Example: "rec.eeg" with CommandLineProcessEx "-sim" in a processing module gives
		/// "rec.eeg -sim"; a null input with no configured line gives "".
		/// </summary>
		public static string GetExtendedCommandLine(string OriginalCommandLine)
		{
			string result = OriginalCommandLine;

			if (result == null)
				result = "";

            if ((Config.Data != null) && (Config.Data.SysPar != null))
			{
				string ConfigLine = null;

				// Processing is tested first, so an Entire module uses CommandLineProcessEx; a
				// View module matches neither test and gets the original line back unchanged.
				if (Program.IsProcessingModule)
					ConfigLine = Config.Data.SysPar.CommandLineProcessEx;
				else if (Program.IsInputModule)
					ConfigLine = Config.Data.SysPar.CommandLineInputEx;

                if (!string.IsNullOrEmpty(ConfigLine))
                {
                    // Any occurrence of "-test" anywhere in the configured line turns on test mode
                    // here, before the line is parsed.
                    if (ConfigLine.Contains("-test"))
                        Program.TestModeEnabled = true;

                    result = result + " " + ConfigLine;
                }
			}
			
			return result;
		}

        #region Sequences.

        /// <summary>
        /// Init is the first pass before configuration exists and is limited to module-level
        /// switches; Primary is the pass after startup, with forms available; Secondary covers
        /// later launches and every queued line.
        /// </summary>
        enum CommandLineProcessMode
        {
            Init,
            Primary,
            Secondary
        }
        /// <summary>
        /// Startup sequence for the first instance. It runs an Init pass on the raw command line,
        /// initializes configuration, then on success performs the update check, splash screen,
        /// system check, protection, library rescan and shortcuts, creates the forms, runs the
        /// Primary pass and finally enters Application.Run.
        /// </summary>
        private static void PrimaryInstanceEventHandler(object sender, InitInstanceEventArgs e)
		{
            logger.Trace("PrimaryInstanceEventHandler");

			// The Init pass uses the raw command line with file opening disabled; it resets
			// DefaultOptions and applies only switches that are valid before configuration exists,
			// such as -init, -man, -mdbs, -mid, -test and -sim.
			ProcessCommandLineParameters(e.CommandLine, CommandLineProcessMode.Init, false);

			InitLibraries();
			bool RescanLibraries = !InitConfigOnly;
			// With -init, libraries are not rescanned and the handler returns right after
			// configuration is initialized, so no form or message loop is created.
			bool configInitialized = Config.Initialize(false, RescanLibraries);

			if (InitConfigOnly)
				return;

			// Stays empty when configuration failed; that path ends in ProcessException before it
			// would be used.
			string finalCommandLine = "";

			if (configInitialized)
			{
				finalCommandLine = GetExtendedCommandLine(e.CommandLine);

				#region check application update
				// The asynchronous version check is started only when ScheduleApplicationUpdate
				// reports true.
				bool NewInstanceReleased = AppUpdateManager.ScheduleApplicationUpdate();

				if (NewInstanceReleased)
				{
                    logger.Info("Update: Checking new version");
					AppUpdateManager.CheckNewVersionAsync();
				}
				#endregion
                // Requests 1 ms system timer resolution; ExitSequence releases it with the
                // matching timeEndPeriod(1).
                Win32.timeBeginPeriod(1);
				
				#region Sequential load for R2

				// The splash screen appears only when the configuration asks for it; when it is
				// absent, every UpdateSplashScreenMessage call below does nothing.
				if (FeatureInvolved(ProgramGlobalFeature.CustomIcon) && Config.Data.ShowSplashScreen)
				{
					ShowSplashScreen();
					UpdateSplashScreenMessage(null, Strings.Splash_LoadingConfiguration, 0);
				} 

				EEG9ErrorCode errCode = SystemCheck();

				// On a failed system check the splash is closed, the error is reported and the
				// handler returns without a form or message loop.
				if (errCode != EEG9ErrorCode.OK)
				{
                    CloseSplashScreen();
                    ErrorManager.ProcessErrorSimple(errCode);
                    return;
				}

				if (FeatureInvolved(ProgramGlobalFeature.Protection))
				{
					// With a splash screen, the protection update runs here with the splash as its
					// host; without one, it is done later after the first document form exists, at
					// the SplashScreenDlg == null block.
					if (SplashScreenDlg != null)
					{
						bool IsProtectionUpdateLaunched = false;

						UpdateSplashScreenMessage(null, Strings.Splash_DetectingKeys, 5);

						if (Protector.CheckPresentedKeys())
						{
							Thread.Sleep(100);

							IsProtectionUpdateLaunched = ProtectionUpdater.LaunchForSplash(delegate { Protector.Instance.UpdateProtectedFeatures(Config.Data.LicensePar.Key, true); }, SplashScreenDlg);
						}
						
						// UpdateProtectedFeaturesSkip runs whenever no update was launched, either
						// because no keys were detected or because the launch returned false.
						if (IsProtectionUpdateLaunched == false)
							Protector.Instance.UpdateProtectedFeaturesSkip();
					}
				}

				UpdateSplashScreenMessage(null, Strings.Splash_LoadingLibraries, 10);

				RescanAllLibraries();

				Config.Data.CheckLibraryItemsDuplicates();

				// Shortcuts are built after the library rescan because UpdateUserShortCuts reads
				// the library collections.
				if (FeatureInvolved(ProgramGlobalFeature.KeyboardShortCut))
				{
					UpdateSplashScreenMessage(null, Strings.Splash_UpdatingShortcuts, 20);

					KeyManager.Initialize();
					UpdateUserShortCuts();
				}

				#endregion
			}

            // The hidden main form is created even when configuration failed. Creating a WinForms
            // control installs the WinForms synchronization context on this thread, so
            // SynchronizationContext.Current read next is that context.
            CoordinatedInstanceApplication.MainForm = new MainInvisibleForm();

			if (CommunicationManager != null)
				CommunicationManager.SyncContext = SynchronizationContext.Current;

			CoordinatedInstanceApplication.MainForm.Text = e.Title;

            // The form manager is tied to the hidden main form; its depository-change event is
            // what triggers ExitSequence when the last document form is cleared.
            FormManager = new DocumentFormManager(CoordinatedInstanceApplication.MainForm);
			FormManager.EventFormDepositoryChanged += new FormDepositoryChangedEventHandler(OnFormDepositoryChanged);

			if (configInitialized)
			{
				// Stays true unless the backup check finds an unclosed previous session; it
				// becomes FileOpenEnabled for the Primary pass.
				bool firstStartUp = true;

				UpdateSplashScreenMessage(null, Strings.Splash_CreateForm, 30);
				DocumentForm form = FormManager.CreateInitialForm();

				// Binding the splash to this form lets UpdateSplashScreenMessage calls that name
				// another form be ignored.
				if (SplashScreenDlg != null)
					SplashScreenDlg.TargetDocForm = form;

				UpdateSplashScreenMessage(null, Strings.Splash_CheckBackUp, 40);

				// The backup check runs only with external mode Off, outside the View module and
				// when multiple instances are not allowed; when recovery is not involved, backups
				// are removed instead.
				if (FeatureInvolved(ProgramGlobalFeature.ApplicationRecovery))
				{
					if ((DefaultExternalAppMode == ExternalApplicationMode.Off) && !IsViewModule)
						if (!QuadInstanceApplication.MultiInstanceAllowed)
						{
							var backUpCheckResult = RessurectionManager.CheckBackUpFolders();
							// An unclosed previous session makes firstStartUp false, so the
							// Primary pass then ignores file arguments, -new, -snew, -start,
							// -startrec and -plugin.
							firstStartUp = backUpCheckResult != BackupProcessResult.UnclosedApplication;
						}
				}
				else
				{
					RessurectionManager.RemoveBackups(true);
				}

				// Protection path used when no splash was shown: the update is launched with the
				// initial document form as its host.
				if (SplashScreenDlg == null)
				{
					bool IsProtectionUpdateLaunched = false;
					if (FeatureInvolved(ProgramGlobalFeature.Protection))
					{
						if (Protector.CheckPresentedKeys())
						{
							IsProtectionUpdateLaunched = ProtectionUpdater.Launch(delegate { Protector.Instance.UpdateProtectedFeatures(Config.Data.LicensePar.Key, true); }, form);
						}

						if (IsProtectionUpdateLaunched == false)
							Protector.Instance.UpdateProtectedFeaturesSkip();
					}
				}

				UpdateSplashScreenMessage(null, Strings.Splash_CheckCommandLine, 50);
				// The Primary pass parses the extended command line; switches such as -man, -mdbs
				// and -mid are skipped here because the Init pass already handled them.
				ProcessCommandLineParameters(finalCommandLine, CommandLineProcessMode.Primary, firstStartUp);

				// If anything during the pass started ExitSequence, for example closing all forms
				// through OnFormDepositoryChanged, the message loop is not entered.
				if (ExitSequenceInitiated)
					return;

				if (DefaultOptions != null && DefaultOptions.Cancelled)
					return;

				// When the command line left no visible document, one form is shown with the
				// default options, and an Unknown method is widened to All.
				bool NoDocumentOpened = (FormManager.VisibleForUserFormsCount == 0);
				if (NoDocumentOpened)
				{
					if (DefaultOptions == null)
					{
						DefaultOptions = new OpenDocumentOptions();
					}
					if (DefaultOptions.MethodID == ExaminationMethodId.Unknown)
					{
						DefaultOptions.MethodID = ExaminationMethodId.All;
					}
					DocumentForm docForm = FormManager.GetDocumentForm(DocumentFormReturnType.Any, DocumentFormReturnType.New);
					if (docForm != null)
					{
						FormManager.ShowDocumentForm(docForm, DefaultOptions);
					}
				}

				UpdateSplashScreenMessage(null, Strings.Splash_Complete, 100);

				// Only the reference is dropped, without calling Close; later
				// UpdateSplashScreenMessage calls then do nothing.
				SplashScreenDlg = null;

				// The first-run wizard is shown only when no update is available; otherwise the
				// update handling runs instead.
				bool UpdateAvailable = AppUpdateManager.UpdateAvailable;

				if (!UpdateAvailable)
				{
					if (Config.Data.SysPar.FirstRunWizardShow && FirstRunWizardEnabled)
					{
						var frWizard = new FirstRunWizard();
						frWizard.DocForm = FormManager.ActiveDocumentForm;
						frWizard.StartPosition = FormStartPosition.CenterScreen;
						frWizard.ShowDialog();
					}
				}
				
				if (UpdateAvailable)
				{
					AppUpdateManager.ProcessUpdateAvailable();
				}

				// Blocks until the message loop ends, which ExitSequence requests with
				// Application.Exit.
				Application.Run(CoordinatedInstanceApplication.MainForm);
			}
			else
			{
                // A fallback exception guarantees that ProcessException receives a non-null
                // exception, so the process ends through the fail-fast path.
                if (Config.InitException == null)
                    Config.InitException = new Exception("Unpredictable config initialization error.");

				ProcessException(Config.InitException);
				return;
			}
		}

		// Run new form
		private static void SecondaryInstanceEventHandler(object sender, InitInstanceEventArgs e)
		{
            // Handles a later launch inside the running instance: parses its command line in
            // Secondary mode with file opening enabled, then brings a form forward, creating a new
            // one when no active form exists.
            logger.Trace("SecondaryInstanceEventHandler()");

			string finalCommandLine = GetExtendedCommandLine(e.CommandLine);

			// Process new command line

			CommandLineProcessMode Mode = CommandLineProcessMode.Secondary;

			ProcessCommandLineParameters(finalCommandLine, Mode, true);

			// Find target form

			// if form not found - creating new form

			DocumentForm df = FormManager.GetDocumentForm(DocumentFormReturnType.Active, DocumentFormReturnType.Any, true);

			// No active form was found, so a new form is requested instead.
			if (df == null)
			{
				df = FormManager.GetDocumentForm(DocumentFormReturnType.New, DocumentFormReturnType.Any, null, null, true);
				Mode = CommandLineProcessMode.Primary;
			}
			else if (df.IsDisposed)
			{
				// An active form that is already disposed is dropped, and nothing is revealed.
				df = null;
			}

			// Show form

			if (df != null)
				FormManager.RevealDocumentForm(df);
		}

		#endregion
		
        #region Preprocess external command line.

		/// <summary>
		/// Lower-case extensions, each including the leading dot, that are accepted as document
		/// files; null until the first command-line pass builds the list.
		/// </summary>
		static List<string> DetectableExtentionList = null;
		
		/// <summary>
		/// Rebuilds the list from scratch; it is called at the start of every command-line pass.
		/// </summary>
		static void SetUpCommandLineParameters()
		{
			DetectableExtentionList = new List<string>();
			DetectableExtentionList.Add(".garlara");
			DetectableExtentionList.Add(".eeg");
			DetectableExtentionList.Add(".crg");
			DetectableExtentionList.Add(".mef");
			DetectableExtentionList.Add(".rec");
			DetectableExtentionList.Add(".edf");
			DetectableExtentionList.Add(".tmp");
			DetectableExtentionList.Add(".eeg");
		}

		/// <summary>
		/// Case-insensitive exact match against the list; for example ".EDF" becomes ".edf" and
		/// matches. It returns false while the list has not been built.
		/// </summary>
		static bool IsExtentionSupported(string ext)
		{
			if (DetectableExtentionList != null)
			{
				var e = ext.ToLower();
				foreach (string s in DetectableExtentionList)
				{
					if (s == e)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps SessionReview to SessionManager and iStudio to Off, then stores the result in
		/// DefaultOptions only during the Init pass; in other modes the mapped value is not kept.
		/// </summary>
		static void PrepareExternalManager(CommandLineProcessMode Mode, ExternalApplicationMode appMode)
		{
			if (appMode == ExternalApplicationMode.SessionReview)
				appMode = ExternalApplicationMode.SessionManager;

			if (appMode == ExternalApplicationMode.iStudio)
				appMode = ExternalApplicationMode.Off;

			if (Mode == CommandLineProcessMode.Init)
			{
				DefaultOptions.ExternalAppMode = appMode;
			}
		}

		/// <summary>
		/// Options built by the command-line passes and consumed when the startup document and new
		/// examinations are opened; created lazily by the first pass.
		/// </summary>
		private static OpenDocumentOptions DefaultOptions { get; set; }

		/// <summary>
		/// Off when no command-line pass has created DefaultOptions yet.
		/// </summary>
		public static ExternalApplicationMode DefaultExternalAppMode
		{
			get
			{
				if (DefaultOptions != null)
					return DefaultOptions.ExternalAppMode;

				return ExternalApplicationMode.Off;
			}
		}

		/// <summary>
		/// Builds fresh options where Dialog means "take the mode from elsewhere". Example:
		/// Interactive gives Interactive; Dialog gives DefaultOptions.ExamMode, or Interactive when
		/// there are no defaults. The external mode is copied only when defaults exist.
		/// </summary>
		public static OpenDocumentOptions GetEmptyDefaultOptions(SessionExaminationMode DefExamMode)
		{
			OpenDocumentOptions gpo = new OpenDocumentOptions();

			if (DefaultOptions != null)
			{
				if (DefExamMode != SessionExaminationMode.Dialog)
				{
					gpo.ExamMode = DefExamMode;
				}
				else
				{
					gpo.ExamMode = DefaultOptions.ExamMode;
				}
				gpo.ExternalAppMode = DefaultOptions.ExternalAppMode;
			}
			else
			{
				if (DefExamMode != SessionExaminationMode.Dialog)
				{
					gpo.ExamMode = DefExamMode;
				}
				else
				{
					gpo.ExamMode = SessionExaminationMode.Interactive;
				}
			}
			return gpo;
		}

        /// <summary>
        /// Lock object and state for queueing command lines that arrive while a pass is already
        /// running.
        /// </summary>
        static volatile object commandLineLocker = new object();
        static volatile bool CommandLineProcessing = false;
        static volatile List<string> commandLineQueue = null;

        /// <summary>
        /// Appends under the lock and creates the list on first use.
        /// </summary>
        static void AddCommandLineToProcess(string commandLine)
        {
            lock (commandLineLocker)
            {
                if (commandLineQueue == null)
                    commandLineQueue = new List<string>();

                commandLineQueue.Add(commandLine);
            }
        }

        /// <summary>
        /// Returns a snapshot of the queued lines and clears the queue, or null when nothing is
        /// queued, so the caller can loop until null.
        /// </summary>
        static List<string> GetCommandLineQueue()
        {
            if ((commandLineQueue == null) || (commandLineQueue.Count == 0))
                return null;

            lock (commandLineLocker)
            {
                List<string> result = new List<string>();
                foreach (string arg in commandLineQueue)
                    result.Add(arg);
                commandLineQueue.Clear();
                return result;
            }
        }

		/// <summary>
		/// Entry point for every command-line pass. If a pass is already running, the line is
		/// queued and handled later by that running pass. Queued lines are always processed as
		/// Secondary with file opening enabled, whatever mode the caller asked for.
		/// </summary>
		static void ProcessCommandLineParameters(string commandline, CommandLineProcessMode Mode, bool FileOpenEnabled)
		{
            if (CommandLineProcessing)
            {
                AddCommandLineToProcess(commandline);
                return;
            }

            try
            {
                CommandLineProcessing = true;
            	ProcessCommandLineParameters_(commandline, Mode, FileOpenEnabled);

                List<string> queue;
                // Repeats until the queue is empty, so lines queued while draining are handled
                // too.
                while ((queue = GetCommandLineQueue()) != null)
                {
                    foreach (string arg in queue)
                    {
                        ProcessCommandLineParameters_(arg, CommandLineProcessMode.Secondary, true);
                    }
                }
            }
            finally
            {
                // The flag is cleared even when a pass throws, so later calls are not queued
                // forever.
                CommandLineProcessing = false;
            }
		}
		
		/// <summary>
		/// Parses one command line. Switches update DefaultOptions or global flags, file arguments
		/// and -gen entries collect into fileList, -new or -snew create a new examination, the
		/// listed files are opened, and -browse opens a folder dialog last.
		/// </summary>
		private static void ProcessCommandLineParameters_(string commandline, CommandLineProcessMode Mode, bool FileOpenEnabled)
		{
			SetUpCommandLineParameters();

			var cmdline = "Processing Commandline: " + commandline + " Mode: " + Mode.ToString();
			logger.Info(cmdline);

			// A null split result ends the pass before DefaultOptions is touched.
			string[] args = Win32.SplitCommandLineArgs(commandline);

			if (args == null)
				return;
        	
			if (DefaultOptions == null)
				DefaultOptions = new OpenDocumentOptions();
			
			// Динамически генерируемые данные (ключ генерации -gen Динамнческих данных) - их будет соо-ство списку файлов.
			List<string> fileList = new List<string>();
			
            // Only the Init pass resets DefaultOptions; later passes build on what earlier passes
            // set.
            if (Mode == CommandLineProcessMode.Init)
            {
            	DefaultOptions.Reset();
            }

            bool IsNewFileCommand = false;
            bool IsSnewFileCommand = false;
            string browsePath = null;
        	
			for (int i = 0; i < args.Length; i++)
			{
				EEG9ErrorCode error = EEG9ErrorCode.OK; string error_msg = "";
				
				// Arguments are lower-cased and trimmed, so switches are case-insensitive; -pat
				// values and file names are taken from args[i] to keep their original case.
				string s = args[i].ToLower().Trim();

				logger.Debug("Process param: " + s);

				if (s.StartsWith("-exam"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						// Skips "-exam" plus one separator character, e.g. "-exam=<guid>". A
						// shorter argument such as "-exam" alone gives an empty value.
						string Value = s.Length >= 6 ? s.Substring(6) : "";
						Guid guid = Guid.Empty;
						// An unparsable value leaves ExternalGUID unchanged, and the log line then
						// shows the empty GUID.
						if (Guid.TryParse(Value, out guid))
						{
							DefaultOptions.ExternalGUID = guid;
						}

						logger.Debug("-examGUID=" + guid.ToString());
					}
				}

				else if (s.StartsWith("-pat"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						// Example: "-pat=c:\p.xml" is longer than 8 characters, so
						// args[i].Substring(5) gives "c:\p.xml" in its original case.
						if (s.Length > 8)
						{
							string pathToFile = args[i].Substring(5);
							DefaultOptions.PatientDataFileName = pathToFile;
							logger.Debug("-pat=" + pathToFile);
						}
					}
				}

				else if (s.StartsWith("-browse"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						// Example: "-browse=data" gives "data", which is resolved against the
						// current directory into a full path and handled after all files are
						// opened.
						if (s.Length > 8)
						{
							var sFolder = s.Substring(8);
							browsePath = Path.GetFullPath(sFolder);
							logger.Debug("-browse=" + sFolder + " (" + browsePath + ")");
						}
					}
				}

				else if (s == "-mdbs")
				{
					// -mdbs is applied in Init or Secondary mode, but PrepareExternalManager
					// stores it only during Init.
					if (Mode == CommandLineProcessMode.Init || Mode == CommandLineProcessMode.Secondary)
					{
						PrepareExternalManager(Mode, ExternalApplicationMode.DataStudio);
					}
				}

				else if (s.StartsWith("-man"))
				{
					if (Mode == CommandLineProcessMode.Init || Mode == CommandLineProcessMode.Secondary)
					{
						uint EAMId = 0;

						// The digits after "-man" are parsed; "-man3" gives 3, while "-man" alone
						// or an unparsable value gives 0. A value outside the enum is shown in a
						// message box and logged.
						string str = s.Substring(4, s.Length - 4);
						if (!string.IsNullOrEmpty(str))
						{
							try
							{
								EAMId = uint.Parse(str);
							}
							catch
							{
								EAMId = 0;
							}
						}
						if (Enum.IsDefined(typeof(ExternalApplicationMode), EAMId))
						{
							ExternalApplicationMode appMode = (ExternalApplicationMode)EAMId;
							PrepareExternalManager(Mode, appMode);
							logger.Debug("-man " + appMode.ToString());
						}
						else
						{
							var message = "Unknown application manager mode parameter: " + s;
							System.Windows.MessageBox.Show(message);
							logger.Warn(message);
						}
					}
				}

				else if (s.StartsWith("-mid"))
				{
					if (Mode == CommandLineProcessMode.Init || Mode == CommandLineProcessMode.Secondary)
					{
						// Skips "-mid" plus one separator. A bare "-mid" gives an empty name.
						int len = ("-mid".Length + 1);
						string str = s.Length >= len ? s.Substring(len, s.Length - len) : "";
						// The method name after the separator is mapped through
						// ExaminationMethodsHelper; whatever it returns, including an unknown id,
						// overwrites MethodID.
						ExaminationMethodId methodId = ExaminationMethodsHelper.GetIdFromName(str);
						DefaultOptions.MethodID = methodId;
						logger.Debug("-mid " + methodId.ToString());
					}
				}

				else if (s.StartsWith("-test"))
				{
					// -test applies in every mode and also turns off the resource version check.
					Resource_Base.CheckVersionEnabledState = false;
					Program.TestModeEnabled = true;

					logger.Debug("-test ");

					if (Mode == CommandLineProcessMode.Init)
					{
						logger.Info("!!! TEST MODE !!!");
					}
				}

				else if (s == "-force")
					logger.Debug("-force");

				else if (s == "-init")
				{
					// -init has an effect only in the Init pass.
					if (Mode == CommandLineProcessMode.Init)
					{
						InitConfigOnly = true;
						logger.Debug("-init");
					}
				}

				else if (s.StartsWith("-sim"))
				{
					// "-sim" alone selects mode 2, "-sim1" selects 1, and an unparsable suffix
					// such as "-simx" falls back to 0; it applies in every mode.
					int SimulatorModeParam = 0;
					string str = s.Substring(4, s.Length - 4);

                    if (!string.IsNullOrEmpty(str))
					{
						try { SimulatorModeParam = int.Parse(str); }
						catch { SimulatorModeParam = 0; }
					}
					else
					{
						SimulatorModeParam = 2;
					}

					DeviceController.SimulatorMode = SimulatorModeParam;
					logger.Debug("-sim" + SimulatorModeParam.ToString());
				}

				else if (s.StartsWith("-gen"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						// "-gen5" adds ":5" and a bare "-gen" adds ":0"; the leading colon marks
						// the entry as generator parameters instead of a file name in the open
						// loop.
						string str = s.Substring(4, s.Length - 4);
						if (string.IsNullOrEmpty(str))
							str = "0";
						fileList.Add(string.Format(":{0}", str));
						logger.Debug("-gen: " + s);
					}
				}

				else if (s.StartsWith("-new"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						if (FileOpenEnabled)
						{
							// The suffix selects the method: "-newp" gives Polysomnography, while
							// "-new" alone or an unlisted letter gives Unknown.
							string str = s.Substring(4, s.Length - 4);

							switch (str)
							{
								case "0":
								case "e":
								case "s":
									DefaultOptions.MethodID = ExaminationMethodId.EEGStudio;
									break;
								case "p":
									DefaultOptions.MethodID = ExaminationMethodId.Polysomnography;
									break;
								case "a":
									DefaultOptions.MethodID = ExaminationMethodId.Ambulatory;
									break;
								case "v":
									DefaultOptions.MethodID = ExaminationMethodId.ViewEEG;
									break;
								case "b":
									DefaultOptions.MethodID = ExaminationMethodId.Biofeedback;
									break;
								case "c":
									DefaultOptions.MethodID = ExaminationMethodId.Cognitive;
									break;
                                default:
                                    DefaultOptions.MethodID = ExaminationMethodId.Unknown;
                                    break;
							}

							IsNewFileCommand = true;
							logger.Debug("-new" + str);
						}
					}
				}

				else if (s.StartsWith("-startrec"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						if (FileOpenEnabled)
						{
							DefaultOptions.SetFlagState(DocumentOptionsFlags.AutoRecord, true);
							logger.Debug("-startrec");
						}
					}
				}

				else if (s.StartsWith("-start"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						if (FileOpenEnabled)
						{
							DefaultOptions.SetFlagState(DocumentOptionsFlags.AutoStart, true);
							logger.Debug("-start");
						}
					}
				}

				else if (s.StartsWith("-plugin"))
				{
					if(Mode != CommandLineProcessMode.Init)
					{
						if (FileOpenEnabled)
						{
							// Skips "-plugin" plus one separator. A bare "-plugin" gives an empty
							// name.
							string plugname = s.Length >= 8 ? s.Substring(8, s.Length - 8) : "";

							if (!string.IsNullOrEmpty(plugname))
							{
								DefaultOptions.AutoPluginServiceID = plugname;
							}

							logger.Debug("-plugin" + plugname);
						}
					}
				}

				else if (s.StartsWith("-session"))
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						// Skips "-session" plus one separator. A bare "-session" gives no id. The
						// session id is upper-cased because the whole argument was lowered first.
						string str = s.Length >= 9 ? s.Substring(9, s.Length - 9) : "";

						if (!string.IsNullOrEmpty(str))
						{
							DefaultOptions.SessionId = str.ToUpper();
						}
					}
				}

				else if (s == "-snew")
				{
					if (Mode != CommandLineProcessMode.Init)
					{
						if (FileOpenEnabled)
						{
							IsSnewFileCommand = true;
							logger.Debug("-snew");
						}
					}
				}

				else
				{
					// Any other argument is treated as a path. Outside Init mode, with file
					// opening enabled, a supported extension is queued for opening, an unsupported
					// extension is reported, and an argument without an extension is reported as a
					// folder or a missing switch.
					if (Mode != CommandLineProcessMode.Init)
					{
						if (!FileOpenEnabled)
						{
							continue;
						}

						// Path.GetExtension returns an empty string for names without a dot, which
						// sends the argument to the folder branch.
						string ext = Path.GetExtension(s);
						if (!string.IsNullOrEmpty(ext))
						{
							if (IsExtentionSupported(ext))
							{
								// совпало расширение. Добавляем в список файлов.
								string filename = args[i];
								fileList.Add(filename);
								logger.Debug("-file" + s);
								continue;
							}
							else
							{
								// Если то, что ищется - имеет расширение - значит это файл, и он не поддержан.
								error = EEG9ErrorCode.UnknownFileExtentionDropped;
								error_msg = ext;
							}
						}
						else
						{
							// Если то, что ищется - не имеет расширения - значит это папка.
							// Если к тому же заканчивается символом "\" - значит, подозрение на то, что нужно раскрыть папку
							if (s.EndsWith(Path.DirectorySeparatorChar.ToString()))
								error = EEG9ErrorCode.FolderWithoutSwitch;
							else
								error = EEG9ErrorCode.CommandLineSwitchMissing;

							error_msg = args[i];
						}
					}
					
					// An argument starting with "-" overrides the path errors above and is
					// reported as an unknown parameter.
					if (s.StartsWith("-") && Mode != CommandLineProcessMode.Init)
					{
						error = EEG9ErrorCode.UnknownCommandLineParameter;
						error_msg = args[i];

						logger.Debug("-Unknown parameter" + s);
					}

					// One error is reported per argument, and parsing continues with the next one.
					if (error != EEG9ErrorCode.OK)
					{
						ErrorManager.ProcessError(error, error_msg, (string)null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
					}
				}
			}

			// -new or -snew takes over the collected files: the first file becomes
			// RecentOpenFileName for the new examination, and fileList is cleared so the open loop
			// below does nothing.
			if (IsNewFileCommand || IsSnewFileCommand)
			{
				DefaultOptions.RecentOpenFileName = null;
				if (fileList != null && fileList.Count > 0)
				{
					DefaultOptions.RecentOpenFileName = fileList[0];
				}

				bool success = false;

				DocumentForm df = FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.Any, null, DefaultOptions, false);
				if (df != null)
				{
					success = df.CreateNewExamination(DefaultOptions);
				}
				if (!success)
				{
					// On failure in DataStudio mode the external caller is told with a
					// "FileOpenError" command carrying no file name.
					if (DefaultOptions.ExternalAppMode == ExternalApplicationMode.DataStudio)
					{
						DataStudioManager dsManager = new DataStudioManager(null);
						dsManager.SendCommand(DefaultOptions.ExternalGUID, "FileOpenError", null);
					}
				}
				fileList = null;
			}

			try
			{
				if (DefaultOptions != null)
					if (fileList != null)
						foreach (string filename in fileList)
						{
							// Each file gets its own fresh Interactive options with the EEGStudio
							// method, copying the patient file, external mode and session from the
							// defaults.
							OpenDocumentOptions od = GetEmptyDefaultOptions(SessionExaminationMode.Interactive);

							od.MethodID = ExaminationMethodId.EEGStudio;
							od.PatientDataFileName = DefaultOptions.PatientDataFileName;

							bool success = false;

							DocumentForm df = FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.Any, null, od, false);
							// Generator entries get a new external GUID, and a failure is shown in
							// a message box.
							if (filename.StartsWith(":"))
							{
								// generate data
								od.GeneratorParameters = filename.Substring(1);
								od.ExternalGUID = Guid.NewGuid();

								if (df != null)
								{
									success = df.CreateAndOpenGARLARADocument(od);
								}

								if (!success)
								{
									System.Windows.MessageBox.Show("Ошибка генерации файла по ключу " + od.GeneratorParameters);
								}
							}
							else
							{
								// For a real file, the external GUID and session come from the
								// defaults, and a failed open in DataStudio mode is reported back
								// with the file name.
								DefaultOptions.RecentOpenFileName = filename;

								// open file
								od.GeneratorParameters = null;
								od.ExternalGUID = DefaultOptions.ExternalGUID;
								od.SessionId = DefaultOptions.SessionId;

								if (df != null)
								{
									success = df.OpenDocument(filename, od, true);
								}

								if (!success && od.ExternalAppMode == ExternalApplicationMode.DataStudio)
								{
									DataStudioManager dsManager = new DataStudioManager(null);
									dsManager.SendCommand(od.ExternalGUID, "FileOpenError", new object[] { filename });
								}
								// An input module stops after the first file that opens
								// successfully; other modules try every listed file.
								if (success)
									if (IsInputModule)
									{
										break; // only first file in list
									}
							}
						}

			}
			catch (Exception ex)
			{
				// Any exception while opening the list is shown and logged; the browse step below
				// still runs.
				System.Windows.MessageBox.Show("File list open ex " + ex.ToString());
				logger.Error("Failed to open file list " + ex.ToString());
			}

			#region process browsePath
			// Browsing runs last, after the splash is set to complete, and BrowseDialogShowed is
			// set on the splash while the dialog is open, then reset in finally.
			if (!string.IsNullOrEmpty(browsePath))
			{
				UpdateSplashScreenMessage(null, Strings.Splash_Complete, 100);
				Thread.Sleep(100);

				try
				{
					if (SplashScreenDlg != null)
						SplashScreenDlg.BrowseDialogShowed = true;

					DocumentForm df = FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.Any);
					if (df != null)
						df.OpenDialog(browsePath);
				}
				finally
				{
					if (SplashScreenDlg != null)
						SplashScreenDlg.BrowseDialogShowed = false;
				}
			}
			#endregion
		}

        #endregion

		/// <summary>
		/// Calls RemoveUserShortcuts first, then appends shortcut items from thirteen library
		/// collections; it does nothing until the keyboard manager has a shortcut manager.
		/// </summary>
		public static void UpdateUserShortCuts()
		{
			if (KeyManager.SCManager != null)
			{
				KeyManager.SCManager.RemoveUserShortcuts();

				KeyManager.SCManager.AppendShortCuts<ViewComposite>(Program.MontageList);
				KeyManager.SCManager.AppendShortCuts<OccurrenceTemplate>(Program.OccurrenceTemplateList);
				KeyManager.SCManager.AppendShortCuts<FirSpecification>(Program.FirSpecificationList);
				KeyManager.SCManager.AppendShortCuts<BandSet>(Program.BandSetList);
				KeyManager.SCManager.AppendShortCuts<FlashStimProgram>(Program.FlashStimProgList);
				KeyManager.SCManager.AppendShortCuts<ScenarioProgram>(Program.ScenarioProgList);
				KeyManager.SCManager.AppendShortCuts<PairSet>(Program.PairSetList);
				KeyManager.SCManager.AppendShortCuts<ConclusionTemplate>(Program.ConclusionTemplateList);
				KeyManager.SCManager.AppendShortCuts<SleepStageSet>(Program.SleepStageSetList);
				KeyManager.SCManager.AppendShortCuts<DashboardConfigParametersBase>(Program.DashboardsList);
				KeyManager.SCManager.AppendShortCuts<PlugInDescription>(Program.PlugInDescriptionList);
				KeyManager.SCManager.AppendShortCuts<FilePlayList>(Program.PlayListList);
                KeyManager.SCManager.AppendShortCuts<PresenterDescription>(Program.PresDescriptionList);
            }
		}

		/// <summary>
		/// Enables libraries by module role. Module_Type is compared directly, so Entire and View
		/// enable only the libraries that are set to true without a condition.
		/// </summary>
		private static void InitLibraries()
		{
			MontageList.Enabled = true;
			CommProfileList.Enabled = (Module_Type == ApplicationModuleType.Input || Module_Type == ApplicationModuleType.Process);
			BioProtList.Enabled = (Module_Type == ApplicationModuleType.Input);
			AverageMatrixList.Enabled = true;
			OccurrenceTemplateList.Enabled = (Module_Type == ApplicationModuleType.Input || Module_Type == ApplicationModuleType.Process);
			GradientScaleList.Enabled = true;
			FirSpecificationList.Enabled = (Module_Type == ApplicationModuleType.Input || Module_Type == ApplicationModuleType.Process);
			BandSetList.Enabled = true;
			FlashStimProgList.Enabled = (Module_Type == ApplicationModuleType.Input);
			AudioStimProgList.Enabled = (Module_Type == ApplicationModuleType.Input);
			ScenarioProgList.Enabled = (Module_Type == ApplicationModuleType.Input);
			ConclusionTemplateList.Enabled = (Module_Type == ApplicationModuleType.Process);
			PairSetList.Enabled = (Module_Type == ApplicationModuleType.Process);
			SleepStageSetList.Enabled = true;
			TrendDescList.Enabled = true;
			DashboardsList.Enabled = (Module_Type == ApplicationModuleType.Input || Module_Type == ApplicationModuleType.Process);
			PlugInDescriptionList.Enabled = (Module_Type == ApplicationModuleType.Input || Module_Type == ApplicationModuleType.Process);
			PlayListList.Enabled = (Module_Type == ApplicationModuleType.Input);
			PresDescriptionList.Enabled = (Module_Type == ApplicationModuleType.Input);
		}

		#region Rescan synchronization

		/// <summary>
		/// Rescans all nineteen libraries first, then post-processes them with one shared sort
		/// mode, then reconciles configuration with them; the recent-files list is rescanned
		/// separately.
		/// </summary>
		public static void RescanAllLibraries()
		{
			if (FeatureInvolved(ProgramGlobalFeature.Libraries))
			{
				List<LibraryBase> libraries = new List<LibraryBase>();

				libraries.Add(MontageList);
				libraries.Add(CommProfileList);
				libraries.Add(BioProtList);
				libraries.Add(AverageMatrixList);
				libraries.Add(OccurrenceTemplateList);
				libraries.Add(GradientScaleList);
				libraries.Add(FirSpecificationList);
				libraries.Add(BandSetList);
				libraries.Add(FlashStimProgList);
				libraries.Add(AudioStimProgList);
				libraries.Add(ScenarioProgList);
				libraries.Add(ConclusionTemplateList);
				libraries.Add(PairSetList);
				libraries.Add(SleepStageSetList);
				libraries.Add(TrendDescList);
				libraries.Add(DashboardsList);
				libraries.Add(PlugInDescriptionList);
				libraries.Add(PlayListList);
				libraries.Add(PresDescriptionList);

				// initialize libraries
				foreach (LibraryBase library in libraries)
				{
					library.Rescan();
				}

				// postprocess libraries
				LibrarySortMode sortDest = LibrarySortMode.UserDefined;
				// Upgrade, Replace, Absent, ReadError and OK give UserDefined | ByDate; Reset
				// gives ByName alone; any other state keeps UserDefined.
				if (Config.State == ConfigInitState.Updgrade ||
					Config.State == ConfigInitState.Replace ||
					Config.State == ConfigInitState.Absent ||
					Config.State == ConfigInitState.ReadError ||
					Config.State == ConfigInitState.OK)
				{
					sortDest |= LibrarySortMode.ByDate;
				}
				else if (Config.State == ConfigInitState.Reset)
				{
					sortDest = LibrarySortMode.ByName;
				}

				foreach (LibraryBase library in libraries)
				{
					library.PostRescan(sortDest);
				}

				Config.Data.ReconcileLibraries();
			}

			if (FeatureInvolved(ProgramGlobalFeature.RecentFiles))
			{
				RecentList.Rescan();
			}
		}
		
		/// <summary>
		/// Calls Verify only on libraries whose OrderFileEnabled is set, over the same nineteen
		/// libraries; unlike the other two methods it is not gated by FeatureInvolved.
		/// </summary>
		public static void RemoveAllLibraryServiceItemFiles()
		{
			List<LibraryBase> libraries = new List<LibraryBase>();
			
			libraries.Add(MontageList);
			libraries.Add(CommProfileList);
			libraries.Add(BioProtList);
			libraries.Add(AverageMatrixList);
			libraries.Add(OccurrenceTemplateList);
			libraries.Add(GradientScaleList);
			libraries.Add(FirSpecificationList);
			libraries.Add(BandSetList);
			libraries.Add(FlashStimProgList);
			libraries.Add(AudioStimProgList);
			libraries.Add(ScenarioProgList);
			libraries.Add(ConclusionTemplateList);
			libraries.Add(PairSetList);
			libraries.Add(SleepStageSetList);
			libraries.Add(TrendDescList);
			libraries.Add(DashboardsList);
			libraries.Add(PlugInDescriptionList);
			libraries.Add(PlayListList);
			libraries.Add(PresDescriptionList);

			foreach (LibraryBase library in libraries)
			{
				if(library.OrderFileEnabled)
					library.Verify();
			}
		}

		/// <summary>
		/// Passes both flags unchanged to Sync on each of the nineteen libraries.
		/// </summary>
		public static void SyncAllLibraries(bool ResetRating, bool KillInvalid)
		{
			if (FeatureInvolved(ProgramGlobalFeature.Libraries))
			{
				List<LibraryBase> libraries = new List<LibraryBase>();

				libraries.Add(MontageList);
				libraries.Add(CommProfileList);
				libraries.Add(BioProtList);
				libraries.Add(AverageMatrixList);
				libraries.Add(OccurrenceTemplateList);
				libraries.Add(GradientScaleList);
				libraries.Add(FirSpecificationList);
				libraries.Add(BandSetList);
				libraries.Add(FlashStimProgList);
				libraries.Add(AudioStimProgList);
				libraries.Add(ScenarioProgList);
				libraries.Add(ConclusionTemplateList);
				libraries.Add(PairSetList);
				libraries.Add(SleepStageSetList);
				libraries.Add(TrendDescList);
				libraries.Add(DashboardsList);
				libraries.Add(PlugInDescriptionList);
				libraries.Add(PlayListList);
				libraries.Add(PresDescriptionList);

				foreach (LibraryBase library in libraries)
				{
					library.Sync(ResetRating, KillInvalid);
				}
			}
		}

		#endregion

		/// <summary>
		/// Library collections are created when the class is initialized; InitLibraries sets which
		/// are enabled and RescanAllLibraries loads them.
		/// </summary>
		internal static MontageLibrary MontageList = new MontageLibrary();
		internal static CommutationProfileLibrary CommProfileList = new CommutationProfileLibrary();
		internal static BioProtocolLibrary BioProtList = new BioProtocolLibrary();
		internal static AverageMatrixLibrary AverageMatrixList = new AverageMatrixLibrary();
		internal static OccurrenceTemplateLibrary OccurrenceTemplateList = new OccurrenceTemplateLibrary();
		internal static GradientScaleLibrary GradientScaleList = new GradientScaleLibrary();
		internal static FirSpecificationLibrary FirSpecificationList = new FirSpecificationLibrary();
		internal static BandSetLibrary BandSetList = new BandSetLibrary();
		internal static FlashStimProgLibrary FlashStimProgList = new FlashStimProgLibrary();
		internal static AudioStimProgLibrary AudioStimProgList = new AudioStimProgLibrary();
		internal static ScenarioProgramLibrary ScenarioProgList = new ScenarioProgramLibrary();
		internal static ConclusionTemplateLibrary ConclusionTemplateList = new ConclusionTemplateLibrary();
		internal static PairSetLibrary PairSetList = new PairSetLibrary();
		internal static SleepStageSetLibrary SleepStageSetList = new SleepStageSetLibrary();
		internal static TrendDescriptionLibrary TrendDescList = new TrendDescriptionLibrary();
		internal static DashboardEnvironmentLibrary DashboardsList = new DashboardEnvironmentLibrary();
		internal static PlugInDescriptionLibrary PlugInDescriptionList = new PlugInDescriptionLibrary();
		internal static PlayListLibrary PlayListList = new PlayListLibrary();
		internal static PresenterDescriptionLibrary PresDescriptionList = new PresenterDescriptionLibrary();
		internal static RecentLibrary RecentList = new RecentLibrary();
		internal static DeviceController DeviceController = new DeviceController();

		internal static KeyboardManager KeyManager = new KeyboardManager();

		internal static PlugInManager PlugInManager = new PlugInManager();

		internal static ThumbnailManager ThumbMan = new ThumbnailManager();

        /// <summary>
        /// True only when a wizard form that has a window handle is running in Ambulatory,
        /// BiofeedbackPrimary or BiofeedbackSecondary mode.
        /// </summary>
        public static bool IsWizardActive()
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                Form form = Application.OpenForms[i];
                if (form.IsHandleCreated)
                {
                    WizardDlg wizDlg = form as WizardDlg;
                    if (wizDlg != null)
                    {
                        if (wizDlg.GlobalMode == WizardGlobalMode.Ambulatory ||
                            wizDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary ||
                            wizDlg.GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        /// Collects open forms that have a window handle and are one of the listed dialog types or
        /// implement IProgressAffordable.
        /// </summary>
        public static List<Form> GetServiceFormList()
		{
			List<Form> l = new List<Form>();

			for (int i = 0; i < Application.OpenForms.Count; i++)
			{
				Form form = Application.OpenForms[i];
				if (form.IsHandleCreated)
				{
					if (form is MBox || form is WizardDlg || form is ComputerWizardDlgEx || form is UserFeedbackDlg || form is FindCalibrationFileDlg || form is LoadingDlg || form is NewCaseInformationDlg ||
						form is PrintDlgEx || form is IProgressAffordable || form is AppUpdateDlgEx)
						l.Add(form);
				}
			}

			return l;
		}

		/// <summary>
		/// Total uses TotalCloseAllDocumentForms, otherwise CloseAllDocumentForms.
		/// </summary>
		internal static void Quit(bool Total)
		{
			if (Total)
				FormManager.TotalCloseAllDocumentForms();
			else
				FormManager.CloseAllDocumentForms();
		}

		/// <summary>
		/// Set at the start of ExitSequence; it keeps OnFormDepositoryChanged from starting a
		/// second exit and stops PrimaryInstanceEventHandler before the message loop.
		/// </summary>
		static bool ExitSequenceInitiated = false;
		
		/// <summary>
		/// Ends the application. With SaveConfiguration it saves configuration, syncs seven
		/// libraries, cleans temporary data and backups, destroys thumbnails and shuts down
		/// hardware. It then releases the timer resolution and either exits the message loop or,
		/// when an exception is given, terminates at once by fail-fast.
		/// </summary>
		internal static void ExitSequence(bool SaveConfiguration, Exception FailFastException = null)
		{
			logger.Trace("ExitSequence()");

			// The flag is set first so handlers triggered during shutdown see that an exit is
			// already in progress.
			ExitSequenceInitiated = true;

			if (SaveConfiguration)
			{
				Config.Data.Save();

				// Seven libraries are synced with KillInvalid true and ResetRating false.
				FlashStimProgList.Sync(false, true);
				AudioStimProgList.Sync(false, true);
				BandSetList.Sync(false, true);
				TrendDescList.Sync(false, true);
				PlugInDescriptionList.Sync(false, true);
				PlayListList.Sync(false, true);
				PresDescriptionList.Sync(false, true);

				PathParameters.CleanUpTemporary();
				CreateExamManager.CleanAmbulatoryBackUps();

				RessurectionManager.RemoveBackups(false);

				// Обработка миниатюр.
				ThumbMan.Destroy();
				
				// Освобождение ресурсов оборудования
				ShutDownHardware();
			}

			Win32.timeEndPeriod(1);

			if (FailFastException == null)
			{
				logger.Info("############### APPLICATION EXIT ################");
				Application.Exit();
			}
			else
			{
				var failMessage = FailFastException.Message;
				if(string.IsNullOrEmpty(failMessage))
					failMessage = "EEG Studio unidentified exception with no message";
				logger.Trace("APPLICATION FAIL: " + failMessage);

				// Environment.FailFast terminates the process at once, without running finally
				// blocks or finalizers, and writes the message to the Windows event log.
				Environment.FailFast(failMessage, FailFastException);
			}
		}

		/// <summary>
		/// Created in PrimaryInstanceEventHandler; null until then.
		/// </summary>
		public static DocumentFormManager FormManager { get; private set; }
		
		/// <summary>
		/// When the last document form is cleared and no exit has started, configuration is saved
		/// and the application exits; the handler then unsubscribes itself.
		/// </summary>
		private static void OnFormDepositoryChanged(object sender, FormDepositoryChangedEventArgs e)
		{
			if (e.Action == FormDepositoryChangedAction.AllCleared && !ExitSequenceInitiated)
			{
				ExitSequence(true);
				FormManager.EventFormDepositoryChanged -= new FormDepositoryChangedEventHandler(OnFormDepositoryChanged);
			}
		}

		/// <summary>
		/// Picks the active document form, else the last form in OpenForms, and rejects it when it
		/// is minimized, not created, disposing or the splash screen. It then falls back to a
		/// visible options dialog and then to the hidden main form when those are allowed, or
		/// returns null.
		/// </summary>
		public static Form GetApplicationActiveForm(bool AllowMainForm, bool AllowApplicationOptionsForm = false)
		{
			Form form = null;

			if(Application.OpenForms == null)
				return null;

			if (FormManager != null)
				form = FormManager.ActiveDocumentForm;

			if (form == null)
			{
				int index = Application.OpenForms.Count - 1;
				if (index >= 0 && index < Application.OpenForms.Count)
				{
					form = Application.OpenForms[index];
				}
			}

			if (form != null)
			{
                if (form.WindowState == FormWindowState.Minimized)
				    form = null;
			}

			if (form != null)
			{
				if (!form.Created || form.Disposing)
					form = null;
			}

            
            if (form is SplashFormEx)
                form = null;

			if (form == null)
			{
				if (AllowApplicationOptionsForm)
                    if ((DocumentForm.applicationOptionsDlg != null) && (DocumentForm.applicationOptionsDlg.Visible))
						return DocumentForm.applicationOptionsDlg;
			}

			if (form == null)
			{
				if (AllowMainForm)
					form = CoordinatedInstanceApplication.MainForm;
			}

			return form;
		}

		/// <summary>
		/// With a target form, the message is shown only if the splash is bound to that form;
		/// progress -1 is the default used when no progress value is given.
		/// </summary>
		public static void UpdateSplashScreenMessage(DocumentForm targetForm, string message, int progress = -1)
		{
			if (SplashScreenDlg != null)
			{
                if (targetForm != null)
                {
                    if (SplashScreenDlg.TargetDocForm != targetForm)
                        return;
                }

				SplashScreenDlg.UpdateMessage(message, progress);
			}
		}

        #region SplashScreen status update.

        /// <summary>
        /// The splash screen form; null when none is showing or after startup has finished with it.
        /// </summary>
        static SplashFormEx SplashScreenDlg = null;
		
		/// <summary>
		/// Does nothing when a splash already exists; DoEvents lets it paint before the blocking
		/// startup work continues on this thread.
		/// </summary>
		public static void ShowSplashScreen()
		{
			if (SplashScreenDlg != null)
				return;

            SplashScreenDlg = new SplashFormEx();
            SplashScreenDlg.Show(null);
            
            Application.DoEvents();
		}

		/// <summary>
		/// Calls Complete before Close and then clears the reference, so later update calls do
		/// nothing.
		/// </summary>
		public static void CloseSplashScreen()
		{
			if (SplashScreenDlg == null)
				return;

			SplashScreenDlg.Complete();
			SplashScreenDlg.Close();
			SplashScreenDlg = null;
		}

        #endregion

        #region External exception handling

        /// <summary>
        /// Both global handlers route into ProcessException.
        /// </summary>
        private static void DomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
		{
			ProcessException((Exception)args.ExceptionObject);
		}

		private static void ThreadUnhandledExceptionHandler(object sender, ThreadExceptionEventArgs args)
		{
			ProcessException(args.Exception);
		}

		/// <summary>
		/// Shows the feedback dialog, preceded by an extra message box for the E_FAIL result code.
		/// In finally, a non-null exception is logged as fatal and ends the process through
		/// ExitSequence with fail-fast, even if showing the dialog threw. A null exception only
		/// shows the dialog.
		/// </summary>
		public static void ProcessException(Exception ex)
		{
			try
			{
                UserFeedbackDlg msg = null;
				if (ex != null)
				{
					if (ex.HResult == -2147467259) // E_FAIL (0x80004005)
					{
						string cmsg = "E_FAIL (0x80004005) Windows system error was detected. Program was unable to handle this error. In order to fix it you can try the following:" +
							"\n\n  - Install all recent Windows updates" +
							"\n  - Reinstall graphic card drivers" +
							"\n  - Check system files integrity using Windows utilities" +
							"\n\nAlso you can encounter this error while using program on a virtual machine or in a remove access application";

						logger.Info("E_FAIL Encountered");
						System.Windows.Forms.MessageBox.Show(null, cmsg, "EEGStudio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					}

					msg = new UserFeedbackDlg(ex);
				}
				else
					msg = new UserFeedbackDlg();

				msg.ShowDialog();
			}
			finally
			{
				if (ex != null)
				{
					logger.Fatal(ex);
					ExitSequence(false, ex);
				}
			}
		}
        #endregion

        #region Free device resources

		/// <summary>
		/// Releases device resources through DeviceBase.Shutdown; ExitSequence calls it only when
		/// saving configuration.
		/// </summary>
		public static void ShutDownHardware()
		{
			DeviceBase.Shutdown();
		}

        #endregion

        public static bool CriticalDialogShowed
        {
            get { return criticalDialogShowed; }
            set { criticalDialogShowed = value; }
        }
        static bool criticalDialogShowed = false;
       
		/// <summary>
		/// Returns true for every feature, so every feature-gated branch in this class runs.
		/// </summary>
		public static bool FeatureInvolved(ProgramGlobalFeature feature)
		{
            return true;
		}
	}
}
