namespace TaldaNor.Configuration {
    /// <summary>
    /// How an age is written: under one year in weeks or months, from one to three years in months
    /// or years, and whether days are added to the ages under three years.
    /// </summary>
    public class AgeFormatParameters {
        public AgeBeforeYear BeforeYear { get; set; } = AgeBeforeYear.Months;
        public AgeBetweenYearAndThree BetweenYearAndThree { get; set; } = AgeBetweenYearAndThree.Years;
        public bool AgeBeforeYearAndThreeMounth { get; set; }
    }
}
