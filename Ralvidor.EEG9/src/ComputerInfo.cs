using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Hardware;
using Ralvidor.Hardware.LowLevel;

namespace Ralvidor.EEG9
{
    public static class ComputerInfo
    {
        private const string Copyright_Years = "2009-2025";

        public static string GetVersionString()
        {
            string VersionString = "";
            System.Version ver;
            // If ProductVersion does not parse, the method returns an empty string.
            if (System.Version.TryParse(Application.ProductVersion, out ver))
            {
                string s1 = ver.Build == 0 ? ver.ToString(2) : ver.ToString(3);
                VersionString = String.Format("{0} {1} {2}", s1, Strings.AboutProgramPage_App_Build, ver.Revision);
            }
            return VersionString;
        }

        public static string GetVersionStringEx()
        {
            string VersionString = Application.ProductVersion;
            int i = VersionString.LastIndexOf('.');
            // The cut is made only when the last dot sits at index 2 or later. For "1.2" the dot
            // is at index 1, so nothing is removed and the next step splits the string into "1"
            // and "2".
            if (i > 1) VersionString = VersionString.Remove(i);
            i = VersionString.LastIndexOf('.');
            if (i > 0)
            {
                string s1 = VersionString.Remove(i, VersionString.Length - i);                          //version
                string s2 = VersionString.Remove(0, i + 1);                                             //build
                string VersionStringEx = String.Format("{0} {1} {2}", s1, Strings.AboutProgramPage_App_Build, s2);
                return VersionStringEx;
            }
            // This is reached only when no dot is left after the first cut, for example a version
            // with no dots at all.
            return "";
        }

        public static string GetCopyrightLight(bool Wrapped)
        {
            StringBuilder sb = new StringBuilder();
            //строка о копирайте
            sb.AppendFormat(Strings.AboutProgramPage_Copyright_Note, Copyright_Years);
            if (Wrapped) sb.AppendLine(""); else sb.Append(" ");
            //строка о копирайте
            sb.AppendLine(Strings.AboutProgramPage_AllRightReserved);
            return sb.ToString();
        }

        public static string GetCopyrightStringFull()
        {
            System.Version ver;
            // A fixed literal is parsed here instead of ProductVersion. It follows the same
            // two-or-three-component rule as GetVersionString.
            if (System.Version.TryParse("1.32.2.11527", out ver))
            {
                string s1 = ver.Build == 0 ? ver.ToString(2) : ver.ToString(3);
                string s2 = String.Format("{0} {1}", Strings.AboutProgramPage_App_Build, ver.Revision);
                string s3 = String.Format("({0}.{1})", 7, 2025);
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0} {1} {2} {3} {4}", "EEGStudio", Strings.AboutProgramPage_App_Version, s1, s2, s3);
                return sb.ToString();
            }
            // This is returned only if the literal above fails to parse.
            return "EEG Studio ??????";
        }

        public static string GetApplicationDescription(bool ModuleNameEnabled, bool VersionEnabled, bool DateEnabled)
        {
            ExternalApplicationMode mode = Program.DefaultExternalAppMode;
            StringBuilder sb = new StringBuilder();
            //название программы
            sb.Append("EEGStudio");
            // Every enabled part is followed by a space. The result therefore ends with a trailing
            // space unless DateEnabled is set. With all three flags false, only the name and one
            // space are returned.
            sb.Append(" ");
            //Название модуля (Программа может внешее исполнение)
            if (ModuleNameEnabled)
            {
                sb.Append(Strings.AboutProgramPage_Module_Input);
                sb.Append(" ");
            }
            if(VersionEnabled)
            {
                sb.Append(GetVersionString());
                sb.Append(" ");
            }
            if (DateEnabled)
            {
                sb.Append("(");
                sb.Append(Localizations.GetLocalizedDate());
                sb.Append(")");
            }
            return sb.ToString();
        }

        #region Информация о компьютере

        /// <summary>
        /// These attributes are metadata only. The setters are public, so any caller can overwrite
        /// the cached values, and UpdateComputerInfo writes through them.
        /// </summary>
        [Category("System Info"), ReadOnly(true)]
        public static string OSName { get { return _OSName; } set { _OSName = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string OSVersion { get { return _OSVersion; } set { _OSVersion = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string PhysicalMemory { get { return _PhysicalMemory; } set { _PhysicalMemory = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string HardInfo { get { return _HardInfo; } set { _HardInfo = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string ProcessorInfo { get { return _ProcessorInfo; } set { _ProcessorInfo = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string CurrentUser { get { return _CurrentUser; } set { _CurrentUser = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string VideoAdapter { get { return _VideoAdapter; } set { _VideoAdapter = value; } }
        [Category("System Info"), ReadOnly(true)]
        public static string CurrentScreen { get { return _CurrentScreen; } set { _CurrentScreen = value; } }

        /// <summary>
        /// This flag makes collection one-shot. UpdateComputerInfo sets it even after a failure, so
        /// later calls, including update=true, keep the cached and possibly partial values.
        /// </summary>
        static bool updated = false;
        /// <summary>
        /// These placeholders are reported if the report methods run before UpdateComputerInfo, or
        /// if collection throws before a field is assigned.
        /// </summary>
        static string _OSName = "Linux";
        static string _OSVersion = "1.0";
        static string _PhysicalMemory = "0";
        static string _HardInfo = "";
        static string _ProcessorInfo = "";
        static string _CurrentUser = "";
        static string _VideoAdapter = "";
        static string _CurrentScreen = "";

        /// <summary>
        /// Sections are separated by blank lines in this order: program caption and device, paths,
        /// filter libraries and HAL, OS and language, CPU and memory, video and screen, disks,
        /// user.
        /// </summary>
        public static string GetSysInfo(bool update = false)
        {
            if (update) UpdateComputerInfo();

            var sb = "";
            sb += Strings.DocumentForm_Caption + " " +  Application.ProductVersion;
            // Only the first entry of MainDevDesc is printed here, whereas GetDeviceInfo lists
            // every entry.
            if(Config.Data.InputDefPar.MainDevDesc.Count > 0)
            {
                sb += Environment.NewLine;
                sb += "Device: ";
                sb += Config.Data.InputDefPar.MainDevDesc[0].GetLocalizedDeviceDescription();
            }
            sb += Environment.NewLine;
            sb += Environment.NewLine;
            sb += Application.StartupPath;
            sb += Environment.NewLine;
            sb += Config.Data.PathPar.CustomDataPath;

            sb += Environment.NewLine;
            sb += Environment.NewLine;
            // GetLocalizedDeviceDescriptionWithHash returns a pair. Item2 is printed first and
            // Item1 in parentheses. The version and hash text that follow come from literals in
            // the format string, not from the pair.
            var neweegfilterlibdllname = StringConstants.RalvidorDLL.NewEEGfilter;
            var old2021eegfilterlibdllname = StringConstants.RalvidorDLL.Eeg2021;
            var newEEGfilterinfo = neweegfilterlibdllname.GetLocalizedDeviceDescriptionWithHash();
            var old2021EEGfilterinfo = old2021eegfilterlibdllname.GetLocalizedDeviceDescriptionWithHash();
            sb += $"{newEEGfilterinfo.Item2}. Version 1.2.6.  ({newEEGfilterinfo.Item1}) Hash code: {"74b234c02ad353eb42e9d284ef26c3bf"}";
            sb += Environment.NewLine;
            sb += $"{old2021EEGfilterinfo.Item2}. Version 1.02.006.  ({old2021EEGfilterinfo.Item1}) Hash code: {"74b234c02ad353eb42e9d284ef26c3bf"}";
            // Both parts start at zero, so if GetHALVersion leaves the references unchanged the
            // line reads "HAL 0.0".
            int hal_major = 0, hal_minor = 0;
            DeviceBase.GetHALVersion(ref hal_major, ref hal_minor);
            sb += Environment.NewLine;
            sb += $"HAL {hal_major}.{hal_minor}";
            sb += $" (SmartLowLevel {LowLevel_LibrarySupport.GetVersion()})";
            sb += Environment.NewLine;
            sb += Environment.NewLine;
            // These values come from the static cache and show the defaults unless
            // UpdateComputerInfo has already run.
            sb += OSName;
            sb += " (" + OSVersion + ")";
            sb += Environment.NewLine;
            sb += "GUI language: " + Config.Data.Language.ToString();
            sb += Environment.NewLine;
            sb += Environment.NewLine;
            sb += ProcessorInfo;
            sb += Environment.NewLine;
            sb += "Memory: " + PhysicalMemory;
            sb += Environment.NewLine;
            sb += Environment.NewLine;
            sb += "Video: " + VideoAdapter;
            sb += Environment.NewLine;
            sb += "Screen: " + CurrentScreen;
            sb += Environment.NewLine;
            sb += Environment.NewLine;
            sb += HardInfo;
            sb += Environment.NewLine;
            // UpdateComputerInfo never assigns CurrentUser, so this block prints only if a caller
            // has set the property.
            if (CurrentUser != "")
            {
                sb += CurrentUser;
                sb += Environment.NewLine;
            }
            return sb;
        }

        /// <summary>
        /// This shorter report leaves out the caption, devices and library versions. It puts the OS
        /// first and the paths last. HardInfo already ends each drive with a line break, so
        /// AppendLine leaves a blank line after a non-empty disk list.
        /// </summary>
        public static string GetSysInfo2(bool update = false)
        {
            if (update) UpdateComputerInfo();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(OSName + " (" + OSVersion + ")"); ;
            sb.AppendLine("GUI language: " + Config.Data.Language.ToString());
            sb.AppendLine("");
            sb.AppendLine(ProcessorInfo);
            sb.AppendLine("Memory: " + PhysicalMemory);
            sb.AppendLine("");
            sb.AppendLine("Video: " + VideoAdapter);
            sb.AppendLine("Screen: " + CurrentScreen);
            sb.AppendLine("");
            sb.AppendLine(HardInfo);
            sb.AppendLine(Application.StartupPath);
            sb.AppendLine(Config.Data.PathPar.CustomDataPath);
            return sb.ToString();
        }

        public static string GetDeviceInfo()
        {
            string s = "";
            // Each description is followed by "; ", so two devices give "A; B; " with a trailing
            // separator. A null or empty list gives an empty string.
            if (Config.Data.InputDefPar != null)
            {
                var lst = Config.Data.InputDefPar.MainDevDesc;
                if (lst != null && lst.Count > 0)
                {
                    foreach (var deviceDescription in lst)
                    {
                        s = s + deviceDescription.GetLocalizedDeviceDescription() + "; "; 
                    }
                }
            }
            return s;
        }

        public static string GetProgramInfo()
        {
            return Strings.DocumentForm_Caption + " " + Application.ProductVersion;
        }

        public static string GetShortSysInfo()
        {
            // The values are read live on every call rather than from the cache, so this works
            // before UpdateComputerInfo. The culture shown is the one installed with the OS, not
            // the configured GUI language.
            Microsoft.VisualBasic.Devices.ComputerInfo comp = new Microsoft.VisualBasic.Devices.ComputerInfo();
            return comp.OSFullName + " (" + comp.OSVersion + ") " + comp.InstalledUICulture.NativeName;
        }

        public static void UpdateComputerInfo()
        {
            if (updated == true) return;
            // One try covers every step. If a step throws, for example when PrimaryScreen is null,
            // later assignments are skipped and earlier ones are kept. The three helper calls
            // catch their own exceptions and return partial text instead of aborting here.
            try
            {
                Microsoft.VisualBasic.Devices.ComputerInfo comp = new Microsoft.VisualBasic.Devices.ComputerInfo();
                OSVersion = Environment.OSVersion.ToString();
                OSName = comp.OSFullName;
                // Integer division by 1048576 truncates to whole megabytes: 17179869184 bytes
                // becomes 16384 MB. Free memory is a snapshot taken at this moment.
                PhysicalMemory = (comp.TotalPhysicalMemory / (1 * 1024 * 1024)).ToString() + " MB / " + (comp.AvailablePhysicalMemory / (1 * 1024 * 1024)).ToString() + " MB free";
                HardInfo = GetHardInfo();
                ProcessorInfo = GetProcessorInfo();
                VideoAdapter = GetVideoInfo();
                Screen scren = Screen.PrimaryScreen;
                // Only the primary screen is described, giving for example "1920x1080, 32 bpp".
                CurrentScreen = scren.Bounds.Width.ToString() + "x" + scren.Bounds.Height.ToString() + ", " + scren.BitsPerPixel.ToString() + " bpp";
            }
            catch (Exception)
            {

            }
            updated = true;
        }

        private static string GetHardInfo()
        {
            string HardInfo = "";
            string Disks = "";
            try
            {
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDrives)
                {
                    // Only RAM disks and fixed drives are listed. Removable, optical and network
                    // drives are skipped.
                    if (d.DriveType == DriveType.Ram)
                    {
                        // Sizes are truncated to whole megabytes, the same way as the memory
                        // figures.
                        Disks += String.Format("RAM {0}; free space = {1} MB; total space = {2} MB", d.Name, d.TotalFreeSpace / (1024 * 1024), d.TotalSize / (1024 * 1024));
                        Disks += Environment.NewLine;
                    }
                    if (d.DriveType == DriveType.Fixed)
                    {
                        Disks += String.Format("Disk {0}; free space = {1} MB; total space = {2} MB", d.Name, d.TotalFreeSpace / (1024 * 1024), d.TotalSize / (1024 * 1024));
                        Disks += Environment.NewLine;
                    }
                }
                // Disks is copied into the result only after the loop finishes. An exception from
                // any drive therefore makes the method return an empty string.
                HardInfo += Disks;
            }
            catch (Exception)
            {

            }
            return HardInfo;
        }

        private static string GetVideoInfo()
        {
            string result = "";
            try
            {
                /* Список видеоадаптеров */
                string query1 = "SELECT * FROM Win32_VideoController";
                using (ManagementObjectSearcher search1 = new ManagementObjectSearcher(query1))
                using (ManagementObjectCollection col1 = search1.Get())
                {
                    foreach (ManagementObject mo in col1)
                    {
                        // Each WMI object is disposed right after its name is read.
                        using (mo)
                        {
                            // A null Name makes ToString throw. The catch then returns only the
                            // text collected so far, so later adapters and the monitor line are
                            // lost.
                            result += mo["Name"].ToString();
                            result += "   ";
                        }
                    }
                }
                result += Environment.NewLine;
                /* Видеомониторы */
                string query2 = "SELECT * FROM Win32_DesktopMonitor";
                using (ManagementObjectSearcher search2 = new ManagementObjectSearcher(query2))
                using (ManagementObjectCollection col2 = search2.Get())
                {
                    foreach (ManagementObject mo in col2)
                    {
                        using (mo)
                        {
                            result += mo["Name"].ToString();
                            result += "   ";
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// Свойства процессора
        /// </summary>
        public class ProcessorInfoStruct
        {
            /// <summary>
            /// The fields hold raw WMI property values as boxed objects, or null where WMI has no
            /// value, so callers must cast them.
            /// </summary>
            public object Architecture;
            public object Availability;
            public object Caption;
            public object CpuStatus;
            public object CreationClassName;
            public object CurrentClockSpeed;
            public object CurrentVoltage;
            public object DataWidth;
            public object Description;
            public object DeviceID;
            public object ExtClock;
            public object Family;
            public object InstallDate;
            public object L2CacheSize;
            public object L2CacheSpeed;
            public object LastErrorCode;
            public object Level;
            public object LoadPercentage;
            public object Manufacturer;
            public object MaxClockSpeed;
            public object Name;
            public object OtherFamilyDescription;
            public object PNPDeviceID;
            public object PowerManagementSupported;
            public object ProcessorId;
            public object ProcessorType;
            public object Revision;
            public object Role;
            public object SocketDesignation;
            public object Status;
            public object StatusInfo;
            public object Stepping;
            public object SystemName;
            public object UniqueId;
            public object Version;
            public object VoltageCaps;

            /// <summary>
            /// Чтение свойств процессоров
            /// </summary>
            public static ProcessorInfoStruct[] CPUs
            {
                // Every read of CPUs runs a new WMI query. The array is sized from the result
                // count and filled in enumeration order, one entry per processor object.
                get
                {
                    try
                    {
                        string stmt = "Select * From Win32_Processor";
                        using (ManagementObjectSearcher srch = new ManagementObjectSearcher(stmt))
                        using (ManagementObjectCollection queryCollection = srch.Get())
                        {
                        ProcessorInfoStruct[] cpus = new ProcessorInfoStruct[queryCollection.Count];
                        int i = 0;
                        foreach (ManagementObject mObj in queryCollection)
                        {
                            ProcessorInfoStruct item = new ProcessorInfoStruct();
                            item.Architecture = mObj["Architecture"];
                            item.Availability = mObj["Availability"];
                            item.Caption = mObj["Caption"];
                            item.CpuStatus = mObj["CpuStatus"];
                            item.CreationClassName = mObj["CreationClassName"];
                            item.CurrentClockSpeed = mObj["CurrentClockSpeed"];
                            item.CurrentVoltage = mObj["CurrentVoltage"];
                            item.DataWidth = mObj["DataWidth"];
                            item.Description = mObj["Description"];
                            item.DeviceID = mObj["DeviceID"];
                            item.ExtClock = mObj["ExtClock"];
                            item.Family = mObj["Family"];
                            item.InstallDate = mObj["InstallDate"];
                            item.L2CacheSize = mObj["L2CacheSize"];
                            item.L2CacheSpeed = mObj["L2CacheSpeed"];
                            item.LastErrorCode = mObj["LastErrorCode"];
                            item.Level = mObj["Level"];
                            item.LoadPercentage = mObj["LoadPercentage"];
                            item.Manufacturer = mObj["Manufacturer"];
                            item.MaxClockSpeed = mObj["MaxClockSpeed"];
                            item.Name = mObj["Name"];
                            item.OtherFamilyDescription = mObj["OtherFamilyDescription"];
                            item.PNPDeviceID = mObj["PNPDeviceID"];
                            item.PowerManagementSupported = mObj["PowerManagementSupported"];
                            item.ProcessorId = mObj["ProcessorId"];
                            item.ProcessorType = mObj["ProcessorType"];
                            item.Revision = mObj["Revision"];
                            item.Role = mObj["Role"];
                            item.SocketDesignation = mObj["SocketDesignation"];
                            item.Status = mObj["Status"];
                            item.StatusInfo = mObj["StatusInfo"];
                            item.Stepping = mObj["Stepping"];
                            item.SystemName = mObj["SystemName"];
                            item.UniqueId = mObj["UniqueId"];
                            item.Version = mObj["Version"];
                            item.VoltageCaps = mObj["VoltageCaps"];
                            cpus[i] = item;
                            i++;
                        }
                        return cpus;
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Any exception during the query yields null instead of an array, so callers
                    // must check for null.
                    return null;
                }
            }
        }

        private static string GetProcessorInfo()
        {
            string result = "";
            // ProcessorCount is the runtime's logical processor count and can differ from the
            // number of WMI entries. One 4-core chip with 8 threads gives "Processor count = 8"
            // and a single CPU line.
            result += String.Format("Processor count = {0}", Environment.ProcessorCount);
            result += Environment.NewLine;
            ProcessorInfoStruct[] cpus = ProcessorInfoStruct.CPUs;
            // When CPUs returns null, only the count line is returned.
            if (cpus != null)
            {
                foreach (ProcessorInfoStruct cpu in cpus)
                {
                    // Name and Caption are printed together on one line for each WMI processor
                    // entry.
                    result += String.Format("CPU Name = {0} {1}", cpu.Name, cpu.Caption);
                    result += Environment.NewLine;
                }
            }
            return result;
        }

        #endregion
    }
}
