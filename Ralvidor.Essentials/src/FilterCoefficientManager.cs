/*
 * Holds fixed tables of certified filter settings and maps requested filter values onto them. The
 * low-pass and high-pass tables have one row per FSI value: row 0 is the reference list that
 * inputs are matched against, and the other rows hold the value to use instead at that FSI, with 0
 * or a negative entry meaning none. High-pass lookups match after HzToSec and convert back with
 * SecToHz, which use fixed pairs and otherwise 1/(2π·value) truncated to three decimals. Notch
 * settings are a SoftFilter array, GetNearest snaps a filter to the closest table entry, and one
 * static custom filter can also be stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralvidor.Essentials
{
    public class FilterCoefficientManager
    {
        /// <summary>
        /// Number of rows in both tables; an FSI outside 0..16 reads row 0 in the getters and
        /// leaves the value unchanged in the Substitute methods.
        /// </summary>
        const int FSICount = 17;
        public const int LowPassCount = 12;
        /// <summary>
        /// The high-pass table has one column more than this count; index searches and GetNearest
        /// stop before that final column, while GetCertifiedHighPass still accepts index
        /// HighPassCount.
        /// </summary>
        public const int HighPassCount = 8;
        public const FilterFlags DefaultOrder = FilterFlags.Order_4;

        public static int NotchCount
        {
            get
            {
                return CertifiedNotch.Length;
            }
        }

        static double[,] CertifiedLowPass = new double[,]
        {
            {  0, 15, 30, -1, 70, 140, 150, 175, 200, 500, -1, -1 },
            {  0, 17, 57, 0, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 17, 57, 0, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 15.7, 38, 59, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 17, 57, 0, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 15.7, 35, 57, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 17, 57, 0, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 15.3, 33.3, 56, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 15.3, 33.3, 56, 0, -1, -1, -1, -1, -1, -1, -1 },
            {  0, 15, 30.5, 52, 74.5, -1, 0, -1, -1, -1, -1, -1 },
            {  0, 15, 30.5, 52, 74.5, -1, 0, -1, -1, -1, -1, -1 },
            {  0, 15, 30, 50, 70, -1, 0, -1, -1, -1, -1, -1 },
            {  0, 15, 30, 50, 70, -1, 150, 175, -1, 0, -1, -1 },
            {  0, 15, 30.5, 50, 70, -1, 150, -1, 200, 0, -1, -1 },
            {  0, 15.1, 32.7, -1, 70, -1, 153, -1, 200, 0, -1, -1 },
            {  0, 15.1, 32.7, -1, 70, 0, -1, -1, -1, -1, -1, -1 },
            {  0, 15.1, 32.7, -1, 70, 140, -1, -1, 200, 0, -1, -1 }
        };

        static double[,] CertifiedHighPass = new double[,]
        {
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 1000, -1},
            {  0, 0.03, 0.1, 0, -1, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0, -1, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0.4, 0, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0, -1, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0.4, 0, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0, 0, -1, -1, -1, -1},
            {  0, 0.03, 0.1, 0.32, 0.6, 0, -1, -1, -1},
            {  0, 0.03, 0.1, 0.32, 0.6, 0, -1, -1, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 0, -1, -1, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1},
            {  0, 0.03, 0.1, 0.3, 0.5, 1, 2, 0, -1}
        };

        /// <summary>
        /// Eighteen entries; index 0, with frequency and width 0, is the fallback for unknown
        /// indices. Each 5 and 10 width recurs with File, Session or Montage added, and the plain
        /// entry comes first, which GetNearest relies on.
        /// </summary>
        static SoftFilter[] CertifiedNotch = new SoftFilter[] {
            new SoftFilter(0, 0, FilterFlags.Order_Default),
            new SoftFilter(50, 5, FilterFlags.Order_4),
            new SoftFilter(50, 10, FilterFlags.Order_4),

            new SoftFilter(50, 5, FilterFlags.Order_4 |  FilterFlags.File),
            new SoftFilter(50, 10, FilterFlags.Order_4 |  FilterFlags.File),

            new SoftFilter(50, 5, FilterFlags.Order_4 |  FilterFlags.Session),
            new SoftFilter(50, 10, FilterFlags.Order_4 |  FilterFlags.Session),

            new SoftFilter(50, 5, FilterFlags.Order_4 |  FilterFlags.Montage),
            new SoftFilter(50, 10, FilterFlags.Order_4 |  FilterFlags.Montage),

            new SoftFilter(60, 5, FilterFlags.Order_4),
            new SoftFilter(60, 10, FilterFlags.Order_4),

            new SoftFilter(60, 5, FilterFlags.Order_4 |  FilterFlags.File),
            new SoftFilter(60, 10, FilterFlags.Order_4 |  FilterFlags.File),

            new SoftFilter(60, 5, FilterFlags.Order_4 |  FilterFlags.Session),
            new SoftFilter(60, 10, FilterFlags.Order_4 |  FilterFlags.Session),

            new SoftFilter(60, 5, FilterFlags.Order_4 |  FilterFlags.Montage),
            new SoftFilter(60, 10, FilterFlags.Order_4 |  FilterFlags.Montage),

            new SoftFilter(50, 0, FilterFlags.Order_1)
        };

        static public SoftFilter CustomFilter;

        /// <summary>
        /// An FSI out of range reads row 0; an index out of range returns 0.
        /// </summary>
        static public double GetCertifiedLowPass(int Index, int FSI = 0)
        {
            if ((FSI < 0) || (FSI >= FSICount)) FSI = 0;
            if (Index >= 0 && Index < LowPassCount)
            {
                return CertifiedLowPass[FSI, Index];
            }
            return 0;
        }

        /// <summary>
        /// Accepts indices up to and including HighPassCount, so the table's final column can be
        /// read; an FSI out of range reads row 0.
        /// </summary>
        static public double GetCertifiedHighPass(int Index, int FSI = 0)
        {
            if ((FSI < 0) || (FSI >= FSICount)) FSI = 0;
            if (Index >= 0 && Index <= HighPassCount)
            {
                return CertifiedHighPass[FSI, Index];
            }
            return 0;
        }

        /// <summary>
        /// Unknown indices get entry 0 rather than an exception.
        /// </summary>
        static public SoftFilter GetCertifiedNotch(int Index)
        {
            if (Index >= 0 && Index < NotchCount)
            {
                return CertifiedNotch[Index];
            }
            return CertifiedNotch[0];
        }

        /// <summary>
        /// Matches against row 0 within 0.0001; no match returns 0, the same as the index of the 0
        /// entry, so the two cases cannot be told apart.
        /// </summary>
        static public byte GetLowPassIndex(SoftFilter flt)
        {
            for (int i = 0; i < LowPassCount; i++)
            {
                double val = CertifiedLowPass[0, i];
                if (Math.Abs(val - flt.Freq) < 0.0001) return (byte)i;
            }
            return 0;
        }

        /// <summary>
        /// Row 0 entries go through SecToHz before they are compared with the filter's Freq.
        /// Example: Freq 0.53 matches column 3, since SecToHz(0.3) is 0.53.
        /// </summary>
        static public byte GetHighPassIndex(SoftFilter flt)
        {
            for (int i = 0; i < HighPassCount; i++)
            {
                double val = CertifiedHighPass[0, i];
                double val1 = SecToHz(val);
                if (Math.Abs(val1 - flt.Freq) < 0.0001) return (byte)i;
            }
            return 0;
        }

        /// <summary>
        /// Compares with the SoftFilter == operator; no match returns 0, the index of the empty
        /// entry.
        /// </summary>
        static public byte GetNotchIndex(SoftFilter flt)
        {
            for (int i = 0; i < NotchCount; i++)
            {
                SoftFilter sfltL = CertifiedNotch[i];
                if (sfltL == flt) return (byte)i;
            }
            return 0;
        }

        /// <summary>
        /// A nonzero ValueMax at or below Value gives 0. Otherwise Value is looked up in row 0 and
        /// replaced by the FSI row's entry, or by 0 when that entry is not positive; an unlisted
        /// Value or an out-of-range FSI returns Value. Example: Value 30 with FSI 3 matches column
        /// 2 and returns 38; Value 70 with FSI 1 returns 0.
        /// </summary>
        static public double SubstituteLowPass(double Value, double ValueMax, int FSI)
        {
            if (ValueMax != 0) if (Value >= ValueMax) return 0;
            if (FSI >= 0 && FSI < FSICount)
            {
                for (int i = 0; i < LowPassCount; i++)
                {
                    double val = CertifiedLowPass[0, i];
                    if (Math.Abs(val - Value) < 0.0001)
                    {
                        double val1 = CertifiedLowPass[FSI, i];
                        if (val1 > 0) return val1;
                        else return 0;
                    }
                }
            }
            return Value;
        }

        /// <summary>
        /// The ValueMax test is reversed here: a nonzero ValueMax above Value gives 0. Matching
        /// happens after HzToSec, and the result goes back through SecToHz. Example: 0.53 with FSI
        /// 3 becomes 0.3, matches column 3, finds 0.4, and SecToHz(0.4) returns 0.397.
        /// </summary>
        static public double SubstituteHighPass(double Value, double ValueMax, int FSI)
        {
            if (ValueMax != 0) if (Value < ValueMax) return 0;
            if (FSI >= 0 && FSI < FSICount)
            {
                double sec = HzToSec(Value);
                for (int i = 0; i < HighPassCount; i++)
                {
                    double val = CertifiedHighPass[0, i];
                    if (Math.Abs(val - sec) < 0.0001)
                    {
                        double val1 = CertifiedHighPass[FSI, i];
                        if (val1 > 0) return SecToHz(val1);
                        else return 0;
                    }
                }
            }
            return Value;
        }

        /// <summary>
        /// Listed inputs must match exactly to get their fixed result; any other value uses
        /// 1/(2π·Value) truncated, not rounded, to three decimals, e.g. 0.2 gives 795.77/1000,
        /// truncated to 0.795.
        /// </summary>
        static public double SecToHz(double Value)
        {
            if (Value == 0) return 0;
            if (Value >= 1)
            {
                if (Value == 1) return 0.16;
                if (Value == 2) return 0.08;
                if (Value == 3) return 0.053;
                if (Value == 5) return 0.032;
                if (Value == 10) return 0.016;
            }
            else
            {
                if (Value == 0.3) return 0.53;
                if (Value == 0.1) return 1.6;
                if (Value == 0.16) return 1;
                if (Value == 0.5) return 0.32;
                if (Value == 0.03) return 5.3;
                if (Value == 0.033) return 5.3;
            }
            double Ret = (int)(1000.0 / (2 * Math.PI * Value)) / 1000.0;
            return Ret;
        }

        /// <summary>
        /// Uses the same formula as SecToHz, since 1/(2π·x) is its own inverse, but the fixed pairs
        /// differ, so a round trip can drift: 2 gives 0.079, which SecToHz turns into 2.014.
        /// </summary>
        static public double HzToSec(double Value)
        {
            if (Value == 0) return 0;
            if (Value == 5.3) return 0.03;
            if (Value == 1.6) return 0.1;
            if (Value == 0.53) return 0.3;
            if (Value == 0.32) return 0.5;
            if (Value == 0.16) return 1;
            if (Value == 0.08) return 2;
            if (Value == 0.053) return 3;
            if (Value == 0.032) return 5;
            if (Value == 0.016) return 10;

            double Ret = (int)(1000.0 / (2 * Math.PI * Value)) / 1000.0;
            return Ret;
        }

        /// <summary>
        /// True only when the stored custom filter's Freq is positive.
        /// </summary>
        public static bool CustomFilterAssigned
        {
            get
            {
                return CustomFilter.Freq > 0;
            }
        }

        /// <summary>
        /// Stores the filter and adds the Special flag to whatever flags it arrived with.
        /// </summary>
        public static void AssignCustomFilter(SoftFilter customNotchFilter)
        {
            CustomFilter = customNotchFilter;
            CustomFilter.Flags |= FilterFlags.Special;
        }

        public enum FilterType
        {
            HighPass,
            LowPass,
            Notch,
            // Names the WinEEG import uses, after the cut each filter makes: the high-frequency
            // (HighCut) filter is a low-pass, the low-frequency (LowCut) one a high-pass.
            HF = LowPass,
            LF = HighPass,
            NF = Notch
        }

        /// <summary>
        /// Snaps the filter in place to the closest certified value. Aggregate keeps the current
        /// candidate only when it is strictly closer, so ties go to the later entry.
        /// </summary>
        public static void GetNearest(FilterType type, ref SoftFilter _filter)
        {
            double Freq = _filter.Freq;
            double Delta = _filter.Delta;
            switch (type)
            {
                case FilterType.HighPass:
                case FilterType.LowPass:
                    {
                        double[,] CertifiedFilter = type == FilterType.HighPass ? CertifiedHighPass : CertifiedLowPass;
                        int Count = type == FilterType.HighPass ? HighPassCount : LowPassCount;
                        double[] FreqDeltaByType = new double[Count];
                        for (int i = 0; i < Count; i++) FreqDeltaByType[i] = CertifiedFilter[0, i];
                        //freq by type
                        if (type == FilterType.HighPass)
                            Freq = HzToSec(Freq); //for highpass convert hz to sec for comparing
                        // Example low-pass 60: the row-0 distances 60, 45, 30, 61, 10, … pick 70.
                        // For high-pass 1 Hz, HzToSec gives 0.159, the nearest entry is 0.1, and
                        // SecToHz returns 1.6.
                        Freq = FreqDeltaByType.Aggregate((current, next) => Math.Abs(current - Freq) < Math.Abs(next - Freq) ? current : next);
                        if (type == FilterType.HighPass) _filter.Freq = SecToHz(Freq); //convert to hz
                        else _filter.Freq = Freq;
                        // Low-pass and high-pass results carry only a frequency, so the width is
                        // zeroed and Flags are left as given.
                        _filter.Delta = 0;
                        break;
                    }
                case FilterType.Notch:
                    {
                        // Works in two stages: nearest frequency first, then the nearest width
                        // among entries with that frequency, then the first entry with both. For
                        // widths 5 and 10 that is the plain entry. Example: 52 Hz with width 7
                        // gives 50 Hz, then width 5 out of 5, 10, …, 0, so entry 1 is chosen and
                        // Flags become Order_4.
                        IEnumerable<double> FreqByType = CertifiedNotch.Select(x => x.Freq);
                        double _filterFreq = FreqByType.Aggregate((current, next) => Math.Abs(current - Freq) < Math.Abs(next - Freq) ? current : next);
                        var _nn = CertifiedNotch.Where(n => n.Freq == _filterFreq).Select(n => n.Delta);
                        double _delta = _nn.Aggregate((current, next) => Math.Abs(current - Delta) < Math.Abs(next - Delta) ? current : next);
                        var _filterLinq = CertifiedNotch.FirstOrDefault(n => n.Delta == _delta && n.Freq == _filterFreq);
                        _filter.Freq = _filterLinq.Freq;
                        _filter.Delta = _filterLinq.Delta;
                        _filter.Flags = _filterLinq.Flags;
                        break;
                    }
            }
        }


    }
}
