using System;
using System.Collections.Generic;
using System.Globalization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Values shown with the name of their units, and the table of unit prefixes (UnitFactor).
    /// </summary>
    public static class UnitFactorConvert
    {
        /// <summary>One row of the prefix table: its text (k, m, µ) and the divisor it stands for.</summary>
        public class UnitFactorItem
        {
            public string Str;
            public double Div;
        }

        const int NeutralIndex = (int)UnitFactor.F0;
        static readonly string[] Prefixes = { "f", "p", "n", "µ", "m", "", "k", "M", "G", "T", "P" };

        /// <summary>Rows 0..10: femto up to peta in steps of a thousand, row 5 the units themselves.</summary>
        public static List<UnitFactorItem> UnitFactorList = BuildList();

        static List<UnitFactorItem> BuildList()
        {
            var list = new List<UnitFactorItem>();
            for (int i = 0; i < Prefixes.Length; i++)
                list.Add(new UnitFactorItem { Str = Prefixes[i], Div = Math.Pow(1000, i - NeutralIndex) });
            return list;
        }

        /// <summary>Builds the prefix table anew (at start, once the language is set).</summary>
        public static void ConstructUnitFactorList()
        {
            UnitFactorList = BuildList();
        }

        /// <summary>
        /// The row to divide Value (given in FactorIn units) by, so that it lands in 1..1000, while
        /// the prefix it is then shown with (the row plus FactorIn's offset from F0) stays between
        /// LabelFrom and LabelTo: clamped to them, or with Strict the Default is taken instead. A
        /// zero value takes Default (Auto: FactorIn).
        /// </summary>
        public static int GetUnitFactor(double Value, UnitFactor FactorIn, UnitFactor LabelFrom, UnitFactor LabelTo, UnitFactor Default, bool Strict = false)
        {
            int shift = (int)FactorIn - NeutralIndex;
            int lo = Math.Min((int)LabelFrom, (int)LabelTo), hi = Math.Max((int)LabelFrom, (int)LabelTo);
            int fallback = Default == UnitFactor.Auto ? (int)FactorIn : (int)Default;
            int label;
            double abs = Math.Abs(Value);
            if (abs == 0 || double.IsNaN(abs) || double.IsInfinity(abs))
                label = fallback;
            else
                label = (int)FactorIn + (int)Math.Floor(Math.Log10(abs) / 3);
            if (label < lo || label > hi)
                label = Strict ? fallback : Math.Max(lo, Math.Min(hi, label));
            return Math.Max(0, Math.Min(Prefixes.Length - 1, label - shift));
        }

        /// <summary>The row a value of the units is shown with when they carry no prefix of their own.</summary>
        public static int GetStandardUnitFactorIndex(double Value, MeasureUnits Units)
        {
            return GetUnitFactor(Value, UnitFactor.F0, (UnitFactor)0, (UnitFactor)(Prefixes.Length - 1), UnitFactor.F0);
        }

        /// <summary>The units' name as a table column header shows it (empty for units without a name).</summary>
        public static string FormatUnitsForTableHeAder(MeasureUnits Units)
        {
            return GetUnitName(Units);
        }

        public static string GetUnitName(MeasureUnits Units)
        {
            switch (Units)
            {
                case MeasureUnits.V: return "V";
                case MeasureUnits.MkV:
                case MeasureUnits.Microvolts: return "µV";
                case MeasureUnits.Ohm: return "Ω";
                case MeasureUnits.Frequency:
                case MeasureUnits.Freq: return "Hz";
                case MeasureUnits.Percent: return "%";
                case MeasureUnits.bpm: return "bpm";
                case MeasureUnits.Seconds: return "s";
            }
            return string.Empty;
        }

        /// <summary>The value to two decimals, followed by its units' name where they have one.</summary>
        public static string ShowValue(double Value, MeasureUnits Units)
        {
            string name = GetUnitName(Units);
            string text = Value.ToString("0.##", CultureInfo.InvariantCulture);
            return name.Length == 0 ? text : text + " " + name;
        }

        /// <summary>
        /// The value divided by the row FactorIndex of the prefix table (-1: as it is, or with
        /// UseEng3for1 the prefix that brings it into 1..1000), written as Mode says; with ShowUnits
        /// the prefix and the units' name follow.
        /// </summary>
        public static string ShowValue(this double Value, MeasureUnits Units, int FactorIndex, bool ShowUnits = false, UnitFormatMode Mode = UnitFormatMode.Normal)
        {
            if (FactorIndex < 0)
            {
                FactorIndex = (Mode & UnitFormatMode.UseEng3for1) != 0
                    ? GetUnitFactor(Value, UnitFactor.F0, (UnitFactor)0, (UnitFactor)(Prefixes.Length - 1), UnitFactor.F0)
                    : NeutralIndex;
            }
            FactorIndex = Math.Min(FactorIndex, UnitFactorList.Count - 1);
            double v = Value / UnitFactorList[FactorIndex].Div;

            string format = "0.##";
            if ((Mode & UnitFormatMode.MaxFraction) != 0) format = "0.####";
            else if ((Mode & UnitFormatMode.Internal) != 0) format = "0.###";
            else if ((Mode & UnitFormatMode.BANDS_HORTABLE_FB) != 0) format = "0.0";
            if ((Mode & UnitFormatMode.DynamicFormat) != 0)
                format = Math.Abs(v) >= 100 ? "0" : Math.Abs(v) >= 10 ? "0.#" : format;
            string text = v.ToString(format, CultureInfo.InvariantCulture);

            if (!ShowUnits)
                return text;
            string name = UnitFactorList[FactorIndex].Str + GetUnitName(Units);
            return name.Length == 0 ? text : text + " " + name;
        }
    }
}
