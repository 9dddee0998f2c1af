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
    }
}
