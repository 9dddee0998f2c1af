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
        /// <summary>One row of the prefix table: its text (k, m, µ, or 10^-7) and the divisor it stands for.</summary>
        public class UnitFactorItem
        {
            public string Str;
            public double Div;
        }

        const int NeutralIndex = (int)UnitFactor.F0;
        const int LastIndex = 17;

        /// <summary>Rows 0..17: 10^5 down to 10^-12, row 5 the units themselves.</summary>
        public static List<UnitFactorItem> UnitFactorList = BuildList();

        static List<UnitFactorItem> BuildList()
        {
            var list = new List<UnitFactorItem>();
            for (int i = 0; i <= LastIndex; i++)
            {
                int exp = NeutralIndex - i;
                string str;
                switch (exp)
                {
                    case 3: str = "k"; break;
                    case 0: str = string.Empty; break;
                    case -3: str = "m"; break;
                    case -6: str = "µ"; break;
                    case -9: str = "n"; break;
                    case -12: str = "p"; break;
                    default: str = "10^" + exp.ToString(CultureInfo.InvariantCulture) + " "; break;
                }
                list.Add(new UnitFactorItem { Str = str, Div = Math.Pow(10, exp) });
            }
            return list;
        }

        /// <summary>Builds the prefix table anew (at start, once the language is set).</summary>
        public static void ConstructUnitFactorList()
        {
            UnitFactorList = BuildList();
        }

        /// <summary>
        /// The row to divide Value (given in FactorIn units) by, so that it lands in 1..1000 (or, with
        /// AnyPower, in 1..10), while the prefix it is then shown with (the row plus FactorIn's offset
        /// from F0) stays between LabelFrom and LabelTo. A zero value takes Default (Auto: FactorIn).
        /// </summary>
        public static int GetUnitFactor(double Value, UnitFactor FactorIn, UnitFactor LabelFrom, UnitFactor LabelTo, UnitFactor Default, bool AnyPower = false)
        {
            int shift = (int)FactorIn - NeutralIndex;
            int lo = Math.Min((int)LabelFrom, (int)LabelTo), hi = Math.Max((int)LabelFrom, (int)LabelTo);
            int label;
            double abs = Math.Abs(Value);
            if (abs == 0 || double.IsNaN(abs) || double.IsInfinity(abs))
            {
                label = Default == UnitFactor.Auto ? (int)FactorIn : (int)Default;
            }
            else
            {
                int exp = (int)Math.Floor(Math.Log10(abs));
                if (!AnyPower)
                    exp = 3 * (int)Math.Floor(exp / 3.0);
                label = NeutralIndex - exp + shift;
            }
            label = Math.Max(lo, Math.Min(hi, label));
            return Math.Max(0, Math.Min(LastIndex, label - shift));
        }

        /// <summary>The row a value of the units is shown with when they carry no prefix of their own.</summary>
        public static int GetStandardUnitFactorIndex(double Value, MeasureUnits Units)
        {
            return GetUnitFactor(Value, UnitFactor.F0, (UnitFactor)0, (UnitFactor)LastIndex, UnitFactor.F0);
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
        public static string ShowValue(double Value, MeasureUnits Units, int FactorIndex, bool ShowUnits = false, UnitFormatMode Mode = UnitFormatMode.Normal)
        {
            if (FactorIndex < 0)
            {
                FactorIndex = (Mode & UnitFormatMode.UseEng3for1) != 0
                    ? GetUnitFactor(Value, UnitFactor.F0, (UnitFactor)0, (UnitFactor)LastIndex, UnitFactor.F0)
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
