/*
 * A data element holding one float; it passes that value to the base UpdateStats, ignoring
 * MasterElementIndex, and exports it with ToString.
 */
namespace Ralvidor.ObsaNor
{
    public class DataElementSingle : DataElementBase
    {
        public float Value;

        public override void UpdateStatsEx(DataStats stats, bool UpdateExtendedStatsEnabled, int MasterElementIndex)
        {
            UpdateStats(this.Value, stats, UpdateExtendedStatsEnabled);
        }

        public override string GetElementExportText()
        {
            return Value.ToString();
        }
    }
}
