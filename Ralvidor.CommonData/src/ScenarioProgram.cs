using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A recording scenario: the steps the examination goes through, kept in the scenario library.
    /// </summary>
    [Serializable]
    public class ScenarioProgram : LibraryItem
    {
        [XmlElement("Entry")]
        public List<ScenarioProgramEntry> Entries = new List<ScenarioProgramEntry>();

        [XmlAttribute]
        public ScenarioProgramType ProgramType;

        /// <summary>The step selected or running now.</summary>
        [XmlIgnore]
        public ScenarioProgramEntry CurrentEntry;

        /// <summary>Selects the enabled step after the current one and returns it; null after the last.</summary>
        public ScenarioProgramEntry NextEntry()
        {
            int index = CurrentEntry == null ? -1 : Entries.IndexOf(CurrentEntry);
            for (int i = index + 1; i < Entries.Count; i++)
            {
                if (Entries[i].Enabled)
                {
                    CurrentEntry = Entries[i];
                    return CurrentEntry;
                }
            }
            return null;
        }

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<ScenarioProgramEntry>();
        }

        public override object Clone()
        {
            ScenarioProgram result = (ScenarioProgram)base.Clone();
            result.Entries = new List<ScenarioProgramEntry>();
            foreach (ScenarioProgramEntry e in Entries) result.Entries.Add((ScenarioProgramEntry)e.Clone());
            result.CurrentEntry = CurrentEntry == null ? null : result.Entries[Entries.IndexOf(CurrentEntry)];
            return result;
        }
    }
}
