using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A sound stimulation program kept in the sound stimulation library.
    /// </summary>
    [Serializable]
    public class AudioStimProgram : LibraryItem
    {
        [XmlElement("Entry")]
        public List<AudioStimProgramEntry> Entries = new List<AudioStimProgramEntry>();

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<AudioStimProgramEntry>();
        }

        public override object Clone()
        {
            AudioStimProgram result = (AudioStimProgram)base.Clone();
            result.Entries = new List<AudioStimProgramEntry>();
            foreach (AudioStimProgramEntry e in Entries) result.Entries.Add((AudioStimProgramEntry)e.Clone());
            return result;
        }
    }
}
