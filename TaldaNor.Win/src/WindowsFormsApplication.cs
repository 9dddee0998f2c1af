/*
 * Runs the Windows Forms client: it picks a database file from the stored configuration, checks
 * the database against the modules and updates or creates it, starts the modules, runs the logon
 * loop and shows the main window. StartEx drives the steps SetupConnection,
 * CheckCompabilityAndUpdate, StartUpModules, _GuardRecursiveUpdate and _DoLogon, and repeats them
 * while needReconnect is set. LogOff and ChangeConnection repeat the same steps after a logoff.
 * The steps share needReconnect, readyToStart, _isLoggedOff, _securitySystemObjectSpace and the
 * inherited ConnectionString. Application_CustomHandleException turns failures into localized
 * message boxes, and some of its branches set needReconnect to decide whether the loop runs again.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Core.ModelEditor;
using DevExpress.ExpressApp.Win.SystemModule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using System.Threading;
using TaldaNor.Module.Security;
using TaldaNor.Configuration;
using System.IO;
using TaldaNor.Common;
using TaldaNor.Common.Errors;
using DevExpress.ExpressApp.Xpo;
using TaldaNor.Module.BusinessObjects;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using TaldaNor.Module;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using TaldaNor.Module.Win;
using System.Drawing;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Updating;
using TaldaNor.DBUpdater;
using TaldaNor.FileSystemData.BusinessObjects;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Persistent.Validation;

namespace TaldaNor.Win {
	public partial class WindowsFormsApplication : WinApplication, ISupportChangeConnection {

		#region Fields
		/// <summary>
		/// UpdateSplash(string) passes this key as the context. The overriding UpdateSplash sees it
		/// and writes the text straight to SplashScreen.SetDisplayText instead of calling the base
		/// version.
		/// </summary>
		private const string updateSplashContext = "updateSplashContext";
		/// <summary>
		/// Created in the constructor. CreateShowViewStrategy returns this same instance, so the
		/// strategy the base class asks for is the one already assigned to ShowViewStrategy.
		/// </summary>
		private TaldaNor.Module.Win.SdiWithModalDetailViewStrategy viewStrategy;
		/// <summary>
		/// True only when both connection setup and module startup succeeded. LogOff exits the
		/// process when it is false instead of offering a new logon.
		/// </summary>
		private bool readyToStart;

		/// <summary>
		/// ObjectSpace для логона. Инициализируется в методе TryToLogon и освободается в этом же методе в случае неудачи, 
		/// либо в методе WindowsFormsApplication.DisposeCore().
		/// </summary>
		private IObjectSpace _securitySystemObjectSpace;

		/// <summary>
		/// The constructor replaces this with the base class's private static "locker" object
		/// through reflection. _CheckCompatibilityCore then locks the same object the base class
		/// locks, so database checks from both sides cannot run at the same time.
		/// </summary>
		private static object _locker = new object();

		/// <summary>
		/// Connection-string provider with a static cache root shared by every instance.
		/// </summary>
		private class CachedDataStoreProvider : ConnectionStringDataStoreProvider, IXpoDataStoreProvider {
			private static IDisposable[] rootDisposableObjects;
			private static DataCacheRoot root;
			/// <summary>
			/// Clears the static root and disposes each stored disposable. It then nulls the array,
			/// so a second call disposes nothing again.
			/// </summary>
			public static void ResetDataCacheRoot() {
				root = null;
				if (rootDisposableObjects != null) {
					foreach (var disposable in rootDisposableObjects) {
						disposable.Dispose();
					}
					rootDisposableObjects = null;
				}
			}
			public CachedDataStoreProvider(string connectionString) : base(connectionString) { }
		}

		/// <summary>
		/// Counts consecutive failed attempts from the logon window. Logon resets it after a
		/// success and after the third failure.
		/// </summary>
		private int tryLogonCount;
		private readonly bool debugMode = Debugger.IsAttached;
		/// <summary>
		/// Set by CheckCompatibilityCore when the application updater reports that it performed an
		/// update. StartEx then skips startup actions and the main window.
		/// </summary>
		private bool _isApplicationUpdate;
		/// <summary>
		/// Set by ExitCore. StartEx checks it after the startup actions and returns before showing
		/// the main window.
		/// </summary>
		private bool _exiting;
		/// <summary>
		/// _DoLogon clears this at the start of each pass and loops while it is true. A logoff
		/// through _LogOffCore during the logon step therefore shows the logon again.
		/// </summary>
		private bool _isLoggedOff;
		#endregion

		#region Constructors
		/// <summary>
		/// Wires the modules, the view strategy and every application event handler before any
		/// startup step runs. It also captures the base class lock object.
		/// </summary>
		public WindowsFormsApplication() {
			InitializeComponent();

			// Defers view item initialization.
			this.DelayedViewItemsInitialization = true;
			// Assigned before ShowViewStrategy so that CreateShowViewStrategy finds a ready
			// instance rather than building a second one.
			this.viewStrategy = new SdiWithModalDetailViewStrategy(this);
			ShowViewStrategy = viewStrategy;

			CustomHandleException += new EventHandler<CustomHandleExceptionEventArgs>(Application_CustomHandleException);
			DatabaseVersionMismatch += Application_DatabaseVersionMismatch;
			CustomizeLanguagesList += Application_CustomizeLanguagesList;
			CreateCustomTemplate += Application_CreateCustomTemplate;
			LastLogonParametersRead += Application_LastLogonParametersRead;
			LastLogonParametersWriting += Application_LastLogonParametersWriting;
			LastLogonParametersReading += Application_LastLogonParametersReading;

			UpdateSplash(Resources.ApplicationLaunchMessage);

			// GetField returns null if the base class has no static non-public field of this name.
			// The next line depends on the field being present.
			var field = typeof(XafApplication).GetField("locker", BindingFlags.Static | BindingFlags.NonPublic);
			_locker = field.GetValue(null);
		}
		#endregion

		protected override void OnInitializing() {
			base.OnInitializing();
		}

		protected override void OnInitialized() {
			base.OnInitialized();
			// Starts with the connection string built from an empty argument. SetupConnection
			// later replaces it with one that points at the chosen database file.
			ConnectionString = AccessConnectionProvider.GetConnectionString("");
		}

		protected override void CreateDefaultObjectSpaceProvider(DevExpress.ExpressApp.CreateCustomObjectSpaceProviderEventArgs args) {
			// Builds the object space provider from whatever connection string or connection the
			// framework passes in.
			args.ObjectSpaceProvider = new XPObjectSpaceProvider(args.ConnectionString, args.Connection);
		}

		#region Event Handlers
		/// <summary>
		/// Clears the Hidden attribute on every file in the user model difference folder before
		/// base setup reads them. Directory.GetFiles throws if the folder does not exist.
		/// </summary>
		protected override void OnSetupStarted() {
			UpdateSplash(Resources.SplashScreenText_Application_SetupBegin);

			var updaterPath = UserModelDifferenceFilePath;
			string[] xmlFiles = System.IO.Directory.GetFiles(updaterPath);
			FileInfo fileInfo;
			foreach (string file in xmlFiles) {
				fileInfo = new System.IO.FileInfo(file);
				if (fileInfo.Attributes.HasFlag(FileAttributes.Hidden)) {
					fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.Hidden;
				}
			}
			base.OnSetupStarted();
		}

		protected override void OnSettingUp(ExpressApplicationSetupParameters parameters) {
			base.OnSettingUp(parameters);
		}

		protected override void OnSetupComplete() {
			base.OnSetupComplete();
			// Plugins are set up only after base setup has finished loading all modules.
			// DisposeCore closes them again.
			windowsFormsModule.SetupPlugins();
		}

		/// <summary>
		/// Runs the whole session. The inner catch routes any failure to HandleException, and the
		/// outer finally always logs off without a cancel option, even after a failure or early
		/// return.
		/// </summary>
		public void StartEx() {
			try {
				try {
					Tick.In("WinApplication.StartEx()");
					UpdateSplash(Resources.SplashScreenText_Application_Start);
					// ForceChange makes the first pass open the database dialog. OnLoggedOn clears
					// the flag after a successful logon.
					var showDialog = Config.Data.DatabasesList.ForceChange;

					// One pass connects, starts the modules, checks for a repeated update and logs
					// on. Any of these steps, or the error handler, can set needReconnect to
					// request another pass.
					do {
						readyToStart = SetupConnection(showDialog: showDialog);

						if (readyToStart) {
							readyToStart = StartUpModules();
							if (readyToStart) {
								_GuardRecursiveUpdate();
								_DoLogon();
							}
						}
						// A reconnect request makes the next pass open the database dialog. For
						// example, choosing Retry after too many failed logons sets needReconnect,
						// so the loop returns to SetupConnection with the dialog shown.
						showDialog = needReconnect;
					} while (needReconnect);

					// When the application updater has just run, or logon did not finish, the
					// session ends here and the outer finally still runs.
					if (!_isApplicationUpdate && IsLoggedOn) {
						try {
							ProcessStartupActions();

							if (!_exiting) {
								ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.ButtonStart, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.ButtonStart));

								ShowStartupWindow();
							} else {
								return;
							}
						} finally {
							StopSplash();
						}
						Tracing.Tracer.LogSeparator("Application startup done");
						Tracing.Tracer.LogSeparator("Application running");
						Tick.Out("WinApplication.Start()");
						// Returns when the application run ends. Model changes and configuration
						// are saved only after that.
						DoApplicationRun();
						if (!ignoreUserModelDiffs) { SaveModelChanges(); }

						Config.Data.Save();
					}
				} catch (Exception e) {
					// Goes through the CustomHandleException event, so the handler below decides
					// the message and whether the process exits.
					HandleException(e);
				}
			} finally {
				// canCancel false means a Cancel request from a LoggingOff handler is ignored
				// during shutdown.
				_LogOffCore(canCancel: false);
			}
			Tracing.Tracer.LogSeparator("Application stopping");
		}

		#endregion

		#region Database managment

		/// <summary>
		/// Returns false only when the user cancels the database dialog or the compatibility check
		/// throws. A non-success error code from the check reopens the dialog and tries again.
		/// </summary>
		public bool SetupConnection(bool showDialog = false) {
			var isSuccessfulContinue = true;

			var databaseFilePath = Config.Data.AppSettings.DatabaseFile;
			//страховка на появление файла базы данных времени обновления базы данных (когда старая база данных не существовала)
			string temporaryDatabaseFilePath = databaseFilePath + ".tmp";
			// A missing database file forces the dialog. A leftover ".tmp" file next to it counts
			// as present, so the dialog is not forced in that case.
			if ((!File.Exists(databaseFilePath)) && (!File.Exists(temporaryDatabaseFilePath))) {
				showDialog = true;
			}

			var retryConnection = false;

			do {
				// Each pass clears needReconnect first, so only a dialog confirmed in this pass
				// leaves it set.
				needReconnect = false;
				retryConnection = false;
				var errorCode = ErrorCode.Success;
				if (showDialog) {
					// OK sets needReconnect. StartEx then runs the full loop again, and OnLoggedOn
					// clears the flag once logon succeeds.
					if (ShowDatabaseManagmentDialog()) {
						needReconnect = true;
					} else {
						isSuccessfulContinue = false;
					}

				}

				if (isSuccessfulContinue) {
					// The file path is wrapped in double quotes before it goes to
					// GetConnectionString.
					string connectionString = "\"" + Config.Data.AppSettings.DatabaseFile + "\"";

					ConnectionString = AccessConnectionProvider.GetConnectionString(connectionString);

					try {
						errorCode = CheckCompabilityAndUpdate();
					} catch (Exception ex) {
						// An exception leaves errorCode at Success. The assignments at the end of
						// the pass then end the loop, so the method returns false without
						// reopening the dialog.
						isSuccessfulContinue = false;
						Tracing.Tracer.LogError(ex);
						retryConnection = true;
					}
				}
				// Any failure code both reopens the dialog and repeats the loop. For example,
				// UserCancelledException from declining an update sends the user back to choosing
				// a database.
				showDialog = errorCode != ErrorCode.Success;
				retryConnection = (errorCode != ErrorCode.Success);
			} while (retryConnection);
			return isSuccessfulContinue;
		}

		/// <summary>
		/// Stops the splash so the modal dialog is not hidden behind it. It returns true only for
		/// DialogResult.OK.
		/// </summary>
		private bool ShowDatabaseManagmentDialog() {
			StopSplash();
			var dialog = new DatabasesManagmentDialog(this) {
				StartPosition = FormStartPosition.CenterScreen,
				ShowInTaskbar = true
			};
			return dialog.ShowDialog() == DialogResult.OK;
		}

		/// <summary>
		/// Compares the database with the modules and repairs what it can. It returns
		/// ErrorCode.Success when the database is compatible or was created or updated, and an
		/// error code otherwise. Every failure branch logs the error and shows a localized message
		/// that prints the code as four hex digits. For example, a code of 26 appears as
		/// "(0x001A)".
		/// </summary>
		private ErrorCode CheckCompabilityAndUpdate() {

			var result = ErrorCode.Success;

			// The active list entry supplies only the name and file name shown in messages.
			DatabasesListItem selectedDatabaseListItem = Config.Data.DatabasesList.Databases.FirstOrDefault(d => d.IsActive);

			var caption = "WindowsFormsApplication\\CheckCompabilityAndUpdate";

			var updater = CreateDatabaseUpdater();

			if (updater != null) {
				var error = updater.CheckCompatibility();
				if (error != null) {
					// This error has two cases. If the file exists it cannot be read and the
					// method reports it. If the file is missing, a new database is created.
					if (error is CompatibilityUnableToOpenDatabaseError) {
						var path = Config.Data.AppSettings.DatabaseFile;
						if (File.Exists(path)) {
							var ex = error.Exception;
							Tracing.Tracer.LogError(ex);

							// Drops the file-based connection string before reporting, so the next
							// attempt starts without it.
							ConnectionString = AccessConnectionProvider.GetConnectionString("");
							StopSplash();


							result = ErrorCode.BaseExtractException;

							//Только 1 Если база данных не существует, можно предложить ее создать
							var databaseConnectionError = CaptionHelper.GetLocalizedText(caption, "ConnectionError");
							string databaseConnectionInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToConnectToTheDatabase_Mask0"), selectedDatabaseListItem.Name);
							var databaseErrorMessage = CaptionHelper.GetLocalizedText(caption, "UnrecognizedDatabaseFormat") + " (0x" + ((uint)result).ToString("X4") + ").";
							string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

							var message = databaseConnectionInfo + "\r\n\r\n" + databaseErrorMessage + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
							WinApplication.Messaging.Show(message, databaseConnectionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return result;

						}



						try {
							StartSplash();

							// Creates the target folder if needed, then builds the schema with
							// updater.Update and the built-in objects with the updater module, in
							// that order.
							var directoryPath = Path.GetDirectoryName(path);
							if (!Directory.Exists(directoryPath)) {
								Directory.CreateDirectory(directoryPath);
							}
							UpdateSplash(Resources.SplashScreenText_Application_DatabaseCreateBegin);
							updater.Update();
							UpdateSplash(Resources.SplashScreenText_Application_CreateBuiltInObjectsBegin);
							dbUpdaterModule.CreateDatabaseObjects();
							UpdateSplash(Resources.SplashScreenText_Application_CreateBuiltInObjectsEnd);
							StopSplash();
							dbUpdaterModule.SetUserValues();
							try {
								// Once the database exists, the ".tmp" file that SetupConnection
								// also accepts is removed. A failure here is only logged and does
								// not undo the new database.
								var tempDbFilePath = path + ".tmp";
								var fileInfo = new FileInfo(tempDbFilePath);
								if (fileInfo.Exists) {
									fileInfo.Delete();
								}
							} catch (Exception tempFileErr) {
								Tracing.Tracer.LogError(tempFileErr);
							}
							UpdateSplash(Resources.SplashScreenText_Application_DatabaseCreateEnd);
						} catch (Exception ex) {
							Tracing.Tracer.LogError(ex);
							result = ErrorCode.BaseCreationException;
							// A failed creation deletes the partly written file, so the next check
							// sees it as missing and offers creation again.
							ConnectionString = AccessConnectionProvider.GetConnectionString("");
							if (File.Exists(path)) {
								File.Delete(path);
							}
							StopSplash();
							var databaseConnectionError = CaptionHelper.GetLocalizedText(caption, "ConnectionError");
							string databaseConnectionInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToConnectToTheDatabase_Mask0"), selectedDatabaseListItem.Name);
							string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

							var message = databaseConnectionInfo + "\r\n\r\n" + CaptionHelper.GetLocalizedText(caption, "DatabaseCreationError")
								+ " (0x" + ((uint)result).ToString("X4") + "). " + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
							WinApplication.Messaging.Show(message, databaseConnectionError, MessageBoxButtons.OK, MessageBoxIcon.Error); ;
						}
					} else if (error is CompatibilityDatabaseIsOldError) {
						StopSplash();
						// The database is older than the modules. The user must agree before the
						// schema update runs.
						var databaseVersion = ((CompatibilityDatabaseIsOldError)error).VersionFromDatabase;
						var applicationVersion = ((CompatibilityDatabaseIsOldError)error).ModuleVersion;
						var updateCaption = CaptionHelper.GetLocalizedText(caption, "DatabaseUpdateRequired");
						string message = String.Format(CaptionHelper.GetLocalizedText(caption, "ForConnectToTheDatabaseYouMustPerformTheUpdate_Mask0"), selectedDatabaseListItem.Name) + "\r\n\r\n" +
							" * " + CaptionHelper.GetLocalizedText(caption, "CurrentVersion") + ": " + databaseVersion + "\r\n" +
							" * " + CaptionHelper.GetLocalizedText(caption, "RequiredVersion") + ": " + applicationVersion + "\r\n\r\n" +
							CaptionHelper.GetLocalizedText(caption, "UpdateDatabaseConfigurationAndContinue") + "\r\n\r\n";

						var dlgResult = WinApplication.Messaging.Show(message, updateCaption,
							MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
						if (dlgResult == DialogResult.Yes) {
							StartSplash();
							try {
								string databaseFilePath = Config.Data.AppSettings.DatabaseFile;
								UpdateSplash(Resources.SplashScreenText_Application_DatabaseUpdateBegin);
								// A backup named after the current database version is taken
								// first. If updater.Update throws, the backup is moved back over
								// the database file and the exception is rethrown to the reporting
								// catch below.
								var backupFilePath = dbUpdaterModule.CreateDatabaseBackup(databaseFilePath, databaseVersion.ToString());
								try {
									updater.Update();
								} catch (Exception) {
									ConnectionString = AccessConnectionProvider.GetConnectionString("");
									if (File.Exists(backupFilePath)) {
										if (File.Exists(databaseFilePath)) {
											File.Delete(databaseFilePath);
										}
										File.Move(backupFilePath, databaseFilePath);
									}
									throw;
								}
								UpdateSplash(Resources.SplashScreenText_Application_DatabaseUpdateEnd);
							} catch (Exception ex) {
								Tracing.Tracer.LogError(ex);
								StopSplash();
								result = ErrorCode.DatabaseUpdatingException;
								var updateError = CaptionHelper.GetLocalizedText(caption, "UpdateError");
								string databaseUpdateInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToUpdateDatabase_Mask0"), selectedDatabaseListItem.Name);
								string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);
								message = databaseUpdateInfo + "\r\n\r\n" + CaptionHelper.GetLocalizedText(caption, "DatabaseUpdateError")
									+ " (0x" + ((uint)result).ToString("X4") + "). " + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
								WinApplication.Messaging.Show(message, updateError, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						} else {
							// Declining the update returns a failure code, so SetupConnection
							// reopens the database dialog.
							result = ErrorCode.UserCancelledException;
						}
					} else if (error is CompatibilityApplicationIsOldError) {
						StopSplash();

						var databaseVersion = ((CompatibilityApplicationIsOldError)error).VersionFromDatabase;
						var applicationVersion = ((CompatibilityApplicationIsOldError)error).ModuleVersion;
						var updateCaption = CaptionHelper.GetLocalizedText(caption, "DatabaseUpdateRequired");
						string message = String.Format(CaptionHelper.GetLocalizedText(caption, "ForConnectToTheDatabaseYouMustPerformTheUpdate_Mask0"), selectedDatabaseListItem.Name) + "\r\n\r\n" +
							" * " + CaptionHelper.GetLocalizedText(caption, "CurrentVersion") + ": " + databaseVersion + "\r\n" +
							" * " + CaptionHelper.GetLocalizedText(caption, "RequiredVersion") + ": " + applicationVersion + "\r\n\r\n" +
							CaptionHelper.GetLocalizedText(caption, "UpdateDatabaseConfigurationAndContinue") + "\r\n\r\n";

						var dlgResult = WinApplication.Messaging.Show(message, updateCaption,
							MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
						if (dlgResult == DialogResult.Yes) {
							StartSplash();
							try {
								string databaseFilePath = Config.Data.AppSettings.DatabaseFile;
								UpdateSplash(Resources.SplashScreenText_Application_DatabaseUpdateBegin);
								var backupFilePath = dbUpdaterModule.CreateDatabaseBackup(databaseFilePath, databaseVersion.ToString());
								try {
									// Rewrites the stored module version records to match
									// moduleInfoType instead of changing the schema.
									dbUpdaterModule.UpdateModuleInfo(moduleInfoType);
								} catch (Exception) {
									ConnectionString = AccessConnectionProvider.GetConnectionString("");
									if (File.Exists(backupFilePath)) {
										if (File.Exists(databaseFilePath)) {
											File.Delete(databaseFilePath);
										}
										File.Move(backupFilePath, databaseFilePath);
									}
									throw;
								}
								UpdateSplash(Resources.SplashScreenText_Application_DatabaseUpdateEnd);
							} catch (Exception ex) {
								Tracing.Tracer.LogError(ex);
								StopSplash();
								result = ErrorCode.DatabaseUpdatingException;
								var updateError = CaptionHelper.GetLocalizedText(caption, "UpdateError");
								string databaseUpdateInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToUpdateDatabase_Mask0"), selectedDatabaseListItem.Name);
								string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);
								message = databaseUpdateInfo + "\r\n\r\n" + CaptionHelper.GetLocalizedText(caption, "DatabaseUpdateError")
									+ " (0x" + ((uint)result).ToString("X4") + "). " + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
								WinApplication.Messaging.Show(message, updateError, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						} else {
							result = ErrorCode.UserCancelledException;
						}
					} else {
						// Any other compatibility error is reported without an attempt to repair
						// it.
						result = ErrorCode.OtherBaseExtractException;
						var updateError = CaptionHelper.GetLocalizedText(caption, "UpdateError");
						string databaseUpdateInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToUpdateDatabase_Mask0"), selectedDatabaseListItem.Name);
						var databaseCompabilityError = String.Format(CaptionHelper.GetLocalizedText(caption, "DatabaseCompabilityError_Mask0"), selectedDatabaseListItem.FileName);
						string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

						var message = databaseUpdateInfo + "\r\n\r\n" + databaseCompabilityError + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
						WinApplication.Messaging.Show(message, updateError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

				}
			} else {
				// Without an updater the database cannot be checked, so it is treated as
				// incompatible.
				result = ErrorCode.ErrorGettingUpdater;
				var updateError = CaptionHelper.GetLocalizedText(caption, "UpdateError");
				string databaseUpdateInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToUpdateDatabase_Mask0"), selectedDatabaseListItem.Name);
				var databaseCompabilityError = String.Format(CaptionHelper.GetLocalizedText(caption, "DatabaseCompabilityError_Mask0"), selectedDatabaseListItem.FileName);
				string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

				var message = databaseUpdateInfo + "\r\n\r\n" + databaseCompabilityError + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
				WinApplication.Messaging.Show(message, updateError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return result;
		}

		#endregion

		/// <summary>
		/// One object space is shared by file store setup, the Windows module startup and the
		/// custom authentication startup, and it is disposed after all three. Any failure requests
		/// a reconnect and returns false.
		/// </summary>
		private bool StartUpModules() {
			bool startUp = false;
			try {
				using (IObjectSpace securityObjectSpace = CreateObjectSpace()) {
					FileSystemStoreConfig.Setup(securityObjectSpace, Config.Data.AppSettings);
					windowsFormsModule.StartUp(securityObjectSpace);
					// The authentication startup runs only when the configured authentication is a
					// CustomAuthentication.
					CustomAuthentication customAuthentication = ((SecurityStrategyBase)Security).Authentication as CustomAuthentication;
					if (customAuthentication != null) {
						customAuthentication.StartUp(securityObjectSpace);
					}
				}
				startUp = true;
			} catch (Exception ex) {
				needReconnect = true;
				Tracing.Tracer.LogError(ex);
				// Reported as an AppException, so the error handler shows a connection error with
				// the code instead of ending the process.
				HandleException(new AppException(ErrorCode.TableCreaingException));
			}
			return startUp;
		}

		/// <summary>
		/// When the process was started with the "ApplicationUpdateComplete" argument and the
		/// updater still reports that an update is needed, it throws instead of updating again.
		/// StartEx catches the exception and the session ends.
		/// </summary>
		private void _GuardRecursiveUpdate() {
			var args = Environment.GetCommandLineArgs();
			if (args != null && args.Length > 0) {
				foreach (var arg in args) {
					if (arg == "ApplicationUpdateComplete") {
						var applicationUpdater = this.CreateApplicationUpdater();
						if (applicationUpdater != null && applicationUpdater.NeedAppUpdate()) {
							throw new UserFriendlyException(new SystemException(ExceptionLocalizerTemplate<UserVisibleExceptionResourceLocalizer, UserVisibleExceptionId>.GetExceptionMessage(UserVisibleExceptionId.UnexpectedRecursiveApplicationUpdate)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the logon window modally when logon parameters are needed. Otherwise it calls
		/// Logon(null), which rethrows any logon failure.
		/// </summary>
		private void _DoLogon() {
			do {
				_isLoggedOff = false;
				if (SecuritySystem.Instance.NeedLogonParameters) {
					Tracing.Tracer.LogText("Logon With Parameters");
					var action = CreateLogonAction();
					var helper = new PopupWindowShowActionHelper(action);
					using (var window = helper.CreatePopupWindow(false)) {
						// The splash is stopped just before the dialog opens, so the logon window
						// is not covered.
						StopSplash();
						window.ShowDialog();
					}
				} else {
					Logon(null);
				}
			} while (_isLoggedOff);
		}

		/// <summary>
		/// Clearing needReconnect here ends the reconnect loops in StartEx and LogOff after a
		/// successful logon.
		/// </summary>
		protected override void OnLoggedOn(LogonEventArgs args) {
			base.OnLoggedOn(args);
			RemoveSplash();
			needReconnect = false;
			(((SecurityStrategyBase)Security).Authentication as CustomAuthentication).AskLogonParameters = true;
			// A forced database selection applies only until the first successful logon. The
			// cleared flag is saved so it does not carry over to the next launch.
			if (Config.Data.DatabasesList.ForceChange) {
				Config.Data.DatabasesList.ForceChange = false;
				Config.Data.Save();
			}
		}

		protected override List<Controller> CreateLogonWindowControllers() {
			List<Controller> result = base.CreateLogonWindowControllers();
			// Adds two extra controllers to the ones the base logon window uses.
			result.Add(this.CreateController<AuthenticationViewController>());
			result.Add(this.CreateController<WinFocusDefaultDetailViewItemController>());
			return result;
		}

		/// <summary>
		/// With a logon window, failures keep the window open for the first two attempts. The third
		/// attempt closes it and raises TooMuchLogonAttempts, whose handler asks whether to retry.
		/// For example, three wrong passwords give counts 1 and 2 with an error shown, then 3
		/// closes the window and resets the count to 0. Without a window, the error is rethrown to
		/// the caller.
		/// </summary>
		protected override void Logon(PopupWindowShowActionExecuteEventArgs logonWindowArgs) {
			try {
				TryToLogon(logonWindowArgs);
				if (logonWindowArgs != null) {
					logonWindowArgs.CanCloseWindow = true;
				}
				tryLogonCount = 0;
			} catch (Exception ex) {
				if (logonWindowArgs != null) {
					tryLogonCount++;
					if (tryLogonCount < 3) {
						HandleException(ex);
						logonWindowArgs.CanCloseWindow = false;
					} else {
						logonWindowArgs.CanCloseWindow = true;
						tryLogonCount = 0;
						HandleException(new AppException(ErrorCode.TooMuchLogonAttempts));
					}

				} else {
					throw;
				}
			}
		}

		/// <summary>
		/// Performs the logon. The object space used for logon stays open after success and is
		/// disposed on the next attempt, on failure, or in DisposeCore.
		/// </summary>
		private void TryToLogon(PopupWindowShowActionExecuteEventArgs logonWindowArgs) {
			Tracing.Tracer.LogSubSeparator("Start logon process");
			if (isLoggedOn) {
				Tracing.Tracer.LogText("The user already logged on");
			}
			LogonEventArgs eventArgs = new LogonEventArgs(SecuritySystem.LogonParameters);
			try {
				ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.LogonStart, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.LogonStart));

				OnLoggingOn(eventArgs);
				// Runs the compatibility check, and through it the application update check,
				// before any credentials are checked.
				CheckCompatibility();
				try {
					if (_securitySystemObjectSpace != null) {
						_securitySystemObjectSpace.Dispose();
						_securitySystemObjectSpace = null;
					}
					_securitySystemObjectSpace = CreateObjectSpace(SecuritySystem.Instance.UserType);
					SecuritySystem.Instance.Logon(_securitySystemObjectSpace);
					if (logonWindowArgs != null) {
						logonWindowArgs.CanCloseWindow = true;
						if ((logonWindowArgs.PopupWindow != null) && (SecuritySystem.LogonParameters != null)) {
							WriteLastLogonParameters((DetailView)logonWindowArgs.PopupWindow.View, SecuritySystem.LogonParameters);
						}
					}
					Tracing.Tracer.LogSubSeparator("Logon successful");
					isLoggedOn = true;

					// The language preference is read before user model differences load. If those
					// differences change it, the language is initialized again.
					string preferredLanguage = GetPreferredLanguage();

					ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.LogonFinish, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.LogonFinish));

					LoadUserDifferences();
					EnsureShowViewStrategy();
					if (preferredLanguage != GetPreferredLanguage()) {
						InitializeLanguage();
					}

					OnLoggedOn(eventArgs);
				} finally {
					// Secured logon parameters are cleared whether logon succeeds or fails.
					SecuritySystem.Instance.ClearSecuredLogonParameters();
				}
			} catch (ThreadAbortException) {
				//do nothing - user cancel exception
			} catch (Exception e) {
				Tracing.Tracer.LogSubSeparator("Logon failed");
				Boolean handled = false;
				try {
					isLoggedOn = false;
					// Undoes a partial logon. It ends an authenticated session and disposes the
					// object space, so the next attempt starts clean.
					if (SecuritySystem.Instance.IsAuthenticated) {
						SecuritySystem.Instance.Logoff();
					}
					if (_securitySystemObjectSpace != null) {
						_securitySystemObjectSpace.Dispose();
						_securitySystemObjectSpace = null;
					}
					handled = OnLogonFailed(SecuritySystem.LogonParameters, e);
				} catch (Exception ex) {
					// If the failure handler itself throws, the original logon exception is
					// attached to the new exception's Data under this key.
					ex.Data.Add("XafApplicationLogonCatchException", e);
					throw ex;
				}
				if (!handled) {
					throw;
				}
			}
		}

		/// <summary>
		/// Continues only when _LogOffCore closed all windows and a main window had existed. It
		/// then reconnects with the dialog if needReconnect is set, logs on again in a loop, and
		/// shows a new main window. The process exits if startup was not ready or logon did not
		/// succeed.
		/// </summary>
		public override void LogOff() {
			if (_LogOffCore(canCancel: true)) {
				if (readyToStart == false) {
					System.Windows.Forms.Application.Exit();
					return;
				};
				do {
					if (needReconnect) {
						// The connection string is reset before SetupConnection builds the new one
						// from the chosen database.
						ConnectionString = AccessConnectionProvider.GetConnectionString("");
						readyToStart = SetupConnection(showDialog: true);
						if (readyToStart) {
							readyToStart = StartUpModules();
							if (readyToStart) {
								_GuardRecursiveUpdate();
							}
						}
					}
					if (readyToStart) {
						_DoLogon();
					}
				} while (needReconnect);
				if (isLoggedOn == false) {
					System.Windows.Forms.Application.Exit();
					return;
				};
				try {
					ProcessStartupActions();

					ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.ButtonStart, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.ButtonStart));

					ShowStartupWindow();
				} finally {
					StopSplash();
				}
			}
		}

		/// <summary>
		/// Returns true only when the user was logged on, nothing cancelled the logoff, every
		/// window closed, and a main window existed beforehand. Model changes are saved before
		/// Logoff while the user's model is still loaded. Setting _isLoggedOff makes a running
		/// _DoLogon loop show the logon again.
		/// </summary>
		private bool _LogOffCore(bool canCancel) {
			if (IsLoggedOn) {
				LoggingOffEventArgs eventArgs = new LoggingOffEventArgs(SecuritySystem.LogonParameters, canCancel);
				OnLoggingOff(eventArgs);
				if (!(canCancel && eventArgs.Cancel)) {
					var hasMainWindow = ShowViewStrategy.MainWindow != null;
					if (ShowViewStrategy.CloseAllWindows()) {
						if (!(ignoreUserModelDiffs)) { SaveModelChanges(); }
						isLoggedOn = false;
						SecuritySystem.Instance.Logoff();
						OnLoggedOff();
						_isLoggedOff = true;
						_ResetUserDifferences();
						return hasMainWindow;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Setting needReconnect first makes the LogOff loop reopen the database dialog before
		/// showing the logon again.
		/// </summary>
		void ISupportChangeConnection.ChangeConnection() {
			needReconnect = true;
			LogOff();
		}

		/// <summary>
		/// Set by a confirmed database dialog, a module startup failure, ChangeConnection and a
		/// Retry after too many logons. It is cleared at the start of each SetupConnection pass and
		/// by OnLoggedOn.
		/// </summary>
		private bool needReconnect;

		/// <summary>
		/// Marks every exception handled except validation errors, which are left for the
		/// framework. Cancellations are silent. AppException codes get connection messages, and
		/// TooMuchLogonAttempts sets needReconnect from the Retry or Cancel choice. Any other
		/// exception shows a critical error, forces the database dialog on the next launch and ends
		/// the process with exit code 1.
		/// </summary>
		void Application_CustomHandleException(object sender, CustomHandleExceptionEventArgs e) {
			StopSplash();
			if (e.Exception != null) {
				if (e.Exception is ValidationException) {
					e.Handled = false;
					return;
				}
				e.Handled = true;
				if (e.Exception is IUserFriendlyException) {
					WinApplication.Messaging.Show(e.Exception.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if ((e.Exception is ActionExecutionException) && ((((ActionExecutionException)e.Exception).Action != null) && (((ActionExecutionException)e.Exception).Action.Id == "ChangePasswordOnLogon"))) {
					WinApplication.Messaging.Show(e.Exception.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (e.Exception is OperationCanceledException) {
				} else if (e.Exception is AppException) {
					var ex = e.Exception as AppException;
					switch (ex.Code) {
						case ErrorCode.TooMuchLogonAttempts: {
								var selectedDatabaseListItem = Config.Data.DatabasesList.Databases.FirstOrDefault(d => d.IsActive);

								var caption = "WindowsFormsApplication\\CustomHandleException";


								var databaseLogonCaption = CaptionHelper.GetLocalizedText(caption, "LoginFailed");

								string logonInfoDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "FailedToConnectToTheDatabaseAfterSeveralAttemptsMask0"), selectedDatabaseListItem.Name);
								var retryInfo = CaptionHelper.GetLocalizedText(caption, "ClickRetryOrCancel");

								var message = logonInfoDetails + "\r\n\r\n" + retryInfo + "\r\n\r\n";

								var dlgResult = WinApplication.Messaging.Show(message, databaseLogonCaption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
								// Retry makes StartEx or LogOff run another pass with the database
								// dialog. Cancel ends the loop without a logon.
								if (dlgResult == DialogResult.Retry) {
									needReconnect = true;
								} else {
									needReconnect = false;
								}
								break;
							}
						default: {
								var selectedDatabaseListItem = Config.Data.DatabasesList.Databases.FirstOrDefault(d => d.IsActive);

								var caption = "WindowsFormsApplication\\CheckCompabilityAndUpdate";
								var databaseConnectionError = CaptionHelper.GetLocalizedText(caption, "ConnectionError");
								string databaseConnectionInfo = String.Format(CaptionHelper.GetLocalizedText(caption, "UnableToConnectToTheDatabase_Mask0"), selectedDatabaseListItem.Name);
								// The code is printed as four hex digits, matching the messages
								// from CheckCompabilityAndUpdate.
								var databaseErrorMessage = CaptionHelper.GetLocalizedText(caption, "DatabaseError") + " (0x" + ((uint)ex.Code).ToString("X4") + ").";
								string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText(caption, "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

								var message = databaseConnectionInfo + "\r\n\r\n" + databaseErrorMessage + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
								WinApplication.Messaging.Show(message, databaseConnectionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								break;
							}
					}
				} else {
					var caption = "WindowsFormsApplication\\CustomHandleException";
					string seeLogFileDetails = String.Format(CaptionHelper.GetLocalizedText("WindowsFormsApplication\\CheckCompabilityAndUpdate", "SeeLogfileForDetailsMask0"), Config.TraceLogFile);

					var message = CaptionHelper.GetLocalizedText(caption, "ThisApplicationHasEncounteredCriticalError") + "\r\n\r\n" +
						CaptionHelper.GetLocalizedText(caption, "PressOkToTerminateTheApplication") + "\r\n\r\n" + "***" + "\r\n" + seeLogFileDetails + "\r\n\r\n";
					WinApplication.Messaging.Show(message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// The forced change is saved before the process exits, so the next start opens
					// the database dialog.
					Config.Data.DatabasesList.ForceChange = true;
					Config.Data.Save();
					Environment.Exit(1);
				}
			}
		}

		/// <summary>
		/// Updates the database automatically only when a debugger is attached. Otherwise it
		/// throws, and _CheckCompatibilityCore does not check compatibility again.
		/// </summary>
		void Application_DatabaseVersionMismatch(object sender, DevExpress.ExpressApp.DatabaseVersionMismatchEventArgs e) {
			if (Debugger.IsAttached) {
				e.Updater.Update();
				e.Handled = true;
			} else {
				throw new InvalidOperationException(
					"The application cannot connect to the specified database, because the latter doesn't exist or its version is older than that of the application.\r\n" +
					"This error occurred  because the automatic database update was disabled when the application was started without debugging.\r\n" +
					"To avoid this error, you should either start the application under Visual Studio in debug mode, or modify the source code of the 'DatabaseVersionMismatch' event handler to enable automatic database update, " +
					"or manually create a database using the 'DBUpdater' tool.\r\n" +
					"Anyway, refer to the 'Update Application and Database Versions' help topic at http://www.devexpress.com/Help/?document=ExpressApp/CustomDocument2795.htm for more detailed information. If this doesn't help, please contact our Support Team at http://www.devexpress.com/Support/Center/");
			}
		}

		/// <summary>
		/// Restores the last employee from the stored "Employee" option and clears the password. A
		/// value that is not a GUID, or a GUID with no matching employee, leaves the parameters
		/// unchanged, and any exception is only logged.
		/// </summary>
		void Application_LastLogonParametersReading(object sender, LastLogonParametersReadingEventArgs e) {
			CustomLogonParameters logonParameters = e.LogonObject as CustomLogonParameters;
			if (logonParameters != null) {
				try {
					Guid id = Guid.Empty;
					string logonEmployeeGuid = e.SettingsStorage.LoadOption("", "Employee");
					if (Guid.TryParse(logonEmployeeGuid, out id)) {
						// Uses the object space that CreateLogonWindowObjectSpace attached to the
						// logon parameters.
						Employee employee = logonParameters.ObjectSpace.GetObjectByKey<Employee>(id);
						if (employee != null) {
							logonParameters.Employee = employee;
							logonParameters.Password = "";
						}
					}
				} catch (Exception ex) {
					Tracing.Tracer.LogError(ex);
				}
			}
		}

		/// <summary>
		/// If no employee was restored, or the restored one is inactive, selects the last active
		/// user in AvailableUsers. When none is active the employee is left as it was.
		/// </summary>
		void Application_LastLogonParametersRead(object sender, LastLogonParametersReadEventArgs e) {
			CustomLogonParameters logonParameters = e.LogonObject as CustomLogonParameters;
			if (logonParameters != null) {
				XPCollection<Employee> availableUsers = logonParameters.AvailableUsers;
				Employee employee = logonParameters.Employee;
				if ((employee == null) || !employee.IsActive) {
					if (availableUsers != null) {
						Employee lastActiveUser = availableUsers.LastOrDefault<Employee>(delegate(Employee user) {
							return user.IsActive;
						});
						if (lastActiveUser != null) {
							logonParameters.Employee = lastActiveUser;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores only the employee's Oid under "Employee". It sets Handled only when an employee
		/// is present.
		/// </summary>
		void Application_LastLogonParametersWriting(object sender, LastLogonParametersWritingEventArgs e) {
			CustomLogonParameters logonParameters = e.LogonObject as CustomLogonParameters;
			if (logonParameters != null) {
				Employee employee = logonParameters.Employee;
				if (employee != null) {
					e.SettingsStorage.SaveOption("", "Employee", employee.Oid.ToString());
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Chooses a form template by context, with fixed sizes for the main and detail windows.
		/// The custom context "FirstLaunch" gets a fixed-size popup without a control box.
		/// </summary>
		void Application_CreateCustomTemplate(object sender, CreateCustomTemplateEventArgs e) {
			if (e.Context == TemplateContext.ApplicationWindow) {
				var template = new TaldaNor.Module.Win.Templates.MainFormTemplate() {
					Size = new Size(950, 700),
					StartPosition = FormStartPosition.CenterScreen
				};
				e.Template = template;
			} else if (e.Context == TemplateContext.View) {
				var template = new TaldaNor.Module.Win.Templates.DetailViewFormTemplate() {
					Size = new Size(700, 600),
					StartPosition = FormStartPosition.CenterScreen
				};
				e.Template = template;
			} else if (e.Context == TemplateContext.NestedFrame) {
				var template = new TaldaNor.Module.Win.Templates.CustomNestedFrameTemplate();
				e.Template = template;
			} else if (e.Context == TemplateContext.PopupWindow) {
				e.Template = new TaldaNor.Module.Win.Templates.CustomPopupForm();
			} else if (e.Context == "FirstLaunch") {
				e.Template = new TaldaNor.Module.Win.Templates.CustomPopupForm() {
					Size = new Size(500, 300),
					ControlBox = false,
					StartPosition = FormStartPosition.CenterScreen
				};
			}
		}

		/// <summary>
		/// Adds the current UI culture to the language list unless it is "en-US" or already listed.
		/// </summary>
		void Application_CustomizeLanguagesList(object sender, CustomizeLanguagesListEventArgs e) {
			string userLanguageName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			if (userLanguageName != "en-US" && e.Languages.IndexOf(userLanguageName) == -1) {
				e.Languages.Add(userLanguageName);
			}
		}
		#region Obsolete

		/// <summary>
		/// Drops the loaded model after logoff, so the next user's differences load from scratch.
		/// </summary>
		private void _ResetUserDifferences() {
			// Reset current user differences
			DropModel();
		}
		#endregion

		/// <summary>
		/// Attaches the new object space to the logon parameters so the last-logon handlers can
		/// load employees from it. The cast requires the parameters to be CustomLogonParameters.
		/// </summary>
		protected override IObjectSpace CreateLogonWindowObjectSpace(object logonParameters) {
			IObjectSpace objectSpace = CreateObjectSpace();
			((CustomLogonParameters)logonParameters).ObjectSpace = objectSpace;
			return objectSpace;
		}

		/// <summary>
		/// Returns the instance built in the constructor, creating one only if none exists yet.
		/// </summary>
		protected override ShowViewStrategyBase CreateShowViewStrategy() {
			if (this.viewStrategy == null) {
				this.viewStrategy = new SdiWithModalDetailViewStrategy(this);
			}
			return this.viewStrategy;
		}

		public void UpdateSplash(string message) {
			UpdateSplash(updateSplashContext, message, null);
		}
		/// <summary>
		/// Text sent with updateSplashContext goes directly to the splash display and does nothing
		/// when no splash exists. Every other context goes to the base implementation.
		/// </summary>
		public override void UpdateSplash(string context, string caption, string description, params object[] additionalParams) {
			if (context == updateSplashContext) {
				if (this.SplashScreen != null) {
					this.SplashScreen.SetDisplayText(caption);
				}
			} else {
				base.UpdateSplash(context, caption, description, additionalParams);
			}
		}

		/// <summary>
		/// Runs the application updater first. If it reports an update, the process exits and
		/// pending messages are pumped, and _isApplicationUpdate stops StartEx from continuing. A
		/// database that cannot be opened is only logged at this stage and the database check still
		/// runs.
		/// </summary>
		protected override void CheckCompatibilityCore() {
			_isApplicationUpdate = false;
			IApplicationUpdater updater = CreateApplicationUpdater();
			if (updater != null) {
				ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.CheckCompatibilityAndUpdate, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.CheckCompatibilityAndUpdate));
				try {
					_isApplicationUpdate = updater.CheckAndUpdate();
				} catch (UnableToOpenDatabaseException ex) {
					Tracing.Tracer.LogError(ex);
				}
			}
			if (_isApplicationUpdate) {
				System.Windows.Forms.Application.Exit();
				System.Windows.Forms.Application.DoEvents();
			} else {
				_CheckCompatibilityCore();
			}
		}

		/// <summary>
		/// Skipped when DatabaseUpdateMode is Never, and does nothing when moduleInfoType is null.
		/// An old or unopenable database raises DatabaseVersionMismatch and is checked again if the
		/// handler reports it handled. Any error left afterwards becomes a CompatibilityException.
		/// With UpdateDatabaseAlways, a compatible database still raises the event with
		/// ForceUpdateDatabase set.
		/// </summary>
		private void _CheckCompatibilityCore() {
			if (DatabaseUpdateMode != DatabaseUpdateMode.Never) {
				bool lockTaken = false;
				try {
					// Exclusively lock the synchronizing object to ensure that no database updates are started simultaneously
					// in several 'concurrent' AppDomains (e.g., when an Asp.Net application is uploaded to a production site via 
					// XCOPY and its first request invokes multiple site pages).
					Monitor.Enter(_locker, ref lockTaken);

					ApplicationStatusUpdater.Notify(ApplicationStatusMesssageId.CheckCompatibility, ApplicationStatusMesssagesLocalizer.Active.GetLocalizedString(ApplicationStatusMesssageId.CheckCompatibility));
					if (this.moduleInfoType != null) {
						DatabaseUpdater updater = CreateDatabaseUpdater();
						CompatibilityError compatibilityError = updater.CheckCompatibility();
						if (compatibilityError != null) {
							if (compatibilityError is CompatibilityDatabaseIsOldError || compatibilityError is CompatibilityUnableToOpenDatabaseError) {
								DatabaseVersionMismatchEventArgs args = new DatabaseVersionMismatchEventArgs(updater, compatibilityError);
								OnDatabaseVersionMismatch(args);
								if (args.Handled) {
									compatibilityError = updater.CheckCompatibility();
								}
							}
							if (compatibilityError != null) {
								throw new CompatibilityException(compatibilityError);
							}
						} else if (this.DatabaseUpdateMode == DatabaseUpdateMode.UpdateDatabaseAlways) {
							DatabaseVersionMismatchEventArgs args = new DatabaseVersionMismatchEventArgs(updater, null);
							updater.ForceUpdateDatabase = true;
							OnDatabaseVersionMismatch(args);
						}
					}
				} finally {
					if (lockTaken) {
						Monitor.Exit(_locker);
					}
				}
			}
		}

		/// <summary>
		/// Creates the splash lazily so StartSplash can be called again after StopSplash.
		/// </summary>
		public override void StartSplash() {
			if (this.SplashScreen == null) {
				this.SplashScreen = new Splasher();
			}
			base.StartSplash();
		}

		public override void StopSplash() {
			base.StopSplash();
		}

		public override void SaveModelChanges() {
			base.SaveModelChanges();
		}

		/// <summary>
		/// User model differences that fail to deserialize are logged and skipped, so logon
		/// continues with the shared model.
		/// </summary>
		protected override void LoadUserDifferences() {
			try {
				base.LoadUserDifferences();
			} catch (ModelDeserializationException ex) {
				Tracing.Tracer.LogError(ex);
				//If the error occured when user differences are deserialized, simply ignore them.
			}
		}

		protected override void ExitCore() {
			_exiting = true;
			base.ExitCore();
		}


		/// <summary>
		/// Closes the plugins opened in OnSetupComplete and disposes the logon object space kept
		/// since the last logon, before base disposal.
		/// </summary>
		protected override void DisposeCore() {
			if (windowsFormsModule != null) {
				windowsFormsModule.CloseUpPlugins();
			}
			if (_securitySystemObjectSpace != null) {
				_securitySystemObjectSpace.Dispose();
				_securitySystemObjectSpace = null;
			}
			base.DisposeCore();
		}
		protected override void SetLanguageCore(String languageName) {
			base.SetLanguageCore(languageName);
			// Relocalizes the stored user settings after each language change.
			Config.Data.UserSettings.Localize();
		}
		/// <summary>
		/// Stops if any window refuses to close. The current user differences are saved before the
		/// editor opens so it starts from them. The aspect provider is swapped for a new one on the
		/// same aspect and restored in finally. Changes are saved again only when the editor form
		/// implements IModelEditorSettings.
		/// </summary>
		public void EditModelEx() {
			if (!ShowViewStrategy.CloseAllWindows()) {
				return;
			}
			ModelDifferenceStore store = CreateUserModelDifferenceStore();
			if (store != null) {
				store.SaveDifference(((ModelApplicationBase)Model).LastLayer);
			}
			ICurrentAspectProvider currentAspectProvider = ((ModelApplicationBase)Model).CurrentAspectProvider;
			try {
				((ModelApplicationBase)Model).CurrentAspectProvider = new CurrentAspectProvider(currentAspectProvider.CurrentAspect);
				using (Form editorForm = CreateModelEditorForm()) {
					editorForm.ShowDialog();
					if ((editorForm is IModelEditorSettings) && (store != null)) {
						store.SaveDifference(((ModelApplicationBase)Model).LastLayer);
					}
				}
			} finally {
				((ModelApplicationBase)Model).CurrentAspectProvider = currentAspectProvider;
			}
		}
	}
}
