using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A named list of event pairs kept in the pair set library.
    /// </summary>
    [Serializable]
    public class PairSet : LibraryItem
    {
        [XmlElement("Pair")]
        public List<Pair> Entries = new List<Pair>();

        /// <summary>The pairs grid's sort column, kept with the set.</summary>
        [XmlAttribute]
        public string SortColumn;

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<Pair>();
        }

        public override object Clone()
        {
            PairSet result = (PairSet)base.Clone();
            result.Entries = new List<Pair>();
            foreach (Pair p in Entries) result.Entries.Add((Pair)p.Clone());
            return result;
        }
    }
}
