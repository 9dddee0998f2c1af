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

        public FilePlayListElement()
        {
        }

        public FilePlayListElement(string FullFileName)
        {
            this.FullFileName = FullFileName;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
