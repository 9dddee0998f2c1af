using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The time apertures offered by the trend time line, each mode under its heading (negative
    /// seconds): seconds on the page (0: the whole record), seconds a centimetre, and the AEEG
    /// scales (30, 15 and 6 cm an hour); or those the config names.
    /// </summary>
    public static class TimeApertureList
    {
        /// <summary>The config's apertures: its reading adds them to the list held here.</summary>
        public static List<TrendTimeAperture> Items = new List<TrendTimeAperture>();

        private static readonly List<TrendTimeAperture> BuiltIn = Create(
            TrendTimeApertureMode.DiscreteToPage, -1, 0, 10, 30, 60, 600, 1800, 3600, 7200, 18000, 36000,
            TrendTimeApertureMode.Sweep, -1, 10, 30, 60, 600,
            TrendTimeApertureMode.CmPerHour, -1, 120, 240, 600);

        private static List<TrendTimeAperture> Create(params object[] ModesAndSeconds)
        {
            List<TrendTimeAperture> list = new List<TrendTimeAperture>();
            TrendTimeApertureMode mode = TrendTimeApertureMode.Undefined;
            foreach (object o in ModesAndSeconds)
            {
                if (o is TrendTimeApertureMode)
                    mode = (TrendTimeApertureMode)o;
                else
                    list.Add(new TrendTimeAperture(mode, (int)o));
            }
            return list;
        }

        public static List<TrendTimeAperture> GetList()
        {
            return Items.Count > 0 ? Items : BuiltIn;
        }
    }
}
