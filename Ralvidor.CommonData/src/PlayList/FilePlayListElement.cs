using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.PlayList
{
    /// <summary>
    /// One file of a play list.
    /// </summary>
    [Serializable]
    public class FilePlayListElement : ICloneable
    {
        [XmlAttribute]
        public string FullFileName;

        /// <summary>The file's name shown in the list.</summary>
        [XmlAttribute]
        public string CompactFileName;

        /// <summary>Number of the element in its list, unique there.</summary>
        [XmlAttribute]
        public int ID;

        /// <summary>The element is played.</summary>
        [XmlAttribute]
        public bool Checked = true;

        /// <summary>Length of the file (milliseconds of play).</summary>
        [XmlAttribute]
        public long Total;

        public ColorStorage Color = new ColorStorage();

        /// <summary>Error found checking the file; 0 when none.</summary>
        [XmlIgnore]
        public int Error;

        public FilePlayListElement()
        {
        }

        public FilePlayListElement(string FullFileName)
        {
            this.FullFileName = FullFileName;
        }

        public object Clone()
        {
            var clone = (FilePlayListElement)MemberwiseClone();
            if (Color != null) clone.Color = (ColorStorage)Color.Clone();
            return clone;
        }
    }
}
