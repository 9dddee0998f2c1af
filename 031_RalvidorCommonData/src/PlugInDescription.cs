using System;
using System.IO;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// An outside program started from the application with the current record; %-tokens of
    /// its command line are filled in at start.
    /// </summary>
    [Serializable]
    public class PlugInDescription : LibraryItem
    {
        [XmlAttribute]
        public bool Active;

        [XmlAttribute]
        public string ExecutableStr;

        [XmlAttribute]
        public string CommandLineStr;

        [XmlAttribute]
        public PlugInIntervalMode IntervalMode;

        [XmlAttribute]
        public PlugInPermissions Permissions;

        [XmlAttribute]
        public bool IsRawDataMode;

        [XmlAttribute]
        public bool ArtifactsIncludeEnabled;

        /// <summary>An item without its own thumbnail shows the icon of its program file.</summary>
        public void UpdateThumbnail()
        {
            if (string.IsNullOrEmpty(Parameters.Thumbnail) && !string.IsNullOrEmpty(ExecutableStr) && File.Exists(ExecutableStr))
                Parameters.Thumbnail = ExecutableStr;
        }
    }
}
