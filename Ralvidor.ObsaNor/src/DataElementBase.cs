/*
 * Base sample element providing single-value statistics through UpdateStats, no-op sizing, a
 * placeholder export text and shallow cloning, all of which derived elements may override.
 */
using System;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    public class DataElementBase : ICloneable
    {
        public virtual void SetElementSize(int size)
        {
        }

        /// <summary>
        /// Skips a null stats object; sums are updated only when extended stats are on.
        /// </summary>
        public void UpdateStats(float _Value, DataStats stats, bool UpdateExtendedStatsEnabled)
        {
            if (stats == null)
            {
                return;
            }

            stats.CheckMinMax(_Value);

            if (UpdateExtendedStatsEnabled)
            {
                stats.UpdateSums(_Value);
            }
        }

        /// <summary>
        /// Default feeds a value of 0.
        /// </summary>
        public virtual void UpdateStatsEx(DataStats stats, bool UpdateExtendedStatsEnabled, int MasterElementIndex)
        {
            UpdateStats(0.0f, stats, UpdateExtendedStatsEnabled);
        }

        public virtual string GetElementExportText()
        {
            return "?";
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
