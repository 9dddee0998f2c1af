using System;
using TaldaNor.Configuration;

namespace TaldaNor.Common.Tools {
    /// <summary>
    /// Whole years, months and days from an earlier date to a later one, and the age text built
    /// from them.
    /// </summary>
    public class DateDiff {
        public int Years { get; private set; }
        public int Months { get; private set; }
        public int Days { get; private set; }
        public int TotalDays { get; private set; }

        public DateDiff(DateTime later, DateTime earlier) {
            TotalDays = (int)(later.Date - earlier.Date).TotalDays;
            int months = (later.Year - earlier.Year) * 12 + later.Month - earlier.Month;
            if (later.Day < earlier.Day) {
                months--;
            }
            DateTime anchor = earlier.AddMonths(months);
            Years = months / 12;
            Months = months % 12;
            Days = (int)(later.Date - anchor.Date).TotalDays;
        }

        /// <summary>
        /// Three years and over in years; from one to three in years and months, or in months;
        /// under a year in months or weeks. Days are added under three years when asked for.
        /// </summary>
        public string ToAgeString(AgeFormatParameters par) {
            string days = par.AgeBeforeYearAndThreeMounth && Years < 3 ? string.Format(" {0} d", Days) : string.Empty;
            if (Years >= 3) {
                return string.Format("{0} y", Years);
            }
            if (Years >= 1) {
                if (par.BetweenYearAndThree == AgeBetweenYearAndThree.Months) {
                    return string.Format("{0} m", Years * 12 + Months) + days;
                }
                return string.Format("{0} y {1} m", Years, Months) + days;
            }
            if (par.BeforeYear == AgeBeforeYear.Weeks) {
                return string.Format("{0} w", TotalDays / 7) + (par.AgeBeforeYearAndThreeMounth ? string.Format(" {0} d", TotalDays % 7) : string.Empty);
            }
            return string.Format("{0} m", Months) + days;
        }
    }
}
