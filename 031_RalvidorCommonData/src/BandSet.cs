using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A named list of bands kept in the band set library.
    /// </summary>
    [Serializable]
    public class BandSet : LibraryItem
    {
        [XmlAttribute]
        public BandSetType SetType = BandSetType.Numeric;

        [XmlElement("Band")]
        public List<Band> Entries = new List<Band>();

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<Band>();
        }

        public override object Clone()
        {
            BandSet result = (BandSet)base.Clone();
            result.Entries = new List<Band>();
            foreach (Band b in Entries) result.Entries.Add((Band)b.Clone());
            return result;
        }
    }
}
