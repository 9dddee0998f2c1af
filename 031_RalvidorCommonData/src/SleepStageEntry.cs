using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// One sleep stage of a set: its ID, names, colour, level in the hypnogram and command.
    /// </summary>
    [Serializable]
    public class SleepStageEntry : ICloneable
    {
        [XmlAttribute]
        public int ID;

        [XmlAttribute]
        public string IdentificationNameShort;

        [XmlAttribute]
        public string IdentificationNameLong;

        [XmlAttribute]
        public int Level;

        [XmlAttribute]
        public string ThumbnailNameID;

        [XmlAttribute]
        public LibraryCommandID CommandID;

        public ColorStorage Color = new ColorStorage();

        public object Clone()
        {
            SleepStageEntry result = (SleepStageEntry)MemberwiseClone();
            if (Color != null) result.Color = (ColorStorage)Color.Clone();
            return result;
        }
    }
}
