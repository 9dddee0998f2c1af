using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A photic stimulation program kept in the photic stimulation library.
    /// </summary>
    [Serializable]
    public class FlashStimProgram : LibraryItem
    {
        /// <summary>Highest flash frequency a program may hold (Hz); the system settings set it.</summary>
        public static int FrequencyMax = 60;

        [XmlElement("Entry")]
        public List<FlashStimProgramEntry> Entries = new List<FlashStimProgramEntry>();

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<FlashStimProgramEntry>();
        }

        public override object Clone()
        {
            FlashStimProgram result = (FlashStimProgram)base.Clone();
            result.Entries = new List<FlashStimProgramEntry>();
            foreach (FlashStimProgramEntry e in Entries) result.Entries.Add((FlashStimProgramEntry)e.Clone());
            return result;
        }
    }
}
