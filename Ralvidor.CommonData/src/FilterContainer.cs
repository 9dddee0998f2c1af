using System;
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;

namespace Ralvidor.CommonData
{
    /// <summary>The filters a session offers to choose from.</summary>
    [Serializable]
    public class FilterContainer
    {
        /// <summary>Cut frequencies (Hz) of the standard high-pass (low cut) and low-pass (high cut) filters.</summary>
        static readonly double[] HighPassFrequencies = { 0.016, 0.032, 0.053, 0.16, 0.32, 0.53, 1.6, 5.3 };
        static readonly double[] LowPassFrequencies = { 15, 30, 35, 40, 50, 70, 100, 150, 200, 300, 500, 1000 };
        static readonly double[] NotchFrequencies = { 50, 60 };

        /// <summary>Each list starts with the unset filter ("None").</summary>
        public List<SoftFilter> HighPassList = new List<SoftFilter>();
        public List<SoftFilter> LowPassList = new List<SoftFilter>();
        public List<SoftFilter> NotchList = new List<SoftFilter>();

        /// <summary>
        /// Fills the lists for a recording at NominalFrequency (0: any): low-pass filters below half
        /// of it and, where the hardware's own low-pass MaxHFGather is known (above 0), not above it;
        /// notch filters only when the notch choice is enabled.
        /// </summary>
        public void Populate(int NominalFrequency, int MaxFSetIndex, double MaxHFGather, bool NotchComboEnabled, FilterListOptions Options)
        {
            HighPassList = new List<SoftFilter> { new SoftFilter(0) };
            foreach (double f in HighPassFrequencies)
                HighPassList.Add(new SoftFilter(f));

            LowPassList = new List<SoftFilter> { new SoftFilter(0) };
            foreach (double f in LowPassFrequencies)
            {
                if (NominalFrequency > 0 && f >= NominalFrequency / 2.0)
                    continue;
                if (MaxHFGather > 0 && f > MaxHFGather)
                    continue;
                LowPassList.Add(new SoftFilter(f));
            }

            NotchList = new List<SoftFilter> { new SoftFilter(0) };
            if (NotchComboEnabled)
                foreach (double f in NotchFrequencies)
                    if (NominalFrequency == 0 || f < NominalFrequency / 2.0)
                        NotchList.Add(new SoftFilter(f));
        }

        /// <summary>The index in LowPassList of the filter nearest to Freq.</summary>
        public int GetValidatedLowPassFilterIndex(double Freq)
        {
            return GetNearestIndex(LowPassList, Freq);
        }

        /// <summary>The index in HighPassList of the filter nearest to Freq.</summary>
        public int GetValidatedHighPassFilterIndex(double Freq)
        {
            return GetNearestIndex(HighPassList, Freq);
        }

        private static int GetNearestIndex(List<SoftFilter> List, double Freq)
        {
            int best = 0;
            for (int i = 1; i < List.Count; i++)
                if (Math.Abs(List[i].Freq - Freq) < Math.Abs(List[best].Freq - Freq))
                    best = i;
            return best;
        }
    }
}
