/*
 * Holds an editable copy of the application and age-format settings for a settings form. The
 * constructor copies values out of a Config and the form edits the five properties. Save then
 * pushes the chosen writer and spreadsheet applications into DocumentManager, writes every
 * property back into the same Config and persists it. Edits stay local until Save is called.
 */
using System;
using DevExpress.ExpressApp.DC;
using TaldaNor.Configuration;
using TaldaNor.Common.Managers;

namespace TaldaNor.Module.Win
{
    [DomainComponent]   
    public class CommonAppSettings  
    {
        /// <summary>
        /// Kept so that Save writes back into the same Config the values were read from.
        /// </summary>
        private readonly Config config;

        public CommonAppSettings(Config config)
        {
            this.config = config;            

            AppSettings appsettings = config.AppSettings;

            WriterApp = appsettings.WriterApp;
            SpreadsheetApp = appsettings.SpreadsheetApp;

            UserSettings userSettings = config.UserSettings;

            BeforeYear = userSettings.AgeFormatPars.BeforeYear;
            BetweenYearAndThree = userSettings.AgeFormatPars.BetweenYearAndThree;
            // The names differ here: AddDaysDetalization carries AgeBeforeYearAndThreeMounth, and
            // Save maps it back to that field.
            AddDaysDetalization = userSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth;
        }

        public WriterApplication WriterApp { get; set; }
        
        public SpreadsheetApplication SpreadsheetApp { get; set; }
        
        public AgeBeforeYear BeforeYear { get; set; }

        public AgeBetweenYearAndThree BetweenYearAndThree { get; set; }

        public Boolean AddDaysDetalization { get; set; }

        public void Save()
        {
            DocumentManager.Setup(WriterApp, SpreadsheetApp);

            config.AppSettings.SpreadsheetApp = SpreadsheetApp;
            config.AppSettings.WriterApp = WriterApp;

            config.UserSettings.AgeFormatPars.BeforeYear = BeforeYear;
            config.UserSettings.AgeFormatPars.BetweenYearAndThree = BetweenYearAndThree;
            config.UserSettings.AgeFormatPars.AgeBeforeYearAndThreeMounth = AddDaysDetalization;                       

            config.Save();
        }
    }
}
