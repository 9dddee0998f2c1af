/*
 * Holds a library set of sleep stages with the patient age range it covers in years, converts that
 * range to whole days, and copies its stages deeply when cloned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The sleep stages used for patients of an age range (in years).
    /// </summary>
    [Serializable]
    public class SleepStageSet : LibraryItem
    {
        private const double DaysInYear = 365.25;

        [XmlAttribute]
        public float AgeFrom;

        [XmlAttribute]
        public float AgeTo;

        [XmlElement("Stage")]
        public List<SleepStageEntry> Entries = new List<SleepStageEntry>();

        [XmlIgnore]
        public int DaysFrom
        {
            // Rounds years times 365.25 to the nearest day; AgeFrom 2 gives 730.5, which
            // Math.Round's default to-even rounding makes 730.
            get { return (int)Math.Round(AgeFrom * DaysInYear); }
        }

        [XmlIgnore]
        public int DaysTo
        {
            get { return (int)Math.Round(AgeTo * DaysInYear); }
        }

        public override void CheckAfterDeserialization()
        {
            // Replaces a null Entries with an empty list so Clone and other loops over Entries
            // have a list to walk.
            if (Entries == null) Entries = new List<SleepStageEntry>();
        }

        public override object Clone()
        {
            SleepStageSet result = (SleepStageSet)base.Clone();
            // The copy gets its own list of cloned entries, so its stages are separate objects
            // from this set's.
            result.Entries = new List<SleepStageEntry>();
            foreach (SleepStageEntry e in Entries) result.Entries.Add((SleepStageEntry)e.Clone());
            return result;
        }
    }
}
