using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.PlayList
{
    /// <summary>
    /// A named list of media files kept in the play list library.
    /// </summary>
    [Serializable]
    public class FilePlayList : LibraryItem
    {
        [XmlAttribute]
        public PlayListType ListType;

        [XmlElement("File")]
        public List<FilePlayListElement> Entries = new List<FilePlayListElement>();

        public FilePlayList()
        {
        }

        public FilePlayList(PlayListType ListType)
        {
            this.ListType = ListType;
        }

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<FilePlayListElement>();
        }

        public override object Clone()
        {
            FilePlayList result = (FilePlayList)base.Clone();
            result.Entries = new List<FilePlayListElement>();
            foreach (FilePlayListElement e in Entries) result.Entries.Add((FilePlayListElement)e.Clone());
            return result;
        }
    }
}
