using System.Globalization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>
        /// A gain as the view labels it: in percent of the standard 100 µV/mm (50 µV/mm shows
        /// 200%), else in microvolts a millimetre.
        /// </summary>
        public static string ShowGain(GainCode Gain, MeasureUnits Units)
        {
            double factor = Gain.GainCodeToGainFactor();
            if (Units == MeasureUnits.Percent)
                return (100.0 * 100.0 / factor).ToString("0.#", CultureInfo.InvariantCulture) + "%";
            return factor.ToString("0.#", CultureInfo.InvariantCulture) + " µV/mm";
        }
    }
}
