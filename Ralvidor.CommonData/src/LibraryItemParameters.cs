using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a library keeps of each item: display name, file name, thumbnail, order and state.
    /// </summary>
    [Serializable]
    public class LibraryItemParameters : ICloneable
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string CompactFileName;

        [XmlAttribute]
        public string Thumbnail;

        /// <summary>Service items carry an identifier; user items leave it empty.</summary>
        [XmlAttribute]
        public string ServiceID;

        [XmlAttribute]
        public int Rating;

        [XmlAttribute]
        public int Priority;

        [XmlAttribute]
        public int UseCounter;

        /// <summary>The gallery category the item is listed under; null for the default one.</summary>
        [XmlAttribute]
        public string CategoryName;

        public ShortCutStruct ShortCut;

        /// <summary>Whether the item was written in the user's language; of two duplicates the other one goes.</summary>
        [XmlAttribute]
        public bool IsLocalized;

        /// <summary>The rating as loaded; -1 until the item was read or written once.</summary>
        [XmlIgnore]
        public int OriginalRating = -1;

        [XmlIgnore]
        public LibraryItemStatus Status = LibraryItemStatus.UnChanged;

        /// <summary>Counts one more use of the item.</summary>
        public void IncrementUseCounter()
        {
            UseCounter++;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
