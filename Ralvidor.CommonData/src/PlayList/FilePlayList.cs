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

        public const int WaitIntervalMin = 1;
        public const int WaitIntervalMax = 3600;

        /// <summary>Seconds each picture of the list is shown.</summary>
        [XmlAttribute]
        public int WaitInterval = 10;

        /// <summary>The column the list's editor sorts by.</summary>
        [XmlAttribute]
        public string SortColumn;

        /// <summary>The list as the presenter's settings show it: its name.</summary>
        public string GetDescription()
        {
            return Parameters.Name;
        }

        public void ValidateWaitInterval()
        {
            WaitInterval = Math.Max(WaitIntervalMin, Math.Min(WaitIntervalMax, WaitInterval));
        }

        /// <summary>Gives the element the next ID free in the list.</summary>
        public void CalculateID(FilePlayListElement Element)
        {
            int id = 0;
            foreach (FilePlayListElement e in Entries)
                if (e != Element && e.ID >= id) id = e.ID + 1;
            Element.ID = id;
        }

        /// <summary>A new element for the file, numbered for this list but not yet added to it.</summary>
        public FilePlayListElement CreateNewElement_(string FullFileName)
        {
            var element = new FilePlayListElement(FullFileName);
            element.CompactFileName = System.IO.Path.GetFileName(FullFileName);
            CalculateID(element);
            return element;
        }

        public void Add(FilePlayListElement Element)
        {
            Entries.Add(Element);
        }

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
            ValidateWaitInterval();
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
