/*
 * Holds the writer and spreadsheet applications as a non-persistent object edited in a dialog;
 * Save passes both to DocumentManager, then writes them into the application configuration and
 * saves it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;

using TaldaNor.Configuration;
using TaldaNor.Common.Managers;


namespace TaldaNor.Module.Win
{
    [DomainComponent]
    public class AdditionalTemplateSettings
    {
        public WriterApplication WriterApp
        {
            get;
            set;
        }

        public SpreadsheetApplication SpreadsheetApp
        {
            get;
            set;
        }

        public void Save()
        {
            DocumentManager.Setup(WriterApp, SpreadsheetApp);
            Config.Data.AppSettings.SpreadsheetApp = SpreadsheetApp;
            Config.Data.AppSettings.WriterApp = WriterApp;
            Config.Data.Save();
        }
    }
}
