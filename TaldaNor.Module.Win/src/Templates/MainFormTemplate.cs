using DevExpress.ExpressApp.Win.Templates;

namespace TaldaNor.Module.Win.Templates
{
    /// <summary>
    /// The main window of the program.
    /// </summary>
    public class MainFormTemplate : MainForm
    {
        public MainFormTemplate()
        {
            Text = TaldaNor.Common.Resources.ApplicationMainWindow_DefaultCaption;
        }
    }
}
