/*
 * Keeps two kinds of folder data. The first is per-user folder choices, which XmlSerializer
 * persists through the public instance fields. The second is process-wide configuration paths held
 * in static fields. InitializeStaticPathes settles a per-user root (active) and a machine-wide
 * root (source), builds their Parameters subfolders, fills the StandardConfigPath table of
 * subfolder names and then sets every static folder field from one of the two roots. The static
 * file-name properties then attach fixed names to those folders each time they are read.
 * ResetDefaultPathes, Validate and the folder properties' fallbacks all read MyDocumentsPath,
 * DefaultDataPath and TemporaryFilesPath, which start empty, so InitializeStaticPathes has to run
 * before them to give meaningful results.
 */
using System;
using Ralvidor.CommonData;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Windows;
using Microsoft.Win32;
using Ralvidor.Essentials.Calibration;
using Ralvidor.CommonData.PlayList;

namespace Ralvidor.Parameters
{
    #region "PathParameters"
    /// <summary>
    /// Holds both per-user persisted folder choices (instance fields) and process-wide
    /// configuration folders (statics filled by InitializeStaticPathes).
    /// </summary>
    public class PathParameters : IParametersBase, ICloneable
    {
        #region "Instance"

        /// <summary>
        /// Instance folder fields start as empty strings, while the three play-list paths and
        /// BackUpPath start null; Validate or ResetDefaultPathes fills them from the static
        /// folders.
        /// </summary>
        public PathParameters()
            : base()
        { }

        /// <summary>
        /// Selects which layout file LayoutConfigFileName returns; Unknown falls to the view
        /// layout.
        /// </summary>
        static LayoutType ActiveLayoutType = LayoutType.Unknown;
        /// <summary>
        /// This field is separate from the static of the same name in MainLayoutParameters, so
        /// setting one does not change the other; each keeps its own layout type.
        /// </summary>
        public static void SetActiveLayoutType(LayoutType LayoutType)
        { ActiveLayoutType = LayoutType; }

        #endregion

        #region Parameters
        #region Configuration Files

        /// <summary>
        /// Relative part under the application data roots; InitializeStaticPathes can replace it
        /// with a caller-supplied value.
        /// </summary>
        [XmlIgnore]
        static string EEGStudioAppDataPath = @"Ralvidor\EEG Studio";

        #endregion

        #region Folders

        /// <summary>
        /// Persisted under the element name LastOpen. Reads and writes normally go through
        /// OpenFilePath, which replaces a blank value on read and ignores a blank value on write.
        /// </summary>
        [XmlElement(ElementName = "LastOpen")]
        public string __lastOpenPath = "";

        /// <summary>
        /// Backing field for CopyGARLARAFilePath, persisted as LastCopy; it follows the same
        /// blank-handling rules as the other folder fields.
        /// </summary>
        [XmlElement(ElementName = "LastCopy")]
        public string __lastCopyGARLARAPath = "";

        /// <summary>
        /// Backing field for ExportFilePath; Validate resets it to My Documents when CheckPath
        /// rejects it.
        /// </summary>
        [XmlElement(ElementName = "LastExport")]
        public string __lastExportPath = "";

        /// <summary>
        /// Backing field for LibraryPackerPath, with the same fallback to My Documents as the open
        /// and export folders.
        /// </summary>
        [XmlElement(ElementName = "LastLibraryPacker")]
        public string __lastLibraryPackerPath = "";

        /// <summary>
        /// Backing field for AutoImportFilePath. It is the only saved folder that is checked with
        /// CheckPath(…, true), and it resets to My Documents plus DefaultInputDirectory.
        /// </summary>
        [XmlElement(ElementName = "AutoImport")]
        public string __autoImportPath = "";

        /// <summary>
        /// Backing field for CustomDataPath; its fallback is DefaultDataPath rather than My
        /// Documents.
        /// </summary>
        [XmlElement(ElementName = "CustomData")]
        public string __customDataPath = "";

        /// <summary>
        /// These three paths have no wrapping property and no validation. GetPlayListPath returns
        /// them as stored, so an unset value reads as null.
        /// </summary>
        [XmlElement(ElementName = "LastPlayListAudio")]
        public string LastPlayListAudioPath;
        [XmlElement(ElementName = "LastPlayListPicture")]
        public string LastPlayListPicturePath;
        [XmlElement(ElementName = "LastPlayListVideo")]
        public string LastPlayListVideoPath;

        #endregion

        /// <summary>
        /// Joined to both roots by GetResultPath to form the two Parameters folders that most
        /// configuration file names point into.
        /// </summary>
        [XmlIgnore]
        static string ParametersFolderPart = "Parameters";

        /// <summary>
        /// The machine-wide root. With ForcedPath false and the default folder rejected, it becomes
        /// the Config folder next to the executable; it is null until InitializeStaticPathes runs.
        /// </summary>
        [XmlIgnore]
        public static string SourceConfigurationPath_ { get; private set; }

        /// <summary>
        /// The per-user root. With ForcedPath false and the default rejected, it becomes
        /// TemporaryFilesPath combined with the Config folder name.
        /// </summary>
        [XmlIgnore]
        public static string ActiveConfigurationPath_ { get; private set; }

        /// <summary>
        /// Set only by InitializeStaticPathes; the public property below is read-only, so outside
        /// code cannot redirect it.
        /// </summary>
        [XmlIgnore]
        static string sourceConfigurationParametersPath;
        [XmlIgnore]
        public static string SourceConfigurationParametersPath
        { get { return sourceConfigurationParametersPath; } }

        /// <summary>
        /// Prefix for the Critical, License, Media, Input, Recents, PatData and backup names and
        /// for the calibration file names.
        /// </summary>
        [XmlIgnore]
        static string activeConfigurationParametersPath;
        [XmlIgnore]
        public static string ActiveConfigurationParametersPath
        { get { return activeConfigurationParametersPath; } }

        #region Configurations

        /// <summary>
        /// Public and writable, unlike the private file names below.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileNameDefault = "Config.xml";
        /// <summary>
        /// The asterisk also matches zero characters, so a search with this pattern returns
        /// Config.xml itself as well as its variants.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileNamePattern = "Config*.xml";

        /// <summary>
        /// Bare names only. The public properties further down prefix them with
        /// activeConfigurationParametersPath each time they are read.
        /// </summary>
        [XmlIgnore]
        static string _CriticalConfigFileName = "Critical.xml";
        [XmlIgnore]
        static string _LicenseConfigFileName = "License.xml";

        /// <summary>
        /// The three layout names are joined to LayoutsPath, not to the Parameters folder, and
        /// LayoutConfigFileName picks one of them by layout type.
        /// </summary>
        [XmlIgnore]
        static string _LayoutInputConfigFileName = "LayoutInput.xml";
        [XmlIgnore]
        static string _LayoutProcessConfigFileName = "LayoutProcess.xml";
        [XmlIgnore]
        static string _LayoutViewConfigFileName = "LayoutView.xml";

        /// <summary>
        /// Resolved in the per-user Parameters folder by MediaConfigFileName and
        /// InputConfigFileName.
        /// </summary>
        [XmlIgnore]
        static string _MediaConfigFileName = "Media.xml";
        [XmlIgnore]
        static string _InputConfigFileName = "Input.xml";

        /// <summary>
        /// Only a bare file name; this class does not attach a folder to it.
        /// </summary>
        [XmlIgnore]
        public static string SampleGARLARAFileName = "Sample.garlara";


        [XmlIgnore]
        static string _RecentsConfigFileName = "Recents.xml";

        /// <summary>
        /// The text and XML variants share a base name, and each has its own property resolving
        /// into the per-user Parameters folder.
        /// </summary>
        [XmlIgnore]
        static string _PatDataConfigTXTFileName = "PatData.dat";
        [XmlIgnore]
        static string _PatDataConfigXMLFileName = "PatData.xml";
        
        /// <summary>
        /// Used as the per-user fallback root under the temp path and reported as reserved by
        /// IsReservedTemporaryFolder.
        /// </summary>
        const string TemporaryConfigFolder = "Config";
        /// <summary>
        /// Subfolder of TemporaryFilesPath used for AmbulatoryTemporaryFilesPath; it is also
        /// reported as reserved.
        /// </summary>
        const string AmbulatoryBackUpFolder = "Ambulatory";
        /// <summary>
        /// The file whose presence in the registered folder sets DataBaseAvailable to true.
        /// </summary>
        const string DBExeName = "TaldaNor.Win.exe";

        /// <summary>
        /// Must be at least one more than the largest StandardPathID used to index
        /// StandardConfigPath, or the assignments throw IndexOutOfRangeException.
        /// </summary>
        static int StandardConfigPathCount = 27;
        /// <summary>
        /// Indexed by StandardPathID cast to int. It stays null until InitializeStaticPathes
        /// allocates it, so the ID overload of GetResultPath cannot be used before then. An entry
        /// that is never assigned is null and adds nothing when concatenated.
        /// </summary>
        [XmlIgnore]
        public static string[] StandardConfigPath;

        /// <summary>
        /// Machine-wide Data folder. It also serves as the reset value for the open folder and the
        /// custom data folder.
        /// </summary>
        [XmlIgnore]
        public static string DefaultDataPath = "";
        /// <summary>
        /// These folder fields are public and writable. They start empty, and each
        /// InitializeStaticPathes call overwrites them with the output of GetResultPath.
        /// </summary>
        [XmlIgnore]
        public static string MontagesPath = "";
        [XmlIgnore]
        public static string CommutationProfilesPath = "";
        [XmlIgnore]
        public static string BioProtocolsPath = "";
        [XmlIgnore]
        public static string AverageMatrixesPath = "";
        [XmlIgnore]
        public static string OccurrenceTemplatesPath = "";
        [XmlIgnore]
        public static string GradientScalesPath = "";
        [XmlIgnore]
        public static string FirSpecificationsPath = "";
        [XmlIgnore]
        public static string BandSetsPath = "";
        [XmlIgnore]
        public static string FlashStimProgsPath = "";
        [XmlIgnore]
        public static string AudioStimProgsPath = "";
        [XmlIgnore]
        public static string ScenarioProgsPath = "";
        [XmlIgnore]
        public static string ConclusionTemplatesPath = "";
        [XmlIgnore]
        public static string PlugInDescriptionPath = "";
        [XmlIgnore]
        public static string PairSetsPath = "";
        [XmlIgnore]
        public static string SleepStageSetsPath = "";
        [XmlIgnore]
        public static string TrendDescriptionsPath = "";
        [XmlIgnore]
        public static string DashboardsPath = "";
        [XmlIgnore]
        public static string BFBPresentersPath = "";
        /// <summary>
        /// Base of LayoutConfigFileName. While it is empty, before initialization, the layout file
        /// name is just the bare file name.
        /// </summary>
        [XmlIgnore]
        public static string LayoutsPath = "";
        [XmlIgnore]
        public static string PlayListsPath = "";
        /// <summary>
        /// Built from the machine-wide root, as are DefaultDataPath, DownloadsPath and
        /// ResourcesPath.
        /// </summary>
        [XmlIgnore]
        public static string MediaPath = "";
        [XmlIgnore]
        public static string DownloadsPath = "";


        [XmlIgnore]
        public static string ERPPath = "";
        [XmlIgnore]
        public static string BlanksPath = "";
        /// <summary>
        /// Target of CleanUpTemporary and the reset value for BackUpPath. Directory.Exists returns
        /// false for an empty string, so cleanup does nothing before initialization.
        /// </summary>
        [XmlIgnore]
        public static string TemporaryFilesPath = "";
        /// <summary>
        /// No separator step is applied to the final value, so it ends with the folder name itself
        /// rather than with a separator.
        /// </summary>
        [XmlIgnore]
        public static string AmbulatoryTemporaryFilesPath = "";

        /// <summary>
        /// Like the ambulatory folder, it ends with the folder name, because it is the source root
        /// plus Resources with no final separator step.
        /// </summary>
        [XmlIgnore]
        public static string ResourcesPath = "";
        
        /// <summary>
        /// The fallback for blank or rejected user folders. While it is still empty, GetCheckedPath
        /// returns an empty string for blank input.
        /// </summary>
        [XmlIgnore]
        public static string MyDocumentsPath = "";
        /// <summary>
        /// Assigned only when the executable is found. Otherwise it keeps whatever value it had,
        /// which is empty at first.
        /// </summary>
        [XmlIgnore]
        public static string DataBaseFileName = "";

        /// <summary>
        /// Persisted as BackUp. It has no property wrapper, so an assignment is stored without
        /// normalization and Validate is its only check.
        /// </summary>
        [XmlElement(ElementName = "BackUp")]
        public string BackUpPath;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Machine-wide location, e.g. CommonApplicationData plus EEGStudioAppDataPath with a
        /// trailing separator.
        /// </summary>
        [XmlIgnore]
        static string DefaultSourceConfigurationPath
        { get { return CommonProc.IncludeSeparator(CommonProc.IncludeSeparator(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)) + EEGStudioAppDataPath); } }
        /// <summary>
        /// Per-user location under LocalApplicationData, built the same way.
        /// </summary>
        [XmlIgnore]
        static string DefaultActiveConfigurationPath
        { get { return CommonProc.IncludeSeparator(CommonProc.IncludeSeparator(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) + EEGStudioAppDataPath); } }

        #endregion

        #region Methods

        #region Static methods

        /// <summary>
        /// Recomputed by CheckDataBaseAvailability on every InitializeStaticPathes call; the public
        /// setter can overwrite it afterwards.
        /// </summary>
        private static bool _databaseavailable = false;
        [XmlIgnore]
        public static bool DataBaseAvailable
        {
			get { return _databaseavailable; }
            set { _databaseavailable = value; }
        }
        /// <summary>
        /// Reads the install folder of the companion program from HKLM; availability is true only
        /// when the value exists, is non-empty and the executable file is present there.
        /// DataBaseFileName is left unchanged otherwise.
        /// </summary>
        static void CheckDataBaseAvailability()
        {
            // OpenSubKey opens the key read-only and returns null when the key does not exist, and
            // the null check below covers that case.
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Ralvidor\\Path");
            // Cleared first, so re-running the check after the executable is removed does not
            // leave an earlier true.
            _databaseavailable = false;
            if (key != null)
            {
                // The value name is checked first because GetValue returns null for a missing
                // value, and ToString on that result would throw.
                if (Array.Exists(key.GetValueNames(), (string value) => { return value == "TaldaNor"; }))
                {
                    string path = key.GetValue("TaldaNor").ToString();
                    if (!string.IsNullOrEmpty(path))
                    {
                        // The registered folder and the executable name are joined to form the
                        // full file name whose existence is then tested.
                        string dbFileName = CommonProc.IncludeSeparator(path) + DBExeName;
                        if (File.Exists(dbFileName))
                        {
                            DataBaseFileName = dbFileName;
                            _databaseavailable = true;
                        }
                    }
                }
                key.Close();
            }
        }

        #region Delete temporary

        /// <summary>
        /// Only the top folder is searched. Failures on a single file are swallowed so one locked
        /// file does not stop deletion of the rest.
        /// </summary>
        public static void DeleteTemporaryFiles(string path, string Extention, bool Async = true)
        {
            // An extension given with its dot, such as ".tmp", produces the pattern "*.tmp". With
            // a three-letter extension, Windows matching also returns files whose extension only
            // starts with those letters.
            string pattern = string.Format("*{0}", Extention);
            // GetFiles is outside the try block, so a missing or inaccessible folder throws to the
            // caller; CleanUpTemporary tests for the folder first to avoid this.
            foreach (string item in Directory.GetFiles(path, pattern, System.IO.SearchOption.TopDirectoryOnly))
            {
                try
                {
                    Ralvidor.CommonData.CommonProc.RemoveFile(item, 1000, Async);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns quietly when the folder was never created; the four extensions are removed
        /// asynchronously.
        /// </summary>
        public static void CleanUpTemporary()
        {
            // This guard is what makes cleanup a no-op before InitializeStaticPathes has set the
            // path, or after the folder has been removed.
            if (!Directory.Exists(TemporaryFilesPath))
            {
                return;
            }
            // Each call scans the folder again for one extension, so four scans run in total.
            DeleteTemporaryFiles(TemporaryFilesPath, ".tmp", true);
            DeleteTemporaryFiles(TemporaryFilesPath, ".eeg", true);
            DeleteTemporaryFiles(TemporaryFilesPath, ".pdf", true);
            DeleteTemporaryFiles(TemporaryFilesPath, ".edf", true);
        }

        #endregion

        #region IOReady

        /// <summary>
        /// These names are built by plain concatenation, so they rely on
        /// activeConfigurationParametersPath ending with a separator, which GetResultPath
        /// guarantees; before initialization they begin with null, i.e. just the file name.
        /// </summary>
        [XmlIgnore]
        public static string RecentsConfigFileName
        { get { return activeConfigurationParametersPath + _RecentsConfigFileName; } }

        /// <summary>
        /// Points to Config.bak in the per-user Parameters folder and is built by plain
        /// concatenation like the other names here.
        /// </summary>
        [XmlIgnore]
        public static string BackupsConfigPath
        { get { return activeConfigurationParametersPath + "Config.bak"; } }

        /// <summary>
        /// Both PatData names resolve in the per-user Parameters folder and differ only in their
        /// bare file name.
        /// </summary>
        [XmlIgnore]
        public static string PatDataConfigTXTFileName
        { get { return activeConfigurationParametersPath + _PatDataConfigTXTFileName; } }
        [XmlIgnore]
        public static string PatDataConfigXMLFileName
        { get { return activeConfigurationParametersPath + _PatDataConfigXMLFileName; } }

        #endregion IOReady

        #region Calibration

        /// <summary>
        /// The folder goes through IncludeSeparator before the file name is appended, so this
        /// builder does not rely on the caller adding a trailing separator the way the
        /// concatenating properties do.
        /// </summary>
        public static string ConstructCalFileName(string path, string calfile)
        { return CommonProc.IncludeSeparator(path) + calfile; }

        /// <summary>
        /// The three calibration names differ only in the constant taken from CalibrationConst, and
        /// all of them resolve in the per-user Parameters folder.
        /// </summary>
        [XmlIgnore]
        public static string CalFileName
        {
            get
            {
                return PathParameters.ConstructCalFileName(activeConfigurationParametersPath, CalibrationConst._EegCalFileName);
            }
        }

        [XmlIgnore]
        public static string DefaultCalFileName
        {
            get
            {
                return PathParameters.ConstructCalFileName(activeConfigurationParametersPath, CalibrationConst._DefaultEegCalFileName);
            }
        }

        [XmlIgnore]
        public static string CalXFileName
        {
            get
            {
                return PathParameters.ConstructCalFileName(activeConfigurationParametersPath, CalibrationConst._EegCalXFileName);
            }
        }

        #endregion Calibration

        /// <summary>
        /// Acquisition modes share one file; View and any other value, including Unknown, use the
        /// view file.
        /// </summary>
        [XmlIgnore]
        public static string LayoutConfigFileName
        {
            get
            {
                // The switch is evaluated on every read, so a later SetActiveLayoutType call
                // changes the file returned by the next read.
                switch (ActiveLayoutType)
                {
                    // For example, with LayoutsPath ending in Layouts and a separator, both
                    // acquisition types return that folder plus LayoutInput.xml.
                    case LayoutType.Asquisition:
                    case LayoutType.AsquisitionAlternate:
                        {
                            return LayoutsPath + _LayoutInputConfigFileName;
                        }
                    case LayoutType.Process:
                        {
                            return LayoutsPath + _LayoutProcessConfigFileName;
                        }
                    case LayoutType.View:
                    default:
                        {
                            return LayoutsPath + _LayoutViewConfigFileName;
                        }
                }
            }
        }
        [XmlIgnore]
        public static string CriticalConfigFileName
        { get { return activeConfigurationParametersPath + _CriticalConfigFileName; } }

        [XmlIgnore]
        public static string LicenseConfigFileName
        { get { return activeConfigurationParametersPath + _LicenseConfigFileName; } }

        [XmlIgnore]
        public static string MediaConfigFileName
        { get { return activeConfigurationParametersPath + _MediaConfigFileName; } }

        [XmlIgnore]
        public static string InputConfigFileName
        { get { return activeConfigurationParametersPath + _InputConfigFileName; } }

        /// <summary>
        /// Unknown types return null; SetPlayListPath ignores them.
        /// </summary>
        public string GetPlayListPath(PlayListType listType)
        {
            // Returns the stored string without GetCheckedPath, so a list type that was never set
            // comes back null rather than as My Documents.
            switch (listType) {
                case PlayListType.Audio :
                    return LastPlayListAudioPath;
                case PlayListType.Picture :
                    return LastPlayListPicturePath;
                case PlayListType.Video :
                    return LastPlayListVideoPath;
                default :
                    return null;
            }
        }

        /// <summary>
        /// Unlike the folder properties, this applies no normalization: a null or empty NewPath is
        /// stored as given, and any other list type is ignored.
        /// </summary>
        public void SetPlayListPath(PlayListType listType, string NewPath)
        {
            switch (listType)
            {
                case PlayListType.Audio:
                    LastPlayListAudioPath = NewPath;
                    break;
                case PlayListType.Picture:
                    LastPlayListPicturePath = NewPath;
                    break;
                case PlayListType.Video:
                    LastPlayListVideoPath = NewPath;
                    break;
            }
        }
        #endregion

        #region "Changable path"
        /// <summary>
        /// Empty or whitespace falls back to My Documents; a relative path is expanded against the
        /// current directory. If expansion throws, the path is returned unchanged.
        /// </summary>
        string GetCheckedPath(string path)
        {
            // Null, empty and whitespace-only values all take this branch.
            if (string.IsNullOrWhiteSpace(path))
            {  return MyDocumentsPath; }
            // An exception from IsPathRooted or GetFullPath is swallowed, and the stored text is
            // returned unchanged by the last line.
            try
            {
                // The expansion uses the process's current directory at the moment of reading,
                // e.g. Data under current directory C:\App becomes C:\App\Data; the stored field
                // itself stays relative.
                if (!Path.IsPathRooted(path))
                {  return Path.GetFullPath(path); }
            }
            catch (Exception) { }
            return path;
        }
        /// <summary>
        /// An empty new value keeps the old one. Otherwise the new value is stored as given unless
        /// it equals, ignoring case, the old path's folder with a trailing separator, in which case
        /// that normalized folder is stored.
        /// </summary>
        string SetCheckedPath(string newpath, string oldpath)
        {
            // A blank assignment is therefore a no-op, so there is no way to clear a folder field
            // through its property.
            if ( string.IsNullOrWhiteSpace(newpath) )
            { return oldpath; }
            string path1 = newpath;
            // The old value is expanded by GetCheckedPath first, so when the old field is blank
            // the comparison is made against My Documents.
            string path2 = CommonProc.IncludeSeparator(CommonProc.ExtractPath(CommonProc.IncludeSeparator(GetCheckedPath(oldpath)), true)); // current folder of saved result (open, library, export)
            // Both sides are lowercased, so a new value that differs from the normalized old
            // folder only in letter case is stored with the normalized spelling.
            if (path1.ToLower() != path2.ToLower())
            { return path1; }
            return path2;
        }

        /// <summary>
        /// All six properties below follow the same pattern. Reads never return blank once
        /// MyDocumentsPath is set, writes ignore blank input, and the serialized field holds the
        /// raw value.
        /// </summary>
        [XmlIgnore]
        public string OpenFilePath
        {
            get { return GetCheckedPath(__lastOpenPath); }
            set { __lastOpenPath = SetCheckedPath(value, __lastOpenPath); }
        }

        [XmlIgnore]
        public string CopyGARLARAFilePath
        {
            get { return GetCheckedPath(__lastCopyGARLARAPath); }
            set { __lastCopyGARLARAPath = SetCheckedPath(value, __lastCopyGARLARAPath); }
        }

        [XmlIgnore]
        public string ExportFilePath
        {
            get { return GetCheckedPath(__lastExportPath); }
            set { __lastExportPath = SetCheckedPath(value, __lastExportPath); }
        }

        [XmlIgnore]
        public string LibraryPackerPath
        {
            get { return GetCheckedPath(__lastLibraryPackerPath); }
            set { __lastLibraryPackerPath = SetCheckedPath(value, __lastLibraryPackerPath); }
        }
        
        [XmlIgnore]
        public string AutoImportFilePath
        {
            get { return GetCheckedPath(__autoImportPath); }
            set { __autoImportPath = SetCheckedPath(value, __autoImportPath); }
        }

        [XmlIgnore]
        public string CustomDataPath
        {
            get { return GetCheckedPath(__customDataPath); }
            set { __customDataPath = SetCheckedPath(value, __customDataPath); }
        }

        #endregion

        #region Initialization methods

        //Intialize
        public static void InitializeStaticPathes(bool ForcedPath = true, string AppConfigPath = "")
        {
            // For example LocalApplicationData\Temp\GARLARA\, fixed regardless of AppConfigPath.
            TemporaryFilesPath = CommonProc.IncludeSeparator(CommonProc.IncludeSeparator(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) + "Temp\\GARLARA");
            AmbulatoryTemporaryFilesPath = CommonProc.IncludeSeparator(TemporaryFilesPath) + AmbulatoryBackUpFolder;
            // Personal is the My Documents folder, and IncludeSeparator is applied to it.
            MyDocumentsPath = CommonProc.IncludeSeparator(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            // Must precede the two Default properties below, which read EEGStudioAppDataPath.
            if( !string.IsNullOrEmpty(AppConfigPath) )
            { EEGStudioAppDataPath = AppConfigPath; }
            ActiveConfigurationPath_ = DefaultActiveConfigurationPath;
            SourceConfigurationPath_ = DefaultSourceConfigurationPath;
            // With ForcedPath true the default roots are kept whatever CheckPath reports, because
            // both results are ignored. The per-user root is checked with true and the
            // machine-wide root with false.
            if (ForcedPath)
            {
                CommonProc.CheckPath(ActiveConfigurationPath_, true);
                CommonProc.CheckPath(SourceConfigurationPath_, false);
            }
            else
            {
                // With ForcedPath false, a rejected per-user root moves to TemporaryFilesPath plus
                // Config, and a rejected machine-wide root moves to the Config folder under
                // Application.StartupPath.
                if (!CommonProc.CheckPath(ActiveConfigurationPath_, false))
                {
                    // Path.Combine adds no trailing separator here, but GetResultPath passes the
                    // root through IncludeSeparator before appending, so the subfolder paths are
                    // still joined correctly.
                    ActiveConfigurationPath_ = Path.Combine(TemporaryFilesPath, TemporaryConfigFolder);
                }
                if (!CommonProc.CheckPath(SourceConfigurationPath_, false))
                {
                    SourceConfigurationPath_ = CommonProc.IncludeSeparator(CommonProc.IncludeSeparator(Application.StartupPath) + "Config\\");
                }
            }
            // The per-user Parameters folder is created; the machine-wide one is only checked.
            activeConfigurationParametersPath = GetResultPath(ActiveConfigurationPath_, ParametersFolderPart);
            CommonProc.CheckPath(activeConfigurationParametersPath, true);
            sourceConfigurationParametersPath = GetResultPath(SourceConfigurationPath_, ParametersFolderPart);
            CommonProc.CheckPath(sourceConfigurationParametersPath, false);

            // Filled before the GetResultPath calls below, which index into it.
            StandardConfigPath = new string[StandardConfigPathCount];
            // None maps to an empty part, so GetResultPath with None returns the root itself.
            StandardConfigPath[(int)StandardPathID.None] = "";
            // Every other part ends with a backslash; some are two levels deep, such as the photo
            // and phono programs under a shared Programs folder.
            StandardConfigPath[(int)StandardPathID.Data] = "Data\\";
            StandardConfigPath[(int)StandardPathID.Montages] = "Montages\\";
            StandardConfigPath[(int)StandardPathID.AverageMatrixes] = "Matrixes\\";
            StandardConfigPath[(int)StandardPathID.Occurrences] = "Occurrences\\";
            StandardConfigPath[(int)StandardPathID.GradientScales] = "Scales\\";
            StandardConfigPath[(int)StandardPathID.Firs] = "Firs\\";
            StandardConfigPath[(int)StandardPathID.Bands] = "Bands\\";
            StandardConfigPath[(int)StandardPathID.PhotoStimulations] = "Programs\\Photo\\";
            StandardConfigPath[(int)StandardPathID.PhonoStimulations] = "Programs\\Phono\\";
            StandardConfigPath[(int)StandardPathID.Scenario] = "Scenario\\";
            StandardConfigPath[(int)StandardPathID.ConclusionTemplates] = "Templates\\";
            StandardConfigPath[(int)StandardPathID.PlugIns] = "PlugIns\\";
            StandardConfigPath[(int)StandardPathID.Pairs] = "Pairs\\";
            StandardConfigPath[(int)StandardPathID.SleepStages] = "SleepStages\\";
            StandardConfigPath[(int)StandardPathID.TrendDescriptions] = "Trends\\";
            StandardConfigPath[(int)StandardPathID.CommutationProfiles] = "Commutation\\";
            StandardConfigPath[(int)StandardPathID.BioProtocols] = "BioProtocols\\";
            StandardConfigPath[(int)StandardPathID.DashboardLayouts] = "Dashboards\\";
            StandardConfigPath[(int)StandardPathID.BFBPresenters] = "Presenters\\";
            StandardConfigPath[(int)StandardPathID.ERP] = "ERP\\";
            StandardConfigPath[(int)StandardPathID.Blanks] = "Blanks\\";
            StandardConfigPath[(int)StandardPathID.Layouts] = "Layouts\\";
            StandardConfigPath[(int)StandardPathID.Media] = "Media\\";
            StandardConfigPath[(int)StandardPathID.Downloads] = "Downloads\\";
            StandardConfigPath[(int)StandardPathID.PlayLists] = "PlayLists\\";

            // Data, Media, Downloads and Resources come from the machine-wide root; the other
            // folders are per-user.
            DefaultDataPath = GetResultPath(SourceConfigurationPath_, StandardPathID.Data);

            // These calls only look up the table and concatenate, without creating or checking any
            // folder, unlike the two Parameters folders above.
            MontagesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Montages);
            AverageMatrixesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.AverageMatrixes);
            OccurrenceTemplatesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Occurrences);
            GradientScalesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.GradientScales);
            FirSpecificationsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Firs);
            BandSetsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Bands);
            FlashStimProgsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.PhotoStimulations);
            AudioStimProgsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.PhonoStimulations);
            ScenarioProgsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Scenario);
            ConclusionTemplatesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.ConclusionTemplates);
            PlugInDescriptionPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.PlugIns);
            PairSetsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Pairs);
            SleepStageSetsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.SleepStages);
            TrendDescriptionsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.TrendDescriptions);
            DashboardsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.DashboardLayouts);
            CommutationProfilesPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.CommutationProfiles);
            BioProtocolsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.BioProtocols);
            ERPPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.ERP);
            BlanksPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Blanks);

            LayoutsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.Layouts);
            MediaPath = GetResultPath(SourceConfigurationPath_, StandardPathID.Media);
            DownloadsPath = GetResultPath(SourceConfigurationPath_, StandardPathID.Downloads);
            BFBPresentersPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.BFBPresenters);
            PlayListsPath = GetResultPath(ActiveConfigurationPath_, StandardPathID.PlayLists);

            //Additional checkup
            CheckDataBaseAvailability();

            //Resources
            ResourcesPath = CommonProc.IncludeSeparator(SourceConfigurationPath_) + "Resources";
        }

        /// <summary>
        /// Throws if StandardConfigPath is still null or if the ID's integer value is not below its
        /// length.
        /// </summary>
        static string GetResultPath(string ActiveConfigPath, StandardPathID pathID)
        {  return GetResultPath(ActiveConfigPath, StandardConfigPath[(int)pathID]); }

        /// <summary>
        /// Returns null for a blank root, e.g. root "C:\X" and "Montages\" give "C:\X\Montages\".
        /// </summary>
        static string GetResultPath(string ActiveConfigPath, string PartialPath)
        {
            // Roots that contain only whitespace are also treated as blank, so a root cleared by
            // mistake gives null rather than a relative folder.
            if (!string.IsNullOrWhiteSpace(ActiveConfigPath))
            { return CommonProc.IncludeSeparator(CommonProc.IncludeSeparator(ActiveConfigPath) + PartialPath); }
            else
            { return null; }
        }
        /// <summary>
        /// MyDocumentsPath is concatenated directly, relying on the separator it got during
        /// initialization. Before that step the result is just the relative folder name.
        /// </summary>
        void ResetDefaultAutoImportPath()
        { __autoImportPath = CommonProc.IncludeSeparator(MyDocumentsPath + DefaultInputDirectory); }

        /// <summary>
        /// Private, so XmlSerializer does not persist it; it is only used to rebuild the
        /// auto-import default.
        /// </summary>
        string DefaultInputDirectory = "EegStudio Files";
        //Set default pathes
        public void ResetDefaultPathes()
        {
            // Copies the static folders into the instance fields, so it needs
            // InitializeStaticPathes first; before that most fields would receive empty strings.
            __lastOpenPath = DefaultDataPath;
            __lastCopyGARLARAPath = MyDocumentsPath;
            __lastExportPath = MyDocumentsPath;
            __lastLibraryPackerPath = MyDocumentsPath;
            BackUpPath = TemporaryFilesPath;
            ResetDefaultAutoImportPath();
            __customDataPath = DefaultDataPath;
        }
        #endregion

        #region IParametersBase

        /// <summary>
        /// ForceReset is not used. Unreadable saved folders fall back to My Documents, or to the
        /// default data folder for custom data.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            // Each saved folder is checked and reset on its own, so replacing one leaves the
            // others as loaded.
            if (!CommonProc.CheckPath(__lastOpenPath, false))
            { __lastOpenPath = MyDocumentsPath; }
            if (!CommonProc.CheckPath(__lastCopyGARLARAPath, false))
            { __lastCopyGARLARAPath = MyDocumentsPath; }
            if (!CommonProc.CheckPath(__lastExportPath, false))
            { __lastExportPath = MyDocumentsPath; }
            if (!CommonProc.CheckPath(__lastLibraryPackerPath, false))
            { __lastLibraryPackerPath = MyDocumentsPath; }
            // An empty backup path is kept as is; only null or a missing non-empty folder reverts
            // to the temp path.
            if (BackUpPath != null)
            {
                if (BackUpPath != "" && !CommonProc.CheckPath(BackUpPath, false))
                { BackUpPath = TemporaryFilesPath; }
            }
            else
            { BackUpPath = TemporaryFilesPath; }
            ValidateAutoImportPath();
            if (!CommonProc.CheckPath( __customDataPath, false))
            { __customDataPath = DefaultDataPath; }
        }

        /// <summary>
        /// Public, whereas Validate is an explicit interface member reachable only through an
        /// IParametersBase reference.
        /// </summary>
        public void ValidateAutoImportPath()
        { 
            // Unlike the others, this check passes true, and on failure resets to My
            // Documents\EegStudio Files.
            if (!CommonProc.CheckPath(__autoImportPath, true))
            { ResetDefaultAutoImportPath(); }
        }
        #endregion

        /// <summary>
        /// Names of subfolders under the temp path that cleanup code should not treat as ordinary
        /// temporary folders.
        /// </summary>
        public static bool IsReservedTemporaryFolder(string Folder)
        { return (Folder == TemporaryConfigFolder) || (Folder == AmbulatoryBackUpFolder); }

        #region ICloneable
        /// <summary>
        /// A shallow copy is enough since all instance fields are strings.
        /// </summary>
        public object Clone()
        { return this.MemberwiseClone(); }
        #endregion
        #endregion
    }
    #endregion
}
