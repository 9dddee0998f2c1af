/*
 * Keeps the application's settings in one shared static Config instance, builds it at startup and
 * keeps backups of it. InitializeInternal_ first finds the local configuration file, or copies the
 * installation copy over it, and deserializes it with XmlSerializer. If reading fails, it falls
 * back to per-module backups or a fresh instance; if the stored application description differs,
 * it rebuilds from the source. It then loads the license, media and input-default parts from their
 * own files, validates everything, and runs InitializeAlways for culture, theme, registry paths
 * and library roots. When a rebuild calls for it, the library folders are copied from the source
 * tree on a background task with a progress meter, and .bakN backups are written. The static data
 * field, ActiveConfigFileName and state_ are shared by all these steps, and Save writes nothing
 * until an initialization has set ActiveConfigFileName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Elegant.Ui;
using MessageBox = System.Windows.Forms.MessageBox;
using Microsoft.Win32;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Essentials;
using Ralvidor.EEG9.InstanceCoordinator;
using Ralvidor.Parameters;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using NLog;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// General static DataBase of EEG network node software (EESStudio).
    /// </summary>
	public class Config : ICloneable
	{
        /// <summary>
        /// NLog logger for this class. Read, copy, backup and save failures that are caught are
        /// logged here rather than rethrown.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The single shared instance. Read, backup recovery and UpdateConfig assign it directly,
		/// and the Data property creates it on first access; the static helpers read it instead of
		/// any particular instance.
		/// </summary>
		private static Config data = null;

        /// <summary>
        /// Main config file chosen by the last initialization: the located local file, or the
        /// default name in the active configuration folder when none was found. Save and
        /// BackupConfigs write to it, and Save does nothing while it is null or empty.
        /// </summary>
        static string ActiveConfigFileName = null;

        /// <summary>
        /// Set only while InitializeInternal_ runs the library migration task, and cleared after
        /// EndTask returns. CopyConfigurationFiles returns at once when it is null, so the copy
        /// only runs through that task.
        /// </summary>
        private static BackgroundTaskLauncherEx migratelauncher = null;

        /// <summary>
        /// True only while InitializeInternal_ runs; the finally block there clears it even when an
        /// exception escapes.
        /// </summary>
        private static bool Initializing = false;

        /// <summary>
        /// Outcome of the last primary initialization. Fail doubles as "not decided yet": each
        /// later check records a more specific value only while the state is still Fail, so the
        /// first reason recorded is kept.
        /// </summary>
        private static ConfigInitState state_ = ConfigInitState.Unknown;

        /// <summary>
        /// Clone of the previous InputDefPar, held between StoreStaticData and RestoreStaticData so
        /// that a freshly created Config keeps the earlier non-calibration input parameter sets. It
        /// is null outside that window.
        /// </summary>
        private static InputDefaultParameters storedStaticInputDefPars = null;

        /// <summary>
        /// Colour themes offered for the UI. The value is stored in the Theme XML attribute and
        /// turned into a library theme by GetTheme.
        /// </summary>
        public enum VisualThemes
        {
            [Description("Windows7")]
            Windows7,
            [Description("Office2010TP")]
            Office2010TP,
            [Description("Office2010Blue")]
            Office2010Blue,
            [Description("Office2010Black")]
            Office2010Black,
            [Description("Office2010Silver")]
            Office2010Silver,
            [Description("Office2007Blue")]
            Office2007Blue,
            [Description("Office2007Black")]
            Office2007Black,
            [Description("Office2007Silver")]
            Office2007Silver,
            [Description("System")]
            System
        }

        /// <summary>
        /// Initialization failed
        /// </summary>
        [XmlIgnore]
        public static Exception InitException = null;

        /// <summary>
        /// In release version we use a strict confugration file date control to pervent interference between various versions 
        /// </summary>
        static bool ConfigurationDateControlEnabled = true;

        /// <summary>
        /// Currently computed application description (for configuration file compatibility control purpose)
        /// </summary>
        string ApplicationDescription;
        /// <summary>
        /// Instance flags, so a newly created or deserialized Config runs language and theme setup
        /// once in InitializeAlways.
        /// </summary>
        [XmlIgnore]
        bool LanguageInitilized = false;
        /// <summary>
        /// Theme kept when the XML has no Theme attribute.
        /// </summary>
        VisualThemes _VisualTheme = Config.VisualThemes.Windows7;
        bool ThemeInitilized = false;

        // Obsolete configuration file's data (stored in backwards compatibility reasons)
        [XmlElement(ElementName = "Key")]
        public string _obsoleteKey;

        /// <summary>
        /// Number of attempts Read and TryReadConfigPart make on one file before giving up; the
        /// attempts follow each other with no delay.
        /// </summary>
        private const int ReadCountMax = 3;

        /// <summary>
        /// Parameters related to data folders settings
        /// </summary>
        public PathParameters PathPar;
        /// <summary>
        /// System parameters (global for the runtime)
        /// </summary>
        public SystemParameters SysPar;
        /// <summary>
        /// Device tuning parameters
        /// </summary>
        public TuningParameters TunePar;
        /// <summary>
        /// Combined parameters (paths, sizes) for various programm layouts (input, process, report)
        /// </summary>
        public MainLayoutParameters LayoutPar;
        /// <summary>
        /// Parameters for dashboard
        /// </summary>
		[XmlElement(ElementName = "DashBoard")]
        public DashboardConfigParameters DashboardPar;
        /// <summary>
        /// Parameters for LAN and WAN connections
        /// </summary>
        public NetworkParameters NetPar;
        /// <summary>
        /// Acquisition default parameters
        /// </summary>
        [XmlIgnore]
        public InputDefaultParameters InputDefPar;
        /// <summary>
        /// Appearance paramteres for data plotting layouts
        /// </summary>
        public DataPlotParameters PlotPar;
        /// <summary>
        /// Parameters used for printing any content to printers
        /// </summary>
        public PrintParameters PrintPar;
        /// <summary>
        /// Application wide calculation parameters for data post processing input modules
        /// </summary>
        public ProcessingCalculationParameters ProcCalcPar;
        /// <summary>
        /// Application wide appearance parameters for data post processing input modules
        /// </summary>
        public ProcessingAppearanceParameters ProcAppearPar;
        /// <summary>
        /// Parameters used for publishing computing results to spreadshits, .txt files and assembling PDF reports
        /// </summary>
        public PublishParameters PublishPar;
        /// <summary>
        /// Parameters used for managing multimedia stimulator programs and play lists
        /// </summary>
        [XmlIgnore]
        public MediaParameters MediaPar;
        /// <summary>
        /// Data export parameters
        /// </summary>
        public ExportParameters ExportPar;
        /// <summary>
        /// License options for the application instance
        /// </summary>
        [XmlIgnore]
        public LicenseParameters LicensePar;

        /// <summary>
        /// Not written to XML, so it lasts only for the session.
        /// </summary>
        [XmlIgnore]
        public CalibrationProfile TemporaryCalProfile = null;
        
        /// <summary>
        /// Application language
        /// </summary>        
        Ralvidor.CommonData.LanguageID _Language = LanguageID.ENG;

        /// <summary>
        /// Showing measure units that adjust to the current region's settings
        /// </summary>
        [XmlIgnore]
		public bool IsMetric { get; private set; } = true;

        /// <summary>
        /// Show splash screen on startup
        /// </summary>
        bool showSplashScreen = true;

        /// <summary>
        /// Static access point for the shared instance. The first time the getter finds no
        /// instance, it runs a full Initialize with library migration allowed. If that
        /// initialization fails before an instance is assigned, the getter returns null and the
        /// next access tries again. The setter ignores null.
        /// </summary>
        [XmlIgnore]
		public static Config Data
		{
			get
			{
				if (Config.data == null)
                    Config.Initialize(false, true);
				return Config.data;
			}
			set
			{
				if (value != null && value != null)
					Config.data = value;
			}
		}

        /// <summary>
        /// Returns the config file to use in a folder: the default file name if it exists,
        /// otherwise the first top-level file matching the config name pattern, in whatever order
        /// the file system enumerates them. Returns null when the folder is missing or holds
        /// neither.
        /// </summary>
        static string LocateConfigurationFile(string path)
        {
            if (!Directory.Exists(path))
                return null;

            string bckName = CommonProc.IncludeSeparator(path) + PathParameters.ConfigFileNameDefault;
            if (File.Exists(bckName))
                return bckName;

            var files = Directory.EnumerateFiles(path, PathParameters.ConfigFileNamePattern, SearchOption.TopDirectoryOnly);
            foreach (var s in files) // will try to find configuration file that confir to a pattern
                return s;

            return null;
        }

        /// <summary>
        /// Decides whether a file found while scanning the source tree is copied during migration.
        /// </summary>
        static bool ConfigFileValid(string filename)
        {
            var extention = Path.GetExtension(filename).ToLower();
            // The extension check is case-insensitive. The sample GARLARA file name is accepted by a
            // case-insensitive match on the whole name, whatever its extension.
            return ConfigExtentions.IsSupportedConfigurationExtention(extention) || (string.Compare(filename, PathParameters.SampleGARLARAFileName,true) == 0);
        }

        /// <summary>
        /// One library folder expected under the source tree. Name is the folder name from the
        /// standard config paths without its trailing separator; SourcePath is filled in by
        /// PopulateConfigurationFilesList once a scanned folder ends with that name.
        /// </summary>
        class LibraryFolder
        {
            public string Name;
            public string SourcePath = null;
            /// <summary>
            /// Debug text in the form "name path", with placeholders for a missing name or path.
            /// </summary>
            public override string ToString()
            {
                string s;
                if (this.Name == null) s = "--noname--";
                else s = this.Name;
                s = s + " ";
                if (this.SourcePath != null)
                    s = s + this.SourcePath;
                else s = s + "--no path--";
                return s;
            }
        }

        /// <summary>
        /// Recursively collects migratable files under path into filelist, depth first, with Level
        /// counting depth from the root call (0). Two folders are pruned along with all their
        /// contents: the source configuration parameters folder and the default data folder. Both
        /// are compared by exact, case-sensitive string equality after a separator is appended.
        /// Hidden or system subfolders are never entered.
        /// </summary>
        static void PopulateConfigurationFilesList(int Level, string path, List<FileInfo> filelist, List<LibraryFolder> LibFolderList)
        {
            if (CommonProc.IncludeSeparator(path) == PathParameters.SourceConfigurationParametersPath) return;
            if (CommonProc.IncludeSeparator(path) == PathParameters.DefaultDataPath) return;

            var dir = new DirectoryInfo(path);

            var readingLibs = false;
            // Only folders one or two levels below the root are matched against library names.
            // Matching is a case-sensitive EndsWith, and only the first library in list order that
            // matches receives the SourcePath.
            if (Level == 1 || Level == 2) readingLibs = true;

            if (readingLibs && LibFolderList != null)
            {
                foreach (var f in LibFolderList)
                {
                    if (path.EndsWith(f.Name))
                    {
                        f.SourcePath = path;
                        break;
                    }
                }
            }

            foreach (var file in dir.GetFiles())
            {
                // Files carrying the Hidden or System flag are skipped, whatever other flags they
                // have.
                if ((file.Attributes & (FileAttributes.Hidden | FileAttributes.System)) != 0)
                    continue;
                
                if (ConfigFileValid(file.Name))
                    filelist.Add(file);
            }

            foreach (var subdir in dir.GetDirectories())
                if ((subdir.Attributes & FileAttributes.Hidden) == 0 && (subdir.Attributes & FileAttributes.System) == 0)
                    PopulateConfigurationFilesList(Level + 1, subdir.FullName, filelist, LibFolderList);
        }

        /// <summary>
        /// Copiing all any knid of file supported by library manager from the specified source folder to the customly specified library folder
        /// </summary>
        /// <param name="dirSrc">Path to souce directory</param>
        /// <param name="dirDst">Path to destion directory</param>
        /// <param name="OverwriteEnabled">Enable overriding files in destination directory</param>
        public static void CopyConfigurationFiles(string dirSrc, string dirDst, Boolean OverwriteEnabled)
        {
            // Without the launcher there is no progress meter to drive, so nothing is done;
            // InitializeInternal_ sets the launcher before scheduling this call.
            if (Config.migratelauncher == null)
                return;
            // From here on both roots end with a separator, which the relative-path arithmetic in
            // the copy loop relies on.
            dirSrc = CommonProc.IncludeSeparator(dirSrc);
            dirDst = CommonProc.IncludeSeparator(dirDst);
            try
            {
                // Common folders to be scanned for library configuration files
                var vecttypestoreader = new List<StandardPathID>();
                vecttypestoreader.Add(StandardPathID.Scenario);
                vecttypestoreader.Add(StandardPathID.ConclusionTemplates);
                vecttypestoreader.Add(StandardPathID.TrendDescriptions);
                vecttypestoreader.Add(StandardPathID.DashboardLayouts);

                vecttypestoreader.Add(StandardPathID.Bands);
                vecttypestoreader.Add(StandardPathID.Occurrences);
                vecttypestoreader.Add(StandardPathID.Montages);
                vecttypestoreader.Add(StandardPathID.AverageMatrixes);
                vecttypestoreader.Add(StandardPathID.Pairs);
                vecttypestoreader.Add(StandardPathID.CommutationProfiles);
                vecttypestoreader.Add(StandardPathID.GradientScales);
                vecttypestoreader.Add(StandardPathID.BioProtocols);

                vecttypestoreader.Add(StandardPathID.BFBPresenters);
                vecttypestoreader.Add(StandardPathID.PlayLists);
                vecttypestoreader.Add(StandardPathID.SleepStages);


                vecttypestoreader.Add(StandardPathID.PhotoStimulations);
                vecttypestoreader.Add(StandardPathID.PhonoStimulations);

                // Creates one LibraryFolder for each path type listed above that has a folder
                // name; types whose StandardConfigPath entry is null or empty are skipped.
                List<LibraryFolder> LibFolderList = new List<LibraryFolder>();
                foreach (var pathtype in vecttypestoreader)
                {
                    string folderName = PathParameters.StandardConfigPath[(int)pathtype];
                    if (string.IsNullOrEmpty(folderName)) continue;
                    LibraryFolder o = new LibraryFolder();
                    o.Name = CommonProc.ExcludeSeparator(folderName);
                    LibFolderList.Add(o);
                }

                // Makes FilesInfo alphabeticaly sorted collection of all files from a directory and subdirectories
                List<FileInfo> FileList = new List<FileInfo>();
                // Fills FileList and sets SourcePath on each library found in the source tree.
                // Libraries with no matching folder keep a null SourcePath and are left untouched
                // by the cleanup below.
                PopulateConfigurationFilesList(0, dirSrc, FileList, LibFolderList);
                int entiriesCount = FileList.Count;
                // The meter always gets at least one entry, so its range is never zero. The single
                // Increment after the loop fills it when nothing was copied.
                if (entiriesCount == 0) entiriesCount = 1;

                Config.migratelauncher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Initialize, 0);
                Config.migratelauncher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.EntriesCountSet, entiriesCount);

                // Preprocess destination directory and remove any files in the destination libraries folder which are missing in the source folder
                List<string> LibrariesNotInSourceFolder = new List<string>();
                // Cleanup pass. For each library present in the source, any destination subfolder
                // whose name matches no source subfolder (compared case-insensitively through
                // ToUpper) is deleted with its contents. Only subfolders are compared; loose files
                // in a destination library stay. Example: destination Montages holds A and B while
                // source Montages holds only a, so only B is queued.
                foreach (var f in LibFolderList)
                {
                    if (string.IsNullOrEmpty(f.SourcePath) == false)
                    {
                        var destlibstr = dirDst + f.Name;
                        if (Directory.Exists(destlibstr))
                        {
                            DirectoryInfo destlibdir = new DirectoryInfo(destlibstr);
                            var destsubdirs = destlibdir.GetDirectories();
                            if (destsubdirs.Length != 0)
                            {
                                DirectoryInfo srclibdir = new DirectoryInfo(f.SourcePath);
                                foreach (var destsubdir in destsubdirs)
                                {
                                    var key = destsubdir.Name.ToUpper();
                                    var found = false;
                                    foreach (var srcsubdir in srclibdir.GetDirectories())
                                    {
                                        var k = srcsubdir.Name.ToUpper();
                                        if (key == k)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found == false)
                                        LibrariesNotInSourceFolder.Add(destsubdir.FullName);
                                }
                            }
                        }
                    }
                }

                // Deletion runs only after all destination listings have been compared, so no
                // folder is removed while the lists are still being walked.
                foreach (var libdirstr in LibrariesNotInSourceFolder)
                    CommonProc.RemoveFolderWithContents(libdirstr, 1000, true);


                int ii = 0; // Current entity number
                foreach (FileInfo fi in FileList)
                {
                    // Add directory of the current entry relatively srouce direcrory
                    string FileRelativeDirectoryStr = "";
                    // fi.DirectoryName has no trailing separator while dirSrc has one. Example:
                    // with dirSrc C:\Src\ (7 chars), a file in C:\Src\Montages gives Substring(7)
                    // = Montages, which becomes Montages\. A file directly in C:\Src (6 chars)
                    // fails the length test and gets an empty relative path.
                    if (dirSrc.Length < fi.DirectoryName.Length)
                        FileRelativeDirectoryStr = CommonProc.IncludeSeparator(fi.DirectoryName.Substring((int)(dirSrc.Length)));

                    // Files in the source directory
                    string entryDirStrSource = dirSrc + FileRelativeDirectoryStr;

                    // Files will be copied to the destination directory
                    string entryDirStrDest = dirDst + FileRelativeDirectoryStr;
                    // Check the desitnation path
                    if (Directory.Exists(entryDirStrDest) == false)
                        Directory.CreateDirectory(entryDirStrDest);

                    // Construct source and destinatoion file names
                    string fileDestStr, fileSrcStr;
                    fileSrcStr = entryDirStrSource + fi.Name;
                    fileDestStr = entryDirStrDest + fi.Name;

                    // Copying a file
                    // Send the current migrated file name to thpost processing information in the UI dialog
                    Config.migratelauncher.LaunchProgressMeterCommand(ProgressMeterCommand.FileNameSet, fileDestStr);
                    try
                    {
                        // A failed copy, such as an existing target when OverwriteEnabled is false
                        // or a locked file, is only logged. The loop goes on and the counter still
                        // advances.
                        System.IO.File.Copy(fileSrcStr, fileDestStr, OverwriteEnabled);
                    }
                    catch
                    {
                        string info = "CONFIG. Copy from " + fileSrcStr + " to " + fileDestStr + "  failed";
                        logger.Info(info);
                    }
                    ii++;
                    // Notify the progress meter
                    Config.migratelauncher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Increment, ii);
                }

                // In the case of empy list set the progress to its end 
                if (entiriesCount == 1)
                {
                    // Also taken when the list held exactly one file; in that case the meter
                    // receives Increment with 1 a second time.
                    Config.migratelauncher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Increment, 1);
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                Exception ExceptionObject = e;
                // Any other failure, such as a folder that cannot be listed, ends the whole copy
                // and is shown to the user as the full exception text.
                MessageBox.Show(ExceptionObject.ToString());
            }
            finally
            {
                // Sent on every exit from the try, so the progress meter always receives its
                // closing command.
                Config.migratelauncher.LaunchProgressMeterCommand(Ralvidor.CommonData.ProgressMeterCommand.Terminate, 0);
            }
        }

        /// <summary>
        /// Public entry point for building or rebuilding the shared configuration. ResetFromSource
        /// discards the local file and starts from the installation copy. MigrateAllowed permits
        /// copying the library folders when that copy is needed. An exception from
        /// InitializeInternal_ is kept in InitException and leaves the result false; the final
        /// State is logged in every case.
        /// </summary>
        public static bool Initialize(bool ResetFromSource, bool MigrateAllowed)
        {
            InitException = null;
            bool result = false;
            try
            {
                result = InitializeInternal_(ResetFromSource, MigrateAllowed, true);
            }
            catch (Exception e)
            {
                InitException = e;
            }
            string s = "CONFIG. Init State: " + State.ToString();
            logger.Error(s);
            return result;
        }

        /// <summary>
        /// State set by the last initialization; see state_ for how Fail is used.
        /// </summary>
        public static ConfigInitState State
        {
            get
            {
                return state_;
            }
            private set
            {
                state_ = value;
            }
        }

        /// <summary>
        /// Core of initialization. PrimaryIteration is true for the outer call and false for the
        /// single nested call made when the local file cannot be used. Only the outer pass resets
        /// state_ to Fail and records reasons; the nested pass, run with ResetFromSource true,
        /// rebuilds the file and never recurses again. Returns false only if state_ is still Fail
        /// at the end.
        /// </summary>
        static bool InitializeInternal_(bool ResetFromSource, bool MigrateEntireConfigurationAllowed_, bool PrimaryIteration)
        {            // ResetFromSource - complete reset directly from source configuration files
            // MigrateAllowed - alow entire set of configuration files migration (complete reset)

            if (PrimaryIteration) state_ = ConfigInitState.Fail;
            try
            {
                Config.Initializing = true;

                // View modules normally skip the public path. Import external-application mode
                // forces it and passes a project folder name to PathParameters.
                var needMakePublicPath = !Program.IsViewModule;
                string interAppCommProj = "";

                if (Program.DefaultExternalAppMode == ExternalApplicationMode.Import)
                {
                    interAppCommProj = @"Ralvidor\EEGStudio_eVoxSystem";
                    needMakePublicPath = true;
                }

                // Runs before any PathParameters path is read further down.
                PathParameters.InitializeStaticPathes(needMakePublicPath, interAppCommProj);



                // General mechanism of libraries reseting from configuration prototypes supplied as series of configuration files 
                // in the installation path

                // Library modifications history
                // I
                //      Initial library design
                // II
                //      Large changes in library datacontent
                // III
                //      Large changes in library content

                bool OverwriteExistingLibraryItems = true; // Always reset library from isntallation path
                // Main steps
                // 1 Creation of "Local settings" sturucture
                //      Leads to creation of all the libraries folders (emty)
                //      Wipes out all the configuration files in the configuration folder
                // 2 Set default path values
                //      Creation of new set of configuration files
                //      Opening of EEG9Config.xml source config (in the installation path) 
                //      Copiing collection of files from installation path to localfolder (optional migrate libray files)
                // Logic of optinal part. If the source configuration referred to in preceeding steps does not exist 
                // then look at the configuration source path for EEG9Config.xml file or any file included in SupportedConfigurationExtentionsList 
                // and assign it as EEG9Config.xml and migrate all the libraries from the installation

                bool UseDefaultEEG9Config = true;
                bool NeedMigration = false;

                // Standatrd source path
                string LocalConfigFileName = null; // It is initially empty

                string BackupConfigFileName = null;

                // BackupConfigFileName is the default file name in the active folder. It becomes
                // the target whenever the local file is replaced from the source.
                if (PathParameters.ActiveConfigurationParametersPath != null)
                    BackupConfigFileName = (PathParameters.ActiveConfigurationParametersPath) + PathParameters.ConfigFileNameDefault;

                // Each lookup gives null when its folder is missing or holds no config file.
                if (PathParameters.ActiveConfigurationParametersPath != null)
                    LocalConfigFileName = LocateConfigurationFile(PathParameters.ActiveConfigurationParametersPath);

                string SourceConfigFileName = null;
                if (PathParameters.SourceConfigurationParametersPath != null)
                    SourceConfigFileName = LocateConfigurationFile(PathParameters.SourceConfigurationParametersPath);

                bool temporalForceReset = false;

                // A missing local file is the first reason recorded, so a later read error on the
                // copied file does not replace Absent.
                if (LocalConfigFileName == null)
                {
                    if (PrimaryIteration && State == ConfigInitState.Fail)
                        state_ = ConfigInitState.Absent;

                    string info = "CONFIG: Local config file absent";
                    logger.Error(info);
                }

                // A missing local file or an explicit reset means starting from the installation
                // copy and scheduling library migration.
                if (LocalConfigFileName == null || temporalForceReset || ResetFromSource)
                {
                    UseDefaultEEG9Config = false;
                    NeedMigration = true;
                }

                bool copyFromSource = false;
                if (!UseDefaultEEG9Config) // Locals EEG9Config.xml file extracted or absent - create new one
                {
                    // The replacement is always written under the default name, whatever
                    // pattern-matched name was located before. UseDefaultEEG9Config becomes true
                    // only if the source copy succeeded. copyFromSource then makes the code skip
                    // the recovery and version checks below for a file that was just copied.
                    LocalConfigFileName = BackupConfigFileName;

                    // Get config from source directory
                    UseDefaultEEG9Config = CopySourceConfig(SourceConfigFileName, LocalConfigFileName);
                    if (UseDefaultEEG9Config)
                        copyFromSource = true;
                }

                bool NeedNewConfig = false;
                if (UseDefaultEEG9Config)
                {
                    // Read assigns data only on success. On failure data keeps whatever instance
                    // it already had, which is null on a first start and an earlier instance on
                    // re-initialization.
                    bool rd = Read(LocalConfigFileName);

                    if (rd == false)
                        if (PrimaryIteration && State == ConfigInitState.Fail)
                            state_ = ConfigInitState.ReadError;
                    if (copyFromSource == false)
                    {


                        if (!rd)
                        {
                            // Recovery is tried only when no reset was requested. A requested
                            // reset with an unreadable file simply asks for a new instance.
                            if (ResetFromSource == false)
                            {
                                Config restoredConfig = null;

                                // Modules whose backups are searched, in priority order. The
                                // running module's own backup is tried first and then the other
                                // one; for example, in Process mode the Process .bak file is read
                                // before the Input one. Other module types skip recovery entirely.
                                ApplicationModuleType[] prioritySeries = new ApplicationModuleType[] {
                                    ApplicationModuleType.Input,
                                    ApplicationModuleType.Process
                                };

                                bool primaryProcess = prioritySeries.Any(moduleType => moduleType == Program.Module_Type);
                                if (primaryProcess)
                                {
                                    string info = "CONFIG. Recovering from backup";
                                    logger.Info(info);
                                    string backupFileName = GetBackupFileName(Program.Module_Type, LocalConfigFileName);
                                    restoredConfig = TryReadConfigPart<Config>(backupFileName);
                                    if (restoredConfig == null)
                                        foreach (var module in prioritySeries)
                                        {
                                            if (module == Program.Module_Type)
                                                continue;
                                            backupFileName = GetBackupFileName(module, LocalConfigFileName);
                                            restoredConfig = TryReadConfigPart<Config>(backupFileName);
                                            if (restoredConfig != null)
                                                break;
                                        }
                                }

                                // A recovered backup is used as it is, and still goes through the
                                // version check below like a normally read file.
                                if (restoredConfig != null)
                                {
                                    // All is okay
                                    Config.data = restoredConfig;
                                }
                                else
                                {

                                    // With no usable copy, the unreadable local file is deleted so
                                    // that the nested call finds no local file and takes the
                                    // copy-from-source path. On the outer pass, migration is
                                    // allowed only when no instance exists yet. On the nested
                                    // pass, a new instance is forced instead of recursing again.
                                    CommonProc.RemoveFile(LocalConfigFileName, 1000, false);

                                    if (PrimaryIteration)
                                    {
                                        bool ex = data == null;
                                        return Config.InitializeInternal_(true, ex, false);
                                    }
                                    else
                                    {
                                        NeedNewConfig = true;
                                        ResetFromSource = true; // reset to factory defaults
                                    }
                                }
                            }
                            else
                            {
                                NeedNewConfig = true;
                            }
                        }

                        // Version check. ApplicationDescription holds the AppVersion attribute
                        // read from the file, while the current description is built from the
                        // product version; the comparison ignores case and surrounding spaces. An
                        // empty stored value counts as a mismatch and records Replace, while a
                        // different non-empty value records Updgrade. Either way the local file is
                        // deleted and rebuilt from the source, with migration, by the nested call.
                        if (data != null)
                        {
                            string curAppDescription = Ralvidor.CommonData.EegConst.GetApplicationDescription("EEGStudio", Application.ProductVersion);

                            bool DataVerionMismatch = true;
                            if (string.IsNullOrEmpty(data.ApplicationDescription) == false)
                            {
                                DataVerionMismatch = (curAppDescription.ToUpper().Trim() != data.ApplicationDescription.ToUpper().Trim());

                                if (DataVerionMismatch == true)
                                    if (PrimaryIteration && State == ConfigInitState.Fail)
                                        State = ConfigInitState.Updgrade;
                            }

                            if (DataVerionMismatch)
                            {
                                string dataApplicationDescription = data.ApplicationDescription != null ? data.ApplicationDescription : "NULL";
                                if (PrimaryIteration && State == ConfigInitState.Fail)
                                    State = ConfigInitState.Replace;
                                string info = String.Format("CONFIG. Versions mismatch. Current: {0} Config {1}", curAppDescription, dataApplicationDescription);
                                logger.Error(info);

                                // Re-copy default configuration
                                CommonProc.RemoveFile(LocalConfigFileName, 1000, false);

                                // Deleting the file first makes the nested pass treat the local
                                // file as absent and copy the source file afresh.
                                if (PrimaryIteration)
                                    return Config.InitializeInternal_(true, true, false);
                                else
                                {
                                    NeedNewConfig = true;
                                    ResetFromSource = true; // reset to factory defaults
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The source copy failed or was not needed. A requested reset still gets a new
                    // instance; otherwise the current data, if any, is kept.
                    if (ResetFromSource)
                    {
                        NeedNewConfig = true;
                    }
                }

                // Covers every path that ends without an instance, such as a failed source copy on
                // a first start.
                if (data == null)
                {
                    NeedNewConfig = true;
                }

                if (NeedNewConfig)
                {
                    // StoreStaticData must run while the old instance is still in data, and
                    // RestoreStaticData after the new one is assigned; in any other order the
                    // earlier input parameter sets are lost.
                    StoreStaticData();
                    data = new Config();
                    RestoreStaticData();
                    string info = "CONFIG. Created new";
                    logger.Info(info);
                }

                // License and media parts are XmlIgnore in the main file and live in their own
                // files. Each comes from its file, else from a module backup, else a new default
                // object, so both are always non-null after these lines.
                data.LicensePar = CreateConfigPart<LicenseParameters>(PathParameters.LicenseConfigFileName, true);
                data.MediaPar = CreateConfigPart<MediaParameters>(PathParameters.MediaConfigFileName, true);

                // On a reset, InputDefPar stays as the new instance with its restored sets.
                // Otherwise it is replaced by the separate input file, a backup or a fresh object,
                // whatever the main instance held before.
                if (!ResetFromSource)
                   data.InputDefPar = CreateConfigPart<InputDefaultParameters>(PathParameters.InputConfigFileName, true);

                // FirstRun is part of SysPar, so a new instance applies the path and export
                // defaults once, and the cleared flag is written out on the next save or backup.
                if (data.SysPar.FirstRun)
                {
                    data.PathPar.ResetDefaultPathes();

                    data.ExportPar.SetDefaults();

                    data.SysPar.FirstRun = false;
                }

                // Validate(false) creates missing parts and validates each one; InitializeAlways
                // then applies language, theme, registry paths and library roots on the validated
                // parts.
                data.Validate(false);

                data.InitializeAlways();


                // Falls back to the default name when no local file was found and the source copy
                // also failed, so Save still has a target.
                ActiveConfigFileName = LocalConfigFileName;
                if (ActiveConfigFileName == null)
                    ActiveConfigFileName = BackupConfigFileName;


                // Library service item files are removed only after a version-triggered rebuild
                // (Updgrade or Replace).
                if (state_ == ConfigInitState.Updgrade || state_ == ConfigInitState.Replace)
                    Program.RemoveAllLibraryServiceItemFiles();

                // If configuration was renewed we should copy configuration files (library items) from the source to the local folder
                // Config versions up to v.3.0.2 does not write source path to the local configuration file so customer should to do it
                // Allow config library migration
                if (MigrateEntireConfigurationAllowed_)
                {
                    // Migration needs the caller's permission, a reason (missing local file or
                    // reset) and both folders present on disk.
                    if (NeedMigration)
                    {
                        string info = String.Format("CONFIG. Migrating configuration from {0} to {1}", PathParameters.SourceConfigurationPath_, PathParameters.ActiveConfigurationPath_);
                        logger.Info(info);

                        if (Directory.Exists(PathParameters.SourceConfigurationPath_)
                            && Directory.Exists(PathParameters.ActiveConfigurationPath_))
                        {
                            // The launcher goes into the static field because
                            // CopyConfigurationFiles reads it from there to drive the progress
                            // meter. The field is cleared once EndTask returns, which makes any
                            // later direct call a no-op.
                            migratelauncher = new BackgroundTaskLauncherEx();

                            migratelauncher.SetTask(() =>
                            {
                                Config.CopyConfigurationFiles(CommonProc.IncludeSeparator(PathParameters.SourceConfigurationPath_), CommonProc.IncludeSeparator(PathParameters.ActiveConfigurationPath_), OverwriteExistingLibraryItems);
                            });
                            ProgressOptions ProgressMeterTaskOptions =
                                ProgressOptions.TaskOptions_CancelMode_Button |
                                ProgressOptions.TaskOptions_ProgressPanel_Progressbar |
                                ProgressOptions.TaskOptions_ProgressPanel_ExtraPreprocessor;

                            migratelauncher.BeginTask(ProgressMeterTaskOptions, Strings.DocumentForm_CopyConfig_ProgressBasrTitle, null);
                            migratelauncher.EndTask();

                            migratelauncher = null;
                        }
                        else
                        {
                            info = "CONFIG. Migration not possbile. One of the configration folders absent";
                            logger.Error(info);
                        }
                    }
                }

                // Backups are written on every pass that gets this far, so the .bakN files follow
                // the configuration just loaded or created.
                BackupConfigs();

                // Reached only when no earlier step recorded a reason: the state becomes Reset if
                // the caller asked for a reset and OK otherwise.
                if (PrimaryIteration && state_ == ConfigInitState.Fail)
                {
                    if (ResetFromSource)
                    {
                        state_ = ConfigInitState.Reset;
                    }
                    else
                    {
                        state_ = ConfigInitState.OK;
                    }
                }
            }
            finally
            {
                Config.Initializing = false;
            }

            // The nested call also returns through here. It never touches state_, so its result
            // reflects the reason the outer pass recorded, which is never Fail on that path.
            return state_ != ConfigInitState.Fail;
        }

        /// <summary>
        /// Copies the installation config over the local file name, replacing any existing file.
        /// Returns true only if both names are non-empty, the source exists and the target exists
        /// after the copy. A copy exception is logged and gives false.
        /// </summary>
        static private bool CopySourceConfig(string _SourceConfig_FileName, string _LocalConfig_FileName)
        {
            if (string.IsNullOrEmpty(_SourceConfig_FileName) == false &&
                string.IsNullOrEmpty(_LocalConfig_FileName) == false)
            {
                if (System.IO.File.Exists(_SourceConfig_FileName))
                {
                    try
                    {
                        bool canReplace = true;
                        System.IO.File.Copy(_SourceConfig_FileName, _LocalConfig_FileName, canReplace);

                        if (System.IO.File.Exists(_LocalConfig_FileName))
                        {
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error("CONFIG. Source configuration copy exception " + e.ToString());
                    }
                }
                else
                {
                    logger.Error("CONFIG. Source configuration file absent");
                }
            }

            return false;
        }

        // Instance may be both isntalled in a local network/WAN and be in use together with standalone instances. 
        // Therefore there is a need to sepaate the configs by the source of their instalaltion and usage 
        private static void BackupConfigs()
        {
            logger.Trace("CONFIG. Backing up configurations");

            // Only Input and Process modules keep backups, the same two modules
            // InitializeInternal_ searches when recovering the main file. Nothing is written if
            // the backups folder cannot be checked or created.
            if ((Program.Module_Type == ApplicationModuleType.Input) || (Program.Module_Type == ApplicationModuleType.Process))
            {
                if (!CommonProc.CheckPath(PathParameters.BackupsConfigPath, true))
                    return;

                // Each part's backup name is derived from its own source file name, with the
                // running module's number as the extension.
                BackupConfig(ActiveConfigFileName, Config.Data);
                BackupConfig(PathParameters.LicenseConfigFileName, Config.Data.LicensePar);
                BackupConfig(PathParameters.MediaConfigFileName, Config.Data.MediaPar);
                BackupConfig(PathParameters.InputConfigFileName, Config.Data.InputDefPar);
            }
        }

        /// <summary>
        /// Skips a null part; otherwise writes the part to the backups folder under
        /// GetBackupFileName for the running module.
        /// </summary>
        private static void BackupConfig<T>(string source, T config) where T : class
        {
            if (config != null)
            {
                var backup = GetBackupFileName(Program.Module_Type, source);
                SaveAsXml(backup, config);
            }
        }

        /// <summary>
        /// Serializes with the shared serializer for T. FileMode.Create truncates any existing file
        /// first, and errors are logged rather than rethrown.
        /// </summary>
        private static void SaveAsXml<T>(string filename, T config) where T : class
        {
            try
            {
                using (SafeFileStream fs = new SafeFileStream(filename, FileMode.Create, FileAccess.Write, false))
                {
                    XmlSerializer s = XmlSerializerService.GetXmlSerializer<T>();
                    s.Serialize(fs.Stream, config);
                }
            }
            catch (Exception e)
            {
                string info = "CONFIG. Save As " + filename + "\n" + e.ToString();
                logger.Error(info);
            }
        }

        /// <summary>
        /// Builds the backup path from the source file's name without extension, plus .bak and the
        /// module's numeric enum value. Example: source Settings.xml with a module whose value is 2
        /// gives BackupsConfigPath\Settings.bak2.
        /// </summary>
        private static string GetBackupFileName(ApplicationModuleType module, string source)
        {
            string path = PathParameters.BackupsConfigPath;
            string bakExt = ".bak" + ((uint)module).ToString();
            string bakName = System.IO.Path.GetFileNameWithoutExtension(source) + bakExt;
            var backupFile = System.IO.Path.Combine(path, bakName);
            return backupFile;
        }

        /// <summary>
        /// Deserializes the whole Config from filename straight into the static data, up to
        /// ReadCountMax times, while other readers are still allowed (FileShare.Read). A missing
        /// file throws on each attempt, so it is logged three times. Returns false after the last
        /// failure and leaves data unchanged.
        /// </summary>
        static private bool Read(string filename)
        {
            bool readSuccessfull = false;
            for (Int32 i = 0; i < ReadCountMax; i++)
            {
                readSuccessfull = false;

                try
                {
                    using (FileStream fs = new FileStream(filename, FileMode.Open,
                      FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer s = XmlSerializerService.GetXmlSerializer<Config>();
                        data = (Config)s.Deserialize(fs);
                        readSuccessfull = true;
                        break;
                    }
                }
                catch (Exception e)
                {
                    string info = String.Format("CONFIG. [{0}]. Read error. ", i) + e.ToString();
                    logger.Error(info);
                }
            }
            return readSuccessfull;
        }

        /// <summary>
        /// Loads a separately stored part. It tries the file itself, then the running module's
        /// backup, then the backups of the other modules in ascending enum order, stopping at the
        /// first that deserializes. If all fail, it returns a new T with constructor defaults.
        /// restoreFromBackup false skips the backups. Never returns null.
        /// </summary>
        static T CreateConfigPart<T>(string fileName, bool restoreFromBackup) where T: class, new()
        {
            T config = null;
            config = TryReadConfigPart<T>(fileName);

            if (config == null && restoreFromBackup)
            {
                string backup = GetBackupFileName(Program.Module_Type, fileName);
                config = TryReadConfigPart<T>(backup);
                if (config == null)
                    foreach (ApplicationModuleType m in Enum.GetValues(typeof(ApplicationModuleType)))
                    {
                        if (m == Program.Module_Type)
                            continue;
                        backup = GetBackupFileName(m, fileName);
                        config = TryReadConfigPart<T>(backup);
                        if (config != null)
                            break;
                    }
            }

            if (config == null)
            {
                config = new T();
            }

            return config;
        }

        /// <summary>
        /// Returns null without any attempt when the file does not exist. Otherwise it makes up to
        /// ReadCountMax deserialization attempts, logs each failure, and returns the first success
        /// or null.
        /// </summary>
        static T TryReadConfigPart<T>(string filename) where T : class
        {
            T restored = null;
            if (File.Exists(filename))
            {

                for (Int32 i = 0; i < ReadCountMax; i++)
                {

                    try
                    {
                        using (FileStream fs = new FileStream(filename, FileMode.Open,
                          FileAccess.Read, FileShare.Read))
                        {
                            XmlSerializer s = XmlSerializerService.GetXmlSerializer<T>();
                            T config = (T)s.Deserialize(fs);
                            restored = config;

                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string info = String.Format("CONFIG. [{0}]. File [{1}] ", i, filename) + e.ToString();
                        logger.Error(info);
                    }
                }
            }
            return restored;
        }

        /// <summary>
        /// Writes the shared instance, not necessarily the one it is called on, to
        /// ActiveConfigFileName, creating the active configuration folder if needed. It then writes
        /// the license, media and input parts to their own files. Backups are refreshed only during
        /// initialization, not here.
        /// </summary>
        public void Save()
        {
            logger.Trace("CONFIG. Save()");

            if (string.IsNullOrEmpty(ActiveConfigFileName))
                return;

            CommonProc.CheckPath(PathParameters.ActiveConfigurationParametersPath, true);

            SaveAsXml(ActiveConfigFileName, data);

            SaveAsXml(PathParameters.LicenseConfigFileName, data.LicensePar);
            SaveAsXml(PathParameters.MediaConfigFileName, data.MediaPar);

            SaveAsXml(PathParameters.InputConfigFileName, data.InputDefPar);

        }

        /// <summary>
        /// AppVersion attribute. The getter always stamps the current application description into
        /// the field, so every save records the running version. The setter, used when reading,
        /// keeps the file's value, which InitializeInternal_ compares with the current description.
        /// </summary>
        [XmlAttribute(AttributeName = "AppVersion")]
        public string __ApplicationDescription
        {
            get
            {
                string s = Ralvidor.CommonData.EegConst.GetApplicationDescription("EEGStudio", Application.ProductVersion);
                ApplicationDescription = s;
                return ApplicationDescription;
            }
            set
            {
                ApplicationDescription = value;
            }
        }

        /// <summary>
        /// Application language
        /// </summary>
        [XmlAttribute(AttributeName = "Culture")]
        public Ralvidor.CommonData.LanguageID Language
        {
            get
            {
                return _Language;
            }
            // ISC is stored as ENG, including values read from the Culture attribute, so _Language
            // never holds ISC.
            set
            {
                if (value == LanguageID.ISC) value = LanguageID.ENG;
                _Language = value;
            }
        }

        /// <summary>
        /// Curren cutlure for this session
        /// </summary>
        [XmlIgnore]
        public CultureInfo CurrentCultureInfo { get; private set; }

        /// <summary>
        /// Indicates that clinical conclusion templates are active for the current language
        /// </summary>
        [XmlIgnore]
        public bool ConclusionTemplatesEnabled { get; private set; }

        /// <summary>
        /// True for RUS, UKR and BEL; false for every other language.
        /// </summary>
        [XmlIgnore]
        public bool IsCyrillicLanguage
        {
            get
            {
                if ((_Language == LanguageID.RUS) || (_Language == LanguageID.UKR) || (_Language == LanguageID.BEL))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Initializes text constansts and message (that are embedded to all the software) for certain language
        /// </summary>
        /// <param name="lang"></param>
        internal void InitializeLanguage(LanguageID lang)
        {
            // Builds CurrentCultureInfo from the language, or from the installed UI culture for
            // ISC, and keeps the date and time formats of the culture that was current before. It
            // then applies that culture to the calling thread and refreshes the format strings in
            // LanguageData. Runs once per instance through InitializeAlways.
            logger.Info("Initialize language: " + lang.ToString());

            LanguageData.Init(Program.TestModeEnabled);

            CultureInfo currentCultur = CultureInfo.CurrentCulture;
            RegionInfo region = RegionInfo.CurrentRegion;
            // IsMetric follows the OS region, not the chosen language.
            IsMetric = region.IsMetric;

            if (lang != LanguageID.ISC) // Inlcuding settings from the wnidows ocntrol panel with placing it in to the Fromatprovider
            {
                string cultureName = LanguageData.GetCultureID(lang);
                CurrentCultureInfo = new CultureInfo (cultureName);
            }
            else // Just setting the language to the current culture
            {
                CurrentCultureInfo = CultureInfo.InstalledUICulture;
            }

            // Both flags are cleared first so that switching away from ru-RU turns them off. Only
            // the exact culture name ru-RU enables them.
            ConclusionTemplatesEnabled = false;
            SystemParameters.WideNotchEnabled = false;
            if (CurrentCultureInfo.Name == "ru-RU")
            {
                SystemParameters.WideNotchEnabled = true;
                ConclusionTemplatesEnabled = true;
            }


            // Override culture-specific aspects not based on resources
            CurrentCultureInfo.DateTimeFormat = currentCultur.DateTimeFormat.Clone() as DateTimeFormatInfo;

            // Test temporal format compatibility option
            try
            {
                // Probes whether the thread culture that is still current, whose DateTimeFormat
                // was just cloned into CurrentCultureInfo, can parse a fixed ISO 8601 timestamp
                // with an offset. If parsing throws, the copied time format gets a colon separator
                // and 24-hour patterns instead.
                var dts = "2025-03-26T15:54:07.1137564+03:00";
                var dto = DateTimeOffset.Parse(dts);
            }
            catch (Exception e)
            {
                string info = "Invalid time format: " + e.ToString() + " Override to default";
                logger.Info(info);
                CurrentCultureInfo.DateTimeFormat.TimeSeparator = ":";
                CurrentCultureInfo.DateTimeFormat.ShortTimePattern = "HH:mm";
                CurrentCultureInfo.DateTimeFormat.LongTimePattern = "HH:mm:ss";
            }

           

            // Only the calling thread changes culture; other threads keep their own.
            Thread.CurrentThread.CurrentCulture = CurrentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = CurrentCultureInfo;

            ErrorManager.SetCulture(CurrentCultureInfo);
            // Must follow the thread assignment above, because
            // InitializeLanguageDependentConstants reads CultureInfo.CurrentCulture.
            InitializeLanguageDependentConstants();

            LanguageInitilized = true;
        }

        /// <summary>
        /// Derives format strings from the current thread culture. The time offset formats print
        /// their arguments in reverse order, so index 0 comes last. Example with separator ":" and
        /// arguments (5, 3, 1): HMS gives 01:03:05, HMS_ gives 1:03:05, and MS with (5, 3) gives
        /// 03:05.
        /// </summary>
        private static void InitializeLanguageDependentConstants()
        {
            CultureInfo currentCultur = CultureInfo.CurrentCulture;

            // ShortDatePattern
            DateTimeFormatInfo dateTimeFormatInfo = currentCultur.DateTimeFormat;
            LanguageData.ShortDateFormat = dateTimeFormatInfo.ShortDatePattern;

            // Time offset in hours, minutes, and seconds
            string sep = currentCultur.DateTimeFormat.TimeSeparator;
            LanguageData.TimeOffsetFormatHMS = "{2:D2}" + sep + "{1:D2}" + sep + "{0:D2}";
            LanguageData.TimeOffsetFormatMS = "{1:D2}" + sep + "{0:D2}";
            LanguageData.TimeOffsetFormatS = "{0:D2}";
            LanguageData.TimeOffsetFormatHMS_ = "{2:D1}" + sep + "{1:D2}" + sep + "{0:D2}";
            LanguageData.TimeOffsetFormatMS_ = "{1:D1}" + sep + "{0:D2}";
            LanguageData.TimeOffsetFormatS_ = "{0:D1}";
            LanguageData.MillisecondsSeparator = currentCultur.NumberFormat.CurrencyDecimalSeparator;

            // Contacts
            LanguageData.Contacts_EmailAddressSupport = "support@vendor.example";
            LanguageData.Contacts_EmailAddressOfficial = "info@vendor.example";
            LanguageData.Contacts_WWWAddressOfficial = "www.vendor.example";
            // Only the web address varies, and only for the ru-ru culture; the other contact
            // strings are the same for every culture.
            if (currentCultur.Name.ToLower() == "ru-ru")
                LanguageData.Contacts_WWWAddressOfficial = "www.vendor-ru.example";
            LanguageData.Contacts_PhoneOfficial = "+1 555 010 0000";
            LanguageData.Contacts_FaxOfficial = "+1 555 010 0000";

            // Extra folder name from culture name
            LanguageData.UpdateExtraFolderName(currentCultur.Name);

            UnitFactorConvert.ConstructUnitFactorList();
        }


        /// <summary>
        /// Application color theme 
        /// </summary>
        [XmlAttribute(AttributeName = "Theme")]
		public VisualThemes VisualTheme
		{
			get
			{
				return _VisualTheme;
			}
			set
			{
				_VisualTheme = value;
			}
		}

		/// <summary>
		/// Checks that the theme assembly file, named after the EmbeddedTheme value, can be read as
		/// an assembly name. The relative file name is resolved against the process's current
		/// directory. A missing or invalid file throws, which gives false.
		/// </summary>
		public static bool CommonThemeExists(EmbeddedTheme embtheme)
		{ 
			string st = string.Format("Elegant.Ui.Common.Theme.{0}.dll", embtheme);
			try {
				AssemblyName name = AssemblyName.GetAssemblyName(st);
				return name != null;
			} catch (Exception) {
			
			}
			return false;
		}

		/// <summary>
		/// Maps the stored theme to the library theme. Office2010TP becomes Office2010Transition,
		/// and any value not listed falls back to Windows7.
		/// </summary>
		public static EmbeddedTheme GetTheme(VisualThemes Theme)
		{
			switch(Theme) {			
			case VisualThemes.Windows7: 
				return EmbeddedTheme.Windows7;			
			case VisualThemes.Office2010TP:
				return EmbeddedTheme.Office2010Transition;
			case VisualThemes.Office2010Blue:
				return EmbeddedTheme.Office2010Blue;			
			case VisualThemes.Office2010Black:
				return EmbeddedTheme.Office2010Black;			
			case VisualThemes.Office2010Silver:
				return EmbeddedTheme.Office2010Silver;			
			case VisualThemes.Office2007Blue:
				return EmbeddedTheme.Office2007Blue;			
			case VisualThemes.Office2007Black:
				return EmbeddedTheme.Office2007Black;			
			case VisualThemes.Office2007Silver:
				return EmbeddedTheme.Office2007Silver;			
			case VisualThemes.System:
				return EmbeddedTheme.System;			
			}
			return EmbeddedTheme.Windows7;
		}

		/// <summary>
		/// View modules always use Windows7, and any other theme whose assembly cannot be found
		/// also falls back to Windows7. The chosen theme is then loaded for the navigation bar, the
		/// default controls and the ribbon.
		/// </summary>
		internal void InitializeTheme(VisualThemes theme)
		{
            if (Program.IsViewModule)
            {
                theme = VisualThemes.Windows7;
            }
            EmbeddedTheme embtheme = GetTheme(theme);            
			if (!CommonThemeExists(embtheme))
				embtheme = EmbeddedTheme.Windows7;
            SkinManager.LoadEmbeddedTheme(embtheme, Product.NavigationBar);
            SkinManager.LoadEmbeddedTheme(embtheme, Product.Default);
            SkinManager.LoadEmbeddedTheme(embtheme, Product.Ribbon);

            ThemeInitilized = true;
		}

        [XmlAttribute(AttributeName = "ShowSplash")]
		public bool ShowSplashScreen
		{
			get
			{
				return showSplashScreen;
			}
			set
			{
				showSplashScreen = value;
			}
		}

		/// <summary>
		/// Every part gets a default instance. XmlSerializer calls this constructor before filling
		/// elements from the file, so parts absent from the XML, and the XmlIgnore parts, keep
		/// these defaults after Read.
		/// </summary>
		public Config()
		{
            PathPar = new PathParameters();
            SysPar = new SystemParameters();
            TunePar = new TuningParameters();
            LayoutPar = new MainLayoutParameters();
            DashboardPar = new DashboardConfigParameters();
            NetPar = new NetworkParameters();
            InputDefPar = new InputDefaultParameters();
            PlotPar = new DataPlotParameters();
            PrintPar = new PrintParameters();
            ProcCalcPar = new ProcessingCalculationParameters();
            ProcAppearPar = new ProcessingAppearanceParameters();
            PublishPar = new PublishParameters();
            MediaPar = new MediaParameters();
            ExportPar = new ExportParameters();
            LicensePar = new LicenseParameters();
  		}

        /// <summary>
        /// Points a library at its folder and gives it the shared file-listing, order-file and
        /// resource lookups.
        /// </summary>
        private void InitLibrary(LibraryBase lib, string LibraryPath)
        {
            lib.BaseLibraryPath = LibraryPath;
            lib.GetFilesMethod = ConfigExtentions.GetLibraryFiles;
            lib.GetOrderFileMethod = ConfigExtentions.GetLibraryOrderFile;
            lib.ResourceMan = Ralvidor.EEG9.Properties.Resources.ResourceManager;

        }

        /// <summary> Initializes static singeltones </summary>
        public void InitializeAlways()
		{
            // Language and theme run once per instance, using the values held by the shared data
            // rather than this instance's own fields.
            if (LanguageInitilized == false)
            {
                InitializeLanguage(Config.data._Language);
            }
			if ( ThemeInitilized == false )
			{
                InitializeTheme(Config.data._VisualTheme);
			}
            SizingAndSpacing.InitializeScaleFactor();
            // Register master pathes in registry (required for 1.0.0.45 and newer coversions)
            RegisterMasterPathes();

            // The Input module gets the acquisition layout, the processing module the process
            // layout, and any other module the view layout; PathParameters receives the same type.
            if (Program.IsInputModule)
                MainLayoutParameters.SetActiveLayoutType(LayoutType.Asquisition);
            else if (Program.IsProcessingModule)
                MainLayoutParameters.SetActiveLayoutType(LayoutType.Process);
            else
                MainLayoutParameters.SetActiveLayoutType(LayoutType.View);
            PathParameters.SetActiveLayoutType(MainLayoutParameters.ActiveLayoutType);

            // The library folders are assigned only after PathParameters has the active layout
            // type, so every path read below reflects it.
            InitLibrary(Program.MontageList, PathParameters.MontagesPath);
            InitLibrary(Program.CommProfileList, PathParameters.CommutationProfilesPath);
            InitLibrary(Program.BioProtList, PathParameters.BioProtocolsPath);
            InitLibrary(Program.AverageMatrixList, PathParameters.AverageMatrixesPath);
            InitLibrary(Program.OccurrenceTemplateList, PathParameters.OccurrenceTemplatesPath);
            InitLibrary(Program.GradientScaleList,PathParameters.GradientScalesPath);
            InitLibrary(Program.FirSpecificationList, PathParameters.FirSpecificationsPath);
            InitLibrary(Program.BandSetList, PathParameters.BandSetsPath);

            InitLibrary(Program.FlashStimProgList, PathParameters.FlashStimProgsPath);
            InitLibrary(Program.AudioStimProgList, PathParameters.AudioStimProgsPath);
            InitLibrary(Program.ScenarioProgList, PathParameters.ScenarioProgsPath);

            InitLibrary(Program.ConclusionTemplateList, PathParameters.ConclusionTemplatesPath);
            InitLibrary(Program.PairSetList, PathParameters.PairSetsPath);

            InitLibrary(Program.SleepStageSetList, PathParameters.SleepStageSetsPath);

            InitLibrary(Program.TrendDescList, PathParameters.TrendDescriptionsPath);

            InitLibrary(Program.DashboardsList, PathParameters.DashboardsPath);

            InitLibrary(Program.PlugInDescriptionList,PathParameters.PlugInDescriptionPath);

            InitLibrary(Program.PlayListList, PathParameters.PlayListsPath);
            InitLibrary(Program.PresDescriptionList, PathParameters.BFBPresentersPath);
        }
 
        /// <summary>
        /// Records the install, data and configuration paths under the current user's registry
        /// Software key, creating the vendor key, its Path subkey and a further subkey if absent.
        /// View modules write nothing. The files path and configuration path values are written
        /// only when set, so older values stay in place otherwise.
        /// </summary>
        private void RegisterMasterPathes()
        {
            if (Program.IsViewModule)
                return;

            RegistryKey hks = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software", true);
            hks.CreateSubKey("Ralvidor")?.Close();

            if (hks != null) 
            { 
                RegistryKey hksi = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor", true); 
                if (hksi != null) 
                { 
                    hksi.CreateSubKey("Path")?.Close(); 
                    hksi.Close(); 
                }
                hks.Close();
            }


            using (RegistryKey hkm = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor\Path", true))
            if (hkm != null)
            {
                hkm.SetValue("Eeg9MainPath", Application.StartupPath);

                if (Config.Data.PathPar.CustomDataPath != null)
                    hkm.SetValue("Eeg9FilesPath", Config.Data.PathPar.CustomDataPath);

                if (PathParameters.ActiveConfigurationParametersPath != null)
                    hkm.SetValue("Eeg9ConfigPath", PathParameters.ActiveConfigurationParametersPath);

                hkm.Close();
            }

            RegistryKey hka = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Ralvidor", true);
            hka.CreateSubKey("EEG9")?.Close();

            if (hka != null)
                hka.Close();
        }

        /// <summary>
        /// Replaces a null part, or any part when ForceReset is true, with a new default, then lets
        /// the part validate itself with the same flag. Pars is passed by ref so that the
        /// replacement reaches the field.
        /// </summary>
        private void Check<T>(ref T Pars, bool ForceReset) where T : IParametersBase, new()
        {
            if ((Pars == null) || (ForceReset))
                Pars = new T();
            Pars.Validate(ForceReset);
        }

        /// <summary>
        /// The simulator mode is copied from the device controller before any Check call, so it is
        /// already in place when InputDefPar is validated. The license part is only created when
        /// null and gets no Validate call.
        /// </summary>
        private void Validate(bool ForceReset)
        {
            InputDefaultParameters.SimulatorMode = Program.DeviceController.SimulatorMode;

            Check<PathParameters>(ref PathPar, ForceReset);
            Check<SystemParameters>(ref SysPar, ForceReset);
            Check<TuningParameters>(ref TunePar, ForceReset);
            Check<MainLayoutParameters>(ref LayoutPar, ForceReset);
            Check<DashboardConfigParameters>(ref DashboardPar, ForceReset);
            Check<NetworkParameters>(ref NetPar, ForceReset);
            Check<InputDefaultParameters>(ref InputDefPar, ForceReset);
            Check<DataPlotParameters>(ref PlotPar, ForceReset);
            Check<PrintParameters>(ref PrintPar, ForceReset);
            Check<ProcessingCalculationParameters>(ref ProcCalcPar, ForceReset);
            Check<ProcessingAppearanceParameters>(ref ProcAppearPar, ForceReset);
            Check<PublishParameters>(ref PublishPar, ForceReset);
            Check<MediaParameters>(ref MediaPar, ForceReset);
            Check<ExportParameters>(ref ExportPar, ForceReset);

            if (LicensePar == null)
                LicensePar = new LicenseParameters();

        }

        /// <summary>
        /// Brings config references and library contents into agreement. Profiles with certain
        /// service IDs are removed, and each stored library file name that matches no existing item
        /// is replaced by a service, default or first available item. Both the libraries and the
        /// shared Config fields can change.
        /// </summary>
        internal void ReconcileLibraries()
        {
            // Checks dependency between configs and library items

            // Remove duplicate and obsolete cap commutation profiles
            List<CommutationProfile> churchProfilesToDelete = null;
            CommutationProfile firstMcsProfile = null;

            // Profiles to delete are only collected inside the loop and removed after it, because
            // removing from the list during enumeration would break the foreach.
            foreach (CommutationProfile cp in Program.CommProfileList)
            {
                cp.ValidateParameters();
                cp.CheckElectrodeSystem();

                if (cp.Parameters.ServiceID == CommutationProfileLibrary.CommProfile_Default)
                    cp.Parameters.Thumbnail = "Comm_00";

                // Among profiles with this service ID, the first one seen is kept as the
                // reference. A later profile is queued if its file name starts with "_"; otherwise
                // the first one is queued if its name does. Example: A named _cap followed by B
                // named cap queues A, while A named cap followed by B named _cap queues B. Each
                // else binds to the nearest if.
                if (cp.Parameters.ServiceID == "smartbci_mcscap")
                    if (firstMcsProfile == null)
                        firstMcsProfile = cp;
                    else
                        if (cp.Parameters.CompactFileName.StartsWith("_"))
                        {
                            if (churchProfilesToDelete == null)
                                churchProfilesToDelete = new List<CommutationProfile>();
                            churchProfilesToDelete.Add(cp);
                        }
                        else
                            if (firstMcsProfile.Parameters.CompactFileName.StartsWith("_"))
                            {
                                if (churchProfilesToDelete == null)
                                    churchProfilesToDelete = new List<CommutationProfile>();
                                churchProfilesToDelete.Add(firstMcsProfile);
                            }

                // Every profile with this service ID is queued, whatever its name.
                if (cp.Parameters.ServiceID == "smartbci_smart_touch")
                {
                    if (churchProfilesToDelete == null)
                        churchProfilesToDelete = new List<CommutationProfile>();
                    churchProfilesToDelete.Add(cp);
                }

            }

            if (churchProfilesToDelete != null)
                foreach (CommutationProfile cp in churchProfilesToDelete)
                    Program.CommProfileList.Remove(cp);


            // Validate input default pars
            // Validates to be sure that profiles exist
            foreach (var inputpars in InputDefPar.ParamSet)
            {

                // For each input parameter set, a blank or unknown profile name is replaced by the
                // default profile's name; if no default profile exists, the name stays unchanged.
                // The impedance scale is checked in either case, with its object and file name
                // passed by ref so that CheckScale can update both.
                CommutationProfile commProf = null;

                if (string.IsNullOrWhiteSpace(inputpars._CommutationProfileFileName) == false)
                    commProf = Program.CommProfileList.GetLibraryItem_ByFileName(
                        inputpars._CommutationProfileFileName, false);

                if (commProf == null) // Substitute default profile that is appropriate for an active Device
                {
                    CommutationProfile dp = Program.CommProfileList.GetDefaultProfile(null, true, true);
                    if (dp != null)
                        inputpars._CommutationProfileFileName = dp.Parameters.CompactFileName;
                }

                Program.GradientScaleList.CheckScale(ref inputpars.ImpedanceScale, ref inputpars._ImpedanceScaleCompactFileName, true, GradientScaleTypeFlag.Impedance,
                    GradientDeployMode.Auto, 0);


            }

            // Validate avearge matrix
            // Validate default matrix parameters
            if (Program.AverageMatrixList.Enabled)
            {
                // Only when the stored weighted matrix name finds no item is the Empty service
                // matrix fetched, with flags allowing it to be added to the library, and its name
                // stored.
                AverageMatrix AvgMatrix = Program.AverageMatrixList.GetLibraryItem_ByFileName(
                   Config.data.SysPar.WeightedMatrixCompactFileName, false);
                if (AvgMatrix == null)
                {
                    AvgMatrix = Program.AverageMatrixList.GetServiceItem(
                       Ralvidor.Parameters.ServiceAverageMatrixID.Empty, true, true, true, Ralvidor.Parameters.AddItemFlags.AddItemFlags_Change_Add_Update_Lib);
                    if (AvgMatrix != null)
                        Config.data.SysPar.WeightedMatrixCompactFileName = AvgMatrix.Parameters.CompactFileName;
                }
            }

            // Validate gradient scales
            if (Program.GradientScaleList.Enabled)
            {
                // Convert XSC files to CSV if this process is not completed yet (has been interrupted)
                if (Program.TestModeEnabled)
                {
                    Program.GradientScaleList.ConvertXSCFiles();
                }
                // Looks for a scale flagged Auto first and falls back to the service default,
                // whose flags allow it to be added to the library.
                GradientScale DefaultScale = null;
                // Get the very first scale with the availability flag of "Auto"
                if (DefaultScale == null)
                {
                    DefaultScale = Program.GradientScaleList.GetAnyItem(GradientScaleTypeFlag.Auto);
                }
                // Get the basic default scale
                if (DefaultScale == null)
                {
                    DefaultScale =
                      Program.GradientScaleList.GetServiceItem(
                       ServiceGradientScaleID.Default, true, true, true, AddItemFlags.AddItemFlags_Change_Add_Update_Lib);
                }

                // Check each enabled scale for the validity
                if (Config.Data.ProcAppearPar.WindowLayoutList != null)
                    foreach (WindowLayoutParameters pars in Config.Data.ProcAppearPar.WindowLayoutList)
                    {
                        if (pars.SliceLayoutParList != null)
                            foreach (SliceLayoutBaseParameters spars in pars.SliceLayoutParList)
                            {
                                if (spars.SubViewModeParsList != null)
                                    foreach (SubViewModeBaseParameters svpars in spars.SubViewModeParsList)
                                    {
                                        if (svpars.IndividualParList != null)
                                            foreach (var indpars in svpars.IndividualParList)
                                            {
                                               // Each individual subview parameter's gradient scale
                                               // file name is passed by ref with the EventMarker
                                               // flag; the scale object here exists only for the
                                               // call.
                                               GradientScale gs = null;
                                               Program.GradientScaleList.CheckScale(ref gs, ref indpars.GradientScale_CompactFileName, true,
                                                    GradientScaleTypeFlag.EventMarker, GradientDeployMode.Auto, 0);                                               
                                            }
                                    }
                            }
                    }
            }


            // Validate bandsets
            if (Program.BandSetList.Enabled)
            {
                if (Config.data.ProcAppearPar.WindowLayoutList != null)
                    foreach (WindowLayoutParameters pars in Config.data.ProcAppearPar.WindowLayoutList)
                    {
                        // A window layout keeps its band set only if the set exists and carries
                        // the Channel flag. Otherwise any Channel set is used, then the default
                        // Channel set; if neither exists, the old name stays.
                        BandSet partBs = Program.BandSetList.GetLibraryItem_ByFileName(pars.BandSetCompactFileName_, false);
                        bool needReset = false;
                        if (partBs == null)
                            needReset = true;
                        else if ((partBs.SetType & BandSetType.Channel) == BandSetType.No)
                            needReset = true;

                        if (needReset)
                        {
                            partBs = Program.BandSetList.GetAnyItem(BandSetType.Channel);
                            if (partBs == null)
                                partBs = Program.BandSetList.GetDefaultItem(BandSetType.Channel, true);
                            if (partBs != null)
                                pars.BandSetCompactFileName_ = partBs.Parameters.CompactFileName;
                        }
                    }
            }

            // Validate flash and audio prostim protocols
            FlashStimProgram.FrequencyMax = Config.Data.SysPar.FlashStimulationFrequencyMax;

            // Validate system's scenario program and its absence
            if (Program.ScenarioProgList.Enabled)
            {
                // A missing scenario program is replaced by a generated Manual program, and that
                // program's name becomes the system setting.
                ScenarioProgram scparts = Program.ScenarioProgList.GetLibraryItem_ByFileName(this.SysPar.ScenarioProgCompactFileName, false);
                if (scparts == null)
                {
                    scparts = Program.ScenarioProgList.GenerateServiceItem(ScenarioProgramLibrary.Program_Manual);
                    if (scparts != null)
                    {
                        scparts.Parameters.Thumbnail = "Scenario00_32";
                        this.SysPar.ScenarioProgCompactFileName = scparts.Parameters.CompactFileName;
                    }
                }
            }

            // Seclline matches for the conclusion templates that are missing thst field
            if (Program.ConclusionTemplateList.Enabled)
            {
                // Templates of Unknown type become General, or group when they hold more than one
                // entry; null or single-entry lists stay General.
                foreach (ConclusionTemplate ct in Program.ConclusionTemplateList)
                    if (ct.TemplateType == ConclusionTemplateType.Unknown)
                    {
                        ct.TemplateType = ConclusionTemplateType.General;
                        if (ct.Entries != null)
                            if (ct.Entries.Count > 1)
                                ct.TemplateType = ConclusionTemplateType.group;
                    }
            }

            // Checks whether a library item associated with a data post processing property does exist 
            if (Program.PairSetList.Enabled)
                if (Config.Data.ProcAppearPar.WindowLayoutList != null)
                    foreach (WindowLayoutParameters pars in Config.Data.ProcAppearPar.WindowLayoutList)
                    {
                        // Pair layouts fall back to any pair set when theirs is missing, while CSD
                        // layouts just drop the missing name, leaving it null. Other processing
                        // types are left alone.
                        ProcessingType PType = pars.ProcType;
                        switch (PType)
                        {
                            case ProcessingType.Pair:
                                PairSet ps =
                                    Program.PairSetList.GetLibraryItem_ByFileName(pars.PairSetCompactFileName, false);
                                if (ps == null)
                                {
                                    ps = Program.PairSetList.GetAnyItem(false) as PairSet;
                                    if (ps != null)
                                        pars.PairSetCompactFileName = ps.Parameters.CompactFileName;
                                }
                                break;
                            case ProcessingType.CSD:
                                PairSet ps2 =
                                    Program.PairSetList.GetLibraryItem_ByFileName(pars.PairSetCompactFileName, false);
                                if (ps2 == null)
                                    pars.PairSetCompactFileName = null;
                                break;
                        }
                    }

            // Ensure trend description ordering in the list 
            if (Program.TrendDescList != null)
                if (Program.TrendDescList.Enabled)
                    Program.TrendDescList.SortItems(false, LibrarySortMode.SortMode_Service);


            if (Program.BioProtList.Enabled)
            {
                // A missing biofeedback protocol is replaced by a generated service item with ID
                // default.
                BioProtocol bioProt = Program.BioProtList.GetLibraryItem_ByFileName(this.ProcCalcPar.BioFeedbackPar.BioProtocolFilename, false);
                if (bioProt == null)
                {
                    bioProt = Program.BioProtList.GenerateServiceItem("default");
                    if (bioProt != null)
                    {
                        bioProt.Parameters.Thumbnail = "Bio_05_01";
                        this.ProcCalcPar.BioFeedbackPar.BioProtocolFilename = bioProt.Parameters.CompactFileName;
                    }
                }
            }


            if (Program.PresDescriptionList.Enabled)
            {
                // The presenter fallback chain runs only when the stored name finds nothing: first
                // the audio-with-bar service item, then any available item, then any item. If all
                // of them fail, the name stays as it was. The media path default is set whenever
                // the presenter library is enabled.
                PresenterDescription pd = Program.PresDescriptionList.GetLibraryItem_ByFileName(this.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName, true);
                if (pd == null)
                {
                    if (pd == null)
                        pd = Program.PresDescriptionList.GetServiceItem(PresenterDescriptionLibrary.audioWithBarID, false, false, false, AddItemFlags.AddItemFlags_Change_Add_Update_Lib);
                    if (pd == null)
                        pd = Program.PresDescriptionList.GetAnyAvailableItem();
                    if (pd == null)
                        pd = Program.PresDescriptionList.GetAnyItem(true) as PresenterDescription;
                    if (pd != null)
                    {
                        this.ProcCalcPar.BioFeedbackPar.PresenterCompactFileName = pd.Parameters.CompactFileName;
                    }
                }

                Ralvidor.CommonData.FilePlayListParameters.DefaultFileNamePath = PathParameters.MediaPath;
            }
            if (Program.PlugInDescriptionList.Enabled)
            {
                PlugInDescription processPd = Program.PlugInDescriptionList.GetServiceItem(
                    PlugInDescriptionLibrary.ProcessLaunchID, true, true, true, AddItemFlags.AddItemFlags_Change_Add_Update_Lib);
                // The service process plug-in is always present and is given the %GARLARA command
                // line. The Input module defaults to it; other modules default to the first other
                // plug-in.
                if (processPd != null)
                    processPd.CommandLineStr = "%GARLARA";

                // ActivePlugInCompactFileName reads and writes a field chosen by module type, so
                // Input and the other modules keep separate choices.
                PlugInDescription pd = Program.PlugInDescriptionList.GetLibraryItem_ByFileName(Config.data.ActivePlugInCompactFileName, false);
                if (pd == null)
                {
                    if (Program.Module_Type == ApplicationModuleType.Input)
                    {
                        if (processPd != null)
                            Config.data.ActivePlugInCompactFileName = processPd.Parameters.CompactFileName;
                    }
                    else
                    {
                        // Non-Input modules take the first plug-in in list order that is not the
                        // service process plug-in; if there is none, the name is left unchanged.
                        foreach (PlugInDescription pd2 in Program.PlugInDescriptionList)
                        {
                            if (pd2.Parameters.ServiceID != PlugInDescriptionLibrary.ProcessLaunchID)
                            {
                                pd = pd2;
                                break;
                            }
                        }

                        if (pd != null)
                            Config.data.ActivePlugInCompactFileName = pd.Parameters.CompactFileName;
                    }
                }

                // Detection and requirement updates run after the active plug-in name has been
                // settled.
                PlugInManager.DetectPlugIns();
                PlugInManager.UpdateRequirements();
            }
        }
		
		/// <summary>
		/// Runs duplicate checking on the libraries. Seven libraries are always checked; twelve
		/// more are added when the last initialization ended in Reset, Updgrade or Absent, and the
		/// same flag is passed to each library's check. Replace, ReadError and OK states check only
		/// the seven.
		/// </summary>
		public void CheckLibraryItemsDuplicates()
		{
            bool reset = (State == ConfigInitState.Reset) || (State == ConfigInitState.Updgrade) || (State == ConfigInitState.Absent);
            List<LibraryBase> driftCorrectionList = new List<LibraryBase>();
            if (reset)
            {
                driftCorrectionList.Add(Program.BioProtList);
                driftCorrectionList.Add(Program.AverageMatrixList);
                driftCorrectionList.Add(Program.FirSpecificationList);
                driftCorrectionList.Add(Program.BandSetList);
                driftCorrectionList.Add(Program.ConclusionTemplateList);
                driftCorrectionList.Add(Program.PairSetList);
                driftCorrectionList.Add(Program.SleepStageSetList);
                driftCorrectionList.Add(Program.TrendDescList);
                driftCorrectionList.Add(Program.DashboardsList);
                driftCorrectionList.Add(Program.PlugInDescriptionList);
                driftCorrectionList.Add(Program.PlayListList);
                driftCorrectionList.Add(Program.PresDescriptionList);
            }
            driftCorrectionList.Add(Program.MontageList);
            driftCorrectionList.Add(Program.ScenarioProgList);
            driftCorrectionList.Add(Program.CommProfileList);
            driftCorrectionList.Add(Program.OccurrenceTemplateList);
            driftCorrectionList.Add(Program.FlashStimProgList);
            driftCorrectionList.Add(Program.AudioStimProgList);
            driftCorrectionList.Add(Program.GradientScaleList);
            
            foreach (var lib in driftCorrectionList)
            {
                lib.CheckLibraryItemsDuplicates(reset, true);
            }
        }


        /// <summary>
        /// Replaces the shared instance directly; unlike the Data setter, it does not ignore null.
        /// </summary>
        internal static void UpdateConfig(Config cfg)
        {
            Config.data = cfg;
        }

		/// <summary>
		/// MemberwiseClone copies every field, and then the thirteen parts listed get their own
		/// Clone, so edits to those parts on the copy do not reach the original.
		/// </summary>
		public Object Clone()
		{
			Config pars = this.MemberwiseClone() as Config;

            pars.PathPar = (PathPar.Clone() as PathParameters);
            pars.SysPar = (SysPar.Clone() as SystemParameters);
            pars.TunePar = (TunePar.Clone() as TuningParameters);
            pars.LayoutPar = (LayoutPar.Clone() as MainLayoutParameters);
            pars.DashboardPar = (DashboardPar.Clone() as DashboardConfigParameters);
            pars.NetPar = (NetPar.Clone() as NetworkParameters);
            pars.InputDefPar = (InputDefPar.Clone() as InputDefaultParameters);
            pars.PlotPar = (PlotPar.Clone() as DataPlotParameters);
            pars.PrintPar = (PrintPar.Clone() as PrintParameters);
            pars.ProcCalcPar = (ProcCalcPar.Clone() as ProcessingCalculationParameters);
            pars.ProcAppearPar = (ProcAppearPar.Clone() as ProcessingAppearanceParameters);
            pars.MediaPar = (MediaPar.Clone() as MediaParameters);
            pars.ExportPar = (ExportPar.Clone() as ExportParameters);
			return pars;
		}

        /// <summary>
        /// Input modules keep their plug-in choice in PlugInCompactFileName_Input, and every other
        /// module shares PlugInCompactFileName_Other.
        /// </summary>
        internal string ActivePlugInCompactFileName
        {
            get
            {
                if (Program.Module_Type == ApplicationModuleType.Input)
                    return SysPar.PlugInCompactFileName_Input;
                else
                    return SysPar.PlugInCompactFileName_Other;
            }
            set
            {
                if (Program.Module_Type == ApplicationModuleType.Input)
                    SysPar.PlugInCompactFileName_Input = value;
                else
                    SysPar.PlugInCompactFileName_Other = value;
            }
        }

        /// <summary>
        /// Clones the current InputDefPar before a new Config replaces data. Nothing is stored when
        /// there is no current instance or no input part.
        /// </summary>
        static void StoreStaticData()
        {
            // Clone static settings data
            storedStaticInputDefPars = null;
            if (data != null)
                if (data.InputDefPar != null)
                    storedStaticInputDefPars = data.InputDefPar.Clone() as Ralvidor.Parameters.InputDefaultParameters;
        }

        /// <summary>
        /// Merges the stored sets into the new instance's InputDefPar. The calibration set is
        /// requested from the new part, and each stored non-calibration set whose type the new part
        /// lacks is added as a clone. A stored set never overwrites a set of the same type already
        /// present. The stored active set type is then activated and the stored clone released.
        /// </summary>
        static void RestoreStaticData()
        {
            // Assign freshly opened static data
            if (storedStaticInputDefPars != null)
            {
                if (data.InputDefPar == null)
                    data.InputDefPar = new Ralvidor.Parameters.InputDefaultParameters();
                if (data.InputDefPar.ParamSet == null)
                    data.InputDefPar.ParamSet = new List<InputDefaultParametersSet>();
                // Adds redefinitions for calibration set
                InputDefaultParametersSet calParSet = data.InputDefPar.GetInputParametersSet(InputParametersSetType.Calibration, true);

                // Restore calibration and hardware connection parameters
                if (storedStaticInputDefPars.ParamSet != null)
                    foreach (InputDefaultParametersSet p in storedStaticInputDefPars.ParamSet)
                        if (p.SetType != InputParametersSetType.Calibration)
                        {
                            InputDefaultParametersSet z = data.InputDefPar.GetInputParametersSet(p.SetType, false);
                            if (z == null)
                                data.InputDefPar.ParamSet.Add(p.Clone() as InputDefaultParametersSet);
                        }

                data.InputDefPar.ActivateParametersSet(storedStaticInputDefPars.ActiveSetType);

                storedStaticInputDefPars = null;
            }

        }

        /// <summary>
        /// Returns a usable storage folder: path itself if CommonProc.CheckPath accepts it
        /// (creating it when AutoCreateEnabled), otherwise the default data path, created if
        /// needed. When path fails and is not the default folder, compared case-insensitively with
        /// trailing separators, an error can be shown. A 0 result from ProcessError returns null
        /// without trying the default, and null is also returned when the default folder cannot be
        /// used.
        /// </summary>
        public static string ValidateFileStoragePath(string path, bool AutoCreateEnabled, bool ShowMessage)
        {
            // Validate input fraph records path
            bool isDefaultDataPath = false;
            if (string.IsNullOrEmpty(path) == false && string.IsNullOrEmpty(PathParameters.DefaultDataPath) == false)
                if (CommonProc.IncludeSeparator(path).ToLower() == CommonProc.IncludeSeparator(PathParameters.DefaultDataPath).ToLower())
                    isDefaultDataPath = true;

            if (CommonProc.CheckPath(path, AutoCreateEnabled) == false)
            {
                if (ShowMessage && (isDefaultDataPath == false))
                {
                    int r = ErrorManager.ProcessError(EEG9ErrorCode.Data_Fail_Storage_Access_Impossbile_1__2,
                        path, PathParameters.DefaultDataPath, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
                    if (r == 0)
                        return null;
                }

                path = PathParameters.DefaultDataPath;
                if (CommonProc.CheckPath(path, true) == false)
                    return null;
            }

            return path;
        }
    }
}
