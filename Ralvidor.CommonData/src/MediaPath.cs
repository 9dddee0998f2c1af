using System;
using System.IO;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a media file of a document lies: the folder beside the document named after it, and
    /// the compact file name inside that folder.
    /// </summary>
    public struct MediaPath
    {
        public static readonly MediaPath Empty = new MediaPath();

        /// <summary>The folder that holds the document.</summary>
        public string RootPath;
        /// <summary>The document's name, which names the media folder.</summary>
        public string DocumentName;
        public string CompactFileName;

        public MediaPath(string RootPath, string DocumentName, string CompactFileName)
        {
            this.RootPath = RootPath;
            this.DocumentName = DocumentName;
            this.CompactFileName = CompactFileName;
        }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(RootPath) && string.IsNullOrEmpty(DocumentName); }
        }

        public bool IsValid
        {
            get { return !IsEmpty && !string.IsNullOrEmpty(CompactFileName); }
        }

        /// <summary>The folder of the media files (its callers make, list and remove it): the document's folder named after it.</summary>
        public string BasePath
        {
            get { return Path.Combine(RootPath ?? "", DocumentName ?? ""); }
        }

        public string FullFileName
        {
            get { return Path.Combine(BasePath, CompactFileName ?? ""); }
        }

        /// <summary>Sets a new compact file name from its parts and returns it.</summary>
        public string GenerateFileName(string Prefix, int TrackID, string TimeValue, string Extention, string Source = null)
        {
            CompactFileName = string.Format("{0}{1}_{2}{3}", Prefix, TrackID, TimeValue, Extention);
            return CompactFileName;
        }

        /// <summary>
        /// A path beside this one whose file does not exist yet: the compact name with _1, _2, ...
        /// before its extension. CreateFile makes the file empty, so that the name is taken.
        /// </summary>
        public MediaPath GenerateSpawnedFileName(bool CreateFile)
        {
            if (!IsValid) return Empty;
            string name = Path.GetFileNameWithoutExtension(CompactFileName);
            string ext = Path.GetExtension(CompactFileName);
            MediaPath spawned = this;
            for (int i = 1; ; i++)
            {
                spawned.CompactFileName = name + "_" + i + ext;
                if (!File.Exists(spawned.FullFileName)) break;
            }
            if (CreateFile) File.Create(spawned.FullFileName).Dispose();
            return spawned;
        }

        /// <summary>Splits a full file name into base folder, document folder and file name.</summary>
        public static MediaPath Parse(string value)
        {
            if (string.IsNullOrEmpty(value)) return Empty;
            var parts = value.Split('\\', '/');
            if (parts.Length < 3) return new MediaPath(null, null, value);
            return new MediaPath(string.Join("\\", parts, 0, parts.Length - 2), parts[parts.Length - 2], parts[parts.Length - 1]);
        }

        public override string ToString()
        {
            return FullFileName;
        }
    }
}
