using System.Globalization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Values shown with the name of their units.
    /// </summary>
    public static class UnitFactorConvert
    {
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
        /// The value with that many decimals (fewer than zero: up to two, as needed), and with
        /// UnitsEnabled its units' name after it.
        /// </summary>
        public static string ShowValue(this double Value, MeasureUnits Units, int Digits, bool UnitsEnabled)
        {
            string text = Value.ToString(Digits < 0 ? "0.##" : "F" + Digits, CultureInfo.InvariantCulture);
            string name = UnitsEnabled ? GetUnitName(Units) : string.Empty;
            return name.Length == 0 ? text : text + " " + name;
        }
    }
}
