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

        /// <summary>The plot view's graphic resource drawn for this stage; set when the view builds it.</summary>
        [XmlIgnore]
        public int SpriteIndex = -1;

        public SleepStageEntry()
        {
        }

        public SleepStageEntry(int ID, int Level, System.Drawing.Color Color, string IdentificationNameShort, string IdentificationNameLong, string ThumbnailNameID)
        {
            this.ID = ID;
            this.Level = Level;
            this.Color = new ColorStorage(Color);
            this.IdentificationNameShort = IdentificationNameShort;
            this.IdentificationNameLong = IdentificationNameLong;
            this.ThumbnailNameID = ThumbnailNameID;
        }

        public object Clone()
        {
            SleepStageEntry result = (SleepStageEntry)MemberwiseClone();
            if (Color != null) result.Color = (ColorStorage)Color.Clone();
            return result;
        }
    }
}
