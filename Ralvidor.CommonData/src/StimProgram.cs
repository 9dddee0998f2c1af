using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A stimulation program (photic or sound) kept in a library: steps run in order, again
    /// from the first when Loop is set.
    /// </summary>
    [Serializable]
    public class StimProgram : LibraryItem
    {
        [XmlAttribute]
        public bool Loop;

        [XmlElement("Entry", typeof(FlashStimProgramEntry))]
        [XmlElement("SoundEntry", typeof(AudioStimProgramEntry))]
        public List<StimProgramEntry> Entries = new List<StimProgramEntry>();

        /// <summary>The step a program starts with: its first enabled one, or null.</summary>
        [XmlIgnore]
        public StimProgramEntry DefaultEntry
        {
            get { return Entries.Find(e => e.Enabled); }
        }

        public override void CheckAfterDeserialization()
        {
            if (Entries == null) Entries = new List<StimProgramEntry>();
        }

        public override object Clone()
        {
            StimProgram result = (StimProgram)base.Clone();
            result.Entries = new List<StimProgramEntry>();
            foreach (StimProgramEntry e in Entries) result.Entries.Add((StimProgramEntry)e.Clone());
            return result;
        }
    }
}
