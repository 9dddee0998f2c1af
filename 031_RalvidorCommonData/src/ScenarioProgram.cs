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

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<ScenarioProgramEntry>();
        }

        public override object Clone()
        {
            ScenarioProgram result = (ScenarioProgram)base.Clone();
            result.Entries = new List<ScenarioProgramEntry>();
            foreach (ScenarioProgramEntry e in Entries) result.Entries.Add((ScenarioProgramEntry)e.Clone());
            return result;
        }
    }
}
