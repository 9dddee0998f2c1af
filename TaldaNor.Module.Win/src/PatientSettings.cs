/*
 * Holds the user's age-display choices as a domain component. Save copies the three properties
 * into the shared configuration's age-format parameters and then writes the whole configuration
 * out. The class never reads the stored values back, so its properties hold only what a caller
 * assigns before Save.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Reports.Win;
using DevExpress.ExpressApp.Xpo;
using TaldaNor.Module.BusinessObjects;
using DevExpress.Persistent.BaseImpl;
using TaldaNor.Configuration;
using TaldaNor.Common.Managers;
using TaldaNor.Module.Win.Controllers;
using DevExpress.XtraReports.UI;
using DevExpress.Persistent.Validation;
using TaldaNor.Module.Reports;
using xdynamicmodule = Nostrum.XDynamicModule;
using TaldaNor.Module.Controllers;


namespace TaldaNor.Module.Win
{
    [DomainComponent]
    public class PatientSettings
    {
        public AgeBeforeYear BeforeYear { get; set; }
        public AgeBetweenYearAndThree BetweenYearAndThree { get; set; }
        public bool AddDaysDetalization { get; set; }

        public void Save()
        {
            Config.Data.UserSettings.AgeFormatPars.BeforeYear = this.BeforeYear;
            Config.Data.UserSettings.AgeFormatPars.BetweenYearAndThree = this.BetweenYearAndThree;
            // AddDaysDetalization is stored under the setting named AgeBeforeYearAndThreeMounth,
            // not under a setting with a matching name.
            Config.Data.UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth = this.AddDaysDetalization;

            // Persisting runs after all three assignments, so a single write carries every change.
            Config.Data.Save();
        }
    }
}
