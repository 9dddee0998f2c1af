using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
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

        /// <summary>What the plug-in needs before it is offered; worked out anew from its command line.</summary>
        [XmlIgnore]
        public PlugInRequirements Requirements;

        /// <summary>The program file, with the environment variables of its path filled in.</summary>
        [XmlIgnore]
        public string ExecutableFileName
        {
            get { return (ExecutableStr == null) ? null : Environment.ExpandEnvironmentVariables(ExecutableStr); }
        }

        /// <summary>The icon of the program file; null when there is no such file.</summary>
        [XmlIgnore]
        public Image ExternalThumbnail
        {
            get
            {
                string file = ExecutableFileName;
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    return null;
                using (Icon icon = Icon.ExtractAssociatedIcon(file))
                    return (icon == null) ? null : icon.ToBitmap();
            }
        }

        // A user's own plug-in may be changed throughout; of a built-in (service) one the name
        // stays, and the rest follows its permissions.
        [XmlIgnore]
        public bool IsModifableName { get { return !IsService; } }

        [XmlIgnore]
        public bool IsModifableActive { get { return !IsService || (Permissions != PlugInPermissions.None); } }

        [XmlIgnore]
        public bool IsModifableExecutePath { get { return !IsService || ((Permissions & PlugInPermissions.Execute) != 0); } }

        [XmlIgnore]
        public bool IsModifableInterval { get { return !IsService || ((Permissions & PlugInPermissions.Write) != 0); } }

        [XmlIgnore]
        public bool IsModifableDataType { get { return !IsService || ((Permissions & PlugInPermissions.Write) != 0); } }

        [XmlIgnore]
        public bool IsModifableArtifactExclusion { get { return !IsService || ((Permissions & PlugInPermissions.Write) != 0); } }

        /// <summary>
        /// Adds the blank-separated tokens of a command line to the list; a quoted part stays in
        /// its token, quotes included.
        /// </summary>
        public void GetParameterList(List<string> list, string CommandLine)
        {
            if (string.IsNullOrEmpty(CommandLine))
                return;
            StringBuilder token = new StringBuilder();
            bool inQuotes = false;
            foreach (char c in CommandLine)
            {
                if (c == '"')
                    inQuotes = !inQuotes;
                if (char.IsWhiteSpace(c) && !inQuotes)
                {
                    if (token.Length > 0)
                        list.Add(token.ToString());
                    token.Clear();
                }
                else
                    token.Append(c);
            }
            if (token.Length > 0)
                list.Add(token.ToString());
        }

        /// <summary>An item without its own thumbnail shows the icon of its program file.</summary>
        public void UpdateThumbnail()
        {
            if (string.IsNullOrEmpty(Parameters.Thumbnail) && !string.IsNullOrEmpty(ExecutableStr) && File.Exists(ExecutableStr))
                Parameters.Thumbnail = ExecutableStr;
        }
    }
}
