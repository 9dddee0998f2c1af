/*
 * Connects a host application to external EEGStudio executables and to Smart BCI and GARLARA
 * conversion libraries. The same object serves as a single-instance WCF named-pipe service whose
 * incoming calls are forwarded to the host exchange. Plug must run first. It reads the optional
 * config, finds the acquisition and processing executables in the registry, sets the mode flags
 * and menu items, registers Smart BCI types from the library folder, and opens the service.
 * Execute and DoVerb route requests to an EEG9Instance. That instance validates the environment,
 * writes a patient file, launches EEGStudio and tracks examination contexts until the process
 * exits. Both Setup methods depend on state that Plug has already built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Nostrum.XDynamicModule;
using Ralvidor.SharedTypes;
using System.ServiceModel;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.EEGStudio.Win
{
    /// <summary>
    /// Single instancing is required because the ServiceHost is built around this existing object.
    /// Multiple concurrency lets calls run in parallel, and without a UI synchronization context
    /// they arrive on WCF worker threads.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class EEGStudioModule : ISmartBciModule, IConverterModule, ICommunicationService, IDynamicModule
    {

        #region ISmartBciModule
        /// <summary>
        /// Stays null until ISmartBciModule.Setup succeeds. Every Smart BCI method checks it and
        /// returns an empty list, null or undef instead of failing.
        /// </summary>
        ISmartBciSearcher smartBciSearcher;
        /// <summary>
        /// Created in ISmartBciModule.Setup alongside the searcher. A null value makes the
        /// conversion calls return 0 or null.
        /// </summary>
        IToGarlaraConverter toGarlaraConverter;

        /// <summary>
        /// Получение типа входного файла для конвертации
        /// </summary>
        /// <param name="fileName">Путь к файлу</param>
        /// <returns>Тип файла</returns>
        public EEGFileType GetFileType(string fileName)
        {
            // The result is undef when no converter is set up or the converter reports a type not
            // listed below. For example, FileType.hdX maps to EEGFileType.haemosW.
            EEGFileType ft = EEGFileType.undef;
            if (toGarlaraConverter != null)
            {
                var ft1 = toGarlaraConverter.GetFileType(fileName);
                if (ft1 == FileType.hdX)
                    ft = EEGFileType.haemosW;
                else if (ft1 == FileType.database)
                    ft = EEGFileType.database;
                else if (ft1 == FileType.dwn)
                    ft = EEGFileType.dwn;
                else if (ft1 == FileType.garlara)
                    ft = EEGFileType.garlara;
            }
            return ft;
        }

        /// <summary>
        /// Проверка настроек модуля - true если модуль сконфигурирован и готов к работе
        /// </summary>
        bool ISmartBciModule.IsActive
        {
            get
            {
                // Мы модуль для смарткепки, мы можем работать только если smartBciSearcher != null и toGarlaraConverter != null
                return smartBciSearcher != null && toGarlaraConverter != null;
            }
        }

        /// <summary>
        /// Инициализация модуля
        /// </summary>
        /// <param name="args">(reserved) null</param>
        /// <returns>true - если модуль сконфигурирован и готов к работе</returns>
        bool ISmartBciModule.Setup(object[] args)
        {
            // Depends on Plug having registered both types with pluginLoader. Any exception is
            // swallowed, so a failure shows only as an IsActive result of false. If the first
            // creation throws, the second is never attempted.
            try
            {
                smartBciSearcher = pluginLoader.CreateObject<ISmartBciSearcher>(null);
                toGarlaraConverter = pluginLoader.CreateObject<IToGarlaraConverter>(null);
            }
            catch (Exception)
            {
            }
            return ((ISmartBciModule)this).IsActive;
        }

        /// <summary>
        /// Сканирование локальных дисков на наличие подключенных смарткепок
        /// </summary>
        /// <param name="cancellationToken">Токен прерывания</param>
        /// <param name="args">Набор параметров - можно задать название смарткепки</param>
        /// <returns>Список найденных хранилищ для каждой модели</returns>
        IEnumerable<SmartBciStorageInfo> ISmartBciModule.Scan(System.Threading.CancellationToken cancellationToken, object[] args)
        {
            // Инициализация стандартных девайсов
            List<SmartBciDeviceDescription> descriptions = new List<SmartBciDeviceDescription>();

            // обработка параметров при наличии
            if (args != null && args.Length > 0)
            {
                // Only a non-empty string in args[0] is used. A value of any other type becomes
                // null through the as-cast and is ignored.
                string modelName = args[0] as string;
                if(!string.IsNullOrEmpty(modelName))
                {
                    descriptions.Add(new SmartBciDeviceDescription() { ModelName = modelName });
                }
            }

            // Если у нас был поиск конкретной модели, то мы добавили ее в начало списка, поэтому ее и будем искать
            descriptions.AddRange(SmartBciDeviceDescription.DefaultDevices);

            // The requested model, if any, comes first, followed by every default device. One
            // entry is produced per description even when no drives are found. With no searcher
            // the list stays empty.
            List<SmartBciStorageInfo> infos = new List<SmartBciStorageInfo>();
            foreach (var description in descriptions)
            {
                if (smartBciSearcher != null)
                {
                    // The cancellation token is passed to each search. A cancelled search is left
                    // to the searcher to handle.
                    IEnumerable<DriveInfo> drives = smartBciSearcher.GetDriveInfos(description, cancellationToken);
                    infos.Add(new SmartBciStorageInfo() { ModelName = description.ModelName, LocalPath = description.LocalPath, Drives = drives });
                }
            }

            return infos;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the searcher has not been set up. The
        /// description carries only the model name and no local path.
        /// </summary>
        IEnumerable<DriveInfo> ISmartBciModule.GetDriveInfos(string modelName, CancellationToken cancellationToken)
        {
            IEnumerable<DriveInfo> drives = null;

            SmartBciDeviceDescription description = new SmartBciDeviceDescription() { ModelName = modelName };
            if (smartBciSearcher != null)
            {
                drives = smartBciSearcher.GetDriveInfos(description, cancellationToken);
            }

            return drives;
        }

        /// <summary>
        /// Returns null when the searcher is missing or when the converted info is null.
        /// </summary>
        PatData ISmartBciModule.GetFileInfo(string fileName)
        {
            // Пустые данные пациента
            PatData data = null;

            if (smartBciSearcher != null)
            {
                SmartBciFileInfo bciInfo = smartBciSearcher.GetFileInfo(fileName);
                data = ToPatData(bciInfo);
            }

            return data;
        }

        /// <summary>
        /// Преобразователь данных из <see cref="Ralvidor.SharedTypes.SmartBciFileInfo"/> в <see cref="Nostrum.XDynamicModule.PatData"/>
        /// </summary>
        /// <param name="bciInfo"></param>
        /// <returns></returns>
        private PatData ToPatData(SmartBciFileInfo bciInfo)
        {
            // Builds PatData from the Smart BCI file info. FileName stays unset when no FileInfo
            // is present, and an unparsable birth date becomes DateTime.MinValue.
            PatData data = null;
            if (bciInfo != null)
            {
                data = new PatData() { ErrorCode = bciInfo.ErrorCode };
                if (bciInfo.fileInfo != null)
                {
                    data.FileName = bciInfo.fileInfo.FullName;
                }

                DateTime dob = ParseDateTime(bciInfo.PatDOB);

                data.PatientData = new PatientData() { FullName = bciInfo.PatName, DOB = dob, Gender = bciInfo.PatGender, Address = bciInfo.PatAddress };
                data.ExaminationData = new ExaminationData() { ID = bciInfo.ID, TimeStart = bciInfo.fileDateTime };
            }
            return data;
        }

        /// <summary>
        /// валидация дат
        /// </summary>
        /// <param name="dateStr"></param>
        /// <returns></returns>
        public static DateTime ParseDateTime(string dateStr)
        {
            // The day may have one or two digits, the month must have two, and the year four or
            // two. "5.03.1980" matches d.MM.yyyy as 5 March 1980, while "5.3.1980" matches no
            // format.
            string[] formats = { "d.MM.yyyy", "dd.MM.yyyy", "d.MM.yy", "dd.MM.yy" };
            var providerInfo = System.Globalization.CultureInfo.InvariantCulture;
            DateTime result = DateTime.MinValue;

            // The boolean result is ignored. On failure, including null input, TryParseExact sets
            // result to DateTime.MinValue, and that value is returned.
            DateTime.TryParseExact(dateStr, formats, providerInfo, System.Globalization.DateTimeStyles.None, out result);

            return result;
        }

        /// <summary>
        /// Преобразование в формат .garlara
        /// </summary>
        /// <param name="source">Имя входного файла</param>
        /// <param name="target">Имя результирующего файла, который будет создан</param>
        /// <returns>Количество используемой памяти, байты</returns>
        public uint ConvertToGarlara(string source, string target)
        {
            // Returns the converter's result. A return of 0 means either that no converter was set
            // up or that the converter itself returned 0.
            if (toGarlaraConverter != null)
            {
                return toGarlaraConverter.Convert(source, target);
            }
            return 0;
        }

        /// <summary>
        /// Конвертер в Garlara
        /// </summary>
        /// <param name="source">Полный путь к файлу источнику</param>
        /// <param name="target">Полный путь к файлу конвертированному в GARLARA</param>
        /// <param name="cancellationToken">Токен прерывания</param>
        /// <param name="progress">Прогресс процесса</param>
        /// <returns>Количество используемой памяти, байты</returns>
        Task<uint> ISmartBciModule.ConvertToGarlara(string source, string target, CancellationToken cancellationToken, Action<int> progress)
        {
            // When no converter is set up this returns a null Task rather than a completed one, so
            // callers must test for null before awaiting.
            if (toGarlaraConverter != null)
            {
                return toGarlaraConverter.ConvertAsync(source, target, cancellationToken, progress);
            }
            return null;
        }
        #endregion

        #region IConverterModule
        /// <summary>
        /// Composed in IConverterModule.Setup. While it is null, IsSupportedFormat returns false
        /// and Convert returns an empty string.
        /// </summary>
        GarlaraConverter converter;

        /// <summary>
        /// Установочный метод для конвертера
        /// </summary>
        void IConverterModule.Setup()
        {
            // Uses the acquisition instance that Plug created, so this must run after Plug.
            // Without an acquisition executable, converter stays null.
            var inputInstance = aquistionInstance;
            string pathEEG = string.Empty;

            if (inputInstance != null)
            {
                pathEEG = inputInstance.ExecuteFile;
            }

            if (!string.IsNullOrEmpty(pathEEG))
            {
                var converterAssemblyName = GetConvertersAssemblyName(pathEEG);

                try
                {
                    // A load or composition failure, for example a missing export, is only traced,
                    // and converter stays null.
                    converter = new GarlaraConverter(converterAssemblyName);
                }
                catch (Exception e)
                {
                    Trace.TraceError(e.Message);
                }
            }
        }

        /// <summary>
        /// Возможность применения конвертера
        /// </summary>
        /// <param name="FileName">Путь к файлу</param>
        /// <returns><c>true</c>если применимо для данного типа файла</returns>
        bool IConverterModule.IsSupportedFormat(string FileName)
        {
            bool result = false;
            if (converter != null)
            {
                // Path.GetExtension keeps the leading dot, so "scan.EEG" yields ".EEG", which is
                // accepted case-insensitively.
                var ext = Path.GetExtension(FileName);
                if (ext.Equals(".mef", StringComparison.CurrentCultureIgnoreCase)
                    || ext.Equals(".eeg", StringComparison.CurrentCultureIgnoreCase))
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Конвертация в GARLARA
        /// <para>Конвертация выполняется в выбранном формате</para>
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Имя сконвертированного файла или пустую строку в случае ошибки</returns>
        string IConverterModule.Convert(string fileName)
        {
            string file = string.Empty;

            try
            {
                // Maps the extension to a format name. Anything other than .mef or .eeg yields an
                // empty string, and no conversion is attempted.
                string type = GetFileFormatFromExtension(Path.GetExtension(fileName));
                if (!string.IsNullOrEmpty(type) && converter != null)
                {
                    // The progress callback discards every update, and no cancel handler is
                    // supplied.
                    Action<int, string> progress = (progressMsg, msgText) =>
                    {
                    };

                    Action<object, EventArgs> cancel = null;
                    // The result is whatever the imported function returns and may be null. It is
                    // not guaranteed to be the generated target path.
                    file = converter.ConvertToGarlara(fileName, type, progress, cancel);
                }
            }
            catch (Exception e)
            {
                // After an error, the whole output folder is emptied, which includes files left by
                // earlier successful conversions. The method then returns an empty string.
                Trace.TraceError(e.Message);
                ((IConverterModule)this).CleanUp();
            }

            return file;
        }

        /// <summary>
        /// Очистка временных файлов
        /// </summary>
        void IConverterModule.CleanUp()
        {
            if (converter != null)
            {
                try
                {
                    // Deletes only top-level files in the shared output folder. The first failure,
                    // such as a missing folder or a locked file, stops the loop and is swallowed.
                    Array.ForEach(Directory.GetFiles(converter.OutputPath), File.Delete);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Получение формата файла по его расширению
        /// </summary>
        /// <param name="ext">расширение</param>
        /// <returns>тип формата в терминах приложения</returns>
        string GetFileFormatFromExtension(string ext)
        {
            string type = string.Empty;

            // ToLower uses the current culture. For example ".MEF" becomes ".mef" and maps to
            // "MDFF".
            switch (ext.ToLower())
            {
                case ".mef":
                    type = GarlaraConverter.Format.Mdff;
                    break;
                
                case ".eeg":
                    type = GarlaraConverter.Format.Eeg;
                    break;
                
                default:
                    break;
            }

            return type;
        }

        AssemblyName GetConvertersAssemblyName(string executeFile)
        {
            string converterAssamblyName = string.Empty;
            AssemblyName eegDllAssemblyName = null;
            string dir = Path.GetDirectoryName(executeFile);
            string eegDllPath = Path.Combine(dir, GarlaraConverter.EEGStudioAssamblyName);
            if (File.Exists(eegDllPath))
            {
                // The reflection-only load reads metadata without running code. The usable load
                // happens later in GarlaraConverter through Assembly.Load.
                Assembly eegDllAssembly = Assembly.ReflectionOnlyLoadFrom(eegDllPath);
                eegDllAssemblyName = eegDllAssembly.GetName();
            }
            else
            {
                Assembly eegAssembly = Assembly.ReflectionOnlyLoadFrom(executeFile);
                AssemblyName eegAssemblyName = eegAssembly.GetName();
                // Assumes the converter library carries the same version number as the executable.
                string varsion = eegAssemblyName.Version.ToString();
                converterAssamblyName = String.Format("{0}, Version={1}, Culture={2}, PublicKeyToken={3}", "Ralvidor.Converters", varsion, "neutral", "b15eab4e6714c28e");
                eegDllAssemblyName = new AssemblyName(converterAssamblyName);
            }

            return eegDllAssemblyName;
        }

        /// <summary>
        /// Конвертер файлов EEGStudio в формат GARLARA через компоненты библиотеки конвертеров
        /// </summary>
        private class GarlaraConverter
        {
            /// <summary>
            /// Also used to look for the library in the executable's folder.
            /// </summary>
            public const string EEGStudioAssamblyName = "Ralvidor.Converters.dll";

            /// <summary>
            /// MEF fills this field with the export of the same contract name. Because the import
            /// is required, ComposeParts throws if the library provides no matching export, and the
            /// constructor fails.
            /// </summary>
            [Import("MDFF2GARLARAConverter")]
            private Func<string, string, string> Mdff2GarlaraConverter;

            [Import("EEG2GARLARAConverter")]
            private Func<string, string, string> Eeg2GarlaraConverter;

            /// <summary>
            /// Директория для сконвертированных файлов
            /// </summary>
            public readonly string OutputPath = Path.Combine(Path.GetTempPath(), "Plugin.EEGStudio.Win.Converters");

            /// <summary>
            /// Loads the assembly by name and composes this object against a catalog containing
            /// only that assembly. The container is not kept after the imports are filled.
            /// </summary>
            public GarlaraConverter(AssemblyName assemblyName)
            {
                Assembly assembly = Assembly.Load(assemblyName);
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new AssemblyCatalog(assembly));
                var container = new CompositionContainer(catalog);
                container.ComposeParts(this);
            }

            /// <summary>
            /// Конвертация файла в GARLARA
            /// </summary>
            /// <param name="sourceFile">Исходный файл</param>
            /// <param name="format">Формат исходного файла</param>
            /// <param name="progress">Прогресс процесса</param>
            /// <param name="cancel">Прерывание</param>
            /// <returns>Имя сконвертированного файла или null</returns>
            public string ConvertToGarlara(string sourceFile, string format, Action<int, string> progress, Action<object, EventArgs> cancel)
            {
                string result = null;

                // The folder is created lazily here because CleanUp only deletes files, and the
                // folder may not exist yet.
                if (!Directory.Exists(OutputPath))
                {
                    Directory.CreateDirectory(OutputPath);
                }

                // A new GUID gives every conversion a unique name, for example "<guid>.garlara",
                // so parallel conversions do not overwrite each other.
                string targetName = string.Format("{0}.{1}", Guid.NewGuid(), "garlara");
                string targetFile = Path.Combine(OutputPath, targetName);

                // An unknown format, or a format whose import is missing, yields null.
                switch (format)
                {
                    case Format.Mdff:
                        if (Mdff2GarlaraConverter != null)
                        {
                            result = Mdff2GarlaraConverter(sourceFile, targetFile);
                        }
                        break;

                    case Format.Eeg:
                        if (Eeg2GarlaraConverter != null)
                        {
                            result = Eeg2GarlaraConverter(sourceFile, targetFile);
                        }
                        break;

                    default:
                        result = null;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Format names passed from GetFileFormatFromExtension into ConvertToGarlara.
            /// </summary>
            internal class Format
            {
                public const string Mdff = "MDFF";
                public const string Eeg = "EEG";
                public const string Garlara = "GARLARA";
            }
        }
        #endregion

        #region ICommunicationService
        /// <summary>
        /// Flag set accumulated in Plug from the executables found. It stays None when neither
        /// executable exists.
        /// </summary>
        EEGStudioMode moduleMode;
        /// <summary>
        /// Holds the acquisition and/or processing instance, or a single empty placeholder when
        /// neither executable exists. Shutdown clears it.
        /// </summary>
        List<EEG9Instance> eegInstances;
        /// <summary>
        /// Null when the acquisition executable is missing. Also used by IConverterModule.Setup to
        /// find the converter library.
        /// </summary>
        EEG9Instance aquistionInstance;
        EEG9Instance processInstance;

        enum ExaminationStatus
        {
            None,
            Started,
            ReStarted,
            Closed
        }

        /// <summary>
        /// Selects the endpoint in StartService. Plug always asks for Pipe.
        /// </summary>
        enum CommunicationProtocol
        {
            Pipe,
            Tcp
        }

        /// <summary>
        /// Created in StartService. Send on a base SynchronizationContext runs the delegate inline
        /// on the calling thread, so messages reach the host synchronously.
        /// </summary>
        SynchronizationContext syncContext;

        /// <summary>
        /// Records one examination launched in, or reclaimed from, an EEGStudio process.
        /// </summary>
        class ExaminationContext
        {
            public Guid Id;
            public string FileName { get; set; }
            public ExaminationStatus Status { get; set; }

        }

        /// <summary>
        /// EEGStudio application instance contexts.
        /// </summary>
        class EEG9Instance
        {
            /// <summary>
            /// Модуль-владелец.
            /// </summary>
            private readonly EEGStudioModule owner;

            /// <summary>
            /// Имя семафора запущенного процесса
            /// </summary>
            public string SemaphoreName = "";

            /// <summary>
            /// Путь к исполняемоиу файлу
            /// </summary>
            public string ExecuteFile = "";

            /// <summary>
            /// Контексты обследований.
            /// </summary>
            public readonly List<ExaminationContext> ExaminationContexts;

            /// <summary>
            /// Экземпляр процесса
            /// </summary>
            public Process ProcessInstance;

            /// <summary>
            /// Информация о пункте меню и методе.
            /// </summary>
            public ModuleItemInformation ActionInformation;

            public const string EEGStudioInputDebug = @"D:\EEG9-2\trunk\bin\Debug\EEGStudio.exe";
            public const string EEGStudioProcDebug = @"D:\EEG9-2\trunk\bin\Release_Process\EEGStudio.exe";
            /// <summary>
            /// Идентификатор семфора запущенного процесса "Ввод информации"
            /// </summary>
            public const string EEG_STUDIO_INPUT = "EEG_STUDIO_INPUT";
            /// <summary>
            /// Идентификатор семпора запущенного процесса "Обработка информации"
            /// </summary>
            public const string EEG_STUDIO_PROC = "EEG_STUDIO_PROC";
            // ключ функционального меню "Ввод информации"
            public const string EEGStudioInputPathKey = "EEGStudioInputPath";
            // ключ функционального меню "Обработка информации"
            public const string EEGStudioProcPathKey = "EEGStudioProcPath";
            // ключ ветви реестра
            public const string SoftwareRalvidorPathKey = @"Software\Ralvidor\Path";
            // ключ файла конфигурации EEGStudio
            public const string Eeg9ConfigKey = "Eeg9ConfigPath";
            // Исполняемый файл EEGStudio
            public const string EEGStudioExecFile = "EEGStudio.exe";
            // имя образа для всех действий
            public const string EEGStudioImage = "EEGStudio";
            // имя образа для ввода информации
            public const string EEGStudioInputImage = "EEGStudioInput";
            // имя образа для обработки информации
            public const string EEGStudioProcessImage = "EEGStudioProcess";

            /// <summary>
            /// Patient files for launches go into LocalApplicationData\Temp\GARLARA. Validate
            /// creates this folder if it is missing.
            /// </summary>
            public static readonly string TempGarlaraPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Temp\GARLARA");

            /// <summary>
            /// Конструктор.
            /// </summary>
            /// <param name="module"></param>
            public EEG9Instance(EEGStudioModule module)
            {
                // Устанавливаем родителя.
                this.owner = module;

                // Создаем контекст обследований.
                this.ExaminationContexts = new List<ExaminationContext>();
            }

            /// <summary>
            /// Абсолютный путь до файла настроек
            /// </summary>
            public static string EEGStudioConfigPath
            {
                get
                {
                    // Read from the current user's hive. Returns an empty string when the key or
                    // value is absent.
                    string path = string.Empty;
                    RegistryKey reg = Registry.CurrentUser.OpenSubKey(SoftwareRalvidorPathKey);
                    if (reg != null && reg.GetValueNames().Contains(Eeg9ConfigKey))
                    {
                        path = reg.GetValue(Eeg9ConfigKey).ToString();
                    }
                    return path;
                }
            }

            /// <summary>
            /// Сигнал, что при запущенном приложении EEGStudio, была выполнена инициализация
            /// </summary>
            public static bool IsEEGStudioInit
            {
                get
                {
                    // True when the value exists at all, even if empty. Validate additionally
                    // requires EEGStudioConfigPath to be an existing directory.
                    bool isinit = false;
                    RegistryKey reg = Registry.CurrentUser.OpenSubKey(SoftwareRalvidorPathKey);
                    if (reg != null)
                    {
                        isinit = reg.GetValue(Eeg9ConfigKey) != null;
                    }
                    return isinit;
                }
            }

            /// <summary>
            /// Абсолютный путь до файла запуска программы. Формат %Software\Ralvidor\Path%\EEGStudio.exe
            /// </summary>
            /// <param name="keyName">Ключ определения пути</param>
            /// <returns></returns>
            public static string GetEEGStudioFileName(string keyName)
            {
                string path = string.Empty;
                // Executable locations come from the local machine hive, unlike the config path,
                // which comes from the current user's hive. A value "<dir>" yields
                // "<dir>\EEGStudio.exe", while a missing or empty value yields an empty string.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(SoftwareRalvidorPathKey);
                if (key != null)
                {
                    var val = key.GetValue(keyName);
                    if (val != null)
                    {
                        string reg = val.ToString();
                        if (!string.IsNullOrEmpty(reg))
                        {
                            path = Path.Combine(reg, EEGStudioExecFile);
                        }
                    }
                }
                return path;
            }

            /// <summary>
            /// Создание окружения для получения данных
            /// </summary>
            /// <param name="module"></param>
            /// <returns></returns>
            public static EEG9Instance CreateAquistion(EEGStudioModule module)
            {
                EEG9Instance instance = null;

                // Получаем имя исполнимого файла.
                string executeFile = GetEEGStudioFileName(EEGStudioInputPathKey); 
                // Returns null when the executable is missing. As a result, a created acquisition
                // instance always has IsActive set to true.
                if (File.Exists(executeFile))
                {
                    instance = new EEG9Instance(module)
                    {
                        SemaphoreName = EEG_STUDIO_INPUT,
                        ExecuteFile = executeFile,
                        ActionInformation = new ModuleItemInformation()
                        {
                            IsActive = File.Exists(executeFile),
                            Caption = Strings.EEGStudioPlugin_InputModule_CaptionText,
                            ImageName = EEGStudioModule.EEG9Instance.EEGStudioInputImage,
                            Data = ExecuteCommand.AddExamination,
                        }
                    };
                }

                return instance;
            }

            /// <summary>
            /// Создание окружения для обработки данных
            /// </summary>
            /// <param name="module"></param>
            /// <returns></returns>
            public static EEG9Instance CreateProc(EEGStudioModule module)
            {
                EEG9Instance instance = null;

                // Получаем имя исполнимого файла.
                string executeFile = GetEEGStudioFileName(EEGStudioProcPathKey); 
                // Same lookup as CreateAquistion but using the processing key. IsActive is not set
                // here and keeps the default from ModuleItemInformation.
                if (File.Exists(executeFile))
                {
                    instance = new EEG9Instance(module)
                    {
                        SemaphoreName = EEG_STUDIO_PROC,
                        ExecuteFile = executeFile,
                        ActionInformation = new ModuleItemInformation()
                        {
                            Caption = Strings.EEGStudioPlugin_ProcessModule_CaptionText,
                            ImageName = EEGStudioModule.EEG9Instance.EEGStudioProcessImage,
                            Data = ExecuteCommand.Process,
                        }
                    };
                }

                return instance;
            }

            /// <summary>
            /// Создание окружения, когда запускное приложение ни не указано, не найдено или отключено
            /// </summary>
            /// <param name="module"></param>
            /// <returns></returns>
            public static EEG9Instance CreateEmpty(EEGStudioModule module)
            {
                // A placeholder menu item with no executable and command None. It lets the host
                // show that EEGStudio was not found.
                return new EEG9Instance(module)
                {
                    SemaphoreName = String.Empty,
                    ExecuteFile = String.Empty,
                    ActionInformation = new ModuleItemInformation()
                    {
                        Caption = Strings.EEGStudioPlugin_ApplicationNotFound_CaptionText,
                        ImageName = String.Empty,
                        Data = ExecuteCommand.None,
                    }
                };
            }

            /// <summary>
            /// Steps run in order: validate, possibly running "-init" and blocking; write a new
            /// patient file; build the arguments; launch. patData must not be null, because its
            /// ExaminationData is read below. Each call leaves a new patient file in
            /// TempGarlaraPath.
            /// </summary>
            public void Execute(Guid examId, string fileName, bool isNewExamination, PatData patData, string additionalParams = "")
            {
                Validate();

                string patFile = Path.Combine(TempGarlaraPath, Guid.NewGuid().ToString());
                var pdd = PatientDataDictionary.Create(patData, fileName);

                pdd.Write(patFile);

                // A new examination passes "-new". An existing one passes its file path in quotes
                // so that spaces survive.
                string filenameArg = isNewExamination ? "-new" : string.Format("\"{0}\"", fileName);

                // Example of the result: "-new -pat=\"<TempGarlaraPath>\\<guid>\"", followed by "
                // -session=<id>" and " -snew" when ExaminationData supplies them.
                string ar = filenameArg + string.Format(" -pat=\"{0}\"", patFile);

                // The session argument is appended only when ExaminationData exists and has a
                // non-empty SessionId.
                string session = "";
                if(patData.ExaminationData != null)
                    session = patData.ExaminationData.SessionId;

                if (!string.IsNullOrEmpty(session))
                    ar += " -session=" + session;

                // "-snew" is added only when ExaminationData reports SessionNew.
                bool Snew = false;
                if(patData.ExaminationData != null)
                    Snew = patData.ExaminationData.SessionNew;

                if (Snew)
                    ar += " -snew";

                // The assembled string is passed as the garlaraFile argument of BeginProcess, so it
                // sits between "-exam=<id>" and the additional parameters.
                BeginProcess(examId, ar, additionalParams);
            }

            /// <summary>
            /// Валидация условий формирования запуска 
            /// </summary>
            private void Validate()
            {
                // Any exception thrown here propagates to Execute's caller before a patient file
                // is written.
                if (!File.Exists(this.ExecuteFile))
                {
                    throw new Exception("EEGStudio executable file not found!");
                }

                // Создаем директорию для файла данных.
                if (!Directory.Exists(TempGarlaraPath))
                {
                    Directory.CreateDirectory(TempGarlaraPath);
                }

                // Проверяем инициализацию EEG-Studio.
                int retries = 1; // One retry.
                // The loop runs "-init" at most once. Trace: retries is 1, the first check fails,
                // retries drops to 0 and init runs. If the recheck still fails, retries is 0 and
                // the method throws.
                while (!EEG9Instance.IsEEGStudioInit || !Directory.Exists(EEG9Instance.EEGStudioConfigPath))
                {
                    if (retries == 0)
                    {
                        throw new Exception("EEGStudio initialization error!");
                    }

                    retries--;

                    try
                    {
                        Process proc = new Process();
                        ProcessStartInfo eegStartInfo = new ProcessStartInfo(this.ExecuteFile, "-init");
                        proc.StartInfo = eegStartInfo;

                        proc.Start();
                        // Blocks the calling thread with no timeout until the initialization run
                        // exits.
                        proc.WaitForExit();
                    }
                    catch
                    {
                        // Any failure to start "-init" is replaced by a generic exception, and the
                        // original error is dropped.
                        throw new Exception("EEGStudio not found!");
                    }
                }
            }

            /// <summary>
            /// Запуск процесса
            /// </summary>
            /// <param name="examId"></param>
            /// <param name="garlaraFile"></param>
            private void BeginProcess(Guid examId, string garlaraFile, string additionalParam)
            {
                Process process = null;

                try
                {
                    process = new Process();

                    var psi = new ProcessStartInfo(this.ExecuteFile);
                    string arguments = string.Format("-mdbs -exam={0} {1} {2}", examId, garlaraFile, additionalParam);
                    psi.Arguments = arguments;

                    process.StartInfo = psi;
                    process.EnableRaisingEvents = true;

                    // Only one global.
                    if (this.ProcessInstance == null && this.ExaminationContexts.Count == 0)
                    {
                        // Exited is attached only to a launch made while nothing is tracked. Later
                        // launches during that process's lifetime add their contexts to the same
                        // list, and those contexts are cleared when the tracked process exits.
                        process.Exited += this.process_Exited;

                        this.ProcessInstance = process;
                    }

                    // EnableRaisingEvents was set earlier so that the Exited event will fire for
                    // this process.
                    process.Start();

                    // A repeated examId keeps its original context. FileName stores the whole
                    // argument text passed in as garlaraFile, not just a path.
                    if (!this.ExaminationContexts.Any(context => context.Id == examId))
                    {
                        var context = new ExaminationContext()
                        {
                            Id = examId,
                            Status = ExaminationStatus.Started,
                            FileName = garlaraFile
                        };

                        this.ExaminationContexts.Add(context);
                    }

                    ((ICommunicationService)this.owner).SendTextMessage(examId, "ProcessStarted", null);
                }
                catch (Exception)
                {
                    // Any failure, including one from the message send that follows the start,
                    // becomes "<exe name> running error!". A context may already have been
                    // recorded at that point.
                    throw new Exception(Path.GetFileNameWithoutExtension(this.ExecuteFile) + " running error!");
                }
            }

            /// <summary>
            /// Raised on a thread-pool thread. The ids are a deferred Select over
            /// ExaminationContexts, so they reflect the list at the moment of enumeration. Clear
            /// runs only after the synchronous send returns.
            /// </summary>
            private void process_Exited(object sender, EventArgs e)
            {
                ((ICommunicationService)this.owner).SendTextMessage(Guid.Empty, "ProcessExited", new[] { this.ExaminationContexts.Select(c => c.Id) });

                // Clearing the contexts and releasing the process lets the next BeginProcess or
                // ValidateFiles track a process again.
                this.ExaminationContexts.Clear();
                this.ProcessInstance.Exited -= this.process_Exited;
                this.ProcessInstance.Dispose();
                this.ProcessInstance = null;
            }

            /// <summary>
            /// Reclaims examinations from an EEGStudio process that is already running. It asks the
            /// process about each file, subscribes this process, adopts the process for exit
            /// tracking if nothing is tracked, and notifies the host. Returns null when no such
            /// process is found. Otherwise it returns the files that are open, even when
            /// subscribing fails and none are recorded.
            /// </summary>
            public List<ExaminationContext> ValidateFiles(Dictionary<Guid, string> files)
            {
                // Валидация обследований.
                Process process;
                List<ExaminationContext> contexts = null;
                if (EEG9Instance.TryToFindEEGStudioProcess(this.SemaphoreName, out process))
                {
                    contexts = new List<ExaminationContext>();
                    foreach (var pair in files)
                    {
                        if (this.GetFileStatusFromProcess(pair.Value))
                        {
                            ExaminationContext context = new ExaminationContext() { Id = pair.Key, FileName = pair.Value, Status = ExaminationStatus.Started };
                            contexts.Add(context);
                        }
                    }

                    // Contexts are recorded and "FileIsBackToWork" is sent only when at least one
                    // file is open and the subscription succeeds.
                    if (contexts.Count() > 0 && this.TryToSubscribeMessage(this.SemaphoreName))
                    {
                        // Follows the same single-tracking rule as BeginProcess.
                        if (this.ProcessInstance == null && this.ExaminationContexts.Count == 0)
                        {
                            process.EnableRaisingEvents = true;
                            process.Exited += this.process_Exited;
                            this.ProcessInstance = process;
                        }

                        this.ExaminationContexts.AddRange(contexts);

                        ((ICommunicationService)this.owner).SendTextMessage(Guid.Empty, "FileIsBackToWork", new[] { contexts.Select(c => c.Id) });
                    }
                }

                return contexts;
            }

            /// <summary>
            /// Succeeds only if the named semaphore exists, a window titled with that name exists,
            /// message 1084 returns 1, and the window's process can be opened. Any exception, such
            /// as the process exiting between steps, gives false.
            /// </summary>
            public static bool TryToFindEEGStudioProcess(string name, out Process process)
            {
                process = null;
                bool found = false;

                try
                {
                    if (CheckSemaphore(name))
                    {
                        // The window is located by a title equal to the semaphore name.
                        IntPtr hWnd = NativeMethods.FindWindow(null, name);
                        if (hWnd != IntPtr.Zero)
                        {
                            uint processId;

                            if (1 == NativeMethods.SendMessage(hWnd, 1084u, 0, 0))
                            {
                                NativeMethods.GetWindowThreadProcessId(hWnd, out processId);

                                process = Process.GetProcessById((int)processId);

                                found = process != null;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    process = null;
                    found = false;
                }

                return found;
            }

            /// <summary>
            /// Passes the file path as a global atom in message 1086, and a reply of 1 counts as
            /// open. The atom is deleted after the send whatever the reply.
            /// </summary>
            private bool GetFileStatusFromProcess(string file)
            {
                bool isValid = false;

                try
                {
                    IntPtr hWnd = NativeMethods.FindWindow(null, this.SemaphoreName);
                    if (hWnd != IntPtr.Zero)
                    {
                        if (1 == NativeMethods.SendMessage(hWnd, 1084u, 0, 0))
                        {
                            int atom = 0;

                            // Paths of 256 characters or more cannot become atoms and are reported
                            // as not open.
                            if (TryToCreateAtomValue(file, out atom))
                            {
                                if (NativeMethods.SendMessage(hWnd, 1086u, 0, atom) == 1)
                                {
                                    isValid = true;
                                }

                                NativeMethods.GlobalDeleteAtom(atom);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    isValid = false;
                }

                return isValid;
            }

            /// <summary>
            /// Sends this process's id with message 1087. A reply of 1 means the subscription
            /// succeeded.
            /// </summary>
            private bool TryToSubscribeMessage(string name)
            {
                bool subscribed = false;
                IntPtr hWnd = NativeMethods.FindWindow(null, name);
                if (hWnd != IntPtr.Zero)
                {
                    int currentProcessId = Process.GetCurrentProcess().Id;
                    if (1 == NativeMethods.SendMessage(hWnd, 1087u, 0, currentProcessId))
                    {
                        subscribed = true;
                    }
                }
                return subscribed;
            }

            private bool TryToCreateAtomValue(string value, out int atom)
            {
                bool created = false;

                atom = 0;
                // Global atom strings are limited to 255 characters, so longer values are rejected
                // before the call.
                if (value.Length < 256)
                {
                    atom = 0;
                    try
                    {
                        atom = NativeMethods.GlobalAddAtom(value);
                        // GlobalAddAtom returns 0 on failure, so only a positive value counts as
                        // created.
                        created = atom > 0;
                    }
                    catch (Exception)
                    {
                        created = false;
                    }
                }

                return created;
            }

            /// <summary>
            /// Opens or creates the named semaphore and disposes it at once. createdNew is false
            /// only when another handle to that name already exists, so the result is true while
            /// EEGStudio or any other holder keeps it open.
            /// </summary>
            public static bool CheckSemaphore(string sName)
            {
                bool createdNew;
                using (new Semaphore(1, 1, sName, out createdNew))
                {
                }
                return !createdNew;
            }

            /// <summary>
            /// Попытка завершить работу EEGStudio
            /// </summary>
            /// <returns>Результат запроса на закрытие</returns>
            public ExitMode TryToClose()
            {
                // Stays Cancel when no semaphore, no window, or no reply of 1 to message 1084 is
                // found.
                ExitMode isclosed = ExitMode.Cancel;

                if (CheckSemaphore(this.SemaphoreName))
                {
                    IntPtr hWnd = NativeMethods.FindWindow(null, this.SemaphoreName);
                    if (hWnd != IntPtr.Zero)
                    {
                        if (1 == NativeMethods.SendMessage(hWnd, 1084u, 0, 0))
                        {
                            NativeMethods.SetForegroundWindow(hWnd);
                            // SendMessage blocks until the window answers message 1083. The reply
                            // is cast directly to ExitMode.
                            isclosed = (ExitMode)NativeMethods.SendMessage(hWnd, 1083u, 0, 0);
                        }
                    }
                }

                return isclosed;
            }

            private void CloseEEGProcess(string name)
            {
                IntPtr hWnd = NativeMethods.FindWindow(null, name);
                if (hWnd != IntPtr.Zero)
                {
                    // PostMessage queues message 1083 and returns without waiting for a reply.
                    NativeMethods.PostMessage(hWnd, 1083u, 0, 0);
                }
            }
        }

        /// <summary>
        /// Запуск сервиса при наличии протокола обмена, например модуль архива запускает все ядро - тут это не нужно
        /// </summary>
        /// <param name="protocol">Протокол обмена</param>
        private void StartService(CommunicationProtocol protocol = CommunicationProtocol.Pipe)
        {
            // serviceHost is static, so the first module instance to call this owns the endpoint
            // and later calls return at once.
            if (serviceHost != null)
                return;

            Uri address = null;
            System.ServiceModel.Channels.Binding binding = null;

            try
            {
                switch (protocol)
                {
                    case CommunicationProtocol.Pipe:
                        address = new Uri(@"net.pipe://localhost/Communication/Pipe");
                        // Quotas are unlimited and requests are streamed, so large uploads are not
                        // buffered. The send timeout never expires.
                        binding = new NetNamedPipeBinding()
                        {
                            ReaderQuotas = { MaxArrayLength = int.MaxValue },
                            MaxReceivedMessageSize = long.MaxValue,
                            TransferMode = TransferMode.StreamedRequest,
                            SendTimeout = TimeSpan.MaxValue,
                        };
                        break;
                    case CommunicationProtocol.Tcp:
                        address = new Uri(@"net.tcp://localhost/Communication/Tcp");
                        binding = new NetTcpBinding()
                        {
                            ReaderQuotas = { MaxArrayLength = int.MaxValue },
                            MaxReceivedMessageSize = long.MaxValue,
                            TransferMode = TransferMode.StreamedRequest,
                            SendTimeout = TimeSpan.MaxValue,
                        };
                        break;

                    default:
                        break;
                }

                // Must exist before SendTextMessage runs with an exchange present, which is why it
                // is set before the host opens.
                this.syncContext = new SynchronizationContext();
                // Hosting this existing object requires the single-instance service behaviour
                // declared on the class.
                serviceHost = new ServiceHost(this, address);
                serviceHost.AddServiceEndpoint(typeof(ICommunicationService), binding, address);
                serviceHost.Faulted += serviceHost_Faulted;

                serviceHost.Open();
            }
            catch
            {
                // Resets the static field so that a later call can try again, then rethrows the
                // error to Plug's caller.
                serviceHost = null;
                throw;
            }
        }

        /// <summary>
        /// Does nothing, so a faulted host stays in serviceHost and StartService keeps returning
        /// early until StopService runs.
        /// </summary>
        void serviceHost_Faulted(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Завершение работы сервиса обмена
        /// </summary>
        private void StopService()
        {
            // Detaches the handler before closing, then clears the static field so that
            // StartService can open a new host.
            if (serviceHost != null)
            {
                serviceHost.Faulted -= serviceHost_Faulted;
                serviceHost.Close();
                serviceHost = null;
            }
        }

        /// <summary>
        /// Reached both from WCF clients and from EEG9Instance. The call is dropped while no host
        /// exchange is attached.
        /// </summary>
        void ICommunicationService.SendTextMessage(Guid context, string message, object[] param)
        {
            if (this.moduleExchange != null)
            {
                this.syncContext.Send((state) =>
                {
                    this.moduleExchange.ProcessMessage(context, message, param);
                }, null);
            }
        }

        void ICommunicationService.SendData(Guid context, string contentType, byte[] data)
        {
            if (this.moduleExchange != null)
            {
                // The byte array is wrapped in a new MemoryStream that is not disposed here.
                this.moduleExchange.TransferData(context, contentType, new MemoryStream(data));
            }
        }

        void ICommunicationService.UploadContent(UploadStreamMessage content)
        {
            if (this.moduleExchange != null)
            {
                // With streamed requests, the incoming stream is passed straight to the host and
                // is read during this call.
                this.moduleExchange.TransferData(content.Context, content.ContentType, content.DataStream);
            }
        }

        void ICommunicationService.UploadData(DataInfo request)
        {
            if (this.moduleExchange != null)
            {
                // Passes the file name, stream and stated length to the host unchanged.
                this.moduleExchange.TransferFile(request.Context, request.FileName, request.ByteStream, request.Length);
            }
        }
        #endregion

        #region Module
        private Object locker = new Object();
        /// <summary>
        /// Types are registered in Plug, and instances are created later in ISmartBciModule.Setup.
        /// </summary>
        private SharedData.PluginLoader pluginLoader = new SharedData.PluginLoader();
        /// <summary>
        /// Static, so one service host is shared by every instance of this module.
        /// </summary>
        private static ServiceHost serviceHost;
        /// <summary>
        /// Плюгин-интерфейс, предоставляющий возможность взаимодействия с окружением.
        /// </summary>
        private IModuleExchange moduleExchange;

        /// <summary>
        /// Параметры конфигурации, стркутурно разложенные.
        /// </summary>
        private bool allowEmptyFile;
        /// <summary>
        /// Filled from the config file in Plug when the file exists and parses.
        /// </summary>
        private AdditionalCommandLine additionalCommandLine;

        /// <summary>
        /// Параметры модуля.
        /// </summary>
        private ModuleInformation moduleInfo;

        /// <summary>
        /// Возможность направления запроса непосредственно на запуск EEGStudio с передачей определенных параметров.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public object DoVerb(VerboseCommand command, params object[] arguments)
        {
            // CheckReady, PatInfo, OpenContext and ConvertFile read arguments[0], so calling them
            // without arguments throws. Unrecognised commands return false.
            switch (command)
            {
                case VerboseCommand.CheckReady:
                    ExecuteCommand currentCommand = (ExecuteCommand)arguments[0];
                    // CheckReady either throws or returns normally, so a successful check always
                    // yields true.
                    this.CheckReady(currentCommand);
                    return true;
                case VerboseCommand.PatInfo: //Получить информацию из garlara
                    string file = Convert.ToString(arguments[0]);
                    return GarlaraHelper.ReadPatientInfo(file);
                case VerboseCommand.IsProcessing:
                    // True while any instance still tracks a running process.
                    return this.eegInstances.Any(item => item.ProcessInstance != null);
                case VerboseCommand.OpenContext:
                    // Modifies the caller's dictionary in place. For example, with {A, B} where B
                    // is open in a running EEGStudio, B is reclaimed and removed, and {A} is
                    // returned.
                    var files = arguments[0] as Dictionary<Guid, string>;
                    // Получаем обследования контролируемых процессов и добавляем их в словарь
                    foreach (var process in this.eegInstances)
                    {
                        var examinations = process.ValidateFiles(files);
                        if (examinations != null)
                        {
                            foreach (var exam in examinations)
                            {
                                if (files.ContainsKey(exam.Id))
                                {
                                    files.Remove(exam.Id);
                                }
                            }
                        }
                    }
                    return files;
                case VerboseCommand.GetModuleInfo:
                    return this.moduleInfo;
                case VerboseCommand.IsEmptylAllowed: // Список обследований может быть пустым. Это позволяет открыть окно EEGStudio - включить "Технологический мастер" и поругаться на то, что нет архива и обследований. Но приложение не закрывается.
                    return this.allowEmptyFile;
                case VerboseCommand.HasAquistion://Проверка работы в режиме ввода информации
                    return this.moduleMode.HasFlag(EEGStudioMode.Aquistion);
                case VerboseCommand.HasBoth://Проверка одновременной работы
                    // HasFlag returns true only when every bit of Both is set in moduleMode.
                    return this.moduleMode.HasFlag(EEGStudioMode.Both);
                case VerboseCommand.GetFullInformation:
                    // Returns a lazy sequence of "assembly name,version,executable path", one per
                    // instance. The placeholder contributes an empty path.
                    return this.eegInstances.Select(item => String.Format("{0},{1},{2}", this.GetType().Assembly.GetName().Name, this.GetType().Assembly.GetName().Version, item.ExecuteFile));
                case VerboseCommand.ConvertFile:
                    var fileName = arguments[0] as string;
                    return ((IConverterModule)this).Convert(fileName);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Проверка ресурса на готовность к работе
        /// </summary>
        /// <param name="command">Тип обработки</param>
        private void CheckReady(ExecuteCommand command)
        {
            // For processing, the check throws only when a processing instance is running and its
            // window answers message 1084 with 0. A missing window or any other reply passes. For
            // acquisition, any existing input semaphore means an instance is already open. Every
            // other command throws.
            if (command == ExecuteCommand.Process)//запуск процесса обработки
            {
                if (this.moduleMode.HasFlag(EEGStudioMode.Process))
                {
                    if (EEGStudioModule.EEG9Instance.CheckSemaphore(EEGStudioModule.EEG9Instance.EEG_STUDIO_PROC))
                    {
                        IntPtr hWnd = NativeMethods.FindWindow(null, EEGStudioModule.EEG9Instance.EEG_STUDIO_PROC);
                        if (hWnd != IntPtr.Zero)
                        {
                            if (0 == NativeMethods.SendMessage(hWnd, 1084u, 0, 0))
                            {
                                throw new Exception(Strings.EEGStudioPlugin_ApplicationLocalInstanceDetected);
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception(Strings.EEGStudioPlugin_Error_OnlyAcquisition);
                }
            }
            else if (command == ExecuteCommand.Input || command == ExecuteCommand.Update)
            {
                if (this.moduleMode.HasFlag(EEGStudioMode.Aquistion))
                {
                    if (EEGStudioModule.EEG9Instance.CheckSemaphore(EEGStudioModule.EEG9Instance.EEG_STUDIO_INPUT))
                    {
                        throw new Exception(Strings.EEGStudioPlugin_AcquisitionCanBeOpenedInOneInstance);
                    }
                }
                else
                {
                    throw new Exception(Strings.EEGStudioPlugin_Error_OnlyProcess);
                }
            }
            else
            {
                throw new Exception(Strings.EEGStudioPlugin_ApplicationNotFound);
            }
        }

        /// <summary>
        /// Возможность направления запроса непосредственно на запуск EEGStudio с передачей определенных параметров.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="arguments"></param>
        public void Execute(ExecuteCommand command, Guid examId, string fileName, params object[] arguments)
        {
            PatData data = null;
            // Only Input starts a new examination. Update and Process reopen fileName.
            bool isNewExamination = command == ExecuteCommand.Input;
            string additionalParams = this.GetAdditionalArgs(command);
            switch (command)
            {
                case ExecuteCommand.Input:
                case ExecuteCommand.Update:
                    // arguments[0] must be a PatData. If the matching mode flag is missing, the
                    // request is silently ignored.
                    data = (PatData)arguments[0];
                    if (this.moduleMode.HasFlag(EEGStudioMode.Aquistion))
                    {
                        this.aquistionInstance.Execute(examId, fileName, isNewExamination, data, additionalParams);
                    }
                    break;
                case ExecuteCommand.Process:
                    data = (PatData)arguments[0];
                    if (this.moduleMode.HasFlag(EEGStudioMode.Process))
                    {
                        this.processInstance.Execute(examId, fileName, isNewExamination, data, additionalParams);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns an empty string for every command, so nothing follows the file arguments on the
        /// command line.
        /// </summary>
        private string GetAdditionalArgs(ExecuteCommand command)
        {
            return string.Empty;
        }

        public void Unplug()
        {
        }

        /// <summary>
        /// Stops the shared static service and forgets the instances. Running EEGStudio processes
        /// are left running. With the exchange cleared, later messages are dropped.
        /// </summary>
        public void Shutdown()
        {
            this.StopService();
            this.eegInstances.Clear();
            this.moduleExchange = null;
        }

        /// <summary>
        /// Order matters. The instances must exist before the menu info is built and the library
        /// folder is chosen, and the service opens last. The method returns true unless
        /// StartService throws.
        /// </summary>
        public bool Plug(IModuleExchange exchange)
        {
            this.moduleExchange = exchange;

            // Создаем список пунктов меню.
            this.eegInstances = new List<EEG9Instance>();

            // Provide: make configuration.
            var exePath = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a URI, so unescaping turns "%20" back into spaces before the folder is
            // taken.
            var dir = Path.GetDirectoryName(System.Uri.UnescapeDataString(exePath.Path));
            var configFile = Path.Combine(dir, @"Plugin.EEGStudio.Win.Config.xml");

            if (File.Exists(configFile))
            {
                // The config file is optional. Without it, additionalCommandLine stays null.
                Config config = Config.FromFile(configFile);
                if (config != null)
                {
                    this.additionalCommandLine = config.AdditionalCommands;
                }
            }

            // Формируем пункты.
            String directory = "";
            // пункт меню для открытия для процесса "Ввода информации"
            this.aquistionInstance = EEG9Instance.CreateAquistion(this);
            if (this.aquistionInstance != null)
            {
                // Each executable found adds its flag. With both present, the mode holds Aquistion
                // and Process.
                this.moduleMode |= EEGStudioMode.Aquistion;
                this.eegInstances.Add(this.aquistionInstance);
                directory = Path.GetDirectoryName(this.aquistionInstance.ExecuteFile);
            }

            // пункт меню для открытия для процесса "Обработка информации"
            this.processInstance = EEG9Instance.CreateProc(this);
            if (this.processInstance != null)
            {
                this.moduleMode |= EEGStudioMode.Process;
                this.eegInstances.Add(this.processInstance);
                // When both executables exist, the processing folder wins because it is assigned
                // last. This folder is where Ralvidor.SharedImpl.dll is looked up.
                directory = Path.GetDirectoryName(this.processInstance.ExecuteFile);
            }

            // Если нет ни одного запускного файла для EEGStudio, то выдать предупреждение
            if (this.moduleMode == EEGStudioMode.None)
            {
                // With no executables, a single placeholder is added, so the menu still shows an
                // item.
                this.eegInstances.Add(EEG9Instance.CreateEmpty(this));
            }

            string image = EEGStudioModule.EEG9Instance.EEGStudioImage;

            // Если запускной файл только один, то иконка будет такая, что соответствует действию для данного файла
            if (this.eegInstances.Count == 1)
            {
                // A single instance supplies its own icon, for example "EEGStudioInput" for
                // acquisition only, or an empty name for the placeholder.
                EEG9Instance eegInstance = this.eegInstances.FirstOrDefault();
                if (eegInstance != null)
                {
                    ModuleItemInformation info = eegInstance.ActionInformation;
                    if (info != null)
                    {
                        image = info.ImageName;
                    }
                }
            }

            // One menu item per instance, in the order added: acquisition first, then processing.
            List<ModuleItemInformation> modules = this.eegInstances.Select(item => item.ActionInformation).ToList();

            // Сообщаем "управляющей информации" о доступных пунктах меню.
            this.moduleInfo = new ModuleInformation()
            {
                Id = "EEGStudio",
                ImageName = image,
                Data = this.moduleMode,
                Items = modules
            };
            // Присоединяем компоненты
            if (Directory.Exists(directory))
            {
                try
                {
                    // Registers the searcher and converter types by full name. A missing or
                    // unreadable DLL is swallowed, and ISmartBciModule.Setup then reports the
                    // module as inactive.
                    string pathDll = Path.Combine(directory, "Ralvidor.SharedImpl.dll");
                    AssemblyName dll = AssemblyName.GetAssemblyName(pathDll);
                    pluginLoader.RegisterType<ISmartBciSearcher>(dll, "Ralvidor.SharedImpl.SmartBciHelper", null);
                    pluginLoader.RegisterType<IToGarlaraConverter>(dll, "Ralvidor.SharedImpl.Converters.ToGarlaraConverter", null);
                }
                catch (Exception)
                {
                }
            }

            // Создание канала сообщений
            StartService(CommunicationProtocol.Pipe);
            return true;
        }
        #endregion
    }
}
