using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>The time apertures offered by the trend time line, kept in the trend settings.</summary>
    public static class TimeApertureList
    {
        public static List<TrendTimeAperture> Items = new List<TrendTimeAperture>();

        public static List<TrendTimeAperture> GetList()
        {
            return Items;
        }
    }
}
