/*
 * Element holding a fixed-length float array. SetElementSize allocates the array. UpdateStatsEx
 * folds either one selected value or the array's minimum and maximum into bank statistics.
 * GetElementExportText writes the values tab-separated. Clone copies both arrays so the copy
 * shares neither with its source.
 */
using System;
using System.Text;

namespace Ralvidor.ObsaNor
{
    public class DataElementArray : DataElementBase
    {
        public float[] Values;
        /// <summary>
        /// After SetArrayLength, this is the same array instance as Values, not a copy.
        /// </summary>
        public float[] ActiveValues { get; private set; }
        public int ArrayLength { get; private set; }

        public int TagValue;

        public DataElementArray()
        {
        }

        public override void SetElementSize(int size)
        {
            this.SetArrayLength(size);
        }

        /// <summary>
        /// A length of zero or less leaves Values null.
        /// </summary>
        protected virtual void SetArrayLength(int ArrayLength)
        {
            this.ArrayLength = ArrayLength;
            if (ArrayLength > 0)
            {
                this.Values = new float[ArrayLength];
            }
            else
            {
                Values = null;
            }

            this.ActiveValues = Values;
        }

        /// <summary>
        /// Scans Values from Start up to but not including Stop, and returns 0 when Start &gt;
        /// Stop. With Absolute it returns the largest value. Otherwise it returns whichever of the
        /// maximum and minimum is larger in magnitude, or the minimum on a tie. Example: values -5
        /// and 3 give -5.
        /// </summary>
        public float GetExtremumValue(int Start, int Stop, bool Absolute)
        {
            if (Start > Stop)
            {
                return 0.0f;
            }
            if (Absolute == true)
            {
                float minMaxValue = Values[Start];
                for (int i = Start + 1; i < Stop; i++)
                {
                    if (Values[i] > minMaxValue)
                    {
                        minMaxValue = Values[i];
                    }
                }
                return minMaxValue;
            }
            else
            {
                float maxValue = Values[Start];
                float minValue = Values[Start];
                for (int i = Start + 1; i < Stop; i++)
                {
                    if (this.Values[i] > maxValue)
                    {
                        maxValue = Values[i];
                    }
                    else if (this.Values[i] < minValue)
                    {
                        minValue = Values[i];
                    }
                }

                return (Math.Abs(maxValue) > Math.Abs(minValue)) ? maxValue : minValue;
            }
        }
        #region NS_REINDEX
        /// <summary>
        /// Looks up the position in Values through indices[index]. Returns 0 when indices is null
        /// or index is out of range; the looked-up position itself must be valid.
        /// </summary>
        public float GetValue_reindexed(int index, int[] indices)
        {
            if (indices == null)
            {
                return 0.0f;
            }

            if (index >= 0 && index < indices.Length)
            {
                int bannkOffset = indices[index];
                return this.Values[bannkOffset];
            }

            return 0.0f;
        }
        #endregion

        public override void UpdateStatsEx(DataStats stats, bool UpdateExtendedStatsEnabled, int MasterElementIndex)
        {
            if (this.Values != null)
            {
                // A master index selects one value to feed through UpdateStats; if it is out of
                // range, no statistics change.
                if (MasterElementIndex != -1)
                {
                    if (MasterElementIndex >= 0 && MasterElementIndex < this.Values.Length)
                    {
                        this.UpdateStats(this.Values[MasterElementIndex], stats, UpdateExtendedStatsEnabled);
                    }
                    return;
                }

                float minValue = float.MaxValue;
                float maxValue = float.MinValue;

                for (int i = 0; i < this.Values.Length; i++)
                {
                    if (this.Values[i] < minValue)
                    {
                        minValue = this.Values[i];
                    }
                    if (this.Values[i] > maxValue)
                    {
                        maxValue = this.Values[i];
                    }
                }

                stats.CheckMin(minValue);
                stats.CheckMax(maxValue);

                // Extended sums take one value per element: the extreme of larger magnitude.
                if (UpdateExtendedStatsEnabled)
                {
                    if (Math.Abs(maxValue) > Math.Abs(minValue))
                    {
                        stats.UpdateSums(maxValue);
                    }
                    else
                    {
                        stats.UpdateSums(minValue);
                    }
                }
            }
        }

        /// <summary>
        /// Each value is followed by a tab, including the last, and is formatted with the current
        /// culture.
        /// </summary>
        public override string GetElementExportText()
        {
            const char delimiter = '\t';
            StringBuilder sb = new StringBuilder();

            if (this.Values != null)
            {
                for (int i = 0; i < this.Values.Length; i++)
                {
                    sb.Append(this.Values[i].ToString());
                    sb.Append(delimiter);
                }
            }
            return sb.ToString();
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone shares the arrays, so both are replaced with copies. The clone's
        /// ActiveValues becomes a separate array even when the source's is the same instance as
        /// Values.
        /// </summary>
        public override object Clone()
        {
            DataElementArray elem = this.MemberwiseClone() as DataElementArray;
            if (this.Values != null)
            {
                elem.Values = new float[this.Values.Length];
                this.Values.CopyTo(elem.Values, 0);
            }
            else
            {
                elem.Values = null;
            }

            if (this.ActiveValues != null)
            {
                elem.ActiveValues = new float[this.ActiveValues.Length];
                this.ActiveValues.CopyTo(elem.ActiveValues, 0);
            }
            else
            {
                elem.ActiveValues = null;
            }

            return elem;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return this.ArrayLength.ToString();
        }
        #endregion
    }
}
