/*
 * Keeps fixed-length ring buffers of doubles and derives statistics over their contents: mean,
 * max-minus-min range, percentile, sample standard deviation and a signed slope measure.
 * ShardDelayBuffer owns the ring and its ever-growing write pointer. ShardStatsDelayBuffer adds
 * the statistics; each Get…(Value) overload first pushes one sample through AddValue and then
 * reads the statistic, so one such call is made per incoming sample. With flexible calculation on,
 * the mean, deviation and percentile are updated from the value each push evicts instead of
 * rescanning the ring. SmoothedShardDelayBuffer feeds each per-sample deviation or slope into a
 * second, shorter stats buffer to smooth it.
 */
using System;
using System.Collections.Generic;

namespace Ralvidor.Processing
{
    /// <summary>
    /// Ring of Length doubles, all starting at 0; the pointer is reduced modulo the ring length on
    /// every access.
    /// </summary>
    class ShardDelayBuffer
    {
        protected double[] delayline = null;

        /// <summary>
        /// Counts every value added so far; DelayLinePointer % delayline.Length is the next slot to
        /// write, which once the ring is full is also the slot holding the oldest value.
        /// </summary>
        protected int DelayLinePointer = 0;

        public bool DebugMode = false;

        public ShardDelayBuffer(int Length)
        {
            // A zero length is raised to 1 so the modulo in AddValue and GetDelayedValue never
            // divides by zero.
            if (Length == 0)
                Length = 1;

            delayline = new double[Length];
            DelayLinePointer = 0;
        }

        /// <summary>
        /// Writes Value into the next slot and returns what it replaced: 0 until the ring has
        /// wrapped once, afterwards the value from Length pushes ago. The running sums in
        /// ShardStatsDelayBuffer depend on this returned value.
        /// </summary>
        public double AddValue(double Value)
        {
            int DelayLinePointerWithOffset = DelayLinePointer % delayline.Length;

            double returnValue = delayline[DelayLinePointerWithOffset];

            delayline[DelayLinePointerWithOffset] = Value;

            DelayLinePointer++;

            return returnValue;
        }

        public double GetDelayedValue(int DelayOffset)
        {
            // Offset 0 is the newest value, the slot just written. Example: Length 4, pointer 6,
            // offset 1 gives (6-1-1)%4 = 0.
            int DelayLinePointerWithOffset = (DelayLinePointer - 1 - DelayOffset) %  delayline.Length;

            // C#'s % keeps the sign of the dividend, so before enough values have been added the
            // index can be negative; such reads fall back to slot 0.
            if (DelayLinePointerWithOffset < 0)
                DelayLinePointerWithOffset = 0;

            return delayline[DelayLinePointerWithOffset];
        }

        /// <summary>
        /// Value is added first, so offset 0 returns Value itself.
        /// </summary>
        public double GetDelayedValue(int DelayOffset, double Value)
        {
            AddValue(Value);

            return GetDelayedValue(DelayOffset);
        }
    }

    /// <summary>
    /// Each piece of flexible state is updated on a push only by its own overload: flexibleMeanSum
    /// by GetMeanValue(double), flexibleDevSqrSum by GetDeviationValue(double), mi by
    /// GetMedianValue(double, double). Each tracks the window only if every sample passes through
    /// that same overload.
    /// </summary>
    class ShardStatsDelayBuffer : ShardDelayBuffer
    {
        private bool FlexibleCalculationEnabled = false;

        protected double flexibleMeanSum = 0;
        /// <summary>
        /// Indices into delayline ordered by the values they hold, so mi[0] points at the smallest
        /// value. SortIn creates it as the identity order, which is valid because every slot except
        /// the one just written is still 0, and then moves that one slot.
        /// </summary>
        private int[] mi = null;
        private double flexibleDevSqrSum = 0;

        public ShardStatsDelayBuffer(int Length, bool FlexibleCalculationEnabled = true) : base(Length)
        {
            this.FlexibleCalculationEnabled = FlexibleCalculationEnabled;
        }

        public double GetMeanValue(double Value)
        {
            if (FlexibleCalculationEnabled)
            {
                // Subtracting the evicted value and adding the new one keeps the sum equal to the
                // ring's contents. Example: Length 3 holding 1, 2, 3 (sum 6); pushing 5 evicts 1
                // and gives 10.
                double removedItem = AddValue(Value);

                flexibleMeanSum -= removedItem;
                flexibleMeanSum += Value;

                if (double.IsNaN(flexibleMeanSum))
                {
                    flexibleMeanSum = 0;
                }
            }
            else
            {
                AddValue(Value);
            }

            return GetMeanValue();
        }

        /// <summary>
        /// Full scan divided by the whole ring length, so slots not yet written count as 0 and pull
        /// the mean toward 0 until the ring fills.
        /// </summary>
        public double GetMeanValueDirect()
        {
            int DelayLineLen = delayline.Length;
            double mean = 0;

            for (int i = 0; i < delayline.Length; i++)
            {
                mean += delayline[i];
            }

            mean = mean / DelayLineLen;

            return mean;
        }

        /// <summary>
        /// Flexible mode divides the running sum kept by GetMeanValue(double); otherwise the ring
        /// is rescanned.
        /// </summary>
        public double GetMeanValue()
        {
            int DelayLineLen = delayline.Length;
            double mean = 0;

            if (FlexibleCalculationEnabled)
            {
                mean = flexibleMeanSum / DelayLineLen;
            }
            else
            {
                mean = GetMeanValueDirect();
            }

            return mean;
        }

        public double GetMinMaxValue(double Value)
        {
            if (!FlexibleCalculationEnabled)
            {
                AddValue(Value);
            }
            
            return GetMinMaxValue();
        }

        /// <summary>
        /// Max minus min over every slot, including unwritten ones at 0. Example: ring 4, -1, 7
        /// gives 8.
        /// </summary>
        public double GetMinMaxValueDirect()
        {
            int DelayLineLen = delayline.Length;

            double min, max;

            min = delayline[0];
            max = delayline[0];

            for (int i = 0; i < delayline.Length; i++)
            {
                if (delayline[i] > max)
                    max = delayline[i];

                if (delayline[i] < min)
                    min = delayline[i];
            }

            return (max - min);
        }

        public double GetMinMaxValue()
        {
            int DelayLineLen = delayline.Length;

            double res = 0;

            if (!FlexibleCalculationEnabled)
            {
                res = GetMinMaxValueDirect();
            }

            return res;
        }

        public double GetMedianValue(double Value, double Percent)
        {
            if (FlexibleCalculationEnabled)
            {
                // Captured before AddValue advances the pointer: this is the slot about to be
                // overwritten, the one SortIn must reposition in mi.
                int DelayLinePointerWithOffset = DelayLinePointer % delayline.Length;

                AddValue(Value);

                SortIn(DelayLinePointerWithOffset);

                return GetMedianValue(Percent);
            }
            else
            {
                AddValue(Value);

                var lst = GetSortedList();

                return GetMedianValue(lst, Percent);
            }
        }

        /// <summary>
        /// Copies and sorts the whole ring ascending, so the non-flexible percentile path pays for
        /// one full sort per sample.
        /// </summary>
        public List<double> GetSortedList()
        {
            List<double> lst = new List<double>();

            for (int i = 0; i < delayline.Length; i++)
            {
                lst.Add(delayline[i]);
            }

            lst.Sort();

            return lst;
        }

        public double GetMedianValue(List<double> list, double Percent)
        {
            // Percent picks a rank in the ascending list, truncated toward zero and clamped to the
            // list. Example: 10 values and Percent 98 give (int)9.8 = 9, the maximum; Percent 50
            // gives index 5.
            int PercentInd = (int)((double)list.Count * Percent / 100);

            if (PercentInd < 0)
                PercentInd = 0;

            if (PercentInd > list.Count - 1)
                PercentInd = list.Count - 1;

            return list[PercentInd];
        }

        /// <summary>
        /// Same rank rule, read through the sorted index array; mi starts null, so SortIn must have
        /// run before this is called.
        /// </summary>
        public double GetMedianValue(double Percent)
        {
            int PercentInd = (int)((double)mi.Length * Percent / 100);

            if (PercentInd < 0)
                PercentInd = 0;

            if (PercentInd > mi.Length - 1)
                PercentInd = mi.Length - 1;

            int ind = mi[PercentInd];

            return delayline[ind];
        }

        /// <summary>
        /// One insertion-sort step. It assumes mi is sorted except for slot Index, whose value just
        /// changed, finds that slot's position in mi, and swaps it toward the small or the large
        /// end until its neighbours are in order again. Example: ordered values 1, 3, 5, 7 where
        /// the 3 becomes 6; 6 &gt; 5, so it swaps once and stops before 7.
        /// </summary>
        public void SortIn(int Index)
        {
            int len;
            int ind;
            int replaceFlag;
            int i, n;

            if (mi == null)
            {
                mi = new int[delayline.Length];

                for (i = 0; i < mi.Length; i++)
                {
                    mi[i] = i;
                }
            }

            len = mi.Length;

            ind = -1;
            for (i = 0; i < len; i++)
            {
                if (mi[i] == Index)
                {
                    ind = i;
                    break;
                }
            }

            if (ind == -1)
            {
                return;
            }

            replaceFlag = 0;

            //Decide - place up or down
            int i0, i_ = 0;

            i0 = ind;
            i = i0;
            i_ = i - 1;

            // The left neighbour is checked first and the right one only if that finds nothing;
            // replaceFlag -1 moves the entry left, 1 moves it right and 0 leaves it in place.
            if (i_ >= 0)
            {
                if (delayline[mi[i]] < delayline[mi[i_]])
                {
                    replaceFlag = -1;
                }
            }

            if (replaceFlag == 0)
            {
                i_ = i + 1;

                if (i_ < len)
                {
                    if (delayline[mi[i]] > delayline[mi[i_]])
                    {
                        replaceFlag = 1;
                    }
                }
            }

            if (replaceFlag == 1)
            {
                //try place down
                for (i = i0; i < len - 1; i++)
                {
                    if (delayline[mi[i]] > delayline[mi[i + 1]])
                    {
                        n = mi[i];
                        mi[i] = mi[i + 1];
                        mi[i + 1] = n;
                    }
                    else break;
                }
            }
            else if (replaceFlag == -1)
            {
                //try place up
                for (i = i0; i > 0; i--)
                {
                    if (delayline[mi[i]] < delayline[mi[i - 1]])
                    {
                        n = mi[i];
                        mi[i] = mi[i - 1];
                        mi[i - 1] = n;
                    }
                    else break;
                }
            }
        }

        /// <summary>
        /// Flexible mode keeps a running sum of squares and uses variance = (Σx² − N·mean²)/(N−1),
        /// with the mean taken from a full rescan. Example: ring 1, 2, 3 gives Σx² = 14 and mean 2,
        /// so (14 − 12)/2 = 1 and a deviation of 1.
        /// </summary>
        public virtual double GetDeviationValue(double Value)
        {
            int DelayLineLen = delayline.Length;
            double dev = 0;

            if (FlexibleCalculationEnabled)
            {
                double removedItem = AddValue(Value);
                double removedItemSqr = removedItem * removedItem;


                flexibleDevSqrSum -= removedItemSqr;

                removedItemSqr = Value * Value;

                flexibleDevSqrSum += removedItemSqr;

                // Rounding in the subtract and add can leave a slightly negative sum; a negative
                // or NaN sum restarts at 0.
                if (flexibleDevSqrSum < 0 || double.IsNaN(flexibleDevSqrSum))
                {
                    flexibleDevSqrSum = 0;
                }

                double aMean = GetMeanValueDirect();

                var dev2 = (flexibleDevSqrSum - DelayLineLen * (aMean * aMean)) / (DelayLineLen - 1);

                // The numerator can also round slightly below 0; the clamp keeps Math.Sqrt from
                // returning NaN.
                if (dev2 < 0) dev2 = 0;

                dev = Math.Sqrt(dev2);
            }
            else
            {
                AddValue(Value);

                dev = GetDeviationValue();
            }

            return dev;
        }

        /// <summary>
        /// Two-pass sample standard deviation (divides by N−1) around GetMeanValue(), which in this
        /// non-flexible path is itself a rescan.
        /// </summary>
        private double GetDeviationValue()
        {
            double mean = GetMeanValue();
            double dev = 0;

            int DelayLineLen = delayline.Length;

            for (int i = 0; i < delayline.Length; i++)
            {
                double a = delayline[i] - mean;
                
                dev += (a * a);
            }

            dev = dev / (DelayLineLen - 1);

            dev = Math.Sqrt(dev);

            return dev;
        }

        public virtual double GetAscendValue(int DelayOffset, double Value)
        {
            AddValue(Value);

            return GetAscendValue(DelayOffset);
        }

        /// <summary>
        /// Walks back from the pointer, shifted by DelayOffset, over pairs of neighbouring slots.
        /// Each newer-minus-older difference is scaled by 100, squared and given the opposite sign,
        /// so rises push the total negative and falls push it positive; the final /10000 undoes the
        /// scaling. Example: 1 followed by 3 contributes −4.
        /// </summary>
        public double GetAscendValue(int DelayOffset)
        {
            double AscendFactor = 0;

            for (int i = 0; i < delayline.Length; i++)
            {
                int DelayInd_1 = DelayLinePointer - i - (int)DelayOffset;
                int DelayInd_2 = DelayLinePointer - i + 1 - (int)DelayOffset;

                int A1 = DelayInd_1 % (int)delayline.Length;
                int A2 = DelayInd_2 % (int)delayline.Length;

                // Negative indices, which % produces early on, are skipped, as is the pair whose
                // newer slot is the next write slot; that slot holds the oldest value, and the
                // pair would join it to the newest value across the ring's seam.
                if (A1 >= 0 && A2 >= 0 && A2 != DelayLinePointer % delayline.Length)
                {
                    double dif = (delayline[A2] - delayline[A1]) * 100;

                    if (dif >= 0)
                    {
                        double dif2 = -(dif * dif);

                        AscendFactor += dif2;
                    }
                    else
                    {
                        double dif2 = dif * dif;

                        AscendFactor += dif2;
                    }
                }
            }
            
            if (double.IsNaN(AscendFactor))
            {
                AscendFactor = 0;
            }

            return (AscendFactor / 10000);
        }
    }

    /// <summary>
    /// Adds a second stats buffer of SmoothLength, capped at Length, that smooths the per-sample
    /// results of the main window.
    /// </summary>
    class SmoothedShardDelayBuffer : ShardStatsDelayBuffer
    {
        private ShardStatsDelayBuffer AveragingBuffer = null;

        public SmoothedShardDelayBuffer(int Length, int SmoothLength,
            bool FlexibleCalculationEnabled = true) :
            base(Length, FlexibleCalculationEnabled)
        {
            if (SmoothLength > Length)
            {
                SmoothLength = Length;
            }

            AveragingBuffer = new ShardStatsDelayBuffer(SmoothLength, FlexibleCalculationEnabled);
        }

        /// <summary>
        /// Deviation of the main window, then the Percent-th percentile of the last SmoothLength
        /// deviations; both buffers advance once per call.
        /// </summary>
        public double GetDeviationValue(double Value, double Percent)
        {
            double dev = GetDeviationValue(Value);

            dev = AveragingBuffer.GetMedianValue(dev, Percent);

            return dev;
        }

        /// <summary>
        /// Slope of the main window averaged over the last SmoothLength calls, with the running
        /// mean of the averaging buffer.
        /// </summary>
        public override double GetAscendValue(int DelayOffset, double Value)
        {
            double Ascend = base.GetAscendValue(DelayOffset, Value);

            Ascend = AveragingBuffer.GetMeanValue(Ascend);

            return Ascend;
        }
    }
}
