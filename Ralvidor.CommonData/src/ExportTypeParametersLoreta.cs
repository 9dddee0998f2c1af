using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of LORETA.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersLoreta : ExportTypeParametersBase
    {
        /// <summary>The LORETA programs' folder is looked up among the installed applications; else PluginPath names it.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool FindPluginPath = true;

        [System.Xml.Serialization.XmlAttribute]
        public string PluginPath;

        /// <summary>The event labels are written too (the .TFlabels file).</summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool ExportLables = true;

        /// <summary>Files already there are kept: each new file takes a free name.</summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool EnableCreateOwnFileName;

        public ExportTypeParametersLoreta()
            : base(ForeignDataFileType.LORETA, null)
        {
        }

        public ExportTypeParametersLoreta(string Extention)
            : base(ForeignDataFileType.LORETA, Extention)
        {
        }
    }
}
