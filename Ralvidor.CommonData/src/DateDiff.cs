using System;

namespace Ralvidor.CommonData
{
    /// <summary>The span between two dates in whole years, months and days, as an age is told.</summary>
    public class DateDiff
    {
        public int Years { get; private set; }
        public int Months { get; private set; }
        public int Days { get; private set; }
        public int TotalDays { get; private set; }

        public DateDiff(DateTime later, DateTime earlier)
        {
            if (later < earlier)
            {
                var t = later;
                later = earlier;
                earlier = t;
            }
            TotalDays = (int)(later.Date - earlier.Date).TotalDays;
            int months = (later.Year - earlier.Year) * 12 + later.Month - earlier.Month;
            if (later.Day < earlier.Day) months--;
            Years = months / 12;
            Months = months % 12;
            Days = (int)(later.Date - earlier.Date.AddMonths(months)).TotalDays;
        }

        /// <summary>
        /// The age in the words given: three years and over in years; from one to three in years
        /// and months; under a year in months ("34 y", "2 y 5 m", "7 m").
        /// </summary>
        public string ToAgeString(string YearWord, string MonthWord)
        {
            string years = (Years + " " + YearWord).Trim();
            string months = (Months + " " + MonthWord).Trim();
            if (Years >= 3) return years;
            if (Years >= 1) return years + " " + months;
            return months;
        }

        public override string ToString()
        {
            return string.Format("{0}y {1}m {2}d", Years, Months, Days);
        }
    }
}
