namespace TaldaNor.Configuration {
    /// <summary>
    /// How an age is written: under one year in weeks or months, from one to three years in months
    /// or years, and whether days are added to the ages under three years.
    /// </summary>
    public class AgeFormatParameters {
        public AgeBeforeYear BeforeYear { get; set; } = AgeBeforeYear.Months;
        public AgeBetweenYearAndThree BetweenYearAndThree { get; set; } = AgeBetweenYearAndThree.Years;
        public bool AgeBeforeYearAndThreeMounth { get; set; }

        /// <summary>
        /// The two formats as handed to analysis modules: their numbers, comma separated ("1,1").
        /// </summary>
        public string ToPatDataStr() {
            return string.Format("{0},{1}", (int)BeforeYear, (int)BetweenYearAndThree);
        }

        /// <summary>
        /// Whether days are added, as handed to analysis modules: "1" or "0".
        /// </summary>
        public string GetAgeFormatEx() {
            return AgeBeforeYearAndThreeMounth ? "1" : "0";
        }
    }
}
