using System.IO;
using System.Xml.Serialization;

namespace Plugin.EEGStudio.Win
{
    /// <summary>
    /// The plug-in's configuration, kept as XML in Plugin.EEGStudio.Win.Config.xml beside it.
    /// </summary>
    public class Config
    {
        public AdditionalCommandLine AdditionalCommands { get; set; }

        public static Config FromFile(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (Config)new XmlSerializer(typeof(Config)).Deserialize(stream);
            }
        }
    }
}
