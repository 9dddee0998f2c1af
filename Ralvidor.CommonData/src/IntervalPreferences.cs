using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// User choices for the intervals a calculation or export takes.
    /// </summary>
    [Serializable]
    public class IntervalPreferences : ICloneable
    {
        /// <summary>The kind of interval last picked in the interval tree.</summary>
        public IntervalSelectionMode PrefferedIntervalSelection { get; set; }

        /// <summary>The occurrences (probes, epochs, screen) last picked; null for none.</summary>
        public List<OccurrenceSelection> OccSelectionList { get; set; }

        public bool ProbesExpanded { get; set; }

        public bool EpochesExpanded { get; set; }

        public bool OtherExpanded { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
