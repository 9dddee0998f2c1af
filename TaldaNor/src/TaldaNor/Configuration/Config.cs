using System;
using System.IO;
using System.Xml.Serialization;

namespace TaldaNor.Configuration {
    /// <summary>
    /// The program's settings: application settings, the current user's settings and the list of
    /// databases, kept in TaldaNor.config under the user's application data folder.
    /// </summary>
    public class Config {
        private static Config data;

        public AppSettings AppSettings { get; set; } = new AppSettings();
        public UserSettings UserSettings { get; set; } = new UserSettings();
        public DatabasesList DatabasesList { get; set; } = new DatabasesList();

        public static string ConfigDirectory {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TaldaNor"); }
        }

        public static string ConfigFile {
            get { return Path.Combine(ConfigDirectory, "TaldaNor.config"); }
        }

        public static string ApplicationPath {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string ResourcesPath {
            get { return Path.Combine(ApplicationPath, "Resources"); }
        }

        public static string TemplatesPath {
            get { return Path.Combine(ApplicationPath, "Templates"); }
        }

        public static string ReportsPath {
            get { return Path.Combine(ApplicationPath, "Reports"); }
        }

        public static string FilesPath {
            get { return Path.Combine(ApplicationPath, "Files"); }
        }

        public static string PluginPath {
            get { return Path.Combine(ApplicationPath, "Plugins"); }
        }

        public static string TraceLogFile {
            get { return Path.Combine(ConfigDirectory, "TaldaNor.log"); }
        }

        public static string DocumentsPath {
            get { return Path.Combine(ApplicationPath, "Documents"); }
        }

        /// <summary>
        /// Read from the settings file on first use; defaults when there is none or it cannot be read.
        /// </summary>
        public static Config Data {
            get {
                if (data == null) {
                    data = Load(ConfigFile) ?? new Config();
                }
                return data;
            }
            set { data = value; }
        }

        public static Config Load(string file) {
            if (!File.Exists(file)) {
                return null;
            }
            try {
                using (Stream s = File.OpenRead(file)) {
                    return (Config)new XmlSerializer(typeof(Config)).Deserialize(s);
                }
            }
            catch (InvalidOperationException) {
                return null;
            }
        }

        public void Save() {
            Directory.CreateDirectory(ConfigDirectory);
            using (Stream s = File.Create(ConfigFile)) {
                new XmlSerializer(typeof(Config)).Serialize(s, this);
            }
        }
    }
}
