using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A template the conclusion of a record is written from; kept in the conclusion library.
    /// </summary>
    [Serializable]
    public class ConclusionTemplate : LibraryItem
    {
        /// <summary>The label a branch jumps to to end the conclusion.</summary>
        public const string ENDLabel = "END";

        [XmlAttribute]
        public ConclusionTemplateType TemplateType;

        [XmlElement("Entry")]
        public List<ConclusionTemplateEntry> Entries = new List<ConclusionTemplateEntry>();

        /// <summary>Full name of the RTF file the template's first entry is written in; null where it names none.</summary>
        public string ExtractFileName()
        {
            if (Entries.Count == 0 || string.IsNullOrEmpty(Entries[0].FileName)) return null;
            return System.IO.Path.Combine(BaseLibraryPath ?? string.Empty, Entries[0].FileName);
        }

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<ConclusionTemplateEntry>();
        }

        public override object Clone()
        {
            ConclusionTemplate result = (ConclusionTemplate)base.Clone();
            result.Entries = new List<ConclusionTemplateEntry>();
            foreach (ConclusionTemplateEntry e in Entries) result.Entries.Add((ConclusionTemplateEntry)e.Clone());
            return result;
        }
    }
}
