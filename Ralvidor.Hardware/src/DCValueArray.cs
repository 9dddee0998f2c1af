/*
 * Keeps the latest DC level of each contact, keyed by UID, and can tell listeners through
 * ValueChanged when one is set.
 */
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// The DC level of each contact, as last measured.
    /// </summary>
    public class DCValueArray
    {
        public Dictionary<UID, float> Values = new Dictionary<UID, float>();

        public event System.EventHandler ValueChanged;

        public void SetValue(float UnitValue, UID uid, bool DoEvent)
        {
            // Assigning through the indexer adds a new UID or replaces its earlier level, so a
            // repeated UID keeps only the last value.
            Values[uid] = UnitValue;
            if (DoEvent && ValueChanged != null)
            {
                ValueChanged(this, System.EventArgs.Empty);
            }
        }
    }
}
