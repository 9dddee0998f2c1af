using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Ralvidor.CommonData.PlayList;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which files a presenter plays for one of its media: by Mode the default file, one file the
    /// user chose, or a list of the play list library.
    /// </summary>
    [Serializable]
    public class FilePlayListParameters : ICloneable
    {
        /// <summary>Folder the default media files lie in, set from the configured media path.</summary>
        public static string DefaultFileNamePath;

        [XmlAttribute]
        public PresenterPlayListCustomizationMode Mode = PresenterPlayListCustomizationMode.PlayList_DefaultList;

        [XmlAttribute]
        public PlayListType PlayListType;

        /// <summary>False when the presenter does not use this list.</summary>
        [XmlAttribute]
        public bool Active = true;

        [XmlAttribute]
        public string DefaultFileName;

        [XmlAttribute]
        public string CustomFileName;

        /// <summary>Compact file name of the library play list used in LibraryFile mode.</summary>
        [XmlAttribute]
        public string LibraryItemFileName;

        /// <summary>The library play list, looked up when the list is put to use.</summary>
        [XmlIgnore]
        public FilePlayList CustomPlayList_;

        public FilePlayListParameters()
        {
        }

        public FilePlayListParameters(PlayListType PlayListType)
        {
            this.PlayListType = PlayListType;
        }

        /// <summary>The default file, full path: a bare name is taken from DefaultFileNamePath.</summary>
        public string GetDefaultFileName(bool FullPath)
        {
            if (string.IsNullOrEmpty(DefaultFileName)) return "";
            if (!FullPath || Path.IsPathRooted(DefaultFileName) || string.IsNullOrEmpty(DefaultFileNamePath))
                return FullPath ? DefaultFileName : Path.GetFileName(DefaultFileName);
            return Path.Combine(DefaultFileNamePath, DefaultFileName);
        }

        /// <summary>
        /// The files to play in the current mode: the default file, the file chosen, or the checked
        /// files of the library list; empty when the list plays nothing.
        /// </summary>
        public List<FilePlayListElement> GetPlayList(bool RestMode)
        {
            var list = new List<FilePlayListElement>();
            switch (Mode & ~PresenterPlayListCustomizationMode.FixedFile)
            {
                case PresenterPlayListCustomizationMode.PlayList_DefaultList:
                    if (!string.IsNullOrEmpty(DefaultFileName)) list.Add(new FilePlayListElement(GetDefaultFileName(true)));
                    break;
                case PresenterPlayListCustomizationMode.PictureFileCustom:
                    if (!string.IsNullOrEmpty(CustomFileName)) list.Add(new FilePlayListElement(CustomFileName));
                    break;
                case PresenterPlayListCustomizationMode.PlayList_Library:
                case PresenterPlayListCustomizationMode.Library_Editing:
                case PresenterPlayListCustomizationMode.AutomaticBackground:
                    if (CustomPlayList_ != null && CustomPlayList_.Entries != null)
                        list.AddRange(CustomPlayList_.Entries.Where(e => e.Checked));
                    break;
            }
            return list;
        }

        public List<string> GetFileNameList(bool RestMode)
        {
            return GetPlayList(RestMode).Select(e => e.FullFileName).ToList();
        }

        /// <summary>The search pattern of the files a list of the type holds, e.g. "*.mp3;*.wav".</summary>
        public static string GetSearchPattern(PlayListType ListType)
        {
            switch (ListType)
            {
                case PlayListType.Audio:
                case PlayListType.Sound:
                case PlayListType.AudioList:
                    return "*.mp3;*.wav;*.wma;*.ogg";
                case PlayListType.Picture:
                case PlayListType.Image:
                case PlayListType.PictureList:
                    return "*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                case PlayListType.Video:
                case PlayListType.Movie:
                case PlayListType.VideoList:
                    return "*.avi;*.mp4;*.wmv;*.mkv;*.mpg";
            }
            return "*.*";
        }

        /// <summary>A file dialog filter entry for a search pattern: "(pattern)|pattern".</summary>
        public static string GetFileFilter(string SearchPattern)
        {
            return string.Format("({0})|{0}", SearchPattern);
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
