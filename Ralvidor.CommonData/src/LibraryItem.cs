using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Base of every item a settings library keeps in its folder as one XML file.
    /// </summary>
    [Serializable]
    public class LibraryItem : ICloneable
    {
        [XmlAttribute]
        public int Version;

        [XmlElement]
        public LibraryItemParameters Parameters = new LibraryItemParameters();

        /// <summary>Folder of the library the item was read from.</summary>
        [XmlIgnore]
        public string BaseLibraryPath;

        /// <summary>A service (built-in) item is one that carries a ServiceID.</summary>
        [XmlIgnore]
        public bool IsService
        {
            get { return (Parameters != null) && !string.IsNullOrEmpty(Parameters.ServiceID); }
        }

        /// <summary>False for an item read from a file that holds no usable content.</summary>
        public virtual bool IsAlive()
        {
            return Parameters != null;
        }

        public virtual void CheckAfterDeserialization()
        {
        }

        public virtual void ValidateParameters()
        {
        }

        /// <summary>Last chance to fix the item before it is written; false skips the write.</summary>
        public virtual bool CheckBeforeSerialization()
        {
            return true;
        }

        /// <summary>Adds the files beside the item's XML that belong to it, so a Sync keeps them.</summary>
        public virtual void UpdateDependentFiles(List<string> DependentFileList)
        {
        }

        /// <summary>Copies the files that belong to Source into this item's library folder.</summary>
        public virtual void CloneDependentFiles(LibraryItem Source)
        {
            var files = new List<string>();
            Source.UpdateDependentFiles(files);
            if (string.IsNullOrEmpty(BaseLibraryPath)) return;
            foreach (string file in files)
            {
                string target = Path.Combine(BaseLibraryPath, Path.GetFileName(file));
                if (File.Exists(file) && !string.Equals(Path.GetFullPath(file), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                    File.Copy(file, target, true);
            }
        }

        /// <summary>The file's name relative to the library folder, without extension.</summary>
        public virtual string ExtractLocalCompactFileName(string FullFileName, string Extention)
        {
            if (string.IsNullOrEmpty(FullFileName)) return null;
            string name = FullFileName;
            string basePath = CommonProc.IncludeSeparator(BaseLibraryPath);
            if (!string.IsNullOrEmpty(basePath) && name.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(basePath.Length);
            else
                name = Path.GetFileName(name);
            if (!string.IsNullOrEmpty(Extention) && name.EndsWith(Extention, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - Extention.Length);
            return name;
        }

        public virtual string GetFullFileName(string Extention)
        {
            if (Parameters == null || string.IsNullOrEmpty(Parameters.CompactFileName) || string.IsNullOrEmpty(BaseLibraryPath))
                return null;
            return CommonProc.IncludeSeparator(BaseLibraryPath) + Parameters.CompactFileName + Extention;
        }

        public virtual object Clone()
        {
            LibraryItem item = (LibraryItem)MemberwiseClone();
            if (Parameters != null) item.Parameters = (LibraryItemParameters)Parameters.Clone();
            return item;
        }
    }
}
